/*
 * Runs the file grid's toolbar buttons and context-menu commands: approval, upload, download,
 * folders, links, offline edit, remind toggling, tags, sharing, copy/move/paste, rename, delete,
 * lock/unlock, attributes and cancelling an interactive edit task. Both click handlers read a
 * command string from the sender's Tag and dispatch to helpers, many of which first call
 * CkeckFileIsExist to re-fetch each selected row's FileEntity from the server and stop when that
 * fails. Blocking server calls go through AsyncExcuteWithWaitingBar, which runs them on a worker
 * thread while pumping UI messages, shows a waiting bar for slow calls, and rethrows any worker
 * exception on the UI thread. Downloads and pastes run on BackgroundWorkers instead, and paste
 * jobs are registered in MyCache.backTaskList under a maximum count.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.IO;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;
using System.ComponentModel;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Data;
using Telerik.WinControls;
using ixvatro.component;
using ixvatro.torvenex.winform.component.Contorl.CustomControl;
using System.Threading;
using ixvatro.torvenex.winform.Frm;
using ixvatro.torvenex.winform.core;
using System.Collections.Concurrent;
using ixvatro.torvenex.domain.model.param;
using System.Linq;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.status;
using ixvatro.torvenex.winform.usercontorl;
namespace ixvatro.torvenex.winform.usercontorl
{
    public partial class GvDocInfo : PelrafenListView
    {
        #region 变量区

        /// <summary>
        /// Carries an exception from the worker thread of AsyncExcuteWithWaitingBar back to its
        /// caller; that method resets the subscribers on each call so only
        /// GvDocInfo_AsyncExcuteThreadException is attached.
        /// </summary>
        private delegate void AsyncExcuteThreadExceptionHandler(Exception ex);
        private event AsyncExcuteThreadExceptionHandler AsyncExcuteThreadException;
        /// <summary>
        /// Raised from the worker thread's catch block, so the handler runs on that thread; with no
        /// subscriber the exception is dropped.
        /// </summary>
        protected virtual void OnAsyncExcuteThreadException(Exception ex)
        {
            if (AsyncExcuteThreadException != null)
                AsyncExcuteThreadException(ex);
        }

        #endregion

        #region 新功能

        /// <summary>
        /// Dispatches toolbar buttons by the exact, case-sensitive Tag string of the RadButton;
        /// tags matching no case do nothing, and any exception from a case, including a missing
        /// Tag, is caught below and shown as a message.
        /// </summary>
        private void OpreationBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // Shared by the Links, Tag and Share cases, which each read it from the first
                // selected row.
                FileEntity fileEntity = null;
                switch ((sender as RadButton).Tag.ToString())
                {
                    case "Approve":
                        {
                            CreateApprove();
                        }
                        break;
                    case "upload":
                        {
                            UpLoadFile(this._fileType,false);
                        }
                        break;
                    case "createFolder":
                        {
                            CreateFile(this._fileType, null);
                        }
                        break;
                    case "download":
                        {
                            // ckEmptyFolder returning true aborts the download; the break leaves
                            // the switch. Otherwise the download indicator is shown and a new
                            // BackgroundWorker is created per click, with DownLoadWork_DoWork
                            // doing the work off the UI thread and DownLoadWork_RunWorkerCompleted
                            // running when it ends.
                            if (ckEmptyFolder())
                            {
                                break;
                            }
                            ShowDownloadImage();
                            BackgroundWorker DownLoadWork = new BackgroundWorker();
                            DownLoadWork.DoWork += new DoWorkEventHandler(DownLoadWork_DoWork);
                            DownLoadWork.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DownLoadWork_RunWorkerCompleted);
                            DownLoadWork.RunWorkerAsync();
                        }
                        break;
                    case "Links":
                        {
                            // Links needs at least one selected row and uses only the first, while
                            // Tag and Share below require exactly one selected row.
                            if (radGridView.SelectedRows.Count > 0 && radGridView.SelectedRows[0].Tag != null)
                            {
                                fileEntity = radGridView.SelectedRows[0].Tag as FileEntity;
                                LinksDoc(fileEntity);
                            }
                        }
                        break;
                    case "OfflineEdit":
                        {
                            OfflineEdit();
                        }
                        break;
                    case "Remind":
                        {
                            RemindFile();
                        }break;
                    case "Tag":
                        if (radGridView.SelectedRows.Count == 1 && radGridView.SelectedRows[0].Tag != null)
                        {
                            fileEntity = radGridView.SelectedRows[0].Tag as FileEntity;
                            ShowSelectedTag(fileEntity);
                        }
                        break;
                    case "Share":
                        if (radGridView.SelectedRows.Count == 1 && radGridView.SelectedRows[0].Tag != null)
                        {
                            fileEntity = radGridView.SelectedRows[0].Tag as FileEntity;
                            EditShare(fileEntity);
                        }
                        break;
                    case "Smash":
                        {
                            // CkeckFileIsExist has already shown any error when it returns false;
                            // only after the user confirms the prompt is the selection deleted
                            // with the smash flag set to true.
                            if (!CkeckFileIsExist())
                            {
                                return;
                            }
                            if (_opreatorDoc.ShowMsgBtn("AreYouSureCrush", "Information"))
                            {
                                DeleteFileBackNew(true);
                            }
                        }
                        break;
                   
                }
            }
            catch (Exception ex)
            {
                // Shows only the exception message, so the stack trace is not displayed.
                ErrShowInfo(ex.Message);
            }

        }
        
        /// <summary>
        /// 审批
        /// </summary>
        private void CreateApprove()
        {
            try
            {
                // Re-fetches the selection from the server; on false the user has already seen an
                // error, or nothing was selected, so the method just returns.
                if (!CkeckFileIsExist())
                {                
                    return;
                }
                // Approval works on the first selected row only, even when several rows are
                // selected.
                if (radGridView.SelectedRows[0].Tag != null)
                {
                    FileEntity doc = radGridView.SelectedRows[0].Tag as FileEntity;

                    // Written by the lambda on the worker thread and read only after
                    // AsyncExcuteWithWaitingBar has waited for that thread to end.
                    bool isSuccess = false;
                    Action action = () =>
                    {
                        // Asks the server whether this file, identified by id, converted file type
                        // and share id, may enter approval.
                        isSuccess = this._opreatorDoc.CheckApproval(doc.FileId, doc.FileType.ToFileType(), doc.shareId);
                    };
                    AsyncExcuteWithWaitingBar(action);

                    if (isSuccess)
                    {
                        // Modal dialog; only an OK result re-styles the row as locked, passing
                        // isApprove so the lock owner is recorded differently from a manual lock.
                        FrmApprove from = new FrmApprove(doc);
                        from.StartPosition = FormStartPosition.CenterScreen;
                        from.ShowDialog();
                        if (from.DialogResult == DialogResult.OK)
                        {
                            SetFileLockStyle(radGridView.SelectedRows[0], doc,true);                       
                        }
                    }
                    else
                    {
                        _opreatorDoc.ShowMsgInfo("ApproveCheckFaild", "Information");
                    }
                    
                }
            }
            catch (Exception ex)
            {
                // Exceptions here, including the one rethrown by AsyncExcuteWithWaitingBar, are
                // mapped through ErrInfo.GetErrInfo before display instead of escaping to the
                // click handler.
                string msg = ErrInfo.GetErrInfo(ex.Message);
                _opreatorDoc.ShowMsgInfo(msg, "Information", false);
            }
        }
        /// <summary>
        /// 使用线程执行动作，并在等待窗口显示进度条 线程彻底解决方案
        /// </summary>
        /// <param name="action"></param>
        private void AsyncExcuteWithWaitingBar(Action action)
        {
            try
            {
                // Assigning null removes handlers added by earlier calls; without this each call
                // would attach one more handler. asyncException is cleared next so a failure from
                // a previous call is not rethrown now.
                this.AsyncExcuteThreadException = null; //先清除新的委托
                AsyncExcuteThreadException += new AsyncExcuteThreadExceptionHandler(GvDocInfo_AsyncExcuteThreadException);
                asyncException = null;
                // Any exception in the action is caught inside the thread and handed to the event,
                // because an exception escaping a thread's delegate would end the process rather
                // than reach the caller.
                System.Threading.Thread thread = new System.Threading.Thread(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        OnAsyncExcuteThreadException(ex);
                    }
                });
                thread.Start();
                int count = 0;
                bool isShowWaitingBar = false;
                // Polls every 10 ms while pumping UI messages so the window stays responsive and,
                // through DoEvents, other handlers of this control can run during the wait. Since
                // count equals 100 only once, the waiting bar is started once, after about one
                // second: a 300 ms action never shows it, a 3 s action shows it at about 1 s.
                while (thread.IsAlive)
                {
                    System.Windows.Forms.Application.DoEvents();
                    System.Threading.Thread.Sleep(10);

                    count++;
                    if (count == 100)
                    {
                        StartWaitingBar();
                        isShowWaitingBar = true;
                    }
                }

                // Once the bar has been shown it stays up for about another second of pumped 10 ms
                // sleeps before being stopped, so it does not just flash.
                if (isShowWaitingBar)
                {
                    for (int i = 0; i < 100; i++)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        System.Threading.Thread.Sleep(10);
                    }
                    StopWaitingBar();
                }

                // Rethrows the worker's exception on the calling thread so the caller's catch
                // block handles server failures as if the call had been synchronous.
                if (asyncException != null)
                {
                    throw asyncException;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Runs on the worker thread and only stores the exception; AsyncExcuteWithWaitingBar reads
        /// the field after the thread has finished.
        /// </summary>
        void GvDocInfo_AsyncExcuteThreadException(Exception ex)
        {
            asyncException = ex;
        }
        /// <summary>
        /// 设置文件锁定样式
        /// </summary>
        /// <param name="rowInfo"></param>
        /// <param name="doc"></param>
        private void SetFileLockStyle(GridViewRowInfo rowInfo, FileEntity doc,bool isApprove=false)
        {
            // Swaps the Lock menu item for UnLock at the top of the more-operations menu, so the
            // menu offers the opposite action for a locked file.
            btnMoreOpreation.Items.Remove(radMenuItemLock);
            btnMoreOpreation.Items.Insert(0, radMenuItemUnLock);
            // FileLock is set before the image lookup because GetImage takes the lock flag as
            // input.
            doc.FileLock = true;
            string extension = Path.GetExtension(doc.FileName);
            // The icon index is chosen from folder flag, extension, lock flag, whether the type is
            // not a folder, and whether mode is Lock or Approval; a locked non-folder then takes
            // the next index, e.g. 12 becomes 12+1 and file 13.png under imgPath is loaded.
            int index = FormHelper.GetImage(doc.IsFolder, extension, doc.FileLock, doc.FileType != FileEntityType.folder, doc.mode == FileModeType.Lock, doc.mode == FileModeType.Approval);
            if (doc.FileLock && !doc.IsFolder)
            {
                index = index + 1;
            }
            //设置锁定人属性   
            if (isApprove)
            {
                // For an approval lock the owner id is set to -2 and no owner name is stored.
                doc.lockByDTO = new FileEntity.LockByDTO();
                doc.lockByDTO.lockByUserId = -2;              
            }
            else
            {
                // For a manual lock the current user's id and real name from DomainCache become
                // the lock owner.
                doc.lockByDTO = new FileEntity.LockByDTO();
                doc.lockByDTO.lockByUserId = DomainCache.UserInfo.userId;
                doc.lockByDTO.lockByUser = DomainCache.UserInfo.realName; 
            }            
            // The updated entity is written back to the row Tag; the icon is loaded from disk, so
            // a missing image file throws to the caller's catch block.
            rowInfo.Tag = doc;
            rowInfo.Cells[0].Value = Image.FromFile(imgPath + index + ".png");
            GridViewSelectedItems();
        }



        /// <summary>
        /// 编辑共享
        /// </summary>
        /// <param name="doc"></param>
        private void EditShare(FileEntity doc)
        {
            // CkeckFileIsExist also sets _shareId from the selected row's shareId, which is the
            // value passed to FrmShareAccess below; both callers ensure only one row is selected.
            if (!CkeckFileIsExist())
            {
                return;
            }
            // An entity with a positive shareId is already shared and goes straight to the access
            // editor; otherwise people are chosen first in a modal dialog.
            if (doc.shareId > 0)
            {
                FrmShareAccess _frmShareAccess = new FrmShareAccess(doc.FileId, _shareId);
                _frmShareAccess.StartPosition = FormStartPosition.CenterScreen;
                _frmShareAccess.Show();
                _frmShareAccess.Activate();
                // The close handler is attached after Show, which still precedes any user close
                // because the form's events run on this UI thread.
                _frmShareAccess.FormClosed += _frmShareAccess_FormClosed;
            }
            else
            {
                FrmSelectPersonnelss _frmSelectPersonnel = new FrmSelectPersonnelss();
                _frmSelectPersonnel.ShowDialog();
                if (_frmSelectPersonnel.DialogResult == DialogResult.OK)
                {
                    List<GroupUserEntity> groupUserList = _frmSelectPersonnel.groupUserList;
                    // An empty personnel choice opens nothing; a non-empty one preloads the access
                    // form through LoadData before it is shown.
                    if (groupUserList.Count > 0)
                    {
                        FrmShareAccess _frmShareAccess = new FrmShareAccess(doc.FileId, _shareId);
                        _frmShareAccess.StartPosition = FormStartPosition.CenterScreen;

                        _frmShareAccess.LoadData(groupUserList);

                        _frmShareAccess.Show();
                        _frmShareAccess.Activate();
                        _frmShareAccess.FormClosed += _frmShareAccess_FormClosed;
                    }
                }
            }
        }

        /// <summary>
        /// Sets this control's IsRefresh only when the share form reports a change; it never resets
        /// it to false.
        /// </summary>
        void _frmShareAccess_FormClosed(object sender, FormClosedEventArgs e)
        {
            if ((sender as FrmShareAccess).IsRefresh)
            {
                this.IsRefresh = true;
            }
        }

        /// <summary>
        /// 标记
        /// </summary>
        private void RemindFile()
        {
            if (!CkeckFileIsExist())
            {
                return;
            }
            // Default message for a successful remind; replaced below by the cancel texts or the
            // failure text.
            string msg = ixvatro.component.CultureHelper.GetValue("InfoRemindSuccess");

            bool isSuccess = false;
            FileEntity doc = null;
            List<long> fileIds = new List<long>();
            // Collects the ids of all selected rows that carry an entity, so remind works on
            // multiple selections.
            foreach (var rowInfo in radGridView.SelectedRows)
            {
                if (rowInfo.Tag != null)
                {
                    doc = (FileEntity)rowInfo.Tag;
                    fileIds.Add(doc.FileId);
                }
            }
            if (fileIds.Count > 0)
            {
                // The remind field holds the current toggle state: true cancels reminders through
                // RemoveRemindFile, false adds them through RemindFiles, each on the worker
                // thread.
                if (remind)
                {
                    Action action = () =>
                    {
                        isSuccess = this._opreatorDoc.RemoveRemindFile(fileIds, this._fileType.ToFileType(), false);
                    };
                    AsyncExcuteWithWaitingBar(action);

                    msg = isSuccess ? ixvatro.component.CultureHelper.GetValue("InfoCancelCollectSuccess") : ixvatro.component.CultureHelper.GetValue("InfoCancelCollectFaild");
                }
                else
                {
                    Action action = () =>
                    {
                        isSuccess = this._opreatorDoc.RemindFiles(fileIds, this._fileType.ToFileType());
                    };
                    AsyncExcuteWithWaitingBar(action);
                    msg = isSuccess ? msg : ixvatro.component.CultureHelper.GetValue("InfoRemindFaild");
                }
                // Rows are updated with the inverse of the old state before the field is flipped;
                // e.g. remind false sets each row's Remind to true and then the field becomes
                // true. Flipping first would write the old state back to the rows.
                if (isSuccess)
                {
                    foreach (var rowInfo in radGridView.SelectedRows)
                    {
                        if (rowInfo.Tag != null)
                        {
                            doc = (FileEntity)rowInfo.Tag;
                            doc.Remind = !remind;
                            UpdateRowInfo(doc);
                        }
                    }
                    
                    this.remind = !this.remind;
                    LoadRemind();
                    GridViewSelectedItems();
                }
            }
            // The message is shown after either branch, whether the server call succeeded or
            // failed.
            _opreatorDoc.ShowMsgInfo(msg, "Information", false);
        }

        #endregion
        #region 公共事件区
        /// <summary>
        /// Handles context-menu commands from two sender types, matched by full type name string,
        /// so a subclass of either type matches neither case and leaves _Command empty, which no
        /// case handles. A disabled PelrafenToolStripMenuItemEx returns without doing anything.
        /// </summary>
        private void CMSItem_Click(object sender, EventArgs e)
        {
            try
            {
                Point localPos = radGridView.Location;
                string _Command = string.Empty;
                switch (sender.GetType().ToString())
                {
                    case "ixvatro.torvenex.winform.component.Contorl.CustomControl.PelrafenToolStripMenuItemEx":
                        PelrafenToolStripMenuItemEx itemEx = sender as PelrafenToolStripMenuItemEx;
                        _Command = itemEx.Tag.ToString();
                        Boolean _isEnable = itemEx.IsEnable;
                        if (!_isEnable)
                        {
                            return;
                        }
                        break;
                    case "Telerik.WinControls.UI.RadMenuItem":
                        _Command = (sender as RadMenuItem).Tag.ToString();
                        break;
                }
                switch (_Command)
                {
                    // The entity is read from the first selected row before CkeckFileIsExist runs,
                    // and that same reference is passed to OpentTabEvent.
                    case "OpenTab":
                        {
                            if (radGridView.SelectedRows.Count > 0 && radGridView.SelectedRows[0].Tag != null)
                            {
                                FileEntity baseFileEntity = radGridView.SelectedRows[0].Tag as FileEntity;

                                if (!CkeckFileIsExist())
                                {
                                    return;
                                }
                                OpentTabEvent(baseFileEntity);
                            }
                        }
                        break;
                    case "Approve":
                        {
                            CreateApprove();
                        }
                        break;
                    case "CreatFolder":
                        CreateFile(this._fileType, null);
                        break;
                    // OpenFile and OpenFileOnWeb below both take the same double-click path.
                    case "OpenFile":
                        DocItemDoubleClick();
                        break;
                    case "OpenFileOnWeb":
                        DocItemDoubleClick();
                        break;
                    case "Refresh":
                        RefreshUI();
                        break;
                    case "UploadFile":
                        UpLoadFile(_fileType,false);
                        break;
                    // Same download path as the toolbar's download button.
                    case "DownLoadFile":
                        {
                            if (ckEmptyFolder())
                            {
                                break;
                            }
                            ShowDownloadImage();
                            BackgroundWorker DownLoadWork = new BackgroundWorker();
                            DownLoadWork.DoWork += new DoWorkEventHandler(DownLoadWork_DoWork);
                            DownLoadWork.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DownLoadWork_RunWorkerCompleted);
                            DownLoadWork.RunWorkerAsync();

                        }
                        break;
                    // Copy re-checks the selection first; ShearFile below calls MoveFile without
                    // that check.
                    case "CopyFile":
                        {
                            if (!CkeckFileIsExist())
                            {
                                return;
                            }
                            CopyFile(this._fileType);
                        }
                        break;
                    case "ShearFile":
                        {
                            MoveFile(this._fileType);
                        }
                        break;
                    // Repaire uses the upload path with the second argument true, where UploadFile
                    // passes false.
                    case "Repaire":
                        {
                            UpLoadFile(_fileType, true);
                        }
                        break;
                    case "Paster":
                        {                            
                            // Pasting is refused once MyCache.backTaskList holds backMaxTaskCount
                            // tasks; e.g. with a maximum of 3 and three tasks queued, the
                            // BackgroundMax message is shown instead.
                            if (MyCache.backTaskList.Count < MyCache.backMaxTaskCount)
                            {
                                MyCache.isBackTaskClose = false;

                                // Each paste gets its own cancellable worker wrapped in a
                                // BackgroundClass and added to backTaskList, so it counts toward
                                // the limit; isBackTaskClose is cleared before it starts.
                                BackgroundClass backTask = new BackgroundClass();
                                PelrafenBackgroundWorker PasterWork = new PelrafenBackgroundWorker();
                                PasterWork.WorkerSupportsCancellation = true;
                                PasterWork.DoWork += new DoWorkEventHandler(PasterWork_DoWork);
                                PasterWork.RunWorkerCompleted += new RunWorkerCompletedEventHandler(PasterWork_RunWorkerCompleted);
                                PasterWork.RunWorkerAsync();
                                PasterWork.BackId = TaskEntity.TaskIdGen.NextId();
                                backTask.BackgroundWorker = PasterWork;
                                MyCache.backTaskList.Add(backTask);
                            }
                            else
                            {
                                _opreatorDoc.ShowMsgInfo("BackgroundMax", "Information");
                            }
                        }
                        break;
                    case "CopyTo":
                        {
                            if (!CkeckFileIsExist())
                            {
                                return;
                            }
                            // CopyFile runs before the destination dialog, which opens in mode 1
                            // with MyCache.pasterFileIdslist and pasterFolderIdslist;
                            // FrmFileSavePath_FormClosing runs when it closes.
                            CopyFile(this._fileType);
                            Form savePathForm = new FrmFileSavePath(1, this._fileType, MyCache.pasterFileIdslist, MyCache.pasterFolderIdslist, this._locaSaveRoot, 0, 0, this._fileType, this.CurrentFolderId, this._shareId, this._selType);
                            savePathForm.FormClosing += FrmFileSavePath_FormClosing;
                            savePathForm.ShowDialog();
                        }
                        break;
                    case "Move":
                        {
                            if (!CkeckFileIsExist())
                            {
                                return;
                            }
                            // MoveFileEx(0) returning true stops the move with the system-file
                            // message; otherwise the destination dialog opens in mode 0 with
                            // MyCache.pasterFileParamlist.
                            if (MoveFileEx(0))
                            {
                                _opreatorDoc.ShowMsgInfo("InfoSysFileCantMove", "Information");
                                return;
                            }

                            Form savePathForm = new FrmFileSavePath(0, this._fileType, MyCache.pasterFileParamlist, MyCache.pasterFileParamlist, this._locaSaveRoot, 0, 0, this._fileType, this.CurrentFolderId, this._shareId, this._selType);
                            savePathForm.FormClosing += FrmFileSavePath_FormClosing;
                            savePathForm.ShowDialog();
                        }
                        break;
                    case "FileReName":
                        if (radGridView.SelectedRows.Count > 0 && radGridView.SelectedRows[0].Tag != null)
                        {

                            if (!CkeckFileIsExist())
                            {
                                return;
                            }
                            FileEntity baseFileEntity = radGridView.SelectedRows[0].Tag as FileEntity;

                            // Debug log entries bracket the rename, the second one written whether
                            // or not the rename was allowed.
                            ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.DEBUG, DomainCache.UserInfo.userName, "文件名_" + baseFileEntity.FileName.ToString(), _ModuleName, "修改文件名", 3);
                            // System files cannot be renamed; others go to CreateFile with the
                            // existing entity, where a new folder passes null.
                            if (!baseFileEntity.IsSystem)
                            {
                                CreateFile(this._fileType, baseFileEntity);
                            }
                            else
                            {
                                _opreatorDoc.ShowMsgInfo("InfoSysFileCantRename", "Information");
                            }
                            ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.DEBUG, DomainCache.UserInfo.userName, "文件名_" + baseFileEntity.FileName.ToString(), _ModuleName, "修改文件名结束", 3);
                        }
                        break;

                    case "DeleteFile":
                        if (!CkeckFileIsExist())
                        {
                            return;
                        }
                        // Delete and Smash both confirm first and differ only in the prompt key
                        // and the flag given to DeleteFileBackNew.
                        if (_opreatorDoc.ShowMsgBtn("InfoDeleteFile", "Information"))
                        {
                            DeleteFileBackNew(false);
                        }
                        break;
                    case "Smash":
                        {
                            if (!CkeckFileIsExist())
                            {
                                return;
                            }
                            if (_opreatorDoc.ShowMsgBtn("InfoSmashFile", "Information"))
                            {
                                DeleteFileBackNew(true);
                            }

                        }
                        break;
                    case "Links":
                        {
                            if (radGridView.SelectedRows.Count > 0 && radGridView.SelectedRows[0].Tag != null)
                            {
                                FileEntity baseFileEntity = radGridView.SelectedRows[0].Tag as FileEntity;
                                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.DEBUG, DomainCache.UserInfo.userName, "文件名_" + baseFileEntity.FileName.ToString(), _ModuleName, "外链文件/文件夹", 3);


                                LinksDoc(baseFileEntity);

                                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.DEBUG, DomainCache.UserInfo.userName, "文件名_" + baseFileEntity.FileName.ToString(), _ModuleName, "外链文件/文件夹结束", 3);
                            }
                        }
                        break;
                    case "Lock":
                        {
                            if (!CkeckFileIsExist())
                            {
                                return;
                            }
                            if (radGridView.SelectedRows.Count > 0 && radGridView.SelectedRows[0].Tag != null)
                            {
							    FileEntity doc = radGridView.SelectedRows[0].Tag as FileEntity;
                                // The row is re-styled as locked only when LockDoc reports
                                // success; on failure it keeps its current icon and menu.
                                if (LockDoc(doc))
                                {
                                    SetFileLockStyle(radGridView.SelectedRows[0], doc);
                                }
                            }
                        }
                        break;
                    case "UnLock":
                        {
                            if (!CkeckFileIsExist())
                            {
                                return;
                            }
                            if (radGridView.SelectedRows.Count > 0 && radGridView.SelectedRows[0].Tag != null)
                            {
							    FileEntity doc = radGridView.SelectedRows[0].Tag as FileEntity;
                                // Mirrors SetFileLockStyle for unlocking: Lock returns to the top
                                // of the menu, FileLock is cleared and the icon is recomputed with
                                // the lock, type and mode flags passed as false.
                                if (UnlockDoc(doc))
                                {                                    
                                    btnMoreOpreation.Items.Remove(radMenuItemUnLock);
                                    btnMoreOpreation.Items.Insert(0, radMenuItemLock);
                                    doc.FileLock = false;                                  
                                    string extension = Path.GetExtension(doc.FileName);
                                    int index = FormHelper.GetImage(doc.IsFolder, extension, doc.FileLock, false, false, false);
                                    if (doc.FileLock && !doc.IsFolder)
                                    {
                                        index = index + 1;
                                    }
                                    radGridView.SelectedRows[0].Cells[0].Value = Image.FromFile(imgPath + index + ".png");
                                    GridViewSelectedItems();                                    
                                }
                            }
                        }
                        break;
                    case "OfflineEditFile":
                        {                           
                            OfflineEdit();
                        }
                        break;
                    case "FileAttribute":
                        {
                            if (!CkeckFileIsExist())
                            {
                                return;
                            }
                            if (radGridView.SelectedRows.Count > 0 && radGridView.SelectedRows[0].Tag != null)
                            {
                                // The entity's own positive shareId takes precedence; otherwise
                                // the control's _shareId, as set by CkeckFileIsExist, is passed to
                                // the attribute dialog.
                                long shareId = 0;
							    FileEntity doc = radGridView.SelectedRows[0].Tag as FileEntity;
                                if (doc.shareId > 0)
                                {
                                    shareId = doc.shareId;
                                }
                                else
                                {
                                    shareId = _shareId;
                                }
							    FrmAttribute frm = new FrmAttribute(0,doc, _selType, shareId);

                                frm.FormClosing += FrmAttribute_FormClosing;
                                frm.ShowDialog();
                                
                                // After the modal dialog closes, whatever its result, the links
                                // and LinkDTO from the dialog's entity are copied into the row's
                                // entity and the row is redrawn.
                                doc.links = frm.FileEntity.links;
                                doc.LinkDTO = frm.FileEntity.LinkDTO;
                                UpdateRowInfo(doc);
                            }
                        }
                        break;
                    case "Remind":
                        {
                            RemindFile();
                        }
                        break;
                    case "Tag":
                        if (radGridView.SelectedRows.Count == 1 && radGridView.SelectedRows[0].Tag != null)
                        {
                            FileEntity baseFileEntity = radGridView.SelectedRows[0].Tag as FileEntity;
                            ShowSelectedTag(baseFileEntity);
                        }
                        break;
                    case "Share":
                        if (radGridView.SelectedRows.Count == 1 && radGridView.SelectedRows[0].Tag != null)
                        {
                            FileEntity baseFileEntity = radGridView.SelectedRows[0].Tag as FileEntity;
                            EditShare(baseFileEntity);
                        }
                        break;
                    case "CancelIsinteractTask":
                        {

                            if (!CkeckFileIsExist())
                            {
                                return;
                            }
                            // Only runs when an interactive download is recorded in MyCache; a
                            // zero id means there is nothing to cancel.
                            if (MyCache.IsinteractDownloadFileId > 0)
                            {
                                try
                                {
                                    TaskEntity task = MyCache.GetOnlineEditTasks().GetIsinteractTaskByFileId(MyCache.IsinteractDownloadFileId);
                                    if (task != null)
                                    {
                                        // The task is marked canceled and the three cache fields
                                        // are cleared before the server unlock, so if
                                        // UnLockDocById throws the cache stays cleared.
                                        task.TaskStatus = TaskStatus.Canceled;
                                        MyCache.IsinteractDownloadFileId = 0;
                                        MyCache.IsinteractFileName = string.Empty;
                                        MyCache.IsinteractPath = string.Empty;

                                        BaseOpreator.CIOpreatorFLogic().UnLockDocById(task.FileId, task.FileType.ToFileType());
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                        break;
                }

            }
            catch (Exception ex)
            {
                ErrShowInfo(ex.Message);
            }
        }

        /// <summary>
        /// Returns false without a message when nothing is selected. For each selected row with a
        /// Tag it clears errorMsg, copies the row's shareId into _shareId and fetches the file info
        /// on a worker thread; the first failure ends the loop, shows a message and returns false.
        /// Rows with a null Tag are skipped, so a selection with no entities returns true.
        /// </summary>
        private bool CkeckFileIsExist()
        {
            bool ckResult = true;
            FileEntity doc = null;
            try
            {
                if (radGridView.SelectedRows.Count <= 0)
                {
                    return false;
                }
                foreach (var rowInfo in radGridView.SelectedRows)
                {
                    if (rowInfo.Tag != null)
                    {
                        doc = rowInfo.Tag as FileEntity;
                        doc.errorMsg = string.Empty;
                        _shareId = doc.shareId;
                        Action action = () =>
                        {
                            // The lambda assigns the value returned by GetFileInfo to the captured
                            // local doc, so the next line sets shareId on that returned value.
                            doc = this._opreatorDoc.GetFileInfo(doc.FileId, doc.FileType, _shareId);
                        };
                        AsyncExcuteWithWaitingBar(action);
                        doc.shareId = _shareId;
                    }
                }
            }
            catch (Exception ex)
            {
                if (doc != null)
                {
                    doc.errorMsg = ex.Message;
                }
                // A deleted folder is recognised only by the exact message text
                // errorFolderDeleted; any other failure is shown through ErrShowInfo.
                if (doc != null && doc.IsFolder && ex.Message == "errorFolderDeleted")
                {
                    _opreatorDoc.ShowMsgInfo(this._opreatorDoc.ErrShowInfo("errorFolderDeleted"), "Information", false);
                }
                else
                {
                    ErrShowInfo(ex.Message);
                }
                ckResult = false;
            }
            return ckResult;
        }

        /// <summary>
        /// Runs DeleteDoc on the BackgroundWorker's thread; exceptions are logged at WARN level and
        /// not rethrown, so RunWorkerCompleted sees no error.
        /// </summary>
        private void DeleteFileWork_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                DeleteDoc();
            }
            catch (Exception ex)
            {
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.WARN, "GvDocInfo_DeleteFileWork_DoWork", "删除异常：" + ex.Message, 3);
            }
        }
        #endregion
    }
}
