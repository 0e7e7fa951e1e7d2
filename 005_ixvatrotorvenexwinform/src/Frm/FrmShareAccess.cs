/*
 * Shows the people a file is shared with in a Telerik grid, lets the user add people from a picker
 * dialog, remove selected rows and switch each row between full and preview access, then sends the
 * result when Confirm is pressed. _groupUserList is the shared working list: the ShareDto setter,
 * the add and remove buttons and cell edits all change it, and LoadData rebuilds the grid from it,
 * tagging each row with its entity. Each constructor builds the controls and then the grid columns
 * before any data arrives. On Load the share info is fetched and assigned to ShareDto, which
 * merges it into the list. Confirm compares ShareDto's users with the working list to work out
 * which users to add and which to remove.
 */
using ixvatro.component;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.presentation;
using ixvatro.torvenex.repository;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.component.Contorl.CustomControl;
using ixvatro.torvenex.winform.component.Contorl.UserContorl;
using ixvatro.torvenex.winform.component.skin;
using ixvatro.torvenex.winform.core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ixvatro.torvenex.domain.model.param;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using ixvatro.torvenex.domain.model.status;

namespace ixvatro.torvenex.winform.Frm
{
    public class FrmShareAccess : RadSkinMain
    {
        private PelrafenLabel lblTile = new PelrafenLabel();
        PelrafenPanel panelHeader = new PelrafenPanel();
        PelrafenPanel panelMain = new PelrafenPanel();
        PelrafenPanel panelHeaderOperationBtn = new PelrafenPanel();
        PelrafenPanel panelBottomConfirmBtn = new PelrafenPanel();
        PelrafenOpreationButton btnConfirmSharePerson = new PelrafenOpreationButton();
        PelrafenOpreationButton btnCancelSharePerson = new PelrafenOpreationButton();
        PelrafenHeaderOperationButton btnAddSharePerson;
        PelrafenHeaderOperationButton btnRemoveSharePerson;
        WinMenu winMenu = new WinMenu(WindowName.AccessWindow);
        RadGridView gvSharePersonList = new RadGridView();
        GridViewImageColumn imgColumn = new GridViewImageColumn();
        GridViewTextBoxColumn UserNameSColumn = new GridViewTextBoxColumn();
        GridViewTextBoxColumn DeptNameColumn = new GridViewTextBoxColumn();
        GridViewTextBoxColumn JobTitleColumn = new GridViewTextBoxColumn();
        /// <summary>
        /// Its cells hold one of the two localized strings in comboItems.
        /// GvSharePersonList_CellEndEdit maps the chosen text back to a ShareOperationType by
        /// comparing it with the AllAccess text.
        /// </summary>
        GridViewComboBoxColumn AccessColumn = new GridViewComboBoxColumn();

        /// <summary>
        /// This one operator instance serves every backend call in the form: file info, share info,
        /// editing the share and message boxes.
        /// </summary>
        private BaseOpreator _baseOpreator = BaseOpreator.CIOpreatorFLogic();

        public event PelrafenDelegate.NotifyListViewRefreshHandler NotifyGvDocInfoRefreshEvent;

        private long _fileId;//文件ID
        /// <summary>
        /// Holds the share as last assigned. Its users are the baseline that Confirm compares
        /// against the working list to find removed users.
        /// </summary>
        private ShareDTO _shareDto;//原属性对象
        /// <summary>
        /// 刷新标志
        /// </summary>
        public bool IsRefresh { get; set; }

        /// <summary>
        /// Set only by the first constructor and closed in FrmShareAccess_FormClosing. It stays
        /// null in edit mode.
        /// </summary>
        private Form _selPersonFrm;
        /// <summary>
        /// Set only by the edit constructor. It changes how LoadData turns a stored operation into
        /// the Access cell text.
        /// </summary>
        private bool _isEdit;
        /// <summary>
        /// Passed to GetFileInfo on Confirm. It stays 0 when the first constructor is used.
        /// </summary>
        private long _shareId;
        /// <summary>
        /// The working list of share entries. LoadData replaces this reference with its argument,
        /// and every call in the form passes this same list back in.
        /// </summary>
        private List<GroupUserEntity> _groupUserList = new List<GroupUserEntity>();
        /// <summary>
        /// Access
        /// </summary>
        private string[] comboItems = new string[] { CultureHelper.GetValue("AllAccess"), CultureHelper.GetValue("PreviewAccess") };
        private Telerik.WinControls.Themes.Office2013LightTheme office2013LightTheme1 = new Telerik.WinControls.Themes.Office2013LightTheme();

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// These are the standard Win32 hit-test results that WndProc compares and substitutes.
        /// </summary>
        private const int HTCLIENT = 1;
        private const int HTCAPTION = 2;

