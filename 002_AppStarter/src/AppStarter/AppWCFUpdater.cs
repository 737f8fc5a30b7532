/*
 * Updates the files in a destination folder from an XML manifest, using a WCF update service
 * client; when no destination is given, the startup folder is used. CheckNewVersion streams the
 * manifest from the service into a local file, hands it to UpdateWithManifest, then closes the
 * client and deletes the file. UpdateWithManifest compares each listed file with its local copy
 * and logs every difference. Outside check-only mode it fetches the compressed file through
 * DownloadFile and replaces the local one. Because the client is created once and closed at the
 * end of a successful check, all file downloads must happen inside that single CheckNewVersion
 * call.
 */
using Pantheon.Software.Networking;
using System;
using System.ComponentModel;
using System.Xml;
using System.Diagnostics;
using System.Net;
using System.IO;
using System.Windows.Forms;
using AppStarter.Log;

namespace AppStarter
{
    //*************************************************************
    //za posodobitev aplikacije
    //*************************************************************
    public class AppWCFUpdater : IDisposable
    {
        ProgressBar pBar = null;
        ProgressBar pBarTransfer = null;
        Label lblLabel = null;

       static String sAppName = "AppStarter";

        #region Properties

        /// <summary>
        /// Optional status label, set to the translated "updating" text with each file name before
        /// its download.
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
        /// Optional overall bar: Maximum is the entry count and it steps once per manifest entry.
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
        /// Per-file bar; DownloadFile and the code after unpacking use it without a null check, so
        /// it must be set before any download.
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
        FileDownloader downloader;
        AppStarter.ServiceUpdate.UpdateServiceClient _wcfClient = null;
        /// <summary>
        /// Empty means UpdateWithManifest works in Application.StartupPath.
        /// </summary>
        string _destPath = "";

        public static string GetAppName()
        {
            return sAppName;
        }

        public AppWCFUpdater(String sUrl, String sUser, String sPass,String sDestinationPath)
        {
            // Only the root's AbsoluteUri is used later, passed to the service with every file
            // request; a null or empty destination keeps the startup folder.
            _uriRoot = new Uri(sUrl);
            if (!String.IsNullOrEmpty(sDestinationPath))
                _destPath = sDestinationPath;
            
            _wcfClient = new AppStarter.ServiceUpdate.UpdateServiceClient();
         
          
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
            string s = "";
        }

        private void _Wk_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            pBarTransfer.Value = e.ProgressPercentage;
            pBarTransfer.Update();
        }

