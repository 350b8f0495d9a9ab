/*
 * One horizontal zoom level: it stores the step and span in nanoseconds and builds an XAxisModel
 * from them, the start date and the chart size.
 */
using GraphicsUtility.App.Models.Chart.Axis;

namespace GraphicsUtility.App.Models.Chart.Zoom;

public class XZoom : IZoom
{
    public XZoom(int zoomId,
        double stepInNanosecs,
        double maxNanosecsInScreen,
        double stepInPixels,
        double marksAfterNanosecs,
        DateTime startDate,
        double width,
        double height)
    {
        ZoomId = zoomId;
        StepInValues = stepInNanosecs;
        StepInPixels = stepInPixels;
        MaxValue = maxNanosecsInScreen;
        MarksAfterNanosecs = marksAfterNanosecs;
        
        Axis = new XAxisModel(stepInNanosecs, stepInPixels, startDate, width, height, marksAfterNanosecs);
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

    /// <summary>
    /// Both limits compare MaxValue exactly with a literal, so only a zoom built with exactly that
    /// span reports that it is at a limit.
    /// </summary>
    public bool IsMinZoom() => MaxValue.Equals(8.64e13);
    public bool IsMaxZoom() => MaxValue.Equals(2e8);
}
