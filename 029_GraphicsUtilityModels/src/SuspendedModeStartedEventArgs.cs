/*
 * Event data recording the local time suspended mode began.
 */
namespace GraphicsUtility.Models;

public class SuspendedModeStartedEventArgs : EventArgs
{
    public SuspendedModeStartedEventArgs() => Date = DateTime.Now;

    public DateTime Date { get; }
}
