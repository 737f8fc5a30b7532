/*
 * Builds the data a print report binds to, for offers, bills of quantities and interim situation
 * reports. KreirajIzpisPrtNivo is the entry point. It wraps the print options and the
 * translations, can load earlier situation states and measurement rows, reads the level hierarchy
 * through HierarhijaNivojev, and then sets each level's prices, description text and print flag
 * according to the report name and KlicIz. It then reads documents and projects and picks one of
 * three builders for the labelled summary rows, and returns everything as one PrintPrtNivo. Two
 * kinds of connection come from mFunctions: the sqlite-net one, queried with Table<T>, and the
 * System.Data.SQLite one, which runs raw SQL with parameters.
 */
using DevExpress.Xpf.RichEdit;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using EltaNix.Prevodi;

namespace EltaNix
{
    /// <summary>
    /// Groups the nested row and list types the report binds to with the static methods that fill
    /// them; the print path works only through static members and keeps no instance state.
    /// </summary>
    public class PonudbeReportClass
    {
        #region Main Parameters

        /// <summary>
        /// These named wrappers give each report band its own concrete collection type; none of
        /// them adds members to List&lt;T&gt;.
        /// </summary>
        public class lPrint_PrtNivo : List<Prt_Nivo>
        { }

        public class lPrint_PrtDok : List<Prt_Dok>
        { }

        public class lPrint_PrtNivo_Parametri : List<PrintPrtNivo_Parametri>
        { }

        public class lPrint_PrtPro : List<Prt_Pro>
        { }

        public class lPrint_Prevodi : List<ReportPrevodi>
        { }
        /// <summary>
        /// The VAT band list type; PrintPrtNivo has a property of this type, but
        /// KreirajIzpisPrtNivo does not assign it.
        /// </summary>
        public class lPrint_PrtDokDdv : List<PRT_DokDdv>
        { }
        public class lPrint_PrtDokDdvVertical : List<Print_PrtDokDdvVertical>
        { }
        public class lPrt_NivoNivoKol : List<Prt_NivoNivoKol>
        { }

        /// <summary>
        /// Print options for one report run. KreirajIzpisPrtNivo stores the instance as the only
        /// element of LParametri and reads it back there as lParam[0]. Only some flags steer the
        /// code below, such as sJezik, KlicIz, the price and description flags, the situation
        /// filters and NivojiTekst; the report reads the rest straight from the bound list.
        /// </summary>
        public class PrintPrtNivo_Parametri
        {
            public string WBS { get; set; }
            /// <summary>
            /// Language code for the translations, the project reads, the summary text lookups and
            /// the application-language text fallback; the SQL parameters get an empty string when
            /// it is null.
            /// </summary>
            public string sJezik { get; set; }
            public bool IzpisiCeneSPopustom { get; set; }
            public int? PrikaziStVrstic { get; set; }
            public bool PrikaziDodatniOpis { get; set; }
            public bool PrikaziInternoOpombo { get; set; }
            public string Projekt { get; set; }
            public int? Globina { get; set; }
            public string NivojiTekst { get; set; }
            public string IzvajalecTekst { get; set; }
            public string SestavilTekst { get; set; }
            public string NadzorTekst { get; set; }
            public string ObjektTekst { get; set; }
            public string StroskovnoMestoTekst { get; set; }
            public bool IzpisiBrezCene { get; set; }
            /// <summary>
            /// Compared exactly with "POPIS" and "PONUDBA" in the level loop, but upper-cased
            /// before the comparison when the first-page summary is chosen. The level loop calls
            /// Equals on it, so it must be set whenever levels are read.
            /// </summary>
            public string KlicIz { get; set; }
            public bool ShowRTF { get; set; }
            public bool ExportPDF { get; set; }
            public string MapaPDFShrani { get; set; }

            /// <summary>
            /// The flags from here down are kept for the report layout; among them only
            /// PrikaziVrednostPredizmer, IzpisiKolObrVecjeOd0, IzpustiNicneNivoje,
            /// IzpisiCenoSPopustom and IzpisiVredPredhSituacij change what the builder produces.
            /// </summary>
            public bool IzpisiVse { get; set; }
            public bool PrikaziVrednostDokumenta { get; set; }
            public bool IzpisiKumVred { get; set; }
            public bool IzpisiMesVred { get; set; }
            public bool IzpisiKolObrVecjeOd0 { get; set; }
            public bool IzpustiNicneNivoje { get; set; }
            public bool IzpisiCenoSPopustom { get; set; }
            public bool IzpisiVredPredhSituacij { get; set; }
            public bool IzpisiPrikaziOpombo { get; set; }
            public bool PrikaziVrednostPredizmer { get; set; }
            public bool IzpisiObdobjeVLocenList { get; set; }
        }

        /// <summary>
        /// One labelled line of the summary table. zap is the print order, starting at 1. IDS_Tip
        /// classifies the line: 1 is the discount line carrying Prc, 3 is net, 4, 5 and 6 are
        /// per-rate VAT lines, 7 marks the final totals, and 99 is an empty spacer with null Tip
        /// and Vred. Only the situation recap fills VredMes, with the values summed from the
        /// document's VAT rows.
        /// </summary>
        public class Print_PrtDokDdvVertical
        {
            public int? idDok { get; set; }
            public int? zap { get; set; }
            public int? IDS_Tip { get; set; }
            public string Tip { get; set; }
            public decimal? Vred { get; set; }
            public decimal? VredMes { get; set; }
            public int? Bold { get; set; }
            public decimal? Prc { get; set; }
        }

        /// <summary>
        /// A flat key and translation pair copied from Translations, so the report can resolve its
        /// own captions from the bound list.
        /// </summary>
        public class ReportPrevodi
        {
            public string Kljuc { get; set; }
            public string Prevod { get; set; }
        }

        /// <summary>
        /// One entry of the row-count choice list that PreberiStVrstic builds; vrRed is the number
        /// and Text is what the list shows.
        /// </summary>
        public class SteviloVrstic
        {
            public int? vrRed { get; set; }
            public string Text { get; set; }
        }
        #endregion

        #region Print Report Parameters
        /// <summary>
        /// The single root record handed to the report. LPrtNivo stays null for reports whose name
        /// starts with "PrvaStran". The document, project and summary lists stay null when the
        /// document read returns null. KreirajIzpisPrtNivo never assigns lPrtDokDdv,
        /// lPrt_NivoNivoKol, MaxStDecKol or IzpisPopisa.
        /// </summary>
        public class PrintPrtNivo
        {
            public lPrint_PrtNivo LPrtNivo { get; set; }
            public lPrint_PrtDok lPrtDok { get; set; }
            public lPrint_PrtPro lPrtPro { get; set; }
            public lPrint_PrtNivo_Parametri LParametri { get; set; }
            public lPrint_Prevodi lPrevodi { get; set; }
            public lPrint_PrtDokDdv lPrtDokDdv { get; set; }
            public lPrint_PrtDokDdvVertical lPrtDokDdvVertical { get; set; }
            public lPrt_NivoNivoKol lPrt_NivoNivoKol { get; set; }
            public int MaxStDecKol { get; set; }
            public bool? IzpisPopisa { get; set; }
        }

        /// <summary>
        /// A flattened shape with a level's own columns followed by one measurement row's columns
        /// under the Kol_ prefix; KreirajIzpisPrtNivo does not fill it, because measurement rows
        /// travel as JSON on each level instead.
        /// </summary>
        public class Prt_NivoNivoKol
        {
            public int? IDNivo { get; set; }
            public int? IDNivoPrej { get; set; }
            public string KrOpis { get; set; }
            public string IDNivoPrejOpis { get; set; }
            public string WBSOpis { get; set; }
            public string OrgOpis { get; set; }
            public string MerEnota { get; set; }
            public decimal? Kol { get; set; }
            public decimal? CenaPon { get; set; }
            public decimal? CenaPonBrezPop { get; set; }

