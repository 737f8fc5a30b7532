/*
 * Code-behind for a WPF view, driven by a PonudbeViewModel held in DataContext, that shows a
 * hierarchy of levels in a tree grid with detail grids and property panels beside it. The user can
 * edit a few price, percentage and remark fields, print or PDF-export several reports, import or
 * synchronise XML, and build XLS export variants by dragging blocks in a second tree.
 * ToggleVisibility switches between the main layout and a print preview, using grdPrint's
 * visibility and the _Tiskam flag set by the print handlers. Property-panel editors write into the
 * focused grid row but are locked by per-row "…Edit" columns and by the nGridOdkleni and
 * nGridNivoOdkleni toggles. LoadingPodatkov mutes the change handlers while editors are being
 * filled.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.NavBar;
using DevExpress.XtraGrid;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.RichEdit;
using System.IO;
using DevExpress.Xpf.Editors;
using System.Windows.Media.Imaging;
using DevExpress.XtraReports.Parameters;
using System.Windows.Input;
using DevExpress.Xpf.WindowsUI.Navigation;
using DevExpress.Mvvm;
using DevExpress.XtraPrinting;
using System.IO.Compression;
using System.Data.SqlClient;
using DevExpress.Pdf.Printing;
using DevExpress.Data;

namespace EltaNix.Views
{
    /// <summary>
    /// Interaction logic for PonudbeView.xaml
    /// </summary>
    public partial class PonudbeView : UserControl
    {
        /// <summary>
        /// Set to true while the Loaded handlers fill editors in code, so the EditValueChanged
        /// handlers return at once instead of treating those assignments as user edits and writing
        /// them back into the grids.
        /// </summary>
        bool LoadingPodatkov;

        #region "RESOURCES"
        /// <summary>
        /// One logger shared by all instances of this view. Every handler that catches an exception
        /// writes it here under a message naming the handler.
        /// </summary>
        private static NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Row height used by the view's bindings, default 50.0. comboVrstice sets it from the
        /// chosen line-count entry's Visina, and comboVrstice_Loaded starts it at 51.
        /// </summary>
        public static readonly DependencyProperty CustomHeightProperty = DependencyProperty.Register("CustomHeight", typeof(double), typeof(PonudbeView), new UIPropertyMetadata(50.0));

        /// <summary>
        /// CLR wrapper for CustomHeightProperty, so code and bindings read and write the same
        /// dependency-property value.
        /// </summary>
        public double CustomHeight
        {
            get { return (double)GetValue(CustomHeightProperty); }
            set { SetValue(CustomHeightProperty, value); }
        }
        #endregion "RESOURCES"

        #region "INITIALIZATION"
        /// <summary>
        /// After InitializeComponent, the view starts outside print mode, with the tree marked for
        /// its first expansion and the XLS layout panel hidden. Its toggle button starts unchecked,
        /// so the two agree.
        /// </summary>
        public PonudbeView()
        {
            InitializeComponent();
            // _Tiskam is false, so the first ToggleVisibility call from NaloziPrtNivo takes the
            // normal layout path.
            _Tiskam = false;
            _ExpandTreeView = true;
            // The XLS variant panel stays hidden until btnIzvozXML is checked.
            // btnIzvozXML_CheckedChanged keeps this visibility in step with the button.
            lpLayoutXML.Visibility = System.Windows.Visibility.Collapsed;
            btnIzvozXML.IsChecked = false;
        }

        /// <summary>
        /// True while a report is shown in the print area. NatisniReport_Click sets it.
        /// ToggleVisibility, btnNaz_Click and btnNazajPrint_Click clear it when they return to the
        /// main layout.
        /// </summary>
        bool _Tiskam;

        /// <summary>
        /// Set to true only for the moment a property grid is re-initialised after the current grid
        /// column changes, and set back to false right after EndInit.
        /// </summary>
        bool MenjavaKolon;
        /// <summary>
        /// Ids and kinds (idTip) of the XLS block rows being dragged. StartRecordDrag fills it and
        /// DragRecordOver reads its first entry to decide where a drop may go.
        /// </summary>
        List<Prt_PrtDokSklNivoDragDrop> SklopiDragDrop = new List<Prt_PrtDokSklNivoDragDrop>();


        /// <summary>
        /// Nullable document id field of the view.
        /// </summary>
        int? _idDok;
        /// <summary>
        /// When true, the next NaloziPrtNivo call expands the tree to level 1 and then clears the
        /// flag, so later reloads keep the user's expansion. UserControl_Loaded sets it again.
        /// </summary>
        bool _ExpandTreeView = true;

        /// <summary>
        /// On unload, the view model is told to release its resources first, and then the app-wide
        /// window registry is told this view is no longer active. UserControl_Loaded registers it
        /// as active.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ((PonudbeViewModel)this.DataContext).UnloadUserControl();

            // The key string comes from the curView enum member, the same key that WindowAktiviraj
            // uses on load.
            App.WindowDeaktiviraj(App.curView.PonudbeView.ToString());
        }
        /// <summary>
        /// Nazaj
        /// </summary>
        bool btnBackCanExec() { return true; }
        /// <summary>
        /// Back command used while the print preview is showing. It closes the preview and rebuilds
        /// the main layout. Errors are logged and also shown to the user.
        /// </summary>
        void btnBackClick()
        {
            try
            {
                // The preview must be collapsed before ToggleVisibility runs, because
                // ToggleVisibility picks its branch from grdPrint's visibility. If it were still
                // visible, the call would re-apply the print layout.
                if (grdPrint.Visibility==System.Windows.Visibility.Visible)
                {
                    grdPrint.Visibility = System.Windows.Visibility.Collapsed;
                }

                // With grdPrint collapsed, this call takes the else branch. That branch resets
                // _Tiskam if it was set, restores the docks and nav groups, and swaps the back
                // command to BackAdornerClick.
                ToggleVisibility();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_btnBackClick_Error");
                MessageBox.Show(ex.Message);
            }       
        }
        /// <summary>
        /// Nazaj ob kliku nazaj adorner (ne zapri okno) 
        /// </summary>
        private void BackAdornerClick()
        {
            // Back command for the normal layout. Navigation back is left to the view model's
            // PojdiNazaj. Errors are logged and shown in a message box.
            try
            {
                ((PonudbeViewModel)this.DataContext).PojdiNazaj();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_BackAdornerClick_Error");
                MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// Naloži vse PRT_Nivo
        /// </summary>
        private void NaloziPrtNivo()
        {
            // Refreshes the whole main layout after the level data is (re)bound: restores
            // visibility, shows the project image, expands the tree once and focuses a row. Called
            // from UserControl_Loaded and after each XML import or sync. Exceptions are only
            // logged, with no message box.
            try
            {
                // Run first so the docks and nav groups are visible before the image and tree are
                // touched.
                ToggleVisibility();

                Prt_Pro pro = ((PonudbeViewModel)this.DataContext).SelectedItems;
                bool PrikaziSliko = false;

                // The project image comes from the selected project's Sli string, which
                // DataAccess.PretvoriStringVBitMapImage turns into a bitmap. A null project, a
                // null Sli or an empty Sli all fall through to the default image below.
                if (pro != null && pro.Sli != null && pro.Sli.Length > 0)
                {
                    SlikaProjekt.Source = null;

                    SlikaProjekt.BeginInit();
                    SlikaProjekt.EditValue = DataAccess.PretvoriStringVBitMapImage(pro.Sli);
                    SlikaProjekt.EndInit();
                    PrikaziSliko = true;
                }

                // Fallback is a packaged image loaded by relative URI, so the image box is never
                // left empty when a project has no picture.
                if (!PrikaziSliko)
                {
                    BitmapImage logo = new BitmapImage(new Uri(@"/Image/ProjektPelvonorIzbran.png", UriKind.Relative));
                    SlikaProjekt.BeginInit();
                    SlikaProjekt.Source = logo;
                    SlikaProjekt.EndInit();
                }

                // Expands only to the first level, and only once per load, because the flag is
                // cleared right after. Later calls from import or sync leave the user's expanded
                // nodes as they are.
                if(_ExpandTreeView)
                {
                    treeListViewPrtNivo.BeginInit();
                    treeListViewPrtNivo.ExpandToLevel(1);
                    treeListViewPrtNivo.EndInit();

                    _ExpandTreeView = false;
                }

                // With at least one level loaded, the tree takes keyboard focus and the focused
                // row moves to visible index 1. That raises CurrentItemChanged, which loads the
                // detail grid. With no levels, focus is not moved.
                if(((PonudbeViewModel)this.DataContext).PrtNivo.Count>0)
                { 
                    treeListViewPrtNivo.Focus();
                    treeListViewPrtNivo.MoveFocusedRow(1);
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_NaloziPrtNivo_Error");
            }         
        }

        /// <summary>
        /// Back button for the print area. Like btnBackClick it hides the preview before
        /// ToggleVisibility so the normal layout is restored. It then also clears _Tiskam
        /// explicitly.
        /// </summary>
        private void btnNaz_Click(object sender, RoutedEventArgs e)
        {
            if (grdPrint.Visibility == System.Windows.Visibility.Visible)
            {
                grdPrint.Visibility = System.Windows.Visibility.Collapsed;
            }
            ToggleVisibility();
            _Tiskam = false;

            
        }//private void btnNaz_Click(object sender, RoutedEventArgs e)

        /// <summary>
        /// Expands the level tree to its first level.
        /// </summary>
        private void NazajNaPregledProjektov(object sender, RoutedEventArgs e)
        {
            treeListViewPrtNivo.ExpandToLevel(1);
        }
        /// <summary>
        /// Switches the view between two layouts based on grdPrint's visibility. If the preview is
        /// visible, the docks and splitter are hidden, only the print nav group stays, and Back
        /// closes the preview. Otherwise the docks, splitter and all four nav groups are shown, the
        /// document group is activated, and Back navigates away. Exceptions are logged only.
        /// </summary>
        private void ToggleVisibility()
        {
            bool _SkrijPrint = false;
            try
            {
                if (grdPrint.Visibility==System.Windows.Visibility.Visible)
                {
                    dockPrtNivo.Visibility = System.Windows.Visibility.Collapsed;
                    dockPrtNivoDet.Visibility = System.Windows.Visibility.Collapsed;

                    nDokumenti.IsVisible = false;
                    nDokumentiUvozIzvoz.IsVisible = false;
                    nDokumentiNatisni.IsVisible = true;
                    nDokumentiIzvozXML.IsVisible = false;

                    gridSplitter.Visibility = System.Windows.Visibility.Collapsed;
                    // The header is set twice in this branch. The second assignment, to
                    // modulProjekti, is the value that stays.
                    Ador.Header = Properties.Resources.modulProjektiNivo.ToString();

                    // A new DelegateCommand is created on each toggle, so the Back button always
                    // points to the handler of the current layout: btnBackClick here,
                    // BackAdornerClick in the normal layout.
                    Ador.BackCommand = new DevExpress.Mvvm.DelegateCommand(btnBackClick, btnBackCanExec);
                    Ador.Header = Properties.Resources.modulProjekti.ToString();

                }
                else
                {
                    // Reaching this branch with _Tiskam still set means the preview had been
                    // shown. It is collapsed again and the flag cleared before the normal layout
                    // is rebuilt.
                    if(_Tiskam)
                    {
                        grdPrint.Visibility = System.Windows.Visibility.Collapsed;
                        _Tiskam = false;
                        _SkrijPrint = true;
                    }

                    // Because the block above always leaves _Tiskam false, this block runs on
                    // every pass through the else branch.
                    if (!_Tiskam)
                    {
                        dockPrtNivo.Visibility = System.Windows.Visibility.Visible;
                        dockPrtNivoDet.Visibility = System.Windows.Visibility.Visible;

                        nDokumenti.IsVisible = true;
                        nDokumentiUvozIzvoz.IsVisible = true;
                        nDokumentiNatisni.IsVisible = true;
                        nDokumentiIzvozXML.IsVisible = true;

                        // Makes the document group the active one in the nav panel each time the
                        // main layout is restored.
                        navPanelView.SetActiveGroup(nDokumenti);

                        gridSplitter.Visibility = System.Windows.Visibility.Visible;
                        Ador.Header = Properties.Resources.modulProjekti.ToString();

                        Ador.BackCommand = new DevExpress.Mvvm.DelegateCommand(BackAdornerClick, btnBackCanExec);
                    }
                }//if (grdPrint.Visibility == System.Windows.Visibility.Visible)
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_ToggleVisibility_Error");
            }         
        }//private void ToggleVisibility()
        #endregion "INITIALIZATION"

        #region "Eventi grida"
        /// <summary>
        /// Runs when the focused level in the tree changes. It asks the view model to load that
        /// level's detail rows, then picks which detail grid and property panel to show, and
        /// finally chooses between the document panel and the level panel. Errors, for example a
        /// node not found for the item, are logged only.
        /// </summary>
        private void grdTreeView_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            Object kljuc = e.NewItem;

            try
            {
                if (e != null)
                {
                    // No new item means nothing to load. The grids keep showing the previous
                    // level.
                    if (e.NewItem == null) return;

                    // The tree node is needed for HasChildren below and for its Content when
                    // choosing the side panel.
                    TreeListNode node = treeListViewPrtNivo.GetNodeByContent(kljuc);

                    int? idnivo;
                    // The nullable IDNivo is passed through as is. A level without an id asks the
                    // view model for the details of a null level.
                    idnivo = ((Prt_Nivo)e.NewItem).IDNivo == null ? (int?)null : ((Prt_Nivo)e.NewItem).IDNivo;

                    ((PonudbeViewModel)this.DataContext).PreberiPrtNivoDetail(idnivo);

                    // When the view model's PrikazNivojev is off, every level uses the second
                    // detail grid and the Tip2 property panel, whether or not it has children.
                    if (!((PonudbeViewModel)this.DataContext).PrikazNivojev)
                    {
                        grdNivoDet1.Visibility = System.Windows.Visibility.Collapsed;
                        grdNivoDet2.Visibility = System.Windows.Visibility.Visible;
                        NivoTip1.Visibility = System.Windows.Visibility.Visible;
                        LayouPanelNivoDetTip1.Visibility = System.Windows.Visibility.Hidden;
                        LayouPanelNivoDetTip2.Visibility = System.Windows.Visibility.Visible;

                        // ItemsSource is set to null and then back to the view model's collection
                        // so the grid rebinds even if the collection instance is the same one as
                        // before.
                        grdNivoDet2.ItemsSource = null;
                        grdNivoDet2.ItemsSource = ((PonudbeViewModel)this.DataContext).PrtNivoDet;
                    }
                    else
                    {
                        // With PrikazNivojev on, a level that has child nodes shows grdNivoDet1
                        // with the Tip1 panel. A leaf level shows grdNivoDet2 with the Tip2 panel.
                        if (node.HasChildren == true)
                        {
                            grdNivoDet1.Visibility = System.Windows.Visibility.Visible;
                            grdNivoDet2.Visibility = System.Windows.Visibility.Collapsed;
                            NivoTip1.Visibility = System.Windows.Visibility.Visible;
                            LayouPanelNivoDetTip1.Visibility = System.Windows.Visibility.Visible;
                            LayouPanelNivoDetTip2.Visibility = System.Windows.Visibility.Hidden;

                            grdNivoDet1.ItemsSource = null;
                            grdNivoDet1.ItemsSource = ((PonudbeViewModel)this.DataContext).PrtNivoDet;
                        }
                        else
                        {
                            grdNivoDet1.Visibility = System.Windows.Visibility.Collapsed;
                            grdNivoDet2.Visibility = System.Windows.Visibility.Visible;
                            NivoTip1.Visibility = System.Windows.Visibility.Visible;
                            LayouPanelNivoDetTip1.Visibility = System.Windows.Visibility.Hidden;
                            LayouPanelNivoDetTip2.Visibility = System.Windows.Visibility.Visible;

                            grdNivoDet2.ItemsSource = null;
                            grdNivoDet2.ItemsSource = ((PonudbeViewModel)this.DataContext).PrtNivoDet;
                        }
                    }

                    // Negative IDNivo values select the document property panel
                    // (LayouPanelTreeViewDok). Zero and positive values select the level panel.
                    // For example, a node with IDNivo -1 shows the document panel.
                    if (((Prt_Nivo)node.Content).IDNivo < 0)
                    {
                        LayouPanelTreeViewDok.Visibility = System.Windows.Visibility.Visible;
                        LayouPanelTreeViewNivo.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else
                    {
                        LayouPanelTreeViewDok.Visibility = System.Windows.Visibility.Hidden;
                        LayouPanelTreeViewNivo.Visibility = System.Windows.Visibility.Visible;
                    }

                }//if (e != null)
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_grdTreeView_CurrentItemChanged_Error");
            }         
        }//private void grdTreeView_CurrentItemChanged(object sender, DevExpress.Xpf.Grid.CurrentItemChangedEventArgs e)
        /// <summary>
        /// Onemogoèanja
        /// 
        /// DGrid PRT_NivoDet
        /// </summary>

        private void vgrdNivoDet1_ShowingEditor(object sender, DevExpress.Xpf.Grid.ShowingEditorEventArgs e)
        {
            // Decides whether a cell in the first detail grid may enter edit mode. The whole grid
            // is locked when the view model reports isNivoDetReadonly. Otherwise each editable
            // field is allowed only when its companion "…Edit" column in the focused row holds
            // true, and Sif, KrOpis and Opis are cancelled for any row. If a flag cell is null,
            // ToString throws, the error is logged, and the editor opens.
            try
            {
                if (e.Row != null)
                {

                    if (((PonudbeViewModel)this.DataContext).isNivoDetReadonly == true)
                    {
                        e.Cancel = true;
                    }
                    else
                    {

                        // Each flag is read as a string and parsed by Convert.ToBoolean, so it
                        // must read "True" or "False" (any case). Any other text throws and lands
                        // in the catch.
                        if (e.Column.FieldName == "PopProcLas")
                        {
                            if (!Convert.ToBoolean(grdNivoDet1.GetFocusedRowCellValue("PopProcLasEdit").ToString()))
                            {
                                e.Cancel = true;
                            }


                        }

                        if (e.Column.FieldName == "DdvProcLas")
                        {
                            if (!Convert.ToBoolean(grdNivoDet1.GetFocusedRowCellValue("DDVProcLasEdit").ToString()))
                            {
                                e.Cancel = true;
                            }

                        }

                        if (e.Column.FieldName == "Opom")
                        {
                            if (!Convert.ToBoolean(grdNivoDet1.GetFocusedRowCellValue("OpomEdit").ToString()))
                            {
                                e.Cancel = true;
                            }
                        }

                        if (e.Column.FieldName == "CenaPonBrezPopLas")
                        {
                            if (!Convert.ToBoolean(grdNivoDet1.GetFocusedRowCellValue("CenaPonBrezPopLasEdit").ToString()))
                            {
                                e.Cancel = true;
                            }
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
        /// Same editing rules as vgrdNivoDet1_ShowingEditor, applied to grdNivoDet2. The flags are
        /// read from grdNivoDet2's focused row, and Sif, KrOpis and Opis are blocked for any row.
        /// </summary>
        private void vgrdNivoDet2_ShowingEditor(object sender, DevExpress.Xpf.Grid.ShowingEditorEventArgs e)
        {
            try
            {
                if (e.Row != null)
                {

                    if (((PonudbeViewModel)this.DataContext).isNivoDetReadonly == true)
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        if (e.Column.FieldName == "PopProcLas")
                        {
                            if (!Convert.ToBoolean(grdNivoDet2.GetFocusedRowCellValue("PopProcLasEdit").ToString()))
                            {
                                e.Cancel = true;
                            }


                        }

                        if (e.Column.FieldName == "DdvProcLas")
                        {
                            if (!Convert.ToBoolean(grdNivoDet2.GetFocusedRowCellValue("DDVProcLasEdit").ToString()))
                            {
                                e.Cancel = true;
                            }

                        }

                        if (e.Column.FieldName == "Opom")
                        {
                            if (!Convert.ToBoolean(grdNivoDet2.GetFocusedRowCellValue("OpomEdit").ToString()))
                            {
                                e.Cancel = true;
                            }
                        }

                        if (e.Column.FieldName == "CenaPonBrezPopLas")
                        {
                            if (!Convert.ToBoolean(grdNivoDet2.GetFocusedRowCellValue("CenaPonBrezPopLasEdit").ToString()))
                            {
                                e.Cancel = true;
                            }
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
        /// TreeList PRT_Nivo
        /// </summary>
        private void treeListViewPrtNivo_ShowingEditor(object sender, DevExpress.Xpf.Grid.TreeList.TreeListShowingEditorEventArgs e)
        {
            // Edit gate for the level tree. isNivoReadonly locks all columns. The four editable
            // fields follow their "…Edit" flags read from grdTreeView's focused row, and WBSOpis
            // and KrOpis are always cancelled. A missing node (e.Node null) leaves the editor
            // allowed.
            try
            {
                if (e.Node != null)
                {

                    if (((PonudbeViewModel)this.DataContext).isNivoReadonly == true)
                    {
                        e.Cancel = true;
                    }
                    else
                    {

                        if (e.Column.FieldName == "PopProcLas")
                        {
                            if (!Convert.ToBoolean(grdTreeView.GetFocusedRowCellValue("PopProcLasEdit").ToString()))
                            {
                                e.Cancel = true;
                            }


                        }

                        if (e.Column.FieldName == "DdvProcLas")
                        {
                            if (!Convert.ToBoolean(grdTreeView.GetFocusedRowCellValue("DDVProcLasEdit").ToString()))
                            {
                                e.Cancel = true;
                            }

                        }

                        if (e.Column.FieldName == "Opom")
                        {
                            if (!Convert.ToBoolean(grdTreeView.GetFocusedRowCellValue("OpomEdit").ToString()))
                            {
                                e.Cancel = true;
                            }
                        }

                        if (e.Column.FieldName == "CenaPonBrezPopLas")
                        {
                            if (!Convert.ToBoolean(grdTreeView.GetFocusedRowCellValue("CenaPonBrezPopLasEdit").ToString()))                        
                            {
                                e.Cancel = true;
                            }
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
        }//private void treeListViewPrtNivo_ShowingEditor(object sender, TreeListShowingEditorEventArgs e)

        /// <summary>
        /// Validacija v gridu
        /// </summary>

        private void GridColumn_Validate(object sender, DevExpress.Xpf.Grid.GridCellValidationEventArgs e)
        {
            // Cell validation shared by grid columns. PopProcLas and DdvProcLas must lie between 0
            // and 100 inclusive, and CenaPonBrezPopLas must not be negative. A failed check marks
            // the cell invalid with a warning and a resource message. For example, 120 in
            // PopProcLas is rejected and 100 passes. Text that Convert.ToDecimal cannot parse
            // throws, is logged, and leaves the cell valid.
            int Odstotek = 100;
            try
            { 
                if (e.Column.FieldName == "PopProcLas")
                {
                    if (e.Value != null)
                    {
                        // The value is converted from its string form with the current culture, so
                        // a decimal comma or point is read according to the user's locale.
                        if (Convert.ToDecimal(e.Value.ToString()) > Odstotek || Convert.ToDecimal(e.Value.ToString()) < 0)
                        {
                            e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning;
                            e.ErrorContent = Properties.Resources.errPopProcLasVrednost.ToString();
                            e.IsValid = false;
                            return;
                        }
                    }
                }//if (e.Column.FieldName == "PopProcLas")

                if (e.Column.FieldName == "DdvProcLas")
                {
                    if (e.Value != null)
                    {
                        if (Convert.ToDecimal(e.Value.ToString()) > Odstotek || Convert.ToDecimal(e.Value.ToString()) < 0)
                        {
                            e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning;
                            e.ErrorContent = Properties.Resources.errDDVProcLas.ToString();
                            e.IsValid = false;
                            return;
                        }
                    }
                }

                if (e.Column.FieldName == "CenaPonBrezPopLas")
                {
                    if (e.Value != null)
                    {
                        if (Convert.ToDecimal(e.Value.ToString()) < 0)
                        {
                            e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning;
                            e.ErrorContent = Properties.Resources.errVnosCenaPonBrezPopLas.ToString();
                            e.IsValid = false;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_GridColumn_Validate_Error");
            }           
        }
        #endregion "Eventi grida"

        #region "Izpis"
        /// <summary>
        /// Zagon tiskanja PrvaStran in Rekapitulacijo
        /// </summary>

        private void NatisniReport_Click(object sender, EventArgs e)
        {
            // Print entry point for the report items in the nav bar. The clicked item's Name
            // selects the report, and the view model's TiskajDokument confirms and prepares
            // PrintPrtNivo. If its first parameter set asks for PDF, the report is exported to a
            // file. Otherwise it is rendered in the on-screen preview. Any failure hides the
            // splash screen, is logged and is shown.
            try
            {
                // The item Name is the report key compared below: PrvaStran, Rekapitulacija,
                // Podrobno or GradbenaKnjiga. Any other name still switches the layout but builds
                // no report.
                string imeReporta = (sender as NavBarItem).Name;
                ((PonudbeViewModel)this.DataContext).TiskajDokument(imeReporta);

                // Nothing happens unless the view model reports that printing was confirmed. This
                // also guards the PrintPrtNivo[0] and LParametri[0] indexing below.
                if (((PonudbeViewModel)this.DataContext).isPrintConfirmed == true)
                {
                    // For preview, grdPrint is made visible and _Tiskam set before
                    // ToggleVisibility, so the print layout is applied. For PDF export, the
                    // preview source is cleared and the normal layout restored, because the output
                    // goes to a file.
                    if (((PonudbeViewModel)this.DataContext).PrintPrtNivo[0].LParametri[0].ExportPDF == false)
                    {
                        grdPrint.Visibility = System.Windows.Visibility.Visible;
                        _Tiskam = true;
                        ToggleVisibility();
                    }
                    else
                    { 
                        dokPrint.DocumentSource = null;
                        grdPrint.Visibility = System.Windows.Visibility.Collapsed;
                        _Tiskam = false;
                        ToggleVisibility();
                    }

                    if (imeReporta == "PrvaStran")
                    {
                        // First-page report. IzpisPopisa is turned off on the shared print model
                        // before binding, so this report is built from PrintPrtNivo with that flag
                        // false.
                        EltaNix.Reports.PrintPrtDokPrvaStran reportPrvaStran = new EltaNix.Reports.PrintPrtDokPrvaStran();

                        ((PonudbeViewModel)this.DataContext).PrintPrtNivo[0].IzpisPopisa=false;

                        reportPrvaStran.DataSource = ((PonudbeViewModel)this.DataContext).PrintPrtNivo;

                        if (((PonudbeViewModel)this.DataContext).PrintPrtNivo[0].LParametri[0].ExportPDF == false)
                        {
                            // The Datum parameter carries today's date as a short date string.
                            // RequestParameters is false, so the report does not ask the user for
                            // it.
                            DevExpress.XtraReports.Parameters.Parameter parameter1 = new DevExpress.XtraReports.Parameters.Parameter();
                            parameter1.Name = "Datum";
                            parameter1.Type = typeof(string);
                            reportPrvaStran.Parameters.Add(parameter1);
                            reportPrvaStran.Parameters["Datum"].Value = DateTime.Now.ToShortDateString();
                            reportPrvaStran.Parameters["Datum"].Visible = true;
                            reportPrvaStran.RequestParameters = false;

                            // The preview control gets the report first. CreateDocument(true) then
                            // builds the pages in the background while the preview shows them.
                            dokPrint.DocumentSource = reportPrvaStran;
                            reportPrvaStran.CreateDocument(true);
                        }
                        else
                        {
                            // The target path comes from the view model. An empty or null path
                            // (for example, a cancelled save dialog) skips the export without any
                            // message.
                            string potPDF = ((PonudbeViewModel)this.DataContext).VrniPotPDFDatoteke();

                            if (!string.IsNullOrEmpty(potPDF))
                            {
                                DevExpress.XtraReports.UI.PdfStreamingExporter pdfExporter = new DevExpress.XtraReports.UI.PdfStreamingExporter(reportPrvaStran, true);

                                try
                                {
                                    ((PonudbeViewModel)this.DataContext).SplashScreenService.ShowSplashScreen();

                                    ((PonudbeViewModel)this.DataContext).SplashScreenService.SetSplashScreenState(Properties.Resources.SplashScreenExporting);

                                    // The splash screen is shown with the exporting text during
                                    // the streamed export, then hidden. The user is offered to
                                    // open the file, which is started with the default program
                                    // only if it exists.
                                    pdfExporter.Export(potPDF);

                                    if (((PonudbeViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive) ((PonudbeViewModel)this.DataContext).SplashScreenService.HideSplashScreen();

                                    if (System.Windows.MessageBox.Show(Properties.Resources.exportXLSMsgBoxKoncanIzvoz, "", System.Windows.MessageBoxButton.OKCancel) == System.Windows.MessageBoxResult.OK)
                                    {
                                        if (System.IO.File.Exists(potPDF)) System.Diagnostics.Process.Start(potPDF);
                                    }

                                }
                                catch (Exception ex)
                                {
                                    if (((PonudbeViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive) ((PonudbeViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
                                    // The export failure is rethrown as a new exception carrying
                                    // only the message, so the outer catch logs it and shows it to
                                    // the user.
                                    throw new Exception(ex.Message.ToString());
                                }
                                finally
                                {
                                    pdfExporter = null;
                                }
                            }
                        }
                    }//if (imeReporta == "PrvaStran")


                    if (imeReporta == "Rekapitulacija")
                    {
                        // Recap report. It follows the same preview-or-PDF path as the first page,
                        // with the same Datum parameter, but does not change IzpisPopisa.
                        EltaNix.Reports.PrintPrtDokRekapitulacija reportRekapitulacija = new EltaNix.Reports.PrintPrtDokRekapitulacija();

                        reportRekapitulacija.DataSource = ((PonudbeViewModel)this.DataContext).PrintPrtNivo;

                        if (((PonudbeViewModel)this.DataContext).PrintPrtNivo[0].LParametri[0].ExportPDF == false)
                        {
                            DevExpress.XtraReports.Parameters.Parameter parameter1 = new DevExpress.XtraReports.Parameters.Parameter();
                            parameter1.Name = "Datum";
                            parameter1.Type = typeof(string);
                            reportRekapitulacija.Parameters.Add(parameter1);
                            reportRekapitulacija.Parameters["Datum"].Value = DateTime.Now.ToShortDateString();
                            reportRekapitulacija.Parameters["Datum"].Visible = true;
                            reportRekapitulacija.RequestParameters = false;

                            dokPrint.DocumentSource = reportRekapitulacija;
                            reportRekapitulacija.CreateDocument(true);
                        }
                        else
                        {
                            string potPDF = ((PonudbeViewModel)this.DataContext).VrniPotPDFDatoteke();

                            if (!string.IsNullOrEmpty(potPDF))
                            {
                                DevExpress.XtraReports.UI.PdfStreamingExporter pdfExporter = new DevExpress.XtraReports.UI.PdfStreamingExporter(reportRekapitulacija, true);

                                try
                                {
                                    ((PonudbeViewModel)this.DataContext).SplashScreenService.ShowSplashScreen();

                                    ((PonudbeViewModel)this.DataContext).SplashScreenService.SetSplashScreenState(Properties.Resources.SplashScreenExporting);
                                    pdfExporter.Export(potPDF);

                                    if (((PonudbeViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive) ((PonudbeViewModel)this.DataContext).SplashScreenService.HideSplashScreen();

                                    if (System.Windows.MessageBox.Show(Properties.Resources.exportXLSMsgBoxKoncanIzvoz, "", System.Windows.MessageBoxButton.OKCancel) == System.Windows.MessageBoxResult.OK)
                                    {
                                        if (System.IO.File.Exists(potPDF)) System.Diagnostics.Process.Start(potPDF);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    if (((PonudbeViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive) ((PonudbeViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
                                    throw new Exception(ex.Message.ToString());
                                }
                                finally
                                {
                                    pdfExporter = null;
                                }

                            }
                        }
                    }//if (imeReporta == "Rekapitulacija")

                    if (imeReporta == "Podrobno")
                    {
                        // Detailed report. Preview works as for the other reports, but PDF export
                        // is handed to the view model's IzvozPorocilaPDF. txtIzvoz is visible only
                        // while that call runs.
                        EltaNix.Reports.PrintPrtNivoDetail_txt reportPodrobno = new EltaNix.Reports.PrintPrtNivoDetail_txt();

                        reportPodrobno.DataSource = ((PonudbeViewModel)this.DataContext).PrintPrtNivo;

                        if (((PonudbeViewModel)this.DataContext).PrintPrtNivo[0].LParametri[0].ExportPDF == false)
                        {
                            DevExpress.XtraReports.Parameters.Parameter parameter1 = new DevExpress.XtraReports.Parameters.Parameter();
                            parameter1.Name = "Datum";
                            parameter1.Type = typeof(string);
                            reportPodrobno.Parameters.Add(parameter1);
                            reportPodrobno.Parameters["Datum"].Value = DateTime.Now.ToShortDateString();
                            reportPodrobno.Parameters["Datum"].Visible = true;
                            reportPodrobno.RequestParameters = false;

                            dokPrint.DocumentSource = reportPodrobno;
                            reportPodrobno.CreateDocument(true);
                        }
                        else
                        {
                            // _Tiskam is cleared and a full garbage collection forced before the
                            // PDF export is handed to the view model.
                            _Tiskam = false;
                            GC.Collect();
                            txtIzvoz.Visibility = System.Windows.Visibility.Visible;
                            ((PonudbeViewModel)this.DataContext).IzvozPorocilaPDF(reportPodrobno, false);

                            txtIzvoz.Visibility = System.Windows.Visibility.Hidden;
                        }
                    }//if (imeReporta == "Podrobno")

                    // Builds the data for the build-book report by combining every printed level
                    // with its quantity rows. This branch always goes to the on-screen preview,
                    // even when ExportPDF is set.
                    if (imeReporta == "GradbenaKnjiga")
                    {
                        int? _IdDokParent;

                        EltaNix.Reports.PrintPredlogaGradbenaKnjigaNivoKol printPredlogaGradbenaKnjigaNivoKol = new EltaNix.Reports.PrintPredlogaGradbenaKnjigaNivoKol();
                        List<PRT_NivoKol> ltblPRT_NivoKolPoRed = new List<PRT_NivoKol>();
                        PonudbeReportClass.lPrt_NivoNivoKol lPrt_NivoNivoKol = new PonudbeReportClass.lPrt_NivoNivoKol();

                        // Opens a local SQLite connection through mFunctions to read the quantity
                        // rows directly from the PRT_NivoKol table.
                        SQLite.SQLiteConnection _PovezavaSQLite = mFunctions.SQLConnection();
                        _IdDokParent = new int?();
                        _IdDokParent = ((PonudbeViewModel)this.DataContext).SelectedItemsDok._id;
                        // The document-level PrikaziVrednostPredizmer setting decides the
                        // PRT_NivoKolNeObstaja flag on levels that do have quantity rows: true
                        // when the setting is off, false when it is on.
                        bool _PrikaziVrednostNaplacilaBrez = ((PonudbeViewModel)this.DataContext).PrintPrtNivo[0].LParametri[0].PrikaziVrednostPredizmer;

                        // Loads, in one query, only rows whose parent document is the selected
                        // document and whose kind (IDS_NivoKolVrs) is 1. The loop below then
                        // filters them per level in memory.
                        ltblPRT_NivoKolPoRed =
                            _PovezavaSQLite.Table<PRT_NivoKol>().Where(r1 => r1._id_dok_Parent == _IdDokParent && r1.IDS_NivoKolVrs == 1).ToList();

                        // Each level yields one output row per matching quantity row. A level with
                        // no quantity rows yields a single row with no quantity fields and
                        // PRT_NivoKolNeObstaja set to true, so every level appears in the report.
                        foreach (Prt_Nivo PRTNivo in ((PonudbeViewModel)this.DataContext).PrintPrtNivo[0].LPrtNivo)
                        {
                            List<PRT_NivoKol> lKL = ltblPRT_NivoKolPoRed.Where(e1 => e1.IDNivo == PRTNivo.IDNivo).ToList();

                            if (lKL.Count > 0)
                            {
                                // Largest StDecKol among this level's rows, copied onto each of
                                // them. For example, rows with StDecKol 2 and 3 all get
                                // Kol_MaxStDecKol 3. If every value is null, 0 is used.
                                int? maxStDecKol = lKL.Max(h => h.StDecKol);

                                foreach (PRT_NivoKol prt_NivoKol in lKL)
                                {
                                    PonudbeReportClass.Prt_NivoNivoKol prt_NivoKolPodatki = new PonudbeReportClass.Prt_NivoNivoKol();
                                    prt_NivoKolPodatki.IDNivo = PRTNivo.IDNivo;
                                    prt_NivoKolPodatki.IDNivoPrej = PRTNivo.IDNivoPrej;
                                    prt_NivoKolPodatki.KrOpis = PRTNivo.KrOpis;
                                    prt_NivoKolPodatki.IDNivoPrejOpis = PRTNivo.IDNivoPrejOpis;
                                    prt_NivoKolPodatki.WBSOpis = PRTNivo.WBSOpis;
                                    prt_NivoKolPodatki.OrgOpis = PRTNivo.OrgOpis;
                                    prt_NivoKolPodatki.MerEnota = PRTNivo.MerEnotaKrOpis;
                                    prt_NivoKolPodatki.Kol = PRTNivo.Kol;
                                    prt_NivoKolPodatki.CenaPon = PRTNivo.CenaPon;
                                    prt_NivoKolPodatki.CenaPonBrezPop = PRTNivo.CenaPonBrezPop;
                                    prt_NivoKolPodatki.Kol_Zap = prt_NivoKol.Zap;
                                    prt_NivoKolPodatki.Kol_Sif = prt_NivoKol.Sif;
                                    prt_NivoKolPodatki.Kol_Opis = prt_NivoKol.Opis;
                                    prt_NivoKolPodatki.Kol_Opom = prt_NivoKol.Opom;
                                    prt_NivoKolPodatki.Kol_Calc_Formula = prt_NivoKol.Calc_Formula;
                                    prt_NivoKolPodatki.Kol_Calc_Result = prt_NivoKol.Calc_Result;
                                    prt_NivoKolPodatki.Kol_BLB_Obdo = prt_NivoKol.BLB_Obdo;
                                    prt_NivoKolPodatki.Kol_StDecKol = prt_NivoKol.StDecKol;
                                    prt_NivoKolPodatki.Kol_MaxStDecKol = maxStDecKol == null ? 0: maxStDecKol;
                                    prt_NivoKolPodatki.PRT_NivoKolNeObstaja = _PrikaziVrednostNaplacilaBrez ? false: true;

                                    lPrt_NivoNivoKol.Add(prt_NivoKolPodatki);
                                }
                            }
                            else
                            {
                                PonudbeReportClass.Prt_NivoNivoKol prt_NivoKolPodatki = new PonudbeReportClass.Prt_NivoNivoKol();
                                prt_NivoKolPodatki.IDNivo = PRTNivo.IDNivo;
                                prt_NivoKolPodatki.IDNivoPrej = PRTNivo.IDNivoPrej;
                                prt_NivoKolPodatki.KrOpis = PRTNivo.KrOpis;
                                prt_NivoKolPodatki.IDNivoPrejOpis = PRTNivo.IDNivoPrejOpis;
                                prt_NivoKolPodatki.WBSOpis = PRTNivo.WBSOpis;
                                prt_NivoKolPodatki.OrgOpis = PRTNivo.OrgOpis;
                                prt_NivoKolPodatki.MerEnota = PRTNivo.MerEnotaKrOpis;
                                prt_NivoKolPodatki.Kol = PRTNivo.Kol;
                                prt_NivoKolPodatki.CenaPon = PRTNivo.CenaPon;
                                prt_NivoKolPodatki.CenaPonBrezPop = PRTNivo.CenaPonBrezPop;
                                prt_NivoKolPodatki.Kol_MaxStDecKol = 0;
                                prt_NivoKolPodatki.PRT_NivoKolNeObstaja = true;

                                lPrt_NivoNivoKol.Add(prt_NivoKolPodatki);
                            }
                        }//foreach(Prt_Nivo PRTNivo in ((PonudbeViewModel)this.DataContext).PrintPrtNivo[0].LPrtNivo)

                        // Overall maximum StDecKol across all output rows. Sorting descending puts
                        // null values last, so the first row carries the largest value. With no
                        // rows, or only nulls, the result stays 0. For example, values null, 1 and
                        // 4 give 4.
                        int _MaxStDecKol = 0;
                        int? IntStDecKol = lPrt_NivoNivoKol.OrderByDescending(o => o.Kol_StDecKol).FirstOrDefault()?.Kol_StDecKol;
                        if (IntStDecKol != null) _MaxStDecKol = int.Parse(IntStDecKol.ToString());

                        ((PonudbeViewModel)this.DataContext).PrintPrtNivo[0].MaxStDecKol = _MaxStDecKol;
                        ((PonudbeViewModel)this.DataContext).PrintPrtNivo[0].lPrt_NivoNivoKol = lPrt_NivoNivoKol;

                        // The combined rows and the maximum are stored on PrintPrtNivo[0] before
                        // it is bound, so the report reads them from the same object as the other
                        // print data.
                        printPredlogaGradbenaKnjigaNivoKol.DataSource = ((PonudbeViewModel)this.DataContext).PrintPrtNivo;
                        DevExpress.XtraReports.Parameters.Parameter parameter1 = new DevExpress.XtraReports.Parameters.Parameter();
                        parameter1.Name = "Datum";
                        parameter1.Type = typeof(string);
                        printPredlogaGradbenaKnjigaNivoKol.Parameters.Add(parameter1);
                        printPredlogaGradbenaKnjigaNivoKol.Parameters["Datum"].Value = DateTime.Now.ToShortDateString();
                        printPredlogaGradbenaKnjigaNivoKol.Parameters["Datum"].Visible = true;
                        printPredlogaGradbenaKnjigaNivoKol.RequestParameters = false;

                        dokPrint.DocumentSource = printPredlogaGradbenaKnjigaNivoKol;
                        printPredlogaGradbenaKnjigaNivoKol.CreateDocument(true);
                    }//if (imeReporta == "GradbenaKnjiga")


                    // Set after any confirmed print, including PDF exports. When ToggleVisibility
                    // next runs with grdPrint collapsed, it clears the flag again.
                    _Tiskam = true;
                }//if (((PonudbeViewModel)this.DataContext).isPrintConfirmed == true)
            }

            catch (Exception ex)
            {
                if (((PonudbeViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive) ((PonudbeViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
                nlog.Error(ex, "PonudbeView_NatisniReport_Click_Error");
                MessageBox.Show(ex.Message);
            }


        }//private void NatisniReport_Click(object sender, EventArgs e)
        /// <summary>
        /// Klik gumba nazaj iz pregleda
        /// dokPrint
        /// </summary>
        private void btnNazajPrint_Click(object sender, RoutedEventArgs e)
        {
            // Leaves the print preview: grdPrint is collapsed before ToggleVisibility so the main
            // layout comes back.
            grdPrint.Visibility = System.Windows.Visibility.Collapsed;
            ToggleVisibility();
            _Tiskam = false;
        }
        #endregion "Izpis"
        #region "Spremembe v gridu"
        /// <summary>
        /// Preraèun (CenaPon) glede na Kol in CenaPonBrezPopLas
        /// </summary>
        private void vgrdNivoDet2_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Keeps the derived values of grdNivoDet2's focused row in step with edits. A new
            // CenaPonBrezPopLas is copied into CenaPonBrezPop when it differs, and VredBrezPop is
            // recomputed as Kol times the price. A change to the Kol column recomputes it from the
            // stored price. The view model's grdiNivo_CellValueChanged is then called, even if a
            // step above failed.
            try
            {
                if (e.Column.FieldName == "CenaPonBrezPopLas")
                {
                    // The values are unboxed as Decimal?, so the column must hold decimal values.
                    // Any other boxed type throws and skips the recalculation.
                    if ((Decimal?)e.Value != (Decimal?)e.OldValue) grdNivoDet2.SetFocusedRowCellValue(grdNivoDet2.Columns["CenaPonBrezPop"], e.Value);
                    string Kol = grdNivoDet2.GetFocusedRowCellValue(grdNivoDet2.Columns["Kol"]).ToString();
                    grdNivoDet2.SetFocusedRowCellValue(grdNivoDet2.Columns["VredBrezPop"], IzracunVredBrezPop(Kol, e.Value.ToString()));
                }


                // This match is on the column's Name, while the price branch matches FieldName.
                // The Kol column must carry the Name "Kol" for this branch to run.
                if (e.Column.Name == "Kol")
                {
                    string CenaPonBrezPopLas = grdNivoDet2.GetFocusedRowCellValue(grdNivoDet2.Columns["CenaPonBrezPopLas"]).ToString();
                    grdNivoDet2.SetFocusedRowCellValue(grdNivoDet2.Columns["VredBrezPop"], IzracunVredBrezPop(e.Value.ToString(), CenaPonBrezPopLas));
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_vgrdNivoDet2_CellValueChanged_Error");
            }           
            ((PonudbeViewModel)this.DataContext).grdiNivo_CellValueChanged(e.Row);
        }
        /// <summary>
        /// Computes quantity times price from their string forms. If either string is null or empty
        /// the result is 0. For example, Kol "4" and price "12.5" give 50. Non-numeric text makes
        /// Convert.ToDecimal throw to the caller.
        /// </summary>
        private decimal IzracunVredBrezPop(string Kol, string CenaPonBrezPopLas)
        {
            decimal VredBrezPop;

            if (!string.IsNullOrEmpty(Kol) && !string.IsNullOrEmpty(CenaPonBrezPopLas))
            {
                VredBrezPop = Convert.ToDecimal(Kol) * Convert.ToDecimal(CenaPonBrezPopLas);
            }
            else
            {
                VredBrezPop = 0;
            }

            return VredBrezPop;
        }//private decimal IzracunVredBrezPop(string Kol, string CenaPonBrezPopLas)
        #endregion "Spremembe v gridu"

        #region "Puš"
        private void vgrdNivoDet1_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }
        #endregion "Puš"
        #region "HyperLink Str 2"
        /// <summary>
        /// The description link only acts on Ctrl+click, where it opens the view model's
        /// description dialog. e.Handled is set in every case, so no browser navigation happens.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Click the hyperlink while holding the Ctrl key.  
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                ((PonudbeViewModel)this.DataContext).DialogNivoOpisiShow();

            }
            e.Handled = true;
        }
        #endregion "HyperLink Str 2"

        #region "TreeView events"
        /// <summary>
        /// A double-click on an expand button or on the indicator header toggles every node at
        /// once. The choice follows the first root node: if it is expanded, all nodes collapse,
        /// otherwise all expand. An empty tree throws on Nodes[0], and the error is logged.
        /// </summary>
        private void treeListViewPrtNivo_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            { 
                bool isExpandButtonClick = IsExpandButton(e.OriginalSource as DependencyObject);
                if (isExpandButtonClick)
                {
                    if (treeListViewPrtNivo.Nodes[0].IsExpanded == true)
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
        }//private void treeListViewPrtNivo_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        /// <summary>
        /// Walks up the visual tree from the clicked element until it reaches an element that
        /// carries a row handle, or the root. A TreeListView on the way means the click was not on
        /// a button. A TreeListNodeExpandButton or an IndicatorColumnHeader means it was. Reaching
        /// a row cell without finding one returns false.
        /// </summary>
        protected internal bool IsExpandButton(DependencyObject obj)
        {
            try
            { 
                for (DependencyObject dependencyObject = obj; dependencyObject != null && DataViewBase.GetRowHandle(dependencyObject) == (object)null; dependencyObject = DevExpress.Xpf.Core.Native.LayoutHelper.GetParent(dependencyObject))
                {
                    if (dependencyObject is TreeListView) return false;
                    if (dependencyObject is TreeListNodeExpandButton) return true;
                    if (dependencyObject is IndicatorColumnHeader) return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_IsExpandButton_Error");
                return false;
            }
        }//protected internal bool IsExpandButton(DependencyObject obj)
        /// <summary>
        /// Double-clicking a row expands it if the focused node is collapsed and collapses it
        /// otherwise. The node is chosen by the clicked row handle, and the expanded state is taken
        /// from the focused node.
        /// </summary>
        private void treeListViewPrtNivo_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            try { 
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
    
        }//private void treeListViewPrtNivo_RowDoubleClick(object sender, RowDoubleClickEventArgs e)

        /// <summary>
        /// The document property grid is display-only: every editor request is cancelled.
        /// </summary>
        private void TreeViewDok_ShowingEditor(object sender, DevExpress.Xpf.PropertyGrid.ShowingPropertyGridEditorEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// The level property grid NivoTip1 is display-only in the same way.
        /// </summary>
        private void TreeViewNivo1_ShowingEditor(object sender, DevExpress.Xpf.PropertyGrid.ShowingPropertyGridEditorEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Grid print preview of the level tree, with this view as owner. Errors are logged only.
        /// </summary>
        private void treeListViewPrtNivoGridPreview_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            { 
                treeListViewPrtNivo.ShowPrintPreview(this);
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_treeListViewPrtNivoGridPreview_ItemClick_Error");
            }
        }

        /// <summary>
        /// Export of the level tree is handed to the view model, with the format key "xls" or
        /// "pdf".
        /// </summary>
        private void treeListViewPrtNivoExportXLS_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            ((PonudbeViewModel)this.DataContext).KreirajDokumentIzTreeView(treeListViewPrtNivo, "xls");
        }

        private void treeListViewPrtNivoExportPDF_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            ((PonudbeViewModel)this.DataContext).KreirajDokumentIzTreeView(treeListViewPrtNivo, "pdf");
        }
        #endregion "TreeView events"
        #region "Grid events"
        /// <summary>
        /// Print preview of the first detail grid. The handlers below hand XLS and PDF export of
        /// the same grid to the view model, and open the report designer for it through
        /// DataAccess.ShowDesigner.
        /// </summary>
        private void vgrdNivoDet1GridPreview_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try 
            {
                vgrdNivoDet1.ShowPrintPreview(this);
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_vgrdNivoDet1GridPreview_ItemClick_Error");
            }
        }

        private void vgrdNivoDet1ExportXLS_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            ((PonudbeViewModel)this.DataContext).KreirajDokumentIzGrida(vgrdNivoDet1, "xls");
        }//private void vgrdNivoDet1ExportXLS_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)

        private void vgrdNivoDet1ExportPDF_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        { 
            ((PonudbeViewModel)this.DataContext).KreirajDokumentIzGrida(vgrdNivoDet1, "pdf");
        }

        private void vgrdNivoDet1Preview_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            DataAccess.ShowDesigner(vgrdNivoDet1);
        }
        /// <summary>
        /// Same preview, export and designer actions as for vgrdNivoDet1, applied to the second
        /// detail grid.
        /// </summary>
        private void vgrdNivoDet2GridPreview_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try 
            { 
                vgrdNivoDet2.ShowPrintPreview(this);
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_vgrdNivoDet2GridPreview_ItemClick_Error");
            }
        }

        private void vgrdNivoDet2ExportXLS_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            ((PonudbeViewModel)this.DataContext).KreirajDokumentIzGrida(vgrdNivoDet2, "xls");
        }

        private void vgrdNivoDet2ExportPDF_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            ((PonudbeViewModel)this.DataContext).KreirajDokumentIzGrida(vgrdNivoDet2, "pdf");
        }

        private void vgrdNivoDet2Preview_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            DataAccess.ShowDesigner(vgrdNivoDet2);
        }
        #endregion "Grid events"
        #region "PropertyGrid"
        /// <summary>
        /// Marks the image's Loaded event as handled so it does not travel on to parent elements.
        /// </summary>
        private void SlikaProjekt_Loaded(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// The Tip2 detail property grid never opens its own editors. Values are edited through the
        /// templated TextEdits, whose handlers write to the grid.
        /// </summary>
        private void NivoDetTip2_ShowingEditor(object sender, DevExpress.Xpf.PropertyGrid.ShowingPropertyGridEditorEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// BeginInit/EndInit on the property grid when the focused detail row changes, so it
        /// re-reads the new row. grdNivoDet1_CurrentItemChanged does the same for NivoDetTip1.
        /// </summary>
        private void grdNivoDet2_CurrentItemChanged(object sender, DevExpress.Xpf.Grid.CurrentItemChangedEventArgs e)
        {
            NivoDetTip2.BeginInit();
            NivoDetTip2.EndInit();
        }
        private void grdNivoDet1_CurrentItemChanged(object sender, DevExpress.Xpf.Grid.CurrentItemChangedEventArgs e)
        {
            NivoDetTip1.BeginInit();
            NivoDetTip1.EndInit();
        }


        /// <summary>
        /// Prepares a templated TextEdit in a property panel. It reads the editor's value and edit
        /// flag through PreberiTxtLastnosti and fills the editor without a border. When the field
        /// is editable and the matching highlight setting (tree or detail) is on, the background is
        /// coloured from the view model's pEditBarva colour name. LoadingPodatkov is held true
        /// throughout so the value assignment is not echoed back to the grid.
        /// </summary>
        private void TextEdit_Loaded_Nivo2(object sender, RoutedEventArgs e)
        {
            LoadingPodatkov = true;

            TextEdit t = sender as TextEdit;
            bool kolona = false;

            t.ShowBorder = false;

            t.AllowNullInput = true;

            DataAccess.txtEditLastnosti txtEditLast = PreberiTxtLastnosti(t);
            kolona = txtEditLast.editKolona;
            t.EditValue = txtEditLast.EditValue;

            // The price field is the one editor that does not accept a null value. The other
            // editors here allow clearing to null.
            if (t.Name == "txtEditCenaPonBrezPopLas")
            {
                t.AllowNullInput = false;
            }

            // Names with these "…Tree" parts belong to the level panels and follow
            // PrikaziBarvoKoloneTree. All other editors follow PrikaziBarvoKoloneDet.
            if (t.Name.Contains("txtEditPopProcLasTree") ||
                t.Name.Contains("txtEditDdvProcLasTree") ||
                t.Name.Contains("txtEditPon_Opmb_PonTree") ||
                t.Name.Contains("txtEditOpomTree") ||
                t.Name.Contains("txtEditPopProcLasTree"))
            {
                
                if (kolona && ((PonudbeViewModel)this.DataContext).PrikaziBarvoKoloneTree)
                {
                    System.Drawing.Color barvaColor = System.Drawing.Color.FromName(((PonudbeViewModel)this.DataContext).pEditBarva);
                    t.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(barvaColor.A, barvaColor.R, barvaColor.G, barvaColor.B));
                }
            }
            else
            {
                if (kolona && ((PonudbeViewModel)this.DataContext).PrikaziBarvoKoloneDet)
                {
                    System.Drawing.Color barvaColor = System.Drawing.Color.FromName(((PonudbeViewModel)this.DataContext).pEditBarva);
                    t.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(barvaColor.A, barvaColor.R, barvaColor.G, barvaColor.B));
                }
            }

            LoadingPodatkov = false;
        }

        /// <summary>
        /// Prepares the templated CheckEdit for ODSLas the same way as the TextEdits. When
        /// highlighting applies, its parent is also coloured, which assumes the editor sits
        /// directly inside a Border.
        /// </summary>
        private void chkEdit_Loaded_Nivo1(object sender, RoutedEventArgs e)
        {
            LoadingPodatkov = true;

            CheckEdit t = sender as CheckEdit;
            bool kolona = false;

            t.ShowBorder = false;

            t.AllowNullInput = true;

            DataAccess.chkEditLastnosti chkEditLast = PreberiChkLastnosti(t);
            kolona = chkEditLast.editKolona;
            t.EditValue = chkEditLast.EditValue;

            if (t.Name.Contains("chkEditODSLasN1"))
            {
                if (kolona && ((PonudbeViewModel)this.DataContext).PrikaziBarvoKoloneDet)
                {
                    System.Drawing.Color barvaColor = System.Drawing.Color.FromName(((PonudbeViewModel)this.DataContext).pEditBarva);
                    t.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(barvaColor.A, barvaColor.R, barvaColor.G, barvaColor.B));
                    ((Border)t.Parent).Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(barvaColor.A, barvaColor.R, barvaColor.G, barvaColor.B));
                }
            }

            LoadingPodatkov = false;
        }

        /// <summary>
        /// Pushes a user edit from a property-panel TextEdit into the focused row of the grid it
        /// mirrors. Names containing "Tree" target grdTreeView, names ending "N1" target
        /// grdNivoDet1, and the other names target grdNivoDet2. The edit is reverted to the row's
        /// current value when the matching lock toggle is checked or the row's "…Edit" flag is
        /// false.
        /// </summary>
        private void TextEdit_EditValueChanged_Nivo2(object sender, EditValueChangedEventArgs e)
        {
            if (LoadingPodatkov == true) return;

            try
            {
                bool? _isChecked = false;
                bool kolona = false;
                TextEdit t = sender as TextEdit;

                // The lock toggle is chosen by name: nGridOdkleni for tree editors and
                // nGridNivoOdkleni for detail editors. The same rule is used in the KeyDown and
                // PreviewKeyDown handlers.
                if (t.Name.Contains("Tree"))
                {
                    _isChecked = nGridOdkleni.IsChecked;
                }
                else
                {
                    _isChecked = nGridNivoOdkleni.IsChecked;
                }

                string _oldvalue = null;
                DataAccess.txtEditLastnosti txtEditLast = PreberiTxtLastnosti(t);
                _oldvalue = txtEditLast.OldValue;
                kolona = txtEditLast.editKolona;

                // The price-without-discount display editor is left alone: the change passes
                // through and nothing is written back. Its edit flag is hard-coded false in
                // PreberiTxtLastnosti.
                if (t.Name.Contains("txtEditCenaPonBrezPop1"))
                {
                    e.Handled = false;
                    return;
                }

                // Reverting means assigning the old grid value back to the editor. That raises
                // this handler again, with the old value, and the lock check reverts it again to
                // the same value.
                if (_isChecked == true)
                {
                    e.Handled = true;
                    t.EditValue = _oldvalue;
                    return;
                }

                if (kolona == false)
                {
                    e.Handled = true;
                    t.EditValue = _oldvalue;
                    return;
                }

                if (t.Name == "txtEditOpom")
                {
                    // Only this remark field turns a cleared value into an empty string. The other
                    // fields write null into the grid cell.
                    grdNivoDet2.SetFocusedRowCellValue(grdNivoDet2.Columns["Opom"], e.NewValue == null ? "" : e.NewValue.ToString());
                }

                if (t.Name == "txtEditPopProcLas")
                {
                    grdNivoDet2.SetFocusedRowCellValue(grdNivoDet2.Columns["PopProcLas"], e.NewValue == null ? (string)null : e.NewValue.ToString());
                }

                if (t.Name == "txtEditDDVProcLas")
                {
                    grdNivoDet2.SetFocusedRowCellValue(grdNivoDet2.Columns["DdvProcLas"], e.NewValue == null ? (string)null : e.NewValue.ToString());
                }

                if (t.Name == "txtEditCenaPonBrezPopLas")
                {
                    grdNivoDet2.SetFocusedRowCellValue(grdNivoDet2.Columns["CenaPonBrezPopLas"], e.NewValue == null ? (string)null : e.NewValue.ToString());
                }

                if (t.Name == "txtEditDdvProcLasN1")
                {
                    grdNivoDet1.SetFocusedRowCellValue(grdNivoDet1.Columns["DdvProcLas"], e.NewValue == null ? (string)null : e.NewValue.ToString());
                }

                if (t.Name == "txtEditPopProcLasN1")
                {
                    grdNivoDet1.SetFocusedRowCellValue(grdNivoDet1.Columns["PopProcLas"], e.NewValue == null ? (string)null : e.NewValue.ToString());
                }

                if (t.Name == "txtEditOpomN1")
                {
                    grdNivoDet1.SetFocusedRowCellValue(grdNivoDet1.Columns["Opom"], e.NewValue == null ? (string)null : e.NewValue.ToString());
                }

                if (t.Name == "txtEditDdvProcLasTree")
                {
                    grdTreeView.SetFocusedRowCellValue(grdTreeView.Columns["DdvProcLas"], e.NewValue == null ? (string)null : e.NewValue.ToString());
                }

                if (t.Name == "txtEditPopProcLasTree")
                {
                    grdTreeView.SetFocusedRowCellValue(grdTreeView.Columns["PopProcLas"], e.NewValue == null ? (string)null : e.NewValue.ToString());
                }

                if (t.Name == "txtEditOpomTree")
                {
                    grdTreeView.SetFocusedRowCellValue(grdTreeView.Columns["Opom"], e.NewValue == null ? (string)null : e.NewValue.ToString());
                }

                if (t.Name == "txtEditPon_Opmb_PonTree")
                {
                    grdTreeView.SetFocusedRowCellValue(grdTreeView.Columns["Pon_Opmb_Pon"], e.NewValue == null ? (string)null : e.NewValue.ToString());
                }

            }

            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_TextEdit_EditValueChanged_Nivo2_Error");
            }
        }

        /// <summary>
        /// CheckEdit counterpart of TextEdit_EditValueChanged_Nivo2 for ODSLas. It obeys the same
        /// lock toggle and edit flag, reverting to the row's value when either blocks it. Otherwise
        /// it writes the new state into grdNivoDet1's focused row, keeping null for an
        /// indeterminate check.
        /// </summary>
        private void chkEditODSLasN1_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (LoadingPodatkov == true) return;

            try
            {
                bool? _isChecked = false;
                bool kolona = false;
                CheckEdit t = sender as CheckEdit;

                if (t.Name.Contains("Tree"))
                {
                    _isChecked = nGridOdkleni.IsChecked;
                }
                else
                {
                    _isChecked = nGridNivoOdkleni.IsChecked;
                }

                bool? _oldvalue = null;
                DataAccess.chkEditLastnosti chkEditLast = PreberiChkLastnosti(t);
                _oldvalue = chkEditLast.OldValue == null ? (bool?)null : (bool)chkEditLast.OldValue;
                kolona = chkEditLast.editKolona;

                if (_isChecked == true)
                {
                    e.Handled = true;
                    t.EditValue = _oldvalue;
                    return;
                }

                if (kolona == false)
                {
                    e.Handled = true;
                    t.EditValue = _oldvalue;
                    return;
                }

                if (t.Name == "chkEditODSLasN1")
                {
                    grdNivoDet1.SetFocusedRowCellValue(grdNivoDet1.Columns["ODSLas"], e.NewValue == null ? (bool?)null : Convert.ToBoolean(e.NewValue));
                }

            }

            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_chkEditODSLasN1_EditValueChanged_Nivo2_Error");
            }
        }

        /// <summary>
        /// Decides whether keystrokes reach the TextEdit by setting e.Handled. Keys are swallowed
        /// when the field's "…Edit" flag is false, and also when the flag is true but the lock
        /// toggle is checked. They pass only when the field is editable and the toggle is
        /// unchecked. If the toggle's state is null, keys are swallowed too.
        /// </summary>
        private void TextEdit_KeyDown_Nivo2(object sender, KeyEventArgs e)
        {
            try
            {

                Boolean enabled = true;
                bool kolona = false;
                bool? _isChecked = false;
                TextEdit t = sender as TextEdit;

                if (t.Name.Contains("Tree"))
                {
                    _isChecked = nGridOdkleni.IsChecked;
                }
                else
                {
                    _isChecked = nGridNivoOdkleni.IsChecked;
                }

                DataAccess.txtEditLastnosti txtEditLast = PreberiTxtLastnosti(t);
                kolona = txtEditLast.editKolona;

                if (kolona == false)
                {
                    enabled = true;
                }
                else if (_isChecked == false)
                {
                    enabled = false;
                }

                e.Handled = enabled;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_TextEdit_KeyDown_Nivo2_Error");
            }
        }

        /// <summary>
        /// Same keystroke rule for the CheckEdit, using PreberiChkLastnosti for the edit flag.
        /// </summary>
        private void chkEdit_KeyDown_Nivo2(object sender, KeyEventArgs e)
        {
            try
            {

                Boolean enabled = true;
                bool kolona = false;
                bool? _isChecked = false;
                CheckEdit t = sender as CheckEdit;

                if (t.Name.Contains("Tree"))
                {
                    _isChecked = nGridOdkleni.IsChecked;
                }
                else
                {
                    _isChecked = nGridNivoOdkleni.IsChecked;
                }

                DataAccess.chkEditLastnosti checkEditLast = PreberiChkLastnosti(t);
                kolona = checkEditLast.editKolona;

                if (kolona == false)
                {
                    enabled = true;
                }
                else if (_isChecked == false)
                {
                    enabled = false;
                }

                e.Handled = enabled;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_chkEdit_KeyDown_Nivo2_Error");
            }
        }

        /// <summary>
        /// Collects, for one named TextEdit, the focused grid row's current value (OldValue),
        /// whether that field may be edited (editKolona), and the value to show, taken from the
        /// view model's first selected detail or level row. An unmatched name returns an empty
        /// result with editKolona false. If a read throws, the partly filled result is returned
        /// after logging.
        /// </summary>
        private DataAccess.txtEditLastnosti PreberiTxtLastnosti(TextEdit t)
        {
            DataAccess.txtEditLastnosti txtEditLast = new DataAccess.txtEditLastnosti();
            
            try 
            { 
                switch (t.Name)
                {
                    case "txtEditOpom":
                        txtEditLast.OldValue = grdNivoDet2.GetFocusedRowCellValue("Opom") == null ? (string)null : grdNivoDet2.GetFocusedRowCellValue("Opom").ToString();
                        txtEditLast.editKolona = Convert.ToBoolean(grdNivoDet2.GetFocusedRowCellValue("OpomEdit").ToString());
                        txtEditLast.EditValue = ((PonudbeViewModel)this.DataContext).SelectedPrtNivoDet[0].Opom;
                        break;
                    case "txtEditPopProcLas":
                        txtEditLast.OldValue = grdNivoDet2.GetFocusedRowCellValue("PopProcLas") == null ? (string)null : grdNivoDet2.GetFocusedRowCellValue("PopProcLas").ToString();
                        txtEditLast.editKolona = Convert.ToBoolean(grdNivoDet2.GetFocusedRowCellValue("PopProcLasEdit").ToString());
                        txtEditLast.EditValue = ((PonudbeViewModel)this.DataContext).SelectedPrtNivoDet[0].PopProcLas;
                        break;
                    case "txtEditDDVProcLas":
                        txtEditLast.OldValue = grdNivoDet2.GetFocusedRowCellValue("DDVProcLas") == null ? (string)null : grdNivoDet2.GetFocusedRowCellValue("DDVProcLas").ToString();
                        txtEditLast.editKolona = Convert.ToBoolean(grdNivoDet2.GetFocusedRowCellValue("DDVProcLasEdit").ToString());
                        txtEditLast.EditValue = ((PonudbeViewModel)this.DataContext).SelectedPrtNivoDet[0].DdvProcLas;
                        break;
                    case "txtEditCenaPonBrezPopLas":
                        txtEditLast.OldValue = grdNivoDet2.GetFocusedRowCellValue("CenaPonBrezPopLas") == null ? (string)null : grdNivoDet2.GetFocusedRowCellValue("CenaPonBrezPopLas").ToString();
                        txtEditLast.editKolona = Convert.ToBoolean(grdNivoDet2.GetFocusedRowCellValue("CenaPonBrezPopLasEdit").ToString());
                        txtEditLast.EditValue = ((PonudbeViewModel)this.DataContext).SelectedPrtNivoDet[0].CenaPonBrezPopLas;
                        break;
                    // The read-only display of CenaPonBrezPop never counts as editable, so its key
                    // and change handlers always treat it as locked.
                    case "txtEditCenaPonBrezPop1":
                        txtEditLast.OldValue = grdNivoDet2.GetFocusedRowCellValue("CenaPonBrezPop") == null ? (string)null : grdNivoDet2.GetFocusedRowCellValue("CenaPonBrezPop").ToString();
                        txtEditLast.editKolona = false;
                        txtEditLast.EditValue = ((PonudbeViewModel)this.DataContext).SelectedPrtNivoDet[0].CenaPonBrezPop;
                        break;
                    case "txtEditDdvProcLasN1":
                        txtEditLast.OldValue = grdNivoDet1.GetFocusedRowCellValue("DDVProcLas") == null ? (string)null : grdNivoDet1.GetFocusedRowCellValue("DDVProcLas").ToString();
                        txtEditLast.editKolona = Convert.ToBoolean(grdNivoDet1.GetFocusedRowCellValue("DDVProcLasEdit").ToString());
                        txtEditLast.EditValue = ((PonudbeViewModel)this.DataContext).SelectedPrtNivoDet[0].DdvProcLas;
                        break;
                    case "txtEditPopProcLasN1":
                        txtEditLast.OldValue = grdNivoDet1.GetFocusedRowCellValue("PopProcLas") == null ? (string)null : grdNivoDet1.GetFocusedRowCellValue("PopProcLas").ToString();
                        txtEditLast.editKolona = Convert.ToBoolean(grdNivoDet1.GetFocusedRowCellValue("PopProcLasEdit").ToString());
                        txtEditLast.EditValue = ((PonudbeViewModel)this.DataContext).SelectedPrtNivoDet[0].PopProcLas;
                        break;
                    case "txtEditOpomN1":
                        txtEditLast.OldValue = grdNivoDet1.GetFocusedRowCellValue("Opom") == null ? (string)null : grdNivoDet1.GetFocusedRowCellValue("Opom").ToString();
                        txtEditLast.editKolona = Convert.ToBoolean(grdNivoDet1.GetFocusedRowCellValue("OpomEdit").ToString());
                        txtEditLast.EditValue = ((PonudbeViewModel)this.DataContext).SelectedPrtNivoDet[0].Opom;
                        break;
                    // Tree editors read from grdTreeView's focused row and take their display
                    // value from SelectedPrtNivo[0], not from the detail selection.
                    case "txtEditDdvProcLasTree":
                        txtEditLast.OldValue = grdTreeView.GetFocusedRowCellValue("DDVProcLas") == null ? (string)null : grdTreeView.GetFocusedRowCellValue("DDVProcLas").ToString();
                        txtEditLast.editKolona = Convert.ToBoolean(grdTreeView.GetFocusedRowCellValue("DDVProcLasEdit").ToString());
                        txtEditLast.EditValue = ((PonudbeViewModel)this.DataContext).SelectedPrtNivo[0].DdvProcLas;
                        break;
                    case "txtEditPopProcLasTree":
                        txtEditLast.OldValue = grdTreeView.GetFocusedRowCellValue("PopProcLas") == null ? (string)null : grdTreeView.GetFocusedRowCellValue("PopProcLas").ToString();
                        txtEditLast.editKolona = Convert.ToBoolean(grdTreeView.GetFocusedRowCellValue("PopProcLasEdit").ToString());
                        txtEditLast.EditValue = ((PonudbeViewModel)this.DataContext).SelectedPrtNivo[0].PopProcLas;
                        break;
                    case "txtEditOpomTree":
                        txtEditLast.OldValue = grdTreeView.GetFocusedRowCellValue("Opom") == null ? (string)null : grdTreeView.GetFocusedRowCellValue("Opom").ToString();
                        txtEditLast.editKolona = Convert.ToBoolean(grdTreeView.GetFocusedRowCellValue("OpomEdit").ToString());
                        txtEditLast.EditValue = ((PonudbeViewModel)this.DataContext).SelectedPrtNivo[0].Opom;
                        break;
                    case "txtEditPon_Opmb_PonTree":
                        txtEditLast.OldValue = grdTreeView.GetFocusedRowCellValue("Pon_Opmb_Pon") == null ? (string)null : grdTreeView.GetFocusedRowCellValue("Pon_Opmb_Pon").ToString();
                        txtEditLast.editKolona = Convert.ToBoolean(grdTreeView.GetFocusedRowCellValue("OpomEdit").ToString());
                        txtEditLast.EditValue = ((PonudbeViewModel)this.DataContext).SelectedPrtNivo[0].Pon_Opmb_Pon;
                        break;
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_PreberiTxtLastnosti_Error");
            }
            return txtEditLast;
        }

        /// <summary>
        /// CheckEdit version of PreberiTxtLastnosti. For chkEditODSLasN1 it takes the old state
        /// from the ODSLas cell, where the text "True" gives true, any other text false and null
        /// stays null. The edit flag comes from the DDVProcLasEdit column. Other names return an
        /// empty result.
        /// </summary>
        private DataAccess.chkEditLastnosti PreberiChkLastnosti(CheckEdit t)
        {
            DataAccess.chkEditLastnosti checkEditLast = new DataAccess.chkEditLastnosti();
            try { 
                switch (t.Name)
                {
                    case "chkEditODSLasN1":
                        checkEditLast.OldValue = grdNivoDet1.GetFocusedRowCellValue("ODSLas") == null ? (bool?)null : (grdNivoDet1.GetFocusedRowCellValue("ODSLas").ToString() == "True" ? true : false);
                        checkEditLast.editKolona = Convert.ToBoolean(grdNivoDet1.GetFocusedRowCellValue("DDVProcLasEdit").ToString());
                        checkEditLast.EditValue = ((PonudbeViewModel)this.DataContext).SelectedPrtNivoDet[0].ODSLas;

                        break;
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_PreberiChkLastnosti_Error");
            }
            return checkEditLast;
        }

        /// <summary>
        /// Range check for the percentage TextEdits, matched by name without regard to case. Values
        /// outside 0–100 get a warning with the discount or VAT message. Null or non-numeric input
        /// is not flagged here. For example, "-5" in a DdvProcLas editor shows the VAT error.
        /// </summary>
        private void txtEdit_Validate(object sender, DevExpress.Xpf.Editors.ValidationEventArgs e)
        {
            int Odstotek = 100;
            TextEdit t = sender as TextEdit;

            if (t.Name.ToUpper().Contains("POPPROCLAS") || t.Name.ToUpper().Contains("DDVPROCLAS"))
            {
                decimal x;
                bool isNumeric = (e.Value != null && decimal.TryParse(e.Value.ToString(), out x));

                if (e.Value != null)
                {
                    if (isNumeric == true)
                    {
                        if (Convert.ToDecimal(e.Value.ToString()) > Odstotek || Convert.ToDecimal(e.Value.ToString()) < 0)
                        {
                            e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning;
                            if (t.Name.ToUpper().Contains("POPPROCLAS"))
                            {
                                e.ErrorContent = Properties.Resources.errPopProcLasVrednost.ToString();

                            }
                            else
                            {
                                e.ErrorContent = Properties.Resources.errDDVProcLas.ToString();
                            }
                            e.IsValid = false;
                        }
                    }
                }
            }//if (t.Name.ToUpper().Contains("POPPROCLAS") || t.Name.ToUpper().Contains("DDVPROCLAS"))

        }//private void txtEdit_Validate(object sender, DevExpress.Xpf.Editors.ValidationEventArgs e)

        private void chkEdit_Validate(object sender, DevExpress.Xpf.Editors.ValidationEventArgs e)
        {
            CheckEdit t = sender as CheckEdit;
        }//private void chkEdit_Validate(object sender, DevExpress.Xpf.Editors.ValidationEventArgs e)

        #region "spememba vrednosti v gridu nivo in node"
        /// <summary>
        /// While the matching lock toggle is checked, Delete, Return and Backspace are stopped at
        /// the preview stage, so a locked field cannot be cleared or committed from the keyboard.
        /// Other keys are left to the KeyDown handler.
        /// </summary>
        private void TextEdit_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            TextEdit t = sender as TextEdit;
            bool? _isChecked = false;

            if (t.Name.Contains("Tree"))
            {
                _isChecked = nGridOdkleni.IsChecked;
            }
            else
            {
                _isChecked = nGridNivoOdkleni.IsChecked;
            }

            if (_isChecked == true)
            {
                if (e.Key == Key.Delete || e.Key == Key.Return || e.Key == Key.Back)
                {
                    e.Handled = true;
                }
            }
        }//private void TextEdit_PreviewKeyDown(object sender, KeyEventArgs e)

        /// <summary>
        /// Same key blocking for CheckEdits under the lock toggle.
        /// </summary>
        private void chkEdit_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            CheckEdit t = sender as CheckEdit;
            bool? _isChecked = false;

            if (t.Name.Contains("Tree"))
            {
                _isChecked = nGridOdkleni.IsChecked;
            }
            else
            {
                _isChecked = nGridNivoOdkleni.IsChecked;
            }

            if (_isChecked == true)
            {
                if (e.Key == Key.Delete || e.Key == Key.Return || e.Key == Key.Back)
                {
                    e.Handled = true;
                }
            }
        }//private void chkEdit_PreviewKeyDown(object sender, KeyEventArgs e)

        /// <summary>
        /// A new selection in the level tree re-initialises both level property grids so they show
        /// the newly selected level.
        /// </summary>
        private void grdTreeView_SelectedItemChanged(object sender, DevExpress.Xpf.Grid.SelectedItemChangedEventArgs e)
        {
            NivoTip1.BeginInit();
            NivoTip1.EndInit();

            NivoTip2.BeginInit();
            NivoTip2.EndInit();

        }//private void grdTreeView_SelectedItemChanged(object sender, DevExpress.Xpf.Grid.SelectedItemChangedEventArgs e)

        /// <summary>
        /// With the tree unlocked, leaving an editable column (PopProcLas, DdvProcLas, Pon_Opmb_Pon
        /// or Opom) re-initialises the level panels, so a value typed into the grid also shows in
        /// the panel. MenjavaKolon is true only during that refresh.
        /// </summary>
        private void grdTreeView_CurrentColumnChanged(object sender, DevExpress.Xpf.Grid.CurrentColumnChangedEventArgs e)
        {
            if (nGridOdkleni.IsChecked == false)
            {
                if (NivoDetTip1 != null)
                {
                    if (e.OldColumn.FieldName.Contains("PopProcLas") || e.OldColumn.FieldName.Contains("DdvProcLas") || e.OldColumn.FieldName.Contains("Pon_Opmb_Pon"))
                    {
                        MenjavaKolon = true;
                        NivoTip1.BeginInit();
                        NivoTip1.EndInit();
                        MenjavaKolon = false;
                    }
                }
                if (NivoDetTip2 != null)
                {
                    if (e.OldColumn.FieldName.Contains("PopProcLas") || e.OldColumn.FieldName.Contains("DdvProcLas") || e.OldColumn.FieldName.Contains("Opom"))
                    {
                        MenjavaKolon = true;
                        NivoTip2.BeginInit();
                        NivoTip2.EndInit();
                        MenjavaKolon = false;
                    }
                }
            }
        }//private void grdTreeView_CurrentColumnChanged(object sender, DevExpress.Xpf.Grid.CurrentColumnChangedEventArgs e)

        /// <summary>
        /// Same refresh for the Tip1 detail panel when the focus leaves one of its editable columns
        /// in grdNivoDet1, unless the detail lock toggle is checked.
        /// </summary>
        private void grdNivoDet1_CurrentColumnChanged(object sender, DevExpress.Xpf.Grid.CurrentColumnChangedEventArgs e)
        {
            if (nGridNivoOdkleni.IsChecked == false)
            {
                if (NivoDetTip1 != null && (e.OldColumn.FieldName.Contains("PopProcLas") || e.OldColumn.FieldName.Contains("DdvProcLas") || e.OldColumn.FieldName.Contains("Opom")))
                {
                    MenjavaKolon = true;
                    NivoDetTip1.BeginInit();
                    NivoDetTip1.EndInit();
                    MenjavaKolon = false;
                }
            }

        }//private void grdNivoDet1_CurrentColumnChanged(object sender, DevExpress.Xpf.Grid.CurrentColumnChangedEventArgs e)

        /// <summary>
        /// Same refresh for the Tip2 detail panel. Here CenaPonBrezPopLas also counts as an
        /// editable column.
        /// </summary>
        private void grdNivoDet2_CurrentColumnChanged(object sender, DevExpress.Xpf.Grid.CurrentColumnChangedEventArgs e)
        {
            if (nGridNivoOdkleni.IsChecked == false)
            {
                if (NivoDetTip2 != null && (e.OldColumn.FieldName.Contains("PopProcLas") || e.OldColumn.FieldName.Contains("DdvProcLas") || e.OldColumn.FieldName.Contains("Opom") || e.OldColumn.FieldName.Contains("CenaPonBrezPopLas")))
                {
                    MenjavaKolon = true;
                    NivoDetTip2.BeginInit();
                    NivoDetTip2.EndInit();
                    MenjavaKolon = false;
                }
            }
        }//private void grdNivoDet2_CurrentColumnChanged(object sender, DevExpress.Xpf.Grid.CurrentColumnChangedEventArgs e)

        /// <summary>
        /// Height of the rich-text editor is recalculated after content changes. The call is queued
        /// at Render priority so it runs after the new content has been laid out.
        /// </summary>
        private void reOrgOpis_ContentChanged(object sender, EventArgs e)
        {
            try
            {

                RichEditControl richEditControl = (RichEditControl)sender;
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    RichTextEditResizeClass.RTFHeight(richEditControl);
                }), System.Windows.Threading.DispatcherPriority.Render);
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_reOrgOpis_ContentChanged_Error");
            }
        }//private void reOrgOpis_ContentChanged(object sender, EventArgs e)

        /// <summary>
        /// Loads the first selected detail row's OrgOpis into the rich-text editor as HTML. When
        /// DataAccess.IsTextHTML says the text is not HTML, the whole document is set to Tahoma 8.2
        /// so plain text matches the panel's look.
        /// </summary>
        private void reOrgOpis_Loaded(object sender, RoutedEventArgs e)
        {
            try
            { 
                RichEditControl richEditControl = (RichEditControl)sender;
                richEditControl.HtmlText = ((PonudbeViewModel)this.DataContext).SelectedPrtNivoDet[0].OrgOpis;
                if (DataAccess.IsTextHTML(((PonudbeViewModel)this.DataContext).SelectedPrtNivoDet[0].OrgOpis) == false)
                {
                    var update = richEditControl.Document.BeginUpdateCharacters(richEditControl.Document.Range);
                    {
                        update.FontName = "Tahoma";
                        update.FontSize = 8.2f;
                    }
                    richEditControl.Document.EndUpdateCharacters(update);
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_reOrgOpis_Loaded_Error");
            }
        }//private void reOrgOpis_Loaded(object sender, RoutedEventArgs e)

        /// <summary>
        /// Edit gate for the document property grid. Only PopProcLas, DdvProcLas and Pon_Opmb_Pon
        /// can open an editor, each when its document-level edit flag is true and the level view is
        /// not read-only. Every other row is cancelled. If the checks throw, for example with no
        /// selected document, the editor stays cancelled.
        /// </summary>
        private void PropertyGridControlPrtDok_ShowingEditor(object sender, DevExpress.Xpf.PropertyGrid.ShowingPropertyGridEditorEventArgs e)
        {
            bool _Cancel = true;
            try
            {
                switch (e.Row.Path)
                {
                    case "PopProcLas":
                        if (((PonudbeViewModel)this.DataContext).SelectedItemsDok.DokPopProcLasEdit == true && ((PonudbeViewModel)this.DataContext).isNivoReadonly != true)
                        {
                            _Cancel = false;
                        }
                        else
                        {
                            _Cancel = true;
                        }
                        break;
                    case "DdvProcLas":
                        if (((PonudbeViewModel)this.DataContext).SelectedItemsDok.DokDDVProcEdit == true && ((PonudbeViewModel)this.DataContext).isNivoReadonly != true)
                        {
                            _Cancel = false;
                        }
                        else
                        {
                            _Cancel = true;
                        }
                        break;
                    case "Pon_Opmb_Pon":
                        if (((PonudbeViewModel)this.DataContext).SelectedItemsDok.DokOpmbEditEdit == true && ((PonudbeViewModel)this.DataContext).isNivoReadonly != true)
                        {
                            _Cancel = false;
                        }
                        else
                        {
                            _Cancel = true;
                        }
                        break;
                    default:
                        _Cancel = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_PropertyGridControlPrtDok_ShowingEditor_Error");
            }

            e.Cancel = _Cancel;
        }//private void PropertyGridControlPrtDok_ShowingEditor(object sender, DevExpress.Xpf.PropertyGrid.ShowingPropertyGridEditorEventArgs e)

        /// <summary>
        /// Same 0–100 range rule for the document's discount and VAT percentages, with the message
        /// chosen by row path. Unparseable text throws, is logged, and the cell stays valid.
        /// </summary>
        private void PropertyGridControlPrtDok_ValidateCell(object sender, DevExpress.Xpf.PropertyGrid.ValidateCellEventArgs args)
        {
            int Odstotek = 100;
            try
            { 
                if (args.Row.Path == "PopProcLas" || args.Row.Path == "DdvProcLas")
                {
                    if (args.NewValue != null)
                    {
                        if (Convert.ToDecimal(args.NewValue.ToString()) > Odstotek || Convert.ToDecimal(args.NewValue.ToString()) < 0)
                        {
                            args.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning;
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
                }//if (args.Row.Path == "PopProcLas" || args.Row.Path == "DdvProcLas")
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_PropertyGridControlPrtDok_ValidateCell_Error");
            }
        }//private void PropertyGridControlPrtDok_ValidateCell(object sender, DevExpress.Xpf.PropertyGrid.ValidateCellEventArgs args)

        /// <summary>
        /// Loads the selected document's logo string into the image editor through the same
        /// string-to-bitmap conversion as the project image. A null or empty logo leaves the editor
        /// unchanged. LoadingPodatkov is cleared in both the success and the error path.
        /// </summary>
        private void ImageEdit_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                LoadingPodatkov = true;

                ImageEdit img = sender as ImageEdit;

                if (((PonudbeViewModel)this.DataContext).SelectedItemsDok != null && ((PonudbeViewModel)this.DataContext).SelectedItemsDok.Logo != null)
                {
                    string pLogo = ((PonudbeViewModel)this.DataContext).SelectedItemsDok.Logo;

                    if (!string.IsNullOrEmpty(pLogo))
                    {
                        img.EditValue = DataAccess.PretvoriStringVBitMapImage(pLogo);
                    }
                }

                LoadingPodatkov = false;

            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_ImageEdit_Loaded_Error");
                LoadingPodatkov = false;
            }
        }//private void ImageEdit_Loaded(object sender, RoutedEventArgs e)
        #endregion "spememba vrednosti v gridu nivo in node"
        #endregion "PropertyGrid"

        #region "NavigatableView event implementation"
        /// <summary>
        /// event kliknemo na novo stran
        /// </summary>
        public void NavigatedTo(NavigationEventArgs e)
        {
        }
        #endregion "NavigatableView event implementation"

        #region "Events"
        /// <summary>
        /// Naloži glave projekta
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Each load expands the tree once again, binds the level tree to the view model's
            // PrtNivo, refreshes the layout and then registers the view as active. Unloaded undoes
            // that registration.
            _ExpandTreeView = true;
            grdTreeView.ItemsSource = ((PonudbeViewModel)this.DataContext).PrtNivo;
            NaloziPrtNivo();

            App.WindowAktiviraj(App.curView.PonudbeView.ToString());
        }

        /// <summary>
        /// When a view model with at least one level arrives as the tree's DataContext, its first
        /// level becomes the selected item, so a level is selected as soon as data is bound.
        /// </summary>
        private void treeListViewPrtNivo_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null && ((PonudbeViewModel)e.NewValue).PrtNivo != null && ((PonudbeViewModel)e.NewValue).PrtNivo.Count > 0)
            {
                grdTreeView.SelectedItem = ((PonudbeViewModel)e.NewValue).PrtNivo[0];
            }
        }

        #endregion "Events"
        #region "NavBar izbora dejanj"
        /// <summary>
        /// Recalculates the whole document through the view model and refreshes the tree and
        /// whichever detail grids are visible. Before that, keyboard focus goes to the visible
        /// detail grid.
        /// </summary>
        private void navBarPreracunaj_Click(object sender, EventArgs e)
        {
            if (grdNivoDet2.Visibility == System.Windows.Visibility.Visible)
            {
                grdNivoDet2.Focus();
            }
            if (grdNivoDet1.Visibility == System.Windows.Visibility.Visible)
            {
                grdNivoDet1.Focus();
            }

            ((PonudbeViewModel)this.DataContext).PreracunajDokument();
            grdTreeView.RefreshData();

            if (grdNivoDet2.Visibility == System.Windows.Visibility.Visible)
            {
                grdNivoDet2.RefreshData();
            }
            if (grdNivoDet1.Visibility == System.Windows.Visibility.Visible)
            {
                grdNivoDet1.RefreshData();
            }
            // The Tip2 panel is collapsed and shown again in the same call if it was visible,
            // leaving it visible at the end.
            if (LayouPanelNivoDetTip2.Visibility == System.Windows.Visibility.Visible)
            {
                LayouPanelNivoDetTip2.Visibility = System.Windows.Visibility.Collapsed;
                LayouPanelNivoDetTip2.Visibility = System.Windows.Visibility.Visible;
            }
        }
        #endregion "NavBar izbora dejanj"

        #region "NaloziNivojVTreeView"
        /// <summary>
        /// The chosen entry's Visina drives both the view model's MaxStVrstic and the CustomHeight
        /// of this view. A cleared selection changes neither.
        /// </summary>
        private void comboVrstice_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            ComboBoxEdit combo = sender as ComboBoxEdit;

            if (combo.SelectedItem != null)
            {
                ((PonudbeViewModel)this.DataContext).MaxStVrstic = ((Vrstica)combo.SelectedItem).Visina;
                CustomHeight = ((Vrstica)combo.SelectedItem).Visina; 
            }            
        }

        /// <summary>
        /// Fills the line-count combo from lSteviloVrstic, showing Vrs and using Visina as the
        /// value. It selects index 2, so the list needs at least three entries, and sets
        /// CustomHeight to 51 directly.
        /// </summary>
        private void comboVrstice_Loaded(object sender, RoutedEventArgs e)
        {
            ComboBoxEdit combo = sender as ComboBoxEdit;

            lSteviloVrstic lVrs = new lSteviloVrstic();
            combo.ItemsSource = lVrs.Vrstice;
            combo.DisplayMember = "Vrs";
            combo.ValueMember = "Visina";
            combo.EditValue = "Vrs";
            combo.SelectedIndex = 2;
            CustomHeight = 51;
        }


        #endregion "NaloziNivojVTreeView"
        #region "Izvoz in uvoz XML"
        /// <summary>
        /// XML import. The view model sets UvozUspesen through ref. On success all three grids are
        /// unbound, the levels are re-read, the tree is rebound, and NaloziPrtNivo restores the
        /// layout. On failure the grids are left as they were.
        /// </summary>
        private void NavBarItem_Click(object sender, EventArgs e)
        {
            try
            {
                bool UvozUspesen = true;
                ((PonudbeViewModel)this.DataContext).UvoziDokumentXML(ref UvozUspesen);


                if (UvozUspesen == true)
                {
                    // Unbinding before PreberiPrtNivo means the grids do not show a collection
                    // while it is being replaced.
                    grdNivoDet1.ItemsSource = null;
                    grdNivoDet2.ItemsSource = null;
                    grdTreeView.ItemsSource = null;

                    ((PonudbeViewModel)this.DataContext).PreberiPrtNivo();
                    grdTreeView.ItemsSource = ((PonudbeViewModel)this.DataContext).PrtNivo;

                    NaloziPrtNivo();
                }
            }

            catch (Exception ex)
            {
                nlog.Error(ex, "UvozXMLPonudbe");
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// XML synchronisation uses the same success flag and the same unbind, re-read and rebind
        /// sequence as the import.
        /// </summary>
        private void NavBarItem_SinhronizacijaXML(object sender, EventArgs e)
        {
            try
            {
                bool UvozUspesen = true;
                ((PonudbeViewModel)this.DataContext).SinhronizacijaXML(ref UvozUspesen);


                if (UvozUspesen == true)
                {
                    grdNivoDet1.ItemsSource = null;
                    grdNivoDet2.ItemsSource = null;
                    grdTreeView.ItemsSource = null;

                    ((PonudbeViewModel)this.DataContext).PreberiPrtNivo();
                    grdTreeView.ItemsSource = ((PonudbeViewModel)this.DataContext).PrtNivo;

                    NaloziPrtNivo();
                }
            }

            catch (Exception ex)
            {
                nlog.Error(ex, "SinhronizacijaXMLPonudbe");
                MessageBox.Show(ex.Message.ToString());
            }
        }
        #endregion "Izvoz in uvoz XML"

        #region "NivoDetTip1"
        /// <summary>
        /// Presledi naziv izhodiš?nih stolpcev v PropertyGrid 
        /// iz izhodiš?nih stolpcev v tipove
        /// 
        /// Popravlja naslove pri PrintPrtNivoDetail
        /// </summary>
        private void NivoDetTip1_Loaded(object sender, RoutedEventArgs e)
        {
            // Sets the Tip1 property-grid row headers from resource strings. The four
            // PropertyDefinitions are found by name. If any name is missing, FindName gives null,
            // the header assignment throws, and the error is logged and shown.
            try { 
                DevExpress.Xpf.PropertyGrid.PropertyDefinition KrOpis;
                DevExpress.Xpf.PropertyGrid.PropertyDefinition OrgOpis;
                DevExpress.Xpf.PropertyGrid.PropertyDefinition OrgOpom;
                DevExpress.Xpf.PropertyGrid.PropertyDefinition Opom;

                KrOpis = NivoDetTip1.FindName("KrOpis") as DevExpress.Xpf.PropertyGrid.PropertyDefinition;
                OrgOpis = NivoDetTip1.FindName("OrgOpis") as DevExpress.Xpf.PropertyGrid.PropertyDefinition;
                OrgOpom = NivoDetTip1.FindName("OrgOpom") as DevExpress.Xpf.PropertyGrid.PropertyDefinition;
                Opom = NivoDetTip1.FindName("Opom") as DevExpress.Xpf.PropertyGrid.PropertyDefinition;

                KrOpis.Header = Properties.Resources.modulProjektiNivoDetailTip1KrOpis.ToString();
                OrgOpis.Header = Properties.Resources.modulProjektiNivoDetailTip1OrgOpis.ToString();
                OrgOpom.Header = Properties.Resources.modulProjektiNivoDetailTip1OrgOpom.ToString();
                Opom.Header = Properties.Resources.modulProjektiNivoDetailTip1Opom.ToString();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "NivoDetTip1_Loaded");
                MessageBox.Show(ex.Message.ToString());
            }
         
        }
        #endregion "NivoDetTip1"

        /// <summary>
        /// Shows or collapses the XLS variant panel to match the check state of the toolbar button.
        /// </summary>
        private void btnIzvozXML_CheckedChanged(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            DevExpress.Xpf.Bars.BarCheckItem bar = sender as DevExpress.Xpf.Bars.BarCheckItem;

            if (bar.IsChecked == true)
            {
                lpLayoutXML.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                lpLayoutXML.Visibility = System.Windows.Visibility.Collapsed;
            }
        }//private void btnIzvozXML_CheckedChanged(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)

        #region "XPERTXLS"
        
        /// <summary>
        /// When the XLS panel first loads, the view model reads the available XLS export types and
        /// the saved variants, so the variant grid has data.
        /// </summary>
        private void lpLayoutXML_Loaded(object sender, RoutedEventArgs e)
        {
            ((PonudbeViewModel)this.DataContext).XLS_PreberiPRT_S_XLSTipIzv();
            ((PonudbeViewModel)this.DataContext).PreberiXLSVariante();
        }//private void lpLayoutXML_Loaded(object sender, RoutedEventArgs e)

        private void btnKreirajVerzijo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            ((PonudbeViewModel)this.DataContext).XLSDok_KreirajVarianto();
        }//private void btnKreirajVerzijo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)

        /// <summary>
        /// Deletes the current XLS variant by its _id. With no current row nothing happens.
        /// </summary>
        private void btnBrisiVerzijo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            if (grdXLSVariante.CurrentItem != null)
            {
                ((PonudbeViewModel)this.DataContext).PobrisiXLSVarianto(((PRT_DokSkl)grdXLSVariante.CurrentItem)._id);
            }
        }//private void btnBrisiVerzijo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)

        /// <summary>
        /// Deletes the current block from the selected variant, with two refusals shown as
        /// messages: blocks of kind 1 can never be deleted, and a kind 2 block marked as main recap
        /// (GlRekapitulacija 1) is kept. The row is looked up again in the view model's collection
        /// by _id. A variant must be current in grdXLSVariante for the id passed to the view model.
        /// </summary>
        private void btnBrisiSklopNivo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            if (grdXLSSklopNivo.CurrentItem != null)
            {
                PRT_DokSklNivo _GlavnaRekapitulacija = ((PonudbeViewModel)this.DataContext).ocPrt_DokSklNivo.Where(s => s._id == ((PRT_DokSklNivo)grdXLSSklopNivo.CurrentItem)._id).FirstOrDefault();

                if (_GlavnaRekapitulacija != null)
                {
                    if (_GlavnaRekapitulacija.idTip == 1)
                    {
                        MessageBox.Show(Properties.Resources.FormPopisiXLSBrisiSklopOsnovna.ToString());
                        return;
                    }

                    if (_GlavnaRekapitulacija.idTip == 2)
                    {
                        if (_GlavnaRekapitulacija.GlRekapitulacija == 1)
                        {
                            MessageBox.Show(Properties.Resources.FormPopisiXLSBrisiSklopGlavnaRekapitulacija.ToString());
                            return;
                        }
                    }

                    ((PonudbeViewModel)this.DataContext).XLS_PobrisiPRT_DokSklNivo(((PRT_DokSklNivo)grdXLSSklopNivo.CurrentItem)._id, ((PRT_DokSkl)grdXLSVariante.CurrentItem)._id);
                }
            }
        }//private void btnBrisiSklopNivo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)

        private void btnKreirajSklop_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {

        }

        /// <summary>
        /// Builds the XLS file for the focused variant. The selected document, the variant id and
        /// the view model's message, splash and save-dialog services go to ExportPopisaVXLS, with
        /// "Ponudba" and false as its last two arguments.
        /// </summary>
        private void btnKreirajXLS_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            if (grdXLSVariante.GetFocusedRow() != null)
            {
                int idPRT_XLSSklop = ((PRT_DokSkl)grdXLSVariante.GetFocusedRow())._id;
                ExportPopisaVXLS.KreiranjeXLSDatotekeIzSklopa(((PonudbeViewModel)this.DataContext).SelectedItemsDok, idPRT_XLSSklop, ((PonudbeViewModel)this.DataContext).MessageBoxService, ((PonudbeViewModel)this.DataContext).SplashScreenService, ((PonudbeViewModel)this.DataContext).SaveFileDialogService, "Ponudba", false);
            }
        }//private void btnKreirajXLS_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)

        /// <summary>
        /// Switching variants reloads that variant's block tree through the view model. A null
        /// current item leaves the tree unchanged.
        /// </summary>
        private void grdXLSVariante_CurrentItemChanged(object sender, DevExpress.Xpf.Grid.CurrentItemChangedEventArgs e)
        {
            if (grdXLSVariante.CurrentItem != null)
            { 
                ((PonudbeViewModel)this.DataContext).XLS_PreberiPRT_DokSklNivo(((PRT_DokSkl)grdXLSVariante.CurrentItem)._id);
            }
        }//private void grdXLSVariante_CurrentItemChanged(object sender, DevExpress.Xpf.Grid.CurrentItemChangedEventArgs e)

        /// <summary>
        /// Every cell change in the block tree goes to the view model with the changed row.
        /// </summary>
        private void treeListViewXLSSklopNivo_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            ((PonudbeViewModel)this.DataContext).tvXLSSklopNivo_CellValueChanged(e.Row);
        }

        private void treeListViewXLSSklopNivo_ShowingEditor(object sender, DevExpress.Xpf.Grid.TreeList.TreeListShowingEditorEventArgs e)
        {
            try
            {
                // The editable columns depend on the block kind: kind 1 only Opis, kind 2 Globina
                // and Opis, kinds 3 and 4 WBS and Opis. A null idTip cell throws and is logged.
                if (grdXLSSklopNivo.GetFocusedRowCellValue("idTip").ToString() == "1" && !e.Column.FieldName.Contains("Opis"))
                {
                    e.Cancel = true;
                }

                if (grdXLSSklopNivo.GetFocusedRowCellValue("idTip").ToString() == "2" && !(e.Column.FieldName.Contains("Globina") || e.Column.FieldName.Contains("Opis")))
                {
                    e.Cancel = true;
                }

                if (grdXLSSklopNivo.GetFocusedRowCellValue("idTip").ToString() == "3" && !e.Column.FieldName.Contains("WBS") && !e.Column.FieldName.Contains("Opis"))
                {
                    e.Cancel = true;
                }

                if (grdXLSSklopNivo.GetFocusedRowCellValue("idTip").ToString() == "4" && !(e.Column.FieldName.Contains("WBS") || e.Column.FieldName.Contains("Opis")))
                {
                    e.Cancel = true;
                }
            }

            catch (Exception ex)
            {
                nlog.Error(ex, "treeListViewXLSSklopNivo_ShowingEditor");
            }
        }//private void treeListViewXLSSklopNivo_ShowingEditor(object sender, TreeListShowingEditorEventArgs e)

        /// <summary>
        /// Adds a new block of kind 2 to the current variant. The next two handlers add kind 4 and
        /// kind 3 blocks the same way.
        /// </summary>
        private void btnSklopNovaRekapitulacija_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            if (grdXLSVariante.CurrentItem != null)
            {
                ((PonudbeViewModel)this.DataContext).XLS_VpisiPRT_DokSklNivo(((PRT_DokSkl)grdXLSVariante.CurrentItem)._id, 2);
            }
        }//private void btnSklopNovaRekapitulacija_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)

        private void btnSklopNoviPopis_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            if (grdXLSVariante.CurrentItem != null)
            {
                ((PonudbeViewModel)this.DataContext).XLS_VpisiPRT_DokSklNivo(((PRT_DokSkl)grdXLSVariante.CurrentItem)._id, 4);
            }
        }//private void btnSklopNoviPopis_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)

        /// <summary>
        /// A kind 3 block may exist only once. If any row of that kind is already loaded, a message
        /// is shown and nothing is added.
        /// </summary>
        private void btnSklopNoveOpombe_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            if (grdXLSVariante.CurrentItem != null)
            {
                PRT_DokSklNivo _Opombe = ((PonudbeViewModel)this.DataContext).ocPrt_DokSklNivo.Where(s => s.idTip == 3).FirstOrDefault();

                if (_Opombe != null)
                {
                    MessageBox.Show(Properties.Resources.FormPopisiXLSDodajSklopOpombeZeObstajajo.ToString());
                    return;
                }

                ((PonudbeViewModel)this.DataContext).XLS_VpisiPRT_DokSklNivo(((PRT_DokSkl)grdXLSVariante.CurrentItem)._id, 3);
            }
        }//private void btnSklopNoveOpombe_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)

        /// <summary>
        /// Sets which drops are allowed in the block tree. A drop needs a target from this tree and
        /// a position. Next to a nested target, only a kind 4 block may be placed. Inside, only a
        /// kind 4 block may go, and only into a kind 2 block with no GlRekapitulacija. All other
        /// drops move freely. For example, a kind 4 block dropped inside a plain kind 2 block is
        /// accepted.
        /// </summary>
        private void treeListViewXLSSklopNivo_DragRecordOver(object sender, DevExpress.Xpf.Core.DragRecordOverEventArgs e)
        {
            try
            { 
                if (e.TargetRecord == null || e.IsFromOutside || e.DropPosition == DevExpress.Xpf.Core.DropPosition.None || SklopiDragDrop == null && SklopiDragDrop.Count > 1)
                {
                    e.Effects = DragDropEffects.None;
                    e.Handled = true;
                }
                else
                {
                    PRT_DokSklNivo Parent = e.TargetRecord as PRT_DokSklNivo;

                    // A nullable id with no value gives an empty string from ToString, so this
                    // test is true only for targets that have a parent.
                    if (!string.IsNullOrEmpty(Parent._idParent.ToString()))
                    {
                        if (e.DropPosition == DevExpress.Xpf.Core.DropPosition.After || e.DropPosition == DevExpress.Xpf.Core.DropPosition.Before)
                        {//Dovoljeno je premakatri samo opombo (idTip=4)
                            if (SklopiDragDrop[0].idTip != 4)
                            {
                                e.Effects = DragDropEffects.None;
                                e.Handled = true;
                                return;
                            }
                        }
                    }

                    if (e.DropPosition == DevExpress.Xpf.Core.DropPosition.Inside)
                    {
                        if (Parent.idTip == 2 && string.IsNullOrEmpty(Parent.GlRekapitulacija.ToString()))
                        {//Cel popis ali opombo (idTip=4) lahko vnesemo da v rekapitulacijo
                            if (SklopiDragDrop[0].idTip != 4)
                            {
                                e.Effects = DragDropEffects.None;
                                e.Handled = true;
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
                    }//if (e.DropPosition == DevExpress.Xpf.Core.DropPosition.Inside)
                    else
                    {
                        e.Effects = DragDropEffects.Move;
                    }
                }//if (e.TargetRecord == null || e.IsFromOutside || e.DropPosition == DevExpress.Xpf.Core.DropPosition.None || SklopiDragDrop == null && SklopiDragDrop.Count > 1)
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "treeListViewXLSSklopNivo_DragRecordOver");
            }
        }//private void treeListViewXLSSklopNivo_DragRecordOver(object sender, DragRecordOverEventArgs e)

        /// <summary>
        /// Records what is being dragged. Old entries with a positive id are cleared, then each
        /// dragged record's id and kind are added. Dragging is allowed only for a single record. If
        /// a record has no idTip, Value throws and the error is logged.
        /// </summary>
        private void treeListViewXLSSklopNivo_StartRecordDrag(object sender, DevExpress.Xpf.Core.StartRecordDragEventArgs e)
        {
            try
            {
                SklopiDragDrop.RemoveAll(p => p._id > 0);

                foreach (var item in (object[])e.Records)
                {
                    Prt_PrtDokSklNivoDragDrop _Sklopi = new Prt_PrtDokSklNivoDragDrop();

                    _Sklopi._id = ((PRT_DokSklNivo)item)._id;
                    _Sklopi.idTip = ((PRT_DokSklNivo)item).idTip.Value;
                    SklopiDragDrop.Add(_Sklopi);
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
        }//private void treeListViewXLSSklopNivo_StartRecordDrag(object sender, StartRecordDragEventArgs e)

        /// <summary>
        /// After a drop, the visible order of the block tree is read and passed to DataAccess to
        /// renumber the blocks. The work is queued on the dispatcher so it runs after the tree has
        /// applied the move, and the ids are collected in on-screen order.
        /// </summary>
        private void treeListViewXLSSklopNivo_CompleteRecordDragDrop(object sender, DevExpress.Xpf.Core.CompleteRecordDragDropEventArgs e)
        {
            try
            { 
                Action action = () =>
                {
                    List<int> lsList = new List<int>();
                    List<PRT_DokSklNivo> lSkl = new List<PRT_DokSklNivo>();
                    bool OK;

                    for (int i = 0; i < grdXLSSklopNivo.VisibleRowCount; i++)
                    {
                        int handle = grdXLSSklopNivo.GetRowHandleByVisibleIndex(i);
                        lsList.Add(((PRT_DokSklNivo)grdXLSSklopNivo.GetRow(handle))._id);
                    }

                    OK = DataAccess.PrestevilciPRT_DokSklNivoDragDrop(lsList);
                };

                Dispatcher.BeginInvoke(action);
            }

            catch (Exception ex)
            {
                nlog.Error(ex, "treeListViewXLSSklopNivo_CompleteRecordDragDrop");
            }
        }//private void treeListViewXLSSklopNivo_CompleteRecordDragDrop(object sender, CompleteRecordDragDropEventArgs e)

        /// <summary>
        /// Sets the new parent of the focused block. A drop inside the target makes it the parent.
        /// A drop before or after clears the parent, unless the target is a nested kind 4 block, in
        /// which case the focused block takes the target's parent and becomes its sibling. With no
        /// target, the user is asked to select a row in the tree.
        /// </summary>
        private void treeListViewXLSSklopNivo_DropRecord(object sender, DevExpress.Xpf.Core.DropRecordEventArgs e)
        {
            try
            {
                if (e.TargetRecord == null)
                {
                    nlog.Error(string.Format("TreeView ni oznacen - oznaci treeview. Datum: {0}", DateTime.Now));
                    MessageBox.Show(Properties.Resources.PonudbaOznaciteTreeView.ToString());
                    return;
                }

                if (e.DropPosition == DevExpress.Xpf.Core.DropPosition.Inside)
                {
                    int _id = ((PRT_DokSklNivo)e.TargetRecord)._id;
                    grdXLSSklopNivo.SetFocusedRowCellValue(grdXLSSklopNivo.Columns["_idParent"], _id);
                }
                else
                {
                    grdXLSSklopNivo.SetFocusedRowCellValue(grdXLSSklopNivo.Columns["_idParent"], (int?)null);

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
        }//private void treeListViewXLSSklopNivo_DropRecord(object sender, DropRecordEventArgs e)
        #endregion "XPERTXLS"

        /// <summary>
        /// The link shows a hand cursor only while Ctrl is held as the mouse enters, matching the
        /// Ctrl+click rule in Hyperlink_RequestNavigate.
        /// </summary>
        private void hyperLinkPonudba_MouseEnter(object sender, MouseEventArgs e)
        {
            System.Windows.Documents.Hyperlink h = (System.Windows.Documents.Hyperlink)sender;

            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                h.Cursor = System.Windows.Input.Cursors.Hand;
            }
            else
            {
                h.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        /// <summary>
        /// Locking the detail panels turns off their edit-column colouring and re-initialises both
        /// detail property grids, if loaded, so the colours are redrawn. The Unchecked handler
        /// turns it back on the same way.
        /// </summary>
        private void nGridNivoOdkleni_Checked(object sender, RoutedEventArgs e)
        {
            ((PonudbeViewModel)this.DataContext).PrikaziBarvoKoloneDet = false;

            if (NivoDetTip2 != null && NivoDetTip2.IsLoaded == true) 
            { 
                NivoDetTip2.BeginInit();
                NivoDetTip2.EndInit();
            }

            if (NivoDetTip1 != null && NivoDetTip1.IsLoaded == true) 
            { 
                NivoDetTip1.BeginInit();
                NivoDetTip1.EndInit();
            }

        }

        private void nGridNivoOdkleni_Unchecked(object sender, RoutedEventArgs e)
        {
            ((PonudbeViewModel)this.DataContext).PrikaziBarvoKoloneDet = true;

            if (NivoDetTip2 != null && NivoDetTip2.IsLoaded == true)
            {
                NivoDetTip2.BeginInit();
                NivoDetTip2.EndInit();
            }

            if (NivoDetTip1 != null && NivoDetTip1.IsLoaded == true)
            {
                NivoDetTip1.BeginInit();
                NivoDetTip1.EndInit();
            }

        }

        /// <summary>
        /// Same lock and unlock handling for the level panels: PrikaziBarvoKoloneTree is switched,
        /// and NivoTip1 and NivoTip2 are re-initialised when loaded.
        /// </summary>
        private void nGridOdkleni_Checked(object sender, RoutedEventArgs e)
        {
            ((PonudbeViewModel)this.DataContext).PrikaziBarvoKoloneTree = false;

            if (NivoTip1 != null && NivoTip1.IsLoaded == true)
            {
                NivoTip1.BeginInit();
                NivoTip1.EndInit();
            }

            if (NivoTip2 != null && NivoTip2.IsLoaded == true)
            {
                NivoTip2.BeginInit();
                NivoTip2.EndInit();
            }
        }

        private void nGridOdkleni_Unchecked(object sender, RoutedEventArgs e)
        {
            ((PonudbeViewModel)this.DataContext).PrikaziBarvoKoloneTree = true;

            if (NivoTip1 != null && NivoTip1.IsLoaded == true)
            {
                NivoTip1.BeginInit();
                NivoTip1.EndInit();
            }

            if (NivoTip2 != null && NivoTip2.IsLoaded == true)
            {
                NivoTip2.BeginInit();
                NivoTip2.EndInit();
            }
        }
    }
}
