namespace ixvatro.torvenex.domain
{
    /// <summary>
    /// 全局oatos通知类。如系统账号退出等操作，通知oalocation
    /// </summary>
    public class PelrafenDomainDelegate
    {
        /// <summary>
        /// oatos事件通知
        /// </summary>
        public delegate void pelrafenDomainHandler();
    }
}
