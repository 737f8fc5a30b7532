/*
 * Imports an Excel workbook that the user picks into an existing document's tree of levels and
 * items, in a read pass and then a write pass. The read pass sorts each worksheet it reads by the
 * title in cell K1 (OSNOVNA header sheets, POPIS item sheets, SITUACIJA progress sheets). It turns
 * data rows into Prt_Nivo nodes and turns problems into UvozNapakeXLS records. Any critical record
 * opens the error window and stops the import; otherwise the import dialog lets the user check
 * nodes. After OK, the method snapshots the document's stored rows into UpdateDB objects and
 * writes header fields, notes, prices or progress quantities for the checked nodes inside one
 * transaction. Any exception rolls back, is logged and shown, and makes the method return false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using GemBox.Spreadsheet;
using NLog;
using SQLite;
using EltaNix.DialogViews;
using EltaNix.Views;

namespace EltaNix
{
    /// <summary>
    /// Static holder for the import routine and the two row types it fills; apart from the logger
    /// it holds no state, so each call works only on its own locals.
    /// </summary>
    public static class ImportXLS
    {
        /// <summary>
        /// Class logger; only the outer catch writes to it, recording the exception under the
        /// method's name.
        /// </summary>
        private static readonly Logger nlog = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Returns true only when the user picks a file, the workbook yields no critical error, OK
        /// is pressed in the import dialog and the transaction commits. Cancelling either dialog, a
        /// wrong phase, a critical error or any thrown exception gives false. Dokument is compared
        /// upper-cased in most places ("SITUACIJA", "POPIS", "PONUDBA"), but the POPIS row parser
        /// checks the exact text "Popis". PrikazChkMesKol is handed to the dialog as the visibility
        /// of the monthly-quantity checkbox.
        /// </summary>
        public static bool UvozDokumentaXLS(int _idPro,Prt_Dok PrtDok, IMessageBoxService MessageBoxService, ISplashScreenService SplashScreenService,
            IOpenFileDialogService OpenFileDialogService, string Dokument, BaseViewModel viewModelParent,bool PrikazChkMesKol = false)
        {
            // Result flag; it starts true and each path that ends without writing clears it.
            bool vrnitev = true;

            // Nodes shown in the import dialog: one root with id -100 per OSNOVNA sheet, one level
            // with a negative proxy id per POPIS or SITUACIJA sheet, and one node per kept data
            // row, linked to its parent through IDNivoPrej.
            ObservableCollection<Prt_Nivo> PrtNivo = new ObservableCollection<Prt_Nivo>();
            // Every problem found while reading. Records with KriticnaNapaka block the import; the
            // others are passed on to the import dialog.
            ObservableCollection<UvozNapakeXLS> UvozNapake = new ObservableCollection<UvozNapakeXLS>();

            // Write connection (System.Data.SQLite). It stays closed through the read pass and is
            // opened only after the user confirms; the snapshot query, the transaction and every
            // UPDATE run on it.
            System.Data.SQLite.SQLiteConnection db = mFunctions.SQLConnectionSystem();
            // Declared outside the try so that the catch can roll back. It stays null until the
            // write pass, so errors raised while reading skip the rollback.
            System.Data.SQLite.SQLiteTransaction transaction = null;
            System.Data.SQLite.SQLiteCommand cmd = null;
            // Lookup connection through the sqlite-net style Table<T> API, used for currency codes
            // and for the parent document of a SITUACIJA sheet.
            SQLite.SQLiteConnection db1 = mFunctions.SQLConnection();

            try
            {
                // A Situacija import is refused up front unless the document is in phase 620 or
                // 630; the message is shown through MessageBox directly and the method returns
                // false before any file is chosen.
                if(Dokument.ToUpper().Equals("SITUACIJA"))
                {
                    if(PrtDok.IDS_Faza != 620 && PrtDok.IDS_Faza != 630)
                    {
                        MessageBox.Show(EltaNix.Properties.Resources.ImportXLSErrorSituacijaNapacenStatus.ToString());
                        return false;
                    }
                }

                OpenFileDialogService.Title = EltaNix.Properties.Resources.ImportXLSServiceTitle;
                var dialogResult = OpenFileDialogService.ShowDialog();
                // A cancelled file dialog skips everything and leaves the result false.
                if (dialogResult)
                {
                    SplashScreenService.ShowSplashScreen();
                    SplashScreenService.SetSplashScreenState(EltaNix.Properties.Resources.SplashScreenImporting);

                    // The whole workbook is loaded at once; a load failure lands in the outer
                    // catch and shows its message.
                    var ef = ExcelFile.Load(OpenFileDialogService.GetFullFileName());

                    // Level id for the next POPIS or SITUACIJA sheet: the first such sheet gets
                    // -50, the second -49, and so on. These ids stay below zero for up to fifty
                    // sheets and never meet the -100 root.
                    int proxy = -50;
                    int Zap = 1;

                    // Remembers the OSNOVNA sheet so that the header update after OK can read its
                    // cells; when several sheets carry that title, the last one read wins.
                    ExcelWorksheet wsO = null;
                    // These four hold a currency code and three ready SQL fragments for the
                    // PRT_Dok header update. Each stays empty when its cell is missing or
                    // rejected, and an empty value leaves its column out of the UPDATE.
                    string valuta = "";
                    string DatumPonudbe = "";
                    string PopustP = "";
                    string ddv = "";
                

                    // The Select maps every sheet to whether its name is exactly PRO, and
                    // FirstOrDefault takes the first of those answers. The flag is therefore true
                    // only when the workbook's first sheet is named PRO, and false for an empty
                    // workbook.
                    bool chkParentSheets = ef.Worksheets.Select(f => f.Name == "PRO").FirstOrDefault();

                    foreach (var ws in ef.Worksheets)
                    {
                        // With the flag set, every sheet whose upper-cased name is not PRO is
                        // skipped, so only that sheet is read.
                        if (chkParentSheets)
                        {
                            if (ws.Name.ToUpper() != "PRO")
                            {
                                continue;
                            }
                        }
                       // The sheet kind is the upper-cased text of K1 (row 0, column 10,
                       // zero-based, as GemBox indexes cells). An empty K1 yields a placeholder
                       // that matches none of the three titles, so the sheet is ignored.
                       string naslov = ws.Cells[0, 10].Value == null ? "aa" : ws.Cells[0, 10].Value.ToString().ToUpper();

                        // OSNOVNA sheet: it supplies the root node of the tree and the document
                        // header values; all of its validation records are filed under the OSNOVNA
                        // page label.
                        if (naslov == "OSNOVNA")
                        {
                            wsO = ws;
                            // Root node with id and order -100, so it sorts ahead of all sheet
                            // levels and rows. Its description is D16, or the sheet name when D16
                            // is empty. After OK, this id selects the header update instead of a
                            // row update.
                            PrtNivo.Add(new Prt_Nivo() {
                                WBSOpis = ws.Name,
                                KrOpis = ws.Cells[15, 3].Value == null ? ws.Name : ws.Cells[15, 3].Value.ToString(),
                                Zap = -100,
                                ZapDok = -100,
                                ImagePath = "/EltaNix;component/Image/10_B_P_nivoji.png",
                                IDS_NivoTip = (int)DataAccess.NivoTip.Nivo,
                                IDNivo = -100
                            });

                            // Loads the whole currency code table each time an OSNOVNA sheet is
                            // met and matches in memory.
                            var svt = db1.Table<PRT_S_Val_TXT>().ToList();

                            // Currency code from E29. An unknown code is critical and blocks the
                            // import. An empty cell is only informational and leaves the currency
                            // column untouched.
                            if (ws.Cells[28, 4].Value != null)
                            {
                                var PRT_S_Val_TXT = svt.Where(t => t.IDS_Val_SourceID == ws.Cells[28, 4].Value.ToString()).FirstOrDefault();
                                if (PRT_S_Val_TXT == null)
                                {
                                    UvozNapake.Add(new UvozNapakeXLS
                                    {
                                        Vrednost = ws.Cells[28, 4].Value.ToString(),
                                        Napaka = EltaNix.Properties.Resources.ImportXLSErrorNepravilnaValuta.ToString(),
                                        WBS = EltaNix.Properties.Resources.ImportXLSErrorOsnovnaStran.ToString(),
                                        Ikona = "ExclamationTriangle",
                                        KriticnaNapaka = true,
                                        WorkSheet = ws.Name,
                                        Barva = "red"
                                    });
                                    // An unknown code is cleared, so even a non-blocking path
                                    // could not write it.
                                    valuta = string.Empty;
                                }
                                else
                                {
                                    valuta = PRT_S_Val_TXT.IDS_Val_SourceID;
                                }
                            }
                            else
                            {
                                valuta = string.Empty;
                                UvozNapake.Add(new UvozNapakeXLS
                                {
                                    Vrednost = string.Empty,
                                    Napaka = EltaNix.Properties.Resources.ImportXLSErrorOsnovnaStranValutaNiVpisana.ToString(),
                                    WBS = EltaNix.Properties.Resources.ImportXLSErrorOsnovnaStran.ToString(),
                                    Ikona = "info",
                                    KriticnaNapaka = false,
                                    WorkSheet = ws.Name,
                                    Barva = "blue"
                                });
                            }

                            // Offer date from D17, read as text.
                            string PrtPon_YDatum = ws.Cells[16, 3].Value == null ? string.Empty : ws.Cells[16, 3].Value.ToString();

                            if (string.IsNullOrEmpty(PrtPon_YDatum))
                            {
                                DatumPonudbe = "";
                            }
                            else
                            {
                                // Only the exact pattern d.M.yyyy under the invariant culture is
                                // accepted: one- or two-digit day and month with a four-digit
                                // year. Anything else is an informational record, and the date
                                // column is left out of the update.
                                if (DateTime.TryParseExact(PrtPon_YDatum, "d.M.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result))
                                {
                                    // Rebuilds the date as day.month.year followed by midnight and
                                    // quotes it into a SQL assignment with a trailing comma, ready
                                    // to drop into the header UPDATE's placeholder list.
                                    DatumPonudbe = string.Format("VelPon = '{0}.{1}.{2} 0:00:00',", result.Day, result.Month, result.Year );
                                }
                                else
                                {
                                    DatumPonudbe = "";
                                    UvozNapake.Add(new UvozNapakeXLS
                                    {
                                        Vrednost = PrtPon_YDatum,
                                        Napaka = EltaNix.Properties.Resources.ImportXLSErrorOsnovnaStranNapacenDatum.ToString(),
                                        WBS = EltaNix.Properties.Resources.ImportXLSErrorOsnovnaStran.ToString(),
                                        Ikona = "info",
                                        KriticnaNapaka = false,
                                        WorkSheet = ws.Name,
                                        Barva = "blue"
                                    });
                                }
                            }

                            // Discount from C24, read as a fraction: 0.15 stands for 15.
                            if (ws.Cells[23, 2].Value != null)
                            {
                                // Two spellings of the same text. The comma version is parsed with
                                // the current culture for the range checks. The dot version goes
                                // into the SQL literal, where the decimal separator must be a dot.
                                // The range checks therefore depend on the machine's culture.
                                string PopProc = ws.Cells[23, 2].Value.ToString().Replace('.', ',').ToString();
                                string PopProcForQuery = ws.Cells[23, 2].Value.ToString().Replace(',', '.').ToString();
                                if (Decimal.TryParse(PopProc, out decimal p))
                                {
                                    bool izpadlo = false;
                                    // Converts the fraction to a percentage before the checks:
                                    // 0,15 becomes 15, and 1,2 becomes 120, which fails the upper
                                    // bound.
                                    p *= 100;

                                    // Below zero and above 100 are each critical. Both checks run,
                                    // and izpadlo keeps the fragment empty when either one fires.
                                    if (p < 0)
                                    {
                                        
                                        UvozNapake.Add(new UvozNapakeXLS
                                        {
                                            Vrednost = p.ToString(),
                                            Napaka = EltaNix.Properties.Resources.ImportXLSErrorOsnovnaStranNepravilnoVpisanPopustNegativen.ToString(),
                                            WBS = EltaNix.Properties.Resources.ImportXLSErrorOsnovnaStran.ToString(),
                                            Ikona = "ExclamationTriangle",
                                            KriticnaNapaka = true,
                                            WorkSheet = ws.Name,
                                            Barva = "red"
                                        });

                                        izpadlo = true;
                                   
                                    }

                                    if(p > 100)
                                    {
                                        UvozNapake.Add(new UvozNapakeXLS
                                        {
                                            Vrednost = p.ToString(),
                                            Napaka = EltaNix.Properties.Resources.ImportXLSErrorOsnovnaStranNepravilnoVpisanPopustVecjiOd100.ToString(),
                                            WBS = EltaNix.Properties.Resources.ImportXLSErrorOsnovnaStran.ToString(),
                                            Ikona = "ExclamationTriangle",
                                            KriticnaNapaka = true,
                                            WorkSheet = ws.Name,
                                            Barva = "red"
                                        });

                                        izpadlo = true;
                                    }

                                    if (!izpadlo)
                                    {
                                        // The multiplication by 100 is left to SQL: a cell of 0.15
                                        // produces "PopProc = 0.15*100, PopProcLas = 0.15*100,",
                                        // so both columns receive 15.
                                        PopustP = string.Format("PopProc = {0}*100, PopProcLas = {0}*100,", PopProcForQuery);
                                    }

                                }
                                else
                                {
                                    // Text that does not parse as a number is critical too.
                                    UvozNapake.Add(new UvozNapakeXLS
                                    {
                                        Vrednost = PopProc,
                                        Napaka = EltaNix.Properties.Resources.ImportXLSErrorOsnovnaStranNepravilnoVpisanPopust.ToString(),
                                        WBS = EltaNix.Properties.Resources.ImportXLSErrorOsnovnaStran.ToString(),
                                        Ikona = "ExclamationTriangle",
                                        KriticnaNapaka = true,
                                        WorkSheet = ws.Name,
                                        Barva = "red"
                                    });
                                }
                            }

                            // Rate from C26, handled like the discount but with only a lower bound
                            // and with every record informational, so a bad value just leaves
                            // DdvProc and DdvProcLas unchanged.
                            if (ws.Cells[25, 2].Value != null)
                            {
                                string DDV = ws.Cells[25, 2].Value.ToString().Replace('.', ',');
                                string DDVForQuery = ws.Cells[25, 2].Value.ToString().Replace(',', '.');


                                if (Decimal.TryParse(DDV, out decimal d))
                                {
                                    bool izpadlo = false;
                                    d *= 100;

                                    if (d < 0)
                                    {

                                        UvozNapake.Add(new UvozNapakeXLS
                                        {
                                            Vrednost = d.ToString(),
                                            Napaka = EltaNix.Properties.Resources.ImportXLSErrorOsnovnaStranNepravilnoVpisanProcDDVNegativen.ToString(),
                                            WBS = EltaNix.Properties.Resources.ImportXLSErrorOsnovnaStran.ToString(),
                                            Ikona = "info",
                                            KriticnaNapaka = false,
                                            WorkSheet = ws.Name,
                                            Barva = "blue"
                                        });

                                        izpadlo = true;
                                    }

                                    if (!izpadlo)
                                    {
                                        // Same pattern as the discount: a cell of 0.22 yields
                                        // "DdvProc = 0.22*100, DdvProcLas = 0.22*100,".
                                        ddv = string.Format("DdvProc = {0}*100, DdvProcLas = {0}*100,",DDVForQuery);
                                    }


                                }
                                else
                                {
                                    UvozNapake.Add(new UvozNapakeXLS
                                    {
                                        Vrednost = DDV,
                                        Napaka = EltaNix.Properties.Resources.ImportXLSErrorOsnovnaStranNepravilnoVpisanProcDdv.ToString(),
                                        WBS = EltaNix.Properties.Resources.ImportXLSErrorOsnovnaStran.ToString(),
                                        Ikona = "info",
                                        KriticnaNapaka = false,
                                        WorkSheet = ws.Name,
                                        Barva = "blue"
                                    });
                                }
                            }

                        }

                        // POPIS sheet: one level node for the sheet, plus one node per data row
                        // carrying quantity, price and value.
                        if (naslov == "POPIS")
                        {


                            // Walks every allocated cell and prints each formula to the console;
                            // this loop changes nothing in the import.
                            foreach (var row in ws.Rows)
                            {
                                foreach (var cell in row.AllocatedCells)
                                {
                                    if (!String.IsNullOrEmpty(cell.Formula))
                                    {
                                        Console.WriteLine("Formula in " + cell.Name + ": " + cell.Formula);
                                    }
                                }
                            }

                            // Recalculates the formulas so that the table built below carries
                            // computed values.
                            ws.Calculate();


                            // C6 must hold the target document's IDDok. An empty or different
                            // value throws, which aborts the whole import through the outer catch
                            // before any node of this sheet is added.
                            string chkid = ws.Cells[5, 2].Value == null ? string.Empty : ws.Cells[5, 2].Value.ToString().ToUpper();

                            if (!string.IsNullOrEmpty(chkid))
                            {
                                if (chkid != PrtDok.IDDok.ToString())
                                {
                                    throw new Exception(EltaNix.Properties.Resources.ImportXLSErrorNepravilenDokument.ToString());
                                }
                            }
                            else
                            {
                                throw new Exception(EltaNix.Properties.Resources.ImportXLSErrorNepravilenDokument.ToString());
                            }

                            // Sheet level node; its id and both order fields use the current
                            // proxy, so sheets keep their workbook order.
                            PrtNivo.Add(new Prt_Nivo {
                                WBSOpis = ws.Name,
                                KrOpis = ws.Name,
                                Zap = proxy,
                                ZapDok = proxy,
                                ImagePath = "/EltaNix;component/Image/10_B_P_nivoji.png",
                                IDS_NivoTip = (int)DataAccess.NivoTip.Nivo,
                                IDNivo = proxy
                            });

                            // Row 11 (index 10) is the header row and data starts below it.
                            // Columns are addressed by position from here on: 0 and 2 form the WBS
                            // text, 1 the short text, 3 the unit, 4 the quantity, 7 the price, 8
                            // the row id, 9 the parent id, 10 the node type, 12 the value, 14 the
                            // note and 16 the post type. The header must also name a column
                            // IDNivo, because the parent check filters on that name.
                            DataTable worksheetTable = ws.CreateDataTable(new CreateDataTableOptions
                            {
                                ColumnHeaders = true,
                                StartRow = 10,
                                NumberOfColumns = 17,
                                NumberOfRows = ws.Rows.Count,
                                Resolution = ColumnTypeResolution.AutoPreferStringCurrentCulture
                            });

                            // Gives each kept row its order within the sheet, starting at 1.
                            int autoincr = 1;
                            int readerrow = 10;
                            foreach (DataRow r in worksheetTable.Rows)
                            {
                                readerrow++;
                                // Rows with an empty id column are skipped, which drops blank and
                                // trailing rows. A non-numeric id throws and ends the import.
                                if (!string.IsNullOrEmpty(r[8].ToString()))
                                {
                                    int idnivo = Convert.ToInt32(r[8].ToString());
                                    Prt_Nivo n = new Prt_Nivo();
                                    // Parent resolution. A negative id hangs the row under the
                                    // sheet level. Otherwise the parent id from column 9 is kept
                                    // only if some row in the same table carries that id. For
                                    // example, a row with id 12 and parent 5 stays under 5 when
                                    // row 5 exists, and moves under the sheet level (-50 for the
                                    // first sheet) when it does not.
                                    if (idnivo < 0)
                                    {
                                        n.IDNivoPrej = proxy;
                                    }
                                    else
                                    {
                                        if (worksheetTable.Select(string.Format("IDNivo = {0}", (int)long.Parse(r[9].ToString() ))).Count() > 0)
                                        {
                                            n.IDNivoPrej = (int)long.Parse(r[9].ToString());
                                        }
                                        else
                                        {
                                            n.IDNivoPrej = proxy;
                                        }
                                    }
                                    // _id takes the same spreadsheet id; the write pass later
                                    // matches nodes to stored rows by IDNivo, not by a database
                                    // key.
                                    n.IDNivo = (int)long.Parse(r[8].ToString());
                                    // The WBS text joins columns 0 and 2 with " - "; it also
                                    // labels this row's entries in the error list.
                                    n.WBSOpis = string.Format("{0} - {1}", r[0].ToString(), r[2].ToString());
                                    n.KrOpis = string.IsNullOrEmpty(r[1].ToString()) ? "" : r[1].ToString();
                                    n.IDS_MerEnot_SourceID = r[3].ToString();
                                    n._id = (int)long.Parse(r[8].ToString());
                                    n.Zap = autoincr;
                                    n.ZapDok = autoincr;
                                    n.IDS_NivoTip = Convert.ToInt32(r[10].ToString());
                                    n.Opom = string.IsNullOrEmpty(r[14].ToString()) ? string.Empty : r[14].ToString();
                                    // An empty post type stays null; a non-numeric one throws
                                    // outside any local catch and ends the import.
                                    n.IDS_NivoPostTip = string.IsNullOrEmpty(r[16].ToString()) ? (int?)null : int.Parse(r[16].ToString());

                                    // A value that fails to parse blocks nothing: the raw text
                                    // goes to VredXLS and the node is flagged, with no error
                                    // record added.
                                    try
                                    {
                                        n.Vred = string.IsNullOrEmpty(r[12].ToString()) ? (decimal?)null : decimal.Parse(r[12].ToString());
                                        n.VredXLSNapaka = false;

                                        // This comparison is case-sensitive, unlike the other
                                        // Dokument checks, so only the exact text "Popis" puts the
                                        // value into VredPpd; any other spelling fills
                                        // VredBrezPop.
                                        if (Dokument == "Popis")
                                        {
                                            n.VredPpd = string.IsNullOrEmpty(r[12].ToString()) ? (decimal?)null : decimal.Parse(r[12].ToString());
                                        }
                                        else
                                        {
                                            n.VredBrezPop = string.IsNullOrEmpty(r[12].ToString()) ? (decimal?)null : decimal.Parse(r[12].ToString());
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        n.VredXLS = r[12].ToString();
                                        n.VredXLSNapaka = true ;
                                    }

                                    // Node type 2 marks an item with quantity and price; every
                                    // other type is treated as a grouping level and only gets the
                                    // level icon.
                                    if (r[10].ToString() == "2")
                                    {
                                        n.ImagePath = "/EltaNix;component/Image/11_N_B_postavka.png";

                                        // An empty quantity becomes zero, while non-numeric text
                                        // is not caught here and so aborts the import.
                                        if (!string.IsNullOrEmpty(r[4].ToString()))
                                        {
                                            n.Kol = decimal.Parse(r[4].ToString());
                                        }
                                        else
                                        {
                                            n.Kol = 0;
                                        }



                                        try
                                        {
                                            bool pogojPrenosaCeneNiOk = false;
                                            // An empty price cell is read as 0, never as null, so
                                            // the null half of the test below never matches.
                                            // CenaPonBrezPop always gets the price, and the second
                                            // field depends on Dokument.
                                            n.CenaPonBrezPop = string.IsNullOrEmpty(r[7].ToString()) ? (decimal?)0 : decimal.Parse(r[7].ToString());
                                            if(Dokument == "Popis")
                                            {
                                                n.CenaPpd = string.IsNullOrEmpty(r[7].ToString()) ? (decimal?)0 : decimal.Parse(r[7].ToString());
                                            }
                                            else
                                            {
                                                n.CenaPon = string.IsNullOrEmpty(r[7].ToString()) ? (decimal?)0 : decimal.Parse(r[7].ToString());
                                            }

                                            // A zero price with a non-zero quantity, for example
                                            // quantity 4 and an empty price cell, adds an
                                            // informational note; the price stays 0.
                                            if(((n.CenaPonBrezPop == null) && (n.Kol != 0)) || ((n.CenaPonBrezPop == 0) && (n.Kol != 0)))
                                            {
                                                UvozNapake.Add(new UvozNapakeXLS
                                                {
                                                    Vrednost = r[7].ToString(),
                                                    Napaka = EltaNix.Properties.Resources.ImportXLSErrorPopisNiCene.ToString(),
                                                    WBS = n.WBSOpis,
                                                    Ikona = "info",
                                                    KriticnaNapaka = false,
                                                    WorkSheet = ws.Name,
                                                    Barva = "blue"
                                                });
                                                pogojPrenosaCeneNiOk = true;
                                            }

                                            // A negative price only adds an informational note.
                                            if (n.CenaPonBrezPop < 0)
                                            {
                                                UvozNapake.Add(new UvozNapakeXLS
                                                {
                                                    Vrednost = r[7].ToString(),
                                                    Napaka = EltaNix.Properties.Resources.ImportXLSErrorPopisNegativnaCena.ToString(),
                                                    WBS = n.WBSOpis,
                                                    Ikona = "info",
                                                    KriticnaNapaka = false,
                                                    WorkSheet = ws.Name,
                                                    Barva = "blue"
                                                });
                                                pogojPrenosaCeneNiOk = true;
                                            }

                                            // Both conditions that set the flag leave the price at
                                            // zero or below. The else path therefore also ends
                                            // with CenaXLSNapaka false, while keeping the raw text
                                            // in CenaXLS. Only a parse failure in the catch sets
                                            // it true, which later keeps the price out of the
                                            // database.
                                            if (!pogojPrenosaCeneNiOk)
                                            {
                                                n.CenaXLSNapaka = false;
                                            }
                                            else
                                            {
                                                n.CenaXLS = r[7].ToString();
                                                if(n.CenaPonBrezPop <= 0)
                                                {
                                                    n.CenaXLSNapaka = false;
                                                }
                                                else
                                                {
                                                    n.CenaXLSNapaka = true;
                                                }
                                            }

                                        }
                                        catch(Exception e)
                                        {
                                            // Non-numeric price text is critical: it blocks the
                                            // import and marks the node.
                                            UvozNapake.Add(new UvozNapakeXLS
                                            {
                                                Vrednost = r[7].ToString(),
                                                Napaka = EltaNix.Properties.Resources.ImportXLSErrorPopisNepravilnaCena.ToString(),
                                                WBS = n.WBSOpis,
                                                Ikona = "ExclamationTriangle",
                                                KriticnaNapaka = true,
                                                WorkSheet = ws.Name,
                                                Barva = "red"
                                            });
                                            n.CenaXLS = r[7].ToString();
                                            n.CenaXLSNapaka = true;
                                        }
                                    }
                                    else
                                    {
                                        n.ImagePath = "/EltaNix;component/Image/10_B_P_nivoji.png";
                                        
                                    }
                                    // The counter advances only for kept rows, so skipped blank
                                    // rows leave no gaps in the order.
                                    autoincr++;
                                    PrtNivo.Add(n);
                                }
                            }
                            // Moves the proxy on after the sheet, so the next POPIS or SITUACIJA
                            // sheet gets the next id up.
                            proxy++;
                        }

                        // SITUACIJA sheet: the same tree building as POPIS, but with progress
                        // quantities instead of values and a different ownership check. These
                        // sheets are read whatever Dokument says; only the write pass depends on
                        // Dokument.
                        if(naslov == "SITUACIJA")
                        {
                            ws.Calculate();

                            // C6 must match, ignoring case, the OrgKlj of the parent document
                            // found through IDDok_parent. An empty cell, a missing parent or a
                            // different key all throw below.
                            string chkid = ws.Cells[5, 2].Value == null ? string.Empty : ws.Cells[5, 2].Value.ToString().ToUpper();
                            // A null phase becomes 0, which matches none of the branches below, so
                            // no progress quantities are read.
                            int FazaVira = PrtDok.IDS_Faza == null ? 0 : (int)PrtDok.IDS_Faza;

                            bool isOk = true;
                            if (!string.IsNullOrEmpty(chkid))
                            {
                                var prtdokf = db1.Table<Prt_Dok>().Where(r => r._id == PrtDok.IDDok_parent).FirstOrDefault();                              
                                if(prtdokf == null)
                                {
                                    isOk = false;
                                }
                                else
                                {
                                    if (!prtdokf.OrgKlj.ToUpper().Equals(chkid.ToUpper()))
                                    {
                                        isOk = false;
                                    }
                                }
                            }
                            else
                            {
                                isOk = false;
                            }

                            if (!isOk)
                            {
                                throw new Exception(EltaNix.Properties.Resources.ImportXLSErrorNepravilenDokument.ToString());
                            }

                            PrtNivo.Add(new Prt_Nivo
                            {
                                WBSOpis = ws.Name,
                                KrOpis = ws.Name,
                                Zap = proxy,
                                ZapDok = proxy,
                                ImagePath = "/EltaNix;component/Image/10_B_P_nivoji.png",
                                IDS_NivoTip = (int)DataAccess.NivoTip.Nivo,
                                IDNivo = proxy
                            });

                            // Eighteen columns with shifted positions: 4 quantity, 5 monthly
                            // amount, 6 cumulative amount, 9 price, 10 row id, 11 parent id, 12
                            // node type and 17 note; 0 to 3 keep their POPIS meaning.
                            DataTable worksheetTable = ws.CreateDataTable(new CreateDataTableOptions
                            {
                                ColumnHeaders = true,
                                StartRow = 10,
                                NumberOfColumns = 18,
                                NumberOfRows = ws.Rows.Count,
                                Resolution = ColumnTypeResolution.AutoPreferStringCurrentCulture
                            });

                            int autoincr = 1;
                            int readerrow = 10;
                            foreach (DataRow r in worksheetTable.Rows)
                            {
                                readerrow++;
                                // Same skip rule as POPIS, on the id in column 10.
                                if (!string.IsNullOrEmpty(r[10].ToString()))
                                {
                                    int idnivo = Convert.ToInt32(r[10].ToString());
                                    Prt_Nivo n = new Prt_Nivo();
                                    // Parent resolution identical to POPIS, on columns 10 and 11.
                                    if (idnivo < 0)
                                    {
                                        n.IDNivoPrej = proxy;
                                    }
                                    else
                                    {
                                        if (worksheetTable.Select(string.Format("IDNivo = {0}", (int)long.Parse(r[11].ToString()))).Count() > 0)
                                        {
                                            n.IDNivoPrej = (int)long.Parse(r[11].ToString());
                                        }
                                        else
                                        {
                                            n.IDNivoPrej = proxy;
                                        }
                                    }
                                    n.IDNivo = (int)long.Parse(r[10].ToString());
                                    n.WBSOpis = string.Format("{0} - {1}", r[0].ToString(), r[2].ToString());
                                    n.KrOpis = string.IsNullOrEmpty(r[1].ToString()) ? "" : r[1].ToString();
                                    n.IDS_MerEnot_SourceID = r[3].ToString();
                                    n._id = (int)long.Parse(r[10].ToString());
                                    n.Zap = autoincr;
                                    n.ZapDok = autoincr;
                                    n.IDS_NivoTip = Convert.ToInt32(r[12].ToString());
                                    n.Opom = string.IsNullOrEmpty(r[17].ToString()) ? string.Empty : r[17].ToString();

                                    try
                                    {
                                        n.VredXLSNapaka = false;

                                        // The phase decides which pair of fields receives the
                                        // sheet's quantities: 620 fills KolIzv and KolIzvMes,
                                        // while 630 or 640 fills KolObr and KolObrMes. In each
                                        // case the cumulative value comes from column 6 and the
                                        // monthly value from column 5.
                                        if (FazaVira.Equals(620))
                                        {
                                            n.KolIzv = string.IsNullOrEmpty(r[6].ToString()) ? (decimal?)null : decimal.Parse(r[6].ToString());
                                            n.KolIzvMes = string.IsNullOrEmpty(r[5].ToString()) ? (decimal?)null : decimal.Parse(r[5].ToString());
                                        }
                                        if (FazaVira.Equals(630) || FazaVira.Equals(640))
                                        {
                                            n.KolObr = string.IsNullOrEmpty(r[6].ToString()) ? (decimal?)null : decimal.Parse(r[6].ToString());
                                            n.KolObrMes = string.IsNullOrEmpty(r[5].ToString()) ? (decimal?)null : decimal.Parse(r[5].ToString());
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // A parse failure in either column keeps both raw texts,
                                        // comma-separated, and flags the node; no error record is
                                        // added.
                                        n.VredXLS = string.Format("{0}, {1}", r[5].ToString(), r[6].ToString());
                                        n.VredXLSNapaka = true;
                                    }

                                    // Items get a quantity and a price as in POPIS, but without
                                    // the missing-price note; only a negative or unreadable price
                                    // is reported.
                                    if (r[12].ToString() == "2")
                                    {
                                        n.ImagePath = "/EltaNix;component/Image/11_N_B_postavka.png";
                                        if (!string.IsNullOrEmpty(r[4].ToString()))
                                        {
                                            n.Kol = decimal.Parse(r[4].ToString());
                                        }
                                        else
                                        {
                                            n.Kol = 0;
                                        }

                                        try
                                        {
                                            bool pogojPrenosaCeneNiOk = false;
                                            // An empty price cell counts as 0, so the flagged case
                                            // below can only come from a negative price.
                                            n.CenaPonBrezPop = string.IsNullOrEmpty(r[9].ToString()) ? (decimal?)0 : decimal.Parse(r[9].ToString());

                                            if (n.CenaPonBrezPop < 0)
                                            {
                                                UvozNapake.Add(new UvozNapakeXLS
                                                {
                                                    Vrednost = r[9].ToString(),
                                                    Napaka = EltaNix.Properties.Resources.ImportXLSErrorPopisNegativnaCena.ToString(),
                                                    WBS = n.WBSOpis,
                                                    Ikona = "info",
                                                    KriticnaNapaka = false,
                                                    WorkSheet = ws.Name,
                                                    Barva = "blue"
                                                });
                                                pogojPrenosaCeneNiOk = true;
                                            }

                                            // As in POPIS, the flagged case always has a price
                                            // below zero, so CenaXLSNapaka ends false there; only
                                            // the catch sets it true.
                                            if (!pogojPrenosaCeneNiOk)
                                            {
                                                n.CenaXLSNapaka = false;
                                            }
                                            else
                                            {
                                                n.CenaXLS = r[9].ToString();
                                                if (n.CenaPonBrezPop <= 0)
                                                {
                                                    n.CenaXLSNapaka = false;
                                                }
                                                else
                                                {
                                                    n.CenaXLSNapaka = true;
                                                }
                                            }

                                        }
                                        catch (Exception e)
                                        {
                                            // An unreadable price is critical and blocks the
                                            // import.
                                            UvozNapake.Add(new UvozNapakeXLS
                                            {
                                                Vrednost = r[9].ToString(),
                                                Napaka = EltaNix.Properties.Resources.ImportXLSErrorPopisNepravilnaCena.ToString(),
                                                WBS = n.WBSOpis,
                                                Ikona = "ExclamationTriangle",
                                                KriticnaNapaka = true,
                                                WorkSheet = ws.Name,
                                                Barva = "red"
                                            });
                                            n.CenaXLS = r[9].ToString();
                                            n.CenaXLSNapaka = true;
                                        }
                                    }
                                    else
                                    {
                                        n.ImagePath = "/EltaNix;component/Image/10_B_P_nivoji.png";
                                    }
                                    autoincr++;
                                    PrtNivo.Add(n);
                                }
                            }
                            // Moves the proxy on for the next sheet level.
                            proxy++;
                        }
                    }

                    // Hides the splash before any dialog appears.
                    if(SplashScreenService.IsSplashScreenActive)
                    {
                        SplashScreenService.HideSplashScreen();
                    }

                    // Any critical record stops here. The error window shows the full list of
                    // critical and informational records modally, and the method returns false
                    // without opening the write connection.
                    if (UvozNapake.Where(s => s.KriticnaNapaka == true).Count() > 0)
                    {
                        // The error window gets the caller's view model as its parent through
                        // ISupportParentViewModel, as the import dialog does below.
                        var NapakeViewModel = ViewModelSource.Create(() => new PRT_NivoUvozXLSNapakeWindowViewModel());

                        ((ISupportParentViewModel)NapakeViewModel).ParentViewModel = viewModelParent;
                        NapakeViewModel.UvozNapake = UvozNapake;

                        PRT_NivoUvozXLSNapakeWindow napakeDialog = new PRT_NivoUvozXLSNapakeWindow();

                        napakeDialog.DataContext = NapakeViewModel;
                        napakeDialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                        napakeDialog.WindowState = WindowState.Normal;
                        napakeDialog.ShowDialog();

                        return false;
                    }

                    // The import dialog receives the full node tree and the remaining
                    // informational records; the user's checkmarks on these same Prt_Nivo objects
                    // decide what is written.
                    var PRT_DokImport = ViewModelSource.Create(() => new PRT_DokImportViewModel());
                    ((ISupportParentViewModel)PRT_DokImport).ParentViewModel = viewModelParent;
                    PRT_DokImport.PrtNivo = PrtNivo;
                    PRT_DokImport.UvozNapake = UvozNapake;

                    // For Situacija, the dialog hides the Popis part and shows the price-import
                    // checkbox, unchecked by default. It shows the column set for the document's
                    // phase: 620 gets its own set, and every other phase gets the 630 set.
                    if (Dokument.ToUpper().Equals("SITUACIJA"))
                    {
                        PRT_DokImport.isVisiblePopis = false;
                        PRT_DokImport.SituacijaCheckUvozCenVisible = true;
                        PRT_DokImport.SituacijaUvozCen = false;

                        PRT_DokImport.isVisibleSituacijaVnosMesecnihKolicin = PrikazChkMesKol;

                        if (PrtDok.IDS_Faza == 620)
                        {
                            PRT_DokImport.SituacijaKolonaFaza620 = true;
                            PRT_DokImport.SituacijaKolonaFaza630 = false;
                        }
                        else
                        {
                            PRT_DokImport.SituacijaKolonaFaza620 = false;
                            PRT_DokImport.SituacijaKolonaFaza630 = true;
                        }
                    }

                    EltaNix.DialogViews.PRT_DokImportView dialog = new EltaNix.DialogViews.PRT_DokImportView();

                    dialog.DataContext = PRT_DokImport;
                    dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    dialog.WindowState = WindowState.Normal;
                    dialog.ShowDialog();

                    // Only OK starts the write pass; any other close leaves the result false.
                    if (PRT_DokImport.PritisnilOK)
                    {
                        SplashScreenService.ShowSplashScreen();
                        SplashScreenService.SetSplashScreenState(EltaNix.Properties.Resources.SplashScreenImporting);

                        // A second lookup connection, used here for reading document attributes.
                        SQLite.SQLiteConnection db11 = mFunctions.SQLConnection();
                        var svt = db11.Table<PRT_S_Val_TXT>().ToList();

                        // Chooses which price column the snapshot reads: CenaPPD for POPIS,
                        // CenaPonBrezPop for everything else. It is aliased to CenaPonBrezPop so
                        // that the comparison below checks the same column that will be written.
                        string addFirstColumn = "CenaPonBrezPop";
                        if(Dokument.ToUpper() == "POPIS")
                        {
                            addFirstColumn = "CenaPPD";
                        }
                        if (Dokument.ToUpper() == "PONUDBA")
                        {
                            addFirstColumn = "CenaPonBrezPop";
                        }


                        // Lists the document's levels and items (types 1 and 2) with their note
                        // text in the document's language. The left join keeps rows that have no
                        // text row, giving an empty PrtNivoTxt_id and Opom.
                        string PrtNivoQuery = @"select n._id as PrtNivo_id,
	                                               n.IDNivo,
	                                               n.{1} as CenaPonBrezPop,
	                                               t.Opom,
	                                               t._id as PrtNivoTxt_id,
                                                   N.IDS_NivoTip,
                                                   N.Sif as Sif,
                                                   N.IDS_NivoPostTip as IDS_NivoPostTip,
                                                   N.IDNivoPog
                                            from PRT_Nivo N
                                            inner join Prt_DOK d on n._id_IDDOK_parent = d._id
                                            left join PRT_Nivo_TXT t on n._id = t._id_IDNivo_parent and d.IDS_Jez_SourceID = t.IDS_Jez_SourceID
                                            where n.IDS_NivoTip in (1,2) and
                                            d._id = {0}";

                        // {0} becomes PrtDok._id and {1} the chosen price column name.
                        PrtNivoQuery = string.Format(PrtNivoQuery, PrtDok._id, addFirstColumn);

                        // Snapshot of the database state before writing, one UpdateDB per stored
                        // row, matched to sheet nodes by IDNivo.
                        var udb = new List<UpdateDB>();

                        // The write connection is opened only now.
                        db.Open();

                        cmd = db.CreateCommand();
                        cmd.CommandText = PrtNivoQuery;

                        var res = cmd.ExecuteReader();

                        while (res.Read())
                        {
                            // Each column is read as text, and empty text becomes null. Integer
                            // columns go through long.Parse and are then narrowed to int. DBNull
                            // reads as empty text, so Opom and Sif are never null.
                            var u = new UpdateDB
                            {
                                PrtNivo_id = string.IsNullOrEmpty(res["PrtNivo_id"].ToString()) ? (int?)null : (int)long.Parse(res["PrtNivo_id"].ToString()),
                                PrtNivoTxt_id = string.IsNullOrEmpty(res["PrtNivoTxt_id"].ToString()) ? (int?)null : (int)long.Parse(res["PrtNivoTxt_id"].ToString()),
                                CenaPonBrezPop = string.IsNullOrEmpty(res["CenaPonBrezPop"].ToString()) ? (decimal?)null : decimal.Parse(res["CenaPonBrezPop"].ToString()),
                                IDNivo = string.IsNullOrEmpty(res["IDNivo"].ToString()) ? (int?)null : (int)long.Parse(res["IDNivo"].ToString()),
                                IDNivoPog = string.IsNullOrEmpty(res["IDNivoPog"].ToString()) ? (int?)null : (int)long.Parse(res["IDNivoPog"].ToString()),
                                Opom = res["Opom"].ToString(),
                                IDS_NivoTip = string.IsNullOrEmpty(res["IDS_NivoTip"].ToString()) ? (int?)null : (int)long.Parse(res["IDS_NivoTip"].ToString()),
                                Sif = res["Sif"].ToString(),
                                IDS_NivoPostTip = string.IsNullOrEmpty(res["IDS_NivoPostTip"].ToString()) ? (int?)null : (int)long.Parse(res["IDS_NivoPostTip"].ToString())
                            };
                            udb.Add(u);
                        }

                        // Two attribute lists are read before the transaction: the first gates
                        // note updates and the second gates price updates for non-Situacija
                        // documents. An entry containing "-1" turns the respective update off for
                        // every row; otherwise PrimerjajPrtNivoSifAtribut decides per row from its
                        // Sif.
                        var SifVrstnegaReda = mFunctions.PreberiAtributDokumenta(PrtDok._id, "Nivo_Opom_Edit", db11);
                        var SifZaklenjeniCenaBrezPop = mFunctions.PreberiAtributDokumenta(PrtDok._id, "CenaPonBrezPopLas_Lock", db11);

                        // All writes below share this transaction, so either every checked node is
                        // written or, on any exception, the catch rolls everything back.
                        transaction = db.BeginTransaction();

                        // Ids already handled in the non-Situacija branch.
                        var oznaceniSintetikePopust = new List<int>();

                        // Only checked nodes are visited, in ascending IDNivo order, so the -100
                        // root comes first, then sheet levels, then rows. The ordering is stable,
                        // so among nodes with equal IDNivo the one from the earlier sheet comes
                        // first.
                        foreach (var n in PRT_DokImport.PrtNivo.Where(z => z.IsChecked == true ).OrderBy(o => o.IDNivo))
                        {
                            // An id that was already handled is skipped afterwards. Only the
                            // non-Situacija branch records ids, so Situacija nodes with a repeated
                            // IDNivo are each processed.
                            if (!oznaceniSintetikePopust.Contains(n.IDNivo.Value))
                            {
                                if (Dokument.ToUpper().Equals("SITUACIJA"))
                                {
                                    // The root carries no quantities, and nodes with no matching
                                    // snapshot row are skipped, so rows new in the sheet are never
                                    // inserted.
                                    if(n.IDNivo != -100)
                                    {
                                        UpdateDB nivo = udb.Where(w1 => w1.IDNivo == n.IDNivo).FirstOrDefault();
                                        if(nivo != null)
                                        {
                                            // Quantities are written only for items without a
                                            // price error; a level or a flagged item can still get
                                            // its note updated below.
                                            if(n.IDS_NivoTip == (int)DataAccess.NivoTip.Postavka && n.CenaXLSNapaka == false)
                                            {
                                                // The parent view model must be a
                                                // SituacijeDokumentViewModel here, otherwise the
                                                // cast throws and the transaction is rolled back.
                                                // The previous situation's row is matched through
                                                // the snapshot's IDNivoPog; no match counts as zero
                                                // previous quantities.
                                                var PredSitVstNivo = ((SituacijeDokumentViewModel)viewModelParent).PredhodnaSituacija.Where(s2 => s2.IDNivoPog == Convert.ToInt32(nivo.IDNivoPog)).FirstOrDefault();
                                                string Prenosquerry = null;
                                                object[] PrenosVrednosti = null;
                                                decimal VrnjTekKolIzv,VrnjTekKolObr;

                                                // Phase 620 writes the KolIzv and KolObr pairs; any
                                                // other phase writes only the KolObr pair.
                                                if (PrtDok.IDS_Faza == 620)
                                                {
                                                    decimal TekKolIzv = n.KolIzv == null ? 0 : (decimal)n.KolIzv;

                                                    decimal PreKolIzv = PredSitVstNivo == null ? 0 : (decimal)(PredSitVstNivo.KolIzv == null ? 0 : PredSitVstNivo.KolIzv);
                                                    decimal PreKolObr = PredSitVstNivo == null ? 0 : (decimal)(PredSitVstNivo.KolObr == null ? 0 : PredSitVstNivo.KolObr);

                                                    // Monthly mode adds the sheet's monthly amount to
                                                    // the previous cumulative KolIzv. A previous KolIzv
                                                    // of 10 and a monthly 3 write KolIzv 13 and
                                                    // KolIzvMes 3, and the same 13 and 3 into KolObr and
                                                    // KolObrMes.
                                                    if (PRT_DokImport.SituacijaVnosMesecnihKolicin)
                                                    {
                                                        decimal TekKolIzvMes = n.KolIzvMes == null ? 0 : (decimal)n.KolIzvMes;

                                                        VrnjTekKolIzv = PreKolIzv + TekKolIzvMes;
                                                        VrnjTekKolObr = PreKolIzv + TekKolIzvMes;
                                                                                                                
                                                        // Decimals are passed as parameters @p0..@p4, so no
                                                        // culture formatting touches them.
                                                        Prenosquerry = string.Format(@"Update Prt_Nivo set KolIzv=@p2, KolIzvMes=@p1, KolObr=@p3, KolObrMes=@p1 {0} where _id=@p0",
                                                            PRT_DokImport.SituacijaUvozCen == false ? "" : " ,CenaObrBrezPop=@p4");
                                                        // The parameter order matches the placeholders: p0
                                                        // is the row key, p1 the monthly amount, p2 and p3
                                                        // the two cumulative values, and p4 the price, which
                                                        // the statement uses only when the price clause was
                                                        // added.
                                                        PrenosVrednosti = new object[] { nivo.PrtNivo_id, TekKolIzvMes, VrnjTekKolIzv, VrnjTekKolObr, n.CenaPonBrezPop };
                                                    }
                                                    else
                                                    {

                                                        // Cumulative mode derives the monthly amount
                                                        // instead. A sheet KolIzv of 13 against a previous
                                                        // 10 gives KolIzvMes 3, while KolIzv and KolObr both
                                                        // become 13. An empty sheet value writes zeros for
                                                        // all of them.
                                                        decimal RazlikaKolIzv = n.KolIzv == null ? 0 : (decimal)(n.KolIzv - PreKolIzv);

                                                        VrnjTekKolIzv = n.KolIzv == null ?  0 : (decimal)n.KolIzv;
                                                        VrnjTekKolObr = n.KolIzv == null ? 0 : (decimal)n.KolIzv;

                                                        Prenosquerry = string.Format(@"Update Prt_Nivo set KolIzv=@p2, KolIzvMes=@p1, KolObr=@p3, KolObrMes=@p1 {0} where _id=@p0",
                                                            PRT_DokImport.SituacijaUvozCen == false ? "" : " ,CenaObrBrezPop=@p4");
                                                        PrenosVrednosti = new object[] { nivo.PrtNivo_id, RazlikaKolIzv, VrnjTekKolIzv, VrnjTekKolObr, n.CenaPonBrezPop };
                                                    }
                                                }
                                                else
                                                {
                                                    decimal TekKolObr = n.KolObr == null ? 0 : (decimal)n.KolObr;

                                                    decimal PreKolIzv = PredSitVstNivo == null ? 0 : (decimal)(PredSitVstNivo.KolIzv == null ? 0 : PredSitVstNivo.KolIzv);
                                                    decimal PreKolObr = PredSitVstNivo == null ? 0 : (decimal)(PredSitVstNivo.KolObr == null ? 0 : PredSitVstNivo.KolObr);

                                                    // Monthly mode for other phases: a previous KolObr
                                                    // of 8 plus a monthly 2 writes KolObr 10 and
                                                    // KolObrMes 2. Here p1 is the cumulative amount and
                                                    // p2 the monthly one, the reverse of the cumulative
                                                    // branch below.
                                                    if (PRT_DokImport.SituacijaVnosMesecnihKolicin)
                                                    {
                                                        decimal TekKolObrMes = n.KolObrMes == null ? 0 : (decimal)n.KolObrMes;

                                                        VrnjTekKolObr = PreKolObr + TekKolObrMes;

                                                        Prenosquerry = string.Format(@"Update Prt_Nivo set KolObr=@p1, KolObrMes=@p2 {0} where _id=@p0",
                                                            PRT_DokImport.SituacijaUvozCen == false ? "" : " ,CenaObrBrezPop=@p3");
                                                        PrenosVrednosti = new object[] { nivo.PrtNivo_id, VrnjTekKolObr, TekKolObrMes, n.CenaPonBrezPop };
                                                    }
                                                    else
                                                    {
                                                        // Cumulative mode: a sheet KolObr of 10 against a
                                                        // previous 8 writes KolObr 10 and KolObrMes 2. An
                                                        // empty sheet value writes KolObr 0, and KolObrMes
                                                        // becomes minus the previous amount.
                                                        VrnjTekKolObr = n.KolObr == null ? 0 : (decimal)n.KolObr;
                                                        decimal RazlikaMesec = (decimal)(VrnjTekKolObr - PreKolObr);
                                                        decimal KolObrVrnj = PreKolObr + RazlikaMesec;

                                                        Prenosquerry = string.Format(@"Update Prt_Nivo set KolObr=@p2, KolObrMes=@p1 {0} where _id=@p0",
                                                            PRT_DokImport.SituacijaUvozCen == false ? "" : " ,CenaObrBrezPop=@p3");
                                                        PrenosVrednosti = new object[] { nivo.PrtNivo_id, RazlikaMesec, VrnjTekKolObr, n.CenaPonBrezPop };
                                                        
                                                    }
                                                }
                                                // One command per row on the shared transaction;
                                                // each value is bound as @p0, @p1 and so on in array
                                                // order, with null sent as DBNull.
                                                var NivoEdit = db.CreateCommand();
                                                NivoEdit.Transaction = transaction;
                                                NivoEdit.CommandText = Prenosquerry;
                                                for (int i = 0; i < PrenosVrednosti.Length; i++)
                                                    NivoEdit.Parameters.AddWithValue("@p" + i, PrenosVrednosti[i] ?? DBNull.Value);
                                                NivoEdit.ExecuteNonQuery();
                                            }
                                            // In Situacija imports, the note is updated whenever
                                            // it differs from the snapshot, without the attribute
                                            // gate that other documents use. Both sides read a
                                            // missing note as empty text, so an empty cell against
                                            // a missing text row causes no update.
                                            if(!String.Equals(nivo.Opom,n.Opom))
                                            {
                                                var OpomEdit = db.CreateCommand();
                                                OpomEdit.Transaction = transaction;
                                                OpomEdit.CommandText = string.Format("update Prt_Nivo_Txt set Opom=@Opom where _id={0}", nivo.PrtNivoTxt_id);
                                                OpomEdit.Parameters.AddWithValue("@Opom", n.Opom ?? string.Empty);
                                                OpomEdit.ExecuteNonQuery();
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // The root node from the OSNOVNA sheet writes header fields
                                    // into the PRT_Dok record. The root exists only when an
                                    // OSNOVNA sheet was read, so wsO is always set when this runs.
                                    if (n.IDNivo == -100)
                                    {
                                        // Placeholders {1} to {4} take the date, discount, rate
                                        // and currency fragments built while reading. Each
                                        // fragment ends with a comma or is empty, so the statement
                                        // stays well formed whichever are present. The text fields
                                        // are bound as parameters.
                                        var query = string.Format(@"update PRT_Dok
                                                                set PoslPar_Pon_Naziv = @PoslPar_Pon_Naziv,
                                                                    PoslPar_Pon_Kraj = @PoslPar_Pon_Kraj,
                                                                    PoslPar_Pon_IDDDV = @PoslPar_Pon_IDDDV,
                                                                    PoslPar_Nar_Naziv = @PoslPar_Nar_Naziv,
                                                                    PoslPar_Nar_Kraj = @PoslPar_Nar_Kraj,
                                                                    PoslPar_Nar_IDDDV = @PoslPar_Nar_IDDDV,
                                                                    Pon_Ozn = @Pon_Ozn,
                                                                    {1}
                                                                    {2}
	                                                                {3}
	                                                                {4}
	                                                                Pon_Opmb_Pon = @Pon_Opmb_Pon,
	                                                                PodpIzv = @PodpIzv,
	                                                                PodpIzvNaziv = @PodpIzvNaziv,
                                                                    Kraj = @Kraj
                                                                where _id = {0}",
                                            PrtDok._id,
                                            DatumPonudbe,
                                            PopustP, ddv,
                                            string.IsNullOrEmpty(valuta) ? ""  : "IDS_Val_SourceID = @Valuta,"
                                        );

                                        var cmdU = db.CreateCommand();
                                        cmdU.Transaction = transaction;
                                        cmdU.CommandText = query;
                                        // Cell sources in A1 terms: the Pon fields come from B9,
                                        // B10 and C11, the Nar fields from E9, E10 and F11,
                                        // Pon_Ozn from D16, Pon_Opmb_Pon from B33, PodpIzv from
                                        // B37, PodpIzvNaziv from C40 and Kraj from D21. An empty
                                        // cell writes empty text rather than keeping the stored
                                        // value.
                                        cmdU.Parameters.AddWithValue("@PoslPar_Pon_Naziv", wsO.Cells[8, 1].Value == null ? string.Empty : wsO.Cells[8, 1].Value.ToString());
                                        cmdU.Parameters.AddWithValue("@PoslPar_Pon_Kraj", wsO.Cells[9, 1].Value == null ? string.Empty : wsO.Cells[9, 1].Value.ToString());
                                        cmdU.Parameters.AddWithValue("@PoslPar_Pon_IDDDV", wsO.Cells[10, 2].Value == null ? string.Empty : wsO.Cells[10, 2].Value.ToString());
                                        cmdU.Parameters.AddWithValue("@PoslPar_Nar_Naziv", wsO.Cells[8, 4].Value == null ? string.Empty : wsO.Cells[8, 4].Value.ToString());
                                        cmdU.Parameters.AddWithValue("@PoslPar_Nar_Kraj", wsO.Cells[9, 4].Value == null ? string.Empty : wsO.Cells[9, 4].Value.ToString());
                                        cmdU.Parameters.AddWithValue("@PoslPar_Nar_IDDDV", wsO.Cells[10, 5].Value == null ? string.Empty : wsO.Cells[10, 5].Value.ToString());
                                        cmdU.Parameters.AddWithValue("@Pon_Ozn", wsO.Cells[15, 3].Value == null ? string.Empty : wsO.Cells[15, 3].Value.ToString());
                                        cmdU.Parameters.AddWithValue("@Pon_Opmb_Pon", wsO.Cells[32, 1].Value == null ? string.Empty : wsO.Cells[32, 1].Value.ToString());
                                        cmdU.Parameters.AddWithValue("@PodpIzv", wsO.Cells[36, 1].Value == null ? string.Empty : wsO.Cells[36, 1].Value.ToString());
                                        cmdU.Parameters.AddWithValue("@PodpIzvNaziv", wsO.Cells[39, 2].Value == null ? string.Empty : wsO.Cells[39, 2].Value.ToString());
                                        cmdU.Parameters.AddWithValue("@Kraj", wsO.Cells[20, 3].Value == null ? string.Empty : wsO.Cells[20, 3].Value.ToString());
                                        // @Valuta is bound only when the clause that references it
                                        // was added.
                                        if (!string.IsNullOrEmpty(valuta))
                                        {
                                            cmdU.Parameters.AddWithValue("@Valuta", valuta);
                                        }
                                        cmdU.ExecuteNonQuery();
                                    }
                                    else
                                    {
                                        // Other nodes are only updated, and only when their IDNivo
                                        // exists in the snapshot.
                                        var nivo = udb.Where(w1 => w1.IDNivo == n.IDNivo).FirstOrDefault();
                                        if (nivo != null)
                                        {
                                            // The note update passes only the Nivo_Opom_Edit
                                            // attribute gate described above, and then only when
                                            // the text changed.
                                            if (!SifVrstnegaReda.Any(s1 => s1.Contains("-1")) && (mFunctions.PrimerjajPrtNivoSifAtribut(nivo.Sif, SifVrstnegaReda)))
                                            {
                                                if (!String.Equals(nivo.Opom, n.Opom))
                                                {
                                                    var cmdOpomU = db.CreateCommand();
                                                    cmdOpomU.Transaction = transaction;
                                                    cmdOpomU.CommandText = string.Format("update Prt_Nivo_Txt set Opom=@Opom where _id={0}", nivo.PrtNivoTxt_id);
                                                    cmdOpomU.Parameters.AddWithValue("@Opom", n.Opom ?? string.Empty);
                                                    cmdOpomU.ExecuteNonQuery();
                                                }
                                            }
                                            // Price updates apply to items only. They are skipped
                                            // when the lock attribute list excludes the row, when
                                            // either the stored or the sheet post type is 4, when
                                            // the sheet price failed to parse, or when the price
                                            // is unchanged.
                                            if (n.IDS_NivoTip == (int)DataAccess.NivoTip.Postavka)
                                            {
                                                if (!SifZaklenjeniCenaBrezPop.Any(s1 => s1.Contains("-1")) && (mFunctions.PrimerjajPrtNivoSifAtribut(nivo.Sif, SifZaklenjeniCenaBrezPop)))
                                                {
                                                    if (nivo.IDS_NivoPostTip != 4 && n.IDS_NivoPostTip != 4)
                                                    {
                                                        if (n.CenaXLSNapaka == false)
                                                        {
                                                            // object.Equals on two boxed nullable decimals
                                                            // compares values, so 5 and 5.00 count as equal and
                                                            // cause no write, while null against a value counts
                                                            // as a change.
                                                            if (!object.Equals(nivo.CenaPonBrezPop, n.CenaPonBrezPop))
                                                            {
                                                                var cmdU = db.CreateCommand();
                                                                cmdU.Transaction = transaction;
                                                                // PONUDBA writes the price to both CenaPonBrezPop
                                                                // and CenaPonBrezPopLas; POPIS writes cenaPPD, the
                                                                // column the snapshot read for it. A null sheet
                                                                // price formats as empty text and so writes 0.
                                                                if (Dokument.ToUpper() == "PONUDBA")
                                                                {
                                                                    if (!string.IsNullOrEmpty(n.CenaPonBrezPop.ToString()))
                                                                    {
                                                                        cmdU.CommandText = "Update Prt_Nivo set CenaPonBrezPop=@Cena, CenaPonBrezPopLas=@Cena where _id=@id";
                                                                        cmdU.Parameters.AddWithValue("@Cena", n.CenaPonBrezPop);
                                                                        cmdU.Parameters.AddWithValue("@id", nivo.PrtNivo_id);
                                                                    }
                                                                    else
                                                                    {
                                                                        cmdU.CommandText = string.Format("Update Prt_Nivo set CenaPonBrezPop=0, CenaPonBrezPopLas=0 where _id={0}",
                                                                        nivo.PrtNivo_id);
                                                                    }
                                                                }
                                                                if (Dokument.ToUpper() == "POPIS")
                                                                {
                                                                    if (!string.IsNullOrEmpty(n.CenaPonBrezPop.ToString()))
                                                                    {
                                                                        cmdU.CommandText = "Update Prt_Nivo set cenaPPD=@Cena where _id=@id";
                                                                        cmdU.Parameters.AddWithValue("@Cena", n.CenaPonBrezPop);
                                                                        cmdU.Parameters.AddWithValue("@id", nivo.PrtNivo_id);
                                                                    }
                                                                    else
                                                                    {
                                                                        cmdU.CommandText = string.Format("Update Prt_Nivo set cenaPPD=0 where _id={0}",
                                                                        nivo.PrtNivo_id);
                                                                    }
                                                                }
                                                                cmdU.ExecuteNonQuery();
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Records the id after handling, even when no update happened,
                                    // so later nodes with the same IDNivo are skipped.
                                    oznaceniSintetikePopust.Add(n.IDNivo.Value);
                                }
                            }
                            
                        }

                        // Commits only after every checked node went through. The command, the
                        // transaction and the connection are then released, and a failure to close
                        // is only printed to the console.
                        transaction.Commit();
                        if (cmd != null)
                        {
                            cmd.Dispose();
                        }
                        if (transaction != null)
                        {
                            transaction.Dispose();
                        }
                        if (db != null)
                        {
                            try
                            {
                                db.Close();
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Closing connection failed.");
                                Console.WriteLine("Error: {0}", ex.ToString());
                            }
                            finally
                            {
                                db.Dispose();
                            }
                        }

                    }
                    else
                    {
                        vrnitev = false;
                    }

                    // Reached after a commit or after the import dialog was closed without OK; the
                    // splash was shown again only in the first case.
                    SplashScreenService.HideSplashScreen();
                }
                else
                {
                    // The file dialog was cancelled.
                    vrnitev = false;
                }
            }
            catch (Exception ex)
            {
                // Rollback happens only when the write transaction was begun. Errors from reading
                // or from the document checks find it null and leave the database unchanged.
                if (transaction != null)
                {
                    transaction.Rollback();
                }
                if (SplashScreenService.IsSplashScreenActive)
                {
                    SplashScreenService.HideSplashScreen();
                }
                // Logs the full exception and shows only its message to the user.
                nlog.Error(ex, "UvozDokumentaXLS");
                MessageBoxService.ShowMessage(ex.Message);
                vrnitev = false;
            }

            return vrnitev;
        }


        /// <summary>
        /// One entry of the error list: WorkSheet and WBS locate it, Vrednost holds the raw cell
        /// text and Napaka the message. In every record built here, a critical entry pairs with
        /// ExclamationTriangle and red, and a non-critical one with info and blue.
        /// </summary>
        public class UvozNapakeXLS
        {
            public string WorkSheet { get; set; }
            public string WBS { get; set; }
            public string Vrednost { get; set; }
            public string Napaka { get; set; }
            public string Ikona { get; set; }
            public bool KriticnaNapaka { get; set; }
            public string Barva { get; set; }
        }

        /// <summary>
        /// Snapshot of one stored row from the query above. CenaPonBrezPop holds whichever price
        /// column the query aliased to it, which is CenaPPD for POPIS. Sif feeds the attribute
        /// checks, and IDNivoPog drives the lookup in the previous situation.
        /// </summary>
        public class UpdateDB
        {
            public int? PrtNivo_id { get; set; }
            public int? IDNivo { get; set; }
            public int? IDNivoPog { get; set; }
            public decimal? CenaPonBrezPop { get; set; }
            public string Opom { get; set; }
            public int? PrtNivoTxt_id { get; set; }
            public int? IDS_NivoTip { get; set; }
            public string Sif {get;set;}
            public int? IDS_NivoPostTip { get; set; }
        }
    }
}
