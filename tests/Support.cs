using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace ixvatro.tests
{
    /// <summary>Finds the built programs and runs them the way their user does: a mono process.</summary>
    internal static class Repo
    {
        public static readonly string Root = FindRoot();

        private static string FindRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "ixvatro.sln")))
            {
                dir = dir.Parent;
            }
            return dir.FullName;
        }

        /// <summary>The built output of a project folder, e.g. Bin("002_ixvatroautoupdateupdate", "update.exe").</summary>
        public static string Bin(string folder, string file)
        {
            return Path.Combine(Root, folder, "bin", "Debug", "net48", file);
        }

        public static string TempDir()
        {
            string path = Path.Combine(Path.GetTempPath(), "ixvatro-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>Runs an exe under mono and returns its exit code; stdout and stderr go to output.</summary>
        public static int RunMono(string exe, string args, string workDir, IDictionary<string, string> env, out string output)
        {
            var psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + args)
            {
                WorkingDirectory = workDir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            if (env != null)
            {
                foreach (var pair in env)
                {
                    psi.EnvironmentVariables[pair.Key] = pair.Value;
                }
            }
            using (var proc = Process.Start(psi))
            {
                var stderr = proc.StandardError.ReadToEndAsync();
                string stdout = proc.StandardOutput.ReadToEnd();
                if (!proc.WaitForExit(120000))
                {
                    proc.Kill();
                    throw new TimeoutException(exe + " " + args);
                }
                output = stdout + stderr.Result;
                return proc.ExitCode;
            }
        }
    }
}
