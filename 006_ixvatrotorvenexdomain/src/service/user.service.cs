/*
 * Wraps the file server's HTTP endpoints for the client. Each public method builds a RestSharp
 * request, mostly through RequestBuilder, and sends it to DomainCache.AppBaseUrl or
 * DomainCache.UploadBaseUrl. Most methods unwrap a BaseDTO reply and treat any statusCode other
 * than OK as failure, and a failed reply first goes through IsReDoByCheckTokenError, whose
 * thread-static counter allows one delayed re-run of the same call per thread. Copy, move,
 * recycle, restore, shred and folder-tree requests are answered with an AsyncTask id, which
 * TaskCheck or CreateFolderTaskCheck polls on the task-status endpoint, sleeping longer after each
 * errorTaskRunning reply and keeping the step in instance fields. Most failures are logged and
 * thrown as ServiceException, while several reading and marking methods log under the user's name
 * and return null or false instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using RestSharp;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.model.param;
namespace ixvatro.torvenex.domain.service
{
    /// <summary>
    /// An instance holds polling state (count, secend, countc, secendc) that TaskCheck and
    /// CreateFolderTaskCheck change on every poll, so task polls running at the same time on one
    /// instance share those counters; the token-retry counter, in contrast, is kept per thread.
    /// </summary>
    public class FileService : ServiceBase
    {
        /// <summary>
        /// Endpoint paths, each sent together with the base URL chosen by the calling method. They
        /// are handed as they stand to RequestBuilder or joined with a query string by
        /// concatenation. Entries with {0}-style slots must go through string.Format before use,
        /// and where two entries hold the same path, the request the builder forms is what tells
        /// the calls apart.
        /// </summary>
        private class FileUrl
        {
            /// <summary>
            /// One listing path serves GetFiles, QueryFile, GetLinkFiles, GetShareFiles and
            /// GetReminds; the builder and the parameters each caller supplies decide which listing
            /// the server returns, so a change here affects all five.
            /// </summary>
            public static readonly string GetFileList = "sc/files";
            public static readonly string FullTextSearch = "sc/file/fullTextSearch";
            /// <summary>
            /// Same path as GetFolderList: NewFolder reaches it through CreateNewFolderRequest,
            /// while GetFolderByFilePath sends a GET with fileid, type, lang, shareid and boss in
            /// the query string.
            /// </summary>
            public static readonly string NewFolder = "sc/folders";
            /// <summary>
            /// Same path as updateFileInfo; Rename and UpdateFileInfo both send to it, each through
            /// its own builder with its own set of fields.
            /// </summary>
            public static readonly string RenameFile = "sc/change/file/info";
            public static readonly string RenamePerFile = "sc/disk/renamePersonalFile";
            public static readonly string RenamePerFolder = "sc/disk/renamePersonalFolder";
            public static readonly string RenameEntFile = "sc/entDisk/renameEntFile";
            public static readonly string RenameEntFolder = "sc/entDisk/renameEntFolder";

            /// <summary>
            /// MoveFolderAndFile, Copy and DeleteFolderAndFileToRecycle are answered with an
            /// AsyncTask rather than a finished result, so MoveFileOrFolder, Copy and
            /// DeleteToRecycle go through TaskCheck before reporting success.
            /// </summary>
            public static readonly string MoveFolderAndFile = "sc/move/files";
            public static readonly string MovePersonalFolderAndFile = "sc/disk/movePersonalFolderAndFile";
            public static readonly string MoveEntFolderAndFile = "sc/entDisk/moveEntFolderAndFile";

            public static readonly string Copy = "sc/copy/files";

            public static readonly string DeleteFolderAndFileToRecycle = "sc/remove/files";


            /// <summary>
            /// FileLock picks between this entry and unlockEntFile from its lockType argument; both
            /// are posted with the same CreateLockPostRequest body of file id, type and client
            /// time.
            /// </summary>
            public static readonly string lockEntFile = "sc/lock/file";  //加锁.解锁

            public static readonly string unlockEntFile = "sc/unlock/file";  //加锁.解锁


            /// <summary>
            /// Read by GetFolderByFile with fileid, type, lowercased boss and lang appended as a
            /// query string.
            /// </summary>
            public static readonly string GetParentByFileId = "sc/file/parents";

            public static readonly string GetParentEntFoldersByFile = "sc/entDisk/getParentEntFoldersByFile";
            public static readonly string GetParentPersonalFoldersByFile = "sc/disk/getParentPersonalFoldersByFile";

            public static readonly string GetPicturesByFolder = "sc/file/getPicturesByFolder";

            /// <summary>
            /// GetFileInfo and GetFileAttribute append their query strings to these two paths
            /// starting with a question mark, so neither path may carry a query of its own.
            /// </summary>
            public static readonly string GetFileInfo = "sc/file";
            public static readonly string GetFileAttribute = "sc/file/info";

            public static readonly string filesThumb = "files/thumb ";


            public static readonly string RestoreFileVersion = "sc/file/history";

            public static readonly string updateFileInfo = "sc/change/file/info";


            public static readonly string GetFolderList = "sc/folders";


            public static readonly string GetPagedEntFilesByFolder = "sc/entDisk/getPagedEntFilesByFolder";
            public static readonly string GetPagedPersonalFilesByFolder = "sc/disk/getPagedPersonalFilesByFolder";


            public static readonly string SaveFileToDisk = "sc/save/file";

            /// <summary>
            /// Posted to DomainCache.UploadBaseUrl by UpDateUserIcon together with the local file,
            /// a name and its MD5.
            /// </summary>
            public static readonly string updateUserIcon = "upload/usericon";
            public static readonly string file = "upload/send/file";


            public static readonly string sendFiles = "sc/send/files";
            /// <summary>
            /// Used by CopyPersonFile, which posts the same lock-style body of file id, type and
            /// client timestamp that FileLock sends.
            /// </summary>
            public static readonly string acceptFile = "sc/accept/file";
            /// <summary>
            /// Starts with a slash, unlike most entries; both preview checks post here and differ
            /// only in the image or document kind they pass.
            /// </summary>
            public static readonly string PreviewCheck = "/preview/check";

            public static readonly string SearchFile = "sc/search/file";

            /// <summary>
            /// GetRecyclefiles lists from this path, while RestoreFolderAndFile,
            /// DeleteRecycleFolderAndFile and EmptyRecycle are answered with AsyncTask ids that are
            /// then polled.
            /// </summary>
            public static readonly string Recyclefiles = "sc/recyclefiles";
            public static readonly string RestoreFolderAndFile = "sc/restore/recyclefiles";
            public static readonly string RestorePersonalFolderAndFile = "sc/disk/restorePersonalFolderAndFile";
            public static readonly string RestoreEntFolderAndFile = "sc/entDisk/restoreEntFolderAndFile";

            public static readonly string DeleteRecycleFolderAndFile = "sc/remove/recyclefiles";
            public static readonly string DeleteRecycleEntFolderAndFile = "sc/entDisk/deleteRecycleEntFolderAndFile";
            public static readonly string DeleteRecyclePersonalFolderAndFile = "sc/disk/deleteRecyclePersonalFolderAndFile";

            public static readonly string EmptyRecycle = "sc/remove/recyclefiles/all";
            public static readonly string EmptyEntRecycle = "sc/entDisk/emptyEntRecycle";
            public static readonly string EmptyPersonalRecycle = "sc/disk/emptyPersonalRecycle";


            /// <summary>
            /// UpdateLink and CreateLink both go through CreateLinkRequest; CreateLink passes zeros
            /// for the expiration, link id and status that UpdateLink fills from its arguments.
            /// </summary>
            public static readonly string UpdateLink = "sc/change/link";
            public static readonly string GetLinkFiles = "sc/link/getLinkFiles";
            public static readonly string CreateLink = "sc/link";
            public static readonly string DeleteLink = "sc/remove/link";
            public static readonly string DeleteLinks = "sc/remove/links";

            public static readonly string GetLinkById = "sc/link";


            /// <summary>
            /// Three slots: FileConv fills link with 0, clienttime with the current converted time
            /// and lang with CultureHelper.ILang, and also sends the same time to the builder.
            /// </summary>
            public static readonly string FileConv = "sc/conv/file?link={0}&clienttime={1}&lang={2}";

            public static readonly string confirmShareDynamic = "sc/read/sharedynamic";
            public static readonly string confirmAllShareDynamic = "sc/read/sharedynamics";
            public static readonly string getShareDynamic = "sc/fetch/sharedynamic";
            public static readonly string getShareInfo = "sc/share"; //已实现/已发分享：获取单个文件分享人员
            public static readonly string editShareInfo = "sc/share"; //已实现/已发分享：编辑分享人员
            public static readonly string removeShares = "sc/remove/shares";//取消已发分享，支持批量取消

            public static readonly string getReminds = "sc/fetch/reminds";//获取星标动态
            public static readonly string confirmReminDynamic = "sc/read/remindynamic";//动态读取标记，动态读取后消失
            public static readonly string confirmAllReminDynamic = "sc/read/remindynamics";//全部读取后，不再返回
            public static readonly string getReminDynamic = "sc/fetch/remindynamic";//星标动态
            public static readonly string remindFiles = "sc/reminds";//添加新设置为星标的文件
            public static readonly string removeRemindFiles = "sc/remove/reminds";//取消收藏文件，并验证文件是否需要取消星标

            public static readonly string dynamics = "sc/fetch/dynamics";//动态列表
            public static readonly string readDynamic = "sc/read/dynamic";

            /// <summary>
            /// GetLabels fills the boss slot from a bool through string.Format, which writes True
            /// or False, not the lowercase form the concatenated queries in this class produce.
            /// </summary>
            public static readonly string getLabels = "sc/labels?boss={0}";  //boss=true,标签时按boss标签筛选
            public static readonly string setFilesLable = "sc/files/label";  //设置文件或文件夹标签
            public static readonly string setFileLable = "sc/file/label";  //设置文件或文件夹标签
            public static readonly string romoveLables = "sc/remove/labels";//删除标签


            /// <summary>
            /// Shredding is posted to the upload base URL, while the AsyncTask it returns is polled
            /// on the application base URL through shatterFileTask.
            /// </summary>
            public static readonly string shatterFile = "os/file/shredder";
            /// <summary>
            /// Task-status path read by AsyncTaskCheck and CreateFolderAsyncTaskCheck for every
            /// polled AsyncTask, not only for shredding; the key slot takes the task id.
            /// </summary>
            public static readonly string shatterFileTask = "sc/task/status?key={0}";
            public static readonly string treeFolder = "sc/tree/folder";
            /// <summary>
            /// GetSysFolder fills the type slot with a SysFolderType value, which string.Format
            /// writes as the enum member's name, and the lang slot with CultureHelper.ILang.
            /// </summary>
            public static readonly string sysFolder = "sc/file/sysfolder?type={0}&lang={1}";


            //上传
            public static readonly string UploadCheck = "upload/check";
            /// <summary>
            /// DownLoadCheck and Newemptyfile begin with a slash, unlike UploadCheck and
            /// UploadeSection next to them; all four are sent to DomainCache.UploadBaseUrl.
            /// </summary>
            public static readonly string DownLoadCheck = "/download/check";
            public static readonly string UploadeSection = "upload/section";
            public static readonly string UploadFile = "upload/single";
            public static readonly string Newemptyfile = "/upload/newemptyfile";

            /// <summary>
            /// QuickCheck shares CreateNewEmptyFileRequest with Newemptyfile, while VerifyData uses
            /// its own builder on the second path here; both go to the upload base URL.
            /// </summary>
            public static readonly string QuickCheck = "quick/check";
            public static readonly string VerifyData = "quick/verifydata";


            public static readonly string ApprovalFiles = "sc/approvals";
            public static readonly string ApprovalFileDetail = "sc/approval";
            public static readonly string ApprovalFile = "sc/approval";
            /// <summary>
            /// Four slots filled by CheckApproval in order: file id, type, lowercased boss flag and
            /// share id.
            /// </summary>
            public static readonly string CheckApproval = "sc/check/approval?fileid={0}&type={1}&boss={2}&shareid={3}";


        }
        private static UserService _userService = new UserService();

        private static VersionService version = new VersionService();
        /// <summary>
        /// Module tag written into the log entries of the methods that catch a ServiceException and
        /// return a default value instead of throwing.
        /// </summary>
        private static string _ModuleName = "FileServiceModule";
        private static ixvatro.component.crypto.DES des = new ixvatro.component.crypto.DES("<des-key>");
        /// <summary>
        /// 获取动态数据
        /// </summary>
        /// <param name="maxResults"></param>
        /// <param name="skipResults"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="searchKey"></param>
        /// <returns></returns>
        public FileShareMsgDTO FetchDynamics(int maxResults, int skipResults, long startTime, long endTime, string searchKey, List<string> modes)
        {
            FileShareMsgDTO data = null;
            try
            {

                // RequestBuilder takes skipResults before maxResults, the reverse of this method's
                // own parameter order; the search key and modes are forwarded as given.
                RestRequest request = RequestBuilder.CreateDynamics(FileService.FileUrl.dynamics, skipResults, maxResults, startTime, endTime, searchKey, modes);

                // Every public call below follows the same pattern. A non-OK status first goes
                // through IsReDoByCheckTokenError, and a true result re-enters the same method
                // with the same arguments once, after waiting at least two seconds. A second
                // failure takes the error path.
                BaseDTO<FileShareMsgDTO> rsp = this.Execute<BaseDTO<FileShareMsgDTO>>(request, DomainCache.AppBaseUrl);

                // Equals is called on statusCode itself, so a reply with a null statusCode raises
                // a NullReferenceException here, which the ServiceException catch below lets
                // through; methods written as "OK" == rsp.statusCode instead treat a null status
                // as an ordinary failed call.
                if (!rsp.statusCode.Equals("OK"))
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        // The re-run's result is returned as it is; if the re-run fails too, the
                        // counter set by IsReDoByCheckTokenError stops a third attempt and that
                        // inner call throws.
                        return FetchDynamics(maxResults, skipResults, startTime, endTime, searchKey, modes);
                    }
                    // The formatted text, with service name, status code and error message, goes
                    // only to the log; the exception thrown next carries just the status code.
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                   , "FileService.FetchDynamics"
                                   , rsp.statusCode
                                   , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    // Callers match on the status code held in the exception message, as TaskCheck
                    // does with errorTaskRunning.
                    throw new ServiceException(rsp.statusCode);
                }




                // Reached only after an OK reply; a missing data object is passed back as null
                // rather than treated as an error.
                data = rsp.data;
            }
            catch (ServiceException se)
            {
                // Rewrapping keeps only the message, so the original stack trace does not reach
                // the caller; exceptions of other types raised by Execute or RequestBuilder leave
                // this method unchanged.
                throw new ServiceException(se.Message);
            }


            return data;
        }
        /// <summary>
        /// Each thread has its own copy starting at zero, so a retry pending on one thread does not
        /// block the retry of a call on another thread.
        /// </summary>
        [ThreadStatic]
        private static int _reDoCount;
        /// <summary>
        /// 检测Token过期
        /// </summary>
        /// <param name="error"></param>
        /// <param name="statusCode"></param>
        /// <returns></returns>
        private bool IsReDoByCheckTokenError(string error, string statusCode)
        {
            // Returns true only when this thread has no retry pending and the expired-token marker
            // appears in DomainCache.OutCode, the status code or the error text; before returning
            // true it blocks the calling thread and records the pending retry.
            bool isReDo = false;
            // The failure of a retry on this thread gets no further retry.
            if (_reDoCount > 0)
            {
                // The counter is cleared only here, so a re-run that succeeds leaves it at one;
                // the next failed reply on the same thread, from any method of this class, then
                // returns false at once and clears it.
                _reDoCount = 0;
                return isReDo;
            }
            try
            {
                // DomainCache.OutCode is checked first, so a marker stored there makes any failed
                // reply retryable even when its own status and error text say nothing of token
                // expiry; the checks short-circuit, so error is read only when the first two do
                // not match.
                if (DomainCache.OutCode.Contains("errorTokenExpired") ||
                    statusCode.Contains("errorTokenExpired") ||
                    error.Contains("errorTokenExpired"))
                {
                    // Thread.Sleep blocks the caller, so a user-interface thread calling any
                    // method here stays unresponsive for the whole wait.
                    Thread.Sleep(2000);
                    // With SysIsOutClose set, the total wait becomes four seconds instead of two.
                    if (DomainCache.SysIsOutClose)
                    {
                        Thread.Sleep(2000);//OA挤出时：多等的时间
                    }
                    // The flag and the counter change together, so every true result leaves
                    // exactly one pending retry recorded for this thread.
                    isReDo = true;
                    _reDoCount++;

                }
            }
            catch (Exception e)
            {

            }

            // An exception in the check, for instance a null OutCode, status or error string
            // reaching Contains, is swallowed before isReDo is set, so the method reports false
            // and the caller takes its normal error path.
            return isReDo;
        }

        /// <summary>
        /// 读取动态
        /// </summary>
        /// <param name="dynamicIds"></param>
        /// <returns></returns>
        public bool ReadDynamic(long dynamicId, List<string> modes)
        {
            // Returns true whenever it returns normally: an OK reply sets it, and any other reply
            // is either re-run or ends in a ServiceException, so false is never handed back.
            bool data = false;
            try
            {
                // dynamicId and modes go to CreateReadDynamics with the readDynamic path; the
                // reply body is read as a string and only its status is used.
                RestRequest request = RequestBuilder.CreateReadDynamics(FileService.FileUrl.readDynamic, dynamicId, modes);
                BaseDTO<string> rsp = this.Execute<BaseDTO<string>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    data = true;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return ReadDynamic(dynamicId, modes);
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                     , "FileService.ReadDynamic"
                                                     , rsp.statusCode
                                                     , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }

            return data;
        }

        /// <summary>
        /// Shreds the given files in two stages: the request posted to the upload base URL returns
        /// an AsyncTask, and TaskCheck then polls that task on the application base URL, blocking
        /// with growing sleeps until the server stops reporting errorTaskRunning. A true result
        /// therefore means the task finished, not only that it was accepted.
        /// </summary>
        public bool ShatterFile(List<FileParam> files, string fileType)
        {
            bool data = false;
            try
            {
                // The trailing true selects the CreateSyncDeleteRequest overload that
                // RestoreFolderAndFile and DeleteRecycleFolderAndFile also use; DeleteToRecycle
                // calls an overload that takes a share id in that place.
                RestRequest request = RequestBuilder.CreateSyncDeleteRequest(FileService.FileUrl.shatterFile, fileType, files, true);

                // ExecuteTo40 is used for every call here that creates or polls an AsyncTask,
                // while the other calls use Execute.
                BaseDTO<AsyncTask> rspTask = this.ExecuteTo40<BaseDTO<AsyncTask>>(request, DomainCache.UploadBaseUrl);

                if (!rspTask.statusCode.Equals("OK"))
                {
                    if (IsReDoByCheckTokenError(rspTask.error, rspTask.statusCode))
                    {
                        return ShatterFile(files, fileType);
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                   , "FileService.ShatterFile"
                                   , rspTask.statusCode
                                   , rspTask.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rspTask.statusCode);
                }
                // TaskCheck either returns true or throws, so data is true whenever this line
                // completes.
                data = TaskCheck(rspTask.data);
            }
            catch (Exception e)
            {
                // Unlike its neighbours this catches every exception type, so a transport or
                // parsing failure, or an error raised while polling, reaches the caller as a
                // ServiceException carrying only the message.
                throw new ServiceException(e.Message);
            }


            return data;

        }
        /// <summary>
        /// Polls one async task once. An OK reply returns true; any other reply, errorTaskRunning
        /// included, is first offered to the token retry, then logged and thrown as a
        /// ServiceException with the status code, which TaskCheck inspects to decide whether to
        /// sleep and poll again.
        /// </summary>
        public bool AsyncTaskCheck(String taskId)
        {
            bool isSuccess = false;
            // shatterFileTask is the shared task-status path; the task id fills its key slot.
            RestRequest request1 = RequestBuilder.CreateGetRequest(string.Format(FileService.FileUrl.shatterFileTask, taskId));
            // Sent to the application base URL even when the task was created on the upload base
            // URL, as happens for ShatterFile.
            BaseDTO<string> rspTask1 = this.ExecuteTo40<BaseDTO<string>>(request1, DomainCache.AppBaseUrl);

            // Compared with ==, so a null status counts as a failure and reaches the token check
            // instead of throwing.
            if (rspTask1.statusCode == "OK")
            {
                isSuccess = true;
            }
            else
            {
                if (IsReDoByCheckTokenError(rspTask1.error, rspTask1.statusCode))
                {
                    return AsyncTaskCheck(taskId);
                }
                string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                     , "FileService.AsyncTaskCheck"
                                     , rspTask1.statusCode
                                     , rspTask1.error);
                // A task that is still running is logged as an error on every poll before
                // TaskCheck catches it, so a long task leaves one log entry per poll.
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                throw new ServiceException(rspTask1.statusCode);
            }
            return isSuccess;
        }
        /// <summary>
        /// 获取文件
        /// </summary>
        /// <param name="folderId"></param>
        /// <param name="fileType"></param>
        /// <param name="maxResults"></param>
        /// <param name="skipResults"></param>
        /// <param name="sortType"></param>
        /// <param name="sortValue"></param>
        /// <returns></returns>
        public FilesDTO GetFiles(long folderId, string fileType, int maxResults, int skipResults, int sortType, int sortValue,
            string fileModeType, long shareId, SearchDocType searchDocType, long labelId = 0)
        {

            // Lists one page of folderId's contents: labelId defaults to 0 and the search key is
            // passed empty, and sortType and sortValue become an Order before the try block.
            FilesDTO data = null;
            // Example: sortType 1 with sortValue 0 gives an ascending sort by size; see
            // InitOrderBy for the full mapping.
            Order order = InitOrderBy(sortType, sortValue);
            try
            {
                RestRequest request;

                request = RequestBuilder.CreateGetFileListRequest(FileService.FileUrl.GetFileList, folderId, fileType, maxResults, skipResults, order, fileModeType, labelId, shareId, "", searchDocType);
                // Sent to the application base URL; the upload base URL is used only by the
                // upload, quick and verify checks, block and whole-file uploads, the download and
                // preview checks, the icon upload and shredding.
                BaseDTO<FilesDTO> rsp = this.Execute<BaseDTO<FilesDTO>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    data = rsp.data;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        // The re-run recomputes the order from the original sortType and
                        // sortValue, so it sends the same sort as the first attempt.
                        return GetFiles(folderId, fileType, maxResults, skipResults, sortType, sortValue,
            fileModeType, shareId, searchDocType, labelId);
                    }
                    // The log labels this call FileService.GetFileList, the name a log search must
                    // use for it.
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                     , "FileService.GetFileList"
                                                     , rsp.statusCode
                                                     , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }

            return data;
        }


        /// <summary>
        /// Maps integer sort settings onto an Order. sortValue 0 means ascending and any other
        /// value, negative ones included, means descending. sortType 0, 1 and 2 select name, size
        /// and updateTime by the OrderBy member names; any other sortType leaves orderBy as Order's
        /// constructor sets it. Example: (2, 5) yields updateTime, descending.
        /// </summary>
        private static Order InitOrderBy(int sortType, int sortValue)
        {
            Order order = new Order();
            if (sortValue == 0)
            {
                order.descending = false;
            }
            else
            {
                order.descending = true;
            }
            switch (sortType)
            {
                case 0:
                    order.orderBy = OrderBy.name.ToString();
                    break;
                case 1:
                    order.orderBy = OrderBy.size.ToString();
                    break;
                case 2:
                    order.orderBy = OrderBy.updateTime.ToString();
                    break;
            }
            return order;
        }

        /// <summary>
        /// 获取文件详细信息
        /// </summary>
        /// <param name="fileId"></param>
        /// <param name="fileType"></param>
        /// <param name="shareId"></param>
        /// <param name="boss">是否是主管跨部门分享文件</param>
        /// <returns></returns>
        public FileNewDTO GetFileInfo(long fileId, string fileType, long shareId, bool boss)
        {

            // Fetches one file's details with a GET whose query is built by concatenation from
            // fileid, type, the language code from CultureHelper.ILang, shareid and boss.
            FileNewDTO data = null;
            try
            {
                // boss is lowercased because bool.ToString gives True or False, and the query is
                // meant to carry true or false.
                RestRequest request = RequestBuilder.CreateGetRequest(FileService.FileUrl.GetFileInfo +
                  "?fileid=" + fileId + "&type=" + fileType +
                    "&lang=" + ixvatro.component.CultureHelper.ILang +
                    "&shareid=" + shareId +
                    "&boss=" + boss.ToString().ToLower());
                BaseDTO<FileNewDTO> rsp = this.Execute<BaseDTO<FileNewDTO>>(request, DomainCache.AppBaseUrl);
               
                if (!rsp.statusCode.Equals("OK"))
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return GetFileInfo(fileId, fileType, shareId, boss);
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                     , "FileService.GetFileInfo"
                                                     , rsp.statusCode
                                                     , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }
                data = rsp.data;
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }

            return data;
        }
        /// <summary>
        ///  获取文件详细信息
        /// </summary>
        /// <param name="folderType"></param>
        /// <returns></returns>
        public FileNewDTO GetSysFolder(SysFolderType folderType)
        {
            // Fetches the system folder of the given type in the current language; an OK reply
            // without data returns null.
            FileNewDTO data = null;
            try
            {
                // string.Format fills the type slot with the enum member name and the lang slot
                // with CultureHelper.ILang.
                RestRequest request = RequestBuilder.CreateGetRequest(string.Format(FileService.FileUrl.sysFolder, folderType, ixvatro.component.CultureHelper.ILang));
                BaseDTO<FileNewDTO> rsp = this.Execute<BaseDTO<FileNewDTO>>(request, DomainCache.AppBaseUrl);

                if (!rsp.statusCode.Equals("OK"))
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return GetSysFolder(folderType);
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                     , "FileService.GetSysFolder"
                                                     , rsp.statusCode
                                                     , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }
                data = rsp.data;
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }

            return data;
        }
        /// <summary>
        /// 获取文件详细属性 (创建人，修改人等)
        /// </summary>
        /// <param name="fileId"></param>
        /// <param name="fileType"></param>
        /// <param name="shareId"></param>
        /// <param name="boss">是否是主管跨部门分享文件</param>
        /// <returns></returns>
        public FileNewDTO GetFileAttribute(long fileId, string fileType, bool boss, long shareId)
        {

            // Same shape as GetFileInfo but on the attribute path and with boss placed before
            // shareId, both in the signature and in the query string; the retry keeps that order.
            FileNewDTO data = null;
            try
            {
                RestRequest request = RequestBuilder.CreateGetRequest(FileService.FileUrl.GetFileAttribute +
                   "?fileid=" + fileId + "&type=" + fileType + "&boss=" + boss.ToString().ToLower() +
                    "&lang=" + ixvatro.component.CultureHelper.ILang + "&shareid=" + shareId);
                BaseDTO<FileNewDTO> rsp = this.Execute<BaseDTO<FileNewDTO>>(request, DomainCache.AppBaseUrl);
               
                if (!rsp.statusCode.Equals("OK"))
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return GetFileAttribute(fileId, fileType, boss, shareId);
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                     , "FileService.GetFileAttribute"
                                                     , rsp.statusCode
                                                     , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }
                data = rsp.data;
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }

            return data;
        }
        /// <summary>
        /// 获取文件详细信息
        /// </summary>
        /// <param name="fileId"></param>
        /// <param name="fileType"></param>
        /// <param name="senderId"></param>
        /// <returns></returns>
        public FileNewDTO CopyPersonFile(long fileId, string fileType, long senderId)
        {

            // Posts fileId, fileType and the current time to acceptFile through the same builder
            // FileLock uses, and returns the FileNewDTO from the reply.
            FileNewDTO data = null;
            try
            {
                // The timestamp is taken once per attempt, so a token re-run sends a fresh time
                // rather than the first one.
                long time = ixvatro.component.DateHelper.LocaTimeTojavaDate(DateTime.Now);
                RestRequest request = RequestBuilder.CreateLockPostRequest(FileService.FileUrl.acceptFile, fileId, fileType, time);
                BaseDTO<FileNewDTO> rsp = this.Execute<BaseDTO<FileNewDTO>>(request, DomainCache.AppBaseUrl);
               
                if (!rsp.statusCode.Equals("OK"))
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return CopyPersonFile(fileId, fileType, senderId);
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                       , "FileService.CopyPersonFile"
                                                       , rsp.statusCode
                                                       , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }
                data = rsp.data;
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }

            return data;
        }
        /// <summary>
        /// 获取文件的所在目录
        /// </summary>
        /// <param name="fileId"></param>
        /// <param name="filetype"></param>
        /// <returns></returns>
        public FilesDTO GetFolderByFile(long fileId, string filetype,bool boss)
        {
            // GETs GetParentByFileId with fileid, type, lowercased boss and lang, and returns the
            // FilesDTO carried by the reply.
            FilesDTO data = null;
            try
            {
                RestRequest request = RequestBuilder.CreateGetRequest(FileService.FileUrl.GetParentByFileId +
                    "?fileid=" + fileId + "&type=" + filetype + "&boss=" + boss.ToString().ToLower() + "&lang=" + ixvatro.component.CultureHelper.ILang);
                BaseDTO<FilesDTO> rsp = this.Execute<BaseDTO<FilesDTO>>(request, DomainCache.AppBaseUrl);
                

                if (!rsp.statusCode.Equals("OK"))
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return GetFolderByFile(fileId, filetype, boss);
                    }

                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                    , "FileService.GetFolderByFile"
                                                    , rsp.statusCode
                                                    , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }
                data = rsp.data;
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }

            return data;
        }

        /// <summary>
        /// 新加 通过文件的ID关联到文件路径树
        /// 获取所有父文件信息
        /// </summary>
        /// <param name="fileId"></param>
        /// <param name="filetype"></param>
        /// <returns></returns>
        public FilesDTO GetFolderByFilePath(string fileType, long folderId, long shareId,bool boss)
        {
            FilesDTO data = null;
            try
            {
                // folderId is sent under the fileid query name; turning it into a string changes
                // nothing about the value.
                string fileId = (folderId).ToString();
                RestRequest request = RequestBuilder.CreateGetRequest(FileService.FileUrl.GetFolderList +
                    "?fileid=" + fileId + "&type=" + fileType + "&lang=" + ixvatro.component.CultureHelper.ILang +
                    "&shareid=" + shareId + "&boss=" + boss.ToString().ToLower());
                // The reply's FilesDTO is returned as it is, null when the OK reply carries no
                // data.
                BaseDTO<FilesDTO> rsp = this.Execute<BaseDTO<FilesDTO>>(request, DomainCache.AppBaseUrl);
                
                if (!rsp.statusCode.Equals("OK"))
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return GetFolderByFilePath(fileType, folderId, shareId,   boss);
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                     , "FileService.GetFolderByFilePath"
                                                     , rsp.statusCode
                                                     , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }
                data = rsp.data;
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }

            return data;
        }

        //更新用户头像
        public bool UpDateUserIcon(FileInfo localFileInfo, string isinteractFileName, string fileMd5)
        {
            // Returns false on a failed reply instead of throwing: the ServiceException raised
            // below is caught in this same method, logged with the user name and file name, and
            // swallowed. Exceptions of other types still propagate.
            bool data = false;
            // Built before the try, so an exception from RequestBuilder is not caught here; a
            // token re-run builds the request again from the same file information.
            RestRequest request = RequestBuilder.CreateUpIconInfoRequest(FileService.FileUrl.updateUserIcon, localFileInfo, isinteractFileName, fileMd5);
            try
            {

                // The icon goes to the upload base URL, not to the application one.
                BaseDTO<string> rsp = this.Execute<BaseDTO<string>>(request, DomainCache.UploadBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    data = true;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return UpDateUserIcon(localFileInfo, isinteractFileName, fileMd5);
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                     , "FileService.UpDateUserIcon"
                                                     , rsp.statusCode
                                                     , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }
            }
            catch (ServiceException se)
            {
                // DomainCache.UserInfo must be set, since its userName is read while logging;
                // localFileInfo.Name gives only the local file's name, without its folder.
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, "文件名_" + localFileInfo.Name.ToString(), se.Message);
            }

            return data;
        }

        /// <summary>
        /// 文件搜索
        /// </summary>
        /// <param name="fileType"></param>
        /// <param name="fileModeType"></param>
        /// <param name="searchKey"></param>
        /// <param name="skipresults"></param>
        /// <param name="maxresults"></param>
        /// <returns></returns>
        public FilesDTO QueryFile(string fileType, string fileModeType, string searchKey, int skipresults, int maxresults)
        {
            // Searches files by key with a POST whose JSON body is assembled here rather than by
            // RequestBuilder: docType is fixed to all, shareId to 0, and skip and max page through
            // the results.
            FilesDTO data = null;
            try
            {
                // BaseParam puts the parameters under data, the same wrapper CreateTreeFolder
                // builds for its own body.
                BaseParam<FileQueryParam> param = new BaseParam<FileQueryParam>()
                {
                    data = new FileQueryParam() { type = fileType, searchKey = searchKey, docType = SearchDocType.all.ToString(), skip = skipresults, max = maxresults, mode = fileModeType, shareId = 0 }
                };
                RestRequest request = new RestRequest(Method.POST);
                request.RequestFormat = RestSharp.DataFormat.Json;
                request.Resource = CheckResource(FileService.FileUrl.GetFileList);
                // The body must be serialized with PelrafenSerializer. RestSharp's default
                // serializer would use its own JSON conventions.
                request.JsonSerializer = new PelrafenSerializer();//添加序列化
                request.AddBody(param);//添加入参
                BaseDTO<FilesDTO> rsp = this.Execute<BaseDTO<FilesDTO>>(request, DomainCache.AppBaseUrl);

                if (!rsp.statusCode.Equals("OK"))
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return QueryFile(fileType, fileModeType, searchKey, skipresults, maxresults);
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                   , "FileService.QueryFile"
                                                   , rsp.statusCode
                                                   , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }
                data = rsp.data;
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }

            return data;
        }
        /// <summary>
        /// Reads the reply straight into FilesDTO with no BaseDTO wrapper, so there is no
        /// statusCode check, no token re-run and no error log; whatever Execute does with a failed
        /// call is what the caller sees.
        /// </summary>
        public FilesDTO FullTextSearch(int maxResults, string searchKey, int skipResults)
        {
            FilesDTO data = null;
            try
            {
                // The builder's argument order is maxResults, searchKey, skipResults, matching
                // this method's own signature.
                RestRequest request = RequestBuilder.CreateFullTextSearchRequest(FileService.FileUrl.FullTextSearch, maxResults, searchKey, skipResults);

                data = this.Execute<FilesDTO>(request, DomainCache.AppBaseUrl);
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }

            return data;
        }

        /// <summary>
        /// 文件下载检测
        /// </summary>
        /// <param name="fileId"></param>
        /// <param name="type"></param>
        /// <param name="shareId"></param>
        /// <returns></returns>
        public FileDownloadDTO DownLoadCheck(long fileId, string fileType, long shareId)
        {
            // Has no try block, so every exception from the builder or Execute reaches the caller
            // as thrown; the check goes to the upload base URL with file id, type and share id.
            RestRequest request = RequestBuilder.CreateDownloadCheckRequest(FileService.FileUrl.DownLoadCheck, fileId, fileType, shareId);
            BaseDTO<FileDownloadDTO> rsp = this.Execute<BaseDTO<FileDownloadDTO>>(request, DomainCache.UploadBaseUrl);

            if (!rsp.statusCode.Equals("OK"))
            {
                if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                {
                    return DownLoadCheck(fileId, fileType, shareId);
                }
                string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                               , "FileService.DownLoadCheck"
                                               , rsp.statusCode
                                               , rsp.error);
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                throw new ServiceException(rsp.statusCode);
            }
            // Returns the reply's FileDownloadDTO, or null when the OK reply carried none.
            if (rsp.data != null)
            {
                return rsp.data;
            }
            else
            {
                return null;
            }

        }
        /// <summary>
        /// 预览图片检测
        /// </summary>
        /// <param name="fileId"></param>
        /// <param name="folderId"></param>
        /// <param name="fileType"></param>
        /// <returns></returns>
        public String PreviewImageCheck(long fileId, long folderId, string fileType, long shardId)
        {
            // Asks the preview check for kind image and returns only the url from the reply, or an
            // empty string when the reply has no data object, so callers should test for empty
            // rather than only for null.
            RestRequest request = RequestBuilder.CreatePreviewCheckRequest(FileService.FileUrl.PreviewCheck, fileId, folderId, fileType, "image", shardId);
            BaseDTO<FileDownloadDTO> rsp = this.Execute<BaseDTO<FileDownloadDTO>>(request, DomainCache.UploadBaseUrl);

            if (!rsp.statusCode.Equals("OK"))
            {
                if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                {
                    return PreviewImageCheck(fileId, folderId, fileType, shardId);
                }
                string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                              , "FileService.PreviewImageCheck"
                                              , rsp.statusCode
                                              , rsp.error);
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                throw new ServiceException(rsp.statusCode);
            }
            if (rsp.data != null)
            {
                return rsp.data.url;
            }
            else
            {
                return string.Empty;
            }

        }
        /// <summary>
        /// 预览文档检测
        /// </summary>
        /// <param name="fileId"></param>
        /// <param name="folderId"></param>
        /// <param name="fileType"></param>
        /// <returns></returns>
        public String PreviewDocCheck(long fileId, long folderId, string fileType, long shareId)
        {
            // Same as PreviewImageCheck with the document kind; the two differ only in that string
            // and in their log labels.
            RestRequest request = RequestBuilder.CreatePreviewCheckRequest(FileService.FileUrl.PreviewCheck, fileId, folderId, fileType, "document", shareId);
            BaseDTO<FileDownloadDTO> rsp = this.Execute<BaseDTO<FileDownloadDTO>>(request, DomainCache.UploadBaseUrl);

            if (!rsp.statusCode.Equals("OK"))
            {
                if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                {
                    return PreviewDocCheck(fileId, folderId, fileType, shareId);
                }
                string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                              , "FileService.PreviewDocCheck"
                                              , rsp.statusCode
                                              , rsp.error);
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                throw new ServiceException(rsp.statusCode);
            }
            if (rsp.data != null)
            {
                return rsp.data.url;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 新建文件夹
        /// </summary>
        /// <param name="parentId"></param>
        /// <param name="folderName"></param>
        /// <param name="fileType"></param>
        /// <param name="shareId"></param>
        public FileNewDTO NewFolder(long parentId, string folderName, string fileType, long shareId, bool autoRename = false)
        {
            // Creates folderName under parentId; autoRename defaults to false and is forwarded to
            // both the builder and the re-run, and the FileNewDTO of the created folder is
            // returned.
            FileNewDTO _FileNewDTO = null;
            try
            {
                RestRequest request = RequestBuilder.CreateNewFolderRequest(FileService.FileUrl.NewFolder, parentId, folderName, fileType, shareId, autoRename);

                BaseDTO<FileNewDTO> rsp = this.Execute<BaseDTO<FileNewDTO>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    _FileNewDTO = rsp.data;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return NewFolder(parentId, folderName, fileType, shareId, autoRename);
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                     , "FileService.NewFolder"
                                                     , rsp.statusCode
                                                     , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }

            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }
            return _FileNewDTO;

        }



        /// <summary>
        /// 修改文件夹
        /// </summary>
        /// <param name="fileId"></param>
        /// <param name="newName"></param>
        /// <param name="version"></param>
        /// <param name="fileType"></param>

        public FileNewDTO Rename(long fileId, string newName, long version, string fileType, long shareId)
        {
            // Posts the new name with the caller's version to RenameFile and returns the
            // FileNewDTO from an OK reply.
            FileNewDTO _FileNewDTO = null;
            try
            {

                RestRequest request = RequestBuilder.CreateRenameRequest(FileService.FileUrl.RenameFile, fileId, newName, version, fileType, shareId);


                BaseDTO<FileNewDTO> rsp = this.Execute<BaseDTO<FileNewDTO>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    _FileNewDTO = rsp.data;
                    if (rsp.statusCode.Contains("error"))
                    {
                        throw new ServiceException(rsp.statusCode);
                    }
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return Rename(fileId, newName, version, fileType, shareId);
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                                                        , "FileService.Rename"
                                                                                        , rsp.statusCode
                                                                                        , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }

            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }
            return _FileNewDTO;


        }

        /// <summary>
        /// 文件加锁/解锁
        /// </summary>
        /// <param name="lockType"></param>
        /// <param name="fileId"></param>
        /// <param name="type"></param>
        public Boolean FileLock(String lockType, long fileId, string type, bool boss)
        {
            // Only the exact, case-sensitive string un selects unlock; any other lockType locks
            // the file, and a null lockType makes Equals throw a NullReferenceException that the
            // catch below does not handle.
            Boolean _Result = false;
            try
            {
                string apiName = string.Empty;
                if (lockType.Equals("un"))
                {
                    apiName = FileService.FileUrl.unlockEntFile;
                }
                else
                {
                    apiName = FileService.FileUrl.lockEntFile;
                }
                // The current local time, converted by DateHelper.LocaTimeTojavaDate, travels in
                // the request body with the file id and type.
                long time = ixvatro.component.DateHelper.LocaTimeTojavaDate(DateTime.Now);
                RestRequest request = RequestBuilder.CreateLockPostRequest(apiName, fileId, type, time);
                BaseDTO<string> rsp = this.Execute<BaseDTO<string>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    _Result = true;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return FileLock(lockType, fileId, type, boss);
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                     , "FileService.Rename"
                                                     , rsp.statusCode
                                                     , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }

            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }
            return _Result;
        }

        /// <summary>
        /// 复制
        /// </summary>
        /// <param name="fileIds"></param>
        /// <param name="folderIds"></param>
        /// <param name="folderId"></param>
        public Boolean Copy(List<long> fileIds, List<long> folderIds,
            long folderId, string destType, string srcType, long shareId, long toShareId)
        {
            // Copies files and folders into folderId; the reply is an AsyncTask that TaskCheck
            // polls, so the method blocks until the copy task finishes or fails.
            Boolean _Result = false;

            try
            {
                RestRequest request = null;
                // Ordinal string equality picks the builder overload: equal types use the one
                // without srcType, differing types the one that also carries srcType; two null
                // types also count as equal.
                if (destType == srcType)
                {
                    request = RequestBuilder.CreateCopyRequest(FileService.FileUrl.Copy, fileIds, folderIds,
                      folderId, destType, shareId, toShareId);

                }
                else
                {
                    request = RequestBuilder.CreateCopyRequest(FileService.FileUrl.Copy, fileIds, folderIds,
                      folderId, destType, srcType, shareId, toShareId);

                }
                // The copy task is created on the application base URL and polled there too.
                BaseDTO<AsyncTask> rsp = this.ExecuteTo40<BaseDTO<AsyncTask>>(request, DomainCache.AppBaseUrl);

                if (!rsp.statusCode.Equals("OK"))
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return Copy(fileIds, folderIds, folderId, destType, srcType, shareId, toShareId);
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                     , "FileService.Copy"
                                                     , rsp.statusCode
                                                     , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }
                // TaskCheck blocks while the copy reports errorTaskRunning; if count was left
                // raised by an earlier task, the sleeps here start longer.
                _Result = TaskCheck(rsp.data);

            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }
            return _Result;
        }

        /// <summary>
        /// 移至回收站
        /// </summary>
        /// <param name="files"></param>
        /// <param name="fileType"></param>
        /// <param name="shareId"></param>
        /// <returns></returns>
        public Boolean DeleteToRecycle(List<FileParam> files, string fileType, long shareId)
        {
            // Moves the given files to the recycle bin as an async task and returns only after
            // TaskCheck sees the task finish.
            Boolean _Result = false;
            try
            {
                // This overload of CreateSyncDeleteRequest takes shareId where the other callers
                // pass true.
                RestRequest request = RequestBuilder.CreateSyncDeleteRequest(FileService.FileUrl.DeleteFolderAndFileToRecycle, fileType, files, shareId);
                BaseDTO<AsyncTask> rsp = this.ExecuteTo40<BaseDTO<AsyncTask>>(request, DomainCache.AppBaseUrl);

                if (!rsp.statusCode.Equals("OK"))
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return DeleteToRecycle(files, fileType, shareId);
                    }
                    // Only the status code is logged here, under the source label
                    // FileService_DeleteToRecycle, without the error text the other methods
                    // format.
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FileService_DeleteToRecycle", rsp.statusCode);
                    throw new ServiceException(rsp.statusCode);
                }
                _Result = TaskCheck(rsp.data);              
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }
            return _Result;
        }
        //转换文件
        public Boolean FileConv(long fileId, string fileType, string convType)
        {
            // Requests conversion of fileId to convType; a normal return means the server answered
            // OK.
            Boolean _Result = false;
            try
            {
                long time = ixvatro.component.DateHelper.LocaTimeTojavaDate(DateTime.Now);
                // The same timestamp goes into the clienttime query value and into the builder,
                // while the link slot of the template is fixed to 0.
                RestRequest request = RequestBuilder.CreateFileConvRequest(string.Format(FileService.FileUrl.FileConv, 0, time, ixvatro.component.CultureHelper.ILang), time, fileId, fileType, convType);

                BaseDTO<string> rsp = this.Execute<BaseDTO<string>>(request, DomainCache.AppBaseUrl);
                if ("OK" == rsp.statusCode)
                {
                    _Result = true;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return FileConv(fileId, fileType, convType);
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                     , "FileService.DeleteLink"
                                                     , rsp.statusCode
                                                     , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }
            return _Result;
        }

        
        /// <summary>
        /// 回滚历史版本
        /// </summary>
        /// <param name="fileId"></param>
        /// <param name="version"></param>
        /// <param name="fileType"></param>
        /// <param name="shareId"></param>
        /// <returns></returns>
        public Boolean RestoreFileVersion(long fileId, long version, string fileType, long shareId)
        {
            // Posts through CreateRecyclefilesPostRequest with the file id, version and share id
            // and a final false; EmptyRecycleFiles uses the same builder with zeros and true.
            Boolean result = false;
            try
            {
                RestRequest request = RequestBuilder.CreateRecyclefilesPostRequest(FileService.FileUrl.RestoreFileVersion, fileType, fileId, version, shareId,false);

                BaseDTO<string> rsp = this.Execute<BaseDTO<string>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    result = true;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return RestoreFileVersion(fileId, version, fileType, shareId);
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                     , "FileService.RestoreFileVersion"
                                                     , rsp.statusCode
                                                     , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }

            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }
            return result;
        }

        /// <summary>
        /// CreateRestoreRequest takes fileId, version, folderId, type, toType, so version and
        /// folderId swap places against this method's parameters; the re-run keeps the method's own
        /// order.
        /// </summary>
        public Boolean SaveFileToDisk(long fileId, long folderId, long version, string type, string toType)
        {
            Boolean result = false;
            try
            {
                RestRequest request = RequestBuilder.CreateRestoreRequest(FileService.FileUrl.SaveFileToDisk, fileId, version, folderId, type, toType);

                BaseDTO<string> rsp = this.Execute<BaseDTO<string>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    result = true;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return SaveFileToDisk(fileId, folderId, version, type, toType);
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                     , "FileService.SaveFileToDisk"
                                                     , rsp.statusCode
                                                     , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }
            return result;
        }


        /// <summary>
        /// 文件文件信息修改
        /// </summary>
        /// <returns></returns>
        public FileNewDTO UpdateFileInfo(long fileId, long version, string fileType,
            string fileName, string remark, long maxSize, long shareId, Addfield addFiled, string genre)
        {

            // Sends edited file details and returns the FileNewDTO the server sends back for the
            // updated file.
            FileNewDTO _FileNewDTO = null;
            try
            {
                AddField addf = null;
                // Only the eight contract fields listed are copied from Addfield into the separate
                // AddField type the builder takes; a null addFiled leaves addf null.
                if (addFiled != null)
                {
                    addf = new AddField()
                    {
                        contractAddr = addFiled.contractAddr,
                        contractDesc = addFiled.contractDesc,
                        contractName = addFiled.contractName,
                        contractNO = addFiled.contractNO,
                        contractPartyA = addFiled.contractPartyA,
                        contractPartyB = addFiled.contractPartyB,
                        contractPrice = addFiled.contractPrice,
                        contractTime = addFiled.contractTime
                    };

                }
                RestRequest request = RequestBuilder.CreateUpdateFileInfoRequest(FileService.FileUrl.updateFileInfo, fileId, version,
                           fileName, remark, fileType, maxSize, shareId, addf, genre);

                BaseDTO<FileNewDTO> rsp = this.Execute<BaseDTO<FileNewDTO>>(request, DomainCache.AppBaseUrl);

                if (!rsp.statusCode.Equals("OK"))
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        // The re-run passes the original addFiled, so the copy is rebuilt on the
                        // second attempt.
                        return UpdateFileInfo(fileId, version, fileType, fileName, remark, maxSize, shareId, addFiled, genre);
                    }
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FileService.UpdateFileInfo", rsp.statusCode);
                    throw new ServiceException(rsp.statusCode);
                }
                _FileNewDTO = rsp.data;

            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }
            return _FileNewDTO;

        }



        /// <summary>
        /// 检查文件上传
        /// </summary>
        /// <param name="fileSize"></param>
        /// <param name="folderId"></param>
        /// <param name="fileType"></param>
        /// <param name="filemd5"></param>
        /// <param name="ignoreSame"></param>
        /// <param name="version"></param>
        /// <param name="fileName"></param>
        /// <param name="fileId"></param>
        /// <param name="senderId"></param>
        /// <param name="senderName"></param>
        /// <param name="receiverId"></param>
        /// <param name="receiverName"></param>
        /// <param name="groupId"></param>
        /// <param name="shareId"></param>
        /// <param name="uploadType"></param>
        /// <returns></returns>
        public FileNewDTO UploadCheck(long fileSize, long folderId, string fileType, string fileMd5, bool ignoreSame,
            long version, string fileName, long fileId, long senderId, string senderName, long receiverId, string receiverName, long groupId,
            long shareId, string uploadType, bool autoRename = false)
        {
            // Asks the upload server to check an upload with size, target folder, MD5, version,
            // names and share id, and returns the FileNewDTO from its reply.
            FileNewDTO _FileNewDTO = null;
            try
            {
                // The builder takes fileMd5 before fileType and autoRename before uploadType, both
                // the reverse of this method's order; the re-run call keeps the method's order.
                RestRequest request = RequestBuilder.CreateUploadCheckRequest(FileService.FileUrl.UploadCheck, fileSize,
                    folderId, fileMd5, fileType, ignoreSame, version, fileName, fileId, senderId, senderName,
                    receiverId, receiverName, groupId, shareId, autoRename, uploadType);
                // Sent to the upload base URL; an OK reply without data gives null.
                BaseDTO<FileNewDTO> rsp = this.Execute<BaseDTO<FileNewDTO>>(request, DomainCache.UploadBaseUrl);

                if (!rsp.statusCode.Equals("OK"))
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return UploadCheck(fileSize, folderId, fileType, fileMd5, ignoreSame, version, fileName, fileId, senderId,
                            senderName, receiverId, receiverName, groupId, shareId, uploadType, autoRename);
                    }
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FileService.UploadCheck", rsp.statusCode);
                    throw new ServiceException(rsp.statusCode);
                }

                _FileNewDTO = rsp.data;
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }
            return _FileNewDTO;

        }


        /// <summary>
        /// 上传新建空文件
        /// </summary>
        /// <param name="fileType"></param>
        /// <param name="folderId"></param>
        /// <param name="fileName"></param>
        /// <param name="size"></param>
        /// <param name="autoRename"></param>
        /// <param name="ignoreSame"></param>
        /// <param name="shareId"></param>
        /// <returns></returns>
        public FileNewDTO NewEmptyFile(string fileType, long folderId, string fileName,
         long size, bool autoRename, bool ignoreSame, long shareId)
        {

            // Shares CreateNewEmptyFileRequest with QuickCheck; here the qmd5 and fileMd5 slots
            // are filled with empty strings and the request goes to Newemptyfile.
            FileNewDTO _FileNewDTO = null;
            try
            {
                RestRequest request = RequestBuilder.CreateNewEmptyFileRequest(FileService.FileUrl.Newemptyfile, fileType,
                    folderId, fileName, size, string.Empty, autoRename, ignoreSame, shareId, string.Empty);
                BaseDTO<FileNewDTO> rsp = this.Execute<BaseDTO<FileNewDTO>>(request, DomainCache.UploadBaseUrl);

                if (!rsp.statusCode.Equals("OK"))
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return NewEmptyFile(fileType, folderId, fileName, size, autoRename, ignoreSame, shareId);
                    }
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FileService.NewEmptyFile", rsp.statusCode);
                    throw new ServiceException(rsp.statusCode);
                }

                _FileNewDTO = rsp.data;
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }
            return _FileNewDTO;

        }
        /// <summary>
        /// 快速上传
        /// </summary>
        /// <param name="fileType"></param>
        /// <param name="folderId"></param>
        /// <param name="fileName"></param>
        /// <param name="size"></param>
        /// <param name="qmd5"></param>
        /// <param name="autoRename"></param>
        /// <param name="ignoreSame"></param>
        /// <param name="shareId"></param>
        /// <returns></returns>
        public FileNewDTO QuickCheck(string fileType, long folderId, string fileName,
         long size, string qmd5, bool autoRename, bool ignoreSame, long shareId, string fileMd5)
        {

            // Same builder as NewEmptyFile but on the QuickCheck path, with the caller's qmd5 and
            // fileMd5 filled in.
            FileNewDTO _FileNewDTO = null;
            try
            {
                RestRequest request = RequestBuilder.CreateNewEmptyFileRequest(FileService.FileUrl.QuickCheck, fileType,
                    folderId, fileName, size, qmd5, autoRename, ignoreSame, shareId, fileMd5);
                BaseDTO<FileNewDTO> rsp = this.Execute<BaseDTO<FileNewDTO>>(request, DomainCache.UploadBaseUrl);

                if (!rsp.statusCode.Equals("OK"))
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return QuickCheck(fileType, folderId, fileName, size, qmd5, autoRename, ignoreSame, shareId, fileMd5);
                    }
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FileService.QuickCheck", rsp.statusCode);
                    throw new ServiceException(rsp.statusCode);
                }

                _FileNewDTO = rsp.data;
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }
            return _FileNewDTO;

        }
        /// <summary>
        /// 快速上传
        /// </summary>
        /// <param name="fileType"></param>
        /// <param name="folderId"></param>
        /// <param name="fileName"></param>
        /// <param name="size"></param>
        /// <param name="qmd5"></param>
        /// <returns></returns>
        public VerifyDataDTO VerifyData(string fileType, long folderId, string fileName, long size, string qmd5)
        {
            // Sends the file's type, folder, name, size and qmd5 to VerifyData on the upload base
            // URL and returns the VerifyDataDTO from the reply.
            VerifyDataDTO _VerifyDataDTO = null;
            try
            {
                RestRequest request = RequestBuilder.CreateVerifyDataRequest(FileService.FileUrl.VerifyData, fileType,
                    folderId, fileName, size, qmd5);
                BaseDTO<VerifyDataDTO> rsp = this.Execute<BaseDTO<VerifyDataDTO>>(request, DomainCache.UploadBaseUrl);
                if (!rsp.statusCode.Equals("OK"))
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return VerifyData(fileType, folderId, fileName, size, qmd5);
                    }
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FileService.VerifyData", rsp.statusCode);
                    throw new ServiceException(rsp.statusCode);
                }
                _VerifyDataDTO = rsp.data;
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }
            return _VerifyDataDTO;
        }
        /// <summary>
        /// 上传文件块 
        /// </summary>
        /// <param name="uploadSectionParam"></param>
        /// <param name="sectionBytes"></param>
        /// <returns></returns>
        public FileNewDTO UploadSection(UploadSFBlockParam uploadSectionParam, byte[] sectionBytes)
        {
            // Sends one block of a sectioned upload with FileUploadExecute, passing 60000 where
            // UploadSectionWait passes 90000.
            FileNewDTO _FileNewDTO = null;
            try
            {
                // The block bytes and UploadSFBlockParam are packed by CreateUploadSectionRequest;
                // both block-upload methods use FileUploadExecute rather than Execute.
                RestRequest request = RequestBuilder.CreateUploadSectionRequest(FileService.FileUrl.UploadeSection, uploadSectionParam, sectionBytes);
                BaseDTO<FileNewDTO> rsp = this.FileUploadExecute<BaseDTO<FileNewDTO>>(request, DomainCache.UploadBaseUrl, 60000);

                if ("OK" == rsp.statusCode)
                {
                    _FileNewDTO = rsp.data;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return UploadSection(uploadSectionParam, sectionBytes);
                    }
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FileService.UploadSection", rsp.statusCode);
                    throw new ServiceException(rsp.statusCode);
                }
            }
            catch (ServiceException se)
            {



                // A failure whose message contains errorAppendBlock is not thrown: the block is
                // re-sent after 500 ms, and this repeats for as long as the server keeps answering
                // with that code, one recursion level deeper each time. Any other message is
                // rethrown as a new ServiceException.
                if (!se.Message.Contains("errorAppendBlock"))
                {
                    throw new ServiceException(se.Message);
                }
                Thread.Sleep(500);
                // Logged with the user name, so DomainCache.UserInfo must be set before a block is
                // re-sent.
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, se.Message);
                // If this re-send throws, the exception leaves the method from inside the catch
                // block, since that block is not covered by its own try.
                _FileNewDTO = UploadSection(uploadSectionParam, sectionBytes);
             


            }
            return _FileNewDTO;

        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="uploadSectionParam"></param>
        /// <param name="sectionBytes"></param>
        /// <returns></returns>
        public FileNewDTO UploadSectionWait(UploadSFBlockParam uploadSectionParam, byte[] sectionBytes)
        {
            // Same block upload as UploadSection, but with 90000 passed to FileUploadExecute and
            // no errorAppendBlock re-send: every ServiceException is logged and rethrown.
            FileNewDTO _FileNewDTO = null;
            try
            {
                RestRequest request = RequestBuilder.CreateUploadSectionRequest(FileService.FileUrl.UploadeSection, uploadSectionParam, sectionBytes);
                BaseDTO<FileNewDTO> rsp = this.FileUploadExecute<BaseDTO<FileNewDTO>>(request, DomainCache.UploadBaseUrl, 90000);

                if ("OK" == rsp.statusCode)
                {
                    _FileNewDTO = rsp.data;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return UploadSectionWait(uploadSectionParam, sectionBytes);
                    }
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FileService.UploadSectionWait", rsp.statusCode);
                    throw new ServiceException(rsp.statusCode);
                }
            }
            catch (ServiceException se)
            {
                // Logged again before rethrowing, so a failed reply appears twice in the log, once
                // with the status code above and once here.
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FileService.UploadSectionWait", se.Message);
                throw new ServiceException(se.Message);

            }
            return _FileNewDTO;

        }
        /// <summary>
        /// 文件一次性上传
        /// </summary>
        /// <param name="localFileInfo"></param>
        /// <param name="folderId"></param>
        /// <param name="fileType"></param>
        /// <param name="ignoreSame"></param>
        /// <param name="fileName"></param>
        /// <param name="fileMd5"></param>
        /// <param name="fileId"></param>
        /// <param name="fileVersion"></param>
        /// <param name="shareId"></param>
        /// <param name="isTiny"></param>
        public FileNewDTO UploadFile(FileInfo localFileInfo, long folderId, string fileType, bool ignoreSame,
            string fileName, string fileMd5, long fileId, long fileVersion, long shareId, bool isTiny)
        {
            // Uploads a whole file in one request to the UploadFile path on the upload base URL,
            // forwarding MD5, version, share id and isTiny to the builder, and returns the
            // FileNewDTO from the reply.
            FileNewDTO _FileNewDTO = null;
            try
            {
                RestRequest request = RequestBuilder.CreateUploadFileRequest(FileService.FileUrl.UploadFile, localFileInfo,
                    folderId, fileType, ignoreSame, fileName, fileMd5, fileId, fileVersion, shareId, isTiny);

                BaseDTO<FileNewDTO> rsp = this.Execute<BaseDTO<FileNewDTO>>(request, DomainCache.UploadBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    _FileNewDTO = rsp.data;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return UploadFile(localFileInfo, folderId, fileType, ignoreSame, fileName, fileMd5, fileId, fileVersion, shareId, isTiny);
                    }
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FileService.UploadFile", rsp.statusCode);
                    throw new ServiceException(rsp.statusCode);
                }
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }
            return _FileNewDTO;

        }

        /// <summary>
        /// 文件更新
        /// </summary>
        /// <param name="files"></param>
        /// <param name="toFolderId"></param>
        public bool MoveFileOrFolder(List<FileParam> files, long toFolderId,
             string srcType, string destType, long shareId, long toShareId)
        {
            // Moves files into toFolderId, across source and destination types and shares where
            // these differ; the AsyncTask reply is polled by TaskCheck, so true means the move
            // task finished.
            bool _Result = false;
            try
            {

                // Both share ids go to the builder, so a move between two shares is described in
                // one request.
                RestRequest request = RequestBuilder.CreateMoveFolder(FileService.FileUrl.MoveFolderAndFile, files,
               toFolderId, srcType, destType, shareId, toShareId);

                BaseDTO<AsyncTask> rsp = this.ExecuteTo40<BaseDTO<AsyncTask>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    _Result = TaskCheck(rsp.data);
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return MoveFileOrFolder(files, toFolderId, srcType, destType, shareId, toShareId);
                    }
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FileService.MoveFileOrFolder", rsp.statusCode);
                    throw new ServiceException(rsp.statusCode);
                }
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }
            return _Result;


        }


        /// <summary>
        /// 获取用户回收站文件列表
        /// </summary>
        /// <param name="fileType"></param>
        /// <returns></returns>
        public FilesDTO GetRecyclefiles(string fileType, int maxResults, int skipResults, string searchKey)
        {
            // Lists one page of the recycle bin for fileType, filtered by searchKey, from the
            // application base URL.
            FilesDTO _FilesDTO = null;
            try
            {
                RestRequest request = RequestBuilder.CreateGetRecyclefilesRequest(FileService.FileUrl.Recyclefiles, fileType, maxResults, skipResults, searchKey);

                BaseDTO<FilesDTO> rsp = this.Execute<BaseDTO<FilesDTO>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    _FilesDTO = rsp.data;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return GetRecyclefiles(fileType, maxResults, skipResults, searchKey);
                    }
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FileService.GetRecyclefiles", rsp.statusCode);
                    throw new ServiceException(rsp.statusCode);
                }

            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }
            return _FilesDTO;

        }

        /// <summary>
        /// 从回收站中恢复文件夹或者文件
        /// </summary>
        /// <param name="files"></param>
        /// <param name="fileType"></param>
        /// <returns></returns>
        public Boolean RestoreFolderAndFile(List<FileParam> files, string fileType)
        {

            // Restores items from the recycle bin as an async task and waits for it through
            // TaskCheck before returning.
            Boolean _bool = false;
            try
            {
                RestRequest request = RequestBuilder.CreateSyncDeleteRequest(FileService.FileUrl.RestoreFolderAndFile, fileType, files, true);

                BaseDTO<AsyncTask> rsp = this.ExecuteTo40<BaseDTO<AsyncTask>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    _bool = TaskCheck(rsp.data);
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return RestoreFolderAndFile(files, fileType);
                    }
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FileService.RestoreFolderAndFile", rsp.statusCode);
                    throw new ServiceException(rsp.statusCode);
                }

            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }

            return _bool;
        }

        /// <summary>
        /// 从回收站中彻底文件夹或者文件
        /// </summary>
        /// <param name="files"></param>
        /// <param name="fileType"></param>
        /// <returns></returns>
        public Boolean DeleteRecycleFolderAndFile(List<FileParam> files, string fileType)
        {

            // Sends the same request shape as RestoreFolderAndFile, only to the
            // DeleteRecycleFolderAndFile path, and waits for the resulting task in the same way.
            Boolean _bool = false;
            try
            {
                RestRequest request = RequestBuilder.CreateSyncDeleteRequest(FileService.FileUrl.DeleteRecycleFolderAndFile, fileType, files, true);

                BaseDTO<AsyncTask> rsp = this.ExecuteTo40<BaseDTO<AsyncTask>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    _bool = TaskCheck(rsp.data);
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return DeleteRecycleFolderAndFile(files, fileType);
                    }
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FileService.DeleteRecycleFolderAndFile", rsp.statusCode);
                    throw new ServiceException(rsp.statusCode);
                }

            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }

            return _bool;
        }

        /// <summary>
        /// 清空文件列表
        /// </summary>
        /// <param name="fileType"></param>
        /// <returns></returns>
        public Boolean EmptyRecycleFiles(string fileType)
        {

            // Empties the recycle bin for fileType; the zeros fill the id, version and share slots
            // of CreateRecyclefilesPostRequest, and the returned AsyncTask is polled like the
            // other bulk operations.
            Boolean _bool = false;
            try
            {
                RestRequest request = RequestBuilder.CreateRecyclefilesPostRequest(FileService.FileUrl.EmptyRecycle, fileType, 0, 0, 0, true);

                BaseDTO<AsyncTask> rsp = this.ExecuteTo40<BaseDTO<AsyncTask>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    _bool = TaskCheck(rsp.data);
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return EmptyRecycleFiles(fileType);
                    }
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FileService.EmptyRecycleFiles", rsp.statusCode);
                    throw new ServiceException(rsp.statusCode);
                }

            }
            catch (ServiceException se)
            {
               throw new ServiceException(se.Message);
            }

            return _bool;
        }

        /// <summary>
        /// 修改分享
        /// </summary>
        /// <param name="expirationTime"></param>
        /// <param name="fileId"></param>
        /// <param name="fileType"></param>
        /// <param name="linkId"></param>
        /// <param name="password"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public Boolean UpdateLink(long expirationTime, long fileId, string fileType, long linkId, string password, string type, int status)
        {
            // Updates a link's expiration, password, type and status, with zeros in the two
            // builder slots that CreateLink also leaves at zero; a normal return means true.
            Boolean result = false;
            try
            {
                RestRequest request = RequestBuilder.CreateLinkRequest(FileService.FileUrl.UpdateLink,
                   expirationTime, fileId, fileType, linkId, password, type,
                    0, 0, status);

                BaseDTO<string> rsp = this.Execute<BaseDTO<string>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    result = true;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return UpdateLink(expirationTime, fileId, fileType, linkId, password, type, status);
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                     , "FileService.UpdateLink"
                                                     , rsp.statusCode
                                                     , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }

            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }
            return result;
        }

        /// <summary>
        /// 删除分享
        /// </summary>
        /// <param name="linkId"></param>
        /// <param name="fileType"></param>
        /// <returns></returns>
        public bool DeleteLink(long linkId, string fileType, bool boss)
        {
            // Posts with every parameter in the query string: linkid, type, lowercased boss and
            // lang.
            Boolean result = false;
            try
            {
                // CreatePostRequest receives only the resource, so everything the server needs
                // travels in the query string.
                RestRequest request = RequestBuilder.CreatePostRequest(FileService.FileUrl.DeleteLink + "?linkid=" + linkId +
                    "&type=" + fileType + "&boss=" + boss.ToString().ToLower() + "&lang=" + ixvatro.component.CultureHelper.ILang);

                BaseDTO<string> rsp = this.Execute<BaseDTO<string>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    result = true;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return DeleteLink(linkId, fileType, boss);
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                     , "FileService.DeleteLink"
                                                     , rsp.statusCode
                                                     , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }
            return result;
        }

        /// <summary>
        /// Batch form of DeleteLink: the ids and fileType go to CreateDeleteLinksRequest in one
        /// request.
        /// </summary>
        public bool DeleteLinks(string fileType, List<long> linkIds)
        {
            Boolean result = false;
            try
            {
                RestRequest request = RequestBuilder.CreateDeleteLinksRequest(FileService.FileUrl.DeleteLinks, fileType, linkIds);


                BaseDTO<string> rsp = this.Execute<BaseDTO<string>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    result = true;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return DeleteLinks(fileType, linkIds);
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                     , "FileService.DeleteLinks"
                                                     , rsp.statusCode
                                                     , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }
            return result;
        }

        /// <summary>
        /// 创建分享
        /// </summary>
        /// <param name="fileId"></param>
        /// <param name="fileType"></param>
        /// <param name="type"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public LinkNewDTO CreateLink(long fileId, string fileType, string type, string password)
        {
            // Creates a link for fileId with the given type and password; CreateLinkRequest gets
            // zeros for expiration, link id and status, and the LinkNewDTO from the reply is
            // returned.
            LinkNewDTO _LinkNewDTO = null;
            try
            {

                RestRequest request = RequestBuilder.CreateLinkRequest(FileService.FileUrl.CreateLink,
                    0, fileId, fileType, 0, password, type, 0, 0, 0);
                BaseDTO<LinkNewDTO> rsp = this.Execute<BaseDTO<LinkNewDTO>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    _LinkNewDTO = rsp.data;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return CreateLink(fileId, fileType, type, password);
                    }
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FileService.CreateLink", rsp.statusCode);
                    throw new ServiceException(rsp.statusCode);
                }

            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }
            return _LinkNewDTO;
        }


        /// <summary>
        /// 获取分享详细信息
        /// </summary>
        /// <param name="linkId"></param>
        /// <param name="fileType"></param>
        /// <returns></returns>
        public LinkNewDTO GetLinkById(long linkId, string fileType)
        {
            // GETs one link by linkid with type and lang in the query string and returns the
            // LinkNewDTO from the reply.
            LinkNewDTO _LinkNewDTO = null;
            try
            {
                RestRequest request = RequestBuilder.CreateGetRequest(FileService.FileUrl.GetLinkById + "?linkid=" + linkId + "&type=" + fileType + "&lang=" + ixvatro.component.CultureHelper.ILang);
                BaseDTO<LinkNewDTO> rsp = this.Execute<BaseDTO<LinkNewDTO>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    _LinkNewDTO = rsp.data;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return GetLinkById(linkId, fileType);
                    }
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FileService.GetLinkById", rsp.statusCode);
                    throw new ServiceException(rsp.statusCode);
                }
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }
            return _LinkNewDTO;
        }


        public FilesDTO GetLinkFiles(string fileType, string modeType, int maxResults, string searchKey, int skipResults, int sortType, int sortValue, long shareId)
        {
            FilesDTO _FilesDTO = null;
            Order order = InitOrderBy(sortType, sortValue);

            try
            {
                // Folder id and label id are fixed at 0 and the doc type at all; modeType, shareId
                // and searchKey are what vary between calls.
                RestRequest request = RequestBuilder.CreateGetFileListRequest(FileService.FileUrl.GetFileList, 0,
                    fileType, maxResults, skipResults, order, modeType, 0, shareId, searchKey, SearchDocType.all);
                string baseUrl = string.Empty;
                // When DomainCache.AppBaseUrl is null or empty no request is sent and null is
                // returned without an error, the same value an OK reply without data gives.
                if (!string.IsNullOrEmpty(DomainCache.AppBaseUrl))
                {
                    baseUrl = DomainCache.AppBaseUrl;

                    BaseDTO<FilesDTO> rsp = this.Execute<BaseDTO<FilesDTO>>(request, baseUrl);
                    if ("OK" == rsp.statusCode)
                    {
                        _FilesDTO = rsp.data;
                    }
                    else
                    {
                        if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                        {
                            return GetLinkFiles(fileType, modeType, maxResults, searchKey, skipResults, sortType, sortValue, shareId);
                        }
                        ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FileService.GetLinkFiles", rsp.statusCode);
                        throw new ServiceException(rsp.statusCode);
                    }
                }

            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }
            return _FilesDTO;

        }

        /// <summary>
        /// Lists files through the shared GetFileList path using CreateGetRemindsRequest. Unlike
        /// most methods, a ServiceException from a failed reply is logged with the user name and
        /// swallowed, and null is returned.
        /// </summary>
        public FilesDTO GetReminds(int maxResults, int skipResults, string type, string searchKey,
            int sortType, int sortValue, string modeType)
        {
            FilesDTO _FilesDTO = null;
            Order order = InitOrderBy(sortType, sortValue);

            // Built outside the try, so an exception from the builder propagates instead of being
            // swallowed like reply failures.
            RestRequest request = RequestBuilder.CreateGetRemindsRequest(FileService.FileUrl.GetFileList,
                  maxResults, skipResults, type, searchKey, order, modeType);
            try
            {

                BaseDTO<FilesDTO> rsp = this.Execute<BaseDTO<FilesDTO>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    _FilesDTO = rsp.data;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return GetReminds(maxResults, skipResults, type, searchKey, sortType, sortValue, modeType);
                    }
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FileService.GetReminds", rsp.statusCode);
                    throw new ServiceException(rsp.statusCode);
                }
            }
            catch (ServiceException se)
            {
                // Returns null directly, so callers cannot tell a failed call from an OK reply
                // without data.
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, se.Message);
                return null;
            }
            return _FilesDTO;

        }

        /// <summary>
        /// 获取星标动态
        /// </summary>
        /// <param name="maxResults"></param>
        /// <param name="skipResults"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="searchKey"></param>
        /// <returns></returns>
        public FileChangedMsgDTO GetReminDynamic(int maxResults, int skipResults, long startTime, long endTime, string searchKey)
        {
            // Fetches a page of dynamics between startTime and endTime. On a failed reply the
            // ServiceException is caught here, logged with the user name, and data, still null at
            // that point, is returned.
            RestRequest request = RequestBuilder.CreateGetReminDynamicRequest(FileService.FileUrl.getReminDynamic, maxResults, skipResults, startTime, endTime, searchKey);
            FileChangedMsgDTO data = null;
            try
            {

                BaseDTO<FileChangedMsgDTO> rsp = this.Execute<BaseDTO<FileChangedMsgDTO>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    data = rsp.data;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return GetReminDynamic(maxResults, skipResults, startTime, endTime, searchKey);
                    }
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FileService.GetReminDynamic", rsp.statusCode);
                    throw new ServiceException(rsp.statusCode);
                }

            }
            catch (ServiceException se)
            {
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, se.Message);
                return data;
            }
            return data;
        }


        /// <summary>
        /// 添加文件星标
        /// </summary>
        /// <param name="fileIds"></param>
        /// <returns></returns>
        public bool RemindFiles(List<long> fileIds, string fileType)
        {

            // Posts fileIds with a false flag through CreatePostRequestByIds; RemoveRemindFile
            // uses the same builder and passes its whetherCollect value in that slot.
            Boolean result = false;
            try
            {
                RestRequest request = RequestBuilder.CreatePostRequestByIds(FileService.FileUrl.remindFiles, fileIds, fileType, false);
                BaseDTO<string> rsp = this.Execute<BaseDTO<string>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    result = true;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return RemindFiles(fileIds, fileType);
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                     , "FileService.RemindFiles"
                                                     , rsp.statusCode
                                                     , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }

            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }
            return result;
        }


        /// <summary>
        /// 取消文件星标
        /// </summary>
        /// <param name="fileIds"></param>
        /// <returns></returns>
        public bool RemoveRemindFile(List<long> fileIds, string fileType,bool whetherCollect)
        {
            // Posts fileIds, fileType and whetherCollect to removeRemindFiles; a normal return
            // means the server answered OK.
            Boolean result = false;
            try
            {
                RestRequest request = RequestBuilder.CreatePostRequestByIds(FileService.FileUrl.removeRemindFiles, fileIds, fileType, whetherCollect);
                BaseDTO<string> rsp = this.Execute<BaseDTO<string>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    result = true;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return RemoveRemindFile(fileIds, fileType, whetherCollect);
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                     , "FileService.RemoveRemindFile"
                                                     , rsp.statusCode
                                                     , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }
            return result;
        }
        /// <summary>
        /// 获取分享动态
        /// </summary>
        /// <param name="maxResults"></param>
        /// <param name="skipResults"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="searchKey"></param>
        /// <returns></returns>
        public FileShareMsgDTO GetShareDynamic(int maxResults, int skipResults, long startTime, long endTime, string searchKey)
        {
            // Same pattern as GetReminDynamic: a failed reply yields null after logging, while
            // builder exceptions from the line above, outside the try, propagate.
            RestRequest request = RequestBuilder.CreateShareDynamicRequest(FileService.FileUrl.getShareDynamic, maxResults, skipResults, startTime, endTime, searchKey);
            FileShareMsgDTO data = null;
            try
            {

                BaseDTO<FileShareMsgDTO> rsp = this.Execute<BaseDTO<FileShareMsgDTO>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    data = rsp.data;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return GetShareDynamic(maxResults, skipResults, startTime, endTime, searchKey);
                    }
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FileService.GetShareDynamic", rsp.statusCode);
                    throw new ServiceException(rsp.statusCode);
                }

            }
            catch (ServiceException se)
            {
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, se.Message);
                return data;
            }
            return data;
        }

        /// <summary>
        /// 已发分享：分享动态读取
        /// </summary>
        /// <param name="fileId"></param>
        /// <returns></returns>
        public bool ConfirmShareMsg(long fileId)
        {
            // Posts with fileid in the query string. Failures are logged with the user name and
            // turn into false, so here, unlike the throwing methods, false does mean the call
            // failed.
            Boolean result = false;
            RestRequest request = RequestBuilder.CreatePostRequest(FileService.FileUrl.confirmShareDynamic + "?fileid=" + fileId);
            try
            {
                BaseDTO<string> rsp = this.Execute<BaseDTO<string>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    result = true;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return ConfirmShareMsg(fileId);
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                     , "FileService.ConfirmShareMsg"
                                                     , rsp.statusCode
                                                     , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }

            }
            catch (ServiceException se)
            {
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, se.Message);
            }
            return result;
        }

        /// <summary>
        /// 已发分享：分享动态读取（全部）
        /// </summary>
        /// <returns></returns>
        public bool ConfirmAllShareMsg()
        {
            // Same as ConfirmShareMsg without a file id; a failed reply is logged and gives false.
            Boolean result = false;
            RestRequest request = RequestBuilder.CreatePostRequest(FileService.FileUrl.confirmAllShareDynamic);
            try
            {
                BaseDTO<string> rsp = this.Execute<BaseDTO<string>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    result = true;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return ConfirmAllShareMsg();
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                     , "FileService.ConfirmAllShareMsg"
                                                     , rsp.statusCode
                                                     , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }

            }
            catch (ServiceException se)
            {
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, se.Message);
            }
            return result;
        }

        /// <summary>
        /// 已发分享：获取单个文件分享人员
        /// fileId 文件id
        /// type   文件、文件夹，file/folder
        /// </summary>
        /// <param name="fileId"></param>
        /// <returns></returns>
        public ShareDTO GetShareInfo(long fileId, string fileType)
        {
            // Returns null after logging on a failed reply, like GetShareDynamic, while builder
            // exceptions from this line propagate.
            RestRequest request = RequestBuilder.CreateGetRequest(FileService.FileUrl.getShareInfo + "?fileid=" + fileId + "&type=" + fileType + "&lang=" + ixvatro.component.CultureHelper.ILang);
            ShareDTO data = null;
            try
            {
                BaseDTO<ShareDTO> rsp = this.Execute<BaseDTO<ShareDTO>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    data = rsp.data;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return GetShareInfo(fileId, fileType);
                    }
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FileService.GetShareInfo", rsp.statusCode);
                    throw new ServiceException(rsp.statusCode);
                }

            }
            catch (ServiceException se)
            {
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, se.Message);
                return data;
            }
            return data;
        }

        /// <summary>
        /// 已发分享：编辑分享人员
        /// </summary>
        /// <returns></returns>
        public ShareDTO EditShareInfo(long fileId, bool isfolder, int status, List<ShareUserParam> users, List<long> removeUserIds)
        {
            // Sent to the getShareInfo entry, whose path equals editShareInfo's; the builder
            // carries the users to set and removeUserIds to drop, and the reply's ShareDTO is
            // returned, or null after a logged failure.
            RestRequest request = RequestBuilder.CreateEditShareRequest(FileService.FileUrl.getShareInfo,
                  fileId, isfolder, status, users, removeUserIds);
            ShareDTO data = null;
            try
            {
                BaseDTO<ShareDTO> rsp = this.Execute<BaseDTO<ShareDTO>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    data = rsp.data;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return EditShareInfo(fileId, isfolder, status, users, removeUserIds);
                    }
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FileService.EditShareInfo", rsp.statusCode);
                    throw new ServiceException(rsp.statusCode);
                }

            }
            catch (ServiceException se)
            {
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, se.Message);
                return data;
            }
            return data;
        }

        /// <summary>
        /// 已发分享：取消分享（支持批量操作）
        /// </summary>
        /// <param name="fileIds"></param>
        /// <returns></returns>
        public bool RemoveShares(List<long> fileIds)
        {
            Boolean result = false;
            // Uses the two-argument CreatePostRequestByIds overload, without a type or flag;
            // failures are logged and give false.
            RestRequest request = RequestBuilder.CreatePostRequestByIds(FileService.FileUrl.removeShares, fileIds);
            try
            {
                BaseDTO<string> rsp = this.Execute<BaseDTO<string>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    result = true;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return RemoveShares(fileIds);
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                     , "FileService.RemoveShares"
                                                     , rsp.statusCode
                                                     , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }
            }
            catch (ServiceException se)
            {
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, se.Message);
            }
            return result;
        }
        int tickc = 1;
        /// <summary>
        /// countc and secendc hold the poll step of CreateFolderTaskCheck, count and secend that of
        /// TaskCheck; the step counters start at 1 and, as instance fields, are shared by all polls
        /// on one FileService.
        /// </summary>
        int countc = 1;
        int secendc = 1;
        int tick = 1;
        int count = 1;
        int secend = 1;

        private void action()
        {
            Console.WriteLine("........");
        }

        public FilesDTO GetShareFiles(string fileType, string mdoeType, int maxResults, string searchKey, int skipResults, int sortType, int sortValue, long shareId)
        {
            // Same flow as GetLinkFiles, including the null returned without a request when
            // DomainCache.AppBaseUrl is empty; only the parameter names and the log label differ.
            FilesDTO _FilesDTO = null;
            Order order = InitOrderBy(sortType, sortValue);
            try
            {
                RestRequest request = RequestBuilder.CreateGetFileListRequest(FileService.FileUrl.GetFileList, 0,
                    fileType, maxResults, skipResults, order, mdoeType, 0, shareId, searchKey, SearchDocType.all);
                string baseUrl = string.Empty;
                if (!string.IsNullOrEmpty(DomainCache.AppBaseUrl))
                {
                    baseUrl = DomainCache.AppBaseUrl;

                    BaseDTO<FilesDTO> rsp = this.Execute<BaseDTO<FilesDTO>>(request, baseUrl);
                    if ("OK" == rsp.statusCode)
                    {
                        _FilesDTO = rsp.data;
                    }
                    else
                    {
                        if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                        {
                            return GetShareFiles(fileType, mdoeType, maxResults, searchKey, skipResults, sortType, sortValue, shareId);
                        }
                        ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FileService.GetShareFiles", rsp.statusCode);
                        throw new ServiceException(rsp.statusCode);
                    }
                }

            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }
            return _FilesDTO;
        }

        /// <summary>
        /// 获取标签
        /// </summary>
        /// <param name="boss"></param>
        /// <returns></returns>
        public LabelsDTO GetLabels(bool boss)
        {
            // Built outside the try, so builder exceptions propagate; a failed reply is logged
            // with the user name and gives null.
            RestRequest request = RequestBuilder.CreateGetRequest(string.Format(FileService.FileUrl.getLabels, boss));
            LabelsDTO data = null;
            try
            {

                BaseDTO<LabelsDTO> rsp = this.Execute<BaseDTO<LabelsDTO>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    data = rsp.data;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return GetLabels(boss);
                    }
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FileService.GetLabels", rsp.statusCode);
                    throw new ServiceException(rsp.statusCode);
                }

            }
            catch (ServiceException se)
            {
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, se.Message);
                return data;
            }

            return data;
        }

        /// <summary>
        /// 文件打标签
        /// </summary>
        /// <param name="files"></param>
        /// <param name="labels"></param>
        /// <returns></returns>
        public bool SetFilesLabels(List<FileParam> files, List<LabelParam> labels)
        {
            // Applies the labels to several files in one POST built by
            // CreatePostRequestForSetFilesLabel; a normal return means true.
            bool result = false;
            try
            {
                RestRequest request = RequestBuilder.CreatePostRequestForSetFilesLabel(FileService.FileUrl.setFilesLable, files, labels);

                BaseDTO<string> rsp = this.Execute<BaseDTO<string>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    result = true;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return SetFilesLabels(files, labels);
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                     , "FileService.SetFilesLabels"
                                                     , rsp.statusCode
                                                     , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }

            return result;
        }


        /// <summary>
        /// 文件打标签
        /// </summary>
        /// <param name="fileId"></param>
        /// <param name="labels"></param>
        /// <returns></returns>
        public bool SetFileLabels(long fileId, string type, List<LabelParam> labels)
        {
            // Single-file form of SetFilesLabels, sending fileId and type with the labels to the
            // setFileLable path.
            bool result = false;
            try
            {
                RestRequest request = RequestBuilder.CreatePostRequestForSetFileLabel(FileService.FileUrl.setFileLable,
                    fileId, type, labels);

                BaseDTO<string> rsp = this.Execute<BaseDTO<string>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    result = true;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return SetFileLabels(fileId, type, labels);
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                     , "FileService.SetFileLabels"
                                                     , rsp.statusCode
                                                     , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }

            return result;
        }

        /// <summary>
        /// 删除标签
        /// </summary>
        /// <param name="labels"></param>
        /// <returns></returns>
        public bool RemoveLabels(List<LabelParam> labels)
        {
            // Deletes the given labels through the romoveLables path; its error log uses the label
            // FileService.SetFileLabels.
            bool result = false;

            try
            {
                RestRequest request = RequestBuilder.CreatePostRequestRemoveFilesLabels(FileService.FileUrl.romoveLables,
                     labels);

                BaseDTO<string> rsp = this.Execute<BaseDTO<string>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    result = true;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return RemoveLabels(labels);
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                     , "FileService.SetFileLabels"
                                                     , rsp.statusCode
                                                     , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }

            return result;

        }


        /// <summary>
        /// 根据文件夹获取图片文件
        /// </summary>
        /// <param name="maxResults"></param>
        /// <param name="skipResults"></param>
        /// <param name="fileType"></param>
        /// <param name="folderId"></param>
        /// <returns></returns>
        public FilesDTO GetPicturesByFolder(int maxResults, int skipResults, string fileType, long folderId)
        {
            // Like FullTextSearch, reads FilesDTO directly without the BaseDTO wrapper, so no
            // status check or token re-run happens.
            FilesDTO _FilesDTO = null;
            try
            {
                RestRequest request = RequestBuilder.CreatePicturesByFolderRequest(FileService.FileUrl.GetPicturesByFolder, maxResults, skipResults, fileType, folderId);

                _FilesDTO = this.Execute<FilesDTO>(request, DomainCache.AppBaseUrl);
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }
            return _FilesDTO;

        }

        /// <summary>
        /// Sends fileList to a receiver or group. There is no try block, so every exception,
        /// including the ServiceException thrown on a failed reply, reaches the caller unwrapped;
        /// the SendFileDTO from an OK reply is returned.
        /// </summary>
        public SendFileDTO SendFiles(long groupId, long receiverId, string fileType, string sendType, List<long> fileList)
        {

            SendFileDTO sendFilerData = null;
            RestRequest request = RequestBuilder.CreateSendFilesRequest(FileService.FileUrl.sendFiles, groupId, receiverId, fileType, sendType, fileList);

            BaseDTO<SendFileDTO> rsp = this.Execute<BaseDTO<SendFileDTO>>(request, DomainCache.AppBaseUrl);

            if ("OK" == rsp.statusCode)
            {
                sendFilerData = rsp.data;
            }
            else
            {
                if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                {
                    return SendFiles(groupId, receiverId, fileType, sendType, fileList);
                }
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FileService.SendFiles", rsp.statusCode);
                throw new ServiceException(rsp.statusCode);
            }
            return sendFilerData;
        }


        /// <summary>
        /// 创建目录
        /// </summary>
        /// <param name="folderList"></param>
        /// <returns></returns>

        public CreateFolderParamEx CreateTreeFolder(CreateFolderParamEx folderList)
        {
            // Creates a folder tree in two stages: a JSON POST to treeFolder returns an AsyncTask,
            // and CreateFolderTaskCheck polls it until the task-status endpoint answers OK with
            // the CreateFolderParamEx result.
            CreateFolderParamEx data = null;
            try
            {
                RestRequest request = RequestBuilder.CreatePostRequest(FileService.FileUrl.treeFolder);
                request.RequestFormat = RestSharp.DataFormat.Json;
                request.JsonSerializer = new PelrafenSerializer();//添加序列化
                // Sets async on the caller's own object, so folderList carries true after the
                // call; a re-run sends the same, already changed, object.
                folderList.async = true; //默认异步true
                BaseParam<CreateFolderParamEx> param = new BaseParam<CreateFolderParamEx>() { data = folderList };
                request.AddBody(param);//添加入参



                // ExecuteTo40 on the application base URL, as for the other calls answered with an
                // AsyncTask.
                BaseDTO<AsyncTask> rspTask = this.ExecuteTo40<BaseDTO<AsyncTask>>(request, DomainCache.AppBaseUrl);

                if (!rspTask.statusCode.Equals("OK"))
                {
                    if (IsReDoByCheckTokenError(rspTask.error, rspTask.statusCode))
                    {
                        return CreateTreeFolder(folderList);
                    }
                    // The log message names FileService.ShatterFile for this call.
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                   , "FileService.ShatterFile"
                                   , rspTask.statusCode
                                   , rspTask.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rspTask.statusCode);
                }

                data = CreateFolderTaskCheck(rspTask.data);
            }
            catch (System.Exception e)
            {
                // Every exception type is logged and rewrapped, so errors raised while polling
                // arrive as a ServiceException with the message only.
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", e.Message);
                throw new ServiceException(e.Message);
            }


            return data;
        }


        /// <summary>
        /// Polls like TaskCheck but returns the task's data. On errorTaskRunning it sleeps secendc
        /// seconds and polls again; countc returns to 1 only when a poll yields non-null data.
        /// </summary>
        private CreateFolderParamEx CreateFolderTaskCheck(AsyncTask deletedTask)
        {
            CreateFolderParamEx data = null;
            try
            {
                // secendc takes countc's value before the increment, then is capped at 60: with
                // countc at 1 the first poll uses 1 and leaves countc at 2.
                secendc = countc++;
                secendc = secendc > 60 ? 60 : secendc;
                //如果异步任务没有完成，则休眠指定时间后(动态延长时间)，重新访问异步任务完成情况
                data = CreateFolderAsyncTaskCheck(deletedTask.taskId);
                // An OK poll without data returns null and leaves countc raised, so the next
                // tree-folder task starts with longer sleeps.
                if (data != null)
                {
                    countc = 1;
                }
            }
            catch (ServiceException ex)
            {
                string error = ex.Message;
                if (error == "errorTaskRunning")
                {
                    // Sleeps on the calling thread before the next poll, and each poll adds one
                    // recursion level.
                    Thread.Sleep(secendc * 1000); //睡眠
                    data = CreateFolderTaskCheck(deletedTask);
                }
                else
                {
                    throw new ServiceException(ex.Message);
                }
            }
            return data;
        }
        /// <summary>
        /// Single poll on the shared task-status path, reading the payload as CreateFolderParamEx;
        /// non-OK replies, errorTaskRunning included, are logged and thrown with the status code.
        /// </summary>
        public CreateFolderParamEx CreateFolderAsyncTaskCheck(String taskId)
        {
            CreateFolderParamEx data = null;
            RestRequest request1 = RequestBuilder.CreateGetRequest(string.Format(FileService.FileUrl.shatterFileTask, taskId));
            BaseDTO<CreateFolderParamEx> rspTask1 = this.ExecuteTo40<BaseDTO<CreateFolderParamEx>>(request1, DomainCache.AppBaseUrl);

            if (rspTask1.statusCode == "OK")
            {
                data = rspTask1.data;
            }
            else
            {
                if (IsReDoByCheckTokenError(rspTask1.error, rspTask1.statusCode))
                {
                    return CreateFolderAsyncTaskCheck(taskId);
                }
                string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                     , "FileService.CreateFolderAsyncTaskCheck"
                                     , rspTask1.statusCode
                                     , rspTask1.error);
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                throw new ServiceException(rspTask1.statusCode);
            }
            return data;
        }




        public FlowsDTO GetApprovalFiles(int maxResults, int skipResults, FlowMode mode, string fileName)
        {
            FlowsDTO data = null;
            try
            {
                // Posts page size, offset, FlowMode and a file-name filter to ApprovalFiles and
                // returns the FlowsDTO from the reply.
                RestRequest request = RequestBuilder.CreatePostApprovalFiles(FileService.FileUrl.ApprovalFiles, maxResults, skipResults, mode, fileName);

                BaseDTO<FlowsDTO> rsp = this.Execute<BaseDTO<FlowsDTO>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    data = rsp.data;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return GetApprovalFiles(maxResults, skipResults, mode, fileName);
                    }
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FileService.GetApprovalFiles", rsp.statusCode);
                    throw new ServiceException(rsp.statusCode);
                }
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }
            return data;
        }

        public FlowDTO GetApprovalFileDetail(long flowid)
        {
            FlowDTO data = null;
            try
            {
                // The lang value is derived here instead of taken from CultureHelper.ILang: zh-cn
                // gives zh, tw-cn gives tw, en-us gives en, and any other culture falls back to
                // zh. Example: lang EN-us lowercases to en-us and yields a query ending in
                // lang=en.
                string url = FileService.FileUrl.ApprovalFileDetail + "?flowid=" + flowid + "&lang=";
                switch (ixvatro.component.CultureHelper.lang.ToLower())
                {
                    case "zh-cn":
                        url += "zh";
                        break;
                    case "tw-cn":
                        url += "tw";
                        break;
                    case "en-us":
                        url += "en";
                        break;
                    default:
                        url += "zh";
                        break;
                }
                RestRequest request = RequestBuilder.CreateGetRequest(url);
                BaseDTO<FlowDTO> rsp = this.Execute<BaseDTO<FlowDTO>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    data = rsp.data;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return GetApprovalFileDetail(flowid);
                    }
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FileService.GetApprovalFileDetail", rsp.statusCode);
                    throw new ServiceException(rsp.statusCode);
                }
            }
            catch (ServiceException se)
            {
                throw new ServiceException(se.Message);
            }
            return data;
        }

        /// <summary>
        /// Posts an approval decision with flow, user, file, status, type, comment and share id to
        /// the same path that GetApprovalFileDetail reads with a GET.
        /// </summary>
        public bool ApprovalFile(long flowId,long userId, long fileId,int status,string fileType, string comment, long shareId)
        {
             bool result = false;
            try

            {
                RestRequest request = RequestBuilder.CreatePostApproval(FileService.FileUrl.ApprovalFile, flowId, userId, fileId, status,
                    fileType, comment, shareId);

                BaseDTO<string> rsp = this.Execute<BaseDTO<string>>(request, DomainCache.AppBaseUrl);

                if ("OK" == rsp.statusCode)
                {
                    result = true;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return ApprovalFile(flowId, userId, fileId, status, fileType, comment, shareId);
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                     , "FileService.ApprovalFile"
                                                     , rsp.statusCode
                                                     , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }
            }
            catch (ServiceException se)
            {
               throw new ServiceException(se.Message);
            }

            return result;
        }


        /// <summary>
        /// true comes only from an OK reply. Its catch turns every exception, ServiceException
        /// included, into a plain System.Exception with the message, so callers that catch only
        /// ServiceException do not catch failures from this method.
        /// </summary>
        public bool CheckApproval(long fileId, string fileType, bool boss,long shareid)
        {
            bool result = false;
            try
            {
                // string.Format fills the four slots; boss is lowercased by hand because
                // string.Format would write True or False.
                RestRequest request = RequestBuilder.CreateGetRequest(string.Format(FileService.FileUrl.CheckApproval,
                    fileId,fileType,boss.ToString().ToLower(),shareid));

                BaseDTO<string> rsp = this.Execute<BaseDTO<string>>(request, DomainCache.AppBaseUrl);
                if ("OK" == rsp.statusCode)
                {
                    result = true;
                }
                else
                {
                    if (IsReDoByCheckTokenError(rsp.error, rsp.statusCode))
                    {
                        return CheckApproval(fileId, fileType, boss, shareid);
                    }
                    string error = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}"
                                                     , "FileService.CheckApproval"
                                                     , rsp.statusCode
                                                     , rsp.error);
                    ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "", error);
                    throw new ServiceException(rsp.statusCode);
                }

            }
            catch (System.Exception e)
            {
                throw new System.Exception(e.Message);
            }
            return result;
        }



        /// <summary>
        /// Waits for an async task by polling AsyncTaskCheck. Each poll takes its sleep length from
        /// count, which goes up by one per poll and is capped at 60 seconds, so waits grow linearly
        /// while the server answers errorTaskRunning. It returns true or throws.
        /// </summary>
        private bool TaskCheck(AsyncTask deletedTask)
        {
            bool isSuccess = false;
            try
            {
                // secend takes count before the increment; count is the instance field shared by
                // every TaskCheck on this FileService.
                secend = count++;
                secend = secend > 60 ? 60 : secend;
                //如果异步任务没有完成，则休眠指定时间后(动态延长时间)，重新访问异步任务完成情况
                isSuccess = AsyncTaskCheck(deletedTask.taskId);
                // AsyncTaskCheck returns true or throws, so this reset runs after every successful
                // poll; a task that ends with another error leaves count raised for the next task.
                if (isSuccess)
                {
                    count = 1;
                }
            }
            catch (ServiceException ex)
            {
                string error = ex.Message;
                // Only the exact message errorTaskRunning means keep waiting; any other error,
                // including one that passed through the token check, ends the polling with a new
                // ServiceException.
                if (error == "errorTaskRunning")
                {
                    // Example: three errorTaskRunning replies followed by OK sleep 1, 2 and 3
                    // seconds, 6 in all, on the calling thread; from the 60th poll on, every sleep
                    // is 60 seconds, and each wait adds a recursion level.
                    Thread.Sleep(secend * 1000); //睡眠
                    isSuccess = TaskCheck(deletedTask);
                }
                else
                {
                    throw new ServiceException(ex.Message);
                }
            }
            return isSuccess;
        }

    }
}
