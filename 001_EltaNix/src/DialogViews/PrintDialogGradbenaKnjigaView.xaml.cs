/*
 * Code-behind for a print-dialog user control that only loads its XAML layout and adds no logic.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data;
using DevExpress.Xpf.Editors;
using Newtonsoft.Json.Linq;

namespace EltaNix.DialogViews
{
    public partial class PrintDialogGradbenaKnjigaView : UserControl
    {
        public PrintDialogGradbenaKnjigaView()
        {
            InitializeComponent();
        }
    }
}
