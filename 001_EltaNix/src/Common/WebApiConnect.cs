/*
 * Talks to a REST web service: it gets and caches bearer tokens, registers, logs in and updates
 * web users, downloads and activates licences, and lists, places, updates and deletes orders.
 * Service addresses and stored logins come from local SQLite tables, and the PRTWPF_Web row
 * flagged isMaster supplies the credentials for every token and the address for the purchase and
 * country calls. Tokens are cached per service id in App.lWebApiTokens. WebApiGetTokenString
 * reuses a cached token until it expires and otherwise calls WebApiGetToken. Each method opens its
 * own connection, closes it in finally, and mostly reports failures through a reply flag and
 * ErrorMsg rather than by throwing.
 */
using RestSharp;
using System;
using System.Configuration;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using System.IO;
using GemBox.Spreadsheet;
using System.Globalization;
using System.ComponentModel.DataAnnotations;
using System.Management;
using Application = System.Windows.Application;

namespace EltaNix.Common
{
    /// <summary>
    /// All members are static methods, one static logger or nested data classes, so no instance of
    /// this class is needed. The nested classes are the request and reply shapes exchanged with the
    /// service and returned to callers.
    /// </summary>
    public class WebApiConnect 
    {
        /// <summary>
        /// One NLog logger serves every static method here; each catch that logs passes its own
        /// label as the message.
        /// </summary>
        private static readonly NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();

        //registrira nov token za registriranega uporabnika
        public static bool WebApiGetToken(int PRTWPF_WebID)
        {
            // Returns true only when a new token has been stored in App.lWebApiTokens. Any failure
            // on the way is logged and yields false: a missing row, an unreachable address, a
            // non-200 status or a missing JSON key. Callers therefore check the result before
            // reading the cache, as WebApiGetTokenString does.
            bool result = true;
            // The connection is opened before the try so that the finally block can always close
            // it.
            SQLite.SQLiteConnection Connection = mFunctions.SQLConnection();
            try
            {
                // The target service row must exist; its HttpAddress receives the token request,
                // and the token is stored under its id.
                PRTWPF_Web Api = Connection.Table<PRTWPF_Web>().Where(p => p._id == PRTWPF_WebID).FirstOrDefault();
                if (Api == null)
                {
                    // The resource text is a format string; the requested id is inserted into its
                    // placeholder.
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), PRTWPF_WebID));
                }

                // The credentials always come from the master service's login, even when
                // PRTWPF_WebID names another service. The token stored for that other id is
                // therefore issued for the master account.
                PRTWPF_Web MasterWebApi = Connection.Table<PRTWPF_Web>().Where(p => p.isMaster == true).FirstOrDefault();

