// Plain stand-in for DevExpress WPF controls written for this project: DevExpress.Xpf.Grid (grid control, columns,
// table/card/tree-list views, nodes, event arguments), .TreeList, .LookUp and .Printing. The grid keeps its items
// source, columns and current/selected item; it renders nothing and has no rows to read or write.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Data;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid.TreeList;
using DevExpress.XtraExport.Helpers;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// GridControl keeps its items source, current item, selected item and selected items in
    /// dependency properties. Setting its View gives that view a back reference, which
    /// GridViewBase.Grid returns and MoveLastRow reads. Unlike DevExpress, no event declared here
    /// is ever raised, so handlers the program attaches to the grid, its views or its columns never
    /// run.
    /// </summary>
    public enum AutoGenerateColumnsMode { None, AddNew, KeepOld, RemoveOld }
    public enum MultiSelectMode { None, Row, MultipleRow, Cell }
    public enum GridViewNavigationStyle { None, Row, Cell }

    public class BaseColumn : FrameworkContentElement
    {
        public object Header { get; set; }
        public double Width { get; set; }
        public bool Visible { get; set; } = true;
        public bool ShowInColumnChooser { get; set; } = true;
    }
    public class ColumnBase : BaseColumn
    {
        public string FieldName { get; set; }
        public bool AllowEditing { get; set; } = true;
        public bool ReadOnly { get; set; }
        public DataTemplate CellTemplate { get; set; }
        public BaseEditSettings EditSettings { get; set; }
        public UnboundColumnType UnboundType { get; set; }
        public ColumnSortOrder SortOrder { get; set; }
        public event EventHandler<GridCellValidationEventArgs> Validate;
    }
    public class GridColumn : ColumnBase
    {
        public int GroupIndex { get; set; } = -1;
    }
    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
        public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);
    }

    public class GridSummaryItem : FrameworkContentElement
    {
        public string FieldName { get; set; }
        public SummaryItemType SummaryType { get; set; }
        public string DisplayFormat { get; set; }
    }

    public class RowHandle { }

    public class DataControlBase : Control
    {
        internal const int InvalidRowHandle = int.MinValue + 1;
        public static readonly DependencyProperty ItemsSourceProperty = Dp.R<DataControlBase, object>("ItemsSource");
        public static readonly DependencyProperty CurrentItemProperty = Dp.R<DataControlBase, object>("CurrentItem");
        public static readonly DependencyProperty SelectedItemProperty = Dp.R<DataControlBase, object>("SelectedItem");
        public static readonly DependencyProperty SelectedItemsProperty = Dp.R<DataControlBase, IList>("SelectedItems");
        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object CurrentItem { get => GetValue(CurrentItemProperty); set => SetValue(CurrentItemProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public IList SelectedItems { get => (IList)GetValue(SelectedItemsProperty); set => SetValue(SelectedItemsProperty, value); }
        public MultiSelectMode SelectionMode { get; set; }
        public event EventHandler<CurrentItemChangedEventArgs> CurrentItemChanged;
        public event EventHandler<SelectedItemChangedEventArgs> SelectedItemChanged;
        public event EventHandler<CurrentColumnChangedEventArgs> CurrentColumnChanged;
        public event EventHandler<GridSelectionChangedEventArgs> SelectionChanged;
    }

    [ContentProperty("Columns")]
    public class GridControl : DataControlBase
    {
        public static readonly DependencyProperty ViewProperty = DependencyProperty.Register("View", typeof(DataViewBase), typeof(GridControl),
            new PropertyMetadata((d, e) => { if (e.NewValue is DataViewBase view) view.DataControl = (GridControl)d; }));
        public DataViewBase View { get => (DataViewBase)GetValue(ViewProperty); set => SetValue(ViewProperty, value); }
        public GridColumnCollection Columns { get; } = new GridColumnCollection();
        public ObservableCollection<GridSummaryItem> TotalSummary { get; } = new ObservableCollection<GridSummaryItem>();
        public AutoGenerateColumnsMode AutoGenerateColumns { get; set; }
        public event EventHandler<CustomColumnDisplayTextEventArgs> CustomColumnDisplayText;

        // There is no data engine behind the grid: it shows no rows, so row and cell lookups find
        // nothing and cell writes go nowhere.
        public IList VisibleItems { get; } = new object[0];
        public int VisibleRowCount => 0;
        public object GetRow(int rowHandle) => null;
        public object GetFocusedRow() => null;
        public object GetCellValue(int rowHandle, string fieldName) => null;
        public object GetCellValue(int rowHandle, GridColumn column) => null;
        public void SetCellValue(int rowHandle, string fieldName, object value) { }
        public void SetCellValue(int rowHandle, GridColumn column, object value) { }
        public object GetFocusedRowCellValue(string fieldName) => null;
        public object GetFocusedRowCellValue(GridColumn column) => null;
        public void SetFocusedRowCellValue(string fieldName, object value) { }
        public void SetFocusedRowCellValue(GridColumn column, object value) { }
        public int FindRowByValue(string fieldName, object value) => InvalidRowHandle;
        /// <summary>
        /// Both this method and GetRowVisibleIndexByHandle return their argument unchanged. In
        /// DevExpress the two differ once rows are grouped, since group rows take negative handles.
        /// </summary>
        public int GetRowHandleByVisibleIndex(int visibleIndex) => visibleIndex;
        public int GetRowVisibleIndexByHandle(int rowHandle) => rowHandle;
        /// <summary>
        /// Selection by handle is not kept: SelectItem does nothing and this method always returns
        /// an empty array, whereas DevExpress selects and reports the rows.
        /// </summary>
        public int[] GetSelectedRowHandles() => new int[0];
        public void SelectItem(int rowHandle) { }
        public void UnselectAll() => SelectedItems?.Clear();
        public object GetTotalSummaryValue(GridSummaryItem item) => null;
        /// <summary>
        /// Refreshing, clearing sorting, expanding groups and batch updates do nothing here, unlike
        /// DevExpress, which reloads, reorders or suspends updates of the grid's rows.
        /// </summary>
        public void RefreshData() { }
        public void RefreshRow(int rowHandle) { }
        public void ClearSorting() { }
        public void ExpandAllGroups() { }
        public void BeginDataUpdate() { }
        public void EndDataUpdate() { }
    }

    public abstract class DataViewBase : Control, IGridViewFactory<ColumnWrapper, RowBaseWrapper>
    {
        public static readonly DependencyProperty FocusedRowHandleProperty = Dp.R<DataViewBase, int>("FocusedRowHandle");
        public static readonly DependencyProperty AllowEditingProperty = Dp.R<DataViewBase, bool>("AllowEditing", true);
        internal GridControl DataControl { get; set; }
        public int FocusedRowHandle { get => (int)GetValue(FocusedRowHandleProperty); set => SetValue(FocusedRowHandleProperty, value); }
        public bool AllowEditing { get => (bool)GetValue(AllowEditingProperty); set => SetValue(AllowEditingProperty, value); }
        public bool AllowSorting { get; set; } = true;
        public bool AllowDragDrop { get; set; }
        public bool ShowColumnHeaders { get; set; } = true;
        public GridViewNavigationStyle NavigationStyle { get; set; }
        public ObservableCollection<BarItem> RowCellMenuCustomizations { get; } = new ObservableCollection<BarItem>();
        public event EventHandler<FocusedRowChangedEventArgs> FocusedRowChanged;
        public event EventHandler<RowDoubleClickEventArgs> RowDoubleClick;
        public event EventHandler<StartRecordDragEventArgs> StartRecordDrag;
        public event EventHandler<DragRecordOverEventArgs> DragRecordOver;
        public event EventHandler<DropRecordEventArgs> DropRecord;
        public event EventHandler<CompleteRecordDragDropEventArgs> CompleteRecordDragDrop;

        public static RowHandle GetRowHandle(DependencyObject d) => null;
        public void MoveFocusedRow(int rowHandle) => FocusedRowHandle = rowHandle;
        public void MoveFirstRow() => FocusedRowHandle = 0;
        public void MoveLastRow() => FocusedRowHandle = (DataControl?.VisibleRowCount ?? 1) - 1;
        /// <summary>
        /// The search panel, print preview and the four exports do nothing here, so no file is
        /// written. DevExpress shows the panel or preview and writes the file at the given path.
        /// </summary>
        public void ShowSearchPanel(bool moveFocusToSearchPanel = true) { }
        public void ShowPrintPreview(FrameworkElement owner) { }
        public void ExportToXls(string filePath) { }
        public void ExportToXlsx(string filePath) { }
        public void ExportToPdf(string filePath) { }
        public void ExportToDocx(string filePath) { }
    }

    public abstract class GridViewBase : DataViewBase
    {
        public GridControl Grid => DataControl;
        public bool ShowGroupPanel { get; set; } = true;
        public event EventHandler<ShowingEditorEventArgs> ShowingEditor;
        public event EventHandler<CellValueChangedEventArgs> CellValueChanged;
        public event EventHandler<CellValueChangedEventArgs> CellValueChanging;
        public event EventHandler<GridCellValidationEventArgs> ValidateCell;
    }
    public class TableView : GridViewBase
    {
        public bool AutoWidth { get; set; }
        public bool ShowTotalSummary { get; set; }
        public event EventHandler<CustomRowAppearanceEventArgs> CustomRowAppearance;
        /// <summary>
        /// Ignores the element and always reports InvalidRowHandle, so a hit test never finds a
        /// row. DevExpress resolves the row under the element.
        /// </summary>
        public TableViewHitInfo CalcHitInfo(DependencyObject d) => new TableViewHitInfo(DataControlBase.InvalidRowHandle);
    }
    public class CardView : GridViewBase { }

    /// <summary>Tree view of the grid: nothing builds nodes here (no data engine), so node lookups find none.</summary>
    public class TreeListView : DataViewBase
    {
        public bool AutoWidth { get; set; }
        public string KeyFieldName { get; set; }
        public string ParentFieldName { get; set; }
        public bool ShowCheckboxes { get; set; }
        public TreeListNode FocusedNode { get; set; }
        public ObservableCollection<TreeListNode> Nodes { get; } = new ObservableCollection<TreeListNode>();
        public event EventHandler<TreeListShowingEditorEventArgs> ShowingEditor;
        public event EventHandler<CellValueChangedEventArgs> CellValueChanged;
        public event EventHandler<TreeListNodeEventArgs> NodeCheckStateChanged;
        public event EventHandler<TreeListNodeEventArgs> NodeExpanded;
        public event EventHandler<TreeListNodeEventArgs> NodeCollapsed;
        public event EventHandler<TreeListUnboundColumnDataEventArgs> CustomUnboundColumnData;

        public TreeListNode GetNodeByRowHandle(int rowHandle) => null;
        public TreeListNode GetNodeByContent(object content) => null;
        public TreeListNode GetNodeByKeyValue(object key) => null;
        public TreeListNode GetNodeByCellValue(string fieldName, object value) => null;
        public object GetNodeValue(TreeListNode node, ColumnBase column) => null;
        /// <summary>
        /// Removes the node only from the view's top-level Nodes, so a child node stays in its
        /// parent's Nodes. DevExpress deletes the node wherever it sits in the tree.
        /// </summary>
        public void DeleteNode(TreeListNode node) => Nodes.Remove(node);
        /// <summary>
        /// Expanding, collapsing, checking and image refresh do nothing here, so IsExpanded and
        /// IsChecked on the nodes stay as they were, whereas DevExpress changes them.
        /// </summary>
        public void ExpandNode(int rowHandle) { }
        public void CollapseNode(int rowHandle) { }
        public void ExpandAllNodes() { }
        public void CollapseAllNodes() { }
        public void ExpandToLevel(int level) { }
        public void CheckAllNodes() { }
        public void UncheckAllNodes() { }
        public void RefreshNodeImage(TreeListNode node) { }
    }

    public class TreeListNode
    {
        public object Content { get; set; }
        public int RowHandle { get; set; }
        public bool IsExpanded { get; set; }
        public bool? IsChecked { get; set; }
        public ObservableCollection<TreeListNode> Nodes { get; } = new ObservableCollection<TreeListNode>();
        public bool HasChildren => Nodes.Count > 0;
        public void ExpandAll() { IsExpanded = true; foreach (var n in Nodes) n.ExpandAll(); }
    }
    /// <summary>Walks the nodes depth-first.</summary>
    public class TreeListNodeIterator
    {
        readonly IEnumerator<TreeListNode> nodes;
        public TreeListNodeIterator(IEnumerable<TreeListNode> nodes) { this.nodes = All(nodes).GetEnumerator(); }
        static IEnumerable<TreeListNode> All(IEnumerable<TreeListNode> nodes) => nodes.SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
        public TreeListNode Current => nodes.Current;
        public bool MoveNext() => nodes.MoveNext();
    }

    // Column and row shapes a view hands to report generation.
    public class ColumnWrapper { }
    public class RowBaseWrapper { }

    // Visual parts that hit tests look for.
    public class IndicatorColumnHeader : Control { }
    public class TreeListNodeExpandButton : Control { }

    public class TableViewHitInfo
    {
        public TableViewHitInfo(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; }
    }

    // Event arguments.
    public class CurrentItemChangedEventArgs : RoutedEventArgs
    {
        public object OldItem { get; set; }
        public object NewItem { get; set; }
    }
    public class SelectedItemChangedEventArgs : RoutedEventArgs
    {
        public object NewItem { get; set; }
    }
    public class CurrentColumnChangedEventArgs : RoutedEventArgs
    {
        public GridColumn OldColumn { get; set; }
    }
    public class GridSelectionChangedEventArgs : RoutedEventArgs { }
    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public GridColumn Column { get; set; }
        public int ListSourceIndex { get; set; }
        public object Row { get; set; }
        public string DisplayText { get; set; }
    }
    public class CustomRowAppearanceEventArgs : RoutedEventArgs { }
    public class CustomCellAppearanceEventArgs : RoutedEventArgs { }
    public class CellValueChangedEventArgs : RoutedEventArgs
    {
        public GridColumn Column { get; set; }
        public object Row { get; set; }
        public object Value { get; set; }
        public object OldValue { get; set; }
    }
    public class FocusedRowChangedEventArgs : RoutedEventArgs
    {
        public object OldRow { get; set; }
        public object NewRow { get; set; }
    }
    public class GridCellValidationEventArgs : ValidationEventArgs
    {
        public GridCellValidationEventArgs(object value, GridColumn column, object row) : base(value, default) { Column = column; Row = row; }
        public GridColumn Column { get; }
        public object Row { get; }
    }
    public class RowDoubleClickEventArgs : RoutedEventArgs
    {
        public TableViewHitInfo HitInfo { get; set; }
    }
    public class ShowingEditorEventArgs : CancelRoutedEventArgs
    {
        public GridColumn Column { get; set; }
        public object Row { get; set; }
    }
}

namespace DevExpress.Xpf.Grid.TreeList
{
    public class TreeListNodeEventArgs : RoutedEventArgs
    {
        public TreeListNodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; }
    }
    public class TreeListShowingEditorEventArgs : CancelRoutedEventArgs
    {
        public GridColumn Column { get; set; }
        public TreeListNode Node { get; set; }
    }
    public class TreeListUnboundColumnDataEventArgs : EventArgs
    {
        public GridColumn Column { get; set; }
        public TreeListNode Node { get; set; }
        public bool IsGetData { get; set; }
        public object Value { get; set; }
    }
}

namespace DevExpress.Xpf.Grid.LookUp
{
    public class LookUpEdit : LookUpEditBase { }
}

namespace DevExpress.Xpf.Grid.Printing
{
    /// <summary>Builds a report from a view's columns and rows; the stand-in's views hand over none, so it adds nothing.</summary>
    public static class ReportGenerationExtensions<TCol, TRow> where TCol : class where TRow : class
    {
        public static void Generate(DevExpress.XtraReports.UI.XtraReport report, IGridViewFactory<TCol, TRow> factory) { }
    }
}
