/*
 * Schedules uploads and downloads on the thread pool. StartTask hands Schedule to a worker, and
 * Schedule does its work under one lock. On its first run it resumes leftover tasks and starts a
 * watcher timer for online-edit files. It then fills free slots in the normal queue for the
 * requested direction, then the offline queue, then starts the online-edit tasks. A task's free
 * slot is MyCache.TransferringTaskQueenNo minus the running count FileServiceLogic reports, minus
 * _pending, which counts tasks handed to the pool whose worker has not begun yet. Upload passes
 * also build server folder trees for folder uploads and start the background full-MD5 worker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.repository;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.core;

namespace ixvatro.torvenex.winform.component
{
    /// <summary>
    /// 传输调度：各列表把任务写入本地任务库并发出"加入队列/任务完成"通知后，按并发数
    /// （MyCache.TransferringTaskQueenNo）取出等待中的任务，在线程池中上传（UploadLocaCheck）或下载（DownLoadCommand）；
    /// 只有快速 MD5 的大文件由后台补算完整 MD5，分块上传的最后一块要等它。
    /// </summary>
    public static class DownloadUploadTaskManage
    {
        /// <summary>
        /// Held for all of Schedule, so concurrent StartTask calls cannot compute free slots and
        /// fetch waiting tasks at the same time.
        /// </summary>
        private static readonly object _lock = new object();
        // 已交给线程池、还没进 UploadLocaCheck/DownLoadCommand 的任务数：普通上传、普通下载、离线上传、离线下载
        private static readonly int[] _pending = new int[4];
        /// <summary>
        /// Set to 1 while a CalculationMd5 worker runs, and changed only through Interlocked, so at
        /// most one such worker exists.
        /// </summary>
        private static int _md5Running;
        /// <summary>
        /// Becomes true on the first Schedule call, which makes the resume of leftover tasks and
        /// the creation of the timer happen once per process.
        /// </summary>
        private static bool _restarted;
        /// <summary>
        /// Held in a static field so the timer stays referenced. It calls InteractWatch every 3000
        /// ms, starting 3000 ms after the first Schedule.
        /// </summary>
        private static Timer _interactWatch;
        /// <summary>
        /// Set to 1 during an InteractWatch pass, so a timer tick that overlaps a slow pass returns
        /// immediately instead of checking the same files twice.
        /// </summary>
        private static int _watching;

        /// <summary>
        /// 开始等待中的任务：普通任务（全部停止时不开始）、离线编辑任务、在线编辑任务（在线程池中，不占界面线程）
        /// </summary>
        public static void StartTask(TaskMode mode)
        {
            // The caller's thread, often the UI, never waits for scheduling. An exception from
            // Schedule is only logged and is not rethrown.
            ThreadPool.QueueUserWorkItem(o =>
            {
                try
                {
                    Schedule(mode);
                }
                catch (Exception ex)
                {
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "DownloadUploadTaskManage_StartTask", ex.Message + ex.StackTrace);
                }
            });
        }

        private static void Schedule(TaskMode mode)
        {
            // Any mode other than Upload picks the download queue, counters and running counts
            // below.
            bool up = mode == TaskMode.Upload;
            lock (_lock)
            {
                if (!_restarted)
                {
                    // 上次运行留下的未完成任务（未暂停、未取消）重新开始
                    _restarted = true;
                    MyCache.GetUploadTasks().ResRuntartTask();
                    MyCache.GetDownTasks().ResRuntartTask();
                    _interactWatch = new Timer(o => InteractWatch(), null, 3000, 3000);
                }
                // The stop flags hold back only the normal queue and folder uploads. Offline and
                // online-edit tasks below are started even when a direction is stopped.
                if (!(up ? MyCache.upLoadStop : MyCache.downloadStop))
                {
                    if (up)
                    {
                        StartFolders();
                    }
                    // Counter index 0 is normal upload, 1 normal download, 2 offline upload and 3
                    // offline download. For indexes 2 and 3, GetTaskList is called with true.
                    Start(up ? MyCache.GetUploadTasks() : MyCache.GetDownTasks(), mode, up ? 0 : 1,
                        up ? FileServiceLogic.UpTransferringQueenNo : FileServiceLogic.DownTransferringQueenNo);
                }
                Start(MyCache.GetOfflineTaskRecord(), mode, up ? 2 : 3,
                    up ? FileServiceLogic.UpTransferringOfflineQueenNo : FileServiceLogic.DownTransferringOfflineQueenNo);
                TaskQueue edit = MyCache.GetOnlineEditTasks();
                // Online-edit tasks bypass the slot check and the pending counters, so Run
                // receives a null counter.
                List<TaskEntity> interact = edit.GetInteractTaskByType(mode);
                if (interact != null)
                {
                    foreach (TaskEntity task in interact)
                    {
                        Run(edit, task, null);
                    }
                }
            }
            if (up)
            {
                // Called outside the lock. It returns at once if an MD5 worker is already running.
                CalculationMd5();
            }
        }

        /// <summary>
        /// counter selects the _pending slot, and running is the in-progress count for this queue.
        /// </summary>
        private static void Start(TaskQueue queue, TaskMode mode, int counter, int running)
        {
            // Example: a limit of 3 with 1 running and 1 pending gives free = 1, so at most one
            // waiting task is fetched. If free is zero or negative, nothing is fetched.
            int free = MyCache.TransferringTaskQueenNo - running - _pending[counter];
            List<TaskEntity> tasks = free > 0 ? queue.GetTaskList(mode, counter >= 2, free) : null;
            if (tasks == null)
            {
                return;
            }
            foreach (TaskEntity task in tasks)
            {
                // Incremented before the task reaches the pool, so the next scheduling pass
                // already counts it even though its worker has not started.
                Interlocked.Increment(ref _pending[counter]);
                Run(queue, task, counter);
            }
        }

        /// <summary>
        /// 文件夹上传：先在服务器上建好整棵文件夹树（sc/tree/folder），各子任务取得所在文件夹的云端 id，
        /// 再按并发数上传各文件夹任务的子文件（子任务记录）
        /// </summary>
        private static void StartFolders()
        {
            TaskQueue uploads = MyCache.GetUploadTasks();
            TaskChildRecord children = MyCache.GetTaskChildRecord();
            // The tree for each folder is created on the server first. On failure, the message is
            // stored in ComErr, the folder is marked failed, and it is not started.
            foreach (TaskEntity folder in uploads.GetFolderTaskList(TaskMode.Upload))
            {
                try
                {
                    // Every child record under this folder is passed in, so CreateTree can give
                    // all of them server ids.
                    CreateTree(folder, children.GetAllTaskChildBySuperiorId(folder.TaskId));
                    folder.AnalyStatus = false;
                }
                catch (Exception ex)
                {
                    folder.ComErr = ex.Message;
                    uploads.Failed(folder);
                    continue;
                }
                uploads.Start(folder);
            }
            // 上次未传完的文件夹（树已建好）
            List<TaskEntity> waiting = uploads.GetTaskList(TaskMode.Upload, false, int.MaxValue);
            if (waiting != null)
            {
                foreach (TaskEntity folder in waiting.Where(t => t.IsFolder))
                {
                    uploads.Start(folder);
                }
            }
            foreach (TaskEntity folder in uploads.GetFolderTask(TaskMode.Upload, false))
            {
                // Recomputed for each folder because the previous folder's children raised
                // _pending[0]. Example: limit 3 with nothing running lets the first folder queue 3
                // new children; free then becomes 0 and the loop stops, leaving later folders for
                // another pass.
                int free = MyCache.TransferringTaskQueenNo - FileServiceLogic.UpTransferringQueenNo - _pending[0];
                if (free <= 0)
                {
                    break;
                }
                // Only children still NewTask are taken, at most free of them. children.Start
                // marks each one under its folder before it is queued.
                foreach (TaskEntity child in children.GetTaskChildByRunNum(folder.TaskId, int.MaxValue).Where(t => t.TaskStatus == TaskStatus.NewTask).Take(free))
                {
                    children.Start(TaskMode.Upload, child, folder.TaskId);
                    Interlocked.Increment(ref _pending[0]);
                    // The child goes straight to a worker and counts against the normal upload
                    // counter.
                    Queue(child, 0);
                }
            }
            // The status changes of all child records are committed once, after every folder has
            // been handled.
            children.DBCommit(false);
        }

        private static void CreateTree(TaskEntity folder, List<TaskEntity> all)
        {
            // The recursive lambda needs node declared first. Each node holds a local id and a
            // name, and its children are the folder entries in all whose LocaParentFolderId equals
            // that id. Files never enter the tree.
            Func<long, string, Children> node = null;
            node = (id, name) => new Children { name = name, localId = id, children = all.Where(t => t.IsFolder && t.LocaParentFolderId == id).Select(t => node(t.TaskId, t.FileName)).ToList() };
            // The server reply is read as the same tree with a fileId filled in on each node.
            CreateFolderParamEx tree = new FileService().CreateTreeFolder(new CreateFolderParamEx
            {
                type = DtoConverter.ToFileType(folder.FileType),
                parentId = folder.ParentFolderId,
                taskChildNum = folder.TaskChildNum,
                treeNode = node(folder.TaskId, folder.FileName)
            });
            // Maps each local id in the returned tree to its server fileId.
            Dictionary<long, long> ids = new Dictionary<long, long>();
            Action<Children> walk = null;
            walk = c =>
            {
                ids[c.localId] = c.fileId;
                if (c.children != null)
                {
                    c.children.ForEach(walk);
                }
            };
            // The walk covers the root and every nested folder.
            walk(tree.treeNode);
            // The folder gets the server id of its root node.
            folder.FileId = ids[folder.TaskId];
            foreach (TaskEntity t in all)
            {
                // Each entry's ParentFolderId becomes the server id of its local parent, and
                // folder entries also get their own FileId. A parent id missing from the reply
                // throws KeyNotFoundException, which StartFolders records as a failed folder.
                t.ParentFolderId = ids[t.LocaParentFolderId];
                if (t.IsFolder)
                {
                    t.FileId = ids[t.TaskId];
                }
            }
        }

        private static void Run(TaskQueue queue, TaskEntity task, int? counter)
        {
            // The task is marked started in its own queue before a worker is queued for it.
            queue.Start(task);
            Queue(task, counter);
        }

        private static void Queue(TaskEntity task, int? counter)
        {
            // The logic instance is fetched on the scheduling thread. Upload or download is then
            // chosen from task.TaskType, not from the queue it came from.
            FileServiceLogic logic = FileServiceLogic.CIFileServiceLogic();
            ThreadPool.QueueUserWorkItem(o =>
            {
                if (counter != null)
                {
                    // The pending count is released as the worker begins, so from then on the task
                    // no longer holds a _pending slot.
                    Interlocked.Decrement(ref _pending[counter.Value]);
                }
                if (task.TaskType == TaskMode.Upload)
                {
                    logic.UploadLocaCheck(task);
                }
                else
                {
                    logic.DownLoadCommand(task);
                }
            });
        }

        /// <summary>
        /// 大文件（只有 QMD5）的完整 MD5：有上传在进行时后台逐个补算，写在任务库中那条任务上（上传中的任务即是它，最后一块等的就是它）；
        /// 因等它而失败（errorProcessing）的任务算好后重新开始
        /// </summary>
        public static void CalculationMd5()
        {
            // The first caller changes 0 to 1. Later callers return until the finally block resets
            // the flag.
            if (Interlocked.CompareExchange(ref _md5Running, 1, 0) != 0)
            {
                return;
            }
            ThreadPool.QueueUserWorkItem(o =>
            {
                bool restart = false;
                try
                {
                    TaskQueue queue = MyCache.GetUploadTasks();
                    // 上传进行中时（标记在 UploadLocaCheck 里才打上）每秒再查
                    while (true)
                    {
                        // Fetches one task still needing its full MD5 at a time.
                        List<TaskEntity> tasks = queue.GetTaskByCalculationMd5(TaskMode.Upload, 1);
                        if (tasks == null || tasks.Count == 0)
                        {
                            // When no task needs a hash, the worker polls every second while
                            // uploads are running or pending, and exits once both counts are zero.
                            if (FileServiceLogic.UpTransferringQueenNo + _pending[0] <= 0)
                            {
                                break;
                            }
                            Thread.Sleep(1000);
                            continue;
                        }
                        TaskEntity task = tasks[0];
                        // The full hash is written onto the task and its flag is cleared. A task
                        // that failed with errorProcessing goes back to NewTask, and each task is
                        // committed on its own.
                        FileHelper.GetSuperiorFileMd5(task);
                        task.IsCalculationMd5 = false;
                        if (task.TaskStatus == TaskStatus.Failed && task.ErrStatusCode == "errorProcessing")
                        {
                            task.TaskStatus = TaskStatus.NewTask;
                            restart = true;
                        }
                        queue.Commit(false);
                    }
                }
                finally
                {
                    Interlocked.Exchange(ref _md5Running, 0);
                }
                // The restart runs after the flag is cleared, so the Schedule it triggers can
                // start a new MD5 worker.
                if (restart)
                {
                    StartTask(TaskMode.Upload);
                }
            });
        }

        /// <summary>
        /// 在线编辑：已下载并打开的文件，关闭（不再有打开的句柄）且保存过时作为新版本上传（上传完成时解锁）；
        /// 打开过又未改动就关闭时解锁
        /// </summary>
        public static void InteractWatch()
        {
            if (Interlocked.CompareExchange(ref _watching, 1, 0) != 0)
            {
                return;
            }
            try
            {
                TaskQueue edit = MyCache.GetOnlineEditTasks();
                // A null list means there is nothing to watch this tick.
                List<TaskEntity> tasks = edit.GetNewInteractTaskByFolderId();
                if (tasks == null)
                {
                    return;
                }
                // Only online-edit download tasks still Processing are checked.
                foreach (TaskEntity task in tasks.Where(t => t.TaskType == TaskMode.Download && t.TaskStatus == TaskStatus.Processing))
                {
                    // The path is plain concatenation, so LocalPath must already end with a
                    // separator. A missing file is skipped and checked again next tick.
                    string path = task.LocalPath + task.LocalFileName;
                    if (!System.IO.File.Exists(path))
                    {
                        continue;
                    }
                    // While any handle is open, HandleCk records that the file was opened and the
                    // task waits for the next tick.
                    if (CheckFileHandle.GetFileOpenHandleByFilePath(path))
                    {
                        task.HandleCk = true;
                        continue;
                    }
                    System.IO.FileInfo local = new System.IO.FileInfo(path);
                    // A last write time that differs from the one stored for the downloaded file
                    // counts as saved.
                    bool changed = local.LastWriteTime != task.LocalFileLastUpdateDate;
                    // A file that is unchanged and was never seen open is left for a later tick.
                    if (!changed && !task.HandleCk)
                    {
                        continue;
                    }
                    // The edit task is removed first, so each closed file is handled once. If it
                    // was saved, a new-version upload is queued as WaitToTransmit and scheduled.
                    // If it was only opened, the file is unlocked on the server.
                    edit.Delete(task);
                    if (changed)
                    {
                        FileTransmissionTask.CIFileTransmissionTask().AddInteractUploadTask(task.FileId, task.ParentFolderId, task.Version, task.FileName, task.FileType, local, 0, task.ShareId, TaskStatus.WaitToTransmit);
                        StartTask(TaskMode.Upload);
                    }
                    else
                    {
                        new FileService().FileLock("un", task.FileId, DtoConverter.ToFileType(task.FileType), ixvatro.torvenex.domain.DomainCache.ActivationBossModel);
                    }
                }
            }
            catch (Exception ex)
            {
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "DownloadUploadTaskManage_InteractWatch", ex.Message);
            }
            finally
            {
                Interlocked.Exchange(ref _watching, 0);
            }
        }
    }
}
