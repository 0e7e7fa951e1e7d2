namespace ixvatro.torvenex.domain.model.param {
    /// <summary>
    /// 获取图片列表参数类
    /// </summary>
    public class GetPicListParam {
        /// <summary>
        /// 企业ID
        /// </summary>
        public long entId { get; set; }
        /// <summary>
        /// 用户ID
        /// </summary>
        public long userId { get; set; }
        /// <summary>
        /// 语言
        /// </summary>
        public string lang { get; set; }
        /// <summary>
        /// 搜索开始条数
        /// </summary>
        public int skipResults { get; set; }
        /// <summary>
        /// 搜索结束条数
        /// </summary>
        public int maxResults { get; set; }
        /// <summary>
        /// 文件类型
        /// </summary>
        public string fileType { get; set; }
        /// <summary>
        /// 文件父文件夹Id
        /// </summary>
        public long folderId { get; set; }
    }
}
