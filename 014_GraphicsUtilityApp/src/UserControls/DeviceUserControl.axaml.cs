/*
 * Handles pointer presses on a device row: a left press on the row or address selects the device
 * through its DeviceViewModel, while a press on the icon asks that view model to end an active
 * connection or reconnect a terminated one. Both handlers read the view model from DataContext and
 * throw if it is missing or of another type.
 */
using System.Reactive;
using System.Reactive.Linq;
using Avalonia.Controls;
using Avalonia.Input;
using GraphicsUtility.App.Exceptions;
using GraphicsUtility.App.Extensions;
using GraphicsUtility.App.ViewModels;
using GraphicsUtility.Models.Device;

namespace GraphicsUtility.App.UserControls;

public partial class DeviceUserControl : UserControl
{
    public DeviceUserControl()
    {
        InitializeComponent();
    }

    private void InputElement_OnPointerPressed(object sender, PointerPressedEventArgs e)
    {
        // Right presses are marked handled and do nothing else, so they never change the
        // selection.
        if (e.IsRightMouseBtn(sender))
        {
            e.Handled = true;
            return;
        }

        var dataContext = GetDataContext();

        if (dataContext.IsSelected is false)
            dataContext.Select();

        e.Handled = true;
    }
    
    private DeviceViewModel GetDataContext() =>
        DataContext as DeviceViewModel ?? throw new FailedToGetDataContextException(nameof(DeviceViewModel));

    private void OnPointerPressed(object sender, PointerPressedEventArgs e)
    {
        var dataContext = GetDataContext();

        switch (dataContext.DeviceStatus)
        {
            case DeviceStatus.Online:
                dataContext.ManuallyRequestTermination();
                break;
            case DeviceStatus.Offline:
                dataContext.ManuallyRequestReconnection();
                break;
            // Any other status leaves the device untouched.
            default:
                break;
        }
    }
}
