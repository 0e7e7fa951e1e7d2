/*
 * Data shapes for chat, approval and system messages. A MsgContentDTO carries the shared header
 * (sender, receiver, group, send time, status) and, depending on the message, a file body, an
 * approval body or a system message body. The LocalMsgId initializer runs on every construction,
 * so each instance draws a fresh number from MsgIdGen.NextId() even when that value is later
 * overwritten. The local key therefore exists before any server msgId is known.
 */
using System.Collections.Generic;

namespace ixvatro.torvenex.domain.model.dto
{
    /// <summary>
    /// 聊天/系统消息内容；本地消息库以 LocalMsgId 为键，大写开头的成员只存在本地
    /// </summary>
    public class MsgContentDTO
    {
        ///<summary> 新建的消息各得一个本地编号（发送、云文件、登录收取的系统消息都直接以此入库） </summary>
        public long LocalMsgId { get; set; } = MsgIdGen.NextId();
        public long msgId { get; set; }
        ///<summary> 消息类型（GroupChat、GSF、SysMsg…） </summary>
        public string type { get; set; }
        public string msgType { get; set; }
        ///<summary> 状态，New：未读 </summary>
        public string status { get; set; }
        public string body { get; set; }
        public long senderId { get; set; }
        public string senderName { get; set; }
        public long receiverId { get; set; }
        public string receiverName { get; set; }
        public long groupId { get; set; }
        public string GroupName { get; set; }
        ///<summary> 发送时间(13位时间戳) </summary>
        public long sendTime { get; set; }
        /// <summary>
        /// Nothing here keeps IsRead and the status string ("New" for unread) in step, so code that
        /// marks a message read must update both.
        /// </summary>
        public bool IsRead { get; set; }
        public bool isCloudFile { get; set; }
        /// <summary>
        /// These bodies may be null. This class does not tie which one is set to the value of type.
        /// </summary>
        public MsgFileBodyDTO msgFileBody { get; set; }
        public MsgApproveBodyDTO msgApproverBody { get; set; }
        public SysMsgContentDTO SystemMsgBody { get; set; }
        public string LocalFileName { get; set; }
        public string LocalFilePath { get; set; }
        public bool IsUploadComplete { get; set; }
        public bool IsReceiverDownload { get; set; }
        public bool IsReceiverDownloadStatus { get; set; }
        public bool IsRejectDownload { get; set; }
    }

    /// <summary>
    /// Only wraps a FileDTO; the extra level is part of the data shape that callers navigate
    /// through msgFileBody.fileDTO.
    /// </summary>
    public class MsgFileBodyDTO
    {
        public FileDTO fileDTO { get; set; }
    }

    public class FileDTO
    {
        public long fileId { get; set; }
        public string name { get; set; }
        public long size { get; set; }
        ///<summary> 文件空间类型（sendfile、groupfile…） </summary>
        public string type { get; set; }
    }

    /// <summary>
    /// 审批消息内容
    /// </summary>
    public class MsgApproveBodyDTO
    {
        public long flowId { get; set; }
        ///<summary> 0:审批中 1:审批通过 2:审批未通过 3:被终止 </summary>
        public int status { get; set; }
        public string comment { get; set; }
        public long requestUserType { get; set; }
        public string requestUserName { get; set; }
    }

    /// <summary>
    /// 系统消息
    /// </summary>
    public class SysMsgContentDTO
    {
        ///<summary> pelrafen / enterprise </summary>
        public string type { get; set; }
        public string title { get; set; }
        public string content { get; set; }
        public string link { get; set; }
        /// <summary>
        /// OtherMsgRecord.ReplaceSysMsg uses this value as the table key, so two system messages
        /// with the same sendTime overwrite each other.
        /// </summary>
        public long sendTime { get; set; }
        ///<summary> Read：已读 </summary>
        public string status { get; set; }
    }

    /// <summary>
    /// Container for a list of system messages. msgs stays null until it is assigned.
    /// </summary>
    public class sysmsgList
    {
        public List<SysMsgContentDTO> msgs { get; set; }
    }

    /// <summary>
    /// 历史系统消息（无成员被读取）
    /// </summary>
    public class SysMsgDTO
    {
    }

    /// <summary>
    /// 共享动态（无成员被读取）
    /// </summary>
    public class FileShareMsgDTO
    {
    }

    /// <summary>
    /// 文件变更提醒（无成员被读取）
    /// </summary>
    public class FileChangedMsgDTO
    {
    }
}
