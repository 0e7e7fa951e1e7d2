using System.Collections.Generic;

namespace ixvatro.torvenex.domain.model.param {
    /// <summary>
    /// 文件删除参数类
    /// </summary>
    public class FileDeleteParam {
        /// <summary>
        /// 文件类型
        /// company-企业/group-群组/personal-个人
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 文件集合
        /// </summary>
        public List<FileParam> files { get; set; }
        /// <summary>
        /// 文件夹ID集合
        /// </summary>
        public List<long> folderList { get; set; }
        /// <summary>
        /// 共享文件ID
        /// </summary>
        public long shareId { get; set; }
        /// <summary>
        /// 虚拟根目录
        /// </summary>
        public bool boss { get; set; }
    }
}
