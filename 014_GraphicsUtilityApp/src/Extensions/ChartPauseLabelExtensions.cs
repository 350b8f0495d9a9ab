/*
 * Builds the multi-line tooltip text for a pause: a heading line, a start line, and an end line
 * only when the pause has ended.
 */
using System;
using GraphicsUtility.App.Models.Chart;
using GraphicsUtility.App.Models.Chart.ChartData;

namespace GraphicsUtility.App.Extensions;

public static class ChartPauseLabelExtensions
{
    public static string GetPauseText(this ChartPause pause)
    {
        // Chart pauses use the localized Pause heading, while the parameter-data overload below
        // uses the pause's own Description.
        var resultText = $"{Localization.Controls.Pause}{Environment.NewLine}";
        var startText = GetGapStartText(pause.FromDate);
        resultText += startText;

        if (!pause.ToDate.HasValue) 
            return resultText;
            
        var endText = GetGapEndText(pause.ToDate.Value);
        resultText += endText;
        return resultText;
    }

    public static string GetPauseText(this ParameterChartDataPause pauseModel)
    {
        var resultText = $"{pauseModel.Description}{Environment.NewLine}";
        var startText = GetGapStartText(pauseModel.GetStartDate());
        resultText += startText;

        var endDate = pauseModel.GetEndDate();
        if (!endDate.HasValue) 
            return resultText;
            
        var endText = GetGapEndText(endDate.Value);
        resultText += endText;
        return resultText;
    }
        
    private static string GetGapStartText(DateTime startDate)
    {
        // Times use the current culture's long time pattern, which includes seconds.
        return $"{Localization.Controls.GapStartText}: {startDate.ToTimeWithSecondsString()}";
    }

    private static string GetGapEndText(DateTime endDate)
    {
        // The line break goes before the end text, so the start line carries no trailing break.
        var text = $"{Environment.NewLine}{Localization.Controls.GapEndText}: {endDate.ToTimeWithSecondsString()}";
        return text;
    }
}
