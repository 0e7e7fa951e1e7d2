using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace ixvatro.tests
{
    /// <summary>
    /// torvenex.exe started as its user starts it (mono under Xvfb, its own HOME), from a copy of the built
    /// folder with the shipped settings placed where IniHelper reads them; windows are found with xdotool.
    /// </summary>
    [Collection("processes")]
    public class ClientStartTests
    {
        private const string Folder = "005_ixvatrotorvenexwinform";

        // Waits for a shown window of the given title while the first copy runs.
        private const string Script = @"
win() { for i in $(seq 80); do
    for w in $(xdotool search --onlyvisible --name . 2>/dev/null); do [ ""$(xdotool getwindowname $w)"" = ""$1"" ] && return 0; done
    kill -0 $p 2>/dev/null || return 1; sleep 0.5; done; return 1; }
mono torvenex.exe > first.log 2>&1 & p=$!
win ""$SETUP_TITLE"" && echo SETUP-IP-SHOWN
sleep 1; xdotool type --delay 20 ""$SERVER""; xdotool key Return
win ""$LOGIN_TITLE"" && echo LOGIN-SHOWN
timeout 40 mono torvenex.exe > second.log 2>&1; echo ""SECOND-EXIT $?""
[ -f isExitActiveMain.dat ] && echo MARKER-LEFT
kill $p; cat first.log second.log";

        // The program's files without the settings, logs and marker left by earlier runs there.
        private static void CopyDir(string from, string to, bool top)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                if (!top || (!file.EndsWith(".ini") && !file.EndsWith(".dat"))) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            }
            foreach (string dir in Directory.GetDirectories(from))
            {
                if (!top || Path.GetFileName(dir) != "Logs") CopyDir(dir, Path.Combine(to, Path.GetFileName(dir)), false);
            }
        }

        [Fact]
        public void FirstStartAsksForTheServerThenShowsLogin_SecondStartOfTheSameServerExits()
        {
            string bin = Path.GetDirectoryName(Repo.Bin(Folder, "torvenex.exe"));
            string settings = Path.Combine(Repo.Root, Folder, "settings");
            // The build puts the settings where the start reads them.
            Assert.True(File.Exists(Path.Combine(bin, "torvenex.ini")));
            foreach (string name in new[] { "pelrafen.ini", "ClientUser.ini", "ClientSetting.ini", "AccountInfo.ini" })
            {
                Assert.True(File.Exists(Path.Combine(bin, "..", name)), name);
            }

            string dir = Repo.TempDir();
            string app = Path.Combine(dir, "net48");
            CopyDir(bin, app, true);
            File.Copy(Path.Combine(settings, "torvenex.ini"), Path.Combine(app, "torvenex.ini"));
            foreach (string name in new[] { "pelrafen.ini", "ClientUser.ini", "ClientSetting.ini", "AccountInfo.ini" })
            {
                File.Copy(Path.Combine(settings, name), Path.Combine(dir, name));
            }
            File.WriteAllText(Path.Combine(dir, "start.sh"), Script);
            var env = new Dictionary<string, string>
            {
                { "HOME", Path.Combine(dir, "home") },
                { "XDG_CONFIG_HOME", Path.Combine(dir, "home", ".config") },
                { "SERVER", "127.0.0.1:18080" },
                { "SETUP_TITLE", "服务器设置" },
                // The login window keeps the title its designer code gives it.
                { "LOGIN_TITLE", Regex.Match(File.ReadAllText(Path.Combine(Repo.Root, Folder, "src", "FrmLogin.Designer.cs")), "this\\.Text = \"([^\"]*)\"").Groups[1].Value },
            };
            string output;
            Repo.Run("xvfb-run", "-a bash " + Path.Combine(dir, "start.sh"), app, env, out output);

            Assert.Contains("SETUP-IP-SHOWN", output);
            Assert.Contains("LOGIN-SHOWN", output);
            Assert.Contains("ServerName = 127.0.0.1:18080", File.ReadAllText(Path.Combine(dir, "ClientUser.ini")));
            // One copy per server: the second leaves the marker for the first and exits.
            Assert.Contains("SECOND-EXIT 0", output);
            Assert.Contains("MARKER-LEFT", output);
        }
    }
}
