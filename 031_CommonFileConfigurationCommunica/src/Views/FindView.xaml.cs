using System.Windows.Controls;

namespace CommonFileConfigurationCommunication.Views
{
    /// <summary>
    /// Address entry of the device to find (DataContext: FindViewModel).
    /// </summary>
    public partial class FindView : UserControl
    {
        public FindView()
        {
            InitializeComponent();
        }
    }
}
