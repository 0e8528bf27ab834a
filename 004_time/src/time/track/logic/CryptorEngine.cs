using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;

namespace time.track.logic
{
    /// <summary>
    /// Personal fields that the database stores encrypted: AES over base64 text, keyed by the setting "CryptorKey".
    /// Text that is not such a value (a database that was never encrypted) is returned as it is.
    /// </summary>
    public static class CryptorEngine
    {
        public static string Decrypt(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
                return cipherText;
            try
            {
                byte[] data = Convert.FromBase64String(cipherText);
                using (var aes = CreateAes())
                using (var decryptor = aes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is CryptographicException || ex is ArgumentException)
            {
                return cipherText;
            }
        }

        static Aes CreateAes()
        {
            var aes = Aes.Create();
            using (var sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(ConfigurationManager.AppSettings["CryptorKey"] ?? ""));
                aes.Key = hash;
                byte[] iv = new byte[16];
                Array.Copy(hash, 16, iv, 0, 16);
                aes.IV = iv;
            }
            return aes;
        }
    }
}
