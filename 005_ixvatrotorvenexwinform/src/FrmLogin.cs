/*
 * Runs the login window: it checks the account and password fields, runs the logon call on a
 * BackgroundWorker, and falls back to an offline login against locally stored accounts when the
 * server cannot be reached. A click (btnLogin_Click) or an auto-login on Shown goes through Logon
 * to _worker, whose CallLogonService sets Authenticated, DomainCache.LogonDTO and
 * MyCache.isServiceLogin. worker_RunWorkerCompleted then reads those flags on the UI thread to run
 * the dynamic password check, cache user, enterprise and disk data, save the local login record,
 * start the group, contact and system-message loaders, and open FrmHome. On Load the account combo
 * is filled from stored login records, and remembered passwords are decrypted with the same DES
 * instance that encrypts them. A 10-second timer reruns the logon worker while the session is
 * offline.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using NLog;
using ixvatro.component;
using ixvatro.component.crypto;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.model.status;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.component.skin;
using ixvatro.torvenex.winform.core;
using ixvatro.torvenex.winform.Frm;
using System.Diagnostics;
using System.IO;
using System.Net;

namespace ixvatro.torvenex.winform {
    public partial class FrmLogin : RadSkinMain {
        /// <summary>
        /// Module name passed to LogHelper for most log entries written by this form.
        /// </summary>
        private static String _ModuleName = "Login";

        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger Log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Shared document operator used by the background loaders to fetch group files, system
        /// messages and user icon paths.
        /// </summary>
        private static readonly BaseOpreator _opreatorDoc = BaseOpreator.CIOpreatorFLogic();
        /// <summary>
        /// Runs CallLogonService; its completion handler continues the login on the UI thread.
        /// </summary>
        private BackgroundWorker _worker;
        /// <summary>
        /// Rebuilds the local discussion group store; only DoWork is attached, so nothing runs when
        /// it finishes.
        /// </summary>
        private BackgroundWorker _getGroupWorker;
        private UserService service = new UserService();
        private DisksiseService diskService = new DisksiseService();
        /// <summary>
        /// Encrypts passwords before they go into the login record and DomainCache, and decrypts
        /// remembered ones. The same instance does both, so stored values decrypt back to the typed
        /// text.
        /// </summary>
        private DES des;
        /// <summary>
        /// Copied from the account combo in Logon on the UI thread, so the worker and the offline
        /// path read this copy rather than the control.
        /// </summary>
        private String userName = string.Empty;
        /// <summary>
        /// Stays at MinValue unless a stored record for the user exists. Then the age check in
        /// GetUserContactList exceeds the refresh interval and forces a full contact reload.
        /// </summary>
        private DateTime lastLoginTime = DateTime.MinValue;
        /// <summary>
        /// True for a normal login. The reconnect timer clears it before rerunning the worker, so a
        /// later reconnect does not open a second FrmHome.
        /// </summary>
        private bool isShowMain = true;
        /// <summary>
        /// A WinForms timer, so its Tick handler runs on the UI thread and may start the worker
        /// directly.
        /// </summary>
        private System.Windows.Forms.Timer GetServiceTestTime = new System.Windows.Forms.Timer();
        private ClientSystemService client = new ClientSystemService();
        private VersionService version = new VersionService();
        private PublicKeyService publicKeyService = new PublicKeyService();
        /// <summary>
        /// 主窗口
        /// </summary>
        private static FrmHome mainWindow;
        /// <summary>
        /// 是否正在登录服务
        /// </summary>
        private bool isLoging = false;

        /// <summary>
        /// Delimiters that wrap a PEM-encoded public key.
        /// </summary>
        private static readonly String begin = "-----BEGIN PUBLIC KEY-----";

        private static readonly String end = "-----END PUBLIC KEY-----";

        /// <summary>
        /// Department service that GetUserContactList uses for the department list and each
        /// department's members.
        /// </summary>
        private DeptService dts = new DeptService();

        /// <summary>
        /// 部件显示语言类型
        /// </summary>
        private enum langEnum {
            /// <summary>
            /// Values are stored in picLang.Tag. The tag names the language that the next click
            /// selects, which is also the language its icon shows.
            /// </summary>
            zh = 1,
            en = 2,
            tw = 3,
        }

        /// <summary>
        /// 初始化登陆窗口
        /// </summary>
        public FrmLogin() {
            // Built before InitializeComponent so the Load handler can already decrypt remembered
            // passwords.
            des = new DES("DES_KEY_PLACEHOLDER");
            LogHelper.WriterLog(LogHelper.LogType.Info, _ModuleName, "登录初始化...");
            InitializeComponent();
            // Replaces the designer image of the settings button.
            picLoginMenu.Image = global::ixvatro.torvenex.winform.Res.button.normal.loginMenu;

            picLang.Image = global::ixvatro.torvenex.winform.Res.button.normal.langen;
            // Starts at en, so the first click switches the interface to English.
            picLang.Tag = langEnum.en;
            picLang.Click += new EventHandler(PicLang_Click);
            // Any failure in setup is logged, the UI thread is told to exit, and after two seconds
            // a new torvenex.exe is started from the application root. The throw keeps the
            // constructor from returning a half-built form.
            try {
                InitWorker();
                Authenticated = false;
                this.panel2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HeaderPanel_Move);
                //上传/下载速度
                MyCache.UploadSpeedLimitB = 1024 * MySetting.GetUploadSeedLimit();
                // Speed limits come from settings in kilobytes and are multiplied by 1024 into
                // bytes; a setting of 200 gives 204800.
                MyCache.DownloadSpeedLimitB = 1024 * MySetting.GetDownSpeedLimit();
                //转移任务队列数量
                MyCache.TransferringTaskQueenNo = MySetting.GetTaskThreadNum();

                //启用智能域版本
                if (MySetting.GetQuick()) {
                    // Inside this branch GetQuick is true, so IsPublic always ends up false here.
                    MyCache.IsPublic = !MySetting.GetQuick();
                    //更换主题颜色
                    MyCache.SystemSearchTextColor = Color.FromArgb(152, 208, 172);
                    MyCache.SystemThemeColor = Color.FromArgb(84, 193, 123);
                    MyCache.SystemSearchColor = Color.FromArgb(75, 173, 110);
                    // Hover color is the theme darkened by 10% per channel, with the fraction cut
                    // off. (84,193,123) becomes (75.6,173.7,110.7), which gives (75,173,110).
                    MyCache.SystemButtonHoverColor = Color.FromArgb(
                       (int)(MyCache.SystemThemeColor.R - (MyCache.SystemThemeColor.R * 0.1)),
                        (int)(MyCache.SystemThemeColor.G - (MyCache.SystemThemeColor.G * 0.1)),
                         (int)(MyCache.SystemThemeColor.B - (MyCache.SystemThemeColor.B * 0.1)));
                    // Pressed color is darkened by 20%: (84,193,123) becomes (67.2,154.4,98.4),
                    // which gives (67,154,98).
                    MyCache.SystemButtonDownColor = Color.FromArgb(
                        (int)(MyCache.SystemThemeColor.R - (MyCache.SystemThemeColor.R * 0.2)),
                        (int)(MyCache.SystemThemeColor.G - (MyCache.SystemThemeColor.G * 0.2)),
                        (int)(MyCache.SystemThemeColor.B - (MyCache.SystemThemeColor.B * 0.2)));
                    MyCache.SystemMenuHoverColor = Color.FromArgb(238, 241, 239);
                    // In this mode the window title comes from the private cloud name, and the
                    // register and retrieve-password links are hidden.
                    Text = MySetting.GetPrivateCloudName();
                    lblRegAccount.Visible = false;
                    lblForgetPwd.Visible = false;
                    panel2.BackColor = MyCache.SystemThemeColor;
                    btnLogin.BackColor = MyCache.SystemThemeColor;
                    btnLogin.FlatAppearance.BorderColor = MyCache.SystemThemeColor;
                }
                // The domain login box is shown only in this mode. LoadLoaclUserInfo checks its
                // Visible flag before restoring the stored IsDomain value.
                ckQuick.Visible = MySetting.GetQuick();
                // Dragging the logo moves the window, in the same way as dragging panel2.
                this.picLogo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HeaderPanel_Move);
                this.Icon = ixvatro.torvenex.winform.Res.logo.logoRes._public;

                LogHelper.WriterLog(LogHelper.LogType.Info, _ModuleName, "登录初始化完成...");
            } catch (Exception ex) {
                LogHelper.WriterLog(LogHelper.LogType.Exception, _ModuleName, "程序加载失败：" + ex.Message);

                // Ends the message loop of the current UI thread; the sleep below gives it time
                // before the replacement process starts.
                Application.ExitThread();
                //结束当前线程
                Thread.Sleep(2000);
                //线程睡眠2s，等待退出完成
                //开启新进程
                Process myproc = new Process();
                myproc.StartInfo.CreateNoWindow = true;
                myproc.StartInfo.UseShellExecute = true;
                // The path is quoted so an application root containing spaces still resolves as
                // one file name.
                myproc.StartInfo.FileName = "\"" + FormHelper.GetIxvatroRoot() + "\\torvenex.exe\"";
                myproc.Start();
                // Raised after the new process is started, so whoever creates this form sees a
                // failure instead of a usable window.
                throw new Exception("start");
            }
        }
        /// <summary>
        /// 语言选择按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PicLang_Click(object sender, EventArgs e) {
            // The enum tag is converted to its number so it can be compared with the casted case
            // labels.
            switch (Convert.ToInt32(picLang.Tag)) {
                // Tag zh: Chinese is selected and the button flips to offer English.
                case (int)langEnum.zh:
                    picLang.Image = global::ixvatro.torvenex.winform.Res.button.normal.langen;
                    picLang.Tag = langEnum.en;
                    CultureHelper.lang = CultureHelper.langzhch;
                    break;
                // Tag en: English is selected and the button flips to offer Chinese.
                case (int)langEnum.en:
                    picLang.Image = global::ixvatro.torvenex.winform.Res.button.normal.langzh;
                    picLang.Tag = langEnum.zh;
                    CultureHelper.lang = CultureHelper.langenus;
                    break;
                // Any other tag value, such as tw (3), selects Chinese and leaves the tag at zh.
                default:
                    picLang.Image = global::ixvatro.torvenex.winform.Res.button.normal.langzh;
                    picLang.Tag = langEnum.zh;
                    CultureHelper.lang = CultureHelper.langzhch;
                    break;

            }
            // Relabels every visible text control from CultureHelper, which now uses the language
            // chosen above.
            SetUILanguage();
        }
        /// <summary>
        /// 初始化主线
        /// </summary>
        private void InitWorker() {
            // Called from the constructor, so both workers have their handlers before Logon or the
            // timer can start them.
            LogHelper.WriterLog(LogHelper.LogType.Info, _ModuleName, "初始化后台线程...");
            _worker = new BackgroundWorker();
            _worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            _getGroupWorker = new BackgroundWorker();
            _getGroupWorker.DoWork += new DoWorkEventHandler(_getGroupWorker_DoWork);
            LogHelper.WriterLog(LogHelper.LogType.Info, _ModuleName, "初始化后台线程完成...");
        }
        /// <summary>
        /// 设置UI显示语言
        /// </summary>
        private void SetUILanguage() {
            // Each label is looked up by resource key in the current CultureHelper language, so a
            // missing key affects only that control.
            this.Text = CultureHelper.GetValue("SysTitle");
            this.btnLogin.Text = CultureHelper.GetValue("Logon");
            this.lblRegAccount.Text = CultureHelper.GetValue("RegisterAccount");
            this.laUserName.Text = CultureHelper.GetValue("UserAccount");
            this.lblForgetPwd.Text = CultureHelper.GetValue("RetrievePwd");
            this.laPassword.Text = CultureHelper.GetValue("UserPwd");
            this.ckQuick.Text = CultureHelper.GetValue("DomainLogon");
            this.cbxPassword.Text = CultureHelper.GetValue("RememberPwd");
        }
        /// <summary>
        /// Clears the local group store, pages through all groups, and for each group pages its
        /// members and shared files. It inserts one combined entity per group and commits once at
        /// the end. Each paging loop stops when a page holds fewer items than GetFrmPageSize,
        /// because a full page means more may follow. A null group page ends the outer loop at
        /// once.
        /// </summary>
        private void _getGroupWorker_DoWork(object sender, DoWorkEventArgs e) {
            DiscussionGroupService dgService = new DiscussionGroupService();
            int groupPageNo = 0;

            #region 获取群列表
            // Cleared first so groups that no longer exist on the server do not survive the
            // rebuild.
            MyCache.GetDiscussionGroupRecore().Clear();
            GroupNewDTO groupDTO;
            do {
                groupDTO = dgService.GetGroupList(groupPageNo, MySetting.GetFrmPageSize());
                if (groupDTO == null) {
                    break;
                }
                foreach (GroupDTO group in groupDTO.groups) {
                    //获取成员列表
                    List<GroupUserEntity> entity = new List<GroupUserEntity>();
                    int userpageNo = 0;
                    GroupUserDTO userdto;
                    // With a page size of 20, a page of 20 users asks for more, while a page of 13
                    // ends the loop.
                    do {
                        userdto = dgService.GetGroupUserList(group.groupId, string.Empty, userpageNo, MySetting.GetFrmPageSize());
                        foreach (GroupUser user in userdto.users) {
                            GroupUserEntity item = new GroupUserEntity();
                            item.userId = user.userId;
                            item.name = user.name;
                            item.gender = user.gender;
                            item.type = user.type;
                            entity.Add(item);
                            userpageNo++;
                        }
                    } while (userdto.users.Count >= MySetting.GetFrmPageSize());
                    //获取群共享文件
                    int filespageNo = 0;
                    List<FileEntity> fileEntity = new List<FileEntity>();
                    FilesDTO filedto;
                    do {
                        // Requests only shared-file entries of the group, one page of
                        // GetFrmPageSize at a time.
                        filedto = _opreatorDoc.GetFiles(group.groupId, DtoConverter.ToFileType(FileEntityType.SHARED_FILE), MySetting.GetFrmPageSize(), filespageNo, 0);
                        foreach (FileNewDTO file in filedto.files) {
                            fileEntity.Add(DtoConverter.ToFileEntry(file));
                            filespageNo++;
                        }
                    } while (filedto.files.Count >= MySetting.GetFrmPageSize());
                    // Members and files are attached before insertion, so each stored group is
                    // complete when written.
                    MyCache.GetDiscussionGroupRecore().InserDiscussionGroup(DtoConverter.ToGroupEntity(group, entity, fileEntity));
                    groupPageNo++;
                }
            } while (groupDTO.groups.Count >= MySetting.GetFrmPageSize());
            // A single commit after all groups have been inserted.
            MyCache.GetDiscussionGroupRecore().Commit();

            #endregion
            // Only sets the Cancelled flag on the result. No completion handler is attached to
            // this worker.
            e.Cancel = true;
        }
        #region 检测网络
        /// <summary>
        /// 检测网络
        /// </summary>
        private void StartGetServiceTime() {
            // Polls every 10 seconds. It is started from the completion handler after each
            // successful login, including an offline one.
            GetServiceTestTime.Tick += new EventHandler(GetServiceTestTime_Tick);
            GetServiceTestTime.Interval = 10000;
            GetServiceTestTime.Start();
        }

        /// <summary>
        /// Acts only while the session is offline. A non-empty version string from the server means
        /// it is reachable again, so the logon worker is rerun with isShowMain cleared so that no
        /// second home window opens. An empty reply keeps the offline state, and exceptions are
        /// logged while the timer keeps ticking.
        /// </summary>
        private void GetServiceTestTime_Tick(object sender, EventArgs e) {

            try {
                if (!MyCache.isServiceLogin) {
                    var version_session = version.GetVersion(DomainCache.ServerName);
                    if (!string.IsNullOrEmpty(version_session)) {
                        if (!MyCache.isServiceLogin) {
                            isShowMain = false;
                            _worker.RunWorkerAsync();
                        }
                    } else {
                        MyCache.isServiceLogin = false;
                    }
                }
            } catch (Exception ex) {
                LogHelper.WriterLog(LogHelper.LogType.Exception, _ModuleName, "尝试链接服务器失败:" + ex.Message);
            }
        }
        #endregion
        #region 员工登录

        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLogin_Click(object sender, EventArgs e) {
            // Trimmed empty fields stop the login: the field gets focus, its text is selected and
            // a prompt is shown before returning.
            LogHelper.WriterLog(LogHelper.LogType.Info, _ModuleName, "点击登陆...");
            if (string.IsNullOrEmpty(this.cmbAccount.Text.Trim())) {
                this.cmbAccount.Focus();
                this.cmbAccount.SelectAll();
                MessageBox.Show(CultureHelper.GetValue("PlsInputAccount"), CultureHelper.GetValue("Information"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (string.IsNullOrEmpty(this.txtPassword.Text.Trim())) {
                this.txtPassword.Focus();
                this.txtPassword.SelectAll();
                MessageBox.Show(CultureHelper.GetValue("PlsInputPwd"), CultureHelper.GetValue("Information"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // Both fields are non-empty here; Logon adds its own guard against a second attempt
            // that is already running.
            Logon();
            LogHelper.WriterLog(LogHelper.LogType.Info, _ModuleName, "点击登陆完成...");
        }

        #region 后台线程
        /// <summary>
        /// Raised on the UI thread after CallLogonService. It relies on Authenticated,
        /// isServiceLogin and DomainCache.LogonDTO set there, or on the local record set by
        /// LoginFailedByNet.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            try {
                // The dynamic password check applies only to online logins. The dialog's result
                // replaces Authenticated, so closing it without passing stops the login.
                if (this.Authenticated && MyCache.isServiceLogin && DomainCache.LogonDTO.dynamicPwd) {
                    //需动态密码的用户：验证通过才继续登录
                    FrmDynamicPassword frmDynamic = new FrmDynamicPassword(DomainCache.LogonDTO.userId, DomainCache.LogonDTO.bindAuth);
                    frmDynamic.ShowDialog(this);
                    this.Authenticated = frmDynamic._IsCkClose;
                }
                if (this.Authenticated) {
                    // The login window is hidden during loading; the catch block shows it again if
                    // anything fails.
                    this.Hide();
                    bool isUpVersion = false;
                    // The online path refreshes server data and rewrites the local login record.
                    // Offline logins skip it because LoginFailedByNet already set
                    // MyCache.tmpLoginUser.
                    if (MyCache.isServiceLogin) {
                        MySetting.SetFileFiltrationCondition(client.GetService(MySetting.GetServerName()));
                        LogHelper.WriterLog(LogHelper.LogType.Info, "FrmLogin", "获取当前用户信息开始！");
                        //获取登陆用户信息
                        DomainCache.UserInfo = service.GetCurrentUserInfo();
                        LogHelper.WriterLog(LogHelper.LogType.Info, "FrmLogin", "获取当前用户信息成功！");
                        DomainCache.UserInfo.IsDomain = ckQuick.Checked;
                        LogHelper.WriterLog(LogHelper.LogType.Info, "FrmLogin", "获取当前企业信息开始！");
                        //获取用户所在企业信息
                        DomainCache.EnterpriseInfo = service.GetEnterpriseInfo();
                        LogHelper.WriterLog(LogHelper.LogType.Info, "FrmLogin", "获取当前企业信息成功！");
                        LogHelper.WriterLog(LogHelper.LogType.Info, "FrmLogin", "获取当前云盘容量信息开始！");
                        DomainCache.DiskSizeDTO = diskService.Getdisksise();
                        LogHelper.WriterLog(LogHelper.LogType.Info, "FrmLogin", "获取当前云盘容量信息成功！");
                        // Rules for the record: an existing record keeps its IsLogin unless
                        // remember-password is off, which forces it off, and a pending version tip
                        // is used up and cleared. With no record, this is the first login on this
                        // machine: the tip shows, and auto-login is enabled only if
                        // remember-password is checked.
                        UserEntity loginInfoEntity = new UserEntity();
                        UserEntity tmp = MyCache.GetUserLoginRecord().GetUserById(DomainCache.UserInfo.userId);
                        loginInfoEntity.IsPassword = cbxPassword.Checked;
                        if (tmp != null) {
                            lastLoginTime = tmp.LastLoginTime;
                            if (tmp.IsActivateNewVersionTip) {
                                loginInfoEntity.IsActivateNewVersionTip = false;
                                isUpVersion = true;
                            }
                            loginInfoEntity.IsLogin = tmp.IsLogin;
                            if (!loginInfoEntity.IsPassword) {
                                loginInfoEntity.IsLogin = false;
                            }

                        } else {
                            loginInfoEntity.IsActivateNewVersionTip = false;
                            isUpVersion = true;
                            if (loginInfoEntity.IsPassword) {
                                loginInfoEntity.IsLogin = true;
                            }
                        }
                        loginInfoEntity.UserName = cmbAccount.Text;
                        // Stored in the same encrypted form that LoginFailedByNet later passes to
                        // UserLogin, so the offline check can match it.
                        loginInfoEntity.Password = des.Encrypt(txtPassword.Text);
                        loginInfoEntity.EntId = DomainCache.EnterpriseInfo.entId;
                        loginInfoEntity.UserType = DomainCache.UserInfo.userType;
                        loginInfoEntity.UserId = DomainCache.UserInfo.userId;
                        loginInfoEntity.DiskSize = DomainCache.UserInfo.diskSize;
                        loginInfoEntity.DiskUsed = DomainCache.UserInfo.diskUsed;
                        loginInfoEntity.DiskEnabled = DomainCache.UserInfo.diskEnabled;
                        loginInfoEntity.IsDomain = DomainCache.UserInfo.IsDomain;
                        loginInfoEntity.InteractionTypeList = GetTypeList(MySetting.GetLocaIsinteractEditType());
                        // The record is written and then read back, so tmpLoginUser holds what the
                        // store saved.
                        MyCache.GetUserLoginRecord().ReplaceUser(loginInfoEntity);
                        MyCache.tmpLoginUser = MyCache.GetUserLoginRecord().GetUserById(loginInfoEntity.UserId);
                        MyCache.appStartRoot = GetSystemRoot(loginInfoEntity.UserName);

                    }
                    // The group loader, contact loader and system-message loader run in parallel
                    // off the UI thread; the login goes on without waiting for them.
                    _getGroupWorker.RunWorkerAsync();
                    Thread th = new Thread(() => {
                        GetUserContactList();
                    });
                    th.Start();
                    Thread th1 = new Thread(() => {
                        GetReceiveSysmsgs();
                    });
                    th1.Start();
                    // Saved for both online and offline logins.
                    MySetting.SetAutoLogin(true);
                    MySetting.Save();
                    if (MyCache.isServiceLogin) {
                        //离线登录时服务器不可达，服务器时间待重新连上（GetServiceTestTime_Tick）后再取
                        MyCache.CurrentServiceTime = Convert.ToDateTime(service.GetServiceTime());
                    }
                    // Started even when online. Tick does nothing while isServiceLogin is true.
                    StartGetServiceTime();
                    // False only when this run came from the reconnect timer, so the home window
                    // opened earlier is reused.
                    if (isShowMain) {
                        LogHelper.WriterLog(LogHelper.LogType.Info, "FrmLogin", "登录初始化成功，打开主窗体！");
                        mainWindow = new FrmHome(isUpVersion);
                        mainWindow.StartPosition = FormStartPosition.CenterScreen;
                        mainWindow.Show();
                    }

                }

                // Resets the busy state whether or not the login succeeded, so the button and
                // Logon work again.
                Cursor = Cursors.Default;
                btnLogin.Enabled = true;
                isLoging = false;
                picLoding.Visible = false;
            } catch (Exception ex) {
                // Flags the local database for rebuild; FormateLocaDb deletes it on the next Load.
                MySetting.SetUpLocaDB(true);
                MySetting.Save();
                Cursor = Cursors.Default;
                btnLogin.Enabled = true;
                isLoging = false;
                picLoding.Visible = false;
                // Shown again because Hide may already have run before the failure.
                Show();
                MessageBox.Show(CultureHelper.GetValue("LoadUserDataFailed"), CultureHelper.GetValue("Information"));
                LogHelper.WriterLog(LogHelper.LogType.Exception, DomainCache.UserInfo.userName, _ModuleName, "后台线程加载失败：" + ex.Message);
            }

        }
        /// <summary>
        /// 获取交互类型
        /// </summary>
        public List<UserEntity.InteractionType> GetTypeList(String interactionStr) {
            // Splits the comma-separated setting into entries that are all selected. "doc,xls"
            // gives two entries; an empty string gives one entry with an empty name, because Split
            // returns one element.
            List<UserEntity.InteractionType> list = new List<UserEntity.InteractionType>();
            String[] array = interactionStr.Split(new char[] { ',' });
            for (int i = 0; i < array.Length; i++) {
                UserEntity.InteractionType type = new UserEntity.InteractionType();
                type.IsSelect = true;
                type.TypeName = array[i];
                list.Add(type);
            }
            return list;
        }

        /// <summary>
        /// Builds the cache path from the application root, "CacheFile" and the user name, with no
        /// check on the name.
        /// </summary>
        public static String GetSystemRoot(String uName) {
            return FormHelper.GetIxvatroRoot() + "\\" + "CacheFile" + "\\" + uName;
        }

        /// <summary>
        /// Runs on a thread-pool thread. Its results reach the completion handler through the form
        /// fields and DomainCache, not through e.Result.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e) {

            CallLogonService();
        }
        #endregion
        /// <summary>
        /// Holds chatUserLoad true while loading; it is reset after the catch, so it also clears
        /// after an error. A full reload runs only when the time since the last login exceeds
        /// GetupdateUserListTime, both measured with DateHelper.LocaTimeTojavaDate. Otherwise the
        /// stored contacts are kept and only their icons are refreshed.
        /// </summary>
        private void GetUserContactList() {
            MyCache.chatUserLoad = true;
            try {
                long curTime = DateHelper.LocaTimeTojavaDate(DateTime.Now);
                long lastTime = DateHelper.LocaTimeTojavaDate(lastLoginTime);
                if ((curTime - lastTime) > MySetting.GetupdateUserListTime()) {
                    List<DeptDTO> listAll = new List<DeptDTO>();
                    listAll = dts.GetDptsList().departments;
                    DeptListDto deptListInfo = new DeptListDto();
                    MyCache.GetDeptRecord().ClearDept();
                    MyCache.GetUserContactRecord().ClearUser();
                    //添加内容为'未分组'
                    DeptDTO noneDept = new DeptDTO();
                    // The "not grouped" department uses id 1 and is queried below as -1. It has a
                    // large orderValue.
                    noneDept.deptId = 1;
                    noneDept.orderValue = 100000;
                    noneDept.name = CultureHelper.GetValue("NotGroupUser");
                    listAll.Add(noneDept);
                    foreach (DeptDTO dto in listAll) {
                        dto.lastUpdateTime = curTime;
                        MyCache.GetDeptRecord().InserDept(dto);
                        // Department id 1 is mapped to -1 for the members query; every other
                        // department is queried by its own id.
                        deptListInfo = dts.GetOrganizationInfoByDeptId(dto.deptId == 1 ? -1 : dto.deptId);
                        if (deptListInfo != null) {
                            foreach (UserNewDTO ndto in deptListInfo.users) {
                                ndto.lastUpdateTime = curTime;
                                ndto.deptId = dto.deptId;
                                MyCache.GetUserContactRecord().InserUser(ndto);
                            }
                        }
                    }
                    // Three pseudo contacts are added with negative ids: -2 for approvals, -3 for
                    // enterprise system messages and -4 for the official team. GetReceiveSysmsgs
                    // uses -3 and -4 as sender ids, so its messages appear under these contacts.
                    UserNewDTO app = new UserNewDTO();
                    app.userId = -2;
                    app.deptId = -100;
                    app.userName = "Approve";
                    app.realName = CultureHelper.GetValue("ApproveMsg");
                    app.icon = "";
                    app.gender = "m";
                    app.onlineStatus = "online";

                    UserNewDTO sysmsg = new UserNewDTO();
                    sysmsg.userId = -3;
                    sysmsg.deptId = -101;
                    sysmsg.userName = "systemMsg";
                    sysmsg.realName = DomainCache.EnterpriseInfo.entName;
                    sysmsg.icon = "";
                    sysmsg.gender = "m";
                    sysmsg.onlineStatus = "online";
                    UserNewDTO postbar = new UserNewDTO();
                    postbar.userId = -4;
                    postbar.deptId = -102;
                    postbar.userName = "pelrafenMsg";
                    postbar.realName = "官方团队";
                    postbar.icon = "";
                    postbar.gender = "m";
                    postbar.onlineStatus = "online";
                    MyCache.GetUserContactRecord().InserUser(app);
                    MyCache.GetUserContactRecord().InserUser(sysmsg);
                    MyCache.GetUserContactRecord().InserUser(postbar);
                    // Both stores are committed, and curTime is recorded as the last refresh time
                    // in the cache and in the saved settings.
                    MyCache.GetDeptRecord().Commit();
                    MyCache.GetUserContactRecord().Commit();
                    MyCache.lastTime = curTime;
                    MySetting.SetLastTime(curTime);
                    MySetting.Save();
                    DownLoadUserIcon(deptListInfo.users);

                } else {
                    // Copies the stored contacts into a list so DownLoadUserIcon can refresh their
                    // icons without a server reload.
                    List<UserNewDTO> newUsers = new List<UserNewDTO>(MyCache.GetUserContactRecord().GetAllUser());
                    DownLoadUserIcon(newUsers);
                }

            } catch (Exception ex) {
                LogHelper.WriterLog(LogHelper.LogType.Exception, DomainCache.UserInfo.userName, _ModuleName, "即时通讯获取部门及用户时错误：" + ex.Message);
            }
            MyCache.chatUserLoad = false;

        }
        /// <summary>
        /// Pages system messages until a page is shorter than the page size. Messages without a
        /// title are skipped. The type "pelrafen" maps to sender -4 and "enterprise" to -3; other
        /// types keep the default sender id. Any exception ends the loop silently.
        /// </summary>
        private void GetReceiveSysmsgs() {
            try {
                int pageNo = 0;
                List<SysMsgContentDTO> listSysMsg;
                do {
                    listSysMsg = _opreatorDoc.ReceiveSysmsgs(pageNo, MySetting.GetFrmPageSize());
                    foreach (SysMsgContentDTO sysmsg in listSysMsg) {
                        if (!String.IsNullOrEmpty(sysmsg.title)) {
                            MsgContentDTO content = new MsgContentDTO();
                            switch (sysmsg.type) {
                                case "pelrafen":
                                    content.senderId = -4;
                                    break;
                                case "enterprise":
                                    content.senderId = -3;
                                    break;
                            }
                            content.sendTime = sysmsg.sendTime;
                            content.type = "SysMsg";
                            content.SystemMsgBody = sysmsg;
                            content.receiverId = DomainCache.UserInfo.userId;
                            MyCache.GetUserMsgRecord().InsertedUserMsgByLocalMsgId(content);
                        }
                        pageNo++;
                    }

                } while (listSysMsg.Count >= MySetting.GetFrmPageSize());
            } catch (Exception) {
            }
        }

        /// <summary>
        /// 用户头像下载
        /// </summary>
        public void DownLoadUserIcon(List<UserNewDTO> userList) {
            // A null list does nothing. The ids are sent in one request for icon paths, and any
            // error is swallowed.
            try {
                if (userList != null) {
                    List<long> pers = new List<long>();
                    foreach (UserNewDTO per in userList) {
                        pers.Add(per.userId);
                    }
                    DownloadIcon(_opreatorDoc.GetUserIconsPath(pers));
                }
            } catch (Exception) {
            }
        }

        private static void DownloadIcon(List<UserIcon> userIcons) {
            foreach (UserIcon userIcon in userIcons) {
                if (userIcon != null && userIcon.iconUrl != null) {
                    string extension = userIcon.iconUrl.Substring(userIcon.iconUrl.LastIndexOf('.'));
                    string iconPath;
                    iconPath = iconPath = FormHelper.GetIxvatroRoot() + "\\resource" + "\\images" + "\\userimg" + "\\" + userIcon.userId + extension;
                    UserNewDTO user = MyCache.GetUserContactRecord().GetUserById(userIcon.userId);
                    user.iconUrl = userIcon.iconUrl.Substring(1);
                    MyCache.GetUserContactRecord().ReplaceUser(user);
                    WebClient client = new WebClient();
                    client.DownloadFile(DomainCache.UploadBaseUrl + userIcon.iconUrl.Substring(1), iconPath);
                }
            }
        }

        /// <summary>
        /// isLoging stops a second attempt while one is running. userName and ServerName are
        /// captured before the worker starts. The IsBusy check avoids an exception from
        /// RunWorkerAsync when a run started by the timer is still going.
        /// </summary>
        private void Logon() {
            LogHelper.WriterLog(LogHelper.LogType.Info, _ModuleName, "开始登陆...");
            if (!this.isLoging) {
                Cursor = Cursors.WaitCursor;
                this.isLoging = true;
                this.userName = cmbAccount.Text;

                DomainCache.ServerName = MySetting.GetServerName();
                if (!_worker.IsBusy) {
                    _worker.RunWorkerAsync();
                }
                this.picLoding.Visible = true;

            }
            LogHelper.WriterLog(LogHelper.LogType.Info, _ModuleName, "登陆完成...");
        }
        /// <summary>
        /// 调用服务获取数据
        /// </summary>
        public void CallLogonService() {
            // Reset first so every failure path leaves the login unauthenticated unless the
            // offline fallback sets it.
            this.Authenticated = false;
            
            try {
                String ocid;
                ocid = version.GetOCID();
                String tRes = publicKeyService.PublicKey();
                // The login needs both the client id and the server public key; if either is
                // empty, it is treated as the server being unreachable.
                if (string.IsNullOrEmpty(ocid) || string.IsNullOrEmpty(tRes)) {
                    LoginFailedByNet();
                    return;
                }
                // The public key is cached in DomainCache before service.Logon is called.
                DomainCache.PublicKey = tRes;
                LogonReaultDTO lg = service.Logon(userName, txtPassword.Text.Trim(), ckQuick.Checked, ocid, MyCache.IsPublic);
                DomainCache.IsQuick = ckQuick.Checked;
                lg.account = userName;
                lg.ocid = ocid;
                DomainCache.Password = des.Encrypt(txtPassword.Text);
                DomainCache.LogonDTO = lg;
                if (DomainCache.LogonDTO != null) {
                    // Success marks the session online. Outside the private-cloud mode, accounts
                    // flagged vip have DomainCache.ServerName switched to a fixed host.
                    this.Authenticated = true;
                    if (!MySetting.GetQuick() && DomainCache.LogonDTO.vip) {
                        DomainCache.ServerName = "vip.cloudhost.example";
                    }
                    MyCache.isServiceLogin = true;
                } else {
                    MessageBox.Show(CultureHelper.GetValue("AccountLocked"), CultureHelper.GetValue("Information"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            } catch (ApplicationException ape) {
                // Messages containing "无法连接" (cannot connect) or "未能解析" (could not resolve) are
                // treated as network failures and offered the offline login. Other errors go to
                // LoginFailed.
                if (ape.Message.Contains("无法连接") || ape.Message.Contains("未能解析")) {
                    LoginFailedByNet();
                } else {
                    LoginFailed(ape);
                }
            } catch (Exception ex) {
                if (ex.Message.Contains("无法连接") || ex.Message.Contains("未能解析")) {
                    LoginFailedByNet();
                } else {
                    LoginFailed(ex);
                }
            }
        }
        private void LoginFailedByNet() {
            // Only a Yes answer tries the offline login. The stored record is matched by user name
            // and the encrypted password.
            if (MessageBox.Show(CultureHelper.GetValue("CantConnectService"), CultureHelper.GetValue("Information"), MessageBoxButtons.YesNo) == DialogResult.Yes) {
                UserEntity tmp = MyCache.GetUserLoginRecord().UserLogin(userName, des.Encrypt(txtPassword.Text));
                if (tmp != null) {
                    TimeSpan ts = (DateTime.Now.Date - tmp.LastLoginTime);
                    // The offline login is allowed within 7 days of the last login, counted from
                    // today's date. A login 3 days ago passes; one 8 days ago is refused.
                    if (ts.Days <= 7) {
                        // Turns remember-password on in the record if the box is checked now, but
                        // never turns it off here.
                        if (cbxPassword.Checked && !tmp.IsPassword) {
                            tmp.IsPassword = true;
                            MyCache.GetUserLoginRecord().ReplaceUser(tmp);
                        }
                        MyCache.tmpLoginUser = tmp;
                        this.Authenticated = true;
                        // Authenticated with isServiceLogin false, so the completion handler skips
                        // the online refresh and the timer later tries to reconnect.
                        MyCache.isServiceLogin = false;
                    } else {
                        MessageBox.Show(CultureHelper.GetValue("ErrorOffLineLogonLimit"), CultureHelper.GetValue("Information"));
                    }
                } else {
                    MessageBox.Show(CultureHelper.GetValue("ErrorAccountOrPassword"), CultureHelper.GetValue("Information"));
                }

            }
        }

        private void LoginFailed(Exception ex) {
            // Maps the exception message to display text through ErrInfo. The raw message is kept
            // for the log.
            string errInfo = ErrInfo.GetErrInfo(ex.Message);
            string strErr = ex.Message;
            // This specific message also offers the offline login before the error text is shown.
            if (strErr == "errorCallServiceLogon") {
                LoginFailedByNet();

            }
            LogHelper.WriterLog(LogHelper.LogType.Exception, _ModuleName, errInfo + "：异常详细信息:" + ex.Message);
            MessageBox.Show(errInfo, CultureHelper.GetValue("Information"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        #endregion
        /// <summary>
        /// 是否验证通过
        /// </summary>
        public bool Authenticated { get; set; }

        private void FrmLogin_Load(object sender, EventArgs e) {
            // Fills the account fields before the form appears, so FrmLogin_Shown can use them for
            // auto-login.
            LoadLoaclUserInfo();
        }

        public void LoadLoaclUserInfo() {
            try {
                // Runs first so the records read below come from a rebuilt store when a rebuild
                // was flagged.
                FormateLocaDb();
                //版本变化后，每个账号下次登录时显示一次新功能介绍
                if (MySetting.GetAVersion() != MySetting.GetVersion()) {
                    foreach (UserEntity u in MyCache.GetUserLoginRecord().GetAllUser() ?? new UserEntity[0]) {
                        u.IsActivateNewVersionTip = true;
                        MyCache.GetUserLoginRecord().UpUserLoca(u);
                    }
                    MySetting.SetAVersion(MySetting.GetVersion());
                    MySetting.Save();
                }
                // The first record returned fills the combo text, the password (if remembered) and
                // the checkbox. Exceptions are only logged.
                UserEntity[] entityArray = MyCache.GetUserLoginRecord().GetAllUser();
                if (ckQuick.Visible) {
                    ckQuick.Checked = entityArray[0].IsDomain;
                }
                if (entityArray != null) {
                    cmbAccount.DataSource = entityArray;
                    cmbAccount.DisplayMember = "UserName";
                    cmbAccount.Text = entityArray[0].UserName;
                    if (entityArray[0].IsPassword) {
                        txtPassword.Text = des.Decrypt(entityArray[0].Password);
                    }
                    cbxPassword.Checked = entityArray[0].IsPassword;
                }
            } catch (Exception ex) {
                LogHelper.WriterLog(LogHelper.LogType.Exception, _ModuleName, ex.Message);
            }
        }
        /// <summary>
        /// 删除本地库
        /// </summary>
        private void FormateLocaDb() {
            try {
                // Acts only when the rebuild flag is set. The folder lies under AppData and is
                // named "TorveNex" plus the server port with dots replaced by underscores, so
                // "a.b" gives "TorveNexa_b". The flag is cleared after deletion.
                if (MySetting.GetUpLocaDB()) {
                    var databasePath = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TorveNex" + MySetting.GetServerPort().Replace('.', '_'));
                    //强制删除封装状态中的文
                    if (Directory.Exists(databasePath))
                        Directory.Delete(databasePath, true);
                    MySetting.SetUpLocaDB(false);
                    MySetting.Save();
                }
            } catch (Exception ex) {
                // A failed deletion is reported to the user and logged, and the flag stays set.
                MessageBox.Show(CultureHelper.GetValue("FailedInitializeLocalDatabase"), CultureHelper.GetValue("Information"));
                LogHelper.WriterLog(LogHelper.LogType.Exception, DomainCache.UserInfo.userName, _ModuleName, "初始化本地数据库失败！" + ex.Message);
            }
        }
        private void cmbAccount_SelectedIndexChanged(object sender, EventArgs e) {
            // Picking an account fills its password only if that record is set to remember it;
            // otherwise the field and checkbox are cleared.
            if (!string.IsNullOrEmpty(cmbAccount.Text)) {
                UserEntity selItem = MyCache.GetUserLoginRecord().GetUserEntity(cmbAccount.Text.Trim());
                if (selItem != null && selItem.IsPassword) {
                    txtPassword.Text = des.Decrypt(selItem.Password);
                    cbxPassword.Checked = true;
                } else {
                    txtPassword.Text = string.Empty;
                    cbxPassword.Checked = false;
                }
            }
        }

        private void FrmLogin_Shown(object sender, EventArgs e) {
            // Auto-login runs only when remember-password is checked and the stored record for the
            // shown account has IsLogin set.
            if (cbxPassword.Checked  ) {
                UserEntity tmp = MyCache.GetUserLoginRecord().GetUserEntity(cmbAccount.Text.Trim());
                if (tmp != null && tmp.IsLogin) {
                    Logon();
                }
            }
        }

        private void pictureBox2_MouseLeave(object sender, EventArgs e) {
            // Leaving the close button restores the current theme color, which may be the
            // private-cloud green.
            picClosed.BackColor = MyCache.SystemThemeColor;
            
        }

        private void pictureBox2_MouseHover(object sender, EventArgs e) {
            // Hovering over the close button turns its background red.
            picClosed.BackColor = Color.Red;
        }

        private void pictureBox2_Click(object sender, EventArgs e) {
            Close();
        }

        private void pictureBox3_MouseLeave(object sender, EventArgs e) {
            // Leaving the minimize button restores the current theme color.
            picMind.BackColor = MyCache.SystemThemeColor;
        }

        private void pictureBox3_MouseHover(object sender, EventArgs e) {
            picMind.BackColor = Color.Red;
        }

        private void pictureBox3_Click(object sender, EventArgs e) {
            // Clicking minimizes the login window.
            this.WindowState = FormWindowState.Minimized;
        }

        private void picSetting_Click(object sender, EventArgs e) {

        }

        private void lblRegAccount_Click(object sender, EventArgs e) {
            if (MySetting.GetQuick()) {
                // Opens the registration page with the shell's default handler.
                System.Diagnostics.Process.Start("https://app.cloudhost.example/os/register.html#/ ");
            } else {
                System.Diagnostics.Process.Start("https://app.cloudhost.example/os/register.html#/ ");
            }
        }

        private void lblForgetPwd_Click(object sender, EventArgs e) {
            if (MySetting.GetQuick()) {
                // Opens the retrieve-password page with the shell's default handler.
                System.Diagnostics.Process.Start("https://app.cloudhost.example/os/register.html#/find/pwd ");
            } else {
                System.Diagnostics.Process.Start("https://app.cloudhost.example/os/register.html#/find/pwd ");
            }
        }
        /// <summary>
        /// The open login menu popup, if any; at most one is kept.
        /// </summary>
        FrmLoginMenu mFrm;
        private void picLoginMenu_Click(object sender, EventArgs e) {
            // Places the popup 110 pixels left of the window's right edge and 25 below its top.
            int x = this.FindForm().Location.X+this.Width-110;
            int y = this.FindForm().Location.Y+25;
            // Each click replaces any open menu with a new one at the current window position.
            if (mFrm == null) {
                mFrm = new FrmLoginMenu(x, y,this);
                mFrm.Click += new EventHandler(MFrm_Click);
                mFrm.Show();
                                } else {
                mFrm.Close();
                mFrm = null;
                mFrm = new FrmLoginMenu(x, y,this);
                mFrm.Click += new EventHandler(MFrm_Click);
                mFrm.Show();
            }
        }
        private void MFrm_Click(object sender, EventArgs e) {
            try {
                // The selected button name decides the action. "btnClerCache" only shows a
                // message, and an empty name opens FrmSetupIP as a modal dialog. The menu is
                // closed afterwards, and exceptions are ignored.
                if (!string.IsNullOrEmpty(mFrm._currentSelBtnName)) {
                    String name = mFrm._currentSelBtnName;
                    switch (name) {
                        case "btnClerCache":
                            MessageBox.Show(CultureHelper.GetValue("EmptyCacheOK"), CultureHelper.GetValue("Information"));
                            break;
                    }
                } else {
                    new FrmSetupIP(true).ShowDialog(this);
                }
                mFrm.Close();
            } catch (Exception) {

            }
        }
    }
}
