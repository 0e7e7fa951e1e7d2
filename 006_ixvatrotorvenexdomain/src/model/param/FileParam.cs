namespace ixvatro.torvenex.domain.model.param
{
    /// <summary>
    /// Inherits fileType and also declares its own type. Both are serialized, so a caller must set
    /// whichever one the endpoint reads.
    /// </summary>
    public class FileParam : FileTypeParam
    {
        /// <summary>
        /// 文件ID
        /// </summary>
        public long fileId { get; set; }
        /// <summary>
        /// 文件版本
        /// </summary>
        public long version { get; set; }
        /// <summary>
        /// 文件父文件夹ID
        /// </summary>
        public long folderId { get; set; }
        /// <summary>
        /// 文件类型
        /// company/personal
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 共享ID
        /// </summary>
        public long shareId { get; set; }
    }
}
