using System;
using System.Security.Cryptography;
using System.Text;

namespace Right.Code
{
    /// <summary>
    /// DES 加密
    /// </summary>
    public class DESEncrypt
    {
        /// <summary>
        /// 以密钥的 MD5 前 8 位作为 DES 的密钥和向量，返回密文的十六进制
        /// </summary>
        public static string Encrypt(string text, string key)
        {
            byte[] keyBytes = Encoding.ASCII.GetBytes(Md5.md5(key, 32).Substring(0, 8));
            using (DES des = DES.Create())
            {
                des.Key = keyBytes;
                return Convert.ToHexString(des.EncryptCbc(Encoding.UTF8.GetBytes(text), keyBytes));
            }
        }
    }
}
