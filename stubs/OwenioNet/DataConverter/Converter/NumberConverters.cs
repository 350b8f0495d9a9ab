// Stand-in for OwenioNet.DataConverter.Converter of the maker's OwenioNet library: converters of floats, integers,
// strings, booleans and decimal fixed-point numbers. Bytes are most significant first; a size of 0 or less means
// the natural size of the value. ConvertBack decodes all the bytes it is given.
using System.Buffers.Binary;
using System.Text;
using OwenioNet.DataConverter.Types;

namespace OwenioNet.DataConverter.Converter;

/// <summary>
/// IEEE 754 single precision; a size below 4 keeps only the first size bytes (the low mantissa bytes are dropped).
/// </summary>
public class ConverterFloat(int size) : IConverter<float>
{
    public byte[] Convert(float value)
    {
        var bytes = new byte[4];
        BinaryPrimitives.WriteSingleBigEndian(bytes, value);
        return Coding.Fit(bytes, Math.Min(Coding.SizeOr(size, 4), 4));
    }

    public float ConvertBack(byte[] bytes)
    {
        if (bytes.Length is 0 or > 4)
            throw new ArgumentException($"A float takes 1 to 4 bytes, not {bytes.Length}");
        return BinaryPrimitives.ReadSingleBigEndian(Coding.Fit(bytes, 4));
    }
}

/// <summary>
/// A float (size - 2 bytes, as ConverterFloat) followed by a two-byte time stamp.
/// </summary>
public class ConverterFloatTimestamp(int size) : IConverter<FloatTimestampValue>
{
    public byte[] Convert(float value, ushort? timestamp) =>
        [.. new ConverterFloat(Coding.SizeOr(size, 6) - 2).Convert(value), (byte)((timestamp ?? 0) >> 8), (byte)(timestamp ?? 0)];

    public byte[] Convert(FloatTimestampValue value) => Convert(value.Value, value.Timestamp);

    public FloatTimestampValue ConvertBack(byte[] bytes)
    {
        if (bytes.Length < 3)
            throw new ArgumentException($"A float with a time stamp takes at least 3 bytes, not {bytes.Length}");
        return new FloatTimestampValue(new ConverterFloat(0).ConvertBack(bytes[..^2]), BinaryPrimitives.ReadUInt16BigEndian(bytes.AsSpan(bytes.Length - 2)));
    }
}

/// <summary>
/// A signed integer: two's complement in binary; in BCD the top bit of the first byte is the sign.
/// </summary>
public class ConverterI(int size, FormatStorageType formatStorageType) : IConverter<long>
{
    public byte[] Convert(long value)
    {
        var length = Coding.SizeOr(size, 4);
        if (formatStorageType == FormatStorageType.Bcd)
        {
            var bytes = Coding.FromUnsigned((ulong)Math.Abs(value), length, true);
            if ((bytes[0] & 0x80) != 0)
                throw new ArgumentOutOfRangeException(nameof(value), $"{value} does not fit {length} BCD bytes");
            bytes[0] |= (byte)(value < 0 ? 0x80 : 0);
            return bytes;
        }

        var bits = length * 8;
        if (bits < 64 && (value < -(1L << bits - 1) || value >= 1L << bits - 1))
            throw new ArgumentOutOfRangeException(nameof(value), $"{value} does not fit {length} bytes");
        return Coding.FromUnsigned(bits < 64 ? (ulong)value & (1UL << bits) - 1 : (ulong)value, length, false);
    }

    public long ConvertBack(byte[] bytes)
    {
        if (bytes.Length is 0 or > 8)
            throw new ArgumentException($"An integer takes 1 to 8 bytes, not {bytes.Length}");
        if (formatStorageType == FormatStorageType.Bcd)
        {
            var magnitude = (long)Coding.ToUnsigned([(byte)(bytes[0] & 0x7F), .. bytes[1..]], true);
            return (bytes[0] & 0x80) != 0 ? -magnitude : magnitude;
        }

        var shift = 64 - bytes.Length * 8;
        return (long)(Coding.ToUnsigned(bytes, false) << shift) >> shift;
    }
}

public class ConverterU(int size, FormatStorageType formatStorageType) : IConverter<ulong>
{
    public byte[] Convert(ulong value) =>
        Coding.FromUnsigned(value, Coding.SizeOr(size, 4), formatStorageType == FormatStorageType.Bcd);

    public ulong ConvertBack(byte[] bytes)
    {
        if (bytes.Length is 0 or > 8)
            throw new ArgumentException($"An integer takes 1 to 8 bytes, not {bytes.Length}");
        return Coding.ToUnsigned(bytes, formatStorageType == FormatStorageType.Bcd);
    }
}

