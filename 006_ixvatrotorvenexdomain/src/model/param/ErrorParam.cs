namespace ixvatro.torvenex.domain.model.param {
    /// <summary>
    /// 错误信息
    /// </summary>
    public class ErrorParam {
        /// <summary>
        /// 错误标识
        /// </summary>
        public string statusCode { get; set; }
    }
}
