/*
 * Dialog code-behind where the user picks items in a tree list before confirming an import, with
 * PRT_DokImportViewModel as DataContext. OK and Cancel store the choice in PritisnilOK and then
 * close the window, so the caller reads it after the dialog returns. On load the window enables
 * the info button from UvozNapake and expands the tree to its first level. The info button opens
 * the error window modally over the same error list. Toolbar check items copy their state into
 * view model flags, and a double-click on an expand button expands or collapses the whole tree.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using NLog;
using System;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EltaNix.DialogViews
{
  /// <summary>
  /// Interaction logic for PRT_DokImportView.xaml
  /// </summary>
  public partial class PRT_DokImportView : ThemedWindow
  {
    private static readonly Logger nlog = LogManager.GetCurrentClassLogger();

    public PRT_DokImportView()
    {
      InitializeComponent();
    }

    private void btnOK_ItemClick(object sender, ItemClickEventArgs e)
    {
      ((PRT_DokImportViewModel)this.DataContext).PritisnilOK = true;
      this.Close();
    }

    private void btnCancel_ItemClick(object sender, ItemClickEventArgs e)
    {
      ((PRT_DokImportViewModel)this.DataContext).PritisnilOK = false;
      this.Close();
    }

    private void btnOznaciVse_ItemClick(object sender, ItemClickEventArgs e)
    {
      this.treeSeznamPostavk.CheckAllNodes();
    }

    private void btnOdOznaciVse_ItemClick(object sender, ItemClickEventArgs e)
    {
      this.treeSeznamPostavk.UncheckAllNodes();
    }

    private void treeSeznamPostavk_NodeCheckStateChanged(object sender, TreeListNodeEventArgs e)
    {
    }

    private void treeSeznamPostavk_ShowingEditor(object sender, TreeListShowingEditorEventArgs e)
    {
      // Cells whose value, as text, is exactly "dsd" cannot be edited. A null value gives null, so
      // editing proceeds.
      e.Cancel = ((TreeListView)e.Source).GetNodeValue(e.Node, e.Column)?.ToString() == "dsd";
    }

    private void btnInformacije_ItemClick(object sender, ItemClickEventArgs e)
    {
      // Created through ViewModelSource so its POCO services work. Setting ParentViewModel links
      // it to this dialog's view model, and UvozNapake passes the same collection reference.
      var v = ViewModelSource.Create(() => new PRT_NivoUvozXLSNapakeWindowViewModel());
      ((ISupportParentViewModel)v).ParentViewModel = (PRT_DokImportViewModel)this.DataContext;
      v.UvozNapake = ((PRT_DokImportViewModel)this.DataContext).UvozNapake;

      PRT_NivoUvozXLSNapakeWindow okno = new PRT_NivoUvozXLSNapakeWindow();
      okno.DataContext = v;
      okno.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      okno.WindowState = WindowState.Normal;
      // Blocks until the error window is closed.
      okno.ShowDialog();
      
    }

    private void ThemedWindow_Loaded(object sender, RoutedEventArgs e)
    {
      // InfoEnabled comes from the error list: null gives false, Count 0 gives false, Count 3
      // gives true. It is recomputed here because the view model's constructor runs before any
      // list can be assigned.
      if (((PRT_DokImportViewModel)this.DataContext).UvozNapake == null)
      {
        ((PRT_DokImportViewModel)this.DataContext).InfoEnabled = false;
      }
      else if (((PRT_DokImportViewModel)this.DataContext).UvozNapake.Count > 0)
      {
        ((PRT_DokImportViewModel)this.DataContext).InfoEnabled = true;
      }
      else
      {
        ((PRT_DokImportViewModel)this.DataContext).InfoEnabled = false;
      }

      try
      {
        // Any failure while expanding is logged and shown instead of stopping the window from
        // loading.
        this.treeSeznamPostavk.BeginInit();
        this.treeSeznamPostavk.ExpandToLevel(1);
        this.treeSeznamPostavk.EndInit();
      }
      catch (Exception ex)
      {
        nlog.Error(ex, ex.Message);
        MessageBox.Show(ex.Message);
      }
    }

    private void chkUvozCenSituacija_CheckedChanged(object sender, ItemClickEventArgs e)
    {
      ((PRT_DokImportViewModel)this.DataContext).SituacijaUvozCen = ((BarCheckItem)sender).IsChecked == true ? true : false;
    }

    /// <summary>
    /// Toggles the whole tree rather than one node. The direction follows the first root node: if
    /// it is expanded, everything collapses, otherwise everything expands. An empty tree makes
    /// Nodes[0] throw, which is logged only.
    /// </summary>
    private void treeSeznamPostavk_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      try
      {
        bool isExpandButtonPressed = IsExpandButton(e.OriginalSource as DependencyObject);
        if (isExpandButtonPressed)
        {
          if (this.treeSeznamPostavk.Nodes[0].IsExpanded)
          {
            this.treeSeznamPostavk.CollapseAllNodes();
          }
          else
          {
            this.treeSeznamPostavk.ExpandAllNodes();
          }

        }
      }
      catch (Exception ex)
      {
        nlog.Error(ex, "treeSeznamPostavk_PreviewMouseDoubleClick_Error");
      }
    }

    /// <summary>
    /// Walks up from the clicked element one parent at a time. It returns true on reaching an
    /// expand button or the indicator column header. It returns false on reaching the TreeListView,
    /// an element inside a row (non-null row handle) or the top of the tree. Errors also give
    /// false.
    /// </summary>
    protected internal bool IsExpandButton(DependencyObject obj)
    {
      try
      {
        while (obj != null && DataViewBase.GetRowHandle(obj) == null)
        {
          if (obj is TreeListView)
          {
            return false;
          }
          if (obj is TreeListNodeExpandButton)
          {
            return true;
          }
          if (obj is IndicatorColumnHeader)
          {
            return true;
          }
          obj = LayoutHelper.GetParent(obj, false);
        }

        return false;
      }
      catch (Exception ex)
      {
        nlog.Error(ex, "PonudbeView_IsExpandButton_Error");
        return false;
      }

    }

    /// <summary>
    /// Same nullable mapping as the price import check item, here for the monthly quantities flag.
    /// </summary>
    private void chkUvozMesecneKolicineSituacija_CheckedChanged(object sender, ItemClickEventArgs e)
    {
      ((PRT_DokImportViewModel)this.DataContext).SituacijaVnosMesecnihKolicin = ((BarCheckItem)sender).IsChecked == true ? true : false;
    }
  }
}
