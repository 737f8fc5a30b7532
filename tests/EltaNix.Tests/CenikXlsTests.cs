using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using DevExpress.Mvvm;
using GemBox.Spreadsheet;
using Xunit;
using static EltaNix.Common.WebApiConnectViri;

namespace EltaNix.Tests
{
    /// <summary>
    /// The supplier price list to and from XLS (WebApiConnectViri.IzvozCenikaXLS / UvozCenika):
    /// the export fills ExportImport\template_Cenik.xlsm under the working folder, the import reads
    /// the same layout back (sheet "template", rows from 10, columns A..U).
    /// </summary>
    public class CenikXlsTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "cenik" + Guid.NewGuid().ToString("N"));
        private readonly string cwd = Environment.CurrentDirectory;
        private readonly Sporocila sporocila = new Sporocila();
        private readonly Splash splash = new Splash();

        public CenikXlsTests()
        {
            // A template like the one the program ships: a header row above the data and a total
            // that the export has to recalculate.
            Directory.CreateDirectory(Path.Combine(dir, "ExportImport"));
            var ef = new ExcelFile();
            var ws = ef.Worksheets.Add("template");
            ws.Cells[8, 2].Value = "Ozn";
            ws.Cells[6, 11].Formula = "=SUM(L10:L100)";
            ef.Save(Path.Combine(dir, "ExportImport", "template_Cenik.xlsm"));
            Environment.CurrentDirectory = dir;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = cwd;
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ExportedPriceListIsReadBackWithoutDrafts()
        {
            var cenik = new ObservableCollection<PRTWPF_PoslPar_Cenik>
            {
                new PRTWPF_PoslPar_Cenik { id = 7, Zap = 1, Ozn = "A-1", Naziv = "Cement", IDS_MerEnot_SourceID = "kg", Cena = 12.5m, ProcDDV = 22m, DatCenaOd = new DateTime(2024, 3, 5), IDS_Faza = 14110 },
                new PRTWPF_PoslPar_Cenik { id = 8, Zap = 2, Ozn = "A-2", Naziv = "Draft", Cena = 99m, IDS_Faza = 14130 },
                new PRTWPF_PoslPar_Cenik { Zap = 3, Ozn = "B-1", Naziv = "Pesek", Cena = 3m }
            };
            string file = Path.Combine(dir, "cenik.xlsm");
            IzvozCenikaXLS(cenik, new PRTWPF_PoslPar { Naziv = "Dobavitelj", Kraj = "Kranj" }, file, sporocila, splash);

            Assert.False(splash.IsSplashScreenActive);
            var ws = ExcelFile.Load(file).Worksheets["template"];
            Assert.Equal("Dobavitelj", ws.Cells[3, 3].Value);
            Assert.Equal(15.5, ws.Cells[6, 11].Value);

            var uvoz = UvozCenika(file, sporocila, splash);
            Assert.Equal(new[] { "A-1", "B-1" }, uvoz.Select(o => o.Ozn));
            var a = uvoz[0];
            Assert.Equal((7, 1, "Cement", "kg", 12.5m, 22m, new DateTime(2024, 3, 5)), (a.id.Value, a.Zap.Value, a.Naziv, a.IDS_MerEnot_SourceID, a.Cena.Value, a.ProcDDV.Value, a.DatCenaOd.Value));
            // Without an id the row comes back as a new item; empty cells give "" for text and
            // null for numbers.
            Assert.Null(uvoz[1].id);
            Assert.Equal("", uvoz[1].EAN);
            Assert.Null(uvoz[1].ProcenPopusta);
        }

        [Fact]
        public void ImportNeedsTheTemplateSheetAndSkipsRowsWithoutCode()
        {
            string file = Path.Combine(dir, "uvoz.xlsx");
            var ef = new ExcelFile();
            ef.Worksheets.Add("Navodila");
            ef.Save(file);
            Assert.ThrowsAny<Exception>(() => UvozCenika(file, sporocila, splash));

            // The sheet name counts trimmed and in any case.
            var ws = ef.Worksheets.Add(" Template ");
            ws.Cells[9, 2].Value = "X-1";
            ws.Cells[9, 11].Value = 4;
            ws.Cells[10, 4].Value = "no code";
            ws.Cells[10, 11].Value = 5;
            ef.Save(file);

            Assert.Equal(4m, Assert.Single(UvozCenika(file, sporocila, splash)).Cena);
        }

        private class Sporocila : IMessageBoxService
        {
            // Cancel, so the export does not open the file.
            public MessageResult Show(string messageBoxText, string caption, MessageButton button, MessageIcon icon, MessageResult defaultResult) => MessageResult.Cancel;
        }

        private class Splash : ISplashScreenService
        {
            public bool IsSplashScreenActive { get; private set; } = true;
            public void ShowSplashScreen(string documentType) => IsSplashScreenActive = true;
            public void HideSplashScreen() => IsSplashScreenActive = false;
            public void SetSplashScreenState(object state) { }
        }
    }
}
