/*
 * Lets the user tick cloud files in a lazily loaded tree, switching between the personal and
 * enterprise spaces with two radio buttons. Each folder node starts with one empty placeholder
 * child; expanding the node replaces it with pages of entries from FileService.GetFiles.
 * BeforeCheck allows ticks on file nodes only, and OK walks the whole tree to gather the ticked
 * file IDs into selectFileList. Switching space rebuilds the tree, so every selection comes from
 * the space stored in _fileType.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;

namespace ixvatro.torvenex.winform.Frm
{
    /// <summary>
    /// 从个人文件或企业文件中勾选云端文件（发送到聊天）。
    /// 确定后 selectFileList 为勾选的文件ID，_fileType 为所在空间
    /// </summary>
    public class FrmSelectFiles : component.skin.RadSkinMain
    {
        private static String _ModuleName = "FrmSelectFiles";
        private FileService _fileService = new FileService();

        public List<long> selectFileList { get; private set; }

        public FileEntityType _fileType { get; private set; }

        public FrmSelectFiles()
        {
            selectFileList = new List<long>();
            InitializeComponent();
            this.Icon = Res.logo.logoRes._public;
            panHead.BackColor = MyCache.SystemThemeColor;
            btnOk.BackColor = MyCache.SystemThemeColor;
            this.Text = laTitle.Text = CultureHelper.GetValue("SendCloudFile");
            rdoPersonal.Text = CultureHelper.GetValue("PersonalFiles");
            rdoEnterprise.Text = CultureHelper.GetValue("EnterpriseFiles");
            btnOk.Text = CultureHelper.GetValue("Send");
            btnCancel.Text = CultureHelper.GetValue("Cancel");
            // Needed because rdoPersonal.Checked is set in InitializeComponent before its
            // CheckedChanged handler is attached, so no event loads the first tree.
            LoadRoot(FileEntityType.Personal);
        }

        /// <summary>
        /// 切换空间时清空已选文件，根节点（-100）展开时再加载
        /// </summary>
        private void LoadRoot(FileEntityType fileType)
        {
            _fileType = fileType;
            treeFiles.Nodes.Clear();
            FileNewDTO root = new FileNewDTO();
            // The root has no real entry; when the root is expanded, -100 is what gets passed to
            // GetFiles as the folder ID.
            root.fileId = -100;
            root.folder = true;
            TreeNode node = new TreeNode(fileType == FileEntityType.Personal ? rdoPersonal.Text : rdoEnterprise.Text);
            node.Tag = root;
            node.Nodes.Add(new TreeNode());
            treeFiles.Nodes.Add(node);
            // Expanding here raises BeforeExpand at once, which loads the first level; the
            // Nodes.Clear above has already dropped all earlier ticks.
            node.Expand();
        }

        /// <summary>
        /// 分页加载文件夹下的文件夹和文件
        /// </summary>
        private void treeFiles_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            FileNewDTO folder = e.Node.Tag as FileNewDTO;
            // 只有占位子节点时才加载，已加载的文件夹保留勾选
            if (folder == null || e.Node.Nodes.Count != 1 || e.Node.Nodes[0].Tag != null)
            {
                return;
            }
            try
            {
                Cursor = Cursors.WaitCursor;
                e.Node.Nodes.Clear();
                int counter = 0;
                FilesDTO files;
                do
                {
                    // counter, the number of entries added so far, is passed along with the page
                    // size; if each call returns 50 of a resultCount of 120, the calls use 0, 50
                    // and 100 and the loop ends at 120.
                    files = _fileService.GetFiles(folder.fileId, DtoConverter.ToFileType(_fileType), MySetting.GetFrmPageSize(), counter, 0, 0, FileModeType.Normal.ToString(), folder.shareId, SearchDocType.all, 0);
                    if (files == null || files.files == null || files.files.Count == 0)
                    {
                        // A null or empty page ends the loop even when counter is still below
                        // resultCount.
                        break;
                    }
                    foreach (FileNewDTO file in files.files)
                    {
                        counter++;
                        // Entries that report shareId 0 take the parent's, so deeper GetFiles
                        // calls keep the same share context.
                        file.shareId = file.shareId == 0 ? folder.shareId : file.shareId;
                        TreeNode node = new TreeNode(file.name);
                        node.Tag = file;
                        if (file.folder)
                        {
                            node.Nodes.Add(new TreeNode());
                        }
                        e.Node.Nodes.Add(node);
                    }
                } while (counter < files.resultCount);
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Exception, _ModuleName, "加载文件失败：" + ex.Message);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// 只能勾选文件
        /// </summary>
        private void treeFiles_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            FileNewDTO file = e.Node.Tag as FileNewDTO;
            if (file == null || file.folder)
            {
                // A null Tag covers placeholder nodes; folders are blocked too, and that includes
                // the root.
                e.Cancel = true;
            }
        }

        private void rdoSpace_CheckedChanged(object sender, EventArgs e)
        {
            // Switching fires CheckedChanged on both buttons; only the newly checked one passes,
            // so the tree reloads once.
            if ((sender as RadioButton).Checked)
            {
                LoadRoot(rdoPersonal.Checked ? FileEntityType.Personal : FileEntityType.Enterprise);
            }
        }

        private void CollectChecked(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                FileNewDTO file = node.Tag as FileNewDTO;
                if (node.Checked && file != null && !file.folder)
                {
                    selectFileList.Add(file.fileId);
                }
                // Recurses into collapsed branches as well, so ticks in any loaded folder count;
                // unexpanded folders hold only a placeholder and add nothing.
                CollectChecked(node.Nodes);
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Cleared first so a second OK click after the warning does not add the IDs twice.
            selectFileList.Clear();
            CollectChecked(treeFiles.Nodes);
            if (selectFileList.Count == 0)
            {
                // With nothing ticked, a message is shown and the dialog stays open with no
                // DialogResult set.
                core.BaseOpreator.CIOpreatorFLogic().ShowMsgInfo("PlsSelectFile", "Information");
                return;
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
            this.rdoPersonal = new System.Windows.Forms.RadioButton();
            this.rdoEnterprise = new System.Windows.Forms.RadioButton();
            this.treeFiles = new System.Windows.Forms.TreeView();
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
            // rdoPersonal
            // 
            this.rdoPersonal.Checked = true;
            this.rdoPersonal.Location = new System.Drawing.Point(15, 46);
            this.rdoPersonal.Name = "rdoPersonal";
            this.rdoPersonal.Size = new System.Drawing.Size(120, 24);
            this.rdoPersonal.TabIndex = 0;
            this.rdoPersonal.CheckedChanged += new System.EventHandler(this.rdoSpace_CheckedChanged);
            // 
            // rdoEnterprise
            // 
            this.rdoEnterprise.Location = new System.Drawing.Point(145, 46);
            this.rdoEnterprise.Name = "rdoEnterprise";
            this.rdoEnterprise.Size = new System.Drawing.Size(120, 24);
            this.rdoEnterprise.TabIndex = 1;
            this.rdoEnterprise.CheckedChanged += new System.EventHandler(this.rdoSpace_CheckedChanged);
            // 
            // treeFiles
            // 
            this.treeFiles.CheckBoxes = true;
            this.treeFiles.Location = new System.Drawing.Point(15, 76);
            this.treeFiles.Name = "treeFiles";
            this.treeFiles.Size = new System.Drawing.Size(350, 330);
            this.treeFiles.TabIndex = 2;
            this.treeFiles.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeFiles_BeforeCheck);
            this.treeFiles.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeFiles_BeforeExpand);
            // 
            // btnOk
            // 
            this.btnOk.FlatAppearance.BorderSize = 0;
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.ForeColor = System.Drawing.Color.White;
            this.btnOk.Location = new System.Drawing.Point(175, 418);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(90, 30);
            this.btnOk.TabIndex = 3;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location = new System.Drawing.Point(275, 418);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 30);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FrmSelectFiles
            // 
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(380, 462);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.treeFiles);
            this.Controls.Add(this.rdoEnterprise);
            this.Controls.Add(this.rdoPersonal);
            this.Controls.Add(this.panHead);
            this.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "FrmSelectFiles";
            this.RootElement.ApplyShapeToControl = true;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.panHead.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panHead;
        private System.Windows.Forms.Label laTitle;
        private System.Windows.Forms.RadioButton rdoPersonal;
        private System.Windows.Forms.RadioButton rdoEnterprise;
        private System.Windows.Forms.TreeView treeFiles;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
