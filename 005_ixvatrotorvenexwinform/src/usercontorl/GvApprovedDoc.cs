/*
 * Shows the current user's approval flows in a paged grid that loads more rows as the user scrolls
 * to the bottom. LoadData resets the paging state and empties the bound list. It then calls
 * LoadApprovedList through the waiting-bar helper and binds the list in InitGvData. Later pages
 * come from the scroll handler, which starts a thread that marshals LoadApprovedList back to the
 * UI thread. LoadApprovedList asks the operator service for one page, passing the page index and
 * last-page flag by reference so the service can advance them, and InitFlowList appends that page
 * to the shared BindingList. Cell formatting draws icons and status text, a double-click opens the
 * approval detail dialog, and both the refresh button and the context menu reload the list.
 */
using Newtonsoft.Json;
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.domain.model.status;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.repository;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.core;
using ixvatro.torvenex.winform.Frm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Telerik.WinControls.UI;
using System.IO;
using System.ComponentModel;
using System.Data;
using Telerik.WinControls;
using ixvatro.torvenex.winform.Res;
using ixvatro.torvenex.winform.component.Contorl;
using PelrafenLabel = ixvatro.torvenex.winform.component.PelrafenLabel;
using ixvatro.torvenex.winform.component.Contorl.CustomControl;
using System.Threading;
using Telerik.WinControls.Data;

namespace ixvatro.torvenex.winform.usercontorl
{
    /// <summary>
    /// A list view whose rows are FlowDTO items held in a BindingList; the view type given to the
    /// constructor or to LoadData(AllViewType) decides which approval mode is queried.
    /// </summary>
    [Serializable]
    public class GvApprovedDoc : PelrafenListView
    {
        /// <summary>
        /// Module tag written into every log entry from this control.
        /// </summary>
        private static string _ModuleName = "GvApprovedDoc";
        private static UserService _userService = new UserService();
        /// <summary>
        /// Ends with a directory separator, so the cell formatter can append an icon number and
        /// ".png" directly to build a file path.
        /// </summary>
        private static readonly string imgPath = Path.Combine(FormHelper.GetIxvatroRoot(), "resource", "images", "filetype", "48x48") + Path.DirectorySeparatorChar;
        /// <summary>
        /// Static, so one operator instance serves every instance of this control for page queries,
        /// detail lookups, read confirmations and message boxes.
        /// </summary>
        private static BaseOpreator _opreatorDoc = BaseOpreator.CIOpreatorFLogic();
        private static FileTransmissionTask _fileTsTask = FileTransmissionTask.CIFileTransmissionTask();
        private static Utitlty _utitlty = Utitlty.CIUtitlty();

        /// <summary>
        /// Page counter handed by reference to GetApprovalFiles; LoadData resets it to 0 before
        /// asking for the first page.
        /// </summary>
        private int _pageIndex;
        /// <summary>
        /// Set by GetApprovalFiles through its ref argument; while true, scrolling to the bottom no
        /// longer starts a load and shows the last-page text instead.
        /// </summary>
        private bool _isLastPage;
        /// <summary>
        /// LoadApprovedList maps this value to a FlowMode, and the cell click handler switches on
        /// it.
        /// </summary>
        private AllViewType _selType;
        /// <summary>
        /// Last page returned by the service: LoadApprovedList writes it and InitFlowList reads it,
        /// so the two must run in that order.
        /// </summary>
        private FlowsDTO flowsDto;
        /// <summary>
        /// True from the moment the scroll handler starts a page load until LoadApprovedList
        /// finishes, so scroll events during a load do not start a second one.
        /// </summary>
        private bool isScrollTimeEvent;

        private bool _isSearchModel = false;
        public override bool IsSearchModel
        {
            get { return _isSearchModel; }
            set { _isSearchModel = value; }
        }

        public override event PelrafenDelegate.NotifySearchCompleteHandler SearchCompleteEvent;
        private FileEntityType fileType { get; set; }
        /// <summary>
        /// Grid data source that accumulates every loaded page; change events are switched off
        /// during batch edits and re-enabled with one ResetBindings, so the grid redraws once per
        /// batch.
        /// </summary>
        BindingList<FlowDTO> flowList = new BindingList<FlowDTO>();

        private System.Drawing.Color mouseHover = System.Drawing.Color.FromArgb(220, 235, 245);
        private string _searchKey = string.Empty;
        private bool _isNeedInitData = true;
        /// <summary>
        /// Passed unchanged to GetApprovalFiles on every page request; call LoadData to restart
        /// from the first page with a new key.
        /// </summary>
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



        #region controls define
        private System.Drawing.Color transparentColor = System.Drawing.Color.Transparent;
        private System.Drawing.Color transitionColor = System.Drawing.Color.FromArgb(238, 238, 238);
        private System.Drawing.Color blueColor = MyCache.SystemThemeColor;
        private System.Drawing.Color whiteColor = System.Drawing.Color.FromArgb(255, 255, 255);

        #region Contorl Define
        private EventArgsEx eArgs = new EventArgsEx();

