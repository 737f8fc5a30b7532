// Part of the web API stand-in (see Program.cs): the price lists of XBASE ("Viri", Common/WebApiConnectViri.cs).
// Partners, their classification and the defaults come from Data/pricelists.json; the price rows and their history
// are kept in store.json ("Prices", "PriceHistory").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Newtonsoft.Json.Linq;

namespace WebApi
{
    public static partial class Program
    {
        /// <summary>The fields of a stored price row: the client's row without its own state; Sli and SliMin are the pictures.</summary>
        static readonly string[] PriceFields = { "PRTWPF_PoslParId", "Zap", "Ozn", "EAN", "IDS_Faza", "Naziv", "IDS_MerEnot_SourceID", "Sli", "SliMin", "IDS_Val_SourceID", "ProcDDV", "Proizvajalec", "DatCenaOd", "Skupina", "Dobava", "Cena", "ProcenPopusta", "Dobava2", "Cena2", "ProcenPopusta2", "Dobava3", "Cena3", "ProcenPopusta3", "IDS_Klas", "IDS_MatSif", "IDS_MatSif_naziv", "EmPret", "Opomba" };

        /// <summary>The prices and dates whose change writes a history row (which holds them with IDS_Faza).</summary>
        static readonly string[] HistoryFields = { "DatCenaOd", "Dobava", "Cena", "ProcenPopusta", "Dobava2", "Cena2", "ProcenPopusta2", "Dobava3", "Cena3", "ProcenPopusta3" };

        static void RegisterViri()
        {
            Routes["GET api/Viri/ListOfPartners"] = c => Data("pricelists.json")["Partners"];
            Routes["GET api/Viri/ListOfKlasifikacija"] = c => new JArray(Classification(c.QInt("PoslParId")));
            Routes["GET api/Viri/ViriDefault"] = c => Data("pricelists.json")["Defaults"];
            Routes["GET api/Viri/ListOfPrices"] = ListPrices;
            Routes["GET api/Viri/ListOfPricesHistory"] = c => new JArray(Store.List("PriceHistory").Where(h => (int?)h["PRTWPF_PoslPar_CenikId"] == c.QInt("PoslPar_CenikId")));
            Routes["POST api/Viri/PricesMerge"] = MergePrices;
            Routes["POST api/Viri/PricesDelete"] = c =>
            {
                JObject sent = (JObject)c.Json();
                foreach (JObject row in sent["id"].Select(id => PriceRow(sent["PRTWPF_PoslParId"], id)).Where(r => r != null).ToList())
                {
                    Store.List("PriceHistory").Where(h => (int)h["PRTWPF_PoslPar_CenikId"] == (int)row["id"]).ToList().ForEach(h => h.Remove());
                    row.Remove();
                }
                return null;
            };
            Routes["POST api/Viri/PricesRecount"] = c =>
            {
                JObject sent = (JObject)c.Json();
                foreach (JToken pair in sent["id"])
                {
                    JObject row = PriceRow(sent["PRTWPF_PoslParId"], pair["id"]);
                    if (row != null)
                    {
                        row["Zap"] = pair["Zap"];
                    }
                }
                return null;
            };
        }

        static IEnumerable<JToken> Classification(int? partner)
        {
            return Data("pricelists.json")["Classification"].Where(k => (int?)k["PoslParId"] == partner);
        }

        static JObject PriceRow(JToken partner, JToken id)
        {
            return Store.List("Prices").OfType<JObject>().FirstOrDefault(r => (int?)r["PRTWPF_PoslParId"] == (int?)partner && (int?)r["id"] == (int?)id);
        }

