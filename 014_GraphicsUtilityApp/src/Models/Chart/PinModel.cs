/*
 * A pinned chart point: the stored item (date, raw value, K and B) and its duration from the
 * start of the parameter's data, without the gaps.
 */
using System;
using GraphicsUtility.App.Models.Chart.ChartData;

namespace GraphicsUtility.App.Models.Chart;

public class PinModel
{
    public PinModel(TimeSpan duration, ChartDataItem chartDataItem)
    {
        PinId = Guid.NewGuid();
        Duration = duration;
        ChartDataItem = chartDataItem;
    }

    public Guid PinId { get; }

    public TimeSpan Duration { get; }

    public ChartDataItem ChartDataItem { get; }
}
