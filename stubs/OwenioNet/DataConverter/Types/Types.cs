// Stand-in for OwenioNet.DataConverter.Types of the maker's OwenioNet library: the value types the converters
// take and give.
using System.Runtime.Serialization;

namespace OwenioNet.DataConverter.Types;

/// <summary>
/// How numbers are stored: binary (Bin; Hex is its older name) or packed BCD.
/// </summary>
public enum FormatStorageType
{
    Bin = 0,
    Hex = Bin,
    Bcd = 1,
}

/// <summary>
/// A signed decimal fixed-point number: Mantissa × 10^Exponent. The mantissa is kept as the 64-bit two's
/// complement of the signed number; the exponent is zero or negative (minus the digits after the point).
/// </summary>
public class FixedPoint
{
    public FixedPoint(ulong mantissa, byte digitsAfterPoint)
    {
        Mantissa = mantissa;
        Exponent = -digitsAfterPoint;
    }

    public FixedPoint(double value, byte digitsAfterPoint)
        : this((ulong)(long)Math.Round(value * Math.Pow(10, digitsAfterPoint)), digitsAfterPoint)
    {
    }

    public ulong Mantissa { get; }
    public int Exponent { get; }

    public double AsDouble() => (long)Mantissa * Math.Pow(10, Exponent);
}

/// <summary>
/// An unsigned decimal fixed-point number: Mantissa × 10^Exponent, the exponent zero or negative.
/// </summary>
public class UnsignedFixedPoint(ulong mantissa, byte digitsAfterPoint)
{
    public ulong Mantissa { get; } = mantissa;
    public int Exponent { get; } = -digitsAfterPoint;

    public double AsDouble() => Mantissa * Math.Pow(10, Exponent);
}

/// <summary>
/// The two raw values a device keeps for false and for true; callers keep it in their data contracts.
/// </summary>
[DataContract]
public class BoolValue(ushort falseValue, ushort trueValue)
{
    [DataMember]
    public ushort FalseValue { get; private set; } = falseValue;
    [DataMember]
    public ushort TrueValue { get; private set; } = trueValue;
}

/// <summary>
/// A float measurement and the device's time stamp of it (hundredths of a second, wrapping), if any.
/// </summary>
public class FloatTimestampValue(float value, ushort? timestamp)
{
    public float Value { get; } = value;
    public ushort? Timestamp { get; } = timestamp;
}

/// <summary>
/// Daylight-saving settings: on or off, and the month, day and hour of the switch to and from summer time.
/// </summary>
public class Dst(bool isEnabled, byte startMonth, byte startDay, byte startHour, byte endMonth, byte endDay, byte endHour)
{
    public bool IsEnabled { get; } = isEnabled;
    public byte StartMonth { get; } = startMonth;
    public byte StartDay { get; } = startDay;
    public byte StartHour { get; } = startHour;
    public byte EndMonth { get; } = endMonth;
    public byte EndDay { get; } = endDay;
    public byte EndHour { get; } = endHour;
}

/// <summary>
/// A pointer to another parameter of the device: its hash and index.
/// </summary>
public class Parpoint(ushort hash, ushort index)
{
    public ushort Hash { get; } = hash;
    public ushort Index { get; } = index;
}
