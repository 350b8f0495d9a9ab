/*
 * A zoom level, identified by its id among the levels of its axis.
 */
namespace GraphicsUtility.App.Models.Chart;

public interface IZoom
{
    int ZoomId { get; }
}
