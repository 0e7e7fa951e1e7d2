/*
 * Keeps a task queue in an STSdb4 file database, here covering history counts, a recent-document
 * table keyed by file id, and the commit cycle. CreateInstance is the only way to build the queue;
 * it opens four tables and starts a 2-second timer. Writes only call Commit, which raises a flag,
 * and the timer tick or Close performs the real database commit under a shared lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Timers;
using STSdb4.Database;
using ixvatro.torvenex.repository.model;

namespace ixvatro.torvenex.repository
{
    /// <summary>
    /// 本地分离式平滑队列
    /// </summary>
    public partial class TaskQueue
    {
        /// <summary>
        /// 当前未完成任务数量统计
        /// </summary>
        /// <param name="taskModel"></param>
        /// <returns></returns>
        public int GetHistoryTaskByTaskModel(TaskMode taskModel)
        {
            // Counts history entries of the given mode that have none of the interact,
            // offline-edit or receive-file flags set; with no matches the count stays 0.
            var count = 0;
            var list = from i in HistoryTable
                       where i.Value.TaskType == taskModel && i.Value.Isinteract == false && i.Value.IsOfflineEidt == false && i.Value.IsReceiveFile == false
                       select i.Value;
            if (list.Any())
                count = list.Count();
            return count;
        }
        public ITable<long, TaskEntity> RecentUseDocTable { get; private set; }

        public void RecentUseDocReplace(TaskEntity task, bool isUpPath = false)
        {
            // Entries are stored under FileId as the key, so an existing record for the same file
            // is found and replaced rather than duplicated.
            var tasks = from i in RecentUseDocTable
                        where i.Value.FileId == task.FileId
                        select i.Value;
            if (tasks.Any())
            {
                // A download stamps a fresh CreateTime, moving the file to the top of
                // GetRecentUseDocAll's newest-first order. Other modes keep the earlier
                // CreateTime.
                if (task.TaskType == TaskMode.Download)
                {
                    task.CreateTime = DateTime.Now;
                }
                else
                {
                    var t = tasks.First();
                    task.CreateTime = t.CreateTime;
                    if (task.TaskStatus == TaskStatus.Complete)
                        task.CompleteTime = DateTime.Now;
                    // A task arriving without File inherits the stored one, so a status-only
                    // update does not erase it.
                    if (task.File == null)
                    {
                        task.File = t.File;
                    }
                }
                RecentUseDocTable.Replace(task.FileId, task);
            }
            else
            {
                // A new upload is stamped complete immediately; other new tasks get only a
                // CreateTime.
                if (task.TaskType == TaskMode.Upload)
                    task.CompleteTime = DateTime.Now;
                task.CreateTime = DateTime.Now;
                RecentUseDocTable[task.FileId] = task;
            }
            // This only flags pending work; the data reaches disk on the next timer tick, within
            // about two seconds, or at Close.
            Commit();
        }

        public List<TaskEntity> GetRecentUseDocAll()
        {
            var query = (from i in RecentUseDocTable
                         select i.Value).OrderByDescending(t => t.CreateTime);
            // Returns null, not an empty list, when the table has no entries.
            if (query.Any())
            {
                return query.ToList();
            }
            return null;
        }

        public void DeleteUseDocTask(long fileId)
        {
            // No Commit is flagged here, so the delete is persisted only by a later Commit call.
            RecentUseDocTable.Delete(fileId);
        }
        /// <summary>
        /// 获取任务交互文件
        /// </summary>
        /// <param name="fileId"></param>
        /// <returns></returns>
        public TaskEntity GetRecentUseDocByFileId(long fileId)
        {
            // Take(6) runs before sorting, so CompleteTime ordering applies only to the first six
            // matches in table order.
            var query = (from i in RecentUseDocTable
                         where i.Value.Isinteract && i.Value.FileId == fileId
                         select i.Value).Take(6).OrderByDescending(t => t.CompleteTime);
            if (query.Any())
            {
                return query.First();
            }
            return null;
        }

        public static TaskQueue CreateInstance(string databaseName)
        {
            if (string.IsNullOrWhiteSpace(databaseName))
            {
                throw new ArgumentNullException("databaseName");
            }

            // For a bare file name the directory part is empty and nothing is created.
            var path = Path.GetDirectoryName(databaseName);
            if (!string.IsNullOrEmpty(path) && !Directory.Exists((path)))
            {
                Directory.CreateDirectory(path);
            }

            return new TaskQueue(databaseName);
        }

        /// <summary>
        /// Serializes the timer's commit with Close so the database is never committed after or
        /// during closing.
        /// </summary>
        private object lockObj = new object();
        private Timer listenerCommitTask = new Timer();


        private TaskQueue(string databaseName)
        {
            _database = STSdb.FromFile(databaseName);
            TaskTable = _database.OpenXTable<long, TaskEntity>(TaskTableName);
            HistoryTable = _database.OpenXTable<long, TaskEntity>(HistoryTableName);
            RecentUseDocTable = _database.OpenXTable<long, TaskEntity>(RecentUseDocTableName);
            AutoIncrementTable = _database.OpenXTable<string, long>(AutoIncrementTableName);
            listenerCommitTask.Elapsed += ListenerCommitTask_Elapsed;
            listenerCommitTask.Interval = 2000;
            listenerCommitTask.AutoReset = true;
            listenerCommitTask.Start();
        }

        /// <param name="isDisableListener">是否停用监听（主要供其他异常调用）</param>
        public void Commit(bool isDisableListener = false)
        {
            _isCommit = true;
            _isDisableListener = isDisableListener;
        }
        private void ListenerCommitTask_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stopping the timer during the tick prevents overlapping commits when one takes
            // longer than the interval.
            listenerCommitTask.Stop();
            try
            {
                lock (lockObj)
                {
                    if (_isCommit && !_isClosed)
                    {
                        // The flag is cleared before committing; an exception is swallowed, and
                        // those changes wait for a later Commit call to raise the flag again.
                        _isCommit = false;
                        _database.Commit();
                    }
                }
            }
            catch (Exception)
            {
            }
            listenerCommitTask.Start();
        }
        
        
        public void Close()
        {
            lock (lockObj)
            {
                if (_isCommit && !_isClosed)
                {
                    _isCommit = false;
                    _database.Commit();
                }
                // The timer keeps firing after this, but each tick skips the commit once _isClosed
                // is set.
                _isClosed = true;
                _database.Close();
            }
        }
    }
}
