namespace ixvatro.torvenex.domain.model.param
{
    /// <summary>
    /// 系统消息历史记录参数
    /// </summary>
    public class SysMsgHistory
    {
        /// <summary>
        /// 企业ID
        /// </summary>
        public long entId { get; set; }
        /// <summary>
        /// 接收人Id
        /// </summary>
        public long userId { get; set; }
        /// <summary>
        /// 最大条数
        /// </summary>
        public long max { get; set; }
        /// <summary>
        /// 偏移量
        /// </summary>
        public long skip { get; set; }
    }
}
