using System;
using System.Security.Cryptography;
using System.Text;

namespace Right.Code
{
    /// <summary>
    /// MD5 加密
    /// </summary>
    public class Md5
    {
        /// <summary>
        /// UTF-8 文本的 MD5，十六进制；length 为 16 时取 32 位结果的中间 16 位
        /// </summary>
        public static string md5(string str, int length = 32)
        {
            string hex = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(str)));
            return length == 16 ? hex.Substring(8, 16) : hex;
        }
    }
}
