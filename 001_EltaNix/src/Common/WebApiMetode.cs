using System.Runtime.Serialization.Formatters.Binary;
using System.Resources;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;

namespace EltaNix.Common
{
    public static class WebApiMetode
    {
        public static T DecompressAndDeserialize<T>(this byte[] data)
        {
            // leaveOpen is true below, so this using disposes the memory stream.
            using (var inStream = new MemoryStream(data))
            using (var bigStream = new GZipStream(inStream, CompressionMode.Decompress, true))
            {
                var bf = new BinaryFormatter();
                // Throws InvalidCastException when the deserialized root is not a T.
                return (T)bf.Deserialize(bigStream);
            }
        }
    }
}
