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
            return Run("mono", "\"" + exe + "\" " + args, workDir, env, out output);
        }

        /// <summary>
        /// Runs a command in a session of its own (setsid), so that on a time-out the whole group,
        /// children included, is killed and the test fails instead of hanging.
        /// </summary>
        public static int Run(string file, string args, string workDir, IDictionary<string, string> env, out string output)
        {
            var psi = new ProcessStartInfo("setsid", file + " " + args)
            {
                WorkingDirectory = workDir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = System.Text.Encoding.UTF8,
            };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            if (env != null)
            {
                foreach (var pair in env)
                {
                    psi.EnvironmentVariables[pair.Key] = pair.Value;
                }
            }
            var text = new System.Text.StringBuilder();
            using (var proc = new Process { StartInfo = psi })
            {
                proc.OutputDataReceived += (s, e) => { if (e.Data != null) lock (text) text.AppendLine(e.Data); };
                proc.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (text) text.AppendLine(e.Data); };
                proc.Start();
                proc.BeginOutputReadLine();
                proc.BeginErrorReadLine();
                if (!proc.WaitForExit(90000))
                {
                    Process.Start("kill", "-KILL -- -" + proc.Id).WaitForExit();
                    throw new TimeoutException(file + " " + args + "\n" + text);
                }
                proc.WaitForExit();
                lock (text) output = text.ToString();
                return proc.ExitCode;
            }
        }
    }
}
