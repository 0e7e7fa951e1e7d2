using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.component.Contorl.CustomControl;
using ixvatro.torvenex.winform.component.Contorl.UserContorl;
using ixvatro.component;
using RestSharp.Extensions;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.core;

namespace ixvatro.torvenex.winform.usercontorl
{
    public partial class GvDocInfo : PelrafenListView
    {
        /// <summary>
        /// 当成员编辑权限的时候，控制stripMenu的图片变化
        /// </summary>
        private void SetOfflineEditButtonState(bool isSelect, Color blackColor, Color glayColor, int fileNum)
        {
            try
            {
                this.btnMoreOpreationWhite.IsEnable = true;        //开启更多的操作按钮
                RemoveClick(btnOfflineEdit, null, MouseOfflineEditFile);

                //先将离线编辑移除绑定事件
                this.MouseOfflineEditFile.Image = global::ixvatro.torvenex.winform.Res.button.cms.offlined_g;
                this.MouseOfflineEditFile.Visible = true;

                this.btnOfflineEdit.Image = global::ixvatro.torvenex.winform.Res.button.normal.offlined_g;
                this.btnOfflineEdit.ForeColor = glayColor;
                this.MouseOfflineEditFile.IsEnable = false;

                if (isSelect && fileNum > 0)
                {
                    if (this.fileWrite && this.uploadFile && this.downLoadFile || this.openFile)
                    {
                        if (!this.isFolder)
                        {
                            if (!this.fileLock)
                            {
                                this.btnOfflineEdit.Click += CMSItem_Click;
                                this.MouseOfflineEditFile.Click += CMSItem_Click;
                                this.MouseOfflineEditFile.IsEnable = true;

                                this.btnOfflineEdit.Image = global::ixvatro.torvenex.winform.Res.button.normal.offlined_d;
                                this.btnOfflineEdit.ForeColor = blackColor;
                                this.MouseOfflineEditFile.Image = global::ixvatro.torvenex.winform.Res.button.cms.offlined_d;
                            }
                            else
                            {
                                this.btnOfflineEdit.Image = global::ixvatro.torvenex.winform.Res.button.normal.offlined_g;
                                this.btnOfflineEdit.ForeColor = glayColor;
                            }
                        }
                        else
                        {
                            this.btnOfflineEdit.Image = global::ixvatro.torvenex.winform.Res.button.normal.offlined_g;
                            this.btnOfflineEdit.ForeColor = glayColor;
                        }
                    }
                    else
                    {
                        this.btnOfflineEdit.Image = global::ixvatro.torvenex.winform.Res.button.normal.offlined_g;
                        this.btnOfflineEdit.ForeColor = glayColor;
                    }
                }
                else
                {
                    this.btnOfflineEdit.Image = global::ixvatro.torvenex.winform.Res.button.normal.offlined_g;
                    this.btnOfflineEdit.ForeColor = glayColor;
                }
            }
            catch (Exception ie)
            {

            }
        }

        /// <summary>
        /// 加载收藏列表
        /// </summary>
        private void LoadRemind()
        {
            this.panelHeader.SuspendLayout();
            this.panelOperationMenu.SuspendLayout();
            int locationX = btnLocationXEx;  //如果有收藏或者是推送类型，则向右偏移
            Graphics grophics = this.btnRemind.CreateGraphics();
            SizeF sf = grophics.MeasureString(CultureHelper.GetValue("Remind"), MyCache.font12);
            if (this._fileType == FileEntityType.FILE)
            {
                if (this.remind)
                {
                    this.btnRemind.Text = CultureHelper.GetValue("CancelCollect");
                    MouseRemind.Text = CultureHelper.GetValue("CancelCollect");
                    sf = grophics.MeasureString(CultureHelper.GetValue("CancelCollect"), MyCache.font12);  //获取是取消收藏获取收藏的长度
                }
                else
                {
                    this.btnRemind.Text = CultureHelper.GetValue("Remind");
                    MouseRemind.Text = CultureHelper.GetValue("Remind");
                    sf = grophics.MeasureString(CultureHelper.GetValue("Remind"), MyCache.font12);
                }
                this.btnRemind.Size = new Size(Convert.ToInt32(sf.Width) + PelrafenHeaderOperationButton.addWidth,
                    PelrafenHeaderOperationButton.btnHeight);
                locationX += this.btnRemind.Width + PelrafenHeaderOperationButton.space;
            }
            else
                if (_selType == AllViewType.File_PShareToMeDoc)
                {
                    this.btnShare.Visible = false;
                }
                else
                {
                    grophics = this.btnShare.CreateGraphics();
                    sf = grophics.MeasureString(CultureHelper.GetValue("Share"), MyCache.font12);
                    this.btnShare.Size = new Size(Convert.ToInt32(sf.Width) + PelrafenHeaderOperationButton.addWidth,
                        PelrafenHeaderOperationButton.btnHeight);
                    locationX += this.btnShare.Width + PelrafenHeaderOperationButton.space;
                }

            //更新链接按钮state
            this.btnLinks.Location = new Point(locationX, this.btnLinks.Location.Y);
            locationX += this.btnLinks.Width + PelrafenHeaderOperationButton.space;
            if (DomainCache.ActivationBossModel)
            {
                this.btnSmash.Location = new Point(locationX, this.btnSmash.Location.Y);
                locationX += this.btnSmash.Width + PelrafenHeaderOperationButton.space;
            }
            //更新更多操作按钮
            this.btnMoreOpreation.Location = new Point(locationX, this.btnMoreOpreation.Location.Y);
            this.panelOperationMenu.ResumeLayout();
            this.panelHeader.ResumeLayout();
        }

