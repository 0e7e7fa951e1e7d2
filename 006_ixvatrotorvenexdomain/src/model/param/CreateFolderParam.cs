namespace ixvatro.torvenex.domain.model.param {
    /// <summary>
    /// 创建文件夹参数类
    /// </summary>
    public class CreateFolderParam {
        /// <summary>
        /// 父文件夹ID
        /// </summary>
        public long parentId { get; set; }
        /// <summary>
        /// 文件夹名
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 文件类型
        /// company-企业文件/group-群组文件/personal-个人文件
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 是否临时文件夹
        /// true-是/false-否
        /// </summary>
        public bool tmpFolder { get; set; }
        /// <summary>
        /// 是否自动重命名
        /// true-自动命名/false-不自动命名
        /// </summary>
        public bool autoRename { get; set; }
        /// <summary>
        /// 共享ID
        /// </summary>
        public long shareId { get; set; }
    }
}
