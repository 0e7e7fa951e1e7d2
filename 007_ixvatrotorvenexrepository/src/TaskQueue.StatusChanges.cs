/*
 * Keeps the lifecycle state of task entries in TaskTable, keyed by TaskId: it updates, inserts,
 * starts, pauses, cancels, deletes, completes and fails tasks, and finds tasks by file or batch.
 * Each lookup is a LINQ query over TaskTable that reads each pair's Value and filters on TaskId,
 * on FileId with the Isinteract and IsOfflineEidt flags, on TaskType or on taskBatch. Most
 * mutators write the entry back through the indexer or Replace and then call Commit(false).
 * Completion and some failure paths call ArchiveTask or ThArchiveTask after the write.
 */
using System;
using System.Linq;
using ixvatro.torvenex.repository.model;

namespace ixvatro.torvenex.repository
{
    public partial class TaskQueue
    {
        #region 新增/更新/修改

        /// <summary>
        /// 修改任务
        /// </summary>
        /// <param name="task"></param>
        public void UpdatedTask(TaskEntity task)
        {
            TaskEntity taskEntry = null;
            // The query is deferred, so Any and First below each run it again over TaskTable.
            var tasks = from i in TaskTable
                        select new { i, taskEntry = i.Value } into t
                        where t.taskEntry.TaskId == task.TaskId
                        select t.taskEntry;
            if (tasks.Any())
            {
                taskEntry = tasks.First();
                // CompleteTime, Speed and Progress are copied whatever the stored status is; only
                // TaskStatus is guarded.
                taskEntry.CompleteTime = task.CompleteTime;
                /* 取消中不能操作 */
                if (taskEntry.TaskStatus != TaskStatus.Cancel)
                {
                    // If the stored entry is Cancel and the incoming task says Processing, the
                    // entry stays Cancel but still takes the new speed and progress.
                    taskEntry.TaskStatus = task.TaskStatus;

                }

                taskEntry.Speed = task.Speed;
                taskEntry.Progress = task.Progress;
                // The stored object, not the incoming one, is written back, so fields not copied
                // above keep their stored values.
                TaskTable.Replace(taskEntry.TaskId, taskEntry);
                Commit(false);
            }
        }

        public void InsertNormalNewTask(TaskEntity task)
        {
            // The indexer adds the task or overwrites any entry with the same TaskId.
            TaskTable[task.TaskId] = task;
        }

        /// <summary>
        /// 新增新任务--对话围观
        /// 因为可以多次对话时候围观别人的对话
        /// 不需要重新更新任务从时间，
        /// 只需要吧原有的对话时间状态修改为新的对话时间状态
        /// isinteract-->true
        /// 之前不是对话任务操作围观
        /// isinteract-->false
        /// </summary>
        /// <param name="task"></param>
        public void InsertIsinteractNewTask(TaskEntity task)
        {
            // Matching is by FileId plus the Isinteract and IsOfflineEidt flags, not by TaskId, so
            // one entry is reused per file and mode.
            TaskEntity taskEntry = null;
            //所有对话的任务
            var tasks = from i in TaskTable
                select new {i, taskEntry = i.Value} into t
                where t.taskEntry.FileId == task.FileId && t.taskEntry.Isinteract == task.Isinteract && t.taskEntry.IsOfflineEidt == task.IsOfflineEidt
                select t.taskEntry;
            if (tasks.Any())
            {
                taskEntry = tasks.First();
                InitNewTask(task, taskEntry);
                // The match is stored back under its own TaskId, so the incoming task's TaskId is
                // not used as a key on this path.
                TaskTable.Replace(taskEntry.TaskId , taskEntry);
            }
            else
            {
                // With no match, the task is added under its own TaskId.
                TaskTable[task.TaskId] = task;
            }
            // Commit runs on both branches.
            Commit(false);
        }

        

        /// <summary>
        /// 开始
        /// </summary>
        /// <param name="task"></param>
        public void Start(TaskEntity task)
        {
            task.TaskStatus = TaskStatus.Processing;
            task.StartTime = DateTime.Now;
            task.DownLoadUrl = task.DownLoadUrl;
            // Only Download and Upload set OfflineStatus; any other TaskType keeps its current
            // value.
            if (task.TaskType == TaskMode.Download)
            {
                task.OfflineStatus = OfflineStatus.OfflineDownloading;
            }
            if (task.TaskType == TaskMode.Upload)
            {
                task.OfflineStatus = OfflineStatus.OfflineUploading;
            }
            /*增加*/
            if (!task.Isinteract)
            {
                // Non-interactive tasks get Priority 15 on every start; interactive tasks keep the
                // priority they have.
                task.Priority = 15;
            }
            TaskTable[task.TaskId] = task;
            Commit(false);
        }

