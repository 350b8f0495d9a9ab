// Stand-in for DevExpress.Xpf.Grid (not served), written from the callers: GridControl, its columns and view as plain
// WPF elements (no renderer), with the members the repository uses.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Data;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid.Native;

namespace DevExpress.Xpf.Grid.Native
{
    /// <summary>
    /// The element a grid is cloned from (detail grids).
    /// </summary>
    public interface IDataControlOriginationElement
    {
    }
}

namespace DevExpress.Xpf.Grid
{
    public enum MultiSelectMode
    {
        None,
        Row,
        Cell,
        MultipleRow
    }

    public enum EditorButtonShowMode
    {
        ShowAlways,
        ShowOnlyInEditor,
        ShowForFocusedRow
    }

    public class ItemsSourceChangedEventArgs : EventArgs
    {
        public ItemsSourceChangedEventArgs(object oldItemsSource, object newItemsSource)
        {
            OldItemsSource = oldItemsSource;
            NewItemsSource = newItemsSource;
        }

        public object OldItemsSource { get; }
        public object NewItemsSource { get; }
    }

    /// <summary>
    /// Asked for every row when the grid filters its rows; Handled means Visible is the answer.
    /// </summary>
    public class RowFilterEventArgs : EventArgs
    {
        public RowFilterEventArgs(int listSourceRowIndex)
        {
            ListSourceRowIndex = listSourceRowIndex;
            Visible = true;
        }

        public int ListSourceRowIndex { get; }
        public bool Visible { get; set; }
        public bool Handled { get; set; }
    }

    public class ShowingEditorEventArgs : CancelEventArgs
    {
        public ShowingEditorEventArgs(GridColumn column)
        {
            Column = column;
        }

        public GridColumn Column { get; }
    }

    public abstract class DataControlBase : Control
    {
        /// <summary>
        /// Process-wide: grids may be placed in containers of unlimited size.
        /// </summary>
        public static bool AllowInfiniteGridSize { get; set; }
    }

