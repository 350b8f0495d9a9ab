/*
 * Groups the rows of a LookUpEdit's drop-down grid by the column named in FieldName each time the
 * popup opens. OnAttached subscribes to PopupOpened and OnDetaching unsubscribes, so grouping
 * happens only while the behavior is attached to an editor.
 */
using System;
using System.Linq;
using System.Windows; 
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.LookUp;

namespace Adjustment.CommunicationsUiControls.Behaviors
{
    public class SortLookUpEditByColumn : Behavior<LookUpEdit>
    {
        public static readonly DependencyProperty FieldNameProperty = 
            DependencyProperty.Register("FieldName", typeof(string), typeof(SortLookUpEditByColumn), new PropertyMetadata(""));  
  
        public string FieldName { 
            get => (string)GetValue(FieldNameProperty); 
            set => SetValue(FieldNameProperty, value); 
        }

        protected override void OnAttached() 
        {
            base.OnAttached();
              
            AssociatedObject.PopupOpened += OnLookUpPopupOpened;
        }

        protected override void OnDetaching() 
        { 
            base.OnDetaching(); 
             
            AssociatedObject.PopupOpened -= OnLookUpPopupOpened;
        }

        private void OnLookUpPopupOpened(object sender, RoutedEventArgs routedEventArgs)
        {
            // The grid is looked up again on each opening rather than cached. If none is returned,
            // the null-conditional skips grouping. A NullReferenceException raised while grouping
            // is written to standard error instead of propagating.
            var gridControl = AssociatedObject.GetGridControl();

            try
            {
                gridControl?.GroupBy(FieldName);
            }
            catch (NullReferenceException exception)
            {
                Console.Error.WriteLine(exception);
                Console.Error.WriteLine(exception.Message);
            }
        }
    }
}
