using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using DevExpress.Data;
using DevExpress.Mvvm;
using DevExpress.XtraPrinting;
using GemBox.Spreadsheet;
using NLog;
using RestSharp;
using SQLite;
using EltaNix.Common;
using static EltaNix.Common.WebApiConnect;
using EltaNix.Properties;
using EltaNix.Views;

namespace EltaNix
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public const string ZIPFilePwd = "ZIP-PASSWORD-PLACEHOLDER";
        public const string _FrmVirov = "EltaNix";

        private static Logger nlog = LogManager.GetCurrentClassLogger();

        string _pCulture;
        string _pWebApiCode;
        int? _pWebApiID;
        double _DialogHeight;
        double _DialogWidth;
        bool _UporabnikRegistriran = false;
        bool _LicencaPopisAktivna = false;
        DateTime? _LicencaPopisVeljaDo = null;
        bool _UIIDEnakKotNaLicenci = false;

        public static List<string> appSupportedThemes = new List<string> { "Seven", "MetropolisDark", "MetropolisLight",
            "Office2016WhiteSE", "Office2016Colorful", "Office2016Black", "Office2016White","VS2010" };
        mFunctions.XpertWpfSettings _wpf;
        List<Api_Token> _WebApiTokens;
        Stopwatch _StopWatch = new Stopwatch();
        ObservableCollection<Help.XPERTHelpContent> _AppHelp;
        public enum curView
        {
            MainView,
            ProjektiView,
            PopisiView,
            PonudbeView,
            XBASEView,
            SituacijeDokumentView,
            SituacijeView,
        }

        string _trenView;
        List<string> _trenViewL = new List<string>();


        public App()
        {
            // Runs in the constructor, before Startup and before the database or culture are set
            // up, so it can only log through NLog.
            Preveri_UpgradeCMD();
        }

        public string pCulture
        {
            get { return _pCulture; }
            set { _pCulture = value; }
        }
        public int? pWebApiID
        {
            get { return _pWebApiID; }
            set { _pWebApiID = value; }
        }
        /// <summary>
        /// This property shares _pWebApiID with pWebApiID, so setting either one changes both.
        /// </summary>
        public int? pOsveziIDNivo
        {
            get { return _pWebApiID; }
            set { _pWebApiID = value; }
        }
        public string pWebApiCode
        {
            get { return _pWebApiCode; }
            set { _pWebApiCode = value; }
        }
        public double DialogHeight
        {
            get { return _DialogHeight; }
            set { _DialogHeight = value; }
        }
        public double DialogWidth
        {
            get { return _DialogWidth; }
            set { _DialogWidth = value; }
        }
        public bool UporabnikRegistriran
        {
            get { return _UporabnikRegistriran; }
            set { _UporabnikRegistriran = value; }
        }
        public bool LicencaPopisAktivna
        {
            get { return _LicencaPopisAktivna; }
            set { _LicencaPopisAktivna = value; }
        }
        public DateTime? LicencaPopisVeljaDo
        {
            get { return _LicencaPopisVeljaDo; }
            set { _LicencaPopisVeljaDo = value; }
        }

        public bool UIIDEnakKotNaLicenci
        {
            get { return _UIIDEnakKotNaLicenci; }
            set { _UIIDEnakKotNaLicenci = value; }
        }
        public mFunctions.XpertWpfSettings wpf
        {
            get { return _wpf; }
            set { _wpf = value; }
        }

        public List<Api_Token> lWebApiTokens
        {
            get { return _WebApiTokens; }
            set { _WebApiTokens = value; }
        }

        /// <summary>
        /// Seconds since the start, against which the web API tokens' expiry is checked.
        /// </summary>
        public int ElapsedSeconds
        {
            get { return (int)_StopWatch.Elapsed.TotalSeconds; }


        }
        public ObservableCollection<Help.XPERTHelpContent> AppHelp
        {
            get { return _AppHelp; }
            set { _AppHelp = value; }
        }

        public string trenView
        {
            get { return _trenView; }
            set { _trenView = value;}
        }
        public List<string> trenViewL
        {
            get { return _trenViewL; }
            set { _trenViewL = value; }
        }

        /// <summary>
        /// Records w as the current view, and adds it to the list of open views only if it is not
        /// already there.
        /// </summary>
        public static void WindowAktiviraj(string w)
        {
            if ((Application.Current as App).trenViewL.Count == 0)
            {
                (Application.Current as App).trenViewL.Add(w);

            }
            else if ((!(Application.Current as App).trenViewL.Contains(w)))
            {
                (Application.Current as App).trenViewL.Add(w);
            }
            (Application.Current as App).trenView = w;
        }
        /// <summary>
        /// Removes w from the open views but leaves trenView as it was.
        /// </summary>
        public static void WindowDeaktiviraj(string w)
        {
            if ((Application.Current as App).trenViewL.Count > 0)
            {
                if ((Application.Current as App).trenViewL.Contains(w))
                {
                    (Application.Current as App).trenViewL.Remove(w);
                }
            }
        }



        /// <summary>
        /// The order matters here. Settings load first because the culture, theme and pCulture are
        /// read from wpf, and the schema update comes before the import, the default values and the
        /// master WebAPI row, which all write to the database.
        /// </summary>
        private void OnAppStartup_UpdateThemeName(object sender, StartupEventArgs e)
        {
            try
            {
                nlog.Info("UpdatePublicSpremenljivke");
                UpdatePublicSpremenljivke();
                nlog.Info("SetupCurrentCulture");
                SetupCurrentCulture();

                // The splash screen is shown only once the culture is set, so its texts use the
                // chosen language.
                SplashScreenServiceExtensions.ShowSplashScreen((ISplashScreenService)Resources["sp1"]);

                nlog.Info("UpdateTheme");
                mFunctions.UpdateTheme();
                nlog.Info("UpdateDBSchema");
                mFunctions.UpdateDBSchema();
                SpreadsheetInfo.SetLicense("GEMBOX-LICENSE-KEY-PLACEHOLDER");
                nlog.Info("ImportMasterData");
                mFunctions.ImportMasterData();
                nlog.Info("InitViewInjection");

                NastaviMasterWebAPI();

                // Any exception stops every later step, including the stopwatch and the help load,
                // and is only shown in a message box, so the app goes on half initialised.
                Common.WebApiConnect.NastaviGlobalneWebApiSpremenljivke();
                List<Api_Token> List1_api_token = new List<Api_Token>();

                _WebApiTokens = List1_api_token;

                VpisDefaultVrednosti.VpisiDefaultVrednostiVBazo();

                Help.PreberiHelpIzWebApi();

                _StopWatch.Start();
            }

            catch (System.Exception ex)
            {
                nlog.Error(ex, "NapakaPriZagonuAplikacije");
                MessageBox.Show(ex.Message);
            }

        }

        private void NastaviMasterWebAPI()
        {
            SymCryptography oSC = new SymCryptography();
            SQLiteConnection conn = mFunctions.SQLConnection();
            try
            {
                // The configured address is stored encrypted. An empty result leaves the database
                // untouched.
                var strKey = oSC.Decrypt(ConfigurationManager.AppSettings["MasterWebAPI"].ToString());
                if (!string.IsNullOrEmpty(strKey))
                {
                    // At most one row is expected with isMaster set, and only the first one found
                    // is used.
                    PRTWPF_Web dat = conn.Table<PRTWPF_Web>().Where(s => s.isMaster == true).FirstOrDefault();
                    if (dat == null)
                    {
                        PRTWPF_Web o = new PRTWPF_Web();
                        o.HttpAddress = strKey;
                        o.Description = "Master WebAPI";
                        o.isMaster = true;
                        o.IDSource = "-1";
                        o.IsValid = true;
                        o.Code = App.ZIPFilePwd;
                        conn.Insert(o);
                    }
                    else
                    {
                        // The comparison ignores letter case, so an address that differs only in
                        // case does not cause a rewrite.
                        if (String.Compare(dat.HttpAddress.ToUpper(), strKey.ToUpper()) != 0)
                        {
                            dat.HttpAddress = strKey;
                            dat.Code = App.ZIPFilePwd;
                            conn.Update(dat);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "NastaviMasterWebApi");
            }
            finally
            {
                // The connection is closed on every path, including after a logged error.
                conn.Close();
            }
        }

        //<<<<<<< Preveri ce je na voljo nova verzija aplikacije

        private void PreveriCeSeZaceneNovaVerzija()
        {
            BackgroundWorker bgWorker = new BackgroundWorker();
            bgWorker.DoWork += bfWorker_DoWork;
            bgWorker.RunWorkerCompleted += BgWorker_RunWorkerCompleted;

            if (!bgWorker.IsBusy)
            {
                bgWorker.RunWorkerAsync();
            }
        }

        private void BgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            
        }

        private void bfWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                bool preveri = DataAccess.PreveriNovoVerzijoAXIS(true);
                AppUpdateXpert.UpdateAppUpdate();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }




        public static void UpdatePublicSpremenljivke()
        {

            mFunctions.XpertWpfSettings oSet = mFunctions.VrniXpertWpfSettings();
            // A missing or zero page size is replaced by 200, and the settings are then read again
            // so wpf holds the stored value.
            if (oSet.SteviloZapisovNaPageu == null || oSet.SteviloZapisovNaPageu == 0)
            {
                mFunctions.UpdateWpfSettings("SteviloZapisovNaPageu", "200");
            }
            (Application.Current as App).wpf = mFunctions.VrniXpertWpfSettings();

            string strCulture = (Application.Current as App).wpf.Culture.ToString();
            // sl-SI is folded into sl so that both map to SLO. Any culture not listed also falls
            // back to SLO.
            if (strCulture.Equals("sl-SI"))
            {
                strCulture = "sl";
            }

            switch (strCulture)
            {
                case "en":
                    (Application.Current as App).pCulture = "ENG";
                    break;
                case "sl":
                    (Application.Current as App).pCulture = "SLO";
                    break;
                case "hr":
                    (Application.Current as App).pCulture = "HR";
                    break;
                case "sr-Latn-RS":
                    (Application.Current as App).pCulture = "SRB";
                    break;
                default:
                    (Application.Current as App).pCulture = "SLO";
                    break;
            }
        }



        /// <summary>
        /// Sets the culture for the resources, the current thread and every new thread, so later
        /// worker threads format numbers and dates the same way.
        /// </summary>
        public static void SetupCurrentCulture()
        {
            CultureInfo culture = CultureInfo.CreateSpecificCulture((Application.Current as App).wpf.Culture.ToString());
            EltaNix.Properties.Resources.Culture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            Thread.CurrentThread.CurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;

        }

        public static void ChangeCulture(string sCulture)
        {
            try
            {
                nlog.Info("ChangeCultureStart");
                mFunctions.UpdateWpfSettings("Culture", sCulture);
                UpdatePublicSpremenljivke();
                // Unlike SetupCurrentCulture, this uses the culture name as stored, without
                // CreateSpecificCulture, so a neutral culture such as "en" stays neutral here.
                CultureInfo culture = new CultureInfo((Application.Current as App).wpf.Culture.ToString());
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = culture;
                CultureInfo.DefaultThreadCurrentCulture = culture;
                CultureInfo.DefaultThreadCurrentUICulture = culture;

                Window tmpWindow = Application.Current.MainWindow;
                EltaNix.Properties.Resources.Culture = culture;

                // The new main window is created and shown before the old one closes, so the
                // application never has zero windows open, and its texts are loaded under the new
                // culture.
                Application.Current.MainWindow = new MainWindow();
                Application.Current.MainWindow.Show();
                tmpWindow.Close();
                (Application.Current as App).AppHelp = null;
                Help.PreberiHelpIzWebApi();
                nlog.Info(string.Format("ChangeCultureStartFinished-{0}", culture.ToString()));
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "ChangeCulture");
            }
        }


        //<<<<<<<<<<<<<<<<<<<<<<<<<<<<KLICI NA WPF VIEWS,
        // NOT IN USE ANYMORE (VIEW_INJECTION is never defined: PRT_DokView and PRT_DokViewModel are not part of the program)
