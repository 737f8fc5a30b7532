/*
 * Exports one document, or its situations, to a zip file that the user picks. First it shows a
 * save dialog, then calls mFunctions.UpdateOrgKljOrgID on the affected documents.
 * mFunctions.ExportPrt_DokVXml then writes the XML file, which is zipped and deleted so only the
 * zip remains. The splash screen is shown once the dialog is accepted, and every exit path hides
 * it. Only an exception makes the method return false.
 */
using DevExpress.Mvvm;
using NLog;
using System;
using System.IO;
using System.Linq;

namespace EltaNix
{
    public static class ExportXML
    {
        private static readonly NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Izvozi dokument objekta PrtDok.
        /// </summary>
        /// <param name="_idDok"></param>
        /// <param name="_idProParent"></param>
        /// <param name="idDok"></param>
        /// <returns></returns>
        public static bool IzvoziDokVXml(int _idDok, int _idProParent, int? idDok, IMessageBoxService MessageBoxService, ISplashScreenService SplashScreenService, ISaveFileDialogService SaveFileDialogService, bool IzvozSituacij = false, int? idDok_situacija = null,int? SituacijaObdo = null)
        {
            // Stays true when the dialog is cancelled, when serialization returns false and when
            // no XML file appears, so true does not mean a file was written.
            bool retVal = true;
            try
            {
                string defFileName = string.Empty;
                // Picks one of three resource format strings for the suggested name. The
                // single-situation pattern also takes SituacijaObdo as its third argument.
                if (IzvozSituacij)
                {
                    if (idDok_situacija.HasValue)
                    {
                        defFileName = string.Format(EltaNix.Properties.Resources.SituacijeIzvozImeDatotekeEnaSituacija, _idDok, idDok, SituacijaObdo);
                    }
                    else
                    {
                        defFileName = string.Format(EltaNix.Properties.Resources.SituacijeIzvozImeDatotekeVseSituacije, _idDok, idDok);
                    }
                    
                }
                else
                {
                    defFileName = string.Format(EltaNix.Properties.Resources.navBarGroupDokumentiIzvozDokumentaVXmlDefFileName, _idDok, idDok);
                }
                SaveFileDialogService.Title = EltaNix.Properties.Resources.IzvozDokumentaXMLMsgBoxTitle;
                SaveFileDialogService.DefaultExt = "xml";
                SaveFileDialogService.DefaultFileName = defFileName;
                // On cancel nothing else runs: no splash, no update, no message.
                bool validfile = SaveFileDialogService.ShowDialog();
                if (validfile)
                {
                    SplashScreenService.ShowSplashScreen();
                    SplashScreenService.SetSplashScreenState(EltaNix.Properties.Resources.IzvozDokumentaXMLSplashScreen);
                    nlog.Info($"IzvoziDokumentXML_Start_idDok:{_idDok}");
                    string fileName = SaveFileDialogService.GetFullFileName();
                    string zipName;
                    string xmlName;
                    if (IzvozSituacij)
                    {
                        // Exporting all situations updates every Prt_Dok with the same
                        // IDDok_parent as the document idDok and with IDS_DokTip 60. That document
                        // is looked up by idDok, not by _idDok. If it is missing, no document is
                        // updated. The bool results of UpdateOrgKljOrgID are not checked.
                        if (!idDok_situacija.HasValue)
                        {
                            SQLite.SQLiteConnection conn = mFunctions.SQLConnection();
                            Prt_Dok idDokSit = conn.Table<Prt_Dok>().Where(d => d._id == idDok).FirstOrDefault();
                            if (idDokSit != null)
                            {
                                var situacije = conn.Table<Prt_Dok>().Where(t => t.IDDok_parent == idDokSit.IDDok_parent && t.IDS_DokTip.Equals(60)).ToList();
                                foreach (Prt_Dok sit in situacije)
                                {
                                    bool update = mFunctions.UpdateOrgKljOrgID(sit._id);
                                }
                            }
                        }
                        else
                        {
                            bool update = mFunctions.UpdateOrgKljOrgID(_idDok);
                        }
                    }
                    else
                    {
                        bool update = mFunctions.UpdateOrgKljOrgID(_idDok);
                    }
                    // Both names come from the one chosen path, and the extension test is
                    // case-sensitive. For example, "a.xml" gives zip "a.zip" and XML "a.xml".
                    // "a.zip" gives "a.zip" and "a.xml". "a" gives "a.zip" and "a.xml".
                    FileInfo checkFile = new FileInfo(fileName);
                    if (!checkFile.Extension.Equals(".zip"))
                    {
                        zipName = Path.ChangeExtension(fileName, ".zip");
                    }
                    else
                    {
                        zipName = fileName;
                    }
                    FileInfo checkFileDat = new FileInfo(fileName);
                    if (!checkFileDat.Extension.Equals(".xml"))
                    {
                        xmlName = Path.ChangeExtension(fileName, ".xml");
                    }
                    else
                    {
                        xmlName = fileName;
                    }
                    // The XML is written to xmlName, never to the zip path. If this returns false
                    // or the file is missing, the user gets no message.
                    if (mFunctions.ExportPrt_DokVXml(_idDok, _idProParent, xmlName, SplashScreenService, IzvozSituacij, idDok_situacija)) //Serializiram XML
                    {
                        nlog.Info("IzvoziDokumentXML_DatotekaJeSerializirana");
                        if (File.Exists(xmlName))
                        {
                            // An existing archive at the target path is removed before the new one
                            // is created there.
                            if (File.Exists(zipName))
                            {
                                File.Delete(zipName); //Izbrišem zip datoteko, če obstaja
                            }
                            DataAccess.SafelyCreateZipFromDirectory(zipName, xmlName); //Naredim zip datoteko
                            // Runs only after the zip call returns, so on an exception the XML
                            // file stays on disk.
                            File.Delete(xmlName); //Izbrišem datoteko xml po uspešnem zipenju
                            nlog.Info("IzvoziDokumentXML_DatotekaIzvozena");
                            // Hidden before the message box so the splash does not cover it. The
                            // check at the end then finds it inactive.
                            if (SplashScreenService.IsSplashScreenActive)
                            {
                                SplashScreenService.HideSplashScreen();
                            }
                            //Obvestim uporabnika da je vse ok izvozilo
                            MessageBoxService.ShowMessage(EltaNix.Properties.Resources.IzvoziMsgBoxIzvozKoncanSporocilo);
                        }
                    }
                    nlog.Info("IzvozDokumentaVXml_Konec");
                    // Covers the paths where serialization failed or no XML file existed, which
                    // skip the hide above.
                    if (SplashScreenService.IsSplashScreenActive)
                    {
                        SplashScreenService.HideSplashScreen();
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception may come from before the splash was shown, for example from the
                // dialog, hence the check.
                if (SplashScreenService.IsSplashScreenActive)
                {
                    SplashScreenService.HideSplashScreen();
                }
                nlog.Error(ex, "IzvozDokumentaVXml_Error");
                MessageBoxService.ShowMessage(ex.Message);
                retVal = false;
            }

            return retVal;
        }
    }
}
