namespace ixvatro.torvenex.winform {
    partial class FrmLogin {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmLogin));
            this.btnLogin = new System.Windows.Forms.Button();
            this.panLoginMan = new System.Windows.Forms.Panel();
            this.tableLoginMan = new System.Windows.Forms.TableLayoutPanel();
            this.panUsername = new System.Windows.Forms.Panel();
            this.lblRegAccount = new System.Windows.Forms.Label();
            this.laUserName = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.cmbAccount = new System.Windows.Forms.ComboBox();
            this.panPassword = new System.Windows.Forms.Panel();
            this.lblForgetPwd = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.laPassword = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.panchebox = new System.Windows.Forms.Panel();
            this.ckQuick = new System.Windows.Forms.CheckBox();
            this.cbxPassword = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.picLoding = new System.Windows.Forms.PictureBox();
            this.picLang = new System.Windows.Forms.PictureBox();
            this.panLoginTop = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.picMind = new System.Windows.Forms.PictureBox();
            this.picLoginMenu = new System.Windows.Forms.PictureBox();
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.picClosed = new System.Windows.Forms.PictureBox();
            this.panLoginMan.SuspendLayout();
            this.tableLoginMan.SuspendLayout();
            this.panUsername.SuspendLayout();
            this.panPassword.SuspendLayout();
            this.panchebox.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLoding)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLang)).BeginInit();
            this.panLoginTop.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMind)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLoginMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClosed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // btnLogin
            // 
            this.btnLogin.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnLogin.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(150)))), ((int)(((byte)(253)))));
            this.btnLogin.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnLogin.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(145)))), ((int)(((byte)(245)))));
            this.btnLogin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLogin.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnLogin.ForeColor = System.Drawing.Color.White;
            this.btnLogin.Location = new System.Drawing.Point(107, 3);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(185, 30);
            this.btnLogin.TabIndex = 5;
            this.btnLogin.Text = "登  录";
            this.btnLogin.UseVisualStyleBackColor = false;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // panLoginMan
            // 
            this.panLoginMan.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(252)))), ((int)(((byte)(252)))));
            this.panLoginMan.Controls.Add(this.tableLoginMan);
            this.panLoginMan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panLoginMan.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.panLoginMan.Location = new System.Drawing.Point(0, 105);
            this.panLoginMan.Name = "panLoginMan";
            this.panLoginMan.Size = new System.Drawing.Size(395, 185);
            this.panLoginMan.TabIndex = 20;
            // 
            // tableLoginMan
            // 
            this.tableLoginMan.BackColor = System.Drawing.Color.Transparent;
            this.tableLoginMan.ColumnCount = 3;
            this.tableLoginMan.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 43F));
            this.tableLoginMan.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 114F));
            this.tableLoginMan.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLoginMan.Controls.Add(this.panUsername, 1, 1);
            this.tableLoginMan.Controls.Add(this.panPassword, 1, 3);
            this.tableLoginMan.Controls.Add(this.panchebox, 1, 4);
            this.tableLoginMan.Controls.Add(this.panel1, 1, 5);
            this.tableLoginMan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLoginMan.Location = new System.Drawing.Point(0, 0);
            this.tableLoginMan.Name = "tableLoginMan";
            this.tableLoginMan.RowCount = 6;
            this.tableLoginMan.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.tableLoginMan.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLoginMan.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLoginMan.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLoginMan.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLoginMan.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLoginMan.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLoginMan.Size = new System.Drawing.Size(395, 185);
            this.tableLoginMan.TabIndex = 22;
            // 
            // panUsername
            // 
            this.tableLoginMan.SetColumnSpan(this.panUsername, 2);
            this.panUsername.Controls.Add(this.lblRegAccount);
            this.panUsername.Controls.Add(this.laUserName);
            this.panUsername.Controls.Add(this.cmbAccount);
            this.panUsername.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panUsername.Location = new System.Drawing.Point(43, 15);
            this.panUsername.Margin = new System.Windows.Forms.Padding(0);
            this.panUsername.Name = "panUsername";
            this.panUsername.Size = new System.Drawing.Size(352, 30);
            this.panUsername.TabIndex = 12;
            // 
            // lblRegAccount
            // 
            this.lblRegAccount.AutoSize = true;
            this.lblRegAccount.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblRegAccount.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lblRegAccount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(179)))), ((int)(((byte)(239)))));
            this.lblRegAccount.Location = new System.Drawing.Point(255, 7);
            this.lblRegAccount.Name = "lblRegAccount";
            this.lblRegAccount.Size = new System.Drawing.Size(56, 17);
            this.lblRegAccount.TabIndex = 6;
            this.lblRegAccount.Text = "注册账号";
            this.lblRegAccount.Click += new System.EventHandler(this.lblRegAccount_Click);
            // 
            // laUserName
            // 
            this.laUserName.BackColor = System.Drawing.Color.Transparent;
            this.laUserName.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.laUserName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(85)))), ((int)(((byte)(85)))));
            this.laUserName.Location = new System.Drawing.Point(-3, 5);
            this.laUserName.Margin = new System.Windows.Forms.Padding(0);
            this.laUserName.Name = "laUserName";
            this.laUserName.Size = new System.Drawing.Size(68, 19);
            this.laUserName.TabIndex = 13;
            this.laUserName.Text = "账号 :";
            this.laUserName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cmbAccount
            // 
            this.cmbAccount.AllowDrop = true;
            this.cmbAccount.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.cmbAccount.BackColor = System.Drawing.SystemColors.Window;
            this.cmbAccount.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cmbAccount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.cmbAccount.FormattingEnabled = true;
            this.cmbAccount.ItemHeight = 17;
            this.cmbAccount.Location = new System.Drawing.Point(65, 2);
            this.cmbAccount.Margin = new System.Windows.Forms.Padding(0);
            this.cmbAccount.Name = "cmbAccount";
            this.cmbAccount.Size = new System.Drawing.Size(184, 25);
            this.cmbAccount.Sorted = true;
            this.cmbAccount.TabIndex = 2;
            this.cmbAccount.SelectedIndexChanged += new System.EventHandler(this.cmbAccount_SelectedIndexChanged);
            // 
            // panPassword
            // 
            this.tableLoginMan.SetColumnSpan(this.panPassword, 2);
            this.panPassword.Controls.Add(this.lblForgetPwd);
            this.panPassword.Controls.Add(this.txtPassword);
            this.panPassword.Controls.Add(this.laPassword);
            this.panPassword.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panPassword.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.panPassword.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.panPassword.Location = new System.Drawing.Point(43, 53);
            this.panPassword.Margin = new System.Windows.Forms.Padding(0);
            this.panPassword.Name = "panPassword";
            this.panPassword.Size = new System.Drawing.Size(352, 30);
            this.panPassword.TabIndex = 13;
            this.panPassword.Tag = "userPwd";
            // 
            // lblForgetPwd
            // 
            this.lblForgetPwd.AutoSize = true;
            this.lblForgetPwd.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblForgetPwd.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblForgetPwd.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(179)))), ((int)(((byte)(239)))));
            this.lblForgetPwd.Location = new System.Drawing.Point(255, 7);
            this.lblForgetPwd.Name = "lblForgetPwd";
            this.lblForgetPwd.Size = new System.Drawing.Size(56, 17);
            this.lblForgetPwd.TabIndex = 7;
            this.lblForgetPwd.Text = "找回密码";
            this.lblForgetPwd.Click += new System.EventHandler(this.lblForgetPwd_Click);
            // 
            // txtPassword
            // 
            this.txtPassword.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.txtPassword.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtPassword.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.txtPassword.Location = new System.Drawing.Point(65, 3);
            this.txtPassword.Margin = new System.Windows.Forms.Padding(0);
            this.txtPassword.MaxLength = 30;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(184, 23);
            this.txtPassword.TabIndex = 1;
            // 
            // laPassword
            // 
            this.laPassword.BackColor = System.Drawing.Color.Transparent;
            this.laPassword.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.laPassword.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(85)))), ((int)(((byte)(85)))));
            this.laPassword.Location = new System.Drawing.Point(-3, 6);
            this.laPassword.Name = "laPassword";
            this.laPassword.Size = new System.Drawing.Size(68, 19);
            this.laPassword.TabIndex = 16;
            this.laPassword.Text = "密码 :";
            this.laPassword.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panchebox
            // 
            this.tableLoginMan.SetColumnSpan(this.panchebox, 2);
            this.panchebox.Controls.Add(this.ckQuick);
            this.panchebox.Controls.Add(this.cbxPassword);
            this.panchebox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panchebox.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.panchebox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.panchebox.Location = new System.Drawing.Point(46, 86);
            this.panchebox.Name = "panchebox";
            this.panchebox.Size = new System.Drawing.Size(346, 24);
            this.panchebox.TabIndex = 14;
            // 
            // ckQuick
            // 
            this.ckQuick.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ckQuick.AutoSize = true;
            this.ckQuick.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(85)))), ((int)(((byte)(85)))));
            this.ckQuick.Location = new System.Drawing.Point(176, 5);
            this.ckQuick.Name = "ckQuick";
            this.ckQuick.Size = new System.Drawing.Size(63, 21);
            this.ckQuick.TabIndex = 4;
            this.ckQuick.Text = "域登录";
            this.ckQuick.UseVisualStyleBackColor = true;
            this.ckQuick.Visible = false;
            // 
            // cbxPassword
            // 
            this.cbxPassword.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbxPassword.AutoSize = true;
            this.cbxPassword.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(85)))), ((int)(((byte)(85)))));
            this.cbxPassword.Location = new System.Drawing.Point(62, 5);
            this.cbxPassword.Name = "cbxPassword";
            this.cbxPassword.Size = new System.Drawing.Size(75, 21);
            this.cbxPassword.TabIndex = 3;
            this.cbxPassword.Text = "记住密码";
            this.cbxPassword.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.tableLoginMan.SetColumnSpan(this.panel1, 2);
            this.panel1.Controls.Add(this.picLoding);
            this.panel1.Controls.Add(this.btnLogin);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 123);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(395, 62);
            this.panel1.TabIndex = 15;
            // 
            // picLoding
            // 
            this.picLoding.BackColor = System.Drawing.Color.Transparent;
            this.picLoding.Image = global::ixvatro.torvenex.winform.Res.status.loadingRes.loading;
            this.picLoding.Location = new System.Drawing.Point(297, 6);
            this.picLoding.Margin = new System.Windows.Forms.Padding(0);
            this.picLoding.Name = "picLoding";
            this.picLoding.Size = new System.Drawing.Size(23, 23);
            this.picLoding.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picLoding.TabIndex = 6;
            this.picLoding.TabStop = false;
            this.picLoding.Visible = false;
            // 
            // picLang
            // 
            this.picLang.BackColor = System.Drawing.Color.Transparent;
            this.picLang.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picLang.Image = global::ixvatro.torvenex.winform.Res.status.loadingRes.loading;
            this.picLang.Location = new System.Drawing.Point(374, 85);
            this.picLang.Margin = new System.Windows.Forms.Padding(0);
            this.picLang.Name = "picLang";
            this.picLang.Size = new System.Drawing.Size(20, 20);
            this.picLang.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picLang.TabIndex = 15;
            this.picLang.TabStop = false;
            this.picLang.Visible = false;
            // 
            // panLoginTop
            // 
            this.panLoginTop.BackColor = System.Drawing.Color.Transparent;
            this.panLoginTop.Controls.Add(this.panel2);
            this.panLoginTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panLoginTop.Location = new System.Drawing.Point(0, 0);
            this.panLoginTop.Name = "panLoginTop";
            this.panLoginTop.Size = new System.Drawing.Size(395, 105);
            this.panLoginTop.TabIndex = 24;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(150)))), ((int)(((byte)(253)))));
            this.panel2.Controls.Add(this.picMind);
            this.panel2.Controls.Add(this.picLoginMenu);
            this.panel2.Controls.Add(this.picLang);
            this.panel2.Controls.Add(this.picLogo);
            this.panel2.Controls.Add(this.picClosed);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(395, 105);
            this.panel2.TabIndex = 15;
            // 
            // picMind
            // 
            this.picMind.Image = global::ixvatro.torvenex.winform.Res.button.normal.wmin;
            this.picMind.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.picMind.Location = new System.Drawing.Point(339, 0);
            this.picMind.Name = "picMind";
            this.picMind.Size = new System.Drawing.Size(28, 28);
            this.picMind.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picMind.TabIndex = 26;
            this.picMind.TabStop = false;
            this.picMind.Click += new System.EventHandler(this.pictureBox3_Click);
            this.picMind.MouseLeave += new System.EventHandler(this.pictureBox3_MouseLeave);
            this.picMind.MouseHover += new System.EventHandler(this.pictureBox3_MouseHover);
            // 
            // picLoginMenu
            // 
            this.picLoginMenu.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picLoginMenu.Image = global::ixvatro.torvenex.winform.Res.button.normal.logingsetting2;
            this.picLoginMenu.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.picLoginMenu.Location = new System.Drawing.Point(317, 0);
            this.picLoginMenu.Name = "picLoginMenu";
            this.picLoginMenu.Size = new System.Drawing.Size(28, 28);
            this.picLoginMenu.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picLoginMenu.TabIndex = 29;
            this.picLoginMenu.TabStop = false;
            this.picLoginMenu.Click += new System.EventHandler(this.picLoginMenu_Click);
            // 
            // picLogo
            // 
            this.picLogo.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.picLogo.Image = global::ixvatro.torvenex.winform.Res.logo.logoRes.logologin;
            this.picLogo.Location = new System.Drawing.Point(108, 38);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(180, 37);
            this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picLogo.TabIndex = 0;
            this.picLogo.TabStop = false;
            // 
            // picClosed
            // 
            this.picClosed.Image = global::ixvatro.torvenex.winform.Res.button.normal.wclosed;
            this.picClosed.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.picClosed.Location = new System.Drawing.Point(366, 0);
            this.picClosed.Name = "picClosed";
            this.picClosed.Size = new System.Drawing.Size(28, 28);
            this.picClosed.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picClosed.TabIndex = 27;
            this.picClosed.TabStop = false;
            this.picClosed.Click += new System.EventHandler(this.pictureBox2_Click);
            this.picClosed.MouseLeave += new System.EventHandler(this.pictureBox2_MouseLeave);
            this.picClosed.MouseHover += new System.EventHandler(this.pictureBox2_MouseHover);
            // 
            // FrmLogin
            // 
            this.AcceptButton = this.btnLogin;
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(395, 290);
            this.Controls.Add(this.panLoginMan);
            this.Controls.Add(this.panLoginTop);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmLogin";
            // 
            // 
            // 
            this.RootElement.ApplyShapeToControl = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "燕麦云 2016Beta 版";
            this.Load += new System.EventHandler(this.FrmLogin_Load);
            this.Shown += new System.EventHandler(this.FrmLogin_Shown);
            this.panLoginMan.ResumeLayout(false);
            this.tableLoginMan.ResumeLayout(false);
            this.panUsername.ResumeLayout(false);
            this.panUsername.PerformLayout();
            this.panPassword.ResumeLayout(false);
            this.panPassword.PerformLayout();
            this.panchebox.ResumeLayout(false);
            this.panchebox.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picLoding)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLang)).EndInit();
            this.panLoginTop.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picMind)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLoginMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClosed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.TableLayoutPanel tableLoginMan;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.CheckBox cbxPassword;
        private System.Windows.Forms.ComboBox cmbAccount;
        private System.Windows.Forms.CheckBox ckQuick;
        private System.Windows.Forms.Panel panLoginTop;
        private component.PelrafenLabel laUserName;
        private System.Windows.Forms.Panel panPassword;
        private component.PelrafenLabel laPassword;
        private System.Windows.Forms.Panel panchebox;
        private System.Windows.Forms.Panel panLoginMan;
        private System.Windows.Forms.PictureBox picLogo;
        private System.Windows.Forms.Panel panUsername;
        private System.Windows.Forms.Button btnLogin;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox picLoding;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.PictureBox picClosed;
        private System.Windows.Forms.PictureBox picMind;
        private System.Windows.Forms.PictureBox picLang;
        private System.Windows.Forms.Label lblRegAccount;
        private System.Windows.Forms.Label lblForgetPwd;
        private System.Windows.Forms.PictureBox picLoginMenu;
    }
}