        private System.Drawing.Color mouseForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
        #endregion
        private RadButton btnRefresh = new PelrafenHeaderOperationButton(CultureHelper.GetValue("Refresh"));
        private TextBox txtSearche = new TextBox();
        private PictureBox picSearche = new PictureBox();

        private Panel panelToolRight = new Panel();



        private PelrafenPanel panelContent = new PelrafenPanel();

        private RadButton btnSelectDt = new PelrafenHeaderOperationButton(true);

        private RadGridView radGridView;
        private PelrafenPanel panelHeader = new PelrafenPanel();
        private PelrafenPanel panelOperationMenu = new PelrafenPanel();


        private PelrafenPanel panelGridViewList = new PelrafenPanel();
        private ContextMenuStrip mouMenuTool = new ContextMenuStrip();
        private PelrafenToolStripMenuItemEx MouseEditShare = new PelrafenToolStripMenuItemEx();
        private PelrafenToolStripMenuItemEx MouseCancelShare = new PelrafenToolStripMenuItemEx();

        Label laShowInfo = new PelrafenLabel();
        Panel panelShowLoading = new Panel();
        Label lblShowLoading = new PelrafenLabel();
        PictureBox picShowLoading = new PictureBox();

        private PelrafenToolStripMenuItemEx MouseRefresh = new PelrafenToolStripMenuItemEx();

        private RadWaitingBar waitingBar = new RadWaitingBar();
        private DotsSpinnerWaitingBarIndicatorElement dotWaitingBar = new DotsSpinnerWaitingBarIndicatorElement();
        private IContainer components;
        private ImageList imageList1;
        private sealed class ApproveEntityColumns
        {
            public const int FileName = 1;
            public const int ApproveStatus = 2;
            public const int Approver = 3;
            public const int ApproveDt = 4;
        }

        Telerik.WinControls.Themes.Office2013LightTheme office2013LightTheme1 = new Telerik.WinControls.Themes.Office2013LightTheme();


        #endregion

        /// <summary>
        /// Builds the control in a fixed order. InitRightCMSControl must run before
        /// InitMasterDataControl, because the latter hands mouMenuTool to the grid and
        /// InitRightCMSControl replaces that field with the menu holding Refresh.
        /// InitRightMenuState needs the MouseRefresh item created there. Nothing here loads data;
        /// rows appear only after LoadData. Any exception is logged and not rethrown, so a failure
        /// leaves a partly built control.
        /// </summary>
        public GvApprovedDoc(AllViewType listFilterType)
        {
            try
            {
                _selType = listFilterType;

                InitializeComponent();

                InitMainControl();

                InitOperationMenu();

                InitRightCMSControl();

                InitMasterDataControl();



                InitRightMenuState();



                this.SizeChanged += new EventHandler(UCSizeChanged);

            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, _ModuleName, ex.Message.ToString());
            }
        }

        /// <summary>
        /// Lays out the header strip, the content area and the waiting bar, and prepares flowList
        /// for batch updates.
        /// </summary>
        private void InitMainControl()
        {
            this.Dock = DockStyle.Fill;

            panelHeader.Dock = DockStyle.Top;
            panelHeader.Height = 60;

            panelOperationMenu.Dock = DockStyle.Fill;

            panelGridViewList.Dock = DockStyle.Fill;

            panelContent.Dock = DockStyle.Fill;

            // Hidden and stopped until StartWaitingBar is called.
            waitingBar.Visible = false;
            waitingBar.StopWaiting();
            waitingBar.Dock = System.Windows.Forms.DockStyle.Fill;
            waitingBar.Location = new System.Drawing.Point(0, 0);
            waitingBar.Name = "radWaitingBar1";
            waitingBar.Size = new System.Drawing.Size(673, 449);
            waitingBar.TabIndex = 0;
            waitingBar.WaitingStyle = Telerik.WinControls.Enumerations.WaitingBarStyles.Dots;
            waitingBar.WaitingIndicators.Add(this.dotWaitingBar);
            waitingBar.WaitingSpeed = 100;
            this.dotWaitingBar.Name = "dotWaitingBar";
            waitingBar.WaitingStep = 2;
            waitingBar.WaitingSpeed = 90;
            dotWaitingBar.ElementColor = Color.FromArgb(200, 200, 200);
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.panelGridViewList);
            this.panelHeader.Controls.Add(this.panelOperationMenu);



