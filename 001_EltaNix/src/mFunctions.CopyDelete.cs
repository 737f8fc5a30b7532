/*
 * Copies a document's row tree to a new or existing target document inside the same SQLite
 * database, and deletes documents and optionally their whole project. Each method opens its own
 * connection through mFunctions.SQLConnection and does all its writes in one transaction on it. On
 * any exception it rolls back, logs through nlog and rethrows, and it closes that connection in
 * finally. PrtDokKopiraj copies row by row through sqlite-net inserts, while PrtDokKopirajNew
 * copies the level rows with set-based insert…select statements. Copies insert parent rows first
 * because each child row needs the parent's new key, and PrtProDelete removes children before the
 * rows their subqueries select from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;

namespace EltaNix
{
    public partial class mFunctions
    {
        /// <summary>
        /// Copies the source document _idDokIzv, either as a new document or, when
        /// KopirajSamoNivoje is true, by putting its rows under Ciljni_IdDok. The source's skeleton
        /// rows are always re-read and re-inserted. When KreiramSituacijo is true, level quantities
        /// and prices are reset, and each copied level gets a type-5 link row.
        /// </summary>
        public static void PrtDokKopiraj(int _idDokIzv, bool KopirajSamoNivoje, int? Ciljni_IdDok, bool KreiramSituacijo = false)
        {
            // id is the key every copied row is attached to, either the newly inserted document or
            // Ciljni_IdDok. id1 is reused for the latest inserted skeleton or level key.
            int _idPro, id, id1;
            // Stays 0 unless a situation is being created, so the pricing branches further down
            // only depend on it in that mode.
            int countStariSituacij = 0;
            
            // Writes and the transaction go through con. Skeleton reads go through con1, a
            // separate connection, so they do not see rows this transaction has already inserted
            // through con.
            SQLite.SQLiteConnection con = mFunctions.SQLConnection();
            SQLite.SQLiteConnection con1 = mFunctions.SQLConnection();

            try
            {
                // Counted before the transaction starts. It counts existing type-60 documents
                // whose IDDok_parent is the source document.
                if(KreiramSituacijo)
                    countStariSituacij = con.Table<Prt_Dok>().Where(p => p.IDDok_parent == _idDokIzv && p.IDS_DokTip == 60).Count();

                // Looks up the source document's project. A missing row or a null project id
                // throws here, before BeginTransaction.
                _idPro = (int)con.Query<Prt_Dok>("select _id_IDPro_parent from prt_dok where _id = ?",_idDokIzv).FirstOrDefault()._id_IDPro_parent;

                // The loop below copies whatever documents ReadPrtPro returns in objPro.Prt_Dok,
                // together with the child collections attached to each one.
                Prt_Pro objPro = mFunctions.ReadPrtPro(_idPro, _idDokIzv, true);
                List<Pair> ParentInfos = new List<Pair>();
                List<Pair> ProRef = new List<Pair>();

                // Everything inserted from here until Commit is one unit, so a failure part way
                // leaves no partial copy.
                con.BeginTransaction();

                foreach (Prt_Dok d in objPro.Prt_Dok)
                {
                    d._id_IDPro_parent = _idPro;
                    d.DatumUrejanja = "";
                    d.DatumKopiranja = DateTime.Now.ToString();
                    // Keeps the source key in _id_parent before Insert replaces _id with the new
                    // row's key.
                    d._id_parent = d._id;

                    if (!KopirajSamoNivoje)
                    {
                        // Reads SQLite's AUTOINCREMENT counter for PRT_Dok, using Prt_Nivo only as
                        // a carrier through the IDNivo column alias.
                        Prt_Nivo zadnjiDok = con.Query<Prt_Nivo>("select seq as IDNivo from sqlite_sequence where name='PRT_Dok'").FirstOrDefault();

                        // A recorded seq of 41 gives IDDok 42. A missing row, a null or 0 gives 1.
                        int NoviIDDok = zadnjiDok == null || zadnjiDok.IDNivo == null || zadnjiDok.IDNivo == 0 ? 1 : (zadnjiDok.IDNivo + 1).Value;

                        d.IDDok = NoviIDDok;

                        // After Insert the code reads d._id as the new document's key, so the text
                        // rows below can point at it.
                        con.Insert(d);

                        id = d._id;
                        foreach (PRT_Dok_TXT j in d.PRT_Dok_TXT)
                        {
                            j._id_IDDok_parent = id;
                            // Each copied text row remembers its source key, the same _id_parent
                            // convention as the document.
                            j._id_parent = j._id;
                            con.Insert(j);
                        }
                    }
                    else
                        id = Ciljni_IdDok.Value;
                    
                    // Cleared per document, not per skeleton. Entries from earlier skeletons of
                    // the same document stay, so a level's parent can resolve to a row copied from
                    // an earlier skeleton, and earlier links are written again with the same
                    // value.
                    ParentInfos.Clear();
                    ProRef.Clear();

                    // Filters on _idDokIzv, not on d._id, so every document in objPro.Prt_Dok
                    // re-reads the source document's skeletons.
                    var _prtDokSklList = con1.Table<PRT_DokSkl>().Where(r => r._idDok == _idDokIzv).ToList();

                    int oldIdDokSkl = 0;
                    foreach (var dokSkl in _prtDokSklList)
                    {
                        // Captured before Insert overwrites _id, because the skeleton's level rows
                        // are found by the old key.
                        oldIdDokSkl = dokSkl._id;

                        dokSkl._idDok = id;
                        con.Insert(dokSkl);

                        id1 = dokSkl._id;

                        // Still points at the old skeleton key, since these rows come through con1
                        // and have not been re-pointed yet.
                        var _prtDokSklNivoList = con1.Table<PRT_DokSklNivo>().Where(w => w._PRT_DokSkl == oldIdDokSkl).ToList();

                        // Inserting in Zap order makes the new keys follow the same order as the
                        // source rows.
                        foreach (var dokSklNivo in _prtDokSklNivoList.OrderBy(o => o.Zap))
                        {
                            dokSklNivo._PRT_DokSkl = id1;
                            var _idOld = dokSklNivo._id;

                            con.Insert(dokSklNivo);
                            var _idNew = dokSklNivo._id;

                            // Pair records the old key, the new key and the old parent key. At
                            // this point the inserted row still carries the old parent id.
                            ProRef.Add(new Pair(_idOld, _idNew, dokSklNivo._idParent != null ? (int?)dokSklNivo._idParent.Value : null));
                            // Only rows that have a parent need their link rewritten afterwards.
                            if (dokSklNivo._idParent != null)
                                ParentInfos.Add(new Pair(_idOld, _idNew, dokSklNivo._idParent != null ? (int?)dokSklNivo._idParent.Value : null));
                        }

                        // set new parent id's
                        foreach (Pair p in ParentInfos)
                        {
                            // Maps an old parent key to its new key. For example, source rows 10
                            // (no parent) and 11 (parent 10) copied as 200 and 201 give
                            // ParentInfos (11,201,10) and ProRef (10,200,…), so row 201 gets
                            // parent 200. A parent outside the copied rows leaves the old id in
                            // place.
                            var objNow = ProRef.Where(q => q.oldDokSklNId == p.IdParent).FirstOrDefault();

                            if (objNow != null)
                            {
                                // Read back through con, which sees this transaction's inserts.
                                // con1 would not see them.
                                var pnivo = con.Table<PRT_DokSklNivo>().Where(k => k._id == p.newDokSklNId).FirstOrDefault();

                                if (pnivo != null)
                                {
                                    pnivo._idParent = objNow.newDokSklNId;
                                    con.Update(pnivo);
                                }
                            }
                        }
                    }
                
                    // Level rows come from the document's loaded collection and are re-pointed to
                    // id. Their text, WSP value and quantity rows follow the new level key id1.
                    foreach (Prt_Nivo q in d.Prt_Nivo)
                    {
                        q._id_IDDok_parent = id;
                        q._id_parent = q._id;
                        if (KreiramSituacijo)
                        {
                            // A null agreed price falls back to the offer price.
                            if (q.CenaObrBrezPop == null)
                            {
                                q.CenaObrBrezPop = q.CenaPonBrezPop;
                            }
                            //v situaciji vrednost obračuna ne dobi vrednosti
                            if (countStariSituacij > 0)
                            {
                                // With earlier type-60 documents, the agreed price always becomes
                                // the offer price, even when it was set.
                                q.CenaObrBrezPop = q.CenaPonBrezPop;
                            }

                            // With no earlier type-60 documents, KolIzv and KolObr start at 0.
                            // Otherwise they keep the source values. For example, count 0 with
                            // KolIzv 5 gives 0, and count 2 gives 5.
                            q.KolIzv = countStariSituacij == 0 ? (decimal?)0 : q.KolIzv;
                            q.KolObr = countStariSituacij == 0 ? (decimal?)0 : q.KolObr;
                            //če prenašam dobavo moram tu narediti zanemar vrednost
                            //oziroma da mi pusti privzeto številko saj so v nadaljevanju v kalkulacijah zapisane vsakič kot 0
                            q.KolIzvMes = (decimal?)0;
                            // The monthly quantities are zeroed in every situation copy, whatever
                            // the count.
                            q.KolObrMes = (decimal?)0;
                        }
                        // Insert assigns the new level key, which id1 takes for the child rows.
                        con.Insert(q);
                        id1 = q._id;

                        if (KreiramSituacijo)
                        {
                            // dodam tudi zapis v povezavo
                            PRT_NivoPov phel = new PRT_NivoPov();
                            // The link row is owned by the source document. It points level IDNivo
                            // at the same IDNivo, with type 5, and its _id_parent is Ciljni_IdDok,
                            // which may be null.
                            phel._id_IDDok_parent = _idDokIzv;
                            phel.IDNivo_IZ = q.IDNivo;
                            phel.IDNivo_NA = q.IDNivo;
                            phel.IDS_NivoPovTip = 5;
                            phel._id_parent = Ciljni_IdDok;

                            con.Insert(phel);
                        
                        }

                        foreach (PRT_Nivo_TXT w in q.PRT_Nivo_TXT)
                        {
                            // Texts of the level are attached to the new level key, and each keeps
                            // its source key in _id_parent.
                            w._id_IDNivo_parent = id1;
                            w._id_parent = w._id;
                            con.Insert(w);
                        }
                        foreach (PRT_NivoWSPVred coj in q.PRT_NivoWSPVred)
                        {
                            // WSP value rows are attached to the new level by _IdNivo only. Their
                            // other fields are inserted as loaded.
                            coj._IdNivo = id1;
                            con.Insert(coj);
                        }

                        // ne prenašam njenih komentarjev v novo situacijo
                        if (!KreiramSituacijo)
                        {
                            // Only quantity rows with IDS_NivoKolVrs 0 are copied, in Zap order.
                            // They are re-pointed to the target document through _id_dok_Parent,
                            // with no field set to the new level key.
                            foreach (PRT_NivoKol w in q.PRT_NivoKol.Where(t => t.IDS_NivoKolVrs == 0).OrderBy(o => o.Zap))
                            {
                                w._id_dok_Parent = id;

                                con.Insert(w);
                            }
                        }
                    }
                    // Link rows loaded with the document are copied in every mode and re-pointed
                    // to the target document.
                    foreach (PRT_NivoPov p in d.PRT_NivoPov)
                    {
                        p._id_IDDok_parent = id;
                        p._id_parent = p._id;
                        con.Insert(p);
                    }
                    // VAT and attribute rows are copied only when a new document was created. A
                    // level-only copy leaves the target's own rows alone.
                    if (!KopirajSamoNivoje)
                    {
                        foreach (PRT_DokDdv w in d.PRT_DokDdv)
                        {
                            w._id_IDDok_parent = id;
                            w._id_parent = w._id;
                            con.Insert(w);
                        }
                        foreach (PRT_DokAtr w in d.PRT_DokAtr)
                        {
                            w._id_IDDok_parent = id;
                            w._id_parent = w._id;
                            con.Insert(w);
                        }
                    }
                }
                // One commit covers every document and all its children inserted in the loop.
                con.Commit();
            }
            catch (Exception ex)
            {
                // Undoes every insert made through con since BeginTransaction.
                con.Rollback();
                nlog.Error(ex, "KopiranjeDokumenta_PrtDokKopiraj_Error");
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
            finally
            {
                // Only con is closed here.
                con.Close();
            }
        }

        /// <summary>
        /// Same parameters and meaning as PrtDokKopiraj, but the level, text and WSP value rows are
        /// copied with SQL insert…select statements rather than one object at a time.
        /// </summary>
        public static void PrtDokKopirajNew(int _idDokIzv, bool KopirajSamoNivoje, int? Ciljni_IdDok, bool KreiramSituacijo = false)
        {

            int _idPro, id;
            int countStariSituacij = 0;

            SQLite.SQLiteConnection con = mFunctions.SQLConnection();

            try
            {
                if (KreiramSituacijo)
                    countStariSituacij = con.Table<Prt_Dok>().Where(p => p.IDDok_parent == _idDokIzv && p.IDS_DokTip == 60).Count();

                _idPro = (int)con.Query<Prt_Dok>("select _id_IDPro_parent from prt_dok where _id = ?", _idDokIzv).FirstOrDefault()._id_IDPro_parent;

                // Called without the third argument that PrtDokKopiraj passes. The loop uses its
                // Prt_Dok collection and each document's PRT_NivoPov, PRT_DokDdv and PRT_DokAtr
                // collections.
                Prt_Pro objPro = mFunctions.ReadPrtPro(_idPro, _idDokIzv);

                con.BeginTransaction();

                foreach (var d in objPro.Prt_Dok)
                {
                    d._id_IDPro_parent = _idPro;
                    d.DatumUrejanja = "";
                    d.DatumKopiranja = DateTime.Now.ToString();
                    d._id_parent = d._id;

                    if (!KopirajSamoNivoje)
                    {
                        Prt_Nivo zadnjiDok = con.Query<Prt_Nivo>("select seq as IDNivo from sqlite_sequence where name='PRT_Dok'").FirstOrDefault();

                        int NoviIDDok = zadnjiDok == null || zadnjiDok.IDNivo == null || zadnjiDok.IDNivo == 0 ? 1 : (zadnjiDok.IDNivo + 1).Value;

                        d.IDDok = NoviIDDok;

                        con.Insert(d);

                        id = d._id;
                        foreach (PRT_Dok_TXT j in d.PRT_Dok_TXT)
                        {
                            j._id_IDDok_parent = id;
                            j._id_parent = j._id;
                            con.Insert(j);
                        }
                    }
                    else
                        id = Ciljni_IdDok.Value;

                    // Copies the source document's PRT_Nivo rows in one statement under target id
                    // {0}, setting _id_parent to the source row and IDNivoPog to its IDNivo, with
                    // monthly columns zeroed. For a situation with exactly one earlier type-60
                    // child, CenaObrBrezPop takes CenaPonBrezPop and KolIzv/KolObr are 0.
                    // Otherwise null prices fall back and null quantities become 0. With
                    // IDNivoPrej null and id 57, IDNivoPrejCase 12 becomes -57 and 57 stays, while
                    // null stays null because null != 57 is not true.
                    string query = string.Format(@"insert into prt_nivo(_id_IDDok_parent,
	                                                        IDNivo,
	                                                        IDNivoPrej,
	                                                        IDNivoPrejCase,
	                                                        IDS_NivoVrs,
	                                                        IDS_NivoTip,
	                                                        CenaPonBrezPopLas,
	                                                        CenaPon,
	                                                        CenaPonBrezPop,
	                                                        VredBrezPop,
	                                                        PopProcLas,
	                                                        Vred,
	                                                        PopProc,
	                                                        Sif,
	                                                        IDS_MerEnot_SourceID,
	                                                        Kol,
	                                                        OznWSP,
	                                                        CenaPpd,
	                                                        DdvProc,
	                                                        DdvProcLas,
	                                                        Zap,
	                                                        VredPpd,
	                                                        IDS_NivoPostTip,
	                                                        VredDdv,
	                                                        VredBru,
	                                                        VredPop,
	                                                        SourceID,
	                                                        ZapDok,
	                                                        Globina,
	                                                        OrgKlj,
	                                                        OrgID,
	                                                        ODS,
	                                                        ODSLas,
	                                                        VarsProc,
	                                                        VarsProcLas,
	                                                        IDNivo_Na,
	                                                        Lock,
	                                                        LockChld,
	                                                        XpertBazaSource,
	                                                        XpertWebApiWebId,
	                                                        DatumUrejanja,
	                                                        PRTWPF_WebID,
	                                                        SifraWebApi,
	                                                        _id_parent,
	                                                        KolIzv,
	                                                        KolObr,
	                                                        KolIzvMes,
	                                                        KolObrMes,
	                                                        VredObr,
	                                                        VredObrMes,
	                                                        VredObrDdv,
	                                                        VredObrMesDdv,
	                                                        VredObrBru,
	                                                        VredObrMesBru,
	                                                        CenaObr,
	                                                        CenaObrBrezPop,
	                                                        VredIzvNep,
	                                                        VredIzvNepMes,
	                                                        IDS_DdvDecTip,
	                                                        KrOpisSituacija,
	                                                        VredIzvBrezPopMes,
	                                                        VredIzvBrezPop,
	                                                        VredObrBrezPopMes,
	                                                        VredObrBrezPop,
	                                                        VredPonBrezPop,
	                                                        Var,
	                                                        VredIzvPotrMes,
	                                                        VredIzvPotr,
	                                                        VredObrNarBrezPopMes,
	                                                        VredObrNarBrezPop,
                                                            IDNivoPog)
                                                        select 
                                                            {0} as _id_IDDok_parent,
	                                                        IDNivo,
	                                                        IDNivoPrej,
	                                                        case when IDNivoPrej is null then
		                                                        case when IDNivoPrejCase != {0} then {0} * -1 else IDNivoPrejCase end
	                                                        else IDNivoPrejCase end as IDNivoPrejCase,
	                                                        IDS_NivoVrs,
	                                                        IDS_NivoTip,
	                                                        CenaPonBrezPopLas,
	                                                        CenaPon,
	                                                        CenaPonBrezPop,
	                                                        VredBrezPop,
	                                                        PopProcLas,
	                                                        Vred,
	                                                        PopProc,
	                                                        Sif,
	                                                        IDS_MerEnot_SourceID,
	                                                        Kol,
	                                                        OznWSP,
	                                                        CenaPpd,
	                                                        DdvProc,
	                                                        DdvProcLas,
	                                                        Zap,
	                                                        VredPpd,
	                                                        IDS_NivoPostTip,
	                                                        VredDdv,
	                                                        VredBru,
	                                                        VredPop,
	                                                        SourceID,
	                                                        ZapDok,
	                                                        Globina,
	                                                        OrgKlj,
	                                                        OrgID,
	                                                        ODS,
	                                                        ODSLas,
	                                                        VarsProc,
	                                                        VarsProcLas,
	                                                        IDNivo_Na,
	                                                        Lock,
	                                                        LockChld,
	                                                        XpertBazaSource,
	                                                        XpertWebApiWebId,
	                                                        DatumUrejanja,
	                                                        PRTWPF_WebID,
	                                                        SifraWebApi,
	                                                        _id as _id_parent,
	                                                        {3} as KolIzv,
	                                                        {4} as KolObr,
	                                                        0 as KolIzvMes,
	                                                        0 as KolObrMes,
	                                                        VredObr,
	                                                        0 as VredObrMes,
	                                                        VredObrDdv,
	                                                        0 as VredObrMesDdv,
	                                                        VredObrBru,
	                                                        0 as VredObrMesBru,
	                                                        CenaObr,
	                                                        {2} as CenaObrBrezPop,
	                                                        VredIzvNep,
	                                                        0 as VredIzvNepMes,
	                                                        IDS_DdvDecTip,
	                                                        KrOpisSituacija,
	                                                        0 as VredIzvBrezPopMes,
	                                                        VredIzvBrezPop,
	                                                        0 as VredObrBrezPopMes,
	                                                        VredObrBrezPop,
	                                                        VredPonBrezPop,
	                                                        Var,
	                                                        0 as VredIzvPotrMes,
	                                                        VredIzvPotr,
	                                                        0 as VredObrNarBrezPopMes,
	                                                        VredObrNarBrezPop,
                                                            IDNivo
                                                        from prt_nivo 
                                                        where _id_IDDok_parent = {1}", id, _idDokIzv, (KreiramSituacijo && countStariSituacij == 1 ? "CenaPonBrezPop" : "case when CenaObrBrezPop is null then CenaPonBrezPop else CenaObrBrezPop end"),
                                                        (KreiramSituacijo && countStariSituacij == 1 ? "0" : "ifnull(KolIzv,0)"),
                                                        (KreiramSituacijo && countStariSituacij == 1 ? "0" : "ifnull(KolObr,0)"));

                    // These statements run on con inside its transaction, so Commit or Rollback
                    // on con covers them.
                    int rowsUpdated = con.Execute(query);
                    
                    //ID Dokumenta se ne prenese, zato je potrebno napisati ponovno
                    string query1 = string.Format(@"insert into PRT_Nivo_TXT (_id_IDNivo_Parent, IDNivo, IDS_Jez_SourceID, Opis, KrOpis, OrgOpis, OrgOpom, Opom, DopoOpis, _id_parent)
                                                        select n_sit._id as _id_IDNivo_Parent, n_sit.IDNivo as IDNivo, t.IDS_Jez_SourceID, t.opis, t.KrOpis, t.OrgOpis, t.OrgOpom, t.Opom, t.DopoOpis, t._id as _id_parent
                                                        from PRT_Nivo_TXT t
                                                        inner join PRT_Nivo n on t._id_IDNivo_Parent = n._id
                                                        inner join PRT_Nivo n_sit on n._id = n_sit._id_parent and n_sit._id_IDDok_parent = {1}
                                                        where n._id_IDDok_parent = {0}",_idDokIzv,id);

                    // Finds each source level's copy by joining through _id_parent within the
                    // target document, so it must run after the level insert. Here {0} is the
                    // source and {1} the target, the reverse of the level query.
                    rowsUpdated = con.Execute(query1);

                    string query2 = string.Format(@"insert into PRT_NivoWSPVred(IDNivoWSPVred, lastUserId, lastChange, _IdNivo, IDWSPVred, Dopo, Vred, IDS_VrsDel, IDWSPSkup, IDWSPKor)
                                                            select t.IDNivoWSPVred, t.lastUserId, t.lastChange, n_sit._id as _IdNivo, t.IDWSPVred, t.Dopo, t.Vred, t.IDS_VrsDel, t.IDWSPSkup, t.IDWSPKor 
                                                            from PRT_NivoWSPVred t
                                                            inner join PRT_Nivo n on t._IdNivo = n._id
                                                            inner join PRT_Nivo n_sit on n._id = n_sit._id_parent and n_sit._id_IDDok_parent = {1}
                                                            where n._id_IDDok_parent = {0}",_idDokIzv,id);

                    // The same join attaches WSP value rows to the copied levels, carrying
                    // IDNivoWSPVred and the other columns over unchanged.
                    rowsUpdated = con.Execute(query2);

                    if (KreiramSituacijo)
                    {
                        // Adds one type-5 link per source level, with IDNivo_IZ equal to
                        // IDNivo_NA, owned by the source document. Its _id_parent is the target
                        // document id, whether newly inserted or Ciljni_IdDok.
                        string query3 = string.Format(@"insert into PRT_NivoPov(_id_IDDok_parent, IDNivoPov, IDNivo_IZ, IDNivo_NA, IDS_NivoPovTip, _id_parent)
                                                    select {0} as _id_IDDok_parent, null as IDNivoPov, n.IDNivo as IDNivo_IZ, n.IDNivo as IDNivo_NA, 5 as IDS_NivoPovTip, {1} as _id_parent
                                                    from prt_nivo n
                                                    where n._id_IDDok_parent = {0}", _idDokIzv,id);
                        rowsUpdated = con.Execute(query3);
                    }

                    // Outside situation mode the document's loaded link rows are re-pointed and
                    // copied. In situation mode only the generated links above exist.
                    if (!KreiramSituacijo)
                    {
                        // ne prenašam njenih komentarjev v novo situacijo
                        foreach (PRT_NivoPov p in d.PRT_NivoPov)
                        {
                            p._id_IDDok_parent = id;
                            p._id_parent = p._id;
                            con.Insert(p);
                        }
                    }

                    // As in PrtDokKopiraj, VAT and attribute rows follow only a newly created
                    // document.
                    if (!KopirajSamoNivoje)
                    {

                        foreach (PRT_DokDdv w in d.PRT_DokDdv)
                        {
                            w._id_IDDok_parent = id;
                            w._id_parent = w._id;
                            con.Insert(w);
                        }
                        foreach (PRT_DokAtr w in d.PRT_DokAtr)
                        {
                            w._id_IDDok_parent = id;
                            w._id_parent = w._id;
                            con.Insert(w);
                        }
                    }
                }
                con.Commit();
            }
            catch (Exception ex)
            {
                con.Rollback();
                nlog.Error(ex, "KopiranjeDokumenta_PrtDokKopiraj_Error");
                throw;
            }
            finally
            {
                con.Close();
            }

        }

        /// <summary>
        /// Deletes the document _idDok of project _id, or every document of the project when _idDok
        /// is null, with all their child rows. When BrisiProjekt is true it also removes the
        /// project's text, attribute and project rows, and it returns the project as read before
        /// deletion.
        /// </summary>
        public static Prt_Pro PrtProDelete(int _id, bool BrisiProjekt, int? _idDok)
        {
            SQLite.SQLiteConnection con = mFunctions.SQLConnection();
            Prt_Pro Prt_Pro = null;

            try
            {
                con.BeginTransaction();

                // Read inside the transaction. When no project matches, nothing is deleted, the
                // empty transaction commits and null is returned.
                Prt_Pro = con.Table<Prt_Pro>().Where(v => v._id == _id).FirstOrDefault();
                if (Prt_Pro != null)
                {
                    if (BrisiProjekt)
                    {
                        // Project-level rows are removed only when the project itself is being
                        // deleted.
                        con.Execute(string.Format(@"delete from PRT_Pro_TXT where _IDPro_parent={0}", Prt_Pro._id), Prt_Pro._id);
                        con.Execute(string.Format(@"delete from PRT_ProAtr where _id_IDPro_parent={0}", Prt_Pro._id), Prt_Pro._id);
                    }
                    List<Prt_Dok> Prt_Dok = new List<Prt_Dok>();

                    // The _idDok filter also requires the document to belong to this project, so a
                    // document from another project gives an empty list and nothing is deleted for
                    // it.
                    if(!_idDok.HasValue)
                        Prt_Dok = con.Table<Prt_Dok>().Where(d => d._id_IDPro_parent == Prt_Pro._id).ToList();
                    else
                        Prt_Dok = con.Table<Prt_Dok>().Where(d => d._id_IDPro_parent == Prt_Pro._id && d._id == _idDok).ToList();

                    foreach (Prt_Dok d in Prt_Dok)
                    {
                        // Logs each document key before its rows go, so the log shows how far a
                        // failed run got.
                        nlog.Info($"BrisanjeProjekta_Brisem_IDDOk:{d._id}");
                        con.Execute(string.Format(@"delete from PRT_Dok_TXT where _id_IDDok_parent={0}", d._id), d._id);

                        // Level texts and WSP values are found through a subquery on PRT_Nivo, so
                        // they must be deleted before the Prt_Nivo rows they select from.
                        con.Execute(string.Format(@"delete from PRT_Nivo_TXT where _id_IDNivo_parent in (select _id from PRT_Nivo where _id_IDDok_parent = {0})", d._id), d._id);

                        con.Execute(string.Format(@"delete from PRT_NivoWSPVred where _idNivo in (select _id from PRT_Nivo where _id_IDDok_parent = {0})", d._id), d._id);
                        // Levels are deleted only after every row selected through them is gone.
                        con.Execute(string.Format(@"delete from Prt_Nivo where _id_IDDok_parent={0}", d._id), d._id);
                        con.Execute(string.Format(@"delete from PRT_NivoPov where _id_IDDok_parent={0}", d._id), d._id);
                        con.Execute(string.Format(@"delete from PRT_DokDdv where _id_IDDok_parent={0}", d._id), d._id);
                        con.Execute(string.Format(@"delete from PRT_DokAtr where _id_IDDok_parent={0}", d._id), d._id);

                        // The document row goes last, after all rows keyed by its _id.
                        con.Execute(string.Format(@"delete from Prt_Dok where _id={0}", d._id), d._id);
                    }
                    // Also runs when _idDok is set. In that case only that one document's rows
                    // were removed before the project row.
                    if (BrisiProjekt)
                    {
                        nlog.Info($"BrisanjeProjekta_Brisem_idPro:{Prt_Pro._id}");
                        con.Execute(string.Format(@"delete from Prt_Pro where _id={0}", Prt_Pro._id), Prt_Pro._id);
                    }
                }

                con.Commit();

                // The returned object reflects the project row as it was read. When BrisiProjekt
                // is true, that row no longer exists.
                return Prt_Pro;
            }
            catch (Exception ex)
            {
                // Logged before the rollback, so the error is recorded even if the rollback call
                // itself throws.
                nlog.Error(ex, "PrtProDelete_Error");
                con.Rollback();
                throw;
            }
            finally
            {
                con.Close();
            }
        }
    }
}
