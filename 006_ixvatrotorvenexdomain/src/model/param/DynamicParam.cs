namespace ixvatro.torvenex.domain.model.param {
    /// <summary>
    /// 动态查询参数
    /// </summary>
    public class DynamicParam {
        /// <summary>
        /// 跳过结果数
        /// </summary>
        public long skip { get; set; }
        /// <summary>
        /// 最大结果数
        /// </summary>
        public long max { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        public long startTime { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        public long endTime { get; set; }
        /// <summary>
        /// 搜索动态包含关键字的文件名
        /// </summary>
        public string searchKey { get; set; }
    }
}
