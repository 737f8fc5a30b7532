using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;
using static EltaNix.Common.WebApiConnectViri;

namespace EltaNix.Tests
{
    /// <summary>
    /// The picture resampling of DataAccess, through the price-list row that uses it (every database
    /// path goes through mFunctions.SQLConnection, which reads Application.Current).
    /// </summary>
    public class DataAccessTests
    {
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
    }
}
