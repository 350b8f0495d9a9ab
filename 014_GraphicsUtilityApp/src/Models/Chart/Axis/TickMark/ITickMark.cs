/*
 * A tick mark of an axis: its label, position along the axis, value, size and the canvas point it
 * starts from.
 */
namespace GraphicsUtility.App.Models.Chart.Axis.TickMark;

public interface ITickMark
{
    string GetText();

    double GetValueInPixels();

    double GetValue();

    AxisType GetAxisType();

    TickMarkSize GetSize();

    PointModel GetBasePoint();
}
