using DevExpress.Xpf.DocumentViewer;
using NLog;
using System.Windows;
using System.Windows.Controls;
using static EltaNix.Extensions;

namespace EltaNix.Views
{
    /// <summary>
    /// Interaction logic for PopisiView.xaml
    /// </summary>
    public partial class PopisiView : UserControl
    {
        private static readonly Logger nlog = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The registered default of 50 is held by the dependency property system.
        /// </summary>
        public static readonly DependencyProperty CustomHeightProperty =
                        DependencyProperty.Register("CustomHeight", typeof(double), typeof(PopisiView),
                        new UIPropertyMetadata(50d));

        /// <summary>
        /// Pairs an entry's identifier with its order position.
        /// </summary>
        private class NivoZap
        {
            public int _id { get; set; }
            public int Zap { get; set; }
        }
    }

}
