/*
 * Handles dragging level and item rows (Prt_Nivo) between the item-list tree, the level tree and
 * the detail grids, and sets up two combo editors in the detail grid. When a drag starts, a small
 * copy of each dragged row goes into NivojiDragDrop, tagged with the name of the source control.
 * The drop handler and the drag-complete handler later read the first entry's Sender to decide
 * what to do. A drop from treeSeznamPostavk runs inside one SQLite transaction: it shifts the Zap
 * order of existing detail rows to make room, writes each dropped row through
 * VpisiNivoDragDropSeznam (including the whole child subtree of a level), and then updates the
 * view model's PrtNivo collection. The Loaded handlers fill each combo's source and value from the
 * focused detail row, and set its background and read-only state from column edit settings, the
 * row's edit rights and the unlock checkbox.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SQLite;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;

namespace EltaNix.Views
{
    /// <summary>
    /// Interaction logic for PopisiView.xaml
    /// </summary>
    public partial class PopisiView : UserControl
    {
        /// <summary>
        /// Empty handler: dragging over or into treeListViewPrtNivo runs no code of its own here,
        /// and the same holds for the two handlers below.
        /// </summary>
        private void treeListViewPrtNivo_DragRecordOver_1(object sender, DevExpress.Xpf.Core.DragRecordOverEventArgs e)
        {
        }

        private void treeListViewPrtNivo_DragOver(object sender, DragEventArgs e)
        {
        }

        private void treeListViewPrtNivo_DragEnter(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Fills NivojiDragDrop with a copy of each dragged Prt_Nivo and decides whether the drag
        /// may start. The drop and complete handlers depend on this list, especially on its first
        /// entry's Sender. Rows from the detail or level grids may be dragged only when each has
        /// NivoTreeEdit set. Rows from treeSeznamPostavk must all share one IDS_NivoTip and one
        /// IDNivoPrej, so a drag of item-list rows never mixes types or parents.
        /// </summary>
        private void vgrdNivoDet2_StartRecordDrag(object sender, DevExpress.Xpf.Core.StartRecordDragEventArgs e)
        {
            // Only entries with _id above zero are removed; entries with _id of zero or below stay
            // in the list and are counted by the drop handler's NivojiDragDrop.Count.
            NivojiDragDrop.RemoveAll(p => p._id > 0);
            PrejemnikDragDrop = "";
            string imeGrida = "";
            // The grid name comes from the sender's runtime type name: a TreeListView gives its
            // own name, and a TableView gives the name of its owning grid. For any other sender
            // imeGrida stays empty; an empty name does not start with "treeSeznamPostavk", so it
            // takes the first branch.
            if (sender.GetType().Name == "TreeListView")
            {
                imeGrida = (sender as DevExpress.Xpf.Grid.TreeListView).Name;
            }
            if (sender.GetType().Name == "TableView")
            {
                imeGrida = ((sender as DevExpress.Xpf.Grid.TableView).Grid).Name;
            }

            bool gridOK = true;

            if (!imeGrida.StartsWith("treeSeznamPostavk"))
            {
                //gridControl
                foreach (Prt_Nivo item in e.Records)
                {
                    // One row without edit rights rejects the whole drag; rows copied before it
                    // stay in NivojiDragDrop.
                    if (item.NivoTreeEdit == false)
                    {
                        gridOK = false;
                        break;
                    }
                    // The copy keeps what the drop side reads: id, type, both parent keys and the
                    // source grid name. Only this branch also copies XpertWebApiWebId.
                    Prt_NivoDragDrop ii = new Prt_NivoDragDrop();
                    ii._id = ((Prt_Nivo)item)._id;
                    ii.IDS_NivoTip = ((Prt_Nivo)item).IDS_NivoTip;
                    ii.IDNivoPrej = ((Prt_Nivo)item).IDNivoPrej;
                    ii.IDNivoPrejCase = ((Prt_Nivo)item).IDNivoPrejCase;
                    ii.Sender = imeGrida;
                    ii.XpertWebApiWebId = ((Prt_Nivo)item).XpertWebApiWebId;
                    NivojiDragDrop.Add(ii);
                }
                // Only drags out of grdNivoDet2 are limited to Copy here; for other grids
                // AllowedEffects is left as it is.
                if (imeGrida.StartsWith("grdNivoDet2"))
                {
                    //kopiranje
                    e.AllowedEffects = DragDropEffects.Copy;
                }

            }
            else//sender treeSeznamPostavk
            {
                // Rows from the item list are only ever copied into the document, never moved out
                // of the list.
                e.AllowedEffects = DragDropEffects.Copy;

                int? idS_NivoTip = null;
                int? IDNivoPrej = null;
                foreach (Prt_Nivo item in e.Records)
                {
                    // The first record sets the expected type and parent, and each later record
                    // must match both. Example: records with IDS_NivoTip 1, 1, 2 stop at the third
                    // record and gridOK becomes false.
                    if (idS_NivoTip == null)
                        idS_NivoTip = item.IDS_NivoTip;
                    else
                    {
                        if (idS_NivoTip != item.IDS_NivoTip)
                        {
                            gridOK = false;
                            break;
                        }
                    }
                    if (IDNivoPrej == null)
                    {
                        IDNivoPrej = item.IDNivoPrej;

                    }
                    else
                    {
                        if (IDNivoPrej != item.IDNivoPrej)
                        {
                            gridOK = false;
                            break;
                        }
                    }
                    Prt_NivoDragDrop ii = new Prt_NivoDragDrop();
                    ii._id = ((Prt_Nivo)item)._id;
                    ii.IDS_NivoTip = ((Prt_Nivo)item).IDS_NivoTip;
                    ii.IDNivoPrej = ((Prt_Nivo)item).IDNivoPrej;
                    ii.IDNivoPrejCase = ((Prt_Nivo)item).IDNivoPrejCase;
                    ii.Sender = imeGrida;
                    NivojiDragDrop.Add(ii);
                }
            }
            // Setting AllowDrag to false and marking the event handled stops the drag from
            // starting.
            if (gridOK == false)
            {
                e.AllowDrag = false;
                e.Handled = true;
            }



        }
        /// <summary>
        /// After a drop finishes, updates treeListViewPrtNivo according to the source stored in
        /// NivojiDragDrop[0]; other sources change nothing here. For grdNivoDet1, only the icon of
        /// the node with key OsvezenIdNivo is refreshed.
        /// </summary>
        private void treeListViewPrtNivo_CompleteRecordDragDrop(object sender, DevExpress.Xpf.Core.CompleteRecordDragDropEventArgs e)
        {
            if (NivojiDragDrop[0].Sender == "grdNivoDet1" || NivojiDragDrop[0].Sender == "grdNivoDet2")
            {
                if (NivojiDragDrop[0].Sender == "grdNivoDet1")
                {
                    treeListViewPrtNivo.RefreshNodeImage(treeListViewPrtNivo.GetNodeByKeyValue(OsvezenIdNivo));
                }
                if (NivojiDragDrop[0].Sender == "grdNivoDet2")
                {
                    // Rows dragged out of grdNivoDet2 leave both the view model's PrtNivo and the
                    // tree. OsvezenIdNivo ends as the IDNivo of the last record, and the node
                    // image for that key is refreshed afterwards.
                    foreach (Prt_Nivo NivoPart in e.Records)
                    {
                        ((PopisiViewModel)DataContext).PrtNivo.Remove(NivoPart);
                        //odstranimo tudi v treeListview nivoju
                        treeListViewPrtNivo.DeleteNode(treeListViewPrtNivo.GetNodeByKeyValue(NivoPart.IDNivo));
                        OsvezenIdNivo = (int)NivoPart.IDNivo;
                    }
                    treeListViewPrtNivo.RefreshNodeImage(treeListViewPrtNivo.GetNodeByKeyValue(OsvezenIdNivo));
                }


            }

        }
        /// <summary>
        /// Inserts rows dragged from treeSeznamPostavk into the current document; drops from any
        /// other source do nothing here. All database writes, including renumbering existing rows,
        /// share one transaction, so an exception rolls all of them back. PrtNivo is changed only
        /// after the commit.
        /// </summary>
        private void vgrdNivoDet2_DropRecord(object sender, DevExpress.Xpf.Core.DropRecordEventArgs e)
        {
            try
            {
                // The payload's Records are the source Prt_Nivo objects, which the insert loop
                // below fills with their new ids and order.
                var drag = e.Data.GetData(typeof(DevExpress.Xpf.Core.RecordDragDropData));
                if (NivojiDragDrop[0].Sender == "treeSeznamPostavk")
                {
                    List<NivoZap> zapisi = new List<NivoZap>();
                    int? IDNivoPrejOriginal = null;

                    // DropNivojiTip1 collects the level rows that VpisiNivoDragDropSeznam creates
                    // during this drop, nested ones included, so it is emptied before the inserts
                    // start.
                    DropNivojiTip1.Clear();
                    var db = mFunctions.SQLConnection();


                    try
                    {
                        //prikaz splash
                        ((PopisiViewModel)DataContext).DragDropPrikaziSplashScreen();

                        var idDokParent = ((PopisiViewModel)DataContext).SelectedItemsDok._id;
                        // The parent document row is read once and passed to every insert,
                        // including the recursive ones.
                        Prt_Dok prt_Dok = db.Table<Prt_Dok>().Where(t => t._id == idDokParent).FirstOrDefault();

                        // The transaction opens after the splash screen and the document read, and
                        // closes with Commit at the end or Rollback in the catch.
                        db.BeginTransaction();
                        int Zap = 0;
                        int? ZapDok = 0;

                        // When the detail grid is empty, numbering starts at 1, ZapDok stays 0 and
                        // no existing rows need shifting.
                        if (((PopisiViewModel)DataContext).PrtNivoDet.Count == 0)
                        {
                            Zap = 1;
                        }
                        else
                        {
                            int povecajZapOd = 0;
                            int ciljniZap;
                            int? ciljniZapDok;
                            // The anchor row is the drop target or, when dropping onto empty
                            // space, the detail row with the highest Zap.
                            if (e.TargetRecord != null)
                            {
                                ciljniZap = (int)((Prt_Nivo)e.TargetRecord).Zap;
                                ciljniZapDok = ((Prt_Nivo)e.TargetRecord).ZapDok;

                                povecajZapOd = 0;
                            }
                            else
                            {
                                if (((PopisiViewModel)DataContext).PrtNivoDet.Count == 0)
                                {
                                    ciljniZap = 1;
                                    ciljniZapDok = 50;
                                }
                                else
                                {
                                    Prt_Nivo NajzadnjiNivo = ((PopisiViewModel)DataContext).PrtNivoDet.OrderByDescending(t => t.Zap).FirstOrDefault();
                                    ciljniZap = NajzadnjiNivo.Zap ?? 0;
                                    ciljniZapDok = NajzadnjiNivo.ZapDok;
                                }
                            }
                            // Example with an anchor at Zap 5, ZapDok 40: Before gives new rows
                            // Zap 5 and ZapDok 40, and every row from Zap 5 moves down. After or
                            // Append gives Zap 6 and ZapDok 41, and rows from 6 move down. Any
                            // other position leaves Zap and the shift start at 0, so every row
                            // with Zap 0 or more is shifted.
                            if (e.DropPosition == DevExpress.Xpf.Core.DropPosition.Before)
                            {
                                Zap = ciljniZap;
                                povecajZapOd = ciljniZap;
                                ZapDok = ciljniZapDok;

                            }
                            else if (e.DropPosition == DevExpress.Xpf.Core.DropPosition.After || e.DropPosition == DevExpress.Xpf.Core.DropPosition.Append)
                            {
                                Zap = ciljniZap + 1;
                                povecajZapOd = ciljniZap + 1;
                                //ZapDok je lahko null
                                if (ciljniZapDok == null)
                                    ZapDok = null;
                                else
                                    ZapDok = ciljniZapDok + 1;
                            }
                            // Existing rows move by the number of entries in NivojiDragDrop.
                            // Example: dropping 2 rows before Zap 5 turns existing Zaps 5 and 6
                            // into 7 and 8, which leaves 5 and 6 for the new rows.
                            int NumOfDragDropRows = NivojiDragDrop.Count;
                            // ToList takes a snapshot, so the filter is not evaluated again while
                            // po.Zap changes inside the loop.
                            foreach (Prt_Nivo po in ((PopisiViewModel)DataContext).PrtNivoDet.Where(t => t.Zap >= povecajZapOd).ToList())
                            {
                                // Each row is read again from the database and updated there, and
                                // the same Zap is set on the in-memory row so the grid matches
                                // without a reload. Rows not found in the database are skipped,
                                // and the ZapDok of shifted rows is not written.
                                Prt_Nivo novi_zap = db.Table<Prt_Nivo>().Where(d => d._id == po._id).FirstOrDefault();

                                if (novi_zap != null)
                                {
                                    int temp_Zap = (int)novi_zap.Zap + NumOfDragDropRows;
                                    int temp_zapDok = (novi_zap.ZapDok ?? 0) + NumOfDragDropRows;

                                    novi_zap.Zap = temp_Zap;
                                    db.Update(novi_zap);
                                    po.Zap = temp_Zap;

                                    // Shifted rows of the level type go into zapisi with their new
                                    // Zap, so their entries in PrtNivo can be updated after the
                                    // commit.
                                    if (novi_zap.IDS_NivoTip == (int)DataAccess.NivoTip.Nivo)
                                    {
                                        zapisi.Add(new NivoZap() { _id = novi_zap._id, Zap = temp_Zap });
                                        IDNivoPrejOriginal = novi_zap.IDNivoPrejCase;
                                    }

                                }
                            }

                        }
                        foreach (Prt_Nivo NivoPart in ((RecordDragDropData)drag).Records)
                        {
                            // Each dropped row is written under the currently selected tree level.
                            // Zap and ZapDok grow by one per dropped row, so a multi-row drop keeps
                            // the order in which the rows were dragged.
                            int getParentNivoID = VpisiNivoDragDropSeznam(NivoPart, Zap, ((PopisiViewModel)DataContext).SelectedPrtNivo[0].IDNivo, prt_Dok, db, ZapDok);
                            NivoPart._id = getParentNivoID;
                            NivoPart.Zap = Zap;
                            NivoPart.IDNivo = getParentNivoID;
                            // NivoTreeEdit is set again a few lines below from the view model's
                            // edit and lock settings, and that later value is the one kept.
                            NivoPart.NivoTreeEdit = true;
                            NivoPart._id_IDDok_parent = ((PopisiViewModel)DataContext).SelectedItemsDok._id;

                            // If a text row linked to the new level exists, its id goes into
                            // Prt_Nivo_TXT_id; otherwise that field keeps its earlier value.
                            var PRT_Nivo_TXT = db.Table<PRT_Nivo_TXT>().Where(t => t._id_IDNivo_parent == getParentNivoID).FirstOrDefault();
                            if (PRT_Nivo_TXT != null)
                            {
                                NivoPart.Prt_Nivo_TXT_id = PRT_Nivo_TXT._id;
                            }

                            //update
                            NivoPart.NivoTreeEdit = mFunctions.VrniStatusAtributaNivojaEditLock(((PopisiViewModel)DataContext).NivoTreeEdit, ((PopisiViewModel)DataContext).NivoTreeLock, "");
                            // Each edit flag comes from the view model's matching Edit and Lock
                            // pair, combined by mFunctions.VrniStatusAtributaNivojaEditLock.
                            NivoPart.NivoTreeAdmPodEdit = mFunctions.VrniStatusAtributaNivojaEditLock(((PopisiViewModel)DataContext).NivoTreeAdmPodEdit, ((PopisiViewModel)DataContext).NivoTreeAdmPodLock, "");
                            NivoPart.OpomEdit = mFunctions.VrniStatusAtributaNivojaEditLock(((PopisiViewModel)DataContext).NivoOpomEdit, ((PopisiViewModel)DataContext).NivoOpomLock, "");
                            NivoPart.PopProcLasEdit = mFunctions.VrniStatusAtributaNivojaEditLock(((PopisiViewModel)DataContext).NivoPopProcLasEdit, ((PopisiViewModel)DataContext).NivoPopProcLasLock, "");
                            NivoPart.DDVProcLasEdit = mFunctions.VrniStatusAtributaNivojaEditLock(((PopisiViewModel)DataContext).NivoDDVProcLasEdit, ((PopisiViewModel)DataContext).NivoDDVProcLasLock, "");
                            NivoPart.CenaPonBrezPopLasEdit = mFunctions.VrniStatusAtributaNivojaEditLock(((PopisiViewModel)DataContext).CenaPonBrezPopLasEdit, ((PopisiViewModel)DataContext).NivoCenaPonBrezPopLas_Lock, "");

                            // Zap always advances by one. ZapDok + 1 stays null once ZapDok is
                            // null, for example after dropping behind a row without ZapDok, so
                            // every new row in that drop gets a null ZapDok.
                            Zap = Zap + 1;
                            ZapDok = ZapDok + 1;
                        }

                        // The commit comes before any change to PrtNivo, so the in-memory
                        // collection is touched only after the rows are stored.
                        db.Commit();
                        ((PopisiViewModel)DataContext).DragDropSkrijSplashScreen();


                        // Only drags whose first row is a level update PrtNivo here. Levels
                        // created by this drop are added with edit rights on, then the shifted
                        // levels are updated in ascending order of their new Zap.
                        if (NivojiDragDrop[0].IDS_NivoTip == (int)DataAccess.NivoTip.Nivo)
                        {
                            //refresh tipov1
                            foreach (Prt_Nivo PrtNivoTemp in DropNivojiTip1)
                            {
                                PrtNivoTemp.NivoTreeAdmPodEdit = true;
                                PrtNivoTemp.NivoTreeEdit = true;
                                ((PopisiViewModel)DataContext).PrtNivo.Add(PrtNivoTemp);
                            }
                            foreach (NivoZap nb1 in zapisi.OrderBy(z => z.Zap))
                            {
                                Prt_Nivo pd = ((PopisiViewModel)DataContext).PrtNivo.Where(x => x._id == nb1._id).FirstOrDefault();

                                //ta mora biti brisan in ponovno dodan da gre writeback :)
                                ((PopisiViewModel)DataContext).PrtNivo.Remove(pd);
                                pd.Zap = nb1.Zap;
                                ((PopisiViewModel)DataContext).PrtNivo.Add(pd);



                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // The order is: log, hide the splash screen, show the message, roll back,
                        // mark the event handled. The finally block still runs after this return
                        // and closes the connection.
                        nlog.Error(ex, "vgrdNivoDet2_DropRecord");
                        ((PopisiViewModel)DataContext).DragDropSkrijSplashScreen();
                        System.Windows.MessageBox.Show(ex.Message);
                        db.Rollback();
                        e.Handled = true;
                        return;
                    }
                    finally
                    {
                        // This runs after a successful commit and after the catch's return alike,
                        // so an opened connection is closed on both paths.
                        db.Close();

                        // Only a drop onto a ListBoxEdit refreshes the grid buttons, then moves
                        // tree focus one handle back and returns it to the original row. That sets
                        // the focused row again, and the drop is marked handled.
                        if (sender.GetType() == typeof(ListBoxEdit))
                        {
                            NastaviVidljivostTipkGrida();
                            ListBoxEdit TargetListBox = sender as ListBoxEdit;
                            int oldFocus1 = treeListViewPrtNivo.FocusedRowHandle;
                            treeListViewPrtNivo.FocusedRowHandle = oldFocus1 - 1;
                            treeListViewPrtNivo.FocusedRowHandle = oldFocus1;

                            e.Handled = true;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                ((PopisiViewModel)DataContext).DragDropSkrijSplashScreen();
                nlog.Error(ex, "vgrdNivoDet2_DropRecord");

            }


        }

        /// <summary>
        /// Inserts a copy of n under the parent idNivoPrej in document dok, using the caller's open
        /// connection and transaction, and returns the new row's id. An item with WSP values gets
        /// those values copied to the new id. For a level, each child of the original found in
        /// SeznamPostavkNivo is copied recursively under the new level, with Zap 1, 2, 3 in list
        /// order and no ZapDok, so the whole subtree is rebuilt.
        /// </summary>
        private int VpisiNivoDragDropSeznam(Prt_Nivo n, int Zap, int? idNivoPrej, Prt_Dok dok, SQLite.SQLiteConnection db, int? ZapDok = null)
        {
            // The source IDNivo is kept because the child lookup below must search by the original
            // level's id, not the new one.
            int? StarNivoID = n.IDNivo;

            // A negative parent id gives a null IDNivoPrej, while IDNivoPrejCase keeps the value
            // as passed; a null parent stays null in both fields.
            Prt_Nivo novNivo = new Prt_Nivo()
            {
                IDNivo = 1,
                IDNivoPrej = idNivoPrej < 0 ? (int?)null : idNivoPrej,
                IDNivoPrejCase = idNivoPrej,
                _id_IDDok_parent = ((PopisiViewModel)DataContext).SelectedItemsDok._id,
                Zap = Zap,
                ZapDok = ZapDok,
                IDS_NivoVrs = n.IDS_NivoVrs,
                IDS_NivoTip = n.IDS_NivoTip,
                Kol = n.Kol,
                IDS_MerEnot_SourceID = n.IDS_MerEnot_SourceID,
                CenaPpd = n.CenaPpd,
                Sif = n.Sif,
                IDS_NivoPostTip = n.IDS_NivoPostTip,
                IDS_Jez = n.IDS_Jez,
                Opis = n.Opis,
                KrOpis = n.KrOpis,
                OrgOpis = n.OrgOpis,
                OrgOpom = n.OrgOpom,
                Opom = n.Opom,
                DopoOpis = n.DopoOpis,
                XpertBazaSource = n.XpertBazaSource,
                XpertWebApiWebId = n.XpertWebApiWebId,
                WBSOpis = n.WBSOpis,
                ImagePath = n.ImagePath
            };

            // Web-API fields are copied only for items that carry WSP values, and PRTWPF_WebID is
            // also written onto the source object n.
            if (n.IDS_NivoTip == (int)DataAccess.NivoTip.Postavka && n.PRT_NivoWSPVred.Count > 0)
            {
                novNivo.SifraWebApi = n.SifraWebApi;
                novNivo.PRTWPF_WebID = n.XpertWebApiWebId;
                novNivo.OznWSP = n.OznWSP;
                n.PRTWPF_WebID = n.XpertWebApiWebId;
            }

            // The returned database id becomes both _id and IDNivo of the new row and is the owner
            // key for its WSP values and children.
            int getNivoid = DataAccess.Prt_Nivo_Add_DragDrop_SeznamPostavk(db, novNivo, dok);

            novNivo._id = getNivoid;
            novNivo.IDNivo = getNivoid;

            if (n.IDS_NivoTip == (int)DataAccess.NivoTip.Postavka)
            {
                if (n.PRT_NivoWSPVred.Count > 0)
                {


                    // Each WSP value is inserted as a new row owned by the new item, with
                    // lastChange set to the current local time as text.
                    foreach (PRT_NivoWSPVred nv in n.PRT_NivoWSPVred)
                    {
                        PRT_NivoWSPVred prtWspData = new PRT_NivoWSPVred();
                        prtWspData.Dopo = nv.Dopo;
                        prtWspData.IDNivoWSPVred = nv.IDNivoWSPVred;
                        prtWspData.IDS_VrsDel = nv.IDS_VrsDel;
                        prtWspData.IDWSPGru = nv.IDWSPGru;
                        prtWspData.IDWSPKor = nv.IDWSPKor;
                        prtWspData.IDWSPSkup = nv.IDWSPSkup;
                        prtWspData.IDWSPVred = nv.IDWSPVred;
                        prtWspData.Vred = nv.Vred;
                        prtWspData._IdNivo = novNivo._id;
                        prtWspData.lastChange = System.DateTime.Now.ToString();
                        db.Insert(prtWspData);
                    }

                }



            }

            // New levels are also collected in DropNivojiTip1 so the drop handler can add them to
            // PrtNivo after the commit. Recursion goes as deep as the level tree. Example: a level
            // with children A, B, C creates three rows with Zap 1, 2, 3 under the new level's id.
            if (n.IDS_NivoTip == (int)DataAccess.NivoTip.Nivo)
            {
                DropNivojiTip1.Add(novNivo);
                // Children come from the view model's SeznamPostavkNivo, not from the database, so
                // only rows loaded there are copied.
                List<Prt_Nivo> OriginalChildren = ((PopisiViewModel)DataContext).SeznamPostavkNivo.Where(s => s.IDNivoPrej == StarNivoID).ToList();
                int zapDok2 = 0;
                foreach (Prt_Nivo NivojiTip1 in OriginalChildren)
                {
                    zapDok2++;
                    VpisiNivoDragDropSeznam(NivojiTip1, zapDok2, novNivo._id, dok, db);

                }

            }

            return getNivoid;

        }

        /// <summary>
        /// Sets up comboNivoPostTip when it loads. It gets the edit colour when the column is
        /// editable, is bound to lNivoPostTip with the focused row's IDS_NivoPostTip as an int, and
        /// is editable only when the selected detail row has NivoTreeAdmPodEdit and
        /// nGridNivoOdkleni is unchecked. LoadingPodatkov stays true during setup and is reset on
        /// both the normal and the error path.
        /// </summary>
        private void comboNivoPostTip_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                LoadingPodatkov = true;
                ComboBoxEdit combo = sender as ComboBoxEdit;

                //barva ozadja

                bool bEdit = false;
                DataAccess.txtEditLastnosti tl = this.PreberiTxtLastnosti(combo.Name);
                // A null editKolona makes this cast throw; the catch then logs it and resets
                // LoadingPodatkov.
                bEdit = (bool)tl.editKolona;
                if (bEdit && ((PopisiViewModel)DataContext).PrikaziBarvoKoloneDet)
                {
                    // pEditBarva holds a colour name; its ARGB channels from System.Drawing are
                    // copied into a WPF colour for the brush.
                    System.Drawing.Color drawingColorB = System.Drawing.Color.FromName(((PopisiViewModel)DataContext).pEditBarva);
                    combo.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(drawingColorB.A, drawingColorB.R, drawingColorB.G, drawingColorB.B));
                }


                // Without a current row in grdNivoDet2, only the background step above applies.
                if (grdNivoDet2.CurrentItem != null)
                {
                    if (combo.Name.Contains("NivoPostTip"))
                    {
                        if (combo.Name == "comboNivoPostTip")
                        {
                            combo.ItemsSource = ((PopisiViewModel)DataContext).lNivoPostTip;
                            combo.DisplayMember = "DolgNaziv";
                            combo.ValueMember = "IDS_NivoPostTip";

                            if (((Prt_Nivo)grdNivoDet2.CurrentItem).IDS_NivoPostTip != null)
                            {
                                // The cell value is read as text and converted to int, so
                                // EditValue matches the numeric ValueMember IDS_NivoPostTip.
                                string prt_nivotip = grdNivoDet2.GetFocusedRowCellValue("IDS_NivoPostTip").ToString();
                                if (!string.IsNullOrEmpty(prt_nivotip))
                                {
                                    combo.EditValue = Convert.ToInt32(prt_nivotip);
                                }
                            }
                            // Edit rights are read from SelectedPrtNivoDet[0], not from
                            // CurrentItem. IsChecked must be exactly false; true or null leaves
                            // the combo read-only.
                            if (((PopisiViewModel)DataContext).SelectedPrtNivoDet[0].NivoTreeAdmPodEdit == true)
                            {
                                if (nGridNivoOdkleni.IsChecked == false)
                                    combo.IsReadOnly = false;
                                else combo.IsReadOnly = true;
                            }
                            else combo.IsReadOnly = true;

                        }

                    }
                }

                LoadingPodatkov = false;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "comboNivoPostTip_Loaded_Error");
                LoadingPodatkov = false;
            }
        }

        /// <summary>
        /// Sets up comboMerEnot in the same way, using lMerEnote with IDS_MerEnot_SourceID as both
        /// display and value, and a string EditValue. A focused row with a non-empty SifraWebApi
        /// loses the edit colour and always leaves the combo read-only.
        /// </summary>
        private void comboMerEn_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                LoadingPodatkov = true;
                ComboBoxEdit combo = sender as ComboBoxEdit;
                bool bEdit = false;
                bool isificraWebAPI = false;

                //barva ozadja
                DataAccess.txtEditLastnosti tl = this.PreberiTxtLastnosti(combo.Name);
                bEdit = (bool)tl.editKolona;


                if (grdNivoDet2.CurrentItem != null)
                {

                    // For rows with a web-API code, bEdit is cleared before the colouring step so
                    // no highlight is applied, and isificraWebAPI forces read-only below whatever
                    // the row's rights are.
                    if (grdNivoDet2.CurrentItem != null && combo.Name.Contains("MerEn") && ((Prt_Nivo)grdNivoDet2.CurrentItem).SifraWebApi != null && !string.IsNullOrEmpty(grdNivoDet2.GetFocusedRowCellValue("SifraWebApi").ToString()))
                    {
                        bEdit = false;
                        isificraWebAPI = true;

                    }
                }

                if (bEdit && ((PopisiViewModel)DataContext).PrikaziBarvoKoloneDet)
                {
                    System.Drawing.Color drawingColorB = System.Drawing.Color.FromName(((PopisiViewModel)DataContext).pEditBarva);
                    combo.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(drawingColorB.A, drawingColorB.R, drawingColorB.G, drawingColorB.B));
                }

                if (grdNivoDet2.CurrentItem != null)
                {


                    if (combo.Name.Contains("MerEn"))
                    {
                        if (combo.Name == "comboMerEnot")
                        {
                            combo.ItemsSource = ((PopisiViewModel)DataContext).lMerEnote;
                            combo.DisplayMember = "IDS_MerEnot_SourceID";
                            combo.ValueMember = "IDS_MerEnot_SourceID";

                            if (((Prt_Nivo)grdNivoDet2.CurrentItem).IDS_MerEnot_SourceID != null)
                            {
                                string prt_nivotip = grdNivoDet2.GetFocusedRowCellValue("IDS_MerEnot_SourceID").ToString();
                                if (!string.IsNullOrEmpty(prt_nivotip))
                                {
                                    // The value stays a string here, unlike the int used for
                                    // comboNivoPostTip, matching the string ValueMember.
                                    combo.EditValue = prt_nivotip;
                                }
                            }
                            if (((PopisiViewModel)DataContext).SelectedPrtNivoDet[0].NivoTreeAdmPodEdit == true)
                            {
                                if (nGridNivoOdkleni.IsChecked == false)
                                {
                                    // The combo is editable only when three things hold:
                                    // NivoTreeAdmPodEdit is true, nGridNivoOdkleni is unchecked,
                                    // and the row has no web-API code.
                                    if (isificraWebAPI == false) combo.IsReadOnly = false;
                                    else combo.IsReadOnly = true;
                                }
                                else combo.IsReadOnly = true;
                            }
                            else combo.IsReadOnly = true;

                        }

                    }
                }
                LoadingPodatkov = false;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "comboMerEn_Loaded_Error");
                LoadingPodatkov = false;
            }
        }
    }
}
