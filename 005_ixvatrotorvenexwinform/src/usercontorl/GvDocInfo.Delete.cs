/*
 * Handles file deletion and a few document actions for a file grid. DeleteFileBackNew checks the
 * background task limit and stores the delete mode in isBossModel. It then builds
 * deleteFileParamlist from the selected rows and starts a cancellable background worker that is
 * registered in MyCache.backTaskList. DeleteDoc reads that same list and mode, so both must be set
 * up before it runs. The dialog and form-closing handlers pass refresh requests on through
 * IsRefresh.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.core;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;

namespace ixvatro.torvenex.winform.usercontorl
{
    public partial class GvDocInfo : PelrafenListView
    {
        #region 删除文件(后台)
        /// <summary>
        /// 删除文件(后台)
        /// </summary>
        ///  <param name="isBoss">是否是上帝模式</param>
        private void DeleteFileBackNew(bool isBoss)
        {
            try
            {
                // A new task starts only while the shared task list is below
                // MyCache.backMaxTaskCount. For example, with a maximum of 3 and 3 tasks queued,
                // the BackgroundMax message is shown instead.
                if (MyCache.backTaskList.Count < MyCache.backMaxTaskCount)
                {
                    MyCache.isBackTaskClose = false;
                    // This must be set before GetDeleteFileList, which reads isBossModel to apply
                    // the system-file rule and to decide whether to send versions.
                    isBossModel = isBoss;
                    // The list is built from the current selection before the worker starts.
                    GetDeleteFileList();
                    BackgroundClass backClass = new BackgroundClass();
                    PelrafenBackgroundWorker backgroundWorker = new PelrafenBackgroundWorker();
                    backgroundWorker.WorkerSupportsCancellation = true;
                    backgroundWorker.DoWork += DeleteFileWork_DoWork;
                    backgroundWorker.RunWorkerCompleted += PasterWork_RunWorkerCompleted;
                    backgroundWorker.RunWorkerAsync();
                    backgroundWorker.BackId = TaskEntity.TaskIdGen.NextId();
                    backClass.BackgroundWorker = backgroundWorker;
                    // Registering the task here makes it count toward the limit checked above.
                    MyCache.backTaskList.Add(backClass);
                }
                else
                {
                    _opreatorDoc.ShowMsgInfo("BackgroundMax", "Information", true);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 获取要删除的文件列表
        /// </summary>
        private void GetDeleteFileList()
        {
            deleteFileParamlist = new List<FileParam>();
            bool deleteResult = false;
            for (int i = 0; i < radGridView.SelectedRows.Count; i++)
            {
                // Rows without a Tag are skipped.
                if (radGridView.SelectedRows[i].Tag != null)
                {
                    FileEntity fileinfo = radGridView.SelectedRows[i].Tag as FileEntity;
                    LogHelper.WriterLog(LogHelper.LogType.preoprate, DomainCache.UserInfo.userName, "文件名_" + fileinfo.FileName.ToString(), _ModuleName, "删除文件/文件夹", 3);
                    // In normal mode, one system file cancels the whole batch. If the second of
                    // three selected rows is a system file, the first is added, the loop stops,
                    // and the list is cleared below, so nothing is deleted.
                    if (fileinfo.IsSystem && !isBossModel)
                    {
                        deleteResult = true;
                        break;
                    }
                    FileParam _param = new FileParam();
                    // Only normal mode sends the version. Boss mode sends just the file id.
                    if (!isBossModel)
                    {
                        _param.version = fileinfo.Version;
                    }
                    _param.fileId = fileinfo.FileId;
                    deleteFileParamlist.Add(_param);
                    LogHelper.WriterLog(LogHelper.LogType.preoprate, DomainCache.UserInfo.userName, "文件名_" + fileinfo.FileName.ToString(), _ModuleName, "删除文件/文件夹结束", 3);
                }
            }
            if (deleteResult)
            {
                deleteFileParamlist.Clear();
                _opreatorDoc.ShowMsgInfo("InfoSysFileCantDelete", "Information", true);
            }
        }


        /// <summary>
        /// 删除文件
        /// </summary>
        public void DeleteDoc()
        {
            string delSucUrlList = string.Empty;
            long oldFileId = MyCache.currentFolderId;
            // This local variable refers to the same list object, not a copy.
            List<FileParam> deleteFileParaList = deleteFileParamlist;
            if (!isBossModel)
            {
                _opreatorDoc.DeleCloudFile(_fileType, deleteFileParaList, _shareId, ref delSucUrlList);

            }
            else
            {
                // The mode is reset so the next deletion is normal unless boss mode is set again.
                isBossModel = false;
                _opreatorDoc.ShatterFile(_fileType, deleteFileParaList, ref delSucUrlList);
            }
            // The grid is flagged for refresh only if the user is still in the folder that was
            // current when deletion began.
            if (MyCache.currentFolderId == oldFileId)
            {
                IsRefresh = true;
            }

            // The delete call fills delSucUrlList through ref, and its message is shown only when
            // it is non-empty.
            if (!string.IsNullOrEmpty(delSucUrlList))
            {
                _opreatorDoc.ShowMsgInfo(delSucUrlList, "Information", false);
            }
        }
        #endregion



        #region 文档操作(重命名 锁定什么的)
        /// <summary>
        /// 查看目录窗口关闭
        /// </summary>
        private void FrmFileSavePath_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A refresh requested by the closing dialog is forwarded to this control.
            if ((sender as FrmFileSavePath).IsRefresh)
            {
                IsRefresh = true;
            }

        }

        /// <summary>
        /// 文件属性窗口关闭
        /// </summary>
        private void FrmAttribute_FormClosing(object sender, FormClosingEventArgs e)
        {
            if ((sender as FrmAttribute).IsRefresh)
            {
                IsRefresh = true;
            }

        }



        /// <summary>
        /// 显示选择标签
        /// </summary>
        /// <param name="doc"></param>
        private void ShowSelectedTag(FileEntity doc)
        {
            // No tag dialog opens if the file check fails.
            if (!CkeckFileIsExist())
            {
                return;
            }
            FrmSelecteTag frm = new FrmSelecteTag(doc);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                // The row is redrawn only when the dialog returns OK.
                this.UpdateRowInfo(doc);
            }
        }

        #endregion

        #region 更多操作
        private void btnMoreOpreationWhite_Click(object sender, EventArgs e)
        {
            // This button opens the same drop-down as btnMoreOpreation.
            this.btnMoreOpreation.ShowDropDown();
        }
        #endregion


    }
}
