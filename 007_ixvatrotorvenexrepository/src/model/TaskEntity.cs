/*
 * Holds the state of one file transfer task and notifies listeners as its status, progress and
 * offline state change. Each new task takes a 64-bit id from TaskIdGen, which reads the first
 * eight bytes of a sequential GUID from rpcrt4.dll and negates them. Setting TaskStatus or
 * Progress raises one of two static events, picked by the task mode and shared by every
 * TaskEntity, while offline completion and progress changes also raise a per-instance event. The
 * setters read the _taskType field directly, so nothing is raised until TaskType is set to
 * Download or Upload, and reading TaskType before a mode is set throws.
 */
using System;
using System.Runtime.InteropServices;

namespace ixvatro.torvenex.repository.model {
    /// <summary>
    /// 传输任务实体
    /// </summary>
    public class TaskEntity {

        #region Events

        /// <summary>
        /// 已更新的任务
        /// </summary>
        /// <param name="task"></param>
        public delegate void NotifyUpdatedTranQueenHandler(TaskEntity task);

        /// <summary>
        /// 任务被更新事件
        /// </summary>
        public static event NotifyUpdatedTranQueenHandler NotifyUpdatedUploadTaskTranQueenEvent;

        /// <summary>
        /// 已更新的任务
        /// </summary>
        public static event NotifyUpdatedTranQueenHandler NotifyUpdatedDownloadTaskTranQueenEvent;

        /// <summary>
        /// 离线任务被更新事件
        /// </summary>
        public event NotifyUpdatedTranQueenHandler NotifyUpdateOfflineTaskTranQueueEvent;

        #endregion

        /// <summary>
        /// 任务id生成器
        /// </summary>
        public static class TaskIdGen {
            //定义方法的返回值  
            const int RPC_S_OK = 0;
            //定义方法的名称,使用的dll的文件的名称，直接的 rpcrt4.dll (远程过程调用的系统文件)  
            [DllImport("rpcrt4.dll", SetLastError = true)]
            //将外部的dll的内方法映射成 c#的方法  
            public static extern int UuidCreateSequential(out Guid guid);
            //产生唯一的64位整数  
            public static Int64 NextId() {
                // Each call creates a fresh GUID, so ids do not come from a counter; two ids can
                // only be equal if the first eight bytes of two GUIDs repeat.
                return GuidToLongID();
            }
            public static long GuidToLongID() {
                // Only the first eight of the sixteen GUID bytes feed the id; the remaining eight
                // are dropped.
                byte[] _buffer = CreateRpcrt4Guid().ToByteArray();
                // The number read from the bytes is negated, so a positive reading becomes a
                // negative id and a negative reading becomes a positive one.
                return 0 - BitConverter.ToInt64(_buffer, 0);
            }
            //产生guid的文件  
            public static Guid CreateRpcrt4Guid() {
                Guid guilNew;
                // A return code other than RPC_S_OK (0) ignores the out value and falls back to a
                // random Guid.NewGuid, so a failed native call still yields a GUID.
                if (RPC_S_OK == UuidCreateSequential(out guilNew)) {
                    return guilNew;
                } else {
                    return Guid.NewGuid();
                }
            }
            private static Int64 id = DateTime.Now.Ticks;
        }

