using System.Windows.Controls;

namespace RenroRel.InfrastructureLayer.Views
{
    /// <summary>
    /// Логика взаимодействия для ReplaceView.xaml
    /// </summary>
    public partial class ReplaceView : UserControl
    {
        public ReplaceView()
        {
            // InitializeComponent loads the XAML markup; the view's controls exist only after this
            // call.
            this.InitializeComponent();
        }
    }
}
