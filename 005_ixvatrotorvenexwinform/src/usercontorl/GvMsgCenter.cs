/*
 * Message-center grid showing one of three lists chosen by the view type given to the constructor:
 * system messages from the user message store, or file or share dynamics from the other-message
 * store. LoadData reads the local stores on the calling thread, rebuilds all rows and keeps each
 * source object in the row Tag, and unread rows get a light blue fill. Double-clicking marks a row
 * read both in the grid and in its store. A system message then opens its link if that is an
 * absolute http or https address, while a dynamic is resolved to a FileEntity and raised as a
 * "Jump" double-click.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.component.Contorl;
using ixvatro.torvenex.winform.component.Contorl.CustomControl;
using ixvatro.torvenex.winform.core;

namespace ixvatro.torvenex.winform.usercontorl
{
    /// <summary>
    /// 消息中心：文件消息、分享消息（消息通道收到后存在本地的动态）和系统消息。
    /// 双击动态标为已读并跳到文件所在位置，双击系统消息打开它的详情链接
    /// </summary>
    [Serializable]
    public class GvMsgCenter : PelrafenListView
    {
        /// <summary>
        /// Module name written with every log entry from this control.
        /// </summary>
        private static string _ModuleName = "GvMsgCenter";
        /// <summary>
        /// 本地动态表的类型（与 NetSocketMsg 保存时一致）：空间动态为文件消息，用户动态为分享消息
        /// </summary>
        private const int FileDynamicType = 32768;
        /// <summary>
        /// Besides choosing the table, this type decides whether a double-click also calls
        /// ConfirmShareMsg for the file.
        /// </summary>
        private const int ShareDynamicType = 16384;
        private BaseOpreator _opreatorDoc = BaseOpreator.CIOpreatorFLogic();
        /// <summary>
        /// Set once in the constructor; it decides the column headers, the data source and how a
        /// double-click is handled.
        /// </summary>
        private AllViewType _selType;
        private EventArgsEx eArgs = new EventArgsEx();
        /// <summary>
        /// Background for unread rows, applied cell by cell in SetReadStyle.
        /// </summary>
        private readonly Color unReadColor = Color.FromArgb(220, 235, 245);

        private PelrafenPanel panelHeader = new PelrafenPanel();
        private PelrafenPanel panelGridViewList = new PelrafenPanel();
        private PelrafenHeaderOperationButton btnRefresh = new PelrafenHeaderOperationButton(CultureHelper.GetValue("Refresh"));
        private RadGridView radGridView = new RadGridView();
        private Label laShowInfo = new PelrafenLabel();

        /// <summary>
        /// Setup exceptions are logged and swallowed, so construction does not fail even if the
        /// grid is not built.
        /// </summary>
        public GvMsgCenter(AllViewType selType)
        {
            try
            {
                _selType = selType;
                InitMainControl();
                InitGridView();
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, _ModuleName, ex.Message);
            }
        }

        #region 初始化控件
        private void InitMainControl()
        {
            this.Dock = DockStyle.Fill;
            panelHeader.Dock = DockStyle.Top;
            panelHeader.Height = 60;
            panelGridViewList.Dock = DockStyle.Fill;

            btnRefresh.Image = Res.button.normal.navrefresh;
            btnRefresh.Location = new Point(11, (panelHeader.Height - PelrafenHeaderOperationButton.btnHeight) / 2);
            // Refresh just reloads; no loading guard is needed because LoadData runs synchronously
            // on the UI thread.
            btnRefresh.Click += (s, e) => LoadData();
            panelHeader.Controls.Add(btnRefresh);

            // The fill panel is added before the top-docked header so the header takes its strip
            // first.
            this.Controls.Add(panelGridViewList);
            this.Controls.Add(panelHeader);
        }

        private void InitGridView()
        {
            this.radGridView.Name = "gvMsg";
            // Only the header texts differ between system messages and dynamics; AddRow fills the
            // same four columns by index in both cases.
            bool isSysMsg = _selType == AllViewType.Msg_SysMsg;
            AddTextColumn("Name", CultureHelper.GetValue(isSysMsg ? "Message" : "FileName"), 260);
            AddTextColumn("Content", CultureHelper.GetValue(isSysMsg ? "ViewDetails" : "Opreation"), 260);
            AddTextColumn("User", CultureHelper.GetValue(isSysMsg ? "From" : "Opreater"), 100);
            AddTextColumn("Time", CultureHelper.GetValue("OpreationDt"), 150);
            this.radGridView.ShowRowHeaderColumn = false;
            this.radGridView.AllowAddNewRow = false;
            this.radGridView.AllowEditRow = false;
            this.radGridView.AllowRowResize = false;
            this.radGridView.ShowGroupPanel = false;
            this.radGridView.EnableSorting = false;
            // Single selection; the double-click handler works from e.Row, not from the selection.
            this.radGridView.MultiSelect = false;
            this.radGridView.TableElement.RowHeight = 40;
            this.radGridView.TableElement.TableHeaderHeight = 30;
            this.radGridView.ThemeName = "Office2013Light";
            this.radGridView.Font = new Font("微软雅黑", 12, GraphicsUnit.Pixel);
            this.radGridView.Dock = DockStyle.Fill;
            this.radGridView.CellDoubleClick += new GridViewCellEventHandler(RadGridView_CellDoubleClick);

            this.laShowInfo.Text = CultureHelper.GetValue("InfoNoMsg");
            this.laShowInfo.ForeColor = Color.FromArgb(204, 204, 204);
            this.laShowInfo.Font = new Font("微软雅黑", 12, GraphicsUnit.Pixel);
            this.laShowInfo.AutoSize = true;
            this.laShowInfo.Visible = false;
            this.laShowInfo.Location = new Point(300, 150);

            this.panelGridViewList.Controls.Add(this.laShowInfo);
            this.panelGridViewList.Controls.Add(this.radGridView);
        }

        private void AddTextColumn(string name, string headerText, int width)
        {
            GridViewTextBoxColumn column = new GridViewTextBoxColumn();
            column.Name = name;
            column.HeaderText = headerText;
            column.Width = width;
            column.ReadOnly = true;
            column.AutoEllipsis = true;
            column.TextAlignment = ContentAlignment.MiddleLeft;
            column.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            this.radGridView.MasterTemplate.Columns.Add(column);
        }

        public override RadGridView GridView
        {
            get { return this.radGridView; }
            set { this.radGridView = value; }
        }
        #endregion

        #region 加载数据
        /// <summary>
        /// 从本地消息库读取，新的在前
        /// </summary>
        public override void LoadData()
        {
            // A failure is logged only, and the grid keeps whatever rows were added before it.
            try
            {
                this.radGridView.Rows.Clear();
                int count = 0;
                if (_selType == AllViewType.Msg_SysMsg)
                {
                    // 系统消息以伪发送者 -4（平台）、-3（企业）存在聊天消息库里
                    List<MsgContentDTO> msgs = new List<MsgContentDTO>();
                    // The null-coalescing fallback gives AddRange an empty array when the store
                    // returns null.
                    msgs.AddRange(MyCache.GetUserMsgRecord().GetUserMsgByUserIdEx(-4, 0) ?? new MsgContentDTO[0]);
                    msgs.AddRange(MyCache.GetUserMsgRecord().GetUserMsgByUserIdEx(-3, 0) ?? new MsgContentDTO[0]);
                    // Messages without a SystemMsgBody are dropped; ordering uses the outer
                    // sendTime while the displayed time comes from SystemMsgBody.sendTime.
                    foreach (MsgContentDTO msg in msgs.Where(o => o.SystemMsgBody != null).OrderByDescending(o => o.sendTime))
                    {
                        // Sender -3 is labelled with the EnterpriseFiles text and any other
                        // sender, here -4, with SysTitle.
                        AddRow(msg.SystemMsgBody.title, msg.SystemMsgBody.content,
                            CultureHelper.GetValue(msg.senderId == -3 ? "EnterpriseFiles" : "SysTitle"),
                            msg.SystemMsgBody.sendTime, msg.IsRead, msg);
                        count++;
                    }
                }
                else
                {
                    // Any view type other than Msg_SysMsg and Msg_FileMsg reads share dynamics.
                    int type = _selType == AllViewType.Msg_FileMsg ? FileDynamicType : ShareDynamicType;
                    // Rows keep the order in which the store returns the dynamics.
                    foreach (ShareDynamicDTO dynamic in MyCache.GetOtherMsgRecord().GetSDymaincs(type))
                    {
                        AddRow(dynamic.name, dynamic.operation, dynamic.updateUserName, dynamic.updateTime, dynamic.read, dynamic);
                        count++;
                    }
                }
                // The no-message label shows only when no row was added.
                this.laShowInfo.Visible = count == 0;
                this.laShowInfo.BringToFront();
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, ex.Message);
            }
        }

        /// <summary>
        /// The time is converted with DateHelper.JavaDateToLocaTime; a value of 0 or less leaves
        /// the time cell blank.
        /// </summary>
        private void AddRow(string name, string content, string user, long time, bool isRead, object tag)
        {
            // Read before AddNew so it is the index of the new row.
            int index = this.radGridView.Rows.Count;
            this.radGridView.Rows.AddNew();
            GridViewRowInfo row = this.radGridView.Rows[index];
            row.Cells[0].Value = name;
            row.Cells[1].Value = content;
            row.Cells[2].Value = user;
            row.Cells[3].Value = time > 0 ? DateHelper.JavaDateToLocaTime(time).ToString("yyyy/MM/dd HH:mm:ss") : string.Empty;
            // The DTO type kept here decides which branch the double-click handler takes.
            row.Tag = tag;
            SetReadStyle(row, isRead);
        }

        /// <summary>
        /// Reset clears the custom fill, so calling this with true after false returns the row to
        /// the theme colours.
        /// </summary>
        private void SetReadStyle(GridViewRowInfo row, bool isRead)
        {
            // 未读的行用浅蓝底色标出
            foreach (GridViewCellInfo cell in row.Cells)
            {
                if (isRead)
                {
                    cell.Style.Reset();
                }
                else
                {
                    cell.Style.CustomizeFill = true;
                    cell.Style.BackColor = unReadColor;
                }
            }
        }
        #endregion

        /// <summary>
        /// 双击：标为已读；动态跳到文件所在位置，系统消息打开 http(s) 详情链接
        /// </summary>
        private void RadGridView_CellDoubleClick(object sender, GridViewCellEventArgs e)
        {
            // Rows without a Tag are ignored, so no store is touched.
            if (e.Row == null || e.Row.Tag == null)
            {
                return;
            }
            try
            {
                // The row is styled as read before the store update; if that update throws, the
                // row still looks read until the next load.
                SetReadStyle(e.Row, true);
                if (e.Row.Tag is MsgContentDTO)
                {
                    MsgContentDTO msg = (MsgContentDTO)e.Row.Tag;
                    // System messages are written back on every double-click, even when already
                    // read.
                    msg.IsRead = true;
                    MyCache.GetUserMsgRecord().UpdatedUserMsg(msg);
                    Uri detailsUri;
                    // The link is trimmed and opened through the shell only if it parses as an
                    // absolute http or https URI; other links are ignored without a message.
                    if (!string.IsNullOrEmpty(msg.SystemMsgBody.link)
                        && Uri.TryCreate(msg.SystemMsgBody.link.Trim(), UriKind.Absolute, out detailsUri)
                        && (detailsUri.Scheme == Uri.UriSchemeHttp || detailsUri.Scheme == Uri.UriSchemeHttps))
                    {
                        System.Diagnostics.Process.Start(detailsUri.AbsoluteUri);
                    }
                    // Returning here keeps a system message away from the ShareDynamicDTO cast
                    // below.
                    return;
                }
                // AddRow tags rows only with MsgContentDTO or ShareDynamicDTO, so any other Tag
                // here is a dynamic.
                ShareDynamicDTO dynamic = (ShareDynamicDTO)e.Row.Tag;
                // Recomputed exactly as in LoadData, so the record is written back to the table it
                // came from.
                int type = _selType == AllViewType.Msg_FileMsg ? FileDynamicType : ShareDynamicType;
                // Only unread dynamics touch the store, and for share dynamics ConfirmShareMsg is
                // also called with the file id.
                if (!dynamic.read)
                {
                    dynamic.read = true;
                    if (type == ShareDynamicType)
                    {
                        _opreatorDoc.ConfirmShareMsg(dynamic.fileId);
                    }
                    MyCache.GetOtherMsgRecord().ReplaceSDymainc(dynamic, type, true);
                }
                // The file lookup runs for read dynamics too; when it returns null no jump is
                // raised.
                FileEntity file = _opreatorDoc.GetFileInfo(dynamic.fileId, dynamic.type, dynamic.shareId);
                if (file != null)
                {
                    // The dynamic's shareId is copied onto the looked-up file before it is raised.
                    file.shareId = dynamic.shareId;
                    this.eArgs.file = file;
                    this.eArgs.EventSource = "Jump";
                    OnDoubleClick(eArgs);
                }
            }
            catch (Exception ex)
            {
                // Failures from the store, ConfirmShareMsg or the file lookup are shown to the
                // user and logged.
                _opreatorDoc.ShowMsgInfo(_opreatorDoc.ErrShowInfo(ex.Message), "Information", false);
                LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, ex.Message);
            }
        }
    }
}
