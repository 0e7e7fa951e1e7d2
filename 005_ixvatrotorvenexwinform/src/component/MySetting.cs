/*
 * Gives the WinForms client static, typed access to its settings: each getter reads a string from
 * IniHelper and converts it with Convert, and each setter turns its argument into a string and
 * hands it back to IniHelper. Keys are spread over several IniHelper stores: the general value
 * store, the update store, the client-user store, the client-setting store and the account-info
 * store. The store is fixed per method, so NewVersion is written to the general store by
 * SetAVersion but read from the update store by GetNewVersion. Only GetFrmPageSize and the two
 * speed-limit getters recover from text that fails to convert; the other converting getters let
 * FormatException or OverflowException reach the caller.
 */
using System;
using System.Drawing;
using ixvatro.component;
using ixvatro.torvenex.repository.model;
using NLog;

using System.Globalization;

namespace ixvatro.torvenex.winform.component
{
    public class MySetting
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        public static bool GetAutoLogin()
        {
            // Convert.ToBoolean accepts "True" or "False" in any letter case, which is what
            // SetAutoLogin writes through bool.ToString(); an empty or other string throws
            // FormatException.
            return Convert.ToBoolean(IniHelper.GetUpdateValue("MainAutoStart"));
        }
        public static void SetAutoLogin(bool setValue)
        {
            IniHelper.SetUpdateValue("MainAutoStart", setValue.ToString());
        }

        public static int GetFrmPageSize()
        {
            // 80 is returned when the stored text is not a valid Int32, for example "abc" or
            // "99999999999", while "120" gives 120. If IniHelper returns null, Convert.ToInt32
            // gives 0 without throwing, so the default does not apply.
            int frmPageSize = 80;
            try
            {
                frmPageSize = Convert.ToInt32(IniHelper.GetValue("FrmPageSize"));
            }
            catch (Exception ex)
            {
            }
            return frmPageSize;
        }

        public static string GetTextFileType()
        {
            return IniHelper.GetValue("TextFileType");
        }

        public static string GetLocaIsinteractEditType()
        {
            return IniHelper.GetValue("LocaIsinteractEditType");
        }

        public static string GetAVersion()
        {
            return IniHelper.GetValue("NewVersion");
        }

        public static void SetAVersion(string version)
        {
            IniHelper.SetValue("NewVersion", version);
        }

        public static string GetPrivateCloudName()
        {
            return IniHelper.GetValue("privateCloudName");
        }

        public static void SetFrmPageSize(int pageSize)
        {
            // Stores the count as decimal text, the form GetFrmPageSize parses back.
            IniHelper.SetValue("FrmPageSize", pageSize.ToString());
        }

        /// <summary>
        /// 在线编辑大小限制
        /// </summary>
        /// <returns></returns>
        public static long GetInteractOfflineEditFileSizeB()
        {
            // The setting is kept in megabytes and scaled to bytes here: a stored 20 gives 20 ×
            // 1024 × 1024 = 20,971,520. GetInteractOfflineEditFileSizeMB returns the same key
            // unscaled.
            return Convert.ToInt64(IniHelper.GetValue("InteractOfflineEditFileSizeMB")) * 1024 * 1024;
        }

        public static long GetInteractOfflineEditFileSizeMB()
        {
            return Convert.ToInt64(IniHelper.GetValue("InteractOfflineEditFileSizeMB"));
        }

        /// <summary>
        /// 是否隐藏聊天
        /// </summary>
        /// <returns></returns>
        public static bool Gethidechat()
        {
            return Convert.ToBoolean(IniHelper.GetValue("hidechat"));
        }

        /// <summary>
        /// 获取当前用户的语言设置
        /// </summary>
        /// <returns></returns>
        public static string GetLanguage(string language)
        {
            // Reads the Language key from the client-user store, the one SetLanguage writes.
            return IniHelper.GetClientUserValue("Language");
        }

