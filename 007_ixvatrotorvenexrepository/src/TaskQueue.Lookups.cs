/*
 * Lookups over TaskTable, whose items expose their task through Value, for finding one task by
 * file, group or task id, or for picking lists of tasks to work on. Each method wraps every item
 * in a key/entry pair, filters on TaskEntity fields, and then either returns the first match or
 * null, or builds a list. The list methods sort by Priority ascending and break ties either by
 * CreateTime or by descending TaskId. Only UpdatedTaskListByBatchId writes anything: it changes
 * the matched entities in place.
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
        /// All four criteria must match. FileName is compared with string.Equals, which is ordinal
        /// and case-sensitive. When nothing matches, the result is null.
        /// </summary>
        public TaskEntity GetTaskByFileIdAndTaskFileName(long fileId,
            bool isinteract, bool isOfflineEidt, string locaTaskFileName)
        {
            var taskEnity = TaskTable
                .Select(i => new { key = i, taskEntry = i.Value })
                .Where(t => t.taskEntry.FileId == fileId
                    && t.taskEntry.Isinteract == isinteract
                    && t.taskEntry.IsOfflineEidt == isOfflineEidt
                    && t.taskEntry.FileName.Equals(locaTaskFileName))
                .Select(t => t.taskEntry);
            if (taskEnity.Any())
                return taskEnity.First();
            return null;
        }

        /// <summary>
        /// Ignores group and offline flags, so any interactive task for the file can be returned;
        /// which one depends on TaskTable's enumeration order.
        /// </summary>
        public TaskEntity GetIsinteractTaskByFileId(long fileId)
        {
            var taskEnity = TaskTable
                .Select(i => new { key = i, taskEntry = i.Value })
                .Where(t => t.taskEntry.FileId == fileId
                && t.taskEntry.Isinteract)
                .Select(t => t.taskEntry);
            if (taskEnity.Any())
            {
                return taskEnity.First();
            }
            return null;
        }

        /// <summary>
        /// Both fileId and groupId must match; the first such entry in enumeration order wins.
        /// </summary>
        public TaskEntity GetTaskByFileId(long fileId, long groupId)
        {
            var taskEnity = TaskTable
                .Select(i => new { key = i, taskEntry = i.Value })
                .Where(t => t.taskEntry.FileId == fileId && t.taskEntry.GroupId == groupId)
                .Select(t => t.taskEntry);
            if (taskEnity.Any())
                return taskEnity.First();
            return null;
        }

        /// <summary>
        /// If several entries share a TaskId, the first one met in TaskTable's enumeration order is
        /// returned.
        /// </summary>
        public TaskEntity GetTaskByTaskId(long taskId)
        {
            var taskEntity = TaskTable
                .Select(i => new { key = i, taskEntry = i.Value })
                .Where(t => t.taskEntry.TaskId == taskId)
                .Select(t => t.taskEntry);
            if (taskEntity.Any())
                return taskEntity.First();
            return null;
        }

        public List<TaskEntity> GetInteractTaskByType(TaskMode taskType)
        {
            // Only new, interactive tasks of the given type qualify. Lower Priority comes first,
            // and ties go to the earlier CreateTime.
            var taskEntity = TaskTable
                .Select(i => new { key = i, taskEntry = i.Value })
                .Where(t => t.taskEntry.TaskType == taskType && t.taskEntry.TaskStatus == TaskStatus.NewTask && t.taskEntry.Isinteract)
                .OrderBy(p => p.taskEntry.Priority).ThenBy(p => p.taskEntry.CreateTime)
                .Select(t => t.taskEntry);

            // Returns null, not an empty list, when no task qualifies or the list cannot be built.
            if (taskEntity.Any())
            {
                try
                {
                    var entitys = taskEntity.ToList();
                    return entitys;
                }
                catch (Exception e)
                {
                    return null;
                }


            }
            return null;
        }

        /// <summary>
        /// TaskEntity must be a reference type for the foreach assignment to compile, so the reset
        /// of LocalLoding affects the very objects held in TaskTable. An empty list is returned
        /// when the batch has no tasks.
        /// </summary>
        public List<TaskEntity> UpdatedTaskListByBatchId(long batchId)
        {
            var entitys = new List<TaskEntity>();
            entitys = TaskTable.Select(i => new { key = i, taskEntry = i.Value })
            .Where(t => t.taskEntry.TaskBatchId == batchId)
            .Select(t => t.taskEntry).ToList();
            if (entitys != null && entitys.Count > 0)
            {
                foreach (var item in entitys)
                {
                    item.LocalLoding = false;
                }
            }
            return entitys;
        }
        /// <summary>
        ///  暂时别用
        /// </summary>
        public List<TaskEntity> GetTaskList(TaskMode taskType, bool IsOffline, int take)
        {
            var entitys = new List<TaskEntity>();

            // Entries with priorities and ids (1,5), (1,9), (0,3) sort to ids 3, 9, 5. With take 2
            // the result is ids 3 and 9. With take 0 the result is an empty list.
            var taskEntity = TaskTable
                .Select(i => new { key = i, taskEntry = i.Value })
                .Where(t => t.taskEntry.TaskType == taskType && t.taskEntry.TaskStatus == TaskStatus.NewTask && !t.taskEntry.Isinteract && t.taskEntry.IsOfflineEidt == IsOffline
                    && !t.taskEntry.IsReceiveFile && !t.taskEntry.AnalyStatus)
                .OrderBy(p => p.taskEntry.Priority).ThenByDescending(p => p.taskEntry.TaskId)
                .Select(t => t.taskEntry).Take(take);

            // Unlike GetInteractTaskByType, an empty list comes back when nothing matches; null
            // comes back only if building the list throws.
            if (taskEntity.Any())
            {
                try
                {
                    entitys = taskEntity.ToList();
                }
                catch (Exception e)
                {
                    return null;
                }


            }

            return entitys;
        }
        /// <summary>
        /// 根据计算Md5的任务数量来发送文件
        /// </summary>
        public List<TaskEntity> GetTaskByCalculationMd5(TaskMode taskType, int take)
        {
            var entitys = new List<TaskEntity>();

            // Filters on type and the IsCalculationMd5 flag alone, with no status check, then
            // orders and limits in the same way as GetTaskList.
            var taskEntity = TaskTable
                .Select(i => new { key = i, taskEntry = i.Value })
                .Where(t => t.taskEntry.TaskType == taskType && t.taskEntry.IsCalculationMd5)
                .OrderBy(p => p.taskEntry.Priority).ThenByDescending(p => p.taskEntry.TaskId)
                .Select(t => t.taskEntry).Take(take);
            if (taskEntity.Any())
            {
                try
                {
                    entitys = taskEntity.ToList();
                }
                catch (Exception e)
                {
                    return null;
                }


            }

            return entitys;
        }
    }
}
