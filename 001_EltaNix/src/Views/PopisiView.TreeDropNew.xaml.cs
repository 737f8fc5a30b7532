/*
 * Handles a drop of one or more Prt_Nivo records onto the treeListViewPrtNivo tree and turns it
 * into parent links and sibling order numbers (Zap). The path is chosen by
 * NivojiDragDrop[0].Sender. Records dragged in from treeSeznamPostavk are written as new rows
 * through VpisiNivoDragDropSeznam inside one SQLite transaction, after the Zap of siblings at or
 * behind the insert point is shifted; the PopisiViewModel collection and the detail grids are then
 * brought up to date. Records from any other sender are moved: their new parent and Zap, and the
 * renumbered siblings, are collected as Prt_NivoDragDrop entries and handed to
 * DataAccess.TreeviewPopisiVpisiDragDrop. Both paths take the parent from the drop target and the
 * position from DropPosition, and use class fields such as NivojiDragDrop, DropNivojiTip1 and
 * idNivoPrej_Zaporedje that are not local to this method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using EltaNix.Properties;
using Application = System.Windows.Application;
using SQLite;


namespace EltaNix.Views
{
    public partial class PopisiView : UserControl
    {
        // Drag&Drop izbrisa prt_nivoji
        private void treeListViewPrtNivo_DropRecordNew(object sender, DevExpress.Xpf.Core.DropRecordEventArgs e)
        {
            int i;
            int c;
            
            // Per-drop state is reset first so values from an earlier drop do not carry over;
            // IzSeznamPostavkInsideTreeView is set to true again only for an Inside drop from the
            // item list.
            OsveziNode = null;
            IzSeznamPostavkInsideTreeView = false;
            
            int PovecajZapNa = 1;
            PrejemnikDragDrop = "treeListViewPrtNivo";

            ((App)Application.Current).pOsveziIDNivo = null;

            // Both paths cast this payload to RecordDragDropData and enumerate its Records, so the
            // drag must carry that type.
            object data = e.Data.GetData(typeof(RecordDragDropData));

            // Collects the new parent and Zap values on the move path; these entries, not the
            // Prt_Nivo objects, are what DataAccess.TreeviewPopisiVpisiDragDrop receives.
            List<Prt_NivoDragDrop> PrtNivoiDragDrop = new List<Prt_NivoDragDrop>();
            
            // _id values of records that already have their new Zap, so the sibling renumbering
            // that follows leaves them out.
            List<int> ObdelaniNivoji = new List<int>();

            // A drop without a target record has no parent or position to work from, so it is
            // logged and refused before anything is changed.
            if (e.TargetRecord == null)
            {
                nlog.Error("TreeView ni oznacen - oznaci treeview. Datum: " + DateTime.Now + "");
                MessageBox.Show(EltaNix.Properties.Resources.PonudbaOznaciteTreeView);
                return;
            }

            // By default the records go under the target's own parent, so After and Before drops
            // land among the target's siblings; an Inside drop from the item list replaces this
            // with the target's IDNivo. The value is read with .Value, so the target must have
            // one.
            idNivoPrej_Zaporedje = ((Prt_Nivo)e.TargetRecord).IDNivoPrejCase.Value;

            
            #region seznam postavk - tree

            // Records from the item list tree are inserted as new rows rather than moved; the
            // sender of the first dragged entry decides the path for the whole drop.
            if (NivojiDragDrop[0].Sender == "treeSeznamPostavk")
            {
                ((App)Application.Current).pOsveziIDNivo = idNivoPrej_Zaporedje;

                // k is the Zap given to the first inserted record and grows by one per record;
                // povecaj is how far existing siblings are shifted to make room.
                int k = 0;
                int PovecajZapOd = 0;
                int povecaj = 1;

                // DropNivojiTip1 is emptied here and read after the commit, where each entry it
                // then holds is added to the view model's PrtNivo.
                DropNivojiTip1.Clear();
                
                //pri drag&drop izbrsu - mora nivoje z atributom TIP=1 vpisat na novo tudi v seznam. 
                //treba je preveriti tocen zaporedni broj vpisanega
                //varianta 2 - ni potrebno voditi za vsakim nivojem. Ko vpise prvi nivo tipa 1 vpise podloge in ko jih voda zapise v seznam (tabela drop_tip1_nivoji)


                SQLiteConnection EntityManager = mFunctions.SQLConnection();

                // The parent document is the one selected in the view model; its row is read
                // before the transaction and passed to every insert.
                int idDokParent = ((PopisiViewModel)this.DataContext).SelectedItemsDok._id;

                // preberi podatke o dokumentu
                Prt_Dok ObjPrtDok = EntityManager.Table<Prt_Dok>().Where(t => t._id == idDokParent).FirstOrDefault();
                // One transaction covers the sibling shift and all inserts, so a failure rolls
                // them back together in the catch block below.
                EntityManager.BeginTransaction();

                try
                {
                    ((PopisiViewModel)this.DataContext).DragDropPrikaziSplashScreen();
                   
                    if (e.TargetRecord != null)
                    {
                        // i is the target's Zap, or 1 when it has none.
                        i = ((Prt_Nivo)e.TargetRecord).Zap.HasValue == true ? ((Prt_Nivo)e.TargetRecord).Zap.Value : 1;
                    }
                    else
                    {
                        i = 1;
                    }
                    c = ((Prt_Nivo)e.TargetRecord).Zap.HasValue == true ? ((Prt_Nivo)e.TargetRecord).Zap.Value : 0; // dodatki
                    int c1 = c;

                    // ce ni drag drop znotraj treeview - ampak gre za vnos iz seznma postavk treeview
                    if (e.DropPosition == DevExpress.Xpf.Core.DropPosition.After || e.DropPosition == DevExpress.Xpf.Core.DropPosition.Append)
                    {
                        // vstavit je potrebno na najvsji zaporedni broj pri obstojecim nivoji v treeListu
                        
                        c++;
                        c1 = c;
                        // After or Append inserts behind the target: with the target at Zap 3 the
                        // first new record gets k = 4.
                        k = i + 1;
                        PovecajZapOd = i + 1;
                        
                    }
                    else if (e.DropPosition == DevExpress.Xpf.Core.DropPosition.Before)
                    {
                        c--;
                        c1 = c;
                        // Before takes the target's own Zap, so for type-1 inserts the target
                        // itself is among the siblings shifted below: target at Zap 3 gives k = 3,
                        // and the target moves to 3 + povecaj.
                        k = i;
                        PovecajZapOd = i;
                    }
                    else if (e.DropPosition == DevExpress.Xpf.Core.DropPosition.Inside)
                    {
                        // Inside makes the target the new parent and appends after its last child,
                        // so k becomes the highest child Zap plus one.
                        IzSeznamPostavkInsideTreeView = true;
                        c = 10000;

                        // z n ujamem vse
                        idNivoPrej_Zaporedje = ((Prt_Nivo)e.TargetRecord).IDNivo.Value;

                        // For a type-1 record the maximum is taken from the in-memory collection
                        // and only over type-1 children.
                        if (NivojiDragDrop[0].IDS_NivoTip == (int)DataAccess.NivoTip.Nivo)
                        {
                            int? MaxZap;

                            // A negative parent means top level. There the maximum is taken over
                            // type-1 entries that have no parent (IDNivoPrej null).
                            if (idNivoPrej_Zaporedje < 0)
                            {                                
                                MaxZap = ((PopisiViewModel)this.DataContext).PrtNivo.Where(t => t.IDNivoPrej == null && t.IDS_NivoTip == (int)DataAccess.NivoTip.Nivo).OrderByDescending(o => o.Zap).Select(s => s.Zap).FirstOrDefault();                                
                            }
                            else
                            {                                
                                MaxZap = ((PopisiViewModel)this.DataContext).PrtNivo.Where(t => t.IDNivoPrejCase == idNivoPrej_Zaporedje && t.IDS_NivoTip == (int)DataAccess.NivoTip.Nivo).OrderByDescending(o => o.Zap).Select(s => s.Zap).FirstOrDefault();
                            }
                            
                            // No type-1 child yet means numbering starts at 1; otherwise children
                            // at Zap 1, 2 and 5 give k = 6.
                            if (MaxZap == null)
                            {
                                c = 1;
                                k = 1;
                            }
                            else
                            {
                                c = MaxZap.Value + 1;
                                k = MaxZap.Value + 1;
                            }
                        }
                        else
                        {
                            // Other types look up the maximum in the database over all children of
                            // the target within this document, of any type; the query runs on the
                            // connection that holds the open transaction.
                            List<Prt_Nivo> sql_result = EntityManager.Query<Prt_Nivo>("select zap from prt_nivo where _id_iddok_parent = ? and idnivoprej = ? order by zap desc limit 1", ObjPrtDok._id, ((Prt_Nivo)e.TargetRecord).IDNivo.Value);

                            // An empty result means the target has no children yet, so numbering
                            // starts at 1.
                            if (sql_result.Count == 0)
                            {
                                c = 1;
                                k = 1;
                            }
                            else
                            {
                                c = sql_result[0].Zap.Value + 1;
                                k = sql_result[0].Zap.Value + 1;
                            }
                        }
                    }

                    ((PopisiViewModel)this.DataContext).DragDropSkrijSplashScreen();

                    // Type-1 siblings whose Zap was shifted, with their new Zap, so their view
                    // model copies can be put back into the collection after the commit.
                    List<NivoZap> NovPovecajZap = new List<NivoZap>();
                    
                    int? idNivoPrej = null;
                    // Type-1 inserts shift existing siblings to make room; other types are written
                    // at k and no sibling is shifted.
                    if (NivojiDragDrop[0].IDS_NivoTip == (int)DataAccess.NivoTip.Nivo)
                    {

                        // nivo tipa 1 je lahko vstavljen med druge nivoje tipa 1 ali pa samo kot prvi nivo pod poznane
                        // zato se modificirajo podatki v zaporedju samo za nivoje tipa 1 in sicer za toliko kot je hkrati prestavljenih nivojev
                        povecaj = NivojiDragDrop.Count;

                       
                       // The shift is skipped only for an Inside drop at top level. An Inside drop
                       // elsewhere still runs it, but k is already past the highest type-1 child,
                       // so only children of other types at or above k move.
                       if (IzSeznamPostavkInsideTreeView == false || idNivoPrej_Zaporedje >= 0) 
                        {
                            // The first dragged entry is excluded from the shift. The target's
                            // siblings from the insert point on are shifted.
                            foreach (var o in ((PopisiViewModel)this.DataContext).PrtNivo.Where(t => t._id != NivojiDragDrop[0]._id && t.IDNivoPrejCase == idNivoPrej_Zaporedje && t.Zap >= k).OrderBy(o => o.Zap).ToList())
                            {
                                Prt_Nivo o1 = o;
                                // Each sibling is reread from the database so the update writes
                                // the stored row; its in-memory copy then gets the same Zap.
                                Prt_Nivo ObjPrt_Nivo = EntityManager.Table<Prt_Nivo>().Where(d => d._id == o1._id).FirstOrDefault();

                                // A sibling with no row in the database is left unchanged in
                                // memory.
                                if (ObjPrt_Nivo != null)
                                {
                                    // Example: three dragged records (povecaj = 3) and k = 4 move
                                    // siblings at Zap 4 and 5 to 7 and 8, leaving 4 to 6 free for
                                    // the inserts.
                                    var novZap = ObjPrt_Nivo.Zap.Value + povecaj; ;
                                    ObjPrt_Nivo.Zap = novZap;
                                    EntityManager.Update(ObjPrt_Nivo);

                                    // v foreachu v obstojecem gridu se nariso na novo - tako da v naslednji foreach se obstojecim povečajo za pogoj, da je >= od novega nivoja 
                                    o.Zap = novZap; // novZap - isti kot pri podatkih iz DB

                                    // Only shifted type-1 entries are remembered for the re-insert
                                    // step after the commit.
                                    if (ObjPrt_Nivo.IDS_NivoTip == (int)DataAccess.NivoTip.Nivo)
                                    {
                                        NovPovecajZap.Add(new NivoZap() { _id = ObjPrt_Nivo._id, Zap = novZap });
                                        
                                        idNivoPrej = ObjPrt_Nivo.IDNivoPrejCase;
                                    }
                                }
                            }
                        }

                        // spravi v bazo

                        foreach (Prt_Nivo o1 in ((RecordDragDropData)data).Records)
                        {
                            Prt_Nivo ObjPrtNivo = (Prt_Nivo)o1.Clone();

                            int vrniIDNivo;

                            // Each record is written at Zap k under the chosen parent in this
                            // document, inside the open transaction; k then advances by one, so
                            // the dragged order is kept.
                            vrniIDNivo = VpisiNivoDragDropSeznam(o1, k, idNivoPrej_Zaporedje, ObjPrtDok, EntityManager);

                            k++;
                        }

                        // The commit comes before the view model is touched, so the collection
                        // changes only once the rows are stored.
                        EntityManager.Commit();
                        
                        // dodaj nove v seznam

                        foreach (var r in DropNivojiTip1)
                        {
                            // Edit and lock status for each column comes from the view model's
                            // current settings, the same as on the non-type-1 insert path below.
                            r.NivoTreeEdit = mFunctions.VrniStatusAtributaNivojaEditLock(((PopisiViewModel)this.DataContext).NivoTreeEdit, ((PopisiViewModel)this.DataContext).NivoTreeLock, "");
                            r.NivoTreeAdmPodEdit = mFunctions.VrniStatusAtributaNivojaEditLock(((PopisiViewModel)this.DataContext).NivoTreeAdmPodEdit, ((PopisiViewModel)this.DataContext).NivoTreeAdmPodLock, "");
                            r.OpomEdit = mFunctions.VrniStatusAtributaNivojaEditLock(((PopisiViewModel)this.DataContext).NivoOpomEdit, ((PopisiViewModel)this.DataContext).NivoOpomLock, "");
                            r.PopProcLasEdit = mFunctions.VrniStatusAtributaNivojaEditLock(((PopisiViewModel)this.DataContext).NivoPopProcLasEdit, ((PopisiViewModel)this.DataContext).NivoPopProcLasLock, "");
                            r.DDVProcLasEdit = mFunctions.VrniStatusAtributaNivojaEditLock(((PopisiViewModel)this.DataContext).NivoDDVProcLasEdit, ((PopisiViewModel)this.DataContext).NivoDDVProcLasLock, "");
                            r.CenaPonBrezPopLasEdit = mFunctions.VrniStatusAtributaNivojaEditLock(((PopisiViewModel)this.DataContext).CenaPonBrezPopLasEdit, ((PopisiViewModel)this.DataContext).NivoCenaPonBrezPopLas_Lock, "");

                            ((PopisiViewModel)this.DataContext).PrtNivo.Add(r);
                        }
                                                
                        // najprej se popravi indexi v observablecollectionu 
                        foreach (var nb2 in NovPovecajZap.OrderBy(t => t.Zap))
                        {
                            // Shifted entries are taken out of PrtNivo and added again with their
                            // new Zap, in ascending Zap order, so the collection reports a change
                            // for each of them.
                            Prt_Nivo OObjPrt_Nivo = ((PopisiViewModel)this.DataContext).PrtNivo.Where(o => o._id == nb2._id).FirstOrDefault();
                            ((PopisiViewModel)this.DataContext).PrtNivo.Remove(OObjPrt_Nivo);

                            OObjPrt_Nivo.Zap = nb2.Zap;
                            ((PopisiViewModel)this.DataContext).PrtNivo.Add(OObjPrt_Nivo);
                        }

                        // Marking the event handled keeps the grid from running its own drop
                        // processing on top of these changes.
                        e.Handled = true;
                    }
                    else
                    {
                        // Set once any record was written, and used to decide whether the detail
                        // grid needs to be reread.
                        bool izpisPopis = false;
                        foreach (Prt_Nivo o in (((RecordDragDropData)data).Records))
                        {
                            Prt_Nivo ObjPrtNivo = (Prt_Nivo)o.Clone();

                            // zapisi v bazo nov vpis modnosti dokumenta
                            int vrniIDNivo;

                            // Non-type-1 records are written at k without shifting siblings; the
                            // call returns the id of the new row.
                            vrniIDNivo = VpisiNivoDragDropSeznam(o, k, idNivoPrej_Zaporedje, ObjPrtDok, EntityManager);

                            ObjPrtNivo.Zap = k;

                            // v sql je treba nastaviti idnivoprej (compare z 0)
                            ObjPrtNivo.IDNivoPrej = idNivoPrej_Zaporedje >= 0 ? idNivoPrej_Zaporedje : (int?)null;
                            // IDNivoPrejCase keeps the parent key as it is, even when negative,
                            // while IDNivoPrej above gets null for a negative key.
                            ObjPrtNivo.IDNivoPrejCase = idNivoPrej_Zaporedje;
                            ObjPrtNivo._id_IDDok_parent = ((PopisiViewModel)this.DataContext).SelectedItemsDok._id;

                            ObjPrtNivo.NivoTreeEdit = mFunctions.VrniStatusAtributaNivojaEditLock(((PopisiViewModel)this.DataContext).NivoTreeEdit, ((PopisiViewModel)this.DataContext).NivoTreeLock, "");
                            ObjPrtNivo.NivoTreeAdmPodEdit = mFunctions.VrniStatusAtributaNivojaEditLock(((PopisiViewModel)this.DataContext).NivoTreeAdmPodEdit, ((PopisiViewModel)this.DataContext).NivoTreeAdmPodLock, "");
                            ObjPrtNivo.OpomEdit = mFunctions.VrniStatusAtributaNivojaEditLock(((PopisiViewModel)this.DataContext).NivoOpomEdit, ((PopisiViewModel)this.DataContext).NivoOpomLock, "");
                            ObjPrtNivo.PopProcLasEdit = mFunctions.VrniStatusAtributaNivojaEditLock(((PopisiViewModel)this.DataContext).NivoPopProcLasEdit, ((PopisiViewModel)this.DataContext).NivoPopProcLasLock, "");
                            ObjPrtNivo.DDVProcLasEdit = mFunctions.VrniStatusAtributaNivojaEditLock(((PopisiViewModel)this.DataContext).NivoDDVProcLasEdit, ((PopisiViewModel)this.DataContext).NivoDDVProcLasLock, "");
                            ObjPrtNivo.CenaPonBrezPopLasEdit = mFunctions.VrniStatusAtributaNivojaEditLock(((PopisiViewModel)this.DataContext).CenaPonBrezPopLasEdit, ((PopisiViewModel)this.DataContext).NivoCenaPonBrezPopLas_Lock, "");

                            // The clone takes the id returned by the insert as both its key and
                            // its IDNivo.
                            ObjPrtNivo._id = vrniIDNivo;
                            ObjPrtNivo.IDNivo = vrniIDNivo;


                            k++;
                            izpisPopis = true;
                        }


                        // All rows of this path are committed together before any detail grid is
                        // refreshed.
                        EntityManager.Commit();

                        // The detail is reloaded only when the selected tree entry is the drop
                        // target; SelectedPrtNivo must hold at least one entry here. grdNivoDet2
                        // is rebound by clearing ItemsSource first, so it picks up the reloaded
                        // PrtNivoDet.
                        if (izpisPopis == true)
                        {
                            // če spreminjam trenutno nivojo, potem se prebere nivo detail

                            if (((PopisiViewModel)this.DataContext).SelectedPrtNivo[0].IDNivo == ((Prt_Nivo)e.TargetRecord).IDNivo)
                            {
                                ((PopisiViewModel)this.DataContext).PreberiPrtNivoDetail(((Prt_Nivo)e.TargetRecord).IDNivo.Value);

                                ((DataControlBase)grdNivoDet2).ItemsSource = null;
                                ((DataControlBase)grdNivoDet2).ItemsSource = ((PopisiViewModel)this.DataContext).PrtNivoDet;
                            }
                        }

                        e.Handled = true;
                    }
                    // After an Inside drop from the item list, detail is refreshed only when both
                    // detail grids are hidden or collapsed, and only for type-1 records;
                    // NastaviVidljivostTipkGrida runs in that case whatever the type.
                    if (IzSeznamPostavkInsideTreeView == true)
                    {
                        if (grdNivoDet1.Visibility == Visibility.Hidden || grdNivoDet1.Visibility == Visibility.Collapsed)
                        {
                            if (grdNivoDet2.Visibility == Visibility.Hidden || grdNivoDet2.Visibility == Visibility.Collapsed)
                            {
                                if (NivojiDragDrop[0].IDS_NivoTip == (int)DataAccess.NivoTip.Nivo)
                                {
                                    ((PopisiViewModel)this.DataContext).PreberiPrtNivoDetail(((Prt_Nivo)e.TargetRecord).IDNivo.Value);                                   
                                }

                                NastaviVidljivostTipkGrida();
                            }
                        }
                    }

                    // ce je treeListViewPrtNivo.FocusedNode != nul in je nivo tipa 1 potem se vidijo tipke za V DokArtikli in V Popis 
                    if (treeListViewPrtNivo.FocusedNode != null)
                    {
                        if (NivojiDragDrop[0].IDS_NivoTip == (int)DataAccess.NivoTip.Nivo)
                        {
                            // The focused node's content is taken as a Prt_Nivo; detail is reread
                            // only when that node is the parent the records were written under.
                            Prt_Nivo nPrtNivo = (Prt_Nivo)treeListViewPrtNivo.FocusedNode.Content;

                            // samo v primeru da je vpis v nivoji tipa 1 in ce smo hkrati v vpisi - prt_nivo_det.Visibility (visible)
                            if (nPrtNivo.IDNivo == idNivoPrej_Zaporedje)
                            {
                                ((PopisiViewModel)this.DataContext).PreberiPrtNivoDetail(nPrtNivo.IDNivo.Value);
                                NastaviVidljivostTipkGrida();
                            }
                        }

                    }

                }
                catch (Exception ex)
                {
                    ((PopisiViewModel)this.DataContext).DragDropSkrijSplashScreen();
                    // On any failure the splash screen is hidden, the message is shown, the
                    // transaction is rolled back and the error is logged.
                    MessageBox.Show(ex.Message);
                    // Undoes the sibling shift and the inserts made since BeginTransaction.
                    EntityManager.Rollback();
                    nlog.Error(ex, "Drop TreeViewPrtNivo");
                }
                finally
                {
                    // The connection is closed whether the drop succeeded or failed.
                    EntityManager.Close();
                }
            }
            #endregion

            #region drag znotraj treeview
            // da se drag&drop nahaja znotraj treeview popisa
            if (NivojiDragDrop[0].Sender != "treeSeznamPostavk")
            {
                // Any other sender means existing records are moved: only the parent, the parent
                // key and Zap change, counting on from the target's Zap, which must be set.
                c = ((Prt_Nivo)e.TargetRecord).Zap.Value; // dodatki
                // zap_inicialni keeps the target's original Zap, because c advances as records are
                // placed and the sibling filter below needs the original value.
                int zap_inicialni = ((Prt_Nivo)e.TargetRecord).Zap.Value;


                #region Drop after
                if (e.DropPosition == DevExpress.Xpf.Core.DropPosition.After)
                {
                    // Example: with the target at Zap 4 and two dragged records, they get Zap 5
                    // and 6 under the target's parent.
                    foreach (Prt_Nivo o in ((RecordDragDropData)data).Records)
                    {
                        c++;
                        // A negative parent key becomes a null IDNivoPrej, while IDNivoPrejCase
                        // keeps the key as it is.
                        o.IDNivoPrej = ((Prt_Nivo)e.TargetRecord).IDNivoPrej < 0 ? (int?)null : ((Prt_Nivo)e.TargetRecord).IDNivoPrej;
                        o.IDNivoPrejCase = ((Prt_Nivo)e.TargetRecord).IDNivoPrejCase;
                        o.Zap = c;

                        // The same values go into a Prt_NivoDragDrop entry, which is what reaches
                        // the database.
                        Prt_NivoDragDrop nPrtNivoDragDrop = new Prt_NivoDragDrop();

                        nPrtNivoDragDrop._id = o._id;
                        nPrtNivoDragDrop.IDNivoPrej = ((Prt_Nivo)e.TargetRecord).IDNivoPrej < 0 ? (int?)null : ((Prt_Nivo)e.TargetRecord).IDNivoPrej;
                        nPrtNivoDragDrop.IDNivoPrejCase = ((Prt_Nivo)e.TargetRecord).IDNivoPrejCase;
                        nPrtNivoDragDrop.Zap = c;
                        PrtNivoiDragDrop.Add(nPrtNivoDragDrop);

                        // da se ne popravlja v nadaljevanju
                        ObdelaniNivoji.Add(o._id);

                        // izbrisi nivoje, ki so posledica vpisa iz seznama v drag&drop
                        if (e.IsFromOutside == true)
                        {
                            ((PopisiViewModel)this.DataContext).PrtNivo.Remove(o);
                            // izbrisi tudi iz treeView
                            treeListViewPrtNivo.DeleteNode(treeListViewPrtNivo.GetNodeByKeyValue(o.IDNivo));

                            // After a drop from outside, each such record has been removed from
                            // PrtNivo and its tree node deleted, and OsvezenIdNivo holds the
                            // target's IDNivo.
                            OsvezenIdNivo = ((Prt_Nivo)e.TargetRecord).IDNivo.Value;
                            
                        }
                    }


                    // spravi nazaj v seznam obdelane nivoje
                    // s pogojem idnivoprej >= idnivoprej-kam-drag&drop 
                    // in sicer tako, da povecas za toliko kot je prestavljenih nivojev
                    var sortirani = ((PopisiViewModel)this.DataContext).PrtNivo.Where(t => !ObdelaniNivoji.Contains(t._id) && t.IDNivoPrejCase == idNivoPrej_Zaporedje && t.Zap > zap_inicialni).OrderBy(o => o.Zap).ToList();

                    // The target's siblings behind it that were not moved are renumbered
                    // consecutively after the moved ones, in their current Zap order. In the
                    // example above that starts at 7.
                    foreach (Prt_Nivo o1 in sortirani)
                    {
                        c++;
                        // podatke se spravi v bazo
                        Prt_NivoDragDrop nPrtNivoDragDrop = new Prt_NivoDragDrop();

                        nPrtNivoDragDrop._id = o1._id;
                        // The renumbered siblings keep their own parent links, except that
                        // IDNivoPrej is set to null when the drop parent is at top level.
                        nPrtNivoDragDrop.IDNivoPrej = idNivoPrej_Zaporedje < 0 ? (int?)null : o1.IDNivoPrej;
                        nPrtNivoDragDrop.IDNivoPrejCase = o1.IDNivoPrejCase;
                        nPrtNivoDragDrop.Zap = c;
                        PrtNivoiDragDrop.Add(nPrtNivoDragDrop);
                    }

                    // Nothing is written when no record was dragged and no sibling follows the
                    // target.
                    if (PrtNivoiDragDrop.Count > 0)
                    {
                        // All entries of this drop go to DataAccess.TreeviewPopisiVpisiDragDrop in
                        // one call; this path opens no connection or transaction of its own.
                        DataAccess.TreeviewPopisiVpisiDragDrop(PrtNivoiDragDrop);
                    }
                }
                #endregion

                #region Drop before
                if (e.DropPosition == DevExpress.Xpf.Core.DropPosition.Before)
                {
                    // Before gives the first dragged record the target's own Zap and the next ones
                    // the following numbers: a target at Zap 4 with two records gives 4 and 5.
                    bool skipFirst = true;

                    foreach (Prt_Nivo o in ((RecordDragDropData)data).Records)
                    {
                        if (skipFirst == true)
                            skipFirst = false;
                        else
                            c++;


                        // Here the target's IDNivoPrej is copied as it is, with no conversion of
                        // negative values.
                        o.IDNivoPrej = ((Prt_Nivo)e.TargetRecord).IDNivoPrej;
                        o.IDNivoPrejCase = ((Prt_Nivo)e.TargetRecord).IDNivoPrejCase;
                        o.Zap = c;

                        // vstavit je potrebno v tabelo prt_nivoji
                        // z zaporednim indexm povecat poz idnivoprej

                        Prt_NivoDragDrop nPrtNivoDragDrop = new Prt_NivoDragDrop();
                        nPrtNivoDragDrop._id = o._id;
                        nPrtNivoDragDrop.IDNivoPrej = ((Prt_Nivo)e.TargetRecord).IDNivoPrej;
                        nPrtNivoDragDrop.IDNivoPrejCase = ((Prt_Nivo)e.TargetRecord).IDNivoPrejCase;
                        nPrtNivoDragDrop.Zap = c;
                        PrtNivoiDragDrop.Add(nPrtNivoDragDrop);

                        ObdelaniNivoji.Add(o._id);

                        // izbrisi nivoje, ki so posledica vpisa iz seznama v drag&drop
                        if (e.IsFromOutside == true)
                        {
                            ((PopisiViewModel)this.DataContext).PrtNivo.Remove(o);

                            // izbrisi tudi iz treeView
                            treeListViewPrtNivo.DeleteNode(treeListViewPrtNivo.GetNodeByKeyValue(o.IDNivo));

                            OsvezenIdNivo = ((Prt_Nivo)e.TargetRecord).IDNivo.Value;
                        }
                    }


                    // spravi nazaj v seznam obdelane nivoje
                    // s pogojem idnivoprej >= idnivoprej-kam-drag&drop 
                    // in sicer tako, da povecas za toliko kot je prestavljenih nivojev
                    var sortirani = ((PopisiViewModel)this.DataContext).PrtNivo.Where(t => !ObdelaniNivoji.Contains(t._id) && t.IDNivoPrejCase == idNivoPrej_Zaporedje && t.Zap >= zap_inicialni).OrderBy(o => o.Zap).ToList();

                    // Siblings from the target's original Zap on, the target included, are placed
                    // after the moved records; in the example the target moves to 6 and the next
                    // sibling to 7.
                    foreach (Prt_Nivo o1 in sortirani)
                    {
                        c++;
                        // vstavit je potrebno v tabelo prt_nivoji
                        // z zaporednim indexm povecat poz idnivoprej

                        Prt_NivoDragDrop nPrtNivoDragDrop = new Prt_NivoDragDrop();

                        nPrtNivoDragDrop._id = o1._id;
                        nPrtNivoDragDrop.IDNivoPrej = idNivoPrej_Zaporedje < 0 ? (int?)null : o1.IDNivoPrej;
                        nPrtNivoDragDrop.IDNivoPrejCase = o1.IDNivoPrejCase;
                        nPrtNivoDragDrop.Zap = c;
                        PrtNivoiDragDrop.Add(nPrtNivoDragDrop);
                    }

                    if (PrtNivoiDragDrop.Count > 0)
                    {
                        // Writes the moved records and the renumbered siblings in one call.
                        DataAccess.TreeviewPopisiVpisiDragDrop(PrtNivoiDragDrop);
                    }

                }
                #endregion

                #region Drop inside
                if (e.DropPosition == DevExpress.Xpf.Core.DropPosition.Inside)
                {
                    // izberi parent id - dodaj na zacetku
                    int? idNivoPrejTarget, idNivoPrejEmpty;
                    int? idNivoPrejCaseTarget;
                    bool dodajNov = false;

                    // Inside makes the target the parent, and the moved records are appended after
                    // its last child.
                    int? idNivoTarget = ((Prt_Nivo)e.TargetRecord).IDNivo.Value;
                    idNivoPrejTarget = ((Prt_Nivo)e.TargetRecord).IDNivo < 0 ? (int?)null : ((Prt_Nivo)e.TargetRecord).IDNivoPrej;
                    // Both arms yield the target's IDNivo, so the moved records' IDNivoPrejCase
                    // always equals the target's key.
                    idNivoPrejCaseTarget = ((Prt_Nivo)e.TargetRecord).IDNivo < 0 ? ((Prt_Nivo)e.TargetRecord).IDNivo : idNivoTarget;
                    idNivoPrejEmpty = ((Prt_Nivo)e.TargetRecord)._id;

                    // The last child is looked up in memory first, by IDNivoPrejCase.
                    Prt_Nivo maxCase = ((PopisiViewModel)this.DataContext).PrtNivo.Where(t => t.IDNivoPrejCase == idNivoTarget).OrderByDescending(o => o.Zap).FirstOrDefault();

                    // With no child in memory, the database is asked for the highest child by
                    // IDNivoPrej on a short-lived connection; if there is none there either,
                    // counting starts after 0, so the first record gets Zap 1.
                    if (maxCase == null)
                    {
                        SQLiteConnection EntityManager = mFunctions.SQLConnection();
                        Prt_Nivo sql = EntityManager.Table<Prt_Nivo>().Where(d => d.IDNivoPrej == idNivoTarget).OrderByDescending(o1 => o1.Zap).FirstOrDefault();
                        EntityManager.Close();

                        c = sql != null ? sql.Zap.Value : 0;
                        dodajNov = true;
                    }
                    else
                    {
                        // Children at Zap 1 to 3 give c = 3, so the moved records get 4, 5 and so
                        // on.
                        c = maxCase.Zap.Value;
                    }

                    foreach (Prt_Nivo o in ((RecordDragDropData)data).Records)
                    {
                        c++;
                        // A negative target key becomes a null IDNivoPrej for the moved record.
                        o.IDNivoPrej = idNivoTarget < 0 ? (int?)null : idNivoTarget;
                        o.IDNivoPrejCase = idNivoPrejCaseTarget;
                        o.Zap = c;

                        // Records from outside are removed from PrtNivo and the tree only when
                        // they came from grdNivoDet1 or grdNivoDet2.
                        if (e.IsFromOutside == true)
                        {
                            // iz gridData1 ali gridData2
                            if (NivojiDragDrop[0].Sender == "grdNivoDet1" || NivojiDragDrop[0].Sender == "grdNivoDet2")
                            {
                                ((PopisiViewModel)this.DataContext).PrtNivo.Remove(o);
                                treeListViewPrtNivo.DeleteNode(treeListViewPrtNivo.GetNodeByKeyValue(o.IDNivo));

                                OsvezenIdNivo = ((Prt_Nivo)e.TargetRecord).IDNivo.Value;
                            }
                        }

                        Prt_NivoDragDrop nPrtNivoDragDrop = new Prt_NivoDragDrop();

                        nPrtNivoDragDrop._id = o._id;
                        nPrtNivoDragDrop.IDNivoPrej = idNivoTarget < 0 ? (int?)null : idNivoTarget;
                        nPrtNivoDragDrop.IDNivoPrejCase = idNivoPrejCaseTarget;
                        nPrtNivoDragDrop.Zap = c;
                        PrtNivoiDragDrop.Add(nPrtNivoDragDrop);

                        ObdelaniNivoji.Add(o._id);

                        if (PrtNivoiDragDrop.Count > 0)
                        {
                            DataAccess.TreeviewPopisiVpisiDragDrop(PrtNivoiDragDrop);
                        }
                    }
                }
                #endregion
            }

            #endregion

        }
    }
}
