namespace ixvatro.torvenex.domain.model.param {
    /// <summary>
    /// 文件锁定参数类
    /// </summary>
    public class FileLockParam {
        /// <summary>
        /// 企业ID
        /// </summary>
        public long entId { get; set; }
        /// <summary>
        /// 文件ID
        /// </summary>
        public long fileId { get; set; }
        /// <summary>
        /// 用户ID
        /// </summary>
        public long userId { get; set; }
    }
}