                if (MasterWebApi == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiMasterApiNeObstaja.ToString());
                }
                // If the master has several login rows, the first row the query returns supplies
                // the username and password.
                PRTWPF_Web_Login PrtLogin = Connection.Table<PRTWPF_Web_Login>().Where(p => p.PRTWPF_Web_Id == MasterWebApi._id).FirstOrDefault();
                if (PrtLogin==null)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiMasterApiUpNeObstaja.ToString(), PRTWPF_WebID));
                }

                // The stored password is encrypted, so it is decrypted just before it is sent. The
                // login, register and password-change methods below write it with the matching
                // Encrypt.
                SymCryptography crypt = new SymCryptography();

                RestClient client = new RestClient(Api.HttpAddress);

                // A HEAD probe with its own WebApiResponseTimeout setting runs before the token
                // call. An address that is unreachable or does not answer 200 fails with
                // WebApiNiDostopen before any credentials are sent.
                if (!URLExists(Api.HttpAddress))
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiNiDostopen.ToString());
                }
                // Password grant: grant_type, username and password travel as form fields in a PUT
                // to /Token on the service's base address.
                RestRequest request = new RestRequest("/Token", Method.PUT, DataFormat.Xml);
                // RestSharp takes the timeout in milliseconds; the value is read from the
                // WebApiTimeout app setting on every call.
                request.Timeout = Convert.ToInt32(ConfigurationManager.AppSettings["WebApiTimeout"].ToString());
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddParameter("grant_type", "password");
                request.AddParameter("username", PrtLogin.UserName);
                // The plain password exists only inside this request parameter; it is never
                // written back to the database.
                request.AddParameter("password", crypt.Decrypt(PrtLogin.Password));

                // The issue time is taken before the request is sent. The stored expiry therefore
                // counts from before the network round trip and lands slightly early rather than
                // late.
                long Cas = (Application.Current as App).ElapsedSeconds;

                IRestResponse response = client.Execute(request);
                // RestSharp reports status 0 when no HTTP response arrived at all, for example
                // after a refused connection or a timeout. The message falls back to "Timeout"
                // when RestSharp gave no error text.
                if (response.StatusCode == 0)
                {
                    throw new Exception(String.IsNullOrEmpty(response.ErrorMessage) ? "Timeout" : response.ErrorMessage);
                }
                if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    // A 404 means the service address answered but has no /Token route; the
                    // message names the address that was used.
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), Api.HttpAddress));
                }
                else if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var content = response.Content;
                    // Both fields are read from the same JSON body. If either key is absent, the
                    // dictionary lookup throws KeyNotFoundException, and the catch turns that into
                    // a false result.
                    string strToken = JsonConvert.DeserializeObject<Dictionary<string, object>>(content)["access_token"].ToString();
                    string strExpire = JsonConvert.DeserializeObject<Dictionary<string, object>>(content)["expires_in"].ToString();

                    Api_Token token = new Api_Token();

                    token.PRTWPF_Web_Id = PRTWPF_WebID;
                    token.Token = strToken;
                    token.CreatedTicks = Cas;
                    // The expiry is the issue time plus expires_in, on the same scale as
                    // ElapsedSeconds. For example, Cas 1000 and expires_in "3600" give
                    // WillExpireTicks 4600. From that reading on, WebApiGetTokenString treats the
                    // token as stale and refreshes it.
                    token.WillExpireTicks = Cas + Convert.ToInt64(strExpire);
                    token.Expires_in = strExpire;

                    // An earlier token for the same id is removed before the new one is added. The
                    // unfiltered FirstOrDefault lookup in WebApiGetTokenString after a refresh
                    // then finds the fresh token rather than an old one.
                    if ((Application.Current as App).lWebApiTokens != null)
                    {
                        Api_Token dbToken = (Application.Current as App).lWebApiTokens.Where(h => h.PRTWPF_Web_Id == PRTWPF_WebID).FirstOrDefault();
                        if (dbToken != null)
                        {
                            (Application.Current as App).lWebApiTokens.Remove(dbToken);
                        }
                    }
                    (Application.Current as App).lWebApiTokens.Add(token);
                }
                else
                {
                    // Any other status, such as a 400 for rejected credentials, ends in
                    // WebApiTokenNiKreiran and a false result.
                    throw new Exception(EltaNix.Properties.Resources.WebApiTokenNiKreiran.ToString());
                }

            }
            catch (Exception ex)
            {
                result = false;
                nlog.Error(ex, "WebApiGetToken");
            }
            finally
            {
                // The connection is closed on every path, including the early throws for missing
                // rows.
                Connection.Close();
            }

            return result;
        }

        //prevereni url če dejansko obstaja
        public static bool URLExists(string url)
        {
            // Sends a HEAD request to url and returns true only for status 200. WebRequest.Create
            // is outside the try, so a malformed or unsupported url throws to the caller instead
            // of returning false.
            System.Net.WebRequest request = System.Net.WebRequest.Create(url);
            request.Method = "HEAD";

            try
            {
                // The timeout is in milliseconds from WebApiResponseTimeout. When it runs out,
                // GetResponse throws WebException, which the catch turns into false.
                request.Timeout = Convert.ToInt32(ConfigurationManager.AppSettings["WebApiResponseTimeout"].ToString());

                using (System.Net.WebResponse response = request.GetResponse())
                {
                    // Comparing the enum's name with "OK" is the same as checking
                    // HttpStatusCode.OK, so other 2xx codes such as 204 give false. 4xx and 5xx
                    // answers never reach this line, because GetResponse throws WebException for
                    // them.
                    if ((response as System.Net.HttpWebResponse).StatusCode.ToString() == "OK")
                        return true;
                    else
                        return false;

                }
            }
            catch
            {
                // Every failure collapses to false with nothing logged: name resolution, refused
                // connection, timeout, an HTTP error status or a missing setting.
                return false;
            }
        }

        //preveri če je token še velajven in ga po potrebi posodobi
        public static string WebApiGetTokenString(int PrtWpf_Web_id)
        {
            // Returns a bearer token for the service id. When no unexpired token is cached, it
            // calls WebApiGetToken and returns the new token, or null if that fails. Callers test
            // the result with IsNullOrEmpty before building an Authorization header.
            string token = "";

            // The current ElapsedSeconds reading is compared with each cached token's
            // WillExpireTicks.
            long Cas = (Application.Current as App).ElapsedSeconds;
            Api_Token aToken = null;
            if ((Application.Current as App).lWebApiTokens!=null )
            {
                // Only a token whose expiry is still ahead of now qualifies. With WillExpireTicks
                // 4600, a call at 4599 reuses the token, while a call at 4600 misses it and
                // triggers a refresh.
                aToken= (Application.Current as App).lWebApiTokens.Where(t => t.PRTWPF_Web_Id == PrtWpf_Web_id && t.WillExpireTicks > Cas).FirstOrDefault();
            }
            if (aToken == null)
            {
                if (WebApiGetToken(PrtWpf_Web_id))
                {
                    // No expiry filter is needed here, because WebApiGetToken has just replaced
                    // this id's entry with a fresh token.
                    aToken = (Application.Current as App).lWebApiTokens.Where(t => t.PRTWPF_Web_Id == PrtWpf_Web_id).FirstOrDefault();
                    token = aToken.Token;
                }
                else
                {
                    // Null rather than the empty initial value marks a failed refresh; both fail
                    // the callers' IsNullOrEmpty checks.
                    token = null;
                }
            }
            else
            {
                token = aToken.Token;
            }
            return token;
        }

        //vpiši spletnega uporabnika
        public static Api_UpdateUser_Reply WebApiVpisiUporabnik(int PRTWPF_WebID, string Email, string Password)
        {
            // Logs in an existing web account with the Email and Password typed by the user and,
            // on success, stores it as a new local login row for the service. Two calls run in
            // order on one client: the token request, whose token lives only in accesstoken and is
            // never cached, then GetUserInfo with that token. Failures end as Updated false with
            // the exception's message in ErrorMsg; nothing is logged here.
            Api_UpdateUser_Reply result = new Api_UpdateUser_Reply();
            SymCryptography crypt = new SymCryptography();
            SQLite.SQLiteConnection Connection = mFunctions.SQLConnection();
            string accesstoken = string.Empty;
            try
            {
                PRTWPF_Web Api = Connection.Table<PRTWPF_Web>().Where(r => r._id == PRTWPF_WebID).FirstOrDefault();

                // The same client, and so the same base address, serves both the token call and
                // the GetUserInfo call below.
                RestClient client = new RestClient(Api.HttpAddress);
                RestRequest request = new RestRequest("/Token", Method.PUT, DataFormat.Xml);
                request.Timeout = Convert.ToInt32(ConfigurationManager.AppSettings["WebApiTimeout"].ToString());
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddParameter("grant_type", "password");
                request.AddParameter("username", Email);
                // Unlike WebApiGetToken, this sends the user's own input rather than the stored
                // master credentials.
                request.AddParameter("password", Password);

                IRestResponse response = client.Execute(request);
                // The same status-0 and 404 handling is applied to both calls in this method.
                if (response.StatusCode == 0)
                {
                    throw new Exception(String.IsNullOrEmpty(response.ErrorMessage) ? "Timeout" : response.ErrorMessage);
                }
                if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), Api.HttpAddress));
                }
                else if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                {
                    // A 400 from the token endpoint carries an OAuth-style error_description in
                    // its JSON body. That text, with its curly braces stripped, becomes the
                    // exception message shown to the user.
                    var content = response.Content;
                    dynamic dynamicObject = JsonConvert.DeserializeObject(content);
                    string message = dynamicObject.error_description;
                    throw new Exception(string.Format("Bad request: {0}", message.Replace("{", "").Replace("}", "")));
                }
                else if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var content = response.Content;
                    // Only access_token is read; the expiry is ignored because this token is used
                    // once, right below.
                    accesstoken = JsonConvert.DeserializeObject<Dictionary<string, object>>(content)["access_token"].ToString();
                }
                else
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiTokenNiKreiran.ToString());
                }


                request = null;
                response = null;
                // The second request reuses the variables; setting them to null first only drops
                // the old references.
                request = new RestRequest("api/Accounts/GetUserInfo", Method.GET, DataFormat.Json);
                request.Timeout = Convert.ToInt32(ConfigurationManager.AppSettings["WebApiTimeout"].ToString());
                request.AddHeader("Content-Type", "application/json");
                // The token just obtained authorizes GetUserInfo as a Bearer header on the
                // request.
                request.AddParameter("Authorization", string.Format("Bearer " + accesstoken + ""), ParameterType.HttpHeader);
                response = client.Execute(request);
                if (response.StatusCode == 0)
                {
                    throw new Exception(String.IsNullOrEmpty(response.ErrorMessage) ? "Timeout" : response.ErrorMessage);
                }
                if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), Api.HttpAddress));
                }
                else if (response.IsSuccessful)
                {
                    // The server's profile for the logged-in account fills the new row.
                    // EmailConfirmed becomes IsRegistred, the flag WebApiMainApiUserRegistered and
                    // NastaviGlobalneWebApiSpremenljivke filter on.
                    UserReturnModel UR = JsonConvert.DeserializeObject<UserReturnModel>(response.Content);

                    PRTWPF_Web_Login WebLogin = new PRTWPF_Web_Login();

                    WebLogin.Company = UR.Company;
                    WebLogin.UserName = UR.UserName;
                    WebLogin.Email = UR.Email;
                    WebLogin.FirstName = UR.FirstName;
                    WebLogin.LastName = UR.LastName;
                    WebLogin.IsRegistred = UR.EmailConfirmed;
                    // The password is stored encrypted. WebApiGetToken later decrypts it when this
                    // service is the master.
                    WebLogin.Password = crypt.Encrypt(Password);


                    WebLogin.PRTWPF_Web_Id = Api._id;

                    // Insert adds a row on every successful call; this method does not look for an
                    // existing row for the same user first.
                    Connection.Insert(WebLogin);
                    result.Updated = true;
                    result.ErrorMsg = null;
                }
                else
                {
                    // Builds one multi-line message from the server's validation errors.
                    string ErrMes = string.Empty;
                    var dynamicObject = JsonConvert.DeserializeObject<dynamic>(response.Content);

                    // Messages under modelState[""] are joined with newlines, and RestSharp's own
                    // ErrorMessage is appended last. For example, server messages "A" and "B" with
                    // ErrorMessage "C" give "A", newline, "B", newline, "C". A body without that
                    // structure makes the loop throw, and the catch then reports that exception's
                    // message instead.
                    foreach (var s in dynamicObject["modelState"][""])
                    {
                        ErrMes = string.Format("{0}{1}{2}", ErrMes, ErrMes.Length > 0 ? Environment.NewLine : "", s.Value);
                    }

                    if (!string.IsNullOrEmpty(response.ErrorMessage))
                    {
                        ErrMes = string.Format("{0}{1}{2}", ErrMes, ErrMes.Length > 0 ? Environment.NewLine : "", response.ErrorMessage);
                    }

                    // Throwing hands the joined text to the catch, which copies it into ErrorMsg.
                    throw new Exception(ErrMes);
                }

            }
            catch (Exception ex)
            {
                // Every exception, whether thrown above or raised by a null or a parse error, is
                // reported through ErrorMsg.
                result.Updated = false;
                result.ErrorMsg = ex.Message;

            }
            finally
            {
                Connection.Close();
            }

            return result;
        }

        //izpis osnovnega uporabnika
        public static Api_RegistredUser WebApiMainApiUserRegistered()
        {
            // Builds the user badge. It starts with the unregistered caption and the "user" icon
            // key, and replaces the caption with the username when the master service has a login
            // marked IsRegistred. Unlike its neighbours it has no catch: database errors reach the
            // caller after the connection is closed.
            Api_RegistredUser result = new Api_RegistredUser();

            result.Uporabnik = EltaNix.Properties.Resources.WebApiNeregistriranUporabnikPrvaStran.ToString();
            result.Ikona = "user";

            SQLite.SQLiteConnection Connection = mFunctions.SQLConnection();
            try
            {
                // Without a master row, the defaults are returned unchanged.
                PRTWPF_Web main_webapi = Connection.Table<PRTWPF_Web>().Where(t => t.isMaster == true).FirstOrDefault();
                if (main_webapi != null)
                {
                    // Only a confirmed login counts. A stored but unconfirmed login leaves the
                    // unregistered caption in place.
                    PRTWPF_Web_Login Login = Connection.Table<PRTWPF_Web_Login>().Where(l => l.PRTWPF_Web_Id == main_webapi._id && l.IsRegistred == true).FirstOrDefault();
                    if (Login != null)
                    {
                        result.Uporabnik = Login.UserName;
                        // The login row itself is returned, so callers can read its other fields
                        // without another query. The icon key is not changed for a registered
                        // user.
                        result.WebApiLogin = Login;
                    }
                }
            }
            finally
            {
                Connection.Close();
            }

            return result;
        }

        //uredi spletnega uporabnika
        public static Api_UpdateUser_Reply WebApiUserUpdate(int PRTWPF_WebID, Api_Register ApiUser)
        {
            // Sends edited profile data for ApiUser.Username to api/accounts/update and copies the
            // server's email-confirmation state into the local login row. The token is fetched
            // first, so a refresh may reach the network before the local checks run.
            Api_UpdateUser_Reply result = new Api_UpdateUser_Reply();
            SQLite.SQLiteConnection Connection = mFunctions.SQLConnection();
            try
            {
                // The token comes from the cache, or from a refresh with the master login's
                // credentials (see WebApiGetToken).
                string token = WebApiGetTokenString(PRTWPF_WebID);
                if (string.IsNullOrEmpty(token))
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiTokenNiKreiran);
                }
                // The service row supplies the base address for the update call.
                PRTWPF_Web Api = Connection.Table<PRTWPF_Web>().Where(r => r._id == PRTWPF_WebID).FirstOrDefault();
                if (Api == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.Wizard_IzbraniWebApiNeObstaja);
                }
                // The user must already be stored locally for this service; rows are matched on
                // service id and username.
                PRTWPF_Web_Login WebNovogaLogina = Connection.Table<PRTWPF_Web_Login>().Where(t => t.PRTWPF_Web_Id == Api._id && t.UserName == ApiUser.Username).FirstOrDefault();
                if (WebNovogaLogina == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiUrejanjeUporabnikaNiVpisan);
                }

                // The whole Api_Register object is sent as the JSON body, including both password
                // fields.
                var jsonString = JsonConvert.SerializeObject(ApiUser);
                RestClient client = new RestClient(Api.HttpAddress);
                RestRequest request = new RestRequest("api/accounts/update", Method.POST, DataFormat.Json);
                request.Timeout = Convert.ToInt32(ConfigurationManager.AppSettings["WebApiTimeout"].ToString());
                request.AddHeader("Content-Type", "application/json");
                // Clearing the parameters also drops the Content-Type header added just above. The
                // body parameter named "application/json" then sets the request's content type.
                request.Parameters.Clear();
                request.AddParameter("application/json", jsonString, ParameterType.RequestBody);
                // The Authorization header is added after the clear, so it survives.
                request.AddParameter("Authorization", string.Format("Bearer " + token + ""), ParameterType.HttpHeader);
                IRestResponse response = client.Execute(request);
                if (response.StatusCode == 0)
                {
                    throw new Exception(String.IsNullOrEmpty(response.ErrorMessage) ? "Timeout" : response.ErrorMessage);
                }
                if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), Api.HttpAddress));
                }
                // Any 2xx status counts as success here; 404 and status 0 were already turned into
                // exceptions.
                if (response.IsSuccessful)
                {
                    UserReturnModel RM = JsonConvert.DeserializeObject<UserReturnModel>(response.Content);
                    // The database is written only when the server's EmailConfirmed differs from
                    // the stored flag. RegistredDate is the local long-date text of the moment the
                    // change was seen, not a date from the server.
                    if (WebNovogaLogina.IsRegistred != RM.EmailConfirmed)
                    {
                        WebNovogaLogina.IsRegistred = RM.EmailConfirmed;
                        WebNovogaLogina.RegistredDate = DateTime.Now.ToLongDateString();
                        Connection.Update(WebNovogaLogina);
                    }
                    // The server's model goes back to the caller in rm; on any failure rm stays
                    // null.
                    result.rm = RM;
                }
                else
                {
                    // Other statuses throw with RestSharp's ErrorMessage as the text.
                    throw new Exception(response.ErrorMessage);
                }
                // Updated becomes true only when the server accepted the update.
                result.Updated = true;
                result.ErrorMsg = null;
            }
            catch (Exception ex)
            {
                // Failures are logged under the "Register User" label, then reported through the
                // reply.
                nlog.Error(ex, "WebAPI - Register User");
                result.Updated = false;
                result.ErrorMsg = ex.Message;
            }
            finally
            {
                Connection.Close();
            }
            return result;
        }

        //spremeni geslo
        public static Api_ChangePassword_Reply WebApiChangePassword(int PRTWPF_WebID, Api_PasswordChange ApiPassword)
        {
            // Changes the password on the server, then stores the new password encrypted in the
            // local login. ApiPassword carries the old, new and confirmation passwords as the JSON
            // body; the cached or refreshed bearer token authorizes the call.
            Api_ChangePassword_Reply result = new Api_ChangePassword_Reply();
            SymCryptography crypt = new SymCryptography();
            SQLite.SQLiteConnection Connection = mFunctions.SQLConnection();
            try
            {
                // The token is checked before any table is read, so a failed refresh is reported
                // as WebApiTokenNiKreiran.
                string token = WebApiGetTokenString(PRTWPF_WebID);
                if (string.IsNullOrEmpty(token))
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiTokenNiKreiran);
                }

                // The login is matched by service id alone. When several logins exist for one
                // service, the first one returned is the one updated.
                PRTWPF_Web_Login WebNovogaLogina = Connection.Table<PRTWPF_Web_Login>().Where(t => t.PRTWPF_Web_Id == PRTWPF_WebID).FirstOrDefault();
                if (WebNovogaLogina == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiUrejanjeUporabnikaNiVpisan);
                }

                // The service row gives the base address for the call.
                PRTWPF_Web Api = Connection.Table<PRTWPF_Web>().Where(i => i._id == PRTWPF_WebID).FirstOrDefault();
                if (Api == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.Wizard_IzbraniWebApiNeObstaja);
                }

                var jsonString = JsonConvert.SerializeObject(ApiPassword);
                RestClient client = new RestClient(Api.HttpAddress);
                RestRequest request = new RestRequest("api/accounts/changepassword", Method.POST, DataFormat.Json);
                request.Timeout = Convert.ToInt32(ConfigurationManager.AppSettings["WebApiTimeout"].ToString());
                request.AddHeader("Content-Type", "application/json");
                // As in the update call, the clear removes the header added above; the body
                // parameter's name sets the content type.
                request.Parameters.Clear();
                request.AddParameter("application/json", jsonString, ParameterType.RequestBody);
                request.AddParameter("Authorization", string.Format("Bearer " + token + ""), ParameterType.HttpHeader);
                IRestResponse response = client.Execute(request);
                if (response.StatusCode == 0)
                {
                    throw new Exception(String.IsNullOrEmpty(response.ErrorMessage) ? "Timeout" : response.ErrorMessage);
                }
                if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), Api.HttpAddress));
                }
                if (response.IsSuccessful)
                {
                    // The local copy follows the server's, because WebApiGetToken decrypts this
                    // stored password for the master login. Later token requests therefore send
                    // the new password.
                    WebNovogaLogina.Password = crypt.Encrypt(ApiPassword.NewPassword);
                    Connection.Update(WebNovogaLogina);
                }
                else
                {
                    throw new Exception(response.ErrorMessage);
                }
                // Changed becomes true only after both the server call and the local update have
                // succeeded.
                result.Changed = true;
                result.ErrorMsg = null;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "WebAPI - WebApiChangePassword");
                result.Changed = false;
                result.ErrorMsg = ex.Message;
            }
            finally
            {
                Connection.Close();
            }
            return result;
        }

        //registriraj spletnega uporabnika
        public static Api_Register_Reply WebApiRegister(int PRTWPF_WebID, Api_Register ApiUser)
        {
            // Creates a new web account through api/accounts/create, without a token, and records
            // it locally on success. A username already stored for this service is rejected with
            // WebApiUporabnikZeRegistriran before any network call.
            SymCryptography crypt = new SymCryptography();
            Api_Register_Reply result = new Api_Register_Reply();
            SQLite.SQLiteConnection Connection = mFunctions.SQLConnection();
            try
            {
                // The duplicate check is local only; accounts that exist on the server but not in
                // this database pass it.
                PRTWPF_Web_Login dbApiUser = Connection.Table<PRTWPF_Web_Login>().Where(t => t.PRTWPF_Web_Id == PRTWPF_WebID && t.UserName == ApiUser.Username).FirstOrDefault();
                if (dbApiUser != null)
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiUporabnikZeRegistriran);
                }
                // A missing service id ends the registration before anything is sent.
                PRTWPF_Web Api = Connection.Table<PRTWPF_Web>().Where(i => i._id == PRTWPF_WebID).FirstOrDefault();
                if (Api == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.Wizard_IzbraniWebApiNeObstaja);
                }

                var jsonString = JsonConvert.SerializeObject(ApiUser);
                RestClient client = new RestClient(Api.HttpAddress);
                RestRequest request = new RestRequest("api/accounts/create", Method.POST, DataFormat.Json);
                request.Timeout = Convert.ToInt32(ConfigurationManager.AppSettings["WebApiTimeout"].ToString());
                request.AddHeader("Content-Type", "application/json");
                // The clear drops the Content-Type header again; no Authorization header is added,
                // because account creation needs no token.
                request.Parameters.Clear();
                request.AddParameter("application/json", jsonString, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                if (response.StatusCode == 0)
                {
                    throw new Exception(String.IsNullOrEmpty(response.ErrorMessage) ? "Timeout" : response.ErrorMessage);
                }
                if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), Api.HttpAddress));
                }
                if (response.IsSuccessful)
                {
                    // The new row copies the submitted fields. IsRegistred is not set here; it is
                    // updated later, by WebApiPreveriCeJeEmailPotrjen or WebApiUserUpdate, when
                    // the server reports a confirmed email.
                    PRTWPF_Web_Login WebNovogaLogina = new PRTWPF_Web_Login();
                    WebNovogaLogina.UserName = ApiUser.Username;
                    WebNovogaLogina.FirstName = ApiUser.FirstName;
                    WebNovogaLogina.LastName = ApiUser.LastName;
                    // Stored encrypted, to be decrypted by WebApiGetToken when this service is the
                    // master.
                    WebNovogaLogina.Password = crypt.Encrypt(ApiUser.Password);
                    WebNovogaLogina.PRTWPF_Web_Id = PRTWPF_WebID;
                    WebNovogaLogina.Email = ApiUser.Email;
                    WebNovogaLogina.Company = ApiUser.Company;
                    WebNovogaLogina.isocodealpha2 = ApiUser.isocodealpha2;
                    WebNovogaLogina.PhoneNumber = ApiUser.PhoneNumber;
                    // The row is inserted only after the server has accepted the account, so a
                    // server rejection leaves no local trace.
                    Connection.Insert(WebNovogaLogina);
                }
                else
                {
                    string ErrMes = string.Empty;
                    var dynamicObject = JsonConvert.DeserializeObject<dynamic>(response.Content);
                    // Validation messages are joined as in the login method, but read under the
                    // ModelState key.
                    foreach (var s in dynamicObject["ModelState"][""])
                    {
                        ErrMes = string.Format("{0}{1}{2}", ErrMes, ErrMes.Length > 0 ? Environment.NewLine : "", s.Value);
                    }
                    if (!string.IsNullOrEmpty(response.ErrorMessage))
                    {
                        ErrMes = string.Format("{0}{1}{2}", ErrMes, ErrMes.Length > 0 ? Environment.NewLine : "", response.ErrorMessage);
                    }
                    throw new Exception(ErrMes);
                }
                // Registred is true only when the server accepted the account and the local insert
                // succeeded.
                result.Registred = true;
                result.ErrorMsg = null;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "WebAPI - Register User");
                result.Registred = false;
                result.ErrorMsg = ex.Message;
            }
            finally
            {
                Connection.Close();
            }
            return result;
        }

        //prenos licenc iz web aplikacije
        public static Api_Prenos_Licenc_Reply WebApiPrenosLicenc(int PRTWPF_WebID, Api_Register ApiUser)
        {
            // Replaces the local copy of the user's licences with the list from
            // api/Registration/LicencesPerUser. Local rows are deleted only after a 200 with no
            // error message. A failed request therefore leaves the previous copy in place.
            string token;
            Api_Prenos_Licenc_Reply result = new Api_Prenos_Licenc_Reply();
            SQLite.SQLiteConnection Connection = mFunctions.SQLConnection();

            try
            {

                // The token is checked first; without it nothing is read or deleted.
                token = WebApiGetTokenString(PRTWPF_WebID);
                if (string.IsNullOrEmpty(token))
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiTokenNiKreiran);
                }
                // The login is the first row for this service id. Its UserName is sent to the
                // server, and its _id owns the local licence rows.
                PRTWPF_Web_Login WebNovogaLogina = Connection.Table<PRTWPF_Web_Login>().Where(t => t.PRTWPF_Web_Id == PRTWPF_WebID).FirstOrDefault();
                if (WebNovogaLogina == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiUrejanjeUporabnikaNiVpisan);
                }
                PRTWPF_Web Api = Connection.Table<PRTWPF_Web>().Where(i => i._id == PRTWPF_WebID).FirstOrDefault();
                if (Api == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.Wizard_IzbraniWebApiNeObstaja);
                }

                PRTWPF_UserLicence ud = new PRTWPF_UserLicence();
                ud.UserName = WebNovogaLogina.UserName;
                ud.MacAddress = "";
                string jsonString = JsonConvert.SerializeObject(ud);
                // Here the endpoint path is part of the client's base URL, and the request names
                // no resource. UserName travels as a query parameter of the GET.
                RestClient client = new RestClient(Api.HttpAddress + "/api/Registration/LicencesPerUser");
                RestRequest request = new RestRequest(Method.GET);
                request.Timeout = Convert.ToInt32(ConfigurationManager.AppSettings["WebApiTimeout"].ToString());
                request.AddParameter("UserName", WebNovogaLogina.UserName);
                request.AddParameter("Authorization", string.Format("Bearer " + token + ""), ParameterType.HttpHeader);
                // Execute<T> deserializes the JSON array into Data.
                IRestResponse<List<PRTWPF_LicencesList>> response = client.Execute<List<PRTWPF_LicencesList>>(request);
                // Status 0 counts as a failure only when nothing was deserialized; a response that
                // carries Data continues.
                if (response.StatusCode == 0 && response.Data == null)
                {
                    throw new Exception(String.IsNullOrEmpty(response.ErrorMessage) ? "Timeout" : response.ErrorMessage);
                }
                if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), Api.HttpAddress));
                }
                // Statuses other than 2xx end with WebApiNeuspesnaIzvedba before any local row is
                // touched.
                if (response.IsSuccessful)
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.OK && string.IsNullOrEmpty(response.ErrorMessage))
                    {
                        // The text rows of each licence are deleted first, then the licences
                        // themselves. No text row is left pointing at a deleted licence id.
                        List<PRTWPF_Web_Licence> VUporabnikoveLicence = Connection.Table<PRTWPF_Web_Licence>().Where(s => s.PRTWPF_Web_Login_Id == WebNovogaLogina._id).ToList();
                        foreach (PRTWPF_Web_Licence pwl in VUporabnikoveLicence)
                        {
                            Connection.Table<PRTWPF_Web_LicenceTXT>().Delete(s => s.PRTWPF_Web_Licenca_id == pwl._id);
                        }
                        Connection.Table<PRTWPF_Web_Licence>().Delete(s => s.PRTWPF_Web_Login_Id == WebNovogaLogina._id);
                        // Entries can repeat a prtwpf_licenca_id with different language texts;
                        // such entries collapse into one local licence row with one text row per
                        // entry. For entries (licence 5, language A) and (licence 5, language B),
                        // the first inserts the licence row and its A text, and the second finds
                        // that row and adds only the B text. The licence fields therefore come
                        // from the first entry.
                        foreach (PRTWPF_LicencesList ls in response.Data)
                        {
                            int? PWL_id = null;
                            // Because all of this login's licences were deleted above, a match
                            // here can only be a row inserted earlier in this same loop.
                            PRTWPF_Web_Licence dbPrtWPFLic = Connection.Table<PRTWPF_Web_Licence>().Where(s => s.PRTWPF_Licenca_Id == ls.prtwpf_licenca_id && s.PRTWPF_Web_Login_Id == WebNovogaLogina._id).FirstOrDefault();
                            if (dbPrtWPFLic == null)
                            {
                                PRTWPF_Web_Licence PRTLic = new PRTWPF_Web_Licence();
                                PRTLic.PRTWPF_Web_Login_Id = WebNovogaLogina._id;
                                PRTLic.PRTWPF_Licenca_Id = ls.prtwpf_licenca_id;
                                PRTLic.Tip = ls.tip;
                                PRTLic.DatVel = ls.datVel;
                                PRTLic.DatAkt = ls.datAkt;
                                PRTLic.Lic = ls.lic;
                                PRTLic.MacAddress = ls.macAddress;
                                PRTLic.LicencaID = ls.licencaID;
                                PRTLic.AktivnaLicenca = ls.AktivnaLicenca;
                                Connection.Insert(PRTLic);
                                // The row is read back after Insert to learn its generated _id,
                                // matching on licence id and login id.
                                PRTWPF_Web_Licence dbPWL = Connection.Table<PRTWPF_Web_Licence>().Where(s => s.PRTWPF_Licenca_Id == ls.prtwpf_licenca_id && s.PRTWPF_Web_Login_Id == WebNovogaLogina._id).FirstOrDefault();
                                if (dbPWL != null)
                                {
                                    PWL_id = dbPWL._id;
                                }
                            }
                            else
                            {
                                // An existing row only receives the additional text row below; its
                                // licence fields are not updated.
                                PWL_id = dbPrtWPFLic._id;
                            }

                            // PWL_id stays null only when the read-back found nothing; the text is
                            // then skipped.
                            if (PWL_id != null)
                            {
                                // Each text row ties a language id and the licence name to the
                                // local licence row.
                                PRTWPF_Web_LicenceTXT PRTTXT = new PRTWPF_Web_LicenceTXT();
                                PRTTXT.IDS_Jez_SourceID = ls.ids_jez_sourceID;
                                PRTTXT.Naziv = ls.naziv;
                                PRTTXT.PRTWPF_Web_Licenca_id = PWL_id.Value;
                                Connection.Insert(PRTTXT);
                            }
                        }
                    }
                }
                else
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiNeuspesnaIzvedba.ToString());
                }
                // A success status other than 200, or one that carries an error message, skips the
                // rebuild but still reports Preneseno true.
                result.Preneseno = true;
                result.ErrorMsg = null;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "WebAPI - Register User");
                result.Preneseno = false;
                result.ErrorMsg = ex.Message;
            }
            finally
            {
                Connection.Close();
            }
            return result;
        }

        //registracija licence
        public static Api_Registracija_Licence_Reply WebApiRegistracijaLicence(int PRTWPF_WebID, Api_Register ApiUser, int PRTWPF_Licenca_id)
        {
            // Asks the service to activate licence PRTWPF_Licenca_id for the stored user on this
            // machine. The machine is identified by its WMI UUID, sent in the MacAddress field.
            // NastaviGlobalneWebApiSpremenljivke later compares that same UUID with the licence's
            // macAddress. Local licence rows are not changed here.
            string token;
            Api_Registracija_Licence_Reply result = new Api_Registracija_Licence_Reply();
            SQLite.SQLiteConnection Connection = mFunctions.SQLConnection();

            try
            {

                token = WebApiGetTokenString(PRTWPF_WebID);
                if (string.IsNullOrEmpty(token))
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiTokenNiKreiran);
                }
                // The first login stored for this service supplies the username sent with the
                // activation.
                PRTWPF_Web_Login WebNovogaLogina = Connection.Table<PRTWPF_Web_Login>().Where(t => t.PRTWPF_Web_Id == PRTWPF_WebID).FirstOrDefault();
                if (WebNovogaLogina == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiUrejanjeUporabnikaNiVpisan);
                }
                PRTWPF_Web Api = Connection.Table<PRTWPF_Web>().Where(i => i._id == PRTWPF_WebID).FirstOrDefault();
                if (Api == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.Wizard_IzbraniWebApiNeObstaja);
                }


                PRTWPF_AktivacijaLicence AL = new PRTWPF_AktivacijaLicence();
                // If reading the UUID throws, the exception is rethrown into this method's catch
                // and reported as a failed activation.
                AL.MacAddress = PreberiUnikatenPodatekORacunalniku();
                AL.UserName = WebNovogaLogina.UserName;
                AL.PRTWPF_Licenca_id = PRTWPF_Licenca_id;
                var jsonString = JsonConvert.SerializeObject(AL);
                RestClient client = new RestClient(Api.HttpAddress);
                // Activation is a JSON POST to api/Registration/LicencesUserActivate1 with a
                // bearer token.
                RestRequest request = new RestRequest("api/Registration/LicencesUserActivate1", Method.POST, DataFormat.Json);
                request.Timeout = Convert.ToInt32(ConfigurationManager.AppSettings["WebApiTimeout"].ToString());
                request.AddHeader("Content-Type", "application/json");
                request.Parameters.Clear();
                request.AddParameter("application/json", jsonString, ParameterType.RequestBody);
                request.AddParameter("Authorization", string.Format("Bearer " + token + ""), ParameterType.HttpHeader);
                IRestResponse response = client.Execute(request);
                if (response.StatusCode == 0)
                {
                    throw new Exception(String.IsNullOrEmpty(response.ErrorMessage) ? "Timeout" : response.ErrorMessage);
                }
                if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), Api.HttpAddress));
                }
                // Any 2xx status means the server accepted the activation.
                if (response.IsSuccessful)
                {
                    result.Registrirano = true;
                    result.ErrorMsg = null;
                }
                else
                {
                    // A rejected activation is returned rather than thrown, so it is not logged.
                    // ErrorMsg then holds RestSharp's ErrorMessage.
                    result.Registrirano = false;
                    result.ErrorMsg = response.ErrorMessage;
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "WebAPI - Aktivacija licence");
                result.Registrirano = false;
                result.ErrorMsg = ex.Message;
            }
            finally
            {
                Connection.Close();
            }
            return result;
        }

        //preveri če je email uporabnika potrjen
        public static Api_Registracija_Licence_Reply WebApiPreveriCeJeEmailPotrjen(int PRTWPF_WebID, string UserName)
        {
            // Refreshes the local IsRegistred flag of UserName from the server's EmailConfirmed
            // value and returns the reply built in back. Registrirano reports that the check
            // completed, not that the email is confirmed; the confirmation itself ends up in the
            // login row.
            Api_Registracija_Licence_Reply result = new Api_Registracija_Licence_Reply();
            string token;
            Api_Registracija_Licence_Reply back = new Api_Registracija_Licence_Reply();
            SQLite.SQLiteConnection Connection = mFunctions.SQLConnection();

            try
            {
                // The token is the master-credential token cached for this service id.
                token = WebApiGetTokenString(PRTWPF_WebID);
                if (string.IsNullOrEmpty(token))
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiTokenNiKreiran);
                }
                PRTWPF_Web Api = Connection.Table<PRTWPF_Web>().Where(i => i._id == PRTWPF_WebID).FirstOrDefault();
                if (Api == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.Wizard_IzbraniWebApiNeObstaja);
                }
                // The local row to update must exist for this service and username; otherwise the
                // check stops before any request.
                PRTWPF_Web_Login WebNovogaLogina = Connection.Table<PRTWPF_Web_Login>().Where(t => t.PRTWPF_Web_Id == PRTWPF_WebID && t.UserName == UserName).FirstOrDefault();
                if (WebNovogaLogina == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiUrejanjeUporabnikaNiVpisan);
                }
                RestClient client = new RestClient(Api.HttpAddress);
                // Same GetUserInfo call as in the login method, here with the cached token.
                RestRequest request = new RestRequest("api/Accounts/GetUserInfo", Method.GET, DataFormat.Json);
                request.Timeout = Convert.ToInt32(ConfigurationManager.AppSettings["WebApiTimeout"].ToString());
                request.AddHeader("Content-Type", "application/json");
                request.AddParameter("Authorization", string.Format("Bearer " + token + ""), ParameterType.HttpHeader);
                IRestResponse response = client.Execute(request);
                if (response.StatusCode == 0)
                {
                    throw new Exception(String.IsNullOrEmpty(response.ErrorMessage) ? "Timeout" : response.ErrorMessage);
                }
                if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), Api.HttpAddress));
                }
                if (response.IsSuccessful)
                {
                    // GetUserInfo describes the account behind the bearer token, and
                    // WebApiGetToken obtains that token with the master login. The result is
                    // written to the row matched by UserName.
                    UserReturnModel RM = JsonConvert.DeserializeObject<UserReturnModel>(response.Content);
                    if (WebNovogaLogina.IsRegistred != RM.EmailConfirmed)
                    {
                        WebNovogaLogina.IsRegistred = RM.EmailConfirmed;
                        // As in WebApiUserUpdate, the local long-date text of the moment the
                        // change was seen is recorded.
                        WebNovogaLogina.RegistredDate = DateTime.Now.ToLongDateString();
                        Connection.Update(WebNovogaLogina);
                    }
                    // Set on any 2xx answer, whether or not the flag changed.
                    back.Registrirano = true;
                    back.ErrorMsg = null;
                }
                else
                {
                    back.Registrirano = false;
                    back.ErrorMsg = response.ErrorMessage;
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "WebAPI - Preverjanje uporabnika");
                back.Registrirano = false;
                back.ErrorMsg = ex.Message;
            }
            finally
            {
                Connection.Close();
            }
            return back;
        }

        //pošlji zahtevo za pozabljeno geslo
        public static Api_Registracija_Licence_Reply WebApiEmailForgotPassword(string Email)
        {
            // Sends a forgot-password request for Email to the master service, without a token,
            // and returns the reply built in back. Registrirano true means the server accepted the
            // request. The database is only read, to find the master address.
            Api_Registracija_Licence_Reply result = new Api_Registracija_Licence_Reply();
            Api_Registracija_Licence_Reply back = new Api_Registracija_Licence_Reply();
            SQLite.SQLiteConnection Connection = mFunctions.SQLConnection();

            try
            {

                // The master service row is used regardless of which service the email was
                // registered with.
                PRTWPF_Web Api = Connection.Table<PRTWPF_Web>().Where(i => i.isMaster == true).FirstOrDefault();
                if (Api == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.Wizard_IzbraniWebApiNeObstaja);
                }

                // The JSON body has a single Email field.
                ForgotPasswordViewModel ApiUser = new ForgotPasswordViewModel();
                ApiUser.Email = Email;

                var jsonString = JsonConvert.SerializeObject(ApiUser);
                RestClient client = new RestClient(Api.HttpAddress);
                RestRequest request = new RestRequest("api/Accounts/ForgotPassword", Method.POST, DataFormat.Json);
                request.Timeout = Convert.ToInt32(ConfigurationManager.AppSettings["WebApiTimeout"].ToString());
                request.AddHeader("Content-Type", "application/json");
                // The Content-Type header is kept here, because the parameters are not cleared
                // before the body is added.
                request.AddParameter("application/json", jsonString, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                if (response.StatusCode == 0)
                {
                    throw new Exception(String.IsNullOrEmpty(response.ErrorMessage) ? "Timeout" : response.ErrorMessage);
                }
                if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), Api.HttpAddress));
                }
                // Any 2xx answer counts as accepted; the body is not inspected.
                if (response.IsSuccessful)
                {
                    back.Registrirano = true;
                    back.ErrorMsg = null;
                }
                else
                {
                    string ErrMes = string.Empty;
                    var dynamicObject = JsonConvert.DeserializeObject<dynamic>(response.Content);
                    // Server validation messages are joined as in the login method.
                    foreach (var s in dynamicObject["modelState"][""])
                    {
                        ErrMes = string.Format("{0}{1}{2}", ErrMes, ErrMes.Length > 0 ? Environment.NewLine : "", s.Value);
                    }
                    if (!string.IsNullOrEmpty(response.ErrorMessage))
                    {
                        ErrMes = string.Format("{0}{1}{2}", ErrMes, ErrMes.Length > 0 ? Environment.NewLine : "", response.ErrorMessage);
                    }
                    throw new Exception(ErrMes);
                }

            }
            catch (Exception ex)
            {
                nlog.Error(ex, "WebAPI - PosiljanjeForgotPassword");
                back.Registrirano = false;
                back.ErrorMsg = ex.Message;
            }
            finally
            {
                Connection.Close();
            }
            return back;
        }

        //prebiranje posebnega unikatnega podatka z računalnika
        public static string PreberiUnikatenPodatekORacunalniku()
        {
            // Reads the UUID of the first Win32_ComputerSystemProduct instance through WMI and
            // returns it as the machine identifier. With no instances the result is the empty
            // string. Failures are logged and rethrown, so each caller's own catch decides the
            // outcome.
            string strUUID = string.Empty;

            try
            {

                // WMI is Windows-only; the class is queried afresh on every call, and the result
                // is not cached.
                ManagementClass mc = new ManagementClass("Win32_ComputerSystemProduct");
                ManagementObjectCollection moc = mc.GetInstances();

                foreach (ManagementObject mo in moc)
                {
                    strUUID = (mo.Properties["UUID"].Value.ToString());
                    // Only the first instance counts; break stops the loop after it.
                    break;
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PreberiUnikatenPodatekORacunalniku");
                throw;
            }
            return strUUID;
        }

        //prebere globalne web aplikacijske spremenljivke
        public static void NastaviGlobalneWebApiSpremenljivke()
        {
            // Sets four App values: UporabnikRegistriran, LicencaPopisAktivna, LicencaPopisVeljaDo
            // and UIIDEnakKotNaLicenci. They end false or null unless the master service exists
            // and has a confirmed login; UporabnikRegistriran then becomes true. The other three
            // are set only when an unexpired licence with LicencaID 1, bound to this machine's
            // UUID, is found. Any exception resets all four.
            SQLite.SQLiteConnection Connection = mFunctions.SQLConnection();
            SymCryptography crypt = new SymCryptography();
            try
            {
                PRTWPF_Web master = Connection.Table<PRTWPF_Web>().Where(s => s.isMaster == true).FirstOrDefault();
                // Without a master service nothing can be registered, so every value is reset and
                // the method returns early; the finally still closes the connection.
                if (master == null)
                {
                    (Application.Current as App).UporabnikRegistriran = false;
                    (Application.Current as App).LicencaPopisAktivna = false;
                    (Application.Current as App).LicencaPopisVeljaDo = null;
                    (Application.Current as App).UIIDEnakKotNaLicenci = false;
                    return;
                }
                // Only a login marked IsRegistred counts as a registered user.
                PRTWPF_Web_Login login = Connection.Table<PRTWPF_Web_Login>().Where(s => s.PRTWPF_Web_Id == master._id && s.IsRegistred == true).FirstOrDefault();

                if (login == null)
                {
                    (Application.Current as App).UporabnikRegistriran = false;
                    (Application.Current as App).LicencaPopisAktivna = false;
                    (Application.Current as App).LicencaPopisVeljaDo = null;
                    (Application.Current as App).UIIDEnakKotNaLicenci = false;
                    return;
                }
                (Application.Current as App).UporabnikRegistriran = true;                
                
                PRTWPF_Web_Licence Licenca = null;
                DateTime dateValue;
                // The machine UUID is read once and compared with every candidate licence below.
                string macAD = PreberiUnikatenPodatekORacunalniku();
                PRTWPF_LicencesList LicencaDesifrirano = null;


                // Only rows with LicencaID 1 are candidates, and the first one that passes all the
                // checks wins.
                List<PRTWPF_Web_Licence> VUporabnikoveLicenceTypeOne = Connection.Table<PRTWPF_Web_Licence>().Where(s => s.PRTWPF_Web_Login_Id == login._id && s.LicencaID == 1).ToList();
                foreach (PRTWPF_Web_Licence plwl in VUporabnikoveLicenceTypeOne)
                {
                    // The Lic column holds an encrypted JSON copy of the licence. The checks use
                    // its decrypted macAddress and datVel, not the row's plain columns.
                    string desifriran = crypt.Decrypt(plwl.Lic);
                    PRTWPF_LicencesList desLic = JsonConvert.DeserializeObject<PRTWPF_LicencesList>(desifriran);
                    if (!string.IsNullOrEmpty(desLic.datVel))
                    {
                        // datVel is parsed with sl-SI date conventions whatever the UI culture; a
                        // licence with an empty datVel is skipped.
                        DateTimeFormatInfo calendar = new CultureInfo("sl-SI", false).DateTimeFormat;
                        dateValue = Convert.ToDateTime(desLic.datVel, calendar);

                        // Expiry is inclusive: a licence still counts while now is earlier than or
                        // equal to datVel, and is skipped once now passes it.
                        if (DateTime.Compare(DateTime.Now, dateValue) <= 0)
                        {
                            // The licence must be bound to this machine. Spaces are trimmed on
                            // both sides, and string.Equals compares ordinally and
                            // case-sensitively.
                            if (string.Equals(desLic.macAddress.Trim(), macAD.Trim()))
                            {
                                Licenca = plwl;
                                LicencaDesifrirano = desLic;
                                break;
                            }
                        }
                    }
                }
                if (Licenca != null)
                {
                    (Application.Current as App).LicencaPopisAktivna = true;
                    // For the ENG culture, the expiry is parsed again with an exact format built
                    // from the dot positions in datVel. A two-digit day puts the first dot at
                    // index 2, which gives "dd. ". The month length counts the space after that
                    // dot: a one-digit month puts the second dot at index 5, so 5-2-1 = 2 chooses
                    // "M", while a two-digit month puts it at 6, so length 3 chooses "MM".
                    if ((Application.Current as App).pCulture.Equals("ENG"))
                    {
                        string dateFormat = string.Empty;
                        int dotPosition1 = LicencaDesifrirano.datVel.IndexOf('.');
                        if (dotPosition1 != -1)
                        {
                            if (dotPosition1 == 1)
                            {
                                dateFormat = "d. ";
                            }
                            else
                            {
                                dateFormat = "dd. ";
                            }
                            // The search for the second dot starts just past the first.
                            int dotPosition2 = LicencaDesifrirano.datVel.IndexOf('.', dotPosition1 + 1);
                            if (dotPosition2 != -1)
                            {
                                int mesecDolzina = dotPosition2 - dotPosition1 - 1;
                                if (mesecDolzina > 2)
                                {
                                    dateFormat += "MM";
                                }
                                else
                                {
                                    dateFormat += "M";
                                }
                            }
                        }
                        // Year and time are always appended, so datVel must carry a time as
                        // HH:mm:ss. Otherwise ParseExact throws, and the catch clears every flag.
                        dateFormat += ". yyyy HH:mm:ss";

                        (Application.Current as App).LicencaPopisVeljaDo = DateTime.ParseExact(LicencaDesifrirano.datVel, dateFormat, new CultureInfo("en-EN"));
                    }
                    else
                    {
                        (Application.Current as App).LicencaPopisVeljaDo = Convert.ToDateTime(LicencaDesifrirano.datVel);
                    }
                    (Application.Current as App).UIIDEnakKotNaLicenci = true;
                }
                else
                {
                    (Application.Current as App).LicencaPopisAktivna = false;
                    (Application.Current as App).LicencaPopisVeljaDo = null;
                    (Application.Current as App).UIIDEnakKotNaLicenci = false;
                    // No qualifying licence: the three licence values are cleared, while
                    // UporabnikRegistriran stays true.
                    return;
                }

            }
            catch (Exception ex)
            {
                // Only the exception message is logged. Every flag is cleared, so a licence blob
                // that fails to decrypt or parse also marks the user as unregistered.
                nlog.Error(ex.Message, "NastaviGlobalneWebApiSpremenljivke - Branje licenc");
                (Application.Current as App).UporabnikRegistriran = false;
                (Application.Current as App).LicencaPopisAktivna = false;
                (Application.Current as App).LicencaPopisVeljaDo = null;
                (Application.Current as App).UIIDEnakKotNaLicenci = false;
            }
            finally
            {
                Connection.Close();
            }
        }

        //Vrni seznam naročil
        public static PovezavaOK WebApiNakupSeznamNarocil()
        {
            // Lists the current user's orders from the master service's OrdersPerUser endpoint
            // into PovezavaOK.Seznam. The language sent is App.pCulture, read before the try.
            // Failures are logged and returned as Preneseno false with the message.
            string token;
            List<PRTWPF_NarociloSeznam> lnarocila = new List<PRTWPF_NarociloSeznam>();
            PovezavaOK back = new PovezavaOK();
            int WebApiId;
            string jezik = (Application.Current as App).pCulture.ToString();
            SQLite.SQLiteConnection Connection = mFunctions.SQLConnection();

            try
            {
                // Every purchase call goes to the master service; without one the call fails with
                // WebApiMasterApiNeObstaja.
                PRTWPF_Web master_webapi = Connection.Table<PRTWPF_Web>().Where(t => t.isMaster == true).FirstOrDefault();
                if (master_webapi == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiMasterApiNeObstaja.ToString());
                }
                else
                {
                    WebApiId = master_webapi._id;
                }

                // The token is cached under the master's id and refreshed there when it has
                // expired.
                token = WebApiGetTokenString(master_webapi._id);
                if (string.IsNullOrEmpty(token))
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiTokenNiKreiran);
                }

                // The endpoint path is part of the client's base URL. The GET carries the
                // language, Skupina 2, and NarociloID and StatusID passed as null.
                RestClient client = new RestClient(master_webapi.HttpAddress + "/api/Purchase/OrdersPerUser");
                RestRequest request = new RestRequest(Method.GET);
                request.Timeout = Convert.ToInt32(ConfigurationManager.AppSettings["WebApiTimeout"].ToString());

                request.AddParameter("IDS_Jez_SourceID", jezik);
                request.AddParameter("Skupina", 2);
                request.AddParameter("PRTWPF_NarociloID", null);
                request.AddParameter("StatusID", null);
                request.AddParameter("Authorization", string.Format("Bearer " + token + ""), ParameterType.HttpHeader);

                IRestResponse<List<PRTWPF_NarociloSeznam>> response = client.Execute<List<PRTWPF_NarociloSeznam>>(request);

                // As in the licence download, status 0 is a failure only when no data was
                // deserialized.
                if (response.StatusCode == 0 && response.Data == null)
                {
                    throw new Exception(String.IsNullOrEmpty(response.ErrorMessage) ? "Timeout" : response.ErrorMessage);
                }
                if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), master_webapi.HttpAddress));
                }
                if (response.IsSuccessful)
                {
                    // A success status other than 200, or one with an error message, leaves the
                    // list empty but still reports Preneseno true.
                    if (response.StatusCode == System.Net.HttpStatusCode.OK && string.IsNullOrEmpty(response.ErrorMessage))
                    {
                        // Orders are copied one by one into the local list.
                        foreach (PRTWPF_NarociloSeznam narocilo in response.Data)
                        {
                            lnarocila.Add(narocilo);
                        }
                    }
                }
                else
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiNeuspesnaIzvedba.ToString());
                }

                // Only Seznam is filled; the packet and coupon lists of the reply stay null.
                back.Seznam = lnarocila;

                back.Preneseno = true;
                back.ErrorMsg = null;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "WebAPI - List if ourchase orders");
                back.Preneseno = false;
                back.ErrorMsg = ex.Message;
            }
            finally
            {
                Connection.Close();
            }
            return back;
        }

        //Vrni seznam paketov 
        public static PovezavaOK WebApiNakupSeznamPaketov()
        {
            // Same flow as the order list, against PacketsPerUser with the language and Skupina 2;
            // the result goes to SeznamPaketov.
            string token;
            List<PRTWPF_Paket> lPaketi = new List<PRTWPF_Paket>();
            PovezavaOK back = new PovezavaOK();
            int WebApiId;
            string jezik = (Application.Current as App).pCulture.ToString();
            SQLite.SQLiteConnection Connection = mFunctions.SQLConnection();

            try
            {
                PRTWPF_Web master_webapi = Connection.Table<PRTWPF_Web>().Where(t => t.isMaster == true).FirstOrDefault();
                if (master_webapi == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiMasterApiNeObstaja.ToString());
                }
                else
                {
                    WebApiId = master_webapi._id;
                }

                token = WebApiGetTokenString(master_webapi._id);
                if (string.IsNullOrEmpty(token))
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiTokenNiKreiran);
                }

                RestClient client = new RestClient(master_webapi.HttpAddress + "/api/Purchase/PacketsPerUser");
                RestRequest request = new RestRequest(Method.GET);
                request.Timeout = Convert.ToInt32(ConfigurationManager.AppSettings["WebApiTimeout"].ToString());

                request.AddParameter("IDS_Jez_SourceID", jezik);
                request.AddParameter("Skupina", 2);
                request.AddParameter("Authorization", string.Format("Bearer " + token + ""), ParameterType.HttpHeader);

                IRestResponse<List<PRTWPF_Paket>> response = client.Execute<List<PRTWPF_Paket>>(request);

                // Status 0 without data is reported as a timeout or as RestSharp's error text.
                if (response.StatusCode == 0 && response.Data == null)
                {
                    throw new Exception(String.IsNullOrEmpty(response.ErrorMessage) ? "Timeout" : response.ErrorMessage);
                }
                if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), master_webapi.HttpAddress));
                }
                if (response.IsSuccessful)
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.OK && string.IsNullOrEmpty(response.ErrorMessage))
                    {
                        foreach (PRTWPF_Paket packet in response.Data)
                        {
                            lPaketi.Add(packet);
                        }
                    }
                }
                else
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiNeuspesnaIzvedba.ToString());
                }

                // Only SeznamPaketov is filled in this reply.
                back.SeznamPaketov = lPaketi;

                back.Preneseno = true;
                back.ErrorMsg = null;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "WebAPI - List if packets");
                back.Preneseno = false;
                back.ErrorMsg = ex.Message;
            }
            finally
            {
                Connection.Close();
            }
            return back;
        }

        //Vrni seznam kuponov
        public static PovezavaOK WebApiNakupVrniKupon(string Sifra)
        {
            // Looks up the coupons matching the code Sifra through CouponForUser. Matches arrive
            // as a list in lKupon, which may be empty when nothing matches.
            string token;
            List<PRTWPF_Kupon> lKuponi = new List<PRTWPF_Kupon>();
            PovezavaOK back = new PovezavaOK();
            int WebApiId;
            string jezik = (Application.Current as App).pCulture.ToString();
            SQLite.SQLiteConnection Connection = mFunctions.SQLConnection();

            try
            {
                PRTWPF_Web master_webapi = Connection.Table<PRTWPF_Web>().Where(t => t.isMaster == true).FirstOrDefault();
                if (master_webapi == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiMasterApiNeObstaja.ToString());
                }
                else
                {
                    WebApiId = master_webapi._id;
                }

                token = WebApiGetTokenString(master_webapi._id);
                if (string.IsNullOrEmpty(token))
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiTokenNiKreiran);
                }

                RestClient client = new RestClient(master_webapi.HttpAddress + "/api/Purchase/CouponForUser");
                RestRequest request = new RestRequest(Method.GET);
                request.Timeout = Convert.ToInt32(ConfigurationManager.AppSettings["WebApiTimeout"].ToString());

                request.AddParameter("IDS_Jez_SourceID", jezik);
                // The coupon code goes unchanged into a query parameter, next to the language.
                request.AddParameter("Sifra", Sifra);
                request.AddParameter("Authorization", string.Format("Bearer " + token + ""), ParameterType.HttpHeader);

                IRestResponse<List<PRTWPF_Kupon>> response = client.Execute<List<PRTWPF_Kupon>>(request);

                if (response.StatusCode == 0 && response.Data == null)
                {
                    throw new Exception(String.IsNullOrEmpty(response.ErrorMessage) ? "Timeout" : response.ErrorMessage);
                }
                if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), master_webapi.HttpAddress));
                }
                if (response.IsSuccessful)
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.OK && string.IsNullOrEmpty(response.ErrorMessage))
                    {
                        foreach (PRTWPF_Kupon kupon in response.Data)
                        {
                            lKuponi.Add(kupon);
                        }
                    }
                }
                else
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiNeuspesnaIzvedba.ToString());
                }

                // lKupon is set even when the rebuild was skipped, so callers get an empty list
                // rather than null after a success.
                back.lKupon = lKuponi;
                back.Preneseno = true;
                back.ErrorMsg = null;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "WebAPI - List if coupons");
                back.Preneseno = false;
                back.ErrorMsg = ex.Message;
            }
            finally
            {
                Connection.Close();
            }
            return back;
        }

        //zamenjaj status narocilu
        public static PovezavaOK WebApiNakupUpateNarocila(int NarociloId, int StatusId)
        {
            // Asks the master service to set order NarociloId to status StatusId, with a GET and
            // query parameters. Failure comes at two levels. Transport or HTTP errors throw and
            // are logged. A 200 whose XpertNarociloResult has Success false returns the server's
            // ErrMes without logging.
            string token;
            PovezavaOK back = new PovezavaOK();
            int WebApiId;
            string jezik = (Application.Current as App).pCulture.ToString();
            SQLite.SQLiteConnection Connection = mFunctions.SQLConnection();

            try
            {
                PRTWPF_Web master_webapi = Connection.Table<PRTWPF_Web>().Where(t => t.isMaster == true).FirstOrDefault();
                if (master_webapi == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiMasterApiNeObstaja.ToString());
                }
                else
                {
                    WebApiId = master_webapi._id;
                }

                token = WebApiGetTokenString(master_webapi._id);
                if (string.IsNullOrEmpty(token))
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiTokenNiKreiran);
                }

                // This state change is carried by a GET; the ids travel as query parameters next
                // to the language.
                RestClient client = new RestClient(master_webapi.HttpAddress + "/api/Purchase/OrderStatusUpdate");
                RestRequest request = new RestRequest(Method.GET);
                request.Timeout = Convert.ToInt32(ConfigurationManager.AppSettings["WebApiTimeout"].ToString());

                request.AddParameter("IDS_Jez_SourceID", jezik);
                request.AddParameter("NarociloId", NarociloId);
                request.AddParameter("StatusId", StatusId);
                request.AddParameter("Authorization", string.Format("Bearer " + token + ""), ParameterType.HttpHeader);

                // The body is deserialized into a single XpertNarociloResult rather than a list.
                IRestResponse<XpertNarociloResult> response = client.Execute<XpertNarociloResult>(request);

                if (response.StatusCode == 0 && response.Data == null)
                {
                    throw new Exception(String.IsNullOrEmpty(response.ErrorMessage) ? "Timeout" : response.ErrorMessage);
                }
                if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), master_webapi.HttpAddress));
                }
                if (response.IsSuccessful)
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.OK && string.IsNullOrEmpty(response.ErrorMessage))
                    {
                        XpertNarociloResult xpertNarocilo = response.Data;
                        // The server's own Success flag decides the outcome of a 200. Its ErrMes
                        // is passed through unchanged as ErrorMsg.
                        if (!xpertNarocilo.Success)
                        {
                            back.Preneseno = false;
                            back.ErrorMsg = xpertNarocilo.ErrMes;
                        }
                        else
                        {
                            back.Preneseno = true; ;
                        }
                    }
                    else
                    {
                        back.Preneseno = false;
                        // A success status other than 200, or one with an error message, reports
                        // failure with a fixed text.
                        back.ErrorMsg = "Nedefinirano";
                    }
                }
                else
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiNeuspesnaIzvedba.ToString());
                }

            }
            catch (Exception ex)
            {
                nlog.Error(ex, "WebAPI - List if coupons");
                back.Preneseno = false;
                back.ErrorMsg = ex.Message;
            }
            finally
            {
                Connection.Close();
            }
            return back;
        }

        //zbriši narocilo
        public static PovezavaOK WebApiNakupBrisanjeNarocila(int NarociloId)
        {
            // Deletes order NarociloId through OrderDelete. It uses the same two-level result
            // handling as the status update: HTTP failures throw and are logged, and server
            // refusals come back in ErrorMsg.
            string token;
            PovezavaOK back = new PovezavaOK();
            int WebApiId;
            string jezik = (Application.Current as App).pCulture.ToString();
            SQLite.SQLiteConnection Connection = mFunctions.SQLConnection();

            try
            {
                PRTWPF_Web master_webapi = Connection.Table<PRTWPF_Web>().Where(t => t.isMaster == true).FirstOrDefault();
                if (master_webapi == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiMasterApiNeObstaja.ToString());
                }
                else
                {
                    WebApiId = master_webapi._id;
                }

                token = WebApiGetTokenString(master_webapi._id);
                if (string.IsNullOrEmpty(token))
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiTokenNiKreiran);
                }

                // A GET again carries the change, with the order id as a query parameter.
                RestClient client = new RestClient(master_webapi.HttpAddress + "/api/Purchase/OrderDelete");
                RestRequest request = new RestRequest(Method.GET);
                request.Timeout = Convert.ToInt32(ConfigurationManager.AppSettings["WebApiTimeout"].ToString());

                request.AddParameter("IDS_Jez_SourceID", jezik);
                request.AddParameter("NarociloId", NarociloId);
                request.AddParameter("Authorization", string.Format("Bearer " + token + ""), ParameterType.HttpHeader);

                IRestResponse<XpertNarociloResult> response = client.Execute<XpertNarociloResult>(request);

                if (response.StatusCode == 0 && response.Data == null)
                {
                    throw new Exception(String.IsNullOrEmpty(response.ErrorMessage) ? "Timeout" : response.ErrorMessage);
                }
                if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), master_webapi.HttpAddress));
                }
                if (response.IsSuccessful)
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.OK && string.IsNullOrEmpty(response.ErrorMessage))
                    {
                        // Success false from the server leaves the order in place and returns its
                        // message.
                        XpertNarociloResult xpertNarocilo = response.Data;
                        if (!xpertNarocilo.Success)
                        {
                            back.Preneseno = false;
                            back.ErrorMsg = xpertNarocilo.ErrMes;
                        }
                        else
                        {
                            back.Preneseno = true; ;
                        }
                    }
                    else
                    {
                        back.Preneseno = false;
                        back.ErrorMsg = "Nedefinirano";
                    }
                }
                else
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiNeuspesnaIzvedba.ToString());
                }

            }
            catch (Exception ex)
            {
                nlog.Error(ex, "WebApiNakupBrisanjeNarocila");
                back.Preneseno = false;
                back.ErrorMsg = ex.Message;
            }
            finally
            {
                Connection.Close();
            }
            return back;
        }

        //vstavi narocilo
        public static PovezavaOK WebApiNarociloInsertUpdate(PRTWPF_Narocilo narocilo, bool insert)
        {
            // Saves the order's billing fields as local defaults, then posts the order to
            // InsertOrder or UpdateOrder on the master service. The local write comes first and is
            // not undone, so a failed API call still leaves the new defaults stored.
            string token;
            PovezavaOK back = new PovezavaOK();
            int WebApiId;
            string jezik = (Application.Current as App).pCulture.ToString();
            SQLite.SQLiteConnection Connection = mFunctions.SQLConnection();

            try
            {
                // Only the default rows of ValueType 1, 2, 3 and 8 are loaded; they receive Naziv,
                // Kraj, IDDDV and the ZavezanecZaDDV flag respectively. Rows of other types are
                // untouched.
                List<PRTWPF_Def_Values> lst = Connection.Table<PRTWPF_Def_Values>().Where(s => s.ValueType == 1 || s.ValueType == 2 || s.ValueType == 3 || s.ValueType == 8).ToList();

                foreach (PRTWPF_Def_Values prd in lst)
                {
                    if (prd.ValueType == 1)
                    {
                        prd.ValueStr = narocilo.Naziv;
                    }
                    if (prd.ValueType == 2)
                    {
                        prd.ValueStr = narocilo.Kraj;
                    }
                    if (prd.ValueType == 3)
                    {
                        prd.ValueStr = narocilo.IDDDV;
                    }
                    if (prd.ValueType == 8)
                    {
                        // The boolean is stored as "1" or "0" in the string column.
                        prd.ValueStr = narocilo.ZavezanecZaDDV ? "1" : "0";
                    }
                }

                // sqlite-net's UpdateAll with true writes all rows in one transaction, so either
                // every default changes or none does.
                Connection.UpdateAll(lst, true);
                #region API klici

                // The master row is looked up only after the defaults are saved, so a missing
                // master still leaves them written.
                PRTWPF_Web master_webapi = Connection.Table<PRTWPF_Web>().Where(t => t.isMaster == true).FirstOrDefault();
                if (master_webapi == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiMasterApiNeObstaja.ToString());
                }
                else
                {
                    WebApiId = master_webapi._id;
                }

                // The token is fetched for the master service id taken just above.
                token = WebApiGetTokenString(WebApiId);
                if (string.IsNullOrEmpty(token))
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiTokenNiKreiran);
                }

                // The whole order, including its packet lines and coupon, is serialized as the
                // JSON body.
                var jsonString = JsonConvert.SerializeObject(narocilo);
                RestClient client = new RestClient(master_webapi.HttpAddress);
                string PovezavaUrl = string.Empty;
                // insert chooses the endpoint; the body is built the same way for both.
                if (insert)
                {
                    PovezavaUrl = "api/Purchase/InsertOrder";
                }
                else
                {
                    PovezavaUrl = "api/Purchase/UpdateOrder";
                }
                // POST with a JSON body; as elsewhere, the clear below drops the Content-Type
                // header added here.
                RestRequest request = new RestRequest(PovezavaUrl, Method.POST, DataFormat.Json);
                request.Timeout = Convert.ToInt32(ConfigurationManager.AppSettings["WebApiTimeout"].ToString());
                request.AddHeader("Content-Type", "application/json");
                request.Parameters.Clear();
                request.AddParameter("application/json", jsonString, ParameterType.RequestBody);
                request.AddParameter("Authorization", string.Format("Bearer " + token + ""), ParameterType.HttpHeader);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == 0)
                {
                    throw new Exception(String.IsNullOrEmpty(response.ErrorMessage) ? "Timeout" : response.ErrorMessage);
                }
                if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), master_webapi.HttpAddress));
                }
                // Any 2xx status counts as saved.
                if (response.IsSuccessful)
                {
                    back.Preneseno = true;
                }
                else
                {
                    throw new Exception(response.ErrorMessage);
                }

                back.Preneseno = true;
                back.ErrorMsg = null;

                #endregion
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "WebAPI - WebApiNarociloInsertUpdate");
                back.Preneseno = false;
                back.ErrorMsg = ex.Message;
            }
            finally
            {
                Connection.Close();
            }
            return back;
        }

        //vrni seznam drzav
        public static List<PRTWPF_Drzave> WebApiVrniSeznamDrzav()
        {
            // Fetches the country list from the master service without a token. Failures are only
            // logged: the caller receives whatever list was built, which is empty when the request
            // failed, so an empty list cannot be told apart from an error.
            List<PRTWPF_Drzave> lDrzave = new List<PRTWPF_Drzave>();
            SQLite.SQLiteConnection Connection = mFunctions.SQLConnection();

            try
            {
                string jezik = (Application.Current as App).pCulture.ToString();
                // An absent master is reported with the same resource text as an unknown service
                // id.
                PRTWPF_Web master_webapi = Connection.Table<PRTWPF_Web>().Where(i => i.isMaster == true).FirstOrDefault();
                if (master_webapi == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.Wizard_IzbraniWebApiNeObstaja);
                }

                // The endpoint path is part of the client's base URL, and the request's resource
                // is empty.
                RestClient client = new RestClient(master_webapi.HttpAddress + "/api/Country/ListOfCountries");
                RestRequest request = new RestRequest("", Method.GET, DataFormat.Json);
                request.Timeout = Convert.ToInt32(ConfigurationManager.AppSettings["WebApiTimeout"].ToString());
                request.AddParameter("IDS_Jez_SourceID", jezik);
                IRestResponse<List<PRTWPF_Drzave>> response = client.Execute<List<PRTWPF_Drzave>>(request);
                // Here status 0 fails whether or not data arrived.
                if (response.StatusCode == 0)
                {
                    throw new Exception(String.IsNullOrEmpty(response.ErrorMessage) ? "Timeout" : response.ErrorMessage);
                }
                if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), master_webapi.HttpAddress));
                }
                // Only a plain 200 without an error message fills the list.
                if (response.IsSuccessful)
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.OK && string.IsNullOrEmpty(response.ErrorMessage))
                    {
                        foreach (PRTWPF_Drzave dz in response.Data)
                        {
                            lDrzave.Add(dz);
                        }
                    }
                }
                else
                {
                    string ErrMes = string.Empty;
                    var dynamicObject = JsonConvert.DeserializeObject<dynamic>(response.Content);
                    // Server validation messages are joined as in the register method.
                    foreach (var s in dynamicObject["ModelState"][""])
                    {
                        ErrMes = string.Format("{0}{1}{2}", ErrMes, ErrMes.Length > 0 ? Environment.NewLine : "", s.Value);
                    }
                    if (!string.IsNullOrEmpty(response.ErrorMessage))
                    {
                        ErrMes = string.Format("{0}{1}{2}", ErrMes, ErrMes.Length > 0 ? Environment.NewLine : "", response.ErrorMessage);
                    }
                    throw new Exception(ErrMes);
                }

            }
            catch (Exception ex)
            {
                // The error is only logged; the method still returns the list.
                nlog.Error(ex, "WebAPI - Register User");
            }
            finally
            {
                Connection.Close();
            }
            return lDrzave;
        }

        public static ObservableCollection<PRT_S_VrsDel_Tree_File> WebApi_PreberiPRT_S_VrsDel_Tree_File(int PrtWpf_Web_id)
        {
            // Reads the document tree for one service and marks its file nodes for display. The
            // request sends Tip 2, the service's Code and the language. Failures are logged, and
            // the collection comes back empty or partly filled; the caller gets no error.
            ObservableCollection<PRT_S_VrsDel_Tree_File> result = new ObservableCollection<PRT_S_VrsDel_Tree_File>();
            string token;
            string jezik = (Application.Current as App).pCulture;
            SQLite.SQLiteConnection Connection = mFunctions.SQLConnection();
            try
            {
                
                // The token is fetched before the service row is looked up, so a refresh can
                // happen even for an unknown id.
                token = WebApiGetTokenString(PrtWpf_Web_id);
                PRTWPF_Web j = Connection.Table<PRTWPF_Web>().Where(s => s._id == PrtWpf_Web_id).FirstOrDefault();
                if (j == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.Wizard_IzbraniWebApiNeObstaja.ToString());
                }

                // The endpoint path is appended to the service address to form the client's base
                // URL.
                RestClient client = new RestClient(string.Format("{0}{1}", j.HttpAddress, "/api/PRT_S_VrsDel_Tree_File"));
                RestRequest request = new RestRequest(Method.GET);
                request.Timeout = Convert.ToInt32(ConfigurationManager.AppSettings["WebApiTimeout"].ToString());

                // Tip, WebApiSifra and Jez_SourceID are sent as query parameters of the GET.
                request.AddParameter("Tip", 2);
                request.AddParameter("WebApiSifra", j.Code);
                request.AddParameter("Jez_SourceID", jezik);

                request.AddParameter("Authorization", string.Format("Bearer " + token + ""), ParameterType.HttpHeader);
                IRestResponse<List<PRT_S_VrsDel_Tree_File>> response = client.Execute<List<PRT_S_VrsDel_Tree_File>>(request);
                // Status 0 is a failure only when nothing was deserialized.
                if (response.StatusCode == 0 && response.Data == null)
                {
                    throw new Exception(String.IsNullOrEmpty(response.ErrorMessage) ? "Timeout" : response.ErrorMessage);
                }
                if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), j.HttpAddress));
                }
                if (response.IsSuccessful)
                {
                    // Only a plain 200 without an error message is processed; other success
                    // statuses throw with the status description.
                    if (response.StatusCode == System.Net.HttpStatusCode.OK && string.IsNullOrEmpty(response.ErrorMessage))
                    {
                        foreach (PRT_S_VrsDel_Tree_File tf in response.Data)
                        {
                            // Only nodes with File1 equal to 1 get the PDF icon and a flag chosen
                            // by IDS_Jez. Values outside the listed cases, including a null
                            // IDS_Jez, get an empty flag path. Other nodes keep ImagePath and
                            // Zastava as delivered. The paths are WPF component resource
                            // references into this assembly's Image folder.
                            if (tf.File1 == 1)
                            {
                                tf.ImagePath = "/EltaNix;component/Image/pdf-32.png";
                                switch (tf.IDS_Jez)
                                {
                                    case 1:
                                        tf.Zastava = "/EltaNix;component/Image/si_vecja.png";
                                        break;
                                    case 3:
                                        tf.Zastava = "/EltaNix;component/Image/gb_vecja.png";
                                        break;
                                    case 8:
                                        tf.Zastava = "/EltaNix;component/Image/hr_vecja.png";
                                        break;
                                    case 9:
                                        tf.Zastava = "/EltaNix;component/Image/macedonia-flag-icon-32.png";
                                        break;
                                    case 10:
                                        tf.Zastava = "/EltaNix;component/Image/rs_vecja.png";
                                        break;
                                    default:
                                        tf.Zastava = "";
                                        break;
                                }
                            }
                            // Every node is added in server order, whether or not it was marked.
                            result.Add(tf);
                        }
                    }
                    else 
                    {
                        throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiResponseStatusCode.ToString(), response.StatusDescription));
                    }
                }
                else
                {

                    // A status that is not 2xx becomes WebApiResponseNotSuccessfull, which is
                    // logged and swallowed below.
                    throw new Exception(EltaNix.Properties.Resources.WebApiResponseNotSuccessfull.ToString());
                }
            }
            catch (Exception ex)
            {
                // Logged under its own label; the partly or fully empty collection is still
                // returned.
                nlog.Error(ex, "WebApi_PreberiWSPVred");

            }
            finally
            {
                Connection.Close();
            }
            return result;
        }

        //token
        public class Api_Token
        {
            /// <summary>
            /// Api_Token: one cached bearer token per service id, held in App.lWebApiTokens and
            /// looked up by PRTWPF_Web_Id.
            /// </summary>
            public int PRTWPF_Web_Id { get; set; }
            public string Token { get; set; }
            /// <summary>
            /// Despite their names, both Ticks fields hold App.ElapsedSeconds readings: the moment
            /// of issue, and that moment plus expires_in.
            /// </summary>
            public long CreatedTicks { get; set; }
            public long WillExpireTicks { get; set; }
            /// <summary>
            /// The raw expires_in text exactly as the token endpoint returned it.
            /// </summary>
            public string Expires_in { get; set; }
        }

        public class Api_RegistredUser
        {
            /// <summary>
            /// Api_RegistredUser: Uporabnik is the caption text, Ikona an icon key, and WebApiLogin
            /// the confirmed master login, or null when there is none.
            /// </summary>
            public string Uporabnik { get; set; }
            public string Ikona { get; set; }
            public PRTWPF_Web_Login WebApiLogin { get; set; }
        }

        //registracija novega uporabnika
        public class Api_Register
        {
            /// <summary>
            /// Api_Register: the body of account creation and profile update, serialized as-is by
            /// Json.NET. The DataAnnotations attributes describe validation rules for whatever
            /// validator runs them; they do not affect serialization.
            /// </summary>
            [Required]
            [EmailAddress]
            [Display(Name = "Username")]
            public string Username { get; set; }

            [Required]
            [Display(Name = "First Name")]
            public string FirstName { get; set; }

            [Required]
            [Display(Name = "Last Name")]
            public string LastName { get; set; }

            [Required]
            [EmailAddress]
            [Display(Name = "Email")]
            public string Email { get; set; }

            [Display(Name = "Role Name")]
            public string RoleName { get; set; }

            /// <summary>
            /// StringLength fills {0} with the display name and {2} with MinimumLength, so a short
            /// password gives "The Password must be at least 6 characters long."; the upper bound
            /// is 100 characters.
            /// </summary>
            [Required]
            [StringLength(100, ErrorMessage = "The {0} must be at least {2} characters long.", MinimumLength = 6)]
            [DataType(DataType.Password)]
            [Display(Name = "Password")]
            public string Password { get; set; }

            /// <summary>
            /// Compare requires ConfirmPassword to equal Password exactly.
            /// </summary>
            [Required]
            [DataType(DataType.Password)]
            [Display(Name = "Confirm password")]
            [Compare("Password", ErrorMessage = "The password and confirmation password do not match.")]
            public string ConfirmPassword { get; set; }

            [Required]
            public string Company { get; set; }

            /// <summary>
            /// The same two-letter code as PRTWPF_Drzave.isocodealpha2; WebApiRegister copies it
            /// into the local login row.
            /// </summary>
            [Required]
            public string isocodealpha2 { get; set; }

            public bool? isRegistred { get; set; }

            [Display(Name = "PhoneNumber")]
            public string PhoneNumber { get; set; }
        }

        //sprememba gesla
        public class Api_PasswordChange
        {
            /// <summary>
            /// Api_PasswordChange: the body of the change-password call. Both passwords must be 6
            /// to 100 characters long, and ConfirmPassword must equal NewPassword. Only NewPassword
            /// is kept locally, encrypted.
            /// </summary>
            [Required]
            [StringLength(100, ErrorMessage = "The {0} must be at least {2} characters long.", MinimumLength = 6)]
            [DataType(DataType.Password)]
            [Display(Name = "OldPassword")]
            public string OldPassword { get; set; }

            [Required]
            [StringLength(100, ErrorMessage = "The {0} must be at least {2} characters long.", MinimumLength = 6)]
            [DataType(DataType.Password)]
            [Display(Name = "NewPassword")]
            public string NewPassword { get; set; }

            [Required]
            [DataType(DataType.Password)]
            [Display(Name = "Confirm password")]
            [Compare("NewPassword", ErrorMessage = "The password and confirmation password do not match.")]
            public string ConfirmPassword { get; set; }
        }

        //odgovor na registracijo
        public class Api_Register_Reply
        {
            /// <summary>
            /// Api_Register_Reply: Registred is true only when the server created the account and
            /// the local row was inserted.
            /// </summary>
            public bool Registred { get; set; }
            public string ErrorMsg { get; set; }
        }

        //odgovor na urejanje spletnega uporabnika
        public class Api_UpdateUser_Reply
        {
            /// <summary>
            /// Api_UpdateUser_Reply: shared by the login and profile-update methods. rm is filled
            /// only by WebApiUserUpdate, and only on success.
            /// </summary>
            public bool Updated { get; set; }
            public string ErrorMsg { get; set; }
            public UserReturnModel rm { get; set; }
        }

        //odgovor na spremembo gesla
        public class Api_ChangePassword_Reply
        {
            /// <summary>
            /// Api_ChangePassword_Reply: Changed is true only after both the server change and the
            /// local update.
            /// </summary>
            public bool Changed { get; set; }
            public string ErrorMsg { get; set; }
        }

        //odg
        public class Api_Prenos_Licenc_Reply
        {
            /// <summary>
            /// Api_Prenos_Licenc_Reply: the licence download's result; Preneseno true does not
            /// guarantee that local rows were rebuilt.
            /// </summary>
            public bool Preneseno { get; set; }
            public string ErrorMsg { get; set; }
        }

        //povezava ok
        public class PovezavaOK
        {
            /// <summary>
            /// PovezavaOK: the common reply for the purchase calls. Each call fills at most one of
            /// the three lists; ErrorMsg carries the exception text or the server's ErrMes.
            /// </summary>
            public bool Preneseno { get; set; }
            public string ErrorMsg { get; set; }
            public string NewId { get; set; }
            public List<PRTWPF_NarociloSeznam> Seznam { get; set; }
            public List<PRTWPF_Paket> SeznamPaketov { get; set; }
            public List<PRTWPF_Kupon> lKupon { get; set; }
        }

        //odg
        public class Api_Registracija_Licence_Reply
        {
            /// <summary>
            /// Api_Registracija_Licence_Reply: used by the activation, email-check and
            /// forgot-password methods; Registrirano means that particular request succeeded.
            /// </summary>
            public bool Registrirano { get; set; }
            public string ErrorMsg { get; set; }
        }

        public class PRTWPF_UserLicence
        {
            public string UserName { get; set; }
            public string MacAddress { get; set; }
        }

        public class PRTWPF_AktivacijaLicence
        {
            /// <summary>
            /// PRTWPF_AktivacijaLicence: the activation body. Despite its name, MacAddress carries
            /// the WMI UUID from PreberiUnikatenPodatekORacunalniku.
            /// </summary>
            public string UserName { get; set; }
            public int? PRTWPF_Licenca_id { get; set; }
            public string MacAddress { get; set; }
        }

        public class PRTWPF_LicencesList
        {
            /// <summary>
            /// PRTWPF_LicencesList: one entry of the LicencesPerUser answer. It is also the shape
            /// of the decrypted Lic blob that NastaviGlobalneWebApiSpremenljivke checks.
            /// </summary>
            public string username { get; set; }
            public int? prtwpf_licenca_id { get; set; }
            public int? tip { get; set; }
            public string ids_jez_sourceID { get; set; }
            public string naziv { get; set; }
            public string macAddress { get; set; }
            /// <summary>
            /// Expiry as text in a dotted day-month-year form with HH:mm:ss time, the shape the
            /// parsing in NastaviGlobalneWebApiSpremenljivke expects.
            /// </summary>
            public string datVel { get; set; }
            public string datAkt { get; set; }
            /// <summary>
            /// The encrypted licence blob, stored unchanged in the local Lic column.
            /// </summary>
            public string lic { get; set; }
            public int? licencaID { get; set; }
            public bool AktivnaLicenca { get; set; }
        }

        public class UserReturnModel
        {
            /// <summary>
            /// UserReturnModel: the answer of GetUserInfo and of the profile update. This code
            /// reads EmailConfirmed plus the name, email and company fields.
            /// </summary>
            public string Url { get; set; }
            public string Id { get; set; }
            public string UserName { get; set; }
            public string FullName { get; set; }
            public string Email { get; set; }
            /// <summary>
            /// Drives the local IsRegistred flag wherever this model is received.
            /// </summary>
            public bool EmailConfirmed { get; set; }
            public int Level { get; set; }
            public DateTime JoinDate { get; set; }
            public IList<string> Roles { get; set; }
            public IList<System.Security.Claims.Claim> Claims { get; set; }

            public String Company { get; set; }

            public String FirstName { get; set; }

            public String LastName { get; set; }

        }

        public class ForgotPasswordViewModel
        {

            /// <summary>
            /// ForgotPasswordViewModel: the only field of the forgot-password body.
            /// </summary>
            public string Email { get; set; }
        }

        public class PRTWPF_Narocilo
        {
            /// <summary>
            /// PRTWPF_Narocilo: the order body for insert or update. Its Naziv, Kraj, IDDDV and
            /// ZavezanecZaDDV are also copied into the local defaults before it is sent.
            /// </summary>
            public int? Id { get; set; }
            public string Komentar { get; set; }
            public string IDS_Jez_SourceID { get; set; }
            public List<PRTWPF_NarociloPaket> NarociloPaket { get; set; }
            public decimal? ZnesekBrezDDV { get; set; }
            public decimal? ZnesekZDDV { get; set; }
            public decimal? Skupaj { get; set; }
            public string Naziv { get; set; }
            public string Kraj { get; set; }
            public string IDDDV { get; set; }
            public bool ZavezanecZaDDV { get; set; }
            public string Sklic { get; set; }
            public DateTime? DatRac { get; set; }
            public DateTime? DatDDV { get; set; }
            public string SifraRacuna { get; set; }
            public PRTWPF_Kupon Kupon { get; set; }
            public decimal? ZnesekPopusta { get; set; }
            public decimal? ZnesekDDV { get; set; }
            public bool OddajNarocilo { get; set; }
            public string Naslov { get; set; }
        }

        public class PRTWPF_NarociloPaket
        {
            /// <summary>
            /// PRTWPF_NarociloPaket: one order line with quantity, price, discount and VAT amounts,
            /// nested in orders and order lists.
            /// </summary>
            public int PaketID { get; set; }
            public decimal? Kol { get; set; }
            public int? Id { get; set; }
            public string IDS_Jez_SourceID { get; set; }
            public string PaketNaziv { get; set; }
            public string PaketOpomba { get; set; }
            public decimal? Cena { get; set; }
            public decimal? Znesek { get; set; }
            public string IDS_MerEnot_SourceID { get; set; }
            public decimal? ProcPopusta { get; set; }
            public decimal? ZnesekPopusta { get; set; }
            public decimal? Skupaj { get; set; }
            public decimal? ProcDDV { get; set; }
            public decimal? ZnesekDDV { get; set; }
            public string IDS_Val_SourceID { get; set; }

        }

        public class PRTWPF_NarociloPaketPostavke
        {
            /// <summary>
            /// XmlElement on a list makes XmlSerializer write each item as a repeated
            /// PRTWPF_NarociloPaket element, with no wrapping array element. The list starts empty
            /// rather than null.
            /// </summary>
            [System.Xml.Serialization.XmlElement("PRTWPF_NarociloPaket")]
            public List<PRTWPF_NarociloPaket> PRTWPF_NarociloPaket = new List<PRTWPF_NarociloPaket>();
        }

        public class PRTWPF_NarociloKupon
        {
            /// <summary>
            /// Same flat XML layout for coupons, as repeated PRTWPF_Kupon elements.
            /// </summary>
            [System.Xml.Serialization.XmlElement("PRTWPF_Kupon")]
            public List<PRTWPF_Kupon> PRTWPF_Kupon = new List<PRTWPF_Kupon>();
        }

        public class PRTWPF_NarociloSeznam
        {
            /// <summary>
            /// PRTWPF_NarociloSeznam: one order as returned by OrdersPerUser. Its order, payment
            /// and licence dates arrive as text, while the invoice and VAT dates are typed.
            /// </summary>
            public int id { get; set; }
            public string Sifra { get; set; }
            public string AspNetUserID { get; set; }
            public string DatNar { get; set; }
            public string DatPla { get; set; }
            public string DatDodLic { get; set; }
            public string Komentar { get; set; }
            public int StatusID { get; set; }
            public string StatusNaziv { get; set; }
            public string StatusOpomba { get; set; }
            public List<PRTWPF_NarociloPaket> Postavke { get; set; }
            public decimal? ZnesekZDDV { get; set; }
            public decimal? ZnesekBrezDDV { get; set; }
            public decimal? Skupaj { get; set; }
            public string Naziv { get; set; }
            public string Kraj { get; set; }
            public string IDDDV { get; set; }
            public bool? ZavezanecZaDDV { get; set; }
            public string Sklic { get; set; }
            public DateTime? DatRac { get; set; }
            public DateTime? DatDDV { get; set; }
            public string SifraRacuna { get; set; }
            public List<PRTWPF_Kupon> Kupon { get; set; }
            public decimal? ZnesekDDV { get; set; }
            public decimal? ZnesekPopusta { get; set; }
        }

        public class XpertNarociloResult
        {
            /// <summary>
            /// XpertNarociloResult: the server's verdict on a status change or delete. With Success
            /// false, ErrMes is passed on as ErrorMsg.
            /// </summary>
            public bool Success { get; set; }
            public string ErrMes { get; set; }
        }

        public class PRTWPF_Paket
        {
            /// <summary>
            /// PRTWPF_Paket: one packet offered to the user, as returned by PacketsPerUser.
            /// </summary>
            public int id { get; set; }
            public string PaketNaziv { get; set; }
            public string PaketOpomba { get; set; }
            public int Skupina { get; set; }
            public int Zap { get; set; }
            public string IDS_Val_SourceID { get; set; }
            public decimal? Cena { get; set; }
            public string Slika { get; set; }
            public string IDS_MerEnot_SourceID { get; set; }
            public decimal? Kol { get; set; }
            public int? StatusID { get; set; }
            public string StatusNaziv { get; set; }
            public bool Oznacen { get; set; }
            public decimal? ProcDDV { get; set; }
            public string SlikaByte { get; set; }
            public System.Windows.Media.Imaging.BitmapImage SlikaByte1 { get; set; }
            public string web_stran { get; set; }
            public int? NarociloPaketId { get; set; }
            public decimal? ProcPop { get; set; }
            public decimal? CenaBru { get; set; }
        }

        public class PRTWPF_Kupon
        {
            /// <summary>
            /// PRTWPF_Kupon: a coupon with its validity window and the packets and users it applies
            /// to.
            /// </summary>
            public int id { get; set; }
            public string Sifra { get; set; }
            public DateTime? DatVelOd { get; set; }
            public DateTime? DatVelDo { get; set; }
            public List<PRTWPF_KuponPaketi> lPaketi { get; set; }
            public List<PRTWPF_KuponUporabniki> lUporabniki { get; set; }

        }

        public class PRTWPF_KuponPaketi
        {
            public int id { get; set; }
            public int Kupon_id { get; set; }
            public int Paket_id { get; set; }
            public decimal? ProcentPopusta { get; set; }
            public string PaketNaziv { get; set; }
        }

        public class PRTWPF_KuponUporabniki
        {
            public int id { get; set; }
            public int Kupon_id { get; set; }
            public string AspNetUserID { get; set; }
            public string UserName { get; set; }
        }

        public class PRTWPF_KuponPaketiXML
        {
            /// <summary>
            /// Same flat XML layout, as repeated PRTWPF_KuponPaketi elements; the list starts
            /// empty.
            /// </summary>
            [System.Xml.Serialization.XmlElement("PRTWPF_KuponPaketi")]
            public List<PRTWPF_KuponPaketi> PRTWPF_KuponPaketi = new List<PRTWPF_KuponPaketi>();
        }

        public class PRTWPF_Drzave
        {
            /// <summary>
            /// PRTWPF_Drzave: one country from ListOfCountries, with its two- and three-letter
            /// codes.
            /// </summary>
            public int Ids_Drz { get; set; }
            public string isocodealpha2 { get; set; }
            public string isocodealpha3 { get; set; }
            public string Opis { get; set; }
            public string KrOpis { get; set; }
            public string Sifra { get; set; }
        }

        public class PRT_S_VrsDel_Tree_File
        {
            /// <summary>
            /// PRT_S_VrsDel_Tree_File: one node of the document tree. ImagePath and Zastava are set
            /// on the client for nodes with File1 equal to 1.
            /// </summary>
            public int IDS_VrsDel { get; set; }
            public int? IDS_VrsDelPrej { get; set; }
            public string Opis { get; set; }
            public string KrOpis { get; set; }
            public string Url1 { get; set; }
            public int? IDS_Jez { get; set; }
            public int? Stran { get; set; }
            public string BookMark { get; set; }
            public int? StDatotek { get; set; }
            public int? File1 { get; set; }
            public string Geslo { get; set; }
            public string ImagePath { get; set; }
            public string Opomba { get; set; }
            public string Zastava { get; set; }
        }
    }
}
