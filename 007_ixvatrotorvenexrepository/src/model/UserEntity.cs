/*
 * Holds one user's account data, storage figures and client settings, and gives each new instance
 * an id from a shared counter. UserIdGen seeds its counter with the current tick count when the
 * type is first used and hands out the next value atomically, so instances built on different
 * threads get different ids. The constructor takes that id and stamps the last login time with the
 * current local time; both can be overwritten through their setters.
 */
using System;
using System.Threading;

namespace ixvatro.torvenex.repository.model {

    public class UserEntity {

        /// <summary>
        /// id生成器
        /// </summary>
        public static class UserIdGen {
            public static Int64 NextId() {
                // Interlocked.Increment adds one and returns the new value in one atomic step.
                // Example: with a seed of 1000, the first two ids are 1001 and 1002, and
                // concurrent callers never receive the same value.
                return Interlocked.Increment(ref id);
            }
            /// <summary>
            /// Seeded from the clock once, when the type is first used, so ids start just above the
            /// tick count of that moment rather than at 1.
            /// </summary>
            private static Int64 id = DateTime.Now.Ticks;
        }

        private long _userId;
        public UserEntity() {
            // The generated id is only a default that the UserId setter can replace, and the
            // counter still advances for every instance built.
            _userId = UserIdGen.NextId();
            // The login time defaults to when the object is created, until a caller sets
            // LastLoginTime.
            _lastLoginTime = DateTime.Now;

        }

        private String _locaDownFileSaveRoot;
        
        public String LocaDownFileSaveRoot {
            get { return _locaDownFileSaveRoot; }
            set { _locaDownFileSaveRoot = value; }
        }
        /// <summary>
        /// 用户id
        /// </summary>
        public Int64 UserId {
            get { return _userId; }
            set { _userId = value; }
        }
        private string _userName;

        public bool IsActivateNewVersionTip {
            get { return _isActivateNewVersionTip; }
            set { _isActivateNewVersionTip = value; }
        }
        /// <summary>
        /// 是否为域账户
        /// </summary>
        public bool IsDomain {
            get { return _isDomain; }
            set { _isDomain = value; }
        }
        /// <summary>
        /// 云盘是否启用 true：启用 false：禁用
        /// </summary>
        public bool DiskEnabled {
            get { return _diskEnabled; }
            set { _diskEnabled = value; }
        }
        public Int32 UserType {
            get { return _userType; }
            set { _userType = value; }
        }
        /// <summary>
        /// 用户名
        /// </summary>
        public String UserName {
            get { return _userName; }
            set { _userName = value; }
        }
        private String _password;
        /// <summary>
        /// 用户密码
        /// </summary>
        public String Password {
            get { return _password; }
            set { _password = value; }
        }
        private DateTime _lastLoginTime;
        /// <summary>
        /// 最后登录时间
        /// </summary>
        public DateTime LastLoginTime {
            get { return _lastLoginTime; }
            set { _lastLoginTime = value; }
        }
        private String _fileSaveRoot;
        /// <summary>
        /// 默认文件保存根目录
        /// </summary>
        public String FileSaveRoot {
            get { return _fileSaveRoot; }
            set { _fileSaveRoot = value; }
        }
        private Byte[] _userImage;
        /// <summary>
        /// 用户图片
        /// </summary>
        public Byte[] UserImage {
            get { return _userImage; }
            set { _userImage = value; }
        }
        private Int64 _entId;
        /// <summary>
        /// 企业Id
        /// </summary>
        public Int64 EntId {
            get { return _entId; }
            set { _entId = value; }
        }
        private Boolean _isPassword;
        /// <summary>
        /// 是否记住密码
        /// </summary>
        public Boolean IsPassword {
            get { return _isPassword; }
            set { _isPassword = value; }
        }
        private Boolean _isLogin;

        private Int64 _diskSize;
        /// <summary>
        /// 云盘容量
        /// </summary>
        public Int64 DiskSize {
            get { return _diskSize; }
            set { _diskSize = value; }
        }
        /// <summary>
        /// 云盘使用容量
        /// </summary>
        private Int64 _diskUsed;
        public Int64 DiskUsed {
            // No check ties DiskUsed to DiskSize, so either value is stored as given, even when
            // used exceeds capacity.
            get { return _diskUsed; }
            set { _diskUsed = value; }
        }
        private Int32 _userType;
        private Boolean _diskEnabled;
        private bool _isDomain;

        private bool _isActivateNewVersionTip;
        /// <summary>
        /// Pairs a type name with a selection flag. InteractionTypeList holds a list of these and
        /// is null until it is assigned.
        /// </summary>
        public class InteractionType {
            private String _typeName;
            private bool _isSelect;
            public String TypeName {
                get { return _typeName; }
                set { _typeName = value; }
            }
            public bool IsSelect {
                get { return _isSelect; }
                set { _isSelect = value; }
            }
        }

        private System.Collections.Generic.List<InteractionType> _interactionTypeList;
        /// <summary>
        /// 可交互类型
        /// </summary>
        public System.Collections.Generic.List<InteractionType> InteractionTypeList {
            // Returns the stored list itself, so changes made through it affect this user. It is
            // null until a list is assigned.
            get { return _interactionTypeList; }
            set { _interactionTypeList = value; }
        }

        private bool _autoPopupTranList;

        /// <summary>
        /// 是否为登录用户
        /// </summary>
        public bool IsLogin {
            get { return _isLogin; }
            set { _isLogin = value; }
        }
    }

}
