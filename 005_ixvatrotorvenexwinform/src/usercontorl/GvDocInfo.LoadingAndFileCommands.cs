/*
 * Loads a folder's entries, search results or one located file on a background worker into the
 * shared tempDocs list, then fills the Telerik grid from that list with one row per entry, an icon
 * and a type tag. Copy and cut write a comma-separated descriptor and id lists into shared MyCache
 * fields, and the paste routine later reads them back by position to call copy or move. Other
 * helpers open the upload and create-folder dialogs, work out a screen start point for the
 * download icon animation, and queue folder downloads recursively in pages of 500. Many UI changes
 * check InvokeRequired and marshal with BeginInvoke because the load step runs off the UI thread.
 */
using Newtonsoft.Json.Linq;
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.presentation;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.component.Contorl.CustomControl;
using ixvatro.torvenex.winform.core;
using ixvatro.torvenex.winform.Frm;
using RestSharp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.Data;
using Telerik.WinControls.UI;

namespace ixvatro.torvenex.winform.usercontorl
{
    public partial class GvDocInfo : PelrafenListView
    {
        #region 数据加载 和 界面初始化相关操作
        /// <summary>
        /// DoWork handler that chooses one of three modes: normal browse, keyword search, or
        /// locating a single file. Its results are left in tempDocs, _pageIndex and _isLastPage
        /// through out parameters, for the grid fill to read afterwards.
        /// </summary>
        private void LoadDataForMemory(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                // At an id of 0 or below, ParentFolder is not reloaded and keeps whatever value it
                // already had.
                if (this.CurrentFolderId > 0)
                    ParentFolder = _opreatorDoc.GetFileInfo(this.CurrentFolderId, _fileType, _shareId);

                // e.Argument must be a boxed bool. Any other value throws an InvalidCastException
                // here, which the catch below only logs.
                bool isSort = (bool)e.Argument;

                //加载前,数据显示初始化
                if (this.InvokeRequired)
                {
                    //加载前,数据显示初始化
                    this.BeginInvoke(new MethodInvoker(delegate ()
                    {
                        // Each reset is queued with BeginInvoke, so it runs later on the UI thread
                        // while this worker goes straight on to fetch data without waiting for it.
                        panelShowAllFile.Visible = false;
                    }));
                    this.BeginInvoke(new MethodInvoker(delegate ()
                    {
                        this.laShowInfo.Text = CultureHelper.GetValue("EmptyFolder");

                    }));
                    this.BeginInvoke(new MethodInvoker(delegate ()
                    {
                        //关闭过滤显示
                        radGridView.EnableFiltering = false;
                    }));
                    this.BeginInvoke(new MethodInvoker(delegate ()
                    {
                        //清理过滤项标识
                        radGridView.FilterDescriptors.Clear();
                    }));

                }
                else
                {
                    // Already on the UI thread, so the same four resets are applied directly and
                    // in order.
                    panelShowAllFile.Visible = false;
                    this.laShowInfo.Text = CultureHelper.GetValue("EmptyFolder");
                    //关闭过滤显示
                    radGridView.EnableFiltering = false;
                    //清理过滤项标识
                    radGridView.FilterDescriptors.Clear();
                }
                // Snapshot of the folder id, so the query and both log lines use one value even
                // though the locate branch below reassigns CurrentFolderId.
                long tempCurFId = this.CurrentFolderId;
                LogHelper.WriterLog(LogHelper.LogType.INFO, DomainCache.UserInfo.userName, _ModuleName, "加载文件夹" + tempCurFId + "LoadDataForListView-Begin:" + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss fff"));
                // Branches are checked in order. With search mode on, an empty key and
                // _searchKeyFileId at 0, nothing is loaded and tempDocs keeps its previous
                // contents.
                if (!_isSearchModel)
                { 
                    // Cleared so that a later pass cannot fall into the file-locate branch.
                    _searchKeyFileId = 0;
                    // Returns one page of entries and writes the page index and last-page flag
                    // through the out parameters.
                    this.tempDocs = _opreatorDoc.LoadGridOrderByType(tempCurFId, _fileType, isSort, this.sortType, this.sortValue, _fileModeType, this._shareId, _labelId, out _pageIndex, out _isLastPage);
                }
                else if (!String.IsNullOrEmpty(this.SearchKey))
                {
                    //检索模式
                    _resultCount = 0;
                    //检索模式中文件列表为空
                    if (!this.laShowInfo.InvokeRequired)
                    {
                        this.laShowInfo.Text = CultureHelper.GetValue("EmptyFolder");
                    }
                    else
                    {
                        this.laShowInfo.BeginInvoke(new MethodInvoker(delegate ()
                        {
                            //无检索文件
                            this.laShowInfo.Text = CultureHelper.GetValue("DontSearchFiles");
                        }));
                    }
                    _searchKeyFileId = 0;
                    // Passes the grid's current row count along with the key and sort settings,
                    // and also receives the total number of matches in _resultCount.
                    this.tempDocs = this._opreatorDoc.QueryFile(SearchKey, radGridView.RowCount, isSort, this.sortType, this.sortValue, _fileType, _fileModeType, out _pageIndex, out _isLastPage, out _resultCount);
                    // Reports the view type, the key and the match total to subscribers; this call
                    // is made from the worker thread.
                    this.SearchCompleteEvent.Invoke(_selType, this.SearchKey, _resultCount);
                }
                else if (_searchKeyFileId != 0)
                {
                    //文件定位
                    if (!this.panelShowAllFile.InvokeRequired)
                    {
                        this.panelShowAllFile.Visible = true;
                    }
                    else
                    {
                        this.BeginInvoke(new MethodInvoker(delegate ()
                        {
                            this.panelShowAllFile.Visible = true;
                        }));
                    }
                    // Leaves search mode, so the next load runs as a normal folder browse.
                    _isSearchModel = false;
                    FileEntity fileEntity = this._opreatorDoc.GetFileAttribute(_searchKeyFileId, _fileType, this._shareId);
                    fileEntity.shareId = this._shareId;
                    // The located file is appended to any existing list, and CurrentFolderId is
                    // then read from entry 0. That entry is the located file only when the list
                    // was null or empty before this step.
                    if (this.tempDocs == null)
                    {
                        this.tempDocs = new List<FileEntity>();
                    }
                    this.tempDocs.Add(fileEntity);
                    this.CurrentFolderId = tempDocs[0].ParentFolderId;
                }
                LogHelper.WriterLog(LogHelper.LogType.INFO, DomainCache.UserInfo.userName, _ModuleName, "加载文件夹" + tempCurFId + "LoadDataForListView-End:" + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss fff"));
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, ex.Message);
                // Only an exception whose message is exactly "errorFileDeleted" produces a prompt
                // to the user. Any other error is only logged, and tempDocs stays as it was.
                if (ex.Message == "errorFileDeleted")
                {
                    //文件夹被删除 ，进行提示
                    _opreatorDoc.ShowMsgInfo(_opreatorDoc.ErrShowInfo("errorFolderDeleted"), "Information", false);
                }
            }
        }

