/*
 * Reconciles the items of one document stored in a local SQLite database with an imported list of
 * items, matching the two sides by the pair OrgID and OrgKlj rather than by IDNivo.
 * SinhronizacijaPodatkov compares prices, quantities, units, item type, parent and order, texts
 * per language, WSP values and base links. It records each difference in the DataTables and object
 * lists of a shared Tabele and marks the local items with syn_ flags. SinhronizirajPodatke then
 * reads those lists from the same Tabele and writes them in a single transaction, so it must be
 * called after the comparison. Splash-screen messages report progress through both steps.
 */
using DevExpress.Mvvm;
using NLog;
using SQLite;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Windows;
using EltaNix.Properties;

namespace EltaNix.Data
{
    /// <summary>
    /// Static helpers only. The two public methods are connected through the Tabele that the first
    /// fills and the second reads.
    /// </summary>
    public static class Sinhronizacija
    {
        /// <summary>
        /// Used only when writing fails in SinhronizirajPodatke.
        /// </summary>
        private static Logger nlog = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Compares the imported items lPrtNivo with the items stored for document IDDok. It
        /// returns the local items, flagged and updated in memory, followed by any new items to
        /// insert. Nothing is written to the database here; every difference goes into t for
        /// SinhronizirajPodatke. The option list decides which kinds of difference are examined.
        /// Any exception hides the splash screen and is rethrown as a plain Exception that names
        /// the source file and line of the innermost frame.
        /// </summary>
        public static List<Prt_Nivo> SinhronizacijaPodatkov(List<Prt_Nivo> lPrtNivo, List<PRT_S_XML_SezAkcPrm> lPRT_S_XML_SezAkcPrm, ref Tabele t, int IDDok, ISplashScreenService SplashScreenManager2, List<PRT_Nivo_TXT> lPrtNivoTxt, List<PRT_NivoWSPVred> lPrtNivoWSP, List<PRT_NivoPov> lPrtNivoPov)
        {

            // Holds the local items of the document. It becomes the return value after the new
            // items are appended to its end.
            List<Prt_Nivo> lPrtNivoDokXPERT = new List<Prt_Nivo>();

            SQLiteConnection db = mFunctions.SQLConnection();
            try
            {
                // Each option is looked up by name. An option missing from the list reads as
                // false. "StrukturaDodaj" switches on adding new items.
                bool Dodaj = lPRT_S_XML_SezAkcPrm.Where(x => x.Prm == "StrukturaDodaj").Select(n => n.PrivVred).FirstOrDefault();
                // Each remaining option uses the same lookup. If an option name appears twice, the
                // first entry's value is used.
                bool Brisi = lPRT_S_XML_SezAkcPrm.Where(x => x.Prm == "StrukturaBrisi").Select(n => n.PrivVred).FirstOrDefault();
                bool CenaPpd = lPRT_S_XML_SezAkcPrm.Where(x => x.Prm == "CenaPpd").Select(n => n.PrivVred).FirstOrDefault();
                bool CenaFix = lPRT_S_XML_SezAkcPrm.Where(x => x.Prm == "CenaFix").Select(n => n.PrivVred).FirstOrDefault();
                bool Kol = lPRT_S_XML_SezAkcPrm.Where(x => x.Prm == "Kol").Select(n => n.PrivVred).FirstOrDefault();
                bool EM = lPRT_S_XML_SezAkcPrm.Where(x => x.Prm == "EM").Select(n => n.PrivVred).FirstOrDefault();
                bool TipPostavke = lPRT_S_XML_SezAkcPrm.Where(x => x.Prm == "TipPostavke").Select(n => n.PrivVred).FirstOrDefault();
                // Whether base links are synchronised is stored on t, because SinhronizirajPodatke
                // uses it to decide which stored links to delete.
                t.SinhronizacijaPovezav = TipPostavke;
                bool Opis = lPRT_S_XML_SezAkcPrm.Where(x => x.Prm == "Opis").Select(n => n.PrivVred).FirstOrDefault();
                bool WSP = lPRT_S_XML_SezAkcPrm.Where(x => x.Prm == "WSP").Select(n => n.PrivVred).FirstOrDefault();
                bool Struktura = lPRT_S_XML_SezAkcPrm.Where(x => x.Prm == "Struktura").Select(n => n.PrivVred).FirstOrDefault();

                // The DataTables are emptied at the start of each run. The object lists on t are
                // only appended to in this method and are not cleared here.
                t.tsyncCenaPpd.Rows.Clear();
                t.tsyncCenaFix.Rows.Clear();
                t.tsyncKol.Rows.Clear();
                t.tsyncEM.Rows.Clear();
                t.tsyncTipPostavke.Rows.Clear();
                t.tsyncIDNivoPrej.Rows.Clear();
                t.tsyncZap.Rows.Clear();
                t.tsyncOpis.Rows.Clear();
                t.tsyncWSP.Rows.Clear();
                t.tsyncNivoPov.Rows.Clear();
                t.tPRT_Nivo.Rows.Clear();
                t.tNivojiBrisanje.Rows.Clear();

                SplashScreenManager2.ShowSplashScreen(Resources.Sinh1_7.ToString());
                // Loads the document's local items without their texts or WSP values; texts and
                // values are read by separate queries below.
                lPrtNivoDokXPERT = db.Table<Prt_Nivo>().Where(t2 => t2._id_IDDok_parent == IDDok).ToList();

                // NivojiInsert holds incoming items with no local match, and NivojiBrisanje holds
                // the IDNivo of local items with no incoming match. InsertBrisanjeIDNivo holds the
                // incoming IDNivo of the items to insert; it is used later to leave out texts and
                // WSP values that travel with a new item.
                List<Prt_Nivo> NivojiInsert = new List<Prt_Nivo>();
                List<int?> NivojiBrisanje = new List<int?>();
                List<int?> InsertBrisanjeIDNivo = new List<int?>();

                // Holds the key of the parent of the item being inserted, carried between loop
                // iterations so that siblings can reuse it.
                string P_OrgKlj = string.Empty;
                long? P_OrgID = null;
                long? P_IDNivoPrej = null;

                SplashScreenManager2.ShowSplashScreen(Resources.Sinh2_7.ToString());
                if (Dodaj)
                {
                    // An incoming item counts as new only if no local item has both the same OrgID
                    // and the same OrgKlj; a match on only one of the two is not enough.
                    NivojiInsert = lPrtNivo.Where(x => !lPrtNivoDokXPERT.Any(z => z.OrgID.Equals(x.OrgID) && z.OrgKlj.Equals(x.OrgKlj))).ToList();
                    foreach (Prt_Nivo n in NivojiInsert)
                    {
                        n.syn_Insert = true;
                        // The parent lookup is skipped while P_IDNivoPrej equals the item's parent
                        // ID; P_OrgKlj and P_OrgID then still hold that parent's key. For a first
                        // item with no parent, both sides are null, so the empty key and null
                        // OrgID set above are kept.
                        if (!P_IDNivoPrej.Equals(n.IDNivoPrej))
                        {
                            P_IDNivoPrej = n.IDNivoPrej;
                            // The parent is searched for among the incoming items by IDNivo. If it
                            // is not there, the item gets an empty parent key and a null parent
                            // OrgID, the same as a top-level item.
                            Prt_Nivo f = lPrtNivo.Where(x => x.IDNivo.Equals(n.IDNivoPrej)).FirstOrDefault();
                            if (f == null)
                            {
                                P_OrgKlj = string.Empty;
                                P_OrgID = null;
                            }
                            else
                            {
                                P_OrgKlj = f.OrgKlj;
                                P_OrgID = f.OrgID;
                            }
                        }


                        // The row lists the item's own fields, then its own key, then its parent's
                        // key.
                        t.tPRT_Nivo.Rows.Add(n.IDNivo, n.IDNivoPrej, n.IDNivoPrejCase, n.IDS_NivoVrs, n.IDS_NivoTip,
                                            n.Sif, n.IDS_MerEnot_SourceID, n.Kol, n.CenaPpd, n.DdvProc, n.DdvProcLas,
                                            n.Zap, n.VredPpd, n.IDS_NivoPostTip, n.ZapDok, n.Globina, n.ODS, n.ODSLas,
                                            n.VarsProc, n.VarsProcLas, n.Lock, n.LockChld, n.SifraWebApi, n.PRT_Nivo_Txt_json, n.PRT_NivoWSPVred_json, n.OznWSP, n.OrgKlj, n.OrgID, P_OrgKlj, P_OrgID);
                        // The parent key is stored on the item because SinhronizirajPodatke finds
                        // the parent by this key, both in its insert loop and in its final parent
                        // fix-up.
                        n.OrgID_parent = P_OrgID;
                        n.OrgKlj_parent = P_OrgKlj;
                        t.lPrt_Nivo_Dodaj.Add(n);
                        // IDNivo must have a value here. Reading Value on a null IDNivo throws,
                        // and the outer handler ends the run.
                        InsertBrisanjeIDNivo.Add(n.IDNivo.Value);
                    }
                }


                SplashScreenManager2.ShowSplashScreen(Resources.Sinh3_7.ToString());
                if (Brisi)
                {
                    // When Brisi is off, t.lPrt_Nivo_Brisi is not assigned here and keeps whatever
                    // list t already holds. SinhronizirajPodatke deletes every item in that list.
                    t.lPrt_Nivo_Brisi = lPrtNivoDokXPERT.Where(x => !lPrtNivo.Any(z => z.OrgID.Equals(x.OrgID) && z.OrgKlj.Equals(x.OrgKlj))).ToList();
                    foreach (Prt_Nivo n in t.lPrt_Nivo_Brisi)
                    {
                        // These IDNivo values let the text step leave deleted items' texts out of
                        // the text deletions, and let the final loop flag these items.
                        NivojiBrisanje.Add(n.IDNivo);
                    }
                }

                SplashScreenManager2.ShowSplashScreen(Resources.Sinh4_7_Branje.ToString());
                // Reads the texts stored for every item of the document, joined to their item so
                // that each text carries the item's IDNivo, OrgID and OrgKlj. ifnull turns missing
                // values into empty strings, so the local side of each Equals comparison below is
                // never null.
                List<PRT_Nivo_TXT> lPrtNivoTXTXpert = db.Query<PRT_Nivo_TXT>(@"select t._id, n.idnivo, n.orgid, ifnull(n.OrgKlj,'') as OrgKlj, ifnull(t.krOpis,'') as krOpis, ifnull(t.OrgOpom,'') as OrgOpom, ifnull(t.Opom,'') as Opom, 
                                                                                                ifnull(t.DopoOpis,'') as DopoOpis, ifnull(t.Opis,'') as Opis, ifnull(t.IDS_Jez_SourceID,'') as IDS_Jez_SourceID, ifnull(t.OrgOpis,'') as OrgOpis
                                                                                                from PRT_Nivo n
                                                                                                inner join PRT_Nivo_TXT t on t._id_idnivo_parent = n._id
                                                                                                where n._id_iddok_parent = ?", IDDok).ToList();
                // OrgOpis is HTML-decoded, and CRLF is turned into LF, on both sides. A difference
                // only in entity encoding or line endings is then not reported as a change; for
                // example "a &amp; b\r\nc" becomes "a & b\nc".
                foreach (var x in lPrtNivoTXTXpert)
                {
                    if (!string.IsNullOrEmpty(x.OrgOpis))
                    {
                        x.OrgOpis = HttpUtility.HtmlDecode(x.OrgOpis).Replace("\r\n", "\n");
                    }
                }

                foreach (PRT_Nivo_TXT x in lPrtNivoTxt)
                {
                    if (!string.IsNullOrEmpty(x.OrgOpis))
                    {
                        x.OrgOpis = HttpUtility.HtmlDecode(x.OrgOpis).Replace("\r\n", "\n");
                    }
                }

                // Texts are compared per item key and language (IDS_Jez_SourceID) and sorted into
                // three groups: changed, present only locally, and present only in the import.
                if (Opis)
                {
                    SplashScreenManager2.ShowSplashScreen(Resources.Sinh4_7_Spr);
                    // Selects incoming texts whose local counterpart, with the same key and
                    // language, differs in at least one of the six fields.
                    List<PRT_Nivo_TXT> lPrtNivoTxtRazlike = lPrtNivoTxt.Where(x => lPrtNivoTXTXpert.Any(f => f.OrgID.Equals(x.OrgID) && f.OrgKlj.Equals(x.OrgKlj) && f.IDS_Jez_SourceID.Equals(x.IDS_Jez_SourceID) &&
                                                                                                                             (
                                                                                                                                 !f.Opis.Equals(x.Opis) ||
                                                                                                                                 !f.KrOpis.Equals(x.KrOpis) ||
                                                                                                                                 !f.OrgOpom.Equals(x.OrgOpom) ||
                                                                                                                                 !f.Opom.Equals(x.Opom) ||
                                                                                                                                 !f.DopoOpis.Equals(x.DopoOpis) || 
                                                                                                                                 !f.OrgOpis.Equals(x.OrgOpis)))).ToList();

                    List<PRT_Nivo_TXT> NivojiLastXpert;
                    SplashScreenManager2.ShowSplashScreen(Resources.Sinh4_7_Bris.ToString());
                    // Local texts with no incoming counterpart are to be deleted. When Brisi is
                    // on, texts of items already scheduled for deletion are left out, since those
                    // texts are removed with their item.
                    if (!Brisi)
                    {
                        NivojiLastXpert = lPrtNivoTXTXpert.Where(x => !lPrtNivoTxt.Any(f => f.OrgID.Equals(x.OrgID) && f.OrgKlj.Equals(x.OrgKlj) && f.IDS_Jez_SourceID.Equals(x.IDS_Jez_SourceID))).ToList();
                    }
                    else
                    {
                        NivojiLastXpert = lPrtNivoTXTXpert.Where(x => !lPrtNivoTxt.Any(f => f.OrgID.Equals(x.OrgID) && f.OrgKlj.Equals(x.OrgKlj) && f.IDS_Jez_SourceID.Equals(x.IDS_Jez_SourceID)) &&
                                                                !NivojiBrisanje.Any(b => b.Value.Equals(x.IDNivo))
                                                            ).ToList();

                    }

                    List<PRT_Nivo_TXT> NivojiLast;
                    SplashScreenManager2.ShowSplashScreen(Resources.Sinh4_7_Dod.ToString());
                    // Incoming texts with no local counterpart are to be added. When Dodaj is on,
                    // texts of items about to be inserted are left out, because they arrive with
                    // the new item.
                    if (!Dodaj)
                    {
                        NivojiLast = lPrtNivoTxt.Where(x => !lPrtNivoTXTXpert.Any(f => f.OrgID.Equals(x.OrgID) && f.OrgKlj.Equals(x.OrgKlj) && f.IDS_Jez_SourceID.Equals(x.IDS_Jez_SourceID))).ToList();
                    }
                    else
                    {
                        NivojiLast = lPrtNivoTxt.Where(x => !lPrtNivoTXTXpert.Any(f => f.OrgID.Equals(x.OrgID) && f.OrgKlj.Equals(x.OrgKlj) && f.IDS_Jez_SourceID.Equals(x.IDS_Jez_SourceID)) &&
                                                                !NivojiInsert.Any(b => b.OrgID.Equals(x.OrgID) && b.OrgKlj.Equals(x.OrgKlj))).ToList();
                    }

                    // sinhNivo collects each item key whose texts change, once per key. Old_OrgID
                    // and old_OrgKlj remember the previous key, so consecutive texts of the same
                    // item skip the search in sinhNivo.
                    List<PRT_Nivo_TXT> sinhNivo = new List<PRT_Nivo_TXT>();
                    Nullable<int> Old_OrgID = new Nullable<int>();
                    string old_OrgKlj = string.Empty;
                    bool isFirst = true;

                    SplashScreenManager2.ShowSplashScreen(Resources.Sinh4_7_Pripr.ToString());
                    try
                    {
                        foreach (PRT_Nivo_TXT n in lPrtNivoTxtRazlike)
                        {
                            // The column before the key is the action code: 0 for a changed text,
                            // 1 for a deleted one and 2 for an added one, as set in the three
                            // loops of this step.
                            t.tsyncOpis.Rows.Add(n.IDNivo, n.IDS_Jez_SourceID, n.Opis, n.KrOpis, n.OrgOpis, n.OrgOpom, n.Opom, n.DopoOpis, 0, n.OrgID, n.OrgKlj);
                            // The local counterpart supplies the row key _id that the update in
                            // SinhronizirajPodatke looks up.
                            PRT_Nivo_TXT nteXpert = lPrtNivoTXTXpert.Where(r => (r.OrgID == n.OrgID) && (r.OrgKlj == n.OrgKlj) && (r.IDS_Jez_SourceID == n.IDS_Jez_SourceID)).FirstOrDefault();
                            if (nteXpert != null)
                            {
                                // The update carries only the local row key and the new field
                                // values. Opom is copied into this object as well.
                                t.lPrt_Nivo_txt_Spremenjeni.Add(
                                    new PRT_Nivo_TXT()
                                    {
                                        _id = nteXpert._id,
                                        Opis = n.Opis,
                                        KrOpis = n.KrOpis,
                                        OrgOpis = n.OrgOpis,
                                        OrgOpom = n.OrgOpom,
                                        Opom = n.Opom,
                                        DopoOpis = n.DopoOpis
                                    });
                            }



                            // When a text has the same item key as the previous one, the loop goes
                            // straight to the next text.
                            if (!isFirst)
                            {
                                if ((Old_OrgID == n.OrgID) && (old_OrgKlj == n.OrgKlj))
                                {
                                    continue;
                                }
                            }
                            isFirst = false;
                            Old_OrgID = n.OrgID;
                            old_OrgKlj = n.OrgKlj;
                            PRT_Nivo_TXT nt = sinhNivo.Where(x => (x.OrgID == Old_OrgID) && (x.OrgKlj == old_OrgKlj)).FirstOrDefault();
                            if (nt == null)
                            {
                                var add = new PRT_Nivo_TXT();
                                add.OrgID = n.OrgID;
                                add.OrgKlj = n.OrgKlj;
                                sinhNivo.Add(add);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    // A deleted text is recorded with only its local _id, which
                    // SinhronizirajPodatke uses to find and delete the row.
                    isFirst = true;
                    foreach (PRT_Nivo_TXT n in NivojiLastXpert)
                    {
                        t.tsyncOpis.Rows.Add(n.IDNivo, n.IDS_Jez_SourceID, n.Opis, n.KrOpis, n.OrgOpis, n.OrgOpom, n.Opom, n.DopoOpis, 1, n.OrgID, n.OrgKlj);
                        t.lPrt_Nivo_txt_Brisani.Add(new PRT_Nivo_TXT() { _id = n._id });
                        int o = 1;
                        if (o == 1)
                        {
                            isFirst = false;
                            Old_OrgID = n.OrgID;
                            old_OrgKlj = n.OrgKlj;

                            // Each deleted text's item key is checked against sinhNivo on every
                            // pass and added if it is not there yet.
                            PRT_Nivo_TXT nt = sinhNivo.Where(x => (x.OrgID == Old_OrgID) && (x.OrgKlj == old_OrgKlj)).FirstOrDefault();

                            if (nt == null)
                            {
                                var add = new PRT_Nivo_TXT();
                                add.OrgID = n.OrgID;
                                add.OrgKlj = n.OrgKlj;
                                sinhNivo.Add(add);
                            }
                        }
                    }

                    // InsertBrisanjeIDNivo holds the incoming IDNivo of the items being inserted.
                    // It stays empty when Dodaj is off, and then no text is skipped.
                    int Brisi_count = InsertBrisanjeIDNivo.Count();
                    isFirst = true;
                    foreach (PRT_Nivo_TXT n in NivojiLast)
                    {
                        if (Brisi_count > 0)
                        {
                            // The check uses the text's incoming IDNivo, the same numbering that
                            // InsertBrisanjeIDNivo was filled with.
                            if (InsertBrisanjeIDNivo.Contains(n.IDNivo))
                            {
                                continue;
                            }
                        }
                        t.tsyncOpis.Rows.Add(n.IDNivo, n.IDS_Jez_SourceID, n.Opis, n.KrOpis, n.OrgOpis, n.OrgOpom, n.Opom, n.DopoOpis, 2, n.OrgID, n.OrgKlj);
                        // An added text is attached to the local item with the same key: its
                        // parent key is that item's _id, and its IDNivo is that item's IDNivo. If
                        // no such local item exists, only the DataTable row is written.
                        Prt_Nivo niXpert = lPrtNivoDokXPERT.Where(r => (r.OrgID == n.OrgID) && (r.OrgKlj == n.OrgKlj)).FirstOrDefault();
                        if (niXpert != null)
                        {
                            t.lPrt_Nivo_txt_Dodani.Add(new PRT_Nivo_TXT()
                            {
                                _id_IDNivo_parent = niXpert._id,
                                IDNivo = niXpert.IDNivo.Value,
                                IDS_Jez_SourceID = n.IDS_Jez_SourceID,
                                Opis = n.Opis,
                                KrOpis = n.KrOpis,
                                OrgOpis = n.OrgOpis,
                                OrgOpom = n.OrgOpom,
                                DopoOpis = n.DopoOpis
                            });
                        }
                        int o = 1;
                        if (o == 1)
                        {
                            isFirst = false;
                            Old_OrgID = n.OrgID;
                            old_OrgKlj = n.OrgKlj;
                            PRT_Nivo_TXT nt = sinhNivo.Where(x => (x.OrgID == Old_OrgID) && (x.OrgKlj == old_OrgKlj)).FirstOrDefault();
                            if (nt == null)
                            {
                                var add = new PRT_Nivo_TXT();
                                add.OrgID = n.OrgID;
                                add.OrgKlj = n.OrgKlj;
                                sinhNivo.Add(add);
                            }
                        }
                    }
                    // Every local item whose key was collected gets syn_updOpis, whether its texts
                    // were changed, deleted or added.
                    foreach (PRT_Nivo_TXT n in sinhNivo)
                    {
                        Prt_Nivo ni = lPrtNivoDokXPERT.Where(r => (r.OrgID == n.OrgID) && (r.OrgKlj == n.OrgKlj)).FirstOrDefault();
                        if (ni != null)
                        {
                            ni.syn_updOpis = true;
                        }
                    }
                }


                SplashScreenManager2.ShowSplashScreen(Resources.Sinh5_7.ToString());
                // WSP values are compared only when the import carries at least one. With an empty
                // import list, local values are neither compared nor deleted.
                if (WSP)
                {
                    if (lPrtNivoWSP.Count > 0)
                    {
                        Nullable<int> Old_OrgID = new Nullable<int>();

                        // Reads the local WSP values of the document's items, joined so that each
                        // value carries its item's OrgID and OrgKlj.
                        List<PRT_NivoWSPVred> lPrtNivoWSPXpert = db.Query<PRT_NivoWSPVred>(
                                                                    @"select n.Orgid, n.OrgKlj, w.IDWSPVred, w.Dopo, w.Vred, w.IDS_VrsDel, w.IDWSPGru, w.IDWSPSkup, w.IDWSPKor, w._id
                                                                                                                                                    from PRT_Nivo n
                                                                                                                                                    inner
                                                                                                                                                    join PRT_NivoWSPVred w on w._IdNivo = n._id
                                                                                                                                                    where n._id_iddok_parent = ?", IDDok).ToList();


                        // Selects incoming values that match a local value by item key and
                        // IDWSPVred but differ in at least one of six fields.
                        List<PRT_NivoWSPVred> lPrtNivoWSPSpr = lPrtNivoWSP.Where(x => lPrtNivoWSPXpert.Any(f => 
                                                                                                    f.OrgID.Equals(x.OrgID) && 
                                                                                                    f.OrgKlj.Equals(x.OrgKlj) &&
                                                                                                    f.IDWSPVred.Equals(x.IDWSPVred) &&
                                                                                                    (
                                                                                                        !f.Dopo.Equals(x.Dopo) ||
                                                                                                        !f.Vred.Equals(x.Vred) ||
                                                                                                        !f.IDS_VrsDel.Equals(x.IDS_VrsDel) ||
                                                                                                        !f.IDWSPGru.Equals(x.IDWSPGru) ||
                                                                                                        !f.IDWSPSkup.Equals(x.IDWSPSkup) ||
                                                                                                        !f.IDWSPKor.Equals(x.IDWSPKor)
                                                                                                    ))).ToList();
                        // In this step NivojiLastXpert holds incoming values with no local match,
                        // which are added below. NivojiLast holds local values with no incoming
                        // match, which are deleted below. This is the reverse of the text step.
                        List<PRT_NivoWSPVred> NivojiLastXpert = lPrtNivoWSP.Where(x => !lPrtNivoWSPXpert.Any(f => f.OrgID.Equals(x.OrgID) && f.OrgKlj.Equals(x.OrgKlj) && f.IDWSPVred.Equals(x.IDWSPVred))).ToList();
                        List<PRT_NivoWSPVred> NivojiLast = lPrtNivoWSPXpert.Where(x => !lPrtNivoWSP.Any(f => f.OrgID.Equals(x.OrgID) && f.OrgKlj.Equals(x.OrgKlj) && f.IDWSPVred.Equals(x.IDWSPVred))).ToList();
                        List <PRT_NivoWSPVred> sinhNivo = new List<PRT_NivoWSPVred>();
                        bool isFirst = true;
                        string old_OrgKlj = string.Empty;
                        // The action codes in tsyncWSP follow the text step: 0 changed, 1 deleted,
                        // 2 added. The change record carries the local value's _id for the update.
                        foreach (PRT_NivoWSPVred n in lPrtNivoWSPSpr)
                        {
                            t.tsyncWSP.Rows.Add(n._IdNivo, n.IDNivoWSPVred, n.Dopo, n.Vred, 0, n.OrgID, n.OrgKlj);
                            PRT_NivoWSPVred lPrtNivoWSPXpert1 = lPrtNivoWSPXpert.Where(f => f.OrgID == n.OrgID && f.OrgKlj == n.OrgKlj && f.IDWSPVred == n.IDWSPVred).FirstOrDefault();
                            if (lPrtNivoWSPXpert1 != null)
                            {
                                t.lPRT_NivoWSPVred_Spremenjeni.Add(new PRT_NivoWSPVred
                                {
                                    _id = lPrtNivoWSPXpert1._id,
                                    Dopo = n.Dopo,
                                    Vred = n.Vred,
                                    IDS_VrsDel = n.IDS_VrsDel,
                                    IDWSPGru = n.IDWSPGru,
                                    IDWSPSkup = n.IDWSPSkup,
                                    IDWSPKor = n.IDWSPKor
                                });

                            }
                            if (!isFirst)
                            {
                                if ((Old_OrgID == n.OrgID) && (old_OrgKlj == n.OrgKlj))
                                {
                                    continue;
                                }
                            }
                            isFirst = false;
                            Old_OrgID = n.OrgID;
                            old_OrgKlj = n.OrgKlj;
                            PRT_NivoWSPVred nt = sinhNivo.Where(x => (x.OrgID == Old_OrgID) && (x.OrgKlj == old_OrgKlj)).FirstOrDefault();
                            if (nt == null)
                            {
                                var add = new PRT_NivoWSPVred();
                                add.OrgID = n.OrgID;
                                add.OrgKlj = n.OrgKlj;
                                sinhNivo.Add(add);
                            }
                        }


                        isFirst = true;
                        foreach (PRT_NivoWSPVred n in NivojiLast)
                        {
                            // Local values missing from the import are deleted by _id. Unlike the
                            // texts, they are not filtered against the items being deleted.
                            t.tsyncWSP.Rows.Add(n._IdNivo, n.IDNivoWSPVred, n.Dopo, n.Vred, 1, n.OrgID, n.OrgKlj);
                            t.lPRT_NivoWSPVred_Brisani.Add(new PRT_NivoWSPVred() { _id = n._id });

                            if (!isFirst)
                            {
                                if ((Old_OrgID == n.OrgID) && (old_OrgKlj == n.OrgKlj))
                                {
                                    continue;
                                }
                            }
                            isFirst = false;
                            Old_OrgID = n.OrgID;
                            old_OrgKlj = n.OrgKlj;
                            PRT_NivoWSPVred nt = sinhNivo.Where(x => (x.OrgID == Old_OrgID) && (x.OrgKlj == old_OrgKlj)).FirstOrDefault();
                            if (nt == null)
                            {
                                var add = new PRT_NivoWSPVred();
                                add.OrgID = n.OrgID;
                                add.OrgKlj = n.OrgKlj;
                                sinhNivo.Add(add);
                            }
                        }
                        // Values belonging to items being inserted are skipped, since they arrive
                        // with the new item.
                        isFirst = true;
                        int Brisi_count = InsertBrisanjeIDNivo.Count();
                        foreach (PRT_NivoWSPVred n in NivojiLastXpert)
                        {
                            if (Brisi_count > 0)
                            {
                                if (InsertBrisanjeIDNivo.Contains(n.IDNivo))
                                {
                                    continue;
                                }
                            }
                            t.tsyncWSP.Rows.Add(n._IdNivo, n.IDNivoWSPVred, n.Dopo, n.Vred, 2, n.OrgID, n.OrgKlj);
                            Prt_Nivo niXpert = lPrtNivoDokXPERT.Where(r => (r.OrgID == n.OrgID) && (r.OrgKlj == n.OrgKlj)).FirstOrDefault();
                            if (niXpert != null)
                            {
                                // A new value attached to an existing local item gets
                                // IDNivoWSPVred 0, the current local time as lastChange, and the
                                // local item's _id as _IdNivo.
                                t.lPRT_NivoWSPVred_Dodani.Add(
                                        new PRT_NivoWSPVred()
                                        {
                                            IDNivoWSPVred = 0,
                                            lastChange = (DateTime.Now).ToString(),
                                            _IdNivo = niXpert._id,
                                            IDWSPVred = n.IDWSPVred,
                                            Dopo = n.Dopo,
                                            Vred = n.Vred,
                                            IDS_VrsDel = n.IDS_VrsDel,
                                            IDWSPGru = n.IDWSPGru,
                                            IDWSPSkup = n.IDWSPSkup,
                                            IDWSPKor = n.IDWSPKor
                                        });
                            }

                            if (!isFirst)
                            {
                                if ((Old_OrgID == n.OrgID) && (old_OrgKlj == n.OrgKlj))
                                {
                                    continue;
                                }
                            }
                            isFirst = false;
                            Old_OrgID = n.OrgID;
                            old_OrgKlj = n.OrgKlj;
                            PRT_NivoWSPVred nt = sinhNivo.Where(x => (x.OrgID == Old_OrgID) && (x.OrgKlj == old_OrgKlj)).FirstOrDefault();
                            if (nt == null)
                            {
                                var add = new PRT_NivoWSPVred();
                                add.OrgID = n.OrgID;
                                add.OrgKlj = n.OrgKlj;
                                sinhNivo.Add(add);
                            }
                        }
                        // Every local item whose WSP values were changed, deleted or added is
                        // flagged with syn_updWSP.
                        foreach (PRT_NivoWSPVred n in sinhNivo)
                        {
                            Prt_Nivo ni = lPrtNivoDokXPERT.Where(r => (r.OrgID == n.OrgID) && (r.OrgKlj == n.OrgKlj)).FirstOrDefault();
                            if (ni != null)
                            {
                                ni.syn_updWSP = true;
                            }
                        }

                    }
                }


                SplashScreenManager2.ShowSplashScreen(Resources.Sinh6_7.ToString());
                // Only incoming links of type 3 are collected; any other link type in lPrtNivoPov
                // is ignored.
                if (TipPostavke)
                {
                    foreach (PRT_NivoPov p in lPrtNivoPov)
                    {
                        if (p.IDS_NivoPovTip == 3) //Bazni povezovalni tip IDS_NivoPovTip = 3
                        {
                            // Both endpoints must be found among the incoming items by IDNivo. A
                            // missing endpoint makes the next line throw, and the outer handler
                            // rethrows the exception.
                            Prt_Nivo n_iz = lPrtNivo.Where(x => x.IDNivo == p.IDNivo_IZ).FirstOrDefault();
                            Prt_Nivo n_na = lPrtNivo.Where(x => x.IDNivo == p.IDNivo_NA).FirstOrDefault();
                            t.tsyncNivoPov.Rows.Add(p.IDNivo_IZ, n_iz.OrgID, n_iz.OrgKlj, p.IDNivo_NA, n_na.OrgID, n_na.OrgKlj, 1);
                            // The link is kept with both endpoints' keys. SinhronizirajPodatke
                            // uses these keys to find the local items, because IDNivo numbering in
                            // the import differs from the local one.
                            t.lPrt_NivoPov.Add(new PRT_NivoPov() { IDNivo_IZ = p.IDNivo_IZ,
                                                                    OrgID_IZ = (long?)n_iz.OrgID,
                                                                    OrgKlj_IZ = n_iz.OrgKlj,
                                                                    IDNivo_NA = p.IDNivo_NA,
                                                                    OrgID_NA = (long?)n_na.OrgID,
                                                                    OrgKlj_NA = n_na.OrgKlj});
                        }
                    }
                }



                // Cache for the structure check: the _1 pair holds the last local parent IDNivo
                // and its OrgID, and the _2 pair holds the last incoming parent IDNivo and its
                // OrgID.
                Nullable<int> IDNivo_Old_OrgID_1 = null;
                Nullable<int> IDNivo_New_OrgID_1 = null;
                Nullable<int> IDNivo_Old_OrgID_2 = null;
                Nullable<int> IDNivo_New_OrgID_2 = null;
                bool isFirstStruktura = true;
                // processed is the total number of local items and current_processed is the
                // running count. Both are used only in the progress message.
                Nullable<int> processed = new Nullable<int>(lPrtNivoDokXPERT.Count);
                Nullable<int> current_processed = new Nullable<int>(0);

                SplashScreenManager2.ShowSplashScreen(Resources.Sinh7_7.ToString());
                // The application culture's string form selects which language's text is copied
                // onto each item; it must match IDS_Jez_SourceID exactly.
                string JezikAplikacije = ((App)Application.Current).pCulture.ToString();

                foreach (Prt_Nivo n in lPrtNivoDokXPERT)
                {
                    current_processed = current_processed + 1;
                    // The resource text is used as a composite format string, with the running
                    // count and the total as its arguments.
                    SplashScreenManager2.ShowSplashScreen(string.Format($"{Resources.Sinh7_7_Pri.ToString()}", current_processed, processed));
                    // Opis and KrOpis on the local item are filled from its stored text in the
                    // application language. An item without such a text keeps its current values.
                    PRT_Nivo_TXT pp = lPrtNivoTXTXpert.Where(k => (k.IDNivo == n.IDNivo) && (k.IDS_Jez_SourceID == JezikAplikacije)).FirstOrDefault();
                    if (pp != null)
                    {
                        n.Opis = pp.Opis;
                        n.KrOpis = pp.KrOpis;
                    }

                    // An item scheduled for deletion is flagged and skipped, so none of the field
                    // comparisons below is recorded for it.
                    if (Brisi)
                    {
                        if (NivojiBrisanje.Contains(n.IDNivo))
                        {
                            n.syn_Deleted = true;
                            continue;
                        }
                    }

                    // New items are not in this list, so they are never compared here. Local items
                    // with no incoming match are also skipped.
                    Prt_Nivo niXper = lPrtNivo.Where(x => x.OrgID.Equals(n.OrgID) && x.OrgKlj.Equals(n.OrgKlj)).FirstOrDefault();
                    if (niXper != null)
                    {
                        // A missing incoming price is treated as 0, and this is written onto the
                        // incoming object itself. For example, with CenaPpd on, a local null price
                        // is compared with 0; they differ, so the local price is set to 0.
                        if (niXper.CenaPpd == null)
                        {
                            niXper.CenaPpd = 0;
                        }

                        // Each enabled option updates the local item in memory, sets its syn_
                        // flag, and adds a row with the local IDNivo and the new value for
                        // SinhronizirajPodatke to write.
                        if (CenaPpd)
                        {
                            if (!n.CenaPpd.Equals(niXper.CenaPpd))
                            {
                                n.syn_updCenaPpd = true;
                                n.CenaPpd = niXper.CenaPpd;
                                t.tsyncCenaPpd.Rows.Add(n.IDNivo, niXper.CenaPpd);
                            }
                        }

                        // This option also compares and copies CenaPpd. When CenaPpd is on as
                        // well, the block above has already copied the price, so this block finds
                        // the two equal and adds no row.
                        if (CenaFix)
                        {
                            if (!n.CenaPpd.Equals(niXper.CenaPpd))
                            {
                                n.syn_updCenaFix = true;
                                n.CenaPpd = niXper.CenaPpd;
                                t.tsyncCenaFix.Rows.Add(n.IDNivo, niXper.CenaPpd);
                            }

                        }

                        if (Kol)
                        {
                            if (!n.Kol.Equals(niXper.Kol))
                            {
                                n.syn_updKol = true;
                                n.Kol = niXper.Kol;
                                t.tsyncKol.Rows.Add(n.IDNivo, niXper.Kol);
                            }
                        }

                        // Null and empty unit IDs count as the same. A local null against an
                        // incoming "" is not reported, but a local "" against an incoming "A" is.
                        if (EM)
                        {
                            string a = string.IsNullOrEmpty(n.IDS_MerEnot_SourceID) ? "" : n.IDS_MerEnot_SourceID;
                            string b = string.IsNullOrEmpty(niXper.IDS_MerEnot_SourceID) ? "" : niXper.IDS_MerEnot_SourceID;
                            if (!a.Equals(b))
                            {
                                n.syn_updEM = true;
                                n.IDS_MerEnot_SourceID = niXper.IDS_MerEnot_SourceID;
                                t.tsyncEM.Rows.Add(n.IDNivo, niXper.IDS_MerEnot_SourceID);
                            }
                        }

                        // Uses TipPostavke, the same option that switches on link synchronisation.
                        if (TipPostavke)
                        {
                            if (!n.IDS_NivoPostTip.Equals(niXper.IDS_NivoPostTip))
                            {
                                n.syn_updIDS_NivoTip = true;
                                n.IDS_NivoPostTip = niXper.IDS_NivoPostTip;
                                t.tsyncTipPostavke.Rows.Add(n.IDNivo, niXper.IDS_NivoPostTip);
                            }
                        }

                        // Parents are compared by OrgID only. The local parent's OrgID comes from
                        // the local list and the incoming parent's OrgID from the incoming list,
                        // because IDNivo numbers on the two sides are unrelated.
                        if (Struktura)
                        {
                            if (n.IDNivoPrej != null)
                            {
                                // The local parent's OrgID is looked up again only on the first
                                // item or when the parent IDNivo differs from the previous item's.
                                // Consecutive siblings reuse the cached value.
                                if ((n.IDNivoPrej != IDNivo_Old_OrgID_1) || (isFirstStruktura))
                                {
                                    IDNivo_New_OrgID_1 = lPrtNivoDokXPERT.Where(d => d.IDNivo == n.IDNivoPrej).Select(s1 => s1.OrgID).FirstOrDefault();
                                    IDNivo_Old_OrgID_1 = n.IDNivoPrej;
                                }
                            }
                            else
                            {
                                // An item without a parent resets the cached OrgID, so two
                                // top-level items compare equal as null against null.
                                IDNivo_New_OrgID_1 = null;
                                IDNivo_Old_OrgID_1 = n.IDNivoPrej;
                            }

                            if (niXper.IDNivoPrej != null)
                            {
                                if ((niXper.IDNivoPrej != IDNivo_Old_OrgID_2) || (isFirstStruktura))
                                {
                                    // The incoming parent uses the same cached lookup, searched in
                                    // the incoming list.
                                    IDNivo_New_OrgID_2 = lPrtNivo.Where(f => f.IDNivo == niXper.IDNivoPrej).Select(e1 => e1.OrgID).FirstOrDefault();
                                    IDNivo_Old_OrgID_2 = niXper.IDNivoPrej;
                                }
                            }
                            else
                            {
                                IDNivo_New_OrgID_2 = null;
                                IDNivo_Old_OrgID_2 = niXper.IDNivoPrej;
                            }

                            //IDNivoPrej
                            if (isFirstStruktura)
                            {
                                isFirstStruktura = false;
                            }

                            // For example, a local parent with OrgID 5 against an incoming parent
                            // with OrgID 7 records a row with this item's local IDNivo and 7.
                            // SinhronizirajPodatke later resolves 7 to the local IDNivo of the
                            // item with that OrgID. A parent on one side and none on the other
                            // also counts as a difference.
                            if (!(IDNivo_New_OrgID_1 == IDNivo_New_OrgID_2))
                            {
                                n.syn_updStruktura = true;
                                // The in-memory IDNivoPrej takes the incoming parent ID, which
                                // uses the incoming numbering. The database write uses the OrgID
                                // in the row instead.
                                n.IDNivoPrej = niXper.IDNivoPrej;
                                t.tsyncIDNivoPrej.Rows.Add(n.IDNivo, IDNivo_New_OrgID_2);
                            }
                            //Zaporedna številka
                            if (n.Zap != niXper.Zap)
                            {
                                // The order number Zap is checked under the same option and sets
                                // the same syn_updStruktura flag.
                                n.syn_updStruktura = true;
                                n.Zap = niXper.Zap;
                                t.tsyncZap.Rows.Add(n.IDNivo, niXper.Zap);
                            }
                        }
                    }
                }

                // New items are appended after all local items and still carry their incoming
                // IDNivo and syn_Insert. Deleted items stay in the list, marked with syn_Deleted.
                lPrtNivoDokXPERT.AddRange(NivojiInsert);
            }
            catch (Exception ex)
            {
                // The splash screen is hidden here and again in finally; the check stops a second
                // hide from running on an inactive screen.
                if (SplashScreenManager2.IsSplashScreenActive)
                {
                    SplashScreenManager2.HideSplashScreen();
                }
                // The first frame of the exception's stack trace is the point where it was thrown.
                // Its file name and line come from debug symbols; without them the name is null
                // and the line is 0.
                StackTrace st = new StackTrace(ex, true);
                int line = st.GetFrame(0).GetFileLineNumber();
                string lin = line.ToString();
                // Callers receive a plain Exception whose message holds the file, the line and the
                // original message. The original exception is not attached as InnerException.
                throw new Exception($"{st.GetFrame(0).GetFileName() + " " + lin  + " " + ex.Message }");
            }
            finally
            {
                if (SplashScreenManager2.IsSplashScreenActive)
                {
                    SplashScreenManager2.HideSplashScreen();
                }
            }

            // Reached only when no exception was thrown.
            return lPrtNivoDokXPERT;

        }

        /// <summary>
        /// Writes the differences collected in t to the database for document _idDok, all in one
        /// transaction. This covers new items with their texts, WSP values and links; text and WSP
        /// changes; field updates; link removal and creation; recursive deletion; and a final
        /// parent fix-up. A top-level item's parent case value is -IDDOK_Prej. On any exception the
        /// transaction is rolled back, the error is logged and a plain Exception is rethrown; the
        /// connection is closed in every case.
        /// </summary>
        public static void SinhronizirajPodatke(Tabele t, int _idDok, int? IDDOK_Prej, ISplashScreenService SplashScreenManager2)
        {
            SQLiteConnection db = mFunctions.SQLConnection();
            int NaprejZap;
            Nullable<int> OldIDNivo = null;

            // Maps each inserted item's incoming IDNivo to the IDNivo it receives here, so that
            // children and links can be renumbered.
            List<NivoPrej> np = new List<NivoPrej>();

            SplashScreenManager2.ShowSplashScreen(Resources.Sinh_Vpis.ToString());

            try
            {

                // Every step up to Commit belongs to this transaction, and the catch rolls all of
                // it back if any step throws.
                db.BeginTransaction();
                bool first = true;
                // Items are inserted in ZapDok order. A child finds its parent's new number in np
                // only if the parent came earlier in that order.
                foreach (var n in t.lPrt_Nivo_Dodaj.OrderBy(o => o.ZapDok))
                {
                    // sqlite_sequence holds the largest key used so far in PRT_Nivo's
                    // AUTOINCREMENT column. The next number is that value plus one, or 1 when
                    // there is no entry or the value is 0; for example, a seq of 41 gives 42. It
                    // is read again for each item, after the previous insert has raised it.
                    Prt_Nivo niZapPred = db.Query<Prt_Nivo>("select seq as IDNivo from sqlite_sequence where name='PRT_Nivo'").FirstOrDefault();
                    if (niZapPred != null)
                    {
                        if (niZapPred.IDNivo != null)
                        {
                            if (niZapPred.IDNivo != 0)
                            {
                                NaprejZap = (int)niZapPred.IDNivo + 1;
                            }
                            else
                            {
                                NaprejZap = 1;
                            }
                        }
                        else
                        {
                            NaprejZap = 1;
                        }
                    }
                    else
                    {
                        NaprejZap = 1;
                    }

                    // Only the first item has its parent looked up in the database. If it has no
                    // parent, or its parent is not stored in the document, it gets -IDDOK_Prej, or
                    // null when IDDOK_Prej is null; for example, IDDOK_Prej 7 gives -7.
                    if (first)
                    {
                        if (n.IDNivoPrej == null)
                        {
                            if (IDDOK_Prej == null)
                            {
                                OldIDNivo = null;
                            }
                            else
                            {
                                OldIDNivo = -1 * IDDOK_Prej;
                            }
                        }
                        else
                        {
                            // The parent is found by the parent key stored on the item during the
                            // comparison, and the parent's row key _id becomes the parent value.
                            Prt_Nivo nn = db.Table<Prt_Nivo>().Where(t1 => t1._id_IDDok_parent == _idDok && t1.OrgKlj == n.OrgKlj_parent && t1.OrgID == n.OrgID_parent).FirstOrDefault();
                            if (nn == null)
                            {
                                if (IDDOK_Prej == null)
                                {
                                    OldIDNivo = null;
                                }
                                else
                                {
                                    OldIDNivo = -1 * IDDOK_Prej;
                                }
                            }
                            else
                            {
                                OldIDNivo = nn._id;
                            }
                        }
                        first = false;
                    }
                    else
                    {
                        // Later items take their parent's new number from np. A parent that was
                        // not inserted in this run is not in np, so the result is null; the final
                        // loop of this method corrects it from the parent key.
                        OldIDNivo = np.Where(s => s.IdNivo == n.IDNivoPrej).Select(s => s.IdNivoNew).FirstOrDefault();
                    }


                    np.Add(new NivoPrej { IdNivo = n.IDNivo, IdNivoNew = NaprejZap });

                    // p ends up as the same object as n, so the item in t.lPrt_Nivo_Dodaj is
                    // itself renumbered and re-parented before it is inserted.
                    Prt_Nivo p = new Prt_Nivo();
                    p = n;
                    p.IDNivo = NaprejZap;
                    p.IDNivoPrej = OldIDNivo;
                    // IDNivoPrejCase falls back to -IDDOK_Prej when there is no parent value, so
                    // top-level items carry the document level in this field.
                    p.IDNivoPrejCase = (OldIDNivo != null) ? OldIDNivo : IDDOK_Prej * -1;
                    p._id_IDDok_parent = _idDok;
                    db.Insert(p);

                    // Child texts and WSP values are linked to NaprejZap, the expected
                    // AUTOINCREMENT key of the item row inserted just above.
                    foreach (PRT_Nivo_TXT n1 in p.PRT_Nivo_TXT)
                    {
                        n1._id_IDNivo_parent = NaprejZap;
                        db.Insert(n1);
                    }
                    foreach (PRT_NivoWSPVred n2 in p.PRT_NivoWSPVred)
                    {
                        n2._IdNivo = NaprejZap;
                        n2.lastChange = (DateTime.Now).ToString();

                        db.Insert(n2);
                    }


                }

                // Base links between two newly inserted items are created here from the np
                // mapping. Links that touch existing items are handled after the field updates.
                foreach (var n in t.lPrt_NivoPov)
                {
                    NivoPrej nIz = np.Where(r => r.IdNivo == n.IDNivo_IZ).FirstOrDefault();
                    NivoPrej nNa = np.Where(r => r.IdNivo == n.IDNivo_NA).FirstOrDefault();
                    // A link is written only when both endpoints were inserted in this run;
                    // otherwise it is left to the key-based pass further down.
                    if ((nIz != null) && (nNa != null))
                    {
                        var p = new PRT_NivoPov();
                        p._id_IDDok_parent = _idDok;
                        p.IDS_NivoPovTip = 3;
                        p.IDNivo_IZ = nIz.IdNivoNew;
                        p.IDNivo_NA = nNa.IdNivoNew;
                        db.Insert(p);
                    }
                }

                //spr

                foreach (var n in t.lPrt_Nivo_txt_Spremenjeni)
                {
                    PRT_Nivo_TXT ni = null;
                    // Each changed text is reloaded by _id, and only its six text fields are
                    // overwritten before the update. A row that no longer exists is skipped.
                    ni = db.Table<PRT_Nivo_TXT>().Where(w => w._id == n._id).FirstOrDefault();
                    if (ni != null)
                    {
                        ni.Opis = n.Opis;
                        ni.KrOpis = n.KrOpis;
                        ni.OrgOpis = n.OrgOpis;
                        ni.OrgOpom = n.OrgOpom;
                        ni.Opom = n.Opom;
                        ni.DopoOpis = n.DopoOpis;
                        int id_u = db.Update(ni);
                    }
                }

                // Deletions use the local _id recorded during the comparison; a row that is
                // already gone is skipped.
                foreach (var n in t.lPrt_Nivo_txt_Brisani)
                {
                    PRT_Nivo_TXT ni = null;
                    ni = db.Table<PRT_Nivo_TXT>().Where(w => w._id == n._id).FirstOrDefault();
                    if (ni != null)
                    {
                        db.Delete(ni);
                    }
                }

                //dod
                foreach (var n in t.lPrt_Nivo_txt_Dodani)
                {
                    // Added texts were built with their parent item's _id and IDNivo, so they are
                    // inserted as they are.
                    db.Insert(n);
                }

                //Wsp
                foreach (var n in t.lPRT_NivoWSPVred_Spremenjeni)
                {
                    PRT_NivoWSPVred w = null;
                    // WSP changes follow the same pattern as texts: reload by _id, overwrite six
                    // fields, update.
                    w = db.Table<PRT_NivoWSPVred>().Where(r => r._id == n._id).FirstOrDefault();
                    if (w != null)
                    {
                        w.Dopo = n.Dopo;
                        w.Vred = n.Vred;
                        w.IDS_VrsDel = n.IDS_VrsDel;
                        w.IDWSPGru = n.IDWSPGru;
                        w.IDWSPSkup = n.IDWSPSkup;
                        w.IDWSPKor = n.IDWSPKor;

                        int id_u = db.Update(w);
                    }
                }

                foreach (var n in t.lPRT_NivoWSPVred_Brisani)
                {
                    PRT_NivoWSPVred w = null;
                    w = db.Table<PRT_NivoWSPVred>().Where(r => r._id == n._id).FirstOrDefault();
                    if (w != null)
                    {
                        db.Delete(w);
                    }
                }

                // New WSP values already carry their item's _id, IDNivoWSPVred 0 and a timestamp.
                foreach (var n in t.lPRT_NivoWSPVred_Dodani)
                {
                    db.Insert(n);
                }


                // Each tsync row holds the local IDNivo in column 0 and the new value in column 1.
                // The update also filters on _id_IDDok_parent, so only this document's row with
                // that IDNivo changes.
                foreach (DataRow row in t.tsyncCenaPpd.Rows)
                {
                    // Numbers arrive as culture-formatted strings. The culture's group separator
                    // is dropped and its decimal separator becomes a point, so with a comma as the
                    // decimal separator "1.234,50" becomes "1234.50". An empty cell writes NULL.
                    db.Execute(@"update prt_nivo set cenappd=?2 where idnivo=?1 and _id_IDDok_parent=?3",
                                            row[0].ToString(),
                                            (string.IsNullOrEmpty(row[1].ToString())) ? null : row[1].ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, "").Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."),
                                            _idDok);

                }

                // Quantities go through the same separator conversion as prices.
                foreach (DataRow row in t.tsyncKol.Rows)
                {
                    db.Execute(@"update prt_nivo set kol=?2 where idnivo=?1 and _id_IDDok_parent=?3",
                                            row[0].ToString(),
                                            (string.IsNullOrEmpty(row[1].ToString())) ? null : row[1].ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, "").Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."),
                                            _idDok);

                }

                // An empty unit is written as an empty string, not NULL.
                foreach (DataRow row in t.tsyncEM.Rows)
                {
                    db.Execute(@"update prt_nivo set IDS_MerEnot_SourceID=?2 where idnivo=?1 and _id_IDDok_parent=?3",
                                            row[0].ToString(),
                                            string.IsNullOrEmpty(row[1].ToString()) ? "" : row[1].ToString(),
                                            _idDok);
                }

                // An empty item type is written as NULL.
                foreach (DataRow row in t.tsyncTipPostavke.Rows)
                {
                    db.Execute(@"update prt_nivo set IDS_NivoPostTip=?2 where idnivo=?1 and _id_IDDok_parent=?3",
                                            row[0].ToString(),
                                            string.IsNullOrEmpty(row[1].ToString()) ? null : row[1].ToString(),
                                            _idDok);
                }

                // The row holds the local IDNivo and the new parent's OrgID. Both the parent and
                // the case value are set to the IDNivo of the document's item with that OrgID; if
                // no such item exists, the subqueries return NULL.
                foreach (DataRow row in t.tsyncIDNivoPrej.Rows)
                {
                    db.Execute(@"update prt_nivo set idnivoprej=(select idnivo from prt_nivo where orgid=?2 and _id_IDDok_parent=?1),
                                            idnivoprejcase = (select idnivo from prt_nivo where orgid = ?2 and _id_IDDok_parent = ?1)
                                            where idnivo = ?3 and _id_IDDok_parent = ?1",
                                            _idDok,
                                            row[1].ToString(),
                                            row[0].ToString()
                    );
                }

                // An empty order number is written as NULL.
                foreach (DataRow row in t.tsyncZap.Rows)
                {
                    db.Execute(@"update prt_nivo set zap=?2 where idnivo=?1 and _id_IDDok_parent=?3",
                                            row[0].ToString(),
                                            string.IsNullOrEmpty(row[1].ToString()) ? null : row[1].ToString(),
                                            _idDok
                    );
                }



                // Stored links are checked against the imported ones by endpoint keys before new
                // links are added.
                List<PRT_NivoPov> lPrtNivoPov = new List<PRT_NivoPov>();
                List<PRT_NivoPov> lPrtNivoPov1 = db.Table<PRT_NivoPov>().Where(h => h._id_IDDok_parent == _idDok).ToList();
                // When links are synchronised, local links are removed when their source key or
                // their target key does not appear among the imported links.
                lPrtNivoPov = lPrtNivoPov1.Where(r => t.SinhronizacijaPovezav && (!t.lPrt_NivoPov.Any(t1 => (t1.OrgID_IZ == r.OrgID_IZ) && (t1.OrgKlj_IZ == r.OrgKlj_IZ)) ||
                                           !t.lPrt_NivoPov.Any(z => (z.OrgID_NA == r.OrgID_NA) && (z.OrgKlj_NA == r.OrgKlj_NA)))).ToList();

                foreach (PRT_NivoPov n in lPrtNivoPov)
                {
                    db.Delete(n);
                }

                // Each imported link is recreated between local items found by key, unless one of
                // its endpoints is scheduled for deletion. Items inserted earlier in this
                // transaction are already in the table, so their keys resolve too.
                foreach (PRT_NivoPov n in t.lPrt_NivoPov)
                {
                    if (t.lPrt_Nivo_Brisi.FirstOrDefault(r => (r.OrgID == n.OrgID_IZ && r.OrgKlj == n.OrgKlj_IZ) || (r.OrgID == n.OrgID_NA && r.OrgKlj == n.OrgKlj_NA)) == null)
                    {
                        // Both endpoints are looked up by key within this document.
                        var n_iz = db.Table<Prt_Nivo>().Where(p => p._id_IDDok_parent == _idDok && p.OrgID == n.OrgID_IZ && p.OrgKlj == n.OrgKlj_IZ).FirstOrDefault();
                        var n_na = db.Table<Prt_Nivo>().Where(p => p._id_IDDok_parent == _idDok && p.OrgID == n.OrgID_NA && p.OrgKlj == n.OrgKlj_NA).FirstOrDefault();

                        // A type 3 link already present between the two items, including one
                        // written earlier in this transaction for two new items, is not inserted
                        // again.
                        var nn_iz = db.Table<PRT_NivoPov>().Where(r => r._id_IDDok_parent == _idDok &&
                                                    r.IDNivo_IZ == n_iz.IDNivo &&
                                                    r.IDNivo_NA == n_na.IDNivo &&
                                                    r.IDS_NivoPovTip == 3).FirstOrDefault();

                        if (nn_iz == null)
                        {
                            db.Insert(new PRT_NivoPov() { _id_IDDok_parent = _idDok, IDNivo_IZ = n_iz.IDNivo, IDNivo_NA = n_na.IDNivo, IDS_NivoPovTip = 3 });
                        }
                    }
                }

                // Deletion runs after the link steps, so links to deleted items, including any
                // written earlier in this transaction, are removed together with the items.
                List<Prt_Nivo> lPrtNivo = new List<Prt_Nivo>();
                foreach (var n in t.lPrt_Nivo_Brisi)
                {
                    // The recursive query starts from the item with this IDNivo and follows
                    // IDNivoPrej downwards within the document, returning the item and all its
                    // descendants. For example, deleting IDNivo 5, whose children are 8 and 9,
                    // with 12 under 9, returns 5, 8, 9 and 12.
                    lPrtNivo = db.Query<Prt_Nivo>(
                                                    @"with recursive seznam as (
                                        select n._id, n.IDNivo, n.IDNivoPrej, n._id_iddok_parent, 0 as root
                                        from PRT_Nivo n
                                        where n._id_iddok_parent = ?2 and n.IDNivo = ?1
                                        union all
                                        select n._id, n.IDNivo, n.IDNivoPrej, n._id_iddok_parent, s.root + 1 as root
                                        from PRT_Nivo n
                                        inner
                                        join seznam s on n.IDNIVOPrej = s.IDNIVO and n._id_iddok_parent = ?2)
                                        select _id, IDNivo, IDS_NivoTip from prt_nivo where _id in (select _id from seznam)",
                                                        n.IDNivo, _idDok)
                                                    .ToList();
                    // For each returned item, its texts, WSP values and links on either side are
                    // deleted, and the item row last.
                    foreach (Prt_Nivo ne in lPrtNivo)
                    {
                        db.Execute(@"delete from PRT_Nivo_TXT where _id_IDNivo_parent=?", ne._id);
                        db.Execute(@"delete from PRT_NivoWSPVred where _IdNivo=?", ne._id);
                        // Links refer to items by IDNivo rather than _id, so they are deleted by
                        // IDNivo within this document.
                        db.Execute(@"delete from PRT_NivoPov where IDNivo_IZ=? and _id_IDDok_parent=?", ne.IDNivo, _idDok);
                        db.Execute(@"delete from PRT_NivoPov where IDNivo_NA=? and _id_IDDok_parent=?", ne.IDNivo, _idDok);
                        db.Execute(@"delete from PRT_Nivo where _id=?", ne._id);
                    }
                }

                first = true;
                // In this final pass each inserted item is found again by its own key and its
                // parent by the parent key. This also sets the correct parent when the parent is
                // an existing item or came later in ZapDok order.
                foreach (var n in t.lPrt_Nivo_Dodaj.OrderBy(o => o.ZapDok))
                {
                    Prt_Nivo nz = db.Table<Prt_Nivo>().Where(u => u._id_IDDok_parent == _idDok && u.OrgID == n.OrgID && u.OrgKlj == n.OrgKlj).FirstOrDefault();

                    Prt_Nivo nn = db.Table<Prt_Nivo>().Where(d => d._id_IDDok_parent == _idDok && d.OrgID == n.OrgID_parent && d.OrgKlj == n.OrgKlj_parent).FirstOrDefault();
                    if (nz != null)
                    {
                        if (nn != null)
                        {
                            nz.IDNivoPrej = nn.IDNivo;
                            // If a parent is found, its IDNivo goes into both fields. If not, the
                            // parent is null and the case value is -IDDOK_Prej, for example -7 for
                            // IDDOK_Prej 7.
                            nz.IDNivoPrejCase = (nn.IDNivo != null) ? nn.IDNivo : IDDOK_Prej * -1;
                        }
                        else
                        {
                            nz.IDNivoPrej = null;
                            nz.IDNivoPrejCase = IDDOK_Prej * -1;
                        }
                        db.Update(nz);
                    }
                }

                // Commit runs only after every step has succeeded; if a later step fails, none of
                // the earlier changes persist.
                db.Commit();
            }
            catch (Exception ex)
            {
                // Any failure undoes every insert, update and deletion made in this call.
                db.Rollback();
                if (SplashScreenManager2.IsSplashScreenActive)
                {
                    SplashScreenManager2.HideSplashScreen();
                }
                nlog.Error(ex, ex.Message);
                // The rethrown Exception carries only the message; the full exception is in the
                // log entry above.
                throw new Exception(ex.Message);
            }
            finally
            {
                // The connection is closed whether the write succeeded or failed.
                db.Close();
                if (SplashScreenManager2.IsSplashScreenActive)
                {
                    SplashScreenManager2.HideSplashScreen();
                }
            }
        }

        /// <summary>
        /// Pairs an item's incoming IDNivo with the IDNivo it was given when inserted.
        /// </summary>
        class NivoPrej
        {
            public int? IdNivo { get; set; }
            public int? IdNivoNew { get; set; }
        }
    }
}
