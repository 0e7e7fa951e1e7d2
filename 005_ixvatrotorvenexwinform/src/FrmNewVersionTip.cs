/*
 * A walkthrough window that steps through the images listed in steps, loaded from the
 * newversiontip folder under the program root. The constructor shows the first image. Each Next
 * click shows the following one until the last, when the button text changes, and the next click
 * closes the form. WndProc reports the client area as caption so the window can be dragged from
 * anywhere, and it suppresses non-client double-clicks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ixvatro.component;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.component.skin;

namespace ixvatro.torvenex.winform
{
    public class FrmNewVersionTip : RadSkinMain
    {
        private const int WM_NCHITTEST = 0x84;
        private const int WM_NCLBUTTONDBLCLK = 0xA3;
        private const int HTCLIENT = 1;
        private const int HTCAPTION = 2;

        /// <summary>
        /// Position in steps of the next image to show; LoadData advances it after each image.
        /// </summary>
        private int index;
        /// <summary>
        /// Ends with a directory separator so that file names can be appended by plain
        /// concatenation.
        /// </summary>
        private string imgPath = System.IO.Path.Combine(FormHelper.GetIxvatroRoot(), "resource", "images", "newversiontip") + System.IO.Path.DirectorySeparatorChar;
        private string[] steps = new string[] { "0.png", "1.png" };

        private System.ComponentModel.IContainer components;
        private PictureBox pictureBox2;
        private Telerik.WinControls.Themes.Office2013LightTheme office2013LightTheme1;
        private Panel panel1;
        private Button btnNextStep;
        private Label label1;
        private Panel panel2;
        private PictureBox picNewVersionTip;
        private PictureBox picHelper;

        public FrmNewVersionTip()
        {
            InitializeComponent();
            InitContorl();
            LoadData();
        }

        private void InitContorl()
        {
            this.Icon = new Icon(MyCache.sysIconPath);
            this.BackColor = MyCache.SystemThemeColor;
            pictureBox2.BackColor = MyCache.SystemThemeColor;
            // Images are read from disk here; Image.FromFile throws if the file is missing, which
            // fails the constructor.
            picHelper.Image = Image.FromFile(imgPath + "00.png");
            btnNextStep.Text = CultureHelper.GetValue("Next");
            // The version text fills the first placeholder of the localized format string.
            label1.Text = string.Format(CultureHelper.GetValue("IntroductionOfNewFunctions"), "4.5.0");
            this.Text = CultureHelper.GetValue("FunctionIntroduction");
        }

        public void LoadData()
        {
            // picHelper is visible only when index equals steps.Length + 1, which is 3 for the
            // two-entry array.
            if (index == steps.Length + 1)
            {
                picHelper.Visible = true;
            }
            else
            {
                picHelper.Visible = false;
            }
            // Trace: the constructor's call shows 0.png and leaves index at 1. The first click
            // shows 1.png and leaves index at 2, equal to steps.Length, so the button switches to
            // the ImmediateExperience text.
            picNewVersionTip.Image = Image.FromFile(imgPath + steps[index]);
            index++;
            if (index == steps.Length)
            {
                btnNextStep.Text = CultureHelper.GetValue("ImmediateExperience");
            }
        }

        private void btnNextStep_Click(object sender, EventArgs e)
        {
            // An index of 2 means both images have been shown, so this click closes the form
            // instead of loading another image.
            if (index == 2)
            {
                this.Close();
                return;
            }
            LoadData();
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // The default hit test runs first. Only HTCLIENT answers become HTCAPTION, so
                // dragging the form surface moves the window, while other results such as borders
                // are kept.
                case WM_NCHITTEST:
                    this.DefWndProc(ref m);
                    if (m.Result.ToInt32() == HTCLIENT)
                    {
                        m.Result = new IntPtr(HTCAPTION);
                    }
                    return;
                // Swallowed so that a double-click on the caption, including the client area
                // reported as caption above, does not maximize or restore the window.
                case WM_NCLBUTTONDBLCLK:
                    return;
                default:
                    base.WndProc(ref m);
                    return;
            }
        }

        private void pictureBox2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The close picture turns red on hover and returns to the theme color on leave.
        /// </summary>
        private void pictureBox2_MouseLeave(object sender, EventArgs e)
        {
            pictureBox2.BackColor = MyCache.SystemThemeColor;
        }

        private void pictureBox2_MouseHover(object sender, EventArgs e)
        {
            pictureBox2.BackColor = Color.Red;
        }

        private void picHelper_Click(object sender, EventArgs e)
        {
            // Launch failures are caught and ignored, so a failed launch leaves the window
            // unchanged.
            try
            {
                System.Diagnostics.Process.Start("http://download.example/private/package_40/【图文教程】管理员账号找回企业文件.pdf");
            }
            catch (Exception)
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmNewVersionTip));
            this.pictureBox2 = new PictureBox();
            this.office2013LightTheme1 = new Telerik.WinControls.Themes.Office2013LightTheme();
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.picHelper = new PictureBox();
            this.picNewVersionTip = new PictureBox();
            this.btnNextStep = new Button();
            this.label1 = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picHelper)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picNewVersionTip)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ixvatro.torvenex.winform.Res.button.normal.wclosed;
            this.pictureBox2.ImeMode = ImeMode.NoControl;
            this.pictureBox2.Location = new Point(628, 0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(32, 28);
            this.pictureBox2.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pictureBox2.TabIndex = 22;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Click += new EventHandler(this.pictureBox2_Click);
            this.pictureBox2.MouseLeave += new EventHandler(this.pictureBox2_MouseLeave);
            this.pictureBox2.MouseHover += new EventHandler(this.pictureBox2_MouseHover);
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.White;
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.btnNextStep);
            this.panel1.Location = new Point(0, 70);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(660, 480);
            this.panel1.TabIndex = 19;
            // 
            // panel2
            // 
            this.panel2.BackColor = Color.FromArgb(249, 249, 251);
            this.panel2.Controls.Add(this.picHelper);
            this.panel2.Controls.Add(this.picNewVersionTip);
            this.panel2.Location = new Point(0, 1);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(660, 408);
            this.panel2.TabIndex = 20;
            // 
            // picHelper
            // 
            this.picHelper.Cursor = Cursors.Hand;
            this.picHelper.Location = new Point(31, 242);
            this.picHelper.Name = "picHelper";
            this.picHelper.Size = new Size(236, 54);
            this.picHelper.TabIndex = 1;
            this.picHelper.TabStop = false;
            this.picHelper.Click += new EventHandler(this.picHelper_Click);
            // 
            // picNewVersionTip
            // 
            this.picNewVersionTip.Dock = DockStyle.Fill;
            this.picNewVersionTip.Location = new Point(0, 0);
            this.picNewVersionTip.Name = "picNewVersionTip";
            this.picNewVersionTip.Size = new Size(660, 408);
            this.picNewVersionTip.TabIndex = 0;
            this.picNewVersionTip.TabStop = false;
            // 
            // btnNextStep
            // 
            this.btnNextStep.BackColor = Color.FromArgb(238, 238, 238);
            this.btnNextStep.Cursor = Cursors.Hand;
            this.btnNextStep.FlatAppearance.BorderColor = Color.FromArgb(102, 102, 102);
            this.btnNextStep.FlatAppearance.BorderSize = 0;
            this.btnNextStep.FlatStyle = FlatStyle.Flat;
            this.btnNextStep.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.btnNextStep.ForeColor = Color.FromArgb(102, 102, 102);
            this.btnNextStep.Location = new Point(259, 431);
            this.btnNextStep.Margin = new Padding(3, 4, 3, 4);
            this.btnNextStep.Name = "btnNextStep";
            this.btnNextStep.Size = new Size(143, 37);
            this.btnNextStep.TabIndex = 0;
            this.btnNextStep.Text = "下一个";
            this.btnNextStep.UseVisualStyleBackColor = false;
            this.btnNextStep.Click += new EventHandler(this.btnNextStep_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("微软雅黑", 20F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.label1.ForeColor = Color.White;
            this.label1.Location = new Point(223, 21);
            this.label1.Name = "label1";
            this.label1.Size = new Size(232, 27);
            this.label1.TabIndex = 23;
            this.label1.Text = "ExampleDrive V4.2.1新功能介绍";
            // 
            // FrmNewVersionTip
            // 
            this.AcceptButton = this.btnNextStep;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(0, 150, 252);
            this.ClientSize = new Size(660, 550);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.panel1);
            this.Name = "FrmNewVersionTip";
            this.RootElement.ApplyShapeToControl = true;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "功能介绍";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picHelper)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picNewVersionTip)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
