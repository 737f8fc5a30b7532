/*
 * Code-behind for the loading splash control; it only initializes the component defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace EltaNix.DialogViews
{
    /// <summary>
    /// Interaction logic for SplashScreenLoading.xaml
    /// </summary>
    public partial class SplashScreenLoading : UserControl
    {

        public SplashScreenLoading()
        {
            InitializeComponent();
        }
    }
}
