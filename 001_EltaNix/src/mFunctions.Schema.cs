using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SQLite;

namespace EltaNix
{
    public partial class mFunctions
    {
        /// <summary>
        /// Ustvari manjkajoče tabele in stolpce vseh tabel, ki jih program bere in piše (CreateTable
        /// doda manjkajoče stolpce obstoječim tabelam), ter indekse, ki jih program poimenuje. Ključi
        /// so AUTOINCREMENT, zato sqlite_sequence vodi zadnji _id dokumenta.
        /// </summary>
        public static void UpdateDBSchema()
        {
            // Privzeta lokacija baze je Data pod trenutno mapo; nova baza se tu ustvari ob prvem zagonu.
            Directory.CreateDirectory($"{Environment.CurrentDirectory}\\Data");
            SQLiteConnection conn = SQLConnection();
            try
            {
                Type[] tabele = {
                    typeof(Prt_Pro), typeof(PRT_Pro_TXT), typeof(PRT_ProAtr),
                    typeof(Prt_Dok), typeof(PRT_Dok_TXT), typeof(PRT_DokAtr), typeof(PRT_DokDdv), typeof(PRT_DokSkl), typeof(PRT_DokSklNivo),
                    typeof(Prt_Nivo), typeof(PRT_Nivo_TXT), typeof(PRT_NivoPov), typeof(PRT_NivoWSPVred), typeof(PRT_NivoKol),
                    typeof(PRT_SitPodr), typeof(PRT_SitPodrDdv),
                    typeof(PRT_S_MerEnot_TXT), typeof(PRT_S_Val_TXT), typeof(PRT_S_Jez_TXT), typeof(PRT_S_DdvTip_TXT), typeof(PRT_S_NivoPostTip_TXT),
                    typeof(PRT_S_NivoVrs_TXT), typeof(PRT_S_NivoTip_TXT), typeof(PRT_S_NivoPovTip_TXT), typeof(PRT_S_NivoBrat), typeof(PRT_S_NivoSin),
                    typeof(PRT_S_PonSklTemplate), typeof(PRT_S_Faza), typeof(PRT_S_FazaPov), typeof(PRT_S_Tip), typeof(PRT_S_VrsCena),
                    typeof(PRT_S_XML_SezAkcPrm), typeof(UvozSifrantov),
                    typeof(PRTWPF_News), typeof(PRTWPF_Disclaimer), typeof(Notifikacje), typeof(PRTWPF_Web), typeof(PRTWPF_Web_Login),
                    typeof(PRTWPF_Web_Licence), typeof(PRTWPF_Web_LicenceTXT), typeof(PRTWPF_Def_Values) };
                foreach (Type tabela in tabele)
                {
                    conn.CreateTable(tabela);
                }
                // Indeksa, ki ju obnovi tudi MainWindowViewModel.RebuildIndeksov.
                conn.Execute("CREATE INDEX IF NOT EXISTS PRT_NivoTXT_Xpert_1 ON PRT_Nivo_TXT (_id_IDNivo_parent ASC, IDS_Jez_SourceID ASC)");
                conn.Execute("CREATE INDEX IF NOT EXISTS PRT_Nivo_Xpert_1 ON PRT_Nivo (_id_IDDok_parent ASC, IDS_NivoTip ASC, IDNivoPrej ASC)");
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "UpdateDBSchema_Error");
                throw;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Prebere dokumente projekta (_idPro) ali en dokument (_idDok); null pomeni brez omejitve.
        /// Opis in KrOpis (tudi OpisSituacija/KrOpisSituacija) se vzameta iz PRT_Dok_TXT v jeziku
        /// Jezik, z JezikDokumenta "1" pa v jeziku dokumenta; brez tega besedila iz katerega koli
        /// jezika. Zastavice urejanja dajo atributi dokumenta (PRT_DokAtr) z imenom zastavice:
        /// brez atributa ali z vrednostjo TRUE je polje urejljivo.
        /// </summary>
        public static List<Prt_Dok> ReadPrtDokPerProject(int? _idPro, string Jezik, int? _idDok, string KlicIz)
        {
            string jezDok = ((App)System.Windows.Application.Current).wpf.JezikDokumenta;
            SQLiteConnection cn = SQLConnection();
            try
            {
                TableQuery<Prt_Dok> q = cn.Table<Prt_Dok>();
                if (_idPro != null) q = q.Where(d => d._id_IDPro_parent == _idPro);
                if (_idDok != null) q = q.Where(d => d._id == _idDok);
                List<Prt_Dok> seznam = q.ToList();
                foreach (Prt_Dok d in seznam)
                {
                    List<PRT_Dok_TXT> txt = cn.Table<PRT_Dok_TXT>().Where(t => t._id_IDDok_parent == d._id).ToList();
                    PRT_Dok_TXT t1 = txt.FirstOrDefault(t => t.IDS_Jez_SourceID == (jezDok == "1" ? d.IDS_Jez_SourceID : Jezik))
                                  ?? txt.FirstOrDefault(t => t.IDS_Jez_SourceID == d.IDS_Jez_SourceID) ?? txt.FirstOrDefault();
                    d.Opis = d.OpisSituacija = t1?.Opis;
                    d.KrOpis = d.KrOpisSituacija = t1?.KrOpis;

                    List<PRT_DokAtr> atr = cn.Table<PRT_DokAtr>().Where(a => a._id_IDDok_parent == d._id).ToList();
                    Func<string, bool> dovoli = sif => atr.Where(a => a.SifAtr == sif && !string.IsNullOrEmpty(a.Tvred)).All(a => a.Tvred.ToUpper() == "TRUE");
                    d.DokPopProcLasEdit = dovoli("DokPopProcLasEdit");
                    d.DokDDVProcEdit = dovoli("DokDDVProcEdit");
                    d.DokOpmbEditEdit = dovoli("DokOpmbEditEdit");
                    d.Dok_Val_Edit = dovoli("Dok_Val_Edit");
                    d.Dok_Jez_Edit = dovoli("Dok_Jez_Edit");
                    d.Dok_AdmPod_Edit = dovoli("Dok_AdmPod_Edit");
                }
                return seznam;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, $"ReadPrtDokPerProject_Error_{KlicIz}");
                throw;
            }
            finally
            {
                cn.Close();
            }
        }

