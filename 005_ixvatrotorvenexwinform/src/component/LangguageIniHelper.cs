/*
 * Loads one file of UI text, chosen by the current language setting, and serves its strings by
 * key; LangguageSetting wraps fixed keys for login-related messages. LoadLanguage only sets
 * ConfigFile, so it has to run before each read, and both the static constructor and LoadIniData
 * call it first. Values set here stay in memory until Save writes them to the file that was last
 * chosen.
 */
using System.Windows.Forms;
using IniParser;
using IniParser.Model;

namespace ixvatro.torvenex.winform.component
{
    public static class LangguageIniHelper
    {
        /// <summary>
        /// Starts at the Chinese file, so a setting that matches no case still leaves a path to
        /// read.
        /// </summary>
        private static string ConfigFile = @"resource\language\zhLanguage.ini";
        private static IniData IniData;
        private static readonly System.Text.Encoding Utf8;

        static LangguageIniHelper()
        {
            Utf8 = new System.Text.UTF8Encoding();
            var parser = new FileIniDataParser();
            parser.Parser.Configuration.CommentString = "#";
            // Must come before the read below so that the path reflects the language setting; the
            // parser is created first but only used afterwards.
            LoadLanguage();
            IniData = parser.ReadFile(FormHelper.GetIxvatroRoot() + "\\" + ConfigFile, Utf8);
        }

        private static void LoadLanguage()
        {
            // Three codes are recognised, and each maps to its own file under resource\language.
            switch (MySetting.GetLanguage("Language"))
            {
                case "zh":
                    ConfigFile = @"resource\language\zhLanguage.ini";
                    break;
                case "en":
                    ConfigFile = @"resource\language\enLanguage.ini";
                    break;
                case "tw":
                    ConfigFile = @"resource\language\twLanguage.ini";
                    break;
                default:
                    // An unknown code leaves ConfigFile as it was: the Chinese default on the
                    // first load, or the last chosen file on a reload.
                    return;
            }
        }

        /// <summary>
        /// 根据key读取配置信息
        /// </summary>
        /// <param name="key">key</param>
        public static string GetValue(string key)
        {
            // Reads only the global area of the loaded language file.
            return IniData.Global[key];
        }

        /// <summary>
        ///  读取配置 编码方式UTF-8
        /// </summary>
        public static void LoadIniData()
        {
            var parser = new FileIniDataParser();
            parser.Parser.Configuration.CommentString = "#";
            // Lets a reload follow a language change: the new setting picks the file, and any
            // unsaved SetValue changes are replaced.
            LoadLanguage();
            IniData = parser.ReadFile(FormHelper.GetIxvatroRoot() + "\\" + ConfigFile, Utf8);
        }

        /// <summary>
        /// 根据section和key读取配置信息
        /// </summary>
        /// <param name="section">section</param>
        /// <param name="key">key</param>
        public static string GetValue(string section, string key)
        {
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
        /// 保存配置到文件
        /// </summary>
        public static void Save()
        {
            var parser = new FileIniDataParser();
            parser.Parser.Configuration.CommentString = "#";
            // The text is written back to the file it was last loaded from, even if the language
            // setting has changed since then: only the loads choose ConfigFile.
            parser.WriteFile(FormHelper.GetIxvatroRoot() + "\\" + ConfigFile, IniData, Utf8);
        }
    }

    /// <summary>
    /// Each method reads one fixed key from the global area of the loaded language file, so the
    /// returned text follows whichever file LangguageIniHelper loaded last.
    /// </summary>
    public class LangguageSetting
    {
        public static string GetckInputUserName()
        {
            return LangguageIniHelper.GetValue("ckInputUserName");
        }

        public static string GetckInputUserPwd()
        {
            return LangguageIniHelper.GetValue("ckInputUserPwd");
        }

        public static string GettipInformation()
        {
            return LangguageIniHelper.GetValue("tipInformation");
        }

        public static string GetshowtipBackStage()
        {
            return LangguageIniHelper.GetValue("showtipBackStage");
        }

        public static string GetuNameOrPwdErr()
        {
            return LangguageIniHelper.GetValue("uNameOrPwdErr");
        }

        public static string GetLinkServiceErr()
        {
            return LangguageIniHelper.GetValue("LinkServiceErr");
        }

        public static string GetSystemErrorMsg()
        {
            return LangguageIniHelper.GetValue("SystemErrorMsg");
        }

        public static string GetOffLineLoginLimit()
        {
            return LangguageIniHelper.GetValue("OffLineLoginLimit");
        }
    }
}
