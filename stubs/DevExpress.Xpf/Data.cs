// Plain stand-in for DevExpress WPF controls written for this project: the non-visual DevExpress.Data,
// DevExpress.XtraEditors.DXErrorProvider and DevExpress.Xpf.Data types the code uses, plus the namespaces that the
// code only names in using directives.
using System;

namespace DevExpress.Data
{
    /// <summary>
    /// Only enums, a paged source that just holds its settings and never raises FetchPage, an
    /// interface with no members and empty marker types are defined here. The DevExpress grid,
    /// filtering, export and spreadsheet code behind these namespaces is not present, so nothing
    /// acts on these values.
    /// </summary>
    public enum ColumnSortOrder { None, Ascending, Descending }
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
    public enum SummaryItemType { Sum, Min, Max, Count, Average, Custom, None }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ErrorType { None, Default, Information, Warning, Critical }
}

namespace DevExpress.Xpf.Data
{
    public enum PageNavigationMode { ArbitraryWithTotalPageCount, ArbitraryWithoutTotalPageCount, AdjacentPagesOnly }

    /// <summary>Paged source: holds its settings; nothing here asks it for pages.</summary>
    public class PagedAsyncSource : IDisposable
    {
        public Type ElementType { get; set; }
        public int PageSize { get; set; }
        public PageNavigationMode PageNavigationMode { get; set; }
        public event EventHandler FetchPage;
        public void Dispose() { }
    }
}

namespace DevExpress.XtraExport.Helpers
{
    /// <summary>What a grid view offers to report generation (its columns and rows).</summary>
    public interface IGridViewFactory<TCol, TRow> where TCol : class where TRow : class { }
}

// Namespaces the code names only in using directives: one empty type each, so that the namespace exists.
namespace DevExpress.Data.Extensions { internal static class NamespaceMarker { } }
namespace DevExpress.Data.Filtering { internal static class NamespaceMarker { } }
namespace DevExpress.Data.Mask { internal static class NamespaceMarker { } }
namespace DevExpress.Data.Native { internal static class NamespaceMarker { } }
namespace DevExpress.Data.TreeList { internal static class NamespaceMarker { } }
namespace DevExpress.Data.Utils.Filtering { internal static class NamespaceMarker { } }
namespace DevExpress.Design.Extensions { internal static class NamespaceMarker { } }
namespace DevExpress.Portable.Input { internal static class NamespaceMarker { } }
namespace DevExpress.Spreadsheet { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.CommonDialogs.Internal { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.Serializing { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.Text { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.Core.ConditionalFormatting { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.Core.FilteringUI { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.Core.Serialization { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.Core.ServerMode { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.DXBinding { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.Dialogs { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.Docking.VisualElements { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.DocumentViewer.Internal { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.Editors.Extended { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.Editors.Popups { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.Grid.HitInfo { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.Grid.HitTesting { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.Grid.UISynchronization { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.Printing.PreviewControl { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.PropertyGrid.Internal { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.ReportDesigner { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.ReportServer { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.RichEdit.Forms { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.Utils.Internal { internal static class NamespaceMarker { } }
namespace DevExpress.Xtra.CodedUISupport { internal static class NamespaceMarker { } }
namespace DevExpress.Xtra.WordsExport { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Columns { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Export { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Views.Layout.Printing { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.About { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.Editors.ExpressionEditor { internal static class NamespaceMarker { } }
