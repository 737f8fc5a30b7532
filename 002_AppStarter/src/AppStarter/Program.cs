/*
 * Decides how to update and start the configured application. Main first loads translation
 * settings, then checks whether another copy of the starter or the target application is already
 * running, waiting a few seconds for the target to close. If something is still running, it skips
 * the update and starts the application directly. Otherwise it reads the command line (no
 * arguments, a target folder, or a source plus an update type and credentials), checks the source
 * and opens FrmMain to do the update. OnProcessExit runs when the process ends and unpacks
 * replacement files for the starter and its libraries.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using LibCommon;


namespace AppStarter
{
    static class Program 
    {
        /// <summary>
        /// Sleeps one second, then scans all processes and returns the index of the last one whose
        /// name equals sWitoutExe, or -1 if there is none; each call takes a fresh snapshot, so
        /// repeated calls act as a polling wait.
        /// </summary>
        private static int CheckIfExeIsRunning(string sWitoutExe)
        {
            System.Threading.Thread.Sleep(1000);
            Process[] processes = Process.GetProcesses();
            int iIndex = -1;
            for (int i = 0; i < processes.Length; i++)
            {
                try { if (processes[i].ProcessName == sWitoutExe) iIndex = i; }
                catch (InvalidOperationException) { } // it ended after GetProcesses: Mono reads the name late
            }
            return iIndex;
        }

        [STAThread]
        static void Main(string[] args)
        {
            // Registered first so that every Environment.Exit call here and in FrmMain runs
            // OnProcessExit.
            AppDomain.CurrentDomain.ProcessExit += new EventHandler(OnProcessExit);
            AS_Util.SetCultureToThread();

            // Default UI language, used when the Language setting is null.
            string sLanguage = "sl-SI";


            if (AppStarter.Properties.Settings.Default.Language !=null)
            {
                sLanguage = AppStarter.Properties.Settings.Default.Language;
            }



            bool  processIsRunning = false;
      
            string sProductName = Application.ProductName;
            // Translations are read from a CSV named after the product, e.g. a product named
            // AppStarter uses AppStarter.csv.
            string sCsvFile = sProductName + ".csv";
            LibCommon.TransLib.FilePath = sCsvFile; 
            // Only the part of the culture name before the hyphen is used, so "sl-SI" becomes
            // "sl"; a name without a hyphen, or one starting with a hyphen (index 0), is kept as
            // it is.
            int i = sLanguage.IndexOf('-');
            if (i > 0) sLanguage = sLanguage.Substring(0,i);
            LibCommon.TransLib.Language = sLanguage;

            LibCommon.TransLib.Trans("test");
            Process currentProcess = Process.GetCurrentProcess();

            // Detects other instances of the starter: a single match with a different Id, or more
            // than one match, counts as already running.
            Process[] runningProcesses = Process.GetProcessesByName(Application.ProductName);

            //if there is more then one instance running
            if (runningProcesses.Length == 1)
            {
                if (runningProcesses[0].Id != currentProcess.Id)
                {
                    processIsRunning = true;
                }
            }
            else if (runningProcesses.Length > 1)
            {
                processIsRunning = true;
            }

            string sApplication = Application.StartupPath + "\\" + AppStarter.Properties.Settings.Default.ApplicationName;
            int iWait =0;

            string sRunApp = AppStarter.Properties.Settings.Default.ApplicationName;
            System.Threading.Thread.Sleep(1000);
            // Process names carry no extension, so the configured file name is reduced, e.g.
            // Client.exe becomes Client.
            string sWitoutExe = sRunApp.Replace(".exe", "");

            // One-off initial scan, taken after a one-second pause.
            Process[] processes = Process.GetProcesses();
            int iIndex = -1;
            for (int j = 0; j < processes.Length; j++)
            {
                try { if (processes[j].ProcessName == sWitoutExe) iIndex = j; }
                catch (InvalidOperationException) { } // it ended after GetProcesses: Mono reads the name late
            }

            // Up to four further checks, each after a one-second pause, give a running application
            // about four more seconds to exit; if it is still found after the fourth check, the
            // starter treats it as running.
            if (iIndex > -1)
            {
                iIndex = CheckIfExeIsRunning(sWitoutExe);
            }
            if (iIndex > -1)
            {
                iIndex = CheckIfExeIsRunning(sWitoutExe);
            }
            if (iIndex > -1)
            {
                iIndex = CheckIfExeIsRunning(sWitoutExe);
            }
            if (iIndex > -1)
            {
                iIndex = CheckIfExeIsRunning(sWitoutExe);
            }

            if (iIndex > -1) 
            {
                processIsRunning = true;
            }

          
            if (!processIsRunning)
            {
                runningProcesses = Process.GetProcessesByName(sRunApp);

                // The .exe suffix is dropped only when the name with it matches no process.
                if (runningProcesses.Length == 0) sRunApp = sRunApp.Replace(".exe", "");

                runningProcesses = Process.GetProcessesByName(sRunApp);

                // iWait grows by 500 on each pass, so the error message appears on the ninth
                // check, about four seconds after the first, and the starter then exits.
                while (runningProcesses.Length != 0)
                {

                    if (iWait == 4000)
                    {
                        string sMessage = string.Format( LibCommon.TransLib.Trans("Napaka pri zagonu, proces: {0} je še vedno aktiven. Poskusite ga prekiniti ročno in ponovno zaženite applikacijo. Kontaktirajte administratorja.") , AppStarter.Properties.Settings.Default.ApplicationName);
                        MessageBox.Show(sMessage);
                        System.Environment.Exit(-1);
                    }

                    iWait = iWait + 500;
                    System.Threading.Thread.Sleep(500);
                    runningProcesses = Process.GetProcessesByName(sRunApp);
                }
            }
            string sSource = null;
            string sUpdateType = null;
            string sUser = null;
            string sPassword = null;
            string sDir = null;
            string sProxy = "";
            // Without arguments, only a usage hint is shown, and Main returns without updating or
            // starting anything.
            if (args.Length == 0)
            {
                 MessageBox.Show( LibCommon.TransLib.Trans( "Uporaba programa\nvhodni parameter: pot do ciljne mape") , "AppStarter", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (args.Length == 1)
            {
                // A single argument is the target folder; the update source comes from the
                // UpdateFolder setting, and the WCF transport is always used.
                string sTargetDir = args[0];              

                
                sSource = AppStarter.Properties.Settings.Default.UpdateFolder;

                enumTypeOver enumType = enumTypeOver.WCF;

                
                sUser = "<USER>";
                sPassword = "<PASSWORD>";

                // The UserPass setting, in the form user;password, replaces the default
                // credentials only when it splits into at least two parts; any extra parts are
                // ignored.
                string passwd = AppStarter.Properties.Settings.Default.UserPass;
                if (String.IsNullOrEmpty(passwd) == false)
                {
               
                        string[] sParts = passwd.Split(';');
                        if (sParts.Length > 1)
                        {
                            sUser = sParts[0];
                            sPassword = sParts[1];
                        }
                }

                // The target folder is created up front, even when the update is skipped below.
                if (!Directory.Exists(sTargetDir))
                {
                    Directory.CreateDirectory(sTargetDir);
                }

                // When the application or another starter is still running, the update is skipped:
                // the application is started from the target folder (or the starter's folder if
                // the target is empty) and the process exits.
                if (processIsRunning)
                {
                    
                        string sAppDir = sTargetDir;
                        if (string.IsNullOrEmpty(sAppDir))
                        {
                            sAppDir = Application.StartupPath;
                        }


                        sApplication = sAppDir + "\\" + AppStarter.Properties.Settings.Default.ApplicationName;
                        if (System.IO.File.Exists(sApplication))
                        {
                            ProcessStartInfo info = new ProcessStartInfo(sApplication);
                            info.Arguments = "EdFGtr45#EWSde false";

                            Process process = Process.Start(info);
                       
                    }
                    else
                        {
                            MessageBox.Show(string.Format(LibCommon.TransLib.Trans("Napaka, datoteke {0} ni v mapi. Preverite konfiguracijo posodobitve."), sApplication));
                    }

                    Environment.Exit(-1);
                }


                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // FrmMain receives the raw target folder, which becomes its destination folder.
                Application.Run(new FrmMain(sSource, enumType, sUser, sPassword, sDir, sProxy, sTargetDir));


            }          
            
            
          else if (args.Length >1)
            {
                // With two or more arguments, args[0] is the update source and args[1] is the
                // integer value of enumTypeOver; the remaining arguments depend on the transport.
                sSource = args[0];
                sUpdateType = args[1];
                enumTypeOver enumType = (enumTypeOver)Convert.ToInt32(sUpdateType);
                bool bError = false;

               
                    if (processIsRunning)
                    {

                        // In this mode the application is looked for in the source folder itself,
                        // falling back to the starter's folder when args[0] is empty.
                        string sAppDir = sSource;
                        if (string.IsNullOrEmpty(sAppDir))
                        {
                            sAppDir = Application.StartupPath;
                        }


                        sApplication = sAppDir + "\\" + AppStarter.Properties.Settings.Default.ApplicationName;
                        if (System.IO.File.Exists(sApplication))
                        {
                            ProcessStartInfo info = new ProcessStartInfo(sApplication);
                            info.Arguments = "EdFGtr45#EWSde false";

                            Process process = Process.Start(info);

                        }
                        else
                        {
                        MessageBox.Show(string.Format(LibCommon.TransLib.Trans("Napaka, datoteke {0} ni v mapi. Preverite konfiguracijo posodobitve."),sApplication));                    
                    }

                        Environment.Exit(-1);


                    }



                // FTP expects five arguments: host, type, user, password and remote folder. The
                // connection and the folder are tested before the form opens, and any failure
                // shows the error and skips the update.
                if (enumType == enumTypeOver.FTP)
                {
                    sUser = args[2];
                    sPassword = args[3];
                    sDir = args[4];


                    FTPLib.FTP f = new FTPLib.FTP();

                    try
                    {
                        f.Connect(sSource, sUser, sPassword);
                        f.ChangeDir(sDir);
                        f.Disconnect();
                       
                    }
                    catch(Exception er)
                    {
                        f.Disconnect();
                        AS_Util.ShowMessage(LibCommon.TransLib.Trans("Napaka, FTP mesto ni dosegljivo:") + " " + er.Message);
                       
                       bError = true;
                    }
                    if (!bError)
                    {
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);
                        Application.Run(new FrmMain(sSource, enumTypeOver.FTP, sUser, sPassword, sDir, sProxy,""));
                    }
                    else Application.Exit();
                }
                else if (enumType == enumTypeOver.NetworkDrive)
                {

                    // A missing network source folder is created; the second check reports the
                    // case where it still does not exist.
                    if (!Directory.Exists(sSource))
                    {
                        Directory.CreateDirectory(sSource);

                    }

                    if (!Directory.Exists(sSource))
                    {
                        MessageBox.Show( LibCommon.TransLib.Trans("Začetna mapa ne obstaja."), "AppStarter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            bError = true;
                    }
                    if (!bError)
                    {
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);
                        // FrmMain gets an empty target, so files are copied into the starter's own
                        // folder.
                        Application.Run(new FrmMain(sSource, enumTypeOver.NetworkDrive, sUser, sPassword, sDir, sProxy,""));
                    }
                    else Application.Exit();
                }
                else if (enumType == enumTypeOver.Http) //HTTP
                {

                    // HTTP takes the user and password from args[2] and args[3], and an optional
                    // proxy from args[4].
                    sUser = args[2];
                    sPassword = args[3];
                    if (args.Length > 4) sProxy = args[4]; //proxy
                    if (!bError)
                    {
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);
                        Application.Run(new FrmMain(sSource, enumTypeOver.Http, sUser, sPassword, sDir, sProxy,""));
                    }
                    else Application.Exit();
                }
                else if (enumType == enumTypeOver.WCF)// WCF
                {

                    sUser = args[2];
                    sPassword = args[3];
                    if (args.Length > 4) sProxy = args[4]; //proxy
                    if (!bError)
                    {
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);
                        Application.Run(new FrmMain(sSource, enumTypeOver.WCF, sUser, sPassword, sDir, sProxy,""));
                    }
                    else Application.Exit();
                }
                
                
            }
        }

        /// <summary>
        /// Runs when the process exits. Each of the three known .myzip archives in the starter's
        /// base folder is unpacked to a matching .replace file and then deleted, and Upgrade.cmd is
        /// started once if at least one archive was found.
        /// </summary>
        static void OnProcessExit(object sender, EventArgs e)
        {
            bool bNewLoader = false;            
            string sAppStartDir = System.AppDomain.CurrentDomain.BaseDirectory;

            // AppStarter part
            string sAppStarterFile  = sAppStartDir + "AppStarter.exe.myzip";
            if (File.Exists(sAppStarterFile ))
            {
                AS_Util.DecompresFile(sAppStarterFile, sAppStartDir + "AppStarter.replace");
                // The archive is deleted after unpacking so the same update is not unpacked again
                // on a later exit.
                File.Delete(sAppStarterFile);
                bNewLoader = true;
            }

            // FTP part
            string sFTPFile = sAppStartDir + "ftp.dll.myzip";
            if (File.Exists(sFTPFile))
            {
                AS_Util.DecompresFile(sFTPFile, sAppStartDir + "ftp.replace");
                File.Delete(sFTPFile);
                bNewLoader = true;
            }

            // Library part
            string sLibraryFile = sAppStartDir + "LibCommon.dll.myzip";
            if (File.Exists(sLibraryFile))
            {
                AS_Util.DecompresFile(sLibraryFile, sAppStartDir + "LibCommon.replace");
                File.Delete(sLibraryFile);
                bNewLoader = true;
            }


            // Process.Start does not wait for the script, so the exit continues while it runs.
            if (bNewLoader ) System.Diagnostics.Process.Start("Upgrade.cmd");

        }
    }
}
