/*
 * Formats the value, date and duration texts that a chart pin displays.
 */
using GraphicsUtility.App.Models.Chart;
using GraphicsUtility.App.Models.Chart.ChartData;

namespace GraphicsUtility.App.Extensions;

public static class PinExtensions
{
    public static string GetValueText(this PinModel pinModel)
    {
        ChartDataItem pin = pinModel.ChartDataItem;
        // Both values are rounded to six places and stripped of zeros before comparison. The
        // original value is appended in parentheses only when it differs, as in "10 (2.5)".
        decimal origVal = Math.Round((decimal)pin.GetOrigValue(), 6).RemoveTrailingZeros();
        decimal val = Math.Round((decimal)pin.GetValue(), 6).RemoveTrailingZeros();
        var valueText = $"{val}";
        if (!origVal.Equals(val))
        {
            valueText = $"{valueText} ({origVal})";
        }

        return valueText;
    }

    public static string GetDateText(this PinModel pinModel)
    {
        ChartDataItem pin = pinModel.ChartDataItem;
        string text = pin.Date.ToMilisecsString();
        return text;
    }

    public static string GetDurationText(this PinModel pinModel)
    {
        TimeSpan duration = pinModel.Duration;
        // A null result becomes an empty string, so the label never receives null.
        return duration.ToDurationMilisecsString() ?? "";
    }
}
