// Stand-in for OwenioNet.JalmenexProtocolMaster of the maker's OwenioNet library: the bus master of the Jalmenex
// protocol. It sends one request frame over the transport and waits for the device's reply frame.
//
// Frame (all numbers most significant byte first):
//   0x7E | flags | address (2) | hash (2) | index (2) | data length N (1) | data (N) | CRC-16 (2)
//   flags: 0x01 read request, 0x02 write request, 0x04 reply, 0x08 error reply (data = error code),
//          0x10 11-bit address, 0x20 index present.
//   The hash is the CRC-16 of the parameter name's ASCII bytes; the CRC is CRC-16/CCITT (polynomial 0x1021,
//   initial value 0xFFFF) over everything between the start byte and the CRC.
// A read is answered with the parameter's bytes, a write with an empty reply; a device that does not know the
// hash (or index) answers with an error reply.
using System.Diagnostics;
using System.IO.Ports;
using System.Text;
using Modbus.IO;
using OwenioNet.Types;

namespace OwenioNet;

public class JalmenexProtocolMaster
{
    internal const byte Start = 0x7E;
    internal const byte ReadFlag = 0x01, WriteFlag = 0x02, ReplyFlag = 0x04, ErrorFlag = 0x08, Address11Flag = 0x10, IndexFlag = 0x20;

    private JalmenexProtocolMaster(IStreamResource transport) => Transport = transport;

    public static JalmenexProtocolMaster Create(IStreamResource transport) => new(transport);

    /// <summary>
    /// The port must be open; the master reads and writes it directly.
    /// </summary>
    public static JalmenexProtocolMaster Create(SerialPort serialPort) => new(new SerialPortTransport(serialPort));

    public IStreamResource Transport { get; }

    /// <summary>
    /// When false, every frame sent and received is written to System.Diagnostics.Trace.
    /// </summary>
    public bool DisableLogging { get; set; }

    /// <summary>
    /// Reads the raw bytes of the parameter named by hash. Throws TimeoutException when the device is silent,
    /// IOException on a damaged or foreign reply, JalmenexDeviceErrorException when the device answers an error.
    /// </summary>
    public byte[] JalmenexRead(int address, AddressLengthType addressLengthType, string hash, ushort? index) =>
        Exchange(ReadFlag, address, addressLengthType, hash, index, []);

    public void JalmenexWrite(int address, AddressLengthType addressLengthType, string hash, byte[] data, ushort? index) =>
        Exchange(WriteFlag, address, addressLengthType, hash, index, data);

    /// <summary>
    /// The 16-bit hash of a parameter name as the devices know it.
    /// </summary>
    public static ushort GetHash(string name) => Crc16(Encoding.ASCII.GetBytes(name), 0, name.Length);

    private byte[] Exchange(byte request, int address, AddressLengthType addressLengthType, string name, ushort? index, byte[] data)
    {
        var maxAddress = addressLengthType == AddressLengthType.ElevenSymbolsAddress ? 2047 : 255;
        if (address < 0 || address > maxAddress)
            throw new ArgumentOutOfRangeException(nameof(address), address, $"Address must be 0..{maxAddress}");
        if (data.Length > byte.MaxValue)
            throw new ArgumentOutOfRangeException(nameof(data), "At most 255 data bytes fit one frame");

        var flags = (byte)(request | (addressLengthType == AddressLengthType.ElevenSymbolsAddress ? Address11Flag : 0) | (index.HasValue ? IndexFlag : 0));
        var hash = GetHash(name);
        var frame = new byte[11 + data.Length];
        frame[0] = Start;
        frame[1] = flags;
        WriteUInt16(frame, 2, (ushort)address);
        WriteUInt16(frame, 4, hash);
        WriteUInt16(frame, 6, index ?? 0);
        frame[8] = (byte)data.Length;
        data.CopyTo(frame, 9);
        WriteUInt16(frame, 9 + data.Length, Crc16(frame, 1, 8 + data.Length));

        Transport.DiscardInBuffer();
        Transport.Write(frame, 0, frame.Length);
        Log("->", frame);

        var reply = ReceiveFrame();
        Log("<-", reply);
        if ((reply[1] & ReplyFlag) == 0 || ReadUInt16(reply, 2) != address || ReadUInt16(reply, 4) != hash)
            throw new IOException($"Unexpected reply {Convert.ToHexString(reply)} to {Convert.ToHexString(frame)}");

        var replyData = reply[9..^2];
        if ((reply[1] & ErrorFlag) != 0)
            throw new JalmenexDeviceErrorException(address, name, replyData.Length > 0 ? replyData[0] : (byte)0);
        return replyData;
    }

