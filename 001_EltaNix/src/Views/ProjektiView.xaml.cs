/*
 * Drives a WPF user control that shows a project grid (grid with gridViewProj) above a document
 * grid (gridDok with view), each paired with a details panel (pgcPrtPRo, pgcPrtDok) whose editors
 * mirror the focused row. Loaded handlers fill those editors through PreberiTxtLastnosti, which
 * maps an editor's Name to the focused row's current value, an edit permission and the view
 * model's value. EditValueChanged handlers run the path in reverse and write accepted edits into
 * the focused grid row with SetFocusedRowCellValue. Shared bool fields (LoadingPodatkov,
 * ToggleSwitchAkcija, ToggleSwitchAkcijaDok, MenjavaKolon, NeMenjamPogledov) mark programmatic
 * refreshes so these write-back handlers stay silent while editors are refilled. Two lock toggles,
 * dGridOdkleniProjekt and dGridOdkleni, together with per-row flags, decide whether an edit is
 * kept or reverted, and most handlers cast DataContext to ProjektiViewModel, which NavigatedTo
 * sets, to load, delete, copy, import and export.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Windows.Shapes;
using System.IO;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using System.Windows.Threading;
using NLog;
using DevExpress.Xpf.WindowsUI;
using DevExpress.Xpf.WindowsUI.Navigation;
using DevExpress.Printing.Native;
using SQLite;
using DevExpress.Xpf.Printing;
using System.Data.Common;
using DevExpress.Xpf.Editors.Validation;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.PropertyGrid;
using DevExpress.XtraEditors.DXErrorProvider;
using PagePropertyGridControl = DevExpress.Xpf.PropertyGrid.PropertyGridControl;
using DevExpress.Xpf.NavBar;
using DevExpress.Xpf.Core;
using System.Drawing;
using EltaNix.Properties;
using System.Drawing.Imaging;


namespace EltaNix.Views

{
    /// <summary>
    /// Interaction logic for ProjektiView.xaml
    /// </summary>
    /// 

    public partial class ProjektiView : UserControl
    {
        /// <summary>
        /// Shared class logger; most catch blocks log the exception with a fixed tag naming the
        /// handler, so a logged failure can be traced back to the handler it came from.
        /// </summary>
        private static Logger nlog = LogManager.GetCurrentClassLogger();
        private bool _Tiskam;

        /// <summary>
        /// Project _id last seen by LogoProjekt_ImageEdit_EditValueChanged. When the focused
        /// project's _id differs, that handler stores the new id and does not write that one
        /// change, so the image assigned while switching rows is not taken as an edit. It starts
        /// null, so the very first change is skipped the same way.
        /// </summary>
        private int? _SelectedItem_id;
        /// <summary>
        /// Document counterpart of _SelectedItem_id, compared only while LogoDokumentVpisan is
        /// true, that is when Image_Loaded has just shown a stored logo in the document image
        /// editor.
        /// </summary>
        private int? _SelectedDok_id;
        /// <summary>
        /// Set by Image_Loaded: false at the start of each document-logo load, true only when a
        /// non-empty stored logo was put into the editor.
        /// </summary>
        private bool LogoDokumentVpisan;

        /// <summary>
        /// True only while pgcPrtPRo is re-initialised with BeginInit/EndInit; the project
        /// write-back handlers that test it do not copy values into grid during that window.
        /// </summary>
        private bool ToggleSwitchAkcija;
        /// <summary>
        /// Same role as ToggleSwitchAkcija for pgcPrtDok and the document combos and logo.
        /// </summary>
        private bool ToggleSwitchAkcijaDok;
        /// <summary>
        /// Raised by the Loaded handlers while they push stored values into editors; the
        /// EditValueChanged handlers that test it return at once, so filling an editor is not
        /// mistaken for a user edit. One flag is shared by every editor on the control.
        /// </summary>
        private bool LoadingPodatkov;
        /// <summary>
        /// True while gridDok_CurrentColumnChanged re-initialises pgcPrtDok; the logo and combo
        /// change handlers return early while it is set.
        /// </summary>
        private bool MenjavaKolon;
        /// <summary>
        /// Starts true; styleSelector_SelectedIndexChanged clears it while GrdiDokPrikaziStolpce
        /// rearranges columns, which keeps gridDok_CurrentColumnChanged from refreshing pgcPrtDok
        /// in the middle of that change.
        /// </summary>
        private bool NeMenjamPogledov = true;

        /// <summary>
        /// InitializeComponent must run first because Ador and gridViewProj exist only once the
        /// XAML tree is built. The back button of Ador is shown with no command attached, and the
        /// project grid view opens with its search panel visible.
        /// </summary>
        public ProjektiView()
        {

            InitializeComponent();
            this._Tiskam = false;
            Ador.ShowBackButton = true;
            Ador.BackCommand = null;

            gridViewProj.ShowSearchPanel(true);
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Runs before the document grid view opens a cell editor and cancels it when the focused
        /// document row forbids that column: PopProcLas needs DokPopProcLasEdit, DdvProcLas needs
        /// DokDDVProcEdit, Pon_Opmb_Pon needs DokOpmbEditEdit, and Opis, KrOpis and Pon_Ozn need
        /// Dok_AdmPod_Edit. Other columns are left alone. Each flag is read as text and parsed by
        /// Convert.ToBoolean, so it must read True or False; a null flag throws on ToString, the
        /// error is logged and Cancel keeps the value it had.
        /// </summary>
        private void view_ShowingEditor(object sender, DevExpress.Xpf.Grid.ShowingEditorEventArgs e)
        {
            try
            {
                if (((GridColumn)e.Column).FieldName == "PopProcLas")
                {
                    if (!Convert.ToBoolean(gridDok.GetFocusedRowCellValue("DokPopProcLasEdit").ToString()))
                    {
                        e.Cancel = true;
                    }
                }

                if (((GridColumn)e.Column).FieldName == "DdvProcLas")
                {
                    if (!Convert.ToBoolean(gridDok.GetFocusedRowCellValue("DokDDVProcEdit").ToString()))
                    {
                        e.Cancel = true;
                    }
                }

                if (((GridColumn)e.Column).FieldName == "Pon_Opmb_Pon")
                {
                    if (!Convert.ToBoolean(gridDok.GetFocusedRowCellValue("DokOpmbEditEdit").ToString()))
                    {
                        e.Cancel = true;
                    }
                }


                if ((((GridColumn)e.Column).FieldName == "Opis" || ((GridColumn)e.Column).FieldName == "KrOpis" || ((GridColumn)e.Column).FieldName == "Pon_Ozn"))
                {
                    if (!Convert.ToBoolean(gridDok.GetFocusedRowCellValue("Dok_AdmPod_Edit").ToString()))
                    {
                        e.Cancel = true;
                    }
                }

            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PRT_ProView_view_ShowingEditor_Error");
            }
        }

        /// <summary>
        /// Cell validation for the grid: PopProcLas and DdvProcLas must lie between 0 and 100
        /// inclusive and CenaPonBrezPopLas must not be negative. A breach marks the cell invalid
        /// with a warning and a resource message. Example: 100 passes, 100.5 and -1 fail. A null
        /// value passes every rule.
        /// </summary>
        private void GridColumn_Validate(object sender, DevExpress.Xpf.Grid.GridCellValidationEventArgs e)
        {
            int maxvalue = 100;
            try
            {

                if (e.Column.FieldName == "PopProcLas")
                {
                    if (e.Value != null)
                    {
                        // The value is parsed from its string form with Convert.ToDecimal in the
                        // current culture; text that cannot be parsed throws into the catch below,
                        // is logged, and leaves the cell valid.
                        if ((Convert.ToDecimal(e.Value.ToString()) > maxvalue) || (Convert.ToDecimal(e.Value.ToString()) < 0))
                        {
                            e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning;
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
                        if ((Convert.ToDecimal(e.Value.ToString()) > maxvalue) || (Convert.ToDecimal(e.Value.ToString()) < 0))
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
                nlog.Error(ex, "PRT_ProView_GridColumn_Validate_Error");
            }
        }
        
        private void Hyperlink_RequestNavigate_1(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {

        }

        /// <summary>
        /// Decides whether pgcPrtDok opens an editor. The local allowEdit really holds the value
        /// for e.Cancel: it becomes false, so the editor opens, only for PopProcLas, DdvProcLas or
        /// Pon_Opmb_Pon when the focused document's matching flag is True and the view model's
        /// isReadonly is false. Every other row, and any case that throws (logged), leaves it true
        /// and the editor is cancelled. Example: DdvProcLas with DokDDVProcEdit True and isReadonly
        /// false gives Cancel false.
        /// </summary>
        private void PropertyGridControlPrtDok_ShowingEditor(object sender, DevExpress.Xpf.PropertyGrid.ShowingPropertyGridEditorEventArgs e)
        {

            var allowEdit = true;
        
            try
            {
                switch (e.Row.Path) 
                    
                {

                    case "PopProcLas":

                        if (Convert.ToBoolean(gridDok.GetFocusedRowCellValue("DokPopProcLasEdit").ToString()) &&
                           ((ProjektiViewModel)this.DataContext).isReadonly == false)
                           {
                                allowEdit = false;
                                break;
                            }
                        break;

                    case "DdvProcLas":

                        if (Convert.ToBoolean(gridDok.GetFocusedRowCellValue("DokDDVProcEdit").ToString()) &&
                           ((ProjektiViewModel)this.DataContext).isReadonly == false)
                        {
                            allowEdit = false;
                            break;
                        }
                        break;

                    case "Pon_Opmb_Pon":
                        
                        if (Convert.ToBoolean(gridDok.GetFocusedRowCellValue("DokOpmbEditEdit").ToString()) &&
                           ((ProjektiViewModel)this.DataContext).isReadonly == false)
                       {
                            allowEdit = false;
                            break;
                        }
                        break;

                    default:
                        allowEdit = true;
                        break;

                            
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PRT_ProView_PropertyGridControlPrtDok_ShowingEditor_Error");
            }

                e.Cancel = allowEdit;
        }

        /// <summary>
        /// Copies a new value of the PopProcLas, DdvProcLas or Pon_Opmb_Pon row of pgcPrtDok into
        /// the same column of the focused gridDok row; changes to other rows are not copied here.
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
            catch (Exception ex)
            {
                nlog.Error(ex, "PRT_ProView_PropertyGridControlPrtDok_CellValueChanged_Error");
            }
        }

        /// <summary>
        /// Applies the same 0 to 100 inclusive rule as GridColumn_Validate to PopProcLas and
        /// DdvProcLas in pgcPrtDok, picking the error text by row path. Example: 120 in DdvProcLas
        /// gives the errDDVProcLas warning. Unparseable input throws in Convert.ToDecimal and is
        /// only logged, so the cell stays valid.
        /// </summary>
        private void PropertyGridControlPrtDok_ValidateCell(object sender, DevExpress.Xpf.PropertyGrid.ValidateCellEventArgs args)
        {
            int maxvalue = 100;
            try
            {
                if (args.Row.Path == "PopProcLas" || args.Row.Path == "DdvProcLas")
                {
                    if (args.NewValue != null)
                    {
                        if ((Convert.ToDecimal(args.NewValue.ToString()) > maxvalue) || (Convert.ToDecimal(args.NewValue.ToString()) < 0))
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
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PRT_ProView_PropertyGridControlPrtDok_ValidateCell_Error");
            }
        }

        /// <summary>
        /// Opens project panel editors only when isProjektReadonly is false and the first selected
        /// project has Pro_AdmPod_Edit; otherwise every editor is cancelled. SelectedItems[0] is
        /// read without a count check and outside any try, so at least one project must be selected
        /// whenever isProjektReadonly is false.
        /// </summary>
        private void PropertyGridControlPrtPro_ShowingEditor(object sender, DevExpress.Xpf.PropertyGrid.ShowingPropertyGridEditorEventArgs e)
        {
            bool allowEdit = false;
            if (((ProjektiViewModel)this.DataContext).isProjektReadonly == false)
            {
                allowEdit = ((ProjektiViewModel)this.DataContext).SelectedItems[0].Pro_AdmPod_Edit;
            }
            e.Cancel = !allowEdit;
        }

        #region Navigacija Popis vsi pogledi
        /// <summary>
        /// Hands the project grid view to DataAccess.ShowDesigner; gridViewDokPreview_ItemClick
        /// does the same for the document view.
        /// </summary>
        private void gridViewProjPreview_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            DataAccess.ShowDesigner(gridViewProj);
        }

        /// <summary>
        /// The export handlers pass a grid view and a format tag, "xls" or "pdf", to
        /// KreirajDokumentIzGrida; the project pair uses gridViewProj and the document pair uses
        /// view.
        /// </summary>
        private void gridViewProjExportXLS_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            ((ProjektiViewModel)this.DataContext).KreirajDokumentIzGrida(gridViewProj, "xls");
        }

        private void gridViewProjExportPDF_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            ((ProjektiViewModel)this.DataContext).KreirajDokumentIzGrida(gridViewProj, "pdf");
        }

        private void gridViewProjGridPreview_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            gridViewProj.ShowPrintPreview(this);
        }

        /// <summary>
        /// Shows the document view's print preview with this control as owner; unlike the project
        /// preview, a failure here is caught and logged.
        /// </summary>
        private void gridViewDokGridPreview_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                view.ShowPrintPreview(this);
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "ProjektiView_gridViewDokGridPreview_ItemClick_Error");
            }
        }
        private void gridViewDokExportXLS_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            ((ProjektiViewModel)this.DataContext).KreirajDokumentIzGrida(view, "xls");
        }
        private void gridViewDokExportPDF_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            ((ProjektiViewModel)this.DataContext).KreirajDokumentIzGrida(view, "pdf");
        }

        private void gridViewDokPreview_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            DataAccess.ShowDesigner(view);
        }




        #endregion Navigation

        #region Logo, Slika

        /// <summary>
        /// Fills an image editor when it loads. Editors whose Name lacks "Doku" are project images:
        /// LogoProjekt and SliProjekt take the focused project's Logo or Sli text through
        /// DataAccess.PretvoriStringVBitMapImage and are enabled only when the first selected
        /// project has Pro_AdmPod_Edit and the project lock is unchecked. "Doku" editors are
        /// document images: LogoDokument does the same from gridDok, Dok_AdmPod_Edit and
        /// dGridOdkleni, and records in LogoDokumentVpisan whether a stored logo was shown.
        /// LoadingPodatkov is held true so the change handler ignores these assignments.
        /// </summary>
        private void Image_Loaded(object sender, RoutedEventArgs e)
        {
            LoadingPodatkov = true;

            try
            {
                ImageEdit pictureEdit = sender as ImageEdit;

                // The "Doku" substring in the editor Name is the only thing that routes it to the
                // project or the document branch, here and in the other handlers, so editor names
                // in the XAML must keep it.
                if (pictureEdit.Name.Contains("Doku") == false)
                {
                    if (grid.CurrentItem != null)
                    {

                        if (pictureEdit.Name == "LogoProjekt")
                        {
                            if(((Prt_Pro)grid.CurrentItem).Logo != null)
                            {
                                // Testing the bound Prt_Pro property for null first avoids
                                // ToString on a null cell; an empty string leaves the editor's
                                // previous image in place because EditValue is not set.
                                string logo = grid.GetFocusedRowCellValue("Logo").ToString();
                                if (!string.IsNullOrEmpty(logo))
                                {
                                    pictureEdit.EditValue = DataAccess.PretvoriStringVBitMapImage(logo);
                                }

                            }
                            if (pictureEdit.Name == "LogoProjekt")
                            {
                                // The comparison with false means a null toggle state also
                                // disables the editor, not only a checked one.
                                if (((ProjektiViewModel)this.DataContext).SelectedItems[0].Pro_AdmPod_Edit && dGridOdkleniProjekt.IsChecked == false)
                                {
                                    pictureEdit.IsEnabled = true;
                                }
                                else
                                {
                                    pictureEdit.IsEnabled = false;
                                }
                            }
                        }

                        if (pictureEdit.Name == "SliProjekt")
                        {
                            if (((Prt_Pro)grid.CurrentItem).Sli != null)
                            {
                                string sli = grid.GetFocusedRowCellValue("Sli").ToString();
                                if (!string.IsNullOrEmpty(sli))
                                {
                                    pictureEdit.EditValue = DataAccess.PretvoriStringVBitMapImage(sli);
                                }
                            }
                            if (pictureEdit.Name == "SliProjekt")
                            {
                                if (((ProjektiViewModel)this.DataContext).SelectedItems[0].Pro_AdmPod_Edit && dGridOdkleniProjekt.IsChecked == false)
                                {
                                    pictureEdit.IsEnabled = true;
                                }
                                else
                                {
                                    pictureEdit.IsEnabled = false;
                                }
                            }
                        }
                    }
                }

                else
                {
                    // Reset before every document-logo load, so for a document without a logo the
                    // flag stays false and the next image change is written as an edit.
                    LogoDokumentVpisan = false;
                    if (gridDok.CurrentItem != null)
                    {
                        if (pictureEdit.Name == "LogoDokument")
                        {
                            if (((Prt_Dok)gridDok.CurrentItem).Logo != null)
                            {
                                string logo = gridDok.GetFocusedRowCellValue("Logo").ToString();
                                if (!string.IsNullOrEmpty(logo))
                                {
                                    pictureEdit.EditValue = DataAccess.PretvoriStringVBitMapImage(logo);
                                    LogoDokumentVpisan = true;
                                }
                            }
                            // SelectedItemsDok[0] is read directly; with no selected document it
                            // throws inside the try, is logged, and the editor keeps its previous
                            // enabled state.
                            if (((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].Dok_AdmPod_Edit && dGridOdkleni.IsChecked == false)
                            {
                                pictureEdit.IsEnabled = true;
                            }
                            else
                            {
                                pictureEdit.IsEnabled = false;
                            }
                        }
                    }
                }
                LoadingPodatkov = false;
            }

            catch (Exception ex)
            {
                nlog.Error(ex, "ProjektiView_Image_Loaded_Error");
                // Cleared on the error path too, because a flag left true would silence every
                // EditValueChanged handler that tests it.
                LoadingPodatkov = false;
            }

        }

        /// <summary>
        /// Reacts to a new focused project. In the "Popis" document view without an active Popis
        /// licence, only a project whose Pro_demo equals 1 keeps the project lock toggle usable;
        /// any other project is made read-only and the toggle is checked and disabled. In every
        /// other case the toggle is re-enabled, its checked state untouched. The view model then
        /// reloads documents for the new project, with a null id when none is focused, and
        /// pgcPrtPRo is re-initialised while ToggleSwitchAkcija is true.
        /// </summary>
        private void grid_CurrentItemChanged(object sender, DevExpress.Xpf.Grid.CurrentItemChangedEventArgs e)
        {
            if (((ProjektiViewModel)this.DataContext).OdpriDokumentView == "Popis" && !((App)Application.Current).LicencaPopisAktivna)
            {
                Prt_Pro project = grid.GetFocusedRow() as Prt_Pro;
                if (project != null)
                {
                    // Pro_demo is nullable; null counts as non-demo and locks the project.
                    if (project.Pro_demo != null && project.Pro_demo == 1)
                    {
                        dGridOdkleniProjekt.IsEnabled = true;

                    }
                    else
                    {
                        ((ProjektiViewModel)this.DataContext).isProjektReadonly = true;
                        dGridOdkleniProjekt.IsChecked = true;
                        dGridOdkleniProjekt.IsEnabled = false;
                    }
                }
            }
            else
            {
                dGridOdkleniProjekt.IsEnabled = true;
            }

            ((ProjektiViewModel)this.DataContext).OsveziDokumenteZaProjekt((e.NewItem as Prt_Pro)?._id);

            // The flag must be cleared right after EndInit: while it stays true, the project
            // write-back handlers drop every edit.
            this.ToggleSwitchAkcija = true;
            this.pgcPrtPRo.BeginInit();
            this.pgcPrtPRo.EndInit();
            this.ToggleSwitchAkcija = false;
        }

        /// <summary>
        /// Document twin of grid_CurrentItemChanged: the same Popis licence rule, keyed on
        /// Dok_demo, sets isReadonly and the dGridOdkleni toggle, and pgcPrtDok is re-initialised
        /// while ToggleSwitchAkcijaDok is true. No further data is loaded here.
        /// </summary>
        private void gridDok_CurrentItemChanged(object sender, DevExpress.Xpf.Grid.CurrentItemChangedEventArgs e)
        {
            if (((ProjektiViewModel)this.DataContext).OdpriDokumentView == "Popis" && !((App)Application.Current).LicencaPopisAktivna)
            {
                Prt_Dok doc = gridDok.GetFocusedRow() as Prt_Dok;
                if (doc != null)
                {
                    if (doc.Dok_demo != null && doc.Dok_demo == 1)
                    {
                        dGridOdkleni.IsEnabled = true;
                    }
                    else
                    {
                        ((ProjektiViewModel)this.DataContext).isReadonly = true;
                        dGridOdkleni.IsChecked = true;
                        dGridOdkleni.IsEnabled = false;
                    }
                }
            }
            else
            {
                dGridOdkleni.IsEnabled = true;
            }


            this.ToggleSwitchAkcijaDok = true;
            this.pgcPrtDok.BeginInit();
            this.pgcPrtDok.EndInit();
            this.ToggleSwitchAkcijaDok = false;
        }

        private void SlikaProjekt_Loaded(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
        }

        #endregion Logo



        #region TextEdit (txtEdit) lastnosti za editor - bolj splošno
        /// <summary>
        /// Central lookup used by the editors' Loaded, KeyDown and EditValueChanged handlers. For
        /// an editor Name it fills OldValue, the focused grid row's current cell as a string or
        /// null; editKolona, whether that field may be edited; and EditValue, the same field taken
        /// from the view model's first selected item. "Doku" names read gridDok and
        /// SelectedItemsDok[0]; the _Pro, comboJezik and comboValute names read grid and
        /// SelectedItems[0]. An unlisted name returns the object as constructed, and any exception,
        /// such as an empty selection, is logged and the partly filled object is returned.
        /// </summary>
        private DataAccess.txtEditLastnosti PreberiTxtLastnosti(string tName)
        {
            DataAccess.txtEditLastnosti txtEditLastnosti = new DataAccess.txtEditLastnosti();

            try
            {
                switch (tName)
                {
                    case "txtEditPon_Opmb_PonDoku":
                        // Each case reads the cell twice, once for the null test and once for
                        // ToString, so OldValue is null for a null cell and otherwise its text,
                        // for example a decimal 22 becomes "22".
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("Pon_Opmb_Pon") == null ? null : gridDok.GetFocusedRowCellValue("Pon_Opmb_Pon").ToString();
                        // Each numeric document field has its own permission column
                        // (DokOpmbEditEdit, DokDDVProcEdit, DokPopProcLasEdit), the same flags
                        // view_ShowingEditor checks; Pon_Ozn, Opis and KrOpis follow
                        // Dok_AdmPod_Edit.
                        txtEditLastnosti.editKolona = Convert.ToBoolean(gridDok.GetFocusedRowCellValue("DokOpmbEditEdit").ToString());
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].Pon_Opmb_Pon;
                        break;

                    case "txtEditDdvProcLasDoku":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("DdvProcLas") == null ? null : gridDok.GetFocusedRowCellValue("DdvProcLas").ToString();
                        txtEditLastnosti.editKolona = Convert.ToBoolean(gridDok.GetFocusedRowCellValue("DokDDVProcEdit").ToString());
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].DdvProcLas;
                        break;

                    case "txtEditPopProcLasDoku":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("PopProcLas") == null ? null : gridDok.GetFocusedRowCellValue("PopProcLas").ToString();
                        txtEditLastnosti.editKolona = Convert.ToBoolean(gridDok.GetFocusedRowCellValue("DokPopProcLasEdit").ToString());
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].PopProcLas;
                        break;
                    case "txtEditPon_OznDoku":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("Pon_Ozn") == null ? null : gridDok.GetFocusedRowCellValue("Pon_Ozn").ToString();
                        txtEditLastnosti.editKolona = Convert.ToBoolean(gridDok.GetFocusedRowCellValue("Dok_AdmPod_Edit").ToString());
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].Pon_Ozn;
                        break;
                    case "txtEditOpisDoku":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("Opis") == null ? null : gridDok.GetFocusedRowCellValue("Opis").ToString();
                        txtEditLastnosti.editKolona = Convert.ToBoolean(gridDok.GetFocusedRowCellValue("Dok_AdmPod_Edit").ToString());
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].Opis;
                        break;

                    case "txtEditKrOpisDoku":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("KrOpis") == null ? null : gridDok.GetFocusedRowCellValue("KrOpis").ToString();
                        txtEditLastnosti.editKolona = Convert.ToBoolean(gridDok.GetFocusedRowCellValue("Dok_AdmPod_Edit").ToString());
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].KrOpis;
                        break;


                    // Language and currency use their own flags, Dok_Jez_Edit and Dok_Val_Edit,
                    // which comboJezik_Loaded also uses for their read-only state.
                    case "comboJezikDoku":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("IDS_Jez_SourceID") == null ? null : gridDok.GetFocusedRowCellValue("IDS_Jez_SourceID").ToString();
                        txtEditLastnosti.editKolona = Convert.ToBoolean(gridDok.GetFocusedRowCellValue("Dok_Jez_Edit").ToString());
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].IDS_Jez_SourceID;
                        break;

                    case "comboValuteDoku":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("IDS_Val_SourceID") == null ? null : gridDok.GetFocusedRowCellValue("IDS_Val_SourceID").ToString();
                        txtEditLastnosti.editKolona = Convert.ToBoolean(gridDok.GetFocusedRowCellValue("Dok_Val_Edit").ToString());
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].IDS_Val_SourceID;
                        break;

                    case "DokutxtEditPoslPar_Pon_Naziv":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("PoslPar_Pon_Naziv") == null ? null : gridDok.GetFocusedRowCellValue("PoslPar_Pon_Naziv").ToString();
                        txtEditLastnosti.editKolona = Convert.ToBoolean(gridDok.GetFocusedRowCellValue("Dok_AdmPod_Edit").ToString());
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].PoslPar_Pon_Naziv;
                        break;


                    case "DokutxtEditPoslPar_Pon_Kraj":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("PoslPar_Pon_Kraj") == null ? null : gridDok.GetFocusedRowCellValue("PoslPar_Pon_Kraj").ToString();
                        txtEditLastnosti.editKolona = Convert.ToBoolean(gridDok.GetFocusedRowCellValue("Dok_AdmPod_Edit").ToString());
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].PoslPar_Pon_Kraj;
                        break;

                    case "DokutxtEditPoslPar_Pon_IDDDV":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("PoslPar_Pon_IDDDV") == null ? null : gridDok.GetFocusedRowCellValue("PoslPar_Pon_IDDDV").ToString();
                        txtEditLastnosti.editKolona = Convert.ToBoolean(gridDok.GetFocusedRowCellValue("Dok_AdmPod_Edit").ToString());
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].PoslPar_Pon_IDDDV;
                        break;

                    case "DokutxtEditPoslPar_Pon_TRR":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("PoslPar_Pon_TRR") == null ? null : gridDok.GetFocusedRowCellValue("PoslPar_Pon_TRR").ToString();
                        txtEditLastnosti.editKolona = Convert.ToBoolean(gridDok.GetFocusedRowCellValue("Dok_AdmPod_Edit").ToString());
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].PoslPar_Pon_TRR;
                        break;

                    // Izdelal, Kraj, PodpIzv, PodpIzvNaziv, StrNosilec, every PoslPar_Nar_ and
                    // PoslPar_Inz_ field, PodpInz and PodpInzNaziv get editKolona true, so only
                    // the document lock can block them. PoslPar_Pon_ fields, PodpNar,
                    // PodpNarNaziv, VelPon and VrsCena follow Dok_AdmPod_Edit instead.
                    case "DokutxtEditIzdelal":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("Izdelal") == null ? null : gridDok.GetFocusedRowCellValue("Izdelal").ToString();
                        txtEditLastnosti.editKolona = true;
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].Izdelal;
                        break;

                    case "DokutxtEditKraj":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("Kraj") == null ? null : gridDok.GetFocusedRowCellValue("Kraj").ToString();
                        txtEditLastnosti.editKolona = true;
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].Kraj;
                        break;

                    case "DokutxtEditPodpIzv":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("PodpIzv") == null ? null : gridDok.GetFocusedRowCellValue("PodpIzv").ToString();
                        txtEditLastnosti.editKolona = true;
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].PodpIzv;
                        break;

                    case "DokutxtEditPodpIzvNaziv":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("PodpIzvNaziv") == null ? null : gridDok.GetFocusedRowCellValue("PodpIzvNaziv").ToString();
                        txtEditLastnosti.editKolona = true;
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].PodpIzvNaziv;
                        break;
                    case "DokutxtEditStrNosilec":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("StrNosilec") == null ? null : gridDok.GetFocusedRowCellValue("StrNosilec").ToString();
                        txtEditLastnosti.editKolona = true;
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].StrNosilec;
                        break;
                    case "DokutxtEditPoslPar_Nar_Naziv":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("PoslPar_Nar_Naziv") == null ? null : gridDok.GetFocusedRowCellValue("PoslPar_Nar_Naziv").ToString();
                        txtEditLastnosti.editKolona = true;
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].PoslPar_Nar_Naziv;
                        break;

                    case "DokutxtEditPoslPar_Nar_Kraj":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("PoslPar_Nar_Kraj") == null ? null : gridDok.GetFocusedRowCellValue("PoslPar_Nar_Kraj").ToString();
                        txtEditLastnosti.editKolona = true;
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].PoslPar_Nar_Kraj;
                        break;

                    case "DokutxtEditPoslPar_Nar_IDDDV":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("PoslPar_Nar_IDDDV") == null ? null : gridDok.GetFocusedRowCellValue("PoslPar_Nar_IDDDV").ToString();
                        txtEditLastnosti.editKolona = true;
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].PoslPar_Nar_IDDDV;
                        break;

                    case "DokutxtEditPoslPar_Nar_TRR":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("PoslPar_Nar_TRR") == null ? null : gridDok.GetFocusedRowCellValue("PoslPar_Nar_TRR").ToString();
                        txtEditLastnosti.editKolona = true;
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].PoslPar_Nar_TRR;
                        break;

                    case "DokutxtEditPodpNar":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("PodpNar") == null ? null : gridDok.GetFocusedRowCellValue("PodpNar").ToString();
                        txtEditLastnosti.editKolona = Convert.ToBoolean(gridDok.GetFocusedRowCellValue("Dok_AdmPod_Edit").ToString());
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].PodpNar;
                        break;

                    case "DokutxtEditPodpNarNaziv":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("PodpNarNaziv") == null ? null : gridDok.GetFocusedRowCellValue("PodpNarNaziv").ToString();
                        txtEditLastnosti.editKolona = Convert.ToBoolean(gridDok.GetFocusedRowCellValue("Dok_AdmPod_Edit").ToString());
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].PodpNarNaziv;
                        break;

                    case "DokutxtEditPoslPar_Inz_Naziv":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("PoslPar_Inz_Naziv") == null ? null : gridDok.GetFocusedRowCellValue("PoslPar_Inz_Naziv").ToString();
                        txtEditLastnosti.editKolona = true;
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].PoslPar_Inz_Naziv;
                        break;

                    case "DokutxtEditPoslPar_Inz_Kraj":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("PoslPar_Inz_Kraj") == null ? null : gridDok.GetFocusedRowCellValue("PoslPar_Inz_Kraj").ToString();
                        txtEditLastnosti.editKolona = true;
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].PoslPar_Inz_Kraj;
                        break;

                    case "DokutxtEditPoslPar_Inz_IDDDV":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("PoslPar_Inz_IDDDV") == null ? null : gridDok.GetFocusedRowCellValue("PoslPar_Inz_IDDDV").ToString();
                        txtEditLastnosti.editKolona = true;
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].PoslPar_Inz_IDDDV;
                        break;

                    case "DokutxtEditPoslPar_Inz_TRR":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("PoslPar_Inz_TRR") == null ? null : gridDok.GetFocusedRowCellValue("PoslPar_Inz_TRR").ToString();
                        txtEditLastnosti.editKolona = true;
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].PoslPar_Inz_TRR;
                        break;

                    case "DokutxtEditPodpInz":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("PodpInz") == null ? null : gridDok.GetFocusedRowCellValue("PodpInz").ToString();
                        txtEditLastnosti.editKolona = true;
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].PodpInz;
                        break;

                    case "DokutxtEditPodpInzNaziv":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("PodpInzNaziv") == null ? null : gridDok.GetFocusedRowCellValue("PodpInzNaziv").ToString();
                        txtEditLastnosti.editKolona = true;
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].PodpInzNaziv;
                        break;

                    case "DokutxtEditVelPon":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("VelPon") == null ? null : gridDok.GetFocusedRowCellValue("VelPon").ToString();
                        txtEditLastnosti.editKolona = Convert.ToBoolean(gridDok.GetFocusedRowCellValue("Dok_AdmPod_Edit").ToString());
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].VelPon;
                        break;

                    case "DokutxtEditVrsCena":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("VrsCena") == null ? null : gridDok.GetFocusedRowCellValue("VrsCena").ToString();
                        txtEditLastnosti.editKolona = Convert.ToBoolean(gridDok.GetFocusedRowCellValue("Dok_AdmPod_Edit").ToString());
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].VrsCena;
                        break;

                    case "DokucomboPRT_S_VrsCena":
                        txtEditLastnosti.OldValue = gridDok.GetFocusedRowCellValue("IDS_VrsCena") == null ? null : gridDok.GetFocusedRowCellValue("IDS_VrsCena").ToString();
                        txtEditLastnosti.editKolona = Convert.ToBoolean(gridDok.GetFocusedRowCellValue("Dok_AdmPod_Edit").ToString());
                        if (((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].IDS_VrsCena != null)
                        {
                            txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].IDS_VrsCena;
                        }
                        else
                        {
                            txtEditLastnosti.EditValue = null;
                        }

                        break;
                    // Project editors share one permission, Pro_AdmPod_Edit of the first selected
                    // project, for every field including the two project combos.
                    case "txtOzn_Pro":
                        txtEditLastnosti.OldValue = grid.GetFocusedRowCellValue("Ozn") == null ? null : grid.GetFocusedRowCellValue("Ozn").ToString();
                        txtEditLastnosti.editKolona = ((ProjektiViewModel)this.DataContext).SelectedItems[0].Pro_AdmPod_Edit;
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItems[0].Ozn;
                        break;
                    case "txtUrl_Pro":
                        txtEditLastnosti.OldValue = grid.GetFocusedRowCellValue("Url") == null ? null : grid.GetFocusedRowCellValue("Url").ToString();
                        txtEditLastnosti.editKolona = ((ProjektiViewModel)this.DataContext).SelectedItems[0].Pro_AdmPod_Edit;
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItems[0].Url;
                        break;
                    case "txtNosilecProjekta_Pro":
                        txtEditLastnosti.OldValue = grid.GetFocusedRowCellValue("NosilecProjekta") == null ? null : grid.GetFocusedRowCellValue("NosilecProjekta").ToString();
                        txtEditLastnosti.editKolona = ((ProjektiViewModel)this.DataContext).SelectedItems[0].Pro_AdmPod_Edit;
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItems[0].NosilecProjekta;
                        break;
                    case "txtKrOpis_Pro":
                        txtEditLastnosti.OldValue = grid.GetFocusedRowCellValue("KrOpis") == null ? null : grid.GetFocusedRowCellValue("KrOpis").ToString();
                        txtEditLastnosti.editKolona = ((ProjektiViewModel)this.DataContext).SelectedItems[0].Pro_AdmPod_Edit;
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItems[0].KrOpis;
                        break;
                    case "txtOpis_Pro":
                        txtEditLastnosti.OldValue = grid.GetFocusedRowCellValue("Opis") == null ? null : grid.GetFocusedRowCellValue("Opis").ToString();
                        txtEditLastnosti.editKolona = ((ProjektiViewModel)this.DataContext).SelectedItems[0].Pro_AdmPod_Edit;
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItems[0].Opis;
                        break;
                    case "comboJezik":
                        txtEditLastnosti.OldValue = grid.GetFocusedRowCellValue("IDS_Jez_SourceID") == null ? null : grid.GetFocusedRowCellValue("IDS_Jez_SourceID").ToString();
                        txtEditLastnosti.editKolona = ((ProjektiViewModel)this.DataContext).SelectedItems[0].Pro_AdmPod_Edit;
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItems[0].IDS_Jez_SourceID;
                        break;
                    case "comboValute":
                        txtEditLastnosti.OldValue = grid.GetFocusedRowCellValue("IDS_Val_SourceID") == null ? null : grid.GetFocusedRowCellValue("IDS_Val_SourceID").ToString();
                        txtEditLastnosti.editKolona = ((ProjektiViewModel)this.DataContext).SelectedItems[0].Pro_AdmPod_Edit;
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItems[0].IDS_Val_SourceID;
                        break;

                    case "txtOpmb_Pro":
                        txtEditLastnosti.OldValue = grid.GetFocusedRowCellValue("Opmb") == null ? null : grid.GetFocusedRowCellValue("Opmb").ToString();
                        txtEditLastnosti.editKolona = ((ProjektiViewModel)this.DataContext).SelectedItems[0].Pro_AdmPod_Edit;
                        txtEditLastnosti.EditValue = ((ProjektiViewModel)this.DataContext).SelectedItems[0].Opmb;
                        break;

                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "ProjektiView_PreberiTxtLastnosti_Error");
            }

            return txtEditLastnosti;

        }
        #endregion

        #region txtEdit txtEditDok nivo2 in nivo1      

        /// <summary>
        /// Range check for editors whose Name contains POPPROCLAS or DDVPROCLAS in any letter case.
        /// decimal.TryParse gates the check, so null or non-numeric text passes without error and
        /// only a parsed value outside 0 to 100 is flagged: "101" fails, "100" passes. The handler
        /// has no try/catch and needs a TextEdit sender.
        /// </summary>
        private void txtEdit_Validate(object sender, DevExpress.Xpf.Editors.ValidationEventArgs e)
        {
            int maxvalue = 100;
            TextEdit txtEdit = sender as TextEdit;

            if (txtEdit.Name.ToUpper().Contains("POPPROCLAS") || txtEdit.Name.ToUpper().Contains("DDVPROCLAS"))
            {
                decimal vrednost = 0;
                bool jeStevilka = e.Value != null ? decimal.TryParse(e.Value.ToString(), out vrednost) : false;
                if (e.Value != null)
                {
                    if (jeStevilka)
                    {
                        if ((Convert.ToDecimal(e.Value.ToString()) > maxvalue) || (Convert.ToDecimal(e.Value.ToString()) < 0))
                        {
                            e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning;
                            if (txtEdit.Name.ToUpper().Contains("POPPROCLAS"))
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
            }
        }

        /// <summary>
        /// Swallows Delete, Enter and Backspace in "Doku" editors while dGridOdkleni is checked, so
        /// locked text cannot be erased or committed from the keyboard. For any other editor the
        /// lock value stays false and no key is touched.
        /// </summary>
        private void TextEdit_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            TextEdit textEdit = sender as TextEdit;
            bool? readonlyDetajlnaPonudba = false;
            if(textEdit.Name.Contains("Doku"))
            {
                readonlyDetajlnaPonudba = dGridOdkleni.IsChecked;
            }
            if (readonlyDetajlnaPonudba == true)
            {
                if (e.Key == Key.Delete || e.Key == Key.Enter || e.Key == Key.Back)
                {
                    e.Handled = true;
                }
            }
        }

        private void gridDok_SelectedItemChanged(object sender, DevExpress.Xpf.Grid.SelectedItemChangedEventArgs e)
        {
        }

        /// <summary>
        /// When focus leaves a document column whose field name contains PopProcLas, DdvProcLas,
        /// Pon_Opmb_Pon or Pon_Ozn and the document lock is unchecked, pgcPrtDok is re-initialised
        /// with MenjavaKolon held true, so the logo and combo change handlers skip the refresh.
        /// Nothing happens while NeMenjamPogledov is false. e.OldColumn is used unchecked, so the
        /// event must carry a previous column.
        /// </summary>
        private void gridDok_CurrentColumnChanged(object sender, DevExpress.Xpf.Grid.CurrentColumnChangedEventArgs e)
        {
            if (this.NeMenjamPogledov)
            {
                if (dGridOdkleni.IsChecked == false)
                {
                    if (pgcPrtDok != null)
                    {
                        if (e.OldColumn.FieldName.Contains("PopProcLas") || e.OldColumn.FieldName.Contains("DdvProcLas") ||
                            e.OldColumn.FieldName.Contains("Pon_Opmb_Pon") || e.OldColumn.FieldName.Contains("Pon_Ozn"))
                        {
                            this.MenjavaKolon = true;
                            this.pgcPrtDok.BeginInit();
                            this.pgcPrtDok.EndInit();
                            this.MenjavaKolon = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Double-clicking calls the view model's OdpriDokument; a failure is only logged.
        /// </summary>
        private void PART_Editor_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ((ProjektiViewModel)this.DataContext).OdpriDokument();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PART_Editor_MouseDoubleClick_Error");
            }
        }

        /// <summary>
        /// Prepares a document-level text editor on load: no border, nulls allowed, value from
        /// PreberiTxtLastnosti. txtEditCenaPonBrezPopLas refuses null input. Editable fields get
        /// the colour named by pEditBarva while PrikaziBarvoKoloneDok is on. LoadingPodatkov is
        /// raised for the whole call so TextEdit_EditValueChanged_Nivo2 ignores the assignment;
        /// there is no try, so the editor and DataContext must be present.
        /// </summary>
        private void TextEdit_Loaded_Nivo2(object sender, RoutedEventArgs e)
        {
            LoadingPodatkov = true;
            TextEdit textEdit = sender as TextEdit;

            bool enabled = false;
            textEdit.ShowBorder = false;
            textEdit.AllowNullInput = true;
            DataAccess.txtEditLastnosti drl = this.PreberiTxtLastnosti(textEdit.Name);
            enabled = drl.editKolona;

            // DokutxtEditVelPon gets its value through Convert.ToDateTime, so its EditValue is a
            // DateTime; null stays null.
            if (textEdit.Name == "DokutxtEditVelPon")
            {
                if (drl.EditValue != null)
                {
                    textEdit.EditValue = Convert.ToDateTime(drl.EditValue);
                }
                else
                {
                    textEdit.EditValue = null;
                }
            }
            else
            {
                textEdit.EditValue = drl.EditValue;
            }

            if (textEdit.Name == "txtEditCenaPonBrezPopLas")
            {
                textEdit.AllowNullInput = false;
            }

            if (enabled)
            {
                if (((ProjektiViewModel)this.DataContext).PrikaziBarvoKoloneDok == true)
                {
                    // Color.FromName resolves a known colour name; an unknown name gives a colour
                    // whose A, R, G and B are all zero, which here yields a transparent brush.
                    System.Drawing.Color _color = System.Drawing.Color.FromName(((ProjektiViewModel)this.DataContext).pEditBarva);
                    textEdit.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_color.A, _color.R, _color.G, _color.B));
                }
            }
            LoadingPodatkov = false;
        }
        /// <summary>
        /// Writes an edit of a document-level text editor into the focused gridDok row. Checks in
        /// order: return while LoadingPodatkov; for a "Doku" editor with dGridOdkleni checked, or
        /// any field whose editKolona is false, mark the event handled and restore OldValue;
        /// otherwise copy the new value into the matching column. Values are stored as text, null
        /// staying null, except VelPon. Unlike the project handler there is no old/new comparison
        /// and no ToggleSwitchAkcijaDok test.
        /// </summary>
        private void TextEdit_EditValueChanged_Nivo2(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                if (this.LoadingPodatkov)
                {
                    return;
                }

                bool? readonlyDetajlnaPonudba = false;
                bool enabled = false;
                TextEdit textEdit = sender as TextEdit;
                if(textEdit.Name.Contains("Doku"))
                {
                    readonlyDetajlnaPonudba = dGridOdkleni.IsChecked;
                }
                string oldValue = null;

                DataAccess.txtEditLastnosti drl = this.PreberiTxtLastnosti(textEdit.Name);
                oldValue = drl.OldValue;
                enabled = drl.editKolona;

                if (readonlyDetajlnaPonudba == true)
                {
                    e.Handled = true;
                    textEdit.EditValue = oldValue;
                    return;
                }

                if (enabled == false)
                {
                    e.Handled = true;
                    textEdit.EditValue = oldValue;
                    return;
                }

                // Each Name maps to exactly one column; a Name with no branch below changes
                // nothing in the grid.
                if (textEdit.Name == "txtEditPon_Opmb_PonDoku")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["Pon_Opmb_Pon"], ((object)e.NewValue == null ? null : e.NewValue.ToString()));

                if (textEdit.Name == "txtEditDdvProcLasDoku")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["DdvProcLas"], ((object)e.NewValue == null ? null : e.NewValue.ToString()));

                if (textEdit.Name == "txtEditPopProcLasDoku")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["PopProcLas"], ((object)e.NewValue == null ? null : e.NewValue.ToString()));

                if (textEdit.Name == "txtEditPon_OznDoku")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["Pon_Ozn"], ((object)e.NewValue == null ? null : e.NewValue.ToString()));

                if (textEdit.Name == "txtEditOpisDoku")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["Opis"], (object)((object)e.NewValue == null ? null : e.NewValue.ToString()));

                if (textEdit.Name == "txtEditKrOpisDoku")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["KrOpis"], (object)((object)e.NewValue == null ? null : e.NewValue.ToString()));

                if (textEdit.Name == "DokutxtEditPoslPar_Pon_Naziv")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["PoslPar_Pon_Naziv"], (object)((object)e.NewValue == null ? null : e.NewValue.ToString()));

                if (textEdit.Name == "DokutxtEditPoslPar_Pon_Kraj")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["PoslPar_Pon_Kraj"], (object)((object)e.NewValue == null ? null : e.NewValue.ToString()));

                if (textEdit.Name == "DokutxtEditPoslPar_Pon_IDDDV")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["PoslPar_Pon_IDDDV"], (object)((object)e.NewValue == null ? null : e.NewValue.ToString()));

                if (textEdit.Name == "DokutxtEditPoslPar_Pon_TRR")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["PoslPar_Pon_TRR"], (object)((object)e.NewValue == null ? null : e.NewValue.ToString()));

                if (textEdit.Name == "DokutxtEditIzdelal")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["Izdelal"], ((object)e.NewValue == null ? null : e.NewValue.ToString()));

                if (textEdit.Name == "DokutxtEditKraj")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["Kraj"], ((object)e.NewValue == null ? null : e.NewValue.ToString()));

                if (textEdit.Name == "DokutxtEditPodpIzv")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["PodpIzv"], ((object)e.NewValue == null ? null : e.NewValue.ToString()));

                if (textEdit.Name == "DokutxtEditPodpIzvNaziv")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["PodpIzvNaziv"], ((object)e.NewValue == null ? null : e.NewValue.ToString()));

                if (textEdit.Name == "DokutxtEditStrNosilec")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["StrNosilec"], ((object)e.NewValue == null ? null : e.NewValue.ToString()));

                if (textEdit.Name == "DokutxtEditPoslPar_Nar_Naziv")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["PoslPar_Nar_Naziv"], (object)((object)e.NewValue == null ? null : e.NewValue.ToString()));

                if (textEdit.Name == "DokutxtEditPoslPar_Nar_Kraj")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["PoslPar_Nar_Kraj"], (object)((object)e.NewValue == null ? null : e.NewValue.ToString()));

                if (textEdit.Name == "DokutxtEditPoslPar_Nar_IDDDV")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["PoslPar_Nar_IDDDV"], (object)((object)e.NewValue == null ? null : e.NewValue.ToString()));

                if (textEdit.Name == "DokutxtEditPoslPar_Nar_TRR")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["PoslPar_Nar_TRR"], (object)((object)e.NewValue == null ? null : e.NewValue.ToString()));

                if (textEdit.Name == "DokutxtEditPodpNar")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["PodpNar"], (object)((object)e.NewValue == null ? null : e.NewValue.ToString()));

                if (textEdit.Name == "DokutxtEditPodpNarNaziv")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["PodpNarNaziv"], (object)((object)e.NewValue == null ? null : e.NewValue.ToString()));

                if (textEdit.Name == "DokutxtEditPoslPar_Inz_Naziv")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["PoslPar_Inz_Naziv"], ((object)e.NewValue == null ? null : e.NewValue.ToString()));

                if (textEdit.Name == "DokutxtEditPoslPar_Inz_Kraj")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["PoslPar_Inz_Kraj"], ((object)e.NewValue == null ? null : e.NewValue.ToString()));

                if (textEdit.Name == "DokutxtEditPoslPar_Inz_IDDDV")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["PoslPar_Inz_IDDDV"], ((object)e.NewValue == null ? null : e.NewValue.ToString()));

                if (textEdit.Name == "DokutxtEditPoslPar_Inz_TRR")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["PoslPar_Inz_TRR"], ((object)e.NewValue == null ? null : e.NewValue.ToString()));

                if (textEdit.Name == "DokutxtEditPodpInz")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["PodpInz"], ((object)e.NewValue == null ? null : e.NewValue.ToString()));

                if (textEdit.Name == "DokutxtEditPodpInzNaziv")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["PodpInzNaziv"], ((object)e.NewValue == null ? null : e.NewValue.ToString()));

                // VelPon is passed through untyped, so whatever type the editor holds, such as the
                // DateTime set on load, reaches the cell.
                if (textEdit.Name == "DokutxtEditVelPon")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["VelPon"], ((object)e.NewValue == null ? null : e.NewValue));

                if (textEdit.Name == "DokutxtEditVrsCena")
                    gridDok.SetFocusedRowCellValue(gridDok.Columns["VrsCena"], ((object)e.NewValue == null ? null : e.NewValue.ToString()));

            }
            catch (Exception ex)
            {
                nlog.Error(ex, "ProjektiView_TextEdit_EditValueChanged_Nivo2_Error");
            }

        }

        /// <summary>
        /// Decides whether KeyDown reaches the editor. The local allowKeyDown really holds
        /// e.Handled: it ends false, letting the key through, only when editKolona is true and the
        /// lock reads exactly false. Only "Doku" editors read dGridOdkleni; for others the lock
        /// stays false. Example: editable field with lock unchecked gives Handled false; lock
        /// checked or null, or a field that is not editable, gives true.
        /// </summary>
        private void TextEdit_KeyDown_Nivo2(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                bool allowKeyDown = true;

                bool enabled = false;
                bool? readonlyDetajlnaPonudba = false;
                TextEdit textEdit = sender as TextEdit;
                if(textEdit.Name.Contains("Doku"))
                {
                    readonlyDetajlnaPonudba = dGridOdkleni.IsChecked;
                }
                DataAccess.txtEditLastnosti drl = this.PreberiTxtLastnosti(textEdit.Name);
                enabled = drl.editKolona;

                if (enabled == false)
                {
                    allowKeyDown = true;
                }
                else
                {
                    if (readonlyDetajlnaPonudba == false)
                    {
                        allowKeyDown = false;
                    }
                }


                e.Handled = allowKeyDown;
            }

            catch (Exception ex)
            {
                nlog.Error(ex, "ProjektiView_TextEdit_KeyDown_Nivo2_Error");
            }
        }

        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        #region Navigacija

        /// <summary>
        /// Takes the view model from the navigation parameter; any other parameter, null included,
        /// leaves the current DataContext in place. The ProjektiViewModel casts in the other
        /// handlers rely on this DataContext.
        /// </summary>
        public void NavigatedTo(DevExpress.Xpf.WindowsUI.Navigation.NavigationEventArgs e)
        {
            ProjektiViewModel projektiViewModel = e.Parameter as ProjektiViewModel;
            if (projektiViewModel != null)
            {
                this.DataContext = projektiViewModel;
            }
        }

        /// <summary>
        /// Walks up from the clicked element through layout or visual parents to the nearest
        /// NavigationFrame and calls GoBack on it.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            NavigationFrame navigationFrame = DevExpress.Xpf.Core.Native.LayoutHelper.FindLayoutOrVisualParentObject<NavigationFrame>(sender as DependencyObject);
            navigationFrame.GoBack();
        }
        #endregion Navigation



        #region Lastnosti Projekta
        /// <summary>
        /// Project counterpart of TextEdit_EditValueChanged_Nivo2 for the _Pro editors. After the
        /// LoadingPodatkov guard it restores OldValue when the project lock is checked or
        /// Pro_AdmPod_Edit denies editing. A write also needs ToggleSwitchAkcija false and a change
        /// in text, with null read as empty: old null and new "" is no change, old "A" and new "B"
        /// is written. The raw new value, not its text, goes into the column named after the
        /// editor.
        /// </summary>
        private void PrtPro_TextEdit_Editor_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (LoadingPodatkov)
            {
                return;
            }
            TextEdit textEdit = sender as TextEdit;

            string oldValue = null;

            bool enabled = false;
            bool? readonlyDetajlnaPonudba = false;
            DataAccess.txtEditLastnosti drl = this.PreberiTxtLastnosti(textEdit.Name);
            oldValue = drl.OldValue;
            enabled = drl.editKolona;
            // The project lock applies to every editor reaching this handler, whatever its Name.
            readonlyDetajlnaPonudba = dGridOdkleniProjekt.IsChecked;


            if (readonlyDetajlnaPonudba == true)
            {
                e.Handled = true;
                textEdit.EditValue = oldValue;
                return;
            }

            if (enabled == false)
            {
                e.Handled = true;
                textEdit.EditValue = oldValue;
                return;
            }

            if (ToggleSwitchAkcija == false)
            {
                if ((e.NewValue == null ? "" : e.NewValue.ToString()) != (oldValue == null ? "" : oldValue))
                {

                    if (textEdit.Name == "txtOzn_Pro")
                        grid.SetFocusedRowCellValue(this.grid.Columns["Ozn"], e.NewValue);

                    if (textEdit.Name == "txtNosilecProjekta_Pro")
                        grid.SetFocusedRowCellValue(this.grid.Columns["NosilecProjekta"], e.NewValue);

                    if (textEdit.Name == "txtKrOpis_Pro")
                        grid.SetFocusedRowCellValue(this.grid.Columns["KrOpis"], e.NewValue);

                    if (textEdit.Name == "txtOpis_Pro")
                        grid.SetFocusedRowCellValue(this.grid.Columns["Opis"], e.NewValue);

                    if (textEdit.Name == "txtOpmb_Pro")
                        grid.SetFocusedRowCellValue(this.grid.Columns["Opmb"], e.NewValue);

                    if (textEdit.Name == "txtUrl_Pro")
                        grid.SetFocusedRowCellValue(this.grid.Columns["Url"], e.NewValue);

                }
            }

        }

        /// <summary>
        /// Same preparation as TextEdit_Loaded_Nivo2 for project editors, with no type conversion
        /// and colouring governed by PrikaziBarvoKolonePro instead of PrikaziBarvoKoloneDok.
        /// </summary>
        private void PrtPro_TextEdit_Editor_Loaded(object sender, RoutedEventArgs e)
        {

            LoadingPodatkov = true;
            TextEdit textEdit = sender as TextEdit;

            bool enabled = false;

            textEdit.ShowBorder = false;
            textEdit.AllowNullInput = true;
           

            DataAccess.txtEditLastnosti drl = this.PreberiTxtLastnosti(textEdit.Name);
            enabled = drl.editKolona;

            textEdit.EditValue = drl.EditValue; 

            if (enabled)
            {
                if (((ProjektiViewModel)this.DataContext).PrikaziBarvoKolonePro == true)
                {
                    System.Drawing.Color _color = System.Drawing.Color.FromName(((ProjektiViewModel)this.DataContext).pEditBarva);
                    textEdit.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_color.A, _color.R, _color.G, _color.B));
                }
            }
            LoadingPodatkov = false;
        }

        /// <summary>
        /// Swallows Delete, Enter and Backspace while dGridOdkleniProjekt is checked; every sender
        /// is treated as a project editor.
        /// </summary>
        private void PrtPro_TextEdit_Editor_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            TextEdit textEdit = sender as TextEdit;
            bool? readonlyDetajlnaPonudba = false;
            readonlyDetajlnaPonudba = dGridOdkleniProjekt.IsChecked;
            if (readonlyDetajlnaPonudba == true)
            {
                if (e.Key == Key.Delete || e.Key == Key.Enter || e.Key == Key.Back)
                {
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// Same rule as TextEdit_KeyDown_Nivo2, but the lock always comes from dGridOdkleniProjekt,
        /// and a failure is swallowed without logging, leaving Handled as it was.
        /// </summary>
        private void PrtPro_TextEdit_Editor_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                bool allowKeyDown = true;

                bool enabled = false;

                bool? readonlyDetajlnaPonudba = false;

                TextEdit textEdit = sender as TextEdit;
                readonlyDetajlnaPonudba = dGridOdkleniProjekt.IsChecked;
  

                DataAccess.txtEditLastnosti drl = this.PreberiTxtLastnosti(textEdit.Name);
                enabled = drl.editKolona;

                if (enabled == false)
                {
                    allowKeyDown = true;
                }
                else
                {
                    if (readonlyDetajlnaPonudba == false)
                    {
                        allowKeyDown = false;
                    } 
                }


                e.Handled = allowKeyDown;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Stores an image picked or cleared in an image editor into the focused row. It returns
        /// while LoadingPodatkov or MenjavaKolon is set, when the target is locked or not editable,
        /// when no row is focused, and while the matching ToggleSwitchAkcija flag is set. A new
        /// image is read from the editor's bytes into a System.Drawing image and stored as text
        /// from DataAccess.PretvoriBitMapImageVString: LogoProjekt fills Logo (arguments 320, 320)
        /// and LogoMin (80, 80), SliProjekt fills Sli and SliMin the same way, LogoDokument fills
        /// only Logo.
        /// </summary>
        private void LogoProjekt_ImageEdit_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (LoadingPodatkov || MenjavaKolon)
            {
                return;
            }

            ImageEdit imgEdit = sender as ImageEdit;

            bool editable = true;


            try
            {
                if (imgEdit.Name.Contains("Doku") == false)
                {

                    if (((ProjektiViewModel)this.DataContext).isProjektReadonly || ((ProjektiViewModel)this.DataContext).SelectedItems[0].Pro_AdmPod_Edit == false)
                    {
                        e.Handled = false;
                        return;
                    }

                    if (grid.CurrentItem == null)
                    {
                        e.Handled = false;
                        return;
                    }

                    // First change after the focused project switches: the ids differ, the new id
                    // is saved and nothing is written. Example: stored 5, focused 7 gives store 7
                    // and skip; the next change on row 7 is written. This runs before the
                    // ToggleSwitchAkcija check, so the id is updated even during a panel refresh.
                    if (this._SelectedItem_id == Convert.ToInt32(grid.GetFocusedRowCellValue("_id").ToString()))
                    {
                        editable = true;
                    }
                    else
                    {
                        this._SelectedItem_id = Convert.ToInt32(grid.GetFocusedRowCellValue("_id").ToString());
                        editable = false;
                    }

                    if (ToggleSwitchAkcija == true)
                    {
                        e.Handled = false;
                        return;
                    }
                    if (editable == true)
                    {
                        // With HasImage true but no byte array nothing is written; a clear happens
                        // only when HasImage is false.
                        if (imgEdit.HasImage == true)
                        {
                            byte[] pictureBytes = imgEdit.EditValue as Byte[];
                            MemoryStream stream = new MemoryStream();

                            if (pictureBytes != null)
                            {
                                stream.Write(pictureBytes, 0, pictureBytes.Length);
                                stream.Position = 0;
                                System.Drawing.Image sourceImage = System.Drawing.Image.FromStream(stream);

                                if (imgEdit.Name == "LogoProjekt")
                                {
                                    grid.SetFocusedRowCellValue(this.grid.Columns["Logo"], (object)DataAccess.PretvoriBitMapImageVString(sourceImage, 320, 320));
                                    grid.SetFocusedRowCellValue(this.grid.Columns["LogoMin"], (object)DataAccess.PretvoriBitMapImageVString(sourceImage, 80, 80));
                                }
                                if (imgEdit.Name == "SliProjekt")
                                {
                                    grid.SetFocusedRowCellValue(this.grid.Columns["Sli"], (object)DataAccess.PretvoriBitMapImageVString(sourceImage, 320, 320));
                                    grid.SetFocusedRowCellValue(this.grid.Columns["SliMin"], (object)DataAccess.PretvoriBitMapImageVString(sourceImage, 80, 80));
                                }
                            }
                        }
                        else
                        {
                            if (imgEdit.Name == "LogoProjekt")
                            {
                                // The stored cell is read with ToString, so a null Logo or Sli
                                // cell throws and is logged; the cells are cleared to null only
                                // when they hold text.
                                if (!string.IsNullOrEmpty(grid.GetFocusedRowCellValue("Logo").ToString()))
                                {
                                    grid.SetFocusedRowCellValue(this.grid.Columns["Logo"], null);
                                    grid.SetFocusedRowCellValue(this.grid.Columns["LogoMin"], null);
                                }
                            }
                            if (imgEdit.Name == "SliProjekt")
                            {
                                if (!string.IsNullOrEmpty(grid.GetFocusedRowCellValue("Sli").ToString()))
                                {
                                    grid.SetFocusedRowCellValue(this.grid.Columns["Sli"], null);
                                    grid.SetFocusedRowCellValue(this.grid.Columns["SliMin"], null);
                                }
                            }
                        }
                    }
                }
                else
                {

                    if (((ProjektiViewModel)this.DataContext).isReadonly || ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].Dok_AdmPod_Edit == false)
                    {
                        e.Handled = false;
                        return;
                    }

                    if (gridDok.CurrentItem == null)
                    {
                        e.Handled = false;
                        return;
                    }

                    // The document rule skips only when the focused document differs from
                    // _SelectedDok_id and Image_Loaded has just shown a stored logo. Example:
                    // stored 3, focused 4, LogoDokumentVpisan true gives store 4 and skip; equal
                    // ids or a false flag give a write. The flag is not reset here, so the next
                    // change on document 4 is written because the ids now match.
                    if (this._SelectedDok_id != Convert.ToInt32(gridDok.GetFocusedRowCellValue("_id").ToString()) && this.LogoDokumentVpisan ==  true)
                    {
                        this._SelectedDok_id = Convert.ToInt32(gridDok.GetFocusedRowCellValue("_id").ToString());
                        editable = false;
                    }
                    else
                    {
                        editable = true;
                    }


                    if (ToggleSwitchAkcijaDok == true)
                    {
                        e.Handled = false;
                        return;
                    }

                    if (editable == true)
                    {
                        if (imgEdit.HasImage == true)
                        {
                            byte[] pictureBytes = imgEdit.EditValue as Byte[];
                            MemoryStream stream = new MemoryStream();

                            if (pictureBytes != null)
                            {
                                stream.Write(pictureBytes, 0, pictureBytes.Length);
                                stream.Position = 0;
                                System.Drawing.Image sourceImage = System.Drawing.Image.FromStream(stream);

                                if (imgEdit.Name == "LogoDokument")
                                {
                                    gridDok.SetFocusedRowCellValue(this.gridDok.Columns["Logo"], (object)DataAccess.PretvoriBitMapImageVString(sourceImage, 320, 320));
                                }
                            }
                        }
                        else
                        {
                            // Clearing the document logo stores an empty string, not null, and
                            // only when the cell already holds non-empty text.
                            if (imgEdit.Name == "LogoDokument" && !string.IsNullOrEmpty(gridDok.GetFocusedRowCellValue("Logo").ToString()))
                            {
                                gridDok.SetFocusedRowCellValue(this.gridDok.Columns["Logo"], (object)"");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "LogoProjekt_ImageEdit_EditValueChanged_Error");
            }
        }

        /// <summary>
        /// Locking the project makes the view model read-only for projects and turns off edit
        /// colouring; pgcPrtPRo is then re-initialised with ToggleSwitchAkcija true so nothing is
        /// written back. The IsLoaded test skips the refresh when the toggle changes before the
        /// panel exists.
        /// </summary>
        private void dGridOdkleniProjekt_Checked(object sender, RoutedEventArgs e)
        {
            ((ProjektiViewModel)this.DataContext).isProjektReadonly = true;
            ((ProjektiViewModel)this.DataContext).PrikaziBarvoKolonePro = false;

            if (this.pgcPrtPRo != null && this.pgcPrtPRo.IsLoaded == true)
            {
                ToggleSwitchAkcija = true;
                this.pgcPrtPRo.BeginInit();
                this.pgcPrtPRo.EndInit();
                ToggleSwitchAkcija = false;
            }
        }
        /// <summary>
        /// Unlocking refreshes pgcPrtPRo first, then clears isProjektReadonly and restores
        /// colouring only when a project is selected and its Pro_AdmPod_Edit allows editing;
        /// otherwise the project stays read-only.
        /// </summary>
        private void dGridOdkleniProjekt_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.pgcPrtPRo != null && this.pgcPrtPRo.IsLoaded == true)
            {
                ToggleSwitchAkcija = true;
                this.pgcPrtPRo.BeginInit();
                this.pgcPrtPRo.EndInit();
                ToggleSwitchAkcija = false;
            }

            if (((ProjektiViewModel)this.DataContext).SelectedItems.Count > 0 && ((ProjektiViewModel)this.DataContext).SelectedItems[0].Pro_AdmPod_Edit)
            {
                ((ProjektiViewModel)this.DataContext).isProjektReadonly = false;
                ((ProjektiViewModel)this.DataContext).PrikaziBarvoKolonePro = true;
            }
        }
        #endregion


        #region Lastnosti - Ostalo


        /// <summary>
        /// Write-back for the Url HyperlinkEdit. It restores OldValue when the project lock is
        /// checked or editing is denied and otherwise writes changed text to the Url column. It has
        /// neither the LoadingPodatkov nor the ToggleSwitchAkcija guard; when the value set in
        /// txtUrl_Pro_Loaded matches the grid's Url, the text comparison finds no change and
        /// nothing is written.
        /// </summary>
        private void txtUrl_Pro_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {

            HyperlinkEdit hyperlink = sender as HyperlinkEdit;

            string oldValue = null;

            bool enabled = false;
            bool? readonlyDetajlnaPonudba = false;

            DataAccess.txtEditLastnosti drl = this.PreberiTxtLastnosti(hyperlink.Name);
            oldValue = drl.OldValue;
            enabled = drl.editKolona;
            readonlyDetajlnaPonudba = dGridOdkleniProjekt.IsChecked;


            if (readonlyDetajlnaPonudba == true)
            {
                e.Handled = true;
                hyperlink.EditValue = oldValue;
                return;
            }

            if (enabled == false)
            {
                e.Handled = true;
                hyperlink.EditValue = oldValue;
                return;
            }

            if ((e.NewValue == null ? "" : e.NewValue.ToString()) != (oldValue == null ? "" : oldValue))
            {
                if (hyperlink.Name == "txtUrl_Pro")
                    grid.SetFocusedRowCellValue(this.grid.Columns["Url"], e.NewValue);

             
            }

        }

        /// <summary>
        /// Prepares the Url editor like the project text editors but colours it whenever the field
        /// is editable, without checking PrikaziBarvoKolonePro, and without raising
        /// LoadingPodatkov.
        /// </summary>
        private void txtUrl_Pro_Loaded(object sender, RoutedEventArgs e)
        {

            HyperlinkEdit hyperlink = sender as HyperlinkEdit;

            bool enabled = false;

            hyperlink.ShowBorder = false;
            hyperlink.AllowNullInput = true;


            DataAccess.txtEditLastnosti drl = this.PreberiTxtLastnosti(hyperlink.Name);
            enabled = drl.editKolona;

            hyperlink.EditValue = drl.EditValue;

            if (enabled)
            {

                System.Drawing.Color _color = System.Drawing.Color.FromName(((ProjektiViewModel)this.DataContext).pEditBarva);
                hyperlink.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_color.A, _color.R, _color.G, _color.B));

            }

        }

        /// <summary>
        /// Swallows Delete, Enter and Backspace in the Url editor while the project lock is
        /// checked.
        /// </summary>
        private void txtUrl_Pro_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            HyperlinkEdit hyperlink = sender as HyperlinkEdit;
            bool? readonlyDetajlnaPonudba = false;
            readonlyDetajlnaPonudba = dGridOdkleniProjekt.IsChecked;
            if (readonlyDetajlnaPonudba == true)
            {
                if (e.Key == Key.Delete || e.Key == Key.Enter || e.Key == Key.Back)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Same Handled rule as PrtPro_TextEdit_Editor_KeyDown, applied to the Url editor; failures
        /// are swallowed without logging.
        /// </summary>
        private void txtUrl_Pro_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                bool allowKeyDown = true;

                bool enabled = false;

                bool? readonlyDetajlnaPonudba = false;

                HyperlinkEdit hyperlink = sender as HyperlinkEdit;
                readonlyDetajlnaPonudba = dGridOdkleniProjekt.IsChecked;


                DataAccess.txtEditLastnosti drl = this.PreberiTxtLastnosti(hyperlink.Name);
                enabled = drl.editKolona;

                if (enabled == false)
                {
                    allowKeyDown = true;
                }
                else
                {
                    if (readonlyDetajlnaPonudba == false)
                    {
                        allowKeyDown = false;
                    }
                }


                e.Handled = allowKeyDown;
            }
            catch (Exception)
            {

            }
        }
        private void txtUrl_Pro_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                TextEdit d = sender as TextEdit;
                string url = d.Text;
                Uri uri;
                if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
                {
                    Uri.TryCreate("http://" + url, UriKind.Absolute, out uri);
                }
                if (uri != null && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                {
                    System.Diagnostics.Process.Start(uri.AbsoluteUri);
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex.Message);
            }
        }
        #endregion Lastnosti - Ostalo

        #region ComboEdit
        /// <summary>
        /// Prepares the five combo names handled here on load. Colour: document combos are tinted
        /// under PrikaziBarvoKoloneDok, project combos under PrikaziBarvoKolonePro, both only when
        /// PreberiTxtLastnosti allows editing. Data: project combos bind lJeziki or lValute and
        /// take the focused project's value; document combos do the same from gridDok, and
        /// DokucomboPRT_S_VrsCena binds lPRT_S_VrsCena, showing Opis with IDS_VrsCena as value.
        /// Read-only state follows the row flag and the matching lock, a null lock counting as
        /// locked. LoadingPodatkov is raised for the whole call.
        /// </summary>
        private void comboJezik_Loaded(object sender, RoutedEventArgs e)
        {
            LoadingPodatkov = true;
            try
            {
                ComboBoxEdit comboEdit = sender as ComboBoxEdit;

                bool enabled = false;
                DataAccess.txtEditLastnosti drl = this.PreberiTxtLastnosti(comboEdit.Name);
                enabled = drl.editKolona;

                // Document combos are recognised here by three name patterns and below by
                // Contains("Doku"); each pattern contains Doku, so both tests agree for the names
                // handled.
                if (comboEdit.Name.Contains("comboValuteDoku") ||
                    comboEdit.Name.Contains("comboJezikDoku") ||
                    comboEdit.Name.Contains("DokucomboPRT_S"))
                {
                    if (enabled)
                    {
                        if (((ProjektiViewModel)this.DataContext).PrikaziBarvoKoloneDok == true)
                        {
                            System.Drawing.Color _color = System.Drawing.Color.FromName(((ProjektiViewModel)this.DataContext).pEditBarva);
                            comboEdit.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_color.A, _color.R, _color.G, _color.B));
                        }
                    }
                }
                else
                {
                    if (enabled)
                    {
                        if (((ProjektiViewModel)this.DataContext).PrikaziBarvoKolonePro == true)
                        {
                            System.Drawing.Color _color = System.Drawing.Color.FromName(((ProjektiViewModel)this.DataContext).pEditBarva);
                            comboEdit.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_color.A, _color.R, _color.G, _color.B));
                        }
                    }
                }



                if (grid.CurrentItem != null && comboEdit.Name.Contains("Doku") == false)
                {
                    if (comboEdit.Name == "comboJezik")
                    {
                        comboEdit.ItemsSource = ((ProjektiViewModel)this.DataContext).lJeziki;
                        comboEdit.DisplayMember = "IDS_Jez_SourceID";
                        comboEdit.ValueMember = "IDS_Jez_SourceID";

                        if (((Prt_Pro)grid.CurrentItem).IDS_Jez_SourceID != null)
                        {
                            string Jezik = grid.GetFocusedRowCellValue("IDS_Jez_SourceID").ToString();
                            if (!string.IsNullOrEmpty(Jezik))
                            {
                                comboEdit.EditValue = Jezik;
                            }
                        }
                        if (comboEdit.Name == "comboJezik")
                        {
                            if (((ProjektiViewModel)this.DataContext).SelectedItems[0].Pro_AdmPod_Edit && dGridOdkleniProjekt.IsChecked == false)
                            {
                                comboEdit.IsReadOnly = false;
                            }
                            else
                            {
                                comboEdit.IsReadOnly = true;
                            }
                        }
                    }

                    if (comboEdit.Name == "comboValute")
                    {
                        comboEdit.ItemsSource = ((ProjektiViewModel)this.DataContext).lValute;
                        comboEdit.DisplayMember = "IDS_Val_SourceID";
                        comboEdit.ValueMember = "IDS_Val_SourceID";

                        if (((Prt_Pro)grid.CurrentItem).IDS_Val_SourceID != null)
                        {
                            string Valuta = grid.GetFocusedRowCellValue("IDS_Val_SourceID").ToString();
                            if (!string.IsNullOrEmpty(Valuta))
                            {
                                comboEdit.EditValue = Valuta;
                            }
                        }
                        if (comboEdit.Name == "comboValute")
                        {
                            if (((ProjektiViewModel)this.DataContext).SelectedItems[0].Pro_AdmPod_Edit && dGridOdkleniProjekt.IsChecked == false)
                            {
                                comboEdit.IsReadOnly = false;
                            }
                            else
                            {
                                comboEdit.IsReadOnly = true;
                            }
                        }
                    }
                }

                if (gridDok.CurrentItem != null && comboEdit.Name.Contains("Doku"))
                {
                    if (comboEdit.Name == "comboJezikDoku")
                    {
                        comboEdit.ItemsSource = ((ProjektiViewModel)this.DataContext).lJeziki;
                        comboEdit.DisplayMember = "IDS_Jez_SourceID";
                        comboEdit.ValueMember = "IDS_Jez_SourceID";

                        if (((Prt_Dok)gridDok.CurrentItem).IDS_Jez_SourceID != null)
                        {
                            string Jezik = gridDok.GetFocusedRowCellValue("IDS_Jez_SourceID").ToString();
                            if (!string.IsNullOrEmpty(Jezik))
                            {
                                comboEdit.EditValue = Jezik;
                            }
                        }
                        if (comboEdit.Name == "comboJezikDoku")
                        {
                            if (((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].Dok_Jez_Edit && dGridOdkleni.IsChecked == false)
                            {
                                comboEdit.IsReadOnly = false;
                            }
                            else
                            {
                                comboEdit.IsReadOnly = true;
                            }
                        }

                    }

                    if (comboEdit.Name == "comboValuteDoku")
                    {
                        comboEdit.ItemsSource = ((ProjektiViewModel)this.DataContext).lValute;
                        comboEdit.DisplayMember = "IDS_Val_SourceID";
                        comboEdit.ValueMember = "IDS_Val_SourceID";

                        if (((Prt_Dok)gridDok.CurrentItem).IDS_Val_SourceID != null)
                        {
                            string Valuta = gridDok.GetFocusedRowCellValue("IDS_Val_SourceID").ToString();
                            if (!string.IsNullOrEmpty(Valuta))
                            {
                                comboEdit.EditValue = Valuta;
                            }
                        }
                        if (comboEdit.Name == "comboValuteDoku")
                        {
                            if (((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].Dok_Val_Edit && dGridOdkleni.IsChecked == false)
                            {
                                comboEdit.IsReadOnly = false;
                            }
                            else
                            {
                                comboEdit.IsReadOnly = true;
                            }
                        }

                    }

                    if (comboEdit.Name == "DokucomboPRT_S_VrsCena")
                    {
                        comboEdit.ItemsSource = ((ProjektiViewModel)this.DataContext).lPRT_S_VrsCena;
                        comboEdit.DisplayMember = "Opis";
                        comboEdit.ValueMember = "IDS_VrsCena";

                        if (((Prt_Dok)gridDok.CurrentItem).IDS_VrsCena != null)
                        {
                            if (gridDok.GetFocusedRowCellValue("IDS_VrsCena") != null)
                            {
                                // The cell is unboxed straight to int, so IDS_VrsCena must hold a
                                // boxed int or the cast throws and is logged.
                                int idVrsCena = (int)gridDok.GetFocusedRowCellValue("IDS_VrsCena");
                                comboEdit.EditValue = idVrsCena;
                            }
                            else
                            {
                                comboEdit.EditValue = null;
                            }
                        }
                        if (comboEdit.Name == "DokucomboPRT_S_VrsCena")
                        {
                            // Read-only state for this combo follows Dok_Val_Edit, while its
                            // colouring and its write permission in comboJezik_EditValueChanged
                            // follow Dok_AdmPod_Edit through PreberiTxtLastnosti.
                            if (((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].Dok_Val_Edit && dGridOdkleni.IsChecked == false)
                            {
                                comboEdit.IsReadOnly = false;
                            }
                            else
                            {
                                comboEdit.IsReadOnly = true;
                            }
                        }
                    }
                }

                LoadingPodatkov = false;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "ProjektiView_Image_Loaded_Error");
                LoadingPodatkov = false;
            }
        }

        private void comboJezik_PreviewDrop(object sender, System.Windows.DragEventArgs e)
        {
        }

        /// <summary>
        /// Writes a combo selection into the focused row of grid or gridDok. After the
        /// LoadingPodatkov and MenjavaKolon guards and the focus test, a checked lock or denied
        /// permission restores OldValue, as in the text handlers. A write then needs the matching
        /// ToggleSwitchAkcija flag off and a change in text, with null read as empty.
        /// </summary>
        private void comboJezik_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (LoadingPodatkov || MenjavaKolon)
            {
                return;
            }

            ComboBoxEdit comboEdit = sender as ComboBoxEdit;

            // Changes made while the combo does not hold keyboard focus, such as the EditValue
            // assignments in comboJezik_Loaded, are ignored, so only selections made in the
            // focused combo reach the grid.
            if (!comboEdit.IsKeyboardFocusWithin)
            {
                return;
            }

            string oldValue = null;

            bool enabled = false;
            bool? readonlyDetajlnaPonudba = false;

            DataAccess.txtEditLastnosti drl = this.PreberiTxtLastnosti(comboEdit.Name);
            oldValue = drl.OldValue;
            enabled = drl.editKolona;

            if (comboEdit.Name.Contains("Doku") == false)
            {
                readonlyDetajlnaPonudba = dGridOdkleniProjekt.IsChecked;
            }
            else
            {
                readonlyDetajlnaPonudba = dGridOdkleni.IsChecked;
            }


            if (readonlyDetajlnaPonudba == true)
            {
                e.Handled = true;
                // OldValue is text, so restoring it puts the string form of the stored value back
                // into EditValue.
                comboEdit.EditValue = oldValue;
                return;
            }

            if (enabled == false)
            {
                e.Handled = true;
                comboEdit.EditValue = oldValue;
                return;
            }

            if (comboEdit.Name.Contains("Doku") == false)
            {
                // Project combos test ToggleSwitchAkcija and document combos test
                // ToggleSwitchAkcijaDok, matching the panel each belongs to.
                if (ToggleSwitchAkcija == false)
                {
                    string newValue = (e.NewValue == null ? "" : e.NewValue.ToString());
                    if (newValue != (oldValue == null ? "" : oldValue))
                    {
                        if (comboEdit.Name == "comboJezik")
                            grid.SetFocusedRowCellValue(this.grid.Columns["IDS_Jez_SourceID"], e.NewValue);

                        if (comboEdit.Name == "comboValute")
                            grid.SetFocusedRowCellValue(this.grid.Columns["IDS_Val_SourceID"], e.NewValue);
                    }

                }
            }
            else
            {
                if (ToggleSwitchAkcijaDok == false)
                {
                    string newValue = (e.NewValue == null ? "" : e.NewValue.ToString());
                    if (newValue != (oldValue == null ? "" : oldValue))
                    {

                        if (comboEdit.Name == "comboJezikDoku")
                            gridDok.SetFocusedRowCellValue(this.gridDok.Columns["IDS_Jez_SourceID"], e.NewValue);

                        if (comboEdit.Name == "comboValuteDoku")
                            gridDok.SetFocusedRowCellValue(this.gridDok.Columns["IDS_Val_SourceID"], e.NewValue);

                        // The raw selected value from ValueMember, an IDS_VrsCena id, is stored
                        // rather than its text.
                        if (comboEdit.Name == "DokucomboPRT_S_VrsCena")
                            gridDok.SetFocusedRowCellValue(this.gridDok.Columns["IDS_VrsCena"], e.NewValue);
                    }
                }
            }

        }
        #endregion ComboEdit



        #region Ponudba - detaljna ponudba
        /// <summary>
        /// Locking the document makes the view model read-only for documents and turns off edit
        /// colouring, then re-initialises pgcPrtDok with ToggleSwitchAkcijaDok true if the panel is
        /// loaded.
        /// </summary>
        private void dGridOdkleni_Checked(object sender, RoutedEventArgs e)
        {
            ((ProjektiViewModel)this.DataContext).isReadonly = true;
            ((ProjektiViewModel)this.DataContext).PrikaziBarvoKoloneDok = false;

            if (this.pgcPrtDok != null && this.pgcPrtDok.IsLoaded == true)
            {
                ToggleSwitchAkcijaDok = true;
                this.pgcPrtDok.BeginInit();
                this.pgcPrtDok.EndInit();
                ToggleSwitchAkcijaDok = false;
            }
        }

        /// <summary>
        /// Unlocking refreshes pgcPrtDok first, then clears isReadonly and restores colouring only
        /// when a document is selected and its Dok_AdmPod_Edit allows editing.
        /// </summary>
        private void dGridOdkleni_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.pgcPrtDok != null && this.pgcPrtDok.IsLoaded == true)
            {
                ToggleSwitchAkcijaDok = true;
                this.pgcPrtDok.BeginInit();
                this.pgcPrtDok.EndInit();
                ToggleSwitchAkcijaDok = false;
            }
            // Count is checked before indexing, so unlocking with no selected document leaves
            // isReadonly true.
            if (((ProjektiViewModel)this.DataContext).SelectedItemsDok.Count > 0)
            {
                if (((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].Dok_AdmPod_Edit)
                {
                    ((ProjektiViewModel)this.DataContext).isReadonly = false;
                    ((ProjektiViewModel)this.DataContext).PrikaziBarvoKoloneDok = true;
                }
            }
        }

        private void gridDok_SelectionChanged(object sender, DevExpress.Xpf.Grid.GridSelectionChangedEventArgs e)
        {
        }
        /// <summary>
        /// Switches gridDok and pgcPrtDok between column layouts named by Tip. It first collapses
        /// four pgcPrtDok groups whose names are resource strings wrapped in angle brackets, then
        /// sets Visible and ShowInColumnChooser together on eleven gridDok columns and the
        /// Visibility of six property definitions found with FindName. Any other Tip only collapses
        /// the groups. Every listed column and definition must exist for the calls to succeed.
        /// </summary>
        private void GrdiDokPrikaziStolpce(string Tip)
        {
            this.pgcPrtDok.Collapse("<" + Properties.Resources.PrtDokPropertyGridGroupIzvajalec + ">");
            this.pgcPrtDok.Collapse("<" + Properties.Resources.PrtDokPropertyGridGroupNarocnik + ">");
            this.pgcPrtDok.Collapse("<" + Properties.Resources.PrtDokPropertyGridGroupInzenirNadzor + ">");
            this.pgcPrtDok.Collapse("<" + Properties.Resources.PrtDokPropertyGridGroupOstalo + ">");




            // Ponudba: VredBrezPop, PopProcLas, Vred, DdvProcLas and VredBru are shown in grid and
            // panel; VredPpd, VredObrBrezPop, PopProc, DdvProc, VredObr and VredObrBru are hidden.
            if (Tip == "Ponudba")
            {
                gridDok.Columns["VredPpd"].Visible = false;
                gridDok.Columns["VredPpd"].ShowInColumnChooser = false;

                gridDok.Columns["VredBrezPop"].Visible = true;
                gridDok.Columns["VredBrezPop"].ShowInColumnChooser = true;

                gridDok.Columns["VredObrBrezPop"].Visible = false;
                gridDok.Columns["VredObrBrezPop"].ShowInColumnChooser = false;

                gridDok.Columns["PopProcLas"].Visible = true;
                gridDok.Columns["PopProcLas"].ShowInColumnChooser = true;

                gridDok.Columns["PopProc"].Visible = false;
                gridDok.Columns["PopProc"].ShowInColumnChooser = false;

                gridDok.Columns["DdvProc"].Visible = false;
                gridDok.Columns["DdvProc"].ShowInColumnChooser = false;


                gridDok.Columns["Vred"].Visible = true;
                gridDok.Columns["Vred"].ShowInColumnChooser = true;

                gridDok.Columns["VredObr"].Visible = false;
                gridDok.Columns["VredObr"].ShowInColumnChooser = false;

                gridDok.Columns["DdvProcLas"].Visible = true;
                gridDok.Columns["DdvProcLas"].ShowInColumnChooser = true;

                gridDok.Columns["VredBru"].Visible = true;
                gridDok.Columns["VredBru"].ShowInColumnChooser = true;

                gridDok.Columns["VredObrBru"].Visible = false;
                gridDok.Columns["VredObrBru"].ShowInColumnChooser = false;

                (pgcPrtDok.FindName("VredPpd") as PropertyDefinition).Visibility = Visibility.Collapsed;
                (pgcPrtDok.FindName("VredBrezPop") as PropertyDefinition).Visibility = Visibility.Visible;
                (pgcPrtDok.FindName("PopProcLas") as PropertyDefinition).Visibility = Visibility.Visible;
                (pgcPrtDok.FindName("Vred") as PropertyDefinition).Visibility = Visibility.Visible;
                (pgcPrtDok.FindName("DdvProcLas") as PropertyDefinition).Visibility = Visibility.Visible;
                (pgcPrtDok.FindName("VredBru") as PropertyDefinition).Visibility = Visibility.Visible;
            }

            // Popis: VredPpd is the only one of the eleven columns and six definitions left
            // visible.
            if (Tip == "Popis")
            {
                gridDok.Columns["VredPpd"].Visible = true;
                gridDok.Columns["VredPpd"].ShowInColumnChooser = true;

                gridDok.Columns["VredBrezPop"].Visible = false;
                gridDok.Columns["VredBrezPop"].ShowInColumnChooser = false;

                gridDok.Columns["VredObrBrezPop"].Visible = false;
                gridDok.Columns["VredObrBrezPop"].ShowInColumnChooser = false;

                gridDok.Columns["PopProcLas"].Visible = false;
                gridDok.Columns["PopProcLas"].ShowInColumnChooser = false;

                gridDok.Columns["PopProc"].Visible = false;
                gridDok.Columns["PopProc"].ShowInColumnChooser = false;

                gridDok.Columns["DdvProc"].Visible = false;
                gridDok.Columns["DdvProc"].ShowInColumnChooser = false;


                gridDok.Columns["Vred"].Visible = false;
                gridDok.Columns["Vred"].ShowInColumnChooser = false;

                gridDok.Columns["VredObr"].Visible = false;
                gridDok.Columns["VredObr"].ShowInColumnChooser = false;

                gridDok.Columns["DdvProcLas"].Visible = false;
                gridDok.Columns["DdvProcLas"].ShowInColumnChooser = false;

                gridDok.Columns["VredBru"].Visible = false;
                gridDok.Columns["VredBru"].ShowInColumnChooser = false;

                gridDok.Columns["VredObrBru"].Visible = false;
                gridDok.Columns["VredObrBru"].ShowInColumnChooser = false;

                (pgcPrtDok.FindName("VredPpd") as PropertyDefinition).Visibility = Visibility.Visible;
                (pgcPrtDok.FindName("VredBrezPop") as PropertyDefinition).Visibility = Visibility.Collapsed;
                (pgcPrtDok.FindName("PopProcLas") as PropertyDefinition).Visibility = Visibility.Collapsed;
                (pgcPrtDok.FindName("Vred") as PropertyDefinition).Visibility = Visibility.Collapsed;
                (pgcPrtDok.FindName("DdvProcLas") as PropertyDefinition).Visibility = Visibility.Collapsed;
                (pgcPrtDok.FindName("VredBru") as PropertyDefinition).Visibility = Visibility.Collapsed;
            }

            // Situacija1: VredObrBrezPop, PopProc, DdvProc, VredObr and VredObrBru are shown in
            // the grid, and all six property definitions are collapsed, VredPpd included.
            if (Tip == "Situacija1")
            {
                gridDok.Columns["VredPpd"].Visible = false;
                gridDok.Columns["VredPpd"].ShowInColumnChooser = false;

                gridDok.Columns["VredBrezPop"].Visible = false;
                gridDok.Columns["VredBrezPop"].ShowInColumnChooser = false;

                gridDok.Columns["VredObrBrezPop"].Visible = true;
                gridDok.Columns["VredObrBrezPop"].ShowInColumnChooser = true;

                gridDok.Columns["PopProcLas"].Visible = false;
                gridDok.Columns["PopProcLas"].ShowInColumnChooser = false;

                gridDok.Columns["PopProc"].Visible = true;
                gridDok.Columns["PopProc"].ShowInColumnChooser = true;

                gridDok.Columns["DdvProc"].Visible = true;
                gridDok.Columns["DdvProc"].ShowInColumnChooser = true;


                gridDok.Columns["Vred"].Visible = false;
                gridDok.Columns["Vred"].ShowInColumnChooser = false;

                gridDok.Columns["VredObr"].Visible = true;
                gridDok.Columns["VredObr"].ShowInColumnChooser = true;

                gridDok.Columns["DdvProcLas"].Visible = false;
                gridDok.Columns["DdvProcLas"].ShowInColumnChooser = false;

                gridDok.Columns["VredBru"].Visible = false;
                gridDok.Columns["VredBru"].ShowInColumnChooser = false;

                gridDok.Columns["VredObrBru"].Visible = true;
                gridDok.Columns["VredObrBru"].ShowInColumnChooser = true;

                (pgcPrtDok.FindName("VredPpd") as PropertyDefinition).Visibility = Visibility.Collapsed;
                (pgcPrtDok.FindName("VredBrezPop") as PropertyDefinition).Visibility = Visibility.Collapsed;
                (pgcPrtDok.FindName("PopProcLas") as PropertyDefinition).Visibility = Visibility.Collapsed;
                (pgcPrtDok.FindName("Vred") as PropertyDefinition).Visibility = Visibility.Collapsed;
                (pgcPrtDok.FindName("DdvProcLas") as PropertyDefinition).Visibility = Visibility.Collapsed;
                (pgcPrtDok.FindName("VredBru") as PropertyDefinition).Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Applies the view chosen in styleSelector: the selected item's Name becomes
        /// OdpriDokumentView, which both CurrentItemChanged handlers compare with "Popis" for the
        /// licence rule. The layout is rebuilt with NeMenjamPogledov cleared, and the first
        /// selected project's documents are reloaded. A failure restores NeMenjamPogledov, is
        /// logged and is shown in a message box.
        /// </summary>
        private void styleSelector_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                ((ProjektiViewModel)this.DataContext).OdpriDokumentView = ((ListBoxEditItem)styleSelector.SelectedItem).Name;
                NeMenjamPogledov = false;
                GrdiDokPrikaziStolpce(((ListBoxEditItem)styleSelector.SelectedItem).Name);
                NeMenjamPogledov = true;
                if (((ProjektiViewModel)this.DataContext).SelectedItems.Count > 0)
                {
                    ((ProjektiViewModel)this.DataContext).OsveziDokumenteZaProjekt(((ProjektiViewModel)this.DataContext).SelectedItems[0]._id);
                }
            }
            catch (Exception ex)
            {
                NeMenjamPogledov = true;
                nlog.Error(ex.Message, "styleSelector_SelectedIndexChanged");
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Applies the layout for the selector's initial item without reloading documents;
        /// SelectedItem must already be set when the selector loads.
        /// </summary>
        private void styleSelector_Loaded(object sender, RoutedEventArgs e)
        {
            GrdiDokPrikaziStolpce(((ListBoxEditItem)styleSelector.SelectedItem).Name);
        }

        private void grid_CurrentItemChanged_1(object sender, DevExpress.Xpf.Grid.CurrentItemChangedEventArgs e)
        {
        }

        #endregion  Ponudba - detaljna ponudba

        #region podpisi detaljne ponudbe - zaenkrat niso v uporabi

        private void pgcPrtDok_CustomExpand(object sender, DevExpress.Xpf.PropertyGrid.CustomExpandEventArgs args)
        {
            bool group = args.Row.IsCategory;
        }
        #endregion

        #region Stil prikaz detaljne ponudbe - po kurzorju v gridu

        private void UserControl_GotFocus_1(object sender, RoutedEventArgs e)
        {

        }
        #endregion Stil prikaz detaljne ponudbe - po kurzorju v gridu

        #region Page

        /// <summary>
        /// Registers the view with App.WindowAktiviraj, paired with WindowDeaktiviraj on unload.
        /// Only when the view model carries both idProUvozen and idDokUvozen are projects reloaded
        /// and that project's row handle found; focusing and selecting the project and then the
        /// document is deferred to a dispatcher call at Render priority. Both ids are cleared
        /// inside that call, so they are used once; with only idProUvozen set nothing is selected
        /// here.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            App.WindowAktiviraj(App.curView.ProjektiView.ToString());

            if (((ProjektiViewModel)this.DataContext).idProUvozen.HasValue)
            {
                if (((ProjektiViewModel)this.DataContext).idDokUvozen.HasValue)
                {
                    ((ProjektiViewModel)this.DataContext).LoadProjekti();
                    int id = ((ProjektiViewModel)this.DataContext).idProUvozen.Value;
                    int handle = this.grid.FindRowByValue("_id", id);
                    Dispatcher.BeginInvoke(new Action(() => {
                        this.grid.UnselectAll();
                        this.gridViewProj.MoveFocusedRow(handle);
                        this.grid.SelectItem(handle);

                        int idDok = ((ProjektiViewModel)this.DataContext).idDokUvozen.Value;
                        // Unlike the project handle, the document handle is looked up inside the
                        // deferred call, after the project row has been focused.
                        int dokHandle = this.gridDok.FindRowByValue("_id", idDok);

                        this.gridDok.UnselectAll();
                        this.view.MoveFocusedRow(dokHandle);
                        this.gridDok.SelectItem(dokHandle);

                        ((ProjektiViewModel)this.DataContext).idProUvozen = null;
                        ((ProjektiViewModel)this.DataContext).idDokUvozen = null; 


                    }), DispatcherPriority.Render, new object[] { });
                }
            }
        }

        /// <summary>
        /// Counterpart of App.WindowAktiviraj in UserControl_Loaded, registering the view as no
        /// longer active.
        /// </summary>
        private void UserControl_Unloaded_1(object sender, RoutedEventArgs e)
        {
            App.WindowDeaktiviraj(App.curView.ProjektiView.ToString());
        }

        #endregion

        #region Meni

        /// <summary>
        /// Imports projects through the view model and selects the result with SelectZapisa; a
        /// failed import is logged and shown, and SelectZapisa is skipped.
        /// </summary>
        private void navBarUvozProjektov_Click(object sender, EventArgs e)
        {
            try
            {
                ((ProjektiViewModel)this.DataContext).UvoziProjekte();
                SelectZapisa();
            }
            catch (Exception ex) 
            { 
                nlog.Error(ex , "navBarUvozProjektov_Click");
                MessageBox.Show(ex.Message);
            }


        }
        /// <summary>
        /// Same flow as navBarUvozProjektov_Click for the demo import.
        /// </summary>
        private void navBarUvozDemoProjektov_Click(object sender, EventArgs e)
        {

            try
                {
                    ((ProjektiViewModel)this.DataContext).UvozDemoProjektov();
                    SelectZapisa();
                }
            catch (Exception ex)
            {
                nlog.Error(ex, "navBarUvozProjektov_Click");
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Selects the project whose id is in idProUvozen, then the last row of the document grid.
        /// The two actions are queued separately at the same Render priority, so the dispatcher
        /// runs the project selection first. Nothing happens when no id is set, and unlike
        /// UserControl_Loaded this method does not clear idProUvozen.
        /// </summary>
        private void SelectZapisa()
        {
            if (((ProjektiViewModel)this.DataContext).idProUvozen.HasValue)
            {
                int id = ((ProjektiViewModel)this.DataContext).idProUvozen.Value;
                int handle = this.grid.FindRowByValue("_id", id);
                Dispatcher.BeginInvoke(new Action(() => {
                    this.grid.UnselectAll();
                    this.gridViewProj.MoveFocusedRow(handle);
                    this.grid.SelectItem(handle);

                }), DispatcherPriority.Render, new object[] { });

                Dispatcher.BeginInvoke(new Action(() => {
                    this.gridDok.UnselectAll();
                    this.view.MoveLastRow();
                    this.gridDok.SelectItem(view.FocusedRowHandle);

                }), DispatcherPriority.Render, new object[] { });
            }
        }

        /// <summary>
        /// Deletes the first selected document after a Yes/No question quoting its Opis. The parent
        /// project id is read before BrisiDokument runs, while the selection still points at the
        /// document, and the project row is re-focused and re-selected in a deferred
        /// Render-priority call. A null _id_IDPro_parent makes Value throw, which is logged and
        /// shown like any other failure.
        /// </summary>
        private void navBarBrisiDok_Click(object sender, EventArgs e)
        {
            if (((ProjektiViewModel)this.DataContext).SelectedItemsDok.Count > 0)
            {
                try
                {
                    if (MessageBox.Show(string.Format(Properties.Resources.BrisanjeDokumentaVprasanje, ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].Opis), Properties.Resources.BrisanjeProjektaMsgBoxTitle, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        int id = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0]._id_IDPro_parent.Value;
                        ((ProjektiViewModel)this.DataContext).BrisiDokument();
                        int handle = this.grid.FindRowByValue("_id", id);
                        Dispatcher.BeginInvoke(new Action(() => {
                            this.grid.UnselectAll();
                            this.gridViewProj.MoveFocusedRow(handle);
                            this.grid.SelectItem(handle);
                        }), DispatcherPriority.Render, new object[] { });
                    }
                }
                catch (Exception ex)
                {
                    nlog.Error(ex, "navBarBrisiDok_Click_error");
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Deletes the first selected project after a Yes/No question quoting its Opis; failures
        /// are logged and shown.
        /// </summary>
        private void navBarBrisiProj_Click(object sender, EventArgs e)
        {
            if (((ProjektiViewModel)this.DataContext).SelectedItems.Count > 0)
            {
                try
                {
                    if (MessageBox.Show(string.Format(Properties.Resources.BrisanjeProjektaVprasanje, ((ProjektiViewModel)this.DataContext).SelectedItems[0].Opis), Properties.Resources.BrisanjeProjektaMsgBoxTitle, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        ((ProjektiViewModel)this.DataContext).IzbrisiProjekt();
                    }
                }
                catch (Exception ex)
                {
                    nlog.Error(ex, "navBarBrisiProj_Click_Error");
                    MessageBox.Show(ex.Message);
                }
            }
           
        }

        #endregion

        #region Evidenca dejanj

        /// <summary>
        /// Forwards the changed document-grid row to the view model's gridDok_cellValueChanged.
        /// </summary>
        private void view_CellValueChanged(object sender, DevExpress.Xpf.Grid.CellValueChangedEventArgs e)
        {
            ((ProjektiViewModel)this.DataContext).gridDok_cellValueChanged(e.Row);
        }
        /// <summary>
        /// Forwards the changed project-grid row to the view model's gridPrtPro_CellValueChanged.
        /// </summary>
        private void gridViewProj_CellValueChanged(object sender, DevExpress.Xpf.Grid.CellValueChangedEventArgs e)
        {
            ((ProjektiViewModel)this.DataContext).gridPrtPro_CellValueChanged(e.Row);
        }
        private void view_CellValueChanging(object sender, DevExpress.Xpf.Grid.CellValueChangedEventArgs e)
        {
        }

        private void pgcPrtDok_CellValueChanging(object sender, DevExpress.Xpf.PropertyGrid.CellValueChangingEventArgs args)
        {
        }
        private void pgcPrtDok_StylusEnter(object sender, System.Windows.Input.StylusEventArgs e)
        {
        }

        private void pgcPrtDok_StylusLeave(object sender, System.Windows.Input.StylusEventArgs e)
        {
        }

        /// <summary>
        /// Copies the first selected document after a Yes/No question quoting its Opis; there is no
        /// try/catch here, so a failure in KopirajDokument is not logged by this handler.
        /// </summary>
        private void navBarKopiraj_Click(object sender, EventArgs e)
        {
            if (((ProjektiViewModel)this.DataContext).SelectedItemsDok != null)
            {
                if (((ProjektiViewModel)this.DataContext).SelectedItemsDok.Count > 0)
                {
                    string opis = ((ProjektiViewModel)this.DataContext).SelectedItemsDok[0].Opis;

                    if (MessageBox.Show(string.Format(Properties.Resources.KopiranjeDokumentaVprasanje, opis), Properties.Resources.KopiranjeDokumentaMsgBoxTitle, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        ((ProjektiViewModel)this.DataContext).KopirajDokument();
                    }
                }
            }
        }

        #endregion
    }
}
