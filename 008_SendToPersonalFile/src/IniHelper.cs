/*
 * Reads and writes single values in a UTF-8 INI file. Every call parses the whole file, and a
 * write rewrites all of it. A missing file reads as empty and is created by the first write.
 */
using System.IO;
using System.Text;
using IniParser;
using IniParser.Model;

namespace SendToPersonalFile
{
    /// <summary>
    /// 读写客户端的 AccountInfo.ini；每次都读写文件本身，以便看到客户端刚写入的值
    /// </summary>
    public class IniHelper
    {
        private static readonly Encoding Utf8 = new UTF8Encoding();
        private readonly string path;

        public IniHelper(string path)
        {
            this.path = path;
        }

        private IniData Load()
        {
            // A missing file yields an empty IniData, so ReadValue returns an empty string instead
            // of throwing.
            return File.Exists(path) ? new FileIniDataParser().ReadFile(path, Utf8) : new IniData();
        }

        /// <summary>
        /// 读取值，节或键不存在时返回空字符串
        /// </summary>
        public string ReadValue(string section, string key)
        {
            KeyDataCollection keys = Load().Sections[section];
            return keys == null ? string.Empty : keys[key] ?? string.Empty;
        }

        /// <summary>
        /// 写入值，节不存在时新建
        /// </summary>
        public void WriteValue(string section, string key, string value)
        {
            IniData data = Load();
            // AddSection runs before the indexer so the section is sure to exist; an existing
            // section is left as it is.
            data.Sections.AddSection(section);
            data[section][key] = value;
            // Other sections and keys come from the loaded data and are written back along with
            // the changed value.
            new FileIniDataParser().WriteFile(path, data, Utf8);
        }
    }
}
