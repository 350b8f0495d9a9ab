/*
 * A Freezable that picks up the data context of the element that holds it, so resources that are
 * not in the visual tree can bind to it. When IsSynchronizedWithCurrentItem is true, which the
 * constructor sets by default, coercion swaps a collection context for the current item of its
 * default view.
 */
using System.Windows;
using System.Windows.Data;

namespace WatchModule.DevExpressControls.Converters
{
    public class DataContextSpy : Freezable
    {
        public DataContextSpy()
        {
            // A Binding with no path binds to its source object itself, which here is the
            // inherited data context.
            BindingOperations.SetBinding(this, DataContextProperty, new Binding());
            IsSynchronizedWithCurrentItem = true;
        }

        public bool IsSynchronizedWithCurrentItem { get; set; }

        public object DataContext
        {
            get
            {
                return GetValue(DataContextProperty);
            }
            set
            {
                SetValue(DataContextProperty, value);
            }
        }

        /// <summary>
        /// AddOwner reuses FrameworkElement's DataContext property for this type and attaches the
        /// coercion callback, so every value set or inherited passes through OnCoerceDataContext.
        /// </summary>
        public static readonly DependencyProperty DataContextProperty =
            FrameworkElement.DataContextProperty.AddOwner(
                typeof(DataContextSpy),
                new PropertyMetadata(null, null, OnCoerceDataContext));

        private static object OnCoerceDataContext(
            DependencyObject depObj,
            object value)
        {
            DataContextSpy spy = depObj as DataContextSpy;
            if (spy == null)
            {
                return value;
            }

            if (spy.IsSynchronizedWithCurrentItem)
            {
                // If value has no default view and null comes back, the value passes through
                // unchanged; otherwise a bound list is replaced by whichever item is current.
                System.ComponentModel.ICollectionView view =
                    CollectionViewSource.GetDefaultView(value);
                if (view != null)
                {
                    return view.CurrentItem;
                }
            }

            return value;
        }

        protected override Freezable CreateInstanceCore()
        {
            // Cloning a spy reaches this method and throws, so instances cannot be copied.
            throw new System.NotSupportedException();
        }
    }
}
