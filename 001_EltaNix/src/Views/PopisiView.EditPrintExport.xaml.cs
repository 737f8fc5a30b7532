/*
 * Governs editing, validation, printing and export for the level grids and tree of PopisiView.
 * Editor handlers cancel editing when the view model's read-only flags are set, or when a
 * companion "…Edit" cell in the focused row is false; the validator checks percentage and price
 * ranges; and a value handler recomputes VredPpd from quantity and price before notifying the view
 * model. NatisniReport_Click first calls TiskajDokument, then reads isPrintConfirmed and
 * PrintPrtNivo to pick a report and either show it in the dokPrint preview or export it to PDF.
 * The _Tiskam flag, grdPrint visibility and ToggleVisibility are shared between that handler and
 * the back button. The remaining handlers toggle tree nodes, block property-grid editors and pass
 * print or export requests to the view model.
 */
using NLog;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Printing;
using DevExpress.Xpf.Grid;
using DevExpress.Printing.Native;
using System.Diagnostics;
using System.IO;
using DevExpress.Xpf.Editors;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.Mvvm;
using DevExpress.XtraReports;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.Xpf.Grid.TreeList;
using DevExpress.XtraGrid.Views.Layout.Printing;
using DevExpress.Xpf.Printing;
using System.Windows.Threading;
using DevExpress.Xpf.Core.ConditionalFormatting;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.NavBar;
using DevExpress.Xpf.Core.Serialization;
using DevExpress.Xpf.Grid.UISynchronization;
using DevExpress.XtraRichEdit.Forms;
using DevExpress.XtraRichEdit;
using DevExpress.Xpf.RichEdit;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Design.Extensions;
using DevExpress.XtraRichEdit.Import.Rtf;
using System.Management;
using System.DirectoryServices.ActiveDirectory;
using DevExpress.Xtra.CodedUISupport;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraPrintingLinks;
using DevExpress.Xpf.ReportServer;
using DevExpress.Spreadsheet;
using DevExpress.Office.History;
using DevExpress.XtraPrinting.HtmlExport;
using System.Web;
using DevExpress.Xpf.PdfViewer;
using GemBox.Spreadsheet;
using Microsoft.Win32;
using System.ComponentModel.DataAnnotations;
using DevExpress.Xtra.WordsExport;
using DevExpress.DataAccess.Native.Excel;
using DevExpress.Xpf.Editors.Extended;
using System.Web.UI;
using EltaNix.Views;
using DevExpress.Mvvm.Native;
using EltaNix.DialogViews;

namespace EltaNix.Views
{
    /// <summary>
    /// Interaction logic for PopisiView.xaml
    /// </summary>
    public partial class PopisiView : System.Windows.Controls.UserControl
    {
        #region Dogodki

