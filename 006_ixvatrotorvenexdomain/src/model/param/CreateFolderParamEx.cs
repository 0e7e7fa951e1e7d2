using System.Collections.Generic;

namespace ixvatro.torvenex.domain.model.param {
    /// <summary>
    /// 创建文件夹参数类
    /// </summary>
    public class CreateFolderParamEx {
        /// <summary>
        /// 异步
        /// </summary>
        public bool async { get; set; }
        /// <summary>
        /// 文件类型
        /// company-企业文件/group-群组文件/personal-个人文件
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 父文件夹ID
        /// </summary>
        public long parentId { get; set; }
        /// <summary>
        /// 任务数量统计
        /// </summary>
        public int taskChildNum { get; set; }
        /// <summary>
        /// 文件夹树
        /// </summary>
        public Children treeNode { get; set; }
    }
    /// <summary>
    /// 文件类
    /// </summary>
    public class Children {
        /// <summary>
        /// 文件夹名
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// Client-side id used to match each created folder back to its local node. The
        /// server-assigned ID is carried in fileId.
        /// </summary>
        public long localId { get; set; }
        /// <summary>
        /// 文件夹Id
        /// </summary>
        public long fileId { get; set; }
        /// <summary>
        /// 子文件夹集合
        /// </summary>
        public List<Children> children { get; set; }
        /// <summary>
        /// 是否有权限
        /// </summary>
        public bool noPermission { get; set; }
    }
}
