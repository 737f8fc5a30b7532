// Part of the web API stand-in (see Program.cs): the data services (price lists in Viri.cs, documentation library,
// item catalogue, demo projects, item wizard). Documentation tree: Data/documentation.json; documents: the
// project exports in Data/documents/; item wizard: Data/catalogue.json; the PDFs of Data/ are served as they are.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using PrireRen.Encription;

namespace WebApi
{
    public static partial class Program
    {
        static void RegisterData()
        {
            RegisterViri();
            foreach (string pdf in Directory.GetFiles(DataFolder, "*.pdf"))
            {
                Routes["GET Data/" + System.IO.Path.GetFileName(pdf)] = c => File.ReadAllBytes(pdf);
                Anonymous.Add("GET Data/" + System.IO.Path.GetFileName(pdf));
            }
            Routes["GET api/PRT_S_VrsDel_Tree_File"] = c => new JArray(Data("documentation.json").Select(r => Encrypted(r, c)));

            // The documents (Demo=1 the demo ones, Demo=0 the others, none: all), in the currency asked for.
            Routes["GET api/PRT_Dok"] = c =>
            {
                return new JArray(Documents().Where(d => c.Q("Demo") == null || ((int?)d.Dok.Element("Dok_demo") == 1) == (c.Q("Demo") == "1")).Select(d => new JObject
                {
                    ["_id"] = (int)d.Dok.Element("IDDok"),
                    ["Opis"] = (string)Text(d.Dok.Element("PRT_Dok_TXT"), c.Q("Jez_SourceID"))?.Element("Opis"),
                    ["IDS_Val_SourceID"] = c.Q("IDS_Val_SourceID"),
                    ["Dok_demo"] = (int?)d.Dok.Element("Dok_demo")
                }));
            };
            Routes["GET api/DemoDokument"] = c => new JObject { ["Dok"] = File.ReadAllText(Document(c).File) };
            // The document's items as PRTWPF_Nivoji: each Prt_Nivo with its text in the asked language (else its first).
            Routes["GET api/PRTWPF_NivoTreePop"] = c =>
            {
                return new JObject
                {
                    ["Nivoji"] = new XElement("Prt_Nivoji", Document(c).Dok.Element("Prt_Nivo").Elements().Select(n => new XElement("Prt_Nivo",
                        new XElement("_id", (int)n.Element("IDNivo")),
                        n.Elements().Where(e => e.Name != "PRT_Nivo_TXT"),
                        Text(n.Element("PRT_Nivo_TXT"), c.Q("Jez_SourceID"))?.Elements().Where(e => e.Name != "IDNivo" && e.Name != "IDS_Jez_SourceID")))).ToString()
                };
            };

            Routes["GET api/PRT_S_VrsDel"] = c => Data("catalogue.json")["PRT_S_VrsDel"];
            Routes["GET api/PRT_WSPGru"] = c =>
            {
                JToken catalogue = Data("catalogue.json");
                string grp = (string)catalogue["PRT_S_VrsDel"].FirstOrDefault(v => (int)v["IDS_VrsDel"] == c.QInt("IDS_VrsDel"))?["Grp"] ?? "";
                return new JArray(catalogue["PRT_WSPGru"].Where(g => grp.Contains("a" + g["IDWSPgru"] + "a")));
            };
            foreach (string list in new[] { "PRT_WSPKor", "PRT_WSPSkupPov", "PRT_WSPVred", "PRT_WSPGru_File" })
            {
                Routes["GET api/" + list] = c => new JArray(Data("catalogue.json")[list].Where(r => (int?)((JObject)r).GetValue("IDWSPGru", StringComparison.OrdinalIgnoreCase) == c.QInt("IDWSPGru")).Select(r => Encrypted(r, c)));
            }
            // The server's reference price has a rule the client does not show: no result, so the typed price stays.
            Routes["POST api/PRT_WSPGruCalc"] = c => new JArray();
        }

        /// <summary>A data row as answered: Url1 (a path of the stand-in) as its full address, Url1 and Geslo encrypted.</summary>
        static JObject Encrypted(JToken row, Call c)
        {
            SymCryptography sym = new SymCryptography();
            JObject r = (JObject)row.DeepClone();
            if (r["Url1"] != null)
            {
                r["Url1"] = sym.Encrypt(c.BaseAddress + (string)r["Url1"]);
            }
            if (r["Geslo"] != null)
            {
                r["Geslo"] = sym.Encrypt((string)r["Geslo"]);
            }
            return r;
        }

        /// <summary>The documents: each file of Data/documents a project export (Prt_ProList) with one Prt_Dok.</summary>
        static IEnumerable<(string File, XElement Dok)> Documents()
        {
            return Directory.GetFiles(System.IO.Path.Combine(DataFolder, "documents"), "*.xml")
                .Select(f => (f, XDocument.Load(f).Root.Element("Prt_Pro").Element("Prt_Dok").Element("Prt_Dok")));
        }

        static (string File, XElement Dok) Document(Call c)
        {
            return Documents().First(d => (int)d.Dok.Element("IDDok") == c.QInt("IDDok"));
        }

        /// <summary>The text (PRT_Dok_TXT, PRT_Nivo_TXT) in that language, else the first one.</summary>
        static XElement Text(XElement texts, string language)
        {
            return texts.Elements().FirstOrDefault(t => (string)t.Element("IDS_Jez_SourceID") == language) ?? texts.Elements().FirstOrDefault();
        }
    }
}
