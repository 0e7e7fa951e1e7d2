namespace ixvatro.torvenex.repository.model {

    /// <summary>
    /// 任务状态
    /// </summary>
    public enum TaskStatus {
        /// <summary>
        /// 初始化
        /// </summary>
        InitTask = 0,
        /// <summary>
        /// 新建
        /// </summary>
        NewTask = 1,
        /// <summary>
        /// 处理中
        /// </summary>
        Processing = 2,
        /// <summary>
        /// 完成
        /// </summary>
        Complete = 3,
        /// <summary>
        /// 取消
        /// </summary>
        Cancel = 4,
        /// <summary>
        /// 暂停
        /// </summary>
        Pause = 5,
        /// <summary>
        /// 失败
        /// </summary>
        Failed = 6,
        /// <summary>
        /// 交互传文件中
        /// </summary>
        InteractUploading = 7,
        /// <summary>
        /// 等待服务器处理中
        /// </summary>
        WatingServerProcessing = 8

    }
}
