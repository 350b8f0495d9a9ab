using System.Windows.Controls;

namespace MxCommunicationTcp.Views
{
    /// <summary>
    /// Interaction logic for ScanNetworkView.xaml
    /// </summary>
    public partial class ScanNetworkView : UserControl
    {
        public ScanNetworkView()
        {
            // Loads the XAML; MainCommunication sets the DataContext after construction.
            InitializeComponent();
        }
    }
}
