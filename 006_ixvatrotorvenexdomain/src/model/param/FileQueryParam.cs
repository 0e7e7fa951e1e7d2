namespace ixvatro.torvenex.domain.model.param {
    /// <summary>
    /// 文件查询参数类
    /// </summary>
    public class FileQueryParam : PageQueryParam {
        /// <summary>
        /// 文件类型
        /// company-企业/group-群组/personal-个人
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 文件夹ID
        /// </summary>
        public long folderId { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public Order order { get; set; }
        /// <summary>
        /// 搜索关键字
        /// </summary>
        public string searchKey { get; set; }
        /// <summary>
        /// 文档类型
        /// </summary>
        public string docType { get; set; }
        /// <summary>
        /// 链接Id
        /// </summary>
        public long linkId { get; set; }
        /// <summary>
        /// 语言
        /// 用于转换pdf的第一页作为封面时使用哪国语言的字体
        /// chinese -> 中文简体
        /// english -> 英文
        /// japanese -> 日语
        /// korean -> 韩语
        /// </summary>
        public string lang { get; set; }
        /// <summary>
        /// 文件Id
        /// </summary>
        public long fileId { get; set; }
        /// <summary>
        /// 企业ID
        /// </summary>
        public long entId { get; set; }
        /// <summary>
        /// 最大
        /// </summary>
        public int max { get; set; }
        /// <summary>
        /// 跳过
        /// </summary>
        public int skip { get; set; }
        /// <summary>
        /// 用户ID
        /// </summary>
        public long userId { get; set; }/// <summary>
        /// 文件模式
        /// </summary>
        public string mode { get; set; }
        /// <summary>
        /// 其他用户Id
        /// </summary>
        public long otherUserId { get; set; }
        /// <summary>
        /// 共享ID
        /// </summary>
        public long shareId { get; set; }
        /// <summary>
        /// 标签Id
        /// </summary>
        public long labelId { get; set; }
    }
}
