/*
 * Backs a WPF screen for viewing and editing one business partner's price list through web API
 * calls. The constructor loads the web list, the partner list and the local code tables (phases,
 * units, currencies). Selecting a partner then drives reading its classification, a filtered and
 * paged page of price rows, and per-row price history. Row PropertyChanged and collection
 * CollectionChanged handlers feed the shared IsDirty flag. ShraniCenik clears that flag after a
 * successful save, and the Excel import validates rows against the loaded code tables before
 * saving them through ShraniCenik.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using System.Windows.Controls;
using DevExpress.Mvvm.UI;
using System.Data.Common;
using System.Data.SQLite;
using static EltaNix.Common.WebApiConnect;
using static EltaNix.Common.WebApiConnectViri;
using NLog;
using EltaNix.DialogViews;
using EltaNix.Properties;
using System.Windows;

namespace EltaNix.Views
{
    /// <summary>
    /// A DevExpress POCO view model. Its virtual auto-properties and service getters are meant to
    /// be supplied by the subclass that ViewModelSource generates.
    /// </summary>
    [POCOViewModel()]
    public class XBASEViewModel : BaseViewModel
    {
        private ObservableCollection<PRT_S_Faza> _lPRT_S_FazaVGrid = null;
        private bool? _TabViriEnabled = null;
        private bool? _FilterKlasifikacije = null;
        private bool? _FilterCelotnaSkupina = null;
        /// <summary>
        /// Id of the selected partner. Every partner-specific read, the export and the import do
        /// nothing (or show a message) while this is null.
        /// </summary>
        private int? _PoslPar_id=null;
        /// <summary>
        /// Paging window sent to the price-list read: Offset is the first row and Fetch is the page
        /// size. OffsetString shows the pair as text.
        /// </summary>
        private int? _Offset = null;
        private string _OffsetString = null;
        private int? _Fetch = null;
        private string _parOzn = null;
        private string _parNaziv = null;
        private int? _DefIDS_Faza=null;
        private int? _DefIDS_Klas=null;
        private int? _IDS_Klas_id=null;
        private int? _IDS_FazaCombo = null;
        private PRTWPF_PoslPar _PRTWPF_PoslPar = null;

        /// <summary>
        /// Controls whether detail-level fields are editable; the constructor sets it to true.
        /// </summary>
        private bool _isNivoDetReadonly;
        /// <summary>
        /// Passed to the VrsDel tree read to choose which web endpoint entry to query.
        /// </summary>
        private int _WebApiID;
        public virtual int CurrentPageNumber { get; set; }
        /// <summary>
        /// Resolved on each access from the view's registered services, so every method fetches it
        /// again rather than caching it.
        /// </summary>
        public virtual ISplashScreenService SplashScreenService
        {
            get { return this.GetService<ISplashScreenService>(); }
        }
        /// <summary>
        /// The getter returning null is the DevExpress POCO service-property pattern: the generated
        /// subclass overrides it to return the message box service registered in the view.
        /// </summary>
        public virtual IMessageBoxService MessageBoxService
        {
            get
            {
                return null;
            }
        }
    
        public virtual ObservableCollection<PRTWPF_Web> lWeb { get; set; }
      

        public virtual ObservableCollection<PRT_S_VrsDel_Tree_File> VrsDelTree { get; set; }
       
        public virtual ObservableCollection<PRTWPF_PoslPar> lPoslPar { get; set; }

        public virtual ObservableCollection<PRT_S_Faza> lPRT_S_Faza { get; set; }

        public virtual ObservableCollection<PRT_S_FazaPov> lPRT_S_FazaPov { get; set; }

        public virtual ObservableCollection<PRTWPF_Viri_Klasifikacija> lKlasifikacija { get; set; }

        /// <summary>
        /// Backing store for PoslPar_CenikZgodovina; the public property raises the change
        /// notification.
        /// </summary>
        ObservableCollection<PRTWPF_PoslPar_Zgodovina> _PoslPar_CenikZgodovina { get; set; }


        public virtual ObservableCollection<PRT_S_MerEnot_TXT> lMerEnote { get; set; }
        public virtual ObservableCollection<PRT_S_Val_TXT> lValute { get; set; }
        public virtual ObservableCollection<PRT_S_Faza> lPRT_S_FazaGrid { get; set; }
        public virtual ObservableCollection<PRT_S_Faza> lPRT_S_FazaGridValidacija { get; set; }
        /// <summary>
        /// Looks up the dialog service registered under the key DialogViriErr, which the import
        /// uses to list rejected rows.
        /// </summary>
        public IDialogService DialogServiceViriErr { get { return this.GetService<IDialogService>("DialogViriErr"); } }

        public virtual ObservableCollection<PRT_S_Faza> lPRT_S_FazaVGrid
        {
            get
            {
                return _lPRT_S_FazaVGrid;
            }
            set
            {
                _lPRT_S_FazaVGrid = value;
                RaisePropertyChanged("lPRT_S_FazaVGrid");

            }

        }
        public virtual bool? TabViriEnabled
        {
            get
            {
                return _TabViriEnabled;
            }
            set
            {
                _TabViriEnabled = value;
                RaisePropertyChanged("TabViriEnabled");

            }

        }
        public virtual bool? FilterKlasifikacije
        {
            get
            {
                return _FilterKlasifikacije;
            }
            set
            {
                _FilterKlasifikacije = value;
                RaisePropertyChanged("FilterKlasifikacije");

            }

        }
        public virtual bool? FilterCelotnaSkupina
        {
            get
            {
                return _FilterCelotnaSkupina;
            }
            set
            {
                _FilterCelotnaSkupina = value;
                RaisePropertyChanged("FilterCelotnaSkupina");

            }

        }

        public  virtual int? PoslPar_id
        {
            get
            {
                return _PoslPar_id;
            }
            set
            {
                _PoslPar_id = value;
                RaisePropertyChanged("PoslPar_id");
            }
        }
        public virtual int? Offset
        {
            get
            {
                return _Offset;
            }
            set
            {
                _Offset = value;
                RaisePropertyChanged("Offset");

            }

        }
        public virtual string OffsetString
        {
            get
            {
                return _OffsetString;
            }
            set
            {
                _OffsetString = value;
                RaisePropertyChanged("OffsetString");

            }

        }
        public virtual int? Fetch
        {
            get
            {
                return _Fetch;
            }
            set
            {
                _Fetch = value;
                RaisePropertyChanged("Fetch");

            }

        }
        public virtual string parOzn
        {
            get
            {
                return _parOzn;
            }
            set
            {
                 _parOzn=value;
                RaisePropertyChanged("parOzn");

            }

        }
        public virtual string parNaziv
        {
            get
            {
                return _parNaziv;
            }
            set
            {
                _parNaziv = value;
                RaisePropertyChanged("parNaziv");

            }

        }
        public virtual int? DefIDS_Faza
        {
            get
            {
                return _DefIDS_Faza;
            }
            set
            {
                _DefIDS_Faza = value;
                RaisePropertyChanged("DefIDS_Faza");

            }
        }
        public virtual int? DefIDS_Klas
        {
            get
            {
                return _DefIDS_Klas;
            }
            set
            {
                _DefIDS_Klas = value;
                RaisePropertyChanged("DefIDS_Klas");

            }
        }
        /// <summary>
        /// Classification id passed as a filter when reading price rows; null means no
        /// classification is selected.
        /// </summary>
        public virtual int? IDS_Klas_id
        {
            get
            {
                return _IDS_Klas_id;
            }
            set
            {
                _IDS_Klas_id = value;
                RaisePropertyChanged("IDS_Klas_id");

            }
        }
        /// <summary>
        /// Phase id bound to a combo box. None of the shown methods read or write it.
        /// </summary>
        public virtual int? IDS_FazaCombo
        {
            get
            {
                return _IDS_FazaCombo;
            }
            set
            {
                _IDS_FazaCombo = value;
                RaisePropertyChanged("IDS_FazaCombo");

            }
        }
        public virtual PRTWPF_PoslPar oPRTWPF_PoslPar
        {
            get
            {
                return _PRTWPF_PoslPar;
            }
            set
            {
                _PRTWPF_PoslPar = value;
                RaisePropertyChanged("oPRTWPF_PoslPar");

            }

        }
        public ObservableCollection<PRTWPF_PoslPar_Zgodovina> PoslPar_CenikZgodovina
        {
            get
            {
                return _PoslPar_CenikZgodovina;
            }
            set
            {
                _PoslPar_CenikZgodovina = value;
                this.RaisePropertyChanged(x => x.PoslPar_CenikZgodovina);
            }
        }

        /// <summary>
        /// Backing store for the loaded page of price rows. PreberiPoslPar_Cenik replaces it, and
        /// ShraniCenik looks rows up in it.
        /// </summary>
        ObservableCollection<PRTWPF_PoslPar_Cenik> _PoslPar_Cenik { get; set; }

        public ObservableCollection<PRTWPF_PoslPar_Cenik> PoslPar_Cenik
        {
            get
            {
                return _PoslPar_Cenik;
            }
            set
            {
                _PoslPar_Cenik = value;
                this.RaisePropertyChanged(x => x.PoslPar_Cenik);

            }
        }
        public virtual  bool isNivoDetReadonly
        {
            get
            {
                return _isNivoDetReadonly;
            }
            set
            {
                _isNivoDetReadonly = value;
                this.RaisePropertyChanged(x => x.isNivoDetReadonly);
            }
        }

        public virtual int WebApiID
        {
            get
            {
                return _WebApiID;
            }
            set
            {
                _WebApiID = value;
                RaisePropertyChanged("WebApiID");
            }
        }


        bool _IsDirty;
        /// <summary>
        /// Raises notification only on an actual change, so repeated dirty marks from many row
        /// edits do not flood the binding.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return _IsDirty;
            }
            set
            {
                if (_IsDirty != value)
                {
                    _IsDirty = value;
                    RaisePropertyChanged("IsDirty");
                }
            }
        }
        /// <summary>
        /// Same POCO service-property pattern as MessageBoxService; the import and export use these
        /// getters to show file dialogs.
        /// </summary>
        public virtual IOpenFileDialogService OpenFileDialogService
        {
            get { return null; }
        }
        public virtual ISaveFileDialogService SaveFileDialogService
        {
            get { return null; }
        }

        /// <summary>
        /// Only stores the page number supplied by the caller; no data is reloaded here.
        /// </summary>
        public void CurrentPageNumberChanged(int number)
        {
            CurrentPageNumber = number;
        }
        private static readonly NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Get-only and created once, so a binding to it always sees the same collection instance.
        /// </summary>
        public ObservableCollection<PRTWPF_PoslPar_Cenik> SelectedPoslPar_Cenik { get; } = new ObservableCollection<PRTWPF_PoslPar_Cenik>();

        /// <summary>
        /// Reads run first, then the UI defaults are set. Both filter flags start at true, and the
        /// paging window starts at row 0 with the application's configured page size.
        /// </summary>
        public XBASEViewModel()
        {
            CurrentPageNumber = 1;
            PreberiWeb();
            PreberiPoslPar();
            PreberiSifranteViri();
            isNivoDetReadonly = true;
            FilterKlasifikacije = true;
            FilterCelotnaSkupina = true;
            // Assumes the running Application is the app's App class; the page size comes from its
            // wpf settings object.
            Fetch =  (System.Windows.Application.Current as App).wpf.SteviloZapisovNaPageu;
            Offset = 0;
            // Must run after Offset and Fetch are set. With Fetch = 50 it yields "0 - 50".
            OffsetString = NastaviOffsetString();


        }

        /// <summary>
        /// Formats the window as "Offset - Offset+Fetch", e.g. Offset 100 and Fetch 50 give "100 -
        /// 150". If either value is null the sum is null and formats as empty, giving "100 - ".
        /// </summary>
        private string NastaviOffsetString()
        {
            return string.Format("{0} - {1}",Offset,Offset+Fetch);

        }

        /// <summary>
        /// Subscribed to the loaded price collection, so any add, remove or replace marks the view
        /// model dirty.
        /// </summary>
        private void PoslPar_Cenik_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            IsDirty = true;
        }
        
        /// <summary>
        /// Reads the VrsDel tree for the current WebApiID under a splash screen. The splash is
        /// hidden on both the success and the error path, so a failure never leaves it showing.
        /// </summary>
        public void PreberiPRT_S_VrsDel_Tree_File()
        {
            try
            {
                SplashScreenService.ShowSplashScreen();
                SplashScreenService.SetSplashScreenState(Resources.XBASEPrenasamPodatke.ToString());

                VrsDelTree = WebApi_PreberiPRT_S_VrsDel_Tree_File(WebApiID);
                
                if (SplashScreenService.IsSplashScreenActive)
                {
                    SplashScreenService.HideSplashScreen();
                }
            }
            catch (Exception ex)
            {
                if (SplashScreenService.IsSplashScreenActive)
                {
                    SplashScreenService.HideSplashScreen();
                }
                nlog.Error(ex, "PreberiPRT_S_VrsDel_Tree_File");
                MessageBoxService.ShowMessage( ex.Message);
            }
        }

        /// <summary>
        /// Cleared first so a binding sees the change even if the read returns the same reference.
        /// </summary>
        public void PreberiWeb()
        {
            lWeb = null;
            lWeb = DataAccess.PreberiWeb(true,true);
        }

        /// <summary>
        /// Rebuilds the partner list and enables the sources tab only when at least one partner
        /// comes back.
        /// </summary>
        public void PreberiPoslPar()
        {
            try
            {
                SplashScreenService.ShowSplashScreen();
                SplashScreenService.SetSplashScreenState(Resources.ViriCeneSplashScreenBranjeZgodovineCenika.ToString());


                // Disabled up front, so an empty list or a thrown exception leaves the tab
                // disabled.
                TabViriEnabled = false;
                lPoslPar = null;
                // A fresh collection is created and filled item by item, so the bound list is
                // replaced rather than appended to.
                lPoslPar = new ObservableCollection<PRTWPF_PoslPar>();
                List<PRTWPF_PoslPar> x = new List<PRTWPF_PoslPar>();
                x = WebApiVrniSeznamPartnerjev();
                if (x.Count > 0)
                {
                    TabViriEnabled = true;
                    foreach (var item in x)
                    {
                        lPoslPar.Add(item);
                    }
                   

                }

               
                if (SplashScreenService.IsSplashScreenActive)
                {
                    SplashScreenService.HideSplashScreen();
                }
            }
            catch (Exception ex)
            {
                if (SplashScreenService.IsSplashScreenActive)
                {
                    SplashScreenService.HideSplashScreen();
                }
                nlog.Error(ex, "Viri_PreberiPoslPar");
                MessageBoxService.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Reads the classification list for the selected partner. With no partner selected the
        /// list is set to null instead of keeping a previous partner's data.
        /// </summary>
        public void PreberiKlasifikacijo()
        {
            try
            {
                SplashScreenService.ShowSplashScreen();
                SplashScreenService.SetSplashScreenState(Resources.ViriCeneSplashScreenBranjeKlasifikacije.ToString());

                if (PoslPar_id.HasValue)
                {
                    lKlasifikacija = WebApiVrniKlasifikacijo(PoslPar_id.Value);
                }
                else
                {
                    lKlasifikacija = null;
                }

                if (SplashScreenService.IsSplashScreenActive)
                {
                    SplashScreenService.HideSplashScreen();
                }
            }
            catch (Exception ex)
            {
                if (SplashScreenService.IsSplashScreenActive)
                {
                    SplashScreenService.HideSplashScreen();
                }
                nlog.Error(ex, "Viri_PreberiKlasifikacijo");
                MessageBoxService.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Loads the change history of one price row. A null id skips everything, including the
        /// splash screen.
        /// </summary>
        public void PreberiPoslParZgodovina(int? PoslPar_CenikId)
        {
            if (PoslPar_CenikId.HasValue)
            {
                try
                {
                    SplashScreenService.ShowSplashScreen();
                    SplashScreenService.SetSplashScreenState(Resources.ViriCeneSplashScreenBranjeZgodovineCenika.ToString());

                    PoslPar_CenikZgodovina = null;
                    PoslPar_CenikZgodovina = WebApiVrniCenikZgodovina(PoslPar_CenikId.Value);
                    if (SplashScreenService.IsSplashScreenActive)
                    {
                        SplashScreenService.HideSplashScreen();
                    }
                }
                catch (Exception ex)
                {
                    if (SplashScreenService.IsSplashScreenActive)
                    {
                        SplashScreenService.HideSplashScreen();
                    }
                    nlog.Error(ex, "Viri_PreberiPoslParZgodovina");
                    MessageBoxService.ShowMessage(ex.Message);
                }
            }
        }

        /// <summary>
        /// Reloads every code table from local data access. The old values are nulled first, so a
        /// failed read leaves the earlier tables cleared rather than stale. No splash screen is
        /// shown.
        /// </summary>
        public void PreberiSifranteViri()
        {
            try
            {
                lPRT_S_Faza = null;
                lPRT_S_FazaPov = null;
                lPRT_S_FazaGrid = null;
                lPRT_S_FazaGridValidacija = null;
                lMerEnote = null;
                lValute = null;

                // The phase list is read three times with the same argument. The combo, the grid
                // and the validation lists each get their own call rather than one shared
                // reference.
                lPRT_S_Faza = DataAccess.PreberiPRT_S_Faza("EltaNix_Ceniki");
                lPRT_S_FazaPov = DataAccess.PreberiPRT_S_FazaPov();

                lPRT_S_FazaGrid = DataAccess.PreberiPRT_S_Faza("EltaNix_Ceniki");
                lPRT_S_FazaGridValidacija = DataAccess.PreberiPRT_S_Faza("EltaNix_Ceniki");
                lMerEnote = DataAccess.PreberiMerEnote();
                lValute = DataAccess.PreberiValute();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Viri_PreberiSifranteViri");
                MessageBoxService.ShowMessage(ex.Message);

            }
        }

        /// <summary>
        /// Reads one page of price rows for the selected partner, using the classification, both
        /// filter flags, the paging window and the code and name text filters. It then wires dirty
        /// tracking onto the new rows.
        /// </summary>
        public void PreberiPoslPar_Cenik()
        {
            if (_PoslPar_id.HasValue)
            {
                try
                {
                    SplashScreenService.ShowSplashScreen();
                    SplashScreenService.SetSplashScreenState(Resources.ViriCeneSplashScreenBranjeCen.ToString());

                    // Reset before the reload, because freshly read rows count as unchanged.
                    IsDirty = false;
                    PoslPar_Cenik = null;
                    // A null filter flag counts as true: FilterKlasifikacije null gives true,
                    // false gives false. Images are always requested on this path.
                    PoslPar_Cenik = WebApiVrniCenike(_PoslPar_id.Value, _IDS_Klas_id, (!FilterKlasifikacije.HasValue) || FilterKlasifikacije.Value, (!FilterCelotnaSkupina.HasValue) || FilterCelotnaSkupina.Value, PrikaziSlike: true, Offset: Offset, Fetch: Fetch, Ozn: parOzn, Naziv: parNaziv);
                    // Handlers go onto the new collection and every row in it. Later adds, removes
                    // and field edits then set IsDirty.
                    PoslPar_Cenik.CollectionChanged += PoslPar_Cenik_CollectionChanged;
                    foreach (var item in PoslPar_Cenik)
                    {
                        item.PropertyChanged += C_PropertyChanged;
                    }
                    // Refreshed after the read so the shown window matches the Offset and Fetch
                    // that were sent.
                    OffsetString = NastaviOffsetString();
                    if (SplashScreenService.IsSplashScreenActive)
                    {
                        SplashScreenService.HideSplashScreen();
                    }
                }
                catch (Exception ex)
                {
                    if (SplashScreenService.IsSplashScreenActive)
                    {
                        SplashScreenService.HideSplashScreen();
                    }
                    nlog.Error(ex, "Viri_PreberiPoslPar_Cenik");
                    MessageBoxService.ShowMessage(ex.Message);
                }

            }
        }

        /// <summary>
        /// Marks the row and the whole view model dirty when a row property changes. Names equal to
        /// SliUrejanje or IsDirtyRow in any letter case are ignored, so setting IsDirtyRow here
        /// does not re-enter this handler.
        /// </summary>
        private void C_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.ToUpper() != "SLIUREJANJE" && e.PropertyName.ToUpper() != "ISDIRTYROW")
            {
                if (sender != null)
                {
                    ((PRTWPF_PoslPar_Cenik)sender).IsDirtyRow = true;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Loads the default phase and classification ids used for new and imported rows. The
        /// splash is shown only if none is already active, so it can run inside another operation's
        /// splash.
        /// </summary>
        public void ViriPreberiDefaultParametre()
        {
            try
            {
                if (!SplashScreenService.IsSplashScreenActive)
                {
                    SplashScreenService.ShowSplashScreen();
                }
                SplashScreenService.SetSplashScreenState(Resources.ViriCeneSplashScreenShranjevanje);
                List<PRTWPF_ViriDef> x = new List<PRTWPF_ViriDef>();
                x= WebApiVrniViriDef();
                // Only the first returned default row is used; any further rows are ignored.
                if (x.Count > 0)
                {
                     DefIDS_Faza = x[0].IDS_Faza;
                     DefIDS_Klas = x[0].IDS_Klas;
                }
                else
                {
                    // Fixed fallback ids used when the web API returns no default row.
                    DefIDS_Faza = 14100;
                    DefIDS_Klas = 1081;
                    
                }
                if (SplashScreenService.IsSplashScreenActive)
                {
                    SplashScreenService.HideSplashScreen();
                }
            }
            catch (Exception ex)
            {
                if (SplashScreenService.IsSplashScreenActive)
                {
                    SplashScreenService.HideSplashScreen();
                }
                nlog.Error(ex, "Viri_ViriPreberiDefaultParametre");
                MessageBoxService.ShowMessage(ex.Message);
            }

        }

        /// <summary>
        /// Sends the given rows to the web API and then syncs the saved state back into the loaded
        /// PoslPar_Cenik rows. Any failure is shown in a plain WPF message box.
        /// </summary>
        public void ShraniCenik(List<PRTWPF_PoslPar_Cenik> lc,bool ShraniSlike,bool UvozExcel)
        {
            try
            {
                if (!SplashScreenService.IsSplashScreenActive)
                {
                    SplashScreenService.ShowSplashScreen();
                }
                SplashScreenService.SetSplashScreenState(Resources.ViriCeneSplashScreenShranjevanje);
                EltaNix.Common.WebApiConnect.PovezavaOK ZapisanaVisina = WebApiCenikInsertUpdate(lc, ShraniSlike, UvozExcel);
                // A failed transfer is turned into an exception. It skips the dirty-flag reset
                // below, so unsaved changes stay marked.
                if (!ZapisanaVisina.Preneseno)
                {
                    throw new Exception(ZapisanaVisina.ErrorMsg);
                }
                else
                {
                    // Exactly one row without an id is treated as a single insert. The loaded row
                    // is matched by RowGuid, because it has no id yet, and receives the id the
                    // server returned.
                    if ((lc.Count == 1) && (!lc[0].id.HasValue))
                    {
                        PRTWPF_PoslPar_Cenik row = null;
                        if (PoslPar_Cenik != null)
                        {
                            row = PoslPar_Cenik.Where(o => o.RowGuid == lc[0].RowGuid).FirstOrDefault();
                        }
                        if (row != null)
                        {
                            if (!string.IsNullOrEmpty(ZapisanaVisina.NewId))
                            {
                                // A NewId that is not numeric makes int.Parse throw, which is
                                // handled by the same catch as a failed save.
                                row.id = int.Parse(ZapisanaVisina.NewId);
                            }
                            row.SliUrejanjePELVONOR = false;

                           
                        }
                    }
                    else
                    {
                        // Every other case is matched by id. Rows without an id, and ids not in
                        // the loaded page, are left untouched.
                        foreach (var ce in lc)
                        {
                            if (ce.id.HasValue)
                            {
                                PRTWPF_PoslPar_Cenik row = null;
                                if (PoslPar_Cenik != null)
                                {
                                    row = PoslPar_Cenik.Where(o => o.id == ce.id).FirstOrDefault();
                                }
                                if (row != null)
                                {
                                    row.IsDirtyRow = false;
                                    
                                    row.SliUrejanjePELVONOR = false;
                                }
                            }
                        }
                    }
                }
                // Reached only when the save succeeded; the flag is cleared even if some rows were
                // not found in the loaded page.
                IsDirty = false;
                if (SplashScreenService.IsSplashScreenActive)
                {
                    SplashScreenService.HideSplashScreen();
                }

            }
            catch (Exception ex)
            {
                if (SplashScreenService.IsSplashScreenActive)
                {
                    SplashScreenService.HideSplashScreen();
                }
                System.Windows.MessageBox.Show(ex.Message);
                nlog.Error(ex, "Viri_ShraniCenik");
            }
        }

        /// <summary>
        /// Appends an empty price row for the selected partner, with the default phase and
        /// classification from ViriPreberiDefaultParametre. Those ids stay null until that method
        /// has run.
        /// </summary>
        public virtual void DodajCenik()
        {
            try
            {

                EltaNix.Common.WebApiConnectViri.PRTWPF_PoslPar_Cenik newCene = new EltaNix.Common.WebApiConnectViri.PRTWPF_PoslPar_Cenik();
                newCene.PRTWPF_PoslParId = PoslPar_id;
                newCene.IDS_Faza = DefIDS_Faza;
                newCene.IDS_Klas = DefIDS_Klas;
                // Set before subscribing the handler, so it does not re-trigger dirty tracking.
                // Adding the row to the collection then raises CollectionChanged, which sets
                // IsDirty.
                newCene.IsDirtyRow = true;
                newCene.PropertyChanged += C_PropertyChanged;
                // If no price list has been loaded, PoslPar_Cenik is null here. The Add then
                // throws and is reported in a message box.
                PoslPar_Cenik.Add(newCene);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
                nlog.Error(ex, "Viri_DodajCenik");
            }
        }

        /// <summary>
        /// Exports the selected partner's price rows to a macro-enabled Excel file. It reads the
        /// rows again with its own fixed arguments, not the current filters and paging values.
        /// </summary>
        public virtual void IzvoziCenikXLS()
        {
            if (_PoslPar_id.HasValue )
            {
               
                try
                {
                    SplashScreenService.ShowSplashScreen();
                    SplashScreenService.SetSplashScreenState(Resources.ViriCeneSplashScreenBranjeCen.ToString());
                    ObservableCollection<EltaNix.Common.WebApiConnectViri.PRTWPF_PoslPar_Cenik> lc = new ObservableCollection<EltaNix.Common.WebApiConnectViri.PRTWPF_PoslPar_Cenik>();
                    lc = WebApiVrniCenike(_PoslPar_id.Value, null, false, true, false, null, null, null, null);

                    // Hidden before any message or file dialog is shown, so the splash screen does
                    // not cover them.
                    if (SplashScreenService.IsSplashScreenActive)
                    {
                        SplashScreenService.HideSplashScreen();
                    }

                    // An empty result ends the export with a message and no file dialog is opened.
                    if (lc.Count == 0)
                    {
                        MessageBoxService.ShowMessage(Resources.ViriCeneIzvozNiZapisov);
                        return;
                    }

                    SaveFileDialogService.Title =  Properties.Resources.ViriExportCenika;

                    // Passed without a leading dot, together with a default file name taken from
                    // resources.
                    SaveFileDialogService.DefaultExt = "xlsm";
                    SaveFileDialogService.DefaultFileName = string.Format("{0}", Properties.Resources.ViriExportCenikaDefaultImeDatoteke);

                    var res = SaveFileDialogService.ShowDialog();
                    if (res)
                    {
                       
                        SplashScreenService.ShowSplashScreen();
                        SplashScreenService.SetSplashScreenState(Resources.SplashScreenExporting);
                        // Receives the message box and splash services so it can report progress
                        // and errors itself.
                        IzvozCenikaXLS(lc, oPRTWPF_PoslPar, SaveFileDialogService.GetFullFileName(), MessageBoxService, SplashScreenService);
                        if (SplashScreenService.IsSplashScreenActive)
                        {
                            SplashScreenService.HideSplashScreen();
                        }

                    }
                }
                catch (Exception ex)
                {
                    if (SplashScreenService.IsSplashScreenActive)
                    {
                        SplashScreenService.HideSplashScreen();
                    }
                    nlog.Error(ex, "Viri_IzvoziCenikXLS");
                    MessageBoxService.ShowMessage( ex.Message);
                }
            }
        }

        /// <summary>
        /// Imports price rows from an Excel file, validates each row against the loaded currencies,
        /// units and sign rules, and saves only when no row fails. It returns true only after a
        /// save and reload.
        /// </summary>
        public virtual bool UvoziCenikIzXLS()
        {
            if (PoslPar_id.HasValue)
            {
                ObservableCollection<EltaNix.Common.WebApiConnectViri.PRTWPF_PoslPar_Cenik> lc = new ObservableCollection<EltaNix.Common.WebApiConnectViri.PRTWPF_PoslPar_Cenik>();
                ObservableCollection<EltaNix.Common.WebApiConnectViri.PRTWPF_PoslPar_Cenik> lcErr = new ObservableCollection<EltaNix.Common.WebApiConnectViri.PRTWPF_PoslPar_Cenik>();
                List<EltaNix.Common.WebApiConnectViri.PRTWPF_PoslPar_Cenik> lcForSave = new List<EltaNix.Common.WebApiConnectViri.PRTWPF_PoslPar_Cenik>();
                try
                {
                   
                    OpenFileDialogService.Title = Resources.ImportXLSServiceTitle;

                    var res = OpenFileDialogService.ShowDialog();
                    if (res)
                    {

                        SplashScreenService.ShowSplashScreen();
                        SplashScreenService.SetSplashScreenState(Resources.SplashScreenImporting);
                        lc = UvozCenika(OpenFileDialogService.GetFullFileName(), MessageBoxService, SplashScreenService);

                        // Every row is checked and stamped with the default phase and
                        // classification. Rows with errors go to lcErr; the rest get the partner
                        // id and go to lcForSave.
                        foreach (var item in lc)
                        {
                            // The currency check assigns Err outright, while the later checks
                            // append to it. For example, a missing currency plus a negative price
                            // gives the currency message, a comma, then the negative-value
                            // message.
                            if (string.IsNullOrEmpty(item.IDS_Val_SourceID))
                            {
                                item.Err = Resources.ViriErrValuta.ToString();
                            }
                            else
                            {
                                if (lValute.Where(d1 => d1.IDS_Val_SourceID == item.IDS_Val_SourceID).FirstOrDefault() == null)
                                {
                                    item.Err = Resources.ViriErrValutaNapacna.ToString();
                                }
                            }
                            if(string.IsNullOrEmpty(item.IDS_MerEnot_SourceID))
                            {
                                // A comma is inserted only when Err already holds text, so a
                                // single error has no leading separator.
                                item.Err = (string.Format("{0}{1}{2}", item.Err, (string.IsNullOrEmpty(item.Err)) ? "" : ",", Resources.ViriErrMerEn)); 
                            }
                            else
                            {
                                if (lMerEnote.Where(m1 => m1.IDS_MerEnot_SourceID == item.IDS_MerEnot_SourceID).FirstOrDefault() == null)
                                {
                                    item.Err = (string.Format("{0}{1}{2}", item.Err, (string.IsNullOrEmpty(item.Err)) ? "" : ",", Resources.ViriErrMerEnNapacna));
                                }
                            }
                           
                            // Any negative price, discount percentage or VAT percentage rejects
                            // the row; zero passes.
                            if (item.Cena<0 || item.Cena2 < 0 || item.Cena3 < 0 || item.ProcenPopusta<0 || item.ProcenPopusta2 < 0 || item.ProcenPopusta3 < 0 || item.ProcDDV<0)
                            {
                                item.Err = (string.Format("{0}{1}{2}", item.Err, (string.IsNullOrEmpty(item.Err)) ? "" : ",", Resources.ViriErrNagativnaNumVrednost));
                            }

                            // The defaults overwrite whatever phase and classification the file
                            // supplied.
                            item.IDS_Faza = DefIDS_Faza;
                            item.IDS_Klas = DefIDS_Klas;
                            if (!string.IsNullOrEmpty(item.Err))
                            {
                                lcErr.Add(item);
                            }
                            else
                            {
                                item.PRTWPF_PoslParId = PoslPar_id;
                                lcForSave.Add(item);
                            }
                        }


                        if (SplashScreenService.IsSplashScreenActive)
                        {
                            SplashScreenService.HideSplashScreen();
                        }

                        // The import is all or nothing: a single bad row means nothing is saved
                        // and only the error list is shown.
                        if (lcErr.Count > 0)
                        {
                            ViriErrUvozViewModel dialogErrVM = ViewModelSource.Create(() => new ViriErrUvozViewModel());
                            dialogErrVM.lPoslParErr = lcErr;
                            UICommand okCommand = new UICommand()
                            {
                                Id = MessageBoxResult.OK,
                                Caption = "OK",
                                IsCancel = false,
                                IsDefault = true
                            };
                            UICommand result = null;
                            // The OK-only dialog's result is not inspected; the import ends with
                            // false once the dialog closes.
                            result = DialogServiceViriErr.ShowDialog(
                                    dialogCommands: new List<UICommand>() { okCommand },
                                    title: Resources.ViriErrPrikazNapak.ToString(),
                                    viewModel: dialogErrVM);
                            return false;
                        }
                        else           
                        {
                            // Saved as an Excel import without images, then the current page is
                            // reread so the grid shows the stored rows.
                            ShraniCenik(lcForSave, false, true);
                            PreberiPoslPar_Cenik();
                            return true;
                        }
                    }

                }
                catch (Exception ex)
                {
                    if (SplashScreenService.IsSplashScreenActive)
                    {
                        SplashScreenService.HideSplashScreen();
                    }
                    nlog.Error(ex, "Viri_UvoziCenikIzXLS");
                    MessageBoxService.ShowMessage(ex.Message);
                }
                // Also reached when the user cancels the file dialog or an exception was handled.
                return false;
            }
            else
            {
                // Without a selected partner no file dialog is opened; the user only gets a
                // message.
                MessageBoxService.ShowMessage(Resources.ViriUvozXLSPartnerNiIzbran.ToString());
                return false;
            }
        }
    }
}
