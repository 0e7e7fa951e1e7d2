/*
 * Drives the client's home-screen controls the way a user would, on a shown form. OnUiThread
 * writes any missing settings files and starts a virtual X server once if DISPLAY is unset. It
 * then runs the body on a fresh STA thread with a Windows Forms synchronization context and
 * rethrows anything the body threw. Click raises a control's Click through its protected OnClick,
 * and Pump spins the message loop until a condition holds. ServeFiles points
 * DomainCache.ServerName at a local listener that pages out numbered files, and LoadRows waits
 * until a list has pulled them all in.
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
using ixvatro.torvenex.domain;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.component.Contorl.UserContorl;
using ixvatro.torvenex.winform.component.Contorl.UserContorl.PelrafenHome.PelrafenMainArea;
using ixvatro.torvenex.winform.usercontorl;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>
/// The client's home screen controls, driven the way the user drives them (clicks on a shown form).
/// Windows Forms under Mono needs an X display: one Xvfb is started for these tests when DISPLAY is unset.
/// </summary>
[Collection("DomainCache")]
public class ClientControlsTests
{
    /// <summary>
    /// Serializes the settings-file writes and the X server start across tests that run on
    /// different threads.
    /// </summary>
    private static readonly object displayLock = new object();
    /// <summary>
    /// Set after the first setup, so later calls never start a second Xvfb even if DISPLAY were
    /// still empty.
    /// </summary>
    private static bool displayReady;

    /// <summary>Runs body on an STA thread with a Windows Forms message context, rethrowing its failure.</summary>
    private static void OnUiThread(Action body)
    {
        lock (displayLock)
        {
            // The settings files the client reads (same as ClientFormsTests writes): without them
            // IniHelper's type initializer fails for the whole test process.
            string root = FormHelper.GetIxvatroRoot();
            WriteIfMissing(Path.Combine(root, "torvenex.ini"), "FrmPageSize=80\nQuick=False\nEnableHTTPS=False\nUpLocaDB=False\n");
            // The three client ini files go both beside the root folder and in the working
            // directory, since the client may look in either.
            foreach (string dir in new[] { Path.GetDirectoryName(root), Environment.CurrentDirectory })
            {
                WriteIfMissing(Path.Combine(dir, "pelrafen.ini"), "MainAutoStart=False\nVersion=4.5.0\n");
                WriteIfMissing(Path.Combine(dir, "ClientUser.ini"), "ServerName=\nLanguage=zh\n");
                WriteIfMissing(Path.Combine(dir, "ClientSetting.ini"), "UploadSpeedLimit=0\n");
            }
            // Only starts a display when none is configured; an existing DISPLAY is used as it is.
            if (!displayReady && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
            {
                // -displayfd picks a free display and prints its number once the server is ready;
                // the shell stops the server when this test process is gone.
                string script = "Xvfb -displayfd 1 -screen 0 1280x800x24 -nolisten tcp & x=$!; while kill -0 "
                    + Process.GetCurrentProcess().Id + " 2>/dev/null; do sleep 1; done; kill $x";
                // Standard output is redirected so the display number that Xvfb prints to
                // descriptor 1 can be read back.
                Process xvfb = Process.Start(new ProcessStartInfo("bash", "-c \"" + script + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
                // ReadLine blocks until Xvfb is ready and prints its number; for example "1"
                // becomes DISPLAY=":1" for every later form in this process.
                Environment.SetEnvironmentVariable("DISPLAY", ":" + xvfb.StandardOutput.ReadLine().Trim());
            }
            displayReady = true;
        }
        // Written by the worker thread and read only after Join, which orders the two accesses.
        Exception failure = null;
        var thread = new Thread(() =>
        {
            try
            {
                // Installed before the body runs, so anything the controls post through
                // SynchronizationContext.Current lands on this thread.
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                body();
            }
            catch (Exception e) { failure = e; }
        });
        // Must be set before Start, because a thread's apartment cannot change once it runs;
        // Windows Forms expects an STA UI thread.
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        // A hung body fails the test after two minutes instead of blocking the run; the thread
        // itself is left running.
        Assert.True(thread.Join(TimeSpan.FromMinutes(2)), "UI test timed out");
        // Wrapping keeps the original exception, with its UI-thread stack, as the inner exception.
        if (failure != null) throw new Exception(failure.Message, failure);
    }

    private static void WriteIfMissing(string path, string text)
    {
        // Existing files, including ones written by ClientFormsTests, are never overwritten.
        if (!File.Exists(path)) File.WriteAllText(path, text);
    }

    private static void Pump(Func<bool> until)
    {
        // At most 200 rounds of DoEvents plus 25 ms sleep, about five seconds. It returns silently
        // on timeout, so the caller's asserts report the failure.
        for (int i = 0; i < 200 && !until(); i++) { Application.DoEvents(); Thread.Sleep(25); }
    }

    private static void Click(Control control)
    {
        // OnClick is protected, so it is reached by reflection; reflective Invoke dispatches
        // virtually, so a control's override runs just as for a real click.
        typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
    }

    [Fact]
    public void LeftMenuAndSubTabsOpenTheirLists()
    {
        OnUiThread(() =>
        {
            var form = new Form { Size = new System.Drawing.Size(1100, 700) };
            var panel = new PelrafenMainPanel();
            form.Controls.Add(panel);
            form.Show();
            // Each left-menu button, with the list control type and default view type it should
            // bring up.
            var expected = new Dictionary<LeftMenuBtnType, Tuple<Type, AllViewType>>
            {
                { LeftMenuBtnType.Msg, Tuple.Create(typeof(GvMsgCenter), AllViewType.Msg_FileMsg) },
                { LeftMenuBtnType.Collect, Tuple.Create(typeof(GvCollectDoc), AllViewType.CollectDoc_E) },
                { LeftMenuBtnType.Share, Tuple.Create(typeof(GvShareDoc), AllViewType.ShareDoc_P) },
                { LeftMenuBtnType.Recycle, Tuple.Create(typeof(GvRecycleDoc), AllViewType.Recycle_E) },
                { LeftMenuBtnType.PDoc, Tuple.Create(typeof(GvDocInfo), AllViewType.File_PDoc) },
                { LeftMenuBtnType.EDoc, Tuple.Create(typeof(GvDocInfo), AllViewType.File_EDoc) },
            };
            foreach (var item in expected)
            {
                // Menu buttons are looked up by a Name equal to the enum member's name.
                Click(panel.HomeLeftMenu.Controls[item.Key.ToString()]);
                // After each click, the selected button, the list's concrete type and the current
                // view type must all match the table entry.
                Assert.Equal(item.Key, panel.CurrentSelectedLeftMenuBtnType);
                Assert.IsType(item.Value.Item1, panel.ListView);
                Assert.Equal(item.Value.Item2, panel.CurrentAllViewType);
            }
            // The second sub tab of a menu switches the list to its own view type.
            Click(panel.HomeLeftMenu.Controls[LeftMenuBtnType.Share.ToString()]);
            // Sub-tab buttons sit inside nested containers, so the search covers all children and
            // takes the first match.
            Click(panel.MainAreaSubTabEx.Controls.Find(AllViewType.File_PShareToMeDoc.ToString(), true)[0]);
            Assert.Equal(AllViewType.File_PShareToMeDoc, panel.CurrentAllViewType);
            Assert.IsType<GvDocInfo>(panel.ListView);
            // The search box exposed as current must be the very instance owned by the selected
            // sub-tab button.
            Assert.Same(panel.MainAreaSubTabEx.CurrentSelBtn.SearchBox, panel.MainAreaSubTabEx.CurrentSearchBox);
            form.Close();
        });
    }

    [Fact]
    public void TabStripFollowsTheMainPanels()
    {
        OnUiThread(() =>
        {
            // The strip is the header's singleton, possibly already holding tabs: positions are relative to them.
            var tabs = PelrafenMainSpaceTab.CreatedInstance("E", AllViewType.File_EDoc);
            // Tab labels other than the "+" adder, ordered left to right, so index 0 is the
            // leftmost tab.
            Func<List<Label>> titles = () => tabs.Controls.OfType<Label>().Where(o => o.Text != "+").OrderBy(o => o.Left).ToList();
            List<string> before = titles().Select(o => o.Text).ToList();
            // The tab opened by "+" will take index n, after the tabs already present.
            int n = before.Count;
            var events = new List<string>();
            // Each handler records its event as a string, so the order and the arguments can be
            // checked in one comparison.
            PelrafenDelegate.NotifyAddMainSpaceHandler add = i => events.Add("add " + i);
            PelrafenDelegate.NotifyChangedCurrentMainSpaceHandler show = i => events.Add("show " + i);
            PelrafenDelegate.NotifyRemoveMainSpaceHandler remove = (r, sel) => events.Add("remove " + r + " show " + sel);
            PelrafenDelegate.NotifyCopyAddMainSpaceHandler open = (i, f, t) => events.Add("open " + i + " " + f.FileName + " " + t);
            // These events are static; the finally block unsubscribes so later tests are not
            // affected.
            PelrafenMainSpaceTab.AddMainSpaceEvent += add;
            PelrafenMainSpaceTab.ChangedCurrentMainSpaceEvent += show;
            PelrafenMainSpaceTab.RemoveMainSpaceEvent += remove;
            PelrafenMainSpaceTab.CopyAddMainSpaceEvent += open;
            try
            {
                Click(tabs.Controls.OfType<Label>().Single(o => o.Text == "+"));
                // Retitles the current tab, the one just added, to "Docs".
                PelrafenMainPanel.NotifyChangedTitleEvent("Docs", AllViewType.File_PDoc);
                // Opens a copy tab for the file "Sub" at index n+1.
                PelrafenMainPanel.NotifyCopyMainPanelEvent(new FileEntity { FileName = "Sub" }, "Docs", AllViewType.File_PDoc);
                Label first = titles()[0];
                Click(first);
                // Clicking the tab label's first child closes that tab. Example with existing tabs
                // [A, B]: the events are add 2, open 3 Sub File_PDoc, show 0, remove 0 show 0, and
                // the strip ends as [B, Docs, Sub].
                Click(first.Controls[0]);
                Assert.Equal(new[] { "add " + n, "open " + (n + 1) + " Sub File_PDoc", "show 0", "remove 0 show 0" }, events);
                Assert.Equal(before.Skip(1).Concat(new[] { "Docs", "Sub" }), titles().Select(o => o.Text));
            }
            finally
            {
                PelrafenMainSpaceTab.AddMainSpaceEvent -= add;
                PelrafenMainSpaceTab.ChangedCurrentMainSpaceEvent -= show;
                PelrafenMainSpaceTab.RemoveMainSpaceEvent -= remove;
                PelrafenMainSpaceTab.CopyAddMainSpaceEvent -= open;
            }
        });
    }

    [Fact]
    public void LinkSwitchReportsOnlyChanges()
    {
        OnUiThread(() =>
        {
            var button = new OnOffButton.OnOffButton();
            var seen = new List<bool>();
            button.UserControlBtnChecked += (s, e) => seen.Add(button.Checked);
            // The handler sees nothing for false here, nothing for the repeated true, and the
            // click toggles back to false, giving true then false.
            button.Checked = false;
            button.Checked = true;
            button.Checked = true;
            Click(button);
            Assert.Equal(new[] { true, false }, seen);
        });
    }

    /// <summary>A local listener answering the client's sc/files queries with `total` numbered files; records each offset asked.</summary>
    private static HttpListener ServeFiles(int total, List<int> skips)
    {
        // Binding port 0 lets the OS choose a free port; the probe is stopped so HttpListener can
        // take that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(() =>
        {
            // GetContext throws once the caller disposes the listener, and the catch then ends
            // this background thread.
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch { return; }
                // Each request body carries a data object; a missing skip counts as 0, while max
                // must be present.
                var data = JObject.Parse(new StreamReader(ctx.Request.InputStream).ReadToEnd())["data"];
                int skip = (int?)data["skip"] ?? 0, max = (int)data["max"];
                // Locked because the test thread reads the list while this thread appends to it.
                lock (skips) skips.Add(skip);
                // With total 100, skip 80 and max 80, Min(80, 20) gives indexes 80..99 with
                // fileIds 81..100. A skip past the total yields an empty page.
                var files = Enumerable.Range(skip, Math.Max(0, Math.Min(max, total - skip)))
                    .Select(i => new JObject { ["fileId"] = i + 1, ["fileName"] = "s" + i + ".txt", ["fileType"] = "personal" });
                byte[] body = Encoding.UTF8.GetBytes(new JObject { ["statusCode"] = "OK", ["data"] = new JObject { ["files"] = new JArray(files) } }.ToString());
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        }) { IsBackground = true }.Start();
        // The client addresses its requests to DomainCache.ServerName, so this routes them to the
        // listener.
        DomainCache.ServerName = "127.0.0.1:" + port;
        return listener;
    }

    /// <summary>Loads a list on a shown form and waits until it holds `count` rows; returns their file ids.</summary>
    private static IEnumerable<long> LoadRows(Func<PelrafenListView> create, int count)
    {
        // Filled inside the UI body and read only after OnUiThread has returned.
        List<long> ids = null;
        OnUiThread(() =>
        {
            var form = new Form { Size = new System.Drawing.Size(1000, 600) };
            PelrafenListView list = create();
            form.Controls.Add(list);
            form.Show();
            list.LoadData();
            // Rows carrying a Tag are file rows. Pumping stops at the expected count or after
            // about five seconds; a shortfall then shows up in the caller's assert.
            Pump(() => list.GridView.Rows.Count(r => r.Tag != null) == count);
            ids = list.GridView.Rows.Where(r => r.Tag != null).Select(r => ((FileEntity)r.Tag).FileId).ToList();
            form.Close();
        });
        return ids;
    }

    [Fact]
    public void ListsLoadEveryPageFromTheServer()
    {
        // The lists read their icons under FormHelper.GetIxvatroRoot(), which under the test host is the
        // parent of the program folder: the program's icons are put there as an installation would have them.
        string icons = Path.Combine(FormHelper.GetIxvatroRoot(), "resource", "images", "filetype", "48x48");
        // The icon folder is created, and only the icons not already there are copied in.
        Directory.CreateDirectory(icons);
        foreach (string icon in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "resource", "images", "filetype", "48x48")))
        {
            if (!File.Exists(Path.Combine(icons, Path.GetFileName(icon)))) File.Copy(icon, Path.Combine(icons, Path.GetFileName(icon)));
        }
        var skips = new List<int>();
        using (ServeFiles(100, skips))
        {
            // The folder list: its worker fetches the pages and the completion fills the grid.
            Assert.Equal(Enumerable.Range(1, 100).Select(i => (long)i), LoadRows(() => new GvDocInfo(AllViewType.File_PDoc, ixvatro.torvenex.domain.model.param.FileModeType.My), 100));
            // Two requests: skip 0 returns 80 files and skip 80 returns the last 20, matching the
            // FrmPageSize=80 written to torvenex.ini.
            Assert.Equal(new[] { 0, 80 }, skips);
            // Cleared so that the share list's requests are checked on their own.
            skips.Clear();
            Assert.Equal(Enumerable.Range(1, 100).Select(i => (long)i), LoadRows(() => new GvShareDoc(AllViewType.ShareDoc_P), 100));
            Assert.Equal(new[] { 0, 80 }, skips);
        }
    }
}
