using System.Collections.Generic;

namespace ixvatro.torvenex.domain.model.param {
    /// <summary>
    /// Replaces the labels on a single file. To apply labels to several files at once, use
    /// FilesLabelParam.
    /// </summary>
    public class FileLabelParam {
        /// <summary>
        /// 文件Id
        /// </summary>
        public long fileId { get; set; }
        /// <summary>
        /// 文件类型
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 标签参数
        /// </summary>
        public List<LabelParam> labels { get; set; }
    }
    /// <summary>
    /// 批量更新标签
    /// </summary>
    public class FilesLabelParam {
        /// <summary>
        /// 文件列表
        /// </summary>
        public List<FileParam> files { get; set; }
        /// <summary>
        /// 标签列表
        /// </summary>
        public List<LabelParam> labels { get; set; }
    }
    /// <summary>
    /// 更新企业标签
    /// </summary>
    public class UpdatedLabelsParam {
        /// <summary>
        /// 标签列表
        /// </summary>
        public List<LabelParam> labels { get; set; }
    }

    /// <summary>
    /// 标签对象
    /// </summary>
    public class LabelParam {
        /// <summary>
        /// 标签ID
        /// </summary>
        public long labelId { get; set; }
        /// <summary>
        /// 标签名称
        /// </summary>
        public string name { get; set; }
    }

    /// <summary>
    /// Lock request for one file or folder, with the client clock sent along in clientTime.
    /// </summary>
    public class LockParam {
        /// <summary>
        /// 文件夹类型
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 文件夹ID
        /// </summary>
        public long fileId { get; set; }
        /// <summary>
        /// 客户端时间
        /// </summary>
        public long clientTime { get; set; }
    }
}
