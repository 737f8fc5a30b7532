using System.Windows.Controls;

namespace EltaNix.Views
{
    /// <summary>
    /// Interaction logic for TestView.xaml
    /// </summary>
    public partial class TestView : UserControl
    {
        /// <summary>
        /// Builds the visual tree declared in TestView.xaml, including the named text block.
        /// </summary>
        public TestView() : base() { InitializeComponent(); }
    }
}
