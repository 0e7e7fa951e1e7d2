/*
 * Exercises the client's login against a local test server. Logon runs the client's login sequence
 * and stores the result in the static DomainCache, and the later service calls in each test depend
 * on that cached session. The tests cover loading account data, the error codes for a bad password
 * or account, offline login from the local login record while the server is stopped, a TOTP second
 * factor, and token invalidation after logout. The constructor re-points the client at this
 * fixture's server and clears the cached logon and out code, so no test starts with another test's
 * session or forced-logout state.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using ixvatro.component;
using DES = ixvatro.component.crypto.DES;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.model.status;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.core;
using Xunit;

namespace ixvatro.tests
{
    /// <summary>
    /// The login jobs against the stand-in server (stubs/server, seed users), through the client's
    /// own services in the order FrmLogin calls them, its BaseOpreator and its local login record.
    /// </summary>
    [Collection("DomainCache")]
    public class LoginServerTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture _server;
        /// <summary>
        /// UserLogin compares stored and supplied passwords as they are given, so the offline test
        /// encrypts with this one instance both when it writes the record and when it logs in.
        /// </summary>
        private readonly DES _des = new DES("DES_KEY_PLACEHOLDER");    // FrmLogin's key for stored passwords

        public LoginServerTests(ServerFixture server)
        {
            _server = server;
            // Point runs for every test because other classes in the DomainCache collection can
            // redirect DomainCache.ServerName between tests.
            server.Point();
            DomainCache.LogonDTO = null;
            DomainCache.OutCode = null;
        }

        /// <summary>FrmLogin.CallLogonService: ocid, public key, logon.</summary>
        private static LogonReaultDTO Logon(string account, string password)
        {
            string ocid = new VersionService().GetOCID();
            DomainCache.PublicKey = new PublicKeyService().PublicKey();
            LogonReaultDTO lg = new UserService().Logon(account, password, false, ocid, MyCache.IsPublic);
            // The server reply does not carry the account or the OCID, so both are set on the DTO
            // before it becomes DomainCache.LogonDTO.
            lg.account = account;
            lg.ocid = ocid;
            DomainCache.LogonDTO = lg;
            return lg;
        }

        [Fact]
        public void LoginLoadsUserEnterpriseDiskAndTime()
        {
            Logon("alice", "alice123");
            var service = new UserService();
            UserNewDTO user = service.GetCurrentUserInfo();
            Assert.Equal("Alice Wang", user.realName);
            Assert.Equal(101, user.userId);
            Assert.Equal("Ixvatro Demo", service.GetEnterpriseInfo().entName);
            Assert.True(new DisksiseService().Getdisksise().personalFileAvailable > 0);
            // The server runs on the same machine, so its time must be within one minute either
            // way of the local clock.
            Assert.InRange(Convert.ToDateTime(service.GetServiceTime()), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            Assert.Equal(".exe,.bat,.cmd", new ClientSystemService().GetService(MySetting.GetServerName()));
        }

        [Fact]
        public void WrongPasswordOrAccountIsRefusedWithItsError()
        {
            // A refused logon surfaces as an exception whose Message is the server's error code,
            // and ErrInfo maps that code to the localized text.
            var wrongPwd = Assert.ThrowsAny<Exception>(() => Logon("alice", "alice124"));
            Assert.Equal("errorWrongPWD", wrongPwd.Message);
            Assert.Equal(CultureHelper.GetValue("ErrorWrongPWD"), ErrInfo.GetErrInfo(wrongPwd.Message));
            // An unknown account gets its own code, distinct from a wrong password.
            Assert.Equal("errorWrongAccount", Assert.ThrowsAny<Exception>(() => Logon("nobody", "alice123")).Message);
        }

        [Fact]
        public void OfflineLoginFindsThePreviousLoginUntilTheServerIsBack()
        {
            LogonReaultDTO lg = Logon("carol", "carol123");
            var record = MyCache.GetUserLoginRecord();
            // The record needs the encrypted password and IsPassword set before the server goes
            // down, or there is nothing to log in against offline.
            record.ReplaceUser(new UserEntity { UserId = lg.userId, UserName = "carol", Password = _des.Encrypt("carol123"), IsPassword = true });
            // The finally restarts the server because the fixture, and so the server, is shared by
            // every test in the class.
            _server.Stop();
            try
            {
                Assert.True(string.IsNullOrEmpty(new VersionService().GetOCID()));    // FrmLogin: LoginFailedByNet
                // With the server down, login succeeds only on a matching user name and encrypted
                // password, and a mismatch returns null.
                Assert.Equal(lg.userId, record.UserLogin("carol", _des.Encrypt("carol123")).UserId);
                Assert.Null(record.UserLogin("carol", _des.Encrypt("carol124")));
                Assert.True(string.IsNullOrEmpty(new VersionService().GetVersion(DomainCache.ServerName)));
            }
            finally
            {
                _server.Start();
            }
            // The same version query that returned empty while the server was down must return a
            // value once it is back.
            Assert.False(string.IsNullOrEmpty(new VersionService().GetVersion(DomainCache.ServerName)));  // GetServiceTestTime_Tick
        }

        [Fact]
        public void DynamicPasswordUserGetsInOnlyWithTheRightCode()
        {
            LogonReaultDTO lg = Logon("erin", "erin123");
            // This seeded account requires a dynamic password and has an authenticator bound.
            Assert.True(lg.dynamicPwd);
            Assert.True(lg.bindAuth);
            var op = BaseOpreator.CIOpreatorFLogic();
            // The codes for the previous, current and next 30-second steps are computed (i = -1,
            // 0, 1), and valid[1] is the current one.
            int[] valid = Enumerable.Range(-1, 3).Select(i => Totp("JBSWY3DPEHPK3PXP", DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 30 + i)).ToArray();
            // A wrong code starts one above the current code and takes the first of up to ten
            // candidates that is none of the three valid codes; the modulo keeps it six digits, so
            // 999999 wraps to 0.
            int wrong = Enumerable.Range(0, 10).Select(i => (valid[1] + 1 + i) % 1000000).First(c => !valid.Contains(c));
            Assert.Equal("errorDynamicpwd", Assert.ThrowsAny<Exception>(() => op.CkDynamicpwd(wrong, lg.userId)).Message);
            // The same user is then accepted with the current code and can read their own profile.
            Assert.True(op.CkDynamicpwd(valid[1], lg.userId));
            Assert.Equal("Erin Zhao", new UserService().GetCurrentUserInfo().realName);
        }

        [Fact]
        public void LogoutMakesTheServerForgetTheToken()
        {
            Logon("bob", "bob123");
            var service = new UserService();
            Assert.Equal("Bob Li", service.GetCurrentUserInfo().realName);
            service.LoginOut();
            try
            {
                // After LoginOut the old token is refused, and the refusal also sets
                // DomainCache.OutCode.
                Assert.Equal("errorTokenInvalid", Assert.ThrowsAny<Exception>(() => service.GetCurrentUserInfo()).Message);
                Assert.Equal("errorTokenInvalid", DomainCache.OutCode);    // FrmHome's forced-logout event
            }
            finally
            {
                // Both flags are reset so that this forced logout does not affect the tests that
                // run after it.
                DomainCache.OutCode = null;
                DomainCache.SysIsOutClose = false;
            }
        }

        /// <summary>The code an authenticator app shows (RFC 6238: HMAC-SHA1, 30 s, 6 digits).</summary>
        private static int Totp(string base32, long step)
        {
            // Base32 decode: each character adds 5 bits to buffer, and when 8 or more bits are
            // pending, the top 8 are emitted. For input "AB", the buffer is 1 with 10 bits, so
            // byte 0 is emitted and 2 bits carry over.
            var key = new System.Collections.Generic.List<byte>();
            int buffer = 0, bits = 0;
            foreach (char c in base32)
            {
                buffer = (buffer << 5) | "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567".IndexOf(c);
                if ((bits += 5) >= 8) key.Add((byte)(buffer >> (bits -= 8)));
            }
            // BitConverter gives host byte order, and the reverse turns it into the big-endian
            // 8-byte counter on a little-endian machine.
            byte[] counter = BitConverter.GetBytes(step);
            Array.Reverse(counter);
            byte[] h = new HMACSHA1(key.ToArray()).ComputeHash(counter);
            // The low nibble of the last HMAC byte picks an offset from 0 to 15. The four bytes
            // there, with the top bit cleared, form a positive int, and modulo 1000000 reduces it
            // to the six-digit code.
            int o = h[h.Length - 1] & 0xf;
            return ((h[o] & 0x7f) << 24 | h[o + 1] << 16 | h[o + 2] << 8 | h[o + 3]) % 1000000;
        }
    }
}
