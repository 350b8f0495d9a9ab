/*
 * Holds the last command 15 reply for one device, with the range and damping values kept as raw
 * four-byte arrays. Reset marks it unread but keeps the stored bytes.
 */
using GraphicsUtility.Hart.Interfaces;

namespace GraphicsUtility.Hart.Models.SharedReadBufferMessage;

public class Command15SharedBuffer : ISharedBuffer
{
    public bool IsValid { get; set; }
    public byte AlarmSelectionCode { get; set; }
    public byte TransferFunctionCode { get; set; }
    public byte PrimaryVariableUnit { get; set; }
    public byte[] PrimaryVariableUpperRangeValue { get; set; }
    public byte[] PrimaryVariableLowerRangeValue { get; set; }
    public byte[] PrimaryVariableDampingValue { get; set; }
    public void Reset()
    {
        IsValid = false;
    }
}
