/*
 * Turns a byte array into its MD5 digest written as hex text, through one static helper that keeps
 * no state.
 */
using System.Security.Cryptography;
using System.Text;

namespace ixvatro.component
{
    public static class Md5Help
    {
        /// <summary>
        /// 数据块的 MD5，小写十六进制（与 FileHelper.GetMD5 同格式）
        /// </summary>
        public static string GetMD5(byte[] data)
        {
            using (var md5 = MD5.Create())
            {
                var sb = new StringBuilder();
                foreach (byte b in md5.ComputeHash(data))
                {
                    // Each byte becomes exactly two digits (0x0A gives "0a"), so the 16-byte
                    // digest always yields a 32-character string.
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