            public int Kol_Zap { get; set; }
            public string Kol_Sif { get; set; }
            public string Kol_Opis { get; set; }
            public string Kol_Opom { get; set; }
            public string Kol_Calc_Formula { get; set; }
            public decimal? Kol_Calc_Result { get; set; }
            public string Kol_BLB_Obdo { get; set; }
            public int? Kol_StDecKol { get; set; }
            public int? Kol_MaxStDecKol { get; set; }
            public bool PRT_NivoKolNeObstaja { get; set; }
        }
        #endregion

        #region Tiskanje Ponudbe - Popisa
        /// <summary>
        /// Entry point. Known values of porocilo are "Podrobno", "PodrobnoSituacija",
        /// "GradbenaKnjiga", "RekapitulacijaSituacija" and names starting with "PrvaStran". dok is
        /// needed for situation reports that show earlier periods or measurements, because its
        /// parent id and period are dereferenced there. The result always holds exactly one
        /// PrintPrtNivo.
        /// </summary>
        public static ObservableCollection<PrintPrtNivo> KreirajIzpisPrtNivo(PrintPrtNivo_Parametri par, int _idDok, int _idNivo, string porocilo, Prt_Dok dok = null)
        {
            // Kind of measurement row to load: 1 for situation and construction-book reports, 0
            // for the others.
            int iIDS_NivoKolVrs = 0;

            PrintPrtNivo printPrtNivo = new PrintPrtNivo();
            // The options are wrapped in a one-element list because the report binds bands to
            // lists, and the summary builders later read them back as lParam[0].
            lPrint_PrtNivo_Parametri lParam = new lPrint_PrtNivo_Parametri();
            lParam.Add(par);
            printPrtNivo.LParametri = lParam;


            // The sqlite-net connection, used here only to query PRT_NivoKol rows through LINQ on
            // Table<T>.
            SQLite.SQLiteConnection db = mFunctions.SQLConnection();
            // Translations are loaded once. They are exposed to the report as ReportPrevodi pairs
            // and also passed as-is to the summary builders, which look up captions by key.
            List<Translations> lPrevodi = Translations.PopulateTranslations(par.sJezik);
            lPrint_Prevodi lPrevodiList = new lPrint_Prevodi();

            foreach (Translations pr in lPrevodi)
            {
                ReportPrevodi p = new ReportPrevodi();
                p.Kljuc = pr.Key;
                p.Prevod = pr.Translation;
                lPrevodiList.Add(p);
            }

            printPrtNivo.lPrevodi = lPrevodiList;

            // Earlier situation states of levels. The Opom field is reused to hold the period
            // value (obdo) as text, and later sorting by Opom orders these states by that text.
            List<Prt_Nivo> lstPrtNivoStanjePrej = new List<Prt_Nivo>();

            //izpis vseh nivojev iz predhodnih stanj porocila situacij
            if (porocilo.Equals("PodrobnoSituacija") == true)
            {
                // Only runs for a detailed situation with earlier periods requested; dok must be
                // supplied because its parent id and period are read.
                if (par.IzpisiVredPredhSituacij.Equals(true) == true)
                {
                    SQLiteConnection dbSys = mFunctions.SQLConnectionSystem();
                    dbSys.Open();
                    // Picks every situation document under the same parent whose period is up to
                    // and including the current one, together with its levels that moved in that
                    // period. The filter on the level's monthly quantities means only documents
                    // with such levels return rows.
                    string sCmd = @"select d.obdo , n.idnivo as idnivo, n.kolizv, n.kolizvmes, n.kolobr, n.kolobrmes, n.idnivopog
                                            from prt_dok d
                                            left join prt_nivo n on d._id = n._id_iddok_parent
                                            where d.iddok_parent=@idDokParent
                                            and d.obdo <=@obdo
                                            and (n.kolizvmes <> 0 or n.kolobrmes <> 0)";

                    SQLiteCommand cmd1 = new SQLiteCommand(sCmd, dbSys);
                    cmd1.CommandText = sCmd;
                    // A null parent id or period is bound as DBNull; an SQL comparison with NULL
                    // matches no row, so the list of earlier states stays empty.
                    cmd1.Parameters.AddWithValue("@idDokParent", (object)dok.IDDok_parent ?? DBNull.Value);
                    cmd1.Parameters.AddWithValue("@obdo", (object)dok.Obdo ?? DBNull.Value);
                    SQLiteDataReader dr1 = cmd1.ExecuteReader();
                    while (dr1.Read())
                    {
                        // Each returned row becomes a light Prt_Nivo. Empty column text, which is
                        // what DBNull converts to, becomes a null quantity or a null contract
                        // level id instead of a parse error.
                        lstPrtNivoStanjePrej.Add(new Prt_Nivo
                        {
                            IDNivo = int.Parse(dr1["idnivo"].ToString()),
                            Opom = dr1["obdo"].ToString(),
                            KolIzv = dr1["KolIzv"].ToString().Length == 0 ? (decimal?)null : mFunctions.VrniDecimalnoVrednost(dr1["KolIzv"].ToString()),
                            KolIzvMes = dr1["KolIzvMes"].ToString().Length == 0 ? (decimal?)null : mFunctions.VrniDecimalnoVrednost(dr1["KolIzvMes"].ToString()),
                            KolObr = dr1["KolObr"].ToString().Length == 0 ? (decimal?)null : mFunctions.VrniDecimalnoVrednost(dr1["KolObr"].ToString()),
                            KolObrMes = dr1["KolObrMes"].ToString().Length == 0 ? (decimal?)null : mFunctions.VrniDecimalnoVrednost(dr1["KolObrMes"].ToString()),
                            IDNivoPog = dr1["IDNivoPog"].ToString().Length == 0 ? (int?)null : int.Parse(dr1["idnivopog"].ToString()),

                        });
                    }
                    // The system connection is closed here; the earlier states now live only in
                    // memory and are attached per level further down.
                    dbSys.Close();
                }
            }
            //izpis vseh nivojev iz predhodnih stanj porocila situacij

            List<PRT_NivoKol> lNivoKol = new List<PRT_NivoKol>();
            // Measurement rows are loaded once for the whole document and then filtered per level
            // inside the loop, so the database is not queried again for each level.
            if (par.PrikaziVrednostPredizmer)
            {
                iIDS_NivoKolVrs = 0;
                // Situation and construction-book reports take kind 1 rows stored under the parent
                // document: dok.IDDok_parent when dok is given, otherwise _idDok. Any other report
                // takes kind 0 rows of _idDok itself.
                if (porocilo.Equals("PodrobnoSituacija") || porocilo.Equals("GradbenaKnjiga"))
                {
                    int idDokPrint;
                    iIDS_NivoKolVrs = 1;
                    if (dok == null)
                    {
                        idDokPrint = _idDok;
                    }
                    else { idDokPrint = dok.IDDok_parent.Value; }
                    lNivoKol = (from r in db.Table<PRT_NivoKol>()
                                where r._id_dok_Parent == idDokPrint
                                && r.IDS_NivoKolVrs == iIDS_NivoKolVrs
                                select r).ToList();
                }
                else
                {
                    iIDS_NivoKolVrs = 0;
                    lNivoKol = (from r in db.Table<PRT_NivoKol>()
                                where r._id_dok_Parent == _idDok
                                && r.IDS_NivoKolVrs == iIDS_NivoKolVrs
                                select r).ToList();
                }
            }

            #region Izdelava vsebine opisov

            // A single DevExpress rich-edit control serves as an HTML converter for every level.
            // Assigning HtmlText replaces its whole content, so nothing carries over from one
            // level to the next.
            RichEditControl richEditControl = new RichEditControl();

            // First-page reports need only document data, so the level hierarchy is not read and
            // LPrtNivo stays null.
            if (porocilo.StartsWith("PrvaStran") == false)
            {
                #region Bran Nivojev

                // Holds the Opis of the last heading level seen. In the construction book, the
                // items that follow get it as their heading text, which relies on each heading
                // coming before its items in the sorted order.
                string sLoopStringIzp = string.Empty;

                // Returns the root level, if _idNivo is at least 0, followed by every level whose
                // Sif starts with the root's Sif plus a dot. For example, root "1.2" brings in
                // "1.2.1" but not "1.20". A negative _idNivo matches every level of the document.
                List<Prt_Nivo> lNivo = HierarhijaNivojev(_idNivo, _idDok, par.sJezik);
                lPrint_PrtNivo prtNivoLista = new lPrint_PrtNivo();

                List<int> lastlstPrintNivoj = new List<int>();
                List<Prt_Nivo> prtNivoOrdered = new List<Prt_Nivo>();
                // Levels are put in document order by ZapDok. OrderBy is stable, so levels with
                // equal ZapDok keep the order the query returned them in.
                prtNivoOrdered.AddRange(lNivo.OrderBy(o => o.ZapDok));

                List<PRT_NivoKol> listNivoKol = new List<PRT_NivoKol>();
                foreach (Prt_Nivo n in prtNivoOrdered)
                {
                    // Builds "Sif - Opis" with trailing spaces trimmed and nulls shown as empty;
                    // for example Sif "1.2  " with a null Opis gives "1.2 - ".
                    n.WBSOpis = string.Format("{0} - {1}",
                                                n.Sif == null ? "" : n.Sif.TrimEnd(),
                                                n.Opis == null ? "" : n.Opis.TrimEnd());

                    //ekstrahiranje glede na parametre ce se tiskajo samo opisi (BREZ CEN!)
                    //ekstrahiranje za POPIS
                    if (par.KlicIz == "POPIS")
                    {
                        // For a detailed bill of quantities, either all three price fields are
                        // blanked or the CenaPpd and VredPpd values are moved into the fields the
                        // report prints.
                        if (porocilo == "Podrobno")
                        {
                            if (par.IzpisiBrezCene == true)
                            {
                                n.CenaPon = null;
                                n.Vred = null;
                                n.VredPpd = null;
                            }
                            else
                            {
                                n.CenaPon = n.CenaPpd;
                                n.Vred = n.VredPpd;
                                n.VredPpd = n.VredPpd;
                            }
                        }
                    }

                    //ekstrahiranje za PONUDBO
                    if (par.KlicIz == "PONUDBA")
                    {
                        // For a detailed offer, the report always prints CenaPon, Vred and
                        // VredPpd. With discount they keep the discounted price and VredPpd copies
                        // Vred; without discount all three take the no-discount values.
                        if (porocilo == "Podrobno")
                        {
                            if (par.IzpisiCeneSPopustom == true)
                            {
                                n.CenaPon = n.CenaPon;
                                n.Vred = n.Vred;
                                n.VredPpd = n.Vred;
                            }
                            else
                            {
                                n.CenaPon = n.CenaPonBrezPop;
                                n.Vred = n.VredBrezPop;
                                n.VredPpd = n.VredBrezPop;
                            }
                        }
                    }

                    // A level's measurement rows, sorted by Zap, are serialized to JSON for the
                    // report. The field is set to an empty string when there are none or the
                    // option is off, so the report only needs to check for an empty string.
                    if (par.PrikaziVrednostPredizmer)
                    {
                        listNivoKol.Clear();
                        listNivoKol = lNivoKol.Where(r => r.IDNivo == n.IDNivo).OrderBy(o => o.Zap).ToList();
                        if (listNivoKol.Count > 0)
                        {
                            n.PRT_Nivo_Txt_json = Newtonsoft.Json.JsonConvert.SerializeObject(listNivoKol);
                        }
                        else
                        {
                            n.PRT_Nivo_Txt_json = "";
                        }
                    }
                    else
                    {
                        n.PRT_Nivo_Txt_json = "";
                    }

                    //PODROBNO
                    if (par.KlicIz.Equals("POPIS") || par.KlicIz.Equals("PONUDBA"))
                    {
                        // Notes are merged into the description only for detailed offers and bills
                        // of quantities. In RTF mode they are appended to the HTML description;
                        // otherwise they are appended to the plain Opis. The order is always the
                        // note, the supplementary description, then the internal note.
                        if (porocilo.Equals("Podrobno"))
                        {
                            if (par.ShowRTF.Equals(true))
                            {
                                // && binds tighter than ||, so the HTML is rebuilt when the
                                // supplementary description is wanted and present, or the internal
                                // note is wanted and present, or a note exists. If none holds,
                                // OrgOpis is never passed through the control.
                                if (par.PrikaziDodatniOpis.Equals(true) && string.IsNullOrEmpty(n.DopoOpis) == false
                                    || par.PrikaziInternoOpombo.Equals(true) && string.IsNullOrEmpty(n.Opom) == false
                                    || string.IsNullOrEmpty(n.OrgOpom) == false)
                                {
                                    // Loading the HTML first keeps the original formatting; each
                                    // AppendText call then adds a plain paragraph after it.
                                    richEditControl.HtmlText = n.OrgOpis;
                                    if (string.IsNullOrEmpty(n.OrgOpom) == false)
                                    {
                                        richEditControl.Document.AppendText(Environment.NewLine + string.Format("Opomba: {0}", n.OrgOpom));
                                    }

                                    if (par.PrikaziDodatniOpis.Equals(true) && string.IsNullOrEmpty(n.DopoOpis) == false)
                                    {
                                        richEditControl.Document.AppendText(Environment.NewLine + string.Format("Dopolnilni opis: {0}", n.DopoOpis));
                                    }

                                    if (par.PrikaziInternoOpombo.Equals(true) && string.IsNullOrEmpty(n.Opom) == false)
                                    {
                                        richEditControl.Document.AppendText(Environment.NewLine + string.Format("Opomba interno: {0}", n.Opom));
                                    }

                                    // Reading HtmlText back gives HTML the control generates
                                    // again, so its markup can differ from the input even where
                                    // the text is the same.
                                    n.OrgOpis = richEditControl.HtmlText;
                                }
                            }
                            else
                            {
                                // In plain mode a note is always added when present; the other two
                                // texts also need their flags. Example: Opis "Wall" with note "X"
                                // becomes "Wall", a newline, then "Opomba: X".
                                if (string.IsNullOrEmpty(n.OrgOpom) == false)
                                {
                                    n.Opis = n.Opis + Environment.NewLine + string.Format("Opomba: {0}", n.OrgOpom);
                                }

                                if (par.PrikaziDodatniOpis.Equals(true) && string.IsNullOrEmpty(n.DopoOpis) == false)
                                {
                                    n.Opis = n.Opis + Environment.NewLine + string.Format("Dopolnilni opis: {0}", n.DopoOpis);
                                }

                                if (par.PrikaziInternoOpombo.Equals(true) && string.IsNullOrEmpty(n.Opom) == false)
                                {
                                    n.Opis = n.Opis + Environment.NewLine + string.Format("Opomba interno: {0}", n.Opom);
                                }
                            }
                        }
                    }
                    // The detailed situation adds the note in plain mode only, attaches earlier
                    // period states, and decides IsPrinted for each level.
                    if (porocilo.Equals("PodrobnoSituacija") == true)
                    {
                        if (par.ShowRTF.Equals(true) == false)
                        {
                            //izpis samo na prvem nivoju brez podnivojev
                            if (string.IsNullOrEmpty(n.OrgOpom) == false)
                            {
                                n.Opis = n.Opis + Environment.NewLine + string.Format("Opomba: {0}", n.OrgOpom);
                            }
                        }

                        //izpis vseh nivojev iz opb trenutnega
                        if (par.IzpisiVredPredhSituacij.Equals(true) == true)
                        {
                            // Earlier states of the same contract level (IDNivoPog) are attached
                            // as sub-rows, latest period first when the period texts sort the same
                            // way as the dates.
                            List<Prt_Nivo> izKol = (from t in lstPrtNivoStanjePrej where t.IDNivoPog == n.IDNivoPog orderby t.Opom descending select t).ToList();
                            if (izKol != null)
                            {
                                n.lstPodnivoji.AddRange(izKol);
                            }
                        }
                        //izpis vseh nivojev iz opb trenutnega

                        //izpustitev brez cen za NIVO TIP 1
                        if (par.IzpustiNicneNivoje.Equals(true))
                        {
                            // With zero levels skipped, a heading level prints only if its billed
                            // value is non-zero. The discounted or undiscounted value is used
                            // according to IzpisiCenoSPopustom, and each printed heading's IDNivo
                            // is recorded.
                            if (n.IDS_NivoTip == (int)DataAccess.NivoTip.Nivo)
                            {
                                if (par.IzpisiCenoSPopustom == true && n.VredObr.Equals(0m) == true
                                    || par.IzpisiCenoSPopustom == false && n.VredObrBrezPop.Equals(0m) == true)
                                {
                                    n.IsPrinted = false;
                                }
                                else
                                {
                                    n.IsPrinted = true;
                                    lastlstPrintNivoj.Add(n.IDNivo.Value);
                                }
                            }
                            else
                            {
                                // An item prints only if its direct previous level (IDNivoPrej) is
                                // a recorded heading, so items under a zero heading are hidden and
                                // their measurement JSON is cleared. This relies on headings
                                // coming first in ZapDok order.
                                if (lastlstPrintNivoj.Contains(n.IDNivoPrej.Value))
                                {
                                    n.IsPrinted = true;
                                }
                                else
                                {
                                    n.IsPrinted = false;
                                    n.PRT_Nivo_Txt_json = "";
                                }
                            }
                        }
                        else
                        {
                            n.IsPrinted = true;
                        }

                        //izpis le vrstic, ki niso 0 > vrednost izpisa cen se upostevavrednost izpis cense upostev
                        if (n.IsPrinted.Equals(true))
                        {
                            // A second filter applies to rows already marked printed, headings and
                            // items alike. Any row whose chosen billed value is exactly zero is
                            // hidden, even under a heading that prints.
                            if (par.IzpisiKolObrVecjeOd0.Equals(true))
                            {
                                if (par.IzpisiCenoSPopustom == true && n.VredObr.Equals(0m) == true
                                    || par.IzpisiCenoSPopustom == false && n.VredObrBrezPop.Equals(0m) == true)
                                {
                                    n.IsPrinted = false;
                                }
                            }
                        }
                    }

                    // The construction book leaves heading rows out of the list and keeps their
                    // text for the items that follow. Each item gets NivojiTekst as its heading
                    // text when that is set, otherwise the last heading's Opis.
                    if (porocilo == "GradbenaKnjiga")
                    {
                        if (n.IDS_NivoTip == (int)DataAccess.NivoTip.Nivo)
                        {
                            sLoopStringIzp = n.Opis;
                        }
                        else
                        {
                            n.IDNivoPrejOpis = string.IsNullOrEmpty(par.NivojiTekst) ? sLoopStringIzp : par.NivojiTekst;
                            prtNivoLista.Add(n);
                        }

                        // Converts the HTML description to plain text through the control's Text
                        // property, because the construction book prints plain text.
                        richEditControl.HtmlText = n.OrgOpis;
                        n.OrgOpis = richEditControl.Text;

                    }
                    else
                    {
                        // All other reports keep every level, including those marked IsPrinted
                        // false; hiding those rows is left to the report.
                        prtNivoLista.Add(n);
                    }
                }

                printPrtNivo.LPrtNivo = prtNivoLista;

                #endregion
            }
            #endregion

            #region Bran Dokumentov
            List<Prt_Dok> lPrtDok = new List<Prt_Dok>();
            string sIDS_PrtDokumentu = null;
            // Chooses which document layout to read: "SituacijaNivo" for a situation first page,
            // "RekapitulacijaSituacija" for recap and detailed situation, and null for every other
            // report.
            if (porocilo.Equals("PrvaStranSituacija"))
            {
                sIDS_PrtDokumentu = "SituacijaNivo";
            }
            else if (porocilo.Equals("RekapitulacijaSituacija") || porocilo.Equals("PodrobnoSituacija"))
            {
                sIDS_PrtDokumentu = "RekapitulacijaSituacija";
            }

            lPrtDok = mFunctions.ReadPrtDokPerProject(null, par.sJezik, _idDok, sIDS_PrtDokumentu);

            // If the document read returns null, the document, project and summary bands stay
            // unset.
            if (lPrtDok != null)
            {
                lPrint_PrtDok lPrtDokList = new lPrint_PrtDok();
                lPrint_PrtPro lPrtPro = new lPrint_PrtPro();
                lPrint_PrtDokDdv lPrtDokDdv = new lPrint_PrtDokDdv();

                foreach (Prt_Dok dr in lPrtDok)
                {
                    lPrtDokList.Add(dr);

                    // Projects are read per document and appended without merging, so documents
                    // that share a project parent each add that project's rows.
                    List<Prt_Pro> lPrtProList = mFunctions.ReadAllPrt_Pro(par.sJezik, dr._id_IDPro_parent);
                    foreach (Prt_Pro pr in lPrtProList)
                    {
                        lPrtPro.Add(pr);
                    }
                }
                printPrtNivo.lPrtDok = lPrtDokList;
                printPrtNivo.lPrtPro = lPrtPro;
                // Situation reports get the recap with period values. The exact name "PrvaStran"
                // gets the VAT breakdown for offers and the single-value summary otherwise. Every
                // other name, including "PrvaStranSituacija", gets the VAT breakdown.
                if (porocilo.Equals("RekapitulacijaSituacija") || porocilo.Equals("PodrobnoSituacija"))
                {
                    printPrtNivo.lPrtDokDdvVertical = PreberiPrtDokDdvVerticalRekapitSituacije(_idDok, lPrevodi, lParam, porocilo);
                }
                else if (porocilo.Equals("PrvaStran"))
                {
                    if (lParam[0].KlicIz.ToUpper().Equals("PONUDBA"))
                    {
                        printPrtNivo.lPrtDokDdvVertical = PreberiPrtDokDdvVertical(_idDok, lPrevodi, lParam);
                    }
                    else
                    {
                        printPrtNivo.lPrtDokDdvVertical = PreberiPrtDokDdvVerticalPopis(_idDok, lPrevodi, lParam);
                    }

                }
                else
                {
                    printPrtNivo.lPrtDokDdvVertical = PreberiPrtDokDdvVertical(_idDok, lPrevodi, lParam);
                }
            }
            #endregion

            // The single record is wrapped in an ObservableCollection so the report's data binding
            // sees one row.
            List<PrintPrtNivo> printPrtNiv = new List<PrintPrtNivo>();
            printPrtNiv.Add(printPrtNivo);

            return new ObservableCollection<PrintPrtNivo>(printPrtNiv);
        }
        #endregion

