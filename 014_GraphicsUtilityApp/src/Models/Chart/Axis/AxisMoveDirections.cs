/*
 * The direction in which an axis walks while it creates tick marks.
 */
namespace GraphicsUtility.App.Models.Chart.Axis;

public enum XAxisMoveDirection
{
    Left,
    Right
}

public enum YAxisMoveDirection
{
    Up,
    Down
}
