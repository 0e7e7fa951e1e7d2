/*
 * Adds or removes a named value under the current user's Run key so the given program starts at
 * sign-in. Each call opens the key and disposes it before returning.
 */
using Microsoft.Win32;

namespace ixvatro.autoupdate.logic
{
    /// <summary>
    /// 当前用户开机启动项（HKCU\Software\Microsoft\Windows\CurrentVersion\Run）
    /// </summary>
    public static class PelrafenRegister
    {
        private const string AutoRunRoot = @"Software\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>
        /// 写入开机启动项，值为带引号的程序路径
        /// </summary>
        public static void SetAutoRun(string path, string name)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(AutoRunRoot))
            {
                // The quotes keep a path with spaces as one command, for example "C:\Program
                // Files\a.exe".
                key.SetValue(name, "\"" + path + "\"");
            }
        }

        /// <summary>
        /// 删除开机启动项
        /// </summary>
        public static void DeleteAutoRunKey(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(AutoRunRoot, true))
            {
                if (key != null)
                {
                    // Passing false means a missing value raises no error, so deleting twice is
                    // harmless.
                    key.DeleteValue(name, false);
                }
            }
        }
    }
}
