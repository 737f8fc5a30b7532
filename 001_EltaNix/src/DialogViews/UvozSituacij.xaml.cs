/*
 * Dialog that lists situations in a tree and lets the user check which ones to import. The first
 * tree level is expanded on load. Select-all checks each top node and each direct child whose
 * CanBeImported is 1 and unchecks the rest; deselect clears every check. OK requires the checked
 * importable situations to form an unbroken run in Obdo order before it sets PritisnilOK and
 * closes, and Cancel sets the flag to false. The view model is read from DataContext as
 * PRT_DokImportViewModel.
 */
using System;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid.TreeList;
using EltaNix.Common;
using EltaNix.Properties;

namespace EltaNix.DialogViews
{

    /// <summary>
    /// Interaction logic for UvozSituacij.xaml
    /// </summary>
    public partial class UvozSituacij : DevExpress.Xpf.Core.ThemedWindow
    {

        public UvozSituacij()
        {
            InitializeComponent();
        }
        private void ThemedWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                treeSeznamSituacij.BeginInit();
                treeSeznamSituacij.ExpandToLevel(1);
                treeSeznamSituacij.EndInit();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, ex.Message);
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        private void treeSeznamPostavk_NodeCheckStateChanged(object sender, TreeListNodeEventArgs e)
        {
        }

        private void treeSeznamPostavk_ShowingEditor(object sender, DevExpress.Xpf.Grid.TreeList.TreeListShowingEditorEventArgs e)
        {
        }
        private void btnOK_ItemClick(object sender, ItemClickEventArgs e)
        {

            // Holds the Obdo of the latest importable item left unchecked, walking in ascending
            // Obdo order; a checked item after it counts as a gap. For example, with Obdo 1
            // checked, 2 unchecked and 3 checked, the value becomes 2 and then 3 > 2 shows the
            // message and refuses OK. With 1 and 2 checked and 3 unchecked, OK passes.
            int? LastIncludedObdo = null;
            foreach (PRT_Dok_Situacije_Uvoz item in ((PRT_DokImportViewModel)DataContext).PRT_Dok_Situacije_Uvoz1.OrderBy(o=>o.Obdo))
            {
                // Items that cannot be imported are skipped, so they never break the run.
                if (item.CanBeImported==1)
                {
                    if (!item.IsChecked)
                    {
                        LastIncludedObdo = item.Obdo;
                    }
                    else
                    {
                        // Because of the strict > test, an unchecked item and a checked item with
                        // the same Obdo do not count as a gap.
                        if (LastIncludedObdo != null && item.Obdo > LastIncludedObdo)
                        {
                            System.Windows.MessageBox.Show(Properties.Resources.UvozSituacijLuknjaVOznacenih.ToString());
                            return;
                        }
                    }
                }
                
            }
            ((PRT_DokImportViewModel)DataContext).PritisnilOK = true;
            this.Close();
        }

        private void btnCancel_ItemClick(object sender, ItemClickEventArgs e)
        {
            ((PRT_DokImportViewModel)DataContext).PritisnilOK = false;
            this.Close();
        }

        private void btnOznaciVse_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Visits only two levels, top nodes and their direct children; deeper nodes keep their
            // check state.
            foreach (var situaijaNode in treeSeznamSituacij.Nodes)
            {
                if (((PRT_Dok_Situacije_Uvoz)situaijaNode.Content).CanBeImported == 1)
                {
                    situaijaNode.IsChecked = true;
                }
                else
                {
                    situaijaNode.IsChecked = false;
                }
                if (situaijaNode.HasChildren)
                {
                    foreach (var postavkaNode in situaijaNode.Nodes)
                    {
                        if (((PRT_Dok_Situacije_Uvoz)postavkaNode.Content).CanBeImported == 1)
                        {
                            postavkaNode.IsChecked = true;
                        }
                        else
                        {
                            postavkaNode.IsChecked = false;
                        }
                    }
                }

            }
        }

        private void btnOdOznaciVse_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Clears every node, including those whose CanBeImported is not 1.
            treeSeznamSituacij.UncheckAllNodes();
        }

        private static readonly NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();
    }
}