        /// <summary>
        /// 加载显示界面
        /// </summary>
        /// <param name="docs"></param>
        private void LoadGridViewFromMemory(List<FileEntity> docs, int curRowNumIndex)
        {

            // curRowNumIndex must equal the grid's current row count, because AddNew appends at
            // the end while cells are written at Rows[curRowNumIndex]. For example, with 50 rows
            // already shown, passing 50 fills new rows 50, 51 and so on.
            this.radGridView.SuspendLayout();

            if (this.InvokeRequired)
            {
                // Grid event handlers are detached only for a scroll-triggered fill and reattached
                // near the end. Otherwise they stay attached while the rows are added.
                if (this.isScroll)
                {
                    this.BeginInvoke(new MethodInvoker(delegate ()
                   {
                       UnRegisterEvent();
                   }));
                }
            }
            else
            {
                if (this.isScroll)
                {
                    this.UnRegisterEvent();
                }
            }
            LogHelper.WriterLog(LogHelper.LogType.INFO, DomainCache.UserInfo.userName, _ModuleName, "加载文件夹去界面AddItemForListView-Begin:" + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss fff"));
            FileEntity doc;
            for (int i = 0; i < docs.Count; i++)
            {
                try
                {
                    doc = docs[i];
                    //如果共享给我的文件夹里面的文件夹就直接返回
                    if ((this._selType == AllViewType.File_PShareToMeDoc && doc.mode == FileModeType.ShareFileOrFolder))
                    {
                        // Skips only this item when a shared-to-me folder lists a shared entry.
                        continue;
                    }
                    // The row is added before its cells are filled. If an ArgumentException
                    // follows, that row is removed and the index is not advanced, so the next
                    // entry reuses the slot. Exceptions of other types are not caught here and
                    // abort the whole fill.
                    radGridView.Rows.AddNew();
                    string fileExt = string.Empty;
                    try
                    {
                        // If GetExtension throws, fileExt stays empty, so the entry falls through
                        // to the folder or unknown type below.
                        fileExt = Path.GetExtension(doc.FileName);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, "文件名包含非法字符:" + ex.Message);
                    }
                    // Cell layout used here: 0 icon, 1 name, 3 size, 4 user, 5 time, 6 path, 7
                    // remind flag, 8 link id, 10 type tag. Cells 2 and 9 are not written.
                    radGridView.Rows[curRowNumIndex].Cells[1].Value = doc.FileName;
                    // A size of 0 or less leaves the size cell blank instead of showing a
                    // formatted zero.
                    if (doc.FileSize > 0)
                    {
                        radGridView.Rows[curRowNumIndex].Cells[3].Value = FileSize.Format(doc.FileSize);
                    }
                    //增加共享管理修改时间方式

                    if (this._fileType == FileEntityType.PERSONAL)
                    {
                        // Personal files show the last updater and fall back to the creator when
                        // that name is null or empty. Every other file type shows the creator.
                        radGridView.Rows[curRowNumIndex].Cells[4].Value = (String.IsNullOrEmpty(doc.UpadteUserName) ? doc.CreaterName : doc.UpadteUserName);
                    }
                    else
                    {
                        radGridView.Rows[curRowNumIndex].Cells[4].Value = doc.CreaterName;
                    }
                    radGridView.Rows[curRowNumIndex].Cells[5].Value = doc.UpdateTime.ToString("yyyy/MM/dd HH:mm:ss");
                    radGridView.Rows[curRowNumIndex].Cells[6].Value = doc.Path;

                    // Both the remind flag and the link id are stored as text, so these cells hold
                    // "true"/"false" and a string id or "", never bool or long values.
                    radGridView.Rows[curRowNumIndex].Cells[7].Value = doc.Remind == true ? "true" : "false";
                    radGridView.Rows[curRowNumIndex].Cells[8].Value = doc.LinkDTO != null ? doc.LinkDTO.linkId.ToString() : "";
                    string datatype = string.Empty;

                    // The extension keeps its leading dot, so Substring(1) strips it: ".jpg"
                    // becomes "jpg" and is checked against PIC_TYPE. The first matching list wins,
                    // and IsFolder is checked only after all four lists, so a folder named "a.jpg"
                    // is tagged "img".
                    if (!string.IsNullOrEmpty(fileExt) && MyCache.PIC_TYPE.Contains(fileExt.Substring(1).ToString()))
                    {
                        datatype = "img";
                    }
                    else if (!string.IsNullOrEmpty(fileExt) && MyCache.DOC_TYPE.Contains(fileExt.Substring(1).ToString()))
                    {
                        datatype = "doc";
                    }
                    else if (!string.IsNullOrEmpty(fileExt) && MyCache.AUD_TYPE.Contains(fileExt.Substring(1).ToString()))
                    {
                        datatype = "audio";
                    }
                    else if (!string.IsNullOrEmpty(fileExt) && MyCache.VID_TYPE.Contains(fileExt.Substring(1).ToString()))
                    {
                        datatype = "video";
                    }
                    else if (doc.IsFolder)
                    {
                        datatype = "folder";
                    }
                    else
                    {
                        datatype = "unknown";
                    }
                    radGridView.Rows[curRowNumIndex].Cells[10].Value = datatype;

                    // Gets a numeric icon id from whether the entry is a folder, its extension,
                    // its lock state, whether it is non-personal, and whether it is in share or
                    // share-edit mode.
                    int fileIcon = FormHelper.GetImage(doc.IsFolder, fileExt, doc.FileLock, doc.FileType == FileEntityType.PERSONAL ? false : true, doc.mode == FileModeType.ShareFileOrFolder ? true : false, doc.mode == FileModeType.ShareEdit ? true : false);

                    // A locked file uses the next icon number, so 12 becomes 13. A locked folder
                    // keeps its number.
                    if (doc.FileLock)
                    {
                        if (!doc.IsFolder)
                        {
                            fileIcon = fileIcon + 1;
                        }
                    }
                    // Icons are PNG files named by number under imgPath. A missing number falls
                    // back to 98.png. Bitmap.FromFile keeps the image file open for as long as the
                    // bitmap is alive.
                    if (File.Exists(imgPath + fileIcon + ".png"))
                    {
                        radGridView.Rows[curRowNumIndex].Cells[0].Value = Bitmap.FromFile(imgPath + fileIcon + ".png");
                    }
                    else
                    {
                        radGridView.Rows[curRowNumIndex].Cells[0].Value = Bitmap.FromFile(imgPath + "98.png");
                    }
                    // The row's Tag holds the FileEntity, and the copy, cut, download and
                    // animation code read entries back from selected rows through it.
                    radGridView.Rows[curRowNumIndex].Tag = doc;

                    curRowNumIndex++;
                }
                catch (ArgumentException ex)
                {
                    radGridView.Rows.RemoveAt(curRowNumIndex);
                    LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, "文件名包含非法字符:" + ex.Message);
                }
            }
            // When the rows would overflow the grid height, the name column is narrowed by 15 px.
            // For example, 40 rows of 30 px give 1200, which exceeds a 600 px grid, so the width
            // becomes fileNameWidth − 15.
            if (radGridView.Rows.Count * radGridView.TableElement.RowHeight > this.radGridView.Height)
            {
                radGridView.Columns[1].Width = this.fileNameWidth - 15;
            }
            else
            {
                radGridView.Columns[1].Width = this.fileNameWidth;
            }
            // Integer count of 51 px rows that fit in the grid, for example 510 / 51 = 10. It is
            // used as the row threshold for the loading placeholder.
            int rowNum = System.Convert.ToInt32(this.radGridView.Height / 51);
            //控制按钮 加载等皮肤
            SetControlStyle();
            IsVisiableLoading(rowNum);
            // In the shared-to-me view, the handlers are detached at the end instead of being
            // reattached.
            if (this._selType != AllViewType.File_PShareToMeDoc)
            {
                if (this.InvokeRequired)
                {
                    if (this.isScroll)
                    {
                        this.BeginInvoke(new MethodInvoker(delegate ()
                       {
                           this.RegisterEvent();
                       }));
                    }

                }
                else
                {
                    if (this.isScroll)
                    {
                        this.RegisterEvent();
                    }
                }
            }
            else
            {
                if (this.InvokeRequired)
                {
                    if (this.isScroll)
                    {
                        this.BeginInvoke(new MethodInvoker(delegate ()
                        {
                            this.UnRegisterEvent();
                        }));
                    }
                }
                else
                {
                    if (this.isScroll)
                    {
                        this.UnRegisterEvent();
                    }
                }
            }
            this.radGridView.ResumeLayout();
            // Unlike the BeginInvoke calls above, Invoke waits, so the waiting bar has stopped
            // before the flags below are reset.
            if (!this.waitingBar.InvokeRequired)
            {
                StopWaitingBar();
            }
            else
            {
                this.Invoke(new MethodInvoker(delegate ()
                {
                    StopWaitingBar();
                }));
            }
            // Cleared last so a new load can start, and so the next fill that is not triggered by
            // scrolling does not toggle event handlers.
            this._isLoading = false;
            this.isScroll = false;
            LogHelper.WriterLog(LogHelper.LogType.INFO, DomainCache.UserInfo.userName, _ModuleName, "加载文件夹去界面2AddItemForListView-End:" + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss fff"));
        }

