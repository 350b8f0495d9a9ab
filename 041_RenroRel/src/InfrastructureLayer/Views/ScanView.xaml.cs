using System.Windows.Controls;

namespace RenroRel.InfrastructureLayer.Views
{
    /// <summary>
    /// Логика взаимодействия для ScanView.xaml
    /// </summary>
    public partial class ScanView : UserControl
    {
        public ScanView()
        {
            // InitializeComponent loads the XAML markup; the view's controls exist only after this
            // call.
            this.InitializeComponent();
        }
    }
}
