/*
 * Writes a document's XLS variant to a workbook, with one sheet per section, and stops early with
 * a message if the sections fail validation. KreiranjeXLSDatotekeIzSklopa validates with
 * PreveriSklope, asks for a file name and loads the document rows, projects and links. It then
 * creates every sheet first and fills the bill parts. Only then does it write the cover,
 * recapitulation and notes sheets, because recapitulations read the part tables kept in deli and
 * reference the part sheets by name. Popisi resolves which parts a recapitulation covers, both for
 * validation and for writing.
 */
using DevExpress.Mvvm;
using GemBox.Spreadsheet;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using EltaNix.Properties;

namespace EltaNix
{
    /// <summary>
    /// "Kreiraj XLS" of an XLS variant (PRT_DokSkl): one sheet per section (PRT_DokSklNivo), in Zap
    /// order, named by the section's Opis, in the layout that ImportXLS.UvozDokumentaXLS reads back.
    /// Section types (bill and offer / situation): 1/8 cover sheet (OSNOVNA), 4/7 the part of the
    /// document under a WBS code (POPIS, or SITUACIJA for a situation), 2/6 recapitulation, 3/9
    /// notes, 5 last situation.
    /// </summary>
    public static class ExportPopisaVXLS
    {
        private static readonly NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// A null idTip counts as 0, which matches none of the section types used here.
        /// </summary>
        private static bool Je(PRT_DokSklNivo s, params int[] tipi) => tipi.Contains(s.idTip ?? 0);

