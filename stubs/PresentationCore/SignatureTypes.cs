// Stand-in for WPF's PresentationCore (absent where WPF does not run): only the types that the calibration
// view models name in member signatures, which the DevExpress stand-in's POCO proxies (Castle) must load.
// Used by tests only; no test touches them.
using System;

namespace System.Windows.Media
{
    public abstract class ImageSource
    {
    }
}

namespace System.Windows.Input
{
    public class KeyEventArgs : EventArgs
    {
    }
}

namespace System.Windows
{
    // Named in the watch module's view-model signatures (tests/Watch.Tests).
    public enum Visibility
    {
        Visible,
        Hidden,
        Collapsed
    }
}
