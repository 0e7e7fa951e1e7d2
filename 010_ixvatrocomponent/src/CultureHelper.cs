/*
 * Holds the current UI language and the INI text table loaded for it. The first read of lang or
 * GetValue resolves the language from ClientUser.ini, one folder above the program folder, and
 * loads the matching language file. Setting lang reloads the table under a lock. ILang maps the
 * long code to the short prefix used for file names and server calls, and GetValue reads a key
 * from the global section of the loaded table.
 */
using System;
using System.IO;
using System.Text;
using IniParser;
using IniParser.Model;

namespace ixvatro.component
{
    /// <summary>
    /// 界面语言：lang 为 zh-cn / en-us / tw-cn，文字读自程序目录下
    /// resource\language\{zh,en,tw}Language.ini（与 LangguageIniHelper 同一文件）；
    /// 初始语言取上级目录 ClientUser.ini 的 Language（zh|en|tw）。
    /// </summary>
    public static class CultureHelper
    {
        /// <summary>
        /// langzhch and langenus are public and are compared against lang elsewhere, e.g. in
        /// CountryHelper; the Taiwan code is private.
        /// </summary>
        public static readonly string langzhch = "zh-cn";
        public static readonly string langenus = "en-us";
        private const string langzhtw = "tw-cn";

        private static string _lang;
        private static IniData _data;
        private static readonly object Sync = new object();

        /// <summary>
        /// 当前语言；设置后重新读入对应语言文件
        /// </summary>
        public static string lang
        {
            get
            {
                if (_lang == null)
                {
                    // Assigning through the setter rather than to _lang also loads the language
                    // table.
                    lang = FromCode(ReadClientLanguage());
                }
                return _lang;
            }
            set
            {
                lock (Sync)
                {
                    _lang = value;
                    // ILang is read after _lang is set, so it maps the new value; "en-us" loads
                    // enLanguage.ini. A missing file leaves _data null, and GetValue then returns
                    // null.
                    _data = Load(ILang + "Language.ini");
                }
            }
        }

        /// <summary>
        /// 服务端语言参数：zh / en / tw
        /// </summary>
        public static string ILang
        {
            get
            {
                // `_lang ?? lang` runs the lazy load only when nothing is set. The comparison is
                // in lower case, so "EN-US" still gives "en". Any unknown value falls back to
                // "zh".
                string l = (_lang ?? lang).ToLower();
                if (l == langenus) return "en";
                if (l == langzhtw) return "tw";
                return "zh";
            }
        }

        /// <summary>
        /// 网页（外链、预览页）的语言参数
        /// </summary>
        public static string langWeb
        {
            get { return lang.ToLower(); }
        }

        public static string GetValue(string key)
        {
            if (_lang == null)
            {
                lang = FromCode(ReadClientLanguage());
            }
            IniData data = _data;
            // Reads _data into a local once, so a setter swapping the table in between cannot make
            // the null check and the lookup see different objects.
            return data == null ? null : data.Global[key];
        }

        private static string FromCode(string code)
        {
            switch (code)
            {
                case "en":
                    return langenus;
                case "tw":
                    return langzhtw;
                default:
                    // Null (no ClientUser.ini or no Language key) and any unrecognised code map to
                    // simplified Chinese.
                    return langzhch;
            }
        }

        private static string Root
        {
            // Trailing separators are trimmed so that Path.GetDirectoryName returns the parent of
            // the program folder, not the program folder itself.
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/'); }
        }

        private static string ReadClientLanguage()
        {
            try
            {
                // When the program folder is a drive root, GetDirectoryName returns null and the
                // program folder is used instead.
                string file = Path.Combine(Path.GetDirectoryName(Root) ?? Root, "ClientUser.ini");
                if (!File.Exists(file)) return null;
                return new FileIniDataParser().ReadFile(file, Encoding.UTF8).Global["Language"];
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, "CultureHelper", "读取语言设置失败:" + ex.Message);
                return null;
            }
        }

        private static IniData Load(string fileName)
        {
            string file = Path.Combine(Path.Combine(Path.Combine(Root, "resource"), "language"), fileName);
            if (!File.Exists(file))
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, "CultureHelper", "语言文件不存在:" + file);
                return null;
            }
            var parser = new FileIniDataParser();
            // Lines starting with # are treated as comments in the language files.
            parser.Parser.Configuration.CommentString = "#";
            return parser.ReadFile(file, Encoding.UTF8);
        }
    }
}
