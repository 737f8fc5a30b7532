/*
 * Event handlers for the PopisiView user control, all working on the PopisiViewModel held in
 * DataContext. Two combo handlers copy a user's choice into the focused row of grdNivoDet2 only
 * when the view is idle and the detail is editable, and otherwise restore the previous value. The
 * nGridNivoOdkleni toggle switches that read-only state on the view model, the property grids and
 * an open PRT_NivoKol window. Other handlers drive the list-of-positions panel (local or web
 * source, search, filling grdSeznamPostavk), the linked-positions grid grdPovPost (drag and drop
 * inserts PRT_NivoPov rows through SQLite, a button deletes them), row height, localised
 * property-grid headers and the default Zap sort. The handlers share the flags LoadingPodatkov,
 * MenjavaKolon, ToggleSwitchAkcija and _NalozimPostavkePriZagonu, and the drag list
 * NivojiDragDrop.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SQLite;
using static EltaNix.DataAccess;
using Microsoft.Win32;
using DevExpress.XtraGrid.Columns;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid.HitInfo;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraPrinting;
using DevExpress.XtraRichEdit;
using DevExpress.Office.Utils;
using GemBox.Spreadsheet;
using DevExpress.Xpf.RichEdit;
using Newtonsoft.Json;
using System.Windows.Threading;
using System.Timers;
using DevExpress.Xpf.Editors;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Docking.Base;
using System.Windows.Controls.Primitives;
using DevExpress.Xpf.Editors.Popups;
using EltaNix.DialogViews;
using System.Data;
using NLog;
using DevExpress.XtraReports.UI;
using DevExpress.Xpf.PropertyGrid;

namespace EltaNix.Views
{
    /// <summary>
    /// Interaction logic for PopisiView.xaml
    /// </summary>
    public partial class PopisiView : UserControl
    {
        private void comboMerEn_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Value changes raised while data is loading or columns are being switched come from
            // code, not the user, so they are not written back to the grid.
            if (LoadingPodatkov || MenjavaKolon)
                return;
            // The row check further down reads SelectedPrtNivoDet[0], so an empty selection ends
            // the handler here.
            if (((PopisiViewModel)this.DataContext).SelectedPrtNivoDet.Count == 0)
            {
                return;
            }
            ComboBoxEdit PB = sender as ComboBoxEdit;
            // Bound or programmatic updates arrive while the combo has no keyboard focus; only
            // changes made while the user is in the control go on.
            if (!PB.IsKeyboardFocusWithin)
                return;
            string OldValue;
            bool editKolona = false;
            bool? EmNivoOdkleni = false;
            // PreberiTxtLastnosti is looked up by the control's name and returns a dynamic object
            // whose OldValue and editKolona members are resolved at run time.
            dynamic returnValues = PreberiTxtLastnosti(((FrameworkElement)sender).Name);
            OldValue = returnValues.OldValue;
            editKolona = returnValues.editKolona;
            EmNivoOdkleni = nGridNivoOdkleni.IsChecked;
            // A checked nGridNivoOdkleni means the detail is locked: the change is marked handled
            // and the combo is put back to OldValue.
            if (EmNivoOdkleni == true)
            {
                e.Handled = true;
                PB.EditValue = OldValue;
                return;
            }
            // A column the lookup reports as not editable is reverted the same way.
            if (editKolona == false)
            {
                e.Handled = true;
                PB.EditValue = OldValue;
                return;
            }
            // Ids are compared as strings. If the grid's selected row is not the first selected
            // detail, the combo is showing another row's value, so the change is dropped without
            // reverting the combo.
            if ((((Prt_Nivo)(grdNivoDet2.SelectedItem))._id).ToString() != ((PopisiViewModel)this.DataContext).SelectedPrtNivoDet[0]._id.ToString())
            {
                e.Handled = true;
                return;
            }
            if (sender == null || !(sender is ComboBoxEdit))
                return;
            else
            {
                // Only combos whose name contains "comboMerEnot" write to the IDS_MerEnot_SourceID
                // column.
                if (((FrameworkElement)sender).Name.Contains("comboMerEnot"))
                {
                    // ToggleSwitchAkcija is true while the toggle handlers re-initialise the
                    // property grids, so values pushed during that refresh are not written to the
                    // grid.
                    if (!ToggleSwitchAkcija)
                    {
                        // Null is normalised to "" on both sides. A new null with an OldValue of
                        // null counts as equal and writes nothing; a new 5 against an OldValue of
                        // "3" gives "5" != "3" and sets the cell.
                        string validateValueStart = e.NewValue == null ? "" : e.NewValue.ToString();
                        if (validateValueStart != (OldValue == null ? "" : OldValue))
                            grdNivoDet2.SetFocusedRowCellValue(grdNivoDet2.Columns["IDS_MerEnot_SourceID"], e.NewValue);
                    }
                }
            }


        }

        /// <summary>
        /// Follows the same guard sequence as comboMerEn_EditValueChanged, but here the value is an
        /// integer key kept as a string in OldValue, so reverting converts it back to int.
        /// </summary>
        private void comboNivoPostTip_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (LoadingPodatkov || MenjavaKolon)
                return;
            if (((PopisiViewModel)this.DataContext).SelectedPrtNivoDet.Count == 0)
            {
                return;
            }
            ComboBoxEdit PB = sender as ComboBoxEdit;
            if (!PB.IsKeyboardFocusWithin)
                return;
            var OldValue = "";
            bool editKolona = false;
            bool? EmNivoOdkleni = false;


            dynamic returnValues = PreberiTxtLastnosti(((FrameworkElement)sender).Name);
            OldValue = returnValues.OldValue;
            editKolona = returnValues.editKolona;
            EmNivoOdkleni = nGridNivoOdkleni.IsChecked;
            if (EmNivoOdkleni == true)
            {
                e.Handled = true;
                // OldValue "7" restores 7 and "" restores null; Convert.ToInt32 throws
                // FormatException for a string that is not a number.
                PB.EditValue = !string.IsNullOrEmpty(OldValue) ? Convert.ToInt32(OldValue) : (int?)null;
                return;
            }
            if (editKolona == false)
            {
                e.Handled = true;
                PB.EditValue = !string.IsNullOrEmpty(OldValue) ? Convert.ToInt32(OldValue) : (int?)null;
                return;
            }
            // The _id cell is read from the grid here instead of from SelectedItem. If no row is
            // focused the value is null and the edit is skipped.
            if ((grdNivoDet2.GetFocusedRowCellValue("_id"))?.ToString() != ((PopisiViewModel)this.DataContext).SelectedPrtNivoDet[0]._id.ToString())
            {
                e.Handled = true;
                return;
            }
            if (sender == null || !(sender is ComboBoxEdit))
                return;
            else
            {
                // Only combos whose name contains "comboNivoPostTip" write to the IDS_NivoPostTip
                // column, after the same null-to-empty comparison as above.
                if (((FrameworkElement)sender).Name.Contains("comboNivoPostTip"))
                {
                    if (!ToggleSwitchAkcija)
                    {
                        string validateValueStart = e.NewValue == null ? "" : e.NewValue.ToString();
                        if (validateValueStart != (OldValue == null ? "" : OldValue))
                            grdNivoDet2.SetFocusedRowCellValue(grdNivoDet2.Columns["IDS_NivoPostTip"], e.NewValue);
                    }
                }
            }
        }

        /// <summary>
        /// Checking the switch locks the detail: the view model becomes read-only and the column
        /// colouring is turned off before the grids are refreshed.
        /// </summary>
        private void nGridNivoOdkleni_Checked(object sender, RoutedEventArgs e)
        {
            ((PopisiViewModel)this.DataContext).isNivoDetReadonly = true;
            ((PopisiViewModel)this.DataContext).PrikaziBarvoKoloneDet = false;

            // The BeginInit/EndInit pair re-initialises a loaded property grid. ToggleSwitchAkcija
            // brackets each pair so the combo handlers ignore the value changes it raises.
            if (NivoDetTip2 != null && NivoDetTip2.IsLoaded)
            {
                ToggleSwitchAkcija = true;
                NivoDetTip2.BeginInit();
                NivoDetTip2.EndInit();
                ToggleSwitchAkcija = false;
            }
            if (NivoDetTip1 != null && NivoDetTip1.IsLoaded)
            {
                ToggleSwitchAkcija = true;
                NivoDetTip1.BeginInit();
                NivoDetTip1.EndInit();
                ToggleSwitchAkcija = false;
            }

            // The command refresh depends on a selected detail row, so it is skipped when nothing
            // is selected.
            if (((PopisiViewModel)this.DataContext).SelectedPrtNivoDet.Count > 0)
                RefreshKomandPoSpremembiGrdNivoDet2();

            // Only the first open PRT_NivoKol window, if there is one, takes over the read-only
            // state.
            DialogViews.PRT_NivoKol filteredWindows = Application.Current.Windows.OfType<DialogViews.PRT_NivoKol>().FirstOrDefault();
            if (filteredWindows != null)
                filteredWindows.isReadonlyForma = true;
        }

        /// <summary>
        /// Unchecking re-initialises the grids, but editing is turned back on only when the first
        /// selected row has NivoTreeAdmPodEdit; otherwise isNivoDetReadonly and the column
        /// colouring are left unchanged.
        /// </summary>
        private void nGridNivoOdkleni_Unchecked(object sender, RoutedEventArgs e)
        {
            if (NivoDetTip2 != null && NivoDetTip2.IsLoaded)
            {
                ToggleSwitchAkcija = true;
                NivoDetTip2.BeginInit();
                NivoDetTip2.EndInit();
                ToggleSwitchAkcija = false;
            }
            if (NivoDetTip1 != null && NivoDetTip1.IsLoaded)
            {
                ToggleSwitchAkcija = true;
                NivoDetTip1.BeginInit();
                NivoDetTip1.EndInit();
                ToggleSwitchAkcija = false;
            }

            if (((PopisiViewModel)this.DataContext).SelectedPrtNivoDet.Count > 0)
            {
                if (((PopisiViewModel)this.DataContext).SelectedPrtNivoDet[0].NivoTreeAdmPodEdit)
                {
                    ((PopisiViewModel)this.DataContext).isNivoDetReadonly = false;
                    ((PopisiViewModel)this.DataContext).PrikaziBarvoKoloneDet = true;
                }

                RefreshKomandPoSpremembiGrdNivoDet2();
            }

            // The dialog is unlocked whether or not NivoTreeAdmPodEdit allowed editing in the main
            // view.
            DialogViews.PRT_NivoKol filteredWindows = Application.Current.Windows.OfType<DialogViews.PRT_NivoKol>().FirstOrDefault();
            if (filteredWindows != null)
                filteredWindows.isReadonlyForma = false;
        }

        /// <summary>
        /// Hidden, not Collapsed, so the panel keeps its layout space when the bar item is
        /// unchecked.
        /// </summary>
        private void lpProjektiVisible_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            BarCheckItem checkItem = sender as BarCheckItem;
            bool? CheckedItem = checkItem.IsChecked;
            if (CheckedItem == true)
            {
                lpProjekti.Visibility = Visibility.Visible;
                return;
            }
            lpProjekti.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Index 0 selects the local source and every other index selects web. The web combo is
        /// enabled only for web, and the Lokalno and Web items are kept mutually exclusive.
        /// </summary>
        private void sezPostavkIzvor_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            ListBoxEdit listBoxEdit = sender as ListBoxEdit;
            switch ((int)listBoxEdit.SelectedIndex)
            {
                case 0:
                    comboWeb.IsEnabled = false;
                    ((PopisiViewModel)this.DataContext).SeznamPostavkTip = "Lokalno";
                    Lokalno.IsSelected = true;
                    Web.IsSelected = false;
                    return;

                default:
                    comboWeb.IsEnabled = true;
                    ((PopisiViewModel)this.DataContext).SeznamPostavkTip = "Web";
                    Lokalno.IsSelected = false;
                    Web.IsSelected = true;
                    return;

            }
        }

        /// <summary>
        /// A selected web entry is stored in the view model, and its id and code go to App fields.
        /// Clearing the selection leaves the earlier values in place.
        /// </summary>
        private void comboWeb_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            ComboBoxEdit PB = sender as ComboBoxEdit;
            if (((LookUpEditBase)PB).SelectedItem != null)
            {
                ((PopisiViewModel)this.DataContext).SeznamPostavkIzbraniWeb = ((PRTWPF_Web)((LookUpEditBase)PB).SelectedItem)._id;
                (((object)Application.Current) as App).pWebApiID = ((PRTWPF_Web)((LookUpEditBase)PB).SelectedItem)._id;
                (((object)Application.Current) as App).pWebApiCode = ((PRTWPF_Web)((LookUpEditBase)PB).SelectedItem).Code;
            }
        }

        /// <summary>
        /// On the first load with no document chosen, the list defaults to SelectedItemsDok, its
        /// label is built as "id - Opis" (for example "12 - Opis text") and the grid is filled with
        /// a reload.
        /// </summary>
        private void comboWeb_Loaded(object sender, RoutedEventArgs e)
        {
            ComboBoxEdit PB = sender as ComboBoxEdit;
            if (((PopisiViewModel)this.DataContext).SeznamPostavkIdDok == null)
            {
                ((PopisiViewModel)this.DataContext).SeznamPostavkIdDok = ((PopisiViewModel)this.DataContext).SelectedItemsDok._id;
                ((PopisiViewModel)this.DataContext).SeznamPostavkDokName = string.Format("{0} - {1}", ((PopisiViewModel)this.DataContext).SelectedItemsDok._id, ((PopisiViewModel)this.DataContext).SelectedItemsDok.Opis);
                SeznamNapolniGrid(true);
            }

            // ItemsSource is set only once. The default web entry is applied only while nothing is
            // selected, so a choice the user made survives later loads; a default missing from
            // lWeb selects null.
            if (PB.ItemsSource == null)
                PB.ItemsSource = ((PopisiViewModel)this.DataContext).lWeb;
            PRTWPF_Web DefaultItem = DataAccess.PreberiWebIsDefault();
            if (DefaultItem != null && PB.SelectedIndex == -1)
            {
                PB.SelectedItem = ((PopisiViewModel)this.DataContext).lWeb.Where(x => x._id == DefaultItem._id).FirstOrDefault();
            }
        }


        /// <summary>
        /// The id is taken before the search runs, so the grid is refilled (without reloading) only
        /// when the search changed SeznamPostavkIdDok. Two null ids count as equal.
        /// </summary>
        private void btnSeznamPostavkIsci_Click(object sender, RoutedEventArgs e)
        {
            int? _id = ((PopisiViewModel)this.DataContext).SeznamPostavkIdDok;
            ((PopisiViewModel)this.DataContext).SeznamPostavkIsci();
            if (_id != ((PopisiViewModel)this.DataContext).SeznamPostavkIdDok)
            {
                SeznamNapolniGrid(false);
            }

        }
        /// <summary>
        /// OsveziSeznam true reloads the list in the view model before rebinding. Failures are only
        /// written to the log, and the user sees no message.
        /// </summary>
        private void SeznamNapolniGrid(bool OsveziSeznam)
        {
            try
            {
                if (OsveziSeznam)
                    ((PopisiViewModel)this.DataContext).OsveziSeznam();
                grdSeznamPostavk.ItemsSource = ((PopisiViewModel)this.DataContext).SeznamPostavkNivo;
                grdSeznamPostavk.RefreshData();
            }
            catch (Exception ex)
            {
                
                nlog.Error(ex.Message);
            }

        }

        private void btnSeznamPostavkNapolniGrid_Click(object sender, RoutedEventArgs e)
        {
            SeznamNapolniGrid(true);
        }

        /// <summary>
        /// Runs its body only while _NalozimPostavkePriZagonu is set, and clears that flag at the
        /// end. The first such pass only arms _NaloziPostavke and leaves the grid empty; a later
        /// pass, after the flag is set again, binds SeznamPostavkNivo if it has rows.
        /// </summary>
        private void lpProjekti_Loaded(object sender, RoutedEventArgs e)
        {
            if (_NalozimPostavkePriZagonu)
            {
                grdSeznamPostavk.ItemsSource = null;
                if (!_NaloziPostavke)
                {
                    _NaloziPostavke = true;
                }
                else
                {
                    if (((PopisiViewModel)this.DataContext).SeznamPostavkNivo != null && ((PopisiViewModel)this.DataContext).SeznamPostavkNivo.Count > 0)
                        grdSeznamPostavk.ItemsSource = ((PopisiViewModel)this.DataContext).SeznamPostavkNivo;
                }
                grdSeznamPostavk.RefreshData();
                _NalozimPostavkePriZagonu = false;
            }
        }

        private void treeSeznamPostavk_CompleteRecordDragDrop(object sender, CompleteRecordDragDropEventArgs e)
        {
            // Marking the drop handled stops the tree from applying its own move of the dragged
            // records.
            e.Handled = true;
        }

        /// <summary>
        /// A focused row with a non-empty SifraWebApi opens the edit wizard through
        /// DodajUrediPRTNivoW("Uredi", 2) only when the detail is not locked. Every other path only
        /// sets AvtOdpriWizard. Any exception is logged and shown to the user.
        /// </summary>
        private void btnUrediWizard_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                Prt_Nivo rowItem = grdNivoDet2.GetFocusedRow() as Prt_Nivo;
                if (rowItem.SifraWebApi != null && rowItem.SifraWebApi != "")
                {
                    if (nGridNivoOdkleni.IsChecked.Value == false)
                    {
                        ((PopisiViewModel)this.DataContext).AvtOdpriWizard = true;
                        ((PopisiViewModel)this.DataContext).DodajUrediPRTNivoW("Uredi", 2);
                    }
                    else
                    {
                        ((PopisiViewModel)this.DataContext).AvtOdpriWizard = true;
                    }
                }
                else
                {
                    ((PopisiViewModel)this.DataContext).AvtOdpriWizard = true;
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, ex.Message);
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// The document is recalculated first, then the tree and only the detail grids that are
        /// visible are refreshed, so hidden grids keep their old display until shown.
        /// </summary>
        private void NavBarItem_Click(object sender, EventArgs e)
        {
            ((PopisiViewModel)this.DataContext).PreracunajDokument();
            grdTreeView.RefreshData();
            if (grdNivoDet2.Visibility == Visibility.Visible)
                grdNivoDet2.RefreshData();
            if (grdNivoDet1.Visibility == Visibility.Visible)
                grdNivoDet1.RefreshData();
        }

        private void lpPovPostavke_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Sets the isPovChecked flag. This handler only ever hides the panel; when the selected
        /// row matches PovIDNivo the panel's visibility is left as it is.
        /// </summary>
        private void tsPovezanePostavke_Checked(object sender, RoutedEventArgs e)
        {
            ((PopisiViewModel)this.DataContext).isPovChecked = true;
            // The linked-positions panel is hidden when no detail row is selected, or when the
            // selected row is not the position the links were loaded for (PovIDNivo).
            if (((PopisiViewModel)this.DataContext).SelectedPrtNivoDet.Count == 0)
            {
                this.lpPovPostavke.Visibility = Visibility.Hidden;
                return;
            }
            else if (((PopisiViewModel)this.DataContext).SelectedPrtNivoDet[0].IDNivo != ((PopisiViewModel)this.DataContext).PovIDNivo)
            {
                this.lpPovPostavke.Visibility = Visibility.Hidden;
                return;
            }
        }

        /// <summary>
        /// Clears the flag only; the panel's visibility is not changed here.
        /// </summary>
        private void tsPovezanePostavke_Unchecked(object sender, RoutedEventArgs e)
        {
            ((PopisiViewModel)this.DataContext).isPovChecked = false;
        }

        /// <summary>
        /// The link record is found by matching PRT_NivoPov._id to the _id of the current
        /// grdPovPost row. The grid is reloaded for the current document and PovIDNivo only after a
        /// delete, and the connection is closed in finally on every path.
        /// </summary>
        private void btnBrisiPov_ItemClick(object sender, ItemClickEventArgs e)
        {
            SQLiteConnection conn = mFunctions.SQLConnection();

            try
            {
                Prt_Nivo row = (Prt_Nivo)grdPovPost.CurrentItem;
                if (row != null)
                {
                    PRT_NivoPov item = conn.Table<PRT_NivoPov>().Where(o => o._id == row._id).FirstOrDefault();
                    if (item != null)
                    {
                        conn.Delete(item);
                        ((PopisiViewModel)this.DataContext).PovezanePostavkeOsveziGrid(((PopisiViewModel)this.DataContext).SelectedItemsDok._id, ((PopisiViewModel)this.DataContext).PovIDNivo);
                    }
                }

            }
            catch (Exception ex)
            {
                nlog.Error(ex, "btnBrisiPov_ItemClick");
                MessageBox.Show(ex.Message);
            }
            finally
            {
                conn.Close();
            }
         }

        private void tvgrdPovPost_StartRecordDrag(object sender, StartRecordDragEventArgs e)
        {
            // Rows in the linked-positions grid can never be dragged out of it.
            e.AllowDrag = false;
            e.Handled = true;
        }

        /// <summary>
        /// Only drags from grdNivoDet1 or grdNivoDet2 can be dropped, as Copy. Drags from
        /// treeSeznamPostavk, from treeListViewPrtNivo and from inside this grid get
        /// DragDropEffects.None. The source is read from the first NivojiDragDrop entry.
        /// </summary>
        private void tvgrdPovPost_DragRecordOver(object sender, DragRecordOverEventArgs e)
        {
            var view = sender as DevExpress.Xpf.Grid.TableView;
            if (e.IsFromOutside && NivojiDragDrop[0].Sender == "treeSeznamPostavk")
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }
            if (e.IsFromOutside && NivojiDragDrop[0].Sender == "treeListViewPrtNivo")
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }
            if (e.IsFromOutside && (NivojiDragDrop[0].Sender == "grdNivoDet1" || NivojiDragDrop[0].Sender == "grdNivoDet2"))
            {
                // One dragged row that is already linked rejects the whole drop. For example,
                // dragging rows A and B when B's IDNivo is already in ocPovezanePostavke gives
                // None. Dragged ids not found in PrtNivoDet are skipped.
                Boolean findItem = false;
                foreach (var item in NivojiDragDrop)
                {
                    var SelectedItem = ((PopisiViewModel)this.DataContext).PrtNivoDet.Where(o => o._id == item._id).FirstOrDefault();
                    if (SelectedItem != null)
                    {
                        var FoundItem = ((PopisiViewModel)this.DataContext).ocPovezanePostavke.Where(i => i.IDNivo == SelectedItem.IDNivo).FirstOrDefault();
                        if (FoundItem != null)
                        {
                            findItem = true;
                            break;
                        }
                    }
                }
                if (findItem)
                {
                    e.Effects = DragDropEffects.None;
                    e.Handled = true;
                    return;
                }
                e.Effects = DragDropEffects.Copy;
                e.Handled = true;

            }
            else
            {

                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }

        }

        private void tvgrdPovPost_DropRecord(object sender, DropRecordEventArgs e)
        {
            var view = sender as DevExpress.Xpf.Grid.TableView;
            // Records this grid as the drop target before any insert is attempted.
            PrejemnikDragDrop = "grdPovPost";
            SQLiteConnection conn = mFunctions.SQLConnection();
            try
            {
                object data = e.Data.GetData(typeof(RecordDragDropData));
                // Each dropped Prt_Nivo becomes one PRT_NivoPov linking from PovIDNivo (IZ) to the
                // row's IDNivo (NA), with the current link type and document. The inserts are
                // separate, so if one fails the earlier ones stay stored. The grid is not reloaded
                // here.
                foreach (Prt_Nivo item in (Object[])((RecordDragDropData)data).Records)
                {
                    PRT_NivoPov NivoPov = new PRT_NivoPov();
                    NivoPov.IDNivo_NA = item.IDNivo;
                    NivoPov.IDNivo_IZ = ((PopisiViewModel)this.DataContext).PovIDNivo;
                    NivoPov.IDS_NivoPovTip = ((PopisiViewModel)this.DataContext).PovIDS_NivoPovTip;
                    NivoPov._id_IDDok_parent = ((PopisiViewModel)this.DataContext).SelectedItemsDok._id;
                    conn.Insert(NivoPov);
                }


            }
            catch (Exception ex)
            {
                nlog.Error(ex, "tvgrdPovPost_DropRecord");
                MessageBox.Show(ex.Message);
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// The selected Vrstica's Visina is stored both as MaxStVrstic in the view model and as
        /// CustomHeight for this view.
        /// </summary>
        private void comboVrstice_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            ComboBoxEdit PB = sender as ComboBoxEdit;
            if (((LookUpEditBase)PB).SelectedItem != null)
            {
                ((PopisiViewModel)this.DataContext).MaxStVrstic = ((Vrstica)((LookUpEditBase)PB).SelectedItem).Visina;
                CustomHeight = ((Vrstica)((LookUpEditBase)PB).SelectedItem).Visina;
            }
        }

        /// <summary>
        /// A new lSteviloVrstic list is bound on every load, shown by Vrs and valued by Visina. The
        /// third entry is then selected, and CustomHeight is set to 51 directly rather than read
        /// from that entry.
        /// </summary>
        private void comboVrstice_Loaded(object sender, RoutedEventArgs e)
        {
            ComboBoxEdit PB = sender as ComboBoxEdit;
            lSteviloVrstic ListSteviloVrstic = new lSteviloVrstic();
            PB.ItemsSource = ListSteviloVrstic.Vrstice;
            PB.DisplayMember = "Vrs";
            PB.ValueMember = "Visina";
            PB.EditValue = "Vrs";
            PB.SelectedIndex = 2;
            CustomHeight = 51;
        }


        /// <summary>
        /// Replaces the headers of four property definitions with localised resource strings. The
        /// local NivoDetTip1 is the sender and hides the field of the same name. A name that
        /// FindName cannot resolve gives null, and the exception is logged and shown.
        /// </summary>
        private void NivoDetTip1_Loaded(object sender, RoutedEventArgs e)
        {

            try
            {
                PropertyGridControl NivoDetTip1 = sender as PropertyGridControl;
                PropertyDefinition DefOpis = (PropertyDefinition)NivoDetTip1.FindName("KrOpis");
                DefOpis.Header = Properties.Resources.modulProjektiNivoDetailTip1KrOpis.ToString();
                DefOpis = (PropertyDefinition)NivoDetTip1.FindName("OrgOpis");
                DefOpis.Header = Properties.Resources.modulProjektiNivoDetailTip1OrgOpis.ToString();
                DefOpis = (PropertyDefinition)NivoDetTip1.FindName("OrgOpom");
                DefOpis.Header = Properties.Resources.modulProjektiNivoDetailTip1OrgOpom.ToString();
                DefOpis = (PropertyDefinition)NivoDetTip1.FindName("Opom");
                DefOpis.Header = Properties.Resources.modulProjektiNivoDetailTip1Opom.ToString();

            }
            catch (Exception ex)
            {
                nlog.Error(ex, "NivoDetTip1_Loaded");
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// Performs the same header localisation for the document-level grid, whose definitions
        /// carry a "1" suffix but use the same resource strings.
        /// </summary>
        private void NivoTip1Dok_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                PropertyGridControl NivoDetTip1 = sender as PropertyGridControl;
                PropertyDefinition DefOpis = (PropertyDefinition)NivoDetTip1.FindName("KrOpis1");
                DefOpis.Header = Properties.Resources.modulProjektiNivoDetailTip1KrOpis.ToString();
                DefOpis = (PropertyDefinition)NivoDetTip1.FindName("OrgOpis1");
                DefOpis.Header = Properties.Resources.modulProjektiNivoDetailTip1OrgOpis.ToString();
                DefOpis = (PropertyDefinition)NivoDetTip1.FindName("OrgOpom1");
                DefOpis.Header = Properties.Resources.modulProjektiNivoDetailTip1OrgOpom.ToString();
                DefOpis = (PropertyDefinition)NivoDetTip1.FindName("Opom1");
                DefOpis.Header = Properties.Resources.modulProjektiNivoDetailTip1Opom.ToString();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "NivoTip1Dok_Loaded");
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Restores ascending Zap order. A selected row of type Nivo resets grdNivoDet1, any other
        /// type resets grdNivoDet2, and the tree is reset whenever PrtNivo has rows, even with no
        /// detail selected.
        /// </summary>
        private void btnDefaultGridOrder_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (((PopisiViewModel)this.DataContext).SelectedPrtNivoDet.Count > 0)
            {
                if (((PopisiViewModel)this.DataContext).SelectedPrtNivoDet[0].IDS_NivoTip == (int)DataAccess.NivoTip.Nivo)
                {
                    grdNivoDet1.ClearSorting();
                    grdNivoDet1.Columns["Zap"].SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                }
                else
                {
                    grdNivoDet2.ClearSorting();
                    grdNivoDet2.Columns["Zap"].SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                }
            }
            if (((PopisiViewModel)this.DataContext).PrtNivo.Count > 0)
            {
                grdTreeView.ClearSorting();
                grdTreeView.Columns["Zap"].SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
            }
        }

    }
}
