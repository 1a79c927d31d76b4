/*
 * Encrypts text with DES, using the first 8 ASCII characters of the DESKey setting as both key and
 * IV, and returns the ciphertext as uppercase hex.
 */
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CYVATEC.SesameSpell.Library
{
    /// <summary>
    /// 加密
    /// </summary>
    public static class Security
    {
        /// <summary>
        /// DES加密，密钥取自配置 DESKey（前8个字符）；结果为十六进制字符串，可直接放进链接
        /// </summary>
        public static string DESEncrypt(string text)
        {
            byte[] key = Encoding.ASCII.GetBytes(ConfigurationManager.AppSettings["DESKey"].Substring(0, 8));
            using (DES des = DES.Create())
            using (MemoryStream ms = new MemoryStream())
            {
                // The CryptoStream must be disposed before ms is read, because disposing writes
                // the final padded block.
                using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(key, key), CryptoStreamMode.Write))
                {
                    byte[] input = Encoding.UTF8.GetBytes(text);
                    cs.Write(input, 0, input.Length);
                }
                StringBuilder sb = new StringBuilder();
                // Each byte becomes two hex digits; e.g. 5 UTF-8 bytes pad to one 8-byte block,
                // giving 16 characters.
                foreach (byte b in ms.ToArray())
                    sb.AppendFormat("{0:X2}", b);
                return sb.ToString();
            }
        }
    }
}
