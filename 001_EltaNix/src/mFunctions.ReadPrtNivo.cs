/*
 * Loads the levels (Prt_Nivo rows) of one document from SQLite and fills in their descriptive
 * texts from PRT_Nivo_TXT in the language the application setting asks for. ReadPrtNivoPerDocument
 * reads the rows through a typed sqlite-net query and runs a second SQL query for the
 * translations. It matches each translation to its level in memory, can attach each level's
 * PRT_NivoWSPVred rows, and can add a synthetic row that stands for the document itself.
 * ReadPrtNivoChildAll first finds one level and builds a filtered SQL query from it. It runs that
 * query on a separate System.Data.SQLite connection and maps each row with
 * VrniPrt_NivoSQliteReader.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EltaNix
{
    public partial class mFunctions
    {
        public static List<Prt_Nivo> ReadPrtNivoPerDocument(int? IdDok, string Jezik, int? IDS_NivoTip, string NivoPrefix,
            bool VkljuciDokument, bool DodajPrtNivoWSPVred, string KlicIz)
        {
            // The global JezikDokumenta setting selects the text mode: "1" means document-language
            // texts, and any other value prefers the texts in the Jezik argument.
            string Jez = ((App)System.Windows.Application.Current).wpf.JezikDokumenta;

            SQLiteConnection cn = SQLConnection();
            List<Prt_Nivo> seznam = new List<Prt_Nivo>();
            try
            {
                // A null prefix becomes an empty string, and the NivoPrefix.Length == 0 clause
                // then switches the prefix filter off.
                NivoPrefix = NivoPrefix == null ? "" : NivoPrefix;
                string sql;
                // A null IDS_NivoTip keeps every level type. The prefix test is a plain
                // StartsWith, so prefix "1.2" matches Sif "1.2", "1.20" and "1.2.3".
                TableQuery<Prt_Nivo> selectQuery = cn.Table<Prt_Nivo>().Where(i => i._id_IDDok_parent == IdDok &&
                    (i.IDS_NivoTip == IDS_NivoTip || IDS_NivoTip == null) && (i.Sif.StartsWith(NivoPrefix) || NivoPrefix.Length == 0));
                seznam = selectQuery.ToList();

                // In document-language mode the text row's language must equal the document's
                // IDS_Jez_SourceID. The ? parameter (Jezik) is used only when that column is null,
                // empty or whitespace.
                if (Jez == "1")
                {
                    sql = string.Format(@"select  t._id, t._id_IDNivo_Parent, t.Opis, t.KrOpis, t.OrgOpis, t.OrgOpom, t.Opom, t.DopoOpis
                                       from PRT_Nivo_TXT as t
                                       inner join PRT_Nivo n on t._id_IDNivo_Parent = n._id
									   inner join PRT_DOK d on n._id_idDok_Parent = d._id
                                       where n._id_IDDok_parent = {0} and t.IDS_Jez_SourceID = coalesce(case when length(trim(d.IDS_Jez_SourceID))=0 then null else d.IDS_Jez_SourceID end, ?)", IdDok.ToString());
                }
                else
                {
                    // In the other mode each level is joined twice: once to its document-language
                    // text (tDok) and once to its text in the ? language (tApp). Every column
                    // comes from tApp when such a row exists, otherwise from tDok.
                    sql = string.Format(@"select case when tApp._id is null then tDok._id else tApp._id end as _id, 
	                                           case when tApp._id is null then tDok._id_IDNivo_Parent else tApp._id_IDNivo_Parent end as _id_IDNivo_Parent,
	                                           case when tApp._id is null then tDok.Opis else tApp.Opis end as Opis,
	                                           case when tApp._id is null then tDok.KrOpis else tApp.KrOpis end as KrOpis,
	                                           case when tApp._id is null then tDok.OrgOpis else tApp.OrgOpis end as OrgOpis,
	                                           case when tApp._id is null then tDok.OrgOpom else tApp.OrgOpom end as OrgOpom,
	                                           case when tApp._id is null then tDok.Opom else tApp.Opom end as Opom,
                                               case when tApp._id is null then tDok.DopoOpis else tApp.DopoOpis end as DopoOpis
                                        from PRT_Nivo n
                                        inner join PRT_DOK d on n._id_idDok_Parent = d._id
                                        -- Dodam prevod dokumenta
                                        left join PRT_Nivo_TXT tDok on tDok._id_IDNivo_Parent = n._id and tDok.IDS_Jez_SourceID = d.IDS_Jez_SourceID
                                        -- Dodam prevod aplikacije
                                        left join PRT_Nivo_TXT tApp on tApp._id_IDNivo_Parent = n._id and tApp.IDS_Jez_SourceID = ?
                                        where n._id_IDDok_parent = {0}", IdDok.ToString());
                }
                // The first entry of this list supplies every value of the synthetic document row
                // built further down.
                List<Prt_Dok> dokumenti = ReadPrtDokPerProject(null, Jezik, IdDok, KlicIz);
                // prenos prevoda
                List<PRT_Nivo_TXT> prevodi = cn.Query<PRT_Nivo_TXT>(sql, Jezik ?? "").ToList();

                List<PRT_NivoWSPVred> w = null;
                // The value rows are loaded in one query for the whole document, then split per
                // level inside the loop rather than queried level by level.
                if (DodajPrtNivoWSPVred == true)
                {
                    sql = string.Format(@"select n._IdNivo, n.IDWSPVred, n.Dopo, n.Vred, n.IDS_VrsDel, n.IDWSPGru, n.IDWSPSkup, n.IDWSPKor
                                        from PRT_NivoWSPVred n
                                        inner join PRT_Nivo nivo on n._idNivo = nivo._id
                                        where nivo._id_idDok_parent = {0}", IdDok.ToString());
                    w = cn.Query<PRT_NivoWSPVred>(sql).ToList();
                }

                using (List<Prt_Nivo>.Enumerator enumerator = seznam.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        Prt_Nivo p1 = enumerator.Current;

                        // prenos prevoda
                        int _nId = p1._id;
                        // If several text rows point at the same level, only the first one
                        // returned is used.
                        PRT_Nivo_TXT pt = prevodi.Where(i => i._id_IDNivo_parent == _nId).FirstOrDefault();
                        if (pt != null)
                        {
                            // Each field falls back to the untranslated value when the
                            // translation's column is null, so a partial translation overwrites
                            // only what it has.
                            p1.Opis = pt.Opis ?? p1.Opis;
                            p1.KrOpis = pt.KrOpis ?? p1.KrOpis;
                            p1.OrgOpis = pt.OrgOpis ?? p1.OrgOpis;
                            p1.OrgOpom = pt.OrgOpom ?? p1.OrgOpom;
                            p1.Opom = pt.Opom ?? p1.Opom;
                            p1.DopoOpis = pt.DopoOpis ?? p1.DopoOpis;
                            // se podatki o prevodu
                            p1.Prt_Nivo_TXT_id = pt._id;
                            // This is copied after the overlay, so it holds the translated short
                            // text whenever a translation was found.
                            p1.KrOpisSituacija = p1.KrOpis;

                        }
                        // Prenos prevoda - konec

                        if (DodajPrtNivoWSPVred == true)
                        {
                            // Only rows whose _IdNivo equals this level's _id are appended to its
                            // PRT_NivoWSPVred list; levels without values are left untouched.
                            List<PRT_NivoWSPVred> OneNivoWspVred = w.Where(s1 => s1._IdNivo == p1._id).ToList();
                            if (OneNivoWspVred != null && OneNivoWspVred.Count > 0)
                            {
                                p1.PRT_NivoWSPVred.AddRange(OneNivoWspVred);
                            }
                        }
                    }
                }

                if (VkljuciDokument == true)
                {
                    // The document row uses the negated document id as its identifiers. For IDDok
                    // 15, _id, IDNivo and IDNivoPrejCase are all -15; a null IDDok gives -1. Its
                    // code, texts, amounts and edit flags are copied from the first document
                    // entry.
                    Prt_Nivo n = new Prt_Nivo
                    {
                        _id = dokumenti[0].IDDok == null ? -1 : (int)dokumenti[0].IDDok * -1,
                        IDNivo = dokumenti[0].IDDok == null ? -1 : (int)dokumenti[0].IDDok * -1,
                        IDNivoPrej = null,
                        IDNivoPrejCase = dokumenti[0].IDDok == null ? -1 : (int)dokumenti[0].IDDok * -1,
                        Sif = dokumenti[0].Pon_Ozn,
                        WBSOpis = dokumenti[0].Opis,
                        Opis = dokumenti[0].Opis,
                        VredBrezPop = dokumenti[0].VredBrezPop,
                        VredBru = dokumenti[0].VredBru,
                        Vred = dokumenti[0].Vred,
                        VredPop = dokumenti[0].VredPop,
                        VredDdv = dokumenti[0].VredDdv,

                        IDS_Jez = dokumenti[0].IDS_Jez_SourceID,
                        IDS_Val = dokumenti[0].IDS_Val_SourceID,
                        Pon_Opmb_Pon = dokumenti[0].Pon_Opmb_Pon,
                        DdvProcLas = dokumenti[0].DdvProcLas,
                        PopProcLas = dokumenti[0].PopProcLas,

                        PopProcLasEdit = dokumenti[0].DokPopProcLasEdit,
                        DDVProcLasEdit = dokumenti[0].DokDDVProcEdit,
                        OpomEdit = dokumenti[0].DokOpmbEditEdit,

                        VredPpd = dokumenti[0].VredPpd,
                        VredObrBrezPop = dokumenti[0].VredObrBrezPop,
                        VredObrBrezPopMes = dokumenti[0].VredObrBrezPopMes

                    };
                    // The document row is appended after all level rows, so it is always the last
                    // element of the list.
                    seznam.Add(n);
                }

                return seznam;
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown unchanged, and the finally block closes the
                // sqlite-net connection on both the success and the failure path.
                nlog.Error(ex, "ReadPrtNivoPerDocument"+ "_Error");
                throw;
            }
            finally
            {
                cn.Close();
            }
        }

        /// <summary>
        /// Returns levels of type 2 whose code lies under the given level, or only the given level
        /// itself when VrniEnZapis is true. Texts and unit-of-measure names follow the same
        /// language rules as the method above.
        /// </summary>
        public static List<Prt_Nivo> ReadPrtNivoChildAll(int? IdDok, int? IdNivo, string Jezik, bool VrniEnZapis)
        {
            string Jez = ((App)System.Windows.Application.Current).wpf.JezikDokumenta;

            SQLiteConnection cn = SQLConnection();
            string sapka;
            string fil = "";
            string TipNivoja = "";
            string sifPrefix = null;


            // The starting level is looked up by IDNivo within the document. This connection is
            // closed right away because the main query runs on a different connection.
            Prt_Nivo nivo = cn.Table<Prt_Nivo>().Where(i => i.IDNivo == IdNivo && i._id_IDDok_parent == IdDok).FirstOrDefault();
            cn.Close();

            // Single-record mode filters on IDNivo and takes the level type from the level just
            // read, so it requires that level to exist.
            if (VrniEnZapis == true)
            {
                fil = string.Format("where n.IDNivo = {0}", IdNivo);
                TipNivoja = nivo.IDS_NivoTip.ToString();
            }
            else
            {
                if (nivo != null)
                {
                    if (!String.IsNullOrEmpty(nivo.Sif))
                    {
                        fil = "where n.sif like @SifPrefix";
                        sifPrefix = string.Format("{0}.%", nivo.Sif.TrimEnd());
                    }
                    else
                    {
                        fil = "";
                    }
                }
                else
                {
                    // When the starting level is not found, the filter accepts every level whose
                    // Sif is not null.
                    fil = "where n.sif like '%'";
                }
            }

            if (Jez == "1")
            {
                // Document-language variant: the level and unit-of-measure texts are joined only
                // in the document's own language. The type filter is 2, or in single-record mode
                // the found level's type.
                sapka = string.Format(@"select t.* from (select n.*, nt.Opis, nt.KrOpis, nt.OrgOpis, me.KrOpis as MerEnotaKrOpis, 
                                                        me.Opis as MerEnotaOpis, nt.Opom,
                                                        nt.OrgOpom, nt.DopoOpis, nt._id as PrtNivoTXT_ID
                                        from prt_nivo n
										inner join PRT_DOK d on n._id_idDok_Parent = d._id
                                        left join PRT_Nivo_TXT nt on nt._id_IDNivo_parent=n._id and nt.IDS_Jez_SourceID=d.IDS_Jez_SourceID
                                        left join PRT_S_MerEnot_TXT me on n.IDS_MerEnot_SourceID = me.IDS_MerEnot_SourceID and me.IDS_Jez_SourceID=d.IDS_Jez_SourceID
                                        {0}
                                        and n._id_IDDok_parent = {1}
                                        and n.IDS_NivoTip={2}) t", fil, IdDok, VrniEnZapis == true ? TipNivoja : "2");
            }
            else
            {
                // Application-language variant: the level and unit texts in @Jezik replace the
                // document-language ones whenever such a row exists. PrtNivoTXT_ID then reports
                // which text row was used.
                sapka = string.Format(@"select t.* from (select n.*, case when ntApp._id is null then nt.Opis else ntApp.Opis end as Opis, 
	                                        case when ntApp._id is null then nt.KrOpis else ntApp.KrOpis end as KrOpis, 
	                                        case when ntApp._id is null then nt.OrgOpis else ntApp.OrgOpis end as OrgOpis, 
	                                        case when meApp._id is null then me.KrOpis else meApp.KrOpis end as MerEnotaKrOpis, 
	                                        case when meApp._id is null then me.Opis else meApp.Opis end as MerEnotaOpis, 
	                                        case when ntApp._id is null then nt.Opom else ntApp.Opom end as Opom, 
	                                        case when ntApp._id is null then nt.OrgOpom else ntApp.OrgOpom end as OrgOpom, 
	                                        case when ntApp._id is null then nt.DopoOpis else ntApp.DopoOpis end as DopoOpis, 
	                                        case when ntApp._id is null then nt._id else ntApp._id end as PrtNivoTXT_ID
	                         from prt_nivo n
							        inner join PRT_DOK d on n._id_idDok_Parent = d._id
							        -- Jezik dokumenta
                                    left join PRT_Nivo_TXT nt on nt._id_IDNivo_parent=n._id and nt.IDS_Jez_SourceID=d.IDS_Jez_SourceID
                                    left join PRT_S_MerEnot_TXT me on n.IDS_MerEnot_SourceID = me.IDS_MerEnot_SourceID and me.IDS_Jez_SourceID=d.IDS_Jez_SourceID
							        -- Jezik aplikacije
							        left join PRT_Nivo_TXT ntApp on ntApp._id_IDNivo_parent=n._id and ntApp.IDS_Jez_SourceID=@Jezik
                                    left join PRT_S_MerEnot_TXT meApp on n.IDS_MerEnot_SourceID = meApp.IDS_MerEnot_SourceID and meApp.IDS_Jez_SourceID=@Jezik
							        -- Konec Jezik aplikacije
                                    {0}
                                    and n._id_IDDok_parent = {1}
                                    and n.IDS_NivoTip={2}) t", fil, IdDok, VrniEnZapis == true ? TipNivoja : "2");
            }



            List<Prt_Nivo> seznam = new List<Prt_Nivo>();
            // This connection comes from SQLConnectionSystem and runs the named-parameter query;
            // it is opened here explicitly and closed after reading.
            System.Data.SQLite.SQLiteConnection conn = SQLConnectionSystem();
            conn.Open();
            System.Data.SQLite.SQLiteCommand command = new System.Data.SQLite.SQLiteCommand(sapka, conn);
            command.CommandText = sapka;
            // @SifPrefix is bound only when the prefix filter was built, and @Jezik only in the
            // variant whose SQL references it, so no unused parameters are added.
            if (sifPrefix != null)
            {
                command.Parameters.AddWithValue("@SifPrefix", sifPrefix);
            }
            if (Jez != "1")
            {
                command.Parameters.AddWithValue("@Jezik", Jezik ?? "");
            }
            System.Data.SQLite.SQLiteDataReader reader = command.ExecuteReader();     
            var id = 0;

            while (reader.Read())
            {
                id++;
             try
                {
                    // Each reader row is turned into a Prt_Nivo by VrniPrt_NivoSQliteReader,
                    // keeping the order in which the query returns rows.
                    seznam.Add(VrniPrt_NivoSQliteReader(reader));
                }
                catch (Exception)
                {
                    throw;
                }
             
            }

            // The connection is closed only after all rows have been read. If reading or mapping
            // throws, the exception propagates before this line runs.
            conn.Close();

            return seznam;
        }
    }
}
