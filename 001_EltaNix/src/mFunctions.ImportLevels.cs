/*
 * Imports project documents and their level trees into the local SQLite database, or prepares them
 * for display without writing. PRT_Dok_Prt_Nivo_Vpis inserts one document and then its levels,
 * texts, attribute values, quantities, links, tax rows and attributes, handing each child the key
 * the database generated for its parent. In situation mode it recomputes quantities against a
 * previous situation and copies texts from contract levels. PRT_DokImport_VrniPRT_Nivo reads a
 * project list from a file, or takes one already built, and fills display fields and side lists.
 * ImportDocumentXML inserts the levels of an XML file or string under an existing document in one
 * transaction.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Printing;
using GemBox.Spreadsheet;
using Ionic.Zip;
using Newtonsoft.Json;
using NLog;
using SQLite;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Management;
using System.Web;
using System.Windows;
using System.Xml.Serialization;
using EltaNix.Views;
using static EltaNix.Views.PopisiViewModel;

namespace EltaNix
{
    public partial class mFunctions
    {
        /// <summary>
        /// Returns the generated key of the inserted document. The caller owns the connection: this
        /// method opens no transaction and does not close it. Children are inserted only after
        /// their parent, because each needs the parent key that the insert assigns.
        /// </summary>
        public static int PRT_Dok_Prt_Nivo_Vpis(int? _IDPro, Prt_Dok Prt_Dok, bool isDemo, SQLiteConnection db, int? _idDokParent = null, bool VpisSituacije = false, List<PRT_Nivo_TXT> nivojiPogodbaTXT = null, List<Prt_NivoPredhodnaSituacija> PredhodnaSit = null)
        {
            Prt_Dok._id_IDPro_parent = _IDPro;
            // The import time is stored as a string in the current culture's default date format.
            Prt_Dok.DatumUvoza = System.DateTime.Now.ToString();
            if (isDemo)
            {
                Prt_Dok.Dok_demo = 1;
            }
            // The parent document is set only when one is passed; otherwise any value already on
            // the object is kept.
            if (_idDokParent != null)
            {
                Prt_Dok.IDDok_parent = _idDokParent;
            }

            // A new Guid is made only when the document has none, so a Guid that came with the
            // imported data is kept.
            if (Prt_Dok.Guid == Guid.Empty)
            {
                Prt_Dok.Guid = Guid.NewGuid();
            }
            // The language default is resolved first because the currency default below is looked
            // up from the resolved language.
            if (Prt_Dok.IDS_Jez_SourceID == null || string.IsNullOrEmpty(Prt_Dok.IDS_Jez_SourceID))
            {
                Prt_Dok.IDS_Jez_SourceID = VrniDefaultNastavitevJezik_isDefault("Jezik");
            }
            if (Prt_Dok.IDS_Val_SourceID == null || string.IsNullOrEmpty(Prt_Dok.IDS_Val_SourceID))
            {
                Prt_Dok.IDS_Val_SourceID = VrniDefaultNastavitev("Jezik", Prt_Dok.IDS_Jez_SourceID, "Valuta");
            }

            db.Insert(Prt_Dok);
            int IDDok = Prt_Dok._id;
            foreach (var PRT_Dok_TXT in Prt_Dok.PRT_Dok_TXT)
            {
                PRT_Dok_TXT._id_IDDok_parent = IDDok;
                db.Insert(PRT_Dok_TXT);
            }

            // This web source cache is shared by every level of this document. It is filled from
            // the first level whose code matches a web source row, and later levels reuse it
            // without querying again.
            string WebApiSouce = string.Empty;
            int? WebApiID = null;
            string SouceCode = string.Empty;

            //vnos postavk
            foreach (var Prt_Nivo in Prt_Dok.Prt_Nivo)
            {
                Prt_Nivo._id_IDDok_parent = IDDok;

                // Only levels that carry attribute values get the web source fields. Their own
                // code is overwritten with the cached code, which is still empty when no match has
                // been found yet.
                if (Prt_Nivo.PRT_NivoWSPVred.Count > 0)
                {
                    if (string.IsNullOrEmpty(WebApiSouce))
                    {
                        PRTWPF_Web Web = db.Table<PRTWPF_Web>().Where(s => s.Code == Prt_Nivo.SifraWebApi).FirstOrDefault();
                        if (Web != null)
                        {
                            WebApiSouce = Web.Description;
                            WebApiID = Web._id;
                            SouceCode = Web.Code;
                        }
                    }
                    Prt_Nivo.XpertBazaSource = WebApiSouce;
                    Prt_Nivo.XpertWebApiWebId = WebApiID;
                    Prt_Nivo.PRTWPF_WebID = WebApiID;
                    Prt_Nivo.SifraWebApi = SouceCode;
                }

                // Situation mode rewrites the quantities as running totals plus the part that is
                // new since the previous situation, matched by the contract level id.
                if (VpisSituacije)
                {
                    Prt_NivoPredhodnaSituacija Sit = PredhodnaSit.Where(s2 => s2.IDNivoPog == Convert.ToInt32(Prt_Nivo.IDNivoPog)).FirstOrDefault();
                    // Phase 620 treats the executed quantity as the processed one. For example,
                    // with KolIzv 10 and previous KolIzv 4 and KolObr 6, the level gets KolIzv 10,
                    // KolIzvMes 6, KolObr 10 and KolObrMes 4.
                    if (Prt_Dok.IDS_Faza == 620)
                    {
                        decimal KolIzvCDK = Prt_Nivo.KolIzv == null ? 0 : Prt_Nivo.KolIzv.Value;

                        decimal? KolPredIzv = 0;
                        decimal? KolPredObr = 0;

                        if (Sit != null)
                        {
                            KolPredIzv = Sit.KolIzv == null ? 0 : Sit.KolIzv;
                            KolPredObr = Sit.KolObr == null ? 0 : Sit.KolObr;
                        }


                        decimal TrenKolIzvCDK = KolIzvCDK - KolPredIzv.Value;
                        decimal TrenKolObrCDK = KolIzvCDK - KolPredObr.Value;

                        Prt_Nivo.KolIzv = KolIzvCDK;
                        Prt_Nivo.KolIzvMes = TrenKolIzvCDK;
                        Prt_Nivo.KolObr = KolIzvCDK;
                        Prt_Nivo.KolObrMes = TrenKolObrCDK;
                    }
                    else
                    {
                        // In other phases only the processed quantity changes. For example, KolObr
                        // 10 with previous KolObr 6 gives KolObrMes 4, and KolIzv is left as it
                        // was. Without a previous situation both previous values are 0.
                        decimal KolObrCDK = Prt_Nivo.KolObr == null ? 0 : Prt_Nivo.KolObr.Value;

                        decimal? KolPredIzv = 0;
                        decimal? KolPredObr = 0;

                        if (Sit != null)
                        {
                            KolPredIzv = Sit.KolIzv == null ? 0 : Sit.KolIzv;
                            KolPredObr = Sit.KolObr == null ? 0 : Sit.KolObr;
                        }

                        decimal TrenKolObrCDK = KolObrCDK - KolPredObr.Value;

                        Prt_Nivo.KolObr = KolObrCDK;
                        Prt_Nivo.KolObrMes = TrenKolObrCDK;
                    }
                }

                // A missing VredPpd is stored as 0, never as null.
                if (Prt_Nivo.VredPpd == null)
                {
                    Prt_Nivo.VredPpd = 0;
                }

                db.Insert(Prt_Nivo);

                int IDNIV = Prt_Nivo._id;

                // Outside situation mode the level's own texts and attribute values are inserted.
                // In situation mode attribute values are skipped and the texts come from the
                // contract level instead.
                if (!VpisSituacije)
                {
                    foreach (var Prt_Nivo_TXT in Prt_Nivo.PRT_Nivo_TXT)
                    {
                        Prt_Nivo_TXT._id_IDNivo_parent = IDNIV;
                        db.Insert(Prt_Nivo_TXT);
                    }

                    foreach (var PRT_NivoWSPVred in Prt_Nivo.PRT_NivoWSPVred)
                    {
                        PRT_NivoWSPVred._IdNivo = IDNIV;
                        // Each attribute value is stamped with the insert time as a
                        // culture-formatted string.
                        PRT_NivoWSPVred.lastChange = System.DateTime.Now.ToString();
                        db.Insert(PRT_NivoWSPVred);
                    }
                }
                else
                {
                    // Contract texts are matched on the contract level id that this level points
                    // to, not on its own id.
                    List<PRT_Nivo_TXT> TxtNiv = nivojiPogodbaTXT.Where(t2 => t2.IDNivo == Prt_Nivo.IDNivoPog).ToList();
                    foreach (var Prt_Nivo_TXT in TxtNiv)
                    {
                        // A fresh object is built so the entries in the shared contract list are
                        // not given new keys or parent ids by the insert.
                        PRT_Nivo_TXT textTxt = new PRT_Nivo_TXT();

                        textTxt.DopoOpis = Prt_Nivo_TXT.DopoOpis;
                        textTxt.IDS_Jez_SourceID = Prt_Nivo_TXT.IDS_Jez_SourceID;
                        textTxt.KrOpis = Prt_Nivo_TXT.KrOpis;
                        textTxt.Opis = Prt_Nivo_TXT.Opis;
                        textTxt.OrgID = Prt_Nivo_TXT.OrgID;
                        textTxt.OrgKlj = Prt_Nivo_TXT.OrgKlj;
                        textTxt.OrgOpis = Prt_Nivo_TXT.OrgOpis;
                        textTxt.OrgOpom = Prt_Nivo_TXT.OrgOpom;
                        textTxt._id_IDNivo_parent = IDNIV;
                        // The copy carries the new row key as its parent, but the level's own
                        // IDNivo rather than the contract one.
                        textTxt.IDNivo = Prt_Nivo.IDNivo.Value;
                        // Takes the note from this item's text in the same language. If no such
                        // text exists or its note is null, the note is an empty string.
                        textTxt.Opom = Prt_Nivo.PRT_Nivo_TXT.Where(r => textTxt.IDS_Jez_SourceID == r.IDS_Jez_SourceID).Select(o => o.Opom).FirstOrDefault()?.ToString() ?? string.Empty;

                        db.Insert(textTxt);
                    }
                }
                // Quantity rows are tied to the document key, not to the new level key.
                if (Prt_Nivo.PRT_NivoKol.Count > 0)
                {
                    foreach (var NivoKol in Prt_Nivo.PRT_NivoKol)
                    {
                        NivoKol._id_dok_Parent = IDDok;
                        db.Insert(NivoKol);
                    }
                }
            }

            // Links are inserted only outside situation mode. Tax rows and attributes below are
            // inserted in both modes.
            if (!VpisSituacije)
            {
                foreach (var NivoPov in Prt_Dok.PRT_NivoPov)
                {
                    NivoPov._id_IDDok_parent = IDDok;
                    db.Insert(NivoPov);
                }
            }

            foreach (var DokDdv in Prt_Dok.PRT_DokDdv)
            {
                DokDdv._id_IDDok_parent = IDDok;
                db.Insert(DokDdv);
            }

            foreach (var DokAtr in Prt_Dok.PRT_DokAtr)
            {
                DokAtr._id_IDDok_parent = IDDok;
                // Trailing spaces are removed from the attribute code before it is stored.
                DokAtr.SifAtr = DokAtr.SifAtr.TrimEnd();
                db.Insert(DokAtr);
            }

            return IDDok;
        }

        /// <summary>
        /// Nothing is written to the database here; the connection is used only to look up web
        /// sources. When P1 is given, Path is ignored. Exceptions are logged and swallowed, so the
        /// caller gets whatever was filled in before the failure, possibly an empty result object.
        /// </summary>
        public static UvozDat_Objekti PRT_DokImport_VrniPRT_Nivo(string Path, bool SinhronizacijaPonudba, Prt_ProList P1 = null)
        {

            var Prt_Nivo_F = new ObservableCollection<Prt_Nivo>();
            UvozDat_Objekti Vrni = new UvozDat_Objekti();

            // The current culture name picks the text language for display fields, and it is
            // compared with IDS_Jez_SourceID.
            string Jezik = (Application.Current as App).pCulture.ToString();
            SQLiteConnection db = SQLConnection();
            Prt_ProList Prt_ProV;
            List<PRT_Nivo_TXT> lPrtNivoTxt = new List<PRT_Nivo_TXT>();
            List<PRT_NivoWSPVred> lPrtNivoWSP = new List<PRT_NivoWSPVred>();
            List<PRT_NivoPov> lPrtNivoPov = new List<PRT_NivoPov>();

            try
            {
                if (P1 == null) //uvoz dokumenta
                {
                    Prt_ProV = ReadData<Prt_ProList>(Path);
                }
                else //vracanje medtoda - sinhronizacija ponudbe
                {
                    Prt_ProV = P1;
                }

                foreach (var Prt_Pgr in Prt_ProV.Prt_Pro)
                {
                    foreach (Prt_Dok dok in Prt_Pgr.Prt_Dok)
                    {
                        // The link list is replaced, not appended, so the last document that has
                        // links supplies it.
                        if (SinhronizacijaPonudba && dok.PRT_NivoPov.Count > 0)
                        {
                            lPrtNivoPov = dok.PRT_NivoPov;
                        }
                        // The web source cache is reset for each document and works as it does in
                        // PRT_Dok_Prt_Nivo_Vpis. Here a null attribute list is also tolerated.
                        string WebApiSouce = string.Empty;
                        int? WebApiID = null;
                        string SouceCode = string.Empty;
                        //uvoz nivo i
                        foreach (Prt_Nivo Prt_Nivo in dok.Prt_Nivo)
                        {
                            if (Prt_Nivo.PRT_NivoWSPVred != null && Prt_Nivo.PRT_NivoWSPVred.Count > 0)
                            {
                                if (string.IsNullOrEmpty(WebApiSouce))
                                {
                                    PRTWPF_Web Web = db.Table<PRTWPF_Web>().Where(s => s.Code == Prt_Nivo.SifraWebApi).FirstOrDefault();
                                    if (Web != null)
                                    {
                                        WebApiSouce = Web.Description;
                                        WebApiID = Web._id;
                                        SouceCode = Web.Code;
                                    }
                                }
                                Prt_Nivo.XpertBazaSource = WebApiSouce;
                                Prt_Nivo.XpertWebApiWebId = WebApiID;
                                Prt_Nivo.PRTWPF_WebID = WebApiID;
                                Prt_Nivo.SifraWebApi = SouceCode;

                                if (SinhronizacijaPonudba)
                                {
                                    // This serialises the attribute values into the WSP JSON
                                    // field.
                                    Prt_Nivo.PRT_NivoWSPVred_json = JsonConvert.SerializeObject(Prt_Nivo.PRT_NivoWSPVred);

                                    // The copies take OrgID and OrgKlj from the level and are only
                                    // collected for the caller, not inserted.
                                    foreach (var PRT_NivoWSPVred in Prt_Nivo.PRT_NivoWSPVred)
                                    {
                                        PRT_NivoWSPVred PRT_NivoWSPVredNew = new PRT_NivoWSPVred();

                                        PRT_NivoWSPVredNew.IDNivo = Prt_Nivo.IDNivo;
                                        PRT_NivoWSPVredNew.IDS_VrsDel = PRT_NivoWSPVred.IDS_VrsDel;
                                        PRT_NivoWSPVredNew.IDWSPGru = PRT_NivoWSPVred.IDWSPGru;
                                        PRT_NivoWSPVredNew.IDWSPKor = PRT_NivoWSPVred.IDWSPKor;
                                        PRT_NivoWSPVredNew.IDWSPSkup = PRT_NivoWSPVred.IDWSPSkup;
                                        PRT_NivoWSPVredNew.IDWSPVred = PRT_NivoWSPVred.IDWSPVred;

                                        PRT_NivoWSPVredNew.Vred = PRT_NivoWSPVred.Vred;
                                        PRT_NivoWSPVredNew.Dopo = PRT_NivoWSPVred.Dopo;
                                        PRT_NivoWSPVredNew.OrgID = Prt_Nivo.OrgID;
                                        PRT_NivoWSPVredNew.OrgKlj = Prt_Nivo.OrgKlj;

                                        lPrtNivoWSP.Add(PRT_NivoWSPVredNew);
                                    }
                                }
                            }
                            if (SinhronizacijaPonudba)
                            {
                                foreach (var Prt_Nivo_TXT in Prt_Nivo.PRT_Nivo_TXT)
                                {
                                    PRT_Nivo_TXT TxtNew = new PRT_Nivo_TXT();
                                    TxtNew.IDNivo = Prt_Nivo.IDNivo.Value;
                                    // Null or empty text fields become empty strings in the
                                    // copies. OrgOpis is also HTML-decoded.
                                    TxtNew.Opom = string.IsNullOrEmpty(Prt_Nivo_TXT.Opom) ? string.Empty : Prt_Nivo_TXT.Opom;
                                    TxtNew.IDS_Jez_SourceID = string.IsNullOrEmpty(Prt_Nivo_TXT.IDS_Jez_SourceID) ? string.Empty : Prt_Nivo_TXT.IDS_Jez_SourceID;
                                    TxtNew.KrOpis = string.IsNullOrEmpty(Prt_Nivo_TXT.KrOpis) ? string.Empty : Prt_Nivo_TXT.KrOpis;
                                    TxtNew.Opis = string.IsNullOrEmpty(Prt_Nivo_TXT.Opis) ? string.Empty : Prt_Nivo_TXT.Opis;
                                    TxtNew.OrgOpom = string.IsNullOrEmpty(Prt_Nivo_TXT.OrgOpom) ? string.Empty : Prt_Nivo_TXT.OrgOpom;
                                    TxtNew.OrgID = Prt_Nivo.OrgID;
                                    TxtNew.OrgKlj = Prt_Nivo.OrgKlj;
                                    TxtNew.DopoOpis = string.IsNullOrEmpty(Prt_Nivo_TXT.DopoOpis) ? string.Empty : Prt_Nivo_TXT.DopoOpis; ;
                                    TxtNew.OrgOpis = string.IsNullOrEmpty(Prt_Nivo_TXT.OrgOpis) ? string.Empty : System.Web.HttpUtility.HtmlDecode(Prt_Nivo_TXT.OrgOpis);

                                    lPrtNivoTxt.Add(TxtNew);

                                    // When a text is in the current language, the level's own
                                    // descriptions are replaced from the copy.
                                    if (TxtNew.IDS_Jez_SourceID == Jezik)
                                    {
                                        Prt_Nivo.Opis = TxtNew.Opis;
                                        Prt_Nivo.KrOpis = TxtNew.KrOpis;
                                    }
                                }
                                // The JSON holds the level's original text objects, not the
                                // normalised copies.
                                Prt_Nivo.PRT_Nivo_Txt_json = JsonConvert.SerializeObject(Prt_Nivo.PRT_Nivo_TXT);
                            }
                            // The icon is the level image for level type Nivo and the item image
                            // for every other type.
                            if (Prt_Nivo.IDS_NivoTip == (int)DataAccess.NivoTip.Nivo)
                            {
                                Prt_Nivo.ImagePath = "/EltaNix;component/Image/10_B_P_nivoji.png";
                            }
                            else
                            {
                                Prt_Nivo.ImagePath = "/EltaNix;component/Image/11_N_B_postavka.png";

                            }
                            // The display text falls back to the first text when none is in the
                            // current language.
                            var TxtV = Prt_Nivo.PRT_Nivo_TXT.Where(t => t.IDS_Jez_SourceID == Jezik).FirstOrDefault();

                            if (TxtV == null)
                            {
                                TxtV = Prt_Nivo.PRT_Nivo_TXT.FirstOrDefault();
                            }

                            // For example, Sif "1.2  " and Opis "Walls " give "1.2 - Walls"; a
                            // null part becomes an empty string.
                            Prt_Nivo.WBSOpis = string.Format("{0} - {1}", Prt_Nivo.Sif == null ? "" : Prt_Nivo.Sif.TrimEnd(), TxtV.Opis == null ? "" : TxtV.Opis.TrimEnd());
                            // KrOpis is overwritten from the chosen text, which replaces any value
                            // set from the copies above.
                            Prt_Nivo.KrOpis = TxtV.KrOpis;

                            Prt_Nivo_F.Add(Prt_Nivo);
                        }

                        // These are reassigned for each document, but PrtNivoI is one collection
                        // that gathers levels from all documents of all projects.
                        Vrni.PrtProList = Prt_ProV;
                        Vrni.PrtNivoI = Prt_Nivo_F;
                        if (SinhronizacijaPonudba)
                        {
                            Vrni.lPrtNivoPov = lPrtNivoPov;
                            Vrni.lPrtNivoTxt = lPrtNivoTxt;
                            Vrni.lPrtNivoWSP = lPrtNivoWSP;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "UvozProjekta_ImportDocumentError");
            }
            finally
            {
                // The connection opened by this method is always closed, whether the import
                // succeeded or not.
                db.Close();
            }
            return Vrni;
        }

        /// <summary>
        /// Returns true only after every insert has been committed. Any exception is logged, the
        /// writes are rolled back and false is returned.
        /// </summary>
        public static bool ImportDocumentXML(string Path, bool isDemo, string demoXML, string WBS, int _IDDok, int _IDPro)
        {
            bool Vrni = false;
            Prt_ProList Prt_ProV;

            List<string> WBSSeznam = WBS.Split(';').ToList();
            SQLiteConnection db = SQLConnection();

            try
            {
                nlog.Info("UvozNivojaXML_ZačetekBranjaXMLDat");
                // A demo import parses the XML held in demoXML instead of reading the file at
                // Path.
                if (!isDemo) //ce je XML datoteka
                {
                    Prt_ProV = ReadData<Prt_ProList>(Path);
                }
                else //ce je string XML - Demo
                {
                    Prt_ProV = XMLToObject<Prt_ProList>(demoXML);
                }
                nlog.Info("UvozProjekta_KonecBranjaXMLDat");

                // The transaction starts after parsing, so a file that cannot be parsed leaves the
                // database untouched.
                db.BeginTransaction();
                foreach (var Prt_Pgr in Prt_ProV.Prt_Pro)
                {
                    foreach (Prt_Dok dok in Prt_Pgr.Prt_Dok)
                    {
                        string WebApiSouce = string.Empty;
                        int? WebApiID = null;
                        string SouceCode = string.Empty;
                        foreach (Prt_Nivo Prt_Nivo in dok.Prt_Nivo)
                        {
                            // Every level from every document in the file is attached to the
                            // single existing document _IDDok.
                            Prt_Nivo._id_IDDok_parent = _IDDok;

                            if (Prt_Nivo.PRT_NivoWSPVred.Count > 0)
                            {
                                if (string.IsNullOrEmpty(WebApiSouce))
                                {
                                    PRTWPF_Web Web = db.Table<PRTWPF_Web>().Where(s => s.Code == Prt_Nivo.SifraWebApi).FirstOrDefault();
                                    if (Web != null)
                                    {
                                        WebApiSouce = Web.Description;
                                        WebApiID = Web._id;
                                        SouceCode = Web.Code;
                                    }
                                }
                                Prt_Nivo.XpertBazaSource = WebApiSouce;
                                Prt_Nivo.XpertWebApiWebId = WebApiID;
                                Prt_Nivo.PRTWPF_WebID = WebApiID;
                                Prt_Nivo.SifraWebApi = SouceCode;
                            }

                            //vnos v tabelo PRT_Nivo
                            db.Insert(Prt_Nivo);
                            // The key generated by the insert becomes the parent of the level's
                            // texts and attribute values.
                            int IDNIV = Prt_Nivo._id;

                            foreach (var Prt_Nivo_TXT in Prt_Nivo.PRT_Nivo_TXT)
                            {
                                Prt_Nivo_TXT._id_IDNivo_parent = IDNIV;
                                db.Insert(Prt_Nivo_TXT);
                            }
                            foreach (var PRT_NivoWSPVred in Prt_Nivo.PRT_NivoWSPVred)
                            {
                                PRT_NivoWSPVred._IdNivo = IDNIV;
                                PRT_NivoWSPVred.lastChange = System.DateTime.Now.ToString();
                                db.Insert(PRT_NivoWSPVred);
                            }
                        }
                        // Links from each source document are also attached to _IDDok.
                        foreach (var NivoPov in dok.PRT_NivoPov)
                        {
                            NivoPov._id_IDDok_parent = _IDDok;
                            db.Insert(NivoPov);
                        }
                    }
                }
                // Only the commit makes the rows visible; if it is never reached, the rollback
                // below discards every row inserted above.
                db.Commit();
                Vrni = true;
            }
            catch (Exception ex)
            {
                db.Rollback();
                nlog.Error(ex, "UvozProjekta_ImportDocumentError");
            }
            finally
            {
                db.Close();
            }
            return Vrni;
        }
    }
}
