/*
 * Backs the main WPF window with bindable state and commands for notifications, language flag,
 * version text, database location, registration info, backup, restore and index rebuilding. The
 * constructor fills the version text, database path and document-language flag from settings,
 * reads notifications, picks the flag image, wires LoadedCommand and asks the web API for the
 * registered user. Each public property raises a change notification through its setter, but
 * several methods write the backing fields directly, which skips that notification. Persistent
 * work is handed to mFunctions, DataAccess, WebApiConnect and App, and most failures are caught
 * and logged through NLog.
 */
using System;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using System.Collections.ObjectModel;

namespace EltaNix.Views
{
    /// <summary>
    /// DevExpress POCO view model, so instances are meant to come from ViewModelSource (see Create)
    /// rather than plain construction.
    /// </summary>
    [POCOViewModel]
    public class MainWindowViewModel : BaseViewModel
    {
        /// <summary>
        /// One logger shared by every instance; each catch block logs under its own tag string.
        /// </summary>
        private static readonly NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Resolved from the view's service container on every access; only RebuildIndeksov uses
        /// it.
        /// </summary>
        public virtual ISplashScreenService SplashScreenService { get { return this.GetService<ISplashScreenService>(); } }

        private ObservableCollection<Notifikacje> _Notifikacije;
        /// <summary>
        /// PreberiNotifikacije replaces the whole collection through this setter, so the binding
        /// sees a new collection rather than item changes.
        /// </summary>
        public virtual ObservableCollection<Notifikacje> lNotifikacije
        {
            get { return _Notifikacije; }
            set
            {
                _Notifikacije = value;
                this.RaisePropertyChanged(x => x.lNotifikacije);
            }
        }

        private string _SteviloNotifikacij;
        /// <summary>
        /// Count of notifications as text, such as "3" when three were read.
        /// </summary>
        public virtual string SteviloNotifikacij
        {
            get { return _SteviloNotifikacij; }
            set
            {
                _SteviloNotifikacij = value;
                this.RaisePropertyChanged(x => x.SteviloNotifikacij);
            }
        }

        private string _BarvaNotifikacije;
        /// <summary>
        /// Colour name bound in the view: "Chocolate" when any notification exists, "White" when
        /// there are none.
        /// </summary>
        public virtual string BarvaNotifikacije
        {
            get { return _BarvaNotifikacije; }
            set
            {
                _BarvaNotifikacije = value;
                this.RaisePropertyChanged(x => x.BarvaNotifikacije);
            }
        }

        private Visibility _NotifikacijeVisible;
        /// <summary>
        /// Visible when at least one notification was read, otherwise Hidden, so the element keeps
        /// its layout space.
        /// </summary>
        public virtual Visibility NotifikacijeVisible
        {
            get { return _NotifikacijeVisible; }
            set
            {
                _NotifikacijeVisible = value;
                this.RaisePropertyChanged(x => x.NotifikacijeVisible);
            }
        }

        private Visibility _UpdateButtonVisible;
        /// <summary>
        /// Visible only when some notification has Tip equal to "System".
        /// </summary>
        public virtual Visibility UpdateButtonVisible
        {
            get { return _UpdateButtonVisible; }
            set
            {
                _UpdateButtonVisible = value;
                this.RaisePropertyChanged(x => x.UpdateButtonVisible);
            }
        }

        private string _IkonaNotifikacije;
        /// <summary>
        /// Icon key: "bell" with notifications, "bellslash" without.
        /// </summary>
        public virtual string IkonaNotifikacije
        {
            get { return _IkonaNotifikacije; }
            set
            {
                _IkonaNotifikacije = value;
                this.RaisePropertyChanged(x => x.IkonaNotifikacije);
            }
        }

        private string _ZastavaJezika;
        /// <summary>
        /// Relative image path set by NastaviZastavoGledeNaJezikAPP, which writes the field
        /// directly, so no change notification is raised for it.
        /// </summary>
        public virtual string ZastavaJezika
        {
            get { return _ZastavaJezika; }
            set
            {
                _ZastavaJezika = value;
                this.RaisePropertyChanged(x => x.ZastavaJezika);
            }
        }

