/*
 * Holds the last command 2 reply as two raw four-byte arrays. Reset clears only IsValid and keeps
 * the bytes.
 */
using GraphicsUtility.Hart.Interfaces;

namespace GraphicsUtility.Hart.Models.SharedReadBufferMessage;

public class Command2SharedBuffer : ISharedBuffer
{
    public bool IsValid { get; set; }
    public byte[] FixedCurrentValue { get; set; }
    public byte[] PercentOfRange { get; set; }
    public void Reset()
    {
        IsValid = false;
    }
}
