/*
 * A base UserControl that turns on double-buffered, WM_PAINT-only painting and full repaint on
 * resize, so that derived controls redraw without flicker.
 */
using System.Windows.Forms;

namespace ixvatro.torvenex.winform.component.Contorl.UserContorl
{
    /// <summary>
    /// 自定义用户控件的基类：双缓冲绘制，避免内容区刷新闪烁
    /// </summary>
    public class PelrafenUserControl : UserControl
    {
        public PelrafenUserControl()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }
    }
}
