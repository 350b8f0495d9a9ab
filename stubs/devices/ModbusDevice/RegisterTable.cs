/*
 * Stand-in device: the data a Modbus slave serves, filled from table entries such as
 *   hr:100=f32:12.5   ir:0=i16:-7   coil:3=1   di:0=0   hr:10=str:Hello   hr:20=hex:0000C8F5
 * Areas: hr (holding registers), ir (input registers), coil, di (discrete inputs).
 * Register types: u16, i16 (one register); u32, i32, f32, f64 (big-endian: high word and high byte
 * first, the usual Modbus layout); u32le, i32le, f32le, f64le (the value's little-endian bytes in
 * wire order, lowest byte first); str (ASCII in wire order, zero-padded to whole registers); hex
 * (raw wire bytes). Numbers may be written as 0x.. hex.
 */
using System.Globalization;
using System.Text;

namespace ModbusDevice;

public class RegisterTable
{
    public Dictionary<ushort, ushort> HoldingRegisters { get; } = new();
    public Dictionary<ushort, ushort> InputRegisters { get; } = new();
    public Dictionary<ushort, bool> Coils { get; } = new();
    public Dictionary<ushort, bool> DiscreteInputs { get; } = new();
    public Dictionary<ushort, byte[]> Files { get; } = new();

    /// <summary>Entries from arguments and from files (one entry a line, '#' starts a comment).</summary>
    public static RegisterTable Parse(IEnumerable<string> entries)
    {
        var table = new RegisterTable();
        foreach (var raw in entries)
        {
            var entry = raw.Split('#')[0].Trim();
            if (entry.Length > 0)
            {
                table.Add(entry);
            }
        }

        return table;
    }

    public void Add(string entry)
    {
        var eq = entry.IndexOf('=');
        var colon = entry.IndexOf(':');
        if (eq < 0 || colon < 0 || colon > eq)
        {
            throw new FormatException($"Table entry '{entry}' is not area:address=value");
        }

        var area = entry[..colon].ToLowerInvariant();
        var address = (ushort)ParseLong(entry[(colon + 1)..eq]);
        var value = entry[(eq + 1)..];
        switch (area)
        {
            case "coil": Coils[address] = ParseLong(value) != 0; return;
            case "di": DiscreteInputs[address] = ParseLong(value) != 0; return;
            case "file": Files[address] = Convert.FromHexString(value.Replace("hex:", "").Replace(" ", "")); return;
            case "hr": Store(HoldingRegisters, address, value); return;
            case "ir": Store(InputRegisters, address, value); return;
            default: throw new FormatException($"Unknown area '{area}' in '{entry}'");
        }
    }

    private static void Store(Dictionary<ushort, ushort> registers, ushort address, string typedValue)
    {
        var colon = typedValue.IndexOf(':');
        var type = colon < 0 ? "u16" : typedValue[..colon].ToLowerInvariant();
        var text = colon < 0 ? typedValue : typedValue[(colon + 1)..];
        var wire = type switch
        {
            "u16" or "i16" => BigEndian(BitConverter.GetBytes((short)ParseLong(text))),
            "u32" or "i32" => BigEndian(BitConverter.GetBytes((int)ParseLong(text))),
            "f32" => BigEndian(BitConverter.GetBytes(float.Parse(text, CultureInfo.InvariantCulture))),
            "f64" => BigEndian(BitConverter.GetBytes(double.Parse(text, CultureInfo.InvariantCulture))),
            "u32le" or "i32le" => BitConverter.GetBytes((int)ParseLong(text)),
            "f32le" => BitConverter.GetBytes(float.Parse(text, CultureInfo.InvariantCulture)),
            "f64le" => BitConverter.GetBytes(double.Parse(text, CultureInfo.InvariantCulture)),
            "str" => Encoding.ASCII.GetBytes(text),
            "hex" => Convert.FromHexString(text.Replace(" ", string.Empty)),
            _ => throw new FormatException($"Unknown value type '{type}'")
        };
        if (wire.Length % 2 != 0)
        {
            wire = [.. wire, 0];
        }

        for (var i = 0; i < wire.Length / 2; i++)
        {
            registers[(ushort)(address + i)] = (ushort)((wire[2 * i] << 8) | wire[2 * i + 1]);
        }
    }

    private static byte[] BigEndian(byte[] littleEndian) => littleEndian.Reverse().ToArray();

    private static long ParseLong(string text)
    {
        text = text.Trim();
        return text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
            ? long.Parse(text[2..], NumberStyles.HexNumber)
            : long.Parse(text, CultureInfo.InvariantCulture);
    }
}
