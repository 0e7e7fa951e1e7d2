using System.Collections.Generic;

namespace ixvatro.torvenex.domain.model.param {
    /// <summary>
    /// 文件复制参数类
    /// </summary>
    public class FileCopyParam {
        /// <summary>
        /// 目标位置类型
        /// company/personal
        /// 转存到用户自己文件时需要指定
        /// </summary>
        public string destType { get; set; }
        /// <summary>
        /// 企业ID
        /// </summary>
        public long entId { get; set; }
        /// <summary>
        /// 文件ID列表
        /// </summary>
        public List<long> fileIds { get; set; }
        /// <summary>
        /// 目标位置的目录ID
        /// </summary>
        public long folderId { get; set; }
        /// <summary>
        /// 文件夹ID列表
        /// </summary>
        public List<long> folderIds { get; set; }
        /// <summary>
        /// 源位置类型
        /// company-企业/group-群组/personal-个人
        /// 转存到用户自己文件时需要指定
        /// </summary>
        public string srcType { get; set; }
        /// <summary>
        /// 转存类型
        /// company/group/personal-个人
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 用户ID
        /// </summary>
        public long userId { get; set; }
        /// <summary>
        /// 源共享ID
        /// </summary>
        public long shareId { get; set; }
        /// <summary>
        /// 目的共享ID
        /// </summary>
        public long toShareId { get; set; }
        /// <summary>
        /// 虚拟根目录
        /// </summary>
        public bool boss { get; set; }
    }
}
