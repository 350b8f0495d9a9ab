// Stand-in for DevExpress.Xpf.Grid.LookUp (not served), written from the callers: LookUpEdit, an editor whose drop-down
// holds a GridControl.
using System.Windows;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Grid.LookUp
{
    public class LookUpEdit : TextEdit
    {
        public static readonly RoutedEvent PopupOpenedEvent =
            EventManager.RegisterRoutedEvent(nameof(PopupOpened), RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(LookUpEdit));

        public static readonly DependencyProperty IsPopupOpenProperty =
            DependencyProperty.Register(nameof(IsPopupOpen), typeof(bool), typeof(LookUpEdit),
                new PropertyMetadata(false, (d, e) => ((LookUpEdit)d).OnIsPopupOpenChanged((bool)e.NewValue)));

        private GridControl _gridControl;

        public event RoutedEventHandler PopupOpened
        {
            add => AddHandler(PopupOpenedEvent, value);
            remove => RemoveHandler(PopupOpenedEvent, value);
        }

        public bool IsPopupOpen
        {
            get => (bool)GetValue(IsPopupOpenProperty);
            set => SetValue(IsPopupOpenProperty, value);
        }

        /// <summary>
        /// The drop-down's grid; null until the drop-down has been opened once.
        /// </summary>
        public GridControl GetGridControl() => _gridControl;

        private void OnIsPopupOpenChanged(bool isOpen)
        {
            if (!isOpen)
                return;
            _gridControl ??= new GridControl();
            RaiseEvent(new RoutedEventArgs(PopupOpenedEvent, this));
        }
    }
}
