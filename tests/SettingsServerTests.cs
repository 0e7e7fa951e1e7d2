/*
 * Checks user settings against the shared test server: profile fields saved and read back after a
 * new logon, a password change that needs the current password and then replaces it, phone and
 * mail binding codes, repeated captcha fetches, a speed limit and clear-store choice persisted
 * through the ini files, and monthly log archiving. Most tests first call the static Logon helper,
 * which fills DomainCache with the public key and the logon result before any other service call
 * is made. The class is in the DomainCache collection, so xUnit never runs it in parallel with
 * other tests that rewrite that static cache.
 */
using System;
using System.IO;
using System.Linq;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.winform;
using ixvatro.torvenex.winform.component;
using SharpCompress.Archives.Zip;
using Xunit;

namespace ixvatro.tests
{
    /// <summary>
    /// Personal and system settings, logs: FrmSettingP's profile save (B1), FrmSettingS's password change (B2,
    /// then a new login), a setting written and read back through the ini files, ApplocationLogsBack.
    /// </summary>
    [Collection("DomainCache")]
    public class SettingsServerTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture _server;

        public SettingsServerTests(ServerFixture server)
        {
            _server = server;
            // xUnit constructs the class once per test, so the fixture's Point runs before every
            // test and not once per class.
            server.Point();
            // Clearing OutCode keeps a value set by an earlier test in the collection from leaking
            // into this one.
            DomainCache.OutCode = null;
        }

        /// <summary>FrmLogin.CallLogonService: ocid, public key, logon.</summary>
        private static LogonReaultDTO Logon(string account, string password)
        {
            // Steps run in a fixed order: the OCID is fetched, the public key is cached, and only
            // then does Logon run with that OCID.
            string ocid = new VersionService().GetOCID();
            DomainCache.PublicKey = new PublicKeyService().PublicKey();
            LogonReaultDTO lg = new UserService().Logon(account, password, false, ocid, MyCache.IsPublic);
            // The account and OCID are copied onto the result before it is published in
            // DomainCache.LogonDTO, so the cached session carries them for the calls that follow.
            lg.account = account;
            lg.ocid = ocid;
            DomainCache.LogonDTO = lg;
            return lg;
        }

        [Fact]
        public void ProfileIsSavedAndReadBackAfterANewLogin()
        {
            Logon("carol", "carol123");
            var service = new UserService();
            // FrmSettingP.butsavePwd_Click: the edited user goes into DomainCache.UserInfo, then UpDateUserInfo
            DomainCache.UserInfo = service.GetCurrentUserInfo();
            DomainCache.UserInfo.realName = "Carol Zhang-Li";
            DomainCache.UserInfo.gender = "m";
            DomainCache.UserInfo.signature = "签名";
            // Only the name is checked on the returned DTO; the remaining fields are checked after
            // a fresh logon, where they must come from the server.
            UserNewDTO saved = service.UpDateUserInfo(MySetting.GetQuick());
            Assert.Equal("Carol Zhang-Li", saved.realName);

            // Logging on again starts a new session, so the values read next cannot simply be the
            // ones still held in DomainCache.UserInfo.
            Logon("carol", "carol123");
            UserNewDTO again = service.GetCurrentUserInfo();
            // The job title was never edited; finding it unchanged shows the update kept fields it
            // was not asked to change.
            Assert.Equal(new[] { "Carol Zhang-Li", "m", "签名", "Sales" }, new[] { again.realName, again.gender, again.signature, again.jobTitle });
        }

        [Fact]
        public void PasswordChangeNeedsTheOldOneAndThenOnlyTheNewOneLogsIn()
        {
            LogonReaultDTO lg = Logon("bob", "bob123");
            var service = new UserService();
            // Arguments are the new password, then the current one: a wrong current password
            // returns false and changes nothing, the right one returns true.
            Assert.False(service.UpdateUserPwd("Bob12345", "bob124", 1, lg.userId));    // FrmSettingS: OldPwdError
            Assert.True(service.UpdateUserPwd("Bob12345", "bob123", 1, lg.userId));

            // The old password is now refused with errorWrongPWD as the exception message, while
            // the new one logs on to the same user id.
            Assert.Equal("errorWrongPWD", Assert.ThrowsAny<Exception>(() => Logon("bob", "bob123")).Message);
            Assert.Equal(lg.userId, Logon("bob", "Bob12345").userId);
            Assert.Equal("bob", new UserService().GetCurrentUserInfo().userName);
        }

