/*
 * Passes the row's pointer and size events to its ParameterViewModel: presses toggle selection,
 * entering and leaving set the hover flag, and size changes report the height. Each handler reads
 * DataContext at call time.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using GraphicsUtility.App.Extensions;
using GraphicsUtility.App.ViewModels;

namespace GraphicsUtility.App.UserControls;

public partial class ParameterUserControl : UserControl
{
    public ParameterUserControl()
    {
        InitializeComponent();
    }

    private void InputElement_OnPointerPressed(object? sender, PointerPressedEventArgs e)
    {
        // Presses matching this check are marked handled without changing selection.
        if (e.IsRightMouseBtn(sender)) e.Handled = true;
        else
        {
            var viewModel = GetDataContext();

            if (viewModel.IsSelected) viewModel.Deselect();
            else viewModel.Select();

            e.Handled = true;
        }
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
        // Without a ParameterViewModel, changes go to a new object no one else holds, so handlers
        // never hit null.
        return DataContext as ParameterViewModel ?? new ParameterViewModel();
    }

    private void ParameterNamePanel_OnSizeChanged(object? sender, SizeChangedEventArgs e)
    {
        // The markup attaches this handler to the whole control, so the height is the row's. A
        // sender that is not a Control gives 0.
        var rect = GetControlBounds(sender);

        var viewModel = GetDataContext();
        viewModel.SetParameterPanelHeight(rect.Height);
    }

    private static Rect GetControlBounds(object? control)
    {
        return (control as Control)?.Bounds ?? new Rect();
    }
}
