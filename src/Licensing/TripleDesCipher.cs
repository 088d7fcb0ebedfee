using System;
using System.Security.Cryptography;
using System.Text;

namespace Licensing
{
    /// <summary>
    /// Triple-DES encryption of the strings kept in the registry (base64 text), keyed from the product's identity.
    /// </summary>
    public static class TripleDesCipher
    {
        private static TripleDES CreateCipher()
        {
            var cipher = TripleDES.Create();
            using (var md5 = MD5.Create())
            {
                cipher.Key = md5.ComputeHash(Encoding.UTF8.GetBytes(ProductInfo.CompanyName + "\\" + ProductInfo.ProductName));
            }
            cipher.Mode = CipherMode.ECB;
            cipher.Padding = PaddingMode.PKCS7;
            return cipher;
        }

        public static string Encrypt(string text)
        {
            using (var cipher = CreateCipher())
            using (var encryptor = cipher.CreateEncryptor())
            {
                var bytes = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        public static string Decrypt(string text)
        {
            using (var cipher = CreateCipher())
            using (var decryptor = cipher.CreateDecryptor())
            {
                var bytes = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }
    }
}
