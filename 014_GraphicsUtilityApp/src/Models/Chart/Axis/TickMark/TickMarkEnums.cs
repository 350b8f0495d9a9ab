/*
 * The axis a tick mark belongs to, and its size: small marks every step, medium marks with a
 * label, big marks on zero, the bounds and midnight.
 */
namespace GraphicsUtility.App.Models.Chart.Axis.TickMark;

public enum AxisType
{
    X,
    Y
}

public enum TickMarkSize
{
    Small,
    Medium,
    Big
}
