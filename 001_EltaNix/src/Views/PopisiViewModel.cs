/*
 * Drives the screen for one "Popis" document. `SelectedItemsDok` is the open document. `PrtNivo`
 * holds its tree rows and `PrtNivoDet` the detail rows under the chosen tree row. Rows are loaded
 * through `DataAccess`, and the class recalculates the document, imports rows from XLS, template
 * XLS or zipped XML, exports to XLS, XML, PDF and grid formats, prepares print data and runs the
 * add/edit row dialogs. Most methods need `SelectedItemsDok` set first, and many read element 0 of
 * `SelectedPrtNivo` or `SelectedPrtNivoDet` as the current row. After changing data, a method
 * usually calls `PreracunajDokument`, which calls `OsveziPrtNivoPoPreracunu` to copy recomputed
 * values into the row objects already on screen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Data.SQLite;
using System.Drawing;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using DevExpress.Mvvm.Native;
using static EltaNix.PonudbeReportClass;
using System.Windows;
using EltaNix.DialogViews;
using System.Windows.Controls;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Export.Html;
using DevExpress.Xpf.RichEdit;
using DevExpress.Xpf.Printing;
using SQLite;
using EltaNix.Reports;
using DevExpress.Xpf.Grid;
using System.Windows.Controls.Primitives;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using System.Diagnostics;
using DevExpress.Xpf.DocumentViewer;
using Ionic.Zip;

namespace EltaNix.Views
{
    /// <summary>
    /// `ViewModelSource` builds a runtime subclass of this class. In it, virtual members and
    /// service properties get DevExpress POCO behaviour, and public methods become bindable
    /// commands, so the view calls these methods without hand-written `ICommand` fields.
    /// </summary>
    [POCOViewModel]
    public class PopisiViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing field of the open document. Nearly every method dereferences it, and the ones
        /// without a null check fail with an exception, which their catch blocks turn into a
        /// message.
        /// </summary>
        private Prt_Dok _SelectedItemsDok;
        private Prt_Pro _SelectedItems;
        /// <summary>
        /// The three selection collections are created in the constructor and filled by the grids.
        /// The code reads index 0 as "the" selected tree row or detail row.
        /// </summary>
        private ObservableCollection<Prt_Nivo> _SelectedPrtNivo;
        private ObservableCollection<Prt_Nivo> _SelectedPrtNivoDet;
        private ObservableCollection<Prt_Nivo> _SelectedPrtNivoDetTip1;
        private ObservableCollection<Prt_Nivo> _SeznamPostavkNivo;
        /// <summary>
        /// Rows linked to the current item, reloaded by `PovezanePostavkeOsveziGrid`.
        /// </summary>
        private ObservableCollection<Prt_Nivo> _ocPovezanePostavke;
        /// <summary>
        /// XLS export variants of the document and the levels of one variant, maintained by the
        /// `XLS_*` methods near the end of the class.
        /// </summary>
        private ObservableCollection<PRT_DokSkl> _ocPRT_DokSkl;
        private ObservableCollection<PRT_DokSklNivo> _ocPRT_DokSklNivo;
        private ObservableCollection<PRT_S_PonSklTemplate> _ocPRT_S_XLSTipIzv;
        private int? _idDok;
        private ObservableCollection<PonudbeReportClass.PrintPrtNivo> _PrintPrtNivo;
        /// <summary>
        /// Set to false at the start of each `TiskajDokument` call and to true only when the user
        /// confirms the print dialog. Code that reads `PrintPrtNivo` afterwards can use it to tell
        /// a real result from a cancelled one.
        /// </summary>
        private bool _isPrintConfirmed;
        /// <summary>
        /// Size handed to the add/edit dialog on each pass. It starts at 920 by 1100 and is
        /// replaced by the size the application records after each dialog closes, so the dialog
        /// reopens at the size the user left it.
        /// </summary>
        private double _DialogHeight;
        private double _DialogWidth;
        /// <summary>
        /// "Lokalno" makes `OsveziSeznam` and `SeznamPostavkIsci` work on the local database. Any
        /// other value switches them to the web source chosen in `_SeznamPostavkIzbraniWeb`.
        /// </summary>
        private string _SeznamPostavkTip;
        /// <summary>
        /// Id of the chosen web source. Zero means none: `SeznamPostavkIsci` then refuses a
        /// non-local search and `OsveziSeznam` leaves the list as it is.
        /// </summary>
        private int _SeznamPostavkIzbraniWeb;
        private int _ListboxIzvor;
        /// <summary>
        /// Document whose rows are listed by `OsveziSeznam`. `SeznamPostavkIsci` sets it from the
        /// search dialog's answer.
        /// </summary>
        private int? _SeznamPostavkIdDok;
        private string _SeznamPostavkDokName;
        private bool _isNivoReadonly;
        private bool _isNivoDetReadonly;
        private bool _ToggleSwitchEnabled;
        private bool _isWizardEnabled;
        /// <summary>
        /// One-shot request to start the wizard when the add/edit dialog next opens a row with a
        /// known web source. `DodajUrediPRTNivoW` copies it into the dialog and clears the field.
        /// </summary>
        private bool _AvtOdpriWizard;
        private bool _PrikazNivojev;
        /// <summary>
        /// When false, `PreberiPrtNivoDetail` sorts detail rows by `Zap`. When true, the rows keep
        /// the order `DataAccess` returned.
        /// </summary>
        private bool _DragDropNivo;
        private bool _isPopUp;
        private bool _isPovChecked;
        private string _PovEM;
        private string _PovWBS;
        private string _PovOpis;
        private int _PovIDNivo;
        private int _PovIDS_NivoPovTip;
        private decimal _PovKol;
        private string _pEditBarva;
        private int _MaxStVrstic;
        private bool _PrikaziBarvoKoloneDet;
        private bool _PrikaziBarvoKoloneTree;
        /// <summary>
        /// These twelve lists are filled per document by `NastaviAtribute`, which writes the fields
        /// directly. No change notification is raised, so a binding sees new values only when it
        /// next reads the properties.
        /// </summary>
        private List<string> _NivoPopProcLasEdit;
        private List<string> _NivoDDVProcLasEdit;
        private List<string> _NivoOpomEdit;
        private List<string> _NivoCenaPonBrezPopLas_Lock;
        private List<string> _NivoPopProcLasLock;
        private List<string> _NivoDDVProcLasLock;
        private List<string> _NivoOpomLock;
        private List<string> _NivoTreeEdit;
        private List<string> _NivoTreeLock;
        private List<string> _NivoTreeAdmPodEdit;
        private List<string> _NivoTreeAdmPodLock;
        private List<string> _CenaPonBrezPopLasEdit;

        /// <summary>
        /// Units of measure loaded once in the constructor and passed into every add/edit row
        /// dialog.
        /// </summary>
        public virtual ObservableCollection<PRT_S_MerEnot_TXT> lMerEnote { get; set; }
        /// <summary>
        /// Web sources offered in the add/edit dialog for normal documents. `lMasterWebDemo`
        /// replaces it when the document has `Dok_demo == 1`.
        /// </summary>
        public virtual ObservableCollection<PRTWPF_Web> lWeb { get; set; }
        public virtual ObservableCollection<PRTWPF_Web> lMasterWeb { get; set; }
        public virtual ObservableCollection<PRTWPF_Web> lMasterWebDemo { get; set; }
        public virtual ObservableCollection<PRT_S_NivoPostTip_TXT> lNivoPostTip { get; set; }
        /// <summary>
        /// Each explicit property below stores the value and raises `PropertyChanged` through a
        /// lambda naming itself. It raises even when the value did not change, so assigning the
        /// same reference again is a way to make bindings refresh.
        /// </summary>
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
        public virtual Prt_Pro SelectedItems
        {
            get { return _SelectedItems; }
            set
            {
                _SelectedItems = value;
                this.RaisePropertyChanged(x => x.SelectedItems);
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
        /// Getter returns the field initialised at declaration, so the tree list is never null
        /// before the first load. `PreberiPrtNivo` replaces the field directly and raises this name
        /// itself once row icons are set.
        /// </summary>
        public virtual ObservableCollection<Prt_Nivo> PrtNivo
        {
            get
            {
                return _PrtNivo;
            }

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
        /// `PreberiPrtNivoDetail` writes the backing field without raising.
        /// `OsveziPrtNivoPoPreracunu` assigns through this setter so the grid is told to re-read.
        /// </summary>
        public virtual ObservableCollection<Prt_Nivo> PrtNivoDet
        {
            get
            {
                return _PrtNivoDet;
            }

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
        /// Bound to the add/edit dialog, which gets these values through its own view model on each
        /// loop pass.
        /// </summary>
        public virtual double DialogHeight
        {
            get { return _DialogHeight; }
            set
            {
                _DialogHeight = value;
                this.RaisePropertyChanged(x => x.DialogHeight);
            }
        }
        public virtual double DialogWidth
        {
            get { return _DialogWidth; }
            set
            {
                _DialogWidth = value;
                this.RaisePropertyChanged(x => x.DialogWidth);
            }
        }
        public virtual string SeznamPostavkTip
        {
            get { return _SeznamPostavkTip; }
            set
            {
                _SeznamPostavkTip = value;
                this.RaisePropertyChanged(x => x.SeznamPostavkTip);
            }
        }
        public virtual int SeznamPostavkIzbraniWeb
        {
            get { return _SeznamPostavkIzbraniWeb; }
            set
            {
                _SeznamPostavkIzbraniWeb = value;
                this.RaisePropertyChanged(x => x.SeznamPostavkIzbraniWeb);
            }
        }
        public virtual int ListboxIzvor
        {
            get { return _ListboxIzvor; }
            set
            {
                _ListboxIzvor = value;
                this.RaisePropertyChanged(x => x.ListboxIzvor);
            }
        }
        public virtual int? SeznamPostavkIdDok
        {
            get { return _SeznamPostavkIdDok; }
            set
            {
                _SeznamPostavkIdDok = value;
                this.RaisePropertyChanged(x => x.SeznamPostavkIdDok);
            }
        }
        public virtual string SeznamPostavkDokName
        {
            get { return _SeznamPostavkDokName; }
            set
            {
                _SeznamPostavkDokName = value;
                this.RaisePropertyChanged(x => x.SeznamPostavkDokName);
            }
        }
        public virtual ObservableCollection<Prt_Nivo> SeznamPostavkNivo
        {
            get { return _SeznamPostavkNivo; }
            set
            {
                _SeznamPostavkNivo = value;
                this.RaisePropertyChanged(x => x.SeznamPostavkNivo);
            }
        }
        public virtual ObservableCollection<Prt_Nivo> ocPovezanePostavke
        {
            get { return _ocPovezanePostavke; }
            set
            {
                _ocPovezanePostavke = value;
                this.RaisePropertyChanged(x => x.ocPovezanePostavke);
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
        /// Plain virtual auto-property. In the generated POCO subclass it raises change
        /// notification on its own.
        /// </summary>
        public virtual int Delay { get; set; }
        private readonly static NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Looked up from the service container on every access, so each show, set-state and hide
        /// call reaches whatever splash service the view registered.
        /// </summary>
        public virtual ISplashScreenService SplashScreenService { get { return this.GetService<ISplashScreenService>(); } }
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
        public virtual bool ToggleSwitchEnabled
        {
            get { return _ToggleSwitchEnabled; }
            set
            {
                _ToggleSwitchEnabled = value;
                this.RaisePropertyChanged(x => x.ToggleSwitchEnabled);
            }
        }
        public virtual bool isWizardEnabled
        {
            get { return _isWizardEnabled; }
            set
            {
                _isWizardEnabled = value;
                this.RaisePropertyChanged(x => x.isWizardEnabled);
            }
        }
        public virtual bool AvtOdpriWizard
        {
            get { return _AvtOdpriWizard; }
            set
            {
                _AvtOdpriWizard = value;
                this.RaisePropertyChanged(x => x.AvtOdpriWizard);
            }
        }
        public virtual bool PrikazNivojev
        {
            get { return _PrikazNivojev; }
            set
            {
                _PrikazNivojev = value;
                this.RaisePropertyChanged(x => x.PrikazNivojev);
            }
        }
        public virtual bool DragDropNivo
        {
            get { return _DragDropNivo; }
            set
            {
                _DragDropNivo = value;
                this.RaisePropertyChanged(x => x.DragDropNivo);
            }
        }
        public virtual bool isPopUp
        {
            get { return _isPopUp; }
            set
            {
                _isPopUp = value;
                this.RaisePropertyChanged(x => x.isPopUp);
            }
        }
        public virtual bool isPovChecked
        {
            get { return _isPovChecked; }
            set
            {
                _isPovChecked = value;
                this.RaisePropertyChanged(x => x.isPovChecked);
            }
        }
        public virtual string PovEM
        {
            get { return _PovEM; }
            set
            {
                _PovEM = value;
                this.RaisePropertyChanged(x => x.PovEM);
            }
        }
        public virtual string PovWBS
        {
            get { return _PovWBS; }
            set
            {
                _PovWBS = value;
                this.RaisePropertyChanged(x => x.PovWBS);
            }
        }
        public virtual string PovOpis
        {
            get { return _PovOpis; }
            set
            {
                _PovOpis = value;
                this.RaisePropertyChanged(x => x.PovOpis);
            }
        }
        public virtual int PovIDNivo
        {
            get { return _PovIDNivo; }
            set
            {
                _PovIDNivo = value;
                this.RaisePropertyChanged(x => x.PovIDNivo);
            }
        }
        public virtual int PovIDS_NivoPovTip
        {
            get { return _PovIDS_NivoPovTip; }
            set
            {
                _PovIDS_NivoPovTip = value;
                this.RaisePropertyChanged(x => x.PovIDS_NivoPovTip);
            }
        }
        public virtual decimal PovKol
        {
            get { return _PovKol; }
            set
            {
                _PovKol = value;
                this.RaisePropertyChanged(x => x.PovKol);
            }
        }
        public virtual string pEditBarva
        {
            get { return _pEditBarva; }
            set
            {
                _pEditBarva = value;
                this.RaisePropertyChanged(x => x.pEditBarva);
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
        public virtual List<string> NivoPopProcLasEdit
        {
            get { return _NivoPopProcLasEdit; }
            set
            {
                _NivoPopProcLasEdit = value;
                this.RaisePropertyChanged(x => x.NivoPopProcLasEdit);
            }
        }
        public virtual List<string> NivoDDVProcLasEdit
        {
            get { return _NivoDDVProcLasEdit; }
            set
            {
                _NivoDDVProcLasEdit = value;
                this.RaisePropertyChanged(x => x.NivoDDVProcLasEdit);
            }
        }
        public virtual List<string> NivoOpomEdit
        {
            get { return _NivoOpomEdit; }
            set
            {
                _NivoOpomEdit = value;
                this.RaisePropertyChanged(x => x.NivoOpomEdit);
            }
        }
        public virtual List<string> NivoCenaPonBrezPopLas_Lock
        {
            get { return _NivoCenaPonBrezPopLas_Lock; }
            set
            {
                _NivoCenaPonBrezPopLas_Lock = value;
                this.RaisePropertyChanged(x => x.NivoCenaPonBrezPopLas_Lock);
            }
        }
        public virtual List<string> NivoPopProcLasLock
        {
            get { return _NivoPopProcLasLock; }
            set
            {
                _NivoPopProcLasLock = value;
                this.RaisePropertyChanged(x => x.NivoPopProcLasLock);
            }
        }
        public virtual List<string> NivoDDVProcLasLock
        {
            get { return _NivoDDVProcLasLock; }
            set
            {
                _NivoDDVProcLasLock = value;
                this.RaisePropertyChanged(x => x.NivoDDVProcLasLock);
            }
        }
        public virtual List<string> NivoOpomLock
        {
            get { return _NivoOpomLock; }
            set
            {
                _NivoOpomLock = value;
                this.RaisePropertyChanged(x => x.NivoOpomLock);
            }
        }
        public virtual List<string> NivoTreeEdit
        {
            get { return _NivoTreeEdit; }
            set
            {
                _NivoTreeEdit = value;
                this.RaisePropertyChanged(x => x.NivoTreeEdit);
            }
        }
        public virtual List<string> NivoTreeLock
        {
            get { return _NivoTreeLock; }
            set
            {
                _NivoTreeLock = value;
                this.RaisePropertyChanged(x => x.NivoTreeLock);
            }
        }
        public virtual List<string> NivoTreeAdmPodEdit
        {
            get { return _NivoTreeAdmPodEdit; }
            set
            {
                _NivoTreeAdmPodEdit = value;
                this.RaisePropertyChanged(x => x.NivoTreeAdmPodEdit);
            }
        }
        public virtual List<string> NivoTreeAdmPodLock
        {
            get { return _NivoTreeAdmPodLock; }
            set
            {
                _NivoTreeAdmPodLock = value;
                this.RaisePropertyChanged(x => x.NivoTreeAdmPodLock);
            }
        }
        public virtual List<string> CenaPonBrezPopLasEdit
        {
            get { return _CenaPonBrezPopLasEdit; }
            set
            {
                _CenaPonBrezPopLasEdit = value;
                this.RaisePropertyChanged(x => x.CenaPonBrezPopLasEdit);
            }
        }
        /// <summary>
        /// Decrypts the configuration value that lists the row types allowed in a Popis. The
        /// constructor uses it.
        /// </summary>
        SymCryptography cr = new SymCryptography();
        private ObservableCollection<Prt_Nivo> _PrtNivoDet = new ObservableCollection<Prt_Nivo>();
        private ObservableCollection<Prt_Nivo> _PrtNivo = new ObservableCollection<Prt_Nivo>();
        /// <summary>
        /// Sets defaults through the backing fields, so no notifications fire before the view
        /// binds. Then it loads units, allowed row types and web sources. If the appSettings key
        /// read here is missing, the indexer returns null and `.ToString()` throws, so the view
        /// model cannot be created.
        /// </summary>
        public PopisiViewModel()
        {
            nlog.Info("Odpiranje_PopisiViewModel");
                this._isNivoReadonly = true;
                this._isNivoDetReadonly = true;
                this._isPrintConfirmed = false;
                this._isWizardEnabled = true;
                this._AvtOdpriWizard = false;
                this._PrikazNivojev = true;
                this._DragDropNivo = true;
                this._isPopUp = false;
                this._PrikaziBarvoKoloneDet = false;
                this._PrikaziBarvoKoloneTree = false;
                this._isPovChecked = true;
                // Selections are set through the properties so the grids bind to these instances
                // from the start. Later code indexes them without creating them again.
                this.SelectedPrtNivo = new ObservableCollection<Prt_Nivo>();
                this.SelectedPrtNivoDet = new ObservableCollection<Prt_Nivo>();
                this.SelectedPrtNivoDetTip1 = new ObservableCollection<Prt_Nivo>();
                this.pEditBarva = "Khaki";
                // The allowed row types come from a decrypted comma-free setting string passed to
                // `DataAccess`. The view model cannot know which types appear until that call
                // returns.
                this.lMerEnote = DataAccess.PreberiMerEnote();
                this.lNivoPostTip = DataAccess.PreberiPrtNivoPostTip(cr.Decrypt(System.Configuration.ConfigurationManager.AppSettings["PRT_S_NivoPostTip_Popis_Dovoljeni"].ToString()));
                // Fills `lWeb`, `lMasterWebDemo` and `lMasterWeb` before any dialog needs them.
                PreberiWeb();
                this.ListboxIzvor = 0;
                this._SeznamPostavkNivo = null;
                // The local source is the default, so item search and list refresh work before any
                // web source is chosen.
                this._SeznamPostavkTip = "Lokalno";
                this._DialogHeight = 920;
                this._DialogWidth = 1100;
        }

        /// <summary>
        /// Both back commands step back in the navigation service provided by the base view model.
        /// </summary>
        public virtual void PojdiNazaj1()
        {
            NavigationService1.GoBack();
        }
        public event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyRaised(string propertyname)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }

        public static PonudbeViewModel Create()
        {
            return ViewModelSource.Create(() => new PonudbeViewModel());
        }

        /// <summary>
        /// The POCO subclass supplies this null-returning getter. `PreferParents` makes it look for
        /// the dispatcher in a parent view model before this one.
        /// </summary>
        [ServiceProperty(SearchMode = ServiceSearchMode.PreferParents)]
        protected virtual IDispatcherService DispatcherService { get { return null; } }

        /// <summary>
        /// The generated subclass fills these service properties too, resolving each service
        /// registered on the view by type. The null returns are never the runtime values.
        /// </summary>
        public virtual IMessageBoxService MessageBoxService { get { return null; } }
        public virtual IOpenFileDialogService OpenFileDialogService { get { return null; } }
        public virtual ISaveFileDialogService SaveFileDialogService { get { return null; } }
        public virtual IDataErrorInfo DataErrorInfo { get { return null; } }

        /// <summary>
        /// Each dialog service is looked up by the key under which the view registered it.
        /// `TiskajDokument` picks one of the first three by report name, and the others serve RTF
        /// editing, row entry and item search.
        /// </summary>
        protected IDialogService DialogServiceParametri
        {
            get { return GetService<IDialogService>("DialogParametri"); }
        }
        protected IDialogService DialogServiceParametriPrvaStran
        {
            get { return GetService<IDialogService>("DialogParametriPrvaStran"); }
        }

        protected IDialogService DialogServiceParametriRekapitulacija
        {
            get { return GetService<IDialogService>("DialogParametriRekapitulacija"); }
        }
        protected IDialogService DialogServiceRTF
        {
            get { return GetService<IDialogService>("dialogRTF"); }
        }
        protected IDialogService DialogServiceNivoDodaj
        {
            get { return GetService<IDialogService>("dialogPrt_Nivo_Dodaj"); }
        }
        protected IDialogService DialogSeznamPostavkIsci
        {
            get { return GetService<IDialogService>("DialogSeznamPostavkIsci"); }
        }
        /// <summary>
        /// Lets the view model close the dialog window that hosts it. `ZapriTrenutniDialog` uses
        /// it.
        /// </summary>
        protected virtual ICurrentDialogService DialogWindowService { get { return null; } }

        public virtual void PojdiNazaj()
        {
            NavigationService1.GoBack();
        }

        /// <summary>
        /// Opens one SQLite connection, reads the twelve edit/lock attribute lists for the given
        /// document id and closes the connection in `finally`, even if a read fails. A failure is
        /// logged only: the lists read before it keep their new values and the rest keep their old
        /// ones.
        /// </summary>
        public virtual void NastaviAtribute(int idDok)
        {
            SQLite.SQLiteConnection dbConnection = mFunctions.SQLConnection();
            try
            {
                _NivoPopProcLasEdit = mFunctions.PreberiAtributDokumenta(idDok, "Nivo_PopProcLas_Edit", dbConnection);
                _NivoDDVProcLasEdit = mFunctions.PreberiAtributDokumenta(idDok, "Nivo_DDVProcLas_Edit", dbConnection);
                _NivoOpomEdit = mFunctions.PreberiAtributDokumenta(idDok, "Nivo_Opom_Edit", dbConnection);
                _NivoCenaPonBrezPopLas_Lock = mFunctions.PreberiAtributDokumenta(idDok, "CenaPonBrezPopLas_Lock", dbConnection);
                _NivoPopProcLasLock = mFunctions.PreberiAtributDokumenta(idDok, "Nivo_PopProcLas_Lock", dbConnection);
                _NivoDDVProcLasLock = mFunctions.PreberiAtributDokumenta(idDok, "Nivo_DDVProcLas_Lock", dbConnection);
                _NivoOpomLock = mFunctions.PreberiAtributDokumenta(idDok, "Nivo_Opom_Lock", dbConnection);
                _NivoTreeEdit = mFunctions.PreberiAtributDokumenta(idDok, "Nivo_Tree_Edit", dbConnection);
                _NivoTreeLock = mFunctions.PreberiAtributDokumenta(idDok, "Nivo_Tree_Lock", dbConnection);
                _NivoTreeAdmPodEdit = mFunctions.PreberiAtributDokumenta(idDok, "Nivo_TreeAdmPod_Edit", dbConnection);
                _NivoTreeAdmPodLock = mFunctions.PreberiAtributDokumenta(idDok, "Nivo_TreeAdmPod_Lock", dbConnection);
                _CenaPonBrezPopLasEdit = mFunctions.PreberiAtributDokumenta(idDok, "CenaPonBrezPopLas_Edit", dbConnection);
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "NastaviAtribute");
            }
            finally
            {
                dbConnection.Close();
            }
        }

        /// <summary>
        /// Recalculates the whole document in the database, then refreshes the rows on screen
        /// without replacing them. The splash screen is hidden on both the success and the error
        /// path. With no document selected it does nothing.
        /// </summary>
        public virtual void PreracunajDokument()
        {
            if (SelectedItemsDok != null)
            {
                try
                {
                    nlog.Info(string.Format("PreracunPopisa_Start_IDDOk:{0}", SelectedItemsDok._id));
                    SplashScreenService.ShowSplashScreen();
                    SplashScreenService.SetSplashScreenState(Properties.Resources.SplashScreenCalculating);
                    int _tmp_idDok = SelectedItemsDok._id;
                    DataAccess.PreracunProjekta(SelectedItemsDok._id);
                    // Only field values are merged, so grid selection and expanded nodes survive
                    // the recalculation.
                    nlog.Info(string.Format("PreracunPopisa_OsveževanjePodatkov_IDDOk:{0}", SelectedItemsDok._id));
                    OsveziPrtNivoPoPreracunu();
                    SplashScreenService.HideSplashScreen();
                    nlog.Info(string.Format("PreracunPopisa_Konec_IDDOk:{0}", SelectedItemsDok._id));
                }
                catch (Exception ex)
                {
                    SplashScreenService.HideSplashScreen();
                    nlog.Error(ex, "PopisiViewModel_PreracunajPopis");
                    MessageBoxService.ShowMessage(ex.Message);
                }
            }
        }
        /// <summary>
        /// Asks for an `.xlsm` target, then hands project id, document id and path to the exporter
        /// along with the message and splash services so it can report progress. The default name
        /// is a resource prefix, the row id and the document key: id 15 with key 3 gives
        /// `&lt;prefix&gt;_ID15_Key3`.
        /// </summary>
        public virtual void IzvoziDokumentXLS()
        {
            if (SelectedItemsDok != null)
            {
                try
                {
                    SaveFileDialogService.Title = Properties.Resources.ExportXLSServiceTitle;
                    SaveFileDialogService.DefaultExt = "xlsm";
                    SaveFileDialogService.DefaultFileName = string.Format("{0}_ID{1}_Key{2}", Properties.Resources.FormPopisiXLSKreirajXLSDefaultImeDatoteke, SelectedItemsDok._id, SelectedItemsDok.IDDok); 
                    bool? result = SaveFileDialogService.ShowDialog();
                    if (result == true)
                    {
                        nlog.Info(string.Format("IzvozXLS_Start_IDDOk:{0}", SelectedItemsDok._id));
                        SplashScreenService.ShowSplashScreen();
                        SplashScreenService.SetSplashScreenState(Properties.Resources.SplashScreenExporting);
                        // `.Value` throws `InvalidOperationException` when the document has no
                        // parent project. The catch below hides the splash and shows that message.
                        ExportPon2XLS.IzvozDokumentaXLS(SelectedItemsDok._id_IDPro_parent.Value, SelectedItemsDok._id, SaveFileDialogService.GetFullFileName(), MessageBoxService, SplashScreenService, "Popis");
                        SplashScreenService.HideSplashScreen();
                        nlog.Info(string.Format("IzvozXLS_Konec_IDDOk:{0}", SelectedItemsDok._id));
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
        /// Exports the empty Popis template. The exporter gets only the path; the selected document
        /// supplies just the default file name and the log entries.
        /// </summary>
        public virtual void IzvoziDokumentXLSPopisTemplate()
        {
                try
                {
                    SaveFileDialogService.Title = Properties.Resources.ExportXLSServiceTitle;
                    SaveFileDialogService.DefaultExt = "xlsm";
                    SaveFileDialogService.DefaultFileName = string.Format("{0}_ID{1}", Properties.Resources.PopisIzvozXLSTemplateDokIme, SelectedItemsDok.IDDok);
                    bool? result = SaveFileDialogService.ShowDialog();
                    if (result == true)
                    {
                        nlog.Info(string.Format("IzvozXLSPopis_Start_IDDOk:{0}", SelectedItemsDok._id));
                        SplashScreenService.ShowSplashScreen();
                        SplashScreenService.SetSplashScreenState(Properties.Resources.SplashScreenExporting);
                        ExportPon2XLS.IzvozPopisTemplateXLS(SaveFileDialogService.GetFullFileName(), MessageBoxService, SplashScreenService);
                        SplashScreenService.HideSplashScreen();
                        nlog.Info(string.Format("IzvozXLSPopis_Konec_IDDOk:{0}", SelectedItemsDok._id));
                    }
                }
                catch (Exception ex)
                {
                    nlog.Error(ex, "IzvoziDokumentXLSPopisTemplate");
                    SplashScreenService.HideSplashScreen();
                    MessageBoxService.ShowMessage(ex.Message);
                }
        }
        /// <summary>
        /// Writes the given report to a PDF chosen by the user, then offers to open it.
        /// `Process.Start` with a file path opens it in the program associated with `.pdf`.
        /// </summary>
        public void IzvozPorocilaPDF(PrintPrtNivoDetail_txt report)
        {
            try
            {
                SaveFileDialogService.Title = Properties.Resources.ExportPDFServiceTitle;
                SaveFileDialogService.DefaultExt = "pdf";
                SaveFileDialogService.DefaultFileName = string.Format("{0}_ID{1}_Key{2}", Properties.Resources.FormPopisiXLSKreirajXLSDefaultImeDatoteke, SelectedItemsDok._id, SelectedItemsDok.IDDok);
                bool? result = SaveFileDialogService.ShowDialog();
                if (result == true)
                {
                    // The second argument is passed as `true`. `export.Export` then writes the
                    // file to the chosen path.
                    PdfStreamingExporter export = new PdfStreamingExporter(report, true);
                    try
                    {
                        export.Export(SaveFileDialogService.GetFullFileName());
                        if (MessageBox.Show(Properties.Resources.exportXLSMsgBoxKoncanIzvoz, "", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                        {
                            if (File.Exists(SaveFileDialogService.GetFullFileName()))
                            {
                                Process.Start(SaveFileDialogService.GetFullFileName());
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Inner failures are re-thrown as a plain `Exception` with the same
                        // message. They end in the outer catch, which only logs, so the user sees
                        // no error box here.
                        throw new Exception(ex.Message);
                    }
                    finally
                    {
                        export = null;
                        report = null;
                    }
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "IzvozPorocilaPDF");
            }
        }
        /// <summary>
        /// Imports rows from a user-chosen XLS into the selected document and recalculates only
        /// when the importer reports success. A cancelled file dialog does nothing.
        /// </summary>
        public virtual void UvoziDokumentXLS()
        {
            if (SelectedItemsDok != null)
            {
                try
                {
                    OpenFileDialogService.Title = Properties.Resources.ImportXLSServiceTitle;
                    bool? result = OpenFileDialogService.ShowDialog();
                    if (result == true)
                    {
                        nlog.Info(string.Format("UvozXLS_Start_IDDOk:{0}", SelectedItemsDok._id));
                        SplashScreenService.ShowSplashScreen();
                        SplashScreenService.SetSplashScreenState(Properties.Resources.SplashScreenImporting);
                        bool uspesenUvoz = ImportPonFromXLS.UvozDokumentaXLS(SelectedItemsDok._id, OpenFileDialogService.GetFullFileName(), MessageBoxService, SplashScreenService, "Popis");
                        SplashScreenService.HideSplashScreen();
                        nlog.Info(string.Format("UvozXLS_Konec_IDDOk:{0}", SelectedItemsDok._id));
                        if (uspesenUvoz)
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
        /// Reads rows from a template XLS, lets the user tick rows in an import dialog, then
        /// inserts the ticked rows into the document in one transaction and reloads and
        /// recalculates. The same connection serves reading and writing and is closed in `finally`
        /// whatever happens.
        /// </summary>
        public virtual void UvoziDokumentXLSPopisTemplate()
        {
            if (SelectedItemsDok != null)
            {
                ObservableCollection<Prt_Nivo> prtNivoI = new ObservableCollection<Prt_Nivo>();
                UvozDat_Objekti uvoziObjekt = new UvozDat_Objekti();
                SQLite.SQLiteConnection dbConnection = mFunctions.SQLConnection();
                try
                {
                    OpenFileDialogService.Title = Properties.Resources.ImportXLSServiceTitle;
                    bool? result = OpenFileDialogService.ShowDialog();
                    if (result == true)
                    {
                        nlog.Info(string.Format("UvoziDokumentXLSPopisTemplate_Start_IDDOk:{0}", SelectedItemsDok._id));
                        SplashScreenService.ShowSplashScreen();
                        SplashScreenService.SetSplashScreenState(Properties.Resources.SplashScreenImporting);
                        prtNivoI = ImportPonFromXLS.UvozDokumentaXLSTemplatePopis(SelectedItemsDok._id, OpenFileDialogService.GetFullFileName(), MessageBoxService, SplashScreenService, dbConnection);
                        // The importer receives the splash service and may already have hidden it,
                        // so hiding is done only if it is still active.
                        if (SplashScreenService.IsSplashScreenActive)
                        {
                            SplashScreenService.HideSplashScreen();
                        }
                        // The import window is modal: `ShowDialog` returns only after the user
                        // closes it. `PritisnilOK` tells whether to continue.
                        var vmImport = ViewModelSource.Create(() => new PRT_DokImportViewModel());
                        vmImport.ParentViewModel = this;
                        vmImport.PrtNivo = prtNivoI;
                        PRT_DokImportView formImport = new PRT_DokImportView();
                        formImport.DataContext = vmImport;
                        formImport.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        formImport.WindowState = WindowState.Normal;
                        formImport.ShowDialog();
                        if (vmImport.PritisnilOK)
                        {
                            SplashScreenService.ShowSplashScreen();
                            SplashScreenService.SetSplashScreenState(Properties.Resources.UvozDokumentaSplashScreenUvozOznPostavk);

                            // Casts of the nullable project and key throw when they are empty, and
                            // the exception ends the import before the transaction starts.
                            int tmp_IDPro_parent = (int)SelectedItemsDok._id_IDPro_parent;
                            int _idDok = SelectedItemsDok._id;
                            int tmp_IDDok = (int)SelectedItemsDok.IDDok;

                            // Two separate maxima are needed: one for sort order (`Zap`) and one
                            // for row ids (`IDNivo`). For example, existing rows with highest
                            // `Zap` 7 and highest `IDNivo` 40 start numbering at `Zap` 8 and from
                            // id 40. With no rows both start at 1.
                            Prt_Nivo najvisjanivo = dbConnection.Table<Prt_Nivo>().Where(n1 => n1._id_IDDok_parent == _idDok).OrderByDescending(o => o.Zap).FirstOrDefault();
                            Prt_Nivo najvisjanivo_idnivo = dbConnection.Table<Prt_Nivo>().Where(n1 => n1._id_IDDok_parent == _idDok).OrderByDescending(o => o.IDNivo).FirstOrDefault();
                            int _tmpZap = najvisjanivo != null ? (int)najvisjanivo.Zap + 1 : 1;
                            int _tmpidnivo = najvisjanivo_idnivo != null ? (int)najvisjanivo_idnivo.IDNivo : 1;
                            // `preberiIDNivo` and `listIDNivo` are handed to every insert call.
                            // Rows whose source `IDNivo` is already in `preberiIDNivo` are
                            // skipped, so a row is not inserted twice if an earlier call already
                            // handled it. `listIDNivo` records old-to-new id pairs.
                            List<int> preberiIDNivo = new List<int>();
                            List<PrtNivo_Obdelani> listIDNivo = new List<PrtNivo_Obdelani>();
                            dbConnection.BeginTransaction();
                            // Ticked rows are inserted in their template order (`ZapDok`). The two
                            // counters go by `ref` so each insert continues numbering where the
                            // previous one stopped.
                            foreach (Prt_Nivo n in vmImport.PrtNivo.Where(z => z.IsChecked == true).OrderBy(o => o.ZapDok))
                            {
                                if (!preberiIDNivo.Contains((int)n.IDNivo))
                                {
                                    // Rows of type `Nivo` are imported without a parent id. Other
                                    // rows keep the parent id they had in the file.
                                    int? _idnivoprej = n.IDS_NivoTip == (int)DataAccess.NivoTip.Nivo ? null : n.IDNivoPrej;
                                    bool jeok = DataAccess.PRT_DokImportNivo(n, preberiIDNivo, listIDNivo, _idDok, tmp_IDPro_parent, ref _tmpZap, vmImport.PrtNivo, dbConnection, _idnivoprej, ref _tmpidnivo, tmp_IDDok);
                                }
                            }
                            nlog.Info(string.Format("UvozProjekta_ProjektUvozen, Sledi vpis procentnih postavk"));
                            dbConnection.Commit();
                            if (SplashScreenService.IsSplashScreenActive)
                            {
                                SplashScreenService.HideSplashScreen();
                            }
                            // Reloads the tree (`false` = no single-record mode) before
                            // recalculating, because `OsveziPrtNivoPoPreracunu` updates only rows
                            // already present in `_PrtNivo`.
                            PreberiPrtNivo(false);
                            PreracunajDokument();
                        }
                        nlog.Info(string.Format("UvoziDokumentXLSPopisTemplate_Konec_IDDOk:{0}", SelectedItemsDok._id));
                    }
                }
                catch (Exception ex)
                {
                    nlog.Error(ex, "UvoziDokumentXLSPopisTemplate_Error");
                    SplashScreenService.HideSplashScreen();
                    MessageBoxService.ShowMessage(ex.Message);
                }
                finally
                {
                    dbConnection.Close();
                }
            }
        }
        /// <summary>
        /// Large-file XLS import. The importer runs its own file dialog and progress using the
        /// services and this view model passed in; this method only recalculates when it returns
        /// true. A missing document or project throws and is shown as a message.
        /// </summary>
        public virtual void UvoziXLSVelikDokument()
        {
            try
            {
                bool uspesenUvoz = ImportXLS.UvozDokumentaXLS((int)SelectedItemsDok._id_IDPro_parent, SelectedItemsDok, MessageBoxService, SplashScreenService, OpenFileDialogService, "Popis", this, false);
                if (uspesenUvoz)
                {
                    PreracunajDokument();
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "UvoziXLSVelikDokument");
                MessageBoxService.ShowMessage(ex.Message);
            }
        }
        /// <summary>
        /// Imports rows and row links from a zip holding one XML file. The first archive entry is
        /// extracted to a `Working` folder, parsed into rows and deleted. The user ticks rows in
        /// the import dialog, and the ticked rows and their links are written in one transaction,
        /// followed by a reload and recalculation.
        /// </summary>
        public virtual void UvoziDokumentXML()
        {
            if (SelectedItemsDok != null)
            {
                string filename = "";
                ObservableCollection<Prt_Nivo> prtNivoI = new ObservableCollection<Prt_Nivo>();
                UvozDat_Objekti uvoziObjekt = new UvozDat_Objekti();
                SQLite.SQLiteConnection dbConnection = mFunctions.SQLConnection();
                try
                {
                    OpenFileDialogService.Title = Properties.Resources.UvozDokumentaIzborDatoteke;
                    bool? result = OpenFileDialogService.ShowDialog();
                    if (result == true)
                    {
                        nlog.Info(string.Format("UvozProjektaXML_zacetek uvoza. Datoteka je izbrana."));
                        SplashScreenService.ShowSplashScreen();
                        SplashScreenService.SetSplashScreenState(Properties.Resources.UvozDokumentaSplashScreenUvozDatoteke);
                        IFileInfo fileinfo = OpenFileDialogService.File;
                        // `Path.Combine` with one argument returns it as is, so this is the
                        // directory and file name joined with a backslash.
                        string chFile = Path.Combine(fileinfo.DirectoryName + "\\" + fileinfo.Name);
                        // Extraction goes under the process's current directory, which depends on
                        // how the application was started.
                        string extractdir = Environment.CurrentDirectory + @"\Working";
                        using (ZipFile zip = ZipFile.Read(chFile))
                        {
                            ZipEntry e = zip[0];
                            if (e != null)
                            {
                                // The resolved entry path must begin with the extraction root plus
                                // a trailing separator, or the import stops. An entry named
                                // `..\a.xml` resolves outside `Working` and is rejected. The added
                                // separator stops a sibling folder such as `WorkingOld` from
                                // passing the prefix test.
                                string extractroot = Path.GetFullPath(extractdir).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                                string tmpfilename = Path.GetFullPath(Path.Combine(extractdir, e.FileName));
                                if (!tmpfilename.StartsWith(extractroot, StringComparison.OrdinalIgnoreCase))
                                {
                                    throw new InvalidDataException(string.Format("Invalid entry name in archive: {0}", e.FileName));
                                }
                                filename = tmpfilename;
                                // Any file left at that path from an earlier import is removed
                                // first, so extraction does not meet an existing file.
                                if (File.Exists(tmpfilename))
                                {
                                    File.Delete(tmpfilename);
                                }
                                e.ExtractWithPassword(extractdir, "ZIP_PASSWORD_PLACEHOLDER");
                                // The parser returns the rows for the import dialog plus the
                                // project/document structure whose link records are replayed after
                                // the insert.
                                uvoziObjekt = mFunctions.PRT_DokImport_VrniPRT_Nivo(tmpfilename, false);
                                prtNivoI = uvoziObjekt.PrtNivoI;
                                if (File.Exists(filename))
                                {
                                    System.IO.File.Delete(filename);
                                }
                            }
                        }
                        if (SplashScreenService.IsSplashScreenActive)
                        {
                            SplashScreenService.HideSplashScreen();
                        }
                        var vmImport = ViewModelSource.Create(() => new PRT_DokImportViewModel());
                        vmImport.ParentViewModel = this;
                        vmImport.PrtNivo = prtNivoI;
                        PRT_DokImportView formImport = new PRT_DokImportView();
                        formImport.DataContext = vmImport;
                        formImport.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        formImport.WindowState = WindowState.Normal;
                        formImport.ShowDialog();
                        if (vmImport.PritisnilOK)
                        {
                            SplashScreenService.ShowSplashScreen();
                            SplashScreenService.SetSplashScreenState(Properties.Resources.UvozDokumentaSplashScreenUvozOznPostavk);

                            int tmp_IDPro_parent = (int)SelectedItemsDok._id_IDPro_parent;
                            int _idDok = SelectedItemsDok._id;
                            int tmp_IDDok = (int)SelectedItemsDok.IDDok;

                            Prt_Nivo najvisjanivo = dbConnection.Table<Prt_Nivo>().Where(n1 => n1._id_IDDok_parent == _idDok).OrderByDescending(o => o.Zap).FirstOrDefault();
                            Prt_Nivo najvisjanivo_idnivo = dbConnection.Table<Prt_Nivo>().Where(n1 => n1._id_IDDok_parent == _idDok).OrderByDescending(o => o.IDNivo).FirstOrDefault();
                            int _tmpZap = najvisjanivo != null ? (int)najvisjanivo.Zap + 1 : 1;
                            int _tmpidnivo = najvisjanivo_idnivo != null ? (int)najvisjanivo_idnivo.IDNivo : 1;
                            List<int> preberiIDNivo = new List<int>();
                            List<PrtNivo_Obdelani> listIDNivo = new List<PrtNivo_Obdelani>();
                            dbConnection.BeginTransaction();
                            // Unlike the template import, ticked rows are inserted in `Sif` order.
                            foreach (Prt_Nivo n in vmImport.PrtNivo.Where(z => z.IsChecked == true).OrderBy(o => o.Sif))
                            {
                                if (!preberiIDNivo.Contains((int)n.IDNivo))
                                {
                                    int? _idnivoprej = n.IDS_NivoTip == (int)DataAccess.NivoTip.Nivo ? null : n.IDNivoPrej;
                                    bool jeok = DataAccess.PRT_DokImportNivo(n, preberiIDNivo, listIDNivo, _idDok, tmp_IDPro_parent, ref _tmpZap, vmImport.PrtNivo, dbConnection, _idnivoprej, ref _tmpidnivo, tmp_IDDok);
                                }
                            }
                            nlog.Info(string.Format("UvozProjekta_ProjektUvozen, Sledi vpis procentnih postavk"));

                            // Replays the file's row links using the old-to-new id pairs collected
                            // during insertion. A link from old 12 to old 30, where 12 became 105
                            // and 30 became 118, is stored as 105 to 118. A link is skipped when
                            // either end was not ticked and therefore not imported.
                            foreach (Prt_Pro p in uvoziObjekt.PrtProList.Prt_Pro)
                            {
                                foreach (Prt_Dok d in p.Prt_Dok)
                                {
                                    foreach (PRT_NivoPov np in d.PRT_NivoPov)
                                    {
                                        var _tmp_iz = listIDNivo.Where(o => o.IDNivo == np.IDNivo_IZ).FirstOrDefault();
                                        var _tmp_na = listIDNivo.Where(o => o.IDNivo == np.IDNivo_NA).FirstOrDefault();
                                        if (_tmp_iz != null && _tmp_na != null)
                                        {
                                            PRT_NivoPov newNivoPov = new PRT_NivoPov();
                                            newNivoPov._id_IDDok_parent = _idDok;
                                            newNivoPov.IDNivoPov = np.IDNivoPov;
                                            newNivoPov.IDNivo_IZ = _tmp_iz.IDNivoNov;
                                            newNivoPov.IDNivo_NA = _tmp_na.IDNivoNov;
                                            newNivoPov.IDS_NivoPovTip = np.IDS_NivoPovTip;
                                            dbConnection.Insert(newNivoPov);
                                        }
                                    }
                                }
                            }
                            // Rows and links are committed together, after both loops have
                            // finished.
                            dbConnection.Commit();
                            if (SplashScreenService.IsSplashScreenActive)
                            {
                                SplashScreenService.HideSplashScreen();
                            }
                            PreberiPrtNivo(false);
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
                finally
                {
                    dbConnection.Close();
                }
            }
        }
        /// <summary>
        /// One inserted row: its id in the imported file (`IDNivo`) and the id it received in this
        /// document (`IDNivoNov`).
        /// </summary>
        public class PrtNivo_Obdelani
        {
            public int IDNivo { get; set; }
            public int _id { get; set; }
            public int IDNivoNov { get; set; }
        }
        /// <summary>
        /// Everything the XML parser returns for one file. Only `PrtNivoI` and `PrtProList` are
        /// read in this class.
        /// </summary>
        public class UvozDat_Objekti
        {
            public ObservableCollection<Prt_Nivo> PrtNivoI { get; set; }
            public Prt_ProList PrtProList { get; set; }
            public List<PRT_Nivo_TXT> lPrtNivoTxt { get; set; }
            public List<PRT_NivoWSPVred> lPrtNivoWSP { get; set; }
            public List<PRT_NivoPov> lPrtNivoPov { get; set; }
        }
        /// <summary>
        /// Used as a dialog button `Caption` so the view can show a text together with an image key
        /// such as "save" or "forward".
        /// </summary>
        public class ButtonCaption
        {
            public string Name { get; set; }
            public string ImagePath { get; set; }
        }
        /// <summary>
        /// Shows the print-parameter dialog for the named report ("PrvaStran", "Rekapitulacija" or
        /// "Podrobno"). When the user confirms, it builds the print rows into `_PrintPrtNivo` and
        /// sets `_isPrintConfirmed`. Both are set through fields without notification, so the
        /// caller reads them after this returns. Any other report name leaves `resultCommand` null,
        /// which throws and is shown as an error.
        /// </summary>
        public virtual void TiskajDokument(string Porocilo)
        {
            _isPrintConfirmed = false;
            try
            {
                nlog.Info(string.Format("Tiskanje_ZačetekPripPodatkov_IDDOk:{0}", SelectedItemsDok._id));
                var vm1 = ViewModelSource.Create(() => new PrintDialogPrtDokViewModel());
                if (SelectedPrtNivo != null)
                {
                    // The first selected tree row's `Sif` becomes the default WBS, so the report
                    // starts from the current row.
                    vm1.WBS = SelectedPrtNivo[0].Sif.ToString();
                }
                vm1.lJeziki = DataAccess.PreberiJezike();
                vm1.lStVrstic = PreberiStVrstic(0,11);
                vm1.lGlobina = PreberiStVrstic(1,8);
                // The report language defaults to the application's current culture name.
                vm1.sJezik = (System.Windows.Application.Current as App).pCulture.ToString();
                vm1.IzpisiCeneSPopustom = false;
                vm1.PrikaziDodatniOpis = false;
                vm1.PrikaziInternoOpombo = false;
                vm1.PrikaziStVrstic = 0;
                vm1.ShowRTF = false;
                vm1.IzpisiBrezCene = false;
                vm1.KlicIz = "POPIS";
                vm1.ExportPDF = false;
                vm1.MapaPDFShrani = string.Empty;
                vm1.IzpisiVse = false;
                vm1.PrikaziVrednostDokumenta = false;
                vm1.PrikaziVrednostPredizmer = false;
                vm1.PredizmereLabela = Properties.Resources.dialPrintPrt_Nivo_PrikaziPrikazPredizmer.ToString();
                vm1.IzpisiVrednostDokumentaEnabled = false;

                // The print button's action is empty; only its identity matters after the dialog
                // closes. Its `CanExecute` keeps it disabled while no language is chosen.
                var okCommand = new UICommand
                {
                    Caption = Properties.Resources.dialPrintPrt_Nivo_GumbNatisni.ToString(),
                    IsCancel = false,
                    IsDefault = true,
                    Command = new DevExpress.Mvvm.DelegateCommand<CancelEventArgs>(
                        x =>
                        {
                            return;
                        },
                        x => !string.IsNullOrEmpty(vm1.sJezik)
                    )
                };
                var natisni = okCommand;
                // The `Cancel` button returns its own command object, which is neither null nor
                // `natisni`, so the method ends quietly.
                var cancelCommand = new UICommand
                {
                    Id = System.Windows.MessageBoxResult.Cancel,
                    Caption = Properties.Resources.dialPrintPrt_Nivo_GumbCancel.ToString(),
                    IsCancel = true,
                    IsDefault = false
                };
                UICommand resultCommand = null;
                if (Porocilo == "PrvaStran")
                {
                    resultCommand = DialogServiceParametriPrvaStran.ShowDialog(
                       dialogCommands: new List<UICommand>() { natisni, cancelCommand },
                       title: Properties.Resources.dialPrintPrt_Nivo_MSG_Caption.ToString(),
                       viewModel: vm1);
                }
                if (Porocilo == "Rekapitulacija")
                {
                    resultCommand = DialogServiceParametriRekapitulacija.ShowDialog(
                       dialogCommands: new List<UICommand>() { natisni, cancelCommand },
                       title: Properties.Resources.dialPrintPrt_Nivo_MSG_Caption.ToString(),
                       viewModel: vm1);
                }
                if (Porocilo == "Podrobno")
                {
                    resultCommand = DialogServiceParametri.ShowDialog(
                        dialogCommands: new List<UICommand>() { natisni, cancelCommand },
                        title: Properties.Resources.dialPrintPrt_Nivo_MSG_Caption.ToString(),
                        viewModel: vm1);
                }
                if (resultCommand == null)
                {
                    throw new System.Exception(Properties.Resources.errTiskanjeDok);
                }
                // The dialog service returns the button object that was pressed, so a reference
                // comparison identifies the print choice.
                if (resultCommand == natisni)
                {
                    SplashScreenService.ShowSplashScreen();
                    SplashScreenService.SetSplashScreenState(Properties.Resources.PopisiIzpisiSplashScreen.ToString());
                    nlog.Info(string.Format("Tiskanje_ZačetekPripPodatkovVpisaniParametri_IDDOk:{0},Porocilo:{1},WBS:{2},Jezik:{3},IzpisiCeneSPopustom:{4},PrikaziStVrstic:{5},PrikaziDodatniOpis:{6},PrikaziInternoOpombo:{7},Globina:{8}", SelectedItemsDok._id, Porocilo, vm1.WBS, vm1.sJezik, vm1.IzpisiCeneSPopustom, vm1.PrikaziStVrstic, vm1.PrikaziDodatniOpis, vm1.PrikaziInternoOpombo, vm1.Globina));
                    _isPrintConfirmed = true;
                    // Copies every dialog choice into a parameter object, since the report builder
                    // reads parameters rather than the dialog view model. `KlicIz` is forced to
                    // "POPIS".
                    PrintPrtNivo_Parametri Parametri = new PrintPrtNivo_Parametri();
                    Parametri.WBS = vm1.WBS;
                    Parametri.sJezik = vm1.sJezik;
                    Parametri.IzpisiCeneSPopustom = vm1.IzpisiCeneSPopustom;
                    Parametri.PrikaziStVrstic = vm1.PrikaziStVrstic;
                    Parametri.PrikaziDodatniOpis = vm1.PrikaziDodatniOpis;
                    Parametri.PrikaziInternoOpombo = vm1.PrikaziInternoOpombo;
                    Parametri.Globina = vm1.Globina;
                    Parametri.ShowRTF = vm1.ShowRTF;
                    Parametri.KlicIz = "POPIS";
                    Parametri.IzpisiBrezCene = vm1.IzpisiBrezCene;
                    Parametri.ExportPDF = vm1.ExportPDF;
                    Parametri.MapaPDFShrani = vm1.MapaPDFShrani;
                    Parametri.IzpisiVse = vm1.IzpisiVse;
                    Parametri.PrikaziVrednostDokumenta = vm1.PrikaziVrednostDokumenta;
                    Parametri.PrikaziVrednostPredizmer = vm1.PrikaziVrednostPredizmer;
                    // By default the report starts at the first selected tree row. For detailed or
                    // summary reports with "print all", it starts at the first row of the whole
                    // tree instead.
                    int TmpId = SelectedPrtNivo[0]._id;
                    if ((Porocilo == "Podrobno" || Porocilo == "Rekapitulacija") && Parametri.IzpisiVse)
                    {
                        TmpId = PrtNivo[0]._id;
                    }
                    _PrintPrtNivo = PonudbeReportClass.KreirajIzpisPrtNivo(Parametri, SelectedItemsDok._id, TmpId ,Porocilo);
                    if (SplashScreenService.IsSplashScreenActive)
                    {
                        SplashScreenService.HideSplashScreen();
                    }
                    nlog.Info(string.Format("Tiskanje_KonecPripravePodatkov", ""));
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Tiskanje_Error");
                MessageBoxService.ShowMessage(ex.Message);
            }
        }
        /// <summary>
        /// Returns the PDF path the user chose, or an empty string when the save dialog is
        /// cancelled. The default name has the same pattern as the XLS export.
        /// </summary>
        public string VrniPotPDFDatoteke()
        {
            string filename1 = string.Empty;
            SaveFileDialogService.Title = Properties.Resources.ExportPDFServiceTitle;
            SaveFileDialogService.DefaultExt = "pdf";
            SaveFileDialogService.DefaultFileName = string.Format("{0}_ID{1}_Key{2}", Properties.Resources.FormPopisiXLSKreirajXLSDefaultImeDatoteke, SelectedItemsDok._id, SelectedItemsDok.IDDok);
            bool? result = SaveFileDialogService.ShowDialog();
            if (result == true)
            {
                filename1 = SaveFileDialogService.GetFullFileName();
            }
            return filename1;
        }

        /// <summary>
        /// `akcija` is both the default file extension and the format switch. Only "pdf", "xls" and
        /// "docx" write a file; any other value shows the dialog and writes nothing.
        /// </summary>
        public virtual void KreirajDokumentIzGrida(TableView t, string akcija)
        {
            try
            {
                SaveFileDialogService.Title = Properties.Resources.IzvoziDokumentIzGridaInTreeViewServiceTitle;
                SaveFileDialogService.DefaultExt = akcija;
                bool? result = SaveFileDialogService.ShowDialog();
                if (result == true)
                {
                    nlog.Info(string.Format("KreirajDokumentIzGrida_Start_Grid:{0}", t.Name));
                    string filename = SaveFileDialogService.GetFullFileName();
                    if (akcija == "pdf")
                    {
                        t.ExportToPdf(filename);
                    }
                    if (akcija == "xls")
                    {
                        t.ExportToXls(filename);
                    }
                    if (akcija == "docx")
                    {
                        t.ExportToDocx(filename);
                    }
                    nlog.Info("KreirajDokumentIzGrida_Konec");
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, string.Format("KreirajDokumentIzGrida_Error_Grid:{0}", t.Name));
                MessageBoxService.ShowMessage(ex.Message);
            }
        }
        /// <summary>
        /// Same as the grid export, for a tree view.
        /// </summary>
        public virtual void KreirajDokumentIzTreeView(TreeListView t, string akcija)
        {
            try
            {
                SaveFileDialogService.Title = Properties.Resources.IzvoziDokumentIzGridaInTreeViewServiceTitle;
                SaveFileDialogService.DefaultExt = akcija;
                bool? result = SaveFileDialogService.ShowDialog();
                if (result == true)
                {
                    nlog.Info(string.Format("KreirajDokumentIzTreeView_Start_Trrview:{0}", t.Name));
                    string filename = SaveFileDialogService.GetFullFileName();
                    if (akcija == "pdf")
                    {
                        t.ExportToPdf(filename);
                    }
                    if (akcija == "xls")
                    {
                        t.ExportToXls(filename);
                    }
                    if (akcija == "docx")
                    {
                        t.ExportToDocx(filename);
                    }
                    nlog.Info("KreirajDokumentIzTreeView_Konec");
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, string.Format("KreirajDokumentIzTreeView_Error", t.Name));
                MessageBoxService.ShowMessage(ex.Message);
            }
        }
        /// <summary>
        /// Delegates the whole XML export, including its save dialog and progress, to `ExportXML`.
        /// The returned success flag is not used.
        /// </summary>
        public virtual void IzvoziDokument()
        {
            if (SelectedItemsDok != null)
            {
            bool jeok = ExportXML.IzvoziDokVXml(SelectedItemsDok._id, (int)SelectedItemsDok._id_IDPro_parent, SelectedItemsDok.IDDok, MessageBoxService, SplashScreenService, SaveFileDialogService);
            }
        }
        /// <summary>
        /// Reloads the document's tree rows. `VrniEnZapis` is passed through as the single-record
        /// switch of `PreberiNivo`. For each row of type `Postavka`, one query on the system
        /// database checks for a matching `prt_nivokol` row with `IDS_NivoKolVrs` 0, and rows that
        /// have one get the pre-measurement icon.
        /// </summary>
        public virtual void PreberiPrtNivo(bool VrniEnZapis)
        {
            if (SelectedItemsDok != null)
            {
                try
                {
                    // Replaces the tree rows; the change is raised once their icons are set.
                    _PrtNivo = DataAccess.PreberiNivo(SelectedItemsDok._id, null, false, false, VrniEnZapis, "Popis");
                    string tmp = string.Empty;
                    System.Data.SQLite.SQLiteConnection dbConnectionSys = mFunctions.SQLConnectionSystem();
                    dbConnectionSys.Open();
                    foreach (Prt_Nivo n in _PrtNivo)
                    {
                        if (n.IDS_NivoTip != null)
                        {
                            if (n.IDS_NivoTip == (int)DataAccess.NivoTip.Postavka)
                            {
                                // `select 1 … limit 1` makes `ExecuteScalar` return 1 when at
                                // least one matching row exists and null when none does. The null
                                // test below depends on that.
                                tmp = @"select 1 from prt_nivokol where idnivo = @idnivo and _id_dok_parent = @iddok and IDS_NivoKolVrs=0 limit 1";
                                System.Data.SQLite.SQLiteCommand command = new System.Data.SQLite.SQLiteCommand(tmp, dbConnectionSys);
                                command.Parameters.AddWithValue("@idnivo", n.IDNivo);
                                command.Parameters.AddWithValue("@iddok", SelectedItemsDok._id);
                                object result = command.ExecuteScalar();
                                if (result != null)
                                {
                                    n.NivoInfoKolonaIkona = @"/EltaNix;component/Image/Predizmere_4_24x24-32.png";
                                }
                            }
                        }
                    }
                    dbConnectionSys.Close();
                    RaisePropertiesChanged("PrtNivo");
                }
                catch (Exception ex)
                {
                    nlog.Error(ex, string.Format("PreberiPrtNivo_Error_IdDok:{0}", SelectedItemsDok._id));
                    MessageBoxService.ShowMessage(ex.Message);
                }
            }
        }
        /// <summary>
        /// Re-reads the tree and the current detail list after a recalculation. Recomputed fields
        /// are copied into the row objects already on screen, matched by `_id`. A row missing from
        /// the fresh read keeps its old values, and a row present only in the fresh read is not
        /// added. The detail read uses `SelectedPrtNivo[0]`, so a tree row must be selected.
        /// </summary>
        public virtual void OsveziPrtNivoPoPreracunu()
        {
            if (SelectedItemsDok != null)
            {
                bool detailsprefetch = false;
                try
                {
                       ObservableCollection<Prt_Nivo> preverjajPrtNivo = DataAccess.PreberiNivo(SelectedItemsDok._id, null, false, false, detailsprefetch, "Popis");
                       foreach (Prt_Nivo p in _PrtNivo)
                       {
                           var x = preverjajPrtNivo.Where(r => r._id == p._id).FirstOrDefault();
                           if (x != null)
                           {
                               //zaradi ponovnega indeksiranja
                               p.VredPpd = x.VredPpd;
                               p.WBSOpis = x.WBSOpis;
                               p.Sif = x.Sif;
                               p.Globina = x.Globina;
                               p.ZapDok = x.ZapDok;
                               p.KrOpis = x.KrOpis;
                               p.IDNivoPrej = x.IDNivoPrej;
                               p.IDNivoPrejCase = x.IDNivoPrejCase;
                           }
                       }
                       // Assigning the same collection back goes through the setter and raises
                       // `PrtNivo`, so the grid re-reads the changed field values.
                       PrtNivo = _PrtNivo;
                       ObservableCollection<Prt_Nivo> preverjajPrtNivoDet = DataAccess.PreberiNivo(SelectedItemsDok._id, SelectedPrtNivo[0].IDNivo, true, PrikazNivojev);
                           foreach (Prt_Nivo p in _PrtNivoDet)
                           {
                               var x = preverjajPrtNivoDet.Where(r => r._id == p._id).FirstOrDefault();
                               if (x != null)
                               {
                                   //zaradi ponovnega indeksiranja
                                   p.VredPpd = x.VredPpd;
                                   p.WBSOpis = x.WBSOpis;
                                   p.Sif = x.Sif;
                                   p.Globina = x.Globina;
                                   p.ZapDok = x.ZapDok;
                                   p.KrOpis = x.KrOpis;
                                   p.IDNivoPrej = x.IDNivoPrej;
                                   p.IDNivoPrejCase = x.IDNivoPrejCase;
                               }
                           }
                           PrtNivoDet = _PrtNivoDet;
                }
                catch (Exception ex)
                {
                    nlog.Error(ex, string.Format("PreberiPrtNivo_Error_IdDok:{0}", SelectedItemsDok._id));
                    MessageBoxService.ShowMessage(ex.Message);
                }
            }
        }
        /// <summary>
        /// Loads the detail rows under the given tree row, `PrikazNivojev` deciding whether levels
        /// are shown too, and marks pre-measured items with the same query as `PreberiPrtNivo`. The
        /// result goes into the backing field only, so no `PrtNivoDet` change is raised here.
        /// </summary>
        public virtual void PreberiPrtNivoDetail(int? idNivo)
        {
            try
            {
                ObservableCollection<Prt_Nivo> tmpPrtNivoDet = DataAccess.PreberiNivo(SelectedItemsDok._id, idNivo, true, PrikazNivojev);
                string tmp = string.Empty;
                System.Data.SQLite.SQLiteConnection dbConnectionSys = mFunctions.SQLConnectionSystem();
                dbConnectionSys.Open();
                foreach (Prt_Nivo n in tmpPrtNivoDet)
                {
                    if (n.IDS_NivoTip != null)
                    {
                        if (n.IDS_NivoTip == (int)DataAccess.NivoTip.Postavka)
                        {
                            tmp = @"select 1 from prt_nivokol where idnivo = @idnivo and _id_dok_parent = @iddok and IDS_NivoKolVrs=0 limit 1";
                            System.Data.SQLite.SQLiteCommand command = new System.Data.SQLite.SQLiteCommand(tmp, dbConnectionSys);
                            command.Parameters.AddWithValue("@idnivo", n.IDNivo);
                            command.Parameters.AddWithValue("@iddok", SelectedItemsDok._id);
                            object result = command.ExecuteScalar();
                            if (result != null)
                            {
                                n.NivoInfoKolonaIkona = @"/EltaNix;component/Image/Predizmere_4_24x24-32.png";
                            }
                        }
                    }
                }
                dbConnectionSys.Close();
                if (!DragDropNivo)
                {
                    //sortirano na zap - nastavljeno ko je uporabn vklopi samo prikazNivojev zaradi sortiranja povezanih postavk.
                    ObservableCollection<Prt_Nivo> tmpSortiraniPrtNivoDet = new ObservableCollection<Prt_Nivo>();
                    // Copies into a new collection sorted by `Zap`. For example, rows returned
                    // with `Zap` 3, 1, 2 end up as 1, 2, 3.
                    foreach (Prt_Nivo n in tmpPrtNivoDet.OrderBy(o => o.Zap))
                    {
                        tmpSortiraniPrtNivoDet.Add(n);
                    }
                    _PrtNivoDet = tmpSortiraniPrtNivoDet;
                }
                else
                {
                    _PrtNivoDet = tmpPrtNivoDet;
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, string.Format("PreberiPrtNivoDetail_Error_IdDok:{0}", SelectedItemsDok._id));
                MessageBoxService.ShowMessage(ex.Message);
            }
        }
        /// <summary>
        /// Saves one edited tree row. A row with `IDNivo` zero or below stands for the document
        /// itself (new top-level rows point to the negated document key), so its VAT, discount and
        /// note go to the document record. Any other row is written back as a row with the flag
        /// `false`.
        /// </summary>
        public virtual void grdiNivo_CellValueChanged(object row)
        {
            try
            {
                if (((Prt_Nivo)row).IDNivo <= 0)
                {
                    //spremembe v popust in pop za skupine
                    DataAccess.Prt_Dok_Update_TreeView(SelectedItemsDok._id, ((Prt_Nivo)row).DdvProcLas, ((Prt_Nivo)row).PopProcLas, ((Prt_Nivo)row).Pon_Opmb_Pon);
                }
                else
                {
                    Prt_Nivo nivo = new Prt_Nivo();
                    nivo = (Prt_Nivo)row;
                    DataAccess.Prt_Nivo_Update(nivo, false);
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "grdiNivo_CellValueChanged_Error");
                MessageBoxService.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// At most one description window exists at a time. It is non-modal and reused across
        /// selections until it is closed or hidden.
        /// </summary>
        private EltaNix.DialogViews.PrtNivoOpisS1 s1;
        /// <summary>
        /// Keeps an open description window in step with the selection. A window that is no longer
        /// loaded is closed and dropped, and an existing window is refilled with the new row. No
        /// window is created here; only `DialogNivoOpisiShow` creates one.
        /// </summary>
        public virtual void grdNivo_SelectionChanged(object row)
        {
            try
            {
                if (s1 != null && !s1.IsLoaded)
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
                nlog.Error(ex, string.Format("grdNivo_SelectionChanged_Error"));
                MessageBoxService.ShowMessage(ex.Message);
            }
        }
        /// <summary>
        /// Creates the window again if the old one was hidden or closed, fills it from the first
        /// selected detail row and shows it on top. With nothing selected, an existing window keeps
        /// its previous content.
        /// </summary>
        public virtual void DialogNivoOpisiShow()
        {
            try
            {
                if (s1 != null && !s1.IsVisible)
                {
                    s1 = null;
                }
                if (s1 == null)
                {
                    s1 = new EltaNix.DialogViews.PrtNivoOpisS1();
                    s1.Topmost = true;
                    s1.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    s1.WindowState = WindowState.Normal;
                }
                // A snapshot object is used as `DataContext` instead of the row, so the window
                // shows the five description fields of that row only.
                if (SelectedPrtNivoDet.Count > 0)
                {
                    PrtNivoOpisXXX ctx = new PrtNivoOpisXXX();
                    ctx.OrgOpis = SelectedPrtNivoDet[0].OrgOpis;
                    ctx.OrgOpom = SelectedPrtNivoDet[0].OrgOpom;
                    ctx.DopoOpis = SelectedPrtNivoDet[0].DopoOpis;
                    ctx.Opom = SelectedPrtNivoDet[0].Opom;
                    ctx.WBS = SelectedPrtNivoDet[0].WBSOpis;
                    s1.DataContext = ctx;
                }
                if (!s1.IsVisible)
                {
                    s1.Activate();
                }
                s1.Show();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, string.Format("DialogNivoOpisiShow_Error"));
                MessageBoxService.ShowMessage(ex.Message);
            }
        }
        /// <summary>
        /// Closes the description window together with the view, so it does not outlive the screen
        /// it describes.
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
        /// <summary>
        /// Opens the RTF/HTML editor and returns the edited text if OK was pressed, and the
        /// original text otherwise. In read-only mode the OK button's `CanExecute` is false, so the
        /// text comes back unchanged.
        /// </summary>
        public virtual string UrejanjeRTF(string Tekst, bool isReadonly, bool isHtmlText)
        {
            string fin = Tekst;
            RTF_EditViewModel vm1 = ViewModelSource.Create(() => new RTF_EditViewModel());
            vm1.Tekst = Tekst;
            vm1.isReadonly = isReadonly;
            vm1.isHtmlText = isHtmlText;
            var okCommand = new UICommand
            {
                Caption = "OK",
                IsCancel = false,
                IsDefault = true,
                Command = new DelegateCommand<CancelEventArgs>(
                    x =>
                    {
                        return;
                    },
                    x => !isReadonly
                )
            };
            var OK = okCommand;
            var cancelCommand = new UICommand
            {
                Id = System.Windows.MessageBoxResult.Cancel,
                Caption = Properties.Resources.dialPrintPrt_Nivo_GumbCancel.ToString(),
                IsCancel = true,
                IsDefault = false
            };
            UICommand resultCommand = null;
            resultCommand = DialogServiceRTF.ShowDialog(
                    dialogCommands: new List<UICommand>() { OK, cancelCommand },
                    title: "Urejanje RTF",
                    viewModel: vm1);

            if (resultCommand == OK)
            {
                fin = vm1.Tekst;
            }
            return fin;
        }
        /// <summary>
        /// Simple add-row loop. Each pass opens a fresh entry dialog. "OK + nov zapis" saves and
        /// opens another, "OK + izhod" saves and stops, and cancel stops without saving. The parent
        /// is the first selected tree row, or none when its `IDNivo` is negative. Returns the id of
        /// the last row saved, or null if none was saved.
        /// </summary>
        public virtual int? DodajPRTNivoW(int IDS_NivoTip)
        {
            bool Izhod = false;
            int? idNivo,IDNivoPrejCase;
            idNivo = null;
            IDNivoPrejCase = null;
            UICommand CommandOKplus = new UICommand
            {
                Caption = "OK + nov zapis",
                IsCancel = false,
                IsDefault = true,
                Command = new DelegateCommand<CancelEventArgs>(x =>
                                                               {
                                                                   return;
                                                               })
            };
            UICommand CommandOKizhod = new UICommand
            {
                Caption = "OK + izhod",
                IsCancel = false,
                IsDefault = false,
                Command = new DelegateCommand<CancelEventArgs>(x =>
                                                               {
                                                                   return;
                                                               })
            };
            UICommand CommandIzhod = new UICommand
            {
                Id = System.Windows.MessageBoxResult.Cancel,
                Caption = Properties.Resources.dialPrintPrt_Nivo_GumbCancel.ToString(),
                IsCancel = true,
                IsDefault = false
            };
            while (!Izhod)
            {
                PRT_Nivo_Vnos_ViewModel vm = ViewModelSource.Create(() => new PRT_Nivo_Vnos_ViewModel());
                vm.lMerEnote = lMerEnote;
                vm.VnosNivoTip2 = (IDS_NivoTip == (int)DataAccess.NivoTip.Nivo) ? false : true;
                UICommand resultCommand = null;
                resultCommand = DialogServiceNivoDodaj.ShowDialog(
                    dialogCommands: new List<UICommand>() { CommandOKplus, CommandOKizhod, CommandIzhod },
                    title: "Dodajanje nivoja",
                    viewModel: vm);

                if ((resultCommand == CommandOKplus) || (resultCommand == CommandOKizhod))
                {
                    if ((SelectedPrtNivo[0].IDNivo) < 0)
                    {
                        IDNivoPrejCase = null;
                    }
                    else
                    {
                        IDNivoPrejCase = SelectedPrtNivo[0].IDNivo;
                    }
                    Prt_Nivo n = new Prt_Nivo();
                    n._id_IDDok_parent = SelectedItemsDok._id;
                    n.IDNivoPrej = IDNivoPrejCase;
                    n.IDNivoPrejCase = IDNivoPrejCase;
                    n.IDS_NivoVrs = (int)DataAccess.TipiModulov.PostavkeZahtevek;
                    n.IDS_NivoTip = IDS_NivoTip;
                    // The new row is placed after the last `Zap` under the same parent in this
                    // document.
                    n.Zap = DataAccess.NivoPreberiZadnjiZap(IDNivoPrejCase, SelectedItemsDok._id);
                    n.ZapDok = 0;
                    n.KrOpis = vm.KrOpis;
                    n.OrgOpom = vm.OrgOpom;
                    n.DopoOpis = vm.DopoOpis; 
                    n.Opom = vm.Opomba;
                    // The control converts the HTML description so `Opis` gets its plain text
                    // while `OrgOpis` keeps the HTML.
                    RichEditControl r1 = new RichEditControl();
                    r1.HtmlText = vm.OrgOpis;
                    n.OrgOpis = vm.OrgOpis;
                    n.Opis = r1.Text;
                    if (IDS_NivoTip == (int)DataAccess.NivoTip.Postavka)
                    {
                        n.Kol = vm.Kol;
                        n.IDS_MerEnot_SourceID = vm.IDS_MerEnot;
                        n.CenaPpd = vm.CenaPpd;
                    }
                    idNivo = DataAccess.Prt_Nivo_Add(n);
                    if (resultCommand == CommandOKizhod)
                    {
                        Izhod = true;
                    }
                }
                else
                {
                    Izhod = true;
                }

            }
            return idNivo;
        }
        /// <summary>
        /// Add/edit dialog that steps through the detail rows. `lNivoId` lists their `IDNivo` in
        /// `Zap` order. `Index_NivoId` is the current row's id and `Index_NivoIdDet` its position
        /// in that list. Each pass sets up the same dialog view model either blank ("Vnos") or from
        /// the current row ("Uredi"), shows it, saves on any save or navigation button and then
        /// moves. Returns the id of the last row saved.
        /// </summary>
        public virtual int? DodajUrediPRTNivoW(string Akcija, int IDS_NivoTip)
        {
            bool Izhod = false;
            int? idNivo, IDNivoPrejCase;
            idNivo = null;
            IDNivoPrejCase = null;
            try
            {
                // Built once. Rows inserted during the loop are appended at the end, so navigation
                // can reach them.
                List<int?> lNivoId = new List<int?>();
                foreach (Prt_Nivo n in PrtNivoDet.OrderBy(s => s.Zap))
                {
                    lNivoId.Add(n.IDNivo);
                }
                // Both start at -1. With no selected detail row, a "Vnos" pass sees position -1,
                // so the backward and first buttons are enabled.
                int? Index_NivoIdDet = -1, Index_NivoId = -1;
                int NivoStVrstic = lNivoId.Count;
                if (SelectedPrtNivoDet.Count > 0)
                {
                    Index_NivoId = SelectedPrtNivoDet[0].IDNivo;
                    Index_NivoIdDet = lNivoId.IndexOf(SelectedPrtNivoDet[0].IDNivo);
                }
                // One dialog view model serves every pass. Its fields are reset or reloaded at the
                // top of each pass.
                var vm = ViewModelSource.Create(() => new PRT_Nivo_Vnos_ViewModel());
                ((ISupportParentViewModel)vm).ParentViewModel = this;
                ObservableCollection<Prt_Nivo> pn = new ObservableCollection<Prt_Nivo>();
                while (!Izhod)
                {
                    // New row: clears every input and picks the web source. The application's
                    // current web id and code take priority, and `DataAccess`'s default source is
                    // the fallback.
                    if (Akcija == "Vnos")
                    {
                        vm.ComboWebApiReadonly = false;
                        vm.KrOpis = null;
                        vm.Opis = null;
                        vm.Opomba = null;
                        vm.OrgOpis = null;
                        vm.IsHtmlText = true;
                        vm.OrgOpom = null;
                        vm.DopoOpis = null;
                        vm.IDS_MerEnot = null;
                        vm.Kol = 0;
                        vm.CenaPpd = null;
                        vm._idNivo = null;
                        vm.OznWSP = null;
                        vm.WizardEnabled = (IDS_NivoTip == (int)DataAccess.NivoTip.Nivo) ? false : true;
                        var tmpWebisDefault = DataAccess.PreberiWebIsDefault();
                        int? tmpIDPRTWPF_Web = tmpWebisDefault != null ? (int?)tmpWebisDefault._id : null;
                        vm._WebApiID = (System.Windows.Application.Current as App).pWebApiID != null ? (System.Windows.Application.Current as App).pWebApiID : tmpIDPRTWPF_Web;
                        vm.SifraWebApi = (System.Windows.Application.Current as App).pWebApiCode != null ? (System.Windows.Application.Current as App).pWebApiCode : (tmpWebisDefault != null ? tmpWebisDefault.Code : null);
                        // Demo documents may only use the demo list of web sources.
                        if (SelectedItemsDok.Dok_demo == 1)
                        {
                            vm.lPRTWPF_Web = lMasterWebDemo;
                        }
                        else
                        {
                            vm.lPRTWPF_Web = lWeb;
                        }
                        // The name and address are filled only when the code matches exactly one
                        // web source. Zero or several matches leave them empty.
                        if (!String.IsNullOrEmpty(vm.SifraWebApi))
                        {
                            ObservableCollection<PRTWPF_Web> lwebapi = DataAccess.PreberiWeb_WebApiIDbyCode(vm.SifraWebApi);
                            if (lwebapi.Count == 1)
                            {
                                vm._WebApiName = lwebapi[0].Description.ToString();
                                vm._WebApiHttpAddres = lwebapi[0].HttpAddress.ToString();
                            }
                        }
                        else
                        {
                            var tmp = DataAccess.PreberiWebIsDefault();
                            if (tmp != null)
                            {
                                vm._WebApiName = tmp.Description;
                                vm._WebApiHttpAddres = tmp.HttpAddress;
                            }
                        }
                        vm.IDS_Val_SourceID = _SelectedItemsDok.IDS_Val_SourceID;
                        vm.enabledShrani = false;
                        vm.enabledIzhod = true;
                        vm.enabledNaprej = false;
                        vm.enabledNazaj = (Index_NivoIdDet != 0 ? true : false);
                        vm.enabledShraniIzhod = true;
                        vm.enabledDodaj = true;
                        vm.enabledNaKonec = false;
                        vm.enabledNaZacetek = (Index_NivoIdDet != 0 ? true : false);
                        vm.NivoTreeAdmPodEdit = true;
                        vm.OpomEdit = true;
                    }
                    else
                    {
                        pn = null;
                        // Edit: reads the single current row by id. The dialog gets its texts,
                        // quantity, price and web source from that row.
                        pn = DataAccess.PreberiNivo(SelectedItemsDok._id, Index_NivoId, true, false, true);
                        if (pn.Count > 0)
                        {
                            // Once wizard values are stored for the row, its web source can no
                            // longer be changed.
                            vm.ComboWebApiReadonly = (DataAccess.PRT_NivoWSPVred_Vnesen(pn[0]._id) ? true : false);
                            vm.KrOpis = pn[0].KrOpis;
                            vm.Opis = pn[0].Opis;
                            vm.Opomba = pn[0].Opom;
                            vm.OrgOpis = pn[0].OrgOpis;
                            vm.IsHtmlText = DataAccess.IsTextHTML(pn[0].OrgOpis);
                            vm.OrgOpom = pn[0].OrgOpom;
                            vm.DopoOpis = pn[0].DopoOpis;
                            vm.IDS_MerEnot = pn[0].IDS_MerEnot_SourceID;
                            vm.Kol = pn[0].Kol;
                            vm.CenaPpd = pn[0].CenaPpd;
                            vm.Sif = pn[0].Sif;
                            // Shows the position as "Zapis: n / total". Position 2 in a list of 5
                            // reads "Zapis: 3 / 5".
                            vm.TrenZapis = string.Format("{0}: {1} / {2}", "Zapis", (Index_NivoIdDet != null ? Index_NivoIdDet + 1 : (int?)null), lNivoId.Count);
                            vm._idNivo = pn[0]._id;
                            vm.OznWSP = pn[0].OznWSP;
                            vm.WizardEnabled = (IDS_NivoTip == (int)DataAccess.NivoTip.Nivo) ? false : true;
                            vm._WebApiID = pn[0].PRTWPF_WebID;
                            vm.SifraWebApi = pn[0].SifraWebApi;
                            if (SelectedItemsDok.Dok_demo == 1)
                            {
                                vm.lPRTWPF_Web = lMasterWebDemo;
                            }
                            else
                            {
                                vm.lPRTWPF_Web = lWeb;
                            }
                            if (!String.IsNullOrEmpty(vm.SifraWebApi))
                            {
                                ObservableCollection<PRTWPF_Web> lwebapi = DataAccess.PreberiWeb_WebApiIDbyCode(vm.SifraWebApi);
                                if (lwebapi.Count == 1)
                                {
                                    vm._WebApiName = lwebapi[0].Description.ToString();
                                    vm._WebApiHttpAddres = lwebapi[0].HttpAddress.ToString();
                                    vm.SifraWebApi = lwebapi[0].Code.ToString();
                                    vm._WebApiID = lwebapi[0]._id;
                                    // The auto-open request is passed on once and then cleared, so
                                    // later rows open without starting the wizard.
                                    vm.ObOdpiranjuZazeniWizard = (AvtOdpriWizard == true ? true : false);
                                    _AvtOdpriWizard = false;
                                }
                            }
                            else
                            {
                                var tmp = DataAccess.PreberiWebIsDefault();
                                if (tmp != null)
                                {
                                    vm._WebApiName = tmp.Description;
                                    vm._WebApiHttpAddres = tmp.HttpAddress;
                                    vm.SifraWebApi = tmp.Code;
                                }
                            }
                            vm.IDS_Val_SourceID = _SelectedItemsDok.IDS_Val_SourceID;
                        }
                        vm.enabledShrani = false;
                        vm.enabledIzhod = true;
                        // Button states come from the position. With 5 rows at position 0, forward
                        // and last are on, back and first are off, and add is off. At position 4,
                        // forward and last are off and add is on.
                        vm.enabledNaprej = (Index_NivoIdDet != lNivoId.Count - 1 ? true : false);
                        vm.enabledNazaj = (Index_NivoIdDet != 0 ? true : false);
                        vm.enabledShraniIzhod = true;
                        vm.enabledDodaj = (Index_NivoIdDet == lNivoId.Count - 1 ? true : false);
                        vm.enabledNaZacetek = (Index_NivoIdDet != 0 ? true : false);
                        vm.enabledNaKonec = (Index_NivoIdDet != lNivoId.Count -1 ? true : false);
                        vm.NivoTreeAdmPodEdit = pn[0].NivoTreeAdmPodEdit;
                        vm.OpomEdit = pn[0].OpomEdit;
                    }
                    vm.lMerEnote = lMerEnote;
                    vm.lPrtNivo = PrtNivo;
                    vm.VnosNivoTip2 = (IDS_NivoTip == (int)DataAccess.NivoTip.Nivo) ? false : true;
                    // Buttons are rebuilt on each pass. Their `CanExecute` reads the flags just
                    // set on the view model. The returned object is compared by reference, so
                    // buttons that share `Id` `Cancel` are still told apart.
                    UICommand CommandShrani = new UICommand
                    {
                        Caption = new ButtonCaption
                        {
                            Name = Properties.Resources.PopisiBtnDodajUrediNivoShrani.ToString(),
                            ImagePath = "save"
                        },
                        IsCancel = false,
                        IsDefault = true,
                        Command = new DelegateCommand<CancelEventArgs>(x =>
						                                               {
							                                               return;
						                                               },
						                                               x => vm.enabledShrani
					                                                  )
                    };
                    UICommand CommandShraniIzhod = new UICommand
                    {
                        Caption = new ButtonCaption
                        {
                            Name = Properties.Resources.PopisiBtnDodajUrediNivoShraniInIzhod.ToString(),
                            ImagePath = "save"
                        },
                        IsCancel = false,
                        IsDefault = false,
                        Command = new DelegateCommand<CancelEventArgs>(x =>
						                                               {
							                                               return;
						                                               },
						                                               x => vm.enabledShraniIzhod
					                                                  )
                    };
                    UICommand CommandIzhod = new UICommand
                    {
                        Id = System.Windows.MessageBoxResult.Cancel,
                        Caption = new ButtonCaption
                        {
                            Name = Properties.Resources.PopisiBtnDodajUrediNivoIzhod.ToString(),
                            ImagePath = "home"
                        },
                        IsCancel = true,
                        IsDefault = false,
                        Command = new DelegateCommand<CancelEventArgs>(x =>
						                                               {
							                                               return;
						                                               },
						                                               x => vm.enabledIzhod
					                                                  )
                    };
                    UICommand CommandNazaj = new UICommand
                    {
                        Id = System.Windows.MessageBoxResult.Cancel,
                        Caption = new ButtonCaption
                        {
                            Name = Properties.Resources.PopisiBtnDodajUrediNivoNazaj.ToString(),
                            ImagePath = "backward"
                        },
                        IsCancel = true,
                        IsDefault = false,
                        Command = new DelegateCommand<CancelEventArgs>(x =>
						                                               {
							                                               return;
						                                               },
						                                               x => vm.enabledNazaj
					                                                  )
                    };
                    UICommand CommandNaprej = new UICommand
                    {
                        Id = System.Windows.MessageBoxResult.Cancel,
                        Caption = new ButtonCaption
                        {
                            Name = Properties.Resources.PopisiBtnDodajUrediNivoNaprej.ToString(),
                            ImagePath = "forward"
                        },
                        IsCancel = true,
                        IsDefault = false,
                        Command = new DelegateCommand<CancelEventArgs>(x =>
						                                               {
							                                               return;
						                                               },
						                                               x => vm.enabledNaprej
					                                                  )
                    };
                    UICommand CommandDodaj = new UICommand
                    {
                        Id = "Dodaj",
                        Caption = new ButtonCaption
                        {
                            Name = Properties.Resources.PopisiBtnDodajUrediNivoDodaj.ToString(),
                            ImagePath = "plus"
                        },
                        IsCancel = true,
                        IsDefault = false,
                        Command = new DelegateCommand<CancelEventArgs>(x =>
						                                               {
							                                               return;
						                                               },
						                                               x => vm.enabledDodaj
					                                                  )
                    };
                    UICommand CommandNaZacetek = new UICommand
                    {
                        Id = System.Windows.MessageBoxResult.Cancel,
                        Caption = new ButtonCaption
                        {
                            Name = Properties.Resources.PopisiBtnDodajUrediNivoNaZacetek.ToString(),
                            ImagePath = "fastbackward"
                        },
                        IsCancel = true,
                        IsDefault = false,
                        Command = new DelegateCommand<CancelEventArgs>(x =>
						                                               {
							                                               return;
						                                               },
						                                               x => vm.enabledNaZacetek
					                                                  )
                    };
                    UICommand CommandNaKonec = new UICommand
                    {
                        Id = System.Windows.MessageBoxResult.Cancel,
                        Caption = new ButtonCaption
                        {
                            Name = Properties.Resources.PopisiBtnDodajUrediNivoNaKonec.ToString(),
                            ImagePath = "fastforward"
                        },
                        IsCancel = true,
                        IsDefault = false,
                        Command = new DelegateCommand<CancelEventArgs>(x =>
						                                               {
							                                               return;
						                                               },
						                                               x => vm.enabledNaKonec
					                                                  )
                    };
                    // The dialog opens at the size kept from the previous pass.
                    vm.DialogHeight = _DialogHeight;
                    vm.DialogWidth = _DialogWidth;
                    UICommand resultCommand = null;
                    resultCommand = DialogServiceNivoDodaj.ShowDialog(
                        dialogCommands: new List<UICommand>() { CommandShraniIzhod, CommandIzhod, CommandNaZacetek, CommandNazaj, CommandNaprej, CommandNaKonec, CommandDodaj },
                        title: Properties.Resources.PopisiUrejanjeDodajanjeNivoja.ToString(),
                        viewModel: vm);
                    // After the dialog closes, the size the application recorded is kept for the
                    // next pass.
                    if (((System.Windows.Application.Current as App).DialogHeight != _DialogHeight) || ((System.Windows.Application.Current as App).DialogWidth != _DialogWidth)) 
                    {
                        _DialogHeight = (System.Windows.Application.Current as App).DialogHeight;
                        _DialogWidth = (System.Windows.Application.Current as App).DialogWidth;
                    }

                    // Every save, navigation or add button, and a finished wizard, first saves the
                    // current row and then moves. Any other result, such as the exit button or
                    // closing the window, leaves the loop without saving.
                    if ((resultCommand == CommandShrani) || 
                        (resultCommand == CommandNazaj) || (resultCommand == CommandNaprej) || 
                        (resultCommand == CommandDodaj) || (resultCommand == CommandShraniIzhod) ||
                        (resultCommand == CommandNaZacetek) || (resultCommand == CommandNaKonec) ||
                        vm.VnosWizard == true || vm.UrediWizard == true)
                    {
                        if ((Akcija == "Vnos") || vm.VnosWizard == true)
                        {
                            // With no selected tree row, or one with a negative id, the row goes
                            // to the top level. `IDNivoPrej` is null and `IDNivoPrejCase` is the
                            // negated document key; key 42 gives -42. Otherwise both hold the
                            // selected tree row's id.
                            if ((SelectedPrtNivo.Count == 0) || (SelectedPrtNivo[0].IDNivo) < 0)
                            {
                                IDNivoPrejCase = null;
                                idNivo = SelectedItemsDok.IDDok * -1;
                            }
                            else
                            {
                                IDNivoPrejCase = SelectedPrtNivo[0].IDNivo;
                                idNivo = SelectedPrtNivo[0].IDNivo;
                            }
                            Prt_Nivo n = new Prt_Nivo();
                            n._id_IDDok_parent = SelectedItemsDok._id;
                            n.IDNivoPrej = IDNivoPrejCase;
                            n.IDNivoPrejCase = idNivo;
                            n.IDS_NivoVrs = (int)DataAccess.TipiModulov.PostavkeZahtevek;
                            n.IDS_NivoTip = IDS_NivoTip;
                            n.Zap = DataAccess.NivoPreberiZadnjiZap(IDNivoPrejCase, SelectedItemsDok._id);
                            n.ZapDok = 0;
                            n.OznWSP = vm.OznWSP;
                            if (vm.VnosWizard)
                            {
                                n.PRTWPF_WebID = vm._WebApiID;
                                n.SifraWebApi = vm.SifraWebApi;
                            }
                            n.KrOpis = vm.KrOpis;
                            n.OrgOpom = vm.OrgOpom;
                            n.DopoOpis = vm.DopoOpis;
                            n.Opom = vm.Opomba;
                            // `ExportRootTag.Body` makes `HtmlText` return only the body content.
                            // `OrgOpis` stores that normalised HTML and `Opis` its plain text. A
                            // wizard entry stores the wizard text in both fields instead.
                            using (RichEditControl r1 = new RichEditControl())
                            {
                                r1.ExportOptions.HtmlOptions.ExportRootTag = ExportRootTag.Body;
                                r1.HtmlText = vm.OrgOpis;
                                DocumentRange allText = r1.Document.Range;
                                n.OrgOpis = r1.HtmlText;
                                if (vm.VnosWizard)
                                {
                                    n.Opis = vm.Opis;
                                    n.OrgOpis = vm.Opis;
                                }
                                else
                                {
                                    n.Opis = r1.Text;
                                }                                
                            }
                            if (IDS_NivoTip == (int)DataAccess.NivoTip.Postavka)
                            {
                                n.Kol = vm.Kol;
                                n.IDS_MerEnot_SourceID = vm.IDS_MerEnot;
                                n.CenaPpd = vm.CenaPpd;
                            }
                            // Value is quantity times price, with a missing price counted as 0.
                            // Quantity 3 at price 12.5 gives 37.5; quantity 3 with no price gives
                            // 0.
                            n.VredPpd = n.Kol * (n.CenaPpd == null ? 0 : n.CenaPpd);
                            idNivo = DataAccess.Prt_Nivo_Add(n);
                            // The saved row is read back so the grids get the computed fields. It
                            // is appended to the detail list, and to the tree too when it is a
                            // `Nivo` row.
                            pn = DataAccess.PreberiNivo(SelectedItemsDok._id, idNivo, true, false, true);
                            if (pn.Count > 0)
                            {
                                PrtNivoDet.Add(pn[0]);
                                if (IDS_NivoTip == (int)DataAccess.NivoTip.Nivo)
                                {
                                    PrtNivo.Add(pn[0]);
                                }
                            }
                            lNivoId.Add(idNivo);
                            // Wizard values need the new row's id, so they are stored after the
                            // insert. The wizard state is cleared so the next pass does not save
                            // them again.
                            if (vm.VnosWizard)
                            {
                                DataAccess.ShraniWizard(idNivo.Value, vm.lPRT_NivoWspVred);
                                vm.VnosWizard = false;
                                vm.lPRT_NivoWspVred = null;
                                vm.OznWSP = null;
                            }
                            if (resultCommand == CommandShraniIzhod)
                            {
                                Izhod = true;
                            }
                            // After adding, backward or first switches to edit mode at the new
                            // row, which is the last in `lNivoId`. The step back happens in the
                            // shared move code below. If the new row is the only one, the loop
                            // ends.
                            if (resultCommand == CommandNazaj || resultCommand == CommandNaZacetek)
                            {
                                Akcija = "Uredi";
                                if (lNivoId.Count > 1)
                                {
                                    // Both start from the new row, the last one; the move to the
                                    // previous or first row follows below.
                                    Index_NivoId = lNivoId[lNivoId.Count - 1];
                                    Index_NivoIdDet = lNivoId.IndexOf(Index_NivoId);
                                }
                                else
                                {
                                    Izhod = true;
                                }

                            }
                            // "Add" stays in entry mode, with the position set to the row just
                            // saved so the backward buttons work on the next pass.
                            if (resultCommand == CommandDodaj || vm.VnosWizard)
                            {
                                Akcija = "Vnos";
                                Index_NivoId = idNivo;
                                Index_NivoIdDet = lNivoId.IndexOf(Index_NivoId);
                            }

                        }
                        else
                        {
                            // Edit path: the row object loaded at the top of this pass is updated
                            // and saved with the flag `true`.
                            Prt_Nivo n = pn[0];
                            if (vm.UrediWizard)
                            {
                                n.PRTWPF_WebID = vm._WebApiID;
                                n.SifraWebApi = vm.SifraWebApi;
                                n.OznWSP = vm.OznWSP;
                            }
                            n.KrOpis = vm.KrOpis;
                            n.Opis = vm.Opis;
                            n.Opom = vm.Opomba;
                            using (RichEditControl r1 = new RichEditControl())
                            {
                                r1.ExportOptions.HtmlOptions.ExportRootTag = ExportRootTag.Body;
                                r1.HtmlText = vm.OrgOpis;
                                DocumentRange allText = r1.Document.Range;
                                n.OrgOpis = r1.HtmlText;
                                if (vm.UrediWizard)
                                {
                                    n.Opis = vm.Opis;
                                    n.OrgOpis = vm.Opis;
                                }
                                else
                                {
                                    n.Opis = r1.Text;
                                }                                
                            }
                            if (n.IDS_NivoTip == (int)DataAccess.NivoTip.Postavka)
                            {
                                n.Kol = vm.Kol;
                                n.IDS_MerEnot_SourceID = vm.IDS_MerEnot;
                                n.CenaPpd = vm.CenaPpd;
                            }
                            n.OrgOpom = vm.OrgOpom;
                            n.DopoOpis = vm.DopoOpis;
                            // Value is recomputed the same way as for new rows, using the row's
                            // own quantity and price after the copy.
                            n.VredPpd = n.Kol * (n.CenaPpd == null ? 0 : n.CenaPpd);
                            DataAccess.Prt_Nivo_Update(n, true);
                            ObservableCollection<Prt_Nivo> pn1 = DataAccess.PreberiNivo(SelectedItemsDok._id, n.IDNivo, true, false, true);
                            if (vm.UrediWizard)
                            {
                                DataAccess.ShraniWizard(n._id, vm.lPRT_NivoWspVred);
                                vm.UrediWizard = false;
                                vm.lPRT_NivoWspVred = null;
                            }
                            if (pn1.Count > 0)
                            {

                                // The old object is removed and the fresh copy is added at the end
                                // of the collection, so the row's position in the collection
                                // changes.
                                Prt_Nivo zamenjaj = PrtNivoDet.Where(s => s._id == n._id).FirstOrDefault();
                                PrtNivoDet.Remove(zamenjaj);
                                PrtNivoDet.Add(pn1[0]);
                                if (IDS_NivoTip == (int)DataAccess.NivoTip.Nivo)
                                {
                                    Prt_Nivo zamenjaj1 = PrtNivo.Where(s => s._id == n._id).FirstOrDefault();
                                    PrtNivo.Remove(zamenjaj1);
                                    PrtNivo.Add(pn1[0]);
                                }
                            }
                            // Returns the edited row's `_id`, while an insert returns the id from
                            // `Prt_Nivo_Add`.
                            idNivo = n._id;
                            if (resultCommand == CommandShraniIzhod)
                            {
                                Izhod = true;
                            }
                            if (resultCommand == CommandDodaj)
                            {
                                Akcija = "Vnos";

                            }
                            else
                            {
                                Akcija = "Uredi";
                            }
                        }
                        // Moves back. "Nazaj" goes one position back and "NaZacetek" goes to
                        // position 0. With `lNivoId` [11, 14, 20] at position 2, "Nazaj" moves to
                        // id 14 at position 1. At position 0 the loop ends.
                        if (resultCommand == CommandNazaj || resultCommand == CommandNaZacetek)
                        {
                            if (Index_NivoIdDet > 0)
                            {
                                if (resultCommand == CommandNazaj)
                                {
                                    Index_NivoId = lNivoId[Index_NivoIdDet.Value - 1];
                                }
                                else
                                {
                                    Index_NivoId = lNivoId[0];
                                }
                                Index_NivoIdDet = lNivoId.IndexOf(Index_NivoId);
                            }
                            else
                            {
                                Izhod = true;
                            }
                        }
                        // Moves forward. "Naprej" goes one position on and "NaKonec" goes to the
                        // last. With [11, 14, 20] at position 0, "Naprej" moves to id 14 and
                        // "NaKonec" to id 20.
                        if (resultCommand == CommandNaprej || resultCommand == CommandNaKonec)
                        {
                            if (Index_NivoIdDet <= lNivoId.Count)
                            {
                                if (resultCommand == CommandNaprej)
                                {
                                    Index_NivoId = lNivoId[Index_NivoIdDet.Value + 1];
                                }
                                else
                                {
                                    Index_NivoId = lNivoId[lNivoId.Count - 1];
                                }
                                Index_NivoIdDet = lNivoId.IndexOf(Index_NivoId);
                            }
                            else
                            {
                                Izhod = true;
                            }
                        }
                    }
                    else
                    {
                        // Any result that is not a save, navigation or wizard result ends the
                        // loop.
                        Izhod = true;
                    }
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "VnosUrejanje_IdNivo");
                // Errors are shown with `MessageBox` directly, not through the message service,
                // and the id saved so far is still returned.
                System.Windows.MessageBox.Show(ex.Message);
            }
            return idNivo;
        }
        /// <summary>
        /// Reloads the three web-source lists. `lWeb` and `lMasterWebDemo` come from the same call
        /// with different second arguments, and `lMasterWeb` comes from the master table.
        /// </summary>
        public void PreberiWeb()
        {
            lWeb = null;
            lWeb = DataAccess.PreberiWeb(true,true);
            lMasterWebDemo = DataAccess.PreberiWeb(true, false);
            lMasterWeb = null;
            lMasterWeb = DataAccess.PreberiMasterWeb();
        }
        /// <summary>
        /// Fills the item list from the local database for document `_SeznamPostavkIdDok`, or from
        /// the chosen web source in the document's currency. A web source of 0 keeps the previous
        /// list. The field is written directly, so no `SeznamPostavkNivo` change is raised.
        /// </summary>
        public virtual void OsveziSeznam()
        {
            SplashScreenService.ShowSplashScreen();
            SplashScreenService.SetSplashScreenState(Properties.Resources.SplashScreenPrenasamPostavke.ToString());
            if (_SeznamPostavkTip == "Lokalno")
            {
                _SeznamPostavkNivo = DataAccess.PreberiNivo(_SeznamPostavkIdDok, null, false, true, false, "SeznamPostavk");
            }
            else
            {
                if (_SeznamPostavkIzbraniWeb > 0)
                {
                    _SeznamPostavkNivo = DataAccess.WebApi_NivoTreePop((int)this._SeznamPostavkIdDok, this._SeznamPostavkIzbraniWeb, this.SelectedItemsDok.IDS_Val_SourceID);
                }
            }
            SplashScreenService.HideSplashScreen();
        }
        /// <summary>
        /// Opens the item search dialog for the current source and document currency. When the
        /// dialog leaves a chosen document id, that document becomes the list source and the list
        /// is reloaded. For a non-local source with no web source chosen, it throws, and the
        /// message is shown.
        /// </summary>
        public virtual void SeznamPostavkIsci()
        {
            try
            {
                var vm = ViewModelSource.Create(() => new EltaNix.DialogViews.PopisSeznamPostavkIsciViewModel());
                ((ISupportParentViewModel)vm).ParentViewModel = this;
                vm.IzvorPodatkov = _SeznamPostavkTip;
                vm.idsValSource = this.SelectedItemsDok.IDS_Val_SourceID;
                vm.DemoPodatki = "";
                if (_SeznamPostavkTip != "Lokalno")
                {
                    if (_SeznamPostavkIzbraniWeb == 0)
                    {
                        throw new System.Exception(Properties.Resources.IzbiraWebApiJeObvezna.ToString());
                    }
                    vm.PRTWPF_Web_id = _SeznamPostavkIzbraniWeb;
                }
                var OK = new UICommand
                {
                    Caption = "OK",
                    IsCancel = false,
                    IsDefault = true
                };
                var cancel = new UICommand
                {
                    Id = System.Windows.MessageBoxResult.Cancel,
                    Caption = Properties.Resources.dialPrintPrt_Nivo_GumbCancel.ToString(),
                    IsCancel = true,
                    IsDefault = false
                };
                var resultCommand = DialogSeznamPostavkIsci.ShowDialog(
                    dialogCommands: null,
                    title: Properties.Resources.SeznamPostavkIsci.ToString(),
                    viewModel: vm);
                // The id comes back as text and is parsed with `int.Parse`. Non-numeric text
                // throws `FormatException`, which the catch shows as a message.
                if (!String.IsNullOrEmpty(vm.OznacenIdDok))
                {
                    SeznamPostavkDokName = vm.OznacenIdDokName;
                    _SeznamPostavkIdDok = int.Parse(vm.OznacenIdDok);
                    OsveziSeznam();
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, string.Format("SeznamPostavk-Isci"));
                MessageBoxService.ShowMessage(ex.Message);
            }
        }
        /// <summary>
        /// Closes the dialog window that hosts this view model.
        /// </summary>
        public virtual void ZapriTrenutniDialog()
        {
            DialogWindowService.Close();
        }
        /// <summary>
        /// Shows the splash during a drag-and-drop move. Every call must be paired with
        /// `DragDropSkrijSplashScreen`, which hides it.
        /// </summary>
        public virtual void DragDropPrikaziSplashScreen()
        {
            SplashScreenService.ShowSplashScreen();
            SplashScreenService.SetSplashScreenState(Properties.Resources.SplashScreenDragDrop);
        }
        public virtual void DragDropSkrijSplashScreen()
        {
            SplashScreenService.HideSplashScreen();
        }
        /// <summary>
        /// The intermediate null makes bindings drop the old list before the new one for `_idDok`
        /// and `_IDNivo` arrives.
        /// </summary>
        public virtual void PovezanePostavkeOsveziGrid(int _idDok, int _IDNivo)
        {
            ocPovezanePostavke = null;
            ocPovezanePostavke = DataAccess.PreberiPovezanePostavke(_idDok, _IDNivo);
        }
        /// <summary>
        /// Only clears the list of XLS output types.
        /// </summary>
        public virtual void XLS_PreberiPRT_S_XLSTipIzv()
        {
            ocPRT_S_XLSTipIzv = null;
        }
        /// <summary>
        /// Clears the selected variant's levels, then reloads the document's "POPIS" variants, so
        /// no stale level list stays on screen.
        /// </summary>
        public virtual void PreberiXLSVariante()
        {
            ocPrt_DokSklNivo = null;
            ocPrt_DokSkl = null;
            ocPrt_DokSkl = DataAccess.XLS_PreberiPRT_DokSkl(this.SelectedItemsDok._id, "POPIS");
        }
        /// <summary>
        /// Adds a variant for the document and reloads the list so it appears.
        /// </summary>
        public virtual void XLSDok_KreirajVarianto()
        {
            DataAccess.XLS_VpisiPRT_DokSkl(this.SelectedItemsDok._id, "POPIS");
            PreberiXLSVariante();
        }
        /// <summary>
        /// Reloads only when the delete succeeds. A failed delete shows an error and leaves the
        /// list unchanged.
        /// </summary>
        public virtual void PobrisiXLSVarianto(int _id)
        {
            bool x = DataAccess.XLS_PobrisiPRT_DokSkl(_id);
            if (x)
            {
                PreberiXLSVariante();
            }
            else
            {
                System.Windows.MessageBox.Show(Properties.Resources.FormPopisiXLSNapakaPriUrejanju.ToString());
            }
        }
        /// <summary>
        /// Reloads the levels of one variant, with the same null-then-assign refresh as the other
        /// lists.
        /// </summary>
        public virtual void XLS_PreberiPRT_DokSklNivo(int _idPRT_DokSkl)
        {
            ocPrt_DokSklNivo = null;
            ocPrt_DokSklNivo = DataAccess.XLS_PreberiPRT_DokSklNivo(_idPRT_DokSkl);
        }
        /// <summary>
        /// Each level change is followed by a reload of that variant's levels, so the tree shows
        /// the stored state.
        /// </summary>
        public virtual void XLS_PobrisiPRT_DokSklNivo(int _id, int _PRT_DokSkl)
        {
            DataAccess.XLS_PobrisiPRT_DokSklNivo(_id);
            XLS_PreberiPRT_DokSklNivo(_PRT_DokSkl);
        }
        public virtual void XLS_VpisiPRT_DokSklNivo(int _PRT_DokSkl, int idTip)
        {
            DataAccess.XLS_VpisiPRT_DokSklNivo(_PRT_DokSkl, idTip);
            XLS_PreberiPRT_DokSklNivo(_PRT_DokSkl);
        }
        /// <summary>
        /// Writes the level without reloading the list.
        /// </summary>
        public virtual void XLS_UrediPRT_DokSklNivo(PRT_DokSklNivo n)
        {
            DataAccess.XLS_UpdatePRT_DokSklNivo(n);
        }
        /// <summary>
        /// Copies the edited row's nine stored fields into a new object and saves it. A row of
        /// another type fails the cast, and the catch shows that error.
        /// </summary>
        public virtual void tvXLSSklopNivo_CellValueChanged(object row)
        {
            try
            {
                PRT_DokSklNivo s = new PRT_DokSklNivo();
                s._id = ((PRT_DokSklNivo)row)._id;
                s._PRT_DokSkl = ((PRT_DokSklNivo)row)._PRT_DokSkl;
                s.Globina = ((PRT_DokSklNivo)row).Globina;
                s.WBS = ((PRT_DokSklNivo)row).WBS;
                s.Zap = ((PRT_DokSklNivo)row).Zap;
                s.idTip = ((PRT_DokSklNivo)row).idTip;
                s.Opis = ((PRT_DokSklNivo)row).Opis;
                s._idParent = ((PRT_DokSklNivo)row)._idParent;
                s.GlRekapitulacija = ((PRT_DokSklNivo)row).GlRekapitulacija;
                DataAccess.XLS_UpdatePRT_DokSklNivo(s);
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "tvXLSSklopNivo_CellValueChanged_Error");
                MessageBoxService.ShowMessage(ex.Message);
            }
        }
    }
}
