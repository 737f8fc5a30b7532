/*
 * Builds print data for a situacija document (a Prt_Dok row) from the SQLite connection returned
 * by mFunctions.SQLConnection. IzpisiSituacijoPrvaStran loads the document, its parent offer, the
 * project, the nearest earlier situacija and the localized text. It then computes a summary with
 * base, discount, net, VAT, gross and price-increase rows across contract, previous cumulative,
 * current cumulative and monthly columns. IzpisiSituacijo builds a twelve-month table for the
 * calendar year of the document's Obdo, plus the last cumulative entry before that year, and sums
 * them into totals. Both methods read the culture from App.Current, load report translations the
 * same way, and return an ObservableCollection holding a single element.
 */
using static EltaNix.ExportPon2XLS;
using Newtonsoft.Json;
using NLog;
using static EltaNix.PonudbeReportClass;
using RestSharp;
using RestSharp.Serialization.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.Compression;
using System.Linq;
using System.Media;
using System.Security.Cryptography;
using System.Web;
using System.Windows;
using System.Windows.Threading;
namespace EltaNix
{
    public static class SituacijaIzpisi
    {
        static NLog.Logger nlog = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Expects a Prt_Dok with this id whose IDDok_parent points to an existing offer, because
        /// situacija and DokPonudba are both dereferenced without a null check.
        /// </summary>
        public static ObservableCollection<SituacijaPrvaStranIzpis> IzpisiSituacijoPrvaStran(int _idDok)
        {
            // Percentages such as PopProc and DdvProc are stored as whole percents and divided by
            // this value to get a multiplier. For example, 10 becomes 0.10.
            int OsnovniProcenti = 100;
            ObservableCollection<SituacijaPrvaStranIzpis> Izpisi = new ObservableCollection<SituacijaPrvaStranIzpis>();
            SituacijaPrvaStranIzpis izpisTmp = new SituacijaPrvaStranIzpis();
            var db = mFunctions.SQLConnection();
            Prt_Dok situacija = db.Table<Prt_Dok>().Where(i => i._id == _idDok).FirstOrDefault();
            Prt_Dok DokPonudba = db.Table<Prt_Dok>().Where(i => i._id == situacija.IDDok_parent).FirstOrDefault();
            Prt_Pro projekt = db.Table<Prt_Pro>().Where(p1 => p1._id == DokPonudba._id_IDPro_parent).FirstOrDefault();

            // The previous situacija is the sibling under the same parent with the greatest Obdo
            // below the current one. It is null for the first situacija, and every branch below
            // that reads it checks for that case.
            Prt_Dok predSituacija = db.Table<Prt_Dok>().Where(i => i.IDDok_parent == situacija.IDDok_parent && i.Obdo < situacija.Obdo).OrderByDescending(l => l.Obdo).FirstOrDefault();
            string JezikApp = ((App)App.Current).pCulture;
            PRT_Dok_TXT SituacijaTXT = db.Table<PRT_Dok_TXT>().Where(i => i._id_IDDok_parent == situacija._id && i.IDS_Jez_SourceID == JezikApp).FirstOrDefault();

            // Project lines are prepared with the document language and the app culture and passed
            // through to the report unchanged.
            var lPro = Export2XLS.PripraviPodatkeZaProjekt(((App)App.Current).wpf.JezikDokumenta, situacija._id, ((App)App.Current).pCulture);

            izpisTmp.DokPonudba = DokPonudba;
            izpisTmp.Pro = projekt;
            izpisTmp.Situacija = situacija;
            izpisTmp.predSituacija = predSituacija;
            izpisTmp.SituacijaTXT = SituacijaTXT;
            izpisTmp.JezikApp = ((App)App.Current).pCulture.ToString();
            izpisTmp.lPro = lPro;

            // Translations for the app culture are copied into key/value rows so the report can
            // look up its labels by key.
            List<Prevodi.Translations> trans = Prevodi.Translations.PopulateTranslations(((App)App.Current).pCulture.ToString());
            lPrint_Prevodi lPrevodi = new lPrint_Prevodi();
            foreach (Prevodi.Translations prt in trans)
            {
                ReportPrevodi tmp = new ReportPrevodi();
                tmp.Kljuc = prt.Key;
                tmp.Prevod = prt.Translation;
                lPrevodi.Add(tmp);
            }
            izpisTmp.lPrevodi = lPrevodi;

            // This flag decides whether price-increase amounts (VredObrPodrBrezPop) are added to
            // the base before the discount is applied, and whether the podrazitev row is filled.
            izpisTmp.IzpisiPodrazitev = Situacije.PreracunInUrejanjePodrazitevSituacije(_idDok);

            SituacijaPrvaStranPodatki osnova = new SituacijaPrvaStranPodatki();
            // Null amounts count as zero so the arithmetic below never works on a missing contract
            // value.
            osnova.Pogodba = DokPonudba.VredBrezPop == null ? 0 : DokPonudba.VredBrezPop;
            if (predSituacija == null)
                osnova.PredhodnaKumulativa = 0;
            else
                osnova.PredhodnaKumulativa = predSituacija.VredObrBrezPop == null ? 0 : predSituacija.VredObrBrezPop;
            osnova.TekocaKumulativa = situacija.VredObrBrezPop == null ? 0 : situacija.VredObrBrezPop;
            // The monthly column is always current cumulative minus previous cumulative. For
            // example, 30000 current and 18000 previous give 12000 for this month.
            osnova.Mesecno = osnova.TekocaKumulativa - osnova.PredhodnaKumulativa;

            SituacijaPrvaStranPodatki popust = new SituacijaPrvaStranPodatki();
            popust.Procent = DokPonudba.PopProc == null ? 0 : DokPonudba.PopProc / OsnovniProcenti;
            // The discount is rounded to two decimals per column. For example, a factor of 0.10 on
            // a contract of 1000 gives 100.00.
            popust.Pogodba = Math.Round((decimal)popust.Procent * (decimal)osnova.Pogodba, 2);

            // With price increases shown, the discount applies to base plus increase. For example,
            // a factor of 0.10 on a cumulative of 12000 with an increase of 500 gives 1250.00.
            if (izpisTmp.IzpisiPodrazitev)
            {
                // With no previous situacija there is nothing cumulative yet, so the previous
                // discount is zero.
                if (predSituacija == null)
                    popust.PredhodnaKumulativa = popust.Procent * (0 + 0);
                else
                    popust.PredhodnaKumulativa = Math.Round((decimal)popust.Procent * ((decimal)osnova.PredhodnaKumulativa + (predSituacija.VredObrPodrBrezPop == null ? 0 : (decimal)predSituacija.VredObrPodrBrezPop)), 2);
                popust.TekocaKumulativa = Math.Round((decimal)popust.Procent * ((decimal)osnova.TekocaKumulativa + (situacija.VredObrPodrBrezPop == null ? 0 : (decimal)situacija.VredObrPodrBrezPop)), 2);
            }
            else
            {
                popust.PredhodnaKumulativa = Math.Round((decimal)popust.Procent * (decimal)osnova.PredhodnaKumulativa, 2);
                popust.TekocaKumulativa = Math.Round((decimal)popust.Procent * (decimal)osnova.TekocaKumulativa, 2);
            }
            // Monthly discount is the difference of the two rounded cumulatives, not a separately
            // rounded amount, so the monthly column agrees with the cumulative columns.
            popust.Mesecno = popust.TekocaKumulativa - popust.PredhodnaKumulativa;

            SituacijaPrvaStranPodatki neto = new SituacijaPrvaStranPodatki();
            // The contract column never includes price increases, only base minus discount.
            neto.Pogodba = osnova.Pogodba - popust.Pogodba;
            if (izpisTmp.IzpisiPodrazitev)
            {
                // Without a previous situacija, both the previous base and the previous discount
                // were set to zero above, so this yields zero.
                if (predSituacija == null)
                    neto.PredhodnaKumulativa = osnova.PredhodnaKumulativa - popust.PredhodnaKumulativa;
                else
                    neto.PredhodnaKumulativa = osnova.PredhodnaKumulativa + (predSituacija.VredObrPodrBrezPop == null ? 0 : (decimal)predSituacija.VredObrPodrBrezPop) - popust.PredhodnaKumulativa;
                // Net adds the increase back before subtracting the discount, mirroring how the
                // discount itself was computed from base plus increase.
                neto.TekocaKumulativa = osnova.TekocaKumulativa + (situacija.VredObrPodrBrezPop == null ? 0 : (decimal)situacija.VredObrPodrBrezPop) - popust.TekocaKumulativa;
            }
            else
            {
                neto.PredhodnaKumulativa = osnova.PredhodnaKumulativa - popust.PredhodnaKumulativa;
                neto.TekocaKumulativa = osnova.TekocaKumulativa - popust.TekocaKumulativa;
            }
            neto.Mesecno = neto.TekocaKumulativa - neto.PredhodnaKumulativa;

            SituacijaPrvaStranPodatki DDV = new SituacijaPrvaStranPodatki();
            // VAT uses the same whole-percent scaling and is applied to the net row. For example,
            // net 11250 at a DdvProc of 22 gives 2475.00.
            DDV.Procent = DokPonudba.DdvProc == null ? 0 : DokPonudba.DdvProc / OsnovniProcenti;
            DDV.Pogodba = Math.Round((decimal)DDV.Procent * (decimal)neto.Pogodba, 2);
            DDV.PredhodnaKumulativa = Math.Round((decimal)DDV.Procent * (decimal)neto.PredhodnaKumulativa, 2);
            DDV.TekocaKumulativa = Math.Round((decimal)DDV.Procent * (decimal)neto.TekocaKumulativa, 2);
            DDV.Mesecno = DDV.TekocaKumulativa - DDV.PredhodnaKumulativa;

            SituacijaPrvaStranPodatki bruto = new SituacijaPrvaStranPodatki();
            // Gross is net plus VAT in each column. Its monthly value is again a difference of
            // cumulatives rather than a sum of monthly values.
            bruto.Pogodba = neto.Pogodba + DDV.Pogodba;
            bruto.PredhodnaKumulativa = neto.PredhodnaKumulativa + DDV.PredhodnaKumulativa;
            bruto.TekocaKumulativa = neto.TekocaKumulativa + DDV.TekocaKumulativa;
            bruto.Mesecno = bruto.TekocaKumulativa - bruto.PredhodnaKumulativa;

            // When the flag is false this row is stored with its properties left unassigned.
            SituacijaPrvaStranPodatki podrazitev = new SituacijaPrvaStranPodatki();
            if (izpisTmp.IzpisiPodrazitev)
            {
                // A price increase has no contract amount, so this column is explicitly null.
                podrazitev.Pogodba = null;

                if (predSituacija == null)
                    podrazitev.PredhodnaKumulativa = 0;
                else
                    podrazitev.PredhodnaKumulativa = predSituacija.VredObrPodrBrezPop == null ? 0 : (decimal)predSituacija.VredObrPodrBrezPop;

                // Unlike the previous cumulative above, this value is taken without replacing null
                // by zero.
                podrazitev.TekocaKumulativa = situacija.VredObrPodrBrezPop;
                podrazitev.Mesecno = podrazitev.TekocaKumulativa - podrazitev.PredhodnaKumulativa;
            }

            izpisTmp.Podrazitev = podrazitev;

            izpisTmp.Osnova = osnova;
            izpisTmp.Popust = popust;
            izpisTmp.Neto = neto;
            izpisTmp.DDV = DDV;
            izpisTmp.Bruto = bruto;

            // The collection always holds exactly one summary, which the report binds to.
            Izpisi.Add(izpisTmp);

            return Izpisi;
        }

