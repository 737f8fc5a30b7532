/*
 * Drives a WPF editor for one situation document: a tree of levels, a detail grid shown as
 * grdNivoDet1 or grdNivoDet2, side property panels, a report preview and an XLS block layout.
 * Handlers cast DataContext to SituacijeDokumentViewModel, so it must be set before any event
 * fires. Focusing a tree row loads that level's detail rows and picks which grid shows them.
 * Quantity edits in grdNivoDet2 derive the linked columns from the previous situation, then pass
 * the row to the view model. Printing fills dokPrint, and ToggleVisibility swaps layouts using
 * grdPrint and _Tiskam.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm;
using DevExpress.Utils;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using DevExpress.Xpf.PropertyGrid;
using DevExpress.Xpf.Docking;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.NavBar;
using DevExpress.Xpf.Core;
using System.Windows.Navigation;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.RichEdit;
using EltaNix.DialogViews;
using EltaNix.Reports;
using static EltaNix.PonudbeReportClass;
using System.Windows.Media;
using System.IO;
using SQLite;
using DevExpress.Xpf.Printing;
using System.Data;
using DevExpress.Xpf.PropertyGrid.Internal;
using System.Windows.Documents;
using DevExpress.Xpf.PdfViewer;
using DevExpress.Xpf.Core.Serialization;
using System.Windows.Input;
using DevExpress.XtraRichEdit.API.Native;
using System.Windows.Threading;

namespace EltaNix.Views
{
    public partial class SituacijeDokumentView : UserControl
    {
        /// <summary>
        /// Set to true once a report has been built into dokPrint, and cleared by the back
        /// handlers. ToggleVisibility reads it in its data-layout branch: if it is still set there,
        /// grdPrint is collapsed again and the flag is reset before the docks are restored.
        /// </summary>
        private bool _Tiskam;
        /// <summary>
        /// True until NaloziPrtNivo has expanded the tree to its first level once.
        /// UserControl_Loaded sets it again, so each load expands the tree exactly once and later
        /// calls keep whatever the user has expanded or collapsed.
        /// </summary>
        private bool _ExpandTreeView = true;
        private int? _idDok;
        /// <summary>
        /// Guard read by TextEdit_EditValueChanged_Nivo2. TextEdit_Loaded_Nivo2 and
        /// ImageEdit_Loaded set it while they assign a value into an editor, and the change handler
        /// then returns at once. This keeps the act of loading a value from being written back into
        /// a grid row as if the user had typed it.
        /// </summary>
        bool LoadingPodatkov;
        /// <summary>
        /// Set to true only for the span of the BeginInit/EndInit refresh in the
        /// CurrentColumnChanged handlers, and false again right after.
        /// </summary>
        bool MenjavaKolon;
        /// <summary>
        /// Guard for the quantity branches of vgrdNivoDet2_CellValueChanged. While it is true those
        /// branches are skipped, so the columns the handler writes itself are not recomputed from
        /// one another if the grid reports those writes as changes. For example, writing KolObr
        /// from the KolIzv branch does not enter the KolObr branch.
        /// </summary>
        bool Vpisujem;
        bool SpremenilStatusSitKol;
        /// <summary>
        /// Filled by treeListViewXLSSklopNivo_StartRecordDrag with the _id and idTip of each
        /// dragged block row. treeListViewXLSSklopNivo_DragRecordOver reads its first entry to
        /// decide which drop positions are allowed, so a drag must start through that handler
        /// before any drag-over is judged.
        /// </summary>
        private List<Prt_PrtDokSklNivoDragDrop> SklopiDragDrop = new List<Prt_PrtDokSklNivoDragDrop>();
        private static readonly NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Registered with a default of 50, so XAML can bind a row height to it.
        /// comboVrstice_Loaded sets it to 51, and comboVrstice_EditValueChanged sets it to the
        /// chosen Vrstica's Visina.
        /// </summary>
        public static readonly DependencyProperty CustomHeightProperty = DependencyProperty.Register("CustomHeight", typeof(double),
                                                    typeof(SituacijeDokumentView), new UIPropertyMetadata((double)50));
        public double CustomHeight
        {
            get { return (double)GetValue(CustomHeightProperty); }
            set { SetValue(CustomHeightProperty, value); }
        }
        /// <summary>
        /// Starts in the data layout: nothing has been printed, the tree is still to be expanded,
        /// and the XML layout panel is hidden. Its toggle button is set unchecked, so button and
        /// panel agree until btnIzvozXML_CheckedChanged shows the panel.
        /// </summary>
        public SituacijeDokumentView()
        {
            InitializeComponent();
            _Tiskam = false;
            _ExpandTreeView = true;
            lpLayoutXML.Visibility = System.Windows.Visibility.Collapsed;
            this.btnIzvozXML.IsChecked = false;
        }

        /// <summary>
        /// On unload the view model releases its state first. The window registration made in
        /// UserControl_Loaded is then removed under the same key. Last, any open PRT_NivoKol window
        /// is closed, so it does not stay open after the document it edits has gone.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ((SituacijeDokumentViewModel)this.DataContext).UnloadUserControl();
            App.WindowDeaktiviraj(App.curView.SituacijeDokumentView.ToString());
            Zapri_Formo_PRT_NivoKol();
        }
        /// <summary>
        /// Closes only the first open PRT_NivoKol window it finds. This matches
        /// btnOdpriPRT_NivoKol_ItemClick, which opens a new one only when none is open.
        /// </summary>
        private void Zapri_Formo_PRT_NivoKol()
        {
            var Kol = Application.Current.Windows.OfType<EltaNix.DialogViews.PRT_NivoKol>().FirstOrDefault();
            if (Kol != null)
            {
                Kol.Close();
            }
        }

        /// <summary>
        /// Can-execute for both back commands that ToggleVisibility builds; back is always allowed.
        /// </summary>
        private bool btnBackCanExec()
        {
            return true;
        }

        /// <summary>
        /// Back command while the print layout is shown. The preview grid is hidden first, so
        /// ToggleVisibility takes its data-layout branch and restores the docks, nav groups and
        /// page-level back command. Errors are logged and shown in a message box instead of
        /// escaping the command.
        /// </summary>
        private void btnBackClick()
        {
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
                nlog.Error(ex, "PonudbeView_btnBackClick_Error");
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Back command in the data layout: it leaves this document through the view model's
        /// PojdiNazaj. Errors are logged and shown rather than thrown back into the command.
        /// </summary>
        void BackAdornerClick()
        {
            try
            {
                ((SituacijeDokumentViewModel)this.DataContext).PojdiNazaj();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_BackAdornerClick_Error");
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Prepares the view after a load. It resets the layout through ToggleVisibility, shows the
        /// selected project's picture or a packaged default, expands the tree once, and then moves
        /// focus into the tree when the view model holds level rows. Failures are only logged, so a
        /// missing picture or an empty tree never stops the load.
        /// </summary>
        void NaloziPrtNivo()
        {
            try
            {
                // grdPrint is in its starting state here, so this call takes the data-layout
                // branch: docks and groups are shown and back is bound to BackAdornerClick.
                ToggleVisibility();
                Prt_Pro tmpPrtPro = ((SituacijeDokumentViewModel)this.DataContext).SelectedItems;
                bool SlikaMoznost = false;
                // Sli holds the picture as a string, and DataAccess.PretvoriStringVBitMapImage
                // turns it into an image. Source is cleared first so the editor does not keep
                // showing a previous project's picture.
                if (tmpPrtPro != null && tmpPrtPro.Sli != null && !String.IsNullOrEmpty(tmpPrtPro.Sli))
                {
                    SlikaProjekt.Source = null;
                    SlikaProjekt.BeginInit();
                    SlikaProjekt.EditValue = DataAccess.PretvoriStringVBitMapImage(tmpPrtPro.Sli);
                    SlikaProjekt.EndInit();
                    SlikaMoznost = true;
                }

                // Fallback when there is no selected project or its Sli is empty: a relative image
                // from the application's Image folder is shown instead.
                if (!SlikaMoznost)
                {
                    BitmapImage bitImg = new BitmapImage(new Uri("/Image/ProjektXpertIzbran.png", UriKind.Relative));
                    SlikaProjekt.BeginInit();
                    SlikaProjekt.Source = bitImg;
                    SlikaProjekt.EndInit();
                }

                // Runs only on the first call after a load; after it, _ExpandTreeView stays false
                // so later calls keep the user's expanded nodes.
                if (_ExpandTreeView == true)
                {
                    this.treeListViewPrtNivo.BeginInit();
                    this.treeListViewPrtNivo.ExpandToLevel(1);
                    this.treeListViewPrtNivo.EndInit();
                    _ExpandTreeView = false;
                }

                // With at least one level row, focus goes into the tree and then to the row at
                // visible index 1. The detail panels follow the focused row through
                // grdTreeView_CurrentItemChanged.
                if (((SituacijeDokumentViewModel)this.DataContext).PrtNivo.Count > 0)
                {
                    this.treeListViewPrtNivo.Focus();
                    this.treeListViewPrtNivo.MoveFocusedRow(1);
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_NaloziPrtNivo_Error");
            }
        }

        /// <summary>
        /// Same return as btnBackClick, but _Tiskam is also cleared after the layout has switched,
        /// so a later ToggleVisibility does not treat the view as still printing.
        /// </summary>
        private void btnNaz_Click(object sender, RoutedEventArgs e)
        {
            if (grdPrint.Visibility == Visibility.Visible)
            {
                grdPrint.Visibility = Visibility.Collapsed;
            }

            ToggleVisibility();
            _Tiskam = false;
        }

        /// <summary>
        /// Expands the tree to its first level and leaves the layout as it is.
        /// </summary>
        private void NazajNaPregledProjektov(object sender, RoutedEventArgs e)
        {
            treeListViewPrtNivo.ExpandToLevel(1);
        }

        /// <summary>
        /// There are two layouts. With grdPrint visible, the data docks are hidden and only the
        /// print group remains, with a back command that returns through btnBackClick. Otherwise
        /// the docks and all groups are shown, and back goes to the previous page.
        /// </summary>
        private void ToggleVisibility()
        {
            bool PonovniPrikaz = false;
            try
            {
                // Print branch: the data docks and splitter are hidden, and nDokumentiNatisni is
                // the only nav group left visible. Back is rebound to btnBackClick, so it returns
                // to the data layout instead of leaving the page. The header uses the
                // single-situation resource string.
                if (grdPrint.Visibility == Visibility.Visible)
                {
                    dockPrtNivo.Visibility = Visibility.Collapsed;
                    dockPrtNivoDet.Visibility = Visibility.Collapsed;

                    nDokumenti.IsVisible = false;
                    nDokumentiUvozIzvoz.IsVisible = false;
                    nDokumentiNatisni.IsVisible = true;
                    nDokumentiIzvozXML.IsVisible = false;

                    this.gridSplitter.Visibility = Visibility.Collapsed;
                    Ador.Header = Properties.Resources.modulProjektiSituacija.ToString();
                    DelegateCommand tmp = new DelegateCommand(btnBackClick, btnBackCanExec);
                    Ador.BackCommand = tmp;
                    Ador.Header = Properties.Resources.modulProjektiSituacija.ToString();

                }
                else
                {
                    // _Tiskam still being set while grdPrint is already collapsed means the view
                    // is leaving print mode. grdPrint is collapsed again and the flag cleared, so
                    // the block below restores the data layout in the same call.
                    if (_Tiskam == true)
                    {
                        grdPrint.Visibility = Visibility.Collapsed;
                        _Tiskam = false;

                        PonovniPrikaz = true;
                    }

                    if (_Tiskam == false)
                    {
                        dockPrtNivo.Visibility = Visibility.Visible;
                        dockPrtNivoDet.Visibility = Visibility.Visible;

                        nDokumenti.IsVisible = true;
                        nDokumentiUvozIzvoz.IsVisible = true;
                        nDokumentiNatisni.IsVisible = true;
                        nDokumentiIzvozXML.IsVisible = true;
                        // Making nDokumenti the active group moves the nav bar back to the main
                        // commands after print mode showed only the print group. Back is bound to
                        // BackAdornerClick, which leaves the page.
                        this.navPanelView.SetActiveGroup(nDokumenti);
                        this.gridSplitter.Visibility = Visibility.Visible;
                        Ador.Header = Properties.Resources.modulProjektiSituacije.ToString();
                        DelegateCommand tmp = new DelegateCommand(BackAdornerClick, btnBackCanExec);
                        Ador.BackCommand = tmp;
                    }
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_ToggleVisibility_Error");
            }
        }

        /// <summary>
        /// Runs when another tree row gets focus. It asks the view model for that level's detail
        /// rows and then picks a grid. With PrikazNivojev false, or for a node without children,
        /// grdNivoDet2 and the second detail panel are used; a node with children uses grdNivoDet1
        /// and the first panel. ItemsSource is set to null before the new list, so the grid rebinds
        /// even when the view model hands back the same collection instance.
        /// </summary>
        private void grdTreeView_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            object focusedRow = e.NewItem;
            try
            {
                if (e != null)
                {
                    TreeListNode node = ((TreeListView)this.treeListViewPrtNivo).GetNodeByContent(focusedRow);
                    // A null IDNivo is passed to PreberiPrtNivoDetail as null.
                    int? IDNivopar = ((Prt_Nivo)e.NewItem).IDNivo != null ?
                                     ((Prt_Nivo)e.NewItem).IDNivo : (int?)null;

                    ((SituacijeDokumentViewModel)this.DataContext).PreberiPrtNivoDetail(IDNivopar);

                    if (((SituacijeDokumentViewModel)this.DataContext).PrikazNivojev == false)
                    {
                        this.grdNivoDet1.Visibility = Visibility.Collapsed;
                        this.grdNivoDet2.Visibility = Visibility.Visible;

                        this.NivoTip1.Visibility = Visibility.Visible;

                        this.LayouPanelNivoDetTip1.Visibility = Visibility.Hidden;
                        this.LayouPanelNivoDetTip2.Visibility = Visibility.Visible;

                        this.grdNivoDet2.ItemsSource = null;
                        this.grdNivoDet2.ItemsSource = ((SituacijeDokumentViewModel)this.DataContext).PrtNivoDet;
                    }
                    else
                    {
                        if (node.HasChildren == true)
                        {
                            this.grdNivoDet1.Visibility = Visibility.Visible;
                            this.grdNivoDet2.Visibility = Visibility.Collapsed;

                            this.NivoTip1.Visibility = Visibility.Visible;

                            this.LayouPanelNivoDetTip1.Visibility = Visibility.Visible;
                            this.LayouPanelNivoDetTip2.Visibility = Visibility.Hidden;

                            this.grdNivoDet1.ItemsSource = null;
                            this.grdNivoDet1.ItemsSource = ((SituacijeDokumentViewModel)this.DataContext).PrtNivoDet;
                        }
                        else
                        {
                            this.grdNivoDet1.Visibility = Visibility.Collapsed;
                            this.grdNivoDet2.Visibility = Visibility.Visible;

                            this.NivoTip1.Visibility = Visibility.Visible;

                            this.LayouPanelNivoDetTip1.Visibility = Visibility.Hidden;
                            this.LayouPanelNivoDetTip2.Visibility = Visibility.Visible;

                            this.grdNivoDet2.ItemsSource = null;
                            this.grdNivoDet2.ItemsSource = ((SituacijeDokumentViewModel)this.DataContext).PrtNivoDet;

                        }
                    }

                    // A level whose IDNivo is negative shows the document property panel
                    // LayouPanelTreeViewDok. Any other id shows the level panel
                    // LayouPanelTreeViewNivo. Both panels keep their space, because Hidden is used
                    // instead of Collapsed.
                    if (((Prt_Nivo)node.Content).IDNivo < 0)
                    {
                        this.LayouPanelTreeViewDok.Visibility = Visibility.Visible;
                        this.LayouPanelTreeViewNivo.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.LayouPanelTreeViewDok.Visibility = Visibility.Hidden;
                        this.LayouPanelTreeViewNivo.Visibility = Visibility.Visible;
                    }

                    // Any open PRT_NivoKol window is closed whenever the focused tree row changes.
                    // Within one detail list, grdNivoDet2_CurrentItemChanged only points it at
                    // another row.
                    Zapri_Formo_PRT_NivoKol();
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_grdTreeView_CurrentItemChanged_Error");
            }
        }

        /// <summary>
        /// Decides for each cell whether grdNivoDet1 may open an editor. While isNivoDetReadonly is
        /// set, every cell is blocked. Otherwise a percentage, note or unit price column opens only
        /// when the focused row's matching *Edit flag converts to true, and Sif, KrOpis and Opis
        /// never open. For example, with PopProcLasEdit false a PopProcLas cell stays closed, while
        /// DdvProcLas still opens if DDVProcLasEdit is true.
        /// </summary>
        private void vgrdNivoDet1_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            try
            {
                if (e.Row != null)
                {
                    if (((SituacijeDokumentViewModel)this.DataContext).isNivoDetReadonly == true)
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        if (e.Column.FieldName == "PopProcLas" && !Convert.ToBoolean(this.grdNivoDet1.GetFocusedRowCellValue("PopProcLasEdit").ToString()))
                        {
                            e.Cancel = true;
                        }

                        if (e.Column.FieldName == "DdvProcLas" && !Convert.ToBoolean(this.grdNivoDet1.GetFocusedRowCellValue("DDVProcLasEdit").ToString()))
                        {
                            e.Cancel = true;
                        }

                        if (e.Column.FieldName == "Opom" && !Convert.ToBoolean(this.grdNivoDet1.GetFocusedRowCellValue("OpomEdit").ToString()))
                        {
                            e.Cancel = true;
                        }

                        if (e.Column.FieldName == "CenaPonBrezPopLas" && !Convert.ToBoolean(this.grdNivoDet1.GetFocusedRowCellValue("CenaPonBrezPopLasEdit").ToString()))
                        {
                            e.Cancel = true;
                        }

                        if (e.Column.FieldName == "Sif" || e.Column.FieldName == "KrOpis" || e.Column.FieldName == "Opis")
                        {
                            e.Cancel = true;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_vgrdNivoDet1_ShowingEditor_Error");
            }
        }

        /// <summary>
        /// Applies the same rules as for grdNivoDet1 but reads grdNivoDet2's focused row. Both
        /// grids show PrtNivoDet, so both must honour the same edit flags.
        /// </summary>
        private void vgrdNivoDet2_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            
            try
            {
                if (e.Row != null)
                {
                    if (((SituacijeDokumentViewModel)this.DataContext).isNivoDetReadonly == true)
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        if (e.Column.FieldName == "PopProcLas" && !Convert.ToBoolean(this.grdNivoDet2.GetFocusedRowCellValue("PopProcLasEdit").ToString()))
                        {
                            e.Cancel = true;
                        }

                        if (e.Column.FieldName == "DdvProcLas" && !Convert.ToBoolean(this.grdNivoDet2.GetFocusedRowCellValue("DDVProcLasEdit").ToString()))
                        {
                            e.Cancel = true;
                        }

                        if (e.Column.FieldName == "Opom" && !Convert.ToBoolean(this.grdNivoDet2.GetFocusedRowCellValue("OpomEdit").ToString()))
                        {
                            e.Cancel = true;
                        }

                        if (e.Column.FieldName == "CenaPonBrezPopLas" && !Convert.ToBoolean(this.grdNivoDet2.GetFocusedRowCellValue("CenaPonBrezPopLasEdit").ToString()))
                        {
                            e.Cancel = true;
                        }

                        if (e.Column.FieldName == "Sif" || e.Column.FieldName == "KrOpis" || e.Column.FieldName == "Opis")
                        {
                            e.Cancel = true;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_vgrdNivoDet2_ShowingEditor_Error");
            }
        }

        /// <summary>
        /// Tree counterpart of the detail rules. It is gated by isNivoReadonly instead of
        /// isNivoDetReadonly, reads the flags from grdTreeView's focused row, checks e.Node instead
        /// of e.Row, and always locks WBSOpis and KrOpis.
        /// </summary>
        private void treeListViewPrtNivo_ShowingEditor(object sender, TreeListShowingEditorEventArgs e)
        {
            try
            {
                if (e.Node != null)
                {
                    if (((SituacijeDokumentViewModel)this.DataContext).isNivoReadonly == true)
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        if (e.Column.FieldName == "PopProcLas" && !Convert.ToBoolean(this.grdTreeView.GetFocusedRowCellValue("PopProcLasEdit").ToString()))
                        {
                            e.Cancel = true;
                        }

                        if (e.Column.FieldName == "DdvProcLas" && !Convert.ToBoolean(this.grdTreeView.GetFocusedRowCellValue("DDVProcLasEdit").ToString()))
                        {
                            e.Cancel = true;
                        }

                        if (e.Column.FieldName == "Opom" && !Convert.ToBoolean(this.grdTreeView.GetFocusedRowCellValue("OpomEdit").ToString()))
                        {
                            e.Cancel = true;
                        }

                        if (e.Column.FieldName == "CenaPonBrezPopLas" && !Convert.ToBoolean(this.grdTreeView.GetFocusedRowCellValue("CenaPonBrezPopLasEdit").ToString()))
                        {
                            e.Cancel = true;
                        }

                        if (e.Column.FieldName == "WBSOpis" || e.Column.FieldName == "KrOpis")
                        {
                            e.Cancel = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_treeListViewPrtNivo_ShowingEditor_Error");
            }
        }

        /// <summary>
        /// Shared cell validation for the grids. Percentage columns must lie in 0..100 inclusive,
        /// prices and quantities must not be negative, and the quantity columns also reject an
        /// empty cell. Each failure marks the cell critical with a resource message and returns, so
        /// only one message is shown. For example, 100 passes for PopProcLas, 100.5 fails with
        /// errPopProcLasVrednost, and -1 for KolIzv fails with SituacijeVnosErrGrid.
        /// </summary>
        private void GridColumn_Validate(object sender, GridCellValidationEventArgs e)
        {
            int iMaxVrednost = 100;
            try
            {
                // Values go through ToString and Convert.ToDecimal, so they are parsed with the
                // current culture. An empty percentage or price value passes, because there is no
                // else branch for these columns.
                if (e.Column.FieldName == "PopProcLas")
                {
                    if (e.Value != null)
                    {
                        if (Convert.ToDecimal(e.Value.ToString()) > iMaxVrednost || Convert.ToDecimal(e.Value.ToString()) < 0)
                        {
                            e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                            e.ErrorContent = Properties.Resources.errPopProcLasVrednost.ToString();
                            e.IsValid = false;
                            return;
                        }
                    }
                }
                if (e.Column.FieldName == "DdvProcLas")
                {
                    if (e.Value != null)
                    {
                        if (Convert.ToDecimal(e.Value.ToString()) > iMaxVrednost || Convert.ToDecimal(e.Value.ToString()) < 0)
                        {
                            e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                            e.ErrorContent = Properties.Resources.errDDVProcLas.ToString();
                            e.IsValid = false;
                            return;
                        }
                    }
                }
                if (e.Column.FieldName == "CenaObrBrezPop")
                {
                    if (e.Value != null)
                    {
                        if (Convert.ToDecimal(e.Value.ToString()) < 0)
                        {
                            e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                            e.ErrorContent = Properties.Resources.SituacijeVnosErrGrid.ToString();
                            e.IsValid = false;
                            return;
                        }
                    }
                }
                // KolObr, KolIzv, Kol, KolIzvMes and KolObrMes share one rule: null fails with
                // errPraznaVrednostNiDovoljena, and a negative value fails with
                // SituacijeVnosErrGrid.
                if (e.Column.FieldName == "KolObr")
                {
                    if (e.Value != null)
                    {
                        if (Convert.ToDecimal(e.Value.ToString()) < 0)
                        {
                            e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                            e.ErrorContent = Properties.Resources.SituacijeVnosErrGrid.ToString();
                            e.IsValid = false;
                            return;
                        }
                    }
                    else
                    {
                        e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                        e.ErrorContent = Properties.Resources.errPraznaVrednostNiDovoljena.ToString();
                        e.IsValid = false;
                        return;
                    }
                }
                if (e.Column.FieldName == "KolIzv" || e.Column.FieldName == "Kol")
                {
                    if (e.Value != null)
                    {
                        if (Convert.ToDecimal(e.Value.ToString()) < 0)
                        {
                            e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                            e.ErrorContent = Properties.Resources.SituacijeVnosErrGrid.ToString();
                            e.IsValid = false;
                            return;
                        }
                    }
                    else
                    {
                        e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                        e.ErrorContent = Properties.Resources.errPraznaVrednostNiDovoljena.ToString();
                        e.IsValid = false;
                        return;
                    }
                }
                if (e.Column.FieldName == "KolIzvMes")
                {
                    if (e.Value != null)
                    {
                        if (Convert.ToDecimal(e.Value.ToString()) < 0)
                        {
                            e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                            e.ErrorContent = Properties.Resources.SituacijeVnosErrGrid.ToString();
                            e.IsValid = false;
                            return;
                        }
                    }
                    else
                    {
                        e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                        e.ErrorContent = Properties.Resources.errPraznaVrednostNiDovoljena.ToString();
                        e.IsValid = false;
                        return;
                    }
                }
                if (e.Column.FieldName == "KolObrMes")
                {
                    if (e.Value != null)
                    {
                        if (Convert.ToDecimal(e.Value.ToString()) < 0)
                        {
                            e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                            e.ErrorContent = Properties.Resources.SituacijeVnosErrGrid.ToString();
                            e.IsValid = false;
                            return;
                        }
                    }
                    else
                    {
                        e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                        e.ErrorContent = Properties.Resources.errPraznaVrednostNiDovoljena.ToString();
                        e.IsValid = false;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_GridColumn_Validate_Error");
            }
        }
        /// <summary>
        /// Print entry for the nav bar items. The clicked item's Name picks the report, and the
        /// view model's TiskajDokument(name) runs first and sets isPrintConfirmed. Only when that
        /// is confirmed is a report built and the view switched to the print layout. Errors are
        /// logged and shown, and a splash screen left open by the view model is closed.
        /// </summary>
        private void NatisniReport_Click(Object sender, EventArgs e)
        {
            try
            {
                DevExpress.Xpf.NavBar.NavBarItem NavBar = (sender as DevExpress.Xpf.NavBar.NavBarItem);
                string ImeGumba = NavBar.Name;
                ((SituacijeDokumentViewModel)this.DataContext).TiskajDokument(ImeGumba);

                if (((SituacijeDokumentViewModel)this.DataContext).isPrintConfirmed == true)
                {
                    if (ImeGumba == "PrvaStran")
                    {
                        PrintSituacijaPrvaStran report = new PrintSituacijaPrvaStran();

                        // The report types read different view model lists: PrvaStran uses
                        // SituacijaPrvaStranIzpis; RekapitulacijaSituacija, PodrobnoSituacija and
                        // GradbenaKnjiga use PrintPrtNivo; Situacija uses SituacijaIzpis. All are
                        // read after TiskajDokument has run.
                        report.DataSource = ((SituacijeDokumentViewModel)this.DataContext).SituacijaPrvaStranIzpis;

                        // Every report gets its own string parameter Datum holding today's date in
                        // the current culture's short format. It is added at run time and marked
                        // visible.
                        DevExpress.XtraReports.Parameters.Parameter xtrszDatum = new DevExpress.XtraReports.Parameters.Parameter();
                        xtrszDatum.Name = "Datum";
                        xtrszDatum.Type = typeof(String);
                        report.Parameters.Add(xtrszDatum);
                        report.Parameters["Datum"].Value = DateTime.Now.ToShortDateString();
                        report.Parameters["Datum"].Visible = true;

                        // RequestParameters false keeps the viewer from asking for Datum, which is
                        // already filled. CreateDocument(true) builds the pages in the background
                        // after the report is set as dokPrint's source.
                        report.RequestParameters = false;
                        dokPrint.DocumentSource = report;
                        report.CreateDocument(true);
                    }

                    if (ImeGumba == "RekapitulacijaSituacija")
                    {
                        PrintPrtDokRekapitulacijaSituacija report = new PrintPrtDokRekapitulacijaSituacija();

                        report.DataSource = ((SituacijeDokumentViewModel)this.DataContext).PrintPrtNivo;

                        DevExpress.XtraReports.Parameters.Parameter xtrszDatum = new DevExpress.XtraReports.Parameters.Parameter();
                        xtrszDatum.Name = "Datum";
                        xtrszDatum.Type = typeof(String);
                        report.Parameters.Add(xtrszDatum);
                        report.Parameters["Datum"].Value = DateTime.Now.ToShortDateString();
                        report.Parameters["Datum"].Visible = true;

                        report.RequestParameters = false;
                        dokPrint.DocumentSource = report;
                        report.CreateDocument(true);
                    }

                    if (ImeGumba == "PodrobnoSituacija")
                    {
                        PrintPrtNivoDetailSituacija report = new PrintPrtNivoDetailSituacija();

                        report.DataSource = ((SituacijeDokumentViewModel)this.DataContext).PrintPrtNivo;

                        DevExpress.XtraReports.Parameters.Parameter xtrszDatum = new DevExpress.XtraReports.Parameters.Parameter();
                        xtrszDatum.Name = "Datum";
                        xtrszDatum.Type = typeof(String);
                        report.Parameters.Add(xtrszDatum);
                        report.Parameters["Datum"].Value = DateTime.Now.ToShortDateString();
                        report.Parameters["Datum"].Visible = true;

                        report.RequestParameters = false;
                        dokPrint.DocumentSource = report;
                        report.CreateDocument(true);
                    }

                    // Builds a flat list of levels with their quantity lines. Every PRT_NivoKol
                    // row of kind 1 for the parent document is read from SQLite once. For each
                    // printed level, the rows whose IDNivo equals the level's IDNivoPog each
                    // become one Prt_NivoNivoKol entry. A level without rows still produces one
                    // entry, flagged as having none.
                    if (ImeGumba == "GradbenaKnjiga")
                    {
                        PrintPredlogaGradbenaKnjigaNivoKol report = new PrintPredlogaGradbenaKnjigaNivoKol();
                        // izločanje številk vrstic iz parenta (IDDOK_Parent)
                        int? _IdDokParent;

                        List<PRT_NivoKol> Kol = new List<PRT_NivoKol>();
                        lPrt_NivoNivoKol rPrt_NivoNivoKol = new lPrt_NivoNivoKol();
                        SQLiteConnection db = mFunctions.SQLConnection();
                        _IdDokParent = new int?();
                        _IdDokParent = (((SituacijeDokumentViewModel)this.DataContext)).SelectedItemsDok.IDDok_parent;
                        // PrikaziVrednost comes from the first parameter record of the first print
                        // set. When it is false, every produced line gets PRT_NivoKolNeObstaja
                        // true, as if no quantity line existed.
                        bool PrikaziVrednost = (((SituacijeDokumentViewModel)this.DataContext)).PrintPrtNivo[0].LParametri[0].PrikaziVrednostPredizmer;

                        // Filters on the parent document id taken from SelectedItemsDok and on
                        // IDS_NivoKolVrs 1. This is the same kind that
                        // btnOdpriPRT_NivoKol_ItemClick passes when it opens the quantity window.
                        Kol = db.Table<PRT_NivoKol>().Where(n => n._id_dok_Parent == _IdDokParent && n.IDS_NivoKolVrs == 1).ToList();

                        foreach (Prt_Nivo prtNivo in (((SituacijeDokumentViewModel)this.DataContext)).PrintPrtNivo[0].LPrtNivo)
                        {
                            List<PRT_NivoKol> KolFiltered = Kol.Where(e1 => e1.IDNivo == prtNivo.IDNivoPog).ToList();
                            if (KolFiltered.Count > 0)
                            {
                                // Kol_MaxStDecKol is the largest StDecKol among this level's
                                // lines, and every line of the level gets it. Max skips null
                                // values and gives null only when all are null, which is then
                                // stored as 0. For example, lines with 2, 3 and null each get 3.
                                int? MaxDecKol = KolFiltered.Max(h => h.StDecKol);
                                foreach (PRT_NivoKol KolPro in KolFiltered)
                                {
                                    // One output entry per quantity line: the level's fields are
                                    // repeated on each entry, and the Kol_ fields come from that
                                    // line.
                                    rPrt_NivoNivoKol.Add(new Prt_NivoNivoKol
                                    {
                                        IDNivo = prtNivo.IDNivo,
                                        IDNivoPrej = prtNivo.IDNivoPrej,
                                        KrOpis = prtNivo.KrOpis,
                                        IDNivoPrejOpis = prtNivo.IDNivoPrejOpis,
                                        WBSOpis = prtNivo.WBSOpis,
                                        OrgOpis = prtNivo.OrgOpis,
                                        MerEnota = prtNivo.MerEnotaKrOpis,
                                        Kol = prtNivo.Kol,
                                        CenaPon = prtNivo.CenaPon,
                                        CenaPonBrezPop = prtNivo.CenaPonBrezPop,
                                        Kol_Zap = KolPro.Zap,
                                        Kol_Sif = KolPro.Sif,
                                        Kol_Opis = KolPro.Opis,
                                        Kol_Opom = KolPro.Opom,
                                        Kol_Calc_Formula = KolPro.Calc_Formula,
                                        Kol_Calc_Result = KolPro.Calc_Result,
                                        Kol_BLB_Obdo = KolPro.BLB_Obdo,
                                        Kol_StDecKol = KolPro.StDecKol,
                                        Kol_MaxStDecKol = MaxDecKol == null ? 0 : MaxDecKol,
                                        PRT_NivoKolNeObstaja = PrikaziVrednost == true ? false : true
                                    });
                                }
                            }
                            else
                            {
                                // A level with no quantity lines still appears in the report as
                                // one entry, with Kol_MaxStDecKol 0 and PRT_NivoKolNeObstaja true.
                                rPrt_NivoNivoKol.Add(new Prt_NivoNivoKol
                                {
                                    IDNivo = prtNivo.IDNivo,
                                    IDNivoPrej = prtNivo.IDNivoPrej,
                                    KrOpis = prtNivo.KrOpis,
                                    IDNivoPrejOpis = prtNivo.IDNivoPrejOpis,
                                    WBSOpis = prtNivo.WBSOpis,
                                    OrgOpis = prtNivo.OrgOpis,
                                    MerEnota = prtNivo.MerEnotaKrOpis,
                                    Kol = prtNivo.Kol,
                                    CenaPon = prtNivo.CenaPon,
                                    CenaPonBrezPop = prtNivo.CenaPonBrezPop,
                                    Kol_MaxStDecKol = 0,
                                    PRT_NivoKolNeObstaja = true
                                });
                            }
                        }

                        // The report-wide maximum comes from the entry with the highest
                        // Kol_StDecKol. Ordering int? values in descending order puts nulls last,
                        // so the result is null only when no entry has a value, and MaxStDecKol
                        // then stays 0. Levels yielding 2 and 4 give 4.
                        int MaxStDecKol = 0;
                        int? rezMax = rPrt_NivoNivoKol.OrderByDescending(o => o.Kol_StDecKol).FirstOrDefault().Kol_StDecKol;
                        if (rezMax != null) { MaxStDecKol = int.Parse(rezMax.ToString()); }

                        ((SituacijeDokumentViewModel)this.DataContext).PrintPrtNivo[0].MaxStDecKol = MaxStDecKol;
                        ((SituacijeDokumentViewModel)this.DataContext).PrintPrtNivo[0].lPrt_NivoNivoKol = rPrt_NivoNivoKol;
                        // The maximum and the flat list are stored on the first print record just
                        // above, so binding PrintPrtNivo passes both to the report.
                        report.DataSource = ((SituacijeDokumentViewModel)this.DataContext).PrintPrtNivo;

                        DevExpress.XtraReports.Parameters.Parameter xtrszDatum = new DevExpress.XtraReports.Parameters.Parameter();
                        xtrszDatum.Name = "Datum";
                        xtrszDatum.Type = typeof(String);
                        report.Parameters.Add(xtrszDatum);
                        report.Parameters["Datum"].Value = DateTime.Now.ToShortDateString();
                        report.Parameters["Datum"].Visible = true;

                        report.RequestParameters = false;
                        dokPrint.DocumentSource = report;
                        report.CreateDocument(true);
                    }

                    // The Situacija report binds SituacijaIzpis and uses the same Datum and build
                    // steps as the others.
                    if (ImeGumba == "Situacija")
                    {
                        PrintSituacija report = new PrintSituacija();

                        report.DataSource = ((SituacijeDokumentViewModel)this.DataContext).SituacijaIzpis;

                        DevExpress.XtraReports.Parameters.Parameter xtrszDatum = new DevExpress.XtraReports.Parameters.Parameter();
                        xtrszDatum.Name = "Datum";
                        xtrszDatum.Type = typeof(String);
                        report.Parameters.Add(xtrszDatum);
                        report.Parameters["Datum"].Value = DateTime.Now.ToShortDateString();
                        report.Parameters["Datum"].Visible = true;

                        report.RequestParameters = false;
                        dokPrint.DocumentSource = report;
                        report.CreateDocument(true);
                    }

                    // After the report is built, the print preview is marked visible and _Tiskam
                    // is set. ToggleVisibility then shows the print layout.
                    grdPrint.Visibility = Visibility.Visible;
                    _Tiskam = true;

                    ToggleVisibility();
                }
            }
            catch (Exception ex)
            {
                // A failure while the view model's splash screen is active would otherwise leave
                // it on screen, so it is hidden before the error is logged and shown.
                if (((SituacijeDokumentViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive)
                {
                    ((SituacijeDokumentViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
                }
                nlog.Error(ex, "SituacijeDokumentView_NatisniReport_Click_Error");
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Leaves the print preview. grdPrint is collapsed first so ToggleVisibility restores the
        /// data layout, and _Tiskam is cleared afterwards.
        /// </summary>
        private void btnNazajPrint_Click(object sender, RoutedEventArgs e)
        {
            grdPrint.Visibility = Visibility.Collapsed;
            ToggleVisibility();
            _Tiskam = false;
        }

        /// <summary>
        /// Keeps the dependent columns of an edited grdNivoDet2 row consistent, then always passes
        /// the row to the view model's grdiNivo_CellValueChanged, even after a logged error. A
        /// price edit recomputes the value; a quantity edit updates the linked cumulative or
        /// per-period quantity. The previous situation's KolIzv and KolObr for the same IDNivoPog
        /// are used, and a missing previous row or null values count as 0. All writes go to the
        /// focused row.
        /// </summary>
        private void vgrdNivoDet2_CellValueChanged(object sender, DevExpress.Xpf.Grid.CellValueChangedEventArgs e)
        {
            try
            {
                if (e.Column.FieldName == "CenaPonBrezPopLas")
                {
                    // CenaPonBrezPop is copied only when the unit price really changed, but
                    // VredBrezPop is always recomputed as Kol times price. For example, Kol 4 and
                    // price 12.5 give VredBrezPop 50.
                    if ((decimal?)e.Value != (decimal?)e.OldValue)
                    {
                        this.grdNivoDet2.SetFocusedRowCellValue(this.grdNivoDet2.Columns["CenaPonBrezPop"], e.Value);
                    }

                    var Kol = this.grdNivoDet2.GetFocusedRowCellValue(this.grdNivoDet2.Columns["Kol"]).ToString();
                    this.grdNivoDet2.SetFocusedRowCellValue(this.grdNivoDet2.Columns["VredBrezPop"], IzracunVredBrezPop(Kol, e.Value.ToString()));
                }

                // This branch matches the column's Name, not its FieldName, so it depends on the
                // Kol column's name in the grid definition. VredBrezPop uses the new quantity and
                // the current CenaPonBrezPopLas.
                if (((BaseColumn)e.Column).Name == "Kol")
                {
                    var CenaPonBrezPop = this.grdNivoDet2.GetFocusedRowCellValue(this.grdNivoDet2.Columns["CenaPonBrezPopLas"]).ToString();
                    this.grdNivoDet2.SetFocusedRowCellValue(this.grdNivoDet2.Columns["VredBrezPop"], IzracunVredBrezPop(e.Value.ToString(), CenaPonBrezPop));
                }

                // A new cumulative KolIzv drives the rest. KolIzvMes becomes KolIzv minus the
                // previous KolIzv, KolObr copies KolIzv, and KolObrMes becomes KolIzv minus the
                // previous KolObr. With a previous KolIzv of 30 and KolObr of 28, a new KolIzv of
                // 50 gives KolIzvMes 20, KolObr 50 and KolObrMes 22.
                if (e.Column.FieldName == "KolIzv" && Vpisujem == false)
                {
                    Vpisujem = true;
                    string IDNivo = this.grdNivoDet2.GetFocusedRowCellValue(this.grdNivoDet2.Columns["IDNivo"]).ToString();
                    string IDNivo_pog = this.grdNivoDet2.GetFocusedRowCellValue(this.grdNivoDet2.Columns["IDNivoPog"]).ToString();

                    // An empty cell counts as 0. Otherwise the value is unboxed directly as
                    // decimal, so the column must hold decimal values.
                    Decimal NovaKolIzv = e.Value == null ? 0 : (decimal)e.Value;

                    // The previous situation's row is matched on IDNivoPog, not on this row's
                    // IDNivo. FirstOrDefault gives null when that level did not appear before, and
                    // then both previous quantities are 0.
                    Prt_NivoPredhodnaSituacija PrevSit = ((SituacijeDokumentViewModel)this.DataContext).PredhodnaSituacija.Where(s => s.IDNivoPog == Convert.ToInt32(IDNivo_pog)).FirstOrDefault();
                    decimal? PrevKolIzv;
                    decimal? PrevKolObr;
                    decimal? Res;

                    if (PrevSit != null)
                    {
                        PrevKolIzv = PrevSit.KolIzv == null ? 0 : PrevSit.KolIzv;
                        PrevKolObr = PrevSit.KolObr == null ? 0 : PrevSit.KolObr;
                    }
                    else
                    {
                        PrevKolIzv = 0;
                        PrevKolObr = 0;
                    }
                    Res = NovaKolIzv - PrevKolIzv.Value;
                    this.grdNivoDet2.SetFocusedRowCellValue(this.grdNivoDet2.Columns["KolIzvMes"], Res);
                    this.grdNivoDet2.SetFocusedRowCellValue(this.grdNivoDet2.Columns["KolObr"], NovaKolIzv);

                    Res = NovaKolIzv - PrevKolObr.Value;
                    this.grdNivoDet2.SetFocusedRowCellValue(this.grdNivoDet2.Columns["KolObrMes"], Res);

                    Vpisujem = false;
                }

                // A per-period KolIzvMes rebuilds the cumulative values by adding the previous
                // situation's totals: KolIzv becomes KolIzvMes plus the previous KolIzv, and
                // KolObr becomes KolIzvMes plus the previous KolObr. With a previous 30 and 28 and
                // a KolIzvMes of 20, KolIzv becomes 50 and KolObr 48.
                if (e.Column.FieldName == "KolIzvMes" && Vpisujem == false)
                {
                    Vpisujem = true;
                    string IDNivo = this.grdNivoDet2.GetFocusedRowCellValue(this.grdNivoDet2.Columns["IDNivo"]).ToString();
                    string IDNivo_pog = this.grdNivoDet2.GetFocusedRowCellValue(this.grdNivoDet2.Columns["IDNivoPog"]).ToString();

                    Decimal NovaKolIzvMes = e.Value == null ? 0 : (decimal)e.Value;

                    Prt_NivoPredhodnaSituacija PrevSit = ((SituacijeDokumentViewModel)this.DataContext).PredhodnaSituacija.Where(s => s.IDNivoPog == Convert.ToInt32(IDNivo_pog)).FirstOrDefault();
                    decimal? PrevKolIzv;
                    decimal? PrevKolObr;
                    decimal? Res;

                    if (PrevSit != null)
                    {
                        PrevKolIzv = PrevSit.KolIzv == null ? 0 : PrevSit.KolIzv;
                        PrevKolObr = PrevSit.KolObr == null ? 0 : PrevSit.KolObr;
                    }
                    else
                    {
                        PrevKolIzv = 0;
                        PrevKolObr = 0;
                    }
                    Res = NovaKolIzvMes + PrevKolIzv.Value;
                    this.grdNivoDet2.SetFocusedRowCellValue(this.grdNivoDet2.Columns["KolIzv"], Res);
                    Res = NovaKolIzvMes + PrevKolObr.Value;
                    this.grdNivoDet2.SetFocusedRowCellValue(this.grdNivoDet2.Columns["KolObr"], Res);
                    Res = NovaKolIzvMes + PrevKolObr.Value - PrevKolObr.Value;
                    this.grdNivoDet2.SetFocusedRowCellValue(this.grdNivoDet2.Columns["KolObrMes"], Res);

                    Vpisujem = false;
                }

                // Changing only the cumulative KolObr recomputes KolObrMes as KolObr minus the
                // previous KolObr; KolIzv and KolIzvMes are left alone. A previous KolObr of 28
                // and a new KolObr of 40 give 12.
                if (e.Column.FieldName == "KolObr" && Vpisujem == false)
                {
                    Vpisujem = true;
                    string IDNivo = this.grdNivoDet2.GetFocusedRowCellValue(this.grdNivoDet2.Columns["IDNivo"]).ToString();
                    string IDNivo_pog = this.grdNivoDet2.GetFocusedRowCellValue(this.grdNivoDet2.Columns["IDNivoPog"]).ToString();

                    Decimal NovaKolObr = e.Value == null ? 0 : (decimal)e.Value;

                    Prt_NivoPredhodnaSituacija PrevSit = ((SituacijeDokumentViewModel)this.DataContext).PredhodnaSituacija.Where(s => s.IDNivoPog == Convert.ToInt32(IDNivo_pog)).FirstOrDefault();
                    decimal? PrevKolIzv;
                    decimal? PrevKolObr;
                    decimal? Res;

                    if (PrevSit != null)
                    {
                        PrevKolIzv = PrevSit.KolIzv == null ? 0 : PrevSit.KolIzv;
                        PrevKolObr = PrevSit.KolObr == null ? 0 : PrevSit.KolObr;
                    }
                    else
                    {
                        PrevKolIzv = 0;
                        PrevKolObr = 0;
                    }
                    Res = NovaKolObr - PrevKolObr.Value;
                    this.grdNivoDet2.SetFocusedRowCellValue(this.grdNivoDet2.Columns["KolObrMes"], Res);

                    Vpisujem = false;
                }
                // Inverse of the KolObr branch: KolObr becomes KolObrMes plus the previous KolObr,
                // so 12 over a previous 28 gives 40.
                if (e.Column.FieldName == "KolObrMes" && Vpisujem == false)
                {
                    Vpisujem = true;
                    string IDNivo = this.grdNivoDet2.GetFocusedRowCellValue(this.grdNivoDet2.Columns["IDNivo"]).ToString();
                    string IDNivo_pog = this.grdNivoDet2.GetFocusedRowCellValue(this.grdNivoDet2.Columns["IDNivoPog"]).ToString();

                    Decimal NovaKolObrMes = e.Value == null ? 0 : (decimal)e.Value;

                    Prt_NivoPredhodnaSituacija PrevSit = ((SituacijeDokumentViewModel)this.DataContext).PredhodnaSituacija.Where(s => s.IDNivoPog == Convert.ToInt32(IDNivo_pog)).FirstOrDefault();
                    decimal? PrevKolIzv;
                    decimal? PrevKolObr;
                    decimal? Res;

                    if (PrevSit != null)
                    {
                        PrevKolIzv = PrevSit.KolIzv == null ? 0 : PrevSit.KolIzv;
                        PrevKolObr = PrevSit.KolObr == null ? 0 : PrevSit.KolObr;
                    }
                    else
                    {
                        PrevKolIzv = 0;
                        PrevKolObr = 0;
                    }
                    Res = NovaKolObrMes + PrevKolObr.Value;
                    this.grdNivoDet2.SetFocusedRowCellValue(this.grdNivoDet2.Columns["KolObr"], Res);

                    Vpisujem = false;
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_vgrdNivoDet2_CellValueChanged_Error");
            }
            ((SituacijeDokumentViewModel)this.DataContext).grdiNivo_CellValueChanged(e.Row);
        }

        /// <summary>
        /// Multiplies quantity by unit price. Both arrive as grid text and are converted with the
        /// current culture. If either string is null or empty the result is 0, so ("3", "") gives 0
        /// and ("3", "2") gives 6.
        /// </summary>
        private decimal IzracunVredBrezPop(string Kol, string CenaPonBrezPopLas)
        {
            decimal tmpWert;
            if (!String.IsNullOrEmpty(Kol) && !String.IsNullOrEmpty(CenaPonBrezPopLas))
            {
                tmpWert = Convert.ToDecimal(Kol) * Convert.ToDecimal(CenaPonBrezPopLas);
            }
            else
            {
                tmpWert = 0;
            }
            return tmpWert;
        }

        private void vgrdNivoDet1_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        /// <summary>
        /// The hyperlink acts only while either Ctrl key is held, and then opens the view model's
        /// description dialog. Navigation is always marked handled, so WPF never follows the link
        /// itself.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl)
                        || System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl))
            {
                ((SituacijeDokumentViewModel)this.DataContext).DialogNivoOpisiShow();
            }
            e.Handled = true;
        }
        /// <summary>
        /// A double-click on a node expand button or on the indicator header switches the whole
        /// tree: if the first root node is expanded, everything collapses, otherwise everything
        /// expands. The event is not marked handled.
        /// </summary>
        private void treeListViewPrtNivo_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                bool isExpHeader = this.IsExpandButton(e.OriginalSource as DependencyObject);
                if (isExpHeader)
                {
                    if (treeListViewPrtNivo.Nodes[0].IsExpanded)
                    {
                        treeListViewPrtNivo.CollapseAllNodes();
                    }
                    else
                    {
                        treeListViewPrtNivo.ExpandAllNodes();
                    }
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_treeListViewPrtNivo_PreviewMouseDoubleClick_Error");
            }
        }
        /// <summary>
        /// Walks up through parents from the clicked element until it reaches one that carries a
        /// row handle or runs out of parents. A node expand button or the indicator column header
        /// on the way means true. Reaching the TreeListView itself first, or ending the walk
        /// without a match, means false.
        /// </summary>
        protected internal bool IsExpandButton(DependencyObject obj)
        {
            try
            {
                for (DependencyObject depO = obj; depO != null && DataViewBase.GetRowHandle(depO) == null; depO = DevExpress.Xpf.Core.Native.LayoutHelper.GetParent(depO))
                {
                    if (depO is TreeListView)
                        return false;
                    if (depO is TreeListNodeExpandButton)
                        return true;
                    if (depO is IndicatorColumnHeader)
                        return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_IsExpandButton_Error");
                return false;
            }
        }

        /// <summary>
        /// Toggles a row on double-click. The direction comes from FocusedNode's expanded state,
        /// and the expand or collapse is applied to the clicked row handle.
        /// </summary>
        private void treeListViewPrtNivo_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            try
            {
                if (treeListViewPrtNivo.FocusedNode.IsExpanded == false)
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
                nlog.Error(ex, "PonudbeView_treeListViewPrtNivo_RowDoubleClick_Error");
            }
        }

        /// <summary>
        /// The document property grid shown here is display only: every editor request is
        /// cancelled.
        /// </summary>
        private void TreeViewDok_ShowingEditor(object sender, ShowingPropertyGridEditorEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// The level property grid cancels every editor request, so it only displays values.
        /// </summary>
        private void TreeViewNivo1_ShowingEditor(object sender, ShowingPropertyGridEditorEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Print preview of the tree, owned by this control; errors are only logged.
        /// </summary>
        private void treeListViewPrtNivoGridPreview_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                this.treeListViewPrtNivo.ShowPrintPreview(this);
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_treeListViewPrtNivoGridPreview_ItemClick_Error");
            }
        }

        /// <summary>
        /// The tree export is done by the view model, which gets the format key "xls" here and
        /// "pdf" in the next handler.
        /// </summary>
        private void treeListViewPrtNivoExportXLS_ItemClick(object sender, ItemClickEventArgs e)
        {

            ((SituacijeDokumentViewModel)this.DataContext).KreirajDokumentIzTreeView(treeListViewPrtNivo, "xls");
        }

        private void treeListViewPrtNivoExportPDF_ItemClick(object sender, ItemClickEventArgs e)
        {
            ((SituacijeDokumentViewModel)this.DataContext).KreirajDokumentIzTreeView(treeListViewPrtNivo, "pdf");
        }

        /// <summary>
        /// Print preview of the first detail grid's view, owned by this control.
        /// </summary>
        private void vgrdNivoDet1GridPreview_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                this.vgrdNivoDet1.ShowPrintPreview(this);
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_vgrdNivoDet1GridPreview_ItemClick_Error");
            }
        }

        /// <summary>
        /// The detail grid export goes through the view model's KreirajDokumentIzGrida with the
        /// "xls" or "pdf" key, the same as for the second grid.
        /// </summary>
        private void vgrdNivoDet1ExportXLS_ItemClick(object sender, ItemClickEventArgs e)
        {
            ((SituacijeDokumentViewModel)this.DataContext).KreirajDokumentIzGrida(vgrdNivoDet1, "xls");
        }

        private void vgrdNivoDet1ExportPDF_ItemClick(object sender, ItemClickEventArgs e)
        {
            ((SituacijeDokumentViewModel)this.DataContext).KreirajDokumentIzGrida(vgrdNivoDet1, "pdf");
        }

        /// <summary>
        /// Passes the first detail grid's view to DataAccess.ShowDesigner, unlike the GridPreview
        /// item, which opens the print preview.
        /// </summary>
        private void vgrdNivoDet1Preview_ItemClick(object sender, ItemClickEventArgs e)
        {
            DataAccess.ShowDesigner(vgrdNivoDet1);
        }

        /// <summary>
        /// Print preview of the second detail grid's view; errors are only logged.
        /// </summary>
        private void vgrdNivoDet2GridPreview_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                this.vgrdNivoDet2.ShowPrintPreview(this);
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_vgrdNivoDet2GridPreview_ItemClick_Error");
            }
        }

        private void vgrdNivoDet2ExportXLS_ItemClick(object sender, ItemClickEventArgs e)
        {
            ((SituacijeDokumentViewModel)this.DataContext).KreirajDokumentIzGrida(vgrdNivoDet2, "xls");
        }

        private void vgrdNivoDet2ExportPDF_ItemClick(object sender, ItemClickEventArgs e)
        {
            ((SituacijeDokumentViewModel)this.DataContext).KreirajDokumentIzGrida(vgrdNivoDet2, "pdf");
        }

        /// <summary>
        /// Passes the second detail grid's view to DataAccess.ShowDesigner.
        /// </summary>
        private void vgrdNivoDet2Preview_ItemClick(object sender, ItemClickEventArgs e)
        {
            DataAccess.ShowDesigner(vgrdNivoDet2);
        }

        private void SlikaProjekt_Loaded(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// The second detail property panel is display only; its own editors are the TextEdit
        /// templates handled below.
        /// </summary>
        private void NivoDetTip2_ShowingEditor(object sender, ShowingPropertyGridEditorEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Re-initialises the NivoDetTip2 panel with BeginInit/EndInit so it shows the new current
        /// row. An open PRT_NivoKol window is then pointed at that row's IDNivoPog and activated. A
        /// row without IDNivoPog ends in the catch, which shows and logs the error.
        /// </summary>
        private void grdNivoDet2_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            this.NivoDetTip2.BeginInit();
            this.NivoDetTip2.EndInit();

            try
            {
                EltaNix.DialogViews.PRT_NivoKol Kol = Application.Current.Windows.OfType<EltaNix.DialogViews.PRT_NivoKol>().FirstOrDefault();

                if (Kol != null)
                {
                    // GetFocusedRow returns the bound object; anything that is not a Prt_Nivo
                    // leaves the window unchanged.
                    Prt_Nivo Nivo = (this.grdNivoDet2.GetFocusedRow() as Prt_Nivo);

                    if (Nivo != null)
                    {
                        Kol.idNivo = Nivo.IDNivoPog.Value;
                        Kol.Activate();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                nlog.Error(ex, "SituacijeDokumentView_grdNivoDet2_CurrentItemChanged");
            }
        }

        /// <summary>
        /// Re-initialises NivoDetTip1 when grdNivoDet1's current row changes, the same way as for
        /// the second grid.
        /// </summary>
        private void grdNivoDet1_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            this.NivoDetTip1.BeginInit();
            this.NivoDetTip1.EndInit();
        }

        /// <summary>
        /// Shared Loaded handler for the side-panel editors. It fills each editor from the selected
        /// row through PreberiTxtLastnosti, removes the border, and tints editable ones with
        /// pEditBarva when colouring is on. LoadingPodatkov stays raised for the whole method, so
        /// assigning EditValue does not feed back into TextEdit_EditValueChanged_Nivo2.
        /// </summary>
        private void TextEdit_Loaded_Nivo2(object sender, RoutedEventArgs e)
        {
            LoadingPodatkov = true;
            TextEdit tx = sender as TextEdit;
            bool editKolona = false;
            tx.ShowBorder = false;
            tx.AllowNullInput = true;
            DataAccess.txtEditLastnosti rr = PreberiTxtLastnosti(tx);
            editKolona = rr.editKolona;
            tx.EditValue = rr.EditValue;
            // CenaPonBrezPopLas is the one editor that does not accept an empty value.
            if (tx.Name == "txtEditCenaPonBrezPopLas")
            {
                tx.AllowNullInput = false;
            }
            // Tree-panel editors follow PrikaziBarvoKoloneTree and all others follow
            // PrikaziBarvoKoloneDet. The nGrid toggle handlers switch these flags.
            if (tx.Name.Contains("txtEditPopProcLasTree") || tx.Name.Contains("txtEditDdvProcLasTree") || tx.Name.Contains("txtEditPon_Opmb_PonTree")
                || tx.Name.Contains("txtEditOpomTree") || tx.Name.Contains("txtEditPopProcLasTree"))
            {
                if (editKolona && ((SituacijeDokumentViewModel)this.DataContext).PrikaziBarvoKoloneTree == true)
                {
                    // pEditBarva is a colour name such as White or Khaki, set by the toggles. The
                    // System.Drawing colour is copied channel by channel into a WPF brush.
                    System.Drawing.Color barvaGrida = System.Drawing.Color.FromName(((SituacijeDokumentViewModel)this.DataContext).pEditBarva);
                    tx.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(barvaGrida.A, barvaGrida.R, barvaGrida.G, barvaGrida.B));
                }
            }
            else
            {
                if (editKolona && ((SituacijeDokumentViewModel)this.DataContext).PrikaziBarvoKoloneDet == true)
                {
                    System.Drawing.Color barvaGrida = System.Drawing.Color.FromName(((SituacijeDokumentViewModel)this.DataContext).pEditBarva);
                    tx.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(barvaGrida.A, barvaGrida.R, barvaGrida.G, barvaGrida.B));
                }
            }
            rr = null;
            LoadingPodatkov = false;
        }
        /// <summary>
        /// Writes a side-panel edit back into the focused row of its grid, chosen by editor name:
        /// plain names go to grdNivoDet2, names ending in N1 to grdNivoDet1, and names ending in
        /// Tree to grdTreeView. When the matching toggle is checked or the column is not editable,
        /// the write is refused and the editor is reset to the cell's old value.
        /// </summary>
        private void TextEdit_EditValueChanged_Nivo2(object sender, EditValueChangedEventArgs e)
        {
            if (LoadingPodatkov == true)
            {
                return;
            }
            try
            {
                bool? nGrid_Odkleni = false;
                bool editKolona = false;
                TextEdit tx = sender as TextEdit;
                // Editors whose name contains Tree follow nGridOdkleni, and all others follow
                // nGridNivoOdkleni; the key handlers below use the same split.
                if (tx.Name.Contains("Tree"))
                {
                    nGrid_Odkleni = this.nGridOdkleni.IsChecked;
                }
                else
                {
                    nGrid_Odkleni = this.nGridNivoOdkleni.IsChecked;
                }

                string OldValue = null;

                DataAccess.txtEditLastnosti rr = PreberiTxtLastnosti(tx);
                OldValue = rr.OldValue;
                editKolona = rr.editKolona;

                // txtEditCenaPonBrezPop1 shows CenaPonBrezPop, which vgrdNivoDet2_CellValueChanged
                // fills from the unit price, so a change there is never written back.
                if (tx.Name.Contains("txtEditCenaPonBrezPop1"))
                {
                    e.Handled = false;
                    return;
                }

                // OldValue is the grid cell's value as text, taken from PreberiTxtLastnosti, so
                // the editor goes back to what the row holds.
                if (nGrid_Odkleni == true)
                {
                    e.Handled = true;
                    tx.EditValue = OldValue;
                    return;
                }

                if (editKolona == false)
                {
                    e.Handled = true;
                    tx.EditValue = OldValue;
                    return;
                }

                // Quantity, price and note columns on grdNivoDet2 get an empty string when the
                // editor is cleared. The percentage and unit price columns below get null instead.
                if (tx.Name == "txtEditKolIzvMes")
                {
                    this.grdNivoDet2.SetFocusedRowCellValue(this.grdNivoDet2.Columns["KolIzvMes"], (e.NewValue == null ? "" : e.NewValue.ToString()));
                }

                if (tx.Name == "TxtEditKolIzv")
                {
                    this.grdNivoDet2.SetFocusedRowCellValue(this.grdNivoDet2.Columns["KolIzv"], (e.NewValue == null ? "" : e.NewValue.ToString()));
                }

                if (tx.Name == "TxtEditKolObrMes")
                {
                    this.grdNivoDet2.SetFocusedRowCellValue(this.grdNivoDet2.Columns["KolObrMes"], (e.NewValue == null ? "" : e.NewValue.ToString()));
                }

                if (tx.Name == "TextEditKolObr")
                {
                    this.grdNivoDet2.SetFocusedRowCellValue(this.grdNivoDet2.Columns["KolObr"], (e.NewValue == null ? "" : e.NewValue.ToString()));
                }

                if (tx.Name == "TextEditCenaObrBrezPop")
                {
                    this.grdNivoDet2.SetFocusedRowCellValue(this.grdNivoDet2.Columns["CenaObrBrezPop"], (e.NewValue == null ? "" : e.NewValue.ToString()));
                }

                if (tx.Name == "txtEditOpom")
                {
                    this.grdNivoDet2.SetFocusedRowCellValue(this.grdNivoDet2.Columns["Opom"], (e.NewValue == null ? "" : e.NewValue.ToString()));
                }

                if (tx.Name == "txtEditPopProcLas")
                {
                    this.grdNivoDet2.SetFocusedRowCellValue(this.grdNivoDet2.Columns["PopProcLas"], (e.NewValue == null ? null : e.NewValue.ToString()));
                }

                if (tx.Name == "txtEditDDVProcLas")
                {
                    this.grdNivoDet2.SetFocusedRowCellValue(this.grdNivoDet2.Columns["DdvProcLas"], (e.NewValue == null ? null : e.NewValue.ToString()));
                }

                if (tx.Name == "txtEditCenaPonBrezPopLas")
                {
                    this.grdNivoDet2.SetFocusedRowCellValue(this.grdNivoDet2.Columns["CenaPonBrezPopLas"], (e.NewValue == null ? null : e.NewValue.ToString()));
                }

                // Editors with the N1 suffix write into grdNivoDet1, the grid used for levels that
                // have children.
                if (tx.Name == "txtEditDdvProcLasN1")
                {
                    this.grdNivoDet1.SetFocusedRowCellValue(this.grdNivoDet1.Columns["DdvProcLas"], (e.NewValue == null ? null : e.NewValue.ToString()));
                }

                if (tx.Name == "txtEditPopProcLasN1")
                {
                    this.grdNivoDet1.SetFocusedRowCellValue(this.grdNivoDet1.Columns["PopProcLas"], (e.NewValue == null ? null : e.NewValue.ToString()));
                }

                if (tx.Name == "txtEditOpomN1")
                {
                    this.grdNivoDet1.SetFocusedRowCellValue(this.grdNivoDet1.Columns["Opom"], (e.NewValue == null ? null : e.NewValue.ToString()));
                }

                // Tree editors write the document-level percentages and notes into grdTreeView's
                // focused row.
                if (tx.Name == "txtEditDdvProcLasTree")
                {
                    this.grdTreeView.SetFocusedRowCellValue(this.grdTreeView.Columns["DdvProcLas"], (e.NewValue == null ? null : e.NewValue.ToString()));
                }

                if (tx.Name == "txtEditPopProcLasTree")
                {
                    this.grdTreeView.SetFocusedRowCellValue(this.grdTreeView.Columns["PopProcLas"], (e.NewValue == null ? null : e.NewValue.ToString()));
                }

                if (tx.Name == "txtEditOpomTree")
                {
                    this.grdTreeView.SetFocusedRowCellValue(this.grdTreeView.Columns["Opom"], (e.NewValue == null ? null : e.NewValue.ToString()));
                }

                if (tx.Name == "txtEditPon_Opmb_PonTree")
                {
                    this.grdTreeView.SetFocusedRowCellValue(this.grdTreeView.Columns["Pon_Opmb_Pon"], (e.NewValue == null ? null : e.NewValue.ToString()));
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_TextEdit_EditValueChanged_Nivo2_Error");
            }
        }
        /// <summary>
        /// Swallows key presses for editors that may not change. Typing passes only for an editable
        /// column while its toggle is unchecked. A non-editable column, a checked toggle or an
        /// unknown (null) toggle state marks every key handled.
        /// </summary>
        private void TextEdit_KeyDown_Nivo2(object sender, KeyEventArgs e)
        {
            try
            {
                bool perc = true;
                bool editKolona = false;
                bool? nGrid_Odkleni = false;
                TextEdit tx = sender as TextEdit;
                if (tx.Name.Contains("Tree"))
                {
                    nGrid_Odkleni = this.nGridOdkleni.IsChecked;
                }
                else
                {
                    nGrid_Odkleni = this.nGridNivoOdkleni.IsChecked;
                }

                DataAccess.txtEditLastnosti rr = PreberiTxtLastnosti(tx);
                editKolona = rr.editKolona;

                if (editKolona == false)
                {
                    perc = true;
                }
                else
                {
                    if (nGrid_Odkleni == false)
                    {
                        perc = false;
                    }
                }
                e.Handled = perc;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_TextEdit_KeyDown_Nivo2_Error");
            }
        }
        /// <summary>
        /// Maps each side-panel editor name to three values. OldValue is the focused grid cell as
        /// text, or null. editKolona is true for the quantity and CenaObrBrezPop editors, false for
        /// txtEditCenaPonBrezPop1, and the row's *Edit flag otherwise. EditValue is read from the
        /// view model's first selected row. An unknown name returns an empty result with editKolona
        /// false; on an exception, whatever was filled so far is returned after logging.
        /// </summary>
        private DataAccess.txtEditLastnosti PreberiTxtLastnosti(TextEdit t)
        {
            DataAccess.txtEditLastnosti Res = new DataAccess.txtEditLastnosti();
            try
            {
                switch (t.Name)
                {
                    case "txtEditKolIzvMes":
                        Res.OldValue = this.grdNivoDet2.GetFocusedRowCellValue("KolIzvMes") == null ? null : this.grdNivoDet2.GetFocusedRowCellValue("KolIzvMes").ToString();
                        Res.editKolona = true;
                        // EditValue comes from SelectedPrtNivoDet[0], not from the grid cell, so
                        // detail editors show the view model's first selected detail row.
                        Res.EditValue = ((SituacijeDokumentViewModel)this.DataContext).SelectedPrtNivoDet[0].KolIzvMes;
                        break;
                    case "txtEditOpom":
                        Res.OldValue = this.grdNivoDet2.GetFocusedRowCellValue("Opom") == null ? null : this.grdNivoDet2.GetFocusedRowCellValue("Opom").ToString();
                        Res.editKolona = Convert.ToBoolean(this.grdNivoDet2.GetFocusedRowCellValue("OpomEdit").ToString());
                        Res.EditValue = ((SituacijeDokumentViewModel)this.DataContext).SelectedPrtNivoDet[0].Opom;
                        break;
                    case "TxtEditKolIzv":
                        Res.OldValue = this.grdNivoDet2.GetFocusedRowCellValue("KolIzv") == null ? null : this.grdNivoDet2.GetFocusedRowCellValue("KolIzv").ToString();
                        Res.editKolona = true;
                        Res.EditValue = ((SituacijeDokumentViewModel)this.DataContext).SelectedPrtNivoDet[0].KolIzv;
                        break;
                    case "TxtEditKolObrMes":
                        Res.OldValue = this.grdNivoDet2.GetFocusedRowCellValue("KolObrMes") == null ? null : this.grdNivoDet2.GetFocusedRowCellValue("KolObrMes").ToString();
                        Res.editKolona = true;
                        Res.EditValue = ((SituacijeDokumentViewModel)this.DataContext).SelectedPrtNivoDet[0].KolObrMes;
                        break;
                    case "TextEditKolObr":
                        Res.OldValue = this.grdNivoDet2.GetFocusedRowCellValue("KolObr") == null ? null : this.grdNivoDet2.GetFocusedRowCellValue("KolObr").ToString();
                        Res.editKolona = true;
                        Res.EditValue = ((SituacijeDokumentViewModel)this.DataContext).SelectedPrtNivoDet[0].KolObr;
                        break;
                    case "TextEditCenaObrBrezPop":
                        Res.OldValue = this.grdNivoDet2.GetFocusedRowCellValue("CenaObrBrezPop") == null ? null : this.grdNivoDet2.GetFocusedRowCellValue("CenaObrBrezPop").ToString();
                        Res.editKolona = true;
                        Res.EditValue = ((SituacijeDokumentViewModel)this.DataContext).SelectedPrtNivoDet[0].CenaObrBrezPop;
                        break;
                    case "txtEditPopProcLas":
                        Res.OldValue = this.grdNivoDet2.GetFocusedRowCellValue("PopProcLas") == null ? null : this.grdNivoDet2.GetFocusedRowCellValue("PopProcLas").ToString();
                        Res.editKolona = Convert.ToBoolean(this.grdNivoDet2.GetFocusedRowCellValue("PopProcLasEdit").ToString());
                        Res.EditValue = ((SituacijeDokumentViewModel)this.DataContext).SelectedPrtNivoDet[0].PopProcLas;
                        break;
                    case "txtEditDDVProcLas":
                        Res.OldValue = this.grdNivoDet2.GetFocusedRowCellValue("DDVProcLas") == null ? null : this.grdNivoDet2.GetFocusedRowCellValue("DDVProcLas").ToString();
                        Res.editKolona = Convert.ToBoolean(this.grdNivoDet2.GetFocusedRowCellValue("DDVProcLasEdit").ToString());
                        Res.EditValue = ((SituacijeDokumentViewModel)this.DataContext).SelectedPrtNivoDet[0].DdvProcLas;
                        break;
                    case "txtEditCenaPonBrezPopLas":
                        Res.OldValue = this.grdNivoDet2.GetFocusedRowCellValue("CenaPonBrezPopLas") == null ? null : this.grdNivoDet2.GetFocusedRowCellValue("CenaPonBrezPopLas").ToString();
                        Res.editKolona = Convert.ToBoolean(this.grdNivoDet2.GetFocusedRowCellValue("CenaPonBrezPopLasEdit").ToString());
                        Res.EditValue = ((SituacijeDokumentViewModel)this.DataContext).SelectedPrtNivoDet[0].CenaPonBrezPopLas;
                        break;
                    case "txtEditCenaPonBrezPop1":
                        Res.OldValue = this.grdNivoDet2.GetFocusedRowCellValue("CenaPonBrezPop") == null ? null : this.grdNivoDet2.GetFocusedRowCellValue("CenaPonBrezPop").ToString();
                        Res.editKolona = false;
                        Res.EditValue = ((SituacijeDokumentViewModel)this.DataContext).SelectedPrtNivoDet[0].CenaPonBrezPop;
                        break;

                    case "txtEditDdvProcLasN1":
                        Res.OldValue = this.grdNivoDet1.GetFocusedRowCellValue("DDVProcLas") == null ? null : this.grdNivoDet1.GetFocusedRowCellValue("DDVProcLas").ToString();
                        Res.editKolona = Convert.ToBoolean(this.grdNivoDet1.GetFocusedRowCellValue("DDVProcLasEdit").ToString());
                        Res.EditValue = ((SituacijeDokumentViewModel)this.DataContext).SelectedPrtNivoDet[0].DdvProcLas;
                        break;
                    case "txtEditPopProcLasN1":
                        Res.OldValue = this.grdNivoDet1.GetFocusedRowCellValue("PopProcLas") == null ? null : this.grdNivoDet1.GetFocusedRowCellValue("PopProcLas").ToString();
                        Res.editKolona = Convert.ToBoolean(this.grdNivoDet1.GetFocusedRowCellValue("PopProcLasEdit").ToString());
                        Res.EditValue = ((SituacijeDokumentViewModel)this.DataContext).SelectedPrtNivoDet[0].PopProcLas;
                        break;
                    case "txtEditOpomN1":
                        Res.OldValue = this.grdNivoDet1.GetFocusedRowCellValue("Opom") == null ? null : this.grdNivoDet1.GetFocusedRowCellValue("Opom").ToString();
                        Res.editKolona = Convert.ToBoolean(this.grdNivoDet1.GetFocusedRowCellValue("OpomEdit").ToString());
                        Res.EditValue = ((SituacijeDokumentViewModel)this.DataContext).SelectedPrtNivoDet[0].Opom;
                        break;

                    // Tree editors read their flags from grdTreeView and their values from
                    // SelectedPrtNivo[0], the first selected level.
                    case "txtEditDdvProcLasTree":
                        Res.OldValue = this.grdTreeView.GetFocusedRowCellValue("DDVProcLas") == null ? null : this.grdTreeView.GetFocusedRowCellValue("DDVProcLas").ToString();
                        Res.editKolona = Convert.ToBoolean(this.grdTreeView.GetFocusedRowCellValue("DDVProcLasEdit").ToString());
                        Res.EditValue = ((SituacijeDokumentViewModel)this.DataContext).SelectedPrtNivo[0].DdvProcLas;
                        break;
                    case "txtEditPopProcLasTree":
                        Res.OldValue = this.grdTreeView.GetFocusedRowCellValue("PopProcLas") == null ? null : this.grdTreeView.GetFocusedRowCellValue("PopProcLas").ToString();
                        Res.editKolona = Convert.ToBoolean(this.grdTreeView.GetFocusedRowCellValue("PopProcLasEdit").ToString());
                        Res.EditValue = ((SituacijeDokumentViewModel)this.DataContext).SelectedPrtNivo[0].PopProcLas;
                        break;
                    case "txtEditOpomTree":
                        Res.OldValue = this.grdTreeView.GetFocusedRowCellValue("Opom") == null ? null : this.grdTreeView.GetFocusedRowCellValue("Opom").ToString();
                        Res.editKolona = Convert.ToBoolean(this.grdTreeView.GetFocusedRowCellValue("OpomEdit").ToString());
                        Res.EditValue = ((SituacijeDokumentViewModel)this.DataContext).SelectedPrtNivo[0].Opom;
                        break;
                    case "txtEditPon_Opmb_PonTree":
                        Res.OldValue = this.grdTreeView.GetFocusedRowCellValue("Pon_Opmb_Pon") == null ? null : this.grdTreeView.GetFocusedRowCellValue("Pon_Opmb_Pon").ToString();
                        Res.editKolona = Convert.ToBoolean(this.grdTreeView.GetFocusedRowCellValue("OpomEdit").ToString());
                        Res.EditValue = ((SituacijeDokumentViewModel)this.DataContext).SelectedPrtNivo[0].Pon_Opmb_Pon;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_PreberiTxtLastnosti_Error");
            }
            return Res;
        }

        /// <summary>
        /// Range check for editors whose name contains PopProcLas or DdvProcLas, compared in upper
        /// case. A value that parses as a decimal must lie in 0..100. An empty or unparsable value
        /// is not flagged here. For example, 25 passes, and 120 fails with errPopProcLasVrednost on
        /// a PopProcLas editor or errDDVProcLas otherwise.
        /// </summary>
        private void txtEdit_Validate(object sender, ValidationEventArgs e)
        {
            int iMaxVrednost = 100;
            TextEdit tx = sender as TextEdit;
            if (tx.Name.ToUpper().Contains("POPPROCLAS") || tx.Name.ToUpper().Contains("DDVPROCLAS"))
            {
                decimal out_bit;
                bool p = (e.Value == null ? false : decimal.TryParse(e.Value.ToString(), out out_bit));
                if (e.Value != null)
                {
                    if (p == true)
                    {
                        if (Convert.ToDecimal(e.Value.ToString()) > iMaxVrednost || Convert.ToDecimal(e.Value.ToString()) < 0)
                        {
                            e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                            if (tx.Name.ToUpper().Contains("POPPROCLAS"))
                            {
                                e.ErrorContent = Properties.Resources.errPopProcLasVrednost.ToString();
                            }
                            else
                            {
                                e.ErrorContent = Properties.Resources.errDDVProcLas.ToString();
                            }
                            e.IsValid = false;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// While the matching toggle is checked, Delete, Enter and Backspace are stopped in the
        /// preview phase, before the editor acts on them. All other keys are left to
        /// TextEdit_KeyDown_Nivo2.
        /// </summary>
        private void TextEdit_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            TextEdit t = (sender as TextEdit);
            bool? nGrid_Odkleni = false;
            if (t.Name.Contains("Tree"))
            {
                nGrid_Odkleni = this.nGridOdkleni.IsChecked;
            }
            else
            {
                nGrid_Odkleni = this.nGridNivoOdkleni.IsChecked;
            }

            if (nGrid_Odkleni == true)
            {
                if (e.Key == Key.Delete || e.Key == Key.Return || e.Key == Key.Back)
                {
                    e.Handled = true;
                    return;
                }
            }
        }

        /// <summary>
        /// A new tree selection re-initialises both tree property panels, so they show the newly
        /// selected level.
        /// </summary>
        private void grdTreeView_SelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            this.NivoTip1.BeginInit();
            this.NivoTip1.EndInit();
            this.NivoTip2.BeginInit();
            this.NivoTip2.EndInit();
        }

        /// <summary>
        /// Only while nGridOdkleni is unchecked. Leaving one of the editable tree columns
        /// re-initialises the tree property panels, so a value just committed in the grid also
        /// shows there. Matching is a substring test on the previous column's FieldName.
        /// </summary>
        private void grdTreeView_CurrentColumnChanged(object sender, CurrentColumnChangedEventArgs e)
        {
            bool? na = this.nGridOdkleni.IsChecked;
            if (na == false)
            {
                if (this.NivoDetTip1 != null)
                {
                    if (e.OldColumn.FieldName.Contains("PopProcLas") || e.OldColumn.FieldName.Contains("DdvProcLas") || e.OldColumn.FieldName.Contains("Pon_Opmb_Pon"))
                    {
                        MenjavaKolon = true;
                        this.NivoTip1.BeginInit();
                        this.NivoTip1.EndInit();
                        MenjavaKolon = false;
                    }
                }
                if (this.NivoDetTip2 != null)
                {
                    if (e.OldColumn.FieldName.Contains("PopProcLas") || e.OldColumn.FieldName.Contains("DdvProcLas") || e.OldColumn.FieldName.Contains("Opom"))
                    {
                        MenjavaKolon = true;
                        this.NivoTip2.BeginInit();
                        this.NivoTip2.EndInit();
                        MenjavaKolon = false;
                    }
                }
            }
        }

        /// <summary>
        /// Leaving an editable column of grdNivoDet1 re-initialises NivoDetTip1, but only while
        /// nGridNivoOdkleni is unchecked.
        /// </summary>
        private void grdNivoDet1_CurrentColumnChanged(object sender, CurrentColumnChangedEventArgs e)
        {
            bool? na = this.nGridNivoOdkleni.IsChecked;
            if (na == false)
            {
                if (this.NivoDetTip1 != null)
                {
                    if (e.OldColumn.FieldName.Contains("PopProcLas") || e.OldColumn.FieldName.Contains("DdvProcLas") || e.OldColumn.FieldName.Contains("Opom"))
                    {
                        MenjavaKolon = true;
                        this.NivoDetTip1.BeginInit();
                        this.NivoDetTip1.EndInit();
                        MenjavaKolon = false;
                    }
                }
            }
        }

        private void grdNivoDet2_CurrentColumnChanged(object sender, CurrentColumnChangedEventArgs e)
        {
            bool? na = this.nGridNivoOdkleni.IsChecked;
            if (na == false)
            {
                if (this.NivoDetTip2 != null)
                {
                    // Because this is a substring test, KolIzv also matches KolIzvMes and KolObr
                    // also matches KolObrMes, so leaving any quantity or price column
                    // re-initialises NivoDetTip2.
                    if (e.OldColumn.FieldName.Contains("KolIzv") || e.OldColumn.FieldName.Contains("KolIzvMes") || e.OldColumn.FieldName.Contains("KolObr") || e.OldColumn.FieldName.Contains("KolObrMes") || e.OldColumn.FieldName.Contains("CenaObrBrezPop"))
                    {
                        MenjavaKolon = true;
                        this.NivoDetTip2.BeginInit();
                        this.NivoDetTip2.EndInit();
                        MenjavaKolon = false;
                    }
                }
            }
        }

        private void reOrgOpis_ContentChanged(object sender, System.EventArgs e)
        {
            try
            {
                // https://supportcenter.devexpress.com/Ticket/Details/T676663/rich-text-editor-templatecontrol-change-size-based-on-text
                RichEditControl reControl = (RichEditControl)sender;
                // The height is recalculated by RichTextEditResizeClass.RTFHeight at Render
                // priority, so it runs after the content change has been handled.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    RichTextEditResizeClass.RTFHeight(reControl);
                    return;
                }), DispatcherPriority.Render);
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "SituacijeDokumentView_reOrgOpis_ContentChanged_Error");
            }
        }

        /// <summary>
        /// Loads a description into a rich edit. reOrgOpis2 shows the first selected level's
        /// OrgOpis, and any other instance shows the first selected detail row's OrgOpis. Text that
        /// DataAccess.IsTextHTML does not see as HTML gets Tahoma at 8.2 points over the whole
        /// document range, inside one BeginUpdateCharacters/EndUpdateCharacters pair.
        /// </summary>
        private void reOrgOpis_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                string OrgOpis = String.Empty;
                RichEditControl reControl = (RichEditControl)sender;
                if (reControl.Name.Equals("reOrgOpis2"))
                {
                    reControl.HtmlText = ((SituacijeDokumentViewModel)this.DataContext).SelectedPrtNivo[0].OrgOpis;
                    OrgOpis = ((SituacijeDokumentViewModel)this.DataContext).SelectedPrtNivo[0].OrgOpis;
                }
                else
                {
                    reControl.HtmlText = ((SituacijeDokumentViewModel)this.DataContext).SelectedPrtNivoDet[0].OrgOpis;
                    OrgOpis = ((SituacijeDokumentViewModel)this.DataContext).SelectedPrtNivoDet[0].OrgOpis;
                }

                if (DataAccess.IsTextHTML(OrgOpis) == false)
                {
                    CharacterProperties cp = reControl.Document.BeginUpdateCharacters(reControl.Document.Range);
                    cp.FontName = "Tahoma";
                    cp.FontSize = 8.2f;
                    reControl.Document.EndUpdateCharacters(cp);
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "SituacijeDokumentView_reOrgOpis_Loaded_Error");
            }
        }

        /// <summary>
        /// Starts from a cancelled state and opens an editor only for PopProcLas, DdvProcLas and
        /// Pon_Opmb_Pon. Each opens only when the document's matching Dok*Edit flag is true and
        /// isNivoReadonly is not true. Any other row, a read-only state or an exception keeps the
        /// editor closed.
        /// </summary>
        private void PropertyGridControlPrtDok_ShowingEditor(object sender, ShowingPropertyGridEditorEventArgs e)
        {
            bool cancel = true;
            try
            {
                if (((SituacijeDokumentViewModel)this.DataContext).isNivoReadonly != true)
                {
                    switch (e.Row.Path)
                    {
                        case "PopProcLas":
                            if (((SituacijeDokumentViewModel)this.DataContext).SelectedItemsDok.DokPopProcLasEdit == true && ((SituacijeDokumentViewModel)this.DataContext).isNivoReadonly != true)
                            {
                                cancel = false;
                            }
                            else
                            {
                                cancel = true;
                            }
                            break;
                        case "DdvProcLas":
                            if (((SituacijeDokumentViewModel)this.DataContext).SelectedItemsDok.DokDDVProcEdit == true && ((SituacijeDokumentViewModel)this.DataContext).isNivoReadonly != true)
                            {
                                cancel = false;
                            }
                            else
                            {
                                cancel = true;
                            }
                            break;
                        case "Pon_Opmb_Pon":
                            if (((SituacijeDokumentViewModel)this.DataContext).SelectedItemsDok.DokOpmbEditEdit == true && ((SituacijeDokumentViewModel)this.DataContext).isNivoReadonly != true)
                            {
                                cancel = false;
                            }
                            else
                            {
                                cancel = true;
                            }
                            break;
                        default:
                            cancel = true;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_PropertyGridControlPrtDok_ShowingEditor_Error");
            }
            e.Cancel = cancel;
        }

        /// <summary>
        /// Applies the grids' 0..100 rule to the document's PopProcLas and DdvProcLas. An empty
        /// value passes, and a value that cannot be converted is only logged.
        /// </summary>
        private void PropertyGridControlPrtDok_ValidateCell(object sender, ValidateCellEventArgs args)
        {
            int iMaxVrednost = 100;
            try
            {
                if (args.Row.Path == "PopProcLas" || args.Row.Path == "DdvProcLas")
                {
                    if (args.NewValue != null)
                    {
                        if (Convert.ToDecimal(args.NewValue.ToString()) > iMaxVrednost || Convert.ToDecimal(args.NewValue.ToString()) < 0)
                        {
                            args.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                            if (args.Row.Path == "PopProcLas")
                            {
                                args.ErrorContent = Properties.Resources.errPopProcLasVrednost.ToString();
                            }
                            else
                            {
                                args.ErrorContent = Properties.Resources.errDDVProcLas.ToString();
                            }
                            args.IsValid = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_PropertyGridControlPrtDok_ValidateCell_Error");
            }
        }
        /// <summary>
        /// Shows the document's Logo string as an image when SelectedItemsDok has one.
        /// LoadingPodatkov is raised around the assignment and lowered on both the normal and the
        /// error path.
        /// </summary>
        private void ImageEdit_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                LoadingPodatkov = true;
                ImageEdit imEd = sender as ImageEdit; ;
                if (((SituacijeDokumentViewModel)this.DataContext).SelectedItemsDok != null && ((SituacijeDokumentViewModel)this.DataContext).SelectedItemsDok.Logo != null)
                {
                    string st = ((SituacijeDokumentViewModel)this.DataContext).SelectedItemsDok.Logo;
                    if (!String.IsNullOrEmpty(st))
                    {
                        imEd.EditValue = DataAccess.PretvoriStringVBitMapImage(st);
                    }
                }
                LoadingPodatkov = false;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_ImageEdit_Loaded_Error");
                LoadingPodatkov = false;
            }
        }
        public void NavigatedTo(DevExpress.Xpf.WindowsUI.Navigation.NavigationEventArgs e)
        {
        }

        /// <summary>
        /// Runs every time the control loads. It re-arms the one-time tree expansion, prepares the
        /// view, registers the window under the key that UserControl_Unloaded releases, and reads
        /// the previous situation used by the quantity formulas in vgrdNivoDet2_CellValueChanged.
        /// It then sets the toggles' availability from the document phase and the licence.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            _ExpandTreeView = true;
            NaloziPrtNivo();
            App.WindowAktiviraj(App.curView.SituacijeDokumentView.ToString());

            ((SituacijeDokumentViewModel)this.DataContext).PreberiPredhodnoSituacijo();

            // A null IDS_Faza counts as 0. Phase value 640 disables both toggles outright; any
            // other phase takes their enabled state from ToggleSwitchEnabled.
            int PoljeFaza = (((SituacijeDokumentViewModel)this.DataContext).SelectedItemsDok.IDS_Faza == null ? 0 : Convert.ToInt32(((SituacijeDokumentViewModel)this.DataContext).SelectedItemsDok.IDS_Faza));
            if (PoljeFaza == 640)
            {
                this.nGridNivoOdkleni.IsEnabled = false;
                this.nGridOdkleni.IsEnabled = false;
            }
            else
            {
                this.nGridNivoOdkleni.IsEnabled = ((SituacijeDokumentViewModel)this.DataContext).ToggleSwitchEnabled;
                this.nGridOdkleni.IsEnabled = ((SituacijeDokumentViewModel)this.DataContext).ToggleSwitchEnabled;
            }

            // Export starts with the KolObr column selected and KolIzv not;
            // chlSituacijaKolIzv_ItemClick and chlSituacijaKolObr_ItemClick change this later.
            if (PoljeFaza == 620)
            {
                ((SituacijeDokumentViewModel)this.DataContext).SituacijaIzvoziKolono_KolIzv = false;
                ((SituacijeDokumentViewModel)this.DataContext).SituacijaIzvoziKolono_KolObr = true;
            }
            else
            {
                ((SituacijeDokumentViewModel)this.DataContext).SituacijaIzvoziKolono_KolIzv = false;
                ((SituacijeDokumentViewModel)this.DataContext).SituacijaIzvoziKolono_KolObr = true;
            }

            // Without an active LicencaPopisAktivna, the view model's ToggleSwitchEnabled is
            // cleared and recalculation, XLS import and XML situation import are disabled.
            if (((App)Application.Current).LicencaPopisAktivna == false)
            {
                ((SituacijeDokumentViewModel)this.DataContext).ToggleSwitchEnabled = false;

                this.navBarPreracunaj.IsEnabled = false;
                this.nUvoziXLS.IsEnabled = false;
                this.UvozSituacijeIzXML.IsEnabled = false;
            }
        }

        /// <summary>
        /// When a view model arrives, the tree selects its first level, so the detail side has a
        /// row to start from. A null or empty PrtNivo leaves the selection as it is.
        /// </summary>
        private void treeListViewPrtNivo_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null && (e.NewValue as SituacijeDokumentViewModel).PrtNivo != null)
            {
                if ((e.NewValue as SituacijeDokumentViewModel).PrtNivo.Count > 0)
                {
                    this.grdTreeView.SelectedItem = (e.NewValue as SituacijeDokumentViewModel).PrtNivo[0];
                }
            }
        }

        /// <summary>
        /// Moves focus to whichever detail grid is visible before the view model recalculates the
        /// document. Afterwards the tree and the visible detail grid are refreshed.
        /// LayouPanelNivoDetTip2 is collapsed and shown again, so it is laid out anew with the
        /// recalculated values.
        /// </summary>
        private void navBarPreracunaj_Click(object sender, EventArgs e)
        {
            if (this.grdNivoDet2.Visibility == System.Windows.Visibility.Visible)
            {
                this.grdNivoDet2.Focus();
            }
            if (this.grdNivoDet1.Visibility == System.Windows.Visibility.Visible)
            {
                this.grdNivoDet1.Focus();
            }
            ((SituacijeDokumentViewModel)this.DataContext).PreracunajDokument();
            this.grdTreeView.RefreshData();
            if (this.grdNivoDet2.Visibility == System.Windows.Visibility.Visible)
            {
                this.grdNivoDet2.RefreshData();
            }
            if (this.grdNivoDet1.Visibility == System.Windows.Visibility.Visible)
            {
                this.grdNivoDet1.RefreshData();
            }

            if (LayouPanelNivoDetTip2.Visibility == System.Windows.Visibility.Visible)
            {
                LayouPanelNivoDetTip2.Visibility = System.Windows.Visibility.Collapsed;
                LayouPanelNivoDetTip2.Visibility = System.Windows.Visibility.Visible;
            }
        }


        /// <summary>
        /// The chosen Vrstica's Visina goes both to the view model's MaxStVrstic and to
        /// CustomHeight. A cleared selection changes neither.
        /// </summary>
        private void comboVrstice_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            ComboBoxEdit cb = sender as ComboBoxEdit;
            if (cb.SelectedItem != null)
            {
                ((SituacijeDokumentViewModel)this.DataContext).MaxStVrstic = ((Vrstica)cb.SelectedItem).Visina;
                CustomHeight = ((Vrstica)cb.SelectedItem).Visina;
            }
        }


        /// <summary>
        /// Fills the combo from lSteviloVrstic, showing Vrs and storing Visina, then selects index
        /// 2. CustomHeight is set to 51 last, so 51 is the value in place when this handler
        /// returns.
        /// </summary>
        private void comboVrstice_Loaded(object sender, RoutedEventArgs e)
        {
            ComboBoxEdit cb = sender as ComboBoxEdit;

            lSteviloVrstic SteviloVrstic = new lSteviloVrstic();

            cb.ItemsSource = SteviloVrstic.Vrstice;
            cb.DisplayMember = "Vrs";
            cb.ValueMember = "Visina";
            cb.EditValue = "Vrs";
            cb.SelectedIndex = 2;
            CustomHeight = 51;
        }

        /// <summary>
        /// Replaces the KrOpis, OrgOpom and Opom property headers with resource text. If FindName
        /// does not return a PropertyDefinition under one of those names, the cast or the null ends
        /// in the catch, which logs and shows the error.
        /// </summary>
        private void NivoDetTip1_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                ((PropertyDefinition)NivoDetTip1.FindName("KrOpis")).Header = Properties.Resources.modulProjektiNivoDetailTip1KrOpis.ToString();
                ((PropertyDefinition)NivoDetTip1.FindName("OrgOpom")).Header = Properties.Resources.modulProjektiNivoDetailTip1OrgOpom.ToString();
                ((PropertyDefinition)NivoDetTip1.FindName("Opom")).Header = Properties.Resources.modulProjektiNivoDetailTip1Opom.ToString();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "NivoDetTip1_Loaded");
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Shows the XML/XLS layout panel while the bar check item is checked; unchecked or null
        /// hides it.
        /// </summary>
        private void btnIzvozXML_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            DevExpress.Xpf.Bars.BarCheckItem btnChecked = sender as DevExpress.Xpf.Bars.BarCheckItem;
            bool? brr = btnChecked.IsChecked;
            if (brr == true)
            {
                this.lpLayoutXML.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.lpLayoutXML.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Each time the panel loads, the view model reads the XLS export types and the saved
        /// variants listed in grdXLSVariante.
        /// </summary>
        private void lpLayoutXML_Loaded(object sender, RoutedEventArgs e)
        {
            ((SituacijeDokumentViewModel)this.DataContext).XLS_PreberiPRT_S_XLSTipIzv();
            ((SituacijeDokumentViewModel)this.DataContext).PreberiXLSVariante();
        }

        /// <summary>
        /// Creating a variant is left entirely to the view model's XLSDok_KreirajVarianto.
        /// </summary>
        private void btnKreirajVerzijo_ItemClick(object sender, ItemClickEventArgs e)
        {
            ((SituacijeDokumentViewModel)this.DataContext).XLSDok_KreirajVarianto();
        }

        /// <summary>
        /// Deletes the current variant by its _id; nothing happens when no variant row is current.
        /// </summary>
        private void btnBrisiVerzijo_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (grdXLSVariante.CurrentItem != null)
            {
                ((SituacijeDokumentViewModel)this.DataContext).PobrisiXLSVarianto(((PRT_DokSkl)this.grdXLSVariante.CurrentItem)._id);
            }
        }

        /// <summary>
        /// Deletes the current block from the current variant after looking it up again in
        /// ocPrt_DokSklNivo by _id. A block with idTip 8, or with idTip 6 and GlRekapitulacija 1,
        /// is refused with a message and kept. The call also reads grdXLSVariante's current row, so
        /// a variant must be current.
        /// </summary>
        private void btnBrisiSklopNivo_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (grdXLSSklopNivo.CurrentItem != null)
            {

                PRT_DokSklNivo tmp = ((SituacijeDokumentViewModel)this.DataContext).ocPrt_DokSklNivo.Where(s => s._id == ((PRT_DokSklNivo)this.grdXLSSklopNivo.CurrentItem)._id).FirstOrDefault();
                if (tmp != null)
                {
                    if (tmp.idTip == 8)
                    {
                        MessageBox.Show(Properties.Resources.FormPopisiXLSBrisiSklopOsnovna.ToString());
                        return;
                    }
                    else
                    {
                        if (tmp.idTip == 6 && tmp.GlRekapitulacija == 1)
                        {
                            MessageBox.Show(Properties.Resources.FormPopisiXLSBrisiSklopGlavnaRekapitulacija.ToString());
                            return;
                        }
                    }

                    ((SituacijeDokumentViewModel)this.DataContext).XLS_PobrisiPRT_DokSklNivo(((PRT_DokSklNivo)this.grdXLSSklopNivo.CurrentItem)._id, ((PRT_DokSkl)this.grdXLSVariante.CurrentItem)._id);
                }
            }
        }
        private void btnKreirajSklop_ItemClick(object sender, ItemClickEventArgs e)
        {

        }

        /// <summary>
        /// Builds the XLS file for the focused variant through ExportPopisaVXLS. It passes the view
        /// model's message box, splash screen and save-file services, the mode string "Situacija",
        /// and whether the KolIzv column is chosen for export.
        /// </summary>
        private void btnKreirajXLS_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (grdXLSVariante.GetFocusedRow() != null)
            {
                int varx_id = ((PRT_DokSkl)this.grdXLSVariante.GetFocusedRow())._id;
                ExportPopisaVXLS.KreiranjeXLSDatotekeIzSklopa(((SituacijeDokumentViewModel)this.DataContext).SelectedItemsDok,
                   varx_id,
                   ((SituacijeDokumentViewModel)this.DataContext).MessageBoxService,
                   ((SituacijeDokumentViewModel)this.DataContext).SplashScreenService,
                   ((SituacijeDokumentViewModel)this.DataContext).SaveFileDialogService,
                   "Situacija",
                   ((SituacijeDokumentViewModel)this.DataContext).SituacijaIzvoziKolono_KolIzv);
            }
        }

        /// <summary>
        /// Selecting another variant makes the view model reload that variant's block tree.
        /// </summary>
        private void grdXLSVariante_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            if (grdXLSVariante.CurrentItem != null)
            {
                ((SituacijeDokumentViewModel)this.DataContext).XLS_PreberiPRT_DokSklNivo(((PRT_DokSkl)this.grdXLSVariante.CurrentItem)._id);
            }
        }

        /// <summary>
        /// Each edited block row goes straight to the view model's tvXLSSklopNivo_CellValueChanged.
        /// </summary>
        private void treeListViewXLSSklopNivo_CellValueChanged(object sender, DevExpress.Xpf.Grid.CellValueChangedEventArgs e)
        {
            ((SituacijeDokumentViewModel)this.DataContext).tvXLSSklopNivo_CellValueChanged(e.Row);
        }

        /// <summary>
        /// Limits which block columns can be edited, based on the focused row's idTip read as text.
        /// For type 1 only columns whose FieldName contains Opis open. For type 2, only columns
        /// containing Globina or Opis open. For type 4, only columns containing WBS or Opis open.
        /// Errors are logged and leave the editor as decided so far.
        /// </summary>
        private void treeListViewXLSSklopNivo_ShowingEditor(object sender, TreeListShowingEditorEventArgs e)
        {
            try
            {
                if (((object)grdXLSSklopNivo.GetFocusedRowCellValue("idTip")).ToString() == "1" && !e.Column.FieldName.Contains("Opis"))
                {
                    e.Cancel = true;
                }
                if (((object)grdXLSSklopNivo.GetFocusedRowCellValue("idTip")).ToString() == "2" && !e.Column.FieldName.Contains("Globina") && !e.Column.FieldName.Contains("Opis"))
                {
                    e.Cancel = true;
                }
                if (((object)grdXLSSklopNivo.GetFocusedRowCellValue("idTip")).ToString() == "3" && !e.Column.FieldName.Contains("WBS") && e.Column.FieldName.Contains("Opis"))
                {
                    e.Cancel = true;
                }
                if (((object)grdXLSSklopNivo.GetFocusedRowCellValue("idTip")).ToString() == "4" && !e.Column.FieldName.Contains("WBS") && !e.Column.FieldName.Contains("Opis"))
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "treeListViewXLSSklopNivo_ShowingEditor");
            }
        }

        /// <summary>
        /// Adds a block with type code 6 to the current variant; nothing happens without a current
        /// variant.
        /// </summary>
        private void btnSklopNovaRekapitulacija_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (grdXLSVariante.CurrentItem != null)
            {
                ((SituacijeDokumentViewModel)this.DataContext).XLS_VpisiPRT_DokSklNivo(((PRT_DokSkl)this.grdXLSVariante.CurrentItem)._id, 6);
            }
        }

        /// <summary>
        /// Adds a block with type code 7 to the current variant.
        /// </summary>
        private void btnSklopNoviPopis_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (grdXLSVariante.CurrentItem != null)
            {
                ((SituacijeDokumentViewModel)this.DataContext).XLS_VpisiPRT_DokSklNivo(((PRT_DokSkl)this.grdXLSVariante.CurrentItem)._id, 7);
            }
        }
        /// <summary>
        /// Adds a block with type code 5 to the current variant.
        /// </summary>
        private void btnSklopNovaZadnjaSituacija_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (grdXLSVariante.CurrentItem != null)
            {
                ((SituacijeDokumentViewModel)this.DataContext).XLS_VpisiPRT_DokSklNivo(((PRT_DokSkl)this.grdXLSVariante.CurrentItem)._id, 5);
            }
        }
        /// <summary>
        /// Only one block with type code 9 is allowed. If ocPrt_DokSklNivo already holds one, a
        /// message is shown and nothing is added.
        /// </summary>
        private void btnSklopNoveOpombe_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (grdXLSVariante.CurrentItem != null)
            {
                PRT_DokSklNivo tmp = ((SituacijeDokumentViewModel)this.DataContext).ocPrt_DokSklNivo.Where(s => s.idTip == 9).FirstOrDefault();
                if (tmp != null)
                {
                    MessageBox.Show(Properties.Resources.FormPopisiXLSDodajSklopOpombeZeObstajajo.ToString());
                    return;
                }
                ((SituacijeDokumentViewModel)this.DataContext).XLS_VpisiPRT_DokSklNivo(((PRT_DokSkl)this.grdXLSVariante.CurrentItem)._id, 9);
            }
        }
        /// <summary>
        /// Sets the drop effect while a single block is dragged. There is no drop without a target,
        /// from outside, or in Append position. A target that has a parent accepts Before or After
        /// only from a dragged type 4 block. Inside drops go only into type 2 targets without a
        /// GlRekapitulacija value, and only for type 4 blocks. Before or After onto a top-level
        /// target is a move.
        /// </summary>
        private void treeListViewXLSSklopNivo_DragRecordOver(object sender, DragRecordOverEventArgs e)
        {
            try
            {
                if (e.TargetRecord == null || e.IsFromOutside || e.DropPosition == DropPosition.Append || SklopiDragDrop == null && SklopiDragDrop.Count > 1)
                {
                    e.Effects = DragDropEffects.None;
                    e.Handled = true;
                    return;
                }

                PRT_DokSklNivo od = (PRT_DokSklNivo)e.TargetRecord;

                // A null _idParent gives an empty string, so this test means the target sits under
                // another block.
                if (od._idParent != null && !String.IsNullOrEmpty(od._idParent.ToString()))
                {
                    if ((e.DropPosition == DropPosition.After || e.DropPosition == DropPosition.Before) && (SklopiDragDrop[0].idTip != 4))
                    {
                        e.Effects = DragDropEffects.None;
                        e.Handled = true;
                        return;
                    }
                }

                if (e.DropPosition == DropPosition.Inside)
                {
                    // An int? without a value gives an empty string from ToString, so this checks
                    // that GlRekapitulacija has no value. For example, dragging a type 4 block
                    // into such a type 2 block moves it, while a type 6 block is refused.
                    if (od.idTip == 2 && String.IsNullOrEmpty(od.GlRekapitulacija.ToString()))
                    {
                        if (SklopiDragDrop[0].idTip != 4)
                        {
                            e.Effects = DragDropEffects.None;
                            e.Handled = true;
                            return;
                        }
                        else
                        {
                            e.Effects = DragDropEffects.Move;
                        }
                    }
                    else
                    {
                        e.Effects = DragDropEffects.None;
                        e.Handled = true;
                    }
                }
                else
                {
                    e.Effects = DragDropEffects.Move;
                }

            }
            catch (Exception ex)
            {
                nlog.Error(ex, "treeListViewXLSSklopNivo_DragRecordOver");
            }
        }

        /// <summary>
        /// Records the rows being dragged. Entries with a positive _id are cleared first, then each
        /// dragged row's _id and idTip are added. Dragging is allowed only when the list then holds
        /// exactly one entry, so multi-row drags never start.
        /// </summary>
        private void treeListViewXLSSklopNivo_StartRecordDrag(object sender, StartRecordDragEventArgs e)
        {
            try
            {
                SklopiDragDrop.RemoveAll(p => p._id > 0);
                foreach (PRT_DokSklNivo item in e.Records)
                {
                    Prt_PrtDokSklNivoDragDrop sklop = new Prt_PrtDokSklNivoDragDrop();
                    sklop._id = item._id;
                    sklop.idTip = item.idTip.Value;
                    SklopiDragDrop.Add(sklop);
                }
                if (SklopiDragDrop.Count == 1)
                {
                    e.AllowDrag = true;
                    e.Handled = true;
                }
                else
                {
                    e.AllowDrag = false;
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "treeListViewXLSSklopNivo_StartRecordDrag");
            }
        }

        /// <summary>
        /// After the drop, the block order is numbered again. The queued action collects the _id of
        /// every visible row in on-screen order and passes the list to
        /// DataAccess.PrestevilciPRT_DokSklNivoDragDrop. BeginInvoke queues this on the dispatcher,
        /// so it runs after the current drop handling has returned.
        /// </summary>
        private void treeListViewXLSSklopNivo_CompleteRecordDragDrop(object sender, CompleteRecordDragDropEventArgs e)
        {
            try
            {

                Action r = new Action(() =>
                {
                    List<int> _id = new List<int>();
                    List<PRT_DokSklNivo> tmpSklopi = new List<PRT_DokSklNivo>();

                    for (int i = 0; i < grdXLSSklopNivo.VisibleRowCount; i++)
                    {
                        int rowHandle = grdXLSSklopNivo.GetRowHandleByVisibleIndex(i);
                        _id.Add(((PRT_DokSklNivo)grdXLSSklopNivo.GetRow(rowHandle))._id);
                    }

                    bool rezDragDrop = DataAccess.PrestevilciPRT_DokSklNivoDragDrop(_id);
                });

                this.Dispatcher.BeginInvoke(r);

            }
            catch (Exception ex)
            {
                nlog.Error(ex, "treeListViewXLSSklopNivo_CompleteRecordDragDrop");
            }
        }

        /// <summary>
        /// Sets the focused row's _idParent from the drop. An Inside drop makes the target its
        /// parent. Before or After clears the parent, except next to a type 4 target that has a
        /// parent: then the row takes the target's parent and stays on that level.
        /// </summary>
        private void treeListViewXLSSklopNivo_DropRecord(object sender, DropRecordEventArgs e)
        {
            try
            {
                // A drop without a target record is logged with the current time and answered with
                // a message; nothing is changed.
                if (e.TargetRecord == null)
                {
                    nlog.Error(String.Format("TreeView ni oznacen - oznaci treeview. Datum: {0}", DateTime.Now));
                    MessageBox.Show(Properties.Resources.PonudbaOznaciteTreeView.ToString());
                    return;
                }

                if (e.DropPosition == DropPosition.Inside)
                {
                    int iIDParent = ((PRT_DokSklNivo)e.TargetRecord)._id;
                    grdXLSSklopNivo.SetFocusedRowCellValue(grdXLSSklopNivo.Columns["_idParent"], iIDParent);
                }
                else
                {
                    grdXLSSklopNivo.SetFocusedRowCellValue(grdXLSSklopNivo.Columns["_idParent"], null);
                    if (((PRT_DokSklNivo)e.TargetRecord)._idParent != null)
                    {
                        if (((PRT_DokSklNivo)e.TargetRecord).idTip == 4)
                        {
                            grdXLSSklopNivo.SetFocusedRowCellValue(grdXLSSklopNivo.Columns["_idParent"], ((PRT_DokSklNivo)e.TargetRecord)._idParent);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                nlog.Error(ex, "treeListViewXLSSklopNivo_DropRecord");
            }
        }

        /// <summary>
        /// Shows the hand cursor only if Ctrl is held when the mouse enters, matching the Ctrl
        /// check in Hyperlink_RequestNavigate. The cursor is set once on entry.
        /// </summary>
        private void hyperLinkPonudba_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var run = (Hyperlink)sender;
            if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl)
                    || System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl))
            {
                run.Cursor = Cursors.Hand;
            }
            else
            {
                run.Cursor = Cursors.Arrow;
            }
        }



        /// <summary>
        /// Checking the detail toggle switches detail editing off. Colouring stops,
        /// isNivoDetReadonly is set for the ShowingEditor handlers, and the edit colour becomes
        /// White. Both detail panels are re-initialised if loaded, so their editors pick up the new
        /// state, and an open PRT_NivoKol window is made read-only.
        /// </summary>
        private void nGridNivoOdkleni_Checked(object sender, RoutedEventArgs e)
        {
            ((SituacijeDokumentViewModel)this.DataContext).PrikaziBarvoKoloneDet = false;
            ((SituacijeDokumentViewModel)this.DataContext).isNivoDetReadonly = true;
            ((SituacijeDokumentViewModel)this.DataContext).pEditBarva = "White";

            if (NivoDetTip2 != null)
            {
                if (NivoDetTip2.IsLoaded)
                {
                    this.NivoDetTip2.BeginInit();
                    this.NivoDetTip2.EndInit();
                }
            }

            if (NivoDetTip1 != null)
            {
                if (NivoDetTip1.IsLoaded)
                {
                    this.NivoDetTip1.BeginInit();
                    this.NivoDetTip1.EndInit();
                }
            }

            EltaNix.DialogViews.PRT_NivoKol r1 = Application.Current.Windows.OfType<EltaNix.DialogViews.PRT_NivoKol>().FirstOrDefault();
            if (r1 != null)
            {
                r1.isReadonlyForma = true;
            }
        }

        /// <summary>
        /// Unchecking reverses every step: colouring returns with Khaki, detail editing is allowed
        /// again, the loaded panels are re-initialised, and an open PRT_NivoKol window becomes
        /// editable.
        /// </summary>
        private void nGridNivoOdkleni_Unchecked(object sender, RoutedEventArgs e)
        {
            ((SituacijeDokumentViewModel)this.DataContext).PrikaziBarvoKoloneDet = true;
            ((SituacijeDokumentViewModel)this.DataContext).isNivoDetReadonly = false;
            ((SituacijeDokumentViewModel)this.DataContext).pEditBarva = "Khaki";

            if (NivoDetTip2 != null)
            {
                if (NivoDetTip2.IsLoaded)
                {
                    this.NivoDetTip2.BeginInit();
                    this.NivoDetTip2.EndInit();
                }
            }

            if (NivoDetTip1 != null)
            {
                if (NivoDetTip1.IsLoaded)
                {
                    this.NivoDetTip1.BeginInit();
                    this.NivoDetTip1.EndInit();
                }
            }

            EltaNix.DialogViews.PRT_NivoKol r1 = Application.Current.Windows.OfType<EltaNix.DialogViews.PRT_NivoKol>().FirstOrDefault();
            if (r1 != null)
            {
                r1.isReadonlyForma = false;
            }
        }

        /// <summary>
        /// The tree toggle only switches the colouring of editable tree editors and re-initialises
        /// the loaded tree panels. isNivoReadonly is left as it is.
        /// </summary>
        private void nGridOdkleni_Checked(object sender, RoutedEventArgs e)
        {
            ((SituacijeDokumentViewModel)this.DataContext).PrikaziBarvoKoloneTree = false;

            if (NivoTip1 != null)
            {
                if (NivoTip1.IsLoaded)
                {
                    this.NivoTip1.BeginInit();
                    this.NivoTip1.EndInit();
                }
            }

            if (NivoTip2 != null)
            {
                if (NivoTip2.IsLoaded)
                {
                    this.NivoTip2.BeginInit();
                    this.NivoTip2.EndInit();
                }
            }
        }

        private void nGridOdkleni_Unchecked(object sender, RoutedEventArgs e)
        {
            ((SituacijeDokumentViewModel)this.DataContext).PrikaziBarvoKoloneTree = true;

            if (NivoTip1 != null)
            {
                if (NivoTip1.IsLoaded)
                {
                    this.NivoTip1.BeginInit();
                    this.NivoTip1.EndInit();
                }
            }

            if (NivoTip2 != null)
            {
                if (NivoTip2.IsLoaded)
                {
                    this.NivoTip2.BeginInit();
                    this.NivoTip2.EndInit();
                }
            }
        }

        private void chlSituacijaKolIzv_CheckedChanged(object sender, ItemClickEventArgs e)
        {

        }

        private void chlSituacijaKolObr_CheckedChanged(object sender, ItemClickEventArgs e)
        {

        }

        /// <summary>
        /// The two check items work as a pair. Checking KolIzv chooses it for export and drops
        /// KolObr, and unchecking it chooses KolObr, so after either click exactly one of the view
        /// model's two flags is true.
        /// </summary>
        private void chlSituacijaKolIzv_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (chlSituacijaKolIzv != null)
            {
                if (chlSituacijaKolIzv.IsChecked.Value)
                {
                    ((SituacijeDokumentViewModel)this.DataContext).SituacijaIzvoziKolono_KolIzv = true;
                    ((SituacijeDokumentViewModel)this.DataContext).SituacijaIzvoziKolono_KolObr = false;
                }
                else
                {
                    ((SituacijeDokumentViewModel)this.DataContext).SituacijaIzvoziKolono_KolIzv = false;
                    ((SituacijeDokumentViewModel)this.DataContext).SituacijaIzvoziKolono_KolObr = true;
                }
            }
        }

        /// <summary>
        /// Mirror of the KolIzv item: checked chooses KolObr, unchecked chooses KolIzv.
        /// </summary>
        private void chlSituacijaKolObr_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (chlSituacijaKolObr != null)
            {
                if (chlSituacijaKolObr.IsChecked.Value)
                {
                    ((SituacijeDokumentViewModel)this.DataContext).SituacijaIzvoziKolono_KolIzv = false;
                    ((SituacijeDokumentViewModel)this.DataContext).SituacijaIzvoziKolono_KolObr = true;
                }
                else
                {
                    ((SituacijeDokumentViewModel)this.DataContext).SituacijaIzvoziKolono_KolIzv = true;
                    ((SituacijeDokumentViewModel)this.DataContext).SituacijaIzvoziKolono_KolObr = false;
                }
            }
        }

        /// <summary>
        /// Runs the view model's UvozSituacijo with the same steps as navBarPreracunaj_Click: focus
        /// the visible detail grid first, then refresh the grids and re-show LayouPanelNivoDetTip2.
        /// </summary>
        private void NavBarItem_Click(object sender, EventArgs e)
        {
            if (this.grdNivoDet2.Visibility == System.Windows.Visibility.Visible)
            {
                this.grdNivoDet2.Focus();
            }
            if (this.grdNivoDet1.Visibility == System.Windows.Visibility.Visible)
            {
                this.grdNivoDet1.Focus();
            }
            ((SituacijeDokumentViewModel)this.DataContext).UvozSituacijo();
            this.grdTreeView.RefreshData();
            if (this.grdNivoDet2.Visibility == System.Windows.Visibility.Visible)
            {
                this.grdNivoDet2.RefreshData();
            }
            if (this.grdNivoDet1.Visibility == System.Windows.Visibility.Visible)
            {
                this.grdNivoDet1.RefreshData();
            }
            if (LayouPanelNivoDetTip2.Visibility == System.Windows.Visibility.Visible)
            {
                LayouPanelNivoDetTip2.Visibility = System.Windows.Visibility.Collapsed;
                LayouPanelNivoDetTip2.Visibility = System.Windows.Visibility.Visible;
            }

        }

        /// <summary>
        /// Opens the XML layout panel by clicking btnIzvozXML only when it is unchecked. A checked
        /// or null state is left alone, so an open panel stays open.
        /// </summary>
        private void NavBarItem_Click_1(object sender, EventArgs e)
        {
            bool? resModality = this.btnIzvozXML.IsChecked;
            if (resModality == false)
            {
                this.btnIzvozXML.PerformClick();
            }
        }

        /// <summary>
        /// Opens the modal PRT_SitPodr dialog for the parent document. Its view model gets this
        /// document's view model as parent and IDDok_parent as IDDOK_Pog. Without an active licence
        /// the form is editable; with one, Situacije.PreracunInUrejanjePodrazitevSituacije decides
        /// read-only from this document's _id. Data is loaded before ShowDialog blocks.
        /// </summary>
        private void btnSitPodrazitve_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                DialogViews.PRT_SitPodr r1 = new DialogViews.PRT_SitPodr();
                PRT_SitPodrViewModel vmPodr = DevExpress.Mvvm.POCO.ViewModelSource.Create<PRT_SitPodrViewModel>();
                ((ISupportParentViewModel)vmPodr).ParentViewModel = (SituacijeDokumentViewModel)this.DataContext;
                r1.DataContext = vmPodr;
                ((PRT_SitPodrViewModel)r1.DataContext).IDDOK_Pog = ((SituacijeDokumentViewModel)this.DataContext).SelectedItemsDok.IDDok_parent.Value;
                if (((App)Application.Current).LicencaPopisAktivna == false)
                {
                    ((PRT_SitPodrViewModel)r1.DataContext).isReadonlyForma = false;
                }
                else
                {
                    ((PRT_SitPodrViewModel)r1.DataContext).isReadonlyForma = Situacije.PreracunInUrejanjePodrazitevSituacije(((SituacijeDokumentViewModel)this.DataContext).SelectedItemsDok._id);
                }
                ((PRT_SitPodrViewModel)r1.DataContext).OsveziPodatke();
                r1.ShowDialog();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "SituacijeDokument_btnSitPodrazitve_ItemClick");
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Brings an existing PRT_NivoKol window to the front, or opens one for the selected detail
        /// row. A new window needs at least one selected row that is not of type Nivo. It is set up
        /// for column KolIzv and quantity kind 1, read-only when the detail grid is, with the
        /// parent document id, this document's Obdo and StDecKol, which defaults to 2.
        /// </summary>
        private void btnOdpriPRT_NivoKol_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // če je odprto preklop
                bool r = Application.Current.Windows.OfType<EltaNix.DialogViews.PRT_NivoKol>().Any();

                if (r == true)
                {
                    var Kol = Application.Current.Windows.OfType<EltaNix.DialogViews.PRT_NivoKol>().FirstOrDefault();
                    if (Kol != null)
                    {
                        Kol.Activate();
                        Kol.Topmost = true;
                    }
                }
                else
                {
                    if (((SituacijeDokumentViewModel)this.DataContext).SelectedPrtNivoDet.Count > 0 && ((SituacijeDokumentViewModel)this.DataContext).SelectedPrtNivoDet[0].IDS_NivoTip != (int)DataAccess.NivoTip.Nivo)
                    {
                        EltaNix.DialogViews.PRT_NivoKol Kol = new EltaNix.DialogViews.PRT_NivoKol(null, this, true)
                        {
                            isReadonlyForma = ((SituacijeDokumentViewModel)this.DataContext).isNivoDetReadonly,
                            GridColumnName = "KolIzv",
                            IDS_NivoKolVrs = 1,
                            id_iddok_parent = ((SituacijeDokumentViewModel)this.DataContext).SelectedItemsDok.IDDok_parent.Value,
                            Obdo = ((SituacijeDokumentViewModel)this.DataContext).SelectedItemsDok.Obdo,
                            StDecKol_parent = ((SituacijeDokumentViewModel)this.DataContext).SelectedItemsDok.StDecKol == null ? 2 : (int)((SituacijeDokumentViewModel)this.DataContext).SelectedItemsDok.StDecKol
                        };
                        List<string> ObdobjaIzPredhodniSituacij = new List<string>();
                        SQLiteConnection db = mFunctions.SQLConnection();
                        int idDokPar = ((SituacijeDokumentViewModel)this.DataContext).SelectedItemsDok.IDDok_parent.Value;
                        // Obdo values of every document with IDS_DokTip 60 under the same parent
                        // are collected as text for the window's ObdoList.
                        List<Prt_Dok> PredhodnaSit = db.Table<Prt_Dok>().Where(dok => dok.IDDok_parent == idDokPar && dok.IDS_DokTip == 60).ToList();
                        if (PredhodnaSit != null)
                        {
                            foreach (Prt_Dok pre in PredhodnaSit)
                            {
                                ObdobjaIzPredhodniSituacij.Add(pre.Obdo.ToString());
                            }
                        }
                        Kol.ObdoList = ObdobjaIzPredhodniSituacij;
                        // The window is pointed at the row's IDNivoPog and kept on top;
                        // grdNivoDet2_CurrentItemChanged points it at other rows later.
                        Kol.idNivo = ((SituacijeDokumentViewModel)this.DataContext).SelectedPrtNivoDet[0].IDNivoPog.Value;
                        Kol.Topmost = true;
                        Kol.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Popis_btnOdpriPRT_NivoKol_ItemClick");
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// After the view model imports a large XLS document, the tree and the visible detail grid
        /// are refreshed and LayouPanelNivoDetTip2 is shown again. Unlike the recalculation and
        /// import commands, no grid is focused first.
        /// </summary>
        private void nUvoziXLS_Click(object sender, EventArgs e)
        {
            ((SituacijeDokumentViewModel)this.DataContext).UvoziXLSVelikDokument();
            this.grdTreeView.RefreshData();
            if (this.grdNivoDet2.Visibility == System.Windows.Visibility.Visible)
            {
                this.grdNivoDet2.RefreshData();
            }
            if (this.grdNivoDet1.Visibility == System.Windows.Visibility.Visible)
            {
                this.grdNivoDet1.RefreshData();
            }
            if (LayouPanelNivoDetTip2.Visibility == System.Windows.Visibility.Visible)
            {
                LayouPanelNivoDetTip2.Visibility = System.Windows.Visibility.Collapsed;
                LayouPanelNivoDetTip2.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private class KolicinePriUrejanjuSituacij
        {
            public KolicinePriUrejanjuSituacij()
            {
            }
        }
    }
}
