/*
 * Code-behind for a WPF UserControl that shows a grid of Prt_Dok documents, edits the selected one
 * in a property grid and moves it between IDS_Faza values. Every handler casts DataContext to
 * SituacijeViewModel, so each one expects that view model. Selecting a row loads the allowed
 * transitions through DataAccess.PreberiPRT_S_Faza_Prehodi into lPRT_S_FazaGrid for the bar combo.
 * Opening the IDS_Faza editor loads them into lPRT_S_FazaVGrid, which cell validation then
 * searches. Button handlers call the view model's edit, delete or status methods, reload with
 * PreberiSituacije, and then restore focus to the first selected row.
 */
using CurrentItemHandle;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.DXBinding;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.PropertyGrid;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;

namespace EltaNix.Views
{
    /// <summary>
    /// Interaction logic for SituacijeView.xaml
    /// </summary>
    public partial class SituacijeView : UserControl
    {
        /// <summary>
        /// Static, so all instances of the view log through one logger. Handlers log their errors
        /// here instead of letting them escape the event.
        /// </summary>
        private static NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();

        public SituacijeView()
        {
            InitializeComponent();
        }

        private void PART_Editor_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A DataContext of another type makes this cast throw. Unlike most handlers here,
                // the failure is only logged and no message box is shown.
                SituacijeViewModel sVM = (SituacijeViewModel)DataContext;
                sVM.OdpriDokument();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PART_Editor_MouseDoubleClick_Error");
            }
        }

        private void gridDok_CurrentItemChanged(object sender, DevExpress.Xpf.Grid.CurrentItemChangedEventArgs e)
        {
            int ids_Faza;
            try
            {
                if (e.NewItem != null)
                {
                    // Prebran celoten models dokumenta
                    Prt_Dok mlDok = (Prt_Dok)e.NewItem;

                    // A document with no IDS_Faza is treated as 0, which clears lPRT_S_FazaGrid
                    // instead of querying transitions.
                    ids_Faza = mlDok.IDS_Faza ?? 0;

                    //preberi prehod na naslednjo fazo
                    if (ids_Faza == 0)
                    {
                        ((SituacijeViewModel)this.DataContext).lPRT_S_FazaGrid = null;
                    }
                    else
                    {
                        ((SituacijeViewModel)this.DataContext).lPRT_S_FazaGrid = DataAccess.PreberiPRT_S_Faza_Prehodi(ids_Faza, "Sit, " + App._FrmVirov);
                    }
    
                    // The list is null when ids_Faza is 0, so the null check must come before
                    // Count.
                    if (((SituacijeViewModel)this.DataContext).lPRT_S_FazaGrid != null && ((SituacijeViewModel)this.DataContext).lPRT_S_FazaGrid.Count > 0)
                    {
                        // Picks the transition entry whose IDS_Faza equals the document's own
                        // value, so the combo starts on the current phase. For example, a document
                        // at value 5 selects the entry with IDS_Faza 5 if the list contains one.
                        PRT_S_Faza prt_s_faza = ((SituacijeViewModel)this.DataContext).lPRT_S_FazaGrid.Where(t => t.IDS_Faza == ids_Faza).FirstOrDefault();
                        // The combo assignment is queued at Background priority, so it runs after
                        // the current dispatcher work for this selection change has completed.
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            this.beComboFaza.EditValue = prt_s_faza.IDS_Faza;
                        }), DispatcherPriority.Background);
                    }

                    // When the value is exactly 640, the phase-change button is hidden. The same
                    // value also blocks every property-grid edit in
                    // PropertyGridControlPrtDok_ShowingEditor.
                    if (ids_Faza == 640)
                    {
                        this.btnSpremembaFaze.IsVisible = false;
                    }
                    else
                    {
                        this.btnSpremembaFaze.IsVisible = true;
                    }                    
                }
            }
            catch (Exception ex)
            {
                // The user sees the exception text first, and then it is logged.
                MessageBox.Show(ex.Message);
                nlog.Error(ex, "Situacije - gridDok_CurrentItemChanged");
            }
        }

        private void gridDok_CurrentColumnChanged(object sender, DevExpress.Xpf.Grid.CurrentColumnChangedEventArgs e)
        {
            
        }

        private void Hyperlink_RequestNavigate_1(object sender, RequestNavigateEventArgs e)
        {
        }

        private void pgcPrtDok_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void PropertyGridControlPrtDok_ShowingEditor(object sender, ShowingPropertyGridEditorEventArgs e)
        {
            try
            {
                // Uses the first selected document. An empty selection throws here, which the
                // catch block turns into a cancelled editor.
                int ids_Faza = ((SituacijeViewModel)this.DataContext).SelectedItemsDok[0].IDS_Faza ?? 0;

                // Read-only mode or value 640 cancels every property editor. Otherwise only the
                // IDS_FAZA row, matched case-insensitively through ToUpper, gets further checks,
                // and all other rows open normally.
                if (((SituacijeViewModel)this.DataContext).isReadonly || ids_Faza == 640)
                {
                    e.Cancel = true;
                }
                else if (e.Row.Path.ToUpper() != "IDS_FAZA") { }
                else
                {
                    // A document without a phase (0) cannot have its phase edited. For any other
                    // value, lPRT_S_FazaVGrid is reloaded for the current phase before the editor
                    // opens, and IDS_Faza_ValidateCell later looks up Lock values in that list.
                    if (ids_Faza == 0)
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        //Faze do katerih lahko pride uporabnik iz trenutne faze
                        ((SituacijeViewModel)this.DataContext).lPRT_S_FazaVGrid
                                = DataAccess.PreberiPRT_S_Faza_Prehodi(ids_Faza, "Sit, " + App._FrmVirov);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                nlog.Error(ex, "Situacije_VG_ShowingEditor");
                // Any failure also cancels the editor, so it never opens after an error here.
                e.Cancel = true;
            }
        }


        /// <summary>
        /// Checking sets isReadonly, and PropertyGridControlPrtDok_ShowingEditor then cancels every
        /// edit. Unchecking below reverses this.
        /// </summary>
        private void dGridOdkleni_Checked(object sender, RoutedEventArgs e)
        {
            ((SituacijeViewModel)this.DataContext).isReadonly = true;
        }

        private void dGridOdkleni_Unchecked(object sender, RoutedEventArgs e)
        {
            ((SituacijeViewModel)this.DataContext).isReadonly = false;
        }

        private void btnDodajSituacijo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Opens the edit in "VNOS" mode. The list is reloaded and refocused only when the call
            // returns true.
            bool status = ((SituacijeViewModel)this.DataContext).VpisEditSituacije("VNOS");
            if (status) 
            {
                ((SituacijeViewModel)this.DataContext).PreberiSituacije();
                int stDok = ((SituacijeViewModel)this.DataContext).Dokumenti.Count;
                if (stDok > 0)
                {
                    // After the reload, the first row is focused and selected, which raises
                    // gridDok_CurrentItemChanged for it.
                    this.view.MoveFirstRow();
                    this.gridDok.Focus();
                    this.gridDok.SelectItem(0);

                    // With exactly one document in the list, the transitions for the fixed value
                    // 610 are loaded. The comboFaza settings are then bound directly, showing Opis
                    // and storing IDS_Faza.
                    if (stDok == 1)
                    {
                        ((SituacijeViewModel)this.DataContext).lPRT_S_FazaGrid = DataAccess.PreberiPRT_S_Faza_Prehodi(610, "Sit, " + App._FrmVirov);
                        ComboBoxEditSettings comboBoxEditSettings = this.comboFaza;
                        comboBoxEditSettings.ItemsSource = ((SituacijeViewModel)this.DataContext).lPRT_S_FazaGrid;
                        comboBoxEditSettings.DisplayMember = "Opis";
                        comboBoxEditSettings.ValueMember = "IDS_Faza";
                    }
                }
            }
        }

        private void btnUrediSituacijo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            if (this.gridDok.SelectedItems.Count > 0)
            {
                // Row handles are captured before the edit, so afterwards the first selected row
                // can be refocused through its current visible index.
                int[] selectedRowHandles = this.gridDok.GetSelectedRowHandles();

                ((SituacijeViewModel)this.DataContext).VpisEditSituacije("UREDI");
                    
                    view.MoveFocusedRow(view.Grid.GetRowVisibleIndexByHandle(selectedRowHandles[0]));
            }
        }

        private void btnBrisiSituacijo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Because of short-circuit evaluation, the confirmation box appears only when at least
            // one row is selected. Deletion runs only on OK.
            if (this.gridDok.SelectedItems.Count > 0 && MessageBox.Show(EltaNix.Properties.Resources.BrisanjeZapisaMsgBox.ToString(), "", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                // The handle is taken before the delete and reload. After PreberiSituacije it is
                // converted to a visible index again to move the focus.
                int[] selectedRowHandles = this.gridDok.GetSelectedRowHandles();
                ((SituacijeViewModel)this.DataContext).BrisiSituacijo();
                ((SituacijeViewModel)this.DataContext).PreberiSituacije();

                view.MoveFocusedRow(view.Grid.GetRowVisibleIndexByHandle(selectedRowHandles[0]));
            }
        }

        private void btnSpremembaFaze_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            if (this.gridDok.SelectedItems.Count > 0)
            {
                try
                {
                    int? srcIDs_Faza, ciljIDs_Faza;
                    Prt_Dok mlDok = ((SituacijeViewModel)this.DataContext).SelectedItemsDok[0];
                    // The target comes from IDS_FazaCombo, which beComboFaza_EditValueChanged
                    // fills from the bar combo.
                    ciljIDs_Faza = ((SituacijeViewModel)this.DataContext).IDS_FazaCombo;

                    if (ciljIDs_Faza == null)
                    {
                        // A missing target is raised as an exception with the resource text, so
                        // the catch block below shows it to the user.
                        throw new Exception(EltaNix.Properties.Resources.SituacijeIzberiteCiljnoFazo.ToString());
                    }
                    srcIDs_Faza = mlDok.IDS_Faza;
                    // Choosing the current phase again does nothing: no status call and no reload.
                    // Otherwise the document id, target and source are passed to
                    // SpremeniStatusSituacije, and the list is reloaded.
                    if (ciljIDs_Faza == srcIDs_Faza) { return; } 

                    ((SituacijeViewModel)this.DataContext).SpremeniStatusSituacije(mlDok._id, (int)ciljIDs_Faza, (int)mlDok.IDS_Faza);
                    ((SituacijeViewModel)this.DataContext).PreberiSituacije();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    nlog.Error(ex, "btnSpremembaFaze_ItemClick");
                }
            }
        }

        private void beComboFaza_EditValueChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // EditValue is cast to int?, so an empty combo clears IDS_FazaCombo. A non-integer
                // value throws and is reported by the catch block.
                if (sender != null)
                {
                    ((SituacijeViewModel)this.DataContext).IDS_FazaCombo = (int?)(sender as DevExpress.Xpf.Bars.BarEditItem).EditValue;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                nlog.Error(ex, "Viri_beComboFaza_EditValueChanged");
            }
        }

        private void comboFaza_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void navBarUvozSituacij_Click(object sender, EventArgs e)
        {
            ((SituacijeViewModel)this.DataContext).UvoziSituacije();
        }

        private void SlikaProjekt_Loaded(object sender, RoutedEventArgs e)
        {
            // Marking Loaded as handled stops this routed event from reaching ancestor elements.
            e.Handled = true;
        }

        private void view_ShowingEditor(object sender, DevExpress.Xpf.Grid.ShowingEditorEventArgs e)
        {

        }

        private void IDS_Faza_ValidateCell(object sender, ValidateCellEventArgs args)
        {
            try
            {
                // Both casts unbox, so a null old or new value throws. The catch block logs that
                // and shows the message, and the cell is left valid.
                int old_IDS_Faza = (int)args.OldValue;
                int new_IDS_Faza = (int)args.NewValue;
                // The Lock flags of both values are read from lPRT_S_FazaVGrid, which was loaded
                // when the editor opened. A value missing from that list throws.
                int ids_Faza_old_isLock = ((SituacijeViewModel)this.DataContext).lPRT_S_FazaVGrid.Where(t => t.IDS_Faza == old_IDS_Faza).FirstOrDefault().Lock.Value;
                int ids_Faza_new_isLock = ((SituacijeViewModel)this.DataContext).lPRT_S_FazaVGrid.Where(t => t.IDS_Faza == new_IDS_Faza).FirstOrDefault().Lock.Value;

                // Če greš v zavrnjeno pol je krOpis obvezen
                if (ids_Faza_old_isLock == 0 && ids_Faza_new_isLock == 1)
                {
                    // Only a move from Lock 0 to Lock 1 requires KrOpis. For example, old 0 and
                    // new 1 with KrOpis null gives a warning and rejects the cell, while 1→1, 1→0
                    // and 0→0 all pass.
                    if (((SituacijeViewModel)this.DataContext).SelectedItemsDok[0].KrOpis == null)
                    {
                        args.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning;
                        args.ErrorContent = "Vnos datuma je obvezen + z Borutom dogovorimo polja ...";
                        args.IsValid = false;
                        args.Handled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Viri_IDS_Faza_ValidateCell");
                MessageBox.Show(ex.Message);
            }
        }

        private void pgcPrtDok_CellValueChanged(object sender, CellValueChangedEventArgs args)
        {
            try
            {
                ((SituacijeViewModel)this.DataContext).UpdatePrtDok(((SituacijeViewModel)this.DataContext).SelectedItemsDok[0]);
                // Every property change first saves the selected document through UpdatePrtDok.
                // For a change of IDS_Faza, the status change is then recorded, and both
                // transition lists are reloaded for the new value so the combo and the editor
                // offer its transitions.
                if (args.Row.FullPath == "IDS_Faza" && args.OldValue != args.NewValue)
                {
                    ((SituacijeViewModel)this.DataContext).SpremeniStatusSituacije(((SituacijeViewModel)this.DataContext).SelectedItemsDok[0]._id, (int)args.NewValue, (int)args.OldValue);
                    // Pri spremembi Prenesemo na gumbe nov prehod
                    ((SituacijeViewModel)this.DataContext).lPRT_S_FazaVGrid
                            = DataAccess.PreberiPRT_S_Faza_Prehodi((int)args.NewValue, "Sit, " + App._FrmVirov);
                    ((SituacijeViewModel)this.DataContext).lPRT_S_FazaGrid 
                            = DataAccess.PreberiPRT_S_Faza_Prehodi((int)args.NewValue, "Sit, " + App._FrmVirov);
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "pgcPrtDok_CellValueChanged");
                MessageBox.Show(ex.Message);
            }
        }

        private void beComboFaza_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender != null)
                {
                    // This selects the first transition by its IDS_Faza, and throws
                    // if lPRT_S_FazaVGrid is null.
                    if (((SituacijeViewModel)this.DataContext).lPRT_S_FazaVGrid.Count != 0)
                       (sender as DevExpress.Xpf.Bars.BarEditItem).EditValue = ((SituacijeViewModel)this.DataContext).lPRT_S_FazaVGrid[0].IDS_Faza;
                }
            }
            catch (Exception)
            {
                // The exception is rethrown unchanged, so this catch block does not alter
                // behaviour.
                throw;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Registers the view with App under the name from curView.SituacijeView.
            // UserControl_Unloaded removes that registration again.
            App.WindowAktiviraj(App.curView.SituacijeView.ToString());

            if (this.gridDok.VisibleItems.Count > 0)
            {
                // Focus is set to handle 0 at once. The selection is then reset at Render
                // priority, leaving the first row as the selection once the grid has rendered.
                this.view.FocusedRowHandle = 0;
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gridDok.UnselectAll();
                    this.view.MoveFirstRow();
                    this.gridDok.SelectItem(this.view.FocusedRowHandle);
                }), DispatcherPriority.Render);
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            App.WindowDeaktiviraj(App.curView.SituacijeView.ToString());
        }
    }
}
