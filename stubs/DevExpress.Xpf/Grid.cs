// Stand-in for DevExpress WPF, written from the program's calls: grid and tree list, shown through a WPF DataGrid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;

namespace DevExpress.Xpf.Grid
{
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

    /// <summary>Asks the program to compare two rows (by their index in the items source) for a column.</summary>
    public class CustomColumnSortEventArgs : EventArgs
    {
        public CustomColumnSortEventArgs(GridColumn column, int listSourceRowIndex1, int listSourceRowIndex2)
        {
            Column = column;
            ListSourceRowIndex1 = listSourceRowIndex1;
            ListSourceRowIndex2 = listSourceRowIndex2;
        }
        public GridColumn Column { get; }
        public int ListSourceRowIndex1 { get; }
        public int ListSourceRowIndex2 { get; }
        public int Result { get; set; }
        public bool Handled { get; set; }
    }

    public enum MultiSelectMode { None, Row }

    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    /// <summary>The row of a cell: the item, and its depth in a tree list.</summary>
    public class RowData
    {
        public RowData(object row, int level)
        {
            Row = row;
            Level = level;
        }
        public object Row { get; }
        public int Level { get; }
    }

    /// <summary>What a cell template shows: the cell's value and its row.</summary>
    public class GridCellData
    {
        public GridCellData(RowData rowData, object value)
        {
            RowData = rowData;
            Value = value;
        }
        public RowData RowData { get; }
        public object Value { get; }
    }

    /// <summary>A column showing the FieldName property of each row, through CellTemplate when one is given.</summary>
    public class GridColumn : FrameworkContentElement
    {
        public static readonly DependencyProperty FieldNameProperty = DependencyProperty.Register(
            nameof(FieldName), typeof(string), typeof(GridColumn), new PropertyMetadata(null, Changed));
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            nameof(Header), typeof(object), typeof(GridColumn), new PropertyMetadata(null, Changed));
        public static readonly DependencyProperty VisibleProperty = DependencyProperty.Register(
            nameof(Visible), typeof(bool), typeof(GridColumn), new PropertyMetadata(true, Changed));
        public static readonly DependencyProperty VisibleIndexProperty = DependencyProperty.Register(
            nameof(VisibleIndex), typeof(int), typeof(GridColumn), new PropertyMetadata(-1, Changed));
        public static readonly DependencyProperty CellTemplateProperty = DependencyProperty.Register(
            nameof(CellTemplate), typeof(DataTemplate), typeof(GridColumn), new PropertyMetadata(null, Changed));

        public string FieldName { get { return (string)GetValue(FieldNameProperty); } set { SetValue(FieldNameProperty, value); } }
        public object Header { get { return GetValue(HeaderProperty); } set { SetValue(HeaderProperty, value); } }
        public bool Visible { get { return (bool)GetValue(VisibleProperty); } set { SetValue(VisibleProperty, value); } }
        public int VisibleIndex { get { return (int)GetValue(VisibleIndexProperty); } set { SetValue(VisibleIndexProperty, value); } }
        public DataTemplate CellTemplate { get { return (DataTemplate)GetValue(CellTemplateProperty); } set { SetValue(CellTemplateProperty, value); } }

        internal DataGridTemplateColumn Shown { get; } = new DataGridTemplateColumn();
        internal DataControlBase Owner { get; set; }

        static readonly DataTemplate valueTemplate = ValueTemplate();

        static void Changed(DependencyObject d, DependencyPropertyChangedEventArgs e) { ((GridColumn)d).Update(); }

