/*
 * Keeps five INI files in memory as static parsed data and serves key lookups and updates on them.
 * The main file sits under the folder from FormHelper.GetIxvatroRoot(); the update, client user,
 * client setting and account files sit in that folder's parent. The static constructor loads all
 * of them except the account file, which AppIOConfig must load before GetAccountInfoValue or
 * SetAccountInfoValue are used. Setters change only the in-memory data: Save writes four files
 * back, SaveAccountInfo writes the account file, and LoadIniData rereads from disk and drops
 * unsaved changes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using IniParser;
using IniParser.Model;

namespace ixvatro.torvenex.winform.component
{
    public static class IniHelper
    {
        private const string ConfigFile = "torvenex.ini";
        private const string UpdateConfigFile = "pelrafen.ini";
        private const string ClientUserFile = "ClientUser.ini";
        private const string ClientSetting = "ClientSetting.ini";
        private const string AccountInfo = "AccountInfo.ini";
        /// <summary>
        /// The single section that every account key is read from and written to; the account
        /// file's global area is not used here.
        /// </summary>
        private const string SectionName = "AccountInfo";
        private static IniData IniData;
        private static IniData ClientIniData;
        private static IniData UpdateIniData;
        private static IniData ClientSettingIniData;
        private static IniData AccountInfoIniData;
        private static readonly System.Text.Encoding Utf8;

        /// <summary>
        /// Runs once, before the first use of any member. If one of these reads throws, the error
        /// surfaces at that first use, and because the runtime does not rerun a failed static
        /// constructor, every later use of the class fails too.
        /// </summary>
        static IniHelper()
        {
            Utf8 = new System.Text.UTF8Encoding();
            var parser = new FileIniDataParser();
            // In this class only the main file is read and written with '#' as the comment marker;
            // the other parsers keep the library's default setting.
            parser.Parser.Configuration.CommentString = "#"; 
            // The main file is read from the root folder itself, joined with a backslash, not from
            // its parent.
            IniData = parser.ReadFile(FormHelper.GetIxvatroRoot() + "\\" + ConfigFile, Utf8);

            var updateParser = new FileIniDataParser();
            string rootPath = FormHelper.GetIxvatroRoot();
            // Cuts the root back to its parent folder and keeps the trailing separator, so
            // "C:\a\b" becomes "C:\a\". The update, user and setting files live there, not under
            // the root itself.
            rootPath = rootPath.Substring(0, rootPath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            // These three files must already exist in the parent folder; unlike the account file,
            // nothing here creates them.
            UpdateIniData = updateParser.ReadFile(rootPath + UpdateConfigFile, Utf8);
            ClientIniData = updateParser.ReadFile(rootPath + ClientUserFile, Utf8);
            ClientSettingIniData = updateParser.ReadFile(rootPath + ClientSetting, Utf8);
        }

        /// <summary>
        /// 读取配置 编码方式UTF-8
        /// </summary>
        public static void LoadIniData()
        {
            // Repeats the constructor's reads and replaces every loaded object except the account
            // data, so any Set change not yet saved is lost.
            var parser = new FileIniDataParser();
            parser.Parser.Configuration.CommentString = "#";
            IniData = parser.ReadFile(FormHelper.GetIxvatroRoot() + "\\" + ConfigFile, Utf8);
            var updateParser = new FileIniDataParser();
            string rootPath = FormHelper.GetIxvatroRoot();
            rootPath = rootPath.Substring(0, rootPath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            UpdateIniData = updateParser.ReadFile(rootPath + UpdateConfigFile, Utf8);
            ClientIniData = updateParser.ReadFile(rootPath + ClientUserFile, Utf8);
            ClientSettingIniData = updateParser.ReadFile(rootPath + ClientSetting, Utf8);
        }

        /// <summary>
        /// Prepares the account data: it creates an empty AccountInfo.ini in the root's parent
        /// folder if none exists, parses it and makes sure the account section exists. Any
        /// exception is swallowed, so on failure AccountInfoIniData keeps its previous value, which
        /// is null before the first successful call.
        /// </summary>
        public static void AppIOConfig()
        {
            try
            {
                string path = FormHelper.GetIxvatroRoot();
                path = path.Substring(0, path.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                string filePath = path + AccountInfo;
                if (!File.Exists(filePath))
                {
                    // Opening with Create and closing at once leaves a zero-length file, which
                    // parses as data with no sections.
                    FileStream localFile = new FileStream(filePath, FileMode.Create);
                    localFile.Close();
                }
                var accountParser = new FileIniDataParser();
                AccountInfoIniData = accountParser.ReadFile(path + AccountInfo, Utf8);
                // Adding the section lets the account getter and setter index it even on a new
                // empty file; when the file already has this section, the existing one and its
                // keys are kept.
                AccountInfoIniData.Sections.AddSection(SectionName);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 根据key读取配置信息
        /// </summary>
        /// <param name="key">key</param>
        public static string GetValue(string key)
        {
            // Reads only the main file's keys that appear before any section header; keys inside
            // sections need the two-argument overload.
            return IniData.Global[key];
        }
        

        /// <summary>
        /// 根据key读取更新配置信息
        /// </summary>
        /// <param name="key">key</param>
        public static string GetUpdateValue(string key)
        {
            return UpdateIniData.Global[key];
        }

        /// <summary>
        /// 根据key设置更新配置信息
        /// </summary>
        /// <param name="key">key</param>
        public static void SetUpdateValue(string key, string value)
        {
            // Changes memory only; the update file on disk changes when Save runs.
            UpdateIniData.Global[key] = value;
        }


        /// <summary>
        /// 根据section和key读取配置信息
        /// </summary>
        /// <param name="section">section</param>
        /// <param name="key">key</param>
        public static string GetValue(string section, string key)
        {
            // The section has to exist in the loaded data before one of its keys can be indexed.
            return IniData[section][key];
        }

        /// <summary>
        /// 根据key写入配置信息
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">value</param> 
        public static void SetValue(string key, string value)
        {
            IniData.Global[key] = value;
        }


        /// <summary>
        /// 根据section和key写入配置信息
        /// </summary>
        /// <param name="section">section</param>
        /// <param name="key">key</param>
        /// <param name="value">value</param>
        public static void SetValue(string section, string key, string value)
        {
            IniData[section][key] = value;
        }

        /// <summary>
        /// 根据key读取客户端用户信息配置
        /// </summary>
        /// <param name="key">key</param>
        public static string GetClientUserValue(string key)
        {
            return ClientIniData.Global[key];
        }

        /// <summary>
        /// 根据key设置客户端用户信息配置
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">value</param>
        public static void SetClientUserValue(string key, string value)
        {
            // Reaches disk only through Save, which writes the client user file together with the
            // other three files.
            ClientIniData.Global[key] = value;
        }

        /// <summary>
        /// 客户端控制信息
        /// </summary>
        public static string GetClientSettingValue(string key)
        {
            return ClientSettingIniData.Global[key];
        }

        public static void SetClientSettingValue(string key, string value)
        {
            ClientSettingIniData.Global[key] = value;
        }

        public static void SetAccountInfoValue(string key, string value)
        {
            // Requires AppIOConfig to have loaded the account data first; the change is written
            // only by SaveAccountInfo, not by Save.
            AccountInfoIniData[SectionName][key] = value;
        }

        public static string GetAccountInfoValue(string key)
        {
            return AccountInfoIniData[SectionName][key];
        }

        /// <summary>
        /// 保存配置到文件
        /// </summary>
        public static void Save()
        {
            var parser = new FileIniDataParser();
            parser.Parser.Configuration.CommentString = "#";
            // Writes with '#' as the comment marker, matching how this file was read.
            parser.WriteFile(FormHelper.GetIxvatroRoot() + "\\" + ConfigFile, IniData, Utf8);
            var updateParser = new FileIniDataParser();
            string rootPath = FormHelper.GetIxvatroRoot();
            // Uses the same parent-folder cut as the constructor, so each file is written back to
            // the place it was read from.
            rootPath = rootPath.Substring(0, rootPath.LastIndexOf(Path.DirectorySeparatorChar) + 1);

            updateParser.WriteFile(rootPath + UpdateConfigFile, UpdateIniData, Utf8);
            updateParser.WriteFile(rootPath + ClientUserFile, ClientIniData, Utf8);
            updateParser.WriteFile(rootPath + ClientSetting, ClientSettingIniData, Utf8);
        }

        public static void SaveAccountInfo()
        {
            var updateParser = new FileIniDataParser();
            string rootPath = FormHelper.GetIxvatroRoot();
            rootPath = rootPath.Substring(0, rootPath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            // Writes to the same parent-folder path that AppIOConfig read from, and relies on
            // AccountInfoIniData having been set there.
            updateParser.WriteFile(rootPath + AccountInfo, AccountInfoIniData, Utf8);
        }
    }
}
