/*
 * Builds TaskEntity records for transfer work: plain and folder-tree uploads, plain downloads,
 * online co-editing uploads and downloads, and offline-editing uploads and downloads. The plain
 * and tree upload builders only fill and return the task, leaving queueing to the caller. The
 * download and editing builders also put the task into a MyCache store: the download task list,
 * the online-edit task list followed by Commit(false), or the offline task record. Every builder
 * sets a TaskType, and every one except the co-editing upload starts the task as WAITTING. Callers
 * reach the methods through the one instance that CIFileTransmissionTask creates on first use.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.domain;
using ixvatro.component;
using ixvatro.torvenex.winform.component;

namespace ixvatro.torvenex.winform.core
{
    public class FileTransmissionTask
    {
        private static FileTransmissionTask _instance = null;
        private static readonly object lockHelper = new object();
        private FileTransmissionTask() {}
        public static FileTransmissionTask CIFileTransmissionTask()
        {
            if (_instance == null)
            {
                lock (lockHelper)
                {
                    // Double-checked lock: the second null test inside the lock stops two threads
                    // that both saw null from each creating an instance.
                    if (_instance == null)
                        _instance = new FileTransmissionTask();
                }
            }
	        return _instance;
        }

        /// <summary>
        /// 添加一般性上传任务
        /// </summary>
        public TaskEntity AddNormalUploadTask(long folderId, FileEntityType type, FileInfo localFile, bool isRepaire, int batch, long shareId, bool autoRename = false)
        {
            TaskEntity task = new TaskEntity();
            task.TaskType = TaskMode.UPLOAD;
            // The id is the negated hash of the full path, so the same path gives the same id
            // within one process run.
            task.FileId = -localFile.FullName.GetHashCode();
            task.EnterpriseId = DomainCache.EnterpriseInfo.entId;
            task.FileName = localFile.Name;
            task.LocalFileName = localFile.Name;
            task.ParentFolderId = folderId;
            task.FileSize = localFile.Length;
            task.LocalPath = localFile.DirectoryName + "\\";
            task.FileType = type;
            task.taskBatch = batch;
            task.CreateTime = DateTime.Now;
            task.TaskStatus = TaskStatus.WAITTING;
            task.Repaire = isRepaire;
            task.ShareId = shareId;
            task.AutoRename = autoRename;
            return task;
        }

        /// <summary>
        /// Builds an upload task from a LocaFileEntity, which can also describe a folder, and
        /// returns it unqueued. TaskSuperiorId is copied only when isSuperiorRoot is false, so a
        /// top-level entry keeps the default. LocalLoding and TaskBatchId are set on every task
        /// built here.
        /// </summary>
        public TaskEntity LocaFileAddUploadTask(long folderId, FileEntityType type, LocaFileEntity localFile, bool isRepaire, int batch, long shareId, long taskBatchId,bool isSuperiorRoot)
        {
            TaskEntity task = new TaskEntity();
            task.TaskType = TaskMode.UPLOAD;
            task.FileId = -localFile.allPath.GetHashCode();
            // Forces the id to zero or below: a hash of -5 negates to 5 and is flipped back to -5,
            // while a hash of 5 already gives -5; int.MinValue stays negative because the default
            // unchecked negation wraps.
            if (task.FileId > 0)
            {
                task.FileId = -task.FileId;
            }
            task.EnterpriseId = DomainCache.EnterpriseInfo.entId;
            task.LocaParentFolderId = localFile.locaParentFolderId;
            if (!isSuperiorRoot)
            {
                task.TaskSuperiorId = localFile.superiorId;
            }
            task.FileName = localFile.fileName;
            task.LocalFileName = localFile.fileName;
            task.ParentFolderId = folderId;
            task.FileSize = localFile.fileSize;
            // Appends a backslash only when the path doesn't already end with one: C:\data has its
            // last backslash at index 2, and 2+1 is not its length 7, so it becomes C:\data\.
            // C:\data\ gives 7+1 = 8, equal to its length, and is kept. An empty path gives -1+1 =
            // 0 and stays empty.
            if (localFile.filePath.LastIndexOf('\\') +1 != localFile.filePath.Length)
            {
                task.LocalPath = localFile.filePath + "\\";
            }
            else
            {
                task.LocalPath = localFile.filePath;
            }
            task.FileType = type;
            task.taskBatch = batch;
            task.CreateTime = DateTime.Now;
            task.TaskStatus = TaskStatus.WAITTING;
            task.Repaire = isRepaire;
            task.ShareId = shareId;
            task.IsFolder = localFile.isFolder;
            task.TaskChildNum = localFile.fileNum;
            // A folder task takes the entity's superiorId as its TaskId and is marked AnalyStatus
            // up front.
            if (task.IsFolder)
            {
                task.TaskId = localFile.superiorId;
                task.AnalyStatus = true;
            }
            task.LocalLoding = true;
            task.TaskBatchId = taskBatchId;
            return task;
        }
        /// <summary>
        /// Same as the first overload, except that the server-side FileName comes from fileName
        /// while LocalFileName stays the name on disk, and AutoRename is not set.
        /// </summary>
        public TaskEntity AddNormalUploadTask(long folderId, FileEntityType type, FileInfo localFile, bool isRepaire, int batch, long shareId,string fileName)
        {
            TaskEntity task = new TaskEntity();
            task.TaskType = TaskMode.UPLOAD;
            task.FileId = -localFile.FullName.GetHashCode();
            task.EnterpriseId = DomainCache.EnterpriseInfo.entId;
            task.FileName = fileName;
            task.LocalFileName = localFile.Name;
            task.ParentFolderId = folderId;
            task.FileSize = localFile.Length;
            task.LocalPath = localFile.DirectoryName + "\\";
            task.FileType = type;
            task.taskBatch = batch;
            task.CreateTime = DateTime.Now;
            task.TaskStatus = TaskStatus.WAITTING;
            task.Repaire = isRepaire;
            task.ShareId = shareId;
            return task;
        }

        /// <summary>
        /// 添加一般性的下载任务
        /// </summary>
        /// <param name="localSaveFilePath"></param>
        /// <param name="fileId"></param>
        /// <param name="fileSize"></param>
        /// <param name="fileName"></param>
        public void AddNormalDownloadTask(string localSaveFilePath, long fileId, long fileSize, string fileName,FileEntityType fileType,long folderId,string fileMd5,bool isApproveFile,long shareId,bool isFolder = false)
        {
            TaskEntity task = new TaskEntity();
            task.TaskType = TaskMode.DOWNLOAD;
            task.FileId = fileId;
            task.ParentFolderId = folderId;
            task.IgnoreSame = true;
            task.FileName = fileName;
            task.LocalFileName = fileName;
            task.FileSize = fileSize;
            task.FileType = fileType;
            task.FileMd5 = fileMd5;
            task.LocalPath = localSaveFilePath;
            task.CreateTime = DateTime.Now;
            task.TaskStatus = TaskStatus.WAITTING;
            task.IsApproveFile = isApproveFile;
            task.ShareId = shareId;
            task.IsFolder = isFolder;
            MyCache.GetDownTasks().InsertTask(task);
        }

        #region 协同
        /// <summary>
        /// 添加在线协作编辑上传任务
        /// </summary>
        /// <param name="fileId"></param>
        /// <param name="folderId"></param>
        /// <param name="fileName"></param>
        /// <param name="type"></param>
        /// <param name="localFile"></param>
        /// <param name="batch"></param>
        /// <returns></returns>
        public TaskEntity AddInteractUploadTask(long fileId,long folderId,long version,string fileName, FileEntityType type, FileInfo localFile, int batch,long shareId,TaskStatus taskStatus)
        {
            TaskEntity task = new TaskEntity();
            task.TaskType = TaskMode.UPLOAD;
            task.IgnoreSame = true;
            task.Version = version;
            task.FileId = fileId;
            task.EnterpriseId = DomainCache.EnterpriseInfo.entId;
            task.FileName = fileName;
            task.LocalFileName = localFile.Name;
            task.ParentFolderId = folderId;
            task.FileSize = localFile.Length;
            task.LocalPath = localFile.DirectoryName + "\\";
            task.FileType = type;
            task.taskBatch = batch;
            task.CreateTime = DateTime.Now;
            task.TaskStatus = taskStatus;
            // A task created already COMPLETED is flagged IsInteractNoNeedUpload, marking that no
            // upload is needed for it.
            if (taskStatus == TaskStatus.COMPLETED)
            {
                task.IsInteractNoNeedUpload = true;
            }
            task.ShareId = shareId;
            task.Isinteract = true;
            MyCache.GetOnlineEditTasks().InsertIsinteractNewTask(task);
            MyCache.GetOnlineEditTasks().Commit(false);
            return task;
        }

        /// <summary>
        /// 添加在线协作编辑下载任务
        /// </summary>
        /// <param name="localSaveFilePath"></param>
        public TaskEntity AddInteractDownTask(FileEntity file, string localSaveFilePath, long shareId)
        {
            TaskEntity task = new TaskEntity();
            task.TaskType = TaskMode.DOWNLOAD;
            task.IgnoreSame = true;
            task.FileName = file.FileName;
            // Adds the file id before the extension so that two edited files sharing a name don't
            // collide locally, e.g. "a.docx" with id 42 becomes "a_42.docx"; a name without a '.'
            // gets the id appended at its end.
            int dot = file.FileName.LastIndexOf('.') < 0 ? file.FileName.Length : file.FileName.LastIndexOf('.');
            task.LocalFileName = file.FileName.Substring(0, dot) + "_" + file.FileId + file.FileName.Substring(dot);

            task.FileSize = file.FileSize;
            task.FileId = file.FileId;
            task.FileType = file.FileType;
            task.Priority = 1;
            task.ParentFolderId = file.ParentFolderId;
            task.LocalPath = localSaveFilePath;
            task.OldGuid = file.FileGuid;
            task.Version = file.Version;
            task.File = file;
            task.TaskStatus = TaskStatus.WAITTING;
            task.Isinteract = true;
            task.ShareId = shareId;
            task.FileMd5 = file.Md5;
            MyCache.GetOnlineEditTasks().InsertIsinteractNewTask(task);
            MyCache.GetOnlineEditTasks().Commit(false);
            return task;
        }
        #endregion

        /// <summary>
        /// 添加离线编辑上传任务
        /// </summary>
        /// <param name="fileId"></param>
        /// <param name="folderId"></param>
        /// <param name="fileName"></param>
        /// <param name="type"></param>
        /// <param name="localFile"></param>
        /// <param name="batch"></param>
        /// <returns></returns>
        public TaskEntity AddOfflineUploadTask(TaskEntity task, long fileId, long folderId, long version, string fileName, FileEntityType type, FileInfo localFile,FileEntity file, int batch, TaskEntity.NotifyUpdatedTranQueenHandler notifyHandler = null)
        {
            TaskEntity newTask = new TaskEntity();
            newTask.File = task.File;
            newTask.TaskType = TaskMode.UPLOAD;
            newTask.IgnoreSame = task.IgnoreSame;
            newTask.Version = version;
            newTask.FileId = fileId;
            newTask.EnterpriseId = DomainCache.EnterpriseInfo.entId;
            newTask.FileName = fileName;
            newTask.LocalFileName = localFile.Name;
            newTask.ParentFolderId = folderId;
            newTask.FileSize = localFile.Length;
            newTask.LocalPath = localFile.DirectoryName + "\\";
            newTask.FileType = type;
            newTask.taskBatch = batch;
            newTask.CreateTime = DateTime.Now;
            newTask.TaskStatus = TaskStatus.WAITTING;
            newTask.IsOfflineEidt = true;
            newTask.OfflineStatus = OfflineStatus.OFFLINE_UP_NOTIOLD; 
            newTask.ShareId = task.ShareId;
            // The optional handler is attached before the task goes into the offline record.
            if (notifyHandler != null)
            {
                newTask.NotifyUpdateOfflineTaskTranQueueEvent += notifyHandler;
            }
            // The old download entry is deleted first, then the new upload task is stored with
            // ReplaceTask, and one Commit(false) call follows both changes.
            MyCache.GetOfflineTaskRecord().Delete(TaskMode.DOWNLOAD, task);
            MyCache.GetOfflineTaskRecord().ReplaceTask(newTask);
            MyCache.GetOfflineTaskRecord().Commit(false);
            return newTask;
        }

        /// <summary>
        /// 添加离线编辑下载任务
        /// </summary>
        /// <param name="localSaveFilePath"></param>
        public TaskEntity AddOfflineDownTask(FileEntity file, string localSaveFilePath,long shareId, TaskEntity.NotifyUpdatedTranQueenHandler notifyHandler = null)
        {
            TaskEntity task = new TaskEntity();
            task.File = file;
            task.IgnoreSame = true;
            task.FileName = file.FileName;
            int dot = file.FileName.LastIndexOf('.') < 0 ? file.FileName.Length : file.FileName.LastIndexOf('.');
            task.LocalFileName = file.FileName.Substring(0, dot) + "_" + file.FileId +"_Offline"+ file.FileName.Substring(dot);
            task.FileSize = file.FileSize;
            task.FileId = file.FileId;
            task.FileType = file.FileType;
            task.Priority = 1;
            task.TaskType = TaskMode.DOWNLOAD;
            task.ParentFolderId = file.ParentFolderId;
            task.LocalPath = localSaveFilePath;
            task.OldGuid = file.FileGuid;
            task.Version = file.Version;
            task.TaskStatus = TaskStatus.WAITTING;
            task.ShareId = shareId;
            task.IsOfflineEidt = true;
            if (notifyHandler != null)
            {
                task.NotifyUpdateOfflineTaskTranQueueEvent += notifyHandler;
            }
            MyCache.GetOfflineTaskRecord().ReplaceTask(task);
            return task;
        }
    }
}