        /// <summary>
        /// 加载共享信息
        /// </summary>
        public ShareDTO ShareDto
        {
            get
            {
                return _shareDto;
            }
            set
            {
                this._shareDto = value;
                // The merge runs only when the DTO is non-null and has at least one user.
                // Assigning null or a DTO with no users still redraws the grid from the existing
                // working list.
                if (ShareDto != null && ShareDto.users.Count > 0)
                {
                    // Each user not yet listed is appended to _groupUserList. A null name falls back to userName,
                    // and an empty department shows the localized "UnDefineGroupPre" text.
                    foreach (ShareUserDTO shareUserDto in ShareDto.users)
                    {
                        GroupUserEntity group = new GroupUserEntity()
                        {
                            userId = shareUserDto.userId,
                            name = shareUserDto.name == null ? shareUserDto.userName : shareUserDto.name,
                            jobTitle = shareUserDto.jobTitle,
                            deptName = string.IsNullOrEmpty(shareUserDto.deptName) ? CultureHelper.GetValue("UnDefineGroupPre") : shareUserDto.deptName,
                            operation = shareUserDto.operation
                        };
                        // Matching is by userId, and an existing entry wins. The first constructor
                        // assigns the DTO and Load assigns it again, so the second pass adds
                        // nothing and keeps any access already changed in the grid.
                        if (_groupUserList.Find(o => { return o.userId == group.userId; }) == null)
                        {
                            _groupUserList.Add(group);
                        }
                    }
                }
                // Load makes this assignment inside the action passed to
                // AsyncExcuteWithWaitingBar. If that runs off the UI thread, the grid rebuild is
                // posted back with BeginInvoke, because the grid must be touched from the thread
                // that created it.
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        LoadData(_groupUserList);
                    }));
                    return;
                }
                LoadData(_groupUserList);
            }
        }

        /// <summary>
        /// 分享Access
        /// </summary>
        /// <param name="fileId">文件ID</param>
        /// <param name="shareDto">共享对象</param>
        /// <param name="frm">添加人员对话框</param>
        public FrmShareAccess(long fileId, ShareDTO shareDto, Form frm)
        {
            _fileId = fileId;
            _selPersonFrm = frm;
            // Order matters. InitializeComponent sets form properties and hooks Load, InitControl
            // builds the panels and grid, and InitGvControl adds the named columns that LoadData
            // writes into, so the ShareDto assignment has to come last.
            InitializeComponent();
            InitControl();
            InitGvControl();
            // Set after InitGvControl, once the grid columns exist.
            ShareDto = shareDto;
            this.FormClosing += FrmShareAccess_FormClosing;
        }

        /// <summary>
        /// 编辑分享Access
        /// </summary>
        /// <param name="fileId">文件ID</param>
        /// <param name="shareId">共享对象ID</param>
        public FrmShareAccess(long fileId, long shareId)
        {
            // No initial share is given here, so the grid stays empty until FrmShareAccess_Load
            // fetches the share and assigns it to ShareDto.
            InitializeComponent();
            InitControl();
            InitGvControl();
            this._shareId = shareId;
            _isEdit = true;
            _fileId = fileId;
            this.FormClosing += FrmShareAccess_FormClosing;
        }

        /// <summary>
        /// 窗口关闭前事件，关闭选择人窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmShareAccess_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The null check matters because the edit constructor never sets _selPersonFrm.
            if (_selPersonFrm != null)
            {
                _selPersonFrm.Close();
            }
        }

        private void InitControl()
        {
            // Layout is suspended while the controls are configured and added, and ResumeLayout at
            // the end applies docking once.
            this.SuspendLayout();
            // InitControl runs after InitializeComponent, so this 600x400 size replaces the
            // ClientSize set there.
            this.Size = new Size(600, 400);
            this.BackColor = MyCache.SystemThemeColor;
            this.Padding = new Padding(1);
            //头部分
            panelHeader.Dock = DockStyle.Top;
            panelHeader.Height = 30;
            panelHeader.MouseDown += HeaderPanel_Move;//顶部可移动
            panelHeader.Padding = new Padding(8);

            lblTile.Location = new Point(0, 5);
            lblTile.Font = MyCache.font13;
            lblTile.Text = "    " + CultureHelper.GetValue("MyShareList");
            lblTile.ForeColor = Color.White;
            lblTile.ImageAlign = ContentAlignment.TopLeft;
            // At x=565 the menu sits near the right edge of the 600-pixel-wide form.
            winMenu.Location = new Point(565, 0);

            panelHeader.Controls.Add(lblTile);
            panelHeader.Controls.Add(winMenu);

            //内容容器
            panelMain.Dock = DockStyle.Fill;

            //头部操作
            panelHeaderOperationBtn.BackColor = Color.White;
            panelHeaderOperationBtn.Height = 42;
            panelHeaderOperationBtn.Dock = DockStyle.Top;
            btnAddSharePerson = new PelrafenHeaderOperationButton(CultureHelper.GetValue("AddSharePerson"));
            btnRemoveSharePerson = new PelrafenHeaderOperationButton(CultureHelper.GetValue("RemoveSharePerson"));
            btnAddSharePerson.Name = "btnAddSharePerson";
            btnAddSharePerson.Size = new Size(102, 28);
            btnAddSharePerson.Location = new Point(25, 8);
            btnAddSharePerson.Click += new EventHandler(BtnAddSharePerson_Click);
            btnAddSharePerson.IsEnable = true;
            btnRemoveSharePerson.Name = "btnRemoveSharePerson";
            btnRemoveSharePerson.Size = new Size(102, 28);
            btnRemoveSharePerson.Location = new Point(138, 8);
            btnRemoveSharePerson.Click += new EventHandler(BtnRemoveSharePerson_Click);
            btnRemoveSharePerson.IsEnable = true;
            panelHeaderOperationBtn.Controls.Add(btnAddSharePerson);
            panelHeaderOperationBtn.Controls.Add(btnRemoveSharePerson);

            //内容
            gvSharePersonList.Dock = DockStyle.Fill;
            gvSharePersonList.Resize += new EventHandler(gvSharePersonList_Resize);
            gvSharePersonList.HorizontalScrollState = ScrollState.AlwaysHide;

            //底部按钮
            panelBottomConfirmBtn.Dock = DockStyle.Bottom;
            panelBottomConfirmBtn.Height = 42;
            panelBottomConfirmBtn.BackColor = Color.White;
            btnConfirmSharePerson.Font = MyCache.font12;
            btnConfirmSharePerson.Text = CultureHelper.GetValue("Confirm");
            btnConfirmSharePerson.Name = "btnConfirmSharePerson";
            btnConfirmSharePerson.Size = new Size(68, 24);
            btnConfirmSharePerson.Location = new Point(508, 5);
            btnConfirmSharePerson.BackColor = MyCache.SystemThemeColor;
            btnConfirmSharePerson.FlatAppearance.BorderColor = MyCache.SystemThemeColor;
            btnConfirmSharePerson.FlatStyle = FlatStyle.Flat;
            btnConfirmSharePerson.ForeColor = Color.White;
            btnConfirmSharePerson.Click += new EventHandler(BtnConfirmSharePerson_Click);
            // The Cancel button is hidden and placed at the same spot as Confirm, so only Confirm
            // shows in the bottom panel.
            btnCancelSharePerson.Visible = false;
            btnCancelSharePerson.Text = CultureHelper.GetValue("Cancel");
            btnCancelSharePerson.Size = new Size(68, 24);
            btnCancelSharePerson.Location = new Point(508, 5);
            btnCancelSharePerson.FlatAppearance.BorderColor = MyCache.SystemThemeColor;
            btnCancelSharePerson.FlatStyle = FlatStyle.Flat;
            btnCancelSharePerson.ForeColor = MyCache.SystemThemeColor;
            btnCancelSharePerson.Click += new EventHandler(BtnCancelSharePerson_Click);
            string language = CultureHelper.lang;
            // English labels are longer, so both buttons are widened and Remove moves right. Add
            // then spans x=25 to 155 and Remove starts at 162, leaving a 7-pixel gap. With the
            // default sizes Add ends at 127 and Remove starts at 138.
            if (language == "en-us")
            {
                this.btnAddSharePerson.Size = new Size(130, 28);
                this.btnRemoveSharePerson.Size = new Size(165, 28);
                this.btnRemoveSharePerson.Location = new Point(162,8);
            }
            panelBottomConfirmBtn.Controls.Add(btnConfirmSharePerson);
            panelBottomConfirmBtn.Controls.Add(btnCancelSharePerson);


            // Docking is laid out in reverse z-order. Adding the Fill grid first puts it at index
            // 0, so the bottom and top panels claim their 42-pixel bands first and the grid takes
            // the space between them.
            panelMain.Controls.Add(gvSharePersonList);//最后添加Fill的控件
            panelMain.Controls.Add(panelBottomConfirmBtn);
            panelMain.Controls.Add(panelHeaderOperationBtn);

            this.Controls.Add(panelMain);
            // The same rule applies here: the header, added last, takes the top 30 pixels before
            // panelMain fills the rest.
            this.Controls.Add(panelHeader);
            this.ResumeLayout();
        }

        /// <summary>
        /// 确认共享
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnConfirmSharePerson_Click(object sender, EventArgs e)
        {
            try
            {
                List<long> removeUser = new List<long>();
                ShareUserParam userParam = null;//添加对象
                List<ShareUserParam> users = new List<ShareUserParam>();//添加对象集合
                ShareDTO share = null;
                // Work runs only if there is a baseline user or a working entry. If every user of
                // a 3-user share was removed, the working list is empty but the baseline still has
                // 3 users, so the request goes out with no users and 3 removals.
                if ((ShareDto != null && ShareDto.users.Count > 0) || _groupUserList.Count > 0)
                {
                    AsyncExcuteHelper.AsyncExcuteWithWaitingBar(this, () =>
                     {
                         // The file info supplies IsFolder for EditShareInfo. For a new share
                         // _shareId is still 0 here.
                         var file = _baseOpreator.GetFileInfo(_fileId, FileEntityType.FILE, _shareId);//获取文件信息

                         // Every working entry is sent with its current operation, including
                         // entries that were already shared, so access changes reach the server.
                         foreach (GroupUserEntity group in _groupUserList)
                         {
                             userParam = new ShareUserParam();
                             userParam.userId = group.userId;
                             userParam.operation = group.operation;
                             users.Add(userParam);
                         }

                         if (ShareDto != null && ShareDto.users != null)
                         {
                             // A baseline user whose userId is missing from the working list is
                             // queued for removal. For baseline {1,2,3} and working {2,4}, users
                             // becomes [2,4] and removeUser becomes [1,3].
                             foreach (ShareUserDTO shareDto in ShareDto.users)
                             {
                                 bool isExit = false;
                                 foreach (GroupUserEntity userEntity in _groupUserList)
                                 {
                                     if (shareDto.userId == userEntity.userId)
                                     {
                                         isExit = true;
                                         break;
                                     }
                                 }
                                 if (!isExit)
                                 {
                                     removeUser.Add(shareDto.userId);
                                 }
                             }
                         }
                         //只存在人员信息分享
                         share = _baseOpreator.EditShareInfo(_fileId, file.IsFolder, 0, users, removeUser);
                     }, true);
                    // share is assigned inside the action and checked after the helper call
                    // returns. A null result skips the message and leaves IsRefresh unchanged.
                    if (share != null)
                    {
                        //如果有修改分享操作提示提示为分享成功
                        if (share.users != null)
                        {
                            _baseOpreator.ShowMsgInfo("ShareSucceed", "Information", true);
                        }
                        IsRefresh = true;
                    }
                }
                // The form closes whether or not anything was sent. It stays open only when an
                // exception reaches the catch block.
                this.Close();
            }
            catch (Exception ex)
            {
                // The full stack trace goes to the log, and the user sees the text ErrInfo maps
                // from the exception message.
                LogHelper.WriterLog(LogHelper.LogType.Error, "FrmShareAccess_BtnConfirmSharePerson_Click", ex.Message + ex.StackTrace);
                string msgInfo = ErrInfo.GetErrInfo(ex.Message);
                _baseOpreator.ShowMsgInfo(msgInfo, "Information", false);
            }
        }

        /// <summary>
        /// 取消共享
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCancelSharePerson_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 移除分享对象
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnRemoveSharePerson_Click(object sender, EventArgs e)
        {
            // Each row's Tag is the entity LoadData took from the working list, so Remove finds
            // that same object. The grid is then rebuilt from what is left.
            if (gvSharePersonList.SelectedRows.Count > 0)
            {
                foreach (GridViewRowInfo rowInfo in gvSharePersonList.SelectedRows)
                {
                    GroupUserEntity group = (rowInfo.Tag as GroupUserEntity);
                    _groupUserList.Remove(group);
                }
                LoadData(_groupUserList);
            }
        }

        /// <summary>
        /// 增加人员
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAddSharePerson_Click(object sender, EventArgs e)
        {
            EditShare(_fileId);
        }

        /// <summary>
        /// 增加成员
        /// </summary>
        /// <param name="fileId"></param>
        private void EditShare(long fileId)
        {
            //获取成员
            FrmSelectPersonnelss frm = new FrmSelectPersonnelss();
            // The picker is modal, and its groupUserList is read only when it closes with OK.
            frm.ShowDialog();
            if (frm.DialogResult == DialogResult.OK)
            {
                foreach (GroupUserEntity tmpUsers in frm.groupUserList)
                {
                    // Matching is by userId, so re-picking someone already listed keeps the
                    // existing entry and its access setting.
                    if (_groupUserList.Find(o => { return o.userId == tmpUsers.userId; }) == null)
                    {
                        _groupUserList.Add(tmpUsers);
                    }
                }
                LoadData(_groupUserList);
            }
        }

        /// <summary>
        /// 初始化表格控件
        /// </summary>
        private void InitGvControl()
        {
            // Grouping, sorting, row add and delete, and the context menus are switched off.
            // MultiSelect is on so Remove can take several rows at once.
            this.gvSharePersonList.MasterTemplate.AutoExpandGroups = true;
            this.gvSharePersonList.ShowRowHeaderColumn = false;
            this.gvSharePersonList.ShowGroupedColumns = false;
            this.gvSharePersonList.EnableGrouping = false;
            this.gvSharePersonList.AllowDeleteRow = false;
            this.gvSharePersonList.AllowAddNewRow = false;
            this.gvSharePersonList.TableElement.RowHeight = 51;
            this.gvSharePersonList.AllowCellContextMenu = false;
            this.gvSharePersonList.MultiSelect = true;
            this.gvSharePersonList.AllowColumnHeaderContextMenu = false;
            this.gvSharePersonList.EnableCustomSorting = false;
            this.gvSharePersonList.EnableSorting = false;

            this.gvSharePersonList.ThemeName = "Office2013Light";
            Font grvMemberListFont = new Font("微软雅黑", 12, GraphicsUnit.Pixel);
            gvSharePersonList.Font = grvMemberListFont;
            gvSharePersonList.ForeColor = Color.FromArgb(102, 102, 102);
            gvSharePersonList.CellFormatting += GvSharePersonList_CellFormatting;
            gvSharePersonList.CellEndEdit += GvSharePersonList_CellEndEdit;
            imgColumn.FieldName = "img";
            this.imgColumn.Name = "img";
            this.imgColumn.HeaderText = "";
            imgColumn.ReadOnly = true;
            imgColumn.AutoEllipsis = true;
            imgColumn.Width = 10;
            imgColumn.TextAlignment = ContentAlignment.MiddleCenter;
            this.gvSharePersonList.Columns.Add(this.imgColumn);

            UserNameSColumn.FieldName = "SharePersonName";
            UserNameSColumn.Name = "SharePersonName";
            UserNameSColumn.HeaderText = CultureHelper.GetValue("SharePersonName");
            UserNameSColumn.ReadOnly = true;
            UserNameSColumn.AutoEllipsis = true;
            // These widths come from the grid's Width before layout has run. SetControlStyle
            // recomputes them on every resize and after every LoadData.
            UserNameSColumn.Width = Convert.ToInt32(gvSharePersonList.Width * 0.2);
            UserNameSColumn.TextAlignment = ContentAlignment.MiddleLeft;
            this.gvSharePersonList.Columns.Add(this.UserNameSColumn);

            DeptNameColumn.FieldName = "DeptName";
            DeptNameColumn.Name = "DeptName";
            DeptNameColumn.HeaderText = CultureHelper.GetValue("DeptName");
            DeptNameColumn.ReadOnly = true;
            DeptNameColumn.AutoEllipsis = true;
            DeptNameColumn.Width = Convert.ToInt32(gvSharePersonList.Width * 0.25);
            DeptNameColumn.TextAlignment = ContentAlignment.MiddleLeft;
            // The column is hidden, but LoadData still fills it. SetControlStyle leaves its width
            // as set here.
            DeptNameColumn.IsVisible = false;
            this.gvSharePersonList.Columns.Add(this.DeptNameColumn);

            JobTitleColumn.FieldName = "JobTitle";
            JobTitleColumn.Name = "JobTitle";
            JobTitleColumn.HeaderText = CultureHelper.GetValue("JobTitle");
            JobTitleColumn.ReadOnly = true;
            JobTitleColumn.AutoEllipsis = true;
            JobTitleColumn.Width = Convert.ToInt32(gvSharePersonList.Width * 0.4);
            JobTitleColumn.TextAlignment = ContentAlignment.MiddleLeft;
            this.gvSharePersonList.Columns.Add(this.JobTitleColumn);


            AccessColumn.FieldName = "Access";
            AccessColumn.HeaderText = CultureHelper.GetValue("Access");
            AccessColumn.Name = "Access";
            this.AccessColumn.DataSource = comboItems;
            AccessColumn.Width = Convert.ToInt32(gvSharePersonList.Width * 0.3);
            AccessColumn.TextAlignment = ContentAlignment.MiddleLeft;
            this.gvSharePersonList.Columns.Add(this.AccessColumn);

            GridViewImageColumn deleted = new GridViewImageColumn()
            {
                IsVisible = false,
                FieldName = "Deleted",
                Name = "Deleted",
                HeaderText = "",
                Width = Convert.ToInt32(gvSharePersonList.Width * 0.07),
                TextAlignment = ContentAlignment.MiddleLeft,
                HeaderTextAlignment = ContentAlignment.MiddleLeft,
            };
            this.gvSharePersonList.Columns.Add(deleted);
        }

        /// <summary>
        /// 改变行值事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GvSharePersonList_CellEndEdit(object sender, GridViewCellEventArgs e)
        {
            if (e.Row is GridViewDataRowInfo)
            {
                GroupUserEntity group = (e.Row.Tag as GroupUserEntity);
                // Any text other than the AllAccess string, such as the PreviewAccess string, is
                // stored as PREVIEW. The row's Tag locates the same entity in the working list.
                _groupUserList[_groupUserList.IndexOf(group)].operation = e.Row.Cells["Access"].Value.ToString() == CultureHelper.GetValue("AllAccess") ? ShareOperationType.EDIT : ShareOperationType.PREVIEW;
            }
        }

        private void gvSharePersonList_Resize(object sender, EventArgs e)
        {
            SetControlStyle();
        }

        /// <summary>
        /// 设置表格控件样式
        /// </summary>
        private void SetControlStyle()
        {
            // The four widths add up to 98.3% of the grid width. For a 598-pixel grid (a 600-pixel
            // form minus 1-pixel padding on each side) they round to 26, 191, 191 and 179.
            this.imgColumn.Width = Convert.ToInt32(this.gvSharePersonList.Width * 0.043);
            this.UserNameSColumn.Width = Convert.ToInt32(this.gvSharePersonList.Width * 0.32);
            this.JobTitleColumn.Width = Convert.ToInt32(this.gvSharePersonList.Width * 0.32);
            this.AccessColumn.Width = Convert.ToInt32(this.gvSharePersonList.Width * 0.30);
        }

        /// <summary>
        /// 表格控件加载数据
        /// </summary>
        public void LoadData(List<GroupUserEntity> groupUserList)
        {
            // Callers pass _groupUserList itself, so this assignment normally leaves the reference
            // unchanged.
            this._groupUserList = groupUserList;
            int rowIndex = 0;
            // The rows are cleared and rebuilt in list order. rowIndex tracks the row that AddNew
            // just appended.
            gvSharePersonList.Rows.Clear();
            foreach (GroupUserEntity user in groupUserList)
            {
                gvSharePersonList.Rows.AddNew();
                // A row shows the name, or the account when the name is null or empty.
                gvSharePersonList.Rows[rowIndex].Cells["SharePersonName"].Value = String.IsNullOrEmpty(user.name) ? user.account : user.name;
                gvSharePersonList.Rows[rowIndex].Cells["DeptName"].Value = user.deptName;
                gvSharePersonList.Rows[rowIndex].Cells["JobTitle"].Value = user.jobTitle;
                // In edit mode the stored operation is shown. A new share shows full access for
                // every row unless its entry is set to preview.
                if (_isEdit)
                {
                    // Only the cell text is set here. The entity's operation changes only in
                    // CellEndEdit, and Confirm sends the entity's value, not the text shown.
                    gvSharePersonList.Rows[rowIndex].Cells["Access"].Value = user.operation == ShareOperationType.EDIT ? CultureHelper.GetValue("AllAccess") : CultureHelper.GetValue("PreviewAccess");
                }
                else
                {
                    gvSharePersonList.Rows[rowIndex].Cells["Access"].Value = user.operation == ShareOperationType.PREVIEW ? CultureHelper.GetValue("PreviewAccess") : CultureHelper.GetValue("AllAccess");
                }
                // The Tag links the row to its entity for removal and access edits.
                gvSharePersonList.Rows[rowIndex].Tag = user;
                rowIndex++;
            }
            SetControlStyle();
        }

        /// <summary>
        /// 格式化行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GvSharePersonList_CellFormatting(object sender, CellFormattingEventArgs e)
        {
            //Row单击单元格时不设置Border
            if (e.CellElement.IsSelected)
            {
                return;
            }
            //过滤器行不设置
            if (e.CellElement.RowInfo is GridViewFilteringRowInfo)
            {
                return;
            }
            // Data cells that are neither selected nor in the filtering row lose their fill and
            // get a border on all four sides. Selected cells keep the default look.
            GridDataCellElement element = e.CellElement as GridDataCellElement;
            if (element != null)
            {
                element.DrawFill = false;
                element.DrawBorder = true;
                element.BorderBoxStyle = BorderBoxStyle.FourBorders;
                element.BorderDrawMode = default(BorderDrawModes);
            }
        }

        //重写windows消息处理函数  
        protected override void WndProc(ref Message m)
        {
            // The first case runs default processing, then reports any client-area hit as a
            // caption hit. Pressing anywhere inside the form then drags it as the title bar would.
            switch (m.Msg)
            {
                case 0x0084:
                    DefWndProc(ref m);
                    if (m.Result.ToInt32() == HTCLIENT) //鼠标指针在客户区内
                    {
                        m.Result = new IntPtr(HTCAPTION); //使系统认为鼠标在标题栏上
                    }
                    return;
                case 0x00A3://屏蔽标题栏双击
                    return;
                default:
                    break;
            }
            base.WndProc(ref m);
        }



        /// <summary>
        /// 窗口加载时触发的方法，用来设置样式等属性及方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmShareAccess_Load(object sender, EventArgs e)
        {
            // The fetched share goes through the ShareDto setter, which merges it into the working
            // list and redraws. In edit mode this is the only source of rows.
            AsyncExcuteHelper.AsyncExcuteWithWaitingBar(this, () =>
            {
                ShareDto = _baseOpreator.GetShareInfo(_fileId, DtoConverter.ToFileType(FileEntityType.FILE));
            }, true);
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
        /// This sets the form's basic properties and hooks Load. The ClientSize set here is later
        /// replaced by the Size set in InitControl.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(731, 457);
            this.Name = "FrmShareAccess";
            this.RootElement.ApplyShapeToControl = true;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FrmShareAccess";
            this.Load += new System.EventHandler(this.FrmShareAccess_Load);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
