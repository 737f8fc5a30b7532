/*
 * Code-behind of a dialog user control whose view model holds the list it shows. The bound close
 * command has no logic of its own and hands closing to the view model.
 */
using DevExpress.Xpf.Core;
using NLog;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EltaNix.Common;
using static EltaNix.Common.WebApiConnect;
using System.ComponentModel.DataAnnotations;
using DevExpress.Mvvm.POCO;
using DevExpress.Mvvm;

namespace EltaNix.DialogViews
{
    /// <summary>
    /// Interaction logic for PRT_Pon_SinhronizacijaSezAkc.xaml
    /// </summary>
    public partial class PRT_Pon_SinhronizacijaSezAkc : UserControl
    {
        public PRT_Pon_SinhronizacijaSezAkc()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Assumes DataContext is that view model; any other type makes the cast throw.
        /// </summary>
        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ((PRT_Pon_SinhronizacijaSezAkcViewModel)this.DataContext).ZapriDialog();
        }

    }
}
