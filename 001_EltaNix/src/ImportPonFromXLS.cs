/*
 * Imports data from a spreadsheet worksheet named "PRO" into document records kept in SQLite.
 * UvozDokumentaXLS first checks a header cell against the selected document. It then pairs
 * worksheet rows with the document's stored levels by IDNivo and, inside one transaction, writes
 * changed notes and prices that the document's lock attributes allow.
 * UvozDokumentaXLSTemplatePopis reads a differently laid-out sheet into new in-memory Prt_Nivo
 * objects, each carrying one text row, and returns them. Both methods report exceptions through
 * MessageBoxService instead of throwing.
 */
using DevExpress.Mvvm;
using GemBox.Spreadsheet;
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;

namespace EltaNix
{
    class ImportPonFromXLS
    {
        /// <summary>
        /// Used only by the catch block of UvozDokumentaXLSTemplatePopis.
        /// </summary>
        private static readonly NLog.Logger nlog = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// One usable worksheet row. CenaPonBrezPop is set only when column 10 reads "2"; every
        /// other row keeps a null price.
        /// </summary>
        class ImportXLS
        {
            public int? IDNivo { get; set; }
            public decimal? CenaPonBrezPop { get; set; }
            public string Opom { get; set; }
            public string Sif { get; set; }
        }

        /// <summary>
        /// One row of the level query. OrgID and OrgKlj are never filled in this file.
        /// </summary>
        public class UpdateDB
        {
            public int? PrtNivo_id { get; set; }
            public int? IDNivo { get; set; }
            public decimal? CenaPonBrezPop { get; set; }
            public string Opom { get; set; }
            public int? PrtNivoTxt_id { get; set; }
            public int? IDS_NivoTip { get; set; }
            public string Sif { get; set; }
            public int? OrgID { get; set; }
            public string OrgKlj { get; set; }

        }


