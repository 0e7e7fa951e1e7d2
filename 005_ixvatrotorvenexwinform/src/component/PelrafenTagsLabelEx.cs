/*
 * A tag label with a white background, 3-pixel padding, gray text and a delete image always shown
 * at its right edge. Moving the pointer off it sets a light gray background; each paint sets the
 * background back to white and draws a one-pixel gray solid border around the whole label.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ixvatro.torvenex.winform.component
{
    class PelrafenTagsLabelEx : Label
    {
        SolidBrush SegBrush;
        public PelrafenTagsLabelEx()
        {
            this.Font = MyCache.font12;
            this.Padding = new System.Windows.Forms.Padding(3);
            this.ForeColor = Color.FromArgb(153, 153, 153);
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.BackColor = System.Drawing.Color.White;
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(lbl_MouseMove);
            this.MouseLeave += new System.EventHandler(lbl_MouseLeave);
            this.ImageAlign = ContentAlignment.MiddleRight;
            // The image is set once here and never removed, unlike PelrafenTagsLabel, which shows
            // its image only under the pointer.
            this.Image = global::ixvatro.torvenex.winform.Res.button.normal.delete_d;
            Paint += PelrafenTagsLabelEx_Paint;
        }

        void lbl_MouseMove(object sender, MouseEventArgs e)
        {
        }

        void lbl_MouseLeave(object sender, EventArgs e)
        {
            var lb = (Label)sender;
            lb.BackColor = Color.FromArgb(245, 245, 245);
        }

        void PelrafenTagsLabelEx_Paint(object sender, PaintEventArgs e)
        {
            DrawBorder(e.Graphics, Color.White, Color.FromArgb(153, 153, 153), this.Width, this.Height);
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
            // As in PelrafenTagsLabel, the first colour becomes BackColor, and only bordercolor is
            // drawn, along the inner edge of the x by y rectangle.
            ControlPaint.DrawBorder(g, BorderRectangle, bordercolor, ButtonBorderStyle.Solid);
        }
    }
}
