/*
 * Runs a small HTTP answerer on a free loopback port in a background task and points the
 * process-wide DomainCache at it, so the domain services use it as their server. Each test sets
 * _reply before calling a service. The answerer records the path, cookie and body of the request
 * it last served, which the test then inspects. Dispose closes the listener, which ends the
 * answering loop, and clears the forced-logout state that one test sets.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using ixvatro.component;
using DES = ixvatro.component.crypto.DES;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.status;
using ixvatro.torvenex.domain.service;
using Newtonsoft.Json.Linq;
using Xunit;

// DomainCache (server address, session) is process-wide: test classes that point it at their own
// local answerer must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ixvatro.tests
{
    /// <summary>The domain's login, its error envelope and error texts, against a local HTTP answerer.</summary>
    public class DomainTests : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// Sent back unchanged for every request, so it must be set before the service call it
        /// answers.
        /// </summary>
        private string _reply;
        /// <summary>
        /// Written by the answering task for the latest request and read by the test after the
        /// service call has returned.
        /// </summary>
        private string _body, _path, _cookie;

        public DomainTests()
        {
            // Binding to port 0 lets the OS pick a free port; the probe is then stopped so the
            // HttpListener can take that port over.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            Task.Run(() =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext ctx;
                    // Close in Dispose makes GetContext throw, and returning here ends the
                    // background task.
                    try { ctx = _listener.GetContext(); } catch { return; }
                    _path = ctx.Request.Url.AbsolutePath;
                    _cookie = ctx.Request.Headers["Cookie"];
                    _body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                    byte[] bytes = Encoding.UTF8.GetBytes(_reply);
                    ctx.Response.ContentType = "application/json";
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }
            });
            DomainCache.ServerName = "127.0.0.1:" + port;
            // Clears any session a previous test left in the shared cache, so the call goes out
            // without it.
            DomainCache.LogonDTO = null;
        }

        public void Dispose()
        {
            _listener.Close();
            // Only the token-error test sets these, but DomainCache outlives this instance, so
            // they are reset after every test.
            DomainCache.SysIsOutClose = false;
            DomainCache.OutCode = null;
        }

        /// <summary>
        /// Two lowercase hex digits per byte, e.g. {0x0a, 0xff} becomes "0aff", which matches the
        /// hashKey format.
        /// </summary>
        private static string Hex(byte[] b) => string.Concat(b.Select(x => x.ToString("x2")));

        private static string Sha256(string s) => Hex(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(s)));

        /// <summary>X.509 SubjectPublicKeyInfo of an RSA key, as the server hands it out (Base64 DER).</summary>
        private static string PublicKeyInfo(RSAParameters p)
        {
            // DER tag-length-value: lengths under 128 take one byte; 128–255 take 0x81 plus the
            // length; larger ones take 0x82 plus two bytes. A 1024-bit modulus is 128 bytes, and
            // with its leading zero it is 129, so it is encoded as 02 81 81.
            Func<byte, byte[], byte[]> tlv = (tag, v) =>
            {
                var len = v.Length < 128 ? new[] { (byte)v.Length }
                    : v.Length < 256 ? new byte[] { 0x81, (byte)v.Length } : new byte[] { 0x82, (byte)(v.Length >> 8), (byte)v.Length };
                return new[] { tag }.Concat(len).Concat(v).ToArray();
            };
            // The zero before the modulus keeps the INTEGER positive, because a 1024-bit modulus
            // has its top bit set.
            byte[] rsaKey = tlv(0x30, tlv(0x02, new byte[] { 0 }.Concat(p.Modulus).ToArray()).Concat(tlv(0x02, p.Exponent)).ToArray());
            byte[] alg = { 0x30, 0x0d, 0x06, 0x09, 0x2a, 0x86, 0x48, 0x86, 0xf7, 0x0d, 0x01, 0x01, 0x01, 0x05, 0x00 };
            // The zero inside the BIT STRING is its count of unused bits.
            return Convert.ToBase64String(tlv(0x30, alg.Concat(tlv(0x03, new byte[] { 0 }.Concat(rsaKey).ToArray())).ToArray()));
        }

        [Theory]
        [InlineData(false, true, "Quick", true)]   // 公有云普通登录：加密密码的 SHA256
        [InlineData(true, false, "Ldap", false)]   // 私有云域账号：加密原密码
        public void Logon_SendsNonceProofsAndEncryptedPassword_AndReturnsToken(bool isQuick, bool isPublic, string mode, bool hashed)
        {
            // The public half goes to DomainCache.PublicKey for Logon to encrypt with, and the
            // private half decrypts the password field below.
            using (var rsa = new RSACryptoServiceProvider(1024))
            {
                DomainCache.PublicKey = PublicKeyInfo(rsa.ExportParameters(false));
                _reply = "{\"statusCode\":\"OK\",\"data\":{\"ut\":\"T1\",\"ocid\":\"O1\",\"vip\":true}}";

                var result = new UserService().Logon("alice", "p@ss", isQuick, "O1", isPublic);

                Assert.Equal("T1", result.ut);
                Assert.True(result.vip);
                Assert.Equal("/os/login", _path);
                Assert.Contains("ocid=O1", _cookie);
                var data = JObject.Parse(_body)["data"];
                string nonce = (string)data["nonce"];
                Assert.Equal(6, nonce.Length);
                Assert.Equal(mode, (string)data["mode"]);
                Assert.Equal("alice", (string)data["account"]);
                Assert.Equal(Sha256("alice" + "p@ss" + nonce), (string)data["hashKey"]);
                // passwordV3：与 nonce 逐字节异或后的十六进制，服务器用同一 nonce 还原
                string v3 = (string)data["passwordV3"];
                // Reads the hex back into bytes, two characters per byte.
                byte[] coded = Enumerable.Range(0, v3.Length / 2).Select(i => Convert.ToByte(v3.Substring(i * 2, 2), 16)).ToArray();
                // Byte i is XORed with nonce[i % 6], so with a 6-character nonce byte 6 reuses
                // nonce[0].
                Assert.Equal("p@ss", Encoding.UTF8.GetString(coded.Select((b, i) => (byte)(b ^ nonce[i % nonce.Length])).ToArray()));
                // false selects PKCS#1 v1.5 padding rather than OAEP.
                string plain = Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String((string)data["password"]), false));
                Assert.Equal(hashed ? Sha256("p@ss") : "p@ss", plain);
            }
        }

        [Fact]
        public void NonOkEnvelope_Throws_AndTokenErrorForcesLogout()
        {
            _reply = "{\"statusCode\":\"errorWrongPWD\"}";
            // The status code itself becomes the exception message, and an ordinary error does not
            // force a logout.
            Assert.Equal("errorWrongPWD", Assert.Throws<ServiceException>(() => new UserService().GetCurrentUserInfo()).Message);
            Assert.False(DomainCache.SysIsOutClose);

            _reply = "{\"statusCode\":\"errorTokenInvalid\"}";
            Assert.Throws<ServiceException>(() => new UserService().GetCurrentUserInfo());
            Assert.True(DomainCache.SysIsOutClose);
            Assert.Equal("errorTokenInvalid", DomainCache.OutCode);
        }

        [Fact]
        public void ErrInfo_MapsServerCodesToTextOfTheChosenLanguage()
        {
            // 读取随客户端发布的语言文件（resource\language，构建时复制到程序目录）
            try
            {
                CultureHelper.lang = CultureHelper.langzhch;
                Assert.Equal("密码错误", ErrInfo.GetErrInfo("errorWrongPWD"));
                Assert.Equal("上级文件夹已被删除", ErrInfo.GetErrInfo("errorParentDeleted"));
                Assert.Equal("不能复制到自身的子文件夹", ErrInfo.GetErrInfo("errorCopyToSubFolder"));
                // An unknown code falls back to the generic failure text.
                Assert.Equal("操作失败", ErrInfo.GetErrInfo("errorNobodyKnows"));

                CultureHelper.lang = CultureHelper.langenus;
                Assert.Equal("en", CultureHelper.ILang);
                Assert.Equal("Wrong password", ErrInfo.GetErrInfo("errorWrongPWD"));
            }
            finally
            {
                // CultureHelper.lang is static, so Chinese is restored even when an assertion
                // fails.
                CultureHelper.lang = CultureHelper.langzhch;
            }
        }

        [Fact]
        public void RememberedPassword_DesRoundTrip()
        {
            var des = new DES("DES_KEY_PLACEHOLDER");
            string stored = des.Encrypt("p@ss 密码");
            Assert.NotEqual("p@ss 密码", stored);
            // 登录记录按密文比对，同一明文须得到同一密文
            Assert.Equal(stored, new DES("DES_KEY_PLACEHOLDER").Encrypt("p@ss 密码"));
            Assert.Equal("p@ss 密码", des.Decrypt(stored));
            // A different key must give a different ciphertext for the same text.
            Assert.NotEqual(stored, new DES("other").Encrypt("p@ss 密码"));
        }
    }
}
