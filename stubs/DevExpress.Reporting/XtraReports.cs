// Plain stand-in for the DevExpress reporting API (DevExpress.XtraReports.UI, .Parameters), written for this project
// from how its reports and their callers use it. A report keeps its bands, controls, data source and parameters,
// but nothing is rendered: CreateDocument, PDF export and BeforePrint/AfterPrint handlers never run a layout here.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Linq;
using DevExpress.Utils;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;

namespace DevExpress.XtraReports.Parameters
{
    public class Parameter
    {
        public string Name { get; set; }
        public Type Type { get; set; }
        public object Value { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class ParameterCollection : Collection<Parameter>
    {
        /// <summary>The parameter of that name, or null.</summary>
        public Parameter this[string name] => this.FirstOrDefault(p => p.Name == name);
    }
}

namespace DevExpress.XtraReports.UI
{
    public enum LineDirection { Horizontal, Vertical }
    public enum PageBreak { None, AfterBand, AfterBandExceptLastEntry }
    public enum ReportUnit { HundredthsOfAnInch, TenthsOfAMillimeter }
    public enum SnappingMode { None, SnapToGridAndSnapLines }
    public enum SummaryRunning { None, Group }
    public enum VerticalAnchorStyles { None, Top, Bottom }
    public enum XRColumnSortOrder { None, Ascending }

    public class XRCollection<T> : Collection<T>
    {
        public void AddRange(T[] items)
        {
            foreach (T item in items) Add(item);
        }
    }

    public class ExpressionBinding
    {
        public ExpressionBinding(string eventName, string propertyName, string expression)
        {
            EventName = eventName; PropertyName = propertyName; Expression = expression;
        }
        public string EventName { get; }
        public string PropertyName { get; }
        public string Expression { get; }
    }

    public class XRControlScripts
    {
        public string OnBeforePrint { get; set; }
    }

    public class StylePriority
    {
        public bool UseFont { get; set; } = true;
        public bool UseTextAlignment { get; set; } = true;
        public bool UseBorders { get; set; } = true;
        public bool UseBorderColor { get; set; } = true;
        public bool UseForeColor { get; set; } = true;
        public bool UseBackColor { get; set; } = true;
    }

    public class XRControlStyle
    {
        public string Name { get; set; }
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public BorderSide Borders { get; set; }
        public float BorderWidth { get; set; }
        public PaddingInfo Padding { get; set; }
        public TextAlignment TextAlignment { get; set; }
    }

    public class Formatting
    {
        public DefaultBoolean Visible { get; set; }
    }

    public class FormattingRule
    {
        public string Name { get; set; }
        public Formatting Formatting { get; } = new Formatting();
    }

    public class XRSummary
    {
        public string FormatString { get; set; }
        public SummaryRunning Running { get; set; }
    }

    public class GroupField
    {
        public GroupField(string fieldName, XRColumnSortOrder sortOrder) { FieldName = fieldName; SortOrder = sortOrder; }
        public string FieldName { get; }
        public XRColumnSortOrder SortOrder { get; }
    }

    public class HierarchyPrintOptions
    {
        public float Indent { get; set; }
    }