        /// <summary>
        /// Checks the variant, asks for the file and writes document dok with it. Dokument picks the
        /// price column ("Popis", "Ponudba", "Situacija"); a situation writes its executed (IzvoziKolIzv)
        /// or else its accepted quantities. Errors are shown, not thrown.
        /// </summary>
        public static void KreiranjeXLSDatotekeIzSklopa(Prt_Dok dok, int idPrt_DokSkl, IMessageBoxService MessageBoxService, ISplashScreenService SplashScreenService,
            ISaveFileDialogService SaveFileDialogService, string Dokument, bool IzvoziKolIzv)
        {
            try
            {
                // Sheets are added in this order, so Zap also sets the sheet order in the
                // workbook.
                List<PRT_DokSklNivo> sklopi = DataAccess.XLS_PreberiPRT_DokSklNivo(idPrt_DokSkl).OrderBy(s => s.Zap).ToList();
                // Validation runs before the save dialog, so an invalid variant never gets as far
                // as choosing a file.
                string napaka = PreveriSklope(sklopi);
                if (napaka != null)
                {
                    MessageBoxService.ShowMessage(napaka, Resources.FormPopisiXLSKreirajXLSMsgBoxNaslov);
                    return;
                }
                SaveFileDialogService.Title = Resources.FormPopisiXLSKreirajXLSShraniDatoteko;
                SaveFileDialogService.DefaultExt = "xlsm";
                // For example, _id 12 and IDDok 34 give "<default name>_ID12_Key34".
                SaveFileDialogService.DefaultFileName = string.Format("{0}_ID{1}_Key{2}", Resources.FormPopisiXLSKreirajXLSDefaultImeDatoteke, dok._id, dok.IDDok);
                if (!SaveFileDialogService.ShowDialog())
                    return;
                string datoteka = SaveFileDialogService.GetFullFileName();
                SplashScreenService.ShowSplashScreen();
                SplashScreenService.SetSplashScreenState(Resources.FormPopisiXLSKreirajXLSSplashScreenObvestilo);

                DataTable podatki = Export2XLS.PripraviPodatkeZaXLS(dok._id_IDPro_parent.Value, dok._id, datoteka, MessageBoxService, SplashScreenService, Dokument);
                App app = (App)Application.Current;
                // An empty result falls back to a blank PodatkiProjekt, so the later reads of its
                // fields still have an object to read.
                var projekt = Export2XLS.PripraviPodatkeZaProjekt(app.wpf.JezikDokumenta, dok._id, app.pCulture).FirstOrDefault() ?? new ExportPon2XLS.PodatkiProjekt();
                DataTable povezave = ExportPon2XLS.dtNivoPovPodatki();
                // The document's level links become rows of (id, from, to, type), with a null id
                // stored as 0.
                foreach (PRT_NivoPov p in mFunctions.SQLConnection().Table<PRT_NivoPov>().Where(p => p._id_IDDok_parent == dok._id))
                    povezave.Rows.Add(p.IDNivoPov ?? 0, p.IDNivo_IZ, p.IDNivo_NA, p.IDS_NivoPovTip);

                bool situacija = Dokument == "Situacija";
                string x = IzvoziKolIzv ? "Izv" : "Obr";
                // Situation column names depend on x: with IzvoziKolIzv set, they are KolIzvMes,
                // KolIzv, VredIzvBrezPopMes and VredIzvBrezPop; otherwise the Obr variants.
                string[] stolpci = !situacija ? ExportPon2XLS.StolpciPopis
                    : new[] { "Sif", "KrOpis", "Opis", "ME", "Kol", $"Kol{x}Mes", $"Kol{x}", $"Vred{x}BrezPopMes", $"Vred{x}BrezPop", "CenaPonBrezPop",
                              "IDNivo", "IDNivoPrej", "IDS_NivoTip", "Globina", "DDV", "ZnesekNet", "IDS_NivoPostTip", "Opom" };

                ExcelFile ef = new ExcelFile();
                // All sheets exist before any is filled, because the recapitulations name them.
                var listi = sklopi.ToDictionary(s => s, s => ef.Worksheets.Add(s.Opis.Trim()));
                // Holds the projected table of each bill part; ZapisiRekapitulacijo reads it by
                // part, so this loop must finish before the second loop.
                var deli = new Dictionary<PRT_DokSklNivo, DataTable>();
                foreach (PRT_DokSklNivo s in sklopi.Where(s => Je(s, 4, 7)))
                {
                    // Clone copies only the columns, so each part starts empty and takes just the
                    // rows that pass the WBS test.
                    DataTable del = podatki.Clone();
                    foreach (DataRow r in podatki.Rows)
                        if (!mFunctions.PrimerjajPrtNivoSifAtribut(r["Sif"].ToString(), new List<string> { s.WBS.Trim() }))
                            del.ImportRow(r);
                    // ToTable(false, stolpci) keeps exactly the chosen columns in stolpci order;
                    // ZapisiRekapitulacijo relies on that order to find a column letter.
                    deli[s] = ExportPon2XLS.NastaviPodatkeIzvozCene(new DataView(del).ToTable(false, stolpci), povezave, projekt.StDecVred, Dokument);
                    // The key cell differs by kind: a situation writes OrgKlj with the parent's
                    // OrgKlj, other documents write IDDok.
                    ExportPon2XLS.ZapisiPostavke(listi[s], situacija ? "SITUACIJA" : "POPIS", projekt, situacija ? "OrgKlj" : "IDDok",
                                                 situacija ? (object)projekt.Parent_OrgKlj : projekt.IDDok, deli[s], stolpci);
                }
                foreach (PRT_DokSklNivo s in sklopi)
                {
                    ExcelWorksheet ws = listi[s];
                    // A1 gets the untrimmed Opis on every sheet, while the sheet name uses the
                    // trimmed one.
                    ws.Cells[0, 0].Value = s.Opis;
                    // A section has one idTip and the type groups don't overlap, so at most one of
                    // these branches writes a given sheet.
                    if (Je(s, 1, 8))
                        ZapisiOsnovno(ws, dok, projekt);
                    if (Je(s, 2, 6))
                        ZapisiRekapitulacijo(ws, s, Popisi(s, sklopi), deli, listi, stolpci, situacija ? $"Vred{x}BrezPop" : "ZnesekNet");
                    // The last-situation sheet always covers all bill parts and sums the monthly
                    // value column.
                    if (Je(s, 5))
                        ZapisiRekapitulacijo(ws, s, sklopi.Where(p => Je(p, 4, 7)).ToList(), deli, listi, stolpci, $"Vred{x}BrezPopMes");
                    if (Je(s, 3, 9))
                    {
                        // Cell K1 (row 0, column 10) holds each sheet's kind marker, as in the
                        // other writers.
                        ws.Cells[0, 10].Value = "OPOMBE";
                        ws.Cells[2, 0].Value = dok.Pon_Opmb_Pon;
                    }
                }
                ExportPon2XLS.ZakljuciIzvoz(ef, datoteka, MessageBoxService, SplashScreenService, Resources.FormPopisiXLSKreirajXLSMsgBoxVprasanje, Resources.FormPopisiXLSKreirajXLSMsgBoxNaslov);
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "KreiranjeXLSDatotekeIzSklopa");
                // The splash may not be up yet if the failure came before it was shown, so it is
                // hidden only when active.
                if (SplashScreenService.IsSplashScreenActive) { SplashScreenService.HideSplashScreen(); }
                MessageBoxService.ShowMessage(ex.Message);
            }
        }

