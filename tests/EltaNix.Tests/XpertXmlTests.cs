/*
 * Writes a small project with the XPERTxml export and reads it back with the import, then opens
 * the shipped master-data archive and checks the code lists in it. Each test gets its own
 * temporary folder, created in the constructor and deleted with everything in it in Dispose.
 * Projekt builds the project → document → item chain with one text, so every test starts from the
 * same values.
 */
using System;
using System.IO;
using System.Linq;
using Ionic.Zip;
using Xunit;

namespace EltaNix.Tests
{
    /// <summary>
    /// XPERTxml: a project written by the export (mFunctions.ObjectToXML) and read by the import
    /// (mFunctions.ReadData), and the master-data archive read at start (ImportMasterData).
    /// </summary>
    public class XpertXmlTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "xml" + Guid.NewGuid().ToString("N"));

        public XpertXmlTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// KolIzv and VredObr are filled here so the export can be seen to drop or keep them.
        /// </summary>
        private static Prt_ProList Projekt()
        {
            var nivo = new Prt_Nivo { IDNivo = 2, IDNivoPrej = 1, IDS_NivoTip = 2, Kol = 3.5m, OrgKlj = "K-2", KolIzv = 2m, VredObr = 40m };
            // The non-breaking space and the Slovene letters check that these characters survive
            // the round trip.
            nivo.PRT_Nivo_TXT.Add(new PRT_Nivo_TXT { IDNivo = 2, IDS_Jez_SourceID = "SLO", Opis = "Izkop\u00A0zemljine v širokem čez 2 m" });
            var dok = new Prt_Dok { IDDok = 7 };
            dok.Prt_Nivo.Add(nivo);
            var pro = new Prt_Pro { IDPro = 5, Opis = "Šola Črnuče" };
            pro.Prt_Dok.Add(dok);
            var l = new Prt_ProList();
            l.Prt_Pro.Add(pro);
            return l;
        }

        [Fact]
        public void ExportedProjectIsReadBackByTheImport()
        {
            string file = Path.Combine(dir, "projekt.xml");
            mFunctions.ObjectToXML(file, Projekt());

            Prt_ProList l = mFunctions.ReadData<Prt_ProList>(file);
            Prt_Pro pro = Assert.Single(l.Prt_Pro);
            Prt_Nivo nivo = Assert.Single(Assert.Single(pro.Prt_Dok).Prt_Nivo);
            Assert.Equal(("Šola Črnuče", 3.5m, "K-2"), (pro.Opis, nivo.Kol, nivo.OrgKlj));
            Assert.Equal("Izkop\u00A0zemljine v širokem čez 2 m", Assert.Single(nivo.PRT_Nivo_TXT).Opis);

            // Another kind of XML (here: master data) is refused.
            File.WriteAllText(file, "<Sifr><Sifranti/></Sifr>");
            // A file whose root element is not a project list throws, and nothing is read from it.
            Assert.Throws<InvalidOperationException>(() => mFunctions.ReadData<Prt_ProList>(file));
        }

        [Fact]
        public void ProgressAmountsGoOnlyIntoASituationExport()
        {
            string file = Path.Combine(dir, "projekt.xml");
            mFunctions.ObjectToXML(file, Projekt());
            Prt_Nivo nivo = mFunctions.ReadData<Prt_ProList>(file).Prt_Pro[0].Prt_Dok[0].Prt_Nivo[0];
            // A plain export keeps the quantity but leaves out the progress amounts, so they come
            // back null.
            Assert.Equal((3.5m, null, null), (nivo.Kol, nivo.KolIzv, nivo.VredObr));

            // With the third argument true the export is a situation, and KolIzv and VredObr come
            // back as 2 and 40.
            mFunctions.ObjectToXML(file, Projekt(), true);
            nivo = mFunctions.ReadData<Prt_ProList>(file).Prt_Pro[0].Prt_Dok[0].Prt_Nivo[0];
            Assert.Equal((3.5m, 2m, 40m), (nivo.Kol, nivo.KolIzv, nivo.VredObr));
        }

        [Fact]
        public void MasterDataArchiveGivesTheCodeListsTheJobsUse()
        {
            // As ImportMasterData opens MasterData\MasterData.zip (a windows-1250 XML inside).
            using (ZipFile zip = ZipFile.Read(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MasterData", "MasterData.zip")))
            {
                // The archive's first entry is extracted into the temporary folder and read as
                // Sifr under its own file name.
                zip[0].ExtractWithPassword(dir, "MASTERDATA_ZIP_PASSWORD");
                Sifranti s = mFunctions.ReadData<Sifr>(Path.Combine(dir, zip[0].FileName)).Sifranti;

                // The master data holds exactly these four languages.
                Assert.Equal(new[] { "ENG", "HR", "SLO", "SRB" }, s.PRT_S_Jez.Select(j => j.IDS_Jez_SourceID).OrderBy(j => j));
                // Situation phases and the options of the offer synchronisation (Sinhronizacija).
                Assert.Equal("Zaključena", s.PRT_S_Faza_List.Single(f => f.IDS_Faza == 640 && f.IDS_Jez_SourceID == "SLO").Opis);
                // The data's phases must include all four situation phases, and the SYNH
                // parameters must include all ten synchronisation options.
                Assert.Subset(s.PRT_S_Faza_List.Select(f => f.IDS_Faza.Value).ToHashSet(), new[] { 610, 620, 630, 640 }.ToHashSet());
                Assert.Subset(s.PRT_S_XML_SezAkcPrm_List.Where(p => p.Akcija == "SYNH").Select(p => p.Prm).ToHashSet(),
                    new[] { "Struktura", "StrukturaDodaj", "StrukturaBrisi", "CenaPpd", "CenaFix", "Kol", "EM", "TipPostavke", "Opis", "WSP" }.ToHashSet());
                // At least one disclaimer of type "1" exists in Slovenian.
                Assert.Contains(s.PRTWPF_Disclaimer_List, d => d.Tip == "1" && d.IDS_Jez_SourceID == "SLO");
            }
        }
    }
}
