using System.Collections.Generic;

namespace ixvatro.torvenex.domain.model.param {
    /// <summary>
    /// Paging runs backward from dynamicId, with skip and max applied on top. startTime and endTime
    /// are longs and are not converted to DateTime.
    /// </summary>
    public class FetchDynamicsParam {
        /// <summary>
        /// 从此动态之前获取动态
        /// </summary>
        public long dynamicId { get; set; }
        /// <summary>
        /// 跳过结果数
        /// </summary>
        public int skip { get; set; }
        /// <summary>
        /// 最大结果数
        /// </summary>
        public int max { get; set; }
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
        /// <summary>
        /// 动态发生模式列表
        /// </summary>
        public List<string> modes { get; set; }
    }
}