#if VIEW_INJECTION
        private void InitViewInjection()
        {
            ViewInjectionManager.Default.Inject(Regions.Content, NavigationKey.Projekti, () => PRT_ProViewModel.Create(), typeof(PRT_ProView));
            ViewInjectionManager.Default.Inject(Regions.Navigation, NavigationKey.Projekti, () => NavigationItemViewModel.
            Create("Projekti", NavigationKey.Projekti), typeof(NavigationItemView));

            ViewInjectionManager.Default.Inject(Regions.Content, NavigationKey.Dokumenti, () => PRT_DokViewModel.Create(), typeof(PRT_DokView));
            ViewInjectionManager.Default.Inject(Regions.Navigation, NavigationKey.Dokumenti, () => NavigationItemViewModel.
            Create("Dokumenti", NavigationKey.Dokumenti), typeof(NavigationItemView));


            ViewInjectionManager.Default.Inject(Regions.Content, NavigationKey.MainWindow, () => MainWindowViewModel.Create(), typeof(MainWindow));
            ViewInjectionManager.Default.Inject(Regions.Navigation, NavigationKey.MainWindow, () => NavigationItemViewModel.
            Create("MainWindow", NavigationKey.MainWindow), typeof(NavigationItemView));

            ViewInjectionManager.Default.Navigate(Regions.Navigation, NavigationKey.Projekti);
        }
