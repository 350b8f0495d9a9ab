/*
 * Describes one pause in a parameter's points. It is open from its start date until Complete sets
 * an end date and, optionally, an end point. The start point anchors the pause on the chart and
 * also gives it its name.
 */
using GraphicsUtility.App.Extensions;
using System;

namespace GraphicsUtility.App.Models.Chart.ChartData;

/// <summary>
/// Модель паузы точек на графике
/// </summary>
public class ParameterChartDataPause
{
    protected DateTime StartDate { get; set; }
    protected DateTime? EndDate { get; set; }

    public Guid ParameterId { get; }

    public string? Text { get; }

    public string? Description { get; }

    public string Name { get; }

    protected ChartDataItem StartPauseItem { get; }

    private ChartDataItem? EndPauseItem { get; set; }

    public Guid Id { get; }

    public DateTime? GetEndDate() => EndDate;

    public DateTime GetStartDate() => StartDate;

    public ChartDataItem GetStartPauseItem() => StartPauseItem;

    public ChartDataItem? GetEndPauseItem() => EndPauseItem;

    public ParameterChartDataPause(DateTime startDate, 
        ChartDataItem startPauseItem, 
        string? text, 
        string? description, 
        Guid parameterId)
    {
        Id = Guid.NewGuid();
        StartDate = startDate;
        Text = text;
        Description = description;
        ParameterId = parameterId;
        // Name is the start point's date in its default text form, not the pause start date.
        Name = $"{startPauseItem.Date}";
        EndDate = null;
        StartPauseItem = startPauseItem;
    }

    public void Complete(DateTime endDate, ChartDataItem? endPauseItem)
    {
        // Complete can run again on a finished pause and simply overwrites both end values.
        EndDate = endDate;
        EndPauseItem = endPauseItem;
    }

    public bool IsActive() => EndDate == null;
}
