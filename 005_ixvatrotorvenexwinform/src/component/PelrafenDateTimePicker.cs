/*
 * A DateTimePicker that, after each WM_PAINT the base control handles, draws a solid border in
 * BorderColor over its client rectangle. Setting the color invalidates the control so the border
 * is redrawn.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ixvatro.torvenex.winform.component
{
    /// <summary>
    /// 日期控件：在系统边框上画一圈 BorderColor 颜色的边框
    /// </summary>
    public class PelrafenDateTimePicker : DateTimePicker
    {
        private const int WM_PAINT = 0x000F;
        /// <summary>
        /// Light grey until BorderColor is set.
        /// </summary>
        private Color _borderColor = Color.FromArgb(204, 204, 204);

        public PelrafenDateTimePicker()
        {
        }

        public PelrafenDateTimePicker(IContainer container) : this()
        {
            // The designer constructor registers the control with its container so the control is
            // disposed with it.
            container.Add(this);
        }

        /// <summary>
        /// 边框颜色
        /// </summary>
        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                _borderColor = value;
                this.Invalidate();
            }
        }

        protected override void WndProc(ref Message m)
        {
            // The base control paints first, so the border lands on top of the system drawing.
            base.WndProc(ref m);
            if (m.Msg == WM_PAINT)
            {
                using (Graphics g = Graphics.FromHwnd(this.Handle))
                {
                    ControlPaint.DrawBorder(g, this.ClientRectangle, _borderColor, ButtonBorderStyle.Solid);
                }
            }
        }
    }
}