        /// <summary>
        /// 清除点击事件
        /// </summary>
        /// <param name="radContorl"></param>
        /// <param name="butContorl"></param>
        /// <param name="menuContorl"></param>
        private void RemoveClick(RadMenuItem radContorl, RadButton butContorl, PelrafenToolStripMenuItemEx menuContorl)
        {
            if (radContorl != null) ((RadMenuItem)radContorl).Click -= CMSItem_Click;
            if (menuContorl != null) menuContorl.Click -= CMSItem_Click;
            if (butContorl != null) ((RadButton)butContorl).Click -= OpreationBtn_Click;
        }

        /// <summary>
        /// 更改权限
        /// </summary>
        /// <param name="isTrue"></param>
        private void loadAllPermission(bool isTrue)
        {
            this.creatFolder = isTrue;
            this.openFile = isTrue;
            this.uploadFile = isTrue;
            this.downLoadFile = isTrue;
            this.fileWrite = isTrue;
            this.fileReName = isTrue;
            this.deleteFile = isTrue;
            this.fileLinks = isTrue;
            this.isShareToMeFile = false;
            this.isShareToMePartenFile = false;
            this.fileLock = isTrue;
            this.remind = isTrue;
            this.isIncludeSystemFile = isTrue;
        }

        /// <summary>
        /// 粘贴菜单状态
        /// </summary>
        /// <param name="fileType"></param>
        private void PasterMenuItemState(FileEntityType fileType)
        {
            string[] fileInfos = MyCache.pasterFileInfo.Split(',');
            MousePaster.Click -= CMSItem_Click;
            if (fileInfos.Length >1 && !IsSearchModel)
            {
                string saveType = fileInfos[3];
                if (saveType == "copy")
                {
                    if (fileType == FileEntityType.FILE)
                    {
                        if (this.CurrentFolderId > 0)
                        {
                            if (!fileInfos[0].Equals(this.CurrentFolderId.ToString()))
                            {
                                MousePaster.Visible = true;
                                MousePaster.Click += CMSItem_Click;
                            }
                            else
                            {
                                MousePaster.Visible = false;
                            }
                        }
                        else
                        {
                            MousePaster.Visible = false;
                        }
                    }
                    else
                    {
                        if (!fileInfos[0].Equals(this.CurrentFolderId.ToString()))
                        {
                            MousePaster.Visible = true;
                            MousePaster.Click += CMSItem_Click;
                        }
                        else
                        {
                            MousePaster.Visible = false;
                        }
                    }
                }
                else if (saveType == "Shear")
                {
                    if (fileInfos[2] == DtoConverter.ToFileType(fileType))
                    {
                        if (fileType == FileEntityType.FILE)
                        {
                            if (this.CurrentFolderId > 0)
                            {
                                if (!fileInfos[0].Equals(this.CurrentFolderId.ToString()) &&
                                    this._fromShareId == this._shareId)
                                {
                                    MousePaster.Visible = true;
                                    MousePaster.Click += CMSItem_Click;
                                }
                                else
                                {
                                    MousePaster.Visible = false;
                                }
                            }
                            else
                            {
                                MousePaster.Visible = false;
                            }
                        }
                        else
                        {
                            if (!fileInfos[0].Equals(this.CurrentFolderId.ToString()) &&
                                    this._fromShareId == this._shareId)
                            {
                                MousePaster.Visible = true;
                                MousePaster.Click += CMSItem_Click;
                            }
                            else
                            {
                                MousePaster.Visible = false;
                            }
                        }
                    }
                    else
                    {
                        MousePaster.Visible = false;
                    }
                }
            }
            else
            {
                MousePaster.Visible = false;
            }
        }

