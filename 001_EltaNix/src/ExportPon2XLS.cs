using DevExpress.Mvvm;
using GemBox.Spreadsheet;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using EltaNix.Properties;

namespace EltaNix
{
    /// <summary>
    /// XLS export of one document (bill, offer or situation) and of the empty bill template. The
    /// document goes to sheet "PRO" in the layout that ImportPonFromXLS.UvozDokumentaXLS and
    /// ImportXLS.UvozDokumentaXLS (marker POPIS in K1) read back: C6 holds the document key, row
    /// 11 the column names, the lines follow from row 12 in ZapDok order.
    /// </summary>
    public static class ExportPon2XLS
    {
        /// <summary>Zero-based index of the column-name row of an item sheet; the lines follow it.</summary>
        internal const int VrsticaGlave = 10;

        /// <summary>The item sheet columns, in the order the importers read them (0 code ... 16 item subtype).</summary>
        internal static readonly string[] StolpciPopis = { "Sif", "KrOpis", "Opis", "ME", "Kol", "DDV", "DDVLast", "CenaPonBrezPop", "IDNivo", "IDNivoPrej",
                                                           "IDS_NivoTip", "Globina", "ZnesekNet", "ZnesekBrut", "Opom", "ZapDok", "IDS_NivoPostTip" };

        /// <summary>One export line: a document level or item, or the document's own total line.</summary>
        public class Podatki
        {
            public string Sif { get; set; }
            public string KrOpis { get; set; }
            public string Opis { get; set; }
            public string ME { get; set; }
            public decimal? Kol { get; set; }
            public decimal? DDV { get; set; }
            public decimal? DDVLast { get; set; }
            public decimal? CenaPonBrezPop { get; set; }
            public int? IDNivo { get; set; }
            public int? IDNivoPrej { get; set; }
            public int? IDS_NivoTip { get; set; }
            public string Globina { get; set; }
            public string ZnesekNet { get; set; }
            public string ZnesekBrut { get; set; }
            public string Opom { get; set; }
            public int? VrstniRed { get; set; }
            public string OrgOpis { get; set; }
            public int? IDS_NivoPostTip { get; set; }
            public int? IDS_Jez_2 { get; set; }
            public int? ZapDok { get; set; }
            public decimal? KolIzvMes { get; set; }
            public decimal? KolObrMes { get; set; }
            public decimal? KolIzv { get; set; }
            public decimal? KolObr { get; set; }
            public string VredIzvBrezPopMes { get; set; }
            public string VredObrBrezPopMes { get; set; }
            public string VredIzvBrezPop { get; set; }
            public string VredObrBrezPop { get; set; }
        }

        /// <summary>Project and document header fields of an export or a print.</summary>
        public class PodatkiProjekt
        {
            public int? Zapst { get; set; }
            public string Opis { get; set; }
            public string KrOPIS { get; set; }
            public int? ST { get; set; }
            public string Valuta { get; set; }
            public int? IDPonSkl { get; set; }
            public int? StDecVred { get; set; }
            public int? IDDok { get; set; }
            public string DokOpis { get; set; }
            public string DokKrOPIS { get; set; }
            public int? _id_Dok { get; set; }
            public string ProSli { get; set; }
            public string DokLogo { get; set; }
            public string PoslPar_Pon_Naziv { get; set; }
            public string PoslPar_Pon_Kraj { get; set; }
            public string PoslPar_Pon_IDDDV { get; set; }
            public string PoslPar_Nar_Naziv { get; set; }
            public string PoslPar_Nar_Kraj { get; set; }
            public string PoslPar_Nar_IDDDV { get; set; }
            public string VelPon { get; set; }
            public string VrsCena { get; set; }
            public string VrsCenaOpis { get; set; }
            public string Pon_Ozn { get; set; }
            public string Pon_Opmb_pon { get; set; }
            public string Izdelal { get; set; }
            public string Parent_OrgKlj { get; set; }
            public int? IDDok_parent { get; set; }
        }

        /// <summary>The line table: the item sheet columns first (StolpciPopis), then the rest of Podatki.</summary>
        public static DataTable dtPodatki()
        {
            DataTable t = new DataTable("Podatki");
            var tipi = typeof(Podatki).GetProperties().ToDictionary(p => p.Name, p => Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType);
            foreach (string ime in StolpciPopis.Concat(tipi.Keys.Except(StolpciPopis)))
                t.Columns.Add(ime, tipi[ime]);
            return t;
        }

        /// <summary>Links between the document's levels (PRT_NivoPov); type 3 ties a percentage item to the levels it is taken of.</summary>
        public static DataTable dtNivoPovPodatki()
        {
            DataTable t = new DataTable("NivoPov");
            foreach (string ime in new[] { "IDNivoPov", "IDNivo_IZ", "IDNivo_NA", "IDS_NivoPovTip" })
                t.Columns.Add(ime, typeof(int));
            return t;
        }