        /// <summary>
        /// All defaults are set here in one place: the times start at DateTime.MinValue except
        /// CreateTime, the priority starts at its maximum and the mode starts at Init.
        /// </summary>
        public TaskEntity() {

            _isReceiveFile = false;
            // The id is fixed at construction, but the TaskId setter can still replace it.
            _taskId = TaskIdGen.NextId();
            // 100 is the top of the range that Priority clamps to, so a new task starts at the
            // highest value.
            _priority = 100;
            // With Init, the TaskType getter throws until a real mode is assigned. Init also keeps
            // the TaskStatus and Progress setters silent, because they only notify for Download or
            // Upload.
            _taskType = TaskMode.Init;
            _changeType = TaskChangeType.NoChange;
            _status = TaskStatus.NewTask;
            // Unlike _folderId, which keeps the default 0, the file id starts at long.MinValue.
            _fileId = long.MinValue;
            // Only the creation time gets the current local time; the start, completion and local
            // file update times start at DateTime.MinValue.
            _createTime = System.DateTime.Now;
            _startTime = System.DateTime.MinValue;
            _completeTime = System.DateTime.MinValue;
            _localFileLastUpdateDate = System.DateTime.MinValue;
            // New tasks start in the waiting-for-offline-download state. Writing the field
            // directly here does not raise the offline event that the OfflineStatus setter would
            // raise for a completed state.
            _offlineStatus = OfflineStatus.OfflineDownloadWating;
            // ComErr starts as an empty string rather than null, while ErrStatusCode, an
            // auto-property, stays null until it is set.
            _comErr = string.Empty;
            // new DateTime() equals DateTime.MinValue, the same starting value the other times
            // get; this assignment goes through the property, which only stores it.
            LocaFileOpenTime = new DateTime();
        }


        /// <summary>
        /// After construction it changes only through Priority, which keeps it within 0 to 100.
        /// </summary>
        private Int32 _priority;

        private TaskMode _taskType;

        /// <summary>
        /// 状态
        /// </summary>
        private TaskStatus _status;

        /// <summary>
        /// 离线下载状态
        /// </summary>
        private OfflineStatus _offlineStatus;

        /// <summary>
        /// 任务ID
        /// </summary>
        private long _taskId;
        /// <summary>
        /// 文件ID
        /// </summary>
        private long _fileId;
        /// <summary>
        /// 父文件夹ID
        /// </summary>
        private long _folderId;
        /// <summary>
        /// 任务创建时间
        /// </summary>
        private DateTime _createTime;
        /// <summary>
        /// 任务完成时间
        /// </summary>
        private DateTime _completeTime;
        /// <summary>
        /// 任务开始时间
        /// </summary>
        private System.DateTime _startTime;
        /// <summary>
        /// 优先级 最大100 最小 0
        /// </summary>
        public Int32 Priority {
            get { return _priority; }
            set {
                // Out-of-range values are clamped, not rejected: 150 stores 100 and -5 stores 0,
                // while 42 is stored as given.
                if (value > 100) {
                    _priority = 100;
                    return;
                }
                if (value < 0) {
                    _priority = 0;
                    return;
                }
                _priority = value;
            }
        }
        private TaskChangeType _changeType;
        private string _comErr;
        private bool _isOfflineEidt;
        private bool _isinteract;
        private bool _isReceiveFile;
        private long _fileSenderId;
        private string _fileSederName;
        private long _receiverId;
        private string _receiverName;
        private long _taskThId;
        private long _localMsgId;
        private string _loaclFileName;
        private Int64 _thId;
        private string _thName;
        private bool _ignoreSame;
        private bool _repaire;
        private System.String _downLoadUrl;
        private bool _isGroup;
        private long _groupId;
        private System.Int64 _startPosition;
        private System.String _verifyFileMd5;
        private System.Boolean _autoRename;
        private System.Int64 _taskBatchId;
        private System.Boolean _localLoding;
        private System.DateTime _locaFileOpenTime;

        private System.Boolean _handleCk;
        private System.String _openWith;

        /// <summary>
        /// 是否为文件夹
        /// </summary>
        private System.Boolean _isFolder;

        private System.Boolean _lastBlock;

        private System.Int64 _taskSuperiorId;
        private System.Int64 _locaParentFolderId;

        private System.Boolean _analyStatus;

        private System.Int32 _taskChildNum;

        private System.String _qmd5Conflict;

        private bool _isCalculationMd5;

        private bool _isInteractNoNeedUpload;

        private string _cloudPath;

        public long TaskId {
            get { return _taskId; }
            set { _taskId = value; }
        }

        public string FileName {
            get;
            set;
        }

