/*
 * Code-behind for a themed window that shows a disclaimer and its language choices, with a
 * DisclaimerWindowViewModel as DataContext. Clicking a language label reloads the text and labels
 * through the view model's PreberiDisclaimer with a fixed language code. The confirm checkbox
 * switches the view model's OK flag. OK records the confirmation, starts the application's
 * executable again and shuts the current instance down. Unloading without a recorded confirmation
 * also shuts the application down.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.RichEdit;
using NLog;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EltaNix.DialogViews
{
    /// <summary>
    /// Interaction logic for DisclaimerWindow.xaml
    /// </summary>
    public partial class DisclaimerWindow : ThemedWindow
    {
        /// <summary>
        /// Used only to log failures of the confirmation check in the Unloaded handler.
        /// </summary>
        private static readonly Logger nlog = LogManager.GetCurrentClassLogger();
        public DisclaimerWindow()
        {
            InitializeComponent();
        }

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
        }

        private void sloCultureButton_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The five language handlers differ only in the code they pass; each cast throws if the
        /// DataContext is not a DisclaimerWindowViewModel.
        /// </summary>
        private void sloJezik_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ((DisclaimerWindowViewModel)DataContext).PreberiDisclaimer("SLO");
            updateString();
        }

        private void hrJezik_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ((DisclaimerWindowViewModel)DataContext).PreberiDisclaimer("HR");
            updateString();
        }

        private void engJezik_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ((DisclaimerWindowViewModel)DataContext).PreberiDisclaimer("ENG");
            updateString();
        }

        private void srbJezik_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ((DisclaimerWindowViewModel)DataContext).PreberiDisclaimer("SRB");
            updateString();
        }

        private void makJezik_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ((DisclaimerWindowViewModel)DataContext).PreberiDisclaimer("MAK");
            updateString();
        }

        private void updateString()
        { 
        }

        /// <summary>
        /// Writes through the view model's property setter, so bound controls get a change
        /// notification for isOKButtonEnabled.
        /// </summary>
        private void chkConfirm_Checked(object sender, RoutedEventArgs e)
        {
            ((DisclaimerWindowViewModel)DataContext).isOKButtonEnabled = true;
        }

        private void chkConfirm_Unchecked(object sender, RoutedEventArgs e)
        {
            ((DisclaimerWindowViewModel)DataContext).isOKButtonEnabled = false;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            ((DisclaimerWindowViewModel)DataContext).PotrdiDisclaimer();
            // PotrdiDisclaimer runs first, so the confirmation is written before a new instance of
            // the running executable is started and this one exits.
            System.Diagnostics.Process.Start(Application.ResourceAssembly.Location);
            Application.Current.Shutdown();
            Close();
        }

        private void ThemedWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The check looks at disclaimer type "1", the same type the view model loads. An
                // exception is only logged, and the application keeps running.
                if (!DataAccess.DisclaimerPotrjen("1"))
                {
                    Application.Current.Shutdown();
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "DisclaimerWindow_ThemedWindow_Unloaded_Error");
            }
        }

        private void reDisclaimer_ContentChanged(object sender, EventArgs e)
        {
            // The resize is queued at Render priority rather than run inline, so it runs after the
            // editor has handled the content change.
            Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    RichTextEditResizeClass.RTFHeight(reDisclaimer);
                    return;
                }),
                System.Windows.Threading.DispatcherPriority.Render);
        }
    }
}