        private bool _jezikDokumenta;

        public virtual bool jezikDokumenta
        {
            get { return _jezikDokumenta; }
            set
            {
                _jezikDokumenta = value;
                this.RaisePropertyChanged(x => x.jezikDokumenta);
            }
        }

        private string _RegistriranUporabnik;

        /// <summary>
        /// Registration fields are filled from the web API result in
        /// WebApiPreverjanjeRegistracijeUporabnika.
        /// </summary>
        public virtual string RegistriranUporabnik
        {
            get { return _RegistriranUporabnik; }
            set
            {
                _RegistriranUporabnik = value;
                this.RaisePropertyChanged(x => x.RegistriranUporabnik);
            }
        }

        private string _RegistriranUporabnikIkona;

        public virtual string RegistriranUporabnikIkona
        {
            get { return _RegistriranUporabnikIkona; }
            set
            {
                _RegistriranUporabnikIkona = value;
                this.RaisePropertyChanged(x => x.RegistriranUporabnikIkona);
            }
        }

        private PRTWPF_Web_Login _pPRTWPF_Web_Login;

        public virtual PRTWPF_Web_Login pPRTWPF_Web_Login
        {
            get { return _pPRTWPF_Web_Login; }
            set
            {
                _pPRTWPF_Web_Login = value;
                this.RaisePropertyChanged(x => x.pPRTWPF_Web_Login);
            }
        }



        /// <summary>
        /// Factory that builds the instance through ViewModelSource, which gives the POCO features
        /// such as GetService lookups.
        /// </summary>
        public static MainWindowViewModel Create()
        {
            return ViewModelSource.Create<MainWindowViewModel>(() => new MainWindowViewModel());
        }

        public virtual IMessageBoxService MessageBoxService { get { return null; } }
        public virtual IOpenFileDialogService OpenFileDialogService { get { return null; } }
        /// <summary>
        /// Unlike the two properties above, this one is resolved from the view's services; BackupDB
        /// relies on it.
        /// </summary>
        public virtual ISaveFileDialogService SaveFileDialogService { get { return this.GetService<ISaveFileDialogService>(); } }


        /// <summary>
        /// Reads the PodporaWebLink app setting and hands it to Process.Start, which opens it with
        /// the shell's default handler. A missing key makes ToString throw, and control goes to the
        /// catch block.
        /// </summary>
        [Command()]
        public void GetSupport()
        {
            try
            {
                string strGetSupport = System.Configuration.ConfigurationManager.AppSettings["PodporaWebLink"].ToString();
                System.Diagnostics.Process.Start(strGetSupport);

            }
            catch (Exception ex)
            {
                MessageBoxService.ShowMessage(ex.Message);
                nlog.Error(ex, "MainWindowViewModel_ErrGetSupport");
            }
        }

        /// <summary>
        /// Same flow as GetSupport, using the GetStartedWebLink app setting.
        /// </summary>
        [Command()]
        public void GetStarted()
        {
            try
            {
                string strGetSupport = System.Configuration.ConfigurationManager.AppSettings["GetStartedWebLink"].ToString();
                System.Diagnostics.Process.Start(strGetSupport);

            }
            catch (Exception ex)
            {
                MessageBoxService.ShowMessage(ex.Message);
                nlog.Error(ex, "MainWindowViewModel_ErrGetStarted");
            }
        }


