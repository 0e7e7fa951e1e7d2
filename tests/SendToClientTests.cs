using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.Frm;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ixvatro.tests
{
    /// <summary>
    /// The client's side of "send to the private cloud": the running main window registers its account
    /// for the Explorer extension (008, driven by its example as a mono process) and takes the paths the
    /// extension, or Main for a client it starts, leaves in an instruction file.
    /// </summary>
    [Collection("DomainCache")]
    public class SendToClientTests
    {
        private static string AppData { get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData); } }

        /// <summary>A logged-on private-cloud (Quick) client's main window, as FrmLogin leaves it; body gets its account key name.</summary>
        private static void WithHome(Action<string> body)
        {
            var requests = new List<Tuple<string, JToken>>();
            using (global::ClientFormsTests.Serve((path, data) => new JObject { ["statusCode"] = "OK", ["data"] = new JObject() }, requests))
            {
                global::ClientFormsTests.OnUiThread(() =>
                {
                    global::ClientFormsTests.UseTestIcon();
                    MySetting.SetServerName(DomainCache.ServerName);
                    MyCache.IsPublic = false;
                    string user = "s" + Guid.NewGuid().ToString("N").Substring(0, 8);
                    DomainCache.UserInfo = new UserNewDTO { userId = 7, userName = user };
                    MyCache.tmpLoginUser = new UserEntity { UserId = 7, UserName = user };
                    DomainCache.LogonDTO = new LogonReaultDTO();
                    DomainCache.EnterpriseInfo = new SimpleEntDTO { entId = 1 };
                    string account = MySetting.GetServerPort().Replace('.', '_');
                    // The login's own record lives in this folder; the extension sends nothing without it.
                    Directory.CreateDirectory(Path.Combine(AppData, "TorveNex" + account));
                    var home = new FrmHome(false);
                    home.Show();
                    try
                    {
                        global::ClientFormsTests.Pump(() => false, 10);
                        body(account);
                    }
                    finally
                    {
                        MyCache.IsPublic = true;
                        home.Hide();
                        home.Dispose();
                    }
                });
            }
        }

        private static bool Queued(string path)
        {
            return MyCache.GetUploadTasks().GetTaskAll().Any(t => t.FileName == Path.GetFileName(path) && t.LocalPath.StartsWith(Path.GetDirectoryName(path)));
        }

        [Fact]
        public void ExplorerMyDocumentsClick_RunningClientQueuesTheFilesForUpload()
        {
            WithHome(account =>
            {
                // FrmHome's load registered the account; the Mono registry is written to disk on flush.
                RegistryKey accounts = Registry.CurrentUser.OpenSubKey(FormHelper.ClientInstall);
                RegistryKey mine = accounts.OpenSubKey(account);
                Assert.Equal("Private", mine.GetValue(FormHelper.TorveNexType));
                mine.Flush();
                bool alone = accounts.GetSubKeyNames().Count(n => "Private".Equals(accounts.OpenSubKey(n).GetValue(FormHelper.TorveNexType))) == 1;
                string click = "*/" + (alone ? "" : account.Replace('_', '.') + "/") + "我的文档";

                string local = Path.Combine(Repo.TempDir(), "plan.txt");
                File.WriteAllText(local, "plan");
                string output = null;
                int code = -1;
                Task explorer = Task.Run(() =>
                {
                    string o;
                    code = Repo.RunMono(Repo.Bin(Path.Combine("008_SendToPersonalFile", "example"), "SendToExample.exe"),
                        "--click \"" + click + "\" \"" + local + "\"", Path.GetTempPath(), null, out o);
                    output = o;
                });
                // The window's timer answers the extension's IsLogOn check, then reads the file it leaves.
                global::ClientFormsTests.Pump(() => explorer.IsCompleted && Queued(local), 1200);
                Assert.True(code == 0, output);
                Assert.True(Queued(local), output);
                Assert.Empty(Directory.GetFiles(Path.Combine(AppData, "TorveNex" + account, MyCache.tmpLoginUser.UserName, "SendFilesCfg")));
            });
        }

        [Fact]
        public void StartedWithSendToArgument_MainHandsThePathsToTheLoggedOnClient()
        {
            string local = Path.Combine(Repo.TempDir(), "minutes.txt");
            File.WriteAllText(local, "minutes");
            WithHome(account =>
            {
                // Main, given PersonalDocument|"path" by the extension, before the login.
                AppSingleton.sendFileSave(new[] { "PersonalDocument", local });
                global::ClientFormsTests.Pump(() => Queued(local), 200);
                Assert.True(Queued(local));
                Assert.Empty(Directory.GetFiles(Path.Combine(AppData, "TorveNex" + account, "SendFilesCfg")));
            });
        }
    }
}
