/*
 * Code-behind for the parameter view. Infinite grid size is allowed before InitializeComponent, so
 * grids created from the XAML already see the setting.
 */
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace CalibrationCaseMx210.Views
{
    /// <summary>
    /// Interaction logic for ViewMainView.xaml
    /// </summary>
    public partial class ViewMainView : UserControl
    {
        public ViewMainView()
        {
            DataControlBase.AllowInfiniteGridSize = true;
            InitializeComponent();
        }
    }
}