        public long ParentFolderId {
            get;
            set;
        }
        /// <summary>
        /// Backed by the fileSize field declared further down; there is no check, so a negative
        /// size is stored as given.
        /// </summary>
        public long FileSize {
            get { return fileSize; }
            set { fileSize = value; }
        }

        public bool isShow {
            get;
            set;
        }
        public bool minFileState {
            get;
            set;
        }
        public int taskBatch {
            get;
            set;
        }
        public string searchKeyValue {
            get;
            set;
        }

        public bool IgnoreSame {
            get { return _ignoreSame; }
            set { _ignoreSame = value; }
        }



        public long ThId {
            get { return _thId; }
            set { _thId = value; }
        }

        public string ThName {
            get { return _thName; }
            set { _thName = value; }
        }

        public bool IsOfflineEidt {
            get { return _isOfflineEidt; }
            set { _isOfflineEidt = value; }
        }

        /// <summary>
        /// 是否为审批的文件
        /// </summary>
        private bool _isApproveFile;

        /// <summary>
        /// 是否是审批的文件
        /// </summary>
        public bool IsApproveFile
        {
            get { return _isApproveFile; }
            set { _isApproveFile = value; }
        }

        public bool IsReceiveFile {
            get { return _isReceiveFile; }
            set { _isReceiveFile = value; }
        }
        public bool IsGroup {
            get { return _isGroup; }
            set { _isGroup = value; }
        }
        public long GroupId {
            get { return _groupId; }
            set { _groupId = value; }
        }

        public long FileSenderId {
            get { return _fileSenderId; }
            set { _fileSenderId = value; }
        }

        public string FileSenderName {
            get { return _fileSederName; }
            set { _fileSederName = value; }
        }

        public long ReceiverId {
            get { return _receiverId; }
            set { _receiverId = value; }
        }
        public string ReceiverName {
            get { return _receiverName; }
            set { _receiverName = value; }
        }

        //撤回关联的消息id
        public long TaskThId {
            get { return _taskThId; }
            set { _taskThId = value; }
        }
        public long LocalMsgId {
            get { return _localMsgId; }
            set { _localMsgId = value; }
        }
        public bool Isinteract {
            get { return _isinteract; }
            set { _isinteract = value; }
        }
        public string LocalFileName {
            get { return _loaclFileName; }
            set { _loaclFileName = value; }
        }
        /// <summary>
        /// 任务错误状态Code
        /// </summary>
        public string ErrStatusCode {
            get;
            set;
        }
        public string ComErr {
            get { return _comErr; }
            set { _comErr = value; }
        }

