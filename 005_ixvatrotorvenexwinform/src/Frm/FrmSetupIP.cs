/*
 * Lets the user enter the server address, normalises it to host or host:port, and saves it through
 * MySetting before closing with OK; cancel closes without saving. _isModify only changes the
 * wording of the log entry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ixvatro.component;
using ixvatro.torvenex.winform.component;

namespace ixvatro.torvenex.winform.Frm
{
    /// <summary>
    /// 设置服务器地址（ClientUser.ini 的 ServerName，形如 host[:port]）
    /// </summary>
    public class FrmSetupIP : component.skin.RadSkinMain
    {
        /// <summary>
        /// true：修改已有地址；false：首次启动尚未设置地址
        /// </summary>
        private bool _isModify;

        public FrmSetupIP(bool isModify)
        {
            _isModify = isModify;
            InitializeComponent();
            this.Icon = Res.logo.logoRes._public;
            this.Text = CultureHelper.GetValue("SettingIp");
            laTitle.Text = CultureHelper.GetValue("SettingIp");
            btnOk.Text = CultureHelper.GetValue("Confirm");
            btnCancel.Text = CultureHelper.GetValue("Cancel");
            panHead.BackColor = MyCache.SystemThemeColor;
            btnOk.BackColor = MyCache.SystemThemeColor;
            // Starts from the currently saved value, so confirming unchanged input saves it again.
            txtServer.Text = MySetting.GetServerName();
        }

        /// <summary>
        /// 保存服务器地址。去掉协议头和末尾的斜杠，只保留主机名与端口
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            string server = txtServer.Text.Trim();
            int index = server.IndexOf("://");
            if (index >= 0)
            {
                server = server.Substring(index + 3);
            }
            server = server.TrimEnd('/');
            // Input is rejected if it is empty after stripping, still holds a path after the host,
            // or contains an inner space (outer spaces were trimmed). The form then stays open and
            // focus returns to the text box.
            if (string.IsNullOrEmpty(server) || server.Contains("/") || server.Contains(" "))
            {
                laErr.Text = CultureHelper.GetValue("SettingIp");
                laErr.Visible = true;
                txtServer.Focus();
                return;
            }
            MySetting.SetServerName(server);
            // The value is persisted before DialogResult is set, so it is already written when
            // ShowDialog returns OK.
            MySetting.Save();
            LogHelper.WriterLog(LogHelper.LogType.Info, "FrmSetupIP", (_isModify ? "修改" : "设置") + "服务器地址：" + server);
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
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
            this.txtServer = new System.Windows.Forms.TextBox();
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
            this.panHead.Size = new System.Drawing.Size(360, 36);
            this.panHead.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HeaderPanel_Move);
            // 
            // laTitle
            // 
            this.laTitle.ForeColor = System.Drawing.Color.White;
            this.laTitle.Location = new System.Drawing.Point(12, 9);
            this.laTitle.Name = "laTitle";
            this.laTitle.Size = new System.Drawing.Size(300, 20);
            this.laTitle.Text = "设置服务器地址";
            this.laTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HeaderPanel_Move);
            // 
            // txtServer
            // 
            this.txtServer.Location = new System.Drawing.Point(30, 60);
            this.txtServer.Name = "txtServer";
            this.txtServer.Size = new System.Drawing.Size(300, 23);
            this.txtServer.TabIndex = 0;
            // 
            // laErr
            // 
            this.laErr.ForeColor = System.Drawing.Color.FromArgb(242, 48, 48);
            this.laErr.Location = new System.Drawing.Point(30, 90);
            this.laErr.Name = "laErr";
            this.laErr.Size = new System.Drawing.Size(300, 20);
            this.laErr.Visible = false;
            // 
            // btnOk
            // 
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.FlatAppearance.BorderSize = 0;
            this.btnOk.ForeColor = System.Drawing.Color.White;
            this.btnOk.Location = new System.Drawing.Point(140, 120);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(90, 30);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "确定";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location = new System.Drawing.Point(240, 120);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 30);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FrmSetupIP
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(360, 170);
            this.Controls.Add(this.laErr);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.txtServer);
            this.Controls.Add(this.panHead);
            this.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "FrmSetupIP";
            this.RootElement.ApplyShapeToControl = true;
            this.ShowInTaskbar = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.panHead.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panHead;
        private System.Windows.Forms.Label laTitle;
        private System.Windows.Forms.TextBox txtServer;
        private System.Windows.Forms.Label laErr;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
