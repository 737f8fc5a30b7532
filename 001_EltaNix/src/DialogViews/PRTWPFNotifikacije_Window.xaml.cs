/*
 * Code-behind for a themed notification window. When the grid selection changes, it checks the
 * first selected notification: if its _idXPERT is non-zero and Potrjen is not 1, it asks the view
 * model to confirm it and reload the list, wrapping that in a grid data update and restoring the
 * focused row afterwards. Rich-text content changes queue a height recalculation. Errors in the
 * selection handler are logged and shown in a message box.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using NLog;
using System;
using System.Windows;
using System.Windows.Controls;

namespace EltaNix.DialogViews
{
    /// <summary>
    /// Interaction logic for PRTWPFNotifikacije_Window.xaml
    /// </summary>
    public partial class PRTWPFNotifikacije_Window : ThemedWindow
    {
        //NLOG
        private static readonly Logger nlog = LogManager.GetCurrentClassLogger();
        public PRTWPFNotifikacije_Window()
        {
            InitializeComponent();
        }
        #region Events
        
        private void gcNotifikacije_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            try
            {
                // Only the first selected item is considered, and an empty selection does nothing.
                // The DataContext must be a PRTWPFNotifikacije_WindowViewModel, otherwise the cast
                // throws and lands in the catch.
                if (((PRTWPFNotifikacije_WindowViewModel)DataContext).SelectedNotifikacija.Count > 0)
                {
                        string idPELVONOR = ((PRTWPFNotifikacije_WindowViewModel)DataContext).SelectedNotifikacija[0]._idXPERT.ToString();
                        // Rows with _idXPERT 0 (the System notices of a new version) are not
                        // confirmed, as in the main window's list.
                        if (((PRTWPFNotifikacije_WindowViewModel)DataContext).SelectedNotifikacija[0]._idXPERT != 0)
                        {
                            // Rows already marked Potrjen equal to 1 are skipped, so selecting
                            // them again does not repeat the confirm-and-reload path.
                            if (((PRTWPFNotifikacije_WindowViewModel)DataContext).SelectedNotifikacija[0].Potrjen != 1)
                            {
                                // PotrdiNotifikacije replaces the bound list with a freshly read
                                // one, so the focused row handle is saved first and reapplied
                                // after EndDataUpdate, putting focus back on the same row
                                // position. Begin/EndDataUpdate hold grid refreshes while the list
                                // is swapped.
                                int rowindex = gcNotifikacije.View.FocusedRowHandle;
                                gcNotifikacije.BeginDataUpdate();
                                ((PRTWPFNotifikacije_WindowViewModel)DataContext).PotrdiNotifikacije(idPELVONOR);
                                gcNotifikacije.EndDataUpdate();
                                gcNotifikacije.View.FocusedRowHandle = rowindex;
                            }
                        }
                    }
            }
            catch (Exception exc)
            {
                nlog.Error(exc, "PRTWPFNotifikacije_Window_gcNotifikacije_SelectionChanged_Error");
                MessageBox.Show(exc.Message);
            }
        }
        private void reDolgTekst_ContentChanged(object sender, EventArgs e)
        {
            DevExpress.Xpf.RichEdit.RichEditControl richEdit = (DevExpress.Xpf.RichEdit.RichEditControl) sender;
            // Queuing at Render priority runs the resize after the content change has been
            // processed rather than inside the event.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                RichTextEditResizeClass.RTFHeight(richEdit);
            }), System.Windows.Threading.DispatcherPriority.Render);
        }

        private void view_CustomRowAppearance(object sender, CustomRowAppearanceEventArgs e)
        {

        }
        private void reDolgTekst_Loaded(object sender, RoutedEventArgs e)
        {
        }
        #endregion
    }
}
