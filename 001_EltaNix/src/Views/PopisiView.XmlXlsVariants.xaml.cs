/*
 * Handles UI events for the popisi view's level grids and its XLS export variants, mostly
 * forwarding to the PopisiViewModel held in DataContext. One group switches sorting by the Zap
 * column on the two detail grids and the tree. The XLS group loads variants when its layout panel
 * loads, reloads level rows when the current variant changes, and creates or deletes variants and
 * level rows. Dragging in the level tree runs in order: StartRecordDrag fills SklopiDragDrop,
 * DragRecordOver reads it to choose the effect, DropRecord sets _idParent on the focused row, and
 * CompleteRecordDragDrop queues renumbering of all visible rows through DataAccess. Other handlers
 * gate cell editors, refresh two NivoTip controls and open the PRT_NivoKol window.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using NLog;
using DevExpress.Xpf.Grid;
using EltaNix.DialogViews;
using DevExpress.Data;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.PropertyGrid;

namespace EltaNix.Views
{
    /// <summary>
    /// Interaction logic for PopisiView.xaml
    /// </summary>
    public partial class PopisiView : UserControl
    {
        #region Event Handlers

        #region XML NIVO

        /// <summary>
        /// Turns on sorting and sorts by Zap ascending. Each view is tested for null before its
        /// grid is touched, so a grid whose view does not exist yet is skipped instead of throwing.
        /// </summary>
        private void ldragDrop_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (vgrdNivoDet1 != null)
                {
                    vgrdNivoDet1.AllowSorting = true;
                    grdNivoDet1.Columns["Zap"].SortOrder = ColumnSortOrder.Ascending;
                }
                if (vgrdNivoDet2 != null)
                {
                    vgrdNivoDet2.AllowSorting = true;
                    grdNivoDet2.Columns["Zap"].SortOrder = ColumnSortOrder.Ascending;
                }
                if (treeListViewPrtNivo != null)
                {
                    treeListViewPrtNivo.AllowSorting = true;
                    grdTreeView.Columns["Zap"].SortOrder = ColumnSortOrder.Ascending;
                }
                // The default-order button is clicked only when both detail views exist; the tree
                // view is not part of this test.
                if (vgrdNivoDet1 != null && vgrdNivoDet2 != null)
                    btnDefaultGridOrder.PerformClick();

            }
            catch (Exception ex)
            {
                // Any failure is both shown to the user and logged under the handler name.
                MessageBox.Show(ex.Message);
                nlog.Error(ex, "ldragDrop_Checked");
            }
        }

        /// <summary>
        /// Unlike the Checked handler there are no null checks here, so a missing grid or view
        /// throws and ends up in the catch, which shows and logs the error.
        /// </summary>
        private void ldragDrop_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clear, set Zap ascending, then clear again: the sequence ends with no sort on
                // any column, and the AllowSorting change below keeps the user from adding one.
                grdNivoDet1.ClearSorting();
                grdNivoDet1.Columns["Zap"].SortOrder = ColumnSortOrder.Ascending;
                grdNivoDet1.ClearSorting();
                vgrdNivoDet1.AllowSorting = false;

                grdNivoDet2.ClearSorting();
                grdNivoDet2.Columns["Zap"].SortOrder = ColumnSortOrder.Ascending;
                grdNivoDet2.ClearSorting();
                vgrdNivoDet2.AllowSorting = false;

                grdTreeView.ClearSorting();
                grdTreeView.Columns["Zap"].SortOrder = ColumnSortOrder.Ascending;
                grdTreeView.ClearSorting();
                treeListViewPrtNivo.AllowSorting = false;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                nlog.Error(ex, "ldragDrop_Unchecked");
            }
        }

        private void dockPrtNivoDet_DockItemClosing(object sender, DevExpress.Xpf.Docking.Base.ItemCancelEventArgs e)
        {
        }
        #endregion XML NIVO

        #region XLS XML 

        private void btnIzvozXML_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            // IsChecked is compared with true, so false or null both collapse the XML layout
            // panel.
            BarCheckItem chxbtn = sender as BarCheckItem;
            if (chxbtn.IsChecked == true)
                lpLayoutXML.Visibility = Visibility.Visible;
            else
                lpLayoutXML.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The XLS type list is read before the variant list each time the panel loads.
        /// </summary>
        private void lpLayoutXML_Loaded(object sender, RoutedEventArgs e)
        {
            ((PopisiViewModel)this.DataContext).XLS_PreberiPRT_S_XLSTipIzv();
            ((PopisiViewModel)this.DataContext).PreberiXLSVariante();
        }

        private void btnKreirajVerzijo_ItemClick(object sender, ItemClickEventArgs e)
        {
            ((PopisiViewModel)this.DataContext).XLSDok_KreirajVarianto();
        }

        private void btnBrisiVerzijo_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Deletes the current variant by its _id; with no current item the click does nothing.
            if (grdXLSVariante.CurrentItem != null)
                ((PopisiViewModel)this.DataContext).PobrisiXLSVarianto(((PRT_DokSkl)grdXLSVariante.CurrentItem)._id);
        }

        private void btnBrisiSklopNivo_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (grdXLSSklopNivo.CurrentItem != null)
            {
                // The current tree row is looked up again in ocPrt_DokSklNivo by _id; if no row
                // there has that _id, nothing is deleted and no message is shown.
                PRT_DokSklNivo brisiPrt_DokSklNivo = ((PopisiViewModel)this.DataContext).ocPrt_DokSklNivo.Where(s => s._id == ((PRT_DokSklNivo)grdXLSSklopNivo.CurrentItem)._id).FirstOrDefault();
                if (brisiPrt_DokSklNivo != null)
                {
                    // Type 1 rows can never be deleted, and type 2 rows only when GlRekapitulacija
                    // is not 1; both refusals show a resource message and return before any
                    // delete.
                    if (brisiPrt_DokSklNivo.idTip == 1)
                    {
                        MessageBox.Show(EltaNix.Properties.Resources.FormPopisiXLSBrisiSklopOsnovna.ToString());
                        return;
                    }
                    if (brisiPrt_DokSklNivo.idTip == 2)
                    {
                        if (brisiPrt_DokSklNivo.GlRekapitulacija == 1)
                        {
                            MessageBox.Show(EltaNix.Properties.Resources.FormPopisiXLSBrisiSklopGlavnaRekapitulacija.ToString());
                            return;
                        }
                    }

                    ((PopisiViewModel)this.DataContext).XLS_PobrisiPRT_DokSklNivo(((PRT_DokSklNivo)grdXLSSklopNivo.CurrentItem)._id, ((PRT_DokSkl)grdXLSVariante.CurrentItem)._id);
                }
            }
        }

        private void btnKreirajSklop_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        private void btnKreirajXLS_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The variant is taken from the focused row, and the export receives the view model's
            // selected document and its message, splash-screen and save-file services together
            // with that variant's _id.
            if (grdXLSVariante.GetFocusedRow() != null)
            {
                int idPrt_DokSkl = ((PRT_DokSkl)grdXLSVariante.GetFocusedRow())._id;

                ExportPopisaVXLS.KreiranjeXLSDatotekeIzSklopa(((PopisiViewModel)this.DataContext).SelectedItemsDok, idPrt_DokSkl, ((PopisiViewModel)this.DataContext).MessageBoxService, ((PopisiViewModel)this.DataContext).SplashScreenService, ((PopisiViewModel)this.DataContext).SaveFileDialogService, "Popis",false);
            }

        }

        private void grdXLSVariante_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            // Every change of current variant reloads the level rows for the new variant's _id; a
            // null current item leaves the loaded rows as they are.
            if (grdXLSVariante.CurrentItem != null)
            {
                ((PopisiViewModel)this.DataContext).XLS_PreberiPRT_DokSklNivo(((PRT_DokSkl)grdXLSVariante.CurrentItem)._id);
            }

        }

        private void treeListViewXLSSklopNivo_CellValueChanged(object sender, DevExpress.Xpf.Grid.CellValueChangedEventArgs e)
        {
            ((PopisiViewModel)this.DataContext).tvXLSSklopNivo_CellValueChanged(e.Row);
        }

        /// <summary>
        /// Only some columns can be edited, depending on the row type: 1 allows Opis columns, 2
        /// allows Globina and Opis, and 3 and 4 allow WBS and Opis. A null idTip throws here, and the
        /// exception is only logged.
        /// </summary>
        private void treeListViewXLSSklopNivo_ShowingEditor(object sender, DevExpress.Xpf.Grid.TreeList.TreeListShowingEditorEventArgs e)
        {
            try
            {
                // Example: a focused row with idTip 2 and a column whose FieldName is WBS contains
                // neither Globina nor Opis, so the editor is cancelled. Matching uses Contains, so
                // any field name containing the text counts, and idTip values other than 1 to 4
                // leave every column editable.
                if (grdXLSSklopNivo.GetFocusedRowCellValue("idTip").ToString() == "1" && !e.Column.FieldName.Contains("Opis"))
                    e.Cancel = true;

                if (grdXLSSklopNivo.GetFocusedRowCellValue("idTip").ToString() == "2" && !e.Column.FieldName.Contains("Globina") && !e.Column.FieldName.Contains("Opis") )
                    e.Cancel = true;

                if (grdXLSSklopNivo.GetFocusedRowCellValue("idTip").ToString() == "3" && !e.Column.FieldName.Contains("WBS") && !e.Column.FieldName.Contains("Opis"))
                    e.Cancel = true;

                if (grdXLSSklopNivo.GetFocusedRowCellValue("idTip").ToString() == "4" && !e.Column.FieldName.Contains("WBS") && !e.Column.FieldName.Contains("Opis") )
                    e.Cancel = true;

                
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "treeListViewXLSSklopNivo_ShowingEditor");
            }
        }

        private void btnSklopNovaRekapitulacija_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Adds a new level row of type 2 to the current variant.
            if (grdXLSVariante.CurrentItem != null)
            {
                ((PopisiViewModel)this.DataContext).XLS_VpisiPRT_DokSklNivo(((PRT_DokSkl)grdXLSVariante.CurrentItem)._id, 2);
            }
        }

        private void btnSklopNoviPopis_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Adds a new level row of type 4 to the current variant.
            if (grdXLSVariante.CurrentItem != null)
            {
                ((PopisiViewModel)this.DataContext).XLS_VpisiPRT_DokSklNivo(((PRT_DokSkl)grdXLSVariante.CurrentItem)._id, 4);
            }
        }

        private void btnSklopNoveOpombe_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (grdXLSVariante.CurrentItem != null)
            {
                // At most one type 3 row is allowed: if ocPrt_DokSklNivo already holds one, a
                // message is shown and nothing is added.
                PRT_DokSklNivo opombeObstajajo = ((PopisiViewModel)this.DataContext).ocPrt_DokSklNivo.Where(s => s.idTip == 3).FirstOrDefault();

                if (opombeObstajajo != null)
                {
                    MessageBox.Show(EltaNix.Properties.Resources.FormPopisiXLSDodajSklopOpombeZeObstajajo.ToString());
                    return;
                }
                ((PopisiViewModel)this.DataContext).XLS_VpisiPRT_DokSklNivo(((PRT_DokSkl)grdXLSVariante.CurrentItem)._id, 3);
            }
        }

        /// <summary>
        /// Onemogoci premik vrstic v rekapitulacijo če je popis GLAVNA REKAPITULACIJA

        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeListViewXLSSklopNivo_DragRecordOver(object sender, DevExpress.Xpf.Core.DragRecordOverEventArgs e)
        {
            try
            {
                // A drop is refused when there is no target row, when the drag comes from outside
                // this tree, or when the position is Append; refusing means effect None and
                // Handled true.
                if (e.TargetRecord == null || e.IsFromOutside || e.DropPosition == DropPosition.Append || SklopiDragDrop == null && SklopiDragDrop.Count > 1)
                {
                    e.Effects = DragDropEffects.None;
                    e.Handled = true;
                }
                else
                {
                    PRT_DokSklNivo targetRow = (PRT_DokSklNivo)e.TargetRecord;

                    //ČE NEKAJ PREMIKAMO IZ ENE SKUPINE V DRUGO ODPRI TO
                    if (targetRow._idParent != null && !string.IsNullOrEmpty(targetRow._idParent.ToString()))
                    {
                        // When the target is a child row, only a type 4 row may be placed before
                        // or after it. SklopiDragDrop[0] is the dragged row, since StartRecordDrag
                        // allows a drag only when exactly one row is recorded.
                        if (e.DropPosition == DropPosition.After || e.DropPosition == DropPosition.Before)
                        {
                            if (SklopiDragDrop[0].idTip != 4)
                            {
                                e.Effects = DragDropEffects.None;
                                e.Handled = true;
                                return;
                            }
                        }
                    }

                    //ČE DROPAMO V REKAPITULACIJO             GL=1 NE MOREMO             
                    if (e.DropPosition == DropPosition.Inside)
                    {
                        // Dropping inside is allowed only into a type 2 row whose GlRekapitulacija
                        // prints as empty, as a null nullable value does, and only for a dragged
                        // type 4 row. Example: type 4 into a type 2 row with GlRekapitulacija 1
                        // gives None; into one with null it gives Move. Before or After drops not
                        // refused above get Move.
                        if (targetRow.idTip == 2)
                        {
                            if (string.IsNullOrEmpty(targetRow.GlRekapitulacija.ToString()))
                            {
                                if (SklopiDragDrop[0].idTip == 4) //DOVOLI PREMIK ČE USPEŠNO MIGRIRAŠ OPOMBO
                                {
                                    e.Effects = DragDropEffects.Move;
                                }
                                else
                                {
                                    e.Effects = DragDropEffects.None;
                                    e.Handled = true;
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
                            e.Effects = DragDropEffects.None;
                            e.Handled = true;
                        }
                    }
                    else
                        e.Effects = DragDropEffects.Move;
                }
            }
            catch (Exception ex)
            {

                // Errors are only logged, so the drag keeps whatever effect had been set before
                // the exception.
                nlog.Error(ex, "treeListViewXLSSklopNivo_DragRecordOver");
            }
        }

        private void treeListViewXLSSklopNivo_StartRecordDrag(object sender, StartRecordDragEventArgs e)
        {
            try
            {
                // Clears the previous drag list by removing entries with _id above zero; entries
                // with _id zero or below would stay in the list.
                SklopiDragDrop.RemoveAll(p => p._id > 0);

                // Each dragged row's _id and idTip are copied; casting a null idTip to int throws
                // and is caught and logged below.
                foreach (PRT_DokSklNivo row in (object[])e.Records)
                {
                    Prt_PrtDokSklNivoDragDrop nivo = new Prt_PrtDokSklNivoDragDrop();
                    nivo._id = row._id;
                    nivo.idTip = (int)row.idTip;
                    SklopiDragDrop.Add(nivo);
                }
                // Only single-row drags are allowed: selecting two rows gives a count of 2 and
                // AllowDrag false.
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

        private void treeListViewXLSSklopNivo_CompleteRecordDragDrop(object sender, CompleteRecordDragDropEventArgs e)
        {
            try
            {
                // Collects the _id of every visible row from top to bottom by visible index, so
                // the list order is the order now shown in the tree, and passes it to DataAccess
                // for renumbering.
                Action UpdateAction = delegate ()
                {
                    List<int> idsPrt_DokSklNivo = new List<int>();
                    for (int i = 0; i < grdXLSSklopNivo.VisibleRowCount; i++)
                    {
                        int rh = grdXLSSklopNivo.GetRowHandleByVisibleIndex(i);
                        idsPrt_DokSklNivo.Add(((PRT_DokSklNivo)grdXLSSklopNivo.GetRow(rh))._id);
                    }
                    //prestevilci
                    bool uspesnoPrestevilci = DataAccess.PrestevilciPRT_DokSklNivoDragDrop(idsPrt_DokSklNivo);
                };

                // BeginInvoke queues the renumbering on the dispatcher, so the rows are read after
                // this handler has returned rather than while it is running.
                this.Dispatcher.BeginInvoke(UpdateAction);
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "treeListViewXLSSklopNivo_CompleteRecordDragDrop");
            }
        }

        private void treeListViewXLSSklopNivo_DropRecord(object sender, DevExpress.Xpf.Core.DropRecordEventArgs e)
        {
            try
            {
                // With no target row the drop is logged with the current time and a message asks
                // the user to select the tree; the focused row is not changed.
                if (e.TargetRecord == null)
                {
                    nlog.Error(String.Format("TreeView ni oznacen - oznaci treeview. Datum: {0}", DateTime.Now));
                    MessageBox.Show(EltaNix.Properties.Resources.PonudbaOznaciteTreeView.ToString());
                }
                else
                {
                    // Dropping inside makes the target the parent of the focused row. Any other
                    // position first clears _idParent, then, when the target is a type 4 row with
                    // a parent, gives the focused row that same parent so both end up under one
                    // parent.
                    if (e.DropPosition == DropPosition.Inside)
                    {
                        int parrId = ((PRT_DokSklNivo)e.TargetRecord)._id;
                        grdXLSSklopNivo.SetFocusedRowCellValue(grdXLSSklopNivo.Columns["_idParent"], parrId);
                    }
                    else
                    {
                        grdXLSSklopNivo.SetFocusedRowCellValue(grdXLSSklopNivo.Columns["_idParent"], null);

                        if (((PRT_DokSklNivo)e.TargetRecord)._idParent != null)
                        {
                            if (((PRT_DokSklNivo)e.TargetRecord).idTip == 4)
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

        private void Hyperlink_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The cursor is chosen once, when the mouse enters: Hand while either Ctrl key is
            // held, otherwise Arrow. Pressing Ctrl afterwards does not change it until the mouse
            // enters again.
            var hl = (Hyperlink)sender;
            if (Keyboard.IsKeyDown(Key.LeftCtrl) ||
                Keyboard.IsKeyDown(Key.RightCtrl))
            {
                hl.Cursor = Cursors.Hand;
            }
            else
                hl.Cursor = Cursors.Arrow;

        }

        #endregion 


        #region Seznam popisov
        private void treeSeznamPostavk_ShowingEditor(object sender, DevExpress.Xpf.Grid.TreeList.TreeListShowingEditorEventArgs e)
        {
            // Every node's editor is cancelled, so the list cannot be edited in place; only a null
            // Node lets the editor open.
            if (e.Node != null)
            {
                e.Cancel = true;
            }
        }
        #endregion Seznam popisov


        #region Property Grid 

        /// <summary>
        /// Nič od nastavitev da se ne sinhroniazira med gridi!
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nGridOdkleni_Checked(object sender, RoutedEventArgs e)
        {
            ((PopisiViewModel)this.DataContext).PrikaziBarvoKoloneTree = false;

            // PrikaziBarvoKoloneTree is set before the refresh. Each NivoTip control is refreshed
            // with BeginInit and EndInit only when it exists and is loaded, and ToggleSwitchAkcija
            // is true only for the length of that refresh.
            if (NivoTip2 != null && NivoTip2.IsLoaded)
            {
                ToggleSwitchAkcija = true;
                (NivoTip2).BeginInit();
                (NivoTip2).EndInit();
                ToggleSwitchAkcija = false;
            }
            if (NivoTip1 != null && NivoTip1.IsLoaded)
            {
                ToggleSwitchAkcija = true;
                (NivoTip1).BeginInit();
                (NivoTip1).EndInit();
                ToggleSwitchAkcija = false;
            }
        }

        /// <summary>
        /// Same steps as the Checked handler, with PrikaziBarvoKoloneTree set to true instead.
        /// </summary>
        private void nGridOdkleni_Unchecked(object sender, RoutedEventArgs e)
        {
            ((PopisiViewModel)this.DataContext).PrikaziBarvoKoloneTree = true;

            if (NivoTip2 != null && NivoTip2.IsLoaded)
            {
                ToggleSwitchAkcija = true;
                (NivoTip2).BeginInit();
                (NivoTip2).EndInit();
                ToggleSwitchAkcija = false;
            }
            if (NivoTip1 != null && NivoTip1.IsLoaded)
            {
                ToggleSwitchAkcija = true;
                (NivoTip1).BeginInit();
                (NivoTip1).EndInit();
                ToggleSwitchAkcija = false;
            }
        }

        private void btnOdpriPRT_NivoKol_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Only one PRT_NivoKol window is kept: if one is already open, the first found is
                // activated and made topmost instead of a new one being opened.
                bool prt_NivoKolOdprta = Application.Current.Windows.OfType<DialogViews.PRT_NivoKol>().Any();
                if (prt_NivoKolOdprta)
                {
                    DialogViews.PRT_NivoKol window1 = Application.Current.Windows.OfType<DialogViews.PRT_NivoKol>().FirstOrDefault();
                    if (window1 != null)
                    {
                        window1.Activate();
                        window1.Topmost = true;
                    }
                }
                else
                {
                    // A new window opens only when at least one level detail is selected and the
                    // first selected one is not of type Nivo; otherwise the click does nothing.
                    if (((PopisiViewModel)this.DataContext).SelectedPrtNivoDet.Count > 0)
                    {
                        if (((PopisiViewModel)this.DataContext).SelectedPrtNivoDet[0].IDS_NivoTip != (int)DataAccess.NivoTip.Nivo)
                        {
                            // The window edits the Kol column for the selected document.
                            // StDecKol_parent falls back to 2 when the document's StDecKol is
                            // null, so null gives 2 and 3 gives 3.
                            DialogViews.PRT_NivoKol prtNivoKol = new DialogViews.PRT_NivoKol(this, null, false)
                            {
                                isReadonlyForma = ((PopisiViewModel)this.DataContext).isNivoDetReadonly,
                                GridColumnName = "Kol",
                                IDS_NivoKolVrs = 0,
                                id_iddok_parent = ((PopisiViewModel)this.DataContext).SelectedItemsDok._id,
                                Obdo = null,
                                StDecKol_parent = ((PopisiViewModel)this.DataContext).SelectedItemsDok.StDecKol == null ? 2 : (int)((PopisiViewModel)this.DataContext).SelectedItemsDok.StDecKol
,
                                idNivo = (int)((PopisiViewModel)this.DataContext).SelectedPrtNivoDet[0].IDNivo
                            };
                            prtNivoKol.Topmost = true;
                            prtNivoKol.Show();
                        }


                    }
                }


            }
            catch (Exception ex)
            {

                // Errors are logged under the handler name and shown in a message box.
                nlog.Error(ex, "Popis_btnOdpriPRT_NivoKol_ItemClick");
                MessageBox.Show(ex.Message);
            }
        }
        #endregion Property Grid 



        #endregion
    }

}
