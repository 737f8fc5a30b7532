/*
 * Code-behind that only initializes its XAML-defined component, with no event handlers or state
 * added here.
 */
using NLog;
using System.Windows;
using System.Windows.Controls;

namespace EltaNix.DialogViews
{
    /// <summary>
    /// Interaction logic for PrintDialogPrtDokRekapitulacija.xaml
    /// </summary>
    public partial class PrintDialogPrtDokRekapitulacija : UserControl
    {
        public PrintDialogPrtDokRekapitulacija()
        {
            InitializeComponent();
        }
    }
}