        /// <summary>The first reason the variant can't be written, or null.</summary>
        private static string PreveriSklope(List<PRT_DokSklNivo> sklopi)
        {
            var popisi = sklopi.Where(s => Je(s, 4, 7)).ToList();
            // The checks run in order, and only the first failing reason is returned.
            if (sklopi.Any(s => string.IsNullOrWhiteSpace(s.Opis)))
                return Resources.FormPopisiXLSKreirajXLSOpisNiVpisanNaVsehSklopih;
            if (popisi.Count == 0)
                return Resources.FormPopisiXLSKreirajXLSNiPopisa;
            if (popisi.Any(s => string.IsNullOrWhiteSpace(s.WBS)))
                return Resources.FormPopisiXLSKreirajXLS_PrazenWBSSeNeSmeVpisati;
            // A comma anywhere in a part's WBS rejects the variant.
            if (popisi.Any(s => s.WBS.Contains(",")))
                return Resources.FormPopisiXLSKreirajXLS_VpisanaVejica;
            // Codes are compared after Trim, so "A1" and " A1 " count as duplicates.
            if (popisi.GroupBy(s => s.WBS.Trim()).Any(g => g.Count() > 1))
                return Resources.FormPopisiXLSKreirajXLS_VeckratVpisanWBS;
            // This uses the same resolution as writing, so a main recapitulation with no children
            // still passes whenever any part exists.
            if (sklopi.Any(s => Je(s, 2, 6) && Popisi(s, sklopi).Count == 0))
                return Resources.FormPopisiXLSKreirajXLSRekapitulacijaNimaPopisa;
            return null;
        }

        /// <summary>The bill parts under a recapitulation, nested ones included; the main one without any takes them all.</summary>
        private static List<PRT_DokSklNivo> Popisi(PRT_DokSklNivo rek, List<PRT_DokSklNivo> sklopi)
        {
            // The lookup recurses through nested recapitulations; children of any other type
            // contribute nothing.
            var popisi = sklopi.Where(s => s._idParent == rek._id)
                               .SelectMany(s => Je(s, 4, 7) ? new List<PRT_DokSklNivo> { s } : Je(s, 2, 6) ? Popisi(s, sklopi) : new List<PRT_DokSklNivo>()).ToList();
            // An empty result is replaced by every part only when the section is flagged main
            // (GlRekapitulacija == 1).
            return popisi.Count == 0 && rek.GlRekapitulacija == 1 ? sklopi.Where(s => Je(s, 4, 7)).ToList() : popisi;
        }

