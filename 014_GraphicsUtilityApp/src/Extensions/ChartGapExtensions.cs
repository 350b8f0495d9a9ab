/*
 * Turns pause models into date ranges so they can be compared and summed. Both pause types become
 * a DateRange whose open end is taken as DateTime.Now, so results for an ongoing pause change with
 * each call. The public checks convert both sides and hand the test to DateRange.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GraphicsUtility.App.Models;
using GraphicsUtility.App.Models.Chart;
using GraphicsUtility.App.Models.Chart.ChartData;

namespace GraphicsUtility.App.Extensions;

public static class ChartGapExtensions
{
    private static DateRange ToDateRange(this ParameterChartDataPause pauseModel)
    {
        var startDate = pauseModel.GetStartDate();
        var endDate = pauseModel.GetEndDate();
        // Each conversion reads the clock separately, so two open ranges built in one call can end
        // a few ticks apart.
        return new DateRange(startDate, endDate ?? DateTime.Now);
    }

    private static DateRange ToDateRange(this ChartPause pauseModel)
    {
        var startDate = pauseModel.FromDate;
        var endDate = pauseModel.ToDate;
        return new DateRange(startDate, endDate ?? DateTime.Now);
    }
                
    private static TimeSpan GetDateRangesTotalDuration(this IEnumerable<DateRange> ranges)
    {
        // An empty sequence yields TimeSpan.Zero.
        var result = TimeSpan.Zero;
            
        foreach (var range in ranges)
        {
            result += range.GetDuration();
        }
            
        return result;
    }
    
    private static bool ContainChartPause(this ParameterChartDataPause chartDataPause, ChartPause chartPause)
    {
        var dateRange = ToDateRange(chartDataPause);
        var checkedRange = ToDateRange(chartPause);

        var contains = dateRange.ContainsRange(checkedRange);
        return contains;
    }

    /// <summary>
    /// chartDataPause is the receiver range and chartPause is the range tested against it, in the
    /// same order in all three checks.
    /// </summary>
    public static bool IsContainedInChartPause(this ParameterChartDataPause chartDataPause, ChartPause chartPause)
    {
        var dateRange = ToDateRange(chartDataPause);
        var checkedRange = ToDateRange(chartPause);

        var isContained = dateRange.IsContainedInRange(checkedRange);
        return isContained;
    }

    public static bool IsIntersectedInStart(this ParameterChartDataPause chartDataPause, ChartPause chartPause)
    {
        var dateRange = ToDateRange(chartDataPause);
        var checkedRange = ToDateRange(chartPause);

        var isContained = dateRange.IsIntersectedByRangeInStart(checkedRange);
        return isContained;
    }
    
    public static bool IsIntersectedInEnd(this ParameterChartDataPause chartDataPause, ChartPause chartPause)
    {
        var dateRange = ToDateRange(chartDataPause);
        var checkedRange = ToDateRange(chartPause);

        var isContained = dateRange.IsIntersectedByRangeInEnd(checkedRange);
        return isContained;
    }
    
    /// <summary>
    /// The first gap that holds the whole data pause, or null.
    /// </summary>
    public static ChartPause? GetChartPauseContainedIn(this ParameterChartDataPause chartDataPause, List<ChartPause> pauses) =>
        pauses.FirstOrDefault(chartDataPause.IsContainedInChartPause);

    /// <summary>
    /// Total length of the gaps that lie wholly inside the data pause.
    /// </summary>
    public static TimeSpan GetChartPauseIntersectionDuration(this ParameterChartDataPause chartDataPause, List<ChartPause> pauses) =>
        pauses.Where(chartDataPause.ContainChartPause).ToList().GetChartPausesTotalDuration();

    /// <summary>
    /// Durations are added one by one and overlaps are not merged. For example, pauses of 10 and 5
    /// minutes that overlap by 3 minutes give 15 minutes.
    /// </summary>
    public static TimeSpan GetChartPausesTotalDuration(this List<ChartPause> pauses)
    {
        var ranges = pauses.Select(x => x.ToDateRange());
        var totalDuration = ranges.GetDateRangesTotalDuration();
        return totalDuration;
    }
}