        /// <summary>
        /// Returns true when the transaction commits and false after any exception. Dokument
        /// "Popis" reads and writes CenaPPD, while "Ponudba" reads CenaPonBrezPop and writes both
        /// CenaPonBrezPop and CenaPonBrezPopLas.
        /// </summary>
        public static bool UvozDokumentaXLS(int? _idDok, string Datoteka, IMessageBoxService MessageBoxService, ISplashScreenService SplashScreenService, string Dokument)
        {
            // This connection carries the reader and every update, and the finally block closes
            // and disposes it on every path.
            SQLiteConnection m_dbConnectionSystem = mFunctions.SQLConnectionSystem();
            SQLiteTransaction transaction = null;
            SQLiteCommand command = null;
            bool OK = true;
            try
            {
                ExcelFile ef = ExcelFile.Load(Datoteka);
                ExcelWorksheet ws = ef.Worksheets["PRO"];
                // A small header block is read with ColumnHeaders on, so its first row becomes
                // column names and Rows[0][2] is the third cell of the next row.
                DataTable dataTableX = ws.CreateDataTable(new CreateDataTableOptions()
                {
                    ColumnHeaders = true,
                    StartRow = 4,
                    NumberOfColumns = 3,
                    NumberOfRows = 2,
                    Resolution = ColumnTypeResolution.AutoPreferStringInvariantCulture
                });
                // The cell must parse as Int64 or Parse throws into the catch. A document id
                // missing from Prt_Dok leaves dok null, so the comparison below throws as well.
                string idDok = dataTableX.Rows[0][2].ToString();
                SQLite.SQLiteConnection db = mFunctions.SQLConnection();
                Prt_Dok dok = db.Table<Prt_Dok>().Where(f => f._id == _idDok).FirstOrDefault();
                long workSheetIdDok = Int64.Parse(idDok);
                // A mismatch stops the import before any transaction exists, so nothing is written
                // and no rollback runs.
                if (workSheetIdDok != dok.IDDok.Value)
                {
                    throw new Exception(Properties.Resources.ImportXLSErrorNepravilenDokument);
                }
                // Main data starts at StartRow 10. Of the 15 columns, the code uses 0 (code), 7
                // (price), 8 (level id), 10 (price flag) and 14 (note).
                DataTable dataTable = ws.CreateDataTable(new CreateDataTableOptions()
                {
                    ColumnHeaders = true,
                    StartRow = 10,
                    NumberOfColumns = 15,
                    NumberOfRows = ws.Rows.Count,
                    Resolution = ColumnTypeResolution.AutoPreferStringInvariantCulture
                });
                List<ImportXLS> WorkSheet = new List<ImportXLS>();
                foreach (DataRow dataRow in dataTable.Rows)
                {

                    // Rows with an empty column 8 are skipped. A non-numeric value there makes
                    // long.Parse throw, which aborts the whole import.
                    if (!string.IsNullOrEmpty(dataRow[8].ToString()))
                    {
                        ImportXLS imx = new ImportXLS();
                        imx.IDNivo = (int)long.Parse(dataRow[8].ToString());
                        imx.Opom = string.IsNullOrEmpty(dataRow[14].ToString()) ? null : dataRow[14].ToString();
                        imx.Sif = string.IsNullOrEmpty(dataRow[0].ToString()) ? null : dataRow[0].ToString();
                        // The price is parsed with InvariantCulture, so "12.50" becomes 12.50m,
                        // while "12,50" throws.
                        if (dataRow[10].ToString() == "2")
                            imx.CenaPonBrezPop = string.IsNullOrEmpty(dataRow[7].ToString()) ? (decimal?)null : decimal.Parse(dataRow[7].ToString(), CultureInfo.InvariantCulture);
                        WorkSheet.Add(imx);
                    }
                }
                string SQLDB;
                // The column name is put straight into the SQL text, and it can only be one of
                // these two literals.
                string td = "CenaPonBrezPop";
                if (Dokument == "Popis")
                {
                    td = "CenaPPD";
                }
                if (Dokument == "Ponudba")
                {
                    td = "CenaPonBrezPop";
                }
                // Only levels of type 1 and 2 in this document are read. The left join keeps a
                // level that has no text row in the document's source language, which leaves
                // PrtNivoTxt_id null.
                SQLDB = $@"select n._id as PrtNivo_id,
	                                               n.IDNivo,
	                                               n.{td} as CenaPonBrezPop,
	                                               t.Opom,
	                                               t._id as PrtNivoTxt_id,
                                                   N.IDS_NivoTip,
                                                   N.Sif as Sif
                                            from PRT_Nivo N
                                            inner join Prt_DOK d on n._id_IDDOK_parent = d._id
                                            left join PRT_Nivo_TXT t on n._id = t._id_IDNivo_parent and d.IDS_Jez_SourceID = t.IDS_Jez_SourceID
                                            where n.IDS_NivoTip in (1,2) and
                                            d._id = {_idDok.ToString()}";
                List<UpdateDB> DBTable = new List<UpdateDB>();
                m_dbConnectionSystem.Open();
                command = m_dbConnectionSystem.CreateCommand();
                command.CommandText = SQLDB;
                SQLiteDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    UpdateDB tmpUpdateDB = new UpdateDB();
                    // Each value is read as a string, and an empty string becomes null. The
                    // decimal on the next line is parsed with the current culture.
                    tmpUpdateDB.PrtNivo_id = string.IsNullOrEmpty(reader["PrtNivo_id"].ToString()) ? (int?)null : (int)long.Parse(reader["PrtNivo_id"].ToString());
                    tmpUpdateDB.PrtNivoTxt_id = string.IsNullOrEmpty(reader["PrtNivoTxt_id"].ToString()) ? (int?)null : (int)long.Parse(reader["PrtNivoTxt_id"].ToString());
                    tmpUpdateDB.CenaPonBrezPop = string.IsNullOrEmpty(reader["CenaPonBrezPop"].ToString()) ? (decimal?)null : decimal.Parse(reader["CenaPonBrezPop"].ToString());
                    tmpUpdateDB.IDNivo = string.IsNullOrEmpty(reader["IDNivo"].ToString()) ? (int?)null : (int)long.Parse(reader["IDNivo"].ToString());
                    // A SQL null turns into an empty string here. A sheet note that is null
                    // therefore differs from it, and the update below stores an empty string.
                    tmpUpdateDB.Opom = reader["Opom"].ToString();
                    tmpUpdateDB.IDS_NivoTip = string.IsNullOrEmpty(reader["IDS_NivoTip"].ToString()) ? (int?)null : (int)long.Parse(reader["IDS_NivoTip"].ToString());
                    tmpUpdateDB.Sif= reader["Sif"].ToString();
                    DBTable.Add(tmpUpdateDB);
                }
                // Both lock lists are read through db before db is closed.
                List<string> LockOpom = mFunctions.PreberiAtributDokumenta(_idDok, "Nivo_Opom_Edit", db);
                List<string> LockCena = mFunctions.PreberiAtributDokumenta(_idDok, "CenaPonBrezPopLas_Lock", db);
                db.Close();
                transaction = m_dbConnectionSystem.BeginTransaction();
                foreach (UpdateDB tmpDBTable in DBTable)
                {
                    // Matching uses the first worksheet row with the same IDNivo. Stored levels
                    // missing from the sheet stay unchanged, and duplicate sheet rows after the
                    // first are ignored.
                    ImportXLS isDifOpom = WorkSheet.Where(i => i.IDNivo == tmpDBTable.IDNivo).FirstOrDefault();
                    if (isDifOpom != null)
                    {
                        // An entry containing "-1" locks notes for every level. Otherwise
                        // PrimerjajPrtNivoSifAtribut must return true for this row's code before
                        // the note is written.
                        if (!LockOpom.Any(s1 => s1.Contains("-1")) && mFunctions.PrimerjajPrtNivoSifAtribut(isDifOpom.Sif,LockOpom))
                        {
                            // Only existing text rows are updated; a level without text in the
                            // source language gets no new row.
                            if (tmpDBTable.PrtNivoTxt_id != null && isDifOpom.Opom != tmpDBTable.Opom)
                            {
                                command = m_dbConnectionSystem.CreateCommand();
                                command.Transaction = transaction;
                                command.CommandText = String.Format("update Prt_Nivo_Txt set Opom=@Opom where _id={0}", tmpDBTable.PrtNivoTxt_id);
                                command.Parameters.AddWithValue("@Opom", isDifOpom.Opom ?? string.Empty);
                                command.ExecuteNonQuery();
                            }
                        }
                        // Prices are compared and written only for Postavka levels.
                        if (tmpDBTable.IDS_NivoTip == (int)DataAccess.NivoTip.Postavka)
                        {
                            // object.Equals compares the nullable decimals by value: 12.5 equals
                            // 12.50, two nulls are equal, and null differs from 0.
                            if (!object.Equals(isDifOpom.CenaPonBrezPop, tmpDBTable.CenaPonBrezPop))
                            {
                                // Price locks follow the same rule as note locks, but they use the
                                // CenaPonBrezPopLas_Lock attribute.
                                if (!LockCena.Any(s1 => s1.Contains("-1")) && mFunctions.PrimerjajPrtNivoSifAtribut(isDifOpom.Sif,LockCena))
                                {
                                    // The price is passed as a parameter, so no culture
                                    // formatting touches it. A null price
                                    // writes SQL null.
                                    SQLiteCommand commandUpdatePrtNivo = m_dbConnectionSystem.CreateCommand();
                                    commandUpdatePrtNivo.Transaction = transaction;
                                    commandUpdatePrtNivo.Parameters.AddWithValue("@Cena", (object)isDifOpom.CenaPonBrezPop ?? DBNull.Value);
                                    commandUpdatePrtNivo.Parameters.AddWithValue("@id", tmpDBTable.PrtNivo_id);
                                    if (Dokument == "Ponudba")
                                    {
                                        commandUpdatePrtNivo.CommandText = "Update Prt_Nivo set CenaPonBrezPop=@Cena, CenaPonBrezPopLas=@Cena where _id=@id";
                                    }
                                    if (Dokument == "Popis")
                                    {
                                        commandUpdatePrtNivo.CommandText = "Update Prt_Nivo set cenaPPD=@Cena where _id=@id";
                                    }
                                    commandUpdatePrtNivo.ExecuteNonQuery();
                                }
                            }
                        }
                    }
                }
                // The sheet row with IDNivo -1 carries a document-level note, which goes to
                // Prt_dok.Pon_Opmb_Pon; a null note is stored as an empty string.
                ImportXLS OpombPon = WorkSheet.Where(i1 => i1.IDNivo == -1).FirstOrDefault();
                if (OpombPon != null)
                {
                    SQLiteCommand command3 = m_dbConnectionSystem.CreateCommand();
                    command3.Transaction = transaction;
                    command3.CommandText = String.Format("Update Prt_dok set Pon_Opmb_Pon=@Opom where _id={0}", _idDok);
                    command3.Parameters.AddWithValue("@Opom", OpombPon.Opom ?? string.Empty);
                    command3.ExecuteNonQuery();
                }
                // Commit comes only after every update has run, so an exception anywhere above
                // leaves the database unchanged.
                transaction.Commit();
            }
            catch (Exception e)
            {
                // The splash screen is hidden only on failure; the success path leaves it as it
                // was.
                SplashScreenService.HideSplashScreen();
                OK = false;
                if (transaction != null)
                    transaction.Rollback();
                MessageBoxService.ShowMessage(e.Message.ToString());
            }
            finally
            {
                // Only the command object last assigned to command is disposed here.
                if (command != null)
                    command.Dispose();
                if (transaction != null)
                    transaction.Dispose();
                // A failure while closing is written to the console and does not change the
                // returned result, and Dispose still runs.
                if (m_dbConnectionSystem != null)
                {
                    try
                    {
                        m_dbConnectionSystem.Close();
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Closing connection failed.");
                        Console.WriteLine("Error: {0}", e.ToString());
                    }
                    finally
                    {
                        m_dbConnectionSystem.Dispose();
                    }
                }
            }
            return OK;
        }

