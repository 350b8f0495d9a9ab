/*
 * Tells the chart program when the computer goes into suspended (sleep) mode, so polling can be
 * paused with a gap on the chart.
 */
using GraphicsUtility.Models;

namespace GraphicsUtility.SystemPowerNotification;

public interface ISystemPowerNotificationService
{
    event EventHandler<SuspendedModeStartedEventArgs>? SuspendedModeStarted;
}
