/*
 * A singleton facade through which the UI reaches cloud files, shares, links, the recycle bin,
 * approvals, labels and users. Most methods convert entity enums to service strings with
 * DtoConverter, pass the Boss flag where the service expects it, and map returned DTOs to
 * FileEntity. Paged loaders size pages with MySetting.GetFrmPageSize. Some loop until a short page
 * arrives and return everything; others fetch one page and advance ref paging state. Upload
 * methods turn local paths into task records in MyCache stores, while edit-open queues a download
 * and calls DownloadUploadTaskManage.StartTask. It also shows localized message boxes and builds
 * browser preview URLs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.domain.model.status;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;

namespace ixvatro.torvenex.winform.core
{
    /// <summary>
    /// 业务操作类：列表和窗体对文件、分享、链接、回收站、审批、标签、用户的操作（调用 domain 服务和本地记录）及提示框
    /// </summary>
    public class BaseOpreator
    {
        /// <summary>
        /// Tag written with every log entry from this class.
        /// </summary>
        private static string _ModuleName = "BaseOpreatorModule";
        /// <summary>
        /// Created lazily by CIOpreatorFLogic.
        /// </summary>
        private static BaseOpreator _instance = null;
        private static readonly object lockHelper = new object();
        /// <summary>
        /// Ends with a separator, so an icon index and ".png" can be appended directly.
        /// </summary>
        public static string imgPath = Path.Combine(FormHelper.GetIxvatroRoot(), "resource", "images", "filetype", "48x48") + Path.DirectorySeparatorChar;
        /// <summary>
        /// Loaded icons stay cached by index for the life of the process.
        /// </summary>
        private static readonly Dictionary<int, System.Drawing.Image> fileTypeIcons = new Dictionary<int, System.Drawing.Image>();
        public static event PelrafenDelegate.NotifyAddUploadTranQueenHandler NotifyAddUploadTranQueenEvent;
        /// <summary>
        /// The single instance owns these service objects, so every caller shares them.
        /// </summary>
        private readonly FileService _fileService = new FileService();
        private readonly UserService _userService = new UserService();
        /// <summary>
        /// Lower-cased extensions the server rejects, fetched on the first IsCheckPix call and kept
        /// for the instance's lifetime.
        /// </summary>
        private string[] _unsupportTypes = null;

        private BaseOpreator() { }

        /// <summary>
        /// The file-type icon imgPath + index + ".png", loaded once and shared by the grids that
        /// set it on every redraw.
        /// </summary>
        public static System.Drawing.Image GetFileTypeIcon(int index)
        {
            System.Drawing.Image icon;
            if (!fileTypeIcons.TryGetValue(index, out icon))
            {
                // If the file is missing or unreadable this throws and nothing is cached, so the
                // next call tries again.
                icon = System.Drawing.Image.FromFile(imgPath + index + ".png");
                fileTypeIcons[index] = icon;
            }
            return icon;
        }

        public static BaseOpreator CIOpreatorFLogic()
        {
            // Double-checked locking: only the first callers contend for lockHelper, and later
            // calls return the existing instance without locking.
            if (_instance == null)
            {
                lock (lockHelper)
                {
                    if (_instance == null)
                    {
                        _instance = new BaseOpreator();
                    }
                }
            }
            return _instance;
        }

        /// <summary>
        /// Read on each use, so a change to DomainCache.ActivationBossModel applies to the next
        /// service call.
        /// </summary>
        private static bool Boss { get { return DomainCache.ActivationBossModel; } }

        #region 提示框
        /// <summary>
        /// 提示信息；isKey 为 true 时 msg 是语言键，否则是显示的文本
        /// </summary>
        public void ShowMsgInfo(string msg, string caption, bool isKey = true)
        {
            // The caption is always looked up as a language key, even when msg is literal text.
            MessageBox.Show(isKey ? CultureHelper.GetValue(msg) : msg, CultureHelper.GetValue(caption), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// 确认框，确定返回 true
        /// </summary>
        public bool ShowMsgBtn(string msg, string caption, bool isKey = true)
        {
            // Cancel, or closing the box, returns false.
            return MessageBox.Show(isKey ? CultureHelper.GetValue(msg) : msg, CultureHelper.GetValue(caption), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK;
        }

        /// <summary>
        /// 错误码转为错误描述
        /// </summary>
        public string ErrShowInfo(string errInfo)
        {
            return ErrInfo.GetErrInfo(errInfo);
        }

        /// <summary>
        /// 审批状态文字
        /// </summary>
        public string GetStatus(int status)
        {
            // Codes 1 to 5 map to language keys, and any other value yields an empty string.
            switch (status)
            {
                case 1: return CultureHelper.GetValue("WatingApprovalList");
                case 2: return CultureHelper.GetValue("GoNextApprove");
                case 3: return CultureHelper.GetValue("FinalPassEx");
                case 4: return CultureHelper.GetValue("NoPass");
                case 5: return CultureHelper.GetValue("CancelApprove");
                default: return string.Empty;
            }
        }
        #endregion

        #region 文件列表
        public FilesDTO GetFiles(long folderId, string fileType, int maxResults, int skipResults, long shareId = 0)
        {
            // Sort type and value are passed as 0, with Normal mode and all document types.
            return _fileService.GetFiles(folderId, fileType, maxResults, skipResults, 0, 0, FileModeType.Normal.ToString(), shareId, SearchDocType.all);
        }

        /// <summary>
        /// 加载文件夹下全部文件（按排序方式），pageIndex 为已取页数
        /// </summary>
        public List<FileEntity> LoadGridOrderByType(long folderId, FileEntityType fileType, bool isSort, int sortType, int sortValue, FileModeType modeType, long shareId, long labelId, out int pageIndex, out bool isLastPage)
        {
            // Requests pages at offset pageIndex * pageSize until a page is shorter than pageSize
            // or null. Example with size 50: for 120 files, pages of 50, 50 and 20 leave pageIndex
            // at 3 and the list at 120. For exactly 100 files, a third request returns 0.
            // isLastPage is always true because every page has been loaded.
            List<FileEntity> list = new List<FileEntity>();
            int pageSize = MySetting.GetFrmPageSize();
            pageIndex = 0;
            FilesDTO dto;
            do
            {
                dto = _fileService.GetFiles(folderId, DtoConverter.ToFileType(fileType), pageSize, pageIndex * pageSize, sortType, sortValue, DtoConverter.ToModeType(modeType), shareId, SearchDocType.all, labelId);
                // pageIndex counts the requests made, including the one that came back null or
                // short.
                pageIndex++;
                if (dto == null || dto.files == null) break;
                list.AddRange(dto.files.Select(DtoConverter.ToFileEntry));
            } while (dto.files.Count >= pageSize);
            isLastPage = true;
            return list;
        }

        /// <summary>
        /// 检索：从 skip 起逐页取出全部结果，resultCount 为服务器给出的总数
        /// </summary>
        public List<FileEntity> QueryFile(string searchKey, int skip, bool isSort, int sortType, int sortValue, FileEntityType fileType, FileModeType modeType, out int pageIndex, out bool isLastPage, out long resultCount)
        {
            List<FileEntity> list = new List<FileEntity>();
            int pageSize = MySetting.GetFrmPageSize();
            // Starts at skip and is replaced by the server's total after each non-null page. If
            // the first call returns nothing, it stays at skip.
            resultCount = skip;
            FilesDTO dto;
            do
            {
                // The offset advances by what has been collected: skip + list.Count.
                dto = _fileService.QueryFile(DtoConverter.ToFileType(fileType), DtoConverter.ToModeType(modeType), searchKey, skip + list.Count, pageSize);
                if (dto == null || dto.files == null) break;
                list.AddRange(dto.files.Select(DtoConverter.ToFileEntry));
                resultCount = dto.resultCount;
            } while (dto.files.Count >= pageSize);
            // pageIndex is the number of pages covering skip plus the loaded items, rounded up.
            // Example: skip 0 with 120 loaded at size 50 gives 3, and nothing loaded gives 0.
            pageIndex = (skip + list.Count + pageSize - 1) / pageSize;
            isLastPage = true;
            return list;
        }

        public FilesDTO GetFolderByFile(long fileId, string fileType)
        {
            return _fileService.GetFolderByFile(fileId, fileType, Boss);
        }

        public FileNewDTO GetFileInfoDto(long fileId, FileEntityType fileType, long shareId)
        {
            return _fileService.GetFileInfo(fileId, DtoConverter.ToFileType(fileType), shareId, Boss);
        }

        public FileEntity GetFileInfo(long fileId, FileEntityType fileType, long shareId)
        {
            return GetFileInfo(fileId, DtoConverter.ToFileType(fileType), shareId);
        }

        public FileEntity GetFileInfo(long fileId, string fileType, long shareId)
        {
            FileNewDTO dto = _fileService.GetFileInfo(fileId, fileType, shareId, Boss);
            // A null reply from the service gives null, not an empty entity.
            return dto == null ? null : DtoConverter.ToFileEntry(dto);
        }

        public FileEntity GetFileAttribute(long fileId, FileEntityType fileType, long shareId = 0)
        {
            FileNewDTO dto = _fileService.GetFileAttribute(fileId, DtoConverter.ToFileType(fileType), Boss, shareId);
            return dto == null ? null : DtoConverter.ToFileEntry(dto);
        }

        /// <summary>
        /// 查询服务器上的文件，不存在（已删除）时返回 null
        /// </summary>
        public FileEntity QueryFileByFileIdEx(long fileId, FileEntityType fileType, long shareId)
        {
            // Only ServiceException is turned into null; other exceptions reach the caller.
            try
            {
                return GetFileInfo(fileId, fileType, shareId);
            }
            catch (ServiceException ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, _ModuleName, "QueryFileByFileIdEx:" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Forwards name, size and quick MD5 to the service's VerifyData check for a target folder.
        /// </summary>
        public VerifyDataDTO getFileBlockInfo(string fileType, long folderId, string fileName, long size, string qmd5)
        {
            return _fileService.VerifyData(fileType, folderId, fileName, size, qmd5);
        }

        public List<FileEntity> GetRecyclefiles(FileEntityType fileType, string searchKey, ref int pageIndex, ref bool isLastPage, ref long recordCount)
        {
            int pageSize = MySetting.GetFrmPageSize();
            FilesDTO dto = _fileService.GetRecyclefiles(DtoConverter.ToFileType(fileType), pageSize, pageIndex * pageSize, searchKey);
            return ToPage(dto, pageSize, ref pageIndex, ref isLastPage, ref recordCount);
        }

        public List<FileEntity> GetLinkFiles(string fileType, string modeType, long shareId, string searchKey, int sortType, int sortValue, ref int pageIndex, ref bool isLastPage, ref long searchCount)
        {
            int pageSize = MySetting.GetFrmPageSize();
            FilesDTO dto = _fileService.GetLinkFiles(fileType, modeType, pageSize, searchKey, pageIndex * pageSize, sortType, sortValue, shareId);
            return ToPage(dto, pageSize, ref pageIndex, ref isLastPage, ref searchCount);
        }

        /// <summary>
        /// Converts one page and advances the caller's state: pageIndex goes up by 1, isLastPage is
        /// set when fewer than pageSize came back (a null dto counts as 0), and count grows by the
        /// items received. Example at size 50: 50 items gives not-last; a next call returning 12
        /// gives last, with count 62 from 0.
        /// </summary>
        private static List<FileEntity> ToPage(FilesDTO dto, int pageSize, ref int pageIndex, ref bool isLastPage, ref long count)
        {
            List<FileEntity> list = dto == null || dto.files == null ? new List<FileEntity>() : dto.files.Select(DtoConverter.ToFileEntry).ToList();
            pageIndex++;
            isLastPage = list.Count < pageSize;
            count += list.Count;
            return list;
        }

        public List<TaskEntity> GetRecentUseDocAll()
        {
            return MyCache.GetOnlineEditTasks().GetRecentUseDocAll();
        }
        #endregion

        #region 文件操作
        public bool copy(List<long> fileIds, List<long> folderIds, long folderId, string srcType, string destType, long shareId, long toShareId)
        {
            // The service takes destType before srcType, the reverse of this method's parameter
            // order.
            return _fileService.Copy(fileIds, folderIds, folderId, destType, srcType, shareId, toShareId);
        }

        public bool MoveFileOrFolder(List<FileParam> files, long toFolderId, string srcType, string destType, long shareId, long toShareId)
        {
            return _fileService.MoveFileOrFolder(files, toFolderId, srcType, destType, shareId, toShareId);
        }

        /// <summary>
        /// 删除到回收站；失败时 errMsg 为错误描述
        /// </summary>
        public void DeleCloudFile(FileEntityType fileType, List<FileParam> files, long shareId, ref string errMsg)
        {
            try
            {
                // A false result gives the generic DeleteFailed text, while a ServiceException
                // message is treated as an error code and translated. On success errMsg is not
                // assigned and keeps the caller's value.
                if (!_fileService.DeleteToRecycle(files, DtoConverter.ToFileType(fileType), shareId))
                    errMsg = CultureHelper.GetValue("DeleteFailed");
            }
            catch (ServiceException ex)
            {
                errMsg = ErrShowInfo(ex.Message);
            }
        }

        /// <summary>
        /// 粉碎（彻底删除）；失败时 errMsg 为错误描述
        /// </summary>
        public void ShatterFile(FileEntityType fileType, List<FileParam> files, ref string errMsg)
        {
            try
            {
                // Same error handling as DeleCloudFile.
                if (!_fileService.ShatterFile(files, DtoConverter.ToFileType(fileType)))
                    errMsg = CultureHelper.GetValue("DeleteFailed");
            }
            catch (ServiceException ex)
            {
                errMsg = ErrShowInfo(ex.Message);
            }
        }

        public bool LockDocById(long fileId, string fileType)
        {
            // FileLock takes the literal action "lock" here and "un" in UnLockDocById.
            return _fileService.FileLock("lock", fileId, fileType, Boss);
        }

        public bool UnLockDocById(long fileId, string fileType)
        {
            return _fileService.FileLock("un", fileId, fileType, Boss);
        }

        public bool FileConv(long fileId, string fileType, string convType)
        {
            return _fileService.FileConv(fileId, fileType, convType);
        }

        public string PreviewDocCheck(long fileId, long folderId, string fileType, long shareId)
        {
            return _fileService.PreviewDocCheck(fileId, folderId, fileType, shareId);
        }

        public bool CheckApproval(long fileId, string fileType, long shareId)
        {
            return _fileService.CheckApproval(fileId, fileType, Boss, shareId);
        }

        public bool RemindFiles(List<long> fileIds, string fileType)
        {
            return _fileService.RemindFiles(fileIds, fileType);
        }

        public bool RemoveRemindFile(List<long> fileIds, string fileType, bool whetherCollect)
        {
            return _fileService.RemoveRemindFile(fileIds, fileType, whetherCollect);
        }

        public bool deleteLinks(string fileType, List<long> linkIds)
        {
            return _fileService.DeleteLinks(fileType, linkIds);
        }

        public ShareDTO GetShareInfo(long fileId, string fileType)
        {
            return _fileService.GetShareInfo(fileId, fileType);
        }

        public ShareDTO EditShareInfo(long fileId, bool isFolder, int status, List<ShareUserParam> users, List<long> removeUserIds)
        {
            return _fileService.EditShareInfo(fileId, isFolder, status, users, removeUserIds);
        }

        public void ConfirmShareMsg(long fileId)
        {
            _fileService.ConfirmShareMsg(fileId);
        }

        public void EmptyRecycle(FileEntityType fileType)
        {
            _fileService.EmptyRecycleFiles(DtoConverter.ToFileType(fileType));
        }

        public void DeleteRecycleFolderAndFile(List<FileParam> files, string fileType)
        {
            _fileService.DeleteRecycleFolderAndFile(files, fileType);
        }

        public void RestoreFolderAndFile(List<FileParam> files, string fileType)
        {
            _fileService.RestoreFolderAndFile(files, fileType);
        }

        public FlowsDTO GetApprovalFiles(string fileName, FlowMode mode, ref int pageIndex, ref bool isLastPage)
        {
            int pageSize = MySetting.GetFrmPageSize();
            // Fetches one page of approval flows at offset pageIndex * pageSize.
            FlowsDTO dto = _fileService.GetApprovalFiles(pageSize, pageIndex * pageSize, mode, fileName);
            pageIndex++;
            // isLastPage is true when the dto or its flow list is null or shorter than a page. The
            // dto comes back unconverted and may be null.
            isLastPage = dto == null || dto.flows == null || dto.flows.Count < pageSize;
            return dto;
        }

        public FlowDTO GetApprovalFileDetail(long flowId)
        {
            return _fileService.GetApprovalFileDetail(flowId);
        }

        public LabelsDTO GetLabels()
        {
            return _fileService.GetLabels(Boss);
        }

        public void SetFileLabels(long fileId, string fileType, List<LabelDTO> labels)
        {
            _fileService.SetFileLabels(fileId, fileType, ToLabelParams(labels));
        }

        public void RemoveLabels(List<LabelDTO> labels)
        {
            // A null or empty list skips the service call.
            if (labels != null && labels.Count > 0)
                _fileService.RemoveLabels(ToLabelParams(labels));
        }

        private static List<LabelParam> ToLabelParams(List<LabelDTO> labels)
        {
            return labels.Select(l => new LabelParam { labelId = l.labelId, name = l.name }).ToList();
        }
        #endregion

        #region 用户
        public bool CkDynamicpwd(int password, long userId)
        {
            return _userService.CkDynamicpwd(password, userId);
        }

        public UserNewDTO GetUserById(long userId)
        {
            return _userService.GetUserInfo(userId);
        }

        public List<UserIcon> GetUserIconsPath(List<long> userIds)
        {
            return _userService.GetUserIconsPath(userIds);
        }

        public List<SysMsgContentDTO> ReceiveSysmsgs(int skip, int max)
        {
            return _userService.ReceiveSysmsgs(skip, max);
        }

        /// <summary>
        /// 重新加载组织架构（部门和联系人）到本地缓存
        /// </summary>
        public void InitOrgs()
        {
            DeptService dts = new DeptService();
            // One timestamp is stamped on every department and user written in this pass.
            long curTime = DateHelper.LocaTimeTojavaDate(DateTime.Now);
            DeptListDto list = dts.GetDptsList();
            List<DeptDTO> depts = list != null && list.departments != null ? list.departments : new List<DeptDTO>();
            // A synthetic department with id 1 and order 100000 holds users without a department,
            // and its members are requested with id -1.
            DeptDTO noneDept = new DeptDTO();
            noneDept.deptId = 1;
            noneDept.orderValue = 100000;
            noneDept.name = CultureHelper.GetValue("NotGroupUser");
            depts.Add(noneDept);
            // Each department is replaced in the local record, then its users are fetched and
            // stamped with that department's id. Departments without a user list are skipped. Both
            // records commit once, after the loop.
            foreach (DeptDTO dept in depts)
            {
                dept.lastUpdateTime = curTime;
                MyCache.GetDeptRecord().ReplaceDept(dept);
                DeptListDto info = dts.GetOrganizationInfoByDeptId(dept.deptId == 1 ? -1 : dept.deptId);
                if (info == null || info.users == null) continue;
                foreach (UserNewDTO user in info.users)
                {
                    user.lastUpdateTime = curTime;
                    user.deptId = dept.deptId;
                    MyCache.GetUserContactRecord().ReplaceUser(user);
                }
            }
            MyCache.GetDeptRecord().Commit();
            MyCache.GetUserContactRecord().Commit();
        }
        #endregion

        #region 上传下载
        /// <summary>
        /// 上传文件类型检查：服务器不支持的后缀返回 false
        /// </summary>
        public bool IsCheckPix(string fileName)
        {
            if (_unsupportTypes == null)
            {
                // A null reply becomes an empty list, which allows every extension.
                string types = new ClientSystemService().GetService(DomainCache.ServerName);
                _unsupportTypes = (types ?? string.Empty).ToLower().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }
            // Entries are compared exactly with the lower-cased extension, which includes the dot
            // and is not trimmed. A name without an extension gives "", which never matches
            // because empty entries were removed.
            return !_unsupportTypes.Contains(Path.GetExtension(fileName).ToLower());
        }

        /// <summary>
        /// 把本地文件/文件夹加入上传队列（文件夹的子项进入子任务记录）
        /// </summary>
        public void AddUploadTask(string[] paths, long folderId, string fileName, FileEntityType fileType, bool isRepaire, int batch, long taskBatchId, long shareId)
        {
            // A null array does nothing, and paths that are neither an existing file nor an
            // existing directory are skipped silently.
            if (paths == null) return;
            FileTransmissionTask fts = FileTransmissionTask.CIFileTransmissionTask();
            foreach (string path in paths)
            {
                if (File.Exists(path))
                {
                    FileInfo fi = new FileInfo(path);
                    TaskEntity task = string.IsNullOrEmpty(fileName) ? fts.AddNormalUploadTask(folderId, fileType, fi, isRepaire, batch, shareId) : fts.AddNormalUploadTask(folderId, fileType, fi, isRepaire, batch, shareId, fileName);
                    task.TaskBatchId = taskBatchId;
                    // The upload record is inserted but not committed here; LoadUploadTask commits
                    // after this call.
                    MyCache.GetUploadTasks().InsertTask(task);
                }
                else if (Directory.Exists(path))
                {
                    // The root is built with parent and superior 0. superiorId is then set to its
                    // own locaId, and that value is passed down so every descendant carries the
                    // root's id.
                    LocaFileEntity root = ToLocaFile(new DirectoryInfo(path), 0, 0);
                    root.superiorId = root.locaId;
                    // The final true marks the root task, while children are created with false.
                    MyCache.GetUploadTasks().InsertTask(fts.LocaFileAddUploadTask(folderId, fileType, root, isRepaire, batch, shareId, taskBatchId, true));
                    AddFolderChildren(fts, new DirectoryInfo(path), root, root.superiorId, folderId, fileType, isRepaire, batch, shareId, taskBatchId);
                    MyCache.GetTaskChildRecord().DBCommit(false);
                }
            }
        }

        /// <summary>
        /// Depth-first walk: each entry becomes a child record under the root's superiorId, with
        /// locaParentFolderId set to its direct parent's locaId. Folder records take their locaId
        /// as TaskId so that their children point at them, which is the link CreateTree follows.
        /// Any IO exception from listing a directory reaches the caller.
        /// </summary>
        private void AddFolderChildren(FileTransmissionTask fts, DirectoryInfo dir, LocaFileEntity parent, long superiorId, long folderId, FileEntityType fileType, bool isRepaire, int batch, long shareId, long taskBatchId)
        {
            foreach (FileSystemInfo info in dir.GetFileSystemInfos())
            {
                LocaFileEntity child = ToLocaFile(info, parent.locaId, superiorId);
                TaskEntity task = fts.LocaFileAddUploadTask(folderId, fileType, child, isRepaire, batch, shareId, taskBatchId, false);
                if (child.isFolder) task.TaskId = child.locaId;
                MyCache.GetTaskChildRecord().TaskInsert(task);
                if (child.isFolder) AddFolderChildren(fts, (DirectoryInfo)info, child, superiorId, folderId, fileType, isRepaire, batch, shareId, taskBatchId);
            }
        }

        private static LocaFileEntity ToLocaFile(FileSystemInfo info, long parentId, long superiorId)
        {
            LocaFileEntity e = new LocaFileEntity();
            e.fileName = info.Name;
            e.allPath = info.FullName;
            e.isFolder = info is DirectoryInfo;
            // For a folder this is its own full path; for a file it is the containing directory.
            e.filePath = e.isFolder ? info.FullName : ((FileInfo)info).DirectoryName;
            e.fileSize = e.isFolder ? 0 : ((FileInfo)info).Length;
            // Counts every file in all subdirectories, excluding folders, so each nested folder
            // rescans its own subtree.
            e.fileNum = e.isFolder ? ((DirectoryInfo)info).GetFiles("*", SearchOption.AllDirectories).Length : 0;
            e.lastUpdateTime = DateHelper.LocaTimeTojavaDate(info.LastWriteTime);
            e.locaParentFolderId = parentId;
            e.superiorId = superiorId;
            return e;
        }

        /// <summary>
        /// 发送到：把本地文件加入上传队列并通知传输列表
        /// </summary>
        public void LoadUploadTask(FileEntityType fileType, long folderId, long taskBatchId, string[] files)
        {
            // Local names are kept (empty fileName), the task is not a repair, and the batch
            // number comes from MyCache.taskbatch with share id 0.
            AddUploadTask(files, folderId, string.Empty, fileType, false, MyCache.taskbatch, taskBatchId, 0);
            MyCache.GetUploadTasks().Commit(false);
            // Raised with true after the commit; nothing is raised if no handler is attached.
            NotifyAddUploadTranQueenEvent?.Invoke(true);
        }

        public void NewDownLoadTask(string localSaveFilePath, long fileId, long fileSize, string fileName, FileEntityType fileType, string fileMd5, long folderId, bool isApproveFile, long shareId)
        {
            FileTransmissionTask.CIFileTransmissionTask().AddNormalDownloadTask(localSaveFilePath, fileId, fileSize, fileName, fileType, folderId, fileMd5, isApproveFile, shareId);
        }
        #endregion

        #region 打开/编辑/预览
        /// <summary>
        /// 是否可在线编辑：后缀在用户的交互类型中且已选中
        /// </summary>
        public bool GetEditType(string fileName, string suffix)
        {
            // The suffix is lower-cased and compared exactly with TypeName, so TypeName must
            // already be lower-case. The match also requires IsSelect.
            return MyCache.tmpLoginUser.InteractionTypeList.Any(t => suffix.ToLower().Equals(t.TypeName) && t.IsSelect);
        }

        /// <summary>
        /// 缓存子目录：FileId / 1000 的最后一位
        /// </summary>
        public string GetTempCacheFolderName(FileEntity file)
        {
            // Example: FileId 123456 gives 123 and the folder "3"; FileId 999 gives 0 and the
            // folder "0".
            string id = (file.FileId / 1000).ToString();
            return id.Substring(id.Length - 1);
        }

        /// <summary>
        /// 文件是否正在离线编辑
        /// </summary>
        public bool IsCkOfflineEditing(long fileId)
        {
            return MyCache.GetOfflineTaskRecord().GetTaskByFileId(fileId, false, true) != null;
        }

        /// <summary>
        /// 文件是否正在在线编辑
        /// </summary>
        public bool IsCkInteraction(long fileId)
        {
            return MyCache.GetOnlineEditTasks().GetIsinteractTaskByFileId(fileId) != null;
        }

        /// <summary>
        /// 编辑打开：下载到缓存目录后由传输完成时打开
        /// </summary>
        public void OpenFileClick(FileEntity file, string localSaveFilePath, string name, string extension, long shareId, long folderId)
        {
            // CreateDirectory does nothing if the folder exists. The file's id, name and folder
            // are stored in MyCache before the download task is added and scheduling starts.
            Directory.CreateDirectory(localSaveFilePath);
            MyCache.IsinteractDownloadFileId = file.FileId;
            MyCache.IsinteractFileName = name + extension;
            MyCache.IsinteractPath = localSaveFilePath;
            FileTransmissionTask.CIFileTransmissionTask().AddInteractDownTask(file, localSaveFilePath, shareId);
            DownloadUploadTaskManage.StartTask(TaskMode.Download);
        }

        public string OpenFile(string path)
        {
            try
            {
                // Opens the path with its associated program. Success returns an empty string; a
                // failure is logged and returns "error".
                Process.Start(path);
                return string.Empty;
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, _ModuleName, "OpenFile:" + path + " " + ex.Message);
                return "error";
            }
        }

        /// <summary>
        /// 打开在线/离线编辑的本地文件
        /// </summary>
        public string OpenFile(string path, long fileId, TaskEntity task)
        {
            // A missing file shows the PathNoExist message and returns "error" without trying to
            // start anything.
            if (!File.Exists(path))
            {
                ShowMsgInfo("PathNoExist", "Information");
                return "error";
            }
            return OpenFile(path);
        }

        public void OpenOfflineFile(string path, long fileId)
        {
            OpenFile(path, fileId, null);
        }

        /// <summary>
        /// 在资源管理器中打开文件所在目录并选中文件
        /// </summary>
        public string OpenFolder(string localPath, string filePath)
        {
            try
            {
                // An existing file is opened in Explorer with the file selected. Otherwise an
                // existing folder is opened, and if neither exists the result is "error".
                if (File.Exists(filePath))
                    Process.Start("Explorer.exe", "/select," + filePath);
                else if (Directory.Exists(localPath))
                    Process.Start("Explorer.exe", localPath);
                else
                    return "error";
                return string.Empty;
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, _ModuleName, "OpenFolder:" + ex.Message);
                return "error";
            }
        }

        /// <summary>
        /// 只读预览：已转换的文件在浏览器中打开，未转换的先请求转换
        /// </summary>
        public void PreViewDoc(FileEntity file)
        {
            // Personal files can be previewed even without the read flag.
            if (!file.read && file.FileType != FileEntityType.PERSONAL)
            {
                ShowMsgInfo(string.Format(CultureHelper.GetValue("InfoNoAccess"), CultureHelper.GetValue("Preview")), "Information", false);
                return;
            }
            string type = Path.GetExtension(file.FileName).ToLower();
            // GetFilepix maps the extension to a viewer key, and an empty key means the type
            // cannot be previewed.
            string imgCacheKey = FormHelper.GetFilepix(type);
            if (string.IsNullOrEmpty(imgCacheKey))
            {
                ShowMsgInfo("InfoCantPreviewFileTypeUnsupport", "Information");
                return;
            }
            if (file.FileSize <= 0)
            {
                ShowMsgInfo("EmptyFile", "Information");
                return;
            }
            string fileType = DtoConverter.ToFileType(file.FileType);
            // Files whose pdf or html conversion is not done (convStatus 0 or less) are not
            // opened, except real .pdf files. Status -1 reports a conversion error without calling
            // the server. Otherwise conversion is requested ("3" for html, "1" for pdf), and the
            // message shows whether that request succeeded.
            if ((imgCacheKey == "pdf" || imgCacheKey == "html") && file.convStatus <= 0 && !type.Equals(".pdf"))
            {
                bool call = file.convStatus != -1 && FileConv(file.FileId, fileType, imgCacheKey.Equals("html") ? "3" : "1");
                ShowMsgInfo(call ? "FileConversion" : "FileConvError", "Information");
                return;
            }
            string previewURL;
            if (imgCacheKey.Equals("pdf"))
            {
                // The pdf viewer URL carries the path returned by PreviewDocCheck. Other keys use
                // fileviewer with the key as fp. Both URLs pass the enterprise, user, file and
                // folder ids, the lower-cased Boss flag, the share id and the language.
                string path = PreviewDocCheck(file.FileId, file.ParentFolderId, fileType, file.shareId);
                previewURL = string.Format("{0}/os/pdfviewer.html?ei={1}&ui={2}&pi={3}&fi={4}&boss={5}&ft={6}&sk=&fp=pdf&file={7}&ut={8}&sid={9}&lang={10}&ua={11}",
                    DomainCache.ServerHomeURL, DomainCache.UserInfo.entId, DomainCache.UserInfo.userId, file.ParentFolderId, file.FileId, Boss.ToString().ToLower(), fileType, path, DomainCache.LogonDTO.ut, file.shareId, CultureHelper.langWeb, DomainCache.LogonDTO.account);
            }
            else
            {
                previewURL = string.Format("{0}/os/fileviewer.html?ei={1}&fi={2}&pi={3}&lf=true&boss={4}&ui={5}&ft={6}&fp={7}&ut={8}&sid={9}&lang={10}&ua={11}",
                    DomainCache.ServerHomeURL, DomainCache.UserInfo.entId, file.FileId, file.ParentFolderId, Boss.ToString().ToLower(), DomainCache.UserInfo.userId, fileType, imgCacheKey, DomainCache.LogonDTO.ut, file.shareId, CultureHelper.langWeb, DomainCache.LogonDTO.account);
            }
            // Starting a URL hands it to the default browser.
            Process.Start(previewURL);
        }
        #endregion
    }
}
