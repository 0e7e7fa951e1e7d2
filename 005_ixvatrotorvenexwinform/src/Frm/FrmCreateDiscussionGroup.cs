/*
 * Shows a dialog that either creates a discussion group (groupId 0) or edits the name and notice
 * of an existing one. When editing, the constructor reads the group from the local cache to fill
 * the fields and hides member selection. When creating, btnAddUser builds a member list without
 * duplicates from one or more runs of the personnel picker. btnOk sends the name, notice and
 * members to GroupEdit. It then builds groupModel from the returned DTO and closes with OK, so a
 * caller reads groupModel only after ShowDialog returns OK. On failure the dialog stays open, and
 * the message is logged and shown in laErr.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ixvatro.component;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.domain.model.status;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;

namespace ixvatro.torvenex.winform.Frm
{
    /// <summary>
    /// 新建讨论组（groupId 为 0，可同时选择成员）或修改讨论组名称、公告。
    /// 成功后 groupModel 为服务端返回的讨论组
    /// </summary>
    public class FrmCreateDiscussionGroup : component.skin.RadSkinMain
    {
        /// <summary>
        /// Tag written with every log entry from this form.
        /// </summary>
        private static String _ModuleName = "FrmCreateDiscussionGroup";
        private DiscussionGroupService _groupService = new DiscussionGroupService();
        /// <summary>
        /// A value above 0 selects edit mode in the constructor; the value is passed unchanged to
        /// GroupEdit in either mode.
        /// </summary>
        private long _groupId;
        /// <summary>
        /// Null when creating, or when the cache has no entry for the id; btnOk then builds
        /// groupModel as it does for a new group.
        /// </summary>
        private GroupEntity _oldGroup;
        /// <summary>
        /// Grows across several picker runs and is unique by userId; stays empty in edit mode
        /// because the add button is hidden.
        /// </summary>
        private List<GroupUserEntity> _members = new List<GroupUserEntity>();

        /// <summary>
        /// Assigned only after a successful save, so it remains null after Cancel or a failed save.
        /// </summary>
        public GroupEntity groupModel { get; private set; }

        public FrmCreateDiscussionGroup(long groupId)
        {
            _groupId = groupId;
            InitializeComponent();
            this.Icon = Res.logo.logoRes._public;
            panHead.BackColor = MyCache.SystemThemeColor;
            btnOk.BackColor = MyCache.SystemThemeColor;
            this.Text = laTitle.Text = CultureHelper.GetValue(groupId > 0 ? "Edit" : "Create");
            laName.Text = CultureHelper.GetValue("GroupName");
            laNotice.Text = CultureHelper.GetValue("GroupNotice");
            btnAddUser.Text = CultureHelper.GetValue("AddGroupUser");
            btnOk.Text = CultureHelper.GetValue("Confirm");
            btnCancel.Text = CultureHelper.GetValue("Cancel");
            if (groupId > 0)
            {
                // If the cache returns null the text boxes stay blank, but the form still hides
                // member selection because groupId is above 0.
                _oldGroup = MyCache.GetDiscussionGroupRecore().GetGroupEntityById(groupId);
                if (_oldGroup != null)
                {
                    txtName.Text = _oldGroup.name;
                    txtNotice.Text = _oldGroup.notice;
                }
                // 修改时成员由讨论组窗口维护
                btnAddUser.Visible = false;
                laMembers.Visible = false;
            }
        }

        private void btnAddUser_Click(object sender, EventArgs e)
        {
            FrmSelectPersonnelss select = new FrmSelectPersonnelss();
            if (select.ShowDialog() == DialogResult.OK)
            {
                foreach (GroupUserEntity user in select.groupUserList)
                {
                    // Duplicates are skipped by userId: picking users 1 and 2, then 2 and 3,
                    // leaves 1, 2, 3 in that order.
                    if (!_members.Any(o => o.userId == user.userId))
                    {
                        _members.Add(user);
                    }
                }
                // The label is rebuilt from the whole list each time, not only from the newly
                // picked users.
                laMembers.Text = string.Join("、", _members.Select(o => o.name));
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string name = txtName.Text.Trim();
            // A name that is empty or only spaces after Trim returns focus to the box and saves
            // nothing, with no error text.
            if (string.IsNullOrEmpty(name))
            {
                txtName.Focus();
                return;
            }
            try
            {
                Cursor = Cursors.WaitCursor;
                // Only userId and type from each picked member are sent.
                List<GroupMemberParam> users = _members.Select(o => new GroupMemberParam() { userId = o.userId, type = o.type }).ToList();
                GroupDTO group = _groupService.GroupEdit(_groupId, name, txtNotice.Text.Trim(), new List<long>(), users);
                // Editing keeps the cached member and file lists; creating uses the picked members
                // and an empty file list.
                if (_oldGroup != null)
                {
                    groupModel = DtoConverter.ToGroupEntity(group, _oldGroup.groupUserList, _oldGroup.groupFileList);
                }
                else
                {
                    groupModel = DtoConverter.ToGroupEntity(group, _members, new List<FileEntity>());
                }
                // DialogResult is set before Close so the caller's ShowDialog returns OK.
                this.DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Exception, _ModuleName, "保存讨论组失败：" + ex.Message);
                // laErr starts hidden and is shown only here, with the message passed through
                // ErrInfo.
                laErr.Text = ErrInfo.GetErrInfo(ex.Message);
                laErr.Visible = true;
            }
            finally
            {
                // Runs on both success and failure, so the wait cursor never stays on.
                Cursor = Cursors.Default;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Also reached with Escape, because InitializeComponent sets btnCancel as
            // CancelButton.
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the fixed-size form: the name is capped at 50 characters and laErr starts
        /// hidden. Mouse-down on the header panel and the title is sent to HeaderPanel_Move of the
        /// base form.
        /// </summary>
        private void InitializeComponent()
        {
            this.panHead = new System.Windows.Forms.Panel();
            this.laTitle = new System.Windows.Forms.Label();
            this.laName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.laNotice = new System.Windows.Forms.Label();
            this.txtNotice = new System.Windows.Forms.TextBox();
            this.btnAddUser = new System.Windows.Forms.Button();
            this.laMembers = new System.Windows.Forms.Label();
            this.laErr = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panHead.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // panHead
            // 
            this.panHead.Controls.Add(this.laTitle);
            this.panHead.Dock = System.Windows.Forms.DockStyle.Top;
            this.panHead.Name = "panHead";
            this.panHead.Size = new System.Drawing.Size(380, 36);
            this.panHead.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HeaderPanel_Move);
            // 
            // laTitle
            // 
            this.laTitle.ForeColor = System.Drawing.Color.White;
            this.laTitle.Location = new System.Drawing.Point(12, 9);
            this.laTitle.Name = "laTitle";
            this.laTitle.Size = new System.Drawing.Size(300, 20);
            this.laTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HeaderPanel_Move);
            // 
            // laName
            // 
            this.laName.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.laName.Location = new System.Drawing.Point(20, 53);
            this.laName.Name = "laName";
            this.laName.Size = new System.Drawing.Size(70, 20);
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(95, 50);
            this.txtName.MaxLength = 50;
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(265, 23);
            this.txtName.TabIndex = 0;
            // 
            // laNotice
            // 
            this.laNotice.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.laNotice.Location = new System.Drawing.Point(20, 88);
            this.laNotice.Name = "laNotice";
            this.laNotice.Size = new System.Drawing.Size(70, 20);
            // 
            // txtNotice
            // 
            this.txtNotice.Location = new System.Drawing.Point(95, 85);
            this.txtNotice.Multiline = true;
            this.txtNotice.Name = "txtNotice";
            this.txtNotice.Size = new System.Drawing.Size(265, 70);
            this.txtNotice.TabIndex = 1;
            // 
            // btnAddUser
            // 
            this.btnAddUser.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAddUser.Location = new System.Drawing.Point(95, 165);
            this.btnAddUser.Name = "btnAddUser";
            this.btnAddUser.Size = new System.Drawing.Size(120, 28);
            this.btnAddUser.TabIndex = 2;
            this.btnAddUser.Click += new System.EventHandler(this.btnAddUser_Click);
            // 
            // laMembers
            // 
            this.laMembers.AutoEllipsis = true;
            this.laMembers.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.laMembers.Location = new System.Drawing.Point(95, 198);
            this.laMembers.Name = "laMembers";
            this.laMembers.Size = new System.Drawing.Size(265, 40);
            // 
            // laErr
            // 
            this.laErr.ForeColor = System.Drawing.Color.FromArgb(242, 48, 48);
            this.laErr.Location = new System.Drawing.Point(95, 240);
            this.laErr.Name = "laErr";
            this.laErr.Size = new System.Drawing.Size(265, 20);
            this.laErr.Visible = false;
            // 
            // btnOk
            // 
            this.btnOk.FlatAppearance.BorderSize = 0;
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.ForeColor = System.Drawing.Color.White;
            this.btnOk.Location = new System.Drawing.Point(170, 268);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(90, 30);
            this.btnOk.TabIndex = 3;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location = new System.Drawing.Point(270, 268);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 30);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FrmCreateDiscussionGroup
            // 
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(380, 315);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.laErr);
            this.Controls.Add(this.laMembers);
            this.Controls.Add(this.btnAddUser);
            this.Controls.Add(this.txtNotice);
            this.Controls.Add(this.laNotice);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.laName);
            this.Controls.Add(this.panHead);
            this.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "FrmCreateDiscussionGroup";
            this.RootElement.ApplyShapeToControl = true;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.panHead.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panHead;
        private System.Windows.Forms.Label laTitle;
        private System.Windows.Forms.Label laName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label laNotice;
        private System.Windows.Forms.TextBox txtNotice;
        private System.Windows.Forms.Button btnAddUser;
        private System.Windows.Forms.Label laMembers;
        private System.Windows.Forms.Label laErr;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
