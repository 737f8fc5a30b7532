using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media.Imaging;
using DevExpress.Mvvm;
using DevExpress.Xpf.Grid;
using DevExpress.XtraExport.Helpers;
using Ionic.Zip;
using NLog;
using SQLite;
using EltaNix.Properties;

namespace EltaNix
{
    /// <summary>
    /// Dostop do lokalne baze (šifranti, projekti, dokumenti, nivoji, obvestila, izjava, novice,
    /// spletni viri) in pomožne metode pogledov. Klici spletnega API-ja so v DataAccess.WebApi.cs.
    /// </summary>
    public static partial class DataAccess
    {
        private static readonly Logger nlog = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Vrednosti IDS_NivoTip: 1 je nivo (skupina), 2 postavka.
        /// </summary>
        public enum NivoTip { Nivo = 1, Postavka = 2 }

        /// <summary>
        /// Vrednosti IDS_NivoVrs; ročno vnesene vrstice popisa dobijo 4.
        /// </summary>
        public enum TipiModulov { PostavkeZahtevek = 4 }

        /// <summary>
        /// Per-editor snapshot: editKolona is whether the row allows editing, EditValue is the
        /// value to display, and OldValue is the value restored when a change is refused.
        /// </summary>
        public class txtEditLastnosti
        {
            public bool editKolona { get; set; }

            public object EditValue { get; set; }

            public string OldValue { get; set; }
        }

        /// <summary>
        /// Isto za potrditvena polja (CheckEdit).
        /// </summary>
        public class chkEditLastnosti
        {
            public bool editKolona { get; set; }
            public bool? EditValue { get; set; }
            public bool? OldValue { get; set; }
        }

        private static string Jezik => (Application.Current as App).pCulture;

        /// <summary>
        /// Jezik besedil (PRT_*_TXT), ki se pišejo: z JezikDokumenta "1" jezik dokumenta, sicer
        /// jezik aplikacije (kot mFunctions.Update_Prt_Dok_row).
        /// </summary>
        private static string JezikBesedila(string jezikDokumenta) => (Application.Current as App).wpf.JezikDokumenta == "1" ? jezikDokumenta : Jezik;

