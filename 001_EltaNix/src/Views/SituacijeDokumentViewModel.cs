/*
 * Backs a DevExpress MVVM screen for one selected document (SelectedItemsDok). It loads the
 * document's level tree and a detail list, recalculates the document, imports and exports it as
 * spreadsheets or zipped XML, prepares report data for printing and manages saved spreadsheet
 * layouts. Most commands read SelectedItemsDok and the first entry of SelectedPrtNivo, so the view
 * must set these before invoking them. Imports write through a System.Data.SQLite connection
 * inside one transaction and then call PreracunajDokument, which recalculates in the data layer
 * and copies the new totals onto the row objects already bound in PrtNivo and PrtNivoDet. Dialogs
 * come from DevExpress services, and a floating description window held in s1 follows the detail
 * selection while it stays open.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using Newtonsoft.Json.Linq;
using NLog;
using SQLite;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using EltaNix.DialogViews;
using EltaNix.Properties;

namespace EltaNix.Views
{
    /// <summary>
    /// The POCOViewModel attribute lets ViewModelSource generate a subclass, which can turn the
    /// virtual properties and methods here into notifying properties, commands and service lookups.
    /// The explicit setters below raise their own notifications as well.
    /// </summary>
    [POCOViewModel]
    public class SituacijeDokumentViewModel : BaseViewModel
    {
        /// <summary>
        /// One logger for all instances. The start and end entries written around long operations
        /// carry the document _id, so the steps of one run can be matched up in the log.
        /// </summary>
        private static readonly Logger nlog = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Holds the floating description window between calls. DialogNivoOpisiShow creates it,
        /// grdNivo_SelectionChanged drops it once it is no longer loaded, and UnloadUserControl
        /// closes it and sets it back to null.
        /// </summary>
        private PrtNivoOpisS1 s1;

        // Prt_Dok - Situacije
        private Nullable<int> _idDok;
        public virtual Nullable<int> idDok
        {
            get { return _idDok; }
            set
            {
                _idDok = value;
                this.RaisePropertyChanged(x => x.idDok);
            }
        }

        private Prt_Dok _SelectedItemsDok;
        /// <summary>
        /// The document every command works on. Commands that test it for null do nothing when it
        /// is unset. UvoziXLSVelikDokument, UvozSituacijo, TiskajDokument, PreberiPrtNivoDetail and
        /// the XLS layout methods dereference it directly, so it must be set before they are
        /// called.
        /// </summary>
        public virtual Prt_Dok SelectedItemsDok
        {
            get { return _SelectedItemsDok; }
            set
            {
                _SelectedItemsDok = value;
                this.RaisePropertyChanged(x => x.SelectedItemsDok);
            }
        }

        private Prt_Pro _SelectedItems;
        public virtual Prt_Pro SelectedItems
        {
            get { return _SelectedItems; }
            set
            {
                _SelectedItems = value;
                this.RaisePropertyChanged(x => x.SelectedItems);
            }
        }

        private bool _ToggleSwitchEnabled;
        /// <summary>
        /// Set once in the constructor from the App's LicencaPopisAktivna flag. A later change to
        /// that flag is not picked up here.
        /// </summary>
        public virtual bool ToggleSwitchEnabled
        {
            get { return _ToggleSwitchEnabled; }
            set
            {
                _ToggleSwitchEnabled = value;
                this.RaisePropertyChanged(x => x.ToggleSwitchEnabled);
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<PonudbeReportClass.PrintPrtNivo> _PrintPrtNivo;
        /// <summary>
        /// TiskajDokument writes the backing field directly. After the call this property returns
        /// the built report rows, but no change notification is raised for them.
        /// </summary>
        public virtual System.Collections.ObjectModel.ObservableCollection<PonudbeReportClass.PrintPrtNivo> PrintPrtNivo
        {
            get { return _PrintPrtNivo; }
            set
            {
                _PrintPrtNivo = value;
                this.RaisePropertyChanged(x => x.PrintPrtNivo);
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<SituacijaIzpis> _SituacijaIzpis;
        /// <summary>
        /// Filled by TiskajDokument for the "Situacija" report through the backing field, so no
        /// notification is raised.
        /// </summary>
        public virtual System.Collections.ObjectModel.ObservableCollection<SituacijaIzpis> SituacijaIzpis
        {
            get { return _SituacijaIzpis; }
            set
            {
                _SituacijaIzpis = value;
                this.RaisePropertyChanged(x => x.SituacijaIzpis);
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<SituacijaPrvaStranIzpis> _SituacijaPrvaStranIzpis;
        /// <summary>
        /// Filled by TiskajDokument for the "PrvaStran" report through the backing field, so no
        /// notification is raised.
        /// </summary>
        public virtual System.Collections.ObjectModel.ObservableCollection<SituacijaPrvaStranIzpis> SituacijaPrvaStranIzpis
        {
            get { return _SituacijaPrvaStranIzpis; }
            set
            {
                _SituacijaPrvaStranIzpis = value;
                this.RaisePropertyChanged(x => x.SituacijaPrvaStranIzpis);
            }
        }

        private bool _isPrintConfirmed;
        /// <summary>
        /// TiskajDokument resets this to false at the start of every call. It becomes true on the
        /// two immediate report paths and when the print dialog is accepted. Because the backing
        /// field is written, no notification is raised.
        /// </summary>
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
        /// Starts as an empty collection so that OsveziPrtNivoPoPreracunu can loop over it before
        /// PreberiPrtNivo has run. PreberiPrtNivo later replaces the field without raising the
        /// PrtNivo notification.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<Prt_Nivo>                                              _PrtNivo                                = new System.Collections.ObjectModel.ObservableCollection<Prt_Nivo>();
        /// <summary>
        /// Holds the rows returned by mFunctions.PreberiPredhodnoSituacijo for the selected
        /// document. UvozSituacijo looks up KolIzv and KolObr here by IDNivo and subtracts them
        /// from the imported quantities. A missing row or a null value counts as 0.
        /// </summary>
        public System.Collections.Generic.List<Prt_NivoPredhodnaSituacija>                                                  PredhodnaSituacija                      = new System.Collections.Generic.List<Prt_NivoPredhodnaSituacija>();

        // Selected Nivo in Nivo Details
        private System.Collections.ObjectModel.ObservableCollection<Prt_Nivo> _SelectedPrtNivo;
        /// <summary>
        /// Only entry [0] is used. It supplies the IDNivo for the detail refresh, and the _id, Sif
        /// and Opis for printing. With an empty collection those steps throw and end in their catch
        /// blocks.
        /// </summary>
        public virtual System.Collections.ObjectModel.ObservableCollection<Prt_Nivo> SelectedPrtNivo
        {
            get { return _SelectedPrtNivo; }
            set
            {
                _SelectedPrtNivo = value;
                this.RaisePropertyChanged(x => x.SelectedPrtNivo);
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<Prt_Nivo> _SelectedPrtNivoDet;
        /// <summary>
        /// DialogNivoOpisiShow shows the text fields of entry [0]. When the collection is empty the
        /// window keeps its previous content.
        /// </summary>
        public virtual System.Collections.ObjectModel.ObservableCollection<Prt_Nivo> SelectedPrtNivoDet
        {
            get { return _SelectedPrtNivoDet; }
            set
            {
                _SelectedPrtNivoDet = value;
                this.RaisePropertyChanged(x => x.SelectedPrtNivoDet);
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<Prt_Nivo> _SelectedPrtNivoDetTip1;
        public virtual System.Collections.ObjectModel.ObservableCollection<Prt_Nivo> SelectedPrtNivoDetTip1
        {
            get { return _SelectedPrtNivoDetTip1; }
            set
            {
                _SelectedPrtNivoDetTip1 = value;
                this.RaisePropertyChanged(x => x.SelectedPrtNivoDetTip1);
            }
        }

        /// <summary>
        /// The setter raises the notification even when the same instance is assigned again.
        /// OsveziPrtNivoPoPreracunu relies on this after it has edited rows in place.
        /// </summary>
        public virtual System.Collections.ObjectModel.ObservableCollection<Prt_Nivo>                                       PrtNivo
                                                                                                                {
                                                                                                                    get { return _PrtNivo; }
                                                                                                                    set
                                                                                                                    {
                                                                                                                       _PrtNivo = value;
                                                                                                                       RaisePropertiesChanged(nameof(PrtNivo));
                                                                                                                    }
                                                                                                                }
        private System.Collections.ObjectModel.ObservableCollection<Prt_Nivo>                                              _PrtNivoDet;
        /// <summary>
        /// PreberiPrtNivoDetail fills the backing field without a notification. The setter is used
        /// after the in-place refresh to raise one.
        /// </summary>
        public virtual System.Collections.ObjectModel.ObservableCollection<Prt_Nivo>                                       PrtNivoDet
                                                                                                                {
                                                                                                                    get { return _PrtNivoDet; }
                                                                                                                    set
                                                                                                                    {
                                                                                                                       _PrtNivoDet = value;
                                                                                                                       RaisePropertyChanged(nameof(PrtNivoDet));
                                                                                                                    }
                                                                                                                }

        private bool _isNivoReadonly;
        public virtual bool isNivoReadonly
        {
            get { return _isNivoReadonly; }
            set
            {
                _isNivoReadonly = value;
                this.RaisePropertyChanged(x => x.isNivoReadonly);
            }
        }

        private bool _isNivoDetReadonly;
        public virtual bool isNivoDetReadonly
        {
            get { return _isNivoDetReadonly; }
            set
            {
                _isNivoDetReadonly = value;
                this.RaisePropertyChanged(x => x.isNivoDetReadonly);
            }
        }

        private bool _PrikazNivojev;
        /// <summary>
        /// Passed as the fourth argument of DataAccess.PreberiNivo both on the first detail read
        /// and after recalculation, so both reads return rows in the same form.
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

        private string _pEditBarva;
        public virtual string pEditBarva
        {
            get { return _pEditBarva; }
            set
            {
                _pEditBarva = value;
                this.RaisePropertyChanged(x => x.pEditBarva);
            }
        }

        private bool _PrikaziBarvoKoloneDet;
        public virtual bool PrikaziBarvoKoloneDet
        {
            get { return _PrikaziBarvoKoloneDet; }
            set
            {
                _PrikaziBarvoKoloneDet = value;
                this.RaisePropertyChanged(x => x.PrikaziBarvoKoloneDet);
            }
        }

        private bool _SituacijaIzvoziKolono_KolIzv;
        /// <summary>
        /// The constructor turns this flag off and the KolObr flag below on.
        /// </summary>
        public virtual bool SituacijaIzvoziKolono_KolIzv
        {
            get { return _SituacijaIzvoziKolono_KolIzv; }
            set
            {
                _SituacijaIzvoziKolono_KolIzv = value;
                this.RaisePropertyChanged(x => x.SituacijaIzvoziKolono_KolIzv);
            }
        }

        private bool _SituacijaIzvoziKolono_KolObr;
        public virtual bool SituacijaIzvoziKolono_KolObr
        {
            get { return _SituacijaIzvoziKolono_KolObr; }
            set
            {
                _SituacijaIzvoziKolono_KolObr = value;
                this.RaisePropertyChanged(x => x.SituacijaIzvoziKolono_KolObr);
            }
        }

        private bool _PrikaziBarvoKoloneTree;
        public virtual bool PrikaziBarvoKoloneTree
        {
            get { return _PrikaziBarvoKoloneTree; }
            set
            {
                _PrikaziBarvoKoloneTree = value;
                this.RaisePropertyChanged(x => x.PrikaziBarvoKoloneTree);
            }
        }

        private int _MaxStVrstic;
        public virtual int MaxStVrstic
        {
            get { return _MaxStVrstic; }
            set
            {
                _MaxStVrstic = value;
                this.RaisePropertyChanged(x => x.MaxStVrstic);
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<PRT_S_Faza>                                            _lPRT_S_FazaVGrid;
        /// <summary>
        /// Filled by PreberiSifrante with the phases that DataAccess returns for the "Sit, EltaNix"
        /// argument.
        /// </summary>
        public virtual System.Collections.ObjectModel.ObservableCollection<PRT_S_Faza>                                     lPRT_S_FazaVGrid
                                                                                                                                {
                                                                                                                                    get => _lPRT_S_FazaVGrid;
                                                                                                                                    set
                                                                                                                                    {
                                                                                                                                        _lPRT_S_FazaVGrid = value;
                                                                                                                                        RaisePropertyChanged(nameof(lPRT_S_FazaVGrid));
                                                                                                                                    }
                                                                                                                                }
        public virtual System.Collections.ObjectModel.ObservableCollection<PRT_S_Jez_TXT>                                  lJeziki                                 { get; set; }
        public virtual System.Collections.ObjectModel.ObservableCollection<PRT_S_Val_TXT>                                  lValute                                 { get; set; }

        public virtual int                                                                                                  Delay                                   { get; set; }

        /// <summary>
        /// The service is looked up again on every access rather than cached. It is shown around
        /// recalculation, import and export, and most catch blocks hide it again so it does not
        /// stay open after an error.
        /// </summary>
        public virtual ISplashScreenService                                                                                 SplashScreenService                     { get { return this.GetService<ISplashScreenService>(); } }

        // XLS   
        private System.Collections.ObjectModel.ObservableCollection<PRT_DokSkl> _ocPRT_DokSkl;
        /// <summary>
        /// The spreadsheet layouts stored for the parent document. PreberiXLSVariante reloads the
        /// list after every create or delete.
        /// </summary>
        public virtual System.Collections.ObjectModel.ObservableCollection<PRT_DokSkl> ocPrt_DokSkl
        {
            get { return _ocPRT_DokSkl; }
            set
            {
                _ocPRT_DokSkl = value;
                this.RaisePropertyChanged(x => x.ocPrt_DokSkl);
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<PRT_DokSklNivo> _ocPRT_DokSklNivo;
        /// <summary>
        /// The rows of one layout. XLS_PreberiPRT_DokSklNivo reloads them after each insert or
        /// delete. PreberiXLSVariante clears them so no rows of an earlier layout stay on screen.
        /// </summary>
        public virtual System.Collections.ObjectModel.ObservableCollection<PRT_DokSklNivo> ocPrt_DokSklNivo
        {
            get { return _ocPRT_DokSklNivo; }
            set
            {
                _ocPRT_DokSklNivo = value;
                this.RaisePropertyChanged(x => x.ocPrt_DokSklNivo);
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<PRT_S_PonSklTemplate> _ocPRT_S_XLSTipIzv;
        public virtual System.Collections.ObjectModel.ObservableCollection<PRT_S_PonSklTemplate> ocPRT_S_XLSTipIzv
        {
            get { return _ocPRT_S_XLSTipIzv; }
            set
            {
                _ocPRT_S_XLSTipIzv = value;
                this.RaisePropertyChanged(x => x.ocPRT_S_XLSTipIzv);
            }
        }

        /// <summary>
        /// SituacijeDokumentViewModel constructor.
        /// </summary>
        public SituacijeDokumentViewModel()
        {
            nlog.Info("Odpiranje_SituacijeDokumentViewModel");
            _isNivoReadonly                         = true;   // Privzeto so Popisi R/O
            _isNivoDetReadonly                      = true;
            // The flags above are written to their backing fields, so no notifications are raised
            // during construction. The collections and pEditBarva below go through their setters.
            _isPrintConfirmed                       = false;
            _PrikazNivojev                          = true;

  
            // The three selection collections start empty rather than null, so the Count checks in
            // TiskajDokument and DialogNivoOpisiShow work before the view binds them.
            SelectedPrtNivo                         = new ObservableCollection<Prt_Nivo>();
            SelectedPrtNivoDet                      = new ObservableCollection<Prt_Nivo>();
            SelectedPrtNivoDetTip1                  = new ObservableCollection<Prt_Nivo>();
            pEditBarva                              = "Khaki";
            _PrikaziBarvoKoloneDet                  = false;
            _PrikaziBarvoKoloneTree                 = false;
            SituacijaIzvoziKolono_KolIzv            = false;
            SituacijaIzvoziKolono_KolObr            = true;
            // Loads the phase, language and currency lists before the view first uses them.
            PreberiSifrante();
            // Requires Application.Current to be this program's App instance. The toggle takes the
            // licence flag's value at construction only.
            ToggleSwitchEnabled = (Application.Current as App).LicencaPopisAktivna;
        }

        /// <summary>
        /// Sets each list to null and then reads it again. lJeziki and lValute are auto-properties,
        /// so any change notification for them comes from the generated POCO subclass.
        /// </summary>
        private void PreberiSifrante()
        {
            lPRT_S_FazaVGrid = null;
            lJeziki = null;
            lValute = null;

            lPRT_S_FazaVGrid    = DataAccess.PreberiPRT_S_Faza("Sit, EltaNix");
            lJeziki             = DataAccess.PreberiJezike();
            lValute             = DataAccess.PreberiValute();
        }

        /// <summary>
        /// Returns to the previous view through NavigationService1, the same as PojdiNazaj.
        /// </summary>
        public virtual void PojdiNazaj1()
        {
            NavigationService1.GoBack();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyRaised(string propertyname)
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
        /// The body returns null. Because the property is virtual and marked ServiceProperty, the
        /// POCO-generated subclass replaces it with a lookup that searches parent view models first
        /// (PreferParents).
        /// </summary>
        [ServiceProperty(SearchMode = ServiceSearchMode.PreferParents)]
        protected virtual IDispatcherService DispatcherService
        {
            get { return null; }
        }

        /// <summary>
        /// Same pattern without the attribute. The generated subclass resolves these virtual
        /// service properties. The null body is what an instance not created through
        /// ViewModelSource returns.
        /// </summary>
        public virtual IMessageBoxService MessageBoxService
        {
            get { return null; }
        }

        public virtual IOpenFileDialogService OpenFileDialogService
        {
            get { return null; }
        }

        public virtual ISaveFileDialogService SaveFileDialogService { get { return null; } }


        public virtual IDataErrorInfo DataErrorInfo { get { return null; } }

        /// <summary>
        /// Each dialog service is fetched by key, so the view must register an IDialogService under
        /// exactly that key. TiskajDokument picks one of the four parameter dialogs by report name,
        /// and UrejanjeRTF uses dialogRTF.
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

        protected IDialogService DialogServiceRTF
        {
            get { return this.GetService<IDialogService>("dialogRTF"); }
        }

        public virtual void PojdiNazaj()
        {
            NavigationService1.GoBack();
        }


        /// <summary>
        /// Recalculates the selected document in the data layer, then refreshes everything derived
        /// from it: the rows bound in this view and the parent view model's document list. Every
        /// import in this class calls it after its own writes. Any error, including the phase
        /// check, ends in one catch that hides the splash and shows the message.
        /// </summary>
        public virtual void PreracunajDokument()
        {
            if (SelectedItemsDok != null)
            {
                try
                {
                    // An IDS_Faza of 640 blocks recalculation. The exception goes straight to the
                    // catch, before the splash is shown or anything is recalculated.
                    if (SelectedItemsDok.IDS_Faza == 640)
                    {
                        throw new Exception(Properties.Resources.SituacijeErrDokumentPotrjenPreracunNiMozen.ToString());
                    }

                    nlog.Info($"PreracunDokumenta_Start_IDDOk:{SelectedItemsDok._id}");
                    SplashScreenService.ShowSplashScreen();
                    SplashScreenService.SetSplashScreenState(Properties.Resources.SplashScreenCalculating);

                    // The first pass recalculates the whole document by its _id.
                    DataAccess.PreracunProjekta(SelectedItemsDok._id);

                    // When PreracunInUrejanjePodrazitevSituacije returns true,
                    // SituacijaIzracunPodrazitve runs and a second PreracunProjekta follows, so
                    // the totals include what that step changed. Otherwise the single first pass
                    // stands.
                    if (Situacije.PreracunInUrejanjePodrazitevSituacije(SelectedItemsDok._id))
                    {
                        Situacije.SituacijaIzracunPodrazitve(SelectedItemsDok._id);
                        DataAccess.PreracunProjekta(SelectedItemsDok._id);
                    }

                    nlog.Info($"PreracunDokumenta_OsveževanjePodatkov_IDDOk:{SelectedItemsDok._id}");
                    // Must run after the recalculation, because it rereads the tree and copies the
                    // new totals onto the existing rows. The next line requires ParentViewModel to
                    // be a SituacijeViewModel; if it is not, the cast throws into the catch.
                    OsveziPrtNivoPoPreracunu();
                    ((SituacijeViewModel)ParentViewModel).PreberiSituacije();

                    SplashScreenService.HideSplashScreen();

                    nlog.Info($"PreracunDokumenta_Konec_IDDOk:{SelectedItemsDok._id}");
                }
                catch (Exception ex)
                {
                    SplashScreenService.HideSplashScreen();
                    // The error is logged under a fixed label, and the user sees only the
                    // exception's Message text.
                    nlog.Error(ex, "PonudbeViewModel_PreracunajDokument");
                    MessageBoxService.ShowMessage(ex.Message);
                }
            }
        }

        /// <summary>
        /// Osveži podatke po preračunu
        /// </summary>
        private void OsveziPrtNivoPoPreracunu()
        {
            // Rereads both lists and copies the computed values onto the objects already in
            // _PrtNivo and _PrtNivoDet, matched by _id. The collections are not replaced, so the
            // instances held by the grids and by the selection collections stay the same. Rows
            // missing from the fresh read keep their old values, and rows present only in the
            // fresh read are not added.
            if (SelectedItemsDok != null)
            {
                try
                {

                    // refresh popisov
                    var lPrt_Nivo = DataAccess.PreberiNivo(SelectedItemsDok._id, default(int?), false, false, false, "SituacijaNivo");

                    // Each row is matched by a linear search over the fresh list. With n rows on
                    // each side that is up to n×n comparisons.
                    foreach (Prt_Nivo n in _PrtNivo)
                    {
                        Prt_Nivo f = lPrt_Nivo.Where(r => r._id == n._id).FirstOrDefault();
                        if (f != null)
                        {
                            // Only these value, percentage and quantity fields are copied. The
                            // row's texts, codes and position in the tree stay as they were.
                            n.VredBrezPop =  f.VredBrezPop;  
                            n.VredBru =  f.VredBru;  
                            n.VredPop =  f.VredPop;  
                            n.VredDdv =  f.VredDdv;  
                            n.PopProc =  f.PopProc;  
                            n.PopProcLas =  f.PopProcLas;  
                            n.DdvProc =  f.DdvProc;  
                            n.DdvProcLas =  f.DdvProcLas;  
                            n.Vred =  f.Vred;  
                            n.VredObrBrezPop =  f.VredObrBrezPop;  
                            n.VredObrBrezPopMes =  f.VredObrBrezPopMes;  
                            n.VredObr =  f.VredObr;  
                            n.VredObrMes =  f.VredObrMes;  
                            n.VredObrDdv =  f.VredObrDdv;  
                            n.VredObrMesDdv =  f.VredObrMesDdv;  
                            n.VredObrBru =  f.VredObrBru;  
                            n.VredObrMesBru =  f.VredObrMesBru;  
                            n.VredIzvNep =  f.VredIzvNep;  
                            n.VredIzvNepMes =  f.VredIzvNepMes;  
                            n.KolIzv =  f.KolIzv;  
                            n.KolIzvMes =  f.KolIzvMes;  
                            n.KolObr =  f.KolObr;  
                            n.KolObrMes =  f.KolObrMes;
                        }
                    }
                    // Assigning the same instance again raises the PrtNivo notification, so bound
                    // totals redraw.
                    PrtNivo = _PrtNivo;

                    // refresh popisov v Nivo Details
                    var lPrt_NivoDet = DataAccess.PreberiNivo(SelectedItemsDok._id, SelectedPrtNivo[0].IDNivo, true, PrikazNivojev,  false);

                    // The detail list is reread for SelectedPrtNivo[0].IDNivo with the current
                    // PrikazNivojev, the same way PreberiPrtNivoDetail loaded it. With no selected
                    // level the index throws and the catch shows the message; the top tree has
                    // already been updated at that point.
                    foreach (Prt_Nivo nd in _PrtNivoDet)
                    {
                        Prt_Nivo f = lPrt_NivoDet.Where(r => r._id == nd._id).FirstOrDefault();
                        if (f != null)
                        {
                            nd.VredBrezPop = f.VredBrezPop;
                            nd.VredBru = f.VredBru;
                            nd.VredPop = f.VredPop;
                            nd.VredDdv = f.VredDdv;
                            nd.PopProc = f.PopProc;
                            nd.PopProcLas = f.PopProcLas;
                            nd.DdvProc = f.DdvProc;
                            nd.DdvProcLas = f.DdvProcLas;
                            nd.Vred = f.Vred;
                            // Unlike the top-level copy, the detail copy also takes the offer
                            // price fields CenaPonBrezPop, CenaPonBrezPopLas and CenaPon.
                            nd.CenaPonBrezPop = f.CenaPonBrezPop;
                            nd.CenaPonBrezPopLas = f.CenaPonBrezPopLas;
                            nd.CenaPon = f.CenaPon;
                            nd.VredBrezPop = f.VredBrezPop;
                            nd.VredObrBrezPop = f.VredObrBrezPop;
                            nd.VredObrBrezPopMes = f.VredObrBrezPopMes;
                            nd.VredObr = f.VredObr;
                            nd.VredObrMes = f.VredObrMes;
                            nd.VredObrDdv = f.VredObrDdv;
                            nd.VredObrMesDdv = f.VredObrMesDdv;
                            nd.VredObrBru = f.VredObrBru;
                            nd.VredObrMesBru = f.VredObrMesBru;
                            nd.VredIzvNep = f.VredIzvNep;
                            nd.VredIzvNepMes = f.VredIzvNepMes;
                            nd.KolIzv = f.KolIzv;
                            nd.KolIzvMes = f.KolIzvMes;
                            nd.KolObr = f.KolObr;
                            nd.KolObrMes = f.KolObrMes;
                        }
                    }

                    // Raises the PrtNivoDet notification the same way as for PrtNivo.
                    PrtNivoDet = _PrtNivoDet;
                    
                }
                catch (Exception ex)
                {
                    nlog.Error(ex, $"PreberiPrtNivo_Error_IdDok:{SelectedItemsDok._id}");
                    MessageBoxService.ShowMessage(ex.Message);
                }

            }
        }

        /// <summary>
        /// Asks for a target file, then hands the export to ExportPon2XLS with the parent project
        /// id, the document id, the message box and splash services, and the kind "Ponudba".
        /// Cancelling the dialog ends the method without exporting.
        /// </summary>
        public virtual void IzvoziDokumentXLS()
        {
            if (SelectedItemsDok != null)
            {
                try
                {
                    SaveFileDialogService.Title = Properties.Resources.ExportXLSServiceTitle;
                    // The default extension is xlsm.
                    SaveFileDialogService.DefaultExt = "xlsm";
                    // Example of the default name: with _id 15 and IDDok 7 it is the resource text
                    // followed by _ID15_Key7.
                    SaveFileDialogService.DefaultFileName = string.Format("{0}_ID{1}_Key{2}", Properties.Resources.FormPopisiXLSKreirajXLSDefaultImeDatoteke, SelectedItemsDok._id, SelectedItemsDok.IDDok);
                    var result = SaveFileDialogService.ShowDialog();

                    if (result)
                    {
                        nlog.Info($"IzvozXLS_Start_IDDOk:{SelectedItemsDok._id}");
                        SplashScreenService.ShowSplashScreen();
                        SplashScreenService.SetSplashScreenState(Properties.Resources.SplashScreenExporting);
                        // _id_IDPro_parent.Value throws when the document has no parent project.
                        // The catch then hides the splash and shows the message.
                        ExportPon2XLS.IzvozDokumentaXLS(SelectedItemsDok._id_IDPro_parent.Value, SelectedItemsDok._id, SaveFileDialogService.GetFullFileName(), MessageBoxService, SplashScreenService, "Ponudba");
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
        /// Imports from a spreadsheet the user picks. UvozDokumentaXLS returns whether the document
        /// needs recalculation, and only then is PreracunajDokument called.
        /// </summary>
        public virtual void UvoziDokumentXLS()
        {
            if (SelectedItemsDok != null)
            {
                try
                {
                    OpenFileDialogService.Title = Properties.Resources.ImportXLSServiceTitle;
                    var result = OpenFileDialogService.ShowDialog();

                    if (result)
                    {
                        nlog.Info($"UvozXLS_Start_IDDOk:{SelectedItemsDok._id}");
                        SplashScreenService.ShowSplashScreen();
                        SplashScreenService.SetSplashScreenState(Properties.Resources.SplashScreenImporting);
                        // The importer receives the message box and splash services, so it can
                        // report problems and show progress itself.
                        bool preracun = ImportPonFromXLS.UvozDokumentaXLS(SelectedItemsDok._id, OpenFileDialogService.GetFullFileName(), MessageBoxService, SplashScreenService, "Ponudba");
                        // The splash is hidden before PreracunajDokument, which shows its own
                        // splash.
                        SplashScreenService.HideSplashScreen();
                        nlog.Info($"UvozXLS_Konec_IDDOk:{SelectedItemsDok._id}");

                        if (preracun)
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
        /// Delegates file selection, checks and writing to ImportXLS with the kind "Situacija",
        /// this view model and a true flag. SelectedItemsDok must be set, otherwise the call fails
        /// inside the catch. A true result triggers recalculation.
        /// </summary>
        public virtual void UvoziXLSVelikDokument()
        {
            try
            {
                var preracun = ImportXLS.UvozDokumentaXLS(SelectedItemsDok._id_IDPro_parent.Value, SelectedItemsDok, MessageBoxService, SplashScreenService, OpenFileDialogService, "Situacija", this, true);

                if (preracun)
                {
                    PreracunajDokument();
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "UvoziXLSVelikDokumentSituacija");
                MessageBoxService.ShowMessage(ex.Message);
            }
        }


        /// <summary>
        /// Imports quantities, and prices if requested, for the selected document from a
        /// password-protected zip that holds serialized Prt_ProList data. It finds the entry in the
        /// file whose OrgKlj matches the selected document, lets the user tick rows in
        /// PRT_DokImportView, writes the ticked rows inside one SQLite transaction and then
        /// recalculates. Only IDS_Faza 620 and 630 are accepted, and the two phases write different
        /// columns.
        /// </summary>
        public virtual void UvozSituacijo()
        {
            string path = "";
            mFunctions.retProjektUvoz tempProjekt = new mFunctions.retProjektUvoz();
            Prt_ProList prtList = null;
            // connSystem is opened only after the user confirms the import dialog. transaction and
            // cmd stay null until then, so the catch rolls back only when the write phase has
            // begun.
            System.Data.SQLite.SQLiteConnection connSystem = mFunctions.SQLConnectionSystem();
            System.Data.SQLite.SQLiteTransaction transaction = null;
            System.Data.SQLite.SQLiteCommand cmd = null;

            try
            {
                // Phase check: any IDS_Faza other than 620 or 630 shows a plain message box and
                // returns before the file dialog appears.
                if (SelectedItemsDok.IDS_Faza != 620 && SelectedItemsDok.IDS_Faza != 630)
                {
                    MessageBox.Show(Resources.SituacijaUvozNepravilnaFaza.ToString());
                    return;
                }

                OpenFileDialogService.Title = Resources.UvozSituacijeizXML;
                var result = OpenFileDialogService.ShowDialog();
                if (!result) return;
                
                nlog.Info($"UvozSituacijeXML");
                SplashScreenService.ShowSplashScreen();
                SplashScreenService.SetSplashScreenState(Properties.Resources.SplashScreenImporting);

                var file = OpenFileDialogService.File;
                // The path parts are joined with a backslash. The file is extracted into a Working
                // folder under the current directory.
                string filename = string.Format("{0}\\{1}", file.DirectoryName, file.Name);
                string tpath = string.Format("{0}\\Working", Environment.CurrentDirectory);

                // The using block disposes the archive even when extraction or parsing throws.
                using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(@filename))
                {
                    // Only the first entry of the archive is read. PotVDelovniMapi resolves its
                    // name inside the Working folder and throws if the name points outside it.
                    Ionic.Zip.ZipEntry e = zip[0];
                    if (e != null)
                    {
                        path = PotVDelovniMapi(tpath, e.FileName);

                        // The file is deleted before extraction, so a file with the same name left
                        // in the folder is never parsed in place of the archive content.
                        if (File.Exists(path))
                        {
                            File.Delete(path);
                        }

                        e.ExtractWithPassword(tpath, "ZIP_PASSWORD_PLACEHOLDER");
                        // mFunctions.ReadData turns the extracted file into a Prt_ProList. The
                        // file is deleted afterwards, so after a successful parse nothing stays in
                        // the Working folder.
                        prtList = mFunctions.ReadData<Prt_ProList>(path);

                        if (File.Exists(path))
                        {
                            File.Delete(path);
                        }
                    }
                }

                // The matching key is the selected document's OrgKlj, compared without regard to
                // case through ToUpper on both sides.
                var sifru = SelectedItemsDok.OrgKlj;
                Prt_Dok skladnaSituacija = null;

                if (prtList != null)
                {
                    // Three nested loops walk projects, their documents and each document's
                    // Prt_Dok_Sit entries. A break leaves only its own loop, so the null checks
                    // after the inner loops stop the outer ones at the first match. Example: a
                    // match in the second document of the first project ends the search there, and
                    // later projects are never visited.
                    foreach (var pro in prtList.Prt_Pro)
                    {
                        foreach (var dok in pro.Prt_Dok)
                        {
                            foreach (var sit in dok.Prt_Dok_Sit)
                            {
                                if (sit.OrgKlj.ToUpper().Equals(sifru.ToUpper()))
                                {
                                    skladnaSituacija = sit;
                                    break;
                                }
                            }

                            if (skladnaSituacija != null)
                            {
                                break;
                            }
                        }

                        if (skladnaSituacija != null)
                        {
                            break;
                        }
                    }
                }


                // When nothing matches, the import ends with the resource message. Nothing has
                // been written at this point.
                if (skladnaSituacija == null)
                {
                    throw new Exception(Resources.UvozSituacijeitXMLSituacijaNeObstaja.ToString());
                }


                ObservableCollection<ImportXLS.UvozNapakeXLS> lnNapakeNivojiUvoz = new ObservableCollection<ImportXLS.UvozNapakeXLS>();
                bool popisNapakNivoji = false;

                ObservableCollection<Prt_Nivo> uvozniptRtNivo = new ObservableCollection<Prt_Nivo>();

                // Each imported level takes its short and long text from its first PRT_Nivo_TXT
                // entry. popisNapakNivoji is reset for every level.
                foreach (var tn in skladnaSituacija.Prt_Nivo)
                {
                    tn.KrOpis = tn.PRT_Nivo_TXT.FirstOrDefault().KrOpis;
                    tn.WBSOpis = tn.PRT_Nivo_TXT.FirstOrDefault().Opis;
                    popisNapakNivoji = false;

                    // Type 2 rows get the item icon, and a null CenaPonBrezPop becomes 0. A
                    // negative price is added to the error list as a non-critical entry coloured
                    // blue.
                    if (tn.IDS_NivoTip.Equals(2))        // Postavka
                    {
                        tn.ImagePath = "/EltaNix;component/Image/11_N_B_postavka.png";
                        tn.CenaPonBrezPop = tn.CenaPonBrezPop == null ? 0 : tn.CenaPonBrezPop;
                        if ((decimal)tn.CenaPonBrezPop < decimal.Zero)
                        {
                            lnNapakeNivojiUvoz.Add(new ImportXLS.UvozNapakeXLS
                            {
                                Vrednost = tn.CenaPonBrezPop.ToString(), Napaka = Resources.ImportXLSErrorPopisNegativnaCena.ToString(),
                                WBS = tn.WBSOpis, Ikona = "info", KriticnaNapaka = false, WorkSheet = string.Empty, Barva = "blue"
                            });
                            popisNapakNivoji = true;
                        }

                        // CenaXLSNapaka is checked again in the update loop. Rows where it is true
                        // get no quantity update.
                        if (popisNapakNivoji)
                        {
                            if ((decimal)tn.CenaPonBrezPop < decimal.Zero)
                            {
                                tn.CenaXLSNapaka = false;
                            }
                            else
                            {
                                tn.CenaXLSNapaka = true;
                            }
                        }
                    }
                    else
                    {
                        tn.ImagePath = "/EltaNix;component/Image/10_B_P_nivoji.png";
                    }
                    
                    // Every imported level goes to the dialog list, whether or not it was flagged.
                    uvozniptRtNivo.Add(tn);
                }

                // If any error entry has KriticnaNapaka set, the error window opens and the import
                // ends before the PRT_DokImportView dialog.
                if (lnNapakeNivojiUvoz.Where(s1 => s1.KriticnaNapaka).Count() > 0)
                {
                    var dynSituacijaNivoji = ViewModelSource.Create(() => new PRT_NivoUvozXLSNapakeWindowViewModel());
                    ((ISupportParentViewModel)dynSituacijaNivoji).ParentViewModel = this;
                    dynSituacijaNivoji.UvozNapake = lnNapakeNivojiUvoz;

                    var dialogPrtNivoXLSNapake = new PRT_NivoUvozXLSNapakeWindow();
                    dialogPrtNivoXLSNapake.DataContext = dynSituacijaNivoji;
                    dialogPrtNivoXLSNapake.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    dialogPrtNivoXLSNapake.WindowState = WindowState.Normal;

                    dialogPrtNivoXLSNapake.ShowDialog();

                    return;
                }

                // Pregled uveženih situacij

                var lnDialogUvozPodatkov = ViewModelSource.Create(() => new PRT_DokImportViewModel());
                ((ISupportParentViewModel)lnDialogUvozPodatkov).ParentViewModel = this;
                // The dialog receives the imported rows and the error list. Price import starts
                // unticked (SituacijaUvozCen false), and the checkbox for it is shown.
                lnDialogUvozPodatkov.PrtNivo = uvozniptRtNivo;
                lnDialogUvozPodatkov.UvozNapake = lnNapakeNivojiUvoz;
                lnDialogUvozPodatkov.isVisiblePopis = false;
                lnDialogUvozPodatkov.SituacijaCheckUvozCenVisible = true;
                lnDialogUvozPodatkov.SituacijaUvozCen = false;

                // Tells the dialog which of the two phase layouts to show. The update loop
                // branches on the same IDS_Faza value.
                if (SelectedItemsDok.IDS_Faza == 620)
                {
                    lnDialogUvozPodatkov.SituacijaKolonaFaza620 = true;
                    lnDialogUvozPodatkov.SituacijaKolonaFaza630 = false;
                }
                else
                {
                    lnDialogUvozPodatkov.SituacijaKolonaFaza620 = false;
                    lnDialogUvozPodatkov.SituacijaKolonaFaza630 = true;
                }

                var PRT_DokImportView = new PRT_DokImportView();
                PRT_DokImportView.DataContext = lnDialogUvozPodatkov;
                PRT_DokImportView.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                PRT_DokImportView.WindowState = WindowState.Normal;

                // The splash is hidden before the modal dialog opens. It is shown again only if
                // the user confirms.
                if (SplashScreenService.IsSplashScreenActive)
                {
                    SplashScreenService.HideSplashScreen();
                }

                PRT_DokImportView.ShowDialog();

                // When PritisnilOK is false the method ends here and the database is not touched.
                if (lnDialogUvozPodatkov.PritisnilOK)
                {
                    SplashScreenService.ShowSplashScreen();
                    SplashScreenService.SetSplashScreenState(Properties.Resources.SplashScreenImporting);
                    // polj is a second connection, used for the currency table and the attribute
                    // reads. connSystem does the read and the writes below.
                    SQLite.SQLiteConnection polj = mFunctions.SQLConnection();
                    List<PRT_S_Val_TXT> listOfCurrencies = polj.Table<PRT_S_Val_TXT>().ToList();

                    // The column name is inserted into the SQL text as {1} and aliased back to
                    // CenaPonBrezPop, so the reader code below does not depend on which column is
                    // chosen. {0} is the document _id.
                    string poljVrednost = "CenaPonBrezPop";

                    // Reads every type 1 and type 2 level of the document together with its text
                    // row in the document's source language. The left join keeps levels that have
                    // no such text; for those, PrtNivoTxt_id and Opom come back empty.
                    string stringCommand = string.Format(@"select n._id as PrtNivo_id,
		                                               n.IDNivo,
		                                               n.{1} as CenaPonBrezPop,
		                                               t.Opom,
		                                               t._id as PrtNivoTxt_id,
                                                       N.IDS_NivoTip,
                                                       N.Sif as Sif,
                                                       N.IDS_NivoPostTip as IDS_NivoPostTip
                                                from PRT_Nivo N
                                                inner join Prt_DOK d on n._id_IDDOK_parent = d._id
                                                left join PRT_Nivo_TXT t on n._id = t._id_IDNivo_parent and d.IDS_Jez_SourceID = t.IDS_Jez_SourceID
                                                where n.IDS_NivoTip in (1,2) and
                                                d._id = {0}", SelectedItemsDok._id.ToString(), poljVrednost);

                    List<ImportXLS.UpdateDB> lUpdateDB = new List<ImportXLS.UpdateDB>();

                    // The connection is opened only now, so a cancelled import never opens it.
                    connSystem.Open();
                    cmd = connSystem.CreateCommand();
                    cmd.CommandText = stringCommand;
                    System.Data.SQLite.SQLiteDataReader reader = cmd.ExecuteReader();
                    // Each column is read as text. A NULL reads as an empty string and becomes
                    // null. Integers go through Int64.Parse and are narrowed to int, and the price
                    // goes through decimal.Parse. Example: a PrtNivo_id of "42" gives 42, and a
                    // NULL PrtNivoTxt_id gives null.
                    while (reader.Read())
                    {
                        ImportXLS.UpdateDB update = new ImportXLS.UpdateDB();
                        update.PrtNivo_id = string.IsNullOrEmpty(reader["PrtNivo_id"].ToString()) ? default(int?) : (int)Int64.Parse(reader["PrtNivo_id"].ToString());
                        update.PrtNivoTxt_id = string.IsNullOrEmpty(reader["PrtNivoTxt_id"].ToString()) ? default(int?) : (int)Int64.Parse(reader["PrtNivoTxt_id"].ToString());
                        update.CenaPonBrezPop = string.IsNullOrEmpty(reader["CenaPonBrezPop"].ToString()) ? default(decimal?) : decimal.Parse(reader["CenaPonBrezPop"].ToString());
                        update.IDNivo = string.IsNullOrEmpty(reader["IDNivo"].ToString()) ? default(int?) : (int)Int64.Parse(reader["IDNivo"].ToString());
                        update.Opom = reader["Opom"].ToString();
                        update.IDS_NivoTip = string.IsNullOrEmpty(reader["IDS_NivoTip"].ToString()) ? default(int?) : (int)Int64.Parse(reader["IDS_NivoTip"].ToString());
                        update.Sif = reader["Sif"].ToString();
                        update.IDS_NivoPostTip = string.IsNullOrEmpty(reader["IDS_NivoPostTip"].ToString()) ? default(int?) : (int)Int64.Parse(reader["IDS_NivoPostTip"].ToString());
                        lUpdateDB.Add(update);
                    }

                    // Pridobivanje atributov
                    var NivoOpomEdit = mFunctions.PreberiAtributDokumenta(SelectedItemsDok._id, $"Nivo_Opom_Edit", polj);
                    var CenaPonBrezPopLas_Lock = mFunctions.PreberiAtributDokumenta(SelectedItemsDok._id, $"CenaPonBrezPopLas_Lock", polj);

                    // All updates below share this transaction. It is committed once after the
                    // loop, and the catch rolls it back if any statement fails.
                    transaction = connSystem.BeginTransaction();

                    // pid records the IDNivo values already handled, so a level that appears twice
                    // among the ticked rows is written only once.
                    List<int> pid = new List<int>();

                    // Only ticked rows are processed, in IDNivo order. Rows with IDNivo -100 are
                    // skipped and are not added to pid.
                    foreach (var n in lnDialogUvozPodatkov.PrtNivo.Where(z => z.IsChecked).OrderBy(o => o.IDNivo))
                    {
                        if (!pid.Contains((int)n.IDNivo))
                        {
                            if (n.IDNivo != -100)
                            {
                                // A ticked row is paired with the database by IDNivo alone. A row
                                // without a pair is only marked as handled.
                                var uvozPrt_Nivo = lUpdateDB.Where(w1 => w1.IDNivo == n.IDNivo).FirstOrDefault();

                                if (uvozPrt_Nivo != null)
                                {
                                    // Quantities are written only for item rows (NivoTip.Postavka)
                                    // whose CenaXLSNapaka is false.
                                    if (n.IDS_NivoTip == (int)DataAccess.NivoTip.Postavka)
                                    {
                                        if (!n.CenaXLSNapaka)
                                        {
                                            Prt_NivoPredhodnaSituacija predhodnaSituacija = PredhodnaSituacija.FirstOrDefault(s2 => s2.IDNivo == Convert.ToInt32(n.IDNivo));

                                            string stringCommandUpdateKol = string.Empty;
                                            object[] vrednostiKol = null;
                                            // Phase 620 writes the imported KolIzv as both KolIzv
                                            // and KolObr. KolIzvMes is that value minus the
                                            // previous KolIzv, and KolObrMes is that value minus
                                            // the previous KolObr. Example: an imported 10 with
                                            // previous KolIzv 6 and KolObr 4 gives KolIzv 10,
                                            // KolObr 10, KolIzvMes 4 and KolObrMes 6.
                                            if (SelectedItemsDok.IDS_Faza == 620)
                                            {
                                                decimal aKolIzv = n.KolIzv.HasValue ? (decimal)n.KolIzv : 0;
                                                decimal pkolIzv = predhodnaSituacija != null ? predhodnaSituacija.KolIzv == null ? 0 : (decimal)predhodnaSituacija.KolIzv : 0;
                                                decimal pkolObr = predhodnaSituacija != null ? predhodnaSituacija.KolObr == null ? 0 : (decimal)predhodnaSituacija.KolObr : 0;
                                                
                                                decimal tKolIzv = aKolIzv;
                                                decimal uKolObr = aKolIzv - pkolIzv;
                                                decimal uKolObrMes = aKolIzv - pkolObr;

                                                // The numbers are passed as parameters @p0..@p4,
                                                // so no culture formatting touches them.
                                                // CenaObrBrezPop is only appended when the dialog
                                                // asked for prices to be imported.
                                                stringCommandUpdateKol = string.Format(@"Update Prt_Nivo set KolIzv=@p1, KolIzvMes=@p2, KolObr=@p1, KolObrMes=@p3 {0} where _id=@p0", lnDialogUvozPodatkov.SituacijaUvozCen == false ? "" : " ,CenaObrBrezPop=@p4");
                                                // The array order must match @p0 to @p4: row _id,
                                                // total quantity, KolIzvMes value, KolObrMes value,
                                                // price. The price is in the array even when the SQL
                                                // text does not refer to it.
                                                vrednostiKol = new object[] { uvozPrt_Nivo.PrtNivo_id, tKolIzv, uKolObr, uKolObrMes, n.CenaPonBrezPop };
                                            }
                                            else
                                            {
                                                // Phase 630 writes only KolObr and KolObrMes.
                                                // Example: an imported KolObr of 12 with a previous
                                                // KolObr of 9 gives KolObr 12 and KolObrMes 3. A
                                                // null imported quantity counts as 0, giving KolObr
                                                // 0 and KolObrMes -9 in the same case.
                                                decimal aKolObr = n.KolObr.HasValue ? (decimal)n.KolObr : 0;
                                                decimal pkolObr = predhodnaSituacija != null ? predhodnaSituacija.KolObr == null ? 0 : (decimal)predhodnaSituacija.KolObr : 0;

                                                decimal uKolObrMes = aKolObr - pkolObr;

                                                stringCommandUpdateKol = string.Format(@"Update Prt_Nivo set KolObr=@p1, KolObrMes=@p2 {0} where _id=@p0", lnDialogUvozPodatkov.SituacijaUvozCen == false ? "" : " ,CenaObrBrezPop=@p3");
                                                vrednostiKol = new object[] { uvozPrt_Nivo.PrtNivo_id, aKolObr, uKolObrMes, n.CenaPonBrezPop };
                                            }
                                            
                                            System.Data.SQLite.SQLiteCommand cmdUpdateKol = connSystem.CreateCommand();
                                            cmdUpdateKol.Transaction = transaction;
                                            cmdUpdateKol.CommandText = stringCommandUpdateKol;
                                            // Each parameter is named @p plus its array index, and
                                            // a null value is passed as DBNull.
                                            for (int i = 0; i < vrednostiKol.Length; i++)
                                                cmdUpdateKol.Parameters.AddWithValue("@p" + i, vrednostiKol[i] ?? DBNull.Value);
                                            cmdUpdateKol.ExecuteNonQuery();
                                        }
                                    }

                                    // The remark is compared for every paired row, not only items,
                                    // using ordinal string equality. A null remark from the dialog
                                    // differs from a stored empty one and is written as an empty
                                    // string.
                                    if (!string.Equals(uvozPrt_Nivo.Opom, n.Opom))
                                    {
                                        System.Data.SQLite.SQLiteCommand cmdUpdateOpo = connSystem.CreateCommand();
                                        cmdUpdateOpo.Transaction = transaction;
                                        cmdUpdateOpo.CommandText = @"update Prt_Nivo_Txt set Opom=@Opom where _id=@id";
                                        cmdUpdateOpo.Parameters.AddWithValue("@Opom", n.Opom ?? string.Empty);
                                        cmdUpdateOpo.Parameters.AddWithValue("@id", (object)uvozPrt_Nivo.PrtNivoTxt_id ?? DBNull.Value);
                                        cmdUpdateOpo.ExecuteNonQuery();
                                    }
                                }

                                // Marked after processing, including rows that found no pair in
                                // the database.
                                pid.Add((int)n.IDNivo);
                            }
                        }
                    }

                    // Committed before the command, transaction and connection are released.
                    // PreracunajDokument then works on the saved data.
                    transaction.Commit();

                    if (cmd != null) cmd.Dispose();
                    if (transaction != null) transaction.Dispose();
                    if (connSystem != null) connSystem.Close();


                    PreracunajDokument();
                }
                
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "UvozSituacij_SituacijeDokumentViewModel_Error");
                // transaction is non-null only once the write phase has begun. Failures while
                // reading the file or before the user confirms have nothing to roll back.
                if (transaction != null) transaction.Rollback();

                if (SplashScreenService.IsSplashScreenActive)
                {
                    SplashScreenService.HideSplashScreen();
                }

                MessageBoxService.ShowMessage(ex.Message);
            }
        }


        /// <summary>
        /// Prepares report data for the selected document according to Porocilo. "Situacija" and
        /// "PrvaStran" build their data at once and return. The other names open a parameter dialog
        /// chosen by name; only when its print button is chosen are the settings collected into
        /// PrintPrtNivo_Parametri and PrintPrtNivo built. Results are kept in the backing fields.
        /// </summary>
        public virtual void TiskajDokument(string Porocilo)
        {
            _isPrintConfirmed = false;
            try
            {
                nlog.Info($"Tiskanje_ZačetekPripPodatkov_IDDOk:{SelectedItemsDok._id}");
                if (Porocilo.Equals("Situacija"))
                {
                    // Returns straight after building, without opening a dialog. The result is
                    // read through SituacijaIzpis.
                    _SituacijaIzpis = SituacijaIzpisi.IzpisiSituacijo(SelectedItemsDok._id);
                    _isPrintConfirmed = true;
                    return;
                }
                else if (Porocilo.Equals("PrvaStran"))
                {
                    _SituacijaPrvaStranIzpis = SituacijaIzpisi.IzpisiSituacijoPrvaStran(SelectedItemsDok._id);
                    _isPrintConfirmed = true;
                    return;
                }

                // The defaults below are preset for every parameter dialog. IzpisiVse starts true
                // only for "Podrobno".
                var _dialogVM = ViewModelSource.Create(() => new PrintDialogPrtDokViewModel());

                if (SelectedPrtNivo != null)
                {
                    // WBS defaults to the first selected level's Sif, or to its _id when Sif is
                    // null. With an empty selection the index throws into the catch.
                    _dialogVM.WBS = SelectedPrtNivo[0].Sif == null ? SelectedPrtNivo[0]._id.ToString() : SelectedPrtNivo[0].Sif;
                }

                _dialogVM.lJeziki = DataAccess.PreberiJezike();
                // The row-count and depth choices both come from
                // PonudbeReportClass.PreberiStVrstic, called with (0, 11) and (1, 8).
                _dialogVM.lStVrstic = PonudbeReportClass.PreberiStVrstic(0, 11);
                _dialogVM.lGlobina = PonudbeReportClass.PreberiStVrstic(1, 8);
                // The language preset is the App's current pCulture as text.
                _dialogVM.sJezik = (Application.Current as App).pCulture.ToString();
                _dialogVM.IzpisiCeneSPopustom = false;
                _dialogVM.PrikaziDodatniOpis = false;
                _dialogVM.PrikaziInternoOpombo = false;
                _dialogVM.PrikaziStVrstic = 0;
                _dialogVM.ShowRTF = false;
                _dialogVM.KlicIz = "PONUDBA";
                _dialogVM.IzpisiVse = Porocilo.Equals("Podrobno") ? true : false;
                _dialogVM.IzpisiKumVred = true;
                _dialogVM.IzpisiMesVred = true;
                _dialogVM.PrikaziVrednostDokumenta = false;
                _dialogVM.IzpisiKolObrVecjeOd0 = false;
                _dialogVM.IzpustiNicneNivoje = true;
                _dialogVM.IzpisiCenoSPopustom = false;
                _dialogVM.IzpisiVredPredhSituacij = false;
                _dialogVM.IzpisiPrikaziOpombo = false;
                _dialogVM.PredizmereLabela = Properties.Resources.dialPrintPrt_Nivo_PrikaziPrikazIzmer.ToString();
                _dialogVM.IzpisiObdobjeVLocenList = false;

                // For "GradbenaKnjiga" the signature texts are prefilled from the parent document
                // when IDDok_parent is set. Example: PodpIzv "X" with PodpIzvNaziv "Y" gives "X,
                // Y". If either is empty no comma is added, which leaves "X " or " Y" because of
                // the fixed space.
                if (Porocilo == "GradbenaKnjiga")
                {
                    if (SelectedPrtNivo.Count > 0)
                    {
                        _dialogVM.NivojiTekst = SelectedPrtNivo[0].Opis;
                    }

                    _dialogVM.IzpisiBrezCene = false;

                    if (SelectedItemsDok.IDDok_parent.HasValue)
                    {
                        SQLite.SQLiteConnection polj = mFunctions.SQLConnection();

                        // Finds the parent Prt_Dok whose _id equals IDDok_parent through the
                        // sqlite-net Table query. When none exists the texts stay unset.
                        Prt_Dok parentDok = polj.Table<Prt_Dok>().Where(r => r._id == SelectedItemsDok.IDDok_parent).FirstOrDefault();

                        if (parentDok != null)
                        {
                            _dialogVM.IzvajalecTekst = $"{parentDok.PodpIzv}{(string.IsNullOrEmpty(parentDok.PodpIzv) || string.IsNullOrEmpty(parentDok.PodpIzvNaziv) ? "" : ",")} {parentDok.PodpIzvNaziv}";
                            _dialogVM.SestavilTekst = parentDok.Izdelal;
                            _dialogVM.NadzorTekst = $"{parentDok.PodpInz}{(string.IsNullOrEmpty(parentDok.PodpInz) || string.IsNullOrEmpty(parentDok.PodpInzNaziv) ? "" : ",")} {parentDok.PodpInzNaziv}";
                            _dialogVM.StroskovnoMestoTekst = parentDok.StrNosilec;

                            var jezDok = (Application.Current as App).pCulture;
                            // The object text comes from the parent's PRT_Dok_TXT row in the App's
                            // current pCulture. Without such a row ObjektTekst stays null and is
                            // later sent as an empty string.
                            var Prt_DokTxt = polj.Table<PRT_Dok_TXT>().Where(g => g._id_IDDok_parent == parentDok._id && g.IDS_Jez_SourceID == jezDok).FirstOrDefault();
                            if (Prt_DokTxt != null)
                            {
                                _dialogVM.ObjektTekst = Prt_DokTxt.Opis;
                            }
                        }

                        // This connection serves only this branch and is closed here.
                        polj.Close();
                    }
                }

                if (Porocilo == "RekapitulacijaSituacija")
                {
                    // RekapitulacijaSituacija presets depth 2 before the dialog opens.
                    _dialogVM.Globina = 2;
                }

                // The print button can execute only while sJezik is non-empty. Its execute body is
                // empty; the caller tells the buttons apart by comparing the returned UICommand by
                // reference.
                UICommand acceptPrintCommand = new UICommand()
                {
                    Caption = Properties.Resources.dialPrintPrt_Nivo_GumbNatisni.ToString(),
                    IsCancel = false,
                    IsDefault = true,
                    Command = new DelegateCommand<System.ComponentModel.CancelEventArgs>(
                      x =>
                      {
                      }, x => !string.IsNullOrEmpty(_dialogVM.sJezik))
                };
                UICommand cancelItemCommand = new UICommand()
                {
                    Id = MessageBoxResult.Cancel,
                    Caption = Properties.Resources.dialPrintPrt_Nivo_GumbCancel.ToString(),
                    IsCancel = true,
                    IsDefault = false,
                };

                // resultDPO is set by at most one of the four dialog branches below, chosen by an
                // exact match on Porocilo.
                UICommand resultDPO = null;

                if (Porocilo == "PrvaStran")
                {
                    resultDPO = DialogServiceParametriPrvaStran.ShowDialog(
                        dialogCommands: new List<UICommand>() { acceptPrintCommand, cancelItemCommand },
                    title: Properties.Resources.dialPrintPrt_Nivo_MSG_Caption.ToString(), viewModel: _dialogVM);
                }
                    
                if (Porocilo == "RekapitulacijaSituacija")
                {
                    resultDPO = DialogServiceParametriRekapitulacija.ShowDialog(
                        dialogCommands: new List<UICommand>() { acceptPrintCommand, cancelItemCommand },
                    title: Properties.Resources.dialPrintPrt_Nivo_MSG_Caption.ToString(), viewModel: _dialogVM);
                }

                if (Porocilo == "PodrobnoSituacija")
                {
                    resultDPO = DialogServiceParametri.ShowDialog(
                        dialogCommands: new List<UICommand>() { acceptPrintCommand, cancelItemCommand },
                    title: Properties.Resources.dialPrintPrt_Nivo_MSG_Caption.ToString(), viewModel: _dialogVM);
                }

                if (Porocilo == "GradbenaKnjiga")
                {
                    resultDPO = DialogServiceParametriGradbenaKnjiga.ShowDialog(
                        dialogCommands: new List<UICommand>() { acceptPrintCommand, cancelItemCommand },
                    title: Properties.Resources.dialPrintGradbenaKnjigaView.ToString(), viewModel: _dialogVM);
                }

                // When Porocilo matches none of the dialog names, no dialog is shown and the
                // errTiskanjeDok exception is reported through the catch. Cancel returns
                // cancelItemCommand, so nothing is built and isPrintConfirmed stays false.
                if (resultDPO == null)
                {
                    throw new Exception(Properties.Resources.errTiskanjeDok);
                }

                if (resultDPO == acceptPrintCommand)
                {
                    nlog.Info($"Tiskanje_ZačetekPripPodatkovVpisaniParametri_IDDOk:{SelectedItemsDok._id},Porocilo:{Porocilo},WBS:{_dialogVM.WBS},Jezik:{_dialogVM.sJezik},IzpisiCeneSPopustom:{_dialogVM.IzpisiCeneSPopustom},PrikaziStVrstic:{_dialogVM.PrikaziStVrstic},PrikaziDodatniOpis:{_dialogVM.PrikaziDodatniOpis},PrikaziInternoOpombo:{_dialogVM.PrikaziInternoOpombo},Globina:{_dialogVM.Globina}");
                    // Set before the report is built, as soon as the print button is chosen.
                    _isPrintConfirmed = true;

                    // The dialog values are copied into the parameter object, with null texts
                    // turned into empty strings. KlicIz is fixed to "PONUDBA".
                    PonudbeReportClass.PrintPrtNivo_Parametri kom = new PonudbeReportClass.PrintPrtNivo_Parametri();
                    kom.WBS = _dialogVM.WBS == null ? string.Empty : _dialogVM.WBS;
                    kom.sJezik = _dialogVM.sJezik;
                    kom.IzpisiCeneSPopustom = _dialogVM.IzpisiCeneSPopustom;
                    kom.PrikaziStVrstic = _dialogVM.PrikaziStVrstic;
                    kom.PrikaziDodatniOpis = _dialogVM.PrikaziDodatniOpis;
                    kom.PrikaziInternoOpombo = _dialogVM.PrikaziInternoOpombo;
                    kom.Globina = _dialogVM.Globina;
                    kom.NivojiTekst = _dialogVM.NivojiTekst == null ? string.Empty : _dialogVM.NivojiTekst;
                    kom.IzvajalecTekst = _dialogVM.IzvajalecTekst == null ? string.Empty : _dialogVM.IzvajalecTekst;
                    kom.SestavilTekst = _dialogVM.SestavilTekst == null ? string.Empty : _dialogVM.SestavilTekst;
                    kom.NadzorTekst = _dialogVM.NadzorTekst == null ? string.Empty : _dialogVM.NadzorTekst;
                    kom.ObjektTekst = _dialogVM.ObjektTekst == null ? string.Empty : _dialogVM.ObjektTekst;
                    kom.StroskovnoMestoTekst = _dialogVM.StroskovnoMestoTekst == null ? string.Empty : _dialogVM.StroskovnoMestoTekst;
                    kom.IzpisiBrezCene = _dialogVM.IzpisiBrezCene;
                    kom.ShowRTF = _dialogVM.ShowRTF;
                    kom.KlicIz = "PONUDBA";
                    kom.IzpisiCeneSPopustom = _dialogVM.IzpisiBrezCene;
                    kom.IzpisiVse = _dialogVM.IzpisiVse;
                    kom.ShowRTF = _dialogVM.ShowRTF;
                    kom.PrikaziVrednostDokumenta = _dialogVM.PrikaziVrednostDokumenta;

                    // The report starts at the first selected level. For Podrobno, Rekapitulacija
                    // and RekapitulacijaSituacija with IzpisiVse set, it starts at the first row
                    // of PrtNivo instead.
                    int Nivo = SelectedPrtNivo[0]._id;

                    if ((Porocilo == "Podrobno") || ( (Porocilo == "Rekapitulacija")  || (Porocilo == "RekapitulacijaSituacija")))
                    {
                        if(kom.IzpisiVse == true)
                        {
                            Nivo = PrtNivo[0]._id;
                        }
                    }

                    kom.IzpisiKumVred = _dialogVM.IzpisiKumVred;
                    kom.IzpisiMesVred = _dialogVM.IzpisiMesVred;
                    kom.IzpisiKolObrVecjeOd0 = _dialogVM.IzpisiKolObrVecjeOd0;
                    kom.IzpustiNicneNivoje = _dialogVM.IzpustiNicneNivoje;
                    kom.IzpisiCenoSPopustom = _dialogVM.IzpisiCenoSPopustom;
                    kom.IzpisiVredPredhSituacij = _dialogVM.IzpisiVredPredhSituacij;
                    kom.IzpisiPrikaziOpombo = _dialogVM.IzpisiPrikaziOpombo;
                    kom.PrikaziVrednostPredizmer = _dialogVM.PrikaziVrednostPredizmer;
                    kom.IzpisiObdobjeVLocenList = _dialogVM.IzpisiObdobjeVLocenList;

                    // "PrvaStran" is passed on as "PrvaStranSituacija"; all other names are passed
                    // unchanged. The selected document goes along as well.
                    _PrintPrtNivo = PonudbeReportClass.KreirajIzpisPrtNivo(kom, SelectedItemsDok._id, Nivo, Porocilo == "PrvaStran" ? "PrvaStranSituacija" : Porocilo, SelectedItemsDok);
                    nlog.Info("Tiskanje_KonecPripravePodatkov");


                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Tiskanje_Error");
                MessageBoxService.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Replaces PredhodnaSituacija with the rows that mFunctions returns for the selected
        /// document. It must run before UvozSituacijo for the period quantities to be computed
        /// against them. If the read fails the message is shown and the list stays null.
        /// </summary>
        public void PreberiPredhodnoSituacijo()
        {
            try
            {
                PredhodnaSituacija = null;
                PredhodnaSituacija = mFunctions.PreberiPredhodnoSituacijo(SelectedItemsDok._id);
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PreberiPredhodnoSituacijo_Error");
                MessageBoxService.ShowMessage(ex.Message);
            }
        }


        /// <summary>
        /// akcija is both the dialog's default extension and the format switch. Only "pdf", "xls"
        /// and "docx" write a file; with any other value the dialog closes and nothing is written.
        /// The export itself is the DevExpress TableView's own ExportTo method.
        /// </summary>
        public virtual void KreirajDokumentIzGrida(TableView t, string akcija)
        {
            try
            {
                SaveFileDialogService.Title = Properties.Resources.IzvoziDokumentIzGridaInTreeViewServiceTitle;
                SaveFileDialogService.DefaultExt = akcija;
                var result = SaveFileDialogService.ShowDialog();

                if (result)
                {
                    nlog.Info($"KreirajDokumentIzGrida_Start_Grid:{t.Name}");
                    var path = SaveFileDialogService.GetFullFileName();

                    if (akcija == "pdf")
                    {
                        t.ExportToPdf(path);
                    }

                    if (akcija == "xls")
                    {
                        t.ExportToXls(path);
                    }

                    if (akcija == "docx")
                    {
                        t.ExportToDocx(path);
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
        /// Same flow as KreirajDokumentIzGrida, for a TreeListView.
        /// </summary>
        public virtual void KreirajDokumentIzTreeView(TreeListView t, string akcija)
        {
            try
            {
                SaveFileDialogService.Title = Properties.Resources.IzvoziDokumentIzGridaInTreeViewServiceTitle;
                SaveFileDialogService.DefaultExt = akcija;
                var result = SaveFileDialogService.ShowDialog();

                if (result)
                {
                    nlog.Info($"KreirajDokumentIzTreeView_Start_Trrview:{t.Name}");
                    var path = SaveFileDialogService.GetFullFileName();

                    if (akcija == "pdf")
                    {
                        t.ExportToPdf(path);
                    }

                    if (akcija == "xls")
                    {
                        t.ExportToXls(path);
                    }

                    if (akcija == "docx")
                    {
                        t.ExportToDocx(path);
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
        /// Delegates the whole XML export, including the save dialog and the splash, to ExportXML.
        /// The document _id is passed twice, and _id_IDPro_parent.Value requires a parent project.
        /// </summary>
        public virtual void IzvoziDokument()
        {
            if (SelectedItemsDok != null)
            {
                ExportXML.IzvoziDokVXml(SelectedItemsDok._id, SelectedItemsDok._id_IDPro_parent.Value, SelectedItemsDok.IDDok, MessageBoxService, SplashScreenService, SaveFileDialogService, true, SelectedItemsDok._id, SelectedItemsDok.Obdo);
            }
        }

        /// <summary>
        /// Imports remarks and prices for the selected document from a zipped XML file that must
        /// belong to the same document. Rows are paired with the database by OrgID and OrgKlj, and
        /// each kind of change is allowed only as far as the document's Nivo_Opom_Edit or
        /// CenaPonBrezPopLas_Lock attribute permits. OsveziGrid is set to false only on error;
        /// otherwise the caller's value is left unchanged.
        /// </summary>
        public virtual void UvoziDokumentXML(ref bool OsveziGrid)
        {
            if (SelectedItemsDok != null)
            {
                string path = "";
                ObservableCollection<Prt_Nivo> tempNivo = new ObservableCollection<Prt_Nivo>();
                PopisiViewModel.UvozDat_Objekti tempObjekt = new PopisiViewModel.UvozDat_Objekti();
                // Two connections are used: db for the attribute reads, and connSystem for the
                // reader and the updates. The finally block closes both on every path, including
                // cancel.
                var db = mFunctions.SQLConnection();
                System.Data.SQLite.SQLiteConnection connSystem = mFunctions.SQLConnectionSystem();
                System.Data.SQLite.SQLiteTransaction transaction = null;
                System.Data.SQLite.SQLiteCommand cmd = null;

                try
                {

                    OpenFileDialogService.Title = Resources.UvozDokumentaIzborDatoteke;
                    var result = OpenFileDialogService.ShowDialog();

                    if (result)
                    {
                        nlog.Info("UvozPonudbeXML_zacetek uvoza. Datoteka je izbrana.");
                        SplashScreenService.ShowSplashScreen();
                        SplashScreenService.SetSplashScreenState(Properties.Resources.UvozDokumentaSplashScreenUvozDatoteke);

                        var file = OpenFileDialogService.File;
                        string filename = string.Format("{0}\\{1}", file.DirectoryName, file.Name);
                        string tpath = string.Format("{0}\\Working", Environment.CurrentDirectory);

                        using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(@filename))
                        {
                            Ionic.Zip.ZipEntry e = zip[0];
                            if (e != null)
                            {
                                // The entry name is resolved inside the Working folder the same
                                // way as in UvozSituacijo.
                                path = PotVDelovniMapi(tpath, e.FileName);

                                if (File.Exists(path))
                                {
                                    File.Delete(path);
                                }

                                e.ExtractWithPassword(tpath, "ZIP_PASSWORD_PLACEHOLDER");
                                // Returns both the flat level list shown in the dialog and the
                                // project list used for the identity check below.
                                tempObjekt = mFunctions.PRT_DokImport_VrniPRT_Nivo(path, false);
                                tempNivo = tempObjekt.PrtNivoI;

                                if (File.Exists(path))
                                {
                                    File.Delete(path);
                                }

                                // Identity check on the first document in the file: the first
                                // branch compares its Guid with SelectedItemsDok.Guid, the else
                                // branch compares OrgKlj. Either mismatch throws
                                // PonudbaUvozXMLNapacenGUID before the dialog opens.
                                if (tempObjekt.PrtProList.Prt_Pro[0].Prt_Dok[0].Guid != System.Guid.Empty)
                                {
                                    if (tempObjekt.PrtProList.Prt_Pro[0].Prt_Dok[0].Guid != SelectedItemsDok.Guid)
                                    {

                                        throw new Exception(Resources.PonudbaUvozXMLNapacenGUID.ToString());
                                    }
                                }
                                else
                                {
                                    if (tempObjekt.PrtProList.Prt_Pro[0].Prt_Dok[0].OrgKlj != SelectedItemsDok.OrgKlj)
                                    {
                                        throw new Exception(Resources.PonudbaUvozXMLNapacenGUID.ToString());
                                    }
                                }

                            }
                        }

                        // The splash is hidden before the modal dialog opens.
                        if (SplashScreenService.IsSplashScreenActive)
                        {
                            SplashScreenService.HideSplashScreen();
                        }


                        var dyn = ViewModelSource.Create(() => new PRT_DokImportViewModel());
                        ((ISupportParentViewModel)dyn).ParentViewModel = this;
                        //vsebinadokumenta je vsebina PRT_Nivo le da imamo staro strukturo XML in je vsebina iz imporitranega XML-ja v tempNivo
                        dyn.PrtNivo = tempNivo;

                        var PRT_DokImportView = new PRT_DokImportView();
                        PRT_DokImportView.DataContext = dyn;
                        PRT_DokImportView.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        PRT_DokImportView.WindowState = WindowState.Normal;

                        PRT_DokImportView.ShowDialog();

                        // Cancelling leaves the database untouched; the finally block still closes
                        // both connections.
                        if (dyn.PritisnilOK)
                        {
                            SplashScreenService.ShowSplashScreen();
                            SplashScreenService.SetSplashScreenState(Properties.Resources.UvozDokumentaSplashScreenUvozOznPostavk);

                            int _idPro = (int)SelectedItemsDok._id_IDPro_parent;
                            int _idDok = SelectedItemsDok._id;
                            int IDDok = (int)SelectedItemsDok.IDDok;

                            #region Vrnitev vseh postavk in cen pred uvozi

                            // Same read as in UvozSituacijo, plus OrgID and OrgKlj, which the loop
                            // below uses as the pairing key. The price column here is fixed to
                            // CenaPonBrezPop.
                            string stringCommand = string.Format(@"select n._id as PrtNivo_id,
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
                                                d._id = {0}", _idDok.ToString());

                            List<ImportPonFromXLS.UpdateDB> lUpdateDB = new List<ImportPonFromXLS.UpdateDB>();

                            connSystem.Open();
                            cmd = connSystem.CreateCommand();
                            cmd.CommandText = stringCommand;
                            System.Data.SQLite.SQLiteDataReader reader = cmd.ExecuteReader();
                            // Columns are parsed from text the same way as in UvozSituacijo.
                            // OrgKlj stays a string.
                            while (reader.Read())
                            {
                                ImportPonFromXLS.UpdateDB update = new ImportPonFromXLS.UpdateDB();
                                update.PrtNivo_id = string.IsNullOrEmpty(reader["PrtNivo_id"].ToString()) ? default(int?) : (int)Int64.Parse(reader["PrtNivo_id"].ToString());
                                update.PrtNivoTxt_id = string.IsNullOrEmpty(reader["PrtNivoTxt_id"].ToString()) ? default(int?) : (int)Int64.Parse(reader["PrtNivoTxt_id"].ToString());
                                update.CenaPonBrezPop = string.IsNullOrEmpty(reader["CenaPonBrezPop"].ToString()) ? default(decimal?) : decimal.Parse(reader["CenaPonBrezPop"].ToString());
                                update.IDNivo = string.IsNullOrEmpty(reader["IDNivo"].ToString()) ? default(int?) : (int)Int64.Parse(reader["IDNivo"].ToString());
                                update.Opom = reader["Opom"].ToString();
                                update.IDS_NivoTip = string.IsNullOrEmpty(reader["IDS_NivoTip"].ToString()) ? default(int?) : (int)Int64.Parse(reader["IDS_NivoTip"].ToString());
                                update.Sif = reader["Sif"].ToString();
                                update.OrgID = string.IsNullOrEmpty(reader["OrgID"].ToString()) ? default(int?) : (int)Int64.Parse(reader["OrgID"].ToString());
                                update.OrgKlj = reader["OrgKlj"].ToString();
                                lUpdateDB.Add(update);
                            }

                            // Pridobivanje atributov
                            var NivoOpomEdit = mFunctions.PreberiAtributDokumenta(_idDok, $"Nivo_Opom_Edit", db);
                            // Both attribute lists control the updates below through
                            // mFunctions.PrimerjajPrtNivoSifAtribut on the row's Sif. If any entry
                            // of a list contains "-1", that kind of update is skipped for every
                            // row.
                            var CenaPonBrezPopLas_Lock = mFunctions.PreberiAtributDokumenta(_idDok, $"CenaPonBrezPopLas_Lock", db);

                            #endregion

                            nlog.Info("UvozPonudbeXML, update nivojev.");
                            // Dodajanje zapisov v SQL
                            transaction = connSystem.BeginTransaction();

                            // Ticked rows are processed in Sif order. A row with no database row
                            // matching both OrgID and OrgKlj is ignored.
                            foreach (var n in dyn.PrtNivo.Where(z => z.IsChecked).OrderBy(o => o.Sif))
                            {
                                var uvozPrt_Nivo = lUpdateDB.Where(o => o.OrgID == n.OrgID && o.OrgKlj == n.OrgKlj).FirstOrDefault();

                                if (uvozPrt_Nivo != null)
                                {
                                    // Opomba postavke - editirana
                                    if (!NivoOpomEdit.Any(s1 => s1.Contains("-1")) &&
                                        mFunctions.PrimerjajPrtNivoSifAtribut(uvozPrt_Nivo.Sif, NivoOpomEdit))
                                    {
                                        // The remark is taken from the imported row's text in the
                                        // selected document's source language. A missing text
                                        // counts as an empty remark and is written whenever the
                                        // stored remark differs.
                                        var kratek_opis = n.PRT_Nivo_TXT.Where(z => z.IDS_Jez_SourceID == SelectedItemsDok.IDS_Jez_SourceID).FirstOrDefault();
                                        string nivoOpom = kratek_opis == null ? string.Empty : kratek_opis.Opom;
                                        if (!string.Equals(nivoOpom, uvozPrt_Nivo.Opom))
                                        {
                                            System.Data.SQLite.SQLiteCommand cmdUpdateOpo = connSystem.CreateCommand();

                                            cmdUpdateOpo.Transaction = transaction;
                                            cmdUpdateOpo.CommandText = @"update Prt_Nivo_Txt set Opom=@Opom where _id=@id";
                                            cmdUpdateOpo.Parameters.AddWithValue("@Opom", nivoOpom ?? string.Empty);
                                            cmdUpdateOpo.Parameters.AddWithValue("@id", (object)uvozPrt_Nivo.PrtNivoTxt_id ?? DBNull.Value);
                                            cmdUpdateOpo.ExecuteNonQuery();
                                        }
                                    }

                                    // Prices are updated only for items whose imported
                                    // CenaPonBrezPopLas differs from the stored CenaPonBrezPop,
                                    // compared with object.Equals. Both price columns receive the
                                    // same value. Example: stored 12.50 and imported 13.00 set
                                    // both columns to 13.00.
                                    if (uvozPrt_Nivo.IDS_NivoTip == (int)DataAccess.NivoTip.Postavka && !object.Equals(n.CenaPonBrezPopLas, uvozPrt_Nivo.CenaPonBrezPop))
                                    {
                                        if (!CenaPonBrezPopLas_Lock.Any(s1 => s1.Contains("-1")) && mFunctions.PrimerjajPrtNivoSifAtribut(uvozPrt_Nivo.Sif, CenaPonBrezPopLas_Lock))
                                        {

                                            // The price is passed as a parameter, as in the
                                            // billing import.
                                            System.Data.SQLite.SQLiteCommand cmdUpdateCena = connSystem.CreateCommand();

                                            cmdUpdateCena.Transaction = transaction;
                                            cmdUpdateCena.CommandText = @"Update Prt_Nivo set CenaPonBrezPop=@Cena, CenaPonBrezPopLas=@Cena where _id=@id";
                                            cmdUpdateCena.Parameters.AddWithValue("@Cena", (object)n.CenaPonBrezPopLas ?? DBNull.Value);
                                            cmdUpdateCena.Parameters.AddWithValue("@id", uvozPrt_Nivo.PrtNivo_id);
                                            cmdUpdateCena.ExecuteNonQuery();
                                        }
                                    }
                                }
                            }

                            nlog.Info("UvozPonudbeXML, konec update nivojev.");

                            // One commit covers all remark and price changes made in the loop.
                            transaction.Commit();

                            if (SplashScreenService.IsSplashScreenActive)
                            {
                                SplashScreenService.HideSplashScreen();
                            }

                            PreracunajDokument();
                        }
                    }
                    
                }
                catch (Exception ex)
                {
                    nlog.Error(ex, "UvozXLS_Error");
                    SplashScreenService.HideSplashScreen();
                    MessageBoxService.ShowMessage(ex.Message);
                    // Only this error path writes the ref argument.
                    OsveziGrid = false;
                    return;
                }
                finally
                {
                    // Runs on every path, including an early exit when no file is chosen.
                    connSystem.Close();
                    db.Close();
                }

            }
        }

        /// <summary>
        /// Resolves an archive entry name to a full path inside baseDir and throws
        /// InvalidDataException when the name resolves anywhere else. A separator is appended to
        /// the base, so a sibling folder such as X\Working2 fails the prefix test against
        /// X\Working. Example: "a.xml" gives X\Working\a.xml, while "..\a.xml" resolves to X\a.xml
        /// and throws. The prefix test ignores case.
        /// </summary>
        private static string PotVDelovniMapi(string baseDir, string entryName)
        {
            string basePath = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(basePath, entryName));
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException($"Invalid archive entry name: {entryName}");
            }
            return fullPath;
        }

        #region Nivo
        /// <summary>
        /// Loads the top tree with the "SituacijaNivo" variant. Only the backing field is written,
        /// so no PrtNivo notification is raised here.
        /// </summary>
        public virtual void PreberiPrtNivo()
        {
            if (SelectedItemsDok != null)
            {
                try
                {
                    _PrtNivo = DataAccess.PreberiNivo(SelectedItemsDok._id, default(int?), false, false, false, "SituacijaNivo");
                }
                catch (Exception ex)
                {
                    nlog.Error(ex, $"PreberiPrtNivo_Error_IdDok:{SelectedItemsDok._id}");
                    MessageBoxService.ShowMessage(ex.Message);
                }

            }
        }


        /// <summary>
        /// Loads the detail rows below idNivo into the backing field. For each type 2 row it then
        /// runs one scalar query on prt_nivokol with the row's IDNivoPog, the parent document and
        /// IDS_NivoKolVrs 1, and a returned row sets the column icon. A list of n items therefore
        /// costs n queries.
        /// </summary>
        public virtual void PreberiPrtNivoDetail(int? idNivo)
        {
            try
            {

                _PrtNivoDet = DataAccess.PreberiNivo(SelectedItemsDok._id, idNivo, true, PrikazNivojev, false);

                string query = string.Empty;
                var db = mFunctions.SQLConnectionSystem();
                db.Open();

                foreach (var nivo in _PrtNivoDet)
                {
                    //PrikazNivojev - true - rekapitulacija, prikazuje se ikona za kolono
                    if (nivo.IDS_NivoTip.HasValue)
                    {
                        if (nivo.IDS_NivoTip.Value == 2) // postavka
                        {
                            query = $"select 1 from prt_nivokol where idnivo = {nivo.IDNivoPog} and _id_dok_parent = {SelectedItemsDok.IDDok_parent} and IDS_NivoKolVrs=1 limit 1";
                            System.Data.SQLite.SQLiteCommand cmdPrtNivoKol = new System.Data.SQLite.SQLiteCommand(query, db);

                            object obj = cmdPrtNivoKol.ExecuteScalar();

                            if (obj != null)
                            {
                                nivo.NivoInfoKolonaIkona = "/EltaNix;component/Image/Predizmere_4_24x24-32.png";
                            }
                        }
                    }

                }

                db.Close();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, $"PreberiPrtNivoDetail_Error_IdDok:{SelectedItemsDok._id}");
                MessageBoxService.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// A row with IDNivo 0 or below is saved as the document row: its DdvProcLas, PopProcLas
        /// and Pon_Opmb_Pon go to the document through Prt_Dok_Update_TreeView. Any other row is
        /// saved whole with Prt_Nivo_Update.
        /// </summary>
        public virtual void grdiNivo_CellValueChanged(object row)
        {
            try
            {
                if (((Prt_Nivo)row).IDNivo <= 0)
                {
                    DataAccess.Prt_Dok_Update_TreeView(SelectedItemsDok._id, ((Prt_Nivo)row).DdvProcLas, ((Prt_Nivo)row).PopProcLas, ((Prt_Nivo)row).Pon_Opmb_Pon);
                }
                else
                {
                    Prt_Nivo p = new Prt_Nivo();
                    p = (Prt_Nivo)row;
                    DataAccess.Prt_Nivo_Update(p);
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "grdiNivo_CellValueChanged_Error");
                MessageBoxService.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Refreshes the description window only while it is open. A window the user has closed is
        /// no longer loaded, so it is closed and dropped here, and a selection change does not
        /// reopen it.
        /// </summary>
        public virtual void grdNivo_SelectionChanged(object row)
        {
            try
            {
                if (s1 != null)
                {
                    if (!s1.IsLoaded)
                    {
                        s1.Close();
                        s1 = null;
                    }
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


        public virtual void DialogNivoOpisiShow()
        {
            try
            {
                if (s1 == null || !s1.IsLoaded)
                {
                    // The window is created once and reused until the user closes it. Later calls
                    // only replace its DataContext with the first selected detail row.
                    s1 = new PrtNivoOpisS1();
                    s1.Topmost = true;
                    s1.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    s1.WindowState = WindowState.Normal;
                }

                // Copies five text fields of the first selected detail row into a new
                // PrtNivoOpisXXX. With no selected row the window keeps its previous DataContext.
                if (SelectedPrtNivoDet.Count > 0)
                {
                    var nivoOpisi = new PrtNivoOpisXXX();
                    nivoOpisi.OrgOpis = SelectedPrtNivoDet[0].OrgOpis;
                    nivoOpisi.OrgOpom = SelectedPrtNivoDet[0].OrgOpom;
                    nivoOpisi.DopoOpis = SelectedPrtNivoDet[0].DopoOpis;
                    nivoOpisi.Opom = SelectedPrtNivoDet[0].Opom;
                    nivoOpisi.WBS = SelectedPrtNivoDet[0].WBSOpis;

                    s1.DataContext = nivoOpisi;
                }

                // Activate is called only when the window is hidden; Show is called on every pass.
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
        /// Closes the description window together with the host control. Does nothing when no
        /// window is held.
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
        #endregion

        #region XLS Izvoz
        public virtual void XLS_PreberiPRT_S_XLSTipIzv()
        {
            ocPRT_S_XLSTipIzv = null;
        }

        /// <summary>
        /// Layouts are read for the parent document (IDDok_parent.Value) with the kind "SITUACIJA".
        /// The row list is cleared first, so rows of the previously chosen layout do not stay next
        /// to the new list.
        /// </summary>
        public virtual void PreberiXLSVariante()
        {
            ocPrt_DokSklNivo = null;
            ocPrt_DokSkl = null;

            ocPrt_DokSkl = DataAccess.XLS_PreberiPRT_DokSkl(SelectedItemsDok.IDDok_parent.Value, "SITUACIJA");
        }

        /// <summary>
        /// Inserts a new layout for the parent document and reloads the list so it appears.
        /// </summary>
        public virtual void XLSDok_KreirajVarianto()
        {
            DataAccess.XLS_VpisiPRT_DokSkl(SelectedItemsDok.IDDok_parent.Value, "SITUACIJA");
            PreberiXLSVariante();
        }

        /// <summary>
        /// When the delete reports false, a plain message box is shown and the list is not
        /// reloaded.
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
        /// Set to null before the reload, so bound controls always see a change, even when the same
        /// rows come back.
        /// </summary>
        public virtual void XLS_PreberiPRT_DokSklNivo(int _idPRT_DokSkl)
        {
            ocPrt_DokSklNivo = null;
            ocPrt_DokSklNivo = DataAccess.XLS_PreberiPRT_DokSklNivo(_idPRT_DokSkl);
        }

        /// <summary>
        /// Each write is followed by a reload of the same layout's rows, so the view shows what was
        /// stored.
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
        /// Saves the given row object as it is, without copying it first.
        /// </summary>
        public virtual void XLS_UrediPRT_DokSklNivo(PRT_DokSklNivo n)
        {
            DataAccess.XLS_UpdatePRT_DokSklNivo(n);
        }

        /// <summary>
        /// Copies nine fields of the edited row into a new PRT_DokSklNivo and saves that copy, so
        /// only these fields reach XLS_UpdatePRT_DokSklNivo.
        /// </summary>
        public virtual void tvXLSSklopNivo_CellValueChanged(object row)
        {
            try
            {
                var x = new PRT_DokSklNivo();
                x._id = ((PRT_DokSklNivo)row)._id;
                x._PRT_DokSkl = ((PRT_DokSklNivo)row)._PRT_DokSkl;
                x.Globina = ((PRT_DokSklNivo)row).Globina;
                x.WBS = ((PRT_DokSklNivo)row).WBS;
                x.Zap = ((PRT_DokSklNivo)row).Zap;
                x.idTip = ((PRT_DokSklNivo)row).idTip;
                x.Opis = ((PRT_DokSklNivo)row).Opis;
                x._idParent = ((PRT_DokSklNivo)row)._idParent;
                x.GlRekapitulacija = ((PRT_DokSklNivo)row).GlRekapitulacija;
                DataAccess.XLS_UpdatePRT_DokSklNivo(x);
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "tvXLSSklopNivo_CellValueChanged_Error");
                MessageBoxService.ShowMessage(ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Opens the dialogRTF dialog on the given text. It returns the edited text only when OK is
        /// chosen; cancel or closing returns the input unchanged. With isReadonly true the OK
        /// command cannot execute, so the input always comes back.
        /// </summary>
        public virtual string UrejanjeRTF(string Tekst, bool isReadonly)
        {
            string returnStatus = Tekst;

            var _dialogVM = ViewModelSource.Create(() => new RTF_EditViewModel());
            _dialogVM.Tekst = Tekst;
            _dialogVM.isReadonly = isReadonly;

            UICommand acceptItemCommand = new UICommand()
            {
                Caption = "OK",
                IsCancel = false,
                IsDefault = true,
                Command = new DelegateCommand<System.ComponentModel.CancelEventArgs>(
                  x =>
                  {
                  }, x => !isReadonly)
            };
            UICommand cancelItemCommand = new UICommand()
            {
                Id = MessageBoxResult.Cancel,
                Caption = Properties.Resources.dialPrintPrt_Nivo_GumbCancel.ToString(),
                IsCancel = true,
                IsDefault = false
            };

            UICommand resultDPO = DialogServiceRTF.ShowDialog(
                dialogCommands: new List<UICommand>() { acceptItemCommand, cancelItemCommand },
            title: "Urejanje RTF", viewModel: _dialogVM);


            if (resultDPO == acceptItemCommand)
            {
                returnStatus = _dialogVM.Tekst;
            }

            return returnStatus;
        }

        public virtual void UrejajPodrazitve(bool isReadonly)
        {
        }
    }
}
