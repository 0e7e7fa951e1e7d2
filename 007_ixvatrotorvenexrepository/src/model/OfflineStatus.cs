namespace ixvatro.torvenex.repository.model {
    /// <summary>
    /// 任务离线状态
    /// </summary>
    public enum OfflineStatus {

        /// <summary>
        /// 正在离线取文件
        /// </summary>
        OfflineDownloading = 1,
        /// <summary>
        /// 已经从离线取完文件
        /// </summary>
        OfflineDownloadCompleted = 2,
        /// <summary>
        /// 离线上传文件
        /// </summary>
        OfflineUploading = 3,
        /// <summary>
        /// 离线上传文件完成
        /// </summary>
        OfflineUploadCompleted = 4,
        /// <summary>
        /// 等待离线上传
        /// </summary>
        OfflineUploadWating = 5,
        /// <summary>
        /// 等待离线下载
        /// </summary>
        OfflineDownloadWating = 6,
        /// <summary>
        /// 离线上传（非旧任务）
        /// </summary>
        OFFLINE_UP_NOTIOLD = 7,
        /// <summary>
        /// 在线
        /// </summary>
        Online = 8
    }
}
