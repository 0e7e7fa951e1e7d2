/*
 * Supplies GvFileList with the "my shares" list. Each page comes from FileService.GetShareFiles
 * for personal files in share mode, and two operations besides Refresh edit or cancel shares, both
 * reloading the list after a change is reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.Frm;

namespace ixvatro.torvenex.winform.usercontorl
{
    /// <summary>
    /// 我的分享：列出我分享出去的文件，可编辑分享、取消分享，双击跳到文件所在位置
    /// </summary>
    [Serializable]
    public class GvShareDoc : GvFileList
    {
        /// <summary>
        /// The tags "EditShare" and "CancelShare" must match the cases in ExcuteOpreation; their
        /// captions use the "Share" and "Cancel" keys.
        /// </summary>
        public GvShareDoc(AllViewType selType)
            : base(selType,
                new Opreation("EditShare", "Share", Res.button.normal.share_d, Res.button.cms.share_d),
                new Opreation("CancelShare", "Cancel", Res.button.normal.delete_d, Res.button.cms.rec_d))
        {
        }

        protected override FilesDTO GetPage(int pageSize, int skip, string searchKey)
        {
            // The service takes the search key ahead of skip, so the arguments are reordered here.
            return _fileService.GetShareFiles(DtoConverter.ToFileType(FileEntityType.personal), DtoConverter.ToModeType(FileModeType.Share), pageSize, searchKey, skip, 0, 0, 0);
        }

        protected override void ExcuteOpreation(string opstr, List<FileEntity> files)
        {
            switch (opstr)
            {
                case "EditShare":
                    // Editing needs exactly one selected file; zero or several show the same
                    // prompt.
                    if (files.Count != 1)
                    {
                        _opreatorDoc.ShowMsgInfo("PlsSelectFile", "Information");
                        return;
                    }
                    FrmShareAccess frmShareAccess = new FrmShareAccess(files[0].FileId, files[0].shareId);
                    frmShareAccess.ShowDialog();
                    // The modal dialog reports whether anything changed; only then is the list
                    // reloaded.
                    if (frmShareAccess.IsRefresh)
                    {
                        LoadData();
                    }
                    break;
                case "CancelShare":
                    if (files.Count == 0)
                    {
                        _opreatorDoc.ShowMsgInfo("PlsSelectFile", "Information");
                        return;
                    }
                    // All selected files are removed by FileId in one call, and the list reloads
                    // only when the service returns true.
                    if (_fileService.RemoveShares(files.Select(o => o.FileId).ToList()))
                    {
                        LoadData();
                    }
                    break;
            }
        }
    }
}