        /// <summary>
        /// Lets the user pick a database file. On confirmation, the path is stored in _XpertDB
        /// without a change notification, saved as the XpertWPFDbLocation setting, and then
        /// App.UpdatePublicSpremenljivke runs. Cancelling does nothing.
        /// </summary>
        [Command()]
        public void XpertDBLokacija()
        {
            try
            {
                OpenFileDialogService.Title = EltaNix.Properties.Resources.OpenFileDatabaseLocation;

                bool? res = OpenFileDialogService.ShowDialog();

                // A null result from ShowDialog makes this cast throw InvalidOperationException,
                // which the catch below handles.
                if ((bool)res)
                {
                    _XpertDB = OpenFileDialogService.GetFullFileName();

                    mFunctions.UpdateWpfSettings("XpertWPFDbLocation", _XpertDB);

                    App.UpdatePublicSpremenljivke();

                    nlog.Info(String.Format("MainWindowViewModel_XpertDBLokacija:{0}", _XpertDB));
                }
            }
            catch (Exception ex)
            {
                MessageBoxService.ShowMessage(ex.Message);
                nlog.Error(ex, "MainWindowViewModel_ErrXpertDBLokacija");
            }

        }


        /// <summary>
        /// Resets to the bundled relative path and stores an empty setting. The constructor reads
        /// an empty setting back as this same default path.
        /// </summary>
        public void XpertDBLokacijaDefault()
        {
            try
            {
                _XpertDB = "..\\Data\\XpertWPF.db";

                mFunctions.UpdateWpfSettings("XpertWPFDbLocation", "");

                App.UpdatePublicSpremenljivke();

                nlog.Info(String.Format("MainWindowViewModel_XpertDBLokacijaDefault:{0}", _XpertDB));
            }
            catch (Exception ex)
            {
                MessageBoxService.ShowMessage(ex.Message);
                nlog.Error(ex, "MainWindowViewModel_ErrXpertDBLokacijaDefault");
            }

        }



        private string _Verzija;
        /// <summary>
        /// Text of the form "&lt;resource label&gt; &lt;assembly version&gt;", the version being
        /// four-part such as 1.0.0.0.
        /// </summary>
        public virtual string Verzija
        {
            get { return _Verzija; }
            set
            {
                _Verzija = value;
                this.RaisePropertyChanged(x => x.Verzija);
            }
        }

        private string _XpertDB;
        /// <summary>
        /// The DB methods in this class write _XpertDB directly, so bindings to this property are
        /// not notified by them.
        /// </summary>
        public virtual string XpertDB
        {
            get { return _XpertDB; }
            set
            {
                _XpertDB = value;
                this.RaisePropertyChanged(x => x.XpertDB);
            }
        }

        /// <summary>
        /// Runs OnNavigateDetailsCommandExecute, which navigates to MainView.
        /// </summary>
        public ICommand LoadedCommand { get; private set; }

