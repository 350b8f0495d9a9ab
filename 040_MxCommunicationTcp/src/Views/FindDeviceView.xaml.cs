using System.Windows.Controls;

namespace MxCommunicationTcp.Views
{
    /// <summary>
    /// Interaction logic for FindDeviceView.xaml
    /// </summary>
    public partial class FindDeviceView : UserControl
    {
        public FindDeviceView()
        {
            // Loads the XAML; MainCommunication sets the DataContext after construction.
            InitializeComponent();
        }
    }
}
