using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.component.Contorl.CustomControl;
using ixvatro.torvenex.winform.component.Contorl.UserContorl;

namespace ixvatro.torvenex.winform
{
    partial class FrmSettingP
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.radThemeManager1 = new Telerik.WinControls.RadThemeManager();
            this.windows8Theme1 = new Telerik.WinControls.Themes.Windows8Theme();
            this.office2013LightTheme1 = new Telerik.WinControls.Themes.Office2013LightTheme();
            this.butSave = new System.Windows.Forms.Button();
            this.pelrafenPanel1 = new ixvatro.torvenex.winform.component.Contorl.CustomControl.PelrafenPanel();
            this.txtSign = new ixvatro.torvenex.winform.component.Contorl.CustomControl.PelrafenTextBox();
            this.panelPic = new System.Windows.Forms.Panel();
            this.picTran = new System.Windows.Forms.PictureBox();
            this.lblUserNameEx = new System.Windows.Forms.Label();
            this.panelContent = new System.Windows.Forms.Panel();
            this.lblUserName2 = new System.Windows.Forms.Label();
            this.textPhone = new System.Windows.Forms.TextBox();
            this.panCountry = new System.Windows.Forms.Panel();
            this.countryControl1 = new ixvatro.torvenex.winform.component.Contorl.UserContorl.CountryControl();
            this.laPhoneCode = new System.Windows.Forms.Label();
            this.btnEdit = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.laGetCheck = new System.Windows.Forms.Label();
            this.btnActivation = new System.Windows.Forms.Button();
            this.picCheck = new System.Windows.Forms.PictureBox();
            this.txtCode = new System.Windows.Forms.TextBox();
            this.txtPicCheck = new System.Windows.Forms.TextBox();
            this.panSendMail = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.laNoGetMail = new System.Windows.Forms.Label();
            this.labUpdatePhone = new System.Windows.Forms.Label();
            this.labWarning = new System.Windows.Forms.Label();
            this.btnSaveEmail = new ixvatro.torvenex.winform.component.PelrafenOpreationButton();
            this.labUpdateEmail = new System.Windows.Forms.Label();
            this.picMore = new System.Windows.Forms.PictureBox();
            this.txtAge = new ixvatro.torvenex.winform.component.Contorl.CustomControl.PelrafenTextBox();
            this.cmbAge = new System.Windows.Forms.ComboBox();
            this.txtAccount = new ixvatro.torvenex.winform.component.Contorl.CustomControl.PelrafenTextBox();
            this.txtSpace = new ixvatro.torvenex.winform.component.Contorl.CustomControl.PelrafenTextBox();
            this.txtPosition = new ixvatro.torvenex.winform.component.Contorl.CustomControl.PelrafenTextBox();
            this.txtNo = new ixvatro.torvenex.winform.component.Contorl.CustomControl.PelrafenTextBox();
            this.txtDept = new ixvatro.torvenex.winform.component.Contorl.CustomControl.PelrafenTextBox();
            this.lblPhone = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.lblEmail = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.lblSpace = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.lblNo = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.txtUserName = new ixvatro.torvenex.winform.component.Contorl.CustomControl.PelrafenTextBox();
            this.lblUseName = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.lblPosition = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.txtEmail = new ixvatro.torvenex.winform.component.Contorl.CustomControl.PelrafenTextBox();
            this.lblDept = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.txtPhone = new ixvatro.torvenex.winform.component.Contorl.CustomControl.PelrafenTextBox();
            this.lblAccount = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.lblAge = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.picClosed = new System.Windows.Forms.PictureBox();
            this.picMin = new System.Windows.Forms.PictureBox();
            this.pelrafenPanel1.SuspendLayout();
            this.panelPic.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picTran)).BeginInit();
            this.panelContent.SuspendLayout();
            this.panCountry.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCheck)).BeginInit();
            this.panSendMail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClosed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // butSave
            // 
            this.butSave.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.butSave.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(150)))), ((int)(((byte)(252)))));
            this.butSave.Cursor = System.Windows.Forms.Cursors.Hand;
            this.butSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butSave.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.butSave.ForeColor = System.Drawing.Color.White;
            this.butSave.Location = new System.Drawing.Point(90, 371);
            this.butSave.Name = "butSave";
            this.butSave.Size = new System.Drawing.Size(280, 32);
            this.butSave.TabIndex = 151;
            this.butSave.Text = "保存";
            this.butSave.UseVisualStyleBackColor = false;
            this.butSave.Click += new System.EventHandler(this.butsavePwd_Click);
            // 
            // pelrafenPanel1
            // 
            this.pelrafenPanel1.BackColor = System.Drawing.Color.Transparent;
            this.pelrafenPanel1.BorderBottomWith = 0;
            this.pelrafenPanel1.borderColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
            this.pelrafenPanel1.BorderLeftWith = 0;
            this.pelrafenPanel1.BorderRightWith = 0;
            this.pelrafenPanel1.BorderToptWith = 0;
            this.pelrafenPanel1.Controls.Add(this.txtSign);
            this.pelrafenPanel1.Controls.Add(this.panelPic);
            this.pelrafenPanel1.Controls.Add(this.lblUserNameEx);
            this.pelrafenPanel1.Controls.Add(this.panelContent);
            this.pelrafenPanel1.Controls.Add(this.picClosed);
            this.pelrafenPanel1.Controls.Add(this.picMin);
            this.pelrafenPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pelrafenPanel1.Location = new System.Drawing.Point(1, 1);
            this.pelrafenPanel1.Name = "pelrafenPanel1";
            this.pelrafenPanel1.Size = new System.Drawing.Size(466, 578);
            this.pelrafenPanel1.TabIndex = 49;
            // 
            // txtSign
            // 
            this.txtSign.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSign.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtSign.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.txtSign.Location = new System.Drawing.Point(157, 97);
            this.txtSign.MaxLength = 30;
            this.txtSign.Multiline = true;
            this.txtSign.Name = "txtSign";
            this.txtSign.Size = new System.Drawing.Size(232, 38);
            this.txtSign.TabIndex = 63;
            this.txtSign.Text = "签名";
            this.txtSign.Visible = false;
            // 
            // panelPic
            // 
            this.panelPic.BackColor = System.Drawing.Color.Transparent;
            this.panelPic.Controls.Add(this.picTran);
            this.panelPic.Location = new System.Drawing.Point(60, 31);
            this.panelPic.Name = "panelPic";
            this.panelPic.Size = new System.Drawing.Size(80, 80);
            this.panelPic.TabIndex = 47;
            // 
            // picTran
            // 
            this.picTran.BackColor = System.Drawing.Color.Transparent;
            this.picTran.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picTran.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picTran.Location = new System.Drawing.Point(0, 0);
            this.picTran.Name = "picTran";
            this.picTran.Size = new System.Drawing.Size(80, 80);
            this.picTran.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picTran.TabIndex = 46;
            this.picTran.TabStop = false;
            this.picTran.Click += new System.EventHandler(this.picTran_Click);
            // 
            // lblUserNameEx
            // 
            this.lblUserNameEx.AutoEllipsis = true;
            this.lblUserNameEx.Font = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblUserNameEx.ForeColor = System.Drawing.Color.White;
            this.lblUserNameEx.Location = new System.Drawing.Point(153, 45);
            this.lblUserNameEx.Name = "lblUserNameEx";
            this.lblUserNameEx.Size = new System.Drawing.Size(220, 21);
            this.lblUserNameEx.TabIndex = 44;
            this.lblUserNameEx.Text = "姓名";
            this.lblUserNameEx.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelContent
            // 
            this.panelContent.BackColor = System.Drawing.Color.White;
            this.panelContent.Controls.Add(this.lblUserName2);
            this.panelContent.Controls.Add(this.textPhone);
            this.panelContent.Controls.Add(this.panCountry);
            this.panelContent.Controls.Add(this.laPhoneCode);
            this.panelContent.Controls.Add(this.btnEdit);
            this.panelContent.Controls.Add(this.butSave);
            this.panelContent.Controls.Add(this.panel1);
            this.panelContent.Controls.Add(this.panSendMail);
            this.panelContent.Controls.Add(this.labUpdatePhone);
            this.panelContent.Controls.Add(this.labWarning);
            this.panelContent.Controls.Add(this.btnSaveEmail);
            this.panelContent.Controls.Add(this.labUpdateEmail);
            this.panelContent.Controls.Add(this.picMore);
            this.panelContent.Controls.Add(this.txtAge);
            this.panelContent.Controls.Add(this.cmbAge);
            this.panelContent.Controls.Add(this.txtAccount);
            this.panelContent.Controls.Add(this.txtSpace);
            this.panelContent.Controls.Add(this.txtPosition);
            this.panelContent.Controls.Add(this.txtNo);
            this.panelContent.Controls.Add(this.txtDept);
            this.panelContent.Controls.Add(this.lblPhone);
            this.panelContent.Controls.Add(this.lblEmail);
            this.panelContent.Controls.Add(this.lblSpace);
            this.panelContent.Controls.Add(this.lblNo);
            this.panelContent.Controls.Add(this.txtUserName);
            this.panelContent.Controls.Add(this.lblUseName);
            this.panelContent.Controls.Add(this.lblPosition);
            this.panelContent.Controls.Add(this.txtEmail);
            this.panelContent.Controls.Add(this.lblDept);
            this.panelContent.Controls.Add(this.txtPhone);
            this.panelContent.Controls.Add(this.lblAccount);
            this.panelContent.Controls.Add(this.lblAge);
            this.panelContent.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelContent.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.panelContent.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.panelContent.Location = new System.Drawing.Point(0, 141);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(466, 437);
            this.panelContent.TabIndex = 5;
            // 
            // lblUserName2
            // 
            this.lblUserName2.AutoEllipsis = true;
            this.lblUserName2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblUserName2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.lblUserName2.Location = new System.Drawing.Point(101, 39);
            this.lblUserName2.Name = "lblUserName2";
            this.lblUserName2.Size = new System.Drawing.Size(279, 20);
            this.lblUserName2.TabIndex = 155;
            this.lblUserName2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textPhone
            // 
            this.textPhone.BackColor = System.Drawing.Color.White;
            this.textPhone.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textPhone.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.textPhone.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.textPhone.Location = new System.Drawing.Point(163, 273);
            this.textPhone.MaxLength = 100;
            this.textPhone.Name = "textPhone";
            this.textPhone.Size = new System.Drawing.Size(213, 16);
            this.textPhone.TabIndex = 154;
            this.textPhone.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textPhone_KeyPress);
            // 
            // panCountry
            // 
            this.panCountry.BackgroundImage = global::ixvatro.torvenex.winform.Res.button.normal.CountryBk;
            this.panCountry.Controls.Add(this.countryControl1);
            this.panCountry.Location = new System.Drawing.Point(437, 54);
            this.panCountry.Name = "panCountry";
            this.panCountry.Size = new System.Drawing.Size(367, 198);
            this.panCountry.TabIndex = 153;
            this.panCountry.Visible = false;
            this.panCountry.MouseLeave += new System.EventHandler(this.laPhoneCode_MouseLeave);
            this.panCountry.MouseHover += new System.EventHandler(this.panCountry_MouseHover);
            // 
            // countryControl1
            // 
            this.countryControl1.BackColor = System.Drawing.Color.White;
            this.countryControl1.CountryCode = "86";
            this.countryControl1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.countryControl1.Location = new System.Drawing.Point(12, 18);
            this.countryControl1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.countryControl1.Name = "countryControl1";
            this.countryControl1.Size = new System.Drawing.Size(346, 170);
            this.countryControl1.TabIndex = 0;
            // 
            // laPhoneCode
            // 
            this.laPhoneCode.Cursor = System.Windows.Forms.Cursors.Default;
            this.laPhoneCode.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.laPhoneCode.Image = global::ixvatro.torvenex.winform.Res.button.normal.more_d;
            this.laPhoneCode.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.laPhoneCode.Location = new System.Drawing.Point(105, 273);
            this.laPhoneCode.Name = "laPhoneCode";
            this.laPhoneCode.Size = new System.Drawing.Size(55, 17);
            this.laPhoneCode.TabIndex = 152;
            this.laPhoneCode.Text = "+86";
            this.laPhoneCode.MouseLeave += new System.EventHandler(this.laPhoneCode_MouseLeave);
            this.laPhoneCode.MouseHover += new System.EventHandler(this.laPhoneCode_MouseHover);
            // 
            // btnEdit
            // 
            this.btnEdit.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnEdit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(150)))), ((int)(((byte)(252)))));
            this.btnEdit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnEdit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnEdit.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnEdit.ForeColor = System.Drawing.Color.White;
            this.btnEdit.Location = new System.Drawing.Point(90, 371);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(280, 32);
            this.btnEdit.TabIndex = 150;
            this.btnEdit.Text = "编辑";
            this.btnEdit.UseVisualStyleBackColor = false;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.laGetCheck);
            this.panel1.Controls.Add(this.btnActivation);
            this.panel1.Controls.Add(this.picCheck);
            this.panel1.Controls.Add(this.txtCode);
            this.panel1.Controls.Add(this.txtPicCheck);
            this.panel1.Location = new System.Drawing.Point(274, 409);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(353, 72);
            this.panel1.TabIndex = 1;
            this.panel1.TabStop = true;
            this.panel1.Visible = false;
            // 
            // laGetCheck
            // 
            this.laGetCheck.Cursor = System.Windows.Forms.Cursors.Hand;
            this.laGetCheck.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(150)))), ((int)(((byte)(252)))));
            this.laGetCheck.Location = new System.Drawing.Point(154, 45);
            this.laGetCheck.Name = "laGetCheck";
            this.laGetCheck.Size = new System.Drawing.Size(68, 17);
            this.laGetCheck.TabIndex = 7;
            this.laGetCheck.Text = "获取验证码";
            this.laGetCheck.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.laGetCheck.Click += new System.EventHandler(this.laGetCheck_Click);
            // 
            // btnActivation
            // 
            this.btnActivation.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(150)))), ((int)(((byte)(252)))));
            this.btnActivation.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnActivation.FlatAppearance.BorderSize = 0;
            this.btnActivation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnActivation.ForeColor = System.Drawing.Color.White;
            this.btnActivation.Location = new System.Drawing.Point(224, 42);
            this.btnActivation.Name = "btnActivation";
            this.btnActivation.Size = new System.Drawing.Size(72, 23);
            this.btnActivation.TabIndex = 3;
            this.btnActivation.Text = "激活";
            this.btnActivation.UseVisualStyleBackColor = false;
            this.btnActivation.Click += new System.EventHandler(this.btnActivation_Click);
            // 
            // picCheck
            // 
            this.picCheck.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picCheck.Location = new System.Drawing.Point(223, 5);
            this.picCheck.Name = "picCheck";
            this.picCheck.Size = new System.Drawing.Size(74, 23);
            this.picCheck.TabIndex = 2;
            this.picCheck.TabStop = false;
            this.picCheck.Click += new System.EventHandler(this.picCheck_Click);
            // 
            // txtCode
            // 
            this.txtCode.Location = new System.Drawing.Point(20, 42);
            this.txtCode.MaxLength = 7;
            this.txtCode.Name = "txtCode";
            this.txtCode.Size = new System.Drawing.Size(203, 23);
            this.txtCode.TabIndex = 6;
            // 
            // txtPicCheck
            // 
            this.txtPicCheck.Location = new System.Drawing.Point(20, 5);
            this.txtPicCheck.Name = "txtPicCheck";
            this.txtPicCheck.Size = new System.Drawing.Size(203, 23);
            this.txtPicCheck.TabIndex = 5;
            // 
            // panSendMail
            // 
            this.panSendMail.BackgroundImage = global::ixvatro.torvenex.winform.Res.button.normal.Sendmail;
            this.panSendMail.Controls.Add(this.label1);
            this.panSendMail.Controls.Add(this.laNoGetMail);
            this.panSendMail.Location = new System.Drawing.Point(21, 409);
            this.panSendMail.Name = "panSendMail";
            this.panSendMail.Size = new System.Drawing.Size(247, 61);
            this.panSendMail.TabIndex = 74;
            this.panSendMail.Visible = false;
            this.panSendMail.MouseLeave += new System.EventHandler(this.labWarning_MouseLeave);
            this.panSendMail.MouseHover += new System.EventHandler(this.panSendMail_MouseHover);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(150)))), ((int)(((byte)(252)))));
            this.label1.Location = new System.Drawing.Point(166, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 17);
            this.label1.TabIndex = 1;
            this.label1.Text = "重新发送";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            this.label1.MouseHover += new System.EventHandler(this.panSendMail_MouseHover);
            // 
            // laNoGetMail
            // 
            this.laNoGetMail.AutoSize = true;
            this.laNoGetMail.Image = global::ixvatro.torvenex.winform.Res.button.normal.warning;
            this.laNoGetMail.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.laNoGetMail.Location = new System.Drawing.Point(20, 16);
            this.laNoGetMail.Name = "laNoGetMail";
            this.laNoGetMail.Size = new System.Drawing.Size(120, 17);
            this.laNoGetMail.TabIndex = 0;
            this.laNoGetMail.Text = "    未收到激活邮件？";
            this.laNoGetMail.MouseHover += new System.EventHandler(this.panSendMail_MouseHover);
            // 
            // labUpdatePhone
            // 
            this.labUpdatePhone.AutoSize = true;
            this.labUpdatePhone.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labUpdatePhone.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(150)))), ((int)(((byte)(252)))));
            this.labUpdatePhone.Location = new System.Drawing.Point(389, 272);
            this.labUpdatePhone.Name = "labUpdatePhone";
            this.labUpdatePhone.Size = new System.Drawing.Size(32, 17);
            this.labUpdatePhone.TabIndex = 70;
            this.labUpdatePhone.Tag = "0";
            this.labUpdatePhone.Text = "更换";
            this.labUpdatePhone.Visible = false;
            this.labUpdatePhone.Click += new System.EventHandler(this.labUpdatePhone_Click);
            // 
            // labWarning
            // 
            this.labWarning.AutoSize = true;
            this.labWarning.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labWarning.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.labWarning.Image = global::ixvatro.torvenex.winform.Res.button.normal.warning;
            this.labWarning.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labWarning.Location = new System.Drawing.Point(234, 312);
            this.labWarning.Name = "labWarning";
            this.labWarning.Size = new System.Drawing.Size(60, 17);
            this.labWarning.TabIndex = 72;
            this.labWarning.Text = "    未激活";
            this.labWarning.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labWarning.Visible = false;
            this.labWarning.MouseLeave += new System.EventHandler(this.labWarning_MouseLeave);
            this.labWarning.MouseHover += new System.EventHandler(this.labWarning_MouseHover);
            // 
            // btnSaveEmail
            // 
            this.btnSaveEmail.AllowHover = false;
            this.btnSaveEmail.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(150)))), ((int)(((byte)(252)))));
            this.btnSaveEmail.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSaveEmail.FlatAppearance.BorderSize = 0;
            this.btnSaveEmail.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(142)))), ((int)(((byte)(239)))));
            this.btnSaveEmail.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveEmail.ForeColor = System.Drawing.Color.White;
            this.btnSaveEmail.Location = new System.Drawing.Point(307, 309);
            this.btnSaveEmail.Name = "btnSaveEmail";
            this.btnSaveEmail.Size = new System.Drawing.Size(72, 23);
            this.btnSaveEmail.TabIndex = 73;
            this.btnSaveEmail.Text = "保存";
            this.btnSaveEmail.UseVisualStyleBackColor = false;
            this.btnSaveEmail.Visible = false;
            this.btnSaveEmail.Click += new System.EventHandler(this.btnSaveEmail_Click);
            // 
            // labUpdateEmail
            // 
            this.labUpdateEmail.AutoSize = true;
            this.labUpdateEmail.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labUpdateEmail.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(150)))), ((int)(((byte)(252)))));
            this.labUpdateEmail.Location = new System.Drawing.Point(388, 312);
            this.labUpdateEmail.Name = "labUpdateEmail";
            this.labUpdateEmail.Size = new System.Drawing.Size(32, 17);
            this.labUpdateEmail.TabIndex = 71;
            this.labUpdateEmail.Tag = "0";
            this.labUpdateEmail.Text = "更换";
            this.labUpdateEmail.Visible = false;
            this.labUpdateEmail.Click += new System.EventHandler(this.labUpdateEmail_Click);
            // 
            // picMore
            // 
            this.picMore.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picMore.Location = new System.Drawing.Point(359, 78);
            this.picMore.Name = "picMore";
            this.picMore.Size = new System.Drawing.Size(20, 20);
            this.picMore.TabIndex = 67;
            this.picMore.TabStop = false;
            // 
            // txtAge
            // 
            this.txtAge.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtAge.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtAge.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.txtAge.Location = new System.Drawing.Point(101, 77);
            this.txtAge.MaxLength = 11;
            this.txtAge.Name = "txtAge";
            this.txtAge.Size = new System.Drawing.Size(279, 23);
            this.txtAge.TabIndex = 2;
            this.txtAge.Text = "男";
            this.txtAge.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtAge_KeyPress);
            // 
            // cmbAge
            // 
            this.cmbAge.AllowDrop = true;
            this.cmbAge.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cmbAge.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.cmbAge.FormattingEnabled = true;
            this.cmbAge.Location = new System.Drawing.Point(101, 76);
            this.cmbAge.MaxLength = 9;
            this.cmbAge.Name = "cmbAge";
            this.cmbAge.Size = new System.Drawing.Size(279, 25);
            this.cmbAge.TabIndex = 65;
            this.cmbAge.Visible = false;
            this.cmbAge.SelectedValueChanged += new System.EventHandler(this.cmbAge_SelectedValueChanged);
            // 
            // txtAccount
            // 
            this.txtAccount.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtAccount.Enabled = false;
            this.txtAccount.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtAccount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.txtAccount.Location = new System.Drawing.Point(103, 19);
            this.txtAccount.MaxLength = 100;
            this.txtAccount.Name = "txtAccount";
            this.txtAccount.Size = new System.Drawing.Size(327, 16);
            this.txtAccount.TabIndex = 62;
            this.txtAccount.Visible = false;
            // 
            // txtSpace
            // 
            this.txtSpace.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSpace.Enabled = false;
            this.txtSpace.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtSpace.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.txtSpace.Location = new System.Drawing.Point(103, 235);
            this.txtSpace.Name = "txtSpace";
            this.txtSpace.Size = new System.Drawing.Size(327, 16);
            this.txtSpace.TabIndex = 61;
            // 
            // txtPosition
            // 
            this.txtPosition.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtPosition.Enabled = false;
            this.txtPosition.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtPosition.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.txtPosition.Location = new System.Drawing.Point(103, 158);
            this.txtPosition.MaxLength = 11;
            this.txtPosition.Name = "txtPosition";
            this.txtPosition.Size = new System.Drawing.Size(327, 16);
            this.txtPosition.TabIndex = 60;
            // 
            // txtNo
            // 
            this.txtNo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtNo.Enabled = false;
            this.txtNo.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtNo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.txtNo.Location = new System.Drawing.Point(104, 196);
            this.txtNo.Name = "txtNo";
            this.txtNo.Size = new System.Drawing.Size(327, 16);
            this.txtNo.TabIndex = 59;
            // 
            // txtDept
            // 
            this.txtDept.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDept.Enabled = false;
            this.txtDept.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtDept.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.txtDept.Location = new System.Drawing.Point(103, 119);
            this.txtDept.MaxLength = 11;
            this.txtDept.Name = "txtDept";
            this.txtDept.Size = new System.Drawing.Size(327, 16);
            this.txtDept.TabIndex = 58;
            // 
            // lblPhone
            // 
            this.lblPhone.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblPhone.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.lblPhone.Location = new System.Drawing.Point(17, 273);
            this.lblPhone.Name = "lblPhone";
            this.lblPhone.Size = new System.Drawing.Size(82, 17);
            this.lblPhone.TabIndex = 57;
            this.lblPhone.Text = "手机：";
            this.lblPhone.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblEmail
            // 
            this.lblEmail.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblEmail.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.lblEmail.Location = new System.Drawing.Point(14, 312);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(85, 17);
            this.lblEmail.TabIndex = 56;
            this.lblEmail.Text = "邮箱：";
            this.lblEmail.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSpace
            // 
            this.lblSpace.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblSpace.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.lblSpace.Location = new System.Drawing.Point(17, 235);
            this.lblSpace.Name = "lblSpace";
            this.lblSpace.Size = new System.Drawing.Size(82, 17);
            this.lblSpace.TabIndex = 55;
            this.lblSpace.Text = "空间：";
            this.lblSpace.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblNo
            // 
            this.lblNo.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblNo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.lblNo.Location = new System.Drawing.Point(20, 196);
            this.lblNo.Name = "lblNo";
            this.lblNo.Size = new System.Drawing.Size(79, 17);
            this.lblNo.TabIndex = 54;
            this.lblNo.Text = "工号：";
            this.lblNo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUserName
            // 
            this.txtUserName.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtUserName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.txtUserName.Location = new System.Drawing.Point(101, 38);
            this.txtUserName.MaxLength = 120;
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(279, 23);
            this.txtUserName.TabIndex = 1;
            this.txtUserName.Text = "sd ";
            // 
            // lblUseName
            // 
            this.lblUseName.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblUseName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.lblUseName.Location = new System.Drawing.Point(21, 40);
            this.lblUseName.Name = "lblUseName";
            this.lblUseName.Size = new System.Drawing.Size(78, 17);
            this.lblUseName.TabIndex = 1;
            this.lblUseName.Text = "姓名：";
            this.lblUseName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblPosition
            // 
            this.lblPosition.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblPosition.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.lblPosition.Location = new System.Drawing.Point(17, 157);
            this.lblPosition.Name = "lblPosition";
            this.lblPosition.Size = new System.Drawing.Size(82, 17);
            this.lblPosition.TabIndex = 5;
            this.lblPosition.Text = "职位：";
            this.lblPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtEmail
            // 
            this.txtEmail.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtEmail.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.txtEmail.Location = new System.Drawing.Point(103, 309);
            this.txtEmail.MaxLength = 100;
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new System.Drawing.Size(203, 23);
            this.txtEmail.TabIndex = 6;
            // 
            // lblDept
            // 
            this.lblDept.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblDept.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.lblDept.Location = new System.Drawing.Point(3, 118);
            this.lblDept.Name = "lblDept";
            this.lblDept.Size = new System.Drawing.Size(96, 17);
            this.lblDept.TabIndex = 4;
            this.lblDept.Text = "部门：";
            this.lblDept.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPhone
            // 
            this.txtPhone.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtPhone.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.txtPhone.Location = new System.Drawing.Point(103, 270);
            this.txtPhone.MaxLength = 11;
            this.txtPhone.Name = "txtPhone";
            this.txtPhone.Size = new System.Drawing.Size(276, 23);
            this.txtPhone.TabIndex = 3;
            // 
            // lblAccount
            // 
            this.lblAccount.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblAccount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.lblAccount.Location = new System.Drawing.Point(17, 18);
            this.lblAccount.Name = "lblAccount";
            this.lblAccount.Size = new System.Drawing.Size(82, 17);
            this.lblAccount.TabIndex = 0;
            this.lblAccount.Text = "账号：";
            this.lblAccount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblAccount.Visible = false;
            // 
            // lblAge
            // 
            this.lblAge.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblAge.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.lblAge.Location = new System.Drawing.Point(17, 79);
            this.lblAge.Name = "lblAge";
            this.lblAge.Size = new System.Drawing.Size(82, 17);
            this.lblAge.TabIndex = 2;
            this.lblAge.Text = "性别：";
            this.lblAge.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // picClosed
            // 
            this.picClosed.Image = global::ixvatro.torvenex.winform.Res.button.normal.wclosed;
            this.picClosed.Location = new System.Drawing.Point(433, 1);
            this.picClosed.Name = "picClosed";
            this.picClosed.Size = new System.Drawing.Size(32, 28);
            this.picClosed.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picClosed.TabIndex = 9;
            this.picClosed.TabStop = false;
            this.picClosed.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picClosed_MouseClick);
            this.picClosed.MouseLeave += new System.EventHandler(this.picClosed_MouseLeave);
            this.picClosed.MouseHover += new System.EventHandler(this.picClosed_MouseHover);
            // 
            // picMin
            // 
            this.picMin.Image = global::ixvatro.torvenex.winform.Res.button.normal.wmin;
            this.picMin.Location = new System.Drawing.Point(401, 1);
            this.picMin.Name = "picMin";
            this.picMin.Size = new System.Drawing.Size(32, 28);
            this.picMin.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picMin.TabIndex = 8;
            this.picMin.TabStop = false;
            this.picMin.Visible = false;
            this.picMin.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox3_MouseClick);
            this.picMin.MouseLeave += new System.EventHandler(this.pictureBox3_MouseLeave);
            this.picMin.MouseHover += new System.EventHandler(this.pictureBox3_MouseHover);
            // 
            // FrmSettingP
            // 
            this.AcceptButton = this.butSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(150)))), ((int)(((byte)(252)))));
            this.ClientSize = new System.Drawing.Size(468, 580);
            this.Controls.Add(this.pelrafenPanel1);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.Name = "FrmSettingP";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.RootElement.ApplyShapeToControl = true;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "个人设置";
            this.pelrafenPanel1.ResumeLayout(false);
            this.pelrafenPanel1.PerformLayout();
            this.panelPic.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picTran)).EndInit();
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.panCountry.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCheck)).EndInit();
            this.panSendMail.ResumeLayout(false);
            this.panSendMail.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClosed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelContent;
        private PelrafenLabel lblUseName;
        private PelrafenLabel lblPosition;
        private PelrafenTextBox txtEmail;
        private PelrafenTextBox txtPhone;
        private PelrafenLabel lblAccount;
        private PelrafenLabel lblAge;
        private System.Windows.Forms.Button butSave;
        private System.Windows.Forms.PictureBox picMin;
        private System.Windows.Forms.PictureBox picClosed;
        private Telerik.WinControls.RadThemeManager radThemeManager1;
        private Telerik.WinControls.Themes.Windows8Theme windows8Theme1;
        private PelrafenTextBox txtUserName;
        private System.Windows.Forms.Label lblUserNameEx;
        private System.Windows.Forms.PictureBox picTran;
        private System.Windows.Forms.Panel panelPic;
        private Telerik.WinControls.Themes.Office2013LightTheme office2013LightTheme1;
        private System.Windows.Forms.Button btnEdit;
        private PelrafenLabel lblPhone;
        private PelrafenLabel lblEmail;
        private PelrafenLabel lblSpace;
        private PelrafenLabel lblNo;
        private PelrafenLabel lblDept;
        private PelrafenTextBox txtAccount;
        private PelrafenTextBox txtSpace;
        private PelrafenTextBox txtPosition;
        private PelrafenTextBox txtNo;
        private PelrafenTextBox txtDept;
        private System.Windows.Forms.ComboBox cmbAge;
        private System.Windows.Forms.PictureBox picMore;
        private PelrafenTextBox txtAge;
        private PelrafenPanel pelrafenPanel1;
        private PelrafenTextBox txtSign;
        private System.Windows.Forms.Label labUpdateEmail;
        private System.Windows.Forms.Label labUpdatePhone;
        private System.Windows.Forms.Label labWarning;
        private PelrafenOpreationButton btnSaveEmail;
        private System.Windows.Forms.Panel panSendMail;
        private System.Windows.Forms.Label laNoGetMail;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox picCheck;
        private System.Windows.Forms.TextBox txtCode;
        private System.Windows.Forms.TextBox txtPicCheck;
        private System.Windows.Forms.Button btnActivation;
        private System.Windows.Forms.Label laGetCheck;
        private System.Windows.Forms.Label laPhoneCode;
        private System.Windows.Forms.Panel panCountry;
        private CountryControl countryControl1;
        private System.Windows.Forms.TextBox textPhone;
        private System.Windows.Forms.Label lblUserName2;
    }
}
