using System.Windows.Controls;

namespace CommonFileConfigurationCommunication.Views
{
    /// <summary>
    /// Device configuration, serial-line settings, address length and address (DataContext:
    /// CommonProtocolViewModel).
    /// </summary>
    public partial class CommonProtocolAdrLehgth : UserControl
    {
        public CommonProtocolAdrLehgth()
        {
            InitializeComponent();
        }
    }
}
