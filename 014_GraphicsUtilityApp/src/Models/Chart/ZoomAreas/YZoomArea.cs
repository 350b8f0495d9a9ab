/*
 * The strip left of the plot, over the value axis labels.
 */
using GraphicsUtility.App.Constants;

namespace GraphicsUtility.App.Models.Chart.ZoomAreas;

public class YZoomArea(double width, double height)
    : ZoomAreaBase("YZoomArea", 0, Consts.ChartAxisUpperPadding, Consts.ChartAxisLeftPadding, height);
