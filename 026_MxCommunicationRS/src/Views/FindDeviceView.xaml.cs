using System.Windows.Controls;

namespace MxCommunicationRS.Views
{
    /// <summary>
    /// Логика взаимодействия для FindDeviceView.xaml
    /// </summary>
    public partial class FindDeviceView : UserControl
    {
        public FindDeviceView()
        {
            InitializeComponent();
        }
    }
}
