/*
 * Event data for a main window timer tick, with nothing beyond the base class.
 */
using GraphicsUtility.Models.Events;

namespace GraphicsUtility.App.Models
{
    public class MainWindowTimerTickEventArgs : EventArgsBase
    {
        public MainWindowTimerTickEventArgs() : base()
        {
        }
    }
}