        [Fact]
        public void PhoneIsBoundOnlyWithTheCaptchaAndTheCodeTheServerSent()
        {
            Logon("dave", "dave123");
            var service = new UserService();
            // FrmSettingP.laGetCheck_Click: a captcha that is not the picture's → errorCaptchaCode (InputCorrectVerificationCode)
            Assert.Equal("errorCaptchaCode", Assert.ThrowsAny<Exception>(() => service.ValidationCode("13812345678", "Register", "0000", "no-picture", "86")).Message);
            // With a null captcha and the OCID in the fourth place, the same request that failed
            // above succeeds and a code is issued.
            Assert.True(service.ValidationCode("13812345678", "Register", null, new VersionService().GetOCID(), "86"));
            // the "SMS": the stand-in keeps the code it sent in its store (and writes it into its log)
            string sent = File.ReadAllText(Path.Combine(_server.DataDir, "bindcodes.json"));
            // The pattern takes the first six-digit code value found in the server's store file.
            string code = System.Text.RegularExpressions.Regex.Match(sent, "\"code\":\\s*\"(\\d{6})\"").Groups[1].Value;
            // The wrong code is chosen to differ from the real one: 000000 normally, 000001 if the
            // real code happens to be 000000, so the false result cannot come from a lucky match.
            Assert.False(service.ActivationMobile("13812345678", code == "000000" ? "000001" : "000000"));    // FrmSettingP: ActivatePhone
            Assert.True(service.ActivationMobile("13812345678", code));
            Assert.Equal("13812345678", service.GetCurrentUserInfo().mobile);
        }

        [Fact]
        public void MailChangeChecksTheAddressThenHasTheServerSendACode()
        {
            Logon("carol", "carol123");
            // FrmSettingP.btnSaveEmail_Click: EmailFormatError, else a Register code to the new address
            Assert.False(FrmSettingP.IsEmail("not-an-email"));
            Assert.True(FrmSettingP.IsEmail("carol_z.li@corp.example"));
            // The last argument, which the phone test filled, is null for a mail address.
            Assert.True(new UserService().ValidationCode("carol_z.li@corp.example", "Register", null, new VersionService().GetOCID(), null));
            // The address showing up in the server's code store shows a code was issued for it.
            Assert.Contains("carol_z.li@corp.example", File.ReadAllText(Path.Combine(_server.DataDir, "bindcodes.json")));
        }

        [Fact]
        public void TenCaptchaRefreshesLeaveTheConnectionsFreeForAList()
        {
            // The file listing after the loop is the real check: it has to get a connection after
            // ten captcha requests have each been answered.
            Logon("alice", "alice123");
            // FrmSettingP.GetCaptcha (看不清) ten times: each response must free its connection (two per server)
            for (int i = 0; i < 10; i++)
                Assert.Equal(new System.Drawing.Size(74, 23), new UserService().GetCaptcha().captCha.Size);
            FilesDTO list = new FileService().GetFiles(0, "onlinedisk", 80, 0, 0, 0, "", 0, SearchDocType.all);
            Assert.NotNull(list.files);
        }

        [Fact]
        public void SpeedLimitAndClearStoreChoiceAreKeptAcrossAReloadOfTheIni()
        {
            // Current values are saved first so the finally block can restore them and leave the
            // ini as other tests expect it.
            int speed = MySetting.GetDownSpeedLimit();
            bool clear = MySetting.GetUpLocaDB();
            try
            {
                // FrmSettingS.SaveLocaInfo: Set…, MySetting.Save, IniHelper.LoadIniData
                MySetting.SetDownSpeedLimit("321");
                MySetting.SetUpLocaDB(true);
                MySetting.Save();
                // Reloading the ini after Save proves the values are read back from the file and
                // not just from memory.
                IniHelper.LoadIniData();
                Assert.Equal(321, MySetting.GetDownSpeedLimit());
                Assert.True(MySetting.GetUpLocaDB());
            }
            finally
            {
                MySetting.SetDownSpeedLimit(speed.ToString());
                MySetting.SetUpLocaDB(clear);
                MySetting.Save();
            }
        }

        [Fact]
        public void LogBackupZipsLastMonthsLogsAndLeavesThisMonths()
        {
            string dir = Repo.TempDir();
            DateTime last = DateTime.Now.AddMonths(-1);
            // Three logs named for days in last month and one for today, all following the
            // yyyy-MM-dd_Kind.log pattern; each file's content is its own name.
            string[] old = { last.ToString("yyyy-MM") + "-01_Error.log", last.ToString("yyyy-MM") + "-09_Normal.log", last.ToString("yyyy-MM") + "-28_Interact.log" };
            string today = DateTime.Now.ToString("yyyy-MM-dd") + "_Error.log";
            foreach (string name in old.Append(today)) File.WriteAllText(Path.Combine(dir, name), name);

            // Passing the current time as the reference makes last month the one to archive.
            ApplocationLogsBack.IsChckeDateBack(DateTime.Now, dir);

            // The archive name joins the year and the unpadded month, so month 3 gives a name
            // ending -3.zip, not -03.zip.
            string zip = Path.Combine(dir, "BackLogsFolder", last.Year + "-" + last.Month + ".zip");
            using (var archive = ZipArchive.Open(zip))
            {
                Assert.Equal(old.OrderBy(n => n), archive.Entries.Select(e => e.Key).OrderBy(n => n));
                var entry = archive.Entries.First(e => e.Key == old[1]);
                // Reading one entry back shows the file's content was stored whole, not just its
                // name.
                using (var reader = new StreamReader(entry.OpenEntryStream())) Assert.Equal(old[1], reader.ReadToEnd());
            }
            // Only today's log is left; BackLogsFolder is a directory, so GetFiles does not list
            // it.
            Assert.Equal(new[] { today }, Directory.GetFiles(dir).Select(Path.GetFileName));
        }
    }
}
