/*
 * Code-behind for the import-error window: both the bar item click and the print button click open
 * a print preview of the grid view through Predogled.
 */
using DevExpress.Xpf.Bars;
using NLog;
using System;
using System.Windows;

namespace EltaNix.DialogViews
{
    /// <summary>
    /// Interaction logic for PRT_NivoUvozXLSNapakeWindow.xaml
    /// </summary>
    public partial class PRT_NivoUvozXLSNapakeWindow
    {
        private static readonly Logger nlog = LogManager.GetCurrentClassLogger();

        public PRT_NivoUvozXLSNapakeWindow()
        {
            InitializeComponent();
        }

        private void gridPreview(object sender, ItemClickEventArgs e)
        {
            Predogled();
        }

        private void btnNatisni_Click(object sender, RoutedEventArgs e)
        {
            Predogled();
        }
        /// <summary>
        /// A failure to show the preview is only logged, so the user sees no message.
        /// </summary>
        private void Predogled()
        {
            try
            {
                view.ShowPrintPreview(this);
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PRT_NivoUvozXLSNapakeWindow_gridPreview");
            }
        }
    }
}
