/*
 * Forwards the row's pointer and size events to its ParameterViewModel: left presses toggle
 * selection, entering and leaving set the hover flag, and size changes report a height. Every
 * handler gets the view model through GetDataContext, so without a bound ParameterViewModel the
 * changes go to a throwaway instance.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using GraphicsUtility.App.Extensions;
using GraphicsUtility.App.ViewModels;

namespace GraphicsUtility.App.UserControls;

public partial class ConstantParameterUserControl : UserControl
{
    public ConstantParameterUserControl()
    {
        InitializeComponent();
    }

    private void InputElement_OnPointerPressed(object? sender, PointerPressedEventArgs e)
    {
        // Right presses are marked handled without changing selection.
        if (e.IsRightMouseBtn(sender))
        {
            e.Handled = true;
            return;
        }

        var viewModel = GetDataContext();
        if (viewModel.IsSelected)
        {
            viewModel.Deselect();
        }
        else
        {
            viewModel.Select();
        }

        e.Handled = true;
    }

    private void InputElement_OnPointerEntered(object? sender, PointerEventArgs e)
    {
        var viewModel = GetDataContext();
        viewModel.IsPointerOver = true;
    }

    private void InputElement_OnPointerExited(object? sender, PointerEventArgs e)
    {
        var viewModel = GetDataContext();
        viewModel.IsPointerOver = false;
    }

    private ParameterViewModel GetDataContext()
    {
        // The fallback instance is not the DataContext, so nothing shown reflects changes made to
        // it.
        return DataContext as ParameterViewModel ?? new ParameterViewModel();
    }

    private void ParameterNamePanel_OnSizeChanged(object? sender, SizeChangedEventArgs e)
    {
        var bounds = GetControlBounds(sender);
        var viewModel = GetDataContext();

        viewModel.SetParameterPanelHeight(bounds.Height);
    }

    private static Rect GetControlBounds(object? control)
    {
        if (control is not Control c)
        {
            // A sender that is not a Control yields an all-zero Rect, so a height of 0 is
            // reported.
            return default;
        }

        return c.Bounds;
    }
}
