/*
 * Formats dates and durations for display and does small date arithmetic. The T, t and G patterns
 * follow the current culture. Duration strings build the hours part themselves, so spans of a day
 * or more and negative spans still read correctly.
 */
using System;
using FluentAssertions.Extensions;

namespace GraphicsUtility.App.Extensions;

public static class DateExtensions
{
    public static bool IsMidnight(this DateTime dateTime) => dateTime.TimeOfDay.Ticks == 0l;
    public static string ToTimeWithSecondsString(this DateTime dateTime) => dateTime.ToString(@"T");
    public static string ToTimeString(this DateTime dateTime) => dateTime.ToString(@"t");
    public static string ToDateWithTimeString(this DateTime dateTime) => dateTime.ToString(@"G");

    public static DateTime AddNanosecs(this DateTime dateTime, double nanoseconds)
    {
        // The cast drops any fraction of a nanosecond before FluentAssertions adds the value.
        var result = dateTime.AddNanoseconds((long)nanoseconds);
        return result;
    }

    public static DateTime AddNanosecs(this DateTime dateTime, decimal nanoseconds)
    {
        var result = dateTime.AddNanoseconds((long)nanoseconds);
        return result;
    }

    public static string ToMilisecsString(this DateTime currentDate)
    {
        var res = currentDate.ToString(@"HH:mm:ss:f");
        return res;
    }

    /// <summary>
    /// Multiplying as a double avoids int overflow: 3 seconds gives 3e9, which is above int's
    /// maximum.
    /// </summary>
    public static double GetNanosecsFromSeconds(this int seconds) => seconds * (double)1_000_000_000;

    public static DateTime RemoveSecondsFromDate(this DateTime dateTime)
    {
        // Drops seconds and smaller parts. This constructor gives the result an unspecified Kind.
        var result = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, 0);
        return result;
    }

    public static DateTime RoundDown(this DateTime dt, TimeSpan d)
    {
        // Example: 10:07:45 rounded down to 5 minutes gives 10:05:00. A zero span throws on the
        // modulo.
        var delta = dt.Ticks % d.Ticks;
        return new DateTime(dt.Ticks - delta, dt.Kind);
    }
        
    public static string ToDurationSecondsString(this TimeSpan time)
    {
        var res = ToDurationString(time, @"mm\:ss");
        return res;
    }

    public static string ToDurationMinutesString(this TimeSpan time)
    {
        var res = ToDurationString(time, @"mm");
        return res;
    }

    public static string ToDurationMilisecsString(this TimeSpan time)
    {
        var res = ToDurationString(time, @"mm\:ss\:f");
        return res;
    }
        
    private static string ToDurationString(this TimeSpan time, string format)
    {
        var negative = time < TimeSpan.Zero;
            
        // Hours come from TotalHours, so 26 hours prints as 26 rather than wrapping into days.
        var hour = Math.Abs((int)Math.Truncate(time.TotalHours));

        var hourString = hour.ToString();
        if (hourString.Length == 1)
        {
            hourString = $"0{hourString}";
        }
            
        var resText = $"{hourString}:{time.ToString(format)}";

        // TimeSpan custom formats print no sign, so -90 seconds formats as 00:01:30 and the minus
        // is added here.
        if (negative)
        {
            resText = $"-{resText}";
        }

        return resText;
    }

    public static DateTime Max(this DateTime date1, DateTime date2)
    {
        if (date1 > date2)
            return date1;
            
        // Equal dates return date1. The comparison uses ticks only and ignores Kind.
        return date2 > date1 ? date2 : date1;
    }
        
    public static DateTime Min(DateTime date1, DateTime date2)
    {
        if (date1 < date2)
            return date1;
        if (date1 > date2)
            return date2;
            
        return date1;
    }
}