        /// <summary>
        /// Puts into the value columns of the lines (in place, each line at its row of an item sheet)
        /// the Excel formulas that price them, rounded to StDecVred decimals (2 when not set), so the
        /// workbook recalculates when prices or quantities are filled in: an item is quantity x price,
        /// a percentage item (subtype 4, not in a situation) the given percent of the items it is
        /// linked to, a level and the total line the sum of the lines under them; the gross value adds
        /// the line's VAT. A situation also prices its executed and accepted quantities.
        /// </summary>
        public static DataTable NastaviPodatkeIzvozCene(DataTable t, DataTable tNivoPov, int? StDecVred, string Dokument)
        {
            int dec = StDecVred ?? 2;
            List<DataRow> vrstice = t.Rows.Cast<DataRow>().ToList();
            int prva = VrsticaGlave + 2, zadnja = VrsticaGlave + 1 + vrstice.Count;
            string Stolpec(string ime) => ImeStolpca(t.Columns.IndexOf(ime));
            string Celica(string ime, int i) => Stolpec(ime) + (prva + i);
            string Obseg(string ime, int od, int @do) => $"{Stolpec(ime)}${od}:{Stolpec(ime)}${@do}";

            var vrednosti = new List<string[]> { new[] { "ZnesekNet", "Kol" }, new[] { "ZnesekBrut", null } };
            if (Dokument == "Situacija")
                vrednosti.AddRange(new[] { new[] { "VredIzvBrezPopMes", "KolIzvMes" }, new[] { "VredObrBrezPopMes", "KolObrMes" },
                                           new[] { "VredIzvBrezPop", "KolIzv" }, new[] { "VredObrBrezPop", "KolObr" } });
            vrednosti.RemoveAll(v => !t.Columns.Contains(v[0]) || (v[1] != null && !t.Columns.Contains(v[1])));

            // Items (subtype other than 4) under a linked level: the level's own rows follow it in
            // ZapDok order, as long as their parent is the level or one of those rows.
            string Osnova(string vred, int j)
            {
                if (Equals(vrstice[j]["IDS_NivoTip"], 2))
                    return Celica(vred, j);
                var ids = new HashSet<object> { vrstice[j]["IDNivo"] };
                int k = j;
                while (k + 1 < vrstice.Count && ids.Contains(vrstice[k + 1]["IDNivoPrej"]))
                    ids.Add(vrstice[++k]["IDNivo"]);
                return k == j ? "0" : $"SUMIFS({Obseg(vred, prva + j + 1, prva + k)},{Obseg("IDS_NivoTip", prva + j + 1, prva + k)},2,{Obseg("IDS_NivoPostTip", prva + j + 1, prva + k)},\"<>4\")";
            }

            for (int i = 0; i < vrstice.Count; i++)
            {
                DataRow r = vrstice[i];
                bool postavka = Equals(r["IDS_NivoTip"], 2);
                List<int> cilji = null;
                if (postavka && Equals(r["IDS_NivoPostTip"], 4) && Dokument != "Situacija")
                {
                    cilji = tNivoPov.Rows.Cast<DataRow>().Where(p => Equals(p["IDNivo_IZ"], r["IDNivo"]) && Equals(p["IDS_NivoPovTip"], 3))
                                    .Select(p => vrstice.FindIndex(v => Equals(v["IDNivo"], p["IDNivo_NA"]))).ToList();
                    if (cilji.Count == 0)
                        throw new InvalidOperationException($"{Resources.FormPopisiXLSProcentnaPostavkaNimaVpisanegaNivoja} {r["Sif"]}");
                }
                foreach (string[] v in vrednosti)
                {
                    string osnova = cilji == null ? null : string.Join("+", cilji.Where(j => j >= 0).Select(j => Osnova(v[0], j)).DefaultIfEmpty("0"));
                    r[v[0]] = !postavka ? $"=SUMIF({Obseg("IDNivoPrej", prva, zadnja)},{Celica("IDNivo", i)},{Obseg(v[0], prva, zadnja)})"
                            : v[1] == null ? $"=ROUND({Celica("ZnesekNet", i)}*(1+{Celica("DDV", i)}/100),{dec})"
                            : cilji == null ? $"=ROUND({Celica(v[1], i)}*{Celica("CenaPonBrezPop", i)},{dec})"
                            : $"=ROUND(({osnova})/100*{Celica(v[1], i)},{dec})";
                }
            }
            return t;
        }