        /// <summary>
        /// 结束
        /// </summary>
        /// <param name="task"></param>
        public void Stop(TaskMode taskMolde, TaskEntity task)
        {
            if (task != null)
            {
                task.TaskStatus = TaskStatus.Pause;
                // StartTime is reset on pause as well as on start.
                task.StartTime = DateTime.Now;
                task.Speed = 0;
                TaskTable[task.TaskId] = task;
                Commit(false);//更改内存数据库中的数据
            }
            else
            {
                // A null task means pause every task of this mode: each one goes back through this
                // method with a non-null task and is committed on its own.
                var tasks = GetAllTaskByTaskMode(taskMolde);
                if (tasks != null)
                {
                    foreach (var twcs in tasks)
                    {
                        Stop(taskMolde, twcs);
                    }
                }
            }
        }

        /// <summary>
        /// 取消某一个任务
        /// </summary>
        /// <param name="taskModel"></param>
        /// <param name="task"></param>
        public void CancelTask(TaskMode taskModel, TaskEntity task)
        {
            if (task != null)
            {
                task.TaskStatus = TaskStatus.Cancel;
                task.StartTime = DateTime.Now;
                task.Speed = 0;
                TaskTable[task.TaskId] = task;
                Commit(false);
            }
            else
            {
                // The bulk cancel skips interactive, offline-edit and repair tasks of the mode.
                var tasks = from i in TaskTable
                            select new { i, taskTmp = i.Value } into t
                            where t.taskTmp.TaskType == taskModel && t.taskTmp.Isinteract == false && t.taskTmp.IsOfflineEidt == false && t.taskTmp.Repaire==false
                            select t.taskTmp;
                if (tasks.Any())
                {
                    foreach (var t in tasks)
                    {
                        // Entries are changed in place on the stored objects rather than
                        // reassigned through the indexer, and ComErr is cleared.
                        t.TaskStatus = TaskStatus.Cancel;
                        t.ComErr = string.Empty;              
                    }
                }
            }
        }


        public void ALLStopTask(TaskMode taskModel)
        {
            // Every task of the mode that is not Complete or Cancel becomes Pause, including tasks
            // already Failed or Paused.
            var tasks = from i in TaskTable
                        select new { i, task = i.Value } into t
                        where t.task.TaskType == taskModel && t.task.TaskStatus!=TaskStatus.Complete && t.task.TaskStatus !=TaskStatus.Cancel
                        select t.task;
            if (tasks.Any())
            {
                foreach (var t in tasks)
                {
                    t.TaskStatus = TaskStatus.Pause;
                    t.ComErr = string.Empty; 
                }
            }
        }
        #endregion

        #region 删除

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="task"></param>
        public void Delete(TaskMode taskMolde, TaskEntity task)
        {
            if (task != null)
            {
                TaskTable.Delete(task.TaskId);
            }
            else
            {
                // A null task deletes every task of the mode, one recursive call each; this
                // overload does not call Commit.
                var tasks = GetAllTaskByTaskMode(taskMolde);
                if (tasks != null)
                {
                    foreach (var twcs in tasks)
                    {
                        Delete(taskMolde, twcs);//递归
                    }
                }
            }
        }

