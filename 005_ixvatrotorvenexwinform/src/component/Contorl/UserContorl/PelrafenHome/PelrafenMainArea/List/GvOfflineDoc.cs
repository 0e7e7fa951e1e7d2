/*
 * Shows offline file tasks in a Telerik grid and lets the user re-upload, re-download, delete,
 * refresh or jump to them. LoadData reads the records from MyCache.GetOfflineTaskRecord(), sorts
 * them newest first into the AllTask BindingList and binds that list as the grid's data source, so
 * later edits to AllTask through ReplaceTask, Remove or ResetItem redraw the rows. The toolbar
 * buttons and the context menu both lead into the same RUploadFile, RDownload, DeleteOfflineFile
 * and ToPaths methods. These act on the grid's selected rows and queue new transfers through the
 * shared FileTransmissionTask. Transfer updates come back through
 * NotifyUpdatedOfflineTaskTranQueue, which moves to the UI thread before refreshing or removing
 * the affected row.
 */
using NLog;
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component.Contorl.CustomControl;
using ixvatro.torvenex.winform.core;
using ixvatro.torvenex.winform.usercontorl;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;

#pragma warning disable CS0436,CS0108,CS1591,CS1572,CS1573

namespace ixvatro.torvenex.winform.component.Contorl.UserContorl.PelrafenHome.PelrafenMainArea.List
{
    /// <summary>
    /// Offline task list built on PelrafenListView. It overrides LoadData and
    /// OfflineTransmissionTaskEvent, and raises that event after it queues re-uploads or
    /// re-downloads.
    /// </summary>
    [Serializable]
    public class GvOfflineDoc :  PelrafenListView
    {
        /// <summary>
        /// Module name passed to LogHelper.WriterLog, and used with a suffix in the error logs of
        /// UpdateGridInfo and NotifyUpdatedOfflineTaskTranQueue.
        /// </summary>
        private static string _ModuleName = "GvOfflineDocEx";
        static UserService _service = new UserService();
        /// <summary>
        /// Static helper shared by every instance. It shows message and confirmation dialogs, opens
        /// offline files, unlocks documents and queries file data from the server.
        /// </summary>
        private static BaseOpreator _opreatorDoc = BaseOpreator.CIOpreatorFLogic();
        /// <summary>
        /// Static transfer queue. AddOfflineDownTask and AddOfflineUploadTask return a new
        /// TaskEntity, and that entity takes the old row's place in AllTask.
        /// </summary>
        private static FileTransmissionTask _fileTsTask = FileTransmissionTask.CIFileTransmissionTask();

        /// <summary>
        /// Disposed in Dispose only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// RDownload raises this with DownloadTask and RUploadFile raises it with UploadTask, each
        /// once after its loop over the selected rows.
        /// </summary>
        public override event PelrafenDelegate.NotifyOfflineTransmissionTaskCompleteHandler OfflineTransmissionTaskEvent;

        #region "界面变量"

        /// <summary>
        /// The header panel is docked to the top at 60 pixels and holds panelOperationMenu.
        /// panelGridViewList fills the rest and holds the grid and the empty-list label.
        /// </summary>
        private PelrafenPanel panelHeader = new PelrafenPanel();
        private PelrafenPanel panelOperationMenu = new PelrafenPanel();
        private PelrafenPanel panelGridViewList = new PelrafenPanel();

        /// <summary>
        /// 重新导入按钮
        /// </summary>
        PelrafenHeaderOperationButton btnRUpload = new PelrafenHeaderOperationButton(CultureHelper.GetValue("RUploadOffline"));

        /// <summary>
        /// 删除按钮
        /// </summary>
        PelrafenHeaderOperationButton btnDelete = new PelrafenHeaderOperationButton(CultureHelper.GetValue("DeleteOffline"));
      
        /// <summary>
        /// Message shown in place of rows when there are no offline tasks. LoadData and
        /// UpdateGridInfo show it, and LoadData hides it again when records exist.
        /// </summary>
        private System.Windows.Forms.Label laShowInfo = new PelrafenLabel();

        private Color mouseForeColor = Color.FromArgb(102, 102, 102);

        /// <summary>
        /// Data source of the grid, built in LoadTask. It stays null until LoadData runs.
        /// ReplaceTask, DeleteOfflineFile, UploadFileLogic and UpdatedOfflineTaskTranQueue change
        /// it in place, and the grid follows those changes.
        /// </summary>
        private BindingList<TaskEntity> AllTask;
        private RadGridView radGridView;
        /// <summary>
        /// Right-click menu. It is attached to the grid only when MyCache.isServiceLogin is true at
        /// construction.
        /// </summary>
        private ContextMenuStrip mouMenuTool;

        /// <summary>
        /// Context menu items. Their Tag strings choose the action in CMSItem_Click, and
        /// GridView_MouseUp re-wires their Click handlers on every mouse-up.
        /// </summary>
        PelrafenToolStripMenuItemEx MouseRUpload;
        PelrafenToolStripMenuItemEx MouseRDownload;
        PelrafenToolStripMenuItemEx MouseDelete;
        PelrafenToolStripMenuItemEx MouseToPaths;
        PelrafenToolStripMenuItemEx MouseRefresh;

        #endregion  

        /// <summary>
        /// The order of these calls matters. InitMainControl sets panelOperationMenu.Height before
        /// InitOperationMenu centers the buttons in it. InitRightCMSControl creates mouMenuTool
        /// before InitMasterDataControl hands it to the grid. No data is loaded here; rows appear
        /// only after LoadData.
        /// </summary>
        public GvOfflineDoc()
        {
            InitializeComponent();
            InitMainControl();
            InitOperationMenu();//操作菜单
            InitRightCMSControl();
            InitMasterDataControl();
            // Keeps the grid size and column widths in step with the control on every resize.
            this.SizeChanged += UCSizeChanged;
        }

        #region "界面设置"

        /// <summary>
        /// Docks the outer panels. panelGridViewList is added before panelHeader because WinForms
        /// docks the last-added control first. As a result the header takes the top 60 pixels and
        /// the grid panel fills what remains.
        /// </summary>
        private void InitMainControl()
        {
            this.Dock = DockStyle.Fill;
            //头部

            this.panelHeader.Dock = DockStyle.Top;
            this.panelHeader.Height = 60;

            //操作区   

            this.panelOperationMenu.Dock = DockStyle.Fill;
            // This height drives the vertical centering in InitOperationMenu. The panel itself is
            // docked Fill inside the 60-pixel header.
            this.panelOperationMenu.Height = 60;

            //离线目录列表
            this.panelGridViewList.Dock = DockStyle.Fill;

            this.Controls.Add(this.panelGridViewList);
            this.Controls.Add(this.panelHeader);
        }

