/*
 * Drives a DevExpress wizard that builds one item from a chain of steps, on wizard pages 0, 1 and
 * 2. On page 0 the user picks a row in the grdVrsDel tree and an element in gcElement, whose list
 * is read through DataAccess from the web API for the focused tree row. LoadSteps copies those two
 * rows into a new Wsp, lets it load its steps, and binds them to gvSteps. The step page walks the
 * steps with Next and Prev, filters each step's groups by links to groups chosen earlier, and
 * skips steps left with no group. After the last step, ShowSummary fills page 2 from _wsp.Result
 * and asks the web API for a price, and Wizard_Finish turns every answered step into a
 * PRT_NivoWSPVred row on the view model. The handlers share _wsp and _currentStep, so LoadSteps
 * must run before any step handler, and the flags PremikPrekoDoStep and PrviSelectVrstice tell
 * tvSteps_FocusedRowChanging which focus moves to let through.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Flyout;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.Xpf.Editors.Helpers;
using System.Windows.Input;
using System.ComponentModel;
using DevExpress.Xpf.Controls;
using NLog;
using EltaNix.Properties;

namespace EltaNix.DialogViews
{
    /// <summary>
    /// Interaction logic for PRT_Nivo_VnosWizardView.xaml
    /// </summary>

    public partial class PRT_Nivo_VnosWizardView : UserControl
    {
        private static readonly NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Cleared the first time the page named Koraki loads, so the code that reloads an existing
        /// item in WizardPage_Loaded runs only once for each instance of this control.
        /// </summary>
        private Boolean Prvic = true;
        public int? NivoID { get; set; }
        public bool LoadExisting { get; set; }

        #region Bindings
        /// <summary>
        /// Captured from the focused tree row's IDS_VrsDel cell when ShowStep is asked for step 0.
        /// </summary>
        private int? _vrDelID;
        /// <summary>
        /// One-based number of the step on screen. 0 means the page 0 state with no step, and a
        /// value above _wsp.Steps.Count means the summary. Step n is row n-1 of tvSteps, as
        /// ShowStep sets FocusedRowHandle to _currentStep - 1.
        /// </summary>
        private int _currentStep;

        private bool _gridStepAllowLeaveRow = false;
        /// <summary>
        /// Set when WizardPage_Loaded finds an existing _idNivo. ShowSummary then keeps the
        /// quantity, price and note fields that were filled from the view model instead of clearing
        /// them.
        /// </summary>
        private bool Urejanje = false;
        /// <summary>
        /// Set just before code moves the step focus, either when DoStep advances or when an empty
        /// step is skipped in gvSteps_CurrentItemChanged. The next tvSteps_FocusedRowChanging then
        /// lets that one move through, even to an unvisited row, and clears the flag.
        /// </summary>
        private bool PremikPrekoDoStep=false;
        /// <summary>
        /// The first focus change on tvSteps passes without the visited check, and
        /// tvSteps_FocusedRowChanging clears this flag on that first change.
        /// </summary>
        private bool PrviSelectVrstice = true;
        /// <summary>
        /// When true, cancelling the wizard asks for confirmation. LoadSteps clears it before
        /// calling Wizard.DoCancel after an error, so that cancel closes without the question.
        /// </summary>
        private bool CancelPrikaziVprasanje = true;
        // Wsp module variables
        private Wsp _wsp;
        #endregion


        /// <summary>
        /// Stored step values of an existing item. WizardPage_Loaded reads them and hands them to
        /// LoadSteps, which passes them on to _wsp.LoadData.
        /// </summary>
        List<PRT_NivoWSPVred> lNivoWspVred = new List<PRT_NivoWSPVred>();

        public PRT_Nivo_VnosWizardView()
        {
            InitializeComponent();
        }

        private void Wizard_Cancel(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (CancelPrikaziVprasanje)
            {
                // Answering No sets e.Cancel, which keeps the wizard open.
                e.Cancel = MessageBox.Show(Properties.Resources.Wizard_PrekliciInIzhod, Properties.Resources.Wizad_Potrditev, MessageBoxButton.YesNo) == MessageBoxResult.No;
            }
            else
            {
                e.Cancel = false;
            }

        }

       
        /// <summary>
        /// Reloads the element grid for the newly focused tree row. The IDS_VrsDel cell is parsed
        /// to int and sent with the view model's web API id and IDS_Val_SourceID. The old
        /// ItemsSource is cleared first, so stale elements are not shown while the call runs.
        /// </summary>
        private void treeVrsDel_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            try
            {
                int vrsDelID = int.Parse(grdVrsDel.GetFocusedRowCellValue("IDS_VrsDel").ToString());
                gcElement.ItemsSource = null;
                ((PRT_Nivo_VnosWizardViewModel)DataContext).SplashScreenService.ShowSplashScreen(Properties.Resources.Wizard_PrenasamIzWebApi.ToString());
                gcElement.ItemsSource = DataAccess.WebApi_PreberiPRT_WSPGru(((PRT_Nivo_VnosWizardViewModel)(this.DataContext))._WebApiId.Value, vrsDelID, ((PRT_Nivo_VnosWizardViewModel)DataContext).IDS_Val_SourceID);
                ((PRT_Nivo_VnosWizardViewModel)DataContext).SplashScreenService.HideSplashScreen();
                gcElement.RefreshData();
            }
            catch (Exception ex)
            {
                // The failure can come before or after the splash was shown, so the splash is
                // hidden only when it is active.
                if (((PRT_Nivo_VnosWizardViewModel)DataContext).SplashScreenService.IsSplashScreenActive)
                {
                    ((PRT_Nivo_VnosWizardViewModel)DataContext).SplashScreenService.HideSplashScreen();
                }
                MessageBox.Show(ex.Message);
            }
            
        }

        /// <summary>
        /// Acts only for the page named Koraki, and only on its first load. When the view model has
        /// an _idNivo, the stored values of that item are read. The tree row and element group are
        /// then refocused from them, the steps are loaded with them, the quantity, price and note
        /// fields are filled from the view model, and the wizard jumps to page 1. With no stored
        /// values, only Urejanje is set.
        /// </summary>
        private void WizardPage_Loaded(object sender, RoutedEventArgs e)
        {
            WizardPage wp = sender as WizardPage;
            if (wp.Name == "Koraki")
            {
                if (Prvic)
                {
                    try
                    {
                        // Cleared before the work, so a failure below is not retried on a later
                        // load of the page.
                        Prvic = false;

                        var idNivo = ((PRT_Nivo_VnosWizardViewModel)DataContext)._idNivo;
                        if (idNivo != null)
                        {
                            Urejanje = true;
                            lNivoWspVred = DataAccess.WizardVrniVrednostiZaNivo(idNivo.Value);
                            if (lNivoWspVred.Count > 0)
                            {
                                // Only the first stored row is read for the tree row and group.
                                // Wizard_Finish writes the same IDS_VrsDel and IDWSPGru into every
                                // row it saves.
                                int VrsDelID = lNivoWspVred[0].IDS_VrsDel;
                                int GroupID = lNivoWspVred[0].IDWSPGru;
                                // The search looks for the group ID between two letters a. For
                                // example, GroupID 12 matches "a12a" but is not found inside
                                // "a112a" or "a120a".
                                PRT_S_VrsDel selVrsDel = ((PRT_Nivo_VnosWizardViewModel)DataContext).lVrstaDel.Where(t => t.IDS_VrsDel == VrsDelID && t.Grp.Contains($"a{GroupID}a")).FirstOrDefault();
                                // If the stored tree row no longer carries that group, the first
                                // tree row that does is used instead. If no tree row carries it,
                                // the exception below abandons the load.
                                if (selVrsDel == null)
                                {
                                    // prevzame vrsto dela, ki vsebuje to skupino
                                    PRT_S_VrsDel tmpVrsDel = ((PRT_Nivo_VnosWizardViewModel)DataContext).lVrstaDel.Where(t => t.Grp.Contains($"a{GroupID}a")).FirstOrDefault();
                                    if (tmpVrsDel != null)
                                    {
                                        VrsDelID = tmpVrsDel.IDS_VrsDel;
                                    }
                                    else
                                    {
                                        throw new Exception(Properties.Resources.WizardPage_Loaded_IDS_VrsDelNeObstaja.ToString());
                                    }
                                }
                                // The tree row is focused before the element row is searched,
                                // because gcElement is refilled by treeVrsDel_FocusedRowChanged
                                // for the focused tree row.
                                int rowIndex = grdVrsDel.FindRowByValue("IDS_VrsDel", VrsDelID);
                                treeVrsDel.FocusedRowHandle = rowIndex;
                                int rowIndex2 = gcElement.FindRowByValue("IDWSPgru", GroupID);
                                gvElement.FocusedRowHandle = rowIndex2;
                                // LoadSteps reads the rows focused just above, so the focusing
                                // must come first.
                                LoadSteps(lNivoWspVred);
                                lblOpomba.EditValue = ((PRT_Nivo_VnosWizardViewModel)this.DataContext).Opom;
                                lblKol.EditValue = ((PRT_Nivo_VnosWizardViewModel)DataContext).Kol;
                                lblCena.EditValue = ((PRT_Nivo_VnosWizardViewModel)DataContext).CenaPpd;

                                // Jumps straight to the step page, whose steps were loaded above
                                // with the stored values.
                                Wizard.SelectedIndex = 1;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (((PRT_Nivo_VnosWizardViewModel)DataContext).SplashScreenService.IsSplashScreenActive)
                        {
                            ((PRT_Nivo_VnosWizardViewModel)DataContext).SplashScreenService.HideSplashScreen();
                        }
                        nlog.Error(ex, ex.Message);
                        MessageBox.Show(ex.Message);
                    }
                }
            }
            else
            {
                return;
            }
        }
      
        /// <summary>
        /// Leaving page 0 builds the steps from the focused tree row and element. Moves from later
        /// pages need nothing here, and a failure is handled inside LoadSteps, which cancels the
        /// whole wizard.
        /// </summary>
        private void Wizard_Next(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (Wizard.SelectedIndex == 0)
            {
                bool load =  LoadSteps();
            }
           
        }

        /// <summary>
        /// Creates a fresh Wsp for the view model's _idNivo on every call, so earlier answers held
        /// in _wsp are dropped. It copies in the focused tree row's IDS_VrsDel and the focused
        /// element's group, unit, descriptions, Vari and Sif. LoadData then fills Steps, receiving
        /// lNivoWSPVred, which is null for a new item. If either grid has no focused row, an error
        /// is raised. Any exception hides the splash, is logged and shown, and cancels the wizard
        /// without the confirmation question. Returns true when at least one step was loaded.
        /// </summary>
        private bool LoadSteps(List<PRT_NivoWSPVred> lNivoWSPVred=null)
        {
            try
            {
                ((PRT_Nivo_VnosWizardViewModel)DataContext).SplashScreenService.ShowSplashScreen(Properties.Resources.Wizard_PrenasamIzWebApi.ToString());

                _wsp = new Wsp(((PRT_Nivo_VnosWizardViewModel)DataContext)._idNivo);
                _wsp._WebApiID = ((PRT_Nivo_VnosWizardViewModel)DataContext)._WebApiId.Value; 
                if (grdVrsDel.GetFocusedRow() == null || gcElement.GetFocusedRow() == null)
                {
                    throw new Exception(Properties.Resources.DialogNivoOpisiShow_ErrorWizzardNiAktiven.ToString());
                    
                } else
                {
                    _wsp.VrsDelID = int.Parse(grdVrsDel.GetFocusedRowCellValue("IDS_VrsDel").ToString());
                    _wsp.GroupID = int.Parse(gcElement.GetFocusedRowCellValue("IDWSPgru").ToString());
                    _wsp.IDS_MerEnot = gcElement.GetFocusedRowCellValue("IDS_MerEnot").ToString();
                    _wsp.Opis_app_Jez_Element = gcElement.GetFocusedRowCellValue("Opis_app_Jez").ToString();
                    _wsp.IDS_VrsDel_KrOpis = gcElement.GetFocusedRowCellValue("KrOpis").ToString();
                    _wsp.Vari = gcElement.GetFocusedRowCellValue("Vari").ToString();
                    _wsp.Sif = gcElement.GetFocusedRowCellValue("Sif").ToString();
                }

                _wsp.LoadData(lNivoWSPVred, ((PRT_Nivo_VnosWizardViewModel)DataContext).IDS_Val_SourceID);
                
                ((PRT_Nivo_VnosWizardViewModel)DataContext).SplashScreenService.HideSplashScreen();
                gvSteps.ItemsSource = _wsp.Steps;
                gvSteps.RefreshData();
            }
            catch (Exception ex)
            {
                if (((PRT_Nivo_VnosWizardViewModel)DataContext).SplashScreenService.IsSplashScreenActive)
                {
                    ((PRT_Nivo_VnosWizardViewModel)DataContext).SplashScreenService.HideSplashScreen();
                }
                nlog.Error(ex, ex.Message);
                MessageBox.Show(ex.Message);
                CancelPrikaziVprasanje = false;
                Wizard.DoCancel();
            }
            return _wsp.Steps.Count() > 0;
        }

        // select a cell with link to next step
        private void tvSteps_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // Runs when focus in the step grid moves to another row. The focused step is marked
            // visited and the group grid is bound to all its groups. If any group has links, those
            // groups are filtered against earlier answers. A step left with no visible group is
            // unmarked and skipped; otherwise ShowStep makes the focused step current without
            // recalculating the result.
            if (e.NewRow != null && e.NewRow != e.OldRow)
            {
                bool empty = false;
                WspStep s = (WspStep)gvSteps.GetFocusedRow(); // <- this row
                s.Visited = true;
                gvSteps.RefreshData();

                gcGroup.ItemsSource = s.Groups;
                chkDopo.IsChecked = s.Dopo;

                // Links hold group IDs that are compared with the groups of earlier steps. Earlier
                // answers are consulted only when at least one group of this step has links.
                if (s.Groups.Exists(x => x.Links.Count > 0))
                {
                    List<WspGroup> groups = s.Groups; //current s
                    List<int> groups2show = new List<int>();
                    List<int> groups2hide = new List<int>();
                    List<int> vErr = new List<int>();
                    List<int> g1 = new List<int>();
                    // g1 collects every distinct link ID found on any group of this step.
                    var vErrLinks = groups.Select(x => x.Links).ToList();
                    foreach (var vErrLinkList in vErrLinks)
                        foreach (var vErrLink in vErrLinkList)
                            if (!g1.Contains(vErrLink))
                                g1.Add(vErrLink);
                    // Earlier steps are those with a lower Index, walked in descending ID order. A
                    // step is ignored when it is unanswered (SelectedGroupID 0) or when none of
                    // its group IDs appears in g1.
                    var prevSteps = _wsp.Steps.Where(x => x.Index < s.Index).OrderByDescending(d => d.ID).ToList();
                    foreach (var prevStep in prevSteps)
                    {
                        if (prevStep.SelectedGroupID == 0)
                            continue;

                        var prevStepGroupLinks = new List<int>();
                        var ss = prevStep.Groups.Select(x => x.ID).ToList();
                        foreach (var sss in ss)
                            if (!prevStepGroupLinks.Contains(sss))
                                prevStepGroupLinks.Add(sss);

                        if (g1.Intersect(prevStepGroupLinks).Count() <= 0)
                            continue;

                        // For a linked earlier step, a group here stays only if its links include
                        // the group chosen there. Example: the earlier step has groups 5 and 6,
                        // and 6 was chosen. A group here linked to 5 is hidden, one linked to 6
                        // stays, and one linked to neither is also hidden, because its filtered
                        // link list is empty. A group hidden by any earlier step stays hidden.
                        foreach (WspGroup ws in groups)
                        {
                            List<int> wsLinks = new List<int>();
                            foreach (int x in ws.Links)
                                if (prevStepGroupLinks.Contains(x))
                                    wsLinks.Add(x);

                            if (wsLinks.Contains(prevStep.SelectedGroupID)) continue;
                            if (!groups2hide.Contains(ws.ID)) groups2hide.Add(ws.ID);
                        }
                    }

                    // Hidden IDs are limited to this step's own groups and removed from the list.
                    // Focus goes to the first remaining row, and an empty list marks the step for
                    // skipping.
                    var groups2hide2 = groups.Select(g => g.ID).Distinct().Intersect(groups2hide);
                    List<WspGroup> lwsp = s.Groups.Where(f => !groups2hide2.Contains(f.ID)).ToList();
                    gcGroup.ItemsSource = lwsp;
                    if (lwsp.Count > 0)
                        gvGroup.FocusedRowHandle = 0;
                    empty = lwsp.Count == 0;
                }


                // The Title column is shown and used for grouping only when the visible groups
                // carry more than one distinct Title. With a single Title, grouping is switched
                // off with GroupIndex -1.
                bool groupTitleVisible = gcGroup.ItemsSource != null && ((List<WspGroup>)gcGroup.ItemsSource).Select(x => x.Title).Distinct().Count() > 1;
                gcGroupSkupina.Visible = groupTitleVisible;
                gcGroupSkupina.GroupIndex = groupTitleVisible ? 0 : -1;
                if (!empty)
                {
                    int gIndex = ((List<WspGroup>)gcGroup.ItemsSource).FindIndex(x => x.ValueID == s.SelectedValueID);
                    if (gIndex > -1)
                        gvGroup.FocusedRowHandle = gvGroup.FocusedRowHandle;
                    // Row handle n is step n+1, so this shows the focused step itself. Passing
                    // false skips recalculating the result.
                    ShowStep(tvSteps.FocusedRowHandle + 1, false);
                }
                else // skip the step
                {
                    s.Visited = false;
                    gvSteps.RefreshData();
                    // An empty step is skipped because handle + 2 is the step after it. For
                    // example, focused handle 3 is step 4, so step 5 is shown.
                    ShowStep(tvSteps.FocusedRowHandle + 2, false);
                }
            }
        }

        /// <summary>
        /// Makes step number step current. For 0 it stays in the page 0 state: both buttons remain
        /// disabled and the focused tree row's IDS_VrsDel is remembered. When step is above 1 and
        /// calcResult is true, the result text and its DopoOpis are recalculated from _wsp. Numbers
        /// up to Steps.Count move tvSteps focus to row step - 1 and show the step counter. A larger
        /// number means all steps are done and opens the summary.
        /// </summary>
        private void ShowStep(int step, bool calcResult = true)
        {
            _currentStep = step;
            // Both buttons and the wizard's own Next are disabled first. Only the buttons are
            // enabled again below, and only when a real step is shown.
            btnPrev.IsEnabled = btnNext.IsEnabled = false;
            btnNext.Visibility = Visibility.Visible;
            Wizard.AllowNext = false;
            lblSteps.Text = "";
            if (_currentStep == 0)
            {
                _vrDelID = Convert.ToInt32(grdVrsDel.GetFocusedRowCellValue("IDS_VrsDel").ToString());
                return;
            }
            btnPrev.IsEnabled = btnNext.IsEnabled = true;
            _gridStepAllowLeaveRow = true;
            btnNext.IsEnabled = true;

            if (step > 1 & calcResult)
            {
                lblResult.Text = _wsp.CalcResult();
                lblDopoOpis.Text = _wsp.Result.DopoOpis;
            }

            if (_currentStep <= _wsp.Steps.Count)
            {
                // Queued on the dispatcher, so the focus change and its handlers run after the
                // current event handler has finished rather than inside it.
                Dispatcher.BeginInvoke(new Action(() => tvSteps.FocusedRowHandle = _currentStep - 1));
                // Fills the counter with the current step and the total. For example, step 3 of 7
                // steps passes 3 and 7.
                lblSteps.Text = string.Format(Properties.Resources.Wizard_Korak.ToString(), _currentStep, _wsp.Steps.Count);
            }
            else
            {
                ShowSummary();
            }
        }
        /// <summary>
        /// Copies the _wsp.Result texts into the summary labels. For a new item the quantity, price
        /// and note are cleared; when editing they are kept. The price is then requested before
        /// page 2 is selected, and a computed price, when one is returned, overwrites the field.
        /// </summary>
        private void ShowSummary()
        {
            WspResult r = _wsp.Result;

            lblOznWSP.Text = r.Wsp;
            lblKrOpis.Text = r.KrOpis;
            lblOpis.Text = r.Opis;
            lblOrgOpombe.Text = r.OrgOpom;
            lblDopoOpis1.Text = r.DopoOpis;
            lblEm.Text = r.IDS_MerEnot_SourceID;

            if (!Urejanje)
            {
                lblKol.Text = "";
                lblCena.Text = "";
                lblOpomba.Text = "";
            }

            PreracunajCenoPpd();
            Wizard.SelectedIndex = 2;
        }

        private void gvGroup_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // On every group change the input box is hidden and emptied. It is shown again, with
            // that group's saved InputText, only for a group that requires input.
            ShowTextInput(false);
            txtInput.Clear();
            if (e.NewRow != null)
            {
                WspGroup g = (WspGroup)gcGroup.GetFocusedRow();
                ShowTextInput(g.InputRequired);
                if (g.InputRequired) txtInput.EditValue = g.InputText;
            }
        }

        private void ShowTextInput(bool show)
        {
            // Hidden rather than Collapsed, so the layout keeps the space for the box and the rows
            // do not shift.
            lblInput.Visibility = txtInput.Visibility = show ? Visibility.Visible : Visibility.Hidden;
        }
        private void txtInput_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            WspGroup g = gcGroup.GetFocusedRow() as WspGroup;
            // Writes each edit into the focused group's InputText. A null new value or no focused
            // group changes nothing.
            if (g != null && e != null && e.NewValue != null) g.InputText = e.NewValue.ToString();
        }
        /// <summary>
        /// Handles both Next and Prev. From the page 0 state (_currentStep 0), either button shows
        /// step 1. Prev goes back to the nearest visited step before the current one. Next needs a
        /// focused group. If that group requires input and its InputText is empty, a warning is set
        /// on the box and the step stays. Otherwise the choice is stored, PremikPrekoDoStep lets
        /// the coming focus move through, and the next step, or the summary after the last one, is
        /// shown.
        /// </summary>
        private void DoStep(bool next)
        {
            if (_currentStep == 0)
            {
                ShowStep(1);
                return;
            }
            if (!next)
            {
                ShowStep(GetPrevStep());
                return;
            }

            WspGroup g = gcGroup.GetFocusedRow() as WspGroup;
            if (g != null)
            {
                if (g.InputRequired && string.IsNullOrEmpty(g.InputText))
                {
                    BaseEditHelper.SetValidationError(txtInput, new DevExpress.Xpf.Editors.Validation.BaseValidationError(Properties.Resources.Wizard_ObvezenPodatek.ToString(), null, ErrorType.Warning));
                    return;
                }

                SetStepValue(g);
                PremikPrekoDoStep = true;
                ShowStep(_currentStep + 1);
            }
            else
            {
                MessageBox.Show(Properties.Resources.Wizard_IzberiteVrednost.ToString());
            }
        }

        /// <summary>
        /// Stores the choice of group g on the step it belongs to, found by StepID. The group's
        /// InputText is copied every time, even when the chosen value is unchanged. An unanswered
        /// step (SelectedValueID 0) simply takes the group's ValueID and ID; a different value
        /// first goes through the Title check below.
        /// </summary>
        private void SetStepValue(WspGroup g)
        {
            WspStep s = _wsp.Steps.Find(x => x.ID == g.StepID);
            s.SelectedValueInput = g.InputText;
            if (s.SelectedValueID == 0)
            {
                s.SelectedValueID = g.ValueID;
                s.SelectedGroupID = g.ID;

            }
            else if (s.SelectedValueID != g.ValueID)
            {
                // Choosing a value under a different Title in an already answered step can change
                // which later groups are valid, so all later answers are cleared and their steps
                // marked unvisited. A change within the same Title keeps later answers.
                // A saved value that is no longer among the step's groups counts as another Title.
                if (s.Groups.Where(x => x.ValueID == s.SelectedValueID).SingleOrDefault()?.Title != g.Title)
                {
                    // The begin and end calls batch the resets, so the step grid refreshes once
                    // after all later steps are cleared rather than once per step.
                    gvSteps.BeginDataUpdate();
                    foreach (WspStep x in _wsp.Steps.Where(x => x.Index > s.Index))
                    {
                        x.SelectedValueID = x.SelectedGroupID = 0;
                        x.SelectedValueInput = "";
                        x.Visited = false;

                    }
                    gvSteps.EndDataUpdate();
                }
                s.SelectedValueID = g.ValueID;
                s.SelectedGroupID = g.ID;

            }
        }

       
        /// <summary>
        /// Walks back from the step before the current one to the nearest visited step, sets
        /// _currentStep to its one-based number and returns it. Example: on step 5, with step 4
        /// skipped (not visited) and step 3 visited, idx starts at 3 (step 4), drops to 2, and 3 is
        /// returned. From step 1, idx is -1 and 0 is returned, which is the page 0 state.
        /// </summary>
        private int GetPrevStep()
        {
            int idx = _currentStep - 2;
            if (idx >= 0)
            {
                while (!_wsp.Steps[idx].Visited)
                    idx--;
                _currentStep = idx + 1;
            }
            else
            {
                _currentStep = 0;
            }
            return _currentStep;
        }

        private void btnPrev_Click(object sender, RoutedEventArgs e)
        {
            DoStep(false);
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            DoStep(true);
        }

        private void gvSteps_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Double-clicking an element builds the steps, as Next does from page 0, and goes straight
        /// to page 1.
        /// </summary>
        private void gvElement_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            LoadSteps();
            Wizard.SelectedIndex = 1;
        }

        private void gvGroup_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            // Acts like pressing Next, but only when a group row is focused (handle above -1).
            if (gvGroup.FocusedRowHandle > -1)
                btnNext_Click(null, null);
        }

        /// <summary>
        /// Copies the checkbox value into the focused step's Dopo and recalculates the result text
        /// immediately, so the preview reflects the change without leaving the step.
        /// </summary>
        private void chkDopo_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            WspStep s = gvSteps.GetFocusedRow() as WspStep;
            if ((bool)e.NewValue != s.Dopo)
                s.Dopo = (bool)e.NewValue;

            lblResult.Text = _wsp.CalcResult();
            lblDopoOpis.Text = _wsp.Result.DopoOpis;
        }

        private void tvSteps_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            // Cell editing in the step grid is refused for steps already visited.
            e.Cancel = ((WspStep)gvSteps.CurrentItem).Visited;
        }

        /// <summary>
        /// Hit-tests the click to a row of the step grid. A click on a visited row is marked
        /// handled, while a click on an unvisited row, or on a place that gives no Visited value,
        /// passes on.
        /// </summary>
        private void tvSteps_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TableView gridView = gvSteps.View as TableView;
            TableViewHitInfo hi = gridView.CalcHitInfo(e.OriginalSource as DependencyObject);
            var IsVisited = gvSteps.GetCellValue(hi.RowHandle, "Visited");
            if (IsVisited != null)
            {
                if (!((Boolean)IsVisited))
                {
                    e.Handled = false;
                    return;
                }
                e.Handled = true;
            }
        }

        private void gvSteps_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
        }

        private void tvSteps_MouseDown(object sender, MouseButtonEventArgs e)
        {
            TableView gridView = gvSteps.View as TableView;
            TableViewHitInfo hi = gridView.CalcHitInfo(e.OriginalSource as DependencyObject);

            // Remembers whether the clicked row, when it is not the focused one, holds a visited
            // step.
            if (hi.RowHandle > -1 && hi.RowHandle != tvSteps.FocusedRowHandle)
            {
                _gridStepAllowLeaveRow = Convert.ToBoolean(((WspStep)gvSteps.GetRow(hi.RowHandle)).Visited);
            }
        }

        /// <summary>
        /// Does the same visiting and group filtering as tvSteps_FocusedRowChanged, run when the
        /// grid's current item changes. The step's file list is shown with the view model's
        /// GridRowspan 1 when the step has files, and collapsed with GridRowspan 2 when it has
        /// none. A skipped empty step also sets PremikPrekoDoStep.
        /// </summary>
        private void gvSteps_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            if (e.NewItem != null && e.NewItem != e.OldItem)
            {
                bool empty = false;
                WspStep s = (WspStep)gvSteps.GetFocusedRow(); // <- this row
                s.Visited = true;
                gvSteps.RefreshData();

                gcGroup.ItemsSource = s.Groups;
                chkDopo.IsChecked = s.Dopo;

                if (s.Datoteke.Count > 0)
                {
                    gcStepFile.Visibility = Visibility.Visible;
                    gcStepFile.ItemsSource = s.Datoteke;
                    ((PRT_Nivo_VnosWizardViewModel)DataContext).GridRowspan = 1;
                }
                else
                {
                    gcStepFile.Visibility = Visibility.Collapsed;
                    ((PRT_Nivo_VnosWizardViewModel)DataContext).GridRowspan = 2;
                }


                // Filters this step's groups by the choices made in earlier linked steps, by the
                // same rule as in tvSteps_FocusedRowChanged.
                if (s.Groups.Exists(x => x.Links.Count > 0))
                {
                    List<WspGroup> groups = s.Groups; //current s
                    List<int> groups2show = new List<int>();
                    List<int> groups2hide = new List<int>();
                    List<int> vErr = new List<int>();
                    List<int> g1 = new List<int>();
                    var vErrLinks = groups.Select(x => x.Links).ToList();
                    foreach (var vErrLinkList in vErrLinks)
                        foreach (var vErrLink in vErrLinkList)
                            if (!g1.Contains(vErrLink))
                                g1.Add(vErrLink);
                    var prevSteps = _wsp.Steps.Where(x => x.Index < s.Index).OrderByDescending(d => d.ID).ToList();
                    foreach (var prevStep in prevSteps)
                    {
                        if (prevStep.SelectedGroupID == 0)
                            continue;

                        var prevStepGroupLinks = new List<int>();
                        var ss = prevStep.Groups.Select(x => x.ID).ToList();
                        foreach (var sss in ss)
                            if (!prevStepGroupLinks.Contains(sss))
                                prevStepGroupLinks.Add(sss);

                        if (g1.Intersect(prevStepGroupLinks).Count() <= 0)
                            continue;

                        foreach (WspGroup ws in groups)
                        {
                            List<int> wsLinks = new List<int>();
                            foreach (int x in ws.Links)
                                if (prevStepGroupLinks.Contains(x))
                                    wsLinks.Add(x);

                            if (wsLinks.Contains(prevStep.SelectedGroupID)) continue;
                            if (!groups2hide.Contains(ws.ID)) groups2hide.Add(ws.ID);
                        }
                    }

                    var groups2hide2 = groups.Select(g => g.ID).Distinct().Intersect(groups2hide);
                    List<WspGroup> lwsp = s.Groups.Where(f => !groups2hide2.Contains(f.ID)).ToList();
                    gcGroup.ItemsSource = lwsp;
                    if (lwsp.Count > 0)
                        gvGroup.FocusedRowHandle = 0;
                    empty = lwsp.Count == 0;
                }


                bool groupTitleVisible = gcGroup.ItemsSource != null && ((List<WspGroup>)gcGroup.ItemsSource).Select(x => x.Title).Distinct().Count() > 1;
                gcGroupSkupina.Visible = groupTitleVisible;
                gcGroupSkupina.GroupIndex = groupTitleVisible ? 0 : -1;
                if (!empty)
                {
                    // Pozicioniranje na prejsnji odgovor koraka - še eno vrstico je treba določiti
                    if (s.SelectedValueID > 0) // v pododdelih je pri 5.koraku to potrebno
                    {
                        // The saved answer is looked up among all groups, then located by ValueID
                        // in the group grid, which holds only the visible groups. If that group
                        // was filtered out, FindRowByValue gives a negative handle and the first
                        // row stays focused.
                        WspGroup ws = s.Groups.Where(f => f.ValueID == s.SelectedValueID).FirstOrDefault();
                        if (ws != null && ws.ValueID > -1)
                        {
                            var rowIndex = gcGroup.FindRowByValue("ValueID", ws.ValueID);
                            if (rowIndex > -1)
                            {
                                gvGroup.FocusedRowHandle = rowIndex;
                                gcGroup.SelectedItem = ws;
                            }
                        }
                    }
                    ShowStep(tvSteps.FocusedRowHandle + 1, false);

                }
                else // skip the step
                {
                    // Without this flag, the move to the step after the empty one could be
                    // cancelled by tvSteps_FocusedRowChanging, since that step is not visited yet.
                    PremikPrekoDoStep = true;
                    s.Visited = false;
                    gvSteps.RefreshData();
                    ShowStep(tvSteps.FocusedRowHandle + 2, false);
                }
            }
        }
        private void tvSteps_BeforeLayoutRefresh(object sender, CancelRoutedEventArgs e)
        {
        }

        /// <summary>
        /// Fills _wsp.Result from the summary fields, flags the view model to save and hands it the
        /// result. It then builds one PRT_NivoWSPVred for each answered step, in Index order. An
        /// empty quantity becomes 0 and an empty price becomes null. Each row carries the item's
        /// _nivoID, the tree row and element group chosen on page 0, the step ID, and the ID of the
        /// group whose ValueID matches the answer (0 if none). It also carries the step's input
        /// text and Dopo.
        /// </summary>
        private void Wizard_Finish(object sender, System.ComponentModel.CancelEventArgs e)
        {
            List<PRT_NivoWSPVred> lNivoWSPVred = new List<PRT_NivoWSPVred>();
            try
            {
                CultureInfo iProvider = new CultureInfo("sl");
                NumberStyles iAllowed = NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands;

                _wsp.Result.IDNivo = _wsp._nivoID;
                _wsp.Result.Opom = lblOpomba.Text;
                _wsp.Result.Kol = string.IsNullOrEmpty(lblKol.Text) ? (decimal)0.00 : (decimal)lblKol.EditValue;
                _wsp.Result.CenaPpd = string.IsNullOrEmpty(lblCena.Text) ? (decimal?)null : Convert.ToDecimal(lblCena.EditValue);
                _wsp.Result.OrgOpom = lblOrgOpombe.Text;
                ((PRT_Nivo_VnosWizardViewModel)DataContext).Shrani = true;
                ((PRT_Nivo_VnosWizardViewModel)DataContext).Result = _wsp.Result;


                // Only answered steps (SelectedValueID above 0) become rows, so skipped or reset
                // steps are left out.
                foreach (WspStep item in _wsp.Steps.FindAll(x => x.SelectedValueID > 0).OrderBy(s => s.Index).ToList())
                {
                    PRT_NivoWSPVred r = new PRT_NivoWSPVred();
                    r._IdNivo = _wsp._nivoID;
                    r.IDS_VrsDel = _wsp.VrsDelID;
                    r.IDWSPGru = _wsp.GroupID; 
                    r.IDWSPKor = item.ID;
                    r.IDWSPSkup = item.Groups.Where(t => t.ValueID == item.SelectedValueID).Select(s1 => s1.ID).FirstOrDefault(); 
                    r.IDWSPVred = item.SelectedValueID; 
                    r.Vred = item.SelectedValueInput;
                    r.Dopo = item.Dopo;
                    lNivoWSPVred.Add(r);
                }

                ((PRT_Nivo_VnosWizardViewModel)DataContext).lPRT_NivoWspVred = lNivoWSPVred;

            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Wizard_Finish");
                MessageBox.Show(ex.Message);
            }
        }

        private void wZadnjaStran_Loaded(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Sends the value ID and Dopo of each answered step, in Index order, together with the
        /// element group, to the web API. The group ID is assigned once, on the first answered
        /// step, which is what firstPass tracks. Errors hide an active splash, are logged and
        /// shown, and leave the price field unchanged.
        /// </summary>
        private void PreracunajCenoPpd()
        {
            try
            {
                PRT_WSPGruCalc calcInput = new PRT_WSPGruCalc();
                calcInput.IDNivo = -9999;
                List<tPRT_WSPVred> tWspVred = new List<tPRT_WSPVred>();

                bool firstPass = false;
                foreach (WspStep item in _wsp.Steps.FindAll(x => x.SelectedValueID > 0).OrderBy(s => s.Index).ToList())
                {
                    tPRT_WSPVred t = new tPRT_WSPVred();
                    t.IDWSPVred = item.SelectedValueID;
                    t.Dopo = item.Dopo;
                    tWspVred.Add(t);
                    if (!firstPass)
                    {
                        calcInput.IDWSPGru = _wsp.GroupID;
                        firstPass = true;
                    }
                }
                calcInput.tPRT_WSPVred = tWspVred;
                ((PRT_Nivo_VnosWizardViewModel)DataContext).SplashScreenService.ShowSplashScreen(Properties.Resources.Wizard_PrenasamIzWebApi.ToString());
                var value = DataAccess.WebApi_PreberiWSPGruRezultat(((PRT_Nivo_VnosWizardViewModel)DataContext)._WebApiId.Value, calcInput);
                ((PRT_Nivo_VnosWizardViewModel)DataContext).SplashScreenService.HideSplashScreen();
                // With an empty list, or when IzrCene on the first row is not true, the price
                // field keeps whatever it held.
                if (value.Count > 0)
                {
                    if (value.FirstOrDefault().IzrCene == true)
                    {
                        lblCena.Text = value.FirstOrDefault().RefCena.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                if (((PRT_Nivo_VnosWizardViewModel)DataContext).SplashScreenService.IsSplashScreenActive)
                {
                    ((PRT_Nivo_VnosWizardViewModel)DataContext).SplashScreenService.HideSplashScreen();
                }
                nlog.Error(ex, "PreracunajCenoPpd - branje cene");
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// Each node's unbound column value is the node object itself. Requests to set a value are
        /// ignored.
        /// </summary>
        private void treeVrsDel_CustomUnboundColumnData(object sender, TreeListUnboundColumnDataEventArgs e)
        {
            if (!e.IsGetData)
            {
                return;
            }
            e.Value = e.Node;
        }
        PRT_Nivo_VnosWizzardPDF s1;

        /// <summary>
        /// Opens the double-clicked step file in a PRT_Nivo_VnosWizzardPDF window. The window is
        /// created once and reused while IsLoaded is true; one that has been unloaded is dropped
        /// and a new one is created, topmost and centred on its owner. The current file row's
        /// BookMark, Geslo, Url1 and Stran are passed to NaloziPDF before Show.
        /// </summary>
        private void gtStepFile_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            try
            {
                if (s1 != null)
                    if (!s1.IsLoaded)
                        s1 = null;

                if (s1 == null)
                {
                    s1 = new PRT_Nivo_VnosWizzardPDF();
                    s1.Topmost = true;
                    s1.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    s1.WindowState = WindowState.Normal;

                }

                PRT_WSPGru_File s = (PRT_WSPGru_File)gcStepFile.CurrentItem;
                if (s != null)
                    s1.NaloziPDF(s.BookMark, s.Geslo, s.Url1, s.Stran);
                if (!s1.IsVisible)
                    s1.Activate();
                s1.Show();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "gtStepFile_RowDoubleClick_Error");
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Closes the step file window when this control unloads, so it does not outlive the
        /// wizard, and clears the field so the window is not reused.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (s1 != null)
                {
                    s1.Close();
                    s1 = null;
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "UnloadUserControl_Error");
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Decides whether the step grid may move focus. The very first change, and the one change
        /// right after PremikPrekoDoStep is set, pass through and clear their flags. Any other move
        /// to an unvisited step is cancelled, so the user can only return to steps already seen.
        /// </summary>
        private void tvSteps_FocusedRowChanging(object sender, CanceledEventArgs e)
        {
            if (PrviSelectVrstice)
            {
                PrviSelectVrstice = false;
                return;
            }
            if (PremikPrekoDoStep)
            {
                PremikPrekoDoStep = false;
                return;
            }
            WspStep oSelectedRow = (WspStep)gvSteps.GetRow(e.NewRowHandle);
            
            if (oSelectedRow == null )
                return;


            if (!oSelectedRow.Visited)
            {
                e.Cancel = true;
            }
            


        }

        /// <summary>
        /// A double-click on a tree expand button or on the indicator header expands every node, or
        /// collapses them all when the first node is expanded. Errors are only logged.
        /// </summary>
        private void treeVrsDel_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                TreeListView treeView = sender as TreeListView;
                bool isExpandButton = IsExpandButton(e.OriginalSource as DependencyObject);
                if (isExpandButton)
                {
                    if (treeView.Nodes[0].IsExpanded==true)
                    {
                        treeView.CollapseAllNodes();
                    } else
                    {
                        treeView.ExpandAllNodes();
                    }
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "treeVrsDel_PreviewMouseDoubleClick_Error");
            }
        }
        /// <summary>
        /// Walks up the visual tree from the clicked element. It returns false on reaching an
        /// element that has a row handle, on reaching the TreeListView itself, or on running out of
        /// parents. It returns true on reaching an expand button or the indicator column header.
        /// </summary>
        protected internal bool IsExpandButton(DependencyObject obj)
        {
            try
            {
                while (obj != null && DataViewBase.GetRowHandle(obj) == null)
                {
                    if (obj is TreeListView)
                        return false;
                    if (obj is TreeListNodeExpandButton)
                        return true;

                    if (obj is IndicatorColumnHeader)
                        return true;
                    obj = LayoutHelper.GetParent(obj, false);
                }
                return false;
            } catch (Exception ex)
            {
                nlog.Error(ex, "treeVrsDel_PreviewMouseDoubleClick_IsExpandButton_Error");
                return false;
            }
        }
    }
}
