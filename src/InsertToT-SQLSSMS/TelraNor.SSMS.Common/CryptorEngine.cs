using System;
using System.Security.Cryptography;
using System.Text;

namespace TelraNor.SSMS.Licensing
{
    /// <summary>
    /// Symmetric TripleDES encryption of the licence values to Base64 text and back.
    /// </summary>
    public class CryptorEngine
    {
        /// <summary>
        /// The secret phrase the key is made of: its MD5 with hashing, its 24 bytes without.
        /// </summary>
        private const string SecurityKey = "TelraNor.SSMS.Licensing!";

        /// <summary>
        /// Encrypts the text to Base64.
        /// </summary>
        public static string Encrypt(string text, bool useHashing)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            using (ICryptoTransform encryptor = Create(useHashing).CreateEncryptor())
            {
                return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// Decrypts Base64 text made by Encrypt; text that is no encrypted string comes back empty.
        /// </summary>
        public static string Decrypt(string text, bool useHashing)
        {
            try
            {
                byte[] data = Convert.FromBase64String(text);
                using (ICryptoTransform decryptor = Create(useHashing).CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Creates the TripleDES algorithm with the engine's key.
        /// </summary>
        private static TripleDES Create(bool useHashing)
        {
            byte[] key = Encoding.UTF8.GetBytes(SecurityKey);
            TripleDES des = new TripleDESCryptoServiceProvider();
            des.Key = useHashing ? new MD5CryptoServiceProvider().ComputeHash(key) : key;
            des.Mode = CipherMode.ECB;
            des.Padding = PaddingMode.PKCS7;
            return des;
        }
    }
}
