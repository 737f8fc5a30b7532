/*
 * View model for one document screen: it binds a tree of levels (PrtNivo) and a detail grid
 * (PrtNivoDet) for the selected document (SelectedItemsDok), and drives recalculation, XLS, XML
 * and PDF import and export, printing, and the XLS template variants through DataAccess,
 * mFunctions and the report helpers. Many commands run only while SelectedItemsDok is set, show a
 * splash screen during work, log start and end markers through NLog, and turn any exception into a
 * message box. Imports that change data finish by calling PreracunajDokument. It recalculates in
 * the database and then copies the new value fields into the Prt_Nivo objects already bound to the
 * views, instead of replacing them. PreberiPrtNivo and PreberiPrtNivoDetail fill the backing
 * fields without raising change notifications. The refresh path also needs SelectedPrtNivo to hold
 * at least one row. One description window (s1) is shared by the selection handler,
 * DialogNivoOpisiShow and UnloadUserControl.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using DevExpress.Utils.Serializing;
using DevExpress.Xpf.Core.FilteringUI;
using DevExpress.Xpf.DocumentViewer;
using DevExpress.Xpf.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using NLog;
using EltaNix.Data;
using EltaNix.DialogViews;
using EltaNix.Reports;
using Ionic.Zip;
using static EltaNix.Views.PopisiViewModel;
using DevExpress.Data.Utils;

namespace EltaNix.Views
{
    [POCOViewModel]
    public class PonudbeViewModel : BaseViewModel
    {
        /// <summary>
        /// Class-wide NLog logger. Commands write start and end markers carrying the document's
        /// _id, so one run of a command can be followed through the log.
        /// </summary>
        private static readonly Logger nlog = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Backing field for SelectedItemsDok. Nearly every command reads _id, IDDok,
        /// _id_IDPro_parent or OrgKlj from it. Commands that do not test it first throw while it is
        /// null, and their catch blocks show that as a message.
        /// </summary>
        private Prt_Dok _SelectedItemsDok;
        private Prt_Pro _SelectedItems;
        /// <summary>
        /// Selected rows of the top tree, created empty in the constructor. Index 0 supplies the
        /// parent IDNivo for the detail refresh and the Sif and _id for printing, so those paths
        /// need at least one selected row.
        /// </summary>
        private ObservableCollection<Prt_Nivo> _SelectedPrtNivo;
        /// <summary>
        /// Selected rows of the detail grid. DialogNivoOpisiShow reads only the first entry to fill
        /// the description window.
        /// </summary>
        private ObservableCollection<Prt_Nivo> _SelectedPrtNivoDet;
        private ObservableCollection<Prt_Nivo> _SelectedPrtNivoDetTip1;
        /// <summary>
        /// Detail rows for the selected tree node. PreberiPrtNivoDetail loads them and
        /// OsveziPrtNivoPoPreracunu updates them in place after a recalculation.
        /// </summary>
        private ObservableCollection<Prt_Nivo> _PrtNivoDet;
        private ObservableCollection<PRT_DokSkl> _ocPRT_DokSkl;
        private ObservableCollection<PRT_DokSklNivo> _ocPRT_DokSklNivo;
        private ObservableCollection<PRT_S_PonSklTemplate> _ocPRT_S_XLSTipIzv;
        private int? _idDok;
        /// <summary>
        /// The single description window shared by grdNivo_SelectionChanged, DialogNivoOpisiShow
        /// and UnloadUserControl. It is null when no window exists and is set back to null whenever
        /// the code closes it.
        /// </summary>
        private PrtNivoOpisS1 s1;
        /// <summary>
        /// Report rows built by TiskajDokument. That method writes this field directly, so its
        /// assignment raises no PrintPrtNivo notification.
        /// </summary>
        private ObservableCollection<PonudbeReportClass.PrintPrtNivo> _PrintPrtNivo;
        /// <summary>
        /// Becomes true only after the user confirms a print dialog with OK. TiskajDokument resets
        /// it at the start of every call, so a cancelled or failed print leaves it false for
        /// whoever reads isPrintConfirmed.
        /// </summary>
        private bool _isPrintConfirmed;
        private bool _isNivoReadonly;
        private bool _isNivoDetReadonly;
        private bool _PrikazNivojev;
        private string _pEditBarva;
        private bool _PrikaziBarvoKoloneDet;
        private bool _PrikaziBarvoKoloneTree;
        private int _MaxStVrstic;
        /// <summary>
        /// Starts as an empty collection, so bindings never see null before the first
        /// PreberiPrtNivo.
        /// </summary>
        private ObservableCollection<Prt_Nivo> _PrtNivo = new ObservableCollection<Prt_Nivo>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the class's own PropertyChanged event for the given name. The properties below
        /// notify through RaisePropertyChanged or RaisePropertiesChanged instead.
        /// </summary>
        private void OnPropertyRaised(string propertyname)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }

        /// <summary>
        /// Builds the instance through ViewModelSource, so the POCO runtime produces a derived
        /// type. That type generates commands from the public virtual methods, and its virtual
        /// service properties, whose getters return null here, look up the registered services.
        /// </summary>
        public static PonudbeViewModel Create()
        {
            return ViewModelSource.Create(() => new PonudbeViewModel());
        }

        /// <summary>
        /// The attribute lets DispatcherService also be found on parent view models. The null
        /// getters of the service properties are replaced by the generated POCO type.
        /// </summary>
        [ServiceProperty(SearchMode = ServiceSearchMode.PreferParents)]
        protected virtual IDispatcherService DispatcherService { get { return null; } }
        public virtual IMessageBoxService MessageBoxService { get { return null; } }
        public virtual IOpenFileDialogService OpenFileDialogService { get { return null; } }
        public virtual ISaveFileDialogService SaveFileDialogService { get { return null; } }

        public virtual IDataErrorInfo DataErrorInfo { get { return null; } }

        /// <summary>
        /// The splash screen service is looked up again on every access rather than cached in a
        /// field.
        /// </summary>
        public virtual ISplashScreenService SplashScreenService
        {
            get { return this.GetService<ISplashScreenService>(); }
        }

        /// <summary>
        /// Each print dialog is a separate IDialogService registered under its own key.
        /// TiskajDokument chooses one of them by the report name it receives.
        /// </summary>
        protected IDialogService DialogServiceParametri
        {
            get { return this.GetService<IDialogService>("DialogParametri"); }
        }

        protected IDialogService DialogServiceParametriPrvaStran
        {
            get { return this.GetService<IDialogService>("DialogParametriPrvaStran"); }
        }

        protected IDialogService DialogServiceParametriRekapitulacija
        {
            get { return this.GetService<IDialogService>("DialogParametriRekapitulacija"); }
        }

        protected IDialogService DialogServiceParametriGradbenaKnjiga
        {
            get { return this.GetService<IDialogService>("DialogParametriGradbenaKnjiga"); }
        }

        /// <summary>
        /// Dialog listing the synchronisation actions. SinhronizacijaXML shows it before computing
        /// any changes.
        /// </summary>
        protected IDialogService DialogSeznamAkcij
        {
            get { return this.GetService<IDialogService>("DialogSeznamAkcij"); }
        }

        public virtual int Delay { get; set; }

        public virtual int? idDok
        {
            get { return _idDok; }
            set
            {
                _idDok = value;
                this.RaisePropertyChanged(x => x.idDok);
            }
        }

        public virtual Prt_Dok SelectedItemsDok
        {
            get { return _SelectedItemsDok; }
            set
            {
                _SelectedItemsDok = value;
                this.RaisePropertyChanged(x => x.SelectedItemsDok);
            }

        }
        public virtual ObservableCollection<PonudbeReportClass.PrintPrtNivo> PrintPrtNivo
        {
            get { return _PrintPrtNivo; }
            set
            {
                _PrintPrtNivo = value;
                this.RaisePropertyChanged(x => x.PrintPrtNivo);
            }

        }


        public virtual Prt_Pro SelectedItems
        {
            get { return _SelectedItems; }
            set
            {
                _SelectedItems = value;
                this.RaisePropertyChanged(x => x.SelectedItems);
            }
        }

        public virtual bool isPrintConfirmed
        {
            get { return _isPrintConfirmed; }
            set
            {
                _isPrintConfirmed = value;
                this.RaisePropertyChanged(x => x.isPrintConfirmed);
            }
        }

        /// <summary>
        /// The setter raises the notification even when the same instance is assigned again.
        /// OsveziPrtNivoPoPreracunu relies on this after changing rows in place.
        /// </summary>
        public virtual ObservableCollection<Prt_Nivo> PrtNivo
        {
            get { return _PrtNivo; }
            set
            {
                _PrtNivo = value;
                RaisePropertiesChanged("PrtNivo");
            }
        }

        public virtual ObservableCollection<Prt_Nivo> SelectedPrtNivo
        {
            get { return _SelectedPrtNivo; }
            set
            {
                _SelectedPrtNivo = value;
                this.RaisePropertyChanged(x => x.SelectedPrtNivo);
            }
        }

        /// <summary>
        /// Like PrtNivo, this setter notifies unconditionally, so reassigning the same collection
        /// tells the bindings to read it again.
        /// </summary>
        public virtual ObservableCollection<Prt_Nivo> PrtNivoDet
        {
            get { return _PrtNivoDet; }
            set
            {
                _PrtNivoDet = value;
                RaisePropertyChanged("PrtNivoDet");
            }
        }

        public virtual ObservableCollection<Prt_Nivo> SelectedPrtNivoDet
        {
            get { return _SelectedPrtNivoDet; }
            set
            {
                _SelectedPrtNivoDet = value;
                this.RaisePropertyChanged(x => x.SelectedPrtNivoDet);
            }
        }

        public virtual ObservableCollection<Prt_Nivo> SelectedPrtNivoDetTip1
        {
            get { return _SelectedPrtNivoDetTip1; }
            set
            {
                _SelectedPrtNivoDetTip1 = value;
                this.RaisePropertyChanged(x => x.SelectedPrtNivoDetTip1);
            }
        }

        /// <summary>
        /// Starts as true in the constructor. Nothing in this class changes it.
        /// </summary>
        public virtual bool isNivoReadonly
        {
            get { return _isNivoReadonly; }
            set
            {
                _isNivoReadonly = value;
                this.RaisePropertyChanged(x => x.isNivoReadonly);
            }
        }

        public virtual bool isNivoDetReadonly
        {
            get { return _isNivoDetReadonly; }
            set
            {
                _isNivoDetReadonly = value;
                this.RaisePropertyChanged(x => x.isNivoDetReadonly);
            }
        }

        /// <summary>
        /// Passed as the fourth argument to DataAccess.PreberiNivo whenever detail rows are read.
        /// It starts as true.
        /// </summary>
        public virtual bool PrikazNivojev
        {
            get { return _PrikazNivojev; }
            set
            {
                _PrikazNivojev = value;
                this.RaisePropertyChanged(x => x.PrikazNivojev);
            }
        }

        /// <summary>
        /// Colour name for edit highlighting. The constructor sets it to "Khaki".
        /// </summary>
        public virtual string pEditBarva
        {
            get { return _pEditBarva; }
            set
            {
                _pEditBarva = value;
                this.RaisePropertyChanged(x => x.pEditBarva);
            }
        }

        public virtual bool PrikaziBarvoKoloneDet
        {
            get { return _PrikaziBarvoKoloneDet; }
            set
            {
                _PrikaziBarvoKoloneDet = value;
                this.RaisePropertyChanged(x => x.PrikaziBarvoKoloneDet);
            }
        }

        public virtual bool PrikaziBarvoKoloneTree
        {
            get { return _PrikaziBarvoKoloneTree; }
            set
            {
                _PrikaziBarvoKoloneTree = value;
                this.RaisePropertyChanged(x => x.PrikaziBarvoKoloneTree);
            }
        }

        public virtual int MaxStVrstic
        {
            get { return _MaxStVrstic; }
            set
            {
                _MaxStVrstic = value;
                this.RaisePropertyChanged(x => x.MaxStVrstic);
            }
        }



        /// <summary>
        /// Sets the starting state: both grids read-only, printing unconfirmed, levels shown and
        /// column colouring off. Most flags are written to their backing fields, which raises no
        /// notifications. The three selection collections and pEditBarva go through their setters,
        /// so those collections are never null and Count checks on them are valid.
        /// </summary>
        public PonudbeViewModel()
        {
            nlog.Info("Odpiranje_PonudbeViewModel");

            _isNivoReadonly = true;
            _isNivoDetReadonly = true;
            _isPrintConfirmed = false;
            _PrikazNivojev = true;
            SelectedPrtNivo = new ObservableCollection<Prt_Nivo>();
            SelectedPrtNivoDet = new ObservableCollection<Prt_Nivo>();
            SelectedPrtNivoDetTip1 = new ObservableCollection<Prt_Nivo>();
            pEditBarva = "Khaki";
            _PrikaziBarvoKoloneDet = false;
            _PrikaziBarvoKoloneTree = false;
        }

        /// <summary>
        /// Goes back through the base class's NavigationService1. PojdiNazaj does the same thing.
        /// </summary>
        public virtual void PojdiNazaj1()
        {
            NavigationService1.GoBack();
        }

        public virtual void PojdiNazaj()
        {
            NavigationService1.GoBack();
        }

        /// <summary>
        /// Recalculates the selected document in the database and then refreshes the bound rows in
        /// place. The XLS import and the XML import both end by calling this method. The splash
        /// screen is hidden on both the success path and the error path.
        /// </summary>
        public virtual void PreracunajDokument()
        {
            if (this.SelectedItemsDok != null)
            {
                try
                {
                    nlog.Info($"PreracunDokumenta_Start_IDDOk:{SelectedItemsDok._id}");
                    SplashScreenService.ShowSplashScreen();
                    SplashScreenService.SetSplashScreenState(Properties.Resources.SplashScreenCalculating);

                    int _idDOK = SelectedItemsDok._id;
                    // DataAccess.PreracunProjekta does the recalculation itself. The values on
                    // screen change only in the refresh step that follows.
                    DataAccess.PreracunProjekta(SelectedItemsDok._id);

                    nlog.Info($"PreracunDokumenta_OsveževanjePodatkov_IDDOk:{SelectedItemsDok._id}");
                    // Refreshing in place keeps the existing row objects, so tree expansion and
                    // grid selection bound to them survive.
                    OsveziPrtNivoPoPreracunu();

                    SplashScreenService.HideSplashScreen();
                    nlog.Info($"PreracunDokumenta_Konec_IDDOk:{SelectedItemsDok._id}");

                }
                catch (Exception ex)
                {
                    // The splash screen is hidden before the message is shown so it cannot cover
                    // the message box.
                    SplashScreenService.HideSplashScreen();
                    nlog.Error(ex, "PonudbeViewModel_PreracunajDokument");
                    MessageBoxService.ShowMessage(ex.Message);
                }
            }
        }

        /// <summary>
        /// Reads fresh values from the database and copies them onto the existing objects, matched
        /// by _id. Rows that are missing from the new read keep their old values. Rows that exist
        /// only in the new read are not added. Errors, including an empty SelectedPrtNivo, are
        /// logged and shown as a message.
        /// </summary>
        private void OsveziPrtNivoPoPreracunu()
        {
            if (this.SelectedItemsDok != null)
            {
                try
                {
                    //Update PrtNivo
                    ObservableCollection<Prt_Nivo> PrtNivoTmp = DataAccess.PreberiNivo(SelectedItemsDok._id, null, false, false, false, "Ponudba");
                    foreach (Prt_Nivo p in this._PrtNivo)
                    {
                        // Each row runs a linear search over the fresh list, so the work grows
                        // with the square of the row count. For example, 1,000 rows can take up to
                        // 1,000,000 comparisons.
                        Prt_Nivo pm = PrtNivoTmp.Where(r => r._id == p._id).FirstOrDefault();
                        if (pm != null)
                        {
                            // Only these nine value and percentage fields are copied. Every other
                            // field of the row stays as it was first loaded.
                            p.VredBrezPop = pm.VredBrezPop;
                            p.VredBru = pm.VredBru;
                            p.VredPop = pm.VredPop;
                            p.VredDdv = pm.VredDdv;
                            p.PopProc = pm.PopProc;
                            p.PopProcLas = pm.PopProcLas;
                            p.DdvProc = pm.DdvProc;
                            p.DdvProcLas = pm.DdvProcLas;
                            p.Vred = pm.Vred;
                        }
                    }
                    // Reassigning the same instance raises the notification, so the tree view
                    // re-reads the changed values.
                    this.PrtNivo = this._PrtNivo;

                    //Update PrtNivoDet
                    ObservableCollection<Prt_Nivo> PrtNivoDetTmp = DataAccess.PreberiNivo(SelectedItemsDok._id,
                                                                                                     SelectedPrtNivo[0].IDNivo,
                                                                                                     true,
                                                                                                     PrikazNivojev,
                                                                                                     false,
                                                                                                     "");

                    foreach (Prt_Nivo pd in this._PrtNivoDet)
                    {
                        Prt_Nivo pdm = PrtNivoDetTmp.Where(r => r._id == pd._id).FirstOrDefault();
                        if (pdm != null)
                        {
                            pd.VredBrezPop = pdm.VredBrezPop;
                            pd.VredBru = pdm.VredBru;
                            pd.VredPop = pdm.VredPop;
                            pd.VredDdv = pdm.VredDdv;
                            pd.PopProc = pdm.PopProc;
                            pd.PopProcLas = pdm.PopProcLas;
                            pd.DdvProc = pdm.DdvProc;
                            pd.DdvProcLas = pdm.DdvProcLas;
                            pd.Vred = pdm.Vred;
                            // Detail rows also take the three offer price fields, which the tree
                            // rows above do not copy.
                            pd.CenaPonBrezPop = pdm.CenaPonBrezPop;
                            pd.CenaPonBrezPopLas = pdm.CenaPonBrezPopLas;
                            pd.CenaPon = pdm.CenaPon;
                            pd.VredBrezPop = pdm.VredBrezPop;
                        }
                    }
                    // Reassigns the same detail collection so its notification fires and the grid
                    // shows the new values.
                    this.PrtNivoDet = this._PrtNivoDet;
                }
                catch (Exception ex)
                {
                    nlog.Error(ex, $"PreberiPrtNivo_Error_IdDok:{SelectedItemsDok._id}");
                    MessageBoxService.ShowMessage(ex.Message);
                }
            }
        }

        /// <summary>
        /// Exports the document to a macro-enabled workbook chosen in a save dialog. The default
        /// name joins a resource prefix, _id and IDDok: _id 12 and IDDok 345 give
        /// "&lt;prefix&gt;_ID12_Key345". A document without a parent project throws at
        /// _id_IDPro_parent.Value, and the catch shows that.
        /// </summary>
        public virtual void IzvoziDokumentXLS()
        {
            if (this.SelectedItemsDok != null)
            {
                try
                {
                    SaveFileDialogService.Title = Properties.Resources.ExportXLSServiceTitle;
                    SaveFileDialogService.DefaultExt = "xlsm";
                    SaveFileDialogService.DefaultFileName = $"{Properties.Resources.FormPopisiXLSKreirajXLSDefaultImeDatoteke}_ID{SelectedItemsDok._id}_Key{SelectedItemsDok.IDDok}";

                    if (SaveFileDialogService.ShowDialog())
                    {
                        nlog.Info($"IzvozXLS_Start_IDDOk:{SelectedItemsDok._id}");

                        SplashScreenService.ShowSplashScreen();
                        SplashScreenService.SetSplashScreenState(Properties.Resources.SplashScreenExporting);

                        // The exporter receives the message box and splash services so it can
                        // report on its own. It gets the same type string this class passes to its
                        // other import and export helpers.
                        ExportPon2XLS.IzvozDokumentaXLS(SelectedItemsDok._id_IDPro_parent.Value,
                                                                       SelectedItemsDok._id,
                                                                       SaveFileDialogService.GetFullFileName(),
                                                                       MessageBoxService,
                                                                       SplashScreenService,
                                                                       "Ponudba");

                        SplashScreenService.HideSplashScreen();

                        nlog.Info($"IzvozXLS_Konec_IDDOk:{SelectedItemsDok._id}");

                    }

                }
                catch (Exception ex)
                {
                    nlog.Error(ex, "IzvozXLS_Error");
                    SplashScreenService.HideSplashScreen();
                    MessageBoxService.ShowMessage(ex.Message);
                }
            }
        }

        /// <summary>
        /// Imports an XLS file into the current document after the user picks it. The document is
        /// recalculated only when the importer reports that it actually imported something.
        /// </summary>
        public virtual void UvoziDokumentXLS()
        {
            if (this.SelectedItemsDok != null)
            {
                try
                {
                    OpenFileDialogService.Title = Properties.Resources.ImportXLSServiceTitle;

                    if (OpenFileDialogService.ShowDialog())
                    {
                        nlog.Info($"UvozXLS_Start_IDDOk:{SelectedItemsDok._id}");
                        SplashScreenService.ShowSplashScreen();
                        SplashScreenService.SetSplashScreenState(Properties.Resources.SplashScreenImporting);

                        bool UvozenaDat = ImportPonFromXLS.UvozDokumentaXLS(SelectedItemsDok._id,
                                                                                           OpenFileDialogService.GetFullFileName(),
                                                                                           MessageBoxService,
                                                                                           SplashScreenService,
                                                                                           "Ponudba");
                        SplashScreenService.HideSplashScreen();
                        nlog.Info($"UvozXLS_Konec_IDDOk:{SelectedItemsDok._id}");

                        // When the import returns false, nothing is recalculated and the screen
                        // keeps its earlier values.
                        if (UvozenaDat)
                        {
                            PreracunajDokument();
                        }
                    }

                }
                catch (Exception ex)
                {
                    nlog.Error(ex, "UvozXLS_Error");
                    SplashScreenService.HideSplashScreen();
                    MessageBoxService.ShowMessage(ex.Message);
                }
            }
        }

        /// <summary>
        /// Unlike UvoziDokumentXLS, this leaves the file dialog and the splash screen to ImportXLS,
        /// which also receives this view model. It does not test SelectedItemsDok, so a null
        /// selection throws and ends in the catch below.
        /// </summary>
        public virtual void UvoziXLSVelikDokument()
        {
            try
            {
                bool UvozenaDat = ImportXLS.UvozDokumentaXLS(SelectedItemsDok._id_IDPro_parent.Value,
                                                                             SelectedItemsDok,
                                                                             MessageBoxService,
                                                                             SplashScreenService,
                                                                             OpenFileDialogService,
                                                                             "Ponudba",
                                                                             this,
                                                                             false);



                if (UvozenaDat)
                {
                    PreracunajDokument();
                }


            }
            catch (Exception ex)
            {
                nlog.Error(ex, "UvoziXLSVelikDokumentPonudba");
                MessageBoxService.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Shows the print parameter dialog for the report named Porocilo, then prepares the report
        /// rows in _PrintPrtNivo. Only "PrvaStran", "Rekapitulacija", "Podrobno" and
        /// "GradbenaKnjiga" open a dialog. Any other name leaves res null, which throws and is
        /// shown as a message.
        /// </summary>
        public virtual void TiskajDokument(string Porocilo)
        {
            // Reset before anything can fail, so every path that does not reach OK leaves the flag
            // false.
            _isPrintConfirmed = false;
            try
            {
                nlog.Info($"Tiskanje_ZačetekPripPodatkov_IDDOk:{SelectedItemsDok._id}");

                PrintDialogPrtDokViewModel mPrintDialogPrtDokVM = ViewModelSource.Create(() => new PrintDialogPrtDokViewModel());

                // The WBS field is preset from the Sif of the first selected tree node.
                if (SelectedPrtNivo != null)
                {
                    mPrintDialogPrtDokVM.WBS = SelectedPrtNivo[0].Sif.ToString();
                }

                mPrintDialogPrtDokVM.lJeziki = DataAccess.PreberiJezike();
                // Option lists for lStVrstic and lGlobina come from
                // PonudbeReportClass.PreberiStVrstic with the arguments shown.
                mPrintDialogPrtDokVM.lStVrstic = PonudbeReportClass.PreberiStVrstic(0, 11);
                mPrintDialogPrtDokVM.lGlobina = PonudbeReportClass.PreberiStVrstic(1, 8);
                // The language defaults to the application's current culture. The OK command below
                // stays enabled only while sJezik is non-empty.
                mPrintDialogPrtDokVM.sJezik = (Application.Current as App).pCulture.ToString();
                mPrintDialogPrtDokVM.IzpisiCeneSPopustom = false;
                mPrintDialogPrtDokVM.PrikaziDodatniOpis = false;
                mPrintDialogPrtDokVM.PrikaziInternoOpombo = false;
                mPrintDialogPrtDokVM.PrikaziStVrstic = 0;
                mPrintDialogPrtDokVM.ShowRTF = true;
                mPrintDialogPrtDokVM.KlicIz = "PONUDBA";
                // PDF export is turned on for every report except "GradbenaKnjiga".
                mPrintDialogPrtDokVM.ExportPDF = Porocilo == "GradbenaKnjiga" ? false : true;
                mPrintDialogPrtDokVM.IzpisiVse = true;
                mPrintDialogPrtDokVM.PrikaziVrednostDokumenta = true;
                mPrintDialogPrtDokVM.PredizmereLabela = Properties.Resources.dialPrintPrt_Nivo_PrikaziPrikazIzmer.ToString();

                // For "GradbenaKnjiga" the signature lines are preset from the document: name, a
                // comma only when both name and title are non-empty, a space, then the title.
                // PodpIzv "A" with PodpIzvNaziv "B" gives "A, B". With an empty title the result
                // is "A " with a trailing space.
                if (Porocilo == "GradbenaKnjiga")
                {
                    mPrintDialogPrtDokVM.NivojiTekst = string.Empty;

                    mPrintDialogPrtDokVM.IzvajalecTekst = $"{SelectedItemsDok.PodpIzv}{(string.IsNullOrEmpty(SelectedItemsDok.PodpIzv) || string.IsNullOrEmpty(SelectedItemsDok.PodpIzvNaziv) ? "" : ",")} {SelectedItemsDok.PodpIzvNaziv}";
                    mPrintDialogPrtDokVM.SestavilTekst = SelectedItemsDok.Izdelal;
                    mPrintDialogPrtDokVM.NadzorTekst = $"{SelectedItemsDok.PodpInz}{(string.IsNullOrEmpty(SelectedItemsDok.PodpInz) || string.IsNullOrEmpty(SelectedItemsDok.PodpInzNaziv) ? "" : ",")} {SelectedItemsDok.PodpInzNaziv}"; ;
                    mPrintDialogPrtDokVM.ObjektTekst = SelectedItemsDok.Opis;
                    mPrintDialogPrtDokVM.StroskovnoMestoTekst = SelectedItemsDok.StrNosilec;
                    mPrintDialogPrtDokVM.IzpisiBrezCene = false;
                }

                // The OK command's action does nothing. The outcome is read by comparing the
                // command the dialog returns, and its CanExecute blocks OK while no language is
                // chosen.
                var OKCommand = new UICommand()
                {
                    Caption = Properties.Resources.dialPrintPrt_Nivo_GumbNatisni.ToString(),
                    IsCancel = false,
                    IsDefault = true,
                    Command = new DelegateCommand<CancelEventArgs>(x => { }, x => { return !String.IsNullOrEmpty(mPrintDialogPrtDokVM.sJezik); }),
                };

                // The cancel command carries the Cancel result id and is marked as the dialog's
                // cancel button.
                var CancelCommand = new UICommand()
                {
                    Id = MessageBoxResult.Cancel,
                    Caption = Properties.Resources.dialPrintPrt_Nivo_GumbCancel.ToString(),
                    IsCancel = true,
                    IsDefault = false
                };

                UICommand res = null;

                // Each report name opens its own dialog service and view. All of them share the
                // same view model and the same two commands.
                if (Porocilo == "PrvaStran")
                {
                    res = this.DialogServiceParametriPrvaStran.ShowDialog(
                                       dialogCommands: new List<UICommand>() { OKCommand, CancelCommand },
                                                     title: Properties.Resources.dialPrintPrt_Nivo_MSG_Caption.ToString(),
                                                     viewModel: mPrintDialogPrtDokVM);
                }

                if (Porocilo == "Rekapitulacija")
                {
                    res = this.DialogServiceParametriRekapitulacija.ShowDialog(
                                        dialogCommands: new List<UICommand>() { OKCommand, CancelCommand },
                                                      title: Properties.Resources.dialPrintPrt_Nivo_MSG_Caption.ToString(),
                                                      viewModel: mPrintDialogPrtDokVM);
                }

                if (Porocilo == "Podrobno")
                {
                    res = this.DialogServiceParametri.ShowDialog(
                                       dialogCommands: new List<UICommand>() { OKCommand, CancelCommand },
                                                     title: Properties.Resources.dialPrintPrt_Nivo_MSG_Caption.ToString(),
                                                     viewModel: mPrintDialogPrtDokVM);
                }

                if (Porocilo == "GradbenaKnjiga")
                {
                    res = this.DialogServiceParametriGradbenaKnjiga.ShowDialog(
                                       dialogCommands: new List<UICommand>() { OKCommand, CancelCommand },
                                                     title: Properties.Resources.dialPrintGradbenaKnjigaView.ToString(),
                                                     viewModel: mPrintDialogPrtDokVM);
                }


                // A null result means none of the four report names matched. It is turned into the
                // errTiskanjeDok resource message by the catch below.
                if (res == null)
                {
                    throw new Exception(Properties.Resources.errTiskanjeDok);
                }
                else
                {
                    // Any result other than OK, such as Cancel, ends the method with
                    // _isPrintConfirmed still false and no report data built.
                    if (res == OKCommand)
                    {
                        nlog.Info($"Tiskanje_ZačetekPripPodatkovVpisaniParametri_IDDOk:{SelectedItemsDok._id},Porocilo:{Porocilo},WBS:{mPrintDialogPrtDokVM.WBS},Jezik:{mPrintDialogPrtDokVM.sJezik}," +
                                                  $"IzpisiCeneSPopustom:{mPrintDialogPrtDokVM.IzpisiCeneSPopustom},PrikaziStVrstic:{mPrintDialogPrtDokVM.PrikaziStVrstic}," +
                                                  $"PrikaziDodatniOpis:{mPrintDialogPrtDokVM.PrikaziDodatniOpis},PrikaziInternoOpombo:{mPrintDialogPrtDokVM.PrikaziInternoOpombo},Globina:{mPrintDialogPrtDokVM.Globina}");



                        _isPrintConfirmed = true;

                        PonudbeReportClass.PrintPrtNivo_Parametri mParametri = new PonudbeReportClass.PrintPrtNivo_Parametri();
                        // Null texts from the dialog become empty strings, so the report
                        // parameters never carry null for these fields.
                        mParametri.WBS = mPrintDialogPrtDokVM.WBS == null ? string.Empty : mPrintDialogPrtDokVM.WBS;
                        mParametri.sJezik = mPrintDialogPrtDokVM.sJezik;
                        mParametri.IzpisiCeneSPopustom = mPrintDialogPrtDokVM.IzpisiCeneSPopustom;
                        mParametri.PrikaziStVrstic = mPrintDialogPrtDokVM.PrikaziStVrstic;
                        mParametri.PrikaziDodatniOpis = mPrintDialogPrtDokVM.PrikaziDodatniOpis;
                        mParametri.PrikaziInternoOpombo = mPrintDialogPrtDokVM.PrikaziInternoOpombo;
                        mParametri.Globina = mPrintDialogPrtDokVM.Globina;
                        mParametri.NivojiTekst = mPrintDialogPrtDokVM.NivojiTekst == null ? string.Empty : mPrintDialogPrtDokVM.NivojiTekst;
                        mParametri.IzvajalecTekst = mPrintDialogPrtDokVM.IzvajalecTekst == null ? string.Empty : mPrintDialogPrtDokVM.IzvajalecTekst;
                        mParametri.SestavilTekst = mPrintDialogPrtDokVM.SestavilTekst == null ? string.Empty : mPrintDialogPrtDokVM.SestavilTekst;
                        mParametri.NadzorTekst = mPrintDialogPrtDokVM.NadzorTekst == null ? string.Empty : mPrintDialogPrtDokVM.NadzorTekst;
                        mParametri.ObjektTekst = mPrintDialogPrtDokVM.ObjektTekst == null ? string.Empty : mPrintDialogPrtDokVM.ObjektTekst;
                        mParametri.StroskovnoMestoTekst = mPrintDialogPrtDokVM.StroskovnoMestoTekst == null ? string.Empty : mPrintDialogPrtDokVM.StroskovnoMestoTekst;
                        mParametri.IzpisiBrezCene = mPrintDialogPrtDokVM.IzpisiBrezCene;
                        mParametri.ShowRTF = mPrintDialogPrtDokVM.ShowRTF;
                        mParametri.KlicIz = "PONUDBA";
                        mParametri.IzpisiCeneSPopustom = mPrintDialogPrtDokVM.IzpisiBrezCene;
                        mParametri.ExportPDF = mPrintDialogPrtDokVM.ExportPDF;
                        mParametri.IzpisiVse = mPrintDialogPrtDokVM.IzpisiVse;
                        mParametri.PrikaziVrednostDokumenta = mPrintDialogPrtDokVM.PrikaziVrednostDokumenta;
                        mParametri.PrikaziVrednostPredizmer = mPrintDialogPrtDokVM.PrikaziVrednostPredizmer;


                        // The report normally starts at the first selected tree node. For
                        // "Podrobno" and "Rekapitulacija" with IzpisiVse set, it starts at the
                        // first row of the whole tree instead, so the report covers everything.
                        // Both paths need their collection to be non-empty.
                        int idNivo = SelectedPrtNivo[0]._id;

                        if ((Porocilo == "Podrobno") || (Porocilo == "Rekapitulacija"))
                        {
                            if (mParametri.IzpisiVse == true)
                            {
                                idNivo = PrtNivo[0]._id;
                            }
                        }
                        // The result goes straight into the field, so no PrintPrtNivo notification
                        // is raised here.
                        _PrintPrtNivo = PonudbeReportClass.KreirajIzpisPrtNivo(mParametri, SelectedItemsDok._id, idNivo, Porocilo, null);
                        nlog.Info("Tiskanje_KonecPripravePodatkov");


                    }

                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Tiskanje_Error");
                MessageBoxService.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Asks for a PDF path, proposing the same default name the XLS export uses. It returns an
        /// empty string when the dialog is cancelled, so callers must test for empty before using
        /// the path.
        /// </summary>
        public string VrniPotPDFDatoteke()
        {
            string Pot = string.Empty;

            SaveFileDialogService.Title = Properties.Resources.ExportPDFServiceTitle;
            SaveFileDialogService.DefaultExt = "pdf";
            SaveFileDialogService.DefaultFileName = $"{Properties.Resources.FormPopisiXLSKreirajXLSDefaultImeDatoteke}_ID{SelectedItemsDok._id}_Key{SelectedItemsDok.IDDok}";

            if (SaveFileDialogService.ShowDialog())
            {
                Pot = SaveFileDialogService.GetFullFileName();
            }

            return Pot;

        }

        /// <summary>
        /// Streams the report into a PDF at the path chosen in a save dialog, optionally behind a
        /// splash screen, then offers to open the file. A failure is rethrown as a new Exception
        /// that carries only the original message, not the original exception type.
        /// </summary>
        public void IzvozPorocilaPDF(PrintPrtNivoDetail_txt report, bool PrikaziSplashScreen)
        {
            SaveFileDialogService.Title = Properties.Resources.ExportPDFServiceTitle;
            SaveFileDialogService.DefaultExt = "pdf";
            SaveFileDialogService.DefaultFileName = $"{Properties.Resources.FormPopisiXLSKreirajXLSDefaultImeDatoteke}_ID{SelectedItemsDok._id}_Key{SelectedItemsDok.IDDok}";

            if (SaveFileDialogService.ShowDialog())
            {
                var exporter = new PdfStreamingExporter(report, true);
                try
                {
                    if (PrikaziSplashScreen)
                    {
                        SplashScreenService.ShowSplashScreen();
                        SplashScreenService.SetSplashScreenState(Properties.Resources.SplashScreenExporting);
                    }

                    exporter.Export(SaveFileDialogService.GetFullFileName());

                    // Tests IsSplashScreenActive before hiding, so hiding works whether or not a
                    // splash was shown.
                    if (PrikaziSplashScreen && SplashScreenService.IsSplashScreenActive)
                    {
                        SplashScreenService.HideSplashScreen();
                    }

                    // Asks through the WPF MessageBox rather than MessageBoxService. OK opens the
                    // file with the shell's default program, but only if the file exists.
                    if (System.Windows.MessageBox.Show(Properties.Resources.exportXLSMsgBoxKoncanIzvoz, "",
                                                        System.Windows.MessageBoxButton.OKCancel) == System.Windows.MessageBoxResult.OK)
                    {
                        if (System.IO.File.Exists(SaveFileDialogService.GetFullFileName()))
                        {
                            System.Diagnostics.Process.Start(SaveFileDialogService.GetFullFileName());
                        }
                    }


                }
                catch (Exception ex)
                {
                    if (PrikaziSplashScreen && SplashScreenService.IsSplashScreenActive)
                    {
                        SplashScreenService.HideSplashScreen();
                    }
                    throw new Exception(ex.Message);
                }
                finally
                {
                    // Clears only the local references. The caller's report object is not
                    // affected.
                    exporter = null;
                    report = null;
                }

            }


        }

        /// <summary>
        /// Exports a grid view to a file whose type is given by akcija, which is also the dialog's
        /// default extension. Only "pdf", "xls" and "docx" write a file. Any other value still
        /// shows the dialog but writes nothing.
        /// </summary>
        public virtual void KreirajDokumentIzGrida(TableView t, string akcija)
        {
            try
            {
                SaveFileDialogService.Title = Properties.Resources.IzvoziDokumentIzGridaInTreeViewServiceTitle;
                SaveFileDialogService.DefaultExt = akcija;

                if (SaveFileDialogService.ShowDialog())
                {
                    nlog.Info($"KreirajDokumentIzGrida_Start_Grid:{t.Name}");
                    string Pot = SaveFileDialogService.GetFullFileName();

                    if (akcija == "pdf")
                    {
                        t.ExportToPdf(Pot);
                    }

                    if (akcija == "xls")
                    {
                        t.ExportToXls(Pot);
                    }

                    if (akcija == "docx")
                    {
                        t.ExportToDocx(Pot);
                    }

                    nlog.Info($"KreirajDokumentIzGrida_Konec");
                }

            }
            catch (Exception ex)
            {
                nlog.Error(ex, $"KreirajDokumentIzGrida_Error_Grid:{t.Name}");
                MessageBoxService.ShowMessage(ex.Message);
            }

        }

        /// <summary>
        /// Same flow as KreirajDokumentIzGrida, but for a tree list view.
        /// </summary>
        public virtual void KreirajDokumentIzTreeView(TreeListView t, string akcija)
        {
            try
            {
                SaveFileDialogService.Title = Properties.Resources.IzvoziDokumentIzGridaInTreeViewServiceTitle;
                SaveFileDialogService.DefaultExt = akcija;

                if (SaveFileDialogService.ShowDialog())
                {
                    nlog.Info($"KreirajDokumentIzTreeView_Start_Trrview:{t.Name}");
                    string Pot = SaveFileDialogService.GetFullFileName();

                    if (akcija == "pdf")
                    {
                        t.ExportToPdf(Pot);
                    }

                    if (akcija == "xls")
                    {
                        t.ExportToXls(Pot);
                    }

                    if (akcija == "docx")
                    {
                        t.ExportToDocx(Pot);
                    }

                    nlog.Info($"KreirajDokumentIzTreeView_Konec");
                }

            }
            catch (Exception ex)
            {
                nlog.Error(ex, $"KreirajDokumentIzTreeView_Error");
                MessageBoxService.ShowMessage(ex.Message);
            }

        }

        /// <summary>
        /// Serializes the document to XML and packs it into a zip next to the chosen name. Picking
        /// "p.xml" gives temporary file "p.xml" and archive "p.zip". Picking "p.zip" gives "p.xml"
        /// and "p.zip". Any other extension is replaced on both. The extension checks are
        /// case-sensitive.
        /// </summary>
        public virtual void IzvoziDokument()
        {
            if (this.SelectedItemsDok != null)
            {
                try
                {
                    SaveFileDialogService.Title = Properties.Resources.IzvoziDokumentIzGridaInTreeViewServiceTitle;
                    SaveFileDialogService.DefaultExt = "xml";
                    SaveFileDialogService.DefaultFileName = string.Format(Properties.Resources.ExportPonudbaXML, SelectedItemsDok._id, SelectedItemsDok.IDDok);


                    if (SaveFileDialogService.ShowDialog())
                    {
                        nlog.Info($"IzvoziDokument_Start_idDok:{SelectedItemsDok._id}");

                        string saveFN = SaveFileDialogService.GetFullFileName();
                        string saveFNBackup;
                        string saveFNTemp;

                        FileInfo fileSaveFN = new FileInfo(saveFN);
                        if (!fileSaveFN.Extension.Equals(".zip"))
                        {
                            saveFNBackup = Path.ChangeExtension(saveFN, ".zip");
                        }
                        else
                        {
                            saveFNBackup = saveFN;
                        }

                        FileInfo fileOpenFN = new FileInfo(saveFN);
                        if (!fileOpenFN.Extension.Equals(".xml"))
                        {
                            saveFNTemp = Path.ChangeExtension(saveFN, ".xml");
                        }
                        else
                        {
                            saveFNTemp = saveFN;
                        }                        

                        // The archive is made only when the serializer returns true and the XML
                        // file exists. Otherwise the method ends with no message.
                        if (mFunctions.ExportPonudbeVXml(SelectedItemsDok._id,
                                                         SelectedItemsDok._id_IDPro_parent.Value,
                                                         saveFNTemp))
                        {
                            nlog.Info("IzvoziDokument_DatotekaJeSerializirana");

                            if (File.Exists(saveFNTemp))
                            {
                                // An existing archive of the same name is deleted first, so the
                                // archive is created fresh.
                                if (File.Exists(saveFNBackup))
                                {
                                    File.Delete(saveFNBackup);
                                }                                       
                                    
                                DataAccess.SafelyCreateZipFromDirectory(saveFNBackup, saveFNTemp);
                                // The XML is removed after zipping, so only the archive remains.
                                // This includes the case where the user picked an .xml name.
                                File.Delete(saveFNTemp);
                                nlog.Info("IzvoziDokument_DatotekaIzvozena");

                                MessageBoxService.ShowMessage(Properties.Resources.IzvoziMsgBoxIzvozKoncanSporocilo);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    nlog.Error(ex, $"IzvoziDokument_Error_idDok", SelectedItemsDok._id);
                    MessageBoxService.ShowMessage(ex.Message);
                }
            }
        }

        /// <summary>
        /// Turns an archive entry name into a full path inside the working folder and rejects any
        /// name that resolves outside it. The separator is appended so that "C:\App\Working2\x"
        /// does not pass the prefix test for "C:\App\Working". The comparison ignores case.
        /// </summary>
        private static string VrniPotVDelovniMapi(string dirWork, string imeVnosa)
        {
            string baseDir = Path.GetFullPath(dirWork);
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseDir += Path.DirectorySeparatorChar;
            }

            string fullPath = Path.GetFullPath(Path.Combine(baseDir, imeVnosa));
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                // For example, dirWork "C:\App\Working" and entry "..\x.xml" resolve to
                // "C:\App\x.xml". That path fails the prefix test and throws InvalidDataException.
                throw new InvalidDataException($"Invalid archive entry name: {imeVnosa}");
            }

            return fullPath;
        }

        /// <summary>
        /// Synchronises the document from a zipped XML export of the same document. It reads the
        /// first archive entry and checks OrgKlj, then lets the user choose actions and review the
        /// computed changes before applying them. OsveziGrid becomes true only when the changes
        /// were applied, so the caller knows whether to refresh.
        /// </summary>
        public virtual void SinhronizacijaXML(ref bool OsveziGrid)
        {
            // Reset first, so every early exit reports that no refresh is needed.
            OsveziGrid = false;

            if (this.SelectedItemsDok != null)
            {
                string File = "";
                ObservableCollection<Prt_Nivo> NivojiUvoz = new ObservableCollection<Prt_Nivo>();
                UvozDat_Objekti UvozXML = new UvozDat_Objekti();

                SQLite.SQLiteConnection conn = mFunctions.SQLConnection();
                SQLiteConnection dest = mFunctions.SQLConnectionSystem();
                System.Data.SQLite.SQLiteTransaction transSQLT = null;
                System.Data.SQLite.SQLiteCommand cmdSQLT = null;

                Tabele Tab = new Tabele();
                List<Prt_Nivo> Nivoji = new List<Prt_Nivo>();

                try
                {
                    OpenFileDialogService.Title = Properties.Resources.UvozDokumentaIzborDatotekeSinhronizacijaXML;
                    if (OpenFileDialogService.ShowDialog())
                    {
                        IFileInfo fi = OpenFileDialogService.File;
                        // The source path is rebuilt from the folder and the file name with a
                        // backslash separator.
                        string sourceFN = $"{fi.DirectoryName}\\{fi.Name}";
                        string dirWork = $"{Environment.CurrentDirectory}\\Working";

                        using (ZipFile zip = ZipFile.Read(sourceFN))
                        {
                            // Only the first entry of the archive is used.
                            ZipEntry zipFile = zip[0];

                            if (zipFile != null)
                            {
                                // The target path is checked before extraction, so an entry whose
                                // name points outside the working folder is rejected before
                                // anything is written.
                                File = VrniPotVDelovniMapi(dirWork, zipFile.FileName);

                                //Check
                                if (System.IO.File.Exists(File))
                                {
                                    System.IO.File.Delete(File);
                                }

                                // Extracts with the password given here into the working folder,
                                // which places the file at the path resolved above.
                                zipFile.ExtractWithPassword(dirWork, "ZIP_PASSWORD_PLACEHOLDER");

                                // Passes true as the second argument, where UvoziDokumentXML
                                // passes false to the same call.
                                UvozXML = mFunctions.PRT_DokImport_VrniPRT_Nivo(File, true);
                                NivojiUvoz = UvozXML.PrtNivoI;

                                // The extracted XML is deleted as soon as it has been parsed.
                                if (System.IO.File.Exists(File))
                                {
                                    System.IO.File.Delete(File);
                                }

                                // Rejects a file from another document by comparing OrgKlj on the
                                // first document of the first project in the file.
                                if (UvozXML.PrtProList.Prt_Pro[0].Prt_Dok[0].OrgKlj != this.SelectedItemsDok.OrgKlj)
                                {
                                    throw new Exception(Properties.Resources.PonudbaUvozXMLNapacenGUID);
                                }
                            }
                        }

                        if (SplashScreenService.IsSplashScreenActive)
                        {
                            SplashScreenService.HideSplashScreen();
                        }

                        List<PRT_S_XML_SezAkcPrm> SezAkc = new List<PRT_S_XML_SezAkcPrm>();
                        // The action list read with key "SYNH" is the same list object that is
                        // handed to the dialog and later to SinhronizacijaPodatkov.
                        SezAkc = mFunctions.PreberiPRT_S_XML_SezAkcPrm("SYNH");

                        var vmModelSezAkc = ViewModelSource.Create(() => new PRT_Pon_SinhronizacijaSezAkcViewModel());
                        ((ISupportParentViewModel)vmModelSezAkc).ParentViewModel = this;
                        vmModelSezAkc.SezAkc = SezAkc;

                        var OKCommand = new UICommand()
                        {
                            Caption = "OK",
                            IsCancel = false,
                            IsDefault = true,
                        };

                        var CloseCommand = new UICommand()
                        {
                            Id = MessageBoxResult.Cancel,
                            Caption = Properties.Resources.dialPrintPrt_Nivo_GumbCancel.ToString(),
                            IsCancel = true,
                            IsDefault = false
                        };

                        UICommand res = null;

                        res = this.DialogSeznamAkcij.ShowDialog(
                                dialogCommands: new List<UICommand>() { OKCommand, CloseCommand },
                                              title: Properties.Resources.SeznamPostavkIsci.ToString(),
                                              viewModel: vmModelSezAkc);

                        // Any result other than OK ends the method without changes. The finally
                        // block still hides the splash screen.
                        if (res != OKCommand)
                        {
                            return;
                        }


                        // The tables are emptied before SinhronizacijaPodatkov fills them through
                        // the ref parameter, so leftovers from an earlier run are not applied.
                        Tab.SprazniTabele();
                        Nivoji = Sinhronizacija.SinhronizacijaPodatkov(UvozXML.PrtNivoI.ToList(),
                                                                        SezAkc,
                                                                        ref Tab,
                                                                        this.SelectedItemsDok._id,
                                                                        SplashScreenService,
                                                                        UvozXML.lPrtNivoTxt,
                                                                        UvozXML.lPrtNivoWSP,
                                                                        UvozXML.lPrtNivoPov);

                        var vmModel = ViewModelSource.Create(() => new PRT_Pon_SinhronizacijaSeznamPostavkViewModel());
                        vmModel.SezNivojev = Nivoji;

                        PRT_Pon_SinhronizacijaSeznamPostavk dSeznamPostavk = new PRT_Pon_SinhronizacijaSeznamPostavk();
                        dSeznamPostavk.DataContext = vmModel;
                        // The review window is modal. SinhronizirajPodatke writes to the database
                        // only when the user confirmed it with OK.
                        dSeznamPostavk.ShowDialog();

                        if (vmModel.PritisnilOK)
                        {
                            Sinhronizacija.SinhronizirajPodatke(Tab, this.SelectedItemsDok._id, this.SelectedItemsDok.IDDok, SplashScreenService);
                            OsveziGrid = true;
                        }


                    }

                }
                catch (Exception ex)
                {
                    // Errors here are shown with the WPF MessageBox, not MessageBoxService, and
                    // OsveziGrid stays false.
                    nlog.Error(ex, ex.Message);
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    // Runs on every exit, including the early return, so no splash screen is left
                    // open.
                    if (SplashScreenService.IsSplashScreenActive)
                    {
                        SplashScreenService.HideSplashScreen();
                    }
                }

            }
        }

        /// <summary>
        /// Imports a zipped XML of the same document and applies only the rows the user checks. It
        /// updates the remark text and the offer price of matching levels, then recalculates.
        /// OsveziGrid is set only on error, to false. Otherwise it keeps the value the caller
        /// passed in.
        /// </summary>
        public virtual void UvoziDokumentXML(ref bool OsveziGrid)
        {
            if (this.SelectedItemsDok != null)
            {
                string File = "";
                ObservableCollection<Prt_Nivo> NivojiUvoz = new ObservableCollection<Prt_Nivo>();
                UvozDat_Objekti UvozXML = new UvozDat_Objekti();

                SQLite.SQLiteConnection conn = mFunctions.SQLConnection();         
                SQLiteConnection dest = mFunctions.SQLConnectionSystem();
                System.Data.SQLite.SQLiteTransaction transSQLT = null;
                System.Data.SQLite.SQLiteCommand cmdSQLT = null;

                try
                {
                    OpenFileDialogService.Title = Properties.Resources.UvozDokumentaIzborDatoteke;

                    if (OpenFileDialogService.ShowDialog())
                    {
                        nlog.Info("UvozPonudbeXML_zacetek uvoza. Datoteka je izbrana.");

                        SplashScreenService.ShowSplashScreen();
                        SplashScreenService.SetSplashScreenState(Properties.Resources.UvozDokumentaSplashScreenUvozDatoteke);

                        IFileInfo fi = OpenFileDialogService.File;
                        string sourceFN = $"{fi.DirectoryName}\\{fi.Name}";
                        string dirWork = $"{Environment.CurrentDirectory}\\Working";

                        using (ZipFile zip = ZipFile.Read(sourceFN))
                        {
                            ZipEntry zipFile = zip[0];

                            if (zipFile != null)
                            {
                                // The target path is checked against the working folder before
                                // anything is extracted.
                                File = VrniPotVDelovniMapi(dirWork, zipFile.FileName);

                                //Check
                                if (System.IO.File.Exists(File))
                                {
                                    System.IO.File.Delete(File);
                                }

                                zipFile.ExtractWithPassword(dirWork, "ZIP_PASSWORD_PLACEHOLDER");

                                // Passes false as the second argument, where SinhronizacijaXML
                                // passes true.
                                UvozXML = mFunctions.PRT_DokImport_VrniPRT_Nivo(File, false);
                                NivojiUvoz = UvozXML.PrtNivoI;

                                if (System.IO.File.Exists(File))
                                {
                                    System.IO.File.Delete(File);
                                }

                                // Refuses a file whose first document has a different OrgKlj from
                                // the selected document.
                                if (UvozXML.PrtProList.Prt_Pro[0].Prt_Dok[0].OrgKlj != this.SelectedItemsDok.OrgKlj)
                                {
                                    throw new Exception(Properties.Resources.PonudbaUvozXMLNapacenGUID);
                                }
                            }
                        }

                        if (SplashScreenService.IsSplashScreenActive)
                        {
                            SplashScreenService.HideSplashScreen();
                        }

                        // The import view lists the parsed rows so the user can check them. Its
                        // PritisnilOK flag decides whether anything is written.
                        var vmModel = ViewModelSource.Create(() => new PRT_DokImportViewModel());
                        vmModel.ParentViewModel = this;
                        vmModel.PrtNivo = NivojiUvoz;

                        PRT_DokImportView dPRT_DokImportView = new PRT_DokImportView();
                        dPRT_DokImportView.DataContext = vmModel;
                        dPRT_DokImportView.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        dPRT_DokImportView.WindowState = WindowState.Normal;                      
                        dPRT_DokImportView.ShowDialog();                        


                        if (vmModel.PritisnilOK)
                        {
                            SplashScreenService.ShowSplashScreen();
                            SplashScreenService.SetSplashScreenState(Properties.Resources.UvozDokumentaSplashScreenUvozOznPostavk);

                            //Izvozi oznaceno
                            int IDProjekt = this.SelectedItemsDok._id_IDPro_parent.Value;
                            int IDDok = this.SelectedItemsDok._id;
                            int IdDokId = this.SelectedItemsDok.IDDok.Value;

                            
                            //Preberi nivoje iz prejšnje verzije
                            string strSelectPonudbeNivoji = $@"select n._id as PrtNivo_id,
	                                               n.IDNivo,
	                                               n.CenaPonBrezPop,
	                                               t.Opom,
	                                               t._id as PrtNivoTxt_id,
                                                   N.IDS_NivoTip,
                                                   N.Sif as Sif,
                                                   N.OrgID,
                                                   N.OrgKlj
                                            from PRT_Nivo N
                                            inner join Prt_DOK d on n._id_IDDOK_parent = d._id
                                            left join PRT_Nivo_TXT t on n._id = t._id_IDNivo_parent and d.IDS_Jez_SourceID = t.IDS_Jez_SourceID
                                            where n.IDS_NivoTip in (1,2) and
                                            d._id = {IDDok.ToString()}";

                            var csSelectPonudbe = new List<ImportPonFromXLS.UpdateDB>();
                            

                            // The connection is opened here and closed in the finally block,
                            // together with conn.
                            dest.Open();
                            cmdSQLT = dest.CreateCommand();
                            cmdSQLT.CommandText = strSelectPonudbeNivoji;
                            SQLiteDataReader sqlitetmp = cmdSQLT.ExecuteReader();
                            while (sqlitetmp.Read())
                            {
                                var tmp = new ImportPonFromXLS.UpdateDB();
                                // Each column goes through ToString. A database null becomes an
                                // empty string and maps to null. Other values are parsed as long
                                // and narrowed to int.
                                tmp.PrtNivo_id = !String.IsNullOrEmpty(sqlitetmp["PrtNivo_id"].ToString()) ? (int?)long.Parse(sqlitetmp["PrtNivo_id"].ToString()) : null;
                                tmp.PrtNivoTxt_id = !String.IsNullOrEmpty(sqlitetmp["PrtNivoTxt_id"].ToString()) ? (int?)long.Parse(sqlitetmp["PrtNivoTxt_id"].ToString()) : null;
                                tmp.CenaPonBrezPop = !String.IsNullOrEmpty(sqlitetmp["CenaPonBrezPop"].ToString()) ? (decimal?)decimal.Parse(sqlitetmp["CenaPonBrezPop"].ToString()) : null;
                                tmp.IDNivo = !String.IsNullOrEmpty(sqlitetmp["IDNivo"].ToString()) ? (int?)long.Parse(sqlitetmp["IDNivo"].ToString()) : null;
                                tmp.Opom = sqlitetmp["Opom"].ToString();
                                tmp.IDS_NivoTip = !String.IsNullOrEmpty(sqlitetmp["IDS_NivoTip"].ToString()) ? (int?)long.Parse(sqlitetmp["IDS_NivoTip"].ToString()) : null;
                                tmp.Sif = sqlitetmp["Sif"].ToString();
                                tmp.OrgID = !String.IsNullOrEmpty(sqlitetmp["OrgID"].ToString()) ? (int?)long.Parse(sqlitetmp["OrgID"].ToString()) : null;
                                tmp.OrgKlj = sqlitetmp["OrgKlj"].ToString();
                                csSelectPonudbe.Add(tmp);

                            }

                            // Both attribute lists limit which levels may change. When any entry
                            // contains "-1", that whole step is skipped. Otherwise
                            // PrimerjajPrtNivoSifAtribut decides for each level's Sif.
                            var lOpomEdit = mFunctions.PreberiAtributDokumenta(IDDok, "Nivo_Opom_Edit", conn);
                            var lLockCenaPonBrezPopLas = mFunctions.PreberiAtributDokumenta(IDDok, "CenaPonBrezPopLas_Lock", conn);


                            nlog.Info($"UvozPonudbeXML, update nivojev.");
                            // All updates share one transaction that is committed after the loop.
                            // An exception before Commit leaves none of them committed.
                            transSQLT = dest.BeginTransaction();
                            // Only checked rows are processed, in Sif order.
                            foreach (var o in vmModel.PrtNivo.Where(z => z.IsChecked == true).OrderBy(o => o.Sif))
                            {
                                // Imported rows are matched to stored levels by OrgID and OrgKlj.
                                // Rows without a match are skipped, so this import never inserts
                                // levels.
                                var dd = csSelectPonudbe.Where(o1 => o1.OrgID == o.OrgID && o1.OrgKlj == o.OrgKlj).FirstOrDefault();                               

                                if (dd != null)
                                {
                                    if (!lOpomEdit.Any(s1 => s1.Contains("-1")))
                                    {
                                        if (mFunctions.PrimerjajPrtNivoSifAtribut(dd.Sif, lOpomEdit))
                                        {
                                            // Takes the imported remark in the document's source
                                            // language. A missing text counts as an empty string.
                                            var dr = o.PRT_Nivo_TXT.Where(z => z.IDS_Jez_SourceID == this.SelectedItemsDok.IDS_Jez_SourceID).FirstOrDefault();
                                            string str = dr == null ? string.Empty : dr.Opom;
                                            // Writes only when the text differs. A stored null
                                            // reads back as "", so it equals a missing import
                                            // text. A non-empty stored remark is overwritten with
                                            // "" when the imported level has no text in that
                                            // language.
                                            if (!string.Equals(str, dd.Opom))
                                            {
                                                cmdSQLT = dest.CreateCommand();
                                                cmdSQLT.Transaction = transSQLT;
                                                cmdSQLT.CommandText = $"update Prt_Nivo_Txt set Opom=@Opom where _id={dd.PrtNivoTxt_id}";
                                                cmdSQLT.Parameters.AddWithValue("@Opom", str);
                                                cmdSQLT.ExecuteNonQuery();
                                            }
                                        }
                                    }

                                    // Prices are updated only for Postavka levels whose imported
                                    // CenaPonBrezPopLas differs from the stored CenaPonBrezPop.
                                    // Decimal equality ignores scale, so 1.5 and 1.50 count as
                                    // equal. Null equals only null.
                                    if (dd.IDS_NivoTip == (int)DataAccess.NivoTip.Postavka && !Equals(o.CenaPonBrezPopLas, dd.CenaPonBrezPop))
                                    {
                                        if (!lLockCenaPonBrezPopLas.Any(s1 => s1.Contains("-1")))
                                        {
                                            if (mFunctions.PrimerjajPrtNivoSifAtribut(dd.Sif, lLockCenaPonBrezPopLas))
                                            {
                                                // The price is passed as a parameter, so no culture
                                                // formatting touches it. A missing price writes SQL
                                                // null, so the column is cleared.
                                                var cmdUpdate = dest.CreateCommand();
                                                cmdUpdate.Transaction = transSQLT;
                                                cmdUpdate.CommandText = "Update Prt_Nivo set CenaPonBrezPop=@Cena, CenaPonBrezPopLas=@Cena where _id=@id";
                                                cmdUpdate.Parameters.AddWithValue("@Cena", (object)o.CenaPonBrezPopLas ?? DBNull.Value);
                                                cmdUpdate.Parameters.AddWithValue("@id", dd.PrtNivo_id);
                                                cmdUpdate.ExecuteNonQuery();
                                            }

                                        }
                                    }                                    

                                }
                               

                            }
                            nlog.Info($"UvozPonudbeXML, konec update nivojev.");
                            // Committed only after every checked row has been handled.
                            transSQLT.Commit();

                            if(SplashScreenService.IsSplashScreenActive)
                            {
                                SplashScreenService.HideSplashScreen();
                            }
                            
                            
                            // Recalculation runs after the commit, so totals and the rows on
                            // screen reflect the new prices.
                            PreracunajDokument();

                        }
                    }
                }
                catch (Exception ex)
                {
                    nlog.Error(ex, "UvozXLS_Error");
                    SplashScreenService.HideSplashScreen();
                    MessageBoxService.ShowMessage(ex.Message);
                    // Tells the caller not to refresh after a failed import.
                    OsveziGrid = false;
                }
                finally
                {
                    // Both connections are closed on every path, including when the user picked no
                    // file.
                    dest.Close();
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Loads the whole tree for the document into the backing field. It raises no PrtNivo
        /// notification.
        /// </summary>
        public virtual void PreberiPrtNivo()
        {
            if (this.SelectedItemsDok != null)
            {
                try
                {
                    _PrtNivo = DataAccess.PreberiNivo(SelectedItemsDok._id, null, false,false,false,"Ponudba");

                }
                catch (Exception ex)
                {
                    nlog.Error(ex, $"PreberiPrtNivo_Error_IdDok:{SelectedItemsDok._id}");
                    MessageBoxService.ShowMessage(ex.Message);
                }
            }
        }

        /// <summary>
        /// Loads the detail rows under idNivo into the backing field, honouring PrikazNivojev. It
        /// does not test SelectedItemsDok, so a null selection throws and is shown as a message.
        /// </summary>
        public virtual void PreberiPrtNivoDetail(int? idNivo)
        {
            try
            {
                _PrtNivoDet = DataAccess.PreberiNivo(SelectedItemsDok._id, idNivo, true, PrikazNivojev, false, "");
            }
            catch (Exception ex)
            {
                nlog.Error(ex, $"PreberiPrtNivoDetail_Error_IdDok:{SelectedItemsDok._id}");
                MessageBoxService.ShowMessage(ex.Message);
            }

        }

        /// <summary>
        /// Writes an edited tree cell back to the database. A row with IDNivo of 0 or less is saved
        /// onto the document itself, through its DdvProcLas, PopProcLas and Pon_Opmb_Pon. Any other
        /// row is saved whole through Prt_Nivo_Update, with false as the second argument.
        /// </summary>
        public virtual void grdiNivo_CellValueChanged(object row)
        {
            try
            {
                if (((Prt_Nivo)row).IDNivo <= 0)
                {
                    DataAccess.Prt_Dok_Update_TreeView(_id: SelectedItemsDok._id,
                                     DDVProc: ((Prt_Nivo)row).DdvProcLas,
                                     PopProc: ((Prt_Nivo)row).PopProcLas,
                                     pon_opmb_pon: ((Prt_Nivo)row).Pon_Opmb_Pon);
                }
                else
                {
                    Prt_Nivo oPrt_NivoSelected = new Prt_Nivo();
                    oPrt_NivoSelected = (Prt_Nivo)row;

                    DataAccess.Prt_Nivo_Update(oPrt_NivoSelected, false);
                }


            }
            catch (Exception ex)
            {
                nlog.Error(ex, "grdiNivo_CellValueChanged_Error");
                MessageBoxService.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// When the description window exists but is no longer loaded, because the user closed it,
        /// it is closed and forgotten. When it is still open, its content follows the new
        /// selection. This handler never opens a window that is not already open.
        /// </summary>
        public virtual void grdNivo_SelectionChanged(object row)
        {
            try
            {
                if ((s1 != null) && (s1.IsLoaded != true))
                {
                    s1.Close();
                    s1 = null;
                }

                if (s1 != null)
                {
                    DialogNivoOpisiShow();
                }

            }
            catch (Exception ex)
            {

                nlog.Error(ex, "grdNivo_SelectionChanged_Error");
                MessageBoxService.ShowMessage(ex.Message);
            }

        }


        /// <summary>
        /// Shows the single, reused description window for the first selected detail item. It is
        /// created on first use, or again once the user has closed it, and kept on top.
        /// </summary>
        public virtual void DialogNivoOpisiShow()
        {

            try
            {
                // A new window is built when none exists or the previous one is no longer loaded,
                // because a closed WPF window cannot be shown again.
                if ((s1 == null) || (s1.IsLoaded != true))
                {
                    s1 = new PrtNivoOpisS1();
                    s1.Topmost = true;

                    s1.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    s1.WindowState = WindowState.Normal;
                  
                }

                // With no selected detail row, the window keeps whatever content it showed before.
                if (SelectedPrtNivoDet.Count > 0)
                {
                    // Five text fields of the first selected detail row are copied into the
                    // window's data object. WBS takes the row's WBSOpis.
                    PrtNivoOpisXXX p = new PrtNivoOpisXXX();

                    p.OrgOpis = SelectedPrtNivoDet[0].OrgOpis;
                    p.OrgOpom = SelectedPrtNivoDet[0].OrgOpom;
                    p.DopoOpis = SelectedPrtNivoDet[0].DopoOpis;
                    p.Opom = SelectedPrtNivoDet[0].Opom;
                    p.WBS = SelectedPrtNivoDet[0].WBSOpis;

                    s1.DataContext = p;
                }
                
                if (!s1.IsVisible)
                {
                    s1.Activate();
                }
                s1.Show();                    



            }
            catch (Exception ex)
            {
                nlog.Error(ex, "DialogNivoOpisiShow_Error");
                MessageBoxService.ShowMessage(ex.Message);
            }

        }

        /// <summary>
        /// Closes the description window when the view unloads, so the window does not stay open
        /// after the view is gone.
        /// </summary>
        public virtual void UnloadUserControl()
        {
            try
            {
                if (s1 != null)
                {
                    s1.Close();
                    s1 = null;
                }

            }
            catch (Exception ex)
            {
                nlog.Error(ex, "UnloadUserControl_Error");
                MessageBoxService.ShowMessage(ex.Message);
            }
        }

        public virtual ObservableCollection<PRT_DokSkl> ocPrt_DokSkl
        {
            get { return _ocPRT_DokSkl; }
            set
            {
                _ocPRT_DokSkl = value;
                this.RaisePropertyChanged(x => x.ocPrt_DokSkl);
            }
        }

        public virtual ObservableCollection<PRT_DokSklNivo> ocPrt_DokSklNivo
        {
            get { return _ocPRT_DokSklNivo; }
            set
            {
                _ocPRT_DokSklNivo = value;
                this.RaisePropertyChanged(x => x.ocPrt_DokSklNivo);
            }
        }

        public virtual ObservableCollection<PRT_S_PonSklTemplate> ocPRT_S_XLSTipIzv
        {
            get { return _ocPRT_S_XLSTipIzv; }
            set
            {
                _ocPRT_S_XLSTipIzv = value;
                this.RaisePropertyChanged(x => x.ocPRT_S_XLSTipIzv);
            }
        }


        /// <summary>
        /// Only clears the template type list. It reads nothing.
        /// </summary>
        public virtual void XLS_PreberiPRT_S_XLSTipIzv()
        {
            ocPRT_S_XLSTipIzv = null;
        }

        /// <summary>
        /// Both lists are set to null first, so the bindings drop old rows. Then the document's
        /// "POPIS" variants are read again. The level list stays null until
        /// XLS_PreberiPRT_DokSklNivo loads it for a chosen variant.
        /// </summary>
        public virtual void PreberiXLSVariante()
        {
            ocPrt_DokSklNivo = null;
            ocPrt_DokSkl = null;

            ocPrt_DokSkl = DataAccess.XLS_PreberiPRT_DokSkl(SelectedItemsDok._id, "POPIS");
        }

        /// <summary>
        /// Creates a new "POPIS" variant for the document and reloads the variants, so the new one
        /// appears.
        /// </summary>
        public virtual void XLSDok_KreirajVarianto()
        {
            DataAccess.XLS_VpisiPRT_DokSkl(SelectedItemsDok._id, "POPIS");
            PreberiXLSVariante();
        }

        /// <summary>
        /// Reloads the variants only when the delete reports success. Otherwise it shows an error,
        /// and the list keeps the rows it had.
        /// </summary>
        public virtual void PobrisiXLSVarianto(int _id)
        {
            if (DataAccess.XLS_PobrisiPRT_DokSkl(_id))
            {
                PreberiXLSVariante();
            }
            else
            {
                MessageBox.Show(Properties.Resources.FormPopisiXLSNapakaPriUrejanju.ToString());
            }

        }

        /// <summary>
        /// Set to null before reloading so the bound view releases the previous variant's rows.
        /// </summary>
        public virtual void XLS_PreberiPRT_DokSklNivo(int _idPRT_DokSkl)
        {
            ocPrt_DokSklNivo = null;
            ocPrt_DokSklNivo = DataAccess.XLS_PreberiPRT_DokSklNivo(_idPRT_DokSkl);
        }

        /// <summary>
        /// Deletes one level and reloads the levels of its variant, so the list matches the
        /// database.
        /// </summary>
        public virtual void XLS_PobrisiPRT_DokSklNivo(int _id, int _PRT_DokSkl)
        {
            DataAccess.XLS_PobrisiPRT_DokSklNivo(_id);
            XLS_PreberiPRT_DokSklNivo(_PRT_DokSkl);
        }

        /// <summary>
        /// Adds a level of type idTip to the variant and reloads that variant's levels.
        /// </summary>
        public virtual void XLS_VpisiPRT_DokSklNivo(int _PRT_DokSkl, int idTip)
        {
            DataAccess.XLS_VpisiPRT_DokSklNivo(_PRT_DokSkl, idTip);
            XLS_PreberiPRT_DokSklNivo(_PRT_DokSkl);
        }

        /// <summary>
        /// Saves the level without reloading, so the bound list keeps its current objects.
        /// </summary>
        public virtual void XLS_UrediPRT_DokSklNivo(PRT_DokSklNivo n)
        {
            DataAccess.XLS_UpdatePRT_DokSklNivo(n);
        }

        /// <summary>
        /// Copies the nine editable fields of the edited row into a new object and saves it. Fields
        /// not copied keep their default values. Unlike XLS_UrediPRT_DokSklNivo, exceptions here
        /// are logged and shown as a message.
        /// </summary>
        public virtual void tvXLSSklopNivo_CellValueChanged(object row)
        {
            try
            {
                PRT_DokSklNivo oPR_DokSklNivoSelected = new PRT_DokSklNivo();

                oPR_DokSklNivoSelected._id = ((PRT_DokSklNivo)row)._id;
                oPR_DokSklNivoSelected._PRT_DokSkl = ((PRT_DokSklNivo)row)._PRT_DokSkl;
                oPR_DokSklNivoSelected.Globina = ((PRT_DokSklNivo)row).Globina;
                oPR_DokSklNivoSelected.WBS = ((PRT_DokSklNivo)row).WBS;
                oPR_DokSklNivoSelected.Zap = ((PRT_DokSklNivo)row).Zap;
                oPR_DokSklNivoSelected.idTip = ((PRT_DokSklNivo)row).idTip;
                oPR_DokSklNivoSelected.Opis = ((PRT_DokSklNivo)row).Opis;
                oPR_DokSklNivoSelected._idParent = ((PRT_DokSklNivo)row)._idParent;
                oPR_DokSklNivoSelected.GlRekapitulacija = ((PRT_DokSklNivo)row).GlRekapitulacija;

                DataAccess.XLS_UpdatePRT_DokSklNivo(oPR_DokSklNivoSelected);

            }
            catch (Exception ex)
            {

                nlog.Error(ex, "tvXLSSklopNivo_CellValueChanged_Error");
                MessageBoxService.ShowMessage(ex.Message);
            }
        }




    }
}
