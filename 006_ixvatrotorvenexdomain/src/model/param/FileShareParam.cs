namespace ixvatro.torvenex.domain.model.param {
    /// <summary>
    /// 文件共享参数类
    /// </summary>
    public class FileShareParam {
    }
}
