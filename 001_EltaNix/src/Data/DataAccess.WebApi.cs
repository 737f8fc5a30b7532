/*
 * Keeps the list of web sources in the local SQLite database and calls REST endpoints on a chosen
 * source. Local methods open one connection per call, either directly or through Preberi, and
 * close it in finally. Every remote call goes through WebApi_Klic. It finds the source by its
 * local _id, gets a bearer token from WebApiConnect, adds the WebApiSifra and Jez_SourceID query
 * parameters, and returns the deserialized data, or null after logging. The public wrappers turn
 * that null into empty lists, except the demo download, which throws. WebApi_PrenesiNoveWebApi
 * needs the master source and a stored login for it, and brings the non-master rows in line with
 * the server's list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Linq;
using Newtonsoft.Json;
using RestSharp;
using SQLite;
using EltaNix.Common;
using EltaNix.Properties;

namespace EltaNix
{
    /// <summary>
    /// Seznam spletnih virov (PRTWPF_Web) in klici spletnega API-ja na izbrani vir, tako kot v
    /// WebApiConnect: žeton WebApiGetTokenString, časovna omejitev WebApiTimeout, parametri
    /// WebApiSifra (koda vira) in Jez_SourceID (jezik aplikacije).
    /// </summary>
    public static partial class DataAccess
    {
        #region Spletni viri v lokalni bazi
        /// <summary>
        /// Spletni viri: samoVeljavni izpusti vire z IsValid false, brez vkljuciOstale je to samo
        /// glavni vir (isMaster).
        /// </summary>
        public static ObservableCollection<PRTWPF_Web> PreberiWeb(bool samoVeljavni, bool vkljuciOstale)
        {
            // The whole table is loaded first, so both tests run in memory. IsValid null counts as
            // valid because the test is != false, and isMaster null counts as not master. Example:
            // samoVeljavni true with vkljuciOstale false returns master rows whose IsValid is true
            // or null.
            return Preberi(c => c.Table<PRTWPF_Web>().ToList().Where(w => (vkljuciOstale || w.isMaster == true) && (!samoVeljavni || w.IsValid != false)).ToList());
        }

        public static ObservableCollection<PRTWPF_Web> PreberiMasterWeb()
        {
            // Passing false for samoVeljavni means an invalid master is still returned.
            return PreberiWeb(false, false);
        }

        /// <summary>
        /// Privzeti vir (IsDefault) ali null.
        /// </summary>
        public static PRTWPF_Web PreberiWebIsDefault()
        {
            // If several rows have IsDefault set, the first row the query returns is used.
            return Preberi(c => c.Table<PRTWPF_Web>().Where(w => w.IsDefault == true).ToList()).FirstOrDefault();
        }

        public static ObservableCollection<PRTWPF_Web> PreberiWeb_WebApiIDbyCode(string sifra)
        {
            // Returns every row with that Code, so duplicate codes give several rows, and no match
            // gives an empty collection.
            return Preberi(c => c.Table<PRTWPF_Web>().Where(w => w.Code == sifra).ToList());
        }

        /// <summary>
        /// Licence prijavljenega uporabnika z nazivom v jeziku aplikacije.
        /// </summary>
        public static ObservableCollection<PRTWPF_Web_Licence> PreberiWebLicence(string uporabnik)
        {
            // The language is read once into a local, so the query compares against a plain string
            // value.
            string jez = Jezik;
            return Preberi(c =>
            {
                // Collects the _id of every login row for the user, so a user with several logins
                // gets the licences of all of them.
                List<int> prijave = c.Table<PRTWPF_Web_Login>().Where(l => l.UserName == uporabnik).ToList().Select(l => l._id).ToList();
                // Contains on the id list runs in memory, after the table has been loaded with
                // ToList.
                List<PRTWPF_Web_Licence> licence = c.Table<PRTWPF_Web_Licence>().ToList().Where(l => prijave.Contains(l.PRTWPF_Web_Login_Id)).ToList();
                foreach (PRTWPF_Web_Licence l in licence)
                {
                    // One text query runs per licence. When no text exists in the app language,
                    // the Naziv already on the row is kept.
                    l.Naziv = c.Table<PRTWPF_Web_LicenceTXT>().Where(t => t.PRTWPF_Web_Licenca_id == l._id && t.IDS_Jez_SourceID == jez).FirstOrDefault()?.Naziv ?? l.Naziv;
                }
                return licence;
            });
        }

        public static void WebApi_DodajNovWebApi()
        {
            SQLiteConnection conn = mFunctions.SQLConnection();
            try
            {
                // The new row is not master, not valid and not default, so PreberiWeb with
                // samoVeljavni true hides it until it is edited and marked valid.
                conn.Insert(new PRTWPF_Web { Description = "WebAPI", HttpAddress = "http://", isMaster = false, IsValid = false, IsDefault = false });
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Izbriše vir; glavnega vira ne.
        /// </summary>
        public static void WebApi_BrisiWebApi(int _id)
        {
            SQLiteConnection conn = mFunctions.SQLConnection();
            try
            {
                PRTWPF_Web w = conn.Find<PRTWPF_Web>(_id);
                // Find gives null for an unknown id, which is ignored. A row with isMaster null is
                // treated as deletable; only isMaster true is protected.
                if (w != null && w.isMaster != true)
                {
                    conn.Delete(w);
                }
            }
            finally
            {
                conn.Close();
            }
        }

        public static bool WebApi_UrediWebApi(PRTWPF_Web web)
        {
            SQLiteConnection conn = mFunctions.SQLConnection();
            try
            {
                // Returns true only if a row with the same primary key existed and was updated.
                return conn.Update(web) > 0;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Prenese vire, ki jih ima prijavljeni uporabnik na glavnem viru (GET
        /// api/Registration/WebApiPerUser?UserName=), in z njimi posodobi lokalne vire po id:
        /// novi se dodajo, obstoječi posodobijo (IsDefault ostane lokalen), preneseni viri, ki jih
        /// strežnik ne vrne več, se izbrišejo. Vrne false brez glavnega vira, prijave ali odgovora.
        /// </summary>
        public static bool WebApi_PrenesiNoveWebApi()
        {
            SQLiteConnection conn = mFunctions.SQLConnection();
            try
            {
                PRTWPF_Web master = conn.Table<PRTWPF_Web>().Where(w => w.isMaster == true).FirstOrDefault();
                // The login is looked up by the master's local _id, so no master also means no
                // login and a false result.
                PRTWPF_Web_Login login = master == null ? null : conn.Table<PRTWPF_Web_Login>().Where(l => l.PRTWPF_Web_Id == master._id).FirstOrDefault();
                if (login == null)
                {
                    return false;
                }
                // The user name from the stored login is sent as the UserName query parameter. A
                // failed call comes back as null.
                List<PRTWPF_Web> viri = WebApi_Klic<List<PRTWPF_Web>>(master._id, "/api/Registration/WebApiPerUser", Method.GET, null, "UserName", login.UserName);
                if (viri == null)
                {
                    return false;
                }
                // RunInTransaction rolls the deletes, inserts and updates back if any step throws.
                // The exception then reaches the catch below, which logs it and returns false.
                conn.RunInTransaction(() =>
                {
                    List<PRTWPF_Web> lokalni = conn.Table<PRTWPF_Web>().ToList().Where(w => w.isMaster != true).ToList();
                    // Only rows with a server id are compared and deleted, so rows added locally
                    // (id null) stay. Example: local ids 5, 7 and null with a server list of 5
                    // deletes 7 and keeps 5 and the null row.
                    lokalni.Where(l => l.id != null && !viri.Any(v => v.id == l.id)).ToList().ForEach(l => conn.Delete(l));
                    foreach (PRTWPF_Web v in viri)
                    {
                        // Local and server rows are matched on the server id, not on the local
                        // _id.
                        PRTWPF_Web l = lokalni.FirstOrDefault(x => x.id != null && x.id == v.id);
                        v.isMaster = false;
                        // The server's value is overwritten, so the user's local choice of default
                        // source survives the sync.
                        v.IsDefault = l?.IsDefault ?? false;
                        if (l == null)
                        {
                            conn.Insert(v);
                        }
                        else
                        {
                            // Copying the local primary key makes Update write over the existing
                            // local row instead of adding a new one.
                            v._id = l._id;
                            conn.Update(v);
                        }
                    }
                });
                return true;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "WebApi_PrenesiNoveWebApi");
                return false;
            }
            finally
            {
                conn.Close();
            }
        }
        #endregion

        #region Klici na spletni vir
        /// <summary>
        /// Seznam dokumentov vira (GET api/PRT_Dok?IDS_Val_SourceID=&amp;Demo=), za iskanje in uvoz demo projektov.
        /// </summary>
        public static ObservableCollection<Prt_Dok> WebApi_PreberiPrioDok(int webApiId, string IDS_Val_SourceID, string demo)
        {
            // A failed call (null) becomes an empty collection, so the view gets no rows rather
            // than an exception.
            return new ObservableCollection<Prt_Dok>(WebApi_Klic<List<Prt_Dok>>(webApiId, "/api/PRT_Dok", Method.GET, null, "IDS_Val_SourceID", IDS_Val_SourceID, "Demo", demo) ?? new List<Prt_Dok>());
        }

        /// <summary>
        /// XML demo projekta z glavnega vira (GET api/DemoDokument?IDDok=), ki ga uvozi mFunctions.ImportDocument.
        /// </summary>
        public static string WebApi_PrenosDemoDokumenta(int idDok)
        {
            // Takes the first master row, valid or not.
            PRTWPF_Web master = PreberiMasterWeb().FirstOrDefault();
            if (master == null)
            {
                throw new Exception(Resources.WebApiMasterApiNeObstaja);
            }
            // A null response and a response with empty Dok both end in the same failure message
            // below.
            string xml = WebApi_Klic<DemoDokument>(master._id, "/api/DemoDokument", Method.GET, null, "IDDok", idDok)?.Dok;
            if (string.IsNullOrEmpty(xml))
            {
                throw new Exception(Resources.WebApiNeuspesnaIzvedba);
            }
            return xml;
        }

        /// <summary>
        /// Postavke dokumenta vira za seznam postavk (GET api/PRTWPF_NivoTreePop?IDDok=&amp;IDS_Val_SourceID=);
        /// odgovor nosi XML PRTWPF_Nivoji, vrstice dobijo vir, iz katerega so prišle.
        /// </summary>
        public static ObservableCollection<Prt_Nivo> WebApi_NivoTreePop(int idDok, int webApiId, string IDS_Val_SourceID)
        {
            ObservableCollection<Prt_Nivo> seznam = new ObservableCollection<Prt_Nivo>();
            // The rows arrive as XML in the Nivoji property; no response or empty XML returns the
            // empty list.
            string xml = WebApi_Klic<PRTWPF_NivoTreePop>(webApiId, "/api/PRTWPF_NivoTreePop", Method.GET, null, "IDDok", idDok, "IDS_Val_SourceID", IDS_Val_SourceID)?.Nivoji;
            if (string.IsNullOrEmpty(xml))
            {
                return seznam;
            }
            // The source is looked up once to label every row with its Description and Code; an
            // unknown id leaves both null.
            PRTWPF_Web web = PreberiWeb(false, true).FirstOrDefault(w => w._id == webApiId);
            foreach (PRTWPF_Nivo n in mFunctions.XMLToObject<PRTWPF_Nivoji>(xml).Prt_Nivo)
            {
                Prt_Nivo p = new Prt_Nivo
                {
                    _id = n._id, IDNivo = n.IDNivo, IDNivoPrej = n.IDNivoPrej, IDNivoPrejCase = n.IDNivoPrejCase, IDS_NivoVrs = n.IDS_NivoVrs, IDS_NivoTip = n.IDS_NivoTip,
                    Sif = n.Sif, IDS_MerEnot_SourceID = n.IDS_MerEnot_SourceID, KrOpis = n.KrOpis, Kol = n.Kol, OznWSP = n.OznWSP, CenaPpd = n.CenaPpd, Zap = n.Zap,
                    VredPpd = n.VredPpd, IDS_NivoPostTip = n.IDS_NivoPostTip, Opis = n.Opis, OrgOpom = n.OrgOpom, Opom = n.Opom, DopoOpis = n.DopoOpis, OrgOpis = n.OrgOpis,
                    MerEnotaKrOpis = n.MerEnotaKrOpis, MerEnotaOpis = n.MerEnotaOpis, WBSOpis = n.WBSOpis,
                    XpertWebApiWebId = webApiId, XpertBazaSource = web?.Description, SifraWebApi = web?.Code
                };
                // The wizard values sent with each server row are copied onto the new row.
                p.PRT_NivoWSPVred.AddRange(n.PRT_NivoWSPVred);
                seznam.Add(p);
            }
            return seznam;
        }

        /// <summary>
        /// Vrste del čarovnika (GET api/PRT_S_VrsDel).
        /// </summary>
        public static ObservableCollection<PRT_S_VrsDel> WebApi_PreberiPRT_S_VrsDel(int webApiId, string IDS_Val_SourceID)
        {
            return new ObservableCollection<PRT_S_VrsDel>(WebApi_Klic<List<PRT_S_VrsDel>>(webApiId, "/api/PRT_S_VrsDel", Method.GET, null, "IDS_Val_SourceID", IDS_Val_SourceID) ?? new List<PRT_S_VrsDel>());
        }

        /// <summary>
        /// Elementi (skupine) vrste del (GET api/PRT_WSPGru?IDS_VrsDel=).
        /// </summary>
        public static List<PRT_WSPGru> WebApi_PreberiPRT_WSPGru(int webApiId, int IDS_VrsDel, string IDS_Val_SourceID)
        {
            // Same pattern as the other readers: a GET with query pairs, and null turned into an
            // empty list.
            return WebApi_Klic<List<PRT_WSPGru>>(webApiId, "/api/PRT_WSPGru", Method.GET, null, "IDS_VrsDel", IDS_VrsDel, "IDS_Val_SourceID", IDS_Val_SourceID) ?? new List<PRT_WSPGru>();
        }

        /// <summary>
        /// Koraki elementa (GET api/PRT_WSPKor?IDWSPGru=).
        /// </summary>
        public static List<PRT_WSPKor> WebApi_PreberiWSPKor(int webApiId, int IDWSPGru, string IDS_Val_SourceID)
        {
            return WebApi_PreberiElement<PRT_WSPKor>(webApiId, "/api/PRT_WSPKor", IDWSPGru, IDS_Val_SourceID);
        }

        /// <summary>
        /// Povezave med skupinami vrednosti (GET api/PRT_WSPSkupPov?IDWSPGru=).
        /// </summary>
        public static List<PRT_WSPSkupPov> WebApi_PreberiWSPSkupPov(int webApiId, int IDWSPGru, string IDS_Val_SourceID)
        {
            return WebApi_PreberiElement<PRT_WSPSkupPov>(webApiId, "/api/PRT_WSPSkupPov", IDWSPGru, IDS_Val_SourceID);
        }

        /// <summary>
        /// Vrednosti korakov (GET api/PRT_WSPVred?IDWSPGru=).
        /// </summary>
        public static List<PRT_WSPVred> WebApi_PreberiWSPVred(int webApiId, int IDWSPGru, string IDS_Val_SourceID)
        {
            return WebApi_PreberiElement<PRT_WSPVred>(webApiId, "/api/PRT_WSPVred", IDWSPGru, IDS_Val_SourceID);
        }

        /// <summary>
        /// Datoteke korakov (GET api/PRT_WSPGru_File?IDWSPGru=).
        /// </summary>
        public static List<PRT_WSPGru_File> WebApi_PreberiPRT_WSPGru_File(int webApiId, int IDWSPGru, string IDS_Val_SourceID)
        {
            return WebApi_PreberiElement<PRT_WSPGru_File>(webApiId, "/api/PRT_WSPGru_File", IDWSPGru, IDS_Val_SourceID);
        }

        /// <summary>
        /// Izračun cene izbranih vrednosti čarovnika (POST api/PRT_WSPGruCalc, telo PRT_WSPGruCalc).
        /// </summary>
        public static List<PRT_WSPGruCalc_Rezultat> WebApi_PreberiWSPGruRezultat(int webApiId, PRT_WSPGruCalc izracun)
        {
            // The calculation object is sent as the JSON body of a POST; the only query parameters
            // are the ones WebApi_Klic always adds.
            return WebApi_Klic<List<PRT_WSPGruCalc_Rezultat>>(webApiId, "/api/PRT_WSPGruCalc", Method.POST, izracun) ?? new List<PRT_WSPGruCalc_Rezultat>();
        }

        private static List<T> WebApi_PreberiElement<T>(int webApiId, string pot, int IDWSPGru, string IDS_Val_SourceID)
        {
            // Shared by the four element readers, which differ only in the path and the item type.
            return WebApi_Klic<List<T>>(webApiId, pot, Method.GET, null, "IDWSPGru", IDWSPGru, "IDS_Val_SourceID", IDS_Val_SourceID) ?? new List<T>();
        }

        /// <summary>
        /// Klic vira webApiId: pot glede na HttpAddress vira, parametri so pari ime, vrednost in gredo
        /// v poizvedbo skupaj z WebApiSifra in Jez_SourceID, telo (če je) kot JSON. Napaka se zapiše,
        /// vrne se null.
        /// </summary>
        private static T WebApi_Klic<T>(int webApiId, string pot, Method metoda, object telo, params object[] parametri) where T : class, new()
        {
            try
            {
                // Invalid sources are included, so a call can go to a source that the valid-only
                // lists hide.
                PRTWPF_Web web = PreberiWeb(false, true).FirstOrDefault(w => w._id == webApiId);
                if (web == null)
                {
                    throw new Exception(Resources.Wizard_IzbraniWebApiNeObstaja);
                }
                // A missing token raises an exception that the catch turns into a logged null.
                string token = WebApiConnect.WebApiGetTokenString(webApiId);
                if (string.IsNullOrEmpty(token))
                {
                    throw new Exception(Resources.WebApiTokenNiKreiran);
                }
                RestClient client = new RestClient(web.HttpAddress + pot);
                RestRequest request = new RestRequest(metoda);
                // The timeout is read from the WebApiTimeout app setting on every call; RestSharp
                // takes it in milliseconds.
                request.Timeout = Convert.ToInt32(ConfigurationManager.AppSettings["WebApiTimeout"].ToString());
                request.AddParameter("WebApiSifra", web.Code, ParameterType.QueryString);
                request.AddParameter("Jez_SourceID", Jezik, ParameterType.QueryString);
                // The params array holds name, value pairs. Example: "IDDok", 12,
                // "IDS_Val_SourceID", "X" adds IDDok=12 and IDS_Val_SourceID=X to the query.
                for (int i = 0; i < parametri.Length; i += 2)
                {
                    request.AddParameter((string)parametri[i], parametri[i + 1], ParameterType.QueryString);
                }
                if (telo != null)
                {
                    request.AddHeader("Content-Type", "application/json");
                    // With ParameterType.RequestBody the parameter name gives the content type and
                    // the value is the raw body text.
                    request.AddParameter("application/json", JsonConvert.SerializeObject(telo), ParameterType.RequestBody);
                }
                request.AddParameter("Authorization", "Bearer " + token, ParameterType.HttpHeader);
                IRestResponse<T> response = client.Execute<T>(request);
                // A status of 0 with no data means no HTTP response came back. The message falls
                // back to "Timeout" when RestSharp gives no error text.
                if (response.StatusCode == 0 && response.Data == null)
                {
                    throw new Exception(String.IsNullOrEmpty(response.ErrorMessage) ? "Timeout" : response.ErrorMessage);
                }
                // A 404 is reported with the source address, separate from other failures.
                if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(Resources.WebApiNotFound, web.HttpAddress));
                }
                if (!response.IsSuccessful)
                {
                    throw new Exception(Resources.WebApiResponseNotSuccessfull);
                }
                // Data can still be null if the body could not be deserialized to T; callers treat
                // that like a failed call.
                return response.Data;
            }
            catch (Exception ex)
            {
                // The log entry carries the path, e.g. "WebApi_Klic/api/PRT_Dok", so the failing
                // endpoint can be told apart.
                nlog.Error(ex, $"WebApi_Klic{pot}");
                return null;
            }
        }
        #endregion
    }
}
