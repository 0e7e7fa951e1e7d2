/*
 * Appends timestamped, categorized entries to a log file named for the local date, resolved
 * against the current working directory. Error and Info build each entry with FormatMessage and
 * write it with File.AppendAllText, and the exception overload adds the exception's message and
 * stack trace to the entry.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace ixvatro.autoupdate.update
{
    public static class LogHelper
    {
        private enum Category
        {
            Error,
            Info
        }

        /// <summary>
        /// One log file per calendar day: entries from different days go to different files.
        /// </summary>
        private static string LogFileName()
        {
            return string.Format("update-{0}.log", DateTime.Now.ToString("yyyy-MM-dd"));
        }

        private static string FormatMessage(string message, Category category)
        {
            // Each entry reads "time, category, message" and ends with a newline, so consecutive
            // appends never run together.
            return string.Format("{0}, {1}, {2}{3}", DateTime.Now.ToString(), category.ToString(), message, Environment.NewLine);
        }

        private static string GetExceptionMessage(Exception ex)
        {
            var sb = new StringBuilder(string.Empty);
            sb.Append(ex.Message + Environment.NewLine);
            sb.Append(ex.StackTrace + Environment.NewLine);

            return sb.ToString();
        }

        public static void Error(string message)
        {
            File.AppendAllText(LogFileName(), FormatMessage(message, Category.Error));
        }

        public static void Error(string message, Exception ex)
        {
            // The exception text follows the message on new lines within one entry, so only the
            // first line carries the time and category prefix.
            File.AppendAllText(LogFileName(), FormatMessage(message + Environment.NewLine + GetExceptionMessage(ex), Category.Error));
        }

        public static void Info(string message)
        {
            File.AppendAllText(LogFileName(), FormatMessage(message, Category.Info));
        } 
    }
}
