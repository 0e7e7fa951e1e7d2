/*
 * Runs the built update and uninstall-cleanup programs as separate mono processes in temp folders
 * and checks the files they leave behind. Each test copies the exe and its config into a fresh
 * tool folder, which is also the working directory, so any log the program writes lands there. The
 * processes collection keeps these tests from running in parallel with one another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace ixvatro.tests
{
    /// <summary>update.exe and uninstall_cleanup.exe, each run as a mono process the way the installer runs them.</summary>
    [Collection("processes")]
    public class UpdateAndUninstallTests
    {
        /// <summary>
        /// The exe is copied together with its .config; both must already be built under the
        /// project's Debug output.
        /// </summary>
        private static string CopyProgram(string folder, string exe, string into)
        {
            File.Copy(Repo.Bin(folder, exe), Path.Combine(into, exe));
            File.Copy(Repo.Bin(folder, exe + ".config"), Path.Combine(into, exe + ".config"));
            return Path.Combine(into, exe);
        }

        [Fact]
        public void Update_CopiesListedFilesFromVersionFolder_AndSkipsMissingOnes()
        {
            string root = Repo.TempDir();
            // The version folder's name is the second argument given to update.exe below.
            string version = Path.Combine(root, "2.1");
            Directory.CreateDirectory(version);
            File.WriteAllText(Path.Combine(root, "torvenex.exe"), "old");
            File.WriteAllText(Path.Combine(version, "torvenex.exe"), "new exe");
            File.WriteAllText(Path.Combine(version, "ixvatro.component.dll"), "new dll");
            // A file in the version folder that update.exe does not list must not be copied to the
            // root.
            File.WriteAllText(Path.Combine(version, "notlisted.txt"), "x");
            string tool = Repo.TempDir();
            string exe = CopyProgram("002_ixvatroautoupdateupdate", "update.exe", tool);

            string output;
            int code = Repo.RunMono(exe, "\"" + root + "\" 2.1", tool, null, out output);

            // The program's combined output is the failure message, so a non-zero exit shows what
            // it printed.
            Assert.True(code == 0, output);
            Assert.Equal("new exe", File.ReadAllText(Path.Combine(root, "torvenex.exe")));
            Assert.Equal("new dll", File.ReadAllText(Path.Combine(root, "ixvatro.component.dll")));
            Assert.False(File.Exists(Path.Combine(root, "notlisted.txt")));
            // A listed file missing from the version folder is simply skipped, and the run still
            // exits with 0.
            Assert.False(File.Exists(Path.Combine(root, "ixvatro.torvenex.domain.dll")));
        }

        [Fact]
        public void Update_WithoutVersionFolder_CopiesNothingAndLogsTheError()
        {
            string root = Repo.TempDir();
            File.WriteAllText(Path.Combine(root, "torvenex.exe"), "old");
            string tool = Repo.TempDir();
            string exe = CopyProgram("002_ixvatroautoupdateupdate", "update.exe", tool);

            string output;
            // The exit code is not checked here; only the untouched file and the log entry are.
            Repo.RunMono(exe, "\"" + root + "\" 9.9", tool, null, out output);

            Assert.Equal("old", File.ReadAllText(Path.Combine(root, "torvenex.exe")));
            string log = Path.Combine(tool, "update-" + DateTime.Now.ToString("yyyy-MM-dd") + ".log");
            Assert.True(File.Exists(log), output);
            // The log must name the full path of the missing version folder.
            Assert.Contains(Path.Combine(root, "9.9"), File.ReadAllText(log));
        }

        [Fact]
        public void UninstallCleanup_EmptiesBothConfiguredFoldersAndKeepsThem()
        {
            string home = Repo.TempDir();
            // HOME and XDG_CONFIG_HOME point into the temp folder, so the cleanup only touches the
            // folders made here.
            string appData = Path.Combine(home, ".config");
            string installRoot = Path.Combine(appData, "ixvatro");
            string db = Path.Combine(appData, "TorveNex");
            Directory.CreateDirectory(Path.Combine(installRoot, "sub"));
            File.WriteAllText(Path.Combine(installRoot, "sub", "a.txt"), "a");
            File.WriteAllText(Path.Combine(installRoot, "b.txt"), "b");
            Directory.CreateDirectory(Path.Combine(db, "user"));
            File.WriteAllText(Path.Combine(db, "user", "Personal.db40"), "db");
            // A file beside the two configured folders must survive the cleanup.
            File.WriteAllText(Path.Combine(appData, "other.txt"), "keep");
            string tool = Repo.TempDir();
            string exe = CopyProgram("009_UninstallCleanup", "uninstall_cleanup.exe", tool);

            string output;
            int code = Repo.RunMono(exe, "", tool, new Dictionary<string, string> { { "HOME", home }, { "XDG_CONFIG_HOME", appData } }, out output);

            Assert.True(code == 0, output);
            Assert.True(Directory.Exists(installRoot));
            // Both folders must still exist afterwards but hold no files or subfolders.
            Assert.Empty(Directory.GetFileSystemEntries(installRoot));
            Assert.True(Directory.Exists(db));
            Assert.Empty(Directory.GetFileSystemEntries(db));
            Assert.True(File.Exists(Path.Combine(appData, "other.txt")));
        }
    }
}
