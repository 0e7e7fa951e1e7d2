namespace ixvatro.torvenex.repository.model {
    /// <summary>
    /// enum TaskChangeType
    /// </summary>
    public enum TaskChangeType {
        /// <summary>
        /// 没有发生改变
        /// </summary>
        NoChange = 0,
        /// <summary>
        /// 服务器新建
        /// </summary>
        ServerNew = 1,
        /// <summary>
        /// 服务器 重命名
        /// </summary>
        ServerRename = 2,
        /// <summary>
        /// 服务器 修改
        /// </summary>
        ServerModify = 4,
        /// <summary>
        /// 服务器 删除
        /// </summary>
        ServerDelete = 8,
        /// <summary>
        /// 本地新建
        /// </summary>
        LocalNew = 16,
        /// <summary>
        /// 本地重命名
        /// </summary>
        LocalRename = 32,
        /// <summary>
        /// 本地修改
        /// </summary>
        LocalModify = 64,
        /// <summary>
        /// 本地删除
        /// </summary>
        LocalDelete = 128
    }
}
