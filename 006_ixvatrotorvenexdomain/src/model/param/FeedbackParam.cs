namespace ixvatro.torvenex.domain.model.param {
    /// <summary>
    /// 用户反馈参数类
    /// </summary>
    public class FeedbackParam {
        /// <summary>
        /// 客户端类型
        /// pelrafen_desktop-桌面客户端、web-网页客户端
        /// </summary>
        public string agent { get; set; }
        /// <summary>
        /// 模块
        /// mobileClient/desktopClient
        /// </summary>
        public string module { get; set; }
        /// <summary>
        /// 页面
        /// meetingIndex/companyFile/companyIndex/groupIndex/fileDetail/fileApproval/loadQrcode/login
        /// </summary>
        public string page { get; set; }
        /// <summary>
        /// 反馈内容
        /// </summary>
        public string content { get; set; }
        /// <summary>
        /// 用户ID
        /// </summary>
        public long userid { get; set; }
    }
}
