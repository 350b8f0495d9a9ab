// Stand-in for WPF's PresentationFramework (absent where WPF does not run): only the types that member signatures
// name and that the runtime must resolve when it loads a class using them (the watch module's IWatch.WatchView).
// Used by tests only; no test touches them.
namespace System.Windows.Controls
{
    public class ContentControl
    {
    }
}

namespace System.Windows
{
    // the grid column alignment of the calibration plug-in's view models
    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right,
        Stretch
    }
}
