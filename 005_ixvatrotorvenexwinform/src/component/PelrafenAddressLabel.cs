/*
 * Builds the labels of a breadcrumb address bar. Each label is placed at its given x coordinate
 * with y 20, and then adds its own width to LocaltionX, so the caller reads LocaltionX from one
 * label to place the next one. Path labels carry their id in Tag and highlight under the pointer;
 * separator labels are a fixed 12 pixels wide.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace ixvatro.torvenex.winform.component
{
    /// <summary>
    /// label 控件 作为地址栏
    /// </summary>
    public class PelrafenAddressLabel : System.Windows.Forms.Label
    {
        private int _localtionX;
        /// <summary>
        /// Shared setup for every label type; AutoSize is off so that the Width set by the other
        /// constructors holds, and AutoEllipsis cuts off text that does not fit.
        /// </summary>
        private PelrafenAddressLabel(int localtionX)
        {
            _localtionX = localtionX;
            ForeColor = Color.FromArgb(102, 102, 102);
            Font = MyCache.font12;
            Cursor = Cursors.Hand;
            AutoEllipsis = true;
            AutoSize = false;
            this.TextAlign = ContentAlignment.TopCenter;
        }

        /// <summary>
        /// 创建分隔符标签
        /// </summary>
        private PelrafenAddressLabel(string separator, int localtionX) : this(localtionX)
        {
            Text = separator;
            this.AutoEllipsis = false;
            Width = 12;
            Location = new Point(_localtionX, 20);
            _localtionX += Width;

        }

        /// <summary>
        /// 创建非首页
        /// </summary>
        private PelrafenAddressLabel(string pathName, string pathId, int localtionX) : this(localtionX)
        {
            Text = pathName;
            Tag = pathId;
            SizeF siz = this.CreateGraphics().MeasureString(pathName, MyCache.font12);
            // Width is the measured text width plus 10, rounded, and any text measuring over 150
            // gets exactly 150: text measuring 60.4 gives 70, and text measuring 180 gives 150 and
            // is shown with an ellipsis.
            Width = siz.Width > 150 ? 150 : Convert.ToInt32(siz.Width) + 10;
            Location = new Point(_localtionX, 20);
            // A label at x 20 that is 70 wide leaves LocaltionX at 90, where the next separator
            // goes; that separator then leaves 102.
            _localtionX += Width;
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbl_MouseMove);
            this.MouseLeave += new System.EventHandler(this.lbl_MouseLeave);
        }

        private void lbl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Label lb = (Label)sender;
            lb.BackColor = Color.FromArgb(247, 247, 247);
        }

        private void lbl_MouseLeave(object sender, System.EventArgs e)
        {
            Label lb = (Label)sender;
            lb.BackColor = Color.Transparent;
        }

        /// <summary>
        /// 创建首页 “我的文件夹”
        /// </summary>
        public static PelrafenAddressLabel CreateAddrLabel()
        {
            // Only records x 20; no Text, Width or Location is set here, so the caller fills them
            // in.
            return new PelrafenAddressLabel(20);
        }

        /// <summary>
        /// 创建标签_ -》
        /// </summary>
        /// <param name="separator"></param>
        /// <returns></returns>
        public static PelrafenAddressLabel CreateSeparatorLabel(string separator, int localtionX)
        {
            return new PelrafenAddressLabel(separator, localtionX);
        }

        /// <summary>
        /// 创建地址栏label
        /// </summary>
        public static PelrafenAddressLabel CreateAddrLabel(string pathName, string pathId, int localtionX)
        {
            return new PelrafenAddressLabel(pathName, pathId, localtionX);
        }
        public int LocaltionX
        {
            get
            {
                return _localtionX;
            }

            set
            {
                _localtionX = value;
            }
        }
    }
}