        public TaskMode TaskType {
            get {
                // Reading the mode while it is still Init throws NoNullAllowedException, so
                // callers must assign a mode first. The setter accepts Init again, which brings
                // the throw back.
                if (_taskType == TaskMode.Init) {
                    throw new System.Data.NoNullAllowedException("TaskMode 没有初始化");
                }
                return _taskType;
            }
            set { _taskType = value; }
        }
        /// <summary>
        /// 变化状态
        /// </summary>
        public TaskChangeType ChangeType {
            get { return _changeType; }
            set { _changeType = value; }
        }
        /// <summary>
        /// 任务状态
        /// </summary>
        public TaskStatus TaskStatus {
            get { return _status; }
            set {
                // The new value is stored before any event fires, so a handler that reads
                // TaskStatus sees the new status.
                _status = value;
                // Only Download and Upload tasks notify; a task in any other mode, Init included,
                // changes status silently. Although TaskMode is marked Flags, Backup (3) is its
                // own value and matches neither check.
                if (_taskType == TaskMode.Download || _taskType == TaskMode.Upload) {
                    // A change to Cancel raises no event; every other status, Pause and Failed
                    // included, reaches the listeners for the task's mode.
                    if (_status != TaskStatus.Cancel) {
                        if (_taskType == TaskMode.Download) {
                            NotifyUpdatedDownloadTaskTranQueenEvent?.Invoke(this);
                        } else if (_taskType == TaskMode.Upload) {
                            NotifyUpdatedUploadTaskTranQueenEvent?.Invoke(this);
                        }
                    }
                }
                // An interactive task cannot stay cancelled or paused, because its status is set
                // again to Failed. Trace for an upload: setting Pause stores Pause and raises the
                // upload event with Pause, then the nested set stores Failed and raises the event
                // again with Failed. Setting Cancel raises nothing for Cancel and one event for
                // Failed.
                if (Isinteract) {
                    if (value == TaskStatus.Cancel || value == TaskStatus.Pause) {
                        // This goes through the setter again, so the Failed status is announced.
                        // It recurses no further because Failed is neither Cancel nor Pause.
                        this.TaskStatus = TaskStatus.Failed;
                        // Leaves the field at Failed after the nested setter call returns.
                        _status = TaskStatus.Failed;
                    }
                }
            }
        }
        /// <summary>
        /// 任务离线状态
        /// </summary>
        public OfflineStatus OfflineStatus {
            get { return _offlineStatus; }
            set {
                // Only the two completed offline states raise the per-instance event, and every
                // other value is stored silently. There is no change check, so setting the same
                // completed value twice raises the event twice.
                _offlineStatus = value;
                if (_offlineStatus == OfflineStatus.OfflineUploadCompleted || _offlineStatus == OfflineStatus.OfflineDownloadCompleted) {
                    NotifyUpdateOfflineTaskTranQueueEvent?.Invoke(this);
                }
            }
        }
        /// <summary>
        /// 任务创建时间
        /// </summary>
        public DateTime CreateTime {
            get { return _createTime; }
            set { _createTime = value; }
        }

        /// <summary>
        /// 任务开始时间
        /// </summary>
        public DateTime StartTime {
            // Stays at DateTime.MinValue from the constructor until a caller sets it; nothing in
            // this class sets it.
            get { return _startTime; }
            set { _startTime = value; }
        }


        /// <summary>
        /// 任务完成时间
        /// </summary>
        public System.DateTime CompleteTime {
            // Like StartTime, it keeps the constructor's DateTime.MinValue until a caller assigns
            // it.
            get { return _completeTime; }
            set { _completeTime = value; }
        }
        /// <summary>
        /// 本地文件最后修改时间
        /// </summary>
        private DateTime _localFileLastUpdateDate;
        /// <summary>
        /// 本地文件最后修改时间
        /// </summary>
        public DateTime LocalFileLastUpdateDate {
            get { return _localFileLastUpdateDate; }
            set { _localFileLastUpdateDate = value; }
        }
        /// <summary>
        /// 是否修补
        /// </summary>
        public bool Repaire {
            get { return _repaire; }
            set { _repaire = value; }
        }
        /// <summary>
        /// 文件内部ID
        /// </summary>
        public Int64 FileId {
            get { return _fileId; }
            set { _fileId = value; }
        }
        /// <summary>
        /// 文件夹ID
        /// </summary>
        public Int64 FolderId {
            get { return _folderId; }
            set { _folderId = value; }
        }

        /// <summary>
        /// 企业ID
        /// </summary>
        public Int64 EnterpriseId {
            get;
            set;
        }

        /// <summary>
        /// 本地文件名
        /// </summary>
        public String LocalPath {
            get;
            set;
        }

        /// <summary>
        /// 是否获取过对比MD5
        /// </summary>
        public bool isGetMd5 {
            get;
            set;
        }

        /// <summary>
        /// 记录来自于共享文件的oldGuid信息
        /// </summary>
        public String OldGuid {
            get;
            set;
        }

        /// <summary>
        /// 文件的MD5
        /// </summary>
        public String FileMd5 {
            get;
            set;
        }

        public String QMD5 {
            get;
            set;
        }

        /// <summary>
        /// 文件类型
        /// </summary>
        public FileEntityType FileType {
            get;
            set;
        }

        /// <summary>
        /// 预留字段1
        /// </summary>
        public String Opreation1 {
            get;
            set;
        }

        /// <summary>
        /// 预留字段2
        /// </summary>
        public String Opreation2 {
            get;
            set;
        }

