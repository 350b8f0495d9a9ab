/*
 * Treats a property change as real when the values differ or null is replaced.
 */
using Avalonia;

namespace GraphicsUtility.App.Extensions;

public static class EventArgsExtensions
{
    public static bool IsPropertyChanged(this AvaloniaPropertyChangedEventArgs change)
        => !(change.NewValue == null || change.OldValue != null)
           || change.NewValue != change.OldValue;
}
