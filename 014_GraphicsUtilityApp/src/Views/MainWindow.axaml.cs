/*
 * Turns raw key and pointer events into calls on the MainWindowViewModel held in DataContext, and
 * puts window closing behind an asynchronous yes/no dialog. A confirmed close runs OnClosing
 * twice: the first pass cancels and asks, and the second passes because _canClose is set.
 */
using Avalonia.Controls;
using Avalonia.Input;
using GraphicsUtility.App.Exceptions;
using GraphicsUtility.App.Localization;
using GraphicsUtility.App.UserControls.MessageBox;
using GraphicsUtility.App.ViewModels;

namespace GraphicsUtility.App.Views;

public partial class MainWindow : Window
{
    /// <summary>
    /// Set only after a Yes answer, so the Close() call that re-enters OnClosing skips the dialog.
    /// </summary>
    private bool _canClose;

    public MainWindow()
    {
        InitializeComponent();
    }

    private void InputElement_OnKeyDown(object sender, KeyEventArgs e)
    {
        var viewModel = GetContext();

        if (IsLeftShift(e))
        {
            viewModel.SetShiftPressed(true);
        }
        else if (IsDelete(e))
        {
            viewModel.DeleteSelected();
        }
        else if (isLeftCtrl(e))
        {
            viewModel.SetCtrlPressed(true);
        }

        // Leaving the event unhandled lets it keep routing to other handlers.
        e.Handled = false;
    }


    private void InputElement_OnKeyUp(object sender, KeyEventArgs e)
    {
        var viewModel = GetContext();
        // Only left Shift and left Ctrl set or clear these flags; the right-hand keys are ignored.
        if (IsLeftShift(e))
            viewModel.SetShiftPressed(false);
        else if (isLeftCtrl(e))
            viewModel.SetCtrlPressed(false);
    }

    private static bool IsLeftShift(KeyEventArgs e)
    {
        return e.Key == Key.LeftShift;
    }

    private static bool isLeftCtrl(KeyEventArgs e)
    {
        return e.Key == Key.LeftCtrl;
    }

    private static bool IsDelete(KeyEventArgs e)
    {
        return e.Key == Key.Delete;
    }

    private MainWindowViewModel GetContext()
    {
        // Throws instead of returning null, so every handler can use the result directly.
        return DataContext as MainWindowViewModel ?? throw new FailedToGetDataContextException(nameof(MainWindowViewModel));
    }

    private void InputElement_OnPointerPressed(object sender, PointerPressedEventArgs e)
    {
        var viewModel = GetContext();

        viewModel.Deselect();
    }

    protected override async void OnClosing(WindowClosingEventArgs e)
    {
        var viewModel = GetContext();

        if (!viewModel.IsExitConfirmRequired())
        {
            base.OnClosing(e);
            return;
        }

        if (_canClose)
        {
            base.OnClosing(e);
            return;
        }

        // Cancel is set before the await because the close decision is read as soon as the handler
        // yields.
        e.Cancel = true;
        
        var confirmResult = await UserControls.MessageBox.MessageBox.Show(Localization.MessageBox.ConfirmCloseMessage, Localization.MessageBox.ConfirmCloseCaption);

        if (confirmResult == MessageBoxResult.Yes)
        {
            _canClose = true;
            // Starts a second closing pass, which the _canClose check lets through.
            Close();
        }
        else
        {
            _canClose = false;
        }
        
        base.OnClosing(e);
    }
}
