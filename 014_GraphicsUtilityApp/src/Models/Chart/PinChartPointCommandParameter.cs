/*
 * What the chart item menu hands to the pin command: the canvas point on the series to pin, and
 * the parameter and series it lies on.
 */
using System;
using Avalonia;

namespace GraphicsUtility.App.Models.Chart;

public class PinChartPointCommandParameter
{
    public PinChartPointCommandParameter(Point basePointToPin, Guid parameterId, Guid seriesId)
    {
        BasePointToPin = basePointToPin;
        ParameterId = parameterId;
        SeriesId = seriesId;
    }

    public Point BasePointToPin { get; }

    public Guid ParameterId { get; }

    public Guid SeriesId { get; }
}
