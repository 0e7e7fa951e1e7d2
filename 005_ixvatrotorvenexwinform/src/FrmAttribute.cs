/*
 * Shows one FileEntity in a dialog with attribute and link tabs, plus a history tab for files
 * only, and writes refreshed data back into the same instance the caller passed. LoadData pulls
 * current attributes from the server, fills the attribute list and then calls LoadLinks and
 * LoadHistories; restoring a version runs LoadData again. The link tab is rebuilt from
 * FileEntity.links and LinkDTO after FrmFileLinks closes. Whenever a restore or a link change
 * happens, IsRefresh becomes true, so the caller can reload its list after the dialog closes.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.core;

namespace ixvatro.torvenex.winform
{
    /// <summary>
    /// 文件属性：第一页为基本属性（从服务端重新获取），第二页为外链状态，可打开外链设置。
    /// 外链改变后 FileEntity 的 links/LinkDTO 随之更新，IsRefresh 为 true；文件的第三页为历史版本，可还原其中一个版本
    /// </summary>
    public class FrmAttribute : component.skin.RadSkinMain
    {
        private static String _ModuleName = "FrmAttribute";
        /// <summary>
        /// Shared by every instance of the form; used for the attribute request and for message
        /// boxes.
        /// </summary>
        private static readonly BaseOpreator _opreatorDoc = BaseOpreator.CIOpreatorFLogic();
        private AllViewType _selType;
        /// <summary>
        /// Passed to every server call here: attributes, histories and restore.
        /// </summary>
        private long _shareId;

        /// <summary>
        /// 显示的文件（外链设置会修改它的 links 与 LinkDTO）
        /// </summary>
        public FileEntity FileEntity { get; private set; }

        /// <summary>
        /// 属性窗口中有修改，列表需要刷新
        /// </summary>
        public bool IsRefresh { get; private set; }

        /// <param name="tabIndex">打开时显示的页：0 属性，1 外链</param>
        public FrmAttribute(int tabIndex, FileEntity file, AllViewType selType, long shareId)
        {
            FileEntity = file;
            _selType = selType;
            _shareId = shareId;
            InitializeComponent();
            this.Icon = Res.logo.logoRes._public;
            panHead.BackColor = MyCache.SystemThemeColor;
            btnLinks.BackColor = MyCache.SystemThemeColor;
            this.Text = laTitle.Text = CultureHelper.GetValue("Attribute") + " - " + file.FileName;
            tabAttribute.Text = CultureHelper.GetValue("Attribute");
            tabLinks.Text = CultureHelper.GetValue("Links");
            btnLinks.Text = CultureHelper.GetValue("EditLinks");
            btnClose.Text = CultureHelper.GetValue("Confirm");
            tabHistory.Text = CultureHelper.GetValue("HistoryVersion");
            btnRestore.Text = CultureHelper.GetValue("Recovery");
            btnRestore.BackColor = MyCache.SystemThemeColor;
            // Folders have no history tab, leaving only tabs 0 and 1.
            if (file.IsFolder)
            {
                tabMain.TabPages.Remove(tabHistory);
            }
            // Any tabIndex other than 1 opens the attribute tab; for example, 2 or -1 both give 0.
            tabMain.SelectedIndex = tabIndex == 1 ? 1 : 0;
            // Runs the server requests synchronously, before the form is shown.
            LoadData();
        }

        private void LoadData()
        {
            FileEntity file = FileEntity;
            try
            {
                // On failure the error is logged and shown, and the list is still filled from the
                // values the entity already had.
                FileEntity attr = _opreatorDoc.GetFileAttribute(file.FileId, file.FileType, _shareId);
                if (attr != null)
                {
                    // 只取属性字段，链接信息仍用列表中的
                    file.FileSize = attr.FileSize;
                    file.Path = attr.Path;
                    file.CreateTime = attr.CreateTime;
                    file.UpdateTime = attr.UpdateTime;
                    file.UpadteUserName = attr.UpadteUserName;
                    file.CreaterName = attr.CreaterName;
                    file.fileCount = attr.fileCount;
                    file.folderCount = attr.folderCount;
                    file.Version = attr.Version;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Exception, _ModuleName, "获取文件属性失败：" + ex.Message);
                _opreatorDoc.ShowMsgInfo("InfoGetFileInfoFaild", "Information");
            }
            lvAttribute.Items.Clear();
            AddItem("FileName", file.FileName);
            // Files show their extension with the dot, so report.docx gives .docx; a name without
            // an extension gives an empty value.
            AddItem("FileType", file.IsFolder ? CultureHelper.GetValue("FolderTypeFilter") : System.IO.Path.GetExtension(file.FileName));
            AddItem("FileSize", FileSize.Format(file.FileSize));
            if (file.IsFolder)
            {
                // Counts both kinds of children: 3 files and 2 subfolders give 5, which is
                // formatted into the FileCount text.
                AddItem("File", string.Format(CultureHelper.GetValue("FileCount"), file.fileCount + file.folderCount));
            }
            AddItem("Path", file.Path);
            AddItem("OwnerUser", file.CreaterName);
            // Uses a fixed pattern, independent of the current culture.
            AddItem("CreateTime", file.CreateTime.ToString("yyyy/MM/dd HH:mm"));
            AddItem("UpdateUser", file.UpadteUserName);
            AddItem("UpdateTime", file.UpdateTime.ToString("yyyy/MM/dd HH:mm"));
            AddItem("FileTag", file.labels == null ? string.Empty : string.Join(", ", file.labels.Select(o => o.name)));
            LoadLinks();
            LoadHistories();
        }

        /// <summary>
        /// 历史版本（服务端 sc/file/info 的 histories）
        /// </summary>
        private void LoadHistories()
        {
            // Cleared first so a reload after a restore does not repeat rows.
            lvHistory.Items.Clear();
            if (FileEntity.IsFolder)
            {
                return;
            }
            try
            {
                // A second request through FileService, separate from the one in LoadData, with
                // the file type converted by DtoConverter. A null histories list gives no rows.
                FileNewDTO dto = new FileService().GetFileAttribute(FileEntity.FileId, DtoConverter.ToFileType(FileEntity.FileType), DomainCache.ActivationBossModel, _shareId);
                foreach (HistoriesDTO h in dto.histories ?? new System.Collections.Generic.List<HistoriesDTO>())
                {
                    // Tag holds h.version, which btnRestore_Click unboxes with (long), so the two
                    // must stay the same type.
                    lvHistory.Items.Add(new ListViewItem(new string[] { "V" + h.version, h.name }) { Tag = h.version });
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged; the history tab then stays empty with no message.
                LogHelper.WriterLog(LogHelper.LogType.Exception, _ModuleName, "获取历史版本失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 还原选中的历史版本（成为新的当前版本）
        /// </summary>
        private void btnRestore_Click(object sender, EventArgs e)
        {
            if (lvHistory.SelectedItems.Count == 0)
            {
                return;
            }
            try
            {
                // MultiSelect is off, so SelectedItems[0] is the only selected row.
                new FileService().RestoreFileVersion(FileEntity.FileId, (long)lvHistory.SelectedItems[0].Tag, DtoConverter.ToFileType(FileEntity.FileType), _shareId);
                // Set before reloading, so the caller refreshes even when the reload cannot fetch
                // new data.
                IsRefresh = true;
                LoadData();
            }
            catch (Exception ex)
            {
                _opreatorDoc.ShowMsgInfo(_opreatorDoc.ErrShowInfo(ex.Message), "Information", false);
            }
        }

        private void AddItem(string key, string value)
        {
            // Null values appear as empty cells; the key is looked up as a resource to fill the
            // first column.
            lvAttribute.Items.Add(new ListViewItem(new string[] { CultureHelper.GetValue(key), value ?? string.Empty }));
        }

        private void LoadLinks()
        {
            FileEntity.LinkNewDTO link = FileEntity.LinkDTO;
            laLinkStatus.Text = CultureHelper.GetValue("FileLinkStatus") + "：" + CultureHelper.GetValue(FileEntity.links ? "EnableLinks" : "NoLinks");
            // 有效期：0 表示不限
            laLinkCode.Text = FileEntity.links && link != null
                ? CultureHelper.GetValue("SettingLinksExpiry") + "：" + (link.expirationTime > 0 ? DateHelper.JavaDateToLocaTime(link.expirationTime).ToString("yyyy/MM/dd") : CultureHelper.GetValue("Unlimited"))
                : string.Empty;
        }

        /// <summary>
        /// 打开外链设置
        /// </summary>
        private void btnLinks_Click(object sender, EventArgs e)
        {
            // FrmFileLinks receives this same FileEntity instance.
            FrmFileLinks frm = new FrmFileLinks(FileEntity);
            DialogResult result = frm.ShowDialog(this);
            // isCancelShare is checked before the dialog result, so a cancelled share clears links
            // and LinkDTO whatever the result. OK only turns links on and keeps the LinkDTO
            // already on the entity. Any other result changes nothing, but the labels are still
            // redrawn.
            if (frm.isCancelShare)
            {
                FileEntity.links = false;
                FileEntity.LinkDTO = null;
                IsRefresh = true;
            }
            else if (result == DialogResult.OK)
            {
                FileEntity.links = true;
                IsRefresh = true;
            }
            LoadLinks();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Enter and Esc also reach this button, since it is both AcceptButton and
            // CancelButton.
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
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tabAttribute = new System.Windows.Forms.TabPage();
            this.lvAttribute = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colValue = new System.Windows.Forms.ColumnHeader();
            this.tabLinks = new System.Windows.Forms.TabPage();
            this.laLinkStatus = new System.Windows.Forms.Label();
            this.laLinkCode = new System.Windows.Forms.Label();
            this.btnLinks = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.tabHistory = new System.Windows.Forms.TabPage();
            this.lvHistory = new System.Windows.Forms.ListView();
            this.btnRestore = new System.Windows.Forms.Button();
            this.panHead.SuspendLayout();
            this.tabMain.SuspendLayout();
            this.tabAttribute.SuspendLayout();
            this.tabLinks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // panHead
            // 
            this.panHead.Controls.Add(this.laTitle);
            this.panHead.Dock = System.Windows.Forms.DockStyle.Top;
            this.panHead.Name = "panHead";
            this.panHead.Size = new System.Drawing.Size(420, 36);
            this.panHead.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HeaderPanel_Move);
            // 
            // laTitle
            // 
            this.laTitle.AutoEllipsis = true;
            this.laTitle.ForeColor = System.Drawing.Color.White;
            this.laTitle.Location = new System.Drawing.Point(12, 9);
            this.laTitle.Name = "laTitle";
            this.laTitle.Size = new System.Drawing.Size(390, 20);
            this.laTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HeaderPanel_Move);
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tabAttribute);
            this.tabMain.Controls.Add(this.tabLinks);
            this.tabMain.Controls.Add(this.tabHistory);
            this.tabMain.Location = new System.Drawing.Point(10, 44);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(400, 300);
            this.tabMain.TabIndex = 0;
            // 
            // tabAttribute
            // 
            this.tabAttribute.Controls.Add(this.lvAttribute);
            this.tabAttribute.Name = "tabAttribute";
            // 
            // lvAttribute
            // 
            this.lvAttribute.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colName, this.colValue });
            this.lvAttribute.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvAttribute.FullRowSelect = true;
            this.lvAttribute.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvAttribute.Name = "lvAttribute";
            this.lvAttribute.View = System.Windows.Forms.View.Details;
            this.colName.Width = 110;
            this.colValue.Width = 265;
            // 
            // tabLinks
            // 
            this.tabLinks.Controls.Add(this.btnLinks);
            this.tabLinks.Controls.Add(this.laLinkCode);
            this.tabLinks.Controls.Add(this.laLinkStatus);
            this.tabLinks.Name = "tabLinks";
            // 
            // laLinkStatus
            // 
            this.laLinkStatus.Location = new System.Drawing.Point(10, 15);
            this.laLinkStatus.Name = "laLinkStatus";
            this.laLinkStatus.Size = new System.Drawing.Size(370, 20);
            // 
            // laLinkCode
            // 
            this.laLinkCode.Location = new System.Drawing.Point(10, 45);
            this.laLinkCode.Name = "laLinkCode";
            this.laLinkCode.Size = new System.Drawing.Size(370, 60);
            // 
            // btnLinks
            // 
            this.btnLinks.FlatAppearance.BorderSize = 0;
            this.btnLinks.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLinks.ForeColor = System.Drawing.Color.White;
            this.btnLinks.Location = new System.Drawing.Point(10, 115);
            this.btnLinks.Name = "btnLinks";
            this.btnLinks.Size = new System.Drawing.Size(140, 30);
            this.btnLinks.TabIndex = 0;
            this.btnLinks.Click += new System.EventHandler(this.btnLinks_Click);
            // 
            // tabHistory
            // 
            this.tabHistory.Controls.Add(this.lvHistory);
            this.tabHistory.Controls.Add(this.btnRestore);
            this.tabHistory.Name = "tabHistory";
            this.lvHistory.Columns.Add(string.Empty, 60);
            this.lvHistory.Columns.Add(string.Empty, 300);
            this.lvHistory.FullRowSelect = true;
            this.lvHistory.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvHistory.HideSelection = false;
            this.lvHistory.Location = new System.Drawing.Point(0, 0);
            this.lvHistory.MultiSelect = false;
            this.lvHistory.Name = "lvHistory";
            this.lvHistory.Size = new System.Drawing.Size(392, 225);
            this.lvHistory.View = System.Windows.Forms.View.Details;
            this.btnRestore.FlatAppearance.BorderSize = 0;
            this.btnRestore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRestore.ForeColor = System.Drawing.Color.White;
            this.btnRestore.Location = new System.Drawing.Point(10, 232);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(90, 30);
            this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
            // 
            // btnClose
            // 
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Location = new System.Drawing.Point(320, 352);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 30);
            this.btnClose.TabIndex = 1;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // FrmAttribute
            // 
            this.AcceptButton = this.btnClose;
            this.CancelButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(420, 394);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.panHead);
            this.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "FrmAttribute";
            this.RootElement.ApplyShapeToControl = true;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.panHead.ResumeLayout(false);
            this.tabMain.ResumeLayout(false);
            this.tabAttribute.ResumeLayout(false);
            this.tabLinks.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panHead;
        private System.Windows.Forms.Label laTitle;
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage tabAttribute;
        private System.Windows.Forms.ListView lvAttribute;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colValue;
        private System.Windows.Forms.TabPage tabLinks;
        private System.Windows.Forms.Label laLinkStatus;
        private System.Windows.Forms.Label laLinkCode;
        private System.Windows.Forms.Button btnLinks;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.TabPage tabHistory;
        private System.Windows.Forms.ListView lvHistory;
        private System.Windows.Forms.Button btnRestore;
    }
}
