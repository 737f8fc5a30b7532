/*
 * Prepares and adjusts a landscape DevExpress report of document levels and items, with contract,
 * monthly and cumulative situation columns, entirely through BeforePrint handlers. The
 * report-level handler runs first. It replaces header captions with entries from lPrevodi, builds
 * the two row fonts, copies print options from the first LParametri entry into fields, and decodes
 * a logo into b2Slika. The band handlers then read those fields. Detail1_BeforePrint switches each
 * LPrtNivo row between level and item layout and binds its sub-level rows. Detail4, Detail5 and
 * GroupFooter1 print those sub-levels, the measurement lines parsed from JSON, and the depth-1
 * totals.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Media.Imaging;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Newtonsoft.Json;
using static EltaNix.PonudbeReportClass;
using static EltaNix.DataAccess;

namespace EltaNix.Reports
{

    public partial class PrintPrtNivoDetailSituacija : DevExpress.XtraReports.UI.XtraReport
    {

        DevExpress.XtraRichEdit.RichEditDocumentServer docServer = new DevExpress.XtraRichEdit.RichEditDocumentServer();
        private int i; // RTF INDEX
        /// <summary>
        /// Set from ShowRTF. When true, Detail1 shows richText2 instead of xrLabel1, and
        /// richText2_BeforePrint restyles the RTF.
        /// </summary>
        private bool TiskamRichText;
        /// <summary>
        /// Taken from PrikaziStVrstic. Null or 0 lets the description keep its natural height. A
        /// positive value fixes the height to that many lines: 34 units per line for levels and 30
        /// for items.
        /// </summary>
        private int? _PrikaziSteviloVrstic;
        /// <summary>
        /// Chooses the column set that is read. True uses CenaObr, VredObr and VredObrMes, and
        /// false uses the BrezPop variants. Detail1 and the footer sums both follow it.
        /// </summary>
        private bool cenaSPop;
        /// <summary>
        /// Replaced by the row's own LParametri list when that list is non-empty.
        /// </summary>
        private lPrint_PrtNivo_Parametri lParametri = new lPrint_PrtNivo_Parametri();
        private string klicIz;
        private bool izpBrezCene;
        /// <summary>
        /// Stays null unless there is exactly one document and its first lPrtPro entry has a
        /// non-empty SliMin. While it is null, TopMargin leaves the picture box empty.
        /// </summary>
        System.Drawing.Bitmap b2Slika;
        private Font NivoFont;
        private Font PostavkaFont;
        /// <summary>
        /// Shows or hides the whole value recap (GroupHeader2 and Detail3) in one step.
        /// </summary>
        private bool PrikaziVrednostDokumenta;
        /// <summary>
        /// Gates the sub-level rows bound to DetailReport3 in Detail1_BeforePrint.
        /// </summary>
        private bool IzpisiPredhodneSituacije;
        /// <summary>
        /// When false, Detail5 cancels every measurement table.
        /// </summary>
        private bool PrikaziVrednostPredizmere;

        private static readonly NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();

        public PrintPrtNivoDetailSituacija()
        {
            InitializeComponent();
        }


        private void PrintPrtNivoDetail_BeforePrint(object sender, PrintEventArgs e)
        {
            // Translations come only from the first PrintPrtNivo in the data source, so the
            // collection must hold at least one element.
            var lPrevodi = ((ObservableCollection<PrintPrtNivo>)Report.DataSource)[0].lPrevodi;

            // Each caption keeps its built-in default when lPrevodi has no entry with the matching
            // Kljuc. Otherwise the entry's Prevod replaces it. For example, with no "WBS" key,
            // lWBS stays "WBS".
            if (lPrevodi != null)
            {
                lWBS.Text = lPrevodi.Find(f => f.Kljuc == "WBS") == null
                    ? "WBS"
                    : lPrevodi.Find(f => f.Kljuc == "WBS").Prevod;
                lKrOpis.Text = lPrevodi.Find(f => f.Kljuc == "KrOpis") == null
                    ? "KrOPIS"
                    : lPrevodi.Find(f => f.Kljuc == "KrOpis").Prevod;
                lTipVred.Text = lPrevodi.Find(f => f.Kljuc == "TipVrednosti") == null
                    ? "Tip vrednosti"
                    : lPrevodi.Find(f => f.Kljuc == "TipVrednosti").Prevod;
                lPogodbene.Text = lPrevodi.Find(f => f.Kljuc == "Pogodbene") == null
                    ? "Pogodbene"
                    : lPrevodi.Find(f => f.Kljuc == "Pogodbene").Prevod;
                lblPogodbeniPredracun.Text = lPrevodi.Find(f => f.Kljuc == "PogodbeniPredracun") == null
                    ? "Pogodbeni predračun"
                    : lPrevodi.Find(f => f.Kljuc == "PogodbeniPredracun").Prevod;
                lPostavka.Text = lPrevodi.Find(f => f.Kljuc == "Postavka") == null
                    ? "Postavka"
                    : lPrevodi.Find(f => f.Kljuc == "Postavka").Prevod;


                // The single Kolicina entry labels three columns: the contract quantity, the
                // monthly quantity and the cumulative quantity.
                lKolicina.Text = lPrevodi.Find(f => f.Kljuc == "Kolicina") == null
                    ? "Količina"
                    : lPrevodi.Find(f => f.Kljuc == "Kolicina").Prevod;

                lblKolicinaKum.Text = lPrevodi.Find(f => f.Kljuc == "Kolicina") == null
                    ? "Količina"
                    : lPrevodi.Find(f => f.Kljuc == "Kolicina").Prevod;

                lblKolicinaMes.Text = lPrevodi.Find(f => f.Kljuc == "Kolicina") == null
                    ? "Količina"
                    : lPrevodi.Find(f => f.Kljuc == "Kolicina").Prevod;
                lblEM.Text = lPrevodi.Find(f => f.Kljuc == "EM") == null ? "EM" : lPrevodi.Find(f => f.Kljuc == "EM").Prevod;
                lCenaEM.Text = lPrevodi.Find(f => f.Kljuc == "CenaEM") == null
                    ? "Cena/EM"
                    : lPrevodi.Find(f => f.Kljuc == "CenaEM").Prevod;

                // The Vred entry labels both the monthly and the cumulative value columns.
                lblVrednostKum.Text = lPrevodi.Find(f => f.Kljuc == "Vred") == null
                    ? "Vrednost"
                    : lPrevodi.Find(f => f.Kljuc == "Vred").Prevod;
                lblVrednostMes.Text = lPrevodi.Find(f => f.Kljuc == "Vred") == null
                    ? "Vrednost"
                    : lPrevodi.Find(f => f.Kljuc == "Vred").Prevod;

                lblSituacijaKumulativno.Text = lPrevodi.Find(f => f.Kljuc == "SitKumulst") == null
                    ? "Situacija kumulativno"
                    : lPrevodi.Find(f => f.Kljuc == "SitKumulst").Prevod;


                lblSituacijaMesecno.Text = lPrevodi.Find(f => f.Kljuc == "SitMesecno") == null
                    ? "Situacija mesečno"
                    : lPrevodi.Find(f => f.Kljuc == "SitMesecno").Prevod;

                lObdobje.Text = lPrevodi.Find(f => f.Kljuc == "Obdobje") == null
                    ? "Obdobje"
                    : lPrevodi.Find(f => f.Kljuc == "Obdobje").Prevod;

                lKolIzv.Text = lPrevodi.Find(f => f.Kljuc == "KolIzv") == null
                    ? "KolIzv"
                    : lPrevodi.Find(f => f.Kljuc == "KolIzv").Prevod;

                lKolIzvMes.Text = lPrevodi.Find(f => f.Kljuc == "KolIzvMes") == null
                    ? "KolIzvMes"
                    : lPrevodi.Find(f => f.Kljuc == "KolIzvMes").Prevod;

                lKolObr.Text = lPrevodi.Find(f => f.Kljuc == "KolObr") == null
                    ? "KolObr"
                    : lPrevodi.Find(f => f.Kljuc == "KolObr").Prevod;

                lKolObrMes.Text = lPrevodi.Find(f => f.Kljuc == "KolObrMes") == null
                    ? "KolObrMes"
                    : lPrevodi.Find(f => f.Kljuc == "KolObrMes").Prevod;

                lTipVred.Text = lPrevodi.Find(f => f.Kljuc == "TipVrednosti") == null
                    ? "Tip vrednosti"
                    : lPrevodi.Find(f => f.Kljuc == "TipVrednosti").Prevod;
                lPogodbene.Text = lPrevodi.Find(f => f.Kljuc == "Pogodbene") == null
                    ? "Pogodbene"
                    : lPrevodi.Find(f => f.Kljuc == "Pogodbene").Prevod;
                // Without a RekapKumulativno entry, this caption becomes "Kumulativno" and
                // replaces the designer text.
                lKumulativno.Text = lPrevodi.Find(f => f.Kljuc == "RekapKumulativno") == null
                    ? "Kumulativno"
                    : lPrevodi.Find(f => f.Kljuc == "RekapKumulativno").Prevod;
                lSkupaj.Text = lPrevodi.Find(f => f.Kljuc == "Skupaj") == null
                    ? "Skupaj"
                    : lPrevodi.Find(f => f.Kljuc == "Skupaj").Prevod;
            }

            // NivoFont repeats xrLabel1's designer font (Arial 8.5, bold and underline) for level
            // rows. PostavkaFont is Arial 7 regular for item rows. Detail1 swaps between them per
            // row.
            NivoFont = new Font(new Font("Arial", 8.5f), FontStyle.Bold | FontStyle.Underline);
            PostavkaFont = new Font(new Font("Arial", 7f), FontStyle.Regular);
            try
            {
                // The current row of the report's own data source is cast to PrintPrtNivo. A
                // different type throws, and the catch below logs it.
                PrintPrtNivo PPN = (PrintPrtNivo)GetCurrentRow();
                if (PPN != null)
                {
                    // Only the first parameter entry is read. With an empty list, every option
                    // field keeps its current value, which is false or null on a new instance.
                    if (PPN.LParametri.Count > 0)
                    {
                        lParametri = PPN.LParametri;
                        TiskamRichText = PPN.LParametri[0].ShowRTF;
                        _PrikaziSteviloVrstic = PPN.LParametri[0].PrikaziStVrstic;
                        cenaSPop = PPN.LParametri[0].IzpisiCeneSPopustom;
                        klicIz = PPN.LParametri[0].KlicIz;
                        izpBrezCene = PPN.LParametri[0].IzpisiBrezCene;
                        PrikaziVrednostDokumenta = PPN.LParametri[0].PrikaziVrednostDokumenta;
                        IzpisiPredhodneSituacije = PPN.LParametri[0].IzpisiVredPredhSituacij;
                        PrikaziVrednostPredizmere = PPN.LParametri[0].PrikaziVrednostPredizmer;
                    }

                    // S tem odkritjem, da imajo nekateri v šifrantu skopirane podatke o podjetju
                    // tiskam slikico šele tu in ne v print_PrtNivo
                    if (PPN.lPrtDok.Count == 1)
                    {
                        // The logo is read from lPrtPro[0] only when exactly one document is
                        // present. An empty lPrtPro throws here and is logged below, which skips
                        // the visibility settings that follow.
                        string SliMin = PPN.lPrtPro[0].SliMin;

                        if (!string.IsNullOrEmpty(SliMin))
                        {
                            BitmapImage slikaMin = new BitmapImage();
                            // Converts SliMin in two steps, first to a WPF BitmapImage and then to
                            // a System.Drawing Bitmap. TopMargin_BeforePrint builds its
                            // ImageSource from that Bitmap.
                            slikaMin = PretvoriStringVBitMapImage(SliMin);
                            b2Slika = PretvoriBitmapImage2Bitmap(slikaMin);
                        }
                    }


                    // The header and the detail of DetailReport2 follow the same flag, so the
                    // recap either prints completely or not at all.
                    GroupHeader2.Visible = PrikaziVrednostDokumenta;
                    Detail3.Visible = PrikaziVrednostDokumenta;
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "IzpisDetail_PrintPrtNivoDetail_BeforePrint");
            }
        }

        /// <summary>
        /// Runs after the report-level handler, so b2Slika has already been decided by the time it
        /// is checked.
        /// </summary>
        private void TopMargin_BeforePrint(object sender, PrintEventArgs e)
        {
            try
            {
                if (b2Slika != null)
                {
                    xrPictureBox2.ToImage();
                    xrPictureBox2.ImageSource = new DevExpress.XtraPrinting.Drawing.ImageSource(b2Slika);
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PrintPrtNivoDetailTopMargin_BeforePrint");
            }
        }


        /// <summary>
        /// Applies only in RTF mode. When IsTextHTML reports that OrgOpis is not HTML, the RTF is
        /// loaded into a temporary document server, given Tahoma 8.2 as its default font, and
        /// written back. HTML content keeps whatever the Html binding produced. OrgOpis must be
        /// non-null, because ToString is called on it.
        /// </summary>
        private void richText2_BeforePrint(object sender, PrintEventArgs e)
        {
            if (TiskamRichText)
            {
                bool alltextHTML = IsTextHTML(DetailReport.GetCurrentColumnValue("OrgOpis").ToString());
                if (!alltextHTML)
                {
                    XRRichText xrRich1 = (XRRichText)sender;
                    // A new server is created and disposed for every row, so no document state
                    // carries over between rows.
                    using (DevExpress.XtraRichEdit.RichEditDocumentServer letter = new DevExpress
                        .XtraRichEdit.RichEditDocumentServer())
                    {
                        letter.RtfText = xrRich1.Rtf;
                        letter.Document.DefaultCharacterProperties.FontName = "Tahoma";
                        letter.Document.DefaultCharacterProperties.FontSize = 8.2f;
                        xrRich1.Rtf = letter.RtfText;
                    }
                }
            }
        }

        private void Detail3_BeforePrint(object sender, PrintEventArgs e)
        {
            // Convert.ToInt32 turns a null Bold into 0, so a missing flag prints the row in
            // regular style.
            Int32 bo = Convert.ToInt32(DetailReport2.GetCurrentColumnValue("Bold"));
            if (bo == 1)
            {
                // The fonts are rebuilt from plain Arial 7 on every row. Without that, a bold
                // style set for one row would remain on the next.
                label4.Font = new Font("Arial", 7f);
                label4.Font = new System.Drawing.Font(label4.Font, label4.Font.Style | FontStyle.Bold);
                label5.Font = new Font("Arial", 7f);
                label5.Font = new System.Drawing.Font(label5.Font, label5.Font.Style | FontStyle.Bold);
                return;
            }

            label4.Font = new Font("Arial", 7f);
            label4.Font = new System.Drawing.Font(label4.Font, label4.Font.Style | FontStyle.Regular);
            label5.Font = new Font("Arial", 7f);
            label5.Font = new System.Drawing.Font(label5.Font, label5.Font.Style | FontStyle.Regular);
        }

        /// <summary>
        /// Runs for each LPrtNivo row. It fills the quantity and value labels, switches between
        /// level and item layout, and decides whether the row's sub-levels print.
        /// </summary>
        private void Detail1_BeforePrint(object sender, PrintEventArgs e)
        {
            // kontrola za kakšen tip tiska naredis.. Skrije in pokaže druge kontrole, ki se KREPKO izključujejo medsebojno
            richText2.Visible = TiskamRichText == true;
            xrLabel1.Visible = TiskamRichText == true ? false : true;

            // A false IsPrinted cancels the band. The code below still runs for that row. The cast
            // requires a non-null boolean.
            bool isPrinted = (bool)DetailReport.GetCurrentColumnValue("IsPrinted");
            if (isPrinted.Equals(false))
            {
                e.Cancel = true;
            }

            // A null IDS_NivoTip converts to 0, which sends the row down the item branch.
            Int32 nivoTip = Convert.ToInt32(DetailReport.GetCurrentColumnValue("IDS_NivoTip"));
            int? stVrstic = _PrikaziSteviloVrstic;

            // The text is set here as a string formatted with N2 in the current culture. For
            // example, 1234.5 becomes "1,234.50" under an English culture.
            xrLabel7.Text = String.Format("{0:N2}", DetailReport.GetCurrentColumnValue("Kol"));
            // The price and value columns depend on cenaSPop. Quantities read the same columns in
            // both modes.
            xrLabel8.Text = String.Format("{0:N2}",DetailReport.GetCurrentColumnValue(cenaSPop ? "CenaObr" : "CenaObrBrezPop"));
            xrLabel10.Text = String.Format("{0:N2}", DetailReport.GetCurrentColumnValue("KolObrMes"));
            xrLabel5.Text = String.Format("{0:N2}", DetailReport.GetCurrentColumnValue(cenaSPop ? "VredObrMes" : "VredObrBrezPopMes"));
            xrLabel4.Text = String.Format("{0:N2}", DetailReport.GetCurrentColumnValue("KolObr"));
            xrLabel9.Text = String.Format("{0:N2}", DetailReport.GetCurrentColumnValue(cenaSPop ? "VredObr" : "VredObrBrezPop"));


            // IDS_NivoTip pove, ali je vrstica nivo ali alineja; glede na to spremenimo nekaj lastnosti kontrol.

            if (nivoTip == 1)
            {
                // Level rows (IDS_NivoTip 1) show the bold code and short description labels and
                // widen xrLabel1 to 958. They hide the quantities, the unit and the price, leaving
                // only the monthly value (xrLabel5) and the cumulative value (xrLabel9).
                Detail1.Height = 34;
                xrLabel30.Visible = true;
                xrLabel18.Visible = true;
                xrLabel1.Font = NivoFont;
                xrLabel1.WidthF = 958;

                xrLabel3.Visible = false;

                xrLabel2.Visible = false;
                xrLabel7.Visible = false;
                xrLabel6.Visible = false;
                xrLabel8.Visible = false;
                xrLabel9.Visible = true;
                xrLine2.Visible = false;
                xrLabel4.Visible = false;
                xrLabel5.Visible = true;
                xrLabel10.Visible = false;
                if (TiskamRichText == true)
                {
                    // With 0 lines, the rich text grows freely. A positive value sizes it to the
                    // line count times 34; for example, 3 lines gives 837 by 102, still with both
                    // grow and shrink enabled.
                    if (stVrstic == 0)
                    {
                        richText2.Visible = true;
                        richText2.CanGrow = true;
                        xrLabel1.Visible = false;
                    }

                    if (stVrstic > 0)
                    {
                        Int32 vr = (stVrstic == null ? 0 : stVrstic.Value * 34);
                        Int32 width = 837;
                        richText2.Visible = true;
                        richText2.Size = new Size(width, vr);
                        richText2.CanGrow = true;
                        richText2.CanShrink = true;
                    }
                }
            }
            else
            {

                // Item rows show every column and narrow the description to 607 so that it ends
                // before the quantity column.
                xrLabel1.Font = PostavkaFont;
                xrLabel1.WidthF = 607;

                xrLabel3.Visible = true;
                xrLabel30.Visible = false;
                xrLabel18.Visible = false;
                xrLabel2.Visible = true;
                xrLabel7.Visible = true;
                xrLabel6.Visible = true;
                xrLabel8.Visible = true;
                xrLabel9.Visible = true;
                xrLine2.Visible = true;
                xrLabel4.Visible = true;
                xrLabel5.Visible = true;
                xrLabel10.Visible = true;

                Detail1.Height = 34;
                // For example, 2 lines gives a height of 60. The null case yields 0, but this
                // height is used only when the line count is positive.
                Int32 vr = (stVrstic == null ? 0 : stVrstic.Value * 30);
                Int32 width = 607;

                // At the default height, the dotted separator stays at y 34, the bottom of the
                // 34-unit row.
                if (stVrstic == 0 || stVrstic == null)
                {
                    xrLine2.Location = new Point(0, 34);
                }

                if (stVrstic > 0)
                {
                    if (TiskamRichText != true)
                    {
                        // With a fixed line count, the description is clipped to 607 by vr because
                        // CanGrow is false. The separator then moves to that bottom edge.
                        xrLabel1.SizeF = new SizeF(width, vr);
                        xrLabel1.CanGrow = false;
                        xrLabel1.CanShrink = true;
                        xrLabel1.Multiline = true;
                    }
                    else
                    {
                        richText2.SizeF = new SizeF(width, vr);
                        richText2.CanGrow = false;
                        richText2.CanShrink = true;
                    }

                    xrLine2.Location = new Point(0, vr);
                }
            }

            // The current row must be a Prt_Nivo. When previous situations are requested and
            // lstPodnivoji has entries, DetailReport3 prints them. Otherwise the source is cleared
            // and both bands are hidden, so an earlier row's list cannot print again.
            if (IzpisiPredhodneSituacije && ((Prt_Nivo)DetailReport.GetCurrentRow()).lstPodnivoji.Count > 0)
            {
                DetailReport3.DataSource = ((Prt_Nivo)DetailReport.GetCurrentRow()).lstPodnivoji;
                Detail4.Visible = true;
                GroupHeader3.Visible = true;
            }
            else
            {
                DetailReport3.DataSource = null;
                Detail4.Visible = false;
                GroupHeader3.Visible = false;
            }
        }

        /// <summary>
        /// Prints one sub-level row: Opom as plain text and the four quantities with N2.
        /// </summary>
        private void Detail4_BeforePrint(object sender, PrintEventArgs e)
        {
            xrOpom.Text = string.Format("{0}", DetailReport3.GetCurrentColumnValue("Opom"));
            xrDKolIzv.Text = String.Format("{0:N2}", DetailReport3.GetCurrentColumnValue("KolIzv"));
            xrDKolIzvMes.Text = String.Format("{0:N2}", DetailReport3.GetCurrentColumnValue("KolIzvMes"));
            xrDKolObr.Text = String.Format("{0:N2}", DetailReport3.GetCurrentColumnValue("KolObr"));
            xrDKolObrMes.Text = String.Format("{0:N2}", DetailReport3.GetCurrentColumnValue("KolObrMes"));
        }

        private void GroupFooter1_BeforePrint(object sender, PrintEventArgs e)
        {
            // The totals add only rows whose globina is 1, using the column that cenaSPop selects.
            // For example, depth-1 values of 100 and 50 plus a depth-2 value of 30 give 150.
            var exSum = new ExpressionBinding("BeforePrint", "Text", "Sum(Iif([globina]==1,[" + (cenaSPop ? "VredObr" : "VredObrBrezPop") + "],0 ))");
            var exSumMes = new ExpressionBinding("BeforePrint", "Text", "Sum(Iif([globina]==1,[" + (cenaSPop ? "VredObrMes" : "VredObrBrezPopMes") + "],0 ))");
            xrSitKumSum.ExpressionBindings.Add(exSum);
            xrSitMesecnoSum.ExpressionBindings.Add(exSumMes);
        }

        /// <summary>
        /// Builds a measurement table for each item row from its PRT_Nivo_Txt_json, one table row
        /// per entry.
        /// </summary>
        private void Detail5_BeforePrint(object sender, PrintEventArgs e)
        {
            // The table is cleared first, so each item starts empty even when the band is
            // cancelled below.
            xrTablePRTNivo_Kol.Rows.Clear();

            if (PrikaziVrednostPredizmere == false)
            {
                e.Cancel = true;
                return;
            }

            // Level rows never get a measurement table. A null IDS_NivoTip converts to 0 and
            // counts as an item.
            if (Convert.ToInt32(DetailReport.GetCurrentColumnValue("IDS_NivoTip")) == 1)
            {
                e.Cancel = true;
                return;
            }

            // A null column value yields null through ?. and cancels the band like an empty
            // string.
            var json = DetailReport.GetCurrentColumnValue("PRT_Nivo_Txt_json")?.ToString();
            if (string.IsNullOrEmpty(json))
            {
                e.Cancel = true;
                return;
            }

            var values = JsonConvert.DeserializeObject<List<PRT_NivoKol>>(json);
            if (values.Count==0)
            {
                e.Cancel = true;
                return;
            }
    

            foreach (var item in values)
            {
                var xRTableRow = new XRTableRow();

                // The cell widths add up to 47+57+436+328+208 = 1076, which matches the table
                // width set below.
                var cellZap = new XRTableCell() {Text = item.Zap.ToString(), WidthF = 47};
                var cellOznaka = new XRTableCell() {Text = item.Sif.ToString(), WidthF = 57};
                var cellOpis = new XRTableCell() {Text = item.Opom, WidthF = 436};
                var cellFormula = new XRTableCell() {Text = item.Calc_Formula, WidthF = 328};

                var vrednost = item.Calc_Result.ToString();

                string rezultat = "";
                // If the string form of Calc_Result parses as a double, it is formatted with
                // StDecKol decimals; for example, 12.5 with StDecKol 3 gives "12.500". Text that
                // does not parse prints zero with the same number of decimals.
                if (double.TryParse(vrednost, out double kol))
                {
                    rezultat = kol.ToString($"N{item.StDecKol}",
                        new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.Name));
                }
                else
                {
                    rezultat = (0).ToString($"N{item.StDecKol}",
                        new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.Name));
                }

 
                var cellRezultat = new XRTableCell() {Text = rezultat,WidthF = 208,TextAlignment = TextAlignment.TopRight};

                xRTableRow.Cells.AddRange(new[] {cellZap, cellOznaka, cellOpis, cellFormula, cellRezultat});

                xrTablePRTNivo_Kol.WidthF = 1076;
                xrTablePRTNivo_Kol.Rows.Add(xRTableRow);
            }
        }
    }
}
