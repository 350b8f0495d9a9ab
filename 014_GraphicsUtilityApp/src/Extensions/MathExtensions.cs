/*
 * Numeric helpers for chart axes and scaling. They measure the span between two bounds, find the
 * power of ten of a value, strip decimal trailing zeros, test divisibility and scale by a
 * percentage.
 */
namespace GraphicsUtility.App.Extensions;

public static class MathExtensions
{
    /// <summary>
    /// Cases are tried top to bottom. For example, min 2 and max 5 give 3, and min -2 and max 3
    /// give 5. Every case not listed, such as max of 0 or below with min of 0 or above, falls to
    /// the default and returns max.
    /// </summary>
    public static decimal GetLengthBetweenValues(this double minVal, double maxVal)
    {
        return minVal switch
        {
            0 when maxVal > 0 => (decimal)maxVal,
            > 0 when maxVal > 0 => (decimal)maxVal - (decimal)minVal,
            < 0 when maxVal > 0 => Math.Abs((decimal)minVal) + Math.Abs((decimal)maxVal),
            < 0 when maxVal < 0 => Math.Abs((decimal)minVal) - Math.Abs((decimal)maxVal),
            _ => (decimal)maxVal,
        };
    }

    public static decimal GetLengthBetweenValues(this int minVal, int maxVal)
    {
        double min = minVal;
        return GetLengthBetweenValues(min, (double)maxVal);
    }

    /// <summary>
    /// Dividing by one with 28 decimal places drops trailing zeros from the decimal's scale, so
    /// 1.500m becomes 1.5m while the value stays the same.
    /// </summary>
    public static decimal RemoveTrailingZeros(this decimal value)
    {
        return value / 1.0000000000000000000000000000m;
    }
    
    public static double GetOrder(this double val)
    {
        // Zero is handled first because Log10(0) is negative infinity and would give no usable
        // power.
        if (val == 0)
        {
            return 1;
        }
        
        int zeros = val.GetZerosCount();
        double order = Math.Pow(10, zeros);
        return order;
    }

    private static int GetZerosCount(this double value)
    {
        double dAbsVal = Math.Abs(value);

        // Casting to int truncates toward zero, so 350 gives 2 and an order of 100.
        int nZeroCount = (int)(Math.Log10(dAbsVal));
        if (value < 1)
        {
            // Below 1, including every negative input, truncation would round toward zero, so
            // floor is used instead: 0.035 gives Log10 -1.46, floors to -2 and yields an order of
            // 0.01.
            nZeroCount = (int)Math.Floor(Math.Log10(dAbsVal));
        }
        return nZeroCount;
    }

    public static int GetZerosCount(this decimal value)
    {
        return GetZerosCount((double)value);
    }


    public static bool IsDivisible(this double x, double n)
    {
        return x % n == 0;
    }

    public static bool IsDivisible(this decimal x, decimal n)
    {
        return x % n == decimal.Zero;
    }

    public static double IncreaseOnPercent(this double value, int percent)
    {
        // The change is relative to the value itself, so 200 with 10 percent gives 220 here and
        // 180 in the decrease helper.
        double valueChange = value * percent / 100;
        var newValue = value + valueChange;
        return newValue;
    }

    public static double DecreaseOnPercent(this double value, int percent)
    {
        double valueChange = value * percent / 100;
        var newValue = value - valueChange;
        return newValue;
    }
}
