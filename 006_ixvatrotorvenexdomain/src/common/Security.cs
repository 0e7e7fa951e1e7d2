/*
 * Client-side helpers for login passwords: a random alphanumeric nonce, a SHA256 hex digest, RSA
 * encryption with the server public key and XOR coding with the nonce. EncryptPassword needs
 * DomainCache.PublicKey set first and parses it by walking the DER structure through
 * ReadPublicKey, ReadHeader and ReadInteger.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ixvatro.torvenex.domain.common
{
    /// <summary>
    /// 登录密码的客户端处理：随机串、SHA256、公钥加密密码、随机串编码密码
    /// </summary>
    public class Security
    {
        /// <summary>
        /// 62 characters; RandomCharString maps each random byte to one of them by modulo.
        /// </summary>
        private const string Chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

        /// <summary>
        /// 指定长度的随机字母数字串（nonce）
        /// </summary>
        public static string RandomCharString(int length)
        {
            // A length of 0 returns an empty string; a negative length throws when the array is
            // created.
            var bytes = new byte[length];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }
            var sb = new StringBuilder(length);
            foreach (byte b in bytes)
            {
                // For example, byte 200 gives 200 % 62 = 14, which is 'o'.
                sb.Append(Chars[b % Chars.Length]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// UTF-8 字符串的 SHA256，小写十六进制
        /// </summary>
        public static string SHA256(string text)
        {
            using (var sha = System.Security.Cryptography.SHA256.Create())
            {
                // SHA256 yields 32 bytes, so the result is 64 hex characters.
                return ByteStringToHexString(sha.ComputeHash(Encoding.UTF8.GetBytes(text)));
            }
        }

        /// <summary>
        /// 用服务器公钥（DomainCache.PublicKey，登录前由 PublicKeyService 取得）RSA(PKCS#1 v1.5) 加密密码，结果 Base64。
        /// isHash 为 true 时加密的是密码的 SHA256（普通账号），false 时为原密码（域账号，服务器需原文去校验）
        /// </summary>
        public static string EncryptPassword(string password, bool isHash)
        {
            string value = isHash ? SHA256(password) : password;
            using (var rsa = new RSACryptoServiceProvider())
            {
                // The key is parsed on every call; a null PublicKey throws inside ReadPublicKey at
                // Split.
                rsa.ImportParameters(ReadPublicKey(DomainCache.PublicKey));
                // With PKCS#1 v1.5 padding the input can be at most the key size in bytes minus
                // 11, e.g. 245 bytes for a 2048-bit key; a longer value throws.
                return Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(value), false));
            }
        }

        /// <summary>
        /// 以 nonce 逐字节异或编码密码（同一运算再做一次即还原），服务器用同一 nonce 还原校验
        /// </summary>
        public byte[] CodeDecode(string nonce, string password)
        {
            // An empty nonce makes key.Length zero, so any non-empty password throws on the modulo
            // below.
            byte[] key = Encoding.UTF8.GetBytes(nonce);
            byte[] data = Encoding.UTF8.GetBytes(password);
            for (int i = 0; i < data.Length; i++)
            {
                // The nonce bytes repeat cyclically; nonce "ab" with password "abc" gives 0x00,
                // 0x00, 0x02.
                data[i] ^= key[i % key.Length];
            }
            return data;
        }

        /// <summary>
        /// Two lowercase hex digits per byte, e.g. {0x0A, 0xFF} becomes "0aff".
        /// </summary>
        public static string ByteStringToHexString(byte[] bytes)
        {
            var sb = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 解析 Base64 DER 的 X.509 SubjectPublicKeyInfo（Java 公钥 getEncoded() 的格式，可带 PEM 头尾）
        /// </summary>
        private static RSAParameters ReadPublicKey(string publicKey)
        {
            var b64 = new StringBuilder();
            // PEM header and footer lines are skipped, and Trim removes stray '\r' from CRLF text;
            // a key on a single line works too.
            foreach (string line in publicKey.Split('\n'))
            {
                if (!line.StartsWith("-----")) b64.Append(line.Trim());
            }
            var reader = new BinaryReader(new MemoryStream(Convert.FromBase64String(b64.ToString())));
            ReadHeader(reader, 0x30);                                // SubjectPublicKeyInfo
            // The AlgorithmIdentifier is skipped by its length without checking its contents.
            reader.ReadBytes(ReadHeader(reader, 0x30));              // AlgorithmIdentifier
            ReadHeader(reader, 0x03);                                // BIT STRING
            reader.ReadByte();                                       // 未用位数
            ReadHeader(reader, 0x30);                                // RSAPublicKey
            // RSAPublicKey holds the modulus first, then the exponent.
            return new RSAParameters { Modulus = ReadInteger(reader), Exponent = ReadInteger(reader) };
        }

        /// <summary>
        /// Checks the tag and returns the content length: a short form such as 0x41 gives 65, and a
        /// long form such as 0x82 0x01 0x0F gives 0x010F = 271.
        /// </summary>
        private static int ReadHeader(BinaryReader reader, byte tag)
        {
            if (reader.ReadByte() != tag)
            {
                throw new CryptographicException("公钥格式错误");
            }
            int length = reader.ReadByte();
            if (length > 0x80)
            {
                int count = length - 0x80;
                length = 0;
                for (int i = 0; i < count; i++)
                {
                    length = (length << 8) | reader.ReadByte();
                }
            }
            return length;
        }

        private static byte[] ReadInteger(BinaryReader reader)
        {
            byte[] value = reader.ReadBytes(ReadHeader(reader, 0x02));
            int skip = 0;
            // Drops leading zero bytes such as the sign byte before a modulus whose top bit is
            // set, but keeps at least one byte, so {0x00} stays {0x00}.
            while (skip < value.Length - 1 && value[skip] == 0)
            {
                skip++;
            }
            byte[] result = new byte[value.Length - skip];
            Array.Copy(value, skip, result, 0, result.Length);
            return result;
        }
    }
}
