/*
 * Builds the member list grid for a discussion group and the message-entry area of a chat view,
 * and handles the actions wired into both. The grid has two columns: an avatar column drawn in
 * CellFormatting and a name column. Each row keeps the member's userId in its Tag. A context menu
 * on the grid offers "send message", plus "remove member" when the current user's memberType is
 * "owner". The menu handlers find the active grid in radGrouoUserGridView under
 * CurrentUser.UserId. Controls in the send area carry the conversation's TempUserClass as Tag, and
 * cloud-file sends become local message records in MyCache.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Telerik.WinControls;
using Telerik.WinControls.Data;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component.skin;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.winform.core;
using ixvatro.torvenex.winform.Frm;
using ixvatro.component;
using ixvatro.torvenex.domain.model;
using ixvatro.torvenex.domain.model.param;
namespace ixvatro.torvenex.winform
{
    public partial class ChatContent : RadSkinMain
    {
        /// <summary>
        /// Returns a new grid for one group. The group is read from the discussion-group cache
        /// twice: once to decide which menu items to add and once to fill the rows. The caller must
        /// place the grid on a form. The menu handlers look it up in radGrouoUserGridView, so it
        /// has to be stored there under the group id.
        /// </summary>
        private RadGridView IntiGradView(long groupId)
        {
            GroupEntity _group = MyCache.GetDiscussionGroupRecore().GetGroupEntityById(groupId);
            ContextMenuStrip _radMenu = new ContextMenuStrip();
            ToolStripMenuItem _tsmiChat = new ToolStripMenuItem();
            _tsmiChat.Text = CultureHelper.GetValue("SendMsg");
            _tsmiChat.Click += new EventHandler(ToolsSendMsg_Click);
            _radMenu.Items.Add(_tsmiChat);
            // If the group is not cached, the menu keeps only the send-message item and no removal
            // option is offered.
            if (_group!=null )
            {
                // The comparison with "owner" is exact and case-sensitive, and a null memberType
                // counts as not owner.
                if (_group.memberType != null&&_group.memberType.Equals("owner"))
                {
                    ToolStripMenuItem _tsmiRemovedGroup = new ToolStripMenuItem();
                    _tsmiRemovedGroup.Text = CultureHelper.GetValue("MoveGroup");
                    _tsmiRemovedGroup.Click += new EventHandler(ToolsMoveRows_Click);
                    _radMenu.Items.Add(_tsmiRemovedGroup);
                }
            }
            // The grid is display-only: no adding or deleting rows, no grouping, no headers, and
            // no built-in cell or header menus, so only the custom ContextMenuStrip appears.
            RadGridView _gridView = new RadGridView();
            _gridView.MasterTemplate.AutoExpandGroups = true;
            _gridView.ShowGroupedColumns = true;
            _gridView.EnableGrouping = false;
            _gridView.AllowDeleteRow = false;
            _gridView.HorizontalScrollState = ScrollState.AlwaysHide;
            _gridView.AllowAddNewRow = false;
            //设置行高
            _gridView.TableElement.RowHeight = 38;
            _gridView.AllowCellContextMenu = false;
            _gridView.AllowColumnHeaderContextMenu = false;
            _gridView.ThemeName = "Office2013Light";
            _gridView.ShowColumnHeaders = false;
            _gridView.ShowRowHeaderColumn = false;
            _gridView.ShowNoDataText = false;
            _gridView.Dock = DockStyle.Fill;
            _gridView.ContextMenuStrip = _radMenu;
            // This column gets no cell Value. Its image comes from CellFormatting, using the
            // gender code stored in each cell's Tag as the fallback key.
            GridViewTextBoxColumn _userImage = new GridViewTextBoxColumn();
            _userImage.FieldName = "userImage";
            _userImage.Name = "userImage";
            _userImage.HeaderText = "userImage";
            _userImage.ReadOnly = true;
            _userImage.Width = 40;
            _gridView.Columns.Add(_userImage);
            GridViewTextBoxColumn _userNameStr = new GridViewTextBoxColumn();
            _userNameStr.FieldName = "userName";
            _userNameStr.Name = "userName";
            _userNameStr.HeaderText = CultureHelper.GetValue("UserName");
            _userNameStr.ReadOnly = true;
            _userNameStr.TextAlignment = ContentAlignment.MiddleLeft;
            _userNameStr.Width = 320;
            _gridView.Columns.Add(_userNameStr);
            // Hooked before rows are added, so every row is formatted with the avatar logic as
            // soon as it is drawn.
            _gridView.CellFormatting += new CellFormattingEventHandler(RadGridGroupUserList_CellFormatting);
            GroupEntity group = MyCache.GetDiscussionGroupRecore().GetGroupEntityById(groupId);
            if (group.groupUserList != null)
            {
                foreach (GroupUserEntity entity in group.groupUserList)
                {
                    // The index is read before AddNew, so it points at the row about to be
                    // created. With 3 rows already present, index is 3 and the new row is Rows[3].
                    int index = _gridView.Rows.Count;
                    _gridView.Rows.AddNew();
                    _gridView.Rows[index].Cells["userName"].Value = entity.name;
                    // An empty or null gender is stored as "m". CellFormatting passes this Tag to
                    // GetDefultIcon, so every row has a non-null key for the default icon.
                    if (string.IsNullOrEmpty(entity.gender))
                    {
                        _gridView.Rows[index].Cells["userImage"].Tag = "m";
                    }
                    else
                    {
                        _gridView.Rows[index].Cells["userImage"].Tag = entity.gender;
                    }
                    // The row Tag holds the member's userId. The menu handlers read it with
                    // Convert.ToInt64 to know who was clicked, and CellFormatting uses it to build
                    // the avatar file name.
                    _gridView.Rows[index].Tag = entity.userId;
                }
            }
            return _gridView;
        }
        /// <summary>
        /// Removes the selected member from the active group. It does nothing unless the open
        /// conversation is a group. If no row is selected, SelectedRows[0] throws and the catch
        /// only logs.
        /// </summary>
        private void ToolsMoveRows_Click(object sender, EventArgs e)
        {
            try
            {
                if (CurrentUser.IsGroup)
                {
                    RadGridView _radGridView = radGrouoUserGridView[CurrentUser.UserId];
                    long _userId = Convert.ToInt64(_radGridView.SelectedRows[0].Tag);
                    // The current user's own row cannot be removed; a message keyed
                    // "CantMoveCreater" is shown instead.
                    if (_userId != DomainCache.UserInfo.userId)
                    {
                        GroupEntity _group = MyCache.GetDiscussionGroupRecore().GetGroupEntityById(CurrentUser.UserId);
                        List<long> _userList = new List<long>();
                        _userList.Add(_userId);
                        // The group's name and notice are sent unchanged, with a one-element list
                        // holding the selected userId. The returned DTO is the source for the
                        // refreshed cache entry.
                        GroupDTO dto = discussionService.GroupEdit(_group.groupId, _group.name, _group.notice, _userList,null);
                        // Find returns null when the id is not in the cached member list.
                        // List.Remove(null) then just returns false, and the cache is still
                        // replaced.
                        GroupUserEntity _userEntity = _group.groupUserList.Find(o =>
                        {
                            return o.userId == _userId;
                        });
                        _group.groupUserList.Remove(_userEntity);
                        // The cached group is rebuilt from the server DTO combined with the
                        // locally trimmed member list, so later grid builds and lookups no longer
                        // include the removed user.
                        MyCache.GetDiscussionGroupRecore().ReplaceDiscussionGroup(DtoConverter.ToGroupEntity(dto,_group.groupUserList));
                        // The row is removed only after the server call and cache update succeed.
                        // If either throws, the grid still shows the member.
                        _radGridView.Rows.Remove(_radGridView.SelectedRows[0]);
                        radGrouoUserGridView[CurrentUser.UserId] = _radGridView;
                    }
                    else
                    {
                        _opreatorDoc.ShowMsgInfo("CantMoveCreater", "Information");
                    }
                }
            }
            catch (Exception ex)
            {
                // The arguments are the error level, a source tag naming this handler, the message
                // text, and a trailing 3 as in the other log calls here.
                LogHelper.WriterLog(LogHelper.LogType.ERROR,
                    "ChatContent_ToolsMoveRows_Click",
                    "讨论组成员列表鼠标菜单移除讨论组事件异常：" + ex.Message,
                    3);
            }
        }
        /// <summary>
        /// Opens a one-to-one chat with the selected group member. The member's id comes from the
        /// row Tag and the name from the userName cell. An empty selection or a null name throws
        /// and is only logged.
        /// </summary>
        private void ToolsSendMsg_Click(object sender, EventArgs e)
        {
            try
            {
                if (CurrentUser.IsGroup)
                {
                    RadGridView _radGridView = radGrouoUserGridView[CurrentUser.UserId];
                    long _userId = Convert.ToInt64(_radGridView.SelectedRows[0].Tag);
                    string _userName = _radGridView.SelectedRows[0].Cells["userName"].Value.ToString();
                    // Choosing yourself shows "CantOpretionYourSelf" instead of opening a chat.
                    if (_userId != DomainCache.UserInfo.userId)
                    {
                        AddChatContentViewByUserId(_userId, _userName, false);
                    }
                    else
                    {
                        _opreatorDoc.ShowMsgInfo("CantOpretionYourSelf", "Information");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR,
                    "ChatContent_ToolsSendMsg_Click",
                    "讨论组成员列表鼠标菜单发送消息事件异常：" + ex.Message,
                    3);
            }
        }
        /// <summary>
        /// Runs for each cell the grid formats, repeatedly as rows are drawn or scrolled. For
        /// avatar cells it loads &lt;root&gt;/resource/images/userimg/&lt;userId&gt;.png. If that
        /// file is missing or empty, it uses the default icon chosen by GetDefultIcon from the
        /// gender Tag. Every cell also gets borders and no fill. Any exception is logged and the
        /// cell keeps its previous look.
        /// </summary>
        private void RadGridGroupUserList_CellFormatting(object sender, CellFormattingEventArgs e)
        {
            try
            {
                GridDataCellElement _cell = e.CellElement as GridDataCellElement;
                if (_cell != null)
                {
                    if (_cell.ColumnInfo.Name.Equals("userImage"))
                    {
                        string _filePath = FormHelper.GetIxvatroRoot();
                        // The userId from the row Tag forms the file name. For example, Tag 1001
                        // gives 1001.png.
                        long _senderId = Convert.ToInt64(e.Row.Tag);
                        if (!File.Exists(Path.Combine(_filePath, "resource", "images", "userimg", _senderId + ".png")))
                        {
                            _filePath = Path.Combine(_filePath, "resource", "images", "userimg", GetDefultIcon(e.Row.Cells["userImage"].Tag.ToString(), true));
                        }
                        else
                        {
                            _filePath = Path.Combine(_filePath, "resource", "images", "userimg", _senderId + ".png");
                            FileInfo _info = new FileInfo(_filePath);
                            // A zero-byte file exists but cannot be decoded by Bitmap, so it is
                            // handled the same as a missing one.
                            if (_info.Length <= 0)
                            {
                                _filePath = Path.Combine(FormHelper.GetIxvatroRoot(), "resource", "images", "userimg", GetDefultIcon(e.Row.Cells["userImage"].Tag.ToString(), true));
                            }
                        }
                        // The using block disposes the bitmap loaded from disk, which releases the
                        // file. Only the resized 28×28 copy created from it stays on the cell.
                        using (Bitmap _bitmapImage = new Bitmap(_filePath))
                        {
                            // Formatting reruns often, so the image being replaced is disposed
                            // after the new one is assigned. This keeps GDI handles from piling
                            // up.
                            System.Drawing.Image _oldImage = _cell.Image;
                            _cell.Image = new Bitmap(_bitmapImage, 28, 28);
                            if (_oldImage != null)
                            {
                                _oldImage.Dispose();
                            }
                        }
                        _cell.ImageAlignment = ContentAlignment.MiddleCenter;
                    }
                    //设置单元格边框
                    _cell.DrawFill = false;
                    _cell.DrawBorder = true;
                    _cell.BorderBoxStyle = BorderBoxStyle.FourBorders;
                    _cell.BorderDrawMode = BorderDrawModes.HorizontalOverVertical;
                    //设置非头像的列不显示头像
                    if (!_cell.ColumnInfo.Name.Equals("userImage"))
                    {
                        _cell.ResetValue(LightVisualElement.ImageProperty,
                                         Telerik.WinControls.ValueResetFlags.Local);
                        _cell.ResetValue(LightVisualElement.ImageAlignmentProperty,
                                        Telerik.WinControls.ValueResetFlags.Local);
                        _cell.ResetValue(LightVisualElement.TextImageRelationProperty,
                                        Telerik.WinControls.ValueResetFlags.Local);
                        _cell.ResetValue(LightVisualElement.ImageLayoutProperty,
                                        Telerik.WinControls.ValueResetFlags.Local);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR,
                    "ChatContent_RadGridGroupUserList_CellFormatting",
                    "聊天界面加载讨论组成员异常："+ex.Message,
                    3);
            }
        }
        /// <summary>
        /// Passes the clicked control to GetControlsParent. If sender is not a Control, null is
        /// passed on. Failures are logged with the user's real name and _ModuleName.
        /// </summary>
        private void BtDiscussionGroup_Click(object sender, EventArgs e)
        {
            try
            {
                Control item = sender as Control;
                GetControlsParent(item);
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR,
                    DomainCache.UserInfo.realName,
                    _ModuleName,
                    "发送消息失败：" + ex.Message,
                    3);
            }
        }

        /// <summary>
        /// Fills sendPanel with three docked parts: a top toolbar (local file, cloud file, message
        /// history), a rich-text input that fills the middle, and a bottom strip with close and
        /// send buttons. Each interactive control is tagged with user, so the shared handlers know
        /// which conversation they act on.
        /// </summary>
        private void InitUserChatSendMsgAreaControl(Panel sendPanel, TempUserClass user)
        {
            Panel _sendToolOption = new Panel();
            _sendToolOption.Height = 30;
            _sendToolOption.Dock = DockStyle.Top;
            _sendToolOption.Padding = new Padding(0, 3, 2, 3);
            PictureBox _picSendFile = new PictureBox();
            _picSendFile.Location = new Point(5, 8);
            _picSendFile.Size = new Size(16, 16);
            _picSendFile.Image = Res.button.normal.sendLocaFile;
            _picSendFile.Tag = user;
            _picSendFile.Name = "picSendFile";
            _picSendFile.SizeMode = PictureBoxSizeMode.Zoom;
            _picSendFile.Cursor = Cursors.Hand;
            _picSendFile.Click += new EventHandler(picSendFile_Click);
            PictureBox _picSendCloudFile = new PictureBox();
            _picSendCloudFile.Location = new Point(30, 8);
            _picSendCloudFile.Size = new Size(21, 16);
            _picSendCloudFile.Image = Res.button.normal.sendCloudFile;
            _picSendCloudFile.Tag = user;
            _picSendCloudFile.Cursor = Cursors.Hand;
            _picSendCloudFile.SizeMode = PictureBoxSizeMode.Zoom;
            _picSendCloudFile.Name = "picSendCloudFile";
            _picSendCloudFile.Click += new EventHandler(PicSendCloudFile_Click);
            //消息历史按钮
            Panel _chatHistoryPanel = new Panel();
            _chatHistoryPanel.Width = 80;
            _chatHistoryPanel.Height = 22;
            _chatHistoryPanel.Dock = DockStyle.Right;
            _chatHistoryPanel.Click += new EventHandler(HistoryPanel_Click);
            _chatHistoryPanel.Tag = user;
            PictureBox _picHistoryPanel = new PictureBox();
            _picHistoryPanel.Location = new Point(5, 3);
            _picHistoryPanel.Size = new Size(16, 16);
            _picHistoryPanel.Image = Res.button.normal.msgHistry;
            _picHistoryPanel.Tag = user;
            _picHistoryPanel.Name = "picHistoryPanel";
            _picHistoryPanel.Click += new EventHandler(HistoryPanel_Click);
            Label _lblHistoryPanel = new Label();
            _lblHistoryPanel.Location = new Point(20, 3);
            _lblHistoryPanel.Text = CultureHelper.GetValue("ChatMsgHistory");
            _lblHistoryPanel.Cursor = Cursors.Hand;
            _lblHistoryPanel.Name = "lblHistoryPanel";
            _lblHistoryPanel.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.GraphicsUnit.Pixel);
            _lblHistoryPanel.ForeColor = Color.FromArgb(80, 80, 80);
            _lblHistoryPanel.Click += new EventHandler(HistoryPanel_Click);
            _lblHistoryPanel.Tag = user;
            //添加边框
            Label _topLabel = new Label();
            _topLabel.Size = new Size(80, 1);
            _topLabel.BackColor = borderColor;
            _topLabel.Location = new Point(0, 0);
            _topLabel.Visible = false;
            Label _bottomLabel = new Label();
            _bottomLabel.Size = new Size(80, 1);
            _bottomLabel.BackColor = borderColor;
            _bottomLabel.Location = new Point(0, 22);
            _bottomLabel.Visible = false;
            Label _leftLabel = new Label();
            _leftLabel.Size = new Size(1, 22);
            _leftLabel.BackColor = borderColor;
            _leftLabel.Location = new Point(0, 0);
            _leftLabel.Visible = false;
            Label _rightLabel = new Label();
            _rightLabel.Size = new Size(1, 22);
            _rightLabel.BackColor = borderColor;
            _rightLabel.Location = new Point(79, 0);
            _rightLabel.Visible = false;
            _chatHistoryPanel.Controls.Add(_topLabel);
            _chatHistoryPanel.Controls.Add(_bottomLabel);
            _chatHistoryPanel.Controls.Add(_leftLabel);
            _chatHistoryPanel.Controls.Add(_rightLabel);
            _chatHistoryPanel.Controls.Add(_lblHistoryPanel);
            _chatHistoryPanel.Controls.Add(_picHistoryPanel);
            _sendToolOption.Controls.Add(_picSendFile);
            _sendToolOption.Controls.Add(_picSendCloudFile);
            _sendToolOption.Controls.Add(_chatHistoryPanel);
            Panel _panelSendContent = new Panel();
            _panelSendContent.BackColor = Color.White;
            _panelSendContent.Height = 100;
            _panelSendContent.Dock = DockStyle.Fill;
            _panelSendContent.Padding = new Padding(0);
            RadRichTextEditor _txtSendContent = new RadRichTextEditor();
            _txtSendContent.IsInHeaderFooterEditMode = false;
            _txtSendContent.IsContextMenuEnabled = false;
            _txtSendContent.IsSelectionMiniToolBarEnabled = false;
            _txtSendContent.ShowComments = false;
            _txtSendContent.Dock = DockStyle.Fill;
            // AllowDrop plus the DragEnter and DragDrop handlers let items be dropped onto the
            // input box.
            _txtSendContent.AllowDrop = true;
            _txtSendContent.MouseClick += new MouseEventHandler(TxtSendContent_MouseClick);
            _txtSendContent.Paint += new PaintEventHandler(TxtSendContent_Paint);
            // Three key handlers share the Enter key. KeyPress swallows the '\r' character, and
            // KeyUp on Return clears the editor and resets its format.
            _txtSendContent.KeyDown += new KeyEventHandler(txtSendContent_KeyDown);
            _txtSendContent.KeyUp += new KeyEventHandler(TxtSendContent_KeyUp);
            _txtSendContent.KeyPress += new KeyPressEventHandler(txtSendContent_KeyPress);
            _txtSendContent.DragDrop += new DragEventHandler(ChatContent_DragDrop); 
            _txtSendContent.DragEnter += new DragEventHandler(ChatContent_DragEnter);      
            _txtSendContent.Tag = user;
            _txtSendContent.ThemeName = "Office2013Light";
            _panelSendContent.Controls.Add(_txtSendContent);
            //发送按钮
            Panel _panelSendButton = new Panel();
            _panelSendButton.Height = 30;
            _panelSendButton.Dock = DockStyle.Bottom;
            Panel _panelSendChildButton = new Panel();
            // The 170-pixel strip holds two 80-pixel buttons at x=0 and x=85, leaving a 5-pixel
            // gap between them and 5 pixels on the right.
            _panelSendChildButton.Width = 170;
            _panelSendChildButton.Height = 28;
            _panelSendChildButton.Dock = DockStyle.Right;
            PelrafenOpreationButton _btnCancel = new PelrafenOpreationButton();
            _btnCancel.Height = 25;
            _btnCancel.Width = 80;
            _btnCancel.Text = CultureHelper.GetValue("ChatClosed");
            _btnCancel.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.GraphicsUnit.Pixel);
            _btnCancel.FlatAppearance.BorderColor = MyCache.SystemThemeColor;
            _btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _btnCancel.Location = new Point(0, 3);
            _btnCancel.FlatStyle = FlatStyle.Flat;
            _btnCancel.BackColor = MyCache.SystemThemeColor;
            _btnCancel.ForeColor = Color.White;
            _btnCancel.Cursor = Cursors.Hand;
            _btnCancel.Click += new EventHandler(btnClosed_Click);
            _btnCancel.Tag = user;
            _btnCancel.Name = "btnClosed";
            PelrafenOpreationButton _btnOk = new PelrafenOpreationButton();
            _btnOk.FlatAppearance.BorderColor = MyCache.SystemThemeColor;
            _btnOk.Height = 25;
            _btnOk.Width = 80;
            _btnOk.Text = CultureHelper.GetValue("Send");
            _btnOk.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.GraphicsUnit.Pixel);
            _btnOk.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _btnOk.Location = new Point(85, 3);
            _btnOk.FlatStyle = FlatStyle.Flat;
            _btnOk.BackColor = MyCache.SystemThemeColor;
            _btnOk.ForeColor = Color.White;
            _btnOk.Cursor = Cursors.Hand;
            _btnOk.Click += new EventHandler(btnSended_Click);
            _btnOk.Name = "btnSended";
            _btnOk.Tag = user;
            _panelSendChildButton.Controls.Add(_btnCancel);
            _panelSendChildButton.Controls.Add(_btnOk);
            _panelSendButton.Controls.Add(_panelSendChildButton);
            // WinForms docks controls in reverse order of addition. The Fill panel is added first,
            // so it is laid out last and takes only the space left between the Top toolbar and the
            // Bottom buttons.
            sendPanel.Controls.Add(_panelSendContent);
            sendPanel.Controls.Add(_sendToolOption);
            sendPanel.Controls.Add(_panelSendButton);
        }
        //按下回车键清空--文本框的格式
        private void TxtSendContent_KeyUp(object sender, KeyEventArgs e)
        {
            //使下一行字体适应为常规
            try
            {
                // On Return, the whole editor text is cleared, not just the new line. The next
                // input then starts at font size 12 with paragraph spacing 2.
                if (e.KeyCode == Keys.Return)
                {
                    (sender as RadRichTextEditor).Text = string.Empty;
                    // Casting with "as" gives null for any other sender type, and the resulting
                    // exception is swallowed by the empty catch.
                    var editor = sender as RadRichTextEditor;
                    editor.DocumentEditor.ChangeFontSize(12);
                    editor.Document.ParagraphDefaultSpacingAfter = 2;
                }
            }
            catch (Exception)
            { ; }
        }
        //控制消息输入框
        private void TxtSendContent_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                //边框
                RadRichTextEditor _sendContent = (RadRichTextEditor)sender;
                // Draws a 1-pixel white line on all four sides of the editor's client area, which
                // hides the control's own edge against the white panel.
                ControlPaint.DrawBorder(e.Graphics,
                     _sendContent.ClientRectangle,
                     Color.White, 1, ButtonBorderStyle.Solid,
                     Color.White, 1, ButtonBorderStyle.Solid,
                     Color.White, 1, ButtonBorderStyle.Solid,
                     Color.White, 1, ButtonBorderStyle.Solid);
            }
            catch (Exception)
            { ; }
        }
        //消息输入框鼠标单击
        private void TxtSendContent_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                //使下一行字体适应为常规
                var editor = (RadRichTextEditor)sender;
                // A click resets the font size and paragraph spacing at the caret, so text typed
                // after clicking uses the regular format.
                editor.DocumentEditor.ChangeFontSize(12);
                editor.Document.ParagraphDefaultSpacingAfter = 2;
            }
            catch (Exception)
            { ; }
        }
        /// <summary>
        /// Lets the user pick files from the cloud store and sends them to the conversation in the
        /// clicked icon's Tag. Nothing happens if the dialog is cancelled or nothing is selected.
        /// </summary>
        private void PicSendCloudFile_Click(object sender, EventArgs e)
        {
            try
            {
                TempUserClass _userclass = (sender as PictureBox).Tag as TempUserClass;
                FrmSelectFiles _frm = new FrmSelectFiles();
                _frm.ShowDialog();
                //发送文件
                if (_frm.DialogResult == DialogResult.OK)
                {
                    if (_frm.selectFileList.Count > 0)
                    {
                        // Exactly one target id is set and the other stays 0. For a group with
                        // UserId 42, groupId is 42, receiverId is 0, and the client type is
                        // GROUP_CHAT. A single chat sets receiverId and keeps SINGLE_CHAT.
                        long _groupId = 0, _receiverId = 0;
                        string _clientType = DtoConverter.ToFileType(FileEntityType.SINGLE_CHAT);
                        if (_userclass.IsGroup)
                        {
                            _groupId = _userclass.UserId;
                            _clientType = DtoConverter.ToFileType(FileEntityType.GROUP_CHAT);
                        }
                        else
                        {
                            _receiverId = _userclass.UserId;
                        }
                        SendFileDTO _dto = _fileService.SendFiles(_groupId, _receiverId, DtoConverter.ToFileType(_frm._fileType), _clientType, _frm.selectFileList);
                        // Each file the service returns becomes a local message marked complete.
                        // If the service returns null or no files, one placeholder named by the
                        // "CloudFile" text is recorded with isSendOk false.
                        if (_dto != null && _dto.files.Count > 0)
                        {
                            foreach (SimpleFile files in _dto.files)
                            {
                                SendCloudFile(files, true);
                            }
                        }
                        else
                        {
                            SimpleFile simpleFile = new SimpleFile();
                            simpleFile.name = CultureHelper.GetValue("CloudFile");
                            SendCloudFile(simpleFile, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR,
                       "ChatContent_PicSendCloudFile_Click",
                       "发送云盘文件失败：" + ex.Message,
                       3);
            }
        }
        private void SendCloudFile(SimpleFile reFile,bool isSendOk)
        {
            MsgContentDTO _dto2 = new MsgContentDTO();
            _dto2.msgFileBody = new MsgFileBodyDTO();
            _dto2.isCloudFile = true;
            _dto2.msgFileBody.fileDTO = new FileDTO();
            _dto2.msgFileBody.fileDTO.name = reFile.name;
            _dto2.msgFileBody.fileDTO.size = reFile.size;
            _dto2.msgFileBody.fileDTO.fileId = reFile.fileId;
            _dto2.senderId = DomainCache.UserInfo.userId;
            _dto2.senderName = DomainCache.UserInfo.realName;
            // The send time comes from the cached server time, converted by LocaTimeTojavaDate,
            // not from the local clock.
            _dto2.sendTime = DateHelper.LocaTimeTojavaDate(MyCache.CurrentServiceTime);
            _dto2.receiverId = CurrentUser.UserId;
            _dto2.receiverName = CurrentUser.UserName;
            _dto2.IsUploadComplete = isSendOk;
            _dto2.body = CultureHelper.GetValue("SendFile") + ":" + reFile.name;
            _dto2.LocalFileName = reFile.name;
            // Group messages use type "GSF" and carry the group id and trimmed name. Direct
            // messages use "DSFile" and rely on receiverId alone.
            if (CurrentUser.IsGroup)
            {
                _dto2.type = "GSF";
                _dto2.groupId = CurrentUser.UserId;
                _dto2.GroupName = CurrentUser.UserName.Trim();
            }
            else
            {
                _dto2.type = "DSFile";
            }
            // The record goes into the local message store only; this method makes no network
            // call.
            MyCache.GetUserMsgRecord().InsertedUserMsgByLocalMsgId(_dto2);
        }
        /// <summary>
        /// Marks the carriage-return character as handled so pressing Enter inserts no line break
        /// into the input.
        /// </summary>
        void txtSendContent_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
                e.Handled = true;
        }
    }
}