        #region Tiskanje Ponudbe - Rekapitulacija
        /// <summary>
        /// Builds five summary lines for a situation: net, discount, VAT percent, total VAT and
        /// gross. Vred comes from sums over the document's levels and VredMes from sums over its
        /// VAT rows.
        /// </summary>
        static private lPrint_PrtDokDdvVertical PreberiPrtDokDdvVerticalRekapitSituacije(int? _idDok, List<Translations> lPrevodi, lPrint_PrtNivo_Parametri lp, string porocilo)
        {
            lPrint_PrtDokDdvVertical lPrtDokDdvVertical = new lPrint_PrtDokDdvVertical();
            SQLiteConnection dbSys = mFunctions.SQLConnectionSystem();

            // Sums the document's VAT rows into one row. DDVProc is the highest rate present.
            // ProcPopDok is the document's own discount percent, but only when it is positive and
            // no level of the document has a positive discount percent of its own; otherwise it is
            // null.
            string sCmd = @"select sum(VredObr) as VredObr, 
                                           max(DDVProc) as DDVProc, 
                                           sum(VredObrBrezPop) as VredObrBrezPop,
                                           sum(VredObrPop) as VredObrPop,
                                           sum(VredObrDdv) as VredObrDdv,
                                           sum(VredObrBru) as VredObrBru,
                                           sum(d.VredBrezPop) as VredBrezPop,
                                           sum(d.VredPopIzr) as VredPop, sum(d.Vred) as Vred,
	                                           sum(d.VredDdvIzr) as VredDdvIzr, sum(d.VredBru) as VredBru,
                                                 (select case when (d1.PopProc is not null and d1.PopProc > 0 
				                                                  and not exists (select * from prt_nivo n where n._id_iddok_parent = d1._id and PopProc is not null and PopProc > 0 limit 1)) 
				                                                  then d1.PopProc
			                                                else null end as ProcPopDok
                                                from PRT_Dok d1
                                                where d1._id = d._id_IDDok_parent) as ProcPopDok
                                    from Prt_DokDdv d
                                    where _id_IDDok_parent = @idDok
                                    group by _id_IDDok_parent";
            dbSys.Open();
            SQLiteCommand cmd = new SQLiteCommand(sCmd, dbSys);
            cmd.CommandText = sCmd;
            cmd.Parameters.AddWithValue("@idDok", (object)_idDok ?? DBNull.Value);
            SQLiteDataReader dr = cmd.ExecuteReader();
            // Every total starts as null, so a document without VAT rows or without matching
            // levels gives null values rather than zeros.
            decimal? VredPred = null;
            decimal? VredPopPred = null;
            decimal? VredBrezPopPred = null;
            decimal? Davek = null;
            decimal? VredDDVPred = null;
            decimal? VredBruto = null;
            decimal? ProcPopDok = null;
            decimal? VredTot = null;
            decimal? VredTotBrezPop = null;
            decimal? VredTotPop = null;
            decimal? VredTotDDV = null;
            decimal? VredTotBru = null;
            // Grouping by the document gives at most one row. Each column goes through its string
            // form, where an empty string stands for DBNull and becomes null.
            while (dr.Read())
            {
                if (dr["VredObr"].ToString().Length != 0)
                { VredPred = decimal.Parse(dr["VredObr"].ToString()); }
                else { VredPred = null; }

                if (dr["VredObrPop"].ToString().Length != 0)
                { VredPopPred = decimal.Parse(dr["VredObrPop"].ToString()); }
                else { VredPopPred = null; }

                if (dr["VredObrBrezPop"].ToString().Length != 0)
                { VredBrezPopPred = decimal.Parse(dr["VredObrBrezPop"].ToString()); }
                else { VredBrezPopPred = null; }


                if (dr["DDVProc"].ToString().Length != 0)
                { Davek = decimal.Parse(dr["DDVProc"].ToString()); }
                else { Davek = null; }

                if (dr["VredObrDDV"].ToString().Length != 0)
                { VredDDVPred = decimal.Parse(dr["VredObrDDV"].ToString()); }
                else { VredDDVPred = null; }

                if (dr["VredObrBru"].ToString().Length != 0)
                { VredBruto = decimal.Parse(dr["VredObrBru"].ToString()); }
                else { VredBruto = null; }

                if (dr["ProcPopDok"].ToString().Length != 0)
                { ProcPopDok = decimal.Parse(dr["ProcPopDok"].ToString()); }
                else { ProcPopDok = null; }

            }
            //Skupaj - opombe
            sCmd = @"select sum(n.VredObr) as VredObr,
                                       sum(n.VredObrBrezPop) as VredObrBrezPop,
                                       sum(n.VredObr) - sum(n.VredObrBrezPop) as VredPop, 
                                       sum(n.VredObrDDV) as VredObrDDV,
                                       sum(n.VredObrBru) as VredBru
                                from prt_nivo n 
                                where n._id_iddok_parent = @idDok
                                and n.ids_nivotip=2
                                group by _id_iddok_parent";
            // Second query: it sums only levels with ids_nivotip 2 and derives the discount as
            // discounted minus undiscounted value. For example 900 and 1000 give -100.
            SQLiteCommand cmd1 = new SQLiteCommand(sCmd, dbSys);
            cmd1.CommandText = sCmd;
            cmd1.Parameters.AddWithValue("@idDok", (object)_idDok ?? DBNull.Value);
            SQLiteDataReader dr1 = cmd1.ExecuteReader();
            while (dr1.Read())
            {
                if (dr1["VredObrBrezPop"].ToString().Length != 0)
                { VredTotBrezPop = decimal.Parse(dr1["VredObrBrezPop"].ToString()); }
                else { VredTotBrezPop = null; }

                if (dr1["VredPop"].ToString().Length != 0)
                { VredTotPop = decimal.Parse(dr1["VredPop"].ToString()); }
                else { VredTotPop = null; }

                if (dr1["VredObr"].ToString().Length != 0)
                { VredTot = decimal.Parse(dr1["VredObr"].ToString()); }
                else { VredTot = null; }

                if (dr1["VredObrDDV"].ToString().Length != 0)
                { VredTotDDV = decimal.Parse(dr1["VredObrDDV"].ToString()); }
                else { VredTotDDV = null; }

                if (dr1["VredBru"].ToString().Length != 0)
                { VredTotBru = decimal.Parse(dr1["VredBru"].ToString()); }
                else { VredTotBru = null; }
            }

            // Both readers were open on the same connection at the same time; they are closed
            // before the connection itself.
            dr.Close();
            dr1.Close();
            dbSys.Close();

            // Line order starts at 1 and goes up by one after each line added.
            int zap = 1;
            // Each caption is looked up by translation key and falls back to a fixed Slovenian
            // text when the key is missing; the same pattern repeats for every line below.
            lPrtDokDdvVertical.Add(new Print_PrtDokDdvVertical
            {
                idDok = _idDok,
                IDS_Tip = 0,
                Tip = String.Format("{0}", lPrevodi.Where(o => o.Key == "RekapVredNeto").FirstOrDefault() == null ? "Skupaj vrednost Neto" : lPrevodi.Where(o => o.Key == "RekapVredNeto").FirstOrDefault().Translation),
                Vred = VredTot,
                VredMes = VredPred,
                zap = zap,
                Bold = 1,
                Prc = null,
            });
            zap++;

            // A discount percent is set only when the undiscounted total is present and not zero.
            // The document's own percent wins; otherwise it is the ratio times 100, rounded to 4
            // places. Example: -100 over 1000 gives -10.0000.
            decimal? iPopustProc = null;
            if (VredTotPop != null || VredTotBrezPop != null)
            {
                if (VredTotBrezPop != null)
                {
                    if (VredTotBrezPop != 0)
                    {
                        if (ProcPopDok != null)
                        {
                            iPopustProc = ProcPopDok;
                        }
                        else
                        {
                            iPopustProc = Math.Round(((VredTotPop / VredTotBrezPop) * 100).Value, 4);
                        }
                    }
                }
            }


            // The caption shows the percent in brackets. String.Format writes a null argument as
            // empty text, so with no percent the caption ends in " [ %]".
            lPrtDokDdvVertical.Add(new Print_PrtDokDdvVertical
            {
                idDok = _idDok,
                IDS_Tip = 1,
                Tip = String.Format("{0} [{1} %]", lPrevodi.Where(o => o.Key == "RekapVredPopusta").FirstOrDefault() == null ? "Vred. popusta" : lPrevodi.Where(o => o.Key == "RekapVredPopusta").FirstOrDefault().Translation, iPopustProc),
                Vred = VredTotPop,
                VredMes = VredPopPred,
                zap = zap,
                Bold = 0,
                Prc = iPopustProc,
            });
            zap++;

            // The VAT percent line shows the same highest rate in both columns, because the second
            // set of sums gives no rate of its own.
            lPrtDokDdvVertical.Add(new Print_PrtDokDdvVertical
            {
                idDok = _idDok,
                IDS_Tip = 0,
                Tip = String.Format("{0}", lPrevodi.Where(o => o.Key == "RekapProcDDV").FirstOrDefault() == null ? "Procent DDVja" : lPrevodi.Where(o => o.Key == "RekapProcDDV").FirstOrDefault().Translation),
                Vred = Davek,
                VredMes = Davek,
                zap = zap,
                Bold = 0,
                Prc = null,
            });
            zap++;

            // Total VAT compares the level sum (Vred) with the VAT row sum (VredMes); the gross
            // line below follows the same pattern.
            lPrtDokDdvVertical.Add(new Print_PrtDokDdvVertical
            {
                idDok = _idDok,
                IDS_Tip = 0,
                Tip = String.Format("{0}", lPrevodi.Where(o => o.Key == "RekapSkupDDV").FirstOrDefault() == null ? "Skupaj DDV" : lPrevodi.Where(o => o.Key == "RekapSkupDDV").FirstOrDefault().Translation),
                Vred = VredTotDDV,
                VredMes = VredDDVPred,
                zap = zap,
                Bold = 1,
                Prc = null,
            });
            zap++;

            lPrtDokDdvVertical.Add(new Print_PrtDokDdvVertical
            {
                idDok = _idDok,
                IDS_Tip = 0,
                Tip = String.Format("{0}", lPrevodi.Where(o => o.Key == "RekapVredBruto").FirstOrDefault() == null ? "Vrednost Bruto" : lPrevodi.Where(o => o.Key == "RekapVredBruto").FirstOrDefault().Translation),
                Vred = VredTotBru,
                VredMes = VredBruto,
                zap = zap,
                Bold = 1,
                Prc = null,
            });
            zap++;

            return lPrtDokDdvVertical;
        }
        /// <summary>
        /// Summary for a bill of quantities: a single line with the document's VredPpd, read
        /// through sqlite-net. If no document has that id, the list is returned empty.
        /// </summary>
        static private lPrint_PrtDokDdvVertical PreberiPrtDokDdvVerticalPopis(int? _idDok, List<Translations> lPrevodi, lPrint_PrtNivo_Parametri lp)
        {
            lPrint_PrtDokDdvVertical lPrtDokDdvVertical = new lPrint_PrtDokDdvVertical();
            SQLite.SQLiteConnection db = mFunctions.SQLConnection();
            Prt_Dok dok = db.Table<Prt_Dok>().Where(r => r._id == _idDok).FirstOrDefault();

            if (dok != null)
            {
                lPrtDokDdvVertical.Add(new Print_PrtDokDdvVertical
                {
                    idDok = _idDok,
                    IDS_Tip = 0,
                    Tip = String.Format("{0}", lPrevodi.Where(o => o.Key == "VredPPD").FirstOrDefault() == null ? "Vred" : lPrevodi.Where(o => o.Key == "VredPPD").FirstOrDefault().Translation),
                    Vred = dok.VredPpd,
                    zap = 1,
                    Bold = 0,

                    Prc = null
                });
            }

            return lPrtDokDdvVertical;
        }

