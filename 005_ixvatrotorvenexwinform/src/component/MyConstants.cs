using System;

namespace ixvatro.torvenex.winform.component
{
    public static class MyConstants
    {

        /// <summary>
        /// {0} is host:port. Only the http scheme is built in here.
        /// </summary>
        public const string AppServiceUrlTemplate = "http://{0}/os/java";

        public const string WebUrlTemplate = "http://{0}/os";

        /// <summary>
        /// WebSocket地址(IP:PORT)
        /// </summary>
        public const string SocketUrl = "http://{0}/socket.io";

        /// <summary>
        /// 文件预览地址（IP:PORT）企业（IP:PORT-{1}：分享传递的参数）
        /// </summary>
        public const string FileViewerUrl = "{0}/os/fileviewer.html?ei={1}&fi={2}&pi={3}&lf=true&boss={4}&ui={5}&ft={6}&fp={7}&ut={8}&sid={9}&lang={10}&ua={11}";

        /// <summary>
        /// 文件预览地址（IP:PORT）企业（IP:PORT-{1}：分享传递的参数）
        /// </summary>
        public const string FilePdfViewerUrl = "{0}/os/pdfviewer.html?ei={1}&ui={2}&pi={3}&fi={4}&boss={5}&ft={6}&sk=&fp=pdf&file={7}&ut={8}&sid={9}&lang={10}&ua={11}";

        /// <summary>
        /// 升级地址
        /// </summary>
        public const string ExpansionUrl = "{0}os/buy.html?ut={1}&v={2}";


        /// <summary>
        /// 文件下载地址
        /// </summary>
        public const string DownloadFiles = "onlinedisk/download?fileid={0}&type={1}";

        /// <summary>
        /// 占位符
        /// </summary>
        public const string PlaceholderAll = "all";

        public const string ErrorToken="errorToken";
        /// <summary>
        /// 结果错误标志
        /// </summary>
        public const string ErrorMark = "error";

        /// <summary>
        /// 接口返回成功标识
        /// </summary>
        public const string OkMark = "OK";

        /// <summary>
        /// 接口返回失败标识
        /// </summary>
        public const string FailMark = "fail";

        /// <summary>
        /// 密码加密密钥。
        /// </summary>
        public const string Key = "<PASSWORD_ENCRYPTION_KEY>";

        /// <summary>
        /// 服务调用错误提示。
        /// </summary>
        public const string ServiceErrorMsg = "服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}";

        /// <summary>
        /// 产品名称
        /// </summary>
        public const string ProductName = "TorveNex";

        /// <summary>
        /// 根目录名称
        /// </summary>
        public const string PelrafenSysnRoot = "云端同步盘";

        /// <summary>
        /// 个人文件目录名称
        /// </summary>
        public const string PersonalFolder = "个人文件";

        /// <summary>
        /// 企业文件目录名称
        /// </summary>
        public const string EnterpriseFolder = "企业文件";

        /// <summary>
        /// 群组文件目录名称(群组文件以用户名为前缀，例如 "enterprise+"+normalEntityUserName+"群组文件")
        /// </summary>
        public const string GroupFolder = "群组文件";

        /// <summary>
        /// 服务器名别名
        /// </summary>
        public const string KeyServerName = "ServerName";

        /// <summary>
        /// 单位名称别名
        /// </summary>
        public const string KeyCompanyName = "CompanyName";

        /// <summary>
        /// 单位帐户名别名
        /// </summary>
        public const string KeyAccount = "UserName";

        /// <summary>
        /// 密码别名
        /// </summary>
        public const string KeyPassword = "Password";

        /// <summary>
        /// 表示是否保存密码
        /// </summary>
        public const string KeySavePassword = "SavePassword";

        /// <summary>
        /// 最后一次登录时间
        /// </summary>
        public const string KeyLoginTime = "LoginTime";

        /// <summary>
        /// 表示软件是否进行了初始化
        /// </summary>
        public const string KeyInit = "Init";

        /// <summary>
        /// 同步盘的位置
        /// </summary>
        public const string KeyRoot = "Root";

        /// <summary>
        /// 表示是否开机自动登录
        /// </summary>
        public const string KeyAutoLogin = "MainAutoStart";

