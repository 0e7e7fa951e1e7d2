using System.Collections.Generic;

namespace ixvatro.torvenex.domain.model.param {
    /// <summary>
    /// 文件发送参数类
    /// </summary>
    public class FileSendparam {
        /// <summary>
        /// 群组ID
        /// </summary>
        public long groupId { get; set; }
        /// <summary>
        /// 接收人ID
        /// </summary>
        public long receiverId { get; set; }
        /// <summary>
        /// 文件类型
        /// company-企业文件/group-群组/personal-个人文件
        /// </summary>
        public string srcType { get; set; }
        /// <summary>
        /// 发送目标类型
        /// company-企业文件/group-群组/personal-个人文件
        /// </summary>
        public string desType { get; set; }
        /// <summary>
        /// 文件ID集合
        /// </summary>
        public List<long> fileIds { get; set; }
    }
}
