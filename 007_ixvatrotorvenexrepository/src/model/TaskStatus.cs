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
        WatingServerProcessing = 8,
        // 客户端使用的其他名称
        WAITTING = NewTask, Waiting = NewTask, Wait = NewTask, wait = NewTask, WaitToTransmit = NewTask, TaskWaiting = NewTask,
        Executing = Processing, InProgress = Processing, Transmitting = Processing, Downloading = Processing,
        COMPLETED = Complete, Finish = Complete, Finished = Complete, Success = Complete, success = Complete, TaskDone = Complete, UploadSucceed = Complete, UploadedSuccess = Complete,
        Canceled = Cancel, TaskCancled = Cancel,
        stop = Pause,
        Error = Failed, error = Failed, FAIED = Failed, TaskError = Failed, UploadFailed = Failed, UploadFaids = Failed, Lost = Failed,
        Uploading = InteractUploading,
        /// <summary>
        /// 本地失败
        /// </summary>
        Local_Failed = 9,
        /// <summary>
        /// 失败等待重试
        /// </summary>
        Failedwait = 10,
        /// <summary>
        /// 上传出错
        /// </summary>
        UploadError = 11,
        /// <summary>
        /// 已删除
        /// </summary>
        Delete = 12,
        TaskDeleted = Delete,
        /// <summary>
        /// 驳回
        /// </summary>
        Refused = 13,
        /// <summary>
        /// 完成中
        /// </summary>
        Completing = 14,
        /// <summary>
        /// 挂起
        /// </summary>
        TaskPending = 15,
        /// <summary>
        /// 全部等待
        /// </summary>
        all_wait = 16,
        /// <summary>
        /// 全部完成
        /// </summary>
        all_complete = 17

    }
}
