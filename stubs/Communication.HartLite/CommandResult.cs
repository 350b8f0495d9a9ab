// Stand-in for the HartLite library (Communication.HartLite): a decoded slave reply.
namespace Communication.HartLite;

/// <summary>
/// The two status bytes of a slave reply: communication status or command response code, then field device status.
/// </summary>
public class ResponseCode
{
    public ResponseCode(byte firstByte, byte secondByte)
    {
        FirstByte  = firstByte;
        SecondByte = secondByte;
    }

    public byte FirstByte { get; }
    public byte SecondByte { get; }
}

/// <summary>
/// One reply frame of a HART slave.
/// </summary>
public class CommandResult
{
    public ResponseCode ResponseCode { get; init; } = new(0, 0);
    public byte[] Data { get; init; } = [];
}

public delegate void ReceiveHandler(object sender, CommandResult args);

public enum OpenResult
{
    Ok,
    ComPortIsOpenAlreadyOpen,
    ComPortNotExisting,
    UnknownComPortError
}
