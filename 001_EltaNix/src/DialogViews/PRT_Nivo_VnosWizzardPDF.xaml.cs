/*
 * Shows a PDF in a read-only viewer window. NaloziPDF decrypts the given path and password, keeps
 * the password, target page and bookmark in fields, and points the viewer at the file. The viewer
 * then calls back GetDocumentPassword for protected files and DocumentLoaded once the file is
 * open, and these handlers read those fields to unlock the file and move to the page or bookmark.
 * Text selection, Ctrl+C and printing are blocked. CustomPdfViewerControl shows or hides the
 * splash screen and defers the request when it arrives before the control has loaded.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Pdf;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.RichEdit;
using DevExpress.XtraRichEdit;
using NLog;
using System;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using EltaNix.Properties;
using DevExpress.Xpf.Reports;
using GemBoxReport = GemBox.Spreadsheet;
using System.Drawing.Imaging;
using static EltaNix.Common.WebApiConnect;

namespace EltaNix.DialogViews
{
    public partial class PRT_Nivo_VnosWizzardPDF : DevExpress.Xpf.Core.ThemedWindow
    {
        private static readonly Logger nlog = LogManager.GetCurrentClassLogger();

        private bool _PrvoNalaganje = true;
        private string _Bookmark = string.Empty;
        private string _Password = string.Empty;
        /// <summary>
        /// Page to open after loading; 0 means none, and a page takes precedence over _Bookmark.
        /// </summary>
        private int _Page;
        /// <summary>
        /// Counts password requests for the current document, so the stored password is offered
        /// only once.
        /// </summary>
        private int _PasswordCount;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public PRT_Nivo_VnosWizzardPDF()
        {
            InitializeComponent();
            // Queued at Background priority, so the splash is hidden only after the window's
            // pending higher-priority work, such as layout, has run.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() =>
            {
                pdfView.IsSplashScreenShown = false;
                return;
            }));

        }

        /// <summary>
        /// Zapiranje okna
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ThemedWindow_Closed(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Nalaganje PDF dokumenta
        /// </summary>
        public void NaloziPDF(String pBookmark, String pPassword, String pUrl, int? pPage)
        {
            SymCryptography sym = new SymCryptography();
            var wspResult = new PRT_S_VrsDel_Tree_File();
            try
            {
                // Detaches any previously shown document before the new source is set.
                pdfView.DocumentSource = null;

                // Path and password arrive encrypted and are decrypted with SymCryptography; an
                // empty argument skips decryption.
                var decUrl = string.IsNullOrEmpty(pUrl) ? string.Empty : sym.Decrypt(pUrl);

                // An empty bookmark is kept as null, which DocumentLoaded treats as no bookmark.
                _Bookmark = string.IsNullOrEmpty(pBookmark) ? null : pBookmark;
                // Reset here so that each load gets one password attempt in
                // pdfView_GetDocumentPassword.
                _PasswordCount = 0;
                _Password = string.IsNullOrEmpty(pPassword) ? string.Empty : sym.Decrypt(pPassword);
                _Page = (!pPage.HasValue) ? 0 : pPage.Value;
                pdfView.IsSplashScreenShown = true;

                Uri folder = new Uri(Assembly.GetEntryAssembly().Location);
                Uri file = new Uri(folder, decUrl);
                pdfView.DocumentSource = file;

            }
            catch (Exception ex)
            {
                // DocumentLoaded will not run after a failure here, so the splash has to be hidden
                // in this block.
                pdfView.IsSplashScreenShown = false;
                nlog.Error(ex, "treeListView_RowDoubleClic_Error-odpiranje PDF");
                MessageBox.Show(ex.Message);
            }
        }
        private void pdfView_SelectionStarted(System.Windows.DependencyObject d, DevExpress.Xpf.PdfViewer.SelectionEventArgs e)
        {
            // Marking the event handled stops text selection from starting.
            e.Handled = true;
        }
        private void pdfView_PrintPage(System.Windows.DependencyObject d, DevExpress.Xpf.PdfViewer.PdfPrintPageEventArgs e)
        {
            MessageBox.Show(Properties.Resources.XBASEViewTiskanjeNiPodprto.ToString());
            // Cancelling here stops the printing after the message is shown.
            e.Cancel = true;
        }
        private void pdfView_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {

        }
        private void pdfView_PopupMenuShowing(System.Windows.DependencyObject d, DevExpress.Xpf.PdfViewer.PopupMenuShowingEventArgs e)
        {
            // Left unhandled so that the viewer's own context menu still appears.
            e.Handled = false;
        }
        private void pdfView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Modifiers must equal Control alone, so Ctrl+C is swallowed while Ctrl+Shift+C still
            // reaches the viewer.
            if (e.Key == Key.C && Keyboard.Modifiers == ModifierKeys.Control)
            {
                e.Handled = true;
            }
            else
            {
                // Other keys go on to the window's own preview handling.
                base.OnPreviewKeyDown(e);
            }
        }
        private void pdfView_DocumentClosing(DependencyObject d, DevExpress.Xpf.PdfViewer.DocumentClosingEventArgs e)
        {
            // Answering No suppresses the save prompt for a modified document.
            e.SaveDialogResult = MessageBoxResult.No;
            pdfView.DocumentSource = null;
            e.Handled = true;
            // The splash is hidden at Background priority, after the closing has been processed.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() =>
            {
                pdfView.IsSplashScreenShown = false;
                return;
            }));
        }
        private void pdfView_UriOpening(System.Windows.DependencyObject d, DevExpress.Xpf.PdfViewer.UriOpeningEventArgs e)
        {

            e.Cancel = false;
        }
        private void pdfView_DocumentLoaded(object sender, RoutedEventArgs e)
        {
            // A page number wins over the bookmark. The jump is queued so that it runs after the
            // viewer has finished loading.
            if (_Page > 0)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() =>
                {
                    pdfView.CurrentPageNumber = _Page;
                    return;
                }));
            }
            else if (!string.IsNullOrEmpty(_Bookmark))
            {
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    // Takes the first outline entry whose title contains the bookmark text,
                    // compared case-sensitively. If no entry matches, the view stays where it
                    // opened.
                    var bookMark = pdfView.Document.CreateOutlines().FirstOrDefault(x => x.Title.Contains(_Bookmark));
                    if (bookMark != null)
                    {
                        pdfView.ZoomMode = DevExpress.Xpf.DocumentViewer.ZoomMode.FitToWidth;
                        pdfView.Navigate(bookMark);
                    }

                    return;
                }), DispatcherPriority.ContextIdle, null);
            }

            // Runs at once, before the queued navigation, so the splash is gone even while
            // navigation is still pending.
            pdfView.IsSplashScreenShown = false;
        }

        private void pdfView_GetDocumentPassword(DependencyObject d, DevExpress.Xpf.PdfViewer.GetDocumentPasswordEventArgs e)
        {
            try
            {
                _PasswordCount++;
                // A second request means the stored password was rejected. For example, a wrong
                // password is offered at count 1, the viewer asks again, and at count 2 the
                // document is closed instead of prompting the user.
                if (_PasswordCount > 1)
                {
                    e.Handled = true;
                    ((Views.CustomPdfViewerControl)d).CloseDocumentCommand.Execute(null);
                    pdfView.IsSplashScreenShown = false;
                }
                else
                {
                    // The viewer takes the password as a SecureString, so the plain text is copied
                    // into it character by character.
                    SecureString secureString = new SecureString();

                    foreach (char chr in _Password)
                    {
                        secureString.AppendChar(chr);
                    }

                    e.Password = secureString;
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("{0}", ex.Message));
                nlog.Error(ex, "pdfView_GetDocumentPassword");
            }
        }
    }

    public class CustomPdfViewerControl : DevExpress.Xpf.PdfViewer.PdfViewerControl
    {
        /// <summary>
        /// Reading reports whether the service's splash screen is active. Setting the property
        /// before the control has loaded only subscribes to Loaded.
        /// </summary>
        public bool IsSplashScreenShown
        {
            get { return SplashScreenService.IsSplashScreenActive; }
            set
            {
                if (!IsLoaded)
                {
                    Loaded += OnLoaded;
                    return;
                }
                ShowHideSplashScreen(value);
            }
        }

        /// <summary>
        /// Detaches itself so it runs once, then calls ShowHideSplashScreen with its default
        /// argument, which shows the splash.
        /// </summary>
        void OnLoaded(object sender, RoutedEventArgs e)
        {
            Loaded -= OnLoaded;
            ShowHideSplashScreen();
        }

        /// <summary>
        /// Do runs the action only when SplashScreenService is not null.
        /// </summary>
        void ShowHideSplashScreen(bool isShow = true)
        {
            if (isShow)
            {
                SplashScreenService.Do(x => x.ShowSplashScreen());
            }
            else
            {
                SplashScreenService.Do(x => x.HideSplashScreen());
            }
        }
    }
}