        /// <summary>
        /// Writes document _idDok (of project _idPro) to sheet "PRO" of a new workbook Datoteka; the
        /// price column follows Dokument ("Popis", "Ponudba", "Situacija"). Errors go to the caller.
        /// </summary>
        public static void IzvozDokumentaXLS(int _idPro, int _idDok, string Datoteka, IMessageBoxService MessageBoxService, ISplashScreenService SplashScreenService, string Dokument)
        {
            DataTable podatki = Export2XLS.PripraviPodatkeZaXLS(_idPro, _idDok, Datoteka, MessageBoxService, SplashScreenService, Dokument);
            App app = (App)Application.Current;
            PodatkiProjekt projekt = Export2XLS.PripraviPodatkeZaProjekt(app.wpf.JezikDokumenta, _idDok, app.pCulture).FirstOrDefault() ?? new PodatkiProjekt();

            ExcelFile ef = new ExcelFile();
            ZapisiPostavke(ef.Worksheets.Add("PRO"), "POPIS", projekt, "IDDok", projekt.IDDok, podatki, StolpciPopis);
            ZakljuciIzvoz(ef, Datoteka, MessageBoxService, SplashScreenService, Resources.exportXLSMsgBoxKoncanIzvoz, Resources.exportXLSMsgBoxTitle);
        }

        /// <summary>
        /// Writes the empty bill template: sheet "PRO" with the column-name row that
        /// ImportPonFromXLS.UvozDokumentaXLSTemplatePopis reads (level texts by depth in columns 1-7,
        /// then code, item text, unit, quantity, price, level ids, values and remark).
        /// </summary>
        public static void IzvozPopisTemplateXLS(string Datoteka, IMessageBoxService MessageBoxService, ISplashScreenService SplashScreenService)
        {
            ExcelFile ef = new ExcelFile();
            ExcelWorksheet ws = ef.Worksheets.Add("PRO");
            ws.Cells[0, 0].Value = Resources.PopisIzvoziXLSTemplate;
            string[] glava = { null, "Nivo1", "Nivo2", "Nivo3", "Nivo4", "Nivo5", "Nivo6", "Nivo7", null, "Sif", "Opis", "ME", "Kol", "CenaPpd",
                               "IDNivo", "IDNivoPrej", "VredPpdNivo", "VredPpd", null, null, null, "OrgOpom" };
            for (int c = 0; c < glava.Length; c++)
                ws.Cells[1, c].Value = glava[c];
            ZakljuciIzvoz(ef, Datoteka, MessageBoxService, SplashScreenService, Resources.exportXLSMsgBoxKoncanIzvoz, Resources.exportXLSMsgBoxTitle);
        }

        /// <summary>
        /// An item sheet: the sheet type in K1, project and document in A1/A2, the key the importer
        /// checks in C6 under its name in C5, the column names in row 11 and the lines below; text
        /// that starts with "=" is written as a formula.
        /// </summary>
        internal static void ZapisiPostavke(ExcelWorksheet ws, string oznaka, PodatkiProjekt projekt, string imeKljuca, object kljuc, DataTable t, string[] stolpci)
        {
            ws.Cells[0, 0].Value = projekt.Opis;
            ws.Cells[1, 0].Value = projekt.DokOpis;
            ws.Cells[0, 10].Value = oznaka;
            ws.Cells[4, 0].Value = "Opis";
            ws.Cells[4, 1].Value = "DokOpis";
            ws.Cells[4, 2].Value = imeKljuca;
            ws.Cells[5, 0].Value = projekt.Opis;
            ws.Cells[5, 1].Value = projekt.DokOpis;
            ws.Cells[5, 2].Value = kljuc;
            for (int c = 0; c < stolpci.Length; c++)
            {
                ws.Cells[VrsticaGlave, c].Value = stolpci[c];
                for (int i = 0; i < t.Rows.Count; i++)
                {
                    object v = t.Rows[i][stolpci[c]];
                    if (v is string s && s.StartsWith("="))
                        ws.Cells[VrsticaGlave + 1 + i, c].Formula = s;
                    else if (!(v is DBNull) && !"".Equals(v))
                        ws.Cells[VrsticaGlave + 1 + i, c].Value = v;
                }
            }
        }

        /// <summary>
        /// Calculates and saves the workbook, hides the splash screen, and opens the file when the
        /// user confirms the closing message.
        /// </summary>
        internal static void ZakljuciIzvoz(ExcelFile ef, string Datoteka, IMessageBoxService MessageBoxService, ISplashScreenService SplashScreenService, string sporocilo, string naslov)
        {
            ef.Calculate();
            ef.Save(Datoteka);
            if (SplashScreenService.IsSplashScreenActive) { SplashScreenService.HideSplashScreen(); }
            if (MessageBoxService.ShowMessage(sporocilo, naslov, MessageButton.OKCancel) == MessageResult.OK && File.Exists(Datoteka))
                Process.Start(Datoteka);
        }

        /// <summary>Excel column letters of a zero-based column index (0 = A, 26 = AA).</summary>
        internal static string ImeStolpca(int c) => c < 26 ? ((char)('A' + c)).ToString() : ImeStolpca(c / 26 - 1) + (char)('A' + c % 26);
    }
}
