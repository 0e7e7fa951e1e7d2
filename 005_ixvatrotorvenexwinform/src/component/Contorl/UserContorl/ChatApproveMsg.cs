/*
 * Renders one approval-flow chat message as a clickable card and opens that flow's detail window
 * when the card is clicked. The constructor builds the designer layout, then IntControls copies
 * the message's approver body into the labels and keeps its flowId. GetStatus turns the numeric
 * status into a label colour, and GetStatusCode turns the request user type into a localized role
 * prefix. A click on the panel or any of its labels goes to radPanel1_Click, which fetches the
 * flow by the stored flowId and shows it in a new window.
 */
using NLog;
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.winform.component.Contorl.CustomControl;
using ixvatro.torvenex.winform.core;
using ixvatro.torvenex.winform.Frm;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ixvatro.torvenex.winform.component.Contorl.UserContorl
{
    public class ChatApproveMsg : UserControl
    {
        private string controsName = "ChatApproveMsg";
        private MsgContentDTO _msgContent;
        /// <summary>
        /// Static, so every card shares one instance; it supplies both the status text and the flow
        /// details fetched on click.
        /// </summary>
        private static BaseOpreator _opreatorDoc = BaseOpreator.CIOpreatorFLogic();
        private static ChatOpreator _ChartOpreatorDoc = ChatOpreator.CIOpreatorFLogic();
        private TempUserClass _CurrentUser;
        /// <summary>
        /// Set from the message in IntControls and read only when the card is clicked; it stays 0
        /// if IntControls fails before reaching it.
        /// </summary>
        private long flowId;
        private FileService _fileService = new FileService();

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblApprover;
        private Telerik.WinControls.Themes.Office2013LightTheme office2013LightTheme1;
        private System.Windows.Forms.ToolTip toolTip1;
        private Telerik.WinControls.OldShapeEditor.CustomShape customShape1;
        private System.Windows.Forms.Label lblApproverComment;
        private System.Windows.Forms.Label lblApproverStatus;
        private Telerik.WinControls.RootRadElement object_93b0242c_cc87_4390_a038_55ed894600c5;
        private PelrafenPanel pelrafenPanel1;
        private System.Windows.Forms.Label laSendTime;

        public ChatApproveMsg(MsgContentDTO msgContent, TempUserClass user)
        {
            // The designer controls must exist before IntControls writes their Text and ForeColor.
            InitializeComponent();
            _msgContent = msgContent;
            _CurrentUser = user;

            IntControls();
        }

        private void IntControls()
        {
            // Any exception, such as a missing approver body, is logged, and every label not yet
            // written keeps the sample text set in InitializeComponent.
            try
            {
                GetStatus(_msgContent.msgApproverBody.status);
                lblApproverComment.Text = _msgContent.msgApproverBody.comment;
                flowId = _msgContent.msgApproverBody.flowId;

                laSendTime.Text = DateHelper.JavaDateToLocaTime(_msgContent.sendTime).ToString();
                lblApproverStatus.Text = _opreatorDoc.GetStatus(_msgContent.msgApproverBody.status);
                // Example: requestUserType 3 gives the localized "Approver" text, then ":" and the
                // requester's name; an unmapped type gives an empty prefix, so the label starts
                // with ":".
                lblApprover.Text = this.GetStatusCode(_msgContent.msgApproverBody.requestUserType) + ":" + _msgContent.msgApproverBody.requestUserName;
            }
            catch (Exception esp)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, controsName, "IntControls:异常错误信息：" + esp.Message);
            }
        }

        /// <summary>
        /// 设置状态
        /// </summary>
        /// <param name="status"></param>
        private void GetStatus(int status)
        {
            // Only the colour is set here; the status text comes from _opreatorDoc.GetStatus.
            // Codes outside 1 to 5 keep the designer colour.
            switch (status)
            {
                case 1://进行中
                    lblApproverStatus.ForeColor = System.Drawing.Color.FromArgb(0, 150, 253);
                    break;
                case 2://审批暂停
                    lblApproverStatus.ForeColor = System.Drawing.Color.FromArgb(245, 166, 35);
                    break;
                case 3://已通过
                    lblApproverStatus.ForeColor = System.Drawing.Color.FromArgb(84, 193, 123);
                    break;
                case 4://已拒绝
                    lblApproverStatus.ForeColor = System.Drawing.Color.FromArgb(255, 74, 119);
                    break;
                case 5://已撤销
                    lblApproverStatus.ForeColor = System.Drawing.Color.FromArgb(147, 148, 154);
                    break;
                default://异常
                    break;
            }
        }

        /// <summary>
        /// 转化状态
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public string GetStatusCode(long status)
        {
            // Starts empty, so any code other than 1, 2 or 3 returns an empty string.
            string s = string.Empty;
            switch (status)
            {
                case 1:
                    s = CultureHelper.GetValue("Originator");
                    break;
                case 2:
                    s = CultureHelper.GetValue("NextApprover");
                    break;
                case 3:
                    s = CultureHelper.GetValue("Approver");
                    break;
            }
            return s;
        }

        /// <summary>
        /// Wired to the panel and to all three labels inside it, so a click anywhere on the card
        /// lands here.
        /// </summary>
        private void radPanel1_Click(object sender, EventArgs e)
        {
            try
            {
                FrmApproveDetail.CIApproveDetail();
                // The flow detail is fetched on the UI thread before the window is built, and each
                // click opens a separate non-modal window.
                FrmApproveDetail winDetail = new FrmApproveDetail(GetApprovalFile());
                winDetail.StartPosition = FormStartPosition.CenterScreen;
                winDetail.Show();
            }
            catch (Exception esp)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "ChatApproveMsg_radPanel1_Click", "点击审批消息打开审批详情异常：" + esp.Message);
            }
        }

        /// <summary>
        /// 获取审批文件
        /// </summary>
        /// <returns></returns>
        private FlowDTO GetApprovalFile()
        {
            return _opreatorDoc.GetApprovalFileDetail(flowId);
        }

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
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.customShape1 = new Telerik.WinControls.OldShapeEditor.CustomShape();
            this.office2013LightTheme1 = new Telerik.WinControls.Themes.Office2013LightTheme();
            this.object_93b0242c_cc87_4390_a038_55ed894600c5 = new Telerik.WinControls.RootRadElement();
            this.laSendTime = new System.Windows.Forms.Label();
            this.pelrafenPanel1 = new PelrafenPanel();
            this.lblApproverComment = new System.Windows.Forms.Label();
            this.lblApprover = new System.Windows.Forms.Label();
            this.lblApproverStatus = new System.Windows.Forms.Label();
            this.pelrafenPanel1.SuspendLayout();
            this.SuspendLayout();
            // customShape1
            this.customShape1.Dimension = new System.Drawing.Rectangle(0, 0, 0, 0);
            // object_93b0242c_cc87_4390_a038_55ed894600c5
            this.object_93b0242c_cc87_4390_a038_55ed894600c5.Name = "object_93b0242c_cc87_4390_a038_55ed894600c5";
            this.object_93b0242c_cc87_4390_a038_55ed894600c5.StretchHorizontally = true;
            this.object_93b0242c_cc87_4390_a038_55ed894600c5.StretchVertically = true;
            // laSendTime
            this.laSendTime.ForeColor = System.Drawing.Color.FromArgb(180, 180, 180);
            this.laSendTime.Location = new System.Drawing.Point(187, -1);
            this.laSendTime.Name = "laSendTime";
            this.laSendTime.Size = new System.Drawing.Size(119, 13);
            this.laSendTime.TabIndex = 10;
            this.laSendTime.Text = "2016-12-06 11:43";
            // pelrafenPanel1
            this.pelrafenPanel1.BackColor = System.Drawing.Color.Transparent;
            this.pelrafenPanel1.BorderBottomWith = 1;
            this.pelrafenPanel1.BorderLeftWith = 1;
            this.pelrafenPanel1.BorderRightWith = 1;
            this.pelrafenPanel1.BorderToptWith = 1;
            this.pelrafenPanel1.Controls.Add(this.lblApproverComment);
            this.pelrafenPanel1.Controls.Add(this.lblApprover);
            this.pelrafenPanel1.Controls.Add(this.lblApproverStatus);
            this.pelrafenPanel1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pelrafenPanel1.Location = new System.Drawing.Point(1, 8);
            this.pelrafenPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.pelrafenPanel1.Name = "pelrafenPanel1";
            this.pelrafenPanel1.Size = new System.Drawing.Size(490, 60);
            this.pelrafenPanel1.TabIndex = 9;
            this.pelrafenPanel1.Click += new System.EventHandler(this.radPanel1_Click);
            // lblApproverComment
            this.lblApproverComment.AutoEllipsis = true;
            this.lblApproverComment.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblApproverComment.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.lblApproverComment.Location = new System.Drawing.Point(6, 8);
            this.lblApproverComment.Name = "lblApproverComment";
            this.lblApproverComment.Size = new System.Drawing.Size(463, 20);
            this.lblApproverComment.TabIndex = 3;
            this.lblApproverComment.Text = "此列显示审批详情2016第三季度报表";
            this.lblApproverComment.Click += new System.EventHandler(this.radPanel1_Click);
            // lblApprover
            this.lblApprover.AutoSize = true;
            this.lblApprover.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblApprover.ForeColor = System.Drawing.Color.FromArgb(153, 153, 153);
            this.lblApprover.Location = new System.Drawing.Point(86, 36);
            this.lblApprover.Name = "lblApprover";
            this.lblApprover.Size = new System.Drawing.Size(164, 17);
            this.lblApprover.TabIndex = 2;
            this.lblApprover.Text = "发起人：示例用户［财务总监］";
            this.lblApprover.Click += new System.EventHandler(this.radPanel1_Click);
            // lblApproverStatus
            this.lblApproverStatus.AutoEllipsis = true;
            this.lblApproverStatus.AutoSize = true;
            this.lblApproverStatus.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblApproverStatus.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.lblApproverStatus.Location = new System.Drawing.Point(6, 36);
            this.lblApproverStatus.Name = "lblApproverStatus";
            this.lblApproverStatus.Size = new System.Drawing.Size(68, 17);
            this.lblApproverStatus.TabIndex = 1;
            this.lblApproverStatus.Text = "审批不通过";
            this.lblApproverStatus.Click += new System.EventHandler(this.radPanel1_Click);
            // ChatApproveMsg
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.laSendTime);
            this.Controls.Add(this.pelrafenPanel1);
            this.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "ChatApproveMsg";
            this.Size = new System.Drawing.Size(493, 70);
            this.pelrafenPanel1.ResumeLayout(false);
            this.pelrafenPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
