/*
 * Queries and maintains the task store's history table, plus one operation on the live task table.
 * Read methods filter history entries by flags such as Isinteract, IsOfflineEidt, IsReceiveFile
 * and isShow, and by task mode or id. Most return null when nothing matches; the paged query
 * returns an empty list instead. Each method that changes a table then calls Commit(false).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ixvatro.torvenex.repository.model;

namespace ixvatro.torvenex.repository
{
    public partial class TaskQueue
    { 
        /// <summary>
        /// 查询未完成的重新上传的离线编辑任务
        /// </summary>
        /// <returns></returns>
        public TaskEntity[] GetReUploadTaskByIsinteract()
        {
            // Selects interactive download entries with a positive ThId. It returns null rather
            // than an empty array when none match, so callers must check for null.
            var temp = from p in HistoryTable
                       let taskEntry = p.Value
                       where taskEntry.Isinteract && taskEntry.ThId > 0
                               && taskEntry.TaskType == TaskMode.Download
                       select taskEntry;
            if (temp.Any())
            {
                return temp.ToArray();
            }
            return null;
        }
        /// <summary>
        /// 查询未完成的重新上传的离线编辑单个任务
        /// </summary>
        /// <returns></returns>
        public TaskEntity GetReUploadTaskByIsInteractFileid(long fileId)
        {
            // Unlike the array version, this does not filter by TaskType. When several entries
            // share the file id, the first in the table's enumeration order is returned.
            var temp = from p in HistoryTable
                       let taskEntry = p.Value
                       where taskEntry.Isinteract && taskEntry.ThId > 0 && taskEntry.FileId == fileId
                       select taskEntry;
            if (temp.Any())
            {
                return temp.First();
            }
            return null;
        }

        /// <summary>
        /// 历史任务
        /// </summary>
        /// <returns></returns>
        public List<TaskEntity> GetHistoryAll()
        {
            // Returns hidden entries that are neither interactive nor offline edits, across all
            // task modes.
            var temp = from p in HistoryTable
                       let taskEntry = p.Value
                       where !taskEntry.isShow && !taskEntry.Isinteract && !taskEntry.IsOfflineEidt
                       select taskEntry;
            if (temp.Any())
            {
                return temp.ToList();
            }
            return null;
        }
        /// <summary>
        /// 插入下载任务
        /// </summary>
        /// <param name="task"></param>
        public void InteractUploading(TaskEntity task)
        {
            // Replace is keyed by TaskId, so the same task written twice leaves one history entry.
            HistoryTable.Replace(task.TaskId, task);
            Commit(false);
        }

        /// <summary>
        /// 重新启动联网下载的任务
        /// </summary>
        /// <param name="taskModel"></param>
        public void RestartIsinteractTask(TaskMode taskModel)
        {
            // Reads the live TaskTable, not the history table. Only failed interactive tasks of
            // the given mode qualify.
            var temp = from p in TaskTable
                       let task = p.Value
                       where task.TaskType == taskModel && task.TaskStatus == TaskStatus.Failed
                       && task.Isinteract
                       select task;
            if (temp.Any())
            {
                // ToArray materializes the lazy query first, so TaskTable is not enumerated while
                // Replace changes it.
                foreach (TaskEntity t in temp.ToArray())
                {
                    // The status is set on the objects read from the table and written back.
                    t.TaskStatus = TaskStatus.NewTask;
                    TaskTable.Replace(t.TaskId, t);
                }
                // Commit runs only when at least one task was reset.
                Commit(false);
            }
        }

        /// <summary>
        /// 删除历史记录
        /// </summary>
        /// <param name="taskMolde"></param>
        /// <param name="task"></param>
        public void DeleteHistory(TaskMode taskMolde, TaskEntity task)
        {
            // A non-null task deletes just that entry. A null task deletes every entry of the
            // mode.
            if (task != null)
            {
                HistoryTable.Delete(task.TaskId);
            }
            else
            {
                // GetAllHistoryTaskByTaskMode skips interactive and offline-edit entries, so those
                // survive a bulk delete. It returns null when none match, hence the check below.
                var arrTasks = GetAllHistoryTaskByTaskMode(taskMolde);
                if (arrTasks != null)
                {
                    foreach (TaskEntity tasks in arrTasks)
                    {
                        HistoryTable.Delete(tasks.TaskId);
                    }
                }
            }
            // Commit runs even when nothing was deleted.
            Commit(false);
        }

        /// <summary>
        /// 检查改文件是否在任务数据库中
        /// </summary>
        /// <param name="fileId"></param>
        /// <returns></returns>
        public TaskEntity GetHistoryTaskByFileId(long fileId)
        {
            // Returns the first entry with this FileId in enumeration order, or null.
            var temp = from p in HistoryTable
                       let taskEntry = p.Value
                       where taskEntry.FileId == fileId
                       select taskEntry;
            if (temp.Any())
            {
                return temp.First();
            }
            return null;
        }
        /// <summary>
        /// 检查改历史任务是否在任务数据库中
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public TaskEntity GetHistoryTaskByTaskId(long taskId)
        {
            // Scans every entry comparing TaskId instead of looking up the key.
            var temp = from p in HistoryTable
                       let taskEntry = p.Value
                       where taskEntry.TaskId == taskId
                       select taskEntry;
            if (temp.Any())
            {
                return temp.First();
            }
            return null;
        }
        /// <summary>
        /// 查询是否有对应模式的历史记录
        /// </summary>
        /// <param name="taskmodel"></param>
        /// <returns></returns>
        public TaskEntity[] GetAllHistoryTaskByTaskMode(TaskMode taskmodel)
        {
            // Returns null when no entry matches. DeleteHistory depends on that.
            var temp = from p in HistoryTable
                       let taskEntry = p.Value
                       where taskEntry.TaskType == taskmodel && !taskEntry.Isinteract && !taskEntry.IsOfflineEidt
                       select taskEntry;
            if (temp.Any())
            {
                return temp.ToArray();
            }
            return null;
        }

        public TaskEntity GetReceiveFileHTaskByTaskState(TaskStatus taskState, TaskMode taskmodel, long taskId)
        {
            // Matches only on IsReceiveFile and the task id.
            var temp = from p in HistoryTable
                       let taskEntry = p.Value
                       where taskEntry.IsReceiveFile && taskEntry.TaskId == taskId
                       select taskEntry;
            if (temp.Any())
            {
                return temp.First();
            }
            return null;
        }
          /// <summary>
        /// 历史任务分页
        /// </summary>
        /// <param name="taskmodel"></param>
        /// <param name="skip"></param>
        /// <param name="pageSize"></param>
        public List<TaskEntity> GetHistoryTaskByShowPage(TaskMode taskmodel, int skip, int pageSize)
        {
            List<TaskEntity> entitylist = new List<TaskEntity>();
            // Skip and Take page the filtered sequence in table enumeration order. For example,
            // skip 20 and pageSize 10 yield the 21st to 30th matches. Receive-file entries are
            // excluded.
            var temp = (from p in HistoryTable
                       let taskEntry = p.Value
                       where taskEntry.TaskType == taskmodel && !taskEntry.Isinteract && !taskEntry.IsOfflineEidt && !taskEntry.IsReceiveFile
                       select taskEntry).Skip(skip).Take(pageSize);
            // A page past the end leaves the list empty rather than null.
            if (temp.Any())
            {
                entitylist = temp.ToList();
            }
            return entitylist;
        }

        /// <summary>
        /// 查询是否有未完成的上传任务或下载任务，显示模式为false为隐藏 true为显示
        /// </summary>
        /// <param name="isShow"></param>
        /// <param name="taskmodel"></param>
        public List<TaskEntity> GetHistoryTaskByShow(bool isShow, TaskMode taskmodel)
        {
            // Unlike the paged query, this returns null when nothing matches.
            List<TaskEntity> entitylist = null;
            var temp = from p in HistoryTable
                       let taskEntry = p.Value
                       where taskEntry.isShow == isShow && taskEntry.TaskType == taskmodel && !taskEntry.Isinteract && !taskEntry.IsOfflineEidt && !taskEntry.IsReceiveFile
                       select taskEntry;
            if (temp.Any())
            {
                entitylist = temp.ToList();
            }
            return entitylist;
        }

  
    }
}
