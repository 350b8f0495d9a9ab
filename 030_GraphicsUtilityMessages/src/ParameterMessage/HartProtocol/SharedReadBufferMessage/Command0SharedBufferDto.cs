/*
 * HART command 0 buffer: a validity flag; header, preamble count, revision, signaling and flags
 * bytes; plus device type and id as byte arrays that start empty. No array length is enforced
 * here.
 */
namespace GraphicsUtility.Messages.ParameterMessage.HartProtocol.SharedReadBufferMessage;

public class Command0SharedBufferDto
{
    public bool IsValid { get; set; }
    public byte Header { get; set; }
    public byte PreamblesCount { get; set; }
    public byte ProtocolRevision { get; set; }
    public byte DeviceRevision { get; set; }
    public byte SoftwareRevision { get; set; }
    public byte HardwareRevision { get; set; }
    public byte PhysicalSignalingCode { get; set; }
    public byte Flags { get; set; }
    public byte[] DeviceType { get; set; } = [];
    public byte[] DeviceId { get; set; } = [];
}
