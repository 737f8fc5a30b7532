/*
 * Keeps the local SQLite database in step with outside lookup data, and writes documents and
 * projects out as XML files. ImportMasterData opens a password-protected zip and reads its XML. It
 * upserts each lookup table row by row inside one transaction. It records the zip's write time so
 * the same archive is not imported twice, then marks which disclaimer version is valid. The export
 * methods read a document header and its levels, or a whole project, and pass the result to
 * ObjectToXML; ExportPonudbeVXml first runs UpdateOrgKljOrgID so the OrgKlj and OrgID columns are
 * filled before the read. The two connection factories at the end point at the same database file:
 * one through sqlite-net for typed table access, the other through System.Data.SQLite for raw
 * parameterised SQL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ionic.Zip;
using System.IO;
using System.Configuration;
using System.Data.Common;
using System.Data.SQLite;
using SQLite;
using System.Data;
using System.Xml.Serialization;
using System.Windows;
using GemBox.Spreadsheet;
using RestSharp;
using DevExpress.XtraGrid.Export;
using DevExpress.XtraGrid.Columns;
using RestSharp.Authenticators;
using System.Security.Cryptography;
using System.CodeDom;
using System.Windows.Controls;
using DevExpress.Xpf.Core.Serialization;
using DevExpress.Xpf.Printing;
using StringResources = EltaNix.Properties;
using DevExpress.Mvvm;
using System.Management;
using System.Windows.Forms;
using System.IO.Compression;
using System.Xml.Schema;

namespace EltaNix
{
    public partial class mFunctions
    {
        #region Uvoz Masterdata

        /// <summary>
        /// Imports master data when the zip's last write time differs from the newest recorded
        /// import. It returns true when it finishes without an exception, which includes the cases
        /// where no zip exists or the zip was already imported. On any exception it rolls back,
        /// logs and rethrows, so callers see the failure rather than a false result.
        /// </summary>
        public static bool ImportMasterData()
        {
            bool result = false;
            // Set only when a disclaimer row is inserted, not when one is updated; it decides
            // whether the valid-version pass at the end runs.
            bool NovDisclaimer = false;
            // sqlite-net connection used for every table lookup, update and insert below; it is
            // closed in the finally block whatever the outcome.
            SQLite.SQLiteConnection conn = SQLConnection();
            try
            {
                string xmlFile;
                Sifr sifr;
                // The transaction is opened before any file work, so the Rollback in the catch
                // block has a transaction to undo even if the folder or zip handling fails. The
                // upserts are committed together at the end of the tables region.
                conn.BeginTransaction();                
                // The folder is built from the process's current directory plus the configured
                // folder name, and is created when missing so later file operations have a target.
                string location_masterdata_file = $"{Environment.CurrentDirectory}\\{ConfigurationManager.AppSettings["MasterDataFileLocation"].ToString() }";
                if (!Directory.Exists(location_masterdata_file))
                {
                    Directory.CreateDirectory(location_masterdata_file);
                }
                string masterDataZipFile = $"{location_masterdata_file}\\{ConfigurationManager.AppSettings["MasterdataFileName"].ToString()}";
                if (File.Exists(masterDataZipFile))
                {
                    // The zip's last write time acts as the version stamp of the master data; it
                    // is compared with, and later stored as, the import date.
                    DateTime zipDateTime = File.GetLastWriteTime(masterDataZipFile);
                    // Newest import row by DatumUvoza; on an empty table this is null, which is
                    // treated as a first import.
                    UvozSifrantov lastimport_sifrant = conn.Table<UvozSifrantov>().OrderByDescending(o => o.DatumUvoza).FirstOrDefault();
                    bool new_xml_file = false;
                    if (lastimport_sifrant != null)
                    {
                        // Any difference counts as new, earlier or later. For example, a last
                        // import stamped 10:00 and a zip now written at 09:00 still triggers an
                        // import; only an exact match skips it.
                        if (zipDateTime != lastimport_sifrant.DatumUvoza)
                        {
                            new_xml_file = true;
                        }
                    }
                    else
                    {
                        new_xml_file = true;
                    }
                    if (new_xml_file)
                    {
                        using (ZipFile zip = ZipFile.Read(masterDataZipFile))
                        {
                            // Only the first entry in the archive is read; any further entries are
                            // ignored.
                            ZipEntry entry = zip[0];
                            if (entry != null)
                            {
                                string xmlfile = $"{location_masterdata_file}\\{entry.FileName }";
                                // A copy left from an earlier run is removed first, so the
                                // extraction writes a fresh file.
                                if (File.Exists(xmlfile)) { File.Delete(xmlfile); }
                                entry.ExtractWithPassword(location_masterdata_file, "MASTERDATA_ZIP_PASSWORD");
                                xmlFile = xmlfile;
                                // ReadData deserializes the XML into a Sifr object; the upserts
                                // below run only when it returns non-null.
                                sifr = ReadData<Sifr>(xmlFile);
                                if (sifr != null)
                                {
                                    #region sifranti

                                    // Every table below follows the same pattern. The code looks
                                    // up a local row by the table's key columns, copies the listed
                                    // columns and calls Update; if no row is found it inserts the
                                    // incoming object as is. Columns not listed keep their local
                                    // values. If several local rows match the key, FirstOrDefault
                                    // means only the first is updated.
                                    foreach (PRT_S_MerEnot_TXT s in sifr.Sifranti.PRT_S_MerEnot)
                                    {
                                        PRT_S_MerEnot_TXT ss = conn.Table<PRT_S_MerEnot_TXT>().Where(t => t.IDS_Jez_SourceID == s.IDS_Jez_SourceID && t.IDS_MerEnot_SourceID == s.IDS_MerEnot_SourceID).FirstOrDefault();
                                        if (ss != null)
                                        {
                                            ss.KrOpis = s.KrOpis;
                                            ss.Opis = s.Opis;
                                            ss.OpomEM = s.OpomEM;
                                            ss.SkrijEM = s.SkrijEM;
                                            conn.Update(ss);
                                        }
                                        else
                                        {
                                            conn.Insert(s);
                                        }
                                    }
                                    foreach (PRT_S_Val_TXT s in sifr.Sifranti.PRT_S_Val)
                                    {
                                        PRT_S_Val_TXT ss = conn.Table<PRT_S_Val_TXT>().Where(t => t.IDS_Jez_SourceID == s.IDS_Jez_SourceID && t.IDS_Val_SourceID == s.IDS_Val_SourceID).FirstOrDefault();
                                        if (ss != null)
                                        {
                                            ss.KrOpis = s.Opis;
                                            ss.Opis = s.Opis;
                                            conn.Update(ss);
                                        }
                                        else
                                        {
                                            conn.Insert(s);
                                        }
                                    }
                                    foreach (PRT_S_Jez_TXT s in sifr.Sifranti.PRT_S_Jez)
                                    {
                                        // Languages are matched on the language id alone; Lang and
                                        // Zap are refreshed.
                                        PRT_S_Jez_TXT ss = conn.Table<PRT_S_Jez_TXT>().Where(t => t.IDS_Jez_SourceID == s.IDS_Jez_SourceID).FirstOrDefault();
                                        if (ss != null)
                                        {
                                            ss.Lang = s.Lang;
                                            ss.Zap = s.Zap;
                                            conn.Update(ss);
                                        }
                                        else
                                        {
                                            conn.Insert(s);
                                        }
                                    }
                                    foreach (PRT_S_DdvTip_TXT s in sifr.Sifranti.PRT_S_DdvTip)
                                    {
                                        // Keyed on IDS_DdvTip and language; both the plain and the
                                        // Izp description pairs are copied.
                                        PRT_S_DdvTip_TXT ss = conn.Table<PRT_S_DdvTip_TXT>().Where(t => t.IDS_DdvTip == s.IDS_DdvTip && t.IDS_Jez_SourceID == s.IDS_Jez_SourceID).FirstOrDefault();
                                        if (ss != null)
                                        {
                                            ss.Opis = s.Opis;
                                            ss.KrOpis = s.KrOpis;
                                            ss.OpisIzp = s.OpisIzp;
                                            ss.KrOpisIzp = s.KrOpisIzp;
                                            conn.Update(ss);
                                        }
                                        else
                                        {
                                            conn.Insert(s);
                                        }
                                    }
                                    foreach (PRT_S_NivoPostTip_TXT s in sifr.Sifranti.PRT_S_NivoPostTip)
                                    {
                                        PRT_S_NivoPostTip_TXT ss = conn.Table<PRT_S_NivoPostTip_TXT>().Where(t => t.IDS_NivoPostTip == s.IDS_NivoPostTip && t.IDS_Jez_SourceID == s.IDS_Jez_SourceID).FirstOrDefault();
                                        if (ss != null)
                                        {
                                            ss.Sif = s.Sif;
                                            ss.Zap = s.Zap;
                                            ss.Opis = s.Opis;
                                            ss.KrOpis = s.KrOpis;
                                            conn.Update(ss);
                                        }
                                        else
                                        {
                                            conn.Insert(s);
                                        }
                                    }
                                    foreach (PRT_S_NivoVrs_TXT s in sifr.Sifranti.PRT_S_NivoVrs)
                                    {
                                        // Keyed on IDS_NivoVrs and language; this table copies the
                                        // widest set of columns, all of them from the incoming
                                        // row.
                                        PRT_S_NivoVrs_TXT ss = conn.Table<PRT_S_NivoVrs_TXT>().Where(t => t.IDS_NivoVrs == s.IDS_NivoVrs && t.IDS_Jez_SourceID == s.IDS_Jez_SourceID).FirstOrDefault();
                                        if (ss != null)
                                        {
                                            ss.Osn = s.Osn;
                                            ss.Fix = s.Fix;
                                            ss.Grp = s.Grp;
                                            ss.KrOpis = s.KrOpis;
                                            ss.Opis = s.Opis;
                                            ss.IDS_PosrStrSesTipProc = s.IDS_PosrStrSesTipProc;
                                            ss.IDS_Prip = s.IDS_Prip;
                                            ss.IzPpd = s.IzPpd;
                                            ss.NaKlj = s.NaKlj;
                                            ss.Neak = s.Neak;
                                            ss.PosrStrPora = s.PosrStrPora;
                                            ss.PosrStrSes = s.PosrStrSes;
                                            ss.ZacaZah = s.ZacaZah;
                                            conn.Update(ss);
                                        }
                                        else
                                        {
                                            conn.Insert(s);
                                        }
                                    }
                                    foreach (PRT_S_NivoTip_TXT s in sifr.Sifranti.PRT_S_NivoTip)
                                    {
                                        PRT_S_NivoTip_TXT ss = conn.Table<PRT_S_NivoTip_TXT>().Where(t => t.IDS_NivoTip == s.IDS_NivoTip && t.IDS_Jez_SourceID == s.IDS_Jez_SourceID).FirstOrDefault();
                                        if (ss != null)
                                        {
                                            ss.Sif = s.Sif;
                                            ss.Zap = s.Zap;
                                            ss.Tip = s.Tip;
                                            ss.KrOpis = s.KrOpis;
                                            ss.Opis = s.Opis;
                                            conn.Update(ss);
                                        }
                                        else
                                        {
                                            conn.Insert(s);
                                        }
                                    }
                                    foreach (PRT_S_NivoPovTip_TXT s in sifr.Sifranti.PRT_S_NivoPovTip)
                                    {
                                        // Matched on IDS_NivoPovTip only, with no language column,
                                        // so each id maps to one local row.
                                        PRT_S_NivoPovTip_TXT ss = conn.Table<PRT_S_NivoPovTip_TXT>().Where(t => t.IDS_NivoPovTip == s.IDS_NivoPovTip).FirstOrDefault();
                                        if (ss != null)
                                        {
                                            ss.Zap = s.Zap;
                                            ss.Opmb = s.Opmb;
                                            conn.Update(ss);
                                        }
                                        else
                                        {
                                            conn.Insert(s);
                                        }
                                    }
                                    foreach (PRTWPF_News s in sifr.Sifranti.PRTWPF_News_List)
                                    {
                                        // News rows are keyed on Tip and language; only Tekst is
                                        // refreshed.
                                        PRTWPF_News ss = conn.Table<PRTWPF_News>().Where(t => t.Tip == s.Tip && t.IDS_Jez_SourceID == s.IDS_Jez_SourceID).FirstOrDefault();
                                        if (ss != null)
                                        {
                                            ss.Tekst = s.Tekst;
                                            conn.Update(ss);
                                        }
                                        else
                                        {
                                            conn.Insert(s);
                                        }
                                    }
                                    foreach (PRTWPF_Disclaimer s in sifr.Sifranti.PRTWPF_Disclaimer_List)
                                    {
                                        // Disclaimers are keyed on their id only.
                                        PRTWPF_Disclaimer ss = conn.Table<PRTWPF_Disclaimer>().Where(t => t.IDS_PRTWPF_Disclaimer == s.IDS_PRTWPF_Disclaimer).FirstOrDefault();
                                        if (ss != null)
                                        {
                                            // An existing disclaimer is overwritten only while its
                                            // DatumPotrditve is empty. A disclaimer that already
                                            // has a confirmation date keeps the text, language and
                                            // version it was confirmed with.
                                            if (string.IsNullOrEmpty(ss.DatumPotrditve))
                                            {
                                                ss.Tekst = s.Tekst;
                                                ss.IDS_Jez_SourceID = s.IDS_Jez_SourceID;
                                                ss.DisclaimerVersion = s.DisclaimerVersion;
                                                conn.Update(ss);
                                            }
                                        }
                                        else
                                        {
                                            conn.Insert(s);
                                            // Only an insert raises the flag, so a changed text on
                                            // an unconfirmed existing disclaimer does not trigger
                                            // the valid-version pass.
                                            NovDisclaimer = true;
                                        }
                                    }

                                    // Notifications are keyed on _idXPERT and language.
                                    foreach (Notifikacje n in sifr.Sifranti.PRTWPF_Notifikacije_List)
                                    {
                                        var sNotif = conn.Table<Notifikacje>().Where(t => t._idXPERT == n._idXPERT && t.IDS_Jez_SourceID == n.IDS_Jez_SourceID).FirstOrDefault();
                                        if (sNotif == null)
                                        {
                                            // A new notification is stored as unconfirmed (Potrjen
                                            // 0) with Tip "User" and the local creation time,
                                            // whatever those fields held in the XML.
                                            n.Potrjen = 0;
                                            n.Tip = "User";
                                            // DateTime.ToString() with no format uses the current
                                            // culture, so the stored text follows the machine's
                                            // date settings.
                                            n.DatumKreiranja = DateTime.Now.ToString();
                                            conn.Insert(n);
                                        }
                                        else
                                        {
                                            // An existing notification changes only when the
                                            // incoming Verzija differs. Its content is then copied
                                            // and its confirmation is reset: Potrjen becomes 0 and
                                            // DatumPotrditve becomes null, so it counts as
                                            // unconfirmed again. With the same Verzija the row,
                                            // including its confirmation, is left untouched.
                                            if (n.Verzija != sNotif.Verzija)
                                            {
                                                sNotif.Tekst = n.Tekst;
                                                sNotif.DolgTekst = n.DolgTekst;
                                                sNotif.Barva = n.Barva;
                                                sNotif.IDS_Jez_SourceID = n.IDS_Jez_SourceID;
                                                sNotif.Ikona = n.Ikona;
                                                sNotif.DatumKreiranja = DateTime.Now.ToString();
                                                sNotif.Potrjen = 0;
                                                sNotif.Verzija = n.Verzija;
                                                sNotif.DatumPotrditve = null;
                                                sNotif.Tip = "User";
                                                conn.Update(sNotif);
                                            }
                                        }
                                    }

                                    foreach (PRT_S_NivoBrat n in sifr.Sifranti.PRT_S_NivoBrat_List)
                                    {
                                        // Keyed on IDS_NivoBrat alone; the PRT_S_NivoSin loop
                                        // below is keyed on IDS_NivoSin alone in the same way.
                                        PRT_S_NivoBrat snBrat = conn.Table<PRT_S_NivoBrat>().Where(t => t.IDS_NivoBrat == n.IDS_NivoBrat).FirstOrDefault();
                                        if (snBrat != null)
                                        {
                                            snBrat.Zap = n.Zap;
                                            snBrat.IDS_NivoTip = n.IDS_NivoTip;
                                            snBrat.IDS_NivoTip2 = n.IDS_NivoTip2;
                                            snBrat.IDS_BratSinTip = n.IDS_BratSinTip;
                                            conn.Update(snBrat);
                                        }
                                        else
                                        {
                                            conn.Insert(n);
                                        }
                                    }

                                    foreach (PRT_S_NivoSin n in sifr.Sifranti.PRT_S_NivoSin_List)
                                    {
                                        PRT_S_NivoSin snSin = conn.Table<PRT_S_NivoSin>().Where(t => t.IDS_NivoSin == n.IDS_NivoSin).FirstOrDefault();
                                        if (snSin != null)
                                        {
                                            snSin.Zap = n.Zap;
                                            snSin.IDS_NivoTip = n.IDS_NivoTip;
                                            snSin.IDS_NivoTipPrej = n.IDS_NivoTipPrej;
                                            snSin.IDS_BratSinTip = n.IDS_BratSinTip;
                                            conn.Update(snSin);
                                        }
                                        else
                                        {
                                            conn.Insert(n);
                                        }
                                    }

                                    foreach (PRT_S_PonSklTemplate n in sifr.Sifranti.PRT_S_PonSklTemplate_List)
                                    {
                                        // Templates are keyed on idTip and language; Zap, Opis and
                                        // Template are replaced.
                                        PRT_S_PonSklTemplate tmp = conn.Table<PRT_S_PonSklTemplate>().Where(t => t.idTip == n.idTip && t.IDS_Jez_SourceID == n.IDS_Jez_SourceID).FirstOrDefault();
                                        if (tmp != null)
                                        {
                                            tmp.Zap = n.Zap;
                                            tmp.Opis = n.Opis;
                                            tmp.Template = n.Template;
                                            conn.Update(tmp);
                                        }
                                        else
                                        {
                                            conn.Insert(n);
                                        }
                                    }

                                    foreach (PRT_S_Faza n in sifr.Sifranti.PRT_S_Faza_List)
                                    {
                                        // Keyed on IDS_Faza and language; Lock and Grp are copied
                                        // along with the texts.
                                        PRT_S_Faza sst = conn.Table<PRT_S_Faza>().Where(t => t.IDS_Faza == n.IDS_Faza && t.IDS_Jez_SourceID == n.IDS_Jez_SourceID).FirstOrDefault();
                                        if (sst != null)
                                        {
                                            sst.Zap = n.Zap;
                                            sst.Lock = n.Lock;
                                            sst.Opis = n.Opis;
                                            sst.KrOpis = n.KrOpis;
                                            sst.Grp = n.Grp;
                                            conn.Update(sst);
                                        }
                                        else
                                        {
                                            conn.Insert(n);
                                        }
                                    }

                                    foreach (PRT_S_FazaPov n in sifr.Sifranti.PRT_S_FazaPov_List)
                                    {
                                        // Keyed on IDS_FazaPov only; IDS_Faza_Iz, IDS_Faza_V and
                                        // Akcija are replaced.
                                        PRT_S_FazaPov tmp = conn.Table<PRT_S_FazaPov>().Where(t => t.IDS_FazaPov == n.IDS_FazaPov).FirstOrDefault();
                                        if (tmp != null)
                                        {
                                            tmp.IDS_Faza_Iz = n.IDS_Faza_Iz;
                                            tmp.IDS_Faza_V = n.IDS_Faza_V;
                                            tmp.Akcija = n.Akcija;
                                            conn.Update(tmp);
                                        }
                                        else
                                        {
                                            conn.Insert(n);
                                        }
                                    }

                                    foreach (PRT_S_Tip n in sifr.Sifranti.PRT_S_Tip_List)
                                    {
                                        PRT_S_Tip tmp = conn.Table<PRT_S_Tip>().Where(t => t.IDS_Tip == n.IDS_Tip && t.IDS_Jez_SourceID == n.IDS_Jez_SourceID).FirstOrDefault();
                                        if (tmp != null)
                                        {
                                            tmp.Zap = n.Zap;
                                            tmp.Opis = n.Opis;
                                            tmp.KrOpis = n.KrOpis;
                                            conn.Update(tmp);
                                        }
                                        else
                                        {
                                            conn.Insert(n);
                                        }
                                    }

                                    foreach (PRT_S_XML_SezAkcPrm n in sifr.Sifranti.PRT_S_XML_SezAkcPrm_List)
                                    {
                                        // Keyed on three columns: Prm, language and Akcija. Two
                                        // rows with the same Prm but a different Akcija are kept
                                        // as separate rows.
                                        PRT_S_XML_SezAkcPrm tmp = conn.Table<PRT_S_XML_SezAkcPrm>().Where(t => t.Prm == n.Prm && t.IDS_Jez_SourceID == n.IDS_Jez_SourceID && t.Akcija == n.Akcija).FirstOrDefault();
                                        if (tmp != null)
                                        {
                                            tmp.PrivVred = n.PrivVred;
                                            tmp.Zap = n.Zap;
                                            tmp.Opis = n.Opis;
                                            tmp.DataView = n.DataView;
                                            conn.Update(tmp);
                                        }
                                        else
                                        {
                                            conn.Insert(n);
                                        }
                                    }

                                    foreach (PRT_S_VrsCena n in sifr.Sifranti.PRT_S_VrsCena_List)
                                    {
                                        // Keyed on IDS_VrsCena and language; Indeks is copied
                                        // along with Zap and the texts.
                                        PRT_S_VrsCena tmp = conn.Table<PRT_S_VrsCena>().Where(t => t.IDS_VrsCena == n.IDS_VrsCena && t.IDS_Jez_SourceID == n.IDS_Jez_SourceID).FirstOrDefault();
                                        if (tmp != null)
                                        {
                                            tmp.Zap = n.Zap;
                                            tmp.Indeks = n.Indeks;
                                            tmp.KrOpis = n.KrOpis;
                                            tmp.Opis = n.Opis;
                                            conn.Update(tmp);
                                        }
                                        else
                                        {
                                            conn.Insert(n);
                                        }
                                    }
                                    // Reached only when deserialization returned data; it ends the
                                    // transaction opened at the start.
                                    conn.Commit();
                                    #endregion
                                }

                                // The extracted XML is removed after the import, so only the zip
                                // remains in the folder between runs.
                                if (File.Exists(xmlfile)) { File.Delete(xmlfile); }
                            }
                        }
                        //Potrdimo nov uvoz                    
                        UvozSifrantov uvs = new UvozSifrantov();
                        // The zip's write time is stored, not the current time, so the next run's
                        // equality check compares like with like. The same value is also kept as
                        // text in DatumUvozaString.
                        uvs.DatumUvoza = zipDateTime;
                        uvs.DatumUvozaString = zipDateTime.ToString();
                        conn.Insert(uvs);

                        //Če je nov disclaimer, ga potrdimo sami
                        if (NovDisclaimer)
                        {
                            // The valid-version pass uses a separate System.Data.SQLite connection
                            // to the same file, opened after the upserts were committed, so it
                            // sees the newly inserted disclaimers.
                            int? MaxDisclaimer = null;
                            string sql = "select max(DisclaimerVersion) as MaxDisclaimer from PRTWPF_Disclaimer";
                            System.Data.SQLite.SQLiteConnection sqlite_conn_system = SQLConnectionSystem();
                            sqlite_conn_system.Open();
                            System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(sql, sqlite_conn_system);
                            cmd.CommandText = sql;
                            SQLiteDataReader r = cmd.ExecuteReader();
                            while (r.Read())
                            {
                                // MAX over an empty table returns NULL, which reads back as an
                                // empty string; MaxDisclaimer then stays null and no rows are
                                // changed. Otherwise the value is parsed as an int.
                                MaxDisclaimer = r["MaxDisclaimer"].ToString().Length == 0 ? (int?)null : int.Parse(r["MaxDisclaimer"].ToString());
                            }
                            if (MaxDisclaimer != null)
                            {
                                cmd = null;
                                // The interpolated braces produce a literal 0 here and a literal 1
                                // in the next statement. Older versions still marked valid get
                                // Veljaven 0. For example, with versions 1, 2 and 3 the maximum is
                                // 3, and rows of versions 1 and 2 become 0.
                                sql = $"Update PRTWPF_Disclaimer set Veljaven={0} where DisclaimerVersion<@MaxDisclaimer and Veljaven<>0";
                                cmd = new System.Data.SQLite.SQLiteCommand(sql, sqlite_conn_system);
                                cmd.Parameters.AddWithValue("@MaxDisclaimer", MaxDisclaimer.Value);
                                cmd.ExecuteNonQuery();

                                cmd = null;
                                // Every row at the highest version gets Veljaven 1, so several
                                // languages sharing that version are all marked valid.
                                sql = $"Update PRTWPF_Disclaimer set Veljaven={1} where DisclaimerVersion=@MaxDisclaimer";
                                cmd = new System.Data.SQLite.SQLiteCommand(sql, sqlite_conn_system);
                                cmd.Parameters.AddWithValue("@MaxDisclaimer", MaxDisclaimer.Value);
                                cmd.ExecuteNonQuery();
                            }
                            sqlite_conn_system.Close();
                        }
                    }                    
                }
                result = true;
            }
            catch (Exception ex)
            {                
                // Undoes any upserts not yet committed and logs the exception under the
                // NapakaPriImportuMasterData key; the rethrow then passes the original exception
                // to the caller.
                conn.Rollback();
                nlog.Error(ex, "NapakaPriImportuMasterData");
                throw;
            }
            finally
            {
                conn.Close();
            }
            return result;
        }
        #endregion

        #region Uvoz/Izvoz ponudbe
        /// <summary>
        /// Writes one document header and its levels to an XML file. It returns false on any error,
        /// after logging, rather than throwing.
        /// </summary>
        public static bool ExportPrt_Pon_Dok(int _idDok, string filename)
        {
            bool result = true;
            SQLite.SQLiteConnection conn = SQLConnection();
            try
            {
                PrtPon_Dok_Export prt_pon_dok_export = new PrtPon_Dok_Export();
                // The ? placeholder is bound to _idDok. Pon_Opmb_Pon is aliased to Opmb_Pon so
                // sqlite-net can map the column onto the export class by name.
                string sql = $@"select IDDOK, IDDok_Na, PopProcLas, DDVProcLas, Pon_Opmb_Pon as Opmb_Pon 
                                           from PRT_Dok where _id = ?";
                List<PrtPon_PrtDok_Export> pd = conn.Query<PrtPon_PrtDok_Export>(sql, _idDok).ToList();
                prt_pon_dok_export.Prt_Dok.AddRange(pd);

                // The left join keeps levels that have no text row in the document's language, and
                // Opom is null for them. Ordering by IDNivo keeps the level order in the file
                // stable.
                sql = $@"select n.IDNivo, n.IDNivo_Na, n.PopProcLas, n.DDVProcLas, n.CenaPonBrezPopLas,
	                                       d.IDS_Jez_SourceID as IDS_Jez_SourceID, nt.Opom as Opom
                                    from PRT_Nivo n
                                    inner join PRT_Dok d on n._id_IDDOK_parent = d._id
                                    left join PRT_Nivo_TXT nt on n._id = nt._id_idNivo_parent and nt.IDS_Jez_SourceID = d.IDS_Jez_SourceID
                                    where n._id_IDDOK_parent =  ?
                                    order by n.IDNivo";
                List<PrtPon_PrtNivo_Export> pn = conn.Query<PrtPon_PrtNivo_Export>(sql, _idDok).ToList();
                prt_pon_dok_export.Prt_Nivo.AddRange(pn);

                //Zapis podatkov v XML
                ObjectToXML<PrtPon_Dok_Export>(filename, prt_pon_dok_export, false);
            }
            catch (Exception ex)
            {
                // The caller must check the return value, because the exception is logged and not
                // rethrown.
                nlog.Error(ex, "IzvoziDokument_ExportPrt_Pon_Dok_Error_BranjeDokumenta");
                result = false;
            }
            finally
            {
                conn.Close();
            }
            return result;
        }

        /// <summary>
        /// Fills empty OrgKlj values and null OrgID values for a document and its levels, then
        /// makes sure no two levels of the document share an OrgID. It returns true when the
        /// document does not exist, and false only when an exception was logged.
        /// </summary>
        public static bool UpdateOrgKljOrgID(int _idDok)
        {
            bool result = true;
            SQLite.SQLiteConnection conn = SQLConnection();
            try
            {
                Prt_Dok pd = conn.Table<Prt_Dok>().Where(i => i._id == _idDok).FirstOrDefault();
                if (pd != null)
                {
                    // The document's own OrgKlj is set to the text of its Guid only when empty; an
                    // existing value is kept.
                    if (string.IsNullOrEmpty(pd.OrgKlj))
                    {
                        pd.OrgKlj = $"{pd.Guid }";
                        conn.Update(pd);
                    }

                    // Per level row, an empty or null OrgKlj becomes the document Guid and a null
                    // OrgID becomes the row's IDNivo. The CASE expressions leave values that are
                    // already set untouched.
                    string sql = $@"update PRT_Nivo
                                            set	OrgKlj = case when orgklj is null or length(orgklj)=0 then @Guid else OrgKlj end,
	                                            OrgID = case when OrgID is null then IDNivo else OrgID end
                                            where _id_IDDok_parent = @idDok";
                    // Both raw statements run on a separate System.Data.SQLite connection with
                    // named parameters. The Update through conn above is not inside a transaction,
                    // so it is already written when these statements run.
                    System.Data.SQLite.SQLiteConnection sqlite_conn_system = SQLConnectionSystem();
                    sqlite_conn_system.Open();
                    System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(sql, sqlite_conn_system);
                    cmd.Parameters.AddWithValue("@Guid", $"{pd.Guid}");
                    cmd.Parameters.AddWithValue("@idDok", _idDok);
                    int res = cmd.ExecuteNonQuery();

                    // The CTE finds OrgID values used by more than one level of this document, and
                    // each row with such a value gets its own _id as OrgID. For example, OrgIDs 5,
                    // 5 and 7 on rows with _id 12, 13 and 14 become 12, 13 and 7. This runs after
                    // the fill step, so OrgIDs just copied from IDNivo are checked too.
                    sql = $@"with s as
                                                    (
                                                        select n.OrgID, count(*) as st
                                                        from Prt_Nivo n
                                                        where n._id_iddok_parent = @idDok
                                                        group by n.OrgId
                                                        having st > 1
                                                    )
                                                    update prt_nivo
                                                    set OrgId = prt_nivo._id
                                                    where prt_nivo._id_iddok_parent = @idDok
                                                    and prt_nivo.OrgID in (select OrgID from s)";
                    cmd = new System.Data.SQLite.SQLiteCommand(sql, sqlite_conn_system);
                    cmd.Parameters.AddWithValue("@idDok", _idDok);
                    res = cmd.ExecuteNonQuery();                    
                    sqlite_conn_system.Close();
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "UpdateOrgKljOrgID");
                result = false;                
            }
            finally
            {
                conn.Close();
            }
            return result;
        }

        /// <summary>
        /// Exports a whole project, with the selected document and optionally its situations, as
        /// XML. ReadPrtPro receives the situation flag and id along with the splash-screen service.
        /// Any failure, including a null read, ends as a logged error and a false result.
        /// </summary>
        public static bool ExportPrt_DokVXml(int _idDok, int _idPrtPro, string filename, ISplashScreenService SplashScreenService, bool IzvozSituacij = false, int? idDok_situacija = null)
        {
            bool result = true;
            try
            {
                Prt_Pro prtPro = ReadPrtPro(_idPrtPro, _idDok, true, IzvozSituacij, idDok_situacija, SplashScreenService);
                if (prtPro != null)
                {
                    Prt_ProList prtProList = new Prt_ProList();

                    prtProList.Prt_Pro.Add(prtPro);
                    // The two branches differ only in the last ObjectToXML argument, which always
                    // equals IzvozSituacij.
                    if (IzvozSituacij.Equals(false))
                    {
                        ObjectToXML<Prt_ProList>(filename, prtProList, false);
                    }
                    else
                    {
                        ObjectToXML<Prt_ProList>(filename, prtProList, true);
                    }
                }
                else
                {
                    // The exception is thrown inside the try block and caught just below, so a
                    // failed read is logged and turns into false. Its message is formatted from
                    // the NapakaBranjeProjekta resource with the project id and the document id.
                    throw new Exception(string.Format((StringResources.Resources.NapakaBranjeProjekta)
                        , $"{_idPrtPro}", $"{_idDok}"));
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "ExportPrt_DokVXml_Error_BranjeDokumentaInSerializacija");
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Exports an offer as a project XML file. It returns false and logs on any error,
        /// including a null read, which produces a message from the NapakaBranjePonudbe resource.
        /// </summary>
        public static bool ExportPonudbeVXml(int _idDok, int _idPrtPro, string filename)
        {
            bool result = true;
            try
            {
                // The return value is ignored. A failure here is logged inside UpdateOrgKljOrgID,
                // and the export still goes ahead.
                UpdateOrgKljOrgID(_idDok);
                // Runs after the key update, so any OrgKlj and OrgID values written there are
                // already in the database when this read starts.
                Prt_Pro prtPro = ReadPrtProPonudbaNew(_idPrtPro, _idDok);
                if (prtPro != null)
                {
                    Prt_ProList prtProList = new Prt_ProList();

                    prtProList.Prt_Pro.Add(prtPro);
                    ObjectToXML<Prt_ProList>(filename, prtProList, false);
                }
                else
                {
                    throw new Exception(string.Format((StringResources.Resources.NapakaBranjePonudbe)
                        , $"{_idPrtPro}", $"{_idDok}"));
                }
            }
            catch (Exception ex)
            {
                // This uses the same log key as ExportPrt_DokVXml, so entries from the two exports
                // look alike in the log.
                nlog.Error(ex, "ExportPrt_DokVXml_Error_BranjeDokumentaInSerializacija");
                result = false;
            }
            return result;
        }

        #endregion

        #region Povezava z bazo
        /// <summary>
        /// Returns a new sqlite-net connection on each call, and the caller closes it. The path
        /// comes from the App's wpf.XpertWPFDbLocation, or Data\XpertWPF.db under the current
        /// directory when that is null or empty. The true argument makes sqlite-net store DateTime
        /// columns such as DatumUvoza as ticks.
        /// </summary>
        public static SQLite.SQLiteConnection SQLConnection()
        {
            string dbLocation = (System.Windows.Application.Current as App).wpf.XpertWPFDbLocation == null ? null: (System.Windows.Application.Current as App).wpf.XpertWPFDbLocation.ToString();
            if (string.IsNullOrEmpty(dbLocation))
            {
                return new SQLite.SQLiteConnection($"{Environment.CurrentDirectory}\\Data\\XpertWPF.db", true);
            }
            else
            {
                return new SQLite.SQLiteConnection($"{dbLocation}", true);
            }
        }
        /// <summary>
        /// ADO.NET counterpart pointing at the same file with the same fallback. It is returned
        /// unopened, so callers must call Open and then Close, as ImportMasterData and
        /// UpdateOrgKljOrgID do.
        /// </summary>
        public static System.Data.SQLite.SQLiteConnection SQLConnectionSystem()
        {
            string dbLocation = (System.Windows.Application.Current as App).wpf.XpertWPFDbLocation == null ? null : (System.Windows.Application.Current as App).wpf.XpertWPFDbLocation.ToString();
            if (string.IsNullOrEmpty(dbLocation))
            {
                return new System.Data.SQLite.SQLiteConnection($"Data Source={Environment.CurrentDirectory}\\Data\\XpertWPF.db; Version=3;");
            }
            else
            {
                return new System.Data.SQLite.SQLiteConnection($"Data Source={dbLocation}; Version=3;");
            }
        }
        #endregion
    }
}
