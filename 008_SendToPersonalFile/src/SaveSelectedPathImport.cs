/*
 * P/Invoke bindings to a native library in 32-bit and 64-bit builds, each taking a pointer to the
 * output file path, plus a check of the operating system's bitness.
 */
using System;
using System.Runtime.InteropServices;

namespace SendToPersonalFile
{
    /// <summary>
    /// C++接口：把资源管理器当前选中的文件路径写入指定文件（每行一个路径）
    /// </summary>
    public static class SaveSelectedPathImport
    {
        /// <summary>
        /// The Cdecl calling convention must match the native export. The path is passed as a raw
        /// IntPtr, so the caller allocates and frees the string.
        /// </summary>
        [DllImport("SaveSelectedPath.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SaveSelectedFilePath(IntPtr saveFilePath);

        [DllImport("SaveSelectedPath_x64.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SaveSelectedFilePath_x64(IntPtr saveFilePath);

        /// <summary>
        /// 是否64位系统
        /// </summary>
        public static bool IsSys64Bit()
        {
            // Reports the operating system, not the process: a 32-bit process on 64-bit Windows
            // gets true.
            return Environment.Is64BitOperatingSystem;
        }
    }
}
