/*
 * Code-behind for the navigation item view; it only loads the content defined in XAML.
 */
using DevExpress.Mvvm.UI;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Baml2006;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.TextFormatting;

namespace EltaNix.Views {
    public partial class NavigationItemView : UserControl {
        public NavigationItemView() {
            InitializeComponent();
        }
    }
}