    public class XRControl : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public float Dpi { get; set; } = 100F;
        public PointFloat LocationFloat { get; set; }
        public Point Location { set { LocationFloat = new PointFloat(value.X, value.Y); } }
        public SizeF SizeF { get; set; }
        public Size Size { set { SizeF = value; } }
        public float WidthF { get => SizeF.Width; set => SizeF = new SizeF(value, SizeF.Height); }
        public float HeightF { get => SizeF.Height; set => SizeF = new SizeF(SizeF.Width, value); }
        public int Height { get => (int)HeightF; set => HeightF = value; }
        public PaddingInfo Padding { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public BorderSide Borders { get; set; }
        public float BorderWidth { get; set; }
        public bool Visible { get; set; } = true;
        public bool CanGrow { get; set; } = true;
        public bool CanShrink { get; set; }
        public bool CanPublish { get; set; } = true;
        public bool WordWrap { get; set; } = true;
        public string Text { get; set; }
        public string TextFormatString { get; set; }
        public string StyleName { get; set; }
        public VerticalAnchorStyles AnchorVertical { get; set; }
        public StylePriority StylePriority { get; } = new StylePriority();
        public XRCollection<ExpressionBinding> ExpressionBindings { get; } = new XRCollection<ExpressionBinding>();
        public XRControlScripts Scripts { get; } = new XRControlScripts();
        public XRCollection<XRControl> Controls { get; } = new XRCollection<XRControl>();

        public event PrintEventHandler BeforePrint;
        public event EventHandler AfterPrint;

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class XRLabel : XRControl
    {
        public bool Multiline { get; set; }
        public XRSummary Summary { get; set; }
    }

    public class XRPageInfo : XRLabel { }

    public class XRTableCell : XRLabel
    {
        public double Weight { get; set; }
    }

    public class XRTableRow : XRControl
    {
        public double Weight { get; set; }
        public XRCollection<XRTableCell> Cells { get; } = new XRCollection<XRTableCell>();
    }

    public class XRTable : XRControl
    {
        public XRCollection<XRTableRow> Rows { get; } = new XRCollection<XRTableRow>();
    }

    public class XRLine : XRControl
    {
        public LineDirection LineDirection { get; set; }
        public DashStyle LineStyle { get; set; }
    }

    public class XRPictureBox : XRControl
    {
        public ImageSizeMode Sizing { get; set; }
        public DevExpress.XtraPrinting.Drawing.ImageSource ImageSource { get; set; }
        public Image ToImage() => ImageSource?.Image;
    }

    public class XRRichText : XRControl
    {
        public string Rtf { get; set; }
        /// <summary>The designer's stored RTF; it is the control's Rtf.</summary>
        public string SerializableRtfString { get => Rtf; set => Rtf = value; }
        public string NullValueText { get; set; }
    }

    public class Band : XRControl
    {
        public bool Expanded { get; set; } = true;
        public bool KeepTogether { get; set; }
        public PageBreak PageBreak { get; set; }
    }

    public class DetailBand : Band
    {
        public HierarchyPrintOptions HierarchyPrintOptions { get; } = new HierarchyPrintOptions();
    }

    public class TopMarginBand : Band { }
    public class BottomMarginBand : Band { }
    public class PageFooterBand : Band { }

    public class PageHeaderBand : Band
    {
        public bool PrintAcrossBands { get; set; }
    }

    public class GroupBand : Band
    {
        public int Level { get; set; }
        public bool RepeatEveryPage { get; set; }
    }

    public class GroupHeaderBand : GroupBand
    {
        public XRCollection<GroupField> GroupFields { get; } = new XRCollection<GroupField>();
    }

    public class GroupFooterBand : GroupBand
    {
        public bool PrintAtBottom { get; set; }
    }

    public class XtraReportBase : Band
    {
        public object DataSource { get; set; }
        public string DataMember { get; set; }
        public XRCollection<Band> Bands { get; } = new XRCollection<Band>();
        public XtraReportBase Report => this;

        /// <summary>No document is built, so there is no current row.</summary>
        public object GetCurrentRow() => null;
        public object GetCurrentColumnValue(string columnName) => null;
        public object GetNextColumnValue(string columnName) => null;
    }

    public class DetailReportBand : XtraReportBase
    {
        public int Level { get; set; }
    }

    public class XtraReport : XtraReportBase
    {
        public ParameterCollection Parameters { get; } = new ParameterCollection();
        public bool RequestParameters { get; set; } = true;
        public XRCollection<IComponent> ComponentStorage { get; } = new XRCollection<IComponent>();
        public XRCollection<XRControlStyle> StyleSheet { get; } = new XRCollection<XRControlStyle>();
        public Margins Margins { get; set; } = new Margins();
        public int PageHeight { get; set; }
        public int PageWidth { get; set; }
        public PaperKind PaperKind { get; set; }
        public bool Landscape { get; set; }
        public ReportUnit ReportUnit { get; set; }
        public float SnapGridSize { get; set; }
        public int SnapGridStepCount { get; set; }
        public SnappingMode SnappingMode { get; set; }
        public string Version { get; set; }
        public PrintingSystemBase PrintingSystem { get; } = new PrintingSystemBase();

        public event PrintProgressEventHandler PrintProgress;

        /// <summary>Builds no pages: reports are not rendered in this stand-in.</summary>
        public void CreateDocument() { }
        public void CreateDocument(bool buildPagesInBackground) { }
    }

    public class PdfStreamingExporter
    {
        public PdfStreamingExporter(XtraReport report, bool useTempFiles) { }
        /// <summary>Writes nothing: reports are not rendered in this stand-in.</summary>
        public void Export(string path) { }
    }
}
