using System.Collections.Generic;

namespace ixvatro.torvenex.domain.model.param {
    /// <summary>
    /// 链接参数类
    /// </summary>
    public class FileLinkParam {
        /// <summary>
        /// 链接ID
        /// </summary>
        public long linkId { get; set; }
        /// <summary>
        /// 文件ID
        /// </summary>
        public long fileId { get; set; }
        /// <summary>
        /// 文件夹类型
        /// company-企业/personal-个人
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 操作权限
        /// preview-预览/download-下载/forward-转发
        /// </summary>
        public string operation { get; set; }
        /// <summary>
        ///  最多下载次数
        /// </summary>
        public long maxDownload { get; set; }
        /// <summary>
        /// 验证密码
        /// </summary>
        public string password { get; set; }
        ///<summary>
        ///携带ticket的请求参数
        ///</summary>
        public NonceParam nonce { get; set; }
        ///<summary>
        ///有效期
        ///</summary>
        public long expirationTime { get; set; }
        /// <summary>
        /// 强制使用安全访问
        /// true-强制使用安全访问/false-不用强制
        /// </summary>
        public bool https { get; set; }
        /// <summary>
        /// 链接链接码
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 链接状态
        /// 1-有效/0-删除
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 链接id集合
        /// </summary>
        public List<long> linkIds { get; set; }
    }
}
