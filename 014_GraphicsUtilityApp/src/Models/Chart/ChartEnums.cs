/*
 * Directions and behaviours of chart navigation: a zoom step in or out, and where a date lands
 * when the time axis is moved to it.
 */
namespace GraphicsUtility.App.Models.Chart;

public enum ZoomDirection
{
    In,
    Out
}

public enum MoveBehavior
{
    MoveToMiddle,
    MoveToStart
}
