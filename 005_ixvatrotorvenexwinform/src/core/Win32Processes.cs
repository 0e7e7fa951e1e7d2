/*
 * Lists the descriptor entries that a process has open under /proc/<pid>/fd and resolves a single
 * entry to its link target through libc readlink, so both methods return results only where a
 * Linux-style /proc is present.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace ixvatro.torvenex.winform.core
{
    /// <summary>
    /// 进程打开的文件句柄（/proc/&lt;pid&gt;/fd）及句柄对应的文件路径
    /// </summary>
    public static class Win32Processes
    {
        [DllImport("libc", SetLastError = true)]
        private static extern int readlink(string path, byte[] buf, int bufsiz);

        public static IEnumerable<string> GetHandles(Process process)
        {
            string fdDir = "/proc/" + process.Id + "/fd";
            try
            {
                // A missing directory or any exception while listing gives an empty sequence, so
                // callers never see an error.
                return Directory.Exists(fdDir) ? Directory.GetFiles(fdDir) : new string[0];
            }
            catch (Exception)
            {
                return new string[0];
            }
        }

        public static string GetFilePath(string handle)
        {
            byte[] buf = new byte[4096];
            // readlink returns the number of bytes it wrote, with no terminator, or -1 on error,
            // so only a positive length is decoded; anything longer than the 4096-byte buffer
            // comes back cut to 4096 bytes.
            int len = readlink(handle, buf, buf.Length);
            return len > 0 ? Encoding.UTF8.GetString(buf, 0, len) : string.Empty;
        }
    }
}
