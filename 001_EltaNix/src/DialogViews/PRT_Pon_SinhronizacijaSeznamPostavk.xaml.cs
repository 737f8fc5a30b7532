/*
 * Window that shows the view model's list in a tree grid and reports how it was closed: OK sets
 * the view model's PritisnilOK to true, the cancel command sets it to false, and both then close
 * the window. On load the tree is expanded to level 1. Toolbar items open a print preview of the
 * grid or pass the grid to the view model for export as XLS or PDF. Double-clicking an expand
 * button or the indicator header expands or collapses all nodes, and IsExpandButton decides from
 * the clicked element.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using EltaNix.Common;
using System.ComponentModel.DataAnnotations;
using DevExpress.Mvvm.POCO;
using DevExpress.Mvvm;
using DevExpress.Xpf.Grid;
using NLog;
using EltaNix.Properties;
using DevExpress.Xpf.Printing;
using System.Windows.Threading;
using DevExpress.Xpf.Reports;
using static EltaNix.Common.WebApiConnect;

namespace EltaNix.DialogViews
{
    /// <summary>
    /// Interaction logic for PRT_Pon_SinhronizacijaSeznamPostavk.xaml
    /// </summary>
    public partial class PRT_Pon_SinhronizacijaSeznamPostavk : DevExpress.Xpf.Core.ThemedWindow
    {

        private static readonly Logger nlog = LogManager.GetCurrentClassLogger();
        public PRT_Pon_SinhronizacijaSeznamPostavk()
        {
            InitializeComponent();
        }
        /// <summary>
        /// PritisnilOK is set before Close so that the opener can read the outcome after the window
        /// has closed.
        /// </summary>
        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ((PRT_Pon_SinhronizacijaSeznamPostavkViewModel)this.DataContext).PritisnilOK = false;
            this.Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            ((PRT_Pon_SinhronizacijaSeznamPostavkViewModel)this.DataContext).PritisnilOK = true;
            this.Close();
        }

        private void ThemedWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The expansion is wrapped in BeginInit and EndInit so it is applied as one update
                // rather than node by node.
                this.tableView1.BeginInit();
                tableView1.ExpandToLevel(1);
                this.tableView1.EndInit();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, ex.Message);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        ///  Tisk grida tableView1
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeView2GridPreview_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Printing errors are only logged; the user gets no message.
                tableView1.ShowPrintPreview(this);
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PRT_Pon_Sinh_tableView12GridPreview_ItemClick_Error");
            }
        }
        /// <summary>
        /// Izvoz vseh podatkov(brez obreza) v datoteko
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeView2ExportXLS_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            ((PRT_Pon_SinhronizacijaSeznamPostavkViewModel)this.DataContext).KreirajDokumentIzGrida(this.tableView1, "xls");

        }

        /// <summary>
        /// Takes the same export path as XLS, with pdf as the format key that the view model
        /// matches.
        /// </summary>
        private void TreeView2ExportPDF_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            ((PRT_Pon_SinhronizacijaSeznamPostavkViewModel)this.DataContext).KreirajDokumentIzGrida(this.tableView1, "pdf");

        }
        /// <summary>
        /// Event za obvladovanje Expand-Collapse funkcionalnosti celotne kolefcije
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tableView1_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only double-clicks on the expand button or the indicator header act here; any
                // other double-click is left to the grid.
                bool isExpandButton = IsExpandButton(e.OriginalSource as DependencyObject);

                if (isExpandButton)
                {
                    // The first root node's state decides the direction: if it is expanded
                    // everything collapses, otherwise everything expands. With no nodes the index
                    // throws, and the catch only logs it.
                    if (tableView1.Nodes[0].IsExpanded)
                    {
                        tableView1.CollapseAllNodes();
                    }
                    else
                    {
                        tableView1.ExpandAllNodes();
                    }
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "SinhronizacijaPostavk_PreviewMouseDoubleClick_PreviewMouseDoubleClick_Error");
            }

        }
        /// <summary>
        /// Event za obvladovanje Expand-Collapse funkcionalnosti celotne kolefcije
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        protected internal bool IsExpandButton(DependencyObject obj)
        {
            try
            {
                // Walks up from the clicked element through its parents. It stops at the first
                // element that carries a row handle, is the view itself, or is one of the two
                // target element types.
                for (DependencyObject dep = obj; dep != null; dep = LayoutHelper.GetParent(dep))
                {
                    // An element with a row handle means the click landed inside a row before any
                    // matching button was found, so the search ends with false.
                    if (DataViewBase.GetRowHandle(dep) != null)
                    {
                        break;
                    }
                    // Reaching the TreeListView means the click was elsewhere in the grid, so the
                    // search stops with false.
                    if (dep is TreeListView)
                    {
                        return false;
                    }
                    else if (dep is TreeListNodeExpandButton)
                    {
                        return true;
                    }
                    else if (dep is IndicatorColumnHeader)
                    {
                        return true;
                    }

                }
                return false;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeView_IsExpandButton_Error");
                return false;
            }
        }

    }
}
