namespace ixvatro.torvenex.domain.model.status {
    /// <summary>
    /// 推送消息类型
    /// </summary>
    public class MessageType {
        /// <summary>
        /// 推送消息类型-聊天消息
        /// </summary>
        public static readonly string ChatMessage = "Chat";

        /// <summary>
        /// 强制下线
        /// </summary>
        public static readonly string ForceOffline = "ForOffl";

        /// <summary>
        /// 用户签到
        /// </summary>
        public static readonly string UserSign = "UserSign";

        /// <summary>
        /// 用户加入
        /// </summary>
        public static readonly string UserJoin = "UserJoin";

        ///<summary>
        /// 用户状态改变
        /// </summary>
        public static readonly string UserStatusChange = "UserSCh";

        ///<summary>
        /// 用户离开
        /// </summary>
        public static readonly string UserLeave = "UserLea";

        /// <summary>
        /// 共享文件通知
        /// </summary>
        public static readonly string ShareFileNew = "SFNew";

        /// <summary>
        /// 共享文件上传通知
        /// </summary>
        public static readonly string ShareFileUpload = "SFUpload";

        /// <summary>
        /// 群组添加
        /// </summary>
        public static readonly string ConferenceAdd = "ConAdd";

        /// <summary>
        /// 群组离开
        /// </summary>
        public static readonly string ConferenceDel = "ConDel";

        /// <summary>
        /// 参加会议
        /// </summary>
        public static readonly string JoinMeeting = "JoinMeeting";

        /// <summary>
        /// 退出会议
        /// </summary>
        public static readonly string ExitMeeting = "ExitMeeting";

        /// <summary>
        /// 文件转换通知
        /// </summary>
        public static readonly string FileConvertDone = "FileConvertDone";

        /// <summary>
        /// 禁用个人网盘
        /// </summary>
        public static readonly string PersonalDiskDisabled = "PersonalDiskDisabled";

        /// <summary>
        /// 用户锁定提示
        /// </summary>
        public static readonly string UserLocked = "UserLocked";

        /// <summary>
        /// 文件发送
        /// </summary>
        public static readonly string SendFile = "DSFile";

        /// <summary>
        /// 语音消息
        /// </summary>
        public static readonly string SendVoice = "SVoice";

        /// <summary>
        /// 系统消息
        /// </summary>
        public static readonly string SysMsg = "SysMsg";

        /// <summary>
        /// 文件消息
        /// </summary>
        public static readonly string FileMsg = "FileMsg";

        /// <summary>
        /// Tag pushed for a synchronized login. Like the other tags, it is compared by its exact
        /// text, so the string must match what the server sends.
        /// </summary>
        public static readonly string SynLogin = "SynLogin";

        /// <summary>
        /// 新增同步文件夹
        /// </summary>
        public static readonly string NewSyncFolder = "NewSF";
    }
}
