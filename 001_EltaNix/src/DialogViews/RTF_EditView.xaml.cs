/*
 * Hosts a rich-text editor bound to a view model that carries the text and read-only and HTML
 * flags. After each content change, a height recalculation for the editor is queued on the
 * dispatcher at Render priority. On load the zoom is set to 1.5. Unless the text is HTML, Tahoma
 * 8.2 is set as the document default and is applied again across the whole range once a document
 * has loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.RichEdit;

namespace EltaNix.DialogViews
{
    [POCOViewModel]

    public class RTF_EditViewModel
    {
        public virtual string Tekst { get; set; }
        public virtual bool isReadonly { get; set; }

        public virtual bool isHtmlText { get; set; }
    }

    /// <summary>
    /// Interaction logic for RTF_EditView.xaml
    /// </summary>
    public partial class RTF_EditView : UserControl
    {
        public RTF_EditView()
        {
            InitializeComponent();
        }

        private void reOrgOpisN1_ContentChanged(object sender, EventArgs e)
        {
            try
            {
                RichEditControl richEdit = sender as RichEditControl;
                // Queued at Render priority instead of run at once, so the resize happens after
                // the dispatcher has processed the content change.
                this.Dispatcher.BeginInvoke(new Action(() => { RichTextEditResizeClass.RTFHeight(richEdit); }), System.Windows.Threading.DispatcherPriority.Render);
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "reOrgOpisN1_ContentChanged_Error");
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            reOrgOpisN1.ActiveView.ZoomFactor = 1.5F;
            // The direct cast expects the DataContext to be a RTF_EditViewModel; any other type
            // throws here.
            if (!((RTF_EditViewModel)DataContext).isHtmlText)
            {
                reOrgOpisN1.Document.DefaultCharacterProperties.FontName = "Tahoma";
                reOrgOpisN1.Document.DefaultCharacterProperties.FontSize = 8.2F;
            }
        }

        private void reOrgOpisN1_DocumentLoaded(object sender, EventArgs e)
        {
            if (!((RTF_EditViewModel)DataContext).isHtmlText)
            {
                // Applies the font to every character of the loaded document. The change has to be
                // closed with EndUpdateCharacters for it to take effect.
                var charProperties = reOrgOpisN1.Document.BeginUpdateCharacters(reOrgOpisN1.Document.Range);
                charProperties.FontName = "Tahoma";
                charProperties.FontSize = 8.2F;
                reOrgOpisN1.Document.EndUpdateCharacters(charProperties);
            }
        }

        private static readonly NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();
    }
}