            // WinForms docks controls from the back of the z-order, and the last one added sits at
            // the back. The Top-docked header therefore takes its 60 px strip first, and the two
            // fill controls share the rest.
            this.Controls.Add(this.waitingBar);
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelHeader);

            // Events stay off until InitFlowList or LoadData switches them on after a batch.
            flowList.AllowNew = true;
            flowList.AllowRemove = true;
            flowList.RaiseListChangedEvents = false;

        }

        /// <summary>
        /// Hides the grid while the dots bar animates; StopWaitingBar reverses both steps.
        /// </summary>
        public void StartWaitingBar()
        {
            radGridView.Visible = false;
            waitingBar.Visible = true;
            waitingBar.StartWaiting();

        }


        public void StopWaitingBar()
        {
            waitingBar.Visible = false;
            waitingBar.StopWaiting();
            radGridView.Visible = true;
        }
        #region operation menu control
        /// <summary>
        /// Init Operation menu contorl
        /// </summary>
        private void InitOperationMenu()
        {
            // The button's vertical offset is half of the panel height minus 41. It uses the panel
            // size at construction time, before docking has sized the panel.
            int height = (panelOperationMenu.Height - 41) / 2;
            panelOperationMenu.Controls.Clear();

            btnRefresh.Name = "btnRefresh";
            btnRefresh.Image = (Image)Res.button.normal.navrefresh;
            btnRefresh.Location = new System.Drawing.Point(11, height);
            // Clicking the button reloads the list for the current view type, the same as the
            // context menu's Refresh.
            btnRefresh.Click += new EventHandler(btnDeleted_Click);
            panelOperationMenu.Controls.Add(btnRefresh);
        }
        private void btnDeleted_Click(object sender, EventArgs e)
        {
            this.LoadData(_selType);
        }

        #endregion


        #region MasterData
        /// <summary>
        /// Creates and configures the grid, the empty-list label and the bottom loading strip. It
        /// also wires the grid events that drive formatting, selection, the detail dialog and
        /// paging.
        /// </summary>
        private void InitMasterDataControl()
        {
            #region MasterData            
            this.Dock = DockStyle.Fill;

            this.radGridView = new RadGridView();
            this.radGridView.Name = "gvDoc";
            this.panelGridViewList.SuspendLayout();
            this.SuspendLayout();

            this.radGridView.ShowRowHeaderColumn = false;
            this.radGridView.AllowAddNewRow = false;
            this.radGridView.AllowEditRow = false;
            this.radGridView.AllowRowResize = false;
            this.radGridView.ShowGroupPanel = false;
            this.radGridView.AllowDeleteRow = false;

            this.radGridView.HorizontalScrollState = Telerik.WinControls.UI.ScrollState.AlwaysHide;
            // radGridView_MouseUp and the 51 px loading strip both rely on this row height.
            this.radGridView.TableElement.RowHeight = 51;
            this.radGridView.TableElement.TableHeaderHeight = 26;
            this.radGridView.MultiSelect = true;
            this.radGridView.ShowNoDataText = false;
            this.radGridView.AllowColumnHeaderContextMenu = false;
            this.radGridView.AllowCellContextMenu = false;
            this.radGridView.AllowDrop = true;
            this.radGridView.AutoScroll = true;
            this.radGridView.ThemeName = "Office2013Light";
            this.radGridView.EnableSorting = false;
            // Uses the menu built by InitRightCMSControl, which the constructor runs first.
            this.radGridView.ContextMenuStrip = mouMenuTool;
            Font labelFont = new Font("微软雅黑", 12, GraphicsUnit.Pixel);
            this.radGridView.Font = labelFont;
            this.radGridView.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.laShowInfo.TabIndex = 0;
            this.laShowInfo.Text = CultureHelper.GetValue("InfoNoMsg");
            this.laShowInfo.ForeColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.laShowInfo.Font = new Font("微软雅黑", 12, GraphicsUnit.Pixel);
            this.laShowInfo.Visible = false;
            this.laShowInfo.AutoSize = true;
            // A provisional position based on the panel size now; SetControlStyle recomputes it on
            // every resize.
            this.laShowInfo.Location = new Point(panelGridViewList.Width / 2 - 50, panelGridViewList.Height / 2 - 50);


            //panel show loading
            this.panelShowLoading.Height = 51;
            this.panelShowLoading.BackColor = Color.White;
            this.panelShowLoading.TabIndex = 0;
            this.panelShowLoading.Visible = false;
            // Releasing the mouse on the loading strip or its label clears the grid selection.
            this.panelShowLoading.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PanelShowLoading_MouseUp);
            this.lblShowLoading.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PanelShowLoading_MouseUp);
            this.lblShowLoading.Visible = false;
            this.lblShowLoading.Text = CultureHelper.GetValue("InfoLastMsg");
            this.lblShowLoading.ForeColor = System.Drawing.Color.FromArgb(120, 120, 120);
            this.lblShowLoading.Font = new Font("微软雅黑", 12, GraphicsUnit.Pixel);
            this.lblShowLoading.AutoSize = true;
            this.panelShowLoading.Controls.Add(this.lblShowLoading);
            // The spinner starts visible and the last-page text starts hidden; the scroll handler
            // swaps them once the last page is reached.
            this.picShowLoading.Visible = true;
            this.picShowLoading.Size = new Size(36, 36);
            this.picShowLoading.Image = (Image)Res.status.loadingRes.loading;
            this.panelShowLoading.Controls.Add(this.picShowLoading);



            this.panelGridViewList.Controls.Add(this.panelShowLoading);
            this.panelGridViewList.Controls.Add(this.laShowInfo);
            this.panelGridViewList.Controls.Add(this.radGridView);
            this.radGridView.CellFormatting += new Telerik.WinControls.UI.CellFormattingEventHandler(this.radGridView_CellFormatting);
            this.radGridView.Paint += new PaintEventHandler(this.radGridView_Paint);
            this.radGridView.MouseUp += new MouseEventHandler(this.radGridView_MouseUp);
            this.radGridView.CellClick += new Telerik.WinControls.UI.GridViewCellEventHandler(this.RadGridView_CellClick);
            this.radGridView.CellDoubleClick += new Telerik.WinControls.UI.GridViewCellEventHandler(this.radGridView_CellDoubleClick);

            // The scroll position drives paging; see VScrollBar_ValueChanged.
            this.radGridView.TableElement.VScrollBar.ValueChanged += new System.EventHandler(this.VScrollBar_ValueChanged);

            this.panelGridViewList.ResumeLayout(false);
            this.ResumeLayout(false);

            #endregion

        }

        /// <summary>
        /// Scroll value saved when a page load starts. InitFlowList restores it after the page is
        /// appended, so the view does not jump.
        /// </summary>
        int preValue = 0;
        private void VScrollBar_ValueChanged(object sender, System.EventArgs e)
        {
            VScrollBar_ValueChanged();
        }

        /// <summary>
        /// Decides whether to fetch the next page and whether to show the spinner or the last-page
        /// text. distance is how far the visible window is from the end. With Maximum 1000,
        /// LargeChange 300 and Value 695 it is 5, so a load starts; at Value 600 it is 100 and
        /// nothing loads. A Value of 0 never triggers a load, and isScrollTimeEvent blocks a second
        /// load while one runs.
        /// </summary>
        private void VScrollBar_ValueChanged()
        {
            //loadMore
            try
            {
                // Scroll events can arrive before the grid has been created.
                if (radGridView == null)
                {
                    return;
                }
                int iMaximum = radGridView.TableElement.VScrollBar.Maximum;
                int iValue = radGridView.TableElement.VScrollBar.Value;
                int iLargeChange = radGridView.TableElement.VScrollBar.LargeChange;

                int distance = iMaximum - iValue - iLargeChange;
                if (!_isLastPage)
                {
                    if (distance <= 10 && iValue != 0 && !isScrollTimeEvent)
                    {
                        if (!picShowLoading.Visible)
                        {
                            this.lblShowLoading.Visible = false;
                            this.picShowLoading.Visible = true;
                        }
                        panelShowLoading.Visible = true;
                        isScrollTimeEvent = true;
                        preValue = radGridView.TableElement.VScrollBar.Value;
                        // The thread only queues LoadApprovedList onto the UI thread with
                        // BeginInvoke. The handler returns at once, and the fetch runs after the
                        // current event has finished.
                        Thread t = new Thread(() => LoadApprovedListThread());
                        t.Start();
                    }
                    else
                    {
                        // The second check decides the final state: the strip stays visible only
                        // when Value plus LargeChange exceeds Maximum and Value is above 0, even
                        // if a load is running.
                        if (!isScrollTimeEvent)
                        {
                            panelShowLoading.Visible = false;
                        }
                        if (iValue + iLargeChange <= iMaximum || iValue <= 0)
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
                    // On the last page the strip appears only when scrolled past the end. The
                    // first time, it swaps the spinner for the last-page text; on later events it
                    // keeps the spinner hidden.
                    if (iValue + iLargeChange <= iMaximum || iValue <= 0)
                    {
                        panelShowLoading.Visible = false;
                    }
                    else
                    {
                        if (!picShowLoading.Visible)
                        {
                            panelShowLoading.Visible = true;


                            picShowLoading.Visible = false;
                            this.lblShowLoading.Visible = true;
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
                LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, ex.Message.ToString());
            }

        }

        /// <summary>
        /// Runs on the thread started by the scroll handler, where InvokeRequired is true, so
        /// LoadApprovedList is queued onto the UI thread. The direct branch covers a call made on
        /// the UI thread itself.
        /// </summary>
        private void LoadApprovedListThread()
        {
            if (InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)(() =>
                {
                    this.LoadApprovedList();
                }));
            }
            else
            {
                this.LoadApprovedList();
            }

        }

        /// <summary>
        /// Fetches one page for the current view and appends it. Approval_Approved maps to
        /// FlowMode.Others, and any view type not listed keeps WaitingApproval. GetApprovalFiles
        /// receives _pageIndex and _isLastPage by reference, so each call can move to the next page
        /// and mark the end.
        /// </summary>
        private void LoadApprovedList()
        {
            FlowMode mode = FlowMode.WaitingApproval;
            switch (_selType)
            {
                case AllViewType.Approval_WatingApproval:
                    mode = FlowMode.WaitingApproval;
                    break;
                case AllViewType.Approval_Approved:
                    mode = FlowMode.Others;
                    break;
                case AllViewType.Approval_MyApproval:
                    mode = FlowMode.MyApproval;
                    break;
                default:
                    break;
            }
            flowsDto = _opreatorDoc.GetApprovalFiles(_searchKey, mode, ref _pageIndex, ref _isLastPage);
            // Off the UI thread the append is queued with BeginInvoke, so flowsDto must not be
            // replaced before InitFlowList runs.
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)(() => { this.InitFlowList(); }));
            }
            else
            {
                this.InitFlowList();
            }

            // Lets the next scroll to the bottom start another load.
            isScrollTimeEvent = false;


        }

        /// <summary>
        /// Appends the latest page to flowList with change events off, then raises one reset so the
        /// grid rebinds once. A result count of 0 shows the no-message label. The scroll bar is
        /// then set back to preValue, which keeps the user's position after rows are added; after
        /// LoadData it is 0.
        /// </summary>
        private void InitFlowList()
        {
            radGridView.SuspendLayout();

            flowList.RaiseListChangedEvents = false;

            foreach (FlowDTO item in flowsDto.flows)
            {
                flowList.Add(item);
            }
            if (flowsDto.resultCount == 0)
            {
                laShowInfo.Visible = true;
            }
            else
            {
                laShowInfo.Visible = false;
            }
            flowList.RaiseListChangedEvents = true;
            flowList.ResetBindings();

            radGridView.TableElement.VScrollBar.Value = preValue;
            radGridView.ResumeLayout();
        }

        /// <summary>
        /// Marks messages as read for the clicked row. For the waiting and approved views, row tags
        /// are cast to ShareDynamicDTO; each row with the same fileId has its ReadStatus icon
        /// cleared, is confirmed with the server and is updated in the cached record. For My
        /// Approval, the tag's SysMsgContentDTO status is set to Read and the cache is updated.
        /// Exceptions are caught and only their message is read.
        /// </summary>
        private void RadGridView_CellClick(object sender, GridViewCellEventArgs e)
        {
            try
            {
                GridViewDataRowInfo gridViewDataRowInfo = (GridViewDataRowInfo)e.Row;
                switch (_selType)
                {
                    case AllViewType.Approval_WatingApproval:
                    case AllViewType.Approval_Approved:
                        ShareDynamicDTO sMsg = (ShareDynamicDTO)gridViewDataRowInfo.Tag;
                        // Several rows can share one fileId, and all of them are marked, not only
                        // the clicked row.
                        var notifyList = radGridView.Rows.Where(t => ((ShareDynamicDTO)t.Tag).fileId.Equals(sMsg.fileId));
                        foreach (GridViewRowInfo item in notifyList)
                        {
                            // The cell element can be null, which is checked before its image is
                            // cleared.
                            GridCellElement readStatusCell = this.radGridView.TableElement.GetCellElement(item, this.radGridView.Columns["ReadStatus"]);
                            if (readStatusCell != null)
                            {
                                readStatusCell.Image = null;
                            }
                            if ((item.Tag is ShareDynamicDTO))
                            {
                                sMsg = (ShareDynamicDTO)item.Tag;
                                sMsg.read = true;
                                _opreatorDoc.ConfirmShareMsg(sMsg.fileId);
                                MyCache.GetOtherMsgRecord().ReplaceSDymainc(sMsg, (int)_selType, false);
                            }

                        }

                        this.radGridView.Refresh();
                        break;
                    case AllViewType.Approval_MyApproval:

                        SysMsgContentDTO sm = ((SysMsgContentDTO)gridViewDataRowInfo.Tag);
                        sm.status = "Read";
                        MyCache.GetOtherMsgRecord().ReplaceSysMsg(sm);
                        break;
                    default:
                        break;
                }


            }
            catch (Exception ex)
            {
                string ss = ex.Message;
            }
        }

        private void PanelShowLoading_MouseUp(object sender, MouseEventArgs e)
        {
            this.radGridView.ClearSelection();


        }

        /// <summary>
        /// Rows are 51 px tall, so a release below RowCount × 51 px clears the selection; with 3
        /// rows, anything below Y 153 clears it. The context menu state is refreshed afterwards.
        /// </summary>
        private void radGridView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Y > radGridView.RowCount * 51)
            {
                this.radGridView.ClearSelection();
            }
            InitRightMenuState();
        }

        /// <summary>
        /// Opens the detail dialog for the first selected row; a RowIndex above -1 excludes header
        /// clicks. The flow is fetched again from the server by flowId before the modal dialog
        /// opens. The list is reloaded only when the dialog reports a status change.
        /// </summary>
        private void radGridView_CellDoubleClick(object sender, GridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex > -1 && radGridView.SelectedRows.Count > 0)
                {
                    FlowDTO selectedFlow = (FlowDTO)radGridView.SelectedRows[0].DataBoundItem;

                    if (selectedFlow != null)
                    {
                        selectedFlow = GetApprovalFile(selectedFlow);
                        FrmApproveDetail.CIApproveDetail();
                        FrmApproveDetail frmAppDetail = new FrmApproveDetail(selectedFlow);
                        frmAppDetail.ShowDialog();
                        if (frmAppDetail.statusChange)
                        {
                            LoadData(_selType);
                            preValue = 0;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // ErrInfo turns the exception message into display text. When the message is
                // errorFlowNotExist, the list is also reloaded.
                string waringMsg = ErrInfo.GetErrInfo(ex.Message);
                _opreatorDoc.ShowMsgInfo(waringMsg, "Information", false);
                if (ex.Message == "errorFlowNotExist")
                {
                    LoadData(_selType);
                }
            }
        }

        /// <summary>
        /// Returns a new FlowDTO loaded from the server by flowId, replacing the row's bound copy
        /// in the caller.
        /// </summary>
        private FlowDTO GetApprovalFile(FlowDTO flow)
        {
            flow = _opreatorDoc.GetApprovalFileDetail(flow.flowId);
            return flow;
        }

        /// <summary>
        /// Draws the grid border with a light gray top edge and white left, right and bottom edges;
        /// every side is given width 0.
        /// </summary>
        private void radGridView_Paint(object sender, PaintEventArgs e)
        {

            System.Windows.Forms.ControlPaint.DrawBorder(e.Graphics, radGridView.ClientRectangle,
                 System.Drawing.Color.White, 0, System.Windows.Forms.ButtonBorderStyle.Solid,
                 System.Drawing.Color.FromArgb(225, 225, 225), 0, System.Windows.Forms.ButtonBorderStyle.Solid,
                 System.Drawing.Color.White, 0, System.Windows.Forms.ButtonBorderStyle.Solid,
                 System.Drawing.Color.White, 0, System.Windows.Forms.ButtonBorderStyle.Solid);

        }

        /// <summary>
        /// Custom-draws data cells by column name. Selected cells and the filtering row keep the
        /// grid's own styling. Fill, border, colour and image are reset on every call before the
        /// column-specific branch sets them, so values from an earlier row never carry over.
        /// </summary>
        private void radGridView_CellFormatting(object sender, Telerik.WinControls.UI.CellFormattingEventArgs e)
        {
            if (e.CellElement.IsSelected)
            {
                return;
            }

            if (e.CellElement.RowInfo is GridViewFilteringRowInfo)
            {
                return;
            }


            GridDataCellElement element = e.CellElement as GridDataCellElement;
            FlowDTO flow = ((GridViewDataRowInfo)(e.CellElement.RowInfo as GridViewDataRowInfo)).DataBoundItem as FlowDTO;

            if (element != null)
            {
                element.DrawFill = false;
                element.DrawBorder = true;
                element.BorderBoxStyle = BorderBoxStyle.FourBorders;
                element.BorderDrawMode = BorderDrawModes.HorizontalOverVertical;
                element.ZIndex = 2;
                element.ForeColor = MyCache.c3;
                element.Image = null;
                if (element.ColumnInfo.Name == "flowId")
                {
                    // The folder and the file extension together select the icon number.
                    string ext = Path.GetExtension(flow.fileName);
                    // The returned number is used as the icon file name under imgPath. When no
                    // such file exists, the fixed 98.png icon is used. Icons are loaded once.
                    int i = FormHelper.GetImage(flow.folder, ext, false, false, false, false);
                    if (File.Exists(imgPath + i + ".png"))
                    {
                        element.Image = BaseOpreator.GetFileTypeIcon(i);
                    }
                    else
                    {
                        element.Image = BaseOpreator.GetFileTypeIcon(98);
                    }
                    // The icon column shows only the image; its header text is also blank (see
                    // InitGvData).
                    element.Text = "";
                    element.ImageAlignment = System.Drawing.ContentAlignment.MiddleLeft;
                    element.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
                }
                if (element.ColumnInfo.Name == "fileName")
                {
                    element.Text = flow.fileName;
                    element.AutoToolTip = true;
                }
                if (element.ColumnInfo.Name == "status")
                {
                    element.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
                    element.ImageAlignment = System.Drawing.ContentAlignment.MiddleLeft;
                    // GetAppStatus returns no text for status 0, so that state shows only its
                    // image.
                    element.Text = GetAppStatus(flow.status);
                    switch (flow.status)
                    {
                        case 0:
                            element.Image = (Image)Res.button.approve.Approving;
                            break;
                        case 1:
                            element.Image = (Image)Res.button.approve.WatingApprove;
                            element.ForeColor = System.Drawing.Color.FromArgb(51, 102, 255);
                            break;
                        case 2:
                            element.Image = (Image)Res.button.approve.ToNextApprover;
                            element.ForeColor = System.Drawing.Color.FromArgb(255, 204, 51); ;
                            break;
                        case 3:
                            element.Image = (Image)Res.button.approve.Approved;
                            element.ForeColor = System.Drawing.Color.FromArgb(51, 255, 255);
                            break;
                        case 4:
                            element.Image = (Image)Res.button.approve.RejectApprove;
                            element.ForeColor = System.Drawing.Color.Red;
                            break;
                        case 5:
                            element.ForeColor = System.Drawing.Color.FromArgb(217, 217, 217);
                            element.Image = (Image)Res.button.approve.DroppedApprove;
                            break;
                        default:
                            break;
                    }
                }
                if (element.ColumnInfo.Name == "createrName")
                {
                    element.Text = flow.createrName;
                    element.AutoToolTip = true;
                }
                if (element.ColumnInfo.Name == "createTime")
                {
                    // DateHelper converts the stored value to local time, which is shown as
                    // year/month/day with a 24-hour clock.
                    DateTime dd = DateHelper.JavaDateToLocaTime(flow.createTime);
                    element.Text = dd.ToString("yyyy/MM/dd HH:mm:ss");
                }
            }
        }

        /// <summary>
        /// Maps status codes 1 to 5 to localized texts; 0 and any other value give an empty string.
        /// </summary>
        private string GetAppStatus(int status)
        {
            string appStatus = string.Empty;
            switch (status)
            {
                case 1:
                    appStatus = CultureHelper.GetValue("WatingApprovalList");
                    break;
                case 2:
                    appStatus = CultureHelper.GetValue("GoNextApprove");
                    break;
                case 3:
                    appStatus = CultureHelper.GetValue("FinalPassEx");
                    break;
                case 4:
                    appStatus = CultureHelper.GetValue("NoPass");
                    break;
                case 5:
                    appStatus = CultureHelper.GetValue("CancelApprove");
                    break;
                default:
                    break;
            }

            return appStatus;
        }



        #endregion

        #region Right Menu

        /// <summary>
        /// Replaces the menu and item fields set by the field initializers with new instances. Only
        /// Refresh is added to the menu, tagged "Refersh" for CMSItem_Click.
        /// </summary>
        private void InitRightCMSControl()
        {
            mouMenuTool = new ContextMenuStrip();


            MouseEditShare = new PelrafenToolStripMenuItemEx();
            MouseCancelShare = new PelrafenToolStripMenuItemEx();

            MouseRefresh = new PelrafenToolStripMenuItemEx();

            MouseRefresh.Text = CultureHelper.GetValue("Refresh");
            MouseRefresh.Image = (Image)Res.button.normal.navrefresh;
            MouseRefresh.Tag = "Refersh";
            MouseRefresh.Click += new EventHandler(CMSItem_Click);
            mouMenuTool.Items.AddRange(new PelrafenToolStripMenuItemEx[] { MouseRefresh });
        }


        /// <summary>
        /// Ignores items whose IsEnable is false, then dispatches on the item's Tag string, which
        /// must match the tag set in InitRightCMSControl exactly.
        /// </summary>
        private void CMSItem_Click(object sender, EventArgs e)
        {
            PelrafenToolStripMenuItemEx tsmEx = sender as PelrafenToolStripMenuItemEx;
            if (!tsmEx.IsEnable)
            {
                return;
            }
            string itemKey = tsmEx.Tag.ToString();
            switch (itemKey)
            {
                case "Refersh":
                    LoadData(_selType);
                    break;
                default:
                    break;
            }
        }

        #endregion
        #region event
        /// <summary>
        /// Set Control style
        /// </summary>
        private void SetControlStyle()
        {
            // The grid sits one pixel left of the panel and is two pixels wider and one taller, so
            // its side edges fall just outside the panel.
            this.radGridView.Width = panelGridViewList.Width + 2;
            this.radGridView.Height = panelGridViewList.Height + 1;
            Point point = new Point(-1, 0);
            this.radGridView.Location = point;
            const int widthStatus = 120;
            const int widthType = 55;
            const int widthFlow = 150;
            const int widthOptUser = 120;
            // The four fixed columns take 445 px, and fileName gets the control width minus that
            // and 15 more. At the designer width of 668, that is 208 px.
            int otherwidth = widthStatus + widthOptUser + widthFlow + widthType;
            int wExtand = (this.Width - otherwidth - 15);
            // Columns exist only after InitGvData binds the data source, so a resize before then
            // only moves the panels.
            if (this.radGridView.Columns.Count > 0)
            {
                this.radGridView.Columns["flowId"].Width = widthType;
                this.radGridView.Columns["fileName"].Width = wExtand;
                this.radGridView.Columns["status"].Width = widthStatus;
                this.radGridView.Columns["createrName"].Width = widthOptUser;
                this.radGridView.Columns["createTime"].Width = widthFlow;
            }
            this.panelShowLoading.Width = this.radGridView.Width - 20;
            lblShowLoading.Location = new Point(panelShowLoading.Width / 2 - 36, panelShowLoading.Height / 2 - 10);
            this.picShowLoading.Location = new Point(panelShowLoading.Width / 2 - 16, panelShowLoading.Height / 2 - 16);
            // The loading strip covers the bottom 51 px of the grid, the height of one row.
            panelShowLoading.Location = new Point(0, this.radGridView.Height - 51);
            laShowInfo.Location = new Point(panelGridViewList.Width / 2 - 50, panelGridViewList.Height / 2 - 50);
        }

        public override void LoadData()
        {
            LoadData(_selType);
        }
        /// <summary>
        /// Restarts the view from page one. It resets the page index, the last-page flag and the
        /// saved scroll value, and empties flowList and the grid rows. It then runs
        /// LoadApprovedList inside the waiting-bar helper and binds the result with InitGvData on
        /// the UI thread.
        /// </summary>
        public void LoadData(AllViewType selType)
        {


            _selType = selType;

            _pageIndex = 0;
            _isLastPage = false;
            preValue = 0;
            // Events are off during Clear, and a single ResetBindings tells the grid the list is
            // empty.
            flowList.RaiseListChangedEvents = false;
            flowList.Clear();
            flowList.RaiseListChangedEvents = true;
            flowList.ResetBindings();
            radGridView.Rows.Clear();
            radGridView.TableElement.VScrollBar.Value = 0;
            AsyncExcuteHelper.AsyncExcuteWithSetWaitingBar(this, () =>
                {
                    LoadApprovedList();
                    if (this.InvokeRequired)
                    {
                        this.BeginInvoke((MethodInvoker)(() =>
                        {
                            InitGvData();
                        }));
                    }
                    else
                    {
                        InitGvData();
                    }

                }, false, true, false);
        }

        /// <summary>
        /// Binds flowList to the grid and sets up its columns. Only flowId, fileName, status,
        /// createrName and createTime stay visible, each with a localized header except the blank
        /// icon column, and no column can be resized or reordered. The flowId column is named
        /// explicitly because formatting and sizing look columns up by name. Widths are applied
        /// last through SetControlStyle, after which the helper is called again with no action.
        /// </summary>
        private void InitGvData()
        {
            radGridView.DataSource = flowList;
            foreach (GridViewDataColumn item in this.radGridView.Columns)
            {
                item.HeaderTextAlignment = ContentAlignment.MiddleLeft;
                item.TextAlignment = ContentAlignment.MiddleLeft;
                if (item.FieldName == "flowId")
                {
                    item.Name = "flowId";
                    item.HeaderText = "";
                }
                else if (item.FieldName == "fileName")
                {
                    item.HeaderText = CultureHelper.GetValue("FileName");
                }
                else if (item.FieldName == "status")
                {
                    item.HeaderText = CultureHelper.GetValue("Status");
                }
                else if (item.FieldName == "createrName")
                {
                    item.HeaderText = CultureHelper.GetValue("Applicant");
                }
                else if (item.FieldName == "createTime")
                {
                    item.HeaderText = CultureHelper.GetValue("ApplicationDate");
                }
                else
                {
                    item.IsVisible = false;
                }
                item.AllowResize = false;
                item.AllowReorder = false;
            }
            SetControlStyle();
            AsyncExcuteHelper.AsyncExcuteWithSetWaitingBar(this, null, false, false, true);
        }

        /// <summary>
        /// Recomputes column widths and panel positions on every size change.
        /// </summary>
        private void UCSizeChanged(object sender, EventArgs e)
        {
            SetControlStyle();
        }
        /// <summary>
        /// Runs after each mouse release on the grid and leaves the Refresh item enabled.
        /// </summary>
        private void InitRightMenuState()
        {

            MouseRefresh.IsEnable = true;
        }

        #endregion
        /// <summary>
        /// Disposes the designer container, which owns imageList1.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer setup that loads imageList1 from the resources, gives each image a file-name
        /// key, and sets the control's base size, colour and margins.
        /// </summary>
        private void InitializeComponent()
        {

            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GvApprovedDoc));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "1.png");
            this.imageList1.Images.SetKeyName(1, "3.png");
            this.imageList1.Images.SetKeyName(2, "5.png");
            this.imageList1.Images.SetKeyName(3, "7.png");
            this.imageList1.Images.SetKeyName(4, "9.png");
            this.imageList1.Images.SetKeyName(5, "11.png");
            this.imageList1.Images.SetKeyName(6, "13.png");
            this.imageList1.Images.SetKeyName(7, "15.png");
            this.imageList1.Images.SetKeyName(8, "17.png");
            this.imageList1.Images.SetKeyName(9, "19.png");
            this.imageList1.Images.SetKeyName(10, "21.png");
            this.imageList1.Images.SetKeyName(11, "23.png");
            this.imageList1.Images.SetKeyName(12, "25.png");
            this.imageList1.Images.SetKeyName(13, "27.png");
            this.imageList1.Images.SetKeyName(14, "29.png");
            this.imageList1.Images.SetKeyName(15, "31.png");
            this.imageList1.Images.SetKeyName(16, "33.png");
            this.imageList1.Images.SetKeyName(17, "35.png");
            this.imageList1.Images.SetKeyName(18, "37.png");
            this.imageList1.Images.SetKeyName(19, "39.png");
            this.imageList1.Images.SetKeyName(20, "41.png");
            this.imageList1.Images.SetKeyName(21, "43.png");
            this.imageList1.Images.SetKeyName(22, "45.png");
            this.imageList1.Images.SetKeyName(23, "47.png");
            this.imageList1.Images.SetKeyName(24, "49.png");
            this.imageList1.Images.SetKeyName(25, "51.png");
            this.imageList1.Images.SetKeyName(26, "53.png");
            this.imageList1.Images.SetKeyName(27, "55.png");
            this.imageList1.Images.SetKeyName(28, "57.png");
            this.imageList1.Images.SetKeyName(29, "59.png");
            this.imageList1.Images.SetKeyName(30, "61.png");
            this.imageList1.Images.SetKeyName(31, "63.png");
            this.imageList1.Images.SetKeyName(32, "65.png");
            this.imageList1.Images.SetKeyName(33, "67.png");
            this.imageList1.Images.SetKeyName(34, "69.png");
            this.imageList1.Images.SetKeyName(35, "98.png");
            this.imageList1.Images.SetKeyName(36, "99.png");
            this.imageList1.Images.SetKeyName(37, "100.png");
            this.imageList1.Images.SetKeyName(38, "998.png");
            this.imageList1.Images.SetKeyName(39, "999.png");
            // 
            // GvApprovedDoc
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "GvApprovedDoc";
            this.Size = new System.Drawing.Size(668, 400);
            this.ResumeLayout(false);

        }
    }
}
