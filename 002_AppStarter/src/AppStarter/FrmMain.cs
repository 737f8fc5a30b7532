/*
 * Runs a single update pass and then launches the configured application. The constructor only
 * stores the update source, the credentials and the target directory. On Load, the update routine
 * is queued with BeginInvoke, so it runs on the UI thread and keeps the window painting through
 * Update calls and Application.DoEvents. Depending on the update type, it either mirrors newer
 * files from a folder, with GetFiles collecting them and MoveFiles copying them, or hands the
 * status label and both progress bars to an FTP, HTTP or WCF updater. It then optionally
 * precompiles the application with ngen, starts it, and ends the process with Environment.Exit.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Collections;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace AppStarter
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// Folder that receives updated files and from which the application is started: the target
        /// directory passed in, or the starter's own folder when that is null or empty.
        /// </summary>
        string _destinationPath;
        string _Source;
        /// <summary>
        /// Full source paths of the files to copy, filled by GetFiles (subfolders included) and
        /// consumed in order by MoveFiles.
        /// </summary>
        ArrayList _arrFiles = new ArrayList();
        string _UserName = null;
        string _Password = null;
        string _Dir = null;
        string _sProxy = string.Empty;
        /// <summary>
        /// Raw target directory as passed in, possibly empty; unlike _destinationPath it has no
        /// fallback, and it is the value the WCF updater receives.
        /// </summary>
        string _targetDir = string.Empty;
        enumTypeOver _enumType;
        /// <summary>
        /// Stores the values chosen by Program.Main; no network or file work happens here.
        /// </summary>
        public FrmMain(string dPath, enumTypeOver enumType, string sUser, string sPassword, string sDir, string sProxy, string targetDir)
        {
            InitializeComponent();

            label1.Text = LibCommon.TransLib.Trans("Status:");
            lblAction.Text = LibCommon.TransLib.Trans("Status:");
            try
            {
                _enumType = enumType;
                _destinationPath = string.IsNullOrEmpty(targetDir) ? Application.StartupPath : targetDir;
                _Source = dPath;
                _UserName = sUser;
                _Password = sPassword;
                _Dir = sDir;
                _sProxy = sProxy;
                _targetDir = targetDir;

            }
            catch (Exception ex)
            {
                MessageBox.Show(LibCommon.TransLib.Trans( "Napačni vhodni parametri!"));
                Application.Exit();
            }

        }

        private void FrmMain_Load(object sender, EventArgs e)
        {
            
            // Turns off WinForms' check for control access from non-UI threads, for the whole
            // process.
            Control.CheckForIllegalCrossThreadCalls = false;
            this.Text = AppStarter.Properties.Settings.Default.FormCaption;

            // Calls the update routine directly, not through BackgroundWorker.RunWorkerAsync, with
            // _Source as its argument; BeginInvoke delays it until the Load handler has returned,
            // and it then runs on the UI thread.
            BeginInvoke(new MethodInvoker(() => bgWorker_DoWork(bgWorker, new DoWorkEventArgs(_Source))));
        }


        /// <summary>
        /// Performs the update for the chosen transport, then launches the application and
        /// terminates the process, so control never returns to the message loop afterwards.
        /// </summary>
        private void bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            pBar.Style = ProgressBarStyle.Blocks;
            AS_Util.SetCultureToThread();
            // Every status text change forces a repaint, which is needed because this method
            // blocks the UI thread while it works.
            lblAction.TextChanged += new EventHandler(lblAction_TextChanged);
            lblAction.Text = LibCommon.TransLib.Trans("Preverjam verzijo ...");
            bool bStartApp = false;
            switch (this._enumType)
            {
                case enumTypeOver.NetworkDrive:
                    // Builds the list of newer or missing files and raises pBar.Maximum by one per
                    // file before any copying starts.
                    GetFiles(e.Argument.ToString());
                    pBar.Style = ProgressBarStyle.Blocks;                    
                    MoveFiles();
                    // Only records whether the application file exists after copying; the launch
                    // step below checks the file again.
                    if (File.Exists(_destinationPath + "\\" + AppStarter.Properties.Settings.Default.ApplicationName))
                    {
                        bStartApp = true;
                    }                    
                    break;
                case enumTypeOver.FTP:
                    // Repaints before the blocking FTP check so the initial status text is
                    // visible.
                    this.Update();
                    lblAction.Update();
                    pBar.Update();
                    // Each updater receives the status label and both progress bars so it can
                    // report progress itself; CheckNewVersion(false) returns the updater's
                    // verdict, and the updater is disposed right after.
                    AppFTPUpdater ftpLoader = new AppFTPUpdater(_Source, _UserName, _Password, _Dir);
                    ftpLoader._lblLabel = lblAction;
                    ftpLoader._Bar = pBar;
                    ftpLoader._BarTransfer = pBarTransfer;
                    bStartApp = ftpLoader.CheckNewVersion(false);
                    ftpLoader.Dispose();
                    break;
                case enumTypeOver.Http:

                    AppHttpUpdater httpLoader = new AppHttpUpdater(_Source, _UserName, _Password,_sProxy);
                    httpLoader._lblLabel = lblAction;
                    httpLoader._Bar = pBar;
                    httpLoader._BarTransfer = pBarTransfer;
                    bStartApp = httpLoader.CheckNewVersion(false);
                    httpLoader.Dispose();
                    break;
                case enumTypeOver.WCF:
                    System.Threading.SynchronizationContext.SetSynchronizationContext(null); // Mono's WCF client would wait on this thread's queue
                    // The WCF updater gets the raw _targetDir rather than _destinationPath.
                    AppWCFUpdater sWCFLoader = new AppWCFUpdater(_Source, _UserName, _Password, _targetDir);
                    sWCFLoader._lblLabel = lblAction;
                    sWCFLoader._Bar = pBar;
                    sWCFLoader._BarTransfer = pBarTransfer;
                    bStartApp = sWCFLoader.CheckNewVersion(false);
                    sWCFLoader.Dispose();
                    break;
                default:
                    break;
            }

            if (string.IsNullOrEmpty(_targetDir) == false)
            {
                bStartApp = true;
            }

            bStartApp = true;

            if (bStartApp)
            {
                // RunNGen waits for ngen to exit, so precompiling, when the RunNGen setting asks
                // for it, finishes before the application is started.
                if (AppStarter.Properties.Settings.Default.RunNGen)  RunNGen();
                string sAppDir = _destinationPath;
                string sFileName = sAppDir + Path.DirectorySeparatorChar + AppStarter.Properties.Settings.Default.ApplicationName;

                if ( File.Exists( sFileName))
                {
                    ProcessStartInfo info = new ProcessStartInfo(sFileName);
                    // A fixed argument string is passed on every launch, the same one Program.Main
                    // uses when it starts the application directly.
                    info.Arguments = "EdFGtr45#EWSde false";

                    Process process = Process.Start(info);
                    // On Windows NT, the started process's main window is brought to the front; on
                    // other platforms this user32 call is skipped.
                    if (process != null && Environment.OSVersion.Platform == PlatformID.Win32NT) SetForegroundWindow(process.MainWindowHandle);


                }
                else
                {
                    // The message names the full path that was checked, and the process still
                    // exits below.
                    MessageBox.Show( string.Format(LibCommon.TransLib.Trans("Napaka, datoteke {0} ni v mapi. Preverite konfiguracijo posodobitve."), sFileName));
                }
            }

            // Exiting raises AppDomain.ProcessExit, which runs Program.OnProcessExit to unpack any
            // staged replacement files.
            Environment.Exit(-1);

        }

        void lblAction_TextChanged(object sender, EventArgs e)
        {
            this.Update();
        }



         /// <summary>
         /// Recursively walks sPath and compares each file with its counterpart under
         /// _destinationPath; a file is queued when the counterpart is missing or has an older
         /// LastWriteTime, and equal or newer counterparts are left alone.
         /// </summary>
         private void GetFiles(string sPath)
        {
            DirectoryInfo dirinfo = new DirectoryInfo(sPath);
            
            // get the directory incomming directory path for comparing
            
            string sRelativeDir="";
            string sDestDir="";

            FileInfo[] fileInfo=dirinfo.GetFiles();

            foreach (FileInfo file in fileInfo)
            {
                // The relative folder is the directory with the source prefix removed, e.g. source
                // C:\Upd and file C:\Upd\lib\a.dll give \lib, so the counterpart is looked for in
                // _destinationPath\lib; files at the top level give an empty string and map to
                // _destinationPath itself.
                sRelativeDir =Path.GetDirectoryName(file.FullName).Replace(_Source , "");
               
                if (!string.IsNullOrEmpty(sRelativeDir))
                    sDestDir = _destinationPath + sRelativeDir;
                else
                    sDestDir = _destinationPath + "\\";

                
                if (File.Exists(sDestDir + "\\" + file.Name))
                {
                    FileInfo sourceFile = new FileInfo(sDestDir + "\\" + file.Name);
                    if (DateTime.Compare(file.LastWriteTime , sourceFile.LastWriteTime)>0)
                    {
                        _arrFiles.Add(file.FullName);
                        pBar.Maximum++;
                    }
                }
                else
                {
                    _arrFiles.Add(file.FullName);
                    pBar.Maximum++;
                }
            }

            // Subfolders are visited after the files of the current folder, depth first.
            DirectoryInfo[] dirInfo = dirinfo.GetDirectories();
            if (dirInfo.Length > 0)
            {
                foreach (DirectoryInfo dir in dirInfo)
                {
                    GetFiles(dir.FullName);
                }
            }

        }

        /// <summary>
        /// Copies every queued file into the matching subfolder of _destinationPath, overwriting
        /// existing files and creating folders on demand; a file that fails shows an error, and the
        /// loop moves on to the next file.
        /// </summary>
        private void MoveFiles()
        {
            string sRelativePath;
            for (int i = 0; i < _arrFiles.Count; i++)
            {
                // DoEvents keeps the window responsive because the copy runs on the UI thread.
                Application.DoEvents();
                try
                {
                    sRelativePath = Path.GetDirectoryName(_arrFiles[i].ToString()).Replace(_Source, "");
                    
                    if (!string.IsNullOrEmpty(sRelativePath))
                    {
                        if (!Directory.Exists(_destinationPath + sRelativePath))
                            Directory.CreateDirectory(_destinationPath + sRelativePath);
                        // With relative folder \lib, the target folder is created first, and the
                        // file C:\Upd\lib\a.dll is copied to _destinationPath + "\\" + "\lib\" +
                        // "a.dll"; top-level files skip this step and land directly under
                        // _destinationPath.
                        sRelativePath=sRelativePath + "\\";
                    }
                    
                    lblAction.Text = LibCommon.TransLib.Trans("Kopiram:") + " " + Path.GetFileName(_arrFiles[i].ToString());
                    lblAction.Update();
                    File.Copy( _arrFiles[i].ToString() ,  _destinationPath+"\\" + sRelativePath + Path.GetFileName( _arrFiles[i].ToString()) ,true);
                    pBar.PerformStep();
                    
                }
                catch(Exception ex)
                {
                    MessageBox.Show(LibCommon.TransLib.Trans("Napaka:") + ex.Message, "AppStarter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Native Win32 call used after launching the application; it is only invoked on Win32NT.
        /// </summary>
        [DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);


        /// <summary>
        /// Runs ngen.exe from the starter's folder to install a native image of the application at
        /// StartupPath, and waits for it to finish.
        /// </summary>
        private void RunNGen()
        {
            if (System.IO.File.Exists(Application.StartupPath + "\\ngen.exe"))
            {
                pBar.Style = ProgressBarStyle.Marquee;
                lblAction.Text = LibCommon.TransLib.Trans("Poteka optimizacija");
                lblAction.Update();
                try
                {

                    Process p = new Process();
                    p.StartInfo.Arguments = "install " + Application.StartupPath +"\\" +   AppStarter.Properties.Settings.Default.ApplicationName + " /silent";
                    p.StartInfo.WorkingDirectory = Application.StartupPath;
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    p.StartInfo.FileName = "ngen.exe";

                    p.Start();

                    // Polling with a 10 ms sleep and DoEvents, instead of WaitForExit, keeps the
                    // marquee progress bar animating while ngen runs.
                    while (!p.HasExited)
                    {
                        System.Threading.Thread.Sleep(10);
                        Application.DoEvents();
                    }
                }
                catch(Exception ex)
                {
                    MessageBox.Show(LibCommon.TransLib.Trans("Pri optimizaciji je prišlo do napake"), "AppStarter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
            else
            {
                // When ngen.exe is not next to the starter, a message is shown and the step is
                // skipped; the launch still proceeds.
                MessageBox.Show(LibCommon.TransLib.Trans("Napaka pri optimizaciji. Ngen ne obstaja v mapi."   ));
            }
        }

        private void FrmMain_Shown(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Closing the form ends this thread's message loop, which returns control to
        /// Application.Run in Program.Main.
        /// </summary>
        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            Application.ExitThread();
            
        }

    }
}
