/*
 * Recalculates a document's priced tree of levels and items held in SQLite and writes the results
 * back, together with a summary per VAT rate. PreracunNivojevPoDok loads the flat Prt_Nivo rows,
 * links them into a tree by IDNivoPrej and hangs the tree on Prt_Dok.lPrt_Nivo; every later pass
 * changes that same in-memory tree and document in place. The passes run in a fixed order: item
 * prices and outline codes, items priced as a percentage of linked entries, totals for each level,
 * totals for the document, then saving. Only after that commit does UpdatePrtDokDdv rebuild the
 * PRT_DokDdv rows from the saved items and overwrite the document's offer totals with their sums.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Runtime.CompilerServices;

namespace EltaNix
{
    /// <summary>
    /// Static only: nothing is kept between calls, and each public entry point opens and closes its
    /// own connection from mFunctions.
    /// </summary>
    class PonudbeKalkulacija
    {
       
        /// <summary>
        /// Looks up the Prt_Dok rows whose _id equals _idDok and recalculates each one in turn;
        /// when no row matches, nothing happens.
        /// </summary>
        public static void PreracunProjekta(int _idDok)
        {
            SQLite.SQLiteConnection db = mFunctions.SQLConnection();

            var LstDok = db.Table<Prt_Dok>().Where(d => d._id == _idDok).ToList();
            // The lookup connection is closed before the loop because every PreracunNivojevPoDok
            // call opens a connection of its own.
            db.Close();
            foreach (var d in LstDok)
            {
                PreracunNivojevPoDok(d._id);
            }
        }

        /// <summary>
        /// Class-wide NLog logger. Each stage of a recalculation logs an Info line carrying the
        /// document id, so a failure can be placed between the last logged stage and the next one.
        /// </summary>
        private static readonly Logger nlog = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Runs the whole recalculation for one document in two transactions on a single
        /// connection. On any exception the open transaction is rolled back, and the error is
        /// logged and rethrown; the finally block closes the connection in every case.
        /// </summary>
        public static void PreracunNivojevPoDok(int _id_dok)
        {
            SQLite.SQLiteConnection db = mFunctions.SQLConnection();

            try
            {
                nlog.Info($"PreracunDokumenta_Start_IDDOk:{_id_dok}");
                // All level and document values are written inside this first transaction, so a
                // failure in any pass leaves the stored rows untouched.
                db.BeginTransaction();
                nlog.Info($"PreracunDokumenta_HierarhijaNivojev_IDDOk:{_id_dok}");
                List<Prt_Nivo> m_lPrt_Nivo = new List<Prt_Nivo>();
                m_lPrt_Nivo = HierarhijaNivojev(_id_dok, db);

                nlog.Info($"PreracunDokumenta_BranjePrtDok_IDDOk:{_id_dok}");
                // FirstOrDefault yields null when no document has this id; the assignment below
                // then throws, and the transaction is rolled back.
                Prt_Dok d = db.Table<Prt_Dok>().Where(d1 => d1._id == _id_dok).FirstOrDefault();
                d.lPrt_Nivo = m_lPrt_Nivo;

                nlog.Info($"PreracunDokumenta_PreracunVrednostiPoNivojih_IDDOk:{_id_dok}");
                // The order matters. Percentage items need the final item values from this pass,
                // and level totals must include the priced percentage items. Document totals also
                // pick up the item monthly values that the level-total pass derives for type-60
                // documents.
                d = PreracunVrednostiPoNivojih(db, d);
                nlog.Info($"PreracunDokumenta_PreracunProcPostavk_IDDOk:{_id_dok}");
                d = PreracunProcentnihPostavk(db, d);
                nlog.Info($"PreracunDokumenta_VsotePoNivojih_IDDOk:{_id_dok}");
                d = PrerecunVsotPoNivojih(db, d);
                nlog.Info($"PreracunDokumenta_VsotaNaDokumentu_IDDOk:{_id_dok}");
                d = PreracunVsotZaDokument(db, d);
                nlog.Info($"PreracunDokumenta_VpisVrednostiVBazo_IDDOk:{_id_dok}");
                // Writes the document row and every level and item of the tree; the tree itself is
                // not changed.
                UpdatePrt_DokInPrt_Nivo(d, db);
                // The levels are committed before the VAT summary is built. UpdatePrtDokDdv reads
                // prt_nivo through a second connection from mFunctions.SQLConnectionSystem, not
                // through db.
                if (db.IsInTransaction) db.Commit();

                // A fresh transaction is needed because the first one was committed.
                db.BeginTransaction();
                nlog.Info($"PreracunDokumenta_VpisPrtDokDdv_IDDOk:{_id_dok}");

                UpdatePrtDokDdv(d, db);

                db.Commit();
                nlog.Info($"PreracunDokumenta_Konec_IDDOk:{_id_dok}");
            }
            catch (Exception ex)
            {
                // Only the transaction still open is rolled back, so a failure while writing the
                // VAT summary leaves the recalculated levels from the first commit stored.
                if (db.IsInTransaction) db.Rollback();
                nlog.Error(ex, "PonudbeKalkulacija_PreracunNivojevPoDok_Error");
                throw;
            }
            finally
            {
                db.Close();
            }
        }

        /// <summary>
        /// Rebuilds the PRT_DokDdv rows of the document: one row for each distinct combination of
        /// VAT percentage, ODS value and item discount percentage among the document's items, each
        /// row with discounted net, VAT and gross. It also sums the rows into the document's offer
        /// and billed totals, derives monthly billed values for type-60 documents in phase 620 or
        /// 630, and saves the document. Rows are inserted and the document is updated through db,
        /// while item values are read through a separate connection.
        /// </summary>
        private static void UpdatePrtDokDdv(Prt_Dok d, SQLite.SQLiteConnection db)
        {
            // Old rows are deleted first so that repeated recalculation leaves no duplicates; the
            // delete and the inserts share the caller's transaction.
            db.Execute("delete from PRT_DokDdv where _id_iddok_parent=?", d._id);

            // Running totals over all VAT groups. At the end they replace the document values that
            // PreracunVsotZaDokument set.
            decimal? VredBrezPop = 0.0M;
            decimal? Vred = 0.0M;
            decimal? VredDdv = 0.0M;
            decimal? VredBru = 0.0M;
            decimal? VredPop = 0.0M;
            decimal? VredObrBrezPopD = 0.0M;
            decimal? VredObrPodrBrezPopD = 0.0M;
            decimal? VredObrD = 0.0M;
            decimal? VredObrDdvD = 0.0M;
            decimal? VredObrBruD = 0.0M;

            PRT_SitPodr cPRT_SitPodr = null;

            //Preverimo ali smo na situaciji
            bool PodrazitevSituacije = Situacije.PreracunInUrejanjePodrazitevSituacije(d._id);

            // The PRT_SitPodr row of the parent document for the same Obdo is looked up only when
            // the phase is 620 or 630 and the Situacije call returned true. Otherwise cPRT_SitPodr
            // stays null, and every group gets zero Podr values.
            if ((d.IDS_Faza == 620 || d.IDS_Faza == 630) && PodrazitevSituacije)
            {
                cPRT_SitPodr = db.Table<PRT_SitPodr>().Where(g => d.IDDok_parent == g.IDDok_Pog && g.ObdoInd == d.Obdo).FirstOrDefault();
            }

            // Groups items (ids_nivotip 2) by VAT percent, ODS and discount percent, with a null
            // discount folded into group 0, and sums their offer and billed values. VredPop and
            // VredPop_Dok are the billed value with discount minus the value without it, monthly
            // and cumulative. The order by inserts the rows sorted by rate.
            string vsotQuery = @"select n.ddvproc, n.ods, case when n.popproc is null then 0 else n.popproc end as popproc,
                                            sum(n.vredbrezpop) as vredbrezpop,
                                            sum(n.VredObrBrezPopMes) as VredObrBrezPopMes,
                                            sum(n.VredObrMes) as VredObrMes,
                                            sum(n.VredObrMes) - sum(n.VredObrBrezPopMes) as VredPop,
                                            sum(n.VredObrMesDdv) as VredObrMesDdv,
                                            sum(n.VredObrMesBru) as VredObrMesBru,
                                            sum(n.VredObrBrezPop) as VredObrBrezPop,
                                            sum(n.VredObr) as VredObr,
                                            sum(n.VredObr) - sum(n.VredObrBrezPop) as VredPop_Dok,
                                            sum(n.VredObrDdv) as VredObrDdv,
                                            sum(n.VredObrBru) as VredObrBru
                                        from prt_nivo n
                                        where n._id_iddok_parent=@id_dok
                                        and n.ids_nivotip=2
                                        group by  n.ddvproc,n.ods, case when n.popproc is null then 0 else n.popproc end
                                        order by n.ddvproc, n.ods, case when n.popproc is null then 0 else n.popproc end";

            SQLiteConnection m_connection;
            SQLiteCommand command;
            SQLiteDataReader reader;
            // A separate connection is opened for the grouped read and closed after the loop; it
            // is not part of db's transaction.
            m_connection = mFunctions.SQLConnectionSystem();
            m_connection.Open();
            command = new SQLiteCommand(vsotQuery, m_connection);
            command.CommandText = vsotQuery;
            command.Parameters.AddWithValue("@id_dok", d._id);
            reader = command.ExecuteReader();

            while (reader.Read())
            {
                // A NULL column reads as DBNull, whose ToString is empty, so a missing value
                // becomes 0; ODS falls back to 1 instead.
                decimal DdvProc = reader["DdvProc"].ToString().Length == 0 ? 0.0M : decimal.Parse(reader["DdvProc"].ToString());
                decimal PopProc = reader["popproc"].ToString().Length == 0 ? 0.0M : decimal.Parse(reader["popproc"].ToString());
                decimal VredBrezPop_x = reader["VredBrezPop"].ToString().Length == 0 ? 0.0M : decimal.Parse(reader["VredBrezPop"].ToString());
                int ODS = reader["ODS"].ToString().Length == 0 ? 1 : int.Parse(reader["ODS"].ToString());

                PRT_DokDdv _PRT_DokDdv = new PRT_DokDdv();
                _PRT_DokDdv._id_IDDok_parent = d._id;
                _PRT_DokDdv.IDDok = d.IDDok;
                // ODS 1, which is also the default for NULL, maps to DDV type 2; any other value
                // maps to type 1.
                _PRT_DokDdv.IDS_DdvTip = ODS == 1 ? 2 : 1;
                _PRT_DokDdv.DdvProc = DdvProc;
                _PRT_DokDdv.VredBrezPop = VredBrezPop_x;

                // With a matching PRT_SitPodr row, the Podr amounts for this VAT percent and type
                // are loaded and added to the group's base value.
                if ((d.IDS_Faza == 620 || d.IDS_Faza == 630) && cPRT_SitPodr != null)
                {
                    // Sums the monthly Podr base values of the PRT_SitPodrDdv rows for the parent
                    // contract at this VAT percent and type, and derives the discount and VAT from
                    // each row's percentages. Grouping by the single filtered iddok_pog returns at
                    // most one row.
                    string Q = @"select sum(d.VredObrPodrBrezPopMes) as Podr_VredObrPodrBrezPop,    
                                                       sum(d.VredObrPodrBrezPopMes) * (case when d.popproc is null then 0 else d.popproc/100 end) as Podr_Popust,
                                                       (sum(d.VredObrPodrBrezPopMes) - (sum(d.VredObrPodrBrezPopMes) * (case when d.popproc is null then 0 else d.popproc/100 end))) * 
                                                       (case when d.ddvproc is null then 0 else d.ddvproc/100 end) as Podr_DDV
                                                from prt_sitpodr p
                                                left join prt_sitpodrddv d on p.idssitpodr = d.idssitpodr 
                                                where p.iddok_pog = @iddok_pog 
                                                and d.ddvProc = @ddvproc 
                                                and d.ids_ddvtip = @ids_ddvtip
                                                group by p.iddok_pog";

                    PRT_SitPodrDdv _PRT_SitPodrDdv = new PRT_SitPodrDdv();
                    bool CheckExist = false;
                    SQLiteConnection connection;
                    SQLiteCommand command1;
                    SQLiteDataReader reader1;
                    connection = mFunctions.SQLConnectionSystem();
                    connection.Open();
                    command1 = new SQLiteCommand(Q, connection);
                    command1.CommandText = Q;
                    command1.Parameters.AddWithValue("@iddok_pog", d.IDDok_parent);
                    command1.Parameters.AddWithValue("@ddvproc", Convert.ToDouble(_PRT_DokDdv.DdvProc.Value));
                    command1.Parameters.AddWithValue("@ids_ddvtip", _PRT_DokDdv.IDS_DdvTip);
                    reader1 = command1.ExecuteReader();

                    // CheckExist records whether that row came back.
                    while (reader1.Read())
                    {
                        _PRT_SitPodrDdv.Podr_VredObrPodrBrezPop = reader1["Podr_VredObrPodrBrezPop"].ToString().Length == 0 ? 0.0M : decimal.Parse(reader1["Podr_VredObrPodrBrezPop"].ToString());
                        _PRT_SitPodrDdv.Podr_Popust = reader1["Podr_Popust"].ToString().Length == 0 ? 0.0M : decimal.Parse(reader1["Podr_Popust"].ToString());
                        _PRT_SitPodrDdv.Podr_DDV = reader1["Podr_DDV"].ToString().Length == 0 ? 0.0M : decimal.Parse(reader1["Podr_DDV"].ToString());
                        CheckExist = true;
                    }
                    reader1.Close();
                    command1.Dispose();
                    connection.Close();

                    if (_PRT_SitPodrDdv == null && !CheckExist)
                    {
                        _PRT_DokDdv.Podr_Popust = 0.0M;
                        _PRT_DokDdv.Podr_DDV = 0.0M;
                        _PRT_DokDdv.Podr_VredObrPodrBrezPop = 0.0M;
                    }
                    else
                    {
                        // A null sum becomes 0; any other sum is rounded to two decimals with
                        // midpoints away from zero, so 12.345 becomes 12.35.
                        _PRT_DokDdv.Podr_VredObrPodrBrezPop = _PRT_SitPodrDdv.Podr_VredObrPodrBrezPop == null ? 0.0M: Math.Round(_PRT_SitPodrDdv.Podr_VredObrPodrBrezPop.Value, 2, MidpointRounding.AwayFromZero);
                        _PRT_DokDdv.Podr_Popust = _PRT_SitPodrDdv.Podr_Popust == null ? 0.0M : Math.Round(_PRT_SitPodrDdv.Podr_Popust.Value, 2, MidpointRounding.AwayFromZero);
                        _PRT_DokDdv.Podr_DDV = _PRT_SitPodrDdv.Podr_DDV == null ? 0.0M : Math.Round(_PRT_SitPodrDdv.Podr_DDV.Value, 2, MidpointRounding.AwayFromZero);
                        // The rounded Podr base is also stored as the row's VredObrPodrBrezPop.
                        _PRT_DokDdv.VredObrPodrBrezPop = _PRT_DokDdv.Podr_VredObrPodrBrezPop;
                    }

                    // The Podr base is added both to the local base used for the discount below
                    // and to the stored VredBrezPop, so 1000 plus a Podr base of 200 gives 1200 in
                    // both.
                    VredBrezPop_x = VredBrezPop_x + _PRT_DokDdv.Podr_VredObrPodrBrezPop.Value;
                    _PRT_DokDdv.VredBrezPop = _PRT_DokDdv.VredBrezPop + _PRT_DokDdv.Podr_VredObrPodrBrezPop.Value;
                }
                else
                {
                    // Without Podr data all four Podr fields are zero, so the additions below
                    // leave the grouped values unchanged.
                    _PRT_DokDdv.VredObrPodrBrezPop = 0.0M;
                    _PRT_DokDdv.Podr_Popust = 0.0M;
                    _PRT_DokDdv.Podr_DDV = 0.0M;
                    _PRT_DokDdv.Podr_VredObrPodrBrezPop = 0.0M;
                }

                // Discounted net applies the group discount and then the document discount to the
                // base. For example, a base of 1000 with a group discount of 10 % and a document
                // discount of 5 % gives 1000 × 0.90 × 0.95 = 855. A null document discount counts
                // as no discount.
                _PRT_DokDdv.Vred = VredBrezPop_x * (1 - PopProc/100) * ( d.PopProc == null ? 1 : 1 - d.PopProc.Value/100);
                // The discount is rounded to two places, and net is recomputed as base minus that
                // discount, so net plus discount always equals the base exactly. For example, a
                // base of 100.01 with 3 % gives a net of 97.0097; the discount 3.0003 rounds to
                // 3.00, and net becomes 97.01.
                _PRT_DokDdv.VredPopIzr  = Math.Round(_PRT_DokDdv.VredBrezPop.Value - _PRT_DokDdv.Vred.Value,2, MidpointRounding.AwayFromZero);
                _PRT_DokDdv.Vred = _PRT_DokDdv.VredBrezPop - _PRT_DokDdv.VredPopIzr;
                _PRT_DokDdv.VredPop = _PRT_DokDdv.VredPopIzr;
                // VAT is rounded from the final net: 97.01 at 22 % gives 21.3422, stored as 21.34,
                // and a gross of 118.35.
                _PRT_DokDdv.VredDdv = Math.Round(_PRT_DokDdv.Vred.Value * _PRT_DokDdv.DdvProc.Value/100, 2, MidpointRounding.AwayFromZero);
                _PRT_DokDdv.VredDdvIzr = _PRT_DokDdv.VredDdv;
                _PRT_DokDdv.VredBru = _PRT_DokDdv.Vred + _PRT_DokDdv.VredDdv;

                // Billed values come from the grouped item sums and receive the Podr amounts. The
                // discount adds Podr_Popust; the net adds the Podr base minus the Podr discount;
                // VAT adds Podr_DDV; gross adds all three.
                _PRT_DokDdv.VredObrBrezPop = reader["VredObrBrezPop"].ToString().Length == 0 ? 0.0M : decimal.Parse(reader["VredObrBrezPop"].ToString());
                _PRT_DokDdv.VredObrBrezPop = _PRT_DokDdv.VredObrBrezPop;
                _PRT_DokDdv.VredObrPop = reader["VredPop_Dok"].ToString().Length == 0 ? 0.0M : decimal.Parse(reader["VredPop_Dok"].ToString());
                _PRT_DokDdv.VredObrPop = _PRT_DokDdv.VredObrPop + _PRT_DokDdv.Podr_Popust;
                _PRT_DokDdv.VredObr = reader["VredObr"].ToString().Length == 0 ? 0.0M : decimal.Parse(reader["VredObr"].ToString());
                _PRT_DokDdv.VredObr = _PRT_DokDdv.VredObr + _PRT_DokDdv.Podr_VredObrPodrBrezPop - _PRT_DokDdv.Podr_Popust;
                _PRT_DokDdv.VredObrDdv = reader["VredObrDdv"].ToString().Length == 0 ? 0.0M : decimal.Parse(reader["VredObrDdv"].ToString());
                _PRT_DokDdv.VredObrDdv = _PRT_DokDdv.VredObrDdv + _PRT_DokDdv.Podr_DDV;
                _PRT_DokDdv.VredObrBru = reader["VredObrBru"].ToString().Length == 0 ? 0.0M : decimal.Parse(reader["VredObrBru"].ToString());
                _PRT_DokDdv.VredObrBru = _PRT_DokDdv.VredObrBru + _PRT_DokDdv.Podr_DDV + _PRT_DokDdv.Podr_VredObrPodrBrezPop - _PRT_DokDdv.Podr_Popust;

                // The row is inserted through db, inside the caller's transaction, not through the
                // read connection.
                var t = db.Insert(_PRT_DokDdv);

                // Running sums across groups; with no item rows they all stay 0.
                VredDdv = VredDdv + _PRT_DokDdv.VredDdv;
                VredBru = VredBru + _PRT_DokDdv.VredBru;
                VredBrezPop = VredBrezPop + _PRT_DokDdv.VredBrezPop;
                VredPop = VredPop + _PRT_DokDdv.VredPop;
                Vred = Vred + _PRT_DokDdv.Vred;

                VredObrBrezPopD = VredObrBrezPopD + _PRT_DokDdv.VredObrBrezPop;
                VredObrPodrBrezPopD = VredObrPodrBrezPopD + _PRT_DokDdv.Podr_VredObrPodrBrezPop;
                VredObrD = VredObrD + _PRT_DokDdv.VredObr;
                VredObrDdvD = VredObrDdvD + _PRT_DokDdv.VredObrDdv;
                VredObrBruD = VredObrBruD + _PRT_DokDdv.VredObrBru;

            }
            reader.Close();
            command.Dispose();
            m_connection.Close();

            // The billed document totals are replaced by the VAT-group sums, which include the
            // Podr amounts.
            d.VredObrBrezPop = VredObrBrezPopD;
            d.VredObrPodrBrezPop = VredObrPodrBrezPopD;
            d.VredObr = VredObrD;
            d.VredObrDdv = VredObrDdvD;
            d.VredObrBru = VredObrBruD;

            // Monthly billed values are derived here only for type-60 documents in phase 620 or
            // 630; for other documents the monthly fields keep what PreracunVsotZaDokument set.
            if ((d.IDS_Faza == 620 || d.IDS_Faza == 630) && d.IDS_DokTip.Equals(60))
            {
                // The previous document is the latest one with the same parent, type 60 and an
                // earlier Obdo.
                Prt_Dok dPrejsnja = db.Table<Prt_Dok>().Where(r => r.IDDok_parent == d.IDDok_parent && r.Obdo < d.Obdo && r.IDS_DokTip == 60)
                    .OrderByDescending(o => o.Obdo).FirstOrDefault();
                if (dPrejsnja!=null)
                {
                    // Monthly equals the cumulative value minus the previous document's stored
                    // cumulative value, with a null previous value counted as 0. For example,
                    // VredObr of 5000 now and 3000 before gives a VredObrMes of 2000.
                    d.VredObrBrezPopMes = VredObrBrezPopD - (dPrejsnja.VredObrBrezPop == null ? 0.0M : dPrejsnja.VredObrBrezPop);
                    d.VredObrPodrBrezPopMes = VredObrPodrBrezPopD - (dPrejsnja.VredObrPodrBrezPop == null ? 0.0M : dPrejsnja.VredObrPodrBrezPop);
                    d.VredObrMes = VredObrD - (dPrejsnja.VredObr == null ? 0.0M : dPrejsnja.VredObr);
                    d.VredObrMesDdv = VredObrDdvD - (dPrejsnja.VredObrDdv == null ? 0.0M : dPrejsnja.VredObrDdv);
                    d.VredObrMesBru = VredObrBruD - (dPrejsnja.VredObrBru == null ? 0.0M : dPrejsnja.VredObrBru);
                }
                else
                {
                    // Without an earlier document, the whole cumulative amount falls in this
                    // period.
                    d.VredObrBrezPopMes = VredObrBrezPopD;
                    d.VredObrPodrBrezPopMes = VredObrPodrBrezPopD;
                    d.VredObrMes = VredObrD;
                    d.VredObrMesDdv = VredObrDdvD;
                    d.VredObrMesBru = VredObrBruD;
                }
                
            }            
            // Offer totals are replaced by the group sums. These are computed per group from the
            // grouped bases, so they need not equal the sums of the item values.
            d.VredDdv = VredDdv;
            d.VredBru = VredBru;
            d.VredBrezPop = VredBrezPop;
            d.VredPop = VredPop;
            d.Vred = Vred;
            // The document row is updated through db, so it commits or rolls back together with
            // the rest of the VAT summary.
            db.Update(d);
        }

        /// <summary>
        /// Sums item values into the document's offer, billed, monthly and executed totals. A
        /// top-level entry with children contributes only the items found anywhere under it; a
        /// childless top-level entry contributes its own values. PopProc and DdvProc become their
        /// override values when those are set; otherwise they keep their values, with null turned
        /// into 0.
        /// </summary>
        private static Prt_Dok PreracunVsotZaDokument(SQLite.SQLiteConnection db, Prt_Dok dok)
        {


            // Any exception is swallowed, and dok is returned with whichever fields were assigned
            // before it.
            try
            {

                VsotePoNivojih _VsotePoNivojih = new VsotePoNivojih();

                foreach (var nivo in dok.lPrt_Nivo)
                {
                    // Only items under this entry are summed, through
                    // PreracunVsotZaDokument_PodNivo; the entry's own level totals are not read.
                    if (nivo.lstPodnivoji.Count > 0)
                    {
                        _VsotePoNivojih = PreracunVsotZaDokument_PodNivo(nivo, _VsotePoNivojih);
                    }
                    else
                    {
                        // Each null value counts as 0, so that one null field does not turn a
                        // running sum into null.
                        _VsotePoNivojih.VredBrezPop = _VsotePoNivojih.VredBrezPop + (nivo.VredBrezPop == null ? 0.0M : nivo.VredBrezPop);
                        _VsotePoNivojih.VredNet = _VsotePoNivojih.VredNet + (nivo.Vred == null ? 0.0M : nivo.Vred);
                        _VsotePoNivojih.VredBrut = _VsotePoNivojih.VredBrut + (nivo.VredBru == null ? 0.0M : nivo.VredBru);
                        _VsotePoNivojih.VredDdv = _VsotePoNivojih.VredDdv + (nivo.VredDdv == null ? 0.0M : nivo.VredDdv);
                        _VsotePoNivojih.VredPop = _VsotePoNivojih.VredPop + (nivo.VredPop == null ? 0.0M : nivo.VredPop);
                        _VsotePoNivojih.VredPpd = _VsotePoNivojih.VredPpd + (nivo.VredPpd == null ? 0.0M : nivo.VredPpd);
                        _VsotePoNivojih.VredObrBrezPop = _VsotePoNivojih.VredObrBrezPop + (nivo.VredObrBrezPop == null ? 0.0M : nivo.VredObrBrezPop);
                        _VsotePoNivojih.VredObr = _VsotePoNivojih.VredObr + (nivo.VredObr == null ? 0.0M : nivo.VredObr);
                        _VsotePoNivojih.VredObrDdv = _VsotePoNivojih.VredObrDdv + (nivo.VredObrDdv == null ? 0.0M : nivo.VredObrDdv);
                        _VsotePoNivojih.VredObrBru = _VsotePoNivojih.VredObrBru + (nivo.VredObrBru == null ? 0.0M : nivo.VredObrBru);
                        _VsotePoNivojih.VredIzvBrezPopMes = _VsotePoNivojih.VredIzvBrezPopMes + (nivo.VredIzvBrezPopMes == null ? 0.0M : nivo.VredIzvBrezPopMes);
                        _VsotePoNivojih.VredIzvBrezPop = _VsotePoNivojih.VredIzvBrezPop + (nivo.VredIzvBrezPop == null ? 0.0M : nivo.VredIzvBrezPop);
                        _VsotePoNivojih.VredObrBrezPopMes = _VsotePoNivojih.VredObrBrezPopMes + (nivo.VredObrBrezPopMes == null ? 0.0M : nivo.VredObrBrezPopMes);
                        _VsotePoNivojih.VredObrMes = _VsotePoNivojih.VredObrMes + (nivo.VredObrMes == null ? 0.0M : nivo.VredObrMes);
                        _VsotePoNivojih.VredObrMesDdv = _VsotePoNivojih.VredObrMesDdv + (nivo.VredObrMesDdv == null ? 0.0M : nivo.VredObrMesDdv);
                        _VsotePoNivojih.VredObrMesBru = _VsotePoNivojih.VredObrMesBru + (nivo.VredObrMesBru == null ? 0.0M : nivo.VredObrMesBru);
                    }

                }

                // VredDdv and VredPop here come only from childless top-level entries.
                // UpdatePrtDokDdv later overwrites VredBrezPop, Vred, VredPop, VredDdv and VredBru
                // with its VAT-group totals.
                dok.VredBrezPop = _VsotePoNivojih.VredBrezPop;
                dok.VredBru = _VsotePoNivojih.VredBrut;
                dok.Vred = _VsotePoNivojih.VredNet;
                dok.VredPop = _VsotePoNivojih.VredPop;
                dok.VredDdv = _VsotePoNivojih.VredDdv;
                dok.VredPpd = _VsotePoNivojih.VredPpd;

                // For example, a PopProcLas of 7 gives a PopProc of 7; with PopProcLas null and
                // PopProc null, PopProc becomes 0.
                dok.PopProc = dok.PopProcLas != null ? dok.PopProcLas : (dok.PopProc == null ? 0.0M : dok.PopProc);
                dok.DdvProc = dok.DdvProcLas != null ? dok.DdvProcLas : (dok.DdvProc == null ? 0.0M : dok.DdvProc);

                dok.VredObrBrezPop = _VsotePoNivojih.VredObrBrezPop;
                dok.VredObrBrezPopMes = _VsotePoNivojih.VredObrBrezPopMes;
                dok.VredObr = _VsotePoNivojih.VredObr;
                dok.VredObrMes = _VsotePoNivojih.VredObrMes;
                dok.VredObrDdv = _VsotePoNivojih.VredObrDdv;
                dok.VredObrMesDdv = _VsotePoNivojih.VredObrMesDdv;
                dok.VredObrBru = _VsotePoNivojih.VredObrBru;
                dok.VredObrMesBru = _VsotePoNivojih.VredObrMesBru;

                dok.VredIzvBrezPopMes = _VsotePoNivojih.VredIzvBrezPopMes;
                dok.VredIzvBrezPop = _VsotePoNivojih.VredIzvBrezPop;

            }
            catch (Exception)
            {

            }

            return dok;

        }
        /// <summary>
        /// Accumulator passed through the recursive summing methods and returned by them; one
        /// instance collects the values of a whole subtree. Every amount starts at 0 rather than
        /// null, so adding a non-null value yields a number.
        /// </summary>
        private class VsotePoNivojih
        {
            private decimal? _DefVredBrezPop = Convert.ToDecimal(0);
            private decimal? _DefVredNet = Convert.ToDecimal(0);
            private decimal? _DefVredBrut = Convert.ToDecimal(0);
            private decimal? _DefVredDdv = Convert.ToDecimal(0);
            private decimal? _DefVredPop = Convert.ToDecimal(0);

            private decimal? _VredPPD = Convert.ToDecimal(0);

            private decimal? _VredObrBrezPop = Convert.ToDecimal(0);
            private decimal? _VredObrBrezPopMes = Convert.ToDecimal(0);
            private decimal? _VredObr = Convert.ToDecimal(0);
            private decimal? _VredObrMes = Convert.ToDecimal(0);
            private decimal? _VredObrDdv = Convert.ToDecimal(0);
            private decimal? _VredObrMesDdv = Convert.ToDecimal(0);
            private decimal? _VredObrBru = Convert.ToDecimal(0);
            private decimal? _VredObrMesBru = Convert.ToDecimal(0);

            private decimal? _VredIzvBrezPopMes = Convert.ToDecimal(0);
            private decimal? _VredIzvBrezPop = Convert.ToDecimal(0);

            public List<VsoteDdvRekapitulacija> DdvRekapitulacija = new List<VsoteDdvRekapitulacija>();

            public decimal? VredBrezPop
            {
                get
                {
                    return _DefVredBrezPop;
                }
                set
                {
                    _DefVredBrezPop = value;
                }

            }
            public decimal? VredNet
            {
                get
                {
                    return _DefVredNet;
                }
                set
                {
                    _DefVredNet = value;
                }

            }
            public decimal? VredBrut
            {
                get
                {
                    return _DefVredBrut;
                }
                set
                {
                    _DefVredBrut = value;
                }

            }

            public decimal? VredPop
            {
                get
                {
                    return _DefVredPop;
                }
                set
                {
                    _DefVredPop = value;
                }

            }
            public decimal? VredDdv
            {
                get
                {
                    return _DefVredDdv;
                }
                set
                {
                    _DefVredDdv = value;
                }

            }
            public decimal? VredPpd
            {
                get
                {
                    return _VredPPD;
                }
                set
                {
                    _VredPPD = value;
                }
            }
            public decimal? VredObrBrezPop
            {
                get
                {
                    return _VredObrBrezPop;
                }
                set
                {
                    _VredObrBrezPop = value;
                }

            }
            public decimal? VredObrBrezPopMes
            {
                get
                {
                    return _VredObrBrezPopMes;
                }
                set
                {
                    _VredObrBrezPopMes = value;
                }

            }
            public decimal? VredObr
            {
                get
                {
                    return _VredObr;
                }
                set
                {
                    _VredObr = value;
                }

            }
            public decimal? VredObrMes
            {
                get
                {
                    return _VredObrMes;
                }
                set
                {
                    _VredObrMes = value;
                }

            }
            public decimal? VredObrDdv
            {
                get
                {
                    return _VredObrDdv;
                }
                set
                {
                    _VredObrDdv = value;
                }

            }
            public decimal? VredObrMesDdv
            {
                get
                {
                    return _VredObrMesDdv;
                }
                set
                {
                    _VredObrMesDdv = value;
                }

            }
            public decimal? VredObrBru
            {
                get
                {
                    return _VredObrBru;
                }
                set
                {
                    _VredObrBru = value;
                }

            }
            public decimal? VredObrMesBru
            {
                get
                {
                    return _VredObrMesBru;
                }
                set
                {
                    _VredObrMesBru = value;
                }

            }

            public decimal? VredIzvBrezPopMes
            {
                get
                {
                    return _VredIzvBrezPopMes;
                }
                set
                {
                    _VredIzvBrezPopMes = value;
                }

            }
            public decimal? VredIzvBrezPop
            {
                get
                {
                    return _VredIzvBrezPop;
                }
                set
                {
                    _VredIzvBrezPop = value;
                }

            }


        }


        private class VrniProcente
        {
            public decimal? ProcPopLas;
            public decimal? ProcDdvLas;
        }


        /// <summary>
        /// Walks the subtree under podnivo depth first and adds every item found at any depth to
        /// Vsote, returning the same accumulator. Entries that are not items are never added
        /// themselves: their children are searched when they have any, and childless ones add
        /// nothing. VredDdv and VredPop are not summed here.
        /// </summary>
        private static VsotePoNivojih PreracunVsotZaDokument_PodNivo(Prt_Nivo podnivo, VsotePoNivojih Vsote)
        {
            foreach (var n in podnivo.lstPodnivoji)
            {
                if (n.IDS_NivoTip == (int)DataAccess.NivoTip.Postavka)
                {
                    Vsote.VredBrezPop = Vsote.VredBrezPop + (n.VredBrezPop == null ? 0.0M : n.VredBrezPop);
                    Vsote.VredNet = Vsote.VredNet + (n.Vred == null ? 0.0M : n.Vred);
                    Vsote.VredBrut = Vsote.VredBrut + (n.VredBru == null ? 0.0M : n.VredBru);
                    Vsote.VredPpd = Vsote.VredPpd + (n.VredPpd == null ? 0.0M : n.VredPpd);

                    Vsote.VredObrBrezPop = Vsote.VredObrBrezPop + (n.VredObrBrezPop == null ? 0.0M : n.VredObrBrezPop);
                    Vsote.VredObr = Vsote.VredObr + (n.VredObr == null ? 0.0M : n.VredObr);
                    Vsote.VredObrDdv = Vsote.VredObrDdv + (n.VredObrDdv == null ? 0.0M : n.VredObrDdv);
                    Vsote.VredObrBru = Vsote.VredObrBru + (n.VredObrBru == null ? 0.0M : n.VredObrBru);
                    Vsote.VredIzvBrezPopMes = Vsote.VredIzvBrezPopMes + (n.VredIzvBrezPopMes == null ? 0.0M : n.VredIzvBrezPopMes);
                    Vsote.VredIzvBrezPop = Vsote.VredIzvBrezPop + (n.VredIzvBrezPop == null ? 0.0M : n.VredIzvBrezPop);

                    Vsote.VredObrBrezPopMes = Vsote.VredObrBrezPopMes + (n.VredObrBrezPopMes == null ? 0.0M : n.VredObrBrezPopMes);
                    Vsote.VredObrMes = Vsote.VredObrMes + (n.VredObrMes == null ? 0.0M : n.VredObrMes);
                    Vsote.VredObrMesDdv = Vsote.VredObrMesDdv + (n.VredObrMesDdv == null ? 0.0M : n.VredObrMesDdv);
                    Vsote.VredObrMesBru = Vsote.VredObrMesBru + (n.VredObrMesBru == null ? 0.0M : n.VredObrMesBru);
                }
                else
                {

                    if (n.lstPodnivoji.Count > 0)
                    {
                        Vsote = PreracunVsotZaDokument_PodNivo(n, Vsote);
                    }
                }

            }

            return Vsote;

        }




        /// <summary>
        /// Gives every level that has children the totals of the leaves beneath it, at the top
        /// level and nested alike. For type-60 documents, the previous values from
        /// mFunctions.PreberiPredhodnoSituacijo are loaded once and used to derive leaf monthly
        /// billed values. Top-level entries without children are skipped.
        /// </summary>
        private static Prt_Dok PrerecunVsotPoNivojih(SQLite.SQLiteConnection db, Prt_Dok dok)
        {


            bool PreracunSituacij = dok.IDS_DokTip == 60;
            List<Prt_NivoPredhodnaSituacija> PredhodnaSituacija = new List<Prt_NivoPredhodnaSituacija>();
            if (PreracunSituacij)
            {
                PredhodnaSituacija = mFunctions.PreberiPredhodnoSituacijo(dok._id);
            }

            foreach (var nivo in dok.lPrt_Nivo)
            {

                if (nivo.lstPodnivoji.Count > 0)
                {
                    PrerecunVsotPoNivojih_VsotePodnivo(nivo, PreracunSituacij, PredhodnaSituacija);

                }
            }

            return dok;
        }

        /// <summary>
        /// Sums all leaves under n into a fresh accumulator and writes the totals onto n, then does
        /// the same for every nested non-item child that has children. A leaf under several levels
        /// is visited once per ancestor. Its monthly adjustment and zeroing are recomputed from
        /// unchanged fields each time, so repeating them gives the same values.
        /// </summary>
        private static Prt_Nivo PrerecunVsotPoNivojih_VsotePodnivo(Prt_Nivo n, Boolean PreracunSituacij, List<Prt_NivoPredhodnaSituacija> PredhodnaSituacija)
        {
            VsotePoNivojih _VsotePoNivojih = new VsotePoNivojih();
            _VsotePoNivojih = PreracunVsotePoVsehPodnivojih(n, _VsotePoNivojih, PreracunSituacij, PredhodnaSituacija);

            n.Vred = _VsotePoNivojih.VredNet;
            n.VredBru = _VsotePoNivojih.VredBrut;
            n.VredBrezPop = _VsotePoNivojih.VredBrezPop;
            n.VredDdv = _VsotePoNivojih.VredDdv;
            n.VredPop = _VsotePoNivojih.VredPop;
            n.VredPpd = _VsotePoNivojih.VredPpd;

            n.VredObrBrezPop = _VsotePoNivojih.VredObrBrezPop;
            n.VredObrBrezPopMes = _VsotePoNivojih.VredObrBrezPopMes;
            n.VredObr = _VsotePoNivojih.VredObr;
            n.VredObrMes = _VsotePoNivojih.VredObrMes;
            n.VredObrDdv = _VsotePoNivojih.VredObrDdv;
            n.VredObrMesDdv = _VsotePoNivojih.VredObrMesDdv;
            n.VredObrBru = _VsotePoNivojih.VredObrBru;
            n.VredObrMesBru = _VsotePoNivojih.VredObrMesBru;

            n.VredIzvBrezPop = _VsotePoNivojih.VredIzvBrezPop;
            n.VredIzvBrezPopMes = _VsotePoNivojih.VredIzvBrezPopMes;


            // Items are never given totals from children; only levels recurse.
            if (n.IDS_NivoTip != (int)DataAccess.NivoTip.Postavka)
            {
                foreach (var podn in n.lstPodnivoji)
                {

                    if (podn.lstPodnivoji.Count > 0)
                    {
                        PrerecunVsotPoNivojih_VsotePodnivo(podn, PreracunSituacij, PredhodnaSituacija);
                    }

                }
            }

            return n;

        }

        /// <summary>
        /// Depth-first sum of the leaves under Nivo into Vsote; levels with children are not added
        /// themselves, only their leaves. Before a leaf is added, a level without children is
        /// zeroed. On a type-60 recalculation, any other leaf gets monthly values from its
        /// previous-situation record.
        /// </summary>
        private static VsotePoNivojih PreracunVsotePoVsehPodnivojih(Prt_Nivo Nivo, VsotePoNivojih Vsote, Boolean PreracunSituacij, List<Prt_NivoPredhodnaSituacija> PredhodnaSituacija)
        {

            foreach (var podnivo in Nivo.lstPodnivoji)
            {

                if (podnivo.lstPodnivoji.Count > 0)
                {
                    Vsote = PreracunVsotePoVsehPodnivojih(podnivo, Vsote, PreracunSituacij, PredhodnaSituacija);
                }
                else
                {
                    // A childless level has nothing to total, so all its amounts are reset to 0
                    // and saved that way.
                    if (podnivo.lstPodnivoji.Count == 0 && podnivo.IDS_NivoTip == (int)DataAccess.NivoTip.Nivo)
                    {
                        podnivo.VredPpd = 0.0M;

                        podnivo.VredBrezPop = 0.0M;
                        podnivo.Vred = 0.0M;
                        podnivo.VredBru = 0.0M;
                        podnivo.VredDdv = 0.0M;
                        podnivo.VredPop = 0.0M;

                        podnivo.VredObrBrezPop = 0.0M;
                        podnivo.VredObrBrezPopMes = 0.0M;
                        podnivo.VredObr = 0.0M;
                        podnivo.VredObrMes = 0.0M;
                        podnivo.VredObrDdv = 0.0M;
                        podnivo.VredObrMesDdv = 0.0M;
                        podnivo.VredObrBru = 0.0M;
                        podnivo.VredObrMesBru = 0.0M;

                        podnivo.VredIzvBrezPopMes = 0.0M;
                        podnivo.VredIzvBrezPop = 0.0M;

                    }
                    else if (PreracunSituacij)
                    {
                        // The previous record is matched through IDNivoPog; without a match, the
                        // leaf's monthly fields keep their current values.
                        Prt_NivoPredhodnaSituacija p = PredhodnaSituacija.Where(s => s.IDNivoPog == Convert.ToInt32(podnivo.IDNivoPog)).FirstOrDefault();
                        if (p != null)
                        {
                            // Monthly equals cumulative minus the previous cumulative: VredObr of
                            // 800 with 500 before gives a VredObrMes of 300. The leaf's own
                            // VredObr comes from PreracunCen earlier in the same run.
                            podnivo.VredObrBrezPopMes = podnivo.VredObrBrezPop - p.VredObrBrezPop;
                            podnivo.VredObrMes = podnivo.VredObr - p.VredObr;
                            podnivo.VredObrMesDdv = podnivo.VredObrDdv - p.VredObrDdv;
                            podnivo.VredObrMesBru = podnivo.VredObrBru - p.VredObrBru;

                            podnivo.VredIzvNepMes = podnivo.VredIzvNep - p.VredIzvNep;
                        }

                    }

                    
                    // A null leaf value counts as 0 in every sum.
                    Vsote.VredBrezPop = Vsote.VredBrezPop + (podnivo.VredBrezPop == null ? 0.0M : podnivo.VredBrezPop);
                    Vsote.VredNet = Vsote.VredNet + (podnivo.Vred == null ? 0.0M : podnivo.Vred);
                    Vsote.VredBrut = Vsote.VredBrut + (podnivo.VredBru == null ? 0.0M : podnivo.VredBru);
                    Vsote.VredDdv = Vsote.VredDdv + (podnivo.VredDdv == null ? 0.0M : podnivo.VredDdv);
                    Vsote.VredPop = Vsote.VredPop + (podnivo.VredPop == null ? 0.0M : podnivo.VredPop);
                    Vsote.VredPpd = Vsote.VredPpd + (podnivo.VredPpd == null ? 0.0M : podnivo.VredPpd);
                    Vsote.VredObrBrezPop = Vsote.VredObrBrezPop + (podnivo.VredObrBrezPop == null ? 0.0M : podnivo.VredObrBrezPop);
                    Vsote.VredObrBrezPopMes = Vsote.VredObrBrezPopMes + (podnivo.VredObrBrezPopMes == null ? 0.0M : podnivo.VredObrBrezPopMes);
                    Vsote.VredObr = Vsote.VredObr + (podnivo.VredObr == null ? 0.0M : podnivo.VredObr);
                    Vsote.VredObrMes = Vsote.VredObrMes + (podnivo.VredObrMes == null ? 0.0M : podnivo.VredObrMes);
                    Vsote.VredObrDdv = Vsote.VredObrDdv + (podnivo.VredObrDdv == null ? 0.0M : podnivo.VredObrDdv);
                    Vsote.VredObrMesDdv = Vsote.VredObrMesDdv + (podnivo.VredObrMesDdv == null ? 0.0M : podnivo.VredObrMesDdv);
                    Vsote.VredObrBru = Vsote.VredObrBru + (podnivo.VredObrBru == null ? 0.0M : podnivo.VredObrBru);
                    Vsote.VredObrMesBru = Vsote.VredObrMesBru + (podnivo.VredObrMesBru == null ? 0.0M : podnivo.VredObrMesBru);

                    Vsote.VredIzvBrezPopMes = Vsote.VredIzvBrezPopMes + (podnivo.VredIzvBrezPopMes == null ? 0.0M : podnivo.VredIzvBrezPopMes);
                    Vsote.VredIzvBrezPop = Vsote.VredIzvBrezPop + (podnivo.VredIzvBrezPop == null ? 0.0M : podnivo.VredIzvBrezPop);

                }

            }
            return Vsote;
        }
        /// <summary>
        /// Walks the tree in document order and gives each entry its outline code Sif, depth
        /// Globina, running number ZapDok, and inherited VAT, discount and ODS values, pricing
        /// every item on the way. A top-level entry takes its VAT percentage from its own override,
        /// else from the document's override. Its discount and ODS come only from its own
        /// overrides, because PreracunCen applies the document discount separately.
        /// </summary>
        private static Prt_Dok PreracunVrednostiPoNivojih(SQLite.SQLiteConnection db, Prt_Dok dok)
        {
            // The top level is depth 1. WBS numbers top-level entries from 1, and dokzaporedna
            // counts every entry in pre-order across the whole tree.
            int Globina = 1;
            int WBS = 0;
            int dokzaporedna = 0;

            //Nastavitev stevila decimalk za delo na dokumentu
            decimal? d_DdvProcLas = dok.DdvProcLas;
            decimal? d_ProcPopLas = dok.PopProcLas;
            decimal? d_StDecVred = dok.StDecVred;
            decimal? d_StDecCena = dok.StDecCena;

            foreach (var nivo in dok.lPrt_Nivo)
            {
                nivo.DdvProc = nivo.DdvProcLas != null ? nivo.DdvProcLas : d_DdvProcLas;
                nivo.PopProc = nivo.PopProcLas != null ? nivo.PopProcLas : null;
                nivo.ODS = nivo.ODSLas != null ? nivo.ODSLas : null;

                // For example, the second top-level entry gets Sif "2"; its third child later gets
                // "2.3" and depth 2.
                WBS = WBS + 1;
                nivo.Sif = string.Format("{0}", WBS);
                nivo.Globina = Globina;
                dokzaporedna = dokzaporedna + 1;
                nivo.ZapDok = dokzaporedna;
                if (nivo.lstPodnivoji.Count > 0)
                {
                    int pWBS = 0;
                    foreach (Prt_Nivo pn in nivo.lstPodnivoji)
                    {
                        pWBS = pWBS + 1;
                        dokzaporedna = dokzaporedna + 1;
                        // dokzaporedna is passed by ref, so numbering continues through all
                        // descendants. A top entry A numbered 1, whose child B has child C,
                        // followed by a second child D, gives B 2, C 3 and D 4.
                        PreracunVrednostiPoNivojih_Podnivo(pn, d_DdvProcLas, d_ProcPopLas, d_StDecVred, d_StDecCena, nivo.DdvProc, nivo.PopProc, Globina, nivo.Sif, pWBS, ref dokzaporedna, dok.IDS_DokTip, nivo.ODS);

                    }
                }
                else
                {
                    // A top-level item without children is priced as an item under a level is.
                    PreracunPostavke(nivo, d_DdvProcLas, d_ProcPopLas, d_StDecVred, d_StDecCena, nivo.DdvProc, nivo.PopProc, dok.IDS_DokTip);
                }
            }
            return dok;
        }

        /// <summary>
        /// Sets one nested entry's Sif, depth and ZapDok, and lets its own VAT, discount and ODS
        /// overrides win over the values of its parent. It prices the entry if it is an item and
        /// recurses into a level's children, passing the level's resolved values as their inherited
        /// ones.
        /// </summary>
        private static Prt_Nivo PreracunVrednostiPoNivojih_Podnivo(Prt_Nivo podnivo, decimal? d_DdvProcLas, decimal? d_ProcPopLas, decimal? d_StDecVred,
            decimal? d_StDecCena, decimal? prejNivoDdvProc, decimal? prejNivoPopProc, int Globina, string Sif, int nWBS, ref int ZapDok, int? IDS_DokTip, bool? PrejODSLas)
        {
            Globina = Globina + 1;
            // Globina arrives as the parent's depth and is incremented locally; Sif is the
            // parent's code plus this entry's position among its siblings.
            podnivo.Sif = string.Format("{0}.{1}", Sif, nWBS);
            podnivo.Globina = Globina;
            // The caller has already incremented ZapDok for this entry; it is incremented again
            // before each child.
            podnivo.ZapDok = ZapDok;
            podnivo.DdvProc = podnivo.DdvProcLas != null ? podnivo.DdvProcLas : prejNivoDdvProc;
            podnivo.PopProc = podnivo.PopProcLas != null ? podnivo.PopProcLas : prejNivoPopProc;
            podnivo.ODS = podnivo.ODSLas != null ? podnivo.ODSLas : PrejODSLas;

            PreracunPostavke(podnivo, d_DdvProcLas, d_ProcPopLas, d_StDecVred, d_StDecCena, prejNivoDdvProc, prejNivoPopProc, IDS_DokTip);

            if (podnivo.IDS_NivoTip != (int)DataAccess.NivoTip.Postavka)
            {
                //podnivo === nivo
                int WBS = 0;
                if (podnivo.lstPodnivoji.Count > 0)
                {


                    foreach (Prt_Nivo pn in podnivo.lstPodnivoji)
                    {
                        WBS = WBS + 1;
                        ZapDok = ZapDok + 1;
                        PreracunVrednostiPoNivojih_Podnivo(pn, d_DdvProcLas, d_ProcPopLas, d_StDecVred, d_StDecCena, podnivo.DdvProc, podnivo.PopProc, Globina, podnivo.Sif, WBS, ref ZapDok, IDS_DokTip, podnivo.ODS);
                    }

                }
            }


            return podnivo;
        }

        /// <summary>
        /// Prices an item (IDS_NivoTip 2) from its base price and quantity; a level is left as it is.
        /// </summary>
        private static void PreracunPostavke(Prt_Nivo podnivo, decimal? d_DdvProcLas, decimal? d_ProcPopLas, decimal? d_StDecVred,
            decimal? d_StDecCena, decimal? prejNivoDdvProc, decimal? prejNivoPopProc, int? IDS_DokTip)
        {
            if (podnivo.IDS_NivoTip == (int)DataAccess.NivoTip.Postavka)
            {
                //Nivo pozicija
                if ((podnivo.IDS_NivoPostTip == null ? "" : podnivo.IDS_NivoPostTip.ToString()) != "4" || (IDS_DokTip == null ? 0 : IDS_DokTip) == 60)
                {
                    // Reached when IDS_NivoPostTip is not 4 (a null counts as not 4) or when the
                    // document type is 60; any other item keeps its stored prices. A null CenaPpd
                    // counts as 0.
                    decimal CenaPPDVred = podnivo.CenaPpd == null ? 0.0M : podnivo.CenaPpd.Value;

                    // VredPpd is rounded to the document's StDecVred decimals, or 2 when unset: a
                    // CenaPpd of 1.333 × Kol 3 = 3.999 gives 4.00.
                    podnivo.VredPpd = Math.Round(CenaPPDVred * podnivo.Kol, d_StDecVred == null ? 2 : Convert.ToInt32(d_StDecVred), MidpointRounding.AwayFromZero);

                    // The base price comes only from the override CenaPonBrezPopLas, rounded to
                    // StDecCena decimals (2 when unset, so 12.345 becomes 12.35). Without an
                    // override the price is 0.
                    if (podnivo.CenaPonBrezPopLas != null) podnivo.CenaPonBrezPop = Math.Round(podnivo.CenaPonBrezPopLas.Value, d_StDecCena == null ? 2 : Convert.ToInt32(d_StDecCena), MidpointRounding.AwayFromZero); else podnivo.CenaPonBrezPop = 0.0M;

                    //Preracun cen
                    PreracunCen(podnivo, d_DdvProcLas, d_ProcPopLas, d_StDecVred, d_StDecCena, prejNivoDdvProc, prejNivoPopProc);

                }

            }
        }



        /// <summary>
        /// Derives an entry's offer and billed values from its base prices and quantities, using
        /// three factors: its own discount, the document discount override and its own VAT
        /// percentage.
        /// </summary>
        private static Prt_Nivo PreracunCen(Prt_Nivo podnivo, decimal? d_DdvProcLas, decimal? d_ProcPopLas, decimal? d_StDecVred,
            decimal? d_StDecCena, decimal? prejNivoDdvProc, decimal? prejNivoPopProc)
        {

            try
            {
                // Math.Round throws when StDecVred is outside 0 to 28; that error is logged and
                // rethrown, which aborts the recalculation.
                podnivo.VredBrezPop = Math.Round((podnivo.Kol * (podnivo.CenaPonBrezPop == null ? 0.0M : podnivo.CenaPonBrezPop)).Value, d_StDecVred == null ? 2 : Convert.ToInt32(d_StDecVred), MidpointRounding.AwayFromZero);

            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeKalkulacija_PreracunCen");
                throw;
            }

            // A null percentage gives a factor of 1. For example, PopProc 10, a document override
            // of 5 and DdvProc 22 give factors of 0.90, 0.95 and 1.22.
            decimal? CplusPopProc = podnivo.PopProc != null ? (1 - (decimal)(podnivo.PopProc / 100)) : 1;
            decimal? CplusDdvProc = podnivo.DdvProc != null ? (1 + (decimal)(podnivo.DdvProc / 100)) : 1;
            decimal? CplusDokPopProc = d_ProcPopLas != null ? (1 - (decimal)(d_ProcPopLas / 100)) : 1;

            // Net is the base rounded to two places, whatever StDecVred is, times both discount
            // factors, and is not rounded again. For example, Kol 3 at 10.00 gives 30.00 × 0.90 ×
            // 0.95 = 25.65, a gross of 25.65 × 1.22 = 31.293, VAT of 5.643, a discount of 4.35 and
            // a CenaPon of 8.55.
            podnivo.Vred = Math.Round((podnivo.CenaPonBrezPop == null ? 0.0M : podnivo.CenaPonBrezPop * podnivo.Kol).Value, 2, MidpointRounding.AwayFromZero) * CplusPopProc * CplusDokPopProc;
            podnivo.VredBru = podnivo.CenaPonBrezPop * podnivo.Kol * CplusPopProc * CplusDokPopProc * CplusDdvProc;

            podnivo.CenaPon = podnivo.CenaPonBrezPop * CplusPopProc * CplusDokPopProc;

            // VAT and discount are taken as differences, so net plus VAT equals gross and net plus
            // discount equals the rounded base.
            podnivo.VredDdv = podnivo.VredBru - podnivo.Vred;

            podnivo.VredPop = podnivo.VredBrezPop - podnivo.Vred;
            // Billed and executed values use CenaObrBrezPop, with null prices and quantities
            // counted as 0.
            decimal? CenaObrBrezPop = podnivo.CenaObrBrezPop == null ? 0.0M : podnivo.CenaObrBrezPop;
            decimal? CenaObr = CenaObrBrezPop * CplusPopProc * CplusDokPopProc;

            decimal? KolObr = podnivo.KolObr == null ? 0.0M : podnivo.KolObr;
            decimal? KolObrMes = podnivo.KolObrMes == null ? 0.0M : podnivo.KolObrMes;
            decimal? KolIzvMes = podnivo.KolIzvMes == null ? 0.0M : podnivo.KolIzvMes;
            decimal? KolIzv = podnivo.KolIzv == null ? 0.0M : podnivo.KolIzv;

            //Obracunskih cen
            podnivo.CenaObr = CenaObr;
            // The billed base and net, cumulative and monthly, are rounded to StDecVred places;
            // net uses the billing price after both discounts.
            podnivo.VredObrBrezPop = Math.Round(CenaObrBrezPop.Value * KolObr.Value, d_StDecVred == null ? 2 : Convert.ToInt32(d_StDecVred), MidpointRounding.AwayFromZero);
            podnivo.VredObrBrezPopMes = Math.Round(CenaObrBrezPop.Value * KolObrMes.Value, d_StDecVred == null ? 2 : Convert.ToInt32(d_StDecVred), MidpointRounding.AwayFromZero);
            podnivo.VredObr = Math.Round(CenaObr.Value * KolObr.Value, d_StDecVred == null ? 2 : Convert.ToInt32(d_StDecVred), MidpointRounding.AwayFromZero);
            podnivo.VredObrMes = Math.Round(CenaObr.Value * KolObrMes.Value, d_StDecVred == null ? 2 : Convert.ToInt32(d_StDecVred), MidpointRounding.AwayFromZero);

            // Billed gross is not rounded, and billed VAT below is taken as gross minus the
            // discounted net, as VredDdv is for the offer values.
            podnivo.VredObrBru = podnivo.CenaObrBrezPop * podnivo.KolObr * CplusPopProc * CplusDokPopProc * CplusDdvProc;
            // Unlike the rounded values above, both gross lines read the raw nullable
            // CenaObrBrezPop, KolObr and KolObrMes, so a null one makes that gross and the VAT
            // derived from it null.
            podnivo.VredObrMesBru = podnivo.CenaObrBrezPop * podnivo.KolObrMes * CplusPopProc * CplusDokPopProc * CplusDdvProc;

            podnivo.VredObrDdv = podnivo.VredObrBru - podnivo.VredObr;
            podnivo.VredObrMesDdv = podnivo.VredObrMesBru - podnivo.VredObrMes;

            // Executed values price KolIzvMes and KolIzv at the undiscounted billing price.
            podnivo.VredIzvBrezPopMes = Math.Round(CenaObrBrezPop.Value * KolIzvMes.Value, d_StDecVred == null ? 2 : Convert.ToInt32(d_StDecVred), MidpointRounding.AwayFromZero);
            podnivo.VredIzvBrezPop = Math.Round(CenaObrBrezPop.Value * KolIzv.Value, d_StDecVred == null ? 2 : Convert.ToInt32(d_StDecVred), MidpointRounding.AwayFromZero);

            return podnivo;

        }

        /// <summary>
        /// Prices the items whose value is a percentage of other entries. PRT_NivoPov rows of type
        /// 3 link each such item, IDNivo_IZ, to its source entries, IDNivo_NA. For each item, the
        /// sources' undiscounted values and PPD values are summed, the price is set to a hundredth
        /// of the sum, and the item is repriced, so its quantity acts as the percentage.
        /// </summary>
        private static Prt_Dok PreracunProcentnihPostavk(SQLite.SQLiteConnection db, Prt_Dok d)
        {
                        
            // op turns a sum into a price per percent: sources totalling 5000 give a price of 50,
            // and Kol 3 then yields a VredBrezPop of 150, which is 3 % of 5000.
            int op = 100;

            decimal? d_DdvProcLas = d.DdvProcLas;
            decimal? d_ProcPopLas = d.PopProcLas;
            decimal? d_StDecVred = d.StDecVred;
            decimal? d_StDecCena = d.StDecCena;

            // distinct lists each percentage item once, even when it has several source links.
            string QIzvor = "select distinct IDNivo_IZ from PRT_NivoPov where _id_iddok_parent=? and IDS_NivoPovTip=3";

            List<PRT_NivoPov> lstNivoIZ = db.Query<PRT_NivoPov>(QIzvor, d._id).ToList();

            foreach (PRT_NivoPov postIZ in lstNivoIZ)
            {

                //Za dobiti procentov iz nivojev

                decimal? SumVrednost = 0.0M; //Vsota vrednosti iz izvornjh nivojev brez popusta
                decimal? SumVrednostPPD = 0.0M;  //Vsota PPD vrednosti iz vseh postavk        

                // Each link row of this item contributes one source, so a source listed twice is
                // counted twice.
                foreach (var pn in db.Table<PRT_NivoPov>().Where(d1 => d1._id_IDDok_parent == d._id && d1.IDNivo_IZ == postIZ.IDNivo_IZ).ToList())
                {

                    int? NA = pn.IDNivo_NA;
                    Prt_Nivo NivoNA = null;

                    // The source is looked up by IDNivo first among the top-level entries, then
                    // inside each one's subtree. The first match wins, and a missing source adds
                    // nothing.
                    foreach (Prt_Nivo PrejNivo in d.lPrt_Nivo)
                    {

                        if (PrejNivo.IDNivo == NA)
                        {
                            NivoNA = PrejNivo;
                            break;
                        }
                        else
                        {
                            if (PrejNivo.lstPodnivoji.Count() > 0)
                            {
                                NivoNA = IskaniPrt_NivoNA(PrejNivo, NA);
                                if (NivoNA != null)
                                {
                                    break;
                                }
                            }
                        }

                    }

                    if (NivoNA != null)
                    {
                        if (NivoNA.IDS_NivoTip == (int)DataAccess.NivoTip.Postavka)
                        {
                            // An item source adds its VredBrezPop and VredPpd. If either is null,
                            // the matching running sum becomes null, which is later priced as 0.
                            SumVrednost = SumVrednost + NivoNA.VredBrezPop;
                            SumVrednostPPD = SumVrednostPPD + NivoNA.VredPpd;
                        }
                        else
                        {
                            // A level source adds the undiscounted values of the leaves under it,
                            // which the accumulator keeps in VredNet; a level without children
                            // adds 0.
                            VsotePoNivojih _VsotePoNivojih = new VsotePoNivojih();

                            if (NivoNA.lstPodnivoji.Count > 0)
                            {
                                _VsotePoNivojih = PreracunVsotPoNivojihProcentnePostavke(NivoNA, _VsotePoNivojih);
                            }

                            SumVrednost = SumVrednost + _VsotePoNivojih.VredNet;
                            SumVrednostPPD = SumVrednostPPD + _VsotePoNivojih.VredPpd;
                        }
                    }
                }

                //Vrednosti z dokumenta
                foreach (Prt_Nivo n in d.lPrt_Nivo)
                {

                    // The item is searched for among the children of each top-level entry that has
                    // children. The loop stops when PreracunPoNivojihProcentnePostavkeIsciNivo
                    // reports a direct child match.
                    if (n.lstPodnivoji.Count > 0)
                    {
                        //Ogemo v nadaljevanje
                        if (PreracunPoNivojihProcentnePostavkeIsciNivo(n, postIZ.IDNivo_IZ, SumVrednost, d_DdvProcLas, d_ProcPopLas, d_StDecVred, d_StDecCena, n.DdvProc, n.PopProc, SumVrednostPPD))
                            break;
                    }
                    else if (n.IDNivo == postIZ.IDNivo_IZ)
                    {
                        // A childless top-level percentage item gets both prices as a hundredth of
                        // the sums, unrounded, and PreracunCen reprices it.
                        n.CenaPonBrezPop = SumVrednost / op;
                        n.CenaPpd = SumVrednostPPD / op;

                        PreracunCen(n, d_DdvProcLas, d_ProcPopLas, d_StDecVred, d_StDecCena, 0, 0);
                    }
                }
            }

            return d;

        }


        /// <summary>
        /// Depth-first search of nivo's subtree for the entry whose IDNivo equals IDNivo_NA;
        /// returns the first match in child order, or null.
        /// </summary>
        private static Prt_Nivo IskaniPrt_NivoNA(Prt_Nivo nivo, int? IDNivo_NA)
        {
            Prt_Nivo NivoNA = null;
            foreach (Prt_Nivo PrejNivo in nivo.lstPodnivoji)
            {
                if (PrejNivo.IDNivo == IDNivo_NA)
                {
                    NivoNA = PrejNivo;
                    break;

                }
                else
                {
                    if (PrejNivo.lstPodnivoji.Count > 0)
                    {
                        NivoNA = IskaniPrt_NivoNA(PrejNivo, IDNivo_NA);
                        if (NivoNA != null)
                        {
                            break;
                        }
                    }
                }
            }

            return NivoNA;
        }

        /// <summary>
        /// Searches the subtree under Nivo for the childless entry IDNivo_IZ and prices it from the
        /// sums. It also sets the CenaPonBrezPopLas override, which PreracunPostavke reads as the
        /// item's base price. Returns true only when the entry is among Nivo's direct children.
        /// </summary>
        private static Boolean PreracunPoNivojihProcentnePostavkeIsciNivo(Prt_Nivo Nivo, int? IDNivo_IZ, decimal? SumVrednost,
                decimal? d_DdvProcLas, decimal? d_ProcPopLas, decimal? d_StDecVred, decimal? d_StDecCena, decimal? prejNivoDdvProc, decimal? prejNivoPopProc, decimal? SumVrednostPPD)
        {
            int op = 100;
            Boolean NivoOK = false;

            foreach (Prt_Nivo n in Nivo.lstPodnivoji)
            {

                if (n.lstPodnivoji.Count > 0)
                {
                    // A nested match is priced inside the recursive call, where the children
                    // inherit n's own resolved DdvProc and PopProc.
                    PreracunPoNivojihProcentnePostavkeIsciNivo(n, IDNivo_IZ, SumVrednost, d_DdvProcLas, d_ProcPopLas, d_StDecVred, d_StDecCena, n.DdvProc, n.PopProc, SumVrednostPPD);
                }
                else if (n.IDNivo == IDNivo_IZ)
                {

                    // Prices are a hundredth of the sums, and a null sum gives 0. The PPD price is
                    // rounded to StDecCena places, and VredPpd is recomputed from it before
                    // repricing.
                    n.CenaPonBrezPop = SumVrednost == null ? 0.0M : (SumVrednost / op);
                    n.CenaPonBrezPopLas = n.CenaPonBrezPop;
                    n.CenaPpd = SumVrednostPPD == null ? 0.0M : (SumVrednostPPD / op);
                    n.CenaPpd = Math.Round(n.CenaPpd.Value, d_StDecCena == null ? 2 : Convert.ToInt32(d_StDecCena), MidpointRounding.AwayFromZero);
                    n.VredPpd = Math.Round((n.CenaPpd == null ? 0.0M : n.CenaPpd.Value) * n.Kol, d_StDecVred == null ? 2 : Convert.ToInt32(d_StDecVred), MidpointRounding.AwayFromZero);

                    PreracunCen(n, d_DdvProcLas, d_ProcPopLas, d_StDecVred, d_StDecCena, prejNivoDdvProc, prejNivoPopProc);
                    NivoOK = true;
                    break;


                }

            }

            return NivoOK;

        }

        /// <summary>
        /// Adds the VredBrezPop and VredPpd of every leaf under Nivo whose IDS_NivoPostTip is not
        /// 4, so type-4 leaves are left out of a level's source sum. The base sum is kept in the
        /// accumulator's VredNet.
        /// </summary>
        private static VsotePoNivojih PreracunVsotPoNivojihProcentnePostavke(Prt_Nivo Nivo, VsotePoNivojih Vsote)
        {

            foreach (var podnivo in Nivo.lstPodnivoji)
            {

                if (podnivo.lstPodnivoji.Count > 0)
                {
                    Vsote = PreracunVsotPoNivojihProcentnePostavke(podnivo, Vsote);
                }
                else if ((podnivo.IDS_NivoPostTip == null ? "" : podnivo.IDS_NivoPostTip.ToString()) != "4")
                {

                    Vsote.VredNet = Vsote.VredNet + (podnivo.VredBrezPop == null ? 0.0M : podnivo.VredBrezPop);
                    Vsote.VredPpd = Vsote.VredPpd + (podnivo.VredPpd == null ? 0.0M : podnivo.VredPpd);
                    
                }
            }

            return Vsote;
        }
        /// <summary>
        /// Loads all Prt_Nivo rows of the document with one query and links them in memory. Roots
        /// are rows with no IDNivoPrej, ordered by Zap, and each root gets its descendants through
        /// DodajPodnivojeVsi. A row whose IDNivoPrej names no loaded row is never reached and so is
        /// left out of the tree; a failure is logged and rethrown.
        /// </summary>
        public static List<Prt_Nivo> HierarhijaNivojev(int _id_dok, SQLite.SQLiteConnection db)
        {
            List<Prt_Nivo> Nivojihierarhija = new List<Prt_Nivo>();

            try
            {
                var Nivoji = db.Table<Prt_Nivo>().Where(d => d._id_IDDok_parent == _id_dok).ToList();

                var NivoljiParent = Nivoji.Where(d =>  d.IDNivoPrej == null).OrderBy(o => o.Zap);

                foreach (Prt_Nivo od in NivoljiParent)
                {
                    if (od.IDNivoPrej == null)
                    {
                        // IDNivo.Value throws for a root without an IDNivo, which aborts the whole
                        // recalculation.
                        od.lstPodnivoji.AddRange(DodajPodnivojeVsi(od.IDNivo.Value, Nivoji));
                        Nivojihierarhija.Add(od);
                    }
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeKalukacija_HierarhijaNivojev");
                throw;
            }

            return Nivojihierarhija;
        }

        /// <summary>
        /// Returns the direct children of _idNivo from the flat list, ordered by Zap, with each
        /// level's own children attached recursively. Items are not searched for children, so any
        /// row that names an item as its parent is left out. Each call scans the whole list.
        /// </summary>
        private static List<Prt_Nivo> DodajPodnivojeVsi(int _idNivo, List<Prt_Nivo> VsiNivoji)
        {
            List<Prt_Nivo> L = new List<Prt_Nivo>();

            var nivoji = VsiNivoji.Where(d => d.IDNivoPrej == _idNivo).OrderBy(o => o.Zap).ToList();
            foreach (Prt_Nivo n in nivoji)
            {
                if (n.IDS_NivoTip != (int)DataAccess.NivoTip.Postavka)
                {
                    n.lstPodnivoji.AddRange(DodajPodnivojeVsi(n.IDNivo.Value, VsiNivoji));
                }

                L.Add(n);

            }
            return L;

        }


        /// <summary>
        /// Builds the same root list as HierarhijaNivojev, but the children come from GetTree as
        /// new Prt_Nivo copies that hold only identity, parent and type fields.
        /// </summary>
        private static List<Prt_Nivo> IzgradiHierarhijoTest(int _id_dok, SQLite.SQLiteConnection db)
        {
            List<Prt_Nivo> Nivojihierarhija = new List<Prt_Nivo>();

            try
            {
                var Nivoji = db.Table<Prt_Nivo>().Where(d => d._id_IDDok_parent == _id_dok).ToList();

                var NivoljiParent = Nivoji.Where(d => d.IDNivoPrej == null).OrderBy(o => o.Zap).ToList();


                foreach (Prt_Nivo od in NivoljiParent)
                {
                    if (od.IDNivoPrej == null)
                    {
                        od.lstPodnivoji.AddRange(GetTree(Nivoji, od.IDNivo.Value));
                        Nivojihierarhija.Add(od);
                    }
                }

            }
            catch (Exception)
            {
                throw;
            }

            return Nivojihierarhija;
        }

        /// <summary>
        /// Returns new Prt_Nivo objects for the children of parent, copying only _id, IDNivo,
        /// IDNivoPrej, IDNivoPrejCase and IDS_NivoTip. Only NivoTip.Nivo children get a subtree;
        /// any other child's lstPodnivoji is null. The cast throws if such a level has no IDNivo.
        /// </summary>
        public static List<Prt_Nivo> GetTree(List<Prt_Nivo> list, int parent)
        {
            return list.Where(x => x.IDNivoPrej == parent)
                        .Select(x => new Prt_Nivo
                        {
                            _id = x._id,
                            IDNivo = x.IDNivo,
                            IDNivoPrej = x.IDNivoPrej,
                            IDNivoPrejCase = x.IDNivoPrejCase,
                            IDS_NivoTip = x.IDS_NivoTip,
                            lstPodnivoji = x.IDS_NivoTip == (int)DataAccess.NivoTip.Nivo ? GetTree(list, (int)x.IDNivo) : null
                        }).ToList();
        }

        

        /// <summary>
        /// Saves the document row and then every entry of its tree through db, top-level entries
        /// first and then depth first. It runs inside the caller's transaction and logs and
        /// rethrows any failure.
        /// </summary>
        public static void UpdatePrt_DokInPrt_Nivo(Prt_Dok dok, SQLite.SQLiteConnection db)
        {
            try
            {
                db.Update(dok);
                foreach (Prt_Nivo n in dok.lPrt_Nivo)
                {
                    db.Update(n);
                    if (n.lstPodnivoji.Count > 0)
                    {
                        UpdatePrt_Nivo(n, db);
                    }
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PonudbeKalkulacija_UpdatePrt_DokInPrt_Nivo");
                throw;

            }

        }

        /// <summary>
        /// Saves podnivo, then each child: childless children directly, and those with children
        /// through this method, so every descendant is saved.
        /// </summary>
        private static void UpdatePrt_Nivo(Prt_Nivo podnivo, SQLite.SQLiteConnection db)
        {
            db.Update(podnivo);
            foreach (Prt_Nivo pn in podnivo.lstPodnivoji)
            {
                if (pn.lstPodnivoji.Count > 0)
                {
                    UpdatePrt_Nivo(pn, db);
                }
                else
                {
                    db.Update(pn);
                }
            }
        }

        /// <summary>
        /// Amounts for one VAT rate, held in the DdvRekapitulacija list of VsotePoNivojih.
        /// </summary>
        private class VsoteDdvRekapitulacija
        {
            public decimal? DdvProc { get; set; }
            public int? IDS_DdvTip { get; set; }
            public decimal? VredBrezPop { get; set; }
            public decimal? VredPopIzr { get; set; }
            public decimal? VredPop { get; set; }
            public decimal? Vred { get; set; }
            public decimal? VredDdv { get; set; }
            public decimal? VredDdvIzr { get; set; }
            public decimal? VredBru { get; set; }
        }

    }
}