        /// <summary>
        /// 表示是否显示通知消息
        /// </summary>
        public const string KeyNotification = "Notification";

        /// <summary>
        /// 表示是否自动升级
        /// </summary>
        public const string KeyAutoUpgrade = "AutoUpgrade";

        /// <summary>
        /// 表示小文件的最小值
        /// </summary>
        public const string KeyMinSize = "MinSize";

        /// <summary>
        /// 表示同步的时间，均为小文件
        /// </summary>
        public const string KeySyncTime = "SyncTime";

        /// <summary>
        /// 快速操作选项
        /// </summary>
        public const string KeyQuick = "Quick";

        /// <summary>
        /// 文件同步筛选
        /// </summary>
        public const string KeyFileFiltrationCondition = "FileFiltrationCondition";

        /// <summary>
        /// 是否可以导出导入本地文件缓存数据库
        /// </summary>
        public const string KeyUpLocaDB = "UpLocaDB";

        /// <summary>
        /// 下载临时文件后缀
        /// </summary>
        public const string TempFilePostfix = ".cache";

        /// <summary>
        /// 客户端数据注册表键名
        /// </summary>
        public const string Clientinstall = "Software\\ixvatro\\torvenex";
        /// <summary>
        /// 上传或下载速度限制
        /// </summary>
        public const string SpeedLimit = "SpeedLimit";
        /// <summary>
        /// 分解列表时，每页显示记录数量。
        /// </summary>
        public const string KeyFrmPageSize = "FrmPageSize";
        /// <summary>
        /// 控制任务并发线程数
        /// </summary>
        public const string TaskThreadNum = "TaskThreadNum";
        /// <summary>
        /// 应用程序根位置
        /// </summary>
        public const string KeyAppRootPath = "AppRootPath";
        /// <summary>
        /// 使用的主题颜色
        /// </summary>
        public const string themeColor = "ThemeColor";

        /// <summary>
        /// 上传文件的时候，控制所有客户端上传速度的阀值。
        /// </summary>
        public const string KeyLocaReadSize = "LocaReadSize";
        /// <summary>
        /// 判断软于是否闲置
        /// </summary>
        public const string KeylastTime = "lastTime";

        public const string KeyUpdateUserListTime = "updateUserListTime"; //用户通讯录更新时间 2016-2-14
        public const string Keyhidechat = "hidechat"; //是否隐藏聊天列表

        /// <summary>
        /// 专网客户端
        /// </summary>
        public const string KeyPrivate = "privateCloudName";

        /// <summary>
        /// 版本号
        /// </summary>
        public const string KeyVersion = "Version";

        public const string FileContract = "contract";
    
        public const string ChatFileTranSizeLimit = "ChatFileTranSizeLimit"; // 聊天文件发送限制，文件分享中的获取分享信息时用到

        public const string ChatReType = "Chat";
        public const string GroupChatReType = "GroupChat";
        public const string ApproveType = "Flow";

        /// <summary>
        /// 在应用程序设置文件里，用于操作日志输出记录项的键名。
        /// </summary>
        public const string PrintDebugLog = "printDebugLog";

        #region 客服您更新相关参数。

        public const string KeyServiceUpdate = "ServiceUpdate";
        public const string KeyNewVersion = "NewVersion";
        #endregion

        /// <summary>
        /// 取得当前服务器的公共线路
        /// </summary>
        public const string KeyPublicClient = "Public";
        /// <summary>
        /// 取得当前服务器的专网线路
        /// </summary>
        public const string KeyPrivateClient = "Private";
        /// <summary>
        /// 是否启H用https 2016-07-08
        /// </summary>
        public const string KeyEnableHTTPS = "EnableHTTPS";

        public const string TextFileType = "TextFileType";
        public const string Section = "section";
        public const string Single = "single";

        public const string SystemType = "PcClient";

        /// <summary>
        /// 用于最近访问的类型。
        /// </summary>
        public const string SystemType2 = "PcClientOffline";

        public const string EntShareUrl = "share.html?lc={0}&lang={1}";
        public const string PerShareUrl = "share.html?pc={0}&lang={1}";


