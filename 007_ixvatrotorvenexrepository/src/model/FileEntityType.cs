namespace ixvatro.torvenex.repository.model {
    /// <summary>
    /// 文件类型
    /// </summary>
    public enum FileEntityType {
        /// <summary>
        /// 企业文件
        /// </summary>
        EnterpriseFile = 0,
        /// <summary>
        /// 个人文件
        /// </summary>
        PersonalFile = 1,
        /// <summary>
        /// 会议资料
        /// </summary>
        ConferenceDoc=2,
        /// <summary>
        /// 用户图标
        /// </summary>
        UserIcon = 3,
        /// <summary>
        /// 企业log信息
        /// </summary>
        EnterpriseLogo = 4,
        /// <summary>
        /// 传文件
        /// </summary>
        SendFile = 5,
        /// <summary>
        /// 扣扣语音
        /// </summary>
        SendVoice=6,
        /// <summary>
        /// 备份文件
        /// </summary>
        BackupEntFile = 7,
        /// <summary>
        /// 讨论组文件
        /// </summary>
        GroupFile=8,
        /// <summary>
        /// 讨论组文件传输
        /// </summary>
        GroupSendFile=9,
        // 客户端使用的其他名称
        sharedisk = EnterpriseFile, Enterprise = EnterpriseFile, ENTERPRISE = EnterpriseFile, enterprise = EnterpriseFile, enterpriseFile = EnterpriseFile, EnterpriseDisk = EnterpriseFile, FOLDER = EnterpriseFile, folder = EnterpriseFile,
        onlinedisk = PersonalFile, Personal = PersonalFile, PERSONAL = PersonalFile, personal = PersonalFile, personalFile = PersonalFile, PERSONAL_FILE = PersonalFile, PersonalDoc = PersonalFile, FILE = PersonalFile, Folder = PersonalFile, File = PersonalFile,
        conferenceDoc = ConferenceDoc, icon = UserIcon, User = UserIcon, EntLogo = EnterpriseLogo, sendfile = SendFile, SINGLE_CHAT = SendFile, sendvoice = SendVoice, backup_ent_file = BackupEntFile,
        groupfile = GroupFile, GROUP_FILE = GroupFile, ENTGROUP = GroupFile, discussionGroup = GroupFile, SHARED_FILE = GroupFile, PATH = GroupFile,
        groupsendfile = GroupSendFile, GROUP_CHAT = GroupSendFile,
        /// <summary>
        /// 版本目录
        /// </summary>
        VERSION_DIR = 10
    }
}
