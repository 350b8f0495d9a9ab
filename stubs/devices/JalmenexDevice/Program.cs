// Stand-in for a Jalmenex device: a bus slave on a serial port (e.g. one end of a socat pty pair) speaking the
// frame of the OwenioNet stand-in's JalmenexProtocolMaster:
//   0x7E | flags | address (2) | hash (2) | index (2) | data length N | data (N) | CRC-16/CCITT (2), most significant
//   byte first; flags 0x01 read, 0x02 write, 0x04 reply, 0x08 error, 0x10 11-bit address, 0x20 index present;
//   hash = CRC-16/CCITT of the parameter name's ASCII bytes.
// It answers frames sent to its address from a table of parameter name → raw bytes: a read gets the bytes, a write
// replaces them, an unknown name (or index) gets error 1 (or 2). Frames for other addresses are ignored.
//
// dotnet run --project stubs/devices/JalmenexDevice -- --port /tmp/jalmenex-device [--address 16]
//   [--address-length 8|11] [--param NAME=HEXBYTES]... [--param NAME[index]=HEXBYTES]...
using System.Globalization;
using System.IO.Ports;
using System.Text;
using OwenioNet;

string? portName = null;
var address = 16;
var elevenBits = false;
// The parameters a device of this kind keeps, with the bytes it holds for them.
var table = new Dictionary<string, byte[]>
{
    ["PV"] = Convert.FromHexString("41BC0000"),      // Float, 23.5
    ["PV.T"] = Convert.FromHexString("41BC00000102"), // Float with time stamp 0x0102, 23.5
    ["CNT"] = Convert.FromHexString("FB2E"),          // I, 2 bytes, -1234
    ["N.ERR"] = Convert.FromHexString("0400"),        // U, 2 bytes, 1024
    ["SP"] = Convert.FromHexString("A01234"),         // DEC_dot_SGND, BCD, -12.34
    ["TIME"] = Convert.FromHexString("123456"),       // CLK_frm_Time, BCD, 12:34:56
    ["R.S"] = Convert.FromHexString("0001"),          // Bool, 0 false / 1 true: true
    ["DEV"] = Encoding.ASCII.GetBytes("JLX-100\0"),   // ASCII, 8 bytes
};

for (var i = 0; i + 1 < args.Length; i += 2)
{
    var value = args[i + 1];
    switch (args[i])
    {
        case "--port": portName = value; break;
        case "--address": address = int.Parse(value, CultureInfo.InvariantCulture); break;
        case "--address-length": elevenBits = value == "11"; break;
        case "--param":
            var parts = value.Split('=', 2);
            table[parts[0]] = Convert.FromHexString(parts[1]);
            break;
    }
}

if (portName is null)
{
    Console.Error.WriteLine("usage: JalmenexDevice --port <serial port> [--address 16] [--address-length 8|11] [--param NAME=HEXBYTES]...");
    return 2;
}

// Table keys by hash, and by hash and index for "NAME[index]" entries.
var byHash = table.ToDictionary(p => Key(p.Key.Split('[')[0], p.Key.Contains('[') ? ushort.Parse(p.Key.Split('[', ']')[1], CultureInfo.InvariantCulture) : null), p => p.Key);

using var port = new SerialPort(portName, 9600, Parity.None, 8, StopBits.One);
port.Open();
Console.WriteLine($"Jalmenex device on {portName}: address {address} ({(elevenBits ? 11 : 8)} bits), parameters {string.Join(", ", table.Keys)}");

while (true)
{
    byte[] frame;
    try
    {
        frame = ReadFrame();
    }
    catch (InvalidDataException e)
    {
        Console.WriteLine(e.Message);
        continue;
    }

    var flags = frame[1];
    var frameAddress = frame[2] << 8 | frame[3];
    if ((flags & 0x04) != 0 || frameAddress != address || ((flags & 0x10) != 0) != elevenBits)
        continue;

    var hash = (ushort)(frame[4] << 8 | frame[5]);
    ushort? index = (flags & 0x20) != 0 ? (ushort)(frame[6] << 8 | frame[7]) : null;
    byte[] reply;
    byte replyFlags = (byte)(0x04 | flags & 0x30);
    if (!byHash.TryGetValue((hash, index), out var name))
    {
        replyFlags |= 0x08;
        reply = [byHash.Keys.Any(k => k.Hash == hash) ? (byte)2 : (byte)1];
    }
    else if ((flags & 0x02) != 0)
    {
        table[name] = frame[9..^2];
        reply = [];
    }
    else
    {
        reply = table[name];
    }

    Console.WriteLine($"{((flags & 0x02) != 0 ? "write" : "read")} {name ?? $"hash {hash:X4}"}{(index.HasValue ? $"[{index}]" : "")}: {((replyFlags & 0x08) != 0 ? $"error {reply[0]}" : Convert.ToHexString(table.GetValueOrDefault(name ?? "", [])))}");
    byte[] answer = [0x7E, replyFlags, frame[2], frame[3], frame[4], frame[5], frame[6], frame[7], (byte)reply.Length, .. reply, 0, 0];
    var crc = JalmenexProtocolMaster.Crc16(answer, 1, answer.Length - 3);
    answer[^2] = (byte)(crc >> 8);
    answer[^1] = (byte)crc;
    port.Write(answer, 0, answer.Length);
}

(ushort Hash, ushort? Index) Key(string parameterName, ushort? parameterIndex) =>
    (JalmenexProtocolMaster.GetHash(parameterName), parameterIndex);

// One frame from its start byte; a wrong CRC is reported and the frame dropped.
byte[] ReadFrame()
{
    while (port.ReadByte() != 0x7E)
    {
    }

    var header = ReadBytes(8);
    var rest = ReadBytes(header[7] + 2);
    byte[] frame = [0x7E, .. header, .. rest];
    if (JalmenexProtocolMaster.Crc16(frame, 1, frame.Length - 3) != (frame[^2] << 8 | frame[^1]))
        throw new InvalidDataException($"frame with a wrong CRC: {Convert.ToHexString(frame)}");
    return frame;
}

byte[] ReadBytes(int count)
{
    var buffer = new byte[count];
    for (var read = 0; read < count;)
        read += port.Read(buffer, read, count - read);
    return buffer;
}
