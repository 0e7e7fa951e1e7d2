/*
 * Provides one lazily created shared instance with helpers that look up running processes and set
 * label text from any thread. Callers get the instance from CIUtitlty. ProcessIsExist and
 * ProcessIsExistEx scan the running process list, the first by name and the second by name plus
 * id. OpreatorLabel sets a label's text and re-posts itself to the UI thread when needed. The
 * static ProcessIsExistByHandle checks whether a program's processes hold a handle whose path
 * equals a given file, and logs and returns false on any exception.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using NLog;
using ixvatro.torvenex.winform.component;

namespace ixvatro.torvenex.winform.core
{
    public class Utitlty
    {
        /// <summary>
        /// Created on the first CIUtitlty call and then reused for the rest of the process
        /// lifetime.
        /// </summary>
        private static Utitlty _instance = null;
        private static readonly object lockHelper = new object();
        private static readonly Logger _log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 构造函数
        /// </summary>
        private Utitlty()
        {
        }

        /// <summary>
        /// 客户端工具类入口
        /// </summary>
        /// <returns></returns>
        public static Utitlty CIUtitlty()
        {
            //双重加锁
            if (_instance == null)
            {
                lock (lockHelper)
                {
                    // The second check inside the lock means that two threads which both saw null
                    // still create only one instance.
                    if (_instance == null)
                    {
                        _instance = new Utitlty();
                    }
                }
            }

            return _instance;
        }

        /// <summary>
        /// 进程是否存在
        /// </summary>
        /// <param name="thId">进程标识</param>
        /// <param name="thName">进程名称</param>
        /// <returns></returns>
        public bool ProcessIsExist(long thId, string thName)
        {
            bool flag = false;
            // When thId is zero or negative, no scan runs and false is returned.
            if (thId > 0)
            {
                Process[] pro = Process.GetProcesses();
                for (int i = 0; i < pro.Length; i++)
                {
                    // Only the name is compared, ordinal and case-sensitive. thId only gates the
                    // scan, so any process named thName gives true.
                    if (pro[i].ProcessName.Equals(thName))
                    {
                        flag = true;
                        break;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// 进程是否存在ex
        /// </summary>
        /// <param name="thId">进程标识</param>
        /// <param name="thName">进程名称</param>
        /// <returns></returns>
        public bool ProcessIsExistEx(long thId, string thName)
        {
            bool flag = false;
            if (thId > 0)
            {
                Process[] pro = Process.GetProcesses();
                for (int i = 0; i < pro.Length; i++)
                {
                    // Convert.ToInt32 throws OverflowException when thId exceeds int.MaxValue.
                    if (pro[i].ProcessName.Equals(thName) &&
                        (pro[i].Id == Convert.ToInt32(thId)))
                    {
                        flag = true;
                        break;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// delegate operate control
        /// </summary>
        /// <param name="obj">object</param>
        /// <param name="text">text</param>
        private delegate void OpreatorControl(object obj, String text);

        /// <summary>
        /// operate label
        /// </summary>
        /// <param name="control">control</param>
        /// <param name="text">text</param>
        public void OpreatorLabel(Object control, String text)
        {
            // A control that is not an PelrafenLabel becomes null here, and the next access throws
            // NullReferenceException.
            PelrafenLabel pelrafenLabel = control as PelrafenLabel;
            // This delegate points back to this same method and is used to replay the call on the
            // label's thread.
            OpreatorControl update = new OpreatorControl(this.OpreatorLabel);
            if (pelrafenLabel.InvokeRequired == false)
            {
                pelrafenLabel.Text = text;
                return;
            }
            // Off the UI thread, the call is queued asynchronously. The re-entered call then finds
            // InvokeRequired false and sets Text, so this method returns before the text actually
            // changes.
            pelrafenLabel.BeginInvoke(update, new Object[] { pelrafenLabel, text });
        }

        public static bool ProcessIsExistByHandle(string openWithListDefault, string localFilePath)
        {
            bool flag = false;
            try
            {
                var currentProcesses = Process.GetProcesses();
                // The target name is the file name without its extension, so "C:\Tools\app.exe"
                // gives "app". Processes must match that exact string.
                var similarityProcesses = currentProcesses.Where(p => p.ProcessName.Equals(Path.GetFileNameWithoutExtension(openWithListDefault))).ToArray();
                foreach (var similarityProcess in similarityProcesses)
                {
                    var systemHandleInfomations = Win32Processes.GetHandles(similarityProcess);
                    // A process with a null or empty handle collection is skipped.
                    if (systemHandleInfomations != null && systemHandleInfomations.Count() > 0)
                    {
                        foreach (var systemHandleInfomation in systemHandleInfomations)
                        {
                            var temp_path = Win32Processes.GetFilePath(systemHandleInfomation);
                            // This is an exact, case-sensitive string comparison, so "c:\a.txt"
                            // does not match "C:\a.txt". The first match returns true at once.
                            if (!string.IsNullOrEmpty(temp_path) && temp_path == localFilePath)
                            {
                                flag = true;
                                return flag;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while listing processes or resolving handles is logged here, and the
                // method then returns false.
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "Utitlty_ProcessIsExistByHandle", ex.Message + ex.StackTrace, 3);
            }
            
            return flag;
        }
    }
}
