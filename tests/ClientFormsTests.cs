/*
 * Fills in and confirms the client's dialogs and home window against a local HTTP listener that
 * stands in for the document server. Setup writes missing settings files and starts Xvfb when
 * DISPLAY is unset. OnUiThread runs every body on one long-lived STA thread with a message loop,
 * by BeginInvoke on a hidden control created there, then waits up to two minutes and rethrows any
 * failure. Serve builds each reply from the request path and data, records both, and points
 * DomainCache.ServerName at itself; tests check the recorded requests after the UI body returns.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.Frm;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>
/// The client's dialogs (server address, new folder / rename), filled in and confirmed the way the user does it,
/// against a local listener standing in for the document server.
/// </summary>
[Collection("DomainCache")]
public class ClientFormsTests
{
    /// <summary>
    /// Guards the settings writes, the display start and the one-time creation of the UI thread.
    /// </summary>
    private static readonly object setupLock = new object();

    /// <summary>
    /// Settings files the client reads in its root folder (FormHelper.GetIxvatroRoot) and beside it;
    /// an X display for Windows Forms under Mono.
    /// </summary>
    private static void Setup()
    {
        lock (setupLock)
        {
            string root = FormHelper.GetIxvatroRoot();
            WriteIfMissing(Path.Combine(root, "torvenex.ini"), "FrmPageSize=80\nQuick=False\nEnableHTTPS=False\nUpLocaDB=False\n");
            foreach (string dir in new[] { Path.GetDirectoryName(root), Environment.CurrentDirectory })
            {
                WriteIfMissing(Path.Combine(dir, "pelrafen.ini"), "MainAutoStart=False\nVersion=4.5.0\n");
                WriteIfMissing(Path.Combine(dir, "ClientUser.ini"), "ServerName=\nLanguage=zh\n");
                WriteIfMissing(Path.Combine(dir, "ClientSetting.ini"), "UploadSpeedLimit=0\n");
            }
            // No ready flag is needed: setting DISPLAY below makes every later call skip this
            // branch.
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
            {
                string script = "Xvfb -displayfd 1 -screen 0 1280x800x24 -nolisten tcp & x=$!; while kill -0 "
                    + Process.GetCurrentProcess().Id + " 2>/dev/null; do sleep 1; done; kill $x";
                Process xvfb = Process.Start(new ProcessStartInfo("bash", "-c \"" + script + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
                Environment.SetEnvironmentVariable("DISPLAY", ":" + xvfb.StandardOutput.ReadLine().Trim());
            }
        }
    }

    private static void WriteIfMissing(string path, string text)
    {
        if (!File.Exists(path)) File.WriteAllText(path, text);
    }

    /// <summary>
    /// A hidden control whose handle belongs to the UI thread; BeginInvoke on it queues work onto
    /// that thread's loop. It stays null until the first OnUiThread call.
    /// </summary>
    private static Control uiInvoker;

    /// <summary>
    /// Runs body on one lasting STA thread with a message loop. Mono's WindowsFormsSynchronizationContext posts
    /// every BackgroundWorker completion to the thread that first used it, so that thread must stay alive.
    /// </summary>
    internal static void OnUiThread(Action body)
    {
        Setup();
        lock (setupLock)
        {
            // Created once; every later test reuses the same thread and loop.
            if (uiInvoker == null)
            {
                var ready = new ManualResetEvent(false);
                var thread = new Thread(() =>
                {
                    SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                    uiInvoker = new Control();
                    // Forces the handle to be created now, on this thread, so BeginInvoke has a
                    // target tied to this loop.
                    uiInvoker.CreateControl();
                    // Signalled only after uiInvoker is assigned and has a handle, so the waiting
                    // caller never sees it half-built.
                    ready.Set();
                    // Application.Run with no form keeps the loop alive until the process ends; as
                    // a background thread it does not keep the process running.
                    Application.Run();
                }) { IsBackground = true };
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                ready.WaitOne();
            }
        }
        Exception failure = null;
        // The caller waits on the handle instead of calling EndInvoke, so the body's exception
        // reaches the test through failure.
        IAsyncResult done = uiInvoker.BeginInvoke((MethodInvoker)(() =>
        {
            try { body(); } catch (Exception e) { failure = e; }
        }));
        Assert.True(done.AsyncWaitHandle.WaitOne(TimeSpan.FromMinutes(2)), "UI test timed out");
        if (failure != null) throw new Exception(failure.Message, failure);
    }

    private static T Find<T>(Form form, string name) where T : Control
    {
        // Searches nested children too; Single throws if the name is missing or appears more than
        // once.
        return (T)form.Controls.Find(name, true).Single();
    }

    private static void Click(Control control)
    {
        typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
    }

    /// <summary>Answers every request with the JSON envelope reply(path, data), recording path and body data.</summary>
    internal static HttpListener Serve(Func<string, JToken, JObject> reply, List<Tuple<string, JToken>> requests)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch { return; }
                string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                // An empty body gives null data, which is passed to reply as it is.
                JToken data = body.Length > 0 ? JObject.Parse(body)["data"] : null;
                // The request is recorded before its reply is built.
                lock (requests) requests.Add(Tuple.Create(ctx.Request.Url.AbsolutePath, data));
                byte[] bytes = Encoding.UTF8.GetBytes(reply(ctx.Request.Url.AbsolutePath, data).ToString());
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }) { IsBackground = true }.Start();
        DomainCache.ServerName = "127.0.0.1:" + port;
        return listener;
    }

    [Fact]
    public void ServerAddressDialogSavesHostAndPort()
    {
        OnUiThread(() =>
        {
            // A path after the host is refused and nothing is saved.
            var bad = new FrmSetupIP(false);
            bad.Show();
            // An address with a path after the port must be refused.
            Find<TextBox>(bad, "txtServer").Text = "127.0.0.1:5099/os";
            Click(Find<Button>(bad, "btnOk"));
            // On refusal DialogResult stays None and the error label is shown.
            Assert.Equal(DialogResult.None, bad.DialogResult);
            Assert.True(Find<Label>(bad, "laErr").Visible);
            bad.Close();

            var dialog = new FrmSetupIP(false);
            dialog.Show();
            // Surrounding spaces, the scheme and the trailing slash are accepted and stripped down
            // to host:port.
            Find<TextBox>(dialog, "txtServer").Text = " http://127.0.0.1:5099/ ";
            Click(Find<Button>(dialog, "btnOk"));
            Assert.Equal(DialogResult.OK, dialog.DialogResult);
            // AppSingleton names its mutex and local folders from this.
            Assert.Equal("127.0.0.1_5099", MySetting.GetServerPort());
            // Reloading from disk shows the address was written to the settings file and not only
            // held in memory.
            IniHelper.LoadIniData();
            Assert.Equal("127.0.0.1:5099", MySetting.GetServerName());
        });
    }

    [Fact]
    public void NewFolderAndRenameGoToTheServer()
    {
        var requests = new List<Tuple<string, JToken>>();
        // Captured by the reply lambda, so changing it later makes the server refuse the next
        // request.
        string answer = "OK";
        // Every reply reports fileId 7 and echoes the requested name back as fileName.
        using (Serve((path, data) => new JObject { ["statusCode"] = answer, ["data"] = new JObject { ["fileId"] = 7, ["fileName"] = data["name"] } }, requests))
        {
            OnUiThread(() =>
            {
                // With a null file the dialog creates a new folder under parent 42.
                var create = new FrmRename(FileEntityType.Personal, null, 42, 0);
                create.Show();
                Find<TextBox>(create, "txtName").Text = "Reports";
                Click(Find<Button>(create, "btnOk"));
                Assert.True(create.IsRefresh);

                var file = new FileEntity { FileId = 9, FileName = "a.txt", Version = 3, FileType = FileEntityType.Personal };
                var rename = new FrmRename(FileEntityType.Personal, file, 42, 0);
                rename.Show();
                // Only the base name before the extension is selected, so typing replaces it and
                // keeps ".txt".
                Assert.Equal("a", Find<TextBox>(rename, "txtName").SelectedText);
                Find<TextBox>(rename, "txtName").Text = "b.txt";
                Click(Find<Button>(rename, "btnOk"));
                Assert.True(rename.IsRefresh);
                // A successful rename updates the passed FileEntity in place.
                Assert.Equal("b.txt", file.FileName);

                // A refused name keeps the dialog open with the server's reason and the old name.
                answer = "errorSameName";
                var refused = new FrmRename(FileEntityType.Personal, file, 42, 0);
                refused.Show();
                Find<TextBox>(refused, "txtName").Text = "c.txt";
                Click(Find<Button>(refused, "btnOk"));
                Assert.False(refused.IsRefresh);
                Assert.True(Find<Label>(refused, "laErr").Visible);
                Assert.Equal("b.txt", file.FileName);
                refused.Close();
            });
        }
        // The requests are checked after the listener is disposed: the folder creation first, then
        // the rename. The refused rename's third request is not inspected.
        Assert.Equal("/os/java/sc/folders", requests[0].Item1);
        Assert.Equal(42, (long)requests[0].Item2["parentId"]);
        Assert.Equal("Reports", (string)requests[0].Item2["name"]);
        Assert.Equal("/os/java/sc/change/file/info", requests[1].Item1);
        Assert.Equal(9, (long)requests[1].Item2["fileId"]);
        Assert.Equal("b.txt", (string)requests[1].Item2["name"]);
    }

    [Fact]
    public void AnEnterpriseFolderLinkWithoutTheDownloadRightIsSetToUploadOnly()
    {
        var requests = new List<Tuple<string, JToken>>();
        // The link's current operation is Preview.
        var link = new JObject { ["linkId"] = 3, ["linkCode"] = "abcdefgh", ["status"] = 0, ["operation"] = "Preview" };
        // The change/link call gets an empty string as data; every other path gets the link
        // object.
        using (Serve((path, data) => new JObject { ["statusCode"] = "OK", ["data"] = path.EndsWith("/change/link") ? (JToken)"" : link }, requests))
        {
            OnUiThread(() =>
            {
                UseTestIcon();
                // An enterprise folder with upload allowed but download denied.
                var folder = new FileEntity { FileId = 8, FileName = "Plans", IsFolder = true, FileType = FileEntityType.enterpriseFile,
                    download = false, upload = true, LinkDTO = new FileEntity.LinkNewDTO { linkId = 3 } };
                var form = new FrmFileLinks(folder);
                form.Show();
                // The list holds 仅预览 and 仅上传: the second entry is the upload one.
                var type = (ComboBox)typeof(FrmFileLinks).GetField("cmbLinksType", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                // Selecting the second entry makes the form send a change/link request.
                type.SelectedIndex = 1;
                form.Close();
            });
        }
        // The last change/link request must ask for Upload.
        Assert.Equal("Upload", (string)requests.Last(r => r.Item1.EndsWith("/change/link")).Item2["operation"]);
    }

    [Fact]
    public void HomeKeepsTheAccountLoggedOnAndTakesSendToFiles()
    {
        var requests = new List<Tuple<string, JToken>>();
        using (Serve((path, data) => new JObject { ["statusCode"] = "OK", ["data"] = new JObject() }, requests))
        {
            OnUiThread(() =>
            {
                UseTestIcon();
                // A random account name gives each run its own SendFilesCfg folder.
                string account = "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
                // These cache entries stand in for a completed login, so FrmHome starts as a
                // logged-on client.
                DomainCache.UserInfo = new ixvatro.torvenex.domain.model.dto.UserNewDTO { userId = 5, userName = account };
                MyCache.tmpLoginUser = new UserEntity { UserId = 5, UserName = account };
                DomainCache.LogonDTO = new ixvatro.torvenex.domain.model.dto.LogonReaultDTO();
                DomainCache.EnterpriseInfo = new ixvatro.torvenex.domain.model.dto.SimpleEntDTO { entId = 1 };
                bool uploadQueued = false;
                // Records the flag passed with each upload-queue notification.
                PelrafenDelegate.NotifyAddUploadTranQueenHandler queued = isNew => uploadQueued = isNew;
                ixvatro.torvenex.winform.core.BaseOpreator.NotifyAddUploadTranQueenEvent += queued;
                var home = new FrmHome(false);
                home.Show();
                try
                {
                    // A fixed ten rounds, about half a second, lets the window's startup work run.
                    Pump(() => false, 10);
                    // Re-reads the settings from disk so the logged-on flag is current.
                    IniHelper.AppIOConfig();
                    Assert.True(MySetting.GetIslogOn(), "logged on at start");
                    // The Explorer extension clears the flag and waits for the running client to set it again.
                    IniHelper.SetAccountInfoValue(MyConstants.KeyIsLogOn, "False");
                    IniHelper.SaveAccountInfo();
                    // Up to 40 rounds, about two seconds, re-reading the settings each time until
                    // the client has set the flag again.
                    Pump(() => { IniHelper.AppIOConfig(); return MySetting.GetIslogOn(); }, 40);
                    Assert.True(MySetting.GetIslogOn(), "logged on again");

                    // ...then leaves an instruction file with one path per line.
                    string local = Path.Combine(ixvatro.tests.Repo.TempDir(), "report.txt");
                    File.WriteAllText(local, "hello");
                    // Path: the application-data folder, then "TorveNex" plus the server-port form
                    // with dots turned to underscores, then the account, then SendFilesCfg.
                    string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                        "TorveNex" + MySetting.GetServerPort().Replace('.', '_'), account, "SendFilesCfg");
                    Directory.CreateDirectory(folder);
                    // The PersonalDocument_ prefix and a fresh GUID give a unique instruction
                    // file.
                    string cfg = Path.Combine(folder, "PersonalDocument_" + Guid.NewGuid() + ".txt");
                    File.WriteAllText(cfg, local + "\n", Encoding.UTF8);
                    // Up to 80 rounds, about four seconds, for the client to pick up the file and
                    // queue the upload.
                    Pump(() => uploadQueued, 80);
                    Assert.True(uploadQueued, "upload queued");
                    // Once handled, the instruction file has been removed.
                    Assert.False(File.Exists(cfg));
                    Assert.Contains(MyCache.GetUploadTasks().GetTaskAll(), t => t.FileName == "report.txt");
                }
                finally
                {
                    ixvatro.torvenex.winform.core.BaseOpreator.NotifyAddUploadTranQueenEvent -= queued;
                    // Closing would log out and end the program; disposing only releases it.
                    home.Hide();
                    home.Dispose();
                }
            });
        }
    }

    /// <summary>The window icon every client form loads from MyCache.sysIconPath.</summary>
    internal static void UseTestIcon()
    {
        // Writes the system application icon to one fixed temp file, replacing it on each call.
        string ico = Path.Combine(Path.GetTempPath(), "ixvatro-test.ico");
        using (var fs = File.Create(ico)) SystemIcons.Application.Save(fs);
        MyCache.sysIconPath = ico;
    }

    internal static void Pump(Func<bool> until, int times)
    {
        // Each round runs pending messages and then sleeps 50 ms, so times × 50 ms bounds the
        // wait; it returns silently on timeout.
        for (int i = 0; i < times && !until(); i++) { Application.DoEvents(); Thread.Sleep(50); }
    }
}
