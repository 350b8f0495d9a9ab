/*
 * Attaches to a lookup editor and, each time its dropdown opens, groups the editor's grid by the
 * column named in FieldName. The handler is subscribed on attach and removed on detach, so it only
 * runs while the behavior is attached to an editor.
 */
using System;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.LookUp;

namespace CommonFileConfigurationCommunication.Behaviours
{
    public class SortLookUpEditByColumn : Behavior<LookUpEdit>
    {
        public static readonly DependencyProperty FieldNameProperty =
            DependencyProperty.Register("FieldName", typeof(string), typeof(SortLookUpEditByColumn),
                new PropertyMetadata(""));

        public string FieldName
        {
            get { return (string) GetValue(FieldNameProperty); }
            set { SetValue(FieldNameProperty, value); }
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
            var gridControl = AssociatedObject.GetGridControl();
            try
            {
                // If GetGridControl yields null, nothing is grouped. A NullReferenceException
                // thrown while grouping is written to standard error rather than propagated.
                gridControl?.GroupBy(FieldName);
            }
            catch (NullReferenceException e)
            {
                Console.Error.WriteLine(e);
                Console.Error.WriteLine(e.Message);
            }
        }
    }
}