        /// <summary>
        /// The cover sheet in the cells ImportXLS reads back (partners, offer mark and date, place,
        /// discount and VAT as fractions, currency, remark, signature), each with its label on the left.
        /// </summary>
        private static void ZapisiOsnovno(ExcelWorksheet ws, Prt_Dok dok, ExportPon2XLS.PodatkiProjekt projekt)
        {
            ws.Cells[0, 10].Value = "OSNOVNA";
            ws.Cells[1, 0].Value = projekt.Opis;
            ws.Cells[2, 0].Value = projekt.DokOpis;
            // VelPon holds the date as text, as ImportXLS writes it ("d.M.yyyy 0:00:00") or as entered.
            string datum = DateTime.TryParseExact(dok.VelPon, new[] { "d.M.yyyy H:mm:ss", "d.M.yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d)
                           || DateTime.TryParse(dok.VelPon, out d) ? d.ToString("d.M.yyyy", CultureInfo.InvariantCulture) : dok.VelPon;
            // Each entry is (row, value column, resource key of the label, value); the label goes
            // one column to the left.
            var polja = new (int, int, string, object)[]
            {
                (8, 1, "PoslPar_Pon_Naziv", dok.PoslPar_Pon_Naziv), (9, 1, "PoslPar_Pon_Kraj", dok.PoslPar_Pon_Kraj), (10, 2, "PoslPar_Pon_IDDDV", dok.PoslPar_Pon_IDDDV),
                (8, 4, "PoslPar_Nar_Naziv", dok.PoslPar_Nar_Naziv), (9, 4, "PoslPar_Nar_Kraj", dok.PoslPar_Nar_Kraj), (10, 5, "PoslPar_Nar_IDDDV", dok.PoslPar_Nar_IDDDV),
                (15, 3, "modulProjektiPonudbaDetailPon_Ozn", dok.Pon_Ozn), (16, 3, "VelPon", datum), (20, 3, "Kraj", dok.Kraj),
                (23, 2, "modulProjektiPonudbaDetailPopProc", dok.PopProcLas / 100), (25, 2, "modulProjektiPonudbaDetailDdvProc", dok.DdvProcLas / 100),
                (28, 4, "modulProjektiPonudbaDetailIDS_Val_SourceID", dok.IDS_Val_SourceID), (32, 1, "modulProjektiPonudbaDetailPon_Opmb_Pon", dok.Pon_Opmb_Pon),
                (36, 1, "PodpIzv", dok.PodpIzv), (39, 2, "PodpIzvNaziv", dok.PodpIzvNaziv)
            };
            foreach (var (vrstica, stolpec, oznaka, vrednost) in polja)
            {
                // ResourceManager.GetString returns null for an unknown key, which leaves the
                // label cell empty.
                ws.Cells[vrstica, stolpec - 1].Value = Resources.ResourceManager.GetString(oznaka, Resources.Culture);
                ws.Cells[vrstica, stolpec].Value = vrednost;
            }
        }

        /// <summary>
        /// For each bill part, its top lines and its levels down to the section's Globina, each with
        /// the value of column vrednost taken from the part's sheet; the last row sums the top lines.
        /// </summary>
        private static void ZapisiRekapitulacijo(ExcelWorksheet ws, PRT_DokSklNivo rek, List<PRT_DokSklNivo> popisi, Dictionary<PRT_DokSklNivo, DataTable> deli,
            Dictionary<PRT_DokSklNivo, ExcelWorksheet> listi, string[] stolpci, string vrednost)
        {
            ws.Cells[0, 10].Value = "REKAPITULACIJA";
            ws.Cells[ExportPon2XLS.VrsticaGlave, 0].Value = "Sif";
            ws.Cells[ExportPon2XLS.VrsticaGlave, 1].Value = "KrOpis";
            ws.Cells[ExportPon2XLS.VrsticaGlave, 2].Value = vrednost;
            // The column letter comes from vrednost's position in stolpci, which matches its
            // column on the part sheets.
            string stolpec = ExportPon2XLS.ImeStolpca(Array.IndexOf(stolpci, vrednost));
            int vrstica = ExportPon2XLS.VrsticaGlave + 1;
            var vsota = new List<string>();
            foreach (PRT_DokSklNivo p in popisi)
            {
                List<DataRow> vrstice = deli[p].Rows.Cast<DataRow>().ToList();
                // A row is a top line when its IDNivoPrej is not among this part's own IDNivo
                // values, for example when its parent lies outside the part or is missing.
                var ids = new HashSet<object>(vrstice.Select(r => r["IDNivo"]));
                // The index i counts skipped rows too, so it keeps pointing at the same row on the
                // part's sheet.
                for (int i = 0; i < vrstice.Count; i++)
                {
                    DataRow r = vrstice[i];
                    bool vrh = !ids.Contains(r["IDNivoPrej"]);
                    // Lower rows are left out if IDS_NivoTip is 2, if Globina doesn't parse, or if
                    // Globina exceeds the section's Globina (null counts as 0); with Globina 1, a
                    // level-2 row is skipped.
                    if (!vrh && (Equals(r["IDS_NivoTip"], 2) || !int.TryParse(r["Globina"].ToString(), out int g) || g > (rek.Globina ?? 0)))
                        continue;
                    ws.Cells[vrstica, 0].Value = r["Sif"];
                    ws.Cells[vrstica, 1].Value = r["KrOpis"];
                    // The reference targets Excel row VrsticaGlave + 2 + i, which is 1-based and
                    // one below the header. A quote in the sheet name is doubled, so a name like
                    // A'B is written as 'A''B'.
                    ws.Cells[vrstica, 2].Formula = $"='{listi[p].Name.Replace("'", "''")}'!{stolpec}{ExportPon2XLS.VrsticaGlave + 2 + i}";
                    if (vrh)
                        vsota.Add("C" + (vrstica + 1));
                    vrstica++;
                }
            }
            ws.Cells[vrstica, 1].Value = rek.Opis;
            // If there are no top lines, the formula becomes "=0".
            ws.Cells[vrstica, 2].Formula = "=" + string.Join("+", vsota.DefaultIfEmpty("0"));
        }
    }
}