        /// <summary>
        /// Full VAT summary. It adds undiscounted value, discount, net and a spacer, then four
        /// lines for each VAT type and rate group (rate, base, VAT amount, spacer), and ends with
        /// total VAT and gross. Both closing lines use IDS_Tip 7.
        /// </summary>
        static private lPrint_PrtDokDdvVertical PreberiPrtDokDdvVertical(int? _idDok, List<Translations> lPrevodi, lPrint_PrtNivo_Parametri lp)
        {
            lPrint_PrtDokDdvVertical lPrtDokDdvVertical = new lPrint_PrtDokDdvVertical();
            SQLiteConnection dbSys = mFunctions.SQLConnectionSystem();

            // Same per-document totals and document discount rule as the situation recap, but it
            // only sums the VAT rows and has no period columns.
            string sCmd = @"select d._id_IDDok_parent, sum(d.VredBrezPop) as VredBrezPop
                                        , sum(d.VredPopIzr) as VredPop, sum(d.Vred) as Vred,
	                                           sum(d.VredDdvIzr) as VredDdvIzr, sum(d.VredBru) as VredBru,
                                                 (select case when (d1.PopProc is not null and d1.PopProc > 0 
				                                                  and not exists (select * from prt_nivo n where n._id_iddok_parent = d1._id and PopProc is not null and PopProc > 0 limit 1)) 
				                                                  then d1.PopProc
			                                                else null end as ProcPopDok
                                                from PRT_Dok d1
                                                where d1._id = d._id_IDDok_parent) as ProcPopDok
                                        from PRT_DokDdv d
                                        where d._id_IDDok_parent = @idDok
                                        group by d._id_IDDok_parent";
            dbSys.Open();
            SQLiteCommand cmd = new SQLiteCommand(sCmd, dbSys);
            cmd.CommandText = sCmd;
            cmd.Parameters.AddWithValue("@idDok", (object)_idDok ?? DBNull.Value);
            SQLiteDataReader dr = cmd.ExecuteReader();

            // These stay null when the document has no VAT rows, which leaves the matching lines
            // with no value.
            decimal? VredBrezPop = null;
            decimal? VredPopIzr = null;
            decimal? Vred = null;
            decimal? VredDdvIzr = null;
            decimal? VredBru = null;
            decimal? ProcMalop = null;
            while (dr.Read())
            {
                if (dr["VredBrezPop"].ToString().Length != 0)
                { VredBrezPop = decimal.Parse(dr["VredBrezPop"].ToString()); }
                else { VredBrezPop = null; }

                if (dr["VredPop"].ToString().Length != 0)
                { VredPopIzr = decimal.Parse(dr["VredPop"].ToString()); }
                else { VredPopIzr = null; }

                if (dr["Vred"].ToString().Length != 0)
                { Vred = decimal.Parse(dr["Vred"].ToString()); }
                else { Vred = null; }

                if (dr["VredDdvIzr"].ToString().Length != 0)
                { VredDdvIzr = decimal.Parse(dr["VredDdvIzr"].ToString()); }
                else { VredDdvIzr = null; }

                if (dr["VredBru"].ToString().Length != 0)
                { VredBru = decimal.Parse(dr["VredBru"].ToString()); }
                else { VredBru = null; }

                if (dr["ProcPopDok"].ToString().Length != 0)
                { ProcMalop = decimal.Parse(dr["ProcPopDok"].ToString()); }
                else { ProcMalop = null; }

            }

            int zap = 1;
            lPrtDokDdvVertical.Add(new Print_PrtDokDdvVertical
            {
                idDok = _idDok,
                IDS_Tip = 0,
                Tip = String.Format("{0}", lPrevodi.Where(o => o.Key == "RekapVredBrezPop").FirstOrDefault() == null ? "Vred. brez popusta" : lPrevodi.Where(o => o.Key == "RekapVredBrezPop").FirstOrDefault().Translation),
                Vred = VredBrezPop,
                zap = zap,
                Bold = 0,
                Prc = null,
            });
            zap++;

            // Same discount percent rule as the situation recap, here using the discount summed
            // from the VAT rows. For example 50 over 500 gives 10.0000.
            decimal? iPopustProc = null;
            if (VredPopIzr != null || VredBrezPop != null)
            {
                if (VredBrezPop != null)
                {
                    if (VredBrezPop != 0)
                    {
                        if (ProcMalop != null)
                        {
                            iPopustProc = ProcMalop;
                        }
                        else
                        {
                            iPopustProc = Math.Round(((VredPopIzr / VredBrezPop) * 100).Value, 4);
                        }
                    }
                }
            }

            // The discount caption carries the percent in brackets; a null percent is written as
            // empty text.
            lPrtDokDdvVertical.Add(new Print_PrtDokDdvVertical
            {
                idDok = _idDok,
                IDS_Tip = 1,
                Tip = String.Format("{0} [{1} %]", lPrevodi.Where(o => o.Key == "RekapVredPopusta").FirstOrDefault() == null ?
                "Vred. popusta" :
                lPrevodi.Where(o => o.Key == "RekapVredPopusta").FirstOrDefault().Translation,
                iPopustProc),
                Vred = VredPopIzr,
                zap = zap,
                Bold = 0,
                Prc = iPopustProc,
            });
            zap++;

            lPrtDokDdvVertical.Add(new Print_PrtDokDdvVertical
            {
                idDok = _idDok,
                IDS_Tip = 3,
                Tip = String.Format("{0}", lPrevodi.Where(o => o.Key == "RekapVredNeto").FirstOrDefault() == null ? "Skupaj vred. Neto" : lPrevodi.Where(o => o.Key == "RekapVredNeto").FirstOrDefault().Translation),
                Vred = Vred,
                zap = zap,
                Bold = 1,
                Prc = null,
            });
            zap++;

            // A spacer line with no caption or value, used to separate blocks in the printed
            // table.
            lPrtDokDdvVertical.Add(new Print_PrtDokDdvVertical
            {
                idDok = _idDok,
                IDS_Tip = 99,
                Tip = null,
                Vred = null,
                zap = zap,
                Bold = 0,
                Prc = null,
            });
            zap++;

            // Groups the VAT rows by type and rate. avg(DdvProc) just returns the grouping rate.
            // The type caption comes from the text table in the requested language; because of the
            // left join, a missing caption gives empty text. Rows are ordered by rate, then type.
            sCmd = @"select s._id_IDDok_parent,s.IDS_DdvTip, s.DdvProc, s.Vred, s.VredDdvIzr, tip.KrOpisIzp
                                from (
                                select d._id_IDDok_parent,d.IDS_DdvTip, avg(d.DdvProc) as DdvProc, sum(d.Vred) as Vred, sum(d.VredDdvIzr) as VredDdvIzr
                                from PRT_DokDdv d
                                where d._id_IDDok_parent = @idDok
                                group by d._id_IDDok_parent,d.IDS_DdvTip, d.DdvProc
                                ) s
                                left join PRT_S_DdvTip_TXT tip on s.IDS_DdvTip = tip.IDS_DdvTip and tip.IDS_Jez_SourceID = @jezik
                                order by s.DdvProc, s.IDS_DdvTip";
            cmd = null;
            dr = null;


            cmd = new SQLiteCommand(sCmd, dbSys);
            cmd.CommandText = sCmd;
            cmd.Parameters.AddWithValue("@idDok", (object)_idDok ?? DBNull.Value);
            // The caption language comes from the first parameter entry; null becomes an empty
            // string, which matches no caption row.
            cmd.Parameters.AddWithValue("@jezik", lp[0].sJezik ?? "");
            dr = cmd.ExecuteReader();
            while (dr.Read())
            {
                // Every group gives rate, base and VAT lines whose captions end with the type
                // caption in parentheses, for example "Proc. DDVja (X)", and then a spacer.
                lPrtDokDdvVertical.Add(new Print_PrtDokDdvVertical
                {
                    idDok = _idDok,
                    IDS_Tip = 4,
                    Tip = String.Format("{0} ({1})", lPrevodi.Where(o => o.Key == "RekapProcDDV").FirstOrDefault() == null ? "Proc. DDVja" : lPrevodi.Where(o => o.Key == "RekapProcDDV").FirstOrDefault().Translation, dr["KrOpisIzp"].ToString()),
                    Vred = dr["DdvProc"].ToString().Length == 0 ? (decimal?)null : decimal.Parse(dr["DdvProc"].ToString()),
                    zap = zap,
                    Bold = 0,
                    Prc = null,
                });
                zap++;

                lPrtDokDdvVertical.Add(new Print_PrtDokDdvVertical
                {
                    idDok = _idDok,
                    IDS_Tip = 5,
                    Tip = String.Format("{0} ({1})", lPrevodi.Where(o => o.Key == "RekapOsnovaDDV").FirstOrDefault() == null ? "Osn. za DDV" : lPrevodi.Where(o => o.Key == "RekapOsnovaDDV").FirstOrDefault().Translation, dr["KrOpisIzp"].ToString()),
                    Vred = dr["Vred"].ToString().Length == 0 ? (decimal?)null : decimal.Parse(dr["Vred"].ToString()),
                    zap = zap,
                    Bold = 0,
                    Prc = null,
                });
                zap++;

                lPrtDokDdvVertical.Add(new Print_PrtDokDdvVertical
                {
                    idDok = _idDok,
                    IDS_Tip = 6,
                    Tip = String.Format("{0} ({1})", lPrevodi.Where(o => o.Key == "RekapVredDDV").FirstOrDefault() == null ? "Vred. DDVja" : lPrevodi.Where(o => o.Key == "RekapVredDDV").FirstOrDefault().Translation, dr["KrOpisIzp"].ToString()),
                    Vred = dr["VredDdvIzr"].ToString().Length == 0 ? (decimal?)null : decimal.Parse(dr["VredDdvIzr"].ToString()),
                    zap = zap,
                    Bold = 0,
                    Prc = null,
                });
                zap++;

                lPrtDokDdvVertical.Add(new Print_PrtDokDdvVertical
                {
                    idDok = _idDok,
                    IDS_Tip = 99,
                    Tip = null,
                    Vred = null,
                    zap = zap,
                    Bold = 0,
                    Prc = null,
                });
                zap++;
            }
            // The connection is closed once the groups are read; the two closing lines use totals
            // already read by the first query.
            dbSys.Close();

            lPrtDokDdvVertical.Add(new Print_PrtDokDdvVertical
            {
                idDok = _idDok,
                IDS_Tip = 7,
                Tip = String.Format("{0}", lPrevodi.Where(o => o.Key == "RekapSkupDDV").FirstOrDefault() == null ? "Skup. DDV" : lPrevodi.Where(o => o.Key == "RekapSkupDDV").FirstOrDefault().Translation),
                Vred = VredDdvIzr,
                zap = zap,
                Bold = 1,
                Prc = null,
            });
            zap++;

            // Gross value from the first query's sum of VredBru; it shares IDS_Tip 7 with the
            // total VAT line above.
            lPrtDokDdvVertical.Add(new Print_PrtDokDdvVertical
            {
                idDok = _idDok,
                IDS_Tip = 7,
                Tip = String.Format("{0}", lPrevodi.Where(o => o.Key == "RekapVredBruto").FirstOrDefault() == null ? "Vred. Bruto" : lPrevodi.Where(o => o.Key == "RekapVredBruto").FirstOrDefault().Translation),
                Vred = VredBru,
                zap = zap,
                Bold = 1,
                Prc = null,
            });

            return lPrtDokDdvVertical;
        }
        #endregion

