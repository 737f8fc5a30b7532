/*
 * Imports one or more projects from an XML source, either a file path or a demo XML string, into
 * the local SQLite database and returns the id and label of the last project handled. A first pass
 * over the parsed projects builds one row per document and one row per situation, which the user
 * filters in a selection dialog. When a contract document id is given, documents with the
 * contract's OrgKlj first go through a synchronization step that compares levels, lets the user
 * confirm the changes and then recalculates the contract. A second pass writes the projects,
 * documents and checked situations, together with level links and price-increase rows. Situations
 * are committed one by one, and recalculation runs after each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using EltaNix.Data;
using DevExpress.Mvvm;
using EltaNix.DialogViews;
using EltaNix.Views;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using System.Security.Permissions;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI;
using System.Data;
using System.Data.SqlClient;
using RestSharp;
using System.Web.Script.Serialization;
using NLog;
using DevExpress.Utils.Text;
using DevExpress.Mvvm.POCO;
using System.Windows.Controls;
using Label = System.Windows.Controls.Label;
using DevExpress.Xpf.Printing.PreviewControl;
using DevExpress.Xpf.Printing;
using DevExpress.XtraReports.Parameters;
using hwndSourceHook = System.Windows.Interop.HwndSourceHook;
using HwndSourcePresenter = DevExpress.Mvvm.UI.Interactivity.HwndSourcePresenter;
using DevExpress.Xpf.Bars;
using Newtonsoft.Json;
using System.Web;
using Ionic.Zlib;
using Ionic.Zip;
using GemBox.Spreadsheet;
using Fonts = System.Windows.Media.Fonts;
using Column = System.Int32;
using Row = System.Int32;
using Address = System.String;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.PropertyGrid;
using DevExpress.XtraRichEdit;
using Formatting = Newtonsoft.Json.Formatting;
using RestClient = RestSharp.RestClient;
using DevExpress.Xpf.Docking;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Data.OleDb;
using EltaNix.DialogViews;
using DevExpress.Portable.Input;
using DevExpress.Pdf.Native;

namespace EltaNix
{
    public partial class mFunctions
    {
        /// <summary>
        /// Returns null when the user cancels a dialog or when any exception is caught. When a
        /// blocked situation is found, it returns the result object with its fields unset. When
        /// _idDok_pogodbe is given, the synchronization branch uses SplashScreenService and
        /// DialogSeznamAkcij without null checks, so callers must pass both.
        /// </summary>
        public static retProjektUvoz ImportDocument(string Path,
            bool isDemo,
            string demoXML,
            ISplashScreenService SplashScreenService = null,
            bool PreveriObstojeceSituacije = false,
            int? _idDok_pogodbe = null,
         IDialogService DialogSeznamAkcij = null, SituacijeViewModel situacijeViewModel = null)
        {
            // Starts as an empty result. Cancel and error paths replace it with null, and the
            // normal path fills it at the end.
            retProjektUvoz vrni = new retProjektUvoz();
            Prt_ProList prtProList;

            int? _IDPro = null;
            string ProOzn = string.Empty;
            // Collects the id of every document and situation written or reused. The method only
            // appends to it.
            List<int> IDDoks = new List<int>();//array IDDokov
            // One connection serves the whole import and is closed in the finally block, including
            // on the early returns inside try.
            var db = SQLConnection();


            try
            {
                nlog.Info("UvozProjekta_ZačetekBranjaXMLDat");


                // A real import reads the file at Path. A demo import deserializes the demoXML
                // string into the same Prt_ProList type.
                if (isDemo == false)
                {
                    prtProList = (Prt_ProList)ReadData<Prt_ProList>(Path);
                }
                else
                {
                    prtProList = (Prt_ProList)XMLToObject<Prt_ProList>(demoXML);
                }
                nlog.Info("UvozProjekta_KonecBranjaXMLDat");
                // The current UI culture string is compared with IDS_Jez_SourceID to pick each
                // document's and situation's description in the user's language.
                var Jezik = (App.Current as App).pCulture.ToString();

                bool jeUvozSituacije = false;
                //izpis vseh situacij in vprašanje o uvozu pos. situ in pogodbe

                ObservableCollection<PRT_Dok_Situacije_Uvoz> Situacije_ZaUvoz = new ObservableCollection<PRT_Dok_Situacije_Uvoz>();
                Prt_Dok PrtDok = null;

                int steviloSit = 0;
                int steviloPr = 0;

                // First pass, with no database writes: each document adds one dialog row, followed
                // by one row per situation.
                foreach (var pr in prtProList.Prt_Pro)
                {
                    var prtDok_sit = new List<Prt_Dok>();
                    foreach (var d in pr.Prt_Dok)
                    {
                        var s = new PRT_Dok_Situacije_Uvoz();
                        s.IDDok = d.IDDok.Value;
                        // Picks the first text in the current language. If there is none, the
                        // description is null.
                        s.Opis = d.PRT_Dok_TXT.Where(t => t.IDS_Jez_SourceID == Jezik).Select(r => r.Opis).FirstOrDefault();
                        Situacije_ZaUvoz.Add(s);
                        steviloPr = d.Prt_Dok_Sit.Count();

                        // The contract document and its child documents of type 60 are read only
                        // when this document has situations and checking was requested. They are
                        // read again for each such document.
                        if (d.Prt_Dok_Sit.Count() > 0)
                        {
                            if (PreveriObstojeceSituacije == true)
                            {
                                PrtDok = db.Table<Prt_Dok>().Where(d1 => d1._id == _idDok_pogodbe).FirstOrDefault();
                                prtDok_sit = db.Table<Prt_Dok>().Where(f => f.IDDok_parent == _idDok_pogodbe && f.IDS_DokTip == 60).ToList();
                            }
                        }

                        // Situations are listed in ascending Obdo order. The second pass uses the
                        // same order, so they are imported from earliest to latest.
                        foreach (var sit in d.Prt_Dok_Sit.OrderBy(o => o.Obdo))
                        {
                            var sitU = new PRT_Dok_Situacije_Uvoz();
                            sitU.IDDok = sit.IDDok.Value;
                            sitU.IDDok_parent = d.IDDok.Value;
                            sitU.Obdo = sit.Obdo.Value;
                            sitU.Opis = sit.PRT_Dok_TXT.Where(t => t.IDS_Jez_SourceID == Jezik).Select(r => r.Opis).FirstOrDefault();
                            sitU.OrgKlj = sit.OrgKlj;
                            // A situation is importable (1) unless an existing child of the
                            // contract already has the same OrgKlj (0). Without checking, or
                            // without a contract id, every situation is importable.
                            if (PreveriObstojeceSituacije == true && _idDok_pogodbe != null)
                            {
                                //preverim ce situacij z isto organizacijsko kljuko obstaja - ce obstaja je ne smem uvoziti
                                var Obst_sit = prtDok_sit.Where(f => f.OrgKlj.Equals(sit.OrgKlj)).FirstOrDefault();
                                sitU.CanBeImported = Obst_sit == null ? 1 : 0;
                                if (Obst_sit != null)
                                {
                                    // An existing match in phase 620 or 630 aborts the import
                                    // before any write, but only when the document has exactly one
                                    // situation. Example: a document with one situation whose
                                    // OrgKlj matches an existing situation in phase 630 shows the
                                    // message and returns. With two situations, the import
                                    // continues.
                                    if (Obst_sit.IDS_Faza == 620 || Obst_sit.IDS_Faza == 630)
                                        if (steviloPr == 1)
                                        {
                                            MessageBox.Show(EltaNix.Properties.Resources.SituacijaUvozPosamezneSituacije.ToString());
                                            return vrni;
                                        }
                                }
                            }
                            else
                                sitU.CanBeImported = 1;

                            Situacije_ZaUvoz.Add(sitU);

                            jeUvozSituacije = true;
                        }
                    }
                }

                ObservableCollection<PRT_Dok_Situacije_Uvoz> SituacijeZaUvoz = new ObservableCollection<PRT_Dok_Situacije_Uvoz>();

                bool jeSplash = false;

                if (jeUvozSituacije == true)
                {

                    var viewModel = ViewModelSource.Create(() => new PRT_DokImportViewModel());
                    viewModel.PRT_Dok_Situacije_Uvoz1 = Situacije_ZaUvoz;


                    UvozSituacij dialog = new UvozSituacij();
                    dialog.DataContext = viewModel;
                    dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    dialog.WindowState = WindowState.Normal;

                    // The splash screen is hidden so the modal dialog is visible. jeSplash records
                    // this so it can be restored only when this code hid it.
                    if ((SplashScreenService != null) && (SplashScreenService.IsSplashScreenActive))
                    {
                        SplashScreenService.HideSplashScreen();
                        jeSplash = true;
                    }

                    dialog.ShowDialog();

                    // Closing the dialog without OK ends the import with null before anything is
                    // written.
                    if (viewModel.PritisnilOK.Equals(false))
                    {
                        vrni = null;
                        return vrni;
                    }

                    SituacijeZaUvoz = viewModel.PRT_Dok_Situacije_Uvoz1;
                }

                if (jeSplash == true && SplashScreenService != null)
                {
                    SplashScreenService.ShowSplashScreen();
                    SplashScreenService.SetSplashScreenState(EltaNix.Properties.Resources.SplashScreenImporting);
                }
                // Synchronization runs only against an existing contract, for each imported
                // document whose OrgKlj equals the contract's OrgKlj.
                if (_idDok_pogodbe != null)
                {
                    // PrtDok is loaded here only if the first pass did not load it, which happens
                    // when checking was off or no document had situations.
                    if (PrtDok == null)
                        PrtDok = db.Table<Prt_Dok>().Where(d1 => d1._id == _idDok_pogodbe).FirstOrDefault();

                    foreach (var PrtPro in prtProList.Prt_Pro)
                    {
                        foreach (var Prt_Dok in PrtPro.Prt_Dok)
                        {
                            if (Prt_Dok.OrgKlj.Equals(PrtDok.OrgKlj))
                            {
                                PopisiViewModel.UvozDat_Objekti uvozObjekti = new PopisiViewModel.UvozDat_Objekti();
                                Tabele prtTabele = new Tabele();
                                List<Prt_Nivo> lNivoji = new List<Prt_Nivo>();
                                // Level data is extracted from the whole parsed list, not only
                                // from the matching document.
                                uvozObjekti = PRT_DokImport_VrniPRT_Nivo("", true, prtProList);
                                List<PRT_S_XML_SezAkcPrm> lSezAkcPrm = new List<PRT_S_XML_SezAkcPrm>();

                                // The "SYNH" parameter list is both shown in the action dialog and
                                // passed to SinhronizacijaPodatkov, so the user's edits in the
                                // dialog reach the comparison.
                                lSezAkcPrm = PreberiPRT_S_XML_SezAkcPrm("SYNH");


                                var viewModel = ViewModelSource.Create(() => new PRT_Pon_SinhronizacijaSezAkcViewModel());
                                ((ISupportParentViewModel)viewModel).ParentViewModel = situacijeViewModel;
                                viewModel.SezAkc = lSezAkcPrm;



                                var uiCommand1 = new UICommand
                                {

                                    Caption = "OK",
                                    IsCancel = false,
                                    IsDefault = true
                                };

                                var uiCommand2 = new UICommand
                                {
                                    Id = MessageBoxResult.Cancel,
                                    Caption = EltaNix.Properties.Resources.dialPrintPrt_Nivo_GumbCancel.ToString(),
                                    IsCancel = true,
                                    IsDefault = false
                                };

                                UICommand result = null;

                                PRT_Pon_SinhronizacijaSezAkc dialog = new PRT_Pon_SinhronizacijaSezAkc();

                                if (SplashScreenService.IsSplashScreenActive)
                                {
                                    SplashScreenService.HideSplashScreen();
                                }

                                List<UICommand> uiCommands = new List<UICommand>();
                                uiCommands.Add(uiCommand1);
                                uiCommands.Add(uiCommand2);

                                result = DialogSeznamAkcij.ShowDialog(uiCommands, EltaNix.Properties.Resources.SeznamPostavkIsci.ToString(), viewModel);

                                // Cancel, or closing the dialog without a command, returns null
                                // before the import transaction begins.
                                if (result != uiCommand1)
                                {
                                    return null;
                                }

                                if (!SplashScreenService.IsSplashScreenActive)
                                {
                                    SplashScreenService.ShowSplashScreen();
                                    SplashScreenService.SetSplashScreenState(EltaNix.Properties.Resources.SplashScreenImporting);
                                }


                                prtTabele.SprazniTabele();

                                // Returns the compared levels, each with syn_ flags that mark
                                // inserts, deletions and field updates.
                                lNivoji = Data.Sinhronizacija.SinhronizacijaPodatkov(uvozObjekti.PrtNivoI.ToList(), lSezAkcPrm, ref prtTabele, _idDok_pogodbe.Value, SplashScreenService, uvozObjekti.lPrtNivoTxt, uvozObjekti.lPrtNivoWSP, uvozObjekti.lPrtNivoPov);

                                // True if any level carries any of the ten change flags. When
                                // nothing changed, the list dialog, the synchronization and the
                                // contract recalculation are all skipped.
                                var spr = lNivoji.Exists(r => r.syn_Deleted == true || r.syn_Insert == true || r.syn_updCenaFix == true || r.syn_updCenaPpd == true || r.syn_updEM == true || r.syn_updIDS_NivoTip == true || r.syn_updKol == true || r.syn_updOpis == true || r.syn_updStruktura == true || r.syn_updWSP == true);
                                if (spr == true)
                                {
                                    var viewModel1 = ViewModelSource.Create(() => new PRT_Pon_SinhronizacijaSeznamPostavkViewModel());
                                    viewModel1.SezNivojev = lNivoji;

                                    if (SplashScreenService.IsSplashScreenActive)
                                    {
                                        SplashScreenService.HideSplashScreen();
                                    }

                                    PRT_Pon_SinhronizacijaSeznamPostavk dialog1 = new PRT_Pon_SinhronizacijaSeznamPostavk();
                                    dialog1.DataContext = viewModel1;
                                    dialog1.ShowDialog();

                                    // Only OK applies the changes. Any other close ends the import
                                    // with null.
                                    if (viewModel1.PritisnilOK == true)
                                    {
                                        if (!SplashScreenService.IsSplashScreenActive)
                                        {
                                            SplashScreenService.ShowSplashScreen();
                                            SplashScreenService.SetSplashScreenState(EltaNix.Properties.Resources.SplashScreenImporting);
                                        }
                                        // Writes the collected table changes into the contract,
                                        // then recalculates it. The splash text shows each phase.
                                        Data.Sinhronizacija.SinhronizirajPodatke(prtTabele, _idDok_pogodbe.Value, PrtDok.IDDok, SplashScreenService);


                                        SplashScreenService.SetSplashScreenState(EltaNix.Properties.Resources.SplashScreenCalculating);
                                        DataAccess.PreracunProjekta(_idDok_pogodbe.Value);

                                        SplashScreenService.SetSplashScreenState(EltaNix.Properties.Resources.SplashScreenImporting);
                                    }
                                    else
                                    {
                                        return null;
                                    }
                                }

                            }


                        }

                    }
                }

                // Project, document and level writes run in this transaction. The catch block
                // rolls back whatever is still uncommitted.
                db.BeginTransaction();


                foreach (var Prt_Pro in prtProList.Prt_Pro)
                {
                    nlog.Info("UvozProjekta_PreverimCeUvozenProjektZeObstaja");
                    // An existing project is matched by Kljuc. When one is found, it is reused,
                    // and its texts and attributes are not inserted again.
                    var row = db.Table<Prt_Pro>().Where(i => i.Kljuc == Prt_Pro.Kljuc).FirstOrDefault();
                    if (row == null)
                    {
                        nlog.Info("UvozProjekta_VpisNovegaProjekta");
                        // The import date is stored as a short date string in the current culture.
                        Prt_Pro._DatUvoza = System.DateTime.Now.ToShortDateString().ToString();
                        if (isDemo == true)
                            Prt_Pro.Pro_demo = 1;
                        if (Prt_Pro.IDS_Jez_SourceID == null || string.IsNullOrEmpty(Prt_Pro.IDS_Jez_SourceID))
                        {
                            Prt_Pro.IDS_Jez_SourceID = VrniDefaultNastavitevJezik_isDefault("Jezik");
                        }
                        if (Prt_Pro.IDS_Val_SourceID == null || string.IsNullOrEmpty(Prt_Pro.IDS_Val_SourceID))
                        {
                            Prt_Pro.IDS_Val_SourceID = VrniDefaultNastavitev("Jezik", Prt_Pro.IDS_Jez_SourceID, "Valuta");
                        }

                        db.Insert(Prt_Pro);


                        // The code reads the new project's key from _id right after Insert and
                        // uses it to link the child rows.
                        _IDPro = Prt_Pro._id;
                        ProOzn = Prt_Pro.Ozn;

                        // Text and attribute rows from the XML are linked to the new project id
                        // before insert.
                        foreach (var item in Prt_Pro.PRT_Pro_TXT)
                        {
                            item._IDPro_parent = _IDPro;
                            db.Insert(item);
                        }

                        foreach (var item in Prt_Pro.PRT_ProAtr)
                        {
                            item._id_IDPro_parent = _IDPro;
                            db.Insert(item);
                        }
                    }
                    else
                    {
                        nlog.Info($"UvozProjekta_ProjektZeObstaja_idPro:{row._id}");
                        _IDPro = row._id;
                        // For an existing project, the label still comes from the XML, not from
                        // the stored row.
                        ProOzn = Prt_Pro.Ozn;
                    }

                    var lNivojiPoj = new List<PRT_NivoPov>();
                    List<Prt_Nivo> lNivoji = new List<Prt_Nivo>();
                    List<PRT_Nivo_TXT> lNivojiTxt = new List<PRT_Nivo_TXT>();


                    // Second pass, which writes documents and their selected situations.
                    foreach (var PRT_Dok in Prt_Pro.Prt_Dok)
                    {
                        SplashScreenService?.SetSplashScreenState(EltaNix.Properties.Resources.SplashScreenImporting);
                        int IDDok;

                        // Without a contract, every document is written as new. With a contract,
                        // only the document matching the contract's OrgKlj is used, mapped onto
                        // the contract's own id, and all others are skipped.
                        if (_idDok_pogodbe == null)
                        {
                            IDDok = PRT_Dok_Prt_Nivo_Vpis(_IDPro, PRT_Dok, isDemo, db, null);
                        }
                        else if (PRT_Dok.OrgKlj.Equals(PrtDok.OrgKlj))
                        {
                            IDDok = PrtDok._id;
                        }
                        else
                            continue;

                        IDDoks.Add(IDDok);

                        if (jeUvozSituacije == true)
                        {
                            // The document's levels and their texts are loaded once. The
                            // situations need them to resolve IDNivoPog and to write level texts.
                            lNivoji = db.Table<Prt_Nivo>().Where(t => t._id_IDDok_parent == IDDok).ToList();

                            string queryTxt = @"select t.*
                                                       from prt_nivo_txt t
                                                       inner join prt_nivo n on t._id_IDNivo_parent = n._id
                                                       where n._id_iddok_parent = ?";
                            lNivojiTxt = db.Query<PRT_Nivo_TXT>(queryTxt, IDDok).ToList();
                        }

                        foreach (var Sit in PRT_Dok.Prt_Dok_Sit.OrderBy(t => t.Obdo))
                        {
                            // Only situations checked in the dialog are imported, matched by
                            // OrgKlj. If several rows share that OrgKlj, the first checked one
                            // wins.
                            var sitU = SituacijeZaUvoz.Where(e => e.OrgKlj == Sit.OrgKlj && e.IsChecked == true).FirstOrDefault();
                            if (sitU != null)
                            {
                                // Pending writes are committed before the previous situation is
                                // read, and a new transaction is opened afterwards. Each situation
                                // therefore runs in its own transaction, and a later error cannot
                                // roll back situations already committed.
                                if (db.IsInTransaction)
                                    db.Commit();

                                var lPrtNivoPovSit = PreberiPredhodnoSituacijo(-500, IDDok);

                                if (!db.IsInTransaction)
                                    db.BeginTransaction();
                                SplashScreenService?.SetSplashScreenState(String.Format(EltaNix.Properties.Resources.SplashScreenImportingSituacije, Sit.Obdo));

                                // The result is taken before the situation is written and decides
                                // whether the price-increase rows and calculations run below.
                                bool zaSit = Situacije.PreracunInUrejanjePodrazitevSituacijePogodba(IDDok);

                                // The situation is written as a child of IDDok, using the level
                                // texts and the previous situation's level data.
                                int nIDDok = PRT_Dok_Prt_Nivo_Vpis(_IDPro, Sit, isDemo, db, IDDok, true, lNivojiTxt, lPrtNivoPovSit);
                                IDDoks.Add(nIDDok);
                                // Links already stored for the new situation. They stop a level
                                // from getting a second link.
                                lNivojiPoj = db.Table<PRT_NivoPov>().Where(r => r._id_parent == nIDDok).ToList();

                                // For each situation level, a type 5 link from IDNivo to IDNivoPog
                                // is inserted when no link from that level exists yet and the
                                // target is one of the contract's levels. Example: with no stored
                                // links, every level whose IDNivoPog matches a contract level gets
                                // one.
                                foreach (var n in Sit.Prt_Nivo)
                                {
                                    bool spr = false;
                                    if (lNivojiPoj.Count == 0)
                                    {
                                        spr = true;
                                    }
                                    else
                                    {
                                        var obst = lNivojiPoj.Where(w => w.IDNivo_IZ.Equals(n.IDNivo)).FirstOrDefault();
                                        spr = obst == null ? true : false;
                                    }
                                    if (spr)
                                    {
                                        var lpp = lNivoji.Where(h => h.IDNivo.Equals(n.IDNivoPog)).FirstOrDefault();
                                        if (lpp != null)
                                        {

                                            var pnp = new PRT_NivoPov();
                                            pnp._id_IDDok_parent = IDDok;
                                            pnp.IDNivoPov = null;
                                            pnp.IDNivo_IZ = n.IDNivo;
                                            pnp.IDNivo_NA = n.IDNivoPog;
                                            pnp.IDS_NivoPovTip = 5;
                                            pnp._id_parent = nIDDok;
                                            db.Insert(pnp);
                                        }
                                    }
                                }

                                // The situation's writes are committed first. The phase change,
                                // recalculations and price-increase rows below run outside the
                                // transaction.
                                if (db.IsInTransaction)
                                {
                                    db.Commit();
                                    // A situation arriving in phase 640 is stored as 620,
                                    // recalculated, and then closed with ZakljucevanjeSituacije to
                                    // phase 640.
                                    if (Sit.IDS_Faza == 640)
                                    {
                                        var d = db.Table<Prt_Dok>().Where(f => f._id == nIDDok).FirstOrDefault();
                                        d.IDS_Faza = 620;
                                        db.Update(d);

                                        if (zaSit == true)
                                        {
                                            DataAccess.PreracunProjekta(nIDDok);
                                            if (Sit.Prt_SitPodr.Count > 0)
                                            {
                                                foreach (var po in Sit.Prt_SitPodr)
                                                {
                                                    // An existing price-increase row is matched by
                                                    // contract id, ObdoInd and IDS_VrsDel. A match gets
                                                    // only IndexObr and lastChange updated. Otherwise a
                                                    // new row is inserted for IDDok.
                                                    var ll = db.Table<PRT_SitPodr>().Where(r => r.IDDok_Pog == (int)_idDok_pogodbe && r.ObdoInd == po.ObdoInd && r.IDS_VrsDel == po.IDS_VrsDel).FirstOrDefault();
                                                    if (ll == null)
                                                    {
                                                        PRT_SitPodr podr = new PRT_SitPodr();
                                                        podr.IDDok_Pog = IDDok;
                                                        podr.ObdoInd = po.ObdoInd;
                                                        podr.IDS_VrsDel = po.IDS_VrsDel;
                                                        podr.IDS_VrsDelOpis = po.IDS_VrsDelOpis;
                                                        podr.IndexObr = po.IndexObr;
                                                        podr.lastChange = DateTime.Now;
                                                        db.Insert(podr);
                                                    }
                                                    else
                                                    {
                                                        ll.IndexObr = po.IndexObr;
                                                        ll.lastChange = DateTime.Now;
                                                        db.Update(ll);
                                                    }
                                                }
                                            }

                                            bool spr = Situacije.SituacijaIzracunPodrazitve(nIDDok);

                                        }//if (zaSit == true)


                                        Situacije.ZakljucevanjeSituacije(d, 640, SplashScreenService);
                                    }
                                    else
                                    {
                                        // Other phases are recalculated before the price-increase
                                        // rows and again after SituacijaIzracunPodrazitve when
                                        // zaSit is true.
                                        DataAccess.PreracunProjekta(nIDDok);
                                        if (zaSit == true)
                                        {
                                            if (Sit.Prt_SitPodr.Count > 0)
                                            {
                                                foreach (var po in Sit.Prt_SitPodr)
                                                {
                                                    var ll = db.Table<PRT_SitPodr>().Where(r => r.IDDok_Pog == (int)_idDok_pogodbe && r.ObdoInd == po.ObdoInd && r.IDS_VrsDel == po.IDS_VrsDel).FirstOrDefault();
                                                    if (ll == null)
                                                    {
                                                        PRT_SitPodr podr = new PRT_SitPodr();
                                                        podr.IDDok_Pog = IDDok;
                                                        podr.ObdoInd = po.ObdoInd;
                                                        podr.IDS_VrsDel = po.IDS_VrsDel;
                                                        podr.IDS_VrsDelOpis = po.IDS_VrsDelOpis;
                                                        podr.IndexObr = po.IndexObr;
                                                        podr.lastChange = DateTime.Now;
                                                        db.Insert(podr);
                                                    }
                                                    else
                                                    {
                                                        ll.IndexObr = po.IndexObr;
                                                        ll.lastChange = DateTime.Now;
                                                        db.Update(ll);
                                                    }
                                                }
                                            }

                                            bool spr = Situacije.SituacijaIzracunPodrazitve(nIDDok);
                                            DataAccess.PreracunProjekta(nIDDok);
                                        }//if (zaSit == true)
                                    }
                                }
                            }
                        }
                    }
                }

                // Commits the last transaction if one is still open, such as the project and
                // document writes when no situation was selected.
                if (db.IsInTransaction)
                    db.Commit();


                // With no projects in the list, _IDPro stays null, .Value throws, and the catch
                // returns null.
                vrni._idPro = _IDPro.Value;

                // When several projects are imported, the result holds the last project's label.
                vrni.ProOzn = ProOzn;

            }
            catch (Exception ex)
            {
                // Only the uncommitted transaction is rolled back. Situations committed earlier,
                // and synchronization changes, stay in the database.
                vrni = null;
                db.Rollback();
                nlog.Error(ex, "UvozProjekta_ImportDocumentError");
            }
            finally
            {
                db.Close();
            }

            return vrni;

        }


    }
}
