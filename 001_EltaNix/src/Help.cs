/*
 * Loads help content for the application from a web API. The base address is the PRTWPF_Web row
 * marked isMaster in the local SQLite database. WebApi_PreberiHelp fetches every help row for the
 * current culture, assigns icon paths, and PreberiHelpIzWebApi stores the result in App.AppHelp.
 * WebApi_PreberiHelpDolgOpis fetches the long description of one file. Both calls build a
 * RestSharp GET whose timeout comes from the WebApiTimeout app setting. They turn failed responses
 * into exceptions that are caught and logged, so callers get an empty result instead of an error.
 * The SQLite connection is closed in finally on every path after it is opened.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace EltaNix
{
    public class Help
    {
        private static readonly NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Shape of one help row as RestSharp deserializes it from the response, plus ImagePath,
        /// which is filled in locally.
        /// </summary>
        public class XPERTHelpContent
        {
            public Int32 id { get; set; }

            public Nullable<Int32> IdPrej { get; set; }

            public String VrsticaOpis { get; set; }

            public String VrsticaDataView { get; set; }

            public Nullable<Int32> VrsticaZap { get; set; }

            public String FileOpis { get; set; }

            public String FileOpisDolg { get; set; }

            public String FileUrl { get; set; }

            public Nullable<Int32> FileStran { get; set; }

            public String FileBookmark { get; set; }

            public Nullable<Int32> FilePRTWPF_JezikID { get; set; }

            public String FileIkonaSif { get; set; }

            public String FileIkona { get; set; }

            public String FileIkonaViewer { get; set; }

            public Nullable<Int32> FileID { get; set; }
            /// <summary>
            /// Assigned in WebApi_PreberiHelp from the icon codes, and only for rows that have a
            /// FileID.
            /// </summary>
            public String ImagePath { get; set; }
            public Nullable<Int32> IsBold { get; set; }
            public Nullable<Int32> Zap { get; set; }


        }
        /// <summary>
        /// Returns the help rows. The collection is empty when the master web entry is missing, the
        /// request fails or the response is not a plain 200.
        /// </summary>
        public static ObservableCollection<XPERTHelpContent> WebApi_PreberiHelp()
        {
            ObservableCollection<XPERTHelpContent> AppHelp = new ObservableCollection<XPERTHelpContent>();
            // Evaluated before the try, so a failing cast or a null Application.Current is not
            // caught here and reaches the caller. The value is sent as PRTWPF_JezikSifra.
            var lng = (System.Windows.Application.Current as App).pCulture;
            SQLite.SQLiteConnection conn = mFunctions.SQLConnection();
            try
            {
                PRTWPF_Web selectedPRTWPF_Web = conn.Table<PRTWPF_Web>().Where(u => u.isMaster == true).FirstOrDefault();
                if (selectedPRTWPF_Web == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.Wizard_IzbraniWebApiNeObstaja.ToString());
                }
                var client = new RestSharp.RestClient($"{selectedPRTWPF_Web.HttpAddress}{"/api/Help/XPERTHelpVsebina"}");
                var request = new RestSharp.RestRequest(RestSharp.Method.GET);
                // RestSharp takes this timeout in milliseconds. A missing or non-numeric setting
                // throws here, and the catch logs it.
                request.Timeout = System.Convert.ToInt32(ConfigurationManager.AppSettings["WebApiTimeout"].ToString());
                request.AddParameter("App", "EltaNix"); //Tole je stalno
                request.AddParameter("PRTWPF_JezikSifra", lng); //Tole je stalno
                var restResponse = client.Execute<List<XPERTHelpContent>>(request);

                // Status 0 with no data means no HTTP response came back. Without an error text,
                // this is reported as a timeout.
                if (restResponse.StatusCode == 0 && restResponse.Data == null)
                {
                    if (string.IsNullOrEmpty(restResponse.ErrorMessage))
                    {
                        throw new Exception(@"Timeout");
                    }
                    else
                    {
                        throw new Exception(restResponse.ErrorMessage);
                    }
                }
                // A 404 is reported with the base address, so a wrong master address shows up in
                // the log.
                if (restResponse.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), selectedPRTWPF_Web.HttpAddress));
                }
                if (restResponse.IsSuccessful)
                {
                    // A successful status other than 200, such as 204, is treated as an error
                    // using the status description.
                    if ((restResponse.StatusCode == System.Net.HttpStatusCode.OK) && string.IsNullOrEmpty(restResponse.ErrorMessage))
                    {
                        foreach (XPERTHelpContent row in restResponse.Data)
                        {
                            if (row.FileID.HasValue)
                            {
                                // A null FileIkonaViewer or FileIkonaSif matches no icon, and
                                // the row is still added.
                                if (row.FileIkonaViewer?.ToUpper() == "PDF")
                                {
                                    // The checks run in sequence, so a later match overwrites an
                                    // earlier one. A row with viewer "PDF" and code "YOUTUBE" ends
                                    // with the YouTube icon. The paths are WPF pack component URIs
                                    // into this assembly's Image folder.
                                    row.ImagePath = @"/EltaNix;component/Image/pdf-32.png";
                                }
                                if (row.FileIkonaSif?.ToUpper() == "GIF")
                                {
                                    row.ImagePath = @"/EltaNix;component/Image/playIcon_32.png";
                                }
                                if (row.FileIkonaSif?.ToUpper() == "YOUTUBE")
                                {
                                    row.ImagePath = @"/EltaNix;component/Image/youtubeICO.png";
                                }

                            }
                            // Rows without a FileID are added too, with ImagePath left as
                            // received.
                            AppHelp.Add(row);
                        }
                    }
                    else
                    {
                        throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiResponseStatusCode.ToString(), restResponse.StatusDescription));
                    }

                }
                else
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiResponseNotSuccessfull.ToString());
                }

            }
            catch (Exception ex)
            {
                // Errors are only logged, and the caller receives whatever was added before the
                // exception.
                nlog.Error(ex, "WebApi_PreberiHelp");
            }
            finally
            {
                conn.Close();
            }

            return AppHelp;
        }
        /// <summary>
        /// Always returns true. On failure App.AppHelp is still replaced, by the empty or partial
        /// collection.
        /// </summary>
        public static bool PreberiHelpIzWebApi()
        {
            bool retVal = true;
            (System.Windows.Application.Current as App).AppHelp = WebApi_PreberiHelp();
            return retVal;
        }
        /// <summary>
        /// Response row for the long-description request. Only its first element is used.
        /// </summary>
        public class XPERTHelpFileDolgOpis
        {
            public Nullable<Int32> FileID { get; set; }
            public String FileOpisDolg { get; set; }
        }
        /// <summary>
        /// Returns a new object. FileID and FileOpisDolg stay null when the request fails or the
        /// list is empty.
        /// </summary>
        public static XPERTHelpFileDolgOpis WebApi_PreberiHelpDolgOpis(Int32 FileID)
        {
            ObservableCollection<XPERTHelpContent> AppHelp = new ObservableCollection<XPERTHelpContent>();
            XPERTHelpFileDolgOpis ret = new XPERTHelpFileDolgOpis();
            var lng = (System.Windows.Application.Current as App).pCulture;
            SQLite.SQLiteConnection conn = mFunctions.SQLConnection();
            try
            {
                PRTWPF_Web selectedPRTWPF_Web = conn.Table<PRTWPF_Web>().Where(u => u.isMaster == true).FirstOrDefault();
                if (selectedPRTWPF_Web == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.Wizard_IzbraniWebApiNeObstaja.ToString());
                }
                var client = new RestSharp.RestClient($"{selectedPRTWPF_Web.HttpAddress}{"/api/Help/XPERTHelpFileOpis"}");
                var request = new RestSharp.RestRequest(RestSharp.Method.GET);
                request.Timeout = System.Convert.ToInt32(ConfigurationManager.AppSettings["WebApiTimeout"].ToString());
                // FileID is sent as a GET parameter. The culture is not sent, unlike the content
                // request.
                request.AddParameter("FileID", FileID); //Tole je stalno
                var restResponse = client.Execute<List<XPERTHelpFileDolgOpis>>(request);

                if (restResponse.StatusCode == 0 && restResponse.Data == null)
                {
                    if (string.IsNullOrEmpty(restResponse.ErrorMessage))
                    {
                        throw new Exception(@"Timeout");
                    }
                    else
                    {
                        throw new Exception(restResponse.ErrorMessage);
                    }
                }
                if (restResponse.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), selectedPRTWPF_Web.HttpAddress));
                }
                if (restResponse.IsSuccessful)
                {
                    if ((restResponse.StatusCode == System.Net.HttpStatusCode.OK) && string.IsNullOrEmpty(restResponse.ErrorMessage))
                    {
                        // Only the first row is copied. Any further rows are read by the loop but
                        // ignored.
                        bool first = true;
                        foreach (XPERTHelpFileDolgOpis row in restResponse.Data)
                        {
                            if (first)
                            {
                                ret.FileID = row.FileID;
                                ret.FileOpisDolg = row.FileOpisDolg;
                                first = false;
                            }
                        }
                    }
                    else
                    {
                        throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiResponseStatusCode.ToString(), restResponse.StatusDescription));
                    }

                }
                else
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiResponseNotSuccessfull.ToString());
                }

            }
            catch (Exception ex)
            {
                // As with the content request, failures are logged only, and the caller gets the
                // empty object.
                nlog.Error(ex, "WebApi_PreberiHelpDolgOpis");
            }
            finally
            {
                conn.Close();
            }

            return ret;
        }
    }

}
