/*
 * Handles records dropped on the level tree. It gives each one an ordering number Zap and a parent
 * (IDNivoPrej / IDNivoPrejCase), and writes these through DataAccess.TreeviewPopisiVpisiDragDrop.
 * After and Before place the records among the target's siblings, then renumber the later siblings
 * after them, while Inside appends them as children of the target. Records whose first drag item
 * came from "treeSeznamPostavk" are instead inserted as new rows by VpisiNivoDragDropSeznam inside
 * one SQLite transaction. State is shared with the rest of the class through NivojiDragDrop,
 * DropNivojiTip1, PrejemnikDragDrop and OsvezenIdNivo. CopyProperties is a reflection helper that
 * copies matching properties between two objects.
 */
using DevExpress.Data.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.PropertyGrid;
using Microsoft.Win32;
using Newtonsoft.Json;
using NLog;
using RestSharp;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml.Linq;

namespace EltaNix.Views
{
    /// <summary>
    /// Interaction logic for PopisiView.xaml
    /// </summary>
    public partial class PopisiView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Every branch reads NivojiDragDrop[0], so that list must hold at least one entry
        /// describing the drag source. The target record is assumed to be a Prt_Nivo whose Zap,
        /// IDNivo and IDNivoPrej have values.
        /// </summary>
        private void treeListViewPrtNivo_DropRecord(object sender, DropRecordEventArgs e)
        {
            // Target's Zap at drop time, used as the cut-off for the sibling renumbering pass.
            int zap_inicialni;

            // Records in the shared field that this tree was the receiver of the drop.
            PrejemnikDragDrop = "treeListViewPrtNivo";

            int RezultatZap;

            // The payload is cast to RecordDragDropData in every branch, so a drop of any other
            // data type would throw.
            var data = e.Data.GetData(typeof(RecordDragDropData));

            // Batch of id, parent and Zap rows collected across the branch and persisted in one
            // call to DataAccess.TreeviewPopisiVpisiDragDrop.
            List<Prt_NivoDragDrop> PrtNivoBase = new List<Prt_NivoDragDrop>();

            // Ids already given a new Zap, so the later-sibling pass does not number them a second
            // time.
            List<int> ObdelaniNivoji = new List<int>();
            if (e.DropPosition == DropPosition.After)
            {
                // Running counter, incremented before each use. The first dropped record therefore
                // gets target Zap + 1: target Zap 3 gives the dropped records 4, 5 and so on.
                RezultatZap = ((Prt_Nivo)e.TargetRecord).Zap.Value;
                zap_inicialni = ((Prt_Nivo)e.TargetRecord).Zap.Value;
                // Records dragged from the catalogue are created as new rows rather than moved.
                // The later siblings are renumbered below for both paths.
                if (NivojiDragDrop[0].Sender == "treeSeznamPostavk")
                {
                    // Cleared before the inserts so that, after the commit, it holds only rows
                    // from this drop.
                    DropNivojiTip1.Clear();

                    SQLiteConnection conn = mFunctions.SQLConnection();
                    try
                    {
                        ((PopisiViewModel)DataContext).DragDropPrikaziSplashScreen();

                        // Parent document id comes from the first selected level, so
                        // SelectedPrtNivo must be non-empty. Prt_Parent is null when no Prt_Dok
                        // row matches.
                        int idDokParent = ((PopisiViewModel)DataContext).SelectedPrtNivo[0]._id_IDDok_parent.Value;
                        Prt_Dok Prt_Parent = conn.Table<Prt_Dok>().Where(t => t._id == idDokParent).FirstOrDefault();

                        // All inserts share one transaction, so a failure on any record rolls back
                        // the whole drop in the catch block.
                        conn.BeginTransaction();

                        // dodajanje nove postavke iz seznama postavk in postavk iz prej≈°njag postopka
                        foreach (Prt_Nivo tipNivo in ((RecordDragDropData)data).Records)
                        {
                            // Each new row follows the previous one, starting at target Zap + 1,
                            // under the parent level taken from the first selected level.
                            RezultatZap++;
                            // The id returned for each inserted row is recorded so the renumbering
                            // pass skips it.
                            ObdelaniNivoji.Add(VpisiNivoDragDropSeznam(tipNivo, RezultatZap, ((PopisiViewModel)DataContext).SelectedPrtNivo[0].IDNivo, Prt_Parent, conn));
                        };
                        conn.Commit();

                        ((PopisiViewModel)DataContext).DragDropSkrijSplashScreen();

                        // Only level-type drops push the new rows into the view model collection
                        // and mark the event handled, so the grid does not process the drop again.
                        if (NivojiDragDrop[0].IDS_NivoTip == (int)DataAccess.NivoTip.Nivo)
                        {
                            foreach (Prt_Nivo n in DropNivojiTip1)
                            {
                                ((PopisiViewModel)DataContext).PrtNivo.Add(n);
                            }
                            e.Handled = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        ((PopisiViewModel)DataContext).DragDropSkrijSplashScreen();
                        System.Windows.MessageBox.Show(ex.Message);
                        conn.Rollback();
                        // Returns without renumbering siblings. The finally block still closes the
                        // connection.
                        return;
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
                else
                {
                // A move: each record is reparented to the target's parent, so it becomes a
                // sibling of the target, and gets the next Zap.
                foreach (Prt_Nivo tipNivo in ((RecordDragDropData)data).Records)
                {
                    RezultatZap++;

                    tipNivo.IDNivoPrej = ((Prt_Nivo)e.TargetRecord).IDNivoPrej;
                    tipNivo.IDNivoPrejCase = ((Prt_Nivo)e.TargetRecord).IDNivoPrejCase;

                    // Zap is changed on the in-memory record and mirrored into the row sent to the
                    // database.
                    tipNivo.Zap = RezultatZap;

                    var PrtNivo = new Prt_NivoDragDrop();
                    PrtNivo._id = tipNivo._id;
                    PrtNivo.IDNivoPrej = ((Prt_Nivo)e.TargetRecord).IDNivoPrej;
                    PrtNivo.IDNivoPrejCase = ((Prt_Nivo)e.TargetRecord).IDNivoPrejCase;
                    PrtNivo.Zap = RezultatZap;
                    PrtNivoBase.Add(PrtNivo);
                    ObdelaniNivoji.Add(tipNivo._id);
                    // For drops from another control, the record is taken out of the collection
                    // and its tree node, found by IDNivo key, is deleted. OsvezenIdNivo stores the
                    // target's IDNivo.
                    if (e.IsFromOutside)
                    {
                        ((PopisiViewModel)DataContext).PrtNivo.Remove(tipNivo);
                        treeListViewPrtNivo.DeleteNode(treeListViewPrtNivo.GetNodeByKeyValue(tipNivo.IDNivo));
                        OsvezenIdNivo = ((Prt_Nivo)e.TargetRecord).IDNivo.Value;
                    }
                };
                }

                                                // Siblings under the same parent with Zap strictly
                                                // greater than the target's, in current order,
                                                // continue the counter. Example: target 3 with two
                                                // dropped records (4, 5) moves old siblings 4 and 5
                                                // to 6 and 7.
                                                List<Prt_Nivo> naslednjiNivoji = ((PopisiViewModel)DataContext).PrtNivo.Where(s => s.IDNivoPrej == ((Prt_Nivo)e.TargetRecord).IDNivoPrej && s.Zap > zap_inicialni && !ObdelaniNivoji.Contains(s._id)).OrderBy(t => t.Zap).ToList();
                foreach (Prt_Nivo tipNivo in naslednjiNivoji)
                {
                    RezultatZap++;
                    var PrtNivo = new Prt_NivoDragDrop();
                    PrtNivo._id = tipNivo._id;
                    PrtNivo.IDNivoPrej = tipNivo.IDNivoPrej;
                    PrtNivo.IDNivoPrejCase = tipNivo.IDNivoPrejCase;
                    PrtNivo.Zap = RezultatZap;
                    PrtNivoBase.Add(PrtNivo);
                }

                // Nothing is written when there are neither dropped records nor later siblings.
                if (PrtNivoBase.Count > 0)
                {
                    DataAccess.TreeviewPopisiVpisiDragDrop(PrtNivoBase);
                }
            }
            if (e.DropPosition == DropPosition.Before)
            {
                // In Before the first dropped record takes over the target's own Zap instead of
                // Zap + 1.
                RezultatZap = ((Prt_Nivo)e.TargetRecord).Zap.Value;
                zap_inicialni = ((Prt_Nivo)e.TargetRecord).Zap.Value;                
                if (NivojiDragDrop[0].Sender == "treeSeznamPostavk")
                {
                    DropNivojiTip1.Clear();

                    SQLiteConnection conn = mFunctions.SQLConnection();
                    try
                    {
                        ((PopisiViewModel)DataContext).DragDropPrikaziSplashScreen();

                        int idDokParent = ((PopisiViewModel)DataContext).SelectedPrtNivo[0]._id_IDDok_parent.Value;
                        Prt_Dok Prt_Parent = conn.Table<Prt_Dok>().Where(t => t._id == idDokParent).FirstOrDefault();

                        conn.BeginTransaction();

                        // Suppresses the increment for the first record only: with target Zap 3,
                        // the records get 3, 4, 5.
                        bool skipZap = true;

                        // dodajanje nove postavke iz seznama postavk in postavk iz prej≈°njag postopka
                        foreach (Prt_Nivo tipNivo in ((RecordDragDropData)data).Records)
                        {
                            if (skipZap)
                            {
                                skipZap = false;
                            }
                            else
                            {
                                RezultatZap++;

                            }
                            // Unlike the After branch, the returned id is not added to
                            // ObdelaniNivoji here.
                            VpisiNivoDragDropSeznam(tipNivo, RezultatZap, ((PopisiViewModel)DataContext).SelectedPrtNivo[0].IDNivo, Prt_Parent, conn);
                        };
                        conn.Commit();

                        ((PopisiViewModel)DataContext).DragDropSkrijSplashScreen();

                        if (NivojiDragDrop[0].IDS_NivoTip == (int)DataAccess.NivoTip.Nivo)
                        {
                            foreach (Prt_Nivo n in DropNivojiTip1)
                            {
                                ((PopisiViewModel)DataContext).PrtNivo.Add(n);
                            }
                            e.Handled = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        ((PopisiViewModel)DataContext).DragDropSkrijSplashScreen();
                        System.Windows.MessageBox.Show(ex.Message);
                        // Unlike the After branch, there is no return here, so the sibling
                        // renumbering below still runs after a rollback.
                        conn.Rollback();
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
                else
                {
                    // Same first-record rule as above, for records moved within or between trees.
                    bool skipZapSeznam = true;
                    foreach (Prt_Nivo tipNivo in ((RecordDragDropData)data).Records)
                    {

                        if (skipZapSeznam)
                        {
                            skipZapSeznam = false;
                        }
                        else
                        {
                            RezultatZap++;

                        }

                        // Moved records take the target's parent, so they land among the target's
                        // siblings.
                        tipNivo.IDNivoPrej = ((Prt_Nivo)e.TargetRecord).IDNivoPrej;
                        tipNivo.IDNivoPrejCase = ((Prt_Nivo)e.TargetRecord).IDNivoPrejCase;

                        tipNivo.Zap = RezultatZap;

                        var PrtNivo = new Prt_NivoDragDrop();
                        PrtNivo._id = tipNivo._id;
                        PrtNivo.IDNivoPrej = ((Prt_Nivo)e.TargetRecord).IDNivoPrej;
                        PrtNivo.IDNivoPrejCase = ((Prt_Nivo)e.TargetRecord).IDNivoPrejCase;
                        PrtNivo.Zap = RezultatZap;
                        PrtNivoBase.Add(PrtNivo);
                        ObdelaniNivoji.Add(tipNivo._id);
                        if (e.IsFromOutside)
                        {
                            ((PopisiViewModel)DataContext).PrtNivo.Remove(tipNivo);
                            treeListViewPrtNivo.DeleteNode(treeListViewPrtNivo.GetNodeByKeyValue(tipNivo.IDNivo));
                            OsvezenIdNivo = ((Prt_Nivo)e.TargetRecord).IDNivo.Value;
                        }
                    };
                }

                // Uses >= so the target itself is renumbered after the inserted records. Example:
                // dropping two records before a target with Zap 3 gives them 3 and 4, and the
                // target becomes 5.
                List<Prt_Nivo> naslednjiNivoji = ((PopisiViewModel)DataContext).PrtNivo.Where(s => s.IDNivoPrej == ((Prt_Nivo)e.TargetRecord).IDNivoPrej && s.Zap >= zap_inicialni && !ObdelaniNivoji.Contains(s._id)).OrderBy(t => t.Zap).ToList();
                foreach (Prt_Nivo tipNivo in naslednjiNivoji)
                {
                    RezultatZap++;
                    var PrtNivo = new Prt_NivoDragDrop();
                    PrtNivo._id = tipNivo._id;
                    PrtNivo.IDNivoPrej = tipNivo.IDNivoPrej;
                    PrtNivo.IDNivoPrejCase = tipNivo.IDNivoPrejCase;
                    PrtNivo.Zap = RezultatZap;
                    PrtNivoBase.Add(PrtNivo);
                }

                if (PrtNivoBase.Count > 0)
                {
                    DataAccess.TreeviewPopisiVpisiDragDrop(PrtNivoBase);
                }
            }
            // Inside: the dropped records become children of the target, appended after its
            // existing children.
            if (e.DropPosition == DropPosition.Inside)
            {
                int zapStevec;
                int IDNivo = ((Prt_Nivo)e.TargetRecord).IDNivo.Value;
                int IDNivoPrej = ((Prt_Nivo)e.TargetRecord).IDNivoPrej.Value;


                // Inside appends after the child with the highest Zap in memory. If the target has
                // no loaded children, the database is asked for the child row with the highest Zap.
                // If there is none at all, counting starts at 0, so the first child gets Zap 1.
                Prt_Nivo rezultatZapStevilka = ((PopisiViewModel)DataContext).PrtNivo.Where(s => s.IDNivoPrej == IDNivo).OrderByDescending(t => t.Zap).FirstOrDefault();
                if (rezultatZapStevilka == null)
                {
                    SQLiteConnection conn = mFunctions.SQLConnection();
                    // Fallback for children that are not loaded in memory: the database row with
                    // the highest Zap under the target.
                    Prt_Nivo rezultatProviZap = (conn.Table<Prt_Nivo>().Where(d => d.IDNivoPrej == IDNivo).OrderByDescending(d => d.Zap).FirstOrDefault());
                    conn.Close();
                    if (rezultatProviZap != null)
                    {
                        zapStevec = rezultatProviZap.Zap.Value;
                    }
                    else
                    {
                        zapStevec = 0;
                    }
                }
                else
                {
                    zapStevec = rezultatZapStevilka.Zap.Value;
                }
                foreach (Prt_Nivo tipNivo in ((RecordDragDropData)data).Records)
                {
                    // Example: highest existing child Zap 4 gives the dropped records 5, 6 and so
                    // on. With no children they get 1, 2 and so on.
                    zapStevec++;

                    // Both parent fields point at the target, making the record its direct child.
                    tipNivo.IDNivoPrej = IDNivo;
                    tipNivo.IDNivoPrejCase = IDNivo;
                    tipNivo.Zap = zapStevec;

                    if (e.IsFromOutside)
                    {
                        // Only records dragged from the detail grids are removed from the
                        // collection and the tree here.
                        if (NivojiDragDrop[0].Sender == "grdNivoDet1" || NivojiDragDrop[0].Sender == "grdNivoDet2")
                        {
                            ((PopisiViewModel)DataContext).PrtNivo.Remove(tipNivo);
                            treeListViewPrtNivo.DeleteNode(treeListViewPrtNivo.GetNodeByKeyValue(tipNivo.IDNivo));
                            OsvezenIdNivo = ((Prt_Nivo)e.TargetRecord).IDNivo.Value;
                        }
                    }
                    var PrtNivo = new Prt_NivoDragDrop();
                    PrtNivo._id = tipNivo._id;
                    PrtNivo.IDNivoPrej = ((Prt_Nivo)e.TargetRecord).IDNivo;
                    PrtNivo.IDNivoPrejCase = ((Prt_Nivo)e.TargetRecord).IDNivo;
                    PrtNivo.Zap = zapStevec;
                    PrtNivoBase.Add(PrtNivo);
                    ObdelaniNivoji.Add(tipNivo._id);
                    if (PrtNivoBase.Count > 0)
                    {
                        // Runs once per dropped record with the list built so far.
                        DataAccess.TreeviewPopisiVpisiDragDrop(PrtNivoBase);
                    }
                };

            }
        }
        /// <summary>
        /// Copies values by reflection. For each source property, the first destination property
        /// with the same name whose type can accept the source type receives the value.
        /// </summary>
        private static void CopyProperties(object objSource, object objDestination)
        {
            // Get the type of the object
            PropertyInfo[] p1 = objDestination.GetType().GetProperties();

            foreach (PropertyInfo propertyinfo_object in objSource.GetType().GetProperties())
            {
                foreach (PropertyInfo propertyinfo in p1)
                {
                    // IsAssignableFrom allows a source property whose type is the same as, or
                    // derived from, the destination property's type. Same-named properties of
                    // other types are skipped.
                    if (propertyinfo.Name == propertyinfo_object.Name && propertyinfo.PropertyType.IsAssignableFrom(propertyinfo_object.PropertyType))
                    {
                        propertyinfo.SetValue(objDestination, propertyinfo_object.GetValue(objSource, null), null);
                        // Stops at the first match, so each source property is copied at most
                        // once.
                        break;
                    }
                }
            }
        }

    }
}