        /// <summary>
        /// A partner's rows by classification (IDS_Klas; with its children unless IDS_KlasOtroci is sent), Ozn and
        /// Naziv (contained, case ignored), in Zap order, one page (Offset, Fetch); pictures with PrikaziSlike=1.
        /// </summary>
        static object ListPrices(Call c)
        {
            int? partner = c.QInt("PoslParId"), klas = c.QInt("IDS_Klas");
            JToken[] tree = Classification(partner).ToArray();
            List<int?> classes = new List<int?> { klas };
            for (int i = 0; klas != null && c.QInt("IDS_KlasOtroci") == null && i < classes.Count; i++)
            {
                classes.AddRange(tree.Where(k => (int?)k["IDS_KlasPrej"] == classes[i]).Select(k => (int?)k["IDS_Klas"]));
            }
            Func<JObject, string, bool> has = (r, name) => c.Q(name) == null || ((string)r[name] ?? "").IndexOf(c.Q(name), StringComparison.OrdinalIgnoreCase) >= 0;
            return new JArray(Store.List("Prices").OfType<JObject>()
                .Where(r => (int?)r["PRTWPF_PoslParId"] == partner && (klas == null || classes.Contains((int?)r["IDS_Klas"])) && has(r, "Ozn") && has(r, "Naziv"))
                .OrderBy(r => (int?)r["Zap"]).Skip(c.QInt("Offset") ?? 0).Take(c.QInt("Fetch") ?? int.MaxValue)
                .Select(r =>
                {
                    JObject o = (JObject)r.DeepClone();
                    o.Remove("Sli");
                    o.Remove("SliMin");
                    o["IDS_Klas_naziv"] = tree.FirstOrDefault(k => (int?)k["IDS_Klas"] == (int?)r["IDS_Klas"])?["Opis"];
                    o["lSli"] = c.Q("PrikaziSlike") == "1" && r["Sli"]?.Type == JTokenType.String ? new JArray(Convert.FromBase64String((string)r["Sli"]).Select(b => (int)b)) : null;
                    o["lSliMin"] = c.Q("PrikaziSlike") == "1" && r["SliMin"]?.Type == JTokenType.String ? new JArray(Packed(Convert.FromBase64String((string)r["SliMin"])).Select(b => (int)b)) : null;
                    return o;
                }));
        }

        /// <summary>Whether a field keeps its value as the client means it: no text is an empty one, a date the same however written.</summary>
        static bool Unchanged(string name, JToken stored, JToken sent)
        {
            string a = (string)stored ?? "", b = (string)sent ?? "";
            return name == "DatCenaOd" && a != "" && b != "" ? DateTime.Parse(a, null, DateTimeStyles.RoundtripKind) == DateTime.Parse(b, null, DateTimeStyles.RoundtripKind) : a == b;
        }

        /// <summary>A thumbnail as WebApiMetode.DecompressAndDeserialize reads lSliMin: GZip of the BinaryFormatter's byte[].</summary>
        static byte[] Packed(byte[] picture)
        {
            MemoryStream ms = new MemoryStream();
            using (GZipStream gz = new GZipStream(ms, CompressionMode.Compress))
            {
                new BinaryFormatter().Serialize(gz, picture);
            }
            return ms.ToArray();
        }

        /// <summary>
        /// PricesMerge: a sent row of its partner with a known id updates that row (a change of its prices or dates
        /// first keeps the old ones as a history row), any other row is added with a new id and the partner's next
        /// Zap. Pictures are taken only with ShraniSlike=True. Rows of an XLS import (UvozExcel=True) hold only the
        /// template's columns: what they leave empty (null) keeps its stored value, and a new row keeps the file's Zap.
        /// </summary>
        static object MergePrices(Call c)
        {
            bool pictures = string.Equals(c.Q("ShraniSlike"), "true", StringComparison.OrdinalIgnoreCase);
            bool import = string.Equals(c.Q("UvozExcel"), "true", StringComparison.OrdinalIgnoreCase);
            JArray prices = Store.List("Prices");
            List<int> added = new List<int>();
            foreach (JObject sent in c.Json())
            {
                Func<string, bool> taken = name => (pictures || !name.StartsWith("Sli")) && (!import || sent[name]?.Type != JTokenType.Null);
                JObject row = PriceRow(sent["PRTWPF_PoslParId"], sent["id"]);
                if (row != null && HistoryFields.Any(name => taken(name) && !Unchanged(name, row[name], sent[name])))
                {
                    JObject history = new JObject { ["id"] = Store.NextId("PriceHistory"), ["PRTWPF_PoslPar_CenikId"] = row["id"], ["IDS_Faza"] = row["IDS_Faza"] };
                    foreach (string name in HistoryFields)
                    {
                        history[name] = row[name];
                    }
                    Store.List("PriceHistory").Add(history);
                }
                if (row == null)
                {
                    if (!import || sent["Zap"]?.Type != JTokenType.Integer)
                    {
                        sent["Zap"] = (prices.Where(r => (int?)r["PRTWPF_PoslParId"] == (int?)sent["PRTWPF_PoslParId"]).Max(r => (int?)r["Zap"]) ?? 0) + 10;
                    }
                    prices.Add(row = new JObject { ["id"] = Store.NextId("Prices") });
                    added.Add((int)row["id"]);
                }
                foreach (string name in PriceFields.Where(taken))
                {
                    row[name] = sent[name];
                }
            }
            return new JObject { ["Success"] = true, ["ErrMes"] = null, ["PRTWPF_PoslPar_Cenik"] = string.Join(",", added) };
        }
    }
}
