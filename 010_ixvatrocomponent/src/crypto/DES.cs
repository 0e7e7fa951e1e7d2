/*
 * Derives an 8-byte DES key and an 8-byte IV from one MD5 hash of the key string, then turns UTF-8
 * text into Base64 ciphertext and back. Encrypt and Decrypt share Transform, which differs only in
 * whether it builds an encryptor or a decryptor. The provider's default CBC mode and PKCS7 padding
 * apply.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ixvatro.component.crypto
{
    /// <summary>
    /// DES 加解密字符串（记住的密码等）；密钥与向量取自 key 的 MD5，结果为 Base64。
    /// 同一 key 同一明文得到同一密文。
    /// </summary>
    public class DES
    {
        private readonly byte[] _key = new byte[8];
        private readonly byte[] _iv = new byte[8];

        public DES(string key)
        {
            using (var md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(key ?? ""));
                // The 16-byte hash is split in two: bytes 0 to 7 become the key and bytes 8 to 15
                // the IV, so both follow from the key string alone.
                Array.Copy(hash, 0, _key, 0, 8);
                Array.Copy(hash, 8, _iv, 0, 8);
            }
        }

        public string Encrypt(string text)
        {
            return Convert.ToBase64String(Transform(Encoding.UTF8.GetBytes(text ?? ""), true));
        }

        public string Decrypt(string text)
        {
            return Encoding.UTF8.GetString(Transform(Convert.FromBase64String(text ?? ""), false));
        }

        private byte[] Transform(byte[] data, bool encrypt)
        {
            using (var des = new DESCryptoServiceProvider())
            using (var ms = new MemoryStream())
            {
                var transform = encrypt ? des.CreateEncryptor(_key, _iv) : des.CreateDecryptor(_key, _iv);
                // Disposing the CryptoStream flushes the final padded block into ms, which is why
                // ToArray is read only after this using block ends.
                using (var cs = new CryptoStream(ms, transform, CryptoStreamMode.Write))
                {
                    cs.Write(data, 0, data.Length);
                }
                return ms.ToArray();
            }
        }
    }
}
