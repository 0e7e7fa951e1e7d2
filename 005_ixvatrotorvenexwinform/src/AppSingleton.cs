/*
 * Lets only one copy of the client run per configured server port and then starts the WinForms
 * message loop. Each Run overload asks IsFirstInstance, which builds a mutex name from the server
 * port (opening a setup dialog if none is set) and takes a named mutex without waiting. On Unix it
 * also takes an exclusive file lock. ApplicationExit is hooked to OnExit so both locks are let go.
 * sendFileSave rewrites a list file in a per-port SendFilesCfg folder.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Text;
using ixvatro.component;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.Frm;
namespace ixvatro.torvenex.winform
{
    public class AppSingleton
    {
        /// <summary>
        /// Created by IsFirstInstance and held for the life of the process; OnExit releases and
        /// closes it.
        /// </summary>
        static Mutex _mutex;
        /// <summary>
        /// 启动应用程序
        /// </summary>
        public static void Run()
        {
            if (IsFirstInstance())
            {
                Application.ApplicationExit += OnExit;
                Application.Run();
            }
        }
        /// <summary>
        /// 启动应用程序
        /// </summary>
        public static void Run(ApplicationContext context)
        {
            if (IsFirstInstance())
            {
                Application.ApplicationExit += OnExit;
                Application.Run(context);
            }
        }
        /// <summary>
        /// 启动应用程序
        /// </summary>
        public static void Run(bool isRunApp)
        {
            if (IsFirstInstance())
            {
                Application.ApplicationExit += OnExit;
                Application.Run(new FrmLogin());
            }
            else
            {
                try
                {
                    // On a second launch this only makes sure the marker file exists in the app
                    // root, then exits. Any error is swallowed so the launch ends quietly.
                    var writerFile = new System.IO.FileInfo(FormHelper.GetIxvatroRoot() + "\\isExitActiveMain.dat");
                    if (!writerFile.Exists)
                    {
                        writerFile.Create();
                    }
                    Application.Exit();
                }
                catch (Exception ex)
                {
                }
            }
        }
        public static void sendFileSave( string[] fileList)
        {
            CkSendFile(fileList);
        }


        private static void CkSendFile( string[] fileList)
        {
            LogHelper.WriterLog(LogHelper.LogType.INFO, "AppSingleton_CkSendFile", "方法开始", 3, null, null);
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TorveNex" + MySetting.GetServerPort().Replace('.', '_'), "SendFilesCfg");
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);
            string[] files =Directory.GetFiles(path);
            if (files != null && files.Count() > 0)
            {
                // Only the first file found is deleted before the new list is written.
                File.Delete(files[0]);
            }

            if (fileList != null && fileList.Count() > 0)
            {
                // The first entry names the file, and every entry, the first included, is written
                // one per line in UTF-8, overwriting a file of the same name.
                using (StreamWriter sw = new StreamWriter(path + "\\" + fileList[0] + ".txt", false, Encoding.UTF8))
                {
                    for (int i = 0; i < fileList.Length; ++i)
                    {
                        sw.WriteLine(fileList[i]);
                    }

                    sw.Flush();
                }
            }
            LogHelper.WriterLog(LogHelper.LogType.INFO, "AppSingleton_CkSendFile", "方法结束", 3, null, null);
        }
        static bool IsFirstInstance()
        {
            // Kept as the mutex name if no port is set and the setup dialog isn't confirmed.
            string appName = "emptyserverpath";
            appName = GetAppName(appName);
            _mutex = new Mutex(false, appName);
            // A zero timeout tests without blocking; true means this process now owns the mutex.
            bool isFirst = _mutex.WaitOne(TimeSpan.Zero, false);
            // Mono：命名 Mutex 只在本进程内可见，另用同名文件的独占锁（进程结束时释放）做同样的判断
            if (isFirst && Environment.OSVersion.Platform == PlatformID.Unix)
            {
                string dir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                Directory.CreateDirectory(dir);
                _lockFile = new FileStream(Path.Combine(dir, appName + ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                isFirst = flock((int)_lockFile.SafeFileHandle.DangerousGetHandle(), 6) == 0; // LOCK_EX | LOCK_NB
            }
            return isFirst;
        }

        /// <summary>
        /// Kept open in a field so the lock lasts until OnExit closes it or the process ends.
        /// </summary>
        static FileStream _lockFile;
        [System.Runtime.InteropServices.DllImport("libc")]
        static extern int flock(int fd, int operation);

        private static string GetAppName(string appName)
        {
            if (string.IsNullOrEmpty(MySetting.GetServerPort()))
            {
                Form setupIp = new FrmSetupIP(false);
                setupIp.ShowDialog();
                if (setupIp.DialogResult == DialogResult.OK)
                {
                    appName = MySetting.GetServerPort().Replace('.', 'x');
                }
            }
            else
            {
                appName = MySetting.GetServerPort().Replace('.', 'x');
            }
            return appName;
        }
        static void OnExit(object sender, EventArgs args)
        {
            try
            {
                // Mono：与 Mutex 一同放开 IsFirstInstance 的文件锁
                if (_lockFile != null) _lockFile.Close();
                // Errors here are ignored so exit goes on, including ReleaseMutex throwing when
                // this thread doesn't own the mutex.
                _mutex.ReleaseMutex();
                _mutex.Close();
            }
            catch (Exception ex)
            { }
        }
    }

}
