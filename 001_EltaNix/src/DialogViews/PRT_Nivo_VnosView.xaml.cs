/*
 * Code-behind for a WPF dialog user control whose handlers all cast DataContext to
 * PRT_Nivo_Vnos_ViewModel, so that view model must be set before any event fires. On load it may
 * run the wizard once, shades input fields khaki, and makes them read-only or disabled with white
 * backgrounds when NivoTreeAdmPodEdit is false. The rich edit control is resized after content
 * changes, has its HTML rewritten through the view model on double-click, and gets a fixed font
 * for non-HTML documents. The web combo box selection is copied into the view model's web API
 * fields, and size changes are passed to the App as dialog dimensions.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.RichEdit;
using DevExpress.XtraRichEdit.API.Native;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace EltaNix.DialogViews
{
    public partial class PRT_Nivo_VnosView
    {
        /// <summary>
        /// Static logger shared by all instances; only the content-changed handler writes to it.
        /// </summary>
        private static readonly NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();
        public PRT_Nivo_VnosView()
        {
            InitializeComponent();
        }

        private void reOrgOpis_ContentChanged(object sender, EventArgs e)
        {
            try
            {
                RichEditControl richEdit = (RichEditControl)sender;
                // Queued at Render priority so the height is recalculated after this change
                // notification returns, not inside it; errors raised later inside the queued
                // action are outside this try block.
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    RichTextEditResizeClass.RTFHeight(richEdit);
                }), System.Windows.Threading.DispatcherPriority.Render);
            }
            catch (System.Exception ex)
            {
                nlog.Error(ex, "reOrgOpis_ContentChanged_Error");
            }

        }

        /// <summary>
        /// Adds fixed margins to the control's new size; for example, a 500 by 700 control sets
        /// DialogHeight to 622 and DialogWidth to 716.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            (System.Windows.Application.Current as App).DialogHeight = e.NewSize.Height + 122;
            (System.Windows.Application.Current as App).DialogWidth = e.NewSize.Width + 16;
        }

        private void UserControl_LayoutUpdated(object sender, EventArgs e)
        {
            int i = 0;
            i++;
        }

        private void reOrgOpis_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The second argument is the negation of NivoTreeAdmPodEdit, and the result
                // replaces the control's HTML; any exception leaves the text unchanged.
                string htmlString = ((PRT_Nivo_Vnos_ViewModel)DataContext).UrejanjeRTF((sender as RichEditControl).HtmlText, !((PRT_Nivo_Vnos_ViewModel)DataContext).NivoTreeAdmPodEdit, ((PRT_Nivo_Vnos_ViewModel)DataContext).IsHtmlText);
                this.reOrgOpis.HtmlText = htmlString;
            }
            catch (Exception)
            {
            }
        }

        private void btnWizzard_Click(object sender, RoutedEventArgs e)
        {
            ((PRT_Nivo_Vnos_ViewModel)(DataContext)).ZazeniWizard();
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The flag is reset after the wizard runs, so a later Loaded event on the same view
            // model does not start it again.
            if (((PRT_Nivo_Vnos_ViewModel)DataContext).ObOdpiranjuZazeniWizard == true)
            {
                ((PRT_Nivo_Vnos_ViewModel)(DataContext)).ZazeniWizard();
                ((PRT_Nivo_Vnos_ViewModel)DataContext).ObOdpiranjuZazeniWizard = false;
            }

            // Khaki is applied first; the NivoTreeAdmPodEdit block below then turns some of these
            // fields back to white, so this order must be kept.
            txtOpombaUradno.Background = Brushes.Khaki;
            txtOpomInterno.Background = Brushes.Khaki;
            txtKol.Background = Brushes.Khaki;
            txtCenaPpd.Background = Brushes.Khaki;

            // The description fields and unit combo are shaded only when ComboWebApiReadonly is
            // false.
            if (((PRT_Nivo_Vnos_ViewModel)DataContext).ComboWebApiReadonly == false)
            {
                txtKrOpis.Background = Brushes.Khaki;
                txtDopoOpis.Background = Brushes.Khaki;
                reOrgOpis.ActiveView.BackColor = System.Drawing.Color.Khaki;
                comboMerEn.Background = Brushes.Khaki;
            }


            // Locks quantity and price, disables the wizard button and both combos, and resets all
            // highlighted fields to white.
            if (((PRT_Nivo_Vnos_ViewModel)DataContext).NivoTreeAdmPodEdit == false)
            {
                txtKol.IsReadOnly = true;
                txtKol.Background = Brushes.White;
                txtCenaPpd.IsReadOnly = true;
                txtCenaPpd.Background = Brushes.White;
                btnWizzard.IsEnabled = false;
                comboWeb.IsEnabled = false;
                txtOpombaUradno.Background = Brushes.White;
                txtOpomInterno.Background = Brushes.White;
                txtKrOpis.Background = Brushes.White;
                txtDopoOpis.Background = Brushes.White;
                comboMerEn.IsEnabled = false;
                comboMerEn.Background = Brushes.White;
                reOrgOpis.ActiveView.BackColor = System.Drawing.Color.White;
            }

            // The zoom is set in every case, whatever the edit flags are.
            reOrgOpis.ActiveView.ZoomFactor = 1.5f;
        }


        private void comboWeb_Loaded(object sender, RoutedEventArgs e)
        {
            DevExpress.Xpf.Editors.ComboBoxEdit combo = sender as DevExpress.Xpf.Editors.ComboBoxEdit;
            // Preselects only when the view model has a code and nothing is selected yet; if no
            // item's Code matches, FirstOrDefault returns null and the selection stays empty.
            if (!string.IsNullOrEmpty(((PRT_Nivo_Vnos_ViewModel)DataContext).SifraWebApi) && combo.SelectedIndex == -1)
                combo.SelectedItem = ((PRT_Nivo_Vnos_ViewModel)DataContext).lPRTWPF_Web.Where(x => x.Code == ((PRT_Nivo_Vnos_ViewModel)DataContext).SifraWebApi).FirstOrDefault();
        }

        private void comboWeb_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            DevExpress.Xpf.Editors.ComboBoxEdit combo = sender as DevExpress.Xpf.Editors.ComboBoxEdit;
            // A cleared selection sets all four web API values in the view model to null, so they
            // never keep a stale item's data.
            if (combo.SelectedItem != null)
            {
                ((PRT_Nivo_Vnos_ViewModel)DataContext)._WebApiName = ((PRTWPF_Web)combo.SelectedItem).Description;
                ((PRT_Nivo_Vnos_ViewModel)DataContext)._WebApiHttpAddres = ((PRTWPF_Web)combo.SelectedItem).HttpAddress;
                ((PRT_Nivo_Vnos_ViewModel)DataContext)._WebApiID = ((PRTWPF_Web)combo.SelectedItem)._id;
                ((PRT_Nivo_Vnos_ViewModel)DataContext).SifraWebApi = ((PRTWPF_Web)combo.SelectedItem).Code;
            }
            else
            {
                ((PRT_Nivo_Vnos_ViewModel)DataContext)._WebApiName = null;
                ((PRT_Nivo_Vnos_ViewModel)DataContext)._WebApiHttpAddres = null;
                ((PRT_Nivo_Vnos_ViewModel)DataContext)._WebApiID = null;
                ((PRT_Nivo_Vnos_ViewModel)DataContext).SifraWebApi = null;
            }
        }

        private void reOrgOpis_DocumentLoaded(object sender, EventArgs e)
        {
            // For non-HTML content, Tahoma at 8.2 points is applied to the whole document range
            // inside one Begin/End update pair.
            if (!((PRT_Nivo_Vnos_ViewModel)DataContext).IsHtmlText)
            {
                DevExpress.XtraRichEdit.API.Native.CharacterProperties charProps;
                // The BeginUpdateCharacters method locks character positions,
                // allowing you to modify them without triggering any notifications
                charProps = reOrgOpis.Document.BeginUpdateCharacters(reOrgOpis.Document.Range);
                charProps.FontName = "Tahoma";
                charProps.FontSize = 8.2f;
                reOrgOpis.Document.EndUpdateCharacters(charProps);
            }
        }

    }

}