        private void _Wk_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            string s = "";
        }

        /// <summary>
        /// Returns true when check-only mode finds an out-of-date entry, when a full run replaced
        /// files, or when the user chooses to start the existing program after a failure.
        /// </summary>
        public bool CheckNewVersion(bool bCheckOnly)
        {
            bool bRet = false;
            FileStream stream = null;
            string sFile = null;
            try
            {
                Stream XMLFileStream = null;
                String sURI = _ManifestName;
                sFile = _ManifestName;
                // The service hands back the manifest as a stream; sFile is a bare name, so the
                // copy is written to the current working directory rather than the destination
                // folder.
                long f = _wcfClient.DownloadFile(ref sURI, _uriRoot.AbsoluteUri, out XMLFileStream);
                
               // Copies in 2048-byte chunks until Read returns 0, then reopens the finished file
               // for parsing.
               using (FileStream outputStream = new FileStream(sFile, FileMode.Create, FileAccess.ReadWrite))
                {
                    const int bufferSize = 2048;
                    byte[] buffer = new byte[bufferSize];
                    while (true)
                    {
                        int bytesRead = XMLFileStream.Read(buffer, 0, bufferSize);
                        if (bytesRead == 0)
                        {
                            break;
                        }
                        outputStream.Write(buffer, 0, bytesRead);
                    }
                    outputStream.Close();
                }

                stream = new FileStream(sFile, FileMode.Open);
                bRet = UpdateWithManifest(stream, bCheckOnly);
                // The client is closed only after UpdateWithManifest has finished all downloads,
                // since those downloads go through the same client.
                _wcfClient.Close();
                stream.Close();
                File.Delete(sFile);
            }
            catch (Exception e)
            {
                // The manifest file is deleted here only if it had already been reopened; a
                // failure during the copy leaves the file in place.
                if (stream != null)
                {
                    stream.Close();
                    File.Delete(sFile);
                }
                DialogResult Res =MessageBox.Show(LibCommon.TransLib.Trans("Kontrola nadgradnje in sama nadgradnja ni mogoča (kontaktirajte administratorja)!") + Environment.NewLine + Environment.NewLine + 
                     LibCommon.TransLib.Trans("Ali hočete zagnati obstoječo applikacijo?"), LibCommon.TransLib.Trans("Posodobitev opozorilo."),MessageBoxButtons.YesNo,MessageBoxIcon.Warning);
                // Yes swallows the failure and returns true; No shows the error text, asks the
                // application to exit and throws the exception on.
                if (Res == DialogResult.Yes)
                {
                    bRet = true;
                }
                else
                {
                        MessageBox.Show(e.Message);
                        Application.Exit();
                        throw e;
                }
                
            }
            finally
            {


            }
            return bRet;
        }

        /// <summary>
        /// Fetches sURI, a path relative to the service root with forward slashes, into sFileName
        /// while driving pBarTransfer.
        /// </summary>
        private Stream DownloadFile(String sURI, string sFileName)
        {
            Stream XMLFileStream = null;
            String sFile = sFileName;
            string sDummy = sFileName;
            long fLength = _wcfClient.DownloadFile(ref sURI, _uriRoot.AbsoluteUri, out XMLFileStream);
            pBarTransfer.Value = 0;
            pBarTransfer.Maximum = 100;
            pBarTransfer.Update();

            using (FileStream outputStream = new FileStream(sFileName, FileMode.Create, FileAccess.ReadWrite))
            {
                const int bufferSize = 2048;
                byte[] buffer = new byte[bufferSize];
                
                while (true)
                {
                    int bytesRead = XMLFileStream.Read(buffer, 0, bufferSize);
                    if (bytesRead == 0)
                    {
                        break;
                    }
                    outputStream.Write(buffer, 0, bytesRead);
                    // The percentage is bytes written times 100 over the length the service
                    // reported: 5000 of 20000 bytes gives 25; a reported length of zero makes this
                    // division throw.
                    pBarTransfer.Value = (int)(outputStream.Position*100 / fLength);
                    pBarTransfer.Update();
                }

                return outputStream;
            }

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
            // The appended separator rejects sibling folders such as "C:\AppOld" and the base
            // itself, and GetFullPath resolves ".." before the prefix test.
            string sBase = Path.GetFullPath(sBaseDir).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            string sFull = Path.GetFullPath(sFilePath);
            return sFull.StartsWith(sBase, StringComparison.OrdinalIgnoreCase);
        }

        private bool UpdateWithManifest(Stream stream, bool bCheckOnly)
        {
      
            XmlDocument doc;
            doc = new XmlDocument();
            // A null resolver keeps XmlDocument from fetching external DTDs or entities named in
            // the manifest.
            doc.XmlResolver = null;
            doc.Load(stream);


            // Children of each entry are read by position: compressed name, version, last-modified
            // date, subfolder, optional byte length.
            XmlNodeList nodeList = doc.SelectNodes("/update/name");
            if (pBar != null) 
                pBar.Maximum = nodeList.Count;

            bool bSomethingDownloaded = false;

            // remove existing files (this applies to older <delete> tags)
            string sPath = Application.StartupPath;
            // The destination replaces the startup folder both for the deletions below and for
            // every file path built in the loop.
            if (!String.IsNullOrEmpty(_destPath))
            {
                sPath = _destPath;
            }

            AS_Util.DeleteFiles(doc, sPath);
            // Taken once, so every log entry from this call is passed the same time.
            DateTime dNow = DateTime.Now;

            foreach (XmlNode node in nodeList)
            {
                string name = node.Attributes.GetNamedItem("file").Value;
                string compressedName = node.ChildNodes.Item(0).InnerText;
                string lastModified = node.ChildNodes.Item(2).InnerText;

                string sVersion = node.ChildNodes.Item(1).InnerText;
                string sDir = node.ChildNodes.Item(3).InnerText;
                string sTempFile = null;
                string sCompressedPath = null;
                string sLocalPath = null;
                String sRelativeCompFilePath = null;
                String sDummyDir = null;
                // An empty subfolder places the file directly in sPath; otherwise the subfolder is
                // kept inside sPath and created when missing.
                if (String.CompareOrdinal(sDir, "") == 0)
                {
                     sTempFile = sPath + "\\" + DateTime.Now.TimeOfDay.TotalMilliseconds.ToString();
                     sCompressedPath = sPath + "\\" + compressedName;
                     sLocalPath = sPath + "\\" + name;
                     sDummyDir = sPath;
                }
                else
                {
                    String sDirPath = sPath + "\\" + sDir + "\\";
                    if (!IsInsideFolder(sPath, sDirPath))
                        continue;
                    if (!Directory.Exists(sDirPath))
                        Directory.CreateDirectory(sDirPath);

                    sTempFile = sDirPath +  DateTime.Now.TimeOfDay.TotalMilliseconds.ToString();
                    sCompressedPath =  sDirPath + compressedName;
                    sLocalPath = sDirPath + name;
                    sDummyDir = sDirPath;
                }

                // Entries whose compressed or local name escapes sPath, for example through "..",
                // are skipped without a message.
                if (!IsInsideFolder(sPath, sCompressedPath) || !IsInsideFolder(sPath, sLocalPath))
                    continue;


                sRelativeCompFilePath = compressedName;
                // Parsed with the current culture; bad text throws and reaches CheckNewVersion's
                // catch and its yes/no prompt.
                DateTime dtGit = System.Convert.ToDateTime(lastModified);
                bool b = File.Exists(sLocalPath);
                // If file does not exist
                bool bNotEqual;
                if (!b)
                {
                    bNotEqual = true;
                }

                else
                {
                    //ce imamo v XML manifestu podanu verzijo
                    if (sVersion != "")
                    {
                        FileVersionInfo vf = System.Diagnostics.FileVersionInfo.GetVersionInfo(sLocalPath);
                        bNotEqual = (GetVersion(sVersion) != GetVersion(vf.FileMajorPart.ToString() + "." + vf.FileMinorPart.ToString() + "." + vf.FileBuildPart.ToString() + "." + vf.FilePrivatePart.ToString()));
                        if (!bNotEqual)
                            bNotEqual = (dtGit > File.GetLastWriteTimeUtc(sLocalPath));
                        
                    }
                    //ce verzija ni podana
                    else
                    {

                        // or if last modified dates differ
                        String stringLength = "";
                        // Without a version, the date gives the first answer, but a non-empty
                        // listed length overrides it both ways: an equal size cancels a newer date
                        // and a different size forces an update.
                        DateTime localDate = File.GetLastWriteTimeUtc(sLocalPath);
                        bNotEqual = (dtGit > localDate);
                        if (node.ChildNodes.Count > 4)
                        {
                            stringLength = node.ChildNodes.Item(4).InnerText;
                            if (!String.IsNullOrEmpty(stringLength))
                            {
                                long iLengthTrans = new FileInfo(sLocalPath).Length;
                                if (iLengthTrans != System.Convert.ToInt64(stringLength))
                                {
                                    bNotEqual = true;
                                }
                                else
                                {
                                    bNotEqual = false;
                                }
                            }
                        }
                    }



                }



                // In check-only mode the first out-of-date entry returns true right after its log
                // entry, so later entries are not checked, logged or stepped.
                if (pBar != null)
                    pBar.PerformStep();
                // Download if file does not exist or last modified dates differ
                if (bNotEqual)
                {

                    //ce je razlika po verzij je bolj dolgi log. sicer pa sama info da je treba posodobiti fajl ..
                    if (File.Exists(sLocalPath))
                    {
                        FileVersionInfo vf = System.Diagnostics.FileVersionInfo.GetVersionInfo(sLocalPath);
                        // For an existing file the log joins the manifest name, date and version
                        // with the local path, UTC write time and padded file version, separated
                        // by semicolons.
                        Log.Log.LogDiffrent(compressedName + "; " + dtGit.ToString() + " ; " + sVersion + " Real file:" + sLocalPath + ";" + File.GetLastWriteTimeUtc(sLocalPath).ToString() + " ; " + GetVersion(vf.FileMajorPart.ToString() + "." + vf.FileMinorPart.ToString() + "." + vf.FileBuildPart.ToString() + "." + vf.FilePrivatePart.ToString()), dNow);
                    }
                    else
                    {
                        Log.Log.LogDiffrent(compressedName + ";  Real file:" + sLocalPath + "; DOES not exists in local directory.", dNow);
                    }
                   
                  

                }               

                // Logging above also runs in check-only mode; only this block writes files.
                if (bNotEqual && !bCheckOnly)
                { 
                   
                    if (_lblLabel != null)
                        _lblLabel.Text = LibCommon.TransLib.Trans("Posodabljam:") + " " + name;

                    Application.DoEvents();

                    string sRoot = _uriRoot.ToString();
                    Uri uriRootDir = _uriRoot;
                    if (String.CompareOrdinal(sDir, string.Empty) != 0)
                    {
                        sRoot = sRoot + "\\" + sDir + "\\";
                        uriRootDir = new Uri(uriRootDir, sDir + "/");
                        // The service expects the path relative to its root, so the subfolder goes
                        // in front: "bin" and "x.zip" become "bin\x.zip", then "bin/x.zip" after
                        // the replace below.
                        sRelativeCompFilePath = sDir + "\\" + sRelativeCompFilePath;
                    }

                    if (pBarTransfer != null)
                    {
                        pBarTransfer.Style = ProgressBarStyle.Blocks;
                        pBarTransfer.Maximum = 100;
                        pBarTransfer.Value = 0;
                    }

                    Uri uriNew = new Uri(uriRootDir, sRelativeCompFilePath);

                    sRelativeCompFilePath = sRelativeCompFilePath.Replace("\\", "/");
                    DownloadFile(sRelativeCompFilePath, sCompressedPath);

                    Application.DoEvents();
                    // These four names are downloaded but not unpacked, yet they still count as
                    // downloaded through the else branch; "AppStarter.exe" is matched
                    // case-sensitively, the others ignoring case.
                    if (String.CompareOrdinal(name, "AppStarter.exe") != 0 &&
                        string.Compare(name, "Ftp.dll", true) != 0 &&
                        string.Compare(name, "LibCommon.dll", true) != 0  &&
                        string.Compare(name, "AppStarter.csv", true) != 0)
                    {
                        try
                        {
                            if (File.Exists(sLocalPath))
                                File.Delete(sLocalPath);

                            // A ".v7.3.dll" target also removes its ".v7.2.dll" sibling, e.g.
                            // "Calc.v7.3.dll" deletes "Calc.v7.2.dll".
                            string sDummy = sLocalPath.Substring(sLocalPath.Length - 9, 9);
                            if (String.CompareOrdinal(sDummy, ".v7.3.dll") == 0)
                            {
                                string sDummy1 = sLocalPath.Substring(0, sLocalPath.Length - 9);
                                sDummy1 += ".v7.2.dll";
                                if (File.Exists(sDummy1))
                                    File.Delete(sDummy1);
                            }

                            // A failure in deleting, unpacking or removing the compressed copy is
                            // shown and thrown on, which ends the loop and reaches
                            // CheckNewVersion's catch.
                            AS_Util.DecompresFile(sCompressedPath, sLocalPath);
                            File.Delete(sCompressedPath);
                        }
                        catch (Exception e)
                        {
                            bSomethingDownloaded = false;
                            MessageBox.Show(e.Message);
                            throw;
                        }

                        pBarTransfer.Value = 0;
                        bSomethingDownloaded = true;
                    }
                    else
                        bSomethingDownloaded = true;

                }
                else if (bNotEqual & bCheckOnly)
                    return bNotEqual;
            }
            // False when no entry needed an update.
            return bSomethingDownloaded;
        }


        public void Dispose()
        {
            // Closes the service client, which CheckNewVersion may already have closed after a
            // successful check.
            _wcfClient.Close(); 
        }
    }
}
