using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ixvatro.torvenex.winform.component;

namespace ixvatro.torvenex.winform
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。命令行（资源管理器“发送到”）为：发送类型|"路径1"|"路径2"...，
        /// 先写入发送指令文件，再启动（已有实例运行时由它读取）
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // 各窗口和托盘图标读取的程序图标
            MyCache.sysIconPath = Path.Combine(FormHelper.GetIxvatroRoot(), "resource", "images", "logo", "logo.ico");
            // 上月的日志打包到 Logs\BackLogsFolder（LogHelper 按天写在程序目录的 Logs 下）
            try
            {
                ApplocationLogsBack.IsChckeDateBack(DateTime.Now, Path.Combine(FormHelper.GetIxvatroRoot(), "Logs"));
            }
            catch (Exception ex)
            {
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "Program", "备份上月日志失败：" + ex.Message);
            }
            if (args != null && args.Length > 0)
            {
                string[] fileList = string.Join(" ", args).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(p => p.Trim().Trim('"')).Where(p => p.Length > 0).ToArray();
                AppSingleton.sendFileSave(fileList);
            }
            AppSingleton.Run(true);
        }
    }
}
