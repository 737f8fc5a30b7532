// Part of the web API stand-in (see Program.cs): sign-in, licences, purchase, countries, web sources and help.
// Sign-in is a plain stand-in that lets the code run (an account is confirmed when it is created); the licence
// part always refuses and issues nothing; orders are kept but never paid.
using System;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace WebApi
{
    public static partial class Program
    {
        static void RegisterAccounts()
        {
            Anonymous.UnionWith(new[] { "POST api/accounts/create", "PUT Token", "POST api/Accounts/ForgotPassword", "GET api/Country/ListOfCountries", "GET api/Help/XPERTHelpVsebina", "GET api/Help/XPERTHelpFileOpis" });
            Routes["POST api/accounts/create"] = CreateAccount;
            Routes["PUT Token"] = IssueToken;
            Routes["GET api/Accounts/GetUserInfo"] = c => UserInfo(c.User);
            Routes["POST api/accounts/update"] = UpdateAccount;
            Routes["POST api/accounts/changepassword"] = ChangePassword;
            Routes["POST api/Accounts/ForgotPassword"] = ForgotPassword;

            Routes["GET api/Registration/LicencesPerUser"] = c => new JArray();
            Routes["POST api/Registration/LicencesUserActivate1"] = c =>
            {
                throw new ApiError(HttpStatusCode.BadRequest, new JObject { ["Message"] = "Licences are not issued by this server." });
            };

            Routes["GET api/Purchase/PacketsPerUser"] = c => new JArray(Data("purchase.json")["Packets"].Where(p => c.Q("Skupina") == null || (string)p["Skupina"] == c.Q("Skupina")));
            Routes["GET api/Purchase/CouponForUser"] = FindCoupon;
            Routes["POST api/Purchase/InsertOrder"] = c => SaveOrder(c, true);
            Routes["POST api/Purchase/UpdateOrder"] = c => SaveOrder(c, false);
            Routes["GET api/Purchase/OrdersPerUser"] = c => new JArray(Orders(c).Where(o => (c.QInt("PRTWPF_NarociloID") == null || (int)o["id"] == c.QInt("PRTWPF_NarociloID")) && (c.QInt("StatusID") == null || (int)o["StatusID"] == c.QInt("StatusID"))));
            Routes["GET api/Purchase/OrderStatusUpdate"] = c => OrderResult(c, o => SetStatus(o, c.QInt("StatusId") ?? 0));
            Routes["GET api/Purchase/OrderDelete"] = c => OrderResult(c, o =>
            {
                if ((int)o["StatusID"] != 10)
                {
                    return "Only an order that has not been submitted can be deleted.";
                }
                o.Remove();
                return null;
            });

            Routes["GET api/Country/ListOfCountries"] = c => Data("countries.json");
            Routes["GET api/Registration/WebApiPerUser"] = c =>
            {
                JArray sources = (JArray)Data("websources.json");
                foreach (JObject s in sources)
                {
                    s["HttpAddress"] = c.BaseAddress;
                }
                return sources;
            };
            Routes["GET api/Help/XPERTHelpVsebina"] = c => Data("help.json")[c.Q("PRTWPF_JezikSifra") ?? ""] ?? new JArray();
            Routes["GET api/Help/XPERTHelpFileOpis"] = c => new JArray(Data("help.json").Values().Values<JObject>()
                .Where(r => r["FileID"] != null && (string)r["FileID"] == c.Q("FileID"))
                .Select(r => new JObject { ["FileID"] = r["FileID"], ["FileOpisDolg"] = r["FileOpisDolg"] }));
        }

        static JObject Account(string name)
        {
            return Store.Accounts.OfType<JObject>().FirstOrDefault(a => string.Equals((string)a["Username"], name, StringComparison.OrdinalIgnoreCase) || string.Equals((string)a["Email"], name, StringComparison.OrdinalIgnoreCase));
        }

        static object CreateAccount(Call c)
        {
            JObject user = (JObject)c.Json();
            if (string.IsNullOrEmpty((string)user["Username"]) || string.IsNullOrEmpty((string)user["Password"]))
            {
                throw ApiError.ModelState("ModelState", "User name and password are required.");
            }
            if (Account((string)user["Username"]) != null || (!string.IsNullOrEmpty((string)user["Email"]) && Account((string)user["Email"]) != null))
            {
                throw ApiError.ModelState("ModelState", "Name " + user["Username"] + " is already taken.");
            }
            user["Id"] = Guid.NewGuid().ToString();
            user["JoinDate"] = DateTime.Now;
            user["Tokens"] = new JArray();
            user.Remove("ConfirmPassword");
            Store.Accounts.Add(user);
            return UserInfo(user);
        }

        /// <summary>PUT Token, form body grant_type=password, username, password.</summary>
        static object IssueToken(Call c)
        {
            var form = System.Web.HttpUtility.ParseQueryString(c.Body);
            JObject user = Account(form["username"] ?? "");
            if (form["grant_type"] != "password" || user == null || (string)user["Password"] != form["password"])
            {
                throw new ApiError(HttpStatusCode.BadRequest, new JObject { ["error"] = "invalid_grant", ["error_description"] = "The user name or password is incorrect." });
            }
            string token = Guid.NewGuid().ToString("N");
            ((JArray)user["Tokens"]).Add(token);
            return new JObject { ["access_token"] = token, ["token_type"] = "bearer", ["expires_in"] = 30 * 24 * 3600, ["userName"] = user["Username"] };
        }

        static JObject UserInfo(JObject user)
        {
            return new JObject
            {
                ["Url"] = "api/Accounts/GetUserInfo",
                ["Id"] = user["Id"],
                ["UserName"] = user["Username"],
                ["FullName"] = user["FirstName"] + " " + user["LastName"],
                ["Email"] = user["Email"],
                ["EmailConfirmed"] = true,
                ["Level"] = 1,
                ["JoinDate"] = user["JoinDate"],
                ["Roles"] = new JArray("User"),
                ["Company"] = user["Company"],
                ["FirstName"] = user["FirstName"],
                ["LastName"] = user["LastName"]
            };
        }

        /// <summary>The token's account takes the sent details; the user name and password stay.</summary>
        static object UpdateAccount(Call c)
        {
            JObject sent = (JObject)c.Json();
            foreach (string name in new[] { "FirstName", "LastName", "Company", "isocodealpha2", "PhoneNumber" })
            {
                c.User[name] = sent[name];
            }
            return UserInfo(c.User);
        }

        static object ChangePassword(Call c)
        {
            JObject sent = (JObject)c.Json();
            if ((string)sent["OldPassword"] != (string)c.User["Password"])
            {
                throw ApiError.ModelState("ModelState", "Incorrect password.");
            }
            if (string.IsNullOrEmpty((string)sent["NewPassword"]) || (string)sent["NewPassword"] != (string)sent["ConfirmPassword"])
            {
                throw ApiError.ModelState("ModelState", "The new password and confirmation password do not match.");
            }
            c.User["Password"] = sent["NewPassword"];
            return null;
        }

        static object ForgotPassword(Call c)
        {
            string email = (string)c.Json()["Email"];
            if (string.IsNullOrEmpty(email) || Account(email) == null)
            {
                throw ApiError.ModelState("modelState", "No account has the e-mail address " + email + ".");
            }
            return null;
        }

        /// <summary>The coupon of that code whose dates hold today, as a list of one (or none).</summary>
        static object FindCoupon(Call c)
        {
            return new JArray(Data("purchase.json")["Coupons"].Where(k => (string)k["Sifra"] == c.Q("Sifra")
                && DateTime.Parse((string)k["DatVelOd"]) <= DateTime.Now && DateTime.Now < DateTime.Parse((string)k["DatVelDo"]).AddDays(1)));
        }

        /// <summary>The token's user's orders, as OrdersPerUser lists them.</summary>
        static JObject[] Orders(Call c)
        {
            string userId = (string)c.User["Id"];
            return Store.List("Orders").OfType<JObject>().Where(o => (string)o["AspNetUserID"] == userId).ToArray();
        }

        /// <summary>
        /// InsertOrder / UpdateOrder: the sent order (PRTWPF_Narocilo) is kept in the list's shape: its packets
        /// as Postavke, its coupon as Kupon[]. A new order is in status 10; OddajNarocilo submits it (20).
        /// </summary>
        static object SaveOrder(Call c, bool insert)
        {
            JObject sent = (JObject)c.Json();
            JObject order = insert ? null : Orders(c).FirstOrDefault(o => (int)o["id"] == ((int?)sent["Id"] ?? 0));
            if (!insert && (order == null || (int)order["StatusID"] != 10))
            {
                throw ApiError.ModelState("ModelState", "The order can't be changed.");
            }
            if (insert)
            {
                int id = Store.NextId("Orders");
                order = new JObject { ["id"] = id, ["Sifra"] = DateTime.Now.Year + "-" + id.ToString("00000"), ["AspNetUserID"] = c.User["Id"], ["DatNar"] = DateTime.Now.ToString("dd.MM.yyyy") };
                SetStatus(order, 10);
                Store.List("Orders").Add(order);
            }
            foreach (JProperty p in sent.Properties().Where(p => p.Name != "Id" && p.Name != "OddajNarocilo" && p.Name != "NarociloPaket" && p.Name != "Kupon"))
            {
                order[p.Name] = p.Value;
            }
            order["Postavke"] = sent["NarociloPaket"] ?? new JArray();
            order["Kupon"] = sent["Kupon"] is JObject k ? new JArray(k) : new JArray();
            if ((bool?)sent["OddajNarocilo"] == true)
            {
                SetStatus(order, 20);
            }
            return new JObject { ["Success"] = true, ["ErrMes"] = null, ["NewId"] = order["id"] };
        }

        /// <summary>Sets one of the statuses of purchase.json (none of them is paid); an error for any other.</summary>
        static string SetStatus(JObject order, int status)
        {
            JToken name = Data("purchase.json")["Statuses"][status.ToString()];
            if (name == null)
            {
                return "Status " + status + " can't be set.";
            }
            order["StatusID"] = status;
            order["StatusNaziv"] = name;
            return null;
        }

        /// <summary>{Success, ErrMes} of a change to one of the user's own orders (NarociloId).</summary>
        static object OrderResult(Call c, Func<JObject, string> change)
        {
            JObject order = Orders(c).FirstOrDefault(o => (int)o["id"] == c.QInt("NarociloId"));
            string error = order == null ? "No order " + c.Q("NarociloId") + "." : change(order);
            return new JObject { ["Success"] = error == null, ["ErrMes"] = error };
        }
    }
}
