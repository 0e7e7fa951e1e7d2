/*
 * A panel that draws a solid border with a separate width for each side and one shared color. Each
 * setter stores its value and calls Invalidate, so the next paint uses the new setting. The
 * constructor turns on double buffering and full repaint on resize to avoid flicker. OnPaint draws
 * the border over the normal panel painting.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ixvatro.torvenex.winform.component.Contorl.CustomControl
{
    /// <summary>
    /// 面板：双缓冲，四条边框可以分别设置宽度，颜色统一由 borderColor 决定
    /// </summary>
    public class PelrafenPanel : Panel
    {
        /// <summary>
        /// All four widths start at 0, so by default no border is drawn.
        /// </summary>
        private int _borderToptWith = 0;
        private int _borderBottomWith = 0;
        private int _borderLeftWith = 0;
        private int _borderRightWith = 0;
        /// <summary>
        /// Default border color is a light grey, RGB 204,204,204.
        /// </summary>
        private Color _borderColor = Color.FromArgb(204, 204, 204);

        public PelrafenPanel()
        {
            // Painting runs in WM_PAINT only, and together with the next style the panel draws to
            // an off-screen buffer first, which avoids flicker.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // Without ResizeRedraw, growing the panel would repaint only the newly exposed strip,
            // and the old right and bottom border lines would stay inside the panel.
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// 上边框宽度
        /// </summary>
        public int BorderToptWith { get { return _borderToptWith; } set { _borderToptWith = value; this.Invalidate(); } }

        /// <summary>
        /// 下边框宽度
        /// </summary>
        public int BorderBottomWith { get { return _borderBottomWith; } set { _borderBottomWith = value; this.Invalidate(); } }

        /// <summary>
        /// 左边框宽度
        /// </summary>
        public int BorderLeftWith { get { return _borderLeftWith; } set { _borderLeftWith = value; this.Invalidate(); } }

        /// <summary>
        /// 右边框宽度
        /// </summary>
        public int BorderRightWith { get { return _borderRightWith; } set { _borderRightWith = value; this.Invalidate(); } }

        /// <summary>
        /// 边框颜色
        /// </summary>
        public Color borderColor { get { return _borderColor; } set { _borderColor = value; this.Invalidate(); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The base painting and any Paint handlers run first, so the border is drawn on top of
            // them.
            base.OnPaint(e);
            // 四边都为0时不画边框
            if (_borderToptWith + _borderBottomWith + _borderLeftWith + _borderRightWith > 0)
            {
                // DrawBorder takes its sides in the order left, top, right, bottom. A side whose
                // width is 0 is not drawn. Example: top 1 and bottom 1 with the others 0 gives
                // only horizontal lines.
                ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle,
                    _borderColor, _borderLeftWith, ButtonBorderStyle.Solid,
                    _borderColor, _borderToptWith, ButtonBorderStyle.Solid,
                    _borderColor, _borderRightWith, ButtonBorderStyle.Solid,
                    _borderColor, _borderBottomWith, ButtonBorderStyle.Solid);
            }
        }
    }
}
