/*
 * Switches one WPF view between three states (a project list with offers, a tree of levels with
 * detail grids, and a report print preview) by collapsing and showing dock panels and
 * navigation-bar items. ToggleVisibility is the single place that picks the next state: it reads
 * grdPrint's visibility, the _Tiskam flag and dockProjekti's visibility, so callers set grdPrint
 * or _Tiskam first and then call it. Loading, printing, dialogs and exports go to the
 * PRT_ProViewModel held in DataContext, while the view reads focused-row cells of gridDok,
 * grdTreeView, grdNivoDet1 and grdNivoDet2 and writes edits back into them. Editing is allowed per
 * row by boolean "...Edit" cells and blocked by three toggles (nGridOdkleni, dGridOdkleni,
 * nGridNivoOdkleni), picked by the TextEdit's name. Percentage fields are checked against the
 * range 0 to 100 in four places: the grid columns, the document property grid, and the text
 * editors.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.DocumentViewer;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Printing;
using DevExpress.Xpf.NavBar;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.PropertyGrid;
using DevExpress.Xpf.WindowsUI;
using DevExpress.XtraExport.Helpers;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using System;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using static EltaNix.DataAccess;

namespace EltaNix.Views
{
    /// <summary>
    /// Interaction logic for PRT_ProView.xaml
    /// </summary>
    public partial class PRT_ProView : UserControl
    {
        #region Sprimenljivke

        /// <summary>
        /// One static logger is shared by all instances; every catch block logs to it with a
        /// message key made from the class and method name, so failures are written to the log
        /// instead of reaching the user.
        /// </summary>
        private static NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Set to true after a report has been generated into grdPrint. When grdPrint is collapsed
        /// again, ToggleVisibility reads it to force dockProjekti visible, so that the following
        /// check returns to the level view and not to the project list.
        /// </summary>
        private bool _Tiskam;
        /// <summary>
        /// True means the next NaloziPrtNivo expands the level tree to its first level. It is
        /// cleared after one expansion and set to true again each time the project list is shown,
        /// so each opening of a project expands the tree once.
        /// </summary>
        private bool _ExpandTreeView = true;

        #endregion Sprimenljivke



        public PRT_ProView()
        {
            InitializeComponent();
            _Tiskam = false;
            // The back button is visible from the start, but its command is assigned only when
            // ToggleVisibility enters the level view, and it is set to null again when the project
            // list is shown.
            Ador.ShowBackButton = true;
        }

        /// <summary>
        /// CanExecute callback for the DelegateCommand built in ToggleVisibility; because it
        /// returns a constant true, the back button is never disabled by the command.
        /// </summary>
        private bool btnBackCanExec()
        {

            return true; // if you don't want to check anything
        }

        /// <summary>
        /// Klik na Back
        /// </summary>
        private void btnBackClick()
        {
            // Runs as the back command. Collapsing grdPrint first makes ToggleVisibility skip its
            // print branch: from the preview, _Tiskam is still true, so the view goes back to the
            // level view; from the level view, with _Tiskam false and dockProjekti collapsed, the
            // project list is shown.
            try
            {
                if (grdPrint.Visibility == Visibility.Visible)
                {
                    grdPrint.Visibility = Visibility.Collapsed;
                }

                ToggleVisibility();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PRT_ProView_btnBackClick_Error");
                // Unlike most handlers here, a failure is also shown to the user as a message box
                // with the exception text.
                MessageBox.Show(ex.Message);
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Moves one step between the two data states: if dockProjekti is visible the level
            // view is shown, otherwise the project list is shown.
            ToggleVisibility();
        }

        private void PART_Editor_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking the editor opens the level view for the project in grid's current
            // row.
            NaloziPrtNivo();
        }

        private void PART_Editor_RequestNavigation_1(object sender, HyperlinkEditRequestNavigationEventArgs e)
        {
            // Following the hyperlink in the project row does the same as the double-click: it
            // opens the level view for the current project.
            NaloziPrtNivo();
        }

        /// <summary>
        /// Opens a project. The toggle runs first and takes the view from the project list to the
        /// level view; the view model then loads the levels. After that, the project picture is
        /// chosen and the tree is expanded once. When this is called with dockProjekti already
        /// collapsed, the same toggle shows the project list instead.
        /// </summary>
        private void NaloziPrtNivo()
        {
            try
            {
                ToggleVisibility();
                ((PRT_ProViewModel)DataContext).PreberiPrtNivo();
                // Records whether a stored picture was applied. The packaged default image is used
                // when there is no current row, or when its Sli value is null or empty.
                bool book = false;
                if (grid.CurrentItem != null && ((Prt_Pro)grid.CurrentItem).Sli != null
                    && !String.IsNullOrEmpty(((Prt_Pro)grid.CurrentItem).Sli))
                {
                    //je brez if prazn podatek v sliki - in nadomesti edit
                    SlikaProjekt.Source = null;
                    // The stored picture goes into EditValue after Source has been cleared. The
                    // fallback below sets Source instead, so the two branches fill different
                    // properties of SlikaProjekt.
                    SlikaProjekt.BeginInit();
                    // The Sli text from the database row is turned into a bitmap by
                    // DataAccess.PretvoriStringVBitMapImage; a string that cannot be converted
                    // throws, and the catch below logs the error.
                    SlikaProjekt.EditValue = DataAccess.PretvoriStringVBitMapImage(((Prt_Pro)grid.CurrentItem).Sli);  //slika iz baze
                    SlikaProjekt.EndInit();
                    book = true;
                }
                if (!book)
                {
                    // Relative URI to an image in the application's resources; the same pattern
                    // with a different file is used when the project list is shown again.
                    BitmapImage img = new BitmapImage(new Uri("/Image/ProjektXpertIzbran.png", UriKind.Relative));
                    SlikaProjekt.BeginInit();
                    SlikaProjekt.Source = img;
                    SlikaProjekt.EndInit();
                }

                // Only the first level is expanded, and only on the first load after the project
                // list was shown; later loads keep whatever expand state the user has left.
                if (_ExpandTreeView)
                {
                    treeListViewPrtNivo.ExpandToLevel(1);
                    _ExpandTreeView = false;
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged here, so a failed load leaves the view in whatever state
                // the toggle already set.
                nlog.Error(ex, "PRT_ProView_NaloziPrtNivo_Error");
            }
        }

        private void btnNaz_Click(object sender, RoutedEventArgs e)
        {
            // Leaving the print preview: grdPrint is collapsed before the toggle so the print
            // branch is skipped. The toggle itself clears _Tiskam, which makes the assignment
            // after it repeat a value already set.
            if (grdPrint.Visibility == Visibility.Visible)
            {
                grdPrint.Visibility = Visibility.Collapsed;
            }
            ToggleVisibility();
            _Tiskam = false;
        }

        private void ToggleVisibility()  //pogled na rekapitulacija,pregled z podnivoji
        {
            try
            {

                // Print state: all four docks are hidden and, of the navigation items, only the
                // print group remains, so the document viewer in grdPrint is the only content.
                // NatisniReport_Click enters it by making grdPrint visible before the call.
                if (grdPrint.Visibility == Visibility.Visible) //Prikaz tiskam
                {
                    dockProjekti.Visibility = Visibility.Collapsed;
                    dockPonudbe.Visibility = Visibility.Collapsed;
                    dockPrtNivo.Visibility = Visibility.Collapsed;
                    dockPrtNivoDet.Visibility = Visibility.Collapsed;

                    nProjekti.IsVisible = false;
                    nDokumenti.IsVisible = false;
                    nDokumentiUvozIzvoz.IsVisible = false;
                    nDokumentiNatisni.IsVisible = true;
                    nDokumentiIzvozXML.IsVisible = false;
                    Ador.Header = Properties.Resources.modulProjektiPonudbaMeni.ToString();
                }
                else
                {

                    // Returning from the preview: dockProjekti is made visible on purpose, so the
                    // check right below chooses the level view. Without this, closing the preview
                    // would fall through to the project list.
                    if (_Tiskam) // Risanje predogeda
                    {
                        grdPrint.Visibility = Visibility.Collapsed;
                        dockProjekti.Visibility = Visibility.Visible;
                        _Tiskam = false;
                    }
                    // Level view: the project and offer docks are hidden, the level tree and its
                    // details are shown, and the document, import/export, print and XML-export
                    // navigation groups become available, with nDokumenti made active.
                    if (dockProjekti.Visibility == Visibility.Visible) //Prikaz Ponudoba
                    {
                        dockProjekti.Visibility = Visibility.Collapsed;
                        dockPonudbe.Visibility = Visibility.Collapsed;
                        dockPrtNivo.Visibility = Visibility.Visible;
                        dockPrtNivoDet.Visibility = Visibility.Visible;

                        nProjekti.IsVisible = false;
                        nDokumenti.IsVisible = true;
                        nDokumentiUvozIzvoz.IsVisible = true;
                        nDokumentiNatisni.IsVisible = true;
                        nDokumentiIzvozXML.IsVisible = true;
                        navPanelView.SetActiveGroup(nDokumenti);

                        // A new command is built on each entry to the level view and links the
                        // back button to btnBackClick, which in turn calls this method again.
                        var cmd = new DevExpress.Mvvm.DelegateCommand(this.btnBackClick, this.btnBackCanExec);
                        Ador.BackCommand = cmd;
                        Ador.Header = Properties.Resources.modulProjekti.ToString();
                    }
                    else //Prikaz Projektov 
                    {
                        // Project list state: the only navigation group shown is nProjekti, and
                        // the project picture is reset to the packaged green image, which replaces
                        // any picture loaded by NaloziPrtNivo.
                        dockProjekti.Visibility = Visibility.Visible;
                        dockPonudbe.Visibility = Visibility.Visible;
                        dockPrtNivo.Visibility = Visibility.Collapsed;
                        dockPrtNivoDet.Visibility = Visibility.Collapsed;

                        nProjekti.IsVisible = true;
                        nDokumenti.IsVisible = false;
                        nDokumentiUvozIzvoz.IsVisible = false;
                        nDokumentiNatisni.IsVisible = false;
                        nDokumentiIzvozXML.IsVisible = false;
                        navPanelView.SetActiveGroup(nProjekti);
                        BitmapImage img = new BitmapImage(new Uri("/Image/ProjektXpertZelen.png", UriKind.Relative));
                        SlikaProjekt.BeginInit();
                        SlikaProjekt.Source = img;
                        SlikaProjekt.EndInit();


                        Ador.ShowBackButton = true;
                        Ador.Header = Properties.Resources.modulProjektiHome;
                        // Removes the back command set on entry to the level view; the header is
                        // then set to the same resource, this time as a string.
                        Ador.BackCommand = null;
                        Ador.Header = Properties.Resources.modulProjektiHome.ToString();
                        // Re-arms the one-time tree expansion for the next project opened with
                        // NaloziPrtNivo.
                        _ExpandTreeView = true;

                    }
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PRT_ProView_ToggleVisibility_Error");
             }
        }


        /// <summary>
        /// Runs when the focused level in the tree changes. It decides which detail grid and layout
        /// panels are shown, loads that level's details through the view model, and switches
        /// between the document tree panel and the level panel.
        /// </summary>
        private void grdTreeView_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            object item = e.NewItem;

            try
            {
                if (e != null)
                {
                    // Finds the tree node that holds the newly focused item; its child state and
                    // IDNivo drive the panel choice below.
                    TreeListNode node = treeListViewPrtNivo.GetNodeByContent(item);

                    // When PrikazNivojev is false, the second detail grid is always used, whatever
                    // the node's children. When it is true, a node with children shows grdNivoDet1
                    // and a leaf node shows grdNivoDet2.
                    if (!((PRT_ProViewModel)DataContext).PrikazNivojev)   //če združujem glede na tip nivoja
                    {
                        grdNivoDet1.Visibility = Visibility.Collapsed;
                        grdNivoDet2.Visibility = Visibility.Visible;

                        NivoTip1.Visibility = Visibility.Visible;
                        LayouPanelNivoDetTip1.Visibility = Visibility.Hidden;
                        LayouPanelNivoDetTip2.Visibility = Visibility.Visible;
                    }
                    else if (node.HasChildren)
                    {
                        grdNivoDet1.Visibility = Visibility.Visible;
                        grdNivoDet2.Visibility = Visibility.Collapsed;

                        NivoTip1.Visibility = Visibility.Visible;
                        LayouPanelNivoDetTip1.Visibility = Visibility.Visible;
                        LayouPanelNivoDetTip2.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        grdNivoDet1.Visibility = Visibility.Collapsed;
                        grdNivoDet2.Visibility = Visibility.Visible;

                        NivoTip1.Visibility = Visibility.Visible;
                        LayouPanelNivoDetTip1.Visibility = Visibility.Hidden;
                        LayouPanelNivoDetTip2.Visibility = Visibility.Visible;
                    }

                    // The detail rows of the newly focused level are read by IDNivo, which may be
                    // null because the type is int?.
                    int? IDNivo = ((Prt_Nivo)e.NewItem).IDNivo;
                    ((PRT_ProViewModel)DataContext).PreberiPrtNivoDetail(IDNivo);

                    // A negative IDNivo marks a node for which the document panel is shown instead
                    // of the level panel; for example, IDNivo -1 makes LayouPanelTreeViewDok
                    // visible and hides LayouPanelTreeViewNivo.
                    if (((Prt_Nivo)node.Content).IDNivo < 0)
                    {
                        LayouPanelTreeViewDok.Visibility = Visibility.Visible;
                        LayouPanelTreeViewNivo.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        LayouPanelTreeViewDok.Visibility = Visibility.Hidden;
                        LayouPanelTreeViewNivo.Visibility = Visibility.Visible;
                    }
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PRT_ProView_grdTreeView_CurrentItemChanged_Error");
            }
        }

        /// <summary>
        /// Locks four columns of grdNivoDet1 row by row: each column has a paired boolean cell, and
        /// the editor is cancelled when that cell reads false. For example, a row with
        /// PopProcLasEdit "False" cannot edit PopProcLas, while other columns are not affected.
        /// </summary>
        private void vgrdNivoDet1_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            try
            {
                // The flag cell is turned into text and then into a bool. A null cell throws on
                // ToString, and the catch then leaves Cancel unset, so the editor opens.
                if (e.Column.FieldName == "PopProcLas" && Convert.ToBoolean(grdNivoDet1.GetFocusedRowCellValue("PopProcLasEdit").ToString()) == false)
                {
                    e.Cancel = true;
                }
                if (e.Column.FieldName == "DdvProcLas" && Convert.ToBoolean(grdNivoDet1.GetFocusedRowCellValue("DDVProcLasEdit").ToString()) == false)
                {
                    e.Cancel = true;
                }

                if (e.Column.FieldName == "Opom" && Convert.ToBoolean(grdNivoDet1.GetFocusedRowCellValue("OpomEdit").ToString()) == false)
                {
                    e.Cancel = true;
                }
                if (e.Column.FieldName == "CenaPonBrezPopLas" && Convert.ToBoolean(grdNivoDet1.GetFocusedRowCellValue("CenaPonBrezPopLasEdit").ToString()) == false)
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex) { nlog.Error(ex, "PRT_ProView_vgrdNivoDet1_ShowingEditor_Error"); }
        }

        /// <summary>
        /// Same per-row column locks as vgrdNivoDet1_ShowingEditor, reading the flag cells of
        /// grdNivoDet2.
        /// </summary>
        private void vgrdNivoDet2_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            try
            {
                if (e.Column.FieldName == "PopProcLas" && Convert.ToBoolean(grdNivoDet2.GetFocusedRowCellValue("PopProcLasEdit").ToString()) == false)
                {
                    e.Cancel = true;
                }
                if (e.Column.FieldName == "DdvProcLas" && Convert.ToBoolean(grdNivoDet2.GetFocusedRowCellValue("DDVProcLasEdit").ToString()) == false)
                {
                    e.Cancel = true;
                }

                if (e.Column.FieldName == "Opom" && Convert.ToBoolean(grdNivoDet2.GetFocusedRowCellValue("OpomEdit").ToString()) == false)
                {
                    e.Cancel = true;
                }
                if (e.Column.FieldName == "CenaPonBrezPopLas" && Convert.ToBoolean(grdNivoDet2.GetFocusedRowCellValue("CenaPonBrezPopLasEdit").ToString()) == false)
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex) { nlog.Error(ex, "PRT_ProView_vgrdNivoDet2_ShowingEditor_Error"); }
        }

        /// <summary>
        /// Same per-row column locks applied to the level tree, reading the flag cells of
        /// grdTreeView's focused row.
        /// </summary>
        private void treeListViewPrtNivo_ShowingEditor(object sender, DevExpress.Xpf.Grid.TreeList.TreeListShowingEditorEventArgs e)
        {
            try
            {
                if (e.Column.FieldName == "PopProcLas" && Convert.ToBoolean(grdTreeView.GetFocusedRowCellValue("PopProcLasEdit").ToString()) == false)
                {
                    e.Cancel = true;
                }
                if (e.Column.FieldName == "DdvProcLas" && Convert.ToBoolean(grdTreeView.GetFocusedRowCellValue("DDVProcLasEdit").ToString()) == false)
                {
                    e.Cancel = true;
                }

                if (e.Column.FieldName == "Opom" && Convert.ToBoolean(grdTreeView.GetFocusedRowCellValue("OpomEdit").ToString()) == false)
                {
                    e.Cancel = true;
                }
                if (e.Column.FieldName == "CenaPonBrezPopLas" && Convert.ToBoolean(grdTreeView.GetFocusedRowCellValue("CenaPonBrezPopLasEdit").ToString()) == false)
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex) { nlog.Error(ex, "PRT_ProView_treeListViewPrtNivo_ShowingEditor_Error"); }
        }

        /// <summary>
        /// Document grid version of the locks, covering three columns whose flag columns carry a
        /// Dok prefix (DokPopProcLasEdit, DokDDVProcEdit, DokOpmbEditEdit).
        /// </summary>
        private void view_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            try
            {
                if (e.Column.FieldName == "PopProcLas" && Convert.ToBoolean(gridDok.GetFocusedRowCellValue("DokPopProcLasEdit").ToString()) == false)
                {
                    e.Cancel = true;
                }
                if (e.Column.FieldName == "DdvProcLas" && Convert.ToBoolean(gridDok.GetFocusedRowCellValue("DokDDVProcEdit").ToString()) == false)
                {
                    e.Cancel = true;
                }

                if (e.Column.FieldName == "Pon_Opmb_Pon" && Convert.ToBoolean(gridDok.GetFocusedRowCellValue("DokOpmbEditEdit").ToString()) == false)
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex) { nlog.Error(ex, "PRT_ProView_view_ShowingEditor_Error"); }
        }

        private void vgrdNivoDet2_CustomCellAppearance(object sender, CustomCellAppearanceEventArgs e)
        {
        }

        /// <summary>
        /// Checks cell values typed into the detail grids: PopProcLas and DdvProcLas must be from 0
        /// to 100 inclusive, and CenaPonBrezPopLas must not be negative. Failures are shown as
        /// warnings with a resource message.
        /// </summary>
        private void GridColumn_Validate(object sender, GridCellValidationEventArgs e)
        {
            Int32 _MaxVred = 100;
            try
            {
                if (e.Column.FieldName == "PopProcLas" && e.Value != null)
                {
                    // A null value skips the check. Text that cannot be read as a decimal throws
                    // here; the error is logged and the cell stays valid, because IsValid is never
                    // set to false.
                    decimal Val = Convert.ToDecimal(e.Value.ToString());
                    // Both ends are inclusive: 0 and 100 pass, 100.5 or -1 fail.
                    if (Val > _MaxVred || Val < 0)
                    {
                        e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning;
                        e.ErrorContent = Properties.Resources.errPopProcLasVrednost.ToString();
                        e.IsValid = false;
                        // Stops at the first failing column; the checks below only apply when the
                        // field name differs anyway.
                        return;
                    }
                }
                if (e.Column.FieldName == "DdvProcLas" && e.Value != null)
                {
                    decimal Val = Convert.ToDecimal(e.Value.ToString());
                    if (Val > _MaxVred || Val < 0)
                    {
                        e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning;
                        e.ErrorContent = Properties.Resources.errDDVProcLas.ToString();
                        e.IsValid = false;
                        return;
                    }
                }
                if (e.Column.FieldName == "CenaPonBrezPopLas" && e.Value != null)
                {
                    decimal Val = Convert.ToDecimal(e.Value.ToString());
                    // No upper limit applies to this price; only a negative value such as -0.01 is
                    // rejected.
                    if (Val < 0)
                    {
                        e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning;
                        e.ErrorContent = Properties.Resources.errVnosCenaPonBrezPopLas.ToString();
                        e.IsValid = false;
                    }
                }
            }
            catch (Exception ex) { nlog.Error(ex, "PRT_ProView_GridColumn_Validate_Error"); }
        }

        /// <summary>
        /// Prints from a navigation item. The item's Name selects the report, and the view model is
        /// asked first through TiskajDokument; nothing happens unless it sets isPrintConfirmed.
        /// </summary>
        private void NatisniReport_Click(object sender, EventArgs e)
        {
            try
            {
                // The sender's Name is both the argument for TiskajDokument and the key for
                // choosing a report, so it must be one of PrvaStran, Rekapitulacija or Podrobno.
                String a = (sender as NavBarItem).Name;
                ((PRT_ProViewModel)DataContext).TiskajDokument(a);

                if (((PRT_ProViewModel)DataContext).isPrintConfirmed)
                {
                    if (a == "PrvaStran")
                    {
                        EltaNix.Reports.PrintPrtDokPrvaStran x1 = new Reports.PrintPrtDokPrvaStran();

                        // Each report is bound to the same PrintPrtNivo data from the view model
                        // and handed to the dokPrint viewer before CreateDocument builds its
                        // pages.
                        x1.DataSource = ((PRT_ProViewModel)DataContext).PrintPrtNivo;
                        dokPrint.DocumentSource = x1;
                        x1.CreateDocument();
                    }
                    if (a == "Rekapitulacija")
                    {
                        EltaNix.Reports.PrintPrtDokRekapitulacija x2 = new Reports.PrintPrtDokRekapitulacija();

                        x2.DataSource = ((PRT_ProViewModel)DataContext).PrintPrtNivo;
                        dokPrint.DocumentSource = x2;
                        x2.CreateDocument();
                    }
                    if (a == "Podrobno")
                    {
                        EltaNix.Reports.PrintPrtNivoDetail x3 = new Reports.PrintPrtNivoDetail();
                        x3.DataSource = ((PRT_ProViewModel)DataContext).PrintPrtNivo;
                        dokPrint.DocumentSource = x3;
                        x3.CreateDocument();
                    }

                    // With a confirmed print, the preview state is entered even if the name
                    // matched none of the three reports, and dokPrint keeps its previous document.
                    // Making grdPrint visible before the toggle is what selects the print branch,
                    // and _Tiskam makes the later exit return to the level view.
                    grdPrint.Visibility = Visibility.Visible;
                    _Tiskam = true;
                    ToggleVisibility();
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PRT_ProView_NatisniReport_Click_Error");
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Closes the preview. _Tiskam is still true when ToggleVisibility runs, which sends the
        /// view back to the level view; it is set to false only afterwards.
        /// </summary>
        private void btnNazajPrint_Click(object sender, RoutedEventArgs e)
        {
            grdPrint.Visibility = Visibility.Collapsed;
            ToggleVisibility();
            _Tiskam = false;
        }

        /// <summary>
        /// Keeps two columns in step: a new value typed into CenaPonBrezPopLas is also written into
        /// the CenaPonBrezPop column of the same focused row in grdNivoDet2.
        /// </summary>
        private void vgrdNivoDet2_CellValueChanged(object sender, DevExpress.Xpf.Grid.CellValueChangedEventArgs e)
        {
            try
            {
                if (e.Column.FieldName == "CenaPonBrezPopLas")
                {
                    grdNivoDet2.SetFocusedRowCellValue(grdNivoDet2.Columns["CenaPonBrezPop"], e.Value);
                }
            }
            catch (Exception ex) { nlog.Error(ex, "PRT_ProView_vgrdNivoDet2_CellValueChanged_Error"); }
        }

        private void vgrdNivoDet1_MouseMove(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Opens the level description dialog through the view model. Setting Handled stops the
        /// hyperlink editor from also treating the click as navigation.
        /// </summary>
        private void PART_Editor_RequestNavigation(object sender, HyperlinkEditRequestNavigationEventArgs e)
        {
            ((PRT_ProViewModel)DataContext).DialogNivoOpisiShow();
            e.Handled = true;
        }

        /// <summary>
        /// Same dialog for a standard WPF Hyperlink; marking the event handled stops it from
        /// routing further.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            ((PRT_ProViewModel)DataContext).DialogNivoOpisiShow();
            e.Handled = true;
        }

        /// <summary>
        /// This hyperlink opens the level view for the current project through NaloziPrtNivo.
        /// </summary>
        private void Hyperlink_RequestNavigate_1(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            NaloziPrtNivo();
        }

        /// <summary>
        /// Tells the view model that the control has left the visual tree, so it can do its own
        /// cleanup.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ((PRT_ProViewModel)DataContext).UnloadUserControl();
        }

        /// <summary>
        /// Decides whether a row of the document property grid can be edited. Cancel is true by
        /// default, so every path except the three listed is read-only. Those three open only when
        /// the focused gridDok row's flag is true and the view model is not read-only.
        /// </summary>
        private void PropertyGridControlPrtDok_ShowingEditor(object sender, ShowingPropertyGridEditorEventArgs e)
        {
            // Because this starts as true and Cancel is set after the catch, a failure while
            // reading the flag leaves the editor blocked; the grid ShowingEditor handlers above do
            // the opposite.
            Boolean zaveri = true;
            try
            {
                switch (e.Row.Path)
                {
                    case ("PopProcLas"):
                        if (Convert.ToBoolean(gridDok.GetFocusedRowCellValue("DokPopProcLasEdit").ToString()) && !((PRT_ProViewModel)DataContext).isReadonly)
                        {
                            zaveri = false;
                            break;
                        }
                        zaveri = true;
                        break;

                    case ("DdvProcLas"):
                        if (Convert.ToBoolean(gridDok.GetFocusedRowCellValue("DokDDVProcEdit").ToString()) && !((PRT_ProViewModel)DataContext).isReadonly)
                        {
                            zaveri = false;
                            break;
                        }
                        zaveri = true;
                        break;

                    case ("Pon_Opmb_Pon"):
                        if (Convert.ToBoolean(gridDok.GetFocusedRowCellValue("DokOpmbEditEdit").ToString()) && !((PRT_ProViewModel)DataContext).isReadonly)
                        {
                            zaveri = false;
                            break;
                        }
                        zaveri = true;
                        break;
                }
            }
            catch (Exception ex) { nlog.Error(ex, "PRT_ProView_PropertyGridControlPrtDok_ShowingEditor_Error"); }
            e.Cancel = zaveri;
        }

        /// <summary>
        /// Copies a value changed in the property grid into the same column of gridDok's focused
        /// row, so that the grid, and whatever it is bound to, holds the edit.
        /// </summary>
        private void PropertyGridControlPrtDok_CellValueChanged(object sender, DevExpress.Xpf.PropertyGrid.CellValueChangedEventArgs args)
        {
            try
            {
                if (args.Row.Path == "PopProcLas")
                {
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["PopProcLas"], args.NewValue);
                }
                if (args.Row.Path == "DdvProcLas")
                {
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["DdvProcLas"], args.NewValue);
                }
                if (args.Row.Path == "Pon_Opmb_Pon")
                {
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["Pon_Opmb_Pon"], args.NewValue);
                }
            }
            catch (Exception ex) { nlog.Error(ex, "PRT_ProView_PropertyGridControlPrtDok_CellValueChanged_Error"); }
        }

        /// <summary>
        /// Property grid version of the percentage check: PopProcLas and DdvProcLas must lie
        /// between 0 and 100 inclusive. Each field gets its own resource message; a null value is
        /// not checked.
        /// </summary>
        private void PropertyGridControlPrtDok_ValidateCell(object sender, ValidateCellEventArgs args)
        {
            Int32 _MaxVred = 100;
            try
            {
                if (args.Row.Path == "PopProcLas" || args.Row.Path == "DdvProcLas")
                {
                    if (args.NewValue != null)
                    {
                        decimal Val = Convert.ToDecimal(args.NewValue.ToString());
                        if (Val > _MaxVred || Val < 0)
                        {
                            args.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning;
                            if (args.Row.Path == "PopProcLas")
                                args.ErrorContent = Properties.Resources.errPopProcLasVrednost.ToString();
                            else args.ErrorContent = Properties.Resources.errDDVProcLas.ToString();
                            args.IsValid = false;
                        }
                    }
                }
            }
            catch (Exception ex) { nlog.Error(ex, "PRT_ProView_PropertyGridControlPrtDok_ValidateCell_Error"); }
        }

        /// <summary>
        /// The project property grid never opens an editor, so it is always read-only.
        /// </summary>
        private void PropertyGridControlPrtPro_ShowingEditor(object sender, ShowingPropertyGridEditorEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Double-clicking an expand button or the indicator header toggles the whole tree at once.
        /// The first root node's state decides the direction: if it is expanded, all nodes
        /// collapse; otherwise all expand. An empty tree throws on Nodes[0], and the error is
        /// logged.
        /// </summary>
        private void treeListViewPrtNivo_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                bool isOverExpandButton = IsExpandButton(e.OriginalSource as DependencyObject);
                if (isOverExpandButton)
                {
                    if (this.treeListViewPrtNivo.Nodes[0].IsExpanded)
                    {
                        this.treeListViewPrtNivo.CollapseAllNodes();
                    }
                    else
                    {
                        this.treeListViewPrtNivo.ExpandAllNodes();
                    }
                }
            }
            catch (Exception ex) { nlog.Error(ex, "PRT_ProView_treeListViewPrtNivo_PreviewMouseDoubleClick_Error"); }
        }

        /// <summary>
        /// Walks up from the clicked element through LayoutHelper.GetParent. It stops with false
        /// once an element carries a row handle or is the TreeListView itself, and it returns true
        /// on an expand button or an indicator column header. Reaching the top with no match also
        /// returns false.
        /// </summary>
        protected internal bool IsExpandButton(DependencyObject obj)
        {
            try
            {
                while (obj != null && DataViewBase.GetRowHandle(obj) == null)
                {
                    if (obj is TreeListView)
                    {
                        return false;
                    }
                    if (obj is TreeListNodeExpandButton)
                    {
                        return true;
                    }
                    if (obj is IndicatorColumnHeader)
                    {
                        return true;
                    }
                    obj = DevExpress.Xpf.Core.Native.LayoutHelper.GetParent(obj, false);

                }
                return false;
            }
            catch (Exception ex) { nlog.Error(ex, "PRT_ProView_IsExpandButton_Error"); return false; }
        }

        /// <summary>
        /// A double-click on a row toggles that row. Whether it expands or collapses depends on the
        /// focused node's current state, while the row handle comes from the hit info of the click.
        /// </summary>
        private void treeListViewPrtNivo_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            try
            {
                if (!treeListViewPrtNivo.FocusedNode.IsExpanded)
                {
                    (sender as TreeListView).ExpandNode(e.HitInfo.RowHandle);
                }
                else
                {
                    (sender as TreeListView).CollapseNode(e.HitInfo.RowHandle);
                }
            }
            catch (Exception ex) { nlog.Error(ex, "PRT_ProView_treeListViewPrtNivo_RowDoubleClick_Error"); }
        }

        /// <summary>
        /// The document tree's property grid never opens editors.
        /// </summary>
        private void TreeViewDok_ShowingEditor(object sender, ShowingPropertyGridEditorEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// The level property grid never opens editors.
        /// </summary>
        private void TreeViewNivo1_ShowingEditor(object sender, ShowingPropertyGridEditorEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Opens a report designer prefilled with the layout of the project grid view.
        /// </summary>
        private void gridViewProjPreview_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowDesigner(gridViewProj);
        }

        /// <summary>
        /// Exports go through the view model, which receives the grid view and a format string;
        /// "xls" and "pdf" are the only formats passed in this view.
        /// </summary>
        private void gridViewProjExportXLS_ItemClick(object sender, ItemClickEventArgs e)
        {
            ((PRT_ProViewModel)DataContext).KreirajDokumentIzGrida(gridViewProj, "xls");
        }

        private void gridViewProjExportPDF_ItemClick(object sender, ItemClickEventArgs e)
        {
            ((PRT_ProViewModel)DataContext).KreirajDokumentIzGrida(gridViewProj, "pdf");
        }

        private void gridViewProjGridPreview_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Shows the grid's built-in print preview, owned by this control.
            gridViewProj.ShowPrintPreview(this);
        }

        private void gridViewDokGridPreview_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Print preview of the document grid view; failures are logged rather than shown.
                view.ShowPrintPreview(this);

            }
            catch (Exception ex)
            { nlog.Error(ex, "PRT_ProView_gridViewDokGridPreview_ItemClick_Error"); }
        }

        /// <summary>
        /// The document grid uses the same view-model export call, with "xls" or "pdf".
        /// </summary>
        private void gridViewDokExportXLS_ItemClick(object sender, ItemClickEventArgs e)
        {
            ((PRT_ProViewModel)DataContext).KreirajDokumentIzGrida(view, "xls");
        }

        private void gridViewDokExportPDF_ItemClick(object sender, ItemClickEventArgs e)
        {
            ((PRT_ProViewModel)DataContext).KreirajDokumentIzGrida(view, "pdf");
        }

        private void gridViewDokPreview_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Designer for the document grid view, built the same way as for the project grid.
            ShowDesigner(view);
        }

        private void treeListViewPrtNivoGridPreview_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Print preview of the level tree view.
                treeListViewPrtNivo.ShowPrintPreview(this);

            }
            catch (Exception ex)
            { nlog.Error(ex, "PRT_ProView_treeListViewPrtNivoGridPreview_ItemClick_Error"); }
        }

        /// <summary>
        /// The tree uses a separate view-model method, KreirajDokumentIzTreeView, but the same
        /// format strings.
        /// </summary>
        private void treeListViewPrtNivoExportXLS_ItemClick(object sender, ItemClickEventArgs e)
        {
            ((PRT_ProViewModel)DataContext).KreirajDokumentIzTreeView(treeListViewPrtNivo, "xls");
        }

        private void treeListViewPrtNivoExportPDF_ItemClick(object sender, ItemClickEventArgs e)
        {
            ((PRT_ProViewModel)DataContext).KreirajDokumentIzTreeView(treeListViewPrtNivo, "pdf");
        }

        private void vgrdNivoDet1GridPreview_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The two detail grids each have the same set of actions: print preview, xls/pdf
                // export through the view model, and designer.
                vgrdNivoDet1.ShowPrintPreview(this);

            }
            catch (Exception ex)
            { nlog.Error(ex, "PRT_ProView_vgrdNivoDet1GridPreview_ItemClick_Error"); }
        }

        private void vgrdNivoDet1ExportXLS_ItemClick(object sender, ItemClickEventArgs e)
        {
            ((PRT_ProViewModel)DataContext).KreirajDokumentIzGrida(vgrdNivoDet1, "xls");
        }

        private void vgrdNivoDet1ExportPDF_ItemClick(object sender, ItemClickEventArgs e)
        {
            ((PRT_ProViewModel)DataContext).KreirajDokumentIzGrida(vgrdNivoDet1, "pdf");
        }

        private void vgrdNivoDet1Preview_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowDesigner(vgrdNivoDet1);
        }

        private void vgrdNivoDet2GridPreview_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                vgrdNivoDet2.ShowPrintPreview(this);

            }
            catch (Exception ex)
            { nlog.Error(ex, "PRT_ProView_vgrdNivoDet2GridPreview_ItemClick_Error"); }
        }

        private void vgrdNivoDet2ExportXLS_ItemClick(object sender, ItemClickEventArgs e)
        {
            ((PRT_ProViewModel)DataContext).KreirajDokumentIzGrida(vgrdNivoDet2, "xls");
        }

        private void vgrdNivoDet2ExportPDF_ItemClick(object sender, ItemClickEventArgs e)
        {
            ((PRT_ProViewModel)DataContext).KreirajDokumentIzGrida(vgrdNivoDet2, "pdf");
        }

        private void vgrdNivoDet2Preview_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowDesigner(vgrdNivoDet2);
        }

        /// <summary>
        /// Builds an XtraReport from a grid view's columns and rows with
        /// ReportGenerationExtensions.Generate and shows it in a new report designer window. The
        /// document is opened only once the designer raises Loaded. The factory, cast to
        /// FrameworkElement, is passed to ShowWindow.
        /// </summary>
        public static void ShowDesigner(IGridViewFactory<ColumnWrapper, RowBaseWrapper> factory)
        {
            try
            {
                XtraReport report = new XtraReport();
                ReportGenerationExtensions<ColumnWrapper, RowBaseWrapper>.Generate(report, factory);
                DevExpress.Xpf.Reports.UserDesigner.ReportDesigner designer =
                    new DevExpress.Xpf.Reports.UserDesigner.ReportDesigner();
                designer.Loaded += (s, e) => {
                    designer.OpenDocument(report);
                };
                // A factory that is not a FrameworkElement turns into null here, and that null is
                // what ShowWindow receives.
                designer.ShowWindow(factory as FrameworkElement);
            }
            catch (Exception ex)
            { nlog.Error(ex, "PRT_ProView_ShowDesigner_Error"); }
        }

        /// <summary>
        /// Fills the project logo editor from the focused project row when it loads. The Logo text
        /// is turned into a bitmap by DataAccess.PretvoriStringVBitMapImage; a null or empty logo
        /// leaves the editor unchanged.
        /// </summary>
        private void Image_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                ImageEdit im = sender as ImageEdit;
                if (grid.CurrentItem != null && ((Prt_Pro)grid.CurrentItem).Logo != null)
                {
                    // The null check uses the current item's property, but the value is read again
                    // from the focused row's Logo cell.
                    String Logo = grid.GetFocusedRowCellValue("Logo").ToString();
                    if (!String.IsNullOrEmpty(Logo))
                    {
                        im.EditValue = DataAccess.PretvoriStringVBitMapImage(Logo);
                    }
                }
            }
            catch (Exception ex) { nlog.Error(ex, "PRT_ProView_Image_Loaded_Error"); }
        }

        /// <summary>
        /// An empty BeginInit/EndInit pair on a property grid is the pattern this view uses
        /// whenever the row that grid shows has changed; here it is for the project grid.
        /// </summary>
        private void grid_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            pgcPrtPRo.BeginInit();
            pgcPrtPRo.EndInit();
        }

        /// <summary>
        /// Document version of the logo loader: it reads Logo directly from gridDok's current
        /// Prt_Dok item.
        /// </summary>
        private void ImageEdit_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                ImageEdit im = sender as ImageEdit;
                if (gridDok.CurrentItem != null && ((Prt_Dok)gridDok.CurrentItem).Logo != null)
                {
                    String Logo = ((Prt_Dok)gridDok.CurrentItem).Logo;
                    if (!String.IsNullOrEmpty(Logo))
                    {
                        im.EditValue = DataAccess.PretvoriStringVBitMapImage(Logo);
                    }
                }
            }
            catch (Exception ex) { nlog.Error(ex, "PRT_ProView_ImageEdit_Loaded_Error"); }
        }

        /// <summary>
        /// Re-initializes the document property grid after the focused document changes.
        /// </summary>
        private void gridDok_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            pgcPrtDok.BeginInit();
            pgcPrtDok.EndInit();
        }

        private void SlikaProjekt_Loaded(object sender, RoutedEventArgs e)
        {
            // Marks the picture's Loaded event handled; the picture itself is set by NaloziPrtNivo
            // and ToggleVisibility.
            e.Handled = true;
        }

        /// <summary>
        /// The second detail property grid never opens editors.
        /// </summary>
        private void NivoDetTip2_ShowingEditor(object sender, ShowingPropertyGridEditorEventArgs e)
        {
            e.Cancel = true;
        }

        private void grdNivoDet2_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            // Re-initializes the property grid of the second detail grid after its focused row
            // changes.
            NivoDetTip2.BeginInit();
            NivoDetTip2.EndInit();
        }

        private void grdNivoDet1_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            // The same re-initialization for the first detail grid.
            NivoDetTip1.BeginInit();
            NivoDetTip1.EndInit();
        }

        /// <summary>
        /// Prepares each text editor when it loads: no border, null input allowed except for the
        /// price field, and the starting value from PreberiTxtLastnosti. Editors whose row flag is
        /// true also get the view model's edit colour as their background.
        /// </summary>
        private void TextEdit_Loaded_Nivo2(object sender, RoutedEventArgs e)
        {
            TextEdit te = sender as TextEdit;
            Boolean kol = false;

            te.ShowBorder = false;
            te.AllowNullInput = true;

            // The lookup is keyed by the editor's Name; a name it does not know returns an object
            // without values, so the editor gets no start value and no highlight.
            var txtLastn = PreberiTxtLastnosti(te);
            kol = txtLastn.editKolona;
            te.EditValue = txtLastn.EditValue;

            if (te.Name == "txtEditCenaPonBrezPopLas")
            {
                te.AllowNullInput = false;
            }

            if (kol)
            {

                // pEditBarva is a colour name resolved with System.Drawing.Color.FromName; an
                // unknown name yields zero for all ARGB parts, which makes the brush fully
                // transparent.
                System.Drawing.Color col = System.Drawing.Color.FromName(((PRT_ProViewModel)DataContext).pEditBarva);

                te.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(col.A, col.R, col.G, col.B));
            }
        }

        /// <summary>
        /// Checks each edit in a text editor. It reverts the value when the editor's lock toggle is
        /// checked or the row flag is false. Otherwise it writes the new value into the matching
        /// column of the matching grid, chosen by the editor's exact name.
        /// </summary>
        private void TextEdit_EditValueChanged_Nivo2(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                bool? t = false;
                bool kol = false;
                TextEdit te = sender as TextEdit;

                // The lock toggle is picked by a part of the name: "Tree" is tested before "Doku",
                // and any other name uses nGridNivoOdkleni. For example, txtEditOpomN1 falls to
                // nGridNivoOdkleni.
                if (te.Name.Contains("Tree"))
                { t = nGridOdkleni.IsChecked; }
                else if (te.Name.Contains("Doku"))
                { t = dGridOdkleni.IsChecked; }
                else
                { t = nGridNivoOdkleni.IsChecked; }

                String OldValue = null;
                var txtLastn = PreberiTxtLastnosti(te);
                OldValue = txtLastn.OldValue;
                kol = txtLastn.editKolona;
                // Only a checked toggle reverts the value; an unchecked or indeterminate (null)
                // toggle lets the edit through to the flag check.
                if (t == true)  // če je v stanju editiranja
                {
                    e.Handled = true;
                    // The reverted value is the focused row's cell as text, so the editor shows
                    // the grid's value again.
                    te.EditValue = OldValue;
                }
                else
                {
                    if (!kol)
                    {
                        e.Handled = true;
                        te.EditValue = OldValue;
                    }
                    else   // če se spreminja
                    {
                        // txtEditOpom writes an empty string when the new value is null, whereas
                        // every other editor writes null through to its column.
                        if (te.Name == "txtEditOpom")
                        { grdNivoDet2.SetFocusedRowCellValue(grdNivoDet2.Columns["Opom"], ((e.NewValue == null) ? "" : e.NewValue.ToString())); }

                        if (te.Name == "txtEditPopProcLas")
                        { grdNivoDet2.SetFocusedRowCellValue(grdNivoDet2.Columns["PopProcLas"], ((e.NewValue == null) ? null : e.NewValue.ToString())); }

                        if (te.Name == "txtEditDDVProcLas")
                        { grdNivoDet2.SetFocusedRowCellValue(grdNivoDet2.Columns["DdvProcLas"], ((e.NewValue == null) ? null : e.NewValue.ToString())); }

                        if (te.Name == "txtEditCenaPonBrezPopLas")
                        { grdNivoDet2.SetFocusedRowCellValue(grdNivoDet2.Columns["CenaPonBrezPopLas"], ((e.NewValue == null) ? null : e.NewValue.ToString())); }

                        // Names ending in N1 write to grdNivoDet1, names ending in Tree to
                        // grdTreeView, and names ending in Doku to gridDok; the four unsuffixed
                        // names write to grdNivoDet2. A name matching none of these is ignored.
                        // For example, "15" typed into txtEditPopProcLasDoku, with dGridOdkleni
                        // unchecked and DokPopProcLasEdit true, sets gridDok's PopProcLas to "15".
                        if (te.Name == "txtEditDdvProcLasN1") //N1
                        { grdNivoDet1.SetFocusedRowCellValue(grdNivoDet1.Columns["DdvProcLas"], ((e.NewValue == null) ? null : e.NewValue.ToString())); }

                        if (te.Name == "txtEditPopProcLasN1")   //N1
                        { grdNivoDet1.SetFocusedRowCellValue(grdNivoDet1.Columns["PopProcLas"], ((e.NewValue == null) ? null : e.NewValue.ToString())); }

                        if (te.Name == "txtEditOpomN1")    //N1
                        { grdNivoDet1.SetFocusedRowCellValue(grdNivoDet1.Columns["Opom"], ((e.NewValue == null) ? null : e.NewValue.ToString())); }

                        if (te.Name == "txtEditDdvProcLasTree")    //  tree view 
                        { grdTreeView.SetFocusedRowCellValue(grdTreeView.Columns["DdvProcLas"], ((e.NewValue == null) ? null : e.NewValue.ToString())); }

                        if (te.Name == "txtEditPopProcLasTree")    //  tree view  
                        { grdTreeView.SetFocusedRowCellValue(grdTreeView.Columns["PopProcLas"], ((e.NewValue == null) ? null : e.NewValue.ToString())); }

                        if (te.Name == "txtEditOpomTree")   // tree view  
                        { grdTreeView.SetFocusedRowCellValue(grdTreeView.Columns["Opom"], ((e.NewValue == null) ? null : e.NewValue.ToString())); }

                        if (te.Name == "txtEditPon_Opmb_PonTree")   // tree view  
                        { grdTreeView.SetFocusedRowCellValue(grdTreeView.Columns["Pon_Opmb_Pon"], ((e.NewValue == null) ? null : e.NewValue.ToString())); }

                        if (te.Name == "txtEditPon_Opmb_PonDoku")
                        { gridDok.SetFocusedRowCellValue(gridDok.Columns["Pon_Opmb_Pon"], ((e.NewValue == null) ? null : e.NewValue.ToString())); }

                        if (te.Name == "txtEditDdvProcLasDoku")
                        { gridDok.SetFocusedRowCellValue(gridDok.Columns["DdvProcLas"], ((e.NewValue == null) ? null : e.NewValue.ToString())); }

                        if (te.Name == "txtEditPopProcLasDoku")
                        { gridDok.SetFocusedRowCellValue(gridDok.Columns["PopProcLas"], ((e.NewValue == null) ? null : e.NewValue.ToString())); }

                    }
                }
            }
            catch (Exception ex) { nlog.Error(ex, "PRT_ProView_TextEdit_EditValueChanged_Nivo2_Error"); }
        }

        /// <summary>
        /// Blocks key input for the editor unless the row flag is true and the lock toggle is
        /// exactly false. An indeterminate toggle therefore blocks typing here, although the
        /// value-changed handler would accept an edit in that state.
        /// </summary>
        private void TextEdit_KeyDown_Nivo2(object sender, KeyEventArgs e)
        {
            try
            {
                Boolean zaveri = true;
                Boolean kol = false;
                bool? t = false;
                TextEdit te = sender as TextEdit;

                if (te.Name.Contains("Tree"))
                { t = nGridOdkleni.IsChecked; }
                else if (te.Name.Contains("Doku"))
                { t = dGridOdkleni.IsChecked; }
                else
                { t = nGridNivoOdkleni.IsChecked; }

                var txtLastn = PreberiTxtLastnosti(te);
                kol = txtLastn.editKolona;
                if (!kol)
                {
                    zaveri = true;
                }
                else
                {
                    if (t == false)
                    {
                        zaveri = false;
                    }
                }
                // If anything above throws, this line is skipped, Handled stays false and the key
                // reaches the editor.
                e.Handled = zaveri;
            }
            catch (Exception ex) { nlog.Error(ex, "PRT_ProView_TextEdit_KeyDown_Nivo2_Error"); }
        }

        /// <summary>
        /// Maps an editor's Name to three values: OldValue, the focused row's cell as text from the
        /// grid the name belongs to; editKolona, that row's boolean edit flag; and EditValue, the
        /// same field from the first item of the view model's selection list for that grid.
        /// </summary>
        private txtEditLastnosti PreberiTxtLastnosti(TextEdit t)
        {
            // Returned even on failure: any fields set before an exception, such as OldValue when
            // the flag cell is missing or the selection list is empty, stay filled and the rest
            // keep the values the new object starts with.
            txtEditLastnosti txtLastn = new txtEditLastnosti();
            try
            {
                switch (t.Name)
                {
                    case ("txtEditOpom"):
                        // A null cell gives a null OldValue instead of throwing. The flag cell,
                        // however, is converted without a null check, so a missing flag ends in
                        // the catch.
                        txtLastn.OldValue = grdNivoDet2.GetFocusedRowCellValue("Opom") == null ? null : grdNivoDet2.GetFocusedRowCellValue("Opom").ToString();
                        txtLastn.editKolona = Convert.ToBoolean(grdNivoDet2.GetFocusedRowCellValue("OpomEdit").ToString());
                        // The edit value comes from the first selected detail row of the view
                        // model, not from the focused grid row.
                        txtLastn.EditValue = ((PRT_ProViewModel)DataContext).SelectedPrtNivoDet[0].Opom;
                        break;

                    case ("txtEditPopProcLas"):
                        txtLastn.OldValue = grdNivoDet2.GetFocusedRowCellValue("PopProcLas") == null ? null : grdNivoDet2.GetFocusedRowCellValue("PopProcLas").ToString();
                        txtLastn.editKolona = Convert.ToBoolean(grdNivoDet2.GetFocusedRowCellValue("PopProcLasEdit").ToString());
                        txtLastn.EditValue = ((PRT_ProViewModel)DataContext).SelectedPrtNivoDet[0].PopProcLas;
                        break;

                    case ("txtEditDDVProcLas"):
                        txtLastn.OldValue = grdNivoDet2.GetFocusedRowCellValue("DDVProcLas") == null ? null : grdNivoDet2.GetFocusedRowCellValue("DDVProcLas").ToString();
                        txtLastn.editKolona = Convert.ToBoolean(grdNivoDet2.GetFocusedRowCellValue("DDVProcLasEdit").ToString());
                        txtLastn.EditValue = ((PRT_ProViewModel)DataContext).SelectedPrtNivoDet[0].DdvProcLas;
                        break;

                    case ("txtEditCenaPonBrezPopLas"):
                        txtLastn.OldValue = grdNivoDet2.GetFocusedRowCellValue("CenaPonBrezPopLas") == null ? null : grdNivoDet2.GetFocusedRowCellValue("CenaPonBrezPopLas").ToString();
                        txtLastn.editKolona = Convert.ToBoolean(grdNivoDet2.GetFocusedRowCellValue("CenaPonBrezPopLasEdit").ToString());
                        txtLastn.EditValue = ((PRT_ProViewModel)DataContext).SelectedPrtNivoDet[0].CenaPonBrezPopLas;
                        break;

                    // The N1 cases read grdNivoDet1 but take their edit value from the same
                    // SelectedPrtNivoDet list as the grdNivoDet2 cases.
                    case ("txtEditDdvProcLasN1"):   //N1
                        txtLastn.OldValue = grdNivoDet1.GetFocusedRowCellValue("DDVProcLas") == null ? null : grdNivoDet1.GetFocusedRowCellValue("DDVProcLas").ToString();
                        txtLastn.editKolona = Convert.ToBoolean(grdNivoDet1.GetFocusedRowCellValue("DDVProcLasEdit").ToString());
                        txtLastn.EditValue = ((PRT_ProViewModel)DataContext).SelectedPrtNivoDet[0].DdvProcLas;
                        break;

                    case ("txtEditPopProcLasN1"):   //N1
                        txtLastn.OldValue = grdNivoDet1.GetFocusedRowCellValue("PopProcLas") == null ? null : grdNivoDet1.GetFocusedRowCellValue("PopProcLas").ToString();
                        txtLastn.editKolona = Convert.ToBoolean(grdNivoDet1.GetFocusedRowCellValue("PopProcLasEdit").ToString());
                        txtLastn.EditValue = ((PRT_ProViewModel)DataContext).SelectedPrtNivoDet[0].PopProcLas;
                        break;

                    case ("txtEditOpomN1"):    //N1
                        txtLastn.OldValue = grdNivoDet1.GetFocusedRowCellValue("Opom") == null ? null : grdNivoDet1.GetFocusedRowCellValue("Opom").ToString();
                        txtLastn.editKolona = Convert.ToBoolean(grdNivoDet1.GetFocusedRowCellValue("OpomEdit").ToString());
                        txtLastn.EditValue = ((PRT_ProViewModel)DataContext).SelectedPrtNivoDet[0].Opom;
                        break;

                    // Tree cases read grdTreeView and take their value from the first item of
                    // SelectedPrtNivo.
                    case ("txtEditDdvProcLasTree"):  //tree view 

                        txtLastn.OldValue = grdTreeView.GetFocusedRowCellValue("DDVProcLas") == null ? null : grdTreeView.GetFocusedRowCellValue("DDVProcLas").ToString();
                        txtLastn.editKolona = Convert.ToBoolean(grdTreeView.GetFocusedRowCellValue("DDVProcLasEdit").ToString());
                        txtLastn.EditValue = ((PRT_ProViewModel)DataContext).SelectedPrtNivo[0].DdvProcLas;
                        break;

                    case ("txtEditPopProcLasTree"):  //tree view 
                        txtLastn.OldValue = grdTreeView.GetFocusedRowCellValue("PopProcLas") == null ? null : grdTreeView.GetFocusedRowCellValue("PopProcLas").ToString();
                        txtLastn.editKolona = Convert.ToBoolean(grdTreeView.GetFocusedRowCellValue("PopProcLasEdit").ToString());
                        txtLastn.EditValue = ((PRT_ProViewModel)DataContext).SelectedPrtNivo[0].PopProcLas;
                        break;

                    case ("txtEditOpomTree"):   //tree view 
                        txtLastn.OldValue = grdTreeView.GetFocusedRowCellValue("Opom") == null ? null : grdTreeView.GetFocusedRowCellValue("Opom").ToString();
                        txtLastn.editKolona = Convert.ToBoolean(grdTreeView.GetFocusedRowCellValue("OpomEdit").ToString());
                        txtLastn.EditValue = ((PRT_ProViewModel)DataContext).SelectedPrtNivo[0].Opom;
                        break;

                    case ("txtEditPon_Opmb_PonTree"):  //tree view 
                        txtLastn.OldValue = grdTreeView.GetFocusedRowCellValue("Pon_Opmb_Pon") == null ? null : grdTreeView.GetFocusedRowCellValue("Pon_Opmb_Pon").ToString();
                        // This case takes its flag from the OpomEdit column, the same flag as
                        // txtEditOpomTree.
                        txtLastn.editKolona = Convert.ToBoolean(grdTreeView.GetFocusedRowCellValue("OpomEdit").ToString());
                        txtLastn.EditValue = ((PRT_ProViewModel)DataContext).SelectedPrtNivo[0].Pon_Opmb_Pon;
                        break;

                    // Doku cases read gridDok, use the Dok-prefixed flag columns, and take values
                    // from the first item of SelectedItemsDok.
                    case ("txtEditPon_Opmb_PonDoku"):
                        txtLastn.OldValue = gridDok.GetFocusedRowCellValue("Pon_Opmb_Pon") == null ? null : gridDok.GetFocusedRowCellValue("Pon_Opmb_Pon").ToString();
                        txtLastn.editKolona = Convert.ToBoolean(gridDok.GetFocusedRowCellValue("DokOpmbEditEdit").ToString());
                        txtLastn.EditValue = ((PRT_ProViewModel)DataContext).SelectedItemsDok[0].Pon_Opmb_Pon;
                        break;

                    case ("txtEditDdvProcLasDoku"):
                        txtLastn.OldValue = gridDok.GetFocusedRowCellValue("DDVProcLas") == null ? null : gridDok.GetFocusedRowCellValue("DDVProcLas").ToString();
                        txtLastn.editKolona = Convert.ToBoolean(gridDok.GetFocusedRowCellValue("DokDDVProcEdit").ToString());
                        txtLastn.EditValue = ((PRT_ProViewModel)DataContext).SelectedItemsDok[0].DdvProcLas;
                        break;

                    case ("txtEditPopProcLasDoku"):
                        txtLastn.OldValue = gridDok.GetFocusedRowCellValue("PopProcLas") == null ? null : gridDok.GetFocusedRowCellValue("PopProcLas").ToString();
                        txtLastn.editKolona = Convert.ToBoolean(gridDok.GetFocusedRowCellValue("DokPopProcLasEdit").ToString());
                        txtLastn.EditValue = ((PRT_ProViewModel)DataContext).SelectedItemsDok[0].PopProcLas;
                        break;
                }
            }
            catch (Exception ex) { nlog.Error(ex, "PRT_ProView_PreberiTxtLastnosti_Error"); }
            return txtLastn;
        }

        /// <summary>
        /// Range check for the text editors: names containing POPPROCLAS or DDVPROCLAS, compared in
        /// upper case, must hold a number from 0 to 100 inclusive. A null value or text that is not
        /// a decimal passes this check. For example, "101" gives a warning and "abc" is accepted
        /// here.
        /// </summary>
        private void txtEdit_Validate(object sender, ValidationEventArgs e)
        {
            Int32 _MaxVred = 100;
            TextEdit te = sender as TextEdit;

            if (te.Name.ToUpper().Contains("POPPROCLAS") || te.Name.ToUpper().Contains("DDVPROCLAS"))
            {
                decimal val;
                bool isNum = false;
                if (e.Value != null)
                {
                    // TryParse uses the current culture, so the decimal separator the user types
                    // must match that culture for the range check to run.
                    isNum = decimal.TryParse(e.Value.ToString(), out val);
                }
                if (e.Value != null)
                {
                    if (isNum)
                    {
                        decimal Val = Convert.ToDecimal(e.Value.ToString());
                        if (Val > _MaxVred || Val < 0)
                        {
                            e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning;
                            // PopProcLas editors get their own message; every other editor
                            // reaching this point gets the DDV message.
                            if (te.Name.ToUpper().Contains("POPPROCLAS"))
                                e.ErrorContent = Properties.Resources.errPopProcLasVrednost.ToString();
                            else e.ErrorContent = Properties.Resources.errDDVProcLas.ToString();
                            e.IsValid = false;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// While the editor's lock toggle is checked, Delete, Return and Backspace are swallowed
        /// before the editor receives them; other keys are left to TextEdit_KeyDown_Nivo2.
        /// </summary>
        private void TextEdit_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            TextEdit te = sender as TextEdit;
            bool? t = false;

            // Same name-based choice of toggle as in the other text editor handlers.
            if (te.Name.Contains("Tree"))
            { t = nGridOdkleni.IsChecked; }
            else if (te.Name.Contains("Doku"))
            { t = dGridOdkleni.IsChecked; }
            else
            { t = nGridNivoOdkleni.IsChecked; }

            if (t == true)
            {
                if (e.Key == Key.Delete || e.Key == Key.Return || e.Key == Key.Back)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// A new tree selection re-initializes both level property grids, NivoTip1 and NivoTip2.
        /// </summary>
        private void grdTreeView_SelectedItemChanged(object sender, DevExpress.Xpf.Grid.SelectedItemChangedEventArgs e)
        {
            NivoTip1.BeginInit();
            NivoTip1.EndInit();
            NivoTip2.BeginInit();
            NivoTip2.EndInit();
        }

        /// <summary>
        /// A new document selection re-initializes the document property grid.
        /// </summary>
        private void gridDok_SelectedItemChanged(object sender, DevExpress.Xpf.Grid.SelectedItemChangedEventArgs e)
        {
            pgcPrtDok.BeginInit();
            pgcPrtDok.EndInit();
        }

        /// <summary>
        /// When the user leaves an editable document column while the document lock is unchecked,
        /// the property grid is re-initialized so it shows the value just written. Leaving any
        /// other column does nothing.
        /// </summary>
        private void gridDok_CurrentColumnChanged(object sender, CurrentColumnChangedEventArgs e)
        {
            bool? t = dGridOdkleni.IsChecked;
            if (t == false && pgcPrtDok != null)
            {
                if (e.OldColumn.FieldName.Contains("PopProcLas") || e.OldColumn.FieldName.Contains("DdvProcLas") || e.OldColumn.FieldName.Contains("Pon_Opmb_Pon"))
                {
                    pgcPrtDok.BeginInit();
                    pgcPrtDok.EndInit();
                }
            }
        }

        /// <summary>
        /// Tree version of the column-change refresh. NivoTip1 reacts to leaving PopProcLas,
        /// DdvProcLas or Pon_Opmb_Pon, and NivoTip2 reacts to PopProcLas, DdvProcLas or Opom; both
        /// are guarded by null checks on the NivoDetTip controls.
        /// </summary>
        private void grdTreeView_CurrentColumnChanged(object sender, CurrentColumnChangedEventArgs e)
        {
            bool? t = nGridOdkleni.IsChecked;
            if (t == false)
            {
                if (NivoDetTip1 != null)
                {
                    if (e.OldColumn.FieldName.Contains("PopProcLas") || e.OldColumn.FieldName.Contains("DdvProcLas") || e.OldColumn.FieldName.Contains("Pon_Opmb_Pon"))
                    {
                        NivoTip1.BeginInit();
                        NivoTip1.EndInit();
                    }
                }
                if (NivoDetTip2 != null)
                {
                    if (e.OldColumn.FieldName.Contains("PopProcLas") || e.OldColumn.FieldName.Contains("DdvProcLas") || e.OldColumn.FieldName.Contains("Opom"))
                    {
                        NivoTip2.BeginInit();
                        NivoTip2.EndInit();
                    }
                }
            }
        }

        /// <summary>
        /// First detail grid: the refresh runs only for the three columns it can edit, and only
        /// while nGridNivoOdkleni is unchecked.
        /// </summary>
        private void grdNivoDet1_CurrentColumnChanged(object sender, CurrentColumnChangedEventArgs e)
        {
            bool? t = nGridNivoOdkleni.IsChecked;
            if (t == false && NivoDetTip1 != null)
            {
                if (e.OldColumn.FieldName.Contains("PopProcLas") || e.OldColumn.FieldName.Contains("DdvProcLas") || e.OldColumn.FieldName.Contains("Opom"))
                {
                    NivoDetTip1.BeginInit();
                    NivoDetTip1.EndInit();
                }
            }
        }

        /// <summary>
        /// Second detail grid: the same rule, with CenaPonBrezPopLas added to the list, because it
        /// is the only grid where that price can be edited.
        /// </summary>
        private void grdNivoDet2_CurrentColumnChanged(object sender, CurrentColumnChangedEventArgs e)
        {
            bool? t = nGridNivoOdkleni.IsChecked;
            if (t == false && NivoDetTip2 != null)
            {
                if (e.OldColumn.FieldName.Contains("PopProcLas") || e.OldColumn.FieldName.Contains("DdvProcLas") || e.OldColumn.FieldName.Contains("Opom") || e.OldColumn.FieldName.Contains("CenaPonBrezPopLas"))
                {
                    NivoDetTip2.BeginInit();
                    NivoDetTip2.EndInit();
                }
            }
        }

        /// <summary>
        /// Resizes the rich-text editor after its content changes. The call is queued on the
        /// dispatcher at Render priority, so RichTextEditResizeClass.RTFHeight runs after the
        /// current change has been processed and not inside the event.
        /// </summary>
        private void reOrgOpis_ContentChanged(object sender, EventArgs e)
        {
            try
            {
                var editor = (DevExpress.Xpf.RichEdit.RichEditControl)sender;

                this.Dispatcher.BeginInvoke(
                    new Action(() => RichTextEditResizeClass.RTFHeight(editor)),
                    System.Windows.Threading.DispatcherPriority.Render);
            }
            catch (Exception ex) { nlog.Error(ex, "PRT_ProView_reOrgOpis_ContentChanged_Error"); }
        }

        /// <summary>
        /// Loads the HTML description OrgOpis of the first selected detail row into the rich-text
        /// editor. An empty selection throws, and the error is only logged, leaving the editor
        /// empty.
        /// </summary>
        private void reOrgOpis_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var re = (DevExpress.Xpf.RichEdit.RichEditControl)sender;
                re.HtmlText = ((PRT_ProViewModel)DataContext).SelectedPrtNivoDet[0].OrgOpis;
            }
            catch (Exception ex) { nlog.Error(ex, "PRT_ProView_reOrgOpis_Loaded_Error"); }
        }
    }
}
