/*
 * Raises SuspendedModeStarted when Windows reports a power-mode change to Suspend. The system
 * power events exist only on Windows; elsewhere the service is created but never raises.
 */
using GraphicsUtility.Models;
using Microsoft.Win32;

namespace GraphicsUtility.SystemPowerNotification;

public class SystemPowerNotificationService : ISystemPowerNotificationService, IDisposable
{
    public event EventHandler<SuspendedModeStartedEventArgs>? SuspendedModeStarted;

    public SystemPowerNotificationService()
    {
        if (OperatingSystem.IsWindows())
        {
            SystemEvents.PowerModeChanged += OnPowerModeChanged;
        }
    }

    private void OnPowerModeChanged(object sender, PowerModeChangedEventArgs e)
    {
        if (e.Mode == PowerModes.Suspend)
        {
            SuspendedModeStarted?.Invoke(this, new SuspendedModeStartedEventArgs());
        }
    }

    public void Dispose()
    {
        if (OperatingSystem.IsWindows())
        {
            SystemEvents.PowerModeChanged -= OnPowerModeChanged;
        }
    }
}
