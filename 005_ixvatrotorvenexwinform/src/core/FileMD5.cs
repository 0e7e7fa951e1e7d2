/*
 * Fills the hash fields of an upload TaskEntity from its local file, with a full MD5 for files up
 * to 67108864 bytes (64 MiB) and a QMD5 for larger ones, and marks the task failed when the file
 * can't be read; callers share the one instance handed out by CIFileMD5.
 */
using System;
using System.Collections.Concurrent;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;
using NLog;
using ixvatro.torvenex.domain;
using ixvatro.component;
using ixvatro.torvenex.domain.service;

namespace ixvatro.torvenex.winform.core
{
    public class FileMD5
    {
        private static string _ModuleName = "FileMD5Module";
        private static readonly Logger _log = LogManager.GetCurrentClassLogger();

        private FileService _fileService = new FileService();
        private static FileMD5 _instance = null;
        private static readonly object lockHelper = new object();
        private FileMD5() {}
        public static FileMD5 CIFileMD5()
        {
            if (_instance == null)
            {
                lock (lockHelper)
                {
                    // Double-checked lock: the inner null test keeps two threads that both passed
                    // the outer one from each creating an instance.
                    if (_instance == null)
                        _instance = new FileMD5();
                }
            }
	        return _instance;
        }

        /// <summary>
        /// 文件md5生成线程
        /// </summary>
        /// <param name="sytask"></param>
        public void GetFileMd5(object sytask)
        {
            // The cast sits outside the try, so an argument that isn't a TaskEntity throws to the
            // caller instead of failing the task.
            TaskEntity task = (TaskEntity)sytask;
            try 
            {
                if (task.FileSize <= 67108864L)
                {
                    task.FileMd5 = FileHelper.GetMD5(task.LocalPath + task.LocalFileName);
                }
                else
                {
                    // Empty here but null on failure, so a large file and a failed read stay
                    // apart; isGetMd5 is set only on success.
                    task.FileMd5 = string.Empty;
                    task.QMD5 = FileHelper.GetQMD5(task.LocalPath + task.LocalFileName);
                    task.Qmd5Conflict = "UN_CONFLICT";
                }
                task.isGetMd5 = true;
            }
            catch (Exception ex)
            {
                task.FileMd5 = null;
                task.TaskStatus = TaskStatus.FAIED;
                task.ComErr = CultureHelper.GetValue("FileIsBusy");
                LogHelper.WriterLog(LogHelper.LogType.NetError, DomainCache.UserInfo.userName, task.FileId.ToString(), _ModuleName,
                    "上传文件失败:" + ex.Message, 3, null, null);
            }
        }


    }
}
