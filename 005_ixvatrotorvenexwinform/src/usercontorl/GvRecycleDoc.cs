/*
 * Lists recycle-bin entries in a Telerik grid and lets the user restore them, delete them
 * permanently, or empty the bin. Loading is paged: LoadData, a search or a scroll near the bottom
 * calls LoadDataForMemory, which starts a thread where the shared operator returns the next batch
 * and advances _pageIndex and _isLastPage by reference. Assigning that batch to TmpDocs posts the
 * grid fill to the UI thread. The isShowLoadingPanel and isScrollTimeEvent flags hold back new
 * requests while one is in flight. Each action confirms first and runs a BackgroundWorker behind a
 * modal loading form, with restore and delete sending the selected ids, then reloads from page
 * one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.domain.model.status;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.component.Contorl.CustomControl;
using ixvatro.torvenex.winform.core;
using ixvatro.torvenex.winform.Frm;

namespace ixvatro.torvenex.winform.usercontorl
{
    /// <summary>
    ///     文件列表视图控件
    /// </summary>
    [Serializable]
    public class GvRecycleDoc : PelrafenListView
    {
        /// <summary>
        /// Module tag written into every log entry from this control.
        /// </summary>
        private static string _ModuleName = "DocRecycle";
        private static UserService _service = new UserService();
        private static readonly NLog.Logger _log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Static, so one operator instance is shared by every GvRecycleDoc. It serves the listing,
        /// restore, delete and empty calls and the confirmation prompts used below.
        /// </summary>
        private static BaseOpreator _opreatorDoc = BaseOpreator.CIOpreatorFLogic();
        private static FileTransmissionTask _fileTsTask = FileTransmissionTask.CIFileTransmissionTask();
        private static Utitlty _utitlty = Utitlty.CIUtitlty();
        /// <summary>
        /// Folder of the 48x48 file-type icons. It ends in a separator so that
        /// LoadGridViewFromMemory can append an icon number and ".png" directly.
        /// </summary>
        private static readonly string imgPath = Path.Combine(FormHelper.GetIxvatroRoot(), "resource", "images", "filetype", "48x48") + Path.DirectorySeparatorChar;
        /// <summary>
        /// Static, so every instance shares one loading form. Each action creates it just before
        /// ShowDialog, and its RunWorkerCompleted handler closes it and sets it back to null.
        /// </summary>
        private static ixvatro.torvenex.winform.Frm.FrmLoding frmloding;
        private readonly Color blueColor = MyCache.SystemThemeColor;

        /// <summary>
        /// Empties the whole recycle bin for this view's entry type. SetButtonStyle makes it
        /// visible when a login user is cached.
        /// </summary>
        private readonly PelrafenHeaderOperationButton btnEmpty = new PelrafenHeaderOperationButton(CultureHelper.GetValue("Empty"));
        /// <summary>
        /// Restore and permanent delete act on the selected rows. InitRightMenuState enables them
        /// only while the first selected row carries data.
        /// </summary>
        private readonly PelrafenHeaderOperationButton btnRecovery = new PelrafenHeaderOperationButton(CultureHelper.GetValue("Recovery"));
        private readonly PelrafenHeaderOperationButton btnDeleteHistory = new PelrafenHeaderOperationButton(CultureHelper.GetValue("DeleteFile"));
        private readonly PictureBox picSearche = new PictureBox();

        private readonly PelrafenPanel panelContent = new PelrafenPanel();
        private readonly PelrafenPanel panelGridViewList = new PelrafenPanel();
        private readonly PelrafenPanel panelHeader = new PelrafenPanel();
        private readonly PelrafenPanel panelOperationMenu = new PelrafenPanel();
        /// <summary>
        /// Strip placed over the bottom grid row. It shows either the spinner while another page
        /// loads or the no-more label once the last page is in.
        /// </summary>
        private readonly Panel panelShowLoading = new Panel();
        private readonly Panel panelToolRight = new Panel();
        /// <summary>
        /// Message shown when the list is empty. LoadDataForMemory switches its text between the
        /// no-files and the no-search-result wording.
        /// </summary>
        private readonly Label laShowInfo = new PelrafenLabel();
        private readonly Label lblShowLoading = new PelrafenLabel();
        private readonly PictureBox picShowLoading = new PictureBox();
        /// <summary>
        /// Spinner that StartWaitingBar shows in place of the grid and header during a clearing
        /// reload.
        /// </summary>
        private readonly RadWaitingBar waitingBar = new RadWaitingBar();
        private readonly DotsSpinnerWaitingBarIndicatorElement dotWaitingBar = new DotsSpinnerWaitingBarIndicatorElement();

        private readonly Color transitionColor = Color.FromArgb(238, 238, 238);
        private readonly Color transparentColor = Color.Transparent;
        private readonly TextBox txtSearche = new TextBox();
        private readonly Color whiteColor = Color.FromArgb(255, 255, 255);
        private readonly Color mouseHover = Color.FromArgb(220, 235, 245);
        private readonly Color mouseForeColor = Color.FromArgb(102, 102, 102);

        private RadGridView radGridView;
        private GridViewImageColumn gridViewFileImageColumn;
        private GridViewTextBoxColumn gridViewFileNameColumn;
        private GridViewTextBoxColumn gridViewFileSizeColumn;
        private GridViewTextBoxColumn gridViewFilePathColumn;
        private GridViewTextBoxColumn gridViewFileOfflineDt;
        private GridViewTextBoxColumn gridViewFileStatusColumn;
        private GridViewTextBoxColumn gridViewFileUpdateUserColumn;
        /// <summary>
        /// Grid context menu. Its items are disabled through their own IsEnable flag, which
        /// CMSItem_Click checks before acting.
        /// </summary>
        private ContextMenuStrip mouMenuTool;
        private PelrafenToolStripMenuItemEx MouseRecovery;
        private PelrafenToolStripMenuItemEx MouseDelete;
        private PelrafenToolStripMenuItemEx MouseRefresh;
        private IContainer components;

        /// <summary>
        /// Workers for empty, permanent delete and restore. DoWork runs off the UI thread while a
        /// modal FrmLoding is shown, and RunWorkerCompleted closes the form and reloads.
        /// </summary>
        private BackgroundWorker backClear;
        private BackgroundWorker backDeleteRecycle;
        private BackgroundWorker backRecoveryFile;
        /// <summary>
        /// Name column width computed by SetHeaderWidth, before the 15-pixel allowance taken off
        /// when rows overflow the grid height.
        /// </summary>
        private int fileNameWidth;
        /// <summary>
        /// Set by ListSort: the column clicked, and a direction flag that flips between 0 and 1 on
        /// each call.
        /// </summary>
        private int sortType;
        private int sortValue;
        private AllViewType _selType;
        /// <summary>
        /// Paging state passed by reference to the operator's GetRecyclefiles, which updates it. A
        /// clearing load, a search or an action's reload resets both values so the fetch starts
        /// from the first page.
        /// </summary>
        private int _pageIndex;
        private bool _isLastPage;
        private string _searchKey = string.Empty;
        /// <summary>
        /// True until LoadData first runs; exposed through IsNeedInitData.
        /// </summary>
        private bool _isNeedInitData = true;
        /// <summary>
        /// Set when a scroll near the bottom requests a page. It is cleared when GridFillData
        /// appends that page or the fetch fails. While it is set, VScrollBar_ValueChanged requests
        /// no further page.
        /// </summary>
        private bool isScrollTimeEvent;
        /// <summary>
        /// True while a fetch is under way, and LoadDataForMemory does nothing while it is set.
        /// GetRecyclefiles and LoadGridViewFromMemory clear it.
        /// </summary>
        private bool isShowLoadingPanel;

        /// <summary>
        /// Selections built by GetListViewSelectItemInfo. Entries whose FileType is FILE go to
        /// perFilelist and all others go to entFileList, while the two folder lists are created
        /// empty. The workers read these lists only after that method has run on the UI thread.
        /// </summary>
        private List<FileParam> perFilelist;
        private List<FileParam> perFolderlist;
        private List<FileParam> entFileList;
        private List<FileParam> entFolderList;

        private bool _isSearchModel;
        /// <summary>
        /// FOLDER when the view is Recycle_E and FILE otherwise. It is passed to every server call
        /// and picks which selection list is sent.
        /// </summary>
        private ixvatro.torvenex.repository.model.FileEntityType _fileType { get; set; }

        /// <summary>
        /// Raised from the loading thread, not the UI thread, after any fetch made with a non-empty
        /// _searchKey. It carries the view type, the key and the total record count.
        /// </summary>
        public override event PelrafenDelegate.NotifySearchCompleteHandler SearchCompleteEvent;
        /// <summary>
        /// Vertical scroll position that GridFillData restores after appending a page. A clearing
        /// load sets it back to 0.
        /// </summary>
        private int _scrollValue { get; set; }

        public override bool IsSearchModel
        {
            get { return _isSearchModel; }
            set { _isSearchModel = value; }
        }
        public override string SearchKey
        {
            get { return _searchKey; }
            set { _searchKey = value; }
        }

        public bool IsNeedInitData
        {
            get { return _isNeedInitData; }
            set { _isNeedInitData = value; }
        }

        /// <summary>
        /// Latest batch from the server. Assigning it drives the UI: a non-empty list is appended
        /// to the grid, and a null or empty one updates the empty label or the end-of-list panel.
        /// </summary>
        private List<FileEntity> tmpDocs;

        public List<FileEntity> TmpDocs
        {
            get { return tmpDocs; }
            set
            {
                tmpDocs = value;
                // GridFillData sets this property back to null after every fill. That assignment
                // comes through the else branch below, so a final page also gets its empty-label
                // or end-panel update from here.
                if (value != null && value.Count > 0)
                {
                    // The set normally happens on the loading thread, so the fill is posted to the
                    // UI thread with BeginInvoke. waitingBar is only used to ask which thread owns
                    // the controls.
                    if (!waitingBar.InvokeRequired)
                    {
                        LoadData_Event();
                    }
                    else
                    {
                        BeginInvoke(new MethodInvoker(() => LoadData_Event()));
                    }
                }
                else
                {
                    // Nothing came back, the service reports the last page, and _pageIndex is
                    // still 0, so the list is empty and the empty message is shown.
                    if (_isLastPage && _pageIndex == 0)
                    {
                        if (!laShowInfo.InvokeRequired)
                        {
                            laShowInfo.Visible = true;
                        }
                        else
                        {
                            BeginInvoke(new MethodInvoker(() => laShowInfo.Visible = true));
                        }
                    }
                    else
                    {
                        // A later page ended the list, so the scroll logic runs again to decide
                        // whether the end-of-list label appears at the bottom.
                        if (_pageIndex > 0)
                        {
                            if (_isLastPage)
                            {
                                if (!panelShowLoading.InvokeRequired)
                                {
                                    VScrollBar_ValueChanged();
                                }
                                else
                                {
                                    BeginInvoke(new MethodInvoker(() => VScrollBar_ValueChanged()));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 最后一页隐藏加载动画
        /// </summary>
        private void VisableBottomPanel()
        {
            // Used once the last page is in and a padding row has been added. It shows the panel
            // with the no-more label and hides the spinner.
            panelShowLoading.Visible = true;
            picShowLoading.Visible = false;
            lblShowLoading.Visible = true;
        }

        #region 构造

        /// <summary>
        /// The order of the Init calls matters. The context menu must exist before
        /// InitMasterDataControl assigns it to the grid, and InitRightMenuState needs both the grid
        /// and the menu items. Any exception is logged and leaves the control partly built.
        /// </summary>
        public GvRecycleDoc(AllViewType selType)
        {
            try
            {
                _selType = selType;
                // Recycle_E lists folders; every other view type lists files.
                _fileType = _selType == AllViewType.Recycle_E ? FileEntityType.FOLDER : FileEntityType.FILE;
                InitializeComponent();
                InitBackWork();
                InitMainControl();
                InitOperationMenu(); //添加功能菜单栏

                InitRightCMSControl();//添加右侧菜单
                InitMasterDataControl();//添加表格

                InitRightMenuState();
                SizeChanged += UCSizeChanged;

                // Subscribed last, once the grid exists. The parameterless overload is also called
                // directly from the TmpDocs setter after a final page.
                radGridView.TableElement.VScrollBar.ValueChanged += VScrollBar_ValueChanged;
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, _ModuleName, ex.Message);
            }
        }


        #endregion

        /// <summary>
        /// Event entry point that delegates to the parameterless overload.
        /// </summary>
        private void VScrollBar_ValueChanged(object sender, EventArgs e)
        {
            VScrollBar_ValueChanged();
        }
        /// <summary>
        /// Works from three scroll-bar values: max, current and large. value is the distance from
        /// the thumb's end to the end of the range. For example, max 1000, large 400 and current
        /// 595 give 1000 - 995 = 5.
        /// </summary>
        private void VScrollBar_ValueChanged()
        {
            try
            {
                if (radGridView == null)
                    return;

                var max = radGridView.TableElement.VScrollBar.Maximum; //记录最大值
                int current = radGridView.TableElement.VScrollBar.Value; //当前位置
                int large = radGridView.TableElement.VScrollBar.LargeChange; //当滑块位置(滑块的长度)
                //end:求差值的时候注意：滑块的位置滑块位置是从上往下计数的，也就是说如果你是求滑块到垂直滚动条到下方的距离的话要再次用总值减去current滑块导致位置值
                var value = max - (current + large); //求出当前位置滑块距离底部位置的值
                if (!_isLastPage)
                {
                    // Three conditions must hold to request the next page: the thumb is within 10
                    // units of the end, it is not at the top, and no page request is pending. In
                    // the example above, 5 <= 10, so a load starts.
                    if (value <= 10 && current != 0 && !isScrollTimeEvent)
                    {
                        if (!picShowLoading.Visible)
                        {
                            lblShowLoading.Visible = false;
                            picShowLoading.Visible = true;
                        }
                        panelShowLoading.Visible = true;
                        // Blocks further requests until GridFillData appends the page or the fetch
                        // fails.
                        isScrollTimeEvent = true;

                        // Position to restore after the append, just short of the old end. In the
                        // example this is 1000 - 400 - 3 = 597.
                        _scrollValue = max - large - 3;
                        // isClear false keeps the existing rows and the current page index, so the
                        // next page is appended.
                        LoadDataForMemory(false, txtSearche.Text, false);
                    }
                    else
                    {
                        if (!isScrollTimeEvent)
                        {
                            panelShowLoading.Visible = false;
                        }
                        //判断当前位置滑块位置到当前位置值的长度如果小于0那么表示已经到达底部，
                        //注意：滑块到当前位置值的长度与滑块底部相接不代表到达底部，要与滑块隐藏为同一个范围才算到达底部。
                        if (current + large <= max || current<=0)
                        {
                            panelShowLoading.Visible = false;
                        }
                        else
                        {
                            panelShowLoading.Visible = true;
                        }
                    }
                }
                else
                {
                    // Last page already loaded, so the bottom panel appears only at the very end
                    // of the range.
                    if (current + large <= max|| current<=0)
                    {
                        panelShowLoading.Visible = false;
                    }
                    else
                    {
                        // At the end, the no-more label is shown unless the spinner is visible or
                        // a fetch is running; in that case only the spinner is hidden.
                        if (!picShowLoading.Visible && !isShowLoadingPanel)
                        {
                            panelShowLoading.Visible = true;
                            picShowLoading.Visible = false;
                            lblShowLoading.Visible = true;
                        }
                        else
                        {
                            picShowLoading.Visible = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, ex.Message);
            }
        }

        /// <summary>
        /// 初始化后台任务
        /// </summary>
        private void InitBackWork()
        {
            // Each worker is created once and reused for every run. RunWorkerAsync throws on a
            // worker that is still busy, and the modal loading form shown meanwhile keeps the user
            // from starting a second run.
            backClear = new BackgroundWorker();
            backClear.DoWork += BackClear_DoWork;
            backClear.RunWorkerCompleted += BackClear_RunWorkerCompleted;
            backDeleteRecycle = new BackgroundWorker();
            backDeleteRecycle.DoWork += BackDeleteRecycle_DoWork;
            backDeleteRecycle.RunWorkerCompleted += BackDeleteRecycle_RunWorkerCompleted;
            backRecoveryFile = new BackgroundWorker();
            backRecoveryFile.DoWork += BackRecoveryFile_DoWork;
            backRecoveryFile.RunWorkerCompleted += BackRecoveryFile_RunWorkerCompleted;
        }

        #region 主要布局

        /// <summary>
        /// Builds the outer layout: header on top, content panel filling the rest, and the waiting
        /// bar in the same area. Controls added later dock first, so panelHeader takes the top
        /// strip before the fill panels.
        /// </summary>
        private void InitMainControl()
        {
            Dock = DockStyle.Fill;
            panelHeader.Dock = DockStyle.Top;
            panelHeader.Height = 60;
            panelContent.Dock = DockStyle.Fill;
            panelOperationMenu.Dock = DockStyle.Fill;
            panelOperationMenu.Height = 60;
            panelGridViewList.Dock = DockStyle.Fill;
            waitingBar.Visible = false;
            waitingBar.StopWaiting();
            waitingBar.Dock = System.Windows.Forms.DockStyle.Fill;
            waitingBar.Location = new System.Drawing.Point(0, 0);
            waitingBar.Name = "radWaitingBar1";
            waitingBar.Size = new System.Drawing.Size(673, 449);
            waitingBar.TabIndex = 0;
            waitingBar.WaitingStyle = Telerik.WinControls.Enumerations.WaitingBarStyles.SegmentedRing;//圆圈样式
            waitingBar.WaitingIndicators.Add(dotWaitingBar);//指定特效
            waitingBar.WaitingSpeed = 100;//等待速度
            dotWaitingBar.Name = "dotWaitingBar";
            waitingBar.WaitingStep = 2;
            waitingBar.WaitingSpeed = 90;
            dotWaitingBar.ElementColor = Color.FromArgb(200, 200, 200);//颜色

            panelContent.Controls.Add(panelGridViewList);
            Controls.Add(waitingBar);
            Controls.Add(panelContent);
            Controls.Add(panelHeader);
        }
        /// <summary>
        /// Hides the grid and header and shows the spinner. It touches controls, so callers off the
        /// UI thread post it with BeginInvoke.
        /// </summary>
        public void StartWaitingBar()
        {
            radGridView.Visible = false;
            panelHeader.Visible = false;
            waitingBar.Visible = true;
            waitingBar.StartWaiting();
        }

        /// <summary>
        /// Undoes StartWaitingBar. It is called after every fill and after an empty or failed
        /// fetch.
        /// </summary>
        public void StopWaitingBar()
        {
            waitingBar.Visible = false;
            waitingBar.StopWaiting();
            radGridView.Visible = true;
            panelHeader.Visible = true;
        }

        /// <summary>
        /// 初始化操作菜单按件
        /// </summary>
        private void InitOperationMenu()
        {
            // Vertically centres a 41-pixel-high button in the 60-pixel menu panel: (60 - 41) / 2
            // = 9 with integer division.
            int btnLocationY = (panelOperationMenu.Height - 41) / 2;
            // Cleared first so that a repeated call does not stack a second set of buttons.
            panelOperationMenu.Controls.Clear();
            btnEmpty.Tag = "btnEmpty";
            btnEmpty.Image = ixvatro.torvenex.winform.Res.button.normal.clear_d;
            // Initial left-to-right layout. On each load, SetButtonStyle recomputes the restore
            // and delete positions from the empty button.
            btnEmpty.Location = new System.Drawing.Point(10 + 1, btnLocationY);
            btnEmpty.Click += btnEmpty_Click;
            btnEmpty.Name = "btnEmpty";

            btnRecovery.Tag = "btnRecovery";
            btnRecovery.Image = ixvatro.torvenex.winform.Res.button.normal.recovery_d;
            btnRecovery.Location = new System.Drawing.Point(btnEmpty.Width + 10 + 11, btnLocationY);
            btnRecovery.Click += btnRecovery_Click;
            btnRecovery.Name = "btnRecovery";

            btnDeleteHistory.Tag = "btnDeleteHistory";
            btnDeleteHistory.Image = ixvatro.torvenex.winform.Res.button.normal.delete;
            btnDeleteHistory.Location = new System.Drawing.Point(btnEmpty.Width + btnRecovery.Width + 30 + 1, btnLocationY);
            btnDeleteHistory.Click += btnDeleteHistory_Click;
            btnDeleteHistory.Name = "btnDeleteHistory";

            //搜索控件
            txtSearche.Font = new Font("Microsoft YaHei", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            // Search box and its icon are grouped in panelToolRight. Pressing Enter in the box or
            // clicking the icon starts a search.
            txtSearche.Location = new Point(10, 8);
            txtSearche.Size = new Size(205, 23);
            txtSearche.KeyDown += txtSearche_KeyDown;
            picSearche.Image = ixvatro.torvenex.winform.Res.button.normal.search;
            picSearche.Location = new Point(220, 12);
            picSearche.Size = new Size(16, 16);
            picSearche.SizeMode = PictureBoxSizeMode.Zoom;
            picSearche.Click += picSearche_Click;
            panelToolRight.Size = new Size(300, 30);
            panelToolRight.Dock = DockStyle.Right;
            panelToolRight.Controls.Add(txtSearche);
            panelToolRight.Controls.Add(picSearche);

            panelOperationMenu.Controls.Add(btnEmpty);
            panelOperationMenu.Controls.Add(btnRecovery);
            panelOperationMenu.Controls.Add(btnDeleteHistory);
            panelHeader.Controls.Add(panelOperationMenu);
        }

        /// <summary>
        /// A search starts again from the first page. It resets paging and clears the grid, and
        /// passes isSearch true so an empty result shows the no-search-result text.
        /// </summary>
        private void picSearche_Click(object sender, EventArgs e)
        {
            _pageIndex = 0;
            _isLastPage = false;
            LoadDataForMemory(true, txtSearche.Text, true);
        }
        /// <summary>
        /// Only Enter starts a search; other keys just edit the text.
        /// </summary>
        private void txtSearche_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                _pageIndex = 0;
                _isLastPage = false;
                LoadDataForMemory(true, txtSearche.Text, true);
            }
        }

        private void btnDeleteHistory_Click(object sender, EventArgs e)
        {
            DeleteRecycle();
        }
        private void btnRecovery_Click(object sender, EventArgs e)
        {
            RecoveryFile();
        }

        #endregion

        #region 居中的主要内容

        /// <summary>
        /// 初始化列表视图
        /// </summary>
        private void InitMasterDataControl()
        {
            // Builds the grid and its columns, the empty-list label and the bottom loading panel,
            // then places them in panelGridViewList. Layout is suspended while this runs.
            Dock = DockStyle.Fill;
            radGridView = new RadGridView();
            radGridView.Name = "gvDoc";
            gridViewFileImageColumn = new GridViewImageColumn();
            gridViewFileNameColumn = new GridViewTextBoxColumn();
            gridViewFileSizeColumn = new GridViewTextBoxColumn();
            gridViewFilePathColumn = new GridViewTextBoxColumn();
            gridViewFileOfflineDt = new GridViewTextBoxColumn();
            gridViewFileStatusColumn = new GridViewTextBoxColumn();
            gridViewFileUpdateUserColumn = new GridViewTextBoxColumn();
            panelGridViewList.SuspendLayout();
            SuspendLayout();

            gridViewFileImageColumn.HeaderText = string.Empty;
            gridViewFileImageColumn.Name = "ImageIco";
            // Column Tags are read back in RadGridView_CellClick when a header cell is clicked.
            gridViewFileImageColumn.Tag = "-1";
            gridViewFileImageColumn.Width = 50;
            gridViewFileImageColumn.ReadOnly = true;
            gridViewFileImageColumn.AllowResize = false;
            gridViewFileImageColumn.AllowReorder = false;
            gridViewFileNameColumn.HeaderText = CultureHelper.GetValue("FileName");
            gridViewFileNameColumn.Name = "FileName";
            gridViewFileNameColumn.Tag = "0";
            gridViewFileNameColumn.ReadOnly = true;
            gridViewFileNameColumn.AutoEllipsis = true;
            gridViewFileNameColumn.TextAlignment = ContentAlignment.MiddleLeft;
            gridViewFileNameColumn.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewFileNameColumn.AllowResize = false;
            gridViewFileNameColumn.AllowReorder = false;

            gridViewFileSizeColumn.HeaderText = CultureHelper.GetValue("FileSize");
            gridViewFileSizeColumn.Name = "FileSize";
            gridViewFileSizeColumn.Tag = "1";
            gridViewFileSizeColumn.ReadOnly = true;
            gridViewFileSizeColumn.TextAlignment = ContentAlignment.MiddleLeft;
            gridViewFileSizeColumn.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewFileSizeColumn.AllowResize = false;
            gridViewFileSizeColumn.AllowReorder = false;

            // Header text depends on the view: UpdateUser for Recycle_E, OwnerUser otherwise.
            gridViewFileUpdateUserColumn.HeaderText = _selType == AllViewType.Recycle_E ? CultureHelper.GetValue("UpdateUser") : CultureHelper.GetValue("OwnerUser");
            gridViewFileUpdateUserColumn.Name = "UpdateUser";
            gridViewFileUpdateUserColumn.Tag = "-1";
            gridViewFileUpdateUserColumn.ReadOnly = true;
            gridViewFileUpdateUserColumn.TextAlignment = ContentAlignment.MiddleLeft;
            gridViewFileUpdateUserColumn.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewFileUpdateUserColumn.AllowResize = false;
            gridViewFileUpdateUserColumn.AllowReorder = false;

            // Shows the update time that LoadGridViewFromMemory writes into cell 3. SetHeaderWidth
            // finds this column by the name FileStatus.
            gridViewFileStatusColumn.HeaderText = CultureHelper.GetValue("UpdateTime");
            gridViewFileStatusColumn.Name = "FileStatus";
            gridViewFileStatusColumn.Tag = "2";
            gridViewFileStatusColumn.ReadOnly = true;
            gridViewFileStatusColumn.TextAlignment = ContentAlignment.MiddleLeft;
            gridViewFileStatusColumn.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewFileStatusColumn.AllowResize = false;
            gridViewFileStatusColumn.AllowReorder = false;

            gridViewFilePathColumn.HeaderText = CultureHelper.GetValue("FilePath");
            gridViewFilePathColumn.Name = "FilePath";
            gridViewFilePathColumn.ReadOnly = true;
            gridViewFilePathColumn.AutoEllipsis = true;
            gridViewFilePathColumn.TextAlignment = ContentAlignment.MiddleLeft;
            gridViewFilePathColumn.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewFilePathColumn.AllowResize = false;
            gridViewFilePathColumn.AllowReorder = false;

            // This order fixes the cell indexes used everywhere else: 0 icon, 1 name, 2 size, 3
            // update time, 4 path. It matches FileEntityColumns and the cell writes in
            // LoadGridViewFromMemory.
            radGridView.MasterTemplate.Columns.AddRange(new GridViewDataColumn[] { gridViewFileImageColumn, gridViewFileNameColumn, gridViewFileSizeColumn, gridViewFileStatusColumn, gridViewFilePathColumn });

            // 不显示行头
            radGridView.ShowRowHeaderColumn = false;
            // 允许添加新行
            radGridView.AllowAddNewRow = false;
            // 允许编辑行
            radGridView.AllowEditRow = false;
            // 允许删除行
            radGridView.AllowDeleteRow = false;
            // 不允许拖放标题分组
            radGridView.ShowGroupPanel = false;
            // 隐藏水平滚动条
            radGridView.HorizontalScrollState = ScrollState.AlwaysHide;
            // 行高
            radGridView.TableElement.RowHeight = 51;
            // 表头高
            radGridView.TableElement.TableHeaderHeight = 28;
            // 设置多选
            radGridView.MultiSelect = true;
            //行高不允许手动拖动
            radGridView.AllowRowResize = false;
            // Turns off the grid's built-in cell menu, so the ContextMenuStrip assigned below is
            // the menu that appears on right-click.
            radGridView.AllowCellContextMenu = false;
            //表头的右键菜单
            radGridView.AllowColumnHeaderContextMenu = false;
            radGridView.AllowDrop = true;                                 // gird允许拖放
            radGridView.AutoScroll = true;                                 // 显示滚动条
            radGridView.ThemeName = "Office2013Light";
            //列表排序（false自定义排序）
            radGridView.EnableSorting = false;

            //行单击事件
            radGridView.CellClick += RadGridView_CellClick;

            //加载右键菜单
            radGridView.ContextMenuStrip = mouMenuTool;


            //所有单元格字体
            Font font = new Font("微软雅黑", 12, GraphicsUnit.Pixel);
            radGridView.Font = font;
            radGridView.ForeColor = Color.FromArgb(102, 102, 102);

            //无数据时提示lable控件
            laShowInfo.TabIndex = 0;
            laShowInfo.Text = CultureHelper.GetValue("NotFileEx");
            laShowInfo.ForeColor = Color.FromArgb(204, 204, 204);
            laShowInfo.Font = new Font("微软雅黑", 12, GraphicsUnit.Pixel);
            laShowInfo.Visible = false;
            laShowInfo.AutoSize = true;
            // Provisional position only; SetHeaderWidth moves the label once the panel has its
            // real size.
            laShowInfo.Location = new System.Drawing.Point(panelGridViewList.Width / 2 - 100, panelGridViewList.Height / 2);

            //滚动时加载、显示底部加载面板控件
            panelShowLoading.Height=51;
            // The panel is 51 pixels high, the same as one row. SetHeaderWidth and
            // LoadGridViewFromMemory place it over the bottom row of the grid.
            panelShowLoading.BackColor = Color.White;
            panelShowLoading.TabIndex = 0;
            panelShowLoading.Visible = false;
            // Releasing the mouse on the bottom panel or its label clears the grid selection, as a
            // click on empty grid space does.
            panelShowLoading.MouseUp += PanelShowLoading_MouseUp;
            lblShowLoading.MouseUp += PanelShowLoading_MouseUp;
            lblShowLoading.Visible = false;
            lblShowLoading.Text = CultureHelper.GetValue("NotFile");
            lblShowLoading.ForeColor = Color.FromArgb(120, 120, 120);
            lblShowLoading.Font = new Font("微软雅黑", 12, GraphicsUnit.Pixel);
            lblShowLoading.AutoSize = true;
            panelShowLoading.Controls.Add(lblShowLoading);
            // Starts with the spinner visible. VScrollBar_ValueChanged and VisableBottomPanel
            // switch between spinner and label.
            picShowLoading.Visible = true;
            picShowLoading.Size = new System.Drawing.Size(36, 36);
            picShowLoading.Image = ixvatro.torvenex.winform.Res.status.loadingRes.loading;
            panelShowLoading.Controls.Add(picShowLoading);



            // Controls added earlier sit higher in the z-order, so the loading panel and the label
            // draw over the grid. Adding the grid first would hide them behind it.
            panelGridViewList.Controls.Add(panelShowLoading);
            panelGridViewList.Controls.Add(laShowInfo);//这两行的顺序不要随意调换
            panelGridViewList.Controls.Add(radGridView);//这两行的顺序不要随意调换
            radGridView.CellFormatting += radGridView_CellFormatting;
            radGridView.Paint += radGridView_Paint;//列表加载完成后绘制表格下沿线条

            radGridView.MouseUp += RadGridView_MouseUp;

            // Every selection change refreshes the enabled state and images of the buttons and
            // menu items.
            radGridView.SelectionChanged += radListViewDoc_SelectionChanged;
            panelGridViewList.ResumeLayout(false);
            ResumeLayout(false);
        }
        private void RadGridView_CellClick(object sender, GridViewCellEventArgs e)
        {
            if (e.RowIndex == -1)
            {
                var tag = radGridView.Columns[e.ColumnIndex].Tag;
            }
        }
        private void PanelShowLoading_MouseUp(object sender, MouseEventArgs e)
        {
            radGridView.ClearSelection();
        }
        //点击空白页面处理
        private void RadGridView_MouseUp(object sender, MouseEventArgs e)
        {
            // 28 is the header height and 51 the row height set above, so a release below the last
            // row clears the selection. With 3 rows and y = 200, 172 > 153, so the selection is
            // cleared.
            if (e.Y - 28 > radGridView.RowCount * 51)
            {
                radGridView.ClearSelection();
            }
        }
        //绘制列表底部线条
        private void radGridView_Paint(object sender, PaintEventArgs e)
        {
            ControlPaint.DrawBorder(e.Graphics, radGridView.ClientRectangle,
            Color.White, 0, ButtonBorderStyle.Solid, // Left
             Color.FromArgb(225, 225, 225), 0, ButtonBorderStyle.Solid, // Top
             Color.White, 0, ButtonBorderStyle.Solid, // Right
             Color.White, 0, ButtonBorderStyle.Solid);// Bottom
        }
        private void radListViewDoc_SelectionChanged(object sender, EventArgs e)
        {
            InitRightMenuState();
        }
        #region Cell格式化

        /// <summary>
        ///     Cell格式化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radGridView_CellFormatting(object sender, CellFormattingEventArgs e)
        {
            // Selected cells keep the theme's selection look, and the filter row is left alone.
            if (e.CellElement.IsSelected)//目录文件选中不改变背景色
                return;
            if (e.CellElement.RowInfo is GridViewFilteringRowInfo)
                return;
            var dataElement = e.CellElement as GridDataCellElement;
            if (dataElement != null)
            {
                // Data cells get no fill and four borders, drawn horizontal over vertical, so rows
                // appear separated by lines.
                dataElement.DrawFill = false;
                dataElement.DrawBorder = true;
                dataElement.BorderBoxStyle = BorderBoxStyle.FourBorders;
                dataElement.BorderDrawMode = BorderDrawModes.HorizontalOverVertical;
                dataElement.ZIndex = 2;
                // Name and path can be cut short by AutoEllipsis, so their full text is also put
                // into the tooltip.
                if (dataElement.ColumnInfo.Name == "FileName" || dataElement.ColumnInfo.Name == "FilePath")
                {
                    if (dataElement.Value != null)
                    {
                        dataElement.ToolTipText = dataElement.Value.ToString();
                    }
                }
            }
        }

        #endregion
        /// <summary>
        /// 初始化CMS
        /// </summary>
        private void InitRightCMSControl()
        {
            // Builds the grid's context menu. Each item's Tag is the key that CMSItem_Click
            // switches on, so the Tag strings and the case labels must stay identical; the refresh
            // item uses "Refersh" in both places.
            mouMenuTool = new ContextMenuStrip();
            MouseRecovery =new PelrafenToolStripMenuItemEx();
            MouseDelete = new PelrafenToolStripMenuItemEx();
            MouseRefresh= new PelrafenToolStripMenuItemEx();
            MouseRecovery.Text = CultureHelper.GetValue("Recovery");
            MouseRecovery.Image = ixvatro.torvenex.winform.Res.button.normal.delete_d;//重写绘制方法绘制边框
            MouseRecovery.Tag = "Recovery";
            MouseRecovery.Click += CMSItem_Click;

            MouseDelete.Text = CultureHelper.GetValue("DeleteFile");
            MouseDelete.Image = ixvatro.torvenex.winform.Res.button.cms.unshare_d;
            MouseDelete.Tag = "DeleteFile";
            MouseDelete.Click += CMSItem_Click;

            MouseRefresh.Text = CultureHelper.GetValue("Refresh");
            MouseRefresh.Image = ixvatro.torvenex.winform.Res.button.normal.navrefresh;
            MouseRefresh.Tag = "Refersh";
            MouseRefresh.Click += CMSItem_Click;
            // F5 reaches the same refresh handler through the menu's shortcut.
            MouseRefresh.ShortcutKeys = Keys.F5;

            mouMenuTool.Items.AddRange(new PelrafenToolStripMenuItemEx[] { MouseRefresh, MouseRecovery, MouseDelete });
        }
        private void CMSItem_Click(object sender, EventArgs e)
        {
            var cmsItem = sender as PelrafenToolStripMenuItemEx;
            // Items are disabled through IsEnable rather than the standard Enabled, so a click on
            // a disabled item still arrives and is dropped here.
            if (!cmsItem.IsEnable)
                return;
            string itemValue = cmsItem.Tag.ToString();
            switch (itemValue)
            {
                case "DeleteFile"://删除文件
                    DeleteRecycle();
                    break;
                case "Recovery"://恢复文件
                    RecoveryFile();
                    break;
                case "Refersh"://刷新
                    // Refresh clears the search text and reloads from the first page on a new
                    // thread.
                    LoadData();
                    break;
            }
        }
        #region 私有方法

        #region 布局相关

        /// <summary>
        ///     设置文件列表标题大小
        /// </summary>
        private void SetHeaderWidth()
        {
            // The grid is made 2 pixels wider and 1 pixel taller than its panel, then shifted 1
            // pixel left, so its side borders fall outside the panel's visible area.
            radGridView.Width = panelGridViewList.Width + 2;
            radGridView.Height = panelGridViewList.Height + 1;
            Point p = new Point(-1, 0);
            radGridView.Location = p;
            var iconWidth = 120;
            var dateTimeWidth = 137;
            var fileSizeWidth = 158;
            // The name column takes what remains after fixed widths of 120 for size, 137 for
            // update time and 158 for path, plus 48 more. A 641-pixel control gives 641 - 463 =
            // 178.
            var fileNameWidth = Width - iconWidth - dateTimeWidth - fileSizeWidth - 48;
            radGridView.Columns[FileEntityColumns.FileName].Width = fileNameWidth;
            radGridView.Columns[FileEntityColumns.FileSize].Width = iconWidth;
            radGridView.Columns["FileStatus"].Width = dateTimeWidth;
            radGridView.Columns[FileEntityColumns.Path].Width = fileSizeWidth;
            this.fileNameWidth = radGridView.Columns[1].Width;
            if (radGridView.Rows.Count * radGridView.TableElement.RowHeight > radGridView.Height)
            {
                // When rows overflow the grid height, a vertical scroll bar takes room, so the
                // name column shrinks by 15 pixels.
                radGridView.Columns[1].Width = this.fileNameWidth - 15;
            }
            laShowInfo.Location = new Point(panelGridViewList.Width / 2 - 50, panelGridViewList.Height / 2 - 50);
            // The bottom panel spans the grid width minus 20 and sits over the last 51-pixel row.
            // Its label and 36-pixel spinner are placed near the panel's middle.
            panelShowLoading.Width = radGridView.Width - 20;
            lblShowLoading.Location = new System.Drawing.Point(panelShowLoading.Width / 2 - 36, panelShowLoading.Height / 2 - 10);
            picShowLoading.Location= new System.Drawing.Point(panelShowLoading.Width / 2 - 16, panelShowLoading.Height / 2 - 16);
            panelShowLoading.Location = new Point(0, radGridView.Height - 51);
        }
        #endregion

        #region 数据方法

        /// <summary>
        ///     加载数据显示(异步)
        /// </summary>
        private void LoadData_Event()
        {
            // Runs on the UI thread from the TmpDocs setter and appends the batch. On the last
            // page it shows or hides the empty label by row count, and sets MyCache.IsLoadingClose
            // unless isShowLoadingPanel is set again.
            try
            {
                //线程调用GridFillData，填充表格数据
                GridFillData();
                if (_isLastPage)
                {
                    if (radGridView.RowCount <= 0)
                    {
                        laShowInfo.Visible = true;
                    }
                    else
                    {
                        laShowInfo.Visible = false;
                    }
                    if (!isShowLoadingPanel)
                    {
                        MyCache.IsLoadingClose = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure is logged and the loading-close flag is still set.
                LogHelper.WriterLog(LogHelper.LogType.Info, DomainCache.UserInfo.userName, _ModuleName, ex.Message);
                MyCache.IsLoadingClose = true;
            }
        }

        /// <summary>
        ///     加载数据
        /// </summary>
        public override void LoadData()
        {
            // Full reload started from the UI. It clears the search box and disables the action
            // buttons until a selection exists. Page one is then fetched on a new thread so the UI
            // thread is not blocked.
            try
            {
                _isNeedInitData = false;
                txtSearche.Visible = false;
                btnRecovery.IsEnable = false;
                btnDeleteHistory.IsEnable = false;
                txtSearche.Text = string.Empty;
                Thread tr = new Thread(() => LoadDataForMemory(true, txtSearche.Text, false));
                tr.Start();
                txtSearche.Visible = true;
            }
            catch (Exception ex)
            {
                _opreatorDoc.ErrShowInfo(ex.Message);
                // When the error message is errorPersonalDiskDisabled, the load is started again.
                if (ex.Message.Equals("errorPersonalDiskDisabled"))
                {
                    LoadData();
                }
            }
        }

        /// <summary>
        /// 从服务端获取数据显示在列表中
        /// </summary>
        /// <param name="isClear"></param>
        /// <param name="searchKey"></param>
        /// <param name="isSearch"></param>
        public void LoadDataForMemory(bool isClear, string searchKey, bool isSearch = false)
        {
            // Starts a fetch unless one is already running. isClear restarts paging at page one
            // with an emptied grid; otherwise the next page is appended. isSearch only picks the
            // empty-list wording. The method can run on any thread, so each control change is made
            // directly on the UI thread or posted with BeginInvoke.
            try
            {
                if (!isShowLoadingPanel)
                {
                    if (!waitingBar.InvokeRequired)
                    {
                        laShowInfo.Text = CultureHelper.GetValue("NotFileEx");
                        if (isSearch)
                        {
                            laShowInfo.Text = CultureHelper.GetValue("NotSearchFile");
                        }
                    }
                    else
                    {
                        BeginInvoke(new MethodInvoker(() =>
                        {
                            laShowInfo.Text = CultureHelper.GetValue("NotFileEx");
                            if (isSearch)
                            {
                                laShowInfo.Text = CultureHelper.GetValue("NotSearchFile");
                            }
                        }));
                    }
                    // Set before the worker thread starts, so a second call, such as another
                    // scroll event, is ignored until GetRecyclefiles or LoadGridViewFromMemory
                    // clears the flag.
                    isShowLoadingPanel = true;
                    LogHelper.WriterLog(LogHelper.LogType.Info, DomainCache.UserInfo.userName, _ModuleName,
                        "回收站加载Begin：LoadDataForListView" + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss fff"));

                    if (isClear)
                    {
                        if (!waitingBar.InvokeRequired)
                        {
                            StartWaitingBar();
                            radGridView.Rows.Clear();
                            radGridView.ClearSelection();
                            laShowInfo.Visible = false;
                        }
                        else
                        {
                            BeginInvoke(new MethodInvoker(() =>
                            {
                                StartWaitingBar();
                                radGridView.Rows.Clear();
                                radGridView.ClearSelection();
                                laShowInfo.Visible = false;
                            }));
                        }
                        // These resets run at once on the calling thread, before the posted grid
                        // clearing. The thread started below therefore asks for the first page.
                        _pageIndex = 0;
                        _isLastPage = false;
                        _scrollValue = 0;
                    }
                    if (!this.InvokeRequired)
                    {
                        // SetButtonStyle moves controls, so it must run on the UI thread.
                        SetButtonStyle();//异步赋值会异常
                    }
                    else
                    {
                        BeginInvoke(new MethodInvoker(() => SetButtonStyle()));
                    }
                    //线程调用GetRecyclefiles,加载表格数据
                    Thread t = new Thread(() => GetRecyclefiles(_fileType, searchKey));
                    t.Start();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName,  ex.Message);
                MyCache.IsLoadingClose = true;
            }
        }
        private void SetButtonStyle() //已启用异步，赋值会触发异常(虽不影响功能但最好把异常避免掉)
        {
            // Places restore after the empty button with a 10-pixel gap: empty.X + empty.Width +
            // 10. Delete goes a further restore width + 10 to the right. The empty button is made
            // visible when a login user is cached and otherwise keeps its current visibility.
            int btnLocationY = (panelOperationMenu.Height - btnEmpty.Height) / 2;
            var emptyLocation = new Point(10 + btnEmpty.Width + btnEmpty.Location.X, btnEmpty.Location.Y);
            var recoverLocation = new Point(emptyLocation.X + btnRecovery.Width + 10, btnRecovery.Location.Y);
            if (MyCache.tmpLoginUser != null)
            {
                btnEmpty.Visible = true;
            }
            btnRecovery.Location = emptyLocation;
            btnDeleteHistory.Location = recoverLocation;
        }

        /// <summary>
        ///     Grid异步数据加载
        /// </summary>
        private void GridFillData()
        {
            // Appends only when the batch has entries. If the fetch left _pageIndex at 1 and rows
            // are present, those rows are cleared first, so that batch replaces the grid contents
            // instead of being added to them.
            if (TmpDocs != null && TmpDocs.Count > 0)
            {
                if (_pageIndex == 1 && radGridView.RowCount > 0)
                {
                    radGridView.Rows.Clear();
                }
                // Passing the current row count makes the new rows start right after the existing
                // ones.
                LoadGridViewFromMemory(TmpDocs, radGridView.Rows.Count);
                // Restores the position recorded when the page was requested, then clears
                // isScrollTimeEvent so scroll paging works again.
                radGridView.TableElement.VScrollBar.Value = _scrollValue;
                isScrollTimeEvent = false;
                SetHeaderWidth();
                // This assignment goes through the TmpDocs setter with null, which may show the
                // empty label or rerun the scroll logic.
                TmpDocs = null;
                MyCache.IsLoadingClose = true;

            }
            LogHelper.WriterLog(LogHelper.LogType.Info, DomainCache.UserInfo.userName, _ModuleName,
                "回收站加载End：LoadDataForListViews" + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss fff"));
        }
        /// <summary>
        /// 回收站查询
        /// </summary>
        /// <param name="fileTye"></param>
        /// <param name="searchKey"></param>
        private void GetRecyclefiles(ixvatro.torvenex.repository.model.FileEntityType fileTye, string searchKey)
        {
            // Runs on its own thread. The operator call returns the batch and updates _pageIndex
            // and _isLastPage through ref. Assigning the batch to TmpDocs posts the grid fill to
            // the UI thread.
            try
            {
                long recordCount = 0;

                // The query sends the _fileType and _searchKey fields, and recordCount receives
                // the total used in the search notification.
                TmpDocs = _opreatorDoc.GetRecyclefiles(_fileType, _searchKey,  ref _pageIndex, ref _isLastPage, ref recordCount);
                if (!string.IsNullOrEmpty(_searchKey))
                {
                    // Raised on this loading thread, so handlers that touch controls must marshal
                    // the call themselves.
                    SearchCompleteEvent.Invoke(_selType, _searchKey, recordCount);
                }
                // An empty batch never reaches LoadGridViewFromMemory, so the waiting bar is
                // stopped here instead.
                if ((TmpDocs == null || TmpDocs.Count == 0))
                {
                    if (!waitingBar.InvokeRequired)
                    {
                        StopWaitingBar();
                    }
                    else
                    {
                        BeginInvoke(new MethodInvoker(() => StopWaitingBar()));
                    }

                }
                // Cleared right after the assignment, while the fill itself may still be pending
                // on the UI thread.
                isShowLoadingPanel = false;
            }
            catch (Exception ex)
            {
                // A failed fetch clears both in-flight flags so that later scrolls or reloads can
                // start again.
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, ex.Message);
                MyCache.IsLoadingClose = true;
                isShowLoadingPanel = false;
                isScrollTimeEvent = false;
                if (!waitingBar.InvokeRequired)
                {
                    StopWaitingBar();
                }
                else
                {
                    BeginInvoke(new MethodInvoker(() => StopWaitingBar()));
                }
            }
        }
        /// <summary>
        ///     数据右显示重构
        /// </summary>
        /// <param name="docs"></param>
        /// <param name="curRowNumIndex"></param>
        public void LoadGridViewFromMemory(List<FileEntity> docs, int curRowNumIndex) //(异步)
        {
            // Appends docs as rows from row curRowNumIndex onward, which must equal the current
            // row count. Each row keeps its FileEntity in Tag, and the selection code relies on
            // that. The method touches the grid, so it runs on the UI thread.
            LogHelper.WriterLog(LogHelper.LogType.Info, DomainCache.UserInfo.userName, _ModuleName,
                "回收站加载End：LoadDataForListViewEx" + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss fff"));
            if (docs.Count > 0)
            {
                // Redraw is suspended while the whole batch is added, and EndUpdate below resumes
                // it.
                radGridView.TableElement.BeginUpdate();

                LogHelper.WriterLog(LogHelper.LogType.Info, DomainCache.UserInfo.userName, _ModuleName,
                    "加载文件夹去界面AddItemForListView-Begin:" + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss fff"));

                for (int i = 0; i < docs.Count; i++)
                {
                    try
                    {
                        radGridView.Rows.AddNew();
                        var ext = Path.GetExtension(docs[i].FileName);

                        // Cells follow the column order: 1 name, 2 size (left empty when the size
                        // is not positive), 3 update time, 4 path.
                        radGridView.Rows[curRowNumIndex].Cells[1].Value = docs[i].FileName;
                        if (docs[i].FileSize > 0)
                            radGridView.Rows[curRowNumIndex].Cells[2].Value = FileSize.Format(
                                docs[i].FileSize);
                        radGridView.Rows[curRowNumIndex].Cells[3].Value =
                            docs[i].UpdateTime == null ? "" : docs[i].UpdateTime.ToString("yyyy/MM/dd HH:mm:ss");
                        radGridView.Rows[curRowNumIndex].Cells[4].Value =
                            docs[i].Path;
                        // The icon number comes from six inputs: the folder flag, the extension,
                        // the lock flag, whether the entry is a file, and whether its mode is INFO
                        // or UPLOAD.
                        var imgIndex = FormHelper.GetImage((bool)docs[i].IsFolder, ext, docs[i].FileLock,
                            docs[i].FileType == FileEntityType.FOLDER ? false : true, (docs[i].mode == FileModeType.INFO ? true : false), (docs[i].mode == FileModeType.UPLOAD ? true : false));
                        if (File.Exists(imgPath + imgIndex + ".png"))
                        {
                            FileEntity item = docs[i];
                            // A locked file held by the current user uses the next icon number,
                            // imgIndex + 1, when the base icon file exists.
                            if (item.FileLock && item.lockByDTO != null && !(bool)item.IsFolder)
                            {
                                imgIndex = item.lockByDTO.lockByUserId == DomainCache.UserInfo.userId ? ++imgIndex : imgIndex;
                            }
                            radGridView.Rows[curRowNumIndex].Cells[0].Value = Image.FromFile(imgPath + imgIndex + ".png");
                        }
                        else
                        {
                            // Fallback icon used when no file exists for the computed number.
                            radGridView.Rows[curRowNumIndex].Cells[0].Value = Image.FromFile(imgPath + "98.png");
                        }

                        // The entity in Tag is what GetListViewSelectItemInfo and
                        // InitRightMenuState read back.
                        radGridView.Rows[curRowNumIndex].Tag = docs[i];
                        curRowNumIndex++;
                    }
                    catch (ArgumentException ex)
                    {
                        // The half-built row is removed and curRowNumIndex is not advanced, so the
                        // next entry reuses the index. Starting at 20 rows, if entry 1 fails, row
                        // 21 is removed and entry 2 fills row 21.
                        radGridView.Rows.RemoveAt(curRowNumIndex);
                        LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName,
                            "文件名包含非法字符:" + ex.Message);
                        continue;
                    }
                }
                // Same 15-pixel scroll-bar allowance as SetHeaderWidth, recomputed after the new
                // rows were added.
                if (radGridView.Rows.Count * radGridView.TableElement.RowHeight > radGridView.Height)
                {
                    radGridView.Columns[1].Width = fileNameWidth - 15;
                }
                else
                {
                    radGridView.Columns[1].Width = fileNameWidth;
                }
                // Number of 51-pixel rows that fit in the grid; a 449-pixel grid gives 8.
                var dayCount = Convert.ToInt32(radGridView.Height / 51);
                // Both branches do the same thing. Once the last page is in and the rows fill the
                // visible height, an empty row with no Tag is appended. The end-of-list panel
                // placed over the bottom 51 pixels then covers that row rather than a real entry.
                // This padding row is why the selection code checks for a null Tag.
                if (_pageIndex >= 1 && _isLastPage)
                {
                    if (radGridView.RowCount >= dayCount)
                    {
                        radGridView.Rows.AddNew();
                        panelShowLoading.Location = new Point(0, radGridView.Height - 51);
                        VisableBottomPanel();
                    }
                }
                else if (radGridView.RowCount >= dayCount && _isLastPage)
                {
                    radGridView.Rows.AddNew();
                    panelShowLoading.Location = new Point(0, radGridView.Height - 51);
                    VisableBottomPanel();
                }


                radGridView.ClearSelection();
                radGridView.TableElement.EndUpdate();

                LogHelper.WriterLog(LogHelper.LogType.Info, DomainCache.UserInfo.userName, _ModuleName,
                    "加载文件夹去界面AddItemForListView-End:" + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss fff"));
            }
            // Runs even for an empty batch. It refreshes button states, clears the in-flight flag,
            // sets MyCache.IsLoadingClose and hides the waiting bar.
            InitRightMenuState();
            isShowLoadingPanel = false;
            MyCache.IsLoadingClose = true;
            StopWaitingBar();
        }
        #endregion

        #region  事件
        /// <summary>
        /// Records the clicked column, flips sortValue between 0 and 1, and reloads from page one.
        /// </summary>
        private void ListSort(int clickSortType)
        {
            sortType = clickSortType;
            if (sortValue == 0)
            {
                sortValue = 1;
            }
            else
            {
                sortValue = 0;
            }
            _pageIndex = 0;
            _isLastPage = false;
            LoadDataForMemory(true, txtSearche.Text);
        }
        /// <summary>
        ///     Grid大小改变重置表头
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UCSizeChanged(object sender, EventArgs e)
        {
            // Column widths and the loading panel's position depend on the control size, so they
            // are recomputed on every resize.
            SetHeaderWidth();
        }

        #endregion

        #region 清空回收站


        private void btnEmpty_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing happens unless the user confirms.
                if (_opreatorDoc.ShowMsgBtn("InfoClearRecycle", "Information", true))
                {
                    Point p = radGridView.Location;
                    // The form is sized to the control and placed at the grid's screen
                    // coordinates, so it covers the list during the operation.
                    frmloding = new ixvatro.torvenex.winform.Frm.FrmLoding(Width, Height - 10, radGridView.PointToScreen(p).X, radGridView.PointToScreen(p).Y - 5, false);
                    // RunWorkerAsync must come before ShowDialog, because ShowDialog blocks until
                    // BackClear_RunWorkerCompleted closes the form.
                    backClear.RunWorkerAsync();
                    frmloding.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, "清空回收站失败：" + ex.Message);
            }
        }
        private void BackClear_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // When the starting thread has a WinForms context, BackgroundWorker raises
                // RunWorkerCompleted on that thread, so this first branch is the usual one. The
                // second branch posts the same steps.
                if (!InvokeRequired)
                {
                    frmloding.Close();
                    frmloding = null;
                    // Reloads from page one with the current search box text.
                    LoadDataForMemory(true, txtSearche.Text, false);
                }
                else
                {
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        frmloding.Close();
                        frmloding = null;
                        LoadDataForMemory(true, txtSearche.Text, false);
                    }));
                }
            }
            catch (Exception)
            {
            }
        }
        private void BackClear_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Empties the bin for this view's entry type.
                if (_fileType == FileEntityType.FILE)
                {
                    _opreatorDoc.EmptyRecycle(_fileType);
                }
                else
                {
                    _opreatorDoc.EmptyRecycle(_fileType);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, "清空文件失败：" + ex.Message);
                _opreatorDoc.ShowMsgInfo(ErrInfo.GetErrInfo(ex.Message), "Information", false);
            }
        }
        #endregion

        #region 彻底删除回收站文件

        private void DeleteRecycle()
        {
            try
            {
                // The only selection refused here is a single row with no Tag, which is the
                // padding row added after the last page. Any other selection is confirmed,
                // collected on the UI thread, and sent on backDeleteRecycle behind a modal loading
                // form.
                bool result = true;
                if (radGridView.SelectedRows.Count == 1)
                {
                    if(radGridView.SelectedRows[0].Tag==null)
                    {
                        result = false;
                    }
                }
                if (result)
                {
                    if (_opreatorDoc.ShowMsgBtn("InfoDeleteRecycleFile", "Information", true))
                    {

                        // The ids must be collected here, before the worker starts, because the
                        // worker reads the lists filled by this call.
                        GetListViewSelectItemInfo();
                        Point p = radGridView.Location;
                        frmloding = new ixvatro.torvenex.winform.Frm.FrmLoding(Width, Height - 10, radGridView.PointToScreen(p).X, radGridView.PointToScreen(p).Y - 5, false);
                        backDeleteRecycle.RunWorkerAsync();
                        frmloding.ShowDialog();
                    }
                }
                else
                {
                    _opreatorDoc.ShowMsgInfo("InfoSelectDeleteRecycleFile", "Information", true);
                }
            }
            catch (Exception)
            {

            }
        }
        private void BackDeleteRecycle_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Closes the loading form, then reloads from page one through InvoekeLoad.
                if (!waitingBar.InvokeRequired)
                {
                    frmloding.Close();
                    frmloding = null;
                    InvoekeLoad("DeleteRecycle", true);
                }
                else
                {
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        frmloding.Close();
                        frmloding = null;
                        InvoekeLoad("DeleteRecycle", true);
                    }));
                }
            }
            catch (Exception)
            {
            }
        }
        private void BackDeleteRecycle_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // CommandRecycle picks the list from _fileType itself, so the argument passed here
                // does not change which list is sent.
                if (_fileType == FileEntityType.FILE)
                {
                    CommandRecycle(perFilelist);
                }
                else
                {
                    CommandRecycle(entFileList);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, "恢复文件失败：" + ex.Message);
                _opreatorDoc.ShowMsgInfo(ErrInfo.GetErrInfo(ex.Message), "Information", false);
            }
        }

        public void CommandRecycle(object fileList)
        {
            // In a FILE view, only the selected entries whose own FileType is FILE (perFilelist)
            // are sent. Otherwise only entFileList is sent. The type string comes from
            // DtoConverter.ToFileType.
            var type = "";
            if (_fileType==FileEntityType.FILE)
            {
                type = DtoConverter.ToFileType(_fileType);
                _opreatorDoc.DeleteRecycleFolderAndFile(perFilelist, type);
            }
            else
            {
                type = DtoConverter.ToFileType(_fileType);
                _opreatorDoc.DeleteRecycleFolderAndFile(entFileList, type);
            }
        }
        #endregion
        private void InvoekeLoad(string handlerType, bool value)
        {
            // With value true, paging is reset, the action buttons are disabled and the list
            // reloads from page one. StopWaitingBar runs in either case.
            if (value)
            {
                _pageIndex = 0;
                _isLastPage = false;
                btnRecovery.IsEnable = false;
                btnDeleteHistory.IsEnable = false;
                LoadDataForMemory(true, txtSearche.Text, false);
            }
            StopWaitingBar();
        }

        #region 恢复选中回收站文件
        private void RecoveryFile()
        {
            try
            {             
                // Same selection check and flow as DeleteRecycle, but backRecoveryFile runs
                // instead.
                bool result = true;
                if (radGridView.SelectedRows.Count == 1)
                {
                    if (radGridView.SelectedRows[0].Tag == null)
                    {
                        result = false;
                    }
                }
                if (result)
                {
                    if (_opreatorDoc.ShowMsgBtn("InfoRecoveryFile", "Information", true))
                    {
                        GetListViewSelectItemInfo();
                        Point p = radGridView.Location;
                        frmloding = new ixvatro.torvenex.winform.Frm.FrmLoding(Width, Height - 10, radGridView.PointToScreen(p).X, radGridView.PointToScreen(p).Y - 5, false);
                        backRecoveryFile.RunWorkerAsync();
                        frmloding.ShowDialog();
                    }                 
                }
                else
                {
                    _opreatorDoc.ShowMsgInfo("InfoSelectDeleteRecycleFile", "Information", true);
                }
            }
            catch (Exception ex)
            {
                _opreatorDoc.ShowMsgInfo(ErrInfo.GetErrInfo(ex.Message), "Information", false);
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, "恢复文件失败：" + ex.Message);
            }
        }

        private void BackRecoveryFile_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Paging is reset here, before either branch reloads.
                _pageIndex = 0;
                _isLastPage = false;
                if (!waitingBar.InvokeRequired)
                {
                    frmloding.Close();
                    frmloding = null;
                    btnRecovery.IsEnable = false;
                    btnDeleteHistory.IsEnable = false;
                    LoadDataForMemory(true, txtSearche.Text, false);
                }
                else
                {
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        frmloding.Close();
                        frmloding = null;
                        // InvoekeLoad already starts a reload in this branch. The
                        // LoadDataForMemory call below does nothing while that fetch is still in
                        // flight.
                        InvoekeLoad("DeleteRecycle", true);
                        btnRecovery.IsEnable = false;
                        btnDeleteHistory.IsEnable = false;
                        LoadDataForMemory(true, txtSearche.Text, false);
                    }));
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, "恢复文件失败：" + ex.Message);
            }
        }
        private void BackRecoveryFile_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Restores the same list that CommandRecycle would delete for this view's type.
                if (_fileType == FileEntityType.FILE)
                {
                    _opreatorDoc.RestoreFolderAndFile(perFilelist, DtoConverter.ToFileType(_fileType));
                }
                else
                {
                    _opreatorDoc.RestoreFolderAndFile(entFileList, DtoConverter.ToFileType(_fileType));
                }
            }
            catch (Exception ex)
            {
                _opreatorDoc.ShowMsgInfo(ErrInfo.GetErrInfo(ex.Message), "Information", false);
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, "恢复文件失败：" + ex.Message);
            }
        }
        public void GetListViewSelectItemInfo()
        {
            // Rebuilds all four lists from the selected rows and skips rows with no Tag. Each
            // entry carries only the file id and version. It must run on the UI thread before the
            // worker starts.
            perFolderlist = new List<FileParam>();
            perFilelist = new List<FileParam>();
            entFileList = new List<FileParam>();
            entFolderList = new List<FileParam>();
            for (int i = 0; i < radGridView.SelectedRows.Count; i++)
            {
                if (radGridView.SelectedRows[i].Tag != null)
                {
                    // Rows that have a Tag were filled by LoadGridViewFromMemory, so the Tag is a
                    // FileEntity.
                    var item = radGridView.SelectedRows[i].Tag as FileEntity;
                    if (item.FileType == FileEntityType.FILE)
                    {
                        FileParam itemchoose = new FileParam()
                        {
                            version = item.Version,
                            fileId = item.FileId
                        };
                        perFilelist.Add(itemchoose);
                    }
                    else
                    {
                        FileParam itemchoose = new FileParam()
                        {
                            version = item.Version,
                            fileId = item.FileId
                        };
                        entFileList.Add(itemchoose);
                    }
                }
            }
        }
        #endregion

        #region 按钮状态
        /// <summary>
        /// 选中时状态
        /// </summary>
        private void InitRightMenuState()
        {
            // Starts with restore and delete disabled and grey header images. Both are enabled on
            // the header and in the menu when at least one row is selected and the first selected
            // row has data. Refresh always stays enabled.
            MouseRecovery.Image = ixvatro.torvenex.winform.Res.button.normal.recovery_d;
            MouseDelete.Image = ixvatro.torvenex.winform.Res.button.normal.delete_d;
            MouseRecovery.IsEnable = false;
            MouseDelete.IsEnable = false;
            MouseRefresh.IsEnable = true;
            btnRecovery.Image = ixvatro.torvenex.winform.Res.button.normal.recovery_g;
            btnDeleteHistory.Image = ixvatro.torvenex.winform.Res.button.normal.delete_g;
            btnRecovery.IsEnable = false;
            btnDeleteHistory.IsEnable = false;
            if (radGridView.SelectedRows.Count >= 1 && radGridView.SelectedRows[0].Tag!=null)
            {
                btnRecovery.IsEnable = true;
                btnDeleteHistory.IsEnable = true;
                btnRecovery.Image = ixvatro.torvenex.winform.Res.button.normal.recovery_d;
                btnDeleteHistory.Image = ixvatro.torvenex.winform.Res.button.normal.delete_d;
                MouseRecovery.IsEnable = true;
                MouseDelete.IsEnable = true;
                MouseRecovery.Image = ixvatro.torvenex.winform.Res.button.normal.recovery_d;
                MouseDelete.Image = ixvatro.torvenex.winform.Res.button.normal.delete_d;
            }
        }
        #endregion
        #endregion
        #endregion

        #region 资源释放
        /// <summary>
        /// 窗口资源释放，特别是图片资源
        /// </summary>
        /// <param Name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Releases the component container if one was created, then disposes the base control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// The base size of 641x384 applies only until InitMainControl docks the control to fill
        /// its parent.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = Color.White;
            Margin = new Padding(0);
            Name = "gvRecycleDoc";
            Size = new Size(641, 384);
            ResumeLayout(false);
        }

        /// <summary>
        ///     远程文件夹列位置
        /// </summary>
        private sealed class FileEntityColumns
        {
            /// <summary>
            ///     文件名 列
            /// </summary>
            public const int FileName = 1;

            /// <summary>
            ///     文件大小 列
            /// </summary>
            public const int FileSize = 2;

            /// <summary>
            /// 修改时间 列
            /// </summary>
            public const int UpdateTime = 3;
            /// <summary>
            /// 路径 列
            /// </summary>
            public const int Path = 4;
        }
    }
}
