/*
 * Turns start-up launch on or off from a command-line flag. It changes the registry run entry
 * through PelrafenRegister and records the result in pelrafen.ini beside the executable through
 * UpdateStatus.
 */
using ixvatro.autoupdate.logic;
using System;
using System.Windows.Forms;

namespace ixvatro.autostart.update
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length == 0) { return; }
            // Only "true" or "false" in any letter case is accepted; other text throws and ends
            // the program before anything is saved.
            bool autostart = Convert.ToBoolean(args[0]);
            string srFile = "pelrafen.ini";
            UpdateStatus updateStu = new UpdateStatus(Application.StartupPath, srFile);
            if (!autostart)
            {//取消开机启动
                try
                {
                    PelrafenRegister.DeleteAutoRunKey(updateStu.AutoStartAttribute);
                    // This runs only after the registry call succeeds, so on failure the stored
                    // value stays unchanged.
                    updateStu.MainAutoStart = "False";
                }
                catch (Exception)
                {//权限不够，写入失败
                }
            }
            else
            {
                try
                {
                    PelrafenRegister.SetAutoRun(updateStu.RootPath, updateStu.AutoStartAttribute);
                    updateStu.MainAutoStart = "True";
                }
                catch (Exception)
                {//权限不够，写入失败
                }
            }
            // Saving runs even when the registry change failed.
            updateStu.Save();
        }
    }
}
