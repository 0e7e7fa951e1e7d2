/*
 * Runs the Explorer send-to example as a mono process under xvfb-run, with HOME, XDG_CONFIG_HOME
 * and TMPDIR set to a per-test temp folder, so the Mono registry and app-data folders it reads are
 * the ones Register writes. Each test registers accounts, runs the example with a click path and
 * two selected items, and then checks the printed menu, the instruction files or the arguments the
 * client was started with. RunExample can play a logged-on client by answering the handshake in
 * AccountInfo.ini. The "processes" collection keeps these runs from overlapping with the other
 * process tests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Xunit;

namespace ixvatro.tests
{
    /// <summary>
    /// The send-to extension (008) driven by its example the way Explorer drives it, as a mono process
    /// under Xvfb with its own HOME (the Mono registry and ApplicationData live there).
    /// </summary>
    [Collection("processes")]
    public class SendToTests
    {
        /// <summary>The top item, clicked as "*" (the first item that is no separator).</summary>
        private const string Top = "*";
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets an empty folder of its
        /// own.
        /// </summary>
        private readonly string dir = Repo.TempDir();
        private string Home { get { return Path.Combine(dir, "home"); } }
        private string Install { get { return Path.Combine(dir, "install"); } }
        private readonly string[] selected;

        public SendToTests()
        {
            // The registered exec path points into this client folder.
            Directory.CreateDirectory(Path.Combine(Install, "client"));
            Directory.CreateDirectory(Path.Combine(dir, "sel", "folder"));
            File.WriteAllText(Path.Combine(dir, "sel", "a.txt"), "a");
            // One file and one folder are selected, and both are passed as arguments and expected
            // back, in order.
            selected = new[] { Path.Combine(dir, "sel", "a.txt"), Path.Combine(dir, "sel", "folder") };
        }

        /// <summary>An account as the client registers it under HKCU\Software\ixvatro\torvenex, with its data folder.</summary>
        private void Register(string account, string type)
        {
            // The Mono registry keeps each key as a directory holding values.xml, so writing the
            // file here creates the account's key.
            string key = Path.Combine(Home, ".mono", "registry", "CurrentUser", "software", "ixvatro", "torvenex", account);
            Directory.CreateDirectory(key);
            new XElement("values",
                new XElement("value", new XAttribute("name", "PelrafenExecPath"), new XAttribute("type", "string"), Path.Combine(Install, "client", "torvenex.exe")),
                new XElement("value", new XAttribute("name", "TorveNexType"), new XAttribute("type", "string"), type)).Save(Path.Combine(key, "values.xml"));
            // The account's data folder is under the config home, and instruction files land below
            // it in the user's SendFilesCfg.
            Directory.CreateDirectory(Path.Combine(Home, ".config", "TorveNex" + account));
        }

        private string RunExample(string click, bool clientLoggedOn)
        {
            // AccountInfo.ini in the install folder is the file through which the extension and
            // the client exchange the logon state.
            string ini = Path.Combine(Install, "AccountInfo.ini");
            var stop = new CancellationTokenSource();
            // The logged-on client answers the extension's IsLogOn=false by writing it back as true.
            Task client = Task.Run(() =>
            {
                // When clientLoggedOn is false the loop never runs, so nothing answers the
                // extension's check.
                while (clientLoggedOn && !stop.IsCancellationRequested)
                {
                    try
                    {
                        // The file is polled every 20 ms, and a read or write that collides with
                        // the extension's own access is simply tried again on the next poll.
                        if (File.Exists(ini) && Regex.IsMatch(File.ReadAllText(ini), @"IsLogOn\s*=\s*false", RegexOptions.IgnoreCase))
                        {
                            File.WriteAllText(ini, "[AccountInfo]\nUserName=alice\nIsLogOn=True\n");
                        }
                    }
                    catch (IOException) { }
                    Thread.Sleep(20);
                }
            });
            string exe = Repo.Bin(Path.Combine("008_SendToPersonalFile", "example"), "SendToExample.exe");
            string output;
            // xvfb-run -a picks a free display, and a null click only prints the menu.
            int code = Repo.Run("xvfb-run", "-a mono \"" + exe + "\" " + (click == null ? "" : "--click \"" + click + "\" ")
                + string.Join(" ", selected.Select(p => "\"" + p + "\"")), dir,
                new Dictionary<string, string> { { "HOME", Home }, { "XDG_CONFIG_HOME", Path.Combine(Home, ".config") }, { "TMPDIR", dir } }, out output);
            // The answering loop stops only after the example has exited, so it stays live for the
            // whole run.
            stop.Cancel();
            client.Wait();
            Assert.True(code == 0, output);
            // Carriage returns are stripped so that the menu patterns can match on \n alone.
            return output.Replace("\r", "");
        }

        /// <summary>The instruction files written for an account's logged-on user.</summary>
        private string[] InstructionFiles(string account)
        {
            // "alice" is the UserName the answering client writes, so the files are expected under
            // that user.
            string folder = Path.Combine(Home, ".config", "TorveNex" + account, "alice", "SendFilesCfg");
            // A missing folder counts as no files, so the tests can assert Empty.
            return Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0];
        }

        [Fact]
        public void OneAccount_ActionsUnderTheTopItem_MyDocumentsWritesInstructionFile()
        {
            // The Public account is registered to show that only Private accounts appear in the
            // menu.
            Register("127_0_0_1", "Private");
            Register("127_0_0_9", "Public");

            string menu = RunExample(Top + "/我的文档", true);

            // With a single Private account, the actions sit directly under the top item, between
            // separators, with no submenu per account.
            Assert.Matches("^-\n[^\n]+\n  -\n  我的文档\n  指定目录\\.\\.\\.\n  -\n-\n$", menu);
            string file = InstructionFiles("127_0_0_1").Single();
            // The file name prefix names the action, here PersonalDocument for the first action.
            Assert.StartsWith("PersonalDocument_", Path.GetFileName(file));
            // The file holds one selected path per line, in the order they were given.
            Assert.Equal(selected, File.ReadAllLines(file));
        }

        [Fact]
        public void TwoAccounts_OneSubmenuEach_ClickTargetsItsOwnAccount()
        {
            Register("127_0_0_1", "Private");
            Register("127_0_0_2", "Private");
            Register("127_0_0_9", "Public");

            // With two Private accounts, each gets a submenu named with dots instead of
            // underscores, and the click picks the second account's second action.
            string menu = RunExample(Top + "/127.0.0.2/指定目录...", true);

            Assert.Contains("  127.0.0.1\n    我的文档\n    指定目录...\n", menu);
            Assert.Contains("  127.0.0.2\n    我的文档\n    指定目录...\n", menu);
            Assert.DoesNotContain("127.0.0.9", menu);
            // Only the clicked account receives the file, and its prefix is SelectedPath_ for that
            // action.
            Assert.Empty(InstructionFiles("127_0_0_1"));
            string file = InstructionFiles("127_0_0_2").Single();
            Assert.StartsWith("SelectedPath_", Path.GetFileName(file));
            Assert.Equal(selected, File.ReadAllLines(file));
        }

        [Fact]
        public void ClientNotLoggedOn_ClickStartsClientWithSendTypeAndPaths()
        {
            Register("127_0_0_1", "Private");
            // Stands in for torvenex.exe: records the arguments it was started with.
            string client = Path.Combine(Install, "client", "torvenex.exe");
            string args = Path.Combine(dir, "args.txt");
            // The script writes the arguments it was started with into args.txt.
            File.WriteAllText(client, "#!/bin/sh\necho \"$@\" > \"" + args + "\"\n");
            // The extension cannot start the script until it has the execute bit.
            Process.Start("chmod", "+x \"" + client + "\"").WaitForExit();

            RunExample(Top + "/我的文档", false);

            // The test waits up to about 10 s for the arguments file, then 200 ms more so that the
            // echo has finished writing.
            for (int i = 0; i < 100 && !File.Exists(args); i++) Thread.Sleep(100);
            Thread.Sleep(200);
            // The client gets a single argument: the send type, then each path, joined by '|'.
            Assert.Equal("PersonalDocument|" + string.Join("|", selected), File.ReadAllText(args).Trim());
            // When the client has to be started, the paths go in its arguments and no instruction
            // file is written.
            Assert.Empty(InstructionFiles("127_0_0_1"));
        }
    }
}
