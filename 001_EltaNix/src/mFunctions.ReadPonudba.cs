/*
 * Loads a project's document tree from a SQLite database through sqlite-net queries and assembles
 * it into in-memory object graphs. ReadPRT_Dok fills the child collections of a document object
 * the caller already holds. Its flags PreberiPRT_Nivo and IzvozSituacij decide whether levels are
 * read and which child tables are included. The two ReadPrtPro methods each open their own
 * connection and look up one project and one document by row id. They copy selected fields into
 * fresh objects and attach text, attribute, level and value rows read from the same database. In
 * all three, a document's child rows are fetched in one query and then matched to their level in
 * memory, rather than queried once per level.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data.Utils.Filtering;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.FilteringUI;
using DevExpress.Xpf.Docking.Base;
using DevExpress.Xpf.Docking.VisualElements;
using DevExpress.Xpf.Dialogs;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.RichEdit;
using GemBox.Spreadsheet;
using NLog;
using SQLite;

namespace EltaNix
{
    public partial class mFunctions
    {
	    #region vsebine Ponudba
		/// <summary>
		/// Fills the collections of the given Prt_Dok in place and returns that same instance. Rows
		/// are appended with AddRange, so calling it twice on one object adds every child row
		/// twice. When PreberiPRT_Nivo is false, no levels or level children are read. When
		/// IzvozSituacij is true, the level text columns are narrowed and value rows, NivoPov rows
		/// and document attributes are skipped. DDV rows are read in every case. The caller's
		/// connection is used as given and is not closed here.
		/// </summary>
		public static Prt_Dok ReadPRT_Dok(Prt_Dok Prt_Dok, SQLiteConnection db, bool PreberiPRT_Nivo, bool IzvozSituacij)
        {
            // Document text rows are read before either flag is checked, so they are loaded on
            // every call.
            Prt_Dok.PRT_Dok_TXT.AddRange(db.Table<PRT_Dok_TXT>().Where(d => d._id_IDDok_parent == Prt_Dok._id));
            if (PreberiPRT_Nivo)
            {
                // These level rows are the database objects themselves; they are added to
                // Prt_Dok.Prt_Nivo below, not copied.
                List<Prt_Nivo> PRT_Nivo = db.Table<Prt_Nivo>().Where(d => d._id_IDDok_parent == Prt_Dok._id).ToList();
                string SqlQuery = string.Empty;
                string SqlQuery2 = string.Empty;
                if (IzvozSituacij)
                {
                    // Only the listed columns are selected, so properties of PRT_Nivo_TXT outside
                    // this list keep their default values on the mapped objects. The where
                    // condition tests a column of the joined prt_nivo table, so text rows with no
                    // matching level drop out, just as with an inner join.
                    SqlQuery = @"select nt._id, _id_IDNivo_parent, nt.IDNivo, nt.IDS_Jez_SourceID, nt.Opom, nt.KrOpis, nt.Opis
                                                    from PRT_Nivo_TXT nt
                                                    left join prt_nivo n on nt._id_IDNivo_parent = n._id
                                                    where n._id_iddok_parent=?";
                }
                else
                {
                    SqlQuery = @"select nt.*
                                                    from PRT_Nivo_TXT nt
                                                    left join prt_nivo n on nt._id_IDNivo_parent = n._id
                                                    where n._id_iddok_parent=?";

                    // SqlQuery2 stays empty when IzvozSituacij is true and is only run when it is
                    // false.
                    SqlQuery2 = @"select nt.*
                                            from PRT_NivoWSPVred nt
                                            left join prt_nivo n on nt._idnivo = n._id
                                            where n._id_iddok_parent=?";
                }

                // One query fetches all level texts of the document, with the document's _id bound
                // to the ? placeholder. A document with 200 levels costs one text query here
                // instead of 200, and the loop below splits the rows by level.
                List<PRT_Nivo_TXT> PRT_Nivo_TXT = db.Query<PRT_Nivo_TXT>(SqlQuery, Prt_Dok._id);
                // Stays null when IzvozSituacij is true; the loop reads it only under the same
                // condition, so it is never dereferenced while null.
                List<PRT_NivoWSPVred> PRT_NivoWSPVred = null;
                if (!IzvozSituacij)
                {
                    PRT_NivoWSPVred = db.Query<PRT_NivoWSPVred>(SqlQuery2, Prt_Dok._id);
                }
                // Quantity rows are filtered through _id_dok_Parent, a different column from the
                // _id_IDDok_parent used for the other tables.
                List<PRT_NivoKol> PRT_NivoKol = db.Table<PRT_NivoKol>().Where(f => f._id_dok_Parent == Prt_Dok._id).ToList();

                foreach (Prt_Nivo Prt_Nivo in PRT_Nivo)
                {
                    // Each filter scans the whole preloaded list, so the work grows with the
                    // number of levels times the number of rows. AddRange is skipped when nothing
                    // matches.
                    List<PRT_Nivo_TXT> PRT_Nivo_TXT_List = PRT_Nivo_TXT.Where(o => o._id_IDNivo_parent == Prt_Nivo._id).ToList();
                    if (PRT_Nivo_TXT_List.Count > 0)
                    {
                        Prt_Nivo.PRT_Nivo_TXT.AddRange(PRT_Nivo_TXT_List);
                    }

                    if (!IzvozSituacij)
                    {
                        List<PRT_NivoWSPVred> PRT_NivoWSPVred_List = PRT_NivoWSPVred.Where(w => w._IdNivo == Prt_Nivo._id).ToList();
                        if (PRT_NivoWSPVred_List.Count > 0)
                        {
                            Prt_Nivo.PRT_NivoWSPVred.AddRange(PRT_NivoWSPVred_List);
                        }
                    }

                    // Quantity rows are matched on IDNivo, not on the level's row _id as texts and
                    // value rows are. A quantity row therefore attaches to every level of this
                    // document that shares that IDNivo.
                    List<PRT_NivoKol> PRT_NivoKol2 = PRT_NivoKol.Where(t => t.IDNivo == Prt_Nivo.IDNivo).ToList();
                    if (PRT_NivoKol2.Count > 0)
                    {
                        Prt_Nivo.PRT_NivoKol.AddRange(PRT_NivoKol2);
                    }
                    // Levels are appended in the order the table query returns them.
                    Prt_Dok.Prt_Nivo.Add(Prt_Nivo);
                }
            }

            if (!IzvozSituacij)
            {
                // NivoPov rows and document attributes depend only on IzvozSituacij, so they are
                // read even when PreberiPRT_Nivo is false.
                Prt_Dok.PRT_NivoPov.AddRange(db.Table<PRT_NivoPov>().Where(n => n._id_IDDok_parent == Prt_Dok._id));
                Prt_Dok.PRT_DokAtr.AddRange(db.Table<PRT_DokAtr>().Where(d => d._id_IDDok_parent == Prt_Dok._id));
            }
            Prt_Dok.PRT_DokDdv.AddRange(db.Table<PRT_DokDdv>().Where(d => d._id_IDDok_parent == Prt_Dok._id));
            return Prt_Dok;
        }

        /// <summary>
        /// Builds a fresh Prt_Pro from the project with row id _idPro, holding only the document
        /// with row id _idDok, and opens and closes its own connection. If no project has that id,
        /// it returns an empty Prt_Pro with default fields, not null. If the document is not under
        /// that project, the project fields, texts and attributes are filled but Prt_Dok stays
        /// empty. Unlike ReadPRT_Dok, it copies level fields into new objects and reads neither
        /// quantity nor DDV rows.
        /// </summary>
        public static Prt_Pro ReadPrtProPonudbaNew(int _idPro, int _idDok)
        {
            SQLiteConnection db = SQLConnection();

            // Holds the database row, while Prt_Pro_Pon is the object handed back, so only the
            // fields copied below reach the caller.
            Prt_Pro Prt_Pro = null;
            Prt_Pro Prt_Pro_Pon = new Prt_Pro();

            try
            {
                Prt_Pro = db.Table<Prt_Pro>().Where(c => c._id == _idPro).FirstOrDefault();
                if (Prt_Pro != null)
                {
                    Prt_Pro_Pon.IDPro = Prt_Pro.IDPro;
                    Prt_Pro_Pon.IDS_Jez_SourceID = Prt_Pro.IDS_Jez_SourceID;
                    Prt_Pro_Pon.Opmb = Prt_Pro.Opmb;
                    Prt_Pro_Pon.Kljuc = Prt_Pro.Kljuc;
                    Prt_Pro_Pon.Url = Prt_Pro.Url;
                    Prt_Pro_Pon.Logo = Prt_Pro.Logo;
                    Prt_Pro_Pon.LogoMin = Prt_Pro.LogoMin;
                    Prt_Pro_Pon.Sli = Prt_Pro.Sli;
                    Prt_Pro_Pon.SliMin = Prt_Pro.SliMin;
                    Prt_Pro_Pon.IDS_Val_SourceID = Prt_Pro.IDS_Val_SourceID;
                    Prt_Pro_Pon.Opis = Prt_Pro.Opis;
                    Prt_Pro_Pon.KrOpis = Prt_Pro.KrOpis;
                    Prt_Pro_Pon.NosilecProjekta = Prt_Pro.NosilecProjekta;
                    Prt_Pro_Pon.Pro_demo = Prt_Pro.Pro_demo;
                    // Text and attribute rows are attached as the database objects, keyed by the
                    // project's row _id.
                    Prt_Pro_Pon.PRT_Pro_TXT.AddRange(db.Table<PRT_Pro_TXT>().Where(d => d._IDPro_parent == Prt_Pro._id));
                    Prt_Pro_Pon.PRT_ProAtr.AddRange(db.Table<PRT_ProAtr>().Where(a => a._id_IDPro_parent == Prt_Pro._id));


                    // The filter requires both the parent project and the exact row id, so a
                    // document id that belongs to another project yields no match.
                    List<Prt_Dok> Prt_Dok = db.Table<Prt_Dok>().Where(d => d._id_IDPro_parent == Prt_Pro._id && d._id == _idDok).ToList();

                    // One target object is created before the loop and filled from the matching
                    // row.
                    Prt_Dok Prt_Dok_Pon = new Prt_Dok();

                    foreach (Prt_Dok Prt_Dok_item in Prt_Dok)
                    {
                        Prt_Dok_Pon.IDDok = Prt_Dok_item.IDDok.Value;
                        Prt_Dok_Pon.IDDok_Na = Prt_Dok_item.IDDok_Na;
                        Prt_Dok_Pon.Guid = Prt_Dok_item.Guid;
                        Prt_Dok_Pon.PopProcLas = Prt_Dok_item.PopProcLas;
                        Prt_Dok_Pon.DdvProcLas = Prt_Dok_item.DdvProcLas;
                        Prt_Dok_Pon.IDS_Jez_SourceID = Prt_Dok_item.IDS_Jez_SourceID;
                        Prt_Dok_Pon.IDS_Val_SourceID = Prt_Dok_item.IDS_Val_SourceID;
                        Prt_Dok_Pon.Pon_Ozn = Prt_Dok_item.Pon_Ozn;
                        Prt_Dok_Pon.Pon_Opmb_Pon = Prt_Dok_item.Pon_Opmb_Pon;
                        Prt_Dok_Pon.StDecCena = Prt_Dok_item.StDecCena;
                        Prt_Dok_Pon.StDecKol = Prt_Dok_item.StDecKol;
                        Prt_Dok_Pon.StDecVred = Prt_Dok_item.StDecVred;
						Prt_Dok_Pon.OrgKlj = Prt_Dok_item.OrgKlj;
                        Prt_Dok_Pon.Logo = Prt_Dok_item.Logo;
						Prt_Dok_Pon.VredBrezPop = Prt_Dok_item.VredBrezPop;
						Prt_Dok_Pon.Vred = Prt_Dok_item.Vred;
						Prt_Dok_Pon.VredBru = Prt_Dok_item.VredBru;
                        Prt_Dok_Pon.PoslPar_Pon_Naziv = Prt_Dok_item.PoslPar_Pon_Naziv;
                        Prt_Dok_Pon.PoslPar_Pon_Kraj = Prt_Dok_item.PoslPar_Pon_Kraj;
                        Prt_Dok_Pon.PoslPar_Pon_IDDDV = Prt_Dok_item.PoslPar_Pon_IDDDV;
                        Prt_Dok_Pon.PoslPar_Pon_TRR = Prt_Dok_item.PoslPar_Pon_TRR;
                        Prt_Dok_Pon.Izdelal = Prt_Dok_item.Izdelal;
                        Prt_Dok_Pon.Kraj = Prt_Dok_item.Kraj;
                        Prt_Dok_Pon.PodpIzv = Prt_Dok_item.PodpIzv;
                        Prt_Dok_Pon.PodpIzvNaziv = Prt_Dok_item.PodpIzvNaziv;
                        Prt_Dok_Pon.StrNosilec = Prt_Dok_item.StrNosilec;
                        Prt_Dok_Pon.PoslPar_Nar_Naziv = Prt_Dok_item.PoslPar_Nar_Naziv;
                        Prt_Dok_Pon.PoslPar_Nar_Kraj = Prt_Dok_item.PoslPar_Nar_Kraj;
                        Prt_Dok_Pon.PoslPar_Nar_IDDDV = Prt_Dok_item.PoslPar_Nar_IDDDV;
                        Prt_Dok_Pon.PoslPar_Nar_TRR = Prt_Dok_item.PoslPar_Nar_TRR;
                        Prt_Dok_Pon.PodpNar = Prt_Dok_item.PodpNar;
                        Prt_Dok_Pon.PodpNarNaziv = Prt_Dok_item.PodpNarNaziv;
                        Prt_Dok_Pon.PoslPar_Inz_Naziv = Prt_Dok_item.PoslPar_Inz_Naziv;
                        Prt_Dok_Pon.PoslPar_Inz_Kraj = Prt_Dok_item.PoslPar_Inz_Kraj;
                        Prt_Dok_Pon.PoslPar_Inz_IDDDV = Prt_Dok_item.PoslPar_Inz_IDDDV;
                        Prt_Dok_Pon.PoslPar_Inz_TRR = Prt_Dok_item.PoslPar_Inz_TRR;
                        Prt_Dok_Pon.PodpInz = Prt_Dok_item.PodpInz;
                        Prt_Dok_Pon.PodpInzNaziv = Prt_Dok_item.PodpInzNaziv;
						Prt_Dok_Pon.VelPon = Prt_Dok_item.VelPon;
						Prt_Dok_Pon.VrsCena = Prt_Dok_item.VrsCena;

                        // From here the document's children follow the same load-once,
                        // match-in-memory pattern as ReadPRT_Dok with IzvozSituacij false.
                        Prt_Dok_Pon.PRT_Dok_TXT.AddRange(db.Table<PRT_Dok_TXT>().Where(d => d._id_IDDok_parent == Prt_Dok_item._id));

                        List<Prt_Nivo> PRT_Nivo = db.Table<Prt_Nivo>().Where(d => d._id_IDDok_parent == Prt_Dok_item._id).ToList();
                        string SqlQuery = @"select nt.*
                                                    from PRT_Nivo_TXT nt
                                                    left join prt_nivo n on nt._id_IDNivo_parent = n._id
                                                    where n._id_iddok_parent=?";
                        List<PRT_Nivo_TXT> PRT_Nivo_TXT = db.Query<PRT_Nivo_TXT>(SqlQuery, Prt_Dok_item._id);
                        SqlQuery = @"select nt.*
                                            from PRT_NivoWSPVred nt
                                            left join prt_nivo n on nt._idnivo = n._id
                                            where n._id_iddok_parent=?";
                        // Both queries run on every call, with no flag to skip them, so each level
                        // gets its texts and value rows wherever they exist.
                        List<PRT_NivoWSPVred> PRT_NivoWSPVred =  db.Query<PRT_NivoWSPVred>(SqlQuery, Prt_Dok_item._id);

                        foreach (Prt_Nivo Prt_Nivo_item in PRT_Nivo)
                        {
                            // A new level object is created per row. Fields not assigned below,
                            // including the row _id and the parent keys, keep their defaults in
                            // the result, while matching still uses Prt_Nivo_item._id from the
                            // source row.
                            Prt_Nivo Prt_Nivo_Pon = new Prt_Nivo();
                            Prt_Nivo_Pon.IDNivo = Prt_Nivo_item.IDNivo.Value;
                            Prt_Nivo_Pon.IDNivoPrej = Prt_Nivo_item.IDNivoPrej;
                            Prt_Nivo_Pon.IDNivoPrejCase = Prt_Nivo_item.IDNivoPrejCase;
                            Prt_Nivo_Pon.IDNivo_Na = Prt_Nivo_item.IDNivo_Na;
                            Prt_Nivo_Pon.IDS_NivoVrs = Prt_Nivo_item.IDS_NivoVrs;
                            Prt_Nivo_Pon.IDS_NivoTip = Prt_Nivo_item.IDS_NivoTip;
                            Prt_Nivo_Pon.Kol = Prt_Nivo_item.Kol;
                            Prt_Nivo_Pon.IDS_MerEnot_SourceID = Prt_Nivo_item.IDS_MerEnot_SourceID;
                            Prt_Nivo_Pon.Zap = Prt_Nivo_item.Zap;
                            Prt_Nivo_Pon.Sif = Prt_Nivo_item.Sif;
                            Prt_Nivo_Pon.IDS_NivoPostTip = Prt_Nivo_item.IDS_NivoPostTip;
                            Prt_Nivo_Pon.SourceID = Prt_Nivo_item.SourceID;
                            Prt_Nivo_Pon.ZapDok = Prt_Nivo_item.ZapDok;
                            Prt_Nivo_Pon.Globina = Prt_Nivo_item.Globina;
							Prt_Nivo_Pon.OrgKlj = Prt_Nivo_item.OrgKlj;
                            Prt_Nivo_Pon.OrgID = Prt_Nivo_item.OrgID;
                            Prt_Nivo_Pon.OznWSP = Prt_Nivo_item.OznWSP;
                            Prt_Nivo_Pon.Lock = Prt_Nivo_item.Lock;
                            Prt_Nivo_Pon.LockChld = Prt_Nivo_item.LockChld;
                            Prt_Nivo_Pon.SifraWebApi = Prt_Nivo_item.SifraWebApi;
                            Prt_Nivo_Pon.PopProcLas = Prt_Nivo_item.PopProcLas;
                            Prt_Nivo_Pon.DdvProcLas = Prt_Nivo_item.DdvProcLas;
                            Prt_Nivo_Pon.CenaPonBrezPopLas = Prt_Nivo_item.CenaPonBrezPopLas;
							Prt_Nivo_Pon.Opom = Prt_Nivo_item.Opom;

                            List<PRT_Nivo_TXT> PRT_Nivo_TXT_List = PRT_Nivo_TXT.Where(o => o._id_IDNivo_parent == Prt_Nivo_item._id).ToList();
                            if (PRT_Nivo_TXT_List.Count > 0)
                            {
                                Prt_Nivo_Pon.PRT_Nivo_TXT.AddRange(PRT_Nivo_TXT_List);
                            }

                            // PRT_NivoWSPVred is never null here because the query above always
                            // runs.
                            List<PRT_NivoWSPVred> PRT_NivoWSPVred_List = PRT_NivoWSPVred.Where(w => w._IdNivo == Prt_Nivo_item._id).ToList();
                            if (PRT_NivoWSPVred_List.Count > 0)
                            {
                                Prt_Nivo_Pon.PRT_NivoWSPVred.AddRange(PRT_NivoWSPVred_List);
                            }
                            Prt_Dok_Pon.Prt_Nivo.Add(Prt_Nivo_Pon);
                        }

                        Prt_Dok_Pon.PRT_NivoPov.AddRange(db.Table<PRT_NivoPov>().Where(n => n._id_IDDok_parent == Prt_Dok_item._id));

                        Prt_Dok_Pon.PRT_DokAtr.AddRange(db.Table<PRT_DokAtr>().Where(d => d._id_IDDok_parent == Prt_Dok_item._id));

                        Prt_Pro_Pon.Prt_Dok.Add(Prt_Dok_Pon);
                    }
                }

            }
            catch (Exception ex)
            {
                // The error is logged and rethrown with throw;, which keeps the original stack
                // trace. The finally block then closes the connection before the exception leaves
                // the method.
                nlog.Error(ex, "ReadPrtPro_Error_BranjeProjekta");
                throw;
            }
            finally
            {
                // Runs on success, when no project is found, and after the rethrow, so the
                // connection from SQLConnection is closed on every path.
                db.Close();
            }

            // Reached after finally. When the project lookup finds nothing, this is the empty
            // object created at the start.
            return Prt_Pro_Pon;
        }

        /// <summary>
        /// Follows the same flow as ReadPrtProPonudbaNew but builds Prt_Pro_Pon, Prt_Dok_Pon and
        /// Prt_Nivo_Pon objects. It copies only the document fields up to StDecVred, none of
        /// OrgKlj, Logo, the Vred totals, VelPon, VrsCena or the PoslPar and Podp fields. It
        /// returns an empty object for an unknown project, as the other method does.
        /// </summary>
        public static Prt_Pro_Pon ReadPrtProPonudba(int _idPro, int _idDok)
        {
            SQLiteConnection db = SQLConnection();

            Prt_Pro Prt_Pro = null;
            Prt_Pro_Pon Prt_Pro_Pon = new Prt_Pro_Pon();

            try
            {
                Prt_Pro = db.Table<Prt_Pro>().Where(c => c._id == _idPro).FirstOrDefault();
                if (Prt_Pro != null)
                {
                    Prt_Pro_Pon.IDPro = Prt_Pro.IDPro;
                    Prt_Pro_Pon.IDS_Jez_SourceID = Prt_Pro.IDS_Jez_SourceID;
                    Prt_Pro_Pon.Opmb = Prt_Pro.Opmb;
                    Prt_Pro_Pon.Kljuc = Prt_Pro.Kljuc;
                    Prt_Pro_Pon.Url = Prt_Pro.Url;
                    Prt_Pro_Pon.Logo = Prt_Pro.Logo;
                    Prt_Pro_Pon.LogoMin = Prt_Pro.LogoMin;
                    Prt_Pro_Pon.Sli = Prt_Pro.Sli;
                    Prt_Pro_Pon.SliMin = Prt_Pro.SliMin;
                    Prt_Pro_Pon.IDS_Val_SourceID = Prt_Pro.IDS_Val_SourceID;
                    Prt_Pro_Pon.Opis = Prt_Pro.Opis;
                    Prt_Pro_Pon.KrOpis = Prt_Pro.KrOpis;
                    Prt_Pro_Pon.NosilecProjekta = Prt_Pro.NosilecProjekta;
                    Prt_Pro_Pon.Pro_demo = Prt_Pro.Pro_demo;
                    Prt_Pro_Pon.PRT_Pro_TXT.AddRange(db.Table<PRT_Pro_TXT>().Where(d => d._IDPro_parent == Prt_Pro._id));
                    Prt_Pro_Pon.PRT_ProAtr.AddRange(db.Table<PRT_ProAtr>().Where(a => a._id_IDPro_parent == Prt_Pro._id));


                    // As in ReadPrtProPonudbaNew, this matches only a document that is under the
                    // project and has row id _idDok.
                    List<Prt_Dok> Prt_Dok = db.Table<Prt_Dok>().Where(d => d._id_IDPro_parent == Prt_Pro._id && d._id == _idDok).ToList();

                    Prt_Dok_Pon Prt_Dok_Pon = new Prt_Dok_Pon();

                    foreach (Prt_Dok Prt_Dok_item in Prt_Dok)
                    {
                        Prt_Dok_Pon.IDDok = Prt_Dok_item.IDDok.Value;
                        Prt_Dok_Pon.IDDok_Na = Prt_Dok_item.IDDok_Na;
                        Prt_Dok_Pon.Guid = Prt_Dok_item.Guid;
                        Prt_Dok_Pon.PopProcLas = Prt_Dok_item.PopProcLas;
                        Prt_Dok_Pon.DdvProcLas = Prt_Dok_item.DdvProcLas;
                        Prt_Dok_Pon.IDS_Jez_SourceID = Prt_Dok_item.IDS_Jez_SourceID;
                        Prt_Dok_Pon.IDS_Val_SourceID = Prt_Dok_item.IDS_Val_SourceID;
                        Prt_Dok_Pon.Pon_Ozn = Prt_Dok_item.Pon_Ozn;
                        Prt_Dok_Pon.Pon_Opmb_Pon = Prt_Dok_item.Pon_Opmb_Pon;
                        Prt_Dok_Pon.StDecCena = Prt_Dok_item.StDecCena;
                        Prt_Dok_Pon.StDecKol = Prt_Dok_item.StDecKol;
                        Prt_Dok_Pon.StDecVred = Prt_Dok_item.StDecVred;
                        
                        // Document texts, levels, level texts and value rows load as in
                        // ReadPrtProPonudbaNew: one query per table for the document, then matched
                        // per level in memory.
                        Prt_Dok_Pon.PRT_Dok_TXT.AddRange(db.Table<PRT_Dok_TXT>().Where(d => d._id_IDDok_parent == Prt_Dok_item._id));

                        List<Prt_Nivo> PRT_Nivo = db.Table<Prt_Nivo>().Where(d => d._id_IDDok_parent == Prt_Dok_item._id).ToList();
                        string SqlQuery = @"select nt.*
                                                    from PRT_Nivo_TXT nt
                                                    left join prt_nivo n on nt._id_IDNivo_parent = n._id
                                                    where n._id_iddok_parent=?";
                        List<PRT_Nivo_TXT> PRT_Nivo_TXT = db.Query<PRT_Nivo_TXT>(SqlQuery, Prt_Dok_item._id);
                        SqlQuery = @"select nt.*
                                            from PRT_NivoWSPVred nt
                                            left join prt_nivo n on nt._idnivo = n._id
                                            where n._id_iddok_parent=?";
                        List<PRT_NivoWSPVred> PRT_NivoWSPVred = db.Query<PRT_NivoWSPVred>(SqlQuery, Prt_Dok_item._id);

                        foreach (Prt_Nivo Prt_Nivo_item in PRT_Nivo)
                        {
                            // Only the fields assigned below are carried over; the rest, including
                            // the source row _id, keep their defaults.
                            Prt_Nivo_Pon Prt_Nivo_Pon = new Prt_Nivo_Pon();
                            Prt_Nivo_Pon.IDNivo = Prt_Nivo_item.IDNivo.Value;
                            Prt_Nivo_Pon.IDNivoPrej = Prt_Nivo_item.IDNivoPrej;
                            Prt_Nivo_Pon.IDNivoPrejCase = Prt_Nivo_item.IDNivoPrejCase;
                            Prt_Nivo_Pon.IDNivo_Na = Prt_Nivo_item.IDNivo_Na;
                            Prt_Nivo_Pon.IDS_NivoVrs = Prt_Nivo_item.IDS_NivoVrs;
                            Prt_Nivo_Pon.IDS_NivoTip = Prt_Nivo_item.IDS_NivoTip;
                            Prt_Nivo_Pon.Kol = Prt_Nivo_item.Kol;
                            Prt_Nivo_Pon.IDS_MerEnot_SourceID = Prt_Nivo_item.IDS_MerEnot_SourceID;
                            Prt_Nivo_Pon.Zap = Prt_Nivo_item.Zap;
                            Prt_Nivo_Pon.Sif = Prt_Nivo_item.Sif;
                            Prt_Nivo_Pon.IDS_NivoPostTip = Prt_Nivo_item.IDS_NivoPostTip;
                            Prt_Nivo_Pon.SourceID = Prt_Nivo_item.SourceID;
                            Prt_Nivo_Pon.ZapDok = Prt_Nivo_item.ZapDok;
                            Prt_Nivo_Pon.Globina = Prt_Nivo_item.Globina;
			    Prt_Nivo_Pon.OrgKlj = Prt_Nivo_item.OrgKlj;
                            Prt_Nivo_Pon.OrgID = Prt_Nivo_item.OrgID;
                            Prt_Nivo_Pon.OznWSP = Prt_Nivo_item.OznWSP;
                            Prt_Nivo_Pon.Lock = Prt_Nivo_item.Lock;
                            Prt_Nivo_Pon.LockChld = Prt_Nivo_item.LockChld;
                            Prt_Nivo_Pon.SifraWebApi = Prt_Nivo_item.SifraWebApi;
                            Prt_Nivo_Pon.PopProcLas = Prt_Nivo_item.PopProcLas;
                            Prt_Nivo_Pon.DdvProcLas = Prt_Nivo_item.DdvProcLas;
                            Prt_Nivo_Pon.CenaPonBrezPopLas = Prt_Nivo_item.CenaPonBrezPopLas;
			    Prt_Nivo_Pon.Opom = Prt_Nivo_item.Opom;

                            List<PRT_Nivo_TXT> PRT_Nivo_TXT_List = PRT_Nivo_TXT.Where(o => o._id_IDNivo_parent == Prt_Nivo_item._id).ToList();
                            if (PRT_Nivo_TXT_List.Count > 0)
                            {
                                Prt_Nivo_Pon.PRT_Nivo_TXT.AddRange(PRT_Nivo_TXT_List);
                            }

                            List<PRT_NivoWSPVred> PRT_NivoWSPVred_List = PRT_NivoWSPVred.Where(w => w._IdNivo == Prt_Nivo_item._id).ToList();
                            if (PRT_NivoWSPVred_List.Count > 0)
                            {
                                Prt_Nivo_Pon.PRT_NivoWSPVred.AddRange(PRT_NivoWSPVred_List);
                            }
                            Prt_Dok_Pon.Prt_Nivo.Add(Prt_Nivo_Pon);
                        }

                        Prt_Dok_Pon.PRT_NivoPov.AddRange(db.Table<PRT_NivoPov>().Where(n => n._id_IDDok_parent == Prt_Dok_item._id));

                        Prt_Dok_Pon.PRT_DokAtr.AddRange(db.Table<PRT_DokAtr>().Where(d => d._id_IDDok_parent == Prt_Dok_item._id));

                        // The document goes into Prt_Dok_Pon, the collection this result type uses
                        // in place of Prt_Dok.
                        Prt_Pro_Pon.Prt_Dok_Pon.Add(Prt_Dok_Pon);
                    }
                }
               
            }
            catch (Exception ex)
            {
                // Uses the same message text as ReadPrtProPonudbaNew, so the log entry alone does
                // not tell which of the two methods failed.
                nlog.Error(ex, "ReadPrtPro_Error_BranjeProjekta");
                throw;
            }
            finally
            {
                // Closes the connection on success, when no project is found, and after the
                // rethrow.
                db.Close();
            }

            return Prt_Pro_Pon;
        }

	    #endregion
    }
}
