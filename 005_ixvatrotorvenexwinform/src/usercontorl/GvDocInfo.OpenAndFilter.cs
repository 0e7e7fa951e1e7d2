/*
 * Handles what happens when a user acts on files in the Telerik document grid. A double-click
 * either enters a folder, or locks a file and opens it for editing, or previews it through a
 * server URL in the default browser handler, or starts a background worker that polls a server
 * conversion. OfflineEdit queues each selected editable file as an offline download task and then
 * locks it. SearchFilter and radGridView_CustomFiltering narrow the rows by update time, updating
 * user, file type, tag or a free-text pattern. Server calls are wrapped in
 * AsyncExcuteWithWaitingBar delegates whose captured results are read right after the call. Shared
 * state includes CurrentFolderId, _shareId, searchPattern and several MyCache flags.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Telerik.WinControls.Data;
using Telerik.WinControls.UI;
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.core;
using SOAP = ixvatro.torvenex.domain.model.dto;

namespace ixvatro.torvenex.winform.usercontorl {
    public partial class GvDocInfo : PelrafenListView {
        /// <summary>
        /// Static, so a single list is shared by every GvDocInfo instance in the process.
        /// </summary>
        private static List<TaskEntity> NewDownTaskList = new List<TaskEntity>();
        /// <summary>
        /// Static flag that starts true and is shared across all instances.
        /// </summary>
        private static bool _isLoadCompleteDownTask = true;
        /// <summary>
        /// Grid column positions, numbered from 1 for the file name.
        /// </summary>
        private sealed class FileEntityColumns
        {
            public const int FileName = 1;
            public const int Progress = 2;
            public const int FileSize = 3;
            public const int UpadteUserName = 4;
            public const int UpdateTime = 5;
            public const int Path = 6;
            public const int FileCollectStatus = 7;
            public const int FileLinkStatus = 8;
            public const int FileTags = 9;
            public const int FileType = 10;
        }

        /// <summary>
        /// Does nothing unless CkeckFileIsExist passes. It shows FrmFileLinks modally, and only a
        /// DialogResult.OK sets the links flag and redraws the row; on cancel the entity is left
        /// unchanged.
        /// </summary>
        private void LinksDoc(FileEntity doc)
        {
            if (!CkeckFileIsExist())
            {
                return;
            }
            FrmFileLinks frmCollaborate = new FrmFileLinks(doc);
            if (frmCollaborate.ShowDialog() == DialogResult.OK)
            {
                doc.links = true;
                UpdateRowInfo(doc);
            }
        }

        /// <summary>
        /// 离线操作_操作选中文件文件添加到离线队列
        /// </summary>
        private void OfflineEdit() {
            // If CkeckFileIsExist fails, no selected row is processed and the final transmission
            // event is not raised either.
            if (!CkeckFileIsExist()) {
                return;
            }
            // Each selected row is handled on its own, so one row's message box does not stop the
            // others; rows without a Tag are skipped.
            foreach (GridViewRowInfo row in radGridView.SelectedRows) {
                if (row.Tag == null)
                    continue;
                var item = row.Tag as FileEntity;
                // Chooses the local cache subfolder from the last digit of FileId / 1000 (integer
                // division). For example, FileId 123456 gives 123 and folder "3", and FileId 4321
                // gives 4 and folder "4". GetTempCacheFolderName repeats this rule.
                var __folderId = item.FileId/1000;
                string tempCacheFolderName = string.Empty;
                if (__folderId.ToString().Length > 1)
                    tempCacheFolderName = __folderId.ToString().Substring(__folderId.ToString().Length - 1);
                else
                    tempCacheFolderName = __folderId.ToString();

                // The dot must sit after position 0, so names without an extension, or with only a
                // leading dot, get the unsupported-type message.
                if (item.FileName.LastIndexOf('.') > 0) {
                    // The suffix keeps the dot and the original case, e.g. "Plan.DOCX" gives
                    // ".DOCX"; GetEditType lowercases it before comparing.
                    string Suffix = item.FileName.Substring(item.FileName.LastIndexOf('.'));
                    var localSaveFilePath = MyCache.appStartRoot + "\\" + tempCacheFolderName + "\\";
                    if (GetEditType(item.FileName, Suffix)) {
                        // Files that are already locked, and folders, are skipped with no message.
                        if (!item.FileLock && !item.IsFolder) {

                            // Nothing is queued for a file when IsCkInteraction reports it as
                            // true.
                            if (!_opreatorDoc.IsCkInteraction(item.FileId)) {
                                // Looks up any earlier offline task for this FileId so it can be
                                // reused or replaced before a new download is queued.
                                TaskEntity offlineTask = MyCache.GetOfflineTaskRecord().GetTaskByFileId(item.FileId, false, true);
                                if (offlineTask != null) {
                                    // For an unfinished earlier task at the same version, the user
                                    // is asked. Confirming deletes the record and its history,
                                    // re-downloads and locks the file; declining opens the
                                    // existing local copy. If the version differs, only a message
                                    // is shown and nothing changes.
                                    if (offlineTask.TaskStatus != TaskStatus.Success) {
                                        if (offlineTask.File.Version == item.Version) {
                                            if (_opreatorDoc.ShowMsgBtn(item.FileName + "\r\n" + CultureHelper.GetValue("InfoOfflineVersionSame"), "Information", false)) {//文件已经下好，您确定要重新离线么
                                                MyCache.GetOfflineTaskRecord().Delete(TaskMode.Offline, offlineTask);
                                                MyCache.GetOfflineTaskRecord().DeleteHistory(TaskMode.Offline, offlineTask);
                                                DownOfflineFile(item, localSaveFilePath);

                                                if (LockDoc(item)) {
                                                    SetFileLockStyle(row, item, false);
                                                }

                                            } else {
                                                _opreatorDoc.OpenFile(offlineTask.LocalPath + offlineTask.LocalFileName, offlineTask.FileId, offlineTask);
                                            }
                                        } else {
                                            _opreatorDoc.ShowMsgInfo(item.FileName + "\r\n" + CultureHelper.GetValue("InfoOfflineVersionNotSame"), "Information", false);//该版本已离线，并且本地版本和服务器版本不一致，请同步
                                        }
                                    } else {
                                        // An earlier task that already succeeded is discarded and
                                        // the file is downloaded and locked again without asking.
                                        MyCache.GetOfflineTaskRecord().Delete(TaskMode.Offline, offlineTask);
                                        MyCache.GetOfflineTaskRecord().DeleteHistory(TaskMode.Offline, offlineTask);
                                        DownOfflineFile(item, localSaveFilePath);
                                        if (LockDoc(item)) {
                                            SetFileLockStyle(row, item, false);
                                        }
                                    }
                                } else {
                                    // With no earlier record, the file is queued and locked
                                    // straight away; the lock style is applied only if the server
                                    // lock succeeds.
                                    DownOfflineFile(item, localSaveFilePath);
                                    if (LockDoc(item)) {
                                        SetFileLockStyle(row, item, false);
                                    }
                                }
                            }

                        }
                    } else {
                        _opreatorDoc.ShowMsgInfo(item.FileName + "\r\n" + CultureHelper.GetValue("InfoCantOfflineFileTypeUnsupport"), "Information", false);//暂不支持离线编辑该文件类型！
                    }
                } else {
                    _opreatorDoc.ShowMsgInfo(item.FileName + "\r\n" + CultureHelper.GetValue("InfoCantOfflineFileTypeUnsupport"), "Information", false);//暂不支持离线编辑该文件类型！
                }
            }

            // Raised once after the loop, however many rows were queued, skipped or rejected.
            OfflineTransmissionTaskEvent(2, false);
        }

        /// <summary>
        /// 离线下载
        /// </summary>
        /// <param name="file"></param>
        /// <param name="localSaveFilePath"></param>
        private void DownOfflineFile(FileEntity file, string localSaveFilePath) {
            // Refuses paths longer than 247 characters with a message and queues nothing. The
            // counted length includes the separator added here on top of the one that
            // localSaveFilePath already ends with.
            if ((localSaveFilePath + "\\" + file.FileName).Length > 247) {
                MyCache.IsLoadingClose = true;
                _opreatorDoc.ShowMsgInfo(localSaveFilePath + "\\" + file.FileName + "\r\n" + CultureHelper.GetValue("InfoFileNameTooLong"), "Information", false);//抱歉，该文件所在的缓存目录文件名超长，无法打开
                return;
            }
            // The stop flag is cleared before queueing, and Commit then saves the offline task
            // record with the new task.
            MyCache.downloadStop = false;
            _fileTsTask.AddOfflineDownTask(file, localSaveFilePath, _shareId, null);
            MyCache.GetOfflineTaskRecord().Commit(false);
        }
        /// <summary>
        /// 离线单元锁定
        /// </summary>
        /// <param name="doc"></param>
        private bool LockDoc(FileEntity doc) {
            // Locks the file on the server and returns the result. Unlike FileStatusLock it leaves
            // doc.FileLock alone, so callers apply the lock style themselves when it returns true.
            bool isSuccess = false;
            Action lockAct = delegate () {
                isSuccess = _opreatorDoc.LockDocById(doc.FileId, DtoConverter.ToFileType(doc.FileType));
            };
            AsyncExcuteWithWaitingBar(lockAct);
            return isSuccess;
        }

        /// <summary>
        /// Clears both loading flags in MyCache first, then shows errInfo after passing it through
        /// _opreatorDoc.ErrShowInfo.
        /// </summary>
        private void ErrShowInfo(string errInfo) {
            MyCache.isShowLoading = false;
            MyCache.IsLoadingClose = true;
            _opreatorDoc.ShowMsgInfo(_opreatorDoc.ErrShowInfo(errInfo), "Information", false);
        }

        /// <summary>
        /// 行Doubleclick事件调用(打开文档/进入文件夹)
        /// </summary>
        private void DocItemDoubleClick() {
            // Only the first selected row is acted on, and only when it carries a Tag.
            if (radGridView.SelectedRows.Count > 0 && radGridView.SelectedRows[0].Tag != null) {
                if (!CkeckFileIsExist()) {
                    return;
                }
                FileEntity file = radGridView.SelectedRows[0].Tag as FileEntity;
                // GetFileInfo returns a fresh entity that replaces file, so the share id is saved
                // here and copied back onto the new entity afterwards.
                long tmpShareId = file.shareId;
                Action act = delegate () {
                    file = _opreatorDoc.GetFileInfo(file.FileId, file.FileType, tmpShareId);
                };
                AsyncExcuteWithWaitingBar(act);
                file.shareId = tmpShareId;
                LogHelper.WriterLog(LogHelper.LogType.DEBUG, DomainCache.UserInfo.userName, "文件名_" + file.FileName.ToString(), _ModuleName, "打开文件/文件夹", 3);
                // A folder is opened unless it is already the current folder, so double-clicking
                // the current folder reloads nothing.
                if (file.IsFolder) {
                    //进入文件夹
                    if (file.FileId != CurrentFolderId) {
                        OpenFolder(file);
                    }
                } else {
                    // The file name needs an extension after position 0, because the later
                    // substrings split the name at the last dot.
                    if (file.FileName.LastIndexOf('.') <= 0) {
                        _opreatorDoc.ShowMsgInfo("InfoCantPreviewFileTypeUnsupport", "Information", true);//暂不支持该文件类型的预览
                        return;
                    }
                    // Builds the local cache name as name_FileId plus the lowercased extension.
                    // For example, "Plan.v2.DOCX" with FileId 98765 gives folder "8", path_2
                    // "Plan.v2_98765" and path_3 ".docx".
                    string tempCacheFolderName = GetTempCacheFolderName(file);
                    string localSaveFilePath = MyCache.appStartRoot + "\\" + tempCacheFolderName+"\\";
                    string path_1 = file.FileName.Substring(0, file.FileName.LastIndexOf('.'));
                    //原文件名 + _+fileID
                    string path_2 = path_1 + "_" + file.FileId;
                    string path_3 = file.FileName.Substring(file.FileName.LastIndexOf('.')).ToLower();

                    // Uses the same 247-character limit as DownOfflineFile, checked here against
                    // the full cache file path.
                    if ((localSaveFilePath + path_2 + path_3).Length > 247) {
                        MyCache.IsLoadingClose = true;
                        _opreatorDoc.ShowMsgInfo(localSaveFilePath + path_2 + path_3 + "\r\n" + CultureHelper.GetValue("InfoFileNameTooLong"), "Information", false);//抱歉，文件名超长，无法打开
                        return;
                    }
                    //如果未被锁定则直接下载锁定文件
                    if (!file.FileLock) {
                        // An unlocked file opens for editing only if its extension is an enabled
                        // interaction type and openFile is set; in every other case it falls back
                        // to preview.
                        if (GetEditType(file.FileName, path_3)) {//是否是编辑模式
                            if (openFile) {
                                bool isReValue = true;
                                bool isCancel = false;
                                // While IsinteractDownloadFileId is positive, a dialog lets the
                                // user cancel, choose to edit (isReValue true), or choose to
                                // preview instead.
                                if (MyCache.IsinteractDownloadFileId>0) {
                                    var filePath = string.Empty;
                                    if (file.FileType == FileEntityType.ENTERPRISE) {
                                        filePath= CultureHelper.GetValue("EnterpriseFiles")+ file.Path;
                                    } else {
                                        filePath = CultureHelper.GetValue("PersonalFiles") + file.Path;
                                    }
                                    FrmIsinteractDownload FrmIsinteractDownload = new FrmIsinteractDownload(file.FileName, filePath);
                                    FrmIsinteractDownload.ShowDialog();
                                    isReValue =FrmIsinteractDownload.isReValue;
                                    isCancel = FrmIsinteractDownload.isCancel;
                                }
                                if (!isCancel) {
                                    if (isReValue) {
                                        // FileStatusLock sets FileLock only when the server lock
                                        // succeeds, so the check below opens the file for editing
                                        // only after a successful lock and only if it is not being
                                        // edited offline.
                                        FileStatusLock(file);
                                        if (file.FileLock && !_opreatorDoc.IsCkOfflineEditing(file.FileId)) {
                                            /*开始编辑用这个*/
                                            _opreatorDoc.OpenFileClick(file, localSaveFilePath, path_2, path_3, tmpShareId, CurrentFolderId);
                                            // Blocks the calling thread for 400 ms after the open
                                            // is started.
                                            System.Threading.Thread.Sleep(400);
                                        }
                                        //文件状态锁定
                                        if (file.FileLock) {
                                            // The lock style follows file.FileLock, so it is
                                            // applied even when offline editing stopped the open.
                                            SetFileLockStyle(radGridView.SelectedRows[0], file, false);
                                        }
                                    } else {
                                        PreViewDoc(file, tmpShareId);
                                    }
                                }
                            } else {
                                PreViewDoc(file, tmpShareId);
                            }
                        } else {
                            PreViewDoc(file, tmpShareId);
                        }
                    } else {
                        // For a locked file, the attributes are fetched to find the lock owner;
                        // this call passes the control's _shareId rather than tmpShareId.
                        FileEntity fileEx = null;
                        Action act_1 = delegate () {
                            fileEx = _opreatorDoc.GetFileAttribute(file.FileId, file.FileType, _shareId);
                        };
                        AsyncExcuteWithWaitingBar(act_1);

                        // A non-empty GetFilepix key means the extension is previewable; the same
                        // key selects the viewer in PreViewDoc.
                        string imgCacheKey = FormHelper.GetFilepix(file.FileName.Substring(file.FileName.LastIndexOf('.')).ToLower());
                        if (!string.IsNullOrEmpty(imgCacheKey)) {
                            // The lock owner previews directly. Anyone else must first confirm a
                            // message that names the locking user from file.lockByDTO.
                            if (fileEx.lockByDTO.lockByUserId == DomainCache.UserInfo.userId) {
                                PreViewDoc(file, tmpShareId);
                            } else {
                                string lockMsg = fileEx.FileName + "\r\n" + string.Format(CultureHelper.GetValue("FilelockBy"), file.lockByDTO.lockByUser);
                                if (_opreatorDoc.ShowMsgBtn(lockMsg, "Information", false)) {
                                    PreViewDoc(file, tmpShareId);
                                }
                            }
                        } else {
                            // When the type can't be previewed, the message depends on whether the
                            // type is editable.
                            if (GetEditType(file.FileName, path_3)) {
                                _opreatorDoc.ShowMsgInfo("FileIsLocked", "Information", true);//文件已锁定,暂不支持预览！
                            } else {
                                _opreatorDoc.ShowMsgInfo("InfoCantPreviewFileTypeUnsupport", "Information", true);//暂不支持该文件类型的预览
                            }
                        }
                    }
                }
                // Written on every path that returns normally from inside this block, but not on
                // the early returns above.
                LogHelper.WriterLog(LogHelper.LogType.DEBUG, DomainCache.UserInfo.userName, "文件名_" + file.FileName.ToString(), _ModuleName, "打开文件/文件夹结束", 3);
            }
        }

        /// <summary>
        /// The file is marked locked locally and replaced in the enterprise repository only when
        /// LockDocById succeeds.
        /// </summary>
        private void FileStatusLock(FileEntity file) {
            bool isSuccess = false;
            Action act = delegate () {
                isSuccess = _opreatorDoc.LockDocById(file.FileId, DtoConverter.ToFileType(file.FileType));
            };
            AsyncExcuteWithWaitingBar(act);
            // Callers read file.FileLock afterwards to learn whether the lock took.
            if (isSuccess) {
                file.FileLock = true;
                MyCache.GetEnterpriseRepo().Replace(file);
            }
        }

        /// <summary>
        /// Same rule as in OfflineEdit: the last digit of FileId / 1000, or the whole quotient when
        /// it has one digit.
        /// </summary>
        private string GetTempCacheFolderName(FileEntity file) {
            var __folderId = file.FileId / 1000;
            string tempCacheFolderName = string.Empty;
            if (__folderId.ToString().Length > 1)
                tempCacheFolderName = __folderId.ToString().Substring(__folderId.ToString().Length - 1);
            else
                tempCacheFolderName = __folderId.ToString();
            return tempCacheFolderName;
        }

        /// <summary>
        /// Preview is allowed when the read flag is set or the file is personal; otherwise an "no
        /// access" message is shown with "Preview" filled in.
        /// </summary>
        private void PreViewDoc(FileEntity file,long shareId) {
            //如果文件类型与权限符合
            if (file.read || file.FileType == FileEntityType.PERSONAL) {
                // Relies on the name containing a dot, as checked by DocItemDoubleClick before it
                // calls this.
                string type = file.FileName.Substring(file.FileName.LastIndexOf('.')).ToLower();
                string imgCacheKey = FormHelper.GetFilepix(type);
                if (!string.IsNullOrEmpty(imgCacheKey)) {
                    // Zero-byte files only get the EmptyFile message.
                    if (file.FileSize > 0) {
                        bool isViewPdf = true;
                        // For the "pdf" and "html" viewer keys, the viewer opens only when
                        // convStatus is above 0, unless the file itself is a .pdf. For example, a
                        // .docx mapped to "pdf" with convStatus 0 goes to the conversion branch.
                        if (imgCacheKey == "pdf" || imgCacheKey == "html") {
                            if (file.convStatus <= 0 && !type.Equals(".pdf")) {
                                isViewPdf = false;
                            }
                        }
                        if (isViewPdf) {
                            string previewURL = string.Empty;
                            if (imgCacheKey.Equals("pdf")) {
                                string path = string.Empty;
                                Action act = delegate () {
                                    // Gets the path that goes into the file= parameter of the PDF
                                    // viewer URL; this call and both URLs use the control's
                                    // _fileType, not file.FileType.
                                    path = _opreatorDoc.PreviewDocCheck(file.FileId, file.ParentFolderId, DtoConverter.ToFileType(_fileType), shareId);
                                };
                                AsyncExcuteWithWaitingBar(act);
                                previewURL = string.Format("{0}/os/pdfviewer.html?ei={1}&ui={2}&pi={3}&fi={4}&boss={5}&ft={6}&sk=&fp=pdf&file={7}&ut={8}&sid={9}&lang={10}&ua={11}",
                                          DomainCache.ServerHomeURL, DomainCache.UserInfo.entId, DomainCache.UserInfo.userId, file.ParentFolderId,
                                          file.FileId, DomainCache.ActivationBossModel.ToString().ToLower(), DtoConverter.ToFileType(_fileType), path, DomainCache.LogonDTO.ut, shareId, CultureHelper.langWeb, DomainCache.LogonDTO.account);
                            } else {
                                // Non-PDF viewers get the GetFilepix key in fp= and no server
                                // path.
                                previewURL = string.Format("{0}/os/fileviewer.html?ei={1}&fi={2}&pi={3}&lf=true&boss={4}&ui={5}&ft={6}&fp={7}&ut={8}&sid={9}&lang={10}&ua={11}",
                                          DomainCache.ServerHomeURL, DomainCache.UserInfo.entId, file.FileId, file.ParentFolderId,
                                          DomainCache.ActivationBossModel.ToString().ToLower(), DomainCache.UserInfo.userId, DtoConverter.ToFileType(_fileType), imgCacheKey, DomainCache.LogonDTO.ut, shareId, CultureHelper.langWeb, DomainCache.LogonDTO.account);
                            }
                            // Hands the URL to the shell through Process.Start, so it opens in
                            // whatever the system registers for http links.
                            OpenPelrafenApp(previewURL);
                            return;
                        } else {
                            // The conversion target code is "1" for the pdf viewer and "3" for
                            // html.
                            string fileType = "1";
                            if (imgCacheKey.Equals("html")) {
                                fileType = "3";
                            }
                            //转换pdf
                            if (file.convStatus != -1) {
                                // Runs synchronously on the calling thread, unlike the waiting-bar
                                // calls.
                                bool call = _opreatorDoc.FileConv(file.FileId, DtoConverter.ToFileType(file.FileType), fileType);
                                if (call) {
                                    BackgroundClass backCls = new BackgroundClass();
                                    PelrafenBackgroundWorker backWk = new PelrafenBackgroundWorker();
                                    backWk.WorkerSupportsCancellation = true;
                                    // The worker receives only the entity as its argument, so the
                                    // share id travels on it for the polling loop.
                                    file.shareId = shareId;
                                    backWk.DoWork += new DoWorkEventHandler(FileConvWork_DoWork);
                                    backWk.RunWorkerCompleted += new RunWorkerCompletedEventHandler(PasterWork_RunWorkerCompleted);
                                    backWk.RunWorkerAsync(file);
                                    // BackId is assigned after RunWorkerAsync starts, and the
                                    // worker is then kept in MyCache.backTaskList.
                                    backWk.BackId = TaskEntity.TaskIdGen.NextId();
                                    backCls.BackgroundWorker = backWk;
                                    MyCache.backTaskList.Add(backCls);
                                    return;
                                } else {
                                    _opreatorDoc.ShowMsgInfo("FileConvError", "Information", true);//文件转换失败
                                    return;
                                }
                            } else {
                                _opreatorDoc.ShowMsgInfo("FileConvError", "Information", true);//文件转换失败
                                return;
                            }
                        }
                    } else {
                        _opreatorDoc.ShowMsgInfo("EmptyFile", "Information", true);//该文件没有任何内容
                    }
                } else {
                    _opreatorDoc.ShowMsgInfo("InfoCantPreviewFileTypeUnsupport", "Information", true);//暂不支持该文件类型的预览
                }
            } else {
                string noAccessMsg = string.Format(CultureHelper.GetValue("InfoNoAccess"), CultureHelper.GetValue("Preview"));
                _opreatorDoc.ShowMsgInfo(noAccessMsg, "Information", false);//无{0}权限
            }
        }

        /// <summary>
        /// 文件预览转换
        /// </summary>
        private void FileConvWork_DoWork(object sender, DoWorkEventArgs e) {
            // Polls the server for the conversion result. It waits 300 ms, then makes up to 6
            // fetches with 2000 ms after each, about 12.3 s in the worst case. As soon as
            // convStatus is positive it calls PreViewDoc from this worker thread and stops;
            // otherwise it shows FileConversion. Exceptions are only logged.
            try {
                var file = (FileEntity)e.Argument;
                int cnt = 0;
                do {
                    if (cnt == 0) {
                        Thread.Sleep(300);
                    }
                    FileEntity fileEtity = _opreatorDoc.GetFileInfo(file.FileId, DtoConverter.ToFileType(file.FileType), file.shareId);
                    if (fileEtity.convStatus > 0) {
                        PreViewDoc(fileEtity, file.shareId);
                        return;
                    }
                    cnt++;
                    Thread.Sleep(2000);
                } while (cnt < 6);
                _opreatorDoc.ShowMsgInfo("FileConversion", "Information", true);//文件转换中，请稍候刷新预览！
            } catch (Exception ex) {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "FileConvWork_DoWork", "调用文件转换失败：" + ex.Message, 3);
            }
        }

        /// <summary>
        /// Returns true only when some entry in the logged-in user's InteractionTypeList has a
        /// TypeName equal to the lowercased suffix, dot included, and IsSelect set. An empty list
        /// gives false, and TypeName is compared as stored.
        /// </summary>
        private bool GetEditType(string fileName, string Suffix) {
            List<UserEntity.InteractionType> list = MyCache.tmpLoginUser.InteractionTypeList;
            bool flag = false;
            for (int i = 0; i < list.Count; i++) {
                if (Suffix.ToLower().Equals(list[i].TypeName) && list[i].IsSelect) {
                    flag = true;
                    break;
                }
            }
            return flag;
        }

        /// <summary>
        /// Empties rows and selection when the grid exists, and always resets _isLastPage.
        /// </summary>
        private void Clear() {
            if (radGridView != null) {
                radGridView.Rows.Clear();
                radGridView.ClearSelection();
            }
            _isLastPage = false;
        }

        /// <summary>
        /// 进入文件夹后的一系列事件
        /// </summary>
        private void OpenFolder(FileEntity file) {
            // Resets the label filter and sort state before leaving the current folder.
            LabelId = 0;
            this.sortValue = 0;
            this.sortType = 0;
            // When called from another thread, Clear and StartWaitingBar are queued to the grid's
            // UI thread in that order instead of running directly.
            if (!radGridView.InvokeRequired) {
                Clear();
                StartWaitingBar();
            } else {
                radGridView.BeginInvoke(new MethodInvoker(Clear));
                radGridView.BeginInvoke(new MethodInvoker(StartWaitingBar));
            }
            MyCache.isShowLoading = true;
            CurrentFolderId = file.FileId;
            // Only share-mode folders keep their share id; any other folder resets _shareId to 0
            // for later server calls.
            if(file.mode == FileModeType.SHARE) {
                _shareId = file.shareId;
            } else {
                _shareId = 0;
            }
            // In search mode, the folder's server info is fetched before search mode is turned
            // off.
            if (_isSearchModel) {
                string moduleName;
                if (_fileType != FileEntityType.ENTERPRISE) {
                    moduleName = CultureHelper.GetValue("PersonalFiles");
                } else {
                    moduleName = CultureHelper.GetValue("EnterpriseFiles");
                }
                SOAP.FilesDTO rsp_1 = null;
                Action act_1 = delegate () {
                    rsp_1 = _opreatorDoc.GetFolderByFile(file.FileId, DtoConverter.ToFileType(file.FileType));
                };
                AsyncExcuteWithWaitingBar(act_1);
                foreach (SOAP.FileNewDTO item in rsp_1.files) {
                    _ = item.folder;
                }
            }
            // IsRefresh is set last, after CurrentFolderId and _shareId have been updated.
            _isSearchModel = false;
            IsRefresh = true;
        }

        /// <summary>
        /// 打开APP官方链接
        /// </summary>
        /// <param name="url"></param>
        private void OpenPelrafenApp(string url) {
            Process.Start(url);
        }

        /// <summary>
        /// Turns on descriptor filtering and turns custom filtering off, then refreshes the view
        /// before switching on filterType. Each case removes its property's old descriptor before
        /// adding a new one, so repeated calls replace the filter instead of stacking. An empty,
        /// "all" or MinValue-year input removes it. Unknown types change nothing beyond the
        /// refresh.
        /// </summary>
        private void SearchFilter(int filterType, object filterValue) {
            radGridView.EnableFiltering = true;
            GridTableElement tableElement = radGridView.TableElement;
            MasterGridViewTemplate gridView = this.radGridView.MasterTemplate;
            tableElement.BeginUpdate();
            radGridView.EnableCustomFiltering = false;
            gridView.DataView.Refresh();
            tableElement.EndUpdate(false);
            switch (filterType) {
                case 1:
                    DateTime dtnd = DateTime.Now;
                    DateTime dtStart = (DateTime)filterValue;
                    // A start date in the year of DateTime.MinValue means no date filter.
                    // Otherwise rows are kept from dtStart up to the moment of this call.
                    if (dtStart.Year != DateTime.MinValue.Year) {
                        advancedFilterDescriptorDtStart.Operator = FilterOperator.IsGreaterThanOrEqualTo;
                        advancedFilterDescriptorDtStart.PropertyName = "UpdateTime";
                        advancedFilterDescriptorDtStart.Value = dtStart;

                        advancedFilterDescriptorDtnd.Operator = FilterOperator.IsLessThanOrEqualTo;
                        advancedFilterDescriptorDtnd.PropertyName = "UpdateTime";
                        advancedFilterDescriptorDtnd.Value = dtnd;

                        radGridView.FilterDescriptors.BeginUpdate();
                        radGridView.FilterDescriptors.Remove("UpdateTime");
                        radGridView.FilterDescriptors.Add(advancedFilterDescriptorDtStart);
                        radGridView.FilterDescriptors.Add(advancedFilterDescriptorDtnd);
                        radGridView.FilterDescriptors.EndUpdate();
                    } else {
                        radGridView.FilterDescriptors.Remove("UpdateTime");
                    }
                    break;
                case 2:
                    // The pattern is also stored in searchPattern, which
                    // radGridView_CustomFiltering reads.
                    searchPattern = (string)filterValue;

                    if ((searchPattern != null) && (searchPattern != "")) {
                        advancedFilterDescriptor.Operator = FilterOperator.Contains;
                        advancedFilterDescriptor.PropertyName = "UpdateUser";
                        advancedFilterDescriptor.Value = RadDataConverter.Instance.Parse(gridViewFileUpdateUserColumn, searchPattern);
                        radGridView.FilterDescriptors.BeginUpdate();
                        radGridView.FilterDescriptors.Remove("UpdateUser");
                        radGridView.FilterDescriptors.Add(advancedFilterDescriptor);
                        radGridView.FilterDescriptors.EndUpdate();
                    } else {
                        radGridView.FilterDescriptors.Remove("UpdateUser");
                    }
                    break;
                case 3:
                    string fileTypePattern = (string)filterValue;
                    if (fileTypePattern != "all") {
                        FilterDescriptor fileTypeDescriptor = new FilterDescriptor();
                        fileTypeDescriptor.Operator = FilterOperator.Contains;
                        fileTypeDescriptor.PropertyName = "FileType";
                        fileTypeDescriptor.Value = RadDataConverter.Instance.Parse(gridViewFileTypeColumn, fileTypePattern);
                        radGridView.FilterDescriptors.BeginUpdate();
                        radGridView.FilterDescriptors.Remove("FileType");
                        radGridView.FilterDescriptors.Add(fileTypeDescriptor);
                        radGridView.FilterDescriptors.EndUpdate();
                    } else {
                        radGridView.FilterDescriptors.Remove("FileType");
                    }
                    break;
                case 4:
                    string tagPattern = (string)filterValue;
                    if ((tagPattern != null) && (tagPattern != "")) {
                        FilterDescriptor tagDescriptor = new FilterDescriptor();
                        tagDescriptor.Operator = FilterOperator.Contains;
                        tagDescriptor.PropertyName = "FileTag";
                        tagDescriptor.Value = RadDataConverter.Instance.Parse(gridViewFileTagColumn, tagPattern);
                        radGridView.FilterDescriptors.BeginUpdate();
                        radGridView.FilterDescriptors.Remove("FileTag");
                        radGridView.FilterDescriptors.Add(tagDescriptor);
                        radGridView.FilterDescriptors.EndUpdate();
                    } else {
                        radGridView.FilterDescriptors.Remove("FileTag");
                    }
                    break;
                default:
                    break;
            }
        }
        #region-----------------------FilterItem-------------

        /// <summary>
        /// Shows a row when searchPattern is empty, or when any cell's text contains it
        /// (case-sensitive). Matching cells are filled light cyan and other cells have their style
        /// reset. CurrentChanged is suspended around each cell's styling.
        /// </summary>
        private void radGridView_CustomFiltering(object sender, GridViewCustomFilteringEventArgs e) {
            // create filtering expression
            bool isSearchPatternEmpty = String.IsNullOrEmpty(this.searchPattern);
            e.Visible = isSearchPatternEmpty;
            // for every cell

            foreach (GridViewCellInfo info in e.Row.Cells) {
                string cellValue = string.Empty;

                object value = info.Value;
                // Null and DBNull cells count as empty text, so they never match a non-empty
                // pattern.
                if (value != null && !Convert.IsDBNull(value)) {
                    cellValue = Convert.ToString(value);
                }

                bool contains = false;
                if (!isSearchPatternEmpty) {
                    // contains?
                    contains = cellValue.Contains(this.searchPattern);

                    // show row
                    e.Visible |= contains;
                }

                //Suspend events
                this.radGridView.MasterTemplate.SynchronizationService.SuspendEvent(KnownEvents.CurrentChanged);

                // decorate cell
                if (contains) {
                    info.Style.CustomizeFill = true;
                    info.Style.BackColor = Color.FromArgb(201, 252, 254);
                } else {
                    info.Style.Reset();
                }

                //Resume events
                this.radGridView.MasterTemplate.SynchronizationService.ResumeEvent(KnownEvents.CurrentChanged);
            }
        }
        #endregion-----------------------FilterItem-------------

        #region Designer

        /// <summary>
        /// Exposes the control's inner radGridView to the base list view; setting it replaces the
        /// grid this code works on.
        /// </summary>
        public override RadGridView GridView {
            get {
                return this.radGridView;
            }
            set {
                this.radGridView = value;
            }
        }

        /// <summary>
        /// 结果集数量
        /// </summary>
        public long ResultCount
        {
            // Plain wrapper over _resultCount with no validation.
            get
            {
                return _resultCount;
            }
            set
            {
                _resultCount = value;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            // Releases designer components only when disposing is true, then always hands off to
            // the base control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // GridViewDocInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "GridViewDocInfo";
            this.Size = new System.Drawing.Size(596, 490);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
