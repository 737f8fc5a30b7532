/*
 * Reads and writes document and level rows in the application's SQLite database, reads and updates
 * the XML settings and default-value files, and backs up and restores the database file. Most
 * database helpers open their own connection, do one query or update, and close it in a finally
 * block or at the end of the try. Errors are logged through the shared logger. The row-level
 * methods rethrow, while MergePRT_NivoKol and the default-value readers swallow the error and
 * return a fallback. The settings file is read by VrniXpertWpfSettings and rewritten node by node
 * by UpdateWpfSettings, and UpdateTheme combines the two. RestoreXpertDB zips and deletes the
 * current database before copying the backup into its place, then runs UpdateDBSchema.
 */
namespace EltaNix
{
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Editors.Settings;
    using GemBox.Spreadsheet;
    using Ionic.Zip;
    using Microsoft.Win32;
    using Newtonsoft.Json;
    using NLog;
    using RestSharp;
    using SQLite;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Management;
    using System.Security.Cryptography;
    using System.Windows;
    using System.Xml;

    public partial class mFunctions
    {
        /// <summary>
        /// Logger shared by every method of this part of the class; each catch block logs here
        /// before it rethrows or returns its fallback.
        /// </summary>
        private static readonly Logger nlog = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns the level rows (PRT_Nivo) of the latest type-60 document, ordered by Obdo, under
        /// a parent. Without idDokParent, the parent is looked up from idDok and idDok itself is
        /// excluded. With idDokParent, that parent is used directly and idDok plays no part in the
        /// query.
        /// </summary>
        public static List<Prt_NivoPredhodnaSituacija> PreberiPredhodnoSituacijo(int idDok, int? idDokParent = null)
        {
            List<Prt_NivoPredhodnaSituacija> lstvrni = new List<Prt_NivoPredhodnaSituacija>();

            try
            {
                // na predmetu preberemo timest zadnjega dokumenta ki ga vrne

                string Sql = string.Empty;
                // In this branch the result's _idDok is the caller's idDok, and _idDokParent holds
                // the _id of the predecessor document that was found, not a parent id.
                if (idDokParent == null)
                {
                    // The left join gives one row with null IDNivo and zero amounts when the
                    // predecessor exists but has no level rows. When no predecessor matches at
                    // all, the list stays empty.
                    Sql = string.Format(@"with osnovni as
                    (
	                    select d.IDDok_parent
	                    from prt_dok d
	                    where d._id = {0}
                    )
                    ,predhodni as
                    (
	                    select _id
	                    from PRT_Dok d
	                    where d.IDDok_parent in (select IDDok_parent from osnovni)
	                    and d.IDS_DokTip = 60
	                    and d._id not in ({0})
	                    order by Obdo desc limit 1 
                    )
                    select {0} as _idDok,
		                    p._id as _idDokParent,
	                       n.IDNivo,
                           n.IDNivoPog,
	                       ifnull(n.KolIzv,0) as KolIzv,
	                       ifnull(n.KolObr,0) as KolObr,
                           ifnull(n.VredObrBrezPop,0) as VredObrBrezPop,
                           ifnull(n.VredObr,0) as VredObr,
                           ifnull(n.VredObrDdv,0) as VredObrDdv,
                           ifnull(n.VredObrBru,0) as VredObrBru,
                           ifnull(n.VredIzvNep,0) as VredIzvNep
                    from predhodni p
                    left join prt_nivo n on n._id_IdDok_parent = p._id", idDok);
                }
                else
                {
                    // In this branch _idDok is the found document's own _id and _idDokParent is
                    // the given parent. So the two fields mean different things depending on which
                    // branch ran.
                    Sql = string.Format(@"with predhodni as
                    (
	                    select _id, IDDok_parent
	                    from PRT_Dok d
	                    where d.IDDok_parent = {0}
	                    and d.IDS_DokTip = 60                    
	                    order by Obdo desc limit 1 
                    )
                    select p._id as _idDok,
		                    p.IDDok_parent as _idDokParent,
	                       n.IDNivo,
                           n.IDNivoPog,
	                       ifnull(n.KolIzv,0) as KolIzv,
	                       ifnull(n.KolObr,0) as KolObr,
                           ifnull(n.VredObrBrezPop,0) as VredObrBrezPop,
                           ifnull(n.VredObr,0) as VredObr,
                           ifnull(n.VredObrDdv,0) as VredObrDdv,
                           ifnull(n.VredObrBru,0) as VredObrBru,
                           ifnull(n.VredIzvNep,0) as VredIzvNep
                    from predhodni p
                    left join prt_nivo n on n._id_IdDok_parent = p._id", idDokParent);
                }

                // This uses the System.Data.SQLite connection from SQLConnectionSystem rather than
                // the sqlite-net connection used by the other helpers, because the query is raw
                // SQL read through a data reader.
                System.Data.SQLite.SQLiteConnection cn = SQLConnectionSystem();
                cn.Open();

                System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(Sql, cn);
                cmd.CommandText = Sql;

                System.Data.SQLite.SQLiteDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    Prt_NivoPredhodnaSituacija tmpValue = new Prt_NivoPredhodnaSituacija();

                    // A DBNull value turns into an empty string, so null ids become null and null
                    // amounts become zero. The ifnull calls in the SQL already force the amount
                    // columns to 0, so for those this check only covers type-less results.
                    tmpValue._idDok = dr["_idDok"].ToString().Length == 0 ? (int?)null : int.Parse(dr["_idDok"].ToString());
                    tmpValue._idDokParent = dr["_idDokParent"].ToString().Length == 0 ? (int?)null : int.Parse(dr["_idDokParent"].ToString());
                    tmpValue.IDNivo = dr["IDNivo"].ToString().Length == 0 ? (int?)null : int.Parse(dr["IDNivo"].ToString());
                    tmpValue.KolIzv = dr["KolIzv"].ToString().Length == 0 ? decimal.Zero : decimal.Parse(dr["KolIzv"].ToString());
                    tmpValue.KolObr = dr["KolObr"].ToString().Length == 0 ? decimal.Zero : decimal.Parse(dr["KolObr"].ToString());
                    tmpValue.VredObrBrezPop = dr["VredObrBrezPop"].ToString().Length == 0 ? decimal.Zero : decimal.Parse(dr["VredObrBrezPop"].ToString());
                    tmpValue.VredObr = dr["VredObr"].ToString().Length == 0 ? decimal.Zero : decimal.Parse(dr["VredObr"].ToString());
                    tmpValue.VredObrDdv = dr["VredObrDdv"].ToString().Length == 0 ? decimal.Zero : decimal.Parse(dr["VredObrDdv"].ToString());
                    tmpValue.VredObrBru = dr["VredObrBru"].ToString().Length == 0 ? decimal.Zero : decimal.Parse(dr["VredObrBru"].ToString());
                    tmpValue.VredIzvNep = dr["VredIzvNep"].ToString().Length == 0 ? decimal.Zero : decimal.Parse(dr["VredIzvNep"].ToString());
                    tmpValue.IDNivoPog = dr["IDNivoPog"].ToString().Length == 0 ? (int?)null : int.Parse(dr["IDNivoPog"].ToString());
                    lstvrni.Add(tmpValue);
                }
                // The connection is closed only when reading succeeds. On an exception the error
                // is logged with idDok and rethrown.
                cn.Close();

            }
            catch (Exception ex)
            {
                nlog.Error(ex, string.Format("PreberiPredhodnoSituacijo, idDok: {0}", idDok));
                throw;
            }

            return lstvrni;
        }

        /// <summary>
        /// Carries a project id with its label, as a plain result pair.
        /// </summary>
        public class retProjektUvoz
        {
            public int _idPro { get; set; }
            public string ProOzn { get; set; }
        }

        /// <summary>
        /// Updates a document row by its primary key and, when UrejanjePrt_Dok_TXT is set, writes
        /// the row's KrOpis and Opis into the matching language row of PRT_Dok_TXT as well. The
        /// connection is closed in every case.
        /// </summary>
        public static void Update_Prt_Dok_row(Prt_Dok Prt_dok, bool UrejanjePrt_Dok_TXT)
        {
            SQLiteConnection cn = SQLConnection();
            try
            {
                int ritVrni = cn.Update(Prt_dok);

                if (UrejanjePrt_Dok_TXT)
                {
                    //izlocitev jezikovnih opisov na tabelo PRT_DOK_TXT
                    string JezikAplikacije = (Application.Current as App).pCulture.ToString();
                    string xpertJezik = (Application.Current as App).wpf.JezikDokumenta;

                    // When the document-language setting is "1", the text row is keyed by the
                    // document's own IDS_Jez_SourceID. Otherwise it is keyed by the application
                    // culture string, so the same document can hold separate text rows per
                    // language.
                    if (xpertJezik == "1")
                    {
                        PRT_Dok_TXT Prt_dok_txt = cn.Table<PRT_Dok_TXT>().Where(t => t._id_IDDok_parent == Prt_dok._id && t.IDS_Jez_SourceID == Prt_dok.IDS_Jez_SourceID).FirstOrDefault();
                        // Upsert: an existing text row for this document and language is updated.
                        // Otherwise a new one is inserted with the same two descriptions.
                        if (Prt_dok_txt != null)
                        {
                            Prt_dok_txt.KrOpis = Prt_dok.KrOpis;
                            Prt_dok_txt.Opis = Prt_dok.Opis;
                            cn.Update(Prt_dok_txt);
                        }
                        else
                        {
                            Prt_dok_txt = new PRT_Dok_TXT();
                            Prt_dok_txt.IDS_Jez_SourceID = Prt_dok.IDS_Jez_SourceID;
                            Prt_dok_txt._id_IDDok_parent = Prt_dok._id;
                            Prt_dok_txt.Opis = Prt_dok.Opis;
                            Prt_dok_txt.KrOpis = Prt_dok.KrOpis;

                            cn.Insert(Prt_dok_txt);
                        }
                    }
                    else
                    {
                        PRT_Dok_TXT Prt_dok_txt = cn.Table<PRT_Dok_TXT>().Where(t => t._id_IDDok_parent == Prt_dok._id && t.IDS_Jez_SourceID == JezikAplikacije).FirstOrDefault();
                        if (Prt_dok_txt != null)
                        {
                            Prt_dok_txt.KrOpis = Prt_dok.KrOpis;
                            Prt_dok_txt.Opis = Prt_dok.Opis;
                            cn.Update(Prt_dok_txt);
                        }
                        else
                        {
                            Prt_dok_txt = new PRT_Dok_TXT();
                            Prt_dok_txt.IDS_Jez_SourceID = JezikAplikacije;
                            Prt_dok_txt._id_IDDok_parent = Prt_dok._id;
                            Prt_dok_txt.Opis = Prt_dok.Opis;
                            Prt_dok_txt.KrOpis = Prt_dok.KrOpis;

                            cn.Insert(Prt_dok_txt);
                        }
                    }
                }   
                
                
                return;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "UpdatePrtDok_Update_Prt_Dok_row_Error");
                throw;
            }
            finally
            {
                cn.Close();
            }
        }