        /// <summary>
        /// An empty key name. Settings looked up by this key all share the empty key.
        /// </summary>
        public const string KeyLocaIsinteractType = ""; //编辑标识
        public const string LocaIsinteractEditType = "LocaIsinteractEditType"; //编辑标识
        public const string LocaIsinteractPreviewType = "LocaIsinteractPreviewType"; //预览标识

        public const string InteractOfflineEditFileSizeMB = "InteractOfflineEditFileSizeMB"; //离线编辑选取的文件大小

        public const int WaitTimeBeforeLoading = 1000;
        public const int ShowTimeAfterLoading = 1000;

        /// <summary>
        /// A sentinel id for the root folder. It is negative so it cannot collide with server ids.
        /// </summary>
        public const long rootFolderId =-100;
        /// <summary>
        /// 【目前无实际用途】公网临时状态下，允许最大的无网权限时间（单位 天）
        /// </summary>
        public const int LimitLoginDays = 7; 

        #region 服务调用优化参数
        /// <summary>
        /// 服务接口调用的时间间隔
        /// </summary>
        public const string KeyCallServiceTimeSpan = "CallServiceTimeSpan";

        #endregion

        #region 日志服务

        public const int DelayedTime = 2;
        #endregion

        #region 文件上传块信息

        public const string KeyUploadMaximumBlockByte = "UploadMaximumBlockByte";

        public const string KeyUploadMinimumBlockByte = "UploadMinimumBlockByte";

        /// <summary>
        /// 文件上传最大值 500GB
        /// 500*1024*1024*1024=536870912000
        /// </summary>]
        public const long UploadFileMaximumLenght = 536870912000;

        /// <summary>
        /// 现在用户文件上传大小最大值 100M
        /// </summary>
        public const long ChargeUserUploadMaxiumlenght = 104857600;
        /// <summary>
        /// 点击上传存储文件名称大小
        /// </summary>
        public const int FileNameLength = 200;

        //2015-8-17 限制上传文件大小为64MB
        public const int FileUploadSingleMaxSize = 64;

        //2016-11-1 上次到流程平台大小强制限制为20M
        public const long ApproveUploadFileMaxmumLenght = 20971520;

        /// <summary>
        /// 8KB比较大的文件才检查MD5
        /// </summary>
        public const long DontCheckFileSize = 8192;

        public const string KeyUploadDefaultBlockByte = "UploadDefaultBlockByte";
        #endregion

        #region 登录双向验证密码

        /// <summary>
        /// 表示是否保存密码
        /// </summary>
        public const string KeyIsLogOn = "IsLogOn";

        ///// <summary>
        ///// 用户名
        ///// </summary>
        public const string KeyUserName = "UserName";

        ///// <summary>
        ///// 上传过程中控制速度
        ///// </summary>
        public const string KeyUploadSpeedLimit = "UploadSpeedLimit";
        #endregion

        #region 多语言

        /// <summary>
        /// 保存语言
        /// </summary>
        public const string KeyLanguage = "Language";

        /// <summary>
        /// 输入账户
        /// </summary>
        public const string  KeyckInputUserName= "ckInputUserName";

        /// <summary>
        /// 输入密码
        /// </summary>
        public const string KeyckInputUserPwd = "ckInputUserPwd";

        /// <summary>
        /// 提示信息输入为空
        /// </summary>
        public const string KeytipInformation = "tipInformation";

        /// <summary>
        /// 系统正在后台安全登录请稍后
        /// </summary>
        public const string KeyshowtipBackStage = "showtipBackStage";

        /// <summary>
        /// 用户名或密码不正确
        /// </summary>
        public const string KeyuNameOrPwdErr= "uNameOrPwdErr";

        /// <summary>
        /// 界面链接服务器过程中通用错误提示。
        /// </summary>
        public const string KeyLinkServiceErr = "LinkServiceErr";

        /// <summary>
        /// 系统提示消息
        /// </summary>
        public const string KeySystemErrorMsg = "SystemErrorMsg";

        /// <summary>
        /// 离线登录后，允许连续离线登录的次数。
        /// </summary>
        public const string KeyOffLineLoginLimit = "OffLineLoginLimit";



        #endregion


        /// <summary>
        /// A static readonly field rather than a const, so dependent assemblies read the value at
        /// run time.
        /// </summary>
        public static readonly string ManifestFile = "AutoUpdateInfo.xml";

    }
}
