/*
 * Defines the view, left-menu button, filter, offline-task and window identifiers that the
 * WinForms client passes around, plus a lookup from view type to its localized display name. The
 * names come from CultureHelper.GetValue, so the text follows whatever that helper returns when
 * the lookup is read. Several views share one display string, for example both Recycle_* members
 * map to "RecycleBin".
 */
using System.Collections.Generic;
using ixvatro.component;

namespace ixvatro.torvenex.winform.component
{
    /// <summary>
    /// 视图类型（左侧菜单下每个子标签对应一种列表）。File_NetDiskFileList 之后的是可上传的文件空间
    /// </summary>
    public enum AllViewType
    {
        /// <summary>
        /// None is the default for an uninitialized AllViewType; neither it nor 都有 has an entry in
        /// AllViewTypeValueStr, so indexing the dictionary with either throws KeyNotFoundException.
        /// </summary>
        None = 0,
        /// <summary>
        /// Members after None are numbered implicitly from 1, so inserting or reordering one
        /// changes the numeric value of every member after it.
        /// </summary>
        都有,
        Approval_WatingApproval,
        Approval_Approved,
        Approval_MyApproval,
        CollectDoc_E,
        LinksDoc_E,
        LinksDoc_P,
        Msg_FileMsg,
        Msg_ShareMsg,
        Msg_SysMsg,
        Offline_E,
        Offline_P,
        Recycle_E,
        Recycle_P,
        ShareDoc_P,
        File_MyDoc,
        File_NetDiskFileList,
        File_EDoc,
        File_PDoc,
        File_POwnerDoc,
        File_PShareToMeDoc
    }

    /// <summary>
    /// 视图类型的显示名称（检索结果“在…中”）
    /// </summary>
    public static class AllViewTypeValue
    {
        public static Dictionary<AllViewType, string> AllViewTypeValueStr
        {
            get
            {
                // Each get builds a new dictionary of 20 entries and makes 20
                // CultureHelper.GetValue calls, so two reads return separate instances.
                return new Dictionary<AllViewType, string>
                {
                    { AllViewType.Approval_WatingApproval, CultureHelper.GetValue("WatingApprovalList") },
                    { AllViewType.Approval_Approved, CultureHelper.GetValue("ApprovedList") },
                    { AllViewType.Approval_MyApproval, CultureHelper.GetValue("MyApprovalList") },
                    { AllViewType.CollectDoc_E, CultureHelper.GetValue("CollectFiles") },
                    { AllViewType.LinksDoc_E, CultureHelper.GetValue("Links") },
                    { AllViewType.LinksDoc_P, CultureHelper.GetValue("Links") },
                    { AllViewType.Msg_FileMsg, CultureHelper.GetValue("FileMsg") },
                    { AllViewType.Msg_ShareMsg, CultureHelper.GetValue("ShareMsg") },
                    { AllViewType.Msg_SysMsg, CultureHelper.GetValue("SysMsg") },
                    { AllViewType.Offline_E, CultureHelper.GetValue("OfflineEdit") },
                    { AllViewType.Offline_P, CultureHelper.GetValue("OfflineEdit") },
                    { AllViewType.Recycle_E, CultureHelper.GetValue("RecycleBin") },
                    { AllViewType.Recycle_P, CultureHelper.GetValue("RecycleBin") },
                    { AllViewType.ShareDoc_P, CultureHelper.GetValue("MyShareList") },
                    { AllViewType.File_MyDoc, CultureHelper.GetValue("PersonalFiles") },
                    { AllViewType.File_NetDiskFileList, CultureHelper.GetValue("CloudFile") },
                    { AllViewType.File_EDoc, CultureHelper.GetValue("EnterpriseFiles") },
                    { AllViewType.File_PDoc, CultureHelper.GetValue("PersonalFiles") },
                    { AllViewType.File_POwnerDoc, CultureHelper.GetValue("PersonalFiles") },
                    { AllViewType.File_PShareToMeDoc, CultureHelper.GetValue("ShareToMeFiles") }
                };
            }
        }
    }

    /// <summary>
    /// 左侧菜单按钮类型
    /// </summary>
    public enum LeftMenuBtnType
    {
        /// <summary>
        /// EDoc is 0, so it is also the default value of an unset LeftMenuBtnType.
        /// </summary>
        EDoc,
        PDoc,
        Collect,
        Links,
        Share,
        Approval,
        Msg,
        Offline,
        Recycle
    }

    /// <summary>
    /// 列表筛选类型（SearchFilter 的 filterType）
    /// </summary>
    public static class FilterType
    {
        /// <summary>
        /// Codes start at 1; 0 matches no filter type here.
        /// </summary>
        public const int 审批时间 = 1;
        public const int 审批人 = 2;
        public const int 文件类型 = 3;
        public const int 标签 = 4;
    }

    /// <summary>
    /// 离线任务类型（传输完成通知的 transmissionType）
    /// </summary>
    public static class OfflineTaskType
    {
        /// <summary>
        /// Plain int constants rather than an enum, so any int is accepted where these are
        /// expected.
        /// </summary>
        public const int UploadTask = 1;
        public const int DownloadTask = 2;
    }

    /// <summary>
    /// 窗口名称（窗口按钮 WinMenu 所在的窗口）
    /// </summary>
    public enum WindowName
    {
        /// <summary>
        /// The numbering starts at 1, so default(WindowName), which is 0, is not a named member.
        /// </summary>
        AccessWindow = 1
    }
}
