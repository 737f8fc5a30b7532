// Replaces the maker's PrireRen.Encription.SymCryptography with a symmetric cipher of its own:
// AES-256-CBC, key = SHA-256 of the key string, a random IV before the cipher text, all as base64.
// It decodes nothing the original library made.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace PrireRen.Encription
{
    public class SymCryptography
    {
        private readonly byte[] _key;

        public SymCryptography() : this("EltaNix-AppStarter-default-key") { }

        public SymCryptography(string key)
        {
            using (SHA256 sha = SHA256.Create())
                _key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
        }

        public string Encrypt(string text)
        {
            using (Aes aes = Aes.Create())
            using (MemoryStream ms = new MemoryStream())
            {
                aes.Key = _key;
                aes.GenerateIV();
                ms.Write(aes.IV, 0, aes.IV.Length);
                byte[] data = Encoding.UTF8.GetBytes(text);
                using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    cs.Write(data, 0, data.Length);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        public string Decrypt(string text)
        {
            byte[] data = Convert.FromBase64String(text);
            using (Aes aes = Aes.Create())
            {
                aes.Key = _key;
                byte[] iv = new byte[16];
                Array.Copy(data, iv, 16);
                aes.IV = iv;
                using (ICryptoTransform dec = aes.CreateDecryptor())
                    return Encoding.UTF8.GetString(dec.TransformFinalBlock(data, 16, data.Length - 16));
            }
        }
    }
}
