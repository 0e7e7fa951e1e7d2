/*
 * A clickable tag label whose look changes under the pointer. Moving over it darkens it, shows a
 * close image at the right and shifts the text left. Leaving restores the centred text and removes
 * the image. Every paint also sets the background to a fixed colour and draws a one-pixel solid
 * border.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ixvatro.torvenex.winform.component
{
    class PelrafenTagsLabel : Label
    {
        SolidBrush SegBrush;
        public PelrafenTagsLabel()
        {
            this.Font = MyCache.font13;
            this.ForeColor = Color.Gray;
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(lbl_MouseMove);
            this.MouseLeave += new System.EventHandler(lbl_MouseLeave);
            this.ImageAlign = ContentAlignment.MiddleRight;
            Paint += PelrafenTagsLabelEx_Paint;
            TextAlign = ContentAlignment.MiddleCenter;
        }

        void lbl_MouseMove(object sender, MouseEventArgs e)
        {
            var lb = (Label)sender;
            lb.BackColor = Color.FromArgb(224, 224, 224);
            lb.Image = global::ixvatro.torvenex.winform.Res.button.normal.closedUser_r;
            // A left padding of 5 keeps the left-aligned text off the border; leaving does not
            // reset it.
            Padding = new System.Windows.Forms.Padding(5,0,0,0);
            TextAlign = ContentAlignment.MiddleLeft;
        }

        void lbl_MouseLeave(object sender, EventArgs e)
        {
            var lb = (Label)sender;
            lb.BackColor = Color.FromArgb(250, 250, 250);
            lb.Image = null;
            TextAlign = ContentAlignment.MiddleCenter;
        }

        void PelrafenTagsLabelEx_Paint(object sender, PaintEventArgs e)
        {
            DrawBorder(e.Graphics, Color.FromArgb(245, 245, 245), Color.FromArgb(204, 204, 204), this.Width, this.Height);
        }
        /// <summary>
        /// 绘制边框
        /// </summary>
        /// <param name="g"></param>
        /// <param name="color">边框颜色</param>
        /// <param name="x">结束x坐标</param>
        /// <param name="y">结束y坐标</param>
        void DrawBorder(Graphics g, Color color, Color bordercolor, int x, int y)
        {
            SegBrush = new SolidBrush(color);
            Pen SegmentPen = new Pen(SegBrush, 1);
            this.BorderStyle = BorderStyle.None;
            this.BackColor = color;
            SegmentPen.Color = System.Drawing.Color.White;
            Rectangle BorderRectangle = new Rectangle(0, 0, x, y);
            // ControlPaint.DrawBorder draws a one-pixel solid line of bordercolor just inside the
            // x by y rectangle, here the label's full size; color is not drawn as a border but
            // becomes the label's BackColor.
            ControlPaint.DrawBorder(g, BorderRectangle, bordercolor, ButtonBorderStyle.Solid);
        }
    }
}
