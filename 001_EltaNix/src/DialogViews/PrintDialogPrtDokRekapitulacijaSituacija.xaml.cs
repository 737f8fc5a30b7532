/*
 * Code-behind for a recapitulation print-dialog user control; the constructor only loads the XAML
 * layout, and no other logic exists here.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data;
using DevExpress.Xpf.Editors;
using Newtonsoft.Json.Linq;

namespace EltaNix.DialogViews
{
    public partial class PrintDialogPrtDokRekapitulacijaSituacija : UserControl
    {
        public PrintDialogPrtDokRekapitulacijaSituacija()
        {
            InitializeComponent();
        }
    }
}
