/*
 * Borderless, 60% opaque white window that shows a loading animation centred over a screen
 * rectangle. It stays out of the taskbar and is topmost unless the five-argument constructor says
 * otherwise.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ixvatro.torvenex.winform.Frm
{
    /// <summary>
    /// 加载中窗口：半透明底色，中间显示加载动画。
    /// 先设置 X、Y、W、H，再调用 SetFormValue；也可由构造函数直接给出位置
    /// </summary>
    public class FrmLoding : Form
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int W { get; set; }
        public int H { get; set; }

        public FrmLoding()
        {
            InitializeComponent();
        }

        /// <param name="width">宽</param>
        /// <param name="height">高</param>
        /// <param name="x">屏幕坐标X</param>
        /// <param name="y">屏幕坐标Y</param>
        /// <param name="isTopMost">是否置顶</param>
        public FrmLoding(int width, int height, int x, int y, bool isTopMost) : this()
        {
            W = width;
            H = height;
            X = x;
            Y = y;
            // Runs after this(), so it overrides the TopMost = true that InitializeComponent sets.
            this.TopMost = isTopMost;
            SetFormValue();
        }

        /// <summary>
        /// 按设置的坐标和大小定位窗口，加载动画居中
        /// </summary>
        public void SetFormValue()
        {
            // StartPosition is Manual, so X and Y act as screen coordinates; with no border, W and
            // H become the client area that the docked animation fills.
            this.Location = new Point(X, Y);
            this.Size = new Size(W, H);
        }

        private void InitializeComponent()
        {
            this.picLoading = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picLoading)).BeginInit();
            this.SuspendLayout();
            // 
            // picLoading
            // 
            this.picLoading.BackColor = System.Drawing.Color.Transparent;
            this.picLoading.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picLoading.Image = global::ixvatro.torvenex.winform.Res.status.loadingRes.loading;
            this.picLoading.Name = "picLoading";
            this.picLoading.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // FrmLoding
            // 
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(300, 200);
            this.Controls.Add(this.picLoading);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmLoding";
            this.Opacity = 0.6D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.picLoading)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.PictureBox picLoading;
    }
}
