/*
 * Runs a chat window that shows per-conversation message panels, a side panel of file transfers
 * and a group file grid, and keeps them in step with a shared task cache through Windows Forms
 * timers that tick on the UI thread. One timer starts at most one pending receive download per
 * tick on the thread pool and at most one queued upload per tick on its own thread. Another walks
 * the nested panel tree to refresh each transfer's progress bar, removing finished entries and
 * collapsing the side panel once rightFileListDic is empty. A third refreshes "NewTask" rows of
 * the current group's file grid from active or historical download tasks. winClose tears all of
 * this down: it clears the per-conversation caches, stops downloads and aborts upload threads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using ixvatro.torvenex.domain.model;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.component.skin;
using ixvatro.torvenex.winform.core;
using DomainCache = ixvatro.torvenex.domain.DomainCache;
using Thread = System.Threading.Thread;
using ixvatro.component;
using Telerik.WinControls.UI;
using DomainFileHelper = ixvatro.torvenex.winform.component.FileHelper;
using LogHelper = ixvatro.component.LogHelper;
using MsgContentDTO = ixvatro.torvenex.domain.model.dto.MsgContentDTO;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using FormHelper = ixvatro.torvenex.winform.component.FormHelper;

namespace ixvatro.torvenex.winform
{
    /// <summary>
    /// 聊天窗体
    /// </summary>
    public partial class ChatContent : RadSkinMain
    {
        NetSocketMsg socketMsg;

        /// <summary>
        /// Keyed by a long id; cleared together with userList when the window closes.
        /// </summary>
        Dictionary<long, Panel> panelDic = new Dictionary<long, Panel>(); //聊天用户面板缓存

        public List<TempUserClass> userList = new List<TempUserClass>();

        Dictionary<long, Panel> leftUserListDic = new Dictionary<long, Panel>(); //左侧用户列表

        /// <summary>
        /// Transfer entries in the side panel, keyed by task id; when its count drops to zero, the
        /// transfer area collapses or switches to history.
        /// </summary>
        Dictionary<long, Panel> rightFileListDic = new Dictionary<long, Panel>(); //右侧文件列表

        /// <summary>
        /// If any value here is true, an emptied transfer list switches the side panel to
        /// "historyPanle" instead of hiding it.
        /// </summary>
        Dictionary<long, bool> visableHistoryDic = new Dictionary<long, bool>(); //历史记录是否可见

        /// <summary>
        /// Together with userMsgPageCurrentDic, holds per-id paging counters for message history;
        /// both are cleared on close.
        /// </summary>
        Dictionary<long, int> userMsgPageCountDic = new Dictionary<long, int>(); //聊天记录缓存
        Dictionary<long, int> userMsgPageCurrentDic = new Dictionary<long, int>(); //聊天记录缓存

        private Dictionary<long, RadRichTextEditor> RichTextDic = new Dictionary<long, RadRichTextEditor>();
        private string _receiverName = string.Empty; //接收者名称
        /// <summary>
        /// Counts upload threads started by CommandUpload and is compared against
        /// MySetting.GetTaskThreadNum() before another upload may start.
        /// </summary>
        private int uploadNum = 0; //上传文件线程数量
        /// <summary>
        /// Maps an upload TaskId to its worker thread, so winClose can abort that thread; entries
        /// are added in CommandUpload.
        /// </summary>
        private Dictionary<long, Thread> userThreadDic = new Dictionary<long, Thread>(); //文件线程
        /// <summary>
        /// Per-group member grids and file grids, keyed by the group's UserId;
        /// RedownGroupFilesTime_Tick indexes radGroupFileList with the current group's id.
        /// </summary>
        private Dictionary<long, RadGridView> radGrouoUserGridView = new Dictionary<long, RadGridView>();
        private Dictionary<long, RadGridView> radGroupFileList = new Dictionary<long, RadGridView>();

        /// <summary>
        /// listenMsg ticks every 50 ms, DownloadReceiveFileTimer and redownGroupFilesTime every
        /// 1000 ms, and the progress timer every 500 ms; all four are started in InitTimer.
        /// listenUserWindowTimer is not started there.
        /// </summary>
        private System.Windows.Forms.Timer listenMsg = new System.Windows.Forms.Timer(); //监听消息窗口
        private System.Windows.Forms.Timer DownloadReceiveFileTimer = new System.Windows.Forms.Timer(); //监听下载文件
        private System.Windows.Forms.Timer listenDownloadReceiveFileProgressTimer = new System.Windows.Forms.Timer(); //监听下载文件进度
        private System.Timers.Timer listenUserWindowTimer = new System.Timers.Timer(); //监听用户登录
        private System.Windows.Forms.Timer redownGroupFilesTime = new System.Windows.Forms.Timer(); //重新加载组文件列表

        /// <summary>
        /// Local upload queue: tasks go from Wait to Executing in CommandUpload, become Refused if
        /// the file is missing, and are removed by ChangeProgress when Completing or Refused.
        /// </summary>
        List<TaskEntity> locaUploadFileList = new List<TaskEntity>(); //文件上传队列
        private FileService _fileService = new FileService(); //业务逻辑层---文件操作
        private FileServiceLogic _fileServiceLogic = FileServiceLogic.CIFileServiceLogic(); //业务逻辑层---文件操作
        private FrmSettingP frmsettingp = FrmSettingP.CIFrmSettingP();

        private DiscussionGroupService discussionService = new DiscussionGroupService(); //讨论组service
        private UserService _userService = new UserService(); //用户service
        /// <summary>
        /// hoverColor and selectedColor start as the theme colour and are darkened by InitColor.
        /// </summary>
        private Color borderColor = Color.FromArgb(235, 235, 235); //分割线
        private Color hoverColor = MyCache.SystemThemeColor; //鼠标停留
        private Color selectedColor = MyCache.SystemThemeColor; //选中颜色
        private Font font = new Font("微软雅黑", 12, GraphicsUnit.Pixel);
        private FrmDAddPanel leftMenu = new FrmDAddPanel(); //左边菜单
        private Panel MainView = new Panel(); //主界面

        private System.ComponentModel.IContainer components;
        private Telerik.WinControls.Themes.Office2013LightTheme office2013LightTheme1;
        private System.Windows.Forms.ToolTip toolTip1;
        private Telerik.WinControls.Themes.Office2013LightTheme office2013LightTheme2;

        [DllImport("user32.dll")] //如果没有这行会出现一个"...类型或命名空间名称"user32"找不到"之类的提示
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll")] //如果没有这行会出现一个"...类型或命名空间名称"user32"找不到"之类的提示
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

        /// <summary>
        /// Win32 values of the same names: the system-command message, the move command and the
        /// caption hit-test code.
        /// </summary>
        public const int WM_SYSCOMMAND = 0x0112;

        public const int SC_MOVE = 0xF010;

        public const int HTCAPTION = 0x0002;
        ArrayList InitTask = new ArrayList();
        //程序目录
        private string imgPath = FormHelper.GetIxvatroRoot() + @"\resource\images\filetype\48x48\";
        private bool isVisableHistory = false;
        private bool isplusleft = false;
        private bool isplusright = false;
        /// <summary>
        /// 构造函数
        /// </summary>
        public ChatContent()
        {
            // Order matters: the designer controls must exist before LoadPanel and the timers use
            // them, and the timers start before socketMsg is assigned. Setting BackColor to the
            // theme colour after InitColor overrides the white that InitColor sets.
            try
            {
                InitializeComponent();
                LoadPanel();
                InitFrmEvent();
                InitTimer();
                InitColor();
                socketMsg = NetSocketMsg.CINetSocketMsg();
                Icon = new Icon(MyCache.sysIconPath);
                BackColor = MyCache.SystemThemeColor;
                Padding = new Padding(1);
            }
            catch (Exception e)
            {
                // A failure is only logged, so the constructor still returns a partially
                // initialised form, and CICharContent stores it.
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.realName,
                     _ModuleName, "消息窗体初始化失败：" + e.Message);
            }
        }

        //初始化发送消息的时候的一些颜色
        private void InitColor()
        {
            // Both branches set white, so the window background is the same for public and
            // non-public modes.
            if (MyCache.IsPublic)
            {
                BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            }
            else
            {
                BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            }
            // Each channel is reduced by 5% and truncated; for example, R = 200 gives 190 and R =
            // 55 gives 52.25, which becomes 52.
            hoverColor =
                Color.FromArgb(
                    (int)(MyCache.SystemThemeColor.R - MyCache.SystemThemeColor.R * 0.05),
                    (int)(MyCache.SystemThemeColor.G - MyCache.SystemThemeColor.G * 0.05),
                    (int)(MyCache.SystemThemeColor.B - MyCache.SystemThemeColor.B * 0.05));
            // Same as the hover colour but with a 20% reduction; R = 200 gives 160.
            selectedColor = Color.FromArgb(
                (int)(MyCache.SystemThemeColor.R - MyCache.SystemThemeColor.R * 0.2),
                (int)(MyCache.SystemThemeColor.G - MyCache.SystemThemeColor.G * 0.2),
                (int)(MyCache.SystemThemeColor.B - MyCache.SystemThemeColor.B * 0.2));
        }

        #region "CIchart多线程安全类对象实现"
        /// <summary>
        /// 获取用户聊天操作
        /// </summary>
        /// <returns></returns>
        public static ChatContent CICharContent()
        {
            try
            {
                // Double-checked locking: the outer null test skips the lock once the instance
                // exists, and the inner test stops two threads that both passed the outer test
                // from creating two windows.
                if (_instance == null)
                {
                    lock (lockHelper)
                    {
                        if (_instance == null)
                        {
                            _instance = new ChatContent();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.realName,
                     _ModuleName, "消息窗体初始化失败：" + e.Message);
            }
            // Returns null only if an exception occurred before the instance was assigned.
            return _instance;
        }
        #endregion

        /// <summary>
        /// 初始化窗体事件
        /// </summary>
        private void InitFrmEvent()
        {
        }

        //开始定时监控窗口
        private void InitTimer()
        {
            // Every handler registered here runs on the UI thread, so it may touch controls
            // directly.
            listenMsg.Interval = 50;
            listenMsg.Tick += listenMsg_Tick;
            listenMsg.Start();
            DownloadReceiveFileTimer.Tick += DownloadReceiveFile_Event;
            DownloadReceiveFileTimer.Interval = 1000;
            DownloadReceiveFileTimer.Start();
            redownGroupFilesTime.Tick += RedownGroupFilesTime_Tick;
            redownGroupFilesTime.Interval = 1000;
            redownGroupFilesTime.Start();
            listenDownloadReceiveFileProgressTimer.Tick += listenDownloadReceiveFileProgress_Event;
            listenDownloadReceiveFileProgressTimer.Interval = 500;
            listenDownloadReceiveFileProgressTimer.Start();
        }

        /// <summary>
        /// 从讨论组文件列表进入的时候，刷新用户列表，显示下载按钮
        /// </summary>
        void RedownGroupFilesTime_Tick(object sender, EventArgs e)
        {
            try
            {
                // Runs only while a group conversation is selected; if radGroupFileList has no
                // entry for that group's id, the indexer throws and the catch below logs it.
                if (CurrentUser != null && (CurrentUser.IsGroup && radGroupFileList.Count > 0))
                {
                    RadGridView fileGrid = radGroupFileList[CurrentUser.UserId];
                    // Download root of the logged-in user plus a backslash; a completed task's
                    // file name is appended to form the local path.
                    string currntUserLocaPath = ixvatro.torvenex.winform.component.MyCache.tmpLoginUser.LocaDownFileSaveRoot + "\\";
                    foreach (GridViewRowInfo gridRow in fileGrid.Rows)
                    {
                        // Each grid row's Tag holds the server file id used to look up its
                        // download task.
                        long systemfileId = Convert.ToInt64(gridRow.Tag);
                        string status = gridRow.Cells["fileStatus"].Value.ToString();
                        // Only rows still marked "NewTask" are touched, so a row that has already
                        // switched to its finished state is left alone on later ticks.
                        if (status == "NewTask")
                        {
                            // An active download for this file and group only advances the
                            // progress cell.
                            TaskEntity task = MyCache.GetDownTasks().GetTaskByFileId(systemfileId, CurrentUser.UserId);//获取下载文件的项
                            if (task != null)
                            {
                                gridRow.Cells["fileProgress"].Value = task.Progress;
                            }
                            else
                            {
                                // With no active task, the group history is checked; a match
                                // copies its status, swaps the button image and stores the full
                                // local path, which takes the row out of the "NewTask" set.
                                task = MyCache.GetDownTasks().GetGroupHistoryByFileId(systemfileId, CurrentUser.UserId);
                                if (task != null)
                                {
                                    gridRow.Cells["fileStatus"].Value = task.TaskStatus;
                                    gridRow.Cells["fileDown"].Value = Res.button.normal.opGroupFile;
                                    gridRow.Cells["filePath"].Value = currntUserLocaPath + task.FileName;
                                }
                            }
                        }

                    }

                }

            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, "ChatContent_RedownGroupFilesTime_Tick", "刷新讨论组文件列表下载进度 异常：" + ex.Message);
            }
        }

        //关闭界面
        private void winClose()
        {
            bool IsClose = true;
            try
            {
                // Confirmation is asked only when more than one conversation is listed; with zero
                // or one entries, the window closes without prompting.
                if (leftUserListDic.Count > 1)
                {
                    if (_opreatorDoc.ShowMsgBtn("ClosedChatMSg", "Information", true))
                    {
                        IsClose = true;
                        // A second prompt appears only if transfers are still shown; declining it
                        // keeps the window open even though the first prompt was accepted.
                        if (rightFileListDic.Count > 0)
                        {
                            if (_opreatorDoc.ShowMsgBtn("ClosedChatMSg2", "Information", true))
                            {
                                IsClose = true;
                            }
                            else
                            {
                                IsClose = false;
                            }
                        }
                    }
                    else
                    {
                        IsClose = false;
                    }
                }
                if (IsClose)
                {
                    // The form is hidden, not disposed, so the singleton can be shown again with
                    // empty caches.
                    Hide();
                    userList.Clear();
                    userPanelList.Clear();
                    panelDic.Clear();
                    leftMenu.Controls.Clear();
                    userMsgPageCurrentDic.Clear();
                    radGrouoUserGridView.Clear();
                    userMsgPageCountDic.Clear();
                    radGroupFileList.Clear();
                    leftUserListDic.Clear();
                    visableHistoryDic.Clear();
                    RichTextDic.Clear();
                    // The download poller is paused during cleanup so that CommandTransmission
                    // cannot start a new receive task while the current ones are being stopped; it
                    // restarts after the upload cleanup.
                    DownloadReceiveFileTimer.Stop();
                    TaskEntity[] recTask = MyCache.GetDownTasks().GetReceiveFileTaskByRecId(); //正在下载
                    for (int i = 0; i < recTask.Length; i++)
                    {
                        rightFileListDic.Remove(recTask[i].TaskId);
                    }
                    // Stopping the downloads runs on a separate thread so the UI thread is not
                    // blocked; recTask is captured, so that thread works on the array read above.
                    Thread stopDownloadCurrentTaskThread = new Thread(() => StopDownloadTask(0, recTask));
                    stopDownloadCurrentTaskThread.Start();
                    foreach (TaskEntity task2 in locaUploadFileList)
                    {
                        rightFileListDic.Remove(task2.TaskId);
                        // A TaskThId above zero means CommandUpload has already started a thread
                        // for this task; waiting tasks have no thread to abort.
                        if (task2.TaskThId > 0)
                        {
                            try
                            {
                                // Any exception from looking up or aborting the thread is ignored,
                                // so the entry is still removed and the loop continues.
                                if (userThreadDic.Count > 0)
                                    userThreadDic[task2.TaskId].Abort();
                            }
                            catch (Exception ex)
                            {
                            }
                            userThreadDic.Remove(task2.TaskId);
                        }
                    }
                    locaUploadFileList.Clear();
                    DownloadReceiveFileTimer.Start();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.realName,
                    _ModuleName, "关闭ChatContent失败:" + ex.Message);
            }
            finally
            {
                // Runs even when cleanup threw partway, so the conversation and panel caches are
                // emptied whenever closing was confirmed.
                if (IsClose)
                {
                    userList.Clear();
                    userPanelList.Clear();
                    panelDic.Clear();
                }
            }
        }

        /// <summary>
        /// 监听下载文件进度
        /// </summary>
        private void listenDownloadReceiveFileProgress_Event(object sender, EventArgs timeEvent)
        {
            // The timer is stopped while the panel tree is walked and restarted on both the
            // success and the exception paths, so one failing pass does not end progress polling,
            // and the next interval counts from the end of this pass.
            listenDownloadReceiveFileProgressTimer.Stop(); //停止读取数据库
            try
            {

                // Walks the fixed nesting userMainPanel → msgPan → rightMenu → fileTranPanel,
                // matching each level by control name; panels with other names are skipped.
                foreach (var userMainPanel in MainView.Controls)
                {
                    if (userMainPanel is Panel)
                    {
                        Panel control = userMainPanel as Panel;

                        if (control.Name == "userMainPanel")
                        {

                            foreach (var userMsgPanel in control.Controls)
                            {
                                if (userMsgPanel is Panel)
                                {
                                    Panel control2 = userMsgPanel as Panel;
                                    if (control2.Name == "msgPan")
                                    {
                                        foreach (var userFileupControl in control2.Controls)
                                        {
                                            if (userFileupControl is Panel)
                                            {
                                                Panel control3 = userFileupControl as Panel;
                                                if (control3.Name == "rightMenu")
                                                {
                                                    foreach (var innerFile in control3.Controls)
                                                    {
                                                        if (innerFile is Panel)
                                                        {
                                                            Panel fileTranPanel = innerFile as Panel;
                                                            if (fileTranPanel.Name == "fileTranPanel")
                                                            {
                                                                // A non-empty transfer panel gets its progress
                                                                // refreshed; an empty one in a group conversation
                                                                // opens the member list instead.
                                                                if (fileTranPanel.Controls.Count > 0)
                                                                {
                                                                    ChangeProgress(control3, fileTranPanel);
                                                                }
                                                                else if (CurrentUser.IsGroup)  //驳回或没权限时，更新讨论组成员列表
                                                                {
                                                                    ShowGroupUserList();
                                                                }
                                                            }

                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }


                                }

                            }
                        }

                    }
                }
                listenDownloadReceiveFileProgressTimer.Start();
            }
            catch (Exception e)
            {
                listenDownloadReceiveFileProgressTimer.Start();
            }
        }

        /// <summary>
        /// 显示讨论组成员列表
        /// </summary>
        private void ShowGroupUserList()
        {
            // Searches the whole form recursively and uses the first "rightMenu" found.
            Control[] c = Controls.Find("rightMenu", true);
            if (c.Length > 0)
            {
                Panel userR = (c[0] as Panel);
                // All changes are made only when the side panel is hidden, so the 500 ms poller
                // does not repeat them once it is shown.
                if (!userR.Visible)
                {
                    userR.Visible = true;
                    userR.Size = new Size(160, 510);
                    Control[] c2 = Controls.Find("DiscussionGroupPanl", true);
                    if (c2.Length > 0)
                    {
                        (c2[0] as Panel).Visible = true;
                    }
                    // Unhooks BtDiscussionGroup_Click from both the button and its label, so
                    // clicking them no longer runs that handler while the member list is shown.
                    Control[] discussionLabel = Controls.Find("btDiscussionGroup", true);
                    if (discussionLabel.Length > 0)
                    {
                        (discussionLabel[0] as Panel).Click -= BtDiscussionGroup_Click;
                    }
                    Control[] discussionLabel2 = Controls.Find("lblDiscussionGroup", true);
                    if (discussionLabel2.Length > 0)
                    {
                        (discussionLabel2[0] as Label).Click -= BtDiscussionGroup_Click;
                    }
                    //当文件发送面板加载进来之后，修改这条控件的位置
                    Control[] c3 = Controls.Find("lblLineMid", true);
                    if (c3.Length > 0)
                    {
                        (c3[0] as Label).Location = new Point(171, 0);
                    }
                    Control[] c4 = Controls.Find("lblLineBottomDiscussionGroup", true);
                    if (c4.Length > 0)
                    {
                        (c4[0] as Label).Visible = true;
                    }
                    Control[] c5 = Controls.Find("lblLineBottomHistory", true);
                    if (c5.Length > 0)
                    {
                        (c5[0] as Label).Visible = true;
                    }

                    // The history button is hidden while the member list occupies the side panel.
                    Control[] c6 = Controls.Find("btHistory", true);
                    if (c6.Length > 0)
                    {
                        (c6[0] as Panel).Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// 聊天消息发送进度更新
        /// </summary>
        /// <param name="control2"></param>
        /// <param name="control3"></param>
        private void ChangeProgress(Panel control2, Panel control3)
        {
            // Despite their names, control2 is the rightMenu panel and control3 is the
            // fileTranPanel that holds one FrmDAddPanel per transfer.
            foreach (var addControl in control3.Controls)
            {
                if (addControl is FrmDAddPanel)
                {
                    FrmDAddPanel rightCtrol = addControl as FrmDAddPanel;
                    // Each transfer panel carries its TaskEntity in Tag; the upload branch reads
                    // that object directly, and the download branch re-queries the cache by its
                    // TaskId.
                    TaskEntity task = rightCtrol.Tag as TaskEntity;
                    //如果发送文件
                    if (task.TaskType == TaskMode.Uploading)
                    {
                        Control[] c = rightCtrol.Controls.Find("radProgressBar1", true);
                        Control[] c2 = rightCtrol.Controls.Find("laProgSize", true);
                        // Only c is checked; c2[0] is then assumed to exist whenever a progress
                        // bar was found.
                        if (c.Length > 0)
                        {
                            RadProgressBar progress = (c[0] as RadProgressBar);
                            Label proSize = (c2[0] as Label);
                            if (task.TaskStatus == TaskStatus.Executing)//判断当前的状态是否是Execting
                            {
                                progress.Value1 = Convert.ToInt32(task.Progress);
                                progress.Text = string.Empty;
                                decimal completeSize = 0;
                                // Progress is a percentage, so the completed size is FileSize ×
                                // Progress / 100; zero or negative progress leaves it at 0.
                                if (task.Progress > 0)
                                {
                                    completeSize = task.FileSize * (task.Progress / 100);
                                }
                                proSize.Text = FileSize.Format(Convert.ToInt64(completeSize)) + "/" + FileSize.Format(task.FileSize);
                            }
                            else if (task.TaskStatus == TaskStatus.Completing)
                            {
                                // Layout is suspended around the removal so the remaining transfer
                                // panels are laid out once rather than on each change.
                                control3.SuspendLayout();
                                control3.Controls.Remove(rightCtrol);
                                control3.ResumeLayout();
                                rightFileListDic.Remove(Convert.ToInt64(task.TaskId));
                                // The task is dropped from both the side-panel map and the upload
                                // queue, so neither the poller nor CommandUpload sees it again.
                                locaUploadFileList.Remove(locaUploadFileList.Find(o => o.TaskId == task.TaskId));
                            }
                            else if (task.TaskStatus == TaskStatus.Refused)//驳回
                            {
                                control3.SuspendLayout();
                                control3.Controls.Remove(rightCtrol);
                                control3.ResumeLayout();
                                locaUploadFileList.Remove(locaUploadFileList.Find(o => o.TaskId == task.TaskId));
                                rightFileListDic.Remove(Convert.ToInt64(task.TaskId));
                            }
                        }
                        // Once no transfers remain, the side panel is hidden if no conversation
                        // has history visible; otherwise it switches to the history view. The
                        // window is then resized to fit.
                        if (rightFileListDic.Count == 0)
                        {
                            if (visableHistoryDic.Where(t => t.Value == true).Count() == 0)
                            {
                                control2.Visible = false;
                            }
                            else
                            {
                                ShowFileTran(control2, "historyPanle");
                            }
                            ResizeWindow();
                        }
                    }
                    else  //下载文件
                    {
                        // Downloads are not read from the Tag object but looked up again in the
                        // task cache by TaskId.
                        DownloadPBarValueChange(control3, control2, rightCtrol, task);

                    }
                }
            }
        }

        /// <summary>
        /// 下载文件进度条变化
        /// </summary>
        /// <param name="control3"></param>
        /// <param name="control2"></param>
        /// <param name="rightCtrol"></param>
        /// <param name="task"></param>
        private void DownloadPBarValueChange(Panel control3, Panel control2, FrmDAddPanel rightCtrol, TaskEntity task)
        {
            // First looks for this task among executing, online downloads; a match only updates
            // the bar and the size label.
            TaskEntity task2 = MyCache.GetDownTasks().GetReceiveFileTaskByTaskState(TaskStatus.Executing, TaskMode.Downloading, Convert.ToInt64(task.TaskId), OfflineStatus.Online);
            if (task2 != null)
            {
                Control[] c = rightCtrol.Controls.Find("radProgressBar1", true);
                Control[] c2 = rightCtrol.Controls.Find("laProgSize", true);
                if (c.Length > 0)
                {
                    RadProgressBar progress = (c[0] as RadProgressBar);
                    Label proSize = (c2[0] as Label);
                    // Progress goes through Int16 before int, so it must fit in a short;
                    // percentages up to 100 do.
                    progress.Value1 = (int)Convert.ToInt16(task2.Progress);
                    progress.Text = string.Empty;
                    decimal completeSize = 0;
                    if (task2.Progress > 0)
                    {
                        completeSize = task2.FileSize * (task2.Progress / 100);
                    }
                    proSize.Text = FileSize.Format(Convert.ToInt64(completeSize)) + "/" +
                    FileSize.Format(task2.FileSize);
                }
            }
            else
            {
                // With no live task, the history is checked; a history entry means the download
                // has ended, and only a Completing status counts as success.
                TaskEntity task3 = MyCache.GetDownTasks().GetReceiveFileHTaskByTaskState(TaskStatus.Executing, TaskMode.Downloading, Convert.ToInt64(task.TaskId));
                if (task3 != null)
                {
                    try
                    {
                        bool sucess = false;
                        bool error = false;
                        if (task3.TaskStatus == TaskStatus.Completing)
                        {
                            sucess = true;
                        }
                        else
                        {
                            error = true;
                        }
                        // The finished transfer panel is removed, and the chat message linked by
                        // LocalMsgId is updated with the result and the local file path and name,
                        // so the message reflects the download outcome.
                        control3.SuspendLayout();
                        control3.Controls.Remove(rightCtrol);
                        control3.ResumeLayout();
                        rightFileListDic.Remove(Convert.ToInt64(task3.TaskId));
                        MsgContentDTO userMag = new MsgContentDTO();
                        userMag = MyCache.GetUserMsgRecord().GetUserMsgByLocalMsgId(task3.LocalMsgId);
                        // If the message record is missing, the panel is still removed but nothing
                        // is written.
                        if (userMag != null)
                        {
                            userMag.IsReceiverDownload = sucess;
                            userMag.IsReceiverDownloadStatus = error;
                            userMag.LocalFilePath = task3.LocalPath;
                            userMag.LocalFileName = task3.FileName;
                            MyCache.GetUserMsgRecord().UpdatedUserMsg(userMag);
                        }
                        if (rightFileListDic.Count == 0)
                        {
                            if (visableHistoryDic.Where(t => t.Value == true).Count() == 0)
                            {
                                control2.Visible = false;
                            }
                            else
                            {
                                ShowFileTran(control2, "historyPanle");
                            }
                            ResizeWindow();
                        }
                    }
                    catch (Exception ex)
                    {

                    }

                }
                else
                {
                    // Neither live nor finished: the task is stored back in the cache as Wait; the
                    // status check avoids rewriting it on every 500 ms tick.
                    if (task.TaskStatus != TaskStatus.Wait)
                    {
                        task.TaskStatus = TaskStatus.Wait;
                        MyCache.GetDownTasks().ReplaceTask(task);
                    }
                }
            }
        }

        /// <summary>
        /// 监听消息
        /// </summary>
        private void DownloadReceiveFile_Event(object sender, EventArgs timeEvent)
        {
            // Same stop-and-restart pattern as the progress poller; downloads are handled before
            // uploads in each tick.
            DownloadReceiveFileTimer.Stop(); //停止读取数据库
            try
            {
                #region "监听文件下载"

                CommandTransmission();

                #endregion

                #region "监听文件上传"

                CommandUpload();

                #endregion
                DownloadReceiveFileTimer.Start();
            }
            catch (Exception e)
            {
                DownloadReceiveFileTimer.Start();
            }
        }

        /// <summary>
        /// 下载接收文件
        /// </summary>
        private void CommandTransmission()
        {
            // Takes at most one receive task per one-second tick, so downloads start at up to one
            // per second.
            TaskEntity task = MyCache.GetDownTasks().GetReceiveFileTask();
            if (task != null)
            {
                MyCache.GetDownTasks().Start(task);
                // A direct transfer is shown in the sender's conversation, and a group transfer
                // (GroupId > 0) in the group's conversation.
                if (task.GroupId <= 0)
                    downLoadEvent(task.FileSenderId, task);
                else
                    downLoadEvent(task.GroupId, task);
                ResizeWindow();
                // The actual download runs on the thread pool with the task as its state, so the
                // UI thread only shows the panel.
                ThreadPool.QueueUserWorkItem(new WaitCallback(_fileServiceLogic.DownLoadCommand), task);
            }
        }

        /// <summary>
        /// 上传文件
        /// </summary>
        private void CommandUpload()
        {
            // New uploads start only while the count of started threads is below the configured
            // limit, and at most one per tick.
            if (uploadNum < MySetting.GetTaskThreadNum())
            {
                // Picks the first waiting task in queue order.
                TaskEntity task = locaUploadFileList.Find(o => o.TaskStatus == TaskStatus.Wait);
                if (task != null)
                {
                    if (File.Exists(task.LocalPath))
                    {
                        if (task != null)
                        {
                            // Removing and re-adding moves the task to the end of the queue after
                            // its status changes.
                            locaUploadFileList.Remove(task);
                            task.TaskStatus = TaskStatus.Executing;
                            locaUploadFileList.Add(task);

                            // Each upload runs UploadFileTh on its own thread; its managed thread
                            // id is stored in TaskThId, which winClose checks before aborting.
                            Thread uploadThread = new Thread(() => UploadFileTh(task));
                            uploadThread.Start();

                            locaUploadFileList.Remove(task);
                            task.TaskThId = uploadThread.ManagedThreadId;
                            locaUploadFileList.Add(task);

                            // Dictionary.Add throws if this TaskId is already present; the
                            // caller's catch then restarts the timer without reaching the counter
                            // increment.
                            userThreadDic.Add((long)task.TaskId, uploadThread);
                            uploadNum += 1;
                        }
                    }
                    else
                    {
                        // A missing local file marks the task Refused, so ChangeProgress removes
                        // its panel on the next progress tick.
                        locaUploadFileList.Remove(task);
                        task.TaskStatus = TaskStatus.Refused;

                        locaUploadFileList.Add(task);
                    }
                }
            }
        }
    }
}
