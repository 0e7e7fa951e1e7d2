/*
 * Builds and drives the right-hand side of a chat window. For a discussion group, it draws a
 * two-tab header. The tab click handler toggles border lines and swaps a message panel for a
 * file-list panel, reloading the file search whenever files are shown. A cell formatter renders
 * each upload percentage as a progress bar in that file grid. It also assembles the side panel of
 * group members, history pages and file transfers, registering the history editor and the member
 * grid in dictionaries keyed by UserId for later handlers. Adding members opens a picker dialog,
 * sends the edit to the discussion service, merges the result into the cached group and rebuilds
 * the member grid.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using ixvatro.torvenex.winform.component;
using Telerik.WinControls.UI;
using ixvatro.torvenex.winform.Frm;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.domain.model;
using System.Drawing;
using ixvatro.torvenex.winform.core;
using ixvatro.component;
using ixvatro.torvenex.winform.component.skin;
using ixvatro.torvenex.winform.Res;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.repository.model;
using Telerik.WinControls;

namespace ixvatro.torvenex.winform
{
    public partial class ChatContent : RadSkinMain
    {
        /// <summary>
        /// 讨论组文件列表单元格格式化（上传进度条）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadGridGroupFileList_CellFormatting(object sender, CellFormattingEventArgs e)
        {
            // Any exception raised while formatting a cell is logged here instead of leaving the
            // grid's formatting event.
            try
            {
                // Selected cells keep the grid's own selection styling; returning here leaves them
                // untouched.
                if (e.CellElement.IsSelected)
                {
                    return;
                }
                // The filtering row is not a data row and has no fileStatus cell to read, so it is
                // skipped.
                if (e.CellElement.RowInfo is GridViewFilteringRowInfo)
                {
                    return;
                }
                // Only data cells are restyled; header and other cell elements fail this cast and
                // are left alone.
                GridDataCellElement gridCell = e.CellElement as GridDataCellElement;
                if (gridCell != null)
                {
                    // Each data cell loses its fill and draws only top and bottom borders, giving
                    // rows separated by horizontal lines.
                    gridCell.DrawFill = false;
                    gridCell.DrawBorder = true;
                    gridCell.BorderBoxStyle = Telerik.WinControls.BorderBoxStyle.TopBottom;
                    gridCell.BorderDrawMode = Telerik.WinControls.BorderDrawModes.NoLeftRightTopBottom;
                    // Children are cleared on every pass because the grid reuses cell elements
                    // while scrolling. Without this, a progress bar added for one row could remain
                    // inside a cell later reused for another row or column.
                    gridCell.Children.Clear();
                    string colName = gridCell.ColumnInfo.Name;
                    if (colName == "fileProgress")
                    {
                        // The bar is drawn only while fileStatus is exactly "NewTask". The
                        // ToString call needs that cell to hold a non-null value; otherwise the
                        // exception is logged and the cell keeps its cleared look.
                        if (gridCell.RowInfo.Cells["fileStatus"].Value.ToString() == "NewTask")
                        {
                            RadProgressBarElement progressBarElement;
                            if (gridCell.Children.Count == 0)
                            {
                                progressBarElement = new RadProgressBarElement();
                                gridCell.Children.Add(progressBarElement);
                                progressBarElement.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                                // Margins of 17 pixels above and 20 below squeeze the bar into a
                                // thin strip inside the row, stretched to the full cell width.
                                progressBarElement.Margin = new Padding(0, 17, 0, 20);
                                progressBarElement.StretchHorizontally = true;
                            }
                            else
                            {
                                progressBarElement = gridCell.Children[0] as RadProgressBarElement;
                            }
                            int val = 0;
                            if (gridCell.Value != null)
                            {
                                try
                                {
                                    // Only the integer part before the first dot is parsed, so
                                    // "45.7" becomes 45 with no rounding. Text that is not a
                                    // number, such as "abc", throws and falls back to 0.
                                    val = Convert.ToInt32(gridCell.Value.ToString().Split('.')[0]);
                                }
                                catch (System.Exception) { val = 0; }
                            }
                            // The percentage is clamped to 0..100, so -5 shows as 0 and 130 as
                            // 100, keeping the bar inside its range.
                            if (val < 0)
                            {
                                val = 0;
                            }
                            else if (val > 100)
                            {
                                val = 100;
                            }
                            progressBarElement.Value1 = val;
                            // The label repeats the clamped value, so 45 is shown as "45%".
                            progressBarElement.Text = val.ToString() + "%";
                        }
                        else
                        {
                            // Rows in any other status have their progress value blanked, so they
                            // show an empty cell instead of a percentage.
                            gridCell.RowInfo.Cells["fileProgress"].Value = string.Empty;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "ChatContent_RadGridGroupFileList_CellFormatting", "加载讨论组文件列表文件图片异常:" + ex.Message);
            }
        }

        /// <summary>
        /// 顶部panle
        /// </summary>
        /// <param name="topPan"></param>
        private void loadTopPagePan(Panel topPan, TempUserClass user)
        {
            // Builds two header tabs: the chat tab at x 13 and the file tab at x 80. Each is a
            // 65x25 panel holding a clickable label. Both labels share Lafile_Click, which tells
            // them apart only by the Names set here, so those names must stay in step with that
            // handler.
            Panel contentPan = new Panel();
            contentPan.Name = "contentPan";
            contentPan.Width = 65;
            contentPan.Height = 25;
            contentPan.Location = new Point(13, 1);
            Label lacnt = new Label();
            lacnt.Name = "lacnt";
            lacnt.Location = new System.Drawing.Point(7, 4);
            // The leading spaces push the text to the right of the icon, since image and text are
            // both left-aligned inside the same 55-pixel label.
            lacnt.Text = "     " + CultureHelper.GetValue("ChatEx");
            lacnt.Cursor = Cursors.Hand;
            lacnt.Click += new EventHandler(Lafile_Click);
            lacnt.AutoSize = false;
            lacnt.Size = new Size(55, 20);
            lacnt.Font = new System.Drawing.Font("微软雅黑", 12, System.Drawing.GraphicsUnit.Pixel);
            lacnt.Image = Res.button.normal.contentIcon;
            lacnt.ForeColor = System.Drawing.Color.FromArgb(80, 80, 80);
            lacnt.ImageAlign = ContentAlignment.MiddleLeft;
            lacnt.TextAlign = ContentAlignment.MiddleLeft;
            contentPan.Controls.Add(lacnt);

            Panel filePan = new Panel();
            filePan.Name = "filePan";
            filePan.Width = 65;
            filePan.Height = 25;
            filePan.Location = new Point(80, 1);
            Label lafile = new Label();
            lafile.Name = "lafile";
            lafile.Location = new System.Drawing.Point(7, 4);
            lafile.Text = "     " + CultureHelper.GetValue("File");
            lafile.Cursor = Cursors.Hand;
            lafile.AutoSize = false;
            lafile.Click += new EventHandler(Lafile_Click);
            lafile.Size = new Size(55, 20);
            lafile.ForeColor = System.Drawing.Color.FromArgb(80, 80, 80);
            lafile.Font = new System.Drawing.Font("微软雅黑", 12, System.Drawing.GraphicsUnit.Pixel);
            lafile.Image = Res.button.normal.groupFolder;
            lafile.ImageAlign = ContentAlignment.MiddleLeft;
            lafile.TextAlign = ContentAlignment.MiddleLeft;

            // Four named one-pixel labels act as tab borders. The left and top lines frame the
            // chat tab (x 12 to 79), and the right-top and right lines frame the file tab (x 78 to
            // 145). The file-tab lines start hidden, so the chat tab first appears as the active
            // one.
            Label laleftLine = new Label();
            laleftLine.Name = "laleftLine";
            laleftLine.Height = 27;
            laleftLine.Width = 1;
            laleftLine.BackColor = System.Drawing.Color.FromArgb(221, 221, 221);
            laleftLine.Location = new Point(12, 1);
            Label laleftTopLine = new Label();
            laleftTopLine.Name = "laleftTopLine";
            laleftTopLine.Height = 1;
            laleftTopLine.Width = 67;
            laleftTopLine.BackColor = System.Drawing.Color.FromArgb(221, 221, 221);
            laleftTopLine.Location = new Point(12, 0);
            Label larigthTopLine = new Label();
            larigthTopLine.Name = "larigthTopLine";
            larigthTopLine.Height = 1;
            larigthTopLine.Width = 67;
            larigthTopLine.Visible = false;
            larigthTopLine.BackColor = System.Drawing.Color.FromArgb(221, 221, 221);
            larigthTopLine.Location = new Point(78, 0);
            Label larigthLine = new Label();
            larigthLine.Name = "larigthLine";
            larigthLine.Visible = false;
            larigthLine.Height = 27;
            larigthLine.Width = 1;
            larigthLine.BackColor = System.Drawing.Color.FromArgb(221, 221, 221);
            larigthLine.Location = new Point(145, 0);

            // This middle divider has no Name, so Lafile_Click never toggles it and it stays
            // visible between the two tabs.
            Label lamidLine = new Label();
            lamidLine.Height = 27;
            lamidLine.Width = 1;
            lamidLine.BackColor = System.Drawing.Color.FromArgb(221, 221, 221);
            lamidLine.Location = new Point(78, 1);

            // All border lines and both tab panels go straight into topPan. Lafile_Click depends
            // on this layout: it walks from a label up two parents to reach topPan and finds the
            // lines there by name.
            topPan.Controls.Add(larigthTopLine);
            topPan.Controls.Add(laleftTopLine);
            topPan.Controls.Add(laleftLine);
            topPan.Controls.Add(lamidLine);
            topPan.Controls.Add(larigthLine);
            filePan.Controls.Add(lafile);
            topPan.Controls.Add(contentPan);
            topPan.Controls.Add(filePan);
        }
        /// <summary>
        /// 切换对话与文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Lafile_Click(object sender, EventArgs e)
        {
            try
            {

                // Expects sender to be one of the tab labels built by loadTopPagePan, going label
                // to tab panel to topPan. Any other sender leaves btn or pan null, and the
                // resulting exception is logged.
                Label btn = sender as Label;
                Panel pan = btn.Parent.Parent as Panel;
                // Only labels directly in topPan are examined. The lines named for the clicked tab
                // are shown and the other tab's lines are hidden, moving the frame to the active
                // tab. Labels with other names are left as they are.
                foreach (Control cont in pan.Controls)
                {
                    if (cont is Label)
                    {
                        Label con = cont as Label;
                        switch (btn.Name)
                        {
                            case "lacnt":
                                switch (con.Name)
                                {
                                    case "laleftLine":
                                    case "laleftTopLine":
                                        con.Visible = true;
                                        break;
                                    case "larigthTopLine":
                                    case "larigthLine":
                                        con.Visible = false;
                                        break;
                                }
                                break;
                            case "lafile":
                                switch (con.Name)
                                {
                                    case "laleftLine":
                                    case "laleftTopLine":
                                        con.Visible = false;
                                        break;
                                    case "larigthTopLine":
                                    case "larigthLine":
                                        con.Visible = true;
                                        break;
                                }
                                break;
                        }


                    }
                }
                // The panel holding topPan must also hold sibling panels named "msgPan" and
                // "fileListPan". Depending on the clicked tab, one is shown and the other hidden;
                // other panels are not touched.
                Panel pan_par = (pan.Parent as Panel);
                foreach (Control panchild in pan_par.Controls)
                {
                    if (panchild is Panel)
                    {
                        Panel panel = panchild as Panel;
                        switch (btn.Name)
                        {
                            case "lacnt":
                                switch (panel.Name)
                                {
                                    case "msgPan":
                                        panel.Visible = true;
                                        break;
                                    case "fileListPan":
                                        panel.Visible = false;
                                        break;
                                }
                                break;
                            case "lafile":
                                switch (panel.Name)
                                {
                                    case "msgPan":
                                        panel.Visible = false;
                                        break;
                                    case "fileListPan":
                                        panel.Visible = true;
                                        // Sizes the file grid's second column to the panel width
                                        // less 410 pixels, so a 900-pixel panel gives 490. The
                                        // grid is looked up by CurrentUser.UserId; a missing entry
                                        // throws and is logged before the search below runs.
                                        radGroupFileList[CurrentUser.UserId].Columns[1].Width = panel.Width - 410;
                                        // Every switch to the file tab reloads the list, passing
                                        // an empty keyword for the current chat's id.
                                        searchGroupFile(string.Empty, null, CurrentUser.UserId);
                                        break;
                                }
                                break;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "ChatContent_Lafile_Click", "讨论组对话与文件切换时异常：" + ex.Message);
            }
        }
        /// <summary>
        /// 初始化个人聊天窗体添加的panle
        /// </summary>
        /// <param name="user">用户对象</param>
        /// <returns>panle</returns>
        private Panel InitUserChatRightContentAreaControl(TempUserClass user)
        {
            // The outer panel docks to the right and is visible from the start only for groups.
            // Its Tag holds the user id, while the header panels and labels hold the whole user
            // object.
            Panel panRightBottomControl = new Panel();
            panRightBottomControl.Size = new Size(350, 510);
            panRightBottomControl.Dock = DockStyle.Right;
            panRightBottomControl.Visible = user.IsGroup;
            panRightBottomControl.AutoScroll = false;
            panRightBottomControl.Paint += new PaintEventHandler(LeftTopBorder_Paint);
            panRightBottomControl.Name = "rightMenu";
            panRightBottomControl.Tag = user.UserId;
            // The one-pixel left and top padding insets every docked child from those two edges of
            // the panel.
            panRightBottomControl.Padding = new Padding(1, 1, 0, 0);
            Panel panRightTopControl = new Panel();
            panRightTopControl.Size = new Size(350, 27);
            panRightTopControl.Visible = true;
            panRightTopControl.Dock = DockStyle.Top;
            panRightTopControl.Name = "rightTopPanle";
            panRightTopControl.Tag = user;
            // Three header tabs are built: group members, history and file transfer, each a white
            // panel with a label. History and file transfer wire their click handler to both panel
            // and label, so a click anywhere on the tab reaches it. The member tab gets no handler
            // here.
            Panel panDiscussionGroup = new Panel();
            panDiscussionGroup.Size = new System.Drawing.Size(90, 25);
            panDiscussionGroup.Location = new System.Drawing.Point(0, 0);
            panDiscussionGroup.Padding = new Padding(0);
            panDiscussionGroup.Name = "btDiscussionGroup";
            panDiscussionGroup.Visible = true;
            panDiscussionGroup.BackColor = System.Drawing.Color.White;
            panDiscussionGroup.Tag = user;
            Label lblDiscussionGroup = new Label();
            lblDiscussionGroup.Location = new System.Drawing.Point(12, 3);
            lblDiscussionGroup.Text = CultureHelper.GetValue("GroupUser");
            lblDiscussionGroup.Name = "lblDiscussionGroup";
            lblDiscussionGroup.Font = new System.Drawing.Font("微软雅黑", 12, System.Drawing.GraphicsUnit.Pixel);
            lblDiscussionGroup.ForeColor = System.Drawing.Color.FromArgb(80, 80, 80);
            lblDiscussionGroup.Tag = user;
            panDiscussionGroup.Controls.Add(lblDiscussionGroup);
            Panel panHistory = new Panel();
            panHistory.Size = new System.Drawing.Size(80, 25);
            panHistory.Padding = new Padding(0);
            panHistory.Name = "btHistory";
            panHistory.Visible = true;
            panHistory.BackColor = System.Drawing.Color.White;
            panHistory.Click += new EventHandler(btHistory_Click);
            panHistory.Tag = user;
            Label lblHistory = new Label();
            lblHistory.Location = new System.Drawing.Point(12, 3);
            lblHistory.Text = CultureHelper.GetValue("ChatMsgHistory");
            lblHistory.Name = "lblHistory";
            lblHistory.Font = new System.Drawing.Font("微软雅黑", 12, System.Drawing.GraphicsUnit.Pixel);
            lblHistory.ForeColor = System.Drawing.Color.FromArgb(80, 80, 80);
            lblHistory.Click += new EventHandler(btHistory_Click);
            lblHistory.Tag = user;
            panHistory.Controls.Add(lblHistory);
            Panel panFileTran = new Panel();
            panFileTran.Size = new System.Drawing.Size(80, 25);
            panFileTran.Padding = new Padding(0);
            panFileTran.Visible = true;
            panFileTran.Name = "btnFileTran";
            panFileTran.BackColor = System.Drawing.Color.White;
            panFileTran.Click += new EventHandler(btnFileTran_Click);
            panFileTran.Tag = user;
            Label lblFileTran = new Label();
            lblFileTran.Location = new System.Drawing.Point(12, 3);
            lblFileTran.Text = CultureHelper.GetValue("ChatFileTran");
            lblFileTran.Name = "lblFileTran";
            lblFileTran.Font = new System.Drawing.Font("微软雅黑", 12, System.Drawing.GraphicsUnit.Pixel);
            lblFileTran.ForeColor = System.Drawing.Color.FromArgb(80, 80, 80);
            lblFileTran.Tag = user;
            lblFileTran.Click += new EventHandler(btnFileTran_Click);
            panFileTran.Controls.Add(lblFileTran);
            // One-pixel labels form the header's underlines and vertical dividers; their positions
            // are set below, depending on whether the chat is a group.
            Label lblLineBottomDiscussionGroup = new Label();
            lblLineBottomDiscussionGroup.Size = new System.Drawing.Size(90, 1);
            lblLineBottomDiscussionGroup.BackColor = borderColor;
            lblLineBottomDiscussionGroup.Location = new System.Drawing.Point(1, 26);
            lblLineBottomDiscussionGroup.Name = "lblLineBottomDiscussionGroup";
            Label lblLineBottomHistory = new Label();
            lblLineBottomHistory.Size = new System.Drawing.Size(81, 1);
            lblLineBottomHistory.BackColor = borderColor;
            lblLineBottomHistory.Name = "lblLineBottomHistory";
            Label lblLineBottomFileTran = new Label();
            lblLineBottomFileTran.Size = new System.Drawing.Size(80, 1);
            lblLineBottomFileTran.BackColor = borderColor;
            lblLineBottomFileTran.Name = "lblLineBottomFileTran";
            Label lblLineBottomRight = new Label();
            lblLineBottomRight.Size = new System.Drawing.Size(190, 1);
            lblLineBottomRight.BackColor = borderColor;
            lblLineBottomRight.Name = "lblLineBottomRight";
            Label lblLineMid = new Label();
            lblLineMid.Size = new System.Drawing.Size(1, 26);
            lblLineMid.BackColor = borderColor;
            lblLineMid.Name = "lblLineMid";
            Label lblLine1 = new Label();
            lblLine1.Size = new System.Drawing.Size(1, 26);
            lblLine1.BackColor = borderColor;
            Label lblLine2 = new Label();
            lblLine2.Size = new System.Drawing.Size(1, 26);
            lblLine2.BackColor = borderColor;
            // For a group, the panel narrows to 160, the member tab sits at x 0, history is hidden
            // and file transfer starts at 172. For a one-to-one chat, the panel is 350 wide,
            // history starts at 0 and file transfer at 81. In that case the member tab and its
            // underline are never added.
            if (user.IsGroup)
            {
                panRightBottomControl.Size = new System.Drawing.Size(160, 510);
                panHistory.Visible = false;
                panHistory.Location = new System.Drawing.Point(91, 0);
                panFileTran.Location = new System.Drawing.Point(172, 0);
                lblLine1.Location = new System.Drawing.Point(171, 0);
                lblLineBottomHistory.Location = new System.Drawing.Point(91, 26);
                lblLineBottomFileTran.Location = new System.Drawing.Point(172, 26);
                lblLineBottomRight.Location = new System.Drawing.Point(252, 26);
                lblLineMid.Location = new System.Drawing.Point(171, 0);
                lblLine2.Location = new System.Drawing.Point(252, 0);
                panRightTopControl.Controls.Add(lblLineBottomDiscussionGroup);
                panRightTopControl.Controls.Add(panDiscussionGroup);
            }
            else
            {
                panRightBottomControl.Size = new System.Drawing.Size(350, 510);
                panHistory.Location = new System.Drawing.Point(0, 0);
                panFileTran.Location = new System.Drawing.Point(81, 0);
                lblLineMid.Location = new System.Drawing.Point(81, 0);
                lblLine1.Location = new System.Drawing.Point(161, 0);
                lblLineBottomHistory.Location = new System.Drawing.Point(1, 26);
                lblLineBottomFileTran.Location = new System.Drawing.Point(81, 26);
                lblLineBottomRight.Location = new System.Drawing.Point(161, 26);
                lblLine2.Location = new System.Drawing.Point(161, 0);
            }
            panRightTopControl.Controls.Add(lblLineBottomHistory);
            panRightTopControl.Controls.Add(lblLineBottomFileTran);
            panRightTopControl.Controls.Add(lblLineBottomRight);
            panRightTopControl.Controls.Add(panHistory);
            panRightTopControl.Controls.Add(lblLineMid);
            panRightTopControl.Controls.Add(panFileTran);
            panRightTopControl.Controls.Add(lblLine1);
            panRightTopControl.Controls.Add(lblLine2);
            Panel panDiscussionGroupContent = new Panel();
            panDiscussionGroupContent.Padding = new Padding(0);
            panDiscussionGroupContent.Dock = DockStyle.Fill;
            panDiscussionGroupContent.Visible = true;
            panDiscussionGroupContent.AutoScroll = false;
            panDiscussionGroupContent.Name = "DiscussionGroupPanl";
            panDiscussionGroupContent.Tag = user.UserId;
            Panel panHistoryContent = new Panel();
            panHistoryContent.Padding = new Padding(0);
            panHistoryContent.Dock = DockStyle.Fill;
            panHistoryContent.Visible = true;
            panHistoryContent.AutoScroll = true;
            panHistoryContent.Name = "historyPanle";
            panHistoryContent.Tag = user.UserId;
            RadRichTextEditor richTextEditor = new RadRichTextEditor();
            richTextEditor.Name = "radRichTextEditor";
            richTextEditor.Dock = DockStyle.Fill;
            richTextEditor.BorderColor = System.Drawing.Color.White;
            richTextEditor.IsReadOnly = true;
            richTextEditor.ShowComments = false;
            richTextEditor.IsInHeaderFooterEditMode = false;
            richTextEditor.IsContextMenuEnabled = false;
            richTextEditor.IsSelectionMiniToolBarEnabled = false;//滑动窗体禁止显示格式工具栏
            // Starts this user's history paging at page 1. Dictionary.Add throws on a repeated
            // key, so building this panel twice for the same UserId fails here unless the earlier
            // entry was removed.
            userMsgPageCurrentDic.Add(user.UserId, 1);
            richTextEditor.ThemeName = "Office2013Light";
            // The editor is registered per user and also becomes the current history editor, so
            // that field points at the most recently built panel.
            RichTextDic.Add(user.UserId, richTextEditor);
            CurrentHistoryMsgRichText = richTextEditor;
            #region 聊记录下面工具条
            // A 30-pixel bar docked at the bottom holds a 100-pixel panel docked right, with four
            // 25x25 paging buttons at x 0, 25, 50 and 75. All four share PageTurn_Click, carry the
            // user in Tag and differ only by Name.
            Panel panHistoryContentBottom = new Panel();
            panHistoryContentBottom.Size = new Size(350, 30);
            panHistoryContentBottom.Padding = new Padding(0);
            panHistoryContentBottom.Dock = DockStyle.Bottom;
            panHistoryContentBottom.Visible = true;
            panHistoryContentBottom.AutoScroll = true;
            panHistoryContentBottom.Name = "historyBottomPanle";
            panHistoryContentBottom.Tag = user.UserId;

            Panel panBtns = new Panel();
            panBtns.Width = 100;
            panBtns.Height = 30;
            panBtns.Dock = DockStyle.Right;
            panBtns.Name = "btnPanelD";

            PictureBox picFirst = new PictureBox();
            picFirst.Location = new Point(0, 7);
            picFirst.Size = new Size(25, 25);
            picFirst.Image = Res.button.normal.FirstPage;
            picFirst.Tag = user;
            picFirst.Name = "First";
            picFirst.Cursor = Cursors.Hand;
            picFirst.Click += new EventHandler(PageTurn_Click);
            PictureBox picPrivous = new PictureBox();
            picPrivous.Location = new Point(25, 7);
            picPrivous.Size = new Size(25, 25);
            picPrivous.Image = Res.button.normal.PreviousPage;
            picPrivous.Tag = user;
            picPrivous.Name = "Previous";
            picPrivous.Cursor = Cursors.Hand;
            picPrivous.Click += new EventHandler(PageTurn_Click);
            PictureBox picNext = new PictureBox();
            picNext.Location = new Point(50, 7);
            picNext.Size = new Size(25, 25);
            picNext.Image = Res.button.normal.NextPage;
            picNext.Tag = user;
            picNext.Name = "Next";
            picNext.Cursor = Cursors.Hand;
            picNext.Click += new EventHandler(PageTurn_Click);
            PictureBox picLast = new PictureBox();
            picLast.Location = new Point(75, 7);
            picLast.Size = new Size(25, 25);
            picLast.Image = Res.button.normal.LastPage;
            picLast.Tag = user;
            picLast.Name = "Last";
            picLast.Cursor = Cursors.Hand;
            picLast.Click += new EventHandler(PageTurn_Click);

            // A hidden placeholder text at 120,180 in the history area; it is added before the
            // editor.
            System.Windows.Forms.Label laShowInfo = new System.Windows.Forms.Label();
            laShowInfo.Name = "laShowInfo";
            laShowInfo.TabIndex = 0;
            laShowInfo.Text = CultureHelper.GetValue("NoChatMsg");
            laShowInfo.ForeColor = System.Drawing.Color.FromArgb(204, 204, 204);
            laShowInfo.BackColor = System.Drawing.Color.White;
            laShowInfo.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.GraphicsUnit.Pixel);
            laShowInfo.AutoSize = true;
            laShowInfo.Visible = false;
            laShowInfo.Location = new System.Drawing.Point(120, 180);
            panBtns.Controls.Add(picFirst);
            panBtns.Controls.Add(picPrivous);
            panBtns.Controls.Add(picNext);
            panBtns.Controls.Add(picLast);
            panHistoryContentBottom.Controls.Add(panBtns);
            #endregion
            // WinForms lays out docked controls from the last added to the first. The bottom bar,
            // added last, therefore takes its 30 pixels before the editor fills the rest.
            panHistoryContent.Controls.Add(laShowInfo);
            panHistoryContent.Controls.Add(richTextEditor);
            panHistoryContent.Controls.Add(panHistoryContentBottom);
            Panel panFileTranContent = new Panel();
            panFileTranContent.Padding = new Padding(5, 3, 5, 3);
            panFileTranContent.Size = new Size(350, 510);
            panFileTranContent.Dock = DockStyle.Fill;
            panFileTranContent.Visible = true;
            panFileTranContent.AutoScroll = true;
            panFileTranContent.Name = "fileTranPanel";
            panFileTranContent.Tag = user.UserId;
            panRightBottomControl.Controls.Add(panHistoryContent);
            // For groups, the member list is the content shown first, while history and
            // file-transfer content start hidden.
            if (user.IsGroup)
            {
                panHistoryContent.Visible = false;
                panFileTranContent.Visible = false;
                Panel panAddUser = new Panel();
                panAddUser.Height = 37;
                panAddUser.Dock = DockStyle.Top;
                PictureBox picAddUser = new PictureBox();
                picAddUser.Height = 28;
                picAddUser.Width = 28;
                picAddUser.Image = Res.button.normal.AddUser;
                picAddUser.SizeMode = PictureBoxSizeMode.Zoom;
                picAddUser.Cursor = Cursors.Hand;
                picAddUser.Click += new EventHandler(PicAddUser_Click);
                picAddUser.Location = new System.Drawing.Point(6, 4);
                Label laAddUser = new Label();
                laAddUser.Text = CultureHelper.GetValue("AddGroupUser");
                laAddUser.Cursor = Cursors.Hand;
                laAddUser.Click += new EventHandler(PicAddUser_Click);
                laAddUser.Font = new System.Drawing.Font("微软雅黑", 12, System.Drawing.GraphicsUnit.Pixel);
                laAddUser.ForeColor = System.Drawing.Color.FromArgb(120, 120, 120);
                laAddUser.Location = new System.Drawing.Point(38, 9);
                panAddUser.Controls.Add(picAddUser);
                panAddUser.Controls.Add(laAddUser);
                //讨论组人员
                RadGridView gridView = IntiGradView(user.UserId);
                // The member grid is kept in radGrouoUserGridView under this UserId so
                // PicAddUser_Click can find and refill it. Add throws if an entry for this id
                // already exists.
                radGrouoUserGridView.Add(user.UserId, gridView);
                panDiscussionGroupContent.Controls.Add(gridView);
                // The add-member bar is added after the grid, so it is docked to the top first and
                // the grid fills the space below it.
                panDiscussionGroupContent.Controls.Add(panAddUser);
                panRightBottomControl.Controls.Add(panDiscussionGroupContent);
            }
            panRightBottomControl.Controls.Add(panFileTranContent);
            // The header strip is added last, so it takes the top 27 pixels before the Fill
            // content panels are laid out beneath it.
            panRightBottomControl.Controls.Add(panRightTopControl);
            return panRightBottomControl;
        }
        /// <summary>
        /// 讨论组添加用户
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void PicAddUser_Click(object sender, EventArgs e)
        {
            try
            {
                // The picker is shown modally, and nothing changes unless it closes with OK.
                FrmSelectPersonnelss select = new FrmSelectPersonnelss();
                select.ShowDialog();
                if (select.DialogResult == DialogResult.OK)
                {

                    List<GroupUserEntity> groupUserList = select.groupUserList;
                    // The group is looked up with CurrentUser.UserId, so the open chat's id serves
                    // as the group id. If no group is found, the null reference below is caught
                    // and logged.
                    GroupEntity group = MyCache.GetDiscussionGroupRecore().GetGroupEntityById(CurrentUser.UserId);

                    // Each selected user becomes a member parameter carrying only userId and type.
                    List<GroupMemberParam> memberparmList = new List<GroupMemberParam>();
                    foreach (GroupUserEntity item in groupUserList)
                    {
                        GroupMemberParam param = new GroupMemberParam();
                        param.userId = item.userId;
                        param.type = item.type;
                        memberparmList.Add(param);
                    }

                    // The remove list stays empty and the group's current name and notice are
                    // resent unchanged, so this edit only adds members.
                    List<long> removeUserIds = new List<long>();

                    // Local state changes only when GroupEdit returns a non-null result; otherwise
                    // the cache and the grid stay as they were.
                    if (discussionService.GroupEdit(group.groupId, group.name, group.notice, removeUserIds, memberparmList) != null)
                    {
                        // 添加成员
                        foreach (GroupUserEntity tmpUsers in groupUserList)
                        {
                            // Selected users already in the group, matched by userId, are skipped,
                            // so choosing someone twice adds no duplicate entry.
                            GroupUserEntity user = group.groupUserList.Find(o => o.userId == tmpUsers.userId);
                            if (user == null)
                            {
                                group.groupUserList.Add(tmpUsers);
                            }
                        }

                        // The merged group is written back to the cache, so later reads of this
                        // group see the new members.
                        MyCache.GetDiscussionGroupRecore().ReplaceDiscussionGroup(group);

                        RadGridView gridView = radGrouoUserGridView[CurrentUser.UserId];
                        // The grid is cleared and rebuilt from the full member list rather than
                        // appending only the new rows.
                        gridView.Rows.Clear();

                        if (group.groupUserList != null)
                        {
                            foreach (GroupUserEntity groupUser in group.groupUserList)
                            {
                                // The row count is read before AddNew so it equals the new row's
                                // index: with 3 rows, count is 3 and the added row is Rows[3].
                                int count = gridView.Rows.Count;
                                gridView.Rows.AddNew();
                                gridView.Rows[count].Cells["userName"].Value = groupUser.name;
                                // A missing gender defaults the image cell's tag to "m".
                                if (string.IsNullOrEmpty(groupUser.gender))
                                {
                                    gridView.Rows[count].Cells["userImage"].Tag = "m";
                                }
                                else
                                {
                                    gridView.Rows[count].Cells["userImage"].Tag = groupUser.gender;
                                }
                                // The row Tag keeps the member's userId alongside the displayed
                                // name.
                                gridView.Rows[count].Tag = groupUser.userId;
                            }
                        }
                        // This stores back the same grid object already held under this key.
                        radGrouoUserGridView[CurrentUser.UserId] = gridView;
                    }
                }
            }
            catch (Exception ex)
            {
                string type = ex.Message;
                // An exception whose message is exactly "error500" also shows a failed-to-add
                // message; every exception, including that one, is logged.
                if (type == "error500")
                {
                    _opreatorDoc.ShowMsgInfo("AddGroupUserFailed", "Information",true);
                }
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "ChatContent_PicAddUser_Click", "聊天窗体添加成员事件异常：" + ex.Message);
            }
        }
    }
}