        /// <summary>
        /// Updates one level row by its primary key on a fresh connection, logs and rethrows any
        /// error, and always closes the connection.
        /// </summary>
        public static void Update_Prt_Nivo_row(Prt_Nivo Prt_nivo)
        {
            SQLiteConnection cn = SQLConnection();
            try
            {
                int ritVrni = cn.Update(Prt_nivo);
                return;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "UpdatePrtNivo_Update_Prt_Dok_row_Error");
                throw;
            }
            finally
            {
                cn.Close();
            }
        }

        /// <summary>
        /// Returns the first document whose _id matches, or null when none does, because
        /// FirstOrDefault replaces the empty instance created up front.
        /// </summary>
        public static Prt_Dok ReadPrt_Dok(int? _id)
        {
            Prt_Dok PRTvrni = new Prt_Dok();
            SQLiteConnection cn = SQLConnection();
            try
            {
                PRTvrni = cn.Table<Prt_Dok>().Where(d1 => d1._id == _id).FirstOrDefault();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "ReadPrt_Dok_Error");
                throw;
            }
            finally
            {
                cn.Close();
            }

            return PRTvrni;
        }

        /// <summary>
        /// Metoda služi za vrnitev NivoKol, ki so podlaga za izpis postavkovnice na tiskanih presejih.
        /// </summary>
        public static ObservableCollection<PRT_NivoKol> ReadPRT_NivoKol(int _idNivo, int _IDS_NivoKolVrs,int _id_iddok_parent)
        {
            ObservableCollection<PRT_NivoKol> ocpostavke = new ObservableCollection<PRT_NivoKol>();
            List<PRT_NivoKol> l_Postavke = new List<PRT_NivoKol>();
            SQLiteConnection cn = SQLConnection();
            try
            {
                l_Postavke = cn.Table<PRT_NivoKol>().Where(d1 => d1.IDNivo == _idNivo && d1.IDS_NivoKolVrs == _IDS_NivoKolVrs && d1._id_dok_Parent == _id_iddok_parent).ToList();

                foreach (PRT_NivoKol postavk in l_Postavke)
                {
                    ocpostavke.Add(postavk);
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "ReadPRT_NivoKol");
                throw;
            }
            finally
            {
                cn.Close();
            }

            return ocpostavke;
        }

        /// <summary>
        /// Metoda služi za merge nivokol med SQLite in podatki, ki prihajajo s tabele v WPF-aplikaciji.
        /// </summary>
        public static bool MergePRT_NivoKol(ObservableCollection<PRT_NivoKol> podatki)
        {
            bool result = true;
            List<PRT_NivoKol> l_Insert = new List<PRT_NivoKol>();
            List<PRT_NivoKol> l_Update = new List<PRT_NivoKol>();
            SQLiteConnection cn = SQLConnection();
            try
            {
                // An empty collection skips all work and returns true. A null collection throws
                // inside the try, so it is logged and yields false.
                if (podatki.Count > 0)
                {
                    foreach (PRT_NivoKol item in podatki)
                    {
                        if (!item.IDNivoKol.HasValue)
                        {
                            l_Insert.Add(item);
                        }
                        else
                        {
                            l_Update.Add(item);
                        }
                    }

                    // Updates run before inserts, and each call runs in its own transaction. A
                    // failure during the inserts therefore leaves the updates already written
                    // while the method still returns false.
                    if (l_Update.Count > 0)
                    {
                        cn.UpdateAll(l_Update, true);
                    }

                    if (l_Insert.Count > 0)
                    {
                        cn.InsertAll(l_Insert, true);
                    }
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "");
                result = false;
            }
            finally
            {
                cn.Close();
            }

            return result;
        }

        /// <summary>
        /// Returns the level row with this _id, or null when none matches. There is no try block,
        /// so the connection is not closed if the query throws.
        /// </summary>
        public static Prt_Nivo ReadPrt_Nivo(int? _id)
        {
            SQLiteConnection cn = SQLConnection();
            Prt_Nivo _nivo = new Prt_Nivo();
            _nivo = cn.Table<Prt_Nivo>().Where(d1 => d1._id == _id).FirstOrDefault();
            cn.Close();
            return _nivo;
        }

        /// <summary>
        /// Same lookup as ReadPrt_Nivo but for the per-language level text table, again returning
        /// null on no match.
        /// </summary>
        public static PRT_Nivo_TXT PreberiPrt_Nivo_TXT(int? _idPrtNivoTXT)
        {
            SQLiteConnection cn = SQLConnection();
            PRT_Nivo_TXT _nivo = new PRT_Nivo_TXT();
            _nivo = cn.Table<PRT_Nivo_TXT>().Where(d1 => d1._id == _idPrtNivoTXT).FirstOrDefault();
            cn.Close();
            return _nivo;
        }

        /// <summary>
        /// Updates one level text row by primary key, logs and rethrows on error, and always closes
        /// the connection.
        /// </summary>
        public static void Update_Prt_NivoTXT_row(PRT_Nivo_TXT Prt_nivoTXT)
        {
            SQLiteConnection cn = SQLConnection();
            try
            {
                int ritVrni = cn.Update(Prt_nivoTXT);
                return;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Update_Prt_NivoTXT_row_Error");
                throw;
            }
            finally
            {
                cn.Close();
            }
        }

        /// <summary>
        /// Applies the theme stored in the settings file. A theme name not found in
        /// App.appSupportedThemes is replaced by VS2010, both in the file and in the value applied.
        /// When the stored name is empty, no theme is applied.
        /// </summary>
        public static void UpdateTheme()
        {
            XpertWpfSettings nastavitve = VrniXpertWpfSettings();
            if (!String.IsNullOrEmpty(nastavitve.ThemeName))
            {
                if (!App.appSupportedThemes.Contains(nastavitve.ThemeName))
                {
                    UpdateWpfSettings("ThemeName", "VS2010");
                    nastavitve.ThemeName = "VS2010";
                }
                ApplicationThemeHelper.ApplicationThemeName = nastavitve.ThemeName;
            }
        }

        /// <summary>
        /// Sets the text of the child element named node directly under the Settings root of
        /// Settings\Settings.xml in the current directory, creating that element when it is
        /// missing. node must be a valid XML element name because it goes into both an XPath and
        /// CreateElement.
        /// </summary>
        public static void UpdateWpfSettings(String node, String value)
        {
            string sFile = string.Format("{0}\\Settings\\Settings.xml", Environment.CurrentDirectory);

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(sFile);
                
                if (doc.SelectSingleNode(string.Format("/Settings/{0}",node)) == null) 
                {
                    // The new element is appended under the root only, so nested paths in node are
                    // not supported by the create branch.
                    XmlNode nodeRoot = doc.SelectSingleNode("Settings");
                    XmlElement newNode = doc.CreateElement(node);
                    newNode.InnerText = value;
                    nodeRoot.AppendChild(newNode);
                }
                else
                {
                    doc.SelectSingleNode(string.Format("/Settings/{0}", node)).InnerText = value;
                }
                // The whole document is written back, so every other setting in the file is kept
                // unchanged.
                doc.Save(sFile);
                doc = null;
                GC.Collect();
                GC.WaitForFullGCComplete();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Holds the values read from Settings.xml. Any element missing from the file leaves its
        /// property null.
        /// </summary>
        public class XpertWpfSettings
        {
            public String ThemeName { get; set; }
            public String Culture { get; set; }
            public String XpertWPFDbLocation { get; set; }
            public String XpertWPFDbLocationArchive { get; set; }
            public String JezikDokumenta { get; set; }
            public int? SteviloZapisovNaPageu { get; set; }
        }

        /// <summary>
        /// Streams Settings.xml and, for each known element name, reads forward to the next end
        /// element, keeping the text node found on the way. The closing tag has the same name, but
        /// its EndElement type makes the inner loop stop at once.
        /// </summary>
        public static mFunctions.XpertWpfSettings VrniXpertWpfSettings()
        {
            XpertWpfSettings nastavitve = new XpertWpfSettings();

            try
            {
                string sFile = string.Format("{0}\\Settings\\Settings.xml", Environment.CurrentDirectory);
                XmlReader xmlReader = XmlReader.Create(sFile);
                while (xmlReader.Read())
                {
                    if ((xmlReader.Name == "ThemeName"))
                    {
                        while (xmlReader.NodeType != XmlNodeType.EndElement)
                        {
                            xmlReader.Read();
                            if (xmlReader.NodeType == XmlNodeType.Text)
                            {
                                nastavitve.ThemeName = xmlReader.Value.ToString();
                            }
                        }
                    }
                    if ((xmlReader.Name == "Culture"))
                    {
                        while (xmlReader.NodeType != XmlNodeType.EndElement)
                        {
                            xmlReader.Read();
                            if (xmlReader.NodeType == XmlNodeType.Text)
                            {
                                // The full culture sl-SI is shortened to sl, while any other
                                // culture string is kept as written.
                                if (xmlReader.Value.ToString().Equals("sl-SI"))
                                {
                                    nastavitve.Culture = "sl";
                                }
                                else
                                {
                                    nastavitve.Culture = xmlReader.Value.ToString();
                                }
                            }
                        }
                    }
                    if ((xmlReader.Name == "XpertWPFDbLocation"))
                    {
                        while (xmlReader.NodeType != XmlNodeType.EndElement)
                        {
                            xmlReader.Read();
                            if (xmlReader.NodeType == XmlNodeType.Text)
                            {
                                nastavitve.XpertWPFDbLocation = xmlReader.Value.ToString();
                            }
                        }
                    }
                    if ((xmlReader.Name == "XpertWPFDbLocationArchive"))
                    {
                        while (xmlReader.NodeType != XmlNodeType.EndElement)
                        {
                            xmlReader.Read();
                            if (xmlReader.NodeType == XmlNodeType.Text)
                            {
                                nastavitve.XpertWPFDbLocationArchive = xmlReader.Value.ToString();
                            }
                        }
                    }
                    if ((xmlReader.Name == "JezikDokumenta"))
                    {
                        while (xmlReader.NodeType != XmlNodeType.EndElement)
                        {
                            xmlReader.Read();
                            if (xmlReader.NodeType == XmlNodeType.Text)
                            {
                                nastavitve.JezikDokumenta = xmlReader.Value.ToString();
                            }
                        }
                    }
                    if ((xmlReader.Name == "SteviloZapisovNaPageu"))
                    {
                        while (xmlReader.NodeType != XmlNodeType.EndElement)
                        {
                            xmlReader.Read();
                            if (xmlReader.NodeType == XmlNodeType.Text)
                            {
                                // A page count that is not a whole number makes int.Parse throw.
                                // That is logged and rethrown, so no partial settings are
                                // returned.
                                nastavitve.SteviloZapisovNaPageu = int.Parse(xmlReader.Value.ToString());
                            }
                        }
                    }
                }
                xmlReader.Close();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "MasterData_VrniXpertWpfSettings_Error");
                throw;
            }
            return nastavitve;
        }

        /// <summary>
        /// Looks up a value in DefaultValues\DefaultValues.xml and returns an empty string when
        /// nothing matches or reading fails. Errors are logged, not rethrown.
        /// </summary>
        public static String VrniDefaultNastavitev(string TagName,string sJezik,string VrniVrednost)
        {
            string sVrni = "";
            string Valuta;
            string ProcDDV;
            bool bFinish = false;
            try
            {
                string sFile = string.Format("{0}\\DefaultValues\\DefaultValues.xml", Environment.CurrentDirectory);
                XmlReader xmlReader = XmlReader.Create(sFile);
                while (xmlReader.Read())
                {
                    // The break in the inner loops leaves only that loop. This flag stops the
                    // outer loop on its next pass, so the first match wins.
                    if (bFinish)
                    {
                        break;
                    }
                    if ((xmlReader.Name == TagName))
                    {
                        // For Jezik elements the text is compared with sJezik and the answer comes
                        // from attributes. For example, Jezik Valuta="EUR" ProcDDV="22" with text
                        // sl, called with sJezik "sl" and VrniVrednost "ProcDDV", returns "22",
                        // and any VrniVrednost other than "Valuta" returns ProcDDV.
                        if (xmlReader.Name == "Jezik")
                        {
                            // Both attributes are read before the text is checked. A Jezik element
                            // missing either one throws here, and the catch then returns the empty
                            // string.
                            Valuta = xmlReader.GetAttribute("Valuta").ToString();
                            ProcDDV = xmlReader.GetAttribute("ProcDDV").ToString();

                            while (xmlReader.NodeType != XmlNodeType.EndElement)
                            {
                                xmlReader.Read();
                                if (xmlReader.NodeType == XmlNodeType.Text)
                                {
                                    // A non-matching language leaves the flag unset, so the outer
                                    // loop moves on to the next Jezik element.
                                    if (xmlReader.Value.ToString() == sJezik)
                                    {
                                        if (VrniVrednost == "Valuta")
                                        {
                                            sVrni = Valuta;
                                        }
                                        else
                                        {
                                            sVrni = ProcDDV;
                                        }
                                        bFinish = true;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // For any other tag the first text inside the first element with that
                            // name is returned.
                            while (xmlReader.NodeType != XmlNodeType.EndElement)
                            {
                                xmlReader.Read();
                                if (xmlReader.NodeType == XmlNodeType.Text)
                                {
                                    sVrni = xmlReader.Value.ToString();
                                    bFinish = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "MasterData_VrniDefaultNastavitev_Error");
            }

            return sVrni;
        }

        /// <summary>
        /// Returns the text of the first TagName element marked isDefault="1", or an empty string
        /// when there is none or reading fails.
        /// </summary>
        public static String VrniDefaultNastavitevJezik_isDefault(string TagName)
        {
            string sVrni = "";
            bool bFinish = false;
            try
            {
                string sFile = string.Format("{0}\\DefaultValues\\DefaultValues.xml", Environment.CurrentDirectory);
                XmlReader xmlReader = XmlReader.Create(sFile);
                while (xmlReader.Read())
                {
                    if (bFinish)
                    {
                        break;
                    }

                    if ((xmlReader.Name == TagName))
                    {
                        if (xmlReader.GetAttribute("isDefault") != null)
                        {
                            if (xmlReader.GetAttribute("isDefault").ToString().Equals("1"))
                            {
                                // Only the node right after the start tag is checked. If it is not
                                // text, the search goes on with later elements.
                                xmlReader.Read();
                                if (xmlReader.NodeType == XmlNodeType.Text)
                                {
                                    sVrni = xmlReader.Value.ToString();
                                    bFinish = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "MasterData_VrniDefaultNastavitev__isDefault_Error");
            }
            return sVrni;
        }
     
        /// <summary>
        /// Copies the whole live database into the file at strDestination with the SQLite online
        /// backup API. The -1 page count copies every page in one step, with no progress callback
        /// and no retry delay.
        /// </summary>
        public static void BackupXpertDB(String strDestination)
        {
            using (System.Data.SQLite.SQLiteConnection sourceConnection = SQLConnectionSystem())
            {
                // SQLite creates the destination file if it does not exist. The using blocks
                // dispose both connections even when the backup throws.
                using (System.Data.SQLite.SQLiteConnection destinationConnection = new System.Data.SQLite.SQLiteConnection(string.Format("Data Source={0}; Version=3;",strDestination)))
                {
                    sourceConnection.Open();
                    destinationConnection.Open();

                    sourceConnection.BackupDatabase(destinationConnection, "main", "main", -1, null, 0);

                    sourceConnection.Close();
                    destinationConnection.Close();
                }
            }
        }

        /// <summary>
        /// Returns the last length characters of value. A length greater than value.Length throws.
        /// For example, Right("007", 2) gives "07", which is how day and month get their leading
        /// zero below.
        /// </summary>
        public static string Right(string value, int length)
        {
            return value.Substring(value.Length - length);
        }

        /// <summary>
        /// Replaces the database file with backupFile. The location comes from the app settings, or
        /// defaults to Data\XpertWPF.db under the current directory. Afterwards UpdateDBSchema
        /// brings the restored file to the schema the code expects.
        /// </summary>
        public static void RestoreXpertDB(String backupFile)
        {
            string sXpertWPFDbLocation = (Application.Current as App).wpf.XpertWPFDbLocation; 
            string sLokacija;
            if (string.IsNullOrEmpty(sXpertWPFDbLocation))
            {
                sLokacija = string.Format("{0}\\Data\\XpertWPF.db", Environment.CurrentDirectory);
            }
            else
            {
                sLokacija = sXpertWPFDbLocation;
            }
           
            // Opening and closing the backup file comes before anything is deleted. The open
            // throws when backupFile does not exist, so nothing is deleted then.
            System.Data.SQLite.SQLiteConnection sqliteConnection = new System.Data.SQLite.SQLiteConnection(string.Format("Data Source={0}; Version=3; FailIfMissing=True;", backupFile));
            sqliteConnection.Open();
            sqliteConnection.Close();

            if (File.Exists(sLokacija))
            {
                // The zip name is day and month padded to two digits, then hour, minute and second
                // unpadded, then the year. For example, 5 March at 14:07:09 gives
                // XpertDBbackup0503147 9 without the space, followed by the year.
                string sDestZip = string.Format("{0}\\Data\\XpertDBbackup{1}{2}{3}{4}{5}{6}.zip",Environment.CurrentDirectory, Right("00" + DateTime.Now.Day.ToString() ,2), Right("00" + DateTime.Now.Month.ToString(),2), DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, DateTime.Now.Year);
                

                using (ZipFile zip = new ZipFile())
                {
                    // The replace turns the directory string into an empty one, so the database
                    // file is stored at the root of the archive.
                    zip.AddFile(sLokacija, "..\\...\\".ToString().Replace("..\\...\\", ""));
                    zip.Save(sDestZip);
                }

                // The current file is removed only after the zip is saved, so File.Copy below
                // never meets an existing target when the database was present.
                File.Delete(sLokacija);
            }

            if (File.Exists(backupFile))
            {
                // File.Copy does not overwrite. This works because the target was just deleted or
                // never existed.
                File.Copy(backupFile, sLokacija);
            }

            UpdateDBSchema();
        }

        /// <summary>
        /// Links an old id to a new id together with an optional parent id, so the two can be
        /// carried as one value.
        /// </summary>
        private class Pair
        {
            public int oldDokSklNId { get; set; }
            public int newDokSklNId { get; set; }
            public int? IdParent { get; set; }

            public Pair(int aoldDokSklNId, int anewDokSklNId, int? aIdParent)
            {
                oldDokSklNId = aoldDokSklNId;
                newDokSklNId = anewDokSklNId;
                IdParent = aIdParent;
            }
        }
    }

    public class NakupLicenccs
    {
    }

}
