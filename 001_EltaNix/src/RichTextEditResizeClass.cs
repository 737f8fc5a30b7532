/*
 * Resizes a rich-text editor so that its height fits all of its formatted content. RTFHeight
 * queues the work on the editor's dispatcher. The queued step adds up the page heights through
 * PageLayoutHelper, converts the sum to pixels at the editor's DPI and sets the editor's height
 * from it.
 */
using System;
using DevExpress.Xpf.Grid;
using DevExpress.Office.Utils;
using DevExpress.Utils;
using System.Drawing;
using DevExpress.Xpf.RichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Layout;
using DevExpress.XtraRichEdit.API.Layout;

namespace EltaNix
{
    class RichTextEditResizeClass
    {
        public static bool RTFHeight(RichEditControl ed1)
        {
            RichEditControl edit = ed1;

            DevExpress.XtraRichEdit.API.Native.Document currentDocument = edit.Document;
            DevExpress.XtraRichEdit.API.Layout.DocumentLayout currentDocumentLayout = edit.DocumentLayout;

            // The resize runs later through BeginInvoke, so the true returned below means only
            // that the work was queued.
            edit.BeginInvoke((Action)(() =>
            {
                // Returning before BeginUpdateDocument means an empty layout leaves no update
                // open.
                if (currentDocumentLayout.GetFormattedPageCount() == 0) return;
                SubDocument updatableDocument = currentDocument.CaretPosition.BeginUpdateDocument();
                DocumentPosition currentPosition = updatableDocument.CreatePosition(currentDocument.CaretPosition.ToInt() == 0 ? 0 : currentDocument.CaretPosition.ToInt() - 1);
                double newCalculatedHeight = 0;
                var information = PageLayoutHelper.GetInformationAboutCurrentPage(currentDocumentLayout, currentPosition);
                {
                    newCalculatedHeight = Units.DocumentsToPixels(information, edit.DpiX, edit.DpiY).Y;
                    // Ten pixels are added to the measured height, so 240 px of pages gives a 250
                    // px editor.
                    edit.Height = newCalculatedHeight + 10;
                    edit.VerticalScrollValue = 0;
                    currentDocument.CaretPosition.EndUpdateDocument(updatableDocument);
                }
            }));

            return true;
        }


        public sealed class PageLayoutHelper
        {
            private PageLayoutHelper() { }

            public static Point GetInformationAboutCurrentPage(DevExpress.XtraRichEdit.API.Layout.DocumentLayout currentDocumentLayout, DocumentPosition currentPosition)
            {
                int currentDocumentHeightOnPages = 0;

                // RTFHeight calls this only when at least one page is formatted, so GetPage(0)
                // below has a page to return.
                for (int i = 0; i < currentDocumentLayout.GetFormattedPageCount(); i++)
                {
                    LayoutPage page = currentDocumentLayout.GetPage(i);
                    currentDocumentHeightOnPages += page.Bounds.Height;
                }
                return new Point(currentDocumentLayout.GetPage(0).Bounds.Width, currentDocumentHeightOnPages);
            }
        }
    }
}
