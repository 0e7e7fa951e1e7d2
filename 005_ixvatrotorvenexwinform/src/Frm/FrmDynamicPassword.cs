/*
 * A dialog collects a six-digit dynamic password, one digit per text box, and checks it for a
 * given user id through the business operator's CkDynamicpwd. All six boxes share one KeyPress
 * handler, which moves the cursor index inptTextNum forward or back and refocuses through
 * TextNumFocus. Backspace clears a box through TextNumEmpty. The validate button joins the six
 * digits and calls the check: success sets _IsCkClose and closes the form, while a failure or
 * exception shows a localized message. When bindAuth is false, a header with a link to the web
 * site is shown.
 */
using ixvatro.component;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.core;
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace ixvatro.torvenex.winform.Frm
{
    public class FrmDynamicPassword : component.skin.RadSkinMain
    {

        /// <summary>
        /// Static, so every instance of this form shares one operator object.
        /// </summary>
        private static BaseOpreator _opreatorDoc = BaseOpreator.CIOpreatorFLogic(); //业务操作对象
        /// <summary>
        /// Passed with the entered code to CkDynamicpwd.
        /// </summary>
        long _UserId;
        /// <summary>
        /// LoadControlsText must run after InitializeComponent because it writes to controls
        /// created there; bindAuth is read later in the Load handler.
        /// </summary>
        public FrmDynamicPassword( long userId,bool bindAuth)
        {
            InitializeComponent();
            LoadControlsText();
            _UserId = userId;
            _bindAuth = bindAuth;
        }
       

        private void FrmDynamicPassword_Load(object sender, EventArgs e)
        {
            // The header with the binding hint and link appears only when bindAuth was false.
            panHead.Visible = !_bindAuth; 
        }

        private void LoadControlsText() {
            this.Icon = new System.Drawing.Icon(MyCache.sysIconPath);            
            laDynamicPassword.Text = CultureHelper.GetValue("DynamicPassword");
            this.btnCk.Text = CultureHelper.GetValue("Validate");
            laReturn.Text = CultureHelper.GetValue("Returnkey");
            laGoBand.Text = CultureHelper.GetValue("ToBind");     
            pelrafenLabel1.Text = CultureHelper.GetValue("OpenDynamic");

        }


        /// <summary>
        /// One-based index of the digit box that should hold focus, from 1 to 6; TextNumEmpty can
        /// briefly raise it to 7, which the backspace branch then undoes.
        /// </summary>
        int inptTextNum = 1;
        private void textNum_Click(object sender, EventArgs e)
        {
            TextNumFocus();
        }

        private void FrmDynamicPassword_Shown(object sender, EventArgs e)
        {
            TextNumFocus();
        }

        private void textNum1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Non-digit keys are swallowed by setting Handled; backspace also clears a box and
            // steps the cursor back, never below 1.
            if (e.KeyChar < '0' || e.KeyChar > '9')
            {
                if (e.KeyChar.Equals('\b'))
                {
                    TextNumEmpty();
                    if (inptTextNum > 1)
                    {
                        inptTextNum--;
                    }
                    TextNumFocus();
                }
                e.Handled = true;
                return;
            }
            // A digit is left unhandled so the box keeps it; the cursor advances but stays at 6,
            // so for example a digit typed while inptTextNum is 2 moves focus to box 3.
            if (inptTextNum < 6)
            {
                inptTextNum++;
            }
            TextNumFocus();
        }

        /// <summary>
        /// 获取焦点
        /// </summary>
        private void TextNumFocus()
        {
            switch (inptTextNum)
            {
                case 1:
                    textNum1.Focus();
                    break;
                case 2:
                    textNum2.Focus();
                    break;
                case 3:
                    textNum3.Focus();
                    break;
                case 4:
                    textNum4.Focus();
                    break;
                case 5:
                    textNum5.Focus();
                    break;
                case 6:
                    textNum6.Focus();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 输入框清空当前
        /// </summary>
        private void TextNumEmpty()
        {
            // The cursor already sits past the last filled box, so most cases clear the previous
            // box: with inptTextNum 3, textNum2 is cleared, then the caller decrements to 2 and
            // focuses textNum2. Cases 1 and 2 both clear textNum1.
            switch (inptTextNum)
            {
                case 1:
                    textNum1.Text = string.Empty;
                    break;
                case 2:
                    textNum1.Text = string.Empty;
                    break;
                case 3:
                    textNum2.Text = string.Empty;
                    break;
                case 4:
                    textNum3.Text = string.Empty;
                    break;
                case 5:
                    textNum4.Text = string.Empty;
                    break;
                case 6:
                    if (!string.IsNullOrEmpty(textNum6.Text))
                    {
                        textNum6.Text = string.Empty;
                        // Raising the index to 7 cancels the decrement in the KeyPress handler, so
                        // the cursor stays on box 6 after its own digit is cleared.
                        inptTextNum++;
                    }
                    else
                    {
                        textNum5.Text = string.Empty;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Set to true only after successful validation, so a caller can tell success apart from
        /// closing through the return label.
        /// </summary>
        public bool _IsCkClose = false;

        /// <summary>
        /// 验证动态密码
        /// </summary>
        private void btnCk_Click(object sender, EventArgs e)
        {
            string intNum = string.Empty;
            try
            {
                // All six boxes must be filled; otherwise the InputDynamicPassword message is
                // shown.
                if (!string.IsNullOrEmpty(textNum1.Text) && !string.IsNullOrEmpty(textNum2.Text)
                    && !string.IsNullOrEmpty(textNum3.Text) && !string.IsNullOrEmpty(textNum4.Text)
                    && !string.IsNullOrEmpty(textNum5.Text) && !string.IsNullOrEmpty(textNum6.Text))
                {
                    intNum = textNum1.Text + textNum2.Text + textNum3.Text + textNum4.Text + textNum5.Text + textNum6.Text;

                    // Convert.ToInt32 drops leading zeros, so "012345" is passed as 12345; a
                    // conversion exception falls to the catch and shows Error500.
                    if (_opreatorDoc.CkDynamicpwd(Convert.ToInt32(intNum), _UserId))
                    {
                        _IsCkClose = true;
                        Close();
                    }
                    else
                    {
                        ShowErrInfo("DynamicPasswordError");
                    }
                }
                else
                {
                    ShowErrInfo("InputDynamicPassword");
                }
            }
            catch (Exception ex)
            {
                string errCode = string.Empty;
                // Known exception messages map to culture keys, and any other message maps to
                // Error500; the raw message is logged either way.
                switch (ex.Message)
                {
                    case "errorServerNotBindSecret":
                        errCode = "SecretKey";//请检查动态密令绑定情况
                        break;
                    case "errorDynamicpwd":
                        errCode = "DynamicPasswordError";//动态密码错误
                        break;
                    case "errorGetClockTime":
                        errCode = "errorGetClockTime";
                        break;
                    default:
                        errCode = "Error500";
                        break;
                }
                ShowErrInfo(errCode);
                LogHelper.WriterLog(LogHelper.LogType.WINDOWSCLIENT, "FrmDynamicPassword_btnCk_Click", "动态密码验证异常：" + ex.Message);
            }
        }

        /// <summary>
        /// 显示异常信息
        /// </summary>
        /// <param name="errCode"></param>
        private void ShowErrInfo(string errCode) {
            // An empty code changes nothing; the label starts hidden and, in this form, is only
            // ever shown.
            if (!string.IsNullOrEmpty(errCode))
            {
                laShowErroInfo.Visible = true;
                laShowErroInfo.Text = CultureHelper.GetValue(errCode);
            }            
        }

        /// <summary>
        /// On a single click, mouse capture is released and a WM_SYSCOMMAND move message is sent,
        /// so the window can be dragged from any control wired to this handler; errors are ignored.
        /// </summary>
        public void HeaderPanel_Move(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Clicks == 1)
                {
                    component.skin.Win32.ReleaseCapture();
                    component.skin.Win32.SendMessage(this.FindForm().Handle, 0x112, 0xf012, 0);
                }
            }
            catch { }
        }

        private bool _bindAuth;

        private void laReturn_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void laGoBand_Click(object sender, EventArgs e)
        {
            try
            {
                // EnableHTTPS is used directly as the URL scheme; Process.Start opens the address
                // with the system's default handler, and any failure is ignored.
                Process.Start(domain.DomainCache.EnableHTTPS + "://"+ domain.DomainCache.ServerName);
            }
            catch (Exception) { }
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

        /// <summary>
        /// Each digit box sits in a 36-pixel bordered panel with MaxLength 1 and TabStop off, so
        /// focus moves only through TextNumFocus; btnCk is the AcceptButton, so Enter runs
        /// validation.
        /// </summary>
        private void InitializeComponent()
        {
            this.laDynamicPassword = new System.Windows.Forms.Label();
            this.textNum1 = new System.Windows.Forms.TextBox();
            this.pelrafenPanel1 = new component.Contorl.CustomControl.PelrafenPanel();
            this.pelrafenPanel2 = new component.Contorl.CustomControl.PelrafenPanel();
            this.textNum2 = new System.Windows.Forms.TextBox();
            this.pelrafenPanel3 = new component.Contorl.CustomControl.PelrafenPanel();
            this.textNum3 = new System.Windows.Forms.TextBox();
            this.pelrafenPanel4 = new component.Contorl.CustomControl.PelrafenPanel();
            this.textNum4 = new System.Windows.Forms.TextBox();
            this.pelrafenPanel5 = new component.Contorl.CustomControl.PelrafenPanel();
            this.textNum5 = new System.Windows.Forms.TextBox();
            this.pelrafenPanel6 = new component.Contorl.CustomControl.PelrafenPanel();
            this.textNum6 = new System.Windows.Forms.TextBox();
            this.laShowErroInfo = new System.Windows.Forms.Label();
            this.btnCk = new component.PelrafenOpreationButton();
            this.laReturn = new System.Windows.Forms.Label();
            this.pelrafenPanel7 = new component.Contorl.CustomControl.PelrafenPanel();
            this.panHead = new component.Contorl.CustomControl.PelrafenPanel();
            this.laGoBand = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.pelrafenLabel1 = new component.PelrafenLabel();
            this.pelrafenPanel1.SuspendLayout();
            this.pelrafenPanel2.SuspendLayout();
            this.pelrafenPanel3.SuspendLayout();
            this.pelrafenPanel4.SuspendLayout();
            this.pelrafenPanel5.SuspendLayout();
            this.pelrafenPanel6.SuspendLayout();
            this.pelrafenPanel7.SuspendLayout();
            this.panHead.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // laDynamicPassword
            // 
            this.laDynamicPassword.Font = new System.Drawing.Font("微软雅黑", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.laDynamicPassword.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.laDynamicPassword.Location = new System.Drawing.Point(12, 108);
            this.laDynamicPassword.Name = "laDynamicPassword";
            this.laDynamicPassword.Size = new System.Drawing.Size(356, 27);
            this.laDynamicPassword.TabIndex = 0;
            this.laDynamicPassword.Text = "请输入动态密码";
            this.laDynamicPassword.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.laDynamicPassword.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HeaderPanel_Move);
            // 
            // textNum1
            // 
            this.textNum1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textNum1.Font = new System.Drawing.Font("微软雅黑", 23F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.textNum1.ForeColor = System.Drawing.Color.FromArgb(111, 111, 111);
            this.textNum1.Location = new System.Drawing.Point(2, 3);
            this.textNum1.Margin = new System.Windows.Forms.Padding(0);
            this.textNum1.MaxLength = 1;
            this.textNum1.Name = "textNum1";
            this.textNum1.Size = new System.Drawing.Size(32, 31);
            this.textNum1.TabIndex = 1;
            this.textNum1.TabStop = false;
            this.textNum1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textNum1.Click += new System.EventHandler(this.textNum_Click);
            this.textNum1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textNum1_KeyPress);
            // 
            // pelrafenPanel1
            // 
            this.pelrafenPanel1.BackColor = System.Drawing.Color.Transparent;
            this.pelrafenPanel1.BorderBottomWith = 1;
            this.pelrafenPanel1.borderColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.pelrafenPanel1.BorderLeftWith = 1;
            this.pelrafenPanel1.BorderRightWith = 1;
            this.pelrafenPanel1.BorderToptWith = 1;
            this.pelrafenPanel1.Controls.Add(this.textNum1);
            this.pelrafenPanel1.Location = new System.Drawing.Point(46, 183);
            this.pelrafenPanel1.Name = "pelrafenPanel1";
            this.pelrafenPanel1.Size = new System.Drawing.Size(36, 36);
            this.pelrafenPanel1.TabIndex = 2;
            // 
            // pelrafenPanel2
            // 
            this.pelrafenPanel2.BackColor = System.Drawing.Color.Transparent;
            this.pelrafenPanel2.BorderBottomWith = 1;
            this.pelrafenPanel2.borderColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.pelrafenPanel2.BorderLeftWith = 1;
            this.pelrafenPanel2.BorderRightWith = 1;
            this.pelrafenPanel2.BorderToptWith = 1;
            this.pelrafenPanel2.Controls.Add(this.textNum2);
            this.pelrafenPanel2.Location = new System.Drawing.Point(96, 183);
            this.pelrafenPanel2.Name = "pelrafenPanel2";
            this.pelrafenPanel2.Size = new System.Drawing.Size(36, 36);
            this.pelrafenPanel2.TabIndex = 3;
            // 
            // textNum2
            // 
            this.textNum2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textNum2.Font = new System.Drawing.Font("微软雅黑", 23F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.textNum2.ForeColor = System.Drawing.Color.FromArgb(111, 111, 111);
            this.textNum2.Location = new System.Drawing.Point(2, 3);
            this.textNum2.MaxLength = 1;
            this.textNum2.Name = "textNum2";
            this.textNum2.Size = new System.Drawing.Size(32, 31);
            this.textNum2.TabIndex = 1;
            this.textNum2.TabStop = false;
            this.textNum2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textNum2.Click += new System.EventHandler(this.textNum_Click);
            this.textNum2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textNum1_KeyPress);
            // 
            // pelrafenPanel3
            // 
            this.pelrafenPanel3.BackColor = System.Drawing.Color.Transparent;
            this.pelrafenPanel3.BorderBottomWith = 1;
            this.pelrafenPanel3.borderColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.pelrafenPanel3.BorderLeftWith = 1;
            this.pelrafenPanel3.BorderRightWith = 1;
            this.pelrafenPanel3.BorderToptWith = 1;
            this.pelrafenPanel3.Controls.Add(this.textNum3);
            this.pelrafenPanel3.Location = new System.Drawing.Point(147, 183);
            this.pelrafenPanel3.Name = "pelrafenPanel3";
            this.pelrafenPanel3.Size = new System.Drawing.Size(36, 36);
            this.pelrafenPanel3.TabIndex = 3;
            // 
            // textNum3
            // 
            this.textNum3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textNum3.Font = new System.Drawing.Font("微软雅黑", 23F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.textNum3.ForeColor = System.Drawing.Color.FromArgb(111, 111, 111);
            this.textNum3.Location = new System.Drawing.Point(2, 3);
            this.textNum3.MaxLength = 1;
            this.textNum3.Name = "textNum3";
            this.textNum3.Size = new System.Drawing.Size(32, 31);
            this.textNum3.TabIndex = 1;
            this.textNum3.TabStop = false;
            this.textNum3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textNum3.Click += new System.EventHandler(this.textNum_Click);
            this.textNum3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textNum1_KeyPress);
            // 
            // pelrafenPanel4
            // 
            this.pelrafenPanel4.BackColor = System.Drawing.Color.Transparent;
            this.pelrafenPanel4.BorderBottomWith = 1;
            this.pelrafenPanel4.borderColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.pelrafenPanel4.BorderLeftWith = 1;
            this.pelrafenPanel4.BorderRightWith = 1;
            this.pelrafenPanel4.BorderToptWith = 1;
            this.pelrafenPanel4.Controls.Add(this.textNum4);
            this.pelrafenPanel4.Location = new System.Drawing.Point(197, 183);
            this.pelrafenPanel4.Name = "pelrafenPanel4";
            this.pelrafenPanel4.Size = new System.Drawing.Size(36, 36);
            this.pelrafenPanel4.TabIndex = 3;
            // 
            // textNum4
            // 
            this.textNum4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textNum4.Font = new System.Drawing.Font("微软雅黑", 23F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.textNum4.ForeColor = System.Drawing.Color.FromArgb(111, 111, 111);
            this.textNum4.Location = new System.Drawing.Point(2, 3);
            this.textNum4.MaxLength = 1;
            this.textNum4.Name = "textNum4";
            this.textNum4.Size = new System.Drawing.Size(32, 31);
            this.textNum4.TabIndex = 1;
            this.textNum4.TabStop = false;
            this.textNum4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textNum4.Click += new System.EventHandler(this.textNum_Click);
            this.textNum4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textNum1_KeyPress);
            // 
            // pelrafenPanel5
            // 
            this.pelrafenPanel5.BackColor = System.Drawing.Color.Transparent;
            this.pelrafenPanel5.BorderBottomWith = 1;
            this.pelrafenPanel5.borderColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.pelrafenPanel5.BorderLeftWith = 1;
            this.pelrafenPanel5.BorderRightWith = 1;
            this.pelrafenPanel5.BorderToptWith = 1;
            this.pelrafenPanel5.Controls.Add(this.textNum5);
            this.pelrafenPanel5.Location = new System.Drawing.Point(248, 183);
            this.pelrafenPanel5.Name = "pelrafenPanel5";
            this.pelrafenPanel5.Size = new System.Drawing.Size(36, 36);
            this.pelrafenPanel5.TabIndex = 3;
            // 
            // textNum5
            // 
            this.textNum5.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textNum5.Font = new System.Drawing.Font("微软雅黑", 23F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.textNum5.ForeColor = System.Drawing.Color.FromArgb(111, 111, 111);
            this.textNum5.Location = new System.Drawing.Point(2, 3);
            this.textNum5.MaxLength = 1;
            this.textNum5.Name = "textNum5";
            this.textNum5.Size = new System.Drawing.Size(32, 31);
            this.textNum5.TabIndex = 1;
            this.textNum5.TabStop = false;
            this.textNum5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textNum5.Click += new System.EventHandler(this.textNum_Click);
            this.textNum5.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textNum1_KeyPress);
            // 
            // pelrafenPanel6
            // 
            this.pelrafenPanel6.BackColor = System.Drawing.Color.Transparent;
            this.pelrafenPanel6.BorderBottomWith = 1;
            this.pelrafenPanel6.borderColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.pelrafenPanel6.BorderLeftWith = 1;
            this.pelrafenPanel6.BorderRightWith = 1;
            this.pelrafenPanel6.BorderToptWith = 1;
            this.pelrafenPanel6.Controls.Add(this.textNum6);
            this.pelrafenPanel6.Location = new System.Drawing.Point(299, 183);
            this.pelrafenPanel6.Name = "pelrafenPanel6";
            this.pelrafenPanel6.Size = new System.Drawing.Size(36, 36);
            this.pelrafenPanel6.TabIndex = 4;
            // 
            // textNum6
            // 
            this.textNum6.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textNum6.Font = new System.Drawing.Font("微软雅黑", 23F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.textNum6.ForeColor = System.Drawing.Color.FromArgb(111, 111, 111);
            this.textNum6.Location = new System.Drawing.Point(2, 3);
            this.textNum6.MaxLength = 1;
            this.textNum6.Name = "textNum6";
            this.textNum6.Size = new System.Drawing.Size(32, 31);
            this.textNum6.TabIndex = 1;
            this.textNum6.TabStop = false;
            this.textNum6.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textNum6.Click += new System.EventHandler(this.textNum_Click);
            this.textNum6.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textNum1_KeyPress);
            // 
            // laShowErroInfo
            // 
            this.laShowErroInfo.ForeColor = System.Drawing.Color.FromArgb(242, 48, 48);
            this.laShowErroInfo.Location = new System.Drawing.Point(22, 241);
            this.laShowErroInfo.Name = "laShowErroInfo";
            this.laShowErroInfo.Size = new System.Drawing.Size(334, 20);
            this.laShowErroInfo.TabIndex = 5;
            this.laShowErroInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.laShowErroInfo.Visible = false;
            this.laShowErroInfo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HeaderPanel_Move);
            // 
            // btnCk
            // 
            this.btnCk.AllowHover = false;
            this.btnCk.BackColor = System.Drawing.Color.FromArgb(0, 150, 253);
            this.btnCk.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCk.FlatAppearance.BorderSize = 0;
            this.btnCk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 142, 239);
            this.btnCk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCk.Font = new System.Drawing.Font("微软雅黑", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnCk.ForeColor = System.Drawing.Color.White;
            this.btnCk.Location = new System.Drawing.Point(35, 297);
            this.btnCk.Name = "btnCk";
            this.btnCk.Size = new System.Drawing.Size(310, 40);
            this.btnCk.TabIndex = 7;
            this.btnCk.Text = "验证";
            this.btnCk.UseVisualStyleBackColor = false;
            this.btnCk.Click += new System.EventHandler(this.btnCk_Click);
            // 
            // laReturn
            // 
            this.laReturn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.laReturn.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.laReturn.Location = new System.Drawing.Point(133, 436);
            this.laReturn.Name = "laReturn";
            this.laReturn.Size = new System.Drawing.Size(118, 22);
            this.laReturn.TabIndex = 8;
            this.laReturn.Text = "返回";
            this.laReturn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.laReturn.Click += new System.EventHandler(this.laReturn_Click);
            // 
            // pelrafenPanel7
            // 
            this.pelrafenPanel7.BackColor = System.Drawing.Color.Transparent;
            this.pelrafenPanel7.BorderBottomWith = 0;
            this.pelrafenPanel7.borderColor = System.Drawing.Color.FromArgb(235, 235, 235);
            this.pelrafenPanel7.BorderLeftWith = 0;
            this.pelrafenPanel7.BorderRightWith = 0;
            this.pelrafenPanel7.BorderToptWith = 0;
            this.pelrafenPanel7.Controls.Add(this.panHead);
            this.pelrafenPanel7.Controls.Add(this.btnCk);
            this.pelrafenPanel7.Controls.Add(this.laReturn);
            this.pelrafenPanel7.Controls.Add(this.pelrafenPanel6);
            this.pelrafenPanel7.Controls.Add(this.pelrafenPanel2);
            this.pelrafenPanel7.Controls.Add(this.laDynamicPassword);
            this.pelrafenPanel7.Controls.Add(this.pelrafenPanel3);
            this.pelrafenPanel7.Controls.Add(this.pelrafenPanel4);
            this.pelrafenPanel7.Controls.Add(this.laShowErroInfo);
            this.pelrafenPanel7.Controls.Add(this.pelrafenPanel1);
            this.pelrafenPanel7.Controls.Add(this.pelrafenPanel5);
            this.pelrafenPanel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pelrafenPanel7.Location = new System.Drawing.Point(0, 0);
            this.pelrafenPanel7.Name = "pelrafenPanel7";
            this.pelrafenPanel7.Size = new System.Drawing.Size(380, 480);
            this.pelrafenPanel7.TabIndex = 9;
            this.pelrafenPanel7.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HeaderPanel_Move);
            // 
            // panHead
            // 
            this.panHead.BackColor = System.Drawing.Color.Black;
            this.panHead.BorderBottomWith = 0;
            this.panHead.borderColor = System.Drawing.Color.White;
            this.panHead.BorderLeftWith = 0;
            this.panHead.BorderRightWith = 0;
            this.panHead.BorderToptWith = 0;
            this.panHead.Controls.Add(this.laGoBand);
            this.panHead.Controls.Add(this.flowLayoutPanel1);
            this.panHead.Dock = System.Windows.Forms.DockStyle.Top;
            this.panHead.Location = new System.Drawing.Point(0, 0);
            this.panHead.Margin = new System.Windows.Forms.Padding(0);
            this.panHead.Name = "panHead";
            this.panHead.Size = new System.Drawing.Size(380, 70);
            this.panHead.TabIndex = 9;
            this.panHead.Visible = false;
            this.panHead.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HeaderPanel_Move);
            // 
            // laGoBand
            // 
            this.laGoBand.BackColor = System.Drawing.Color.Black;
            this.laGoBand.Cursor = System.Windows.Forms.Cursors.Hand;
            this.laGoBand.ForeColor = System.Drawing.Color.FromArgb(23, 147, 243);
            this.laGoBand.Location = new System.Drawing.Point(280, 45);
            this.laGoBand.Name = "laGoBand";
            this.laGoBand.Size = new System.Drawing.Size(90, 17);
            this.laGoBand.TabIndex = 10;
            this.laGoBand.Text = "去绑定";
            this.laGoBand.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.laGoBand.Click += new System.EventHandler(this.laGoBand_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.pelrafenLabel1);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(374, 64);
            this.flowLayoutPanel1.TabIndex = 0;
            this.flowLayoutPanel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HeaderPanel_Move);
            // 
            // pelrafenLabel1
            // 
            this.pelrafenLabel1.AutoSize = true;
            this.pelrafenLabel1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.pelrafenLabel1.ForeColor = System.Drawing.Color.White;
            this.pelrafenLabel1.Location = new System.Drawing.Point(6, 8);
            this.pelrafenLabel1.Margin = new System.Windows.Forms.Padding(6, 8, 3, 0);
            this.pelrafenLabel1.Name = "pelrafenLabel1";
            this.pelrafenLabel1.Size = new System.Drawing.Size(356, 34);
            this.pelrafenLabel1.TabIndex = 0;
            this.pelrafenLabel1.Text = "管理员已为您开启动态密码功能，请先登录网页端绑定燕麦密令获取动态密码";
            this.pelrafenLabel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HeaderPanel_Move);
            // 
            // FrmDynamicPassword
            // 
            this.AcceptButton = this.btnCk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(380, 480);
            this.Controls.Add(this.pelrafenPanel7);
            this.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "FrmDynamicPassword";
            this.RootElement.ApplyShapeToControl = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FrmDynamicPassword";
            this.Load += new System.EventHandler(this.FrmDynamicPassword_Load);
            this.Shown += new System.EventHandler(this.FrmDynamicPassword_Shown);
            this.pelrafenPanel1.ResumeLayout(false);
            this.pelrafenPanel1.PerformLayout();
            this.pelrafenPanel2.ResumeLayout(false);
            this.pelrafenPanel2.PerformLayout();
            this.pelrafenPanel3.ResumeLayout(false);
            this.pelrafenPanel3.PerformLayout();
            this.pelrafenPanel4.ResumeLayout(false);
            this.pelrafenPanel4.PerformLayout();
            this.pelrafenPanel5.ResumeLayout(false);
            this.pelrafenPanel5.PerformLayout();
            this.pelrafenPanel6.ResumeLayout(false);
            this.pelrafenPanel6.PerformLayout();
            this.pelrafenPanel7.ResumeLayout(false);
            this.panHead.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label laDynamicPassword;
        private System.Windows.Forms.TextBox textNum1;
        private component.Contorl.CustomControl.PelrafenPanel pelrafenPanel1;
        private component.Contorl.CustomControl.PelrafenPanel pelrafenPanel2;
        private System.Windows.Forms.TextBox textNum2;
        private component.Contorl.CustomControl.PelrafenPanel pelrafenPanel3;
        private System.Windows.Forms.TextBox textNum3;
        private component.Contorl.CustomControl.PelrafenPanel pelrafenPanel4;
        private System.Windows.Forms.TextBox textNum4;
        private component.Contorl.CustomControl.PelrafenPanel pelrafenPanel5;
        private System.Windows.Forms.TextBox textNum5;
        private component.Contorl.CustomControl.PelrafenPanel pelrafenPanel6;
        private System.Windows.Forms.TextBox textNum6;
        /// <summary>
        /// Hidden until ShowErrInfo first sets its text.
        /// </summary>
        private System.Windows.Forms.Label laShowErroInfo;
        private component.PelrafenOpreationButton btnCk;
        private System.Windows.Forms.Label laReturn;
        private component.Contorl.CustomControl.PelrafenPanel pelrafenPanel7;
        private component.Contorl.CustomControl.PelrafenPanel panHead;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private component.PelrafenLabel pelrafenLabel1;
        private System.Windows.Forms.Label laGoBand;
    }
}
