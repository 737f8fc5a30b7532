/*
 * Code-behind for a situation print-dialog user control that loads its XAML layout; its Loaded
 * handler performs no work.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data;
using DevExpress.Xpf.Editors;
using Newtonsoft.Json.Linq;

namespace EltaNix.DialogViews
{
    public partial class PrintDialogPrtDokViewSituacija : UserControl
    {
        public PrintDialogPrtDokViewSituacija()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }


    }
}
