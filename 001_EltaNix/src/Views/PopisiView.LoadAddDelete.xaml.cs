/*
 * Loads, adds and deletes levels and items on the PopisiView screen, with all data held in the
 * PopisiViewModel set as DataContext. On load, the tree grid is bound to the view model's PrtNivo
 * collection, and the chosen web record is copied into both the view model and the App. The add
 * buttons either open DodajUrediPrtNivo1/2 or, when isPopUp is set, insert a Prt_Nivo through
 * DataAccess at once, then reload it and select it again by its new id. Deletion first checks
 * every selected record for linked items and only then deletes, removing the deleted rows from
 * PrtNivo and PrtNivoDet. The ids of expanded tree nodes are kept in listID, so PostaviTreeView
 * can restore expansion and focus after PrtNivo is reloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using System.Windows;
using DevExpress.XtraPrinting.Drawing;
using System.Drawing;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Docking;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.Xpf.PropertyGrid;
using EltaNix.Properties;
using NLog;
using DevExpress.Xpf.RichEdit;
using DevExpress.Xpf.WindowsUI.Navigation;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.Data.TreeList;
using System.Windows.Input;

namespace EltaNix.Views
{
    /// <summary>
    /// Interaction logic for PopisiView.xaml
    /// </summary>
    public partial class PopisiView : UserControl
    {
        #region INavigationAware
        public void NavigatedTo(NavigationEventArgs e) { }
        #endregion
        #region Loaded
        /// <summary>
        /// Runs when the control loads: binds the tree grid to PrtNivo, calls NaloziPrtNivo, and
        /// copies the selected web entry's _id and Code into the view model and the App.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            App.WindowAktiviraj(App.curView.PopisiView.ToString());
            // Set before the tree is bound, so the flag is in place when NaloziPrtNivo runs.
            _ExpandTreeView = true;
            grdTreeView.ItemsSource = (DataContext as Views.PopisiViewModel).PrtNivo;
            NaloziPrtNivo();

            // With no web entry chosen, the view model's SeznamPostavkIzbraniWeb and the App's
            // pWebApiID and pWebApiCode keep their earlier values.
            if (comboWeb.SelectedItem != null)
            {
                var PRTWPF_Web = (PRTWPF_Web)comboWeb.SelectedItem;
                (DataContext as Views.PopisiViewModel).SeznamPostavkIzbraniWeb = PRTWPF_Web._id;
                (Application.Current as App).pWebApiID = PRTWPF_Web._id;
                (Application.Current as App).pWebApiCode = PRTWPF_Web.Code;
            }
            // Removes any sorting on the second detail grid, so its rows show in collection order.
            grdNivoDet2.ClearSorting();
        }
        #endregion
        #region PropertyGridControlPrtDok
        /// <summary>
        /// Fills the rich edit control from the first selected detail's OrgOpis. LoadingPodatkov
        /// stays true while the text is set and is reset on both the success and the error path, so
        /// it cannot stay stuck after a failure.
        /// </summary>
        private void reOrgOpis_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                LoadingPodatkov = true;
                RichEditControl RichEditControl = (RichEditControl)sender;
         
                // Indexes SelectedPrtNivoDet[0] directly. An empty selection throws, and the catch
                // below logs the error and clears LoadingPodatkov.
                RichEditControl.HtmlText = (DataContext as Views.PopisiViewModel).SelectedPrtNivoDet[0].OrgOpis;
                // Text that DataAccess.IsTextHTML does not treat as HTML carries no formatting of
                // its own, so the whole document range gets Tahoma at 8.2 points. HTML keeps its
                // own fonts.
                if (!DataAccess.IsTextHTML((DataContext as Views.PopisiViewModel).SelectedPrtNivoDet[0].OrgOpis))
                {
                    // BeginUpdateCharacters must be matched by the EndUpdateCharacters call below,
                    // which applies the changed properties to the range.
                    CharacterProperties cp = RichEditControl.Document.BeginUpdateCharacters(RichEditControl.Document.Range);
                    cp.FontName = "Tahoma";
                    cp.FontSize = (float)8.2;
                    RichEditControl.Document.EndUpdateCharacters(cp);
                }
                LoadingPodatkov = false;
            }
            catch(Exception ex)
            {
                nlog.Error(ex, "PopisiView_reOrgOpis_Loaded_Error");
                LoadingPodatkov = false;
            }
        }
        /// <summary>
        /// Decides whether a property grid row may be edited. e.Cancel is true unless the row is
        /// one of three known paths and the document allows that edit while isNivoReadonly is
        /// false.
        /// </summary>
        private void PropertyGridControlPrtDok_ShowingEditor(object sender, ShowingPropertyGridEditorEventArgs e)
        {
            // Starts as cancelled, so an unknown path or an exception raised before a branch runs
            // leaves the editor closed.
            bool Cancel = true;
            try
            {

                switch (e.Row.Path.ToString())
                {
                    // Editable only when the selected document's DokPopProcLasEdit flag is set and
                    // the level is not read-only. The two cases below follow the same rule with
                    // DokDDVProcEdit and DokOpmbEditEdit.
                    case "PopProcLas":
                        if ((DataContext as Views.PopisiViewModel).SelectedItemsDok.DokPopProcLasEdit && !(DataContext as Views.PopisiViewModel).isNivoReadonly)
                        {
                            Cancel = false;
                        }
                        else
                        {
                            Cancel = true;
                        }
                        break;
                    case "DdvProcLas":
                        if ((DataContext as Views.PopisiViewModel).SelectedItemsDok.DokDDVProcEdit && !(DataContext as Views.PopisiViewModel).isNivoReadonly)
                        {
                            Cancel = false;
                        }
                        else
                        {
                            Cancel = true;
                        }
                        break;

                    case "Pon_Opmb_Pon":
                        if ((DataContext as Views.PopisiViewModel).SelectedItemsDok.DokOpmbEditEdit && !(DataContext as Views.PopisiViewModel).isNivoReadonly)
                        {
                            Cancel = false;
                        }
                        else
                        {
                            Cancel = true;
                        }
                        break;
                    // Every other row path is kept read-only.
                    default:
                        Cancel = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PopisiView_PropertyGridControlPrtDok_ShowingEditor_Error");
            }
            e.Cancel = Cancel;
        }
        /// <summary>
        /// Checks that PopProcLas and DdvProcLas lie between 0 and 100. For example, a new value of
        /// 150 or -5 marks the cell invalid with a warning and a field-specific message from the
        /// resources, while 100 and 0 pass.
        /// </summary>
        private void PropertyGridControlPrtDok_ValidateCell(object sender, ValidateCellEventArgs args)
        {
            int ProcLasMax = 100;
            try
            {
                if (args.Row.Path == "PopProcLas" || args.Row.Path == "DdvProcLas")
                {
                    // A null value, meaning a cleared cell, is not checked and stays valid.
                    if (args.NewValue != null)
                    {
                        // The value is parsed from its string form. A string that is not a number
                        // throws, and the catch only logs it, so the cell is not marked invalid.
                        decimal? Procent = Convert.ToDecimal(args.NewValue.ToString());
                        if (Procent > ProcLasMax || Procent < 0)
                        {
                            args.ErrorType = ErrorType.Warning;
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
                nlog.Error(ex, "PopisiView_PropertyGridControlPrtDok_ValidateCell_Error");
            }
        }
        #endregion
        #region ImageEdit

        /// <summary>
        /// Shows the selected document's Logo string as an image, converted by
        /// DataAccess.PretvoriStringVBitMapImage. A missing document or an empty Logo leaves the
        /// editor unchanged.
        /// </summary>
        private void ImageEdit_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // LoadingPodatkov is true only while the image value is set, and it is reset on
                // the error path as well.
                LoadingPodatkov = true;
                DevExpress.Xpf.Editors.ImageEdit ImageEdit = sender as DevExpress.Xpf.Editors.ImageEdit;
                if ((this.DataContext as Views.PopisiViewModel).SelectedItemsDok != null && (this.DataContext as Views.PopisiViewModel).SelectedItemsDok.Logo != null)
                {
                    string lokacija = (this.DataContext as Views.PopisiViewModel).SelectedItemsDok.Logo;
                    if (!string.IsNullOrEmpty(lokacija))
                    {
                        ImageEdit.EditValue = DataAccess.PretvoriStringVBitMapImage(lokacija);
                    }
                }
                LoadingPodatkov = false;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PopisiView_ImageEdit_Loaded_Error");
                LoadingPodatkov = false;
            }
        }
        #endregion
        #region TreeViewPrtNivo

        /// <summary>
        /// When a new view model is assigned, selects the first PrtNivo row so the tree starts with
        /// a focused level. A null or empty PrtNivo leaves the selection alone.
        /// </summary>
        private void treeListViewPrtNivo_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                var srcVM = e.NewValue as Views.PopisiViewModel;
                if (srcVM.PrtNivo != null)
                {
                    if (srcVM.PrtNivo.Count > 0)
                        grdTreeView.SelectedItem= srcVM.PrtNivo[0];
                }
            }
        }
        #endregion
        #region R_DodajTip1

        /// <summary>
        /// Adds a level of type Nivo. Outside popup mode the DodajUrediPrtNivo1 editor does the
        /// work, and the grid buttons are updated only when details exist. In popup mode the record
        /// is inserted directly below the selected level.
        /// </summary>
        private void btnDodajTip1_Click(object sender, RoutedEventArgs e)
        {
            if (!(DataContext as Views.PopisiViewModel).isPopUp)
            {
                DodajUrediPrtNivo1("Vnos");

                if ((DataContext as Views.PopisiViewModel).PrtNivoDet.Count > 0)
                {
                    NastaviVidljivostTipkGrida();
                }
            }
            else
            {
                try
                {
                    // Spreminjam stays true for the whole insert and reselect sequence and is
                    // cleared on both the success and the error path.
                    Spreminjam = true;

                    int? IDNivoPrej, IDNivoPrejCase;

                    var indexNode = oznaceniNode;
                    // A negative IDNivo on the selected level means the new level gets no parent.
                    // Its IDNivoPrejCase is then the negated document id, e.g. IDDok 42 gives -42.
                    // Otherwise the selected level becomes the parent, and its own IDNivoPrejCase
                    // is copied.
                    if ((DataContext as Views.PopisiViewModel).SelectedPrtNivo[0].IDNivo < 0)
                    {
                        IDNivoPrej = null;
                        IDNivoPrejCase = (DataContext as Views.PopisiViewModel).SelectedItemsDok.IDDok * -1;
                    }
                    else
                    {
                        IDNivoPrej = (DataContext as Views.PopisiViewModel).SelectedPrtNivo[0].IDNivo;
                        IDNivoPrejCase = (DataContext as Views.PopisiViewModel).SelectedPrtNivo[0].IDNivoPrejCase;
                    }

                    Prt_Nivo tmpNivo = new Prt_Nivo
                    {
                        _id_IDDok_parent = (DataContext as Views.PopisiViewModel).SelectedItemsDok._id,
                        IDNivoPrej = IDNivoPrej,
                        IDNivoPrejCase = IDNivoPrejCase,
                        IDS_NivoVrs = (int)DataAccess.TipiModulov.PostavkeZahtevek,
                        IDS_NivoTip = (int)DataAccess.NivoTip.Nivo,
                        Zap = DataAccess.NivoPreberiZadnjiZap(IDNivoPrej, (DataContext as Views.PopisiViewModel).SelectedItemsDok._id),
                        ZapDok = 0
                    };
                    // Prt_Nivo_Add returns the database id of the new row, and that id is used to
                    // read the record back and to find it in the grid.
                    int _idNivo = DataAccess.Prt_Nivo_Add(tmpNivo);

                    tmpNivo.ImagePath = "/EltaNix;component/Image/02_B_P_popis_del.png"; ;
                    tmpNivo.NivoTreeEdit = true;
                    tmpNivo.NivoTreeAdmPodEdit = true;
                    tmpNivo.OpomEdit = true;
                    tmpNivo.CenaPonBrezPopLasEdit = true;
                    tmpNivo.Opis = null;
                    tmpNivo.Opom = "";
                    tmpNivo._id = _idNivo;
                    tmpNivo.IDNivo = _idNivo;
                    // The record is read back from the database with PreberiNivo and added to both
                    // PrtNivo and PrtNivoDet, so the tree and the detail grid show the same stored
                    // object.
                    var _TmpNivos = DataAccess.PreberiNivo((DataContext as Views.PopisiViewModel).SelectedItemsDok._id, _idNivo, true, false, true, "");

                    (DataContext as Views.PopisiViewModel).PrtNivo.Add(_TmpNivos.FirstOrDefault());
                    (DataContext as Views.PopisiViewModel).PrtNivoDet.Add(_TmpNivos.FirstOrDefault());

                    // The vertical grid moves to its last row first. The new row is then selected
                    // by id, and focus moves to its visible index.
                    vgrdNivoDet1.MoveLastRow();

                    if ((DataContext as Views.PopisiViewModel).PrtNivoDet.Count > 0)
                    {
                        grdNivoDet1.SelectedItem = (DataContext as Views.PopisiViewModel).PrtNivoDet.Where(t => t._id == _idNivo).FirstOrDefault();

                        if (grdNivoDet1.SelectedItems.Count > 0)
                        {
                            // A row handle is not a visible index, so it is converted with
                            // GetRowVisibleIndexByHandle before focus is moved.
                            int[] rowHandles = grdNivoDet1.GetSelectedRowHandles();
                            vgrdNivoDet1.MoveFocusedRow(vgrdNivoDet1.Grid.GetRowVisibleIndexByHandle(rowHandles[0]));
                            grdNivoDet1.RefreshData();
                        }

                        // Brings the ahNivo panel to the front so the new level is shown for
                        // editing.
                        dockPrtNivoDet.DockController.Activate(ahNivo);
                    }
                    Spreminjam = false;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    nlog.Error(ex, "PopisiView_btnDodajTip1_Click_Error");
                    Spreminjam = false;
                }
            }
            
        }
        #endregion
        #region R_DodajTip2

        /// <summary>
        /// Adds an item of type Postavka. Outside popup mode this goes through DodajUrediPrtNivo2.
        /// In popup mode the item is inserted under the selected level, and the detail list is then
        /// reloaded from the database.
        /// </summary>
        private void btnDodajTip2_Click(object sender, RoutedEventArgs e)
        {
            if (!(DataContext as Views.PopisiViewModel).isPopUp)
            {           
                DodajUrediPrtNivo2("Vnos");
                if ((DataContext as Views.PopisiViewModel).PrtNivoDet.Count > 0)
                {
                    NastaviVidljivostTipkGrida();
                }
            }
            else
            {
                try
                {
                    Spreminjam = true;
                    int? IDNivoPrej;
                    var indexNode = oznaceniNode;
                    // A negative IDNivo on the selected level inserts with no parent. Unlike a
                    // Nivo insert, IDNivoPrejCase is set to the same value as IDNivoPrej.
                    if ((DataContext as Views.PopisiViewModel).SelectedPrtNivo[0].IDNivo < 0)
                    {
                        IDNivoPrej = null;
                    }
                    else
                    {
                        IDNivoPrej = (DataContext as Views.PopisiViewModel).SelectedPrtNivo[0].IDNivo;
                    }

                    var tmpNivo = new Prt_Nivo
                    {
                        _id_IDDok_parent = (DataContext as Views.PopisiViewModel).SelectedItemsDok._id,
                        IDNivoPrej = IDNivoPrej,
                        IDNivoPrejCase = IDNivoPrej,
                        IDS_NivoVrs = (int)DataAccess.TipiModulov.PostavkeZahtevek,
                        IDS_NivoTip = (int)DataAccess.NivoTip.Postavka,
                        Zap = DataAccess.NivoPreberiZadnjiZap(IDNivoPrej, (DataContext as Views.PopisiViewModel).SelectedItemsDok._id),
                        ZapDok = 0
                    };
                    int _idNivo = DataAccess.Prt_Nivo_Add(tmpNivo);

                    // The ItemsSource is cleared before PreberiPrtNivoDetail reloads PrtNivoDet
                    // and is bound again afterwards, so the grid shows the reloaded collection.
                    grdNivoDet2.ItemsSource = null;
                    (DataContext as Views.PopisiViewModel).PreberiPrtNivoDetail((DataContext as Views.PopisiViewModel).SelectedPrtNivo[0].IDNivo);
                    grdNivoDet2.ItemsSource = (DataContext as Views.PopisiViewModel).PrtNivoDet;

                    if ((DataContext as Views.PopisiViewModel).PrtNivoDet.Count > 0)
                    {
                        // The new item is selected by the id returned from Prt_Nivo_Add, then its
                        // handle is mapped to a visible index to move focus in the vertical grid.
                        grdNivoDet2.SelectedItem = (DataContext as Views.PopisiViewModel).PrtNivoDet.Where(t => t._id == _idNivo).FirstOrDefault();
                        if (grdNivoDet2.SelectedItems.Count > 0)
                        {
                            int[] rowHandles = grdNivoDet2.GetSelectedRowHandles();
                            vgrdNivoDet2.MoveFocusedRow(vgrdNivoDet2.Grid.GetRowVisibleIndexByHandle(rowHandles[0]));
                        }

                        // After the new item is focused, the ahNivo panel is activated and
                        // btnDodajNivo is hidden.
                        dockPrtNivoDet.DockController.Activate(ahNivo);
                        (btnDodajNivo).IsVisible = false;
                    }
                    Spreminjam = false;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    nlog.Error(ex, "PopisiView_btnDodajTip1_Click_Error");
                    Spreminjam = false;
                }
            }
        }
        #endregion
        #region R_Brisi
        /// <summary>
        /// Deletes the selected levels or items with everything below them. The whole set is
        /// checked for linked items before any database delete runs, so one linked record cancels
        /// the whole deletion.
        /// </summary>
        private void btnBrisiNivo_Click(object sender, RoutedEventArgs e)
        {
            var SelectedItems = new List<Prt_Nivo>();

            // SelectedPrtNivoDetTip1 wins when it has entries. Only when it is empty is
            // SelectedPrtNivoDet used.
            if ((DataContext as Views.PopisiViewModel).SelectedPrtNivoDetTip1.Count > 0)
            {
                foreach (var oItem in (DataContext as Views.PopisiViewModel).SelectedPrtNivoDetTip1)
                {
                    SelectedItems.Add(oItem);
                }
            }
            else
            {
                foreach (var oItem in (DataContext as Views.PopisiViewModel).SelectedPrtNivoDet)
                {
                    SelectedItems.Add(oItem);
                }
            }
            // The confirmation box appears only when something is selected, and Cancel stops
            // before any other step.
            if (SelectedItems.Count > 0)
            {
                if (MessageBox.Show(Properties.Resources.BrisanjeZapisaMsgBox.ToString(), "", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                {
                    return;
                }
            }

            // Runs before the linked-item check, so it also runs when the deletion is then
            // refused.
            Zapri_Formo_PRT_NivoKol();
            bool PovezavaNaPostavke = false;
            // If any selected record has linked items, a message is shown and the method returns
            // before anything is deleted.
            foreach (var oItem in SelectedItems)
            {
                PovezavaNaPostavke = DataAccess.BrisanjeNivojaInPodnivojev_ObstajajoPovezanePostavke((int?)oItem.IDNivo, oItem._id_IDDok_parent.Value);
                if (PovezavaNaPostavke)
                {
                    MessageBox.Show(Properties.Resources.BrisanjeNiDovoljenoPostavkaObstaja.ToString());
                    return;
                }
            }
            try
            {
                var BrisiNivo = new List<Prt_Nivo>();
                foreach (var oItem in SelectedItems)
                {
                    var tmp = oItem.IDS_NivoTip;
                    BrisiNivo.Clear();
                    // DataAccess.BrisanjeNivojaInPodnivojev deletes the record with its sub-levels
                    // and returns the deleted rows. Those rows decide which entries are removed
                    // from the view model collections.
                    BrisiNivo = DataAccess.BrisanjeNivojaInPodnivojev(oItem.IDNivo, (int)oItem._id_IDDok_parent);
                    // For IDS_NivoTip 1, deleted rows of type Nivo are removed from both PrtNivo
                    // and PrtNivoDet. For any other type, only Postavka rows are removed, and only
                    // from PrtNivoDet.
                    if (tmp == 1)
                    {
                        int _idG1 = (DataContext as Views.PopisiViewModel).SelectedPrtNivo[0]._id;
                        foreach (var nivo in BrisiNivo.Where(i => i.IDS_NivoTip == (int)DataAccess.NivoTip.Nivo))
                        {
                            Prt_Nivo popNivo = (DataContext as Views.PopisiViewModel).PrtNivo.Where(u => u._id == nivo._id).FirstOrDefault();
                            (DataContext as Views.PopisiViewModel).PrtNivo.Remove(popNivo);
                            Prt_Nivo popN = (DataContext as Views.PopisiViewModel).PrtNivoDet.Where(u => u._id == nivo._id).FirstOrDefault();
                            (DataContext as Views.PopisiViewModel).PrtNivoDet.Remove(popN);
                        }
                    }
                    else
                    {
                        foreach (var nivo in BrisiNivo.Where(u => u.IDS_NivoTip == (int)DataAccess.NivoTip.Postavka))
                        {
                            Prt_Nivo popNivo = (DataContext as Views.PopisiViewModel).PrtNivoDet.Where(u => u._id == nivo._id).FirstOrDefault();
                            (DataContext as Views.PopisiViewModel).PrtNivoDet.Remove(popNivo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "btnBrisiNivo_Click");
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
        #region NodeExpanded

        /// <summary>
        /// Records the id of each expanded tree node once in listID, so expansion can be restored
        /// after the tree data is reloaded.
        /// </summary>
        private void treeListViewPrtNivo_NodeExpanded(object sender, DevExpress.Xpf.Grid.TreeList.TreeListNodeEventArgs e)
        {
            if (!listID.Contains((e.Node.Content as Prt_Nivo)._id))
            {
                listID.Add((e.Node.Content as Prt_Nivo)._id);
            }
        }
        #endregion
        #region NodeCollapsed
        /// <summary>
        /// Removes a collapsed node's id from listID, so PostaviTreeView no longer expands it.
        /// </summary>
        private void treeListViewPrtNivo_NodeCollapsed(object sender, DevExpress.Xpf.Grid.TreeList.TreeListNodeEventArgs e)
        {
            if (listID.Contains((e.Node.Content as Prt_Nivo)._id))
            {
                listID.Remove((e.Node.Content as Prt_Nivo)._id);
            }
        }
        #endregion
        #region PostaviTreeView

        /// <summary>
        /// Walks the tree's nodes, expands every node whose id is in listID, and focuses and
        /// selects the node whose _id equals oznNivo, expanding all its children. If no node
        /// matches, focus and selection stay as they were.
        /// </summary>
        private void PostaviTreeView(int oznNivo)
        {
            TreeListNodeIterator tlNodeIter = new TreeListNodeIterator(treeListViewPrtNivo.Nodes);
            while (tlNodeIter.MoveNext())
            {
                if (listID.Contains((tlNodeIter.Current.Content as Prt_Nivo)._id))
                {
                    treeListViewPrtNivo.ExpandNode(tlNodeIter.Current.RowHandle);
                }
                if ((tlNodeIter.Current.Content as Prt_Nivo)._id == oznNivo)
                {
                    treeListViewPrtNivo.FocusedNode = treeListViewPrtNivo.GetNodeByRowHandle(tlNodeIter.Current.RowHandle);
                    grdTreeView.SelectedItem = (Prt_Nivo)tlNodeIter.Current.Content;
                    if (tlNodeIter.Current.HasChildren)
                    {
                        tlNodeIter.Current.ExpandAll();
                    }
                }
            }
        }
        #endregion
        #region ReOrgOpisdblclick
        /// <summary>
        /// Opens the rich text editor for the selected detail's OrgOpis through UrejanjeRTF. This
        /// handler serves both description editors: the one named reOrgOpisN2 writes to
        /// grdNivoDet2, and any other writes to grdNivoDet1. Nothing is written when
        /// isNivoDetReadonly is true.
        /// </summary>
        private void reOrgOpisN1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            string cbLoso = (sender as RichEditControl).Name;
            bool isTipReadOnly = (DataContext as Views.PopisiViewModel).isNivoDetReadonly;
            string html = (DataContext as Views.PopisiViewModel).UrejanjeRTF((DataContext as Views.PopisiViewModel).SelectedPrtNivoDet[0].OrgOpis, isTipReadOnly, DataAccess.IsTextHTML((DataContext as Views.PopisiViewModel).SelectedPrtNivoDet[0].OrgOpis));
            if (!isTipReadOnly)
            {
                // A temporary RichEditControl turns the edited HTML into plain text, which is
                // stored in the Opis column next to the HTML in OrgOpis.
                RichEditControl rec = new RichEditControl();
                rec.HtmlText = html;
                if (cbLoso != "reOrgOpisN2")
                {
                    grdNivoDet1.SetFocusedRowCellValue(grdNivoDet1.Columns["OrgOpis"], html == null ? null : html);
                    grdNivoDet1.SetFocusedRowCellValue(grdNivoDet1.Columns["Opis"], rec.Text == null ? null : rec.Text);

                    (sender as RichEditControl).HtmlText = html;
                    (sender as RichEditControl).Refresh();

                    // The detail id and the tree level id are saved before PreberiPrtNivo(false)
                    // reloads the tree. After the reload, PostaviTreeView restores the level and
                    // the detail row is selected again by id.
                    int _idNivo = (DataContext as Views.PopisiViewModel).SelectedPrtNivoDet[0]._id;
                    int indexGrup = (DataContext as Views.PopisiViewModel).SelectedPrtNivo[0]._id;

                    (DataContext as Views.PopisiViewModel).PreberiPrtNivo(false);
                    PostaviTreeView(indexGrup);

                    if ((DataContext as Views.PopisiViewModel).PrtNivoDet.Count > 0)
                    {
                        grdNivoDet1.SelectedItem = (DataContext as Views.PopisiViewModel).PrtNivoDet.Where(t => t._id == _idNivo).FirstOrDefault();

                        if (grdNivoDet1.SelectedItems.Count > 0)
                        {
                            int[] rowHandles = grdNivoDet1.GetSelectedRowHandles();
                            vgrdNivoDet1.MoveFocusedRow(vgrdNivoDet1.Grid.GetRowVisibleIndexByHandle(rowHandles[0]));
                        }

                        dockPrtNivoDet.DockController.Activate(ahNivo);
                    }
                }
                else
                {
                    grdNivoDet2.SetFocusedRowCellValue(grdNivoDet2.Columns["OrgOpis"], html == null ? null : html);
                    grdNivoDet2.SetFocusedRowCellValue(grdNivoDet2.Columns["Opis"], rec.Text == null ? null : rec.Text);
                    (sender as RichEditControl).HtmlText = html;
                    (sender as RichEditControl).Refresh();
                    int _idNivo = (DataContext as Views.PopisiViewModel).SelectedPrtNivoDet[0]._id;

                    // Setting ItemsSource to null and back to PrtNivoDet rebinds the grid, and the
                    // edited row is then found again by its saved id.
                    grdNivoDet2.ItemsSource = null;
                    grdNivoDet2.ItemsSource = (DataContext as Views.PopisiViewModel).PrtNivoDet;
                    if ((DataContext as Views.PopisiViewModel).PrtNivoDet.Count > 0)
                    {
                        grdNivoDet2.SelectedItem = (DataContext as Views.PopisiViewModel).PrtNivoDet.Where(t => t._id == _idNivo).FirstOrDefault();

                        if (grdNivoDet2.SelectedItems.Count > 0)
                        {
                            int[] rowHandles = grdNivoDet2.GetSelectedRowHandles();
                            vgrdNivoDet2.MoveFocusedRow(vgrdNivoDet2.Grid.GetRowVisibleIndexByHandle(rowHandles[0]));
                        }

                        dockPrtNivoDet.DockController.Activate(ahNivo);
                    }
                }
            }
        }
        #endregion
        #region DodajNivoInfo
        /// <summary>
        /// Opens the DodajUrediPrtNivo1 editor in "Vnos" mode. Errors are only logged.
        /// </summary>
        private void ButtonInfo_Click(object sender, RoutedEventArgs e)
        {
            int indexNode = oznaceniNode;
            try
            {
                DodajUrediPrtNivo1("Vnos");
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Dodajanje_PrtNivoTip1_Error");
            }
        }
        #endregion
    }
}
