/*
 * Code-behind for the offline channel's settings view, loading its XAML.
 */
namespace OfflineCommunication.Views
{
    using System.Windows.Controls;

    public partial class CommonView : UserControl
    {
        public CommonView()
        {
            this.InitializeComponent();
        }
    }
}
