/*
 * Holds process-wide client state in static fields and hands out the local database objects for
 * the current account. Each Get method opens its store on first call through a matching Init
 * method, keeps it in a private static field and returns that same object on later calls. CommitDb
 * commits, closes and clears the four task queues and the task-child store, and
 * ResetUserLoginRecord closes and clears the shared login store, so the next Get on any of these
 * opens the file again. InserMyCache, ReplaceMyCache and DeleteMyCache pick the personal or
 * enterprise repository by FileEntityType. The remaining fields hold UI colors, fonts, transfer
 * flags and the extension lists for preview types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.repository;
using System.IO;
using ixvatro.torvenex.winform.Frm;
using ixvatro.torvenex.domain.model.param;

namespace ixvatro.torvenex.winform.component
{
    /// <summary>
    /// Process-wide state for the signed-in user. Every database accessor opens its file lazily
    /// under ApplicationData\TorveNex&lt;server with dots as underscores&gt;\&lt;user name&gt;, so
    /// tmpLoginUser must be set before any of them is called, or the path build throws on a null
    /// user.
    /// </summary>
    public static class MyCache
    {
        /// <summary>
        /// Opened by GetOfflineTaskRecord on OfflineFileTaskRecord.db40, then committed, closed and
        /// cleared by CommitDb.
        /// </summary>
        private static TaskQueue _offlineTaskQueue = null; //脱机任务列表2016-1-5

        /// <summary>
        /// Backs GetDownTasks on DownTasks.db40. CommitDb commits, closes and clears it.
        /// </summary>
        private static TaskQueue _downTaskQueue = null; //下载任务列表
        /// <summary>
        /// Backs GetUploadTasks on UploadTasks.db40 and is released by CommitDb in the same way as
        /// the download queue.
        /// </summary>
        private static TaskQueue _uploadTaskQueue = null; //上传任务列表
        /// <summary>
        /// Backs GetOnlineEditTasks on OnlineEditTasks.db40. CommitDb also releases it.
        /// </summary>
        private static TaskQueue _onlineEditTaskQueue = null; // 在线编辑任务列表

        /// <summary>
        /// Backs GetDeptRecord. Its file is Group.db40, which does not match the type name.
        /// </summary>
        private static DeptRecord _deptList = null;  //部门信息
        /// <summary>
        /// Backs GetLocaFileTreeRecord on locaFileTree.db40. CommitDb does not touch it.
        /// </summary>
        private static LocaFileTreeRecord _locaFileTreeList = null;  //本地文件树
        /// <summary>
        /// Backs GetUserContactRecord on UserContact.db40. CommitDb leaves it open.
        /// </summary>
        private static UserContactRecord _userContactList = null;//用户通讯录

        /// <summary>
        /// Backs GetUserMsgRecord on UserMsg.db40.
        /// </summary>
        private static ChatMsgRecord _userMessageRecord = null;//用户消息
        /// <summary>
        /// Backs GetOtherMsgRecord on OtherMsg.db40.
        /// </summary>
        private static OtherMsgRecord _otherMessageRecord = null;//其它消息
        /// <summary>
        /// Backs GetDiscussionGroupRecore on DiscussionGroup.db40.
        /// </summary>
        private static DiscussionGroupRecord _discussionGroupRecord = null;  //群组信息存储
        
        /// <summary>
        /// Unlike every other store, its file sits in the server folder and not in a per-user
        /// subfolder, so it can be opened before tmpLoginUser is set. ResetUserLoginRecord closes
        /// and clears it.
        /// </summary>
        private static UserLoginRecord _userLoginRepo = null; //登录账户记录
        /// <summary>
        /// Backs GetTaskChildRecord on TaskChild.db40. CommitDb releases it together with the four
        /// queues.
        /// </summary>
        private static TaskChildRecord _taskChildRecord = null; //任务子记录

        /// <summary>
        /// Backs GetBlockRecord on BlockRecord.db40. CommitDb leaves it open.
        /// </summary>
        private static BlockRecord _blockRecord = null; //任务块记录
        /// <summary>
        /// Backs GetPersonalRepo on Personal.db40. The file-cache helpers reach it for
        /// FileEntityType.PERSONAL_FILE.
        /// </summary>
        private static Repository _personalRepo = null; //个人文件缓存
        /// <summary>
        /// Backs GetEnterpriseRepo on Enterprise.db40. The file-cache helpers use it for every
        /// FileEntityType other than PERSONAL_FILE.
        /// </summary>
        private static Repository _enterpriseRepo = null; //企业文件缓存
        

        /// <summary>
        /// Kept apart from tmpLoginUser.UserName, which is the value the database paths use.
        /// Nothing in this class copies one into the other.
        /// </summary>
        public static string userName = string.Empty; //与服务端身份验证匹配的用户名。

        public static Point transP;
        public static Point startP;
        public static int lastSelectedVScrollValue;
        public static bool ChildTranShowing;

        public static bool isServiceLogin { get; set; }

        public static FrmHome manHome = null;  //首页，单例实现
        public static FrmLogin login = null;
        public static bool IsResh = false;

        /// <summary>
        /// Starts empty, and no code in this class assigns it.
        /// </summary>
        public static string appStartRoot = string.Empty;   //App启动的根目录。

        //上传是否被手动暂停
        public static volatile bool upLoadStop = false;

        //正在传输中上传任务ID
        public static long upLoadStopTaskId=0;
        //正在传输中上传任务的目录ID
        public static long upLoadStopTaskFolderId = 0;
        //启动按钮是否活动。当点击停止上传传输的文件后，设置这个属性为活动
        public static bool isBtnStartUp = false;
        //上传文件传输的最大重试次数。
        public static int isUpMaxAttemptNum = 0;
        //上传脱机任务文件传输的最大重试次数。
        public static int isUpOffMaxAttemptNum = 0;

        //下载是否被手动暂停
        public static volatile bool downloadStop = false;
        
        //启动按钮是否活动。当点击停止下载传输的文件后，设置这个属性为活动
        public static bool isBtnStartDown = false;
        //下载文件传输的最大重试次数。
        public static int isDowMaxAttemptNum = 0;
        //下载脱机任务文件传输的最大重试次数。
        public static int isDowOffMaxAttemptNum = 0;
        
        //正在传输中下载的任务ID
        public static long downloadStopTaskId = 0;
        //正在接受此文件的任务
        public static long downloadReceiveFileStopTaskId = 0;

        //在传输中下载接收的任务文件数目。
        public static int dowReceiveFileRunNum = 0;
        public static bool isShowLoading = false;
        /// <summary>
        /// 加载等待时间 2014-9-1 用于再次登录
        /// </summary>
        public static bool IsLoadingClose = false;
        /// <summary>
        /// 切换线路之后计算MD5 为重新权限做准备 2014-6-11
        /// </summary>
        public static bool IsCalculationMd5 = false;

        public static decimal downNum = 0;//保留小数点后1位
        public static long IsinteractDownloadFileId = 0; //被编辑文件ID
        public static string IsinteractFileName = string.Empty; //被编辑文件名
        /// <summary>
        /// Starts as DateTime.MinValue, the value of new DateTime(), until some caller assigns it.
        /// </summary>
        public static DateTime CurrentServiceTime = new DateTime(); //只赋值一次,当前服务端时间（准确到分）
        public static string IsinteractPath = string.Empty; //指定编辑文件存放路径 @"pelrafenInteract/"
        public static long myDocumentId = 0;
        public static decimal repaireNum = 0;
        /// <summary>
        /// 0l is a long literal with a lowercase L suffix, so the starting value is 0.
        /// </summary>
        public static long currentFolderId = 0l; //目录
        public static string pasterFileInfo = string.Empty; //粘贴处理需要
        public static List<long> pasterFileIdslist = new List<long>(); //粘贴处理需要2014-9-15
        public static List<long> pasterFolderIdslist = new List<long>(); //粘贴处理需要
        public static List<FileParam> pasterFileParamlist = new List<FileParam>(); //粘贴处理需要
        //为目录数据库线程初始化
        public static System.Drawing.FontFamily fs = DefaultFont();
    

        public static bool LocalDeliveryServiceIsStarted = false; //本地投送服务是否已经启动
        
        //原来的 最后一次调用服务的时间 < 退出时间 或者  时间差 > 3分钟 则为闲置
        public static long lastTime = 0; //判断软件是否闲置 最后一次调用服务的时间
        public static bool isUpDelete = false; //上传任务是否自动删除 
        public static bool isDownDelete = false;//下载任务是否自动删除 
        public static int taskbatch = 0;//批次

        public static bool chatUserLoad = false;//聊天用户列表加载状态
        public static bool IsPublic = true; //云端线路类型 公网线路。
        public static List<BackgroundClass> backTaskList = new List<BackgroundClass>(); //后台任务列表
        /// <summary>
        /// Starts at 10. No code in this class compares it with backTaskList.Count.
        /// </summary>
        public static int backMaxTaskCount = 10; //最大任务并行任务数
        public static bool isBackTaskClose = false; //控制任务是否执行

        public static int UploadSpeedLimitB=0;
        public static int DownloadSpeedLimitB = 0;

        /// <summary>
        /// 正在传输的任务的队列号
        /// </summary>
        public static int TransferringTaskQueenNo = 0;

        /// <summary>
        /// 皮肤颜色 : blue墨蓝 green碧绿 red炽红 purple紫色 black黑色 gray灰色
        /// </summary>
        public static string skinColor = "blue";

        /// <summary>
        /// Assigning a different user does not move stores that are already open. The cached
        /// objects keep pointing at the earlier user's files until their fields are cleared, and
        /// CommitDb clears only the task stores.
        /// </summary>
        public static UserEntity tmpLoginUser { get; set; }

        /// <summary>
        /// logo图标路径
        /// </summary>
        public static string sysIconPath = string.Empty;
        public static string logoPath = string.Empty;

        #region 样式颜色等资源

        /// <summary>
        /// 默认系统模版颜色
        /// </summary>
        public static Color SystemThemeColor = System.Drawing.Color.FromArgb(0, 150, 252);
        /// <summary>
        /// 搜索区域背景色
        /// </summary>
        public static Color SystemSearchColor = System.Drawing.Color.FromArgb(255, 255, 255);
        /// <summary>
        /// 系统菜单(包括树)悬停背景色
        /// </summary>
        public static Color SystemMenuHoverColor = System.Drawing.Color.FromArgb(240, 240, 240);



        public static Color SystemMouseDarkColor = System.Drawing.Color.FromArgb(204, 204, 204);

        public static Color SystemMouseGrayColor = System.Drawing.Color.FromArgb(56, 68, 98);

        public static Color SystemSearchTextColor = System.Drawing.Color.FromArgb(153, 153, 153);

        /// <summary>
        /// Takes 5% off each channel of SystemThemeColor and truncates the result. With (0,150,252)
        /// this gives (0,142,239), because 150-7.5=142.5 and 252-12.6=239.4. Static fields
        /// initialize in textual order, so SystemThemeColor has to stay declared above this line;
        /// otherwise this would read the default Color, whose channels are all 0.
        /// </summary>
        public static Color SystemHoverColor = System.Drawing.Color.FromArgb((int)(MyCache.SystemThemeColor.R - MyCache.SystemThemeColor.R * 0.05), (int)(MyCache.SystemThemeColor.G - MyCache.SystemThemeColor.G * 0.05), (int)(MyCache.SystemThemeColor.B - MyCache.SystemThemeColor.B * 0.05));

        /// <summary>
        /// Uses the same method with 20% taken off, so (0,150,252) becomes (0,120,201), from
        /// 150*0.8=120 and 252-50.4=201.6. It is computed once at type initialization, so a later
        /// change to SystemThemeColor does not update it.
        /// </summary>
        public static Color SystemSelectedColor = System.Drawing.Color.FromArgb((int)(MyCache.SystemThemeColor.R - MyCache.SystemThemeColor.R * 0.2), (int)(MyCache.SystemThemeColor.G - MyCache.SystemThemeColor.G * 0.2), (int)(MyCache.SystemThemeColor.B - MyCache.SystemThemeColor.B * 0.2));

        //白色
        public static Color ctitle = Color.White;
        //du
        public static Color c9 = Color.FromArgb(153, 153, 153);
        //zhong
        public static Color c6 = Color.FromArgb(102, 102, 102);
        //shen
        public static Color c3 = Color.FromArgb(51, 51, 51);
        //分页列表数据记录最大加载数量。
        public static int DefaultPageSize = MySetting.GetFrmPageSize();

        //其他东西
        public static readonly System.Drawing.Font font10 = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
        /// <summary>
        /// Every font here is built once at type initialization with GraphicsUnit.Pixel, so each
        /// size is a pixel height and not a point size. All code that reads these fields shares the
        /// same instance.
        /// </summary>
        public static readonly System.Drawing.Font font11 = new System.Drawing.Font("微软雅黑", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
        public static readonly System.Drawing.Font font12 = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
        public static readonly System.Drawing.Font font13 = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);

        public static readonly System.Drawing.Font font14 = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
        /// <summary>
        /// The only bold font in this set. It has the same family and size as font14.
        /// </summary>
        public static readonly System.Drawing.Font font14B = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);


        /// <summary>
        /// Built at 15 pixels, with regular style.
        /// </summary>
        public static readonly System.Drawing.Font font16 = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);

        //按钮服务
        /// <summary>
        /// 按钮不活动（停用）状态字体色
        /// </summary>
        public static System.Drawing.Color SystemButtonHoverColor = System.Drawing.Color.FromArgb((int)(MyCache.SystemThemeColor.R - MyCache.SystemThemeColor.R * 0.05), (int)(MyCache.SystemThemeColor.G - MyCache.SystemThemeColor.G * 0.05), (int)(MyCache.SystemThemeColor.B - MyCache.SystemThemeColor.B * 0.05));
        /// <summary>
        /// 按钮活动状态字体色
        /// </summary>
        public static System.Drawing.Color SystemButtonDownColor = System.Drawing.Color.FromArgb((int)(MyCache.SystemThemeColor.R - MyCache.SystemThemeColor.R * 0.2), (int)(MyCache.SystemThemeColor.G - MyCache.SystemThemeColor.G * 0.2), (int)(MyCache.SystemThemeColor.B - MyCache.SystemThemeColor.B * 0.2));

        /// <summary>
        /// 是否显示统计列表
        /// </summary>
        public static bool ShowViewType = false;
        public static bool havaNewMsg = false;
        public static bool havaNewSysCMsg = false;
        public static bool havaNewFileMsg = false;
        #endregion

        public static string lastLang = string.Empty; //当前选择/系统使用的语言


        #region 文件预览类型
        //图片预览支持的格式
        public static string[] PIC_TYPE = { "jpg","jpeg","jpe","mpeg","png", "bmp", "gif", "ico", "tif", "tiff", "dpx", "epx","svg" };
        //文档预览支持的格式
        public static string[] DOC_TYPE = { "doc", "docx", "ppt", "pptx", "xls", "xlsx", "pdf", "txt", "rtf", "dot", "dotx" ,"html","htm","mhtml","xml"};
        //音频文件预览支持的格式
        public static string[] AUD_TYPE = { "mp3", "aac", "m4a", "f4a", "ogg", "oga","aac","wav"};
        //视频文件预览支持的格式
        public static string[] VID_TYPE = { "mp4", "mov","flv","webm","m4v","avi","wmv", "mvb", "rmvb", "3gp", "mpg", "mkv","flv","vob" };
        
        #endregion

        /// <summary>
        /// 提交并关闭各任务数据库
        /// </summary>
        public static void CommitDb()
        {
            // Each queue is committed before it is closed. A store that was never opened through
            // its Get method is skipped, and each field is reset to null, so a later Get reopens
            // the file.
            if (_downTaskQueue != null)
            {
                // Commit(true) runs before Close for each store, so pending writes go through the
                // open object and not through a closed one.
                _downTaskQueue.Commit(true); //清除
                _downTaskQueue.Close();
                _downTaskQueue = null;
            }
            if (_uploadTaskQueue != null)
            {
                _uploadTaskQueue.Commit(true);
                _uploadTaskQueue.Close();
                _uploadTaskQueue = null;
            }
            if (_taskChildRecord != null)
            {
                // TaskChildRecord is committed through DBCommit rather than Commit, with the same
                // true flag used for the queues.
                _taskChildRecord.DBCommit(true);
                _taskChildRecord.Close();
                _taskChildRecord = null;
            }
            if (_onlineEditTaskQueue != null)
            {
                _onlineEditTaskQueue.Commit(true);
                _onlineEditTaskQueue.Close();
                _onlineEditTaskQueue = null;
            }
            // The offline queue is committed last. Every other store opened through a Get method,
            // including the login store, keeps its cached object after CommitDb.
            if (_offlineTaskQueue != null)
            {
                _offlineTaskQueue.Commit(true);
                _offlineTaskQueue.Close();
                _offlineTaskQueue = null;
            }
        }


        /// <summary>
        /// 创建或读取当前登录账户的块记录数据库对。
        /// </summary>
        /// <returns></returns>
        private static BlockRecord InitTaskBlocks()
        {
            string dbFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TorveNex" + MySetting.GetServerPort().Replace('.', '_'), tmpLoginUser.UserName);
            if (!Directory.Exists(dbFolder))
            {
                // CreateDirectory also creates any missing parent, so the TorveNex folder is built
                // here if this is the first store opened.
                Directory.CreateDirectory(dbFolder);
            }
            // CreateInstance receives the full file path. Whether it creates the file or opens an
            // existing one is decided inside BlockRecord.
            return BlockRecord.CreateInstance(Path.Combine(dbFolder, "BlockRecord.db40"));
        }

        /// <summary>
        /// 获取当前登录账户的任务块记录数据库
        /// </summary>
        /// <returns></returns>
        public static BlockRecord GetBlockRecord()
        {
            // The first call opens the store. Later calls return the cached object, even if
            // tmpLoginUser has changed since then.
            if (_blockRecord == null)
            {
                _blockRecord = InitTaskBlocks();
            }
            return _blockRecord;
        }

        /// <summary>
        /// 创建或读取当前登录账户的下载任务队列数据库对。
        /// </summary>
        /// <returns></returns>
        private static TaskQueue InitDownTasks()
        {
            // Uses the same folder rule as every per-user store, so all of one account's .db40
            // files share one directory.
            string dbFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TorveNex" + MySetting.GetServerPort().Replace('.', '_'), tmpLoginUser.UserName);
            if (!Directory.Exists(dbFolder))
            {
                Directory.CreateDirectory(dbFolder);
            }
            // Each of the four TaskQueue stores has its own file name. DownTasks.db40 keeps
            // downloads apart from the others even though the type is the same.
            return TaskQueue.CreateInstance(Path.Combine(dbFolder, "DownTasks.db40"));
        }

        /// <summary>
        /// 获取当前登录账户的下载任务队列数据库
        /// </summary>
        /// <returns></returns>
        public static TaskQueue GetDownTasks()
        {
            // Returns the queue that is still open. If CommitDb has cleared the field, it opens a
            // new TaskQueue on the same file.
            if (_downTaskQueue == null)
            {
                _downTaskQueue = InitDownTasks();
            }
            return _downTaskQueue;
        }

        /// <summary>
        /// 创建或读取当前登录账户的上传任务队列数据库对。
        /// </summary>
        /// <returns></returns>
        private static TaskQueue InitUploadTasks()
        {
            string dbFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TorveNex" + MySetting.GetServerPort().Replace('.', '_'), tmpLoginUser.UserName);
            if (!Directory.Exists(dbFolder))
            {
                Directory.CreateDirectory(dbFolder);
            }
            // Has the same TaskQueue type as the download queue and is kept apart only by its file
            // name.
            return TaskQueue.CreateInstance(Path.Combine(dbFolder, "UploadTasks.db40"));
        }

        /// <summary>
        /// 获取当前登录账户的上传任务队列数据库
        /// </summary>
        /// <returns></returns>
        public static TaskQueue GetUploadTasks()
        {
            // After CommitDb, the next call here opens a new object on UploadTasks.db40.
            if (_uploadTaskQueue == null)
            {
                _uploadTaskQueue = InitUploadTasks();
            }
            return _uploadTaskQueue;
        }

        /// <summary>
        /// 创建或读取当前登录账户的在线编辑队列数据库对。
        /// </summary>
        /// <returns></returns>
        private static TaskQueue InitOnlineEditTasks()
        {
            string dbFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TorveNex" + MySetting.GetServerPort().Replace('.', '_'), tmpLoginUser.UserName);
            if (!Directory.Exists(dbFolder))
            {
                Directory.CreateDirectory(dbFolder);
            }
            // The online-edit queue is the third TaskQueue file in the same user folder.
            return TaskQueue.CreateInstance(Path.Combine(dbFolder, "OnlineEditTasks.db40"));
        }

        /// <summary>
        /// 获取当前登录账户的在线编辑队列数据库
        /// </summary>
        /// <returns></returns>
        public static TaskQueue GetOnlineEditTasks()
        {
            if (_onlineEditTaskQueue == null)
            {
                _onlineEditTaskQueue = InitOnlineEditTasks();
            }
            return _onlineEditTaskQueue;
        }


        /// <summary>
        /// 获取当前登录账户的任务子数据库
        /// </summary>
        /// <returns></returns>
        public static TaskChildRecord GetTaskChildRecord()
        {
            // Like the four queues, this store is cleared by CommitDb, so after a commit it is
            // opened again here on first use.
            if (_taskChildRecord == null)
            {
                _taskChildRecord = InitTaskChild();
            }
            return _taskChildRecord;
        }

        /// <summary>
        /// 创建或读取当前登录账户的任务子数据库对。
        /// </summary>
        /// <returns></returns>
        private static TaskChildRecord InitTaskChild()
        {
            string dbFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TorveNex" + MySetting.GetServerPort().Replace('.', '_'), tmpLoginUser.UserName);
            if (!Directory.Exists(dbFolder))
            {
                Directory.CreateDirectory(dbFolder);
            }
            // TaskChild.db40 sits next to the queue files that CommitDb commits in the same pass.
            return TaskChildRecord.CreateInstance(Path.Combine(dbFolder, "TaskChild.db40"));
        }

        /// <summary>
        /// 创建或读取当前登录账户的联系人列表数据库对。
        /// </summary>
        /// <returns></returns>
        private static UserContactRecord InitUserContactRecord()
        {
            string dbFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TorveNex" + MySetting.GetServerPort().Replace('.', '_'), tmpLoginUser.UserName);
            if (!Directory.Exists(dbFolder))
            {
                Directory.CreateDirectory(dbFolder);
            }
            return UserContactRecord.CreateInstance(Path.Combine(dbFolder, "UserContact.db40"));
        }
        /// <summary>
        /// 获取当前登录账户的联系人清单数据库
        /// </summary>
        /// <returns></returns>
        public static UserContactRecord GetUserContactRecord()
        {
            // CommitDb does not close this store, so the same contact object is still returned
            // after CommitDb.
            if (_userContactList == null)
            {
                _userContactList = InitUserContactRecord();
            }
            return _userContactList;
        }

        /// <summary>
        /// 创建或读取当前登录账户的聊天消息记录数据库对。
        /// </summary>
        /// <returns></returns>
        private static ChatMsgRecord InitUserMsg()
        {
            string dbFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TorveNex" + MySetting.GetServerPort().Replace('.', '_'), tmpLoginUser.UserName);
            if (!Directory.Exists(dbFolder))
            {
                Directory.CreateDirectory(dbFolder);
            }
            // UserMsg.db40 holds chat messages. Other notices go to OtherMsg.db40 through
            // InitOtherMsg.
            return ChatMsgRecord.CreateInstance(Path.Combine(dbFolder, "UserMsg.db40"));
        }
        /// <summary>
        /// 获取当前登录账户的聊天消息记录数据库
        /// </summary>
        /// <returns></returns>
        public static ChatMsgRecord GetUserMsgRecord()
        {
            if (_userMessageRecord == null)
            {
                _userMessageRecord = InitUserMsg();
            }
            return _userMessageRecord;
        }

        /// <summary>
        /// 创建或读取当前登录账户的其它通知消息记录数据库对。
        /// </summary>
        /// <returns></returns>
        private static OtherMsgRecord InitOtherMsg()
        {
            string dbFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TorveNex" + MySetting.GetServerPort().Replace('.', '_'), tmpLoginUser.UserName);
            if (!Directory.Exists(dbFolder))
            {
                Directory.CreateDirectory(dbFolder);
            }
            // Kept as a separate file from UserMsg.db40, so each of the two message stores opens
            // and caches on its own.
            return OtherMsgRecord.CreateInstance(Path.Combine(dbFolder, "OtherMsg.db40"));
        }
        /// <summary>
        /// 获取当前登录账户的其它通知消息记录数据库
        /// </summary>
        /// <returns></returns>
        public static OtherMsgRecord GetOtherMsgRecord()
        {
            if (_otherMessageRecord == null)
            {
                _otherMessageRecord = InitOtherMsg();
            }
            return _otherMessageRecord;
        }

        /// <summary>
        /// 创建或读取当前登录账户的讨论组记录数据库对。
        /// </summary>
        /// <returns></returns>
        private static DiscussionGroupRecord InitDiscussionGroup()
        {
            string dbFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TorveNex" + MySetting.GetServerPort().Replace('.', '_'), tmpLoginUser.UserName);
            if (!Directory.Exists(dbFolder))
            {
                Directory.CreateDirectory(dbFolder);
            }
            // Opened lazily like the others. No method in this class closes it.
            return DiscussionGroupRecord.CreateInstance(Path.Combine(dbFolder, "DiscussionGroup.db40"));
        }
        /// <summary>
        /// 获取当前登录账户的讨论组记录数据库
        /// </summary>
        /// <returns></returns>
        public static DiscussionGroupRecord GetDiscussionGroupRecore()
        {
            if (_discussionGroupRecord == null)
            {
                _discussionGroupRecord = InitDiscussionGroup();
            }
            return _discussionGroupRecord;
        }

        /// <summary>
        /// 创建或读取当前登录账户的部门信息数据库对。
        /// </summary>
        /// <returns></returns>
        private static DeptRecord InitDeptRecord()
        {
            string dbFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TorveNex" + MySetting.GetServerPort().Replace('.', '_'), tmpLoginUser.UserName);
            if (!Directory.Exists(dbFolder))
            {
                Directory.CreateDirectory(dbFolder);
            }
            // The department store's file is Group.db40, so a search for the type name will not
            // find the file on disk.
            return DeptRecord.CreateInstance(Path.Combine(dbFolder, "Group.db40"));
        }
        /// <summary>
        /// 获取当前登录账户的部门信息数据库
        /// </summary>
        /// <returns></returns>
        public static DeptRecord GetDeptRecord()
        {
            if (_deptList == null)
            {
                _deptList = InitDeptRecord();
            }
            return _deptList;
        }

        /// <summary>
        /// 创建或读取当前登录账户的脱机任务列表数据库对
        /// </summary>
        /// <returns></returns>
        private static TaskQueue InitOfflineTaskRecord()
        {
            string dbFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TorveNex" + MySetting.GetServerPort().Replace('.', '_'), tmpLoginUser.UserName);
            if (!Directory.Exists(dbFolder))
            {
                Directory.CreateDirectory(dbFolder);
            }
            // Offline tasks use OfflineFileTaskRecord.db40, the fourth TaskQueue file in the user
            // folder.
            return TaskQueue.CreateInstance(Path.Combine(dbFolder, "OfflineFileTaskRecord.db40"));
        }

        /// <summary>
        /// 获取当前登录账户的脱机任务队列表数据库
        /// </summary>
        /// <returns></returns>
        public static TaskQueue GetOfflineTaskRecord()
        {
            if (_offlineTaskQueue == null)
            {
                _offlineTaskQueue = InitOfflineTaskRecord();
            }
            return _offlineTaskQueue;
        }

        /// <summary>
        /// 创建或读取账户记录数据库对。
        /// </summary>
        /// <returns></returns>
        private static UserLoginRecord InitUserLoginRecord()
        {
            //本机的登录账户记录共用同一个登录账户记录，保存到 应用根目录 
            string dbFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TorveNex" + MySetting.GetServerPort().Replace('.', '_'), "");
            // Path.Combine with an empty last segment returns the server folder unchanged. The
            // path therefore stops one level above the per-user folders, and every account on this
            // machine that uses the same server shares UserLoginRecord.db40.
            if (!Directory.Exists(dbFolder))
            {
                Directory.CreateDirectory(dbFolder);
            }
            return UserLoginRecord.CreateInstance(Path.Combine(dbFolder, "UserLoginRecord.db40"));
        }
        /// <summary>
        /// 获取当前账户记录数据库
        /// </summary>
        /// <returns></returns>
        public static UserLoginRecord GetUserLoginRecord()
        {
            // Because its path does not depend on the user, this cached object stays valid when
            // tmpLoginUser changes.
            if (_userLoginRepo == null)
            {
                _userLoginRepo = InitUserLoginRecord();
            }
            return _userLoginRepo;
        }
        /// <summary>
        /// 重置用户记录数据库对象。
        /// </summary>
        public static void ResetUserLoginRecord() {
            // Closes with dbClose and clears the field, so GetUserLoginRecord opens the file again
            // on its next call. When nothing is open, it does nothing.
            if (_userLoginRepo != null) {
                _userLoginRepo.dbClose();
                _userLoginRepo = null;
            }
        }

        /// <summary>
        /// 初始化本地库对象。
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="dbName"></param>
        /// <returns></returns>
        private static Repository InitRepository(string folder, string dbName)
        {
            // This is the only Init method that takes its folder as an argument, so it is the only
            // one that checks for null.
            if (folder == null)
                throw new ArgumentNullException("folder");

            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            // If dbName were a rooted path, Path.Combine would drop folder. Both callers pass a
            // bare file name.
            return Repository.CreateInstance(Path.Combine(folder, dbName));
        }
        /// <summary>
        /// 获取个人文件数据库
        /// </summary>
        /// <returns></returns>
        public static Repository GetPersonalRepo()
        {
            if (_personalRepo == null)
            {
                // Builds the same user folder as the other Init methods, but by joining strings
                // with backslashes instead of Path.Combine. tmpLoginUser is dereferenced here,
                // before InitRepository runs.
                _personalRepo = InitRepository(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\TorveNex" + MySetting.GetServerPort().Replace('.', '_') + "\\" + MyCache.tmpLoginUser.UserName, "Personal.db40");
            }
            return _personalRepo;
        }
        /// <summary>
        /// 获取企业文件数据库
        /// </summary>
        /// <returns></returns>
        public static Repository GetEnterpriseRepo()
        {
            if (_enterpriseRepo == null)
            {
                // Shares the folder of Personal.db40. Only the file name differs.
                _enterpriseRepo = InitRepository(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\TorveNex" + MySetting.GetServerPort().Replace('.', '_') + "\\" + MyCache.tmpLoginUser.UserName, "Enterprise.db40");
            }
            return _enterpriseRepo;
        }

        /// <summary>
        /// 优化文件夹内容缓存模型
        /// </summary>
        /// <param name="file">文件对象</param>
        /// <param name="filetype">"0":企业文件; "1"：个人文件</param>
        public static void InserMyCache(FileEntity file, FileEntityType filetype)
        {
            // Any FileEntityType other than PERSONAL_FILE goes to the enterprise repository,
            // including values other than the two named in the doc comment.
            if (filetype == FileEntityType.PERSONAL_FILE)
                GetPersonalRepo().Replace(file);
            else
                GetEnterpriseRepo().Replace(file);
        }

        /// <summary>
        /// 优化文件夹内容缓存模型 删除功能
        /// </summary>
        /// <param name="fileId">文件或目录Id</param>
        /// <param name="filetype">"0":企业文件; "1"：个人文件</param>
        public static void DeleteMyCache(long fileId, FileEntityType filetype)
        {
            // Uses the same routing as InserMyCache. The chosen repository's Delete receives only
            // the id.
            if (filetype == FileEntityType.PERSONAL_FILE)
            {
                GetPersonalRepo().Delete(fileId);
            }
            else
            {
                GetEnterpriseRepo().Delete(fileId);
            }
        }

        public static void ReplaceMyCache(FileEntity file, FileEntityType filetype)
        {
            // Has the same body as InserMyCache: both call Replace on the repository chosen by
            // filetype.
            if (filetype == FileEntityType.PERSONAL_FILE)
                GetPersonalRepo().Replace(file);
            else
                GetEnterpriseRepo().Replace(file);
        }

        #region 本地文件缓存目录树
        /// <summary>
        /// 创建或读取本地文件目录树的数据库对。
        /// </summary>
        /// <returns></returns>
        private static LocaFileTreeRecord InitLocaFileTreeRecord()
        {
            // The file name is locaFileTree.db40 with a lowercase first letter. Windows file names
            // ignore case, so this does not change which file opens there.
            string dbFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TorveNex" + MySetting.GetServerPort().Replace('.', '_'), tmpLoginUser.UserName);
            if (!Directory.Exists(dbFolder))
            {
                Directory.CreateDirectory(dbFolder);
            }
            return LocaFileTreeRecord.CreateInstance(Path.Combine(dbFolder, "locaFileTree.db40"));
        }
        /// <summary>
        /// 获取本地文件数据库
        /// </summary>
        /// <returns></returns>
        public static LocaFileTreeRecord GetLocaFileTreeRecord()
        {
            // CommitDb and ResetUserLoginRecord leave this store alone, so once it is opened the
            // same object is returned on every later call.
            if (_locaFileTreeList == null)
            {
                _locaFileTreeList = InitLocaFileTreeRecord();
            }
            return _locaFileTreeList;
        }
        #endregion


        #region 自动获取最佳字体
        /// <summary>
        /// 获取最佳字体。 微软雅黑 ，宋体，黑体
        /// </summary>
        /// <returns></returns>
        public static System.Drawing.FontFamily DefaultFont()
        {
            // Reads the fonts installed on this machine. It runs during type initialization
            // through the fs field, so the first access to any MyCache member pays for the lookup.
            var fonts = new System.Drawing.Text.InstalledFontCollection();

            System.Drawing.FontFamily f = null;

            try
            {
                // Each preferred family is matched by its exact Name, in order. The first match
                // wins, and the later names are never searched.
                f = fonts.Families.ToList().Find(o => o.Name == "微软雅黑");
                if (f == null)
                {
                    f = fonts.Families.ToList().Find(o => o.Name == "宋体");
                    if (f == null)
                    {
                        f = fonts.Families.ToList().Find(o => o.Name == "黑体");
                        if (f == null)
                        {
                            // If none of the three preferred families is installed, the first
                            // family in the collection is used.
                            f = fonts.Families[0];
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // f stays null if an exception is thrown before it is assigned, for example when
            // Families is empty and index 0 throws. The empty catch swallows that exception, so fs
            // can be null.
            return f;
        }

        #endregion
    }
}
