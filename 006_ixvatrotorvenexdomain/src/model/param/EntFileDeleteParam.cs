using System.Collections.Generic;

namespace ixvatro.torvenex.domain.model.param {
    /// <summary>
    /// 企业文件删除参数类
    /// </summary>
    public class EntFileDeleteParam {
        /// <summary>
        /// 企业ID
        /// </summary>
        public long entId { get; set; }
        /// <summary>
        /// 用户ID
        /// </summary>
        public long userId { get; set; }
        /// <summary>
        /// 文件集合
        /// </summary>
        public List<FileParam> fileList { get; set; }
        /// <summary>
        /// 文件夹集合
        /// </summary>
        public List<FileParam> folderList { get; set; }
    }
}
