/*
 * Help window that lists the App.AppHelp entries in a tree and shows the chosen one's document. On
 * load it reads the PRTWPF_Web row flagged isMaster from SQLite, expands the tree, focuses the row
 * matching the constructor's value and shows that row. PrikaziVsebino picks the viewer. PDF
 * entries go to the PDF tab, with the page or bookmark kept in _Page and _Bookmark for
 * pdfView_DocumentLoaded. IMG and HTML entries go to the browser, and any long description goes to
 * the RTF tab. The PDF handlers also refuse printing and swallow Ctrl+C.
 */
using DevExpress.Data.TreeList;
using DevExpress.Mvvm;
using DevExpress.Pdf.Native;
using SQLite;
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Data;
using NLog;

namespace EltaNix.DialogViews
{
    public partial class HelpView : Window
    {
        static readonly NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Page to open after the next PDF loads; 0 means no page jump, and then the bookmark is
        /// tried.
        /// </summary>
        private int _Page = 0;
        /// <summary>
        /// Text searched for in outline titles after a PDF loads, used only when _Page is 0; null
        /// or empty skips the search.
        /// </summary>
        private string _Bookmark = string.Empty;

        /// <summary>
        /// First PRTWPF_Web row with isMaster set, read on load; its HttpAddress is the base of IMG
        /// help addresses.
        /// </summary>
        private PRTWPF_Web masterApi;
        public class Data
        {
            public string Description { get; set; }
            public string FormatType { get; set; }
        }

        /// <summary>
        /// Matched against the VrsticaDataView column to choose the first focused row; null or
        /// empty focuses row 0.
        /// </summary>
        private string _StranKjerSeOdpre;

        public HelpView(string Stran)
        {
            InitializeComponent();
            _StranKjerSeOdpre = Stran;

        }
        private void Slika_Loaded(object sender, RoutedEventArgs e)
        {
            var source = sender as DevExpress.Xpf.Editors.ImageEdit;
        }
        private void ThemedWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {

                // The tree is bound to the shared App.AppHelp list itself, so descriptions that
                // PrikaziVsebino caches into its items are visible to later selections.
                grdTreeView.ItemsSource = (System.Windows.Application.Current as App).AppHelp;

                SQLiteConnection con = mFunctions.SQLConnection();

                // Without a master row, the exception skips the rest of the setup and is shown and
                // logged by the catch below.
                masterApi = con.Table<PRTWPF_Web>().Where(t => t.isMaster == true).FirstOrDefault();
                if(masterApi == null)
                    {
                    throw new Exception(Properties.Resources.WebApiMasterApiNeObstaja.ToString());
                }

                if ((System.Windows.Application.Current as App).AppHelp.Count > 0)
                {
                    // All nodes are expanded first so that every row has a place in the visible
                    // order that MoveFocusedRow uses.
                    treeListView.ExpandAllNodes();
                    if (!string.IsNullOrEmpty(_StranKjerSeOdpre))
                    {
                        // Focus moves by visible index, so the found row handle is converted
                        // first; a handle that is not above 0 falls back to the first row.
                        int rowHandle = grdTreeView.FindRowByValue("VrsticaDataView", _StranKjerSeOdpre);
                        if (rowHandle > 0)
                        {
                            int iVisibileRowNumber = grdTreeView.GetRowVisibleIndexByHandle(rowHandle);
                            treeListView.MoveFocusedRow(iVisibileRowNumber);
                        }
                        else
                        {
                            treeListView.MoveFocusedRow(0);
                        }
                    }
                    else
                    {
                        treeListView.MoveFocusedRow(0);
                    }

                    // Shows the focused entry right away, the same way a row double-click would.
                    if (treeListView.FocusedNode.Content != null)
                    {
                        PrikaziVsebino((Help.XPERTHelpContent)treeListView.FocusedNode.Content);
                    }

                }
                else
                {
                    // With no help entries, neither document tab has anything to show.
                    tabPDF.Visibility = Visibility.Collapsed;
                    tabRTF.Visibility = Visibility.Collapsed;
                }

                // Hidden, unlike Collapsed, keeps the tab's space in the layout.
                tabImage.Visibility = Visibility.Hidden;

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
                nlog.Error(ex, "ThemedWindow_Loaded - Help");
            }
        }

