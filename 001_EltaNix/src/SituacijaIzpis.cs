/*
 * Plain property containers with no behavior: SituacijaIzpisPodatki holds one row of nullable
 * amounts, a month, a currency and a date. SituacijaIzpis bundles one such row, a list of them,
 * another single row, two totals, translations, a logo string and a Prt_Dok.
 * SituacijaPrvaStranIzpis bundles documents and text with six SituacijaPrvaStranPodatki rows that
 * share one column layout. Nothing here fills or links the values, so agreement between rows and
 * totals depends on whoever sets them.
 */
using System.Collections.Generic;
using System.Windows;

namespace EltaNix
{
    public class SituacijaIzpisPodatki
    {
        public int _id { get; set; }
        public int Obdo { get; set; }
        public int IDDok_parent { get; set; }
        /// <summary>
        /// Amounts are nullable decimals, so a missing value stays null rather than zero, and
        /// readers must treat null apart from a real zero.
        /// </summary>
        public decimal? VredObrBrezPopMes { get; set; }
        public decimal? VredObrMesBru { get; set; }
        public decimal? VredObrMesDdv { get; set; }
        public decimal? VredObrBrezPop { get; set; }
        public decimal? VredObrBru { get; set; }
        public string Mesec { get; set; }
        public string Valuta { get; set; }
        public System.DateTime? DatOdd { get; set; }
    }
    public class SituacijaIzpis
    {
        public SituacijaIzpisPodatki trenSituacija { get; set; }
        /// <summary>
        /// Without an initializer the list starts as null, not empty, until a caller assigns it.
        /// </summary>
        public List<SituacijaIzpisPodatki> lSituacijeTekoceLeto { get; set; }
        public SituacijaIzpisPodatki lanskaSituacija { get; set; }
        public decimal? VredObrBrezPop { get; set; }
        public decimal? VredObrBru { get; set; }
        public PonudbeReportClass.lPrint_Prevodi lPrevodi { get; set; }
        public string Logo { get; set; }
        public Prt_Dok DokPonudba { get; set; }
    }
    public class SituacijaPrvaStranIzpis
    {
        public Prt_Dok DokPonudba { get; set; }
        public Prt_Pro Pro { get; set; }
        public Prt_Dok Situacija { get; set; }
        public Prt_Dok predSituacija { get; set; }
        public string JezikApp { get; set; }
        public PRT_Dok_TXT SituacijaTXT { get; set; }
        public SituacijaPrvaStranPodatki Osnova { get; set; }
        public SituacijaPrvaStranPodatki Popust { get; set; }
        public SituacijaPrvaStranPodatki Neto { get; set; }
        public SituacijaPrvaStranPodatki DDV { get; set; }
        public SituacijaPrvaStranPodatki Bruto { get; set; }
        public SituacijaPrvaStranPodatki Podrazitev { get; set; }
        /// <summary>
        /// This is only a stored flag, and nothing here ties it to whether Podrazitev is set.
        /// </summary>
        public bool IzpisiPodrazitev { get; set; }
        public PonudbeReportClass.lPrint_Prevodi lPrevodi { get; set; }
        public string Logo { get; set; }
        public List<ExportPon2XLS.PodatkiProjekt> lPro { get; set; }
    }
    public class SituacijaPrvaStranPodatki
    {
        /// <summary>
        /// Each of the six rows in SituacijaPrvaStranIzpis uses these same five nullable columns.
        /// </summary>
        public decimal? Procent { get; set; }
        public decimal? Pogodba { get; set; }
        public decimal? PredhodnaKumulativa { get; set; }
        public decimal? TekocaKumulativa { get; set; }
        public decimal? Mesecno { get; set; }
    }

}
