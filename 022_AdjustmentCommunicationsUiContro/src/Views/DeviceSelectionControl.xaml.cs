/*
 * Code-behind for a WPF user control; its constructor only loads the layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Adjustment.CommunicationsUiControls.Views
{
    /// <summary>
    /// Interaction logic for DeviceSelectionControl.xaml
    /// </summary>
    public partial class DeviceSelectionControl : UserControl
    {
        public DeviceSelectionControl()
        {
            InitializeComponent();
        }
    }
}
