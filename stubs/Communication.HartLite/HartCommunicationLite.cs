// Stand-in for the HartLite library (Communication.HartLite): a HART master on a serial port. It frames master
// requests (preambles, delimiter, short or long address, command, byte count, data, checksum), reads the slave's
// reply frame, checks it and raises Receive with the decoded reply.
using System.IO.Ports;

namespace Communication.HartLite;

public class HartCommunicationLite
{
    private const byte Preamble = 0xFF;
    private const byte MasterToSlaveShort = 0x02;
    private const byte MasterToSlaveLong = 0x82;
    private const byte FrameTypeMask = 0x07;
    private const byte SlaveToMaster = 0x06;
    private const byte BurstFrame = 0x01;
    private const byte LongAddressFlag = 0x80;

    // How long to wait for a reply frame, in milliseconds.
    private const int ResponseTimeout = 3000;

    private readonly object _exchangeLock = new();

    public HartCommunicationLite(string comPort)
    {
        // HART modems run at 1200 baud, 8 data bits, odd parity, 1 stop bit.
        Port = new SerialPort(comPort, 1200, Parity.Odd, 8, StopBits.One);
    }

    public SerialPort Port { get; }

    /// <summary>
    /// Number of 0xFF bytes sent before each request.
    /// </summary>
    public int PreambleLength { get; set; } = 5;


    public event ReceiveHandler? Receive;

    public OpenResult Open()
    {
        if (Port.IsOpen)
        {
            return OpenResult.ComPortIsOpenAlreadyOpen;
        }

        try
        {
            Port.Open();
            Port.DiscardInBuffer();
            return OpenResult.Ok;
        }
        catch (UnauthorizedAccessException)
        {
            return OpenResult.ComPortIsOpenAlreadyOpen;
        }
        catch (IOException)
        {
            return OpenResult.ComPortNotExisting;
        }
        catch (Exception)
        {
            return OpenResult.UnknownComPortError;
        }
    }

    public void Close()
    {
        // Not under the exchange lock: closing ends a read that is still waiting for a reply.
        if (!Port.IsOpen)
        {
            return;
        }

        try
        {
            // A pty (socat pair) keeps PARODD but drops PARENB, and the next open with odd parity then
            // fails: the line is left without parity.
            Port.Parity = Parity.None;
        }
        finally
        {
            Port.Close();
        }
    }

    /// <summary>
    /// Sends command 0 to a polling address (short frame).
    /// </summary>
    public Task<CommandResult?> SendZeroCommandAsync(byte pollingAddress)
    {
        return Task.Run(() => Exchange(MasterToSlaveShort, new ShortAddress(pollingAddress).ToByteArray(), 0, []));
    }

    /// <summary>
    /// Sends a command to a long address (long frame).
    /// </summary>
    public Task<CommandResult?> SendAsync(LongAddress address, byte command, byte[] data)
    {
        return Task.Run(() => Exchange(MasterToSlaveLong, address.ToByteArray(), command, data));
    }

    /// <summary>
    /// Builds a master frame: preambles, delimiter, address, command, byte count, data and the XOR checksum
    /// of every byte from the delimiter on.
    /// </summary>
    internal static byte[] BuildRequest(int preambleLength, byte delimiter, byte[] address, byte command, byte[] data)
    {
        var frame = new List<byte>(Enumerable.Repeat(Preamble, preambleLength)) { delimiter };
        frame.AddRange(address);
        frame.Add(command);
        frame.Add((byte)data.Length);
        frame.AddRange(data);
        frame.Add(frame.Skip(preambleLength).Aggregate((byte)0, (sum, b) => (byte)(sum ^ b)));
        return frame.ToArray();
    }

    private CommandResult? Exchange(byte delimiter, byte[] address, byte command, byte[] data)
    {
        CommandResult? result;

        lock (_exchangeLock)
        {
            Port.DiscardInBuffer();
            var request = BuildRequest(PreambleLength, delimiter, address, command, data);
            Port.Write(request, 0, request.Length);

            result = ReadReply(address, command, DateTime.UtcNow.AddMilliseconds(ResponseTimeout));
        }

        if (result != null)
        {
            Receive?.Invoke(this, result);
        }

        return result;
    }

    /// <summary>
    /// Reads frames until a slave reply to this address and command arrives with a valid checksum, or the time is up.
    /// Echoed master frames, burst frames and frames with a bad checksum are skipped.
    /// </summary>
    private CommandResult? ReadReply(byte[] address, byte command, DateTime deadline)
    {
        try
        {
            while (true)
            {
                var preambles = 0;
                byte delimiter;
                while ((delimiter = ReadByte(deadline)) == Preamble)
                {
                    preambles++;
                }

                if (preambles < 2)
                {
                    continue;
                }

                var frame = new List<byte> { delimiter };
                var addressLength = (delimiter & LongAddressFlag) != 0 ? 5 : 1;
                for (var i = 0; i < addressLength + 2; i++)
                {
                    frame.Add(ReadByte(deadline));
                }

                var byteCount = frame[^1];
                for (var i = 0; i <= byteCount; i++)
                {
                    frame.Add(ReadByte(deadline));
                }

                var checksum = frame.Take(frame.Count - 1).Aggregate((byte)0, (sum, b) => (byte)(sum ^ b));
                var frameType = delimiter & FrameTypeMask;
                var replyAddress = frame.GetRange(1, addressLength).ToArray();
                if (checksum != frame[^1] || frameType is not (SlaveToMaster or BurstFrame) || byteCount < 2
                    || frame[addressLength + 1] != command || !SameAddress(address, replyAddress))
                {
                    continue;
                }

                var body = frame.GetRange(addressLength + 3, byteCount);
                return new CommandResult
                       {
                           ResponseCode = new ResponseCode(body[0], body[1]),
                           Data         = body.Skip(2).ToArray()
                       };
            }
        }
        catch (Exception e) when (e is TimeoutException or InvalidOperationException or IOException or OperationCanceledException)
        {
            // No complete reply in time, or the port was closed meanwhile.
            return null;
        }
    }

    private byte ReadByte(DateTime deadline)
    {
        var left = (int)(deadline - DateTime.UtcNow).TotalMilliseconds;
        if (left <= 0)
        {
            throw new TimeoutException();
        }

        Port.ReadTimeout = left;
        return (byte)Port.ReadByte();
    }

    /// <summary>
    /// The slave echoes the address; the master and burst-mode bits of the first byte may differ.
    /// </summary>
    private static bool SameAddress(byte[] sent, byte[] received)
    {
        return sent.Length == received.Length
               && (sent[0] & 0x3F) == (received[0] & 0x3F)
               && sent.Skip(1).SequenceEqual(received.Skip(1));
    }
}
