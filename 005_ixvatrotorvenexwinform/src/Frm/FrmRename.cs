/*
 * Dialog that either creates a folder under a given parent or renames an existing file or folder
 * through FileService, choosing the mode by whether a FileEntity is passed. The name box and error
 * label come from FrmNameInput; this class fills the name, checks it on OK, and reports success
 * through IsRefresh and DialogResult.OK.
 */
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
    public class FrmRename : FrmNameInput
    {
        private static String _ModuleName = "FrmRename";
        private FileService _fileService = new FileService();
        private FileEntityType _fileType;
        /// <summary>
        /// Null in create mode; in rename mode the caller's same entity gets the new name in place
        /// on success.
        /// </summary>
        private FileEntity _file;
        private long _folderId;
        private long _shareId;

        /// <summary>
        /// 已新建或改名成功，列表需要刷新
        /// </summary>
        public bool IsRefresh { get; private set; }

        public FrmRename(FileEntityType fileType, FileEntity file, long folderId, long shareId)
            : base(file == null ? "Create" : "Rename")
        {
            _fileType = fileType;
            _file = file;
            _folderId = folderId;
            _shareId = shareId;
            if (file != null)
            {
                txtName.Text = file.FileName;
                // 文件只选中扩展名前的部分
                int dot = file.IsFolder ? -1 : file.FileName.LastIndexOf('.');
                // For example, "report.docx" gives dot 6 and selects "report"; ".profile" gives 0
                // and a folder gives -1, and both of those select the whole name.
                txtName.Select(0, dot > 0 ? dot : file.FileName.Length);
            }
        }

        protected override void btnOk_Click(object sender, EventArgs e)
        {
            string name = txtName.Text.Trim();
            if (string.IsNullOrEmpty(name))
            {
                txtName.Focus();
                return;
            }
            // Ordinal comparison, so an unchanged name closes without a service call and leaves
            // IsRefresh false, while a change of case alone is still sent.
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
                // On failure the dialog stays open with the mapped message shown, so the user can
                // edit the name and try again.
                LogHelper.WriterLog(LogHelper.LogType.Exception, _ModuleName, name + "：" + ex.Message);
                laErr.Text = ErrInfo.GetErrInfo(ex.Message);
                laErr.Visible = true;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
    }
}
