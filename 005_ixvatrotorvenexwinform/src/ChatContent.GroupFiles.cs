/*
 * Builds and drives the file lists of a discussion group inside the chat window, using Telerik
 * RadGridView grids whose rows describe files held in the MyCache group record. LoadGroupFileList
 * creates a grid with fixed columns and fills it once. searchGroupFile rebuilds the grid stored in
 * radGroupFileList, filtered by a search key, and refreshes the file-count label. Each row's state
 * (open, download or in progress) comes from MyCache download history, active tasks and whether
 * the file is on local disk. Cell clicks then open, download or delete a file by column index.
 * Double clicks build a viewer URL from DomainCache values and hand it to the shell.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.core;
using ixvatro.torvenex.repository.model;
using System.Drawing;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.winform.component.skin;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.domain.model.status;
using ixvatro.component;
using Image = System.Drawing.Image;
using Point = System.Drawing.Point;

namespace ixvatro.torvenex.winform
{
    public partial class ChatContent : RadSkinMain
    {
        /// <summary>
        /// Toggles the download-history drop-down of a chat panel, reached as the clicked label's
        /// great-grandparent. When the panel is shown, the first grid inside it is refilled from
        /// the current group's download history.
        /// </summary>
        private void LadownTask_Click(object sender, System.EventArgs e)
        {
            var panel = (sender as Label).Parent.Parent.Parent as Panel;
            foreach (var item in panel.Controls)
            {
                if (item is Panel)
                {
                    var tmp = item as Panel;
                    if (tmp.Name == "downPan")
                    {
                        tmp.TabIndex = 1;
                        tmp.Visible = !tmp.Visible;
                        // Pins the drop-down 20 pixels in from the parent's right edge and 30
                        // pixels down. For a 600-wide panel and a 300-wide drop-down, X is 280.
                        tmp.Location = new Point(panel.Width - tmp.Width - 20, 30);
                        if (tmp.Visible)
                        {
                            foreach (var childItem in tmp.Controls)
                            {
                                if (childItem is RadGridView)
                                {
                                    var gridView = childItem as RadGridView;
                                    // BeginUpdate pauses grid layout while every row is rebuilt,
                                    // and the finally block makes sure EndUpdate still runs if a
                                    // history lookup or image load throws.
                                    gridView.BeginUpdate();
                                    try
                                    {
                                    // History entries store only a file name, so each full local
                                    // path is built as the user's download root plus that name.
                                    string downPath = MyCache.tmpLoginUser.LocaDownFileSaveRoot + "\\";
                                    List<TaskEntity> downlist = MyCache.GetDownTasks().GetGroupHistoryByFileIdList(CurrentUser.UserId);
                                    if (downlist != null)
                                    {
                                        // Rows are cleared only when a history list exists, so a
                                        // null result leaves the previous rows in place.
                                        gridView.Rows.Clear();
                                        int j = 0;
                                        foreach (var histroyItem in downlist)
                                        {
                                            // AddNew appends one empty row at the end, so the
                                            // count taken before the call is that new row's index.
                                            int currIndex = gridView.Rows.Count;
                                            gridView.Rows.AddNew();
                                            // FormHelper.GetImage maps the file extension to an
                                            // icon number, which picks a PNG in imgPath by that
                                            // number.
                                            int img = FormHelper.GetImage(false,
                                                Path.GetExtension(histroyItem.FileName), false, false, false, false);
                                            gridView.Rows[currIndex].Cells["fileImg"].Value =
                                                Image.FromFile(imgPath + img + ".png");
                                            gridView.Rows[currIndex].Cells["fileName"].Value = histroyItem.FileName;
                                            gridView.Rows[currIndex].Cells["fileSize"].Value =
                                                FileSize.Format(histroyItem.FileSize);
                                            gridView.Rows[currIndex].Cells["fileOpen"].Value =
                                                ixvatro.torvenex.winform.Res.button.normal.opGroupFile;
                                            // The hidden path is kept per row so later code can
                                            // find the downloaded file without rebuilding the
                                            // path.
                                            gridView.Rows[currIndex].Cells["filePath"].Value = downPath + histroyItem.FileName;
                                            j++;
                                        }

                                        // j ends equal to the number of history rows, so with
                                        // seven or more rows the name column is set to 210 pixels.
                                        if (j >= 7)
                                        {
                                            gridView.Columns[1].Width = 210;
                                        }
                                    }

                                    }
                                    finally
                                    {
                                        gridView.EndUpdate();
                                    }
                                    // Only the first grid inside the drop-down is filled.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void Search_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Only the Enter key, which arrives as a carriage return, starts a search. Other
                // keys pass through unchanged.
                if (e.KeyChar == '\r')
                {
                    Panel panel = (sender as TextBox).Parent as Panel;
                    SearchFile(panel);
                }
            }
            catch (Exception ex)
            {
                // Any search error is logged and swallowed, so typing in the box never raises an
                // error to the user.
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "ChatContent_Search_KeyPress", "群组文件搜索异常:" + ex.Message);
            }
        }

        /// <summary>
        /// Runs the same search as pressing Enter, reading the text box that shares the icon's
        /// parent panel.
        /// </summary>
        private void Getpic_Click(object sender, EventArgs e)
        {
            try
            {
                Panel panel = (sender as PictureBox).Parent as Panel;
                SearchFile(panel);
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "ChatContent_Getpic_Click", "群组文件搜索异常:" + ex.Message);
            }
        }

        /// <summary>
        /// Takes the text of the first TextBox found in the panel and searches the current group's
        /// files with it. A panel with no TextBox does nothing.
        /// </summary>
        private void SearchFile(Panel sarachPan)
        {
            string searchKey = string.Empty;
            foreach (Control item in sarachPan.Controls)
            {
                if (item is TextBox)
                {
                    searchKey = (item as TextBox).Text;
                    searchGroupFile(searchKey, sarachPan, CurrentUser.UserId);
                    return;
                }
            }
        }

        /// <summary>
        /// 搜索讨论组文件
        /// </summary>
        /// <param name="searchKey"></param>
        /// <param name="sarachPan"></param>
        private void searchGroupFile(string searchKey, Panel sarachPan, long groupId)
        {

            // Nothing happens until at least one grid has been registered in radGroupFileList. The
            // lookup by groupId then expects that group's grid to be present.
            if (radGroupFileList.Count > 0)
            {
                RadGridView list = radGroupFileList[groupId];
                list.BeginUpdate();
                try
                {
                list.Rows.Clear();
                // Rows are rebuilt from the cached group record, not from the grid, so a filter
                // always starts from the full cached file list.
                GroupEntity gr = MyCache.GetDiscussionGroupRecore().GetGroupEntityById(groupId);
                List<FileEntity> files = null;
                if (!string.IsNullOrEmpty(searchKey))
                {
                    // The match is a case-sensitive substring test on the file name: key "rep"
                    // finds "report.doc" but not "Report.doc". An empty or null key lists every
                    // file.
                    files = gr.groupFileList.FindAll(o => o.FileName.Contains(searchKey));
                }
                else
                {
                    files = gr.groupFileList;
                }

                foreach (var fileItem in files)
                {
                    int rowIndex = list.Rows.Count;
                    list.Rows.AddNew();
                    // State rules per file: a history entry whose file exists locally gives
                    // Complete, the open icon and a stored path. A history entry whose file is
                    // gone gives Cancel and the download icon. No history but an active download
                    // task gives InProgress. Otherwise the state is Cancel.
                    TaskEntity taskEntity = MyCache.GetDownTasks().GetGroupHistoryByFileId(fileItem.FileId, gr.groupId);
                    if (taskEntity != null)
                    {
                        string downPath = MyCache.tmpLoginUser.LocaDownFileSaveRoot + "\\";
                        if (File.Exists(downPath + taskEntity.FileName))
                        {
                            list.Rows[rowIndex].Cells["fileDown"].Value =
                                    ixvatro.torvenex.winform.Res.button.normal.opGroupFile;
                            // The status cell holds the TaskStatus value itself. The click handler
                            // later switches on its ToString name, so the enum member names must
                            // stay in step with those string cases.
                            list.Rows[rowIndex].Cells["fileStatus"].Value = TaskStatus.Complete;
                            list.Rows[rowIndex].Cells["filePath"].Value = downPath + taskEntity.FileName;
                        }
                        else
                        {
                            list.Rows[rowIndex].Cells["fileDown"].Value =
                               ixvatro.torvenex.winform.Res.button.normal.downloadGroupFile;
                            list.Rows[rowIndex].Cells["fileStatus"].Value = TaskStatus.Cancel;
                        }
                    }
                    else
                    {
                        TaskEntity taskDowning = MyCache.GetDownTasks().GetTaskByGropIDAndFileId(gr.groupId, fileItem.FileId);
                        list.Rows[rowIndex].Cells["fileDown"].Value =
                                ixvatro.torvenex.winform.Res.button.normal.downloadGroupFile;
                        if (taskDowning != null)
                        {
                            list.Rows[rowIndex].Cells["fileStatus"].Value = TaskStatus.InProgress;
                        }
                        else
                        {
                            list.Rows[rowIndex].Cells["fileStatus"].Value = TaskStatus.Cancel;
                        }
                    }
                    list.Rows[rowIndex].Cells["fileDelete"].Value =
                               ixvatro.torvenex.winform.Res.button.normal.deleteGroupFile;


                    int img = FormHelper.GetImage(false,
                        Path.GetExtension(fileItem.FileName), false, false, false, false);
                    list.Rows[rowIndex].Cells["fileIma"].Value =
                        Image.FromFile(imgPath + img + ".png");
                    list.Rows[rowIndex].Cells["fileName"].Value = fileItem.FileName;
                    list.Rows[rowIndex].Cells["fileSize"].Value = FileSize.Format(fileItem.FileSize);
                    list.Rows[rowIndex].Cells["sendName"].Value = fileItem.CreaterName;
                    list.Rows[rowIndex].Cells["sendTime"].Value = fileItem.CreateTime.ToString("yyyy-MM-dd");
                    // The row Tag carries the FileId, which the click and double-click handlers
                    // read back to find the file again.
                    list.Rows[rowIndex].Tag = fileItem.FileId;
                }

                // Stores the rebuilt grid back in the dictionary under the current chat's UserId
                // key.
                radGroupFileList[CurrentUser.UserId] = list;
                }
                finally
                {
                    list.EndUpdate();
                }
                Control[] lbs = null;
                // When the group id is the current chat's id, the count label is searched across
                // this whole form. Otherwise it is searched in that group's panel from panelDic.
                // Only a Label match is updated.
                if (CurrentUser.UserId == groupId)
                {
                    lbs = this.Controls.Find("showFileCount", true);
                }
                else
                {
                    lbs = panelDic[groupId].Controls.Find("showFileCount", true);
                }
                if (lbs != null && lbs.Length > 0)
                {
                    if (lbs[0] is Label)
                    {
                        (lbs[0] as Label).Text = string.Format(CultureHelper.GetValue("FileCount"), list.RowCount);
                    }
                }
            }
        }

        /// <summary>
        /// Acts as a placeholder clear: if the box still shows the localized "Search" text when
        /// clicked, it is emptied so the user can type.
        /// </summary>
        private void Search_Click(object sender, EventArgs e)
        {
            TextBox t = sender as TextBox;
            if (!string.IsNullOrEmpty(t.Text))
            {
                if (t.Text.Equals(CultureHelper.GetValue("Search")))
                {
                    t.Text = string.Empty;
                }
            }
        }

        #region 添加讨论组文件列表页

        /// <summary>
        /// Creates a fresh, read-only, full-dock grid for one group and fills it from the cached
        /// group record, where the given user's UserId serves as the group id. If filling fails,
        /// the error is logged and the grid is returned with whatever rows were added.
        /// </summary>
        private RadGridView LoadGroupFileList(TempUserClass user)
        {
            RadGridView radGridGroupFileList = new RadGridView();
            radGridGroupFileList.Name = "radGridGroupFileList";
            radGridGroupFileList.AllowDeleteRow = false;
            radGridGroupFileList.ShowGroupPanel = false;
            radGridGroupFileList.HorizontalScrollState =
               Telerik.WinControls.UI.ScrollState.AlwaysHide;
            radGridGroupFileList.AllowAddNewRow = false;
            radGridGroupFileList.TableElement.RowHeight = 50;
            radGridGroupFileList.AllowCellContextMenu = false;
            radGridGroupFileList.AllowColumnHeaderContextMenu = false;
            radGridGroupFileList.ThemeName = "Office2013Light";
            radGridGroupFileList.ShowNoDataText = false;
            radGridGroupFileList.Dock = DockStyle.Fill;
            radGridGroupFileList.ShowRowHeaderColumn = false;

            // Column order matters: the click handler picks actions by index, so fileDown must
            // stay at index 6 and fileDelete at index 7. Inserting or reordering columns would
            // shift those actions.
            GridViewImageColumn colImage = new GridViewImageColumn();
            colImage.FieldName = "fileIma";
            colImage.Name = "fileIma";
            colImage.HeaderText = "";
            colImage.ReadOnly = true;
            colImage.Width = 45;
            radGridGroupFileList.Columns.Add(colImage);

            GridViewTextBoxColumn colName = new GridViewTextBoxColumn();
            colName.FieldName = "fileName";
            colName.Name = "fileName";
            colName.HeaderText = CultureHelper.GetValue("FileName");
            colName.ReadOnly = true;
            colName.Width = 160;
            colName.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            radGridGroupFileList.Columns.Add(colName);

            GridViewTextBoxColumn colAlbum = new GridViewTextBoxColumn();
            colAlbum.FieldName = "fileProgress";
            colAlbum.Name = "fileProgress";
            colAlbum.HeaderText = "";
            colAlbum.ReadOnly = true;
            // The progress column gets a fixed width here but is never filled in this file.
            colAlbum.Width = 80;
            radGridGroupFileList.Columns.Add(colAlbum);


            GridViewTextBoxColumn colDuration = new GridViewTextBoxColumn();
            colDuration.FieldName = "fileSize";
            colDuration.Name = "fileSize";
            colDuration.HeaderText = CultureHelper.GetValue("FileSize");
            colDuration.ReadOnly = true;
            colDuration.TextAlignment = ContentAlignment.MiddleLeft;
            colDuration.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            colDuration.Width = 70;
            radGridGroupFileList.Columns.Add(colDuration);

            GridViewTextBoxColumn colBytesPerSecond = new GridViewTextBoxColumn();
            colBytesPerSecond.FieldName = "sendName";
            colBytesPerSecond.Name = "sendName";
            colBytesPerSecond.HeaderText = CultureHelper.GetValue("SendName");
            colBytesPerSecond.ReadOnly = true;
            colBytesPerSecond.TextAlignment = ContentAlignment.MiddleLeft;
            colBytesPerSecond.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            colBytesPerSecond.Width = 70;
            radGridGroupFileList.Columns.Add(colBytesPerSecond);


            GridViewTextBoxColumn colSize = new GridViewTextBoxColumn();
            colSize.FieldName = "sendTime";
            colSize.Name = "sendTime";
            colSize.HeaderText = CultureHelper.GetValue("SendTime");
            colSize.ReadOnly = true;
            colSize.TextAlignment = ContentAlignment.MiddleLeft;
            colSize.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            colSize.Width = 80;
            radGridGroupFileList.Columns.Add(colSize);


            GridViewImageColumn colDown = new GridViewImageColumn();
            colDown.FieldName = "fileDown";
            colDown.Name = "fileDown";
            colDown.HeaderText = "  ";
            colDown.ReadOnly = true;
            colDown.Width = 30;
            radGridGroupFileList.Columns.Add(colDown);

            GridViewImageColumn colDelete = new GridViewImageColumn();
            colDelete.FieldName = "fileDelete";
            colDelete.Name = "fileDelete";
            colDelete.HeaderText = "  ";
            colDelete.ReadOnly = true;
            colDelete.Width = 30;
            radGridGroupFileList.Columns.Add(colDelete);

            GridViewTextBoxColumn filePath = new GridViewTextBoxColumn();
            filePath.FieldName = "filePath";
            filePath.Name = "filePath";
            filePath.ReadOnly = true;
            // filePath and fileStatus are hidden zero-width data columns. They carry each row's
            // local path and task state for the click handler.
            filePath.Width = 0;
            filePath.IsVisible = false;
            radGridGroupFileList.Columns.Add(filePath);

            GridViewTextBoxColumn fileStatus = new GridViewTextBoxColumn();
            fileStatus.FieldName = "fileStatus";
            fileStatus.Name = "fileStatus";
            fileStatus.ReadOnly = true;
            fileStatus.Width = 0;
            fileStatus.IsVisible = false;
            radGridGroupFileList.Columns.Add(fileStatus);
            // The handlers are attached before the rows are added, so CellFormatting also sees the
            // initial fill.
            radGridGroupFileList.CellFormatting += RadGridGroupFileList_CellFormatting;
            radGridGroupFileList.CellClick += RadGridGroupFileList_CellClick;
            radGridGroupFileList.CellDoubleClick += RadGridGroupFileList_CellDoubleClick;
            radGridGroupFileList.SizeChanged += RadGridGroupFileList_SizeChanged;
            try
            {
                GroupEntity groupEntity = MyCache.GetDiscussionGroupRecore().GetGroupEntityById(user.UserId);
                if (groupEntity.groupFileList != null)
                {
                    foreach (var GroupInfoGroupFilesInfo in groupEntity.groupFileList)
                    {
                        int rowIndex = radGridGroupFileList.Rows.Count;
                        radGridGroupFileList.Rows.AddNew();
                        // Unlike searchGroupFile, this first fill does not look up active
                        // downloads, so a file with no history shows Cancel even if a download is
                        // running.
                        TaskEntity taskEntity = MyCache.GetDownTasks().GetGroupHistoryByFileId(GroupInfoGroupFilesInfo.FileId, groupEntity.groupId);
                        MyCache.GetDownTasks().GetHistoryAll();
                        if (taskEntity != null)
                        {
                            string downPath = MyCache.tmpLoginUser.LocaDownFileSaveRoot + "\\";
                            if (File.Exists(downPath + taskEntity.FileName))
                            {
                                radGridGroupFileList.Rows[rowIndex].Cells["fileDown"].Value =
                                        ixvatro.torvenex.winform.Res.button.normal.opGroupFile;
                                radGridGroupFileList.Rows[rowIndex].Cells["fileStatus"].Value = TaskStatus.Complete;
                                radGridGroupFileList.Rows[rowIndex].Cells["filePath"].Value = downPath + taskEntity.FileName;
                            }
                            else
                            {
                                radGridGroupFileList.Rows[rowIndex].Cells["fileDown"].Value =
                                   ixvatro.torvenex.winform.Res.button.normal.downloadGroupFile;
                                radGridGroupFileList.Rows[rowIndex].Cells["fileStatus"].Value = TaskStatus.Cancel;
                            }
                        }
                        else
                        {
                            radGridGroupFileList.Rows[rowIndex].Cells["fileDown"].Value =
                                    ixvatro.torvenex.winform.Res.button.normal.downloadGroupFile;
                            radGridGroupFileList.Rows[rowIndex].Cells["fileStatus"].Value = TaskStatus.Cancel;
                        }
                        radGridGroupFileList.Rows[rowIndex].Cells["fileDelete"].Value =
                                   ixvatro.torvenex.winform.Res.button.normal.deleteGroupFile;
                     

                        int img = FormHelper.GetImage(false,
                            Path.GetExtension(GroupInfoGroupFilesInfo.FileName), false, false, false, false);
                        radGridGroupFileList.Rows[rowIndex].Cells["fileIma"].Value =
                            Image.FromFile(imgPath + img + ".png");
                        radGridGroupFileList.Rows[rowIndex].Cells["fileName"].Value = GroupInfoGroupFilesInfo.FileName;
                        radGridGroupFileList.Rows[rowIndex].Cells["fileSize"].Value = FileSize.Format(GroupInfoGroupFilesInfo.FileSize);
                        radGridGroupFileList.Rows[rowIndex].Cells["sendName"].Value = GroupInfoGroupFilesInfo.CreaterName;
                        radGridGroupFileList.Rows[rowIndex].Cells["sendTime"].Value = GroupInfoGroupFilesInfo.CreateTime.ToString("yyyy-MM-dd");
                        // The FileId is kept in the row Tag for later clicks, as in
                        // searchGroupFile.
                        radGridGroupFileList.Rows[rowIndex].Tag = GroupInfoGroupFilesInfo.FileId;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "ChatContent_LoadGroupFileList", "加载讨论组文件异常：" + ex.Message);
            }

            return radGridGroupFileList;
        }
        /// <summary>
        /// Opens a preview of the double-clicked row's file, taking the id from the row Tag. Any
        /// failure, including a header row with no Tag, is silently ignored.
        /// </summary>
        private void RadGridGroupFileList_CellDoubleClick(object sender, GridViewCellEventArgs e)
        {
            try
            {
                long fileId = Convert.ToInt64(e.Row.Tag);
                string fileName = (e.Row.Cells["fileName"].Value).ToString();
                PreViewDoc(fileId, CurrentUser.UserId, fileName);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 预览文件
        /// </summary>
        /// <param name="fileId"></param>
        /// <param name="folderId"></param>
        /// <param name="fileName"></param>
        private void PreViewDoc(long fileId, long folderId, string fileName)
        {
            // The extension is taken from the last dot and lowercased, then mapped by
            // FormHelper.GetFilepix to a preview type. An empty result means the type cannot be
            // previewed.
            string filePix = FormHelper.GetFilepix(fileName.Substring(fileName.LastIndexOf('.')).ToLower());
            if (!string.IsNullOrEmpty(filePix))
            {
                string url = string.Empty;
                // PDFs take a separate route: PreviewDocCheck is called first, and its result
                // fills the URL's file parameter. Every other previewable type goes to the general
                // viewer with the preview type in its fp parameter.
                if (filePix.Equals("pdf"))
                {
                    string previewDoc = _opreatorDoc.PreviewDocCheck(fileId, folderId, DtoConverter.ToFileType(ixvatro.torvenex.repository.model.FileEntityType.ENTGROUP), 0);
                    // Both URLs carry the enterprise and user ids, folder and file ids, the group
                    // file type, the boss-mode flag, the login token and account, and the web
                    // language, all taken from DomainCache and CultureHelper. The sid value is
                    // fixed at 0.
                    url =
                        string.Format(
                            "{0}/os/pdfviewer.html?ei={1}&ui={2}&pi={3}&fi={4}&boss={5}&ft={6}&sk=&fp=pdf&file={7}&ut={8}&sid={9}&lang={10}&ua={11}",
                            DomainCache.ServerHomeURL, DomainCache.UserInfo.entId, DomainCache.UserInfo.userId, folderId, fileId
                            , DomainCache.ActivationBossModel.ToString().ToLower(), DtoConverter.ToFileType(ixvatro.torvenex.repository.model.FileEntityType.ENTGROUP), previewDoc, DomainCache.LogonDTO.ut, 0
                            , CultureHelper.langWeb, DomainCache.LogonDTO.account);
                }
                else
                {
                    url =
                       string.Format("{0}/os/fileviewer.html?ei={1}&fi={2}&pi={3}&lf=true&boss={4}&ui={5}&ft={6}&fp={7}&ut={8}&sid={9}&lang={10}&ua={11}", DomainCache.ServerHomeURL, DomainCache.UserInfo.entId, fileId, folderId, DomainCache.ActivationBossModel.ToString().ToLower(), DomainCache.UserInfo.userId, DtoConverter.ToFileType(ixvatro.torvenex.repository.model.FileEntityType.ENTGROUP), filePix, DomainCache.LogonDTO.ut, 0, CultureHelper.langWeb, DomainCache.LogonDTO.account);
                }
                OpenPelrafenApp(url);
            }
            else
            {
                _opreatorDoc.ShowMsgInfo("InfoCantPreview", "Information", true);
            }
        }
        /// <summary>
        /// 打开oatos应用
        /// </summary>
        /// <param name="url"></param>
        private void OpenPelrafenApp(string url)
        {

            // Process.Start with a URL hands it to the shell, so the page opens in the system's
            // default handler rather than inside this application.
            Process.Start(url);
        }

        #region 讨论组文件列表事件
        /// <summary>
        /// Keeps the name column filling the spare width. The other visible columns add up to 405
        /// pixels (45+80+70+70+80+30+30), and 415 leaves 10 more, so a 600-pixel grid gets a
        /// 185-pixel name column.
        /// </summary>
        private void RadGridGroupFileList_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                RadGridView list = (RadGridView)sender;
                list.Columns[1].Width = list.Width - 415;

            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "ChatContent_RadGridGroupFileList_SizeChanged", "控件大小改变事件异常：" + ex.Message);
            }
        }
        /// <summary>
        /// Acts on clicks in the action columns: index 6 opens or downloads the file, depending on
        /// the hidden status, and index 7 deletes it after confirmation. Clicks on other columns do
        /// nothing.
        /// </summary>
        private void RadGridGroupFileList_CellClick(object sender, GridViewCellEventArgs e)
        {
            try
            {
                long fileId = Convert.ToInt64(e.Row.Tag);
                // The current chat's UserId serves as the group id, matching the key under which
                // this group's grid is stored.
                GroupEntity groupEntity = MyCache.GetDiscussionGroupRecore().GetGroupEntityById(CurrentUser.UserId);
                int currColumn = e.ColumnIndex;
                switch (currColumn)
                {
                    case 6:
                        string downPath = MyCache.tmpLoginUser.LocaDownFileSaveRoot + "\\";
                        string fileName = (e.Row.Cells["fileName"].Value).ToString();
                        // The status cell holds a TaskStatus, so ToString gives its member name.
                        // InProgress falls to the default branch, so a second click during a
                        // download does nothing.
                        string status = (e.Row.Cells["fileStatus"].Value).ToString();
                        switch (status)
                        {
                            case "Complete":
                                // A completed file is shown in its download folder rather than
                                // downloaded again.
                                _opreatorDoc.OpenFolder(downPath, downPath + fileName);
                                break;
                            case "Cancel":
                                FileEntity groupInfoGroupFilesInfo = groupEntity.groupFileList.Find(o => o.FileId == fileId);
                                if (groupInfoGroupFilesInfo != null)
                                {
                                    // Path.GetFileName strips any directory part from the stored
                                    // name before it is used as a local file name.
                                    string localName = Path.GetFileName(groupInfoGroupFilesInfo.FileName);
                                    if (string.IsNullOrEmpty(localName))
                                    {
                                        throw new ArgumentException("Invalid file name.");
                                    }
                                    // If a file of that name already exists locally, a numbered
                                    // name is chosen. The new name is written into the cached
                                    // FileEntity, so later lookups in this session see it too.
                                    if (File.Exists(downPath + localName))
                                    {
                                        groupInfoGroupFilesInfo.FileName = GetNewFileName(localName, downPath);
                                        localName = groupInfoGroupFilesInfo.FileName;
                                    }
                                    // Queues the download under the current group, which sends it
                                    // to the download task cache.
                                    DownLoadGroupFile(groupInfoGroupFilesInfo.FileId,
                                        groupInfoGroupFilesInfo.FileSize, localName,
                                        downPath, false, CurrentUser.UserId);
                                }
                                // The row is marked InProgress even when the file was not found in
                                // the cached list and nothing was queued.
                                e.Row.Cells["fileStatus"].Value = TaskStatus.InProgress;
                                break;
                            default:
                                break;
                        }
                        break;
                    case 7:
                        if (_opreatorDoc.ShowMsgBtn("InfoDeleteFile", "Information", true))
                        {
                            //删除讨论组文件
                            var paramDatas = new List<FileParam>();
                            // The delete request holds a single entry naming the file, the group
                            // file type and the group id as its folder.
                            var itemData = new FileParam()
                            {
                                fileId = fileId,
                                type = DtoConverter.ToFileType(ixvatro.torvenex.repository.model.FileEntityType.ENTGROUP),
                                folderId = CurrentUser.UserId
                            };
                            paramDatas.Add(itemData);
                            // The cached group record is changed only after the server call
                            // reports success, so a failed delete leaves the list and the grid as
                            // they were.
                            if (_fileService.DeleteToRecycle(paramDatas, itemData.type, 0))
                            {
                                var gInfoGroupFilesInfo = groupEntity.groupFileList.Find(o => o.FileId == fileId);
                                groupEntity.groupFileList.Remove(gInfoGroupFilesInfo);
                                // Writes the trimmed group record back to the cache so later
                                // rebuilds no longer show the file.
                                MyCache.GetDiscussionGroupRecore().ReplaceDiscussionGroup(groupEntity);

                                e.Row.Delete();
                                // Rebuilds the grid unfiltered from the updated cache, which also
                                // refreshes the file-count label. The panel argument is not read
                                // by searchGroupFile.
                                searchGroupFile(string.Empty, null, CurrentUser.UserId);
                                _opreatorDoc.ShowMsgInfo("DeleteSucceed", "Information", true);
                            }
                            else
                            {
                                _opreatorDoc.ShowMsgInfo("DeleteFailed", "Information", true);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // The exception message is first mapped through ErrInfo. The specific
                // "errorNoPermission" code is replaced with a localized no-permission text, then
                // the result is shown and logged.
                string errInfo = ErrInfo.GetErrInfo(ex.Message);
                string message = ex.Message;
                switch (message)
                {
                    case "errorNoPermission":
                        errInfo = CultureHelper.GetValue("ErrorNoPermissionDeleteGroup");
                        break;
                    default:
                        break;
                }
                _opreatorDoc.ShowMsgInfo(errInfo, "Information", false);
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "ChatContent_RadGridGroupFileList_CellClick", "讨论组文件列表列事件异常：" + ex.Message);
            }
        }


        /// <summary>
        /// 获取不重复的文件名
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="savePath"></param>
        /// <returns></returns>
        private string GetNewFileName(string fileName, string savePath)
        {
            // Returns the first free name of the form name(i).ext in savePath, counting i from 1.
            // If "report.pdf" and "report(1).pdf" exist, it returns "report(2).pdf".
            int i = 1;
            string name = string.Empty;
            string suff = string.Empty;
            // A dot at index 0 is not taken as an extension separator, so ".config" becomes
            // ".config(1)" rather than "(1).config".
            if (fileName.LastIndexOf(".") > 0)
            {
                name = fileName.Substring(0, fileName.LastIndexOf("."));
                suff = fileName.Substring(fileName.LastIndexOf("."));
            }
            else
            {
                name = fileName;
            }

            // The loop only ends when File.Exists finds no file with the candidate name, checking
            // one disk path per step.
            while (true)
            {
                var newName = name + "(" + i + ")" + suff;
                if (!File.Exists(savePath + newName))
                {
                    name = newName;
                    break;
                }
                i++;
            }
            return name;
        }
        /// <summary>
        /// 下载讨论组文件
        /// </summary>
        /// <param name="fileId"></param>
        /// <param name="fileSize"></param>
        /// <param name="fileName"></param>
        /// <param name="path"></param>
        /// <param name="isOpen"></param>
        /// <param name="groupId"></param>
        private void DownLoadGroupFile(long fileId, long fileSize, string fileName, string path, bool isOpen, long groupId)
        {
            // Creates an in-progress download task for the group file and stores it through
            // ReplaceTask. The local name and the server name are the same string.
            TaskEntity task = new TaskEntity();
            task.FileId = fileId;
            task.FileSize = fileSize;
            task.FileName = fileName;
            task.LocalFileName = fileName;
            task.LocalPath = path;
            task.TaskStatus = TaskStatus.InProgress;
            task.TaskType = TaskMode.Download;
            task.IsReceiveFile = true;
            task.FileType = ixvatro.torvenex.repository.model.FileEntityType.ENTGROUP;
            task.GroupId = groupId;
            // Once stored, the task is what searchGroupFile later finds as an active download for
            // this group and file.
            MyCache.GetDownTasks().ReplaceTask(task);
        }
        #endregion
        #endregion
    }
}