        #region vgrdNivoDet2_ShowingEditor
        /// <summary>
        /// Decides per column whether the focused row of grdNivoDet2 may open an editor. The checks
        /// are independent ifs rather than else-ifs, so a later check can only add a cancellation
        /// and never clear one. An exception in any check is logged, and e.Cancel keeps whatever
        /// value the earlier checks gave it.
        /// </summary>
        private void vgrdNivoDet2_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            try
            {
                if (e.Row != null)  //ČE JE FOCUSED ROW
                {
                    // Returning here locks every column whenever the view model marks the detail
                    // level read-only, whatever the per-row flags say.
                    if (((PopisiViewModel)this.DataContext).isNivoDetReadonly)
                    {
                        e.Cancel = true;
                        return;
                    }
                    if (e.Column.FieldName == "PopProcLas") 
                    {
                        // The flag cell is turned into text and then parsed, so the strings "True"
                        // and "False" both work; a null cell makes ToString throw, and the catch
                        // below handles it.
                        if (!Convert.ToBoolean(this.grdNivoDet2.GetFocusedRowCellValue("PopProcLasEdit").ToString()))
                            e.Cancel = true;
                    }
                    if (e.Column.FieldName == "DdvProcLas")
                    {
                        if (!Convert.ToBoolean(this.grdNivoDet2.GetFocusedRowCellValue("DDVProcLasEdit").ToString()))
                            e.Cancel = true;
                    }
                    if (e.Column.FieldName == "Opom")
                    {
                        if (!Convert.ToBoolean(this.grdNivoDet2.GetFocusedRowCellValue("OpomEdit").ToString()))
                            e.Cancel = true;
                    }
                    if (e.Column.FieldName == "CenaPonBrezPopLas")
                    {
                        if (!Convert.ToBoolean(this.grdNivoDet2.GetFocusedRowCellValue("CenaPonBrezPopLasEdit").ToString()))
                            e.Cancel = true;
                    }
                    // The unit-of-measure column is locked for any row whose SifraWebApi is
                    // non-empty; the admin check further down can lock it as well.
                    if (e.Column.FieldName == "IDS_MerEnot_SourceID")
                    {
                        if (!String.IsNullOrEmpty(this.grdNivoDet2.GetFocusedRowCellValue("SifraWebApi").ToString()))
                            e.Cancel = true;
                    }
                    // These identity columns are never editable in this grid, whatever the row's
                    // flags.
                    if (e.Column.FieldName == "Sif") //PRT_Nivo
                        e.Cancel = true;
                    if (e.Column.FieldName == "KrOpis")  //PRT_Nivo
                        e.Cancel = true;
                    if (e.Column.FieldName == "OznWSP") //PRT_Nivo
                        e.Cancel = true;
                    if (e.Column.FieldName == "Opis") //PRT_Nivo
                        e.Cancel = true;
                    // An empty NivoTreeAdmPodEdit counts as editable, just as "True" does. For
                    // example, "" or "True" keeps Kol, CenaPpd and the unit editable, while
                    // "False" cancels all three.
                    bool isNivoTreeAdmPod = (String.IsNullOrEmpty(this.grdNivoDet2.GetFocusedRowCellValue("NivoTreeAdmPodEdit").ToString()) || (Convert.ToBoolean(this.grdNivoDet2.GetFocusedRowCellValue("NivoTreeAdmPodEdit").ToString())));
                    if (e.Column.FieldName == "Kol" && !isNivoTreeAdmPod)
                        e.Cancel = true;
                    if (e.Column.FieldName == "CenaPpd" && !isNivoTreeAdmPod)
                        e.Cancel = true;
                    if (e.Column.FieldName == "IDS_MerEnot_SourceID" && !isNivoTreeAdmPod)
                        e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PopisiView_vgrdNivoDet2_ShowingEditor_Error");
            }
        }
        #endregion
        #region treeListViewPrtNivo_ShowingEditor
        /// <summary>
        /// Tree-list counterpart of the grid handler above. It reads the flags from grdTreeView's
        /// focused row, is governed by isNivoReadonly, and always blocks WBSOpis and KrOpis.
        /// </summary>
        private void treeListViewPrtNivo_ShowingEditor(object sender, TreeListShowingEditorEventArgs e)
        {
            try
            {
                if (e.Node != null)  //ČE JE FOCUSED ROW
                {
                    // When the whole level is read-only, the early return cancels editing before
                    // any per-column flag is read.
                    if (((PopisiViewModel)this.DataContext).isNivoReadonly)
                    {
                        e.Cancel = true;
                        return;
                    }
                    if (e.Column.FieldName == "PopProcLas")
                    {
                        if (!Convert.ToBoolean(this.grdTreeView.GetFocusedRowCellValue("PopProcLasEdit").ToString()))
                            e.Cancel = true;
                    }
                    if (e.Column.FieldName == "DdvProcLas")
                    {
                        if (!Convert.ToBoolean(this.grdTreeView.GetFocusedRowCellValue("DDVProcLasEdit").ToString()))
                            e.Cancel = true;
                    }
                    if (e.Column.FieldName == "Opom")
                    {
                        if (!Convert.ToBoolean(this.grdTreeView.GetFocusedRowCellValue("OpomEdit").ToString()))
                            e.Cancel = true;
                    }
                    if (e.Column.FieldName == "CenaPonBrezPopLas")
                    {
                        if (!Convert.ToBoolean(this.grdTreeView.GetFocusedRowCellValue("CenaPonBrezPopLasEdit").ToString()))
                            e.Cancel = true;
                    }
                    if (e.Column.FieldName == "WBSOpis") //PRT_Nivo
                        e.Cancel = true;
                    if (e.Column.FieldName == "KrOpis") //PRT_Nivo
                        e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PopisiView_treeListViewPrtNivo_ShowingEditor_Error");
            }
        }
        #endregion
        #region GridColumn_Validate
        /// <summary>
        /// Range checks for the edited cell. Each field matches at most one branch, and a null
        /// value skips validation. Parsing uses Convert.ToDecimal on the text, so it follows the
        /// current culture; non-numeric text throws, is logged, and leaves the cell reported as
        /// valid.
        /// </summary>
        private void GridColumn_Validate(object sender, GridCellValidationEventArgs e)
        {
            // The inclusive upper bound shared by both percentage columns. For example, 100 passes
            // but 100.5 fails, and so does -0.1.
            int maxProcent = 100;
            try
            {
                
                if (e.Column.FieldName == "PopProcLas")
                {
                    if (e.Value != null)
                    {
                        if(Convert.ToDecimal(e.Value.ToString()) > maxProcent || Convert.ToDecimal(e.Value.ToString()) < 0)
                        {
                            e.ErrorType = ErrorType.Warning;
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
                        if (Convert.ToDecimal(e.Value.ToString()) > maxProcent || Convert.ToDecimal(e.Value.ToString()) < 0)
                        {
                            e.ErrorType = ErrorType.Warning;
                            e.ErrorContent = Properties.Resources.errDDVProcLas.ToString();
                            e.IsValid = false;
                            return;
                        }
                    }
                }
                // A price without discount may be zero but not negative.
                if (e.Column.FieldName == "CenaPonBrezPopLas")
                {
                    if (e.Value != null)
                    {
                        if (Convert.ToDecimal(e.Value.ToString()) < 0)
                        {
                            e.ErrorType = ErrorType.Warning;
                            e.ErrorContent = Properties.Resources.errVnosCenaPonBrezPopLas.ToString();
                            e.IsValid = false;
                            return;
                        }
                    }
                }
                // CenaPpd reuses the error text of CenaPonBrezPopLas. As the last branch it needs
                // no return.
                if (e.Column.FieldName == "CenaPpd")
                {
                    if (e.Value != null)
                    {
                        if (Convert.ToDecimal(e.Value.ToString()) < 0)
                        {
                            e.ErrorType = ErrorType.Warning;
                            e.ErrorContent = Properties.Resources.errVnosCenaPonBrezPopLas.ToString();
                            e.IsValid = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PopisiView_GridColumn_Validate_Error");
            }
        }
        #endregion
        #region NatisniReport_Click
        /// <summary>
        /// Builds the report named by the clicked NavBarItem: PrvaStran, Rekapitulacija or
        /// Podrobno. TiskajDokument must run first, because isPrintConfirmed and PrintPrtNivo are
        /// only read after it returns. The ExportPDF flag on the first parameter set of the first
        /// PrintPrtNivo item chooses between the on-screen preview and a PDF file. Any failure
        /// hides the status indicators, is logged and is shown to the user.
        /// </summary>
        private void NatisniReport_Click(object sender, EventArgs e)
        {
            try
            {
                string name = (sender as NavBarItem).Name;
                ((PopisiViewModel)this.DataContext).TiskajDokument(name);
                if (((PopisiViewModel)this.DataContext).isPrintConfirmed)
                {
                    // For a preview, the print panel is shown and _Tiskam is set before
                    // ToggleVisibility runs. For an export, the previous document is detached from
                    // dokPrint and the panel is hidden.
                    if (!((PopisiViewModel)this.DataContext).PrintPrtNivo[0].LParametri[0].ExportPDF)
                    {
                        grdPrint.Visibility = Visibility.Visible;
                        _Tiskam = true;
                        ToggleVisibility();
                    }
                    else
                    {
                        dokPrint.DocumentSource = null;
                        grdPrint.Visibility = Visibility.Collapsed;
                        _Tiskam = false;
                        ToggleVisibility();
                    }
                    // The report names are tested one after another rather than as alternatives. A
                    // name that matches none builds no report but still sets _Tiskam at the end.
                    if(name == "PrvaStran")
                    {
                        EltaNix.Reports.PrintPrtDokPrvaStran rep = new EltaNix.Reports.PrintPrtDokPrvaStran();
                        ((PopisiViewModel)this.DataContext).PrintPrtNivo[0].IzpisPopisa = true;
                        rep.DataSource = ((PopisiViewModel)this.DataContext).PrintPrtNivo;
                        if (!((PopisiViewModel)this.DataContext).PrintPrtNivo[0].LParametri[0].ExportPDF)
                        {
                            // A string parameter called Datum is added at run time and holds
                            // today's date as a short date string in the current culture.
                            // RequestParameters false keeps the preview from asking for parameter
                            // values, and CreateDocument(true) builds the pages in the background
                            // after the report is attached to dokPrint.
                            var datumParameter = new DevExpress.XtraReports.Parameters.Parameter();
                            datumParameter.Name = "Datum";
                            datumParameter.Type = typeof(string);
                            rep.Parameters.Add(datumParameter);
                            rep.Parameters["Datum"].Value = DateTime.Now.ToShortDateString();
                            rep.Parameters["Datum"].Visible = true;
                            rep.RequestParameters = false;
                            dokPrint.DocumentSource = rep;
                            rep.CreateDocument(true);
                        }
                        else
                        {
                                // A null or empty path skips the export without any message. The
                                // PDF branch adds no Datum parameter.
                                string savePath = ((PopisiViewModel)this.DataContext).VrniPotPDFDatoteke();
                            if (savePath != null && savePath != "")
                            {
                                // The splash screen covers the export and is hidden once it
                                // finishes. Choosing OK in the following message opens the file in
                                // its associated program, but only if it exists.
                                PdfStreamingExporter pdf = new PdfStreamingExporter(rep, true);
                                try
                                {
                                    ((PopisiViewModel)this.DataContext).SplashScreenService.ShowSplashScreen();
                                    ((PopisiViewModel)this.DataContext).SplashScreenService.SetSplashScreenState(Properties.Resources.SplashScreenExporting);
                                    pdf.Export(savePath);
                                    if (((PopisiViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive)
                                        ((PopisiViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
                                    if (MessageBox.Show(Properties.Resources.exportXLSMsgBoxKoncanIzvoz, "", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                                        if (File.Exists(savePath))
                                            Process.Start(savePath);
                                }
                                catch (Exception ex)
                                {
                                    // The splash screen is hidden here as well, and the failure is
                                    // rethrown with its message only, so the outer catch logs it
                                    // and shows that text.
                                    if (((PopisiViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive)
                                        ((PopisiViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
                                    throw new Exception(ex.Message);
                                }
                                finally
                                {
                                    pdf = null;
                                }
                            }
                        }

                    }
                    if (name == "Rekapitulacija")
                    {
                        // Same preview and export flow as PrvaStran, except that IzpisPopisa is
                        // not set.
                        EltaNix.Reports.PrintPrtDokRekapitulacija rep = new EltaNix.Reports.PrintPrtDokRekapitulacija();
                        rep.DataSource = ((PopisiViewModel)this.DataContext).PrintPrtNivo;
                        if (!((PopisiViewModel)this.DataContext).PrintPrtNivo[0].LParametri[0].ExportPDF)
                        {
                            var datumParameter = new DevExpress.XtraReports.Parameters.Parameter();
                            datumParameter.Name = "Datum";
                            datumParameter.Type = typeof(string);
                            rep.Parameters.Add(datumParameter);
                            rep.Parameters["Datum"].Value = DateTime.Now.ToShortDateString();
                            rep.Parameters["Datum"].Visible = true;
                            rep.RequestParameters = false;
                            dokPrint.DocumentSource = rep;
                            rep.CreateDocument(true);
                        }
                        else
                        {
                                // A null or empty path again means no export takes place.
                                string savePath = ((PopisiViewModel)this.DataContext).VrniPotPDFDatoteke();
                                if (savePath != null && savePath != "")
                                {
                                    PdfStreamingExporter pdf = new PdfStreamingExporter(rep, true);
                                    try
                                    {
                                        ((PopisiViewModel)this.DataContext).SplashScreenService.ShowSplashScreen();
                                        ((PopisiViewModel)this.DataContext).SplashScreenService.SetSplashScreenState(Properties.Resources.SplashScreenExporting);
                                        pdf.Export(savePath);
                                        if (((PopisiViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive)
                                            ((PopisiViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
                                        if (MessageBox.Show(Properties.Resources.exportXLSMsgBoxKoncanIzvoz, "", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                                            if (File.Exists(savePath))
                                                Process.Start(savePath);
                                    }
                                    catch (Exception ex)
                                    {
                                        // Hides the splash screen and rethrows only the message,
                                        // which the outer catch logs and displays.
                                        if (((PopisiViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive)
                                            ((PopisiViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
                                        throw new Exception(ex.Message);
                                    }
                                    finally
                                    {
                                        pdf = null;
                                    }
                                }
                        }
                    }
                    if (name == "Podrobno")
                    {
                        // For this detailed report, PDF output is handed to the view model's
                        // IzvozPorocilaPDF rather than exported here. The txtIzvoz indicator is
                        // visible for the duration of that call.
                        EltaNix.Reports.PrintPrtNivoDetail_txt rep = new EltaNix.Reports.PrintPrtNivoDetail_txt();
                        rep.DataSource = ((PopisiViewModel)this.DataContext).PrintPrtNivo;
                        if (!((PopisiViewModel)this.DataContext).PrintPrtNivo[0].LParametri[0].ExportPDF)
                        {
                            var datumParameter = new DevExpress.XtraReports.Parameters.Parameter();
                            datumParameter.Name = "Datum";
                            datumParameter.Type = typeof(string);
                            rep.Parameters.Add(datumParameter);
                            rep.Parameters["Datum"].Value = DateTime.Now.ToShortDateString();
                            rep.Parameters["Datum"].Visible = true;
                            rep.RequestParameters = false;
                            dokPrint.DocumentSource = rep;
                            rep.CreateDocument(true);
                        }
                        else
                        {
                            // _Tiskam is cleared and a full garbage collection is forced before
                            // the export starts.
                            _Tiskam = false;
                            System.GC.Collect();
                            txtIzvoz.Visibility = Visibility.Visible;
                            ((PopisiViewModel)this.DataContext).IzvozPorocilaPDF(rep);
                            rep = null;
                            txtIzvoz.Visibility = Visibility.Hidden;
                        }
                    }
                    // Runs for every confirmed request, so _Tiskam ends up true even after the
                    // export branches cleared it.
                    _Tiskam = true;
                }
            }
            catch (Exception ex)
            {
                // Undoes the indicators an export may have left on, because the failure can happen
                // in the middle of either export path.
                txtIzvoz.Visibility = Visibility.Hidden;
                if (((PopisiViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive)
                    ((PopisiViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
                nlog.Error(ex, "PopisiView_NatisniReport_Click_Error");
                MessageBox.Show(ex.Message);
            }

        }
        #endregion
        #region btnNazajPrint_Click
        /// <summary>
        /// The back button hides the report panel, calls ToggleVisibility and then clears _Tiskam,
        /// so printing mode ends.
        /// </summary>
        private void btnNazajPrint_Click(object sender, RoutedEventArgs e)
        {
            grdPrint.Visibility = Visibility.Collapsed;
            ToggleVisibility();
            _Tiskam = false;
        }
        #endregion
        #region vgrdNivoDet2_CellValueChanged
        /// <summary>
        /// Keeps the row's values in step when the value with discount or the quantity changes. For
        /// example, Kol 3 and CenaPpd 12.5 give VredPpd 37.5. A change to CenaPpd is also copied
        /// into CenaPonBrezPop. The view model is notified after the try block, so it runs even
        /// when the recalculation fails and is logged.
        /// </summary>
        private void vgrdNivoDet2_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            try
            {
                if (e.Column.FieldName == "CenaPpd")
                {
                    grdNivoDet2.SetFocusedRowCellValue(grdNivoDet2.Columns["CenaPonBrezPop"], e.Value);
                    // If the Kol cell is null, ToString throws and the catch logs it, so no value
                    // is written.
                    string _kol = this.grdNivoDet2.GetFocusedRowCellValue(grdNivoDet2.Columns["Kol"]).ToString();
                    grdNivoDet2.SetFocusedRowCellValue(grdNivoDet2.Columns["VredPpd"], IzracunVredPpd(_kol, e.Value.ToString()));
                }
                if (e.Column.FieldName == "Kol")
                {
                    // The current CenaPpd of the focused row is paired with the new quantity.
                    string _cenaPpd = this.grdNivoDet2.GetFocusedRowCellValue(grdNivoDet2.Columns["CenaPpd"]).ToString();
                    grdNivoDet2.SetFocusedRowCellValue(grdNivoDet2.Columns["VredPpd"], IzracunVredPpd(e.Value.ToString(), _cenaPpd));
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PopisiView_vgrdNivoDet2_CellValueChanged_Error");
            }
            ((PopisiViewModel)this.DataContext).grdiNivo_CellValueChanged(e.Row);
        }
        #region IzracunVredPpd
        /// <summary>
        /// Returns the product of the parsed quantity and price. If either string is null or empty
        /// the result is 0; for example, ("", "5") gives 0. Text that cannot be parsed in the
        /// current culture throws back to the caller.
        /// </summary>
        private decimal IzracunVredPpd(string Kol, string CenaPpd)
        {
            if (!string.IsNullOrEmpty(Kol) && !string.IsNullOrEmpty(CenaPpd))
                return (Convert.ToDecimal(Kol) * Convert.ToDecimal(CenaPpd));
            else
                return 0;
        }
        #endregion
        #endregion
        #region vgrdNivoDet1_MouseMove
        private void vgrdNivoDet1_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {

        }
        #endregion
        #region Hyperlink_RequestNavigate
        /// <summary>
        /// Ctrl+click on the link opens the level descriptions dialog through the view model. The
        /// event is marked handled whether or not Ctrl is held, so a plain click does nothing
        /// further.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                ((PopisiViewModel)this.DataContext).DialogNivoOpisiShow();
            e.Handled = true;
        }
        #endregion
        #region treeListViewPrtNivo_PreviewMouseDoubleClick
        /// <summary>
        /// A double-click that lands on an expand button or the row indicator toggles the whole
        /// tree. The first root node's state decides the action: expanded means collapse all, and
        /// otherwise expand all. An empty tree makes Nodes[0] throw, and the exception is logged.
        /// </summary>
        private void treeListViewPrtNivo_PreviewMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                TreeListView view = (sender as TreeListView);
                bool hit = IsExpandButton(e.OriginalSource as DependencyObject);
                if (hit)
                {
                    if (view.Nodes[0].IsExpanded)
                    {
                        view.CollapseAllNodes();
                    }
                    else
                    {
                        view.ExpandAllNodes();
                    }
                }
            }
            catch(Exception ex)
            {
                nlog.Error(ex, "PopisiView_treeListViewPrtNivo_PreviewMouseDoubleClick_Error");
            }
        }
        #endregion
        #region IsExpandButton
        /// <summary>
        /// Walks up the visual and logical tree from the clicked element. An element carrying a row
        /// handle or the TreeListView itself ends the walk with false, and an expand button or an
        /// indicator column header ends it with true. The row-handle test comes first, so it wins
        /// over the type tests for the same element.
        /// </summary>
        protected internal bool IsExpandButton(DependencyObject obj)
        {
            try
            {
                DependencyObject currentElement = obj;
                while (currentElement != null)
                {
                    if (DataViewBase.GetRowHandle(currentElement) != null) break;
                    if (currentElement is TreeListView) return false;
                    if (currentElement is TreeListNodeExpandButton) return true;
                    if (currentElement is IndicatorColumnHeader) return true;
                    // LayoutHelper.GetParent returns null at the root, which ends the loop and
                    // yields false.
                    currentElement = DevExpress.Xpf.Core.Native.LayoutHelper.GetParent(currentElement);
                }
                return false;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PopisiView_IsExpandButton_Error");
                return false;
            }
        }
        #endregion
        #region treeListViewPrtNivo_RowDoubleClick
        /// <summary>
        /// Toggles a single node on double-click. Whether it is expanded is read from FocusedNode,
        /// while expanding or collapsing is applied to the row handle taken from the hit info.
        /// </summary>
        private void treeListViewPrtNivo_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            try
            {
                TreeListView view = (sender as TreeListView);
                if (!view.FocusedNode.IsExpanded)
                {
                    view.ExpandNode(e.HitInfo.RowHandle);
                }
                else
                {
                    view.CollapseNode(e.HitInfo.RowHandle);
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PopisiView_treeListViewPrtNivo_RowDoubleClick_Error");
            }
        }
        #endregion
        #region TreeViewDok_ShowingEditor
        /// <summary>
        /// The document property grid is display-only, so every editor request is cancelled.
        /// </summary>
        private void TreeViewDok_ShowingEditor(object sender, DevExpress.Xpf.PropertyGrid.ShowingPropertyGridEditorEventArgs e)
        {
            e.Cancel = true;
        }
        #endregion
        #region TreeViewNivo1_ShowingEditor
        /// <summary>
        /// The level property grid is display-only, so every editor request is cancelled.
        /// </summary>
        private void TreeViewNivo1_ShowingEditor(object sender, DevExpress.Xpf.PropertyGrid.ShowingPropertyGridEditorEventArgs e)
        {
            e.Cancel = true;
        }
        #endregion
        #region treeListViewPrtNivoGridPreview_ItemClick
        /// <summary>
        /// Opens the tree view's print preview with this control as owner; errors are logged and no
        /// message is shown.
        /// </summary>
        private void treeListViewPrtNivoGridPreview_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                ((DataViewBase)treeListViewPrtNivo).ShowPrintPreview(this);
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PopisiView_treeListViewPrtNivoGridPreview_ItemClick_Error");
            }
        }
        #endregion
        #region treeListViewPrtNivoExportXLS_ItemClick
        /// <summary>
        /// Spreadsheet export of the tree is delegated to the view model with the format key "xls".
        /// </summary>
        private void treeListViewPrtNivoExportXLS_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            ((PopisiViewModel)this.DataContext).KreirajDokumentIzTreeView(treeListViewPrtNivo, "xls");
        }
        #endregion
        #region treeListViewPrtNivoExportPDF_ItemClick
        /// <summary>
        /// PDF export of the tree is delegated to the view model with the format key "pdf".
        /// </summary>
        private void treeListViewPrtNivoExportPDF_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            ((PopisiViewModel)this.DataContext).KreirajDokumentIzTreeView(treeListViewPrtNivo, "pdf");
        }
        #endregion
        #region vgrdNivoDet1GridPreview_ItemClick
        /// <summary>
        /// Print preview of the first detail grid; failures are only logged.
        /// </summary>
        private void vgrdNivoDet1GridPreview_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                ((DataViewBase)vgrdNivoDet1).ShowPrintPreview(this);
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PopisiView_vgrdNivoDet1GridPreview_ItemClick_Error");
            }
        }
        #endregion
        #region vgrdNivoDet1ExportXLS_ItemClick
        /// <summary>
        /// Passes the first detail grid to the view model's grid export with the format key "xls".
        /// The tree list has its own export method.
        /// </summary>
        private void vgrdNivoDet1ExportXLS_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            ((PopisiViewModel)this.DataContext).KreirajDokumentIzGrida(vgrdNivoDet1, "xls");
        }
        #endregion
        #region vgrdNivoDet1ExportPDF_ItemClick
        private void vgrdNivoDet1ExportPDF_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            ((PopisiViewModel)this.DataContext).KreirajDokumentIzGrida(vgrdNivoDet1, "pdf");
        }
        #endregion
        #region vgrdNivoDet1Preview_ItemClick
        /// <summary>
        /// Hands the first detail grid to DataAccess.ShowDesigner.
        /// </summary>
        private void vgrdNivoDet1Preview_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            DataAccess.ShowDesigner(vgrdNivoDet1);
        }
        #endregion
        #region vgrdNivoDet2GridPreview_ItemClick
        /// <summary>
        /// Print preview of the second detail grid; failures are only logged.
        /// </summary>
        private void vgrdNivoDet2GridPreview_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                ((DataViewBase)vgrdNivoDet2).ShowPrintPreview(this);
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PopisiView_vgrdNivoDet2GridPreview_ItemClick_Error");
            }
        }
        #endregion
        #region vgrdNivoDet2ExportXLS_ItemClick
        /// <summary>
        /// Passes the second detail grid to the view model's grid export with the format key "xls".
        /// </summary>
        private void vgrdNivoDet2ExportXLS_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            ((PopisiViewModel)this.DataContext).KreirajDokumentIzGrida(vgrdNivoDet2, "xls");
        }
        #endregion
        #region vgrdNivoDet2ExportPDF_ItemClick
        private void vgrdNivoDet2ExportPDF_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            ((PopisiViewModel)this.DataContext).KreirajDokumentIzGrida(vgrdNivoDet2, "pdf");
        }
        #endregion
        #region vgrdNivoDet2Preview_ItemClick
        /// <summary>
        /// Hands the second detail grid to DataAccess.ShowDesigner.
        /// </summary>
        private void vgrdNivoDet2Preview_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            DataAccess.ShowDesigner(vgrdNivoDet2);
        }
        #endregion
        #region SlikaProjekt_Loaded
        /// <summary>
        /// Only marks the Loaded event of the project image as handled.
        /// </summary>
        private void SlikaProjekt_Loaded(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
        }
        #endregion
        #region NivoDetTip2_ShowingEditor
        /// <summary>
        /// The detail-type property grid is display-only, so every editor request is cancelled.
        /// </summary>
        private void NivoDetTip2_ShowingEditor(object sender, DevExpress.Xpf.PropertyGrid.ShowingPropertyGridEditorEventArgs e)
        {
            e.Cancel = true;
        }
        #endregion
        #region grdNivoDet2_CurrentItemChanged
        /// <summary>
        /// When the focused row changes, commands are refreshed first. If a PRT_NivoKol window is
        /// open, it is then pointed at the new row's IDNivo and activated. There is no try/catch
        /// here, so exceptions from the refresh or the cast are not logged by this handler.
        /// </summary>
        private void grdNivoDet2_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            RefreshKomandPoSpremembiGrdNivoDet2();
            DialogViews.PRT_NivoKol foundWindow = System.Windows.Application.Current.Windows.OfType<DialogViews.PRT_NivoKol>().FirstOrDefault();
            if (foundWindow != null)
            {
                // A focused item that is not a Prt_Nivo leaves the open window unchanged.
                Prt_Nivo focRow = grdNivoDet2.GetFocusedRow() as Prt_Nivo;
                if (focRow != null)
                {
                    foundWindow.idNivo = (int)focRow.IDNivo;
                    foundWindow.Activate();
                }
            }

        }
        #endregion
        #endregion
    }
}
