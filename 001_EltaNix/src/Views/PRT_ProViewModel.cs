/*
 * Backs a DevExpress MVVM screen for projects and their documents. It loads the project list, the
 * documents of a project, the level tree of the first selected document and the detail rows of a
 * chosen level. It also runs document commands (recalculation, XLS export and import, copy, print
 * preparation, zipped XML export), project deletion and zipped project import. Data moves down one
 * chain: OsveziDokumenteZaProjekt fills Dokumenti, PreberiPrtNivo fills PrtNivo, and
 * PreberiPrtNivoDetail fills PrtNivoDet; PreracunajDokument runs the whole chain again after a
 * recalculation. Most commands act on the first element of a selection collection and do nothing
 * when that collection is empty. Failures are logged through NLog and shown in the message box
 * service, and long steps are wrapped in the splash screen service.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using Ionic.Zip;
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Threading;
using EltaNix.DialogViews;
using EltaNix.Properties;

namespace EltaNix.Views
{
    /// <summary>
    /// The POCOViewModel attribute means instances come from ViewModelSource (see Create), which
    /// builds a runtime subclass. That subclass adds change notification to the virtual properties
    /// and resolves the virtual service properties that return null here.
    /// </summary>
    [POCOViewModel]
    public class PRT_ProViewModel
    {

        /// <summary>
        /// These backing fields hold the grid selections. The constructor sets each one to an empty
        /// collection, so the Count checks in the commands find zero instead of null before the
        /// view selects anything.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<EltaNix.Prt_Pro> _SelectedItems;
        private System.Collections.ObjectModel.ObservableCollection<EltaNix.Prt_Dok> _SelectedItemsDok;
        private ObservableCollection<Prt_Nivo> _SelectedPrtNivo;
        private ObservableCollection<Prt_Nivo> _SelectedPrtNivoDet;
        private ObservableCollection<Prt_Nivo> _SelectedPrtNivoDetTip1;


        /// <summary>
        /// The constructor is protected, so callers go through Create. It starts every screen
        /// read-only, shows levels, marks printing as not confirmed, and leaves each selection
        /// empty.
        /// </summary>
        protected PRT_ProViewModel()
        {
            nlog.Info("Odpiranje_PRT_ProViewModel");
            // Each time this view is navigated to, the Navigation region is moved to the Projekti
            // entry, so the side navigation follows the screen.
            ViewInjectionManager.Default.RegisterNavigatedEventHandler(this, () =>
            {
                ViewInjectionManager.Default.Navigate(Regions.Navigation, NavigationKey.Projekti);
            });

            _isReadonly = true;
            _isNivoReadonly = true;
            _isNivoDetReadonly = true;
            _isPrintConfirmed = false;
            _PrikazNivojev = true;


            // The selection properties are set here through their setters rather than left null.
            // The commands read SelectedItemsDok.Count and SelectedItems.Count directly.
            SelectedItems = new ObservableCollection<Prt_Pro>();
            SelectedItemsDok = new ObservableCollection<Prt_Dok>();
            SelectedPrtNivo = new ObservableCollection<Prt_Nivo>();
            SelectedPrtNivoDet = new ObservableCollection<Prt_Nivo>();
            SelectedPrtNivoDetTip1 = new ObservableCollection<Prt_Nivo>();


            pEditBarva = "Khaki"; // želim si da je v readonly barva Khaki

        }

        #region INotifyPropertyChanged support
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// raise PropertyChanged event
        /// </summary>
        /// <param name="propertyname"></param>
        private void OnPropertyRaised(String propertyname)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }
        #endregion
        /// <summary>
        /// GetCurrentClassLogger names the logger after this class. Every message below is written
        /// under that name with a step tag such as IzvozXLS_Start.
        /// </summary>
        private static readonly Logger nlog = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// This is the only way to build the view model, because the constructor is protected.
        /// ViewModelSource returns the generated POCO subclass, which is needed for the
        /// RaisePropertyChanged(x =&gt; ...) calls and the service properties to work.
        /// </summary>
        public static PRT_ProViewModel Create()
        {
            return ViewModelSource.Create(() => new PRT_ProViewModel());
        }


       
        /// <summary>
        /// Holds the report rows built by TiskajDokument after the user confirms the print dialog.
        /// TiskajDokument writes the backing field directly, so that assignment does not go through
        /// this setter's notification.
        /// </summary>
        public virtual ObservableCollection<PonudbeReportClass.PrintPrtNivo> PrintPrtNivo
                {
                    get { return _PrintPrtNivo; }
                    set {
                           _PrintPrtNivo = value;
                         this.RaisePropertyChanged(x => x.PrintPrtNivo); 
                        }
                     
                }
        /// <summary>
        /// Set to false at the start of every TiskajDokument call and to true only when the print
        /// button was chosen. Both writes use the field, not this setter.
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
        /// The project list. LoadProjekti replaces it as a whole collection rather than editing it
        /// in place.
        /// </summary>
        public virtual ObservableCollection<Prt_Pro> Items1 { get; protected set; }

        /// <summary>
        /// The documents of one project. OsveziDokumenteZaProjekt replaces it, and
        /// PreracunajDokument searches it to rebind the selected document.
        /// </summary>
        public virtual ObservableCollection<Prt_Dok> Dokumenti { get; protected set; }
        public virtual ObservableCollection<Prt_Pro> SelectedItems
        {
            get { return _SelectedItems; }
            set
            {
                _SelectedItems = value;
                this.RaisePropertyChanged(x => x.SelectedItems);
            }
        }
        public virtual ObservableCollection<Prt_Dok> SelectedItemsDok
        {
            get { return _SelectedItemsDok; }
            set
            {
                _SelectedItemsDok = value;
                this.RaisePropertyChanged(x => x.SelectedItemsDok);
            }
        }

        /// <summary>
        /// The levels of the first selected document, filled by PreberiPrtNivo.
        /// </summary>
        public virtual ObservableCollection<Prt_Nivo> PrtNivo { get; protected set; }
        public virtual ObservableCollection<Prt_Nivo> SelectedPrtNivo {
            get { return _SelectedPrtNivo; }
            set
            {
                _SelectedPrtNivo = value;
                this.RaisePropertyChanged(x =>x.SelectedPrtNivo);
            }
        }

        /// <summary>
        /// The detail rows of one level, filled by PreberiPrtNivoDetail. DialogNivoOpisiShow reads
        /// its selection counterpart, SelectedPrtNivoDet.
        /// </summary>
        public virtual ObservableCollection<Prt_Nivo> PrtNivoDet { get; protected set; }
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


         public virtual int Delay { get; set; }

        /// <summary>
        /// The service is resolved again on every access instead of being cached, so it follows
        /// whatever service the view currently supplies.
        /// </summary>
        protected ISplashScreenService SplashScreenService { get { return this.GetService<ISplashScreenService>(); } }


        #region Readonly
            private bool _isReadonly;
            public virtual bool isReadonly
            {
                get { return _isReadonly; }
                set
                {
                    _isReadonly = value;
                    this.RaisePropertyChanged(x => x.isReadonly);
                }

            }

        #endregion
        #region PrtNivoReadOnly
            //Readonly prikaza tabele Prt_Nivo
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
        #endregion
        #region PrtNivoDetReadonly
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

        #endregion
        #region prikaž nivojev
            private bool _PrikazNivojev;

            /// <summary>
            /// Passed straight to DataAccess.PreberiNivo when detail rows are read. A change only
            /// shows after the next PreberiPrtNivoDetail call.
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
        #endregion
        #region Barva za ReadOnly in Edit
            // Barva v ReadOnly in Edit Modu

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
        #endregion

       
        /// <summary>
        /// nalaganje projektov na GUI
        /// </summary>
        public virtual void LoadProjekti()
        {
            try
            {
                nlog.Info("PRT_ProViewModel_LoadProjekti");



                // Assigning the property replaces the whole collection. The POCO subclass then
                // raises the change notification the grid needs in order to rebind.
                Items1 = DataAccess.PreberiProjekte1();
            }
            catch (Exception e)
            {
                nlog.Error(e, "PRT_ProViewModel_LoadProjekti");
                MessageBoxService.ShowMessage(e.Message);
            }
        }


        #region RaisePropertyChanged logic

        /// <summary>
        ///     For this object to work with Dependency Injection, POCOViewModel needs
        ///     this virtual method.
        /// </summary>
        /// <param name="propertyName">The name of the changed property</param>
        public virtual void RaisePropertyChanged(string propertyName)
        {
        }

        #endregion

        #region Services
        /// <summary>
        /// PreferParents makes the dispatcher service lookup try the parent view model's services
        /// before this view's own.
        /// </summary>
        [ServiceProperty(SearchMode = ServiceSearchMode.PreferParents)]
        protected virtual IDispatcherService DispatcherService { get { return null; } }

        /// <summary>
        /// The null getters are overridden by the generated POCO subclass, which returns the
        /// service registered in the view. On an instance not built through Create, these stay
        /// null.
        /// </summary>
        public virtual IMessageBoxService MessageBoxService { get { return null; } }
        public virtual IOpenFileDialogService OpenFileDialogService { get { return null; } }
        public virtual ISaveFileDialogService SaveFileDialogService { get { return null; } }


        public virtual IDataErrorInfo DataErrorInfo { get { return null; } }

        /// <summary>
        /// Resolved on each access by type, with no key.
        /// </summary>
        public IDocumentManagerService DocumentService { get { return this.GetService<IDocumentManagerService>(); } }
        private INavigationService NavigationService { get { return this.GetService<INavigationService>(); } }

        /// <summary>
        /// Each property looks up a dialog service registered under its own key, so each one opens
        /// a different parameter dialog. TiskajDokument chooses among the three by report name.
        /// </summary>
        protected IDialogService DialogServiceParametri { get { return this.GetService<IDialogService>("DialogParametri"); } }
        protected IDialogService DialogServiceParametriPrvaStran { get { return this.GetService<IDialogService>("DialogParametriPrvaStran"); } }
        protected IDialogService DialogServiceParametriRekapitulacija { get { return this.GetService<IDialogService>("DialogParametriRekapitulacija"); } }

        #endregion
        #region Dokumenti

        private System.Collections.ObjectModel.ObservableCollection<PonudbeReportClass.PrintPrtNivo> _PrintPrtNivo;
        private bool _isPrintConfirmed;



        /// <summary>
        /// preračun dokumenta 
        /// </summary>
        public virtual void PreracunajDokument()
        {
            if (SelectedItemsDok.Count > 0)
            {

                try
                {
                    nlog.Info($"PreracunDokumenta_Start_IDDOk:{SelectedItemsDok[0]._id}");
                    this.SplashScreenService.ShowSplashScreen();
                    this.SplashScreenService.SetSplashScreenState(Properties.Resources.SplashScreenCalculating);
                    // The id is stored before the refresh because the loop below must find the
                    // same document in the newly loaded list.
                    int a;
                    a = SelectedItemsDok[0]._id;
                    
                    
                        
                         // The recalculation runs in the data layer first. Without it, the reloads
                         // below would only show the old totals again.
                         DataAccess.PreracunProjekta(SelectedItemsDok[0]._id );
                           nlog.Info($"PreracunDokumenta_OsveževanjePodatkov_IDDOk:{SelectedItemsDok[0]._id}");
                        
                         // Reloads the documents of the parent project. This replaces Dokumenti
                         // with new objects, so the selected item still points to the old
                         // instance.
                         OsveziDokumenteZaProjekt(SelectedItemsDok[0]._id_IDPro_parent);
                        int i = 0;
                        // The loop puts the reloaded instance into the selection. Example: the
                        // selected document has _id 17 and is third in the new list; when i is 2,
                        // Dok._id is 17, so SelectedItemsDok[0] becomes Dokumenti[2]. If no id
                        // matches, the old object stays selected.
                        foreach(Prt_Dok Dok in Dokumenti)
                        {
                           
                           
                            if (Dok._id == a)
                                    {
                                        SelectedItemsDok[0] = Dokumenti[i];  
                                       

                                    }

                            i++;
                        }


                       
                        // Levels are reloaded after the selection has been rebound, because
                        // PreberiPrtNivo reads SelectedItemsDok[0].
                        PreberiPrtNivo();
                        // SelectedPrtNivo[0] is read without a count check, so an empty level
                        // selection throws here and is reported through the message box. In that
                        // case HideSplashScreen below is skipped, and the catch block hides the
                        // splash screen instead.
                        PreberiPrtNivoDetail(SelectedPrtNivo[0].IDNivo);
                        this.SplashScreenService.HideSplashScreen();

                        nlog.Info($"PreracunDokumenta_Konec_IDDOk:{SelectedItemsDok[0]._id}");
                    
                
                }

                catch (Exception ex)
                {
                    nlog.Error(ex, "PRT_ProViewModel_PreracunajDokument");
                    // The catch block hides the splash screen itself, because on an exception the
                    // HideSplashScreen call at the end of the try block is skipped.
                    this.SplashScreenService.HideSplashScreen();
                    MessageBoxService.ShowMessage(ex.Message);
                }
            }
        }

        /// <summary>
        /// Exports the first selected document to a spreadsheet file chosen in a save dialog. It
        /// does nothing when no document is selected or the dialog is cancelled.
        /// </summary>
        public virtual void IzvoziDokumentXLS()
       {
            if (SelectedItemsDok.Count > 0)
            {
                try
                {
                    SaveFileDialogService.Title = Resources.ExportXLSServiceTitle;
                    SaveFileDialogService.DefaultExt = "xlsm";
                    // Builds the suggested file name from IDDok. Example: with IDDok 42 the name
                    // is the ExportXLSDokumentName resource followed by "_ID42", with the "xlsm"
                    // extension as default.
                    SaveFileDialogService.DefaultFileName = $"{Resources.ExportXLSDokumentName}_ID{SelectedItemsDok[0].IDDok}";

                    bool flag = SaveFileDialogService.ShowDialog();

                    if (flag == true)
                    {

                        nlog.Info($"IzvozXLS_Start_IDDOk:{SelectedItemsDok[0]._id}");

                        SplashScreenService.ShowSplashScreen();
                        SplashScreenService.SetSplashScreenState(Resources.SplashScreenExporting);

                        // The parent project id is nullable and is cast to int here. A null parent
                        // throws at the cast, and the catch below reports it. The message box and
                        // splash services are passed in so the exporter can use them while it
                        // runs.
                        ExportPon2XLS.IzvozDokumentaXLS((int)SelectedItemsDok[0]._id_IDPro_parent, SelectedItemsDok[0]._id, SaveFileDialogService.GetFullFileName(), MessageBoxService, SplashScreenService,"KrNeki");

                        // The splash screen is hidden only after the exporter returns. An
                        // exception skips this line, and the catch block hides it instead.
                        SplashScreenService.HideSplashScreen();

                        nlog.Info($"IzvozXLS_Konec_IDDOk:{SelectedItemsDok[0]._id}");

                    }
                }
                catch (Exception ex)
                {
                    nlog.Error(ex, $"IzvozXLS_Error");
                    SplashScreenService.HideSplashScreen();

                    MessageBoxService.ShowMessage(ex.Message);
                }
            }
        }

        /// <summary>
        /// Imports spreadsheet data into the first selected document from a file chosen in an open
        /// dialog. A successful import is followed by a full recalculation.
        /// </summary>
        public virtual void UvoziDokumentXLS()
       {
            if (SelectedItemsDok.Count > 0)
            {
                try
                {
                    OpenFileDialogService.Title = Resources.ImportXLSServiceTitle;
                    bool Rezultat;

                    Rezultat = OpenFileDialogService.ShowDialog();

                    if (Rezultat == true)
                    {
                        nlog.Info($"UvozXLS_Start_IDDOk:{SelectedItemsDok[0]._id}");
                        SplashScreenService.ShowSplashScreen();
                        SplashScreenService.SetSplashScreenState(Resources.SplashScreenImporting);

                        bool UspesenUvoz;

                        // The importer reports success as a bool rather than only by throwing, so
                        // a rejected file ends here without recalculating.
                        UspesenUvoz = ImportPonFromXLS.UvozDokumentaXLS(SelectedItemsDok[0]._id, OpenFileDialogService.GetFullFileName(), MessageBoxService, SplashScreenService,"KrNEki");

                        // The import splash screen is hidden before PreracunajDokument runs,
                        // because that method shows and hides its own.
                        SplashScreenService.HideSplashScreen();

                        nlog.Info($"UvozXLS_Konec_IDDOk:{SelectedItemsDok[0]._id}");

                        if (UspesenUvoz)
                        {
                            // Recalculation runs only when the import reported success. It also
                            // reloads the document list, the levels and the details.
                            PreracunajDokument();
                        }

                    }
                }
                catch (Exception ex)
                {
                    nlog.Error(ex, $"UvozXLS_Error");
                    SplashScreenService.HideSplashScreen();

                    MessageBoxService.ShowMessage(ex.Message);
                }
            }

        }

        /// <summary>
        /// Opens the print parameter dialog for the report named by Porocilo. When the user
        /// confirms, it builds the report rows for the first selected document and level in
        /// _PrintPrtNivo. Cancelling leaves isPrintConfirmed false and _PrintPrtNivo unchanged.
        /// </summary>
        public virtual void TiskajDokument(string Porocilo)
        {
            // The flag is reset at the start, so a result from an earlier print is never taken as
            // confirmation of this one.
            _isPrintConfirmed =false;
            

            try
            {

                nlog.Info($"Tiskanje_ZačetekPripPodatkov_IDDOk:{SelectedItemsDok[0]._id}");

                 // A fresh parameter view model is built for every print, so no values carry over
                 // from the last dialog.
                 var p1 = ViewModelSource.Create( () =>new PrintDialogPrtDokViewModel());



                //preberi šifro projekta

                if (SelectedPrtNivo != null)
                {
                    // The dialog's WBS field is filled from the first selected level's Sif value.
                    p1.WBS = SelectedPrtNivo[0].Sif.ToString();
                }


                #region Pripravi podatke za dialog tiskanja dokumenta

                // izpolni seznam jezikov 
                p1.lJeziki = DataAccess.PreberiJezike();

                // izpolni seznam št vrstic

                p1.lStVrstic = PonudbeReportClass.PreberiStVrstic(0, 11);


                //izpolni seznam globin
                

                p1.lGlobina = PonudbeReportClass.PreberiStVrstic(1, 8);



                // polnjenje posameznih parametrov

                p1.sJezik = (Application.Current as App).pCulture.ToString();
                p1.IzpisiCeneSPopustom = false;
                p1.PrikaziDodatniOpis = false ;
                p1.PrikaziInternoOpombo = false;
                p1.PrikaziStVrstic = 0;


                #endregion

              
                // Izvedi dialog tiskanja

                UICommand Command1 = new UICommand()
                {
                    Caption = Resources.dialPrintPrt_Nivo_GumbNatisni.ToString(),
                    IsCancel = false,
                    IsDefault = true,
                    Command = new DelegateCommand<CancelEventArgs>((x) => { return; }, x => !String.IsNullOrEmpty(p1.sJezik))
                };
                // Command2 carries MessageBoxResult.Cancel and acts as the cancel button.
                // Command1, above, is enabled only while p1.sJezik is not empty. Its action leaves
                // the CancelEventArgs untouched, so the dialog closes and returns Command1.
                UICommand Command2 = new UICommand()
                {
                    Id = MessageBoxResult.Cancel,
                    Caption = Resources.dialPrintPrt_Nivo_GumbCancel.ToString(),
                    IsCancel = true,
                    IsDefault = false,
                };

                // res stays null unless one of the three report names below matches and its dialog
                // runs.
                UICommand res = null;

                // Each report name opens its own dialog service with the same commands and the
                // same parameter view model. The names are compared exactly and with case.
                if (Porocilo == "PrvaStran")
                {
                    res = this.DialogServiceParametriPrvaStran.ShowDialog(
                            dialogCommands: new List<UICommand>() { Command1, Command2 },
                            title: Resources.dialPrintPrt_Nivo_MSG_Caption.ToString(), viewModel: p1);
                }
                if (Porocilo == "Podrobno" )
                {
                    res = this.DialogServiceParametri.ShowDialog(
                            dialogCommands: new List<UICommand>() { Command1, Command2 },
                            title: Resources.dialPrintPrt_Nivo_MSG_Caption.ToString(), viewModel: p1);
                }
                if (Porocilo == "Rekapitulacija")
                {
                    res = this.DialogServiceParametriRekapitulacija.ShowDialog(
                            dialogCommands: new List<UICommand>() { Command1, Command2 },
                            title: Resources.dialPrintPrt_Nivo_MSG_Caption.ToString(), viewModel: p1);
                }


                // A null result means Porocilo matched none of "PrvaStran", "Podrobno" or
                // "Rekapitulacija". Example: "podrobno" in lower case throws errTiskanjeDok here,
                // and the catch below shows it. A cancelled dialog returns Command2 and skips both
                // branches.
                if (res == null)
                {
                    throw new Exception(Resources.errTiskanjeDok);
                }
                else if (res == Command1)
                {

                    // Logs every parameter the user confirmed, so a printout can be matched to its
                    // settings.
                    nlog.Info($"Tiskanje_ZačetekPripPodatkovVpisaniParametri_IDDOk:{SelectedItemsDok[0]._id},Porocilo:{Porocilo},WBS:{p1.WBS},Jezik:{p1.sJezik},IzpisiCeneSPopustom:{p1.IzpisiCeneSPopustom},PrikaziStVrstic:{p1.PrikaziStVrstic},PrikaziDodatniOpis:{p1.PrikaziDodatniOpis},PrikaziInternoOpombo:{p1.PrikaziInternoOpombo},Globina:{p1.Globina}");

                    _isPrintConfirmed = true;
                    // The dialog values are copied one by one into the report's parameter object,
                    // which KreirajIzpisPrtNivo receives together with the document id, the level
                    // id and the report name.
                    PonudbeReportClass.PrintPrtNivo_Parametri param = new PonudbeReportClass.PrintPrtNivo_Parametri();
                    param.WBS = p1.WBS;
                    param.sJezik = p1.sJezik;
                    param.IzpisiCeneSPopustom = p1.IzpisiCeneSPopustom;
                    param.PrikaziStVrstic = p1.PrikaziStVrstic;
                    param.PrikaziDodatniOpis = p1.PrikaziDodatniOpis;
                    param.PrikaziInternoOpombo = p1.PrikaziInternoOpombo;
                    param.Globina = p1.Globina;
                   
                    _PrintPrtNivo = PonudbeReportClass.KreirajIzpisPrtNivo(param, SelectedItemsDok[0]._id, SelectedPrtNivo[0]._id, Porocilo,null); ;


                    nlog.Info($"Tiskanje_KonecPripravePodatkov");
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Tiskanje_Error");
                MessageBoxService.ShowMessage(ex.Message);
            }

        }
       

        private void OnDialogCommandExecute(CancelEventArgs parameter)
        {
            parameter.Cancel = true;
        }

        #endregion
        #region Brisanje Projekta 
        /// <summary>
        /// Deletes the first selected project after a Yes/No question that names the project. On
        /// Yes it reloads the project list. No selection or a No answer leaves everything as it
        /// was.
        /// </summary>
        public virtual void IzbrisiProjekt()
        {

            if (SelectedItems.Count > 0)
            {
                try
                {
                    if (MessageBoxService.ShowMessage(String.Format(Resources.BrisanjeProjektaVprasanje, SelectedItems[0].Opis), Resources.BrisanjeProjektaMsgBoxTitle, MessageButton.YesNo, MessageIcon.Question) == MessageResult.Yes)
                    {
                        nlog.Info($"BrisanjeProjekta_Start_IDPro:{SelectedItems[0]._id}");
                        // The database delete runs before the reload, so the reloaded Items1 no
                        // longer holds the project.
                        DataAccess.BrisanjeProjekta(SelectedItems[0]._id, true, null);

                        nlog.Info($"BrisanjeProjeta_Konec");

                        LoadProjekti();
                    }
                }
                catch (Exception ex)
                {
                    nlog.Error(ex, "BrisanjeProjekta_Error");
                    MessageBoxService.ShowMessage(ex.Message);
                }

            }
        }
        #endregion
        #region Kopiranje dokumenta
        /// <summary>
        /// Copies the first selected document after confirmation and then reloads that project's
        /// documents, so the copy appears in the grid.
        /// </summary>
        public virtual void KopirajDokument()
        {
            if (SelectedItemsDok.Count > 0)
            {


                try
                {
                    if (MessageBoxService.ShowMessage(String.Format(Resources.KopiranjeDokumentaVprasanje, SelectedItemsDok[0].Opis), Resources.KopiranjeDokumentaMsgBoxTitle, MessageButton.YesNo, MessageIcon.Question) == MessageResult.Yes)
                    {
                        nlog.Info($"KopiranjeDokumenta_Start_IDDok:{SelectedItemsDok[0]._id}");

                        DataAccess.KopiranjeDokumenta(SelectedItemsDok[0]._id);

                        nlog.Info("KopiranjeDokumenta_Konec");
                       
                        // The refresh uses the parent project of the original document, which is
                        // where the copy is shown.
                        OsveziDokumenteZaProjekt(SelectedItemsDok[0]._id_IDPro_parent);
                    }
                }
                catch (Exception ex)
                {
                    nlog.Error(ex, "KopiranjeDokumenta_Error");
                    MessageBoxService.ShowMessage(ex.Message);
                }
            }
        }
        #endregion
        #region Uvoz in izvoz projektov vključno z dokumenti
        /// <summary>
        /// Imports a project from a zip archive chosen by the user. It takes the first archive
        /// entry, extracts it into a Working folder under the current directory, imports it into
        /// the database and deletes the extracted file.
        /// </summary>
        public virtual void UvoziProjekte()
        {
            string FileName="";
            try

            {
                nlog.Info($"UvozProjekta_Start_PredIzbiroDatoteke");
                OpenFileDialogService.Title = Resources.ImportXLSServiceTitle;

                bool uspeh;            
                uspeh = OpenFileDialogService.ShowDialog();
                if (uspeh == true)
                {
                    nlog.Info($"UvozProjekta_Start_IzbranaDatoteka");
                    SplashScreenService.ShowSplashScreen();
                    SplashScreenService.SetSplashScreenState(Resources.SplashScreenImporting);

                    // The archive path is rebuilt from the chosen file's folder and name with a
                    // backslash between them.
                    IFileInfo file1 = OpenFileDialogService.File;
                    string ZipArhivByte = file1.DirectoryName + "\\" + file1.Name;
                    // The using block disposes the archive after the entry has been imported,
                    // including when the import throws.
                    using (ZipFile zip = ZipFile.Read(ZipArhivByte))
                       {
                        string SpecialTargetDirectory = Environment.CurrentDirectory + "\\Working";
                        // Only the first entry is taken. Any further entries in the archive are
                        // ignored.
                        ZipEntry e = zip[0];
                        if (e != null)
                        {
                            // Resolves the entry's path inside Working and requires it to begin
                            // with the Working folder plus a separator. Example: an entry named
                            // "..\x.xml" resolves beside Working, fails the check and throws
                            // InvalidDataException before any file is written. The result is kept
                            // in FileName for the import and deletion that follow.
                            string TargetDirectoryFull = Path.GetFullPath(SpecialTargetDirectory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                            FileName = Path.GetFullPath(Path.Combine(TargetDirectoryFull, e.FileName));
                            if (!FileName.StartsWith(TargetDirectoryFull + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                            {
                                throw new InvalidDataException($"Neveljavno ime datoteke v arhivu: {e.FileName}");
                            }
                            //zbrišemo obstoječo datoteko v Working direktoriju
                            if (File.Exists(FileName)) {
                                // An older file of the same name is removed first. DotNetZip's
                                // default for an existing target file is to throw, and the import
                                // must read the newly extracted file.
                                File.Delete(FileName);
                            } 
                            //Ekstrakcija 
                            e.ExtractWithPassword(SpecialTargetDirectory, "ZIP_PASSWORD_PLACEHOLDER");
                            //Uvoz v bazo 
                            mFunctions.ImportDocument(FileName, false, string.Empty, null, false, null, null,null);
                            //brisanje
                            if (File.Exists(FileName)) { File.Delete(FileName); }
                        }
                    }                   

                    nlog.Info($"UvozProjekta_ProjektUvozen");
                    // The project list is reloaded before the splash screen is hidden, so the
                    // imported project is listed when the screen returns.
                    LoadProjekti();

                    SplashScreenService.HideSplashScreen();

                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, $"UvozProjekta_Error");
                SplashScreenService.HideSplashScreen();

                MessageBoxService.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Exports the given grid view to a file whose type comes from akcija. Only "pdf", "xls"
        /// and "docx" produce a file. Any other value still shows the dialog and writes both log
        /// lines, but exports nothing.
        /// </summary>
        public virtual void KreirajDokumentIzGrida(DevExpress.Xpf.Grid.TableView t, string akcija)
        {
            try
            {
                SaveFileDialogService.Title = Resources.IzvoziDokumentIzGridaInTreeViewServiceTitle;
                SaveFileDialogService.DefaultExt = akcija;
                bool flag = SaveFileDialogService.ShowDialog();

                if (flag == true)
                {
                    nlog.Info($"KreirajDokumentIzGrida_Start_Grid:{t.Name}");
                    string FileName = SaveFileDialogService.GetFullFileName();
                    // The three checks are independent ifs on exact lowercase strings. Example:
                    // akcija "XLS" matches none of them.
                    if (akcija == "pdf") { t.ExportToPdf(FileName); }
                    if (akcija == "xls") { t.ExportToXls(FileName); }
                    if (akcija == "docx") { t.ExportToDocx(FileName); }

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
        /// This mirrors KreirajDokumentIzGrida for a tree list view, with the same three accepted
        /// akcija values and the same behavior for any other value.
        /// </summary>
        public virtual void KreirajDokumentIzTreeView(TreeListView t, string akcija)
        {
            try
            {
                SaveFileDialogService.Title = Resources.IzvoziDokumentIzGridaInTreeViewServiceTitle;
                SaveFileDialogService.DefaultExt = akcija;
                bool flag = SaveFileDialogService.ShowDialog();

                if (flag == true)
                {
                    nlog.Info($"KreirajDokumentIzTreeView_Start_Trrview:{t.Name}");
                    string FileName = SaveFileDialogService.GetFullFileName();
                    if (akcija == "pdf") { t.ExportToPdf(FileName); }
                    if (akcija == "xls") { t.ExportToXls(FileName); }
                    if (akcija == "docx") { t.ExportToDocx(FileName); }
                    
                    nlog.Info($"KreirajDokumentIzTreeView_Konec");
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex,$"KreirajDokumentIzTreeView_Error",t.Name );
                MessageBoxService.ShowMessage(ex.Message);
            }

        }


        /// <summary>
        /// Exports the first selected document as XML and packs it into a zip beside the chosen
        /// name. The temporary XML file is deleted afterwards, and a message box reports success.
        /// </summary>
        public virtual void IzvoziDokument()
        {
            if (SelectedItemsDok.Count > 0)
            {
                try
                {
                    SaveFileDialogService.Title = Resources.IzvoziDokumentIzGridaInTreeViewServiceTitle; ;
                    SaveFileDialogService.DefaultExt = "xml";
                    bool flag = SaveFileDialogService.ShowDialog();

                    if (flag == true)
                    {
                        nlog.Info($"IzvoziDokument_Start_idDok:{SelectedItemsDok[0]._id}");

                       

                        // Zagotovimo, da bo izvozna datoteka v pripodčju zip in xml (zaradi izdaje filedialoga byte[] in string
                        string FileName = SaveFileDialogService.GetFullFileName();


                        string NazivZipDatoteke;
                        // Both names are derived from the chosen file name. Example:
                        // "C:\a\doc.xml" gives "C:\a\doc.zip" and keeps "C:\a\doc.xml".
                        // "C:\a\doc.zip" keeps the zip name and gives "C:\a\doc.xml". "C:\a\doc"
                        // gives both. The extension checks are case-sensitive, so ".ZIP" is
                        // rewritten as ".zip".
                        FileInfo fi = new FileInfo(FileName);
                        if (fi.Extension.Equals(".zip"))
                        {
                            NazivZipDatoteke = FileName;
                        }
                        else
                        {
                            NazivZipDatoteke = Path.ChangeExtension(FileName, ".zip");

                        }
                        string NazivXMLDatoteke ;
                        FileInfo fi1 = new FileInfo(FileName);
                        if (fi1.Extension.Equals(".xml"))
                        {
                            NazivXMLDatoteke = FileName;
                        }
                        else
                        {
                            NazivXMLDatoteke = Path.ChangeExtension(FileName, ".xml");

                        }
                        

                        //izvozimo XML
                        if (mFunctions.ExportPrt_Pon_Dok((int)SelectedItemsDok[0]._id, NazivXMLDatoteke))
                        {
                            nlog.Info("IzvoziDokument_DatotekaJeSerializirana");

                            // zapakiramo vse v zip arhiv in izbrišemo začasno datoteko

                            if (File.Exists(NazivXMLDatoteke))
                            {

                                if (File.Exists(NazivZipDatoteke))
                                {
                                    File.Delete(NazivZipDatoteke);
                                }

                                // The zip is created only after any older zip of that name has
                                // been removed. The XML file is deleted after packing, so only the
                                // archive remains.
                                DataAccess.SafelyCreateZipFromDirectory(NazivZipDatoteke, NazivXMLDatoteke);
                                File.Delete(NazivXMLDatoteke);


                                nlog.Info("IzvoziDokument_DatotekaIzvozena");

                                // The success message appears only when the XML export returned
                                // true and its file exists. Otherwise the method ends without a
                                // message.
                                MessageBoxService.ShowMessage(Resources.IzvoziMsgBoxIzvozKoncanSporocilo);
                            }

                        }



                    }

                }
                catch (Exception ex)
                {
                    nlog.Error(ex, $"IzvoziDokument_Error_idDok", SelectedItemsDok[0]._id);
                    MessageBoxService.ShowMessage(ex.Message);
                }
            }
        }




        #endregion



        #region osveževanje podatkov

        /// <summary>
        /// Called when a document cell is edited. It casts the row to Prt_Dok and writes it to the
        /// database. A row of another type throws at the cast and is reported.
        /// </summary>
        public virtual void gridDok_cellValueChanged(object row)
        {
            try
            {
                
                Prt_Dok item = new Prt_Dok();
                item = (Prt_Dok)row;

                int? projektID = item._id_IDPro_parent;
                
                // The edit is saved right away, one row at a time, with no separate save step.
                DataAccess.Prt_Dok_Update(item, true);
                DataAccess.PreberiDokumenteZaProjekt(projektID, "", null, null, null);
                
            }
            catch (Exception ex)
            {
                nlog.Error(ex, $"gridDok_cellValueChanged_error_IdDok:{SelectedItemsDok[0]._id}");

                MessageBoxService.ShowMessage(ex.Message);
            }
        }

        // osvežuje podatke o dokumentih znotraj projektov 

        public virtual void OsveziDokumenteZaProjekt(int? d)
        {
            // This method has no try/catch, so a data-layer failure reaches the caller.
            // PreracunajDokument and KopirajDokument catch it and report it.
            nlog.Info($"OsveziDokumenteZaProjekt_IDPro:{d}");
            Dokumenti = DataAccess.PreberiDokumenteZaProjekt(d, "", null, null, null);
            
        }

        // osvežuje podatke o nivoju v dokumentu
        public virtual void PreberiPrtNivo()
        {
            // Reads the level tree for the first selected document. With nothing selected, PrtNivo
            // keeps its previous content.
            if (SelectedItemsDok.Count > 0)
            {
                try
                {
                    PrtNivo = DataAccess.PreberiNivo(SelectedItemsDok[0]._id, null, false, false, false, "Ponudba");
                }
                catch (Exception ex)
                {
                    nlog.Error(ex, $"PreberiPrtNivo_Error_IdDok:{SelectedItemsDok[0]._id}");
                    MessageBoxService.ShowMessage(ex.Message);
                }
                
            }
        }

        /// <summary>
        /// Reads the detail rows of one level of the first selected document. It passes
        /// PrikazNivojev so the level display setting applies to the query.
        /// </summary>
        public virtual void PreberiPrtNivoDetail(int? idNivo)
        {
            try
            {

                // Unlike PreberiPrtNivo, there is no selection check here. With no document
                // selected, the index throws and the catch below reports it.
                PrtNivoDet = DataAccess.PreberiNivo(SelectedItemsDok[0]._id, idNivo, true, PrikazNivojev, false, "");
               
            }
            catch (Exception ex)
            {
                nlog.Error(ex, $"PreberiPrtNivoDetail_Error_IdDok:{SelectedItemsDok[0]._id}");
                MessageBoxService.ShowMessage(ex.Message);
            }
        }

        
        /// <summary>
        /// Saves an edited level row. Rows with IDNivo of zero or below update fields of the
        /// document itself, and other rows update their own level.
        /// </summary>
        public virtual void grdiNivo_CellValueChanged(object row)
        {
           
            try
            {
                // Example: a row with IDNivo 0 sends its DdvProcLas, PopProcLas and Pon_Opmb_Pon
                // values to the first selected document. A row with IDNivo 12 is saved as a level
                // through Prt_Nivo_Update.
                if ((((Prt_Nivo)row).IDNivo) <= 0)
                {
                    DataAccess.Prt_Dok_Update_TreeView(SelectedItemsDok[0]._id, ((Prt_Nivo)row).DdvProcLas, ((Prt_Nivo)row).PopProcLas, ((Prt_Nivo)row).Pon_Opmb_Pon);
                }
                else
                {
                    Prt_Nivo item = new Prt_Nivo();
                    item = (Prt_Nivo)row;

                    DataAccess.Prt_Nivo_Update(item, false);
                }

            }
            catch (Exception ex)
            {
                nlog.Error(ex, "grdiNivo_CellValueChanged_Error");

                MessageBoxService.ShowMessage(ex.Message);
            }
        }

        

        /// <summary>
        /// On a level selection change, this only refreshes the description window when it is
        /// already open. It never opens the window itself, which only DialogNivoOpisiShow does.
        /// </summary>
        public virtual void grdNivo_SelectionChanged(object row)
        {
            try
            {




                // A window that is no longer loaded (for example, one the user closed) is dropped.
                // Then s1 is null and the next check does not refresh it.
                if (s1 != null && s1.IsLoaded == false)
                {

                    s1.Close();
                    s1 = null;

                }

                // A window that is still open is refreshed, so it shows the newly selected detail
                // row.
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
        /// Tracks the single description window. It is null when no window is open.
        /// DialogNivoOpisiShow creates it, and grdNivo_SelectionChanged and UnloadUserControl close
        /// it and set it to null.
        /// </summary>
        private EltaNix.DialogViews.PrtNivoOpisS1 s1;

        /// <summary>
        /// Shows the description window for the first selected detail row, creating a new window if
        /// none is loaded. With no detail row selected, the window opens or stays with its previous
        /// content.
        /// </summary>
        public virtual void DialogNivoOpisiShow()
        {
            try
            {
               
                //za prikaz odprtega uc
                if (s1 == null || s1.IsLoaded == false)
                {
                    // A new window is built whenever the old one is no longer loaded, because a
                    // closed WPF window cannot be shown again.
                    s1 = new EltaNix.DialogViews.PrtNivoOpisS1();
                    s1.Topmost = true;
                    s1.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    s1.WindowState = WindowState.Normal;
                    
                }
                // The window's data comes from a new PrtNivoOpisXXX copied from the selected row.
                // Its WBS field takes the row's WBSOpis.
                if (SelectedPrtNivoDet.Count > 0)
                {
                    PrtNivoOpisXXX item = new PrtNivoOpisXXX();
                    item.OrgOpis = SelectedPrtNivoDet[0].OrgOpis;
                    item.OrgOpom = SelectedPrtNivoDet[0].OrgOpom;
                    item.DopoOpis = SelectedPrtNivoDet[0].DopoOpis;
                    item.Opom = SelectedPrtNivoDet[0].Opom;
                    item.WBS = SelectedPrtNivoDet[0].WBSOpis;

                    s1.DataContext = item;
                    
                }
                // A window that is not yet visible is activated before Show. A visible one is only
                // shown again.
                if (s1.IsVisible == false)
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
        /// Closes the description window and clears the reference, so no window stays open after
        /// the view unloads. When no window exists, it does nothing.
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

      
    }
}
