/*
 * Runs file transfers for task-queue entries and fetches the user's avatar image. An upload enters
 * at UploadLocaCheck, which validates and hashes the local file. Upload then picks one of three
 * routes: no bytes sent when the server already holds the content, one request for small files, or
 * ChunkedUpload, which sends blocks through UploadBlockStart and ChunkedUploadAppend, resizes each
 * block from the previous one's timing and keeps a per-task file of block MD5s whose digest goes
 * with the last block. A download enters at DownLoadCommand, where DownloadFile fills a resumable
 * ".cache" file over HTTP that is then renamed into place. All paths share static running-transfer
 * counters, changed only through IncrementQueen and DecrementQueen, and read MyCache stop flags
 * and task stores, choosing a store per task from its offline-edit, interactive and parent-task
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using NLog;
using ixvatro.component;
using ixvatro.component.crypto;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.domain.model.status;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.repository.model;
using NLog.Internal;
using ixvatro.torvenex.winform.component;
using System.Linq;
using RestSharp;
using TaskStatus = ixvatro.torvenex.repository.model.TaskStatus;
using Telerik.WinControls.UI;

namespace ixvatro.torvenex.winform.core
{
    /// <summary>
    /// Singleton with a private constructor, so the instance fields below, such as the current
    /// block size and the avatar path, are shared by every caller of CIFileServiceLogic.
    /// </summary>
    public class FileServiceLogic
    {
        /// <summary>
        /// Source name passed to LogHelper for the error entries this class writes.
        /// </summary>
        private static string _ModuleName = "FileServiceLogicModule";
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Running-transfer counters, one each for ordinary uploads, ordinary downloads,
        /// offline-edit uploads and offline-edit downloads. They change only with Interlocked in
        /// IncrementQueen and DecrementQueen, and DecrementQueen compares them with
        /// MyCache.TransferringTaskQueenNo to decide whether to raise a completion event.
        /// Interactive, repair and received-file transfers are not counted.
        /// </summary>
        public static int UpTransferringQueenNo = 0;
        public static int DownTransferringQueenNo = 0;
        public static int UpTransferringOfflineQueenNo = 0;
        public static int DownTransferringOfflineQueenNo = 0;
        public static object lockObj = new object();
        /// <summary>
        /// Lazily created single instance; lockHelper guards its creation.
        /// </summary>
        private static FileServiceLogic _instance = null;
        private static readonly Object lockHelper = new Object();
        /// <summary>
        /// InteractEvent is raised after an interactive transfer changes state; InteracPaseEvent
        /// receives an interactive task that ended with a permission, deleted-folder or
        /// version-conflict error; UpdatedUserIconEvent receives the avatar path when its download
        /// completes.
        /// </summary>
        public event PelrafenDelegate.InteractHandler InteractEvent;
        public event PelrafenDelegate.TaskPauseHandler InteracPaseEvent;
        public event PelrafenDelegate.UpdatedUserIconHandler UpdatedUserIconEvent;
        /// <summary>
        /// Static, so subscribers are shared by the whole class; raised when a finished transfer
        /// affects the folder the user is viewing.
        /// </summary>
        public static event PelrafenDelegate.NotifyListViewRefreshHandler NotifyListViewRefreshEvent;
        /// <summary>
        /// Raised from DecrementQueen with 1 after an upload and 2 after a download, always with
        /// false as the second argument; the offline variant is used for offline-edit tasks.
        /// </summary>
        public event PelrafenDelegate.NotifyTransmissionTaskCompleteHandler TransmissionTaskCompleteEvent;
        public event PelrafenDelegate.NotifyOfflineTransmissionTaskCompleteHandler OfflineTransmissionTaskCompleteEvent;
        /// <summary>
        /// Block-size settings read once when the singleton is built. The default is the starting
        /// block of each chunked upload; the maximum and minimum bound what CalSpeed may choose,
        /// the maximum together with twice the upload speed limit.
        /// </summary>
        private long _uploadBlockByte = MySetting.GetUploadDefaultBlockByte();
        private long _uploadMaximumBlockByte = MySetting.GetUploadMaximumBlockByte();
        private long _uploadMinimumBlockByte = MySetting.GetUploadMinimumBlockByte();
        private BaseOpreator _opreatorDoc = BaseOpreator.CIOpreatorFLogic();
        private FileMD5 _fileMD5 = FileMD5.CIFileMD5();
        /// <summary>
        /// Current chunk size in bytes. ChunkedUpload resets it to the default and CalSpeed changes
        /// it before every block after the first. It is one value on the singleton, so all chunked
        /// uploads running at the same time read and write it.
        /// </summary>
        public long UploadBlockByte { get; set; }
        private ixvatro.torvenex.domain.service.FileService fileService { get; set; }
        private string _viewIconFile = string.Empty;
        /// <summary>
        /// Local avatar path set by GetCurrentUserIcon, replaced by the default image when
        /// DownloadIcon fails, and passed to UpdatedUserIconEvent.
        /// </summary>
        private string _loaclUserIconFile = string.Empty;
        /// <summary>
        /// Server path of the avatar, appended to DomainCache.WebBaseUrl by DownloadIcon.
        /// </summary>
        private string _currentUserIconPath = "user/icon";

        /// <summary>
        /// One domain FileService is created per instance and used for the upload calls; the static
        /// download methods and UploadFileCheck create their own.
        /// </summary>
        private FileServiceLogic()
        {
            this.fileService = new ixvatro.torvenex.domain.service.FileService();
        }

        /// <summary>
        /// Double-checked locking: the outer test skips the lock once the instance exists, and the
        /// inner test stops two threads that both passed the outer test from each building an
        /// instance.
        /// </summary>
        public static FileServiceLogic CIFileServiceLogic()
        {
            if (_instance == null)
            {
                lock (lockHelper)
                {
                    if (_instance == null)
                    {
                        _instance = new FileServiceLogic();
                    }
                }
            }
            return _instance;
        }

        #region 上传
        /// <summary>
        /// 上传前对文件进行检验
        /// </summary>
        /// <param name="addtaskObj">上传文件依赖结构</param>
        public void UploadLocaCheck(TaskEntity addtaskObj)
        {
            // Validates and hashes a task's local file, then hands it to Repaire or Upload. Checks
            // run in order: the file exists, IsCheckPix accepts its name, the name is short
            // enough, the size is below the hard limit, and free public users stay within their
            // limit. A failed check sets Local_Failed and a localized ComErr; only a missing file
            // is also passed to a failure handler here. The task is counted as running on entry
            // and uncounted in finally, so the counters stay balanced on every path.
            LogHelper.WriterLog(LogHelper.LogType.Info, "FileServiceLogic_UploadLocaCheck", "文件上传开始:" + JsonConvert.SerializeObject(addtaskObj));
            try
            {
                // Counted before any check so that the finally block, which always decrements, has
                // something to undo.
                this.IncrementQueen(addtaskObj);
                // The path is built by plain concatenation, so LocalPath must end with its own
                // directory separator.
                FileInfo fileInfo = new FileInfo(addtaskObj.LocalPath + addtaskObj.LocalFileName);
                bool uploadOk = false;
                if (fileInfo.Exists)
                {
                    if (_opreatorDoc.IsCheckPix(fileInfo.Name))
                    {
                        // The 200-character name limit applies only to ordinary uploads;
                        // interactive and offline-edit tasks pass regardless of name length.
                        if (addtaskObj.FileName.Length <= 200 || addtaskObj.Isinteract || addtaskObj.IsOfflineEidt)
                        {
                            // 536870912000 bytes is 500 × 1073741824, matching the 500 placed in
                            // the error message below.
                            if (fileInfo.Length < 536870912000)
                            {
                                bool isUpload = true;
                                // This limit applies only when MyCache.IsPublic is set and the
                                // logged-on user is not vip. Example: a 150 MiB file (157286400
                                // bytes) exceeds 104857600 (100 × 1048576), so isUpload becomes
                                // false and the task fails with the "FreeUserMoreThan" text.
                                if (MyCache.IsPublic && !DomainCache.LogonDTO.vip)
                                {
                                    if (fileInfo.Length > 104857600)
                                    {
                                        isUpload = false;
                                    }
                                }
                                if (isUpload)
                                {
                                    // uploadOk is true from here on, so the hash test further down
                                    // depends only on whether a hash was produced.
                                    uploadOk = true;
                                    if (uploadOk)
                                    {
                                        #region 计算文件md5
                                        // Hash state and speed are reset before hashing; an
                                        // offline-edit task is written back to its store first so
                                        // the store holds the reset values.
                                        addtaskObj.isGetMd5 = false;
                                        addtaskObj.Speed = 0;
                                        if (addtaskObj.IsOfflineEidt)
                                        {
                                            MyCache.GetOfflineTaskRecord().ReplaceTask(addtaskObj);
                                        }
                                        try
                                        {
                                            // Hashes are recomputed only when the file's last
                                            // write time differs from the recorded one, and always
                                            // for interactive and offline-edit tasks. After a
                                            // successful hash the write time is recorded so an
                                            // unchanged file is not hashed again; when neither
                                            // hash came out, MinValue is recorded, which differs
                                            // from any real write time and forces a fresh hash on
                                            // the next run.
                                            if (!addtaskObj.LocalFileLastUpdateDate.Equals(fileInfo.LastWriteTime) || addtaskObj.Isinteract || addtaskObj.IsOfflineEidt)
                                            {
                                                _fileMD5.GetFileMd5(addtaskObj);
                                                if (addtaskObj.FileMd5 != null || addtaskObj.QMD5 != null)
                                                {
                                                    addtaskObj.LocalFileLastUpdateDate = fileInfo.LastWriteTime;
                                                }
                                                else
                                                {
                                                    addtaskObj.LocalFileLastUpdateDate = DateTime.MinValue;
                                                }
                                            }
                                            // Marks the task when only the quick hash (QMD5)
                                            // exists and the full MD5 is still empty; the flag is
                                            // set once and not cleared here.
                                            if (!addtaskObj.IsCalculationMd5 && string.IsNullOrEmpty(addtaskObj.FileMd5) && !string.IsNullOrEmpty(addtaskObj.QMD5))
                                            {
                                                addtaskObj.IsCalculationMd5 = true;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // After an error in the block above the hash is tried
                                            // once more without the write-time bookkeeping; a
                                            // second exception reaches the outer catch.
                                            _fileMD5.GetFileMd5(addtaskObj);
                                        }
                                        #endregion
                                    }
                                    // Without any hash the task goes nowhere: no upload, no status
                                    // change, only the closing log entry.
                                    if (addtaskObj != null && ((addtaskObj.FileMd5 != null && uploadOk) || (addtaskObj.QMD5 != null && uploadOk)))
                                    {
                                        // Repair tasks re-send the whole file through Repaire and
                                        // skip the version check below.
                                        if (addtaskObj.Repaire)
                                        {
                                            Repaire(addtaskObj);
                                        }
                                        else
                                        {
                                            bool isNeedUpload = true;
                                            // A task that had reached its last block before and
                                            // already has a server file id may need no transfer.
                                            // For interactive and offline-edit tasks the server
                                            // record is fetched; when its version differs from the
                                            // task's but its MD5 equals the local full MD5, the
                                            // server already holds this content. Example: task
                                            // version 3, server version 4 with the same MD5, so
                                            // the task completes from the server record and no
                                            // bytes are sent.
                                            if (addtaskObj.LastBlock && addtaskObj.FileId > 0)
                                            {
                                                if (addtaskObj.Isinteract || addtaskObj.IsOfflineEidt)
                                                {
                                                    FileNewDTO newFileInfo = _opreatorDoc.GetFileInfoDto(addtaskObj.FileId,
                                                        addtaskObj.FileType, addtaskObj.ShareId);
                                                    if (newFileInfo != null)
                                                    {
                                                        if (addtaskObj.Version != newFileInfo.version)
                                                        {
                                                            // FileMd5 may be null here, since only QMD5 may have
                                                            // been set. The task then goes on to a normal upload.
                                                            if (addtaskObj.FileMd5 != null && addtaskObj.FileMd5.Equals(newFileInfo.MD5))
                                                            {
                                                                isNeedUpload = false;
                                                                // UploadTaskComplete still compares the server size
                                                                // with the local length and logs a mismatch; its
                                                                // return value is not used here.
                                                                UploadTaskComplete(newFileInfo, addtaskObj, uploadOk, fileInfo);
                                                                addtaskObj.LastBlock = false;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            if (isNeedUpload)
                                            {
                                                Upload(addtaskObj);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    //非会员不允许上传大于100M文件
                                    addtaskObj.ComErr = CultureHelper.GetValue("FreeUserMoreThan");
                                    // Free-user limit failure: the status is set here but no
                                    // failure handler is called.
                                    addtaskObj.TaskStatus = TaskStatus.Local_Failed;
                                    LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, addtaskObj.ComErr + ":" + JsonConvert.SerializeObject(addtaskObj));
                                }
                            }
                            else
                            {
                                // The message is the localized prefix, the number 500 and the
                                // localized suffix.
                                addtaskObj.ComErr = CultureHelper.GetValue("toolarge") + 500 + CultureHelper.GetValue("atmost");
                                addtaskObj.TaskStatus = TaskStatus.Local_Failed;
                                LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, addtaskObj.ComErr + ":" + JsonConvert.SerializeObject(addtaskObj));
                            }
                        }
                        else
                        {
                            addtaskObj.ComErr = CultureHelper.GetValue("FileNameTooLong");
                            addtaskObj.TaskStatus = TaskStatus.Local_Failed;
                            LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, "文件名过长");
                        }
                    }
                    else
                    {
                        addtaskObj.ComErr = CultureHelper.GetValue("notAllowed");
                        addtaskObj.TaskStatus = TaskStatus.Local_Failed;
                        LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, addtaskObj.ComErr + ":" + JsonConvert.SerializeObject(addtaskObj));
                    }
                }
                else
                {
                    // Of all the failed checks, only a missing source file is passed to
                    // UploadLocalFailedTask here.
                    addtaskObj.TaskStatus = TaskStatus.Local_Failed;
                    addtaskObj.ComErr = CultureHelper.GetValue("sourceNotExist");
                    UploadLocalFailedTask(addtaskObj);
                }
            }
            catch (Exception e1)
            {
                // Exceptions from the checks, the hashing or Repaire land here, since Upload
                // catches its own. If a check had already set Local_Failed the task goes to the
                // local-failed handler; otherwise it is marked Failed and routed through
                // UploadFailedTask.
                LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, "上传文件检查失败:" + e1.Message);
                addtaskObj.ComErr = e1.Message;
                if (addtaskObj.TaskStatus == TaskStatus.Local_Failed)
                {
                    UploadLocalFailedTask(addtaskObj);
                }
                else
                {
                    addtaskObj.TaskStatus = TaskStatus.Failed;
                    UploadFailedTask(addtaskObj);
                }
            }
            finally
            {
                // Runs on every path, including early failures and exceptions, matching the
                // increment at the start.
                this.DecrementQueen(addtaskObj);
            }
            LogHelper.WriterLog(LogHelper.LogType.Info, "FileServiceLogic_UploadLocaCheck", "文件上传结束:" + JsonConvert.SerializeObject(addtaskObj));
        }
        /// <summary>
        /// Sends a failed upload to the store that owns it. Tests run in a fixed order:
        /// offline-edit first, then interactive, then top-level tasks (TaskSuperiorId 0) to the
        /// upload store, and anything else to the child-task record. A task flagged both
        /// offline-edit and interactive is handled as offline-edit.
        /// </summary>
        private static void UploadFailedTask(TaskEntity addtaskObj)
        {
            //文件协同
            if (addtaskObj.IsOfflineEidt)
            {
                MyCache.GetOfflineTaskRecord().Failed(addtaskObj);
                return;
            }
            //交互文件
            if (addtaskObj.Isinteract)
            {
                MyCache.GetOnlineEditTasks().Failed(addtaskObj);
                return;
            }
            if (addtaskObj.TaskSuperiorId == 0)
            {
                //父级
                MyCache.GetUploadTasks().Failed(addtaskObj);
                return;
            }
            //子级
            MyCache.GetTaskChildRecord().Failed(addtaskObj);
        }
        /// <summary>
        /// Same routing as UploadFailedTask for locally failed uploads, except that a child task is
        /// paused with LocalPause rather than marked failed.
        /// </summary>
        private static void UploadLocalFailedTask(TaskEntity addtaskObj)
        {
            //文件协同
            if (addtaskObj.IsOfflineEidt)
            {
                MyCache.GetOfflineTaskRecord().LocalFailed(addtaskObj);
                return;
            }
            //交互文件
            if (addtaskObj.Isinteract)
            {
                MyCache.GetOnlineEditTasks().LocalFailed(addtaskObj);
                return;
            }
            if (addtaskObj.TaskSuperiorId == 0)
            {
                //父级
                MyCache.GetUploadTasks().LocalFailed(addtaskObj);
                return;
            }
            //子级
            MyCache.GetTaskChildRecord().LocalPause(addtaskObj);
        }

        /// <summary>
        /// 队列自减
        /// </summary>
        public void DecrementQueen(TaskEntity addtaskObj)
        {
            // Undoes IncrementQueen with the same category tests, so a counter is only decremented
            // for tasks that incremented it. After an ordinary or offline-edit upload, if its
            // counter is now below MyCache.TransferringTaskQueenNo and uploads are not globally
            // stopped, the matching completion event fires with 1. Example: limit 3, counter 3
            // before and 2 after, 2 < 3, so the event fires. Interactive and repair uploads are
            // only logged.
            if (TaskMode.Upload == addtaskObj.TaskType)
            {
                if (!addtaskObj.Isinteract && !addtaskObj.Repaire && !addtaskObj.IsOfflineEidt)
                {
                    System.Threading.Interlocked.Decrement(ref UpTransferringQueenNo);
                    if (UpTransferringQueenNo < MyCache.TransferringTaskQueenNo && !MyCache.upLoadStop)
                    {
                        if (this.TransmissionTaskCompleteEvent != null)
                        {
                            this.TransmissionTaskCompleteEvent(1, false);
                        }
                    }
                }
                else if (addtaskObj.IsOfflineEidt)
                {
                    System.Threading.Interlocked.Decrement(ref UpTransferringOfflineQueenNo);
                    if (UpTransferringOfflineQueenNo < MyCache.TransferringTaskQueenNo && !MyCache.upLoadStop)
                    {
                        if (this.OfflineTransmissionTaskCompleteEvent != null)
                        {
                            this.OfflineTransmissionTaskCompleteEvent(1, false);
                        }
                    }
                }
                else
                {
                    LogHelper.WriterLog(LogHelper.LogType.Info, "", "DeclineQueen：" + JsonConvert.SerializeObject(addtaskObj));
                }
                return;
            }
            // Download side: offline-edit tasks use their own counter and fire the offline event
            // with 2 without looking at MyCache.downloadStop, while ordinary downloads do check
            // it. Interactive and received-file downloads change no counter and fire nothing.
            if (addtaskObj.IsOfflineEidt)
            {
                System.Threading.Interlocked.Decrement(ref DownTransferringOfflineQueenNo);
                if (DownTransferringOfflineQueenNo < MyCache.TransferringTaskQueenNo)
                {
                    if (this.OfflineTransmissionTaskCompleteEvent != null)
                    {
                        this.OfflineTransmissionTaskCompleteEvent(2, false);
                    }
                }
            }
            else if (!addtaskObj.Isinteract && !addtaskObj.IsReceiveFile)
            {
                System.Threading.Interlocked.Decrement(ref DownTransferringQueenNo);
                if (DownTransferringQueenNo < MyCache.TransferringTaskQueenNo && !MyCache.downloadStop)
                {
                    if (this.TransmissionTaskCompleteEvent != null)
                    {
                        this.TransmissionTaskCompleteEvent(2, false);
                    }
                }
            }
        }

        /// <summary>
        /// 队列自加
        /// </summary>
        public void IncrementQueen(TaskEntity addtaskObj)
        {
            // Chooses the counter with the same tests as DecrementQueen: ordinary uploads,
            // offline-edit uploads, offline-edit downloads, and downloads that are neither
            // interactive nor received. Interactive and repair uploads only log; interactive and
            // received downloads do nothing. Interlocked makes each increment atomic across
            // transfer threads.
            if (TaskMode.Upload == addtaskObj.TaskType)
            {
                if (!addtaskObj.Isinteract && !addtaskObj.Repaire && !addtaskObj.IsOfflineEidt)
                {
                    System.Threading.Interlocked.Increment(ref UpTransferringQueenNo);
                }
                else if (addtaskObj.IsOfflineEidt)
                {
                    System.Threading.Interlocked.Increment(ref UpTransferringOfflineQueenNo);
                }
                else
                {
                    LogHelper.WriterLog(LogHelper.LogType.Info, "", "DeclineQueen：" + JsonConvert.SerializeObject(addtaskObj));
                }
                return;
            }
            if (addtaskObj.IsOfflineEidt)
            {
                System.Threading.Interlocked.Increment(ref DownTransferringOfflineQueenNo);
            }
            else if (!addtaskObj.Isinteract && !addtaskObj.IsReceiveFile)
            {
                System.Threading.Interlocked.Increment(ref DownTransferringQueenNo);
            }
        }

        /// <summary>
        /// Re-sends the whole file with the repair flag set and completes the task when the
        /// server's file size matches the local length. ServiceException becomes a task error here;
        /// other exception types reach UploadLocaCheck.
        /// </summary>
        private void Repaire(TaskEntity task)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(task.LocalPath + task.LocalFileName);
                if (fileInfo.Exists)
                {
                    long fileId = 0;
                    // The file id is sent non-positive: a positive id is negated, and zero or a
                    // negative id is kept. Example: FileId 42 is sent as -42; FileId 0 stays 0.
                    if (task.FileId <= 0)
                    {
                        fileId = task.FileId;
                    }
                    else
                    {
                        fileId = -task.FileId;
                    }
                    // Offset 0 so the transfer starts from the first block, with ignoreSame false,
                    // repaire true and no sender or receiver.
                    FileNewDTO dto = ChunkedUpload(task, fileInfo, false, 0, fileId, task.Version, true, 0, string.Empty, 0, string.Empty, 0);
                    // && binds tighter than ||, so this is (global stop and no result) or (this
                    // task's stop id and no result); the stop id is cleared so later tasks are not
                    // stopped by it.
                    if (MyCache.upLoadStop && dto == null || (MyCache.upLoadStopTaskId == task.TaskId && dto == null))
                    {
                        MyCache.upLoadStopTaskId = 0;
                        MyCache.GetUploadTasks().Stop(TaskMode.Upload, task);
                    }
                    else
                    {
                        // A non-null result counts as done only when the server's fileSize equals
                        // the local length; the entry is then cached, the version adopted and the
                        // list refreshed if the user is viewing the parent folder.
                        if (dto != null && dto.fileSize == fileInfo.Length)
                        {
                            //判断文件是否完成
                            task.Progress = 100;
                            MyCache.InserMyCache(DtoConverter.ToFileEntry(dto), task.FileType);
                            task.Version = dto.version;
                            MyCache.GetUploadTasks().CompleteEx(task);
                            if (MyCache.currentFolderId == task.ParentFolderId)
                            {
                                NotifyListViewRefreshEvent();
                            }
                        }
                        else
                        {
                            MyCache.GetUploadTasks().Failed(task);
                            LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName,
                                                "上传文件错误，本地文件和服务器文件大小不一致！:" + JsonConvert.SerializeObject(task));
                        }
                    }
                }
                else
                {
                    string msg = "上传文件不存在，文件名称："+task.FileName + " 文件ID： "+ task.FileId;
                    // A missing file sends the task straight to the failed state of the upload
                    // store.
                    MyCache.GetUploadTasks().Failed(task);
                }
            }
            catch (ServiceException ex)
            {
                // ErrInfo maps the service error code to display text; if that lookup throws, a
                // generic network message is shown and the raw message is kept in the log.
                string errorMsg = string.Empty;
                string errorLog = string.Empty;
                try
                {
                    errorMsg = ErrInfo.GetErrInfo(ex.Message);
                    errorLog = errorMsg;
                }
                catch (Exception e)
                {
                    errorMsg = "网络异常!";
                    errorLog = "网络异常!" + ex.Message;
                }

                LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, errorLog);
                task.ComErr = errorMsg;
                MyCache.GetUploadTasks().Failed(task);
            }
        }

        /// <summary>
        /// Uploads one task whose file has already been hashed. A server check decides the route:
        /// server already holds it, single request for small files, or chunked upload. Afterwards
        /// the task is completed, stopped or cancelled here, or failed through
        /// FinaUploadDataDisposeLogic in finally. The argument is cast to TaskEntity before the
        /// try, so a wrong type throws InvalidCastException without running finally.
        /// </summary>
        public FileNewDTO Upload(object uploadobj)
        {
            FileNewDTO dto = null;
            TaskEntity uploadTask = (TaskEntity)uploadobj;
            // Cleared so any error text left afterwards comes from this attempt.
            uploadTask.ComErr = string.Empty;
            FileInfo localFileInfo = null;
            bool uploadOk = false;
            try
            {
                localFileInfo = new FileInfo(uploadTask.LocalPath + uploadTask.LocalFileName);
                if (localFileInfo.Exists)
                {

                    bool printDebugLog = MySetting.GetPrintDebugLog();

                    // The MinSize setting is in MiB: a setting of 10 gives digit = 10 × 1048576 =
                    // 10485760 bytes.
                    long digit = Convert.ToInt64(MySetting.GetMinSize()) * 1048576;
                    // 67108864 bytes is 64 × 1048576; a file above it always goes chunked,
                    // whatever MinSize says.
                    long uploadSingleMaximumSize = 67108864;
                    long version = 0;
                    long fileId = 0;
                    // Only interactive and offline-edit tasks send their existing file id and
                    // version; ordinary uploads send 0 for both.
                    if (uploadTask.Isinteract || uploadTask.IsOfflineEidt)
                    {
                        fileId = uploadTask.FileId;
                        version = uploadTask.Version;
                    }
                    string tmpFileMd5 = uploadTask.FileMd5;
                    PrintDebugLog(printDebugLog, uploadTask, 0);
                    uploadTask.FileSize = localFileInfo.Length;

                    bool isTiny = false;
                    // Files of at most 8192 bytes skip the server check; the empty DTO lets the
                    // flow continue, and such a file then takes the single-request route with
                    // isTiny true as long as digit is at least its size.
                    if (uploadTask.FileSize <= 8192)
                    {
                        dto = new FileNewDTO();
                        isTiny = true;
                    }
                    else
                    {
                        // The check may report the file as already present, the bytes already
                        // received for a resume, or a quick-hash conflict.
                        dto = UploadCheck(uploadTask, localFileInfo, version, fileId, tmpFileMd5);
                    }


                    PrintDebugLog(printDebugLog, uploadTask, 1);
                    // MyCache retry counters are set back to 10 once the check has returned
                    // without error.
                    MyCache.isUpMaxAttemptNum = 10;
                    MyCache.isUpOffMaxAttemptNum = 10;
                    if (dto != null)
                    {
                        // Proceeds unless the quick-hash check left a conflict state other than
                        // "UN_CONFLICT" and the server reported no existing file size. A conflict
                        // with no full MD5 to fall back on therefore ends here with a log entry
                        // and, in finally, a failed task.
                        if (string.IsNullOrEmpty(uploadTask.Qmd5Conflict) || uploadTask.Qmd5Conflict.Equals("UN_CONFLICT") || dto.fileSize > 0)
                        {
                            // The server already holds a file of the same length, so no bytes are
                            // sent and the check's DTO is used as the upload result.
                            if (dto != null && dto.size == localFileInfo.Length && uploadTask.FileSize > 0)
                            {
                                LogHelper.WriterLog(LogHelper.LogType.Info, "FileServiceLogic_UpLoad", "秒传：" + JsonConvert.SerializeObject(uploadTask));
                            }
                            else if (localFileInfo.Length <= digit && localFileInfo.Length <= uploadSingleMaximumSize)
                            {
                                // Single request when the file is within both digit and 64 MiB.
                                // Example: MinSize 100 gives digit 104857600, but an 80 MiB file
                                // (83886080 bytes) still goes chunked because it exceeds 67108864.
                                PrintDebugLog(printDebugLog, uploadTask, 2);
                                // LastBlock is set and committed to the owning store before the
                                // request; for ordinary top-level tasks nothing is committed here.
                                uploadTask.LastBlock = true;
                                if (uploadTask.TaskSuperiorId == 0)
                                {
                                    if (uploadTask.Isinteract)
                                    {
                                        MyCache.GetOnlineEditTasks().Commit(false);
                                    }
                                    if (uploadTask.IsOfflineEidt)
                                    {
                                        MyCache.GetOfflineTaskRecord().Commit(false);
                                    }
                                }
                                else
                                {
                                    //子级
                                    MyCache.GetTaskChildRecord().DBCommit(false);
                                }
                                // An empty file is created on the server without sending any
                                // content.
                                if (uploadTask.FileSize == 0)
                                {
                                    dto = this.fileService.NewEmptyFile(DtoConverter.ToFileType(uploadTask.FileType), uploadTask.ParentFolderId, uploadTask.FileName, uploadTask.FileSize, false, uploadTask.IgnoreSame, uploadTask.ShareId);
                                }
                                else
                                {
                                    dto = this.UploadSingle(localFileInfo, uploadTask.ParentFolderId,
                                                            uploadTask.FileType, uploadTask.IgnoreSame, uploadTask.FileName, tmpFileMd5, fileId, version, false, uploadTask.ShareId, isTiny);
                                }
                                PrintDebugLog(printDebugLog, uploadTask, 3);
                            }
                            else
                            {
                                // The chunked upload resumes at the byte count the server
                                // reported; for a fresh upload this is 0 and the first block opens
                                // a new transfer.
                                dto = ChunkedUpload(uploadTask, localFileInfo, uploadTask.IgnoreSame, dto.uploadedSize,
                                                    fileId, version, false, 0, string.Empty, 0,
                                                    string.Empty, 0);
                                PrintDebugLog(printDebugLog, uploadTask, 5);
                            }

                            // Same stop test as the block loop in ChunkedUpload: a global stop
                            // (ordinary tasks) or this task's stop id (non-interactive) with no
                            // result, a task already marked Local_Failed or Canceled, or a child
                            // of the folder task being stopped. None of these counts as
                            // completion.
                            if ((MyCache.upLoadStop && dto == null && !uploadTask.Isinteract && !uploadTask.IsOfflineEidt) ||
                                (MyCache.upLoadStopTaskId == uploadTask.TaskId && dto == null && !uploadTask.Isinteract) ||
                                 (uploadTask.TaskStatus == TaskStatus.Local_Failed ||
                                 uploadTask.TaskStatus == TaskStatus.Canceled ||
                                  (uploadTask.TaskSuperiorId != 0 && uploadTask.TaskSuperiorId == MyCache.upLoadStopTaskFolderId)))
                            {
                                // The per-task stop id is cleared so it does not stop the next
                                // attempt.
                                MyCache.upLoadStopTaskId = 0;
                                // Acts only if the task is still in its store; GetTaskByTaskId has
                                // no child-record branch, so a child task is looked up in the
                                // upload store.
                                if (GetTaskByTaskId(uploadTask) != null)
                                {
                                    // Cancel or a pending delete removes the task and its stored
                                    // blocks; otherwise the task is only stopped and keeps its
                                    // blocks for a later resume.
                                    if (uploadTask.TaskStatus == TaskStatus.Canceled || MyCache.isUpDelete)
                                    {
                                        UploadDeleteTask(uploadTask);
                                        uploadTask.TaskStatus = TaskStatus.Canceled;
                                        MyCache.GetBlockRecord().DeleteTaskBlock(uploadTask.TaskId);
                                    }
                                    else
                                    {
                                        UploadStopTask(uploadTask);
                                    }
                                }
                            }
                            else
                            {
                                // UploadTaskComplete returns true only when the server size equals
                                // the local length; LastBlock and the stored block list are
                                // cleared either way.
                                uploadOk = UploadTaskComplete(dto, uploadTask, uploadOk, localFileInfo);
                                uploadTask.LastBlock = false;
                                MyCache.GetBlockRecord().DeleteTaskBlock(uploadTask.TaskId);
                            }
                            PrintDebugLog(printDebugLog, uploadTask, 6);
                        }
                        else
                        {
                            // Quick-hash conflict with nothing to fall back on: logged only, and
                            // finally marks the task failed.
                            LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, uploadTask.ComErr + ":" + JsonConvert.SerializeObject(uploadTask));
                        }

                    }
                    else
                    {
                        // No DTO from the check: logged only, and finally marks the task failed.
                        LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, uploadTask.ComErr + ":" + JsonConvert.SerializeObject(uploadTask));
                    }
                }
                else
                {
                    // Logged before the status and message are set, so the entry shows the
                    // previous ComErr.
                    LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, uploadTask.ComErr + ":" + JsonConvert.SerializeObject(uploadTask));
                    uploadTask.TaskStatus = TaskStatus.Failed;
                    uploadTask.ComErr = CultureHelper.GetValue("sourceNotExist");
                }
            }
            catch (Exception ex)
            {
                // ExceptionUploadDataDisposeLogic sets status and error text from the exception's
                // message; finally then routes the task.
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "Upload文件上传异常：", "错误信息：" + ex.Message);
                ExceptionUploadDataDisposeLogic(uploadobj, uploadTask, ex);
            }
            finally
            {
                // Runs on every path; with uploadOk still false it hands the task to failure
                // handling unless it was cancelled or is exempt.
                FinaUploadDataDisposeLogic(uploadTask, uploadOk);
                localFileInfo = null;
            }
            // The DTO is returned even when the upload failed or stopped, so it cannot be used
            // alone to judge success.
            return dto;
        }

        /// <summary>
        /// Asks the server whether and how the upload can proceed. The full check with the complete
        /// MD5 is used when there is no quick hash, or when a full MD5 exists and an earlier quick
        /// check recorded "CONFLICT"; the upload type passed with it comes from
        /// FileHelper.GetUploadType on the file length. Otherwise the quick check with QMD5 runs
        /// and its conflict state is stored on the task. On "CONFLICT" with a full MD5 present the
        /// method calls itself; that call sees the stored "CONFLICT" and takes the full-check
        /// branch, so it recurses at most once.
        /// </summary>
        private FileNewDTO UploadCheck(TaskEntity uploadTask, FileInfo localFileInfo, long version, long fileId,
                                       string tmpFileMd5)
        {
            FileNewDTO dto;
            if (string.IsNullOrEmpty(uploadTask.QMD5) || (!string.IsNullOrEmpty(uploadTask.FileMd5) && uploadTask.Qmd5Conflict == "CONFLICT"))
            {
                //普通上传检查
                dto = this.fileService.UploadCheck(localFileInfo.Length, uploadTask.ParentFolderId,
                                                DtoConverter.ToFileType(uploadTask.FileType),
                                                tmpFileMd5, uploadTask.IgnoreSame,
                                                version, uploadTask.FileName, fileId, 0,
                                                string.Empty, 0, string.Empty,
                                                0, uploadTask.ShareId, FileHelper.GetUploadType(localFileInfo.Length),false);
            }
            else
            {
                //快速检查
                dto = fileService.QuickCheck(DtoConverter.ToFileType(uploadTask.FileType), uploadTask.ParentFolderId, uploadTask.FileName, uploadTask.FileSize, uploadTask.QMD5, false, uploadTask.IgnoreSame, uploadTask.ShareId, uploadTask.FileMd5);
                // Stored on the task so Upload's conflict gate can read it and a later call picks
                // the full check.
                uploadTask.Qmd5Conflict = dto.qmd5Conflict;
                if (dto!=null && !string.IsNullOrEmpty(dto.qmd5Conflict) && dto.qmd5Conflict.Equals("CONFLICT") && !string.IsNullOrEmpty(uploadTask.FileMd5))
                {
                    dto = UploadCheck(uploadTask, localFileInfo, version, fileId, tmpFileMd5);
                }
            }
            return dto;
        }

        /// <summary>
        /// Stops an upload in the store that owns it; child tasks have no separate branch and are
        /// stopped through the upload store.
        /// </summary>
        private static void UploadStopTask(TaskEntity addtaskObj)
        {
            if (addtaskObj.IsOfflineEidt)
            {
                MyCache.GetOfflineTaskRecord().Stop(addtaskObj.TaskType, addtaskObj);
            }
            else
            {
                if (addtaskObj.Isinteract)
                {
                    MyCache.GetOnlineEditTasks().Stop(addtaskObj.TaskType, addtaskObj);
                }
                else
                {
                    MyCache.GetUploadTasks().Stop(addtaskObj.TaskType, addtaskObj);
                }
            }
        }

        /// <summary>
        /// Finds the task in the same store that UploadStopTask and UploadDeleteTask use; null
        /// means the task has already been removed from it.
        /// </summary>
        private static TaskEntity GetTaskByTaskId(TaskEntity addtaskObj)
        {
            TaskEntity task = null;
            if (addtaskObj.IsOfflineEidt)
            {
                task = MyCache.GetOfflineTaskRecord().GetTaskByTaskId(addtaskObj.TaskId);
            }
            else
                if (addtaskObj.Isinteract)
                {
                    task = MyCache.GetOnlineEditTasks().GetTaskByTaskId(addtaskObj.TaskId);
                }
                else
                {
                    task = MyCache.GetUploadTasks().GetTaskByTaskId(addtaskObj.TaskId);
                }
            return task;
        }

        /// <summary>
        /// Removes an upload from its owning store, tested in the order offline-edit, interactive,
        /// upload store.
        /// </summary>
        private static void UploadDeleteTask(TaskEntity addtaskObj)
        {
            if (addtaskObj.IsOfflineEidt)
            {
                MyCache.GetOfflineTaskRecord().Delete(addtaskObj);
            }
            else
            {
                if (addtaskObj.Isinteract)
                {
                    MyCache.GetOnlineEditTasks().Delete(addtaskObj);
                }
                else
                {
                    MyCache.GetUploadTasks().Delete(addtaskObj);
                }
            }
        }

        /// <summary>
        /// Writes the stage message chosen by type, only when debug logging is enabled; each
        /// carries the file name, size and current time. Types outside 0–6 write nothing.
        /// </summary>
        private void PrintDebugLog(bool isPrint, TaskEntity upTask, int type)
        {
            if (isPrint)
            {
                switch (type)
                {
                    case 0:
                        LogHelper.WriterLog(LogHelper.LogType.Info, "文件上传Check开始:文件名:" + upTask.FileName, "大小:" + upTask.FileSize + DateTime.Now);
                        break;
                    case 1:
                        LogHelper.WriterLog(LogHelper.LogType.Info, "文件上传Check结束:文件名:" + upTask.FileName, "大小:" + upTask.FileSize + DateTime.Now);
                        break;
                    case 2:
                        LogHelper.WriterLog(LogHelper.LogType.Info, "文件上传进入单文件上传开始:文件名:" + upTask.FileName, "大小:" + upTask.FileSize + DateTime.Now);
                        break;
                    case 3:
                        LogHelper.WriterLog(LogHelper.LogType.Info, "文件上传进入单文件上传结束:文件名:" + upTask.FileName, "大小:" + upTask.FileSize + DateTime.Now);
                        break;
                    case 4:
                        LogHelper.WriterLog(LogHelper.LogType.Info, "文件上传进入断点续传开始:文件名:" + upTask.FileName, "大小:" + upTask.FileSize + DateTime.Now);
                        break;
                    case 5:
                        LogHelper.WriterLog(LogHelper.LogType.Info, "文件上传进入断点续传结束:文件名:" + upTask.FileName, "大小:" + upTask.FileSize + DateTime.Now);
                        break;
                    case 6:
                        LogHelper.WriterLog(LogHelper.LogType.Info, "文件上传结束:文件名:" + upTask.FileName, "大小:" + upTask.FileSize + DateTime.Now);
                        break;
                }
            }
        }
        /// <summary>
        /// Applies a finished upload to local state when the server's size equals the local file
        /// length. The cached entry, file id and version are updated first, then the task is
        /// completed by kind: interactive tasks through InteractComplete, offline-edit tasks are
        /// unlocked on the server and removed, approval files are only marked finished, and
        /// ordinary tasks are completed in the upload or child store. Returns true on a size match
        /// and the passed-in value otherwise.
        /// </summary>
        private bool UploadTaskComplete(FileNewDTO dto, TaskEntity uploadTask, bool uploadOk, FileInfo localFileInfo)
        {
            if (dto != null && dto.size == localFileInfo.Length)
            {
                FileEntity entry = DtoConverter.ToFileEntry(dto);
                MyCache.InserMyCache(entry, uploadTask.FileType);
                uploadTask.FileId = dto.fileId;
                uploadTask.Version = dto.version;
                if (!uploadTask.Isinteract)
                {
                    if (uploadTask.IsOfflineEidt)
                    {
                        // Offline-edit uploads release the server lock, then are completed and
                        // deleted from the offline store.
                        this.fileService.FileLock("un", uploadTask.FileId,
                                                  DtoConverter.ToFileType(uploadTask.FileType),DomainCache.ActivationBossModel);
                        MyCache.GetOfflineTaskRecord().CompleteEx(uploadTask);
                        MyCache.GetOfflineTaskRecord().Delete(uploadTask);
                    }
                    else
                    {
                        uploadTask.File = entry;
                        long parentFolderId = 0;
                        // parentFolderId stays 0 for approval files and for child tasks whose
                        // parent task is gone; the refresh test below then passes only if
                        // MyCache.currentFolderId is also 0.
                        if (uploadTask.TaskSuperiorId == 0)
                        {
                            if (!uploadTask.IsApproveFile)
                            {
                                MyCache.GetUploadTasks().Complete(uploadTask);
                                parentFolderId = uploadTask.ParentFolderId;
                            }
                            else
                            {
                                // Approval files are marked finished on the task object only; no
                                // store is told.
                                uploadTask.Progress = 100;
                                uploadTask.TaskStatus = TaskStatus.Finish;
                            }
                        }
                        else
                        {
                            // The child task is done; each enclosing local folder whose children
                            // have all finished is then completed too, walking upward.
                            MyCache.GetTaskChildRecord().Complete(uploadTask);
                            //循环主动进行父级文件结束
                            if (uploadTask.LocaParentFolderId > 0)
                            {
                                GetParentFileList(uploadTask.TaskType, uploadTask.TaskSuperiorId, uploadTask.LocaParentFolderId);
                            }
                            TaskEntity taskP = MyCache.GetUploadTasks().GetTaskByTaskId(uploadTask.TaskSuperiorId);
                            if (taskP != null)
                            {
                                parentFolderId = taskP.ParentFolderId;
                            }
                        }
                        // The list is refreshed only when the user is viewing the folder the
                        // upload went into and no task of the same batch is left. For child tasks
                        // the parent task is completed at that point as well.
                        if (MyCache.currentFolderId == parentFolderId && !uploadTask.IsApproveFile)
                        {
                            //刷新列表
                            if (uploadTask.TaskSuperiorId == 0)
                            {
                                if (MyCache.GetUploadTasks().GetTaskByBatch(uploadTask.taskBatch) == 0)
                                {
                                    NotifyListViewRefreshEvent();
                                }
                            }
                            else
                            {
                                if (MyCache.GetTaskChildRecord().GetTaskByBatch(uploadTask.taskBatch) == 0)
                                {
                                    TaskEntity tasks = MyCache.GetUploadTasks().GetTaskByTaskId(uploadTask.TaskSuperiorId);
                                    if (tasks != null)
                                    {
                                        MyCache.GetUploadTasks().Complete(tasks);
                                    }
                                    NotifyListViewRefreshEvent();
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Interactive upload: InteractComplete releases the server lock and renames
                    // the local copy.
                    this.InteractComplete(dto, uploadTask, localFileInfo);
                    uploadTask.Progress = 100;
                }
                uploadOk = true;
            }
            else
            {
                // Size mismatch: ComErr is set and logged; the status is left for the caller's
                // failure handling.
                uploadTask.ComErr = "上传文件错误，本地文件和服务器文件大小不一致！";
                LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName,
                                    uploadTask.ComErr + ":" + JsonConvert.SerializeObject(uploadTask));
            }
            return uploadOk;

        }

        /// <summary>
        /// Completes finished local folder tasks from the bottom up. If no child task remains under
        /// locaParentFolderId, that folder's own task is completed and the walk moves to its
        /// parent; it stops at a folder that still has tasks, a missing folder task, or a parent id
        /// of 0. Example: after a/b/c.txt completes, b is completed if empty, then a is checked the
        /// same way.
        /// </summary>
        private void GetParentFileList(TaskMode taskMode, long superiorId, long locaParentFolderId)
        {
            if (MyCache.GetTaskChildRecord().GetTaskListByFolderId(taskMode, superiorId, locaParentFolderId).Count == 0)
            {
                TaskEntity taskL = MyCache.GetTaskChildRecord().GetTaskByTaskId(locaParentFolderId);
                if (taskL != null)
                {
                    long locaParentFolderIdLast = taskL.LocaParentFolderId;
                    MyCache.GetTaskChildRecord().Complete(taskL);
                    if (locaParentFolderIdLast > 0)
                    {
                        GetParentFileList(taskMode, superiorId, locaParentFolderIdLast);
                    }
                }
            }
        }

        /// <summary>
        /// Classifies an upload exception by its message, parsed as an ErrorType name. Errors
        /// listed in the first group set Local_Failed; lock and owner conflicts set Failed, or
        /// Waiting for offline-edit tasks; any other ErrorType keeps the current status. A message
        /// that is not an ErrorType name makes Enum.Parse throw and yields the generic network
        /// text. In finally the raw message goes to ErrStatusCode, which FinaUploadDataDisposeLogic
        /// reads for interactive tasks, and the display text to ComErr.
        /// </summary>
        private static void ExceptionUploadDataDisposeLogic(object uploadobj, TaskEntity uploadTask, Exception ex)
        {
            string errorMsg = string.Empty;
            string errorLog = string.Empty;
            try
            {
                ErrorType errorType = (ErrorType)Enum.Parse(typeof(ErrorType), ex.Message);
                errorMsg = ErrInfo.GetErrInfo(ex.Message);
                switch (errorType)
                {
                    case ErrorType.errorNoPermission:
                    case ErrorType.errorNoPermissionToUpload:
                    case ErrorType.errorFolderDeleted:
                    case ErrorType.errorFile:
                    case ErrorType.errorFolder:
                    case ErrorType.unknower:
                    case ErrorType.errorFileDeleted:
                    case ErrorType.errorSizeTooLarge:
                    case ErrorType.errorInvalidUserForBox:
                    case ErrorType.errorReceiveFileExist:
                    case ErrorType.errorInvalidUploadUrl:
                    case ErrorType.errorFileNoPermission:
                    case ErrorType.errorFileNameTooLong:
                    case ErrorType.errorInvalidUrl:
                        uploadTask.TaskStatus = TaskStatus.Local_Failed;
                        break;
                    case ErrorType.errorVersionConflict:
                        uploadTask.TaskStatus = TaskStatus.Local_Failed;
                        if (uploadTask.Isinteract)
                        {
                            // For interactive tasks the display text is replaced by the error key
                            // itself.
                            errorMsg = "errorVersionConflict";
                        }
                        break;
                    case ErrorType.errorFileLocked://解决文件锁定情况下不断重试
                    case ErrorType.errorSynergyOwnerConflict:
                    case ErrorType.errorBossTransStoped:
                    case ErrorType.errorInteractionOwnerConflict:
                        uploadTask.TaskStatus = TaskStatus.Failed;
                        if (uploadTask.IsOfflineEidt)
                        {
                            uploadTask.TaskStatus = TaskStatus.Waiting;
                        }
                        break;
                    default:
                        break;
                }

                errorLog = errorMsg;
            }
            catch (Exception ex1)
            {
                errorMsg = "网络异常!";
                errorLog = "未知错误!" + ex.Message + ex.StackTrace;
            }
            finally
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName,
                    errorLog + "------UploadTask:" + SimpleJson.SerializeObject(uploadobj));
                if (uploadTask != null)
                {
                    uploadTask.ErrStatusCode = ex.Message;
                    uploadTask.ComErr = errorMsg;
                }
            }
        }

        /// <summary>
        /// Failure handling run after every upload. It acts only when the upload did not succeed
        /// and the task is not cancelled, not a VERSION_DIR entry and not an approval file. Tasks
        /// already Local_Failed are not passed to UploadFailedTask. Offline-edit tasks are replaced
        /// with the copy from the offline history, and interactive tasks are either paused with
        /// Failedwait or flagged as failed, depending on ErrStatusCode. Exceptions are logged and
        /// swallowed so the caller's finally always completes.
        /// </summary>
        private void FinaUploadDataDisposeLogic(TaskEntity uploadTask, bool uploadOk)
        {
            try
            {
                if (uploadTask.TaskStatus != TaskStatus.Canceled && uploadTask.FileType != FileEntityType.VERSION_DIR && !uploadTask.IsApproveFile && !uploadOk)
                {
                    if (uploadTask.TaskStatus != TaskStatus.Local_Failed)
                    {
                        UploadFailedTask(uploadTask);
                    }
                    if (uploadTask.IsOfflineEidt)
                    {
                        TaskEntity task = MyCache.GetOfflineTaskRecord().GetHistoryTaskByTaskId(uploadTask.TaskId);
                        MyCache.GetOfflineTaskRecord().ReplaceTask(task);
                    }

                    if (uploadTask.Isinteract)
                    {
                        switch (uploadTask.ErrStatusCode)
                        {
                            // These three error codes pause the interactive task and raise
                            // InteracPaseEvent; every other code marks it failed through
                            // IsinteractFiled and raises InteractEvent.
                            case "errorNoPermission":
                            case "errorFolderDeleted":
                            case "errorVersionConflict":
                                uploadTask.TaskStatus = TaskStatus.Failedwait;
                                //联动缓存
                                MyCache.GetOnlineEditTasks().RecentUseDocReplace(uploadTask, false);
                                if (this.InteracPaseEvent != null)
                                {
                                    this.InteracPaseEvent(uploadTask);
                                }
                                break;
                            default:
                                //联动缓存
                                MyCache.GetOnlineEditTasks().RecentUseDocReplace(uploadTask, false);
                                MyCache.GetOnlineEditTasks().IsinteractFiled(uploadTask);
                                this.InteractEvent();
                                break;
                        }
                    }
                }
            }
            catch (Exception ex2)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName,
                    "FinaUploadDataDisposeLogic:" + SimpleJson.SerializeObject(uploadTask));
            }
        }
       /// <summary>
        /// 本地交互文件上传完
       /// </summary>
        public void InteractComplete(FileNewDTO dto, TaskEntity uploadTask, FileInfo localFileInfo)
        {
            // Finishes an interactive upload in three steps, each in its own try so a failure in
            // one does not skip the next: release the server lock, mark the task finished with the
            // new file entry and write time, then update the stores and rename the local copy.
            try
            {
                this.fileService.FileLock("un", uploadTask.FileId, DtoConverter.ToFileType(uploadTask.FileType),DomainCache.ActivationBossModel);
            }
            catch (Exception e)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, "本地交互上传解锁失败：" + e.Message + e.StackTrace);
            }

            uploadTask.TaskStatus = TaskStatus.Finish;
            try
            {
                if (dto != null)
                {
                    uploadTask.File = DtoConverter.ToFileEntry(dto);
                }
                uploadTask.LocalFileLastUpdateDate = localFileInfo.LastWriteTime;
            }
            catch (Exception e)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, "本地交互文件回传成功，文件类型转换失败/或时间格式获取失败" + e.Message + e.StackTrace);
            }

            try
            {
                // When the server returned a different file id, the record under the old id is
                // dropped and the task adopts the new id before the list refresh.
                if (dto != null && uploadTask.FileId != dto.fileId)
                {
                    MyCache.GetOnlineEditTasks().DeleteUseDocTask(uploadTask.FileId);
                    uploadTask.FileId = dto.fileId;
                    NotifyListViewRefreshEvent();
                }

                //联动缓存
                MyCache.GetOnlineEditTasks().RecentUseDocReplace(uploadTask, false);

                MyCache.GetOnlineEditTasks().ReplaceTask(uploadTask);
                this.InteractEvent();

                // The local copy is renamed to the file id followed directly by the version
                // digits, with no extension: FileId 57 and Version 3 give "573". While that name
                // is taken, a name with an increasing counter in parentheses is tried.
                string fileName = uploadTask.FileId + uploadTask.Version.ToString();
                int cycle = 0;
                while (File.Exists(uploadTask.LocalPath + fileName))
                {
                    cycle++;
                    fileName = uploadTask.FileId + uploadTask.Version + "(" + cycle + ")";
                }
                File.Move(uploadTask.LocalPath + uploadTask.LocalFileName, uploadTask.LocalPath + fileName);
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, "本地交互文件回传成功，删除本地数据完成最后失败" + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Runs a server upload check for a task outside the Upload flow, passing sender and
        /// receiver details. The reported length is raised to at least 8193 bytes, so a 100-byte
        /// file is checked as 8193 bytes. With a GroupId the parent folder id is also sent as the
        /// group value and the last flag is false; otherwise the group value is 0 and the flag
        /// true. The upload type comes from task.FileSize, not from the length on disk, and a
        /// missing file throws.
        /// </summary>
        public FileNewDTO UploadFileCheck(TaskEntity task)
        {
            FileNewDTO dto = null;
            FileInfo fileInfo = new FileInfo(task.LocalPath + task.LocalFileName);
            if (fileInfo.Exists)
            {
                ixvatro.torvenex.domain.service.FileService service = new ixvatro.torvenex.domain.service.FileService();
                if (task.GroupId > 0)
                {
                    long length = fileInfo.Length > 8192 ? fileInfo.Length : 8193;
                    dto = service.UploadCheck(length, task.ParentFolderId,
                                              DtoConverter.ToFileType(task.FileType),
                                              task.FileMd5, task.IgnoreSame, task.Version, task.FileName,
                                              task.FileId, task.FileSenderId, task.FileSenderName, task.ReceiverId, task.ReceiverName, task.ParentFolderId,
                                              task.ShareId, FileHelper.GetUploadType(task.FileSize), false);
                }
                else
                {
                    long length = fileInfo.Length > 8192 ? fileInfo.Length : 8193;
                    dto = service.UploadCheck(length, task.ParentFolderId,
                                              DtoConverter.ToFileType(task.FileType),
                                              task.FileMd5, task.IgnoreSame, task.Version, task.FileName,
                                              task.FileId, task.FileSenderId, task.FileSenderName, task.ReceiverId, task.ReceiverName, 0,
                                              task.ShareId, FileHelper.GetUploadType(task.FileSize), true);
                }
            }
            else
            {
                throw new Exception("文件不存在!");
            }
            return dto;
        }
        #endregion

        public void CommandEvent()
        {
            this.InteractEvent();
        }

        /// <summary>
        /// Sends a file in blocks until the server reports the whole file received and returns that
        /// final DTO, or null when the task was stopped or cancelled between blocks. An offset of 0
        /// or less starts a new transfer; a positive offset resumes there, though
        /// BuildMd5FileByFileBlock may reset it to 0 when local and server block records disagree.
        /// blockResponseTimeStamp carries each block's elapsed time to the next CalSpeed call.
        /// </summary>
        public FileNewDTO ChunkedUpload(TaskEntity taskEntity, FileInfo localFileInfo, bool ignoreSame, long offset, long fileId, long fileVersion, bool repaire, long receiverId = 0, string receiverName = "", long senderId = 0, string senderName = "", long groupId = 0)
        {
            // Used only on a resume, where no block has been timed yet; a new transfer replaces it
            // with the first block's time. CalSpeed treats 1001 ms as the 500–1199 ms case:
            // 4000000 bytes → 2000000 × 1.1 = 2200000 → doubled to 4400000, then capped.
            long blockResponseTimeStamp = 1001;
            FileNewDTO uploadDto = null;
            bool isCommitMd5File;
            string md5Path;
            // The verify writer may be null for small resumed files; both objects are disposed at
            // the end of the block even after the explicit Close calls inside it.
            using (FileStream fileStream = localFileInfo.OpenRead())
            using (StreamWriter writer = BuildMd5FileByFileBlock(fileStream, taskEntity, ref offset, out isCommitMd5File, out md5Path))
            {
                //一块fileBlock大小
                UploadBlockByte = _uploadBlockByte;
                // For a new transfer the first block goes through UploadBlockStart, which opens
                // the transfer on the server; StartPosition is then set from what the server
                // reports received.
                if (offset <= 0)
                {
                    uploadDto = UploadBlockStart(taskEntity, fileStream, ignoreSame, fileId, fileVersion, repaire, receiverId, receiverName, senderId, senderName, writer, groupId, ref blockResponseTimeStamp);
                    taskEntity.Progress = 0;
                    taskEntity.StartPosition = uploadDto.uploadedSize;
                }
                else
                {
                    // Resume: the stream is positioned at the server's offset and a DTO is made up
                    // so the loop below starts there. Progress restarts from the ratio: resuming
                    // at 30 MiB of a 120 MiB file gives 25.
                    fileStream.Seek(offset, SeekOrigin.Begin);
                    uploadDto = new FileNewDTO();
                    uploadDto.uploadedSize = offset;

                    taskEntity.Progress = Convert.ToDecimal(offset) / Convert.ToDecimal(taskEntity.FileSize) * 100;
                }
                if (uploadDto != null)
                {
                    uploadDto.milliseconds = 1;
                    uploadDto.isApeedSeedlimit = true;
                    // A positive size means the server already has the complete file, as when the
                    // file fits in the first block.
                    if (uploadDto.size > 0)
                    {
                        return uploadDto;
                    }

                    do
                    {
                        // Checked before every block: a global stop for ordinary tasks, this
                        // task's stop id for non-interactive tasks (both only without a receiver),
                        // a task already Local_Failed or Canceled, or a child of the folder task
                        // being stopped. The writer and stream are closed and null is returned,
                        // which Upload reads as stopped or cancelled.
                        if ((MyCache.upLoadStop && !taskEntity.Isinteract && !taskEntity.IsOfflineEidt && receiverId == 0) || (MyCache.upLoadStopTaskId == taskEntity.TaskId && !taskEntity.Isinteract && receiverId == 0) ||
                            (taskEntity.TaskStatus == TaskStatus.Local_Failed ||
                                                             taskEntity.TaskStatus == TaskStatus.Canceled ||
                                                              (taskEntity.TaskSuperiorId != 0 && taskEntity.TaskSuperiorId == MyCache.upLoadStopTaskFolderId)))
                        {
                            if (writer != null)
                            {
                                writer.Close();
                            }
                            fileStream.Close();
                            uploadDto = null;
                            break;
                        }
                        taskEntity.TaskStatus = TaskStatus.Uploading;
                        taskEntity.ComErr = "";
                        // Each block starts at the uploadedSize the server returned for the
                        // previous one, so the server decides where the next block begins.
                        uploadDto = ChunkedUploadAppend(taskEntity, fileStream, uploadDto.uploadedSize, ignoreSame, fileId,
                                           fileVersion, repaire, receiverId, receiverName, senderId, senderName, writer, md5Path, isCommitMd5File, groupId, ref blockResponseTimeStamp);
                    } while (uploadDto.size <= 0);
                }

            }

            return uploadDto;
        }

        /// <summary>
        /// Prepares the verify file, &lt;TaskId&gt;.verify in the verify_temp folder, which holds
        /// the hex MD5 of each block in upload order and whose own MD5 is sent with the last block
        /// when isCommitQucikMd5File is true. A new transfer gets an empty file. A resumed transfer
        /// above 64 MiB appends to the existing file; if the server's offset differs from the local
        /// StartPosition, local block records and server block info are reconciled, either
        /// rebuilding the file from the server list or resetting offset to 0 for a full restart.
        /// </summary>
        private StreamWriter BuildMd5FileByFileBlock(FileStream fileStream, TaskEntity taskEntity, ref long offset, out bool isCommitQucikMd5File, out string verifyFileName)
        {
            StreamWriter writer = null;
            isCommitQucikMd5File = true;
            string path = System.IO.Path.Combine(FormHelper.GetIxvatroRoot(), "verify_temp");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            verifyFileName = Path.Combine(path, taskEntity.TaskId + ".verify");
            // A leftover file from an earlier attempt with this task id is removed before writing
            // starts.
            if (offset <= 0)
            {
                File.Delete(verifyFileName);
                writer = File.CreateText(verifyFileName);
            }
            else
            {
                // Resumed files of 64 MB or less get no writer. ComandUploadSection then skips
                // writing MD5s, and isCommitQucikMd5File is set false.
                if (taskEntity.FileSize > 64 * 1024 * 1024)
                {
                    writer = File.AppendText(verifyFileName);
                    LogHelper.WriterLog(LogHelper.LogType.Info, DomainCache.UserInfo.userName, "BuildMd5FileByFileBlock", "服务器返回节点：" + offset + "本地记录起始节点：" + taskEntity.StartPosition);

                    // When offset equals StartPosition the file is appended to as it stands and
                    // the last block carries no verify code.
                    if (offset != taskEntity.StartPosition)
                    {
                        //插入之前数组里面的brokenDTO
                        ICollection<BlockEntity> collection = MyCache.GetBlockRecord().GetTaskBlockList(taskEntity.TaskId);
                        if (collection != null && collection.Count > 0)
                        {
                            // When the last stored block starts at the server's offset the local
                            // records already fit and nothing is rebuilt.
                            if (collection.ElementAt(collection.Count - 1).startPosition != offset)
                            {
                                //获得远程block
                                VerifyDataDTO dto = _opreatorDoc.getFileBlockInfo(DtoConverter.ToFileType(taskEntity.FileType), taskEntity.ParentFolderId, taskEntity.FileName, taskEntity.FileSize, taskEntity.QMD5);
                                if (dto != null && dto.blockList != null)
                                {
                                    // Different block counts: the server's list is trusted only if
                                    // every listed block matches the bytes of the local file at
                                    // its position.
                                    if (collection.Count != dto.blockList.Count)
                                    {
                                        if (!VerifyDataUseLocalFile(fileStream, dto))
                                        {
                                            this.ResetOffset(ref writer, ref offset, verifyFileName, taskEntity);
                                        }
                                        else
                                        {
                                            //使用本地文件构建校验文件
                                            this.RecoverLocalWithServerBlock(ref writer, verifyFileName, taskEntity, dto);
                                        }
                                    }
                                    else
                                    {
                                        // Same count: any block whose MD5 or size differs, or
                                        // whose start differs while both starts are positive,
                                        // forces a reset; when all match the existing file is
                                        // kept.
                                        bool reset = false;
                                        for (int i = 0; i < collection.Count; i++)
                                        {
                                            if (collection.ElementAt(i).blockMd5 != dto.blockList[i].blockMd5 ||
                                                collection.ElementAt(i).blockSize != dto.blockList[i].blockSize ||
                                                (collection.ElementAt(i).startPosition != dto.blockList[i].startPosition && collection.ElementAt(i).startPosition > 0 && dto.blockList[i].startPosition > 0))
                                            {
                                                reset = true;
                                                break;
                                            }
                                        }
                                        if (reset)
                                        {
                                            this.ResetOffset(ref writer, ref offset, verifyFileName, taskEntity);
                                        }
                                    }
                                }
                                else//本地数据库存在服务器数据不存在
                                {
                                    // Blocks recorded locally but none known to the server: start
                                    // over from byte 0.
                                    this.ResetOffset(ref writer, ref offset, verifyFileName, taskEntity);
                                }
                            }
                        }
                        else
                        {
                            // No local block records: rebuild from the server list if it is
                            // non-empty and matches the local file, otherwise start over.
                            VerifyDataDTO dto = _opreatorDoc.getFileBlockInfo(DtoConverter.ToFileType(taskEntity.FileType), taskEntity.ParentFolderId, taskEntity.FileName, taskEntity.FileSize, taskEntity.QMD5);
                            if (dto != null && dto.blockList != null && dto.blockList.Count > 0)
                            {
                                if (!VerifyDataUseLocalFile(fileStream, dto))
                                {
                                    this.ResetOffset(ref writer, ref offset, verifyFileName, taskEntity);
                                }
                                else
                                {
                                    //使用本地文件构建校验文件
                                    this.RecoverLocalWithServerBlock(ref writer, verifyFileName, taskEntity, dto);

                                }
                            }
                            else
                            {
                                this.ResetOffset(ref writer, ref offset, verifyFileName, taskEntity);
                            }
                        }
                        // After reconciliation, whichever way it went, the last block carries the
                        // verify code.
                        isCommitQucikMd5File = true;
                        LogHelper.WriterLog(LogHelper.LogType.Info, DomainCache.UserInfo.userName, "BuildMd5FileByFileBlock",
                            "服务器返回节点：" + offset + "大于本地起始节点：" + taskEntity.StartPosition + "!!!结束填充本地根据差异块填充本地verifyFileMD5文件!!!");
                    }
                    else
                    {
                        isCommitQucikMd5File = false;
                    }
                }
                else
                {
                    isCommitQucikMd5File = false;
                }
            }
            return writer;
        }

        /// <param name="fileStream">文件流</param>
        /// <param name="verifyDataDto">服务器获取的block数据</param>
        private bool VerifyDataUseLocalFile(FileStream fileStream, VerifyDataDTO verifyDataDto)
        {
            // Checks each server block against the local file by reading blockSize bytes from its
            // start position (0 when the position is not positive) and comparing MD5s. Returns
            // false at the first mismatch or when any exception occurs, such as a failed read.
            try
            {
                bool userLocalBlock = true;
                for (int i = 0; i < verifyDataDto.blockList.Count; i++)
                {
                    byte[] byteArray = new byte[verifyDataDto.blockList[i].blockSize];
                    fileStream.Seek(verifyDataDto.blockList[i].startPosition <= 0 ? 0 : verifyDataDto.blockList[i].startPosition, SeekOrigin.Begin);
                    fileStream.Read(byteArray, 0, byteArray.Length);
                    string md5 = Md5Help.GetMD5(byteArray);
                    if (md5 != verifyDataDto.blockList[i].blockMd5)
                    {
                        LogHelper.WriterLog(LogHelper.LogType.ERROR, "FileServiceLogic_VerifyDataUseLocalFile", "服务器返回的文件块信息与本地文件不一致！");
                        userLocalBlock = false;
                        break;
                    }
                }
                return userLocalBlock;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Restarts the upload from byte 0: offset and StartPosition are cleared, the verify file
        /// is recreated empty and the task's stored blocks are deleted. writer is passed by ref
        /// because it is closed and replaced here.
        /// </summary>
        private void ResetOffset(ref StreamWriter writer, ref long offset, string verifyFileName, TaskEntity task)
        {
            offset = 0;
            task.StartPosition = 0;
            writer.Close();
            File.Delete(verifyFileName);
            writer = File.CreateText(verifyFileName);
            MyCache.GetBlockRecord().DeleteTaskBlock(task.TaskId);
        }

        /// <summary>
        /// Replaces the task's stored blocks with the server's list and rewrites the verify file
        /// with the server MD5s in the same order. Inserts are made with false and committed once
        /// at the end, and StartPosition ends at the start of the last listed block.
        /// </summary>
        private void RecoverLocalWithServerBlock(ref StreamWriter writer, string verifyFileName, TaskEntity task, VerifyDataDTO verifyDataDto)
        {
            MyCache.GetBlockRecord().DeleteTaskBlock(task.TaskId);
            writer.Close();
            File.Delete(verifyFileName);
            writer = File.CreateText(verifyFileName);
            foreach (BlockInfo block in verifyDataDto.blockList)
            {
                MyCache.GetBlockRecord().InsertNewTaskBlock(new BlockEntity()
                {
                    taskId = task.TaskId,
                    blockMd5 = block.blockMd5,
                    blockSize = block.blockSize,
                    startPosition = block.startPosition
                }, false);
                writer.Write(block.blockMd5);
                task.StartPosition = block.startPosition;
            }
            MyCache.GetBlockRecord().Commit();
        }

        #region 上传文件部分

        /// <summary>
        /// Sends the first block of a new transfer, with start position -1 in the parameters. A
        /// short read means the whole file fits in this block, so the task is marked as on its last
        /// block. The block's MD5 is written to the verify file only after the request returns.
        /// Timing feeds UploadSpeedControl, which may sleep; the block is recorded and the task
        /// saved only for non-repair uploads without a receiver that are not approval files.
        /// </summary>
        private FileNewDTO UploadBlockStart(TaskEntity taskEntity, FileStream fileStream, bool ignoreSame, long fileId, long fileVersion, bool repaire, long receiverId, string receiverName, long senderId, string senderName, StreamWriter writer, long groupId, ref long blockResponseTimeStamp)
        {
            UploadSFBlockParam param = GetUploadBlockParam(taskEntity, ignoreSame, fileId, fileVersion, repaire, receiverId, receiverName, senderId, senderName, groupId, -1, DomainCache.ActivationBossModel, taskEntity.AutoRename);
            FileNewDTO uploadDto = null;
            Stopwatch sw = new Stopwatch();
            // Sized from UploadBlockByte, which ChunkedUpload has just reset to the default.
            byte[] byteArray = new byte[UploadBlockByte];
            int byteCount = fileStream.Read(byteArray, 0, byteArray.Length);
            if (byteCount > 0)
            {
                sw.Start();
                // Full buffer: the file is at least one block long. A file exactly one block long
                // also takes this branch, so LastBlock is not set for it.
                if (byteCount == byteArray.Length)
                {
                    param.blockMd5 = Md5Help.GetMD5(byteArray);
                    param.blockSize = byteArray.Length;
                    uploadDto = this.fileService.UploadSection(param, byteArray);
                    if (writer != null)
                        writer.Write(param.blockMd5);
                }
                else
                {
                    // Copied to an exact-length array so the MD5, blockSize and sent bytes cover
                    // only what was read: a 3 MiB file with a 4 MiB block sends 3145728 bytes.
                    byte[] newByteArray = new byte[byteCount];
                    Buffer.BlockCopy(byteArray, 0, newByteArray, 0, byteCount);
                    param.blockMd5 = Md5Help.GetMD5(newByteArray);
                    param.blockSize = newByteArray.Length;
                    taskEntity.LastBlock = true;

                    // LastBlock is committed to the store before sending, for interactive and
                    // offline-edit tasks only.
                    if (taskEntity.Isinteract || taskEntity.IsOfflineEidt)
                    {
                        if (taskEntity.TaskSuperiorId == 0)
                        {
                            if (taskEntity.Isinteract)
                            {
                                MyCache.GetOnlineEditTasks().Commit(false);
                            }
                            if (taskEntity.IsOfflineEidt)
                            {
                                MyCache.GetOfflineTaskRecord().Commit(false);
                            }
                        }
                        else
                        {
                            //子级
                            MyCache.GetTaskChildRecord().DBCommit(false);
                        }
                    }
                    uploadDto = this.fileService.UploadSection(param, newByteArray);
                    if (writer != null)
                        writer.Write(param.blockMd5);
                }
                // The elapsed time covers hashing and the request but not the throttling sleep
                // that follows.
                sw.Stop();
                blockResponseTimeStamp = sw.ElapsedMilliseconds;
                sw.Reset();
                long speed = 0;
                speed = UploadSpeedControl(blockResponseTimeStamp, speed);
                taskEntity.Speed = speed;
                if (uploadDto != null && !repaire && receiverId == 0 && !taskEntity.IsApproveFile)
                {
                    // Stored with start position -1, the value sent for this block.
                    MyCache.GetBlockRecord().InsertNewTaskBlock(new BlockEntity()
                    {
                        taskId = taskEntity.TaskId,
                        blockMd5 = param.blockMd5,
                        blockSize = param.blockSize,
                        startPosition = param.startPosition
                    }, true);
                    
                    UploadUpdateTask(taskEntity);
                    
                    if (taskEntity.IsOfflineEidt)
                    {
                        MyCache.GetOfflineTaskRecord().UpdatedTask(taskEntity);
                    }
                }
            }

            return uploadDto;
        }

        /// <summary>
        /// Builds the block request from the task and the call's arguments. quickVerifyCode starts
        /// empty and is filled only for the last block by ComandUploadSection; blockMd5 and
        /// blockSize are set by the caller once the block is read. offset is -1 for the first block
        /// and the server-reported position afterwards.
        /// </summary>
        private static UploadSFBlockParam GetUploadBlockParam(TaskEntity taskEntity, bool ignoreSame, long fileId, long fileVersion, bool repaire, long receiverId, string receiverName, long senderId, string senderName, long groupId, long offset, bool boss, bool autoRename)
        {
            UploadSFBlockParam param = new UploadSFBlockParam();
            param.folderId = taskEntity.ParentFolderId;
            param.name = taskEntity.FileName;
            param.md5 = taskEntity.FileMd5;
            param.size = taskEntity.FileSize;
            param.startPosition = offset;
            param.type = DtoConverter.ToFileType(taskEntity.FileType);
            param.ignoreSame = ignoreSame;
            param.quickVerifyCode = "";
            param.repaire = repaire;
            param.shareId = taskEntity.ShareId;
            param.qmd5= taskEntity.QMD5;
            param.qmd5Conflict = taskEntity.Qmd5Conflict;
            param.fileId = fileId;
            param.version = fileVersion;
            param.receiverId = receiverId;
            param.receiverName = receiverName;
            param.senderId = senderId;
            param.senderName = senderName;
            param.groupId = groupId;
            param.boss = boss;
            param.autoRename = autoRename;
            return param;
        }

        /// <summary>
        /// Resizes the next block from the elapsed milliseconds of the last one. The size is scaled
        /// by range, then doubled, then capped at the smaller of twice MyCache.UploadSpeedLimitB
        /// and the maximum block, then raised to the minimum block; the minimum wins when the cap
        /// is lower.
        /// </summary>
        private void CalSpeed(long blockResponseTimeStamp)
        {
            long calculateLimitSpeed = MyCache.UploadSpeedLimitB * 2 < _uploadMaximumBlockByte ? MyCache.UploadSpeedLimitB * 2 : _uploadMaximumBlockByte;
            // 1200–2200 ms: halved, so unchanged after doubling. Example: 4194304 at 1500 ms →
            // 2097152 → 4194304.
            if (blockResponseTimeStamp >= 1200 && blockResponseTimeStamp <= 2200)
            {
                UploadBlockByte = Convert.ToInt64(UploadBlockByte / 2);
            }
            else if (blockResponseTimeStamp > 2200)
            {
                // Above 2200 ms: divided by the seconds taken. Example: 4194304 at 4000 ms →
                // 1048576 → doubled to 2097152.
                UploadBlockByte = Convert.ToInt64((double)UploadBlockByte / ((double)blockResponseTimeStamp / 1000));
            }
            else if (blockResponseTimeStamp < 500)
            {
                // Under 500 ms: multiplied by 1000 / ms, at most 5 and cut to a whole number.
                // Example: 250 ms gives 4, so 4194304 → 16777216 → 33554432 before the cap. At 0
                // ms the ratio is infinite and becomes 5.
                double timesRatio = 1000 / (double)blockResponseTimeStamp;
                timesRatio = timesRatio > 5 ? 5 : timesRatio;
                UploadBlockByte = UploadBlockByte * (long)timesRatio;
            }
            else
            {
                // 500–1199 ms: halved and multiplied by 1.1, so about 1.1 times the old size after
                // doubling.
                UploadBlockByte = Convert.ToInt64(UploadBlockByte / 2 * 1.1);
            }
            UploadBlockByte = UploadBlockByte * 2;
            if (UploadBlockByte > calculateLimitSpeed)
            {
                UploadBlockByte = calculateLimitSpeed;
            }
            if (UploadBlockByte < _uploadMinimumBlockByte)
            {
                UploadBlockByte = _uploadMinimumBlockByte;
            }
        }

        /// <summary>
        /// Sends one block after the first and returns the server's DTO. CalSpeed recomputes the
        /// block size from the previous block's time before reading. The last block is recognized
        /// when offset plus bytes read equals the file size; it is sent only once the full MD5 is
        /// known, and any exception during it is rethrown as "errorProcessing" for normal uploads
        /// or as message plus stack trace for repair, so a normal upload's caller never sees the
        /// server's own code. Progress, block records and store updates follow each block.
        /// </summary>
        private FileNewDTO ChunkedUploadAppend(TaskEntity taskEntity, FileStream fileStream, long offset, bool ignoreSame, long fileId, long fileVersion, bool repaire, long receiverId, string receiverName, long senderId, string senderName, StreamWriter writer, string md5Path, bool isCommitMd5File, long groupId, ref long blockResponseTimeStamp)
        {
            FileNewDTO uploadDto = null;
            Stopwatch sw = new Stopwatch();
            //计算速度
            CalSpeed(blockResponseTimeStamp);
            // Buffer sized from the value CalSpeed just set.
            byte[] byteArray = new byte[UploadBlockByte];
            int byteCount = fileStream.Read(byteArray, 0, byteArray.Length);

            if (byteCount > 0)
            {
                UploadSFBlockParam param = GetUploadBlockParam(taskEntity, ignoreSame, fileId, fileVersion, repaire, receiverId, receiverName, senderId, senderName, groupId, offset, DomainCache.ActivationBossModel, taskEntity.AutoRename);
                sw.Start();
                // param.size is the task's FileSize, so this test relies on FileSize matching the
                // length on disk, which Upload sets before any block is sent.
                if ((offset + byteCount) == param.size)
                {
                    //最后一块线程等待
                    try
                    {
                        // The last block needs the full MD5; without it "errorLocalProcessing" is
                        // thrown and converted by the catch below.
                        if (!string.IsNullOrEmpty(taskEntity.FileMd5))
                        {
                            taskEntity.LastBlock = true;

                            if (taskEntity.Isinteract || taskEntity.IsOfflineEidt)
                            {
                                if (taskEntity.TaskSuperiorId == 0)
                                {
                                    if (taskEntity.Isinteract)
                                    {
                                        MyCache.GetOnlineEditTasks().Commit(false);
                                    }
                                    if (taskEntity.IsOfflineEidt)
                                    {
                                        MyCache.GetOfflineTaskRecord().Commit(false);
                                    }
                                }
                                else
                                {
                                    //子级
                                    MyCache.GetTaskChildRecord().DBCommit(false);
                                }
                            }

                            LogHelper.WriterLog(LogHelper.LogType.Info, "ChunkedUploadAppend", "上传文件最后一块开始");
                            uploadDto = ComandUploadSection(uploadDto, byteArray, byteCount, param, true, writer, md5Path, isCommitMd5File);
                            LogHelper.WriterLog(LogHelper.LogType.Info, "ChunkedUploadAppend", "上传文件最后一块结束");
                        }
                        else
                        {
                            LogHelper.WriterLog(LogHelper.LogType.Info, "ChunkedUploadAppend", "上传文件最后一块本地文件MD5还在计算中");

                            throw new Exception("errorLocalProcessing");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logged at Info level before being rethrown in the converted form.
                        LogHelper.WriterLog(LogHelper.LogType.Info, "ChunkedUploadAppend", "上传文件最后一块异常：" + ex.Message);
                        if (!repaire)
                        {
                            throw new Exception("errorProcessing");
                        }
                        throw new Exception(ex.Message + ex.StackTrace);
                    }
                }
                else
                {
                    uploadDto = ComandUploadSection(uploadDto, byteArray, byteCount, param, false, writer, md5Path, isCommitMd5File);
                }
                // The server's received count becomes the resume point stored on the task.
                taskEntity.StartPosition = uploadDto.uploadedSize;

                sw.Stop();
                blockResponseTimeStamp = sw.ElapsedMilliseconds;
                sw.Reset();
                LogHelper.WriterLog(LogHelper.LogType.Info, "", blockResponseTimeStamp.ToString());

                long speed = 0;
                speed = UploadSpeedControl(blockResponseTimeStamp, speed);
                taskEntity.Speed = speed;
                // When repaire is passed but the task itself is not a repair task, the block's
                // share goes to MyCache.repaireNum instead of the task's progress.
                if (repaire && !taskEntity.Repaire)
                {
                    MyCache.repaireNum = MyCache.repaireNum + Convert.ToDecimal(byteCount) / Convert.ToDecimal(taskEntity.FileSize) * 100;
                }
                else
                {
                    // Progress grows by the block's share of the file: an 8 MiB block of an 80 MiB
                    // file adds 10.
                    taskEntity.Progress = taskEntity.Progress + Convert.ToDecimal(byteCount) / Convert.ToDecimal(taskEntity.FileSize) * 100;
                    if (receiverId == 0 && !taskEntity.IsApproveFile)
                    {
                        MyCache.GetBlockRecord().InsertNewTaskBlock(new BlockEntity()
                            {
                                taskId = taskEntity.TaskId,
                                blockMd5 = param.blockMd5,
                                blockSize = param.blockSize,
                                startPosition = param.startPosition
                            }
                            , true);
                        
                        UploadUpdateTask(taskEntity);
                        
                    }
                }
                if (taskEntity.IsOfflineEidt)
                {
                    MyCache.GetOfflineTaskRecord().UpdatedTask(taskEntity);
                }
                sw.Reset();
            }
            return uploadDto;
        }

        /// <summary>
        /// Saves the task to the store that owns it: offline-edit, interactive, the upload store
        /// for top-level tasks, the child-task record otherwise.
        /// </summary>
        private static void UploadUpdateTask(TaskEntity addtaskObj)
        {
            if (addtaskObj.IsOfflineEidt)
            {
                MyCache.GetOfflineTaskRecord().UpdatedTask(addtaskObj);
            }
            else
            {
                if (addtaskObj.Isinteract)
                {
                    MyCache.GetOnlineEditTasks().UpdatedTask(addtaskObj);
                }
                else
                {
                    if (addtaskObj.TaskSuperiorId == 0)
                    {
                        MyCache.GetUploadTasks().UpdatedTask(addtaskObj);
                    }
                    else
                    {
                        MyCache.GetTaskChildRecord().UpdatedTask(addtaskObj);
                    }
                }
            }
        }

        /// <summary>
        /// Pads each block to at least 2000 ms by sleeping, so the rate cannot exceed one block per
        /// two seconds. Speed is the current UploadBlockByte, not the bytes actually sent, divided
        /// by whole seconds: a 4194304-byte block taking 800 ms sleeps 1200 ms and reports 2097152
        /// bytes per second; at 2500 ms the division uses 2 seconds.
        /// </summary>
        private long UploadSpeedControl(long blockResponseTimeStamp, long speed)
        {
            if (blockResponseTimeStamp < 2000)
            {
                System.Threading.Thread.Sleep(Convert.ToInt32(2000 - blockResponseTimeStamp));
                blockResponseTimeStamp = 2000;
            }
            speed = Convert.ToInt64((double)UploadBlockByte / (blockResponseTimeStamp / (long)1000));
            return speed;
        }

        /// <summary>
        /// Sends one block after the first. For the last block (IsWait) the MD5 is appended and the
        /// verify file closed first so its contents are complete; when isCommitMd5File is set the
        /// MD5 of the whole verify file goes out as quickVerifyCode through UploadSectionWait, and
        /// the verify file is deleted once that call returns. Other blocks go through UploadSection
        /// and their MD5 is appended only after the request returns, so a failed block leaves no
        /// entry.
        /// </summary>
        private FileNewDTO ComandUploadSection(FileNewDTO uploadDto, byte[] byteArray, int byteCount, UploadSFBlockParam param, bool IsWait, StreamWriter writer, string md5Path, bool isCommitMd5File)
        {
            if (IsWait)
            {
                if (byteCount == byteArray.Length)
                {

                    param.blockMd5 = Md5Help.GetMD5(byteArray);
                    param.blockSize = byteArray.Length;
                    if (writer != null)
                    {
                        writer.Write(param.blockMd5);
                        writer.Close();
                    }
                    //最终验证块的MD5，只有当确认服务器返回上传文件指针==本地块起始位置才commit
                    if (isCommitMd5File)
                    {
                        // Computed after the writer is closed, so it covers every block MD5
                        // including this one.
                        param.quickVerifyCode = Md5Help.GetMD5(File.ReadAllBytes(md5Path));
                    }
                    uploadDto = this.fileService.UploadSectionWait(param, byteArray);
                    File.Delete(md5Path);
                }
                else
                {
                    // Short read: copied to an exact-length array so the MD5 and sent bytes cover
                    // only what was read.
                    byte[] newByteArray = new byte[byteCount];
                    Buffer.BlockCopy(byteArray, 0, newByteArray, 0, byteCount);
                    param.blockMd5 = Md5Help.GetMD5(newByteArray);
                    param.blockSize = newByteArray.Length;
                    if (writer != null)
                    {
                        writer.Write(param.blockMd5);
                        writer.Close();
                    }
                    //最终验证块的MD5
                    if (isCommitMd5File)
                    {
                        param.quickVerifyCode = Md5Help.GetMD5(File.ReadAllBytes(md5Path));
                    }
                    uploadDto = this.fileService.UploadSectionWait(param, newByteArray);
                    File.Delete(md5Path);
                }
            }
            else
            {
                if (byteCount == byteArray.Length)
                {
                    param.blockMd5 = Md5Help.GetMD5(byteArray);
                    param.blockSize = byteArray.Length;
                    uploadDto = this.fileService.UploadSection(param, byteArray);
                    if (writer != null)
                        writer.Write(param.blockMd5);
                }
                else
                {
                    byte[] newByteArray = new byte[byteCount];
                    Buffer.BlockCopy(byteArray, 0, newByteArray, 0, byteCount);
                    param.blockMd5 = Md5Help.GetMD5(newByteArray);
                    param.blockSize = newByteArray.Length;

                    uploadDto = this.fileService.UploadSection(param, newByteArray);
                    if (writer != null)
                        writer.Write(param.blockMd5);
                }
            }
            return uploadDto;
        }

        /// <summary>
        /// Single-request upload of the whole file through the domain FileService; isTiny passes
        /// through for files the caller did not check with the server.
        /// </summary>
        public FileNewDTO UploadSingle(FileInfo localFileInfo, long parentFolderId, FileEntityType fileType, bool ignoreSame, string fileName, string fileMd5, long fileId, long fileVersion, bool repaire, long shareId, bool isTiny = false)
        {
            return this.fileService.UploadFile(localFileInfo, parentFolderId, DtoConverter.ToFileType(fileType), ignoreSame, fileName, fileMd5, fileId, fileVersion, shareId, isTiny);
        }

        #endregion

        #region 下载

        /// <summary>
        /// Runs one download task: DownloadFile fills the ".cache" file, then this method moves it
        /// into place and completes the task, or deletes the task when cancelled. The task is
        /// counted as running around the whole call and every exception inside the try is
        /// swallowed; the cast happens before the try, so a wrong argument type throws.
        /// </summary>
        public void DownLoadCommand(object down)
        {
            TaskEntity taskEntity = (TaskEntity)down;
            try
            {
                this.IncrementQueen(taskEntity);
                // DownloadFile also returns true when its read loop broke on a stop flag, so the
                // same conditions are tested again here before anything is finalized.
                if (DownloadFile(taskEntity))
                {
                    if ((MyCache.downloadStop && !taskEntity.Isinteract && !taskEntity.IsOfflineEidt && !taskEntity.IsReceiveFile) ||
                        (MyCache.downloadStopTaskId == taskEntity.TaskId && !taskEntity.Isinteract) ||
                        (MyCache.downloadReceiveFileStopTaskId == taskEntity.TaskId ||
                             taskEntity.TaskStatus == TaskStatus.Local_Failed ||
                             taskEntity.TaskStatus == TaskStatus.Canceled ||
                             taskEntity.TaskStatus == TaskStatus.Failed))
                    {
                        // Stop ids are cleared only when they name this task.
                        if (taskEntity.TaskId == MyCache.downloadStopTaskId)
                        {
                            MyCache.downloadStopTaskId = 0;
                        }
                        if (taskEntity.TaskId == MyCache.downloadReceiveFileStopTaskId)
                        {
                            MyCache.downloadReceiveFileStopTaskId = 0;
                        }
                        // Cancel or a pending delete removes the non-interactive task; in the
                        // other stop cases the task is left as it is and this method leaves its
                        // cache file in place.
                        if ((taskEntity.TaskStatus == TaskStatus.Canceled || MyCache.isDownDelete) && !taskEntity.Isinteract)
                        {
                            DownloadDeleteTask(taskEntity);
                        }
                    }
                    else
                    {
                        string fileCachePath = string.Empty;
                        if (!taskEntity.IsFolder)
                        {
                            // For a folder the path is the local directory itself, and the length
                            // test below is skipped.
                            fileCachePath = taskEntity.LocalPath + taskEntity.LocalFileName + ".cache";
                        }
                        else
                        {
                            fileCachePath = taskEntity.LocalPath;
                        }
                        FileInfo fileInfo = new FileInfo(fileCachePath);
                        try
                        {
                            // A file is finished only when the cache length equals FileSize; any
                            // other length goes to the mismatch branch.
                            if (taskEntity.IsFolder || fileInfo.Length == taskEntity.FileSize)
                            {
                                // IgnoreSame means overwrite: the existing target is deleted, and
                                // if that fails the error is logged and, for ordinary tasks, the
                                // numbered-name step below picks a new name.
                                if (taskEntity.IgnoreSame)
                                {
                                    if (!taskEntity.IsFolder)
                                    {
                                        try
                                        {
                                            File.Delete(taskEntity.LocalPath + taskEntity.LocalFileName);
                                        }
                                        catch (Exception e)
                                        {
                                            LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName,
                                                _ModuleName, "下载覆盖文件删除失败：" + e.Message);
                                        }
                                    }

                                }
                                //判断目标文件是否存在
                                if (!taskEntity.Isinteract && !taskEntity.IsOfflineEidt && File.Exists(taskEntity.LocalPath + taskEntity.LocalFileName))
                                {
                                    // A free name is found by inserting a counter before the last
                                    // dot: report.pdf becomes report(1).pdf, then report(2).pdf; a
                                    // name without a dot gets the counter at the end.
                                    int cycle = 1;
                                    int dotIndex = taskEntity.LocalFileName.LastIndexOf('.');
                                    string fName = dotIndex >= 0 ? taskEntity.LocalFileName.Substring(0, dotIndex) : taskEntity.LocalFileName;
                                    string fExt = dotIndex >= 0 ? taskEntity.LocalFileName.Substring(dotIndex) : string.Empty;
                                    string fileName;
                                    while (true)
                                    {
                                        fileName = fName + "(" + cycle + ")" + fExt;
                                        if (!File.Exists(taskEntity.LocalPath + fileName))
                                        {
                                            break;
                                        }
                                        cycle++;
                                    }
                                    taskEntity.LocalFileName = fileName;
                                }
                                if (!taskEntity.IsFolder)
                                {
                                    // MoveTo also points fileInfo at the new path, so the write
                                    // time read next is the moved file's.
                                    fileInfo.MoveTo(taskEntity.LocalPath + taskEntity.LocalFileName);
                                }
                                try
                                {
                                    taskEntity.LocalFileLastUpdateDate = fileInfo.LastWriteTime;
                                }
                                catch (Exception ex)
                                {

                                }
                                if (!taskEntity.Isinteract)
                                {
                                    if (taskEntity.IsOfflineEidt)
                                    {
                                        MyCache.GetOfflineTaskRecord().CompleteEx(taskEntity);
                                    }
                                    else
                                    {
                                        if (taskEntity.IsReceiveFile)
                                        {
                                            MyCache.GetDownTasks().Complete(taskEntity);
                                        }
                                        else
                                        {
                                            MyCache.GetDownTasks().Complete(taskEntity);
                                        }
                                    }
                                }
                                else
                                {
                                    // Interactive downloads open the file when ThId is 0 and clear
                                    // the MyCache fields that track the interactive download.
                                    if (taskEntity.ThId == 0)
                                    {
                                        _opreatorDoc.OpenFile(taskEntity.LocalPath + taskEntity.LocalFileName, taskEntity.FileId, taskEntity);
                                    }
                                    MyCache.IsinteractDownloadFileId = 0;
                                    MyCache.IsinteractFileName = string.Empty;
                                    MyCache.IsinteractPath = string.Empty;

                                    //联动缓存
                                    MyCache.GetOnlineEditTasks().RecentUseDocReplace(taskEntity, false);

                                    this.InteractEvent();
                                }
                                LogHelper.WriterLog(LogHelper.LogType.Info, DomainCache.UserInfo.userName, _ModuleName, "下载文件成功：" + taskEntity.LocalFileName);
                            }
                            else
                            {
                                try
                                {
                                    // Size mismatch: offline-edit tasks are failed and saved;
                                    // ordinary tasks are only marked Failed and keep their cache
                                    // file; interactive and offline-edit tasks lose it.
                                    if (taskEntity.IsOfflineEidt)
                                    {
                                        DownloadFailedTask(taskEntity);
                                        MyCache.GetOfflineTaskRecord().ReplaceTask(taskEntity);
                                    }
                                    if (!taskEntity.Isinteract && !taskEntity.IsOfflineEidt)
                                    {
                                        taskEntity.TaskStatus = TaskStatus.Failed;
                                    }
                                    else
                                    {
                                        File.Delete(fileCachePath);
                                    }
                                }
                                catch (Exception exx)
                                {
                                    LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, "删除失败：文件下载大小不一致" + exx.Message);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any error while finalizing deletes the cache file so the next
                            // attempt starts from zero.
                            if (File.Exists(fileCachePath))
                            {
                                File.Delete(fileCachePath);
                            }
                            LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, ex.StackTrace);
                        }
                    }
                }
                else
                {
                    // DownloadFile returned false; interactive tracking is cleared only for Failed
                    // or Canceled tasks.
                    if (taskEntity.Isinteract)
                    {
                        if (taskEntity.TaskStatus == TaskStatus.Failed || taskEntity.TaskStatus == TaskStatus.Canceled)
                        {
                            MyCache.IsinteractDownloadFileId = 0;
                            MyCache.IsinteractFileName = string.Empty;
                            MyCache.IsinteractPath = string.Empty;
                        }
                    }
                }
                // Received-file downloads decrement their run count without Interlocked, and go to
                // the failed state unless their status is Finish by now.
                if (taskEntity.IsReceiveFile)
                {
                    MyCache.dowReceiveFileRunNum--;
                    if (taskEntity.TaskStatus != TaskStatus.Finish)
                    {
                        MyCache.GetDownTasks().Failed(taskEntity);
                    }
                }

            }
            catch (Exception ex1) { }//避免因下载错误而影响程序运行
            finally
            {
                // Always runs, even after a swallowed exception, to undo the increment at the
                // start.
                this.DecrementQueen(taskEntity);
            }
        }

        /// <summary>
        /// Deletes a download from its owning store: offline-edit, interactive, then the download
        /// store.
        /// </summary>
        private static void DownloadDeleteTask(TaskEntity addtaskObj)
        {
            if (addtaskObj.IsOfflineEidt)
            {
                MyCache.GetOfflineTaskRecord().Delete(addtaskObj);
            }
            else
            {
                if (addtaskObj.Isinteract)
                {
                    MyCache.GetOnlineEditTasks().Delete(addtaskObj);
                }
                else
                {
                    MyCache.GetDownTasks().Delete(addtaskObj);
                }
            }
        }

        /// <summary>
        /// 下载check
        /// </summary>
        /// <param name="taskent"></param>
        public static bool DownloadFile(TaskEntity taskent)
        {
            // Downloads the task's file into LocalPath + LocalFileName + ".cache" and returns true
            // when the transfer ended without error, including when the loop stopped early on a
            // stop or cancel flag. Files with a positive size are first checked with the server
            // for URL, MD5 and size, then streamed, with an HTTP range when resuming. Empty files
            // and folders are only confirmed on the server. Errors set ComErr and route the task;
            // an expired URL restarts the download from scratch by calling this method again.
            ixvatro.torvenex.domain.service.FileService service = new ixvatro.torvenex.domain.service.FileService();
            string downloadFilePathTemp = string.Empty;
            bool downok = false;
            long offset = 0;
            if (taskent.FileSize > 0)
            {
                FileStream fs = null;
                try
                {
                    downloadFilePathTemp = taskent.LocalPath + taskent.LocalFileName + ".cache";
                    LogHelper.WriterLog(LogHelper.LogType.Info, "DownloadFile", taskent.FileName + "下载check开始");
                    // The URL held before this call; a non-empty value means an earlier attempt
                    // began and its cache file may be resumed.
                    string tempDownloadUrl = taskent.DownLoadUrl;
                    FileDownloadDTO dto = service.DownLoadCheck(taskent.FileId, DtoConverter.ToFileType(taskent.FileType), taskent.ShareId);
                    if (dto != null)
                    {
                        taskent.DownLoadUrl = dto.url;
                        string errMsg = string.Empty;

                        Uri uri = new Uri(
                            string.Format(DomainCache.UploadBaseUrl + taskent.DownLoadUrl));
                        string fileLocalFile = taskent.LocalPath + taskent.LocalFileName + ".cache";
                        taskent.Progress = 0;
                        taskent.Speed = 0;
                        if (!Directory.Exists(taskent.LocalPath))
                        {
                            Directory.CreateDirectory(taskent.LocalPath);
                        }
                        //存在一局部内容下载的文件
                        if (File.Exists(fileLocalFile))
                        {
                            // Resume only when an earlier attempt existed and the server MD5
                            // equals the stored one. A cache file already at full size returns
                            // true with no request, and finally still runs; otherwise writing
                            // continues at its end.
                            if (!string.IsNullOrEmpty(tempDownloadUrl))
                            {
                                if (taskent.FileMd5 != null && taskent.FileMd5.Equals(dto.md5))
                                {
                                    FileInfo fileInfo = new FileInfo(fileLocalFile);
                                    if (fileInfo.Length == taskent.FileSize)
                                    {
                                        return true;
                                    }
                                    // File.OpenWrite starts at position 0, so seeking by the file
                                    // length from the current position puts new bytes after the
                                    // existing ones.
                                    fs = File.OpenWrite(fileLocalFile);
                                    offset = fs.Length;
                                    fs.Seek(offset, SeekOrigin.Current);
                                    taskent.Progress = Convert.ToDecimal(offset) / Convert.ToDecimal(taskent.FileSize) * 100;
                                }
                                else
                                {
                                    // The server content changed: the partial file is discarded
                                    // and the task adopts the server's MD5 and size.
                                    File.Delete(fileLocalFile);
                                    fs = new FileStream(fileLocalFile, FileMode.Create);
                                    offset = 0;
                                    taskent.FileMd5 = dto.md5;
                                    taskent.FileSize = dto.size;
                                }
                            }
                            else
                            {
                                // No earlier URL: the partial file is discarded, while FileMd5 and
                                // FileSize are left as they are.
                                File.Delete(fileLocalFile);
                                fs = new FileStream(fileLocalFile, FileMode.Create);
                                offset = 0;
                            }
                        }
                        else
                        {
                            // No partial file: a fresh download using the server's MD5 and size.
                            taskent.FileMd5 = dto.md5;
                            taskent.FileSize = dto.size;
                            fs = new FileStream(fileLocalFile, FileMode.Create);
                            offset = 0;
                        }
                        var httpWebRequest = (HttpWebRequest) WebRequest.Create(uri);
                        // The 3000 ms timeout applies to obtaining the response.
                        httpWebRequest.Timeout = 3000;
                        httpWebRequest.Headers.Add(ServiceHelp.UserTokenKey, DomainCache.LogonDTO.ut);
                        httpWebRequest.Headers.Add(ServiceHelp.ApiVersionKey, "pelrafen.v4");
                        // Range from offset to the end, matching the bytes already in the cache
                        // file.
                        if (offset > 0)
                            httpWebRequest.AddRange(offset);
                        using (var response = httpWebRequest.GetResponse())
                        {
                            using (Stream stream = response.GetResponseStream())
                            {
                                if (stream != null)
                                {
                                    MyCache.isDowMaxAttemptNum = 10;
                                    MyCache.isDowOffMaxAttemptNum = 10;
                                    Stopwatch swsp = new Stopwatch();
                                    // The read buffer is 4096 bytes, or the speed limit divided by
                                    // 1000 when the limit is at most 2097152: a limit of 1048576
                                    // gives 1048-byte reads.
                                    int readLength = 1024 * 4;
                                    if (MyCache.DownloadSpeedLimitB <= 2097152)
                                    {
                                        readLength = MyCache.DownloadSpeedLimitB / 1000;
                                    }
                                    using (BinaryWriter bw = new BinaryWriter(fs))
                                    {
                                        byte[] byteArray = new byte[readLength];
                                        swsp.Start();
                                        int read;
                                        long tp = 0; //截至目前下载的整体大小
                                        double lastMillisecondsRef = 0;
                                        double tpd = 0;
                                        double timeRef = 0;
                                        lastMillisecondsRef = swsp.Elapsed.TotalMilliseconds;
                                        while ((read = stream.Read(byteArray, 0, byteArray.Length)) > 0)
                                        {
                                            // Same stop test as DownLoadCommand; breaking here
                                            // still lets downok become true, and DownLoadCommand
                                            // detects the stop.
                                            if ((MyCache.downloadStop && !taskent.Isinteract && !taskent.IsOfflineEidt && !taskent.IsReceiveFile) ||
                                                 MyCache.downloadStopTaskId == taskent.TaskId && !taskent.Isinteract ||
                                                 (MyCache.downloadReceiveFileStopTaskId == taskent.TaskId ||
                                                     taskent.TaskStatus == TaskStatus.Local_Failed ||
                                                     taskent.TaskStatus == TaskStatus.Canceled ||
                                                     taskent.TaskStatus == TaskStatus.Failed))
                                            {
                                                break;
                                            }
                                            tpd += read;
                                            tp += read;
                                            bw.Write(byteArray, 0, read);
                                            taskent.ComErr = "";
                                            taskent.TaskStatus = TaskStatus.Downloading;
                                            timeRef = swsp.Elapsed.TotalMilliseconds - lastMillisecondsRef;
                                            // Progress and speed are updated at most once per
                                            // second from the bytes since the last update. Speed
                                            // is bytes per millisecond, rounded, times 1024:
                                            // 2000000 bytes in 1000.5 ms gives 1999 × 1024 =
                                            // 2046976.
                                            if (timeRef > 1000)
                                            {
                                                taskent.Progress = taskent.Progress + (decimal)(long)tpd / Convert.ToDecimal(taskent.FileSize) * 100;
                                                taskent.Speed = Convert.ToInt64(tpd / timeRef) * 1024;
                                                lastMillisecondsRef = swsp.Elapsed.TotalMilliseconds;
                                                tpd = 0;
                                                timeRef = 0;
                                            }
                                            // The task is saved to its store after every read, not
                                            // only on progress updates.
                                            ReplaceTaskByDownload(taskent);
                                            if (taskent.IsOfflineEidt)
                                            {
                                                MyCache.GetOfflineTaskRecord().ReplaceTask(taskent);
                                            }

                                            // When the average rate since this attempt began
                                            // exceeds the limit, the thread sleeps 1 ms before the
                                            // next read; bytes from an earlier attempt are not
                                            // counted.
                                            if (tp / swsp.Elapsed.TotalSeconds > MyCache.DownloadSpeedLimitB)
                                            {
                                                System.Threading.Thread.Sleep(1);
                                            }
                                        }

                                        swsp.Stop();
                                        bw.Flush();
                                    }
                                }
                            }
                        }
                        LogHelper.WriterLog(LogHelper.LogType.Info, DomainCache.UserInfo.userName, _ModuleName, string.Format("文件下载成功！ url： {0}，文件名： {1}", uri, taskent.FileName));
                        downok = true;

                    }
                }
                catch (Exception ex)
                {
                    LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, "文件下载错误！" + ex.Message);
                    string errorMsg = string.Empty;
                    string errorLog = string.Empty;
                    // Expired URL: the partial file is deleted and the stored URL cleared, so the
                    // recursive call starts a fresh download with a new URL.
                    if (ex.Message == "errorDownloadUrlExpire")
                    {
                        LogHelper.WriterLog(LogHelper.LogType.Info, "MainHelper_Download", taskent.FileName + "下载地址过期重试下载：" + ex.Message);
                        try
                        {
                            if (File.Exists(downloadFilePathTemp))
                            {
                                File.Delete(downloadFilePathTemp);
                            }
                        }
                        catch (Exception em)
                        {
                            LogHelper.WriterLog(LogHelper.LogType.Info, "MainHelper_Download", taskent.FileName + "下载地址过期重试下载删除缓存文件失败：" + ex.Message);
                        }

                        taskent.DownLoadUrl = string.Empty;
                        // downok takes the retry's result.
                        downok = DownloadFile(taskent);
                    }
                    else
                    {
                        bool isdel = false;
                        try
                        {
                            errorMsg = ErrInfo.GetErrInfo(ex.Message);
                            errorLog = errorMsg;
                            // A "404" in the message cancels the task instead of failing it.
                            if (ex.Message != null && ex.Message.Contains("404"))
                            {
                                isdel = true;
                            }
                        }
                        catch (Exception exa)
                        {
                            // 让UI停止2.5秒, 以便让用户看到"取消下载中" 状态.
                            Thread.Sleep(2500);
                            if (ex.Message != null && ex.Message.Contains("404"))
                            {
                                isdel = true;
                                errorMsg = "服务器文件未找到,请联系管理员!";
                                errorLog = "未知错误!" + ex.Message;
                            }
                            else
                            {
                                errorMsg = "网络异常!";
                                errorLog = "未知错误!" + ex.Message;
                            }
                        }
                        LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, errorLog);
                        taskent.ComErr = errorMsg;
                        if (isdel)
                        {
                            DownloadCancelTask(taskent);
                        }
                        else
                        {
                            DownloadFailedTask(taskent);
                        }
                        // Set after routing, so the handler saw the earlier status.
                        if (ex.Message == "errorFileDeleted")
                        {
                            taskent.TaskStatus = TaskStatus.Local_Failed;
                        }
                        if (taskent.IsOfflineEidt)
                        {
                            MyCache.GetOfflineTaskRecord().ReplaceTask(taskent);
                        }
                        downok = false;
                    }
                }
                finally
                {
                    // Also closes the stream when the method returned early for a complete cache
                    // file.
                    if (fs != null)
                    {
                        fs.Close();
                    }
                }
            }
            else
            {
                try
                {
                    // Empty file or folder: the server lookup confirms it, and an exception from
                    // it is reported like a download error.
                    service.GetFileInfo(taskent.FileId, DtoConverter.ToFileType(taskent.FileType), taskent.ShareId, DomainCache.ActivationBossModel);
                    if (!Directory.Exists(taskent.LocalPath))
                    {
                        Directory.CreateDirectory(taskent.LocalPath);
                    }
                    // Non-folders get an empty cache file so DownLoadCommand can move it like any
                    // other download; folders only get the directory.
                    if (!taskent.IsFolder)
                    {
                        File.Create(taskent.LocalPath + taskent.LocalFileName + ".cache").Close();
                    }
                    taskent.Progress = 100;
                    downok = true;
                }
                catch (Exception ex)
                {
                    if (ex.Message == "errorFileDeleted")
                    {
                        taskent.TaskStatus = TaskStatus.Local_Failed;
                    }
                    string errorMsg = ErrInfo.GetErrInfo(ex.Message);
                    taskent.ComErr = errorMsg;
                    LogHelper.WriterLog(LogHelper.LogType.Info, "MainHelper_Download", taskent.FileName + "下载地址过期重试下载：" + ex.Message);
                    downok = false;
                }
            }

            return downok;
        }

        /// <summary>
        /// Marks a failed download in its owning store: offline-edit, interactive, then the
        /// download store.
        /// </summary>
        private static void DownloadFailedTask(TaskEntity addtaskObj)
        {
            if (addtaskObj.IsOfflineEidt)
            {
                MyCache.GetOfflineTaskRecord().Failed(addtaskObj);
                return;
            }
            if (addtaskObj.Isinteract)
            {
                MyCache.GetOnlineEditTasks().Failed(addtaskObj);
                return;
            }
            MyCache.GetDownTasks().Failed(addtaskObj);
        }

        /// <summary>
        /// Cancels a download in its owning store, passing its task type.
        /// </summary>
        private static void DownloadCancelTask(TaskEntity addtaskObj)
        {
            if (addtaskObj.IsOfflineEidt)
            {
                MyCache.GetOfflineTaskRecord().CancelTask(addtaskObj.TaskType, addtaskObj);
                return;
            }
            if (addtaskObj.Isinteract)
            {
                MyCache.GetOnlineEditTasks().CancelTask(addtaskObj.TaskType, addtaskObj);
                return;
            }
            MyCache.GetDownTasks().CancelTask(addtaskObj.TaskType, addtaskObj);
        }

        /// <summary>
        /// Saves download progress to the owning store; called after every read.
        /// </summary>
        private static void ReplaceTaskByDownload(TaskEntity addtaskObj)
        {
            if (addtaskObj.IsOfflineEidt)
            {
                MyCache.GetOfflineTaskRecord().ReplaceTaskByDownLoad(addtaskObj);
                return;
            }
            if (addtaskObj.Isinteract)
            {
                MyCache.GetOnlineEditTasks().ReplaceTaskByDownLoad(addtaskObj);
                return;
            }
            MyCache.GetDownTasks().ReplaceTaskByDownLoad(addtaskObj);
        }
        #endregion

        #region
        /// <summary>
        /// Starts an asynchronous download of the avatar from the web base URL into
        /// loaclUserIconFile, sending the user token and API version headers. Completion raises
        /// UpdatedUserIconEvent with the _loaclUserIconFile field, not the parameter. If setting up
        /// the request throws, the field is set to the default man.png image.
        /// </summary>
        public void DownloadIcon(string loaclUserIconFile, string webIconPath)
        {
            try
            {
                WebClient client = new WebClient();
                Uri uri = new Uri(DomainCache.WebBaseUrl + "/" + webIconPath);
                client.Headers.Add(ServiceHelp.UserTokenKey, DomainCache.LogonDTO.ut);
                client.Headers.Add(ServiceHelp.ApiVersionKey, "pelrafen.v4");

                client.DownloadFileAsync(uri, loaclUserIconFile);
                client.DownloadFileCompleted += WebClient_DownloadFileCompleted;
            }
            catch (Exception ex)
            {
                this._loaclUserIconFile = FormHelper.GetIxvatroRoot() + "\\resource\\images\\userimg\\man.png";
            }
        }

        /// <summary>
        /// Passes the current _loaclUserIconFile to UpdatedUserIconEvent when a subscriber is
        /// attached.
        /// </summary>
        private void WebClient_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {

            if (UpdatedUserIconEvent != null)
            {
                UpdatedUserIconEvent(_loaclUserIconFile);
            }
        }

        public string GetCurrentUserIcon(UserNewDTO user, bool isDownIcon)
        {
            _loaclUserIconFile = FormHelper.GetIxvatroRoot() + "\\resource\\images\\userimg\\" + user.userId + ".png";

            if (isDownIcon)
            {
                Thread thread = new Thread(delegate() { DownloadIcon(_loaclUserIconFile, _currentUserIconPath); });
                thread.Start();
            }
            string iconPath = _loaclUserIconFile;
            if (!File.Exists(iconPath))
            {
                if (user.gender == "m")
                {
                    iconPath = FormHelper.GetIxvatroRoot() + "\\resource\\images\\userimg\\man.png";
                }
                else
                {
                    iconPath = FormHelper.GetIxvatroRoot() + "\\resource\\images\\userimg\\woman.png";
                }
            }
            return iconPath;
        }

        #endregion
    }
}
