/*
 * Checks that packed data is read back as expected: a gzip update file unpacked over an existing
 * file, and a gzip-wrapped BinaryFormatter payload restored as a byte array. Both tests build
 * their gzip bytes in memory with the local helper.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using EltaNix.Common;
using Xunit;

namespace EltaNix.Tests
{
    /// <summary>Data that arrives packed: application updates and price-list thumbnails.</summary>
    public class PrenosTests
    {
        private static byte[] Gzip(Action<Stream> pisi)
        {
            using (var ms = new MemoryStream())
            {
                // The stream is left open and the gzip stream is disposed first, so the gzip
                // footer is flushed before ToArray reads the bytes.
                using (var gz = new GZipStream(ms, CompressionMode.Compress, true)) pisi(gz);
                return ms.ToArray();
            }
        }

        [Fact]
        public void UpdatedFileIsUnpackedOverTheOldOne()
        {
            // AppUpdateXpert.UpdateAppUpdate unpacks AppStarter.exe.myzip (gzip) over AppStarter.exe.
            string dir = Path.Combine(Path.GetTempPath(), "upd" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                byte[] nova = Enumerable.Range(0, 10000).Select(i => (byte)(i * 7)).ToArray();
                File.WriteAllBytes(Path.Combine(dir, "AppStarter.exe.myzip"), Gzip(s => s.Write(nova, 0, nova.Length)));
                // The old file is twice as long as the new content, so the exact-equality check
                // also proves the target ends up truncated to 10000 bytes.
                File.WriteAllBytes(Path.Combine(dir, "AppStarter.exe"), new byte[20000]);

                AppUpdateXpert.DecompresFile(Path.Combine(dir, "AppStarter.exe.myzip"), Path.Combine(dir, "AppStarter.exe"));

                Assert.Equal(nova, File.ReadAllBytes(Path.Combine(dir, "AppStarter.exe")));
            }
            finally
            {
                // The temp folder is deleted recursively even when an assertion fails.
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void PriceListThumbnailFromTheServerIsUnpacked()
        {
            // api/Viri/ListOfPrices sends lSliMin as GZip(BinaryFormatter(byte[])).
            byte[] slika = { 137, 80, 78, 71, 1, 2, 3 };
            byte[] lSliMin = Gzip(s => new BinaryFormatter().Serialize(s, slika));

            Assert.Equal(slika, lSliMin.DecompressAndDeserialize<byte[]>());
            // A payload that names another type is refused, not read.
            byte[] drugo = Gzip(s => new BinaryFormatter().Serialize(s, new Version(1, 2)));
            Assert.Throws<SerializationException>(() => drugo.DecompressAndDeserialize<byte[]>());
        }
    }
}
