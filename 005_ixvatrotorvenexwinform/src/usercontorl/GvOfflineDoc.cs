/*
 * Shows the current user's offline tasks in a grid and lets the user re-download, upload back or
 * delete them from a toolbar, a right-click menu and double-click. The constructor builds panels,
 * toolbar, context menu, grid and timers in that order, then calls LoadData, which starts a 100 ms
 * polling timer. Each tick reloads tasks from MyCache's offline task record, and
 * LoadDataForListView merges them into the grid by FileId, keeping each row's TaskEntity in its
 * Tag. Row actions read that Tag: RDownload and RUploadFile queue transfers through the shared
 * FileTransmissionTask and raise OfflineTransmissionTaskCompleteEvent. DeleteOfflineFile pauses
 * the timers, unlocks the server document and drops the task from the queue and the record.
 * Uploads first check the server lock and version, and fall back to saving a renamed copy through
 * NewFile and SaveAsNewFile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ixvatro.component;
using ixvatro.torvenex.winform;
using Telerik.WinControls.UI;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.usercontorl;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.winform.component.Contorl;
using ixvatro.torvenex.winform.core;
using ixvatro.torvenex.winform.component.Contorl.CustomControl;

namespace ixvatro.torvenex.winform.usercontorl
{
    public class GvOfflineDoc : UserControl
    {
        private static string _ModuleName = "OfflineDoc";
        private static readonly NLog.Logger _log = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// These helpers are static, so every instance of this control shares the same service,
        /// document operator, transfer task and utility objects.
        /// </summary>
        private static UserService _service = new UserService();
        private static BaseOpreator _opreatorDoc = BaseOpreator.CIOpreatorFLogic();
        private static FileTransmissionTask _fileTsTask = FileTransmissionTask.CIFileTransmissionTask();
        private static Utitlty _utitlty = Utitlty.CIUtitlty();
        /// <summary>
        /// Folder of the 48x48 file-type icons; ModifyGridViewRow appends an icon index and ".png"
        /// to it to build each icon's file name.
        /// </summary>
        private static readonly string imgPath = FormHelper.GetIxvatroRoot() + "\\resource\\images\\filetype\\48x48\\";
        /// <summary>
        /// Static icon cache keyed by icon index, so each png is read from disk at most once per
        /// process and the same Image object is reused by every row that needs it.
        /// </summary>
        private static readonly Dictionary<int, Image> iconCache = new Dictionary<int, Image>();
        private System.ComponentModel.IContainer components;
        bool _isSearchModel = false;
        int fileNameWidth;
        public bool IsSearchModel
        {
            get { return _isSearchModel; }
            set { _isSearchModel = value; }
        }
        string _searchKey = string.Empty;
        public string SearchKey
        {
            get { return _searchKey; }
            set { _searchKey = value; }
        }
        Color transparentColor = Color.Transparent;
        Color transitionColor = Color.FromArgb(238, 238, 238);
        Color mouseForeColor = Color.FromArgb(102, 102, 102);
        public event PelrafenDelegate.NotifyOfflineTransmissionTaskCompleteHandler OfflineTransmissionTaskCompleteEvent;

        /// <summary>
        /// A single reused argument object; ToPaths sets its file before raising this control's
        /// DoubleClick event.
        /// </summary>
        EventArgsEx eArgs = new EventArgsEx();

        PelrafenPanel panelHeader = new PelrafenPanel();
        PelrafenPanel panelOperationMenu = new PelrafenPanel();
        PelrafenPanel panelGridViewList = new PelrafenPanel();

        /// <summary>
        /// Both toolbar buttons keep Enabled at its default; EnableBtn only recolours them, and the
        /// click handlers cope with an empty selection by showing a message.
        /// </summary>
        RadButton btnRUpload = new PelrafenOpreationRadButton(true);
        RadButton btnDelete = new PelrafenOpreationRadButton(true);

        Label laShowInfo = new PelrafenLabel();

        RadWaitingBar waitingBar = new RadWaitingBar();
        DotsSpinnerWaitingBarIndicatorElement dotWaitingBar = new DotsSpinnerWaitingBarIndicatorElement();

        Telerik.WinControls.Themes.Office2013LightTheme office2013LightTheme1 = new Telerik.WinControls.Themes.Office2013LightTheme();

        #region Public Event/Method
        /// <summary>
        /// The call order matters: InitRightCMSControl must run before InitMasterDataControl
        /// because the grid takes mouMenuTool as its ContextMenuStrip, and the grid must exist
        /// before InitTimer, SizeChanged handling and LoadData use it. Any exception is only
        /// logged, which can leave the control partly built.
        /// </summary>
        public GvOfflineDoc()
        {
            try
            {
                InitializeComponent();
                InitMainControl();
                InitOperationMenu();
                InitRightCMSControl();
                InitMasterDataControl();
                InitTimer();
                this.SizeChanged += UCSizeChanged;
                // Besides filling the grid, LoadData ends by starting listenerOfflineTask, so
                // polling begins as soon as the control is constructed even though InitTimer left
                // both timers stopped.
                LoadData();
            }
            catch (Exception e)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, _ModuleName, e.Message);
            }
        }

        /// <summary>
        /// The header is added last so that it claims the 80-pixel top strip before the grid panel
        /// fills the rest, because WinForms docks controls in reverse z-order. The waiting bar
        /// fills the same area and is only shown while StartWaitingBar is in effect.
        /// </summary>
        void InitMainControl()
        {
            this.Dock = DockStyle.Fill;

            panelHeader.Dock = DockStyle.Top;
            panelHeader.Height = 80;

            // The height is set even though the panel is docked Fill, because InitOperationMenu
            // reads it to centre the buttons before any layout pass has sized the panel.
            panelOperationMenu.Dock = DockStyle.Fill;
            panelOperationMenu.Height = 80;

            panelGridViewList.Dock = DockStyle.Fill;

            //等待控件配置
            waitingBar.Visible = false;
            // The waiting bar starts hidden and stopped; StartWaitingBar and StopWaitingBar swap
            // its visibility with the grid and the header.
            waitingBar.StopWaiting();
            waitingBar.Dock = DockStyle.Fill;
            waitingBar.Location = new System.Drawing.Point(0, 0);
            waitingBar.Name = "radWaitingBar1";
            waitingBar.Size = new System.Drawing.Size(673, 449);
            waitingBar.TabIndex = 0;
            waitingBar.WaitingStyle = Telerik.WinControls.Enumerations.WaitingBarStyles.SegmentedRing;
            waitingBar.WaitingIndicators.Add(this.dotWaitingBar);
            waitingBar.WaitingSpeed = 100;
            this.dotWaitingBar.Name = "dotWaitingBar";
            this.waitingBar.WaitingStep = 2;
            waitingBar.WaitingSpeed = 90;

            this.dotWaitingBar.ElementColor = Color.FromArgb(200, 200, 200);
            // panelOperationMenu is not added here; InitOperationMenu places it inside
            // panelHeader.
            this.Controls.Add(this.waitingBar);

            this.Controls.Add(panelGridViewList);
            this.Controls.Add(panelHeader);
        }

        /// <summary>
        /// 开始等待
        /// </summary>
        public void StartWaitingBar()
        {
            // The grid and the header are hidden while waiting, so the fill-docked waiting bar is
            // the only visible child.
            radGridView.Visible = false;
            panelHeader.Visible = false;

            waitingBar.Visible = true;
            waitingBar.StartWaiting();
        }

        /// <summary>
        /// 停止等待
        /// </summary>
        public void StopWaitingBar()
        {
            waitingBar.Visible = false;
            waitingBar.StopWaiting();

            radGridView.Visible = true;
            panelHeader.Visible = true;
        }

        /// <summary>
        /// Lays out the two toolbar buttons left to right, each sized to its measured caption plus
        /// 30 pixels. For example, with the fixed height of 80 the top is (80 - 41) / 2 = 19, and a
        /// caption measuring 70 pixels gives a 100-pixel button with the next one starting 10
        /// pixels after it.
        /// </summary>
        void InitOperationMenu()
        {
            this.SuspendLayout();
            int buttonLeft = 20;
            int buttonTop = (panelOperationMenu.Height - 41) / 2;

            panelOperationMenu.Controls.Clear();

            this.btnRUpload.Tag = "RUpload";
            this.btnRUpload.Image = Res.button.normal.offlineu_d;
            this.btnRUpload.Size = new System.Drawing.Size(100, 26);
            this.btnRUpload.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.btnRUpload.Location = new System.Drawing.Point(20, buttonTop);
            this.btnRUpload.Text = CultureHelper.GetValue("RUploadOffline");
            this.btnRUpload.Click += new System.EventHandler(this.RUpload_Click);
            btnRUpload.Name = "btnRUpload";
            //增加文字加括号后按钮被撑大，修改磁贴按钮宽度
            SizeF sizeRefresh = this.btnRUpload.CreateGraphics().MeasureString(CultureHelper.GetValue("RUploadOffline"), MyCache.font12);
            // The initial 100x26 size is replaced here by the measured caption width plus 30, so
            // longer localized captions widen the button instead of being clipped.
            btnRUpload.Size = new Size(Convert.ToInt32(sizeRefresh.Width) + 30, 26);
            buttonLeft += btnRUpload.Width + 10;

            this.btnDelete.Tag = "Delete";
            this.btnDelete.Image = Res.button.normal.delete_d;
            this.btnDelete.Size = new System.Drawing.Size(100, 26);
            this.btnDelete.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.btnDelete.Location = new System.Drawing.Point(buttonLeft, buttonTop);
            this.btnDelete.Text = CultureHelper.GetValue("DeleteOffline");
            this.btnDelete.Click += new System.EventHandler(this.Delete_Click);
            this.btnDelete.Name = "btnDelete";
            sizeRefresh = this.btnDelete.CreateGraphics().MeasureString(CultureHelper.GetValue("DeleteOffline"), MyCache.font12);
            btnDelete.Size = new Size(Convert.ToInt32(sizeRefresh.Width) + 30, 26);
            buttonLeft += btnDelete.Width + 10;

            panelOperationMenu.Controls.Add(this.btnRUpload);
            panelOperationMenu.Controls.Add(this.btnDelete);

            panelHeader.Controls.Add(panelOperationMenu);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The toolbar buttons call the same methods as the matching context-menu items, so both
        /// paths behave alike.
        /// </summary>
        private void RUpload_Click(object sender, EventArgs e)
        {
            RUploadFile();
        }

        private void Delete_Click(object sender, EventArgs e)
        {
            DeleteOfflineFile();
        }

        /// <summary>
        /// Grid column indexes; they must match the order in which InitMasterDataControl adds the
        /// columns (0 image, 1 name, 2 size, 3 status, 4 offline time, 5 path).
        /// </summary>
        private sealed class FileEntityColumns
        {
            public const int FileName = 1;
            public const int FileSize = 2;
            public const int FileStatus = 3;
            public const int OfflineDt = 4;
            public const int Path = 5;
        }

        RadGridView radGridView;
        GridViewImageColumn gridViewFileImageColumn;//文件缩略图
        GridViewTextBoxColumn gridViewFileNameColumn;//文件名
        GridViewTextBoxColumn gridViewFileSizeColumn;//大小
        GridViewTextBoxColumn gridViewFilePathColumn;//文件路径
        GridViewDateTimeColumn gridViewFileOfflineDt;//离线修改时间
        GridViewTextBoxColumn gridViewFileStatusColumn;//状态

        /// <summary>
        /// Builds the read-only, multi-select grid with six fixed-width columns, the empty-list
        /// label, and the grid's event handlers.
        /// </summary>
        void InitMasterDataControl()
        {
            this.Dock = DockStyle.Fill;

            this.radGridView = new Telerik.WinControls.UI.RadGridView();
            this.radGridView.Name = "gvDoc";
            this.gridViewFileImageColumn = new Telerik.WinControls.UI.GridViewImageColumn();

            this.gridViewFileNameColumn = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            this.gridViewFileSizeColumn = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            this.gridViewFilePathColumn = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            this.gridViewFileOfflineDt = new Telerik.WinControls.UI.GridViewDateTimeColumn();
            this.gridViewFileStatusColumn = new Telerik.WinControls.UI.GridViewTextBoxColumn();

            this.panelGridViewList.SuspendLayout();
            this.SuspendLayout();

            this.gridViewFileImageColumn.HeaderText = string.Empty;
            this.gridViewFileImageColumn.Name = "ImageIco";
            this.gridViewFileImageColumn.Tag = "-1";
            this.gridViewFileImageColumn.Width = 50;
            this.gridViewFileImageColumn.ReadOnly = true;
            this.gridViewFileImageColumn.AllowResize = false;
            this.gridViewFileImageColumn.AllowReorder = false;

            this.gridViewFileNameColumn.HeaderText = CultureHelper.GetValue("FileName");
            this.gridViewFileNameColumn.Name = "FileName";
            this.gridViewFileNameColumn.Tag = "0";
            this.gridViewFileNameColumn.ReadOnly = true;
            this.gridViewFileNameColumn.AutoEllipsis = true;
            this.gridViewFileNameColumn.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.gridViewFileNameColumn.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            this.gridViewFileNameColumn.AllowResize = false;
            this.gridViewFileNameColumn.AllowReorder = false;

            this.gridViewFileStatusColumn.HeaderText = CultureHelper.GetValue("Status");
            this.gridViewFileStatusColumn.Name = "FileStatus";
            this.gridViewFileStatusColumn.Tag = "1";
            this.gridViewFileStatusColumn.ReadOnly = true;
            this.gridViewFileStatusColumn.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.gridViewFileStatusColumn.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            this.gridViewFileStatusColumn.AllowResize = false;
            this.gridViewFileStatusColumn.AllowReorder = false;

            this.gridViewFileSizeColumn.HeaderText = CultureHelper.GetValue("FileSize");
            this.gridViewFileSizeColumn.Name = "FileSize";
            this.gridViewFileSizeColumn.Tag = "2";
            this.gridViewFileSizeColumn.ReadOnly = true;
            this.gridViewFileSizeColumn.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.gridViewFileSizeColumn.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            this.gridViewFileSizeColumn.AllowResize = false;
            this.gridViewFileSizeColumn.AllowReorder = false;

            this.gridViewFilePathColumn.HeaderText = CultureHelper.GetValue("FilePath");
            this.gridViewFilePathColumn.Name = "FilePath";
            this.gridViewFilePathColumn.ReadOnly = true;
            this.gridViewFilePathColumn.AutoEllipsis = true;
            this.gridViewFilePathColumn.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.gridViewFilePathColumn.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            this.gridViewFilePathColumn.AllowResize = false;
            this.gridViewFilePathColumn.AllowReorder = false;

            this.gridViewFileOfflineDt.HeaderText = CultureHelper.GetValue("OfflineDt");
            this.gridViewFileOfflineDt.Name = "OfflineDt";
            this.gridViewFileOfflineDt.ReadOnly = true;
            this.gridViewFileOfflineDt.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.gridViewFileOfflineDt.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            this.gridViewFileOfflineDt.AllowResize = false;
            this.gridViewFileOfflineDt.AllowReorder = false;

            // The order of this array defines the column indexes that FileEntityColumns and
            // ModifyGridViewRow rely on.
            this.radGridView.MasterTemplate.Columns.AddRange(new Telerik.WinControls.UI.GridViewDataColumn[]{
            this.gridViewFileImageColumn,
            this.gridViewFileNameColumn,
            this.gridViewFileSizeColumn,
            this.gridViewFileStatusColumn,
            this.gridViewFileOfflineDt,
            this.gridViewFilePathColumn});

            this.radGridView.ShowRowHeaderColumn = false;
            this.radGridView.AllowAddNewRow = false;
            this.radGridView.AllowEditRow = false;
            this.radGridView.AllowRowResize = false;
            this.radGridView.EnableSorting = true;
            this.radGridView.AllowMultiColumnSorting = true;
            this.radGridView.ShowGroupPanel = false;
            this.radGridView.HorizontalScrollState = Telerik.WinControls.UI.ScrollState.AlwaysHide;
            // The 51-pixel row height and the 28-pixel header height below are repeated as literal
            // numbers in GridView_MouseUp's hit test, and the row height is also used by the
            // scrollbar width adjustment, so changing either value here needs matching changes
            // there.
            this.radGridView.TableElement.RowHeight = 51;
            this.radGridView.MultiSelect = true;
            this.radGridView.AllowCellContextMenu = false;
            this.radGridView.AllowColumnHeaderContextMenu = false;
            this.radGridView.AllowDrop = true;
            this.radGridView.AutoScroll = true;
            this.radGridView.ThemeName = "Office2013Light";
            this.radGridView.TableElement.TableHeaderHeight = 28;
            // Assigning the strip here is why InitRightCMSControl must have run before this
            // method.
            this.radGridView.ContextMenuStrip = this.mouMenuTool;
            Font font12 = new Font("微软雅黑", 12f, GraphicsUnit.Pixel);
            this.radGridView.Font = font12;
            this.radGridView.ForeColor = Color.FromArgb(102, 102, 102);

            // The "no files" label lives in the grid panel behind the grid; LoadData toggles it
            // and SetControlStyle centres it.
            this.laShowInfo.TabIndex = 0;
            this.laShowInfo.Text = CultureHelper.GetValue("NotFileEx");
            this.laShowInfo.ForeColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.laShowInfo.Font = new Font("微软雅黑", 12f, GraphicsUnit.Pixel);
            this.laShowInfo.Visible = false;
            this.laShowInfo.AutoSize = true;
            this.panelGridViewList.Controls.Add(this.laShowInfo);

            this.panelGridViewList.Controls.Add(this.radGridView);
            this.radGridView.CellFormatting += new CellFormattingEventHandler(this.GridView_CellFormatting);
            this.radGridView.ContextMenuOpening += new ContextMenuOpeningEventHandler(GridView_ContextMenuOpening);
            this.radGridView.MouseDoubleClick += new MouseEventHandler(GridView_MouseDoubleClick);
            this.radGridView.MouseUp += new MouseEventHandler(this.GridView_MouseUp);
            this.radGridView.SelectionChanged += new EventHandler(this.GridView_SelectionChanged);
            this.panelGridViewList.ResumeLayout(false);
            this.ResumeLayout(false);


        }

        /// <summary>
        /// 显示为在gridview中选择符合条件行数改变后触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridView_SelectionChanged(object sender, EventArgs e)
        {
            // Only the look of the toolbar follows the selection; actual availability is checked
            // again inside each action.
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
        /// 右键菜单使控件可用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridView_MouseUp(object sender, MouseEventArgs e)
        {

            // A click below the last row clears the selection: subtracting the 28-pixel header and
            // comparing with rows times 51 pixels. With 3 rows the limit is 153, so a release at Y
            // = 200 gives 172 > 153 and clears, while Y = 150 gives 122 and keeps it.
            if (e.Y - 28 > (this.radGridView.RowCount * 51))
            {
                this.radGridView.ClearSelection();
            }
            // Every item is first reset to grey with no handler, and then re-wired for the current
            // selection, so the menu always reflects the state at the moment of the mouse release.
            try
            {
                this.MouseRUpload.Image = Res.button.cms.offlineu_g;
                this.MouseRDownload.Image = Res.button.cms.offlined_g;
                this.MouseDelete.Image = Res.button.cms.rec_g;
                this.MouseToPaths.Image = Res.button.cms.to_g;

                this.MouseRUpload.ForeColor = Color.LightGray;
                this.MouseRDownload.ForeColor = Color.LightGray;
                this.MouseDelete.ForeColor = Color.LightGray;
                this.MouseToPaths.ForeColor = Color.LightGray;

                // ClearEvent removes each possible handler once before a new one is added, which
                // keeps every item at a single Click handler however often the mouse is released.
                ClearEvent(MouseRUpload);
                ClearEvent(MouseRDownload);
                ClearEvent(MouseDelete);
                ClearEvent(MouseToPaths);

                if (radGridView.SelectedRows.Count > 0)
                {
                    MouseRUpload.Image = Res.button.cms.offlineu_d;
                    MouseRDownload.Image = Res.button.cms.offlined_d;
                    MouseDelete.Image = Res.button.cms.rec_d;

                    MouseRUpload.ForeColor = mouseForeColor;
                    MouseRDownload.ForeColor = mouseForeColor;
                    MouseDelete.ForeColor = mouseForeColor;

                    MouseRUpload.Click += CMSItem_Click;
                    MouseRDownload.Click += CMSItem_Click;
                    MouseDelete.Click += CMSItem_Click;

                    // With several rows selected, the redirect item stays grey and only explains
                    // that it works on one file; it becomes active only when exactly one row is
                    // selected.
                    if (radGridView.SelectedRows.Count > 1)
                    {
                        MouseToPaths.Click += ControlErMaxMsg_Click;
                    }
                    if (radGridView.SelectedRows.Count == 1)
                    {
                        MouseToPaths.Image = Res.button.cms.to_d;
                        MouseToPaths.ForeColor = mouseForeColor;
                        MouseToPaths.Click += CMSItem_Click;
                    }
                }
                else
                {
                    // With nothing selected, every item stays grey and clicking it only asks the
                    // user to select an item.
                    MouseRUpload.Click += ControlACLMsg_Click;
                    MouseRDownload.Click += ControlACLMsg_Click;
                    MouseDelete.Click += ControlACLMsg_Click;
                    MouseToPaths.Click += ControlACLMsg_Click;

                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 操作权限不符合后点击菜单将执行此方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ControlACLMsg_Click(object sender, EventArgs e)
        {
            MessageBox.Show(CultureHelper.GetValue("SelectItemToEdit"), CultureHelper.GetValue("Information"));
        }

        /// <summary>
        /// 操作权限不符合后点击菜单将执行此方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ControlErMaxMsg_Click(object sender, EventArgs e)
        {
            MessageBox.Show(CultureHelper.GetValue("CantRedirectMuit"), CultureHelper.GetValue("Information"));
        }

        /// <summary>
        /// Removing a handler that is not attached does nothing, so this is valid in any state.
        /// </summary>
        private void ClearEvent(ToolStripMenuItem menuItem)
        {
            menuItem.Click -= CMSItem_Click;
            menuItem.Click -= ControlACLMsg_Click;
            menuItem.Click -= ControlErMaxMsg_Click;
        }

        /// <summary>
        /// 文件定位
        /// </summary>
        /// <param name="e">传文件到路径显示into Events</param>
        private void ToPaths(EventArgs e)
        {
            // Raises this control's DoubleClick event with the first selected row's file in eArgs,
            // so whoever subscribes to that event can show the file's location. Errors whose
            // message contains errorFileDeleted produce a user message; all errors are logged at
            // INFO level.
            try
            {
                if (radGridView.SelectedRows.Count > 0)
                {
                    TaskEntity task = radGridView.SelectedRows[0].Tag as TaskEntity;
                    if (task != null)
                    {
                        var file = task.File;
                        if (file != null)
                        {
                            eArgs.file = file;
                            base.OnDoubleClick(eArgs);
                        }
                    }
                }
                else if (radGridView.SelectedRows.Count == 0)
                {
                    MessageBox.Show(CultureHelper.GetValue("SelectItemRedirect"), CultureHelper.GetValue("Information"));
                }
                else if (radGridView.SelectedRows.Count > 1)
                {
                    MessageBox.Show(CultureHelper.GetValue("CantRedirectMuit"), CultureHelper.GetValue("Information"));
                }
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("errorFileDeleted"))
                {
                    MessageBox.Show(CultureHelper.GetValue("ErrorFileDeleted"), CultureHelper.GetValue("Information"));
                }
                LogHelper.WriterLog(LogHelper.LogType.INFO, DomainCache.UserInfo.userName, _ModuleName, ex.Message);
            }
        }
        /// <summary>
        /// Opens the local copy only when exactly one row is selected, passing LocalPath
        /// concatenated directly with LocalFileName along with the file id.
        /// </summary>
        private void GridView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (this.radGridView.SelectedRows.Count < 2 && this.radGridView.SelectedRows.Count > 0)
                {
                    TaskEntity task = radGridView.SelectedRows[0].Tag as TaskEntity;
                    _opreatorDoc.OpenOfflineFile(task.LocalPath + task.LocalFileName, task.FileId);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, ex.Message);
            }
        }

        /// <summary>
        /// Download and redirect are disabled for a multi-row selection and re-enabled for a single
        /// row; with no rows selected, the previous Enabled state is left unchanged.
        /// </summary>
        private void GridView_ContextMenuOpening(object sender, ContextMenuOpeningEventArgs e)
        {
            try
            {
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
                LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, ex.Message);
            }
        }

        /// <summary>
        /// Selected cells and filter-row cells keep the grid's own styling. Data cells get
        /// fill-free four-side borders, name and path cells get their full text as a tooltip, and
        /// status cells get an icon chosen from the row's task.
        /// </summary>
        void GridView_CellFormatting(object sender, CellFormattingEventArgs e)
        {
            if (e.CellElement.IsSelected) return;

            if (e.CellElement.RowInfo is Telerik.WinControls.UI.GridViewFilteringRowInfo)
            {
                return;
            }

            GridDataCellElement dataCell = e.CellElement as GridDataCellElement;

            if (dataCell != null)
            {
                //打开边框的显示
                dataCell.DrawFill = false;
                dataCell.DrawBorder = true;
                dataCell.BorderBoxStyle = Telerik.WinControls.BorderBoxStyle.FourBorders;
                dataCell.BorderDrawMode = Telerik.WinControls.BorderDrawModes.LeftOverTop;
                dataCell.ZIndex = 2;
                if (dataCell.Value != null && (dataCell.ColumnInfo.Name == "FileName" || dataCell.ColumnInfo.Name == "FilePath"))
                {
                    if (dataCell.Value != null)
                    {
                        dataCell.ToolTipText = dataCell.Value.ToString();
                    }
                }
            }

            // Statuses not listed in the switch leave the cell image as it was, and cells whose
            // row has no Tag get no status icon.
            if (dataCell != null && dataCell.Data.Name == "FileStatus")
            {
                dataCell.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;

                if (dataCell.RowInfo.Tag != null)
                {
                    OfflineStatus offStatus = (dataCell.RowInfo.Tag as TaskEntity).OfflineStatus;
                    switch (offStatus.ToString())
                    {
                        case "OfflineDownloading":
                        case "OfflineUploading":
                            dataCell.Image = Res.status.offlineRes.offline;
                            break;
                        case "OfflineUploadWating":
                            dataCell.Image = Res.status.offlineRes.offline2;
                            break;
                        case "OfflineDownloadCompleted":
                        case "OfflineUploadCompleted":
                            dataCell.Image = Res.status.offlineRes.offline3;
                            break;
                        case "OfflineDownloadWating":
                            dataCell.Image = Res.status.offlineRes.offline;
                            break;
                    }
                }
            }
        }

        ContextMenuStrip mouMenuTool;
        ToolStripMenuItem MouseRUpload;
        ToolStripMenuItem MouseRDownload;
        ToolStripMenuItem MouseDelete;
        ToolStripMenuItem MouseToPaths;

        /// <summary>
        /// Each item's Tag is the key that CMSItem_Click switches on, so the tag strings here and
        /// the case labels there must stay identical.
        /// </summary>
        void InitRightCMSControl()
        {
            mouMenuTool = new ContextMenuStrip();

            MouseRUpload = new System.Windows.Forms.ToolStripMenuItem();
            MouseRDownload = new System.Windows.Forms.ToolStripMenuItem();
            MouseDelete = new System.Windows.Forms.ToolStripMenuItem();
            MouseToPaths = new System.Windows.Forms.ToolStripMenuItem();

            MouseRUpload.Text = CultureHelper.GetValue("RUploadOffline");
            MouseRUpload.Image = Res.button.cms.offlineu_d;
            MouseRUpload.Tag = "RUpload";
            MouseRUpload.Click += new EventHandler(this.CMSItem_Click);
            MouseRDownload.Text = CultureHelper.GetValue("RDownloadOffline");
            MouseRDownload.Image = Res.button.cms.offlined_d;
            MouseRDownload.Tag = "RDownload";
            MouseRDownload.Click += new EventHandler(this.CMSItem_Click);
            MouseDelete.Text = CultureHelper.GetValue("DeleteOffline");
            MouseDelete.Image = Res.button.cms.rec_d;
            MouseDelete.Tag = "DeleteOfflineFile";
            MouseDelete.Click += new EventHandler(this.CMSItem_Click);
            MouseToPaths.Text = CultureHelper.GetValue("Redirect");
            MouseToPaths.Image = Res.button.cms.to_d;
            MouseToPaths.Tag = "ToPaths";
            MouseToPaths.Click += new EventHandler(this.CMSItem_Click);

            this.mouMenuTool.Items.AddRange(new ToolStripMenuItem[] {
            MouseRUpload,MouseRDownload,MouseDelete,MouseToPaths});
        }

        /// <summary>
        /// 右键菜单功能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CMSItem_Click(object sender, EventArgs e)
        {
            // Dispatches on the clicked item's Tag; an unknown tag does nothing.
            string cmsItemTagName = (sender as ToolStripMenuItem).Tag.ToString();
            switch (cmsItemTagName)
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
            }
        }
        #endregion

        /// <summary>
        /// Both timers are static, so they are shared by every instance of this control, and
        /// StartTimer or StopTimer on any instance affects all of them.
        /// </summary>
        private static System.Windows.Forms.Timer listenerScrolPositionO = new System.Windows.Forms.Timer();
        private static System.Windows.Forms.Timer listenerOfflineTask = new System.Windows.Forms.Timer();

        /// <summary>
        /// Both timers tick every 100 ms and are left stopped here; LoadData or StartTimer starts
        /// them.
        /// </summary>
        void InitTimer()
        {
            listenerScrolPositionO.Tick += new EventHandler(ListenerScrolPosition_Event);
            listenerScrolPositionO.Interval = 100;
            listenerScrolPositionO.Stop();

            listenerOfflineTask.Tick += new EventHandler(this.ListenerOfflineTask_Event);
            listenerOfflineTask.Interval = 100;
            listenerOfflineTask.Stop();
        }

        public void StartTimer()
        {
            listenerScrolPositionO.Start();
            listenerOfflineTask.Start();
        }

        public void StopTimer()
        {
            listenerScrolPositionO.Stop();
            listenerOfflineTask.Stop();
        }

        /// <summary>
        /// Sizes the grid one pixel wider on each side so its outer border sits outside the panel,
        /// and gives the name column whatever width the fixed columns leave. For example, a
        /// 1000-pixel control gives 1000 - 120 - 90 - 137 - 158 - 48 = 447 for the name column.
        /// </summary>
        void SetControlStyle()
        {
            this.radGridView.Width = panelGridViewList.Width + 2;
            this.radGridView.Height = panelGridViewList.Height + 1;
            this.radGridView.Location = new System.Drawing.Point(-1, 0);

            int fileSizeWidth = 120;
            int fileStatus = 90;
            int fileOffDtWidth = 137;
            int fileOffDirWidth = 158;//文件离线目录

            //文件名宽度
            int fileNameWidth = this.Width - fileSizeWidth - fileStatus - fileOffDtWidth - fileOffDirWidth - 48;

            this.radGridView.Columns[FileEntityColumns.FileName].Width = fileNameWidth;
            this.radGridView.Columns[FileEntityColumns.FileSize].Width = fileSizeWidth;
            this.radGridView.Columns[FileEntityColumns.FileStatus].Width = fileStatus;
            this.radGridView.Columns[FileEntityColumns.Path].Width = fileOffDirWidth;
            this.radGridView.Columns[FileEntityColumns.OfflineDt].Width = fileOffDtWidth;


            // The field keeps the computed name width so LoadDataForListView can reapply the
            // scrollbar reduction without redoing this arithmetic.
            this.fileNameWidth = this.radGridView.Columns[FileEntityColumns.FileName].Width;
            //如果文件数量大于grid的高度，则文件名宽度减滚动条宽度
            if (this.radGridView.Rows.Count * this.radGridView.TableElement.RowHeight > this.radGridView.Height)
            {
                // When rows times 51 pixels exceed the grid height a vertical scrollbar appears,
                // so 15 pixels are taken from the name column; in the example above, 447 becomes
                // 432.
                this.radGridView.Columns[FileEntityColumns.FileName].Width = this.fileNameWidth - 15;
            }
            // The label's top-left corner is placed 50 pixels up and left of the panel centre,
            // which puts it roughly in the middle.
            laShowInfo.Location = new System.Drawing.Point(this.panelGridViewList.Width / 2 - 50, this.panelGridViewList.Height / 2 - 50);
        }

        /// <summary>
        /// 滚动到底部更新拉取文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ListenerScrolPosition_Event(object sender, EventArgs e)
        {
            try
            {
                // The timer is stopped while the check runs and restarted after the try block, so
                // it restarts even when the check throws.
                listenerScrolPositionO.Stop();
                if (this.radGridView == null) return;
                int Maximum = this.radGridView.TableElement.VScrollBar.Maximum;
                int Value = this.radGridView.TableElement.VScrollBar.Value;
                int LargeChange = this.radGridView.TableElement.VScrollBar.LargeChange;

                // Fires when the view is within 10 scroll units of the bottom, is not at the very
                // top, and no load is already flagged. For example, Maximum 500, LargeChange 100
                // and Value 395 give 500 - 495 = 5, so both MyCache flags are set once and are not
                // set again while isShowLoading stays true.
                if ((Maximum - (Value + LargeChange)) <= 10 && Value != 0 && !ixvatro.torvenex.winform.component.MyCache.isShowLoading)
                {
                    ixvatro.torvenex.winform.component.MyCache.isShowLoading = true;
                    ixvatro.torvenex.winform.component.MyCache.IsLoadingClose = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, ex.Message);
            }
            listenerScrolPositionO.Start();
        }

        /// <summary>
        /// The button look is recomputed from the current selection whenever the label is hidden.
        /// </summary>
        public void HideShowInfo()
        {
            this.laShowInfo.Visible = false;
            EnableBtn(this.radGridView.SelectedRows.Count > 0 ? true : false);
        }

        public void ClearSelectedItem()
        {
           this.radGridView.ClearSelection();
        }

        /// <summary>
        /// Only text colour and images change: darker grey with the active icons when enabled,
        /// light grey with the grey icons when disabled.
        /// </summary>
        private void EnableBtn(bool isEnable)
        {
            if (isEnable)
            {
                this.btnRUpload.ButtonElement.TextElement.ForeColor = Color.FromArgb(120, 120, 120);
                this.btnDelete.ButtonElement.TextElement.ForeColor = Color.FromArgb(120, 120, 120);

            }
            else
            {
                this.btnRUpload.ButtonElement.TextElement.ForeColor = Color.FromArgb(204, 204, 204);
                this.btnDelete.ButtonElement.TextElement.ForeColor = Color.FromArgb(204, 204, 204);
            }
            this.btnRUpload.Image = isEnable ? Res.button.normal.upload_d : Res.button.normal.upload_g;
            this.btnDelete.Image = isEnable ? Res.button.normal.delete_d : Res.button.normal.delete_g;
        }

        /// <summary>
        /// 离线相关事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="timeEvent"></param>
        public void ListenerOfflineTask_Event(object sender, EventArgs timeEvent)
        {
            // The timer is stopped so no tick is queued while LoadData runs; LoadData also
            // restarts it at its end.
            listenerOfflineTask.Stop();
            LoadData();
            listenerOfflineTask.Start();
        }

        /// <summary>
        /// Reloads every current offline task and merges them into the grid. A null result shows
        /// the "no files" label only when the grid is already empty, while any non-null result,
        /// even an empty array, hides it. After an error the loading-close flag is set, and the
        /// polling timer is restarted in every case.
        /// </summary>
        void LoadData()
        {
            try
            {
                TaskEntity[] AllTask = null;
                TaskEntity[] currentOfflineTask = null;
                List<TaskEntity> allOfflineTask = new List<TaskEntity>();

                // The returned array is the whole current set of tasks; LoadDataForListView treats
                // anything missing from it as gone and removes its row.
                AllTask = MyCache.GetOfflineTaskRecord().GetCurrentOfflineTaskAll();

                if (AllTask != null && AllTask.Length > 0)
                {
                    allOfflineTask.AddRange(AllTask.ToList());
                }
                if (currentOfflineTask != null && currentOfflineTask.Length > 0)
                {
                    allOfflineTask.AddRange(currentOfflineTask.ToList());
                }

                //判断布局
                if (null == AllTask)
                {
                    if (this.radGridView.Rows.Count == 0)
                    {
                        laShowInfo.Visible = true;
                    }
                }
                else
                {
                    laShowInfo.Visible = false;
                }
                // An empty list here makes LoadDataForListView remove every row.
                LoadDataForListView(allOfflineTask);

            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, ex.Message);
                MyCache.IsLoadingClose = true;
            }

            listenerOfflineTask.Start();
        }

        /// <summary>
        /// Merges the tasks into the existing rows by FileId instead of rebuilding the grid, so row
        /// order and selection survive each 100 ms refresh. Existing rows are updated in place, new
        /// tasks are appended, and rows whose task is absent from the list, or whose task is a
        /// finished upload, are removed from the grid and from the offline task record.
        /// </summary>
        public void LoadDataForListView(List<TaskEntity> AllTask)
        {
            // When the grid starts empty the first fill is followed by ClearSelection, so the
            // initial load ends with no row selected.
            bool isBrokeingEvent = this.radGridView.Rows.Count == 0 ? true : false;

            this.radGridView.SuspendLayout();

            if (AllTask != null && AllTask.Count > 0)
            {
                try
                {
                    bool isExist = false;

                    // A linear search per task, so each refresh costs tasks times rows
                    // comparisons. When no row matches, index ends equal to the row count, which
                    // is the position of the row AddNew appends; for example, with 3 rows and no
                    // match, index is 3 and the new row becomes row 3.
                    foreach (TaskEntity task in AllTask)
                    {
                        int index = 0;
                        isExist = false;
                        foreach (GridViewRowInfo currentRow in this.radGridView.Rows)
                        {
                            TaskEntity tgv = currentRow.Tag as TaskEntity;
                            if (tgv != null)
                            {
                                if (tgv.FileId == task.FileId)
                                {
                                    isExist = true;
                                    ModifyGridViewRow(index, task, imgPath);
                                    break;
                                }
                            }

                            index++;
                        }

                        // Any exception during the merge is swallowed, and the removal pass below
                        // still runs.
                        if (isExist == false)
                        {
                            if (!string.IsNullOrEmpty(task.FileId.ToString()))
                            {
                                this.radGridView.Rows.AddNew();
                                ModifyGridViewRow(index, task, imgPath);
                            }
                        }
                    }
                }
                catch (Exception e) { }

                //移除行
                bool isDeleteIType = false;
                // The rows are copied to a list first because removing rows while enumerating the
                // live collection would change it mid-loop.
                foreach (GridViewRowInfo gvi in this.radGridView.Rows.Cast<GridViewRowInfo>().ToList())
                {
                    isDeleteIType = false;
                    TaskEntity task = gvi.Tag as TaskEntity;

                    if (task != null)
                    {
                        foreach (TaskEntity unloadTask in AllTask)
                        {
                            if (task.FileId == unloadTask.FileId)
                            {
                                isDeleteIType = true;
                                break;
                            }
                        }
                    }

                    // Because && binds tighter than ||, a row goes when its task is absent from
                    // the new list, or when it is an upload whose status is Finish, even if it is
                    // still listed.
                    if (!isDeleteIType || task.TaskType == TaskMode.Upload && task.TaskStatus == TaskStatus.Finish)
                    {
                        this.radGridView.Rows.Remove(gvi);
                        MyCache.GetOfflineTaskRecord().Delete(task);
                    }
                }
            }
            else
            {
                //清空数据集
                foreach (GridViewRowInfo gvi in this.radGridView.Rows.Cast<GridViewRowInfo>().ToList())
                {
                    this.radGridView.Rows.Remove(gvi);
                }
            }
            if (isBrokeingEvent)
            {
                radGridView.ClearSelection();
            }

            //如果文件数量大于grid的高度，则文件名宽度减滚动条宽度
            if (this.radGridView.Rows.Count * this.radGridView.TableElement.RowHeight > this.radGridView.Height)
            {
                // Reapplies the scrollbar width reduction, using the width last stored by
                // SetControlStyle.
                this.radGridView.Columns[FileEntityColumns.FileName].Width = fileNameWidth - 15;
            }

            this.radGridView.ResumeLayout();
        }

        /// <summary>
        /// Writes one task into an existing row and stores the task in the row's Tag, which
        /// CellFormatting, the action handlers and the next merge all read.
        /// </summary>
        private void ModifyGridViewRow(int index, TaskEntity task, string imgPath)
        {
            string ExtStr = Path.GetExtension(task.FileName);

            this.radGridView.Rows[index].Cells[FileEntityColumns.FileName].Value = task.FileName;

            string statusString = string.Empty;
            switch (task.OfflineStatus.ToString())
            {
                case "OfflineDownloading":
                    statusString = CultureHelper.GetValue("OfflineDownloading");
                    break;
                case "OfflineDownloadCompleted":
                    try
                    {
                        statusString = CultureHelper.GetValue("OfflineDownloadCompleted");
                        // A completed download is shown as waiting to upload once the local copy's
                        // last-write time is later than the recorded LocalFileLastUpdateDate. A
                        // MinValue date skips the check, any file error is swallowed, and the task
                        // object is changed in place, so CellFormatting then shows the matching
                        // icon.
                        FileInfo localFileInfo = new FileInfo((task.LocalPath + task.LocalFileName));
                        if ((localFileInfo != null) && (localFileInfo.Exists))
                        {
                            if (!task.LocalFileLastUpdateDate.Equals(DateTime.MinValue))
                            {
                                if (localFileInfo.LastWriteTime.CompareTo(task.LocalFileLastUpdateDate) > 0)
                                {
                                    statusString = CultureHelper.GetValue("OfflineUploadWating");
                                    task.OfflineStatus = OfflineStatus.OfflineUploadWating;
                                }
                            }
                        }
                    }
                    catch (Exception e) { }
                    break;
                case "OfflineUploadWating":
                    statusString = CultureHelper.GetValue("OfflineUploadWating");
                    break;
                case "OfflineUploading":
                    statusString = CultureHelper.GetValue("OfflineUploading");
                    break;
                case "OfflineUploadCompleted":
                    statusString = CultureHelper.GetValue("OfflineUploadCompleted");
                    break;
                default:
                    statusString = CultureHelper.GetValue("OfflineWattingDownload");
                    break;
            }

            // A Lost task keeps its status text but gets a fixed failure suffix appended.
            this.radGridView.Rows[index].Cells[FileEntityColumns.FileStatus].Value = task.TaskStatus == TaskStatus.Lost ? statusString + "-失败" : statusString;
            // Shows transferred size over total size. A finished task shows the total twice;
            // otherwise Progress is treated as a percentage, so Progress 40 of a 1000-byte file
            // shows the formatted form of 400 over that of 1000.
            this.radGridView.Rows[index].Cells[FileEntityColumns.FileSize].Value = task.TaskStatus == TaskStatus.Finish ? FileSize.Format(task.FileSize) + "/" + FileSize.Format(task.FileSize) : FileSize.Format((long)(task.Progress * task.FileSize / 100)) + "/" + FileSize.Format(task.FileSize);
            this.radGridView.Rows[index].Cells[FileEntityColumns.OfflineDt].Value = task.CreateTime.ToString("yyyy/MM/dd HH:mm:ss");
            this.radGridView.Rows[index].Cells[FileEntityColumns.Path].Value = task.File != null ? task.File.Path : "";
            radGridView.Rows[index].Tag = task;//datagridView 的Tag方便后续操作取值,填值要用Rows
            //设置图标
            int ImageGrayIndex = FormHelper.GetImage(false, ExtStr, false, task.File.FileType == FileEntityType.File ? false : true, task.File.mode.Equals(FileModeType.Create) ? true : false, task.File.mode.Equals(FileModeType.Edit) ? true : false) + 1;
            
            //设置grid缩略图
            Image icon;
            // The index from FormHelper.GetImage plus one names the png to load; it is read from
            // disk only on the first miss and then served from the static cache.
            if (!iconCache.TryGetValue(ImageGrayIndex, out icon))
            {
                icon = Image.FromFile(imgPath + ImageGrayIndex + ".png");
                iconCache[ImageGrayIndex] = icon;
            }
            this.radGridView.Rows[index].Cells[0].Value = icon;
        }

        /// <summary>
        /// 页面改变后事件(改变文件名的宽度,Href的宽度)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UCSizeChanged(object sender, EventArgs e)
        {
            SetControlStyle();
        }

        /// <summary>
        /// For each selected task, re-fetches the server's size and MD5, replaces the old offline
        /// record and queues a fresh offline download into the task's offline folder. Uploading
        /// tasks are skipped, and so are downloading tasks that have not failed. Edited tasks ask
        /// before their local changes are replaced. OfflineTransmissionTaskCompleteEvent is raised
        /// with 2 after the loop.
        /// </summary>
        private void RDownload()
        {
            try
            {
                if (this.radGridView.SelectedRows.Count > 0)
                {
                    string downlodeingFiles = string.Empty;
                    foreach (GridViewRowInfo gri in radGridView.SelectedRows)
                    {

                        TaskEntity task = gri.Tag as TaskEntity;

                        // The skipped names accumulate across rows, so each message lists every
                        // name skipped so far, separated by commas.
                        if (task.OfflineStatus.Equals(OfflineStatus.OfflineUploading))
                        {
                            if (!string.IsNullOrEmpty(downlodeingFiles))
                            {
                                downlodeingFiles = downlodeingFiles + "," + task.File.FileName;
                            }
                            else
                            {
                                downlodeingFiles = task.File.FileName;
                            }
                            if (!string.IsNullOrEmpty(downlodeingFiles))
                            {
                                MessageBox.Show(downlodeingFiles + CultureHelper.GetValue("InfoOfflineUploading"), CultureHelper.GetValue("Information"));
                            }
                            continue;
                        }

                        if (task.OfflineStatus.Equals(OfflineStatus.OfflineDownloading) && !task.TaskStatus.Equals(TaskStatus.Lost))
                        {
                            if (!string.IsNullOrEmpty(downlodeingFiles))
                            {
                                downlodeingFiles = downlodeingFiles + "," + task.File.FileName;
                            }
                            else
                            {
                                downlodeingFiles = task.File.FileName;
                            }
                            if (!string.IsNullOrEmpty(downlodeingFiles))
                            {
                                MessageBox.Show(downlodeingFiles + CultureHelper.GetValue("InfoOfflineDownloading"), CultureHelper.GetValue("Information"));
                            }
                            continue;
                        }

                        bool isDown = true;
                        // && binds tighter than ||, so the prompt appears for a task waiting to
                        // upload, or for an uploading task whose status is Lost.
                        if (task.OfflineStatus == OfflineStatus.OfflineUploadWating || task.OfflineStatus.Equals(OfflineStatus.OfflineUploading) && task.TaskStatus.Equals(TaskStatus.Lost))
                        {
                            if (MessageBox.Show(task.File.FileName + CultureHelper.GetValue("InfoIsRDownload"), CultureHelper.GetValue("Information"), MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                            {
                                isDown = false;
                            }
                        }
                        if (isDown)
                        {
                            FileEntity serverFileEntity = _opreatorDoc.GetFileAttribute(task.FileId, task.FileType);
                            task.FileSize = serverFileEntity.FileSize;
                            task.FileMd5 = serverFileEntity.Md5;
                            // The old record is deleted and committed before the new download is
                            // queued, so the record does not keep both entries.
                            MyCache.GetOfflineTaskRecord().Delete(task.TaskType, task);
                            MyCache.GetOfflineTaskRecord().Commit();

                            // The folder is the last digit of FileId / 1000. For example, 12345 /
                            // 1000 = 12 gives folder "2", 5678 gives "5" and 999 gives "0", so the
                            // path is appStartRoot followed by that digit.
                            long offlineDir = task.File.FileId / 1000;
                            string offlineFileDirName = string.Empty;
                            if (offlineDir.ToString().Length > 1)
                            {
                                offlineFileDirName = offlineDir.ToString().Substring(offlineDir.ToString().Length - 1);
                            }
                            else
                            {
                                offlineFileDirName = offlineDir.ToString();
                            }
                            string offlineISavePath = MyCache.appStartRoot + "\\" + offlineFileDirName + "\\";
                            _fileTsTask.AddOfflineDownTask(task.File, offlineISavePath);
                        }
                    }
                    // Raised once after all selected rows are handled, even when every row was
                    // skipped.
                    OfflineTransmissionTaskCompleteEvent(2);
                }
                else
                {
                    // The catch below only informs the user when the message contains
                    // errorFileDeleted; other errors are dropped silently.
                    MessageBox.Show(CultureHelper.GetValue("InfoSelectItemToRDownload"), CultureHelper.GetValue("Information"));

                }
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("errorFileDeleted"))
                {
                    MessageBox.Show(CultureHelper.GetValue("ErrorFileDeleted"), CultureHelper.GetValue("Information"));
                }
            }
        }

        /// <summary>
        /// Uploads each selected task that is either a finished download or a failed upload; any
        /// other task gets a message saying it cannot be uploaded while downloading.
        /// OfflineTransmissionTaskCompleteEvent is raised with 1 whenever at least one row was
        /// selected.
        /// </summary>
        private void RUploadFile()
        {
            if (this.radGridView.SelectedRows.Count > 0)
            {
                List<TaskEntity> offTasks = new List<TaskEntity>();

                for (int i = 0; i < radGridView.SelectedRows.Count; i++)
                {
                    TaskEntity task = radGridView.SelectedRows[i].Tag as TaskEntity;
                    offTasks.Add(task);
                }

                if (offTasks.Count > 0)
                {
                    for (int i = 0; i < offTasks.Count; i++)
                    {
                        if (((offTasks[i].TaskType == TaskMode.Download && offTasks[i].TaskStatus == TaskStatus.Finish) || (offTasks[i].TaskStatus == TaskStatus.Lost && offTasks[i].TaskType == TaskMode.Upload)))
                        {
                            // Uses the same last-digit folder rule as RDownload, so the file is
                            // looked up where that method saved it; for example, FileId 12345 maps
                            // to appStartRoot\2\ followed by LocalFileName.
                            long offlineDir = offTasks[i].File.FileId / 1000;
                            string offlineFileDirName = string.Empty;
                            if (offlineDir.ToString().Length > 1)
                            {
                                offlineFileDirName = offlineDir.ToString().Substring(offlineDir.ToString().Length - 1);
                            }
                            else
                            {
                                offlineFileDirName = offlineDir.ToString();
                            }
                            string offlineLocalteFilePath = MyCache.appStartRoot + "\\" + offlineFileDirName + "\\" + offTasks[i].LocalFileName;

                            UploadFile(offTasks[i], offlineLocalteFilePath, offTasks[i].ParentFolderId, false, string.Empty, offTasks[i].File.FileType, offTasks[i].File.Version);
                        }
                        else
                        {
                            MessageBox.Show(offTasks[i].File.FileName + CultureHelper.GetValue("InfoCantUploadInDownloading"), CultureHelper.GetValue("Information"));
                        }
                    }
                    offTasks.Clear();
                }

                OfflineTransmissionTaskCompleteEvent(1);
            }
            else
            {
                MessageBox.Show(CultureHelper.GetValue("InfoSelectItemToUploading"), CultureHelper.GetValue("Information"));

            }
        }

        /// <summary>
        /// Both timers are paused so the polling refresh cannot re-add or update rows while they
        /// are being deleted, and they are restarted on success and after an exception.
        /// </summary>
        private void DeleteOfflineFile()
        {
            StopTimer();

            try
            {
                if (this.radGridView.SelectedRows.Count > 0)
                {
                    // The selected-rows collection is kept so the same rows can be removed from
                    // the grid after the records are deleted.
                    GridViewSelectedRowsCollection svi = radGridView.SelectedRows;
                    for (int i = 0; i < radGridView.SelectedRows.Count; i++)
                    {
                        GridViewRowInfo gri = radGridView.SelectedRows[i];

                        if (gri.Tag != null)
                        {
                            TaskEntity task = gri.Tag as TaskEntity;
                            bool isDelet = true;
                            // A task waiting to upload has local edits, so the user must confirm
                            // that they will be discarded.
                            if (task.OfflineStatus == OfflineStatus.OfflineUploadWating)
                            {
                                if (MessageBox.Show(task.File.FileName + CultureHelper.GetValue("InfoOfflineContentEditIsDelete"), CultureHelper.GetValue("Information"), MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                                {
                                    isDelet = false;
                                }
                            }

                            if (isDelet)
                            {
                                // Unlock failures are ignored so the local task and record are
                                // still removed.
                                try
                                {
                                    _opreatorDoc.UnLockDocById(task.FileId, DtoConverter.ToFileType(task.FileType));
                                }
                                catch (Exception ex) { }

                                // The stop id in MyCache is set according to the task's type
                                // before the task is deleted from the queue and the record.
                                if (task.TaskType == TaskMode.Download)
                                {
                                    MyCache.downloadStopTaskId = task.TaskId;
                                }
                                else
                                {
                                    MyCache.upLoadStopTaskId = task.TaskId;
                                }
                                MyCache.GetTaskQueue().Delete(task.TaskType, task);
                                MyCache.GetOfflineTaskRecord().Delete(task.TaskType, task);
                            }
                        }
                    }

                    // A copy is taken before removal because removing selected rows changes the
                    // selection collection.
                    foreach (GridViewRowInfo gri in svi.Cast<GridViewRowInfo>().ToList())
                    {
                        radGridView.Rows.Remove(gri);
                    }

                }
                else
                {
                    MessageBox.Show(CultureHelper.GetValue("InfoSelectItemToDelete"), CultureHelper.GetValue("Information"));
                }
                StartTimer();
            }
            catch (Exception ex)
            {
                StartTimer();
            }
        }

        /// <summary>
        /// Before uploading, checks the server copy's lock. If the current user holds the lock,
        /// upload proceeds; if another user holds it, the upload is refused; if there is no lock,
        /// the user is asked first, and nothing happens when the server entity is null. The
        /// isinteract and isinteractFileName parameters are not read here.
        /// </summary>
        private void UploadFile(TaskEntity task, string localSaveFileFullPath, long folderId, bool isinteract, string isinteractFileName, FileEntityType fileType, long locaFileVersion)
        {
            FileInfo localFile = new FileInfo(localSaveFileFullPath);
            try
            {
                // Guards against the local path naming a folder rather than a file.
                if (!Directory.Exists(localSaveFileFullPath))
                {
                    FileEntity serverFileEntity = _opreatorDoc.QueryFileByFileIdEx(task.FileId, fileType, task.ShareId);
                    if (serverFileEntity != null && serverFileEntity.lockByDTO != null)
                    {
                        if (serverFileEntity.lockByDTO.lockByUserId == DomainCache.UserInfo.userId)
                        {
                            UploadFileLogic(task, folderId, fileType, locaFileVersion, localFile, serverFileEntity);
                        }
                        else
                        {
                            MessageBox.Show(CultureHelper.GetValue("InfoOtherUserLockFile"), CultureHelper.GetValue("Information"));
                        }
                    }
                    else
                    {
                        if (serverFileEntity != null && MessageBox.Show(task.File.FileName + CultureHelper.GetValue("InfoOfflineFileIsUnlockToUpload"), CultureHelper.GetValue("Information"), MessageBoxButtons.OKCancel) == DialogResult.OK)
                        {
                            UploadFileLogic(task, folderId, fileType, locaFileVersion, localFile, serverFileEntity);
                        }
                    }
                }
                else
                {
                    MessageBox.Show(CultureHelper.GetValue("InfoGetFileInfoFaild"), CultureHelper.GetValue("Information"));
                }
            }
            catch (Exception e)
            {
                // When the server reports the file as deleted, the user may pick a target folder
                // and upload the local copy there as a new file. A chosen id of 0 is the
                // enterprise root, where uploading is refused.
                if (e.Message == "errorFileDeleted")
                {
                    try
                    {
                        if (MessageBox.Show(task.File.FileName + CultureHelper.GetValue("InfoFileDeletedToEnt"), CultureHelper.GetValue("Information"), MessageBoxButtons.OKCancel) == DialogResult.OK)
                        {
                            FrmFileSavePath fsp = new FrmFileSavePath(3, task.FileType, FileEntityType.Folder);
                            fsp.ShowDialog();
                            if (!FrmFileSavePath.TofolderId.Equals(string.Empty))
                            {
                                if (FrmFileSavePath.TofolderId != 0)
                                {
                                    task.FileType = FileEntityType.File;
                                    NewFile(task, FrmFileSavePath.TofolderId, FileEntityType.File, localFile, task.File.FileName);

                                }
                                else
                                {
                                    MessageBox.Show(CultureHelper.GetValue("InfoEntRootCantUploadFile"), CultureHelper.GetValue("Information"));
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, "本地交互文件被删除另存至个人目录时错误." + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the server's upload check under a fresh guid, then queues the offline upload. If
        /// the server rejects the name as a duplicate and the user agrees, SaveAsNewFile asks for
        /// another name and calls back here, repeating until the name is accepted or the user
        /// cancels. Other errors are swallowed.
        /// </summary>
        private static void NewFile(TaskEntity task, long folderId, FileEntityType fileType, FileInfo localFile, string fileName)
        {
            FileService _service = new FileService();
            try
            {
                Random random = new Random();
                // The guid gets a three-digit random suffix, because Next(100, 999) returns 100
                // through 998.
                string guid = Guid.NewGuid().ToString() + random.Next(100, 999);

                _service.UploadCheck(localFile, folderId, DtoConverter.ToFileType(fileType), guid, String.Empty, false, 0, fileName, task.OldGuid, 0, 0, string.Empty, 0,string.Empty, 0, task.ShareId, false);
                _fileTsTask.AddOfflineUploadTask(task, task.FileId, folderId, task.Version, task.FileName, fileType, localFile, task.File, 0);
 
            }
            catch (Exception ex)
            {
                if (ex.Message.Equals("errorSameFile") && MessageBox.Show(task.File.FileName + CultureHelper.GetValue("InfoOfflineFileNameSame"), CultureHelper.GetValue("Information"), MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    SaveAsNewFile(task, folderId, fileType, localFile);
                }
            }
        }

        /// <summary>
        /// An edited or failed-upload task is queued for upload only when the server version still
        /// equals the local version; otherwise the user is offered a renamed copy. A task without
        /// edits instead offers to end offline editing: it unlocks the server file and removes the
        /// task from the queue and the offline record.
        /// </summary>
        private static void UploadFileLogic(TaskEntity task, long folderId, FileEntityType fileType, long locaFileVersion, FileInfo localFile, FileEntity fileEntity)
        {
            if (task.OfflineStatus == OfflineStatus.OfflineUploadWating || task.OfflineStatus.Equals(OfflineStatus.OfflineUploading) && task.TaskStatus.Equals(TaskStatus.Lost))
            {
                if (fileEntity.Version == locaFileVersion)
                {
                    _fileTsTask.AddOfflineUploadTask(task, task.FileId, folderId, task.Version, task.FileName, fileType, localFile, task.File, 0);
                }
                else
                {
                    if (MessageBox.Show(task.File.FileName + CultureHelper.GetValue("InfoFileDeletedIsRename"), CultureHelper.GetValue("Information"), MessageBoxButtons.OKCancel) == DialogResult.OK)
                    {
                        SaveAsNewFile(task, folderId, fileType, localFile);
                    }
                }
            }
            else
            {
                if (MessageBox.Show(task.File.FileName + CultureHelper.GetValue("InfoOfflineNotEditd"), CultureHelper.GetValue("Information"), MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    _opreatorDoc.UnLockDocById(task.FileId, DtoConverter.ToFileType(task.FileType));
                    if (task.TaskType == TaskMode.Download)
                    {
                        MyCache.downloadStopTaskId = task.TaskId;
                    }
                    else
                    {
                        MyCache.upLoadStopTaskId = task.TaskId;
                    }
                    MyCache.GetTaskQueue().Delete(task);
                    MyCache.GetOfflineTaskRecord().Delete(task);
                }
            }
        }

        /// <summary>
        /// Requires the file name to contain a dot, because LastIndexOf splits the name there. For
        /// example, for "report.docx" the dialog is filled with "report", and a new name "report2"
        /// becomes "report2.docx". An empty result from the dialog means nothing is saved.
        /// </summary>
        private static void SaveAsNewFile(TaskEntity task, long folderId, FileEntityType fileType, FileInfo localFile)
        {
            FrmReFileName drReName = new FrmReFileName(task.FileName.Substring(0, task.FileName.LastIndexOf(".")));
            drReName.ShowDialog();
            if (!FrmReFileName.ReName.Equals(string.Empty))
            {
                task.File.FileName = FrmReFileName.ReName + task.FileName.Substring(task.FileName.LastIndexOf("."));
                NewFile(task, folderId, fileType, localFile, task.File.FileName);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets only the base look and size of the control; all child controls are created by the
        /// Init methods called from the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "gvOffilineDoc";
            this.Size = new System.Drawing.Size(655, 466);
            this.ResumeLayout(false);
        }
    }
}
