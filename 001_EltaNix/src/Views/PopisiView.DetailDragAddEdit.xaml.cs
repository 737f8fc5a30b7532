/*
 * Drag-and-drop checks and add/edit follow-up for the two level detail grids (grdNivoDet1,
 * grdNivoDet2) and the level tree treeListViewPrtNivo. While a record is dragged, the
 * DragRecordOver handlers choose Copy, Move or None from the view model's isPovChecked flag, the
 * lock and edit flags of nodes, the drag source named in NivojiDragDrop[0].Sender, and whether the
 * records are levels (Nivo) or items (Postavka). When the drop completes, the grid order is
 * renumbered through DataAccess, or the moved records are taken out of the view model and the
 * tree. The add/edit helpers call DodajUrediPRTNivoW, then reselect and focus the edited row and
 * refresh a tree node image. PrejemnikDragDrop and NivojiDragDrop must already describe the
 * current drag, because both are read with no null or count checks.
 */
using DevExpress.Xpf.Grid;
using Newtonsoft.Json;
using NLog;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace EltaNix.Views
{
    public partial class PopisiView
    {
        #region DragDrop
        /// <summary>
        /// Finishes a drop that started in the level 2 grid. What happens depends on the receiver
        /// stored in PrejemnikDragDrop. For grdPovPost, the event is marked handled and nothing
        /// else is done. For a drop inside the grid, positions are renumbered, but only while
        /// DragDropNivo is false. For treeListViewPrtNivo, moved records are removed from the tree.
        /// If DragDropNivo is true and the receiver is not the tree, the method does nothing and
        /// leaves the event unhandled.
        /// </summary>
        private void vgrdNivoDet2_CompleteRecordDragDrop(object sender, DevExpress.Xpf.Core.CompleteRecordDragDropEventArgs e)
        {

            if (PrejemnikDragDrop == "grdPovPost")
            {
                e.Handled = true;
                return;
            }

            if (PrejemnikDragDrop != "treeListViewPrtNivo")
            {

                GridControl grd = (sender as TableView).Grid;
                if (!((PopisiViewModel)DataContext).DragDropNivo)
                {
                    

                    // The renumbering is queued with Dispatcher.BeginInvoke, so it runs after this
                    // handler has returned and reads the grid's collection in the order it has
                    // then.
                    Action del = delegate ()
                    {
                        List<int> IdPozicij = new List<int>();
                        // The cast expects ItemsSource to be an ObservableCollection<Prt_Nivo>;
                        // any other source type throws InvalidCastException here.
                        var PrtNivoObservableCollection = (ObservableCollection<Prt_Nivo>)grd.ItemsSource; 
                        List<Prt_Nivo> SeznamNivo = new List<Prt_Nivo>();

                        foreach (var r in PrtNivoObservableCollection)
                        {
                            // Every row id goes into IdPozicij in grid order, but only the Nivo
                            // rows are collected for renumbering in the view model.
                            if (r.IDS_NivoTip == (int)DataAccess.NivoTip.Nivo) SeznamNivo.Add(r);

                             IdPozicij.Add(r._id);
                        }
                       

                        // The full id list, with levels and items mixed, is sent in its current
                        // order so DataAccess can store the new sequence.
                        bool ok = DataAccess.PrestevilciNivojeDragDrop(IdPozicij);

                        if (SeznamNivo.Count > 0)
                        {
                            // Nivo rows get Zap values 1, 2, 3 and so on, in grid order. For
                            // example, rows level A, item, level B, level C give A=1, B=2, C=3,
                            // and the item's Zap is left unchanged.
                            int i = 0; 
                            foreach (var n in SeznamNivo)
                            {
                                i++;
                                // The matching instance is looked up in the view model's PrtNivo
                                // by _id and then removed and re-added, so the collection raises
                                // change notifications. The re-added item ends up at the end of
                                // PrtNivo.
                                var youritem = ((PopisiViewModel)DataContext).PrtNivo.Where(u => u._id == n._id).FirstOrDefault();
                                ((PopisiViewModel)DataContext).PrtNivo.Remove(youritem);
                                youritem.Zap = i;
                                ((PopisiViewModel)DataContext).PrtNivo.Add(youritem);
                            }
                        }                      
                    };
                    Dispatcher.BeginInvoke(del);
                    return;
                }

            }
            else
            {

                // The drop landed on the tree. The first dragged record shows which detail grid it
                // came from.
                if (NivojiDragDrop[0].Sender == "grdNivoDet1" || NivojiDragDrop[0].Sender == "grdNivoDet2")
                {
                    // A drop from grid 1 only refreshes the image of the node whose key is stored
                    // in OsvezenIdNivo.
                    if (NivojiDragDrop[0].Sender == "grdNivoDet1") treeListViewPrtNivo.RefreshNodeImage(((DevExpress.Xpf.Grid.TreeListNode)treeListViewPrtNivo.GetNodeByKeyValue(OsvezenIdNivo)));

                    if (NivojiDragDrop[0].Sender == "grdNivoDet2")
                    {
                        // Each record dragged from grid 2 is removed from PrtNivo, and its tree
                        // node is deleted by its IDNivo key. OsvezenIdNivo keeps the IDNivo of the
                        // last record, and that key is then used to refresh a node image.
                        foreach (Prt_Nivo r in (object[])e.Records)
                        {
                            ((PopisiViewModel)DataContext).PrtNivo.Remove(r);
                            treeListViewPrtNivo.DeleteNode(((DevExpress.Xpf.Grid.TreeListNode)treeListViewPrtNivo.GetNodeByKeyValue(r.IDNivo)));
                            OsvezenIdNivo = r.IDNivo.Value;
                        }
                        treeListViewPrtNivo.RefreshNodeImage(((DevExpress.Xpf.Grid.TreeListNode)treeListViewPrtNivo.GetNodeByKeyValue(OsvezenIdNivo)));
                    }

                }


                // Marking the event handled stops the grid's default completion for drops onto the
                // tree.
                e.Handled = true;
            }
        }

        private void vgrdNivoDet2_DragOver(object sender, DragEventArgs e)
        {
            IDataObject dropDataObject = e.Data;
        }

        private void vgrdNivoDet2_Drop(object sender, DragEventArgs e)
        {
            IDataObject dropDataObject = e.Data;
        }

        private void vgrdNivoDet2_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

            // A double click opens the edit action on the level 2 row.
            DodajUrediPrtNivo2("Uredi");

        }

        /// <summary>
        /// Opens the add or edit dialog for level 2 and then shows the result. The id of a single
        /// selected row is remembered first, so it can be reselected when the dialog returns null.
        /// The detail rows are reloaded for SelectedPrtNivo[0], so at least one tree level must be
        /// selected.
        /// </summary>
        private void DodajUrediPrtNivo2(string Akcija)
        {

            if (!((PopisiViewModel)DataContext).isNivoDetReadonly)
            {
                int? Dropidnivo = null;
                if (((PopisiViewModel)DataContext).SelectedPrtNivoDet.Count == 1) Dropidnivo = ((PopisiViewModel)DataContext).SelectedPrtNivoDet[0]._id;
                int? idnivo = ((PopisiViewModel)DataContext).DodajUrediPRTNivoW(Akcija, 2);
                if (idnivo == null && Dropidnivo != null) idnivo = Dropidnivo;

                ((PopisiViewModel)DataContext).PreberiPrtNivoDetail(((PopisiViewModel)DataContext).SelectedPrtNivo[0].IDNivo);

                // ItemsSource is cleared before it is assigned again, so the grid rebinds even
                // when PrtNivoDet is the same collection instance.
                grdNivoDet2.ItemsSource = null;
                grdNivoDet2.ItemsSource = ((PopisiViewModel)DataContext).PrtNivoDet;

                if (((PopisiViewModel)DataContext).PrtNivoDet.Count > 0)
                {
                    // The row with the returned (or remembered) id is selected. Its row handle is
                    // converted to a visible index, because MoveFocusedRow works with visible
                    // indexes.
                    grdNivoDet2.SelectedItem = ((PopisiViewModel)DataContext).PrtNivoDet.Where(t => t._id == idnivo).FirstOrDefault();
                    if (grdNivoDet2.SelectedItems.Count > 0)
                    {
                        int[] handles = grdNivoDet2.GetSelectedRowHandles();
                        vgrdNivoDet2.MoveFocusedRow(vgrdNivoDet2.Grid.GetRowVisibleIndexByHandle(handles[0]));
                    }
                }
            }

        }

        /// <summary>
        /// Level 1 counterpart of DodajUrediPrtNivo2. It does not reload PrtNivoDet; instead it
        /// refreshes the image of a tree node after the dialog closes.
        /// </summary>
        private void DodajUrediPrtNivo1(string Akcija)
        {
            if (!((PopisiViewModel)DataContext).isNivoDetReadonly)
            {
                int? idnivo = ((PopisiViewModel)DataContext).DodajUrediPRTNivoW(Akcija, 1);

                if (((PopisiViewModel)DataContext).PrtNivoDet.Count > 0)
                {
                    grdNivoDet1.SelectedItem = ((PopisiViewModel)DataContext).PrtNivoDet.Where(t => t._id == idnivo).FirstOrDefault();
                    if (grdNivoDet1.SelectedItems.Count > 0)
                    {
                        int[] handles = grdNivoDet1.GetSelectedRowHandles();

                        vgrdNivoDet1.MoveFocusedRow(vgrdNivoDet1.Grid.GetRowVisibleIndexByHandle(handles[0]));
                    }
                }

                // With no tree level selected, the node key is the document id made negative. For
                // example, document _id 15 gives key -15. This matches the negative IDNivo values
                // that the tree drag checks treat as a separate kind of target.
                var Idpitemselect = 0;
                if (((PopisiViewModel)DataContext).SelectedPrtNivo.Count == 0)
                {
                    Idpitemselect = ((PopisiViewModel)DataContext).SelectedItemsDok._id * -1;
                }
                else
                {
                    Idpitemselect = ((PopisiViewModel)DataContext).SelectedPrtNivo[0].IDNivo.Value;
                }


                treeListViewPrtNivo.RefreshNodeImage(((DevExpress.Xpf.Grid.TreeListNode)treeListViewPrtNivo.GetNodeByKeyValue(Idpitemselect)));

            }

        }

        private void vgrdNivoDet1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DodajUrediPrtNivo1("Uredi");
        }

        /// <summary>
        /// Decides what may be dropped on the detail grids or listBoxEditDrop. It refuses every
        /// drop when isPovChecked is false or when the node selected in grdTreeView is locked.
        /// Other drags within the same control fall through to Move at the end.
        /// </summary>
        private void vgrdNivoDet2_DragRecordOver(object sender, DevExpress.Xpf.Core.DragRecordOverEventArgs e)
        {
            if (!((PopisiViewModel)DataContext).isPovChecked)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }

            if (grdTreeView.SelectedItem != null)
            {
                Prt_Nivo nivoSelectedNode = (Prt_Nivo)grdTreeView.SelectedItem;

                if (nivoSelectedNode!=null)
                {
                    if (nivoSelectedNode.NivoTreeLock == true)
                    {
                        e.Effects = DragDropEffects.None;
                        e.Handled = true;
                        return;
                    }
                }
                   
             
               

            }


            var sou = string.Empty;

            // The target control's name is read from either a ListBoxEdit or a TableView. Any
            // other sender type would leave grdv null and throw.
            if (sender.GetType() == typeof(DevExpress.Xpf.Editors.ListBoxEdit))
            {

                DevExpress.Xpf.Editors.ListBoxEdit grdv = sender as DevExpress.Xpf.Editors.ListBoxEdit;
                sou = grdv.Name;
            }
            else
            {
                TableView grdv = sender as TableView;
                sou = grdv.Name;
            }

            if(e.IsFromOutside)
            {
                // For drags from treeSeznamPostavk, grid 2 accepts only records that are not
                // levels, and grid 1 accepts only records that are not items. listBoxEditDrop
                // accepts anything as a copy. For any other target name, the method returns
                // without setting an effect.
                if (NivojiDragDrop[0].Sender == "treeSeznamPostavk")
                {
                    if (sou == "vgrdNivoDet2")
                    {
                        if (NivojiDragDrop[0].IDS_NivoTip == (int)DataAccess.NivoTip.Nivo)
                        {
                            e.Effects = DragDropEffects.None;
                            e.Handled = true;
                        }
                        else
                        {
                            e.Effects = DragDropEffects.Copy;
                            e.Handled = true;
                        }
                        
                    }
                    if (sou == "vgrdNivoDet1")
                    {
                        if (NivojiDragDrop[0].IDS_NivoTip == (int)DataAccess.NivoTip.Postavka)
                        {
                            e.Effects = DragDropEffects.None;
                            e.Handled = true;
                        }
                        else
                        {
                            e.Effects = DragDropEffects.Copy;
                            e.Handled = true;
                        }
                    }

                    if (sou == "listBoxEditDrop")
                    {
                        e.Effects = DragDropEffects.Copy;
                        e.Handled = true;
                        return;
                    }

                    return;
                }
                else if(NivojiDragDrop[0].Sender == "treeListViewPrtNivo")
                {
                    // A tree node can never be dropped on grid 2.
                    if (sou == "vgrdNivoDet2")
                    {
                        e.Effects = DragDropEffects.None;
                        e.Handled = true;
                        return;
                    }

                    

                    // The first detail row's parent id shows which level the grid currently lists.
                    // If that level is the dragged node itself, the drop is refused, so a level is
                    // not moved into its own child list.
                    if (((PopisiViewModel)DataContext).PrtNivoDet.Count > 0)
                    {
                        var objprtnivooriginal = ((PopisiViewModel)DataContext).PrtNivo.Where(u => u._id == (NivojiDragDrop[0]._id)).FirstOrDefault();

                        if (objprtnivooriginal != null)
                        {
                            if( ((PopisiViewModel)DataContext).PrtNivoDet[0].IDNivoPrej == objprtnivooriginal.IDNivo)
                            {
                                e.Effects = DragDropEffects.None;
                                e.Handled = true;
                                return;
                            }
                        }
                    }                  

                    e.Effects = DragDropEffects.Move;
                    e.Handled = true;
                    return;

                }                  
            }

            e.Effects = DragDropEffects.Move;
            e.Handled = true;

            
        }

        /// <summary>
        /// Decides whether a record may be dropped on a tree node. There must be a target, and it
        /// must be editable and not locked. The checks below run one after another, and several do
        /// not return, so a later check can replace an effect set by an earlier one.
        /// </summary>
        private void treeListViewPrtNivo_DragRecordOver(object sender, DevExpress.Xpf.Core.DragRecordOverEventArgs e)
        {
            if (!((PopisiViewModel)DataContext).isPovChecked)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }

            var sou = string.Empty;
            if (e.TargetRecord == null)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }

            // Nodes that are not editable refuse every drop.
            if (!((Prt_Nivo)e.TargetRecord).NivoTreeEdit)
            {

                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
 

            }

            if (((Prt_Nivo)e.TargetRecord).NivoTreeLock)
            {

                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;

            }


            sou = NivojiDragDrop[0].Sender;
            // Only treeSeznamPostavk sets an effect here (Copy); drags from the two grids keep
            // whatever effect the event already carries.
            switch (sou)
            {
                case "grdNivoDet1":

                    break;

                case "grdNivoDet2":

                    break;

                case "treeSeznamPostavk":
                    e.Effects = DragDropEffects.Copy;

                    break;
            }


            // Before is refused, but the method goes on, so the Append block is never reached for
            // this position.
            if (e.DropPosition == DevExpress.Xpf.Core.DropPosition.Before)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }


            // Inside or After is refused when the dragged record is an item or the target has a
            // negative IDNivo.
            if (e.DropPosition == DevExpress.Xpf.Core.DropPosition.Inside || e.DropPosition == DevExpress.Xpf.Core.DropPosition.After)
            {
                if (NivojiDragDrop[0].IDS_NivoTip == (int)DataAccess.NivoTip.Postavka)
                {
                    e.Effects = DragDropEffects.None;
                    e.Handled = true;
                }

                if (((Prt_Nivo)e.TargetRecord).IDNivo < 0)
                {
                    e.Effects = DragDropEffects.None;
                    e.Handled = true;
                }
            }

            // When a node is moved within the tree, a level cannot be placed under a negative-key
            // node.
            if (sou == "treeListViewPrtNivo")
            {
                if (((Prt_Nivo)e.TargetRecord).IDNivo < 0)
                {
                    if (NivojiDragDrop[0].IDS_NivoTip == (int)DataAccess.NivoTip.Nivo)
                    {
                        e.Effects = DragDropEffects.None;
                        e.Handled = true;
                        return;
                    }
                }
            }


            if (e.DropPosition == DevExpress.Xpf.Core.DropPosition.Append)
            {
                // Appending a node to the parent it already has is refused.
                if (((Prt_Nivo)e.TargetRecord).IDNivo == NivojiDragDrop[0].IDNivoPrej)
                {
                    e.Effects = DragDropEffects.None;
                    e.Handled = true;
                    return;
                }

 

                // The type of the first dragged record stands for the whole drag. This assumes the
                // data object holds RecordDragDropData with at least one record.
                var dat = e.Data.GetData(typeof(DevExpress.Xpf.Core.RecordDragDropData)) as DevExpress.Xpf.Core.RecordDragDropData;
                var TipNivojaZacetni = ((Prt_Nivo)dat.Records[0]).IDS_NivoTip.Value;



                var IDNivo = ((Prt_Nivo)e.TargetRecord).IDNivo.Value;
                // The target's first child by Zap gives the type that existing children have. A
                // level and an item may only be dropped where children of the same type already
                // are.
                var Prtnivoroot = ((PopisiViewModel)DataContext).PrtNivo.Where(s => s.IDNivoPrej == IDNivo).OrderBy(t => t.Zap).FirstOrDefault();
                if(Prtnivoroot == null)
                {
                    // When no child is loaded in the view model, the database is queried for a
                    // child of the target. This opens and closes a connection on every drag-over
                    // event that reaches this point.
                    var dbCheck = mFunctions.SQLConnection();
                    var rootnivoDBcheck = dbCheck.Table<Prt_Nivo>().Where(d => d.IDNivoPrej == IDNivo).FirstOrDefault();
                    dbCheck.Close();
                    if (rootnivoDBcheck !=null)
                    {
                        if (TipNivojaZacetni != rootnivoDBcheck.IDS_NivoTip)
                        {
                            e.Effects = DragDropEffects.None;
                            e.Handled = true;
                        }
                        else
                        {
                            if (e.IsFromOutside && typeof(Prt_Nivo).IsAssignableFrom(e.GetRecordType()))
                            {
                                if (sou == "treeSeznamPostavk")
                                {
                                    e.Effects = DragDropEffects.Copy;
                                }
                                else
                                {
                                    e.Effects = DragDropEffects.Move;
                                }
                               
                                e.Handled = true;
                            }
                        }
                    }
                    else
                    {
                        // When the target has no children at all, any type may be added: Copy from
                        // treeSeznamPostavk, otherwise Move. Handled is not set on this path.
                        if (sou == "treeSeznamPostavk")
                        {
                            e.Effects = DragDropEffects.Copy;
                        }
                        else
                        {
                            e.Effects = DragDropEffects.Move;
                        }

                    }

  
                    return;
                }


                // The child type matches. The drop is accepted only for Prt_Nivo records coming
                // from another control, as Copy from treeSeznamPostavk or Move otherwise.
                if (Prtnivoroot.IDS_NivoTip == TipNivojaZacetni)
                {
                    if (e.IsFromOutside && typeof(Prt_Nivo).IsAssignableFrom(e.GetRecordType()))
                    {

                        if (sou == "treeSeznamPostavk")
                        {
                            e.Effects = DragDropEffects.Copy;
                        }
                        else
                        {
                            e.Effects = DragDropEffects.Move;
                        }

                        e.Handled = true;
                        return;
                    }


                }
                else
                {
                    // A type mismatch with the existing children refuses the drop.
                    e.Effects = DragDropEffects.None;
                    e.Handled = true;
                }
                return;
            }

           


        }

        #endregion


    }
}