    /// <summary>
    /// Skips bytes up to the start byte, then reads header, data and CRC.
    /// </summary>
    private byte[] ReceiveFrame()
    {
        var start = new byte[1];
        do
        {
            ReadExactly(start, 0, 1);
        } while (start[0] != Start);

        var header = new byte[9];
        header[0] = Start;
        ReadExactly(header, 1, 8);
        var frame = new byte[11 + header[8]];
        header.CopyTo(frame, 0);
        ReadExactly(frame, 9, header[8] + 2);
        if (Crc16(frame, 1, frame.Length - 3) != ReadUInt16(frame, frame.Length - 2))
            throw new IOException($"Reply with a wrong CRC: {Convert.ToHexString(frame)}");
        return frame;
    }

    private void ReadExactly(byte[] buffer, int offset, int count)
    {
        while (count > 0)
        {
            var read = Transport.Read(buffer, offset, count);
            if (read <= 0)
                throw new IOException("The transport was closed while waiting for a reply");
            offset += read;
            count -= read;
        }
    }

    private void Log(string direction, byte[] frame)
    {
        if (!DisableLogging)
            Trace.WriteLine($"Jalmenex {direction} {Convert.ToHexString(frame)}");
    }

    private static void WriteUInt16(byte[] buffer, int offset, ushort value)
    {
        buffer[offset] = (byte)(value >> 8);
        buffer[offset + 1] = (byte)value;
    }

    private static ushort ReadUInt16(byte[] buffer, int offset) => (ushort)(buffer[offset] << 8 | buffer[offset + 1]);

    internal static ushort Crc16(byte[] buffer, int offset, int count)
    {
        ushort crc = 0xFFFF;
        for (var i = offset; i < offset + count; i++)
        {
            crc ^= (ushort)(buffer[i] << 8);
            for (var bit = 0; bit < 8; bit++)
                crc = (crc & 0x8000) != 0 ? (ushort)(crc << 1 ^ 0x1021) : (ushort)(crc << 1);
        }
        return crc;
    }

    /// <summary>
    /// The master's transport over an open serial port.
    /// </summary>
    private sealed class SerialPortTransport(SerialPort serialPort) : IStreamResource
    {
        public int InfiniteTimeout => SerialPort.InfiniteTimeout;
        public int ReadTimeout { get => serialPort.ReadTimeout; set => serialPort.ReadTimeout = value; }
        public int WriteTimeout { get => serialPort.WriteTimeout; set => serialPort.WriteTimeout = value; }
        public void DiscardInBuffer() => serialPort.DiscardInBuffer();
        public int Read(byte[] buffer, int offset, int count) => serialPort.Read(buffer, offset, count);
        public void Write(byte[] buffer, int offset, int count) => serialPort.Write(buffer, offset, count);
        public void Dispose() => serialPort.Dispose();
    }
}

/// <summary>
/// The device answered a request with an error code (1: unknown parameter hash, 2: index out of range,
/// 3: the parameter cannot be written, 4: wrong data length).
/// </summary>
public class JalmenexDeviceErrorException(int address, string name, byte errorCode)
    : Exception($"Device {address} answered error {errorCode} for parameter {name}")
{
    public byte ErrorCode { get; } = errorCode;
}
