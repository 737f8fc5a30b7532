/*
 * View model for that dialog: SezAkc is the list it displays, and ZapriDialog closes the hosting
 * dialog through the current dialog service resolved by the POCO service lookup.
 */
using System.Collections.Generic;

using DevExpress.Xpf.Core;
using NLog;

using EltaNix.Common;
using GemBox.Spreadsheet;
using System.ComponentModel.DataAnnotations;
using EltaNix.Properties;
using DevExpress.Mvvm.POCO;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm;
using static EltaNix.Common.WebApiConnect;

namespace EltaNix.DialogViews
{
    [POCOViewModel]
    public class PRT_Pon_SinhronizacijaSezAkcViewModel
    {
        private static readonly Logger nlog = LogManager.GetCurrentClassLogger();

        public virtual List<PRT_S_XML_SezAkcPrm> SezAkc { get; set; }

        protected virtual ICurrentDialogService DialogWindowService { get { return null; } }
        protected ISplashScreenService SplashScreenService { get { return this.GetService<ISplashScreenService>(); } }
        /// <summary>
        /// Needs the view to be hosted in a dialog that provides ICurrentDialogService.
        /// </summary>
        public virtual void ZapriDialog()
        {
            this.GetService<ICurrentDialogService>().Close();
        }
    }
}