        /// <summary>
        /// Produces a year overview for one situacija: a row for each calendar month of its year,
        /// the last entry before that year, and overall totals.
        /// </summary>
        public static ObservableCollection<SituacijaIzpis> IzpisiSituacijo(int _idDok)
        {
            // The default currency is used for every row unless the parent offer is found, in
            // which case the offer's currency replaces it.
            string valuta = "EUR";
            var db = mFunctions.SQLConnection();
            SituacijaIzpisPodatki trenSituacija = new SituacijaIzpisPodatki();
            List<SituacijaIzpisPodatki> lSituacijeTekoceLeto = new List<SituacijaIzpisPodatki>();
            SituacijaIzpisPodatki lanskaSituacija = new SituacijaIzpisPodatki();
            SituacijaIzpis retVal = new SituacijaIzpis();

            List<Prevodi.Translations> trans = Prevodi.Translations.PopulateTranslations(((App)App.Current).pCulture.ToString());
            lPrint_Prevodi lPrevodi = new lPrint_Prevodi();
            foreach (Prevodi.Translations prt in trans)
            {
                ReportPrevodi tmp = new ReportPrevodi();
                tmp.Kljuc = prt.Key;
                tmp.Prevod = prt.Translation;
                lPrevodi.Add(tmp);
            }
            retVal.lPrevodi = lPrevodi;

            // The situacija must exist, and its Obdo and IDDok_parent must be non-null, since both
            // are cast to int.
            Prt_Dok situacija = db.Table<Prt_Dok>().Where(i => i._id == _idDok).FirstOrDefault();
            trenSituacija._id = situacija._id;
            trenSituacija.Obdo = (int)situacija.Obdo;
            trenSituacija.IDDok_parent = (int)situacija.IDDok_parent;
            trenSituacija.VredObrBrezPopMes = situacija.VredObrBrezPopMes;
            trenSituacija.VredObrMesBru = situacija.VredObrMesBru;
            trenSituacija.VredObrMesDdv = situacija.VredObrMesDdv;
            trenSituacija.VredObrBrezPop = situacija.VredObrBrezPop;
            trenSituacija.VredObrBru = situacija.VredObrBru;
            trenSituacija.Valuta = "EUR";
            trenSituacija.DatOdd = situacija.DatOdd;

            Prt_Dok DokPonudba = db.Table<Prt_Dok>().Where(i => i._id == situacija.IDDok_parent).FirstOrDefault();
            if (DokPonudba != null)
            {
                retVal.Logo = DokPonudba.Logo;
                valuta = DokPonudba.IDS_Val_SourceID;
            }
            retVal.DokPonudba = DokPonudba;

            // Obdo is handled as a four-digit year followed by a two-digit month. The first four
            // characters give the year, and ObdoOd is that year with month 01.
            string leto = situacija.Obdo.ToString().Substring(0, 4);
            int ObdoOd = int.Parse(leto + "01");
            // Only siblings strictly before the current Obdo are loaded. As a result, the current
            // month and any later months find no match in the loop below.
            var predSituacije = db.Table<Prt_Dok>().Where(i => i.IDDok_parent == situacija.IDDok_parent && i.Obdo >= ObdoOd && i.Obdo < situacija.Obdo).OrderBy(l => l.Obdo).ToList();
            // Exactly twelve rows are always produced, whether or not a document exists for each
            // month.
            for (int i = 1; i <= 12; i++)
            {
                // Pads the month to two digits. For example, "00" + 7 is "007", whose last two
                // characters "07" are appended to the year.
                string m = "00" + i;
                int tObdo = int.Parse(leto + m.Substring(m.Length - 2));
                string mesec = string.Empty;
                // Each month label comes from the translation key for that month, with a built-in
                // name used when the key is missing from the loaded translations.
                switch (i)
                {
                    case 1: mesec = ((lPrevodi.Where(s => s.Kljuc == "JanM").Select(r => r.Prevod)).FirstOrDefault() == null ? "Januar" : (lPrevodi.Where(s => s.Kljuc == "JanM").Select(r => r.Prevod)).FirstOrDefault()); break;
                    case 2: mesec = ((lPrevodi.Where(s => s.Kljuc == "FebM").Select(r => r.Prevod)).FirstOrDefault() == null ? "Februar" : (lPrevodi.Where(s => s.Kljuc == "FebM").Select(r => r.Prevod)).FirstOrDefault()); break;
                    case 3: mesec = ((lPrevodi.Where(s => s.Kljuc == "MarM").Select(r => r.Prevod)).FirstOrDefault() == null ? "Marec" : (lPrevodi.Where(s => s.Kljuc == "MarM").Select(r => r.Prevod)).FirstOrDefault()); break;
                    case 4: mesec = ((lPrevodi.Where(s => s.Kljuc == "AprM").Select(r => r.Prevod)).FirstOrDefault() == null ? "April" : (lPrevodi.Where(s => s.Kljuc == "AprM").Select(r => r.Prevod)).FirstOrDefault()); break;
                    case 5: mesec = ((lPrevodi.Where(s => s.Kljuc == "MajM").Select(r => r.Prevod)).FirstOrDefault() == null ? "Maj" : (lPrevodi.Where(s => s.Kljuc == "MajM").Select(r => r.Prevod)).FirstOrDefault()); break;
                    case 6: mesec = ((lPrevodi.Where(s => s.Kljuc == "JunM").Select(r => r.Prevod)).FirstOrDefault() == null ? "Junij" : (lPrevodi.Where(s => s.Kljuc == "JunM").Select(r => r.Prevod)).FirstOrDefault()); break;
                    case 7: mesec = ((lPrevodi.Where(s => s.Kljuc == "JulM").Select(r => r.Prevod)).FirstOrDefault() == null ? "Julij" : (lPrevodi.Where(s => s.Kljuc == "JulM").Select(r => r.Prevod)).FirstOrDefault()); break;
                    case 8: mesec = ((lPrevodi.Where(s => s.Kljuc == "AvgM").Select(r => r.Prevod)).FirstOrDefault() == null ? "Avgust" : (lPrevodi.Where(s => s.Kljuc == "AvgM").Select(r => r.Prevod)).FirstOrDefault()); break;
                    case 9: mesec = ((lPrevodi.Where(s => s.Kljuc == "SepM").Select(r => r.Prevod)).FirstOrDefault() == null ? "September" : (lPrevodi.Where(s => s.Kljuc == "SepM").Select(r => r.Prevod)).FirstOrDefault()); break;
                    case 10: mesec = ((lPrevodi.Where(s => s.Kljuc == "OktM").Select(r => r.Prevod)).FirstOrDefault() == null ? "Oktober" : (lPrevodi.Where(s => s.Kljuc == "OktM").Select(r => r.Prevod)).FirstOrDefault()); break;
                    case 11: mesec = ((lPrevodi.Where(s => s.Kljuc == "NovM").Select(r => r.Prevod)).FirstOrDefault() == null ? "November" : (lPrevodi.Where(s => s.Kljuc == "NovM").Select(r => r.Prevod)).FirstOrDefault()); break;
                    case 12: mesec = ((lPrevodi.Where(s => s.Kljuc == "DecM").Select(r => r.Prevod)).FirstOrDefault() == null ? "December" : (lPrevodi.Where(s => s.Kljuc == "DecM").Select(r => r.Prevod)).FirstOrDefault()); break;
                }

                SituacijaIzpisPodatki situacijaMesec = new SituacijaIzpisPodatki();
                // If several siblings share the same Obdo, the first is used. Months without a
                // document get a placeholder row with _id -1 and all amounts zero, so they add
                // nothing to the totals.
                Prt_Dok situacijaMesecTmp = predSituacije.Where(r => r.Obdo.Equals(tObdo)).FirstOrDefault();
                if (situacijaMesecTmp == null)
                {
                    situacijaMesec._id = -1;
                    situacijaMesec.Obdo = tObdo;
                    situacijaMesec.IDDok_parent = -1;
                    situacijaMesec.VredObrBrezPopMes = 0;
                    situacijaMesec.VredObrMesBru = 0;
                    situacijaMesec.VredObrMesDdv = 0;
                    situacijaMesec.VredObrBrezPop = 0;
                    situacijaMesec.VredObrBru = 0;
                    situacijaMesec.Mesec = mesec;
                    situacijaMesec.Valuta = valuta;
                }
                else
                {
                    situacijaMesec._id = situacijaMesecTmp._id;
                    situacijaMesec.Obdo = (int)situacijaMesecTmp.Obdo;
                    situacijaMesec.IDDok_parent = (int)situacijaMesecTmp.IDDok_parent;
                    situacijaMesec.VredObrBrezPopMes = situacijaMesecTmp.VredObrBrezPopMes;
                    situacijaMesec.VredObrMesBru = situacijaMesecTmp.VredObrMesBru;
                    situacijaMesec.VredObrMesDdv = situacijaMesecTmp.VredObrMesDdv;
                    situacijaMesec.VredObrBrezPop = situacijaMesecTmp.VredObrBrezPop;
                    situacijaMesec.VredObrBru = situacijaMesecTmp.VredObrBru;
                    situacijaMesec.Mesec = mesec;
                    situacijaMesec.Valuta = valuta;
                }
                lSituacijeTekoceLeto.Add(situacijaMesec);
            }

            string lanskoLeto = (int.Parse(leto) - 1).ToString();
            // Takes the sibling with the greatest Obdo before January of this year. This can come
            // from any earlier year, not only the one directly before.
            Prt_Dok LanskaSituacijaTmp = db.Table<Prt_Dok>().Where(i => i.IDDok_parent == situacija.IDDok_parent && i.Obdo < ObdoOd).OrderByDescending(l => l.Obdo).FirstOrDefault();
            if (LanskaSituacijaTmp != null)
            {
                lanskaSituacija._id = LanskaSituacijaTmp._id;
                lanskaSituacija.Obdo = (int)LanskaSituacijaTmp.Obdo;
                lanskaSituacija.IDDok_parent = (int)LanskaSituacijaTmp.IDDok_parent;
                lanskaSituacija.VredObrBrezPopMes = LanskaSituacijaTmp.VredObrBrezPopMes;
                lanskaSituacija.VredObrMesBru = LanskaSituacijaTmp.VredObrMesBru;
                lanskaSituacija.VredObrMesDdv = LanskaSituacijaTmp.VredObrMesDdv;
                lanskaSituacija.VredObrBrezPop = LanskaSituacijaTmp.VredObrBrezPop;
                lanskaSituacija.VredObrBru = LanskaSituacijaTmp.VredObrBru;
                lanskaSituacija.Valuta = valuta;
            }
            else
            {
                // With no earlier document, Obdo and the ids are -1 and the amounts are zero, so
                // this row adds nothing to the totals.
                lanskaSituacija._id = -1;
                lanskaSituacija.Obdo = -1;
                lanskaSituacija.IDDok_parent = -1;
                lanskaSituacija.VredObrBrezPopMes = 0;
                lanskaSituacija.VredObrMesBru = 0;
                lanskaSituacija.VredObrMesDdv = 0;
                lanskaSituacija.VredObrBrezPop = 0;
                lanskaSituacija.VredObrBru = 0;
                lanskaSituacija.Valuta = valuta;
            }

            retVal.trenSituacija = trenSituacija;
            retVal.lSituacijeTekoceLeto = lSituacijeTekoceLeto;
            retVal.lanskaSituacija = lanskaSituacija;

            // Total is the prior cumulative plus the monthly amounts for this year plus the
            // current month's amount. The current month appears in the list only as a zero
            // placeholder, so it is not counted twice. For example, 50000 + (10000 + 8000) + 7000
            // = 75000.
            retVal.VredObrBrezPop = lSituacijeTekoceLeto.Sum(f => f.VredObrBrezPopMes) + trenSituacija.VredObrBrezPopMes + lanskaSituacija.VredObrBrezPop;
            // Gross total follows the same pattern using the gross monthly amounts and the prior
            // gross cumulative.
            retVal.VredObrBru = lSituacijeTekoceLeto.Sum(f => f.VredObrMesBru) + trenSituacija.VredObrMesBru + lanskaSituacija.VredObrBru;

            var ret = new ObservableCollection<SituacijaIzpis>();
            ret.Add(retVal);

            // Returns a new collection copied from the single-element one built above.
            return new ObservableCollection<SituacijaIzpis>(ret);
        }
    }
}
