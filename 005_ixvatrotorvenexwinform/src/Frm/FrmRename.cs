using System;
using System.Drawing;
using System.Windows.Forms;
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.status;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;

namespace ixvatro.torvenex.winform.Frm
{
    /// <summary>
    /// 新建文件夹（file 为 null）或重命名文件/文件夹
    /// </summary>
    public class FrmRename : component.skin.RadSkinMain
    {
        private static String _ModuleName = "FrmRename";
        private FileService _fileService = new FileService();
        private FileEntityType _fileType;
        private FileEntity _file;
        private long _folderId;
        private long _shareId;

        /// <summary>
        /// 已新建或改名成功，列表需要刷新
        /// </summary>
        public bool IsRefresh { get; private set; }

        public FrmRename(FileEntityType fileType, FileEntity file, long folderId, long shareId)
        {
            _fileType = fileType;
            _file = file;
            _folderId = folderId;
            _shareId = shareId;
            InitializeComponent();
            this.Icon = Res.logo.logoRes._public;
            panHead.BackColor = MyCache.SystemThemeColor;
            btnOk.BackColor = MyCache.SystemThemeColor;
            this.Text = laTitle.Text = CultureHelper.GetValue(file == null ? "Create" : "Rename");
            laName.Text = CultureHelper.GetValue("FileName");
            btnOk.Text = CultureHelper.GetValue("Confirm");
            btnCancel.Text = CultureHelper.GetValue("Cancel");
            if (file != null)
            {
                txtName.Text = file.FileName;
                // 文件只选中扩展名前的部分
                int dot = file.IsFolder ? -1 : file.FileName.LastIndexOf('.');
                txtName.Select(0, dot > 0 ? dot : file.FileName.Length);
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string name = txtName.Text.Trim();
            if (string.IsNullOrEmpty(name))
            {
                txtName.Focus();
                return;
            }
            if (_file != null && name == _file.FileName)
            {
                Close();
                return;
            }
            try
            {
                Cursor = Cursors.WaitCursor;
                string fileType = DtoConverter.ToFileType(_fileType);
                if (_file == null)
                {
                    _fileService.NewFolder(_folderId, name, fileType, _shareId);
                }
                else
                {
                    _fileService.Rename(_file.FileId, name, _file.Version, fileType, _shareId);
                    _file.FileName = name;
                }
                IsRefresh = true;
                this.DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Exception, _ModuleName, name + "：" + ex.Message);
                laErr.Text = ErrInfo.GetErrInfo(ex.Message);
                laErr.Visible = true;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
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
            this.laName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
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
            this.laName.Location = new System.Drawing.Point(20, 63);
            this.laName.Name = "laName";
            this.laName.Size = new System.Drawing.Size(70, 20);
            this.laName.Text = "文件名";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(95, 60);
            this.txtName.MaxLength = 255;
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(260, 23);
            this.txtName.TabIndex = 0;
            // 
            // laErr
            // 
            this.laErr.ForeColor = System.Drawing.Color.FromArgb(242, 48, 48);
            this.laErr.Location = new System.Drawing.Point(95, 90);
            this.laErr.Name = "laErr";
            this.laErr.Size = new System.Drawing.Size(260, 20);
            this.laErr.Visible = false;
            // 
            // btnOk
            // 
            this.btnOk.FlatAppearance.BorderSize = 0;
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.ForeColor = System.Drawing.Color.White;
            this.btnOk.Location = new System.Drawing.Point(165, 120);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(90, 30);
            this.btnOk.TabIndex = 1;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location = new System.Drawing.Point(265, 120);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 30);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FrmRename
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(380, 170);
            this.Controls.Add(this.laErr);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.laName);
            this.Controls.Add(this.panHead);
            this.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "FrmRename";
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
        private System.Windows.Forms.Label laErr;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
