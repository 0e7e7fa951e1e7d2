/*
 * Queries and archives the task queue's stored entries. The lookup methods scan every value in
 * TaskTable or HistoryTable, filter on fields such as type, status, folder flag, file id or group
 * id, and return a list or the first match. The archive methods copy an entry into HistoryTable
 * under a task id and then delete it from TaskTable. The folder queries and GetTaskAll return an
 * empty list when nothing matches, while the interact and group-history list queries return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using STSdb4.Database;
using ixvatro.torvenex.repository.model;

namespace ixvatro.torvenex.repository
{
    /// <summary>
    /// 上传任务及下载任务队列
    /// </summary>
    public partial class TaskQueue
    {
        /// <summary>
        /// 根据操作类型得到目录任务，是否使用离线
        /// </summary>
        public List<TaskEntity> GetFolderTask(TaskMode taskType, bool IsOffline)
        {
            List<TaskEntity> empty = new List<TaskEntity>();
            // Matches folder tasks of the given type that are Processing and not yet analysed
            // (AnalyStatus false). An exception while building the list gives an empty list
            // instead of propagating.
            var info = from i in TaskTable
                       let t = new { K = i, taskEntry = i.Value }
                       where t.taskEntry.TaskType == taskType && t.taskEntry.TaskStatus == TaskStatus.Processing && !t.taskEntry.AnalyStatus && t.taskEntry.IsFolder
                       select t.taskEntry;
            if (info.Any<TaskEntity>())
            {
                try
                {
                    empty = info.ToList();
                }
                catch (Exception)
                {
                    return empty;
                }
            }
            return empty;
        }

        public List<TaskEntity> GetFolderTaskList(TaskMode taskType)
        {
            List<TaskEntity> empty = new List<TaskEntity>();
            // Differs from GetFolderTask in requiring AnalyStatus true and NewTask status, instead
            // of false and Processing.
            var info = from i in TaskTable
                       let t = new { K = i, taskEntry = i.Value }
                       where (t.taskEntry.TaskType == taskType && t.taskEntry.AnalyStatus && (t.taskEntry.TaskStatus) == TaskStatus.NewTask) && t.taskEntry.IsFolder
                       select t.taskEntry;
            if (info.Any<TaskEntity>())
            {
                try
                {
                    empty = info.ToList();
                }
                catch (Exception)
                {
                    return empty;
                }
            }
            return empty;
        }

        /// <summary>
        /// 得到所有任务
        /// </summary>
        public List<TaskEntity> GetTaskAll()
        {
            List<TaskEntity> list = new List<TaskEntity>();
            // Returns every TaskTable value with no filter. There is no try/catch here, so
            // enumeration errors reach the caller.
            var taskEntities = from i in TaskTable
                               let t = new { K = i, taskEntry = i.Value }
                               select t.taskEntry;
            if (taskEntities.Any<TaskEntity>())
            {
                list = taskEntities.ToList<TaskEntity>();
            }
            return list;
        }

        /// <summary>
        /// 获取会话消息附件任务
        /// </summary>
        public TaskEntity GetReceiveFileTask()
        {
            // Only the first NewTask entry flagged IsReceiveFile is returned, so repeated calls
            // give the same task until its flag or status changes.
            var info = from i in TaskTable
                       let t = new { K = i, taskEntry = i.Value }
                       where t.taskEntry.IsReceiveFile && t.taskEntry.TaskStatus == TaskStatus.NewTask
                       select t.taskEntry;
            TaskEntity entity;
            if (info.Any<TaskEntity>())
            {
                try
                {
                    entity = info.First<TaskEntity>();
                }
                catch (Exception)
                {
                    entity = null;
                }
            }
            else
            {
                return null;
            }
            return entity;
        }

        /// <summary>
        /// 获取协作文件任务列表
        /// </summary>
        public List<TaskEntity> GetNewInteractTaskByFolderId()
        {
            // Matches on Isinteract alone, with no folder id or status filter, and returns null
            // rather than an empty list when nothing matches.
            var info = from i in TaskTable
                       let t = new { K = i, taskEntry = i.Value }
                       where t.taskEntry.Isinteract == true
                       select t.taskEntry;
            if (info.Any<TaskEntity>())
            {
                return info.ToList();
            }
            return null;
        }

        public ITable<long, TaskEntity> HistoryTable { get; private set; }

        private void ArchiveTask(long taskId)
        {
            // The duplicate check compares the TaskId field of each history value rather than
            // looking up the key. An already archived task keeps its first history copy and is
            // only removed from TaskTable.
            if ((from i in HistoryTable
                 let t = new { K = i, taskEntry = i.Value }
                 where t.taskEntry.TaskId == taskId
                 select t.taskEntry).Count<TaskEntity>() < 1)
            {
                // The copy is read back, marked isShow false and stored again under the same key,
                // so the archived entry carries the hidden flag.
                this.HistoryTable[taskId] = TaskTable[taskId];
                var entity = this.HistoryTable[taskId];
                entity.isShow = false;
                this.HistoryTable[taskId] = entity;
            }
            TaskTable.Delete(taskId);
            Commit(false);
        }

        private void ArchiveTask(TaskEntity task)
        {
            // Overwrites any history entry under the same id with no duplicate check, and does not
            // call Commit, unlike the long overload.
            this.HistoryTable[task.TaskId] = task;
            TaskTable.Delete(task.TaskId);
        }

        private void ThArchiveTask(long fileId, long taskId)
        {
            TaskEntity entity = null;
            TaskEntity entity2 = TaskTable[taskId];
            // If history already holds an entry for the same FileId, the live task takes that
            // entry's TaskId and replaces it. For example, task 7 for file 3, with history task 5,
            // is stored under key 5 with TaskId 5.
            var info = from i in HistoryTable
                       let t = new { K = i, taskEntry = i.Value }
                       where t.taskEntry.FileId == fileId
                       select t.taskEntry;
            if (info.Any<TaskEntity>())
            {
                entity = info.First<TaskEntity>();
                entity2.TaskId = entity.TaskId;
                this.HistoryTable.Replace(entity.TaskId, entity2);
            }
            else
            {
                this.HistoryTable[taskId] = TaskTable[taskId];
            }
            // Deletion uses the taskId parameter, which the TaskId reassignment above does not
            // change.
            TaskTable.Delete(taskId);
            Commit(false);
        }

        public TaskEntity GetHistoryByFileId(long fileId)
        {
            var info = from i in HistoryTable
                       let t = new { K = i, taskEntry = i.Value }
                       where t.taskEntry.FileId == fileId
                       select t.taskEntry;
            if (info.Any<TaskEntity>())
            {
                return info.First<TaskEntity>();
            }
            return null;
        }

        public TaskEntity GetGroupHistoryByFileId(long fileId, long groupId)
        {
            // Only Complete tasks count, so a file whose group task has not completed gives null.
            var info = from i in HistoryTable
                       let t = new { K = i, taskEntry = i.Value }
                       where t.taskEntry.FileId == fileId && t.taskEntry.GroupId == groupId && t.taskEntry.TaskStatus == TaskStatus.Complete
                       select t.taskEntry;
            if (info.Any<TaskEntity>())
            {
                return info.First<TaskEntity>();
            }
            return null;
        }

        public List<TaskEntity> GetGroupHistoryByFileIdList(long groupId)
        {
            var info = from i in HistoryTable
                       let t = new { K = i, taskEntry = i.Value }
                       where t.taskEntry.GroupId == groupId && t.taskEntry.TaskStatus == TaskStatus.Complete
                       select t.taskEntry;
            if (info.Any<TaskEntity>())
            {
                return info.ToList<TaskEntity>();
            }
            return null;
        }
    }

}
