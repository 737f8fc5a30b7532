/*
 * Closes a child Prt_Dok by recalculating it, copying its quantities and values onto the parent
 * document and the matching parent Prt_Nivo rows, and then recalculating the parent. Two other
 * methods build escalation headers in PRT_SitPodr, keyed by contract (IDDok_Pog), period (ObdoInd)
 * and IDS_VrsDel. Each header has detail rows in PRT_SitPodrDdv, split by DdvProc and IDS_DdvTip.
 * Escalation amounts are derived as VredObrNarBrezPopMes times (IndexObr - 1), and header totals
 * are summed again from their details in SQL after the details change. Two small lookups report
 * whether the price type of a document, or of its parent, has Indeks 1. Every method opens its own
 * connections through mFunctions, and only SituacijaIzracunPodrazitve writes inside a transaction.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using System.Windows;
using NLog;
using SQLite;
using EltaNix.Properties;

namespace EltaNix
{
    /// <summary>
    /// Holds only static methods, so callers hold no state between calls; all data goes through the
    /// database connections each method opens.
    /// </summary>
    class Situacije
    {
        private static readonly Logger nlog = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Metoda zaključi dokument – SITUACIJE
        /// 1238
        /// </summary>
        public static bool ZakljucevanjeSituacije(Prt_Dok dok, int IDS_Faza, ISplashScreenService SplashScreenService)
        {
            // Stays true unless the parent document is missing; the catch block rethrows, so a
            // failure reaches the caller as an exception rather than as a false result.
            bool check = true;
            SQLite.SQLiteConnection db = mFunctions.SQLConnection();
            try
            {
                // SplashScreenService may be null, and the null-conditional calls then skip all
                // progress text; steps are numbered 2/8 to 8/8.
                SplashScreenService?.SetSplashScreenState($"2/8 {Resources.SituacijaSpremembaStatusaSituacijePreracunSituacije}");//Rep 2/8 Preračun situacije
                 // Recalculates the child first, so that the child's levels read below hold the
                 // recalculated values.
                 PonudbeKalkulacija.PreracunProjekta(dok._id);
                SplashScreenService?.SetSplashScreenState($"3/8 {Resources.SituacijaSpremembaStatusaSituacijeVpisVrednostiNaDokument}");//Rep3/8 Vpis vrednosti na dokument
                // Without a parent row nothing is written, and the method returns false at the
                // end.
                Prt_Dok Dd = db.Table<Prt_Dok>().Where(s => s._id == dok.IDDok_parent).FirstOrDefault();

                if (Dd != null)
                {
                    // These five fields are taken from the in-memory dok object passed by the
                    // caller, not from a fresh read after the recalculation.
                    Dd.CenaObrBrezPop = dok.CenaObrBrezPop;
                    Dd.KolIzv = dok.KolIzv;
                    Dd.KolObr = dok.KolObr;
                    Dd.KolIzvMes = dok.KolIzvMes;
                    Dd.KolObrMes = dok.KolObrMes;
                    db.Update(Dd);

                    // The child is read again so that only IDS_Faza changes on the stored row and
                    // the other columns keep their database values.
                    Prt_Dok DPZ = db.Table<Prt_Dok>().Where(t => t._id == dok._id).FirstOrDefault();
                    DPZ.IDS_Faza = IDS_Faza;
                    db.Update(DPZ);
                    string query = $@"update prt_nivo
                                                set   CenaObrBrezPop = (select s.CenaObrBrezPop from prt_nivo s where s._id_parent = prt_nivo._id and s._id_iddok_parent={dok._id}),
	                                                  KolIzv = (select s.KolIzv from prt_nivo s where s._id_parent = prt_nivo._id and s._id_iddok_parent={dok._id}),
	                                                  KolObr = (select s.KolObr from prt_nivo s where s._id_parent = prt_nivo._id and s._id_iddok_parent={dok._id}),
	                                                  KolIzvMes = (select s.KolIzvMes from prt_nivo s where s._id_parent = prt_nivo._id and s._id_iddok_parent={dok._id}),
	                                                  KolObrMes = (select s.KolObrMes from prt_nivo s where s._id_parent = prt_nivo._id and s._id_iddok_parent={dok._id})
                                                where _id_iddok_parent={dok.IDDok_parent};";
                    System.Data.SQLite.SQLiteConnection db_System = mFunctions.SQLConnectionSystem();
                    db_System.Open();
                    SplashScreenService?.SetSplashScreenState($"4/8 {Resources.SituacijaSpremembaStatusaSituacijeBranjePostavkSituacije}");//Rep4/8 Branje postavk situacije
                    // Child levels are matched to parent levels in memory; no SQL join is used for
                    // this.
                    List<Prt_Nivo> ListizS = db.Table<Prt_Nivo>().Where(t => t._id_IDDok_parent == dok._id).ToList(); //situacije
                    SplashScreenService?.SetSplashScreenState($"5/8 {Resources.SituacijaSpremembaStatusaSituacijeBranjePostavkOsnDokumenta}");//Rep5/8 Branje postavk osn. dokumenta
                    List<Prt_Nivo> Listo = db.Table<Prt_Nivo>().Where(t => t._id_IDDok_parent == dok.IDDok_parent).ToList();
                    SplashScreenService?.SetSplashScreenState($"6/8 " + Resources.SituacijaSpremembaStatusaSituacijeBranjeVpisVredNaOsnDokument);//Rep6/8 Branje in vpis vrednosti na osnovo dokumenta
                    foreach (Prt_Nivo PGn in ListizS)
                    {
                        // A child level links to its parent level through IDNivoPog = IDNivo. With
                        // no match the child level is skipped, and the parent level keeps its old
                        // values.
                        Prt_Nivo PO = Listo.Where(g => g.IDNivo == PGn.IDNivoPog).FirstOrDefault();
                        if (PO != null)
                        {
                            PO.CenaObrBrezPop = PGn.CenaObrBrezPop;
                            PO.KolIzv = PGn.KolIzv;
                            PO.KolObr = PGn.KolObr;
                            PO.KolIzvMes = PGn.KolIzvMes;
                            PO.KolObrMes = PGn.KolObrMes;
                        }
                    }
                    SplashScreenService?.SetSplashScreenState($"7/8 " + Resources.SituacijaSpremembaStatusaSituacijeBranjeVpisVredVBazo);//Rep7/8 PBranje in vpis vrednosti v bazo
                    // Writes back every parent level in one call, including the ones that had no
                    // matching child level.
                    db.UpdateAll(Listo, true);
                    db_System.Close();

                    SplashScreenService?.SetSplashScreenState($"8/8 " + Resources.SituacijaSpremembaStatusaSituacijePreracunOsnDokumenta);//Rep8/8 Preračun osnovnega dokumenta
                    // Recalculates the parent last, after its levels hold the copied values.
                    // IDDok_parent.Value throws if the id is null, but Dd was found with that id.
                    PonudbeKalkulacija.PreracunProjekta(dok.IDDok_parent.Value);
                }
                else
                {
                    check = false;
                }
            }
            catch (Exception excep)
            {
                nlog.Error(excep, "ZakljucevanjeSituacije");
                check = false;
                throw excep;
            }

            return check;
        }
        /// <summary>
        /// For the contract d.IDDok_parent, this creates escalation headers and details for periods
        /// of the sibling documents (all except d) that have no header yet. New headers start at
        /// IndexObr 1, so their details get a zero escalation amount.
        /// </summary>
        public static bool SituacijaVpisiPodrazitveZaNazaj(Prt_Dok d)
        {
            // pp is the base index 1; factors are computed as (index - pp).
            int pp = 1;
            bool check = true;
            List<PRT_SitPodr> listaPodrazitev = new List<PRT_SitPodr>();
            SQLite.SQLiteConnection db = mFunctions.SQLConnection();
            // Existing headers of the contract, for any period; they decide which query rows are
            // skipped.
            var listaPodrazitev_db = db.Table<PRT_SitPodr>().Where(f => f.IDDok_Pog == d.IDDok_parent).ToList();
            System.Data.SQLite.SQLiteConnection db_System = mFunctions.SQLConnectionSystem();
            System.Data.SQLite.SQLiteTransaction trans = null;
            System.Data.SQLite.SQLiteCommand command = null;

            // Sums VredObrBrezPopMes of level type 2 for each sibling document, period,
            // IDS_VrsDel, ods and DdvProc. A null DdvProc is treated as 0, so the later null
            // checks on ddvproc rarely apply.
            string query = $@"select n.ids_vrsdel_sourceID as ids_vrsdel, ifnull(n.ddvproc,0) as ddvproc,n.ods, sum(n.VredObrBrezPopMes) as VredObrBrezPopMes, d.Obdo
                                                                    from prt_nivo n
                                                                    left join prt_dok d on n._id_iddok_parent = d._id
                                                                    where d.iddok_parent = {d.IDDok_parent} --363
                                                                    and n.ids_nivoTip = 2
                                                                    and d._id <> {d._id}
                                                                    group by d.iddok_parent, d._id, d.Obdo, n.ids_vrsdel_sourceID,n.ods ,ifnull(n.ddvproc,0)";
            db_System.Open();
          
            command = db_System.CreateCommand();
            command.CommandText = query;
            var result = command.ExecuteReader();
            while (result.Read())
            {
                // A null or non-numeric Obdo makes Int32.Parse throw; this method has no catch
                // block.
                int Obdo = Int32.Parse(result["Obdo"].ToString());
                string IDS_VrsDel = result["ids_vrsdel"].ToString();
                // A row whose period and IDS_VrsDel already has a stored header is ignored
                // completely, so existing data is never changed here.
                PRT_SitPodr PrtSP = listaPodrazitev_db.Where(g => g.ObdoInd == Obdo && g.IDS_VrsDel == IDS_VrsDel).FirstOrDefault();
                if (PrtSP == null)
                {
                    PrtSP = new PRT_SitPodr();
                    // Only rows without a header become candidates. Several candidates can share a
                    // period and IDS_VrsDel when their ods or DdvProc differ.
                    PrtSP.IDS_VrsDel = string.IsNullOrEmpty(result["ids_vrsdel"].ToString()) ? string.Empty : result["ids_vrsdel"].ToString();
                    PrtSP.DdvProc = string.IsNullOrEmpty(result["ddvproc"].ToString()) ? (decimal?)null : decimal.Parse(result["ddvproc"].ToString());
                    PrtSP.VredObrNarBrezPopMes = string.IsNullOrEmpty(result["VredObrBrezPopMes"].ToString()) ? (decimal?)null : decimal.Parse(result["VredObrBrezPopMes"].ToString());
                    PrtSP.ObdoInd = Int32.Parse(result["Obdo"].ToString());
                    PrtSP.VredObrPodrBrezPopMes = 0;
                    PrtSP.IndexObr = 1.0M;
                    PrtSP.lastChange = DateTime.Now;
                    // The ods value "1" maps to true, any other non-empty value to false, and an
                    // empty value to null.
                    PrtSP.Ods = string.IsNullOrEmpty(result["ods"].ToString()) ? (bool?)null : (result["ods"].ToString() == "1" ? true : false);
                    listaPodrazitev.Add(PrtSP);
                }
            }            

            List<PRT_SitPodr> _listaPodrazitev = new List<PRT_SitPodr>();
            List<int> ObdoIndL = new List<int>();
            foreach (PRT_SitPodr po in listaPodrazitev)
            {
                // IDS_DdvTip is 2 only when Ods is true; null and false both give 1.
                int IDS_DdvTip = 1;
                if (po.Ods != null)
                    IDS_DdvTip = (po.Ods ?? false) ? 2 : 1;

                if (!ObdoIndL.Contains(po.ObdoInd))
                    ObdoIndL.Add(po.ObdoInd);

                // Candidates with the same period and IDS_VrsDel share one header. The first one
                // inserts it, and the later ones find it in _listaPodrazitev.
                PRT_SitPodr psp = _listaPodrazitev.Where(s1 => s1.ObdoInd == po.ObdoInd && s1.IDS_VrsDel == po.IDS_VrsDel).FirstOrDefault();
                decimal? StDokl;
                if (psp == null)
                {
                    psp = new PRT_SitPodr();
                    psp.IDDok_Pog = d.IDDok_parent.Value;
                    psp.IDS_VrsDel = po.IDS_VrsDel;
                    psp.IDS_VrsDelOpis = $"{po.IDS_VrsDel} - Opis 1";
                    psp.ObdoInd = po.ObdoInd;
                    psp.IndexObr = pp;
                    psp.lastChange = DateTime.Now;
                    // The detail lookup below uses psp.IDSSitPodr as it stands after this Insert.
                    db.Insert(psp);
                    _listaPodrazitev.Add(psp);
                    StDokl = 1.0M;
                }
                else
                {
                    _listaPodrazitev.Add(psp);
                    // Headers created in this method have IndexObr = pp, so StDokl is 1 here as
                    // well.
                    StDokl = psp.IndexObr;
                }

                PRT_SitPodrDdv pspDDV = db.Table<PRT_SitPodrDdv>().Where(r => r.IDSSitPodr == psp.IDSSitPodr && r.DdvProc == (decimal?)po.DdvProc && r.IDS_DdvTip == IDS_DdvTip).FirstOrDefault();
                if (pspDDV == null)
                {
                    pspDDV = new PRT_SitPodrDdv();
                    pspDDV.IDSSitPodr = psp.IDSSitPodr;
                    pspDDV.DdvProc = po.DdvProc ?? 0.0M;
                    pspDDV.IDS_DdvTip = IDS_DdvTip;
                    pspDDV.VredObrNarBrezPopMes = po.VredObrNarBrezPopMes;
                    // The ?? binds last, so this is (StDokl - 1) ?? 1. With StDokl 1 the factor is
                    // 0, and the escalation is 0. With a null StDokl the factor is 1, and the
                    // escalation is the full value.
                    pspDDV.VredObrPodrBrezPopMes = po.VredObrNarBrezPopMes * (StDokl - pp ?? pp);
                    pspDDV.lastChange = DateTime.Now;
                    db.Insert(pspDDV);
                }
                else
                {
                    pspDDV.VredObrNarBrezPopMes = po.VredObrNarBrezPopMes;
                    pspDDV.VredObrPodrBrezPopMes = po.VredObrNarBrezPopMes * (StDokl - pp ?? pp);
                    pspDDV.lastChange = DateTime.Now;
                    db.Update(pspDDV);
                }
            }
            // Only periods that received new rows are summed again. With no candidates the list is
            // empty, and the update is skipped.
            string stObdoIndL = string.Join(",", ObdoIndL);
            if (stObdoIndL.Length > 0)
            {
                // Header totals become the sums of their detail rows. A header with no details
                // gets null, because SQL sum over no rows is null.
                query = $@"update PRT_SitPodr
                                                set VredObrNarBrezPopMes = (select sum(t.VredObrNarBrezPopMes) from prt_sitpodrddv t where t.idssitpodr = PRT_SitPodr.idssitpodr),
                                                    VredObrPodrBrezPopMes = (select sum(t.VredObrPodrBrezPopMes) from prt_sitpodrddv t where t.idssitpodr = PRT_SitPodr.idssitpodr)
                                                where PRT_SitPodr.iddok_pog = {d.IDDok_parent}
                                                and PRT_SitPodr.ObdoInd in ({stObdoIndL})";
                db.Execute(query);
            }
            return check;
        }
        /// <summary>
        /// Rebuilds the escalation rows for the period (Obdo) of document _IDDok under its
        /// contract, then recomputes the escalation amounts of the other periods from their stored
        /// IndexObr. Returns false and rolls back if anything throws.
        /// </summary>
        public static bool SituacijaIzracunPodrazitve(int _IDDok)
        {
            int po = 1;
            bool check = true;
            List<Prt_Nivo> listaPodrazitev = new List<Prt_Nivo>();
            // db is used for reads and dbL for all writes, so the writes can be committed or
            // rolled back together.
            SQLite.SQLiteConnection db = mFunctions.SQLConnection();
            SQLite.SQLiteConnection dbL = mFunctions.SQLConnection();
            try
            {
                dbL.BeginTransaction();
                Prt_Dok d = db.Table<Prt_Dok>().Where(t => t._id == _IDDok).FirstOrDefault();
                // Only headers of this document's period are candidates for reuse or deletion.
                List<PRT_SitPodr> listaPodrazitev_db = db.Table<PRT_SitPodr>().Where(f => f.IDDok_Pog == d.IDDok_parent && f.ObdoInd == d.Obdo).ToList();
                if (d != null)
                {
                    List<int> listaPodrazitev_IDdel = new List<int>();
                    // Same grouping as the sibling query in SituacijaVpisiPodrazitveZaNazaj,
                    // limited to this one document.
                    listaPodrazitev = db.Query<Prt_Nivo>($@"select n.ids_vrsdel_SourceID, ifnull(n.ddvproc,0) as ddvproc,n.ods, sum(n.VredObrBrezPopMes) as VredObrBrezPopMes
                                                                    from prt_nivo n
                                                                    left join prt_dok d on n._id_iddok_parent = d._id
                                                                    where d._id = {_IDDok}
                                                                    and n.ids_nivoTip = 2
                                                                    group by d.iddok_parent, d._id, d.Obdo, n.ids_vrsdel_sourceID,n.ods ,ifnull(n.ddvproc,0)").OrderBy(o => o.IDS_VrsDel_SourceID).ToList();

                    foreach (Prt_Nivo n in listaPodrazitev)
                    {
                        // A header is matched on IDS_VrsDel only, because the candidate list
                        // already belongs to this period.
                        PRT_SitPodr PrtSP = listaPodrazitev_db.Where(s => s.IDS_VrsDel == n.IDS_VrsDel_SourceID).FirstOrDefault();
                        int IDS_DdvTip;
                        int IDSSitPodr;
                        decimal? StDokl;
                        if (n.ODS == null)
                        {
                            IDS_DdvTip = 1;
                        }
                        else
                        {
                            IDS_DdvTip = (n.ODS ?? false) ? 2 : 1;
                        }
                        if (PrtSP == null)
                        {
                            PrtSP = new PRT_SitPodr();
                            PrtSP.IDDok_Pog = d.IDDok_parent.Value;
                            PrtSP.IDS_VrsDel = n.IDS_VrsDel_SourceID;
                            PrtSP.IDS_VrsDelOpis = $"{n.IDS_VrsDel_SourceID} - Opis 1";
                            PrtSP.ObdoInd = d.Obdo.Value;
                            PrtSP.IndexObr = po;
                            PrtSP.lastChange = DateTime.Now;
                            dbL.Insert(PrtSP);
                            IDSSitPodr = PrtSP.IDSSitPodr;
                            // A new header starts at index po = 1, so its details get escalation
                            // 0.
                            StDokl = po;
                        }
                        else
                        {
                            // Records the headers still in use; the headers not recorded here are
                            // deleted after the loop.
                            listaPodrazitev_IDdel.Add(PrtSP.IDSSitPodr);
                            IDSSitPodr = PrtSP.IDSSitPodr;
                            // An existing header keeps its IndexObr. For example, with IndexObr
                            // 1.03 and a value of 2000, the detail escalation is 2000 × 0.03 = 60.
                            StDokl = PrtSP.IndexObr;
                        }
                        PRT_SitPodrDdv pspDDV = db.Table<PRT_SitPodrDdv>().Where(r => r.IDSSitPodr == IDSSitPodr && r.DdvProc == n.DdvProc && r.IDS_DdvTip == IDS_DdvTip).FirstOrDefault();
                        if (pspDDV == null)
                        {
                            pspDDV = new PRT_SitPodrDdv();
                            pspDDV.IDSSitPodr = IDSSitPodr;
                            pspDDV.DdvProc = n.DdvProc ?? 0.0M;
                            pspDDV.IDS_DdvTip = IDS_DdvTip;
                            pspDDV.VredObrNarBrezPopMes = n.VredObrBrezPopMes;
                            // (StDokl - po) ?? po: the factor is index - 1, or 1 when the index is
                            // null.
                            pspDDV.VredObrPodrBrezPopMes = n.VredObrBrezPopMes * (StDokl - po ?? po);
                            pspDDV.lastChange = DateTime.Now;
                            dbL.Insert(pspDDV);
                        }
                        else
                        {
                            pspDDV.VredObrNarBrezPopMes = n.VredObrBrezPopMes;
                            pspDDV.VredObrPodrBrezPopMes = n.VredObrBrezPopMes * (StDokl - po ?? po);
                            pspDDV.lastChange = DateTime.Now;
                            dbL.Update(pspDDV);
                        }
                    }

                    // A stored header in this period whose IDS_VrsDel no longer appears in the
                    // document is removed. Its detail rows are deleted first, and then the header.
                    foreach (PRT_SitPodr sp in listaPodrazitev_db)
                    {
                        if (!listaPodrazitev_IDdel.Contains(sp.IDSSitPodr))
                        {
                            dbL.Table<PRT_SitPodrDdv>().Delete(d1 => d1.IDSSitPodr == sp.IDSSitPodr);
                            dbL.Table<PRT_SitPodr>().Delete(d1 => d1.IDSSitPodr == sp.IDSSitPodr);
                        }
                    }
                    // Sums the header totals of this period again from the details that remain.
                    dbL.Execute($@"update PRT_SitPodr
                                                set VredObrNarBrezPopMes = (select sum(t.VredObrNarBrezPopMes) from prt_sitpodrddv t where t.idssitpodr = PRT_SitPodr.idssitpodr),
                                                    VredObrPodrBrezPopMes = (select sum(t.VredObrPodrBrezPopMes) from prt_sitpodrddv t where t.idssitpodr = PRT_SitPodr.idssitpodr)
                                                where PRT_SitPodr.iddok_pog = {d.IDDok_parent}
                                                and PRT_SitPodr.ObdoInd = {d.Obdo}");

                }

                // Earlier periods (obdoind < Obdo) get their detail escalation recomputed from the
                // header IndexObr; a missing index counts as 1, which gives 0.
                dbL.Execute($@"update prt_sitpodrddv
                            set VredObrPodrBrezPopMes = VredObrNarBrezPopMes * (ifnull((select t.IndexObr from prt_sitpodr t where t.idssitpodr = prt_sitpodrddv.idssitpodr),1) - 1)
                            where prt_sitpodrddv.IDSSitPodr in (select k.idssitpodr from prt_SitPodr k where k.IDDok_pog = {d.IDDok_parent} and k.obdoind < {d.Obdo})");
                // Header escalation for every period except the current one becomes the rounded
                // value × (IndexObr - 1). For example, 1234.567 × 0.02 = 24.69134, which rounds to
                // 24.69.
                dbL.Execute($@"update prt_sitpodr
                                            set VredObrPodrBrezPopMes = round(ifnull(VredobrnarBrezPopMes,0)* (ifnull(IndexObr,1)-1),2)
                                            where iddok_pog = {d.IDDok_parent}
                                            and obdoind <> {d.Obdo}");
                if (dbL.IsInTransaction)
                {
                    dbL.Commit();
                }
            }
            catch (Exception e)
            {
                // Rolls back every write made in this call through dbL. The error is logged and
                // not rethrown.
                if (dbL.IsInTransaction)
                {
                    dbL.Rollback();
                }
                nlog.Error(e, "SituacijaIzracunPodrazitve");
                check = false;
            }
            return check;
        }
        /// <summary>
        /// 1341
        /// </summary>
        public static bool PreracunInUrejanjePodrazitevSituacije(int _idDok)
        {
            // Returns true only when the parent document's price type, in the current app culture,
            // has Indeks equal to 1 through Equals.
            bool PreracunInUrejanjePodrazitev = false;
            SQLite.SQLiteConnection db = mFunctions.SQLConnection();
            string Culture = (Application.Current as App).pCulture.ToString();
            // The left joins with ifnull give Indeks 0 when the parent or its price type is
            // missing, so the result is false. Only a missing _idDok row gives no result row.
            PRT_S_VrsCena PrtSVC = db.Query<PRT_S_VrsCena>(@"select ifnull(c.indeks,0) as Indeks
                                    from prt_dok d
                                    left join prt_dok d_par on d_par._id = d.iddok_parent
                                    left join prt_s_vrscena c on ifnull(d_par.ids_vrscena,0) = c.ids_vrscena and c.ids_jez_sourceid = ?
                                    where d._id = ?", Culture, _idDok).FirstOrDefault();
            if (PrtSVC != null)
            {
                if (PrtSVC.Indeks.Equals(1))
                {
                    PreracunInUrejanjePodrazitev = true;
                }
            }
            db.Close();

            return PreracunInUrejanjePodrazitev;
        }
        /// <summary>
        /// 1524
        /// </summary>
        public static bool PreracunInUrejanjePodrazitevSituacijePogodba(int _idDok)
        {
            bool PreracunInUrejanjePodrazitev = false;
            SQLite.SQLiteConnection db = mFunctions.SQLConnection();
            string Culture = (Application.Current as App).pCulture.ToString();
            // Same check as the method above, but it uses the price type of the document itself
            // and not that of its parent.
            PRT_S_VrsCena PrtSVC = db.Query<PRT_S_VrsCena>(@"select ifnull(c.indeks,0) as Indeks
                                    from prt_dok d
                                    left join prt_s_vrscena c on ifnull(d.ids_vrscena,0) = c.ids_vrscena and c.ids_jez_sourceid = ?
                                    where d._id = ?", Culture, _idDok).FirstOrDefault();
            if (PrtSVC != null)
            {
                if (PrtSVC.Indeks.Equals(1))
                {
                    PreracunInUrejanjePodrazitev = true;
                }
            }
            return PreracunInUrejanjePodrazitev;
        }
    }
}
