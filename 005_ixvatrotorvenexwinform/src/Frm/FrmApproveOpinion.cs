/*
 * Shows one approver's decision read-only: the status text from BaseOpreator.GetStatus, the
 * comment, and the attachments, each listed with a formatted size and its AttachmentDTO in Tag.
 * The download button queues one task per chosen attachment, raises the transfer notification once
 * if anything was queued, and then closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ixvatro.component;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.core;

namespace ixvatro.torvenex.winform.Frm
{
    /// <summary>
    /// 审批意见：一个审批人的审批结果、意见与附件，可下载选中的附件
    /// </summary>
    public class FrmApproveOpinion : component.skin.RadSkinMain
    {
        /// <summary>
        /// 附件加入下载队列后通知传输列表
        /// </summary>
        public static event PelrafenDelegate.NotifyAddDownloadTranQueenHandler NotifyAddDownloadTranQueenEvent;

        /// <summary>
        /// Static and shared by every instance of this form.
        /// </summary>
        private static readonly BaseOpreator _opreatorDoc = BaseOpreator.CIOpreatorFLogic();

        public FrmApproveOpinion(ApprovalDTO approval)
        {
            InitializeComponent();
            this.Icon = Res.logo.logoRes._public;
            panHead.BackColor = MyCache.SystemThemeColor;
            btnDownload.BackColor = MyCache.SystemThemeColor;
            this.Text = laTitle.Text = CultureHelper.GetValue("Approver") + "：" + approval.userName;
            laStatus.Text = _opreatorDoc.GetStatus(approval.status);
            txtComment.Text = approval.comment;
            btnDownload.Text = CultureHelper.GetValue("Download");
            btnClose.Text = CultureHelper.GetValue("Cancel");
            if (approval.attachments != null)
            {
                foreach (AttachmentDTO attachment in approval.attachments)
                {
                    // btnDownload_Click casts Tag back to AttachmentDTO, so every row must be
                    // added here with that Tag.
                    lstAttachments.Items.Add(new ListViewItem(new string[] { attachment.name, FileSize.Format(attachment.size) }) { Tag = attachment });
                }
            }
            // With no attachments the button stays disabled.
            btnDownload.Enabled = lstAttachments.Items.Count > 0;
        }

        /// <summary>
        /// 下载勾选的附件（未勾选时下载全部）到本地下载目录
        /// </summary>
        private void btnDownload_Click(object sender, EventArgs e)
        {
            int count = 0;
            foreach (ListViewItem item in lstAttachments.Items)
            {
                // When any box is checked, unchecked rows are skipped; when none is checked, every
                // row passes. Example: with three attachments and one checked, one task is queued;
                // with none checked, three are queued.
                if (lstAttachments.CheckedItems.Count > 0 && !item.Checked)
                {
                    continue;
                }
                AttachmentDTO attachment = (AttachmentDTO)item.Tag;
                // Unlike the flow-file download, attachments pass an empty MD5 and zero for the
                // folder and share ids.
                _opreatorDoc.NewDownLoadTask(MyCache.tmpLoginUser.LocaDownFileSaveRoot + "\\", attachment.fileId, attachment.size, attachment.name,
                    DtoConverter.ToFileEntryType(attachment.type), string.Empty, 0, true, 0);
                count++;
            }
            // The count check stops the transfer list from being notified when nothing was queued.
            if (count > 0 && NotifyAddDownloadTranQueenEvent != null)
            {
                NotifyAddDownloadTranQueenEvent(true);
            }
            // The form closes whether or not anything was queued.
            Close();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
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
            this.laStatus = new System.Windows.Forms.Label();
            this.txtComment = new System.Windows.Forms.TextBox();
            this.lstAttachments = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colSize = new System.Windows.Forms.ColumnHeader();
            this.btnDownload = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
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
            this.laTitle.Size = new System.Drawing.Size(370, 20);
            this.laTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HeaderPanel_Move);
            // 
            // laStatus
            // 
            this.laStatus.ForeColor = System.Drawing.Color.FromArgb(54, 54, 54);
            this.laStatus.Location = new System.Drawing.Point(15, 46);
            this.laStatus.Name = "laStatus";
            this.laStatus.Size = new System.Drawing.Size(370, 20);
            // 
            // txtComment
            // 
            this.txtComment.BackColor = System.Drawing.Color.White;
            this.txtComment.Location = new System.Drawing.Point(15, 70);
            this.txtComment.Multiline = true;
            this.txtComment.Name = "txtComment";
            this.txtComment.ReadOnly = true;
            this.txtComment.Size = new System.Drawing.Size(370, 80);
            this.txtComment.TabIndex = 0;
            // 
            // lstAttachments
            // 
            this.lstAttachments.CheckBoxes = true;
            this.lstAttachments.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colName, this.colSize });
            this.lstAttachments.Location = new System.Drawing.Point(15, 160);
            this.lstAttachments.Name = "lstAttachments";
            this.lstAttachments.Size = new System.Drawing.Size(370, 120);
            this.lstAttachments.TabIndex = 1;
            this.lstAttachments.View = System.Windows.Forms.View.Details;
            this.colName.Width = 260;
            this.colSize.Width = 90;
            // 
            // btnDownload
            // 
            this.btnDownload.FlatAppearance.BorderSize = 0;
            this.btnDownload.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDownload.ForeColor = System.Drawing.Color.White;
            this.btnDownload.Location = new System.Drawing.Point(195, 292);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(90, 30);
            this.btnDownload.TabIndex = 2;
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // btnClose
            // 
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Location = new System.Drawing.Point(295, 292);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 30);
            this.btnClose.TabIndex = 3;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // FrmApproveOpinion
            // 
            this.CancelButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(400, 336);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnDownload);
            this.Controls.Add(this.lstAttachments);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.laStatus);
            this.Controls.Add(this.panHead);
            this.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "FrmApproveOpinion";
            this.RootElement.ApplyShapeToControl = true;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.panHead.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panHead;
        private System.Windows.Forms.Label laTitle;
        private System.Windows.Forms.Label laStatus;
        private System.Windows.Forms.TextBox txtComment;
        private System.Windows.Forms.ListView lstAttachments;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colSize;
        private System.Windows.Forms.Button btnDownload;
        private System.Windows.Forms.Button btnClose;
    }
}
