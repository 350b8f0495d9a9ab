/*
 * One vertical zoom level: it stores the value step, span and start value, and builds a YAxisModel
 * from them and the chart height.
 */
using GraphicsUtility.App.Models.Chart.Axis;

namespace GraphicsUtility.App.Models.Chart;

public class YZoom : IZoom
{
    public YZoom(int zoomId,
        double minValue,
        double maxValue,
        double stepInValues,
        double stepInPixels,
        double marksAfterValue,
        double chartHeight,
        bool isBaseZoom)
    {
        ZoomId = zoomId;
        StepInValues = stepInValues;
        MaxValue = maxValue;
        StepInPixels = stepInPixels;
        StartValue = minValue;
        Axis = new YAxisModel(stepInValues, stepInPixels, minValue, maxValue, chartHeight, marksAfterValue);
    }
    
    public YAxisModel Axis { get; }
    public YAxisModel GetYAxis() => Axis;
    public double StartValue { get; }
    public double MaxValue { get; }
    public double StepInPixels { get; }
    public int ZoomId { get; private set; }
    public double StepInValues { get; }
    /// <summary>
    /// As in the horizontal zoom, the limits are exact comparisons of MaxValue with literals; the
    /// larger span counts as the minimum zoom.
    /// </summary>
    public bool IsMinZoom() => MaxValue.Equals(2e6);
    public bool IsMaxZoom() => MaxValue.Equals(2e-6);
    
    public void ResetAxis(double initialPositionInPixels)
    {
        Axis.ResetAxis(initialPositionInPixels);
    }
}
