/*
 * Code-behind for the calibration view. Infinite grid size is allowed before InitializeComponent,
 * so grids created from the XAML already see the setting.
 */
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace CalibrationCaseMx210.Views
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView : UserControl
    {
        public MainView()
        {
            DataControlBase.AllowInfiniteGridSize = true;
            InitializeComponent();
        }
    }
}
