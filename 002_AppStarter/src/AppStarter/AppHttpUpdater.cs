/*
 * Keeps the files in the program's startup folder in step with a server over HTTP, using an XML
 * manifest. CheckNewVersion downloads the manifest through the shared WebClient and passes the
 * saved copy to UpdateWithManifest. The constructor has already given that WebClient credentials
 * and an optional proxy. UpdateWithManifest compares each listed file with its local copy by
 * version, date or length. Unless only checking, it downloads the compressed file, replaces the
 * local one and reports progress through the optional label and bars. getHttpSettings is a
 * separate static helper that reads the server address and login from an exe's appSettings and
 * decrypts them when marked.
 */
using Pantheon.Software.Networking;
using System;
using System.ComponentModel;
using System.Xml;
using System.Diagnostics;
using System.Net;
using System.IO;
using System.Windows.Forms;
using PrireRen.Encription;
using System.Configuration;

namespace AppStarter
{
    //*************************************************************
    //za posodobitev aplikacije preko http
    //*************************************************************
    public class AppHttpUpdater : IDisposable
    {
        /// <summary>
        /// One WebClient serves the manifest and every file download, so the credentials and proxy
        /// set in the constructor apply to all of them.
        /// </summary>
        WebClient _Wk = new WebClient();
        static String sAppName = "AppStarter";
        ProgressBar pBar = null;
        ProgressBar pBarTransfer = null;
        Label lblLabel = null;

        #region Properties

        /// <summary>
        /// Optional status label; when set, UpdateWithManifest shows the translated "checking" text
        /// and then the "updating" text for each file name.
        /// </summary>
        public Label _lblLabel
        {
            get { return lblLabel; }
            set
            {
                lblLabel = value;
            }
        }

        /// <summary>
        /// Optional overall bar: its Maximum becomes the number of manifest entries and it steps
        /// once per entry, whether or not that entry is downloaded.
        /// </summary>
        public ProgressBar _Bar
        {
            get { return pBar; }
            set
            {
                pBar = value;

            }
        }


        /// <summary>
        /// Per-file bar, reset to 0 of 100 before each download and moved by the WebClient progress
        /// event; after unpacking and in the progress handler it is used without a null check, so
        /// it must be set before a full run that finds work.
        /// </summary>
        public ProgressBar _BarTransfer
        {
            get { return pBarTransfer; }
            set
            {
                pBarTransfer = value;

            }
        }

        #endregion

        private string _RootDir = null;
        private const string _ManifestName = "ServerManifest.xml";

        NetworkCredential cred;
        Uri _uriRoot;
        String _sProxy = String.Empty; 
        FileDownloader downloader;

        /// <summary>
        /// Tukaj povemo URL na katerem je applikacija za posocdabljenje
        /// </summary> 
        public AppHttpUpdater(String sUrl, String sUser, String sPass,String sProxy)
        {
            _uriRoot = new Uri(sUrl);
            // sProxy must not be null because it is trimmed; a blank value leaves the WebClient's
            // default proxy, and a set proxy bypasses local addresses.
            _sProxy = sProxy.Trim();
            cred = new NetworkCredential(sUser, sPass);
            if (_sProxy != String.Empty)
            {
                WebProxy wp = new WebProxy(_sProxy, true);
                _Wk.Proxy = wp;
            }
            _Wk.Credentials = cred;
        }

