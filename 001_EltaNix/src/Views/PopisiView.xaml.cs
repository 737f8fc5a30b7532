/*
 * Code-behind for a WPF user control that shows a project's level tree next to a detail grid, and
 * switches between a browsing layout and a print layout. ToggleVisibility picks the visible panels
 * and navigation groups from grdPrint's visibility and the _Tiskam flag. It also rebinds the
 * adorner's back command, either to leave the print layout or to navigate back through the view
 * model. When the current tree item changes, the view model loads that level's details and the
 * handler chooses which of two detail grids, the drop list and which buttons to show. Every
 * handler casts DataContext to PopisiViewModel, so the control only works with that DataContext
 * type.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Mvvm;
using DevExpress.Data.TreeList;
using System.Collections.Generic;
using DevExpress.Data;
using DevExpress.Utils;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Utils.Internal;
using DevExpress.Xpf.DocumentViewer.Internal;
using DevExpress.XtraPrinting;
using DevExpress.XtraRtf;
using EltaNix.DialogViews;
using DevExpress.Xpf.ReportDesigner;

namespace EltaNix.Views
{
    /// <summary>
    /// Interaction logic for PopisiView.xaml
    /// </summary>
    public partial class PopisiView : UserControl
    {
        /// <summary>
        /// Print-mode flag, set false by the constructor, ToggleVisibility and btnNaz_Click. When
        /// ToggleVisibility finds it set, it first collapses grdPrint and then restores the
        /// browsing panels in the same call.
        /// </summary>
        private bool _Tiskam;
        private int? _idDok;
        private bool _NaloziPostavke;
        /// <summary>
        /// One-shot flag: NaloziPrtNivo expands the tree to level 1 only while this is true and
        /// then clears it, so the expansion happens on the first load only.
        /// </summary>
        private bool _ExpandTreeView = true;


        int OsvezenIdNivo;
        int idNivoPrej_Zaporedje;
        private bool PrikaziOpis;
        /// <summary>
        /// Holds the _id of the last tree item made current; grdTreeView_CurrentItemChanged writes
        /// it only while Spreminjam is false.
        /// </summary>
        int oznaceniNode;
        private bool _NalozimPostavkePriZagonu = true;
        private bool LoadingPodatkov;
        private bool MenjavaKolon;
        /// <summary>
        /// While true, tree selection changes still load details but leave oznaceniNode untouched.
        /// </summary>
        private bool Spreminjam = false;
        List<Prt_NivoDragDrop> NivojiDragDrop = new List<Prt_NivoDragDrop>();
        List<Prt_PrtDokSklNivoDragDrop> SklopiDragDrop = new List<Prt_PrtDokSklNivoDragDrop>();
        List<Prt_Nivo> DropNivojiTip1 = new List<Prt_Nivo>();
        bool IzSeznamPostavkInsideTreeView;
        List<int> listID = new List<int>();
        string PrejemnikDragDrop;
        private bool ToggleSwitchAkcija = false;
        /// <summary>
        /// CLR wrapper over the CustomHeightProperty dependency property; the getter's cast
        /// requires the stored value to be a double.
        /// </summary>
        public double CustomHeight
        {
            get { return (double)GetValue(CustomHeightProperty); }
            set { SetValue(CustomHeightProperty, value); }
        }
        int? OsveziNode = null;
        /// <summary>
        /// Starts with the projects, XML layout and related-items panels collapsed and their
        /// toggles unchecked, so each toggle's state matches its panel, and opens the search panel
        /// on the level tree.
        /// </summary>
        public PopisiView()
        {
            InitializeComponent();
            _Tiskam = false;
            _ExpandTreeView = true;
            lpProjekti.Visibility = Visibility.Collapsed;
            lpProjektiVisible.IsChecked = false;
            lpLayoutXML.Visibility = Visibility.Collapsed;
            btnIzvozXML.IsChecked = false;
            lpPovPostavke.Visibility = Visibility.Collapsed;
            treeSeznamPostavk.ShowSearchPanel();
        }

        /// <summary>
        /// Tells the view model first, then deactivates the window entry keyed by this view's name,
        /// and finally closes any open PRT_NivoKol dialog.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ((PopisiViewModel)DataContext).UnloadUserControl();
            App.WindowDeaktiviraj(App.curView.PopisiView.ToString());
            Zapri_Formo_PRT_NivoKol();
        }

        /// <summary>
        /// Takes the first open PRT_NivoKol window among the application's windows and closes it;
        /// when none is open nothing happens. It is also called on every change of the current
        /// level, so the dialog does not stay open across that change.
        /// </summary>
        private void Zapri_Formo_PRT_NivoKol()
        {
            DialogViews.PRT_NivoKol PRT_NivoKol = Application.Current.Windows.OfType<DialogViews.PRT_NivoKol>().FirstOrDefault();
            if (PRT_NivoKol != null)
            {
                PRT_NivoKol.Close();
            }
        }

        /// <summary>
        /// The back commands are always executable.
        /// </summary>
        private bool btnBackCanExec()
        {
            return true;
        }

        /// <summary>
        /// Back command of the print layout: collapsing grdPrint first makes ToggleVisibility take
        /// its browsing branch. Errors are logged and shown to the user.
        /// </summary>
        private void btnBackClick()
        {
            try
            {
                if (grdPrint.Visibility == Visibility.Visible)
                {
                    grdPrint.Visibility = Visibility.Collapsed;
                }
                ToggleVisibility();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PopisiView_btnBackClick_Error");
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Back command of the browsing layout; navigation itself is left to the view model's
        /// PojdiNazaj.
        /// </summary>
        private void BackAdornerClick()
        {
            try
            {
                ((PopisiViewModel)DataContext).PojdiNazaj();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PopisiView_BackAdornerClick_Error");
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Switches to the browsing layout, shows the selected project's picture and makes a
        /// starting level current. Errors here are only logged, not shown.
        /// </summary>
        private void NaloziPrtNivo()
        {
            try
            {
                ToggleVisibility();
                Prt_Pro selItem = ((PopisiViewModel)DataContext).SelectedItems;
                bool naloziStandard = false;
                // Sli carries the project picture as a string that DataAccess turns into an image;
                // a missing or empty value falls through to the default picture below.
                if (selItem != null && selItem.Sli != null && !String.IsNullOrEmpty(selItem.Sli))
                {      
                    SlikaProjekt.Source = null;
                    SlikaProjekt.BeginInit();
                    SlikaProjekt.EditValue = DataAccess.PretvoriStringVBitMapImage(selItem.Sli);
                    SlikaProjekt.EndInit();
                    naloziStandard = true;
                }
                if (!naloziStandard)
                {
                    // Default picture loaded from the application's relative resource path.
                    BitmapImage src = new BitmapImage();
                    src.BeginInit();
                    src.UriSource = new Uri(@"/Image/ProjektXpertIzbran.png", UriKind.Relative);
                    src.EndInit();

                    SlikaProjekt.BeginInit();
                    SlikaProjekt.Source = src;
                    SlikaProjekt.EndInit();

                }

                if (_ExpandTreeView)
                {
                    treeListViewPrtNivo.BeginInit();
                    treeListViewPrtNivo.ExpandToLevel(1);
                    treeListViewPrtNivo.EndInit();
                    _ExpandTreeView = false;
                }

                // Row handle 1 is the second visible row of the tree. When the view model has no
                // selected level yet, it is seeded with PrtNivo[1], or PrtNivo[0] when only one
                // level exists, so the index stays in range. For example, Count 1 picks [0] and
                // Count 3 picks [1].
                if (((PopisiViewModel)DataContext).PrtNivo.Count > 0)
                {
                    treeListViewPrtNivo.Focus();
                    treeListViewPrtNivo.FocusedNode = treeListViewPrtNivo.GetNodeByRowHandle(1);               
                    grdTreeView.SelectedItem = treeListViewPrtNivo.GetNodeByRowHandle(1);
                    if (((PopisiViewModel)DataContext).SelectedPrtNivo.Count == 0)
                    {
                        ObservableCollection<Prt_Nivo> selPrtNivo = new ObservableCollection<Prt_Nivo>();
                        if (((PopisiViewModel)DataContext).PrtNivo.Count == 1)
                        {
                            selPrtNivo.Add(((PopisiViewModel)DataContext).PrtNivo[0]);
                        }
                        else
                        {
                            selPrtNivo.Add(((PopisiViewModel)DataContext).PrtNivo[1]);
                        }
                        ((PopisiViewModel)DataContext).SelectedPrtNivo = selPrtNivo;

                    }

                }
                
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PopisiView_NaloziPrtNivo_Error");
            }
        }
        /// <summary>
        /// Same layout switch as btnBackClick, without its error handling, and it also clears the
        /// print flag afterwards.
        /// </summary>
        private void btnNaz_Click(object sender, RoutedEventArgs e)
        {
            if (grdPrint.Visibility == Visibility.Visible)
            {
                grdPrint.Visibility = Visibility.Collapsed;
            }            
            ToggleVisibility();
            _Tiskam = false;
        }

        /// <summary>
        /// Only re-expands the level tree to its first level.
        /// </summary>
        private void NazajNaPregledProjektov(object sender, RoutedEventArgs e)
        {
            treeListViewPrtNivo.ExpandToLevel(1);
        }

        /// <summary>
        /// Chooses between two layouts. While grdPrint is visible, the tree and detail docks, the
        /// splitter and every navigation group except printing are hidden, and back is bound to
        /// btnBackClick. Otherwise, the browsing panels and all groups are shown and back is bound
        /// to BackAdornerClick.
        /// </summary>
        private void ToggleVisibility()
        {
            bool ponovno = false;
            try
            {
                if (grdPrint.Visibility == Visibility.Visible)
                {
                    dockPrtNivo.Visibility = Visibility.Collapsed;
                    dockPrtNivoDet.Visibility = Visibility.Collapsed;
                    nDokumenti.IsVisible = false;
                    nDokumentiUvozIzvoz.IsVisible = false;
                    nDokumentiNatisni.IsVisible = true;
                    nDokumentiIzvozXML.IsVisible = false;
                    gridSplitter.Visibility = Visibility.Collapsed;


                    // The header is assigned twice; the second assignment wins, so the print
                    // layout ends with the modulProjekti header.
                    Ador.Header = EltaNix.Properties.Resources.modulProjektiNivo.ToString();
                    DevExpress.Mvvm.DelegateCommand BackCommand = new DevExpress.Mvvm.DelegateCommand(btnBackClick, btnBackCanExec);
                    Ador.BackCommand = BackCommand;
                    Ador.Header = EltaNix.Properties.Resources.modulProjekti.ToString();
                }
                else
                {

                    // A set print flag is cleared here, so the following block also runs in this
                    // same call.
                    if (_Tiskam)
                    {
                        grdPrint.Visibility = Visibility.Collapsed;
                        _Tiskam = false;
                        ponovno = true;
                    }

                    if (!_Tiskam)
                    {
                        dockPrtNivo.Visibility = Visibility.Visible;
                        dockPrtNivoDet.Visibility = Visibility.Visible;
                        nDokumenti.IsVisible = true;
                        nDokumentiUvozIzvoz.IsVisible = true;
                        nDokumentiNatisni.IsVisible = true;
                        nDokumentiIzvozXML.IsVisible = true;
                        // Returning to browsing always makes the documents group the active one.
                        navPanelView.SetActiveGroup(nDokumenti);
                        gridSplitter.Visibility = Visibility.Visible;

                        Ador.Header = EltaNix.Properties.Resources.modulProjekti.ToString();
                        DevExpress.Mvvm.DelegateCommand BackCommand = new DevExpress.Mvvm.DelegateCommand(BackAdornerClick, btnBackCanExec);
                        Ador.BackCommand = BackCommand;
                    }
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PopisiView_ToggleVisibility_Error");
            }
        }

        /// <summary>
        /// A null new item returns at once, before any cast. Otherwise the item is a Prt_Nivo whose
        /// details are loaded through PreberiPrtNivoDetail(IDNivo). One of three layouts is then
        /// chosen: PrikazNivojev false shows grdNivoDet2; a node with children shows grdNivoDet1; a
        /// leaf shows either the drop list or whatever NastaviVidljivostTipkGrida decides.
        /// </summary>
        private void grdTreeView_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            object newItem = e.NewItem;
            if (newItem == null) return;

            try
            {
                if (e != null)
                {
                    // The drop list is hidden up front; only the branches that need it show it
                    // again.
                    listBoxEditDrop.Visibility = Visibility.Hidden;
                    if (!Spreminjam)
                    {
                        oznaceniNode = ((Prt_Nivo)e.NewItem)._id;
                    }

                    // The tree node is needed for HasChildren and for reading the level from its
                    // Content.
                    TreeListNode tn = treeListViewPrtNivo.GetNodeByContent(newItem);
                    int? idNivo = ((Prt_Nivo)e.NewItem).IDNivo;
                    ((PopisiViewModel)DataContext).PreberiPrtNivoDetail(idNivo);
                    if (((PopisiViewModel)DataContext).PrikazNivojev == false)
                    {                                  
                        grdNivoDet1.Visibility = Visibility.Collapsed;
                        grdNivoDet2.Visibility = Visibility.Visible;
                        NivoTip1.Visibility = Visibility.Visible;

                        LayouPanelNivoDetTip1.Visibility = Visibility.Hidden;
                        LayouPanelNivoDetTip2.Visibility = Visibility.Visible;
                        // Resetting ItemsSource to null before reassigning makes the grid rebind
                        // even when PrtNivoDet is the same collection instance as before.
                        grdNivoDet2.ItemsSource = null;
                        grdNivoDet2.ItemsSource = ((PopisiViewModel)DataContext).PrtNivoDet;
                    }
                    else if (tn.HasChildren)
                    {
                        btnDodajNivo.IsVisible = true;
                        btnDodajPostavko.IsVisible = false;
                        grdNivoDet1.Visibility = Visibility.Visible;
                        grdNivoDet2.Visibility = Visibility.Collapsed;
                        NivoTip1.Visibility = Visibility.Visible;

                        LayouPanelNivoDetTip1.Visibility = Visibility.Visible;
                        LayouPanelNivoDetTip2.Visibility = Visibility.Hidden;
                        grdNivoDet1.ItemsSource = null;
                        grdNivoDet1.ItemsSource = ((PopisiViewModel)DataContext).PrtNivoDet;
                    }
                    else
                    {
                        // A childless level with a negative IDNivo gets the drop list and no
                        // detail grid. For example, IDNivo -3 takes this branch, while 0, 5 or
                        // null go to NastaviVidljivostTipkGrida.
                        if (((Prt_Nivo)tn.Content).IDNivo < 0 && ((Prt_Nivo)tn.Content).IDNivo != null)
                        {
                            btnDodajNivo.IsVisible = true;
                            btnDodajPostavko.IsVisible = false;
                            grdNivoDet1.Visibility = Visibility.Hidden;
                            grdNivoDet2.Visibility = Visibility.Hidden;
                            NivoTip1.Visibility = Visibility.Visible;

                            LayouPanelNivoDetTip1.Visibility = Visibility.Hidden;
                            LayouPanelNivoDetTip2.Visibility = Visibility.Hidden;
                            listBoxEditDrop.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            NastaviVidljivostTipkGrida();
                        }
                    }

                    // The same negative-IDNivo test, applied whether or not the node has children,
                    // picks the document tree panel over the level tree panel.
                    if (((Prt_Nivo)tn.Content).IDNivo < 0 && ((Prt_Nivo)tn.Content).IDNivo != null)
                    {
                        LayouPanelTreeViewDok.Visibility = Visibility.Visible;
                        LayouPanelTreeViewNivo.Visibility = Visibility.Hidden;
                    }else
                    {
                        LayouPanelTreeViewDok.Visibility = Visibility.Hidden;
                        LayouPanelTreeViewNivo.Visibility = Visibility.Visible;
                    }

                    // A locked level hides add and delete after all the branches above have run,
                    // overriding their button choices; this step has to stay after them.
                    if (((Prt_Nivo)e.NewItem).NivoTreeLock)
                    {
                        btnDodajNivo.IsVisible = false;
                        btnDodajPostavko.IsVisible = false;
                        btnBrisi.IsVisible = false;
                    }

                    Zapri_Formo_PRT_NivoKol();

                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PopisiView_grdTreeView_CurrentItemChanged_Error");
            }
        }

       
        /// <summary>
        /// Decides from the first detail row only. When its IDS_NivoTip equals NivoTip.Nivo, the
        /// rows are shown in grdNivoDet1 with add-level; otherwise they go to grdNivoDet2 with
        /// add-item. Delete is visible in both cases.
        /// </summary>
        private void NastaviVidljivostTipkGrida()
        {
            if (((PopisiViewModel)DataContext).PrtNivoDet.Count > 0)
            {
                listBoxEditDrop.Visibility = Visibility.Hidden;
             
                    if (((PopisiViewModel)DataContext).PrtNivoDet[0].IDS_NivoTip == (int)DataAccess.NivoTip.Nivo)
                    {
                        grdNivoDet1.Visibility = Visibility.Visible;
                        grdNivoDet2.Visibility = Visibility.Hidden;
                        NivoTip1.Visibility = Visibility.Visible;
                        NivoTip2.Visibility = Visibility.Hidden;
                        LayouPanelNivoDetTip1.Visibility = Visibility.Visible;
                        LayouPanelNivoDetTip2.Visibility = Visibility.Hidden;
                        grdNivoDet1.ItemsSource = null;
                        grdNivoDet1.ItemsSource = ((PopisiViewModel)DataContext).PrtNivoDet;
                        btnDodajNivo.IsVisible = true;
                        btnBrisi.IsVisible = true;
                        btnDodajPostavko.IsVisible = false;
                    }



                    else
                    {
                        grdNivoDet1.Visibility = Visibility.Hidden;
                        grdNivoDet2.Visibility = Visibility.Visible;
                        NivoTip1.Visibility = Visibility.Hidden;
                        NivoTip2.Visibility = Visibility.Visible;
                     
                        LayouPanelNivoDetTip1.Visibility = Visibility.Hidden;
                        LayouPanelNivoDetTip2.Visibility = Visibility.Visible;
                        grdNivoDet2.ItemsSource = null; 
                        grdNivoDet2.ItemsSource = ((PopisiViewModel)DataContext).PrtNivoDet;
                        btnDodajNivo.IsVisible = false;
                        btnDodajPostavko.IsVisible = true;
                        btnBrisi.IsVisible = true;
                }

            }
            else
            {
                    // With no detail rows, both add buttons are offered, both grids are unbound
                    // and hidden, and the drop list is shown.
                    btnDodajNivo.IsVisible = true;
                    btnDodajPostavko.IsVisible = true;
                    grdNivoDet1.Visibility = Visibility.Collapsed;
                    grdNivoDet2.Visibility = Visibility.Hidden;
                    NivoTip1.Visibility = Visibility.Hidden;
                    NivoTip2.Visibility = Visibility.Hidden;
                    LayouPanelNivoDetTip1.Visibility = Visibility.Hidden;
                    LayouPanelNivoDetTip2.Visibility = Visibility.Hidden;
                    grdNivoDet2.ItemsSource = null;
                    grdNivoDet1.ItemsSource = null;
                    listBoxEditDrop.Visibility = Visibility.Visible;
            }
        }

       

        /// <summary>
        /// Decides whether a cell of grdNivoDet1 may be edited. With no row nothing is cancelled.
        /// When the view model marks the details read-only, every edit is cancelled. Otherwise,
        /// Sif, KrOpis and Opis are never editable.
        /// </summary>
        private void vgrdNivoDet1_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            try
            {
                if(e.Row == null)
                {
                    return; 
                }                
                else if(((PopisiViewModel)DataContext).isNivoDetReadonly == true)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    // Each editable column is paired with a flag field of the focused row, read
                    // through ToString and Convert.ToBoolean, so the flag must render as "True" or
                    // "False". For example, editing PopProcLas in a row whose PopProcLasEdit is
                    // false is cancelled.
                    if (e.Column.FieldName == "PopProcLas" && !Convert.ToBoolean(grdNivoDet1.GetFocusedRowCellValue("PopProcLasEdit").ToString()))
                    {
                        e.Cancel = true;
                    }
                    if (e.Column.FieldName == "DdvProcLas" && !Convert.ToBoolean(grdNivoDet1.GetFocusedRowCellValue("DDVProcLasEdit").ToString()))
                    {
                        e.Cancel = true;
                    }
                    if (e.Column.FieldName == "Opom" && !Convert.ToBoolean(grdNivoDet1.GetFocusedRowCellValue("OpomEdit").ToString()))
                    {
                        e.Cancel = true;
                    }
                    if (e.Column.FieldName == "CenaPonBrezPopLas" && !Convert.ToBoolean(grdNivoDet1.GetFocusedRowCellValue("CenaPonBrezPopLasEdit").ToString()))
                    {
                        e.Cancel = true;
                    }
                    if (e.Column.FieldName == "Sif" || e.Column.FieldName == "KrOpis" || e.Column.FieldName == "Opis")
                    {
                        e.Cancel = true;
                    }
                }
            }
            catch(Exception ex)
            {
                nlog.Error(ex, "PopisiView_vgrdNivoDet1_ShowingEditor_Error");
            }
        }
    }
}
