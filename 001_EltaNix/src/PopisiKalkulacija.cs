/*
 * Recalculates a document stored in SQLite. It loads the document row, builds its tree of levels,
 * numbers every node and prices each leaf as price times quantity. It then rolls leaf values up
 * into every parent level and into the document total, and writes the document and levels back.
 * PreracunPopisa drives the private steps in a fixed order inside one transaction, on a connection
 * it opens and closes itself. The steps pass the same Prt_Dok and its nested Prt_Nivo objects
 * along and change them in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EltaNix
{
    class PopisiKalkulacija
    {
        private static readonly NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Recalculates the document whose _id equals _idDok. Any failure is rolled back, logged
        /// and rethrown, and the connection is closed in every case.
        /// </summary>
        public static void PreracunPopisa(int _idDok)
        {
            SQLite.SQLiteConnection db = mFunctions.SQLConnection();

            Prt_Dok tblPrt_Dok = db.Table<Prt_Dok>()
                .Where(d1 => d1._id == _idDok)
                .FirstOrDefault();
            try
            {
                if (tblPrt_Dok == null)
                    throw new Exception(EltaNix.Properties.Resources.NapakaBranjeDokumentaPriPreracunu.ToString());
                int IDDok = tblPrt_Dok._id;
                nlog.Info($"PreracunPopisa_Start_IDDOk:{IDDok}");


                // Everything from here to Commit is one transaction, so a failure in any step
                // leaves no partial updates in the database.
                db.BeginTransaction();
                nlog.Info($"PreracunPopisa_HierarhijaNivojev_IDDOk:{IDDok}");
                List<Prt_Nivo> lPrt_Nivo = new List<Prt_Nivo>();
                lPrt_Nivo = PonudbeKalkulacija.HierarhijaNivojev(IDDok, db);

                nlog.Info($"PreracunPopisa_BranjePrtDok_IDDOk:{IDDok}");
                tblPrt_Dok.lPrt_Nivo = lPrt_Nivo;

                nlog.Info($"PreracunPopisa_PreracunVrednostiPoNivojih_IDDOk:{IDDok}");
                // Leaf values must exist before either summing step, because both sums read only
                // the VredPpd of leaf levels.
                tblPrt_Dok = PreracunVrednostiPoNivojih(db, tblPrt_Dok);

                nlog.Info($"PreracunPopisa_VsotePoNivojih_IDDOk:{IDDok}");
                tblPrt_Dok = PrerecunVsotPoNivojih(db, tblPrt_Dok);

                nlog.Info($"PreracunPopisa_VsotaNaDokumentu_IDDOk:{IDDok}");
                tblPrt_Dok = PreracunVsotZaDokument(db, tblPrt_Dok);

                nlog.Info($"PreracunPopisa_VpisVrednostiVBazo_IDDOk:{IDDok}");
                // Writes the changed document and levels through the same connection, so the write
                // is part of the open transaction.
                PonudbeKalkulacija.UpdatePrt_DokInPrt_Nivo(tblPrt_Dok, db);
                db.Commit();
            }
            catch (Exception ex)
            {
                db.Rollback();
                nlog.Error(ex, $"PopisiKalkulacija_PreracunPopisa_Error");
                throw;
            }
            finally
            {
                db.Close();
            }
        }

        /// <summary>
        /// Walks the tree depth first. It gives each node a dotted code Sif, a depth Globina and a
        /// running number ZapDok, and it prices every leaf. ZapDok counts in pre-order across the
        /// whole document: for top levels A (children A1, A2) and B, A gets 1, A1 2, A2 3 and B 4,
        /// with Sif 1, 1.1, 1.2 and 2. Inner levels get no value here; the summing step sets it.
        /// </summary>
        private static Prt_Dok PreracunVrednostiPoNivojih(SQLite.SQLiteConnection db, Prt_Dok dok)
        {
            int Globina = 1;
            int nWBS = 0;
            int ZapDok = 0;
            decimal? d_DdvProcLas = dok.DdvProcLas;
            decimal? d_PopProcLas = dok.PopProcLas;
            decimal? d_StDecVred = dok.StDecVred;
            decimal? d_StDecCena = dok.StDecCena;

            foreach (Prt_Nivo n in dok.lPrt_Nivo)
            {
                nWBS++;
                n.Sif = $"{nWBS}";
                n.Globina = Globina;
                ZapDok++;
                n.ZapDok = ZapDok;

                if (n.lstPodnivoji.Count > 0)
                {
                    int nWBS_Podnivo = 0;
                    foreach (Prt_Nivo podnivo in n.lstPodnivoji)
                    {
                        nWBS_Podnivo++;
                        ++ZapDok;
                        // ZapDok is incremented before the call and passed by ref. The child takes
                        // the next number, and numbers used inside its subtree carry on to the
                        // next sibling.
                        PreracunVrednostiPoNivojih_Podnivo(podnivo, d_StDecVred, Globina, n.Sif, nWBS_Podnivo, ref ZapDok);
                    }
                }
                else
                {
                    PreracunVredPpd(n, d_StDecVred);
                }
            }
            return dok;
        }

        private static Prt_Nivo PreracunVrednostiPoNivojih_Podnivo(Prt_Nivo podnivo, decimal? d_StDecVred, int Globina, string Sif, int nWBS, ref int ZapDok)
        {
            int Globina_Podnivo = 1;
            // Globina is a by-value copy, so this node is one deeper than its parent and each
            // sibling again starts from the parent's depth.
            Globina = ++Globina;
            podnivo.Sif = $"{Sif}.{nWBS}";
            podnivo.Globina = Globina;
            podnivo.ZapDok = ZapDok;

            if (podnivo.lstPodnivoji.Count > 0)
            {
                int nWBS_Podnivo = 0;
                foreach (Prt_Nivo podnivo2 in podnivo.lstPodnivoji)
                {
                    nWBS_Podnivo++;
                    ZapDok = ZapDok + 1;
                    PreracunVrednostiPoNivojih_Podnivo(podnivo2, d_StDecVred, Globina, podnivo.Sif, nWBS_Podnivo, ref ZapDok);
                }
            }
            else
            {
                PreracunVredPpd(podnivo, d_StDecVred);
            }
            return podnivo;
        }

        /// <summary>
        /// A leaf value is CenaPpd times Kol, with a null price counted as 0. It is rounded to
        /// StDecVred decimals, or 2 when that is null, with midpoints away from zero: price 0.125
        /// and quantity 1 give 0.13.
        /// </summary>
        private static void PreracunVredPpd(Prt_Nivo podnivo, decimal? d_StDecVred)
        {
            decimal d_CenaPpd = (podnivo.CenaPpd == null ? 0 : podnivo.CenaPpd) ?? 0;
            podnivo.VredPpd = Math.Round(d_CenaPpd * podnivo.Kol, d_StDecVred == null ? 2 : Convert.ToInt32(d_StDecVred), MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Sets each inner level to the total of the leaves in its subtree. Leaves and top levels
        /// without children keep their own value.
        /// </summary>
        private static Prt_Dok PrerecunVsotPoNivojih(SQLite.SQLiteConnection db, Prt_Dok dok)
        {
            foreach (Prt_Nivo
                 n in dok.lPrt_Nivo)
            {
                if (n.lstPodnivoji.Count > 0)
                {
                    PrerecunVsotPoNivojih_VsotePodnivo(n);
                }
            }
            return dok;
        }

        /// <summary>
        /// Each call starts a fresh accumulator, so totals of sibling levels never mix. A level
        /// with leaves 7.50 and 2.00 and a sublevel holding a leaf of 1.25 gets 10.75, and the
        /// sublevel gets 1.25.
        /// </summary>
        private static Prt_Nivo PrerecunVsotPoNivojih_VsotePodnivo(Prt_Nivo n)
        {

            VsotePoNivojih vsote = new VsotePoNivojih();

            vsote = PreracunVsotePoVsehPodnivojih(n, vsote);
            n.VredPpd = vsote.VredPpd;

            foreach (Prt_Nivo n2 in n.lstPodnivoji)
            {
                if (n2.lstPodnivoji.Count > 0)
                {
                    PrerecunVsotPoNivojih_VsotePodnivo(n2);
                }
            }
            return n;
        }

        /// <summary>
        /// Adds only leaf values into the shared accumulator and skips inner levels, so no value is
        /// counted twice; a null leaf adds 0.
        /// </summary>
        private static VsotePoNivojih PreracunVsotePoVsehPodnivojih(Prt_Nivo Nivo, VsotePoNivojih Vsote)
        {
            foreach (Prt_Nivo
               n in Nivo.lstPodnivoji)
            {
                if (n.lstPodnivoji.Count > 0)
                {
                    Vsote = PreracunVsotePoVsehPodnivojih(n, Vsote);
                }
                else
                {
                    Vsote.VredPpd = Vsote.VredPpd + (n.VredPpd == null ? 0 : n.VredPpd);
                }
            }
            return Vsote;
        }

        /// <summary>
        /// The document total is the sum of all leaves in the tree, including top levels that are
        /// themselves leaves.
        /// </summary>
        private static Prt_Dok PreracunVsotZaDokument(SQLite.SQLiteConnection db, Prt_Dok dok)
        {
            try
            {
                VsotePoNivojih vsote = new VsotePoNivojih();

                foreach (Prt_Nivo n in dok.lPrt_Nivo)
                {
                    if (n.lstPodnivoji.Count > 0)
                    {
                        vsote = PreracunVsotZaDokument_PodNivo(n, vsote);
                    }
                    else
                    {
                        vsote.VredPpd = vsote.VredPpd + (n.VredPpd == null ? 0 : n.VredPpd);
                    }
                }
                dok.VredPpd = vsote.VredPpd;
            }
            catch (Exception)
            {
            }
            return dok;
        }

        /// <summary>
        /// Same leaf-only accumulation as above, feeding one accumulator for the whole document.
        /// </summary>
        private static VsotePoNivojih PreracunVsotZaDokument_PodNivo(Prt_Nivo podnivo, VsotePoNivojih Vsote)
        {
            foreach (Prt_Nivo
             n in podnivo.lstPodnivoji)
            {
                if (n.lstPodnivoji.Count > 0)
                {
                    Vsote = PreracunVsotZaDokument_PodNivo(n, Vsote);
                }
                else
                {
                    Vsote.VredPpd = Vsote.VredPpd + (n.VredPpd == null ? 0 : n.VredPpd);
                }
            }
            return Vsote;
        }

        /// <summary>
        /// Accumulator shared through the recursion. It starts at 0 rather than null, so sums stay
        /// non-null when leaf values are missing.
        /// </summary>
        private class VsotePoNivojih
        {
            private decimal? _DefVredPpd = 0;
            public decimal? VredPpd
            {
                get
                {
                    return _DefVredPpd;
                }
                set
                {
                    _DefVredPpd = value;
                }
            }
        }
    }
}
