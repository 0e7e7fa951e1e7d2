/*
 * Describes one transfer task exchanged with the browser: source URL, local save folder, file
 * identity, type, size and MD5, request headers, speed limit, entrance, task type, parent folder
 * and flags. Only the properties marked DataMember form the contract, under their property names,
 * and the private backing fields stay outside it.
 */
using System.Runtime.Serialization;

namespace ixvatro.torvenex.domain.model.param {
    /// <summary>
    /// 与浏览器通信时用的参数类
    /// </summary>
    [DataContract] public class LocaPoseDate {
        /// <summary>
        /// The backing fields are not data members, so renaming one leaves the wire format
        /// unchanged, while renaming a property changes it. Unset strings and arrays are null, and
        /// numbers and flags are 0 or false.
        /// </summary>
        private string _downloadUrl;
        private string _downloadSaveFileRoot;
        private string _fileName;
        private string _fileType;
        private string[] _headersKey;
        private string[] _headersValue;
        private long _fileId;
        private bool _isinteract;
        private int _SetSpeedLimit;
        private string _fileMd5;
        private long _fileSize;
        private bool _ignoreSame;
        private string _entrance;
        private string _taskType;
        private long _parentFolderId;
        [DataMember]
        public string DownloadUrl {
            get { return _downloadUrl; }
            set { _downloadUrl = value; }
        }
        /// <summary>
        /// The contract name comes from the property, LocaFileRoot, and not from its backing field,
        /// which is named for the download save root.
        /// </summary>
        [DataMember]
        public string LocaFileRoot {
            get { return _downloadSaveFileRoot; }
            set { _downloadSaveFileRoot = value; }
        }
        [DataMember]
        public string FileName {
            get { return _fileName; }
            set { _fileName = value; }
        }
        [DataMember]
        public string FileType {
            get { return _fileType; }
            set { _fileType = value; }
        }
        /// <summary>
        /// Header names and values travel as two separate string arrays rather than as one map.
        /// </summary>
        [DataMember]
        public string[] HeadersKey {
            get { return _headersKey; }
            set { _headersKey = value; }
        }
        [DataMember]
        public string[] HeadersValue {
            get { return _headersValue; }
            set { _headersValue = value; }
        }

        [DataMember]
        public long FileId {
            get { return _fileId; }
            set { _fileId = value; }
        }

        [DataMember]
        public bool Isinteract {
            get { return _isinteract; }
            set { _isinteract = value; }
        }

        /// <summary>
        /// This is an int that stays 0 when the sender does not set it.
        /// </summary>
        [DataMember]
        public int SetSpeedLimit {
            get { return _SetSpeedLimit; }
            set { _SetSpeedLimit = value; }
        }

        [DataMember]
        public string FileMd5 {
            get { return _fileMd5; }
            set { _fileMd5 = value; }
        }

        [DataMember]
        public long FileSize {
            get { return _fileSize; }
            set { _fileSize = value; }
        }
        [DataMember]
        public bool IgnoreSame {
            get { return _ignoreSame; }
            set { _ignoreSame = value; }
        }
        [DataMember]
        public string Entrance {
            get { return _entrance; }
            set { _entrance = value; }
        }
        [DataMember]
        public string TaskType {
            get { return _taskType; }
            set { _taskType = value; }
        }

        [DataMember]
        public long ParentFolderId {
            get { return _parentFolderId; }
            set { _parentFolderId = value; }
        }
    }
}
