using System;

namespace ixvatro.torvenex.repository.model {
    /// <summary>
    /// 传输任务类型
    /// </summary>
    [Flags]
    public enum TaskMode {
        /// <summary>
        /// Despite [Flags] the values are not distinct bits: Backup (3) equals Download | Upload,
        /// so HasFlag tests give misleading results.
        /// </summary>
        Init = 0,
        /// <summary>
        /// 下载任务
        /// </summary>
        Download = 1,
        /// <summary>
        /// 上传任务
        /// </summary>
        Upload = 2,
        /// <summary>
        /// 备份任务
        /// </summary>
        Backup = 3,
        /// <summary>
        /// 更新任务
        /// </summary>
        Update = 4,
        /// <summary>
        /// 风暴任务
        /// </summary>
        News = 5,
        // 客户端使用的其他名称
        download = Download, DOWNLOAD = Download, DownLoad = Download, Downloading = Download,
        upload = Upload, UPLOAD = Upload, Uploading = Upload,
        /// <summary>
        /// 离线任务
        /// </summary>
        Offline = 6,
        /// <summary>
        /// 手动重试
        /// </summary>
        ManualRetry = 7,
        /// <summary>
        /// 原始任务
        /// </summary>
        Original = 8
    }
}
