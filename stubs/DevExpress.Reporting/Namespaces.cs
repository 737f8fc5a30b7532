// Plain stand-in for DevExpress reporting namespaces that the project's code names only in `using` lines.
// Each holds one empty public type, so that the namespace exists and the using resolves.
namespace DevExpress.DataAccess.Native.Excel { public static class NamespaceMarker { } }
namespace DevExpress.Office.History { public static class NamespaceMarker { } }
namespace DevExpress.Pdf.Printing { public static class NamespaceMarker { } }
namespace DevExpress.Printing.Native { public static class NamespaceMarker { } }
namespace DevExpress.RichEdit.Export { public static class NamespaceMarker { } }
namespace DevExpress.XtraPrinting.HtmlExport { public static class NamespaceMarker { } }
namespace DevExpress.XtraPrintingLinks { public static class NamespaceMarker { } }
namespace DevExpress.XtraReports.Expressions { public static class NamespaceMarker { } }
namespace DevExpress.XtraReports.UserDesigner { public static class NamespaceMarker { } }
namespace DevExpress.XtraRichEdit.Forms { public static class NamespaceMarker { } }
namespace DevExpress.XtraRichEdit.Import.Rtf { public static class NamespaceMarker { } }
namespace DevExpress.XtraRichEdit.Layout { public static class NamespaceMarker { } }
namespace DevExpress.XtraRtf { public static class NamespaceMarker { } }
