/*
 * Appends formatted log lines to daily files. The file suffix comes from the log type or, when
 * both start and end are given, from the slow log. The two shorter overloads fill user and param
 * with empty strings and forward to the full overload. That overload builds the line, appends it
 * under a process-wide lock and swallows file-access errors.
 */
using System;
using System.IO;
using System.Text;

namespace ixvatro.component
{
    /// <summary>
    /// 日志：按天写入程序目录下 Logs\yyyy-MM-dd_{Error|Normal|Slow|Interact}.log
    /// （ApplocationLogsBack 按这些文件名按月打包）。
    /// </summary>
    public static class LogHelper
    {
        /// <summary>
        /// Many spellings map to the same file. Only the switch in WriterLog decides which, and any
        /// type it does not list, such as WARN, goes to Normal.
        /// </summary>
        public enum LogType
        {
            Debug, DEBUG, Info, INFO, info, WARN, 一般日志, translation, preoprate, WINDOWSCLIENT,
            Error, ERROR, error, Err, Exception, Fail, NetError, DEBUG_ERROR, 严重错误
        }

        private static readonly object Sync = new object();

        private static readonly string LogFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");

        public static void WriterLog(LogType logType, string module, string msg, int level = 3, DateTime? start = null, DateTime? end = null)
        {
            WriterLog(logType, "", "", module, msg, level, start, end);
        }

        public static void WriterLog(LogType logType, string user, string module, string msg, int level = 3, DateTime? start = null, DateTime? end = null)
        {
            WriterLog(logType, user, "", module, msg, level, start, end);
        }

        /// <param name="user">当前用户</param>
        /// <param name="param">参数（文件名、请求参数等）</param>
        /// <param name="module">模块</param>
        /// <param name="msg">内容</param>
        /// <param name="level">级别</param>
        /// <param name="start">开始时间，与 end 同给时记入慢日志并写出用时(毫秒)</param>
        public static void WriterLog(LogType logType, string user, string param, string module, string msg, int level = 3, DateTime? start = null, DateTime? end = null)
        {
            string kind;
            switch (logType)
            {
                case LogType.Error: case LogType.ERROR: case LogType.error: case LogType.Err: case LogType.Exception:
                case LogType.Fail: case LogType.NetError: case LogType.DEBUG_ERROR: case LogType.严重错误:
                    kind = "Error";
                    break;
                case LogType.preoprate: case LogType.WINDOWSCLIENT:
                    kind = "Interact";
                    break;
                default:
                    kind = "Normal";
                    break;
            }
            // Slow overrides the type's file, so an Error with both times lands in the Slow file.
            // The elapsed milliseconds are appended to msg with no separator, so callers end msg
            // with their own label.
            if (start.HasValue && end.HasValue)
            {
                kind = "Slow";
                msg += (long)(end.Value - start.Value).TotalMilliseconds;
            }
            var line = new StringBuilder();
            // Line layout: timestamp to the millisecond, then [type][level], then the optional
            // user, the module, the optional param and the message, separated by " | ".
            line.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")).Append(" [").Append(logType).Append("][").Append(level).Append("] ");
            if (!string.IsNullOrEmpty(user)) line.Append(user).Append(" | ");
            line.Append(module).Append(" | ");
            if (!string.IsNullOrEmpty(param)) line.Append(param).Append(" | ");
            line.Append(msg).Append(Environment.NewLine);
            // Only IOException and UnauthorizedAccessException are swallowed; other exceptions
            // reach the caller.
            try
            {
                lock (Sync)
                {
                    // CreateDirectory does nothing when Logs already exists, so it runs on every
                    // write and recreates a deleted folder.
                    Directory.CreateDirectory(LogFolder);
                    // The file date is read separately from the line's timestamp, at write time,
                    // so lines written after midnight go to the next day's file.
                    File.AppendAllText(Path.Combine(LogFolder, DateTime.Now.ToString("yyyy-MM-dd") + "_" + kind + ".log"), line.ToString(), Encoding.UTF8);
                }
            }
            catch (IOException)
            {
                // 日志写失败不影响业务
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
