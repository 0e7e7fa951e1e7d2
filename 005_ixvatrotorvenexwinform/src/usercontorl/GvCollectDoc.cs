/*
 * Lists the enterprise files in Remind mode and lets the user remove them from that list. The base
 * list pages through GetPage. The single operation registered in the constructor comes back to
 * ExcuteOpreation under the same "CancelCollect" key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;

namespace ixvatro.torvenex.winform.usercontorl
{
    /// <summary>
    /// 收藏（星标）的企业文件：可取消收藏，双击跳到文件所在位置
    /// </summary>
    [Serializable]
    public class GvCollectDoc : GvFileList
    {
        public GvCollectDoc(AllViewType selType)
            : base(selType, new Opreation("CancelCollect", "CancelCollect", Res.button.normal.uncollect_d, Res.button.cms.uncollect_d))
        {
        }

        protected override FilesDTO GetPage(int pageSize, int skip, string searchKey)
        {
            // The query is fixed to enterprise files in Remind mode; page size, skip and search
            // text come from the base list, and the two zeros are passed through as they stand.
            return _fileService.GetReminds(pageSize, skip, DtoConverter.ToFileType(FileEntityType.enterprise), searchKey, 0, 0, DtoConverter.ToModeType(FileModeType.Remind));
        }

        protected override void ExcuteOpreation(string opstr, List<FileEntity> files)
        {
            switch (opstr)
            {
                case "CancelCollect":
                    // An empty selection only shows a prompt and sends no removal request.
                    if (files.Count == 0)
                    {
                        _opreatorDoc.ShowMsgInfo("PlsSelectFile", "Information");
                        return;
                    }
                    // Only the selected files' FileId values are sent, with the enterprise file
                    // type.
                    if (_opreatorDoc.RemoveRemindFile(files.Select(o => o.FileId).ToList(), DtoConverter.ToFileType(FileEntityType.enterprise), false))
                    {
                        _opreatorDoc.ShowMsgInfo("InfoCancelCollectSuccess", "Information");
                        // The list reloads only after a successful removal; on failure the shown
                        // rows stay as they were, and any operation key other than "CancelCollect"
                        // is ignored.
                        LoadData();
                    }
                    else
                    {
                        _opreatorDoc.ShowMsgInfo("InfoCancelCollectFaild", "Information");
                    }
                    break;
            }
        }
    }
}
