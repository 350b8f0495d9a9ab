/*
 * Grid event handlers for the resource dictionary. The custom row filter hides rows whose row view
 * model is not visible and keeps rows of other types. On load, each grid subscribes to its view
 * model's refresh event so filtering runs again.
 */
using CalibrationCaseToolMx210.ViewModels;
using CalibrationCaseToolMx210.ViewModels.Additional.CalibrationGrid;
using DevExpress.Xpf.Grid;

namespace CalibrationCaseToolMx210.ResourceDictionary
{
    public partial class FramesDictionary : System.Windows.ResourceDictionary
    {
        private void GridControl_OnCustomRowFilter(object sender, RowFilterEventArgs e)
        {
            var gc = sender as GridControl;

            var model = gc?.GetRowByListIndex(e.ListSourceRowIndex) as CGridRowViewModel;

            e.Visible = model?.IsVisible ?? true;
            // Visible rows stay unhandled, so the grid's own filter still decides them.
            e.Handled = !e.Visible;
        }

        private void FrameworkElement_OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            var gc = sender as GridControl;

            (gc.DataContext as CalibrationViewModel).GridRefresh += (o, arg) =>
            {
                gc.RefreshData();
            };
        }
    }
}