        /// <summary>
        /// Reads the four HTTP values from the appSettings of the executable at sAppPath; a missing
        /// Http_Password, Http_URL, Http_User or WEBProxy key is read without a check and throws.
        /// </summary>
        public static HttpSettings getHttpSettings(String sAppPath) 
        {

            HttpSettings Retval = new HttpSettings();
            Configuration rConfig = ConfigurationManager.OpenExeConfiguration(sAppPath);
            AppSettingsSection configSection = (AppSettingsSection)rConfig.GetSection("appSettings");
            string sValue = "0";
            try
            {
                // A missing "okno" key yields a null setting whose Value throws, and the catch
                // then treats the values as encrypted; only a present value other than "1" leaves
                // them as plain text.
                sValue = configSection.Settings["okno"].Value;
            }
            catch
            {
                sValue = "1";
            }
            Retval.Http_Password= configSection.Settings["Http_Password"].Value;
            Retval.Http_URL= configSection.Settings["Http_URL"].Value;
            Retval.Http_User=configSection.Settings["Http_User"].Value;
            Retval.WEBProxy=configSection.Settings["WEBProxy"].Value;
            if (sValue == "1")
            {
                // All four values are decrypted with one key, so they must all be stored encrypted
                // when decryption is selected.
                SymCryptography __Rs = new SymCryptography("YOUR_ENCRYPTION_KEY");
                Retval.Http_Password = __Rs.Decrypt(Retval.Http_Password);
                Retval.Http_URL = __Rs.Decrypt(Retval.Http_URL);
                Retval.Http_User = __Rs.Decrypt(Retval.Http_User);
                Retval.WEBProxy = __Rs.Decrypt(Retval.WEBProxy);
            }
            return Retval; 
        }

        public static string GetAppName()
        {
            return sAppName;
        }
        void downloader_DownloadStatusChanged(object sender, FileDownloadStatusChangedEventArgs e)
        {
            lblLabel.Text = e.Message;
            
        }

        void downloader_DownloadProgressChanged(object sender, FileDownloadProgressChangedEventArgs e)
        {
            pBarTransfer.Value = e.ProgressPercentage;
            pBarTransfer.Update();
        }


        void downloader_DownloadCompleted(object sender, FileDownloadCompletedEventArgs e)
        {
          
        }

        /// <summary>
        /// Raised during the asynchronous file download; the DoEvents loop in UpdateWithManifest
        /// keeps messages flowing, so the bar moves during the transfer.
        /// </summary>
        private void _Wk_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            pBarTransfer.Value = e.ProgressPercentage;
            pBarTransfer.Update();
        }

