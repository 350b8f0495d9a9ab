/*
 * Mouse checks for chart pointer events.
 */
using Avalonia.Controls;
using Avalonia.Input;

namespace GraphicsUtility.App.Extensions;

public static class PointerExtensions
{
    public static bool IsRightMouseBtn(this PointerPressedEventArgs pointerPressedEventArgs, object? sender = null)
        => pointerPressedEventArgs.GetCurrentPoint(sender as Control).Properties.IsRightButtonPressed;

    public static bool IsWithCtrl(this PointerEventArgs pointerPressedEventArgs)
        => (pointerPressedEventArgs.KeyModifiers & KeyModifiers.Control) != 0;
}
