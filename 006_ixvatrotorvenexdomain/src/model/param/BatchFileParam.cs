using System.Collections.Generic;

namespace ixvatro.torvenex.domain.model.param {

    /// <summary>
    /// 批量操作文件参数类
    /// </summary>
    public class BatchFileParam {
        ///<summary>
        ///文件id集合
        ///</summary>
        public List<long> fileIds { get; set; }
        ///<summary>
        ///操作文件类型
        ///company：企业文件/personal：个人文件
        ///</summary>
        public string type { get; set; }
        ///<summary>
        ///操作模式 批量是删除默认为：batchDelete
        ///</summary>
        public string mode { get; set; }
    }
}