        /// <summary>
        /// Field order matters only for the notifications: it is read before the flag and
        /// LoadedCommand are set, and the registration call comes last.
        /// </summary>
        public MainWindowViewModel()
        {
            try
            {
                System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();

                _Verzija = string.Format("{0} {1}", Properties.Resources.MainWindowVersion, assembly.GetName().Version.ToString());

                mFunctions.XpertWpfSettings r = mFunctions.VrniXpertWpfSettings();

                // A null or empty setting falls back to "..\Data\XpertWPF.db"; any other value is
                // used as given.
                _XpertDB = (r.XpertWPFDbLocation == null || r.XpertWPFDbLocation.ToString() == "") ? "..\\Data\\XpertWPF.db" : r.XpertWPFDbLocation.ToString();

                // A setting of "1" gives false; any other value, including null, gives true.
                jezikDokumenta = r.JezikDokumenta == "1" ? false : true;

                _Notifikacije = new ObservableCollection<Notifikacje>();

                // Reading notifications here logs and rethrows on failure; the constructor carries
                // on with the flag, the loaded command and the registration check. (No service is
                // attached yet, so MessageBoxService is null here.)
                try
                {
                    PreberiNotifikacije();
                }
                catch (Exception)
                {
                }
                this.NastaviZastavoGledeNaJezikAPP();


                LoadedCommand = new DelegateCommand(OnNavigateDetailsCommandExecute);

                // Runs outside the inner try, so a web API failure reaches the outer catch, which
                // logs it first.
                WebApiPreverjanjeRegistracijeUporabnika();

            }
            catch (Exception ex)
            {
                nlog.Error(ex, "MainWindowVievModel_Konstruktor_Error");
                MessageBoxService.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Copies user name, icon and login object from the API result through the setters, so the
        /// view is notified of each.
        /// </summary>
        public void WebApiPreverjanjeRegistracijeUporabnika()
        {

            EltaNix.Common.WebApiConnect.Api_RegistredUser apiUporabnik = EltaNix.Common.WebApiConnect.WebApiMainApiUserRegistered();
            RegistriranUporabnik = apiUporabnik.Uporabnik;
            RegistriranUporabnikIkona = apiUporabnik.Ikona;
            pPRTWPF_Web_Login = apiUporabnik.WebApiLogin;
        }

        public ICommand OnViewLoadedCommand { get; private set; }

        /// <summary>
        /// Creates MainViewModel through ViewModelSource and sets this as its parent before
        /// navigating, so the child can reach this view model.
        /// </summary>
        public void OnNavigateDetailsCommandExecute()
        {
            var viewModelMain = ViewModelSource.Create(() => new MainViewModel());
            ((ISupportParentViewModel)viewModelMain).ParentViewModel = this;
            NavigationService1.Navigate("MainView", viewModelMain, this);
        }

        /// <summary>
        /// Matches the culture string exactly. For example, "en" gives the GB image, while "en-US"
        /// or any unlisted culture falls to the default and leaves an empty path. Macedonian and
        /// Serbian match only their full tags.
        /// </summary>
        public void NastaviZastavoGledeNaJezikAPP()
        {
            string ZastavaJezika = "";

            switch (((App)Application.Current).wpf.Culture.ToString())
            {
                case "en":
                    ZastavaJezika = "../Image/gb_vecja.png";
                    break;
                case "sl":
                    ZastavaJezika = "../Image/si_vecja.png";
                    break;
                case "hr":
                    ZastavaJezika = "../Image/hr_vecja.png";
                    break;
                case "mk-MK":
                    ZastavaJezika = "../Image/macedonia-flag-icon-32.png";
                    break;
                case "sr-Latn-RS":
                    ZastavaJezika = "../Image/rs_vecja.png";
                    break;
                default:
                    ZastavaJezika = "";
                    break;
            }

            this._ZastavaJezika = ZastavaJezika;
        }


        /// <summary>
        /// Loads notifications for the current pCulture with 0 as the second argument, then derives
        /// the display properties. With two notifications, one of Tip "System", the results are
        /// "2", Visible, update Visible, "bell" and "Chocolate". With none, they are "0", Hidden,
        /// Hidden, "bellslash" and "White".
        /// </summary>
        [Command()]
        public void PreberiNotifikacije()
        {
            try
            {
                lNotifikacije = DataAccess.PreberiNotifikacije(((App)Application.Current).pCulture.ToString(),0);
                SteviloNotifikacij = lNotifikacije.Count.ToString();
                NotifikacijeVisible = lNotifikacije.Count > 0 ? Visibility.Visible : Visibility.Hidden;

                bool prikaziUpdate = false;

                // Stops at the first "System" notification, since one is enough to show the update
                // button.
                foreach (Notifikacje not in lNotifikacije)
                {

                    if (not.Tip == "System")
                    {
                        prikaziUpdate = true;
                        break;
                    }

                }


                UpdateButtonVisible = prikaziUpdate ? Visibility.Visible : Visibility.Hidden;
                IkonaNotifikacije = lNotifikacije.Count > 0 ? "bell" : "bellslash";
                BarvaNotifikacije = lNotifikacije.Count > 0 ? "Chocolate" : "White";
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "MainWindowVievModel_PreberiNotifikacije_Error");
                // A bare throw keeps the original stack trace; the caller decides how to handle
                // it, as the constructor does.
                throw;
            }
        }


        /// <summary>
        /// Suggests a backup file name. Day and month are each prefixed with "00" and passed to
        /// mFunctions.Right with 2, and the year follows, giving the form
        /// XpertDBBackup{day}{month}{year}.db. On confirmation, the database is copied via
        /// mFunctions.BackupXpertDB, then the message is shown and the location logged.
        /// </summary>
        public void BackupDB()
        {

            try
            {
                SaveFileDialogService.DefaultExt = "db"; // Default file extension
                SaveFileDialogService.Title = Properties.Resources.BackupDBServiceTitle;
                SaveFileDialogService.DefaultFileName = string.Format(@"XpertDBBackup{0}{1}{2}.db", mFunctions.Right("00" + DateTime.Today.Day.ToString(), 2), mFunctions.Right("00" + DateTime.Today.Month.ToString(), 2), DateTime.Today.Year); //Default file name

                Boolean? fDialog = SaveFileDialogService.ShowDialog();

                if ((bool)fDialog)
                {
                    mFunctions.BackupXpertDB(SaveFileDialogService.GetFullFileName());

                    MessageBoxService.ShowMessage(Properties.Resources.BackupDBRezultat);
                    nlog.Info(String.Format("MainWindowVievModel_BackupDB_Lokacija:{0}", SaveFileDialogService.GetFullFileName()));
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "MainWindowVievModel_BackupDB_Error");
                MessageBoxService.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// On confirmation, mFunctions.RestoreXpertDB gets the chosen file; the log entry and
        /// message follow only if it did not throw.
        /// </summary>
        public void RestoreDB()
        {
            try
            {
                OpenFileDialogService.Title = Properties.Resources.RestoreDBServiceTitle;



                Boolean? fDialog = OpenFileDialogService.ShowDialog();

                if ((bool)fDialog)
                {
                    mFunctions.RestoreXpertDB(OpenFileDialogService.GetFullFileName());
                    nlog.Info(String.Format("MainWindowVievModel_RestoreDB_Datoteka:{0}", OpenFileDialogService.GetFullFileName()));
                    MessageBoxService.ShowMessage(Properties.Resources.RestoreDBRezultat);
                }
            }
            catch (Exception ex)
            {
                MessageBoxService.ShowMessage(ex.Message);
                nlog.Error(ex, "MainWindowVievModel_RestoreDB_Error");
            }

        }



        /// <summary>
        /// The connection is obtained before the try so the finally block can close it on both
        /// paths. The splash screen is hidden on success and failure alike.
        /// </summary>
        public void RebuildIndeksov()
        {
            var cnn = mFunctions.SQLConnectionSystem();
            try
            {
                SplashScreenService.ShowSplashScreen();
                SplashScreenService.SetSplashScreenState(EltaNix.Properties.Resources.RebuildIndeksovIzvedba);

                // One command creates three indexes if absent and then rebuilds all indexes with
                // REINDEX. Rerunning skips indexes that already exist. The unique index fails if
                // duplicate pairs exist, which lands in the catch.
                string selectStavek =   @"CREATE INDEX IF NOT EXISTS PRT_NivoTXT_Xpert_1 ON PRT_Nivo_TXT ( _id_IDNivo_parent ASC, IDS_Jez_SourceID ASC );
                            CREATE INDEX IF NOT EXISTS PRT_Nivo_Xpert_1 ON PRT_Nivo(_id_IDDok_parent ASC, IDS_NivoTip ASC, IDNivoPrej ASC);
                            CREATE UNIQUE INDEX IF NOT EXISTS iPRT_S_MerEnot_TXT on PRT_S_MerEnot_TXT(IDS_MerEnot_SourceID, IDS_Jez_SourceID);
                            reindex; ";

                cnn.Open();
                var command = new System.Data.SQLite.SQLiteCommand(selectStavek, cnn);

                command.CommandText = selectStavek;

                int rowsUpdated = command.ExecuteNonQuery();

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
                MessageBoxService.ShowMessage(ex.Message);
                nlog.Error(ex, "RebuildIndeksov_Error");
            }
            finally
            {
                cnn.Close();
            }
        }
    


}
}
