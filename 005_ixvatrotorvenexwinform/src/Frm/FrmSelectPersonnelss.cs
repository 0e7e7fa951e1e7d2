/*
 * Shows the department tree from MyCache with a checkbox on every department and contact, and
 * returns the ticked contacts as GroupUserEntity items in groupUserList. LoadTree rebuilds the
 * whole tree for the current search key. It calls CreateDeptNode, which recurses down the
 * department hierarchy and filters the contacts. Ticks are kept in _checkedUsers, keyed by userId,
 * rather than in the nodes, so they survive every rebuild. treeUser_AfterCheck keeps that
 * dictionary in step and pushes a department tick down to its descendants, and btnOk_Click
 * converts the dictionary once, looking up each contact's department name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;

namespace ixvatro.torvenex.winform.Frm
{
    /// <summary>
    /// 从本地通讯录（部门 + 人员）勾选人员，确定后结果在 groupUserList
    /// </summary>
    public class FrmSelectPersonnelss : component.skin.RadSkinMain
    {
        /// <summary>
        /// 勾选的人员（不含自己），DialogResult 为 OK 时有效
        /// </summary>
        public List<GroupUserEntity> groupUserList { get; private set; }

        /// <summary>
        /// Ticked contacts by userId. A contact ticked twice keeps one entry, and entries stay here
        /// across searches even while their node is filtered out of view.
        /// </summary>
        private Dictionary<long, UserNewDTO> _checkedUsers = new Dictionary<long, UserNewDTO>();
        /// <summary>
        /// True while LoadTree rebuilds, so AfterCheck events raised by the rebuild cannot change
        /// _checkedUsers.
        /// </summary>
        private bool _isLoading;

        public FrmSelectPersonnelss()
        {
            groupUserList = new List<GroupUserEntity>();
            InitializeComponent();
            this.Icon = Res.logo.logoRes._public;
            panHead.BackColor = MyCache.SystemThemeColor;
            btnOk.BackColor = MyCache.SystemThemeColor;
            this.Text = laTitle.Text = CultureHelper.GetValue("SearchOrgPer");
            laSearch.Text = CultureHelper.GetValue("Search");
            btnOk.Text = CultureHelper.GetValue("Confirm");
            btnCancel.Text = CultureHelper.GetValue("Cancel");
            LoadTree(string.Empty);
        }

        /// <summary>
        /// 按部门层级加载人员；有搜索关键字时只列出姓名或账号包含关键字的人员并展开
        /// </summary>
        private void LoadTree(string key)
        {
            _isLoading = true;
            treeUser.BeginUpdate();
            treeUser.Nodes.Clear();
            DeptDTO[] depts = MyCache.GetDeptRecord().GetAllDept() ?? new DeptDTO[0];
            // A department is a root when its parentId matches no known deptId. For example, ids 1
            // (parent 0) and 2 (parent 1) give one root, 1, with 2 beneath it. Roots, and siblings
            // in CreateDeptNode, are ordered by orderValue.
            HashSet<long> deptIds = new HashSet<long>(depts.Select(d => d.deptId));
            foreach (DeptDTO dept in depts.Where(d => !deptIds.Contains(d.parentId)).OrderBy(d => d.orderValue))
            {
                TreeNode node = CreateDeptNode(dept, depts, key);
                // A null node means the search left nothing in that subtree.
                if (node != null)
                {
                    treeUser.Nodes.Add(node);
                }
            }
            if (!string.IsNullOrEmpty(key))
            {
                // Search results are expanded so matches are visible at once; without a key the
                // tree stays collapsed.
                treeUser.ExpandAll();
            }
            treeUser.EndUpdate();
            _isLoading = false;
        }

        private TreeNode CreateDeptNode(DeptDTO dept, DeptDTO[] depts, string key)
        {
            TreeNode node = new TreeNode(dept.name);
            // The deptId check stops a department listed as its own parent from recursing into
            // itself.
            foreach (DeptDTO child in depts.Where(d => d.parentId == dept.deptId && d.deptId != dept.deptId).OrderBy(d => d.orderValue))
            {
                TreeNode childNode = CreateDeptNode(child, depts, key);
                if (childNode != null)
                {
                    node.Nodes.Add(childNode);
                }
            }
            foreach (UserNewDTO user in MyCache.GetUserContactRecord().GetUserListByDeptId(dept.deptId))
            {
                // The display name falls back to userName when realName is empty.
                string name = string.IsNullOrEmpty(user.realName) ? user.userName : user.realName;
                // 自己和系统虚拟联系人（审批、系统消息等，userId 小于 0）不能选择
                if (user.userId <= 0 || user.userId == DomainCache.UserInfo.userId)
                {
                    continue;
                }
                // The match is a case-sensitive substring test on the display name or on userName;
                // an empty key lets every contact through.
                if (!string.IsNullOrEmpty(key) && !(name ?? string.Empty).Contains(key) && !(user.userName ?? string.Empty).Contains(key))
                {
                    continue;
                }
                TreeNode userNode = new TreeNode(name);
                userNode.Tag = user;
                // Restores the tick from _checkedUsers, which is how a selection carries over from
                // one search to the next.
                userNode.Checked = _checkedUsers.ContainsKey(user.userId);
                node.Nodes.Add(userNode);
            }
            // 搜索时不显示没有匹配人员的部门
            if (!string.IsNullOrEmpty(key) && node.Nodes.Count == 0)
            {
                return null;
            }
            return node;
        }

        /// <summary>
        /// 勾选部门即勾选其下全部人员
        /// </summary>
        private void treeUser_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (_isLoading)
            {
                return;
            }
            // Only contact nodes carry a UserNewDTO in Tag; department nodes have none.
            UserNewDTO user = e.Node.Tag as UserNewDTO;
            if (user != null)
            {
                if (e.Node.Checked)
                {
                    _checkedUsers[user.userId] = user;
                }
                else
                {
                    _checkedUsers.Remove(user.userId);
                }
            }
            else if (e.Action != TreeViewAction.Unknown)
            {
                // Only a tick made by the user (Action not Unknown) is propagated. The Checked
                // changes made inside CheckChildren raise AfterCheck with Action Unknown, so the
                // contacts below are still recorded by the branch above, while the departments
                // below do not start a second propagation.
                CheckChildren(e.Node, e.Node.Checked);
            }
        }

        private void CheckChildren(TreeNode node, bool isChecked)
        {
            foreach (TreeNode child in node.Nodes)
            {
                child.Checked = isChecked;
                CheckChildren(child, isChecked);
            }
        }

        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            // Each keystroke rebuilds the tree from the cache, using the trimmed text as the key.
            LoadTree(txtSearch.Text.Trim());
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // With nothing ticked, the dialog stays open and DialogResult is not set.
            if (_checkedUsers.Count == 0)
            {
                return;
            }
            foreach (UserNewDTO user in _checkedUsers.Values)
            {
                // A missing department, or one with an empty name, is shown with the
                // UnDefineGroupPre text.
                DeptDTO dept = MyCache.GetDeptRecord().GetDeptById(user.deptId);
                groupUserList.Add(new GroupUserEntity()
                {
                    userId = user.userId,
                    name = string.IsNullOrEmpty(user.realName) ? user.userName : user.realName,
                    gender = user.gender,
                    type = "member",
                    jobTitle = user.jobTitle,
                    deptName = dept == null || string.IsNullOrEmpty(dept.name) ? CultureHelper.GetValue("UnDefineGroupPre") : dept.name
                });
            }
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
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

        private void InitializeComponent()
        {
            this.panHead = new System.Windows.Forms.Panel();
            this.laTitle = new System.Windows.Forms.Label();
            this.laSearch = new System.Windows.Forms.Label();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.treeUser = new System.Windows.Forms.TreeView();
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
            this.panHead.Size = new System.Drawing.Size(360, 36);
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
            // laSearch
            // 
            this.laSearch.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.laSearch.Location = new System.Drawing.Point(15, 50);
            this.laSearch.Name = "laSearch";
            this.laSearch.Size = new System.Drawing.Size(60, 20);
            // 
            // txtSearch
            // 
            this.txtSearch.Location = new System.Drawing.Point(80, 47);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(265, 23);
            this.txtSearch.TabIndex = 0;
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            // 
            // treeUser
            // 
            this.treeUser.CheckBoxes = true;
            this.treeUser.Location = new System.Drawing.Point(15, 80);
            this.treeUser.Name = "treeUser";
            this.treeUser.Size = new System.Drawing.Size(330, 330);
            this.treeUser.TabIndex = 1;
            this.treeUser.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeUser_AfterCheck);
            // 
            // btnOk
            // 
            this.btnOk.FlatAppearance.BorderSize = 0;
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.ForeColor = System.Drawing.Color.White;
            this.btnOk.Location = new System.Drawing.Point(155, 422);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(90, 30);
            this.btnOk.TabIndex = 2;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location = new System.Drawing.Point(255, 422);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 30);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FrmSelectPersonnelss
            // 
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(360, 465);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.treeUser);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.laSearch);
            this.Controls.Add(this.panHead);
            this.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "FrmSelectPersonnelss";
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
        private System.Windows.Forms.Label laSearch;
        private System.Windows.Forms.TextBox txtSearch;
        private System.Windows.Forms.TreeView treeUser;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
