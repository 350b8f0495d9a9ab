/*
 * Holds the decoded fields of the last command 0 reply for one device. Its arrays are null until
 * they are set. Reset only clears IsValid, so old field values stay until the next successful
 * parse overwrites them.
 */
using GraphicsUtility.Hart.Interfaces;

namespace GraphicsUtility.Hart.Models.SharedReadBufferMessage;

public class Command0SharedBuffer : ISharedBuffer
{
    public bool IsValid { get; set; }
    public byte Header { get; set; }
    public byte[] DeviceType { get; set; }
    public byte PreamblesCount { get; set; }
    public byte ProtocolRevision { get; set; }
    public byte DeviceRevision { get; set; }
    public byte SoftwareRevision { get; set; }
    public byte HardwareRevision { get; set; }
    public byte PhysicalSignalingCode { get; set; }
    public byte Flags { get; set; }
    public byte[] DeviceId { get; set; }
    public void Reset()
    {
        IsValid = false;
    }
}