/// <summary>
/// ASCII text, padded with zero bytes to size; trailing zero bytes are dropped on the way back.
/// </summary>
public class ConverterAscii(int size) : IConverter<string>
{
    public byte[] Convert(string value)
    {
        var bytes = Encoding.ASCII.GetBytes(value);
        return Coding.Fit(bytes, Coding.SizeOr(size, bytes.Length));
    }

    public string ConvertBack(byte[] bytes) => Encoding.ASCII.GetString(bytes).TrimEnd('\0');
}

/// <summary>
/// A boolean kept as one of two raw values; any other raw value is an error.
/// </summary>
public class ConverterBool(BoolValue boolValue, int size) : IConverter<bool>
{
    public byte[] Convert(bool value) =>
        Coding.FromUnsigned(value ? boolValue.TrueValue : boolValue.FalseValue, Coding.SizeOr(size, 2), false);

    public bool ConvertBack(byte[] bytes)
    {
        var value = Coding.ToUnsigned(bytes, false);
        if (value == boolValue.TrueValue)
            return true;
        if (value == boolValue.FalseValue)
            return false;
        throw new ArgumentException($"Raw value {value} is neither {boolValue.FalseValue} (false) nor {boolValue.TrueValue} (true)");
    }
}

/// <summary>
/// DEC_dot: an unsigned decimal fixed-point number of as many bytes as it needs. The high nibble of the first byte
/// holds the digits after the point (0..15); the low nibble and the following bytes hold the mantissa, in binary or
/// BCD. For example 12.34 is 20 12 34 in BCD and 24 D2 in binary.
/// </summary>
public class ConverterDecDotU(FormatStorageType formatStorageType) : IConverter<UnsignedFixedPoint>
{
    private bool IsBcd => formatStorageType == FormatStorageType.Bcd;

    public byte[] Convert(UnsignedFixedPoint value)
    {
        if (value.Exponent is > 0 or < -15)
            throw new ArgumentOutOfRangeException(nameof(value), "DEC_dot keeps 0 to 15 digits after the point");
        return NibbleHeaded.Encode(value.Mantissa, (byte)-value.Exponent, IsBcd);
    }

    public UnsignedFixedPoint ConvertBack(byte[] bytes)
    {
        var mantissa = NibbleHeaded.Decode(bytes, IsBcd, out var header);
        return new UnsignedFixedPoint(mantissa, header);
    }
}

/// <summary>
/// DEC_dot_SGND: as DEC_dot, but the top bit of the first byte is the sign and the next three bits hold the digits
/// after the point (0..7).
/// </summary>
public class ConverterDecDotS(FormatStorageType formatStorageType) : IConverter<FixedPoint>
{
    private bool IsBcd => formatStorageType == FormatStorageType.Bcd;

    public byte[] Convert(FixedPoint value)
    {
        if (value.Exponent is > 0 or < -7)
            throw new ArgumentOutOfRangeException(nameof(value), "A signed fixed-point number keeps 0 to 7 digits after the point");
        var signed = (long)value.Mantissa;
        return NibbleHeaded.Encode((ulong)Math.Abs(signed), (byte)(-value.Exponent | (signed < 0 ? 0x8 : 0)), IsBcd);
    }

    public FixedPoint ConvertBack(byte[] bytes)
    {
        var magnitude = (long)NibbleHeaded.Decode(bytes, IsBcd, out var header);
        return new FixedPoint((ulong)((header & 0x8) != 0 ? -magnitude : magnitude), (byte)(header & 0x7));
    }
}

/// <summary>
/// STORED_DOT: a signed decimal number with its point position stored with it, laid out as DEC_dot_SGND.
/// </summary>
public class ConverterStoredDot(FormatStorageType formatStorageType) : ConverterDecDotS(formatStorageType);

/// <summary>
/// A number whose first byte's high nibble is a header and whose remaining nibbles are the value.
/// </summary>
internal static class NibbleHeaded
{
    internal static byte[] Encode(ulong value, byte header, bool isBcd)
    {
        // The fewest bytes whose 2n-1 nibbles hold the value.
        var length = 1;
        while (isBcd ? value >= (ulong)Math.Pow(10, 2 * length - 1) : length < 8 && value >> (8 * length - 4) != 0)
            length++;
        var bytes = Coding.FromUnsigned(value, length, isBcd);
        bytes[0] |= (byte)(header << 4);
        return bytes;
    }

    internal static ulong Decode(byte[] bytes, bool isBcd, out byte header)
    {
        if (bytes.Length is 0 or > 8)
            throw new ArgumentException($"A fixed-point number takes 1 to 8 bytes, not {bytes.Length}");
        header = (byte)(bytes[0] >> 4);
        return Coding.ToUnsigned([(byte)(bytes[0] & 0x0F), .. bytes[1..]], isBcd);
    }
}
