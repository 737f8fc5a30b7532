// Plain stand-in for the DevExpress rich text API (DevExpress.XtraRichEdit and its API.Native, API.Layout, Export
// namespaces), DevExpress.Office.Utils and DevExpress.Pdf.Native, written for this project from how its code uses them.
// There is no rich text engine: RTF is kept as the string it was given, and nothing is laid out.
using System;
using System.Drawing;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit
{
    public enum RichEditViewType { Simple }

    public class RichEditDocumentServer : IDisposable
    {
        public string RtfText { get; set; }
        public Document Document { get; } = new Document();
        public void Dispose() { }
    }
}

namespace DevExpress.XtraRichEdit.API.Native
{
    public class CharacterProperties
    {
        public string FontName { get; set; }
        public float? FontSize { get; set; }
    }

    public class DocumentPosition
    {
        readonly SubDocument document;
        readonly int position;
        public DocumentPosition(SubDocument document, int position) { this.document = document; this.position = position; }
        public int ToInt() => position;
        public SubDocument BeginUpdateDocument() => document;
        public void EndUpdateDocument(SubDocument document) { }
    }

    public class DocumentRange
    {
        public DocumentRange(DocumentPosition start, int length) { Start = start; Length = length; }
        public DocumentPosition Start { get; }
        public int Length { get; }
    }

    public class SubDocument
    {
        public string Text { get; set; } = "";
        public DocumentRange Range => new DocumentRange(CreatePosition(0), Text.Length);
        public DocumentPosition CreatePosition(int position) => new DocumentPosition(this, position);
    }

    public class Document : SubDocument
    {
        public DocumentPosition CaretPosition => CreatePosition(0);
        public CharacterProperties DefaultCharacterProperties { get; } = new CharacterProperties();
        public CharacterProperties BeginUpdateCharacters(DocumentRange range) => new CharacterProperties();
        public void EndUpdateCharacters(CharacterProperties properties) { }
        public DocumentRange AppendText(string text)
        {
            var range = new DocumentRange(CreatePosition(Text.Length), text.Length);
            Text += text;
            return range;
        }
    }
}

namespace DevExpress.XtraRichEdit.API.Layout
{
    public class LayoutPage
    {
        public Rectangle Bounds { get; set; }
    }

    /// <summary>Nothing is laid out here, so no page is formatted.</summary>
    public class DocumentLayout
    {
        public int GetFormattedPageCount() => 0;
        public LayoutPage GetPage(int pageIndex) => new LayoutPage();
    }
}

namespace DevExpress.XtraRichEdit.Export
{
    public class HtmlDocumentExporterOptions
    {
        public DevExpress.XtraRichEdit.Export.Html.ExportRootTag ExportRootTag { get; set; }
    }

    public class RichEditDocumentExportOptions
    {
        public HtmlDocumentExporterOptions HtmlOptions { get; } = new HtmlDocumentExporterOptions();
    }
}

namespace DevExpress.XtraRichEdit.Export.Html
{
    public enum ExportRootTag { Html, Body }
}

namespace DevExpress.Office.Utils
{
    public static class Units
    {
        /// <summary>Document units are 1/300 inch.</summary>
        public static Point DocumentsToPixels(Point point, float dpiX, float dpiY) =>
            new Point((int)Math.Round(point.X * dpiX / 300f), (int)Math.Round(point.Y * dpiY / 300f));
    }
}

namespace DevExpress.Pdf.Native
{
    public class PdfOutlineTreeListItem
    {
        public string Title { get; set; }
    }
}
