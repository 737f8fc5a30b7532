/*
 * Exports the vgrdCeneErr grid shown by this control to an .xlsx file chosen by the user, then
 * offers to open it. The export handler gets the save-file dialog service from the DataContext,
 * which must be a ViriErrUvozViewModel or the cast throws. It sets the dialog's title, extension
 * and default name, writes the grid to the chosen path, and asks before opening. Any exception is
 * shown in a message box and logged.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using static EltaNix.Common.WebApiConnectViri;

namespace EltaNix.DialogViews
{
    public partial class ViriErrUvozView : UserControl
    {
        private static readonly NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();

        public ViriErrUvozView()
        {
            InitializeComponent();
        }
        private void btnExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                (((ViriErrUvozViewModel)DataContext).SaveFileDialogService).Title = EltaNix.Properties.Resources.ViriErrDatotekaShrani.ToString();
                ((ViriErrUvozViewModel)DataContext).SaveFileDialogService.DefaultExt = "xlsx";
                ((ViriErrUvozViewModel)DataContext).SaveFileDialogService.DefaultFileName = string.Format("{0}", EltaNix.Properties.Resources.ViriErrDatotekaIme.ToString());

                // ShowDialog returns false when the user cancels, and then nothing is written.
                bool dialogResult = (((ViriErrUvozViewModel)DataContext).SaveFileDialogService).ShowDialog();
                if (dialogResult == true)
                {
                    string fullFileName = (((ViriErrUvozViewModel)DataContext).SaveFileDialogService).GetFullFileName();

                    vgrdCeneErr.ExportToXlsx(fullFileName);

                    if (MessageBox.Show(EltaNix.Properties.Resources.exportXLSMsgBoxKoncanIzvoz, EltaNix.Properties.Resources.exportXLSMsgBoxTitle, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        // The file is opened only if the export actually created it at that path.
                        if (System.IO.File.Exists(fullFileName))
                        {
                            // Process.Start with a file path opens the file in the program
                            // associated with .xlsx files.
                            System.Diagnostics.Process.Start(fullFileName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from the cast, the dialog, the export or opening the file all end up
                // here.
                MessageBox.Show(ex.Message);
                nlog.Error(ex, "Viri_Export_Prikaz_btnExport_ItemClick");
            }
        }

    }
}