        public void Delete(TaskEntity task)
        {
            // A null task does nothing; any exception from Delete or Commit is swallowed.
            try
            {
                if (task != null)
                {
                    TaskTable.Delete(task.TaskId);
                    Commit(false);
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// 完成任务
        /// </summary>
        /// <param name="task"></param>
        public void Complete(TaskEntity task)
        {
            task.Progress = 100;
            task.TaskStatus = TaskStatus.Complete;
            // OfflineStatus is set only for offline-edit tasks here, unlike CompleteEx.
            if (task.IsOfflineEidt)
            {
                if (task.TaskType == TaskMode.Download)
                {
                    task.OfflineStatus = OfflineStatus.OfflineDownloadCompleted;
                }
                if (task.TaskType == TaskMode.Upload)
                {
                    task.OfflineStatus = OfflineStatus.OfflineUploadCompleted;
                }
            }
            task.CompleteTime = DateTime.Now;
            TaskTable[task.TaskId] = task;
            Commit(false);
            // Archiving runs after the commit, so the Complete state is written first.
            ArchiveTask(task.TaskId);
        }

        public void CompleteEx(TaskEntity task)
        {
            task.Progress = 100;
            task.TaskStatus = TaskStatus.Complete;
            // OfflineStatus is set for every Download or Upload task; no archive step follows.
            if (task.TaskType == TaskMode.Download)
            {
                task.OfflineStatus = OfflineStatus.OfflineDownloadCompleted;
            }
            if (task.TaskType == TaskMode.Upload)
            {
                task.OfflineStatus = OfflineStatus.OfflineUploadCompleted;
            }
            task.CompleteTime = DateTime.Now;
            TaskTable[task.TaskId] = task;
            Commit(false);
        }

        /// <summary>
        /// 查找批次中有几个未完成的任务
        /// </summary>
        /// <param name="batch"></param>
        /// <returns></returns>
        public int GetTaskByBatch(int batch)
        {
            int num = 0;
            // Paused, failed and cancelled tasks all count as unfinished. Example: a batch of 3
            // with one Complete and one Failed returns 2.
            var tasks = from i in TaskTable
                        select new { i, taskEntry = i.Value } into t
                        where t.taskEntry.taskBatch == batch && t.taskEntry.TaskStatus != TaskStatus.Complete
                        select t.taskEntry;
            if (tasks.Any())
            {
                // With no matches the count stays 0.
                num = tasks.Count();
            }

            return num;
        }


        /// <summary>
        /// 完成任务
        /// </summary>
        /// <param name="task"></param>
        public void ThComplete(TaskEntity task)
        {
            // Progress is left as it is, and archiving is keyed by FileId and TaskId.
            task.TaskStatus = TaskStatus.Complete;
            task.CompleteTime = DateTime.Now;
            TaskTable[task.TaskId] = task;
            Commit(false);
            ThArchiveTask(task.FileId, task.TaskId);
        }

        /// <summary>
        /// 任务失败
        /// </summary>
        /// <param name="task"></param>
        public void Failed(TaskEntity task)
        {
            var tasks = from i in TaskTable
                        select new { i, taskEntry = i.Value } into t
                        where t.taskEntry.TaskId == task.TaskId
                        select t.taskEntry;
            // Nothing happens unless an entry with this TaskId already exists; the passed object,
            // not the stored one, is then written.
            if (tasks.Any())
            {
                if (!task.Isinteract)
                {
                    task.TaskStatus = TaskStatus.Failed;
                    task.CompleteTime = DateTime.Now;
                    TaskTable[task.TaskId] = task;
                    // A non-interactive failure is archived only for received files.
                    if (task.IsReceiveFile)
                    {
                        ArchiveTask(task.TaskId);
                    }
                }
                else
                {
                    // An interactive failure is committed but not archived.
                    task.TaskStatus = TaskStatus.Failed;
                    task.CompleteTime = DateTime.Now;
                    TaskTable[task.TaskId] = task;
                    Commit(false);
                }

            }
        }

        public void FailedIsinteract(TaskEntity task)
        {
            task.TaskStatus = TaskStatus.Failed;
            task.CompleteTime = DateTime.Now;
            TaskTable[task.TaskId] = task;
            // It always archives, with no Commit call before it.
            ArchiveTask(task.TaskId);
        }

        public void IsinteractFiled(TaskEntity task)
        {
            task.TaskStatus = TaskStatus.Failed;
            task.CompleteTime = DateTime.Now;
            TaskTable[task.TaskId] = task;
            Commit(false);
        }

        /// <summary>
        /// A local failure marks the task Pause rather than Failed, so it can be resumed.
        /// </summary>
        public void LocalFailed(TaskEntity task)
        {
            task.TaskStatus = TaskStatus.Pause;
            TaskTable[task.TaskId] = task;
            Commit(false);
        }



        /// <summary>
        /// 当用户结束对话的时候清楚所有围观对话任务列表
        /// </summary>
        public void DeleteALLInteractTask()
        {
            // Only interactive Download tasks are removed; interactive uploads stay.
            var tasks = from i in TaskTable
                        select new { i, taskEntry = i.Value } into t
                        where t.taskEntry.Isinteract == true && t.taskEntry.TaskType==TaskMode.Download
                        select t.taskEntry;
 
            if (tasks.Any())
            {
                foreach (var t in tasks)
                {
                    TaskTable.Delete(t.TaskId);
                }
                // Commit runs once after all deletions, and only when something matched.
                Commit(false);
            }
        }


        #endregion

        #region 查找

        /// <summary>
        /// Uses the same FileId plus flags key as InsertIsinteractNewTask, so it finds the entry
        /// that method reuses; it returns null when there is none.
        /// </summary>
        public TaskEntity GetTaskByFileId(long fileId,bool isinteract,bool isOfflineEidt)
        {
            var tasks = from i in TaskTable
                        select new { i, taskEntry = i.Value } into t
                        where t.taskEntry.FileId == fileId && t.taskEntry.Isinteract == isinteract&&t.taskEntry.IsOfflineEidt == isOfflineEidt
                        select t.taskEntry;
            if (tasks.Any())
            {
                 return tasks.First();
            }
            return null;
        }


        #endregion
    }
}
