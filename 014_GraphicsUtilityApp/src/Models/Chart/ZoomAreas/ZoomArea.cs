/*
 * Which axes a wheel zoom acts on.
 */
namespace GraphicsUtility.App.Models.Chart.ZoomAreas;

public enum ZoomArea
{
    X,
    Y,
    XY
}
