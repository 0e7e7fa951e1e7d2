/*
 * Holds one file or folder record with its server metadata, folder permission flags, share and
 * link details, and lock owner. Each new instance takes a FileId from the nested FileIdGen
 * counter, which is shared across the process. The public setter lets an id that was loaded or
 * sent by the server replace the generated one. PhysicalId starts at -1 until it is assigned. The
 * nested LinkNewDTO and LockByDTO carry link and lock data alongside the entity.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.model.param;

namespace ixvatro.torvenex.repository.model
{
    public class FileEntity
    {
        private FileEntityType _fileType;
        /// <summary>
        /// The -1 here is only the field initializer; the constructor replaces it with a generated
        /// id.
        /// </summary>
        private long _fileId = -1;
        /// <summary>
        /// Stays -1 until something assigns PhysicalId.
        /// </summary>
        private long _physicalId = -1;
        public static class FileIdGen
        {
            /// <summary>
            /// Seeded once from the current tick count when the class is first used, so ids in one
            /// run start near the clock value rather than at zero.
            /// </summary>
            private static long id = DateTime.Now.Ticks;
            public static long NextId()
            {
                // Interlocked.Increment keeps the counter consistent across threads: a seed T
                // gives T+1, then T+2, and no two callers in one process get the same value.
                return Interlocked.Increment(ref id);
            }
        }

        public FileEntity()
        {
            // Runs on every construction, so an object initializer that then sets FileId still
            // advances the shared counter.
            _fileId = FileIdGen.NextId();
        }

        public FileEntityType FileType
        {
            get { return _fileType; }
            set { _fileType = value; }
        }

        public long FileId
        {
            get { return _fileId; }
            // The setter lets an existing id overwrite the generated one.
            set { _fileId = value; }
        }

        public long EntId { set; get; }

        public long UserId { set; get; }

        public Int64 ParentFolderId { get; set; }

        public String FileName { set; get; } //文件名称

        public String FileGuid { set; get; } //文件唯一字段 guid

        public Int64 FileSize { set; get; } //文件大小

        public Int64 UsedSize { set; get; } //文件使用大小

        public String Thumb { set; get; } //缩略图

        public String Remark { set; get; } //备注

        public String Path { set; get; } //文件路径 建议相对路径 与本地文件路径映射

        public Boolean Remind { set; get; } //提示 文件是否存在冲突 类型新文件

        public String Md5 { set; get; } //md5值

        public Int64 Version { get; set; } //文件的版本

        public Boolean IsFolder { set; get; } //判断是否文件夹

        public Boolean IsSystem { get; set; } //判断是否系统文件

        public String CreaterName { get; set; } //文件拥有者姓名 网盘文件操作使用

        public Int64 fileCount { set; get; } //文件夹下文件数量 网盘文件操作使用
        public Int64 folderCount { set; get; } //文件夹下文件夹数量 网盘文件操作使用

        public Int64 maxSize { set; get; } //文件夹容量 网盘文件操作使用

        public string genre { get; set; } //团队空间是否为正常的团队空间 =TEAM 正常空间  EXP 过期团队空间  NORMAL 非团队空间  网盘文件操作使用

        public Addfield addfield { get; set; } //创建者信息
        public Int64 convStatus { get; set; }//文件转换中
        public Int64 availableSize { get; set; }//已申请未到账
        public DateTime CreateTime { get; set; }
        public DateTime UpdateTime { set; get; }
        public String UpadteUserName { get; set; }
        public Boolean FileLock { set; get; } //文件锁
        public Boolean createFolder { set; get; } //判断是否允许在当前文件夹创建子文件夹
        public Boolean delete { set; get; } // 判断是否允许在当前文件夹删除子文件夹
        public Boolean download { set; get; } //判断是否是否允许在当前文件夹下载文件夹
        public Boolean local { get; set; } //是否支持本地控制
        public Boolean manage { get; set; } //是否支持文件平台控制
        public Boolean read { set; get; } //判断是否允许在当前文件夹查看文件
        public Boolean links { set; get; } //判断当前文件创建外链
        public String statusCode { set; get; } // OA文件的处理状态，具体请查看OA处理文件业务逻辑
        public Boolean upload { set; get; } //判断是否允许在当前文件夹上传文件夹
        public Boolean write { set; get; } //判断是否允许在当前文件夹写入文件夹


        /// <summary>
        /// Whether the file is shared; the share details sit in shareOperation, mode and shareId
        /// below.
        /// </summary>
        public Boolean share { set; get; }
        public String fullPath { set; get; } //文件在服务器上的整体相对路径

        public LinkNewDTO LinkDTO { set; get; } // 链接

        public List<LabelDTO> labels { set; get; }

        /// <summary>
        /// 链接对象
        /// </summary>
        public class LinkNewDTO
        {
            /// <summary>
            /// 链接Id
            /// </summary>
            public long linkId { get; set; }

            /// <summary>
            /// 链接码
            /// </summary>
            public string linkCode { set; get; }

            /// <summary>
            /// 文件Id
            /// </summary>
            public long fileId { get; set; }

            /// <summary>
            /// 密码
            /// </summary>
            public string password { get; set; }

            /// <summary>
            /// 过期时间
            /// </summary>
            public long expirationTime { get; set; }

            /// <summary>
            /// 链接是否为https
            /// </summary>
            public bool https { get; set; }

            /// <summary>
            /// 创建者名字
            /// </summary>
            public string createrName { get; set; }

            /// <summary>
            /// 创建时间
            /// </summary>
            public long createTime { get; set; }

            /// <summary>
            /// 文件夹类型
            /// </summary>
            public string type { get; set; }

            /// <summary>
            /// 下载量
            /// </summary>
            public int downCount { get; set; }

            /// <summary>
            /// 浏览量
            /// </summary>
            public int viewCount { get; set; }

            /// <summary>
            /// 文件操作权限
            /// </summary>
            public string operation { get; set; }

            /// <summary>
            /// 鏈接狀態
            /// </summary>
            public int status { get; set; }

            /// <summary>
            /// 链接码（与linkCode相同）
            /// </summary>
            public string code
            {
                // code reads and writes linkCode, so setting either one changes both.
                get { return linkCode; }
                set { linkCode = value; }
            }
        }
    
        /// <summary>
        /// Names the user who holds the file lock; used through lockByDTO.
        /// </summary>
        public class LockByDTO
        {
            public long lockByUserId { get; set; }
            public string lockByUser { get; set; }
        }

        /// <summary>
        /// The lock holder's id and name; the FileLock flag is kept separately and is not derived
        /// from this object.
        /// </summary>
        public LockByDTO lockByDTO { set; get; }
        // 添加文件锁的人员

        //网盘分享亦网盘转存删除功能中使用到的参数
        public ShareOperationType shareOperation { set; get; }

        public FileModeType mode { set; get; } // skyext  = 转存 normal ==分享
        /// <summary>
        /// Id of the share record used together with shareOperation and mode.
        /// </summary>
        public long shareId { get; set; }
//分享Id
        public string errorMsg { get; set; }

        /// <summary>
        /// Backed by _physicalId, so its -1 default holds until it is set.
        /// </summary>
        public long PhysicalId
        {
            get { return _physicalId; }
            set { _physicalId = value; }
        }


        public DateTime LastWriteTime { get; set; }
    }



}
