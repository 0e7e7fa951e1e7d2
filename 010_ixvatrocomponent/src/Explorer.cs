/*
 * Opens a folder in the platform's file manager: xdg-open on Unix, Explorer.exe otherwise.
 */
using System;
using System.Diagnostics;

namespace ixvatro.component
{
    public static class Explorer
    {
        /// <summary>
        /// 在系统文件管理器中打开目录
        /// </summary>
        public static void OpenFolder(string path)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                // The path is wrapped in quotes so that spaces survive argument splitting.
                Process.Start("xdg-open", "\"" + path + "\"");
            }
            else
            {
                Process.Start("Explorer.exe", "\"" + path + "\"");
            }
        }
    }
}