        /// <summary>
        /// 设置当前用户的语言设置
        /// </summary>
        /// <param name="language"></param>
        public static void SetLanguage(string language)
        {
            IniHelper.SetClientUserValue("Language", language);
        }

        /// <summary>
        /// 获取当前服务器的端口
        /// </summary>
        /// <returns></returns>
        public static string GetServerPort()
        {
            // Returns the whole server name with each colon turned into an underscore, so
            // "host:8080" becomes "host_8080"; a name without a colon comes back unchanged.
            return GetServerName().Replace(":", "_");
        }

        /// <summary>
        /// 获取当前服务器名称
        /// </summary>
        /// <returns></returns>
        public static string GetServerName()
        {
            return IniHelper.GetClientUserValue("ServerName");
        }

        /// <summary>
        /// 设置当前服务器的名称
        /// </summary>
        /// <param name="serverName"></param>
        public static void SetServerName(string serverName)
        {
            IniHelper.SetClientUserValue("ServerName", serverName);
        }

        public static long GetLastTime()
        {
            return Convert.ToInt64(IniHelper.GetValue("lastTime"));
        }

        public static void SetLastTime(long lastTime)
        {
            IniHelper.SetValue("lastTime", lastTime.ToString());
        }

        public static bool GetPrintDebugLog()
        {
            return Convert.ToBoolean(IniHelper.GetValue("printDebugLog"));
        }

        public static long GetChatFileTranSizeLimit()
        {
            // Returned as stored, with no unit conversion, unlike the two getters that scale
            // megabytes to bytes.
            return Convert.ToInt64(IniHelper.GetValue("ChatFileTranSizeLimit"));
        }

        public static void SetChatFileTranSizeLimit(long sizeLimit)
        {
            IniHelper.SetValue("ChatFileTranSizeLimit", sizeLimit.ToString());
        }

        

        public static long GetupdateUserListTime()
        {
            return Convert.ToInt64(IniHelper.GetValue("updateUserListTime"));
        }
              
       
        /// <summary>
        /// 获取本地文件预览大小限制
        /// </summary>
        /// <returns></returns>
        public static long GetLocalReadSize()
        {            
            // LocaReadSize is stored in megabytes and returned in bytes: "5" gives 5 × 1024 × 1024
            // = 5,242,880.
            return Convert.ToInt64(IniHelper.GetValue("LocaReadSize"))*1024*1024;
        }

        public static void SetLocalReadSize(string localReadSize)
        {
            // Writes the text as given, so callers must pass a megabyte count for
            // GetLocalReadSize's scaling to hold.
            IniHelper.SetValue("LocaReadSize", localReadSize);
        }

        /// <summary>
        /// 获取服务路径
        /// </summary>
        /// <returns></returns>
        public static string GetAppRootPath()
        {
            return IniHelper.GetUpdateValue("AppRootPath");
        }

        public static string GetVersion()
        {
            return IniHelper.GetUpdateValue("Version");
        }

        public static string GetNewVersion()
        {
            return IniHelper.GetUpdateValue("NewVersion");
        }

        /// <summary>
        /// 获取升级设置，升级完成后若返回为true表示使用服务升级，否则使用人工升级
        /// </summary>
        /// <returns></returns>
        public static bool GetServiceUpdate()
        {
            return Convert.ToBoolean(IniHelper.GetUpdateValue("ServiceUpdate"));
        }

        /// <summary>
        /// 获取用户是否上传本地数据库
        /// </summary>
        /// <returns></returns>
        public static bool GetUpLocaDB()
        {
            // UpLocaDB round-trips through SetUpLocaDB, which writes bool.ToString() text.
            return Convert.ToBoolean(IniHelper.GetValue("UpLocaDB"));
        }

        /// <summary>
        /// 设置用户是否上传本地数据库
        /// </summary>
        /// <returns></returns>
        public static void SetUpLocaDB(bool upLocaDb)
        {
            IniHelper.SetValue("UpLocaDB", upLocaDb.ToString());
        }

