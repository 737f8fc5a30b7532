/*
 * View model of that window: holds the list shown in the tree grid and the OK flag, and exports
 * the grid to a file chosen in a save dialog. The service properties that return null are replaced
 * by the POCO machinery with lookups of the registered services.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using NLog;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using EltaNix.Common;
using static EltaNix.Common.WebApiConnect;
using EltaNix.Properties;
using DevExpress.Xpf.Grid;

namespace EltaNix.DialogViews
{
    [POCOViewModel]
    public class PRT_Pon_SinhronizacijaSeznamPostavkViewModel
    {
        private static readonly Logger nlog = LogManager.GetCurrentClassLogger();

        public virtual List<Prt_Nivo> SezNivojev { get; set; }

        protected virtual ICurrentDialogService DialogWindowService { get { return null; } }
        public virtual IMessageBoxService MessageBoxService { get { return null; } }

        protected ISplashScreenService SplashScreenService { get { return this.GetService<ISplashScreenService>(); } }
        public virtual bool PritisnilOK { get; set; }
        public virtual ISaveFileDialogService SaveFileDialogService { get { return null; } }

        public virtual void ZapriDialog()
        {
            this.GetService<ICurrentDialogService>().Close();
        }

        /// <summary>
        /// Only pdf, xls and docx are exported; any other format key still shows the dialog and
        /// logs, but writes nothing. If the user cancels the dialog, nothing happens. Errors from
        /// the dialog or the export are logged with the grid's name and shown in a message box.
        /// </summary>
        public virtual void KreirajDokumentIzGrida(TreeListView t, String akcija)
        {
            try
            {
                SaveFileDialogService.Title = Resources.IzvoziDokumentIzGridaInTreeViewServiceTitle;
                // The format key also serves as the dialog's default extension, so with xls a name
                // typed without an extension becomes name.xls.
                SaveFileDialogService.DefaultExt = akcija;
                var result = SaveFileDialogService.ShowDialog();
                if (result == true)
                {
                    nlog.Info("KreirajDokumentIzGrida_Start_Grid:" + t.Name);

                    String fileName = SaveFileDialogService.GetFullFileName();

                    if (akcija == "pdf")
                        t.ExportToPdf(fileName);

                    if (akcija == "xls")
                        t.ExportToXls(fileName);

                    if (akcija == "docx")
                        t.ExportToDocx(fileName);

                    nlog.Info("KreirajDokumentIzGrida_Konec");
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "KreirajDokumentIzGrida_Error_Grid:" + t.Name);
                MessageBoxService.ShowMessage(ex.Message);
            }

        }
    }
}
