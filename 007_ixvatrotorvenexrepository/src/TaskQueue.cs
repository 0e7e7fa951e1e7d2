/*
 * Keeps a queue of transfer tasks in an STSdb4 table keyed by a long id, with a string-keyed
 * counter table that hands out those ids. Most queries go through GetAllOrdinaryTask, which reads
 * the whole task table and drops offline-edit, interactive and receive-file entries. The callers
 * then filter that list in memory by TaskMode and TaskStatus. The restart methods set TaskStatus
 * to NewTask on the entries their queries yield. The archive, delete and cancel methods remove or
 * archive entries and then call Commit(false) once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using STSdb4.Database;
using ixvatro.torvenex.repository.model;

namespace ixvatro.torvenex.repository
{
    public partial class TaskQueue
    {
        /// <summary>
        /// Storage engine handle; being readonly, it can only be assigned in a constructor or field
        /// initializer.
        /// </summary>
        private readonly IStorageEngine _database;
        // 是否有未提交的数据
        private bool _isCommit;

        private bool _isDisableListener;
        private bool _isClosed;

        private const string TaskTableName = @"Task";
        /// <summary>
        /// The constant's value is the same text as its own name.
        /// </summary>
        private const string AutoIncrementTableName = @"AutoIncrementTableName";
        private const string HistoryTableName = @"History";
        private const string RecentUseDocTableName = @"RecentUse";

        /// <summary>
        /// 自增主键表
        /// </summary>
        public ITable<string, long> AutoIncrementTable { get; private set; }

        /// <summary>
        /// 获取下一个自增主键的值（从1开始）
        /// </summary>
        /// <returns></returns>
        public long AutoIncrement()
        {
            // The counter lives under the single key "AutoIncrementKey", and each call adds one
            // and then reads it back in a separate table access. If the stored value is 0, the
            // first call stores and returns 1 and the next returns 2, which matches the summary's
            // start at 1.
            AutoIncrementTable["AutoIncrementKey"] += 1;
            return AutoIncrementTable["AutoIncrementKey"];
        }

        /// <summary>
        /// 任务列表
        /// </summary>
        public ITable<long, TaskEntity> TaskTable { get; private set; }

        /// <summary>
        /// Scans every entry of TaskTable on each call. The anonymous projection carries the
        /// key-value pair, but only the value is selected. The result is never null, so callers can
        /// chain FindAll directly.
        /// </summary>
        private List<TaskEntity> GetAllOrdinaryTask()//获取除互动任务等特殊任务以外的所有任务
        {
            var downloadLogList = new List<TaskEntity>();

            var realResult = from i in TaskTable
                             select new { kv = i, taskEntry = i.Value } into t
                             where t.taskEntry.IsOfflineEidt == false
                             && t.taskEntry.Isinteract == false
                             && t.taskEntry.IsReceiveFile == false
                             select t.taskEntry;

            // Any() runs the query once and ToList runs it again. When nothing matches, the
            // pre-built empty list is returned instead.
            if (realResult.Any())
            {
                downloadLogList = realResult.ToList();
            }

            return downloadLogList;
        }

        /// <summary>
        /// 获取未完成的任务数
        /// </summary>
        /// <returns></returns>
        public int GetAllTaskNoCompleteCount()
        {
            // Counts every ordinary task not marked Complete, so Cancel, Failed and Pause tasks
            // are all included.
            return GetAllOrdinaryTask().FindAll(o => o.TaskStatus != TaskStatus.Complete).Count;
        }

        /// <summary>
        /// 获取未完成的不包括文件夹的任务数
        /// </summary>
        /// <returns></returns>
        public int GetAllFileTaskNoFolderCount()
        {
            // Same count as above, but tasks with IsFolder set are excluded.
            return GetAllOrdinaryTask().FindAll(o => o.TaskStatus != TaskStatus.Complete && !o.IsFolder).Count;
        }

        /// <summary>
        /// 获取所有未完成的任务数据
        /// </summary>
        /// <returns></returns>
        public List<TaskEntity> GetAllTaskNoCompleteList(TaskMode model)
        {
            return GetAllOrdinaryTask().FindAll(o => o.TaskStatus != TaskStatus.Complete && o.TaskType == model);
        }

        /// <summary>
        /// 按类型获取未完成任务数
        /// </summary>
        /// <returns></returns>
        public int GetAllTaskNoCompleteCount(TaskMode model)
        {
            // Same filter as GetAllTaskNoCompleteList(TaskMode), returning only the number of
            // matches.
            return GetAllOrdinaryTask().FindAll(o => o.TaskStatus != TaskStatus.Complete && o.TaskType == model).Count;
        }

        /// <summary>
        /// 按类型任务总数
        /// </summary>
        /// <param name="taskModel"></param>
        /// <returns></returns>
        public int GetTaskCountByTaskMode(TaskMode taskModel)
        {
            return GetAllOrdinaryTask().FindAll(o => o.TaskType == taskModel).Count;
        }

        /// <summary>
        /// 按类型获取任务
        /// </summary>
        /// <param name="taskmodel"></param>
        /// <returns></returns>
        public List<TaskEntity> GetAllTaskByTaskMode(TaskMode taskmodel) {
            return GetAllOrdinaryTask().FindAll(o => o.TaskType == taskmodel);
        }

        /// <summary>
        /// 根据类型和状态获取任务数量
        /// </summary>
        /// <param name="taskModel"></param>
        /// <returns></returns>
        public int GetTaskCountByModelAndStatus(TaskMode taskModel, TaskStatus status)
        {
            // Both the mode and the status must match exactly, and special tasks are never
            // counted.
            return GetAllOrdinaryTask().FindAll(o => o.TaskType == taskModel && o.TaskStatus == status).Count;
        }

        /// <summary>
        /// 根据类型和状态获取任务列表
        /// </summary>
        /// <param name="taskModel"></param>
        /// <returns></returns>
        public List<TaskEntity> GetTaskListByModelAndStatus(TaskMode taskModel, TaskStatus status)
        {
            return GetAllOrdinaryTask().FindAll(o => o.TaskType == taskModel && o.TaskStatus == status);
        }

        /// <summary>
        /// 归档任务
        /// </summary>
        /// <param name="taskModel"></param>
        /// <param name="status"></param>
        public void ArchiveTaskByStatus(TaskMode taskModel, TaskStatus status, int archiveNum)
        {
            // Take keeps list order and is lazy. With 5 matching tasks and archiveNum 3, the first
            // three are archived. An archiveNum of 0 or less yields nothing, so no commit happens.
            var taskList = GetTaskListByModelAndStatus(taskModel, status).Take(archiveNum);
            if (taskList.Count() > 0)
            {
                foreach (TaskEntity task in taskList)
                {
                    ArchiveTask(task);
                }
                // One commit covers all the archived tasks, and it runs only when at least one was
                // taken.
                Commit(false);
            }
        }

        /// <summary>
        /// 根据任务类型获取任务列表
        /// </summary>
        /// <param name="isShow"></param>
        /// <param name="taskmodel"></param>
        /// <returns></returns>
        public List<TaskEntity> GetTaskByShow(bool isShow, TaskMode taskmodel)
        {
            // Unlike GetAllOrdinaryTask, this returns null rather than an empty list when nothing
            // matches, so callers must check for null.
            List<TaskEntity> lists = null;
            var realResult = from i in TaskTable
                             select new { kv = i, taskEntry = i.Value } into t
                             where t.taskEntry.isShow == isShow
                             && t.taskEntry.TaskType == taskmodel
                             && t.taskEntry.Isinteract == false
                             && t.taskEntry.IsOfflineEidt == false
                             && t.taskEntry.IsReceiveFile == false
                             select t.taskEntry;

            if (realResult.Any())
            {
                lists = realResult.ToList();
            }
            return lists;
        }

        /// <summary>
        /// 根据任务类型获取paging任务
        /// </summary>
        /// <param name="taskmodel"></param>
        /// <returns></returns>
        public List<TaskEntity> GetShowPageTask(TaskMode taskmodel, int skip, int pageSize)
        {
            // Paging follows table enumeration order. For example, skip 20 with pageSize 10
            // returns the 21st to 30th matching tasks, and a skip past the end gives an empty
            // list.
            return GetAllOrdinaryTask().FindAll(o => o.TaskType == taskmodel).Skip(skip).Take(pageSize).ToList();
        }

        /// <summary>
        /// 重新启动任务
        /// </summary>
        public void RestartTask(TaskMode taskModel, TaskEntity taskEntity)
        {
            // With an entity, its status is reset, it is written back under its TaskId, and the
            // change is committed.
            if (taskEntity != null)
            {
                taskEntity.TaskStatus = TaskStatus.NewTask;
                TaskTable[taskEntity.TaskId] = taskEntity;
                Commit(false);
            }
            else
            {
                // With no entity, every task of taskModel is selected regardless of status or
                // special flags. This branch has no table write-back and no commit.
                var realResult = from i in TaskTable
                                 select new { kv = i, task = i.Value } into e
                                 where e.task.TaskType == taskModel
                                 select e.task;
                if (realResult.Any())
                {
                    foreach (var task in realResult)
                    {
                        task.TaskStatus = TaskStatus.NewTask;
                    }
                }
            }
        }

        /// <summary>
        /// 一键开始任务
        /// </summary>
        /// <param name="taskModel"></param>
        public void ALLStartTask(TaskMode taskModel)
        {
            // Selects ordinary tasks of the given mode that are neither Complete nor Cancel, so
            // Failed and Pause tasks are restarted too.
            var realResult = from i in TaskTable
                             select new { kv = i, task = i.Value } into e
                             where e.task.TaskType == taskModel
                             && e.task.TaskStatus != TaskStatus.Complete
                             && e.task.TaskStatus != TaskStatus.Cancel
                             && e.task.Isinteract == false
                             && e.task.IsOfflineEidt == false
                             && e.task.IsReceiveFile == false
                             select e.task;

            if (realResult.Any())
            {
                foreach (var task in realResult)
                {
                    task.TaskStatus = TaskStatus.NewTask;
                    // Clears ComErr so a restarted task does not keep the earlier error text. This
                    // method makes no table write-back and no commit.
                    task.ComErr = string.Empty;
                }
            }
        }

        /// <summary>
        /// 启动所有未暂停、未完成且未取消的任务
        /// </summary>
        public void ResRuntartTask()
        {
            // Covers every mode and also special tasks, since there is no filter on Isinteract,
            // IsOfflineEidt or IsReceiveFile. Only Pause, Complete and Cancel are skipped.
            var realResult = from i in TaskTable
                             select new { kv = i, task = i.Value } into e
                             where e.task.TaskStatus != TaskStatus.Pause
                             && e.task.TaskStatus != TaskStatus.Complete
                             && !(e.task.TaskStatus == TaskStatus.Cancel)
                             select e.task;

            if (realResult.Any())
            {
                foreach (var task in realResult)
                {
                    task.TaskStatus = TaskStatus.NewTask;
                    // 启动计算md5
                    if (!string.IsNullOrEmpty(task.QMD5) && string.IsNullOrEmpty(task.FileMd5))
                    {
                        task.IsCalculationMd5 = true;
                    }
                }
            }
        }

        /// <summary>
        /// 启动所有未完成的任务
        /// </summary>
        public void ResIsInterctRuntartTask()
        {
            // Every task not marked Complete is reset, including paused and cancelled ones of any
            // mode and any special flag.
            var realResult = from i in TaskTable
                             select new { kv = i, task = i.Value } into e
                             where !(e.task.TaskStatus == TaskStatus.Complete)
                             select e.task;

            if (realResult.Any())
            {
                foreach (var task in realResult)
                {
                    task.TaskStatus = TaskStatus.NewTask;
                }
            }
        }

        /// <summary>
        /// 重新启动指定类型的失败任务
        /// </summary>
        /// <param name="taskModel"></param>
        public void RestartNoPauseTask(TaskMode taskModel)
        {
            // Narrower than ALLStartTask: only Failed ordinary tasks of the given mode are
            // selected.
            var realResult = from i in TaskTable
                             select new { kv = i, task = i.Value } into e
                             where e.task.TaskType == taskModel
                             && e.task.TaskStatus == TaskStatus.Failed
                             && e.task.Isinteract == false
                             && e.task.IsOfflineEidt == false
                             && e.task.IsReceiveFile == false
                             select e.task;
            if (realResult.Any())
            {
                foreach (var task in realResult)
                {
                    task.TaskStatus = TaskStatus.NewTask;
                    // 启动计算md5
                    if (!string.IsNullOrEmpty(task.QMD5) && string.IsNullOrEmpty(task.FileMd5))
                    {
                        // Same MD5 rule as in ResRuntartTask.
                        task.IsCalculationMd5 = true;
                    }
                }
            }
        }

        /// <summary>
        /// 清除已完成的任务
        /// </summary>
        public void DeleteTaskComplete(TaskMode taskMolde)
        {
            // Every ordinary task of the given taskMolde whose status is Complete is deleted.
            // FindAll never returns null, so an
            // empty match only leads to a commit with nothing deleted.
            var taskList = GetAllOrdinaryTask().FindAll(o => o.TaskStatus == TaskStatus.Complete && o.TaskType == taskMolde);
            if (taskList != null)
            {
                foreach (TaskEntity task in taskList)
                {
                    // Deletion goes by TaskId, working through the list that FindAll already
                    // built, so the loop does not walk TaskTable while removing from it.
                    TaskTable.Delete(task.TaskId);
                }
            }
            Commit(false);
        }

        /// <summary>
        /// 取消整个任务
        /// </summary>
        public void CancelTask(TaskMode model)
        {
            //从数据中删除
            var taskList = GetAllTaskNoCompleteList(model);
            // GetAllTaskNoCompleteList returns a FindAll result, which is never null, so this
            // branch always runs.
            if (taskList != null)
            {
                foreach (TaskEntity entity in taskList)
                {
                    // Status is set to Cancel on each entity and its row is then removed by
                    // TaskId. The loop covers every incomplete ordinary task of the mode,
                    // including failed and paused ones.
                    entity.TaskStatus = TaskStatus.Cancel;
                    TaskTable.Delete(entity.TaskId);
                }
            }
            // The single commit runs even when the list is empty.
            Commit(false);
        }

    }
}