        /// <summary>
        /// 获取文件并发数
        /// </summary>
        /// <returns></returns>
        public static int GetTaskThreadNum()
        {
            // Reads from the client-user store, the same store SetTaskThreadNum writes; an empty
            // or non-numeric value throws here.
            return Convert.ToInt32(IniHelper.GetClientUserValue("TaskThreadNum"));
        }

        /// <summary>
        /// 设置文件并发数
        /// </summary>
        /// <returns></returns>
        public static void SetTaskThreadNum(int taskThreadNum)
        {
            IniHelper.SetClientUserValue("TaskThreadNum", taskThreadNum.ToString());
        }

        ///<summary>
        ///小预览大小设置
        ///</summary>
        ///<returns></returns>
        public static string GetMinSize()
        {
            return IniHelper.GetValue("MinSize");
         }

        ///<summary>
        /// 小预览大小设置
        ///</summary>
        ///<returns></returns>
        public static void SetMinSize(string minSize)
        {
            IniHelper.SetValue("MinSize", minSize);
        }

        /// <summary>
        /// 记录每次登陆时间
        /// </summary>
        public static void SetLoginTime()
        {
            // The timestamp is formatted with the current culture, so reading it back needs a
            // parse under the same culture.
            IniHelper.SetValue("LoginTime", DateTime.Now.ToString(CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// 获取同步时间
        /// </summary>
        /// <returns></returns>
        public static string GetSyncTime()
        {
            return IniHelper.GetValue("SyncTime");
        }

        ///<summary>
        /// 设置快速更新开关
        ///</summary>
        ///<returns></returns>
        public static void SetQuick(string quick)
        {
            // Stores the raw text, and GetQuick later runs it through Convert.ToBoolean, so only
            // "True" or "False" (any case) read back without an exception.
            IniHelper.SetValue("Quick", quick);
        }

        ///<summary>
        /// 获取快速更新开关
        ///</summary>
        ///<returns></returns>
        public static bool GetQuick()
        {
            return Convert.ToBoolean(IniHelper.GetValue("Quick"));
        }


        /// <summary>
        /// 获取主题色
        /// </summary>
        /// <returns></returns>
        public static Color GetThemeColor()
        {
            // ThemeColor is expected as three comma-separated integers such as "0,120,215", which
            // gives an opaque Color.FromArgb(0, 120, 215). Fewer than three parts throws
            // IndexOutOfRangeException, and a component outside 0–255 makes FromArgb throw
            // ArgumentException.
            int r = Convert.ToInt32(IniHelper.GetValue("ThemeColor").Split(',')[0]);
            int g = Convert.ToInt32(IniHelper.GetValue("ThemeColor").Split(',')[1]);
            int b = Convert.ToInt32(IniHelper.GetValue("ThemeColor").Split(',')[2]);
            return Color.FromArgb(r, g, b);
        }

        public static string GetFileFiltrationCondition()
        {
            return IniHelper.GetValue("FileFiltrationCondition");
        }

        public static void SetFileFiltrationCondition(string str)
        {
            IniHelper.SetValue("FileFiltrationCondition", str);
        }

        public static bool GetEnableHTTPS()
        {
            return Convert.ToBoolean(IniHelper.GetValue("EnableHTTPS"));
        }
        /// <summary>
        /// 获取下载限速大小 config.ini[SpeedLimit]
        /// </summary>
        /// <returns></returns>
        public static int GetDownSpeedLimit()
        {
            // Reads the client-user store. Text that fails to convert falls back to 64, while a
            // valid value such as "128" is returned as 128.
            int speedLimit = 0;//0为不受限制
            try
            {
                speedLimit = Convert.ToInt32(IniHelper.GetClientUserValue("SpeedLimit"));
            }
            catch (Exception ex)
            {
                speedLimit = 64;
            }
            return speedLimit;
        }

        /// <summary>
        /// 设置下载限速大小
        /// </summary>
        /// <param name="limitSize"></param>
        public static void SetDownSpeedLimit(string limitSize)
        {
            IniHelper.SetClientUserValue("SpeedLimit", limitSize);
        }
              
        /// <summary>
        /// 获取上传限速大小
        /// </summary>
        /// <returns></returns>
        public static int GetUploadSeedLimit()
        {
            int speedLimit = 0;//0为不受限制
            try
            {
                // Unlike the download limit, this one lives in the client-setting store, though it
                // uses the same fallback of 64 when conversion fails.
                speedLimit = Convert.ToInt32(IniHelper.GetClientSettingValue("UploadSpeedLimit"));
            }
            catch (Exception ex)
            {
                speedLimit = 64;
            }
            return speedLimit;
        }

        /// <summary>
        /// 设置上传限速大小
        /// </summary>
        /// <param name="limitSize"></param>
        public static void SetUploadSeedLimit(string limitSize)
        {
            IniHelper.SetClientSettingValue("UploadSpeedLimit", limitSize);
        }

        /// <summary>
        /// 设置在线编辑博大值
        /// </summary>
        /// <param name="OfflineEditFileSize"></param>
        public static void SetInteractOfflineEditFileSize(string OfflineEditFileSize)
        {
            // Writes the megabyte key read by both GetInteractOfflineEditFileSizeB and
            // GetInteractOfflineEditFileSizeMB.
            IniHelper.SetValue("InteractOfflineEditFileSizeMB", OfflineEditFileSize);
        }

        /// <summary>
        /// 获取心跳包时间
        /// </summary>
        public static double GetCallServiceTimeSpan()
        {
            return Convert.ToDouble(IniHelper.GetValue("CallServiceTimeSpan"));
        }
        /// <summary>
        /// 获取拆分文件最大上传字节数
        /// </summary>
        /// <returns></returns>
        public static long GetUploadMaximumBlockByte()
        {
            // The maximum, minimum and default block sizes are read independently; nothing here
            // checks that minimum ≤ default ≤ maximum.
            return Convert.ToInt64(IniHelper.GetValue("UploadMaximumBlockByte"));
        }
        /// <summary>
        /// 获取拆分文件最小上传字节数
        /// </summary>
        /// <returns></returns>
        public static long GetUploadMinimumBlockByte()
        {
            return Convert.ToInt64(IniHelper.GetValue("UploadMinimumBlockByte"));
        }
        /// <summary>
        /// 获取拆分文件默认上传字节数
        /// </summary>
        /// <returns></returns>
        public static long GetUploadDefaultBlockByte()
        {
            return Convert.ToInt64(IniHelper.GetValue("UploadDefaultBlockByte"));
        }
      


        #region 保存设置
        /// <summary>
        /// 保存设置文件
        /// </summary>
        public static void Save()
        {
            // Persistence is left to IniHelper.Save; the setters in this class only pass values to
            // IniHelper.
            IniHelper.Save();
        }

        #endregion

        public static bool GetIslogOn()
        {
            // Reads the account-info flag that SaveAccountInfo sets to "True".
            return Convert.ToBoolean(IniHelper.GetAccountInfoValue("IsLogOn"));
        }

        public static void SaveAccountInfo(string userName)
        {
            // Both account-info values are set before IniHelper.SaveAccountInfo runs. Any
            // exception from these three calls is logged and swallowed, so the caller gets no
            // signal of failure.
            try
            {
                IniHelper.SetAccountInfoValue("UserName", userName);
                IniHelper.SetAccountInfoValue("IsLogOn", "True");
                IniHelper.SaveAccountInfo();               
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.DEBUG_ERROR, "MySetting_SaveAccountInfo", "windows桌面事件配置保存失败：" + ex.Message, 3);              
            }
        }
    }
}
