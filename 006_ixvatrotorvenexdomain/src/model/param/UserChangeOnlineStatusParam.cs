namespace ixvatro.torvenex.domain.model.param
{
    /// <summary>
    /// 修改用户在线状态的参数类
    /// </summary>
    public class UserChangeOnlineStatusParam
    {
        /// <summary>
        /// string(128) token
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 状态为，online-在线/leave-离开
        /// </summary>
        public string status { get; set; }
        /// <summary>
        /// pelrafen_desktop-桌面客户端/web-网页/android/iPhone/iPad
        /// </summary>
        public string agent { get; set; }
    }
}
