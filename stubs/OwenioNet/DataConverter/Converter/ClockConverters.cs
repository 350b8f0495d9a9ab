// Stand-in for OwenioNet.DataConverter.Converter of the maker's OwenioNet library: converters of times, dates,
// daylight-saving settings and parameter pointers.
//
// Clock frames (CLK_frm) keep one byte per field, binary or BCD, from the largest field to the smallest. The clock
// template names the fields present: 0x40 year (from 2000), 0x20 month, 0x10 day, 0x08 hours, 0x04 minutes,
// 0x02 seconds, 0x01 hundredths. Template 0 means hours, minutes, seconds for a time and year to seconds for a date.
using OwenioNet.DataConverter.Types;

namespace OwenioNet.DataConverter.Converter;

internal static class ClockFrame
{
    internal const byte Year = 0x40, Month = 0x20, Day = 0x10, Hour = 0x08, Minute = 0x04, Second = 0x02, Hundredth = 0x01;

    internal static byte[] Encode(byte template, int size, bool isBcd, Func<byte, int> field)
    {
        var bytes = new List<byte>();
        for (var bit = Year; bit > 0; bit >>= 1)
        {
            if ((template & bit) != 0)
                bytes.Add(Coding.FromUnsigned((ulong)field(bit), 1, isBcd)[0]);
        }
        return Coding.Fit(bytes.ToArray(), Coding.SizeOr(size, bytes.Count));
    }

    /// <summary>
    /// The value of each field, by its template bit; bytes after the last field are ignored.
    /// </summary>
    internal static Dictionary<byte, int> Decode(byte[] bytes, byte template, bool isBcd)
    {
        var fields = new Dictionary<byte, int>();
        var position = 0;
        for (var bit = Year; bit > 0; bit >>= 1)
        {
            if ((template & bit) == 0)
                continue;
            if (position >= bytes.Length)
                throw new ArgumentException($"{bytes.Length} bytes are too few for clock template 0x{template:X2}");
            fields[bit] = (int)Coding.ToUnsigned(bytes.AsSpan(position++, 1), isBcd);
        }
        return fields;
    }
}

public class ConverterClkFrmTime(int size, byte clockTemplate, FormatStorageType formatStorageType) : IConverter<TimeSpan>
{
    private byte Template => clockTemplate == 0 ? (byte)(ClockFrame.Hour | ClockFrame.Minute | ClockFrame.Second) : clockTemplate;

    public byte[] Convert(TimeSpan value) =>
        ClockFrame.Encode(Template, size, formatStorageType == FormatStorageType.Bcd, bit => bit switch
        {
            ClockFrame.Day => value.Days,
            ClockFrame.Hour => value.Hours,
            ClockFrame.Minute => value.Minutes,
            ClockFrame.Second => value.Seconds,
            ClockFrame.Hundredth => value.Milliseconds / 10,
            _ => throw new ArgumentException($"Clock template 0x{clockTemplate:X2} has a date field"),
        });

    public TimeSpan ConvertBack(byte[] bytes)
    {
        if ((Template & (ClockFrame.Year | ClockFrame.Month)) != 0)
            throw new ArgumentException($"Clock template 0x{clockTemplate:X2} has a date field");
        var fields = ClockFrame.Decode(bytes, Template, formatStorageType == FormatStorageType.Bcd);
        return new TimeSpan(fields.GetValueOrDefault(ClockFrame.Day), fields.GetValueOrDefault(ClockFrame.Hour),
            fields.GetValueOrDefault(ClockFrame.Minute), fields.GetValueOrDefault(ClockFrame.Second),
            fields.GetValueOrDefault(ClockFrame.Hundredth) * 10);
    }
}

/// <summary>
/// A human-readable date is a clock frame; otherwise the date is the count of seconds since 2000-01-01 00:00 in
/// size bytes (4 when size is not positive).
/// </summary>
public class ConverterClkFrmDateTime(int size, byte clockTemplate, FormatStorageType formatStorageType, bool isHumanReadableDate)
    : IConverter<DateTime>
{
    private static readonly DateTime Epoch = new(2000, 1, 1);

    private bool IsBcd => formatStorageType == FormatStorageType.Bcd;

    private byte Template => clockTemplate == 0 ? (byte)0x7E : clockTemplate;

    public byte[] Convert(DateTime value)
    {
        if (!isHumanReadableDate)
            return Coding.FromUnsigned((ulong)(value - Epoch).TotalSeconds, Coding.SizeOr(size, 4), IsBcd);
        return ClockFrame.Encode(Template, size, IsBcd, bit => bit switch
        {
            ClockFrame.Year => value.Year - 2000,
            ClockFrame.Month => value.Month,
            ClockFrame.Day => value.Day,
            ClockFrame.Hour => value.Hour,
            ClockFrame.Minute => value.Minute,
            ClockFrame.Second => value.Second,
            _ => value.Millisecond / 10,
        });
    }

    public DateTime ConvertBack(byte[] bytes)
    {
        if (!isHumanReadableDate)
            return Epoch.AddSeconds(Coding.ToUnsigned(bytes, IsBcd));
        var fields = ClockFrame.Decode(bytes, Template, IsBcd);
        return new DateTime(2000 + fields.GetValueOrDefault(ClockFrame.Year), fields.GetValueOrDefault(ClockFrame.Month, 1),
            fields.GetValueOrDefault(ClockFrame.Day, 1), fields.GetValueOrDefault(ClockFrame.Hour),
            fields.GetValueOrDefault(ClockFrame.Minute), fields.GetValueOrDefault(ClockFrame.Second),
            fields.GetValueOrDefault(ClockFrame.Hundredth) * 10);
    }
}

/// <summary>
/// On/off byte, then month, day and hour of the start and of the end of summer time.
/// </summary>
public class ConverterDst(int size) : IConverter<Dst>
{
    public byte[] Convert(Dst value) =>
        Coding.Fit([value.IsEnabled ? (byte)1 : (byte)0, value.StartMonth, value.StartDay, value.StartHour,
            value.EndMonth, value.EndDay, value.EndHour], Coding.SizeOr(size, 7));

    public Dst ConvertBack(byte[] bytes)
    {
        if (bytes.Length < 7)
            throw new ArgumentException($"Daylight-saving settings take 7 bytes, not {bytes.Length}");
        return new Dst(bytes[0] != 0, bytes[1], bytes[2], bytes[3], bytes[4], bytes[5], bytes[6]);
    }
}

/// <summary>
/// The hash, then the index, of the parameter pointed to, two bytes each.
/// </summary>
public class ConverterParpoint(int size) : IConverter<Parpoint>
{
    public byte[] Convert(Parpoint value) =>
        Coding.Fit([(byte)(value.Hash >> 8), (byte)value.Hash, (byte)(value.Index >> 8), (byte)value.Index], Coding.SizeOr(size, 4));

    public Parpoint ConvertBack(byte[] bytes)
    {
        if (bytes.Length < 4)
            throw new ArgumentException($"A parameter pointer takes 4 bytes, not {bytes.Length}");
        return new Parpoint((ushort)(bytes[0] << 8 | bytes[1]), (ushort)(bytes[2] << 8 | bytes[3]));
    }
}
