/*
 * Builds the scrolling message list of a chat view, one row per message, with a layout chosen by
 * message type and by whether the current user sent it. The constructor sorts the initial
 * messages, and on Load a BackgroundWorker posts the first AddMsgShow call back to the UI thread.
 * AddMsgShow marks each message read, has SendFileFirst build and insert its row, then writes the
 * message to the cached record and to allMsgList. SendFileFirst also decides docking and scroll
 * position, and for appended discussion-group files it updates the cached group file list and
 * raises loadGroupFileEvent.
 */
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component.Contorl.CustomControl;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using SelectionMode = System.Windows.Forms.SelectionMode;

namespace ixvatro.torvenex.winform.component.Contorl.UserContorl
{
    public class ChatContentMian : PelrafenUserControl
    {
        private readonly string _ModuleName = "ChatContentMian";
        private TempUserClass _receiverUser = null;
        /// <summary>
        /// Every message shown is appended here in the order its row was added.
        /// </summary>
        private List<MsgContentDTO> allMsgList = new List<MsgContentDTO>();
        private static ChatOpreator _ChartOpreatorDoc = ChatOpreator.CIOpreatorFLogic();
        /// <summary>
        /// Initial batch, sorted by the constructor; null when the constructor received no
        /// messages.
        /// </summary>
        private MsgContentDTO[] _msgList;
        private BackgroundWorker _worker = new BackgroundWorker();
        /// <summary>
        /// Raised with the receiver's id after an appended discussion-group file is added to the
        /// cached group.
        /// </summary>
        public event PelrafenDelegate.LoadGroupFileMsgHandler loadGroupFileEvent;
        /// <summary>
        /// Colour of the bottom border drawn in radPanContent_Paint.
        /// </summary>
        private Color borderColor = Color.FromArgb(235, 235, 235);

        private System.ComponentModel.IContainer components = null;
        private Telerik.WinControls.UI.RadScrollablePanel radPanContent;
        private Telerik.WinControls.Themes.Office2013LightTheme office2013LightTheme1;

        public ChatContentMian(TempUserClass receiverUser, MsgContentDTO[] msgList)
        {
            InitializeComponent();
            _receiverUser = receiverUser;

            // Rows dock Top, and WinForms puts the last-added Top-docked control at the top edge,
            // so newest-first order here shows the oldest message at the top. Receivers with
            // UserId 0 or less get the opposite order. receiverUser is only read when msgList is
            // non-null.
            if (msgList != null)
            {
                if (receiverUser.UserId > 0)
                {
                    _msgList = msgList.OrderByDescending(o => o.sendTime).ToArray();
                }
                else
                {
                    _msgList = msgList.OrderBy(o => o.sendTime).ToArray();
                }
            }

            IntControls();
        }


        private void IntControls()
        {
            // Only hooks the handler; the worker is started from the Load event.
            _worker.DoWork += _worker_DoWork;
        }

