/*
 * Builds the chat window's views on the partial ChatContent form: a row for each file transfer in
 * the right-side menu, the page for each chat, and, for groups, a file list with a hidden
 * recent-downloads panel. Transfer rows are kept in rightFileListDic by task id and carry their
 * TaskEntity in Tag. The cancel label's click handler reads that Tag to drop the row entry, abort
 * the recorded thread, remove the task from the upload list and mark it failed.
 * CreateChatContentView and CreateChatContentViewEx both clear MainView, register the new page in
 * userPanelList and panelDic, and then select the user in the left list. Group file refreshes from
 * the message view and from the clear-downloads action both go through searchGroupFile; the first
 * is marshalled onto the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Telerik.WinControls.UI;
using System.Windows.Forms;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.winform.core;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.component.skin;
using ixvatro.torvenex.winform.component.Contorl.UserContorl;
using ixvatro.component;

namespace ixvatro.torvenex.winform
{
    public partial class ChatContent : RadSkinMain
    {
        /// <summary>
        /// 右侧上传下载操作区域(上传，下载 样式)
        /// </summary>
        /// <param name="task">上传/下载任务实体</param>
        /// <param name="fileName"></param>
        /// <param name="rightMenu"></param>
        /// <param name="type"></param>
        private void CreateRightMenuTab(TaskEntity task, string fileName, Panel rightMenu, string type)
        {
            // Layout of the form and of the menu is suspended so that the row and its six child
            // controls are laid out once, when both are resumed in reverse order at the end of the
            // method.
            this.SuspendLayout();
            rightMenu.SuspendLayout();
            FrmDAddPanel Panel0 = new FrmDAddPanel();
            // The Y offset is 50 px for each row already tracked, so two existing rows give Y =
            // 100. Because Dock is then set to Top, the docking layout rather than this Location
            // places each 50 px row across the menu's width.
            Panel0.Location = new Point(0, 1 * (rightFileListDic.Count) * 50);
            Panel0.Dock = DockStyle.Top;
            Panel0.Size = new Size(335, 50);
            Panel0.BackColor = Color.White;
            Panel0.Margin = new Padding(0);
            // The row and the cancel label keep the whole TaskEntity in Tag, while the progress
            // bar keeps only TaskId, so any code reading these Tags must cast to match.
            Panel0.Tag = task;
            PictureBox picMsgIcon = new PictureBox();
            picMsgIcon.Size = new Size(48, 48);
            picMsgIcon.Location = new Point(0, 0);
            // GetImage turns the file's extension into an integer, and that integer plus ".png"
            // under imgPath names the icon file; Image.FromFile throws if that file does not
            // exist.
            int imgType = FormHelper.GetImage(false, Path.GetExtension(task.FileName), false, false, false, false);
            picMsgIcon.Image = Image.FromFile(imgPath + imgType + ".png");
            //上传还是下载
            Label laTypeTitlle = new Label();
            // The title holds the type text passed in and sits right of the 48 px icon in a fixed
            // 35 x 15 box, so longer text is clipped.
            laTypeTitlle.Location = new Point(45, 9);
            laTypeTitlle.AutoSize = false;
            laTypeTitlle.Size = new Size(35, 15);
            laTypeTitlle.Text = type;
            laTypeTitlle.Font = new Font("微软雅黑", 12, GraphicsUnit.Pixel);
            laTypeTitlle.ForeColor = Color.FromArgb(153, 153, 153);
            //文件名称
            Label lafilename = new Label();
            lafilename.Location = new Point(77, 8);
            lafilename.AutoSize = false;
            lafilename.Size = new Size(250, 15);
            // AutoEllipsis ends a long file name with "..." inside the fixed 250 px width instead
            // of letting it run past the row.
            lafilename.AutoEllipsis = true;
            lafilename.Text = fileName;
            lafilename.Font = new Font("微软雅黑", 12, GraphicsUnit.Pixel);
            lafilename.ForeColor = Color.FromArgb(120, 120, 120);
            //进度条
            RadProgressBar radProgressBar1 = new RadProgressBar();
            radProgressBar1.Location = new System.Drawing.Point(5, 28);
            radProgressBar1.Name = "radProgressBar1";
            radProgressBar1.ThemeName = "Office2013Light";
            radProgressBar1.SeparatorColor1 = System.Drawing.Color.FromArgb(0, 120, 250);
            radProgressBar1.SeparatorWidth = 0;
            radProgressBar1.ShowProgressIndicators = true;
            // The bar is 320 x 3 and starts at X = 5, so it ends at X = 325 inside the 335 px row
            // and forms a thin line under the title.
            radProgressBar1.Size = new System.Drawing.Size(320, 3);
            radProgressBar1.StepWidth = 13;
            radProgressBar1.SweepAngle = 120;
            // Tag is the task id, not the task, so the bar can be matched to its transfer by id.
            radProgressBar1.Tag = task.TaskId;
            radProgressBar1.UseCompatibleTextRendering = false;
            radProgressBar1.Text = "";
            //进度文字说明（转文件的单位）
            Label laProgSize = new Label();
            laProgSize.Name = "laProgSize";
            //文件大小
            laProgSize.Text = task.FileSize.Format();
            laProgSize.Font = new Font("微软雅黑", 9, GraphicsUnit.Pixel);
            laProgSize.Location = new Point(48, 32);
            laProgSize.ForeColor = Color.FromArgb(120, 120, 120);
            //取消
            Label laEndTransmission = new Label();
            laEndTransmission.Name = "laEndTransmission";
            laEndTransmission.Text = CultureHelper.GetValue("Cancel");
            // Tag carries the task so that LaEndTransmission_Click can get it back from the
            // sender.
            laEndTransmission.Tag = task;
            laEndTransmission.Font = new Font("微软雅黑", 11, GraphicsUnit.Pixel);
            laEndTransmission.Location = new Point(295, 30);
            laEndTransmission.ForeColor = Color.FromArgb(120, 120, 120);
            laEndTransmission.Cursor = Cursors.Hand;
            laEndTransmission.Click += LaEndTransmission_Click;

            Panel0.Controls.Add(picMsgIcon);
            Panel0.Controls.Add(laTypeTitlle);
            Panel0.Controls.Add(lafilename);
            Panel0.Controls.Add(radProgressBar1);
            Panel0.Controls.Add(laProgSize);
            Panel0.Controls.Add(laEndTransmission);            
            // The dictionary key is the task id, so calling this twice for the same task throws on
            // Add after the row has been fully built.
            rightFileListDic.Add(task.TaskId, Panel0);
            rightMenu.Controls.Add(Panel0);
 
            rightMenu.ResumeLayout();
            this.ResumeLayout();
        }

        /// <summary>
        /// 结束文件传输
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LaEndTransmission_Click(object sender, EventArgs e)
        {
            // All steps run inside one try, so a failure partway through, such as a sender without
            // a TaskEntity Tag, leaves the remaining steps undone and is only logged.
            try
            {
                TaskEntity task = (sender as Label).Tag as TaskEntity;
                // A single cache field holds the cancelled id, so cancelling a second transfer
                // replaces the first id.
                MyCache.downloadReceiveFileStopTaskId = task.TaskId; //取消接受下载
                //群组接收取消下载页面按钮状态进行修改
                MsgContentDTO msgContent = new MsgContentDTO();
                msgContent = MyCache.GetUserMsgRecord().GetUserMsgByLocalMsgId(task.LocalMsgId);
                // The message is looked up by the task's LocalMsgId. When no record exists, the
                // status update is skipped and the cancel continues.
                if (msgContent != null)
                {
                    msgContent.IsReceiverDownloadStatus = true;
                    MyCache.GetUserMsgRecord().UpdatedUserMsg(msgContent);
                }
                // Removes the entry keyed by the task id, the same key used when
                // CreateRightMenuTab added the row.
                rightFileListDic.Remove(task.TaskId);
                // A positive TaskThId is taken as the sign that a worker thread was registered for
                // this task in userThreadDic.
                if (task.TaskThId > 0)
                {
                    try
                    {
                        // The inner try swallows any exception from the lookup or from Abort,
                        // including a missing key, so the entry is still removed on the next line.
                        if (userThreadDic.Count > 0)
                        {
                            userThreadDic[task.TaskId].Abort();
                        }
                    }
                    catch (Exception) { }
                    userThreadDic.Remove(task.TaskId);
                }
                // The task leaves the upload queue and is then marked Failed, which is the last
                // step of the cancel.
                locaUploadFileList.Remove(task); //从发送文件队列集合中移除当前发送文件
                task.TaskStatus = TaskStatus.Failed;
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "ChatContent_LaEndTransmission_Click", "即时通讯聊天文件传输取消队列异常：" + ex.Message);
            }
        }
        /// <summary>
        /// 加载新的用户聊天页面
        /// </summary>
        /// <param name="user"></param>
        /// <param name="msg"></param>
        private void CreateChatContentView(TempUserClass user, MsgContentDTO[] msg = null)
        {
            this.SuspendLayout();
            long userId = user.UserId;
            // Clearing MainView first means only the page built here is shown; earlier pages stay
            // reachable through userPanelList and panelDic.
            MainView.Controls.Clear();

            Panel panel = new Panel();
            panel.BackColor = Color.White;
            panel.Name = "userMainPanel";
            panel.Dock = DockStyle.Fill;
            panel.Margin = new Padding(0);
            // The page panel carries the user in Tag.
            panel.Tag = user;

            Panel panelTopArea = new Panel();
            // Group chats get a 60 px title bar and one-to-one chats a 75 px bar.
            if (user.IsGroup)
            {
                panelTopArea.Height = 60;
            }
            else
            {
                panelTopArea.Height = 75;
            }
            panelTopArea.Dock = DockStyle.Top;
            panelTopArea.BackColor = Color.FromArgb(245, 245, 245);
            panelTopArea.Margin = new Padding(0, 0, 0, 1);
            // topPanel_MouseDown is attached to the title bar before InitUserChatTopAreaControl
            // fills it with its controls.
            panelTopArea.MouseDown += topPanel_MouseDown;
            //聊天右边二级页面操作区域按钮初始化
            InitUserChatTopAreaControl(user, panelTopArea);

            // A 28 px menu bar with a 1 px bottom border label in borderColor; loadTopPagePan
            // fills it, and the bar is placed on the page only for groups.
            Panel panelMenu = new Panel();
            panelMenu.Height = 28;
            panelMenu.Dock = DockStyle.Top;
            panelMenu.Paint += TopBorder_Paint;
            loadTopPagePan(panelMenu, user);
            //下边框
            PelrafenLabel labMenuBottomBorder = new PelrafenLabel();
            labMenuBottomBorder.Height = 1;
            labMenuBottomBorder.Dock = DockStyle.Bottom;
            labMenuBottomBorder.BackColor = borderColor;

            panelMenu.Controls.Add(labMenuBottomBorder);


            //主题文件列表展示页面

            Panel fileListPan = new Panel();
            // The file list panel starts hidden, so the page shows the message view first.
            fileListPan.Name = "fileListPan";
            fileListPan.Dock = DockStyle.Fill;
            fileListPan.Visible = false;



            Panel msgPan = new Panel();
            msgPan.Name = "msgPan";
            msgPan.Dock = DockStyle.Fill;

            // ChatContentMian is built from the user and the optional msg array. Its
            // loadGroupFileEvent is routed to MsgContent_loadGroupFileEvent so the group file list
            // can be refreshed.
            PelrafenUserControl webDocument = new ChatContentMian(user, msg);
            webDocument.Dock = DockStyle.Fill;
            webDocument.Name = "webDocument";
            ((ChatContentMian)webDocument).loadGroupFileEvent += MsgContent_loadGroupFileEvent;
            Panel panelRightArea = InitUserChatRightContentAreaControl(user);

            Panel panelButtomArea = new Panel();
            // A 160 px send area docked at the bottom of msgPan, below the message view.
            panelButtomArea.Height = 160;
            panelButtomArea.Margin = new Padding(0);
            panelButtomArea.BackColor = Color.White;
            panelButtomArea.Dock = DockStyle.Bottom;
            panelButtomArea.Paint += PanelNoBorder_Paint;
            panelButtomArea.Name = "sendPanel";

            //发送消息区域按钮初始化
            InitUserChatSendMsgAreaControl(panelButtomArea, user);

            //放到面板上
            msgPan.Controls.Add(webDocument);
            // webDocument, added just before with Dock Fill, takes the space left after this
            // bottom send area and the right area have docked.
            msgPan.Controls.Add(panelButtomArea);
            // The right area sits in msgPan, where FindRightMenu and the progress timer look for it.
            msgPan.Controls.Add(panelRightArea);

            panel.Controls.Add(msgPan);
            // Docked controls are laid out in reverse order of adding, so later Top-docked bars
            // (menu, then title) sit above the Fill areas added earlier.
            //主题讨论//群组文件
            if (user.IsGroup)
            {
                //讨论组文件列表
                RadGridView gvgroupfilelist = LoadGroupFileList(user);
                // The group's grid is stored in radGroupFileList under the group id.
                radGroupFileList.Add(user.UserId, gvgroupfilelist);
                //讨论组文件列表操作（搜索，格式化显示，文件刷新打开。。。）
                Panel fileListTop = loadFilelistTop(user, gvgroupfilelist.Rows.Count);
                //讨论组最近下载文件
                Panel filedownPan = LoadFileDownPan(user);
                // The recent-downloads panel is added first and is not docked, so it keeps its
                // fixed 380 x 370 size and hidden state; the grid fills the panel and fileListTop
                // docks to the top.
                fileListPan.Controls.Add(filedownPan);
                fileListPan.Controls.Add(gvgroupfilelist);
                // fileListTop's count label is built from the grid's row count at this moment.
                fileListPan.Controls.Add(fileListTop);

                panel.Controls.Add(fileListPan);
                panel.Controls.Add(panelMenu);//主题/文件列表 切换按钮
            }
            //选项条(xx人的会话)
            panel.Controls.Add(panelTopArea);
            // The page is recorded in userPanelList and also in panelDic under the user id.
            userPanelList.Add(panel);
            panelDic.Add(user.UserId, panel);
            MainView.Controls.Add(panel);

            // leftUserListDic must already hold an entry for this user, because its indexer is
            // read here to mark that entry as selected.
            CurrentSelectedUser(leftUserListDic[user.UserId]);
            this.ResumeLayout();
        }
        /// <summary>
        /// 加载扁平结构的消息
        /// </summary>
        /// <param name="user"></param>
        /// <param name="msg"></param>
        private void CreateChatContentViewEx(TempUserClass user, MsgContentDTO[] msg = null)
        {
            // Builds the same page frame as CreateChatContentView, but only the title bar and
            // message view; no send area, right area, menu bar or group file list is created.
            this.SuspendLayout();
            long userId = user.UserId;

            MainView.Controls.Clear();

            Panel panel = new Panel();
            panel.BackColor = Color.White;
            panel.Name = "userMainPanel";
            panel.Dock = DockStyle.Fill;
            panel.Margin = new Padding(0);
            panel.Tag = user;

            Panel panelTopArea = new Panel();
            if (user.IsGroup)
            {
                panelTopArea.Height = 60;
            }
            else
            {
                panelTopArea.Height = 75;
            }
            panelTopArea.Dock = DockStyle.Top;
            panelTopArea.BackColor = Color.FromArgb(245, 245, 245);
            panelTopArea.Margin = new Padding(0, 0, 0, 1);
            panelTopArea.MouseDown += topPanel_MouseDown;
            //聊天右边二级页面操作区域按钮初始化
            InitUserChatTopAreaControl(user, panelTopArea);

            Panel msgPan = new Panel();
            msgPan.Name = "msgPan";
            msgPan.Dock = DockStyle.Fill;

            PelrafenUserControl webDocument = new ChatContentMian(user, msg);
            webDocument.Dock = DockStyle.Fill;
            webDocument.Name = "webDocument";
            ((ChatContentMian)webDocument).loadGroupFileEvent += MsgContent_loadGroupFileEvent;

            msgPan.Controls.Add(webDocument);

            panel.Controls.Add(msgPan);
            //选项条(xx人的会话)
            panel.Controls.Add(panelTopArea);
            userPanelList.Add(panel);
            // Registered in userPanelList and panelDic the same way, so a page from either builder
            // can be found by user id.
            panelDic.Add(user.UserId, panel);
            MainView.Controls.Add(panel);
            CurrentSelectedUser(leftUserListDic[user.UserId]);
            this.ResumeLayout();
        }

        /// <summary>
        /// 群组文件发送之后刷新界面  解耦-》接收消息底层与界面层的分离
        /// </summary>
        /// <param name="groupId"></param>
        private void MsgContent_loadGroupFileEvent(long groupId)
        {
            // Exceptions from BeginInvoke itself, such as when the form has no window handle yet,
            // are dropped by the empty catch.
            try
            {
                // BeginInvoke queues the search on the form's UI thread and returns at once, so
                // the thread that raised the event does not wait and the grid is touched only on
                // the UI thread.
                this.BeginInvoke(new MethodInvoker(() => {
                    // Passes an empty keyword and a null second argument, together with the group
                    // id from the event.
                    searchGroupFile(string.Empty, null, groupId);
                }));
            }
            catch (Exception)
            { 
            }
           
        }
        private Panel LoadFileDownPan(TempUserClass user)
        {
            // A hidden 380 x 370 popup panel. It is not docked, so its fixed size holds inside
            // fileListPan.
            Panel downPan = new Panel() { Name = "downPan", Size = new System.Drawing.Size(380, 370), Visible = false };
            #region 顶部 显示近期下载的文件
            //border
            Label laBorderTop = new Label();
            // Four 1 px gray labels, each docked to one edge, draw the panel's border.
            laBorderTop.AutoSize = false;
            laBorderTop.Size = new Size(1, 1);
            laBorderTop.BackColor = Color.FromArgb(220, 220, 220);
            laBorderTop.Dock = DockStyle.Top;


            Label laBorderLeft = new Label();
            laBorderLeft.AutoSize = false;
            laBorderLeft.Size = new Size(1, 1);
            laBorderLeft.BackColor = Color.FromArgb(220, 220, 220);
            laBorderLeft.Dock = DockStyle.Left;

            Label laBorderRight = new Label();
            laBorderRight.AutoSize = false;
            laBorderRight.Size = new Size(1, 1);
            laBorderRight.BackColor = Color.FromArgb(220, 220, 220);
            laBorderRight.Dock = DockStyle.Right;

            Label laBorderButtom = new Label();
            laBorderButtom.AutoSize = false;
            laBorderButtom.Size = new Size(1, 1);
            laBorderButtom.BackColor = Color.FromArgb(220, 220, 220);
            laBorderButtom.Dock = DockStyle.Bottom;

            Panel panelTop = new Panel();
            panelTop.Height = 26;
            panelTop.Dock = DockStyle.Top;
            panelTop.BackColor = Color.FromArgb(245, 245, 245);


            Label laemp = new Label();
            laemp.Name = "ladownClear";
            laemp.Text = "清除已下载文件";
            laemp.ForeColor = Color.FromArgb(80, 80, 80);
            laemp.Location = new Point(2, 1);
            laemp.Font = new Font("微软雅黑", 12, System.Drawing.GraphicsUnit.Pixel);
            laemp.AutoSize = false;
            laemp.Padding = new Padding(6, 3, 3, 3);
            // AutoSize is already off, so Size.Width is the label's default width; the label ends
            // up 10 px narrower than that and 23 px tall.
            laemp.Size = new Size(laemp.Size.Width - 10, 23);
            laemp.Cursor = Cursors.Hand;
            laemp.Click += Laemp_Click;
            laemp.MouseLeave += Laemp_MouseLeave;
            laemp.MouseMove += Laemp_MouseMove;


            PictureBox picClose = new PictureBox();
            picClose.Image = Res.button.normal.wclose_g;
            picClose.Size = new System.Drawing.Size(16, 16);
            picClose.Cursor = Cursors.Hand;
            // The close icon at X = 355 with width 16 ends at 371, inside the 380 px panel and its
            // 1 px right border.
            picClose.Location = new Point(355, 5);
            picClose.Click += PicClose_Click;
            //添加
            panelTop.Controls.Add(picClose);
            panelTop.Controls.Add(laemp);

            #endregion
            #region 文件列表

            //文件列表
            RadGridView gridDown = new RadGridView();
            gridDown.Name = "gridDown";
            gridDown.AllowDeleteRow = false;//讨论组文件列表 禁止删除一行（删除会报异常）修改光标位置会报错
            gridDown.ShowGroupPanel = false;
            gridDown.HorizontalScrollState = Telerik.WinControls.UI.ScrollState.AlwaysHide;
            gridDown.AllowAddNewRow = false;
            // Rows are 50 px tall. The horizontal scrollbar is always hidden, so the visible
            // columns, 40 + 230 + 70 + 40 = 380 px, must fit.
            gridDown.TableElement.RowHeight = 50;
            gridDown.AllowCellContextMenu = false;
            gridDown.AllowColumnHeaderContextMenu = false;
            gridDown.ThemeName = "Office2013Light";
            gridDown.ShowNoDataText = false;
            gridDown.Dock = DockStyle.Fill;
            gridDown.ShowRowHeaderColumn = false;

            //添加列
            GridViewImageColumn clFileType = new GridViewImageColumn();
            clFileType.FieldName = "fileImg";
            clFileType.Name = "fileImg";
            clFileType.HeaderText = "";
            clFileType.ReadOnly = true;
            clFileType.Width = 40;
            gridDown.Columns.Add(clFileType);

            GridViewTextBoxColumn clFileName = new GridViewTextBoxColumn();
            clFileName.FieldName = "fileName";
            clFileName.Name = "fileName";
            clFileName.HeaderText = CultureHelper.GetValue("FileName");
            clFileName.ReadOnly = true;
            clFileName.Width = 230;
            clFileName.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridDown.Columns.Add(clFileName);


            GridViewTextBoxColumn clSize = new GridViewTextBoxColumn();
            clSize.FieldName = "fileSize";
            clSize.Name = "fileSize";
            clSize.HeaderText = CultureHelper.GetValue("FileSize");
            clSize.ReadOnly = true;
            clSize.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            clSize.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;//文件大小左对齐
            clSize.Width = 70;
            gridDown.Columns.Add(clSize);


            GridViewImageColumn clOpr = new GridViewImageColumn();
            clOpr.FieldName = "fileOpen";
            clOpr.Name = "fileOpen";
            clOpr.HeaderText = "";
            clOpr.ReadOnly = true;
            clOpr.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            clOpr.Width = 40;
            gridDown.Columns.Add(clOpr);

            // filePath is hidden with zero width; it only carries the file name that is read when
            // the open column is clicked.
            GridViewTextBoxColumn filePath = new GridViewTextBoxColumn();
            filePath.FieldName = "filePath";
            filePath.Name = "filePath";
            filePath.HeaderText = "";
            filePath.ReadOnly = true;
            filePath.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            filePath.Width = 0;
            filePath.IsVisible = false;
            gridDown.Columns.Add(filePath);

            //单元格格式化
            gridDown.CellFormatting += GridDown_CellFormatting;
            //单元格点击
            gridDown.CellClick += GridDown_CellClick;

            #endregion
            // The grid is added first with Fill and the four borders last, so the borders take the
            // outer edges, the header docks inside the top border, and the grid fills the rest.
            downPan.Controls.Add(gridDown);
            downPan.Controls.Add(panelTop);
            downPan.Controls.Add(laBorderTop);
            downPan.Controls.Add(laBorderLeft);
            downPan.Controls.Add(laBorderRight);
            downPan.Controls.Add(laBorderButtom);
            return downPan;
        }

        /// <summary>
        /// Hover highlight for the clear label: it turns gray while the mouse moves over it and
        /// goes back to transparent on MouseLeave.
        /// </summary>
        private void Laemp_MouseMove(object sender, MouseEventArgs e)
        {
            ((Label)sender).BackColor = Color.FromArgb(204, 204, 204);
        }

        private void Laemp_MouseLeave(object sender, EventArgs e)
        {
            ((Label)sender).BackColor = Color.Transparent;
        }

        private void PicClose_Click(object sender, EventArgs e)
        {
            try
            {
                // Controls.Find with searchAllChildren set to true searches the whole form, and
                // only the first control named downPan is hidden.
                Control[] downPanArr = this.Controls.Find("downPan", true);
                if (downPanArr.Length > 0)
                {
                    (downPanArr[0] as Panel).Visible = false;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "ChatContent_PicClose_Click", "讨论组文件列表关闭已下载列表异常：" + ex.Message);
            }
        }
        //讨论组文件列表（已下载文件记录列表dgvFileList单击）
        private void GridDown_CellClick(object sender, GridViewCellEventArgs e)
        {
            try
            {
                // Index 3 is the fileOpen image column, so clicks on any other column do nothing.
                if (e.ColumnIndex == 3)
                {
                    // The folder is the login user's download root plus a backslash, and the file
                    // name comes from the row's hidden filePath cell; a null cell value throws and
                    // is logged.
                    string SaveFilePath = MyCache.tmpLoginUser.LocaDownFileSaveRoot + "\\";//默认地址
                    string SaveFileName = e.Row.Cells["filePath"].Value.ToString();

                    _opreatorDoc.OpenFolder(SaveFilePath, SaveFileName);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "ChatContent_GridDown_CellClick", "讨论组文件历史记录打开文件异常：" + ex.Message);
            }
        }

        /// <summary>
        /// 清空当前用户在这个账户下的已下载文件历史记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Laemp_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing is deleted unless the user confirms the ClearDownloadFileDeleteLocalFile
                // prompt.
                if (_opreatorDoc.ShowMsgBtn("ClearDownloadFileDeleteLocalFile", "Information", true))
                {
                    // The label's parent is the header panel and that panel's parent is downPan,
                    // so this loops over downPan's children to find the grid.
                    foreach (var item in ((sender as Label).Parent.Parent as Panel).Controls)
                    {
                        if (item is RadGridView)
                        {
                            RadGridView item_ = item as RadGridView;
                            // History is fetched for CurrentUser.UserId, the selected user, and is
                            // not taken from the grid rows.
                            List<TaskEntity> historyFIlelist = MyCache.GetDownTasks().GetGroupHistoryByFileIdList(CurrentUser.UserId);
                            if (historyFIlelist != null)
                            {
                                string downLoadFolder = MyCache.tmpLoginUser.LocaDownFileSaveRoot + "\\";
                                foreach (var info in historyFIlelist)
                                {
                                    try
                                    {
                                        // Each file is deleted by name from the download root.
                                        // File.Delete does not throw for a missing file, but if it
                                        // throws for another reason, DeleteHistory is skipped for
                                        // that entry and the loop goes on.
                                        File.Delete(downLoadFolder + info.FileName);
                                        MyCache.GetDownTasks().DeleteHistory(TaskMode.Download, info);
                                    }
                                    catch (Exception ex)
                                    {
                                        LogHelper.WriterLog(LogHelper.LogType.ERROR, "ChatContent_Laemp_Click", "删除讨论组下载文件:" + info.FileName + "失败+++" + ex.Message);
                                    }
                                }
                            }
                            // Grid rows are cleared even when the history list is null.
                            item_.Rows.Clear();
                        }
                    }
                    //再重新检索群组文件列表
                    searchGroupFile(string.Empty, null, CurrentUser.UserId);
                    // The success message is shown after the group file list has been searched
                    // again.
                    _opreatorDoc.ShowMsgInfo("ClearDownloadFileSucceed", "Information", true);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "ChatContent_Laemp_Click", "清空讨论组下载文件历史记录异常：" + ex.Message);
            }

        }
        //讨论组群文件格式化显示
        private void GridDown_CellFormatting(object sender, CellFormattingEventArgs e)
        {
            // Only data cells are styled; header and other elements fail the cast and keep their
            // own look.
            GridDataCellElement element = e.CellElement as GridDataCellElement;
            if (element != null)
            {
                // Fill is turned off and all four borders are drawn, which gives outlined cells
                // over the grid's background.
                element.DrawFill = false;
                element.DrawBorder = true; //边框 true  
                element.BorderBoxStyle = Telerik.WinControls.BorderBoxStyle.FourBorders;
                element.BorderDrawMode = default(Telerik.WinControls.BorderDrawModes);
            }
        }
        /// <summary>
        /// 讨论组文件操作（搜索，格式化显示，文件刷新打开。。。）
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        private Panel loadFilelistTop(TempUserClass user, int fileCount)
        {
            // A 30 px bar docked at the top of the file list, with the count on the left and a 280
            // px operations panel on the right.
            Panel fileListTop = new Panel() { Height = 30, Dock = DockStyle.Top, };

            Label laFileCount = new Label();
            laFileCount.Name = "showFileCount";
            // FileCount is a localized format string whose placeholder receives fileCount; for
            // example, 12 rows in the grid at build time give a count of 12.
            laFileCount.Text = string.Format(CultureHelper.GetValue("FileCount"), fileCount);
            laFileCount.Location = new Point(10, 6);
            laFileCount.Font = new Font("微软雅黑", 13, GraphicsUnit.Pixel);
            laFileCount.ForeColor = Color.FromArgb(102, 102, 102);

            Panel panelOpr = new Panel();
            panelOpr.Width = 280;
            panelOpr.Dock = DockStyle.Right;
            //搜索输入
            Panel pansearch = new Panel();
            pansearch.Width = 160;
            pansearch.Height = 20;
            pansearch.BackgroundImage=Res.button.topmenu.Groupsearch;
            // The search box starts at X = 25 and is 160 px wide, so it ends at 185. The download
            // label starts at X = 195 and is 70 px wide, so it ends at 265, inside the 280 px
            // panel.
            pansearch.Location = new System.Drawing.Point(25, 4);
            TextBox txtsearch = new TextBox();
            txtsearch.BorderStyle = BorderStyle.None;
            txtsearch.Width = 130;
            // The box starts with the localized Search text in light gray. Search_KeyPress and
            // Search_Click are the handlers attached to it.
            txtsearch.Text = CultureHelper.GetValue("Search");
            txtsearch.KeyPress += Search_KeyPress;
            txtsearch.Click += Search_Click;
            txtsearch.Location = new Point(8, 2);
            txtsearch.Font = new Font("微软雅黑", 12, GraphicsUnit.Pixel);
            txtsearch.ForeColor = Color.FromArgb(170, 170, 170);            
            //放大镜
            PictureBox getpic = new PictureBox();
            getpic.Image = Res.button.normal.search;
            getpic.Size = new Size(13, 13);
            // The magnifier at X = 144 sits right of the text box, which spans 8 to 138 inside the
            // 160 px search panel.
            getpic.Location = new Point(144, 4);
            getpic.SizeMode = PictureBoxSizeMode.Zoom;
            getpic.Cursor = Cursors.Hand;
            getpic.Click += Getpic_Click;
            //下载按钮
            Label ladownTask = new Label();
            ladownTask.AutoSize = false;
            ladownTask.Size = new Size(70, 24);
            ladownTask.Location = new Point(195, 2);
            ladownTask.Text = " " + CultureHelper.GetValue("DownloadEx");
            ladownTask.Image = Res.button.normal.groupFolder;
            ladownTask.ImageAlign = ContentAlignment.BottomLeft;
            // The icon sits at the bottom left and the text at the middle right of the fixed 70 x
            // 24 label; the leading space in the text keeps it apart from the icon.
            ladownTask.TextAlign = ContentAlignment.MiddleRight;
            ladownTask.Font = new Font("微软雅黑", 13, GraphicsUnit.Pixel);
            ladownTask.ForeColor = Color.FromArgb(150, 150, 150);
            ladownTask.Cursor = Cursors.Hand;
            ladownTask.Click += LadownTask_Click;

            pansearch.Controls.Add(getpic);
            pansearch.Controls.Add(txtsearch);
            panelOpr.Controls.Add(ladownTask);
            panelOpr.Controls.Add(pansearch);
      
            fileListTop.Controls.Add(panelOpr);
            fileListTop.Controls.Add(laFileCount);
            return fileListTop;
        }

    }
}