        private void IsVisiableLoading(int rowNum)
        {
            // Hidden first, then shown only under the conditions below. Being at the end of the
            // data is not enough on its own to show it.
            this.panelShowLoading.Visible = false;
            if (this.radGridView.TableElement.VScrollBar.Visibility != Telerik.WinControls.ElementVisibility.Hidden)
            {
                // When the scrollbar is visible, the grid holds at least rowNum rows and the last
                // page has been loaded, one blank placeholder row is appended once, tracked by
                // isLoadShow. The panel is then placed 50 px above the grid bottom and shown only
                // when the scrollbar is at its maximum.
                if (rowNum > 0 && this.radGridView.RowCount >= rowNum && this._isLastPage)
                {
                    if (!this.isLoadShow)
                    {
                        this.isLoadShow = true;
                        // The placeholder row has no Tag, which is why the command loops below
                        // skip rows whose Tag is null.
                        this.radGridView.Rows.AddNew();
                    }
                    this.panelShowLoading.Location = new System.Drawing.Point(0, this.radGridView.Height - 50);

                    if (this.radGridView.TableElement.VScrollBar.Value == this.radGridView.TableElement.VScrollBar.Maximum)
                    {
                        this.panelShowLoading.Visible = true;
                    }
                }
            }
            else
            {
                if (this.isLoadShow)
                {
                    this.isLoadShow = false;
                    // With no scrollbar, the placeholder is taken to be the last row and removed,
                    // and isLoadShow is cleared so it can be added again later.
                    this.radGridView.Rows.RemoveAt(this.radGridView.Rows.Count - 1);
                }
            }

        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 文件解锁
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        private bool UnlockDoc(FileEntity doc)
        {
            // The lambda writes to this captured local. The value returned reflects the unlock
            // only if AsyncExcuteWithWaitingBar has run the action before it returns; otherwise
            // false is returned.
            bool isSuccess = false;
            Action asyncUnLockMethod = new Action(() =>
            {
                isSuccess = this._opreatorDoc.UnLockDocById(doc.FileId, DtoConverter.ToFileType(doc.FileType));
            });
            this.AsyncExcuteWithWaitingBar(asyncUnLockMethod);
            return isSuccess;
        }
        /// <summary>
        /// 用于文件的黏贴
        /// </summary>
        private void FilesPaster(FileEntityType fileType)
        {
            try
            {
                // The descriptor comes from CopyFile or MoveFile in the form
                // "folderId,0,<type>,copy|Shear,false,0,shareId". Index 2 is the file type and
                // index 3 the operation. An empty descriptor splits into one element, so
                // fileInfo[3] throws and the catch shows the message.
                string[] fileInfo = MyCache.pasterFileInfo.Split(',');
                MyCache.isShowLoading = true;
                long curFolderId = MyCache.currentFolderId;
                switch (fileInfo[3])
                {
                    case "copy":
                        // Copy sends separate file and folder id lists and uses this control's
                        // _fileType. Cut below sends version/id parameters and uses the fileType
                        // argument.
                        this._opreatorDoc.copy(MyCache.pasterFileIdslist, MyCache.pasterFolderIdslist, this.CurrentFolderId, fileInfo[2], DtoConverter.ToFileType(this._fileType), _fromShareId, this._shareId);
                        break;
                    case "Shear":
                        this._opreatorDoc.MoveFileOrFolder(MyCache.pasterFileParamlist, this.CurrentFolderId, fileInfo[2], DtoConverter.ToFileType(fileType), _fromShareId, this._shareId);
                        // The cut parameter list is cleared once the move call returns. The copy
                        // id lists are kept until the next copy.
                        MyCache.pasterFileParamlist.Clear();
                        break;
                }
                // The view is refreshed only if MyCache.currentFolderId did not change while the
                // paste ran.
                if (curFolderId == MyCache.currentFolderId)
                {
                    this.IsRefresh = true;
                }
                // Cleared only after the operation returned. If it throws, the descriptor stays in
                // place and the paste can be tried again.
                MyCache.pasterFileInfo = string.Empty;
            }
            catch (Exception ex)
            {
                this.ErrShowInfo(ex.Message);
            }
        }
        /// <summary>
        /// 文件 ->剪切
        /// </summary>
        /// <param name="fileType"></param>
        private void MoveFile(FileEntityType fileType)
        {
            // Aborts when the existence check fails. A selection that contains a system file shows
            // a message and writes no descriptor.
            if (!CkeckFileIsExist())
            {
                return;
            }
            if (this.MoveFileEx(0))
            {
                this._opreatorDoc.ShowMsgInfo("InfoSysFileCantMove", "Information", true);
                return;
            }
            // Stores the cut descriptor; the parameter list itself was filled by MoveFileEx.
            MyCache.pasterFileInfo = this.CurrentFolderId + ",0," + DtoConverter.ToFileType(fileType) + ",Shear,false,0,"+_shareId;
        }
        private bool MoveFileEx(int index)
        {
            bool isSystemFile = false;
            // Builds the local save root from the parent folder's path with '/' turned into '\'.
            // For example, "C:\Save" and "/docs/x" give "C:\Save\docs\x\".
            if (this.ParentFolder != null)
            {
                _locaSaveRoot = MyCache.tmpLoginUser.LocaDownFileSaveRoot + this.ParentFolder.Path.Replace("/", "\\") + "\\";
            }
            else
            {
                _locaSaveRoot = MyCache.tmpLoginUser.LocaDownFileSaveRoot ?? "";
            }
            MyCache.pasterFileParamlist.Clear();
            for (int m = 0; m < this.radGridView.SelectedRows.Count; m++)
            {
                if (this.radGridView.SelectedRows[m].Tag != null)
                {
                    FileEntity doc = this.radGridView.SelectedRows[m].Tag as FileEntity;
                    LogHelper.WriterLog(LogHelper.LogType.INFO, DomainCache.UserInfo.userName, "文件名_" + doc.FileName.ToString(), _ModuleName, "剪切文件");
                    FileParam param = new FileParam();
                    param.version = doc.Version;
                    param.fileId = doc.FileId;
                    // Overwritten for each selected row, so the paste uses the share id of the
                    // last row visited.
                    this._fromShareId = doc.shareId;
                    MyCache.pasterFileParamlist.Add(param);
                    //判断是否是系统文件
                    if (doc.IsSystem)
                    {
                        isSystemFile = true;
                        MyCache.pasterFileParamlist.Clear();
                        break;
                    }
                    LogHelper.WriterLog(LogHelper.LogType.INFO, DomainCache.UserInfo.userName, "文件名_" + doc.FileName.ToString(), _ModuleName, "剪切文件结束");
                }
            }

            return isSystemFile;
        }

        /// <summary>
        /// 文件 ->复制
        /// </summary>
        /// <param name="fileType"></param>
        private void CopyFile(FileEntityType fileType)
        {

            if (this.ParentFolder != null)
            {
                _locaSaveRoot = MyCache.tmpLoginUser.LocaDownFileSaveRoot + this.ParentFolder.Path.Replace("/", "\\") + "\\";
            }
            else
            {
                _locaSaveRoot = MyCache.tmpLoginUser.LocaDownFileSaveRoot ?? "";
            }
            // The descriptor is written before the lists are filled. Files and folders go into
            // separate id lists, which the copy call receives separately.
            MyCache.pasterFileInfo = this.CurrentFolderId + ",0," + DtoConverter.ToFileType(fileType) + ",copy,false,0,"+_shareId;
            MyCache.pasterFileIdslist.Clear();
            MyCache.pasterFolderIdslist.Clear();
            for (int m = 0; m < this.radGridView.SelectedRows.Count; m++)
            {
                if (this.radGridView.SelectedRows[m].Tag != null)
                {
                    FileEntity doc = this.radGridView.SelectedRows[m].Tag as FileEntity;
                    this._fromShareId = doc.shareId;
                    LogHelper.WriterLog(LogHelper.LogType.INFO, DomainCache.UserInfo.userName, "文件名_" + doc.FileName.ToString(), _ModuleName, "复制文件");
                    if (!doc.IsFolder)
                    {
                        MyCache.pasterFileIdslist.Add(doc.FileId);
                    }
                    else
                    {
                        MyCache.pasterFolderIdslist.Add(doc.FileId);
                    }
                    LogHelper.WriterLog(LogHelper.LogType.INFO, DomainCache.UserInfo.userName, "文件名_" + doc.FileName.ToString(), _ModuleName, "复制文件结束");
                }
            }
        }
        /// <summary>
        /// 刷新数据
        /// </summary>
        private void RefreshUI()
        {
            // Resets paging so the next load starts again from the first page.
            this._isLastPage = false;
            this._pageIndex = 0;
            MyCache.isShowLoading = true;
            this.IsRefresh = true;
        }
        /// <summary>
        /// 上传文件夹，文件
        /// </summary>
        /// <param name="fileType"></param>
        private void UpLoadFile(FileEntityType fileType, bool isRepaire)
        {
            // For a repair upload, the existence check must pass before the dialog opens.
            if (isRepaire && !CkeckFileIsExist())
            {
                return;
            }
            //在根目录但是不等于工作空间类型，也可以进入
            if (this.ParentFolder != null || _selType == AllViewType.File_PDoc || _selType == AllViewType.File_POwnerDoc)
            {
                OpenFileDialog fileDialog = new OpenFileDialog();
                fileDialog.Multiselect = true;
                fileDialog.Title = CultureHelper.GetValue("PlsSelectFile");
                fileDialog.Filter = CultureHelper.GetValue("AllFileType") + "(*.*)|*.*";
                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Each confirmed selection counts as a new task batch. The chosen paths are
                    // handed to the uploadWork background worker through dragArry.
                    MyCache.taskbatch++;
                    this.dragArry = fileDialog.FileNames;
                    this.uploadWork.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// 创建文件夹
        /// </summary>
        /// <param name="fileType"></param>
        private void CreateFile(FileEntityType fileType, FileEntity file)
        {
            try
            {
                LogHelper.WriterLog(LogHelper.LogType.INFO, DomainCache.UserInfo.userName, _ModuleName, "创建文件夹" + this._shareId);
                // FrmRename is shown modally. Its FormClosing handler is attached before
                // ShowDialog so that the refresh request is copied back when it closes.
                System.Windows.Forms.Form frm = new FrmRename(fileType, file, this.CurrentFolderId, this._shareId);
                frm.FormClosing += Frm_FormClosing;
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                this.ErrShowInfo(ex.Message);
                LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, ex.Message);
            }
        }

        private void Frm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Copies the dialog's refresh request onto this control. This handler is only attached
            // to FrmRename instances.
            if ((sender as FrmRename).IsRefresh)
            {
                this.IsRefresh = true;
            }
        }


        /// <summary>
        /// Returns false on every path. Its effect is to set MyCache.startP, the screen point where
        /// the download animation starts.
        /// </summary>
        private bool ckEmptyFolder()
        {
            if (this.radGridView.SelectedRows.Count > 0)
            {
                bool ck = false;
                // Walks the selection from the end and uses the first row whose id has a stored
                // rectangle in RowLocation, converted to screen coordinates.
                for (int i = this.radGridView.SelectedRows.Count - 1; i >= 0; i--)
                {
                    if (this.radGridView.SelectedRows[i].Tag != null)
                    {
                        FileEntity doc2 = this.radGridView.SelectedRows[i].Tag as FileEntity;
                        if (doc2 != null)
                        {
                            if (this.RowLocation.ContainsKey(doc2.FileId))
                            {
                                ck = true;
                                //转到显示窗体的坐标系
                                MyCache.startP = this.radGridView.RectangleToScreen(this.RowLocation[doc2.FileId]).Location;
                                break;
                            }
                        }
                    }
                }
                // With no stored rectangle, the point depends on the scroll position compared with
                // the last selection. Further down gives the grid's top-left corner, further up
                // gives its last visible row, and unchanged uses mouseClickY.
                if (!ck)
                {
                    int VScrollBarValue = this.radGridView.TableElement.VScrollBar.Value;
                    if (VScrollBarValue > MyCache.lastSelectedVScrollValue)
                    {
                        MyCache.startP = this.radGridView.PointToScreen(new Point(0, 0));
                    }
                    else if (VScrollBarValue < MyCache.lastSelectedVScrollValue)
                    {
                        MyCache.startP = this.radGridView.PointToScreen(new Point(0, this.radGridView.Height - this.radGridView.TableElement.RowHeight));
                    }
                    else
                    {
                        Point pInParent = this.radGridView.Location;
                        int x = this.radGridView.PointToScreen(pInParent).X;
                        MyCache.startP = new Point(x, mouseClickY);
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 下载图标动画弹出框
        /// </summary>
        private void ShowDownloadImage()
        {
            int fileIcon = 0;
            bool isFileRoot = false;
            // The three root views pass true for the root flag when the icon is chosen.
            if (this._selType == AllViewType.File_PDoc || this._selType == AllViewType.File_POwnerDoc || this._selType == AllViewType.File_PShareToMeDoc)
            {
                isFileRoot = true;
            }
            // A single tagged selection animates its own icon. Any other selection uses the
            // generic folder icon.
            if (radGridView.SelectedRows.Count == 1 && radGridView.SelectedRows[0].Tag != null)
            {
                FileEntity doc2 = radGridView.SelectedRows[0].Tag as FileEntity;
                string fileExt = Path.GetExtension(doc2.FileName);
                fileIcon = FormHelper.GetImage(doc2.IsFolder, fileExt, doc2.FileLock, isFileRoot, false, false);

            }
            else
            {
                fileIcon = FormHelper.GetImage(true, string.Empty, false, isFileRoot, false, false);
            }
            // Hands the MyCache.transP and MyCache.startP coordinates, with the icon path, to a
            // modal FrmFileImage.
            Point tempTransP = MyCache.transP;
            int counX = tempTransP.X;
            int counY = tempTransP.Y;

            FrmFileImage frmImg = new FrmFileImage(counX, counY, MyCache.startP.X, MyCache.startP.Y, imgPath + fileIcon + ".png");
            frmImg.ShowDialog();
        }
        #endregion

        #region 文件夹下载
        private void DownLoadFolder(long folderid, FileEntityType filetype, string fileSaveDir, bool isIgnoreSame, bool isinteract, long shareId)
        {
            // Requests pages of 500 at offset page × 500 and stops after a page with fewer than
            // 500 entries. For example, 1200 entries give pages of 500, 500 and 200. Exactly 1000
            // entries need a third request that returns 0.
            int page = 0;
            while (true)
            {
                FilesDTO folderForDown = this._opreatorDoc.GetFiles(folderid, DtoConverter.ToFileType(filetype), 500, page * 500, shareId);

                bool foldeId = false;
                // Ordering by the folder flag puts files (false) before folders (true), so this
                // level's files are queued before any recursion into subfolders.
                foreach (var doc1 in folderForDown.files.OrderBy(o => o.folder))
                {
                    // Rejected names are logged and skipped, so each accepted name adds exactly
                    // one path segment under fileSaveDir.
                    if (!IsPlainEntryName(doc1.fileName))
                    {
                        LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, "文件名包含非法字符:" + doc1.fileName);
                        continue;
                    }
                    if (doc1.folder)
                    {
                        if (folderForDown != null)
                        {
                            // Raises the queue notification at most once per page. It fires before
                            // the first subfolder recursion if the page has any files, tracked by
                            // foldeId, or otherwise after the loop.
                            if (folderForDown.files.Exists(p => !p.folder) && !foldeId)
                            {
                                NotifyAddDownloadTranQueenEvent.Invoke(true);
                                foldeId = true;
                            }
                        }
                        // fileSaveDir is expected to end with a separator, so "C:\Save\" + "sub"
                        // gives "C:\Save\sub\". Subfolders always recurse with true and false for
                        // the two flags.
                        string childSaveDir = fileSaveDir + doc1.fileName + "\\";
                        //递归
                        DownLoadFolder(doc1.fileId, filetype, childSaveDir, true, false, shareId);
                    }
                    else
                    {
                        // Each file becomes a download task into the current directory, carrying
                        // its size, MD5 and share id.
                        this._opreatorDoc.NewDownLoadTask(fileSaveDir, doc1.fileId, doc1.fileSize, doc1.fileName, filetype, doc1.MD5, this.CurrentFolderId, false, shareId);
                    }
                }
                if (folderForDown != null)
                {
                    if (folderForDown.files.Exists(p => !p.folder) && !foldeId)
                    {
                        NotifyAddDownloadTranQueenEvent.Invoke(true);
                    }
                }
                //判断是否加载完
                if (folderForDown.files.Count < 500)
                    break;
                page++;
            }
        }

        /// <summary>
        /// Returns false for null or empty names, for "." and "..", and for any name containing '/'
        /// or '\'. So "a/b" is rejected, while "report.txt" and "..a" pass.
        /// </summary>
        private static bool IsPlainEntryName(string name)
        {
            if (string.IsNullOrEmpty(name) || name == "." || name == "..")
                return false;
            return name.IndexOfAny(new char[] { '\\', '/' }) < 0;
        }
        #endregion
    }
}
