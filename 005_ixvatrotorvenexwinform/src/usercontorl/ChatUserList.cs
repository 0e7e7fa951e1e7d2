/*
 * Shows the chat contact panel: four stacked Telerik grids for the department/user tree,
 * name-search results, recent chat partners and discussion groups, of which HideGridView leaves at
 * most one visible. The tree is built from locally cached departments and users once the
 * cache-loading flag clears, polled by a 100 ms timer, and is bound through a self-referencing
 * LocaDbKeyID-to-ParentID relation. Refresh menu items run a BackgroundWorker that refetches
 * organisation or group data in DoWork and rebinds the matching grid in RunWorkerCompleted, while
 * a waiting spinner covers the control. Double-click or Enter opens the reused chat form or the
 * profile form, and the group menu creates, edits, quits or dismisses groups and cleans the local
 * records. Pushed online-status changes repaint a user's avatar in the current grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ixvatro.component;
using ixvatro.torvenex.winform.core;
using System.Management;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.domain.model.dto;
using Telerik.WinControls.UI;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.Frm;

namespace ixvatro.torvenex.winform.usercontorl
{
    public partial class ChatUserList : UserControl
    {
        /// <summary>
        /// Tag written as the module argument in the error logs of the user-list paths.
        /// </summary>
        private static string _ModuleName = "ChatUserList";
        /// <summary>
        /// Static, so every ChatUserList instance shares this department/user table.
        /// LoadUserListData replaces it with a fresh table on each load, and FindUserRow and
        /// OrgUserList read whichever table is current.
        /// </summary>
        private static DataTable dataSource = null;
        /// <summary>
        /// Static and built lazily by CreateDiscussionGroupSource on its first call. LoadGroupList
        /// clears and refills it, so it must exist before any group reload.
        /// </summary>
        private static DataTable dataGroupSource = null;
        /// <summary>
        /// Polls every 100 ms (interval set in OnLoad) until the cache-loading flag clears, then
        /// loads the tree and stops itself.
        /// </summary>
        private Timer _LoadUserListTimer = new Timer();
        private Timer _UpdatedUserListTimer = new Timer();

        /// <summary>
        /// Static helper shared by all instances, used for user lookup, message boxes, file paging
        /// and the organisation refresh.
        /// </summary>
        private static BaseOpreator _opreatorDoc = BaseOpreator.CIOpreatorFLogic();

        /// <summary>
        /// Background colour for all four grids and the back colour passed when user avatars are
        /// drawn.
        /// </summary>
        private Color userListColor = Color.FromArgb(255,255,255);

        /// <summary>
        /// Both arrays are refreshed by LoadUserListData. userList is also the contact set that
        /// RecodeUserList joins message records against, so history stays empty until the first
        /// tree load has run.
        /// </summary>
        private DeptDTO[] deptList;
        private UserNewDTO[] userList;
        /// <summary>
        /// Mirrors the local discussion-group store after LoadGroupList. Quitting or dismissing a
        /// group removes the matching entry.
        /// </summary>
        private List<GroupEntity> groupList = new List<GroupEntity>();
        /// <summary>
        /// Server calls for dismissing a group or removing the current user from it.
        /// </summary>
        private DiscussionGroupService groupSerice = new DiscussionGroupService();
        private FileServiceLogic _fileService = FileServiceLogic.CIFileServiceLogic();

        /// <summary>
        /// Source of pushed status changes. The constructor subscribes UpdatedUserStatus to it.
        /// </summary>
        private NetSocketMsg socketMsg = NetSocketMsg.CINetSocketMsg();
        /// <summary>
        /// Profile form reused for every profile open. SetUserInfo reloads it before each Show.
        /// </summary>
        private FrmSettingP frmsettingp = FrmSettingP.CIFrmSettingP();
        /// <summary>
        /// Chat form obtained once and reused. Every open adds a view to it rather than creating a
        /// new form.
        /// </summary>
        private ChatContent frmChatContent = ChatContent.CICharContent();
        /// <summary>
        /// Rebuilt from scratch on every search and every history view, so no rows carry over
        /// between calls.
        /// </summary>
        private DataTable dataTempSource = null;
        private DataTable dataRecodeSource = null;
        /// <summary>
        /// Mode string last passed to HideGridView. radGridView1_CellFormatting reads it to choose
        /// Name-cell padding.
        /// </summary>
        private string currType = string.Empty;

        /// <summary>
        /// Runs refreshes off the UI thread. isReshListType decides what DoWork fetches and what
        /// RunWorkerCompleted rebinds.
        /// </summary>
        private BackgroundWorker _worker;
        /// <summary>
        /// 0：刷新用户列表，1：刷新讨论组列表
        /// </summary>
        private int isReshListType = 0;
        /// <summary>
        /// Group avatar read from disk the first time a group Name cell is formatted, then reused
        /// for every later cell.
        /// </summary>
        private Image groupIcon = null;


        private DeptService dts = new DeptService();

        /// <summary>
        /// The designer controls must exist before IntLoad wires the worker and before status
        /// events can reach the grids.
        /// </summary>
        public ChatUserList()
        {
            InitializeComponent();

            IntLoad();

            // Status pushes arrive as a user id string plus an online flag and are handled by
            // UpdatedUserStatus.
            socketMsg.UpdatedOtherUserStatusEvent += new PelrafenDelegate.UpdatedOtherUserStatusHandler(UpdatedUserStatus);
        }

        /// <summary>
        /// Wires the worker's two handlers once. isResh later starts it with RunWorkerAsync.
        /// </summary>
        private void IntLoad()
        {
            _worker = new BackgroundWorker();
            _worker.DoWork += new DoWorkEventHandler(_worker_DoWork);
            _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_worker_RunWorkerCompleted);

        }

        /// <summary>
        /// Runs on a worker thread, so it only fetches and stores data and leaves all grid work to
        /// RunWorkerCompleted. Exceptions are logged here, so the completed handler still rebinds
        /// with whatever the local store now holds.
        /// </summary>
        private void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // 0 refreshes organisation data through InitOrgs, 1 refetches discussion groups
                // into the local store, and any other value does nothing.
                switch (isReshListType)
                {
                    case 0:
                        this.GetUserlist();
                        break;
                    case 1:
                        this.GetGroupList();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                ixvatro.component.LogHelper.WriterLog(LogHelper.LogType.ERROR, "ChatUserList_worker_DoWork", "即时通讯刷新用户异常：" + ex.Message);
            }
        }

        /// <summary>
        /// Raised after DoWork through the synchronization context captured when the worker was
        /// started from the UI thread, so binding the grids here happens on the thread that owns
        /// them.
        /// </summary>
        private void _worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                switch (isReshListType)
                {
                    case 0:
                        this.LoadUserListData();
                        break;
                    case 1:
                        this.LoadGroupList();
                        break;
                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                ixvatro.component.LogHelper.WriterLog(LogHelper.LogType.ERROR, "ChatUserList_worker_RunWorkerCompleted", "即时通讯刷新线程异常：" + ex.Message);
            }
            // Placed outside the try so the spinner is hidden even if the rebind throws.
            this.radWaitingLoaduser.Visible = false;
            this.radWaitingLoaduser.StopWaiting();
        }

        /// <summary>
        /// Called once from OnLoad. Builds an empty tree table, shows the user-tree grid and starts
        /// the poll timer that fills the table once the cache stops loading.
        /// </summary>
        private void CreateDataSource()
        {
            try
            {
                HideGridView("userList");
                dataSource = new DataTable("User");
                dataSource.Columns.Add("ID", typeof(long));
                dataSource.Columns.Add("LocaDbKeyID", typeof(long));
                dataSource.Columns.Add("ParentID", typeof(long));
                dataSource.Columns.Add("Name", typeof(string));
                dataSource.Columns.Add("Type", typeof(string));
                dataSource.Columns.Add("imgPath", typeof(string));
                dataSource.Columns.Add("Sex", typeof(string));
                dataSource.Columns.Add("OnlineStatus", typeof(string));
                dataSource.Columns.Add("LastSendTime", typeof(string));
                // With the primary key on LocaDbKeyID, adding two rows with the same key throws
                // ConstraintException. Department ids and user keys share this column, so they
                // must not collide.
                DataColumn[] keyColumns = new DataColumn[] { dataSource.Columns["LocaDbKeyID"] };
                dataSource.PrimaryKey = keyColumns;

                // The spinner is shown only while the cache is still loading. Otherwise the first
                // timer tick loads the tree straight away.
                if (MyCache.chatUserLoad)
                {
                    this.radWaitingLoaduser.Visible = true;
                    this.radWaitingLoaduser.StartWaiting();
                }
                // A Windows Forms timer raises Tick on the UI thread, so no tick can run before
                // OnLoad finishes and attaches the handler and the 100 ms interval after this
                // call.
                _LoadUserListTimer.Start();
            }
            catch (Exception ex)
            {
                ixvatro.component.LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.realName, _ModuleName, ex.Message);
            }
        }


        /// <summary>
        /// 构建讨论组列表模型
        /// </summary>
        public void CreateDiscussionGroupSource()
        {
            try
            {
                HideGridView("group");
                // The group grid is shown on every call, but the table is built and filled from
                // the local store only the first time. Later calls show whatever the table holds
                // until a refresh or a menu action reloads it.
                if (dataGroupSource == null)
                {
                    dataGroupSource = new DataTable("DiscussionGroup");
                    dataGroupSource.Columns.Add("ID", typeof(long));
                    dataGroupSource.Columns.Add("Name", typeof(string));
                    dataGroupSource.Columns.Add("Notice", typeof(string));
                    dataGroupSource.Columns.Add("CreaterId", typeof(long));
                    dataGroupSource.Columns.Add("MemberType", typeof(string));
                    DataColumn[] keyColumns = new DataColumn[] { dataGroupSource.Columns["ID"] };
                    dataGroupSource.PrimaryKey = keyColumns;
                    this.LoadGroupList();
                }
                // Clears any row left selected, so MouseUp's menu logic starts from no selection.
                this.radGridView4.ClearSelection();
            }
            catch (Exception ex)
            {
                ixvatro.component.LogHelper.WriterLog(LogHelper.LogType.ERROR, "ChatUserList_CreateDiscussionGroupSource", "构建讨论组列表模型异常:" + ex.Message);
            }

        }


        /// <summary>
        /// All four grids are docked Fill at the same spot, so hiding all and showing one switches
        /// the visible list. An unknown mode hides every grid but still records currType.
        /// </summary>
        private void HideGridView(string gridType)
        {
            this.radGridView1.Visible = false;
            this.radGridView2.Visible = false;
            this.radGridView3.Visible = false;
            this.radGridView4.Visible = false;
            this.currType = gridType;
            switch (gridType)
            {
                case "userList":
                    this.radGridView1.Visible = true;
                    break;
                case "userSerach":
                    this.radGridView3.Visible = true;
                    break;
                case "chatHistory":
                    this.radGridView2.Visible = true;
                    break;
                case "group":
                    this.radGridView4.Visible = true;
                    break;
            }
        }

        /// <summary>
        /// Reattaches the tree grid to the current shared table without reloading it. Pointing
        /// gridTmp back at radGridView1 makes status updates and Enter or double-click act on the
        /// tree again.
        /// </summary>
        public void OrgUserList()
        {
            gridTmp = this.radGridView1;
            HideGridView("userList");
            this.gridTmp.DataSource = dataSource;
            this.gridTmp.Columns["LastSendTime"].IsVisible = false;
            this.gridTmp.Columns["LastSendTime"].Width = 0;
        }


        /// <summary>
        /// Builds a flat result list from the local contact store's name search, not from the bound
        /// tree.
        /// </summary>
        public void SearchUserByName(string name)
        {
            try
            {
                HideGridView("userSerach");
                dataTempSource = new DataTable("TempUser");
                dataTempSource.Columns.Add("ID", typeof(long));
                dataTempSource.Columns.Add("LocaDbKeyID", typeof(long));
                dataTempSource.Columns.Add("ParentID", typeof(long));
                dataTempSource.Columns.Add("Name", typeof(string));
                dataTempSource.Columns.Add("Type", typeof(string));
                dataTempSource.Columns.Add("imgPath", typeof(string));
                dataTempSource.Columns.Add("Sex", typeof(string));
                dataTempSource.Columns.Add("OnlineStatus", typeof(string));
                dataTempSource.Columns.Add("LastSendTime", typeof(string));
                DataColumn[] keyColumns = new DataColumn[] { dataTempSource.Columns["LocaDbKeyID"] };
                dataTempSource.PrimaryKey = keyColumns;
                // gridTmp now points at the search grid, so later status updates and Enter or
                // double-click act on these rows.
                gridTmp = this.radGridView3;
                UserNewDTO[] userTempList = MyCache.GetUserContactRecord().GetUserByName(name);

                if (userTempList != null && userTempList.Length > 0)
                {
                    // Same bounds that LoadUserListData applies when building the tree, so search
                    // offers no user that the tree leaves out.
                    userTempList = (from a in userTempList where a.userId > -2 && a.deptId > -100 select a).ToArray();

                    // Keeps the first hit per userId. For example, hits with userIds 7, 7 and 9
                    // yield two rows, 7 and 9, even if the two entries for 7 differ in
                    // locaDbKeyID.
                    List<UserNewDTO> temp = new List<UserNewDTO>();
                    foreach (UserNewDTO user in userTempList)
                    {
                        if (temp.Find(o => o.userId == user.userId) == null)
                        {
                            temp.Add(user);
                            // ParentID is fixed at 0 and no department rows are added, so results
                            // are listed without their departments. The real name is shown when
                            // present, else the user name.
                            dataTempSource.Rows.Add(user.userId, user.locaDbKeyID, 0, (!string.IsNullOrEmpty(user.realName) ? user.realName : user.userName), "User", user.icon, user.gender, user.onlineStatus, "");
                        }

                    }
                }

                // The grid is unbound and its old relations dropped before rebinding, so each bind
                // ends with exactly one self-reference relation.
                this.gridTmp.DataSource = null;
                if (this.gridTmp.Relations.Count > 0)
                    this.gridTmp.Relations.Clear();
                this.gridTmp.DataSource = dataTempSource;
                // The self-reference from LocaDbKeyID to ParentID is how the grid builds a
                // hierarchy from flat rows. All three user grids use the same call.
                this.gridTmp.Relations.AddSelfReference(this.gridTmp.MasterTemplate, "LocaDbKeyID", "ParentID");
                // Only Name stays visible. The hidden columns still feed CellFormatting and
                // DoubleClickItem.
                this.gridTmp.Columns["ID"].IsVisible = false;
                this.gridTmp.Columns["LocaDbKeyID"].IsVisible = false;
                this.gridTmp.Columns["ParentID"].IsVisible = false;
                this.gridTmp.Columns["Type"].IsVisible = false;
                this.gridTmp.Columns["imgPath"].IsVisible = false;
                this.gridTmp.Columns["Sex"].IsVisible = false;
                this.gridTmp.Columns["OnlineStatus"].IsVisible = false;
                this.gridTmp.Columns["LastSendTime"].IsVisible = false;
                this.gridTmp.Columns["LastSendTime"].Width = 0;
            }
            catch (Exception ex)
            {
                ixvatro.component.LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.realName, _ModuleName, ex.Message);
            }
        }

        /// <summary>
        /// Recent-chat list with one row per contact the current user exchanged messages with,
        /// newest first, labelled with the time of the last message.
        /// </summary>
        public void RecodeUserList()
        {
            try
            {
                HideGridView("chatHistory");
                dataRecodeSource = new DataTable("RecodeUser");
                dataRecodeSource.Columns.Add("ID", typeof(long));
                dataRecodeSource.Columns.Add("LocaDbKeyID", typeof(long));
                dataRecodeSource.Columns.Add("ParentID", typeof(long));
                dataRecodeSource.Columns.Add("Name", typeof(string));
                dataRecodeSource.Columns.Add("Type", typeof(string));
                dataRecodeSource.Columns.Add("imgPath", typeof(string));
                dataRecodeSource.Columns.Add("Sex", typeof(string));
                dataRecodeSource.Columns.Add("OnlineStatus", typeof(string));
                dataRecodeSource.Columns.Add("LastSendTime", typeof(string));
                DataColumn[] keyColumns = new DataColumn[] { dataRecodeSource.Columns["LocaDbKeyID"] };
                dataRecodeSource.PrimaryKey = keyColumns;
                gridTmp = this.radGridView2;
                // Two record sets are read for the current user and merged into one list. Either
                // of them may be null.
                List<MsgContentDTO> msgUserList = MyCache.GetUserMsgRecord().GetRecodeUserMsgList(DomainCache.UserInfo.userId);               
                List<MsgContentDTO> msgGroupUserList = MyCache.GetUserMsgRecord().GetRecodeUserMsgListEx(DomainCache.UserInfo.userId);
                
                // If the first list is null, the second is used as it is, and it may itself be
                // null. Otherwise the second list is appended to the first.
                if (msgUserList == null) {                   
                    msgUserList = msgGroupUserList; 
                }
                else if (msgGroupUserList != null)
                {
                    msgUserList.AddRange(msgGroupUserList);
                }

                // Needs userList from an earlier tree load. Without it, the grid is bound to an
                // empty table.
                if (msgUserList != null && userList != null)
                {
                    // This is a cross join. Every contact is paired with every message they sent
                    // or received, so a contact with five messages yields five candidates, each
                    // carrying one message's sendTime as lastSendTime.
                    var recodeUser = from a in userList 
                                     from b in msgUserList 
                                     where a.userId == b.senderId || a.userId == b.receiverId
                                     select new UserNewDTO {
                                         userId = a.userId,
                                         locaDbKeyID = a.locaDbKeyID,
                                         deptId = a.deptId,
                                         userName = (!string.IsNullOrEmpty(a.realName) ? a.realName : a.userName),
                                         icon = a.icon,
                                         gender = a.gender,
                                         onlineStatus = a.onlineStatus,
                                         lastSendTime = b.sendTime };
                    // Drops the signed-in user and keeps only ids above 1. This matches
                    // DoubleClickItem, where ids above 1 open a chat window.
                    recodeUser = from a in recodeUser where a.userId != DomainCache.UserInfo.userId && a.userId > 1 select a;
                    // Sorting newest first before Distinct with UserComparerByUserId means the
                    // entry kept for each contact is the first one met, which carries the latest
                    // time. For example, times 30, 90 and 60 for one contact leave 90.
                    recodeUser = (from o in recodeUser orderby o.lastSendTime descending select o).Distinct(new UserComparerByUserId());
                    AddDatasource(recodeUser);
                }
                this.gridTmp.DataSource = null;
                if (this.gridTmp.Relations.Count > 0)
                    this.gridTmp.Relations.Clear();
                this.gridTmp.DataSource = dataRecodeSource;
                this.gridTmp.Relations.AddSelfReference(this.gridTmp.MasterTemplate, "LocaDbKeyID", "ParentID");
                this.gridTmp.Columns["ID"].IsVisible = false;
                this.gridTmp.Columns["LocaDbKeyID"].IsVisible = false;
                this.gridTmp.Columns["ParentID"].IsVisible = false;
                this.gridTmp.Columns["Type"].IsVisible = false;
                this.gridTmp.Columns["imgPath"].IsVisible = false;
                this.gridTmp.Columns["Sex"].IsVisible = false;
                this.gridTmp.Columns["OnlineStatus"].IsVisible = false;
                this.gridTmp.Columns["LastSendTime"].IsVisible = false;

                // The width is set although the column is hidden above. Name is forced visible and
                // widened to 200.
                this.gridTmp.Columns["LastSendTime"].Width = 100;
                this.gridTmp.Columns["Name"].IsVisible = true;
                this.gridTmp.Columns["Name"].Width = 200;
            }
            catch (Exception ex)
            {
                ixvatro.component.LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.realName, _ModuleName, ex.Message);
            }
        }

        /// <summary>
        /// Writes each contact into the history table. It fills a missing icon from the gender and
        /// turns the stored timestamp into a display label.
        /// </summary>
        private void AddDatasource(IEnumerable<UserNewDTO> rec)
        {
            foreach (var msg in rec)
            {
                // An empty icon becomes "/man.png" for gender "m" and "/woman.png" for any other
                // value.
                if (string.IsNullOrEmpty(msg.icon))
                {
                    if (msg.gender.Equals("m"))
                    {
                        msg.icon = "/man.png";
                    }
                    else
                    {
                        msg.icon = "/woman.png";
                    }
                }
                DateTime now = DateTime.Now;
                // JavaDateToLocaTime converts the stored timestamp to local time, and the label
                // below is chosen from this value.
                DateTime date = DateHelper.JavaDateToLocaTime(msg.lastSendTime);
                DateTime yestoday = GetYestodayZeroTime(now);
                DateTime befor = GetDayBeforYestodayZeroTime(now);
                var temp = now.Subtract(date);
                string recordTime = string.Empty;
                // Bucketed against two local midnights. A time from today's midnight on shows H:mm
                // with only the minute zero-padded (9:05). A time from yestoday up to today's
                // midnight shows the fixed label. Anything earlier shows yyyy-MM-dd.
                if (date < now.Date && date >= yestoday)
                {
                    recordTime = "昨天";
                }
                else if (date >= now.Date)
                {
                    recordTime = DateHelper.JavaDateToLocaTime(msg.lastSendTime).Hour + ":" + (DateHelper.JavaDateToLocaTime(msg.lastSendTime).Minute >= 10 ? DateHelper.JavaDateToLocaTime(msg.lastSendTime).Minute.ToString() : "0" + DateHelper.JavaDateToLocaTime(msg.lastSendTime).Minute);
                }
                else
                {
                    recordTime = DateHelper.JavaDateToLocaTime(msg.lastSendTime).ToString("yyyy-MM-dd");
                }
                // Type decides later behaviour: "Group" makes DoubleClickItem open a group chat
                // and makes CellFormatting draw the avatar with the online flag set.
                string type = "User";
                if (msg.isGroup)
                {
                    type = "Group";
                }
                // ParentID 0 keeps the rows flat. LocaDbKeyID is the primary key, so two contacts
                // with the same locaDbKeyID would throw here.
                dataRecodeSource.Rows.Add(msg.userId, msg.locaDbKeyID, 0, msg.userName, type, msg.icon, msg.gender, msg.onlineStatus, recordTime);
            }
        }

        /// <summary>
        /// Returns midnight at the start of the previous calendar day. A day is subtracted first
        /// and then the time is dropped, so a call at 00:30 returns midnight of the day before.
        /// DateTime.Subtract handles month and year rollover.
        /// </summary>
        private static DateTime GetYestodayZeroTime(DateTime datetime)
        {
            TimeSpan ts = new TimeSpan(1, 0, 0, 0);
            var ydatetime = datetime.Subtract(ts);
            return new DateTime(ydatetime.Year, ydatetime.Month, ydatetime.Day);
        }
        /// <summary>
        /// Same as GetYestodayZeroTime, but two days back.
        /// </summary>
        private static DateTime GetDayBeforYestodayZeroTime(DateTime datetime)
        {
            TimeSpan ts = new TimeSpan(2, 0, 0, 0);
            var ydatetime = datetime.Subtract(ts);
            return new DateTime(ydatetime.Year, ydatetime.Month, ydatetime.Day);
        }

        /// <summary>
        /// Grid styling and event wiring are done here. The first three grids share the same
        /// settings and handlers, and the group grid gets its own handlers. The data load starts
        /// only at the end, once every handler is attached.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Read-only, single full-row selection, no headers and no editing or row adding, so
            // the grids act as pick lists.
            this.radGridView1.MasterTemplate.AutoSizeColumnsMode = GridViewAutoSizeColumnsMode.Fill;
            this.radGridView1.ReadOnly = true;
            this.radGridView1.EnableGrouping = true;
            this.radGridView1.AllowDragToGroup = false;
            this.radGridView1.AutoExpandGroups = true;
            this.radGridView1.ShowGroupPanel = false;
            this.radGridView1.ShowGroupedColumns = true;
            this.radGridView1.ShowGroupPanelScrollbars = false;
            this.radGridView1.SelectionMode = GridViewSelectionMode.FullRowSelect;
            this.radGridView1.NewRowEnterKeyMode = RadGridViewNewRowEnterKeyMode.EnterMovesToNextCell;
            this.radGridView1.ShowRowHeaderColumn = false;
            radGridView1.ShowColumnHeaders = false;
            radGridView1.AllowRowResize = false;
            radGridView1.AllowDeleteRow = false;
            radGridView1.MultiSelect = false;
            radGridView1.AllowColumnResize = true;
            radGridView1.AllowEditRow = false;
            radGridView1.AllowAddNewRow = false;
            radGridView1.AllowCellContextMenu = false;
            radGridView1.AllowColumnHeaderContextMenu = false;
            // Enter routes to DoubleClickItem without toggling departments.
            radGridView1.KeyPress += new KeyPressEventHandler(RadGridView1_KeyPress);
            this.radGridView1.Name = "UserList";
            this.radGridView1.CellFormatting += new CellFormattingEventHandler(this.radGridView1_CellFormatting);
            this.radGridView1.RowFormatting += new RowFormattingEventHandler(this.radGridView1_RowFormatting);
            this.radGridView1.CellDoubleClick += new GridViewCellEventHandler(this.radGridView1_CellDoubleClick);
            this.radGridView1.ChildViewExpanded += new ChildViewExpandedEventHandler(this.radGridView1_ChildViewExpanded);
            Font newfont = new Font("微软雅黑", 12, GraphicsUnit.Pixel);
            this.radGridView1.Font = newfont;
            this.radGridView1.TableElement.ForeColor = Color.FromArgb(0, 0, 0);
            this.radGridView1.GridViewElement.BackColor = userListColor;

            this.radGridView2.MasterTemplate.AutoSizeColumnsMode = GridViewAutoSizeColumnsMode.Fill;
            this.radGridView2.ReadOnly = true;
            this.radGridView2.EnableGrouping = true;
            this.radGridView2.AllowDragToGroup = false;
            this.radGridView2.AutoExpandGroups = true;
            this.radGridView2.ShowGroupPanel = false;
            this.radGridView2.ShowGroupedColumns = true;
            this.radGridView2.ShowGroupPanelScrollbars = false;
            this.radGridView2.SelectionMode = GridViewSelectionMode.FullRowSelect;
            this.radGridView2.NewRowEnterKeyMode = RadGridViewNewRowEnterKeyMode.EnterMovesToNextCell;
            this.radGridView2.ShowRowHeaderColumn = false;
            radGridView2.ShowColumnHeaders = false;
            radGridView2.AllowRowResize = false;
            radGridView2.AllowDeleteRow = false;
            radGridView2.MultiSelect = false;
            radGridView2.AllowColumnResize = true;
            radGridView2.AllowEditRow = false;
            radGridView2.AllowAddNewRow = false;
            radGridView2.AllowCellContextMenu = false;
            radGridView2.AllowColumnHeaderContextMenu = false;
            radGridView2.KeyPress += new KeyPressEventHandler(RadGridView1_KeyPress);
            // Sets the base row height for history. RowFormatting still sets each row to 28 or 48
            // according to its Type.
            this.radGridView2.TableElement.RowHeight = 45;
            this.radGridView2.Name = "UserList";
            this.radGridView2.CellFormatting += new CellFormattingEventHandler(this.radGridView1_CellFormatting);
            this.radGridView2.RowFormatting += new RowFormattingEventHandler(this.radGridView1_RowFormatting);
            this.radGridView2.CellDoubleClick += new GridViewCellEventHandler(this.radGridView1_CellDoubleClick);
            Font newfont2 = new Font("微软雅黑", 12, GraphicsUnit.Pixel);
            this.radGridView2.Font = newfont2;
            this.radGridView2.TableElement.ForeColor = Color.FromArgb(0, 0, 0);
            this.radGridView2.GridViewElement.BackColor = userListColor;

            this.radGridView3.MasterTemplate.AutoSizeColumnsMode = GridViewAutoSizeColumnsMode.Fill;
            this.radGridView3.ReadOnly = true;
            this.radGridView3.EnableGrouping = true;
            this.radGridView3.AllowDragToGroup = false;
            this.radGridView3.AutoExpandGroups = true;
            this.radGridView3.ShowGroupPanel = false;
            this.radGridView3.ShowGroupedColumns = true;
            this.radGridView3.ShowGroupPanelScrollbars = false;
            this.radGridView3.SelectionMode = GridViewSelectionMode.FullRowSelect;
            this.radGridView3.NewRowEnterKeyMode = RadGridViewNewRowEnterKeyMode.EnterMovesToNextCell;
            this.radGridView3.ShowRowHeaderColumn = false;
            radGridView3.ShowColumnHeaders = false;
            radGridView3.AllowRowResize = false;
            radGridView3.AllowDeleteRow = false;
            radGridView3.MultiSelect = false;
            radGridView3.AllowColumnResize = true;
            radGridView3.AllowEditRow = false;
            radGridView3.AllowAddNewRow = false;
            radGridView3.AllowCellContextMenu = false;
            radGridView3.AllowColumnHeaderContextMenu = false;
            radGridView3.KeyPress += new KeyPressEventHandler(RadGridView1_KeyPress);
            this.radGridView3.Name = "UserList";
            this.radGridView3.CellFormatting += new CellFormattingEventHandler(this.radGridView1_CellFormatting);
            this.radGridView3.RowFormatting += new RowFormattingEventHandler(this.radGridView1_RowFormatting);
            this.radGridView3.CellDoubleClick += new GridViewCellEventHandler(this.radGridView1_CellDoubleClick);
            Font newfont3 = new Font("微软雅黑", 12, GraphicsUnit.Pixel);
            this.radGridView3.Font = newfont3;
            this.radGridView3.TableElement.ForeColor = Color.FromArgb(0, 0, 0);
            this.radGridView3.GridViewElement.BackColor = userListColor;

            //讨论组列表
            this.radGridView4.MasterTemplate.AutoSizeColumnsMode = GridViewAutoSizeColumnsMode.Fill;
            this.radGridView4.ReadOnly = true;
            this.radGridView4.SelectionMode = GridViewSelectionMode.FullRowSelect;
            this.radGridView4.NewRowEnterKeyMode = RadGridViewNewRowEnterKeyMode.EnterMovesToNextCell;
            this.radGridView4.ShowGroupPanel = false;
            this.radGridView4.ShowRowHeaderColumn = false;
            radGridView4.ShowColumnHeaders = false;
            radGridView4.AllowRowResize = false;
            radGridView4.AllowDeleteRow = false;
            radGridView4.MultiSelect = false;
            radGridView4.AllowColumnResize = true;
            radGridView4.AllowEditRow = false;
            radGridView4.AllowAddNewRow = false;
            radGridView4.AllowCellContextMenu = false;
            radGridView4.AllowColumnHeaderContextMenu = false;
            radGridView4.Name = "DiscussionGroupList";
            radGridView4.TableElement.RowHeight = 45;
            // Enter and double-click both open the selected group chat. MouseUp adapts the context
            // menu to the current selection.
            radGridView4.KeyPress += new KeyPressEventHandler(RadGridView4_KeyPress);
            radGridView4.CellFormatting += new CellFormattingEventHandler(RadGridView4_CellFormatting);
            radGridView4.CellDoubleClick += new GridViewCellEventHandler(RadGridView4_CellDoubleClick);
            radGridView4.MouseUp += new MouseEventHandler(RadGridView4_MouseUp);
            // Reuses the font object created for radGridView3.
            radGridView4.Font = newfont3;
            radGridView4.TableElement.ForeColor = Color.FromArgb(0, 0, 0);
            radGridView4.GridViewElement.BackColor = userListColor;

            // CreateDataSource and UpdatedUserStatus work through gridTmp, so it must point at the
            // tree grid before the first load.
            gridTmp = this.radGridView1;
            this.CreateDataSource();

            // The timer was already started inside CreateDataSource. The handler and interval set
            // here still take effect before the first tick, because both run on the UI thread.
            _LoadUserListTimer.Tick += new EventHandler(_LoadUserListTimer_Tick);
            _LoadUserListTimer.Interval = 100;
        }

        /// <summary>
        /// Runs on any mouse-button release over the group grid, so the context menu reflects the
        /// current selection before it opens.
        /// </summary>
        private void RadGridView4_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // Y is compared against RowCount times 51 pixels. With 3 rows, any release below y
                // = 153 clears the selection and hides the row actions, leaving refresh and
                // create.
                if (e.Y > this.radGridView4.RowCount * 51)
                {
                    this.radGridView4.ClearSelection();
                    ToolStripSendMenuItem.Visible = false;
                    ToolStripOutMenuItem.Visible = false;                    
                    this.toolUpdategroupName.Visible = false;
                    return;
                }
                if (this.radGridView4.SelectedRows != null && this.radGridView4.SelectedRows.Count > 0)
                {
                    this.ToolStripSendMenuItem.Visible = true;
                    this.ToolStripOutMenuItem.Visible = true;

                    // MemberType decides the label and the Tag that ToolStripOutMenuItem_Click
                    // switches on. Only "owner" shows the edit item, and any other value keeps the
                    // previous label and Tag.
                    switch (this.radGridView4.SelectedRows[0].Cells["MemberType"].Value.ToString())
                    {
                        case "owner":
                            this.ToolStripOutMenuItem.Text =CultureHelper.GetValue("DismissGroup");
                            this.ToolStripOutMenuItem.Tag = "owner";                           
                            this.toolUpdategroupName.Visible = true;
                            break;
                        case "member":
                            this.ToolStripOutMenuItem.Text = CultureHelper.GetValue("QuitGroup");
                            this.ToolStripOutMenuItem.Tag = "member";                            
                            this.toolUpdategroupName.Visible = false;
                            break;
                        default:
                            break;
                    }
                    return;
                }
                // With no selected row, the menu gets the same hidden state as a release on empty
                // space.
                ToolStripSendMenuItem.Visible = false;
                ToolStripOutMenuItem.Visible = false;                
                this.toolUpdategroupName.Visible = false;
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "ChatUserLiat_RadGridView4_MouseUp", "讨论组列表点击事件异常：" + ex.Message);
            }

        }

        /// <summary>
        /// Enter opens the selected group chat through OpGroupFrom, exactly as double-click does.
        /// </summary>
        private void RadGridView4_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (e.KeyChar == '\r')
                {
                    long uid = Convert.ToInt64(this.radGridView4.SelectedRows[0].Cells["ID"].Value);
                    string name = this.radGridView4.SelectedRows[0].Cells["Name"].Value.ToString();
                    OpGroupFrom(uid, name);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "ChatMain_RadGridView4_KeyPress", "回车讨论组列表打开聊天窗异常：" + ex.Message);
            }
        }

        private void RadGridView4_CellDoubleClick(object sender, GridViewCellEventArgs e)
        {
            try
            {
                long uid = Convert.ToInt64(e.Row.Cells["ID"].Value);
                string name = e.Row.Cells["Name"].Value.ToString();
                OpGroupFrom(uid, name);
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "ChatMain_RadGridView4_CellDoubleClick", "双击讨论组列表打开聊天窗异常：" + ex.Message);
            }
        }

        /// <summary>
        /// Brings the reused chat form up with a view for the group. The true argument marks the id
        /// as a group rather than a user.
        /// </summary>
        private void OpGroupFrom(long groupId, string groupName)
        {
            if (this.frmChatContent.WindowState == FormWindowState.Minimized)
            {
                this.frmChatContent.WindowState = FormWindowState.Normal;
            }
            this.frmChatContent.AddChatContentViewByUserId(groupId, groupName, true);
            this.frmChatContent.Show();
            this.frmChatContent.Activate();
        }

        private void RadGridView4_CellFormatting(object sender, CellFormattingEventArgs e)
        {
            try
            {
                // Fill and border are turned off so rows show on the grid background.
                GridDataCellElement cell = e.CellElement as GridDataCellElement;
                cell.DrawFill = false;
                cell.DrawBorder = false;
                if (cell.ColumnInfo.Name.Equals("Name"))
                {
                    // The path is rebuilt on every call, but the file is read just once, while
                    // groupIcon is still null.
                    string path = Path.Combine(FormHelper.GetIxvatroRoot(), "resource", "images", "userimg", "groupIcon_db.png");
                    cell.ImageAlignment = System.Drawing.ContentAlignment.MiddleLeft;
                    cell.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
                    if (groupIcon == null)
                    {
                        groupIcon = Image.FromFile(path);
                    }
                    cell.Image = groupIcon;
                    cell.Padding = new Padding(20, 5, 10, 5);
                }
                else
                {
                    // Telerik reuses cell elements while scrolling, so image settings made on a
                    // Name cell must be cleared locally when the same element shows another
                    // column.
                    cell.ResetValue(GridViewCellElement.ImageProperty, Telerik.WinControls.ValueResetFlags.Local);
                    cell.ResetValue(GridViewCellElement.ImageAlignmentProperty, Telerik.WinControls.ValueResetFlags.Local);
                    cell.ResetValue(GridViewCellElement.TextImageRelationProperty, Telerik.WinControls.ValueResetFlags.Local);
                    cell.ResetValue(GridViewCellElement.ImageLayoutProperty, Telerik.WinControls.ValueResetFlags.Local);
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "ChatUserList_RadGridView4_CellFormatting", "讨论组加载列异常：" + ex.Message);
            }
        }

        /// <summary>
        /// Shared by the three user grids. Enter acts like double-click but passes false, so
        /// department rows are not expanded or collapsed.
        /// </summary>
        private void RadGridView1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                DoubleClickItem(false);
            }
        }

        private void radGridView1_ChildViewExpanded(object sender, ChildViewExpandedEventArgs e)
        {
        }

        private void GetUserListByDeptId(long deptId, GridViewChildRowCollection expanList)
        {
            try
            {
                long timeStamp = DateHelper.LocaTimeTojavaDate(DateTime.Now);
                var service = new DeptService();
                DeptListDto dept = null;
                MyCache.GetDeptRecord().DeleteDeptById(deptId);
                MyCache.GetUserContactRecord().DeleteUserByDeptId(deptId);
                foreach (var row in dept.departments)
                {
                    row.lastUpdateTime = timeStamp;
                    MyCache.GetDeptRecord().InserDept(row);
                }
                MyCache.GetDeptRecord().Commit();

                foreach (var row in dept.users)
                {
                    row.lastUpdateTime = timeStamp;
                    MyCache.GetUserContactRecord().InserUser(row);
                }
                MyCache.GetUserContactRecord().Commit();
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.realName, _ModuleName, ex.Message);
            }
        }

        private void deleteTest(GridViewChildRowCollection expanList)
        {
            gridTmp.Rows.Remove(expanList[0]);
        }

        /// <summary>
        /// Once the cache flag clears, the timer is stopped before loading, so the tree is built
        /// once per start.
        /// </summary>
        private void _LoadUserListTimer_Tick(Object sender, EventArgs e)
        {
            try
            {
                if (!MyCache.chatUserLoad)
                {
                    _LoadUserListTimer.Stop();
                    this.radWaitingLoaduser.Visible = false;
                    this.radWaitingLoaduser.StopWaiting();
                    LoadUserListData();
                }
            }
            catch (Exception ex)
            {
                ixvatro.component.LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.realName, _ModuleName, ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the department/user tree from the local stores and binds it to gridTmp. It is
        /// called from the poll timer and after a user refresh.
        /// </summary>
        private void LoadUserListData()
        {
            // The old table is emptied before NewDataSource replaces it, so any grid still bound
            // to it shows no rows.
            dataSource.Rows.Clear();

            this.NewDataSource();

            deptList = MyCache.GetDeptRecord().GetAllDept();
            if (deptList != null)
            {
                // The orderby after OrderBy re-sorts the whole list, and LINQ's sort is stable, so
                // departments end up ordered by lastUpdateTime, with ties kept in orderValue
                // order. For example, (orderValue 2, time 5), (1, 5) and (3, 1) come out as (3,
                // 1), (1, 5), (2, 5).
                deptList = (from t in (deptList.OrderBy(t => t.orderValue)) orderby t.lastUpdateTime select t).ToArray(); 
            }

            userList = MyCache.GetUserContactRecord().GetAllUser();
            if (userList != null)
            {
                // Users are sorted by real name, which becomes their order within each department
                // node.
                userList = (from t in userList orderby t.realName select t).ToArray();
            }

            string depts = "";
            foreach (var item in deptList)
            {
                // deptId -1 is stored as 1 for both ID and key, and below, users with deptId 0 are
                // parented to 1, so both end up on the node keyed 1. Only seven values are given,
                // which leaves OnlineStatus and LastSendTime as DBNull on department rows.
                dataSource.Rows.Add((item.deptId == -1 ? 1 : item.deptId), (item.deptId == -1 ? 1 : item.deptId), (item.parentId), item.name, "Dept", "", "");
                depts += item.deptId + "_";
            }

            string usersd = "";
            foreach (var item in userList)
            {
                // Users with userId at or below -2, or with deptId at or below -100, are left out
                // of the tree.
                if (item.userId > -2 && item.deptId > -100)
                {
                    // A missing online status is stored as "logout", so CellFormatting can compare
                    // the text directly.
                    dataSource.Rows.Add(item.userId, item.locaDbKeyID, item.deptId == 0 ? 1 : item.deptId, (!string.IsNullOrEmpty(item.realName) ? item.realName : item.userName), "User", item.icon, item.gender, (item.onlineStatus == null ? "logout" : item.onlineStatus), "");
                }
                usersd += item.userId + ":" + item.userName + "_";
            }

            this.gridTmp.DataSource = null;
            if(this.gridTmp.Relations.Count>0)
                this.gridTmp.Relations.Clear();

            this.gridTmp.DataSource = dataSource;
            // Users hang under the department whose key equals their ParentID, and departments
            // hang under their parentId.
            this.gridTmp.Relations.AddSelfReference(this.gridTmp.MasterTemplate, "LocaDbKeyID", "ParentID");
            this.gridTmp.Columns["ID"].IsVisible = false;
            this.gridTmp.Columns["LocaDbKeyID"].IsVisible = false;
            this.gridTmp.Columns["ParentID"].IsVisible = false;
            this.gridTmp.Columns["Type"].IsVisible = false;
            this.gridTmp.Columns["imgPath"].IsVisible = false;
            this.gridTmp.Columns["Sex"].IsVisible = false;
            this.gridTmp.Columns["OnlineStatus"].IsVisible = false;
            this.gridTmp.Columns["LastSendTime"].IsVisible = false;
            this.gridTmp.Columns["LastSendTime"].Width = 0;
        }

        /// <summary>
        /// 实例一个新的数据集表
        /// </summary>
        private void NewDataSource()
        {
            // Same schema as the search and history tables. The three user grids share column
            // names, so the formatting and double-click code reads the same cells in each.
            dataSource = new DataTable("User");
            dataSource.Columns.Add("ID", typeof(long));
            dataSource.Columns.Add("LocaDbKeyID", typeof(long));
            dataSource.Columns.Add("ParentID", typeof(long));
            dataSource.Columns.Add("Name", typeof(string));
            dataSource.Columns.Add("Type", typeof(string));
            dataSource.Columns.Add("imgPath", typeof(string));
            dataSource.Columns.Add("Sex", typeof(string));
            dataSource.Columns.Add("OnlineStatus", typeof(string));
            dataSource.Columns.Add("LastSendTime", typeof(string));
            DataColumn[] keyColumns = new DataColumn[] { dataSource.Columns["LocaDbKeyID"] };
            dataSource.PrimaryKey = keyColumns;
        }

        /// <summary>
        /// 当前用户列表GridView
        /// </summary>
        private RadGridView gridTmp
        {
            // The user grid currently in use. OnLoad, OrgUserList, SearchUserByName and
            // RecodeUserList set it, and the load, status-update and double-click code reads it.
            set;
            get;
        }

        /// <summary>
        /// 更新用户在线状态
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="isOnline"></param>
        public void UpdatedUserStatus(string userId, bool isOnline)
        {
            // Needs a bound grid with rows and a matching user row in the shared tree table.
            // Otherwise the update is ignored.
            if (gridTmp != null && gridTmp.Rows != null && gridTmp.Rows.Count > 0 && FindUserRow(userId) != null)
            {
                FindUserRow(userId).ItemArray[6] = isOnline ? "online" : "logout";
                // Matches on the text before the first '-' of each row's ID cell against the
                // pushed id.
                GridViewRowInfo row = (from t in gridTmp.Rows where t.Cells["ID"].Value.ToString().Split(new char[] { '-' })[0].Equals(userId) select t).First();
                // The cell element for the row's Name column, whose avatar is replaced directly.
                GridCellElement cell = gridTmp.TableElement.GetCellElement(row, this.gridTmp.Columns["Name"]);
                row.Cells["OnlineStatus"].Value = isOnline ? "online" : "logout";
                Color backColor = Color.White;
                string RealName = row.Cells["Name"].Value.ToString();
                try
                {
                    string imgName = string.Empty;
                    string imgPath = string.Empty;
                    bool flag = row.Cells["OnlineStatus"].Value.ToString().Equals("online") ? true : false;
                    // The avatar file is named after the numeric id, so id 1234 reads
                    // userimg/1234.png.
                    imgName = Convert.ToInt64(row.Cells["ID"].Value.ToString().Split(new char[] { '-' })[0]) + ".png";
                    imgPath = Path.Combine(FormHelper.GetIxvatroRoot(), "resource", "images", "userimg", imgName);
                    if (File.Exists(imgPath))
                    {
                        // Drawn at 32x32 with the online flag. If building the image returns null,
                        // the default man image is drawn instead.
                        Bitmap img = ImgHelper.CreateImg(flag, imgPath, backColor, 32, 32);
                        if (img == null)
                        {
                            //人物头像
                            string defultPath = ImgHelper.DefaultImgPath("m");
                            img = ImgHelper.CreateImg(isOnline, defultPath, backColor, 32, 32);
                        }
                        cell.Image = img;
                    }
                    else
                    {
                        // With no avatar file, the default icon for the row's sex is drawn at
                        // 31x31.
                        string sex = row.Cells["Sex"].Value.ToString();
                        imgPath = Path.Combine(FormHelper.GetIxvatroRoot(), "resource", "images", "userimg", GetDefultIcon(sex));
                        cell.Image = ImgHelper.CreateImg(isOnline, imgPath, backColor, 31, 31);
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.realName, _ModuleName, ex.Message);
                }

            }
        }
        /// <summary>
        /// Searches the shared tree table, not the bound grid, matching Type "User" and the ID
        /// text. Returns null when no row matches.
        /// </summary>
        private static DataRow FindUserRow(string userId)
        {
            return dataSource.Rows.Cast<DataRow>().FirstOrDefault(r => "User".Equals(r["Type"]) && r["ID"].ToString().Equals(userId));
        }

        /// <summary>
        /// 获取默认的图片
        /// </summary>
        /// <param name="sex"></param>
        /// <returns></returns>
        public string GetDefultIcon(string sex)
        {
            string iconStr = string.Empty;
            // "f" maps to F30.png, and any other value, null included, maps to M30.png.
            if (sex == "f")
            {
                iconStr = "F30.png";
            }
            else
            {
                iconStr = "M30.png";
            }
            return iconStr;
        }

        /// <summary>
        /// 双击打开组织和个人聊天
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radGridView1_CellDoubleClick(object sender, GridViewCellEventArgs e)
        {
            try
            {
                // RowIndex -1 means a header or other non-data cell, so those double-clicks are
                // ignored.
                if (e.RowIndex > -1)
                {
                    DoubleClickItem(true);
                }
            }
            catch (Exception ex)
            {
                ixvatro.component.LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.realName, _ModuleName, ex.Message);
            }

        }

        /// <summary>
        /// Acts on the first selected row of gridTmp, so a selection is required. isExpanded is
        /// true when called from double-click and false when called from Enter.
        /// </summary>
        private void DoubleClickItem(bool isExpanded)
        {
            string type = gridTmp.SelectedRows[0].Cells["Type"].Value.ToString();
            bool isbool = false;


            bool flag = false;
            switch (type)
            {
                // Department rows open nothing. A double-click toggles the node, and Enter leaves
                // it unchanged.
                case "Dept":
                    if (isExpanded)
                    {
                        if (this.gridTmp.SelectedRows[0].IsExpanded)
                        {
                            this.gridTmp.SelectedRows[0].IsExpanded = false;
                        }
                        else
                        {
                            this.gridTmp.SelectedRows[0].IsExpanded = true;
                        }
                    }
                    break;
                case "Group":
                    isbool = true;
                    flag = true;
                    break;
                // User rows and any unlisted type open a one-to-one view or a profile.
                default:
                    flag = true;
                    break;
            }
            if (flag)
            {
                string[] ids = gridTmp.SelectedRows[0].Cells["ID"].Value.ToString().Split(new char[] { '-' });

                // Splitting a negative id such as "-2" on '-' leaves an empty first element, so
                // the full text is restored and -2 is parsed. A positive "1234" splits to itself.
                if (string.IsNullOrEmpty(ids[0]))
                {
                    ids[0] = gridTmp.SelectedRows[0].Cells["ID"].Value.ToString();
                }
                long uId = Convert.ToInt64(ids[0]);

                string name = gridTmp.SelectedRows[0].Cells["Name"].Value.ToString();
                // Double-clicking oneself opens one's own profile from DomainCache instead of a
                // chat.
                if (uId != DomainCache.UserInfo.userId)
                {
                    // Ids above 1 open the chat form. Smaller ids open the profile form for
                    // that id.
                    if (uId > 1)
                    {
                        if (this.frmChatContent.WindowState == FormWindowState.Minimized)
                        {
                            this.frmChatContent.WindowState = FormWindowState.Normal;
                        }
                        // isbool is true only for "Group" rows, so the chat form opens a group
                        // view for them and a user view otherwise.
                        this.frmChatContent.AddChatContentViewByUserId(uId, name, isbool);
                        this.frmChatContent.Show();
                        this.frmChatContent.Activate();
                    }
                    else
                    {
                        // The user record is loaded through the shared operator before it is
                        // handed to the profile form.
                        UserNewDTO curren_user = _opreatorDoc.GetUserById(uId);
                        frmsettingp.SetUserInfo(curren_user);
                        frmsettingp.Show();
                        frmsettingp.Activate();
                    }
                }
                else
                {
                    frmsettingp.SetUserInfo(DomainCache.UserInfo);
                    frmsettingp.Show();
                    frmsettingp.Activate();
                }
            }
        }

        private void radGridView1_RowFormatting(object sender, RowFormattingEventArgs e)
        {
            //组织架构最小高度为28
            //个人最小高度为48
            GridDataRowElement rowElement = e.RowElement as GridDataRowElement;
            if (rowElement.Data.Cells["Type"].Value.ToString() == "Dept")
            {
                rowElement.Data.Height = 28;
            }
            else
            {
                rowElement.Data.Height = 48;
            }
        }
        /// <summary>
        /// Shared by the three user grids. It right-aligns the LastSendTime cell and builds the
        /// Name cell's avatar from the row's ID, type, online status and sex.
        /// </summary>
        private void radGridView1_CellFormatting(object sender, CellFormattingEventArgs e)
        {
            GridDataCellElement cell = e.CellElement as GridDataCellElement;
            if (cell != null)
            {
                if (cell.ColumnInfo.Name == "LastSendTime")
                {
                    cell.Padding = new Padding(0, 0, 5, 0);
                    cell.TextAlignment = ContentAlignment.MiddleRight;
                    cell.DrawFill = false;
                    cell.DrawBorder = false;
                }
                if (cell.ColumnInfo.Name == "Name")
                {
                    cell.DrawFill = false;
                    cell.DrawBorder = false;
                    GridViewDataRowInfo rowInfo = cell.RowInfo as GridViewDataRowInfo;
                    cell.ImageAlignment = System.Drawing.ContentAlignment.MiddleLeft;
                    // Type is upper-cased, so "Dept", "User" and "Group" compare as DEPT, USER and
                    // GROUP.
                    string dataType = Convert.ToString(rowInfo.Cells["Type"].Value).ToUpperInvariant();
                    cell.Tag = dataType;
                    if (!dataType.Contains("DEPT"))
                    {
                        // In the tree, non-department names get a left padding of -14, while
                        // search and history use 0.
                        if (currType.Equals("userList"))
                        {
                            cell.Padding = new Padding(-14, 0, 0, 0);
                        }
                        else
                        {
                            cell.Padding = new Padding(0, 0, 0, 0);
                        }
                        Color backColor = userListColor;
                        if (cell.IsCurrentRow)
                        {
                            backColor = Color.White;
                            string uName = rowInfo.Cells["Name"].Value.ToString();
                        }
                        try
                        {
                            string imgName = string.Empty;
                            string imgPath = string.Empty;
                            bool flag = rowInfo.Cells["OnlineStatus"].Value.ToString().Equals("online") ? true : false;
                            if (rowInfo.Cells["ID"].Value != null)
                            {
                                // IDs -2, -3 and -4 map to fixed icon files. Any other id maps to
                                // "<id>.png", so 1234 becomes 1234.png.
                                switch (rowInfo.Cells["ID"].Value.ToString())
                                {
                                    case "-2":
                                        imgName = "appoveIcon.png";
                                        break;
                                    case "-3":
                                        imgName = "systemMsgIcon.png";
                                        break;
                                    case "-4":
                                        imgName = "logo.png";
                                        break;
                                    default:
                                        imgName = Convert.ToInt64(rowInfo.Cells["ID"].Value.ToString().Split(new char[] { '-' })[0]) + ".png";
                                        break;
                                }
                            }

                            imgPath = Path.Combine(FormHelper.GetIxvatroRoot(), "resource", "images", "userimg", imgName);

                            if (File.Exists(imgPath))
                            {
                                Bitmap img = null;
                                // Group avatars are drawn with the online flag passed as true,
                                // while user avatars follow OnlineStatus.
                                if (dataType.Equals("GROUP"))
                                {
                                    //讨论组头像
                                    img = ImgHelper.CreateImg(true, imgPath, backColor, 32, 32);
                                }
                                else
                                {
                                    //人物头像
                                    img = ImgHelper.CreateImg(flag, imgPath, backColor, 32, 32);
                                }

                                if (img == null)
                                {
                                    //人物头像
                                    string defultPath = ImgHelper.DefaultImgPath("m");
                                    img = ImgHelper.CreateImg(flag, defultPath, backColor, 32, 32);
                                }
                                cell.Image = img;
                            }
                            else
                            {
                                // Without a file, a group uses the file named in its imgPath cell
                                // and a user uses the default for their sex, both drawn at 31x31.
                                if (dataType.Equals("GROUP"))
                                {
                                    imgPath = Path.Combine(FormHelper.GetIxvatroRoot(), "resource", "images", "userimg", rowInfo.Cells["imgPath"].Value.ToString());
                                }
                                else
                                {
                                    string sex = rowInfo.Cells["Sex"].Value.ToString();
                                    imgPath = Path.Combine(FormHelper.GetIxvatroRoot(), "resource", "images", "userimg", GetDefultIcon(sex));
                                }
                                cell.Image = ImgHelper.CreateImg(flag, imgPath, backColor, 31, 31);

                            }
                        }
                        catch (Exception ex)
                        {
                            LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.realName, _ModuleName, ex.Message);
                        }
                    }
                    else
                    {
                        // Department rows get no avatar and no padding.
                        cell.Padding = new Padding(0, 0, 0, 0);
                        cell.Image = null;
                    }
                    cell.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
                }
                else
                {
                    // Same element-reuse reset as in the group grid, so columns other than Name
                    // lose any image left from an earlier Name cell.
                    cell.ResetValue(GridViewCellElement.ImageProperty, Telerik.WinControls.ValueResetFlags.Local);
                    cell.ResetValue(GridViewCellElement.ImageAlignmentProperty, Telerik.WinControls.ValueResetFlags.Local);
                    cell.ResetValue(GridViewCellElement.TextImageRelationProperty, Telerik.WinControls.ValueResetFlags.Local);
                    cell.ResetValue(GridViewCellElement.ImageLayoutProperty, Telerik.WinControls.ValueResetFlags.Local);
                }
            }
        }

        /// <summary>
        /// Same effect as double-clicking the selected group.
        /// </summary>
        private void ToolStripSendMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                long uid = Convert.ToInt64(radGridView4.SelectedRows[0].Cells["ID"].Value);
                string name = radGridView4.SelectedRows[0].Cells["Name"].Value.ToString();
                OpGroupFrom(uid, name);
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "ChatUserList_ToolStripSendMenuItem_Click", "讨论组列表鼠标菜单发送消息事件异常：" + ex.Message);
            }
        }

        /// <summary>
        /// Leaves or dismisses the selected group after confirmation, depending on the Tag that
        /// MouseUp stored. Tag is null until MouseUp has seen a selected row, and in that case
        /// nothing happens.
        /// </summary>
        private void ToolStripOutMenuItem_Click(object sender, EventArgs e)
        {
            try 
            {
                ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
                if (menuItem.Tag != null)
                {
                    if (_opreatorDoc.ShowMsgBtn(CultureHelper.GetValue("AreYouSure") + menuItem.Text, "Information", false))
                    {
                        // The server call decides success, and local records are touched only when
                        // it returns true.
                        long _groupId = Convert.ToInt64(radGridView4.SelectedRows[0].Cells["ID"].Value);
                        bool isRemove =false;
                        switch (menuItem.Tag.ToString())
                        {
                            case "owner":
                                isRemove = groupSerice.RemoveGroup(_groupId);
                                break;
                            case "member":
                                isRemove = groupSerice.GroupMember(_groupId, DomainCache.UserInfo.userId);
                                break;
                            default:
                                break;
                        }          

                        // Cleanup runs in this order: in-memory list, local group record, local
                        // group messages, grid row, then the open chat view.
                        if (isRemove)
                        {
                            var hasGroup = groupList.Find(o => o.groupId == _groupId);
                            groupList.Remove(hasGroup);
                            //清除本地-讨论组记录
                            MyCache.GetDiscussionGroupRecore().DeleteDiscussionGroup(_groupId);
                            //清除本地-消息记录
                            MyCache.GetUserMsgRecord().DeleteGroupMsg(_groupId);
                            //清除grid
                            this.radGridView4.Rows.Remove(this.radGridView4.SelectedRows[0]);
                            //关闭chatContent 关联的 chatBox                        
                            if (this.frmChatContent != null) this.frmChatContent.RemoveUser(_groupId);
                            _opreatorDoc.ShowMsgInfo(menuItem.Text + CultureHelper.GetValue("Success"), "Information", false);
                        }
                        else
                        {
                            _opreatorDoc.ShowMsgInfo(menuItem.Text + CultureHelper.GetValue("Faild"), "Information", false);
                        }

                    }
                }
                
                
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "ChatUserList_ToolStripOutMenuItem_Click", "解散退出讨论组事件异常：" + ex.Message);
            }
        }

        /// <summary>
        /// Id 0 opens the dialog for a new group. On OK, its groupModel is stored locally and the
        /// grid is reloaded from the local store.
        /// </summary>
        private void ToolStripCreateGroupMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                FrmCreateDiscussionGroup frmCreateGroup = new FrmCreateDiscussionGroup(0);
                frmCreateGroup.ShowDialog();
                if (frmCreateGroup.DialogResult == DialogResult.OK)
                {
                    MyCache.GetDiscussionGroupRecore().InserDiscussionGroup(frmCreateGroup.groupModel);
                    LoadGroupList();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "ChatUserList_ToolStripCreateGroupMenuItem_Click", "创建新讨论组异常：" + ex.Message);
            }
        }


        /// <summary>
        /// Opens the same dialog with the selected group's id for editing. On OK, the local record
        /// is replaced and the grid is reloaded. A selected row is required, and the item is shown
        /// only for owners.
        /// </summary>
        private void toolUpdategroupName_Click(object sender, EventArgs e)
        {
            try
            {
                FrmCreateDiscussionGroup frmCreateGroup = new FrmCreateDiscussionGroup(Convert.ToInt64(this.radGridView4.SelectedRows[0].Cells["ID"].Value));
                frmCreateGroup.ShowDialog();
                if (frmCreateGroup.DialogResult == DialogResult.OK)
                {
                    MyCache.GetDiscussionGroupRecore().ReplaceDiscussionGroup(frmCreateGroup.groupModel);
                    LoadGroupList();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "ChatUserList_ToolStripCreateGroupMenuItem_Click", "创建新讨论组异常：" + ex.Message);
            }
        }

        /// <summary>
        /// Reloads the group grid from the local store through the shared table. dataGroupSource
        /// must already exist, built by CreateDiscussionGroupSource.
        /// </summary>
        private void LoadGroupList()
        {
            groupList = MyCache.GetDiscussionGroupRecore().GetDiscussionGroupList();
            dataGroupSource.Clear();
            foreach (var _group in groupList)
            {
                // Three leading spaces are added to every name, and that padded text is what
                // OpGroupFrom later passes to the chat form as the group name.
                dataGroupSource.Rows.Add(_group.groupId, "   "+_group.name, _group.notice, _group.createrId, _group.memberType);
            }
            radGridView4.DataSource = dataGroupSource;
            this.radGridView4.Columns["ID"].IsVisible = false;
            this.radGridView4.Columns["Notice"].IsVisible = false;
            this.radGridView4.Columns["CreaterId"].IsVisible = false;
            this.radGridView4.Columns["MemberType"].IsVisible = false;
        }

        /// <summary>
        /// Refresh from the user-tree menu: runs the organisation refresh in the background and
        /// rebuilds the tree when it is done.
        /// </summary>
        private void toolReSh_Click(object sender, EventArgs e)
        {
            try
            {
                isResh(0);
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "ChatUserList_toolReSh_Click", "即时通讯刷新事件异常：" + ex.Message);
            }
        }

        /// <summary>
        /// Runs on the worker thread and hands the organisation refresh to the shared operator.
        /// </summary>
        private void GetUserlist()
        {
            _opreatorDoc.InitOrgs();
        }

        /// <summary>
        /// Records the refresh kind, shows the spinner and starts the worker. If the worker is
        /// still busy, RunWorkerAsync throws InvalidOperationException and the catch logs it.
        /// </summary>
        private void isResh(int reshType)
        {
            try
            {
                isReshListType = reshType;
                //显示等待控件
                this.radWaitingLoaduser.Visible = true;
                this.radWaitingLoaduser.StartWaiting();

                _worker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "ChatUserList_toolReSh_Click", "即时通讯刷新事件异常：" + ex.Message);
            }
        }




        /// <summary>
        /// Refetches all discussion groups into the local store on the worker thread. It walks
        /// paged groups, then for each group its paged members and files, converts and inserts
        /// them, and commits once at the end.
        /// </summary>
        private void GetGroupList()
        {            
            DiscussionGroupService groupSerice = new DiscussionGroupService();                        
            int _page = 0;           
            // The local store is cleared before any fetch, so a failed first request leaves it
            // empty.
            MyCache.GetDiscussionGroupRecore().Clear();

            GroupNewDTO listGroup = null;
            do
            {
                listGroup = groupSerice.GetGroupList(_page, MySetting.GetFrmPageSize());
                // A null page ends the loop at once.
                if (listGroup == null)
                {
                    break;
                }
                else
                {
                    foreach (var group in listGroup.groups)
                    {
                        //讨论组成员相关

                        List<GroupUserEntity> _dMembers = new List<GroupUserEntity>();
                        int _pageU = 0;
                        GroupUserDTO _guDTo;
                        do
                        {
                            // Member pages are requested until one returns fewer than the page
                            // size. With a size of 20, pages of 20, 20 and 7 users make three
                            // requests.
                            _guDTo = groupSerice.GetGroupUserList(group.groupId, string.Empty, _pageU, MySetting.GetFrmPageSize());
                            foreach (var user in _guDTo.users)
                            {
                                GroupUserEntity entry = new GroupUserEntity();
                                entry.userId = user.userId;
                                entry.name = user.name;
                                entry.gender = user.gender;
                                // Copies id, name, gender and type into the local member entity.
                                entry.type = user.type;                                                                
                                _dMembers.Add(entry);
                                _pageU++;
                            }
                        }
                        while (_guDTo.users.Count >= MySetting.GetFrmPageSize());

                        //讨论组文件相关
                        int _pageF = 0;
                        List<FileEntity> _dFiles = new List<FileEntity>();
                        FilesDTO _flDTO;
                        do
                        {
                            // Files are paged the same way, using the discussion-group file type
                            // and 0 as the last argument.
                            _flDTO = _opreatorDoc.GetFiles(group.groupId, DtoConverter.ToFileType(FileEntityType.discussionGroup), MySetting.GetFrmPageSize(), _pageF, 0L);
                            foreach (var file in _flDTO.files)
                            {
                                _dFiles.Add(DtoConverter.ToFileEntry(file));
                                _pageF++;
                            }
                        }
                        while (_flDTO.files.Count >= MySetting.GetFrmPageSize());


                        // Each group is stored with its members and files as one local entity.
                        MyCache.GetDiscussionGroupRecore().InserDiscussionGroup(DtoConverter.ToGroupEntity(group, _dMembers, _dFiles));
                        _page++;
                    }
                }
            } while (listGroup.groups.Count >= MySetting.GetFrmPageSize());
            // All inserts are committed together after the last page.
            MyCache.GetDiscussionGroupRecore().Commit();
        }
        /// <summary>
        /// Refresh from the group menu: refetches groups in the background and reloads the group
        /// grid when it is done.
        /// </summary>
        private void toolStripResh_Click(object sender, EventArgs e)
        {
            this.isResh(1);
        }
    }
}
