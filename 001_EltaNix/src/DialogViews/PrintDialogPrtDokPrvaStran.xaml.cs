/*
 * Code-behind that only initializes the XAML-defined component; it adds no handlers or state of
 * its own.
 */
using NLog;
using System.Windows;
using System.Windows.Controls;

namespace EltaNix.DialogViews
{
    /// <summary>
    /// Interaction logic for PrintDialogPrtDokPrvaStran.xaml
    /// </summary>
    public partial class PrintDialogPrtDokPrvaStran : UserControl
    {
        public PrintDialogPrtDokPrvaStran()
        {
            InitializeComponent();
        }
    }
}
