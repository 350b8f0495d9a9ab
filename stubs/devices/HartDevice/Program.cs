// Stand-in for a HART field device: a HART slave on a serial port (e.g. one end of a socat pty pair). It answers
// commands 0, 1, 2 and 15, sent to its polling (short) or unique (long) address, from the values given on its
// command line; other commands get response code 64 (not implemented).
//
// dotnet run --project stubs/devices/HartDevice -- --port /tmp/hart-device [--polling-address 0]
//   [--manufacturer 38] [--device-type 10] [--device-id 1,2,3] [--pv-unit 7] [--pv 12.5] [--current 8]
//   [--percent 25] [--alarm 0] [--transfer-function 0] [--range-unit 7] [--upper 100] [--lower 0] [--damping 0.5]
//   [--device-status 0]
using System.Buffers.Binary;
using System.Globalization;
using System.IO.Ports;

var options = new Dictionary<string, string>();
for (var i = 0; i + 1 < args.Length; i += 2)
{
    options[args[i].TrimStart('-')] = args[i + 1];
}

string Get(string name, string defaultValue) => options.GetValueOrDefault(name, defaultValue);
byte GetByte(string name, byte defaultValue) => byte.Parse(Get(name, defaultValue.ToString()), CultureInfo.InvariantCulture);
byte[] GetFloat(string name, string defaultValue)
{
    var bytes = new byte[4];
    BinaryPrimitives.WriteSingleBigEndian(bytes, float.Parse(Get(name, defaultValue), CultureInfo.InvariantCulture));
    return bytes;
}

if (!options.TryGetValue("port", out var portName))
{
    Console.Error.WriteLine("usage: HartDevice --port <serial port> [--name value]...");
    return 2;
}

var pollingAddress = GetByte("polling-address", 0);
var manufacturer   = GetByte("manufacturer", 38);
var deviceType     = GetByte("device-type", 10);
var deviceId       = Get("device-id", "1,2,3").Split(',').Select(x => byte.Parse(x, CultureInfo.InvariantCulture)).ToArray();
var deviceStatus   = GetByte("device-status", 0);

// Reply data of each command, laid out as HART 5 defines it; floats are IEEE 754, most significant byte first.
var replies = new Dictionary<byte, byte[]>
{
    // 254, manufacturer, device type, preambles, universal rev, device rev, software rev,
    // hardware rev (5 bits) | physical signaling (3 bits), flags, device id (3 bytes).
    [0] = [254, manufacturer, deviceType, 5, 5, 1, 1, 1 << 3, 0, .. deviceId],
    // PV unit code, PV.
    [1] = [GetByte("pv-unit", 7), .. GetFloat("pv", "12.5")],
    // Loop current (mA), percent of range.
    [2] = [.. GetFloat("current", "8"), .. GetFloat("percent", "25")],
    // Alarm selection, transfer function, range unit, upper range, lower range, damping (s), write protect,
    // private label distributor.
    [15] = [GetByte("alarm", 0), GetByte("transfer-function", 0), GetByte("range-unit", 7),
            .. GetFloat("upper", "100"), .. GetFloat("lower", "0"), .. GetFloat("damping", "0.5"), 251, manufacturer],
};

using var port = new SerialPort(portName, 1200, Parity.Odd, 8, StopBits.One);
port.Open();
Console.WriteLine($"HART device on {portName}: polling address {pollingAddress}, long address {manufacturer}/{deviceType}/{string.Join(",", deviceId)}");

while (true)
{
    // A master frame: at least two 0xFF preambles, delimiter (0x02 short, 0x82 long), address (1 or 5 bytes),
    // command, byte count, data, XOR checksum.
    var preambles = 0;
    byte delimiter;
    while ((delimiter = (byte)port.ReadByte()) == 0xFF)
    {
        preambles++;
    }

    if (preambles < 2 || (delimiter & 0x07) != 0x02)
    {
        continue;
    }

    var frame = new List<byte> { delimiter };
    var addressLength = (delimiter & 0x80) != 0 ? 5 : 1;
    for (var i = 0; i < addressLength + 2; i++)
    {
        frame.Add((byte)port.ReadByte());
    }

    var byteCount = frame[^1];
    for (var i = 0; i <= byteCount; i++)
    {
        frame.Add((byte)port.ReadByte());
    }

    if (frame.Take(frame.Count - 1).Aggregate((byte)0, (sum, b) => (byte)(sum ^ b)) != frame[^1])
    {
        Console.WriteLine("checksum error, frame ignored");
        continue;
    }

    var address = frame.GetRange(1, addressLength).ToArray();
    var forMe = addressLength == 1
                    ? (address[0] & 0x3F) == pollingAddress
                    : (address[0] & 0x3F) == (manufacturer & 0x3F) && address[1] == deviceType && address.Skip(2).SequenceEqual(deviceId);
    var command = frame[addressLength + 1];
    Console.WriteLine($"command {command} to {Convert.ToHexString(address)}{(forMe ? "" : " (not mine)")}");
    if (!forMe)
    {
        continue;
    }

    // The slave answers with an ACK frame to the same address: status (response code, device status), then data.
    var responseCode = replies.TryGetValue(command, out var data) ? (byte)0 : (byte)64;
    var answer = new List<byte> { (byte)(0x06 | (delimiter & 0x80)) };
    answer.AddRange(address);
    answer.Add(command);
    answer.Add((byte)(2 + (data?.Length ?? 0)));
    answer.Add(responseCode);
    answer.Add(deviceStatus);
    answer.AddRange(data ?? []);
    answer.Add(answer.Aggregate((byte)0, (sum, b) => (byte)(sum ^ b)));
    var bytes = Enumerable.Repeat((byte)0xFF, 5).Concat(answer).ToArray();
    port.Write(bytes, 0, bytes.Length);
}
