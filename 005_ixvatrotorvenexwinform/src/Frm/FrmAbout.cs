/*
 * Shows a small about dialog. After the controls are built, the constructor fills in theme
 * colours, the title, the product name and the version from settings and culture resources. The
 * name is the private-cloud name when MySetting.GetQuick() is true, otherwise the localized system
 * title. OK closes the form, and because it is both the accept and the cancel button, Enter and
 * Esc close it too.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ixvatro.component;
using ixvatro.torvenex.winform.component;

namespace ixvatro.torvenex.winform.Frm
{
    /// <summary>
    /// 关于我们：产品名称与当前版本
    /// </summary>
    public class FrmAbout : component.skin.RadSkinMain
    {
        public FrmAbout()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so these values replace the designer defaults.
            this.Icon = Res.logo.logoRes._public;
            panHead.BackColor = MyCache.SystemThemeColor;
            btnOk.BackColor = MyCache.SystemThemeColor;
            this.Text = laTitle.Text = CultureHelper.GetValue("AboutUs");
            laName.Text = MySetting.GetQuick() ? MySetting.GetPrivateCloudName() : CultureHelper.GetValue("SysTitle");
            laVersion.Text = "V " + MySetting.GetVersion();
            btnOk.Text = CultureHelper.GetValue("Confirm");
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Close();
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Releases the designer container when one was created, then lets the base form dispose
        /// its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The header panel and the title label forward MouseDown to the inherited
        /// HeaderPanel_Move, the same handler ChatContent uses for its header.
        /// </summary>
        private void InitializeComponent()
        {
            this.panHead = new System.Windows.Forms.Panel();
            this.laTitle = new System.Windows.Forms.Label();
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.laName = new System.Windows.Forms.Label();
            this.laVersion = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.panHead.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // panHead
            // 
            this.panHead.Controls.Add(this.laTitle);
            this.panHead.Dock = System.Windows.Forms.DockStyle.Top;
            this.panHead.Name = "panHead";
            this.panHead.Size = new System.Drawing.Size(360, 36);
            this.panHead.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HeaderPanel_Move);
            // 
            // laTitle
            // 
            this.laTitle.ForeColor = System.Drawing.Color.White;
            this.laTitle.Location = new System.Drawing.Point(12, 9);
            this.laTitle.Name = "laTitle";
            this.laTitle.Size = new System.Drawing.Size(300, 20);
            this.laTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HeaderPanel_Move);
            // 
            // picLogo
            // 
            this.picLogo.Image = global::ixvatro.torvenex.winform.Res.logo.logoRes.logologin;
            this.picLogo.Location = new System.Drawing.Point(20, 50);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(320, 70);
            this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // laName
            // 
            this.laName.ForeColor = System.Drawing.Color.FromArgb(54, 54, 54);
            this.laName.Location = new System.Drawing.Point(20, 128);
            this.laName.Name = "laName";
            this.laName.Size = new System.Drawing.Size(320, 22);
            this.laName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // laVersion
            // 
            this.laVersion.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.laVersion.Location = new System.Drawing.Point(20, 152);
            this.laVersion.Name = "laVersion";
            this.laVersion.Size = new System.Drawing.Size(320, 22);
            this.laVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnOk
            // 
            this.btnOk.FlatAppearance.BorderSize = 0;
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.ForeColor = System.Drawing.Color.White;
            this.btnOk.Location = new System.Drawing.Point(135, 190);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(90, 30);
            this.btnOk.TabIndex = 0;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // FrmAbout
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(360, 240);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.laVersion);
            this.Controls.Add(this.laName);
            this.Controls.Add(this.picLogo);
            this.Controls.Add(this.panHead);
            this.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "FrmAbout";
            this.RootElement.ApplyShapeToControl = true;
            this.ShowInTaskbar = false;
            this.panHead.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panHead;
        private System.Windows.Forms.Label laTitle;
        private System.Windows.Forms.PictureBox picLogo;
        private System.Windows.Forms.Label laName;
        private System.Windows.Forms.Label laVersion;
        private System.Windows.Forms.Button btnOk;
    }
}
