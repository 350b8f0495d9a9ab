/*
 * Event data for the main window timer's completion, with nothing beyond the base class.
 */
using GraphicsUtility.Models.Events;

namespace GraphicsUtility.App.Models
{
    public class MainWindowTimerTimeCompletedEventArgs : EventArgsBase
    {
        public MainWindowTimerTimeCompletedEventArgs() : base()
        {
        }
    }
}
