/*
 * Holds the state shared between the order dialog and whatever opens it. Narocilo and lPaketi are
 * loaded into the window and written back on save, Shrani and BrisiNarocilo record how it closed,
 * and lKuponi supplies the discount used in line amounts.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using System.Collections.Generic;
using static EltaNix.Common.WebApiConnect;

namespace EltaNix.DialogViews
{
    [POCOViewModel]
    public class PRTWPF_NarociloViewModel
    {
        public string Komentar { get; set; }

        public string Kupon { get; set; }

        public string IDS_Jez_SourceID { get; set; }

        public bool isReadonly { get; set; }
        public bool Shrani { get; set; }

        public bool NovoNarocilo { get; set; }

        public bool BrisiNarocilo { get; set; }

        public List<PRTWPF_NarociloPaket> lPaketi = new List<PRTWPF_NarociloPaket>();
		
		/// <summary>
		/// Package catalog that the picker edits in place.
		/// </summary>
		public List<PRTWPF_Paket> lPaketiSifrant = new List<PRTWPF_Paket>();

        public PRTWPF_Narocilo Narocilo = new PRTWPF_Narocilo();
        public List<PRTWPF_Kupon> lKuponi = new List<PRTWPF_Kupon>();
        public List<PRTWPF_Kupon> lKupon = new List<PRTWPF_Kupon>();
		
		public ISplashScreenService SplashScreenService { get { return this.GetService<ISplashScreenService>(); } }
    }
}
