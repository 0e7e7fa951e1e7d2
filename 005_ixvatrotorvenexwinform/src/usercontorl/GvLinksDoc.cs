/*
 * Lists link files (enterprise or personal, chosen by the view type) in a Telerik grid, fetched
 * page by page on background threads. A full load resets paging and calls LoadDataForListView,
 * whose worker asks GetLinkFiles for a page and assigns it to TmpDocs; that setter hands off to
 * the UI thread, where GridFillData appends rows. Scrolling near the bottom fetches the next page
 * without clearing, and header clicks fetch again with a new sort. Paging state and busy flags are
 * shared across these threads and handlers. Buttons and a context menu act on the FileEntity
 * stored in each selected row's Tag.
 */
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.component.Contorl;
using ixvatro.torvenex.winform.component.Contorl.CustomControl;
using ixvatro.torvenex.winform.component.Contorl.UserContorl;
using ixvatro.torvenex.winform.core;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.Themes;
using NLog;
using ixvatro.torvenex.repository.model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using Telerik.WinControls.Data;

namespace ixvatro.torvenex.winform.usercontorl
{ 
    /// <summary>
    /// A grid page listing link files. The constructor's argument fixes whether enterprise or
    /// personal links are shown. Every FileEntity shown is kept in its row's Tag, and the action
    /// handlers read the selection from those tags rather than from cell text.
    /// </summary>
    [Serializable]
    public class GvLinksDoc : PelrafenListView
    {
        /// <summary>
        /// 全局
        /// </summary>
        #region Global
        /// <summary>
        /// 构建模块名称
        /// </summary>
        private static string _ModuleName = "LinksDoc";
        /// <summary>
        /// 构建日志
        /// </summary>
        private static readonly Logger _log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// UserService 服务层
        /// </summary>
        private static domain.service.UserService _service = new domain.service.UserService();
        /// <summary>
        /// 文件操作类
        /// </summary>
        private winform.core.BaseOpreator _opreatorDoc = winform.core.BaseOpreator.CIOpreatorFLogic();
        /// <summary>
        /// 文件传输类
        /// </summary>
        private static winform.core.FileTransmissionTask _fileTsTask = winform.core.FileTransmissionTask.CIFileTransmissionTask();

        private static winform.core.Utitlty _utitlty = winform.core.Utitlty.CIUtitlty();
        /// <summary>
        /// 媒体图片获取路径
        /// </summary>
        private static readonly string imgPath = Path.Combine(winform.component.FormHelper.GetIxvatroRoot(), "resource", "images", "filetype", "48x48") + Path.DirectorySeparatorChar;
        
        #endregion
        
        #region LocalSet
        /// <summary>
        /// 滚动事件临时文件集合
        /// </summary>
        private List<FileEntity> tmpDocs = null;

        /// <summary>
        /// Exposes the inner grid to the PelrafenListView base. The setter replaces the field that
        /// every handler and loader here reads. A replacement grid would not carry the columns,
        /// handlers and scroll subscription that the constructor attached to the grid it created.
        /// </summary>
        public override RadGridView GridView
        {
            get
            {
                return radGridView;
            }
            set
            {
                radGridView = value;
            }
        }
        /// <summary>
        /// 排序方式
        /// </summary>
        private int sortType = -1;
        /// <summary>
        /// 排序大小
        /// </summary>
        private int sortValue = 0;
        /// <summary>
        /// Scroll position to restore after the next page is appended; GridFillData writes it back
        /// to the vertical scrollbar. A scroll-triggered load sets it just above the old bottom,
        /// and a full reload or a sort resets it to 0.
        /// </summary>
        private int _scrollValue { get; set; }
        /// <summary>
        /// 是否滚动加载事件
        /// </summary>
        private bool isScrollTimeEvent = false;
        /// <summary>
        /// 当前展示页类型
        /// </summary>
        private AllViewType _selType;
        /// <summary>
        /// 选择文档类型
        /// </summary>
        private FileEntityType fileType { get; set; }
        /// <summary>
        /// 当前展示加载索引
        /// </summary>
        private int _pageIndex = 0;
        /// <summary>
        /// 是否最后一页
        /// </summary>
        private bool _isLastPage = false;
        
        /// <summary>
        /// 搜索关键字
        /// </summary>
        private string _searchKey = string.Empty;
        /// <summary>
        /// 搜索模式
        /// </summary>
        private bool _isSearchModel = false;
        /// <summary>
        /// 是否搜索模式
        /// </summary>
        public override bool IsSearchModel
        {
            get { return _isSearchModel; }
            set { _isSearchModel = value; }
        }
        /// <summary>
        /// 关键字
        /// </summary>
        public override string SearchKey
        {
            get { return _searchKey; }
            set { _searchKey = value; }
        }
        /// <summary>
        /// 是否需要初始化数据
        /// </summary>
        private bool _isNeedInitData = true;

