// Plain stand-in for DevExpress WPF controls written for this project: DevExpress.Xpf.Grid (grid control, columns,
// table/card/tree-list views, nodes, event arguments), .TreeList, .LookUp and .Printing. The grid keeps its items
// source, columns and current/selected item and works on its rows through reflection on the items; it renders nothing.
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
        public event GridCellValidationEventHandler Validate;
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
        public static readonly DependencyProperty ItemsSourceProperty = Dp.R<DataControlBase, object>("ItemsSource");
        public static readonly DependencyProperty CurrentItemProperty = Dp.R<DataControlBase, object>("CurrentItem");
        public static readonly DependencyProperty SelectedItemProperty = Dp.R<DataControlBase, object>("SelectedItem");
        public static readonly DependencyProperty SelectedItemsProperty = Dp.R<DataControlBase, IList>("SelectedItems");
        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object CurrentItem { get => GetValue(CurrentItemProperty); set => SetValue(CurrentItemProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public IList SelectedItems { get => (IList)GetValue(SelectedItemsProperty); set => SetValue(SelectedItemsProperty, value); }
        public MultiSelectMode SelectionMode { get; set; }
        public event CurrentItemChangedEventHandler CurrentItemChanged;
        public event SelectedItemChangedEventHandler SelectedItemChanged;
        public event CurrentColumnChangedEventHandler CurrentColumnChanged;
        public event GridSelectionChangedEventHandler SelectionChanged;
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
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;

        // Rows are the items of ItemsSource in their order; the row handle is the index.
        IList Rows => ItemsSource as IList ?? (ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
        int FocusedRowHandle => View?.FocusedRowHandle ?? 0;
        public IList VisibleItems => Rows;
        public int VisibleRowCount => Rows.Count;
        public object GetRow(int rowHandle) => rowHandle >= 0 && rowHandle < Rows.Count ? Rows[rowHandle] : null;
        public object GetFocusedRow() => GetRow(FocusedRowHandle);
        public object GetCellValue(int rowHandle, string fieldName) => GetRow(rowHandle)?.GetType().GetProperty(fieldName ?? "")?.GetValue(GetRow(rowHandle));
        public object GetCellValue(int rowHandle, GridColumn column) => GetCellValue(rowHandle, column?.FieldName);
        public void SetCellValue(int rowHandle, string fieldName, object value) => GetRow(rowHandle)?.GetType().GetProperty(fieldName ?? "")?.SetValue(GetRow(rowHandle), value);
        public void SetCellValue(int rowHandle, GridColumn column, object value) => SetCellValue(rowHandle, column?.FieldName, value);
        public object GetFocusedRowCellValue(string fieldName) => GetCellValue(FocusedRowHandle, fieldName);
        public object GetFocusedRowCellValue(GridColumn column) => GetCellValue(FocusedRowHandle, column?.FieldName);
        public void SetFocusedRowCellValue(string fieldName, object value) => SetCellValue(FocusedRowHandle, fieldName, value);
        public void SetFocusedRowCellValue(GridColumn column, object value) => SetCellValue(FocusedRowHandle, column?.FieldName, value);
        public int FindRowByValue(string fieldName, object value)
        {
            for (int i = 0; i < Rows.Count; i++) if (Equals(GetCellValue(i, fieldName), value)) return i;
            return int.MinValue + 1;
        }
        public int GetRowHandleByVisibleIndex(int visibleIndex) => visibleIndex;
        public int GetRowVisibleIndexByHandle(int rowHandle) => rowHandle;
        public int[] GetSelectedRowHandles() => (SelectedItems ?? new object[0]).Cast<object>().Select(Rows.IndexOf).ToArray();
        public void SelectItem(int rowHandle) => SelectedItems?.Add(GetRow(rowHandle));
        public void UnselectAll() => SelectedItems?.Clear();
        public object GetTotalSummaryValue(GridSummaryItem item) => item.SummaryType != SummaryItemType.Sum ? null
            : (object)Enumerable.Range(0, Rows.Count).Sum(i => Convert.ToDecimal(GetCellValue(i, item.FieldName) ?? 0m));
        public void RefreshData() { }
        public void RefreshRow(int rowHandle) { }
        public void ClearSorting() { }
        public void ExpandAllGroups() { }
        public void BeginDataUpdate() { }
        public void EndDataUpdate() { }
    }

    public abstract class DataViewBase : Control, IGridViewFactory<ColumnWrapper, RowBaseWrapper>
    {
        public static readonly DependencyProperty FocusedRowHandleProperty = DependencyProperty.Register("FocusedRowHandle", typeof(int), typeof(DataViewBase),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty AllowEditingProperty = Dp.R<DataViewBase, bool>("AllowEditing", true);
        internal GridControl DataControl { get; set; }
        public int FocusedRowHandle { get => (int)GetValue(FocusedRowHandleProperty); set => SetValue(FocusedRowHandleProperty, value); }
        public bool AllowEditing { get => (bool)GetValue(AllowEditingProperty); set => SetValue(AllowEditingProperty, value); }
        public bool AllowSorting { get; set; } = true;
        public bool AllowDragDrop { get; set; }
        public bool ShowColumnHeaders { get; set; } = true;
        public GridViewNavigationStyle NavigationStyle { get; set; }
        public ObservableCollection<BarItem> RowCellMenuCustomizations { get; } = new ObservableCollection<BarItem>();
        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event RowDoubleClickEventHandler RowDoubleClick;
        public event StartRecordDragEventHandler StartRecordDrag;
        public event DragRecordOverEventHandler DragRecordOver;
        public event DropRecordEventHandler DropRecord;
        public event CompleteRecordDragDropEventHandler CompleteRecordDragDrop;

        public static RowHandle GetRowHandle(DependencyObject d) => null;
        public void MoveFocusedRow(int rowHandle) => FocusedRowHandle = rowHandle;
        public void MoveFirstRow() => FocusedRowHandle = 0;
        public void MoveLastRow() => FocusedRowHandle = (DataControl?.VisibleRowCount ?? 1) - 1;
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
        public event ShowingEditorEventHandler ShowingEditor;
        public event CellValueChangedEventHandler CellValueChanged;
        public event CellValueChangedEventHandler CellValueChanging;
        public event GridCellValidationEventHandler ValidateCell;
    }
    public class TableView : GridViewBase
    {
        public bool AutoWidth { get; set; }
        public bool ShowTotalSummary { get; set; }
        public event CustomRowAppearanceEventHandler CustomRowAppearance;
        public TableViewHitInfo CalcHitInfo(DependencyObject d) => new TableViewHitInfo(int.MinValue + 1);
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
        public event TreeListShowingEditorEventHandler ShowingEditor;
        public event CellValueChangedEventHandler CellValueChanged;
        public event TreeListNodeEventHandler NodeCheckStateChanged;
        public event TreeListNodeEventHandler NodeExpanded;
        public event TreeListNodeEventHandler NodeCollapsed;
        public event TreeListUnboundColumnDataEventHandler CustomUnboundColumnData;

        public TreeListNode GetNodeByRowHandle(int rowHandle) => null;
        public TreeListNode GetNodeByContent(object content) => null;
        public TreeListNode GetNodeByKeyValue(object key) => null;
        public TreeListNode GetNodeByCellValue(string fieldName, object value) => null;
        public object GetNodeValue(TreeListNode node, ColumnBase column) => node?.Content?.GetType().GetProperty(column?.FieldName ?? "")?.GetValue(node.Content);
        public void DeleteNode(TreeListNode node) => Nodes.Remove(node);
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

    // Event arguments and handlers.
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
    public delegate void CurrentItemChangedEventHandler(object sender, CurrentItemChangedEventArgs e);
    public delegate void SelectedItemChangedEventHandler(object sender, SelectedItemChangedEventArgs e);
    public delegate void CurrentColumnChangedEventHandler(object sender, CurrentColumnChangedEventArgs e);
    public delegate void GridSelectionChangedEventHandler(object sender, GridSelectionChangedEventArgs e);
    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);
    public delegate void CustomRowAppearanceEventHandler(object sender, CustomRowAppearanceEventArgs e);
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
    public delegate void GridCellValidationEventHandler(object sender, GridCellValidationEventArgs e);
    public delegate void RowDoubleClickEventHandler(object sender, RowDoubleClickEventArgs e);
    public delegate void ShowingEditorEventHandler(object sender, ShowingEditorEventArgs e);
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
    public delegate void TreeListNodeEventHandler(object sender, TreeListNodeEventArgs e);
    public delegate void TreeListShowingEditorEventHandler(object sender, TreeListShowingEditorEventArgs e);
    public delegate void TreeListUnboundColumnDataEventHandler(object sender, TreeListUnboundColumnDataEventArgs e);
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
