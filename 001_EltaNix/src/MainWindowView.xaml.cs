/*
 * Code-behind for the main window. The constructor refreshes web API state, sets the title, checks
 * the disclaimer before first display and starts update checks: one-off on a fresh worker, then
 * repeated by a timer on the "bw" resource worker. The remaining handlers mostly forward to
 * MainWindowViewModel, taken from DataContext, or to static helpers, and usually reload
 * notifications afterwards. Two fields are shared across handlers. bw1 is used by
 * PreveriNovoVerzijo. DisclaimerOpened is set during startup and makes DXWindow_Activated restart
 * the process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Configuration;
using NLog;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.LayoutControl;
using System.IO;
using Newtonsoft.Json;
using DevExpress.Xpf.Grid;
using DevExpress.Mvvm.POCO;
using EltaNix.DialogViews;
using EltaNix.Common;
using EltaNix.Views;
using RestSharp;
using static EltaNix.Common.WebApiConnect;
using System.Threading;

namespace EltaNix
{
    public partial class MainWindow : DXWindow
   {
        /// <summary>
        /// Replaced in the constructor by the "bw" resource worker. From then on,
        /// PreveriNovoVerzijo and the timer ticks start that instance.
        /// </summary>
        BackgroundWorker bw1 = new BackgroundWorker();
        private static readonly NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set only by the startup disclaimer path. btnDisclaimer_Click shows the same dialog
        /// without setting it, so that dialog never triggers a restart.
        /// </summary>
        private bool DisclaimerOpened = false;

        public MainWindow()
        {
            // Any exception escaping the steps below is logged here. Every step after the failing
            // one is then skipped, which can leave the window without a title, disclaimer hook,
            // timer or resource worker.
            try
            {
                InitializeComponent();
                
                // This runs before the title and timers are set up. An exception here is logged
                // and the rest of the constructor still runs.
                try
                {
                    OsveziIzMAsterWebApi();
                }
                catch (Exception eApi)
                {
                    nlog.Error(eApi, "MainWindowViev_OsveziIzMAsterWebApi_Error");
                }

                // A missing "AppTitle" key makes ToString throw a NullReferenceException. The
                // outer catch then skips the disclaimer hook, the timer and the worker setup.
                Title = ConfigurationManager.AppSettings["AppTitle"].ToString();

                this.SourceInitialized += (s, a) =>
                {
                    // SourceInitialized fires when the window handle exists but before the window
                    // is shown. The splash screen is hidden first so the modal disclaimer is not
                    // covered by it.
                    if (!DataAccess.DisclaimerPotrjen("1"))
                    {
                        // Close SplashScreen
                        if (((MainWindowViewModel)(this.DataContext)).SplashScreenService.IsSplashScreenActive)
                        {
                            ((MainWindowViewModel)(this.DataContext)).SplashScreenService.HideSplashScreen();
                        }

                        var disc = new DialogViews.DisclaimerWindow() { Owner = this, DataContext = ViewModelSource.Create(() => new DisclaimerWindowViewModel()) };
                        disc.ShowDialog();
                        // The next Activated event sees this flag and relaunches the application
                        // after the disclaimer is closed.
                        DisclaimerOpened = true;
                    }
                };

                // Runs independently of bw1, on its own worker. It calls
                // PreveriNovoVerzijoAXIS(true) and then AppUpdateXpert.UpdateAppUpdate.
                PreveriCeSeZaceneNovaVerzija();

                try
                {
                    TimeSpan Interval = new TimeSpan();

                    SymCryptography sym = new SymCryptography();

                    // The setting holds encrypted text. Once decrypted it is parsed as minutes
                    // with the current culture, so a value of 30 gives a 30-minute interval. A
                    // missing key or unparsable value lands in the catch, leaving no timer while
                    // the constructor continues.
                    Interval = TimeSpan.FromMinutes(double.Parse(sym.Decrypt(ConfigurationManager.AppSettings["IntervalPreverjanjaNoveVerzijeVMinutah"].ToString())));

                    // A DispatcherTimer ticks on the UI thread, so each tick can safely check
                    // bw1.IsBusy before starting it.
                    System.Windows.Threading.DispatcherTimer dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
                    dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
                    dispatcherTimer.Interval = Interval;
                    dispatcherTimer.Start();
                }
                catch (Exception eTimer)
                {
                    nlog.Error(eTimer, "MainWindowViev_MainWindow_Timer_Error");
                }

                PreveriNovoVerzijo();

                // FindResource throws if no resource named "bw" exists. The outer catch handles
                // that.
                bw1 = (BackgroundWorker)FindResource("bw");

            }
            catch (Exception eMain)
            {
                nlog.Error(eMain, "MainWindowViev_MainWindow_Error");
            }
        }

        /// <summary>
        /// RunWorkerAsync throws InvalidOperationException on a busy worker. A tick that arrives
        /// while a check is still running is therefore skipped rather than queued.
        /// </summary>
        void PreveriNovoVerzijo()
        {
            if (!bw1.IsBusy)
            {
                bw1.RunWorkerAsync();
            }
        }

        void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            PreveriNovoVerzijo();
        }

        /// <summary>
        /// The method does nothing without a master PRTWPF_Web row. With one but an unreachable
        /// address, it only logs and still sets the global web API variables. When the address is
        /// reachable and a login row exists, it runs the licence transfer, the web API download and
        /// the e-mail confirmation check. It then asks the view model to re-check user
        /// registration. Return values of these calls are not inspected here.
        /// </summary>
        private void OsveziIzMAsterWebApi()
        {
            var db = mFunctions.SQLConnection();
            var Api = db.Table<PRTWPF_Web>().Where(t => t.isMaster == true).FirstOrDefault();
            if (Api != null)
            {
               if(!WebApiConnect.URLExists(Api.HttpAddress))
               {
                   nlog.Info("Ni povezave do WebApi");
               }
               else
               {
                // A login row is linked to the web API entry through PRTWPF_Web_Id, which matches
                // that entry's _id.
                var login = db.Table<PRTWPF_Web_Login>().Where(t => t.PRTWPF_Web_Id == Api._id).FirstOrDefault();
                if (login != null)
                {
                    Api_Register reg = new Api_Register();
                    reg.Username = login.UserName;

                    Api_Prenos_Licenc_Reply odgovor = new Api_Prenos_Licenc_Reply();
                    odgovor = WebApiConnect.WebApiPrenosLicenc(Api._id, reg);
                            bool izvozUspeli = DataAccess.WebApi_PrenesiNoveWebApi();
                            Api_Registracija_Licence_Reply odgvor = WebApiConnect.WebApiPreveriCeJeEmailPotrjen(Api._id, login.UserName);


                            ((MainWindowViewModel)(this.DataContext)).WebApiPreverjanjeRegistracijeUporabnika();
                    }
                }
                // Runs whenever a master row exists, whether the address was reachable or not.
                WebApiConnect.NastaviGlobalneWebApiSpremenljivke();
            }
        }

        /// <summary>
        /// Each culture button passes a fixed culture name ("sl", "en", "hr", "sr-Latn-RS",
        /// "mk-MK") to App.ChangeCulture.
        /// </summary>
        private void sloCultureButton_Click(object sender, RoutedEventArgs e)
        {
            App.ChangeCulture("sl");
        }

        private void engCultureButton_Click(object sender, RoutedEventArgs e)
        {
            App.ChangeCulture("en");
        }

        private void croCultureButton_Click(object sender, RoutedEventArgs e)
        {
            App.ChangeCulture("hr");
        }

        private void serbCultureButton_Click(object sender, RoutedEventArgs e)
        {
            App.ChangeCulture("sr-Latn-RS");
        }

        private void macedonianCultureButton_Click(object sender, RoutedEventArgs e)
        {
            App.ChangeCulture("mk-MK");
        }

        /// <summary>
        /// The theme is saved and applied only when the new name differs from the active one.
        /// Re-selecting the current theme, for example through the SelectedIndex set in
        /// comboTheme_Loaded, therefore does not rewrite the setting.
        /// </summary>
        private void ComboBoxEdit_EditValueChanging(object sender, EditValueChangingEventArgs e)
        {
            try
            {
                if (e.NewValue != null && e.NewValue.ToString() != DevExpress.Xpf.Core.ThemeManager.ActualApplicationThemeName)
                {
                    mFunctions.UpdateWpfSettings("ThemeName", e.NewValue.ToString());
                    mFunctions.UpdateTheme();
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "MainWindowViev_ComboBoxEdit_EditValueChanging_Error");
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Keeps only the themes listed in App.appSupportedThemes, in Theme.Themes order, then
        /// selects the active one. For a filtered list [A, B, C] with B active, the loop stops at i
        /// = 1. If the active theme was filtered out, found stays false and no item is selected.
        /// </summary>
        private void comboTheme_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var themes = new List<Theme>();
                foreach (var theme in Theme.Themes)
                {
                    if (App.appSupportedThemes.Contains(theme.Name))
                    {
                        themes.Add(theme);
                    }
                }
                ((ComboBoxEdit)sender).ItemsSource = themes;
                int i = 0;
                bool found = false;
                foreach (var theme in themes)
                {
                    if (theme.Name == DevExpress.Xpf.Core.ThemeManager.ActualApplicationThemeName)
                    {
                        found = true;
                        break;
                    }
                    i++;
                }
                if(found)
                {
                    (sender as ComboBoxEdit).SelectedIndex = i;
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "MainWindowViev_comboTheme_Loaded_Error");
            }
        }

        private void flyoutControl_Opened(object sender, EventArgs e)
        {
        }

        private void txtXpertDB_Loaded(object sender, RoutedEventArgs e)
        {
            ((TextEdit)sender).Text = ((MainWindowViewModel)(this.DataContext)).XpertDB;
        }

        private void btnIzberiDat_Click(object sender, RoutedEventArgs e)
        {
            ((MainWindowViewModel)(this.DataContext)).XpertDBLokacija();
        }

        /// <summary>
        /// This handler, btnBackup_Click and btnRestore_Click each delegate to the view model first
        /// and only then close the settings flyout.
        /// </summary>
        private void btnDBDefault_Click(object sender, RoutedEventArgs e)
        {
            ((MainWindowViewModel)(this.DataContext)).XpertDBLokacijaDefault();
            flyoutControl.IsOpen = false;
        }

        private void btnBackup_Click(object sender, RoutedEventArgs e)
        {
            ((MainWindowViewModel)(this.DataContext)).BackupDB();
            flyoutControl.IsOpen = false;
        }

        private void btnRestore_Click(object sender, RoutedEventArgs e)
        {
            ((MainWindowViewModel)(this.DataContext)).RestoreDB();
            flyoutControl.IsOpen = false;
        }

        /// <summary>
        /// Records the current view name on the App instance. appBarButtonHelp_Click reads App view
        /// state like this to build the help link.
        /// </summary>
        private void DXWindow_Loaded(object sender, RoutedEventArgs e)
        {
            (System.Windows.Application.Current as App).trenView = "MainView";
        }

        /// <summary>
        /// Opened on request without setting DisclaimerOpened, so closing this dialog does not
        /// restart the application.
        /// </summary>
        private void btnDisclaimer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var disc = new DialogViews.DisclaimerWindow() { Owner = this, DataContext = ViewModelSource.Create(() => new DisclaimerWindowViewModel()) };
                disc.ShowDialog();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "MainWindowViev_btnDisclaimer_Click_Error");
            }
        }

        /// <summary>
        /// Runs on a worker thread. The thread culture is switched to "sl" for the version check
        /// and restored in finally, so the pooled thread keeps its previous culture.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            CultureInfo current = System.Threading.Thread.CurrentThread.CurrentCulture;

            try
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("sl");

                bool noNew = DataAccess.PreveriNovoVerzijoAXIS(false);
            }
            catch (Exception Baggroundwork)
            {
                nlog.Error(Baggroundwork, "MainWindowViev_BackgroundWorker_DoWork_Error");
                MessageBox.Show(Baggroundwork.Message);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = current;
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // RunWorkerCompleted is raised on the thread that called RunWorkerAsync, here the
                // UI thread. That is why the view model can be touched directly when reloading
                // notifications.
                if (e.Error != null)
                {
                    MessageBox.Show(e.Error.Message);
                }
                else
                {
                    ((MainWindowViewModel)(this.DataContext)).PreberiNotifikacije();
                }
            }
            catch (Exception bw_workerComp)
            {
                nlog.Error(bw_workerComp, "MainWindowViev_BackgroundWorker_RunWorkerCompleted_Error");
            }
        }

        /// <summary>
        /// Any exception from the update is logged only; no message is shown to the user.
        /// </summary>
        private void btnUpdateApp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                nlog.Info("Update aplikacije");
                AppUpdateXpert.UpdateApp();
            }
            catch (Exception updApp)
            {
                nlog.Error(updApp, "MainWindowViev_btnUpdateApp_Click_Error");
            }
        }

        /// <summary>
        /// A fresh worker is created on every call, so this check shares no state with bw1 and its
        /// IsBusy is false at that point.
        /// </summary>
        void PreveriCeSeZaceneNovaVerzija()
        {
            BackgroundWorker BgWorker = new BackgroundWorker();
            BgWorker.DoWork += new DoWorkEventHandler(bfWorker_DoWork);
            BgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BgWorker_RunWorkerCompleted);

            if (!BgWorker.IsBusy)
            {
                BgWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Notifications are reloaded even if the worker ended with an error, because e.Error is
        /// not checked here.
        /// </summary>
        private void BgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                ((MainWindowViewModel)(this.DataContext)).PreberiNotifikacije();
            }
            catch (Exception bgwork)
            {
                nlog.Error(bgwork, "MainWindowViev_BgWorker_RunWorkerCompleted_Error");
            }
        }

        /// <summary>
        /// Same culture switch as BackgroundWorker_DoWork, but it passes true and then calls
        /// UpdateAppUpdate. An exception from the version check skips UpdateAppUpdate.
        /// </summary>
        private void bfWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            CultureInfo current = System.Threading.Thread.CurrentThread.CurrentCulture;

            try
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("sl");

                bool noNew = DataAccess.PreveriNovoVerzijoAXIS(true);

                AppUpdateXpert.UpdateAppUpdate();
            }
            catch (Exception eBgworker)
            {
                nlog.Error(eBgworker, "MainWindowViev_bfWorker_DoWork_Error");
                MessageBox.Show(eBgworker.Message);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = current;
            }
        }

        /// <summary>
        /// The notification flyout is closed before the modal list opens. The list is reloaded
        /// after the dialog returns so the main window reflects any changes made in it.
        /// </summary>
        private void btnVseNotifikacije_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                flyoutControlNotif.IsOpen = false;

                PRTWPFNotifikacije_Window allNotif = new PRTWPFNotifikacije_Window() { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner, DataContext = ViewModelSource.Create(() => new PRTWPFNotifikacije_WindowViewModel()) };
                allNotif.ShowDialog();

                ((MainWindowViewModel)(this.DataContext)).PreberiNotifikacije();
            }
            catch (Exception nmodgled)
            {
                nlog.Error(nmodgled, "MainWindowViev_btnVseNotifikacije_Click_Error");
                MessageBox.Show(nmodgled.Message);
            }
        }

        /// <summary>
        /// Checked stores "0" and Unchecked stores "1" under JezikDokumenta. Each handler writes
        /// only when the stored value differs, then refreshes App's public variables.
        /// </summary>
        private void togleJezikPodatkov_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                string pJezikDokumenta = ((App)System.Windows.Application.Current).wpf.JezikDokumenta;
                
                if (pJezikDokumenta != "0")
                {
                    mFunctions.UpdateWpfSettings("JezikDokumenta", "0");
                    App.UpdatePublicSpremenljivke();
                }
            }
            catch (Exception erlang)
            {
                nlog.Error(erlang, "MainWindowViev_togleJezikPodatkov_Checked_Error");
                MessageBox.Show(erlang.Message);
            }
        }

        private void togleJezikPodatkov_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                string pJezikDokumenta = ((App)System.Windows.Application.Current).wpf.JezikDokumenta;
                if (pJezikDokumenta != "1")
                {
                    mFunctions.UpdateWpfSettings("JezikDokumenta", "1");
                    App.UpdatePublicSpremenljivke();
                }
            }
            catch (Exception jezikP)
            {
                nlog.Error(jezikP, "MainWindowViev_togleJezikPodatkov_Unchecked_Error");
                MessageBox.Show(jezikP.Message);
            }
        }

        private void btnWebAPI_Click(object sender, RoutedEventArgs e)
        {
            OdpriFormoZaRegistracijo(false);
        }

        private void appBarRegistration_Click(object sender, RoutedEventArgs e)
        {
            OdpriFormoZaRegistracijo(false);
        }

        /// <summary>
        /// Every caller opens the form read-only. Only btnNakup_Click passes true, which makes the
        /// view model open its purchase tab. After the dialog closes, a token is requested for the
        /// master web API entry if one exists. Registration is re-checked and the global web API
        /// variables are set in every case.
        /// </summary>
        private void OdpriFormoZaRegistracijo(bool OdpriTabNakup)
        {
            try
            {
                RegisterUserView rv = new RegisterUserView() { Owner = this };
                RegisterUserViewModel rvm = ViewModelSource.Create(() => new RegisterUserViewModel());
                rvm.isReadonly = true;
                if (OdpriTabNakup)
                {
                    rvm.OdpriTabNakup = true;
                }
                rv.DataContext = rvm;
                rv.Height = 900;
                rv.Width = 700;
                rv.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                rv.WindowState = WindowState.Normal;

                rv.ShowDialog();

                var db = mFunctions.SQLConnection();
                var Api = db.Table<PRTWPF_Web>().Where(s => s.isMaster == true).FirstOrDefault();
                // The connection is closed before the token request, which works from the master
                // entry's _id alone.
                db.Close();
                if (Api != null)
                {
                    bool webapi = WebApiConnect.WebApiGetToken(Api._id);
                }
                ((MainWindowViewModel)(this.DataContext)).WebApiPreverjanjeRegistracijeUporabnika();
                WebApiConnect.NastaviGlobalneWebApiSpremenljivke();
            }
            catch (Exception ex)
            {
                nlog.Error(ex,"appBarRegistration_Click_Error");
            }
        }

        /// <summary>
        /// Starts a new process from the application's own assembly location and shuts the current
        /// one down. The flag is cleared afterwards so a later activation before exit does not
        /// start a second process.
        /// </summary>
        private void DXWindow_Activated(object sender, EventArgs e)
        {
            if (DisclaimerOpened)
            {
                System.Diagnostics.Process.Start(System.Windows.Application.ResourceAssembly.Location);
                System.Windows.Application.Current.Shutdown();
                DisclaimerOpened = false;
            }
        }

        private void hypLinkErrorLog_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ErrorLogView errLogV = new ErrorLogView() { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner,WindowState = WindowState.Normal };
                errLogV.ShowDialog();
            }
            catch(Exception errLog)
            {
                nlog.Error(errLog.Message);
                MessageBox.Show(errLog.Message);
            }

        }

        /// <summary>
        /// Only a focused row with a nonzero _idXPERT is confirmed. A null row or an id of 0 is
        /// ignored. A row of another type makes the cast throw, which is logged and shown.
        /// </summary>
        private void gcNotifikacije_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                GridControl grid = (GridControl)sender;
                Notifikacje nastavitev = (Notifikacje)grid.GetFocusedRow();
                if ((nastavitev != null) && (nastavitev._idXPERT != 0))
                {
                    DataAccess.PotrdiNotifikacije(nastavitev._idXPERT);
                    ((MainWindowViewModel)(this.DataContext)).PreberiNotifikacije();
                }
            }
            catch (Exception nerr)
            {
                nlog.Error(nerr, "gcNotifikacije_MouseDoubleClick");
                MessageBox.Show(nerr.Message);
            }
        }

        private void btnNakup_Click(object sender, RoutedEventArgs e)
        {
            OdpriFormoZaRegistracijo(true);
        }

        /// <summary>
        /// The help reference comes from the first entry of App.trenViewL, or from
        /// App.curView.MainView when that list is empty. The decrypted setting is a format string:
        /// {0} receives the culture and {1} receives "&amp;Oznaka=X", for example
        /// "&amp;Oznaka=MainView", or nothing when the reference is empty.
        /// </summary>
        private void appBarButtonHelp_Click(object sender, RoutedEventArgs e)
        {
            ProcessStartInfo start = new ProcessStartInfo();
            Process processStarter = new Process();

            try
            {
                string Oznaka = string.Empty;

                if ((System.Windows.Application.Current as App).trenViewL.Count > 0)
                {
                    var trenView = (System.Windows.Application.Current as App).trenViewL;
                    Oznaka = trenView.FirstOrDefault();
                }
                else
                {
                    Oznaka = App.curView.MainView.ToString();
                }
                SymCryptography sym = new SymCryptography();

                start.FileName = string.Format(sym.Decrypt(ConfigurationManager.AppSettings["XpertHelpLink"].ToString()),
                                                (System.Windows.Application.Current as App).pCulture,
                                                Oznaka == string.Empty ? "" : string.Format("&Oznaka={0}",Oznaka));

                processStarter.StartInfo = start;
                processStarter.Start();
            }
            catch (Exception hlp)
            {
                nlog.Error(hlp, "appBarButtonHelp_Click");
                MessageBox.Show(hlp.Message);
            }
            finally
            {
                // Close and Dispose release this Process object's resources only. They do not end
                // the program that Start launched.
                processStarter.Close();
                processStarter.Dispose();
            }
        }

        private void hypRebuildIndeksov_Click(object sender, RoutedEventArgs e)
        {
            // The index rebuild runs only when the user answers OK. Cancel, or closing the box,
            // leaves the indexes untouched.
            if (MessageBoxResult.OK == System.Windows.MessageBox.Show(EltaNix.Properties.Resources.RebuildIndeksovVprasanje, EltaNix.Properties.Resources.RebuildIndeksovMsgBoxHeader, MessageBoxButton.OKCancel, MessageBoxImage.Question))
            {
                ((MainWindowViewModel)(this.DataContext)).RebuildIndeksov();
            }
        }
    }
}
