/*
 * Shows the flyout attached to whichever control raised the press, which the markup wires to the
 * swatch panel.
 */
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;

namespace GraphicsUtility.App.UserControls.LineSelector;

public partial class LineSelectorUserControl : UserControl
{
    public LineSelectorUserControl()
    {
        InitializeComponent();
    }

    private void InputElement_OnPointerPressed(object? sender, PointerPressedEventArgs e)
    {
        if (sender is Control buttonControl)
        {
            FlyoutBase.ShowAttachedFlyout(buttonControl);
        }

        // Stops the press from bubbling further.
        e.Handled = true;
    }
}
