using System;
using System.IO;
using System.Linq;
using Xunit;
using EltaNix.Prevodi;

// Tests here and in CenikXlsTests change the working folder, which the program's files are read from.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EltaNix.Tests
{
    /// <summary>
    /// The files the program reads from the working folder: Settings\Settings.xml (language, theme,
    /// data language, database location), DefaultValues\DefaultValues.xml (currency, VAT and decimals
    /// of a new project or document) and Prevodi\Translations.txt (labels of reports, XLS and the
    /// disclaimer). A temporary working folder gets the copies shipped beside the program.
    /// </summary>
    public class NastavitveTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "nast" + Guid.NewGuid().ToString("N"));
        private readonly string cwd = Environment.CurrentDirectory;

        public NastavitveTests()
        {
            foreach (string f in new[] { "Settings/Settings.xml", "DefaultValues/DefaultValues.xml", "Prevodi/Translations.txt" })
            {
                Directory.CreateDirectory(Path.Combine(dir, Path.GetDirectoryName(f)));
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, f), Path.Combine(dir, f));
            }
            Environment.CurrentDirectory = dir;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = cwd;
            Directory.Delete(dir, true);
        }

        [Fact]
        public void StartReadsTheShippedSettings()
        {
            // App.UpdatePublicSpremenljivke at start; no database location means Data\XpertWPF.db.
            // (Writing them, UpdateWpfSettings, ends in GC.WaitForFullGCComplete, which Mono lacks.)
            var s = mFunctions.VrniXpertWpfSettings();
            Assert.Equal(("sl", "VS2010", "1", 200), (s.Culture, s.ThemeName, s.JezikDokumenta, s.SteviloZapisovNaPageu));
            Assert.Null(s.XpertWPFDbLocation);
        }

        [Fact]
        public void SettingsMapSlSiKeepMissingNodesEmptyAndRefuseABadPageSize()
        {
            string file = Path.Combine(dir, "Settings", "Settings.xml");
            File.WriteAllText(file, "<Settings><Culture>sl-SI</Culture><ThemeName>Seven</ThemeName></Settings>");
            var s = mFunctions.VrniXpertWpfSettings();
            Assert.Equal(("sl", "Seven"), (s.Culture, s.ThemeName));
            Assert.Null(s.SteviloZapisovNaPageu);

            File.WriteAllText(file, "<Settings><SteviloZapisovNaPageu>vse</SteviloZapisovNaPageu></Settings>");
            Assert.Throws<FormatException>(() => mFunctions.VrniXpertWpfSettings());
        }

        [Fact]
        public void NewDocumentTakesCurrencyVatAndDecimalsOfItsLanguage()
        {
            // As ProjektiViewModel.VpisiNovProjekt/VpisiNovDokument and the XML import ask.
            Assert.Equal("SLO", mFunctions.VrniDefaultNastavitevJezik_isDefault("Jezik"));
            Assert.Equal("RSD", mFunctions.VrniDefaultNastavitev("Jezik", "SRB", "Valuta"));
            Assert.Equal("25", mFunctions.VrniDefaultNastavitev("Jezik", "HR", "ProcDDV"));
            Assert.Equal("2", mFunctions.VrniDefaultNastavitev("StDecKol", null, null));
        }

        [Fact]
        public void UnknownLanguageOrMissingFileGiveNoDefault()
        {
            Assert.Equal("", mFunctions.VrniDefaultNastavitev("Jezik", "MAK", "Valuta"));
            File.Delete(Path.Combine(dir, "DefaultValues", "DefaultValues.xml"));
            Assert.Equal("", mFunctions.VrniDefaultNastavitev("StDecCena", null, null));
            Assert.Equal("", mFunctions.VrniDefaultNastavitevJezik_isDefault("Jezik"));
        }

        [Fact]
        public void LabelsAreTakenFromTheColumnOfTheLanguage()
        {
            var eng = Translations.PopulateTranslations("ENG");
            Assert.Equal("January", eng.Single(t => t.Key == "JanM").Translation);
            Assert.Equal(File.ReadAllLines(Path.Combine(dir, "Prevodi", "Translations.txt")).Length - 1, eng.Count);
            Assert.Equal("Siječanj", Translations.PopulateTranslations("HR").First().Translation);
            Assert.Empty(Translations.PopulateTranslations("MAK"));
        }
    }
}
