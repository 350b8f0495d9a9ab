/*
 * Code-behind for the watch grid. It refits the table columns to their content after the grid's
 * ItemsSource changes and throttles repeated changes so that at most one fit is waiting at a time.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace WatchModule.DevExpressControls.Views
{
    /// <summary>
    ///     Interaction logic for WatchView.xaml
    /// </summary>
    public partial class WatchView : ContentControl
    {
        private Task _task;

        public WatchView()
        {
            InitializeComponent();
            WatchableGrid.ItemsSourceChanged += WatchableGridOnItemsSourceChanged;
        }

        private void WatchableGridOnItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e)
        {
            var view = ((GridControl)sender).View as TableView;

            if (view == null)
                return;

            // While a fit is still waiting, further source changes are dropped; the pending fit
            // covers them.
            if (_task != null && !_task.IsCompleted)
            {
                return;
            }

            // Waits about 100 ms on a pool thread, then runs BestFitColumns on the UI thread
            // through the synchronization context captured here, which must be the UI thread's.
            _task = Task.Factory.StartNew(() => Thread.Sleep(100))
                .ContinueWith(t =>
                              {
                                  view?.BestFitColumns();
                              }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void WatchableGridOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only changes to the visible row count trigger a refit.
            if (e.PropertyName != "VisibleRowCount")
                return;

            (((GridControl)sender).View as TableView)?.BestFitColumns();
        }
    }
}
