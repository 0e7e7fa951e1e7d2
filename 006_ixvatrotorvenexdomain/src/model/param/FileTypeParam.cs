namespace ixvatro.torvenex.domain.model.param {
    /// <summary>
    /// 文件类型参数类
    /// </summary>
    public class FileTypeParam {
        /// <summary>
        /// 文件类型
        /// company/group/personal
        /// </summary>
        public string fileType { get; set; }
    }
}