        /// <summary>
        /// Prebere projekt _idPro (z null vse projekte). Opis in KrOpis se nadomestita z besedilom
        /// iz PRT_Pro_TXT v jeziku Jezik (z JezikDokumenta "1" v jeziku projekta), če obstaja.
        /// Pro_AdmPod_Edit da atribut projekta istega imena (mFunctions.AliSeProjektLahkoUreja).
        /// </summary>
        public static List<Prt_Pro> ReadAllPrt_Pro(string Jezik, int? _idPro)
        {
            string jezDok = ((App)System.Windows.Application.Current).wpf.JezikDokumenta;
            SQLiteConnection cn = SQLConnection();
            List<Prt_Pro> seznam;
            try
            {
                TableQuery<Prt_Pro> q = cn.Table<Prt_Pro>();
                if (_idPro != null) q = q.Where(p => p._id == _idPro);
                seznam = q.ToList();
                foreach (Prt_Pro p in seznam)
                {
                    string jez = jezDok == "1" ? p.IDS_Jez_SourceID : Jezik;
                    PRT_Pro_TXT t = cn.Table<PRT_Pro_TXT>().Where(x => x._IDPro_parent == p._id && x.IDS_Jez_SourceID == jez).FirstOrDefault();
                    if (t != null)
                    {
                        p.Opis = t.Opis ?? p.Opis;
                        p.KrOpis = t.KrOpis ?? p.KrOpis;
                    }
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "ReadAllPrt_Pro_Error");
                throw;
            }
            finally
            {
                cn.Close();
            }
            foreach (Prt_Pro p in seznam)
            {
                p.Pro_AdmPod_Edit = AliSeProjektLahkoUreja(p._id, "Pro_AdmPod_Edit");
            }
            return seznam;
        }
    }
}
