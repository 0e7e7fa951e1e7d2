/*
 * A borderless RadForm base. Its HeaderPanel_Move handler is wired to a header control's
 * MouseDown. On a single left click it releases mouse capture and sends the form a message with
 * HTCAPTION, which lets the window be dragged.
 */
using System;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace ixvatro.torvenex.winform.component.skin
{
    /// <summary>
    /// 客户端窗体皮肤基类：无系统边框，窗体自己绘制标题栏，
    /// 子窗体把标题栏控件的 MouseDown 挂到 HeaderPanel_Move 上实现拖动
    /// </summary>
    public class RadSkinMain : RadForm
    {
        // 用于支持拖动
        public const int HTCAPTION = 0x2;

        public RadSkinMain()
        {
            this.FormBorderStyle = FormBorderStyle.None;
        }

        /// <summary>
        /// 拖动对应的头部的panel实现鼠标移动
        /// </summary>
        public void HeaderPanel_Move(object sender, MouseEventArgs e)
        {
            try
            {
                // Double clicks and other buttons are ignored, and any exception from the calls is
                // swallowed.
                if (e.Clicks == 1 && e.Button == MouseButtons.Left)
                {
                    // 释放控件在 MouseDown 时获得的鼠标捕获，系统移动循环才能拿到鼠标
                    Win32.ReleaseCapture();
                    //点击头部空白处拖动窗体移动
                    Win32.SendMessage(this.Handle, 0x0112, 0xF010 | HTCAPTION, 0);
                }
            }
            catch
            {
                ;
            }
        }
    }
}
