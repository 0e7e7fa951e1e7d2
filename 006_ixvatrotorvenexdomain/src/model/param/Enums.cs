/*
 * Enumerations for sharing rights, file modes, approval lists, sort order, language and validation
 * purpose, plus the BlockInfo record of upload blocks the server already holds. Several enums are
 * matched by name against server strings, so member names and their case are part of the exchanged
 * data.
 */
namespace ixvatro.torvenex.domain.model.param
{
    /// <summary>
    /// 共享权限（JSON 中为整数）
    /// </summary>
    public enum ShareOperationType
    {
        /// <summary>
        /// Values follow declaration order from 0: PREVIEW is 0, EDIT is 1 and
        /// CAN_PREVIEW_DOWNLOAD_EDIT is 2, so reordering changes the integers sent.
        /// </summary>
        PREVIEW,
        EDIT,
        CAN_PREVIEW_DOWNLOAD_EDIT
    }

    /// <summary>
    /// 文件查询/显示模式，名称即服务端的 mode 值。RestSharp 反序列化时不分大小写、取第一个同名成员，
    /// 所以服务器返回的 share/Share 落在 SHARE、sharetome 落在 SHARETOME（列表按这两个显示共享图标）
    /// </summary>
    public enum FileModeType
    {
        /// <summary>
        /// Keep SHARE before Share and share, and SHARETOME before ShareToMe, or the
        /// case-insensitive first-match lookup will land on a different member.
        /// </summary>
        Normal, All, Folders, My, Owner, Manager, ManagerFolders, Link, SHARE, Share, share, SHARETOME, ShareToMe,
        Remind, Picture, Sync, SyncFolders, Updated, Publish, BOSS_SHARE, Lock, Approval, History, Create, Edit,
        ShareEdit, ShareFileOrFolder, UPLOAD, INFO, @in, @out
    }

    /// <summary>
    /// 审批列表模式：待我审批、我发起的、已审批、审批结果通知
    /// </summary>
    public enum FlowMode
    {
        Todo, WaitingApproval, Others, MyApproval
    }

    public enum SearchDocType
    {
        all, Name
    }

    public enum SysFolderType
    {
        document
    }

    public enum OrderBy
    {
        name, size, updateTime
    }

    public enum Lang
    {
        zh, tw, en
    }

    /// <summary>
    /// 验证码用途
    /// </summary>
    public enum ValidationType
    {
        Register
    }

    /// <summary>
    /// 服务器上已有的上传数据块
    /// </summary>
    public class BlockInfo
    {
        public string blockMd5 { get; set; }
        public long blockSize { get; set; }
        /// <summary>
        /// blockSize and startPosition together give the byte range of the block in the file.
        /// </summary>
        public long startPosition { get; set; }
    }
}
