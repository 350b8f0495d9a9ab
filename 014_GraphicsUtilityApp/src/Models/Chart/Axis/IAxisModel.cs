/*
 * An axis of the chart: it maps values to pixels and keeps the window that is visible.
 */
namespace GraphicsUtility.App.Models.Chart.Axis;

public interface IAxisModel
{
    AxisVisibleArea GetVisibleArea();
}
