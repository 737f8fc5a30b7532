/*
 * Dialog code-behind for maintaining the web API entries held by the PRTWPF_WebViewModel in
 * DataContext. Toolbar handlers call into the view model. After an add or a fetch they rebind the
 * grid, because OsveziWeb swaps in a new collection without raising a change notification. Cell
 * edits are copied into the focused row and saved one row at a time through gcPRTWPF_Web_Edit.
 * Focus changes decide whether the view model is read-only.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using NLog;
using System;
using System.Linq;
using System.Windows;

namespace EltaNix.DialogViews
{
  /// <summary>
  /// Interaction logic for PRTWPF_WebView.xaml
  /// </summary>
  public partial class PRTWPF_WebView : ThemedWindow
  {
    private static readonly Logger nlog = LogManager.GetCurrentClassLogger();

    public PRTWPF_WebView()
    {
      InitializeComponent();
    }
    /// <summary>
    /// Creates a new entry through the view model, rebinds the grid to the reloaded list and then
    /// moves focus to the last row.
    /// </summary>
    private void btnDodajPostavko_ItemClick(object sender, ItemClickEventArgs e)
    {
      ((PRTWPF_WebViewModel)DataContext).DodajWebAPI();
      // Clearing ItemsSource first makes the grid drop the old collection, so assigning the new
      // one is seen as a change.
      gcPRTWPF_Web.ItemsSource = null;
      gcPRTWPF_Web.ItemsSource = ((PRTWPF_WebViewModel)DataContext).ocPRTWPF_Web;
      tvWebApi.MoveLastRow();
    }

    /// <summary>
    /// Deletes in the data store by _id first, then removes the matching item from the bound
    /// collection so the grid updates without a reload.
    /// </summary>
    private void btnBrisi_ItemClick(object sender, ItemClickEventArgs e)
    {
      try
      {
        if (gcPRTWPF_Web.VisibleRowCount > 0)
        {
          PRTWPF_Web rec = (PRTWPF_Web)gcPRTWPF_Web.GetFocusedRow();
          if (rec != null)
          {
            ((PRTWPF_WebViewModel)DataContext).BrisiWebApi(rec._id);
            // Looks the row up by _id in the collection. If nothing matches, r is null and Remove
            // leaves the collection unchanged.
            PRTWPF_Web r = ((PRTWPF_WebViewModel)DataContext).ocPRTWPF_Web.Where(s => s._id == rec._id).FirstOrDefault();
            ((PRTWPF_WebViewModel)DataContext).ocPRTWPF_Web.Remove(r);
          }
        }
      }
      catch (Exception ex)
      {
        nlog.Error(ex, ex.Message);
        MessageBox.Show(ex.Message);
      }
    }

    private void btnPreveriNovWebApi_ItemClick(object sender, ItemClickEventArgs e)
    {

      ((PRTWPF_WebViewModel)DataContext).PreveriNovWebApi();
      gcPRTWPF_Web.ItemsSource = null;
      gcPRTWPF_Web.ItemsSource = ((PRTWPF_WebViewModel)DataContext).ocPRTWPF_Web;
      tvWebApi.MoveLastRow();
    }

    /// <summary>
    /// A row is read-only when isMaster is true or IDSource is non-empty. For example, isMaster
    /// null with IDSource "" gives an editable row, and isMaster false with IDSource "7" gives a
    /// read-only one. An empty grid is read-only. A null focused row leaves the flag as it was.
    /// </summary>
    private void gcPRTWPF_Web_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
    {
      if (gcPRTWPF_Web.VisibleRowCount > 0)
      {
        PRTWPF_Web rec = (PRTWPF_Web)gcPRTWPF_Web.GetFocusedRow();
        if (rec != null)
      {
        if ((rec.isMaster != null && rec.isMaster == true) || (!string.IsNullOrEmpty(rec.IDSource) && rec.IDSource.Length > 0))
          {
            ((PRTWPF_WebViewModel)DataContext).isReadonly = true;
          }
          else
          {
            ((PRTWPF_WebViewModel)DataContext).isReadonly = false;
          }
        }
      }
      else
      {
        ((PRTWPF_WebViewModel)DataContext).isReadonly = true;
      }
    }

    /// <summary>
    /// The handler runs while the value is still changing, so each tracked column writes e.Value
    /// into the focused row itself before passing the row to gcPRTWPF_Web_Edit.
    /// </summary>
    private void tvWebApi_CellValueChanging(object sender, CellValueChangedEventArgs e)
    {
      if (e.Column.FieldName == "IsDefault")
      {
        var row = gcPRTWPF_Web.GetFocusedRow();
        ((PRTWPF_Web)row).IsDefault = (bool)e.Value;
        ((PRTWPF_WebViewModel)DataContext).gcPRTWPF_Web_Edit(row);
        // Keeps at most one default in the list: ticking a row clears IsDefault on every other
        // item in memory. Only the edited row is passed to gcPRTWPF_Web_Edit.
        if ((bool)e.Value)
        {
          foreach (PRTWPF_Web webItem in ((PRTWPF_WebViewModel)DataContext).ocPRTWPF_Web.Where(s => s._id != ((PRTWPF_Web)row)._id))
          {
            webItem.IsDefault = false;
          }
          // Redraws the grid so the cleared checkboxes on other rows show their new state.
          gcPRTWPF_Web.RefreshData();
        }
      }

      // OldValue and Value are compared as objects, so this is a reference check; a null Value
      // is stored as null.
      if (e.Column.FieldName == "Description" && e.OldValue != e.Value)
      {
        var row = gcPRTWPF_Web.GetFocusedRow();
        ((PRTWPF_Web)row).Description = e.Value?.ToString();
        ((PRTWPF_WebViewModel)DataContext).gcPRTWPF_Web_Edit(row);
      }

      if (e.Column.FieldName == "HttpAddress" && e.OldValue != e.Value)
      {
        var row = gcPRTWPF_Web.GetFocusedRow();
        ((PRTWPF_Web)row).HttpAddress = e.Value?.ToString();
        ((PRTWPF_WebViewModel)DataContext).gcPRTWPF_Web_Edit(row);
      }

      if (e.Column.FieldName == "IsValid" && e.OldValue != e.Value)
      {
        var row = gcPRTWPF_Web.GetFocusedRow();
        ((PRTWPF_Web)row).IsValid = (bool)e.Value;
        ((PRTWPF_WebViewModel)DataContext).gcPRTWPF_Web_Edit(row);
      }
    }
  }
}
