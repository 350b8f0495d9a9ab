/*
 * Base of the device rows whose markup wires the row and icon presses: a left press on the row
 * selects the device, a press on the icon asks the device to go offline when online, or to
 * reconnect when offline. Right presses are marked handled and change nothing. The view model is
 * read from DataContext, which must be a T.
 */
using Avalonia.Controls;
using Avalonia.Input;
using GraphicsUtility.App.Exceptions;
using GraphicsUtility.App.Extensions;
using GraphicsUtility.App.ViewModels;
using GraphicsUtility.Models.Device;

namespace GraphicsUtility.App.UserControls;

public class DeviceUserControlBase<T> : UserControl where T : DeviceViewModel
{
    protected T GetDataContext() =>
        DataContext as T ?? throw new FailedToGetDataContextException(typeof(T).Name);

    protected void InputElement_OnPointerPressed(object? sender, PointerPressedEventArgs e)
    {
        e.Handled = true;
        if (e.IsRightMouseBtn(sender))
            return;

        var dataContext = GetDataContext();
        if (!dataContext.IsSelected)
            dataContext.Select();
    }

    protected void OnPointerPressed(object? sender, PointerPressedEventArgs e)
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
        }
    }
}
