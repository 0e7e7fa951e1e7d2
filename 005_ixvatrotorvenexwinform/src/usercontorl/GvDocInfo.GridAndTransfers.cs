/*
 * Sets up the document grid, its overlay panels and the localized context-menu items, switches
 * between the grid and a waiting bar while loading, and starts download and upload transfers.
 * InitGridView builds the columns and attaches the grid handlers. The Paint handler swaps in the
 * row rectangles gathered since the last paint. A download run takes a new batch number, records
 * it in downbatch and calls DownloadFile. DownloadFile queues a task for each selected row, then
 * raises the queue and completion events and removes the batch. An upload run passes the stored
 * drag paths to LoadFileOrFolderPath, which adds the tasks under the current folder and commits
 * the upload task list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;
using Telerik.WinControls.Data;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;
using WebSocket4Net;
using System.Threading;
using System.Collections.Concurrent;
using ixvatro.component;
using ixvatro.torvenex.domain.model.dto;

namespace ixvatro.torvenex.winform.usercontorl
{
    public partial class GvDocInfo
    {
        /// <summary>
        /// Each menu item gets the same setup: an image, a control Name, a string Tag that differs
        /// per item, a localized label, the shared 12-pixel font and the shared gray fore color.
        /// </summary>
        private void InitDropDownBtnItem(int btnLocationY)
        {
            this.btnApprove.Image = ixvatro.torvenex.winform.Res.button.cms.approve_b;
            this.btnApprove.Name = "radMenuItemApprove";
            this.btnApprove.Tag = "Approve";
            this.btnApprove.Text = CultureHelper.GetValue("Approve");
            this.btnApprove.Font = ixvatro.torvenex.winform.component.MyCache.font12;
            this.btnApprove.ForeColor = glayColor;


            this.btnOfflineEdit.Image = ixvatro.torvenex.winform.Res.button.cms.offlined_d;
            this.btnOfflineEdit.Name = "radMenuItemOfflineEdit";
            this.btnOfflineEdit.Tag = "OfflineEditFile";
            this.btnOfflineEdit.Text = CultureHelper.GetValue("OfflineEdit");
            this.btnOfflineEdit.Font = ixvatro.torvenex.winform.component.MyCache.font12;
            this.btnOfflineEdit.ForeColor = glayColor;


            this.radMenuItemLock.Image = ixvatro.torvenex.winform.Res.button.cms.lock_d;
            this.radMenuItemLock.Name = "radMenuItemLock";
            this.radMenuItemLock.Tag = "Lock";
            this.radMenuItemLock.Text = CultureHelper.GetValue("Lock");
            this.radMenuItemLock.Font = ixvatro.torvenex.winform.component.MyCache.font12;
            this.radMenuItemLock.ForeColor = glayColor;

            this.radMenuItemUnLock.Image = ixvatro.torvenex.winform.Res.button.cms.unlock_d;
            this.radMenuItemUnLock.Name = "radMenuItemUnLock";
            this.radMenuItemUnLock.Tag = "UnLock";
            this.radMenuItemUnLock.Text = CultureHelper.GetValue("Unlock");
            this.radMenuItemUnLock.Font = ixvatro.torvenex.winform.component.MyCache.font12;
            this.radMenuItemUnLock.ForeColor = glayColor;

            this.radMenuItemCopyFileTo.Image = ixvatro.torvenex.winform.Res.button.cms.copy_d;
            this.radMenuItemCopyFileTo.Name = "radMenuItemCopyFileTo";
            this.radMenuItemCopyFileTo.Tag = "CopyTo";
            this.radMenuItemCopyFileTo.Text = CultureHelper.GetValue("Copy");
            this.radMenuItemCopyFileTo.ForeColor = glayColor;
            this.radMenuItemCopyFileTo.Font = ixvatro.torvenex.winform.component.MyCache.font12;

            this.radMenuItemMove.Image = ixvatro.torvenex.winform.Res.button.cms.tran_d;
            this.radMenuItemMove.Name = "radMenuItemMove";
            this.radMenuItemMove.Tag = "Move";
            this.radMenuItemMove.Text = CultureHelper.GetValue("Move");
            this.radMenuItemMove.ForeColor = glayColor;
            this.radMenuItemMove.Font = ixvatro.torvenex.winform.component.MyCache.font12;

            this.radMenuItemtag.Image = ixvatro.torvenex.winform.Res.button.cms.tag_g;
            this.radMenuItemtag.Name = "radMenuItemtag";
            this.radMenuItemtag.Tag = "Tag";
            this.radMenuItemtag.Text = CultureHelper.GetValue("Tag");
            this.radMenuItemtag.ForeColor = glayColor;
            this.radMenuItemtag.Font = ixvatro.torvenex.winform.component.MyCache.font12;

            this.radMenuItemReName.Image = ixvatro.torvenex.winform.Res.button.cms.edit_d;
            this.radMenuItemReName.Name = "radMenuItemReName";
            this.radMenuItemReName.Tag = "FileReName";
            this.radMenuItemReName.Text = CultureHelper.GetValue("Rename");
            this.radMenuItemReName.ForeColor = glayColor;
            this.radMenuItemReName.Font = ixvatro.torvenex.winform.component.MyCache.font12;

            this.radMenuItemDelete.Image = ixvatro.torvenex.winform.Res.button.cms.rec_d;
            this.radMenuItemDelete.Name = "radMenuItemDelete";
            this.radMenuItemDelete.Tag = "DeleteFile";
            this.radMenuItemDelete.Text = CultureHelper.GetValue("Delete");;
            this.radMenuItemDelete.ForeColor = glayColor;
            this.radMenuItemDelete.Font = ixvatro.torvenex.winform.component.MyCache.font12;

           
            this.radMenuItemAttribute.Image = ixvatro.torvenex.winform.Res.button.cms.att_d;
            this.radMenuItemAttribute.Name = "radMenuItemAttribute";
            this.radMenuItemAttribute.Tag = "FileAttribute";
            // Trailing spaces are appended to the localized label, so the shown text is longer
            // than the translation alone.
            this.radMenuItemAttribute.Text = CultureHelper.GetValue("Attribute") + "       ";
            this.radMenuItemAttribute.ForeColor = glayColor;
            this.radMenuItemAttribute.Font = ixvatro.torvenex.winform.component.MyCache.font12;
        }

        #region private Method

        /// <summary>
        /// Layout of the list panel is suspended for the whole setup and resumed at the end, so the
        /// column, grid and overlay changes are applied in one layout pass.
        /// </summary>
        private void InitGridView()
        {
            panelGridViewList.SuspendLayout();
            panelGridViewList.Padding = new Padding(0,5,0,0);
            this.radGridView.Name = "gvDoc";
            //Setup columns
            this.gridViewFileImageColumn.HeaderText = string.Empty;
            this.gridViewFileImageColumn.Name = "ImageIco";
            this.gridViewFileImageColumn.Tag = "-1";
            this.gridViewFileImageColumn.Width = 50;
            this.gridViewFileImageColumn.AllowResize = false;
            this.gridViewFileImageColumn.AllowReorder = false;
            //
            this.gridViewFileNameColumn.HeaderText = CultureHelper.GetValue("FileName");
            this.gridViewFileNameColumn.Name = "FileName";
            this.gridViewFileNameColumn.Tag = "0";
            this.gridViewFileNameColumn.AutoEllipsis = true;
            this.gridViewFileNameColumn.TextAlignment = ContentAlignment.MiddleLeft;
            this.gridViewFileNameColumn.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            this.gridViewFileNameColumn.AllowResize = false;
            this.gridViewFileNameColumn.AllowReorder = false;
            //
            this.gridViewFileStatusColumn.HeaderText = CultureHelper.GetValue("Status");
            this.gridViewFileStatusColumn.Name = "FileStatus";
            this.gridViewFileStatusColumn.ReadOnly = true;
            this.gridViewFileStatusColumn.TextAlignment = ContentAlignment.MiddleLeft;
            this.gridViewFileStatusColumn.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            this.gridViewFileStatusColumn.AllowResize = false;
            this.gridViewFileStatusColumn.AllowReorder = false;
            //
            this.gridViewFileSizeColumn.HeaderText = CultureHelper.GetValue("FileSize");
            this.gridViewFileSizeColumn.Name = "FileSize";
            this.gridViewFileSizeColumn.Tag = "1";
            this.gridViewFileSizeColumn.TextAlignment = ContentAlignment.MiddleLeft;
            this.gridViewFileSizeColumn.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            this.gridViewFileSizeColumn.AllowResize = false;
            this.gridViewFileSizeColumn.AllowReorder = false;

            // Only the header text depends on the view: the update-user label for File_MyDoc and
            // the owner-user label for any other view. The column Name stays "UpdateUser" in both
            // cases, so lookups by name don't change.
            this.gridViewFileUpdateUserColumn.HeaderText =(_selType==AllViewType.File_MyDoc)? CultureHelper.GetValue("UpdateUser"): CultureHelper.GetValue("OwnerUser");
            this.gridViewFileUpdateUserColumn.Name = "UpdateUser";
            this.gridViewFileUpdateUserColumn.Tag = "-1";
            this.gridViewFileUpdateUserColumn.ReadOnly = true;
            this.gridViewFileUpdateUserColumn.TextAlignment = ContentAlignment.MiddleLeft;
            this.gridViewFileUpdateUserColumn.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            this.gridViewFileUpdateUserColumn.AllowResize = false;
            this.gridViewFileUpdateUserColumn.AllowReorder = false;
            this.gridViewFileUpdateUserColumn.AutoEllipsis = true;
            //
            this.gridViewFileUpdateDtColumn.HeaderText = CultureHelper.GetValue("UpdateTime");
            this.gridViewFileUpdateDtColumn.Name = "UpdateTime";
            this.gridViewFileUpdateDtColumn.Tag = "2";
            this.gridViewFileUpdateDtColumn.ReadOnly = true;
            this.gridViewFileUpdateDtColumn.TextAlignment = ContentAlignment.MiddleLeft;
            this.gridViewFileUpdateDtColumn.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            this.gridViewFileUpdateDtColumn.AllowResize = false;
            this.gridViewFileUpdateDtColumn.AllowReorder = false;
            // 
            // gridViewFilePathColumn
            // 
            this.gridViewFilePathColumn.HeaderText = CultureHelper.GetValue("FilePath");
            this.gridViewFilePathColumn.Name = "FilePath";
            this.gridViewFilePathColumn.ReadOnly = true;
            this.gridViewFilePathColumn.IsVisible = false;
            this.gridViewFilePathColumn.AutoEllipsis = true;
            this.gridViewFilePathColumn.AllowResize = false;
            // 
            // gridViewFileCollectStatusColumn
            // 
            this.gridViewFileCollectStatusColumn.HeaderText = CultureHelper.GetValue("FileCollectStatus");
            this.gridViewFileCollectStatusColumn.Name = "FileCollectStatus";
            this.gridViewFileCollectStatusColumn.ReadOnly = true;
            this.gridViewFileCollectStatusColumn.IsVisible = false;
            // 
            // gridViewFileLinkStatusColumn
            // 
            this.gridViewFileLinkStatusColumn.HeaderText = CultureHelper.GetValue("FileLinkStatus");
            this.gridViewFileLinkStatusColumn.Name = "FileLinkStatus";
            this.gridViewFileLinkStatusColumn.ReadOnly = true;
            this.gridViewFileLinkStatusColumn.IsVisible = false;
            // 
            // gridViewFileTagColumn
            // 
            this.gridViewFileTagColumn.HeaderText = CultureHelper.GetValue("FileTag");
            this.gridViewFileTagColumn.Name = "FileTag";
            this.gridViewFileTagColumn.ReadOnly = true;
            this.gridViewFileTagColumn.IsVisible = false;
            // 
            // gridViewFileTypeColumn
            // 
            this.gridViewFileTypeColumn.HeaderText = CultureHelper.GetValue("FileContract");
            this.gridViewFileTypeColumn.Name = "FileType";
            this.gridViewFileTypeColumn.ReadOnly = true;
            this.gridViewFileTypeColumn.IsVisible = false;
            // Setup the template
            this.radGridView.MasterTemplate.Columns.AddRange(new GridViewDataColumn[]{
                this.gridViewFileImageColumn,
                this.gridViewFileNameColumn,
                this.gridViewFileStatusColumn,
                this.gridViewFileSizeColumn,
                this.gridViewFileUpdateUserColumn,
                this.gridViewFileUpdateDtColumn,
                this.gridViewFilePathColumn,
                this.gridViewFileCollectStatusColumn,
                this.gridViewFileLinkStatusColumn,
                this.gridViewFileTagColumn,
                this.gridViewFileTypeColumn
            });
            // Filtering is on with custom filtering enabled, but the filter row is hidden. Rows
            // are therefore filtered only through the CustomFiltering handler, not by anything the
            // user types into a filter row.
            this.radGridView.EnableFiltering = true;
            this.radGridView.EnableCustomFiltering = true;
            this.radGridView.MasterTemplate.ShowFilteringRow = false;
            this.radGridView.ShowRowHeaderColumn = false;
            this.radGridView.AllowAddNewRow = false;
            this.radGridView.AllowEditRow = false;
            this.radGridView.AllowRowResize = false;
            this.radGridView.ShowGroupPanel = false;
            this.radGridView.HorizontalScrollState = ScrollState.AlwaysHide;
            // Rows are 51 pixels high and headers 30 pixels. Editing, adding rows, sorting,
            // grouping, cell menus and horizontal scrolling are all off, and multi-row selection
            // is on.
            this.radGridView.TableElement.RowHeight = 51;
            this.radGridView.EnableSorting = false;
            this.radGridView.MultiSelect = true;
            this.radGridView.AllowCellContextMenu = false;
            this.radGridView.AllowColumnHeaderContextMenu = false;
            this.radGridView.AllowDrop = true;
            this.radGridView.AutoScroll = true;
            this.radGridView.ThemeName = "Office2013Light";
            // A right click on the grid opens mouMenuTool, the menu whose items
            // InitDropDownBtnItem prepares.
            this.radGridView.ContextMenuStrip = this.mouMenuTool;
            this.radGridView.Font =new Font("微软雅黑",12,GraphicsUnit.Pixel);
            this.radGridView.ForeColor = Color.FromArgb(102, 102, 102);
            this.radGridView.Paint += new PaintEventHandler(this.radGridView_Paint);
            this.radGridView.CellFormatting += new CellFormattingEventHandler(this.radGridView_CellFormatting);
            this.radGridView.CellClick += new GridViewCellEventHandler(this.radGridView_CellClick);
            this.radGridView.CellDoubleClick += new GridViewCellEventHandler(this.radGridView_CellDoubleClick);
            this.radGridView.MouseUp += new MouseEventHandler(this.RadGridView_MouseUp);
            // In the File_PShareToMeDoc view the drag and custom-filter handlers are not attached.
            // Drops then have no handler here, even though AllowDrop is true, and no custom
            // filtering runs.
            if (_selType != AllViewType.File_PShareToMeDoc)
            {
                this.radGridView.DragDrop += new DragEventHandler(this.radGridView_DragDrop);
                this.radGridView.CustomFiltering += new GridViewCustomFilteringEventHandler(this.radGridView_CustomFiltering);

                this.radGridView.DragEnter += new DragEventHandler(this.radGridView_DragEnter);
            }
            this.radGridView.SelectionChanged += new EventHandler(this.RadGridView_SelectionChanged);
            // Initialize the GridView
            this.radGridView.TableElement.TableHeaderHeight = 30;
            this.radGridView.Click += new EventHandler(this.GvDocInfo_Click);

            this.radGridView.Dock = DockStyle.Fill;

            this.laShowInfo.TabIndex = 0;
            this.laShowInfo.Text = CultureHelper.GetValue("EmptyFolder");
            this.laShowInfo.ForeColor=Color.FromArgb(204,204,204);
            this.laShowInfo.Font = new Font("微软雅黑", 12, GraphicsUnit.Pixel);
            this.laShowInfo.AutoSize = true;
            this.laShowInfo.Visible = false;
            // The empty-folder label is placed from the panel size at this moment. For example, a
            // 600×400 panel gives (600/2−88, 400/2) = (212, 200). The position is not recomputed
            // anywhere in this method.
            this.laShowInfo.Location = new Point(this.panelGridViewList.Width/2-88,panelGridViewList.Height/2);
           
            //
            this.laFileName.Name = "laFileName";
           this.laFileName.Visible = false;
            //
            this.panelShowAllFile.Height = 25;
            this.panelShowAllFile.BackColor = Color.FromArgb(255, 251, 236);
            this.panelShowAllFile.TabIndex = 0;
            this.panelShowAllFile.Visible = false;
            this.panelShowAllFile.MouseUp += new MouseEventHandler(this.PanelShowAllFile_MouseUp);
            //
            this.lblShowAllFile.MouseUp += new MouseEventHandler(this.PanelShowAllFile_MouseUp);
            this.lblShowAllFile.Visible = true;
            this.lblShowAllFile.ImageAlign = ContentAlignment.MiddleLeft;
            this.lblShowAllFile.Image = ixvatro.torvenex.winform.Res.button.normal.Shape;
            this.lblShowAllFile.Name = "lblShowAllFile";
            // The leading spaces leave room for the image, which is aligned middle-left under the
            // start of the text.
            this.lblShowAllFile.Text = "     "+CultureHelper.GetValue("ShowAllOtherFile");
            this.lblShowAllFile.ForeColor = Color.FromArgb(120, 120, 120);
            this.lblShowAllFile.Font = new Font("微软雅黑", 12, GraphicsUnit.Pixel);
            this.lblShowAllFile.AutoSize = true;
            this.panelShowAllFile.Controls.Add(this.lblShowAllFile);
            //
            this.panelShowLoading.Height = 50;
            this.panelShowLoading.BackColor = System.Drawing.Color.White;
            this.panelShowLoading.TabIndex = 0;
            this.panelShowLoading.Visible = false;
            this.panelShowLoading.MouseUp += new MouseEventHandler(this.PanelShowLoading_MouseUp);
            //
            this.lblShowLoading.MouseUp += new MouseEventHandler(this.PanelShowLoading_MouseUp);
           this.lblShowLoading.Visible = false;
           this.lblShowLoading.Text = CultureHelper.GetValue("NotFile");
           this.lblShowLoading.ForeColor = Color.FromArgb(120, 120, 120);
           this.lblShowLoading.Font = new Font("微软雅黑", 12, GraphicsUnit.Pixel);
           this.lblShowLoading.AutoSize = true;
            this.panelShowLoading.Controls.Add(this.lblShowLoading);
            //
            this.picShowLoading.Visible = false;
            this.picShowLoading.Size = new Size(36, 36);
            this.picShowLoading.Image = ixvatro.torvenex.winform.Res.status.loadingRes.loading;
            this.panelShowLoading.Controls.Add(this.picShowLoading);
            //    
            this.panelGridViewList.Controls.Add(this.panelShowAllFile);
            this.panelGridViewList.Controls.Add(this.panelShowLoading);
            this.panelGridViewList.Controls.Add(this.laShowInfo);
            this.panelGridViewList.Controls.Add(this.radGridView);
            this.panelGridViewList.Controls.Add(this.laFileName);
            panelGridViewList.ResumeLayout();
        }

        /// <summary>
        /// When the pending dictionary has entries, it becomes RowLocation and a fresh empty
        /// dictionary takes its place. RowLocation then holds only the rectangles gathered since
        /// the previous paint. If the pending dictionary is null or empty, the earlier RowLocation
        /// is kept.
        /// </summary>
        private void radGridView_Paint(object sender, PaintEventArgs e)
        {
            if (tempRowLocation != null && tempRowLocation.Count > 0)
            {
                RowLocation = tempRowLocation;
                tempRowLocation = new Dictionary<long, Rectangle>();
            }
           
        }

        /// <summary>
        /// Records the mouse's screen Y coordinate at the moment the grid is clicked. Any exception
        /// is swallowed, so a failed read leaves mouseClickY unchanged.
        /// </summary>
        private void GvDocInfo_Click(object sender, EventArgs e)
        {
            try
            {
                mouseClickY = MousePosition.Y;
            }
            catch (Exception)
            {

            }
        }
        #region Register Event
        /// <summary>
        /// Attaches the same four grid handlers that UnRegisterEvent detaches. Each += adds one
        /// more subscription, so a handler registered twice runs twice per event. Calls must be
        /// balanced with UnRegisterEvent.
        /// </summary>
        private  void RegisterEvent()
       {
           this.radGridView.CellFormatting += new CellFormattingEventHandler(this.radGridView_CellFormatting);
           this.radGridView.DragDrop += new DragEventHandler(this.radGridView_DragDrop);
           this.radGridView.CustomFiltering += new GridViewCustomFilteringEventHandler(this.radGridView_CustomFiltering);
           this.radGridView.DragEnter += new DragEventHandler(this.radGridView_DragEnter);

       }


        /// <summary>
        /// Removing with a new delegate works because delegates compare equal when they share the
        /// same target and method. Removing one that isn't attached does nothing.
        /// </summary>
        private  void UnRegisterEvent()
        {
            this.radGridView.CellFormatting -= new CellFormattingEventHandler(this.radGridView_CellFormatting);
            this.radGridView.DragDrop -= new DragEventHandler(this.radGridView_DragDrop);
            this.radGridView.CustomFiltering -= new GridViewCustomFilteringEventHandler(this.radGridView_CustomFiltering);
            this.radGridView.DragEnter -= new DragEventHandler(this.radGridView_DragEnter);
            
        }
        
        #endregion

        /// <summary>
        /// The isLoading guard makes repeated calls do nothing until StopWaitingBar clears it. The
        /// grid, header and search filter are hidden while the waiting bar animates.
        /// </summary>
        public void StartWaitingBar()
        {
            if (!isLoading)
            {
                isLoading = true;
                this.SuspendLayout();
                this.radGridView.Visible = false;
                this.panelHeader.Visible = false;
                this.panelSearchFilter.Visible = false;
                this.waitingBar.Visible = true;
                this.waitingBar.StartWaiting();
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Clears both loading flags whether or not StartWaitingBar ran, and always shows the grid
        /// and header again. The search filter panel comes back only when _isSearchModel is true.
        /// </summary>
        public void StopWaitingBar()
        {
            this.isLoading = false;
            this._isLoading = false;
            this.SuspendLayout();
          
                this.waitingBar.Visible = false;
                this.waitingBar.StopWaiting();
            this.radGridView.Visible = true;
            this.panelHeader.Visible = true;
            if (_isSearchModel)
            {
                this.panelSearchFilter.Visible = true;
            }
            else
            {
                this.panelSearchFilter.Visible = false;
            }
            this.ResumeLayout();
        }


        private void DownLoadWork_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Closes frmloding on the UI thread and clears the field. From another thread, the close
        /// is queued with BeginInvoke and the method returns before it happens. The null check
        /// inside the lambda covers the field being cleared before the queued call runs.
        /// </summary>
        private void FrmlodingClose()
        {
            if (!InvokeRequired)
            {
                if (frmloding != null)
                {
                    frmloding.Close();
                    frmloding = null;
                }
            }
            else
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    if (frmloding != null)
                    {
                        frmloding.Close();
                        frmloding = null;
                    }
                }));
            }

        }


        /// <summary>
        /// Each run takes the next batch number and records it in downbatch before signalling that
        /// tasks are being added. For example, a first run turns idownbatch from 0 to 1 and
        /// downbatch becomes {1:1}. The 50 ms sleep runs only after DownloadFile returns.
        /// </summary>
        private void DownLoadWork_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            idownbatch++;
            downbatch.Add(idownbatch, idownbatch);
            NotifyDownloadAddTaskQueenEvent.Invoke(true);
            DownloadFile(idownbatch);
            System.Threading.Thread.Sleep(50);
        }

        /// <summary>
        /// Downloads the grid's currently selected rows under batch ibatch. A file row becomes a
        /// single download task, a folder row becomes a folder download, and the batch is removed
        /// at the end.
        /// </summary>
        private void DownloadFile(long ibatch)
        {
            // While IsLoadCompleteDownTask is false, the user sees the transfer-waiting message
            // and nothing is queued. This return happens before the batch is removed from
            // downbatch.
            if (!IsLoadCompleteDownTask)
            {
                _opreatorDoc.ShowMsgInfo(string.Format(CultureHelper.GetValue("InfoTransferWatting"), CultureHelper.GetValue("Download")), "Information", false);
                return;
            }
            //下载选中项目
            bool bFlag = true;
            // An empty save root queues nothing, yet the notifications and the batch removal below
            // still run.
            if (!string.IsNullOrEmpty(MyCache.tmpLoginUser.LocaDownFileSaveRoot))
            {
                if (this.radGridView.SelectedRows.Count > 0)
                {
                    for (int i = 0; i < this.radGridView.SelectedRows.Count; i++)
                    {
                        // When MyCache.isDownDelete is set, the loop stops at the current row.
                        // Rows handled earlier in this loop keep their queued tasks.
                        if (MyCache.isDownDelete) { break; }
                        if (this.radGridView.SelectedRows[i].Tag != null)
                        {
                            FileEntity fileInfo = this.radGridView.SelectedRows[i].Tag as FileEntity;
                            string newdownpath = MyCache.tmpLoginUser.LocaDownFileSaveRoot;
                            // When CurrentFolderId is −100, each row uses its own shareId.
                            // Otherwise every row uses the control's _shareId.
                            long tempfolderid = CurrentFolderId == -100L ? fileInfo.shareId : _shareId;
                            if (!fileInfo.IsFolder)
                            {
                                // A file is saved directly under the root followed by a backslash,
                                // with its id, size, name, type and Md5 passed on for the task.
                                _opreatorDoc.NewDownLoadTask(newdownpath + "\\", fileInfo.FileId, fileInfo.FileSize, fileInfo.FileName, fileInfo.FileType, fileInfo.Md5, CurrentFolderId, false, tempfolderid);
                            }
                            else
                            {
                                // A folder gets a local path of root + "\" + name + "\". For
                                // example, root D:\Down and folder Docs give D:\Down\Docs\.
                                string parentPath = newdownpath + "\\" + fileInfo.FileName + "\\";
                                // Folders with a positive FileSize go through DownLoadFolder. A
                                // zero-size folder is added as one normal download task instead.
                                if (fileInfo.FileSize > 0)
                                {
                                    DownLoadFolder(fileInfo.FileId, fileInfo.FileType, parentPath, true, false, tempfolderid);
                                }
                                else
                                {
                                    _fileTsTask.AddNormalDownloadTask(parentPath, fileInfo.FileId, fileInfo.FileSize, fileInfo.FileName, fileInfo.FileType, fileInfo.ParentFolderId, "", false, tempfolderid, true);
                                }
                            }
                        }
                    }
                }
            }
            if (bFlag)
            {
                // These events are invoked without null checks, so each must have a subscriber;
                // calling Invoke on a null delegate throws. The download stop flag is reset before
                // the completion event is raised.
                NotifyAddDownloadTranQueenEvent.Invoke(true);

                MyCache.downloadStop = false;
                this.IsLoadCompleteDownTask = false;
                this.IsLoadCompleteDownTask = true;
                TransmissionTaskCompleteEvent.Invoke(2, false);
            }
            // The "adding tasks" signal is cleared only when no batch is left. With batches 1 and
            // 2 running, finishing batch 1 leaves the count at 1, and the false signal comes only
            // after batch 2 is removed.
            downbatch.Remove(ibatch);
            if (downbatch.Count == 0)
            {
                NotifyDownloadAddTaskQueenEvent.Invoke(false);

            }
        }


        private void UploadWork_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Reads dragArry, _fileType, _isRepaire and MyCache.taskbatch, which must be set before
        /// the run starts. A null dragArry skips the upload but still sleeps 50 ms.
        /// </summary>
        private void UploadWork_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if (dragArry != null)
            {
                LoadFileOrFolderPath(dragArry, _fileType, _isRepaire, MyCache.taskbatch);
            }
            System.Threading.Thread.Sleep(50);
        }

        /// <summary>
        /// 加载文件或文件夹路径（拖动或按钮上传时）
        /// </summary>
        /// <param name="pathObj"></param>
        /// <param name="fileType"></param>
        /// <param name="isRepaire"></param>
        /// <param name="batch">任务名字</param>
        public void LoadFileOrFolderPath(object pathObj, FileEntityType fileType, bool isRepaire, int batch)
        {
            // pathObj is cast with as, so anything other than a string[] reaches AddUploadTask as
            // null. Any exception is shown to the user and logged with the user name and module
            // name, and the rest of the steps in the try block are skipped.
            try
            {
                string[] pathList = (pathObj as string[]);
                    long folderId = this.CurrentFolderId;
                    
                        // A fresh long task id is generated from a GUID for each call. The tasks
                        // go into the current folder under the control's _shareId.
                        long tmpTaskId = TaskEntity.TaskIdGen.GuidToLongID();
                        _opreatorDoc.AddUploadTask(pathList, folderId, "", fileType, isRepaire, batch, tmpTaskId,_shareId);
                // The commit comes after AddUploadTask so that it includes the tasks just added,
                // and the upload queue event is raised only after both steps succeed.
                MyCache.GetUploadTasks().Commit(false);
                NotifyAddUploadTranQueenEvent.Invoke(true);
            }
            catch (Exception ex)
            {

                ErrShowInfo(ex.Message);
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, ex.Message);
            }
        }
        #endregion
    }
}
