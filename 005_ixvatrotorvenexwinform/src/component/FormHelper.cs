/*
 * Wraps registry and shell lookups for the desktop client and maps file types to display values.
 * Most helpers work under HKEY_CURRENT_USER, while UpdateFIPSEnabled writes under
 * HKEY_LOCAL_MACHINE. SetApplocationPath combines them: it compares the server address with the
 * one saved in a text file, removes the old per-server key when they differ, writes the executable
 * path and client type under a key named after the new address, and then saves that address.
 * GetImage and GetFilepix turn an extension and folder flags into an icon index or a preview type.
 */
using System;
using System.IO;
using System.Management;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.winform.Res;
namespace ixvatro.torvenex.winform.component
{
    using Microsoft.Win32;
    using ixvatro.component;
    using System.Text;
    using System.Windows.Forms;

    public class FormHelper
    {
        /// <summary>
        /// 软件安装位置
        /// </summary>
        public static readonly string ClientInstall = @"Software\ixvatro\torvenex";
        /// <summary>
        /// 安装位置注册表键
        /// </summary>
        public static readonly string PelrafenExecPath = "PelrafenExecPath";
        /// <summary>
        /// 客户端类型注册表键
        /// </summary>
        public static readonly string TorveNexType = "TorveNexType";
        /// <summary>
        /// 本地注册表自动启动配置键
        /// </summary>
        public static readonly string AutoStartKey = "TorveNex";
        /// <summary>
        /// 本地注册表自动启动配置路径
        /// </summary>
        public static readonly string AutoStartRoot = @"Software\Microsoft\Windows\CurrentVersion\Run";
        /// <summary>
        /// 本地注册表文件打开方式路径
        /// </summary>
        public static readonly string appRunTypeRoot = @"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\{0}\OpenWithList";
        /// <summary>
        /// 自动启动配置文件夹名称
        /// </summary>
        public static readonly string AutoStart = "AutoStart";
        /// <summary>
        /// This file name is appended to ApplicationBase to form the path stored under
        /// PelrafenExecPath.
        /// </summary>
        static readonly string ClientStartName = "torvenex.exe";
        /// <summary>
        /// This text file sits in the parent of the application folder and holds the converted
        /// server address from the last SetApplocationPath run.
        /// </summary>
        static readonly string LastServerAddress = "LastServerAddress.ini";
        /// <summary>
        /// 注册表目录
        /// </summary>
        static readonly string AppRegRoot = @"ixvatro\torvenex";
        static readonly string FIPSAlgorithmPolicy = @"SYSTEM\CurrentControlSet\Control\Lsa\FipsAlgorithmPolicy";
        static readonly string FIPSEnabled = "Enabled";
        public static string GetIxvatroRoot()
        {
            string pelrafenRoot = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            // ApplicationBase ends with a directory separator, so this only strips the trailing separator
            // and returns the base folder itself, not its parent.
            pelrafenRoot = pelrafenRoot.Substring(0, pelrafenRoot.LastIndexOf(Path.DirectorySeparatorChar));
            return pelrafenRoot;
        }
        /// <summary>
        /// 更改Enabled值为0
        /// </summary>
        public static void UpdateFIPSEnabled()
        {
            try
            {
                // The write needs write access to HKEY_LOCAL_MACHINE. If access is denied, or the
                // key is missing so OpenSubKey returns null, the exception is logged and
                // swallowed, so callers get no failure signal.
                RegistryKey regkey = Registry.LocalMachine.OpenSubKey(FIPSAlgorithmPolicy, true);
                regkey.SetValue(FIPSEnabled, 0);
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.严重错误, "FormHelper_UpdateFIPSEnabled", "修改注册表异常：" + ex.Message);
            }
        }
        public static string GetRegistry(string keyName, string clientInstall)
        {
            // The argument order is value name first and key path second, the reverse of
            // GetAutoStart. A missing key and a missing value both yield string.Empty, so an empty
            // stored value cannot be told apart from an absent one.
            RegistryKey regkey = Registry.CurrentUser.OpenSubKey(clientInstall, true);
            if (regkey != null)
            {
                object keyValue = regkey.GetValue(keyName);
                return keyValue == null ? string.Empty : keyValue.ToString();
            }
            else
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// 获取热点文件打开方式
        /// </summary>
        /// <param name="fileExtension"></param>
        /// <returns></returns>
        public static string GetOpenWithListMRUList(string fileExtension)
        {
            try
            {
                // The extension fills the placeholder in appRunTypeRoot, so ".txt" opens the key
                // ending in FileExts\.txt\OpenWithList.
                string registerPath = string.Format(appRunTypeRoot, fileExtension);
                RegistryKey regkey = Registry.CurrentUser.OpenSubKey(registerPath);
                if (regkey != null)
                {
                    if (regkey.GetValue("MRUList") != null)
                    {
                        string openapp = regkey.GetValue("MRUList").ToString();
                        if (!string.IsNullOrEmpty(openapp))
                        {
                            // MRUList is a string of value-name letters with the most recent
                            // first. For MRUList "ba" the method returns the data of value "b". If
                            // that value is missing, ToString throws and the catch returns an
                            // empty string.
                            openapp = openapp.Substring(0, 1);
                            return regkey.GetValue(openapp).ToString();
                        }
                    }
                }
                return string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }

        }
        /// <summary>
        /// Only a non-empty value counts as enabled, because GetRegistry maps both a missing value
        /// and an empty one to string.Empty.
        /// </summary>
        public static bool GetAutoStart(string registerPath, string keyName)
        {
            if (!string.IsNullOrEmpty(GetRegistry(keyName, registerPath)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 写入当用户注册表
        /// </summary>
        /// <param name="keyName">注册表键</param>
        /// <param name="keyValue">值</param>
        /// <param name="registerPath">路径</param>
        public static void SetRegister(string keyName, string keyValue, string registerPath)
        {
            // CreateSubKey opens the key for writing, creating it where it does not exist yet
            // (e.g. the Run key in a fresh Mono registry), as autostartupdate.exe does.
            Microsoft.Win32.RegistryKey subreg = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(registerPath);
            subreg.SetValue(keyName, keyValue);
        }
        /// <summary>
        /// 清除当前用户注册表中键值
        /// </summary>
        /// <param name="KeyName"></param>
        /// <param name="registerPath"></param>
        public static void RemoveKeyCurrent(string KeyName, string registerPath)
        {
            // OpenSubKey returns null for a missing path, and the next call then throws
            // NullReferenceException to the caller. A missing value under an existing key is
            // ignored because DeleteValue is told not to throw.
            Microsoft.Win32.RegistryKey subreg = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(registerPath, true);
            subreg.DeleteValue(KeyName, false);
        }
        /// <summary>
        /// 删除子键值
        /// </summary>
        /// <param name="KeyName"></param>
        /// <param name="registerPath"></param>
        public static void RemoveSubKeyCurrent(string KeyName, string registerPath)
        {
            // With false, DeleteSubKey ignores an absent subkey but still throws
            // InvalidOperationException when the subkey has subkeys of its own. A missing path
            // throws as in RemoveKeyCurrent.
            Microsoft.Win32.RegistryKey subreg = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(registerPath, true);
            subreg.DeleteSubKey(KeyName, false);
        }


        /// <summary>
        /// 在注册表 HKEY_CURRENT_USER\Software\ixvatro\torvenex 写入客户端程序位置
        /// </summary>
        /// <param name="ip">服务器地址</param>
        public static void SetApplocationPath(string ip)
        {
            // ApplicationBase ends with a separator, so appending ClientStartName gives the full
            // executable path. Any failure in the steps below is logged and not rethrown.
            try
            {
                //执行位置
                var execPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + ClientStartName;
                // Dots become underscores, so an address such as a.b.c becomes a_b_c and serves as
                // a single registry key name. The saved file holds this converted form, so the
                // comparison below matches like for like.
                ip = ip.Replace('.', '_');
                LogHelper.WriterLog(LogHelper.LogType.一般日志, "FormHelper_SetApplocationPath", "windows发送文件至云盘写注册表开始");
                #region 清除本地旧的注册表
                //项目部署位置
                string cachePath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
                // This strips the trailing separator, and the next line cuts one more level. For
                // C:\app\bin\ the file is C:\app\LastServerAddress.ini.
                cachePath = cachePath.Substring(0, cachePath.LastIndexOf(Path.DirectorySeparatorChar));
                //上次pc请求地址文件
                string lastServerAddress = Path.Combine(cachePath.Substring(0, cachePath.LastIndexOf(Path.DirectorySeparatorChar)), LastServerAddress);
                if (File.Exists(lastServerAddress))
                {
                    LogHelper.WriterLog(LogHelper.LogType.一般日志, "FormHelper_SetApplocationPath", "windows发送文件至云盘写注册表：获取到本地配置旧IP文件,路径" + lastServerAddress);
                    string lastIP = File.ReadAllText(lastServerAddress, Encoding.UTF8);
                    if (!string.IsNullOrEmpty(lastIP))
                    {
                        // The old key is removed only when a previous address exists and differs
                        // from the current one. A failure during removal is ignored so the new key
                        // is still written.
                        if (!lastIP.Equals(ip))
                        {
                            LogHelper.WriterLog(LogHelper.LogType.一般日志, "FormHelper_SetApplocationPath", "windows发送文件至云盘写注册表上次地址与当次地址不一致删除上次地址注册表开始");
                            try
                            {
                                RemoveSubKeyCurrent(lastIP, FormHelper.ClientInstall);
                            }
                            catch (Exception)
                            {

                            }
                            LogHelper.WriterLog(LogHelper.LogType.一般日志, "FormHelper_SetApplocationPath", "windows发送文件至云盘写注册表上次地址与当次地址不一致删除上次地址注册表结束");
                        }
                    }
                }
                #endregion
                //重新写入新地址
                string subClientInstall = ClientInstall + "\\" + ip;
                LogHelper.WriterLog(LogHelper.LogType.一般日志, "FormHelper_SetApplocationPath", "windows发送文件至云盘写注册表添加新地址开始");
                // The subkey under ClientInstall is named after the converted address. It receives
                // the executable path and the client type, Public or Private according to
                // MyCache.IsPublic.
                Microsoft.Win32.Registry.CurrentUser.CreateSubKey(subClientInstall);
                SetRegister(PelrafenExecPath, execPath, subClientInstall);
                LogHelper.WriterLog(LogHelper.LogType.一般日志, "FormHelper_SetApplocationPath", "windows发送文件至云盘写注册表添加新地址结束");
                string torveNexType = "Public";
                if (!MyCache.IsPublic)
                {
                    torveNexType = "Private";
                }
                SetRegister(TorveNexType, torveNexType, subClientInstall);
                LogHelper.WriterLog(LogHelper.LogType.一般日志, "FormHelper_SetApplocationPath", "windows发送文件至云盘保存本地最新地址配置文件开始");
                // The address file is overwritten last, after the registry writes. If any of them
                // throws, the file still holds the previous address for the next comparison.
                using (StreamWriter sw = new StreamWriter(lastServerAddress, false, Encoding.Default))
                {
                    sw.Write(ip);
                    sw.Close();
                }
                LogHelper.WriterLog(LogHelper.LogType.一般日志, "FormHelper_SetApplocationPath", "windows发送文件至云盘保存本地最新地址配置文件结束");

            }
            catch (Exception er)
            {
                LogHelper.WriterLog(LogHelper.LogType.严重错误, "FromHelper_SetApplocationPath", "写入程序目录至注册表失败：" + er.Message);
            }
        }

        /// <summary>
        /// 根据文件后缀名获取图标
        /// </summary>
        /// <param name="fileExtension"></param>
        /// <returns></returns>
        public static int GetImage(bool isfolder, string fileExtension, bool fileLock, bool isPerson = false, bool isShare = false, bool isShareToMe = false)
        {
            int newicon = 0;
            // Extensions are matched after ToLower, so ".JPG" and ".jpg" give the same icon. An
            // empty or unlisted extension gives newfile, and the folder flags are not read for
            // files.
            if (!isfolder)
            {

                if (!string.IsNullOrEmpty(fileExtension))
                {
                    switch (fileExtension.ToLower())
                    {
                        case ".ai":
                            newicon = (int)file.iconName.ai;
                            break;
                        case ".ape":
                            newicon = (int)file.iconName.ape;
                            break;
                        case ".apk":
                            newicon = (int)file.iconName.apk;
                            break;
                        case ".avi":
                            newicon = (int)file.iconName.avi;
                            break;
                        case ".bmp":
                            newicon = (int)file.iconName.bmp;
                            break;
                        case ".bt":
                            newicon = (int)file.iconName.bt;
                            break;
                        case ".cab":
                            newicon = (int)file.iconName.cab;
                            break;
                        case ".doc":
                        case ".docx":
                            newicon = (int)file.iconName.doc;
                            break;
                        case ".exe":
                            newicon = (int)file.iconName.exe;
                            break;
                        case ".fla":
                            newicon = (int)file.iconName.fla;
                            break;
                        case ".flac":
                            newicon = (int)file.iconName.flac;
                            break;
                        case ".flv":
                            newicon = (int)file.iconName.flv;
                            break;
                        case ".gif":
                            newicon = (int)file.iconName.gif;
                            break;
                        case ".ico":
                            newicon = (int)file.iconName.ico;
                            break;
                        case ".ipa":
                            newicon = (int)file.iconName.ipa;
                            break;
                        case ".iso":
                            newicon = (int)file.iconName.iso;
                            break;
                        case ".java":
                            newicon = (int)file.iconName.java;
                            break;
                        case ".jpg":
                            newicon = (int)file.iconName.jpg;
                            break;
                        case ".mov":
                            newicon = (int)file.iconName.mov;
                            break;
                        case ".mp3":
                        case ".wma":
                            newicon = (int)file.iconName.mp3;
                            break;
                        case ".mp4":
                            newicon = (int)file.iconName.mp4;
                            break;
                        case ".mpg":
                            newicon = (int)file.iconName.mpg;
                            break;
                        case ".pdf":
                            newicon = (int)file.iconName.pdf;
                            break;
                        case ".png":
                            newicon = (int)file.iconName.png;
                            break;
                        case ".ppt":
                        case ".pptx":
                            newicon = (int)file.iconName.ppt;
                            break;
                        case ".psd":
                            newicon = (int)file.iconName.psd;
                            break;
                        case ".rar":
                            newicon = (int)file.iconName.rar;
                            break;
                        case ".rm":
                            newicon = (int)file.iconName.rm;
                            break;
                        case ".rmvb":
                            newicon = (int)file.iconName.rmvb;
                            break;
                        case ".swf":
                            newicon = (int)file.iconName.swf;
                            break;
                        case ".xml":
                        case ".txt":
                        case ".log":
                            newicon = (int)file.iconName.txt;
                            break;
                        case ".vsd":
                            newicon = (int)file.iconName.vsd;
                            break;
                        case ".wmv":
                        case ".wav":
                            newicon = (int)file.iconName.wmv;
                            break;
                        case ".xls":
                        case ".xlsx":
                            newicon = (int)file.iconName.xls;
                            break;
                        case ".zip":
                            newicon = (int)file.iconName.zip;
                            break;
                        default:
                            newicon = (int)file.iconName.newfile;
                            break;
                    }
                }
                else
                {
                    newicon = (int)file.iconName.newfile;
                }
            }
            else
            {
                // For folders outside the personal area only fileLock matters; isShare and
                // isShareToMe are not read.
                if (!isPerson)
                {
                    if (fileLock)
                    {
                        newicon = (int)file.iconName.filelock;
                    }
                    else
                    {
                        newicon = (int)file.iconName.folder;
                    }
                }
                else
                {
                    // Personal folders start from personalfolder and are then overridden in order.
                    // The lock variant applies only when neither share flag is set, isShare is
                    // checked next, and isShareToMe last. With isShare, isShareToMe and fileLock
                    // all true, the result is shareFolderToMeLock.
                    newicon = (int)file.iconName.personalfolder;
                    if (!isShare && !isShareToMe && fileLock)
                    {
                        newicon = (int)file.iconName.personalfolderLock;
                    }
                    if (isShare)
                    {
                        if (fileLock)
                        {
                            newicon = (int)file.iconName.shareFolderLock;
                        }
                        else
                        {
                            newicon = (int)file.iconName.shareFolder;
                        }
                    }
                    if (isShareToMe)
                    {
                        if (fileLock)
                        {
                            newicon = (int)file.iconName.shareFolderToMeLock;
                        }
                        else
                        {
                            newicon = (int)file.iconName.shareFolderToMe;
                        }
                    }

                }
            }
            return newicon;
        }


        public static string GetFilepix(string pix)
        {
            string type = string.Empty;
            // Matching is case-sensitive, unlike GetImage, so ".PDF" gives an empty string, as
            // does any unlisted extension. Word and PowerPoint files map to "pdf" and spreadsheets
            // to "html".
            switch (pix)
            {
                case ".doc":
                case ".docx":
                case ".ppt":
                case ".pptx":
                case ".pdf":
                    type = "pdf";
                    break;
                case ".png":
                case ".jpg":
                case ".jpeg":
                case ".bmp":
                case ".gif":
                    {
                        type = "pic";
                    }
                    break;
                case ".xls":
                case ".xlsx":
                case ".xlt":
                case ".xltx":
                    type = "html";
                    break;
                case ".mp3":
                    {
                        type = "aud";
                    }
                    break;
                case ".mov":
                case ".mp4":
                case ".avi":
                    {
                        type = "vid";
                    }
                    break;
            }
            return type;
        }
    }
}