        /// <summary>
        /// 是否加载数据
        /// </summary>
        public bool IsNeedInitData
        {
            // LoadData sets this to false when it starts; apart from this setter, nothing in the
            // class sets it back to true.
            get
            {
                return _isNeedInitData; 
            }
            set
            {
                _isNeedInitData = value;
            }
        }
        /// <summary>
        /// 缓存数据
        /// </summary>
        public System.Collections.Generic.List<FileEntity> TmpDocs
        {
            get
            {
                return tmpDocs;
            }
            set
            {
                this.tmpDocs = value;
                // GetFileLinksData assigns this on a worker thread, so each branch checks
                // InvokeRequired and posts the work to the UI thread with BeginInvoke. A non-empty
                // list is rendered by LoadData_Event. A null or empty list only updates the
                // footer. On the first page with no more pages, the no-file label appears. On a
                // later last page, the scroll handler is rerun so the end-of-list strip can show.
                // GridFillData assigns null here after rendering, which re-enters the empty
                // branch.
                if (value != null && value.Count > 0)
                {
                    if (!waitingBar.InvokeRequired)
                    {
                        LoadData_Event();
                    }
                    else
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            LoadData_Event();
                        }));
                    }
                }
                else
                {
                    if (_isLastPage && _pageIndex == 0)
                    {
                        if (!this.laShowInfo.InvokeRequired)
                        {
                            this.laShowInfo.Visible = true;
                        }
                        else
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                laShowInfo.Visible = true;
                            }));
                        }
                    }
                    else if (_pageIndex > 0 && _isLastPage)
                    {
                        if (!panelShowLoading.InvokeRequired)
                        {
                            VScrollBar_ValueChanged();
                        }
                        else
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                VScrollBar_ValueChanged();
                            }));
                        }
                    }

                }
            }
        }

        #endregion

        /// <summary>
        /// 显示底部提示
        /// </summary>
        private void VisableBottomPanel()
        {
            // Switches the bottom strip to its end-of-list state: the strip and its text label
            // show while the spinner image hides. It is used after the final page has been
            // appended.
            panelShowLoading.Visible = true;
            picShowLoading.Visible = false;
            lblShowLoading.Visible = true;
        }

        /// <summary>
        /// 透明色
        /// </summary>
        private Color transparentColor = Color.Transparent;
        /// <summary>
        /// 灰色转换色
        /// </summary>
        private Color transitionColor = Color.FromArgb(238, 238, 238);
        /// <summary>
        /// 蓝色
        /// </summary>
        private Color blueColor = MyCache.SystemThemeColor;
        /// <summary>
        /// 白色
        /// </summary>
        private Color whiteColor = Color.FromArgb(255, 255, 255);
        /// <summary>
        /// 悬浮色
        /// </summary>
        private Color mouseHover = ColorTranslator.FromHtml("#DCEBF5");
        /// <summary>
        /// 事件传递推荐
        /// </summary>
        private winform.component.Contorl.EventArgsEx eArgs = new winform.component.Contorl.EventArgsEx();
        /// <summary>
        /// Mouse 文字色
        /// </summary>
        private Color mouseForeColor = ColorTranslator.FromHtml("#666666");
        /// <summary>
        /// 时间过滤器开始时间
        /// </summary>
        FilterDescriptor advancedFilterDescriptorDtStart = new FilterDescriptor(string.Empty, FilterOperator.None, null);
        /// <summary>
        /// 时间过滤器结束时间
        /// </summary>
        FilterDescriptor advancedFilterDescriptorDtnd = new FilterDescriptor(string.Empty, FilterOperator.None, null);
        /// <summary>
        /// 高亮过滤器
        /// </summary>
        FilterDescriptor advancedFilterDescriptor = new FilterDescriptor(string.Empty, FilterOperator.None, null);
        /// <summary>
        /// 搜索文件名称
        /// </summary>
        string searchPattern = "";
        /// <summary>
        /// 头部容器
        /// </summary>
        PelrafenPanel panelHeader = new PelrafenPanel();
        /// <summary>
        /// 搜索过滤器容器
        /// </summary>
        PelrafenPanel panelSearchFilter = new PelrafenPanel();
        /// <summary>
        /// 操作菜单容器
        /// </summary>
        PelrafenPanel panelOperationMenu = new PelrafenPanel();
        /// <summary>
        /// 列表容器
        /// </summary>
        PelrafenPanel panelGridViewList = new PelrafenPanel();
        /// <summary>
        /// 内容容器
        /// </summary>
        PelrafenPanel panelContent = new PelrafenPanel();
       
        /// <summary>
        /// Header buttons. Their labels come from CultureHelper, and InitRightMenuState turns them
        /// on or off as the selection changes.
        /// </summary>
        PelrafenHeaderOperationButton btnRedirect = new PelrafenHeaderOperationButton(CultureHelper.GetValue("Redirect"));
        /// <summary>
        /// 编辑按钮
        /// </summary>
        PelrafenHeaderOperationButton btnEditLinks = new PelrafenHeaderOperationButton(CultureHelper.GetValue("EditLinks"));
        /// <summary>
        /// 取消链接按钮
        /// </summary>
        PelrafenHeaderOperationButton btnCancelLinks = new PelrafenHeaderOperationButton(CultureHelper.GetValue("CancelLinks"));
        /// <summary>
        /// 复制链接按钮
        /// </summary>
        PelrafenHeaderOperationButton btnCopylLinks = new PelrafenHeaderOperationButton(CultureHelper.GetValue("CopyLinks"));
        /// <summary>
        /// 右键菜单
        /// </summary>
        ContextMenuStrip mouMenuTool;
        /// <summary>
        /// 刷新
        /// </summary>
        PelrafenToolStripMenuItemEx MouseRefresh;
        /// <summary>
        /// 跳转
        /// </summary>
        PelrafenToolStripMenuItemEx MouseRedirect;
        /// <summary>
        /// 编辑链接
        /// </summary>
        PelrafenToolStripMenuItemEx MouseEditLinks;
        /// <summary>
        /// 取消链接
        /// </summary>
        PelrafenToolStripMenuItemEx MouseCancelLinks;
        /// <summary>
        /// 复制链接
        /// </summary>
        PelrafenToolStripMenuItemEx MouseCopyLinks;

        /// <summary>
        /// Context item for unlocking the selected file. It stays hidden until InitRightMenuState
        /// sees a single locked selection, and only then is it subscribed to CMSItem_Click.
        /// </summary>
        PelrafenToolStripMenuItemEx MouseUnLock;

        /// <summary>
        /// Context item that ends the pending interactive download task. It is visible only when
        /// the locked selection is the file whose id is in MyCache.IsinteractDownloadFileId.
        /// </summary>
        PelrafenToolStripMenuItemEx MouseCancelCache;

       
        /// <summary>
        /// Centered message shown when a finished load yields no rows. LoadDataForListView switches
        /// its text between the empty-list and the empty-search wording.
        /// </summary>
        Label laShowInfo = new PelrafenLabel();
        /// <summary>
        /// Bottom strip over the grid. It shows either the spinner while a scroll page loads or a
        /// text label once the last page is in. Clicking the strip clears the grid selection.
        /// </summary>
        Panel panelShowLoading = new Panel();
        Label lblShowLoading = new PelrafenLabel();
        PictureBox picShowLoading = new PictureBox();
        /// <summary>
        /// Full-size spinner that StartWaitingBar shows in place of the grid and header during a
        /// full reload.
        /// </summary>
        RadWaitingBar waitingBar = new RadWaitingBar();
        Telerik.WinControls.UI.DotsSpinnerWaitingBarIndicatorElement dotWaitingBar = new DotsSpinnerWaitingBarIndicatorElement();

        /// <summary>
        /// Created in InitMasterDataControl rather than here, so it is null until the constructor
        /// reaches that step; VScrollBar_ValueChanged checks for that null.
        /// </summary>
        public Telerik.WinControls.UI.RadGridView radGridView;
        private Telerik.WinControls.UI.GridViewImageColumn gridViewFileImageColumn;
        private Telerik.WinControls.UI.GridViewTextBoxColumn gridViewFileNameColumn;
        private Telerik.WinControls.UI.GridViewTextBoxColumn gridViewFileSizeColumn;
        private Telerik.WinControls.UI.GridViewTextBoxColumn gridViewFileUpdateUserColumn;
        private Telerik.WinControls.UI.GridViewTextBoxColumn gridViewFilePathColumn;
        private Telerik.WinControls.UI.GridViewTextBoxColumn gridViewFileOfflineDt;
        private Telerik.WinControls.UI.GridViewTextBoxColumn gridViewFileUpdatedDtColumn;
        private Telerik.WinControls.UI.GridViewTextBoxColumn gridViewFileStatusColumn;
        private Telerik.WinControls.UI.GridViewTextBoxColumn gridViewFileTypeColumn;

        System.ComponentModel.IContainer components;
        private Telerik.WinControls.Themes.Office2013LightTheme office2013LightTheme1;
        /// <summary>
        /// FileName column width last computed by SetControlStyle. LoadDataForListView reuses it,
        /// taking 15 pixels off while the rows overflow the grid height.
        /// </summary>
        private int fileNameWidth = 0;
        /// <summary>
        /// True from the start of LoadDataForListView until rows are filled or the fetch fails.
        /// While it is true, GridFillData does not stop the waiting bar on an empty page, and the
        /// last-page branch of the scroll handler keeps the end label hidden.
        /// </summary>
        private Boolean isShowLoadingPanel = false;
        /// <summary>
        /// Date, user and file-type filter bar. Its events land in SearchFilter, and it lives in
        /// panelSearchFilter, which starts hidden.
        /// </summary>
        private PelrafenMainSearchFilter searchFilter;

        /// <summary>
        /// 搜索完成事件
        /// </summary>
        public override event winform.component.PelrafenDelegate.NotifySearchCompleteHandler SearchCompleteEvent;

        #region

        /// <summary>
        /// 构建列类型
        /// </summary>
        private sealed class FileEntityColumns
        {
            /// <summary>
            ///  文件名称列
            /// </summary>
            public const int FileName = 1;
            /// <summary>
            /// 文件状态
            /// </summary>
            public const int FileStatus = 2;
            /// <summary>
            /// 文件大小
            /// </summary>
            public const int FileSize = 3;
            /// <summary>
            /// 文件更新账户
            /// </summary>
            public const int Updater = 4;
            /// <summary>
            /// 文件更新时间
            /// </summary>
            public const int UpdateTime = 5;
            /// <summary>
            /// 文件路径
            /// </summary>
            public const int Path = 6;
            /// <summary>
            /// 文件类型
            /// </summary>
            public const int FileType = 7;
        }
        #endregion
        /// <summary>
        /// 初始化外链文件数据
        /// </summary>
        /// <param name="selType"></param>
        public GvLinksDoc(AllViewType selType)
        {
            // The order of these steps matters. InitRightCMSControl must build mouMenuTool before
            // InitMasterDataControl assigns it as the grid's context menu. InitRightMenuState and
            // the scroll subscription both need the grid that InitMasterDataControl creates. Any
            // exception is only logged, which leaves the control partly built.
            try
            {
                this._selType = selType;
                // LinksDoc_E selects enterprise links; every other view type falls back to
                // personal documents. The same test later picks the updater column's header and
                // its cell value.
                this.fileType = (this._selType == AllViewType.LinksDoc_E) ? FileEntityType.EnterpriseDisk : FileEntityType.PersonalDoc;
                InitializeComponent();
                InitMainControl();
                InitOperationMenu();
                InitRightCMSControl();
                InitMasterDataControl();
                InitRightMenuState();
                this.SizeChanged += new EventHandler(UCSizeChanged);
                radGridView.TableElement.VScrollBar.ValueChanged += new EventHandler(VScrollBar_ValueChanged);
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, _ModuleName, ex.Message.ToString());
            }
        }

        /// <summary>
        /// Scrollbar event wrapper. The parameterless overload is also called directly by the
        /// TmpDocs setter after a last page arrives.
        /// </summary>
        private void VScrollBar_ValueChanged(object sender, EventArgs e)
        {
            VScrollBar_ValueChanged();
        }

        private void VScrollBar_ValueChanged()
        {
            try
            {
                if (radGridView == null)
                {
                    return;
                }
                // subNum is how far the bottom of the visible window is from the end of the scroll
                // range. Example: Maximum 1000, LargeChange 300 and Value 695 give 1000 - 995 = 5,
                // which is within 10, so the next page is fetched.
                int Maximum = radGridView.TableElement.VScrollBar.Maximum;
                int ScrollValue = radGridView.TableElement.VScrollBar.Value;
                int LargeChange = radGridView.TableElement.VScrollBar.LargeChange;
                int subNum = Maximum - (ScrollValue + LargeChange);
                if (!_isLastPage)
                {

                    // A new page is requested only when more pages remain, the view is near the
                    // bottom, the user has scrolled away from the top, and no scroll load is
                    // already running. isScrollTimeEvent stays true until GridFillData appends the
                    // page or the fetch fails, so scroll events in between start no duplicate
                    // fetch.
                    if (subNum <= 10 && ScrollValue != 0 && !isScrollTimeEvent)
                    {
                        if (!this.picShowLoading.Visible)
                        {
                            this.lblShowLoading.Visible = false;
                            this.picShowLoading.Visible = true;
                        }
                        this.panelShowLoading.Visible = true;
                        isScrollTimeEvent = true;
                        // Restore point for after the append, 3 units above the old bottom. With
                        // the numbers above, 1000 - 300 - 3 = 697, so the view stays near the rows
                        // the user was reading instead of jumping to the top.
                        this._scrollValue = Maximum - LargeChange - 3;
                        // isClear is false, so paging state and existing rows are kept and the new
                        // page is added below them.
                        LoadDataForListView(false, true, this._searchKey, false);
                    }
                    else
                    {
                        if (!isScrollTimeEvent)
                        {
                            this.panelShowLoading.Visible = false;
                        }
                        // When no scroll load is running, the strip is hidden. It shows only when
                        // the view sits past the end of the range; a scroll value of 0 always
                        // hides it.
                        if ((ScrollValue + LargeChange) <= Maximum || ScrollValue <= 0)
                        {
                            this.panelShowLoading.Visible = false;
                        }
                        else
                        {
                            this.panelShowLoading.Visible = true;
                        }
                    }
                }
                else
                {
                    // Last page reached. The end strip shows only when the view is scrolled past
                    // the end and no load is running. Otherwise the spinner image is hidden, so a
                    // finished list never shows it.
                    if ((ScrollValue + LargeChange) <= Maximum || ScrollValue <= 0)
                    {
                        this.panelShowLoading.Visible = false;
                    }
                    else if (!picShowLoading.Visible && !isShowLoadingPanel)
                    {
                        this.panelShowLoading.Visible = true;
                        this.picShowLoading.Visible = false;
                        this.lblShowLoading.Visible = true;
                    }
                    else
                    {
                        picShowLoading.Visible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, ex.Message, 3);
            }
        }

        #region 加载控件

        #region 主控件
        private void InitMainControl()
        {
            // Controls added later are docked first. The header, added last, takes the top 60
            // pixels, the hidden search filter sits under it, and the content panel fills the
            // rest. The waiting bar also docks Fill and is swapped with the grid by
            // StartWaitingBar and StopWaitingBar.
            this.Dock = DockStyle.Fill;
            panelHeader.Dock = DockStyle.Top;
            panelHeader.Height = 60;
            panelContent.Dock = DockStyle.Fill;
            panelSearchFilter.Dock = DockStyle.Top;
            panelSearchFilter.Height = 60;
            panelSearchFilter.Visible = false;
            // The filter bar is built for the File_PDoc view type whatever _selType is, and its
            // NotifySearchFilterEvent feeds SearchFilter.
            searchFilter = new PelrafenMainSearchFilter(winform.component.AllViewType.File_PDoc);
            searchFilter.Dock = DockStyle.Fill;
            searchFilter.NotifySearchFilterEvent += new winform.component.PelrafenDelegate.NotifySearchFilterHandler(SearchFilter);
            panelSearchFilter.Controls.Add(searchFilter);
            panelOperationMenu.Dock = DockStyle.Fill;
            panelOperationMenu.Height = 60;
            panelGridViewList.Dock = DockStyle.Fill;
            waitingBar.Visible = false;
            waitingBar.StopWaiting();
            waitingBar.Dock = DockStyle.Fill;
            waitingBar.Location = new Point(0, 0);
            waitingBar.Name = "radWaitingBar1";
            waitingBar.Size = new Size(673, 449);
            waitingBar.TabIndex = 0;
            // Dots-spinner styling for the waiting bar, which stays hidden and stopped until
            // StartWaitingBar runs.
            waitingBar.WaitingStyle = Telerik.WinControls.Enumerations.WaitingBarStyles.DotsSpinner;
            waitingBar.WaitingIndicators.Add(this.dotWaitingBar);
            waitingBar.WaitingSpeed = 100;
            this.dotWaitingBar.Name = "dotWaitingBar";
            waitingBar.WaitingStep = 2;
            waitingBar.WaitingSpeed = 90;
            this.dotWaitingBar.ElementColor = ColorTranslator.FromHtml("#c8c8c8");
            panelContent.Controls.Add(panelGridViewList);
            this.Controls.Add(waitingBar);
            this.Controls.Add(panelContent);
            this.Controls.Add(panelSearchFilter);
            this.Controls.Add(panelHeader);
        }

        public void StartWaitingBar()
        {
            // Layout is suspended so the grid, header and filter hide and the spinner appears in a
            // single layout pass. It must run on the UI thread, so callers on worker threads go
            // through BeginInvoke.
            this.SuspendLayout();
            radGridView.Visible = false;
            panelHeader.Visible = false;
            panelSearchFilter.Visible = false;
            waitingBar.Visible = true;
            waitingBar.StartWaiting();
            this.ResumeLayout();
        }

        public void StopWaitingBar()
        {
            // Reverses StartWaitingBar, except that the search filter panel is left hidden.
            // Several paths can call it during one load: an empty fetch, a failed fetch,
            // GridFillData and the row loader. A repeat call only applies the same visibility
            // settings again.
            this.SuspendLayout();
            waitingBar.Visible = false;
            waitingBar.StopWaiting();
            radGridView.Visible = true;
            panelHeader.Visible = true;
            this.ResumeLayout();
        }
        #endregion

        #region 操作菜单
        private void InitOperationMenu()
        {
            // Buttons are centered vertically for a 41-pixel height: with the 60-pixel panel, (60
            // - 41) / 2 = 9. Clearing first drops any buttons left from an earlier call.
            int btnY = (panelOperationMenu.Height - 41) / 2;
            panelOperationMenu.Controls.Clear();

            //// 编辑
            btnEditLinks.Tag = "EditLinks";
            btnEditLinks.Image = ixvatro.torvenex.winform.Res.button.normal.edit_d;
            btnEditLinks.Location = new Point(11, btnY);
            btnEditLinks.Click += new EventHandler(btnEditLinks_Click);
            btnEditLinks.Name = "btnEditLinks";

            ////取消
            btnCancelLinks.Tag = "CancelLinks";
            btnCancelLinks.Image = ixvatro.torvenex.winform.Res.button.normal.unlink_d;
            // Each button is placed after the ones before it with a 10-pixel gap, starting at x =
            // 11. With widths of 80 each, Edit lands at 11, Cancel at 101, Redirect at 191 and
            // Copy at 281.
            btnCancelLinks.Location = new Point(btnEditLinks.Width + 21, btnY);
            btnCancelLinks.Click += new EventHandler(btnCancelLinks_Click);
            btnCancelLinks.Name = "btnCancelLinks";
           

            ////跳转
            btnRedirect.Tag = "Redirect";
            btnRedirect.Image = ixvatro.torvenex.winform.Res.button.normal.redirect;
            btnRedirect.Location = new Point(btnEditLinks.Width + btnCancelLinks.Width + 31, btnY);
            btnRedirect.Click += new EventHandler(btnRedirect_Click);
            btnRedirect.Name = "btnRedirect";

            ////复制链接
            btnCopylLinks.Tag = "CopylLinks";
            btnCopylLinks.Image = ixvatro.torvenex.winform.Res.button.normal.copy_g;
            btnCopylLinks.Location = new Point(btnEditLinks.Width + btnCancelLinks.Width + btnRedirect.Width + 41, btnY);
            btnCopylLinks.Click += new EventHandler(btnCopylLinks_Click);
            btnCopylLinks.Name = "btnRedirect";

            // Buttons are added in Edit, Cancel, Copy, Redirect order, but their positions come
            // from the Location values set above, not from this order.
            panelOperationMenu.Controls.Add(btnEditLinks);
            panelOperationMenu.Controls.Add(btnCancelLinks);
            panelOperationMenu.Controls.Add(btnCopylLinks);
            panelOperationMenu.Controls.Add(btnRedirect);
            
            panelHeader.Controls.Add(panelOperationMenu);
        }

        private void btnCopylLinks_Click(object sender, EventArgs e)
        {
            CopyLinkUrl();
        }

        private void btnRedirect_Click(object sender, EventArgs e)
        {
            // The header buttons and the context menu both route to the same action methods, so
            // the selection checks live only in those methods.
            Redirect(e);
        }

        private void btnEditLinks_Click(object sender, EventArgs e)
        {
            EditLinks();
        }

        private void btnCancelLinks_Click(object sender, EventArgs e)
        {
            CancelLinks();
        }
        #endregion

        #region 信息控件

        private void InitMasterDataControl()
        {
            this.Dock = DockStyle.Fill;
            this.radGridView = new Telerik.WinControls.UI.RadGridView();
            this.radGridView.Name = "gvDoc";

            this.gridViewFileImageColumn = new Telerik.WinControls.UI.GridViewImageColumn();
            this.gridViewFileNameColumn = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            this.gridViewFileSizeColumn = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            this.gridViewFileUpdateUserColumn = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            this.gridViewFilePathColumn = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            this.gridViewFileOfflineDt = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            this.gridViewFileUpdatedDtColumn = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            this.gridViewFileStatusColumn = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            this.gridViewFileTypeColumn = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            this.panelGridViewList.SuspendLayout();
            this.SuspendLayout();
            // 
            // Image
            // 
            this.gridViewFileImageColumn.HeaderText = "";
            // Column Tags are sort keys read by RadGridView_CellClick. The image column's -1
            // disables sorting, FileName sends 0, FileSize and UpdateUser both send 1, and
            // UpdateTime sends 2. Columns without a Tag (status, path and type) ignore header
            // clicks.
            this.gridViewFileImageColumn.Name = "ImageIco";
            this.gridViewFileImageColumn.Tag = "-1"; //标识
            this.gridViewFileImageColumn.Width = 50;
            this.gridViewFileImageColumn.ReadOnly = true;
            this.gridViewFileImageColumn.AllowResize = false;
            this.gridViewFileImageColumn.AllowReorder = false;

            // 
            // FileName
            // 
            this.gridViewFileNameColumn.HeaderText = CultureHelper.GetValue("FileName");
            this.gridViewFileNameColumn.Name = "FileName";
            this.gridViewFileNameColumn.Tag = "0"; //标识
            this.gridViewFileNameColumn.ReadOnly = true;
            // AutoEllipsis truncates long names, and radGridView_CellFormatting adds the full text
            // as a tooltip.
            this.gridViewFileNameColumn.AutoEllipsis = true;
            this.gridViewFileNameColumn.TextAlignment = ContentAlignment.MiddleLeft;
            this.gridViewFileNameColumn.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            this.gridViewFileNameColumn.AllowResize = false;
            this.gridViewFileNameColumn.AllowReorder = false;

            //状态
            this.gridViewFileStatusColumn.HeaderText = CultureHelper.GetValue("Status");
            this.gridViewFileStatusColumn.Name = "FileStatus";
            this.gridViewFileStatusColumn.ReadOnly = true;
            this.gridViewFileStatusColumn.TextAlignment = ContentAlignment.MiddleLeft;
            this.gridViewFileStatusColumn.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            this.gridViewFileStatusColumn.AllowResize = false;
            this.gridViewFileStatusColumn.AllowReorder = false;

            // 
            // Size
            // 
            this.gridViewFileSizeColumn.HeaderText = CultureHelper.GetValue("FileSize");
            this.gridViewFileSizeColumn.Name = "FileSize";
            this.gridViewFileSizeColumn.Tag = "1"; //标识
            this.gridViewFileSizeColumn.ReadOnly = true;
            this.gridViewFileSizeColumn.TextAlignment = ContentAlignment.MiddleLeft;
            this.gridViewFileSizeColumn.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            this.gridViewFileSizeColumn.AllowResize = false;
            this.gridViewFileSizeColumn.AllowReorder = false;
            // 
            // Updater
            //
            if (_selType == AllViewType.LinksDoc_E)
            {
                this.gridViewFileUpdateUserColumn.HeaderText = CultureHelper.GetValue("UpdateUser");
            }
            else
            {
                this.gridViewFileUpdateUserColumn.HeaderText = CultureHelper.GetValue("OwnerUser");
            }
            this.gridViewFileUpdateUserColumn.Name = "UpdateUser";
            this.gridViewFileUpdateUserColumn.Tag = "1"; //标识
            this.gridViewFileUpdateUserColumn.ReadOnly = true;
            this.gridViewFileUpdateUserColumn.TextAlignment = ContentAlignment.MiddleLeft;
            this.gridViewFileUpdateUserColumn.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            this.gridViewFileUpdateUserColumn.AllowResize = false;
            this.gridViewFileUpdateUserColumn.AllowReorder = false;
            //
            // UpdatedDt
            //
            this.gridViewFileUpdatedDtColumn.HeaderText = CultureHelper.GetValue("UpdateTime");
            this.gridViewFileUpdatedDtColumn.Name = "UpdateTime";
            this.gridViewFileUpdatedDtColumn.Tag = "2"; //标识
            this.gridViewFileUpdatedDtColumn.ReadOnly = true;
            this.gridViewFileUpdatedDtColumn.TextAlignment = ContentAlignment.MiddleLeft;
            this.gridViewFileUpdatedDtColumn.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            this.gridViewFileUpdatedDtColumn.AllowResize = false;
            this.gridViewFileUpdatedDtColumn.AllowReorder = false;
            // 
            // Path
            //
            this.gridViewFilePathColumn.HeaderText = CultureHelper.GetValue("FilePath");
            this.gridViewFilePathColumn.Name = "FilePath";
            this.gridViewFilePathColumn.ReadOnly = true;
            this.gridViewFilePathColumn.AutoEllipsis = true;
            this.gridViewFilePathColumn.TextAlignment = ContentAlignment.MiddleLeft;
            this.gridViewFilePathColumn.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            this.gridViewFilePathColumn.AllowResize = false;
            this.gridViewFilePathColumn.AllowReorder = false;
            // 
            // FileType
            //
            this.gridViewFileTypeColumn.HeaderText = CultureHelper.GetValue("FileContract");
            this.gridViewFileTypeColumn.Name = "FileType";
            this.gridViewFileTypeColumn.ReadOnly = true;
            // Hidden column holding the coarse type (img, doc, audio, video, folder or unknown)
            // that LoadDataForListView computes; SearchFilter case 3 filters on it.
            this.gridViewFileTypeColumn.IsVisible = false;
            //
            // radGridView
            // 
            this.radGridView.MasterTemplate.Columns.AddRange(new Telerik.WinControls.UI.GridViewDataColumn[] {
            this.gridViewFileImageColumn,
            this.gridViewFileNameColumn,
            this.gridViewFileStatusColumn,
            this.gridViewFileSizeColumn,
            this.gridViewFileUpdateUserColumn,
            this.gridViewFileUpdatedDtColumn,
            this.gridViewFilePathColumn,
            this.gridViewFileTypeColumn});
            // The columns above take grid indices 0 to 7 in that order. The FileEntityColumns
            // constants and the literal Cells[0] and Columns[1] uses rely on this, so reordering
            // the array breaks them. Filtering is enabled but the filter row is hidden, so
            // visibility is set only by SearchFilter and radGridView_CustomFiltering.
            this.radGridView.EnableFiltering = true;
            this.radGridView.EnableCustomFiltering = true;
            this.radGridView.MasterTemplate.ShowFilteringRow = false;
            this.radGridView.ShowRowHeaderColumn = false;
            this.radGridView.AllowAddNewRow = false;
            this.radGridView.AllowEditRow = false;
            this.radGridView.AllowRowResize = false;
            this.radGridView.ShowGroupPanel = false;
            this.radGridView.HorizontalScrollState = ScrollState.AlwaysHide;
            // The 51-pixel row height and 28-pixel header height are repeated as literals in
            // RadGridView_MouseUp and in the visible-row count in LoadDataForListView; change them
            // together.
            this.radGridView.TableElement.RowHeight = 51;
            this.radGridView.TableElement.TableHeaderHeight = 28;
            this.radGridView.MultiSelect = true;
            this.radGridView.AllowCellContextMenu = false;
            this.radGridView.AllowColumnHeaderContextMenu = false;
            this.radGridView.AllowDrop = true;
            this.radGridView.AutoScroll = true;
            this.radGridView.AllowDeleteRow = false;
            this.radGridView.ThemeName = "Office2013Light";
            // Local sorting is off. Header clicks instead fetch from GetLinkFiles again with a new
            // sortType and sortValue through RadGridView_CellClick.
            this.radGridView.EnableSorting = false;
            // mouMenuTool must already exist at this point, which is why the constructor runs
            // InitRightCMSControl first.
            this.radGridView.ContextMenuStrip = this.mouMenuTool;
            this.radGridView.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.GraphicsUnit.Pixel);
            this.radGridView.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.radGridView.Dock = DockStyle.Fill;


            this.laShowInfo.TabIndex = 0;
            this.laShowInfo.Text = CultureHelper.GetValue("NotFileEx");
            this.laShowInfo.ForeColor = Color.FromArgb(204, 204, 204);
            this.laShowInfo.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.GraphicsUnit.Pixel);
            this.laShowInfo.Visible = false;
            this.laShowInfo.AutoSize = true;
            // Positioned from the panel's size at this moment; SetControlStyle applies the same
            // formula again on every resize.
            this.laShowInfo.Location = new Point(panelGridViewList.Width / 2 - 50, panelGridViewList.Height / 2 - 50);

            panelShowLoading.Height = 51;
            panelShowLoading.BackColor = Color.White;
            panelShowLoading.TabIndex = 0;
            panelShowLoading.Visible = false;
            // Clicks on the bottom strip or its label clear the selection, the same as a click
            // below the last row.
            panelShowLoading.MouseUp += new MouseEventHandler(this.PanelShowLoading_MouseUp);
            lblShowLoading.MouseUp += new MouseEventHandler(this.PanelShowLoading_MouseUp);
            lblShowLoading.Visible = false;
            lblShowLoading.Text = CultureHelper.GetValue("NotFile");
            lblShowLoading.ForeColor = Color.FromArgb(120, 120, 120);
            lblShowLoading.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.GraphicsUnit.Pixel);
            lblShowLoading.AutoSize = true;
            this.panelShowLoading.Controls.Add(lblShowLoading);


            //加载
            picShowLoading.Visible = true;
            picShowLoading.Size = new Size(36, 36);
            picShowLoading.Image = Res.status.loadingRes.loading;
            this.panelShowLoading.Controls.Add(this.picShowLoading);
            panelGridViewList.Controls.Add(panelShowLoading);
            this.panelGridViewList.Controls.Add(this.laShowInfo);
            this.panelGridViewList.Controls.Add(this.radGridView);
            // 
            // GvLinksDoc
            //
            this.radGridView.CustomFiltering += new Telerik.WinControls.UI.GridViewCustomFilteringEventHandler(this.radGridView_CustomFiltering);
            this.radGridView.CellFormatting += new Telerik.WinControls.UI.CellFormattingEventHandler(this.radGridView_CellFormatting);
            this.radGridView.MouseUp += new MouseEventHandler(this.RadGridView_MouseUp);
            this.radGridView.SelectionChanged += new EventHandler(this.radListViewDoc_SelectionChanged);
            this.radGridView.CellDoubleClick += new Telerik.WinControls.UI.GridViewCellEventHandler(this.radGridView_CellDoubleClick);
            this.radGridView.CellClick += RadGridView_CellClick;
            this.panelGridViewList.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// 单元格点击字段
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadGridView_CellClick(object sender, GridViewCellEventArgs e)
        {
            // RowIndex -1 is the header row. Each header click flips sortValue between 0 and 1 and
            // stores the column's Tag as sortType, so clicking the same header twice reverses the
            // order. Paging and scroll position are reset and the rows cleared before a full
            // reload, because a new sort invalidates the pages already shown.
            if (e.RowIndex == -1 && this.radGridView.Columns[e.ColumnIndex].Tag != null)
            {
                // Convert.ToInt32 parses the string Tag, for example "2" for UpdateTime. A column
                // without a Tag never reaches this line.
                int filedKey = Convert.ToInt32(this.radGridView.Columns[e.ColumnIndex].Tag);
                if (filedKey > -1)
                {
                    if (sortValue == 0)
                    {
                        sortValue = 1;
                    }
                    else
                    {
                        sortValue = 0;
                    }
                    _pageIndex = 0;
                    _scrollValue = 0;
                    this.sortType = filedKey;
                    if (radGridView != null)
                    {
                        this.radGridView.Rows.Clear();
                    }
                    LoadDataForListView(true, true, _searchKey, false);
                }
            }
        }

        private void radListViewDoc_SelectionChanged(object sender, EventArgs e)
        {
            // Every selection change recomputes which buttons and menu items are enabled.
            this.InitRightMenuState();
        }
        #endregion

        #region 事件
        private void PanelShowLoading_MouseUp(object sender, MouseEventArgs e)
        {
            radGridView.ClearSelection();
        }

        private void RadGridView_MouseUp(object sender, MouseEventArgs e)
        {
            // Clicks below the last row clear the selection. The 28-pixel header is taken off the
            // click's Y, and the result is compared with the row count times 51 pixels. With 3
            // rows, a click at Y = 200 gives 172 > 153, so the selection is cleared.
            if ((e.Y - 28) > (this.radGridView.RowCount) * 51)
            {
                radGridView.ClearSelection();
            }
        }

        private void radGridView_CellDoubleClick(object sender, Telerik.WinControls.UI.GridViewCellEventArgs e)
        {
            // Only a single tagged selection opens the file. EventSource is left empty here, while
            // Redirect sends the same shared eArgs with "Jump", so DoubleClick subscribers tell
            // the two apart by that field.
            if (this.radGridView.SelectedRows.Count == 1 && this.radGridView.SelectedRows[0].Tag != null)
            {
                //跳转
                this.eArgs.file = (FileEntity)this.radGridView.SelectedRows[0].Tag;
                this.eArgs.EventSource = string.Empty;
                OnDoubleClick(eArgs);
            }
        }

        private void radGridView_CellFormatting(object sender, Telerik.WinControls.UI.CellFormattingEventArgs e)
        {
            // Selected cells and the filter row keep the theme's own look; only plain data cells
            // are restyled.
            if (e.CellElement.IsSelected)
            {
                return;
            }
            if (e.CellElement.RowInfo is Telerik.WinControls.UI.GridViewFilteringRowInfo)
            {
                return;
            }
            Telerik.WinControls.UI.GridDataCellElement dataCell = e.CellElement as Telerik.WinControls.UI.GridDataCellElement;
            if (dataCell != null)
            {
                // Data cells draw borders without a fill, so the grid background shows through,
                // and horizontal borders are drawn over vertical ones.
                dataCell.DrawFill = false;
                dataCell.DrawBorder = true;
                dataCell.BorderBoxStyle = BorderBoxStyle.FourBorders;
                dataCell.BorderDrawMode = BorderDrawModes.HorizontalOverVertical;
                dataCell.ZIndex = 2;
                // Tooltips carry the full text of the name, path and updater cells, which the
                // fixed column widths can cut short.
                if ((dataCell).ColumnInfo.Name == "FileName" || (dataCell).ColumnInfo.Name == "FilePath" || (dataCell).ColumnInfo.Name == "UpdateUser")
                {
                    if (dataCell.Value != null)
                    {
                        dataCell.ToolTipText = dataCell.Value.ToString();
                    }
                }
            }
        }
        #endregion

        #region 右键菜单
        /// <summary>
        /// 右键菜单
        /// </summary>
        private void InitRightCMSControl()
        {
            // The menu items share CMSItem_Click and are told apart by their Tag strings, which
            // must match the case labels there. The unlock and cancel-cache items are not
            // subscribed here; InitRightMenuState attaches their handler only when it shows them.
            this.mouMenuTool = new ContextMenuStrip();
            this.MouseRefresh = new PelrafenToolStripMenuItemEx();
            this.MouseEditLinks = new PelrafenToolStripMenuItemEx();
            this.MouseCancelLinks = new PelrafenToolStripMenuItemEx();
            this.MouseRedirect = new PelrafenToolStripMenuItemEx();
            this.MouseCopyLinks = new PelrafenToolStripMenuItemEx();
            this.MouseUnLock = new PelrafenToolStripMenuItemEx();
            this.MouseCancelCache = new PelrafenToolStripMenuItemEx();

            //刷新
            this.MouseRefresh.Text = CultureHelper.GetValue("Refresh");
            this.MouseRefresh.Image = ixvatro.torvenex.winform.Res.button.normal.navrefresh;
            this.MouseRefresh.Tag = "Refresh";
            this.MouseRefresh.Click += CMSItem_Click;
            //编辑链接
            this.MouseEditLinks.Text = CultureHelper.GetValue("EditLinks");
            this.MouseEditLinks.Image = ixvatro.torvenex.winform.Res.button.cms.edit_d;
            this.MouseEditLinks.Tag = "EditLinks";
            this.MouseEditLinks.Click += CMSItem_Click;
            //取消链接
            this.MouseCancelLinks.Text = CultureHelper.GetValue("CancelLinks");
            this.MouseCancelLinks.Image = ixvatro.torvenex.winform.Res.button.cms.unlink_d;
            this.MouseCancelLinks.Tag = "CancelLinks";
            this.MouseCancelLinks.Click += CMSItem_Click;
            //跳转
            this.MouseRedirect.Text = CultureHelper.GetValue("Redirect");
            this.MouseRedirect.Image = ixvatro.torvenex.winform.Res.button.cms.redirect;
            this.MouseRedirect.Tag = "Redirect";
            this.MouseRedirect.Click += CMSItem_Click;
            //复制链接
            this.MouseCopyLinks.Text = CultureHelper.GetValue("CopyLinks");
            this.MouseCopyLinks.Image = ixvatro.torvenex.winform.Res.button.cms.copy_d;
            this.MouseCopyLinks.Tag = "CopyLinks";
            this.MouseCopyLinks.Click += CMSItem_Click;
            //解锁
            this.MouseUnLock.Text = CultureHelper.GetValue("Unlock");
            this.MouseUnLock.Image = ixvatro.torvenex.winform.Res.button.cms.unLock_w;
            this.MouseUnLock.Tag = "UnLock";
            this.MouseUnLock.Visible = false;

            //取消缓存下载
            this.MouseCancelCache.Text = CultureHelper.GetValue("CancelCache");
            // The Tag CancelIsinteractTask, not the item's name, selects the cancel-cache branch
            // in CMSItem_Click.
            this.MouseCancelCache.Tag = "CancelIsinteractTask";
            this.MouseCancelCache.IsEnable = true;
            this.MouseCancelCache.Visible = false;
            this.MouseCancelCache.Image = ixvatro.torvenex.winform.Res.button.normal.delete_d;
            this.mouMenuTool.Items.AddRange(new PelrafenToolStripMenuItemEx[]
            {
                this.MouseRefresh,
                this.MouseEditLinks,
                this.MouseCancelCache,
                this.MouseUnLock,
                this.MouseCancelLinks,
                this.MouseRedirect,
                this.MouseCopyLinks
            });
        }

        /// <summary>
        /// 右键菜单点击操作状况
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CMSItem_Click(object sender, EventArgs e)
        {
            try
            {
                var item = sender as PelrafenToolStripMenuItemEx;
                // Items are gated by IsEnable, which InitRightMenuState sets. A click on an item
                // whose IsEnable is false does nothing.
                if (!item.IsEnable)
                {
                    return;
                }
                string itemText = item.Tag.ToString();
                switch (itemText)
                {
                    case "Refresh":
                        // Refresh is a full reload: paging resets, rows are cleared and the
                        // waiting bar shows, while the current search key and sort are kept.
                        LoadDataForListView(true, true, _searchKey, false);
                        break;

                    case "EditLinks":
                        EditLinks();
                        break;
                    case "CancelLinks":
                        CancelLinks();
                        break;
                    case "Redirect":
                        Redirect(e);
                        break;
                    case "CopyLinks":
                        CopyLinkUrl();
                        break;
                    case "UnLock":
                        // Unlock works on the first selected row only. After the operator reports
                        // success, FileLock is cleared before the icon key is looked up, so the
                        // key for the unlocked state is used and the lock offset is not added. The
                        // row's icon and Tag are then refreshed in place without a reload.
                        if (radGridView.SelectedRows.Count > 0 && radGridView.SelectedRows[0].Tag != null)
                        {
                            FileEntity file = radGridView.SelectedRows[0].Tag as FileEntity;
                            var flag = UnlockDoc(file);
                            if (flag)
                            {
                                file.FileLock = false;
                                string fileExt = Path.GetExtension(file.FileName);
                                var imgKey = FormHelper.GetImage(file.IsFolder, fileExt, file.FileLock);
                                if (file.FileLock && !file.IsFolder)
                                {
                                    imgKey = imgKey + 1;
                                }
                                file.FileLock = false;
                                radGridView.SelectedRows[0].Cells[0].Value = Image.FromFile(imgPath + imgKey + ".png");
                                radGridView.SelectedRows[0].Tag = file;
                            }
                        }
                        break;

                    case "CancelIsinteractTask":
                        // Acts only when a download file id is cached (greater than 0). The
                        // matching task is marked Finish, the cached id, name and path are
                        // cleared, and the file is unlocked by the task's own id and type. Any
                        // exception here is swallowed, so a failure shows no message.
                        if (MyCache.IsinteractDownloadFileId > 0)
                        {
                            try
                            {
                                TaskEntity task = MyCache.GetOnlineEditTasks().GetIsinteractTaskByFileId(MyCache.IsinteractDownloadFileId);
                                if (task != null)
                                {
                                    task.TaskStatus = repository.model.TaskStatus.Finish;
                                    MyCache.IsinteractDownloadFileId = 0;
                                    MyCache.IsinteractFileName = "";
                                    MyCache.IsinteractPath = "";
                                    BaseOpreator.CIOpreatorFLogic().UnLockDocById(task.FileId, DtoConverter.ToFileType(task.FileType));
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Other failures in a menu action are shown to the user through ErrShowInfo's
                // translation of the exception message.
                _opreatorDoc.ShowMsgInfo(_opreatorDoc.ErrShowInfo(ex.Message), "Information", false);
            }
        }

        /// <summary>
        /// 解锁文档
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        private bool UnlockDoc(FileEntity doc)
        {
            // Returns the operator's result; the Unlock branch of CMSItem_Click treats true as
            // success and updates the row.
            return _opreatorDoc.UnLockDocById(doc.FileId, DtoConverter.ToFileType(doc.FileType));
        }
        /// <summary>
        /// 跳转文件位置
        /// </summary>
        private void Redirect(EventArgs e)
        {
            try
            {
                // Redirect needs exactly one tagged row. No selection and several selected rows
                // each get their own message key.
                if (radGridView.SelectedRows.Count > 0)
                {
                    if (radGridView.SelectedRows.Count == 1 && radGridView.SelectedRows[0].Tag != null)
                    {
                        //跳转
                        this.eArgs.file = (FileEntity)this.radGridView.SelectedRows[0].Tag;
                        // "Jump" marks this DoubleClick as a redirect to the file's location
                        // rather than a plain open.
                        this.eArgs.EventSource = "Jump";
                        OnDoubleClick(eArgs);
                    }
                    else
                    {
                        _opreatorDoc.ShowMsgInfo("CantRedirectMuit", "Information");
                    }
                }
                else
                {
                    _opreatorDoc.ShowMsgInfo("SelectItemRedirect", "Information");
                }
            }
            catch (Exception)
            {
                // Any exception is reported with a generic redirect-failure message and not
                // rethrown.
                _opreatorDoc.ShowMsgInfo("RedirectFaild", "Information");
            }
        }
        #endregion

        #endregion

        #region 运行态动态设置

        private void SetControlStyle()
        {
            // The grid is made 2 pixels wider and 1 pixel taller than its panel and shifted 1
            // pixel left, so its outer border falls outside the panel's visible area.
            this.radGridView.Width = panelGridViewList.Width+2;
            this.radGridView.Height = panelGridViewList.Height + 1;
            this.radGridView.Location = new Point(-1, 0);
            int imageWidth = 80;
            int updateDtWidth = 100;
            int sizeWidth = 80;
            int updaterWidth = 130;
            int pathWidth = 160;
            // FileName takes whatever width the fixed columns leave: Width minus 80, 80, 130, 160,
            // 100 and a 48-pixel allowance, which is Width - 598. A 1000-pixel control gives
            // FileName 402. The fixed columns end up as Status 100, Size 80, Updater 80,
            // UpdateTime 130 and Path 160, while the image column keeps its 50.
            int staWidth = this.Width - imageWidth - sizeWidth - updaterWidth - 48 - pathWidth - updateDtWidth ;
            this.radGridView.Columns[FileEntityColumns.FileName].Width = staWidth;
            this.radGridView.Columns[FileEntityColumns.FileStatus].Width = updateDtWidth;
            this.radGridView.Columns[FileEntityColumns.FileSize].Width = imageWidth;
            this.radGridView.Columns[FileEntityColumns.Updater].Width = sizeWidth;
            this.radGridView.Columns[FileEntityColumns.UpdateTime].Width = updaterWidth;
            this.radGridView.Columns[FileEntityColumns.Path].Width = pathWidth;
            fileNameWidth = this.radGridView.Columns[FileEntityColumns.FileName].Width;
            // While the rows are taller than the grid, FileName gives up 15 pixels. fileNameWidth
            // keeps the unreduced value so later loads can switch between the two widths.
            if ((this.radGridView.Rows.Count * this.radGridView.TableElement.RowHeight) > this.radGridView.Height)
            {
                this.radGridView.Columns[FileEntityColumns.FileName].Width = fileNameWidth - 15;
            }
            // The bottom strip is 20 pixels narrower than the grid and sits 50 pixels above its
            // bottom edge, with the label and spinner placed near its center by fixed offsets.
            panelShowLoading.Width = this.radGridView.Width - 20;
            lblShowLoading.Location = new Point(panelShowLoading.Width / 2 - 36, panelShowLoading.Height / 2 - 10);
            picShowLoading.Location = new Point(panelShowLoading.Width / 2 - 16, panelShowLoading.Height / 2 - 16);
            panelShowLoading.Location = new Point(0, this.radGridView.Height - 50);
            laShowInfo.Location = new Point(panelGridViewList.Width / 2 - 50, panelGridViewList.Height / 2 - 50);
			

        }
        #endregion


        #region 加载远程数据
        public override void LoadData()
        {
            try
            {
                // Marks the initial load as requested and disables the link buttons before
                // starting. The work runs on a new thread that calls LoadDataForListView, which in
                // turn starts a second thread for the fetch.
                _isNeedInitData = false;
                laShowInfo.Visible = false;
                this.btnCancelLinks.IsEnable = false;
                this.btnEditLinks.IsEnable = false;
                this.btnRedirect.IsEnable = false;
                this.btnCopylLinks.IsEnable = false;
                this.btnCancelLinks.Image = ixvatro.torvenex.winform.Res.button.normal.unlink_g;
                this.btnEditLinks.Image = ixvatro.torvenex.winform.Res.button.normal.edit_g;
                Thread loadExtern = new Thread(delegate ()
                {
                    LoadDataForListView(true, true, _searchKey, false);
                });
                loadExtern.Start();
            }
            catch (Exception ex)
            {
                // Only exceptions thrown while setting up or starting the thread reach this catch;
                // failures inside the thread are handled by the loader methods. When the message
                // is errorPersonalDiskDisabled, the whole load runs again.
                _opreatorDoc.ErrShowInfo(ex.Message);
                if (ex.Message.Equals("errorPersonalDiskDisabled"))
                {
                    LoadData();
                }
            }

        }

        /// <summary>
        /// Runs on the UI thread, reached through the TmpDocs setter. After the rows are filled,
        /// the empty-list label shows only if this was the last page, no rows exist and
        /// MyCache.isShowLoading is false; CancelLinks sets that flag before it reloads.
        /// </summary>
        private void LoadData_Event()
        {
            try
            {
                GridFillData();
                if (_isLastPage)
                {
                    if (radGridView.RowCount <= 0 && !MyCache.isShowLoading)
                    {
                        laShowInfo.Visible = true;
                    }
                    else
                    {
                        laShowInfo.Visible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged at Info level, and MyCache.IsLoadingClose is still set to
                // true, as on the normal path in GridFillData.
                LogHelper.WriterLog(LogHelper.LogType.Info, DomainCache.UserInfo.userName, _ModuleName, ex.Message, 3);
                MyCache.IsLoadingClose = true;
            }
        }

        private void GridFillData()
        {
            // A page of data is pending. On the first page (index 1 or less) any old rows are
            // cleared, then the new rows are appended starting at the current row count. The saved
            // scroll position is restored and the scroll lock released. TmpDocs is set to null
            // last, which runs the setter's empty branch.
            if (TmpDocs != null && TmpDocs.Count > 0)
            {
                if (_pageIndex <= 1 && radGridView.RowCount > 0)
                {
                    radGridView.Rows.Clear();
                }
                LoadDataForListView(TmpDocs, radGridView.Rows.Count);
                // _scrollValue is 0 after a full reload, so the view returns to the top. After a
                // scroll load it holds the restore point set in VScrollBar_ValueChanged.
                this.radGridView.TableElement.VScrollBar.Value = _scrollValue;
                isScrollTimeEvent = false;
                SetControlStyle();
                TmpDocs = null;
                MyCache.IsLoadingClose = true;
                return;
            }
            // No data: the waiting bar is stopped unless a load is still in progress.
            if (!isShowLoadingPanel)
            {
                MyCache.IsLoadingClose = true;
                StopWaitingBar();
            }
            return;
        }

        /// <summary>
        /// 加载外链数据
        /// </summary>
        /// <param name="isClear">是否清空当前数据</param>
        /// <param name="isLinkService">是否加载链接服务</param>
        /// <param name="searchKey">搜索关键字</param>
        public void LoadDataForListView(bool isClear, bool isLinkService, string searchKey, bool isSearch = false)
        {
            try
            {
                // The empty-list label goes back to its default wording and switches to the search
                // wording only when isSearch is true.
                laShowInfo.Text = CultureHelper.GetValue("NotFileEx");
                if (isSearch)
                {
                    laShowInfo.Text = CultureHelper.GetValue("NotSearchFile");
                }
                isShowLoadingPanel = true;
                // isClear starts a fresh list. Page index, last-page flag and scroll position are
                // reset, and the waiting bar and grid clearing are posted to the UI thread when
                // this runs on a worker, as it does from LoadData. Without isClear the rows and
                // paging state carry over, which is how scroll loads append.
                if (isClear)
                {
                    this._pageIndex = 0;
                    _isLastPage = false;
                    _scrollValue = 0;
                    if (!waitingBar.InvokeRequired)
                    {
                        StartWaitingBar();
                    }
                    else
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            StartWaitingBar();
                        }));
                    }
                    if (!waitingBar.InvokeRequired)
                    {
                        GridClear();
                    }
                    else
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            GridClear();
                        }));
                    }
                }
                // The fetch runs on its own thread with shareId 0, and its result reaches the grid
                // only through the TmpDocs setter.
                Thread loadExtern = new Thread(delegate ()
                {
                    GetFileLinksData(this.fileType, searchKey, isLinkService, 0);
                });
                loadExtern.Start();
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, ex.Message, 3);
            }
        }

        private void GridClear()
        {
            radGridView.Rows.Clear();
            radGridView.ClearSelection();
        }

        /// <summary>
        /// 获取外链文件数据
        /// </summary>
        /// <param name="fileTye"></param>
        /// <param name="searchKey"></param>
        private void GetFileLinksData(FileEntityType fileTye, string searchKey, bool isLinkService, long shareId)
        {
            try
            {
                // Nothing is fetched when isLinkService is false. The call reads the control's own
                // fileType and _searchKey fields together with sortType and sortValue.
                // GetLinkFiles receives _pageIndex, _isLastPage and searchCount by reference, so
                // it can advance paging and report the match count.
                if (isLinkService)
                {
                    try
                    {
                        long searchCount = 0;

                        // Assigning TmpDocs here, on the worker thread, triggers the setter, which
                        // hands rendering to the UI thread.
                        TmpDocs = this._opreatorDoc.GetLinkFiles(DtoConverter.ToFileType(this.fileType), DtoConverter.ToModeType(FileModeType.Link), shareId, this._searchKey, this.sortType, this.sortValue, ref this._pageIndex, ref this._isLastPage, ref searchCount);
                        // A non-empty search key raises SearchCompleteEvent with the view type,
                        // the key and the count returned by GetLinkFiles.
                        if (!string.IsNullOrEmpty(this._searchKey))
                        {
                            this.SearchCompleteEvent(this._selType, this._searchKey, searchCount);
                        }
                        // An empty page ends the waiting state directly, posting to the UI thread
                        // when needed.
                        if (TmpDocs == null || TmpDocs.Count == 0)
                        {
                            if (!waitingBar.InvokeRequired)
                            {
                                StopWaitingBar();
                            }
                            else
                            {
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    StopWaitingBar();
                                }));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // On failure the load and scroll flags are cleared so later scrolling can
                        // start a fetch again. An empty list is assigned to TmpDocs, so the setter
                        // updates the footer as it does for an empty page. The waiting bar and
                        // bottom strip are then hidden on the UI thread.
                        isShowLoadingPanel = false;
                        isScrollTimeEvent = false;
                        TmpDocs = new System.Collections.Generic.List<FileEntity>();
                        LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, "加载外链失败：" + ex.Message, 3);
                        MyCache.IsLoadingClose = true;
                        if (!waitingBar.InvokeRequired)
                        {
                            StopWaitingBar();
                            panelShowLoading.Visible = false;
                        }
                        else
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                StopWaitingBar();
                                panelShowLoading.Visible = false;
                            }));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Outer guard for failures outside the inner try: the error is logged and the
                // waiting bar stopped on the UI thread.
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, ex.Message, 3);
                MyCache.IsLoadingClose = true;
                if (!waitingBar.InvokeRequired)
                {
                    StopWaitingBar();
                }
                else
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        StopWaitingBar();
                    }));
                }
            }
        }
        /// <summary>
        /// 将数据到处到Grid
        /// </summary>
        /// <param name="docs">填充的数据内容</param>
        /// <param name="curRowNumIndex">当前行数</param>
        public void LoadDataForListView(List<FileEntity> docs, int curRowNumIndex)
        {
            LogHelper.WriterLog(LogHelper.LogType.Info, DomainCache.UserInfo.userName, _ModuleName, "回收站加载End：LoadDataForListViewEx" + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss fff"));
            // curRowNumIndex is the row index for the next doc. It starts at the current row count
            // and grows only when a row is completed. Rendering runs between BeginUpdate and
            // EndUpdate so the table refreshes once for the whole batch.
            if (docs.Count > 0)
            {

                this.radGridView.TableElement.BeginUpdate();
                LogHelper.WriterLog(LogHelper.LogType.Info, DomainCache.UserInfo.userName, _ModuleName, "加载文件夹去界面AddItemForListView-Begin:" + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss fff"));
                for (int i = 0; i < docs.Count; i++)
                {
                    try
                    {
                        string tmpFileName = string.Empty;
                        // Docs without a LinkDTO are skipped: no row is added and the index does
                        // not advance.
                        if (docs[i].LinkDTO != null)
                        {
                            // expirationTime is converted with DateHelper.JavaDateToLocaTime and
                            // compared with the cached server time; 0 or less means no expiry
                            // check. An expired link keeps its row, but its name gets the
                            // localized Expired prefix.
                            if (docs[i].LinkDTO.expirationTime > 0)
                            {
                                if (DateHelper.JavaDateToLocaTime(docs[i].LinkDTO.expirationTime) < MyCache.CurrentServiceTime)
                                {
                                    tmpFileName = CultureHelper.GetValue("Expired") + docs[i].FileName;
                                }
                                else
                                {
                                    tmpFileName = docs[i].FileName;
                                }
                            }
                            else
                            {
                                tmpFileName = docs[i].FileName;
                            }
                            // AddNew appends a row. Because curRowNumIndex started at the old row
                            // count and advances with each completed row, it indexes the row just
                            // added.
                            this.radGridView.Rows.AddNew();
                            string fileExt = Path.GetExtension(docs[i].FileName);
                            // 名称
                            this.radGridView.Rows[curRowNumIndex].Cells[FileEntityColumns.FileName].Value = tmpFileName;
                            // Status 2 shows a fixed disabled label; any other status leaves the
                            // cell empty.
                            this.radGridView.Rows[curRowNumIndex].Cells[FileEntityColumns.FileStatus].Value = (docs[i].LinkDTO.status == 2 ? "已禁用" : "");
                            // The size cell is left blank for a size of 0 or less.
                            if (docs[i].FileSize > 0)
                            {
                                //大小
                                this.radGridView.Rows[curRowNumIndex].Cells[FileEntityColumns.FileSize].Value = FileSize.Format(docs[i].FileSize);
                            }
                            
                            //更新人
                            this.radGridView.Rows[curRowNumIndex].Cells[FileEntityColumns.Updater].Value = (_selType == AllViewType.LinksDoc_E) ? docs[i].UpadteUserName : docs[i].CreaterName;
                            //更新时间
                            this.radGridView.Rows[curRowNumIndex].Cells[FileEntityColumns.UpdateTime].Value = docs[i].UpdateTime.ToString("yyyy/MM/dd HH:mm:ss");
                            //文件路径
                            this.radGridView.Rows[curRowNumIndex].Cells[FileEntityColumns.Path].Value = docs[i].Path;
                            string fileType = string.Empty;
                            // The extension, without its dot, is checked against the picture,
                            // document, audio and video lists in that order, and the first list
                            // that contains it wins; report.pdf, for example, tests pdf. Folders
                            // and unmatched files fall to folder or unknown, and a name with no
                            // extension skips all four lists.
                            if (!string.IsNullOrEmpty(fileExt) && MyCache.PIC_TYPE.Contains(fileExt.Substring(1).ToString()))
                            {
                                fileType = "img";
                            }
                            else if (!string.IsNullOrEmpty(fileExt) && MyCache.DOC_TYPE.Contains(fileExt.Substring(1).ToString()))
                            {
                                fileType = "doc";
                            }
                            else if (!string.IsNullOrEmpty(fileExt) && MyCache.AUD_TYPE.Contains(fileExt.Substring(1).ToString()))
                            {
                                fileType = "audio";
                            }
                            else if (!string.IsNullOrEmpty(fileExt) && MyCache.VID_TYPE.Contains(fileExt.Substring(1).ToString()))
                            {
                                fileType = "video";
                            }
                            else if (docs[i].IsFolder)
                            {
                                fileType = "folder";
                            }
                            else
                            {
                                fileType = "unknown";
                            }
                            this.radGridView.Rows[curRowNumIndex].Cells[FileEntityColumns.FileType].Value = fileType;
                            //文件类型
                            int fileTypeKey = FormHelper.GetImage(docs[i].IsFolder, fileExt, docs[i].FileLock, docs[i].FileType != FileEntityType.EnterpriseDisk, docs[i].mode == FileModeType.share, docs[i].mode == FileModeType.Link);
                            if (docs[i].FileLock && !docs[i].IsFolder)
                            {
                                fileTypeKey = fileTypeKey + 1;
                            }
                            //添加图片
                            if (System.IO.File.Exists(imgPath + fileTypeKey + ".png"))
                            {
                                //如果别人锁定 修改图标
                                if (docs[i].FileLock && docs[i].lockByDTO != null && !docs[i].IsFolder)
                                {
                                    fileTypeKey = docs[i].lockByDTO.lockByUserId == DomainCache.UserInfo.userId ? fileTypeKey : fileTypeKey;
                                }
                                this.radGridView.Rows[curRowNumIndex].Cells[0].Value = Image.FromFile(imgPath + fileTypeKey + ".png");
                            }
                            else
                            {
                                this.radGridView.Rows[curRowNumIndex].Cells[0].Value = Image.FromFile(imgPath + "98.png");
                            }
                            //添加数据
                            this.radGridView.Rows[curRowNumIndex].Tag = docs[i];

                            // The FileEntity has just been stored in the row's Tag, where all
                            // actions read it back. Only a completed row advances the index.
                            curRowNumIndex = curRowNumIndex + 1;
                        }
                    }
                    catch (ArgumentException ex)
                    {
                        // An ArgumentException while filling a row, such as from Path.GetExtension
                        // on a name with invalid path characters, removes the row at the current
                        // index, logs it and moves on. The index is not advanced, so the next doc
                        // reuses it.
                        radGridView.Rows.RemoveAt(curRowNumIndex);
                        LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, "文件名包含非法字符:" + ex.Message, 3);
                    }
                }
                // After the batch, the FileName column is narrowed by 15 pixels or restored, using
                // the width cached by SetControlStyle, depending on whether the rows overflow the
                // grid height.
                if ((this.radGridView.Rows.Count * this.radGridView.TableElement.RowHeight) > this.radGridView.Height)
                {
                    this.radGridView.Columns[1].Width = fileNameWidth - 15;
                }
                else
                {
                    this.radGridView.Columns[1].Width = fileNameWidth;
                }
                // showRowCount is how many 51-pixel rows fit. A 400-pixel grid gives 400 / 51 = 7
                // by integer division.
                int showRowCount = Convert.ToInt32(this.radGridView.Height / 51); //可展示数据行
                // Both branches have the same effect. Once the last page is in and the rows fill
                // the visible area, a blank row is appended as room for the end-of-list strip,
                // which is moved to the grid's bottom and switched to its text label. A short
                // final list gets no strip.
                if (_pageIndex >= 1 && _isLastPage)
                {
                    if ((this.radGridView.RowCount) >= showRowCount)
                    {
                        this.radGridView.Rows.AddNew();
                        panelShowLoading.Location = new Point(0, this.radGridView.Height -50);
                        VisableBottomPanel();
                    }
                }
                else
                if ((this.radGridView.RowCount) >= showRowCount && _isLastPage)
                {
                    this.radGridView.Rows.AddNew();
                    panelShowLoading.Location = new Point(0, this.radGridView.Height -50);
                    VisableBottomPanel();
                }
                // Selection is cleared so no row is left selected after an append.
                this.radGridView.ClearSelection();
                this.radGridView.TableElement.EndUpdate();
                LogHelper.WriterLog(LogHelper.LogType.Info, DomainCache.UserInfo.userName, _ModuleName, "加载文件夹去界面AddItemForListView-End:" + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss fff"));
            }
            else
            {
                // With an empty batch, the menu and buttons are reset to match the current
                // selection.
                this.InitRightMenuState();
            }
            // The loading flag is cleared and the waiting bar stopped whether or not any rows were
            // added.
            isShowLoadingPanel = false;
            StopWaitingBar();
        }

        #endregion

        #region 更新按钮状态
        /// <summary>
        /// 控件尺寸改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UCSizeChanged(object sender, EventArgs e)
        {
            // Every resize reruns the column width and bottom strip layout.
            SetControlStyle();
        }

        #endregion

        #region 操作方法
        /// <summary>
        /// 编辑链接
        /// </summary>
        private void EditLinks()
        {
            try
            {
                // Needs exactly one tagged row. The link dialog is modal; after it closes,
                // whatever its result, the edit and cancel buttons are disabled and the list is
                // fully reloaded so the changed link shows.
                if (radGridView.SelectedRows.Count > 0)
                {
                    if (radGridView.SelectedRows.Count == 1 && radGridView.SelectedRows[0].Tag != null)
                    {
                        FrmFileLinks link = new FrmFileLinks(radGridView.SelectedRows[0].Tag as FileEntity);
                        link.ShowDialog();
                        this.btnCancelLinks.IsEnable = false;
                        this.btnEditLinks.IsEnable = false;
                        LoadDataForListView(true, true, _searchKey, false);
                    }
                    else
                    {
                        _opreatorDoc.ShowMsgInfo("InfoCantEditMuit", "Information");
                    }
                }
                else
                {
                    _opreatorDoc.ShowMsgInfo("SelectItemToEdit", "Information");
                }
            }
            catch (Exception)
            {
                _opreatorDoc.ShowMsgInfo("InfoEditLinksFaild", "Information");
            }
        }

        /// <summary>
        /// 取消链接
        /// </summary>
        private void CancelLinks()
        {
            try
            {
                // Collects the linkId of every selected row that has a Tag, so several links can
                // be cancelled at once; rows without a Tag are skipped. The list is sent even if
                // no selected row contributed an id.
                if (radGridView.SelectedRows.Count > 0)
                {
                    List<long> linksId = new List<long>();
                    foreach (var item in radGridView.SelectedRows)
                    {
                        if (item.Tag != null)
                        {
                            FileEntity file = item.Tag as FileEntity;
                            linksId.Add(file.LinkDTO.linkId);
                        }
                    }
                    // On success the user is told, MyCache.isShowLoading is set (LoadData_Event
                    // then keeps the empty-list label hidden), and the list is reloaded from the
                    // first page. A false result shows nothing and leaves the rows as they are.
                    if (this._opreatorDoc.deleteLinks(DtoConverter.ToFileType(this.fileType), linksId))
                    {
                        _opreatorDoc.ShowMsgInfo("InfoCancelLinksSuccess", "Information");
                        MyCache.isShowLoading = true;
                        this.btnCancelLinks.IsEnable = false;
                        this.btnEditLinks.IsEnable = false;
                        LoadDataForListView(true, true, _searchKey, false);
                    }
                }
                else
                {
                    _opreatorDoc.ShowMsgInfo("SelectItemToCancel", "Information");
                }
            }
            catch (Exception)
            {
                // On any exception the edit and cancel buttons are disabled and a failure message
                // shown.
                this.btnCancelLinks.IsEnable = false;
                this.btnEditLinks.IsEnable = false;
                _opreatorDoc.ShowMsgInfo("InfoCancelLinksFaild", "Information");
            }
        }
        /// <summary>
        /// 复制连接URL
        /// </summary>
        private void CopyLinkUrl()
        {
            try
            {
                if (radGridView.SelectedRows.Count > 0)
                {
                    if (radGridView.SelectedRows.Count == 1 && radGridView.SelectedRows[0].Tag != null)
                    {
                        FileEntity file = radGridView.SelectedRows[0].Tag as FileEntity;
                        string linkCode = string.Empty;
                        // Personal documents build the share URL with the pc query key, and
                        // everything else with lc; both append the web language. With link code
                        // abc and language en, an enterprise link becomes WebBaseUrl followed by
                        // share.html?lc=abc&lang=en.
                        if (file.FileType == FileEntityType.PersonalDoc)
                        {
                            string subWebstring = string.Format("share.html?pc={0}&lang={1}", file.LinkDTO.linkCode, CultureHelper.langWeb);
                            linkCode = DomainCache.WebBaseUrl + subWebstring;
                        }
                        else
                        {
                            string subWebstring = string.Format("share.html?lc={0}&lang={1}", file.LinkDTO.linkCode, CultureHelper.langWeb);
                            linkCode = DomainCache.WebBaseUrl + subWebstring;
                        }
                        // The full URL replaces the clipboard text. Failures are logged with the
                        // stack trace and reported as a copy failure.
                        System.Windows.Forms.Clipboard.SetText(linkCode);
                        _opreatorDoc.ShowMsgInfo("CopyLinksSucceed", "Information");
                    }
                    else
                    {
                        _opreatorDoc.ShowMsgInfo("CopyLinkeMultiple", "Information");
                    }
                }
                else
                {
                    _opreatorDoc.ShowMsgInfo("CopyNeeds", "Information");
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, "GvLinksDoc_CopyLinkUrl", ex.Message + ex.StackTrace);
                _opreatorDoc.ShowMsgInfo("CopyLinksFailed", "Information");
            }
        }
        #endregion

        #region  上下文菜单状态
        /// <summary>
        /// 初始化上下文菜单状态
        /// </summary>
        private void InitRightMenuState()
        {
            // Starts by putting every action into its disabled state and hiding the unlock and
            // cancel-cache items, then enables what the current selection allows. The two hidden
            // items have their Click handler removed here and added again only when shown, so each
            // selection change leaves at most one subscription instead of stacking handlers.
            this.MouseRedirect.Image = Res.button.cms.redirect;
            this.MouseRedirect.IsEnable = false;
            this.btnRedirect.Image = ixvatro.torvenex.winform.Res.button.normal.redirect;
            this.btnRedirect.IsEnable = false;
            this.MouseEditLinks.Image = Res.button.cms.edit_g;
            this.MouseCancelLinks.Image = Res.button.cms.unlink_g;
            this.MouseEditLinks.IsEnable = false;
            this.MouseCancelLinks.IsEnable = false;
            this.MouseRefresh.IsEnable = true;
            this.btnCancelLinks.Image = ixvatro.torvenex.winform.Res.button.normal.unlink_g;
            this.btnEditLinks.Image = ixvatro.torvenex.winform.Res.button.normal.edit_g;
            this.btnCancelLinks.IsEnable = false;
            this.btnEditLinks.IsEnable = false;
            this.btnCopylLinks.Image = ixvatro.torvenex.winform.Res.button.normal.copy_g;
            this.btnCopylLinks.IsEnable = false;
            this.MouseCopyLinks.Image = ixvatro.torvenex.winform.Res.button.normal.copy_g;
            this.MouseCopyLinks.IsEnable = false;
            this.MouseUnLock.Visible = false;
            this.MouseUnLock.Click -= this.CMSItem_Click;
            this.MouseCancelCache.Click -= this.CMSItem_Click;
            this.MouseCancelCache.Visible = false;
            // Redirect, edit and copy need exactly one tagged row. Cancel is enabled for any
            // non-empty selection, so several links can be cancelled together.
            if (this.radGridView.SelectedRows.Count >= 1)
            {
                if (this.radGridView.SelectedRows.Count == 1 && radGridView.SelectedRows[0].Tag != null)
                {
                    this.btnRedirect.Image = ixvatro.torvenex.winform.Res.button.normal.redirect;
                    this.btnRedirect.IsEnable = true;
                    this.MouseRedirect.Image = Res.button.cms.redirect;
                    this.MouseRedirect.IsEnable = true;
                    this.btnEditLinks.Image = ixvatro.torvenex.winform.Res.button.normal.edit_d;
                    this.btnEditLinks.IsEnable = true;
                    this.MouseEditLinks.Image = Res.button.cms.edit_d;
                    this.MouseEditLinks.IsEnable = true;
                    this.btnCopylLinks.Image = ixvatro.torvenex.winform.Res.button.normal.copy_d;
                    this.btnCopylLinks.IsEnable = true;
                    this.MouseCopyLinks.Image = Res.button.cms.copy_d;
                    this.MouseCopyLinks.IsEnable = true;
                    bool isLocal = false;
                    FileEntity fileInfo = this.radGridView.SelectedRows[0].Tag as FileEntity;
                    if (fileInfo != null)
                    {
                        // A lock whose lockByUserId is -2 counts as local, and then no unlock item
                        // is offered. Otherwise a locked file gets the unlock item, plus the
                        // cancel-cache item when it is the file held in
                        // MyCache.IsinteractDownloadFileId.
                        if (fileInfo.lockByDTO != null && fileInfo.lockByDTO.lockByUserId == -2)
                        {
                            isLocal = true;
                        }
                        if (!isLocal && fileInfo.FileLock)
                        {
                            this.MouseUnLock.Click += this.CMSItem_Click;
                            this.MouseUnLock.ForeColor = Color.FromArgb(120, 120, 120);

                            this.MouseUnLock.Visible = true;
                            if (fileInfo.FileId == MyCache.IsinteractDownloadFileId)
                            {
                                this.MouseCancelCache.Click += this.CMSItem_Click;
                                this.MouseCancelCache.Visible = true;
                            }
                        }
                    }
                }
                this.btnCancelLinks.Image = ixvatro.torvenex.winform.Res.button.normal.unlink_g;
                this.btnCancelLinks.IsEnable = true;
                this.MouseCancelLinks.Image = Res.button.cms.unlink_g;
                this.MouseCancelLinks.IsEnable = true;
            }

        }

        #endregion

        #region 过滤
        /// <summary>
        /// 搜索过滤器
        /// </summary>
        /// <param name="filterType"></param>
        /// <param name="filterValue"></param>
        private void SearchFilter(int filterType, object filterValue)
        {
            // Applies the filter bar's choices as grid filter descriptors on the rows already
            // loaded, without a new fetch. Custom filtering is switched off and the view refreshed
            // first, so from here on the descriptors decide visibility.
            if (this.radGridView != null)
            {
                radGridView.EnableFiltering = true;
                GridTableElement tableElement = radGridView.TableElement;
                MasterGridViewTemplate template = radGridView.MasterTemplate;

                tableElement.BeginUpdate();
                radGridView.EnableCustomFiltering = false;
                template.DataView.Refresh();
                tableElement.EndUpdate(false);
                switch (filterType)
                {
                    // Type 1 filters UpdateTime from the chosen start up to now. A start whose
                    // year equals DateTime.MinValue's year counts as no date and removes the time
                    // filter. The two shared descriptors are updated and added again after the old
                    // UpdateTime filter is removed, inside BeginUpdate and EndUpdate so the grid
                    // filters once.
                    case 1:
                        DateTime now = DateTime.Now;
                        DateTime dtstart = (DateTime)filterValue;
                        if (dtstart.Year != DateTime.MinValue.Year)
                        {
                            advancedFilterDescriptorDtStart.Operator = FilterOperator.IsGreaterThanOrEqualTo;
                            advancedFilterDescriptorDtStart.PropertyName = "UpdateTime";
                            advancedFilterDescriptorDtStart.Value = dtstart;
                            advancedFilterDescriptorDtnd.Operator = FilterOperator.IsLessThanOrEqualTo;
                            advancedFilterDescriptorDtnd.PropertyName = "UpdateTime";
                            advancedFilterDescriptorDtnd.Value = now;
                            this.radGridView.FilterDescriptors.BeginUpdate();
                            this.radGridView.FilterDescriptors.Remove("UpdateTime");
                            this.radGridView.FilterDescriptors.Add(advancedFilterDescriptorDtStart); //大于开始时间
                            this.radGridView.FilterDescriptors.Add(advancedFilterDescriptorDtnd);//小于结束时间
                            this.radGridView.FilterDescriptors.EndUpdate();
                        }
                        else
                        {
                            radGridView.FilterDescriptors.Remove("UpdateTime");
                        }
                        break;
                    // Type 2 keeps rows whose UpdateUser contains the text. The text is also
                    // stored in searchPattern, which radGridView_CustomFiltering uses for
                    // highlighting. An empty name removes the filter.
                    case 2:
                        string updateUserName = (string)filterValue;
                        this.searchPattern = updateUserName;
                        if (!string.IsNullOrEmpty(updateUserName))
                        {
                            advancedFilterDescriptor.Operator = FilterOperator.Contains;
                            advancedFilterDescriptor.PropertyName = "UpdateUser";
                            advancedFilterDescriptor.Value = Telerik.WinControls.UI.RadDataConverter.Instance.Parse(this.gridViewFileUpdateUserColumn, updateUserName);
                            this.radGridView.FilterDescriptors.BeginUpdate();
                            this.radGridView.FilterDescriptors.Remove("UpdateUser");
                            this.radGridView.FilterDescriptors.Add(advancedFilterDescriptor);
                            this.radGridView.FilterDescriptors.EndUpdate();
                        }
                        else
                        {
                            radGridView.FilterDescriptors.Remove("UpdateUser");
                        }
                        break;
                    // Type 3 matches the hidden FileType column against the coarse type names set
                    // in LoadDataForListView, and the value all removes the filter. A new
                    // descriptor is created on each call.
                    case 3:
                        string fileType = (string)filterValue;
                        if (fileType != "all")
                        {
                            FilterDescriptor fileTypeDescriptor = new FilterDescriptor();
                            fileTypeDescriptor.Operator = FilterOperator.Contains;
                            fileTypeDescriptor.PropertyName = "FileType";
                            fileTypeDescriptor.Value = Telerik.WinControls.UI.RadDataConverter.Instance.Parse(this.gridViewFileTypeColumn, fileType);
                            this.radGridView.FilterDescriptors.BeginUpdate();
                            this.radGridView.FilterDescriptors.Remove("FileType");
                            this.radGridView.FilterDescriptors.Add(fileTypeDescriptor);
                            this.radGridView.FilterDescriptors.EndUpdate();
                        }
                        else
                        {
                            radGridView.FilterDescriptors.Remove("FileType");
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// 控制高亮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radGridView_CustomFiltering(object sender, Telerik.WinControls.UI.GridViewCustomFilteringEventArgs e)
        {
            // A row is visible when the pattern is empty or when any of its cell texts contains
            // the pattern. The match is case-sensitive because String.Contains is ordinal.
            // Matching cells are tinted light blue and the others have their style reset, which
            // also clears an earlier tint.
            bool isEmptyFilter = string.IsNullOrEmpty(this.searchPattern);
            e.Visible = isEmptyFilter;
            foreach (var cell in e.Row.Cells)
            {
                string cellText = string.Empty;
                object val = cell.Value;
                if (val != null && !Convert.IsDBNull(val))
                {
                    cellText = Convert.ToString(val);
                }
                bool matchResult = false;

                if (!isEmptyFilter)
                {
                    matchResult = cellText.Contains(this.searchPattern);
                    e.Visible |= matchResult;
                }
                // CellBackColorChanged is suspended around each style change, so restyling cells
                // while filtering raises no such event for each cell.
                radGridView.MasterTemplate.SynchronizationService.SuspendEvent(KnownEvents.CellBackColorChanged);
                if (matchResult)
                {
                    cell.Style.CustomizeFill = true;
                    cell.Style.BackColor = Color.FromArgb(201, 252, 254);
                }
                else
                {
                    cell.Style.Reset();
                }
                radGridView.MasterTemplate.SynchronizationService.ResumeEvent(KnownEvents.CellBackColorChanged);
            }
        }
        #endregion

        /// <summary>
        /// 资源释放
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer component container when it is set, then disposes the base
            // control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// 组件设计部分
        /// </summary>
        private void InitializeComponent()
        {
            this.office2013LightTheme1 = new Telerik.WinControls.Themes.Office2013LightTheme();
            this.SuspendLayout();
            // 
            // GvLinksDoc
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "GvLinksDoc";
            this.Size = new System.Drawing.Size(697, 384);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