        internal void Update()
        {
            Shown.Header = Header ?? FieldName;
            Shown.SortMemberPath = FieldName;
            Shown.Visibility = Visible ? Visibility.Visible : Visibility.Collapsed;
            var cell = new FrameworkElementFactory(typeof(ContentPresenter));
            cell.SetBinding(ContentPresenter.ContentProperty, new Binding { Converter = new CellConverter(this, false) });
            cell.SetBinding(FrameworkElement.MarginProperty, new Binding { Converter = new CellConverter(this, true) });
            cell.SetValue(ContentPresenter.ContentTemplateProperty, CellTemplate ?? valueTemplate);
            Shown.CellTemplate = new DataTemplate { VisualTree = cell };
            if (Owner != null && VisibleIndex >= 0 && Owner.Shown.Columns.Contains(Shown))
                Shown.DisplayIndex = Math.Min(VisibleIndex, Owner.Shown.Columns.Count - 1);
        }

        internal object GetCellValue(object row)
        {
            return string.IsNullOrEmpty(FieldName) || row == null ? null : row.GetType().GetProperty(FieldName)?.GetValue(row);
        }

        static DataTemplate ValueTemplate()
        {
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding(nameof(GridCellData.Value)));
            return new DataTemplate { VisualTree = text };
        }

        /// <summary>Turns a row into its cell data, or (indent) into the left margin of its tree level.</summary>
        class CellConverter : IValueConverter
        {
            readonly GridColumn column;
            readonly bool indent;

            public CellConverter(GridColumn column, bool indent)
            {
                this.column = column;
                this.indent = indent;
            }

            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                int level = column.Owner?.LevelOf(value) ?? 0;
                if (indent)
                    return new Thickness(column.Owner != null && column.Owner.Columns.IndexOf(column) == 0 ? level * 16 : 0, 0, 0, 0);
                return new GridCellData(new RowData(value, level), column.GetCellValue(value));
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }

    public class TreeListColumn : GridColumn { }

    public class GridColumnCollection : ObservableCollection<GridColumn> { }

    public abstract class DataViewBase : DependencyObject
    {
        internal DataControlBase DataControl { get; set; }
        internal virtual void Apply() { }
    }

    public class TableViewHitInfo
    {
        public TableViewHitInfo(GridColumn column) { Column = column; }
        /// <summary>The column whose header or cell was hit, or null.</summary>
        public GridColumn Column { get; }
    }

    public class TableView : DataViewBase
    {
        /// <summary>Finds the column of the header or cell that holds the element.</summary>
        public TableViewHitInfo CalcHitInfo(DependencyObject element)
        {
            for (var d = element; d != null && d != DataControl; d = d is Visual ? VisualTreeHelper.GetParent(d) : LogicalTreeHelper.GetParent(d))
            {
                var column = (d as DataGridColumnHeader)?.Column ?? (d as DataGridCell)?.Column;
                if (column != null)
                    return new TableViewHitInfo(DataControl?.Columns.FirstOrDefault(c => c.Shown == column));
            }
            return new TableViewHitInfo(null);
        }
    }

    /// <summary>Rows form a tree: a row's ParentFieldName value is its parent's KeyFieldName value; all nodes shown expanded.</summary>
    public class TreeListView : DataViewBase
    {
        bool allowResizing = true;
        bool showIndicator;

        public string KeyFieldName { get; set; }
        public string ParentFieldName { get; set; }
        public bool AutoExpandAllNodes { get; set; }

        public bool AllowResizing
        {
            get { return allowResizing; }
            set { allowResizing = value; Apply(); }
        }

        public bool ShowIndicator
        {
            get { return showIndicator; }
            set { showIndicator = value; Apply(); }
        }

        internal override void Apply()
        {
            if (DataControl == null)
                return;
            DataControl.Shown.CanUserResizeColumns = allowResizing;
            DataControl.Shown.HeadersVisibility = showIndicator ? DataGridHeadersVisibility.All : DataGridHeadersVisibility.Column;
        }

        /// <summary>Sizes every column to its header and cells.</summary>
        public void BestFitColumns()
        {
            if (DataControl == null)
                return;
            foreach (var column in DataControl.Shown.Columns)
                column.Width = DataGridLength.Auto;
        }
    }

    /// <summary>The rows of ItemsSource in a read-only DataGrid, with the selected row and the columns given.</summary>
    [ContentProperty("Columns")]
    public abstract class DataControlBase : ContentControl
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(object), typeof(DataControlBase), new PropertyMetadata(null, OnItemsSourceChanged));
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            nameof(SelectedItem), typeof(object), typeof(DataControlBase),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((DataControlBase)d).Shown.SelectedItem = e.NewValue));

        internal DataGrid Shown { get; } = new DataGrid
        {
            IsReadOnly = true,
            CanUserAddRows = false,
            SelectionMode = DataGridSelectionMode.Single,
            HeadersVisibility = DataGridHeadersVisibility.Column,
        };

        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register(
            nameof(SelectedItems), typeof(IList), typeof(DataControlBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register(
            nameof(SelectionMode), typeof(MultiSelectMode), typeof(DataControlBase), new PropertyMetadata(MultiSelectMode.None,
                (d, e) => ((DataControlBase)d).Shown.SelectionMode = (MultiSelectMode)e.NewValue == MultiSelectMode.None ? DataGridSelectionMode.Single : DataGridSelectionMode.Extended));

        protected DataControlBase()
        {
            Content = Shown;
            Shown.SelectionChanged += (s, e) => SetCurrentValue(SelectedItemProperty, Shown.SelectedItem);
            Shown.SelectionChanged += (s, e) => CopySelectedItems();
            Columns.CollectionChanged += OnColumnsChanged;
        }

        /// <summary>The selected rows, as a new list of the rows' type after each change of the selection.</summary>
        public IList SelectedItems { get { return (IList)GetValue(SelectedItemsProperty); } set { SetValue(SelectedItemsProperty, value); } }
        public MultiSelectMode SelectionMode { get { return (MultiSelectMode)GetValue(SelectionModeProperty); } set { SetValue(SelectionModeProperty, value); } }

        void CopySelectedItems()
        {
            var rows = ItemsSource?.GetType().GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(rows?.GetGenericArguments()[0] ?? typeof(object)));
            foreach (var row in Shown.SelectedItems)
                list.Add(row);
            SetCurrentValue(SelectedItemsProperty, list);
        }

        public object ItemsSource { get { return GetValue(ItemsSourceProperty); } set { SetValue(ItemsSourceProperty, value); } }
        public object SelectedItem { get { return GetValue(SelectedItemProperty); } set { SetValue(SelectedItemProperty, value); } }
        public GridColumnCollection Columns { get; } = new GridColumnCollection();
        List<GridColumn> attached = new List<GridColumn>();

        public event EventHandler<ItemsSourceChangedEventArgs> ItemsSourceChanged;

        static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (DataControlBase)d;
            if (e.OldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= control.OnItemsChanged;
            if (e.NewValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += control.OnItemsChanged;
            control.ShowRows();
            control.ItemsSourceChanged?.Invoke(control, new ItemsSourceChangedEventArgs(e.OldValue, e.NewValue));
        }

        /// <summary>The grid follows a changing items source itself; a tree list orders the rows again.</summary>
        internal virtual void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) { }

        /// <summary>Puts the rows in the grid (a tree list puts them in tree order).</summary>
        internal virtual void ShowRows()
        {
            if (!ReferenceEquals(Shown.ItemsSource, ItemsSource))
                Shown.ItemsSource = ItemsSource as IEnumerable;
        }

        internal virtual int LevelOf(object row) { return 0; }

        internal static void Attach(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is DataViewBase view)
            {
                view.DataControl = (DataControlBase)d;
                view.Apply();
            }
            ((DataControlBase)d).ShowRows();
        }

        void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var column in attached.Except(Columns))
            {
                RemoveLogicalChild(column);
                column.Owner = null;
            }
            Shown.Columns.Clear();
            foreach (var column in Columns)
            {
                if (column.Owner == null)
                    AddLogicalChild(column);
                column.Owner = this;
                Shown.Columns.Add(column.Shown);
            }
            attached = Columns.ToList();
            foreach (var column in Columns)
                column.Update();
            Shown.AutoGenerateColumns = Columns.Count == 0;
        }
    }

    public class GridControl : DataControlBase
    {
        public static readonly DependencyProperty ViewProperty = DependencyProperty.Register(
            nameof(View), typeof(DataViewBase), typeof(GridControl),
            new PropertyMetadata(null, Attach));

        public GridControl()
        {
            View = new TableView();
            Shown.Sorting += OnSorting;
        }

        public DataViewBase View { get { return (DataViewBase)GetValue(ViewProperty); } set { SetValue(ViewProperty, value); } }

        /// <summary>Lets the program compare the rows of a column being sorted.</summary>
        public event CustomColumnSortEventHandler CustomColumnSort;

        void OnSorting(object sender, DataGridSortingEventArgs e)
        {
            var column = Columns.FirstOrDefault(c => c.Shown == e.Column);
            var rows = ItemsSource as IList;
            if (CustomColumnSort == null || column == null || rows == null
                || !(CollectionViewSource.GetDefaultView(rows) is ListCollectionView view))
                return;
            e.Handled = true;
            var direction = e.Column.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
            e.Column.SortDirection = direction;
            view.CustomSort = Comparer<object>.Create((x, y) =>
            {
                var args = new CustomColumnSortEventArgs(column, rows.IndexOf(x), rows.IndexOf(y));
                CustomColumnSort(this, args);
                int result = args.Handled ? args.Result : Comparer.Default.Compare(column.GetCellValue(x), column.GetCellValue(y));
                return direction == ListSortDirection.Ascending ? result : -result;
            });
        }
    }

    public class TreeListControl : DataControlBase
    {
        public static readonly DependencyProperty ViewProperty = DependencyProperty.Register(
            nameof(View), typeof(TreeListView), typeof(TreeListControl), new PropertyMetadata(null, Attach));

        readonly Dictionary<object, int> levels = new Dictionary<object, int>();

        public TreeListControl()
        {
            Shown.CanUserSortColumns = false;
            View = new TreeListView();
        }

        public TreeListView View { get { return (TreeListView)GetValue(ViewProperty); } set { SetValue(ViewProperty, value); } }

        internal override void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) { ShowRows(); }

        internal override int LevelOf(object row) { return row != null && levels.TryGetValue(row, out var level) ? level : 0; }

        /// <summary>Shows each row under its parent, depth first, in the order of the items source.</summary>
        internal override void ShowRows()
        {
            levels.Clear();
            var items = (ItemsSource as IEnumerable)?.Cast<object>().ToList();
            if (items == null || View == null || string.IsNullOrEmpty(View.KeyFieldName) || string.IsNullOrEmpty(View.ParentFieldName))
            {
                base.ShowRows();
                return;
            }
            object Field(object row, string name) { return row.GetType().GetProperty(name)?.GetValue(row); }
            var keys = new HashSet<object>(items.Select(i => Field(i, View.KeyFieldName)).Where(k => k != null));
            var children = items.ToLookup(i => Field(i, View.ParentFieldName) ?? DBNull.Value);
            var rows = new List<object>();
            void Add(object row, int level)
            {
                if (levels.ContainsKey(row))
                    return;
                levels.Add(row, level);
                rows.Add(row);
                var key = Field(row, View.KeyFieldName);
                if (key != null)
                    foreach (var child in children[key])
                        Add(child, level + 1);
            }
            // a root has no parent among the rows, or is its own parent
            foreach (var root in items.Where(i => !keys.Contains(Field(i, View.ParentFieldName) ?? DBNull.Value) || Equals(Field(i, View.ParentFieldName), Field(i, View.KeyFieldName))))
                Add(root, 0);
            Shown.ItemsSource = rows;
        }
    }
}
