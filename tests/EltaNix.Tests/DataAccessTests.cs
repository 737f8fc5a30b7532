using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Ionic.Zip;
using Xunit;
using static EltaNix.Common.WebApiConnectViri;

namespace EltaNix.Tests
{
    /// <summary>
    /// The parts of DataAccess that touch no WPF type and no database (every database path goes
    /// through mFunctions.SQLConnection, which reads Application.Current).
    /// </summary>
    public class DataAccessTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "da" + Guid.NewGuid().ToString("N"));

        public DataAccessTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private static byte[] Slika(int w, int h)
        {
            using (Bitmap b = new Bitmap(w, h))
            using (MemoryStream ms = new MemoryStream())
            {
                b.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        private static Size Velikost(byte[] slika)
        {
            using (MemoryStream ms = new MemoryStream(slika))
            using (Image img = Image.FromStream(ms))
            {
                return img.Size;
            }
        }

        [Fact]
        public void PriceListPictureIsStoredAsPictureAndThumbnail()
        {
            // XBASE: a picture put on a price row while editing is resampled into Sli and SliMin.
            var cena = new PRTWPF_PoslPar_Cenik { SliUrejanje = true };
            cena.SliMin = Slika(600, 300);

            Assert.Equal(new Size(300, 150), Velikost(cena.Sli));
            Assert.Equal(new Size(80, 40), Velikost(cena.SliMin));
            Assert.True(cena.SliUrejanjePELVONOR);
        }

        [Fact]
        public void LogoStringIsPngWithinTheBoxAndSmallPicturesKeepTheirSize()
        {
            using (Image velika = Image.FromStream(new MemoryStream(Slika(400, 1000))))
            using (Image majhna = Image.FromStream(new MemoryStream(Slika(20, 10))))
            {
                Assert.Equal(new Size(128, 320), Velikost(Convert.FromBase64String(DataAccess.PretvoriBitMapImageVString(velika, 320, 320))));
                Assert.Equal(new Size(20, 10), Velikost(Convert.FromBase64String(DataAccess.PretvoriBitMapImageVString(majhna, 80, 80))));
            }
        }

        [Fact]
        public void ExportArchiveOpensWithTheImportPassword()
        {
            // ExportXML/PonudbeViewModel zip the XML; the imports read the first entry with this password.
            string xml = Path.Combine(dir, "dok.xml");
            File.WriteAllText(xml, "<Prt_ProList/>");
            string zip = Path.Combine(dir, "dok.zip");
            DataAccess.SafelyCreateZipFromDirectory(zip, xml);

            string cilj = Path.Combine(dir, "Working");
            using (ZipFile z = ZipFile.Read(zip))
            {
                Assert.Equal("dok.xml", z[0].FileName);
                Assert.ThrowsAny<Exception>(() => z[0].Extract(cilj));
                z[0].ExtractWithPassword(cilj, ExtractExistingFileAction.OverwriteSilently, "ZIP_PASSWORD_PLACEHOLDER");
            }
            Assert.Equal("<Prt_ProList/>", File.ReadAllText(Path.Combine(cilj, "dok.xml")));
        }

        [Fact]
        public void DescriptionIsHtmlOnlyWithMarkup()
        {
            // Reports and editors format non-HTML descriptions (RTF or plain text) themselves.
            Assert.True(DataAccess.IsTextHTML("<p>Beton <b>C25</b></p>"));
            Assert.True(DataAccess.IsTextHTML("vrstica<br>druga"));
            Assert.False(DataAccess.IsTextHTML(@"{\rtf1\ansi Beton C25}"));
            Assert.False(DataAccess.IsTextHTML("a < b in c > d"));
            Assert.False(DataAccess.IsTextHTML(null));
        }
    }
}
