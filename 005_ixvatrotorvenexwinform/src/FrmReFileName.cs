using System;
using System.Drawing;
using System.Windows.Forms;
using ixvatro.component;
using ixvatro.torvenex.winform.component;

namespace ixvatro.torvenex.winform
{
    /// <summary>
    /// 传输任务同名冲突时输入新文件名（不含扩展名）。结果放在静态 ReName 中，取消时为空
    /// </summary>
    public class FrmReFileName : component.skin.RadSkinMain
    {
        /// <summary>
        /// 新文件名；取消或未修改时为空字符串
        /// </summary>
        public static string ReName { get; private set; }

        private string _oldName;

        public FrmReFileName(string fileName)
        {
            ReName = string.Empty;
            _oldName = fileName;
            InitializeComponent();
            this.Icon = Res.logo.logoRes._public;
            panHead.BackColor = MyCache.SystemThemeColor;
            btnOk.BackColor = MyCache.SystemThemeColor;
            this.Text = laTitle.Text = CultureHelper.GetValue("Rename");
            laName.Text = CultureHelper.GetValue("FileName");
            btnOk.Text = CultureHelper.GetValue("Confirm");
            btnCancel.Text = CultureHelper.GetValue("Cancel");
            txtName.Text = fileName;
            txtName.SelectAll();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string name = txtName.Text.Trim();
            if (string.IsNullOrEmpty(name))
            {
                txtName.Focus();
                return;
            }
            // Windows 文件名不允许的字符
            if (name.IndexOfAny(new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) >= 0)
            {
                laErr.Text = CultureHelper.GetValue("ErrorRequestData");
                laErr.Visible = true;
                return;
            }
            ReName = name == _oldName ? string.Empty : name;
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            ReName = string.Empty;
            Close();
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panHead = new System.Windows.Forms.Panel();
            this.laTitle = new System.Windows.Forms.Label();
            this.laName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.laErr = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panHead.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // panHead
            // 
            this.panHead.Controls.Add(this.laTitle);
            this.panHead.Dock = System.Windows.Forms.DockStyle.Top;
            this.panHead.Name = "panHead";
            this.panHead.Size = new System.Drawing.Size(380, 36);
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
            // laName
            // 
            this.laName.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.laName.Location = new System.Drawing.Point(20, 63);
            this.laName.Name = "laName";
            this.laName.Size = new System.Drawing.Size(70, 20);
            this.laName.Text = "文件名";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(95, 60);
            this.txtName.MaxLength = 255;
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(260, 23);
            this.txtName.TabIndex = 0;
            // 
            // laErr
            // 
            this.laErr.ForeColor = System.Drawing.Color.FromArgb(242, 48, 48);
            this.laErr.Location = new System.Drawing.Point(95, 90);
            this.laErr.Name = "laErr";
            this.laErr.Size = new System.Drawing.Size(260, 20);
            this.laErr.Visible = false;
            // 
            // btnOk
            // 
            this.btnOk.FlatAppearance.BorderSize = 0;
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.ForeColor = System.Drawing.Color.White;
            this.btnOk.Location = new System.Drawing.Point(165, 120);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(90, 30);
            this.btnOk.TabIndex = 1;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location = new System.Drawing.Point(265, 120);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 30);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FrmReFileName
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(380, 170);
            this.Controls.Add(this.laErr);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.laName);
            this.Controls.Add(this.panHead);
            this.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "FrmReFileName";
            this.RootElement.ApplyShapeToControl = true;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.panHead.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panHead;
        private System.Windows.Forms.Label laTitle;
        private System.Windows.Forms.Label laName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label laErr;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
