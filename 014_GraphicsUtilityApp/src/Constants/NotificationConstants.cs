/*
 * Size, margin, display time, and background and font brushes for pop-up notifications at three
 * levels: error, default and warning.
 */
using Avalonia.Media;
using static GraphicsUtility.App.Extensions.BrushExtensions;

namespace GraphicsUtility.App.Constants;

public static class NotificationConstants
{
    public const int notificationBoxWidth = 397;

    public const int notificationBoxHeight = 137;

    public const int notificationBoxMargin = 13;

    public const int showDurationInSeconds = 4;

    /// <summary>
    /// Each level pairs a background brush with a font brush; the error level uses white text and
    /// the others use black, both taken from ChartConstants.
    /// </summary>
    public static readonly IBrush ErrorNotificationColor = ParseBrush("rgba(200, 28, 28,1)");

    public static readonly IBrush ErrorNotificationFontColor = ChartConstants.WhiteBrush;

    public static readonly IBrush DefaultNotificationColor = ParseBrush("rgba(127, 255, 212, 1)");

    public static readonly IBrush DefaultNotificationFontColor = ChartConstants.BlackBrush;

    public static readonly IBrush WarnNotificationColor = ParseBrush("rgb(201, 204, 63, 1)");

    public static readonly IBrush WarnNotificationFontColor = ChartConstants.BlackBrush;
}
