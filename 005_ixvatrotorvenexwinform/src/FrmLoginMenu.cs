/*
 * A borderless popup menu placed at screen coordinates from the caller, with an IP-setting button
 * and a clear-cache button. Each button click first stores a name in _currentSelBtnName and then
 * raises this form's own Click event, so a handler on the form can read which choice was made. The
 * clear-cache path closes and resets the cached login record, deletes its folder and saves the
 * settings.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ixvatro.component;
using ixvatro.torvenex.winform.component;

namespace ixvatro.torvenex.winform
{
    public class FrmLoginMenu : Form
    {
        /// <summary>
        /// Screen position passed to the constructor; Load applies it, together with the fixed menu
        /// size.
        /// </summary>
        private int locationX;
        private int locationY;

        /// <summary>
        /// Set just before the form's Click is raised: empty for the IP-setting button,
        /// "btnClerCache" for the clear-cache button.
        /// </summary>
        public string _currentSelBtnName = string.Empty;

        private System.ComponentModel.IContainer components;
        private PelrafenOpreationButton btnSettingP;
        private PelrafenOpreationButton pelrafenOpreationButton1;
        private TextBox textBox1;

        public FrmLoginMenu(int x, int y, Form owner)
        {
            locationX = x;
            locationY = y;
            Owner = owner;
            // InitializeComponent must run before Inwork, because Inwork reads and changes the
            // buttons it creates.
            InitializeComponent();
            Inwork();
        }

        private void Inwork()
        {
            this.BackColor = Color.White;
            Deactivate += new EventHandler(FrmLoginMenu_Deactivate);
            // The IP-setting button is shown only when MySetting.GetQuick() returns true; Load
            // shrinks the form when it is hidden.
            btnSettingP.Visible = MySetting.GetQuick();
            btnSettingP.Text = CultureHelper.GetValue("SettingIp");
            pelrafenOpreationButton1.Text = CultureHelper.GetValue("EmptyCache");
        }

        private void FrmLoginMenu_Deactivate(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Hover styling: MouseMove turns the text white, and MouseLeave restores the designer's
        /// gray 54,54,54.
        /// </summary>
        private void pelrafenOpreationButton1_MouseLeave(object sender, EventArgs e)
        {
            pelrafenOpreationButton1.ForeColor = Color.FromArgb(54, 54, 54);
        }

        private void btnSettingP_MouseLeave(object sender, EventArgs e)
        {
            btnSettingP.ForeColor = Color.FromArgb(54, 54, 54);
        }

        private void btnSettingP_MouseMove(object sender, MouseEventArgs e)
        {
            btnSettingP.ForeColor = Color.White;
        }

        private void pelrafenOpreationButton1_MouseMove(object sender, MouseEventArgs e)
        {
            pelrafenOpreationButton1.ForeColor = Color.White;
        }

        private void btnSettingP_Click(object sender, EventArgs e)
        {
            _currentSelBtnName = string.Empty;
            // Raises this form's Click, not the button's, so subscribers to the form see the
            // choice.
            base.OnClick(e);
        }

        private void pelrafenOpreationButton1_Click(object sender, EventArgs e)
        {
            try
            {
                // The folder name joins "TorveNex" with the server port string, with dots turned
                // into underscores: a value of "1.2" gives "TorveNex1_2" under the roaming
                // application data folder.
                string cachePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TorveNex" + MySetting.GetServerPort().Replace('.', '_'));
                if (Directory.Exists(cachePath))
                {
                    // The cached login record is closed and reset before its folder is removed
                    // recursively.
                    MyCache.GetUserLoginRecord().dbClose();
                    MyCache.ResetUserLoginRecord();
                    Directory.Delete(cachePath, true);
                }
                // Runs whether or not the folder existed; any exception skips the remaining steps,
                // including raising Click.
                MySetting.SetUpLocaDB(false);
                MySetting.Save();
                _currentSelBtnName = "btnClerCache";
                base.OnClick(e);
            }
            catch (Exception)
            {
            }
        }

        private void FrmLoginMenu_Load(object sender, EventArgs e)
        {
            Point location = new Point(locationX, locationY);
            Location = location;
            Size = new Size(97, 60);
            // Each docked button is 29 high. With the IP-setting button hidden, only the
            // clear-cache row remains, so the height drops from 60 to 29.
            if (!btnSettingP.Visible)
            {
                this.Height = 29;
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
            this.textBox1 = new TextBox();
            this.pelrafenOpreationButton1 = new PelrafenOpreationButton();
            this.btnSettingP = new PelrafenOpreationButton();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Location = new Point(0, 96);
            this.textBox1.Margin = new Padding(2, 3, 2, 3);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(84, 21);
            this.textBox1.TabIndex = 11;
            // 
            // pelrafenOpreationButton1
            // 
            this.pelrafenOpreationButton1.AllowHover = false;
            this.pelrafenOpreationButton1.Cursor = Cursors.Hand;
            this.pelrafenOpreationButton1.Dock = DockStyle.Top;
            this.pelrafenOpreationButton1.FlatAppearance.BorderColor = Color.FromArgb(0, 150, 252);
            this.pelrafenOpreationButton1.FlatAppearance.BorderSize = 0;
            this.pelrafenOpreationButton1.FlatStyle = FlatStyle.Flat;
            this.pelrafenOpreationButton1.Font = new Font("微软雅黑", 12F, FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(0)));
            this.pelrafenOpreationButton1.ForeColor = Color.FromArgb(54, 54, 54);
            this.pelrafenOpreationButton1.Location = new Point(0, 29);
            this.pelrafenOpreationButton1.Margin = new Padding(0);
            this.pelrafenOpreationButton1.Name = "pelrafenOpreationButton1";
            this.pelrafenOpreationButton1.Size = new Size(97, 29);
            this.pelrafenOpreationButton1.TabIndex = 10;
            this.pelrafenOpreationButton1.Tag = "1";
            this.pelrafenOpreationButton1.Text = "清空本地缓存";
            this.pelrafenOpreationButton1.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.pelrafenOpreationButton1.UseVisualStyleBackColor = false;
            this.pelrafenOpreationButton1.Click += new EventHandler(this.pelrafenOpreationButton1_Click);
            this.pelrafenOpreationButton1.MouseLeave += new EventHandler(this.pelrafenOpreationButton1_MouseLeave);
            this.pelrafenOpreationButton1.MouseMove += new MouseEventHandler(this.pelrafenOpreationButton1_MouseMove);
            // 
            // btnSettingP
            // 
            this.btnSettingP.AllowHover = false;
            this.btnSettingP.Cursor = Cursors.Hand;
            this.btnSettingP.Dock = DockStyle.Top;
            this.btnSettingP.FlatAppearance.BorderColor = Color.FromArgb(0, 150, 252);
            this.btnSettingP.FlatAppearance.BorderSize = 0;
            this.btnSettingP.FlatStyle = FlatStyle.Flat;
            this.btnSettingP.Font = new Font("微软雅黑", 12F, FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(0)));
            this.btnSettingP.ForeColor = Color.FromArgb(54, 54, 54);
            this.btnSettingP.Location = new Point(0, 0);
            this.btnSettingP.Margin = new Padding(0);
            this.btnSettingP.Name = "btnSettingP";
            this.btnSettingP.Size = new Size(97, 29);
            this.btnSettingP.TabIndex = 9;
            this.btnSettingP.Tag = "1";
            this.btnSettingP.Text = " 设置IP地址";
            this.btnSettingP.TextAlign = ContentAlignment.MiddleLeft;
            this.btnSettingP.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnSettingP.UseVisualStyleBackColor = false;
            this.btnSettingP.Click += new EventHandler(this.btnSettingP_Click);
            this.btnSettingP.MouseLeave += new EventHandler(this.btnSettingP_MouseLeave);
            this.btnSettingP.MouseMove += new MouseEventHandler(this.btnSettingP_MouseMove);
            // 
            // FrmLoginMenu
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            // Mono measures the font with its fallback (DejaVu Sans) and would scale the buttons while Load
            // sets the designed size; Windows shows the designed size.
            this.AutoScaleMode = Type.GetType("Mono.Runtime") == null ? AutoScaleMode.Font : AutoScaleMode.None;
            this.BackColor = Color.White;
            this.ClientSize = new Size(97, 60);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.pelrafenOpreationButton1);
            this.Controls.Add(this.btnSettingP);
            this.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(134)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Margin = new Padding(2, 3, 2, 3);
            this.Name = "FrmLoginMenu";
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.FrmLoginMenu_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
