/*
 * Loads one INI file as UTF-8 in the constructor and reads or sets a few keys in its global
 * section. Save writes the whole in-memory copy back over the file. A change to MainAutoStart is
 * lost unless Save follows it. Anything written to the file by others after construction is
 * overwritten by Save.
 */
using System.IO;
using System.Text;
using IniParser;
using IniParser.Model;

namespace ixvatro.autoupdate.logic
{
    /// <summary>
    /// 更新配置（pelrafen.ini，键在全局节），与客户端 IniHelper/MySetting 读写的是同一文件同一组键。
    /// </summary>
    public class UpdateStatus
    {
        /// <summary>
        /// The same encoding is used for reading and writing. The parameterless UTF8Encoding writes
        /// no byte-order mark.
        /// </summary>
        private static readonly Encoding Utf8 = new UTF8Encoding();
        private readonly string iniFilePath;
        private readonly IniData iniData;

        public UpdateStatus(string rootPath, string iniFileName)
        {
            iniFilePath = Path.Combine(rootPath, iniFileName);
            // The file is read here, so any read or parse failure is thrown from the constructor.
            iniData = new FileIniDataParser().ReadFile(iniFilePath, Utf8);
        }

        /// <summary>
        /// 开机启动的程序路径（AppRootPath，客户端写入 Run 键的也是它）
        /// </summary>
        public string RootPath
        {
            get { return iniData.Global["AppRootPath"]; }
        }

        /// <summary>
        /// Run 键下的值名称（与客户端 FormHelper.AutoStartKey 相同）
        /// </summary>
        public string AutoStartAttribute
        {
            get { return "TorveNex"; }
        }

        /// <summary>
        /// 是否开机启动（客户端 MySetting.GetAutoLogin 读的键）
        /// </summary>
        public string MainAutoStart
        {
            get { return iniData.Global["MainAutoStart"]; }
            set { iniData.Global["MainAutoStart"] = value; }
        }

        public void Save()
        {
            new FileIniDataParser().WriteFile(iniFilePath, iniData, Utf8);
        }
    }
}
