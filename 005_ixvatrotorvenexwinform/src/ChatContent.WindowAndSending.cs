/*
 * Runs one chat window that holds several conversations at once. Each open conversation has a row
 * in a left-hand list and a panel in the main view, and its state is spread over several
 * dictionaries keyed by user or group id. Opening a conversation registers it, builds its view and
 * resizes the window. Selecting one swaps the main view and highlights its row, and removing one
 * clears every per-id entry and disposes its controls. A timer shows unread messages in the active
 * conversation and marks the others with a red dot. Picked or dropped files become upload tasks
 * whose worker threads only write status back to the task, and the history pane pages through
 * stored messages.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.component.Contorl.UserContorl;
using ixvatro.torvenex.winform.component.skin;

namespace ixvatro.torvenex.winform
{
    /// <summary>
    /// 聊天窗口：会话列表、会话切换、消息收发、文件传输和聊天记录
    /// </summary>
    public partial class ChatContent : RadSkinMain
    {
        #region 窗口布局

        /// <summary>
        /// 左边是会话列表（多于一个会话时显示），右边是当前会话
        /// </summary>
        private void LoadPanel()
        {
            // Layout is suspended so both panels are docked in a single pass at ResumeLayout.
            this.SuspendLayout();
            leftMenu.Name = "leftMenu";
            leftMenu.Dock = DockStyle.Left;
            leftMenu.Width = 150;
            leftMenu.AutoScroll = true;
            leftMenu.BackColor = Color.FromArgb(245, 245, 245);
            leftMenu.Visible = false;

            MainView.Name = "MainView";
            MainView.Dock = DockStyle.Fill;
            MainView.BackColor = Color.White;
            MainView.Margin = new Padding(0);

            // MainView (Fill) is added before leftMenu (Left). WinForms docks the last-added
            // control first, so leftMenu takes its strip and MainView fills what remains.
            this.Controls.Add(MainView);
            this.Controls.Add(leftMenu);
            this.ResumeLayout();
        }

        /// <summary>
        /// 宽度 = 最小宽度 + 会话列表（显示时）+ 当前会话右侧面板（显示时）
        /// </summary>
        private void ResizeWindow()
        {
            // Only a window in the normal state is resized; maximized or minimized bounds are left
            // alone.
            if (this.WindowState != FormWindowState.Normal)
            {
                return;
            }
            isplusleft = leftUserListDic.Count > 1;
            leftMenu.Visible = isplusleft;
            Panel rightMenu = FindRightMenu();
            isplusright = rightMenu != null && rightMenu.Visible;
            // For example, a minimum width of 600 with two conversations and a visible 350-wide
            // right panel gives 600 + 150 + 350 = 1100.
            int width = this.MinimumSize.Width + (isplusleft ? leftMenu.Width : 0) + (isplusright ? rightMenu.Width : 0);
            // Width is assigned only when it changes, so repeated calls cause no extra layout.
            if (this.Width != width)
            {
                this.Width = width;
            }
        }

        /// <summary>
        /// 会话顶部：名称和窗口按钮，按住空白处可拖动窗口
        /// </summary>
        private void InitUserChatTopAreaControl(TempUserClass user, Panel panelTopArea)
        {
            // The label and the button strip forward MouseDown to the same handler as the panel,
            // so pressing on them moves the window too.
            Label lblName = new Label();
            lblName.Name = "lblUserName";
            lblName.AutoSize = false;
            lblName.AutoEllipsis = true;
            lblName.Text = user.UserName;
            lblName.Font = new Font("微软雅黑", 16, GraphicsUnit.Pixel);
            lblName.ForeColor = Color.FromArgb(51, 51, 51);
            lblName.TextAlign = ContentAlignment.MiddleLeft;
            lblName.Location = new Point(15, 0);
            lblName.Size = new Size(300, panelTopArea.Height);
            lblName.MouseDown += topPanel_MouseDown;
            panelTopArea.Controls.Add(lblName);

            Panel panelWindowBtn = new Panel();
            panelWindowBtn.Dock = DockStyle.Right;
            panelWindowBtn.Width = 90;
            panelWindowBtn.MouseDown += topPanel_MouseDown;
            AddWindowButton(panelWindowBtn, "picWindowMinimize", Res.button.topmenu.minimize, Res.button.topmenu.minimize_h, 0);
            AddWindowButton(panelWindowBtn, "picWindowMaximization", Res.button.topmenu.maximization, Res.button.topmenu.maximization_h, 1);
            AddWindowButton(panelWindowBtn, "picWindowClosed", Res.button.topmenu.closed, Res.button.topmenu.closed_h, 2);
            panelTopArea.Controls.Add(panelWindowBtn);
        }

        private void AddWindowButton(Panel panel, string name, Image image, Image hoverImage, int index)
        {
            PictureBox pic = new PictureBox();
            pic.Name = name;
            pic.Size = new Size(16, 16);
            pic.SizeMode = PictureBoxSizeMode.StretchImage;
            pic.Cursor = Cursors.Hand;
            pic.Image = image;
            // The index picks the column: 0, 1 and 2 give x = 7, 37 and 67, inside the 90-pixel
            // strip.
            pic.Location = new Point(index * 30 + 7, 10);
            // MouseMove sets the hover image again on every move over the box; MouseLeave restores
            // the normal image.
            pic.MouseMove += (s, e) => pic.Image = hoverImage;
            pic.MouseLeave += (s, e) => pic.Image = image;
            pic.Click += new EventHandler(WindowsBtn_Click);
            panel.Controls.Add(pic);
        }

        private void WindowsBtn_Click(object sender, EventArgs e)
        {
            // Buttons are told apart by the Name given in AddWindowButton. Any name not matched,
            // including picWindowClosed, closes the window through winClose.
            switch (((PictureBox)sender).Name)
            {
                case "picWindowMinimize":
                    this.WindowState = FormWindowState.Minimized;
                    break;
                case "picWindowMaximization":
                    // Toggles between Normal and Maximized; ResizeWindow ignores the maximized
                    // state.
                    this.WindowState = this.WindowState == FormWindowState.Normal ? FormWindowState.Maximized : FormWindowState.Normal;
                    break;
                default:
                    winClose();
                    break;
            }
        }

        private void topPanel_MouseDown(object sender, MouseEventArgs e)
        {
            HeaderPanel_Move(sender, e);
        }

        private void TopBorder_Paint(object sender, PaintEventArgs e)
        {
            Panel panel = sender as Panel;
            // Width arguments are in the order left, top, right, bottom, so only a 1-pixel top
            // edge is drawn.
            ControlPaint.DrawBorder(e.Graphics, panel.ClientRectangle,
                borderColor, 0, ButtonBorderStyle.Solid,
                borderColor, 1, ButtonBorderStyle.Solid,
                borderColor, 0, ButtonBorderStyle.Solid,
                borderColor, 0, ButtonBorderStyle.Solid);
        }

        private void PanelNoBorder_Paint(object sender, PaintEventArgs e)
        {
            Panel panel = sender as Panel;
            // All four widths are zero, so no border line is drawn.
            ControlPaint.DrawBorder(e.Graphics, panel.ClientRectangle,
                borderColor, 0, ButtonBorderStyle.Solid,
                borderColor, 0, ButtonBorderStyle.Solid,
                borderColor, 0, ButtonBorderStyle.Solid,
                borderColor, 0, ButtonBorderStyle.Solid);
        }

        private void LeftTopBorder_Paint(object sender, PaintEventArgs e)
        {
            Panel panel = sender as Panel;
            // Draws 1-pixel left and top edges only.
            ControlPaint.DrawBorder(e.Graphics, panel.ClientRectangle,
                borderColor, 1, ButtonBorderStyle.Solid,
                borderColor, 1, ButtonBorderStyle.Solid,
                borderColor, 0, ButtonBorderStyle.Solid,
                borderColor, 0, ButtonBorderStyle.Solid);
        }

        #endregion

        #region 会话

        /// <summary>
        /// 打开（或切换到）与用户/讨论组的会话，未读消息随会话一起显示
        /// </summary>
        public void AddChatContentViewByUserId(long userId, string userName, bool isGroup)
        {
            try
            {
                // A conversation that is already open is only re-selected; no second row or panel
                // is built for the same id.
                if (leftUserListDic.ContainsKey(userId))
                {
                    CurrentSelectedUser(leftUserListDic[userId]);
                    return;
                }
                // Unread messages are fetched before the view is built so CreateChatContentView
                // can show them with it.
                MsgContentDTO[] msg = isGroup ? MyCache.GetUserMsgRecord().GetGroupMsgUnRead(userId) : MyCache.GetUserMsgRecord().GetUserMsgUnRead(userId);
                TempUserClass user = new TempUserClass();
                user.UserId = userId;
                user.UserName = userName;
                user.IsGroup = isGroup;
                userList.Add(user);
                // History starts hidden; HistoryPanel_Click reads this flag to decide whether to
                // show or hide it.
                visableHistoryDic[userId] = false;
                AddLeftUser(user);
                CreateChatContentView(user, msg);
                // Runs last, so the left list appears as soon as a second conversation is added.
                ResizeWindow();
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so a partly opened conversation may remain.
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.realName, _ModuleName, "打开会话失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 左侧会话列表加一行
        /// </summary>
        private void AddLeftUser(TempUserClass user)
        {
            Panel panel = new Panel();
            panel.Name = "leftUser";
            panel.Height = 40;
            panel.Dock = DockStyle.Top;
            panel.Cursor = Cursors.Hand;
            // The Tag carries the user so CurrentSelectedUser can recover it from the row.
            panel.Tag = user;
            Label lblName = new Label();
            lblName.Name = "lblLeftUserName";
            lblName.AutoSize = false;
            lblName.AutoEllipsis = true;
            lblName.Dock = DockStyle.Fill;
            lblName.Padding = new Padding(10, 0, 0, 0);
            lblName.TextAlign = ContentAlignment.MiddleLeft;
            lblName.Font = font;
            lblName.Text = user.UserName;
            lblName.Tag = user;
            Label lblUnRead = new Label();
            lblUnRead.Name = "lblUnRead";
            lblUnRead.Size = new Size(8, 8);
            lblUnRead.Location = new Point(3, 16);
            lblUnRead.BackColor = Color.Red;
            lblUnRead.Visible = false;
            // One handler is attached to both the panel and its label, because the label fills the
            // row and receives most of the clicks.
            EventHandler click = (s, e) => CurrentSelectedUser(panel);
            panel.Click += click;
            lblName.Click += click;
            panel.Controls.Add(lblUnRead);
            panel.Controls.Add(lblName);
            // The dot sits at (3,16) inside the label's 10-pixel left padding. BringToFront keeps
            // it above the filling label.
            lblUnRead.BringToFront();
            leftMenu.Controls.Add(panel);
            // Dictionary.Add throws on a duplicate id. AddChatContentViewByUserId checks
            // ContainsKey before calling this method.
            leftUserListDic.Add(user.UserId, panel);
        }

        /// <summary>
        /// 选中左侧会话：显示它的会话面板并高亮
        /// </summary>
        private void CurrentSelectedUser(Panel leftPanel)
        {
            TempUserClass user = leftPanel.Tag as TempUserClass;
            CurrentUser = user;
            // Every row is repainted, so exactly one row, the chosen one, keeps the selected
            // colours.
            foreach (Panel item in leftUserListDic.Values)
            {
                bool isSelected = item == leftPanel;
                item.BackColor = isSelected ? selectedColor : Color.FromArgb(245, 245, 245);
                item.Controls["lblLeftUserName"].ForeColor = isSelected ? Color.White : Color.FromArgb(51, 51, 51);
            }
            // Selecting a conversation clears its unread dot; listenMsg_Tick only sets dots for
            // conversations that are not active.
            leftPanel.Controls["lblUnRead"].Visible = false;
            Panel userPanel = panelDic.ContainsKey(user.UserId) ? panelDic[user.UserId] : null;
            // The main view holds one conversation panel at a time. It is replaced only when the
            // chosen panel is not already shown, so re-selecting does no layout work.
            if (userPanel != null && !MainView.Controls.Contains(userPanel))
            {
                MainView.SuspendLayout();
                MainView.Controls.Clear();
                MainView.Controls.Add(userPanel);
                MainView.ResumeLayout();
            }
            if (RichTextDic.ContainsKey(user.UserId))
            {
                // The shared history field is pointed at this conversation's record box, or keeps
                // its old value if the conversation has none.
                CurrentHistoryMsgRichText = RichTextDic[user.UserId];
            }
            this.Text = user.UserName;
            // Resizing is needed because the new conversation's right panel may have a different
            // visibility or width.
            ResizeWindow();
        }

        /// <summary>
        /// 关闭一个会话（讨论组解散或退出时也由聊天列表调用）；最后一个会话关闭时关闭窗口
        /// </summary>
        public void RemoveUser(long userId)
        {
            if (!leftUserListDic.ContainsKey(userId))
            {
                return;
            }
            // Closing the only conversation closes the whole window. On this path the dictionaries
            // are not cleared here.
            if (leftUserListDic.Count <= 1)
            {
                winClose();
                return;
            }
            Panel leftPanel = leftUserListDic[userId];
            leftMenu.Controls.Remove(leftPanel);
            // Every per-id structure below is emptied, so reopening the same id later goes through
            // the full build in AddChatContentViewByUserId.
            leftUserListDic.Remove(userId);
            if (panelDic.ContainsKey(userId))
            {
                Panel userPanel = panelDic[userId];
                MainView.Controls.Remove(userPanel);
                userPanelList.Remove(userPanel);
                panelDic.Remove(userId);
                userPanel.Dispose();
            }
            userList.RemoveAll(o => o.UserId == userId);
            visableHistoryDic.Remove(userId);
            userMsgPageCurrentDic.Remove(userId);
            userMsgPageCountDic.Remove(userId);
            RichTextDic.Remove(userId);
            radGrouoUserGridView.Remove(userId);
            radGroupFileList.Remove(userId);
            leftPanel.Dispose();
            // When the closed conversation was active, the first row the dictionary enumerates is
            // selected. At least one row remains, because the count was two or more before the
            // removal.
            if (CurrentUser == null || CurrentUser.UserId == userId)
            {
                CurrentSelectedUser(leftUserListDic.Values.First());
            }
            else
            {
                ResizeWindow();
            }
        }

        /// <summary>
        /// 把当前会话的未读消息显示出来，其它会话有未读消息时在左侧标记
        /// </summary>
        private void listenMsg_Tick(object sender, EventArgs e)
        {
            // Does nothing while the window is hidden or has no conversations.
            if (!this.Visible || userList.Count == 0)
            {
                return;
            }
            try
            {
                // Iterates a copy, so changes to userList during the loop do not break the
                // enumeration.
                foreach (TempUserClass user in userList.ToArray())
                {
                    // The active conversation receives its full unread messages. Every other open
                    // conversation only gets its dot shown or hidden, depending on whether any
                    // unread entry exists.
                    if (CurrentUser != null && user.UserId == CurrentUser.UserId)
                    {
                        MsgContentDTO[] msg = user.IsGroup ? MyCache.GetUserMsgRecord().GetGroupMsgUnRead(user.UserId) : MyCache.GetUserMsgRecord().GetUserMsgUnRead(user.UserId);
                        if (msg != null && panelDic.ContainsKey(user.UserId))
                        {
                            // Find searches the conversation panel recursively for the message
                            // view named webDocument.
                            Control[] c = panelDic[user.UserId].Controls.Find("webDocument", true);
                            if (c.Length > 0)
                            {
                                ((ChatContentMian)c[0]).AddMsgShow(msg, true);
                            }
                        }
                    }
                    else if (leftUserListDic.ContainsKey(user.UserId))
                    {
                        MsgContentDTO unRead = user.IsGroup ? MyCache.GetUserMsgRecord().GetGroupMsgUnReadEx(user.UserId) : MyCache.GetUserMsgRecord().GetUserMsgUnReadEx(user.UserId);
                        leftUserListDic[user.UserId].Controls["lblUnRead"].Visible = unRead != null;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.realName, _ModuleName, "读取聊天消息失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 默认头像文件名：在线时按性别（f 为女），不在线为 N30.png
        /// </summary>
        private string GetDefultIcon(string sex, bool isOnlines)
        {
            // For example, ("f", true) gives F30.png, any other sex online gives M30.png, and
            // anything offline gives N30.png.
            string s = "N30.png";
            if (isOnlines)
            {
                s = sex == "f" ? "F30.png" : "M30.png";
            }
            return s;
        }

        #endregion

        #region 发送消息

        private void btnSended_Click(object sender, EventArgs e)
        {
            // The button's Tag holds the conversation user; a missing Tag or an unknown id sends
            // nothing.
            TempUserClass user = (sender as Control).Tag as TempUserClass;
            if (user != null && panelDic.ContainsKey(user.UserId))
            {
                Control[] c = panelDic[user.UserId].Controls.Find("sendPanel", true);
                // The editor is located by a depth-first search under the control named sendPanel.
                RadRichTextEditor editor = c.Length > 0 ? FindSendEditor(c[0]) : null;
                if (editor != null)
                {
                    SendMsg(editor, user);
                    // The editor is cleared and refocused even when SendMsg skipped empty text.
                    editor.Text = string.Empty;
                    editor.Focus();
                }
            }
        }

        private RadRichTextEditor FindSendEditor(Control parent)
        {
            foreach (Control item in parent.Controls)
            {
                // Depth-first: a child editor is returned before later siblings are looked at.
                RadRichTextEditor editor = item as RadRichTextEditor ?? FindSendEditor(item);
                if (editor != null)
                {
                    return editor;
                }
            }
            return null;
        }

        /// <summary>
        /// 回车发送（Shift/Ctrl+回车不发送）；KeyUp 随后清空输入框
        /// </summary>
        private void txtSendContent_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && !e.Shift && !e.Control)
            {
                RadRichTextEditor editor = sender as RadRichTextEditor;
                // The editor's Tag must hold the conversation user. SendMsg ignores a null user,
                // but the key is still marked handled.
                SendMsg(editor, editor.Tag as TempUserClass);
                e.Handled = true;
            }
        }

        private void SendMsg(RadRichTextEditor editor, TempUserClass user)
        {
            // Text is trimmed, so whitespace-only input sends nothing.
            string msgStr = editor.Text.Trim();
            if (!string.IsNullOrEmpty(msgStr) && user != null)
            {
                ChatOpreator.CIOpreatorFLogic().SendMsg(msgStr, user);
            }
        }

        /// <summary>
        /// 关闭当前会话
        /// </summary>
        private void btnClosed_Click(object sender, EventArgs e)
        {
            TempUserClass user = (sender as Control).Tag as TempUserClass;
            if (user != null)
            {
                RemoveUser(user.UserId);
            }
        }

        #endregion

        #region 发送文件

        private void picSendFile_Click(object sender, EventArgs e)
        {
            TempUserClass user = (sender as Control).Tag as TempUserClass;
            OpenFileDialog fileDialog = new OpenFileDialog();
            // With several files selected, each one becomes its own upload task in SendLocalFiles.
            fileDialog.Multiselect = true;
            fileDialog.Title = CultureHelper.GetValue("PlsSelectFile");
            fileDialog.Filter = CultureHelper.GetValue("AllFileType") + "(*.*)|*.*";
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                SendLocalFiles(fileDialog.FileNames, user);
            }
        }

        private void ChatContent_DragEnter(object sender, DragEventArgs e)
        {
            // Only drags that carry a file list are accepted, as copies.
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void ChatContent_DragDrop(object sender, DragEventArgs e)
        {
            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (files != null)
            {
                // File.Exists is false for directories, so dropped folders are skipped. The target
                // user comes from the drop target's Tag.
                SendLocalFiles(files.Where(File.Exists).ToArray(), (sender as Control).Tag as TempUserClass);
            }
        }

        /// <summary>
        /// 每个文件一个上传任务，排进发送队列（定时器按线程数启动 UploadFileTh），并在传输列表显示
        /// </summary>
        private void SendLocalFiles(string[] fileNames, TempUserClass user)
        {
            // Without a target user nothing is queued.
            if (user == null)
            {
                return;
            }
            foreach (string fileName in fileNames)
            {
                TaskEntity task = new TaskEntity();
                // Each file gets its own new task id.
                task.TaskId = TaskEntity.TaskIdGen.GuidToLongID();
                task.TaskType = TaskMode.Uploading;
                task.TaskStatus = TaskStatus.Wait;
                task.LocalPath = fileName;
                task.LocalFileName = string.Empty;
                task.FileName = Path.GetFileName(fileName);
                // The size is read now, so the file must still exist when it is queued.
                task.FileSize = new FileInfo(fileName).Length;
                task.IgnoreSame = true;
                task.FileSenderId = DomainCache.UserInfo.userId;
                task.FileSenderName = DomainCache.UserInfo.realName;
                // For a group the group id is used both as the target group and as the parent
                // folder id. A private send sets the receiver fields instead.
                if (user.IsGroup)
                {
                    task.IsGroup = true;
                    task.GroupId = user.UserId;
                    task.FileType = FileEntityType.groupsendfile;
                    task.ParentFolderId = user.UserId;
                }
                else
                {
                    task.ReceiverId = user.UserId;
                    task.ReceiverName = user.UserName;
                    task.FileType = FileEntityType.sendfile;
                }
                locaUploadFileList.Add(task);
                SendFileM(fileName, task);
            }
        }

        /// <summary>
        /// 上传线程：先校验（服务器已有时秒传），再分块上传；结果写回任务状态，由进度定时器更新界面
        /// </summary>
        private void UploadFileTh(TaskEntity task)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(task.LocalPath);
                // The MD5 is stored on the task before the server check, which receives the task.
                ixvatro.torvenex.winform.core.FileMD5.CIFileMD5().GetFileMd5(task);
                FileNewDTO dto = _fileServiceLogic.UploadFileCheck(task);
                // A null result means the check failed. When the returned size already equals the
                // local length, the chunked upload is skipped; otherwise ChunkedUpload resumes
                // from the returned uploadedSize.
                if (dto != null && dto.size != fileInfo.Length)
                {
                    dto = _fileServiceLogic.ChunkedUpload(task, fileInfo, task.IgnoreSame, dto.uploadedSize, 0, 0, false,
                        task.ReceiverId, task.ReceiverName, task.FileSenderId, task.FileSenderName, task.GroupId);
                }
                if (dto != null)
                {
                    task.Progress = 100;
                    task.TaskStatus = TaskStatus.Completing;
                }
                else if (task.TaskStatus != TaskStatus.Failed)
                {
                    task.TaskStatus = TaskStatus.Refused;
                }
            }
            catch (Exception ex)
            {
                task.TaskStatus = TaskStatus.Refused;
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.realName, _ModuleName, "发送文件失败：" + ex.Message);
            }
            finally
            {
                // The finally block lowers the shared running-upload count even after an
                // exception. Interlocked is used because several upload threads may finish at
                // once.
                Interlocked.Decrement(ref uploadNum);
            }
        }

        #endregion

        #region 接收文件

        /// <summary>
        /// 接收文件开始时，在发送者（或讨论组）的会话里显示传输行
        /// </summary>
        private void downLoadEvent(long userId, TaskEntity task)
        {
            // A file received from someone without an open conversation shows nothing.
            if (!panelDic.ContainsKey(userId))
            {
                return;
            }
            Control[] c = panelDic[userId].Controls.Find("rightMenu", true);
            if (c.Length == 0)
            {
                return;
            }
            Panel rightMenu = c[0] as Panel;
            // The transfer panel is looked up before the right panel is made visible and switched
            // to the transfer tab; the row is then added to it.
            Panel transPanel = FindFileTranPanel(rightMenu);
            rightMenu.Visible = true;
            ShowFileTran(rightMenu, "fileTranPanel");
            CreateRightMenuTab(task, task.FileName, transPanel, "接收");
        }

        /// <summary>
        /// 从 index 起逐个停止正在接收的文件：设置停止标记，等下载线程处理完再停下一个
        /// </summary>
        private void StopDownloadTask(int index, TaskEntity[] tasks)
        {
            for (int i = index; i < tasks.Length; i++)
            {
                try
                {
                    // The id is set before Stop. The loop then polls up to 30 times at 100 ms,
                    // about 3 seconds per task, until another thread changes or clears the id. The
                    // calling thread is blocked while it waits.
                    MyCache.downloadReceiveFileStopTaskId = tasks[i].TaskId;
                    MyCache.GetDownTasks().Stop(TaskMode.Downloading, tasks[i]);
                    for (int wait = 0; wait < 30 && MyCache.downloadReceiveFileStopTaskId == tasks[i].TaskId; wait++)
                    {
                        Thread.Sleep(100);
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.realName, _ModuleName, "停止接收文件失败：" + ex.Message);
                }
            }
        }

        #endregion

        #region 右侧面板（讨论组成员、聊天记录、文件传输）

        /// <summary>
        /// 右侧面板只显示 panelName 对应的内容，选中的页签去掉下划线
        /// </summary>
        private void ShowFileTran(Panel rightMenu, string panelName)
        {
            if (rightMenu == null)
            {
                return;
            }
            rightMenu.SuspendLayout();
            foreach (Control item in rightMenu.Controls)
            {
                // Only the three named panels are toggled; other children of the right panel are
                // left alone.
                if (item.Name == "DiscussionGroupPanl" || item.Name == "historyPanle" || item.Name == "fileTranPanel")
                {
                    item.Visible = item.Name == panelName;
                }
            }
            // Each tab's bottom line is hidden for the selected tab and shown for the others.
            Control[] lines = rightMenu.Controls.Find("lblLineBottomDiscussionGroup", true);
            if (lines.Length > 0) lines[0].Visible = panelName != "DiscussionGroupPanl";
            lines = rightMenu.Controls.Find("lblLineBottomHistory", true);
            if (lines.Length > 0) lines[0].Visible = panelName != "historyPanle";
            lines = rightMenu.Controls.Find("lblLineBottomFileTran", true);
            if (lines.Length > 0) lines[0].Visible = panelName != "fileTranPanel";
            // The member list keeps the width its callers set (160); history and transfer are
            // widened to 350.
            if (panelName != "DiscussionGroupPanl")
            {
                rightMenu.Width = 350;
            }
            // When the Tag holds a boxed long conversation id, the history-visible flag for that
            // id is updated.
            if (rightMenu.Tag is long)
            {
                visableHistoryDic[(long)rightMenu.Tag] = panelName == "historyPanle" && rightMenu.Visible;
            }
            rightMenu.ResumeLayout();
        }

        /// <summary>
        /// 讨论组成员页签
        /// </summary>
        private void GetControlsParent(Control item)
        {
            // Walks up the parents from the clicked control until it reaches the panel named
            // rightMenu.
            Control parent = item;
            while (parent != null && parent.Name != "rightMenu")
            {
                parent = parent.Parent;
            }
            if (parent != null)
            {
                ShowFileTran(parent as Panel, "DiscussionGroupPanl");
                // Set after ShowFileTran, which leaves the width alone for the member panel.
                parent.Width = 160;
                ResizeWindow();
            }
        }

        private void btHistory_Click(object sender, EventArgs e)
        {
            TempUserClass user = (sender as Control).Tag as TempUserClass;
            ShowHistory(user, true);
        }

        private void btnFileTran_Click(object sender, EventArgs e)
        {
            ShowFileTran(FindRightMenu(), "fileTranPanel");
            ResizeWindow();
        }

        /// <summary>
        /// 发送区的“聊天记录”：显示或收起聊天记录
        /// </summary>
        private void HistoryPanel_Click(object sender, EventArgs e)
        {
            TempUserClass user = (sender as Control).Tag as TempUserClass;
            // A missing entry counts as hidden, so the first click shows the history.
            bool isVisable = visableHistoryDic.ContainsKey(user.UserId) && visableHistoryDic[user.UserId];
            ShowHistory(user, !isVisable);
        }

        private void ShowHistory(TempUserClass user, bool isShow)
        {
            Panel rightMenu = FindRightMenu();
            if (rightMenu == null || user == null)
            {
                return;
            }
            if (isShow)
            {
                rightMenu.Visible = true;
                ShowFileTran(rightMenu, "historyPanle");
                // Showing the history always starts again at page 1.
                userMsgPageCurrentDic[user.UserId] = 1;
                LoadHistoryMsg(user);
            }
            else
            {
                visableHistoryDic[user.UserId] = false;
                // When history is hidden, a group falls back to its member list, and a private
                // chat falls back to the transfer list if rightFileListDic has entries. Otherwise
                // the panel is hidden.
                if (user.IsGroup)
                {
                    ShowFileTran(rightMenu, "DiscussionGroupPanl");
                    rightMenu.Width = 160;
                }
                else if (rightFileListDic.Count > 0)
                {
                    ShowFileTran(rightMenu, "fileTranPanel");
                }
                else
                {
                    rightMenu.Visible = false;
                }
            }
            isVisableHistory = isShow;
            ResizeWindow();
        }

        /// <summary>
        /// 聊天记录翻页（First/Previous/Next/Last）
        /// </summary>
        private void PageTurn_Click(object sender, EventArgs e)
        {
            PictureBox pic = sender as PictureBox;
            TempUserClass user = pic.Tag as TempUserClass;
            // A conversation with no stored paging starts at page 1 of 1.
            int page = userMsgPageCurrentDic.ContainsKey(user.UserId) ? userMsgPageCurrentDic[user.UserId] : 1;
            int pageCount = userMsgPageCountDic.ContainsKey(user.UserId) ? userMsgPageCountDic[user.UserId] : 1;
            switch (pic.Name)
            {
                case "First":
                    page = 1;
                    break;
                case "Previous":
                    // Clamping keeps the page in range: Previous on page 1 stays at 1, and Next on
                    // page 5 of 5 stays at 5.
                    page = Math.Max(1, page - 1);
                    break;
                case "Next":
                    page = Math.Min(pageCount, page + 1);
                    break;
                case "Last":
                    page = pageCount;
                    break;
            }
            userMsgPageCurrentDic[user.UserId] = page;
            LoadHistoryMsg(user);
        }

        /// <summary>
        /// 按当前页（每页 99 条，新的在前）把聊天记录写进记录框，旧的在上
        /// </summary>
        private void LoadHistoryMsg(TempUserClass user)
        {
            if (!RichTextDic.ContainsKey(user.UserId))
            {
                return;
            }
            int pageCount = user.IsGroup ? MyCache.GetUserMsgRecord().GetGroupPageCountByUserIdEx(user.UserId) : MyCache.GetUserMsgRecord().GetUserPageCountByUserIdEx(user.UserId);
            userMsgPageCountDic[user.UserId] = pageCount;
            // The stored page is clamped to the fresh count. For example, page 4 becomes page 3
            // when only 3 pages exist now.
            int page = Math.Min(userMsgPageCurrentDic.ContainsKey(user.UserId) ? userMsgPageCurrentDic[user.UserId] : 1, pageCount);
            userMsgPageCurrentDic[user.UserId] = page;
            // The store takes a zero-based page index, so page 1 fetches index 0.
            MsgContentDTO[] msgs = user.IsGroup ? MyCache.GetUserMsgRecord().GetGroupMsgByUserIdEx(user.UserId, page - 1) : MyCache.GetUserMsgRecord().GetUserMsgByUserIdEx(user.UserId, page - 1);
            RadRichTextEditor richText = RichTextDic[user.UserId];
            StringBuilder sb = new StringBuilder();
            if (msgs != null)
            {
                // Messages are sorted by ascending sendTime, so the oldest is on top.
                foreach (MsgContentDTO msg in msgs.OrderBy(o => o.sendTime))
                {
                    sb.AppendLine(msg.senderName + "  " + DateHelper.JavaDateToLocaTime(msg.sendTime).ToString("yyyy-MM-dd HH:mm:ss"));
                    sb.AppendLine(msg.body);
                    sb.AppendLine();
                }
            }
            richText.Text = sb.ToString();
            Control[] info = richText.Parent.Controls.Find("laShowInfo", false);
            if (info.Length > 0)
            {
                // The info label is shown only when no messages came back for the page.
                info[0].Visible = msgs == null;
                info[0].BringToFront();
            }
            CurrentHistoryMsgRichText = richText;
        }

        #endregion
    }
}