    /// <summary>
    /// Grid over ItemsSource. It keeps the list of visible rows (CustomRowFilter decides) and
    /// groups through the items' default collection view.
    /// </summary>
    public class GridControl : DataControlBase
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(object), typeof(GridControl),
                new PropertyMetadata(null, (d, e) => ((GridControl)d).OnItemsSourceChanged(e.OldValue, e.NewValue)));

        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register(nameof(SelectedItems), typeof(IList), typeof(GridControl), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectionModeProperty =
            DependencyProperty.Register(nameof(SelectionMode), typeof(MultiSelectMode), typeof(GridControl), new PropertyMetadata(MultiSelectMode.None));

        public static readonly DependencyProperty ViewProperty =
            DependencyProperty.Register(nameof(View), typeof(DataViewBase), typeof(GridControl),
                new PropertyMetadata(null, (d, e) => ((GridControl)d).OnViewChanged((DataViewBase)e.OldValue, (DataViewBase)e.NewValue)));

        private readonly System.Collections.Generic.List<object> _visibleRows = new System.Collections.Generic.List<object>();

        public GridControl()
            : this(null)
        {
        }

        public GridControl(IDataControlOriginationElement dataControlOriginationElement)
        {
            Columns = new GridColumnCollection();
            Loaded += OnLoaded;
        }

        public event EventHandler<ItemsSourceChangedEventArgs> ItemsSourceChanged;

        public event EventHandler<RowFilterEventArgs> CustomRowFilter;

        public object ItemsSource
        {
            get => GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public IList SelectedItems
        {
            get => (IList)GetValue(SelectedItemsProperty);
            set => SetValue(SelectedItemsProperty, value);
        }

        public MultiSelectMode SelectionMode
        {
            get => (MultiSelectMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public DataViewBase View
        {
            get => (DataViewBase)GetValue(ViewProperty);
            set => SetValue(ViewProperty, value);
        }

        public GridColumnCollection Columns { get; }

        public BaseGridController DataController { get; } = new BaseGridController();

        /// <summary>
        /// The number of rows that passed the filter.
        /// </summary>
        public int VisibleRowCount => _visibleRows.Count;

        public object GetRowByListIndex(int listSourceRowIndex)
        {
            var rows = Rows();
            return listSourceRowIndex >= 0 && listSourceRowIndex < rows.Count ? rows[listSourceRowIndex] : null;
        }

        /// <summary>
        /// Re-reads the items and filters them again.
        /// </summary>
        public void RefreshData()
        {
            RequestSynchronizationCore();
        }

        public void GroupBy(string fieldName)
        {
            var view = ItemsSource == null ? null : CollectionViewSource.GetDefaultView(ItemsSource);
            if (view == null || view.GroupDescriptions == null)
                return;
            if (view.GroupDescriptions.OfType<PropertyGroupDescription>().Any(g => g.PropertyName == fieldName))
                return;
            view.GroupDescriptions.Add(new PropertyGroupDescription(fieldName));
        }

        protected virtual void RequestSynchronizationCore()
        {
            var rows = Rows();
            _visibleRows.Clear();
            for (var i = 0; i < rows.Count; i++)
            {
                var args = new RowFilterEventArgs(i);
                CustomRowFilter?.Invoke(this, args);
                if (!args.Handled || args.Visible)
                    _visibleRows.Add(rows[i]);
            }
        }

        protected virtual void OnLoaded(object sender, RoutedEventArgs e)
        {
            EnsureSelectedItems();
            RequestSynchronizationCore();
        }

        /// <summary>
        /// With no selection collection given, the grid makes one; a two-way binding hands it to
        /// the view model.
        /// </summary>
        private void EnsureSelectedItems()
        {
            if (SelectedItems == null)
                SetCurrentValue(SelectedItemsProperty, new ObservableCollectionCore<object>());
        }

        private IList Rows()
        {
            return ItemsSource as IList ?? (ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? (IList)Array.Empty<object>();
        }

        private void OnItemsSourceChanged(object oldValue, object newValue)
        {
            if (oldValue is System.Collections.Specialized.INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= OnItemsCollectionChanged;
            if (newValue is System.Collections.Specialized.INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += OnItemsCollectionChanged;
            EnsureSelectedItems();
            RequestSynchronizationCore();
            ItemsSourceChanged?.Invoke(this, new ItemsSourceChangedEventArgs(oldValue, newValue));
        }

        private void OnItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            RequestSynchronizationCore();
        }

        private void OnViewChanged(DataViewBase oldView, DataViewBase newView)
        {
            if (oldView != null)
            {
                oldView.DataControl = null;
                RemoveLogicalChild(oldView);
            }
            if (newView != null)
            {
                newView.DataControl = this;
                AddLogicalChild(newView);
            }
        }
    }

    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
    }

    public class GridColumn : FrameworkContentElement
    {
        public static readonly DependencyProperty FieldNameProperty =
            DependencyProperty.Register(nameof(FieldName), typeof(string), typeof(GridColumn), new PropertyMetadata(null));

        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(nameof(Header), typeof(object), typeof(GridColumn), new PropertyMetadata(null));

        public static readonly DependencyProperty AllowEditingProperty =
            DependencyProperty.Register(nameof(AllowEditing), typeof(bool), typeof(GridColumn), new PropertyMetadata(true));

        public static readonly DependencyProperty ReadOnlyProperty =
            DependencyProperty.Register(nameof(ReadOnly), typeof(bool), typeof(GridColumn), new PropertyMetadata(false));

        public static readonly DependencyProperty CellTemplateProperty =
            DependencyProperty.Register(nameof(CellTemplate), typeof(DataTemplate), typeof(GridColumn), new PropertyMetadata(null));

        public string FieldName
        {
            get => (string)GetValue(FieldNameProperty);
            set => SetValue(FieldNameProperty, value);
        }

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public bool AllowEditing
        {
            get => (bool)GetValue(AllowEditingProperty);
            set => SetValue(AllowEditingProperty, value);
        }

        public bool ReadOnly
        {
            get => (bool)GetValue(ReadOnlyProperty);
            set => SetValue(ReadOnlyProperty, value);
        }

        public DataTemplate CellTemplate
        {
            get => (DataTemplate)GetValue(CellTemplateProperty);
            set => SetValue(CellTemplateProperty, value);
        }

        /// <summary>
        /// The binding of the cell value, used instead of FieldName when set.
        /// </summary>
        public BindingBase Binding { get; set; }
    }

    public abstract class DataViewBase : FrameworkContentElement
    {
        public GridControl DataControl { get; internal set; }

        public event EventHandler<ShowingEditorEventArgs> ShowingEditor;

        /// <summary>
        /// Asks ShowingEditor whether an editor may open for the column; false when cancelled.
        /// </summary>
        protected internal bool RaiseShowingEditor(GridColumn column)
        {
            var args = new ShowingEditorEventArgs(column);
            ShowingEditor?.Invoke(this, args);
            return !args.Cancel;
        }
    }

    public class TableView : DataViewBase
    {
        public static readonly DependencyProperty ShowGroupPanelProperty =
            DependencyProperty.Register(nameof(ShowGroupPanel), typeof(bool), typeof(TableView), new PropertyMetadata(true));

        public static readonly DependencyProperty AutoWidthProperty =
            DependencyProperty.Register(nameof(AutoWidth), typeof(bool), typeof(TableView), new PropertyMetadata(false));

        public bool ShowGroupPanel
        {
            get => (bool)GetValue(ShowGroupPanelProperty);
            set => SetValue(ShowGroupPanelProperty, value);
        }

        public bool AutoWidth
        {
            get => (bool)GetValue(AutoWidthProperty);
            set => SetValue(AutoWidthProperty, value);
        }

        /// <summary>
        /// Items of the context menu of a row cell.
        /// </summary>
        public ObservableCollection<BarItem> RowCellMenuCustomizations { get; } = new ObservableCollection<BarItem>();

        /// <summary>
        /// Fits the column widths to their content. The stand-in draws no cells, so there is
        /// nothing to measure.
        /// </summary>
        public void BestFitColumns()
        {
        }
    }
}
