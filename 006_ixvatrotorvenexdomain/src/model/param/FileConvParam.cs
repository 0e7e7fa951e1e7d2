namespace ixvatro.torvenex.domain.model.param {
    /// <summary>
    /// 文件转换参数类
    /// </summary>
    public class FileConvParam {
        /// <summary>
        /// 客户端时间
        /// </summary>
        public long clientTime { get; set; }
        /// <summary>
        /// 转换目标类型
        /// swf-转换为SWF/pdf-转换为PDF
        /// </summary>
        public string convertType { get; set; }
        /// <summary>
        /// 文件ID
        /// </summary>
        public long fileId { get; set; }
        /// <summary>
        /// 优先级
        /// </summary>
        public long priorty { get; set; }
        /// <summary>
        /// 文件类型
        /// company-企业文件/personal-个人文件
        /// </summary>
        public string type { get; set; }
    }
}
