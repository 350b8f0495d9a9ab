/*
 * The strip under the plot, over the time axis labels.
 */
using GraphicsUtility.App.Constants;

namespace GraphicsUtility.App.Models.Chart.ZoomAreas;

public class XZoomArea(double width, double height)
    : ZoomAreaBase("XZoomArea", Consts.ChartAxisLeftPadding, Consts.ChartAxisUpperPadding + height, width, Consts.ChartAxisBottomPadding);
