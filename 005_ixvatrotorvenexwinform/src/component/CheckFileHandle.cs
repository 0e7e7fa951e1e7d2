/*
 * Asks a native library whether a file currently has an open handle. It returns true only when the
 * native call returns 1; a return of -1 is logged at debug level, and any other value or an
 * exception gives false.
 */
using ixvatro.component;
using System;
using System.Runtime.InteropServices;
namespace ixvatro.torvenex.winform.component
{
    /// <summary>
    /// WzFindFileOpenHandel类库接入
    /// </summary>
    public class CheckFileHandle
    {
        [DllImport("CheckFileHandleLib.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int FindFileHandle(IntPtr filePath);

        public static bool GetFileOpenHandleByFilePath(string filePath)
        {
            IntPtr ptr = IntPtr.Zero;
            try
            {
                // StringToHGlobalUni makes an unmanaged, null-terminated UTF-16 copy to match the
                // Unicode import; the copy must be released with FreeHGlobal, which is done right
                // after the call.
                ptr = Marshal.StringToHGlobalUni(filePath);
                int reValue = FindFileHandle(ptr);
                Marshal.FreeHGlobal(ptr);
                if (reValue == 1)
                {
                    return true;
                }
                else if (reValue == -1)
                {
                    LogHelper.WriterLog(LogHelper.LogType.Debug, "CheckFileHandle_GetFileOpenHandleByFilePath", "获取文件打开句柄出现异常reValue返回-1,临时目录CFH+4随机码.tmp文件错误信息");
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, "CheckFileHandle_GetFileOpenHandleByFilePath", "获取文件打开句柄存在异常:" + ex.Message);
                //释放内存对象
                if (ptr != IntPtr.Zero) Marshal.FreeHGlobal(ptr);
            }
            return false;
        }
    }
}
