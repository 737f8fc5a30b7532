/*
 * Static helpers for an updater: showing a message box, setting the thread culture, unpacking a
 * GZip file, and pruning an install folder against an XML update manifest. DeleteFiles reads the
 * manifest's ignore list, removes other unprotected files under the folder, then passes the same
 * list to DeleteEmptyFolders. Both deletion passes use CheckDirectory to decide whether a folder
 * name protects its contents. Deletion errors are swallowed, so a locked file or non-empty folder
 * stays in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using System.Xml;
using System.IO;
using System.IO.Compression;


namespace AppStarter
{
   internal class AS_Util
    {
       public static void ShowMessage(string sMesage)
       {
           MessageBox.Show(sMesage);
       }
       /// <summary>
       /// Applies the Language setting to both the formatting and UI culture of the calling thread,
       /// using sl-SI only when the setting is null; an unknown culture name makes the CultureInfo
       /// constructor throw.
       /// </summary>
       public static void SetCultureToThread()
       {
           string lang = "sl-SI";
           if (Properties.Settings.Default.Language != null)
           {
               lang = Properties.Settings.Default.Language;
               CultureInfo CI = new CultureInfo(Properties.Settings.Default.Language);
                System.Threading.Thread.CurrentThread.CurrentCulture = CI;
               System.Threading.Thread.CurrentThread.CurrentUICulture = CI;
           }
           else
           {
               System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(lang);
               System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(lang);
           }
       }

       /// <summary>
       /// Streams the decompressed GZip content of ZipFileName into RealFileName, which is created
       /// or overwritten, in 4096-byte chunks.
       /// </summary>
       public static void DecompresFile(string ZipFileName, string RealFileName)
       {
           FileStream fin = new FileStream(ZipFileName, FileMode.Open);
           FileStream fout = new FileStream(RealFileName, FileMode.Create, FileAccess.Write);
           GZipStream zip = new GZipStream(fin, CompressionMode.Decompress, true);
           byte[] buffer = new byte[4096];
           int z;
           while (true)
           {
               // Read returns 0 only at the end of the stream; a shorter read writes just its z
               // bytes.
               z = zip.Read(buffer, 0, buffer.Length);
               if (z == 0)
               {
                   break;
               }

               fout.Write(buffer, 0, z);
           }
           // The GZip stream was opened with leaveOpen true, so the input file must be closed
           // separately.
           zip.Close();
           fout.Close();
           fin.Close();
       }

       /// <summary>
       /// Only the first /update/ignore node is used, uppercased and split on commas without
       /// trimming, so "a.dll, Data" yields "A.DLL" and " DATA". With no ignore node no file is
       /// deleted, but DeleteEmptyFolders still runs with a null list.
       /// </summary>
       public static void DeleteFiles(XmlDocument x_xmld, string sPath)
       {
            XmlNodeList list_ignore = x_xmld.SelectNodes("/update/ignore");
            XmlNodeList list_xname = x_xmld.SelectNodes("/update/name");
            List<String> igorelist = null;

           if (list_ignore.Count > 0)
            {
                XmlNode x_node = list_ignore[0];
                string ignore = x_node.InnerText;
                ignore = ignore.ToUpper();

               
                string[] sField = ignore.Split(',');
                igorelist = new List<String>(sField);
                string[] sFiles = Directory.GetFiles(sPath, "*.*", SearchOption.AllDirectories);
                for (int i = 0; i < sFiles.Length; i++)
                {
                    string sFileName = sFiles[i];
                    FileInfo fi = new FileInfo(sFileName);
                    bool bDeleteFile = true;
                   
                    string sFolderPath = fi.Directory.FullName;
                    // Folder path relative to sPath: sPath C:\App and folder C:\App\Data\Sub give
                    // \Data\Sub; files directly in sPath give an empty string.
                    string sFolderPath1 = sFolderPath.Replace(sPath, "");

                    if (!string.IsNullOrEmpty(fi.Name))
                    {

                       
                        if (igorelist.IndexOf(fi.Name.ToUpper()) > -1)
                        {
                            bDeleteFile = false;
                        }
                        if (bDeleteFile)
                        {
                            // A file is also kept when a manifest filename entry equals its name
                            // plus .myzip, compared case-sensitively.
                            bool b = x_xmld.SelectNodes("/update/name/filename").Cast<XmlNode>().Any(n => n.InnerText == fi.Name + ".myzip");
                            if (b)
                            {
                                bDeleteFile = false;
                            }
                        }
                       

                    }
                    // Can only turn deletion off, so it also runs for files already kept.
                    CheckDirectory(ref bDeleteFile, sFolderPath1, igorelist);
                    
                   
                    if (bDeleteFile)
                    {
                        try
                        {
                            File.Delete(sFileName);
                        }
                        catch(Exception)
                        {
                        }
                    }
                }
            }
            DeleteEmptyFolders(sPath, igorelist);       

       }

       /// <summary>
       /// Keeps the folder if its name is in the ignore list
       /// </summary>
       /// <param name="bDeleteFolder"></param>
       /// <param name="sDirectory"></param>
       /// <param name="list"></param>
       static bool CheckDirectory(ref bool bDeleteFolder, string sDirectory, List<String> list)
       {
            // Keeps when the first folder segment, or the first two joined by a backslash, is
            // listed: \Data\Sub tests DATA, then DATA\SUB. A value not starting with a backslash
            // has its backslashes removed and is tested whole.
            if (!string.IsNullOrEmpty(sDirectory))
            {
                string[] s = new string[0];
                   if(sDirectory.IndexOf("\\") == 0)
                    {
                        s =  sDirectory.Split('\\');
                        sDirectory = s[1];

                    }
               sDirectory = sDirectory.Replace("\\", "");
                if (list != null)
                {
                    if (list.IndexOf(sDirectory.ToUpper()) > -1)
                    {
                        bDeleteFolder = false;
                    }
                }
                if (s.Length > 2)
                {
                    sDirectory = s[1] + "\\" + s[2];
                    if (list != null)
                    {
                        if (list.IndexOf(sDirectory.ToUpper()) > -1)
                        {
                            bDeleteFolder = false;
                        }
                    }
                }
            }
            return bDeleteFolder;
      }

      /// <summary>
      /// Returns true if any subfolder contains files
      /// </summary>
      /// <param name="dataFileDirectoryPath"></param>
      /// <returns></returns>
      static bool FilesPresent(string dataFileDirectoryPath)
      {

          // Only immediate subfolders are checked, each recursively; files lying directly in
          // dataFileDirectoryPath do not count.
          IEnumerable<string> sub_directories =  Directory.EnumerateDirectories(dataFileDirectoryPath,"*.*",SearchOption.TopDirectoryOnly);
          return sub_directories.Any(d => Directory.EnumerateFiles(d, "*.*", SearchOption.AllDirectories).Any());
      }
       /// <summary>
       /// Delete empty folder
       /// </summary>
       /// <param name="sPath"></param>
       /// <param name="list"></param>
       public static void DeleteEmptyFolders(string sPath, List<String> list)
       {
           // Visits every folder below sPath; one with no files in its subfolders is deleted
           // unless its uppercased leaf name is in the list, and a null list protects nothing.
           String[] subfolders = Directory.GetDirectories(sPath, "*", SearchOption.AllDirectories);
           for (int i = 0; i < subfolders.Length; i++)
           {
               string sDirectory = subfolders[i];
               bool b =      FilesPresent(sDirectory);
               if (!b)
               {
                   bool bDelete = true;
                   DirectoryInfo directoryInfo = new DirectoryInfo(sDirectory);
                   CheckDirectory(ref bDelete, directoryInfo.Name, list);
                   if (bDelete)
                   {
                       try
                       {
                           // A non-recursive delete throws when the folder is not empty, and the
                           // catch leaves it in place.
                           Directory.Delete(sDirectory);
                       }
                       catch (Exception)
                       {
                       }
                   }
               }
           }
       }

    }
}
