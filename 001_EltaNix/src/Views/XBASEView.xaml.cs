/*
 * Drives a WPF user control with two working areas: a document tree whose PDF entries open in a
 * DevExpress PDF viewer, and a price-list grid for a chosen business partner with editing, phase
 * changes, renumbering, deletion, paging and Excel import and export. Almost all data lives in the
 * XBASEViewModel taken from DataContext, and the handlers read and write its properties, call its
 * load and save methods, and then adjust how the grid and trees are expanded. Opening a PDF
 * depends on call order: the tree row double-click stores the page, bookmark and decrypted
 * password in fields before it assigns DocumentSource, and the viewer's DocumentLoaded and
 * GetDocumentPassword events read those fields afterwards. Editing rules hang on the Lock value of
 * the row's phase, found in lPRT_S_FazaGridValidacija, plus the isNivoDetReadonly switch. Most
 * handlers catch exceptions, log them through NLog and show the message in a message box.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Docking.Base;
using DevExpress.Xpf.DocumentViewer;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.LookUp;
using DevExpress.Xpf.Grid.TreeList;
using DevExpress.Xpf.PdfViewer;
using DevExpress.Xpf.PropertyGrid;
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using static EltaNix.Common.WebApiConnect;
using static EltaNix.Common.WebApiConnectViri;
using EltaNix.DialogViews;
using EltaNix.Properties;

namespace EltaNix.Views
{
    /// <summary>
    /// Interaction logic for XBASEView.xaml
    /// </summary>
    public partial class XBASEView : UserControl
    {
        /// <summary>
        /// Page to jump to after the next document loads. Zero means no page jump, and
        /// pdfView_DocumentLoaded then tries _Bookmark instead.
        /// </summary>
        int _Page = 0;
        /// <summary>
        /// Text looked for in the outline titles of the loaded document. It is set to null when the
        /// chosen tree item has no bookmark, which skips the search.
        /// </summary>
        string _Bookmark = string.Empty;
        /// <summary>
        /// Decrypted password for the document being opened. It is handed to the viewer the first
        /// time the viewer asks for a password.
        /// </summary>
        string _Password = string.Empty;
        /// <summary>
        /// Counts the password requests for the current document. The tree double-click resets it
        /// to 0 for each new document, so a second request for the same document closes it instead
        /// of retrying.
        /// </summary>
        int _PasswordCount = 0;
        /// <summary>
        /// While this is true, picking a web source in either selector also expands the document
        /// tree to level 1 after the tree is reloaded. It starts as true.
        /// </summary>
        bool _PrvoNalaganje = true;
        /// <summary>
        /// One logger is shared by every instance. Each catch block passes it a tag naming the
        /// handler, so log entries can be traced back to their source.
        /// </summary>
        private static Logger nlog = LogManager.GetCurrentClassLogger();
        public XBASEView()
        {
            InitializeComponent();
            // Hiding the splash is queued at Background priority rather than done right away, so
            // it runs after the dispatcher has finished higher-priority work such as building and
            // laying out the freshly created view.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { pdfView.IsSplashScreenShown = false; }));


#region PAGED DATA SOURCE
            // Paged source for price-list rows, with 100 rows per page and arbitrary page
            // navigation that never asks for a total page count.
            var source = new PagedAsyncSource()
            {
                ElementType = typeof(PRTWPF_PoslPar_Cenik),
                PageSize = 100,
                PageNavigationMode = DevExpress.Xpf.Data.PageNavigationMode.ArbitraryWithoutTotalPageCount,
            };
            // The source is disposed when the control unloads, which ties its lifetime to the
            // view.
            this.Unloaded += (o, e) => { source.Dispose(); };
            source.FetchPage += (o, e) =>
            {
            };
#endregion
        }
        /// <summary>
        /// A stored page takes priority over a stored bookmark. For example, a tree item with Stran
        /// 5 and a bookmark opens on page 5 and ignores the bookmark. The splash screen is hidden
        /// in both cases.
        /// </summary>
        private void pdfView_DocumentLoaded(object sender, RoutedEventArgs e)
        {
            if (_Page > 0)
            {
                // Setting the page is queued on the dispatcher instead of done inside the event,
                // so it takes effect after the viewer has finished its own handling of the load.
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { pdfView.CurrentPageNumber = _Page; }));
            }
            else
            {
                if (!string.IsNullOrEmpty(_Bookmark))
                {
                    // The outline search runs at ContextIdle, which is later than Background
                    // priority, so the viewer's pending work is done before the outline tree is
                    // built and searched.
                    this.Dispatcher.BeginInvoke(new Action(() => {
                        // The first outline whose Title contains the bookmark text wins.
                        // string.Contains is ordinal and case-sensitive, so "Intro" does not match
                        // "intro". If nothing matches, the view stays where the viewer opened it.
                        var node = pdfView.Document.CreateOutlines().FirstOrDefault(x => x.Title.Contains(_Bookmark));
                        if (node != null)
                        {
                            // The zoom is set to fit the visible area before navigation, so the
                            // target section is shown at a readable scale.
                            pdfView.ZoomMode = DevExpress.Xpf.DocumentViewer.ZoomMode.FitToVisible;
                            pdfView.Navigate(node);
                        }
                    }), System.Windows.Threading.DispatcherPriority.ContextIdle);
                }
            }
            // Hides the splash that treeListView_RowDoubleClick turned on before it assigned the
            // new document source.
            pdfView.IsSplashScreenShown = false;
        }
        /// <summary>
        /// The viewer raises this event each time it needs a password for the document. The first
        /// request gets the stored password. A second request means the stored one was rejected, so
        /// the handler closes the document rather than letting the user type one in.
        /// </summary>
        private void pdfView_GetDocumentPassword(DependencyObject d, GetDocumentPasswordEventArgs e)
        {
            //The dialog will appear only once. If a user
            //clicks cancel, the Password property will be
            //set to null and a document won't be loaded
            //This code addresses the case when there are more
            //than one mistyped passwords.
            try
            {
                // Worked case: opening a document sets the count to 0. The first request makes it
                // 1 and supplies _Password. If that is wrong, the next request makes it 2, and the
                // document is closed.
                _PasswordCount += 1;
                if (_PasswordCount > 1)
                {
                    // The request is marked handled before the close command runs, so the viewer
                    // does not fall back to its own prompt. Closing raises
                    // pdfView_DocumentClosing, which skips the save dialog.
                    e.Handled = true;
                    ((CustomPdfViewerControl)d).CloseDocumentCommand.Execute(null);
                    pdfView.IsSplashScreenShown = false;
                    return;
                }
                //we have to return a password as a SecureString
                SecureString _password = new SecureString();
                // Each character is copied into the SecureString. An empty stored password yields
                // an empty SecureString, which is still handed to the viewer.
                foreach (char c in _Password)
                    _password.AppendChar(c);
                e.Password = _password;
                //password is entered successfully
                e.Handled = true;
            }
            catch (Exception ex)
            {
                // On an exception the request is not marked handled. The message is shown and
                // logged under the handler's name.
                MessageBox.Show(String.Format("{0}", ex.Message));
                nlog.Error(ex, "pdfView_GetDocumentPassword");
            }
        }
        /// <summary>
        /// Together with the Ctrl+C block in pdfView_PreviewKeyDown and the print cancel, this
        /// keeps document text from being picked up with the mouse.
        /// </summary>
        private void pdfView_SelectionStarted(DependencyObject d, SelectionEventArgs e)
        {
            //prevent selection since au need a fast view, no editing
            e.Handled = true;
        }
        /// <summary>
        /// Every print request is answered with a localized message and then cancelled, so nothing
        /// reaches the printer.
        /// </summary>
        private void pdfView_PrintPage(DependencyObject d, PdfPrintPageEventArgs e)
        {
            MessageBox.Show(Properties.Resources.XBASEViewTiskanjeNiPodprto.ToString());
            e.Cancel = true;
        }
        private void pdfView_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// Leaving Handled false lets the viewer show its default context menu.
        /// </summary>
        private void pdfView_PopupMenuShowing(DependencyObject d, DevExpress.Xpf.PdfViewer.PopupMenuShowingEventArgs e)
        {
            e.Handled = false;   //set false to hande it on this page
        }
        private void pdfView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The match needs Control as the only modifier, because Keyboard.Modifiers is compared
            // for equality. Ctrl+C is swallowed, while Ctrl+Shift+C does not match this test.
            if (e.Key == Key.C && Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Control)
            {
                e.Handled = true;  //no copiing
            }
            else
            {
                // Any other key is passed to the user control's OnPreviewKeyDown with the same
                // event arguments.
                base.OnPreviewKeyDown(e);
            }
        }
        /// <summary>
        /// Clearing DocumentSource and marking the event handled closes the document without any
        /// save prompt. This also runs when pdfView_GetDocumentPassword closes a document after a
        /// rejected password.
        /// </summary>
        private void pdfView_DocumentClosing(DependencyObject d, DocumentClosingEventArgs e)
        {
            // Instruct the PdfViewer not to display the save dialog.
            e.SaveDialogResult = MessageBoxResult.No;
            // Set the DocumentSource property value to null
            // to prevent the default behavior.
            ((DocumentViewerControl)pdfView).DocumentSource = null;
            // Set the e.Handled variable to true
            // to close the document itself.
            e.Handled = true;
            // The splash is hidden at Background priority after the close, so a failed password
            // attempt does not leave the splash visible.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { pdfView.IsSplashScreenShown = false; }));
        }
        /// <summary>
        /// Links inside the document are opened by the viewer's default handling.
        /// </summary>
        private void pdfView_UriOpening(DependencyObject d, UriOpeningEventArgs e)
        {
            e.Cancel = false; // Use the default handler.
        }
        /// <summary>
        /// A double-click that lands on an expand button or the indicator header toggles the whole
        /// tree at once. The state of the first root node decides the direction: if it is expanded,
        /// every node collapses, otherwise every node expands. On an empty tree, Nodes[0] throws
        /// and the error is only logged.
        /// </summary>
        private void treeListView_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DevExpress.Xpf.Grid.TreeListView treeList = sender as DevExpress.Xpf.Grid.TreeListView;
                bool isExpandButton = IsExpandButton(e.OriginalSource as DependencyObject);
                if (isExpandButton)
                {
                    // Only the first root node is checked, so with mixed states the first root
                    // alone decides whether everything collapses or expands.
                    if (treeList.Nodes[0].IsExpanded)
                        treeList.CollapseAllNodes();
                    else
                        treeList.ExpandAllNodes();
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "treeListView_PreviewMouseDoubleClick_Error");
            }
        }
        /// <summary>
        /// Walks up from the clicked element, using LayoutHelper.GetParent, until it reaches an
        /// element that belongs to a row, meaning one with a row handle. It returns true when it
        /// passes a TreeListNodeExpandButton or an IndicatorColumnHeader first. It returns false at
        /// the TreeListView itself, at a row element, at the top of the tree, or on any exception.
        /// Both trees use it.
        /// </summary>
        protected internal bool IsExpandButton(DependencyObject obj)
        {
            try
            {
                // The walk stops as soon as an element has a row handle, so a click on a row cell
                // returns false even if an expand button sits higher up in the chain.
                while (obj != null && DataViewBase.GetRowHandle(obj) == null)
                {
                    if (obj is DevExpress.Xpf.Grid.TreeListView)
                        return false;
                    if (obj is TreeListNodeExpandButton)
                        return true;
                    if (obj is IndicatorColumnHeader)
                        return true;
                    obj = DevExpress.Xpf.Core.Native.LayoutHelper.GetParent(obj as DependencyObject, false);
                }
                return false;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PopisiView_IsExpandButton_Error");
                return false;
            }
        }
        /// <summary>
        /// A double-click on a tree row either opens a PDF, when File1 is 1, or toggles the row's
        /// node for any other File1 value. Any exception in the outer part, including the null that
        /// the 'as' cast gives for other content types, is only logged.
        /// </summary>
        private void treeListView_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            // Decrypts the stored Url1 and Geslo values of the tree item.
            SymCryptography enc = new SymCryptography();
            try
            {
                var view = sender as TreeListView;
                if (view.FocusedNode.Content != null)
                {
                    PRT_S_VrsDel_Tree_File treeViewItem = view.FocusedNode.Content as PRT_S_VrsDel_Tree_File;
                    //File1 == 1 PDF dokument --> odpri
                    //File1 == 2 Dokaz --> odpri dokaz
                    if (treeViewItem.File1 == 1)  //pdf dokument odpiranje
                    {
                        try
                        {
                            ((DocumentViewerControl)pdfView).DocumentSource = null;
                            // An empty Url1 stays empty and skips decryption. Otherwise the
                            // decrypted value is used as a path relative to the executable.
                            string urlPDF = string.IsNullOrEmpty(treeViewItem.Url1) ? string.Empty : enc.Decrypt(treeViewItem.Url1);
                            // These fields must be set before DocumentSource is assigned, because
                            // the password and loaded events fired by that assignment read them.
                            _Bookmark = string.IsNullOrEmpty(treeViewItem.BookMark) ? null : treeViewItem.BookMark;
                            // Resetting the counter gives each new document exactly one attempt
                            // with the stored password.
                            _PasswordCount = 0;
                            _Password = string.IsNullOrEmpty(treeViewItem.Geslo) ? string.Empty : enc.Decrypt(treeViewItem.Geslo);
                            // A missing Stran becomes 0, which lets pdfView_DocumentLoaded fall
                            // back to the bookmark.
                            _Page = treeViewItem.Stran.HasValue ? treeViewItem.Stran.Value : 0;
                          
                            // The splash is turned off again by pdfView_DocumentLoaded, by
                            // pdfView_DocumentClosing, or by the catch below.
                            pdfView.IsSplashScreenShown = true;
                            // The entry assembly's file location serves as the base URI, so
                            // relative paths resolve beside the executable. For example, base
                            // ".../app/prog.exe" with "docs/a.pdf" gives ".../app/docs/a.pdf". An
                            // absolute Url1 replaces the base entirely.
                            Uri baseUri = new Uri(System.Reflection.Assembly.GetEntryAssembly().Location); //absouten pot do exe
                            Uri relUri = new Uri(baseUri, urlPDF);
                            ((DocumentViewerControl)pdfView).DocumentSource = relUri;
                        }
                        catch (Exception ex)
                        {
                            // On failure the splash is hidden, and the error is logged and shown,
                            // so the viewer is not left looking busy.
                            pdfView.IsSplashScreenShown = false;
                            nlog.Error(ex, "treeListView_RowDoubleClic_Error-odpiranje PDF");
                            System.Windows.MessageBox.Show(ex.Message);
                        }
                    }
                    else                                    //mapa odpiranje
                    {
                        // Non-PDF items act as folders. The row handle from the hit info is
                        // expanded or collapsed according to the focused node's current state.
                        if (!view.FocusedNode.IsExpanded)
                        {
                            view.ExpandNode(e.HitInfo.RowHandle);
                        }
                        else
                        {
                            view.CollapseNode(e.HitInfo.RowHandle);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                nlog.Error(ex, "treeListView_RowDoubleClic_Error");
            }
        }
        /// <summary>
        /// Editing is refused for any node, so the document tree stays read-only.
        /// </summary>
        private void treeListView_ShowingEditor(object sender, TreeListShowingEditorEventArgs e)
        {
            if (e.Node != null)
                e.Cancel = true;
        }
        /// <summary>
        /// Runs on every Loaded, including each time the control reappears. It fills the items from
        /// lWeb only when the lookup has none. It then selects the default web entry, matched by
        /// _id, but only when nothing is selected yet. Setting SelectedItem changes the edit value,
        /// so lookupWeb_EditValueChanged then loads the tree.
        /// </summary>
        private void lookupWeb_Loaded(object sender, RoutedEventArgs e)
        {
            var cBox = sender as LookUpEdit;
            if(cBox.ItemsSource == null)
                cBox.ItemsSource = ((XBASEViewModel)DataContext).lWeb;
            // The default entry is read anew on each load. A null result leaves the selection as
            // it is.
            PRTWPF_Web oIzbran = DataAccess.PreberiWebIsDefault();
            if (oIzbran != null)
            {
                //iz uporabnika
                //postavi izbranega oz defaultega uporabnika -> ob vsakem loadu, da stalno posodablja
                if (cBox.SelectedIndex == -1)
                {
                    // If no entry in lWeb has the default _id, FirstOrDefault returns null and the
                    // lookup stays without a selection.
                    cBox.SelectedItem = ((XBASEViewModel)DataContext).lWeb.Where(x => x._id == oIzbran._id).FirstOrDefault();
                }
            }
        }
        /// <summary>
        /// A selected web entry sets the view model's WebApiID and then reloads the document tree
        /// for it. The order matters, because the reload uses the ID. A cleared selection does
        /// nothing.
        /// </summary>
        private void lookupWeb_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            var cBox = sender as LookUpEdit;
            if (cBox.SelectedItem != null)
            {
                ((XBASEViewModel)DataContext).WebApiID = ((PRTWPF_Web)cBox.SelectedItem)._id;
                ((XBASEViewModel)DataContext).PreberiPRT_S_VrsDel_Tree_File();
                if (_PrvoNalaganje)
                {
                    // The expansion to level 1 sits between BeginInit and EndInit, so it is
                    // applied as one batch after the tree data has been replaced.
                    treeListView.BeginInit();
                    treeListView.ExpandToLevel(1);
                    treeListView.EndInit();
                }
            }
        }
        /// <summary>
        /// Same default-selection logic as lookupWeb_Loaded, for the ComboBoxEdit form of the web
        /// selector.
        /// </summary>
        private void comboWeb_Loaded(object sender, RoutedEventArgs e)
        {
            var comboBox = sender as ComboBoxEdit;
            if (comboBox.ItemsSource == null)
                comboBox.ItemsSource = ((XBASEViewModel)DataContext).lWeb;
            PRTWPF_Web oIzbran = DataAccess.PreberiWebIsDefault();
            if (oIzbran != null)
            {
                //iz uporabnika
                //postavi izbranega oz defaultega uporabnika -> ob vsakem loadu, da stalno posodablja
                if (comboBox.SelectedIndex == -1)
                {
                    comboBox.SelectedItem = ((XBASEViewModel)DataContext).lWeb.Where(x => x._id == oIzbran._id).FirstOrDefault();
                }
            }
        }
        /// <summary>
        /// Same as lookupWeb_EditValueChanged, for the ComboBoxEdit form of the selector: the ID is
        /// set, the tree is reloaded, and it is expanded to level 1 while _PrvoNalaganje holds.
        /// </summary>
        private void comboWeb_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            var comboBox = sender as ComboBoxEdit;
            if (comboBox.SelectedItem != null)
            {
                ((XBASEViewModel)DataContext).WebApiID = ((PRTWPF_Web)comboBox.SelectedItem)._id;
                ((XBASEViewModel)DataContext).PreberiPRT_S_VrsDel_Tree_File();
                if (_PrvoNalaganje)
                {
                    treeListView.BeginInit();
                    treeListView.ExpandToLevel(1);
                    treeListView.EndInit();
                }
            }
        }
        /// <summary>
        /// Reloads the document tree with whatever WebApiID the view model currently holds.
        /// </summary>
        private void nalozi_Click(object sender, RoutedEventArgs e)
        {
            ((XBASEViewModel)DataContext).PreberiPRT_S_VrsDel_Tree_File();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Reports the view as active to App, keyed by the name of its App.curView value.
            // UserControl_Unloaded reports the matching deactivation.
            App.WindowAktiviraj(App.curView.XBASEView.ToString());
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            App.WindowDeaktiviraj(App.curView.XBASEView.ToString());
        }
        

#region VIRI CENE
        /// <summary>
        /// While the switch is checked, isNivoDetReadonly is true. Both editor-opening handlers
        /// then cancel, and grdCene_CurrentItemChanged skips its auto-save of the row being left.
        /// </summary>
        private void nCeneOdkleni_Checked(object sender, RoutedEventArgs e)
        {
            ((XBASEViewModel)DataContext).isNivoDetReadonly = true;
        }
        private void nCeneOdkleni_Unchecked(object sender, RoutedEventArgs e)
        {
            ((XBASEViewModel)DataContext).isNivoDetReadonly = false;
        }
        /// <summary>
        /// Reloads the price list for the selected partner and expands all grid groups.
        /// Renumbering, both paging buttons and the Excel import trigger it through PerformClick,
        /// so it is the single refresh path.
        /// </summary>
        private void btnOsvezi_Click(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Throwing here routes the missing-partner case through the catch, which logs it
                // and shows the localized message.
                if (!((XBASEViewModel)DataContext).PoslPar_id.HasValue)
                    throw new Exception(Properties.Resources.XBASEPartnerNiIzbran.ToString());
                ((XBASEViewModel)DataContext).PreberiPoslPar_Cenik();
                grdCene.ExpandAllGroups();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Viri_btnOsvezi_Click");
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Moves every selected price row to the phase chosen in the toolbar, as an all-or-nothing
        /// operation. Each row is checked: its transition must appear in lPRT_S_FazaPov, its
        /// current phase must be in lPRT_S_FazaGridValidacija, and a move from Lock 0 to Lock 1
        /// needs DatCenaOd. Only if every row passes are the rows updated and saved. Otherwise
        /// nothing is saved and the failing rows are listed in a dialog.
        /// </summary>
        private void btnSpremembaFaze_Click(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                ((XBASEViewModel)DataContext).SplashScreenService.ShowSplashScreen();
                ((XBASEViewModel)DataContext).SplashScreenService.SetSplashScreenState(Properties.Resources.ViriErrSprFazeSplashScreen.ToString());
                if (grdCene.SelectedItems.Count == 0)
                    throw new Exception(Properties.Resources.ViriErrSprFazeFazeNisoOznacene.ToString());
                int? IDS_Faza_v_new = ((XBASEViewModel)DataContext).IDS_FazaCombo;
                if (!IDS_Faza_v_new.HasValue)
                    throw new Exception(Properties.Resources.ViriErrSprFazeFazaNiIzbrana.ToString());
                // The target phase is looked up so its KrOpis can go into error messages and its
                // Lock can be used for the date rule.
                PRT_S_Faza oIDS_Faza = ((XBASEViewModel)DataContext).lPRT_S_FazaGridValidacija.Where(t => t.IDS_Faza == IDS_Faza_v_new).FirstOrDefault();
                if (oIDS_Faza == null)
                    throw new Exception(Properties.Resources.ViriErrSprFazeFazaNeObstaja.ToString());
                string KrOpis = oIDS_Faza.KrOpis;
                // A null Lock on the target phase makes .Value throw, which aborts the whole
                // operation through the catch.
                int Lock = oIDS_Faza.Lock.Value;
                ObservableCollection<PRTWPF_PoslPar_Cenik> aNapako = new ObservableCollection<PRTWPF_PoslPar_Cenik>();
                List<int> aVredu = new List<int>();
                foreach (PRTWPF_PoslPar_Cenik oGrid in grdCene.SelectedItems)
                {
                    // Err is cleared first, so messages left from an earlier attempt do not pile
                    // up on the same row.
                    oGrid.Err = string.Empty;
                    PRT_S_FazaPov oFaza_Iz_V = ((XBASEViewModel)DataContext).lPRT_S_FazaPov.Where(e1 => e1.IDS_Faza_Iz == oGrid.IDS_Faza && e1.IDS_Faza_V == IDS_Faza_v_new).FirstOrDefault();
                    if (oFaza_Iz_V == null)
                    {
                        // A row whose current phase has no transition to the target gets a message
                        // naming the target's KrOpis.
                        oGrid.Err = string.Format(Properties.Resources.ViriErrSprFazePrehodNiDovoljen.ToString(), KrOpis);
                    }
                    PRT_S_Faza obj = ((XBASEViewModel)DataContext).lPRT_S_FazaGridValidacija.Where(t => t.IDS_Faza == oGrid.IDS_Faza).FirstOrDefault();
                    if (obj == null)
                    {
                        // Further messages are joined with a comma. For example, a disallowed
                        // transition plus an unknown current phase gives "first,second".
                        oGrid.Err = string.Format("{0}{1}{2}", oGrid.Err, string.IsNullOrEmpty(oGrid.Err) ? "" : ",", Properties.Resources.ViriErrSprFazeFazaNaCenikuNiVpisana.ToString());
                    }
                    else
                    {
                        int src_Lock = obj.Lock.Value;
                        // Only a move from an unlocked phase (0) to a locked one (1) requires the
                        // start date. Moves 1 to 1, 0 to 0 and 1 to 0 pass this check.
                        if (src_Lock == 0 && Lock == 1)
                        {
                            if (!oGrid.DatCenaOd.HasValue)
                                oGrid.Err = string.Format("{0}{1}{2}", oGrid.Err, string.IsNullOrEmpty(oGrid.Err) ? "" : ",", Properties.Resources.ViriErrSprFazeDatumVeljaveNiVpisan.ToString());
                        }
                    }
                    if (!string.IsNullOrEmpty(oGrid.Err))
                    {
                        aNapako.Add(oGrid);
                        continue;
                    }
                    // Rows that pass are remembered by id. A selected row without an id makes
                    // .Value throw, and the operation aborts.
                    aVredu.Add(oGrid.id.Value);
                }
                // The splash is hidden before any save or dialog, so it does not cover the error
                // list.
                if (((XBASEViewModel)DataContext).SplashScreenService.IsSplashScreenActive)
                    ((XBASEViewModel)DataContext).SplashScreenService.HideSplashScreen();
                List<PRTWPF_PoslPar_Cenik> lVREDU = new List<PRTWPF_PoslPar_Cenik>();
                // The save happens only when every selected row passed. For example, with three
                // rows selected and one lacking a date, none of them change phase.
                if (aVredu.Count > 0 && aNapako.Count == 0)
                {
                    // Matching rows are found by id in the view model's PoslPar_Cenik collection,
                    // given the new phase there, and sent to ShraniCenik in one list.
                    foreach (PRTWPF_PoslPar_Cenik obj in ((XBASEViewModel)DataContext).PoslPar_Cenik)
                    {
                        if (obj.id.HasValue && aVredu.Contains(obj.id.Value))
                        {
                            obj.IDS_Faza = IDS_Faza_v_new;
                            lVREDU.Add(obj);
                        }
                    }
                    ((XBASEViewModel)DataContext).ShraniCenik(lVREDU, false, false);
                }
                if (aNapako.Count > 0)
                {
                    // The rows that failed, each carrying its Err text, are shown in the error
                    // dialog with a single OK button.
                    ViriErrUvozViewModel o = ViewModelSource.Create(() => new ViriErrUvozViewModel());
                    o.lPoslParErr = aNapako;
                    UICommand cmdOk = new UICommand() { Id = MessageBoxResult.OK, Caption = "OK", IsCancel = false, IsDefault = true };
                    var result = ((XBASEViewModel)DataContext).DialogServiceViriErr.ShowDialog(new List<UICommand> { cmdOk }, Properties.Resources.ViriErrSprFazeSeznamNapak.ToString(), o);
                }
            }
            catch (Exception ex)
            {
                if (((XBASEViewModel)DataContext).SplashScreenService.IsSplashScreenActive)
                    ((XBASEViewModel)DataContext).SplashScreenService.HideSplashScreen();
                nlog.Error(ex, "Viri_btnSpremembaFaze_Click");
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Renumbers the sequence field of the partner's rows in the grid's visible order. Rows
        /// with an id get 10, 20, 30 and so on. For example, visible rows with ids 7, none and 3
        /// become 7→10 and 3→20. The list goes to the web API, and on success the grid is
        /// refreshed.
        /// </summary>
        private void btnPrestevilci_Click(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Does nothing unless a row is current and a partner is selected.
                if (grdCene.CurrentItem == null || !((XBASEViewModel)DataContext).PoslPar_id.HasValue)
                    return;
                // Pending edits of the selected row are saved first, through btnShrani_ItemClick,
                // so the save does not come after the renumber and overwrite it.
                btnShrani.PerformClick();
                ((XBASEViewModel)DataContext).SplashScreenService.ShowSplashScreen();
                ((XBASEViewModel)DataContext).SplashScreenService.SetSplashScreenState(Properties.Resources.ViriCeneSplashScreenPrestevilci);
                PRTWPF_PoslParCene_Recount PRTWPF_PoslParCene_Recount = new PRTWPF_PoslParCene_Recount();
                PRTWPF_PoslParCene_Recount.PRTWPF_PoslParId = ((XBASEViewModel)DataContext).PoslPar_id.Value;
                List<PRTWPF_PoslParCene_Prestevilci> ListPRTWPF_PoslParCene_Prestevilci = new List<PRTWPF_PoslParCene_Prestevilci>();
                int zap = 0;
                // VisibleItems follows the grid's current sorting, filtering and grouping, so the
                // new numbers reflect what the user sees rather than the load order.
                foreach (PRTWPF_PoslPar_Cenik oPRTWPF_PoslPar_Cenik in grdCene.VisibleItems)
                {
                    if (oPRTWPF_PoslPar_Cenik.id.HasValue)
                    {
                        // Steps of 10 leave room between numbers.
                        zap = zap + 10;
                        PRTWPF_PoslParCene_Prestevilci oPRTWPF_PoslParCene_Prestevilci = new PRTWPF_PoslParCene_Prestevilci();
                        oPRTWPF_PoslParCene_Prestevilci.id = oPRTWPF_PoslPar_Cenik.id;
                        oPRTWPF_PoslParCene_Prestevilci.Zap = zap;
                        ListPRTWPF_PoslParCene_Prestevilci.Add(oPRTWPF_PoslParCene_Prestevilci);
                    }
                }
                PRTWPF_PoslParCene_Recount.id = ListPRTWPF_PoslParCene_Prestevilci;
                // Numbers are only sent to the server here. They reach the grid through the
                // refresh after a successful call.
                PovezavaOK Status = EltaNix.Common.WebApiConnectViri.WebApiCenikPrestevilci(PRTWPF_PoslParCene_Recount);
                if (((XBASEViewModel)DataContext).SplashScreenService.IsSplashScreenActive)
                    ((XBASEViewModel)DataContext).SplashScreenService.HideSplashScreen();
                if (Status.Preneseno)
                {
                    btnOsvezi.PerformClick();
                }
                else
                {
                    // A failed call is turned into an exception, so the catch hides the splash and
                    // shows the server's ErrorMsg.
                    throw new Exception(Status.ErrorMsg);
                }
            }
            catch (Exception ex)
            {
                if (((XBASEViewModel)DataContext).SplashScreenService.IsSplashScreenActive)
                    ((XBASEViewModel)DataContext).SplashScreenService.HideSplashScreen();
                nlog.Error(ex, "Viri_btnPrestevilci_Click");
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Selects the first partner when partners exist and none is chosen yet. The selection
        /// change then runs comboPodjetja_EditValueChanged.
        /// </summary>
        private void comboPodjetja_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                ComboBoxEdit cBox = sender as ComboBoxEdit;
                if (((XBASEViewModel)DataContext).lPoslPar.Count > 0)
                {
                    if (!((XBASEViewModel)DataContext).PoslPar_id.HasValue)
                        cBox.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Viri_comboPodjetja_comboPodjetja_Loaded");
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// A chosen partner sets PoslPar_id and the partner object, then reloads the classification
        /// tree and expands the grid groups and the tree. Unlike lookupPodjetja_EditValueChanged,
        /// it neither resets Offset nor loads the price list.
        /// </summary>
        private void comboPodjetja_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                ComboBoxEdit cBox = sender as ComboBoxEdit;
                if (cBox.SelectedItem != null)
                {
                    ((XBASEViewModel)DataContext).PoslPar_id = ((PRTWPF_PoslPar)cBox.SelectedItem).id;
                    ((XBASEViewModel)DataContext).oPRTWPF_PoslPar = (PRTWPF_PoslPar)cBox.SelectedItem;
                    ((XBASEViewModel)DataContext).PreberiKlasifikacijo();
                    grdCene.ExpandAllGroups();
                    treeListViewViri.ExpandAllNodes();
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Viri_comboPodjetja_EditValueChanged");
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Runs when the focused price row changes. In order, it saves the row being left if that
        /// row is dirty and editing is allowed, loads the phase transitions allowed for the new
        /// row, and loads or clears the history depending on whether the history panel is showing.
        /// </summary>
        private void grdCene_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            try
            {
                #region DETAILNO ZAPISOVANJE
                if (e.OldItem != null && !((XBASEViewModel)DataContext).isNivoDetReadonly)
                {
                    PRTWPF_PoslPar_Cenik oOldItem = ((PRTWPF_PoslPar_Cenik)e.OldItem);
                    if (oOldItem.IsDirtyRow == true)
                    {
                        List<PRTWPF_PoslPar_Cenik> lShrani = new List<PRTWPF_PoslPar_Cenik>();
                        lShrani.Add(oOldItem);
                        ((XBASEViewModel)DataContext).ShraniCenik(lShrani, true, false);
                        // The dirty flag is cleared after the save call, so leaving the same row
                        // again does not repeat the save.
                        oOldItem.IsDirtyRow = false;
                    }
                }
                #endregion
                #region ZGODOVINA
                // With no new row the history is cleared and phase transitions are left as they
                // were.
                if (e.NewItem == null)
                {
                    ((XBASEViewModel)DataContext).PoslPar_CenikZgodovina = null;
                    return;
                }
                #region FAZE
                // A row without a phase is treated as phase 14100, the same phase
                // btnBrisiZapis_ItemClick requires before it deletes a saved row.
                int IDS_Faza_src = ((PRTWPF_PoslPar_Cenik)e.NewItem).IDS_Faza.HasValue ? ((PRTWPF_PoslPar_Cenik)e.NewItem).IDS_Faza.Value : 14100;
                ((XBASEViewModel)DataContext).lPRT_S_FazaVGrid = DataAccess.PreberiPRT_S_Faza_Prehodi(IDS_Faza_src, "EltaNix_Ceniki");
                #endregion
                // History is fetched only when the history panel is docked normally, not
                // auto-hidden, and visible. In every other state it is cleared, and
                // dockCene_DockItemExpanded loads it when an auto-hidden panel slides out.
                if (LayouPanelCeneZgodovina.DockItemState == DevExpress.Xpf.Docking.DockItemState.Normal && !LayouPanelCeneZgodovina.IsAutoHidden && LayouPanelCeneZgodovina.IsVisible)
                {
                    ((XBASEViewModel)DataContext).PreberiPoslParZgodovina(((PRTWPF_PoslPar_Cenik)e.NewItem).id);
                } else
                {
                    ((XBASEViewModel)DataContext).PoslPar_CenikZgodovina = null;
                }
                #endregion
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "grdCene_CurrentItemChanged");
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        private void grdCene_CurrentColumnChanged(object sender, CurrentColumnChangedEventArgs e)
        {

        }
        /// <summary>
        /// Decides whether a grid cell editor may open. The checks run in order: the read-only
        /// switch cancels everything. The IDS_Faza column is otherwise always editable. Any other
        /// column needs a row whose phase is known and whose Lock is not 1. For example, Lock 0 or
        /// Lock null opens the editor, while Lock 1 or an unknown phase cancels it.
        /// </summary>
        private void vgrdCene_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            // A Lock value equal to m (1) means the phase is locked against editing.
            int m = 1;  //lock=1 --> vidi
            try
            {
                if (((XBASEViewModel)DataContext).isNivoDetReadonly)
                {
                    e.Cancel = true;
                    return;
                }
                // The column name is compared in upper case, so the test is case-insensitive.
                if (e.Column.FieldName.ToUpper() != "IDS_FAZA")
                {
                    if (e.Row == null)
                    {
                        e.Cancel = true;
                        return;
                    }
                    // A row without a phase is looked up as phase 0. An unknown phase cancels the
                    // editor just below.
                    int? IDS_Faza = ((PRTWPF_PoslPar_Cenik)e.Row).IDS_Faza == null ? 0 : ((PRTWPF_PoslPar_Cenik)e.Row).IDS_Faza;
                    PRT_S_Faza obj = ((XBASEViewModel)DataContext).lPRT_S_FazaGridValidacija.Where(s => s.IDS_Faza == IDS_Faza).FirstOrDefault();
                    if (obj == null)
                    {
                        e.Cancel = true;
                        return;
                    }
                    int? src_Lock = obj.Lock;
                    if (src_Lock == m)
                    {
                        e.Cancel = true;
                        return;
                    }
                    e.Cancel = false;
                    return;
                }
                e.Cancel = false;
            }
            catch (Exception ex)
            {
                // After an exception, e.Cancel keeps the value it had, and the error is shown and
                // logged.
                System.Windows.MessageBox.Show(ex.Message);
                nlog.Error(ex, "Viri_vgrdCene_ShowingEditor");
            }
        }
        private void vgrdCene_CellValueChanged(object sender, DevExpress.Xpf.Grid.CellValueChangedEventArgs e)
        {
        }
        private void vgrdCene_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }
        private void vgrdCeneGridPreview_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
        }
        private void vgrdCeneExportXLS_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
        }
        private void vgrdCeneExportPDF_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
        }
        private void vgrdCenePreview_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
        }
        /// <summary>
        /// Decides whether a property-grid editor may open for the selected price row. The
        /// read-only switch cancels everything. Rows other than IDS_Faza are decided by
        /// PoljeReadOnly. The phase row cancels when the first selected row has no phase (taken as
        /// 0), and otherwise loads the transitions allowed from that phase for the dropdown.
        /// </summary>
        private void CeneVG_ShowingEditor(object sender, ShowingPropertyGridEditorEventArgs e)
        {
            try
            {
                if (((XBASEViewModel)DataContext).isNivoDetReadonly)
                {
                    e.Cancel = true;
                    return;
                }
                if (e.Row.Path.ToUpper() != "IDS_FAZA")
                {
                    e.Cancel = PoljeReadOnly();
                    return;
                }
                // With no selected row, the [0] index throws, and the catch cancels the editor.
                int IDS_Faza = ((XBASEViewModel)DataContext).SelectedPoslPar_Cenik[0].IDS_Faza.HasValue ? ((XBASEViewModel)DataContext).SelectedPoslPar_Cenik[0].IDS_Faza.Value : 0;
                if (IDS_Faza == 0)
                {
                    e.Cancel = true;
                    return;
                }
                ((XBASEViewModel)DataContext).lPRT_S_FazaVGrid = DataAccess.PreberiPRT_S_Faza_Prehodi(IDS_Faza, "EltaNix_Ceniki");
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
                nlog.Error(ex, "Viri_CeneVG_ShowingEditor");
                // Any failure also cancels the editor, so it does not open in an unknown state.
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Returns true when a non-phase field of the first selected row must stay read-only: its
        /// phase is unknown, its Lock is null, or its Lock is 1. With nothing selected it returns
        /// false. Example: Lock 0 gives false, and both Lock null and Lock 1 give true. A missing
        /// phase is looked up as 0.
        /// </summary>
        private bool PoljeReadOnly()
        {
            bool vratiEditorReadOnly = false;
            if (((XBASEViewModel)DataContext).SelectedPoslPar_Cenik.Count > 0)
            {
                int IDS_Faza = ((XBASEViewModel)DataContext).SelectedPoslPar_Cenik[0].IDS_Faza.HasValue ? ((XBASEViewModel)DataContext).SelectedPoslPar_Cenik[0].IDS_Faza.Value : 0;
                PRT_S_Faza obj = ((XBASEViewModel)DataContext).lPRT_S_FazaGridValidacija.Where(s => s.IDS_Faza == IDS_Faza).FirstOrDefault();
                int? src_Lock = obj == null ? default(int?) : obj.Lock;
                if (src_Lock.HasValue == false || src_Lock == 1)
                {
                    vratiEditorReadOnly = true;
                }
            }
            return vratiEditorReadOnly;
        }
        private void CeneVG_Loaded(object sender, RoutedEventArgs e)
        {
        }
        private void comboIDS_Faza_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var cBox = sender as ComboBoxEdit;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Viri_comboIDS_Faza_Loaded");
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        private void comboIDS_Faza_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Local value set and not read.
            int m = 0;
        }
        /// <summary>
        /// Saves only the first selected row, and only if it is marked dirty, with the same flags
        /// the row-change auto-save uses. renumbering calls this first through PerformClick.
        /// </summary>
        private void btnShrani_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Nothing is done while the price list is missing or empty.
                if (((XBASEViewModel)DataContext).PoslPar_Cenik == null || ((XBASEViewModel)DataContext).PoslPar_Cenik.Count == 0)
                    return;
                #region SHRANI CENIK
                if (((XBASEViewModel)DataContext).SelectedPoslPar_Cenik != null)
                {
                    // An empty selection list makes [0] throw, and the error is shown and logged.
                    PRTWPF_PoslPar_Cenik oPRTWPF_PoslPar_Cenik = ((XBASEViewModel)DataContext).SelectedPoslPar_Cenik[0];
                    if (oPRTWPF_PoslPar_Cenik.IsDirtyRow == true)
                    {
                        List<PRTWPF_PoslPar_Cenik> lShrani = new List<PRTWPF_PoslPar_Cenik>();
                        lShrani.Add(oPRTWPF_PoslPar_Cenik);
                        ((XBASEViewModel)DataContext).ShraniCenik(lShrani, true, false);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
                nlog.Error(ex, "Viri_btnShrani_ItemClick");
            }
        }
        /// <summary>
        /// Adding a row is left entirely to the view model's DodajCenik.
        /// </summary>
        private void btnDodajNovZapis_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            ((XBASEViewModel)DataContext).DodajCenik();
        }
        /// <summary>
        /// Deletes selected rows after the user confirms. A saved row (with an id) is deleted on
        /// the server and in the grid only when its phase is 14100, and saved rows in other phases
        /// are silently kept. Unsaved rows have no id and are removed only from the local
        /// collection. For example, selecting a 14100 row, a row in another phase and a new row
        /// sends one id and removes two rows locally.
        /// </summary>
        private void btnBrisiZapis_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                if (grdCene.CurrentItem == null || !((XBASEViewModel)DataContext).PoslPar_id.HasValue)
                    return;
                // Cancel in the confirmation box ends the handler before the splash appears.
                if (System.Windows.MessageBox.Show(Properties.Resources.BrisanjeZapisaMsgBox.ToString(), "", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                    return;
                ((XBASEViewModel)DataContext).SplashScreenService.ShowSplashScreen();
                ((XBASEViewModel)DataContext).SplashScreenService.SetSplashScreenState(Properties.Resources.ViriCeneSplashScreenBrisi);
                PRTWPF_PoslParCene_Delete PRTWPF_PoslParCene_Delete = new PRTWPF_PoslParCene_Delete();
                PRTWPF_PoslParCene_Delete.PRTWPF_PoslParId = ((XBASEViewModel)DataContext).PoslPar_id.Value;
                List<int> ListPRTWPF_PoslParCene_Delete_id = new List<int>();
                List<PRTWPF_PoslPar_Cenik> ListPRTWPF_PoslPar_Cenik = new List<PRTWPF_PoslPar_Cenik>();
                foreach (PRTWPF_PoslPar_Cenik oPRTWPF_PoslPar_Cenik in grdCene.SelectedItems)
                {
                    if (oPRTWPF_PoslPar_Cenik.id.HasValue)
                    {
                        if (oPRTWPF_PoslPar_Cenik.IDS_Faza.HasValue)
                        {
                            if (oPRTWPF_PoslPar_Cenik.IDS_Faza == 14100)
                            {
                                ListPRTWPF_PoslParCene_Delete_id.Add(oPRTWPF_PoslPar_Cenik.id.Value);
                                ListPRTWPF_PoslPar_Cenik.Add(oPRTWPF_PoslPar_Cenik);
                            }
                            
                        }
                    }
                    else
                    {
                        ListPRTWPF_PoslPar_Cenik.Add(oPRTWPF_PoslPar_Cenik);
                    }
                }
                PRTWPF_PoslParCene_Delete.id = ListPRTWPF_PoslParCene_Delete_id;
                // The delete call is made even when no ids qualify. Local rows are removed only
                // when it reports success.
                PovezavaOK Status = EltaNix.Common.WebApiConnectViri.WebApiCenikDelete(PRTWPF_PoslParCene_Delete);
                if (Status.Preneseno)
                {
                    // Rows are removed from the view model's PoslPar_Cenik collection, so the grid
                    // bound to it drops them.
                    foreach (var obj in ListPRTWPF_PoslPar_Cenik)
                        ((XBASEViewModel)DataContext).PoslPar_Cenik.Remove(obj);
                    if (((XBASEViewModel)DataContext).SplashScreenService.IsSplashScreenActive)
                        ((XBASEViewModel)DataContext).SplashScreenService.HideSplashScreen();
                }
                else
                {
                    // A server failure becomes an exception, so the catch hides the splash, and
                    // nothing is removed locally.
                    throw new Exception(Status.ErrorMsg);
                }
            }
            catch (Exception ex)
            {
                if (((XBASEViewModel)DataContext).SplashScreenService.IsSplashScreenActive)
                    ((XBASEViewModel)DataContext).SplashScreenService.HideSplashScreen();
                System.Windows.MessageBox.Show(ex.Message);
                nlog.Error(ex, "Viri_btnBrisiZapis_ItemClick");
            }
        }
        /// <summary>
        /// Binds the unit combo to lMerEnote on each load. Display and value use the same field, so
        /// the stored value is the shown IDS_MerEnot_SourceID.
        /// </summary>
        private void combo_MerEnote_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var cBox = sender as ComboBoxEdit;
                cBox.ItemsSource = ((XBASEViewModel)DataContext).lMerEnote;
                cBox.DisplayMember = "IDS_MerEnot_SourceID";
                cBox.ValueMember = "IDS_MerEnot_SourceID";
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Viri_combo_MerEnote_Loaded");
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Each validation rebinds the currency combo to lValute, with IDS_Val_SourceID used for
        /// both display and value.
        /// </summary>
        private void comboIDS_Val_SourceID_Validate(object sender, DevExpress.Xpf.Editors.ValidationEventArgs e)
        {
            try
            {
                var cBox = sender as ComboBoxEdit;
                cBox.ItemsSource = ((XBASEViewModel)DataContext).lValute;
                cBox.DisplayMember = "IDS_Val_SourceID";
                cBox.ValueMember = "IDS_Val_SourceID";
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Viri_comboIDS_Val_SourceID_Validate");
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Marks the first selected row's SliUrejanje flag when the image editor loads. A null
        /// selection list is skipped, and an empty one throws into the catch.
        /// </summary>
        private void ImageEdit_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var cBox = sender as ImageEdit;
                if (((XBASEViewModel)DataContext).SelectedPoslPar_Cenik != null)
                {
                    ((XBASEViewModel)DataContext).SelectedPoslPar_Cenik[0].SliUrejanje = true;
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Viri_ImageEdit_Loaded");
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Turns the byte array from the image editor into two string forms through
        /// DataAccess.PretvoriBitMapImageVString: 320×320 into the focused row's Sli1 column, and
        /// 80×80 into SliMin1. A null edit value or one that is not a byte array is ignored.
        /// e.EditValue itself is not changed.
        /// </summary>
        private void ImageEdit_ConvertEditValue(DependencyObject sender, ConvertEditValueEventArgs e)
        {
            if (e.EditValue != null)
            {
                Byte[] byteBLOBData = new Byte[0];
                byteBLOBData = e.EditValue as Byte[];
                System.IO.MemoryStream stmBLOBData = new System.IO.MemoryStream();
                if (byteBLOBData != null)
                {
                    stmBLOBData.Write(byteBLOBData, 0, byteBLOBData.Length);
                    // The stream is rewound to its start after writing, because Image.FromStream
                    // reads from the current position.
                    stmBLOBData.Position = 0;
                    System.Drawing.Image InputImage = System.Drawing.Image.FromStream(stmBLOBData);
                    this.grdCene.SetFocusedRowCellValue(this.grdCene.Columns["Sli1"], DataAccess.PretvoriBitMapImageVString(InputImage, 320, 320));
                    this.grdCene.SetFocusedRowCellValue(this.grdCene.Columns["SliMin1"], DataAccess.PretvoriBitMapImageVString(InputImage, 80, 80));
                }
            }
        }
        /// <summary>
        /// Marks the first selected row's SliUrejanje flag when the editor value changes. Any
        /// exception, such as the one from an empty selection, is swallowed without logging.
        /// </summary>
        private void PART_Editor_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                if (((XBASEViewModel)DataContext).SelectedPoslPar_Cenik != null)
                {
                    ((XBASEViewModel)DataContext).SelectedPoslPar_Cenik[0].SliUrejanje = true;
                }
            }
            catch (Exception)
            {
            }
        }
        private void PART_Editor_EditValueChanging(object sender, DevExpress.Xpf.Editors.EditValueChangingEventArgs e)
        {
            try
            {
                ImageEdit cBox = sender as ImageEdit;
            }
            catch (Exception)
            {
                throw;
            }
        }
        private void PART_Editor_Unloaded(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// When the auto-hidden history panel slides out, the history for the current row is loaded
        /// if none is loaded yet. With no current row, the history is cleared. This covers the
        /// auto-hidden case that grdCene_CurrentItemChanged skips.
        /// </summary>
        private void dockCene_DockItemExpanded(object sender, DockItemExpandedEventArgs e)
        {
            if (LayouPanelCeneZgodovina.DockItemState == DevExpress.Xpf.Docking.DockItemState.Normal && LayouPanelCeneZgodovina.IsVisible && LayouPanelCeneZgodovina.IsAutoHidden)
            {
                if (grdCene.CurrentItem != null)
                {
                    if (((XBASEViewModel)DataContext).PoslPar_CenikZgodovina == null)
                    {
                        ((XBASEViewModel)DataContext).PreberiPoslParZgodovina(((PRTWPF_PoslPar_Cenik)grdCene.CurrentItem).id);
                    }
                }
                else
                {
                    ((XBASEViewModel)DataContext).PoslPar_CenikZgodovina = null;
                }
            }
        }
        /// <summary>
        /// The Excel export is done entirely by the view model.
        /// </summary>
        private void btnIzvozXLS_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            ((XBASEViewModel)DataContext).IzvoziCenikXLS();
        }
        private void btnUvozXLS_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // The grid is refreshed through btnOsvezi only when the view model reports that the
            // import happened.
            bool Narejeno = ((XBASEViewModel)DataContext).UvoziCenikIzXLS();
            if (Narejeno)
            {
                btnOsvezi.PerformClick();
            }
        }
        /// <summary>
        /// The sender is the editor settings object, not an editor. Its items come from
        /// lPRT_S_FazaGrid, showing KrOpis and storing IDS_Faza.
        /// </summary>
        private void comboFaza_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var cBox = sender as ComboBoxEditSettings;
                cBox.ItemsSource = ((XBASEViewModel)DataContext).lPRT_S_FazaGrid;
                cBox.DisplayMember = "KrOpis";
                cBox.ValueMember = "IDS_Faza";
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Viri_comboIDS_Faza_Loaded");
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Keeps the toolbar phase selection in IDS_FazaCombo, which btnSpremembaFaze_Click reads
        /// as the target phase. A null edit value becomes null. A value that is not an int makes
        /// the cast throw, and the error is shown and logged.
        /// </summary>
        private void beComboFaza_EditValueChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender != null)
                {
                    ((XBASEViewModel)DataContext).IDS_FazaCombo = (sender as DevExpress.Xpf.Bars.BarEditItem).EditValue != null ? (int)(sender as DevExpress.Xpf.Bars.BarEditItem).EditValue : default(int?);
                }

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
                nlog.Error(ex, "Viri_beComboFaza_EditValueChanged");
            }
        }
        /// <summary>
        /// Warns when a phase cell changes from a phase with Lock 0 to one with Lock 1 while the
        /// first selected row has no DatCenaOd. In that case the value is flagged invalid with a
        /// warning. Other changes pass. A null old or new value, or a phase missing from
        /// lPRT_S_FazaGridValidacija, throws into the catch, and the edit is left as valid.
        /// </summary>
        private void IDS_Faza_ValidateCell(object sender, ValidateCellEventArgs args)
        {
            try
            {
                int old_IDS_Faza = (int)args.OldValue;
                int new_IDS_Faza = (int)args.NewValue;

                int src_Lock = ((XBASEViewModel)DataContext).lPRT_S_FazaGridValidacija.Where(t => t.IDS_Faza == old_IDS_Faza).FirstOrDefault().Lock.Value;
                int src_LockDestination = ((XBASEViewModel)DataContext).lPRT_S_FazaGridValidacija.Where(t => t.IDS_Faza == new_IDS_Faza).FirstOrDefault().Lock.Value;

                if (src_Lock == 0 && src_LockDestination == 1)
                {
                    // The date is read from the first selected row, not from args.
                    if (!((XBASEViewModel)DataContext).SelectedPoslPar_Cenik[0].DatCenaOd.HasValue)
                    {
                        args.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning;
                        args.ErrorContent = "Vnos datuma je obvezen + z Markom dogovorimo polja ...";
                        args.IsValid = false;
                        args.Handled = true;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
                nlog.Error(ex, "Viri_IDS_Faza_ValidateCell");
            }
        }
#endregion
#region VIRI FILTER


        /// <summary>
        /// Acts only while the classification filter is on. Clearing the selection clears
        /// IDS_Klas_id. Selecting a leaf always loads that class from the server. Selecting a node
        /// with children loads that class only when FilterCelotnaSkupina is off, and clears the
        /// grid's list when it is on.
        /// </summary>
        private void grdTreeViewViri_SelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            if(((XBASEViewModel)DataContext).FilterKlasifikacije == true)
            {
                if (e.NewItem == null)
                {
                    ((XBASEViewModel)DataContext).IDS_Klas_id = null;
                    return;
                }
                bool isServerPot = false;
                // The tree node is found by the IDS_Klas value of the selected item, and whether
                // it has children decides the branch.
                if(treeListViewViri.GetNodeByCellValue("IDS_Klas", ((PRTWPF_Viri_Klasifikacija)e.NewItem).IDS_Klas).HasChildren)
                {
                    if(((XBASEViewModel)DataContext).FilterCelotnaSkupina== false)
                    {
                        isServerPot = true;
                    }
                    else
                    {
                        ((XBASEViewModel)DataContext).PoslPar_Cenik = null;
                    }
                }
                else
                    isServerPot = true;

                // Offset goes back to 0 before the load, so every newly chosen class starts at its
                // first row window.
                if (isServerPot)
                {
                    ((XBASEViewModel)DataContext).Offset = 0;
                    ((XBASEViewModel)DataContext).IDS_Klas_id = ((PRTWPF_Viri_Klasifikacija)e.NewItem).IDS_Klas;
                    ((XBASEViewModel)DataContext).PreberiPoslPar_Cenik();
                    grdCene.ExpandAllGroups();
                }
            }
        }





        /// <summary>
        /// Toggles the double-clicked row of the classification tree. The focused node's state
        /// picks the direction, and the hit row handle is the one changed.
        /// </summary>
        private void treeListViewViri_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            try
            {
                if (!treeListViewViri.FocusedNode.IsExpanded)
                {
                    (sender as TreeListView).ExpandNode(e.HitInfo.RowHandle);
                }
                else
                {
                    (sender as TreeListView).CollapseNode(e.HitInfo.RowHandle);
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Viri_treeListViewViri_RowDoubleClick_Error");
            }
        }

        /// <summary>
        /// Same toggle as treeListViewViri_RowDoubleClick, under a second handler name.
        /// </summary>
        private void treeListViewViri_RowDoubleClick_1(object sender, RowDoubleClickEventArgs e)
        {
            try
            {
                if (!treeListViewViri.FocusedNode.IsExpanded)
                {
                    (sender as TreeListView).ExpandNode(e.HitInfo.RowHandle);
                }
                else
                {
                    (sender as TreeListView).CollapseNode(e.HitInfo.RowHandle);
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Viri_treeListViewViri_RowDoubleClick_Error");
            }
        }

        /// <summary>
        /// Same whole-tree toggle as treeListView_PreviewMouseDoubleClick, applied to the
        /// classification tree. The first root node decides the direction.
        /// </summary>
        private void treeListViewViri_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                bool isExpandButton = IsExpandButton(e.OriginalSource as DependencyObject);
                if (isExpandButton)
                {
                    if (treeListViewViri.Nodes[0].IsExpanded)
                        treeListViewViri.CollapseAllNodes();
                    else
                        treeListViewViri.ExpandAllNodes();
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Viri_treeListViewViri_PreviewMouseDoubleClick_Error");
            }
        }
        private void tsFilterKlasifikacije_Checked(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Turning the classification filter off reloads the price list and expands its groups.
        /// </summary>
        private void tsFilterKlasifikacije_Unchecked(object sender, RoutedEventArgs e)
        {
            ((XBASEViewModel)DataContext).PreberiPoslPar_Cenik();
            grdCene.ExpandAllGroups();
        }
        /// <summary>
        /// On load, the price panel ahCene is docked if it is not expanded, and then the view model
        /// reads its default parameters.
        /// </summary>
        private void tabViri_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!ahCene.IsExpanded)
                {
                    dockCene.DockController.Dock(ahCene);
                }

                ((XBASEViewModel)DataContext).ViriPreberiDefaultParametre();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
                nlog.Error(ex, "tabViri_Loaded - dock VG cen");
            }
        }
        /// <summary>
        /// Moves the row window back by Fetch and refreshes. The offset never drops below 0. For
        /// example, Offset 50 with Fetch 100 gives -50, which is clamped to 0.
        /// </summary>
        private void btnFetchNazaj_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                ((XBASEViewModel)DataContext).Offset = ((XBASEViewModel)DataContext).Offset - ((XBASEViewModel)DataContext).Fetch;
                if (((XBASEViewModel)DataContext).Offset < 0)
                {
                    ((XBASEViewModel)DataContext).Offset = 0;
                }
                btnOsvezi.PerformClick();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Moves the row window forward by Fetch and refreshes, with no upper limit. For example,
        /// Offset 100 with Fetch 100 becomes 200. How many rows that window returns is left to the
        /// view model's load.
        /// </summary>
        private void btnFetchNaprej_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                ((XBASEViewModel)DataContext).Offset = ((XBASEViewModel)DataContext).Offset + ((XBASEViewModel)DataContext).Fetch;
                btnOsvezi.PerformClick();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Accepts an empty value or any whole number above 0. Zero or a negative number is marked
        /// as a critical error with a localized message. Text that is not a whole number makes
        /// int.Parse throw out of the handler.
        /// </summary>
        private void TextEdit_Validate(object sender, DevExpress.Xpf.Editors.ValidationEventArgs e)
        {
            if (e.Value == null)
                return;
            if ((int.Parse(e.Value.ToString()) > 0))
                return;

            e.IsValid = false;
            e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
            e.ErrorContent = EltaNix.Properties.Resources.ViriPrikazStVrsticValidacija;
        }
#endregion

        /// <summary>
        /// Same first-partner default as comboPodjetja_Loaded, for the LookUpEdit form of the
        /// partner selector.
        /// </summary>
        private void lookupPodjetja_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var cBox = sender as LookUpEdit;

                if (((XBASEViewModel)DataContext).lPoslPar.Count > 0)
                {
                    if (!((XBASEViewModel)DataContext).PoslPar_id.HasValue)
                        cBox.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Viri_lookUpPodjetja_Loaded");
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// A chosen partner is stored, and its classification is reloaded. The offset is reset to
        /// 0. The price list is loaded right away only while the classification filter is off. With
        /// the filter on, the list waits until a class is picked in
        /// grdTreeViewViri_SelectedItemChanged.
        /// </summary>
        private void lookupPodjetja_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                var cBox = sender as LookUpEdit;
                if (cBox.SelectedItem != null)
                {
                    ((XBASEViewModel)DataContext).PoslPar_id = ((PRTWPF_PoslPar)cBox.SelectedItem).id;
                    ((XBASEViewModel)DataContext).oPRTWPF_PoslPar = (PRTWPF_PoslPar)cBox.SelectedItem;
                    ((XBASEViewModel)DataContext).PreberiKlasifikacijo();
                    ((XBASEViewModel)DataContext).Offset = 0;
                    if (((XBASEViewModel)DataContext).FilterKlasifikacije == false)
                        ((XBASEViewModel)DataContext).PreberiPoslPar_Cenik();
                    grdCene.ExpandAllGroups();
                    treeListViewViri.ExpandAllNodes();
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Viri_comboPodjetja_EditValueChanged");
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
    }
}
