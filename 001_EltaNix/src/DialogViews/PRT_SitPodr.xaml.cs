/*
 * Code-behind for a themed window that shows a grid of PRT_SitPodr rows and forwards toolbar
 * actions to PRT_SitPodrViewModel, which it reaches through DataContext. Grid cell edits are
 * written straight to the SQLite database. An IndexObr edit updates one row by IDSSitPodr. An
 * IDS_VrsDelOpis edit updates every row with the same IDDok_Pog and IDS_VrsDel, then copies the
 * change into the bound collection. The toolbar handlers reload, recalculate, export or write back
 * data, and a toggle switches the view model between read-only and editable.
 */
#region Using directives

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NLog;
using IO=System.IO;
using System.Data;

using SQLite;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.PdfViewer;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.DocumentViewer;
using DevExpress.Xpf.Grid;
using DevExpress.XtraPrinting;
using DevExpress.Mvvm;

using DevExpress.Xpf.Editors;

using DevExpress.Xpf.Bars;
using DevExpress.XtraReports.UI;
using EltaNix.Common;
using EltaNix.Properties;

using DevExpress.Xpf.Docking;

using EltaNix.Reports;
using System.ComponentModel.DataAnnotations;
#endregion

namespace EltaNix.DialogViews
{
    /// <summary>
    /// Interaction logic for PRT_SitPodr.xaml
    /// </summary>
    public partial class PRT_SitPodr : ThemedWindow
    {
        #region Variables
        private static Logger nlog = LogManager.GetCurrentClassLogger();
        #endregion Variables

        #region Constructor
        public PRT_SitPodr()
        {
            InitializeComponent();
        }
        #endregion

        #region Methods
        private void grdPodrazitve_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
        }

        /// <summary>
        /// Both edits take their keys from the focused grid row, so the edited cell must belong to
        /// that row. Any exception, including a failed decimal parse, is only logged.
        /// </summary>
        private void tvPodrazitve_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            try
            {
                var row = grdPodrazitve.GetFocusedRow();
                var idsPodrazitev = ((EltaNix.PRT_SitPodr)row).IDSSitPodr;

                if (e.Column.Name == "IndexObr") // spremenila se je vrednost stolpca
                {
                    var conn = mFunctions.SQLConnection();
                    var sitPodr = conn.Table<EltaNix.PRT_SitPodr>().Where(w => w.IDSSitPodr == idsPodrazitev).FirstOrDefault();
                    if (sitPodr != null)
                    {
                        // A cleared cell stores 1. Otherwise the text is parsed with the current
                        // culture, so whether "1,05" or "1.05" is accepted depends on the decimal
                        // separator in effect.
                        sitPodr.IndexObr = e.Value == null ? 1 : decimal.Parse(e.Value.ToString());
                        // Only the single row whose IDSSitPodr matches the focused row is written.
                        conn.Update(sitPodr);
                    }
                }

                if (e.Column.Name == "IDS_VrsDelOpis") // spremenila se je vrednost stolpca
                {
                    var IDDok_pog = ((EltaNix.PRT_SitPodr)row).IDDok_Pog;

                    var idsVrsDel = string.IsNullOrEmpty(((EltaNix.PRT_SitPodr)row).IDS_VrsDel) ? "" : ((EltaNix.PRT_SitPodr)row).IDS_VrsDel;
                    var VrsDelOpis = e.Value.ToString();

                    var conn = mFunctions.SQLConnection();
                    var sitPodr = conn.Table<EltaNix.PRT_SitPodr>().Where(w => w.IDDok_Pog == IDDok_pog).ToList();
                    if (sitPodr != null)
                    {
                        // Updates every row of the same IDDok_Pog whose IDS_VrsDel matches. ifnull
                        // turns a null type into the empty string, the same normalisation used for
                        // idsVrsDel above, so null and empty types are matched together.
                        conn.Execute("update PRT_SitPodr set IDS_VrsDelOpis = ? where IDDok_Pog = ? and ifnull(ids_vrsdel,'') = ?", VrsDelOpis, IDDok_pog, idsVrsDel);
                        var podrDataSource = ((PRT_SitPodrViewModel)this.DataContext).ocPRT_SitPodr;
                        // Repeats the database change on the in-memory rows with the same
                        // normalisation, so the grid shows the new description without a reload.
                        // For example, editing a row whose IDS_VrsDel is null relabels every row
                        // whose IDS_VrsDel is null or empty.
                        foreach (var prtSitPodr in podrDataSource)
                        {
                            var vrsDel = string.IsNullOrEmpty(prtSitPodr.IDS_VrsDel) ? "" : prtSitPodr.IDS_VrsDel;

                            if (vrsDel.Equals(idsVrsDel))
                            {
                                prtSitPodr.IDS_VrsDelOpis = VrsDelOpis;
                            }
                        }
                        // Makes the grid re-read the row objects that were changed in place.
                        grdPodrazitve.RefreshData();
                    }
                }
                
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Situacija - urejanje podražitve");
            }
        }

        private void btnOsvezi_ItemClick(object sender, ItemClickEventArgs e)
        {
            ((PRT_SitPodrViewModel)this.DataContext).OsveziPodatke();
        }
        /// <summary>
        /// Checking the toggle makes the view model read-only and hides the detail column
        /// colouring. Unchecking does the reverse.
        /// </summary>
        private void nGridOdkleni_Checked(object sender, RoutedEventArgs e)
        {
            ((PRT_SitPodrViewModel)this.DataContext).isReadonly = true;
            ((PRT_SitPodrViewModel)this.DataContext).PrikaziBarvoKoloneDet = false;
        }

        private void nGridOdkleni_Unchecked(object sender, RoutedEventArgs e)
        {
            ((PRT_SitPodrViewModel)this.DataContext).isReadonly = false;
            ((PRT_SitPodrViewModel)this.DataContext).PrikaziBarvoKoloneDet = true;
        }


        /// <summary>
        /// Recalculation runs through the parent document view model. The reload afterwards
        /// replaces the grid source so the recalculated values appear.
        /// </summary>
        private void btnPreracun_ItemClick(object sender, ItemClickEventArgs e)
        {
            ((PRT_SitPodrViewModel)this.DataContext).PreracunSituacije();
            ((PRT_SitPodrViewModel)this.DataContext).OsveziPodatke();
        }

        private void btnExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Export is skipped when the grid shows no rows, so no save dialog opens for an empty
            // list.
            if (this.grdPodrazitve.VisibleRowCount > 0)
                ((PRT_SitPodrViewModel)this.DataContext).IzvoziDokumentXLS(this.tvPodrazitve);
        }
        private void btnVpis_ItemClick(object sender, ItemClickEventArgs e)
        {
            ((PRT_SitPodrViewModel)this.DataContext).VpisPodrazitevZaNazaj();
        }
        #endregion
    }
}
