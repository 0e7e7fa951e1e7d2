/*
 * Shows one approval flow, with a header and one row per approver, and lets the current user act
 * on it according to their role. LoadData rebuilds every control from _flow. Approval submits a
 * status through FileService; on success it refetches the flow by id, clears the comment and calls
 * LoadData again, so the visible buttons always match the refreshed state. A static _instance
 * points at the most recently constructed window: CIApproveDetail closes it, and FormClosed clears
 * it only while it still points at the closing form. statusChange tells the opener whether any
 * submission succeeded.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.model.status;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.core;

namespace ixvatro.torvenex.winform.Frm
{
    /// <summary>
    /// 审批详情：审批流信息与各审批人意见，当前待审批人可通过、转下一审批人或驳回，
    /// 发起人可取消审批，可下载审批文件。双击审批记录查看意见与附件
    /// </summary>
    public class FrmApproveDetail : component.skin.RadSkinMain
    {
        private static String _ModuleName = "FrmApproveDetail";

        /// <summary>
        /// 审批文件加入下载队列后通知传输列表
        /// </summary>
        public static event PelrafenDelegate.NotifyAddDownloadTranQueenHandler NotifyAddDownloadTranQueenEvent;

        /// <summary>
        /// 同一时间只保留一个详情窗口
        /// </summary>
        private static FrmApproveDetail _instance;

        private static readonly BaseOpreator _opreatorDoc = BaseOpreator.CIOpreatorFLogic();
        private FileService _fileService = new FileService();
        /// <summary>
        /// Replaced as a whole after each successful submission, so later reads see the refetched
        /// flow.
        /// </summary>
        private FlowDTO _flow;

        /// <summary>
        /// 本窗口中审批状态已改变
        /// </summary>
        public bool statusChange { get; private set; }

        /// <summary>
        /// 关闭已打开的审批详情窗口
        /// </summary>
        public static void CIApproveDetail()
        {
            // The IsDisposed check avoids closing a form that is already torn down. The reference
            // is cleared in every case.
            if (_instance != null && !_instance.IsDisposed)
            {
                _instance.Close();
            }
            _instance = null;
        }

        public FrmApproveDetail(FlowDTO flow)
        {
            _flow = flow;
            // Set before InitializeComponent, so the newest window becomes the one CIApproveDetail
            // closes. An earlier window is not closed here.
            _instance = this;
            InitializeComponent();
            this.Icon = Res.logo.logoRes._public;
            panHead.BackColor = MyCache.SystemThemeColor;
            btnAccept.BackColor = MyCache.SystemThemeColor;
            this.Text = laTitle.Text = CultureHelper.GetValue("ViewDetails");
            colApprover.Text = CultureHelper.GetValue("Approver");
            colStatus.Text = CultureHelper.GetValue("Status");
            colComment.Text = CultureHelper.GetValue("ApproveComment");
            colTime.Text = CultureHelper.GetValue("OpreationDt");
            btnDownload.Text = CultureHelper.GetValue("Download");
            btnAccept.Text = CultureHelper.GetValue("ApprovePass");
            btnNext.Text = CultureHelper.GetValue("NextApprover");
            btnReject.Text = CultureHelper.GetValue("Reject");
            btnCancelApprove.Text = CultureHelper.GetValue("RevokeApprove");
            // Runs last, after the column captions are localized, so the first render uses them.
            LoadData();
        }

        private void LoadData()
        {
            // Builds three lines: code and file name; originator and application date; then the
            // flow comment. createTime is converted by JavaDateToLocaTime before formatting.
            laInfo.Text = string.Format("{0}  {1}\r\n{2}：{3}    {4}：{5}\r\n{6}",
                _flow.code, _flow.fileName,
                CultureHelper.GetValue("Originator"), _flow.createrName,
                CultureHelper.GetValue("ApplicationDate"), DateHelper.JavaDateToLocaTime(_flow.createTime).ToString("yyyy/MM/dd HH:mm"),
                _flow.comment);
            // Clearing first keeps repeated calls after each submission from duplicating rows.
            lvApprovals.Items.Clear();
            if (_flow.approvals != null)
            {
                foreach (ApprovalDTO approval in _flow.approvals)
                {
                    // Each row keeps its ApprovalDTO in Tag for the double-click handler. A time
                    // of 0 or less leaves the time cell empty.
                    ListViewItem item = new ListViewItem(new string[] {
                        approval.userName, _opreatorDoc.GetStatus(approval.status), approval.comment,
                        approval.time > 0 ? DateHelper.JavaDateToLocaTime(approval.time).ToString("yyyy/MM/dd HH:mm") : string.Empty });
                    item.Tag = approval;
                    lvApprovals.Items.Add(item);
                }
            }
            // 审批中（0）时：待审批（1）的审批人是自己才能审批，发起人可以取消
            bool isWaiting = _flow.status == 0;
            // Example: flow status 0 with rows (another user, 2) and (current user, 1) gives true.
            // If the current user's row is 3, or the flow status is not 0, all four approver
            // controls hide.
            bool isApprover = isWaiting && _flow.approvals != null && _flow.approvals.Any(o => o.userId == DomainCache.UserInfo.userId && o.status == 1);
            txtComment.Visible = btnAccept.Visible = btnNext.Visible = btnReject.Visible = isApprover;
            // Decided separately from isApprover, so a user who is both originator and pending
            // approver sees both sets of controls.
            btnCancelApprove.Visible = isWaiting && _flow.createrId == DomainCache.UserInfo.userId;
            // Disabled when the flow has no file or is a folder, which is what keeps
            // btnDownload_Click from reading a null file.
            btnDownload.Enabled = _flow.file != null && !_flow.folder;
        }

        /// <summary>
        /// 提交审批结果：2 转下一审批人，3 最终通过，4 不通过，5 取消审批
        /// </summary>
        private void Approval(int status, long userId)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // Without a file, the type defaults to empty and the ids to 0, so revoke and
                // decisions can still be submitted.
                string fileType = _flow.file == null ? string.Empty : _flow.file.fileType;
                long fileId = _flow.file == null ? 0 : _flow.file.fileId;
                long shareId = _flow.file == null ? 0 : _flow.file.shareId;
                if (_fileService.ApprovalFile(_flow.flowId, userId, fileId, status, fileType, txtComment.Text.Trim(), shareId))
                {
                    // Set only on a true result. A false result changes nothing and shows no
                    // message.
                    statusChange = true;
                    // If this refetch throws after a successful submission, statusChange is
                    // already true and the catch still reports the error.
                    _flow = _opreatorDoc.GetApprovalFileDetail(_flow.flowId);
                    txtComment.Text = string.Empty;
                    LoadData();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Exception, _ModuleName, "审批失败：" + ex.Message);
                _opreatorDoc.ShowMsgInfo(ErrInfo.GetErrInfo(ex.Message), "Information", false);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void btnAccept_Click(object sender, EventArgs e)
        {
            // Submits the decision under the current user's id. btnNext_Click instead passes the
            // picked person's id with status 2.
            Approval(3, DomainCache.UserInfo.userId);
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            FrmSelectPersonnelss select = new FrmSelectPersonnelss();
            // Cancelling the picker or choosing nobody submits nothing. Only the first picked
            // person is used.
            if (select.ShowDialog() == DialogResult.OK && select.groupUserList.Count > 0)
            {
                Approval(2, select.groupUserList[0].userId);
            }
        }

        private void btnReject_Click(object sender, EventArgs e)
        {
            Approval(4, DomainCache.UserInfo.userId);
        }

        private void btnCancelApprove_Click(object sender, EventArgs e)
        {
            // Revoking is the only action that asks for confirmation first.
            if (_opreatorDoc.ShowMsgBtn(CultureHelper.GetValue("AreYouSure") + CultureHelper.GetValue("RevokeApprove") + "?", "Information", false))
            {
                Approval(5, DomainCache.UserInfo.userId);
            }
        }

        /// <summary>
        /// 下载审批文件到本地下载目录
        /// </summary>
        private void btnDownload_Click(object sender, EventArgs e)
        {
            FileNewDTO file = _flow.file;
            // The target is the login user's download root plus a backslash. The file's MD5,
            // folder id and share id are passed to the task.
            _opreatorDoc.NewDownLoadTask(MyCache.tmpLoginUser.LocaDownFileSaveRoot + "\\", file.fileId, file.fileSize, file.fileName,
                DtoConverter.ToFileEntryType(file.fileType), file.MD5, file.folderId, true, file.shareId);
            // Raised only when something has subscribed; true is passed to the transfer list.
            if (NotifyAddDownloadTranQueenEvent != null)
            {
                NotifyAddDownloadTranQueenEvent(true);
            }
        }

        private void lvApprovals_DoubleClick(object sender, EventArgs e)
        {
            // MultiSelect is off, so at most one row is selected. The as cast gives null if a Tag
            // is not an ApprovalDTO.
            if (lvApprovals.SelectedItems.Count > 0)
            {
                new FrmApproveOpinion(lvApprovals.SelectedItems[0].Tag as ApprovalDTO).ShowDialog(this);
            }
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void FrmApproveDetail_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Clearing only when the reference still points here keeps an older window's close
            // from forgetting a newer window.
            if (_instance == this)
            {
                _instance = null;
            }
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
            this.picClose = new System.Windows.Forms.Label();
            this.laInfo = new System.Windows.Forms.Label();
            this.lvApprovals = new System.Windows.Forms.ListView();
            this.colApprover = new System.Windows.Forms.ColumnHeader();
            this.colStatus = new System.Windows.Forms.ColumnHeader();
            this.colComment = new System.Windows.Forms.ColumnHeader();
            this.colTime = new System.Windows.Forms.ColumnHeader();
            this.txtComment = new System.Windows.Forms.TextBox();
            this.btnDownload = new System.Windows.Forms.Button();
            this.btnCancelApprove = new System.Windows.Forms.Button();
            this.btnReject = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnAccept = new System.Windows.Forms.Button();
            this.panHead.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // panHead
            // 
            this.panHead.Controls.Add(this.picClose);
            this.panHead.Controls.Add(this.laTitle);
            this.panHead.Dock = System.Windows.Forms.DockStyle.Top;
            this.panHead.Name = "panHead";
            this.panHead.Size = new System.Drawing.Size(560, 36);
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
            // picClose
            // 
            this.picClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picClose.ForeColor = System.Drawing.Color.White;
            this.picClose.Location = new System.Drawing.Point(530, 8);
            this.picClose.Name = "picClose";
            this.picClose.Size = new System.Drawing.Size(20, 20);
            this.picClose.Text = "×";
            this.picClose.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            // 
            // laInfo
            // 
            this.laInfo.ForeColor = System.Drawing.Color.FromArgb(54, 54, 54);
            this.laInfo.Location = new System.Drawing.Point(15, 45);
            this.laInfo.Name = "laInfo";
            this.laInfo.Size = new System.Drawing.Size(530, 60);
            // 
            // lvApprovals
            // 
            this.lvApprovals.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colApprover, this.colStatus, this.colComment, this.colTime });
            this.lvApprovals.FullRowSelect = true;
            this.lvApprovals.Location = new System.Drawing.Point(15, 110);
            this.lvApprovals.MultiSelect = false;
            this.lvApprovals.Name = "lvApprovals";
            this.lvApprovals.Size = new System.Drawing.Size(530, 170);
            this.lvApprovals.TabIndex = 0;
            this.lvApprovals.View = System.Windows.Forms.View.Details;
            this.lvApprovals.DoubleClick += new System.EventHandler(this.lvApprovals_DoubleClick);
            this.colApprover.Width = 100;
            this.colStatus.Width = 90;
            this.colComment.Width = 210;
            this.colTime.Width = 120;
            // 
            // txtComment
            // 
            this.txtComment.Location = new System.Drawing.Point(15, 288);
            this.txtComment.MaxLength = 500;
            this.txtComment.Multiline = true;
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(530, 50);
            this.txtComment.TabIndex = 1;
            // 
            // btnDownload
            // 
            this.btnDownload.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDownload.Location = new System.Drawing.Point(15, 348);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(80, 30);
            this.btnDownload.TabIndex = 2;
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // btnCancelApprove
            // 
            this.btnCancelApprove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancelApprove.Location = new System.Drawing.Point(105, 348);
            this.btnCancelApprove.Name = "btnCancelApprove";
            this.btnCancelApprove.Size = new System.Drawing.Size(90, 30);
            this.btnCancelApprove.TabIndex = 3;
            this.btnCancelApprove.Click += new System.EventHandler(this.btnCancelApprove_Click);
            // 
            // btnReject
            // 
            this.btnReject.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnReject.Location = new System.Drawing.Point(265, 348);
            this.btnReject.Name = "btnReject";
            this.btnReject.Size = new System.Drawing.Size(80, 30);
            this.btnReject.TabIndex = 4;
            this.btnReject.Click += new System.EventHandler(this.btnReject_Click);
            // 
            // btnNext
            // 
            this.btnNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNext.Location = new System.Drawing.Point(355, 348);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(100, 30);
            this.btnNext.TabIndex = 5;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnAccept
            // 
            this.btnAccept.FlatAppearance.BorderSize = 0;
            this.btnAccept.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAccept.ForeColor = System.Drawing.Color.White;
            this.btnAccept.Location = new System.Drawing.Point(465, 348);
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.Size = new System.Drawing.Size(80, 30);
            this.btnAccept.TabIndex = 6;
            this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
            // 
            // FrmApproveDetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(560, 392);
            this.Controls.Add(this.btnAccept);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnReject);
            this.Controls.Add(this.btnCancelApprove);
            this.Controls.Add(this.btnDownload);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.lvApprovals);
            this.Controls.Add(this.laInfo);
            this.Controls.Add(this.panHead);
            this.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "FrmApproveDetail";
            this.RootElement.ApplyShapeToControl = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmApproveDetail_FormClosed);
            this.panHead.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panHead;
        private System.Windows.Forms.Label laTitle;
        private System.Windows.Forms.Label picClose;
        private System.Windows.Forms.Label laInfo;
        private System.Windows.Forms.ListView lvApprovals;
        private System.Windows.Forms.ColumnHeader colApprover;
        private System.Windows.Forms.ColumnHeader colStatus;
        private System.Windows.Forms.ColumnHeader colComment;
        private System.Windows.Forms.ColumnHeader colTime;
        private System.Windows.Forms.TextBox txtComment;
        private System.Windows.Forms.Button btnDownload;
        private System.Windows.Forms.Button btnCancelApprove;
        private System.Windows.Forms.Button btnReject;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnAccept;
    }
}