#endif

        private void Preveri_UpgradeCMD()
        {
            try
            {
                string strSourcePath = string.Format("{0}\\{1}", Environment.CurrentDirectory, "Upgrade.cmd");
                string strInputPath = string.Format("{0}\\{1}", Environment.CurrentDirectory, "Upgrade.txt");

                // If Upgrade.cmd is missing, it is created from Upgrade.txt. If both files are
                // missing, the method stops here.
                if (!File.Exists(strSourcePath))
                {
                    if (!File.Exists(strInputPath))
                    {
                        throw new Exception("Files Upgrade.cmd and Upgrade.txt do not exist!");
                    }
                    else
                    {
                        //not exist Upgrade.cmd, it can be copied from Upgrade.txt
                        File.Copy(strInputPath, strSourcePath, true);
                        nlog.Info("File Upgrade.txt was copied to Upgrade.cmd");
                    }
                }

                // Upgrade.txt is the master copy. When it is missing, Upgrade.cmd is left as it
                // is.
                if (!File.Exists(strInputPath))
                {
                    throw new Exception("File Upgrade.txt does not exist!");
                }

                string strSourceCmd = File.ReadAllText(strSourcePath);
                string strInputCmd = File.ReadAllText(strInputPath);

                // Upgrade.cmd is rewritten only when its text differs from Upgrade.txt, so a
                // matching file is not touched.
                if (!strInputCmd.Equals(strSourceCmd))
                {
                    //Update
                    File.WriteAllText(strSourcePath, "");
                    File.WriteAllText(strSourcePath, strInputCmd);
                    nlog.Info("Content of file Upgrade.txt was copied to Upgrade.cmd");
                }
            }
            catch (Exception ex)
            {
                // Every error here is only logged, so startup continues even when the upgrade
                // script could not be prepared.
                nlog.Error(string.Format("Napaka pri urejanju upgradeCmd datoteke: {0}", ex.Message));
            }
        }



    }


    public class LookupItem
    {
        public int Key { get; set; }
        public string Value { get; set; }
    }

    public static class Regions
    {
        public static string Navigation { get { return "NavigationRegion"; } }
        public static string Content { get { return "ContentRegion"; } }
    }
}
