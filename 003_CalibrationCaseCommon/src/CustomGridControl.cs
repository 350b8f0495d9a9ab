/*
 * A DevExpress GridControl subclass that, after each base synchronization request, sets the data
 * controller's KeepFocusedRowOnUpdate to false. OnLoaded only defers to the base.
 */
using System.Windows;
using DevExpress.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Native;

namespace CalibrationCaseCommon
{
    public class CustomGridControl : GridControl
    {
        public CustomGridControl()
        {
            ItemsSourceChanged += OnItemsSourceChanged;
        }

        public CustomGridControl(IDataControlOriginationElement dataControlOriginationElement) :base(dataControlOriginationElement)
        {
            ItemsSourceChanged += OnItemsSourceChanged;
        }

        private void OnItemsSourceChanged(object sender, ItemsSourceChangedEventArgs itemsSourceChangedEventArgs)
        {
        }

        protected override void RequestSynchronizationCore()
        {
            // The flag is set after the base call, so it holds whatever the base synchronization
            // did. The cast throws InvalidCastException if DataController is not a
            // BaseGridController.
            base.RequestSynchronizationCore();
            ((BaseGridController)DataController).KeepFocusedRowOnUpdate = false;
        }

        protected override void OnLoaded(object sender, RoutedEventArgs e)
        {
            base.OnLoaded(sender, e);
        }
    }
}
