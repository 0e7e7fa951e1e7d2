/*
 * Entry point of an updater. It works out a root folder and a version subfolder from its
 * arguments, waits, and stops a named process. It then copies each file listed in the UpDateDll
 * app setting from root\version into root, overwriting existing files. Each step and failure is
 * logged through LogHelper, and a failed copy does not stop the others.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Configuration;
using System.Threading;

namespace ixvatro.autoupdate.update
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                LogHelper.Info("传入参数为：" +string.Join(";",args));
                string root;
                string newVersion;

                // With three arguments, the first is a file path inside the version folder. For
                // C:\app\1.2\x.exe, the version is "1.2" and the root is "C:\app". Otherwise the
                // first two arguments are taken as the root and the version directly.
                if(args.Length == 3)
                {
                    FileInfo fi = new FileInfo(args[0]);
                    newVersion = fi.Directory.Name;
                    root = fi.Directory.Parent.FullName;
                }
                else
                {
                    root = args[0];
                    newVersion = args[1];
                }

                LogHelper.Info(string.Format("root： {0}, New version: {1}", root, newVersion));
                LogHelper.Info("开始更新...");
                string sourcePath = Path.Combine(root, newVersion);

                if (Directory.Exists(sourcePath))
                {
                    System.Threading.Thread.Sleep(2000);
                    KillAppExe("torvenex.exe");
                    string updateSetting = ConfigurationManager.AppSettings["UpDateDll"];
                    // The setting is a comma-separated list of file names, relative to both
                    // folders. Split always returns at least one element, so the else branch runs
                    // only when the setting is absent.
                    string[] updateDlls = updateSetting == null ? null : updateSetting.ToString().Split(new char[] { ',' });
                    if (updateDlls != null && updateDlls.Length > 0)
                    {
                        for (int i = 0; i < updateDlls.Length; i++)
                        {
                            // Each file has its own try, so one failed copy is logged and the loop
                            // moves on to the next file.
                            try
                            {
                                string fileName = Path.Combine(sourcePath, updateDlls[i]);
                                if (File.Exists(fileName))
                                {
                                    File.Copy(fileName, Path.Combine(root, updateDlls[i]), true);
                                    LogHelper.Info("更新" + updateDlls[i]);
                                }

                            }
                            catch (Exception ex)
                            {
                                LogHelper.Error("更新" + updateDlls[i] + "过程出错:", ex);
                            }

                        }
                    }
                    else
                    {
                        LogHelper.Error("更新启动更新程序失败，没有找到需更新的配置文件节点:");
                        return;
                    }
                }
                else
                {
                    LogHelper.Error("指定的目录不存在 " + sourcePath);
                }
            }
            else
            {
                // Reached only with no arguments, so the logged argument text is empty.
                LogHelper.Error("参数不对" + string.Concat(args));
            }
        }


        /// <summary>
        /// 关闭exe
        /// </summary>
        private static void KillAppExe(string processName)
        {

            // GetProcessesByName takes the name without its extension, so ".exe" is stripped. Each
            // kill is followed by a one-second pause, and a failed kill is logged before the loop
            // continues.
            foreach (var pro in Process.GetProcessesByName(processName.Replace(".exe", "").Trim()))
            {
                try
                {
                    pro.Kill();
                    System.Threading.Thread.Sleep(1000);
                }
                catch (Exception ex)
                {
                    LogHelper.Error("关闭" + processName + "出现异常", ex);
                }
            }
        }

    }
}
