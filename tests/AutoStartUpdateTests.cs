/*
 * Runs the real autostartupdate.exe under Mono in a fresh temp directory and checks its two
 * effects: the TorveNex value in the HKCU Run key, which Mono keeps as a values.xml file below the
 * private HOME, and the MainAutoStart line in pelrafen.ini. Setup must run first in every test. It
 * gives each test its own directory, copied binaries, starting INI and HOME, so the tests share no
 * state. Run fails the test on a nonzero exit code. RunValue and MainAutoStart then read the
 * results back from disk.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace ixvatro.tests
{
    /// <summary>autostartupdate.exe run as a mono process with its own HOME (Mono keeps HKCU under $HOME/.mono/registry).</summary>
    [Collection("processes")]
    public class AutoStartUpdateTests
    {
        /// <summary>
        /// Subfolder passed to Repo.Bin for both copied binaries.
        /// </summary>
        private const string Folder = "004_ixvatroautostartupdate";

        private static string Setup(out Dictionary<string, string> env)
        {
            string dir = Repo.TempDir();
            foreach (string file in new[] { "autostartupdate.exe", "INIFileParser.dll" })
            {
                File.Copy(Repo.Bin(Folder, file), Path.Combine(dir, file));
            }
            // The INI starts with MainAutoStart=False, so reading "True" after a run proves the
            // tool rewrote it, and AppRootPath is the value expected, quoted, in the Run key.
            File.WriteAllText(Path.Combine(dir, "pelrafen.ini"), "MainAutoStart=False\nAppRootPath=/opt/torvenex/torvenex.exe\n");
            // HOME points inside the temp directory, so Mono's registry lands under dir/home/.mono
            // where RunValue looks for it; nothing creates that folder here, so
            // NoArgumentChangesNothing can check that it never appears.
            env = new Dictionary<string, string> { { "HOME", Path.Combine(dir, "home") } };
            return dir;
        }

        private static string Run(string dir, string args, Dictionary<string, string> env)
        {
            string output;
            // A nonzero exit code fails the test, with the process output as the failure message.
            Assert.True(Repo.RunMono(Path.Combine(dir, "autostartupdate.exe"), args, dir, env, out output) == 0, output);
            return output;
        }

        /// <summary>The TorveNex value under HKCU\...\Run, or null.</summary>
        private static string RunValue(string dir)
        {
            // File-backed form of the Run key below the test HOME. A missing file means no value
            // was ever written, and that is reported as null.
            string file = Path.Combine(dir, "home", ".mono", "registry", "CurrentUser", "software", "microsoft", "windows", "currentversion", "run", "values.xml");
            if (!File.Exists(file)) return null;
            // Takes the first value element named TorveNex; its text is the stored command line,
            // and a missing element also gives null.
            return XDocument.Load(file).Root.Elements("value").Where(v => (string)v.Attribute("name") == "TorveNex").Select(v => v.Value).FirstOrDefault();
        }

        private static string MainAutoStart(string dir)
        {
            // Single fails the test if the MainAutoStart line is missing or appears twice; both
            // halves are trimmed, so "MainAutoStart = True" reads as "True".
            return File.ReadAllLines(Path.Combine(dir, "pelrafen.ini")).Select(l => l.Split('='))
                .Where(p => p[0].Trim() == "MainAutoStart").Select(p => p[1].Trim()).Single();
        }

        [Fact]
        public void TrueRegistersQuotedAppRootPath_FalseRemovesIt()
        {
            Dictionary<string, string> env;
            string dir = Setup(out env);

            Run(dir, "true", env);
            // The stored value is AppRootPath wrapped in double quotes.
            Assert.Equal("\"/opt/torvenex/torvenex.exe\"", RunValue(dir));
            Assert.Equal("True", MainAutoStart(dir));

            Run(dir, "false", env);
            // After "false" the TorveNex value is gone, while values.xml itself may still exist.
            Assert.Null(RunValue(dir));
            Assert.Equal("False", MainAutoStart(dir));
        }

        [Fact]
        public void NoArgumentChangesNothing()
        {
            Dictionary<string, string> env;
            string dir = Setup(out env);
            string before = File.ReadAllText(Path.Combine(dir, "pelrafen.ini"));

            Run(dir, "", env);
            Assert.Equal(before, File.ReadAllText(Path.Combine(dir, "pelrafen.ini")));
            // No CurrentUser folder means the run with no argument wrote no HKCU key at all.
            Assert.False(Directory.Exists(Path.Combine(dir, "home", ".mono", "registry", "CurrentUser")));
        }
    }
}