        private void _Wk_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
           
        }

        /// <summary>
        /// Returns true when check-only mode finds an out-of-date entry, or when a full run
        /// replaced at least one file; the manifest is saved in the startup folder, overwriting any
        /// earlier copy, and stays there.
        /// </summary>
        public bool CheckNewVersion(bool bCheckOnly)
        {
            string sPath = Application.StartupPath;
            String sFile = sPath + "\\" + _ManifestName;
            Uri uriManifestFile = new Uri(_uriRoot, _ManifestName);

            bool bRet = false;
            Stream stream = null;
            try
            {
                _Wk.DownloadFile(uriManifestFile, sFile);

                stream = File.Open(sFile, FileMode.Open);

                bRet = UpdateWithManifest(stream, bCheckOnly);
            }
            catch (Exception e)
            {
                // Any failure, including a bad manifest or a parse error inside
                // UpdateWithManifest, is shown with a translated hint and the exception text, then
                // thrown on to the caller.
                string sMessage = LibCommon.TransLib.Trans("Napaka pri posodobitvi verzije preverite ali internetna povezava deluje. V primeru, da povezava deluje pravilno, kontaktirajte administratorja applikacije za dodatne informacije.") +
                    Environment.NewLine + LibCommon.TransLib.Trans("Sledijo podrobnosti napake:");
                if (stream != null)
                    stream.Close();
                AS_Util.ShowMessage(sMessage + Environment.NewLine + "'" + e.Message + "'");
                throw e;
            }
            stream.Close();
            return bRet;
        }
        /// <summary>
        /// to je za verzije ki so v XML za stevilko verzije ki se pove kot decimalka recimo (1.0.2.3).
        /// </summary>
        string GetVersion(string Version)
        {
           
            string[] sVersion = Version.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            if (sVersion.Length == 3)
            {
                return String.Format("{0:00000}{1:00000}{2:00000}{3:00000}", Convert.ToInt32(sVersion[0]), Convert.ToInt32(sVersion[1]), Convert.ToInt32(sVersion[2]), 0);
            }
            else
                return String.Format("{0:00000}{1:00000}{2:00000}{3:00000}", Convert.ToInt32(sVersion[0]), Convert.ToInt32(sVersion[1]), Convert.ToInt32(sVersion[2]), Convert.ToInt32(sVersion[3]));
        }

        private static bool IsInsideFolder(string sBaseDir, string sFilePath)
        {
            // One appended separator makes "C:\App" accept "C:\App\bin\x.dll" but reject
            // "C:\AppOld\x.dll"; GetFullPath resolves "..", so "C:\App\..\x.dll" becomes
            // "C:\x.dll" and fails.
            string sBase = Path.GetFullPath(sBaseDir).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            string sFull = Path.GetFullPath(sFilePath);
            return sFull.StartsWith(sBase, StringComparison.OrdinalIgnoreCase);
        }

        private bool UpdateWithManifest(Stream stream,bool bCheckOnly)
        {
            // add handlers for progress and complete
            _Wk.DownloadProgressChanged += new DownloadProgressChangedEventHandler(_Wk_DownloadProgressChanged);
            _Wk.DownloadFileCompleted += new AsyncCompletedEventHandler(_Wk_DownloadFileCompleted);

            XmlDocument doc;
            doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(stream);


            // Each /update/name element is one file: its "file" attribute is the local name, and
            // its children are read by position as compressed name, version, last-modified date,
            // subfolder and an optional byte length, so their order matters.
            XmlNodeList nodeList = doc.SelectNodes("/update/name");
            if (pBar != null) 
                pBar.Maximum = nodeList.Count;

            bool bFilesOK = false;
            bool bSomethingDownloaded = false;

            // remove existing files (this applies to older <delete> tags)
            string sPath = Application.StartupPath;
            AS_Util.DeleteFiles(doc, sPath);
       

            foreach (XmlNode node in nodeList)
            {
                string name = node.Attributes.GetNamedItem("file").Value;
                string compressedName = node.ChildNodes.Item(0).InnerText;
                string lastModified = node.ChildNodes.Item(2).InnerText;

               
                if (_lblLabel != null)
                    _lblLabel.Text = LibCommon.TransLib.Trans("Preverjam verzijo:") + " " + name;

                string sVersion = node.ChildNodes.Item(1).InnerText;
                string sDir = node.ChildNodes.Item(3).InnerText;
                string sTempFile = null;
                string sCompressedPath = null;
                string sLocalPath = null;
                String sRelativeCompFilePath = null;
                String sDummyDir = null;
                // An empty subfolder puts the file straight into the startup folder; otherwise the
                // subfolder must stay inside it and is created when missing.
                if (String.CompareOrdinal(sDir, "") == 0)
                {
                     sTempFile = Application.StartupPath + "\\" + DateTime.Now.TimeOfDay.TotalMilliseconds.ToString();
                     sCompressedPath = Application.StartupPath + "\\" + compressedName;
                     sLocalPath = Application.StartupPath + "\\" + name;
                     sDummyDir = Application.StartupPath;
                }
                else
                {
                    String sDirPath = Application.StartupPath + "\\" + sDir + "\\";
                    if (!IsInsideFolder(Application.StartupPath, sDirPath))
                        continue;
                    if (!Directory.Exists(sDirPath))
                        Directory.CreateDirectory(sDirPath);

                    sTempFile = sDirPath +  DateTime.Now.TimeOfDay.TotalMilliseconds.ToString();
                    sCompressedPath =  sDirPath + compressedName;
                    sLocalPath = sDirPath + name;
                    sDummyDir = sDirPath;
                }

                // The names are checked as well, since a name containing ".." could point outside
                // even when the subfolder is inside; such entries are skipped silently.
                if (!IsInsideFolder(Application.StartupPath, sCompressedPath) || !IsInsideFolder(Application.StartupPath, sLocalPath))
                    continue;


                sRelativeCompFilePath = compressedName;
  
                // Parsed with the current culture; unparsable text throws and ends the whole run
                // through CheckNewVersion's catch.
                DateTime dtGit = System.Convert.ToDateTime(lastModified);
                bool b = File.Exists(sLocalPath);
                // If file does not exist
                if (!b)
                {
                    bFilesOK = true;
                }
             
                else
                {
                    //ce imamo v XML manifestu podanu verzijo
                    if (sVersion != "")
                    {
                        FileVersionInfo vf = System.Diagnostics.FileVersionInfo.GetVersionInfo(sLocalPath);
                        bFilesOK = (GetVersion(sVersion) != GetVersion(vf.FileMajorPart.ToString() + "." + vf.FileMinorPart.ToString() + "." + vf.FileBuildPart.ToString() + "." + vf.FilePrivatePart.ToString()));
                    }
                    //ce verzija ni podana
                    else
                    {

                        // or if last modified dates differ
                        bFilesOK = (dtGit > File.GetLastWriteTimeUtc(sLocalPath));
                        // When the manifest date is not later than the local UTC write time, a
                        // listed length can still force an update, e.g. 10240 listed against 10236
                        // bytes on disk.
                        if(!bFilesOK)
                        {
                            if (node.ChildNodes.Count > 4)
                            {
                                String stringLength = node.ChildNodes.Item(4).InnerText;
                                if (!String.IsNullOrEmpty(stringLength))
                                {
                                    long iLengthTrans = new FileInfo(sLocalPath).Length;
                                    if (iLengthTrans != System.Convert.ToInt64(stringLength))
                                    {
                                        bFilesOK = true;
                                    }
                                }
                            }
                        }
                    }



                }



                // In check-only mode the first out-of-date entry returns true at once, so later
                // entries are neither checked nor stepped on the bar.
                if (pBar != null)
                    pBar.PerformStep();

              
                // Download if file does not exist or last modified dates differ
                if (bFilesOK && !bCheckOnly) 
                { 
                   
                    if (_lblLabel != null)
                        _lblLabel.Text = LibCommon.TransLib.Trans("Posodabljam:") + " " + name;

                    Application.DoEvents();

                    string sRoot = _uriRoot.ToString();
                    Uri uriRootNew = _uriRoot;
                    if (String.CompareOrdinal(sDir, string.Empty) != 0)
                    {
                        sRoot = sRoot + "\\" + sDir + "\\";
                        uriRootNew = new Uri(uriRootNew, sDir + "/");
                    }

                    if (pBarTransfer != null)
                    {
                        pBarTransfer.Style = ProgressBarStyle.Blocks;
                        pBarTransfer.Maximum = 100;
                        pBarTransfer.Value = 0;
                    }

                    Uri uriNew = new Uri(uriRootNew,sRelativeCompFilePath);
                    // The download is asynchronous, but the loop below waits for it while pumping
                    // messages, so files are still fetched one after another.
                    _Wk.DownloadFileAsync(uriNew, sCompressedPath);

                    while (_Wk.IsBusy)
                    {
                        Application.DoEvents();
                    }
                    Application.DoEvents();
                    // These three files are downloaded in compressed form but not unpacked, and
                    // they do not count toward the result; "AppStarter.exe" is matched
                    // case-sensitively, the other two ignoring case.
                    if (String.CompareOrdinal(name, "AppStarter.exe") != 0 &&
                        string.Compare(name, "Ftp.dll", true) != 0 &&
                        string.Compare(name, "LibCommon.dll", true) != 0)
                    {
                        try
                        {
                            if (File.Exists(sLocalPath))
                                File.Delete(sLocalPath);

                            // The last nine characters of the full path detect a ".v7.3.dll" file,
                            // and its ".v7.2.dll" sibling is deleted too: "Calc.v7.3.dll" also
                            // removes "Calc.v7.2.dll".
                            string sDummy = sLocalPath.Substring(sLocalPath.Length - 9, 9);
                            if (String.CompareOrdinal(sDummy, ".v7.3.dll") == 0)
                            {
                                String sDummy1 = sLocalPath.Substring(0, sLocalPath.Length - 9);
                                sDummy1 += ".v7.2.dll";
                                if (File.Exists(sDummy1))
                                    File.Delete(sDummy1);
                            }

                            // A failure in deleting or unpacking is only shown in a message box;
                            // the loop goes on and the file still counts as downloaded.
                            AS_Util.DecompresFile(sCompressedPath, sLocalPath);
                            File.Delete(sCompressedPath);
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(e.Message);
                        }

                        pBarTransfer.Value = 0;
                        bSomethingDownloaded = true;
                    }

                }
                else if (bFilesOK & bCheckOnly)
                    return bFilesOK;
            }
            // False when nothing was replaced, including when the only out-of-date entries were
            // the excluded files.
            return bSomethingDownloaded;
        }


        public void Dispose()
        {
            _Wk.Dispose();
          
        }
    }
}
