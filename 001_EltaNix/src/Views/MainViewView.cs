/*
 * Code-behind for the main view. Two rich text news editors resize themselves after their content
 * changes. A tile opens a configured BIM link through the shell and reports any failure both to
 * the user and to the log.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Windows;
using System.Windows.Baml2006;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;

using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Docking.VisualElements;
using DevExpress.Xpf.Editors.Helpers;
using DevExpress.Xpf.PdfViewer;
using DevExpress.Xpf.PropertyGrid;
using DevExpress.Xpf.PropertyGrid.Internal;
using DevExpress.Xpf.Grid.HitTesting;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Grid;
using NLog;

namespace EltaNix.Views
{
    public partial class MainView : System.Windows.Controls.UserControl
    {
        #region Simple Logger
        private static readonly Logger nlog = LogManager.GetCurrentClassLogger();
        #endregion
        public MainView()
        {
            InitializeComponent();
        }
        private void reNovice_ContentChanged(object sender, EventArgs e)
        {
            // Resizing is queued on the dispatcher at Render priority rather than run inline, so
            // it happens after the content change has been processed. The right-hand handler does
            // the same for reNoviceDesno.
            Dispatcher.BeginInvoke(new Action(() =>  RichTextEditResizeClass.RTFHeight(reNovice) ) , DispatcherPriority.Render);
        }
        private void reNoviceDesno_ContentChanged(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() => RichTextEditResizeClass.RTFHeight(reNoviceDesno)), DispatcherPriority.Render);
        }

        private void tileBIM_Click(object sender, EventArgs e)
        {
            try
            {
                // A missing BimModelLink setting makes ToString throw, which lands in the catch.
                // Process.Start hands the value to the shell, so a URL opens in its default
                // handler.
                string url = System.Configuration.ConfigurationManager.AppSettings["BimModelLink"].ToString();
                System.Diagnostics.Process.Start(url);
            } catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
                nlog.Error(ex, "MainView_BimModelLink");
            }
        }
    }
}