        /// <summary>
        /// 预留字段3
        /// </summary>
        public String Opreation3 {
            get;
            set;
        }

        /// <summary>
        /// 文件的版本
        /// </summary>
        public Int64 Version {
            get;
            set;
        }

        DateTime newValue=System.DateTime.Now;
        DateTime oldValue = System.DateTime.Now;

        /// <summary>
        /// Two separate stopwatches time the progress events, one for each direction. Neither runs
        /// until the first notification resets and starts it, so ElapsedMilliseconds reads 0 until
        /// then.
        /// </summary>
        System.Diagnostics.Stopwatch watchUpload = new System.Diagnostics.Stopwatch();
        System.Diagnostics.Stopwatch watchDownload = new System.Diagnostics.Stopwatch();

        /// <summary>
        /// 任务进度
        /// </summary>
        private System.Decimal _progress;
        /// <summary>
        /// 任务进度
        /// </summary>
        public System.Decimal Progress {
            get { return _progress; }
            set {
                // Assigning the value already held does nothing and raises no event.
                if (_progress != value) {
                    _progress = value;
                    if (_taskType == TaskMode.Download) {
                        // An event fires when more than 1200 ms have passed since the last one, or
                        // when the new value is at most 100. Example: a value of 50 always
                        // notifies, while 120 notifies only once the stopwatch has passed 1200 ms.
                        if (watchDownload.ElapsedMilliseconds > 1200 || _progress <= 100) {
                            // The offline event is held back only when the task is already at 100
                            // and its offline state is OfflineDownloadCompleted. Progress here
                            // reads the value just stored.
                            if (Progress != 100 || OfflineStatus != OfflineStatus.OfflineDownloadCompleted) {
                                NotifyUpdateOfflineTaskTranQueueEvent?.Invoke(this);
                            }
                            // The download listeners are told whatever the offline check decided,
                            // and then the stopwatch restarts the 1200 ms window.
                            NotifyUpdatedDownloadTaskTranQueenEvent?.Invoke(this);
                            watchDownload.Reset();
                            watchDownload.Start();
                            return;
                        }
                    } else if (_taskType == TaskMode.Upload) {
                        // Follows the same rule as downloads, with its own stopwatch and a check
                        // against OfflineUploadCompleted instead.
                        if (watchUpload.ElapsedMilliseconds > 1200 || _progress <= 100) {
                            if (Progress != 100 || OfflineStatus != OfflineStatus.OfflineUploadCompleted) {
                                NotifyUpdateOfflineTaskTranQueueEvent?.Invoke(this);
                            }
                            NotifyUpdatedUploadTaskTranQueenEvent?.Invoke(this);
                            watchUpload.Reset();
                            watchUpload.Start();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 任务速度
        /// </summary>
        private long _speed;
        /// <summary>
        /// 任务速度
        /// </summary>
        public Int64 Speed {
            get { return _speed; }
            set {
                // Speed is stored without raising any event, so listeners learn of a new speed
                // only when a later status or progress change notifies them.
                _speed = value;
            }
        }



        /// <summary>
        /// 文件实体
        /// </summary>
        public FileEntity File {
            get;
            set;
        }

        /// <summary>
        /// 共享資源id 用於撤销任务
        /// </summary>
        public long ShareId {
            get;
            set;
        }
        /// <summary>
        /// 离线任务文件下载地址
        /// </summary>
        public string DownLoadUrl {
            get { return _downLoadUrl; }
            set { _downLoadUrl = value; }
        }

        /// <summary>
        /// 文件起始坐标
        /// </summary>
        public long StartPosition {
            get { return _startPosition; }
            set { _startPosition = value; }
        }

        /// <summary>
        /// 校验文件MD5
        /// 目前仅用于有产量上传文件后reconnect确认服务器端数据
        /// </summary>
        public string VerifyFileMd5 {
            get { return _verifyFileMd5; }
            set { _verifyFileMd5 = value; }
        }


        /// <summary>
        /// 是否自动重命名
        /// </summary>
        public bool AutoRename {
            get { return _autoRename; }
            set { _autoRename = value; }
        }

        /// <summary>
        /// 任务批次Id
        /// </summary>
        public long TaskBatchId {
            get { return _taskBatchId; }
            set { _taskBatchId = value; }
        }

        /// <summary>
        /// Backing field for FileSize, declared apart from the other fields.
        /// </summary>
        private long fileSize;

        /// <summary>
        /// 是否来自本地上传 
        /// </summary>
        public bool LocalLoding {
            get { return _localLoding; }
            set { _localLoding = value; }
        }

        /// <summary>
        /// 打开文件时间
        /// </summary>
        public DateTime LocaFileOpenTime {
            // Starts at the default DateTime that the constructor assigns.
            get { return _locaFileOpenTime; }
            set { _locaFileOpenTime = value; }
        }

        /// <summary>
        /// 是否处理过文件校验
        /// </summary>
        public bool HandleCk {
            get { return _handleCk; }
            set { _handleCk = value; }
        }

        /// <summary>
        /// 是否打开方式打开
        /// </summary>
        public string OpenWith {
            get { return _openWith; }
            set { _openWith = value; }
        }
        /// <summary>
        /// 是否文件夹
        /// </summary>
        public bool IsFolder {
            get { return _isFolder; }
            set { _isFolder = value; }
        }

        /// <summary>
        /// 此任务是否最后一块
        /// </summary>
        public bool LastBlock {
            get { return _lastBlock; }
            set { _lastBlock = value; }
        }

        /// <summary>
        /// 所属批次ID
        /// </summary>
        public long TaskSuperiorId {
            get { return _taskSuperiorId; }
            set { _taskSuperiorId = value; }
        }

        /// <summary>
        /// 子任务 - 父任务 指向云盘中的文件夹ID
        /// </summary>
        public long LocaParentFolderId {
            get { return _locaParentFolderId; }
            set { _locaParentFolderId = value; }
        }
        /// <summary>
        /// 任务是否分析完整 这里分析完整指 文件夹内所有的文件是否获取完成
        /// 由于文件夹在和APS交互的时候即可以知道其属性 此时该值即为true 无去分析
        /// </summary>
        public bool AnalyStatus {
            get { return _analyStatus; }
            set { _analyStatus = value; }
        }

        /// <summary>
        /// 任务子任务数量
        /// </summary>
        public int TaskChildNum {
            get { return _taskChildNum; }
            set { _taskChildNum = value; }
        }

        /// <summary>
        /// 文件上传校验产生的冲突项
        /// </summary>
        public string Qmd5Conflict {
            get { return _qmd5Conflict; }
            set { _qmd5Conflict = value; }
        }
        /// <summary>
        /// 是否正在计算MD5
        /// </summary>
        public bool IsCalculationMd5 {
            get { return _isCalculationMd5; }
            set { _isCalculationMd5 = value; }
        }

        /// <summary>
        /// 是否是克隆对象
        /// </summary>
        private bool isCloneObj;

        /// <summary>
        /// 是否是克隆对象
        /// </summary>
        public bool IsCloneObj {
            get { return isCloneObj; }
            set { isCloneObj = value; }
        }

        /// <summary>
        /// upoad/download the interaction file, not to submit to the server
        /// </summary>
        public bool IsInteractNoNeedUpload {
            get { return _isInteractNoNeedUpload; }
            set { _isInteractNoNeedUpload = value; }
        }

        /// <summary>
        /// 云端路径
        /// </summary>
        public string CloudPath {
            get { return _cloudPath; }
            set { _cloudPath = value; }
        }
        /// <summary>
        /// 任务重试次数
        /// </summary>
        private int _retryNum;
        /// <summary>
        /// 任务重试次数
        /// </summary>
        public int RetryNum {
            // Starts at 0. No bound is enforced here, so counting and limiting retries is left to
            // the callers.
            get { return _retryNum; }
            set { _retryNum = value; }
        }
    }
}
