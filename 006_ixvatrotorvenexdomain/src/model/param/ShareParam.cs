using System.Collections.Generic;

namespace ixvatro.torvenex.domain.model.param {
    /// <summary>
    /// 共享参数类
    /// </summary>
    public class ShareParam {
        /// <summary>
        /// 文件Id
        /// </summary>
        public long fileId { get; set; }
        /// <summary>
        /// 是否文件夹
        /// true-文件夹/false-文件
        /// </summary>
        public bool folder { get; set; }
        /// <summary>
        /// 共享密码
        /// </summary>
        public string password { get; set; }
        /// <summary>
        /// 有效期
        /// </summary>
        public long expirationTime { get; set; }
        /// <summary>
        /// 共享状态
        /// 0-取消共享/ 1-正常
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 共享对象
        /// </summary>
        public List<ShareUserParam> users { get; set; }
        /// <summary>
        /// 要删除的共享对象ID列表
        /// </summary>
        public List<long> removeUserIds { get; set; }
    }
    /// <summary>
    /// 共享对象参数类
    /// </summary>
    public class ShareUserParam {
        /// <summary>
        /// 用户ID
        /// </summary>
        public long userId { get; set; }
        /// <summary>
        /// 操作权限
        /// </summary>
        public ShareOperationType operation { get; set; }
    }
}
