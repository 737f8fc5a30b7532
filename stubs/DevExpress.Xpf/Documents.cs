// Plain stand-in for DevExpress WPF controls written for this project: DevExpress.Xpf.DocumentViewer,
// DevExpress.Xpf.PdfViewer, DevExpress.Xpf.Printing (document preview), DevExpress.Xpf.RichEdit and
// DevExpress.Xpf.Reports.UserDesigner. No document is rendered, read or designed; the controls keep what they are given.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Pdf.Native;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Layout;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Export;

namespace DevExpress.Xpf.DocumentViewer
{
    /// <summary>
    /// Viewers, preview and editors only store the source or text they are given. Loading,
    /// password, selection and print events are declared but never raised, and navigation, refresh
    /// and the report designer's open and show calls do nothing, whereas DevExpress performs each
    /// of them.
    /// </summary>
    public enum ZoomMode { Custom, ActualSize, FitToWidth, FitToVisible, PageLevel }

    public class DocumentViewerControl : Control
    {
        public static readonly DependencyProperty DocumentSourceProperty = Dp.R<DocumentViewerControl, object>("DocumentSource");
        public object DocumentSource { get => GetValue(DocumentSourceProperty); set => SetValue(DocumentSourceProperty, value); }
        public int CurrentPageNumber { get; set; }
        public ZoomMode ZoomMode { get; set; }
        public ICommand CloseDocumentCommand { get; }
        /// <summary>The wait indicator the viewer shows while it loads a document.</summary>
        public ISplashScreenService SplashScreenService { get; } = new DXSplashScreenService();
        public event RoutedEventHandler DocumentLoaded;

        public DocumentViewerControl() { CloseDocumentCommand = new DelegateCommand(() => DocumentSource = null); }
    }
}

namespace DevExpress.Xpf.PdfViewer
{
    using DevExpress.Xpf.DocumentViewer;

    public class GetDocumentPasswordEventArgs : RoutedEventArgs { public SecureString Password { get; set; } }
    public class DocumentClosingEventArgs : RoutedEventArgs { public MessageBoxResult SaveDialogResult { get; set; } }
    public class SelectionEventArgs : RoutedEventArgs { }
    public class PopupMenuShowingEventArgs : RoutedEventArgs { }
    public class PdfPrintPageEventArgs : EventArgs { public bool Cancel { get; set; } }
    public class UriOpeningEventArgs : EventArgs { public bool Cancel { get; set; } }
    public delegate void GetDocumentPasswordEventHandler(DependencyObject d, GetDocumentPasswordEventArgs e);
    public delegate void DocumentClosingEventHandler(DependencyObject d, DocumentClosingEventArgs e);
    public delegate void SelectionEventHandler(DependencyObject d, SelectionEventArgs e);
    public delegate void PdfPrintPageEventHandler(DependencyObject d, PdfPrintPageEventArgs e);

    /// <summary>The open document: there is no PDF reader here, so it has no outlines.</summary>
    public class PdfDocumentViewModel
    {
        public IEnumerable<PdfOutlineTreeListItem> CreateOutlines() => new PdfOutlineTreeListItem[0];
    }

    public class PdfViewerControl : DocumentViewerControl
    {
        public PdfDocumentViewModel Document => DocumentSource == null ? null : new PdfDocumentViewModel();
        public void Navigate(PdfOutlineTreeListItem item) { }
        public event GetDocumentPasswordEventHandler GetDocumentPassword;
        public event DocumentClosingEventHandler DocumentClosing;
        public event SelectionEventHandler SelectionStarted;
        public event PdfPrintPageEventHandler PrintPage;
    }

    // Panes of the viewer that behaviours attach to.
    public class ThumbnailsViewerPresenterControl : Control { }
    public class PdfOutlinesViewerControl : Control { }
}

namespace DevExpress.Xpf.Printing
{
    public class DocumentPreviewControl : Control
    {
        public static readonly DependencyProperty DocumentSourceProperty = Dp.R<DocumentPreviewControl, object>("DocumentSource");
        public object DocumentSource { get => GetValue(DocumentSourceProperty); set => SetValue(DocumentSourceProperty, value); }
    }
}

namespace DevExpress.Xpf.RichEdit
{
    public class RichEditView
    {
        public System.Drawing.Color BackColor { get; set; }
        public float ZoomFactor { get; set; } = 1f;
    }

    /// <summary>Hands a bound HTML string to RichEditControl.Content.</summary>
    public class HtmlToContentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value;
    }

    /// <summary>Keeps the text it is given (HTML, RTF, plain); nothing is laid out.</summary>
    public class RichEditControl : Control, IDisposable
    {
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(object), typeof(RichEditControl),
            new PropertyMetadata((d, e) => ((RichEditControl)d).HtmlText = e.NewValue as string));
        public object Content { get => GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public Document Document { get; } = new Document();
        public string HtmlText { get; set; }
        public string RtfText { get; set; }
        public string Text => Document.Text;
        public bool ReadOnly { get; set; }
        public bool ShowBorder { get; set; } = true;
        public RichEditViewType ActiveViewType { get; set; }
        public RichEditView ActiveView { get; } = new RichEditView();
        public RichEditDocumentExportOptions ExportOptions { get; } = new RichEditDocumentExportOptions();
        public DocumentLayout DocumentLayout { get; } = new DocumentLayout();
        /// <summary>
        /// Both DPI values are fixed at 96 here, whereas DevExpress reports the control's actual
        /// screen resolution.
        /// </summary>
        public float DpiX => 96f;
        public float DpiY => 96f;
        public int VerticalScrollValue { get; set; }
        public Visibility HorizontalScrollBarVisibility { get; set; }
        public Visibility VerticalScrollBarVisibility { get; set; }
        public event EventHandler ContentChanged;
        public event EventHandler DocumentLoaded;
        public void BeginInvoke(Action action) => Dispatcher.BeginInvoke(action);
        public void Refresh() { }
        public void Dispose() { }
    }
}

namespace DevExpress.Xpf.Reports.UserDesigner
{
    public class ReportDesigner : Control
    {
        public void OpenDocument(XtraReport report) { }
        public void ShowWindow(FrameworkElement owner) { }
    }
}
