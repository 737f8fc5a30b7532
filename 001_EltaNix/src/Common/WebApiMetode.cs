/*
 * Rebuilds an object of a requested type from GZip-compressed bytes: the array is wrapped in a
 * memory stream, decompressed on the fly and read by a BinaryFormatter whose binder accepts only
 * that type.
 */
using System;
using System.Runtime.Serialization;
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
            // Passing true for leaveOpen leaves the memory stream to be disposed by its own using
            // block.
            using (var inStream = new MemoryStream(data))
            using (var bigStream = new GZipStream(inStream, CompressionMode.Decompress, true))
            {
                // Only the expected type is read; a payload that names any other type is refused.
                var bf = new BinaryFormatter { Binder = new SamoTip(typeof(T)) };
                return (T)bf.Deserialize(bigStream);
            }
        }

        private sealed class SamoTip : SerializationBinder
        {
            private readonly Type _tip;
            public SamoTip(Type tip) { _tip = tip; }
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Only the full type name is compared; the assembly name is not checked.
                if (typeName != _tip.FullName) throw new SerializationException(typeName);
                return _tip;
            }
        }
    }
}