        /// <summary>
        /// Returns a new empty list every time it is called.
        /// </summary>
        private List<Prt_Nivo> SeznamPrtNivo()
        {
            List<Prt_Nivo> lista = new List<Prt_Nivo>();

            return lista;
        }

        /// <summary>
        /// Builds the choices from od up to maxSt minus 1; if od is not below maxSt the list is
        /// empty. Example: od 0, maxSt 4 gives the resource caption for 0, then "1", "2", "3".
        /// </summary>
        public static ObservableCollection<SteviloVrstic> PreberiStVrstic(int od, int maxSt)
        {
            ObservableCollection<SteviloVrstic> lStVrstic = new ObservableCollection<SteviloVrstic>();

            for (int i = od; i < maxSt; i++)
            {
                SteviloVrstic st = new SteviloVrstic
                {
                    vrRed = i,
                    Text = i == 0 ? Properties.Resources.dialPrintPrt_Nivo_ListaStVrstic.ToString() : i.ToString(),
                };
                lStVrstic.Add(st);
            }

            return lStVrstic;
        }

        /// <summary>
        /// Hierarhija nivojev klicem iz uporabniskega vmesnika
        /// </summary>
        /// <param name="_idNivo">ID trenutnega nivoja</param>
        /// <param name="_idDok">ID dokumenta</param>
        /// <returns></returns>
        private static List<Prt_Nivo> HierarhijaNivojev(int _idNivo, int _idDok, string sJezik)
        {
            // Application-wide setting. "1" means level texts come only in the document's
            // language; any other value tries the requested language first and falls back to the
            // document's language.
            string JezikDokumenta = ((App)Application.Current).wpf.JezikDokumenta;
            SQLite.SQLiteConnection db = mFunctions.SQLConnection();

            List<Prt_Nivo> lResult = new List<Prt_Nivo>();
            SQLiteConnection dbSys = mFunctions.SQLConnectionSystem();

            try
            {
                string PrtDok_IDS_Jez_SourceID = "";
                // The document's language code serves as the fallback language for the root
                // level's texts.
                Prt_Dok prtDok = db.Table<Prt_Dok>().Where(t => t._id == _idDok).FirstOrDefault();
                if (prtDok != null)
                {
                    PrtDok_IDS_Jez_SourceID = prtDok.IDS_Jez_SourceID;
                }

                //Izdelava stringa še pred izračunom
                string opis = "";
                // With a non-negative _idNivo the root level is read by its _id within the
                // document; its texts are resolved here because the later SQL only returns its
                // descendants.
                if (_idNivo >= 0)
                {

                    List<Prt_Nivo> rootNode = (from i in db.Table<Prt_Nivo>()
                                               where i._id == _idNivo && i._id_IDDok_parent == _idDok
                                               select i).ToList();

                    foreach (Prt_Nivo n in rootNode)
                    {
                        PRT_Nivo_TXT nivoTxt = new PRT_Nivo_TXT();

                        if (JezikDokumenta == "1")
                        {
                            nivoTxt = db.Table<PRT_Nivo_TXT>().Where(i => i._id_IDNivo_parent == n._id && i.IDS_Jez_SourceID == PrtDok_IDS_Jez_SourceID).FirstOrDefault();
                        }
                        else
                        {
                            //2020-03-05 Zaenkrat se prvo preveri jezik aplikacije, pa potem še dokumenta, ker je znanih pomanjkanj tabel za vse jezike
                            PRT_Nivo_TXT napPrNTxt = new PRT_Nivo_TXT();
                            // Tries the requested language first; when no text row exists in it,
                            // the document's language is used.
                            napPrNTxt = db.Table<PRT_Nivo_TXT>().Where(i => i._id_IDNivo_parent == n._id && i.IDS_Jez_SourceID == sJezik).FirstOrDefault();
                            if (napPrNTxt != null)
                            {
                                nivoTxt = napPrNTxt;
                            }
                            else
                            {
                                nivoTxt = db.Table<PRT_Nivo_TXT>().Where(i => i._id_IDNivo_parent == n._id && i.IDS_Jez_SourceID == PrtDok_IDS_Jez_SourceID).FirstOrDefault();
                            }
                        }
                        // With no text row in either language, the root keeps the texts it was
                        // loaded with.
                        if (nivoTxt != null)
                        {
                            n.Opis = nivoTxt.Opis;
                            n.KrOpis = nivoTxt.KrOpis;
                            n.OrgOpis = nivoTxt.OrgOpis;
                        }
                        lResult.Add(n);
                        // The root's Sif becomes the prefix for the descendant search; if no root
                        // is found it stays empty.
                        opis = n.Sif;
                    }
                    db.Close();
                }


                // A dot is added after the trimmed Sif, so "1.2 " gives the pattern "1.2.%". That
                // pattern matches descendants but neither the root itself nor siblings such as
                // "1.20"; an empty prefix gives "%", which matches every level of the document.
                if (string.IsNullOrEmpty(opis) == false)
                {
                    opis = string.Format("{0}.", opis.TrimEnd());
                }
                string sCmd = "";
                if (JezikDokumenta == "1")
                {
                    // Document-language query: joins each level with its text and unit-of-measure
                    // text in the language of the document it belongs to.
                    sCmd = @"select t.* from (select n.*, nt.Opis, nt.KrOpis, nt.OrgOpis, me.KrOpis as MerEnotaKrOpis, 
                                                        me.Opis as MerEnotaOpis, nt.Opom,
                                                        nt.OrgOpom, nt.DopoOpis, nt._id as PrtNivoTXT_ID,  n.Zapdok
                                        from prt_nivo n
										inner join PRT_DOK d on n._id_idDok_Parent = d._id
                                        left join PRT_Nivo_TXT nt on nt._id_IDNivo_parent=n._id and nt.IDS_Jez_SourceID=d.IDS_Jez_SourceID
                                        left join PRT_S_MerEnot_TXT me on n.IDS_MerEnot_SourceID = me.IDS_MerEnot_SourceID and me.IDS_Jez_SourceID=d.IDS_Jez_SourceID
                                        where n.sif like @opis || '%'
                                        and n._id_IDDok_parent = @idDok) t";
                }
                else
                {
                    // Application-language query: each text column takes the row in @jezik when
                    // one exists and otherwise the document-language row, level by level, for
                    // level texts and unit texts alike.
                    sCmd = @"select t.* from (select n.*, case when ntApp._id is null then nt.Opis else ntApp.Opis end as Opis, 
										case when ntApp._id is null then nt.KrOpis else ntApp.KrOpis end as KrOpis, 
										case when ntApp._id is null then nt.OrgOpis else ntApp.OrgOpis end as OrgOpis, 
										case when meApp._id is null then me.KrOpis else meApp.KrOpis end as MerEnotaKrOpis, 
										case when meApp._id is null then me.Opis else meApp.Opis end as MerEnotaOpis, 
										case when ntApp._id is null then nt.Opom else ntApp.Opom end as Opom, 
										case when ntApp._id is null then nt.OrgOpom else ntApp.OrgOpom end as OrgOpom, 
										case when ntApp._id is null then nt.DopoOpis else ntApp.DopoOpis end as DopoOpis, 
										case when ntApp._id is null then nt._id else ntApp._id end as PrtNivoTXT_ID,
                                        n.Zapdok
	                         from prt_nivo n
										inner join PRT_DOK d on n._id_idDok_Parent = d._id
										-- Jezik dokumenta
                                        left join PRT_Nivo_TXT nt on nt._id_IDNivo_parent=n._id and nt.IDS_Jez_SourceID=d.IDS_Jez_SourceID
                                        left join PRT_S_MerEnot_TXT me on n.IDS_MerEnot_SourceID = me.IDS_MerEnot_SourceID and me.IDS_Jez_SourceID=d.IDS_Jez_SourceID
										-- Jezik aplikacije
										left join PRT_Nivo_TXT ntApp on ntApp._id_IDNivo_parent=n._id and ntApp.IDS_Jez_SourceID=@jezik
                                        left join PRT_S_MerEnot_TXT meApp on n.IDS_MerEnot_SourceID = meApp.IDS_MerEnot_SourceID and meApp.IDS_Jez_SourceID=@jezik
										-- Konec Jezik aplikacije
                                        where n.sif like @opis || '%'
                                        and n._id_IDDok_parent = @idDok) t";
                }


