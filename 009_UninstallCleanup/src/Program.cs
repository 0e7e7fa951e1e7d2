/*
 * Clears out two folders under the user's roaming application data, whose relative names come from
 * the UninstallRoot and ManApplicationDB app settings, by running in two stages. When started from
 * inside that area, Main moves its own executable and config file into the temp folder, launches
 * the moved copy and exits. The copy, now outside the roaming folder, takes the other branch and
 * deletes the folders' contents. Two registry helpers handle the per-user Run entry and an install
 * path value with a fallback.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32;

namespace UninstallCleanup
{
    class Program
    {
        /// <summary>
        /// Values under this HKEY_CURRENT_USER key name programs that Windows starts at the user's
        /// logon.
        /// </summary>
        private static readonly string AutoRunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private static readonly string PelrafenRunPath = "PelrafenExecPath";
        private static readonly string PelrafenInstallKey = "Software\\ixvatro\\pelrafen";

        public static void DeleteAutoRun()
        {
            // Creates the Run key if it is absent, then removes the "pelrafen" value; passing
            // false to DeleteValue makes a missing value a no-op instead of an exception.
            var Key = Registry.CurrentUser.CreateSubKey(AutoRunKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
            if (Registry.CurrentUser.OpenSubKey(AutoRunKey) != null)
            {
                Key.DeleteValue("pelrafen", false);
            }
        }

        /// <summary>
        /// 获取启动路径
        /// </summary>
        public static string GetPelrafenExecPath()
        {
            // Fixed fallback, returned when either the install key or its path value is missing.
            string value = "D:\\pelrafen";
            RegistryKey key = Registry.CurrentUser.OpenSubKey(PelrafenInstallKey);
            if (key != null)
            {
                var installValue = key.GetValue(PelrafenRunPath);
                if (installValue != null)
                {
                    // ToString means a non-string registry value comes back in its text form.
                    value = installValue.ToString();
                }
            }

            return value;
        }

        static void Main(string[] args)
        {
            string exeName = @"uninstall_cleanup.exe";
            string[] configInfoList = new string[] { @"uninstall_cleanup.exe.config" };
            // Both settings are read outside the try block, so a missing key ends the program with
            // an unhandled exception. An empty value stays empty and later fails inside the
            // guarded calls below.
            string UninstallRoot = ConfigurationManager.AppSettings["UninstallRoot"].ToString();
            string ManApplicationDB = ConfigurationManager.AppSettings["ManApplicationDB"].ToString();
            try
            {
                string tempPath = Path.GetTempPath();
                string file = Path.Combine(tempPath, exeName);
                string configFile = Path.Combine(tempPath, configInfoList[0]);
                string userPath = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                if (!string.IsNullOrEmpty(UninstallRoot))
                {
                    UninstallRoot = Path.Combine(userPath, UninstallRoot);
                }

                if (!string.IsNullOrEmpty(ManApplicationDB))
                {
                    ManApplicationDB = Path.Combine(userPath, ManApplicationDB);
                }



                string currerntPath = Process.GetCurrentProcess().MainModule.FileName;
                // Running from under roaming AppData marks the first stage; the copy started from
                // the temp folder fails this test and goes to the deletion branch.
                if (currerntPath.StartsWith(userPath))
                {
                    // File.Move throws when the target exists, so a leftover copy from an earlier
                    // run is removed first; if that delete fails, the move throws and the outer
                    // catch ends the run silently.
                    if (File.Exists(file))
                    {
                        try
                        {
                            File.Delete(file);
                        }
                        catch (Exception ex1)
                        {
                        }
                    }

                    File.Move(currerntPath, file);
                    if (File.Exists(configFile))
                    {
                        try
                        {
                            File.Delete(configFile);
                        }
                        catch (Exception ex2)
                        {
                        }
                    }

                    // The config is renamed to match uninstall_cleanup.exe so the relaunched copy
                    // still finds its UninstallRoot and ManApplicationDB settings.
                    File.Move(currerntPath + ".config", configFile);

                    Process proc = new Process();
                    proc.StartInfo.CreateNoWindow = true;
                    proc.StartInfo.UseShellExecute = true;
                    proc.StartInfo.FileName = file;
                    proc.Start();
                    Process.GetCurrentProcess().Close();
                    Environment.Exit(0);
                }
                else
                {
                    try
                    {
                        // Each folder has its own try, so a failure on the first, such as a
                        // missing folder or an empty setting, does not stop the second.
                        DeleteFileInfoList(UninstallRoot);
                    }
                    catch (Exception ex3)
                    {
                    }

                    try
                    {
                        DeleteFileInfoList(ManApplicationDB);
                    }
                    catch (Exception ex4)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 删除指定文件夹下所有文件
        /// </summary>
        /// <param name="srcFolderPath">指定文件夹路径</param>
        private static void DeleteFileInfoList(string srcFolderPath)
        {
            Thread.Sleep(500);
            DirectoryInfo dirs = new DirectoryInfo(srcFolderPath);
            // Subfolders go first and are removed recursively. Only IOException is swallowed per
            // folder, so other errors such as access denial end the whole call and reach the
            // caller's catch. The top folder itself is kept.
            DirectoryInfo[] subDirectories = dirs.GetDirectories();
            foreach (DirectoryInfo directoryInfo in subDirectories)
            {
                try
                {
                    Directory.Delete(directoryInfo.FullName, true);
                }
                catch (IOException ex)
                {
                }
            }

            var firInfo = dirs.GetFiles();
            foreach (var fileInfo in firInfo)
            {
                try
                {
                    // Every file error is ignored, so locked files simply remain.
                    File.Delete(fileInfo.FullName);
                }
                catch
                {
                }
            }
        }
    }
}
