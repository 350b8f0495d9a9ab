using System.Windows.Controls;

namespace MxCommunicationRS.Views
{
    /// <summary>
    /// Логика взаимодействия для ScanNetworkView.xaml
    /// </summary>
    public partial class ScanNetworkView : UserControl
    {
        public ScanNetworkView()
        {
            InitializeComponent();
        }
    }
}