        #region Slike in pomožne metode
        public static BitmapImage PretvoriStringVBitMapImage(string slika)
        {
            BitmapImage bi = new BitmapImage();
            using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(slika)))
            {
                bi.BeginInit();
                bi.CacheOption = BitmapCacheOption.OnLoad;
                bi.StreamSource = ms;
                bi.EndInit();
            }
            bi.Freeze();
            return bi;
        }

        /// <summary>
        /// Sliko pomanjša na največ sirina x visina in jo vrne kot base64 PNG, kot se hrani v bazi.
        /// </summary>
        public static string PretvoriBitMapImageVString(System.Drawing.Image slika, int sirina, int visina)
        {
            using (System.Drawing.Image nova = ResizeImage(slika, sirina, visina))
            using (MemoryStream ms = new MemoryStream())
            {
                nova.Save(ms, ImageFormat.Png);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        public static System.Drawing.Bitmap PretvoriBitmapImage2Bitmap(BitmapImage slika)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                PngBitmapEncoder enc = new PngBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(slika));
                enc.Save(ms);
                ms.Position = 0;
                using (System.Drawing.Image img = System.Drawing.Image.FromStream(ms))
                {
                    return new System.Drawing.Bitmap(img);
                }
            }
        }

        /// <summary>
        /// Pomanjša sliko, da se z ohranjenim razmerjem prilega v sirina x visina; manjše slike
        /// ostanejo v svoji velikosti.
        /// </summary>
        public static System.Drawing.Image ResizeImage(System.Drawing.Image slika, int sirina, int visina)
        {
            double f = Math.Min(1.0, Math.Min((double)sirina / slika.Width, (double)visina / slika.Height));
            System.Drawing.Bitmap nova = new System.Drawing.Bitmap(Math.Max(1, (int)Math.Round(slika.Width * f)), Math.Max(1, (int)Math.Round(slika.Height * f)));
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(nova))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(slika, 0, 0, nova.Width, nova.Height);
            }
            return nova;
        }

        /// <summary>
        /// Ali je opis HTML (vsebuje oznake), sicer je RTF ali navadno besedilo.
        /// </summary>
        public static bool IsTextHTML(string besedilo)
        {
            return !string.IsNullOrEmpty(besedilo) && Regex.IsMatch(besedilo, @"</?[a-zA-Z][a-zA-Z0-9]*(\s[^<>]*)?/?>");
        }

        /// <summary>
        /// Odpre oblikovalnik poročila iz stolpcev in vrstic mreže (isto kot PRT_ProView.ShowDesigner).
        /// </summary>
        public static void ShowDesigner(IGridViewFactory<ColumnWrapper, RowBaseWrapper> factory)
        {
            Views.PRT_ProView.ShowDesigner(factory);
        }

        /// <summary>
        /// Zapakira datoteko v koren zip arhiva z geslom, s katerim jo uvozi program (ExtractWithPassword).
        /// </summary>
        public static void SafelyCreateZipFromDirectory(string zipDatoteka, string datoteka)
        {
            using (ZipFile zip = new ZipFile())
            {
                zip.Password = "ZIP_PASSWORD_PLACEHOLDER";
                zip.AddFile(datoteka, "");
                zip.Save(zipDatoteka);
            }
        }
        #endregion

        #region Šifranti
        public static ObservableCollection<PRT_S_Jez_TXT> PreberiJezike()
        {
            return Preberi(c => c.Table<PRT_S_Jez_TXT>().OrderBy(j => j.Zap).ToList());
        }

        public static ObservableCollection<PRT_S_Val_TXT> PreberiValute()
        {
            string jez = Jezik;
            return Preberi(c => c.Table<PRT_S_Val_TXT>().Where(v => v.IDS_Jez_SourceID == jez).OrderBy(v => v.IDS_Val_SourceID).ToList());
        }

        public static ObservableCollection<PRT_S_MerEnot_TXT> PreberiMerEnote()
        {
            string jez = Jezik;
            return Preberi(c => c.Table<PRT_S_MerEnot_TXT>().Where(m => m.IDS_Jez_SourceID == jez).OrderBy(m => m.KrOpis).ToList());
        }

        public static ObservableCollection<PRT_S_VrsCena> PreberiPRT_S_VrsCena()
        {
            string jez = Jezik;
            return Preberi(c => c.Table<PRT_S_VrsCena>().Where(v => v.IDS_Jez_SourceID == jez).OrderBy(v => v.Zap).ToList());
        }

        public static ObservableCollection<PRT_S_Tip> PreberiPRT_S_Tip()
        {
            string jez = Jezik;
            return Preberi(c => c.Table<PRT_S_Tip>().Where(t => t.IDS_Jez_SourceID == jez).OrderBy(t => t.Zap).ToList());
        }

        public static ObservableCollection<PRT_S_FazaPov> PreberiPRT_S_FazaPov()
        {
            return Preberi(c => c.Table<PRT_S_FazaPov>().ToList());
        }

        /// <summary>
        /// Faze v jeziku aplikacije, katerih skupina (Grp) je med moduli v klicIz, npr. "Sit, EltaNix".
        /// </summary>
        public static ObservableCollection<PRT_S_Faza> PreberiPRT_S_Faza(string klicIz)
        {
            string jez = Jezik;
            string[] moduli = klicIz.Split(',').Select(m => m.Trim()).ToArray();
            return Preberi(c => c.Table<PRT_S_Faza>().Where(f => f.IDS_Jez_SourceID == jez).OrderBy(f => f.Zap).ToList()
                                 .Where(f => f.Grp != null && f.Grp.Split(',', ';').Any(g => moduli.Contains(g.Trim()))).ToList());
        }

        /// <summary>
        /// Trenutna faza in faze, v katere vodi prehod iz nje (PRT_S_FazaPov).
        /// </summary>
        public static ObservableCollection<PRT_S_Faza> PreberiPRT_S_Faza_Prehodi(int idsFaza, string klicIz)
        {
            List<int?> dovoljene = PreberiPRT_S_FazaPov().Where(p => p.IDS_Faza_Iz == idsFaza).Select(p => p.IDS_Faza_V).ToList();
            dovoljene.Add(idsFaza);
            return new ObservableCollection<PRT_S_Faza>(PreberiPRT_S_Faza(klicIz).Where(f => dovoljene.Contains(f.IDS_Faza)));
        }

        /// <summary>
        /// Tipi postavk v jeziku aplikacije, omejeni na IDS_NivoPostTip iz seznama dovoljeni (ločila , ali ;).
        /// </summary>
        public static ObservableCollection<PRT_S_NivoPostTip_TXT> PreberiPrtNivoPostTip(string dovoljeni)
        {
            string jez = Jezik;
            List<string> ids = (dovoljeni ?? "").Split(',', ';').Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
            ObservableCollection<PRT_S_NivoPostTip_TXT> seznam = Preberi(c => c.Table<PRT_S_NivoPostTip_TXT>().Where(t => t.IDS_Jez_SourceID == jez).OrderBy(t => t.Zap).ToList()
                                 .Where(t => ids.Count == 0 || ids.Contains(t.IDS_NivoPostTip.ToString())).ToList());
            foreach (PRT_S_NivoPostTip_TXT t in seznam)
            {
                t.DolgNaziv = $"{t.Sif} - {t.Opis}";
            }
            return seznam;
        }

        /// <summary>
        /// Izbira števila decimalk za količine (0 do 4).
        /// </summary>
        public static ObservableCollection<lStDecKol> Preberi_lStDecKol()
        {
            return new ObservableCollection<lStDecKol>(Enumerable.Range(0, 5).Select(i => new lStDecKol { StDecKol = i }));
        }

        public static ObservableCollection<PRT_SitPodr> PreberiPRT_SitPodr(int idDokPog)
        {
            return Preberi(c => c.Table<PRT_SitPodr>().Where(s => s.IDDok_Pog == idDokPog).OrderBy(s => s.ObdoInd).ThenBy(s => s.IDS_VrsDel).ToList());
        }

        private static ObservableCollection<T> Preberi<T>(Func<SQLiteConnection, List<T>> branje)
        {
            SQLiteConnection conn = mFunctions.SQLConnection();
            try
            {
                return new ObservableCollection<T>(branje(conn));
            }
            catch (Exception ex)
            {
                nlog.Error(ex, $"DataAccess_Preberi_{typeof(T).Name}_Error");
                throw;
            }
            finally
            {
                conn.Close();
            }
        }
        #endregion

        #region Projekti in dokumenti
        public static ObservableCollection<Prt_Pro> PreberiProjekte1()
        {
            return new ObservableCollection<Prt_Pro>(mFunctions.ReadAllPrt_Pro(Jezik, null));
        }

        /// <summary>
        /// Dokumenti projekta za pogled: "Situacija" vrne situacije (IDS_DokTip 60) pogodbe
        /// idDokParent, "SeznamPostavk" dokumente, omejene z idDok in delom opisa (idPro je lahko
        /// null), vse ostale vrste pa dokumente projekta, ki niso situacije.
        /// </summary>
        public static ObservableCollection<Prt_Dok> PreberiDokumenteZaProjekt(int? idPro, string tip, int? idDok = null, string opis = null, int? idDokParent = null)
        {
            IEnumerable<Prt_Dok> dok = mFunctions.ReadPrtDokPerProject(idPro, Jezik, idDok, tip);
            if (tip == "Situacija")
            {
                dok = dok.Where(d => d.IDS_DokTip == 60 && d.IDDok_parent == idDokParent);
            }
            else
            {
                dok = dok.Where(d => d.IDS_DokTip != 60 && (string.IsNullOrEmpty(opis) || (d.Opis ?? "").IndexOf(opis, StringComparison.OrdinalIgnoreCase) >= 0));
            }
            return new ObservableCollection<Prt_Dok>(dok.OrderBy(d => d._id));
        }

        /// <summary>
        /// Shrani projekt; z opisi tudi Opis in KrOpis v PRT_Pro_TXT (vrstica na jezik).
        /// </summary>
        public static void Prt_Pro_Update(Prt_Pro pro, bool opisi)
        {
            SQLiteConnection conn = mFunctions.SQLConnection();
            try
            {
                conn.Update(pro);
                if (opisi)
                {
                    string jez = JezikBesedila(pro.IDS_Jez_SourceID);
                    PRT_Pro_TXT t = conn.Table<PRT_Pro_TXT>().Where(x => x._IDPro_parent == pro._id && x.IDS_Jez_SourceID == jez).FirstOrDefault()
                                    ?? new PRT_Pro_TXT { _IDPro_parent = pro._id, IDPro = pro.IDPro, IDS_Jez_SourceID = jez };
                    t.Opis = pro.Opis;
                    t.KrOpis = pro.KrOpis;
                    conn.InsertOrReplace(t);
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Prt_Pro_Update_Error");
                throw;
            }
            finally
            {
                conn.Close();
            }
        }

        public static void Prt_Dok_Update(Prt_Dok dok, bool opisi)
        {
            mFunctions.Update_Prt_Dok_row(dok, opisi);
        }

        /// <summary>
        /// Vrstica dokumenta v drevesu nivojev: shrani DDV in popust dokumenta ter opombo ponudbe.
        /// </summary>
        public static void Prt_Dok_Update_TreeView(int _id, decimal? DDVProc, decimal? PopProc, string pon_opmb_pon)
        {
            SQLiteConnection conn = mFunctions.SQLConnection();
            try
            {
                Prt_Dok dok = conn.Get<Prt_Dok>(_id);
                dok.DdvProcLas = DDVProc;
                dok.PopProcLas = PopProc;
                dok.Pon_Opmb_Pon = pon_opmb_pon;
                conn.Update(dok);
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Prt_Dok_Update_TreeView_Error");
                throw;
            }
            finally
            {
                conn.Close();
            }
        }

        public static void BrisanjeProjekta(int _id, bool brisiProjekt, int? _idDok = null)
        {
            mFunctions.PrtProDelete(_id, brisiProjekt, _idDok);
        }

        public static void KopiranjeDokumenta(int _idDok)
        {
            mFunctions.PrtDokKopiraj(_idDok, false, null);
        }

        public static void PreracunProjekta(int _idDok)
        {
            PonudbeKalkulacija.PreracunProjekta(_idDok);
        }
        #endregion

        #region Nivoji
        /// <summary>
        /// Nivoji dokumenta. Brez podrobnosti (drevo): vsi nivoji tipa 1 z vrstico dokumenta, s
        /// prikazNivojev (seznam postavk) vse vrstice z vrednostmi čarovnika in brez vrstice
        /// dokumenta. S podrobnostmi za nivo idNivo: vrniEnZapis vrne samo ta zapis, prikazNivojev
        /// neposredne podnivoje in postavke, sicer vse postavke pod nivojem. Zastavice urejanja
        /// vrstic dajo atributi dokumenta (Nivo_*_Edit/_Lock) glede na šifro vrstice.
        /// </summary>
        public static ObservableCollection<Prt_Nivo> PreberiNivo(int? idDok, int? idNivo, bool podrobno, bool prikazNivojev, bool vrniEnZapis = false, string klicIz = "")
        {
            string jez = Jezik;
            List<Prt_Nivo> seznam;
            if (!podrobno)
                seznam = mFunctions.ReadPrtNivoPerDocument(idDok, jez, prikazNivojev ? (int?)null : (int)NivoTip.Nivo, "", klicIz != "SeznamPostavk", prikazNivojev, klicIz);
            else if (vrniEnZapis)
                seznam = mFunctions.ReadPrtNivoChildAll(idDok, idNivo, jez, true);
            else if (prikazNivojev)
                seznam = mFunctions.ReadPrtNivoChild(idDok, idNivo, jez);
            else
                seznam = mFunctions.ReadPrtNivoChildAll(idDok, idNivo, jez, false);

            SQLiteConnection conn = mFunctions.SQLConnection();
            try
            {
                Func<string, List<string>> atr = sif => mFunctions.PreberiAtributDokumenta(idDok, sif, conn);
                List<string> treeE = atr("Nivo_Tree_Edit"), treeL = atr("Nivo_Tree_Lock"), admE = atr("Nivo_TreeAdmPod_Edit"), admL = atr("Nivo_TreeAdmPod_Lock"),
                             opomE = atr("Nivo_Opom_Edit"), opomL = atr("Nivo_Opom_Lock"), popE = atr("Nivo_PopProcLas_Edit"), popL = atr("Nivo_PopProcLas_Lock"),
                             ddvE = atr("Nivo_DDVProcLas_Edit"), ddvL = atr("Nivo_DDVProcLas_Lock"), cenaE = atr("CenaPonBrezPopLas_Edit"), cenaL = atr("CenaPonBrezPopLas_Lock");
                foreach (Prt_Nivo n in seznam.Where(n => n.IDNivo > 0))
                {
                    string sif = n.Sif ?? "";
                    n.NivoTreeEdit = mFunctions.VrniStatusAtributaNivojaEditLock(treeE, treeL, sif);
                    n.NivoTreeAdmPodEdit = mFunctions.VrniStatusAtributaNivojaEditLock(admE, admL, sif);
                    n.OpomEdit = mFunctions.VrniStatusAtributaNivojaEditLock(opomE, opomL, sif);
                    n.PopProcLasEdit = mFunctions.VrniStatusAtributaNivojaEditLock(popE, popL, sif);
                    n.DDVProcLasEdit = mFunctions.VrniStatusAtributaNivojaEditLock(ddvE, ddvL, sif);
                    n.CenaPonBrezPopLasEdit = mFunctions.VrniStatusAtributaNivojaEditLock(cenaE, cenaL, sif);
                    n.WBSOpis = $"{sif.TrimEnd()} - {(n.Opis ?? "").TrimEnd()}";
                }
            }
            finally
            {
                conn.Close();
            }
            return new ObservableCollection<Prt_Nivo>(seznam.OrderBy(n => n.ZapDok).ThenBy(n => n.Zap));
        }

        /// <summary>
        /// Postavke, povezane z nivojem idNivo (PRT_NivoPov IDNivo_IZ -> IDNivo_NA). _id vrnjene
        /// vrstice je _id povezave, da jo pogled lahko izbriše.
        /// </summary>
        public static ObservableCollection<Prt_Nivo> PreberiPovezanePostavke(int idDok, int idNivo)
        {
            List<PRT_NivoPov> povezave = Preberi(c => c.Table<PRT_NivoPov>().Where(p => p._id_IDDok_parent == idDok && p.IDNivo_IZ == idNivo).ToList()).ToList();
            ObservableCollection<Prt_Nivo> seznam = new ObservableCollection<Prt_Nivo>();
            foreach (PRT_NivoPov p in povezave)
            {
                Prt_Nivo n = mFunctions.ReadPrtNivoChildAll(idDok, p.IDNivo_NA, Jezik, true).FirstOrDefault();
                if (n != null)
                {
                    n._id = p._id;
                    seznam.Add(n);
                }
            }
            return seznam;
        }

        /// <summary>
        /// Naslednji Zap pod nadrejenim nivojem (null je vrh dokumenta): največji Zap + 1, prvi je 1.
        /// </summary>
        public static int? NivoPreberiZadnjiZap(int? idNivoPrej, int idDok)
        {
            SQLiteConnection conn = mFunctions.SQLConnection();
            try
            {
                TableQuery<Prt_Nivo> q = conn.Table<Prt_Nivo>().Where(n => n._id_IDDok_parent == idDok);
                q = idNivoPrej == null ? q.Where(n => n.IDNivoPrej == null) : q.Where(n => n.IDNivoPrej == idNivoPrej);
                return (q.OrderByDescending(n => n.Zap).FirstOrDefault()?.Zap ?? 0) + 1;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Vpiše nov nivo ali postavko z besedili v jeziku (JezikBesedila) in vrne njegov _id, ki
        /// je tudi njegov IDNivo.
        /// </summary>
        public static int Prt_Nivo_Add(Prt_Nivo nivo)
        {
            SQLiteConnection conn = mFunctions.SQLConnection();
            try
            {
                Prt_Dok dok = conn.Get<Prt_Dok>(nivo._id_IDDok_parent);
                int id = 0;
                conn.RunInTransaction(() => id = Prt_Nivo_Add_DragDrop_SeznamPostavk(conn, nivo, dok));
                return id;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Prt_Nivo_Add_Error");
                throw;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Vpis nivoja na odprti povezavi (v transakciji klicatelja): IDNivo postane _id vrstice,
        /// besedila gredo v PRT_Nivo_TXT v jeziku besedil dokumenta dok.
        /// </summary>
        public static int Prt_Nivo_Add_DragDrop_SeznamPostavk(SQLiteConnection db, Prt_Nivo nivo, Prt_Dok dok)
        {
            db.Insert(nivo);
            nivo.IDNivo = nivo._id;
            db.Update(nivo);
            Prt_Nivo_Add_Besedilo(db, nivo, dok);
            return nivo._id;
        }

        /// <summary>
        /// Shrani vrstico (mFunctions.Update_Prt_Nivo_row) in vsa njena besedila, ki jih vrstica
        /// nosi, odkar je bila prebrana (mreža, stranski pano in urejevalnik jih urejajo na njej).
        /// Vrstica brez besedila ga dobi v jeziku besedil dokumenta.
        /// </summary>
        public static void Prt_Nivo_Update(Prt_Nivo nivo, bool opisi = false)
        {
            mFunctions.Update_Prt_Nivo_row(nivo);
            PRT_Nivo_TXT t = mFunctions.PreberiPrt_Nivo_TXT(nivo.Prt_Nivo_TXT_id);
            if (t == null)
            {
                Prt_Nivo_Add_Besedilo(nivo);
                return;
            }
            t.Opom = nivo.Opom;
            t.Opis = nivo.Opis;
            t.KrOpis = nivo.KrOpis;
            t.OrgOpis = nivo.OrgOpis;
            t.OrgOpom = nivo.OrgOpom;
            t.DopoOpis = nivo.DopoOpis;
            mFunctions.Update_Prt_NivoTXT_row(t);
        }

        private static void Prt_Nivo_Add_Besedilo(Prt_Nivo nivo)
        {
            SQLiteConnection conn = mFunctions.SQLConnection();
            try
            {
                Prt_Nivo_Add_Besedilo(conn, nivo, conn.Get<Prt_Dok>(nivo._id_IDDok_parent));
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Besedila vrstice vpiše v PRT_Nivo_TXT v jeziku besedil dokumenta dok (JezikBesedila)
        /// in v vrstico zapiše _id besedila.
        /// </summary>
        private static void Prt_Nivo_Add_Besedilo(SQLiteConnection db, Prt_Nivo nivo, Prt_Dok dok)
        {
            PRT_Nivo_TXT t = new PRT_Nivo_TXT
            {
                _id_IDNivo_parent = nivo._id,
                IDNivo = nivo.IDNivo ?? 0,
                IDS_Jez_SourceID = JezikBesedila(dok.IDS_Jez_SourceID),
                Opis = nivo.Opis,
                KrOpis = nivo.KrOpis,
                OrgOpis = nivo.OrgOpis,
                OrgOpom = nivo.OrgOpom,
                Opom = nivo.Opom,
                DopoOpis = nivo.DopoOpis
            };
            db.Insert(t);
            nivo.Prt_Nivo_TXT_id = t._id;
        }

        private static List<Prt_Nivo> NivoInPodnivoji(SQLiteConnection conn, int? idNivo, int idDok)
        {
            List<Prt_Nivo> vsi = conn.Table<Prt_Nivo>().Where(n => n._id_IDDok_parent == idDok).ToList();
            List<Prt_Nivo> rez = vsi.Where(n => n.IDNivo == idNivo).ToList();
            for (int i = 0; i < rez.Count; i++)
            {
                rez.AddRange(vsi.Where(n => n.IDNivoPrej == rez[i].IDNivo && !rez.Contains(n)).ToList());
            }
            return rez;
        }

        /// <summary>
        /// Ali je nivo ali katerikoli njegov podnivo v povezavi med postavkami (PRT_NivoPov).
        /// </summary>
        public static bool BrisanjeNivojaInPodnivojev_ObstajajoPovezanePostavke(int? idNivo, int idDok)
        {
            SQLiteConnection conn = mFunctions.SQLConnection();
            try
            {
                List<int?> ids = NivoInPodnivoji(conn, idNivo, idDok).Select(n => n.IDNivo).ToList();
                return conn.Table<PRT_NivoPov>().Where(p => p._id_IDDok_parent == idDok).ToList().Any(p => ids.Contains(p.IDNivo_IZ) || ids.Contains(p.IDNivo_NA));
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Izbriše nivo z vsemi podnivoji, njihova besedila, vrednosti čarovnika in izračune
        /// količin; vrne izbrisane vrstice.
        /// </summary>
        public static List<Prt_Nivo> BrisanjeNivojaInPodnivojev(int? idNivo, int idDok)
        {
            SQLiteConnection conn = mFunctions.SQLConnection();
            try
            {
                List<Prt_Nivo> brisani = NivoInPodnivoji(conn, idNivo, idDok);
                conn.RunInTransaction(() =>
                {
                    foreach (Prt_Nivo n in brisani)
                    {
                        conn.Table<PRT_Nivo_TXT>().Delete(t => t._id_IDNivo_parent == n._id);
                        conn.Table<PRT_NivoWSPVred>().Delete(w => w._IdNivo == n._id);
                        conn.Table<PRT_NivoKol>().Delete(k => k.IDNivo == n.IDNivo && k._id_dok_Parent == idDok);
                        conn.Delete(n);
                    }
                });
                return brisani;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "BrisanjeNivojaInPodnivojev_Error");
                throw;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Uvoz izbrane vrstice iz datoteke v dokument _idDok (v transakciji klicatelja). Vrstica
        /// dobi nov IDNivo (idNivo + 1), nadrejeni nivo je nov IDNivo že uvoženega nadrejenega
        /// (idNivoPrej je IDNivo iz datoteke), sicer pride na vrh dokumenta z naslednjim Zap.
        /// Skupaj z njo se vpišejo njena besedila, vrednosti čarovnika in izračuni količin, nato
        /// rekurzivno še označeni podnivoji. Preslikava IDNivo gre v obdelani in listIDNivo.
        /// </summary>
        public static bool PRT_DokImportNivo(Prt_Nivo n, List<int> obdelani, List<Views.PopisiViewModel.PrtNivo_Obdelani> listIDNivo, int _idDok, int _idPro,
            ref int zap, ObservableCollection<Prt_Nivo> vsi, SQLiteConnection db, int? idNivoPrej, ref int idNivo, int IDDok)
        {
            int staraID = (int)n.IDNivo;
            obdelani.Add(staraID);
            Prt_Nivo nov = (Prt_Nivo)n.Clone();
            nov._id_IDDok_parent = _idDok;
            nov.IDNivo = ++idNivo;
            nov.IDNivoPrej = listIDNivo.Where(o => o.IDNivo == idNivoPrej).Select(o => (int?)o.IDNivoNov).FirstOrDefault();
            nov.IDNivoPrejCase = nov.IDNivoPrej ?? IDDok * -1;
            if (nov.IDNivoPrej == null)
            {
                nov.Zap = zap++;
            }
            db.Insert(nov);
            listIDNivo.Add(new Views.PopisiViewModel.PrtNivo_Obdelani { IDNivo = staraID, _id = nov._id, IDNivoNov = nov.IDNivo.Value });
            foreach (PRT_Nivo_TXT t in n.PRT_Nivo_TXT)
            {
                t._id_IDNivo_parent = nov._id;
                t.IDNivo = nov.IDNivo.Value;
                db.Insert(t);
            }
            foreach (PRT_NivoWSPVred w in n.PRT_NivoWSPVred)
            {
                w._IdNivo = nov._id;
                w.lastChange = DateTime.Now.ToString();
                db.Insert(w);
            }
            foreach (PRT_NivoKol k in n.PRT_NivoKol)
            {
                k.IDNivo = nov.IDNivo;
                k._id_dok_Parent = _idDok;
                db.Insert(k);
            }
            foreach (Prt_Nivo c in vsi.Where(c => c.IDNivoPrej == staraID && c.IsChecked && !obdelani.Contains((int)c.IDNivo)).ToList())
            {
                PRT_DokImportNivo(c, obdelani, listIDNivo, _idDok, _idPro, ref zap, vsi, db, staraID, ref idNivo, IDDok);
            }
            return true;
        }
        #endregion

        #region Drag & drop in preštevilčenje
        /// <summary>
        /// Zapiše novo mesto premaknjenih nivojev (nadrejeni, skupina v drevesu, Zap).
        /// </summary>
        public static void TreeviewPopisiVpisiDragDrop(List<Prt_NivoDragDrop> nivoji)
        {
            SQLiteConnection conn = mFunctions.SQLConnection();
            try
            {
                conn.RunInTransaction(() =>
                {
                    foreach (Prt_NivoDragDrop d in nivoji)
                    {
                        Prt_Nivo n = conn.Get<Prt_Nivo>(d._id);
                        n.IDNivoPrej = d.IDNivoPrej;
                        n.IDNivoPrejCase = d.IDNivoPrejCase;
                        n.Zap = d.Zap;
                        conn.Update(n);
                    }
                });
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "TreeviewPopisiVpisiDragDrop_Error");
                throw;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Vrstice (_id) v podanem vrstnem redu dobijo Zap 1, 2, 3 ...
        /// </summary>
        public static bool PrestevilciNivojeDragDrop(List<int> ids)
        {
            return Prestevilci<Prt_Nivo>(ids, (n, i) => n.Zap = i);
        }

        /// <summary>
        /// Sklopi XLS variante v prikazanem vrstnem redu dobijo zaporedno Zap pod svojim nadrejenim
        /// (1, 2, ... pod vsakim); WBS in Globina, ki ju vpiše uporabnik, ostaneta.
        /// </summary>
        public static bool PrestevilciPRT_DokSklNivoDragDrop(List<int> ids)
        {
            Dictionary<int, int> stevci = new Dictionary<int, int>();
            return Prestevilci<PRT_DokSklNivo>(ids, (s, i) =>
            {
                int kljuc = s._idParent ?? 0;
                stevci[kljuc] = (stevci.ContainsKey(kljuc) ? stevci[kljuc] : 0) + 1;
                s.Zap = stevci[kljuc];
            });
        }

        private static bool Prestevilci<T>(List<int> ids, Action<T, int> nastavi) where T : new()
        {
            SQLiteConnection conn = mFunctions.SQLConnection();
            try
            {
                conn.RunInTransaction(() =>
                {
                    for (int i = 0; i < ids.Count; i++)
                    {
                        T vrstica = conn.Get<T>(ids[i]);
                        nastavi(vrstica, i + 1);
                        conn.Update(vrstica);
                    }
                });
                return true;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, $"Prestevilci_{typeof(T).Name}_Error");
                return false;
            }
            finally
            {
                conn.Close();
            }
        }
        #endregion

        #region XLS variante (PRT_DokSkl, PRT_DokSklNivo)
        /// <summary>
        /// Variante dokumenta; za "SITUACIJA" je id pogodba situacij (IDDok_pog), sicer dokument.
        /// </summary>
        public static ObservableCollection<PRT_DokSkl> XLS_PreberiPRT_DokSkl(int id, string tip)
        {
            return Preberi(c => (tip == "SITUACIJA" ? c.Table<PRT_DokSkl>().Where(s => s.IDDok_pog == id) : c.Table<PRT_DokSkl>().Where(s => s._idDok == id)).OrderBy(s => s.Varianta).ToList());
        }

        /// <summary>
        /// Nova varianta z osnovnim sklopom (tip 1, za situacijo 8) in glavno rekapitulacijo (tip 2,
        /// za situacijo 6; GlRekapitulacija 1), ki ju pogled ne pusti brisati.
        /// </summary>
        public static void XLS_VpisiPRT_DokSkl(int id, string tip)
        {
            SQLiteConnection conn = mFunctions.SQLConnection();
            try
            {
                int varianta = XLS_PreberiPRT_DokSkl(id, tip).Select(s => s.Varianta ?? 0).DefaultIfEmpty(0).Max() + 1;
                bool situacija = tip == "SITUACIJA";
                PRT_DokSkl skl = situacija ? new PRT_DokSkl { IDDok_pog = id, Varianta = varianta } : new PRT_DokSkl { _idDok = id, Varianta = varianta };
                conn.RunInTransaction(() =>
                {
                    conn.Insert(skl);
                    XLS_VpisiPRT_DokSklNivo(conn, skl._id, situacija ? 8 : 1, null);
                    XLS_VpisiPRT_DokSklNivo(conn, skl._id, situacija ? 6 : 2, 1);
                });
            }
            finally
            {
                conn.Close();
            }
        }

        public static bool XLS_PobrisiPRT_DokSkl(int _id)
        {
            SQLiteConnection conn = mFunctions.SQLConnection();
            try
            {
                conn.RunInTransaction(() =>
                {
                    conn.Table<PRT_DokSklNivo>().Delete(n => n._PRT_DokSkl == _id);
                    conn.Delete<PRT_DokSkl>(_id);
                });
                return true;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "XLS_PobrisiPRT_DokSkl_Error");
                return false;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Sklopi variante po Zap, z opisom tipa in imenom predloge iz PRT_S_PonSklTemplate.
        /// </summary>
        public static ObservableCollection<PRT_DokSklNivo> XLS_PreberiPRT_DokSklNivo(int _PRT_DokSkl)
        {
            string jez = Jezik;
            List<PRT_S_PonSklTemplate> predloge = Preberi(c => c.Table<PRT_S_PonSklTemplate>().Where(p => p.IDS_Jez_SourceID == jez).ToList()).ToList();
            ObservableCollection<PRT_DokSklNivo> seznam = Preberi(c => c.Table<PRT_DokSklNivo>().Where(n => n._PRT_DokSkl == _PRT_DokSkl).OrderBy(n => n.Zap).ToList());
            foreach (PRT_DokSklNivo n in seznam)
            {
                PRT_S_PonSklTemplate p = predloge.FirstOrDefault(x => x.idTip == n.idTip);
                n.TipOpis = p?.Opis;
                n.TemplateNaziv = p?.Template;
            }
            return seznam;
        }

        public static void XLS_VpisiPRT_DokSklNivo(int _PRT_DokSkl, int idTip)
        {
            SQLiteConnection conn = mFunctions.SQLConnection();
            try
            {
                XLS_VpisiPRT_DokSklNivo(conn, _PRT_DokSkl, idTip, null);
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Doda sklop tipa idTip na konec vrha variante, z opisom predloge tega tipa. Rekapitulacija
        /// brez GlRekapitulacija sprejme dele popisa, ki jih uporabnik povleče vanjo.
        /// </summary>
        private static void XLS_VpisiPRT_DokSklNivo(SQLiteConnection conn, int _PRT_DokSkl, int idTip, int? glRekapitulacija)
        {
            string jez = Jezik;
            PRT_S_PonSklTemplate p = conn.Table<PRT_S_PonSklTemplate>().Where(x => x.idTip == idTip && x.IDS_Jez_SourceID == jez).FirstOrDefault();
            int zap = conn.Table<PRT_DokSklNivo>().Where(n => n._PRT_DokSkl == _PRT_DokSkl && n._idParent == null).ToList().Select(n => n.Zap ?? 0).DefaultIfEmpty(0).Max() + 1;
            conn.Insert(new PRT_DokSklNivo { _PRT_DokSkl = _PRT_DokSkl, idTip = idTip, Opis = p?.Opis, Zap = zap, Globina = 1, WBS = $"{zap}", GlRekapitulacija = glRekapitulacija });
        }

        /// <summary>
        /// Izbriše sklop z vsemi podrejenimi sklopi.
        /// </summary>
        public static void XLS_PobrisiPRT_DokSklNivo(int _id)
        {
            SQLiteConnection conn = mFunctions.SQLConnection();
            try
            {
                PRT_DokSklNivo s = conn.Get<PRT_DokSklNivo>(_id);
                List<PRT_DokSklNivo> vsi = conn.Table<PRT_DokSklNivo>().Where(n => n._PRT_DokSkl == s._PRT_DokSkl).ToList();
                List<int> brisi = new List<int> { _id };
                for (int i = 0; i < brisi.Count; i++)
                {
                    brisi.AddRange(vsi.Where(n => n._idParent == brisi[i]).Select(n => n._id).ToList());
                }
                conn.RunInTransaction(() => brisi.ForEach(b => conn.Delete<PRT_DokSklNivo>(b)));
            }
            finally
            {
                conn.Close();
            }
        }

        public static void XLS_UpdatePRT_DokSklNivo(PRT_DokSklNivo sklop)
        {
            SQLiteConnection conn = mFunctions.SQLConnection();
            try
            {
                conn.Update(sklop);
            }
            finally
            {
                conn.Close();
            }
        }
        #endregion

        #region Čarovnik (PRT_NivoWSPVred)
        public static bool PRT_NivoWSPVred_Vnesen(int _idNivo)
        {
            return WizardVrniVrednostiZaNivo(_idNivo).Count > 0;
        }

        public static List<PRT_NivoWSPVred> WizardVrniVrednostiZaNivo(int _idNivo)
        {
            return Preberi(c => c.Table<PRT_NivoWSPVred>().Where(w => w._IdNivo == _idNivo).ToList()).ToList();
        }

        /// <summary>
        /// Nadomesti shranjene odgovore čarovnika za vrstico _idNivo.
        /// </summary>
        public static void ShraniWizard(int _idNivo, List<PRT_NivoWSPVred> vrednosti)
        {
            SQLiteConnection conn = mFunctions.SQLConnection();
            try
            {
                conn.RunInTransaction(() =>
                {
                    conn.Table<PRT_NivoWSPVred>().Delete(w => w._IdNivo == _idNivo);
                    foreach (PRT_NivoWSPVred w in vrednosti ?? new List<PRT_NivoWSPVred>())
                    {
                        w._IdNivo = _idNivo;
                        w.lastChange = DateTime.Now.ToString();
                        conn.Insert(w);
                    }
                });
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "ShraniWizard_Error");
                throw;
            }
            finally
            {
                conn.Close();
            }
        }
        #endregion

        #region Obvestila, izjava, novice
        /// <summary>
        /// Obvestila v jeziku; s potrjen samo tista s tem stanjem (0 = nepotrjena). Nepotrjena so
        /// označena za krepki izpis.
        /// </summary>
        public static ObservableCollection<Notifikacje> PreberiNotifikacije(string jezik, int? potrjen = null)
        {
            ObservableCollection<Notifikacje> seznam = Preberi(c => c.Table<Notifikacje>().Where(n => n.IDS_Jez_SourceID == jezik).OrderByDescending(n => n._id).ToList()
                                                                   .Where(n => potrjen == null || (n.Potrjen ?? 0) == potrjen).ToList());
            foreach (Notifikacje n in seznam)
            {
                n.VrsticaBold = (n.Potrjen ?? 0) == 1 ? 0 : 1;
            }
            return seznam;
        }

        public static void PotrdiNotifikacije(int _idXPERT)
        {
            SQLiteConnection conn = mFunctions.SQLConnection();
            try
            {
                foreach (Notifikacje n in conn.Table<Notifikacje>().Where(x => x._idXPERT == _idXPERT).ToList())
                {
                    n.Potrjen = 1;
                    n.DatumPotrditve = DateTime.Now.ToString();
                    conn.Update(n);
                }
            }
            finally
            {
                conn.Close();
            }
        }

        public static ObservableCollection<PRTWPF_Disclaimer> PreberiDisclaimer(string jezik, string tip)
        {
            return Preberi(c => c.Table<PRTWPF_Disclaimer>().Where(d => d.IDS_Jez_SourceID == jezik && d.Tip == tip && d.Veljaven == 1).ToList());
        }

        /// <summary>
        /// Ali je veljavna izjava tega tipa potrjena.
        /// </summary>
        public static bool DisclaimerPotrjen(string tip)
        {
            return Preberi(c => c.Table<PRTWPF_Disclaimer>().Where(d => d.Tip == tip && d.Veljaven == 1 && d.Potrjen == 1).ToList()).Count > 0;
        }

        /// <summary>
        /// Potrdi veljavno izjavo tega tipa v vseh jezikih.
        /// </summary>
        public static void PotrdiDisclaimer(string tip)
        {
            SQLiteConnection conn = mFunctions.SQLConnection();
            try
            {
                foreach (PRTWPF_Disclaimer d in conn.Table<PRTWPF_Disclaimer>().Where(x => x.Tip == tip && x.Veljaven == 1).ToList())
                {
                    d.Potrjen = 1;
                    d.DatumPotrditve = DateTime.Now.ToString();
                    conn.Update(d);
                }
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Novica za mesto na prvi strani (Tip, npr. "LEVOSP") v jeziku aplikacije; napaka se
        /// zapiše in prikaže, vrne se prazen niz.
        /// </summary>
        public static string PreberiNoviceNaPrviStrani(string pozicija, IMessageBoxService MessageBoxService)
        {
            try
            {
                string jez = Jezik;
                return Preberi(c => c.Table<PRTWPF_News>().Where(n => n.Tip == pozicija && n.IDS_Jez_SourceID == jez).ToList()).FirstOrDefault()?.Tekst ?? "";
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PreberiNoviceNaPrviStrani_Error");
                MessageBoxService?.ShowMessage(ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Preveri novo verzijo (AppUpdateXpert.ChackIfNewVersion). Če obstaja, doda obvestilo tipa
        /// "System" v vseh jezikih (MainWindow takrat pokaže gumb za posodobitev), sicer ga odstrani.
        /// </summary>
        public static bool PreveriNovoVerzijoAXIS(bool prikaziSporocilo)
        {
            bool nova = AppUpdateXpert.ChackIfNewVersion(prikaziSporocilo);
            SQLiteConnection conn = mFunctions.SQLConnection();
            try
            {
                List<Notifikacje> sistemska = conn.Table<Notifikacje>().Where(n => n.Tip == "System").ToList();
                if (!nova)
                {
                    sistemska.ForEach(n => conn.Delete(n));
                }
                else if (sistemska.Count == 0)
                {
                    var besedila = new[] { ("SLO", Resources.NotifikacijaUserKreirajSlo), ("ENG", Resources.NotifikacijaUserKreirajEng), ("HR", Resources.NotifikacijaUserKreirajHr),
                                           ("MAK", Resources.NotifikacijaUserKreirajMak), ("SRB", Resources.NotifikacijaUserKreirajSrb) };
                    foreach (var b in besedila)
                    {
                        conn.Insert(new Notifikacje { Tip = "System", IDS_Jez_SourceID = b.Item1, Tekst = b.Item2, DatumKreiranja = DateTime.Now.ToString(), Potrjen = 0 });
                    }
                }
            }
            finally
            {
                conn.Close();
            }
            return nova;
        }
        #endregion
    }
}