                dbSys.Open();
                SQLiteCommand cmd2 = new SQLiteCommand(sCmd, dbSys);
                cmd2.CommandText = sCmd;
                // Only the application-language query has a @jezik parameter, so it is bound only
                // in that case.
                if (JezikDokumenta != "1")
                {
                    cmd2.Parameters.AddWithValue("@jezik", sJezik ?? "");
                }
                cmd2.Parameters.AddWithValue("@opis", opis ?? "");
                cmd2.Parameters.AddWithValue("@idDok", _idDok);
                SQLiteDataReader dr2 = cmd2.ExecuteReader();
                while (dr2.Read())
                {
                    // Each row is mapped to a Prt_Nivo by the shared reader helper and added after
                    // the root, in the order the query returns it; the caller sorts by ZapDok
                    // afterwards.
                    lResult.Add(mFunctions.VrniPrt_NivoSQliteReader(dr2));
                }
                dbSys.Close();

            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The sqlite-net connection is closed whether or not the reads throw.
                db.Close();
            }

            return lResult;
        }

        /// <summary>
        /// Collects all descendants of a level depth-first, linked through IDNivoPrej to the
        /// parent's IDNivo within the same document. Each child comes right before its own
        /// descendants, so the list is in pre-order.
        /// </summary>
        private static List<Prt_Nivo> DodajPodnivoje(int _idNivo, SQLite.SQLiteConnection db, int _id_dok)
        {
            List<Prt_Nivo> lResult = new List<Prt_Nivo>();

            SQLite.TableQuery<Prt_Nivo> prtNivoPod = db.Table<Prt_Nivo>().Where(i => i.IDNivoPrej == _idNivo && i._id_IDDok_parent == _id_dok);
            foreach (Prt_Nivo podRow in prtNivoPod)
            {
                lResult.Add(podRow);

                // Recurses with the child's IDNivo, which must be non-null because .Value is read.
                lResult.AddRange(DodajPodnivoje(podRow.IDNivo.Value, db, _id_dok));
            }

            return lResult;
        }
    }
}
