/*
 * Stores transfer task entities in two STSdb tables keyed by TaskId: a live task table and a
 * history table. Reads scan a whole table with LINQ filters on superior id, mode, folder flag,
 * parent folder id, status or batch, and writes go straight into the tables through the indexer,
 * Replace or Delete. Saving to disk is deferred: DBCommit only raises a flag, and a 2-second timer
 * commits the engine under lockObj, while Close does a last commit before closing it. Completed
 * tasks move from the live table to history through Complete and ArchiveTask, and the delete
 * methods walk folder trees through LocaParentFolderId. Instances are made only by CreateInstance,
 * which creates the database directory first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using STSdb4.Database;
using ixvatro.torvenex.repository.model;

namespace ixvatro.torvenex.repository
{
    /// <summary>
    /// 操作日志文档存储帮助类
    /// </summary>
    public class TaskChildRecord
    {
        #region Member
        /// <summary>
        /// Storage engine opened from the file in the constructor; the timer handler and Close are
        /// the only places that commit it, and Close closes it.
        /// </summary>
        private readonly IStorageEngine _database;
        /// <summary>
        /// Tables are opened by these names, so changing a name makes the engine open a different
        /// table in an existing file.
        /// </summary>
        private const string TaskTableName = "TaskChild";
        private const string HistoryTableName = "HistoryTaskChild";
        /// <summary>
        /// Held by both the timer commit and Close, so a commit cannot run while the engine is
        /// being closed or after it.
        /// </summary>
        private object lockObj = new object();
        /// <summary>
        /// Commit timer started in the constructor with a 2000 ms interval; it is what writes
        /// flagged changes to disk.
        /// </summary>
        private System.Timers.Timer listenerCommitChildTask = new System.Timers.Timer();
        /// <summary>
        /// Pending-commit flag; set by DBCommit, cleared just before each engine commit.
        /// </summary>
        private bool _isCommit;
        private bool _isDisableListener;
        /// <summary>
        /// Set by Close; once true, the timer skips commits, because the engine is already closed.
        /// </summary>
        private bool _isClosed;
        /// <summary>
        /// 传输任务表
        /// </summary>
        public ITable<Int64, TaskEntity> TaskTable { get; private set; }
        /// <summary>
        /// 历史文件表
        /// </summary>
        public ITable<Int64, TaskEntity> HistoryTable { get; private set; }
        /// <summary>
        /// 重新开启未暂停任务通知触发事件
        /// </summary>
        public event NofifyRestartNoPauseTask NotifyRestartNoPauseTaskEventHandler;
        /// <summary>
        /// 重新开启未暂停任务通知委托
        /// </summary>
        public delegate void NofifyRestartNoPauseTask();
        #endregion

        #region Method
        #region Save
        /// <summary>
        /// 保存任务信息从传输任务表
        /// </summary>
        /// <param name="task">任务实体类</param>
        public void TaskInsert(TaskEntity task)
        {
            // The indexer stores the entity under its TaskId and overwrites any entry with the
            // same id. No commit is flagged here, so the caller must call DBCommit for the change
            // to be saved.
            TaskTable[task.TaskId] = task;
        }
        /// <summary>
        /// 保存任务信息覆盖传输任务表
        /// </summary>
        /// <param name="task">任务实体类</param>
        public void TaskReplace(TaskEntity task)
        {
            // Scans the whole table for the TaskId; if it is there the entry is replaced,
            // otherwise it is added through TaskInsert. Either way the table ends with this entity
            // under its TaskId, and no commit is flagged.
            if (TaskTable.Select(i => new { i, task = i.Value }).Where(t => t.task.TaskId == task.TaskId).Select(t => t.task).Any())
            {
                TaskTable.Replace(task.TaskId, task);
                return;
            }
            TaskInsert(task);
        }
        #endregion

        #region Get
        /// <summary>
        /// 获得指定目录下的所有任务列表即所有子任务列表
        /// </summary>
        /// <returns></returns>
        public List<TaskEntity> GetAllTaskChildBySuperiorId(long superiorId)
        {
            // Returns an empty list, never null, when no live entry has this superior id; the
            // filter runs twice, once for Any and once for ToList.
            var taskChildList = new List<TaskEntity>();
            if (TaskTable.Select(i => new { i, task = i.Value }).Where(t => t.task.TaskSuperiorId == superiorId).Select(t => t.task).Any())
            {
                taskChildList = TaskTable.Select(i => new { i, task = i.Value }).Where(t => t.task.TaskSuperiorId == superiorId).Select(t => t.task).ToList();
            }
            return taskChildList;
        }
        /// <summary>
        /// 获得指定目录下的任务列表即所有子任务列表
        /// </summary>
        /// <returns></returns>
        public List<TaskEntity> GetTaskChildBySuperiorId(long superiorId, bool isFolder)
        {
            // Like GetAllTaskChildBySuperiorId, but keeps only entries whose IsFolder equals the
            // flag, so true returns just folder entries.
            var taskChildList = new List<TaskEntity>();
            if (TaskTable.Select(i => new { i, task = i.Value }).Where(t => t.task.TaskSuperiorId == superiorId && t.task.IsFolder == isFolder).Select(t => t.task).Any())
            {
                taskChildList = TaskTable.Select(i => new { i, task = i.Value }).Where(t => t.task.TaskSuperiorId == superiorId && t.task.IsFolder == isFolder).Select(t => t.task).ToList();
            }
            return taskChildList;
        }
        /// <summary>
        /// 获得指定目录下的任务列表即所有子任务列表
        /// </summary>
        /// <returns></returns>
        public List<TaskEntity> GetTaskChildByRunNum(long superiorId, int take)
        {
            var taskChildList = new List<TaskEntity>();
            // Picks run candidates: file entries under the superior whose status is not Failed,
            // Complete or Processing, so NewTask and Pause entries qualify. Take caps the count in
            // table order; a take of zero or less gives an empty list.
            var listResult = TaskTable.Select(i => new { i, task = i.Value }).Where(t => t.task.TaskSuperiorId == superiorId && !t.task.IsFolder && t.task.TaskStatus != TaskStatus.Failed && t.task.TaskStatus != TaskStatus.Complete && t.task.TaskStatus != TaskStatus.Processing).Select(t => t.task).Take(take);
            if (listResult.Any())
            {
                try
                {
                    // An exception while building the list yields the empty list instead of
                    // propagating.
                    taskChildList = listResult.ToList();
                }
                catch (Exception)
                {

                    return taskChildList;

                }

            }
            return taskChildList;
        }
        /// <summary>
        /// 获得需要计算md5的任务
        /// </summary>
        /// <param name="take"></param>
        /// <returns></returns>
        public List<TaskEntity> GetTaskByCalculationMd5(int take)
        {
            var list = new List<TaskEntity>();
            // Ordered by ascending Priority, then by descending TaskId within a priority. Example:
            // (priority 1, id 5), (1, 9), (2, 3) come back as ids 9, 5, 3, cut to the first take
            // items.
            var listResult = TaskTable.Select(i => new { i, task = i.Value }).Where(t => t.task.IsCalculationMd5).Select(t => t.task).OrderBy(p => p.Priority).ThenByDescending(p => p.TaskId).Take(take);
            if (listResult.Any())
            {
                try
                {
                    list = listResult.ToList();
                }
                catch (Exception)
                {

                    // Unlike the other getters, an exception here returns null rather than an
                    // empty list, so callers must check for null.
                    return null;

                }
            }
            return list;
        }
        /// <summary>
        /// 根据任务属性获得当前任务队列
        /// </summary>
        /// <param name="taskMode"></param>
        /// <returns></returns>
        public List<TaskEntity> GetAllTaskChildListByModel(TaskMode taskMode)
        {
            // All live entries of this mode, folders included; an empty list when none match.
            var taskModelList = new List<TaskEntity>();
            if (TaskTable.Select(i => new { i, task = i.Value }).Where(t => t.task.TaskType == taskMode).Select(t => t.task).Any())
            {
                taskModelList = TaskTable.Select(i => new { i, task = i.Value }).Where(t => t.task.TaskType == taskMode).Select(t => t.task).ToList();
            }
            return taskModelList;
        }
        /// <summary>
        /// 重新开启未暂停任务
        /// </summary>
        /// <param name="taskModel"></param>
        public void RestartNoPauseTask(TaskMode taskModel)
        {
            // Only Failed tasks of the given mode are reset to NewTask. The query is enumerated
            // twice, by Any and by foreach, and statuses are changed on the returned entities
            // and written back to the table.
            var taskList = TaskTable.Select(i => new { i, task = i.Value }).Where(e => e.task.TaskType == taskModel && e.task.TaskStatus == TaskStatus.Failed).Select(e => e.task);
            if (taskList.Any())
            {
                foreach (var task in taskList.ToList())
                {
                    //等于已暂停,运行中,停止中,等待停止中,已取消的状态下不能重新开启
                    task.TaskStatus = TaskStatus.NewTask;
                    //md5
                    if (!string.IsNullOrEmpty(task.QMD5) && String.IsNullOrEmpty(task.FileMd5))
                    {
                        // Marks the task for MD5 calculation when it has a QMD5 value but no
                        // FileMd5, so GetTaskByCalculationMd5 will return it.
                        task.IsCalculationMd5 = true;
                    }
                    TaskTable[task.TaskId] = task;
                }
                // One commit is flagged after the loop, and only when at least one failed task was
                // reset.
                DBCommit();
            }
            // Archiving and the event run even when no task was restarted; the event carries no
            // arguments and is skipped when nobody subscribed.
            AutoArchieveChildTask();
            if (NotifyRestartNoPauseTaskEventHandler != null)
            {
                NotifyRestartNoPauseTaskEventHandler();
            }
        }
        /// <summary>
        /// 自动归档已完成任务
        /// </summary>
        private void AutoArchieveChildTask()
        {
            // Only Update-mode live tasks are checked for completion here.
            var list = GetAllTaskChildListByModel(TaskMode.Update);
            if (list != null)
            {
                //检测已完成任务是否已经归档，未归档则归档
                if (list.Exists(p => p.TaskStatus == TaskStatus.Complete))
                {
                    // Complete archives each task, which deletes it from the live table. The loop
                    // reads the in-memory list from GetAllTaskChildListByModel, not the table, so
                    // those deletions do not disturb it.
                    var ListCompleteTask = list.Where(p => p.TaskStatus == TaskStatus.Complete);
                    if (ListCompleteTask != null)
                    {
                        foreach (var task in ListCompleteTask)
                        {
                            Complete(task);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 根据任务属性获得当前任务队列
        /// </summary>
        /// <returns></returns>
        public List<TaskEntity> GetTaskChildListByModel(TaskMode taskMode, bool isFoler)
        {
            var taskModelList = new List<TaskEntity>();
            // Entries of the mode whose IsFolder equals the flag; an empty list when none match.
            if (TaskTable.Select(i => new { i, task = i.Value }).Where(t => t.task.TaskType == taskMode && t.task.IsFolder == isFoler).Select(t => t.task).Any())
            {
                taskModelList = TaskTable.Select(i => new { i, task = i.Value }).Where(t => t.task.TaskType == taskMode && t.task.IsFolder == isFoler).Select(t => t.task).ToList();
            }
            return taskModelList;
        }
        /// <summary>
        /// 根据任务属性获得当前任务队列
        /// </summary>
        /// <param name="taskMode"></param>
        /// <param name="superiorId"></param>
        /// <param name="locaParentFolderId"></param>
        /// <returns></returns>
        public List<TaskEntity> GetTaskListByFolderId(TaskMode taskMode, long superiorId, long locaParentFolderId)
        {
            var taskModelList = new List<TaskEntity>();
            // All three fields must match exactly: mode, superior id and the local parent folder
            // id.
            if (TaskTable.Select(i => new { i, task = i.Value }).Where(t => t.task.TaskType == taskMode && t.task.TaskSuperiorId == superiorId && t.task.LocaParentFolderId == locaParentFolderId).Select(t => t.task).Any())
            {
                taskModelList = TaskTable.Select(i => new { i, task = i.Value }).Where(t => t.task.TaskType == taskMode && t.task.TaskSuperiorId == superiorId && t.task.LocaParentFolderId == locaParentFolderId).Select(t => t.task).ToList();
            }
            return taskModelList;
        }
        #endregion

        #region  Start
        /// <summary>
        /// 开始任务，并且修改任务状态
        /// </summary>
        /// <param name="taskMode"></param>
        /// <param name="task">任务</param>
        /// <param name="superiorId"> </param>
        public void Start(TaskMode taskMode, TaskEntity task, long superiorId)
        {
            // A non-null task is marked Processing and stored. With null, every task chosen by
            // GetAllTaskByTaskMode is started one by one. No commit is flagged on either path.
            if (task != null)
            {
                task.TaskStatus = TaskStatus.Processing;
                // StartTime is reset on every start, also for a task that was started before.
                task.StartTime = DateTime.Now;
                //自动刷新任务下载Url
                task.DownLoadUrl = task.DownLoadUrl;
                TaskTable[task.TaskId] = task;
            }
            else
            {
                var taskList = GetAllTaskByTaskMode(taskMode, superiorId);
                if (taskList != null)
                {
                    foreach (var item in taskList)
                    {
                        // Each item is non-null, so this call takes the first branch; the 0
                        // superior id passed here is never used.
                        Start(taskMode, item, 0);
                    }
                }
            }
        }
        /// <summary>
        /// 开始任务，并且修改任务状态
        /// </summary>
        /// <param name="taskMode"></param>
        /// <param name="superiorId"> </param>
        public void NewTask(TaskMode taskMode, long superiorId)
        {
            // Same selection as Start with a null task: by superior id when it is positive,
            // otherwise by mode; each entry is reset through NewTask.
            var taskList = GetAllTaskByTaskMode(taskMode, superiorId);
            if (taskList != null)
            {
                foreach (var item in taskList)
                {
                    NewTask(item);
                }
            }
        }
        /// <summary>
        /// 开始任务，并且修改任务状态
        /// </summary>
        /// <param name="task">任务</param>
        public void NewTask(TaskEntity task)
        {
            // Resets status and StartTime and stores the entity; a null task throws
            // NullReferenceException, and no commit is flagged.
            task.TaskStatus = TaskStatus.NewTask;
            task.StartTime = DateTime.Now;
            //自动刷新任务下载Url
            task.DownLoadUrl = task.DownLoadUrl;
            TaskTable[task.TaskId] = task;
        }
        /// <summary>
        /// 开启重传未完成文件上传流程
        /// </summary>
        public void ResRuntartTask()
        {
            // Every task not Pause, Complete or Cancel, including Processing and Failed ones, is
            // reset to NewTask so interrupted transfers run again. Changes are written back to
            // the table.
            var taskLit = TaskTable.Select(i => new { i, task = i.Value }).Where(e => e.task.TaskStatus != TaskStatus.Pause && e.task.TaskStatus != TaskStatus.Complete && e.task.TaskStatus != TaskStatus.Cancel).Select(e => e.task);
            if (taskLit.Any())
            {
                foreach (var task in taskLit.ToList())
                {
                    // Processing and Failed entries are also set back to NewTask here.
                    task.TaskStatus = TaskStatus.NewTask;
                    TaskTable[task.TaskId] = task;
                }
                // The commit is flagged only when at least one entry was reset.
                DBCommit();
            }
        }
        #endregion

        #region  Stop  Failed 

        //停止
        /// <summary>
        /// 停止任务批量
        /// </summary>
        /// <param name="taskMode"></param>
        /// <param name="superiorId"> </param>
        public void Stop(TaskMode taskMode, long superiorId)
        {
            // Completed entries are skipped, so a batch stop never turns a finished task back into
            // a paused one.
            var taskList = GetAllTaskByTaskMode(taskMode, superiorId);
            if (taskList != null)
            {
                foreach (var task in taskList)
                {
                    if (task.TaskStatus != TaskStatus.Complete)
                    {
                        Stop(task);
                    }
                }
            }
        }
        /// <summary>
        /// 停止并且修改任务状态
        /// </summary>
        /// <param name="task">任务</param>
        public void Stop(TaskEntity task)
        {
            // Pause also zeroes Speed and resets StartTime; the change stays in memory until some
            // later call flags a commit.
            task.TaskStatus = TaskStatus.Pause;
            task.StartTime = DateTime.Now;
            task.Speed = 0;
            TaskTable[task.TaskId] = task;
        }

        /// <summary>
        /// 本地暂停直接更新到数据库
        /// </summary>
        /// <param name="task"></param>
        public void LocalPause(TaskEntity task)
        {
            // Unlike Stop, a commit is flagged at once, and StartTime and Speed are left as they
            // were.
            task.TaskStatus = TaskStatus.Pause;
            TaskTable[task.TaskId] = task;
            DBCommit();
        }

        /// <summary>
        /// 失败任务完成
        /// </summary>
        /// <param name="task"></param>
        public void Failed(TaskEntity task)
        {
            // Nothing happens when the TaskId is not in the live table. Received-file tasks are
            // archived to history; others stay live as Failed, where RestartNoPauseTask can later
            // reset them.
            if (TaskTable.Select(i => new { i, task = i.Value }).Where(t => t.task.TaskId == task.TaskId).Select(t => t.task).Any())
            {
                task.TaskStatus = TaskStatus.Failed;
                task.CompleteTime = DateTime.Now;
                TaskTable[task.TaskId] = task;
                if (task.IsReceiveFile)
                {
                    ArchiveTask(task.TaskId);
                }
            }
        }
        /// <summary>
        /// 任务完成
        /// </summary>
        /// <param name="task"></param>
        public void Complete(TaskEntity task)
        {
            // No existence check here: the indexer write that follows ensures the entry exists
            // before ArchiveTask reads it back by id.
            task.Progress = 100;
            task.TaskStatus = TaskStatus.Complete;
            task.CompleteTime = DateTime.Now;
            TaskTable[task.TaskId] = task;
            ArchiveTask(task.TaskId);
        }
        #endregion

        //获取未完成任务
        public int GetTaskByBatch(int batch)
        {
            // Counts entries in the batch that are not Complete; 0 when none match. The filter is
            // scanned once for Any and again for Count.
            var count = 0;
            var lis = TaskTable.Select(i => new { i, task = i.Value }).Where(t => t.task.taskBatch == batch && t.task.TaskStatus != TaskStatus.Complete).Select(t => t.task);
            if (lis.Any())
            {
                count = lis.Count();
            }
            return count;
        }

        /// <summary>
        /// 根据批次拿任务
        /// </summary>
        /// <param name="batch"></param>
        /// <returns></returns>
        public List<TaskEntity> GetTaskByBatchs(long batch)
        {
            // Returns null, not an empty list, when the batch has no unfinished entries.
            var taskLists = TaskTable.Select(i => new { i, task = i.Value }).Where(t => t.task.taskBatch == batch && t.task.TaskStatus != TaskStatus.Complete).Select(t => t.task);
            if (taskLists.Any())
            {
                return taskLists.ToList();
            }
            return null;
        }

        /// <summary>
        /// 更新任务Task
        /// </summary>
        /// <param name="task"></param>
        public void UpdatedTask(TaskEntity task)
        {
            TaskEntity taskResult = null;
            // Only the stored entry is changed: CompleteTime, Speed and Progress are copied from
            // the argument. Nothing is written when the TaskId is not in the live table.
            var lis = TaskTable.Select(i => new { i, task = i.Value }).Where(t => t.task.TaskId == task.TaskId).Select(t => t.task);
            if (lis.Any())
            {
                taskResult = lis.First();
                taskResult.CompleteTime = task.CompleteTime;
                // A stored Cancel status is kept whatever the caller sends. Example: stored
                // Cancel, incoming Processing with Progress 40 gives Cancel with Progress 40.
                if (taskResult.TaskStatus != TaskStatus.Cancel)
                {
                    taskResult.TaskStatus = task.TaskStatus;
                }
                taskResult.Speed = task.Speed;
                taskResult.Progress = task.Progress;
                TaskTable.Replace(taskResult.TaskId, taskResult);
                DBCommit();
            }
        }
        #region Archive
        /// <summary>
        /// 归档任务从当前队列到历史队列
        /// </summary>
        /// <param name="taskId"></param>
        private void ArchiveTask(long taskId)
        {
            // The task is copied to history only if history has no entry with this id; an existing
            // history entry is left untouched.
            if (HistoryTable.Select(i => new { i, task = i.Value }).Where(t => t.task.TaskId == taskId).Select(t => t.task).Count() < 1)
            {
                HistoryTable[taskId] = TaskTable[taskId];
                var taskEntity = HistoryTable[taskId];
                // The history copy is stored with isShow false.
                taskEntity.isShow = false;
                HistoryTable[taskId] = taskEntity;
            }
            // The live entry is deleted whether or not a copy was made, and the commit is flagged.
            TaskTable.Delete(taskId);
            DBCommit();
        }
        #endregion

        #region Webapi use
        /// <summary>
        /// 通过Id获取任务
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public TaskEntity GetTaskByTaskId(long taskId)
        {
            // Returns the first live entry with this TaskId, or null when there is none.
            var taskResult = TaskTable.Select(i => new { i, task = i.Value }).Where(t => t.task.TaskId == taskId).Select(t => t.task);
            if (taskResult.Any())
            {
                return taskResult.First();
            }
            return null;
        }
        /// <summary>
        /// 获取所有的当前任务，不包含文件夹
        /// </summary>
        /// <returns></returns>
        public int GetTaskCount()
        {
            var count = 0;
            // Counts live file entries only; folder entries are left out.
            var taskResults = TaskTable.Select(i => new { i, task = i.Value }).Where(t => !t.task.IsFolder).Select(t => t.task);
            if (taskResults.Any())
            {
                count = taskResults.Count();
            }
            return count;
        }
        /// <summary>
        /// 获取所有的当前任务，不包含文件夹
        /// </summary>
        /// <returns></returns>
        public int GetTaskBySuperiorId(TaskStatus status, long superiorId)
        {
            var count = 0;
            // Counts file entries under the superior that have exactly this status.
            var taskResults = TaskTable.Select(i => new { i, task = i.Value }).Where(t => !t.task.IsFolder && t.task.TaskSuperiorId == superiorId && t.task.TaskStatus == status).Select(t => t.task);
            if (taskResults.Any())
            {
                count = taskResults.Count();
            }
            return count;
        }

        /// <summary>
        /// 根据任务属性列表
        /// </summary>
        /// <param name="taskmode"></param>
        /// <param name="superiorId"> </param>
        /// <returns></returns>
        public List<TaskEntity> GetAllTaskByTaskMode(TaskMode taskmode, long superiorId)
        {
            var taskList = new List<TaskEntity>();
            // A positive superior id selects by superior alone and ignores the mode; zero or
            // negative selects by mode. Example: (Update, 7) returns every child of 7 of any mode,
            // while (Update, 0) returns every Update task.
            if (superiorId > 0)
            {
                taskList = GetAllTaskChildBySuperiorId(superiorId);
            }
            else
            {
                //根据任务类型获取任务列表
                taskList = GetAllTaskChildListByModel(taskmode);
            }
            return taskList;
        }

        /// <summary>
        /// 通过taskId获得历史任务
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public TaskEntity GetHisTask(long taskId)
        {
            // History lookup by TaskId; null when absent.
            var taskResult = HistoryTable.Select(i => new { i, task = i.Value }).Where(t => t.task.TaskId == taskId).Select(t => t.task);
            if (taskResult.Any())
            {
                return taskResult.First();
            }
            return null;
        }
        /// <summary>
        /// 获取所有的当前任务，不包含文件夹
        /// </summary>
        /// <returns></returns>
        public int GetHisTaskCount()
        {
            var count = 0;
            // Counts history file entries, folders left out.
            var hisTaskResults = HistoryTable.Select(i => new { i, task = i.Value }).Where(t => !t.task.IsFolder).Select(t => t.task);
            if (hisTaskResults.Any())
            {
                count = hisTaskResults.Count();
            }
            return count;
        }
        /// <summary>
        /// 获得指定目录下的任务列表即所有子任务列表
        /// </summary>
        /// <returns></returns>
        public List<TaskEntity> GetAllHisTaskChildBySuperiorId(long superiorId)
        {
            var taskChildList = new List<TaskEntity>();
            // History counterpart of GetAllTaskChildBySuperiorId; an empty list when none match.
            if (HistoryTable.Select(i => new { i, task = i.Value }).Where(t => t.task.TaskSuperiorId == superiorId).Select(t => t.task).Any())
            {
                taskChildList = HistoryTable.Select(i => new { i, task = i.Value }).Where(t => t.task.TaskSuperiorId == superiorId).Select(t => t.task).ToList();
            }
            return taskChildList;
        }
        /// <summary>
        /// 获得指定目录下的任务列表即所有子任务列表
        /// </summary>
        /// <returns></returns>
        public List<TaskEntity> GetHisTaskChildBySuperiorId(long superiorId, bool isFolder)
        {
            var taskChildList = new List<TaskEntity>();
            // History entries under the superior whose IsFolder equals the flag.
            if (HistoryTable.Select(i => new { i, task = i.Value }).Where(t => t.task.TaskSuperiorId == superiorId && t.task.IsFolder == isFolder).Select(t => t.task).Any())
            {
                taskChildList = HistoryTable.Select(i => new { i, task = i.Value }).Where(t => t.task.TaskSuperiorId == superiorId && t.task.IsFolder == isFolder).Select(t => t.task).ToList();
            }
            return taskChildList;
        }
        /// <summary>
        /// 根据任务属性获得当前任务队列
        /// </summary>
        /// <param name="taskMode"></param>
        /// <returns></returns>
        public List<TaskEntity> GetAllHisTaskChildListByModel(TaskMode taskMode)
        {
            var taskModelList = new List<TaskEntity>();
            // All history entries of the mode; DeleteHisAllTaskByTaskMode uses this list.
            if (HistoryTable.Select(i => new { i, task = i.Value }).Where(t => t.task.TaskType == taskMode).Select(t => t.task).Any())
            {
                taskModelList = HistoryTable.Select(i => new { i, task = i.Value }).Where(t => t.task.TaskType == taskMode).Select(t => t.task).ToList();
            }
            return taskModelList;
        }
        /// <summary>
        /// 根据任务属性获得当前任务队列
        /// </summary>
        /// <param name="taskMode"></param>
        /// <param name="isFoler"></param>
        /// <returns></returns>
        public List<TaskEntity> GetHisTaskChildListByModel(TaskMode taskMode, bool isFoler)
        {
            var taskModelList = new List<TaskEntity>();
            // History entries of the mode whose IsFolder equals the flag.
            if (HistoryTable.Select(i => new { i, task = i.Value }).Where(t => t.task.TaskType == taskMode && t.task.IsFolder == isFoler).Select(t => t.task).Any())
            {
                taskModelList = HistoryTable.Select(i => new { i, task = i.Value }).Where(t => t.task.TaskType == taskMode && t.task.IsFolder == isFoler).Select(t => t.task).ToList();
            }
            return taskModelList;
        }
        /// <summary>
        /// 根据任务属性获得当前任务队列
        /// </summary>
        /// <param name="taskMode"></param>
        /// <param name="superiorId"></param>
        /// <param name="locaParentFolderId"></param>
        /// <returns></returns>
        public List<TaskEntity> GetHisTaskChildListByFolderId(TaskMode taskMode, long superiorId, long locaParentFolderId)
        {
            var taskModelList = new List<TaskEntity>();
            // History entries matching mode, superior and local parent folder exactly.
            if (HistoryTable.Select(i => new { i, task = i.Value }).Where(t => t.task.TaskType == taskMode && t.task.TaskSuperiorId == superiorId && t.task.LocaParentFolderId == locaParentFolderId).Select(t => t.task).Any())
            {
                taskModelList = HistoryTable.Select(i => new { i, task = i.Value }).Where(t => t.task.TaskType == taskMode && t.task.TaskSuperiorId == superiorId && t.task.LocaParentFolderId == locaParentFolderId).Select(t => t.task).ToList();
            }
            return taskModelList;
        }

        #endregion

        #region Delete Task
        /// <summary>
        /// 删除队列里的单个任务
        /// </summary>
        /// <param name="task"></param>
        public void DeleteTask(TaskEntity task)
        {
            // Removes the live entry only; callers flag the commit themselves.
            TaskTable.Delete(task.TaskId);
        }

        /// <summary>
        /// 删除队列里的单个任务
        /// </summary>
        /// <param name="task"></param>
        public void DeleteHisTask(TaskEntity task)
        {
            // Removes the history entry only; callers flag the commit themselves.
            HistoryTable.Delete(task.TaskId);
        }

        /// <summary>
        /// 删除单个类型所有任务
        /// </summary>
        /// <param name="taskModel"></param>
        public void DeleteHisAllTaskByTaskMode(TaskMode taskModel)
        {
            var list = GetAllHisTaskChildListByModel(taskModel);
            if (list != null && list.Count > 0)
            {
                foreach (var task in list)
                {
                    DeleteHisTask(task);
                }
            }
            // The commit is flagged even when nothing was deleted.
            DBCommit();
        }

        /// <summary>
        /// 删除单个类型所有任务
        /// </summary>
        /// <param name="superiorId"> </param>
        public bool DeleteAllTaskByTaskMode(long superiorId)
        {
            // Deletes live children of the superior. Folders whose subtree has content in history
            // are completed instead, which archives them. Returns false when any folder was kept
            // or history still holds children of the superior.
            var isreturn = true;
            var list = GetAllTaskChildBySuperiorId(superiorId);
            if (list != null && list.Count > 0)
            {
                foreach (var task in list)
                {
                    var isCanDelete = true;
                    // The check looks at history entries under this superior whose parent folder
                    // is this folder's TaskId.
                    if (task.IsFolder && IsExistFile(task.TaskType, task.TaskSuperiorId, task.TaskId))
                    {
                        isCanDelete = false;
                        isreturn = false;
                        Complete(task);//运行中的转化成完成状态
                    }
                    if (isCanDelete)
                    {
                        DeleteTask(task);
                    }
                }
            }
            // Only checked when no folder was kept, since completing a folder already put it in
            // history and set the result to false.
            if (isreturn && GetAllHisTaskChildBySuperiorId(superiorId).Count > 0)
            {
                isreturn = false;
            }
            DBCommit();
            return isreturn;
        }
        /// <summary>
        /// 删除指定目录下所有任务
        /// </summary>
        /// <param name="superiorId"></param>
        public void DeleteAllTaskBySuperiorId(long superiorId)
        {
            // Live children are removed without the folder check (isAll true), then the history
            // children; each step flags a commit and one more is flagged here.
            DeleteTaskBySuperiorId(superiorId, true);
            DeleteAllHisTaskBySuperiorId(superiorId);
            DBCommit();
        }
        /// <summary>
        /// 单个目录内的所有文件清除
        /// </summary>
        /// <param name="taskMode"></param>
        /// <param name="superiorId"></param>
        /// <param name="locaParentFolderId"></param>
        public void DeleteAllTaskByFolder(TaskMode taskModel, long superiorId, long locaParentFolderId)
        {
            // Both tables are cleared below the local folder id; the entry whose TaskId equals
            // that id is not itself removed here.
            var list = GetAllTaskChildBySuperiorId(superiorId);
            if (list != null && list.Count > 0)
            {
                DeleteAllTaskByFolder(list, locaParentFolderId, true);
            }
            var hisList = GetAllHisTaskChildBySuperiorId(superiorId);
            if (hisList != null && hisList.Count > 0)
            {
                DeleteAllTaskByFolder(hisList, locaParentFolderId, false);
            }
        }
        /// <summary>
        /// 单个目录内的所有文件清除
        /// </summary>
        /// <param name="taskMode"></param>
        /// <param name="superiorId"></param>
        /// <param name="locaParentFolderId"></param>
        public void DeleteAllTaskByFolder(List<TaskEntity> taskList, long locaParentFolderId, bool isTask)
        {
            // Goes depth first: a folder child's descendants are deleted before the folder itself.
            // Lookups use the passed-in list, so table deletions do not change it. Example: A (id
            // 10, parent 1, folder) and B (id 11, parent 10); a call with 1 deletes B, then A.
            var tmpList = taskList.FindAll(o => o.LocaParentFolderId == locaParentFolderId);
            if (tmpList != null && tmpList.Count > 0)
            {
                foreach (var task in tmpList)
                {
                    if (task.IsFolder)
                    {
                        DeleteAllTaskByFolder(taskList, task.TaskId, isTask);
                    }
                    if (isTask)
                    {
                        DeleteTask(task);
                    }
                    else
                    {
                        DeleteHisTask(task);
                    }
                }
            }
            // A commit is flagged at each level of the recursion; they merge into one commit on
            // the next timer tick.
            DBCommit();
        }
        /// <summary>
        /// 删除当前已完成任务，有子任务，将父任务归档到完成任务，并删除子任务
        /// </summary>
        /// <param name="superiorId"></param>
        public void DeleteTaskBySuperiorId(long superiorId, bool isAll)
        {
            // With isAll true every live child is deleted; otherwise folders with content in
            // history are completed instead of deleted.
            var list = GetAllTaskChildBySuperiorId(superiorId);
            if (list != null && list.Count > 0)
            {
                if (isAll)
                {
                    foreach (var task in list)
                    {

                        DeleteTask(task);
                    }
                }
                else
                {
                    foreach (var task in list)
                    {
                        //是否是文件夹，就判断是否有子文件，没有的话就可以删除，有不能删除，转化成完成
                        var isCanDelete = true;
                        // The list is filtered by superiorId, so passing the parameter here equals
                        // passing task.TaskSuperiorId as DeleteAllTaskByTaskMode does.
                        if (task.IsFolder && IsExistFile(task.TaskType, superiorId, task.TaskId))
                        {
                            isCanDelete = false;
                            Complete(task);//运行中的转化成完成状态
                        }
                        if (isCanDelete)
                        {
                            DeleteTask(task);
                        }
                    }
                }
            }
            DBCommit();
        }
        /// <summary>
        /// 判断子目录是否存在文件或者文件夹
        /// </summary>
        /// <param name="superiorId"></param>
        /// <param name="locaParentFolderId"></param>
        /// <returns></returns>
        private bool IsExistFile(TaskMode taskMode, long superiorId, long locaParentFolderId)
        {
            var isexistFile = false;
            // Only history entries are searched; a live child in the folder does not count as
            // content.
            var taskList = GetAllHisTaskChildBySuperiorId(superiorId);
            if (taskList != null && taskList.Count > 0)
            {
                isexistFile = IsExistFile(taskList, locaParentFolderId);
            }
            return isexistFile;
        }
        /// <summary>
        /// 判断子目录窜在文件或者文件夹
        /// </summary>
        /// <param name="superiorId"></param>
        /// <param name="locaParentFolderId"></param>
        /// <returns></returns>
        private bool IsExistFile(List<TaskEntity> taskList, long locaParentFolderId)
        {
            var isexistFile = false;
            // Only direct children are checked: any file child, or a folder child with
            // TaskChildNum above 0, gives true. Example: a single empty subfolder (TaskChildNum 0)
            // gives false.
            var tmpList = taskList.FindAll(o => o.LocaParentFolderId == locaParentFolderId);
            if (tmpList != null && tmpList.Count > 0)
            {
                foreach (var task in tmpList)
                {
                    if (task.TaskChildNum > 0 || !task.IsFolder)
                    {
                        isexistFile = true;
                        break;
                    }
                }
            }
            return isexistFile;
        }

        /// <summary>
        /// 删除Superior目录下的所有历史任务
        /// </summary>
        /// <param name="superiorId"></param>
        public void DeleteAllHisTaskBySuperiorId(long superiorId)
        {
            // Removes every history entry under the superior and flags the commit, even when there
            // were none.
            var list = GetAllHisTaskChildBySuperiorId(superiorId);
            if (list != null && list.Count > 0)
            {
                foreach (var task in list)
                {

                    DeleteHisTask(task);
                }
            }
            DBCommit();
        }
        #endregion

        #region Dispose
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="databaseName"></param>
        private TaskChildRecord(string databaseName)
        {
            // Private so that CreateInstance, which validates the path and creates the directory,
            // is the only way in; the file is opened and both tables opened before the timer
            // starts.
            _database = STSdb.FromFile(databaseName);
            TaskTable = _database.OpenXTable<Int64, TaskEntity>(TaskTableName);
            HistoryTable = _database.OpenXTable<Int64, TaskEntity>(HistoryTableName);
            // The handler is attached before Start, so the first tick already commits pending
            // changes.
            listenerCommitChildTask.Elapsed += new System.Timers.ElapsedEventHandler(ListenerCommitTask_Elapsed);
            listenerCommitChildTask.Interval = 2000;
            listenerCommitChildTask.AutoReset = true;
            listenerCommitChildTask.Start();
        }
        /// <summary>
        /// 创建文档库实例
        /// </summary>
        /// <returns></returns>
        public static TaskChildRecord CreateInstance(string databaseName)
        {
            // Null, empty or whitespace-only names throw ArgumentNullException.
            if (string.IsNullOrWhiteSpace(databaseName))
            {
                throw new ArgumentNullException("databaseName");
            }
            // A bare file name has an empty directory part, so nothing is created and the file
            // goes in the current directory.
            var directory = Path.GetDirectoryName(databaseName);
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            var taskRecord = new TaskChildRecord(databaseName);
            return taskRecord;
        }

        /// <summary>
        /// Only raises the flag; the real commit happens on the next timer tick, up to about 2
        /// seconds later, or in Close. Several calls before a tick merge into one commit.
        /// </summary>
        public void DBCommit(bool isDisableListener = false)
        {
            _isCommit = true;
            _isDisableListener = isDisableListener;

        }
        private void ListenerCommitTask_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The timer is stopped while the handler runs, so a slow commit does not overlap a
            // later tick on another thread-pool thread.
            listenerCommitChildTask.Stop();
            try
            {
                lock (lockObj)
                {
                    if (_isCommit && !_isClosed)
                    {
                        // The flag is cleared before committing, so a DBCommit made during the
                        // commit raises it again for the next tick. If Commit throws, the
                        // exception is caught and the flag stays cleared.
                        _isCommit = false;
                        _database.Commit();
                    }
                }
            }
            catch (Exception)
            {
            }
            // Restarted after every tick, whether or not the commit succeeded.
            listenerCommitChildTask.Start();
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void Close()
        {
            // Changes still pending from DBCommit are committed under lockObj before the engine
            // is closed and _isClosed is set.
            lock (lockObj)
            {
                if (_isCommit && !_isClosed)
                {
                    _isCommit = false;
                    _database.Commit();
                }
                // After closing, _isClosed makes later timer ticks skip the commit; the timer
                // itself keeps running.
                _database.Close();
                _isClosed = true;
            }
        }
        #endregion

        #endregion

    }
}
