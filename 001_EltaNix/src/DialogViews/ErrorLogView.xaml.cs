/*
 * Lets the user pick a file from the LogNlog folder under the current working directory and shows
 * its whole text. When the combo box loads, it is filled with full file paths. Choosing an entry
 * opens that path and reads it as UTF-8. An error in either step is logged and shown in a message
 * box, and the window stays open.
 */
using DevExpress.Xpf.Editors;
using NLog;
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace EltaNix.DialogViews
{
    /// <summary>
    /// Interaction logic for ErrorLogView.xaml
    /// </summary>
    public partial class ErrorLogView : DevExpress.Xpf.Core.ThemedWindow
    {

        static readonly NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();

        public ErrorLogView()
        {
            InitializeComponent();
        }

        private void comboFile_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // GetFiles returns full paths, so each entry is the exact path the selection
                // handler opens; a missing folder throws into the catch below.
                string[] Datoteke = Directory.GetFiles(String.Format(@"{0}\LogNlog\", Environment.CurrentDirectory));
                comboFile.ItemsSource = Datoteke;
                comboFile.RefreshData();

            }
            catch(Exception ex)
            {
                nlog.Error(ex, "Pregled log datoteke");
                MessageBox.Show(ex.Message);
            }
        }

        private void comboFile_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {

            if (e.NewValue != null && !string.IsNullOrEmpty(e.NewValue.ToString()))
            {
                try
                {
                        // A file deleted after the list was filled makes FileMode.Open throw, and
                        // the previous text stays in the box.
                        using (FileStream fs = File.Open(e.NewValue.ToString(), FileMode.Open))
                        {
                            using (StreamReader sr = new StreamReader(fs, Encoding.UTF8))
                            {
                                txtLog.Text = sr.ReadToEnd();
                            }
                        }
                }
                catch (Exception ex)
                {
                    nlog.Error(ex, "Pregled log datoteke");
                    MessageBox.Show(ex.Message);
                }
            }
        }
    }
}