        /// <summary>
        /// 操作菜单
        /// </summary>
        private void InitOperationMenu()
        {
            this.SuspendLayout();
            // Centers a 41-pixel row vertically: with the 60-pixel panel, _y = (60 - 41) / 2 = 9.
            // _x starts at 11 and moves on by each button's width plus a 10-pixel gap.
            int _x = 11, _y = (this.panelOperationMenu.Height - 41) / 2;
            // Clearing first keeps a second call from adding the buttons twice.
            panelOperationMenu.Controls.Clear();
            //重新导入
            this.btnRUpload.Tag = "RUpload";
            this.btnRUpload.Image = Res.button.normal.offlineu_d;
            this.btnRUpload.Location = new Point(_x, _y);
            // The toolbar buttons run the same RUploadFile and DeleteOfflineFile paths as the
            // matching context menu items.
            this.btnRUpload.Click += RUpload_Click;
            this.btnRUpload.Name = "btnRUpload";
            _x = _x + this.btnRUpload.Width + 10;

            //删除
            this.btnDelete.Tag = "Delete";
            this.btnDelete.Image = Res.button.normal.delete_d;
            this.btnDelete.Location = new Point(_x, _y);
            this.btnDelete.Click += Delete_Click;
            this.btnDelete.Name = "btnDelete";

            //文件列表
            panelOperationMenu.Controls.Add(this.btnRUpload);
            panelOperationMenu.Controls.Add(this.btnDelete);
            //离线列表  
            panelHeader.Controls.Add(this.panelOperationMenu);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// 右键菜单设置
        /// </summary>
        private void InitRightCMSControl()
        {
            // Builds the five context menu items. Each one starts with CMSItem_Click as its
            // handler, and GridView_MouseUp later replaces that handler according to the
            // selection.
            mouMenuTool = new ContextMenuStrip();
            MouseRUpload = new PelrafenToolStripMenuItemEx();
            MouseRDownload = new PelrafenToolStripMenuItemEx();
            MouseDelete = new PelrafenToolStripMenuItemEx();
            MouseToPaths = new PelrafenToolStripMenuItemEx();
            MouseRefresh = new PelrafenToolStripMenuItemEx();

            this.MouseRefresh.Text = CultureHelper.GetValue("Refresh");
            this.MouseRefresh.Image = Res.button.normal.navrefresh;
            // CMSItem_Click switches on the Tag string, not on the text, so each Tag here must
            // match a case label there character for character.
            this.MouseRefresh.Tag = "Refersh";
            this.MouseRefresh.Click += CMSItem_Click;
            // F5 is the shortcut for refresh, which runs LoadData.
            this.MouseRefresh.ShortcutKeys = Keys.F5;

            this.MouseRUpload.Text = CultureHelper.GetValue("RUploadOffline");
            this.MouseRUpload.Image = Res.button.cms.offlineu_d;
            this.MouseRUpload.Tag = "RUpload";
            this.MouseRUpload.Click += CMSItem_Click;

            this.MouseRDownload.Text = CultureHelper.GetValue("RDownloadOffline");
            this.MouseRDownload.Image = Res.button.cms.offlined_d;
            this.MouseRDownload.Tag = "RDownload";
            this.MouseRDownload.Click += CMSItem_Click;

            this.MouseDelete.Text = CultureHelper.GetValue("DeleteOffline");
            this.MouseDelete.Image = Res.button.cms.rec_d;
            this.MouseDelete.Tag = "DeleteOfflineFile";
            this.MouseDelete.Click += CMSItem_Click;

            this.MouseToPaths.Text = CultureHelper.GetValue("Redirect");
            this.MouseToPaths.Image = Res.button.cms.to_d;
            this.MouseToPaths.Tag = "ToPaths";
            this.MouseToPaths.Click += CMSItem_Click;

            this.mouMenuTool.Items.AddRange(new PelrafenToolStripMenuItemEx[]{
            this.MouseRefresh,
            this.MouseRUpload,
            this.MouseRDownload,
            this.MouseDelete,
            this.MouseToPaths});

        }

        /// <summary>
        /// gridview设置
        /// </summary>
        private void InitMasterDataControl()
        {
            this.Dock = DockStyle.Fill;
            radGridView = new RadGridView();
            radGridView.Name = "gvDoc";
            panelGridViewList.SuspendLayout();
            this.SuspendLayout();
            //样式
            radGridView.ShowRowHeaderColumn = false;
            radGridView.AllowAddNewRow = false;
            radGridView.AllowEditRow = false;
            radGridView.AllowRowResize = false;
            radGridView.EnableSorting = true;
            radGridView.AllowMultiColumnSorting = true;
            radGridView.ShowGroupPanel = false;
            radGridView.AllowDeleteRow = false;
            radGridView.HorizontalScrollState = ScrollState.AlwaysHide;
            // Row height 51 and header height 28 are the same numbers GridView_MouseUp uses to
            // tell whether a click fell below the last row.
            radGridView.TableElement.RowHeight = 51;
            radGridView.MultiSelect = true;
            radGridView.AllowCellContextMenu = false;
            radGridView.AllowColumnHeaderContextMenu = false;
            radGridView.AllowDrop = true;
            this.radGridView.AutoScroll = true;
            radGridView.ThemeName = "Office2013Light";
            radGridView.TableElement.TableHeaderHeight = 28;
            Font font = new Font("微软雅黑", 12f, GraphicsUnit.Pixel);
            radGridView.Font = font;
            radGridView.ForeColor = Color.FromArgb(102, 102, 102);

            this.laShowInfo.TabIndex = 0;
            // Text for the empty state. It stays hidden until LoadData or UpdateGridInfo finds no
            // tasks.
            this.laShowInfo.Text = CultureHelper.GetValue("NotFileEx");
            this.laShowInfo.ForeColor = Color.FromArgb(204, 204, 204);
            this.laShowInfo.Font = new Font("微软雅黑", 12f, GraphicsUnit.Pixel);
            this.laShowInfo.Visible = false;
            this.laShowInfo.AutoSize = true;
            this.panelGridViewList.Controls.Add(this.laShowInfo);
            
            panelGridViewList.Controls.Add(this.radGridView);
            //美化显示
            radGridView.CellFormatting += GridView_CellFormatting;
            // The context menu and its opening handler are attached only if the service login flag
            // is set when the control is built; otherwise the grid has no right-click menu.
            if (MyCache.isServiceLogin)
            {
                radGridView.ContextMenuStrip = this.mouMenuTool;
                radGridView.ContextMenuOpening += GridView_ContextMenuOpening;
            }
            radGridView.DoubleClick += GridView_DoubleClick;
            radGridView.MouseUp += GridView_MouseUp;
            radGridView.SelectionChanged += GridView_SelectionChanged;
            this.panelGridViewList.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion  
        /// <summary>
        /// Sets the MyCache loading flags when the view is within 10 scroll units of the bottom, is
        /// not at the top, and no load is already shown. Example: Maximum 500, LargeChange 100 and
        /// Value 395 give 500 - 495 = 5, so both flags are set. Value 0 never sets them.
        /// </summary>
        void VScrollBar_Scroll(object sender, ScrollEventArgs e)    //滚动中 
        {
            int max = radGridView.TableElement.VScrollBar.Maximum;
            int val = radGridView.TableElement.VScrollBar.Value;
            int large = radGridView.TableElement.VScrollBar.LargeChange;

            if (max - (val + large) <= 10 && val != 0 && !MyCache.isShowLoading)
            {
                MyCache.isShowLoading = true;
                MyCache.IsLoadingClose = true;
            }
        }

        /// <summary>
        /// The toolbar buttons follow the selection, but EnableBtn still keeps them disabled when
        /// the user is not logged in.
        /// </summary>
        void GridView_SelectionChanged(object sender, EventArgs e)
        {
            if (radGridView.SelectedRows.Count > 0)
            {
                EnableBtn(true);
            }
            else
            {
                EnableBtn(false);
            }
        }
        /// <summary>
        /// Rebuilds the context menu state after each mouse-up, so the next right-click matches the
        /// current selection.
        /// </summary>
        private void GridView_MouseUp(object sender, MouseEventArgs e)
        {
            //单元格是否包含鼠标事件  
            if (e.Y - 28 > radGridView.RowCount * 51)
            {
                this.radGridView.ClearSelection();
            }

            try
            {
                // Starts from the all-disabled state with grey icons. Refresh stays enabled
                // whatever the selection.
                this.MouseRUpload.Image = Res.button.cms.offlineu_g;
                this.MouseRDownload.Image = Res.button.cms.offlined_g;
                this.MouseDelete.Image = Res.button.cms.rec_g;
                this.MouseToPaths.Image = Res.button.cms.to_g;
                this.MouseRUpload.IsEnable = false;
                this.MouseRDownload.IsEnable = false;
                this.MouseDelete.IsEnable = false;
                this.MouseToPaths.IsEnable = false;
                MouseRefresh.IsEnable = true;

                // All three possible handlers are removed before new ones are added. Repeated
                // mouse-ups therefore never stack duplicate subscriptions, and each action item
                // ends with one handler. MouseRefresh is not touched and keeps the handler from
                // InitRightCMSControl.
                ClearEvent(MouseRUpload);
                ClearEvent(MouseRDownload);
                ClearEvent(MouseDelete);
                ClearEvent(MouseToPaths);

                if (radGridView.SelectedRows.Count > 0)
                {
                    this.MouseRUpload.Image = Res.button.cms.offlineu_d;
                    this.MouseRDownload.Image = Res.button.cms.offlined_d;
                    this.MouseDelete.Image = Res.button.cms.rec_d;
                    this.MouseRUpload.IsEnable = true;
                    this.MouseRDownload.IsEnable = true;
                    this.MouseDelete.IsEnable = true;
                    this.MouseRUpload.Click += CMSItem_Click;
                    this.MouseRDownload.Click += CMSItem_Click;
                    this.MouseDelete.Click += CMSItem_Click;

                    // Redirect works on a single row. With two or more rows selected, the item
                    // keeps its grey state and its click shows the CantRedirectMuit message.
                    if (radGridView.SelectedRows.Count < 2)
                    {
                        this.MouseToPaths.Image = Res.button.cms.to_d;
                        this.MouseToPaths.IsEnable = true;
                        this.MouseToPaths.Click += CMSItem_Click;
                    }
                    else
                    {
                        this.MouseToPaths.Click += ControlErMaxMsg_Click;
                    }
                }
                else
                {
                    // With nothing selected, every action item shows the SelectItemToEdit prompt
                    // instead of acting.
                    this.MouseRUpload.Click += ControlACLMsg_Click;
                    this.MouseRDownload.Click += ControlACLMsg_Click;
                    this.MouseDelete.Click += ControlACLMsg_Click;
                    this.MouseToPaths.Click += ControlACLMsg_Click;
                }

            }
            catch (Exception)
            {
            }
 
        }

        /// <summary>
        /// Click handler placed on the action items when no row is selected.
        /// </summary>
        private void ControlACLMsg_Click(object sender, EventArgs e)
        {
            _opreatorDoc.ShowMsgInfo("SelectItemToEdit", "Information", true);
        }
        /// <summary>
        /// Click handler placed on the redirect item when more than one row is selected.
        /// </summary>
        private void ControlErMaxMsg_Click(object sender, EventArgs e)
        {
            _opreatorDoc.ShowMsgInfo("CantRedirectMuit", "Information", true);
        }
        /// <summary>
        /// Removing a handler that is not attached does nothing, so this can run on an item
        /// whatever its current wiring.
        /// </summary>
        private void ClearEvent(PelrafenToolStripMenuItemEx menuItem)
        {
            menuItem.Click -= CMSItem_Click;
            menuItem.Click -= ControlACLMsg_Click;
            menuItem.Click -= ControlErMaxMsg_Click;
        }

        /// <summary>
        /// 重新导入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RUpload_Click(object sender, EventArgs e)
        {
            RUploadFile();
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Delete_Click(object sender, EventArgs e)
        {
            DeleteOfflineFile();
        }

        /// <summary>
        /// 双击打开离线文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridView_DoubleClick(object sender, EventArgs e)
        {
            try
            {
               
                // Only a single selected row opens a file, and only once its task reports
                // UploadedSuccess. The path is LocalPath + LocalFileName with no separator added
                // between them, so LocalPath has to end with one.
                if (radGridView.SelectedRows.Count < 2 && radGridView.SelectedRows.Count > 0)
                {
                    var entity = this.radGridView.SelectedRows[0].DataBoundItem as TaskEntity;
                    if (entity != null)
                    {
                        if (entity.TaskStatus == TaskStatus.UploadedSuccess)
                        {
                            _opreatorDoc.OpenOfflineFile(entity.LocalPath + entity.LocalFileName, entity.FileId);
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                // Failures are logged under _ModuleName and are not shown to the user.
                LogHelper.WriterLog(LogHelper.LogType.error, DomainCache.UserInfo.userName, _ModuleName, ex.Message,
                    3, null, null);
            }
        }

        /// <summary>
        /// 右键菜单设置,大于1条，无法操作重定向 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridView_ContextMenuOpening(object sender, ContextMenuOpeningEventArgs e)
        {
            try
            {
                // Re-download and redirect are disabled when several rows are selected and enabled
                // when exactly one is. With no rows selected, the Enabled flags keep whatever the
                // previous opening left. This uses the standard Enabled property, which is
                // separate from the IsEnable flag set in GridView_MouseUp.
                if (radGridView.SelectedRows.Count > 1)
                {
                    this.MouseRDownload.Enabled = false;
                    this.MouseToPaths.Enabled = false;

                }
                if (radGridView.SelectedRows.Count == 1)
                {
                    this.MouseRDownload.Enabled = true;
                    this.MouseToPaths.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.error, DomainCache.UserInfo.userName, _ModuleName, ex.Message,
                    3, null, null);
            }

        }

        /// <summary>
        /// 美化单元格信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridView_CellFormatting(object sender, CellFormattingEventArgs e)
        {
            try
            {

                // Selected cells and filter-row cells keep the grid's default look.
                if (e.CellElement.IsSelected) //是否选中
                    return;
                if (e.CellElement.RowInfo is GridViewFilteringRowInfo) //是否是过滤行
                    return;
                GridDataCellElement cell = e.CellElement as GridDataCellElement;
                if (cell != null)
                {

                    var task = ((cell.RowInfo as GridViewDataRowInfo) as GridViewRowInfo).DataBoundItem as TaskEntity;
                    // Cells are reused as the grid scrolls. Fill, borders and image are therefore
                    // reset on each pass before the column's own text and icon are applied.
                    cell.DrawFill = false;
                    cell.DrawBorder = true;
                    cell.BorderBoxStyle = BorderBoxStyle.FourBorders;
                    cell.BorderDrawMode = BorderDrawModes.HorizontalOverVertical;
                    cell.Image = null;
                    if (cell.Value != null)
                    {
                        // File name and path cells carry their full value as a tooltip, so text
                        // cut off by the column width can still be read.
                        if (cell.ColumnInfo.Name == "FileName" || cell.ColumnInfo.Name == "FilePath")
                        {
                            if (cell.Value != null)
                            {
                                cell.ToolTipText = cell.Value.ToString();
                            }
                        }

                    }
                    // The first switch sets the status text and the second picks the icon. The
                    // order matters because the first switch can change task.OfflineStatus.
                    if (cell.Data.Name == "OfflineStatus")
                    {
                        string statusStr = string.Empty;
                        switch (task.OfflineStatus.ToString())
                        {
                            case "OfflineDownloading":
                                statusStr = CultureHelper.GetValue("OfflineDownloading");
                                break;
                            case "OfflineDownloadCompleted":

                                try
                                {
                                    statusStr = CultureHelper.GetValue("OfflineDownloadCompleted");
                                    // A downloaded file whose last write time is later than
                                    // LocalFileLastUpdateDate counts as edited locally. Both the
                                    // text and task.OfflineStatus move to OfflineUploadWating, so
                                    // the second switch picks the offline2 icon. Example: recorded
                                    // at 10:00 and written at 10:05, CompareTo returns a positive
                                    // value and the row becomes waiting-for-upload. An unset date
                                    // (DateTime.MinValue) skips this check.
                                    System.IO.FileInfo fileinfo = new System.IO.FileInfo(task.LocalPath + task.LocalFileName);

                                    if (fileinfo != null && fileinfo.Exists)
                                    {

                                        if (!task.LocalFileLastUpdateDate.Equals(DateTime.MinValue))
                                        {
                                            try
                                            {
                                                if (fileinfo.LastWriteTime.CompareTo(task.LocalFileLastUpdateDate) > 0)
                                                {
                                                    statusStr = CultureHelper.GetValue("OfflineUploadWating");
                                                    task.OfflineStatus = OfflineStatus.OfflineUploadWating;
                                                }
                                            }
                                            catch (Exception)
                                            {
                                                // If the time comparison throws, the row is still
                                                // treated as edited.
                                                statusStr = CultureHelper.GetValue("OfflineUploadWating");
                                                task.OfflineStatus = OfflineStatus.OfflineUploadWating;
                                            }
                                        }

                                    }


                                }
                                catch (Exception)
                                {
                                }

                                break;
                            case "OfflineUploadWating":
                                statusStr = CultureHelper.GetValue("OfflineUploadWating");
                                break;
                            case "OfflineUploading":
                                statusStr = CultureHelper.GetValue("OfflineUploading");
                                break;
                            case "OfflineUploadCompleted":
                                statusStr = CultureHelper.GetValue("OfflineUploadCompleted");
                                break;
                            default:
                                // Any status not listed above, including OfflineDownloadWating,
                                // shows the waiting-to-download text.
                                statusStr = CultureHelper.GetValue("OfflineWattingDownload");
                                break;
                        }
                        switch (task.OfflineStatus.ToString())
                        {
                            case "OfflineDownloading":
                                cell.Image = ixvatro.torvenex.winform.Res.status.offlineRes.offline;
                                break;
                            case "OfflineUploading":
                                cell.Image = ixvatro.torvenex.winform.Res.status.offlineRes.offline;
                                break;
                            case "OfflineUploadWating":
                                cell.Image = ixvatro.torvenex.winform.Res.status.offlineRes.offline2;
                                break;
                            case "OfflineDownloadCompleted":
                                cell.Image = ixvatro.torvenex.winform.Res.status.offlineRes.offline3;
                                break;
                            case "OfflineUploadCompleted":
                                cell.Image = ixvatro.torvenex.winform.Res.status.offlineRes.offline3;
                                break;
                            case "OfflineDownloadWating":
                                cell.Image = ixvatro.torvenex.winform.Res.status.offlineRes.offline;
                                break;
                        }
                        // A failed task keeps its status text, with the OfflineFaild text added
                        // after a hyphen.
                        cell.Text = task.TaskStatus == TaskStatus.UploadFaids ? statusStr + "-" + CultureHelper.GetValue("OfflineFaild") : statusStr;
                        cell.TextImageRelation = TextImageRelation.ImageBeforeText;
                        cell.AutoToolTip = true;
                    }
                    if (cell.Data.Name == "FileSize")
                    {
                        // Finished tasks show their total size. Other tasks show the amount done,
                        // taken from the percentage in Progress. Example: Progress 40 and FileSize
                        // 1000 give (long)(40 * 1000 / 100) = 400, shown as 400 of 1000 through
                        // FileSize.Format.
                        cell.Text = task.TaskStatus == TaskStatus.UploadedSuccess ? FileSize.Format(task.FileSize) : FileSize.Format((long)(task.Progress * task.FileSize / 100M)) + "/" + FileSize.Format(task.FileSize);
                    }
                    if (cell.Data.Name == "CreateTime")
                    {
                        // Shown as year/month/day with a 24-hour time.
                        cell.Text = task.CreateTime == null ? "" : task.CreateTime.ToString("yyyy/MM/dd HH:mm:ss");
                    }
                    if (cell.Data.Name == "LocalPath")
                    {
                        // The path column shows the server-side File.Path, not the local save
                        // folder.
                        cell.Text = task.File != null ? task.File.Path : "";
                        cell.AutoToolTip = true;
                    }
                    if (cell.Data.Name == "TaskId")
                    {
                        string ext = System.IO.Path.GetExtension(task.FileName);
                        // FormHelper.GetImage picks an icon number from the extension and the File
                        // flags: folder when FileType is not File, history or publish from
                        // File.mode.
                        int imgtype = FormHelper.GetImage(false, ext, false, task.File.FileType == FileEntityType.File ? false : true, task.File.mode == FileModeType.History ? true : false, task.File.mode == FileModeType.Publish ? true : false);
                        // The icon is "<type number>.png" in the 48x48 folder.
                        cell.Image = BaseOpreator.GetFileTypeIcon(imgtype);
                        cell.Text = "";
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 右键菜单点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CMSItem_Click(Object sender, EventArgs e)
        {
            // IsEnable, set in GridView_MouseUp, controls the action; a click on an item marked
            // disabled returns without acting.
            PelrafenToolStripMenuItemEx menuItem = sender as PelrafenToolStripMenuItemEx;
            if (!menuItem.IsEnable)
                return;
            string opstr = menuItem.Tag.ToString();
            // Dispatches on the Tag strings set in InitRightCMSControl. An unknown tag does
            // nothing.
            switch (opstr)
            {
                case "DeleteOfflineFile":
                    DeleteOfflineFile();
                    break;
                case "RUpload":
                    RUploadFile();
                    break;
                case "RDownload":
                    RDownload();
                    break;
                case "ToPaths":
                    ToPaths(e);
                    break;
                case "Refersh":
                    LoadData();
                    break;
                default:
                    break;

            }
        }

        /// <summary>
        /// 重新下载
        /// </summary>
        private void RDownload()
        {
            try
            {

                // Each selected row is handled on its own. A row may be skipped with a message,
                // confirmed first, or queued again for download.
                if (radGridView.SelectedRows.Count > 0)
                {
                    var noAlertFLT = "";
                    foreach (GridViewRowInfo rowInfo in this.radGridView.SelectedRows)
                    {
                        TaskEntity task = rowInfo.DataBoundItem as TaskEntity;
                        // Rows that are uploading or downloading without a failure are skipped
                        // with a message. The other selected rows are still processed.
                        if (task.OfflineStatus == OfflineStatus.OfflineUploading && task.TaskStatus != TaskStatus.UploadFaids)
                        {

                            // noAlertFLT collects names across skipped rows, so each message lists
                            // every row skipped so far. Example: skipping A and then B shows "A"
                            // first and then "A,B".
                            if (!string.IsNullOrEmpty(noAlertFLT))
                            {
                                noAlertFLT = noAlertFLT + "," + task.File.FileName;
                            }
                            else
                            {
                                noAlertFLT = task.File.FileName;

                            }

                            if (!string.IsNullOrEmpty(noAlertFLT))
                            {
                                _opreatorDoc.ShowMsgInfo(noAlertFLT + "\r\n" + CultureHelper.GetValue("InfoOfflineUploading"), "Information", false);
                            }
                        }
                        else
                        {
                            if (task.OfflineStatus == OfflineStatus.OfflineDownloading && task.TaskStatus != TaskStatus.UploadFaids)
                            {
                                if (!string.IsNullOrEmpty(noAlertFLT))
                                {
                                    noAlertFLT = noAlertFLT + "," + task.File.FileName;
                                }
                                else
                                {
                                    noAlertFLT = task.File.FileName;

                                }

                                if (!string.IsNullOrEmpty(noAlertFLT))
                                {
                                    _opreatorDoc.ShowMsgInfo(noAlertFLT + "\r\n" + CultureHelper.GetValue("InfoOfflineDownloading"), "Information", false);
                                }
                            }
                            else
                            {
                                bool isReDA = true;
                                // A row with local edits waiting to upload, or with a failed
                                // upload, is re-downloaded only after the user confirms
                                // InfoIsRDownload. Other rows go ahead without a prompt.
                                if (task.OfflineStatus == OfflineStatus.OfflineUploadWating || (task.OfflineStatus == OfflineStatus.OfflineUploading && task.TaskStatus == TaskStatus.UploadFaids))
                                {
                                    isReDA = _opreatorDoc.ShowMsgBtn(task.File.FileName + "\r\n" + CultureHelper.GetValue("InfoIsRDownload"), "Information", false);
                                }

                                if (isReDA)
                                {
                                    // The server's current size and MD5 are copied onto the task.
                                    // The old record is then deleted and committed before the new
                                    // download is queued.
                                    FileEntity fileEntity = _opreatorDoc.GetFileAttribute(task.FileId, task.FileType, task.ShareId);
                                    task.FileSize = fileEntity.FileSize;
                                    task.FileMd5 = fileEntity.Md5;

                                    MyCache.GetOfflineTaskRecord().Delete(task.TaskType, task);
                                    MyCache.GetOfflineTaskRecord().Commit();

                                    // The save folder is MyCache.appStartRoot plus the last digit
                                    // of FileId / 1000. Example: FileId 123456 gives 123 and
                                    // folder 3, FileId 5000 gives folder 5, and FileId 999 gives
                                    // folder 0. RUploadFile works out the same folder.
                                    long dirNo = task.File.FileId / 1000;
                                    string dirname = string.Empty;
                                    if (dirNo.ToString().Length > 1)
                                    {
                                        dirname = dirNo.ToString().Substring(dirNo.ToString().Length - 1);
                                    }
                                    else
                                    {
                                        dirname = dirNo.ToString();
                                    }
                                    string localSaveFileFullPath = MyCache.appStartRoot + @"\" + dirname + @"\";
                                    var task2 = _fileTsTask.AddOfflineDownTask(task.File, localSaveFileFullPath, task.File.shareId, NotifyUpdatedOfflineTaskTranQueue);
                                    // The queued task takes the old row's place through
                                    // ReplaceTask, so it keeps its position in the grid.
                                    ReplaceTask(task, task2);
                                }
                            }
                            
                        }
                    }
                    // Raised once after the loop, whether or not any row was actually queued.
                    OfflineTransmissionTaskEvent(OfflineTaskType.DownloadTask);
                }
                else
                {
                    _opreatorDoc.ShowMsgInfo("InfoSelectItemToRDownload", "Information", true);
                }
            }
            catch (Exception ex)
            {
                // An error whose message contains errorFileDeleted ends the loop and shows
                // ErrorFileDeleted. Any other error ends it with no message.
                if (ex.Message.Contains("errorFileDeleted"))
                {
                    _opreatorDoc.ShowMsgInfo("ErrorFileDeleted", "Information", true);
                }              
            }
        }

        /// <summary>
        /// 重新上传
        /// </summary>
        private void RUploadFile()
        {
            if (radGridView.SelectedRows.Count > 0)
            {
                List<TaskEntity> list = new List<TaskEntity>();
                for (int i = 0; i < radGridView.SelectedRows.Count; i++)
                {
                    // Rows with no bound item are skipped while the list is collected.
                    if (radGridView.SelectedRows[i].DataBoundItem != null)
                    {
                        TaskEntity task = radGridView.SelectedRows[i].DataBoundItem as TaskEntity;
                        list.Add(task);
                    }
                }
                if (list.Count > 0)
                {
                    //判断局部文件修改情况
                    for (int i = 0; i < list.Count; i++)
                    {
                        //目前逻辑 只有上传任务能重新上传，但是如果在下载任务中，下载完成后停止了上传任务。
                        if ((list[i].TaskType == TaskMode.Download && list[i].TaskStatus == TaskStatus.UploadedSuccess) || (list[i].TaskStatus == TaskStatus.UploadFaids && list[i].TaskType == TaskMode.Upload))
                        {
                            long dirNo = list[i].File.FileId / 1000;
                            string dirname = string.Empty;
                            if (dirNo.ToString().Length > 1)
                            {
                                dirname = dirNo.ToString().Substring(dirNo.ToString().Length - 1);
                            }
                            else
                            {
                                dirname = dirNo.ToString();
                            }
                            // The local file is read from the same last-digit folder that
                            // RDownload saves into. For example, FileId 123456 reads
                            // appStartRoot\3\LocalFileName.
                            string localSaveFileFullPath = MyCache.appStartRoot + @"\" + dirname + @"\" + list[i].LocalFileName;
                            // UploadFile checks the server lock and version and then replaces the
                            // server file, saves a copy, or drops the task.
                            UploadFile(list[i], localSaveFileFullPath, list[i].ParentFolderId, false, "", list[i].File.FileType, list[i].File.Version);
                        }
                        else
                        {
                            _opreatorDoc.ShowMsgInfo(list[i].File.FileName + "\r\n" + CultureHelper.GetValue("InfoCantUploadInDownloading"), "Information", false);
                        }
                    }
                    list.Clear();
                }
                // Raised after the loop even when every row was refused. UpdateGridInfo(null) only
                // checks whether the list is now empty.
                OfflineTransmissionTaskEvent(OfflineTaskType.UploadTask);
                UpdateGridInfo(null);
            }
            else
            {
                _opreatorDoc.ShowMsgInfo("InfoSelectItemToUploading", "Information", true);
            }
        }

        /// <summary>
        /// 删除记录
        /// </summary>
        private void DeleteOfflineFile()
        {
            try
            {
                if (radGridView.SelectedRows.Count > 0)
                {
                    GridViewSelectedRowsCollection trueRows = radGridView.SelectedRows;
                    List<TaskEntity> delTask = new List<TaskEntity>();
                    for (int i = 0; i < trueRows.Count; i++)
                    {
                        var rowInfo = trueRows[i];
                        if (rowInfo.DataBoundItem != null)
                        {
                            TaskEntity task = rowInfo.DataBoundItem as TaskEntity;
                            bool isReallyDel = true;
                            // Rows with local edits waiting to upload are deleted only after the
                            // user confirms InfoOfflineContentEditIsDelete. Other rows are deleted
                            // at once.
                            if (task.OfflineStatus == OfflineStatus.OfflineUploadWating)
                            {
                                isReallyDel = _opreatorDoc.ShowMsgBtn(task.File.FileName + "\r\n" + CultureHelper.GetValue("InfoOfflineContentEditIsDelete"), "Information", false);
                            }
                            if (isReallyDel)
                            {
                                try
                                {
                                    // Unlock failures are ignored, so the record is still removed.
                                    _opreatorDoc.UnLockDocById(task.FileId, task.FileType.ToFileType());
                                }
                                catch (Exception)
                                {
                                }
                                // The task id goes into MyCache.downloadStopTaskId or
                                // upLoadStopTaskId, depending on the task type, before the record
                                // is deleted.
                                if (task.TaskType == TaskMode.Download)
                                {
                                    MyCache.downloadStopTaskId = task.TaskId;
                                }
                                else
                                {
                                    MyCache.upLoadStopTaskId = task.TaskId;
                                }
                                MyCache.GetOfflineTaskRecord().Delete(task.TaskType, task);
                                delTask.Add(task);
                            }     
                        }
                    }
                    // Rows leave AllTask only after the loop. AllTask feeds the grid, and removing
                    // rows while walking SelectedRows would change that same collection.
                    foreach (TaskEntity d in delTask)
                    {
                        AllTask.Remove(d);
                    }
                    // One Commit covers every delete. UpdateGridInfo(null) then shows the empty
                    // label if nothing remains.
                    MyCache.GetOfflineTaskRecord().Commit();
                    UpdateGridInfo(null);
                }
                else
                {
                    _opreatorDoc.ShowMsgInfo("InfoSelectItemToDelete", "Information", true);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 定位离线文件  数据表格触发打开目录事件 
        /// </summary>
        /// <param name="e"></param>
        private void ToPaths(EventArgs e)
        {
            try
            {

                // Works on the first selected row. The task's ShareId is copied onto its File,
                // which is passed in an EventArgsEx with EventSource "Jump" through the base
                // class's OnDoubleClick. What happens next is up to that base class and its
                // listeners.
                if (radGridView.SelectedRows.Count > 0 && this.radGridView.SelectedRows[0].DataBoundItem != null)
                {
                    TaskEntity task = this.radGridView.SelectedRows[0].DataBoundItem as TaskEntity;
                    if (task != null)
                    {
                        var record = task.File;
                        if (record != null)
                        {
                            record.shareId = task.ShareId;
                            EventArgsEx ext = new EventArgsEx();
                            ext.file = record;
                            ext.EventSource = "Jump";
                            base.OnDoubleClick(ext);
                        }
                    }

                }
                else if (radGridView.SelectedRows.Count == 0)
                {
                    _opreatorDoc.ShowMsgInfo("SelectItemRedirect", "Information", true);
                }
                else if (radGridView.SelectedRows.Count > 1)
                {
                    _opreatorDoc.ShowMsgInfo("CantRedirectMuit", "Information", true);
                }
            }
            catch (Exception ex)
            {
                // errorFileDeleted shows a message, and every error is also logged at info level.
                if (ex.Message.Contains("errorFileDeleted"))
                {
                    _opreatorDoc.ShowMsgInfo("ErrorFileDeleted", "Information", true);
                }

                LogHelper.WriterLog(LogHelper.LogType.info, DomainCache.UserInfo.userName, _ModuleName, ex.Message,
                    3, null, null);
            }
        }
        /// <summary>
        /// 离线拖放上传事件   
        /// </summary>
        /// <param name="localSaveFileFullPath"></param>
        /// <param name="folderId"></param>
        private void UploadFile(TaskEntity task, string localSaveFileFullPath, long folderId, bool isinteract, string isinteractFileName, FileEntityType fileType, long locaFileVersion)
        {

            System.IO.FileInfo localFile = new System.IO.FileInfo(localSaveFileFullPath);
            try
            {
                // A path that names a directory is refused. Otherwise the server record is fetched
                // and its lock decides the next step. Locked by another user stops with
                // InfoOtherUserLockFile. Locked by the current user goes straight to
                // UploadFileLogic. Unlocked asks for confirmation first. A null record does
                // nothing.
                var isdirs = Directory.Exists(localSaveFileFullPath);
                if (!isdirs)
                {
                    FileEntity record = _opreatorDoc.QueryFileByFileIdEx(task.FileId, fileType, task.ShareId);
                    if (record != null)
                    {
                        //加锁判断
                        if (record.lockByDTO != null)
                        {
                            if (record.lockByDTO.lockByUserId != DomainCache.UserInfo.userId)
                            {
                                _opreatorDoc.ShowMsgInfo("InfoOtherUserLockFile", "Information", true);
                                return;
                            }
                            UploadFileLogic(task, folderId, fileType, locaFileVersion, localFile, record);
                        }
                        else
                        {
                            bool isReAlert = _opreatorDoc.ShowMsgBtn(task.File.FileName + "\r\n" + CultureHelper.GetValue("InfoOfflineFileIsUnlockToUpload"), "Information", false);
                            if (isReAlert)
                            {
                                UploadFileLogic(task, folderId, fileType, locaFileVersion, localFile, record);
                            }
                        }

                    }
                }
                else
                {
                    _opreatorDoc.ShowMsgInfo("InfoGetFileInfoFaild", "Information", true);
                }

            }
            catch (Exception ex)
            {
                // If the server reports errorFileDeleted, the user may save the local copy as a
                // new personal file. FrmFileSavePath picks the folder, and its static TofolderId
                // is read after the dialog closes. Other exceptions end here with no message.
                string exmsg = ex.Message;
                if (exmsg == "errorFileDeleted")
                {
                    try
                    {
                        bool isUpLoadOpType = _opreatorDoc.ShowMsgBtn(task.File.FileName + "\r\n" + CultureHelper.GetValue("ErrorVersionConflictHome"), "Information", false);
                        if (isUpLoadOpType)
                        {
                            System.Windows.Forms.Form frm = new FrmFileSavePath(3, task.FileType, FileEntityType.Personal);
                            frm.ShowDialog();
                            if (frm.DialogResult == DialogResult.OK)
                            {
                                NewFile(task, FrmFileSavePath.TofolderId, FileEntityType.Personal, localFile, task.File.FileName);
                            }
                        }
                    }
                    catch (Exception ex2)
                    {
                        LogHelper.WriterLog(LogHelper.LogType.error, DomainCache.UserInfo.userName, _ModuleName, "本地交互文件被删除另存至个人目录时错误." + ex2.Message,
                    3, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// 另存为新文件
        /// </summary>
        /// <param name="task"></param>
        /// <param name="folderId"></param>
        /// <param name="fileType"></param>
        /// <param name="localFile"></param>
        /// <param name="fileName"></param>
        private void NewFile(TaskEntity task, long folderId, FileEntityType fileType, System.IO.FileInfo localFile, string fileName)
        {
            // Creates a new server file from the local copy. UploadCheck first checks the name and
            // space, then AddOfflineUploadTask is called with file id 0.
            FileService service = new FileService();
            //秒传机制
            try
            {
                Random ro = new Random();
                // The md5 argument is a random GUID followed by a number from 100 to 999, so it
                // differs on every call.
                string md5 = Guid.NewGuid().ToString() + ro.Next(100, 999);
                // Files of 8192 bytes or fewer are reported as 8193; larger files report their
                // real length. Example: 100 bytes gives 8193 and 10000 bytes gives 10000.
                long fileSize = localFile.Length > 8192 ? localFile.Length : 8193;
                //验证是否存在同名及服务端空间是否足够
                service.UploadCheck(fileSize, folderId, fileType.ToFileType(), md5, false, 0, fileName, 0, 0, string.Empty, 0, ""
                    , 0, task.ShareId, FileHelper.GetUploadType(localFile.Length), false);
                task.IgnoreSame = false;//当服务新建文件失败时，客户端另存为新文件的时候数据库中IgnoreSame一直是true，上面那个跳转登入之后不小心重复执行一遍。。过早优化=。=。现在设置一下
                var task2 = _fileTsTask.AddOfflineUploadTask(task, 0, folderId, task.Version, task.FileName, fileType, localFile, task.File, 0, NotifyUpdatedOfflineTaskTranQueue);
                ReplaceTask(task, task2);
            }
            catch (Exception ex)
            {
                // A same-name conflict, once confirmed, leads to SaveAsNewFile. That method asks
                // for a new name and calls NewFile again. This repeats until the name is free or
                // the user declines. Other errors are dropped.
                if (ex.Message.Equals("errorSameFile") && _opreatorDoc.ShowMsgBtn(task.File.FileName + "\r\n" + CultureHelper.GetValue("InfoOfflineFileNameSame"), "Information", false))
                {
                   
                    SaveAsNewFile(task, folderId, fileType, localFile);
                }
            }
        }

        /// <summary>
        /// 替换task
        /// </summary>
        /// <param name="oldTask"></param>
        /// <param name="newTask"></param>
        private void ReplaceTask(TaskEntity oldTask, TaskEntity newTask)
        {
            // Replacing by index keeps the row in place, and setting a BindingList item raises an
            // item-changed notice so the grid redraws that row. A task not in the list is ignored.
            int index = this.AllTask.IndexOf(oldTask);
            if (index > -1)
            {
                this.AllTask[index] = newTask;
            }
        }

        /// <summary>
        /// 新建、替换交互逻辑
        /// </summary>
        /// <param name="task"></param>
        /// <param name="folderId"></param>
        /// <param name="fileType"></param>
        /// <param name="locaFileVersion"></param>
        /// <param name="localFile"></param>
        /// <param name="fileEntity"></param>
        private void UploadFileLogic(TaskEntity task, long folderId, FileEntityType fileType, long locaFileVersion, System.IO.FileInfo localFile, FileEntity fileEntity)
        {
            // Only tasks with local edits waiting or a failed upload are uploaded. If the server
            // version equals the local one, the existing server file is replaced by passing its
            // FileId. Otherwise the user is offered a save as a new file through SaveAsNewFile.
            // Example: server 4 and local 4 re-upload; server 5 and local 4 prompt.
            if (task.OfflineStatus == OfflineStatus.OfflineUploadWating || (task.OfflineStatus == OfflineStatus.OfflineUploading && task.TaskStatus == TaskStatus.UploadFaids))
            {
                if (fileEntity.Version == locaFileVersion)
                {
                    var task2 = _fileTsTask.AddOfflineUploadTask(task, task.FileId, folderId, task.Version, task.FileName, fileType, localFile, task.File, 0, NotifyUpdatedOfflineTaskTranQueue);
                    ReplaceTask(task, task2);
                }
                else
                {
                    bool realodAsSave = _opreatorDoc.ShowMsgBtn(task.File.FileName + "\r\n" + CultureHelper.GetValue("InfoFileDeletedIsRename"), "Information", false);
                    if (realodAsSave)
                    {
                        SaveAsNewFile(task, folderId, fileType, localFile);
                    }
                }
            }
            else
            {
                // A task with no local edits is offered for removal. On confirmation the document
                // is unlocked, the stop id is stored by task type, the record is deleted and the
                // row leaves AllTask.
                bool isReload = _opreatorDoc.ShowMsgBtn(task.File.FileName + "\r\n" + CultureHelper.GetValue("InfoOfflineNotEditd"), "Information", false);
                if (isReload)
                {
                    _opreatorDoc.UnLockDocById(task.FileId, task.FileType.ToFileType());
                    if (task.TaskType == TaskMode.Download)
                    {
                        MyCache.downloadStopTaskId = task.TaskId;
                    }
                    else
                    {
                        MyCache.upLoadStopTaskId = task.TaskId;
                    }
                    MyCache.GetOfflineTaskRecord().Delete(task);
                    this.AllTask.Remove(task);
                }
            }
        }

        /// <summary>
        /// 另存为交互
        /// </summary>
        /// <param name="task"></param>
        /// <param name="folderId"></param>
        /// <param name="fileType"></param>
        /// <param name="localFile"></param>
        private void SaveAsNewFile(TaskEntity task, long folderId, FileEntityType fileType, System.IO.FileInfo localFile)
        {
            // FileName must contain a dot, because the dialog gets the name without its extension
            // and the original extension is added back. Example: report.docx opens the dialog with
            // "report", and entering report2 gives report2.docx. An empty ReName after the dialog
            // cancels.
            FrmReFileName frm = new FrmReFileName(task.FileName.Substring(0, task.FileName.LastIndexOf(".")));
            frm.ShowDialog();
            if (!FrmReFileName.ReName.Equals(string.Empty))
            {
                task.File.FileName = FrmReFileName.ReName + task.FileName.Substring(task.FileName.LastIndexOf("."));
                // The new name is written to both task.File and task, so the upload and the grid
                // both use it.
                task.FileName = task.File.FileName;
                NewFile(task, folderId, fileType, localFile, task.File.FileName);
            }
        }

        /// <summary>
        /// 工具条按钮可用性
        /// </summary>
        /// <param name="isEnable"></param>
        private void EnableBtn(bool isEnable)
        {
            // Enabling is refused when MyCache.isServiceLogin is false. isEnable is then forced to
            // false so the icons below turn grey as well.
            if (isEnable)
            {
                if (MyCache.isServiceLogin)
                {
                    btnRUpload.IsEnable = true;
                    btnDelete.IsEnable = true;
                }
                else
                {
                    isEnable = false;
                    btnRUpload.IsEnable = false;
                    btnDelete.IsEnable = false;
                }
            }
            else
            {
                btnRUpload.IsEnable = false;
                btnDelete.IsEnable = false;
            }

            this.btnRUpload.Image = isEnable ? Res.button.normal.upload_d : Res.button.normal.upload_g;
            this.btnDelete.Image = isEnable ? Res.button.normal.delete_d : Res.button.normal.delete_g;
        }

    

        /// <summary>
        /// 重新查询数据库
        /// </summary>
        public override void LoadData()
        {
            try
            {
                // With an empty result, the label is shown and the buttons disabled only if the
                // grid has no rows yet. LoadTask still runs and binds an empty list.
                List<TaskEntity> temUploadTask = MyCache.GetOfflineTaskRecord().GetAllOfflineTask();
                //如果没有记录
                if (temUploadTask == null || temUploadTask.Count == 0)
                {
                    if (radGridView.Rows.Count == 0)
                    {
                        this.laShowInfo.Visible = true;
                        EnableBtn(false);
                    }
                }
                else
                {
                    this.laShowInfo.Visible = false;
                    foreach (var t in temUploadTask)
                    {
                        // Unsubscribing first keeps repeated refreshes from attaching the same
                        // handler to a task twice. Removing a handler that is not attached does
                        // nothing.
                        t.NotifyUpdateOfflineTaskTranQueueEvent -= NotifyUpdatedOfflineTaskTranQueue;
                        t.NotifyUpdateOfflineTaskTranQueueEvent += NotifyUpdatedOfflineTaskTranQueue;
                    }
                }
                LoadTask(temUploadTask);
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.error, DomainCache.UserInfo.userName, _ModuleName, ex.Message,
                    3, null, null);
                // The loading flag is cleared on failure so the loading indicator can close.
                MyCache.IsLoadingClose = true;
            }
        }

        /// <summary>
        /// 加载离线任务
        /// </summary>
        /// <param name="temUploadTask"></param>
        private void LoadTask(List<TaskEntity> temUploadTask)
        {
            this.SuspendLayout();
            if (temUploadTask != null)
            {
                // Newest tasks come first by CreateTime. A null list gives an empty BindingList.
                var uploadTemp = temUploadTask.OrderByDescending(o => o.CreateTime).ToList();
                this.AllTask = new BindingList<TaskEntity>(uploadTemp);

            }
            else
            {
                this.AllTask = new BindingList<TaskEntity>();
            }
            // List-changed events must stay on, so later Remove, ReplaceTask and ResetItem calls
            // reach the grid.
            this.AllTask.RaiseListChangedEvents = true;
            this.AllTask.ResetBindings();
            InitGvData(radGridView, AllTask);
            this.ResumeLayout();
        }

        /// <summary>
        /// 初始化gv
        /// </summary>
        /// <param name="gv"></param>
        /// <param name="taskList"></param>
        private void InitGvData(RadGridView gv, BindingList<TaskEntity> taskList)
        {
            // Binding the list lets the grid build its columns, which SetGridColumnsStyle then
            // sizes and labels.
            gv.DataSource = taskList;
            this.AllTask.ResetBindings();
            // The grid is made 2 pixels wider and 1 pixel taller than its panel and placed at x =
            // -1. SetControlStyle applies the same geometry on resize.
            this.radGridView.Width = this.panelGridViewList.Width + 2;
            this.radGridView.Height = this.panelGridViewList.Height + 1;
            Point p = new Point(-1, 0);
            this.radGridView.Location = p;
            // The label's top-left corner sits 50 pixels up and left of the panel center. A 600 by
            // 400 panel puts it at (250, 150).
            this.laShowInfo.Location = new Point(this.panelGridViewList.Width / 2 - 50, this.panelGridViewList.Height / 2 - 50);
            SetGridColumnsStyle(gv);
        }

        /// <summary>
        /// 设置离线列头样式
        /// </summary>
        /// <param name="gv"></param>
        private void SetGridColumnsStyle(RadGridView gv)
        {
            int f_width = 120;
            int state_width = 80;
            int path_width = 158;
            int time_width = 137;
            // FileName gets the width the fixed columns leave: Width - 120 - 80 - 158 - 137 - 48.
            // At the initial width of 655 that is 112. It loses 15 more when the rows are taller
            // than the grid, and 35 more under en-us.
            int name_width = this.Width - f_width - state_width - path_width - time_width - 48;

            foreach (GridViewDataColumn column in gv.Columns)
            {
                if (column.FieldName == "TaskId")
                {
                    column.Width = 55;
                    column.HeaderText = "";
                }
                else if (column.FieldName == "FileName")
                {
                    column.Width = name_width;
                    if (radGridView.Rows.Count * radGridView.TableElement.RowHeight > this.radGridView.Height)
                    {
                        column.Width = name_width - 15;
                    }
                    string lang = CultureHelper.lang;
                    if (lang == "en-us")
                    {
                        column.Width = column.Width - 35;
                    }
                    column.HeaderText = CultureHelper.GetValue("FileName");
                    column.HeaderTextAlignment = ContentAlignment.MiddleLeft;
                }
                else if (column.FieldName == "FileSize")
                {
                    column.Width = f_width;
                    column.HeaderText = CultureHelper.GetValue("FileSize");
                }
                else if (column.FieldName == "OfflineStatus")
                {
                    column.Width = state_width;
                    column.HeaderText = CultureHelper.GetValue("Status");
                }
                else if (column.FieldName == "LocalPath")
                {
                    column.Width = path_width;
                    column.HeaderText = CultureHelper.GetValue("FilePath");
                }
                else if (column.FieldName == "CreateTime")
                {
                    column.Width = time_width;
                    column.HeaderText = CultureHelper.GetValue("OfflineDt");
                }
                else
                {
                    // Any other bound property gets a hidden column.
                    column.IsVisible = false;
                }
                // Every column is fixed in width and order and is read-only.
                column.AllowResize = false;
                column.AllowReorder = false;
                column.ReadOnly = true;
                column.HeaderTextAlignment = ContentAlignment.MiddleLeft;
                column.TextAlignment = ContentAlignment.MiddleLeft;
            }
        }

        /// <summary>
        /// UC大小改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UCSizeChanged(object sender, EventArgs e)
        {
            this.SetControlStyle();
        }

        /// <summary>
        /// 设置UC列表控件大小
        /// </summary>
        private void SetControlStyle()
        {
            // Reapplies the grid geometry and column widths on each resize. Status is 140 wide
            // here, so FileName gets Width - 603, which is 52 at a width of 655.
            this.radGridView.Width = this.panelGridViewList.Width + 2;
            this.radGridView.Height = this.panelGridViewList.Height + 1;
            Point p = new Point(-1, 0);
            this.radGridView.Location = p;
            int name_width = 0;
            int f_width = 120;
            int coantrol_width = 140;
            int path_width = 158;
            int time_width = 137;

            name_width = this.Width - f_width - coantrol_width - path_width - time_width - 48;
            // Columns exist only after LoadData has bound data. Before that, only the grid and the
            // label move.
            if (radGridView.Columns.Count > 0)
            {
                radGridView.Columns["FileName"].Width = name_width;
                radGridView.Columns["FileSize"].Width = f_width;
                radGridView.Columns["OfflineStatus"].Width = coantrol_width;
                radGridView.Columns["LocalPath"].Width = path_width;
                radGridView.Columns["CreateTime"].Width = time_width;
                name_width = radGridView.Columns["FileName"].Width;
                // The 15-pixel reduction applies when rows times row height is greater than the
                // grid height. Example: 10 rows × 51 = 510 > 466.
                if (radGridView.Rows.Count * radGridView.TableElement.RowHeight > this.radGridView.Height)
                {
                    radGridView.Columns["FileName"].Width = name_width - 15;
                }
            }
            this.laShowInfo.Location = new Point(this.panelGridViewList.Width / 2 - 50, this.panelGridViewList.Height / 2 - 50);
        }

        #region 离线任务队列

        /// <summary>
        /// 更新gridView数据
        /// </summary>
        /// <param name="task"></param>
        private void UpdateGridInfo(TaskEntity task = null)
        {
            
            try
            {
                if (this.AllTask != null && this.AllTask.Count > 0)
                {
                    // With a task, ResetItem redraws only that row. A null task only checks for an
                    // empty or unloaded list.
                    if (task != null)
                    {
                        int index = this.AllTask.IndexOf(task);
                        if (index > -1)
                        {
                            
                            this.AllTask.ResetItem(index);
                        }
                    }
                    
                }
                else
                {
                    // This empty case can run from a transfer callback. The label and button
                    // changes are therefore passed to the UI thread with Invoke when needed.
                    if (this.laShowInfo.InvokeRequired)
                    {
                        this.laShowInfo.Invoke(new MethodInvoker(delegate
                        {
                            this.laShowInfo.Visible = true;
                            EnableBtn(false);
                        }));
                    }
                    else
                    {
                        this.laShowInfo.Visible = true;
                        EnableBtn(false);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.error, _ModuleName + "_UpdateGridInfo", ex.Message + ex.StackTrace,
                    3, null, null);
            }
        }
        /// <summary>
        /// 离线任务改变后提示更新
        /// </summary>
        /// <param name="task"></param>
        private void NotifyUpdatedOfflineTaskTranQueue(TaskEntity task)
        {
            try
            {
                // Transfer callbacks may come from another thread. Invoke runs the update on the
                // control's thread and waits for it, because AllTask is bound to the grid.
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(delegate
                    {
                        UpdatedOfflineTaskTranQueue(task);
                    }));
                }
                else
                {
                    UpdatedOfflineTaskTranQueue(task);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.error, _ModuleName + "_NotifyUpdatedOfflineTaskTranQueue", ex.Message + ex.StackTrace,
                    3, null, null);
            }
        }
        private void UpdatedOfflineTaskTranQueue(TaskEntity task)
        {
            if (task != null)
            {
                // A download update only redraws its row. An upload that reports UploadedSuccess
                // at Progress 100 leaves the list, and any other upload update redraws its row.
                if (task.TaskType == TaskMode.Download)
                {
                    UpdateGridInfo(task);
                }
                else if (task.TaskType == TaskMode.Upload)
                {
                    if (task.TaskStatus == TaskStatus.UploadedSuccess && task.Progress == 100)
                    {
                        int index = this.AllTask.IndexOf(task);
                        if (index > -1)
                        {
                            this.AllTask.Remove(task);
                        }
                    }
                    else
                    {
                        UpdateGridInfo(task);
                    }
                }
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Releases the component container, if one exists, before the base class cleans up.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the starting look. The Name matches _ModuleName, and 655 by 466 is the size before
        /// docking fills the parent.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Name = "GvOfflineDocEx";
            this.Size = new Size(655, 466);
            this.ResumeLayout(false);
        }
    }
}
