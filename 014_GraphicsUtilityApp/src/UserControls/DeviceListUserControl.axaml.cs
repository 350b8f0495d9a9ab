/*
 * Code-behind for the device list view: it loads the markup and can fetch the DataContext as a
 * DeviceListViewModel, throwing FailedToGetDataContextException when the context is null or
 * another type.
 */
using Avalonia.Controls;
using GraphicsUtility.App.Exceptions;
using GraphicsUtility.App.ViewModels;

namespace GraphicsUtility.App.UserControls
{
    public partial class DeviceListUserControl : UserControl
    {
        public DeviceListUserControl()
        {
            InitializeComponent();
        }

        private DeviceListViewModel GetDataContext() =>
            DataContext as DeviceListViewModel ??
            throw new FailedToGetDataContextException(nameof(DeviceListViewModel));
    }
}