        #region 处理事件
        private void RadGridView_SelectionChanged(object sender, EventArgs e)
        {
            mouseClickY = Control.MousePosition.Y;
            if (!_isLoading) GridViewSelectedItems();
        }

        private void PanelShowLoading_MouseUp(object sender, MouseEventArgs e)
        {
            this.radGridView.ClearSelection();
        }

        private void PanelShowAllFile_MouseUp(object sender, MouseEventArgs e)
        {
            this.SuspendLayout();
            _isSearchModel = false;
            _searchKeyFileId = 0;
            this.panelShowAllFile.Visible = false;
            this.radGridView.Rows.Clear();
            this.IsRefresh = true;
            this.ResumeLayout();
        }

        private void RadGridView_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if ((e.Y - 28) > this.radGridView.RowCount * 51)
                {
                    this.radGridView.ClearSelection();
                }
            }
            catch (Exception ie)
            {

            }
        }
        #endregion

        #region 拖拽文件的上传
        private void radGridView_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;
        }

        private void radGridView_DragDrop(object sender, DragEventArgs e)
        {
            string[] strDrag = (string[])e.Data.GetData(DataFormats.FileDrop, true);
            FromDragEvent(strDrag);
        }
        #endregion

        private void radGridView_CellDoubleClick(object sender, GridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex > -1 && isComplate)
                {
                    isComplate = false;
                    DocItemDoubleClick();
                    base.OnDoubleClick(e);
                    isComplate = true;
                }
            }
            catch (Exception ie)
            {
                ErrShowInfo(ie.Message);
                isComplate = true;
            }
        }

        private void radGridView_CellClick(object sender, GridViewCellEventArgs e)
        {
            if (e.RowIndex == -1 && !this.IsSearchModel)
            {
                if (this.radGridView.Columns[e.ColumnIndex].Tag != null)
                {
                    int _sortType = Convert.ToInt32(this.radGridView.Columns[e.ColumnIndex].Tag);
                    if (_sortType > -1 && _searchKeyFileId == 0 && !this.loadDataForMemoryWorker.IsBusy)
                    {
                        if (this.sortValue == 0)
                        {
                            this.sortValue = 1;
                        }
                        else
                        {
                            this.sortValue = 0;
                        }
                        this.sortType = _sortType;
                        if (this.radGridView != null)
                        {
                            this.radGridView.Rows.Clear();
                        }
                        StartWaitingBar();
                        this._pageIndex = 0;
                        this._scrollValue = 0;
                        this._isLastPage = false;
                        this.loadDataForMemoryWorker.RunWorkerAsync(true);
                    }
                }
            }
        }

        public void FromDragEvent(string[] strDrag)
        {
            try
            {
                if (!this._isSearchModel)
                {
                    if ((this.CurrentFolderId != -100 && this._selType == AllViewType.File_NetDiskFileList) ||
                        (this._selType > AllViewType.File_NetDiskFileList))
                    {
                        if (strDrag != null)
                        {
                            this.dragArry = strDrag;
                            MyCache.taskbatch++;
                            uploadWork.RunWorkerAsync();
                        }
                    }
                    else
                    {
                        _opreatorDoc.ShowMsgInfo("InfoRootFolderCantUpload", "Information", true);
                    }
                }
                else
                {
                    _opreatorDoc.ShowMsgInfo("InfoSearchListCantUpload", "Information", true);
                }
            }
            catch (Exception ie)
            {
                ErrShowInfo(ie.Message);
            }
        }

        public override void GridViewSelectedItems()
        {
            List<FileEntity> list = new List<FileEntity>();
            foreach (var item in this.radGridView.SelectedRows)
            {
                if (item.Tag != null)
                {
                    FileEntity file = item.Tag as FileEntity;

                    if (file != null)
                    {
                        list.Add(file);
                    }
                }
            }

            PermissionLoad(list, true);
        }

        /// <summary>
        /// 格式化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radGridView_CellFormatting(object sender, CellFormattingEventArgs e)
        {

            try
            {
                // get the GridView cell element. Note: NOT a cell belonging to the header, footer or filtering row.
                GridDataCellElement cell = e.CellElement as GridDataCellElement;
                GridViewDataRowInfo rowInfo = cell.RowInfo as GridViewDataRowInfo;
                if (e.CellElement.IsSelected)
                {
                    return;
                }
                if (e.CellElement.RowInfo is GridViewFilteringRowInfo)
                {
                    return;
                }

                if (cell != null)
                {
                    if (rowInfo.IsSelected && cell.ColumnInfo.Name == "ImageIco")
                    {
                        FileEntity fileEntity = rowInfo.Tag as FileEntity;
                        tempRowLocation[fileEntity.FileId] = cell.ControlBoundingRectangle;

                        MyCache.lastSelectedVScrollValue = this.radGridView.TableElement.VScrollBar.Value;
                    }
                    cell.DrawFill = false;
                    cell.DrawBorder = true;
                    cell.BorderBoxStyle = BorderBoxStyle.FourBorders;
                    cell.BorderDrawMode = BorderDrawModes.HorizontalOverVertical;

                    cell.ZIndex = 2;
                    // clear child elements on each format event
                    cell.Children.Clear();
                    if (cell.ColumnInfo.Name == "FilePath" || cell.ColumnInfo.Name == "UpdateUser")
                    {
                        if (cell.Value != null)
                        {
                            cell.ToolTipText = cell.Value.ToString();
                        }
                    }

                    if (cell.ColumnInfo.Name == "FileName")
                    {
                        if (cell.Value != null)
                        {
                            cell.ToolTipText = cell.Value.ToString();
                        }
                        cell.Padding = new Padding(0, 8, 0, 0);
                        cell.TextAlignment = ContentAlignment.TopLeft;
                        if (rowInfo.Tag is FileEntity)
                        {
                            FileEntity file = (FileEntity)rowInfo.Tag;
                            UpdateFileNameCell(cell, file);
                        }
                    }
                }
            }
            catch (Exception ie)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, "GvDocInfo_radGridView_CellFormatting", ie.Message);
            }
        }

        /// <summary>
        /// 更新文件名cell
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="file"></param>
        private void UpdateFileNameCell(GridDataCellElement cell, FileEntity file)
        {
            cell.Children.Clear();
            if (cell.Children.Count == 0)
            {
                int tempIndex = 0;
                if (file.Remind)
                {
                    RadLabelElement lblCollect = new RadLabelElement();
                    lblCollect.Name = "lblCollect";
                    lblCollect.Image = global::ixvatro.torvenex.winform.Res.button.normal.m_collect;
                    lblCollect.Margin = new Padding((tempIndex++) * 15, 15, 0, 0);
                    cell.Children.Add(lblCollect);
                    lblCollect.SmoothingMode = SmoothingMode.AntiAlias;
                }
                if (file.LinkDTO != null)
                {
                    if (!string.IsNullOrEmpty(file.LinkDTO.linkId.ToString()))
                    {
                        RadLabelElement lblLinks = new RadLabelElement();
                        lblLinks.Name = "lblLinks";
                        lblLinks.Image = global::ixvatro.torvenex.winform.Res.button.normal.m_links;
                        lblLinks.Margin = new Padding((tempIndex++) * 15, 15, 0, 0);
                        cell.Children.Add(lblLinks);
                        lblLinks.SmoothingMode = SmoothingMode.AntiAlias;
                    }
                }

                if (file.mode == ixvatro.torvenex.domain.model.param.FileModeType.SHARE)
                {
                    RadLabelElement lblShare = new RadLabelElement();
                    lblShare.Name = "lblShare";
                    lblShare.Image = global::ixvatro.torvenex.winform.Res.button.normal.m_share;
                    lblShare.Margin = new Padding((tempIndex++) * 15, 15, 0, 0);
                    cell.Children.Add(lblShare);
                    lblShare.SmoothingMode = SmoothingMode.AntiAlias;
                }
                if (file.mode == ixvatro.torvenex.domain.model.param.FileModeType.SHARETOME)
                {
                    RadLabelElement lblShareToMe = new RadLabelElement();
                    lblShareToMe.Name = "lblShareToMe";
                    lblShareToMe.Image = global::ixvatro.torvenex.winform.Res.button.normal.m_sharetome;
                    lblShareToMe.Margin = new Padding((tempIndex++) * 15, 15, 0, 0);
                    cell.Children.Add(lblShareToMe);
                    lblShareToMe.SmoothingMode = SmoothingMode.AntiAlias;
                }
            }

        }

        private void UpdateRowInfo(FileEntity newFileEntity)
        {
            try
            {
                GridViewRowInfo rowInfo = this.radGridView.Rows.First(
                    t => (((FileEntity)t.Tag).FileId).Equals(newFileEntity.FileId));

                GridDataCellElement cell = null;
                GridRowElement rowElement = this.radGridView.TableElement.GetRowElement(rowInfo);

                int index = rowInfo.Cells["FileName"].ColumnInfo.Index;
                cell = GetCell(rowElement, index);
                UpdateFileNameCell(cell, newFileEntity);
                cell.Value = cell.Value;
            }
            catch (Exception e)
            {

            }
        }

        private GridDataCellElement GetCell(GridRowElement rowElement, int index)
        {
            foreach (GridCellElement cell in rowElement.VisualCells)
            {
                if (cell.ColumnInfo != null && cell.ColumnInfo.Index == index)
                {
                    return cell as GridDataCellElement;
                }
            }
            return null;
        }

        private void LblTags_Click(object sender, EventArgs e)
        {
        }

        private void SetControlStyle()
        {
            ////设置控件的大小
            this.radGridView.Width = this.panelGridViewList.Width+2;
            this.radGridView.Height = this.panelGridViewList.Height+1;

            Point point = new Point(-1, 5);
            this.radGridView.Location = point;

            int width4 = 80;
            int width = 110;
            int width2 = 90;
            int width3 = 130;
            int width5 = 160;

            if (this._isSearchModel)
            {
                this.radGridView.Columns[6].IsVisible = true;

                int width8 = this.Width - width4 - width - width2 - width3 - width5 - 48 + 3;
                this.radGridView.Columns[1].Width = width8 - 15;

                this.radGridView.Columns[2].Width = width;
                this.radGridView.Columns[3].Width = width4;
                this.radGridView.Columns[4].Width = width2;
                this.radGridView.Columns[5].Width = width3;
                this.radGridView.Columns[6].Width = width5;
            }
            else
            {
                this.radGridView.Columns[6].IsVisible = false;
                int showType = 0;
                if (this.radGridView.Columns[2].IsVisible)
                {
                    showType = width;
                }
                int width6 = this.Width - width4 - showType - width2 - width3  - 48 +3;
                this.radGridView.Columns[1].Width = width6 -15;

                this.radGridView.Columns[2].Width = width;
                this.radGridView.Columns[3].Width = width4;
                this.radGridView.Columns[4].Width = width2;
                this.radGridView.Columns[5].Width = width3;
                this.radGridView.Columns[6].Width = 0;
            }

            fileNameWidth = this.radGridView.Columns[1].Width; //保存文件名的原始宽度

            if (this.radGridView.Rows.Count * radGridView.TableElement.RowHeight >= this.radGridView.Height - this.radGridView.TableElement.RowHeight - 20)
            {
                this.radGridView.Columns[1].Width = (fileNameWidth - 15) - 15;
            }

            this.laShowInfo.Location = new Point(this.panelGridViewList.Width / 2 - 50,
               this.panelGridViewList.Height / 2 - 50);
            this.panelShowLoading.Width = this.radGridView.Width - 20;
            this.lblShowLoading.Location =
                new Point(this.panelShowLoading.Width / 2 - 36, this.panelShowLoading.Height / 2 - 15);
            this.picShowLoading.Location = new Point(this.panelShowLoading.Width / 2 - 16, this.panelShowLoading.Height / 2 - 20);
            this.panelShowLoading.Location = new Point(0, this.radGridView.Height - 50);
            this.panelShowAllFile.Width = this.radGridView.Width;
            this.lblShowAllFile.Location = new Point(this.panelShowLoading.Width / 2 - 60, 5);
            this.panelShowAllFile.Location = new Point(0, 75);
        }

        /// <summary>
        /// 加载列表数据
        /// </summary>
        public override void LoadData()
        {
            this.LoadData(true);
        }


        /// <summary>
        /// 加载列表数据
        /// </summary>
        /// <param name="isUploading"></param>
        public override void LoadData(bool isUploading)
        {
            try
            {
                //设置列宽度
                if (this._isInitSort)
                {
                    this._isInitSort = false;
                    sortValue = 0;
                    sortType = 0;
                    SetControlStyle();
                }
                if (_isLoading == false)
                {
                    this._isLoadingData = true;
                    this.isLoadShow = false;
                    this._isLoading = true;
                    this.radGridView.Rows.Clear();
                    this.StartWaitingBar();

                    this._isNeedInitData = false;
                    
                    this._isLastPage = false;

                    this._pageIndex = 0;
                    this._scrollValue = 0;
                    this.laShowInfo.Visible = false;
                    this.searchFilter.InitControlStatus();
                    this.loadDataForMemoryWorker.RunWorkerAsync(isUploading);
                }
            }
            catch (Exception e)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, e.Message);//把错误的信息写入本地日志当中
                MyCache.IsLoadingClose = true;
            }
        }
    }
}
