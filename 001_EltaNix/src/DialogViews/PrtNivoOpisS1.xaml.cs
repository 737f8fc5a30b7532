/*
 * Code-behind for a themed window that shows rich-text level descriptions. When the display editor
 * loads, it is switched to a borderless simple view with no scroll bars. Each of four rich editors
 * recomputes its height through RichTextEditResizeClass.RTFHeight after its content changes. The
 * resize is queued on the dispatcher at Render priority, so it runs after the content change is
 * processed rather than inside the event.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Core;
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.XtraRichEdit;
using DevExpress.Xpf.RichEdit;

namespace EltaNix.DialogViews
{
    /// <summary>
    /// Interaction logic for PrtNivoOpisS1.xaml
    /// </summary>
    [POCOViewModel]
    public partial class PrtNivoOpisS1 : ThemedWindow
    {
        //Objekt za klas PrtNivoOpisXXX
        public PrtNivoOpisXXX op;

        public PrtNivoOpisS1()
        {
            InitializeComponent();
        }
        #region Events

        private void reDisplay_Loaded(object sender, RoutedEventArgs e)
        {
            RichEditControl rich = (RichEditControl)sender;
            rich.ShowBorder = false;
            // With both scroll bars collapsed, text beyond the editor's height cannot be scrolled
            // to, so the editor's size has to fit its content.
            rich.ActiveViewType = RichEditViewType.Simple;
            rich.HorizontalScrollBarVisibility = Visibility.Collapsed;
            rich.VerticalScrollBarVisibility = Visibility.Collapsed;
        }
        private void ThemedWindow_Closed(object sender, EventArgs e)
        {
            this.Close();
        }
        private void reBindingTarget_ContentChanged(object sender, EventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // This handler resizes reBindingTarget by name rather than using sender, so it
                // always targets that editor whichever control raised the event; the three
                // handlers below follow the same pattern for their own editors.
                RichTextEditResizeClass.RTFHeight(reBindingTarget);
            }), System.Windows.Threading.DispatcherPriority.Render);
        }
        private void reOrgOpom_ContentChanged(object sender, EventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                RichTextEditResizeClass.RTFHeight(reOrgOpom);
            }), System.Windows.Threading.DispatcherPriority.Render);
        }
        private void reDopoOpis_ContentChanged(object sender, EventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                RichTextEditResizeClass.RTFHeight(reDopoOpis);
            }), System.Windows.Threading.DispatcherPriority.Render);
        }
        private void reOpom_ContentChanged(object sender, EventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                RichTextEditResizeClass.RTFHeight(reOpom);
            }), System.Windows.Threading.DispatcherPriority.Render);
        }
        #endregion
    }
}
