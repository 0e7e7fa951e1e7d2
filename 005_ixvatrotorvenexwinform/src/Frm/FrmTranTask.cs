/*
 * Shows the transfer list: one grid for upload tasks and one for download tasks, with buttons to
 * start, stop, cancel and clear tasks. A single shared instance is built through CIFrmTranTask,
 * and closing the window only hides it. Task lists are read from the MyCache task stores into two
 * static BindingLists that back the grids, and are reloaded whenever another form raises an
 * add-to-queue event. Per-task progress events are collected in queues and applied to the grid at
 * most about once a second, either straight from the event or from two one-second timers, and
 * always on the UI thread. Cell formatting draws each row's icon, progress bar and action buttons,
 * and writes an action string into each button cell's Value; the cell click handler switches on
 * that string to act on the task and the stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using ixvatro.component;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using ixvatro.torvenex.winform.core;
using ixvatro.torvenex.repository.model;
using System.ComponentModel;
using ixvatro.torvenex.domain;
using Telerik.WinControls.Data;
using ixvatro.torvenex.repository;
using System.IO;
using System.Threading;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.component.skin;
using ixvatro.torvenex.winform.component.Contorl.CustomControl;
using ixvatro.torvenex.winform.component.Contorl.UserContorl;
using ixvatro.torvenex.winform.Res;
using ixvatro.torvenex.winform.Res.status;
using ixvatro.torvenex.winform.Res.button;
using ixvatro.torvenex.winform.usercontorl;
using ixvatro.torvenex.winform.component.Contorl;
using Telerik.WinControls.Primitives;
using ixvatro.torvenex.domain.model.status;

namespace ixvatro.torvenex.winform.Frm
{
    public partial class FrmTranTask : RadSkinMain
    {
        /// <summary>
        /// Binding source of the upload grid. LoadUploadTask clears this list and then puts a new
        /// instance in the field, so any code that keeps the old reference is left holding an empty
        /// list that no grid shows.
        /// </summary>
        public static BindingList<TaskEntity> AllUploadTask = new BindingList<TaskEntity>();
        /// <summary>
        /// Binding source of the download grid. LoadDownTask replaces it in the same way that
        /// LoadUploadTask replaces AllUploadTask.
        /// </summary>
        public static BindingList<TaskEntity> AllDownloadTask = new BindingList<TaskEntity>();
        readonly string _ModuleName = "FrmTranTask";
        /// <summary>
        /// Set to true at the end of the constructor and back to false by the first Load, so
        /// InitListData runs only once in the life of the shared instance.
        /// </summary>
        bool isInitLoad = false;
        /// <summary>
        /// The shared instance returned by CIFrmTranTask. FormClosing cancels every close, so the
        /// instance lives until the process exits.
        /// </summary>
        private static FrmTranTask _instance = null;
        private static readonly object lockHelper = new object();
        /// <summary>
        /// The tab that is showing. SetUploadingStyle and SetDownloadingStyle set it, and
        /// AllTaskCompleteStatus reads it to choose which list to recount.
        /// </summary>
        TaskMode taskMode = TaskMode.upload;
        Color btnTabHoverColor = Color.FromArgb(225, 236, 229);
        System.Timers.Timer timer = new System.Timers.Timer();
        /// <summary>
        /// The folder-detail dialog while it is open. FrmTranTask_Activated forwards activation to
        /// it, and the double-click handler sets it back to null when the dialog closes.
        /// </summary>
        FrmTranTaskChild frm;
        BaseOpreator _opreatorDoc = BaseOpreator.CIOpreatorFLogic();
        FileTransmissionTask _fileTsTask = FileTransmissionTask.CIFileTransmissionTask();
        FileServiceLogic _fileServiceLogic = FileServiceLogic.CIFileServiceLogic();
        System.Drawing.Font progressFont = new System.Drawing.Font(MyCache.fs, 3);
        /// <summary>
        /// Upload tasks whose status is not Complete. AllTaskCompleteStatus rebuilds this list, and
        /// ShowFrom reads it to choose the tab to open.
        /// </summary>
        public List<TaskEntity> _uploadNoCompleteTask = new List<TaskEntity>();
        /// <summary>
        /// Download tasks whose status is not Complete. AllTaskCompleteStatus rebuilds it and
        /// ShowFrom reads it.
        /// </summary>
        public List<TaskEntity> _downNoCompleteTask = new List<TaskEntity>();
        /// <summary>
        /// Raised by CommitTask, which runs on a worker thread, and by btnAllUploadCover_Click,
        /// once the new tasks are written to the local stores.
        /// </summary>
        public event PelrafenDelegate.NotifyAddQueenCompleteHandler NotifyAddQueenCompleteEvent;
        public static event PelrafenDelegate.NotifySearchFileHandler NotifySearchFileEvent;
        /// <summary>
        /// Raised with 1 for uploads or 2 for downloads, plus a flag that says whether tasks were
        /// newly added, after each reload or state change.
        /// </summary>
        public event PelrafenDelegate.NotifyTransmissionTaskCompleteHandler TransmissionTaskCompleteEvent;
        /// <summary>
        /// Fires every second on a thread-pool thread. It flushes queued upload updates that the
        /// event handler held back while the last flush was less than a second old.
        /// </summary>
        System.Timers.Timer listenerUploadTaskUpdatedTimer = new System.Timers.Timer();
        System.Timers.Timer listenerDownTaskUpdatedTimer = new System.Timers.Timer();
        /// <summary>
        /// Guards tempUploadTaskList in the upload event handler. UpdateGridInfo takes this same
        /// lock for both modes.
        /// </summary>
        object lockObj = new object();
        /// <summary>
        /// Guards tempDownloadTaskList in the download event handler.
        /// </summary>
        object lockObj1 = new object();
        /// <summary>
        /// Time since the last upload flush. It stays at zero until InitListData starts it, so no
        /// flush happens before the first Load.
        /// </summary>
        Stopwatch watchUpload = new Stopwatch();
        Stopwatch watchDownload = new Stopwatch();
        /// <summary>
        /// Upload tasks that have reported a change and wait for their rows to be refreshed.
        /// UpdatedRow empties it.
        /// </summary>
        List<TaskEntity> tempUploadTaskList = new List<TaskEntity>();
        List<TaskEntity> tempDownloadTaskList = new List<TaskEntity>();
        public bool isUploading = false;
        /// <summary>
        /// While true, the upload event handler queues tasks but does not flush them or restart
        /// watchUpload. The timer path does not read this flag.
        /// </summary>
        public bool isUploadingTimer = false;
        public bool isDownloading = false;
        /// <summary>
        /// The download counterpart of isUploadingTimer.
        /// </summary>
        public bool isDownloadingTimer = false;
        object lockObjUpdateRow = new object();
        /// <summary>
        /// CellFormatting appends every row it formats to this list.
        /// </summary>
        List<GridViewRowInfo> list = new List<GridViewRowInfo>();
        PelrafenPanel showingPanel = new PelrafenPanel();
        PictureBox showingPic = new PictureBox();
        RadWaitingBar waitingBar = new RadWaitingBar();
        DotsSpinnerWaitingBarIndicatorElement dotWaitingBar = new DotsSpinnerWaitingBarIndicatorElement();
        PelrafenPanel headerPanel;
        PelrafenPanel contentPanel;
        PelrafenPanel headerBtnPanel;
        PelrafenPanel contentGvPanel;
        PelrafenPanel bottomBtnPanel;
        /// <summary>
        /// The title text. InitControl places it in the draggable header strip.
        /// </summary>
        PelrafenLabel title;
        //创建同步，异步上传按钮
        PelrafenOpreationButton btnUploading;
        /// <summary>
        /// The tab buttons sit at x=20 and x=100. selLine, a 2-pixel underline, is moved under the
        /// one that is active.
        /// </summary>
        PelrafenOpreationButton btnDownloading;
        PelrafenOpreationButton btnClearUploadCompleteTask;
        PelrafenOpreationButton btnClearDownCompleteTask;
        /// <summary>
        /// Underline marking the active tab. SetUploadingStyle and SetDownloadingStyle move it to
        /// x=20 or x=100.
        /// </summary>
        Label selLine;
        //创按钮
        PelrafenHeaderOperationButton btnAllUploadTaskStart;
        PelrafenHeaderOperationButton btnAllUploadTaskStop;
        PelrafenHeaderOperationButton btnAllUploadTaskCancel;
        PelrafenHeaderOperationButton btnAllDownTaskStart;
        PelrafenHeaderOperationButton btnAllDownTaskStop;
        PelrafenHeaderOperationButton btnAllDownTaskCancel;
        /// <summary>
        /// Both grids fill contentGvPanel at the same place. SetControlVisible shows one and hides
        /// the other.
        /// </summary>
        RadGridView radTranUploadTask;
        RadGridView radTranDownLoadTask;
        Label lblUploadCpTitle;
        Label lblDownCpTitle;
        WinMenu winMenu;

        /// <summary>
        /// Builds the controls, sets up both grids and the spinner, and subscribes to queue-change
        /// events from the other forms. InitControl must run before the two column setups, because
        /// those configure the grids that InitControl creates.
        /// </summary>
        public FrmTranTask()
        {
            InitializeComponent();
            InitControl();
            InitTranUploadTaskColumn();
            InitTranDownloadTaskColumn();
            InitLoadingBar();
            // Loading the lists themselves waits for the Load event, where
            // FrmTransmissionTask_Load checks this flag.
            isInitLoad = true;   //只在窗体加载时执行一次InitListData

            // The close handler cancels the close and hides the window, which keeps the singleton
            // and its subscriptions alive.
            this.FormClosing += FrmTranTask_FormClosing;

            // Several sources share one handler per direction. GvDocInfo and BaseOpreator and
            // FrmHome feed the upload reload, while GvDocInfo and both approval forms feed the
            // download reload.
            GvDocInfo.NotifyAddUploadTranQueenEvent += GvDocInfo_NotifyAddUploadTranQueenEvent;
            BaseOpreator.NotifyAddUploadTranQueenEvent += GvDocInfo_NotifyAddUploadTranQueenEvent;
            GvDocInfo.NotifyAddDownloadTranQueenEvent += GvDocInfo_NotifyAddDownloadTranQueenEvent;
            // Turns the download spinner in the bottom bar on or off.
            GvDocInfo.NotifyDownloadAddTaskQueenEvent += IsDownLoading;
            FrmHome.NotifyAddUploadTranQueenEvent += GvDocInfo_NotifyAddUploadTranQueenEvent;
            FrmApproveDetail.NotifyAddDownloadTranQueenEvent += GvDocInfo_NotifyAddDownloadTranQueenEvent;
            FrmApproveOpinion.NotifyAddDownloadTranQueenEvent += GvDocInfo_NotifyAddDownloadTranQueenEvent;
            FrmTranTaskChild.NotifyTaskChildShowEvent += FrmTranTaskChild_NotifyTaskChildShowEvent;
            // The timers are never bound to a control, so Elapsed runs on a pool thread. The
            // handlers therefore marshal to the UI thread before they touch the grids.
            listenerUploadTaskUpdatedTimer.Elapsed += ListenerUploadTaskUpdatedTimer_Elapsed;
            listenerUploadTaskUpdatedTimer.Interval = 1000;
            // AutoReset is true, but each Elapsed handler also stops the timer and starts it again
            // around its own work.
            listenerUploadTaskUpdatedTimer.AutoReset = true;
            listenerUploadTaskUpdatedTimer.Start();

            listenerDownTaskUpdatedTimer.Elapsed += ListenerDownTaskUpdatedTimer_Elapsed;
            listenerDownTaskUpdatedTimer.Interval = 1000;
            listenerDownTaskUpdatedTimer.AutoReset = true;
            listenerDownTaskUpdatedTimer.Start();
        }

        /// <summary>
        /// Shows the form's waiting indicator while the folder-detail child window is open, and
        /// stops it when the child reports that it has closed.
        /// </summary>
        private void FrmTranTaskChild_NotifyTaskChildShowEvent(bool isShowing)
        {
            if (isShowing)
            {
                AsyncExcuteHelper.StartWaitingTran(this, 0, false);
            }
            else
            {
                AsyncExcuteHelper.StopWaitingTran(this, false);
            }
        }

        //添加提交队列
        private void GvDocInfo_NotifyAddDownloadTranQueenEvent(bool isAddNew)
        {
            try
            {
                if (!this.InvokeRequired)
                {
                    this.InitDownloadList(isAddNew);
                }
                else
                {
                    this.BeginInvoke((MethodInvoker)(() =>
                    {
                        this.InitDownloadList(isAddNew);
                    }));
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Reloads the upload list, calling InitUploadList directly on the UI thread or queuing it
        /// with BeginInvoke from any other thread.
        /// </summary>
        private void GvDocInfo_NotifyAddUploadTranQueenEvent(bool isAddNew)
        {
            if (!this.InvokeRequired)
            {
                InitUploadList(isAddNew);
            }
            else
            {
                this.BeginInvoke((MethodInvoker)(() =>
                {
                    InitUploadList(isAddNew);
                }));
            }
        }

        //单例设计模式
        public static FrmTranTask CIFrmTranTask()
        {
            if (_instance == null)
            {
                lock (lockHelper)
                {
                    if (_instance == null)
                        _instance = new FrmTranTask();
                }
            }
            return _instance;
        }

        /// <summary>
        /// Builds the whole layout in code. The form is 620 wide, with a 30-pixel draggable header,
        /// a 42-pixel tab strip, the grid area and a 42-pixel bottom bar.
        /// </summary>
        void InitControl()
        {
            this.Size = new System.Drawing.Size(620, 440);
            this.BackColor = MyCache.SystemThemeColor;
            this.Load += FrmTransmissionTask_Load;
            this.VisibleChanged += FrmTranTask_VisibleChanged;
            this.Activated += FrmTranTask_Activated;

            //headerPanel
            headerPanel = new PelrafenPanel();
            headerPanel.Dock = DockStyle.Top;
            headerPanel.Height = 30;
            // Pressing the mouse on the header strip runs HeaderPanel_Move, which lets the user
            // drag the window by it.
            headerPanel.MouseDown += HeaderPanel_Move;

            title = new PelrafenLabel();
            title.ForeColor = Color.White;
            title.AutoSize = false;
            title.Width = 150;
            title.Font = MyCache.font14B;
            title.Location = new Point(20, 5);
            title.Text = CultureHelper.GetValue("TransmissionList");

            winMenu = new WinMenu(2);
            // Placed at x=585 in the 620-pixel-wide form, so the window buttons sit at the right
            // end of the header.
            winMenu.Location = new Point(585, 0);

            headerPanel.Controls.Add(title);
            headerPanel.Controls.Add(winMenu);
            //ContentPanel
            contentPanel = new PelrafenPanel();
            contentPanel.Dock = DockStyle.Fill;
            contentPanel.BackColor = Color.White;

            //headerBtnPanel
            headerBtnPanel = new PelrafenPanel();
            headerBtnPanel.Dock = DockStyle.Top;
            headerBtnPanel.Height = 42;

            selLine = new Label();
            selLine.AutoSize = false;
            selLine.BackColor = MyCache.SystemThemeColor;
            selLine.Location = new Point(20, 40);
            selLine.Size = new Size(80, 2);
            selLine.Name = "selLine";

            btnUploading = new PelrafenOpreationButton();
            btnUploading.FlatStyle = FlatStyle.Flat;
            btnUploading.FlatAppearance.BorderColor = Color.White;
            btnUploading.FlatAppearance.MouseOverBackColor = MyCache.SystemMenuHoverColor;
            btnUploading.Location = new Point(20, 10);
            btnUploading.Size = new Size(80, 30);
            btnUploading.ForeColor = Color.FromArgb(102, 102, 102);
            btnUploading.Name = "btnUploading";
            btnUploading.Text = CultureHelper.GetValue("UploadList");
            btnUploading.Click += BtnUploading_Click;

            btnDownloading = new PelrafenOpreationButton();
            btnDownloading.FlatStyle = FlatStyle.Flat;
            btnDownloading.FlatAppearance.BorderColor = Color.White;
            btnDownloading.FlatAppearance.MouseOverBackColor = MyCache.SystemMenuHoverColor;

            btnDownloading.Location = new Point(100, 10);
            btnDownloading.Size = new Size(80, 30);
            btnDownloading.ForeColor = Color.FromArgb(102, 102, 102);
            btnDownloading.Name = "btnDownloading";
            btnDownloading.Text = CultureHelper.GetValue("DownloadList");
            btnDownloading.Click += BtnDownloading_Click;

            btnClearUploadCompleteTask = new PelrafenOpreationButton();
            btnClearUploadCompleteTask.FlatStyle = FlatStyle.Flat;
            btnClearUploadCompleteTask.FlatAppearance.BorderColor = Color.White;
            btnClearUploadCompleteTask.FlatAppearance.MouseOverBackColor = MyCache.SystemMenuHoverColor;
            btnClearUploadCompleteTask.Padding = new Padding(0);
            // The two clear buttons share one location. SetControlVisible shows only the one for
            // the active tab.
            btnClearUploadCompleteTask.Location = new Point(510, 10);
            btnClearUploadCompleteTask.Size = new Size(100, 30);
            btnClearUploadCompleteTask.ForeColor = Color.FromArgb(53, 53, 53);
            btnClearUploadCompleteTask.Name = "btnClearUploadCompleteTask";
            btnClearUploadCompleteTask.Text = CultureHelper.GetValue("ClearCompleteList");
            btnClearUploadCompleteTask.Click += BtnClearUploadCompleteTask_Click;

            btnClearDownCompleteTask = new PelrafenOpreationButton();
            btnClearDownCompleteTask.FlatStyle = FlatStyle.Flat;
            btnClearDownCompleteTask.FlatAppearance.BorderColor = Color.White;
            btnClearDownCompleteTask.FlatAppearance.MouseOverBackColor = MyCache.SystemMenuHoverColor;
            btnClearDownCompleteTask.Padding = new Padding(0);
            btnClearDownCompleteTask.Location = new Point(510, 10);
            btnClearDownCompleteTask.Size = new Size(100, 30);
            btnClearDownCompleteTask.ForeColor = Color.FromArgb(53, 53, 53);
            btnClearDownCompleteTask.Name = "btnClearDownCompleteTask";
            btnClearDownCompleteTask.Text = CultureHelper.GetValue("ClearCompleteList");
            btnClearDownCompleteTask.Click += BtnClearDownCompleteTask_Click;

            headerBtnPanel.Controls.Add(btnUploading);
            headerBtnPanel.Controls.Add(btnDownloading);
            headerBtnPanel.Controls.Add(btnClearUploadCompleteTask);
            headerBtnPanel.Controls.Add(btnClearDownCompleteTask);
            headerBtnPanel.Controls.Add(selLine);

            //ContentGvPanel
            contentGvPanel = new PelrafenPanel();
            contentGvPanel.Dock = DockStyle.Fill;
            radTranUploadTask = new RadGridView();
            radTranUploadTask.Dock = DockStyle.Fill;
            radTranDownLoadTask = new RadGridView();
            radTranDownLoadTask.Dock = DockStyle.Fill;

            contentGvPanel.Controls.Add(radTranUploadTask);
            contentGvPanel.Controls.Add(radTranDownLoadTask);

            //BottomPanel
            bottomBtnPanel = new PelrafenPanel();
            bottomBtnPanel.BorderToptWith = 1;
            bottomBtnPanel.Dock = DockStyle.Bottom;
            bottomBtnPanel.Height = 42;

            // Start and Stop share x=400 and only one of them is visible at a time.
            // AllTaskCompleteStatus decides which one from the paused count.
            btnAllUploadTaskStart = new PelrafenHeaderOperationButton(false);
            btnAllUploadTaskStart.Padding = new Padding(0);
            btnAllUploadTaskStart.Location = new Point(400, 8);
            btnAllUploadTaskStart.Size = new Size(100, 26);
            btnAllUploadTaskStart.Name = "btnAllUploadTaskStart";
            btnAllUploadTaskStart.Text = CultureHelper.GetValue("AllStart");
            btnAllUploadTaskStart.Visible = false;
            btnAllUploadTaskStart.Click += BtnAllUploadTaskStart_Click;

            btnAllUploadTaskStop = new PelrafenHeaderOperationButton(false);
            btnAllUploadTaskStop.Padding = new Padding(0);
            btnAllUploadTaskStop.Location = new Point(400, 8);
            btnAllUploadTaskStop.Size = new Size(100, 26);
            btnAllUploadTaskStop.Name = "btnAllUploadTaskStop";
            btnAllUploadTaskStop.Text = CultureHelper.GetValue("AllStop");
            btnAllUploadTaskStop.Visible = false;
            btnAllUploadTaskStop.Click += BtnAllUploadTaskStop_Click;

            btnAllUploadTaskCancel = new PelrafenHeaderOperationButton(false);
            btnAllUploadTaskCancel.Padding = new Padding(0);
            btnAllUploadTaskCancel.Location = new Point(510, 8);
            btnAllUploadTaskCancel.Size = new Size(100, 26);
            btnAllUploadTaskCancel.Name = "btnAllUploadTaskCancel";
            btnAllUploadTaskCancel.Text = CultureHelper.GetValue("AllCancel");
            btnAllUploadTaskCancel.Click += BtnAllUploadTaskCancel_Click;

            btnAllDownTaskStart = new PelrafenHeaderOperationButton(false);
            btnAllDownTaskStart.Padding = new Padding(0);
            btnAllDownTaskStart.Location = new Point(400, 8);
            btnAllDownTaskStart.Size = new Size(100, 26);
            btnAllDownTaskStart.Name = "btnAllDownTaskStart";
            btnAllDownTaskStart.Text = CultureHelper.GetValue("AllStart");
            btnAllDownTaskStart.Visible = false;
            btnAllDownTaskStart.Click += BtnAllDownTaskStart_Click;

            btnAllDownTaskStop = new PelrafenHeaderOperationButton(false);
            btnAllDownTaskStop.Padding = new Padding(0);
            btnAllDownTaskStop.Location = new Point(400, 8);
            btnAllDownTaskStop.Size = new Size(100, 26);
            btnAllDownTaskStop.Name = "btnAllDownTaskStop";
            btnAllDownTaskStop.Text = CultureHelper.GetValue("AllStop");
            btnAllDownTaskStop.Visible = false;
            btnAllDownTaskStop.Click += BtnAllDownTaskStop_Click;

            btnAllDownTaskCancel = new PelrafenHeaderOperationButton(false);
            btnAllDownTaskCancel.Padding = new Padding(0);
            btnAllDownTaskCancel.Location = new Point(510, 8);
            btnAllDownTaskCancel.Size = new Size(100, 26);
            btnAllDownTaskCancel.Name = "btnAllDownTaskCancel";
            btnAllDownTaskCancel.Text = CultureHelper.GetValue("AllCancel");
            btnAllDownTaskCancel.Click += BtnAllDownTaskCancel_Click;

            lblUploadCpTitle = new Label();
            lblUploadCpTitle.AutoSize = false;
            lblUploadCpTitle.Size = new Size(180, 16);
            lblUploadCpTitle.ForeColor = MyCache.c9;
            lblUploadCpTitle.Font = MyCache.font11;
            lblUploadCpTitle.Location = new Point(25, 15);
            // The text reads "Completed:done/total". AllTaskCompleteStatus rewrites it after every
            // reload or row update.
            lblUploadCpTitle.Text = CultureHelper.GetValue("Completed") + ":0/0";


            lblDownCpTitle = new Label();
            lblDownCpTitle.AutoSize = false;
            lblDownCpTitle.Size = new Size(180, 16);
            lblDownCpTitle.ForeColor = MyCache.c9;
            lblDownCpTitle.Font = MyCache.font11;
            lblDownCpTitle.Location = new Point(25, 15);
            lblDownCpTitle.Text = CultureHelper.GetValue("Completed") + ":0/0";
            lblDownCpTitle.Visible = false;

            bottomBtnPanel.Controls.Add(lblUploadCpTitle);
            bottomBtnPanel.Controls.Add(lblDownCpTitle);

            // The download spinner from the designer is moved into the bottom bar at x=2, to the
            // left of the completed-count label. VisableDownLoading shows it or hides it.
            rwbTransmissionEx.Location = new Point(2, 8);
            bottomBtnPanel.Controls.Add(rwbTransmissionEx);
            bottomBtnPanel.Controls.Add(btnAllUploadTaskStart);
            bottomBtnPanel.Controls.Add(btnAllUploadTaskStop);
            bottomBtnPanel.Controls.Add(btnAllUploadTaskCancel);

            bottomBtnPanel.Controls.Add(btnAllDownTaskStart);
            bottomBtnPanel.Controls.Add(btnAllDownTaskStop);
            bottomBtnPanel.Controls.Add(btnAllDownTaskCancel);
            // WinForms docks controls from the last added to the first. The Top header strip and
            // the Bottom bar therefore take their space before contentGvPanel fills what is left.
            contentPanel.Controls.Add(contentGvPanel);
            contentPanel.Controls.Add(headerBtnPanel);
            contentPanel.Controls.Add(bottomBtnPanel);

            // The Fill content panel is added first and the Top header last, so the header docks
            // first and the content fills the space under it.
            this.Controls.Add(contentPanel);
            this.Controls.Add(headerPanel);
        }

        /// <summary>
        /// Sends activation on to the open folder-detail dialog, so clicking this window brings the
        /// modal child to the front.
        /// </summary>
        void FrmTranTask_Activated(object sender, EventArgs e)
        {
            if (this.frm != null)
            {
                this.frm.Activate();
            }
        }

        /// <summary>
        /// Subscribes to the task update events only while the form is visible. Removing both
        /// handlers first keeps them from being added twice, and removing a handler that was never
        /// added does nothing in C#.
        /// </summary>
        void FrmTranTask_VisibleChanged(object sender, EventArgs e)
        {
            TaskEntity.NotifyUpdatedUploadTaskTranQueenEvent -= TaskEntity_NotifyUpdatedUploadTaskTranQueenEvent;
            TaskEntity.NotifyUpdatedDownloadTaskTranQueenEvent -= TaskEntity_NotifyUpdatedDownloadTaskTranQueenEvent;
            if (this.Visible)
            {
                TaskEntity.NotifyUpdatedUploadTaskTranQueenEvent += TaskEntity_NotifyUpdatedUploadTaskTranQueenEvent;
                TaskEntity.NotifyUpdatedDownloadTaskTranQueenEvent += TaskEntity_NotifyUpdatedDownloadTaskTranQueenEvent;
                // Each time the form is shown, ShowFrom picks the tab from the pending work.
                ShowFrom();

            }


        }

        /// <summary>
        /// Opens the download tab only when some downloads are unfinished and no uploads are. In
        /// every other case it opens the upload tab. The else belongs to the inner if, so nothing
        /// happens while the form is hidden.
        /// </summary>
        public void ShowFrom()
        {
            if (this.Visible)
                if (_downNoCompleteTask.Count() > 0 && _uploadNoCompleteTask.Count() == 0)
                {
                    SetDownloadingStyle();
                }
                else
                {
                    this.SetUploadingStyle();
                }
        }
        /// <summary>
        /// Lets callers choose the tab outright, without the pending-work test that ShowFrom
        /// applies.
        /// </summary>
        public void ShowFromEx(TaskMode mode)
        {
            if (mode == TaskMode.download)
            {
                this.SetDownloadingStyle();
            }
            else
            {
                this.SetUploadingStyle();
            }
        }
        //初始化任务列表
        void InitTranUploadTaskColumn()
        {
            radTranUploadTask.EnableSorting = false;
            radTranUploadTask.EnableFiltering = false;
            radTranUploadTask.EnableGrouping = false;
            radTranUploadTask.ShowRowHeaderColumn = false;
            radTranUploadTask.AllowAddNewRow = false;
            radTranUploadTask.AllowEditRow = false;
            radTranUploadTask.AllowRowResize = false;
            radTranUploadTask.ShowGroupPanel = false;
            radTranUploadTask.HorizontalScrollState = ScrollState.AlwaysHide;
            radTranUploadTask.ShowColumnHeaders = true;
            radTranUploadTask.TableElement.RowHeight = 51;
            radTranUploadTask.MultiSelect = true;
            radTranUploadTask.AllowCellContextMenu = false;
            radTranUploadTask.AllowColumnHeaderContextMenu = false;
            radTranUploadTask.AllowDrop = true;
            radTranUploadTask.AutoScroll = true;
            radTranUploadTask.ThemeName = "Office2013Light";
            System.Drawing.Font font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.GraphicsUnit.Pixel);
            this.radTranUploadTask.Font = font;
            radTranUploadTask.ForeColor = Color.FromArgb(102, 102, 102);
            radTranUploadTask.CellFormatting += RadTranTask_CellFormatting;
            // Both grids share the formatting and click handlers, which read the row's TaskEntity
            // and its TaskType.
            radTranUploadTask.CellClick += RadTranTask_CellClick;
            radTranUploadTask.CellDoubleClick += RadTranUploadTask_CellDoubleClick;
        }

        /// <summary>
        /// Opens the child list of a folder upload task. It is skipped for column index 47, for
        /// file rows and for rows with no bound item.
        /// </summary>
        private void RadTranUploadTask_CellDoubleClick(object sender, GridViewCellEventArgs e)
        {
            try
            {
                if (e.Column.Index != 47)
                {
                    var item = (TaskEntity)e.Row.DataBoundItem;
                    if (item != null && item.IsFolder == true)
                    {
                        // When AnalyStatus is true, a "DirectoryAnalysis" message is shown in
                        // place of the child list.
                        if (item.AnalyStatus == false)
                        {
                            frm = new FrmTranTaskChild(item.TaskId, item.TaskType);

                            // ShowDialog blocks until the child closes. Only then are the counts
                            // recomputed and frm cleared, which stops FrmTranTask_Activated from
                            // forwarding to it.
                            frm.ShowDialog();
                            AllTaskCompleteStatus(TaskMode.upload);
                            frm = null;
                        }
                        else
                        {
                            _opreatorDoc.ShowMsgInfo("DirectoryAnalysis", "Information", true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Same grid settings as the upload grid, except that no double-click handler is attached,
        /// so download rows cannot open a child list.
        /// </summary>
        void InitTranDownloadTaskColumn()
        {
            radTranDownLoadTask.EnableSorting = false;
            radTranDownLoadTask.EnableFiltering = false;
            radTranDownLoadTask.EnableGrouping = false;
            radTranDownLoadTask.ShowRowHeaderColumn = false;
            radTranDownLoadTask.AllowAddNewRow = false;
            radTranDownLoadTask.AllowEditRow = false;
            radTranDownLoadTask.AllowRowResize = false;
            radTranDownLoadTask.ShowGroupPanel = false;
            radTranDownLoadTask.HorizontalScrollState = ScrollState.AlwaysHide;
            radTranDownLoadTask.TableElement.RowHeight = 51;
            radTranDownLoadTask.EnableSorting = false;
            radTranDownLoadTask.MultiSelect = true;
            radTranDownLoadTask.AllowCellContextMenu = false;
            radTranDownLoadTask.AllowColumnHeaderContextMenu = false;
            radTranDownLoadTask.AllowDrop = true;
            radTranDownLoadTask.AutoScroll = true;
            radTranDownLoadTask.ThemeName = "Office2013Light";
            System.Drawing.Font font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.GraphicsUnit.Pixel);
            this.radTranDownLoadTask.Font = font;
            radTranDownLoadTask.ForeColor = Color.FromArgb(102, 102, 102);
            radTranDownLoadTask.CellFormatting += RadTranTask_CellFormatting;
            radTranDownLoadTask.CellClick += RadTranTask_CellClick;
        }

        //刷新传输列表数据
        void InitListData()
        {
            StartWaitingBar();
            //显示上传队列列表
            this.SuspendLayout();
            InitUploadList(false);
            // The Load methods already turn change events back on. This repeats it on whatever
            // list the field now holds.
            AllUploadTask.RaiseListChangedEvents = true;
            //显示下载队列列表
            InitDownloadList(false);
            AllDownloadTask.RaiseListChangedEvents = true;

            this.InitGvData(radTranUploadTask, AllUploadTask);
            this.InitGvData(radTranDownLoadTask, AllDownloadTask);
            SetUploadControlStyle();
            SetDownControlStyle();
            this.ResumeLayout();
            StopWaitingBar();
            // Starting the stopwatches here is what first lets elapsed time pass 1000 ms. Before
            // this, both update handlers only queue tasks and the timers never flush.
            watchUpload.Start();
            watchDownload.Start();
        }

        /// <summary>
        /// Merges the active download tasks with the download history into one list. If only one
        /// source returns data, that one is used. Example: 3 active and 5 history tasks give 8
        /// rows, and null active with 5 history also gives 5 rows.
        /// </summary>
        void InitDownloadList(bool isAddNew = false)
        {
            List<TaskEntity> temDownTask = MyCache.GetDownTasks().GetTaskByShow(false, TaskMode.download);
            List<TaskEntity> tempHisDownTask = MyCache.GetDownTasks().GetHistoryTaskByShow(false, TaskMode.download);
            if (temDownTask == null)
            {
                temDownTask = tempHisDownTask;
            }
            else if (tempHisDownTask != null)
            {
                temDownTask.AddRange(tempHisDownTask);
            }
            LoadDownTask(temDownTask);
            // Code 2 marks downloads. isAddNew is passed on unchanged so that listeners can tell
            // new work from a plain refresh.
            TransmissionTaskCompleteEvent(2, isAddNew);
        }

        void LoadLogo()
        {
            this.Icon = new Icon(MyCache.sysIconPath);

        }
        /// <summary>
        /// Rebuilds the download grid's list from temDownTask, newest CreateTime first, while the
        /// row-update handler is detached. It reattaches the handler at the end.
        /// </summary>
        void LoadDownTask(List<TaskEntity> temDownTask)
        {
            // Detaching first keeps progress events from calling UpdatedRow against a list that is
            // being cleared and replaced.
            TaskEntity.NotifyUpdatedDownloadTaskTranQueenEvent -= TaskEntity_NotifyUpdatedDownloadTaskTranQueenEvent;
            //显示下载队列列表
            this.SuspendLayout();
            AllDownloadTask.RaiseListChangedEvents = false;
            AllDownloadTask.Clear();
            AllDownloadTask = null;
            if (temDownTask != null)
            {
                // When CreateTime values are equal, the sort keeps their input order. A task
                // created at 10:05 is listed above one created at 10:00.
                AllDownloadTask = new BindingList<TaskEntity>(temDownTask.OrderByDescending(o => o.CreateTime).ToList());
                // The grid is rebound to the new list only here. In the null branch the field gets
                // an empty list and the grid stays bound to the list that was just cleared.
                InitGvData(radTranDownLoadTask, AllDownloadTask);
                SetDownControlStyle();
                // Loading any download rows switches the view to the download tab.
                SetDownloadingStyle();
            }
            else
            {
                AllDownloadTask = new BindingList<TaskEntity>();
            }
            AllDownloadTask.RaiseListChangedEvents = true;
            // Change events were off while the list was filled, so ResetBindings makes the grid
            // re-read the whole list in one pass.
            AllDownloadTask.ResetBindings();
            this.ResumeLayout();
            AllTaskCompleteStatus(TaskMode.download);
            // This reattachment also balances the removals made in the start-all and stop-all
            // handlers, which unsubscribe and then reach here through the Init methods.
            TaskEntity.NotifyUpdatedDownloadTaskTranQueenEvent += TaskEntity_NotifyUpdatedDownloadTaskTranQueenEvent;
        }

        /// <summary>
        /// Merges the active upload tasks with the upload history, using either source alone when
        /// the other is null, and then raises the completion event with code 1.
        /// </summary>
        void InitUploadList(bool isAddNew = false)
        {
            List<TaskEntity> temUploadTask = MyCache.GetUploadTasks().GetTaskByShow(false, TaskMode.upload);
            List<TaskEntity> temHisUploadTask = MyCache.GetUploadTasks().GetHistoryTaskByShow(false, TaskMode.upload);
            if (temUploadTask == null)
            {
                temUploadTask = temHisUploadTask;
            }
            else if (temHisUploadTask != null)
            {
                temUploadTask.AddRange(temHisUploadTask);
            }
            LoadUploadTask(temUploadTask);
            TransmissionTaskCompleteEvent(1, isAddNew);
        }
        /// <summary>
        /// Upload counterpart of LoadDownTask. It detaches the row-update handler, replaces
        /// AllUploadTask with the rows sorted newest first and rebinds the grid, then reattaches
        /// the handler.
        /// </summary>
        void LoadUploadTask(List<TaskEntity> temUploadTask)
        {
            TaskEntity.NotifyUpdatedUploadTaskTranQueenEvent -= TaskEntity_NotifyUpdatedUploadTaskTranQueenEvent;

            //显示上传队列列表
            this.SuspendLayout();
            AllUploadTask.RaiseListChangedEvents = false;
            AllUploadTask.Clear();
            AllUploadTask = null;
            if (temUploadTask != null)
            {
                AllUploadTask = new BindingList<TaskEntity>(temUploadTask.OrderByDescending(o => o.CreateTime).ToList());
                InitGvData(radTranUploadTask, AllUploadTask);
                SetUploadControlStyle();
                // Loading any upload rows switches the view to the upload tab.
                SetUploadingStyle();
            }
            else
            {
                AllUploadTask = new BindingList<TaskEntity>();
            }
            AllUploadTask.RaiseListChangedEvents = true;
            AllUploadTask.ResetBindings();
            this.ResumeLayout();
            AllTaskCompleteStatus(TaskMode.upload);
            TaskEntity.NotifyUpdatedUploadTaskTranQueenEvent += TaskEntity_NotifyUpdatedUploadTaskTranQueenEvent;
        }
        /// <summary>
        /// Binds the list and then sets every generated column. Only TaskId, FileName and the three
        /// Opreation columns stay visible, and each returns early once set, so any other field
        /// reaches the last line and is hidden.
        /// </summary>
        void InitGvData(RadGridView gv, BindingList<TaskEntity> taskList)
        {
            gv.DataSource = taskList;

            gv.Columns.ToList().ForEach(f =>
            {
                f.AllowResize = false;
                f.AllowReorder = false;
                if (f.FieldName == "TaskId")
                {
                    f.Width = 55;
                    f.HeaderText = "";
                    return;
                }
                if (f.FieldName == "FileName")
                {
                    // Rows are 51 pixels high. Up to 5 rows (255 ≤ 275) leave room without a
                    // vertical scrollbar, so FileName gets 465. From 6 rows (306) it gets 445 to
                    // make room for the scrollbar.
                    if (gv.RowCount * 51 <= 275)
                    {
                        f.Width = 465;
                    }
                    else
                    {
                        f.Width = 445;
                    }
                    //根据语言环境，再进行卡尺设置
                    string cultureName = CultureHelper.lang;
                    // English labels need a wider Operation header. FileName gives up 35 pixels
                    // (465 → 430) and Opreation1 gains the same 35, so the total stays the same.
                    if (cultureName == "en-us")
                    {
                        f.Width = f.Width - 35;
                    }
                    f.HeaderText = CultureHelper.GetValue("FileName");
                    f.HeaderTextAlignment = ContentAlignment.MiddleLeft;
                    return;
                }
                if (f.FieldName == "Opreation1")
                {
                    f.Width = 35;
                    f.HeaderText = CultureHelper.GetValue("Opreation");
                    string cultureName = CultureHelper.lang;
                    if (cultureName == "en-us")
                    {
                        f.Width = f.Width + 35;
                    }
                    return;
                }
                if (f.FieldName == "Opreation2")
                {
                    f.Width = 35;
                    f.HeaderText = "";
                    return;
                }
                if (f.FieldName == "Opreation3")
                {
                    f.Width = 35;
                    f.HeaderText = "";
                    return;
                }
                // Every field not matched above, such as the status and path fields of TaskEntity,
                // is hidden from the grid.
                f.IsVisible = false;
            });
        }
        /// <summary>
        /// Sets up the dot spinner that covers the whole grid panel. It stays hidden until
        /// StartWaitingBar and is used while lists load or tasks are added. WaitingSpeed is set
        /// twice, and 90 is the value that takes effect.
        /// </summary>
        void InitLoadingBar()
        {
            this.waitingBar.Visible = false;
            waitingBar.StopWaiting();
            waitingBar.Dock = DockStyle.Fill;
            waitingBar.Location = new Point(0, 0);
            waitingBar.Name = "radWaitingBar1";
            waitingBar.Size = new Size(673, 449);
            waitingBar.TabIndex = 0;
            waitingBar.WaitingStyle = Telerik.WinControls.Enumerations.WaitingBarStyles.DotsSpinner;
            this.waitingBar.WaitingIndicators.Add(this.dotWaitingBar);
            this.waitingBar.WaitingSpeed = 100;
            this.dotWaitingBar.Name = "dotWaitingBar";
            this.waitingBar.WaitingStep = 2;
            this.waitingBar.WaitingSpeed = 90;
            this.dotWaitingBar.ElementColor = Color.FromArgb(200, 200, 200);
            contentGvPanel.Controls.Add(this.waitingBar);
        }

        /// <summary>
        /// Shows the dot spinner over the grid area. StopWaitingBar must be called afterwards to
        /// hide it again.
        /// </summary>
        public void StartWaitingBar()
        {
            this.SuspendLayout();
            this.waitingBar.Visible = true;
            this.waitingBar.StartWaiting();
            this.ResumeLayout();
        }

        public void StopWaitingBar()
        {
            this.SuspendLayout();
            this.waitingBar.Visible = false;
            this.waitingBar.StopWaiting();
            this.ResumeLayout();
        }

        /// <summary>
        /// Closing never disposes the form: the close is cancelled and the window hidden, so the
        /// singleton, its grids and its event subscriptions stay valid for the next show.
        /// </summary>
        private void FrmTranTask_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.Hide();
            e.Cancel = true;
        }

        /// <summary>
        /// The first Load loads the icon and both lists, then clears isInitLoad. Later loads do
        /// nothing, because later reloads come through the queue events.
        /// </summary>
        private void FrmTransmissionTask_Load(object sender, EventArgs e)
        {
            if (isInitLoad)
            {
                LoadLogo();
                InitListData();
                isInitLoad = false;
            }
        }
        /// <summary>
        /// Recomputes the unfinished list, the Start/Stop toggle and the completed-count label.
        /// Which list it works on is chosen by the taskMode field (the tab last selected), not by
        /// the mode argument.
        /// </summary>
        void AllTaskCompleteStatus(TaskMode mode)
        {
            if (taskMode == TaskMode.upload)
            {
                _uploadNoCompleteTask = AllUploadTask.Where(o => o.TaskStatus != TaskStatus.Complete).ToList();
                //筛选未完成的同步任务 正在传送与等待 有就显示一个一键全部暂停 否则显示一键全部开始
                if (_uploadNoCompleteTask != null && _uploadNoCompleteTask.Count() > 0)
                {
                    int t = _uploadNoCompleteTask.Where(o => o.TaskStatus == TaskStatus.Pause).Count();
                    // All unfinished tasks paused means there is nothing to stop, so only Start is
                    // shown. Example: 4 unfinished with 4 paused shows Start, and 4 unfinished
                    // with 3 paused shows Stop.
                    if (t == _uploadNoCompleteTask.Count())
                    {
                        btnAllUploadTaskStart.Visible = true;
                        btnAllUploadTaskStop.Visible = false;
                    }
                    else
                    {
                        btnAllUploadTaskStart.Visible = false;
                        btnAllUploadTaskStop.Visible = true;
                    }
                }
                else
                {
                    btnAllUploadTaskStart.Visible = false;
                    btnAllUploadTaskStop.Visible = false;
                }
                // Folder rows are left out, and the folder child records are counted instead.
                // Example: 4 file rows with 1 unfinished, 5 live child records and 2 child history
                // records give completeCount 3+2=5 and TotalCount 4+5+2=11.
                int completeCount = 0;
                int TotalCount = 0;
                if (AllUploadTask.Count > 0)
                {
                    //计算总任务数
                    var notcomplete = _uploadNoCompleteTask.Where(o => o.IsFolder == false);
                    var alllis = AllUploadTask.Where(o => o.IsFolder == false);
                    //完成的任务数
                    int count = alllis.Count() - notcomplete.Count();
                    int count2 = MyCache.GetTaskChildRecord().GetHisTaskCount();
                    completeCount = count + count2;
                    TotalCount = alllis.Count() + MyCache.GetTaskChildRecord().GetTaskCount() + count2;
                }

                lblUploadCpTitle.Text = CultureHelper.GetValue("Completed") + ":" + completeCount + "/" + TotalCount;
            }
            else
            {
                _downNoCompleteTask = AllDownloadTask.Where(o => o.TaskStatus != TaskStatus.Complete).ToList();
                //筛选未完成的同步任务 正在传送与等待 有就显示一个一键全部暂停 否则显示一键全部开始
                if (_downNoCompleteTask != null && _downNoCompleteTask.Count() > 0)
                {
                    int t = _downNoCompleteTask.Where(o => o.TaskStatus == TaskStatus.Pause).Count();

                    if (t == _downNoCompleteTask.Count())
                    {
                        btnAllDownTaskStart.Visible = true;
                        btnAllDownTaskStop.Visible = false;
                    }
                    else
                    {
                        btnAllDownTaskStart.Visible = false;
                        btnAllDownTaskStop.Visible = true;
                    }
                }
                else
                {
                    btnAllDownTaskStart.Visible = false;
                    btnAllDownTaskStop.Visible = false;
                }
                // Downloads count every row, folders included. Example: 7 rows with 2 unfinished
                // reads "Completed:5/7".
                int completeCount = 0;
                if (AllDownloadTask.Count > 0)
                {
                    completeCount = AllDownloadTask.Count - _downNoCompleteTask.Count();
                }
                lblDownCpTitle.Text = CultureHelper.GetValue("Completed") + ":" + completeCount + "/" + AllDownloadTask.Count;
            }
        }

        #region 上传监听方法
        /// <summary>
        /// Called for every progress or status change of an upload task. It batches changes so the
        /// grid refreshes at most about once per second: inside a second the task is only queued
        /// and the timer started, and after that the queue is flushed on the UI thread.
        /// </summary>
        private void TaskEntity_NotifyUpdatedUploadTaskTranQueenEvent(TaskEntity task)
        {
            lock (lockObj)
            {
                // 64 MiB, that is 67,108,864 bytes. A task at or below this size is appended even
                // when it is already queued, while a larger task is added only once.
                long filesize = 64 * 1024 * 1024;
                if (watchUpload.ElapsedMilliseconds < 1000)
                {
                    if (!this.tempUploadTaskList.Contains(task) || task.FileSize <= filesize)
                    {
                        this.tempUploadTaskList.Add(task);
                    }
                    // Starting the timer lets queued changes still be flushed when no further
                    // event arrives to trigger a flush.
                    this.listenerUploadTaskUpdatedTimer.Start();
                    return;
                }

                // This event flushes directly, so the timer is stopped to keep it from flushing
                // the same queue a moment later.
                this.listenerUploadTaskUpdatedTimer.Stop();
                if (!this.tempUploadTaskList.Contains(task) || task.FileSize <= filesize)
                {
                    this.tempUploadTaskList.Add(task);
                }

                if (!isUploadingTimer)
                {
                    if (!this.InvokeRequired)
                    {
                        this.UpdateGridInfo(TaskMode.upload);
                    }
                    else
                    {
                        // BeginInvoke returns at once, so the stopwatch restarts before the UI
                        // thread has applied the batch.
                        this.BeginInvoke((MethodInvoker)(() =>
                        {
                            this.UpdateGridInfo(TaskMode.upload);
                        }));
                    }
                    //清空计时器
                    watchUpload.Restart();
                }
            }
        }
        #endregion

        #region 下载监听方法
        /// <summary>
        /// Download version of the throttle. Here a task is always queued at most once, whatever
        /// its size.
        /// </summary>
        private void TaskEntity_NotifyUpdatedDownloadTaskTranQueenEvent(TaskEntity task)
        {
            lock (lockObj1)
            {
                if (watchDownload.ElapsedMilliseconds < 1000)
                {

                    if (!this.tempDownloadTaskList.Contains(task))
                    {
                        this.tempDownloadTaskList.Add(task);
                    }
                    this.listenerDownTaskUpdatedTimer.Start();
                    return;
                }

                this.listenerDownTaskUpdatedTimer.Stop();
                if (!this.tempDownloadTaskList.Contains(task))
                {
                    this.tempDownloadTaskList.Add(task);
                }

                if (!isDownloadingTimer)
                {
                    if (!this.InvokeRequired)
                    {
                        this.UpdateGridInfo(TaskMode.download);
                    }
                    else
                    {
                        this.BeginInvoke((MethodInvoker)(() =>
                        {
                            this.UpdateGridInfo(TaskMode.download);
                        }));
                    }
                    //清空计时器
                    watchDownload.Restart();
                }
            }
        }
        #endregion

        #region 监听器定时器方法
        /// <summary>
        /// Backup flush for uploads, run once a second on a pool thread. It applies the queue only
        /// when more than 1000 ms have passed since the last flush and something is waiting, then
        /// starts the timer again.
        /// </summary>
        private void ListenerUploadTaskUpdatedTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            this.listenerUploadTaskUpdatedTimer.Stop();
            if (watchUpload.ElapsedMilliseconds > 1000 && tempUploadTaskList.Count > 0)
            {
                if (!this.InvokeRequired)
                {
                    this.UpdateGridInfo(TaskMode.upload);
                }
                else
                {
                    this.BeginInvoke((MethodInvoker)(() =>
                    {
                        this.UpdateGridInfo(TaskMode.upload);
                    }));
                }
                //清空计时器
                watchUpload.Restart();
            }
            this.listenerUploadTaskUpdatedTimer.Start();
        }

        /// <summary>
        /// Download version of the timed flush, with the same 1000 ms and non-empty-queue
        /// conditions.
        /// </summary>
        private void ListenerDownTaskUpdatedTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            this.listenerDownTaskUpdatedTimer.Stop();
            if (watchDownload.ElapsedMilliseconds > 1000 && tempDownloadTaskList.Count > 0)
            {
                if (!this.InvokeRequired)
                {
                    this.UpdateGridInfo(TaskMode.download);
                }
                else
                {
                    this.BeginInvoke((MethodInvoker)(() =>
                    {
                        this.UpdateGridInfo(TaskMode.download);
                    }));
                }
                watchDownload.Restart();
            }
            this.listenerDownTaskUpdatedTimer.Start();
        }
        #endregion

        #region 更新传输列表数据
        /// <summary>
        /// Applies the queued changes for one direction under lockObj, and only when both the bound
        /// list and the queue have items. An empty queue therefore costs no layout pass.
        /// </summary>
        void UpdateGridInfo(TaskMode taskMode)
        {
            try
            {
                lock (lockObj)
                {
                    if (taskMode == TaskMode.upload)
                    {
                        if (AllUploadTask.Count > 0 && tempUploadTaskList.Count > 0)
                        {
                            this.SuspendLayout();
                            UpdatedRow(taskMode);
                            this.ResumeLayout();
                        }
                    }
                    else
                    {
                        if (AllDownloadTask.Count > 0 && tempDownloadTaskList.Count > 0)
                        {
                            this.SuspendLayout();
                            UpdatedRow(taskMode);
                            this.ResumeLayout();
                        }
                    }
                }
            }
            catch (Exception err)
            {
            }
        }
        /// <summary>
        /// Refreshes only the rows of queued tasks that are still in the list, through ResetItem,
        /// which formats just that row again. It then empties the queue and recounts the totals.
        /// </summary>
        void UpdatedRow(TaskMode taskMode)
        {
            if (taskMode == TaskMode.upload)
            {
                foreach (TaskEntity temp in tempUploadTaskList)
                {
                    // IndexOf returns -1 for a task already removed, for example one deleted by
                    // the user, and that task is skipped.
                    int index = AllUploadTask.IndexOf(temp);
                    //文件状态改变更新，文件夹状态改变原因有文夹遍历进度,文件夹上传进度，文件上传速度等更新不需要再次更新，文件夹的状态改变通过文件上传进度来判断
                    if (index > -1 && temp.TaskSuperiorId == 0)
                        AllUploadTask.ResetItem(index);
                }
                tempUploadTaskList.Clear();
            }
            else
            {
                foreach (TaskEntity temp in tempDownloadTaskList)
                {
                    int index = AllDownloadTask.IndexOf(temp);
                    if (index > -1)
                        AllDownloadTask.ResetItem(index);
                }
                tempDownloadTaskList.Clear();
            }
            AllTaskCompleteStatus(taskMode);
        }

        #endregion 

        /// <summary>
        /// 添加传输任务
        /// </summary>
        /// <param name="taskList"></param>
        /// <param name="mode"></param>
        private void AddedTranQueenList(List<TaskEntity> taskList, TaskMode mode)
        {
            try
            {
                this.SuspendLayout();
                if (taskList == null || taskList.Count == 0)
                {
                    return;
                }
                this.StartWaitingBar();
                //线程更新本地数据数据库
                Thread thread1 = new Thread(() =>
                {
                    CommitTask(taskList, mode);
                });
                thread1.Start();

                // The completion event goes out right after the grid update, before the background
                // commit has finished. NotifyAddQueenCompleteEvent fires later, from the worker
                // thread.
                if (mode == TaskMode.upload)
                {
                    this.AddUploadTranTaskList(taskList);
                    TransmissionTaskCompleteEvent(1, true);
                }
                else
                {
                    this.AddDownTranTaskList(taskList);
                    TransmissionTaskCompleteEvent(2, true);
                }
                this.StopWaitingBar();
                this.ResumeLayout();
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// 删除传输任务
        /// </summary>
        /// <param name="taskList"></param>
        /// <param name="mode"></param>
        private void DeletedTranQueenList(List<TaskEntity> taskList, TaskMode mode)
        {
            try
            {
                if (taskList == null || taskList.Count == 0)
                {
                    taskList = new List<TaskEntity>();
                }
                this.StartWaitingBar();

                if (mode == TaskMode.upload)
                {
                    this.DeletedUploadTranTaskList();
                }
                else
                {
                    this.DeletedDownTranTaskList(taskList);
                }
                this.StopWaitingBar();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// 添加上传任务到列表
        /// </summary>
        /// <param name="taskList"></param>
        private void AddUploadTranTaskList(List<TaskEntity> taskList)
        {
            this.radTranUploadTask.SuspendLayout();
            // Change events are off during the inserts, and the finally block turns them back on
            // and resets the bindings once. This also happens if an insert throws partway.
            AllUploadTask.RaiseListChangedEvents = false;
            TaskEntity.NotifyUpdatedUploadTaskTranQueenEvent -= TaskEntity_NotifyUpdatedUploadTaskTranQueenEvent;
            try
            {
                foreach (TaskEntity item in taskList)
                {
                    if (AllUploadTask.IndexOf(item) <= -1)
                    {
                        item.TaskStatus = TaskStatus.WaitToTransmit;
                        AllUploadTask.Insert(0, item);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.translation, "", "AddUploadTranTaskList：" + ex.Message, 3);
            }
            finally
            {
                AllUploadTask.RaiseListChangedEvents = true;
                AllUploadTask.ResetBindings();
                SetUploadControlStyle();
                this.radTranUploadTask.ResumeLayout();
                TaskEntity.NotifyUpdatedUploadTaskTranQueenEvent += TaskEntity_NotifyUpdatedUploadTaskTranQueenEvent;
            }
        }

        /// <summary>
        /// 添加下载任务到列表
        /// </summary>
        /// <param name="taskList"></param>
        private void AddDownTranTaskList(List<TaskEntity> taskList)
        {
            this.radTranDownLoadTask.SuspendLayout();
            AllDownloadTask.RaiseListChangedEvents = false;
            TaskEntity.NotifyUpdatedDownloadTaskTranQueenEvent -= TaskEntity_NotifyUpdatedDownloadTaskTranQueenEvent;
            try
            {
                foreach (TaskEntity item in taskList)
                {
                    if (AllDownloadTask.IndexOf(item) <= -1)
                    {
                        item.TaskStatus = TaskStatus.WaitToTransmit;
                        AllDownloadTask.Insert(0, item);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.translation, "", "AddDownTranTaskList：" + ex.Message, 3);
            }
            finally
            {
                AllDownloadTask.RaiseListChangedEvents = true;
                AllDownloadTask.ResetBindings();
                SetDownControlStyle();
                this.radTranDownLoadTask.ResumeLayout();
                TaskEntity.NotifyUpdatedDownloadTaskTranQueenEvent += TaskEntity_NotifyUpdatedDownloadTaskTranQueenEvent;
            }
        }

        /// <summary>
        /// 删除上传任务
        /// </summary>
        private void DeletedUploadTranTaskList()
        {
            List<TaskEntity> temUploadTask = MyCache.GetUploadTasks().GetAllTaskByTaskMode(TaskMode.upload);
            if (temUploadTask != null && temUploadTask.Count > 0)
            {
                foreach (TaskEntity item in temUploadTask)
                {
                    bool isLot = true;
                    if (item.IsFolder)
                    {
                        isLot = MyCache.GetTaskChildRecord().DeleteAllTaskByTaskMode(item.TaskId);
                        if (!isLot)
                        {
                            MyCache.GetUploadTasks().Complete(item);
                        }
                    }
                    if (isLot)
                    {
                        MyCache.GetUploadTasks().Delete(TaskMode.upload, item);
                    }
                }
            }
            MyCache.GetUploadTasks().Commit(false);
            // Only rows already Complete remain visible after the cancel. They are taken from the
            // bound list before LoadUploadTask clears it.
            List<TaskEntity> temUploadTask2 = AllUploadTask.Where(o => o.TaskStatus == TaskStatus.Complete).ToList();
            LoadUploadTask(temUploadTask2);
        }
        /// <summary>
        /// 删除下载任务
        /// </summary>
        /// <param name="taskList"></param>
        private void DeletedDownTranTaskList(List<TaskEntity> taskList)
        {
            MyCache.GetDownTasks().Delete(TaskMode.download, null);
            MyCache.GetDownTasks().Commit(false);
            LoadDownTask(taskList);
        }



        /// <summary>
        /// 设置上传传输控件 文件名大小
        /// </summary>
        private void SetUploadControlStyle()
        {
            if (radTranUploadTask.Columns.Count() > 0)
            {
                int Width = 0;
                int rowCount = AllUploadTask.Count();
                if (rowCount * 51 <= 295)
                {
                    Width = 465;
                }
                else
                {
                    Width = 435;
                }
                //根据语言环境，再进行卡尺设置
                string cultureName = CultureHelper.lang;
                if (cultureName == "en-us")
                {
                    Width = Width - 35;
                }
                this.radTranUploadTask.Columns["FileName"].Width = Width;
            }
        }
        /// <summary>
        /// 设置下载任务传输控件 文件名大小
        /// </summary>
        private void SetDownControlStyle()
        {
            if (radTranDownLoadTask.Columns.Count() > 0)
            {
                int Width = 0;
                int rowCount = AllDownloadTask.Count();
                if (rowCount * 51 <= 295)
                {
                    Width = 465;
                }
                else
                {
                    Width = 445;
                }
                //根据语言环境，再进行卡尺设置
                string cultureName = CultureHelper.lang;
                if (cultureName == "en-us")
                {
                    Width = Width - 35;
                }
                this.radTranDownLoadTask.Columns["FileName"].Width = Width;
            }
        }

        /// <summary>
        /// 初始化任务记录 提交到本地任务数据库
        /// </summary>
        /// <param name="taskList"></param>
        /// <param name="mode"></param>
        void CommitTask(List<TaskEntity> taskList, TaskMode mode)
        {
            if (mode == TaskMode.download)
            {
                foreach (TaskEntity task in taskList)
                {
                    MyCache.GetDownTasks().InsertNormalNewTask(task);
                }
                MyCache.GetDownTasks().Commit(false);
            }
            else
            {
                foreach (TaskEntity task in taskList)
                {
                    MyCache.GetUploadTasks().InsertNormalNewTask(task);
                }
                MyCache.GetUploadTasks().Commit(false);
            }

            this.NotifyAddQueenCompleteEvent(mode);
        }

        #region 单元格格式化
        /// <summary>
        /// Draws every visible cell. It takes over the TaskId icon and the FileName layout, and
        /// turns the Opreation columns into image buttons, storing in cell.Value the action string
        /// that RadTranTask_CellClick switches on.
        /// </summary>
        private void RadTranTask_CellFormatting(object sender, CellFormattingEventArgs e)
        {
            try
            {
                // Selected cells and filter-row cells keep their default look. The test reads as
                // (IsSelected) || (row not null && filter row), because && binds tighter than ||.
                if (e.CellElement.IsSelected || e.CellElement.RowInfo != null && e.CellElement.RowInfo is GridViewFilteringRowInfo)
                {
                    return;
                }
                list.Add(e.CellElement.RowInfo);
                GridDataCellElement cell = e.CellElement as GridDataCellElement;
                var task = ((((cell.RowInfo as GridViewDataRowInfo)).DataBoundItem) as TaskEntity);
                // Paused and failed rows show the task's ComErr text as the row tooltip. Other
                // rows have it cleared, so a task that recovers loses the old message.
                if (task != null && (task.TaskStatus == TaskStatus.Error || task.TaskStatus == TaskStatus.Pause))
                {
                    cell.RowElement.ToolTipText = task.ComErr;
                }
                else
                {
                    cell.RowElement.ToolTipText = null;
                }
                if (cell != null)
                {
                    cell.DrawFill = false;
                    cell.DrawBorder = true;
                    cell.BorderBoxStyle = BorderBoxStyle.FourBorders;
                    cell.BorderDrawMode = BorderDrawModes.HorizontalOverVertical;
                    cell.ZIndex = 2;
                    if (task.TaskStatus == TaskStatus.Error || task.TaskStatus == TaskStatus.Pause)
                    {
                        cell.RowElement.ToolTipText = task.ComErr;
                    }
                    cell.Image = null;
                    // Grid cells are recycled between rows, so the image and any child elements
                    // left from the previous row are removed before this row is drawn.
                    cell.Children.Clear();

                    if (cell.ColumnInfo.Name == "TaskId")
                    {
                        cell.Text = "";
                        cell.ImageAlignment = ContentAlignment.MiddleLeft;
                        cell.TextImageRelation = TextImageRelation.ImageBeforeText;
                        // The icon comes from the folder flag and the file extension.
                        // Path.GetExtension("a.docx") gives ".docx", and a name without an
                        // extension gives an empty string.
                        var n = FormHelper.GetImage(task.IsFolder, Path.GetExtension(task.FileName), false, false, false, false);

                        try
                        {
                            cell.Image = BaseOpreator.GetFileTypeIcon(n);
                        }
                        catch
                        {
                        }
                    }
                    if (cell.ColumnInfo.Name == "Opreation1")
                    {
                        // A row held up by a same-name conflict shows the ignore button in this
                        // column. Every other row shows the open-local-folder button.
                        if (task.ErrStatusCode != "errorSameFile")//判断是否是覆盖错误
                        {
                            cell.Image = transmissionRes.FilelocaSavePath;
                            cell.Image.Tag = cell.Text;
                            cell.Value = "openFilelocaSavePath";
                            cell.Text = string.Empty;
                            cell.ToolTipText = CultureHelper.GetValue("OpenLocalFolder");
                        }
                        else
                        {
                            cell.Image = normal.ignorename;
                            cell.Image.Tag = cell.Text;
                            cell.Value = "ignorename";
                            cell.Text = string.Empty;
                            cell.ToolTipText = CultureHelper.GetValue("Repaire");
                        }

                    }
                    if (cell.ColumnInfo.Name == "Opreation2")
                    {
                        if (task.ErrStatusCode != "errorSameFile")//判断是否是覆盖错误
                        {
                            // Button choice: a finished row shows open-in-cloud, unless it is an
                            // approval file, which shows nothing. A transmitting, waiting or error
                            // row with empty ComErr shows stop. Any other row, such as a paused
                            // one or an error with a message, shows start.
                            if (task.TaskStatus == TaskStatus.Complete)
                            {
                                if (!task.IsApproveFile)//判断是否是填写意见的文件,隐藏按钮
                                {
                                    cell.Image = transmissionRes.FileIxvatroPath;
                                    cell.Value = "openFileIxvatroPath";
                                    cell.ToolTipText = CultureHelper.GetValue("OpenCloudFolder");
                                }
                                else
                                {
                                    cell.Image = null;
                                    cell.Value = "";
                                    cell.ToolTipText = "";
                                }
                            }
                            else if (task.TaskStatus == TaskStatus.Transmitting || task.TaskStatus == TaskStatus.WaitToTransmit || task.TaskStatus == TaskStatus.Error && string.IsNullOrEmpty(task.ComErr))
                            {
                                cell.Image = transmissionRes.stop;
                                cell.Value = "stop";
                                cell.ToolTipText = CultureHelper.GetValue("StopEx");
                            }
                            else
                            {
                                cell.Image = transmissionRes.run;
                                cell.Value = "start";
                                cell.ToolTipText = CultureHelper.GetValue("StartEx");
                            }

                        }
                        else
                        {
                            // In a same-name conflict this column offers rename, next to the
                            // ignore button that Opreation1 shows.
                            cell.Image = normal.rename;
                            cell.Value = "rename";
                            cell.ToolTipText = CultureHelper.GetValue("Rename");
                        }
                        cell.Image.Tag = cell.Text;
                        cell.Text = string.Empty;
                    }
                    if (cell.ColumnInfo.Name == "Opreation3")
                    {
                        cell.Image = transmissionRes.del;
                        cell.Image.Tag = cell.Text;
                        cell.Value = "del";
                        cell.Text = string.Empty;
                        cell.ToolTipText = CultureHelper.GetValue("Delete");
                    }
                    if (cell.ColumnInfo.Name == "FileName")
                    {
                        cell.Children.Clear();
                        UpdatedFileNameCell(cell, task);

                        // The FileName text is drawn by the child elements, so the cell's own text
                        // drawing is turned off to keep it from being painted twice.
                        e.CellElement.DrawText = false;
                    }

                }

            }
            catch (Exception err)
            {
            }
        }
        /// <summary>
        /// Builds the FileName cell as child elements: the name at the top left and the percent at
        /// the top right, the status text at the bottom left and the size or error at the bottom
        /// right, with a thin progress bar between them.
        /// </summary>
        private void UpdatedFileNameCell(GridDataCellElement cell, TaskEntity task)
        {
            decimal sizesum = 0;
            if (task.Progress > 0)
            {
                // Bytes done so far, derived from the percent. At Progress 100 it equals FileSize,
                // and at 0 it stays 0.
                sizesum = task.FileSize * (task.Progress / 100);
            }
            string minihuabName = string.Empty;
            // The bottom-left status text depends on TaskStatus. A transmitting task with Progress
            // 0 is shown as being analysed until its first bytes move, and then its speed is shown
            // per second.
            if (task.TaskStatus == TaskStatus.Error)
            {
                minihuabName = CultureHelper.GetValue("Calculation");
            }
            else if (task.TaskStatus == TaskStatus.Pause)
            {
                minihuabName = CultureHelper.GetValue("PauseIn");
            }
            else if (task.TaskStatus == TaskStatus.WaitToTransmit)
            {
                minihuabName = CultureHelper.GetValue("InAnalysis");
            }
            else if (task.TaskStatus == TaskStatus.Transmitting)
            {
                if (task.Progress == 0)
                {
                    minihuabName = CultureHelper.GetValue("InAnalysis");
                }
                else
                {
                    minihuabName = FileSize.Format(task.Speed) + "/S";
                }
            }
            else if (task.TaskStatus == TaskStatus.Complete)
            {
                // A finished file shows "done/total", which at 100 percent is its full size twice.
                // A finished folder shows no status text.
                if (!task.IsFolder)
                {
                    minihuabName = FileSize.Format(Convert.ToInt64(sizesum)) + "/" + FileSize.Format(task.FileSize);
                }
            }
            RadProgressBarElement progress;
            // RadTranTask_CellFormatting clears Children just before calling this, so from there
            // this branch always rebuilds the elements. The else branch assumes that the first
            // child is the progress bar.
            if (cell.Children.Count == 0)
            {
                Label lb = new Label();
                // A temporary Label supplies a Graphics for measuring text. Both are disposed once
                // the sizes are known.
                Graphics g = lb.CreateGraphics();
                SizeF size = g.MeasureString(task.FileName, MyCache.font11);
                SizeF size2 = g.MeasureString(string.Format("{0:F}", task.Progress) + "%", MyCache.font11);
                SizeF size3 = g.MeasureString(FileSize.Format(Convert.ToInt64(sizesum)) + "/" + FileSize.Format(task.FileSize), MyCache.font11);

                RadLabelElement label1 = new RadLabelElement();
                label1.ForeColor = Color.FromArgb(102, 102, 102);
                label1.Text = task.FileName;
                label1.Font = MyCache.font11;
                label1.Margin = new Padding(1, 7, 1, 20);
                label1.AutoSize = false;
                // The name label fits the measured text plus 5 pixels, capped at 350. Longer names
                // are cut off and rely on AutoToolTip for the full text.
                if (size.Width < 350)
                {
                    label1.Size = new Size(Convert.ToInt32(size.Width + 5), 20);
                }
                else
                {
                    label1.Size = new Size(350, 20);
                }
                label1.Padding = new Padding(0, 3, 0, 3);
                label1.TextWrap = false;
                label1.AutoToolTip = true;
                RadLabelElement label2 = new RadLabelElement();
                label2.ForeColor = Color.FromArgb(153, 153, 153);
                label2.AutoSize = false;
                label2.Font = MyCache.font11;
                label2.Size = new Size(Convert.ToInt32(size2.Width + 5), 20);
                label2.Text = string.Format("{0:F}", task.Progress) + "%";
                // The left margin pushes the label against the column's right edge. Example: a 465
                // column and a 45-pixel label give a 420 margin.
                label2.Margin = new Padding(Convert.ToInt32(cell.ColumnInfo.Width - label2.Size.Width), 7, 1, 20);
                label2.TextAlignment = ContentAlignment.MiddleRight;
                RadLabelElement label3 = new RadLabelElement();
                label3.ForeColor = Color.FromArgb(153, 153, 153);
                label3.Text = minihuabName;
                label3.Font = MyCache.font11;
                label3.Margin = new Padding(1, 27, 1, 1);
                RadLabelElement label4 = new RadLabelElement();
                label4.ForeColor = Color.FromArgb(153, 153, 153);
                label4.AutoSize = false;
                label4.Alignment = ContentAlignment.MiddleLeft;
                // A paused task shows its ComErr in red in place of the size, and size3 is
                // measured again so that right alignment uses the message width.
                if (task.TaskStatus != TaskStatus.Pause)
                {
                    if (!task.IsFolder)
                    {
                        label4.Text = FileSize.Format(Convert.ToInt64(sizesum)) + "/" + FileSize.Format(task.FileSize);
                    }
                }
                else
                {
                    size3 = g.MeasureString(task.ComErr, MyCache.font11);
                    label4.Text = task.ComErr;
                    label4.ForeColor = Color.Red;
                }
                g.Dispose();
                lb.Dispose();
                label4.Size = new Size(Convert.ToInt32(size3.Width + 5), 20);
                label4.Font = MyCache.font11;
                label4.Margin = new Padding(Convert.ToInt32(cell.ColumnInfo.Width - label4.Size.Width), 27, 1, 1);
                label4.TextAlignment = ContentAlignment.MiddleRight;
                progress = new RadProgressBarElement();
                // Which elements are added: an unfinished file gets the bar and all four labels, a
                // finished file only the name and status, and a folder the name plus label4 when
                // ComErr is set. Where the bar is not added, the settings below apply to an unused
                // element.
                if (!task.IsFolder)
                {
                    if (task.TaskStatus != TaskStatus.Complete)
                    {
                        cell.Children.Add(progress);
                        cell.Children.Add(label1);
                        cell.Children.Add(label2);
                        cell.Children.Add(label3);
                        cell.Children.Add(label4);
                    }
                    else
                    {
                        cell.Children.Add(label1);
                        cell.Children.Add(label3);
                    }
                }
                else
                {
                    cell.Children.Add(label1);
                    if (!string.IsNullOrEmpty(task.ComErr))
                    {
                        cell.Children.Add(label4);
                    }
                }
                progress.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            }
            else
            {
                progress = cell.Children[0] as RadProgressBarElement;
            }
            progress.BorderWidth = 0;
            progress.Margin = new Padding(3, 25, 3, 22);
            progress.StretchHorizontally = true;
            progress.Font = progressFont;
            progress.Size = new Size(410, 3);
            // The bar takes the progress percent as an integer value.
            progress.Value1 = Convert.ToInt32(task.Progress);
            progress.Text = "";
        }
        #endregion
        #region 传输任务列表按钮事件方法
        /// <summary>
        /// Runs the action stored in the clicked cell's Value by RadTranTask_CellFormatting. A
        /// click on a cell with no value or no bound row throws, and the catch below logs it.
        /// </summary>
        private void RadTranTask_CellClick(object sender, GridViewCellEventArgs e)
        {
            try
            {
                TaskEntity task = (TaskEntity)e.Row.DataBoundItem;
                string tag = e.Value.ToString();
                switch (tag)
                {
                    case "del":

                        if (task.TaskType == TaskMode.upload)
                        {
                            // A finished task exists only in history. An unfinished one is marked
                            // Delete and its id is published through upLoadStopTaskId before it is
                            // removed from the store. The two sleeps block the UI thread for 900
                            // ms in all.
                            if (task.TaskStatus == TaskStatus.Complete)
                            {
                                MyCache.GetUploadTasks().DeleteHistory(TaskMode.upload, task);
                            }
                            else
                            {
                                task.TaskStatus = TaskStatus.Delete;
                                MyCache.upLoadStopTaskId = task.TaskId;
                                //等待800毫秒删除数据
                                Thread.Sleep(800);
                                MyCache.GetUploadTasks().Delete(task);
                                //删除历史
                                Thread.Sleep(100);
                                MyCache.GetUploadTasks().DeleteHistory(TaskMode.upload, task);
                            }
                            // For a folder, the folder id is published as stopped as well, and all
                            // child records under it are deleted.
                            if (task.IsFolder)
                            {
                                MyCache.upLoadStopTaskFolderId = task.TaskId;
                                MyCache.GetTaskChildRecord().DeleteAllTaskBySuperiorId(task.TaskId);
                            }
                            AllUploadTask.Remove(task);
                            AllTaskCompleteStatus(TaskMode.upload);
                        }
                        else
                        {
                            if (task.TaskStatus == TaskStatus.Complete)
                            {
                                MyCache.GetDownTasks().DeleteHistory(TaskMode.download, task);
                            }
                            else
                            {
                                task.TaskStatus = TaskStatus.Delete;
                                MyCache.downloadStopTaskId = task.TaskId;
                                MyCache.GetDownTasks().Delete(task);
                            }
                            AllDownloadTask.Remove(task);
                            AllTaskCompleteStatus(TaskMode.download);
                        }
                        break;
                    // Stop publishes the task id through MyCache, and for a folder the folder id
                    // too, then tells the store to stop the task.
                    case "stop":
                        if (task.TaskType == TaskMode.upload)
                        {
                            MyCache.upLoadStopTaskId = task.TaskId;
                            MyCache.GetUploadTasks().Stop(task.TaskType, task);
                            if (task.IsFolder)
                            {
                                MyCache.upLoadStopTaskFolderId = task.TaskId;
                            }
                        }
                        else
                        {
                            MyCache.downloadStopTaskId = task.TaskId;
                            MyCache.GetDownTasks().Stop(task.TaskType, task);
                        }
                        break;
                    case "start":
                        if (task.TaskType == TaskMode.upload)
                        {
                            // Clearing a stop id that still names this task keeps the transfer
                            // loop from treating the restarted task as stopped.
                            if (MyCache.upLoadStopTaskId == task.TaskId)
                            {
                                MyCache.upLoadStopTaskId = 0;
                            }
                            if (task.IsFolder && MyCache.upLoadStopTaskFolderId == task.TaskId)
                            {
                                MyCache.upLoadStopTaskFolderId = 0;
                            }
                            MyCache.GetUploadTasks().RestartTask(task.TaskType, task);
                        }
                        else
                        {
                            if (MyCache.downloadStopTaskId == task.TaskId)
                            {
                                MyCache.downloadStopTaskId = 0;
                            }
                            MyCache.GetDownTasks().RestartTask(task.TaskType, task);
                        }
                        // Restarting one task also clears the global stop flag for its direction,
                        // and the completion event tells the scheduler with 1 or 2.
                        if (task.TaskType == TaskMode.upload)
                        {
                            MyCache.upLoadStop = false;
                            TransmissionTaskCompleteEvent(1, false);
                        }
                        else
                        {
                            MyCache.downloadStop = false;
                            TransmissionTaskCompleteEvent(2, false);
                        }

                        break;
                    case "openFilelocaSavePath":
                        string fileRoot = string.Empty;
                        string foldeRoot = string.Empty;
                        // No separator is added between LocalPath and FileName, so fileRoot is a
                        // valid path only when LocalPath already ends with one.
                        fileRoot = task.LocalPath + task.FileName;
                        foldeRoot = task.LocalPath;
                        // Unfinished downloads are refused, while uploads can always open their
                        // local source folder.
                        if (task.TaskType == TaskMode.download && task.TaskStatus != TaskStatus.Complete)
                        {
                            _opreatorDoc.ShowMsgInfo("DownloadNoComplete", "Information", true);
                            return;
                        }
                        this.OpenFolder(foldeRoot, fileRoot, task.IsFolder);
                        break;
                    case "openFileIxvatroPath":
                        FileEntity file = null;
                        AsyncExcuteHelper.AsyncExcuteWithWaitingBar(this, () =>
                        {
                            file = _opreatorDoc.GetFileInfo(task.FileId, task.FileType, task.ShareId);
                        }, true);

                        // Sets shareId on the fetched file and raises the static
                        // NotifySearchFileEvent with it, then brings the main window forward.
                        file.shareId = task.ShareId;
                        NotifySearchFileEvent(file);
                        ActivateMain();
                        break;

                    case "rename":
                        // Splits at the last dot: "report.final.docx" gives the base
                        // "report.final" and the extension ".docx". "README" has no dot, so the
                        // whole name is offered and the extension is empty.
                        int extensionIndex = task.FileName.LastIndexOf(".");
                        string extension = extensionIndex > -1 ? task.FileName.Substring(extensionIndex) : string.Empty;
                        FrmReFileName frn = new FrmReFileName(extensionIndex > -1 ? task.FileName.Substring(0, extensionIndex) : task.FileName);
                        frn.ShowDialog();
                        // FrmReFileName.ReName is static, and an empty value leaves the task
                        // unchanged. Otherwise IgnoreSame goes back to false, the task waits
                        // again (the scheduler is told at once), and clearing ErrStatusCode returns
                        // the row to its normal buttons.
                        if (!string.IsNullOrEmpty(FrmReFileName.ReName))
                        {
                            task.FileName = FrmReFileName.ReName + extension;
                            task.IgnoreSame = false;
                            task.TaskStatus = TaskStatus.WaitToTransmit;
                            task.ErrStatusCode = "";
                            TransmissionTaskCompleteEvent(1, false);
                        }
                        break;
                    // Keeps the name and sets IgnoreSame so the next attempt goes ahead despite
                    // the same-name conflict. The task then waits again with its error code
                    // cleared.
                    case "ignorename":
                        task.IgnoreSame = true;
                        task.TaskStatus = TaskStatus.WaitToTransmit;
                        task.ErrStatusCode = "";
                        TransmissionTaskCompleteEvent(1, false);
                        break;

                }
            }
            catch (Exception err)
            {
                var errMsg = ErrInfo.GetErrInfo(err.Message);
                LogHelper.WriterLog(LogHelper.LogType.translation, DomainCache.UserInfo.userName, this._ModuleName, "传输队列操作异常:" + errMsg + "", 3);
            }
        }


        /// <summary>
        /// Shows the parent form, first restoring it if minimized, and activates it. Nothing
        /// happens when ParentForm is null.
        /// </summary>
        private void ActivateMain()
        {
            if (this.ParentForm != null)
            {
                if (this.ParentForm.WindowState == FormWindowState.Minimized)
                {
                    this.ParentForm.WindowState = FormWindowState.Normal;
                }
                this.ParentForm.Show();
                this.ParentForm.Activate();
            }
        }
        #endregion
        /// <summary>
        /// Opens the local location of a task. Only the folder's existence is checked. A folder
        /// task opens the folder itself, and a file task opens Explorer with "/select," so the file
        /// is highlighted in its folder.
        /// </summary>
        public void OpenFolder(string foldeRoot, string fileRoot, bool isFolder)
        {
            try
            {
                if (Directory.Exists(foldeRoot))
                {
                    if (isFolder)
                    {
                        ixvatro.component.Explorer.OpenFolder(foldeRoot);
                    }
                    else
                    {
                        // The path is quoted so that a name with spaces or commas reaches Explorer
                        // as one argument.
                        string selectFile = "/select,\"" + fileRoot + "\"";
                        System.Diagnostics.Process.Start("Explorer.exe", selectFile);
                    }
                }
                else
                {
                    MessageBox.Show(CultureHelper.GetValue("PathNoExist"), CultureHelper.GetValue("Information"));
                }
            }
            catch (Exception err)
            {
                LogHelper.WriterLog(LogHelper.LogType.translation, "", "传输队列打开文件所在目录失败：" + err.Message, 3);
            }
        }

        #region  传输列表头部按钮事件方法
        /// <summary>
        /// 变成打开上传任务列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnUploading_Click(object sender, EventArgs e)
        {
            SetUploadingStyle();
        }
        /// <summary>
        /// 变成打开下载任务列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnDownloading_Click(object sender, EventArgs e)
        {
            SetDownloadingStyle();
        }
        /// <summary>
        /// Switches to the upload tab: records the mode, moves the underline under the upload
        /// button at x=20, then updates the visible controls.
        /// </summary>
        private void SetUploadingStyle()
        {
            taskMode = TaskMode.upload;
            selLine.Location = new Point(20, 40);
            SetControlVisible(TaskMode.upload);
        }
        /// <summary>
        /// Switches to the download tab and moves the underline under the download button at x=100.
        /// </summary>
        private void SetDownloadingStyle()
        {
            taskMode = TaskMode.download;
            selLine.Location = new Point(100, 40);
            SetControlVisible(TaskMode.download);
        }
        ///<summary>
        /// 设置控件的显示
        /// </summary>
        private void SetControlVisible(TaskMode mode)
        {
            //显示上传队列
            this.SuspendLayout();
            this.radTranUploadTask.Visible = mode == TaskMode.upload;
            this.radTranDownLoadTask.Visible = mode == TaskMode.download;
            this.btnAllUploadTaskCancel.Visible = mode == TaskMode.upload;
            this.btnAllUploadTaskStart.Visible = mode == TaskMode.upload;
            this.btnAllUploadTaskStop.Visible = mode == TaskMode.upload;
            this.btnAllDownTaskCancel.Visible = mode == TaskMode.download;
            this.btnAllDownTaskStart.Visible = mode == TaskMode.download;
            this.btnAllDownTaskStop.Visible = mode == TaskMode.download;

            this.btnClearUploadCompleteTask.Visible = mode == TaskMode.upload;
            this.btnClearDownCompleteTask.Visible = mode == TaskMode.download;

            this.lblUploadCpTitle.Visible = mode == TaskMode.upload;
            this.lblDownCpTitle.Visible = mode == TaskMode.download;

            // The download spinner appears only on the download tab, and only while _isDownloading
            // is set by VisableDownLoading.
            if (TaskMode.upload == mode)
            {
                this.rwbTransmissionEx.Visible = false;
            }
            else if (_isDownloading)
            {
                this.rwbTransmissionEx.Visible = true;
            }
            else
            {
                this.rwbTransmissionEx.Visible = false;
            }
            AllTaskCompleteStatus(mode);
            this.ResumeLayout();
        }

        #region 一键取消任务
        /// <summary>
        /// Cancels all uploads. isUpDelete and upLoadStop are raised before the store cancels, the
        /// store and grid are cleared, then isUpDelete is lowered and the scheduler is told with
        /// code 1.
        /// </summary>
        private void BtnAllUploadTaskCancel_Click(object sender, EventArgs e)
        {
            MyCache.isUpDelete = true;
            MyCache.upLoadStop = true;
            MyCache.GetUploadTasks().CancelTask(TaskMode.upload, null);
            //重新加载数据
            DeletedTranQueenList(null, TaskMode.upload);
            MyCache.isUpDelete = false;
            TransmissionTaskCompleteEvent(1, false);
        }

        /// <summary>
        /// 一键开始全部上传的传输任务
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAllUploadTaskStart_Click(object sender, EventArgs e)
        {
            // Resumes all uploads. It detaches the row handler, clears the stop flags and ids,
            // restarts the tasks and their child records, commits, and reloads. LoadUploadTask
            // reattaches the handler at the end of the reload.
            try
            {
                TaskEntity.NotifyUpdatedUploadTaskTranQueenEvent -= TaskEntity_NotifyUpdatedUploadTaskTranQueenEvent;
                MyCache.isBtnStartUp = true;
                MyCache.upLoadStop = false;
                MyCache.upLoadStopTaskId = 0;
                MyCache.GetUploadTasks().ALLStartTask(TaskMode.upload);
                MyCache.upLoadStopTaskFolderId = 0;
                MyCache.GetTaskChildRecord().NewTask(TaskMode.upload, 0);
                MyCache.GetUploadTasks().Commit(false);
                InitUploadList(false);
                TransmissionTaskCompleteEvent(1, false);
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.translation, "", "BtnAllUploadTaskStart_Click：" + ex.Message, 3);
            }
        }

        /// <summary>
        /// 一键停止上传的传输任务
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAllUploadTaskStop_Click(object sender, EventArgs e)
        {
            // Pauses all uploads and their child records, commits, and reloads. If this throws
            // before InitUploadList, the row handler stays detached until the next load or
            // visibility change.
            try
            {
                TaskEntity.NotifyUpdatedUploadTaskTranQueenEvent -= TaskEntity_NotifyUpdatedUploadTaskTranQueenEvent;

                MyCache.upLoadStop = true;
                MyCache.GetUploadTasks().ALLStopTask(TaskMode.upload);
                MyCache.GetTaskChildRecord().Stop(TaskMode.upload, 0);
                MyCache.GetUploadTasks().Commit(false);
                InitUploadList(false);
                TransmissionTaskCompleteEvent(1, false);
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.translation, "", "BtnAllUploadTaskStop_Click：" + ex.Message, 3);
            }
        }

        /// <summary>
        /// 一键取消全部下载的传输任务
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAllDownTaskCancel_Click(object sender, EventArgs e)
        {
            // Completed download rows are collected before the store delete, because
            // DeletedTranQueenList shows only the list it is given.
            MyCache.isDownDelete = true;
            MyCache.downloadStop = true;
            MyCache.GetDownTasks().CancelTask(TaskMode.download, null);
            //重新加载数据
            List<TaskEntity> temUploadTask = AllDownloadTask.Where(o => o.TaskStatus == TaskStatus.Complete).ToList();
            DeletedTranQueenList(temUploadTask, TaskMode.download);
            MyCache.isDownDelete = false;
            TransmissionTaskCompleteEvent(2, false);
        }

        /// <summary>
        /// 一键开始全部下载的传输任务
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAllDownTaskStart_Click(object sender, EventArgs e)
        {
            this.radTranDownLoadTask.SuspendLayout();
            try
            {
                TaskEntity.NotifyUpdatedDownloadTaskTranQueenEvent -= TaskEntity_NotifyUpdatedDownloadTaskTranQueenEvent;

                MyCache.isBtnStartDown = true;
                MyCache.downloadStop = false;
                MyCache.GetDownTasks().ALLStartTask(TaskMode.download);
                MyCache.GetDownTasks().Commit(false);
                InitDownloadList(false);
                TransmissionTaskCompleteEvent(2, false);
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.translation, "", "BtnAllDownTaskStart_Click：" + ex.Message, 3);
            }

        }

        /// <summary>
        /// 一键停止下载的传输任务
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAllDownTaskStop_Click(object sender, EventArgs e)
        {
            try
            {
                TaskEntity.NotifyUpdatedDownloadTaskTranQueenEvent -= TaskEntity_NotifyUpdatedDownloadTaskTranQueenEvent;

                MyCache.downloadStop = true;
                MyCache.GetDownTasks().ALLStopTask(TaskMode.download);
                MyCache.GetDownTasks().Commit(false);
                InitDownloadList(false);

                TransmissionTaskCompleteEvent(2, false);
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.translation, "", "BtnAllDownTaskStop_Click：" + ex.Message, 3);
            }
        }

        /// <summary>
        /// Deletes the download history with null as the task, then keeps only the rows that are
        /// not Complete.
        /// </summary>
        private void BtnClearDownCompleteTask_Click(object sender, EventArgs e)
        {
            MyCache.GetDownTasks().DeleteHistory(TaskMode.download, null);
            List<TaskEntity> temDownTask = AllDownloadTask.Where(o => o.TaskStatus != TaskStatus.Complete).ToList();
            LoadDownTask(temDownTask);
        }

        /// <summary>
        /// Clears the upload history and the child-record history, then shows only the unfinished
        /// upload rows.
        /// </summary>
        private void BtnClearUploadCompleteTask_Click(object sender, EventArgs e)
        {
            MyCache.GetUploadTasks().DeleteHistory(TaskMode.upload, null);
            MyCache.GetTaskChildRecord().DeleteHisAllTaskByTaskMode(TaskMode.upload);
            List<TaskEntity> temUploadTask = AllUploadTask.Where(o => o.TaskStatus != TaskStatus.Complete).ToList();
            LoadUploadTask(temUploadTask);
        }
        #endregion
        #endregion

        /// <summary>
        /// Marks every upload waiting on a same-name conflict to go ahead (IgnoreSame) and to wait
        /// again, commits once, and signals the uploader.
        /// </summary>
        private void btnAllUploadCover_Click(object sender, EventArgs e)
        {
            //添加上传数据
            List<TaskEntity> temUploadTask = MyCache.GetUploadTasks().GetTaskByShow(false, TaskMode.upload);
            if (temUploadTask != null && temUploadTask.Count > 0)
            {
                temUploadTask = temUploadTask.Where(o => o.ErrStatusCode == "errorSameFile").ToList();
                foreach (TaskEntity item in temUploadTask)
                {
                    item.IgnoreSame = true;
                    item.TaskStatus = TaskStatus.WaitToTransmit;
                    item.ErrStatusCode = "";
                }
                MyCache.GetUploadTasks().Commit(false);
                this.NotifyAddQueenCompleteEvent(TaskMode.upload);
            }
        }

        /// <summary>
        /// Set by VisableDownLoading and read by SetControlVisible when it decides whether the
        /// download spinner shows on the download tab.
        /// </summary>
        bool _isDownloading = false;
        private Telerik.WinControls.UI.LineRingWaitingBarIndicatorElement lineRingWaitingBarIndicatorElementEx;
        private Telerik.WinControls.UI.RadWaitingBar rwbTransmissionEx;
        /// <summary>
        /// 显示下载中的等待图标
        /// </summary>
        /// <param name="isDownloading"></param>
        private void IsDownLoading(bool isDownloading = false)
        {
            try
            {
                if (!this.InvokeRequired)
                {
                    VisableDownLoading(isDownloading);
                }
                else
                {
                    this.Invoke((MethodInvoker)(() =>
                    {
                        VisableDownLoading(isDownloading);
                    }));
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Records the downloading state, then starts and shows the spinner or stops and hides it,
        /// whichever tab is active.
        /// </summary>
        private void VisableDownLoading(bool isDownloading)
        {
            _isDownloading = isDownloading;
            if (isDownloading)
            {
                this.rwbTransmissionEx.Visible = true;
                this.rwbTransmissionEx.StartWaiting();
            }
            else
            {
                this.rwbTransmissionEx.StopWaiting();
                this.rwbTransmissionEx.Visible = false;
            }
        }
    }
}
