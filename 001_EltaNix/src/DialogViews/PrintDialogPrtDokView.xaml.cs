/*
 * Code-behind for the document print dialog. On load, it sets the caption of the without-price
 * checkbox from resources, based on where the dialog was called from.
 */
using DevExpress.Xpf.Core;
using NLog;
using System;
using System.Windows;
using System.Windows.Controls;

namespace EltaNix.DialogViews
{
    /// <summary>
    /// Interaction logic for PrintDialogPrtDokView.xaml
    /// </summary>
    public partial class PrintDialogPrtDokView : UserControl
    {
        public PrintDialogPrtDokView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The comparison ignores case and surrounding spaces, so " popis " matches "POPIS".
            // KlicIz must not be null by load time, or ToUpper throws.
            if (((PrintDialogPrtDokViewModel)DataContext).KlicIz.ToUpper().Trim() == "POPIS")
                lblChkIzpisiBrezCene.Content = Properties.Resources.dialPrintPrt_NivoIzpisiBrezCene.ToString();
            else
                lblChkIzpisiBrezCene.Content = Properties.Resources.dialPrintPrt_Nivo_CeneSPopustom.ToString();
        }
    }
}
