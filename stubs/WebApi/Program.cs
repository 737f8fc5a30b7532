// Stand-in for the main application's web API, the maker's own server, which is not rebuilt here.
// Written from the client's calls alone (Common/WebApiConnect.cs, Common/WebApiConnectViri.cs, Help.cs,
// Data/DataAccess.WebApi.cs). One HttpListener on the address given as the argument (App.config's
// MasterWebAPI, http://127.0.0.1:8080/, when none is given); requests are answered one at a time.
// What clients write is kept in store.json in the working folder; fixed data is read from Data/.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WebApi
{
    /// <summary>An answer other than 200: its status and the JSON body the client reads.</summary>
    public class ApiError : Exception
    {
        public readonly HttpStatusCode Status;
        public readonly object Body;

        public ApiError(HttpStatusCode status, object body) : base(status.ToString())
        {
            Status = status;
            Body = body;
        }

        /// <summary>The ModelState body that the code reads for refusals ("" key, list of messages).</summary>
        public static ApiError ModelState(string name, string message)
        {
            return new ApiError(HttpStatusCode.BadRequest, new JObject { [name] = new JObject { [""] = new JArray(message) } });
        }
    }

    /// <summary>One request: path without leading and doubled slashes, query, body, the token's account.</summary>
    public class Call
    {
        public HttpListenerRequest Request;
        public string Path;
        public NameValueCollection Query;
        public string Body;
        public string BaseAddress;

        public string Q(string name)
        {
            string v = Query[name];
            return string.IsNullOrEmpty(v) ? null : v;
        }

        public int? QInt(string name)
        {
            int i;
            return int.TryParse(Q(name), out i) ? i : (int?)null;
        }

        public JToken Json()
        {
            return Program.Parse(Body);
        }

        /// <summary>The account of the bearer token; set by Program.Handle for every route not in Program.Anonymous.</summary>
        public JObject User;

        /// <summary>The account of the bearer token; 401 without a valid one.</summary>
        public JObject Authorize()
        {
            string auth = Request.Headers["Authorization"] ?? "";
            string token = auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? auth.Substring(7).Trim() : "";
            JObject user = Store.Accounts.OfType<JObject>().FirstOrDefault(a => token.Length > 0 && (a["Tokens"] as JArray)?.Any(t => (string)t == token) == true);
            if (user == null)
            {
                throw new ApiError(HttpStatusCode.Unauthorized, new JObject { ["Message"] = "Authorization has been denied for this request." });
            }
            return user;
        }
    }

    public static partial class Program
    {
        /// <summary>Handlers by "METHOD path" (case ignored).</summary>
        public static readonly Dictionary<string, Func<Call, object>> Routes = new Dictionary<string, Func<Call, object>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The routes answered without a bearer token; every other one needs a valid token.</summary>
        public static readonly HashSet<string> Anonymous = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Data/ beside the program.</summary>
        public static readonly string DataFolder = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");

        public static JToken Parse(string json)
        {
            using (JsonTextReader r = new JsonTextReader(new StringReader(json ?? "null")) { DateParseHandling = DateParseHandling.None })
            {
                return JToken.ReadFrom(r, new JsonLoadSettings { CommentHandling = CommentHandling.Ignore }) ?? JValue.CreateNull();
            }
        }

        /// <summary>A data file of Data/ (JSON, comments allowed).</summary>
        public static JToken Data(string name)
        {
            return Parse(File.ReadAllText(System.IO.Path.Combine(DataFolder, name), Encoding.UTF8));
        }

        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8080/";
            if (!prefix.EndsWith("/"))
            {
                prefix += "/";
            }
            RegisterAccounts();
            RegisterData();
            Store.Load();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("Web API stand-in on " + prefix + ", store " + Store.FileName);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Handle(context, prefix);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        private static void Handle(HttpListenerContext context, string prefix)
        {
            HttpListenerRequest req = context.Request;
            HttpListenerResponse res = context.Response;
            Call call = new Call
            {
                Request = req,
                Path = Regex.Replace(Uri.UnescapeDataString(req.Url.AbsolutePath), "/+", "/").Trim('/'),
                Query = req.QueryString,
                BaseAddress = prefix
            };
            using (StreamReader r = new StreamReader(req.InputStream, Encoding.UTF8))
            {
                call.Body = r.ReadToEnd();
            }
            int status = 200;
            object body;
            Func<Call, object> handler;
            if (req.HttpMethod == "HEAD")
            {
                body = null;
            }
            else if (Routes.TryGetValue(req.HttpMethod + " " + call.Path, out handler))
            {
                try
                {
                    if (!Anonymous.Contains(req.HttpMethod + " " + call.Path))
                    {
                        call.User = call.Authorize();
                    }
                    body = handler(call);
                    Store.Save();
                }
                catch (ApiError e)
                {
                    status = (int)e.Status;
                    body = e.Body;
                }
                catch (Exception e)
                {
                    status = 500;
                    body = new JObject { ["Message"] = e.Message };
                }
            }
            else
            {
                status = 404;
                body = new JObject { ["Message"] = "No resource " + req.HttpMethod + " " + call.Path };
            }
            Console.WriteLine("{0} {1} {2} -> {3}", req.HttpMethod, call.Path, req.Url.Query, status);
            res.StatusCode = status;
            byte[] bytes = body is byte[] b ? b : Encoding.UTF8.GetBytes(body == null ? "" : JsonConvert.SerializeObject(body));
            res.ContentType = body is byte[] ? "application/pdf" : "application/json; charset=utf-8";
            res.ContentLength64 = bytes.Length;
            if (req.HttpMethod != "HEAD")
            {
                res.OutputStream.Write(bytes, 0, bytes.Length);
            }
        }
    }

    /// <summary>What clients write (accounts with their tokens, orders, price rows), kept in store.json.</summary>
    public static class Store
    {
        public static readonly string FileName = System.IO.Path.Combine(Environment.CurrentDirectory, "store.json");
        public static JObject Root = new JObject();

        public static JArray List(string name)
        {
            JArray a = Root[name] as JArray;
            if (a == null)
            {
                Root[name] = a = new JArray();
            }
            return a;
        }

        public static JArray Accounts { get { return List("Accounts"); } }

        /// <summary>The next id of a list (ids never repeat, also after deletes).</summary>
        public static int NextId(string name)
        {
            int id = ((int?)Root["Next" + name] ?? 0) + 1;
            Root["Next" + name] = id;
            return id;
        }

        public static void Load()
        {
            if (File.Exists(FileName))
            {
                Root = (JObject)Program.Parse(File.ReadAllText(FileName, Encoding.UTF8));
            }
        }

        public static void Save()
        {
            File.WriteAllText(FileName, Root.ToString(), new UTF8Encoding(false));
        }
    }
}
