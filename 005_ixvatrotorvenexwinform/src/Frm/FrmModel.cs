/*
 * Borderless black window at 30% opacity, topmost and hidden from the taskbar, placed over a
 * screen rectangle given by X, Y, W and H.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ixvatro.torvenex.winform.Frm
{
    /// <summary>
    /// 半透明遮罩窗口：盖住父窗口，传输处理期间阻止操作。
    /// 先设置 X、Y、W、H，再调用 SetFormValue
    /// </summary>
    public class FrmModel : Form
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int W { get; set; }
        public int H { get; set; }

        public FrmModel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 按设置的坐标和大小定位遮罩
        /// </summary>
        public void SetFormValue()
        {
            // Takes effect only when called; changing X, Y, W or H afterwards does not move the
            // mask.
            this.Location = new Point(X, Y);
            this.Size = new Size(W, H);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FrmModel
            // 
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(300, 200);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmModel";
            this.Opacity = 0.3D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
