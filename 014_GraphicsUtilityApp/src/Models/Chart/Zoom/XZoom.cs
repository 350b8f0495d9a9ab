/*
 * One horizontal zoom level: it stores the step and span in nanoseconds and builds an XAxisModel
 * from them, the start date and the chart size.
 */
using GraphicsUtility.App.Models.Chart.Axis;

namespace GraphicsUtility.App.Models.Chart;

public class XZoom : IZoom
{
    public XZoom(int zoomId,
        double stepInValues,
        double maxNanosecs,
        double stepInPixels,
        double marksAfterNanosecs,
        double chartWidth,
        double chartHeight,
        bool isBaseZoom,
        DateTime startDate)
    {
        ZoomId = zoomId;
        StepInValues = stepInValues;
        StepInPixels = stepInPixels;
        MaxValue = maxNanosecs;
        MarksAfterNanosecs = marksAfterNanosecs;
        
        Axis = new XAxisModel(stepInValues, stepInPixels, startDate, chartWidth, chartHeight, marksAfterNanosecs);
    }
    
    public void ResetAxis(double initialPositionInPixels)
    {
        Axis.ResetAxis(initialPositionInPixels);
    }
    
    public double MarksAfterNanosecs { get; }
    public double MaxValue { get; }
    public double StepInPixels { get; }
    public int ZoomId { get; private set; }
    public double StepInValues { get; }
    public XAxisModel Axis { get; }
    public XAxisModel GetAxis() => Axis;

    /// <summary>
    /// Both limits compare MaxValue exactly with a literal, so only a zoom built with exactly that
    /// span reports that it is at a limit.
    /// </summary>
    public bool IsMinZoom() => MaxValue.Equals(8.64e13);
    public bool IsMaxZoom() => MaxValue.Equals(2e8);
}