        /// <summary>
        /// Builds levels from a template sheet without writing them. On an error it returns the
        /// levels created before the failing row, or an empty collection.
        /// </summary>
        public static ObservableCollection<Prt_Nivo> UvozDokumentaXLSTemplatePopis(int? _idDok, string Datoteka, IMessageBoxService MessageBoxService, ISplashScreenService SplashScreenService, SQLite.SQLiteConnection db)
        {
            ObservableCollection<Prt_Nivo> uvozeniNivoji = new ObservableCollection<Prt_Nivo>();
            try
            {
                // The current UI culture name is stored as the language of every created text row.
                string jez = (Application.Current as App).pCulture.ToString(); // trenuten jezik

                ExcelFile ef = ExcelFile.Load(Datoteka);

                ExcelWorksheet ws = null;

                // The sheet name is matched after trimming and upper-casing, so " pro " is found;
                // the other method indexes "PRO" exactly.
                foreach (var wsim in ef.Worksheets)
                {
                    if (wsim.Name.Trim().ToUpper() == "PRO")
                    {
                        ws = wsim;
                        break;
                    }
                }

                if (ws == null)
                {
                    throw new Exception(Properties.Resources.PopisUvozXLSWorkSheetNeObstaja.ToString());
                }
                // Reading starts at StartRow 1 with that row used as headers and takes 25 columns.
                DataTable dataTable = ws.CreateDataTable(new CreateDataTableOptions()
                {
                    ColumnHeaders = true,
                    StartRow = 1,
                    NumberOfColumns = 25,
                    NumberOfRows = ws.Rows.Count,
                    Resolution = ColumnTypeResolution.AutoPreferStringInvariantCulture
                });

                foreach (DataRow dataRow in dataTable.Rows)
                {

                    Prt_Nivo tmpPrt_Nivo = new Prt_Nivo();
                    PRT_Nivo_TXT tmpPRT_Nivo_TXT = new PRT_Nivo_TXT();

                    // A row without column 14 is skipped. That column supplies IDNivo, Zap and
                    // ZapDok.
                    if (!string.IsNullOrEmpty(dataRow[14].ToString()))
                    {

                        string opis = string.Empty;

                        // The first non-empty text in columns 1 to 7 marks a heading row, which
                        // becomes a Nivo; a row with none of them becomes a Postavka.
                        for (int i = 1; i < 8; i++)
                        {
                            if (!string.IsNullOrEmpty(dataRow[i].ToString()))
                            {
                                opis = dataRow[i].ToString();
                                break;
                            }
                        }
                        if (!string.IsNullOrEmpty(opis))
                        {
                            tmpPrt_Nivo.IDS_NivoTip = (int)DataAccess.NivoTip.Nivo;
                            tmpPrt_Nivo.ImagePath = "/EltaNix;component/Image/10_B_P_nivoji.png";
                            // If column 9 holds "A1 " and the heading is "Walls", WBSOpis becomes
                            // "A1 - Walls".
                            tmpPrt_Nivo.WBSOpis = string.Format("{0} - {1}", (string.IsNullOrEmpty(dataRow[9].ToString()) ? "" : dataRow[9].ToString().TrimEnd()), opis);
                            // A heading takes its value from column 16, an item takes it from
                            // column 17, and an empty cell becomes 0.
                            tmpPrt_Nivo.VredPpd = string.IsNullOrEmpty(dataRow[16].ToString()) ? 0 : System.Convert.ToDecimal(dataRow[16].ToString(), CultureInfo.InvariantCulture);


                            tmpPRT_Nivo_TXT.Opis = !string.IsNullOrEmpty(opis) ? opis : dataRow[10].ToString();
                            tmpPRT_Nivo_TXT.OrgOpis = !string.IsNullOrEmpty(opis) ? opis : dataRow[10].ToString();
                        }
                        else
                        {
                            tmpPrt_Nivo.IDS_NivoTip = (int)DataAccess.NivoTip.Postavka;
                            tmpPrt_Nivo.ImagePath = "/EltaNix;component/Image/11_N_B_postavka.png";
                            tmpPrt_Nivo.WBSOpis = string.Format("{0} - {1}", (string.IsNullOrEmpty(dataRow[9].ToString()) ? "" : dataRow[9].ToString().TrimEnd()), (string.IsNullOrEmpty(dataRow[10].ToString()) ? "" : dataRow[10].ToString().TrimEnd()));
                            tmpPrt_Nivo.IDS_MerEnot_SourceID = string.IsNullOrEmpty(dataRow[11].ToString()) ? string.Empty : dataRow[11].ToString();
                            // Quantity and unit price are parsed with InvariantCulture, and an
                            // empty cell becomes 0.
                            tmpPrt_Nivo.Kol = string.IsNullOrEmpty(dataRow[12].ToString()) ? 0 : System.Convert.ToDecimal(dataRow[12].ToString(), CultureInfo.InvariantCulture);
                            tmpPrt_Nivo.CenaPpd = string.IsNullOrEmpty(dataRow[13].ToString()) ? 0 : System.Convert.ToDecimal(dataRow[13].ToString(), CultureInfo.InvariantCulture);

                            tmpPrt_Nivo.VredPpd = string.IsNullOrEmpty(dataRow[17].ToString()) ? 0 : System.Convert.ToDecimal(dataRow[17].ToString(), CultureInfo.InvariantCulture);

                            tmpPRT_Nivo_TXT.Opis = string.IsNullOrEmpty(dataRow[10].ToString()) ? "" : dataRow[10].ToString().TrimEnd();
                            // OrgOpis turns each line break into "<br>", so "a\r\nb" becomes
                            // "a<br>b", while Opis keeps the breaks.
                            tmpPRT_Nivo_TXT.OrgOpis = string.IsNullOrEmpty(dataRow[10].ToString()) ? "" : Regex.Replace(dataRow[10].ToString().TrimEnd(), @"\r\n|\r|\n", "<br>"); ;
                        }
                        tmpPrt_Nivo.Sif = string.IsNullOrEmpty(dataRow[9].ToString()) ? "" : dataRow[9].ToString();
                        tmpPrt_Nivo.KrOpis = string.IsNullOrEmpty(dataRow[9].ToString()) ? "" : dataRow[9].ToString();
                        // Convert.ToInt32 throws on text such as "3.5", which ends the loop; rows
                        // added before that are still returned.
                        tmpPrt_Nivo.IDNivo = System.Convert.ToInt32(dataRow[14].ToString());
                        // An empty column 15 leaves IDNivoPrej null.
                        tmpPrt_Nivo.IDNivoPrej = string.IsNullOrEmpty(dataRow[15].ToString()) ? (int?)null : System.Convert.ToInt32(dataRow[15].ToString());
                        tmpPrt_Nivo.Zap = System.Convert.ToInt32(dataRow[14].ToString());
                        tmpPrt_Nivo.ZapDok = System.Convert.ToInt32(dataRow[14].ToString());

                        tmpPRT_Nivo_TXT.IDS_Jez_SourceID = jez;
                        tmpPRT_Nivo_TXT.OrgOpom = string.IsNullOrEmpty(dataRow[21].ToString()) ? "" : dataRow[21].ToString().TrimEnd();
                        tmpPRT_Nivo_TXT.KrOpis = string.IsNullOrEmpty(dataRow[9].ToString()) ? "" : dataRow[9].ToString();
                        // Each level gets exactly one text row, in the current language.
                        tmpPrt_Nivo.PRT_Nivo_TXT.Add(tmpPRT_Nivo_TXT);

                        uvozeniNivoji.Add(tmpPrt_Nivo);
                    }
                }
            }
            catch (Exception e)
            {
                // The error is logged and shown, and is not rethrown, so callers must check the
                // returned collection.
                nlog.Error(e, "UvozDokumentaXLSTemplatePopis");
                MessageBoxService.ShowMessage(e.Message);
            }
            return uvozeniNivoji;
        }
    }
}
