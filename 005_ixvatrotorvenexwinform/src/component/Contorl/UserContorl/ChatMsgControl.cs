/*
 * Shows a text chat message as an autosized label inside a flow panel clipped to a rounded
 * rectangle. The constructor sizes the panel from the label's measured height first, then applies
 * the region through the user32 and gdi32 calls, because the region is built from the panel's size
 * at that moment.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ixvatro.torvenex.winform.component.Contorl.UserContorl
{
    public partial class ChatMsgControl : UserControl
    {
        [DllImport("user32.dll")]
        private static extern int SetWindowRgn(IntPtr hWnd, IntPtr hRgn, bool bRedraw);

        [DllImport("gdi32.dll")]
        private static extern IntPtr CreateRoundRectRgn(
            int x1,
            int y1,
            int x2,
            int y2,
            int cx,
            int cy
        );
		
        private string _msgStr = string.Empty;

        public ChatMsgControl(string msgStr)
        {
            InitializeComponent();
            this._msgStr = msgStr;
            this.laMsg.Text = _msgStr;

            flpanMsg.Size = this.laMsg.Size;
            flpanMsg.Width = 310;
            // Short messages get a bubble at least 32 pixels tall with vertical padding, and the
            // control narrows to the text width plus 10.
            if (this.laMsg.Size.Height <= 32)
            {
                flpanMsg.Height = 32;
                this.laMsg.Margin = new Padding(5, 5, 0, 5);
                this.Width = this.laMsg.Width + 10;
            }

            this.Height = flpanMsg.Height;
            int width = flpanMsg.Width;
            int height = flpanMsg.Height;
            // Corner radius 8; the region is computed once here from the current panel width and
            // height.
            SetWindowRgn(flpanMsg.Handle, CreateRoundRectRgn(1, 1, width, height, 8, 8), true);
        }
        
        private void flpanMsg_MouseClick(Object sender, MouseEventArgs e)
        {
            this.Focus();
        }
    }
}
