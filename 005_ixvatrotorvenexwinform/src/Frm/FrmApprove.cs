/*
 * Collects an approver and an optional note for one file and submits a new approval request
 * through FileService. The approver is the first person returned by a personnel-picker dialog and
 * is kept in _approver until submit. Until someone is picked, the submit button only moves focus
 * back to the picker button. The dialog closes with OK only when the service call returns true. A
 * thrown error is logged and shown in the red label, and the dialog stays open for another try.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ixvatro.component;
using ixvatro.torvenex.domain.model.status;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;

namespace ixvatro.torvenex.winform.Frm
{
    /// <summary>
    /// 发起文件审批：选择审批人、填写申请说明。成功后 DialogResult 为 OK（文件进入审批锁定）
    /// </summary>
    public class FrmApprove : component.skin.RadSkinMain
    {
        private static String _ModuleName = "FrmApprove";
        private FileService _fileService = new FileService();
        private FileEntity _file;
        /// <summary>
        /// Null until the picker returns at least one person, and btnOk_Click refuses to submit
        /// while it is null. A later pick overwrites it.
        /// </summary>
        private GroupUserEntity _approver;

        public FrmApprove(FileEntity file)
        {
            _file = file;
            InitializeComponent();
            this.Icon = Res.logo.logoRes._public;
            panHead.BackColor = MyCache.SystemThemeColor;
            btnOk.BackColor = MyCache.SystemThemeColor;
            // The window caption and the header label share one localized string.
            this.Text = laTitle.Text = CultureHelper.GetValue("Approve");
            laFile.Text = CultureHelper.GetValue("FileName") + "：" + file.FileName;
            btnApprover.Text = CultureHelper.GetValue("Approver");
            laComment.Text = CultureHelper.GetValue("ApproveComment");
            btnOk.Text = CultureHelper.GetValue("Approve");
            btnCancel.Text = CultureHelper.GetValue("Cancel");
        }

        /// <summary>
        /// 选择审批人（取勾选的第一人）
        /// </summary>
        private void btnApprover_Click(object sender, EventArgs e)
        {
            FrmSelectPersonnelss select = new FrmSelectPersonnelss();
            // Both conditions must hold. Cancelling the picker or confirming with nobody checked
            // keeps the previous approver and label.
            if (select.ShowDialog() == DialogResult.OK && select.groupUserList.Count > 0)
            {
                _approver = select.groupUserList[0];
                laApprover.Text = _approver.name;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // No message is shown here; moving focus to the picker button is the only hint that an
            // approver is missing.
            if (_approver == null)
            {
                btnApprover.Focus();
                return;
            }
            try
            {
                // The finally block restores the cursor whether the call succeeds, returns false
                // or throws. A false result leaves the dialog open with no message.
                Cursor = Cursors.WaitCursor;
                // 新审批流 flowId 为 0，审批人进入待审批（1）
                if (_fileService.ApprovalFile(0, _approver.userId, _file.FileId, 1, DtoConverter.ToFileType(_file.FileType), txtComment.Text.Trim(), _file.shareId))
                {
                    this.DialogResult = DialogResult.OK;
                    Close();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Exception, _ModuleName, "发起审批失败：" + ex.Message);
                // The raw exception text goes to the log, while the label shows the text ErrInfo
                // maps it to.
                laErr.Text = ErrInfo.GetErrInfo(ex.Message);
                laErr.Visible = true;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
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
            this.laFile = new System.Windows.Forms.Label();
            this.btnApprover = new System.Windows.Forms.Button();
            this.laApprover = new System.Windows.Forms.Label();
            this.laComment = new System.Windows.Forms.Label();
            this.txtComment = new System.Windows.Forms.TextBox();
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
            this.panHead.Size = new System.Drawing.Size(400, 36);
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
            // laFile
            // 
            this.laFile.AutoEllipsis = true;
            this.laFile.ForeColor = System.Drawing.Color.FromArgb(54, 54, 54);
            this.laFile.Location = new System.Drawing.Point(20, 48);
            this.laFile.Name = "laFile";
            this.laFile.Size = new System.Drawing.Size(360, 20);
            // 
            // btnApprover
            // 
            this.btnApprover.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnApprover.Location = new System.Drawing.Point(20, 76);
            this.btnApprover.Name = "btnApprover";
            this.btnApprover.Size = new System.Drawing.Size(100, 28);
            this.btnApprover.TabIndex = 0;
            this.btnApprover.Click += new System.EventHandler(this.btnApprover_Click);
            // 
            // laApprover
            // 
            this.laApprover.ForeColor = System.Drawing.Color.FromArgb(54, 54, 54);
            this.laApprover.Location = new System.Drawing.Point(130, 81);
            this.laApprover.Name = "laApprover";
            this.laApprover.Size = new System.Drawing.Size(250, 20);
            // 
            // laComment
            // 
            this.laComment.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.laComment.Location = new System.Drawing.Point(20, 114);
            this.laComment.Name = "laComment";
            this.laComment.Size = new System.Drawing.Size(360, 20);
            // 
            // txtComment
            // 
            this.txtComment.Location = new System.Drawing.Point(20, 136);
            this.txtComment.MaxLength = 500;
            this.txtComment.Multiline = true;
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(360, 90);
            this.txtComment.TabIndex = 1;
            // 
            // laErr
            // 
            this.laErr.ForeColor = System.Drawing.Color.FromArgb(242, 48, 48);
            this.laErr.Location = new System.Drawing.Point(20, 232);
            this.laErr.Name = "laErr";
            this.laErr.Size = new System.Drawing.Size(360, 20);
            this.laErr.Visible = false;
            // 
            // btnOk
            // 
            this.btnOk.FlatAppearance.BorderSize = 0;
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.ForeColor = System.Drawing.Color.White;
            this.btnOk.Location = new System.Drawing.Point(190, 260);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(90, 30);
            this.btnOk.TabIndex = 2;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location = new System.Drawing.Point(290, 260);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 30);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FrmApprove
            // 
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(400, 305);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.laErr);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.laComment);
            this.Controls.Add(this.laApprover);
            this.Controls.Add(this.btnApprover);
            this.Controls.Add(this.laFile);
            this.Controls.Add(this.panHead);
            this.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "FrmApprove";
            this.RootElement.ApplyShapeToControl = true;
            this.ShowInTaskbar = false;
            this.panHead.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panHead;
        private System.Windows.Forms.Label laTitle;
        private System.Windows.Forms.Label laFile;
        private System.Windows.Forms.Button btnApprover;
        private System.Windows.Forms.Label laApprover;
        private System.Windows.Forms.Label laComment;
        private System.Windows.Forms.TextBox txtComment;
        private System.Windows.Forms.Label laErr;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
