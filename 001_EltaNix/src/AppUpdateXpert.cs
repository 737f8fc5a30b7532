/*
 * Runs the application's self-update through an external AppStarter executable in the application
 * folder. Connection values are read from app settings and decrypted. ChackIfNewVersion loads
 * AppStarter.exe by reflection and calls its CheckNewVersion, while UpdateApp starts AppStarter as
 * a separate process and shuts this application down. ChackNewVersionBacgroud runs the check and
 * then UpdateAppUpdate on a BackgroundWorker; UpdateAppUpdate waits for AppStarter to exit and
 * unpacks gzip ".myzip" replacements. The static bPreverjanjeRuning flag is shared by these paths,
 * and the setting ZazeniAppStarter set to "0" turns off the check, the update and the unpacking.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Reflection;
using EltaNix.Properties;
using System.IO.Compression;
using System.ComponentModel;
using System.IO;

namespace EltaNix
{
    public class AppUpdateXpert
    {
        private static readonly NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Set while a check is running; while it is true, ChackIfNewVersion returns false at once
        /// and ChackNewVersionBacgroud does not start its worker.
        /// </summary>
        private static bool bPreverjanjeRuning = false;
        public struct HttpSettings
        {
            public string Http_User;
            public string Http_Password;
            public string Http_URL;
            public string WEBProxy;
        }
        /// <summary>
        /// Each of the four values is passed through SymCryptography.Decrypt; if a key is missing,
        /// the AppSettings indexer returns null and the ToString call throws
        /// NullReferenceException.
        /// </summary>
        public static HttpSettings getHttpSettings()
        {
            HttpSettings s = new HttpSettings();
            SymCryptography cr = new SymCryptography();
            string okno = "0";
            try
            {
                okno = ConfigurationManager.AppSettings["okno"].ToString();
            }
            catch (Exception)
            {
                okno = "1";
            }
            s.Http_Password = cr.Decrypt(ConfigurationManager.AppSettings["Http_Password"].ToString());
            s.Http_URL = cr.Decrypt(ConfigurationManager.AppSettings["Http_URL"].ToString());
            s.Http_User = cr.Decrypt(ConfigurationManager.AppSettings["Http_User"].ToString());
            s.WEBProxy = cr.Decrypt(ConfigurationManager.AppSettings["WEBProxy"].ToString());
            return s;
        }

        /// <summary>
        /// Ta funkcija počakaj na uspeh da vrne nazaj
        /// Ko se konča lahko kliče uporabnik UpadeteApp
        /// </summary>
        public static bool ChackIfNewVersion(bool bShowMessage)
        {
            if (bPreverjanjeRuning == true) return false;
            if (bPreverjanjeRuning == false)
                bPreverjanjeRuning = true;
            // The value "0" disables the check, so false is returned before any settings are read
            // or AppStarter is loaded.
            if (ConfigurationManager.AppSettings["ZazeniAppStarter"].ToString().Equals("0"))
                return false;
            HttpSettings s = getHttpSettings();
            // A null value, or an empty URL, ends the check with false before AppStarter.exe is
            // loaded.
            if (s.Http_Password == null || s.Http_URL == null || s.Http_User == null || s.Http_URL == "") return false;

            string metoda = "0";
            // This loads outside the try below, so a missing AppStarter.exe throws to the caller;
            // on the background path bgWorker_DoWork catches it and shows it in a message box.
            Assembly assembly = Assembly.LoadFile(System.Windows.Forms.Application.StartupPath + "\\AppStarter.exe");
            Type startertype = null;
            object[] constuctorarray = null;
            metoda = "1";
            if (metoda == "1")
            {
                // The updater is built with a four-argument constructor: URL, user, password, and
                // at index 3 the empty string assigned below.
                startertype = assembly.GetType("AppStarter.AppHttpUpdater");
                constuctorarray = new object[4];
                constuctorarray[3] = s.Http_URL;
            }
            else
            {
                startertype = assembly.GetType("AppStarter.AppWCFUpdater");
                constuctorarray = new object[4];
            }
            constuctorarray[0] = s.Http_URL;
            constuctorarray[1] = s.Http_User;
            constuctorarray[2] = s.Http_Password;
            constuctorarray[3] = "";
            // CheckNewVersion is looked up by name and called with one argument, the constant
            // true.
            MethodInfo methodCheck = startertype.GetMethod("CheckNewVersion");
            object[] Paramsvalues = new object[1];
            Paramsvalues[0] = true;
            //instantiate a type object of Culture class
            System.Globalization.CultureInfo cul = new System.Globalization.CultureInfo("sl");
            //instantiate an object
            Object obj = Activator.CreateInstance(startertype, System.Reflection.BindingFlags.Default,
                                           null, constuctorarray, cul);
            //Invoking the method
            object rez = null;
            // An exception raised inside CheckNewVersion comes wrapped in
            // TargetInvocationException; it is logged, the flag is cleared and false is returned.
            try
            {
                rez = methodCheck.Invoke(obj, Paramsvalues);
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "ChackIfNewVersion");
                bPreverjanjeRuning = false;
                return false;
            }
            // Convert.ToBoolean turns a null result into false and a boxed bool into its own
            // value.
            bool bres = Convert.ToBoolean(rez);
            bPreverjanjeRuning = false;
            return bres;
        }


        /// <summary>
        /// Programček za posodabljanje je zaznal, da obstaja posodobitev
        /// </summary>
        public static void UpdateApp()
        {
            HttpSettings s = getHttpSettings();
            int Verzija;
            string Varinat = "1";
            if (ConfigurationManager.AppSettings["ZazeniAppStarter"].ToString().Equals("0"))
                return;
            //Program za posodabljanje
            Varinat = "1";
            // Varinat is "1" here, so Verzija is 3, and that number becomes AppStarter's second
            // command-line argument.
            if (Varinat == "1")
                Verzija = 3;
            else
                Verzija = 4;
            string AppStarterAppName = "AppStarter";
            string AppName = AppDomain.CurrentDomain.FriendlyName.Replace(".exe", "");


            // If AppStarter is already running, the user is asked first; Yes kills every running
            // instance, No abandons the update.
            Process[] proc = Process.GetProcessesByName(AppStarterAppName);
            if (proc.Length > 0)
                if (System.Windows.Forms.MessageBox.Show(Resources.PosodobitevProcesPosodobitveJeZagnan, Resources.PosodobitevProcesMsgBoxTitle,
                     System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
                {
                    for (int i = proc.Length; i > 0; i--) //Ubij proces za posodabljanje
                    {
                        proc[i - 1].Kill();
                    }
                }
                else
                    return;

            string PotPosodabljalnika = System.Windows.Forms.Application.StartupPath + "\\" + AppStarterAppName + ".exe";



            ProcessStartInfo pinfo = new ProcessStartInfo(PotPosodabljalnika);
            // Arguments are joined with single spaces in this order: URL, version, user, password;
            // for example "url 3 user pass".
            pinfo.Arguments = s.Http_URL + " " + Verzija.ToString() + " " + s.Http_User + " " + s.Http_Password;
            pinfo.UseShellExecute = false;
            // The updater is started before Shutdown, so it keeps running after this application
            // exits; with UseShellExecute false the executable is started directly.
            Process.Start(pinfo);

            System.Windows.Application.Current.Shutdown();  //Zampre celuto aplikacijo
        }

        /// <summary>
        /// A new worker is created on each call; bShowMessage reaches DoWork as e.Argument.
        /// </summary>
        public static void ChackNewVersionBacgroud(Boolean bShowMessage)
        {
            BackgroundWorker bgWorker = new BackgroundWorker();
            bgWorker.DoWork += bgWorker_DoWork;
            if (bPreverjanjeRuning == false)
                bgWorker.RunWorkerAsync(bShowMessage);
        }
        /// <summary>
        /// The check's result is not used: UpdateAppUpdate runs after every check that does not
        /// throw. The finally block clears the flag even when the check failed.
        /// </summary>
        private static void bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                ChackIfNewVersion((bool)e.Argument);
                UpdateAppUpdate();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(string.Format(Resources.PosodobitevProcesPreverjanjeNiUspelo, ex.Message));
            }
            finally
            {
                bPreverjanjeRuning = false;
            }
        }


        public static void UpdateAppUpdate()
        {
            if (ConfigurationManager.AppSettings["ZazeniAppStarter"].ToString().Equals("0"))
                return;
            //Počakaj da se AppStarter popolnoma zapre
            Process[] procAs = Process.GetProcessesByName("AppStarter");
            // Polls every 500 ms; waitToKill takes the values 500, 1000 … 4500 inside the loop, so
            // there are at most nine sleeps (4.5 s). Unpacking goes ahead even if AppStarter is
            // still running.
            int waitToKill = 500;
            while ((procAs.Length > 0) && (waitToKill < 5000))
            {
                System.Threading.Thread.Sleep(500);
                waitToKill = waitToKill + 500;
                procAs = Process.GetProcessesByName("AppStarter");
            }
            // File names are appended straight onto BaseDirectory, which relies on its trailing
            // separator.
            String aAppExecutablePath = AppDomain.CurrentDomain.BaseDirectory;
            string isLokalni = aAppExecutablePath + "AppStarter.exe.myzip";
            // For each of the three files, a pending ".myzip" is unpacked over the real file and
            // then deleted, so on the next run it is not found again.
            if (System.IO.File.Exists(isLokalni))
            {
                DecompresFile(isLokalni, aAppExecutablePath + "AppStarter.exe");
                System.IO.File.Delete(isLokalni);
            }
            isLokalni = aAppExecutablePath + "ftp.dll.myzip";
            if (System.IO.File.Exists(isLokalni))
            {
                DecompresFile(isLokalni, aAppExecutablePath + "ftp.dll");
                System.IO.File.Delete(isLokalni);
            }
            isLokalni = aAppExecutablePath + "LibCommon.dll.myzip";
            if (System.IO.File.Exists(isLokalni))
            {
                DecompresFile(isLokalni, aAppExecutablePath + "LibCommon.dll");
                System.IO.File.Delete(isLokalni);
            }

        }



        /// <summary>
        /// FileMode.Create truncates an existing target. The data is copied in 4096-byte chunks
        /// until Read returns 0. GZipStream is created with leaveOpen true, so sourceFile is closed
        /// on its own afterwards.
        /// </summary>
        public static void DecompresFile(string ZipFileName, string RealFileName)
        {
            FileStream sourceFile = new FileStream(ZipFileName, FileMode.Open);
            FileStream destFile = new FileStream(RealFileName, FileMode.Create, FileAccess.Write);
            GZipStream output = new GZipStream(sourceFile, CompressionMode.Decompress,true);

            byte[] b = new byte[4096];
            int i;
            while (true)
            {
                i = output.Read(b, 0, b.Length);
                if (i <= 0) break;
                destFile.Write(b, 0, i);
            }
            output.Close();
            destFile.Close();
            sourceFile.Close();
        }




    }
}
