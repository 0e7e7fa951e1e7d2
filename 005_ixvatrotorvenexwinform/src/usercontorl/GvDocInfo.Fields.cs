/*
 * Holds the state, child controls and events of the file list view and sets up how it loads. The
 * constructor stores the view and mode and derives the file type. It builds the controls, menus
 * and grid, and only then attaches handlers to the upload worker and the in-memory loading worker.
 * When the loading worker finishes, its completion handler takes the rows left in tempDocs, fills
 * the grid, stops the waiting bar and clears _isLoadingData. Setting IsRefresh to true starts
 * LoadData on the control's thread, and the static events carry new transfer tasks from any
 * instance to the transfer list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Data;
using Telerik.WinControls.UI;
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.component.Contorl.CustomControl;
using ixvatro.torvenex.winform.component.Contorl.UserContorl;
using ixvatro.torvenex.winform.core;
using ixvatro.torvenex.winform.Frm;

namespace ixvatro.torvenex.winform.usercontorl
{
    /// <summary>
    /// 文件列表（企业文件、个人文件、分享给我的文件）：构造、事件和字段
    /// </summary>
    public partial class GvDocInfo : PelrafenListView
    {
        #region 事件

        /// <summary>
        /// These override the PelrafenListView events, so code that holds the list as its base type
        /// still subscribes to this instance's tab, search and transfer notices.
        /// </summary>
        public override event PelrafenDelegate.NotifyOpentTabHandler OpentTabEvent;
        public override event PelrafenDelegate.NotifySearchCompleteHandler SearchCompleteEvent;
        public override event PelrafenDelegate.NotifyTransmissionTaskCompleteHandler TransmissionTaskCompleteEvent;
        public override event PelrafenDelegate.NotifyOfflineTransmissionTaskCompleteHandler OfflineTransmissionTaskEvent;

        /// <summary>
        /// 通知传输列表：有新的上传任务
        /// </summary>
        public static event PelrafenDelegate.NotifyAddUploadTranQueenHandler NotifyAddUploadTranQueenEvent;
        /// <summary>
        /// 通知传输列表：有新的下载任务
        /// </summary>
        public static event PelrafenDelegate.NotifyAddDownloadTranQueenHandler NotifyAddDownloadTranQueenEvent;
        /// <summary>
        /// 通知传输列表：正在（true）或已结束（false）添加下载任务
        /// </summary>
        public static event PelrafenDelegate.NotifyDownloadAddTaskQueen NotifyDownloadAddTaskQueenEvent;

        #endregion

        #region 变量区

        /// <summary>
        /// Module tag passed to LogHelper.WriterLog by the constructor and the loading completion
        /// handler.
        /// </summary>
        private static readonly string _ModuleName = "GvDocInfo";
        /// <summary>
        /// Both service objects are fetched through static factory methods when each list instance
        /// is created.
        /// </summary>
        private BaseOpreator _opreatorDoc = BaseOpreator.CIOpreatorFLogic();
        private FileTransmissionTask _fileTsTask = FileTransmissionTask.CIFileTransmissionTask();
        /// <summary>
        /// Static readonly, so BaseOpreator.imgPath is read once when the type initializes; a later
        /// change to that value is not seen here.
        /// </summary>
        private static readonly string imgPath = BaseOpreator.imgPath;
        private IContainer components = null;

        /// <summary>
        /// The darker of the two colours, RGB 102,102,102, against glayColor's lighter 200,203,214.
        /// </summary>
        private readonly Color blackColor = Color.FromArgb(102, 102, 102);
        private readonly Color glayColor = Color.FromArgb(200, 203, 214);

        private AllViewType _selType;
        private FileModeType _fileModeType;
        /// <summary>
        /// Set in the constructor: enterprise for AllViewType.File_EDoc, personal for any other
        /// view.
        /// </summary>
        private FileEntityType _fileType;
        private long _shareId;
        private long _fromShareId;
        private long _labelId;
        private string _locaSaveRoot = string.Empty;
        private bool _isSearchModel = false;
        private long _searchKeyFileId;
        private int _pageIndex;
        private bool _isLastPage;
        private long _resultCount;
        /// <summary>
        /// Cleared by the loading completion handler on both its success and failure paths; the
        /// IsLoadingData property reads and writes this field.
        /// </summary>
        private bool _isLoading = false;
        private bool _isLoadingData = false;
        private bool _isNeedInitData = true;
        private bool _isInitSort = true;
        private bool _isRepaire = false;
        private bool _isRefresh = false;
        private int _scrollValue;
        private int sortType;
        private int sortValue;
        private bool isLoading = false;
        private bool isLoadShow = false;
        private bool isScroll = false;
        private bool isComplate = true;
        private bool isBossModel = false;
        private Exception asyncException;
        private int btnLocationXEx;
        private int fileNameWidth;
        private int mouseClickY;
        private string searchPattern;
        private string[] dragArry;
        private long idownbatch = 0;
        private Dictionary<long, long> downbatch = new Dictionary<long, long>();
        private List<FileParam> deleteFileParamlist = new List<FileParam>();
        /// <summary>
        /// Hand-off from the in-memory loading worker to its completion handler: rows are passed
        /// through this field rather than through the worker's result.
        /// </summary>
        private List<FileEntity> tempDocs;
        private FileEntity ParentFolder;
        private FrmLoding frmloding;
        private Dictionary<long, Rectangle> RowLocation = new Dictionary<long, Rectangle>();
        private Dictionary<long, Rectangle> tempRowLocation = new Dictionary<long, Rectangle>();

        //权限
        private bool creatFolder;
        private bool openFile;
        private bool fileLock;
        private string fileLockByUserName;
        private bool fileRead;
        private bool fileWrite;
        private bool deleteFile;
        private bool downLoadFile;
        private bool uploadFile;
        private bool fileLinks;
        private bool fileReName;
        private bool remind;
        private bool isFolder;
        private bool isShareToMeFile;
        private bool isShareToMePartenFile;
        private bool isIncludeSystemFile;

        /// <summary>
        /// Handlers for both workers are attached at the end of the constructor's try block; if an
        /// earlier step throws, the workers are left with no handlers.
        /// </summary>
        private BackgroundWorker uploadWork = new BackgroundWorker();
        private BackgroundWorker loadDataForMemoryWorker = new BackgroundWorker();
        private FilterDescriptor advancedFilterDescriptor = new FilterDescriptor();
        private FilterDescriptor advancedFilterDescriptorDtStart = new FilterDescriptor();
        private FilterDescriptor advancedFilterDescriptorDtnd = new FilterDescriptor();

        #endregion

        #region 控件

        private PelrafenPanel panelHeader = new PelrafenPanel();
        private PelrafenPanel panelSearchFilter = new PelrafenPanel();
        private PelrafenPanel panelOperationMenu = new PelrafenPanel();
        private PelrafenPanel panelContent = new PelrafenPanel();
        private PelrafenPanel panelGridViewList = new PelrafenPanel();
        private PelrafenMainSearchFilter searchFilter;

        /// <summary>
        /// Stopped through StopWaitingBar by the loading completion handler, whether the grid fill
        /// succeeds or fails.
        /// </summary>
        private RadWaitingBar waitingBar = new RadWaitingBar();
        private DotsSpinnerWaitingBarIndicatorElement dotWaitingBar = new DotsSpinnerWaitingBarIndicatorElement();

        private PelrafenHeaderOperationButton btnUpload;
        private PelrafenHeaderOperationButton btnCreateFolder;
        private PelrafenHeaderOperationButton btnDownLoad;
        private PelrafenHeaderOperationButton btnRemind;
        private PelrafenHeaderOperationButton btnShare;
        private PelrafenHeaderOperationButton btnLinks;
        private PelrafenHeaderOperationButton btnSmash;
        private PelrafenHeaderOperationButton btnMoreOpreationWhite;
        private RadDropDownButton btnMoreOpreation;

        private RadMenuItem btnApprove = new RadMenuItem();
        private RadMenuItem btnOfflineEdit = new RadMenuItem();
        private RadMenuItem radMenuItemLock = new RadMenuItem();
        private RadMenuItem radMenuItemUnLock = new RadMenuItem();
        private RadMenuItem radMenuItemCopyFileTo = new RadMenuItem();
        private RadMenuItem radMenuItemMove = new RadMenuItem();
        private RadMenuItem radMenuItemtag = new RadMenuItem();
        private RadMenuItem radMenuItemReName = new RadMenuItem();
        private RadMenuItem radMenuItemDelete = new RadMenuItem();
        private RadMenuItem radMenuItemAttribute = new RadMenuItem();

        private ContextMenuStrip mouMenuTool = new ContextMenuStrip();
        private PelrafenToolStripMenuItemEx MouseAddTab = new PelrafenToolStripMenuItemEx();
        private PelrafenToolStripMenuItemEx MouseRefresh = new PelrafenToolStripMenuItemEx();
        private PelrafenToolStripMenuItemEx MouseUploadFile = new PelrafenToolStripMenuItemEx();
        private PelrafenToolStripMenuItemEx MouseDownLoadFile = new PelrafenToolStripMenuItemEx();
        private PelrafenToolStripMenuItemEx MouseTag = new PelrafenToolStripMenuItemEx();
        private PelrafenToolStripMenuItemEx MouseRemind = new PelrafenToolStripMenuItemEx();
        private PelrafenToolStripMenuItemEx MouseShare = new PelrafenToolStripMenuItemEx();
        private PelrafenToolStripMenuItemEx MouseApprove = new PelrafenToolStripMenuItemEx();
        private PelrafenToolStripMenuItemEx MouseCancelIsinteractTask = new PelrafenToolStripMenuItemEx();
        private PelrafenToolStripMenuItemEx MouseSmash = new PelrafenToolStripMenuItemEx();
        private PelrafenToolStripMenuItemEx MouseFileLinks = new PelrafenToolStripMenuItemEx();
        private PelrafenToolStripMenuItemEx MouseFileLock = new PelrafenToolStripMenuItemEx();
        private PelrafenToolStripMenuItemEx MouseFileUnLock = new PelrafenToolStripMenuItemEx();
        private PelrafenToolStripMenuItemEx MouseOpenFile = new PelrafenToolStripMenuItemEx();
        private PelrafenToolStripMenuItemEx MouseCreatFolder = new PelrafenToolStripMenuItemEx();
        private PelrafenToolStripMenuItemEx MouseCopyFile = new PelrafenToolStripMenuItemEx();
        private PelrafenToolStripMenuItemEx MouseShearFile = new PelrafenToolStripMenuItemEx();
        private PelrafenToolStripMenuItemEx MouseFileRepaireUpload = new PelrafenToolStripMenuItemEx();
        private PelrafenToolStripMenuItemEx MousePaster = new PelrafenToolStripMenuItemEx();
        private PelrafenToolStripMenuItemEx MouseFileReName = new PelrafenToolStripMenuItemEx();
        private PelrafenToolStripMenuItemEx MouseDeleteFile = new PelrafenToolStripMenuItemEx();
        private PelrafenToolStripMenuItemEx MouseOfflineEditFile = new PelrafenToolStripMenuItemEx();
        private PelrafenToolStripMenuItemEx MouseCopyFileTo = new PelrafenToolStripMenuItemEx();
        private PelrafenToolStripMenuItemEx MouseMoveTo = new PelrafenToolStripMenuItemEx();
        private PelrafenToolStripMenuItemEx MouseFileAttribute = new PelrafenToolStripMenuItemEx();

        private RadGridView radGridView = new RadGridView();
        private GridViewImageColumn gridViewFileImageColumn = new GridViewImageColumn();
        private GridViewTextBoxColumn gridViewFileNameColumn = new GridViewTextBoxColumn();
        private GridViewTextBoxColumn gridViewFileStatusColumn = new GridViewTextBoxColumn();
        private GridViewTextBoxColumn gridViewFileSizeColumn = new GridViewTextBoxColumn();
        private GridViewTextBoxColumn gridViewFileUpdateUserColumn = new GridViewTextBoxColumn();
        private GridViewTextBoxColumn gridViewFileUpdateDtColumn = new GridViewTextBoxColumn();
        private GridViewTextBoxColumn gridViewFilePathColumn = new GridViewTextBoxColumn();
        private GridViewTextBoxColumn gridViewFileCollectStatusColumn = new GridViewTextBoxColumn();
        private GridViewTextBoxColumn gridViewFileLinkStatusColumn = new GridViewTextBoxColumn();
        private GridViewTextBoxColumn gridViewFileTagColumn = new GridViewTextBoxColumn();
        private GridViewTextBoxColumn gridViewFileTypeColumn = new GridViewTextBoxColumn();

        private Label laShowInfo = new PelrafenLabel();
        private Label laFileName = new PelrafenLabel();
        private Panel panelShowAllFile = new Panel();
        private Label lblShowAllFile = new PelrafenLabel();
        private Panel panelShowLoading = new Panel();
        private Label lblShowLoading = new PelrafenLabel();
        private PictureBox picShowLoading = new PictureBox();

        #endregion

        /// <summary>
        /// 企业文件列表的文件类型为企业，其它（个人、分享给我）为个人
        /// </summary>
        public GvDocInfo(AllViewType selType, FileModeType fileModeType)
        {
            // All set-up sits in one try block, so a failing step is logged and the caller still
            // receives a partly built control rather than an exception.
            try
            {
                _selType = selType;
                _fileModeType = fileModeType;
                _fileType = selType == AllViewType.File_EDoc ? FileEntityType.enterprise : FileEntityType.personal;

                // _selType, _fileModeType and _fileType are assigned before any of the Init calls,
                // so they already hold their values while the controls, menus and grid are built.
                InitializeComponent();
                InitMainControl();
                InitOperationMenu();
                InitGridView();

                uploadWork.DoWork += new DoWorkEventHandler(UploadWork_DoWork);
                uploadWork.RunWorkerCompleted += new RunWorkerCompletedEventHandler(UploadWork_RunWorkerCompleted);
                loadDataForMemoryWorker.DoWork += new DoWorkEventHandler(LoadDataForMemory);
                loadDataForMemoryWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(LoadDataForMemoryWorker_RunWorkerCompleted);
            }
            catch (Exception ex)
            {
                // Only the exception message is logged under the module tag; the stack trace is
                // not kept.
                LogHelper.WriterLog(LogHelper.LogType.ERROR, _ModuleName, ex.Message);
            }
        }

        /// <summary>
        /// 后台加载完成，在界面线程把数据填进列表，再按（空）选中项刷新按钮权限
        /// </summary>
        private void LoadDataForMemoryWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // A null tempDocs is handled as an empty result, so the grid fill still runs and
                // the empty-list label appears.
                List<FileEntity> docs = this.tempDocs ?? new List<FileEntity>();
                // The label is shown exactly when there are no rows; for example, 0 docs shows it
                // and 3 docs hides it.
                this.laShowInfo.Visible = docs.Count == 0;
                // The grid's row count, taken before this fill, is passed along with the new rows.
                LoadGridViewFromMemory(docs, this.radGridView.RowCount);
                StopWaitingBar();
                // Loading is marked finished before GridViewSelectedItems runs, so the button
                // refresh is the last step.
                this._isLoadingData = false;
                GridViewSelectedItems();
            }
            catch (Exception ex)
            {
                // The failure path repeats the cleanup, so the waiting bar and _isLoadingData are
                // not left on when filling the grid throws.
                StopWaitingBar();
                this._isLoadingData = false;
                // Unlike the constructor's entry, this log entry also carries the current user
                // name from DomainCache.
                LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, ex.Message);
            }
        }

        #region 属性

        /// <summary>
        /// 为 false 时再次下载会提示等待
        /// </summary>
        public bool IsLoadCompleteDownTask
        {
            get { return _isLoadCompleteDownTask; }
            set { _isLoadCompleteDownTask = value; }
        }

        /// <summary>
        /// 标签过滤
        /// </summary>
        public long LabelId
        {
            get { return _labelId; }
            set { _labelId = value; }
        }

        public override bool IsSearchModel
        {
            get { return _isSearchModel; }
            set { _isSearchModel = value; }
        }

        public override long SearchKeyFileId
        {
            get { return _searchKeyFileId; }
            set { _searchKeyFileId = value; }
        }

        public override long ShareId
        {
            get { return _shareId; }
            set { _shareId = value; }
        }

        public override bool IsLoadingData
        {
            get { return _isLoadingData; }
            set { _isLoadingData = value; }
        }

        /// <summary>
        /// 对话框或操作完成后置为 true 时重新加载当前列表
        /// </summary>
        public override bool IsRefresh
        {
            get { return _isRefresh; }
            set
            {
                // The flag is reset at once, so the getter reads false after any set and true acts
                // only as a one-shot reload trigger; setting false just stores false.
                _isRefresh = value;
                if (value)
                {
                    _isRefresh = false;
                    // From another thread the reload is queued with BeginInvoke, and the setter
                    // returns before LoadData runs; on the control's own thread LoadData finishes
                    // before the setter returns.
                    if (this.InvokeRequired)
                    {
                        this.BeginInvoke(new MethodInvoker(() => LoadData()));
                    }
                    else
                    {
                        LoadData();
                    }
                }
            }
        }

        #endregion
    }
}
