/*
 * P/Invoke declarations for the user32 functions ReleaseCapture and SendMessage, which RadSkinMain
 * uses to drag its borderless form.
 */
using System;
using System.Runtime.InteropServices;

namespace ixvatro.torvenex.winform.component.skin
{
    /// <summary>
    /// 无边框窗口拖动
    /// </summary>
    public static class Win32
    {
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);
    }
}