        private void _worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // The worker thread only posts the work back: BeginInvoke runs AddMsgShow on the UI
            // thread that owns this control, so the rows are created after Load rather than in the
            // constructor.
            if (_msgList != null)
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    AddMsgShow(_msgList, false);
                }));
        }

        public void AddMsgShow(MsgContentDTO[] msgList, bool isAppend)
        {
            try
            {
                // Becomes true once any message in the batch is an approval flow.
                bool isExis = false;
                foreach (MsgContentDTO msg in msgList)
                {
                    //阅读信息
                    msg.IsRead = true;
                    // The row is built before the message, now marked read, is written back to the
                    // cache and added to allMsgList.
                    SendFileFirst(msg, isAppend);
                    MyCache.GetUserMsgRecord().UpdatedUserMsg(msg);
                    allMsgList.Add(msg);
                    if (!isExis && msg.type.Equals("Flow"))
                    { 
                        isExis = true;
                    }
                }//结束循环 

                // Runs after the whole batch, so it overrides the jump to the bottom that
                // SendFileFirst makes for each row.
                if (isExis && radPanContent.Controls.Count > 0)
                {
                    radPanContent.VerticalScrollbar.Value = 0;
                }

            }
            catch (Exception esp)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, _ModuleName, "添加消息控件至界面时异常：" + esp.Message);
            }
        }

        private void ChatContentMian_Load(object sender, EventArgs e)
        {
            _worker.RunWorkerAsync();
        }

        private void radPanContent_Paint(object sender, PaintEventArgs e)
        {
            // Three sides are drawn white to match the background, so only the bottom line shows.
            ControlPaint.DrawBorder(e.Graphics, this.radPanContent.ClientRectangle,
                Color.White, 1, ButtonBorderStyle.Solid,  // left1
                Color.White, 1, ButtonBorderStyle.Solid,  // top1
                Color.White, 1, ButtonBorderStyle.Solid,  // right
                borderColor, 1, ButtonBorderStyle.Solid); // bottom   
        }

        /// <summary>
        /// 添加一条消息的显示控件
        /// </summary>
        private void SendFileFirst(MsgContentDTO msg, bool isAppend)
        {
            //底板  
            Panel panM = new Panel(); //整体显示的Panel  
            // panM is the full-width row. panF holds the bubble, the name label and the avatar; it
            // docks Right for the current user's messages and is switched to Left for other
            // senders further down. Its width of 360 is the width the right-alignment arithmetic
            // below uses.
            Panel panF = new Panel();

            panF.Dock = DockStyle.Right;
            panF.MouseClick += PanFile_MouseClick;
            panF.Size = new Size(360, 0);
            Size size = new Size();
            // Default row height; the Flow, SysMsg, Chat and GroupChat paths replace it.
            panM.Height = 120;

            Label lblRemark = new Label();
            lblRemark.Text = msg.senderName;
            lblRemark.TextAlign = ContentAlignment.MiddleRight;
            lblRemark.ForeColor = Color.FromArgb(200, 200, 200);

            switch (msg.type)
            {
                // Approval cards get a fixed 74-pixel row and a 550-pixel panel; cards from other
                // senders are shifted 40 pixels right.
                case "Flow"://审批消息
                    panM.Height = 74;
                    panF.Size = new Size(550, 0);
                    ChatApproveMsg approveMsg = new ChatApproveMsg(msg, _receiverUser);
                    approveMsg.Size = new Size(497, 72);
                    approveMsg.Location = new Point(0, 5);
                    if (DomainCache.UserInfo.userId != msg.senderId) { approveMsg.Location = new Point(40, 5); }
                    panF.Controls.Add(approveMsg);
                    break;
                case "DSFile"://群共享文件
                case "GSF"://讨论组共享文件
                    ChatFileMsg ctlFile = new ChatFileMsg(msg, _receiverUser);
                    ctlFile.Size = new Size(310, 90);
                    ctlFile.Location = new Point(0, 20);
                    // Places the sender label 45 pixels in from panF's right edge; other senders'
                    // labels move to the left at x 42.
                    lblRemark.Location = new Point(panF.Width - (lblRemark.Width + 45), 0);
                    if (DomainCache.UserInfo.userId != msg.senderId)
                    {
                        ctlFile.Location = new Point(42, 20);
                        lblRemark.Location = new Point(42, 0);
                        lblRemark.TextAlign = ContentAlignment.MiddleLeft;
                    }
                    panF.Controls.Add(ctlFile);
                    panF.Controls.Add(lblRemark);

                    // Only appended discussion-group files touch the group cache; history loads
                    // pass isAppend false and skip this.
                    if (isAppend && msg.type.Equals("GSF"))
                    {
                        GroupEntity _DiscussionEntity = MyCache.GetDiscussionGroupRecore().GetGroupEntityById(_receiverUser.UserId);
                        if (_DiscussionEntity != null)
                        {
                            FileEntity fileEntity = new FileEntity();
                            fileEntity.FileId = msg.msgFileBody.fileDTO.fileId;
                            fileEntity.FileName = msg.msgFileBody.fileDTO.name;
                            fileEntity.CreaterName = msg.senderName;
                            fileEntity.FileSize = msg.msgFileBody.fileDTO.size;
                            fileEntity.CreateTime = DateHelper.JavaDateToLocaTime(msg.sendTime);
                            if (_DiscussionEntity.groupFileList == null)
                            {
                                _DiscussionEntity.groupFileList = new List<FileEntity>();
                            }
                            _DiscussionEntity.groupFileList.Add(fileEntity);
                            MyCache.GetDiscussionGroupRecore().ReplaceDiscussionGroup(_DiscussionEntity);
                            // Raised only after the cached group has been replaced with the copy
                            // that holds the new file.
                            this.loadGroupFileEvent(_receiverUser.UserId);
                        }
                    }
                    break;
                case "SysMsg":
                    // System messages span the control's full width; a positive height reported by
                    // PelrafenSystemMsg replaces the 130-pixel default.
                    panM.Size = new Size(this.Width, 130);
                    panF.Size = new Size(this.Width, 130);
                    PelrafenSystemMsg ctlSysMsg = new PelrafenSystemMsg(
                        msg.SystemMsgBody.title, msg.SystemMsgBody.content,
                        msg.SystemMsgBody.link, DateHelper.JavaDateToLocaTime(msg.SystemMsgBody.sendTime).ToString());
                    ctlSysMsg.Location = new Point(30, 0);
                    if (ctlSysMsg.height > 0)
                    {
                        panM.Height = ctlSysMsg.height;
                        panF.Height = ctlSysMsg.height;
                    }
                    panF.Controls.Add(ctlSysMsg);
                    break;
                default:
                    ChatMsgControl ctl = new ChatMsgControl(msg.body);
                    ctl.Location = new Point(0, 20);
                    if (DomainCache.UserInfo.userId != msg.senderId)
                    {
                        ctl.Location = new Point(40, 20);
                        lblRemark.TextAlign = ContentAlignment.MiddleLeft;
                        lblRemark.Location = new Point(40, 0);
                    }
                    else
                    {
                        // The current user's short bubbles are right-aligned with a 45-pixel gap:
                        // a 200-pixel bubble in the 360-pixel panel goes to x = 360 - 245 = 115
                        // and ends at 315, just left of the avatar at 318. Bubbles 310 pixels or
                        // wider stay at x 0.
                        if (ctl.Width < 310) { ctl.Location = new Point(panF.Width - (ctl.Width + 45), 20); }
                        lblRemark.Location = new Point(panF.Width - (lblRemark.Width + 45), 0);
                    }
                    // Chat and GroupChat types always reach this branch, so size is set when the
                    // height rule below reads it.
                    size = ctl.Size;
                    panF.Height = ctl.Size.Height;
                    panF.Controls.Add(ctl);
                    panF.Controls.Add(lblRemark);
                    break;
            }

            //头像
            PictureBox pictureBox = new PictureBox();
            pictureBox.Size = new Size(32, 32);
            pictureBox.Image = GetUserIcon(msg.senderId);
            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBox.Location = new Point(318, 5);
            // Rows from other senders flip to the left: panF docks Left and the avatar moves to x
            // 5.
            if (DomainCache.UserInfo.userId != msg.senderId)
            {
                panF.Dock = DockStyle.Left;
                pictureBox.Location = new Point(5, 5);
            }

            panF.Controls.Add(pictureBox);
            // For these types the avatar is still loaded and added, only hidden.
            if (msg.type == "Flow" || msg.type == "SysMsg") { pictureBox.Visible = false; }


            panM.Dock = DockStyle.Top;
            panM.MouseClick += PanFile_MouseClick;
            panM.Controls.Add(panF);
            // Text rows are at least 52 pixels high; taller bubbles get 25 extra pixels for the
            // name label at y 0 and the bubble's 20-pixel offset, so a 60-pixel bubble gives an
            // 85-pixel row.
            if (msg.type.Equals("Chat") || msg.type.Equals("GroupChat"))
            {
                if (size.Height <= pictureBox.Height)
                {
                    panM.Height = 52;
                }
                else
                {
                    panM.Height = size.Height + 25;
                }
            }

            // Appends compare the scrollbar maximum with 100 to decide how the new row is docked.
            int mixValue = radPanContent.VerticalScrollbar.Maximum;
            int ConCount = radPanContent.PanelContainer.Controls.Count;
            // Above the threshold, an appended row docks Bottom, and since the last-added
            // Bottom-docked row sits at the bottom edge, the newest message ends up lowest. Below
            // it, the row is added Top-docked and the check is repeated: if the row pushed the
            // maximum past 100 it is re-added docked Bottom; otherwise, when rows already existed,
            // the list is cleared and rebuilt from the cached history.
            if (isAppend)
            {
                if (mixValue > 100)
                {
                    panM.Dock = DockStyle.Bottom;
                    this.radPanContent.Controls.Add(panM);
                }
                else
                {
                    this.radPanContent.Controls.Add(panM);
                    mixValue = radPanContent.VerticalScrollbar.Maximum;
                    if (mixValue > 100)
                    {
                        this.radPanContent.Controls.Remove(panM);
                        panM.Dock = DockStyle.Bottom;
                        this.radPanContent.Controls.Add(panM);
                    }
                    else if (ConCount > 0)
                    {
                        // The rebuild sorts newest first like the constructor and calls AddMsgShow
                        // with isAppend false, so this branch is not reached again during the
                        // rebuild.
                        this.radPanContent.Controls.Clear();
                        MsgContentDTO[] msgArray = null;
                        if (_receiverUser.IsGroup)
                            msgArray = MyCache.GetUserMsgRecord().GetGroupMsgByUserIdEx(_receiverUser.UserId, 0);
                        else
                            msgArray = MyCache.GetUserMsgRecord().GetUserMsgByUserIdEx(_receiverUser.UserId, 0);

                        msgArray = msgArray.OrderByDescending(o => o.sendTime).ToArray();
                        AddMsgShow(msgArray, false);
                    }
                }
            }
            else
            {
                // Initial loads always add Top-docked rows, so the constructor's sort order
                // decides what is shown at the top.
                this.radPanContent.Controls.Add(panM);
            }

            // After any add, the view jumps to the bottom once the maximum exceeds 100.
            mixValue = radPanContent.VerticalScrollbar.Maximum;
            if (mixValue > 100)
                this.radPanContent.VerticalScrollbar.Value = radPanContent.VerticalScrollbar.Maximum;
        }

        /// <summary>
        /// Giving focus to a panel inside the scrollable container can scroll it into view; saving
        /// and restoring the scrollbar value keeps a click from moving the list.
        /// </summary>
        private void PanFile_MouseClick(object sender, MouseEventArgs e)
        {
            int nowValue = radPanContent.VerticalScrollbar.Value;
            ((Panel)sender).Focus();
            radPanContent.VerticalScrollbar.Value = nowValue;
        }


        /// <summary>
        /// 获取用户头像
        /// </summary> 
        private Bitmap GetUserIcon(long senderId)
        {
            // Uses <root>/resource/images/userimg/<userId>.jpg when that file exists, otherwise
            // the gender default; an unknown sender gets the "m" default. On any exception the "m"
            // default is loaded again, outside the try.
            Bitmap bitmap = null;
            string file = string.Empty;
            try
            {
                UserNewDTO userDto = MyCache.GetUserContactRecord().GetUserById(senderId);
                file = FormHelper.GetIxvatroRoot();
                if (userDto != null)
                {
                    if (!System.IO.File.Exists(System.IO.Path.Combine(file, "resource", "images", "userimg", userDto.userId + ".jpg")))
                    {
                        file = System.IO.Path.Combine(file, "resource", "images", "userimg", GetDefultIcon(userDto.gender, true));
                    }
                    else
                        file = System.IO.Path.Combine(file, "resource", "images", "userimg", userDto.userId + ".jpg");
                }
                else
                {
                    file = System.IO.Path.Combine(file, "resource", "images", "userimg", GetDefultIcon("m", true));
                }
                bitmap = new Bitmap(file);
            }
            catch (Exception)
            {
                file = FormHelper.GetIxvatroRoot();
                file = System.IO.Path.Combine(file, "resource", "images", "userimg", GetDefultIcon("m", true));
                bitmap = new Bitmap(file);
            }
            return bitmap;
        }

        //获取默认头像文件名
        public string GetDefultIcon(string sex, bool isOnlines)
        {
            // Without isOnlines the result is N30.png whatever sex is; with it, "f" gives F30.png
            // and every other value, including null, gives M30.png. Every call in this class
            // passes true.
            string s = "N30.png";
            if (isOnlines)
            {
                if (sex == "f")
                    s = "F30.png";
                else//m or n
                    s = "M30.png";
            }
            return s;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: radPanContent fills the control, its Paint handler draws the bottom
        /// border, and Load starts the worker that renders the initial messages.
        /// </summary>
        private void InitializeComponent()
        {
            this.radPanContent = new Telerik.WinControls.UI.RadScrollablePanel();
            this.office2013LightTheme1 = new Telerik.WinControls.Themes.Office2013LightTheme();
            ((System.ComponentModel.ISupportInitialize)(this.radPanContent)).BeginInit();
            this.radPanContent.SuspendLayout();
            this.SuspendLayout();
            // radPanContent
            this.radPanContent.AllowShowFocusCues = true;
            this.radPanContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radPanContent.Location = new System.Drawing.Point(0, 0);
            this.radPanContent.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.radPanContent.Name = "radPanContent";
            // radPanContent.PanelContainer
            this.radPanContent.PanelContainer.Margin = new System.Windows.Forms.Padding(0);
            this.radPanContent.PanelContainer.Name = "PanCentent";
            this.radPanContent.PanelContainer.Size = new System.Drawing.Size(578, 260);
            this.radPanContent.PanelContainer.TabStop = true;
            this.radPanContent.Size = new System.Drawing.Size(580, 262);
            this.radPanContent.TabIndex = 0;
            this.radPanContent.ThemeName = "Office2013Light";
            this.radPanContent.Paint += new System.Windows.Forms.PaintEventHandler(this.radPanContent_Paint);
            // ChatContentMian
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.radPanContent);
            this.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "ChatContentMian";
            this.Size = new System.Drawing.Size(580, 262);
            this.Load += new System.EventHandler(this.ChatContentMian_Load);
            ((System.ComponentModel.ISupportInitialize)(this.radPanContent)).EndInit();
            this.radPanContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
}
