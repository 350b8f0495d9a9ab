/*
 * Stand-in for NModbus4's Modbus.IO.ModbusTransport and its RTU and TCP/IP framings. A transport
 * sends one request PDU (function code + data) to a slave and returns the reply PDU. A Modbus
 * exception reply (function code + 0x80) becomes a SlaveException. One attempt per request: a
 * timeout or a broken frame surfaces to the caller as TimeoutException or IOException. One request
 * at a time goes over a connection: masters made over one shared TcpClient or stream wait in turn.
 */
using Modbus.Utility;

namespace Modbus.IO;

public abstract class ModbusTransport : IDisposable
{
    internal ModbusTransport(IStreamResource streamResource)
    {
        StreamResource = streamResource ?? throw new ArgumentNullException(nameof(streamResource));
    }

    public IStreamResource StreamResource { get; }

    /// <summary>Milliseconds to wait for reply bytes; passed through to the stream.</summary>
    public int ReadTimeout
    {
        get => StreamResource.ReadTimeout;
        set => StreamResource.ReadTimeout = value;
    }

    public int WriteTimeout
    {
        get => StreamResource.WriteTimeout;
        set => StreamResource.WriteTimeout = value;
    }

    /// <summary>
    /// Sends a request PDU and returns the reply PDU; file-record and other function codes use this
    /// too (the RTU framing reads any reply that carries a byte count).
    /// </summary>
    internal byte[] UnicastMessage(byte slaveAddress, byte[] requestPdu)
    {
        byte[] reply;
        lock (StreamResource is TcpClientAdapter adapter ? adapter.TcpClient : (object)StreamResource)
        {
            reply = Exchange(slaveAddress, requestPdu);
        }

        if (reply[0] == (requestPdu[0] | 0x80))
        {
            throw new SlaveException(slaveAddress, reply[0], reply.Length > 1 ? reply[1] : (byte)0);
        }

        if (reply[0] != requestPdu[0])
        {
            throw new IOException($"Received reply with unexpected function code {reply[0]}; expected {requestPdu[0]}.");
        }

        return reply;
    }

    private protected abstract byte[] Exchange(byte slaveAddress, byte[] requestPdu);

    private protected byte[] ReadExactly(int count)
    {
        var buffer = new byte[count];
        var read = 0;
        while (read < count)
        {
            var n = StreamResource.Read(buffer, read, count - read);
            if (n <= 0)
            {
                throw new IOException("The connection was closed before the whole reply arrived.");
            }

            read += n;
        }

        return buffer;
    }

    public void Dispose() => StreamResource.Dispose();
}

/// <summary>RTU framing: slave address, PDU, CRC-16 (low byte first).</summary>
public class ModbusRtuTransport : ModbusTransport
{
    internal ModbusRtuTransport(IStreamResource streamResource) : base(streamResource)
    {
    }

    private protected override byte[] Exchange(byte slaveAddress, byte[] requestPdu)
    {
        byte[] frame = [slaveAddress, .. requestPdu];
        frame = [.. frame, .. ModbusUtility.CalculateCrc(frame)];

        StreamResource.DiscardInBuffer();
        StreamResource.Write(frame, 0, frame.Length);

        var head = ReadExactly(2);
        var functionCode = head[1];
        byte[] body;
        if ((functionCode & 0x80) != 0)
        {
            body = ReadExactly(1);
        }
        else if (functionCode is 5 or 6 or 15 or 16)
        {
            body = ReadExactly(4);
        }
        else
        {
            // Read coils/inputs/registers, file records, read-write registers: a byte count first.
            var byteCount = ReadExactly(1);
            body = [.. byteCount, .. ReadExactly(byteCount[0])];
        }

        byte[] reply = [.. head, .. body];
        var crc = ReadExactly(2);
        var expected = ModbusUtility.CalculateCrc(reply);
        if (crc[0] != expected[0] || crc[1] != expected[1])
        {
            throw new IOException("Checksum of the RTU reply failed.");
        }

        if (head[0] != slaveAddress)
        {
            throw new IOException($"Reply slave address {head[0]} does not match request {slaveAddress}.");
        }

        return reply[1..];
    }
}

/// <summary>Modbus TCP framing: MBAP header (transaction id, protocol 0, length, unit id), PDU.</summary>
public class ModbusIpTransport : ModbusTransport
{
    private ushort _transactionId;

    internal ModbusIpTransport(IStreamResource streamResource) : base(streamResource)
    {
    }

    private protected override byte[] Exchange(byte slaveAddress, byte[] requestPdu)
    {
        var transactionId = ++_transactionId;
        var length = requestPdu.Length + 1;
        byte[] frame = [(byte)(transactionId >> 8), (byte)transactionId, 0, 0, (byte)(length >> 8), (byte)length,
            slaveAddress, .. requestPdu];

        StreamResource.DiscardInBuffer();
        StreamResource.Write(frame, 0, frame.Length);

        while (true)
        {
            var header = ReadExactly(7);
            var replyLength = (header[4] << 8) | header[5];
            if (replyLength < 2)
            {
                throw new IOException($"Invalid MBAP length {replyLength}.");
            }

            var pdu = ReadExactly(replyLength - 1);
            // A late reply to an earlier, timed-out request is skipped.
            if (((header[0] << 8) | header[1]) == transactionId)
            {
                return pdu;
            }
        }
    }
}
