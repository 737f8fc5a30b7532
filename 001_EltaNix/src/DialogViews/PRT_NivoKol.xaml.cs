/*
 * Code-behind for a dialog that edits quantity rows, each holding a formula, and pushes their
 * summed result into the focused row of a host grid. The property setters copy each value into the
 * PRT_NivoKolViewModel held in DataContext, so DataContext must already be that view model before
 * any of them is assigned. Editing a formula evaluates it through the view model's IzvediFormulo
 * and re-evaluates the other rows whose formula mentions the edited row's Sif; every cell change
 * then saves through ShraniPodatke. Prenesi sums Calc_Result and writes the total into the column
 * named by GridColumnName of grdNivoDet2 in one of the two host views, chosen by IDS_NivoKolVrs.
 * Deleting a row is refused while another formula still references its Sif.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows;
using System.Windows.Documents;

using EltaNix.Views;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using EltaNix.Properties;

namespace EltaNix.DialogViews
{
    /// <summary>
    /// Interaction logic for PRT_NivoKol.xaml
    /// </summary>
    public partial class PRT_NivoKol
    {
        /// <summary>
        /// Records exceptions that escape Prenesi in the two transfer handlers.
        /// </summary>
        private static readonly NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();

        private int _idNivo;
        /// <summary>
        /// Setting this also sets id_IDNivo on the view model; if DataContext is not a
        /// PRT_NivoKolViewModel, the as-cast yields null and the assignment throws
        /// NullReferenceException, as in the other mirrored setters below.
        /// </summary>
        public int idNivo
        {
            get => _idNivo;
            set
            {
                _idNivo = value;

                (DataContext as PRT_NivoKolViewModel).id_IDNivo = value;
            }
        }

        private bool _isReadonlyForma;
        public virtual bool isReadonlyForma
        {
            get => _isReadonlyForma;
            set
            {
                _isReadonlyForma = value;

                (DataContext as PRT_NivoKolViewModel).isReadonlyForma = value;
            }
        }

        private string _GridColumnName;
        /// <summary>
        /// Not mirrored to the view model; Prenesi reads the backing field as the target column
        /// name in the host grid, so set it before a transfer.
        /// </summary>
        public virtual string GridColumnName
        {
            get => _GridColumnName;
            set => _GridColumnName = value;
        }

        private int? _IDS_NivoKolVrs;
        /// <summary>
        /// The view model's copy of this value selects the host: 0 routes Prenesi and row deletion
        /// to PopisiView, and any other value, including null, routes them to
        /// SituacijeDokumentView.
        /// </summary>
        public int? IDS_NivoKolVrs
        {
            get => _IDS_NivoKolVrs;
            set
            {
                _IDS_NivoKolVrs = value;

                (DataContext as PRT_NivoKolViewModel).IDS_NivoKolVrs = value;
            }
        }

        private int? _StDecKol_parent;
        public int? StDecKol_parent
        {
            get => _StDecKol_parent;
            set
            {
                _StDecKol_parent = value;

                (DataContext as PRT_NivoKolViewModel).StDecKol_parent = value;
            }
        }

        private int _id_iddok_parent;
        public virtual int id_iddok_parent
        {
            get => _id_iddok_parent;
            set
            {
                _id_iddok_parent = value;

                (DataContext as PRT_NivoKolViewModel).id_iddok_parent = value;
            }
        }

        private int? _Obdo;
        public virtual int? Obdo
        {
            get => _Obdo;
            set
            {
                _Obdo = value;

                (DataContext as PRT_NivoKolViewModel).Obdo = value;
            }
        }

        List<string> _ObdoList;
        /// <summary>
        /// The getter returns the raw list, while the view model receives a new
        /// ObservableCollection of lStringKol items built from it.
        /// </summary>
        public virtual List<string> ObdoList
        {
            get => _ObdoList;
            set
            {
                _ObdoList = value;

                System.Collections.ObjectModel.ObservableCollection<lStringKol> oc = new System.Collections.ObjectModel.ObservableCollection<lStringKol>();
                // Each string becomes one item with Naziv set, in list order and with duplicates
                // kept; assigning null throws here because foreach dereferences the list.
                foreach (string naziv in _ObdoList)
                {
                    lStringKol item = new lStringKol();
                    item.Naziv = naziv;
                    oc.Add(item);
                }

                (DataContext as PRT_NivoKolViewModel).lObdo = oc;
            }
        }

        private EltaNix.Views.PopisiView _popisiView;
        private EltaNix.Views.SituacijeDokumentView _situacijaView;
        /// <summary>
        /// Both host views are stored, but each operation uses only the one selected by
        /// IDS_NivoKolVrs.
        /// </summary>
        public PRT_NivoKol(EltaNix.Views.PopisiView popisiView, EltaNix.Views.SituacijeDokumentView situacijaView, bool PrikaziObdo)
        {
            InitializeComponent();

            _popisiView = popisiView;
            _situacijaView = situacijaView;

            // Both branches keep the two columns at 300 in total: 60 for BLB_Obdo plus 240 for
            // Calc_Formula when shown, or 0 plus 300 when hidden.
            if (PrikaziObdo)
            {
                grdKolicine.Columns["BLB_Obdo"].Visible = true;
                grdKolicine.Columns["BLB_Obdo"].Width = 60;
                grdKolicine.Columns["Calc_Formula"].Width = 240;
            }
            else
            {
                grdKolicine.Columns["BLB_Obdo"].Visible = false;
                grdKolicine.Columns["BLB_Obdo"].Width = 0;
                grdKolicine.Columns["Calc_Formula"].Width = 300;
            }
        }

        private void btnOdkleni_ItemClick(object sender, ItemClickEventArgs e)
        {

        }

        private void btnLock_ItemClick(object sender, ItemClickEventArgs e)
        {

        }

        private void btnRefresh_ItemClick(object sender, ItemClickEventArgs e)
        {

        }

        /// <summary>
        /// The view model appends the new row to ocPRT_NivoKol, which backs grdKolicine.
        /// </summary>
        private void btnDodaj_ItemClick(object sender, ItemClickEventArgs e)
        {
            (DataContext as PRT_NivoKolViewModel).DodajVrstico();
        }

        private void btnOdstrani_ItemClick(object sender, ItemClickEventArgs e)
        {

            try
            {
                if (grdKolicine.GetFocusedRow() != null)
                {
                    EltaNix.PRT_NivoKol prtNivoKol = (EltaNix.PRT_NivoKol)grdKolicine.GetFocusedRow();

                    // Pairs every row's Sif with its formula, to find which formulas refer to the
                    // row being deleted.
                    var formulaDict = (DataContext as EltaNix.PRT_NivoKolViewModel).ocPRT_NivoKol.Select(p => new KeyValuePair<string, string>(p.Sif, p.Calc_Formula)).ToList();
                    List<string> found = new List<string>();
                    foreach (KeyValuePair<string, string> pair in formulaDict)
                    {
                        // The match is a plain substring test: deleting Sif "A1" is blocked by
                        // "A1*2" and also by "A12+3", and a row whose own formula contains its Sif
                        // blocks itself.
                        if (!string.IsNullOrEmpty(pair.Value) && pair.Value.Contains(prtNivoKol.Sif))
                        {
                            found.Add(pair.Key);
                        }
                    }

                    if (found.Count > 0)
                    {
                        // The catch below shows this formatted resource message, listing the
                        // blocking Sif values joined with ", ", and no row is removed.
                        throw new Exception(string.Format(Properties.Resources.PRT_NivoKol_BrisanjeNiDovljeno.ToString(), string.Join(", ", found)));
                    }

                    (DataContext as EltaNix.PRT_NivoKolViewModel).PobrisiVrstico((EltaNix.PRT_NivoKol)grdKolicine.GetFocusedRow());

                    // After the last row is removed, the icon in the host grid's focused row is
                    // cleared, matching what Prenesi does for an empty list.
                    if ((DataContext as PRT_NivoKolViewModel).ocPRT_NivoKol.Count == 0)
                    {
                        if ((DataContext as PRT_NivoKolViewModel).IDS_NivoKolVrs == 0)
                        {
                            TableView view = _popisiView.vgrdNivoDet2;
                            {
                                int rowHandle = view.FocusedRowHandle;
                                // A negative handle means no data row is focused, so the host grid
                                // is left unchanged.
                                if (rowHandle >= 0)
                                {
                                    _popisiView.grdNivoDet2.SetCellValue(rowHandle, _popisiView.grdNivoDet2.Columns["NivoInfoKolonaIkona"], "");
                                    _popisiView.grdNivoDet2.RefreshRow(rowHandle);
                                }
                            }
                        }
                        else
                        {
                            TableView view = _situacijaView.vgrdNivoDet2;
                            {
                                int rowHandle = view.FocusedRowHandle;
                                if (rowHandle >= 0)
                                {
                                    _situacijaView.grdNivoDet2.SetCellValue(rowHandle, _situacijaView.grdNivoDet2.Columns["NivoInfoKolonaIkona"], "");
                                    _situacijaView.grdNivoDet2.RefreshRow(rowHandle);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnPrenesi_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Prenesi catches and shows its own errors inside its try block, so this log sees
                // only failures raised by the summation that runs before that block.
                Prenesi();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "btnPrenesi_ItemClick");
            }
        }

        private void btnPrenesiZapri_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                Prenesi();

                // Close runs whenever Prenesi returns normally, including after it showed an error
                // or reported that no row was selected.
                Close();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "btnPrenesiZapri_ItemClick");
            }
        }

        private void btnZapri_ItemClick(object sender, ItemClickEventArgs e)
        {
            Close();
        }

        private void ThemedWindow_Activated(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Totals all rows and writes the total into the host's focused row, then shows the icon if
        /// rows exist or clears it if none do; rows with results 2.5 and 3 write 5.5, and an empty
        /// list writes 0.
        /// </summary>
        private void Prenesi()
        {
            var rezultat = (DataContext as PRT_NivoKolViewModel).ocPRT_NivoKol.Sum(r => r.Calc_Result);

            try
            {
                if ((DataContext as PRT_NivoKolViewModel).IDS_NivoKolVrs == 0)
                {
                    TableView view = _popisiView.vgrdNivoDet2;
                    {
                        int rowHandle = view.FocusedRowHandle;
                        if (rowHandle >= 0)
                        {
                            _popisiView.grdNivoDet2.SetCellValue(rowHandle, _popisiView.grdNivoDet2.Columns[_GridColumnName], rezultat);

                            if ((DataContext as PRT_NivoKolViewModel).ocPRT_NivoKol.Count > 0) // če je en vnos na prostem nivoju prikaži ikono.
                            {
                                _popisiView.grdNivoDet2.SetCellValue(rowHandle, _popisiView.grdNivoDet2.Columns["NivoInfoKolonaIkona"], "/EltaNix;component/Image/Predizmere_4_24x24-32.png");
                            }
                            else
                            {
                                _popisiView.grdNivoDet2.SetCellValue(rowHandle, _popisiView.grdNivoDet2.Columns["NivoInfoKolonaIkona"], "");
                            }

                            _popisiView.grdNivoDet2.RefreshRow(rowHandle);
                        }
                        else
                        {
                            // Without a focused host row nothing is written and the dialog stays
                            // as it is.
                            MessageBox.Show(Properties.Resources.PRT_NivoKol_NoRowSelected.ToString());
                        }
                    }
                }
                else
                {
                    TableView view = _situacijaView.vgrdNivoDet2;
                    {
                        int rowHandle = view.FocusedRowHandle;
                        if (rowHandle >= 0)
                        {
                            _situacijaView.grdNivoDet2.SetCellValue(rowHandle, _situacijaView.grdNivoDet2.Columns[_GridColumnName], rezultat);

                            if ((DataContext as PRT_NivoKolViewModel).ocPRT_NivoKol.Count > 0) // če je en vnos na prostem nivoju prikaži ikono.
                            {
                                _situacijaView.grdNivoDet2.SetCellValue(rowHandle, _situacijaView.grdNivoDet2.Columns["NivoInfoKolonaIkona"], "/EltaNix;component/Image/Predizmere_4_24x24-32.png");
                            }
                            else
                            {
                                _situacijaView.grdNivoDet2.SetCellValue(rowHandle, _situacijaView.grdNivoDet2.Columns["NivoInfoKolonaIkona"], "");
                            }

                            _situacijaView.grdNivoDet2.RefreshRow(rowHandle);
                        }
                        else
                        {
                            MessageBox.Show(Properties.Resources.PRT_NivoKol_NoRowSelected.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }


        }

        /// <summary>
        /// Only the Calc_Formula column is checked here; an empty value skips evaluation, so the
        /// row keeps its previous Calc_Result.
        /// </summary>
        private void tvKolicine_ValidateCell(object sender, GridCellValidationEventArgs e)
        {
            if (e.Column.FieldName == "Calc_Formula")
            {
                EltaNix.PRT_NivoKol b = e.Row as EltaNix.PRT_NivoKol;
                if (!string.IsNullOrEmpty(e.Value?.ToString()) && b != null)
                {
                    string formula = e.Value.ToString();
                    try
                    {

                        // The formula is evaluated with the row's own StDecKol setting before the
                        // grid commits the edited value.
                        b.Calc_Result = (DataContext as PRT_NivoKolViewModel).IzvediFormulo(formula, b.StDecKol);

                        // Only rows whose formula text contains the edited Sif are recalculated,
                        // one level deep; rows that depend on those rows are not revisited in this
                        // loop.
                        foreach (var row in (DataContext as PRT_NivoKolViewModel).ocPRT_NivoKol)
                        {
                            if (!string.IsNullOrEmpty(row.Calc_Formula) && !row.Sif.Equals(b.Sif) && row.Calc_Formula.Contains(b.Sif))
                            {
                                row.Calc_Result = (DataContext as PRT_NivoKolViewModel).IzvediFormulo(row.Calc_Formula, row.StDecKol);
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // A failed evaluation marks the cell invalid and shows the exception text
                        // as the grid's error.
                        e.IsValid = false;
                        e.ErrorContent = ex.Message;
                    }



                }

            }
        }

        private void tvKolicine_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {

            // Changing StDecKol re-evaluates the row's existing formula so its result follows the
            // new setting; an empty formula is still passed to IzvediFormulo.
            if (e.Column.FieldName == "StDecKol")
            {
                try
                {
                    EltaNix.PRT_NivoKol b = e.Row as EltaNix.PRT_NivoKol;
                    if (b != null)
                    {
                        b.Calc_Result = (DataContext as PRT_NivoKolViewModel).IzvediFormulo(b.Calc_Formula, b.StDecKol);
                    }
                }
                catch (Exception ex)
                {

                    MessageBox.Show(ex.Message);
                }

            }
            (DataContext as PRT_NivoKolViewModel).ShraniPodatke();
        }
    }
}
