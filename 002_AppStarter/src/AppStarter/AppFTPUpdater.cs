/*
 * Keeps the files beside the running executable in step with an FTP server that publishes an XML
 * manifest. The constructor connects and enters the server directory. CheckNewVersion downloads
 * the manifest next to the executable and hands it to UpdateWithManifest. UpdateWithManifest walks
 * each /update/name entry, decides whether the local copy is out of date, and then either reports
 * it (check-only) or downloads and unpacks it. Optional progress bars and a label, assigned
 * through the properties before the check, are updated along the way. Dispose closes the FTP
 * connection, so one instance serves one connected session.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics;
using System.IO;



namespace AppStarter
{
    public class AppFTPUpdater : IDisposable
    {
        static string sAppName = "AppStarter";

        /// <summary>
        /// One FTP session is shared by every download; its current remote directory is state that
        /// UpdateWithManifest changes and restores for each file.
        /// </summary>
        FTPLib.FTP ff = new FTPLib.FTP();
        /// <summary>
        /// The same name is used on the server and for the local copy in the startup folder.
        /// </summary>
        private const string _ManifestName = "ServerManifest.xml";
        public static string GetAppName()
        {
            return sAppName;
        }

        /// <summary>
        /// Optional overall bar; when set, its maximum becomes the manifest entry count and it
        /// advances one step per entry.
        /// </summary>
        public  ProgressBar _Bar
        {
            get { return pBar; }
            set { pBar = value; }
        }

        /// <summary>
        /// Optional per-file bar, driven as a 0-100 percentage of the current download.
        /// </summary>
        public ProgressBar _BarTransfer
        {
            get { return pBarTransfer; }
            set { pBarTransfer = value; }
        }


        public Label _lblLabel
        {
            get { return lblLabel; }
            set { lblLabel = value; }
        }


        private ProgressBar pBar=null;
        private ProgressBar pBarTransfer = null;
        private Label lblLabel =null;

        private string _RootDir=null;

        /// <summary>
        /// Connects immediately, so construction fails if the host or login is refused; sDir
        /// becomes the remote base directory, and per-file folders are entered relative to it.
        /// </summary>
        public AppFTPUpdater(string sHost, string sUser, string sPass, string sDir)
        {
            ff.Connect(sHost, sUser, sPass);
            ff.ChangeDir(sDir);
            _RootDir = sDir;
        }

        /// <summary>
        /// With bCheckOnly true, returns true as soon as one file would be downloaded and false if
        /// none would; otherwise returns true once the update pass ends.
        /// </summary>
        public bool CheckNewVersion(bool bCheckOnly)
        {
            string tempAppdownloadName = Application.StartupPath + "\\" + _ManifestName;

            ff.OpenDownload(_ManifestName, tempAppdownloadName);

            int pct;
            // Pulls the manifest chunk by chunk until DoDownload returns zero or less.
            while (ff.DoDownload() > 0)
            {
                pct = (int)(ff.BytesTotal * 100 / ff.FileSize);
            }
            Stream manifesstream = File.Open(tempAppdownloadName, FileMode.Open);
            bool bUpdate = false;
            // The stream is closed on both the success and the failure path, so the local manifest
            // is not left open when the exception goes on to the caller.
            try
            {
                bUpdate = UpdateWithManifest(manifesstream, bCheckOnly);
            }
            catch (Exception e)
            {
                manifesstream.Close();
                throw e;
            }
            manifesstream.Close();
            return bUpdate;
        }

        private string GetVersion(string Version)
        {
            string[] sTmp = Version.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            return string.Format("{0:00000}{1:00000}{2:00000}{3:00000}", Convert.ToInt32(sTmp[0]), Convert.ToInt32(sTmp[1]), Convert.ToInt32(sTmp[2]), Convert.ToInt32(sTmp[3]));
        }

        /// <summary>
        /// Each entry's "file" attribute is the local name, and its children, read by position, are
        /// the remote name, version, date, subfolder and an optional size, so their order in the
        /// manifest matters.
        /// </summary>
        private bool UpdateWithManifest(Stream stream,bool bCheckOnly)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.Load(stream);
            System.Xml.XmlNodeList nodes = doc.SelectNodes("/update/name");

            if (pBar != null) pBar.Maximum = nodes.Count;
            //Get "locel" folder 
            string sStartupPath = Application.StartupPath; ;


            // Passes the whole manifest and the startup folder to AS_Util.DeleteFiles before any
            // entry is processed.
            AS_Util.DeleteFiles(doc, sStartupPath);

            foreach (XmlNode node in nodes)
            {
                string localFilename = node.Attributes.GetNamedItem("file").Value;
                string remoteFilename = node.ChildNodes.Item(0).InnerText;
                if (_lblLabel != null) _lblLabel.Text =   LibCommon.TransLib.Trans("Preverjam verzijo:") + " " + localFilename;
                string localVer = node.ChildNodes.Item(1).InnerText;
                string localDate = node.ChildNodes.Item(2).InnerText;
                string localFolder = node.ChildNodes.Item(3).InnerText;
                string localDLL_Version = null;
                string tempLocalFilename = null;
                string finalLocalFilename = null;
                string dllRemoteFilename = null;
                bool bDownload;
                DateTime dtNode;
                bool updated;

                // An empty folder means the file lives in the startup folder itself; otherwise
                // paths are built under that subfolder, which is created if missing.
                if (string.CompareOrdinal(localFolder, "") == 0)
                {
                    tempLocalFilename = Application.StartupPath + "\\" + DateTime.Now.TimeOfDay.TotalMilliseconds.ToString();
                    localDLL_Version = Application.StartupPath + "\\" + remoteFilename;
                    finalLocalFilename = Application.StartupPath + "\\" + localFilename;
                    // Entries whose resolved paths would leave the startup folder, e.g. a name
                    // containing "..\", are skipped but still advance the bar.
                    if (!IsInsideFolder(sStartupPath, localDLL_Version) || !IsInsideFolder(sStartupPath, finalLocalFilename))
                    {
                        if (pBar != null) pBar.PerformStep();
                        continue;
                    }
                }
                else
                {
                    string sDestDir = Application.StartupPath + "\\" + localFolder + "\\";
                    tempLocalFilename = sDestDir + DateTime.Now.TimeOfDay.TotalMilliseconds.ToString();
                    localDLL_Version = sDestDir + remoteFilename;
                    finalLocalFilename = sDestDir + localFilename;
                    if (!IsInsideFolder(sStartupPath, sDestDir) || !IsInsideFolder(sStartupPath, localDLL_Version) || !IsInsideFolder(sStartupPath, finalLocalFilename))
                    {
                        if (pBar != null) pBar.PerformStep();
                        continue;
                    }
                    if (!Directory.Exists(sDestDir)) Directory.CreateDirectory(sDestDir);
                }

                dllRemoteFilename = remoteFilename;

                bDownload = false;
                // Parsed with the current culture; an unparsable date throws and ends the whole
                // run.
                dtNode = Convert.ToDateTime(localDate);

                updated = File.Exists(finalLocalFilename);
            

                // A missing file is always downloaded; with a manifest version the versions must
                // match, and without one the date and optional size decide.
                if (!updated)
                {
                    bDownload = true;
                }
                else if (localVer != "")
                {
                    FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(finalLocalFilename);
                    // Rebuilds the local file's version resource as "major.minor.build.private" so
                    // both sides get the same padding; any difference, older or newer, triggers a
                    // download.
                    bDownload = GetVersion(localVer) != GetVersion(myFileVersionInfo.FileMajorPart.ToString() + "." + myFileVersionInfo.FileMinorPart.ToString() + "." + myFileVersionInfo.FileBuildPart.ToString() + "." + myFileVersionInfo.FilePrivatePart.ToString());                  
                }
                else
                {
                    // Without a version, a download is needed when the manifest date is later than
                    // the file's UTC last-write time.
                    bDownload = dtNode > File.GetLastWriteTimeUtc(finalLocalFilename);
                    //If the date is different, I want to check the file size.
                    if (bDownload == false)
                    {
                        // When a non-empty fifth child is present, a length that differs from the
                        // local file's byte count forces a download even if the date is not newer.
                        if (node.ChildNodes.Count > 4)
                        {
                            string sTmp = node.ChildNodes.Item(4).InnerText;
                            if (!string.IsNullOrEmpty(sTmp))
                            {
                                long lHeaderFileSize = new FileInfo(finalLocalFilename).Length;
                                if (lHeaderFileSize != Convert.ToInt64(sTmp))
                                {
                                    bDownload = true;
                                }
                            }

                        }

                    }

                }

                if (pBar != null) pBar.PerformStep();

          
                if (bDownload && !bCheckOnly)
                {
                    if (_lblLabel != null) _lblLabel.Text = LibCommon.TransLib.Trans("Posodabljam:") + " " + localFilename;
                    Application.DoEvents();
                    // Enters the remote subfolder of the same name relative to the current
                    // directory; the ChangeDir("..") below returns to the base, so the next
                    // entry's folder resolves from the same place.
                    if (string.CompareOrdinal(localFolder, string.Empty) != 0) ff.ChangeDir(localFolder); //check if folder is defined
                    // The download is written under the remote name in the destination folder, not
                    // over the final file.
                    ff.OpenDownload(dllRemoteFilename, localDLL_Version);

                    if (pBarTransfer != null)
                    {
                        pBarTransfer.Style = ProgressBarStyle.Continuous;
                        pBarTransfer.Maximum = 100;
                        pBarTransfer.Value = 0;
                    }
                    
                    int pct;

                    while (ff.DoDownload() > 0)
                    {
                        // E.g. 512 of 2048 bytes received gives 25.
                        pct = (int)(ff.BytesTotal * 100 / ff.FileSize);

                        if (pBarTransfer != null)
                        {
                            pBarTransfer.Value = pct;
                           
                        }
                    }


                    // For every file except these three, the old local file is replaced by
                    // unpacking the download into it, and then the download is removed; for these
                    // three the download stays under its remote name.
                    if (string.CompareOrdinal(localFilename, "AppStarter.exe") != 0 && string.Compare(localFilename, "Ftp.dll", true) != 0 && string.Compare(localFilename, "LibCommon.dll", true) != 0)
                    {
                        
                        File.Delete(finalLocalFilename);
                        Application.DoEvents();
                        AS_Util.DecompresFile(localDLL_Version, finalLocalFilename); //unzip
                        File.Delete(localDLL_Version);//deleting downloaded file
                        Application.DoEvents();
                        pBarTransfer.Value = 0; 
                    

                    }
                    if (string.CompareOrdinal(localFolder, string.Empty) != 0) ff.ChangeDir("..");

                  

                }
                else if (bDownload &  bCheckOnly)
                {
                    return bDownload;
                }
            } // end foreecah

            // Reached only when no early check-only return happened: false means no file needed
            // updating, true means the update pass finished.
            return !bCheckOnly;

        }

        /// <summary>
        /// The base gets exactly one trailing separator before the prefix test, so with base C:\App
        /// the path C:\AppData\x is rejected while C:\App\x passes; case is ignored.
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string path)
        {
            string root = Path.GetFullPath(baseDir).TrimEnd('\\') + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        public void Dispose()
        {
            // Closes the connection opened in the constructor.
            ff.Disconnect();
        }
    }
}
