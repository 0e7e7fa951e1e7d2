/*
 * Queries, deletes and upserts task records in TaskTable, which is keyed by TaskId. Each read
 * method scans every entry and filters on flags such as IsReceiveFile, IsOfflineEidt and TaskType,
 * returning null or an empty collection when nothing matches. The two delete methods remove the
 * matching entries and then call Commit(false) once. The two replace methods merge an incoming
 * task into a matching stored record through InitNewTask, or store it under its own TaskId when
 * nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.repository.model;
using STSdb4.Database;

namespace ixvatro.torvenex.repository
{
    public partial class TaskQueue
    {
        public List<TaskEntity> GetAllOfflineTask()
        {
            List<TaskEntity> result = new List<TaskEntity>();
            // Priority is sorted ascending, so lower values come first; with no offline-edit tasks
            // the empty list from above is returned.
            var model = from i in TaskTable
                        let taskEntry = i.Value
                        where taskEntry.IsOfflineEidt
                        orderby taskEntry.Priority
                        select taskEntry;
            if (model.Any())
            {
                result = model.ToList();
            }
            return result;
        }
        /// <summary>
        /// 按任务Id和离线状态检索文件下载
        /// </summary>
        /// <param name="taskId"></param>
        /// <param name="offline"></param>
        public TaskEntity GetReceiveFileTaskByTaskState(TaskStatus taskState, TaskMode taskmodel, long taskId, OfflineStatus offline)
        {
            // Only IsReceiveFile, TaskId and OfflineStatus are used in the filter; taskState and
            // taskmodel do not affect the result.
            var model = from i in TaskTable
                        let taskEntry = i.Value
                        where taskEntry.IsReceiveFile && taskEntry.TaskId == taskId && taskEntry.OfflineStatus == offline
                        select taskEntry;
            if (model.Any())
            {
                return model.First();
            }
            return null;
        }

        /// <summary>
        /// 通过群组和文件id查找是否做过增量任务
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="fileId"></param>
        public TaskEntity GetTaskByGropIDAndFileId(long groupId, long fileId)
        {
            // Only the first match is returned, so if several tasks share the group and file,
            // which one comes back depends on the table's enumeration order.
            var model = from i in TaskTable
                        let taskEntry = i.Value
                        where taskEntry.GroupId == groupId && taskEntry.FileId == fileId
                        select taskEntry;
            if (model.Any())
            {
                return model.First();
            }
            return null;
        }

        /// <summary>
        ///按用户Id检索文件下载
        /// </summary>
        /// <param name="userId"></param>
        public TaskEntity[] GetReceiveFileTaskBySenderId(long userId)
        {
            var model = from i in TaskTable
                        let taskEntry = i.Value
                        where taskEntry.IsReceiveFile && taskEntry.TaskType == TaskMode.Download && taskEntry.FileSenderId == userId
                        select taskEntry;
            if (model.Any())
            {
                return model.ToArray();
            }
            // A zero-length array rather than null, so callers can iterate the result without a
            // null check.
            return new TaskEntity[0];
        }

        /// <summary>
        ///检索所有接收文件的下载任务
        /// </summary>
        public TaskEntity[] GetReceiveFileTaskByRecId()
        {
            // This selects every receive-file download regardless of sender, the same filter as
            // GetReceiveFileTaskBySenderId without the FileSenderId condition.
            var model = from i in TaskTable
                        let taskEntry = i.Value
                        where taskEntry.IsReceiveFile && taskEntry.TaskType == TaskMode.Download
                        select taskEntry;
            if (model.Any())
            {
                return model.ToArray();
            }
            return new TaskEntity[0];
        }

        /// <summary>
        ///删除所有接收文件的下载任务
        /// </summary>
        public void DeleteReceiveFileTaskByRecId()
        {
            var model = from i in TaskTable
                        let taskEntry = i.Value
                        where taskEntry.IsReceiveFile && taskEntry.TaskType == TaskMode.Download
                        select taskEntry;
            if (model.Any())
            {
                foreach (var item in model)
                {
                    TaskTable.Delete(item.TaskId);
                }
                // Commit runs once after all deletions and only when at least one entry matched.
                Commit(false);
            }
        }

        /// <summary>
        ///按用户Id删除文件下载
        /// </summary>
        /// <param name="userId"></param>
        public void DeleteReceiveFileTaskBySenderId(long userId)
        {
            var model = from i in TaskTable
                        let taskEntry = i.Value
                        where taskEntry.IsReceiveFile && taskEntry.TaskType == TaskMode.Download && taskEntry.FileSenderId == userId
                        select taskEntry;
            if (model.Any())
            {
                foreach (var item in model)
                {
                    TaskTable.Delete(item.TaskId);
                }
                // As in DeleteReceiveFileTaskByRecId, nothing is committed when no task from this
                // sender exists.
                Commit(false);
            }
        }
        
        /// <summary>
        /// 替换离线编辑任务
        /// </summary>
        /// <param name="task"></param>
        public void ReplaceTask(TaskEntity task)
        {
            // A null task does nothing, and any exception from the lookup or the write is caught
            // and dropped, so the caller gets no indication of failure.
            try
            {
                TaskEntity hastask = null;
                if (task != null)
                {
                    var model = from i in TaskTable
                                let taskEntry = i.Value
                                where taskEntry.FileId == task.FileId && taskEntry.Isinteract == task.Isinteract && taskEntry.IsOfflineEidt == task.IsOfflineEidt
                                select taskEntry;
                    // A FileId of 0 or less never merges: for example, with FileId 0 the task is
                    // written under its own TaskId even if other entries also have FileId 0.
                    if (model.Any() && task.FileId > 0)
                    {
                        hastask = model.First();
                        InitNewTask(task, hastask);
                        // The stored record keeps its own TaskId key, so the incoming task's
                        // TaskId is not added to the table in this branch.
                        TaskTable.Replace(hastask.TaskId, hastask);
                    }
                    else
                    {
                        TaskTable[task.TaskId] = task;
                    }
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// 按任务Id替换任务
        /// </summary>
        /// <param name="task"></param>
        public void ReplaceTaskByDownLoad(TaskEntity task)
        {
            try
            {
                TaskEntity hastask = null;
                if (task != null)
                {
                    // The match needs the same TaskId and both flags. If a record with this TaskId
                    // exists but its flags differ, the else branch overwrites it entirely instead
                    // of merging.
                    var model = from i in TaskTable
                                let taskEntry = i.Value
                                where taskEntry.TaskId == task.TaskId && taskEntry.Isinteract == task.Isinteract && taskEntry.IsOfflineEidt == task.IsOfflineEidt
                                select taskEntry;
                    if (model.Any())
                    {
                        hastask = model.First();
                        InitNewTask(task, hastask);
                        TaskTable.Replace(hastask.TaskId, hastask);
                    }
                    else
                    {
                        // The indexer inserts the task, or replaces any record already stored
                        // under that TaskId.
                        TaskTable[task.TaskId] = task;
                    }
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// 插入一条记录
        /// </summary>
        /// <param name="task"></param>
        public void InsertTask(TaskEntity task)
        {
            // This overwrites any existing record with the same TaskId and does not call Commit.
            TaskTable[task.TaskId] = task;
        }

        /// <summary>
        /// Copies state from the incoming task onto the stored entity. Fields not assigned here,
        /// such as TaskId, GroupId, FileSenderId, IsReceiveFile and Priority, keep their stored
        /// values.
        /// </summary>
        private static void InitNewTask(TaskEntity task, TaskEntity entity)
        {
            entity.TaskType = task.TaskType;
            entity.StartTime = task.StartTime;
            entity.CompleteTime = task.CompleteTime;
            entity.FileName = task.FileName;
            entity.LocalFileName = task.LocalFileName;
            entity.ParentFolderId = task.ParentFolderId;
            entity.FileSize = task.FileSize;
            entity.LocalPath = task.LocalPath;
            entity.FileMd5 = task.FileMd5;
            entity.IsOfflineEidt = task.IsOfflineEidt;
            entity.OfflineStatus = task.OfflineStatus;
            entity.CreateTime = task.CreateTime;
            // Cancel is sticky: if the stored entity is Cancel and the incoming status is anything
            // else, it stays Cancel; otherwise it takes the incoming status.
            if (entity.TaskStatus != TaskStatus.Cancel)
            {
                entity.TaskStatus = task.TaskStatus;
            }
            entity.FileType = task.FileType;
            entity.Speed = task.Speed;
            entity.Progress = task.Progress;
            entity.Isinteract = task.Isinteract;
            entity.FileId = task.FileId;
            entity.Version = task.Version;
            entity.Repaire = task.Repaire;
            entity.taskBatch = task.taskBatch;
            entity.searchKeyValue = task.searchKeyValue;
        }
    }
}
