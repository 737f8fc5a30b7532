/*
 * Code-behind for the splash screen control; the constructor only initializes the XAML component
 * and adds no behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.ModuleInjection;
using DevExpress.Mvvm.POCO;
using EltaNix.DialogViews;

namespace EltaNix.DialogViews
{
    /// <summary>
    /// Interaction logic for SplashScreenView.xaml
    /// </summary>
    public partial class SplashScreenView : UserControl
    {
        public SplashScreenView()
        {
            InitializeComponent();
        }
    }
}