        /// <summary>
        /// A double-click on an expand button or on the indicator header toggles the whole tree.
        /// All nodes collapse when the first root node is expanded, and otherwise all expand. On an
        /// empty tree, Nodes[0] throws and the error is only logged.
        /// </summary>
        private void treeListView_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

            try
            {

                var treeView = sender as DevExpress.Xpf.Grid.TreeListView;
                bool isExpandButton = IsExpandButton(e.OriginalSource as System.Windows.DependencyObject);

                if (isExpandButton)
                {
                    if (treeView.Nodes[0].IsExpanded)
                    {
                        treeView.CollapseAllNodes();
                    }
                    else
                    {
                        treeView.ExpandAllNodes();
                    }
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "HelpView_treeListView_PreviewMouseDoubleClick_Error");
            }
        }

        /// <summary>
        /// Walks up the parents of the clicked element and stops at the first one that carries a
        /// row handle. Meeting an expand button or indicator column header before that gives true;
        /// reaching the tree view itself gives false. For example, a click on the glyph inside a
        /// TreeListNodeExpandButton reaches the button before any row element, so the result is
        /// true.
        /// </summary>
        protected internal bool IsExpandButton(System.Windows.DependencyObject obj)
        {
            try
            {


                for (System.Windows.DependencyObject o = obj; o != null && DevExpress.Xpf.Grid.DataViewBase.GetRowHandle(o) == null; o = DevExpress.Xpf.Core.Native.LayoutHelper.GetParent(o, false))
                {
                    if (o is DevExpress.Xpf.Grid.TreeListView)
                        return false;

                    if (o is DevExpress.Xpf.Grid.TreeListNodeExpandButton)
                        return true;

                    if (o is DevExpress.Xpf.Grid.IndicatorColumnHeader)
                        return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "HelpView_IsExpandButton_Error");
                return false;
            }


        }

        private void treeListView_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            try
            {
                // Shows the focused node's content; a node without content leaves the current view
                // as it is.
                var treeView = sender as DevExpress.Xpf.Grid.TreeListView;


                if (treeView.FocusedNode.Content != null)
                {
                    PrikaziVsebino((Help.XPERTHelpContent)treeView.FocusedNode.Content);
                }
            }
            catch (Exception ex)
            {
                // Turns the PDF splash off in case the failure came after PrikaziVsebino switched
                // it on.
                pdfView.IsSplashScreenShown = false;
                nlog.Error(ex, "treeListView_RowDoubleClick_Help-Error");
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        private void treeListView_ShowingEditor(object sender, DevExpress.Xpf.Grid.TreeList.TreeListShowingEditorEventArgs e)
        {
            // prevent editors if in regular node
            if (e.Node == null)
                return;
            else
                e.Cancel = true;
        }

        /// <summary>
        /// Every tab starts hidden and the browser is reset to a blank page; an entry with no
        /// FileID stops there. PDF entries decrypt FileUrl, resolve it against the executable's
        /// location and give it to the PDF viewer. Every other entry uses the browser tab, plus the
        /// RTF tab when a long description exists or can be fetched.
        /// </summary>
        private void PrikaziVsebino(Help.XPERTHelpContent Vsebina)
        {
            var sym = new SymCryptography();
            try
            {
                // This is queued at Render priority, so it runs after this method returns but
                // before the IMG or HTML address queued later at the same priority, which
                // therefore is not overwritten.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    webBrowserControl.Address = "about:blank";
                }), System.Windows.Threading.DispatcherPriority.Render);

                tabPDF.Visibility = Visibility.Collapsed;
                tabImage.Visibility = Visibility.Collapsed;
                tabRTF.Visibility = Visibility.Collapsed;
                if (!Vsebina.FileID.HasValue)
                {
                    return; //ne prikažemo ničesar
                }
                if (Vsebina.FileIkonaViewer?.ToUpper() == "PDF")
                {
                    tabPDF.Visibility = Visibility.Visible;
                    // The source is cleared first so that a new document loads even when the path
                    // equals the previous one.
                    pdfView.DocumentSource = null;
                    var Url = String.IsNullOrEmpty(Vsebina.FileUrl) ? string.Empty : sym.Decrypt(Vsebina.FileUrl);
                    _Bookmark = String.IsNullOrEmpty(Vsebina.FileBookmark) ? null : Vsebina.FileBookmark;
                    // A missing FileStran gives 0, which pdfView_DocumentLoaded reads as no page
                    // jump.
                    _Page = !Vsebina.FileStran.HasValue ? 0 : Vsebina.FileStran.Value;
                    pdfView.IsSplashScreenShown = true;
                    Uri exePath = new Uri(System.Reflection.Assembly.GetEntryAssembly().Location);
                    Uri PDFpath = new Uri(exePath, Url);
                    pdfView.DocumentSource = PDFpath;
                    dxTab.ShowTabItem(0);
                }
                else
                {

                    tabImage.Visibility = Visibility.Visible;
                    bool EditValueHelpOpis = false;
                    // For IMG, the decrypted value becomes the Code query value after the master
                    // address and /api/Help/PELVONORHelp; for HTML, it is used as the browser
                    // address as it stands.
                    var File = String.IsNullOrEmpty(Vsebina.FileUrl) ? string.Empty : sym.Decrypt(Vsebina.FileUrl);
                    if (Vsebina.FileIkonaViewer?.ToUpper() == "IMG")
                    {
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            webBrowserControl.Address = String.Format(@"{0}/api/Help/PELVONORHelp?Code={1}", masterApi.HttpAddress, File);
                        }), System.Windows.Threading.DispatcherPriority.Render);
                    }
                    if (Vsebina.FileIkonaViewer?.ToUpper() == "HTML")
                    {
                        tabImage.Visibility = Visibility.Visible;
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                tabImage.Visibility = Visibility.Visible;
                                webBrowserControl.Address = String.Format(@"{0}", File);
                            }
                            catch (Exception ex)
                            {
                                nlog.Error(ex.Message);

                            }
                        }), System.Windows.Threading.DispatcherPriority.Render);
                    }
                    if (Vsebina.FileID != null)
                    {
                        // Takes the shared App.AppHelp item with the same FileID, so a fetched
                        // description is stored where a later selection finds it without another
                        // web request.
                        Help.XPERTHelpContent vsebina = (System.Windows.Application.Current as App).AppHelp.Where(t => t.FileID == Vsebina.FileID).FirstOrDefault();
                        // An empty FileOpisDolg means the text has not been fetched yet. The
                        // splash shows during the web call, and a null result leaves the RTF tab
                        // hidden.
                        if (string.IsNullOrEmpty(vsebina.FileOpisDolg))
                        {
                            ((HelpViewModel)DataContext).SplashScreenService1a.ShowSplashScreen();
                            ((HelpViewModel)DataContext).SplashScreenService1a.SetSplashScreenState(Properties.Resources.HelpPrenosOpisaIzWebAPI.ToString());
                            Help.XPERTHelpFileDolgOpis izbor = Help.WebApi_PreberiHelpDolgOpis(Vsebina.FileID.Value);
                            ((HelpViewModel)DataContext).SplashScreenService1a.HideSplashScreen();
                            if (izbor != null)
                            {
                                vsebina.FileOpisDolg = izbor.FileOpisDolg;
                                EditValueHelpOpis = true;
                            }

                        }
                        else
                        {
                            EditValueHelpOpis = true;
                        }

                        if (EditValueHelpOpis)
                        {
                            reOpis.RtfText = vsebina.FileOpisDolg;
                            tabRTF.Visibility = Visibility.Visible;
                        }

                    }

                    dxTab.ShowTabItem(1);

                }
            }
            catch (Exception ex)
            {
                // Hides a splash left open by a failed fetch; this error is logged but not shown
                // to the user.
                if (((HelpViewModel)DataContext).SplashScreenService1a.IsSplashScreenActive)
                {
                    ((HelpViewModel)DataContext).SplashScreenService1a.HideSplashScreen();
                }

                nlog.Error(ex, "Help - prikazi vsebino - branje dokumentov");
            }


        }

        private void LoadCompleted(object sender, NavigationEventArgs e)
        {
        }

        private void pdfView_SelectionStarted(DependencyObject d, DevExpress.Xpf.PdfViewer.SelectionEventArgs e)
        {
            // Marking the start of a selection as handled stops text selection in the help PDF.
            e.Handled = true;
        }

        private void pdfView_PrintPage(DependencyObject d, DevExpress.Xpf.PdfViewer.PdfPrintPageEventArgs e)
        {
            // Printing is refused with a message, and the print is cancelled.
            System.Windows.MessageBox.Show(Properties.Resources.XBASEViewTiskanjeNiPodprto.ToString());
            e.Cancel = true;
        }

        private void pdfView_PopupMenuShowing(DependencyObject d, DevExpress.Xpf.PdfViewer.PopupMenuShowingEventArgs e)
        {
            e.Handled = false;
        }
        private void pdfView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Ctrl+C is swallowed; every other key goes on to the window's own preview
            // handling.
            if (e.Key == Key.C && Keyboard.Modifiers == ModifierKeys.Control)
            {
                e.Handled = true;
            }
            else
            {
                base.OnPreviewKeyDown(e);
            }
        }

        private void pdfView_DocumentClosing(DependencyObject d, DevExpress.Xpf.PdfViewer.DocumentClosingEventArgs e)
        {
            // Answering No to saving and clearing the source lets the document close; the splash
            // flag is reset later, at Background priority.
            e.SaveDialogResult = MessageBoxResult.No;
            pdfView.DocumentSource = null;
            e.Handled = true;
            System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
     new Action(() =>
     {
         pdfView.IsSplashScreenShown = false;
     }));
        }

        private void pdfView_UriOpening(DependencyObject d, DevExpress.Xpf.PdfViewer.UriOpeningEventArgs e)
        {
            e.Cancel = false;
        }

        private void pdfView_DocumentLoaded(object sender, RoutedEventArgs e)
        {
            // A page above 0 takes precedence: with _Page 5 and a bookmark both set, only page 5
            // is applied. Otherwise the first outline whose title contains _Bookmark is opened at
            // fit-to-width, deferred to ContextIdle priority.
            if (_Page > 0)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                 new Action(() =>
                 {
                     pdfView.CurrentPageNumber = _Page;
                 }));
            }
            else if (!string.IsNullOrEmpty(_Bookmark))
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    PdfOutlineTreeListItem item = pdfView.Document.CreateOutlines().FirstOrDefault(x => x.Title.Contains(_Bookmark));
                    if (item != null)
                    {
                        pdfView.ZoomMode = DevExpress.Xpf.DocumentViewer.ZoomMode.FitToWidth;
                        pdfView.Navigate(item);
                    }
                }), System.Windows.Threading.DispatcherPriority.ContextIdle);
            }
            pdfView.IsSplashScreenShown = false;
        }

        private void pdfView_GetDocumentPassword(DependencyObject d, DevExpress.Xpf.PdfViewer.GetDocumentPasswordEventArgs e)
        {
        }

        private void reBindingTarget_ContentChanged(object sender, EventArgs e)
        {
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // The browser is disposed through the dispatcher after unload instead of inside the
            // event itself.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                webBrowserControl.Dispose();
            }), System.Windows.Threading.DispatcherPriority.Render);
        }
    }
}
