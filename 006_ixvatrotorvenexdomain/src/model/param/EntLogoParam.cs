namespace ixvatro.torvenex.domain.model.param {
    /// <summary>
    /// 企业标志参数类
    /// </summary>
    public class EntLogoParam {
        /// <summary>
        /// 标志类型-主logo/小logo
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 图片名
        /// </summary>
        public string thumb { get; set; }
    }
}
