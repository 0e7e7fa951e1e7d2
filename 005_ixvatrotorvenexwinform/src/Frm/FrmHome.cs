/*
 * Runs the main window: a header above a host panel that holds one PelrafenMainPanel per tab. It
 * also reacts to events from the transfer list, the file service and the domain cache. The
 * constructor subscribes to these mostly static events, builds the UI, creates the transfer list
 * and adds the first tab. Handlers that may run off the UI thread go through InvokeUI. On load the
 * form marks the account as logged on, starts pending transfers and a 200 ms timer. Each tick
 * re-marks login, reacts to a second-instance marker file and processes "send to" command files.
 * Logout and close clear the login state, and Dispose removes every static subscription.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.model.status;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.component.Contorl.UserContorl;
using ixvatro.torvenex.winform.component.Contorl.UserContorl.PelrafenHome.PelrafenMainArea;
using ixvatro.torvenex.winform.component.skin;
using ixvatro.torvenex.winform.core;

namespace ixvatro.torvenex.winform.Frm
{
    /// <summary>
    /// 主窗口：顶部 PelrafenHomeHeader，下方 PelrafenMainPanel（左侧菜单 + 文件列表）。
    /// 同时负责传输列表、资源管理器"发送到"指令文件和账号在线标记
    /// </summary>
    public class FrmHome : RadSkinMain
    {
        /// <summary>
        /// Tag written with every log entry from this form.
        /// </summary>
        private static String _ModuleName = "FrmHome";

        /// <summary>
        /// 传输列表（FrmTranTask）订阅；"发送到"的文件加入上传队列由 BaseOpreator.LoadUploadTask 通知，此处不再重复
        /// </summary>
        public static event PelrafenDelegate.NotifyAddUploadTranQueenHandler NotifyAddUploadTranQueenEvent;

        /// <summary>
        /// Shared instance used to show messages and queue uploads.
        /// </summary>
        private static readonly BaseOpreator _opreatorDoc = BaseOpreator.CIOpreatorFLogic();
        private UserService _userService = new UserService();
        private bool _isUpVersion;
        private bool _isSending = false;   //正在处理发送到指令
        /// <summary>
        /// Only ever set to true; it stops Logout from running twice and tells FormClosed not to
        /// log out again.
        /// </summary>
        private bool _isLogout = false;    //正在退出
        /// <summary>
        /// Shared transfer-list window from FrmTranTask.CIFrmTranTask, subscribed to in
        /// InitTranTask and unsubscribed from in Dispose.
        /// </summary>
        private FrmTranTask _tranTask;

        private System.ComponentModel.IContainer components = null;
        private PelrafenHomeHeader homeHeader;
        private Panel panMain;
        /// <summary>
        /// 每个标签一个主面板，下标与标签位置一致；mainPanel 为当前显示的面板
        /// </summary>
        private List<PelrafenMainPanel> mainPanels = new List<PelrafenMainPanel>();
        /// <summary>
        /// Assigned only by ShowMainPanel; the handlers below act on this panel.
        /// </summary>
        private PelrafenMainPanel mainPanel;
        private FrmIsinteractTranTask _isinteractTranTask;
        /// <summary>
        /// Polls every 200 ms on the UI thread; started in FrmHome_Load and stopped in FormClosed.
        /// </summary>
        private Timer listenTimer;

        /// <summary>
        /// 初始化主窗口
        /// </summary>
        /// <param name="isUpVersion">新版本首次登录，显示新功能介绍</param>
        public FrmHome(bool isUpVersion)
        {
            _isUpVersion = isUpVersion;
            // 传输事件须在主面板加载列表之前注册；标题与新标签事件由头部标签栏 PelrafenMainSpaceTab 处理
            PelrafenMainPanel.MainTransmissionTaskCompleteEvent += TransmissionTaskComplete;
            PelrafenMainPanel.MainOfflineTransmissionTaskCompleteEvent += OfflineTransmissionTaskComplete;
            PelrafenMainSpaceTab.AddMainSpaceEvent += MainSpaceTab_AddMainSpace;
            PelrafenMainSpaceTab.CopyAddMainSpaceEvent += MainSpaceTab_CopyAddMainSpace;
            PelrafenMainSpaceTab.ChangedCurrentMainSpaceEvent += MainSpaceTab_ChangedCurrentMainSpace;
            PelrafenMainSpaceTab.RemoveMainSpaceEvent += MainSpaceTab_RemoveMainSpace;
            FrmFileSavePath.SaveFileGvDocInfoRefreshEvent += FileSavePath_Refresh;
            InitializeComponent();
            this.Icon = Res.logo.logoRes._public;
            this.Text = CultureHelper.GetValue("SysTitle");
            // Makes this instance reachable through MyCache for the rest of the client.
            MyCache.manHome = this;
            DomainCache.pelrafenDomainEvent += DomainCache_pelrafenDomainEvent;
            // The transfer list and its subscriptions are set up before the first tab is added at
            // index 0, which also makes it current.
            InitTranTask();
            AddMainPanel(0, new PelrafenMainPanel());
        }

        /// <summary>
        /// 传输列表单例在主窗口创建时建立，它订阅各列表的加入队列事件
        /// </summary>
        private void InitTranTask()
        {
            _tranTask = FrmTranTask.CIFrmTranTask();
            // TransmissionTaskComplete is subscribed from the transfer list, its child window, the
            // file service and the main panels, so a completion from any of them restarts waiting
            // tasks.
            _tranTask.TransmissionTaskCompleteEvent += TransmissionTaskComplete;
            _tranTask.NotifyAddQueenCompleteEvent += TranTask_NotifyAddQueenComplete;
            // Both transfer windows route "locate in cloud" to the same handler.
            FrmTranTask.NotifySearchFileEvent += SearchFile;
            FrmTranTaskChild.NotifySearchFileEvent += SearchFile;
            FrmTranTaskChild.TransmissionTaskCompleteEvent += TransmissionTaskComplete;
            FileServiceLogic.CIFileServiceLogic().InteracPaseEvent += FileService_InteracPaseEvent;
            FileServiceLogic.CIFileServiceLogic().TransmissionTaskCompleteEvent += TransmissionTaskComplete;
            FileServiceLogic.CIFileServiceLogic().OfflineTransmissionTaskCompleteEvent += OfflineTransmissionTaskComplete;
            FileServiceLogic.NotifyListViewRefreshEvent += ListViewRefresh;
            // 最近使用文档（在线编辑）窗口随主窗口建立：FileServiceLogic.InteractEvent 无判空地触发，由它订阅
            _isinteractTranTask = new FrmIsinteractTranTask();
        }

        /// <summary>
        /// 上传完成到当前文件夹时刷新列表
        /// </summary>
        private void ListViewRefresh()
        {
            // Only sets IsRefresh on the current panel's list; other tabs are not refreshed here.
            InvokeUI(() =>
            {
                if (mainPanel.ListView != null)
                {
                    mainPanel.ListView.IsRefresh = true;
                }
            });
        }

        /// <summary>
        /// 在线编辑的文件因无权限、文件夹删除或版本冲突暂停上传时提示用户
        /// </summary>
        private void FileService_InteracPaseEvent(TaskEntity task)
        {
            InvokeUI(() =>
            {
                // Shown modeless and owned by this form, so several prompts can be open and none
                // of them blocks the caller.
                FrmIsinteractErrPrompt prompt = new FrmIsinteractErrPrompt(task);
                prompt.StartPosition = FormStartPosition.CenterScreen;
                prompt.Show(this);
            });
        }

        private void FrmHome_Load(object sender, EventArgs e)
        {
            // A failure while writing account info is only logged; the timer and transfers below
            // still start.
            try
            {
                // 注册"发送到"使用的客户端路径，并标记账号已登录
                FormHelper.SetApplocationPath(MySetting.GetServerPort());
                IniHelper.AppIOConfig();
                MySetting.SaveAccountInfo(GetUserName());
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Exception, _ModuleName, "写入账号信息失败：" + ex.Message);
            }
            listenTimer.Start();
            // 上次留下的传输任务
            DownloadUploadTaskManage.StartTask(TaskMode.Upload);
            // Resumes the queued uploads, then the queued downloads.
            DownloadUploadTaskManage.StartTask(TaskMode.Download);
            // 消息通道：文件消息、审批结果、系统通知不等聊天窗口打开就收
            NetSocketMsg.CINetSocketMsg();
        }

        private void FrmHome_Shown(object sender, EventArgs e)
        {
            if (_isUpVersion)
            {
                // An error in the tip window is caught here so that FrmHome_Shown still completes.
                try
                {
                    FrmNewVersionTip tip = new FrmNewVersionTip();
                    tip.StartPosition = FormStartPosition.CenterScreen;
                    tip.ShowDialog(this);
                }
                catch (Exception ex)
                {
                    // 新功能介绍打不开不影响进入主窗口
                    LogHelper.WriterLog(LogHelper.LogType.Exception, _ModuleName, "新功能介绍加载失败：" + ex.Message);
                }
            }
        }

        private static string GetUserName()
        {
            // The temporary login user's name wins; otherwise the name comes from
            // DomainCache.UserInfo.
            return MyCache.tmpLoginUser != null ? MyCache.tmpLoginUser.UserName : DomainCache.UserInfo.userName;
        }

        #region 头部菜单

        /// <summary>
        /// 头部按钮/用户菜单点击，由 CurrentSelBtnName 区分
        /// </summary>
        private void HomeHeader_Click(object sender, EventArgs e)
        {
            try
            {
                // Button names not listed here fall through and do nothing.
                switch (homeHeader.CurrentSelBtnName)
                {
                    case "btnSettingP":
                        homeHeader.ShowSettingP();
                        break;
                    case "btnSettingS":
                        homeHeader.ShowSettingS();
                        break;
                    case "picChatBtn":
                        homeHeader.ShowChatContent();
                        break;
                    case "btnLogout":
                        Logout();
                        break;
                    case "btnBossModel":
                        SetBossModel(true);
                        break;
                    case "btnUnBossModel":
                        SetBossModel(false);
                        break;
                    case "btnUnbundBoss":
                        // Only a true result turns boss mode off and shows success; false leaves
                        // everything unchanged without a message.
                        if (_userService.Unbundboss())
                        {
                            SetBossModel(false);
                            _opreatorDoc.ShowMsgInfo("Success", "Information");
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception from a header action is logged with the button name and shown as a
                // message, so the click never escapes the handler.
                LogHelper.WriterLog(LogHelper.LogType.Exception, _ModuleName, homeHeader.CurrentSelBtnName + "：" + ex.Message);
                _opreatorDoc.ShowMsgInfo(ErrInfo.GetErrInfo(ex.Message), "Information", false);
            }
        }

        /// <summary>
        /// 切换老板（管理）模式后重新加载当前列表
        /// </summary>
        private void SetBossModel(bool isBoss)
        {
            // Sets the global flag, but only the current tab's panel is reloaded here.
            DomainCache.ActivationBossModel = isBoss;
            mainPanel.LoadView();
        }

        /// <summary>
        /// 注销：通知服务端后重新启动客户端回到登录窗口
        /// </summary>
        private void Logout()
        {
            // Guards against a second logout, for example from the domain event and the header
            // button at the same time.
            if (_isLogout)
            {
                return;
            }
            _isLogout = true;
            // The server logout comes first, then the login record and auto-login setting are
            // saved, and only then does the client exit and start a new process.
            _userService.LoginOut();
            //退出登录后重启的客户端停在登录窗口，不再自动登录（密码仍记住）
            UserEntity loginUser = MyCache.GetUserLoginRecord().GetUserById(DomainCache.UserInfo.userId);
            if (loginUser != null)
            {
                loginUser.IsLogin = false;
                MyCache.GetUserLoginRecord().ReplaceUser(loginUser);
            }
            MySetting.SetAutoLogin(false);
            MySetting.Save();
            // By the time FormClosed runs for this exit, _isLogout is already true, so LoginOut is
            // not called a second time.
            Application.Exit();
            Process.Start(Path.Combine(FormHelper.GetIxvatroRoot(), "torvenex.exe"));
        }

        /// <summary>
        /// 服务端令牌失效等原因要求退出
        /// </summary>
        private void DomainCache_pelrafenDomainEvent()
        {
            // First check on the raising thread avoids queueing work when no forced exit is
            // flagged or a logout is already running.
            if (!DomainCache.SysIsOutClose || _isLogout)
            {
                return;
            }
            BeginInvoke(new MethodInvoker(() =>
            {
                // Checked again on the UI thread because several events can be queued before the
                // first one reaches Logout.
                if (_isLogout)
                {
                    return;
                }
                // Modal, so the client stays open until the user dismisses the reason.
                MessageBox.Show(ErrInfo.GetErrInfo(DomainCache.OutCode), CultureHelper.GetValue("Information"));
                Logout();
            }));
        }

        #endregion

        #region 主面板与传输列表事件

        #region 标签页

        /// <summary>
        /// 点击"+"新建标签
        /// </summary>
        private void MainSpaceTab_AddMainSpace(int index)
        {
            AddMainPanel(index, new PelrafenMainPanel());
        }

        /// <summary>
        /// 列表请求在新标签中打开文件夹
        /// </summary>
        private void MainSpaceTab_CopyAddMainSpace(int index, FileEntity file, AllViewType type)
        {
            // The panel is created with the folder, added and shown first, then loaded.
            PelrafenMainPanel panel = new PelrafenMainPanel(file, type);
            AddMainPanel(index, panel);
            panel.LoadView(file, type);
        }

        private void MainSpaceTab_ChangedCurrentMainSpace(int index)
        {
            ShowMainPanel(index);
        }

        /// <summary>
        /// 移动完成（FrmFileSavePath）：刷新显示该视图的列表
        /// </summary>
        private void FileSavePath_Refresh(AllViewType selType)
        {
            InvokeUI(() =>
            {
                // Every tab showing the given view type is marked for refresh, not only the
                // current tab.
                foreach (PelrafenMainPanel panel in mainPanels)
                {
                    if (panel.CurrentAllViewType == selType && panel.ListView != null)
                    {
                        panel.ListView.IsRefresh = true;
                    }
                }
            });
        }

        private void MainSpaceTab_RemoveMainSpace(int removeIndex, int seletedIndex)
        {
            // An out-of-range index is ignored, leaving the list and controls unchanged.
            if (removeIndex < 0 || removeIndex >= mainPanels.Count)
            {
                return;
            }
            PelrafenMainPanel panel = mainPanels[removeIndex];
            // The panel leaves the list, the host controls and memory before seletedIndex is
            // applied, so that index counts positions after the removal.
            mainPanels.RemoveAt(removeIndex);
            panMain.Controls.Remove(panel);
            panel.Dispose();
            ShowMainPanel(seletedIndex);
        }

        private void AddMainPanel(int index, PelrafenMainPanel panel)
        {
            panel.Dock = DockStyle.Fill;
            // The insert position is clamped: with 2 panels, index 5 inserts at 2 (the end) and -1
            // inserts at 0.
            mainPanels.Insert(Math.Max(0, Math.Min(index, mainPanels.Count)), panel);
            panMain.Controls.Add(panel);
            // IndexOf returns the position after clamping, so the new panel is always the one
            // shown.
            ShowMainPanel(mainPanels.IndexOf(panel));
        }

        private void ShowMainPanel(int index)
        {
            // An invalid index leaves mainPanel and visibility unchanged.
            if (index < 0 || index >= mainPanels.Count)
            {
                return;
            }
            mainPanel = mainPanels[index];
            foreach (PelrafenMainPanel panel in mainPanels)
            {
                // Exactly one panel in the list is marked current and visible at a time.
                panel.IsCurrentPanel = panel == mainPanel;
                panel.Visible = panel.IsCurrentPanel;
            }
            mainPanel.BringToFront();
            // The window title follows the title of the current tab.
            this.Text = mainPanel.CurrentTabTitleText;
        }

        #endregion

        /// <summary>
        /// 传输列表中"定位到云端位置"
        /// </summary>
        private void SearchFile(FileEntity file)
        {
            InvokeUI(() =>
            {
                // The window is restored and brought forward before the current tab jumps to the
                // file.
                ActivateHome();
                mainPanel.RedirectToFile(file);
            });
        }

        /// <summary>
        /// 新加入传输任务时打开传输列表（1上传，2下载）
        /// </summary>
        private void TransmissionTaskComplete(int transmissionType, bool isAddNewTask = false)
        {
            // 有任务加入或空出并发位：开始等待中的任务
            DownloadUploadTaskManage.StartTask(transmissionType == 2 ? TaskMode.Download : TaskMode.Upload);
            // The start call above runs for every notification; the window opens only when a task
            // was added, with 2 meaning download and any other value upload.
            if (!isAddNewTask)
            {
                return;
            }
            InvokeUI(() =>
            {
                _tranTask.Show();
                _tranTask.ShowFromEx(transmissionType == 2 ? TaskMode.download : TaskMode.upload);
                _tranTask.Activate();
            });
        }

        /// <summary>
        /// 离线任务状态改变时刷新离线文档列表
        /// </summary>
        private void OfflineTransmissionTaskComplete(int transmissionType, bool isAddNewTask = false)
        {
            // The transfer start runs every time, but the list reloads only when the current tab
            // shows Offline_E or Offline_P.
            DownloadUploadTaskManage.StartTask(transmissionType == 2 ? TaskMode.Download : TaskMode.Upload);
            InvokeUI(() =>
            {
                if (mainPanel.ListView != null && (mainPanel.CurrentAllViewType == AllViewType.Offline_E || mainPanel.CurrentAllViewType == AllViewType.Offline_P))
                {
                    mainPanel.ListView.LoadData();
                }
            });
        }

        /// <summary>
        /// 任务写入本地库完成（工作线程）
        /// </summary>
        private void TranTask_NotifyAddQueenComplete(TaskMode mode)
        {
            // Runs on a worker thread, so the transfer list is shown through InvokeUI.
            InvokeUI(() => _tranTask.ShowFrom());
        }

        private void InvokeUI(MethodInvoker action)
        {
            // Callbacks that arrive after the form is disposed are dropped silently.
            if (this.IsDisposed)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                // BeginInvoke queues the action and returns at once, so callers on other threads
                // do not wait for it to run.
                this.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        private void ActivateHome()
        {
            // A minimized window is restored first, because Show and Activate alone do not restore
            // it.
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.WindowState = FormWindowState.Normal;
            }
            this.Show();
            this.Activate();
            this.BringToFront();
        }

        #endregion

        #region 发送到 / 二次启动 / 在线标记

        private void ListenTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // 资源管理器扩展发送前会把 IsLogOn 改为 False，并等待客户端改回 True
                IniHelper.AppIOConfig();
                // Putting IsLogOn back is what lets the Explorer extension go on with its send.
                if (!MySetting.GetIslogOn())
                {
                    MySetting.SaveAccountInfo(GetUserName());
                }
                // 第二个实例启动时留下标记文件：激活主窗口
                string activeFile = Path.Combine(FormHelper.GetIxvatroRoot(), "isExitActiveMain.dat");
                if (File.Exists(activeFile))
                {
                    // The marker is deleted before activating, so one marker causes one
                    // activation.
                    File.Delete(activeFile);
                    ActivateHome();
                }
                // A folder chooser opened through LoadSendFiles is modal and keeps pumping
                // messages, so timer ticks keep arriving; this flag stops them from starting
                // LoadSendFiles again.
                if (!_isSending)
                {
                    _isSending = true;
                    LoadSendFiles();
                    _isSending = false;
                }
            }
            catch (Exception ex)
            {
                // The flag is cleared on error so later ticks can process files again.
                _isSending = false;
                LogHelper.WriterLog(LogHelper.LogType.Exception, _ModuleName, "监听发送文件失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 读取"发送到"指令文件：%AppData%\TorveNex&lt;服务器&gt;\SendFilesCfg（命令行启动写入）
        /// 和 ...\&lt;用户名&gt;\SendFilesCfg（已登录时扩展写入）。文件名以发送类型开头，每行一个路径
        /// </summary>
        private void LoadSendFiles()
        {
            string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TorveNex" + MySetting.GetServerPort().Replace('.', '_'));
            foreach (string folder in new string[] { Path.Combine(root, "SendFilesCfg"), Path.Combine(root, GetUserName(), "SendFilesCfg") })
            {
                if (!Directory.Exists(folder))
                {
                    continue;
                }
                foreach (string cfg in Directory.GetFiles(folder, "*.txt"))
                {
                    // The send type is the file name up to the first underscore:
                    // PersonalDocument_42.txt gives PersonalDocument; a name without one is used
                    // whole.
                    string sendType = Path.GetFileNameWithoutExtension(cfg).Split('_')[0];
                    // Each line is stripped of spaces and quotes; empty lines, lines equal to the
                    // send type and paths that no longer exist are dropped.
                    string[] files = File.ReadAllLines(cfg, Encoding.UTF8)
                        .Select(f => f.Trim().Trim('"'))
                        .Where(f => f.Length > 0 && f != sendType && (File.Exists(f) || Directory.Exists(f))).ToArray();
                    // The command file is deleted before sending, so a later tick never repeats
                    // it; a file with no valid paths is simply removed.
                    File.Delete(cfg);
                    if (files.Length > 0)
                    {
                        SendFiles(sendType, files);
                    }
                }
            }
        }

        /// <summary>
        /// 发送到"我的文档"直接上传到个人文件根目录，"选择目录"先选择目标文件夹
        /// </summary>
        private void SendFiles(string sendType, string[] files)
        {
            // One batch id covers every path from a single command file.
            long taskBatchId = TaskEntity.TaskIdGen.NextId();
            // Any other send type opens the folder chooser owned by this window.
            if (sendType == "PersonalDocument")
            {
                _opreatorDoc.LoadUploadTask(FileEntityType.Personal, 0, taskBatchId, files);
            }
            else
            {
                ActivateHome();
                FrmFileSavePath frm = new FrmFileSavePath(4, FileEntityType.Personal, files, taskBatchId, MyCache.appStartRoot, 0, 0, FileEntityType.Personal, 0, 0, AllViewType.File_PDoc);
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.ShowDialog(this);
            }
        }

        #endregion

        private void FrmHome_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stopped first so no tick runs while the form is closing.
            listenTimer.Stop();
            try
            {
                // Errors while clearing IsLogOn are ignored so closing goes on.
                IniHelper.SetAccountInfoValue(MyConstants.KeyIsLogOn, "False");
                IniHelper.SaveAccountInfo();
            }
            catch (Exception)
            {
            }
            // A close caused by Logout already logged out; any other close logs out here and ends
            // the program.
            if (!_isLogout)
            {
                _userService.LoginOut();
                // 登录窗口隐藏后仍是主消息循环的窗体，关闭主窗口即退出程序
                Application.Exit();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Removes this form from the static events it joined, so they no longer reach a
            // disposed window.
            if (disposing)
            {
                // 静态事件不再指向已释放的主窗口
                PelrafenMainPanel.MainTransmissionTaskCompleteEvent -= TransmissionTaskComplete;
                PelrafenMainPanel.MainOfflineTransmissionTaskCompleteEvent -= OfflineTransmissionTaskComplete;
                PelrafenMainSpaceTab.AddMainSpaceEvent -= MainSpaceTab_AddMainSpace;
                PelrafenMainSpaceTab.CopyAddMainSpaceEvent -= MainSpaceTab_CopyAddMainSpace;
                PelrafenMainSpaceTab.ChangedCurrentMainSpaceEvent -= MainSpaceTab_ChangedCurrentMainSpace;
                PelrafenMainSpaceTab.RemoveMainSpaceEvent -= MainSpaceTab_RemoveMainSpace;
            FrmFileSavePath.SaveFileGvDocInfoRefreshEvent -= FileSavePath_Refresh;
                DomainCache.pelrafenDomainEvent -= DomainCache_pelrafenDomainEvent;
                FileServiceLogic.CIFileServiceLogic().InteracPaseEvent -= FileService_InteracPaseEvent;
            FileServiceLogic.CIFileServiceLogic().TransmissionTaskCompleteEvent -= TransmissionTaskComplete;
            FileServiceLogic.CIFileServiceLogic().OfflineTransmissionTaskCompleteEvent -= OfflineTransmissionTaskComplete;
            FileServiceLogic.NotifyListViewRefreshEvent -= ListViewRefresh;
                FileServiceLogic.CIFileServiceLogic().TransmissionTaskCompleteEvent -= TransmissionTaskComplete;
                FileServiceLogic.CIFileServiceLogic().OfflineTransmissionTaskCompleteEvent -= OfflineTransmissionTaskComplete;
                FrmTranTask.NotifySearchFileEvent -= SearchFile;
                FrmTranTaskChild.NotifySearchFileEvent -= SearchFile;
                FrmTranTaskChild.TransmissionTaskCompleteEvent -= TransmissionTaskComplete;
                // Instance events on the transfer list are removed only if InitTranTask created
                // it.
                if (_tranTask != null)
                {
                    _tranTask.TransmissionTaskCompleteEvent -= TransmissionTaskComplete;
                    _tranTask.NotifyAddQueenCompleteEvent -= TranTask_NotifyAddQueenComplete;
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// Creates the header, the host panel and the timer. The timer belongs to components, so it
        /// is disposed with the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.homeHeader = new PelrafenHomeHeader();
            this.panMain = new Panel();
            this.listenTimer = new Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // homeHeader
            // 
            this.homeHeader.BackColor = MyCache.SystemThemeColor;
            this.homeHeader.Dock = DockStyle.Top;
            this.homeHeader.Height = 60;
            this.homeHeader.Name = "homeHeader";
            this.homeHeader.Click += new EventHandler(this.HomeHeader_Click);
            // 
            // panMain
            // 
            this.panMain.Dock = DockStyle.Fill;
            this.panMain.Name = "panMain";
            // 
            // listenTimer
            // 
            this.listenTimer.Interval = 200;
            this.listenTimer.Tick += new EventHandler(this.ListenTimer_Tick);
            // 
            // FrmHome
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1100, 700);
            this.Controls.Add(this.panMain);
            this.Controls.Add(this.homeHeader);
            this.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.MinimumSize = new System.Drawing.Size(1000, 640);
            this.Name = "FrmHome";
            this.RootElement.ApplyShapeToControl = true;
            this.Load += new EventHandler(this.FrmHome_Load);
            this.Shown += new EventHandler(this.FrmHome_Shown);
            this.FormClosed += new FormClosedEventHandler(this.FrmHome_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
