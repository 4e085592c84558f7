using System.Security.Cryptography;
using System.Text;

namespace lanviNix.Webservice.Tools
{
    /// <summary>
    /// AES-CBC encryption of the service's fields. The key is the SHA-256 of the app key, and each
    /// instance has its own random vector, which is sent as CheckCode so the other side can
    /// decrypt what this instance encrypted.
    /// </summary>
    public class CryptoHelper
    {
        readonly byte[] key;

        /// <summary>
        /// The initialisation vector of this instance, in Base64.
        /// </summary>
        public string vector { get; }

        public CryptoHelper(string appKey)
        {
            key = SHA256.HashData(Encoding.UTF8.GetBytes(appKey));
            vector = Convert.ToBase64String(RandomNumberGenerator.GetBytes(16));
        }

        /// <summary>
        /// Encrypts the UTF-8 text with this instance's vector and returns it in Base64.
        /// </summary>
        public string Encrypt(string text)
        {
            using var aes = Aes.Create();
            aes.Key = key;
            return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), Convert.FromBase64String(vector)));
        }

        /// <summary>
        /// Decrypts Base64 cipher text with the vector that the sender passed as CheckCode. An
        /// empty cipher text gives "".
        /// </summary>
        public string Decrypt(string cipherText, string? checkCode)
        {
            if (string.IsNullOrEmpty(cipherText))
            {
                return "";
            }
            using var aes = Aes.Create();
            aes.Key = key;
            return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(cipherText), Convert.FromBase64String(checkCode ?? "")));
        }
    }
}
