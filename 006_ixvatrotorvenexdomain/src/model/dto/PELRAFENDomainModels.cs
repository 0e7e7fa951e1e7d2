using System;
using System.Collections.Generic;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.domain.model.status;
using System.Drawing;

namespace ixvatro.torvenex.domain.model.dto
{
    /// <summary>
    /// One approval step inside a flow. The time value is a timestamp number, and attachments is
    /// null when the step has none.
    /// </summary>
    public class ApprovalDTO
    {
        public int status { get; set; }

        ///<summary> 用户ID </summary>
        public long userId { get; set; }

        ///<summary> 用户名称 </summary>
        public string userName { get; set; }

        ///<summary> 审批意见 </summary>
        public string comment { get; set; }

        public long time { get; set; }

        public List<AttachmentDTO> attachments { get; set; }
    }

    /// <summary>
    /// The status codes are listed in the summary below. An int that is not listed is not rejected
    /// here.
    /// </summary>
    public class FlowDTO
    {
        ///<summary> 审批流ID </summary>
        public long flowId { get; set; }

        ///<summary> 文件名称 </summary>
        public string fileName { get; set; }

        ///<summary> 是否是文件夹 文件夹类型true，非文件夹类型false</summary>
        public bool folder { get; set; }

        ///<summary> 0:审批中 1:审批通过 2:审批未通过 3:被终止 </summary>
        public int status { get; set; }

        ///<summary> 创建者名称 </summary>
        public string createrName { get; set; }

        ///<summary> 创建者ID </summary>
        public long createrId { get; set; }

        ///<summary> 创建时间(13位时间戳) </summary>
        public long createTime { get; set; }

        ///<summary> 编码 - 格式：YYYYmmdd-{企业内自增编号} </summary>
        public string code { get; set; }

        ///<summary> 发起信息 </summary>
        public string comment { get; set; }

        ///<summary> 审批文件信息 </summary>
        public FileNewDTO file { get; set; }

        ///<summary> 审批信息 </summary>
        public List<ApprovalDTO> approvals { get; set; }

        ///<summary> 审批附件文件夹ID（v2.35+）</summary>
        public long attachmentFolderId { get; set; }
    }

    public class AttachmentDTO
    {
        ///<summary> 文件ID </summary>
        public long fileId { get; set; }

        ///<summary> 文件名称 </summary>
        public string name { get; set; }

        ///<summary> 文件类型 </summary>
        public string type { get; set; }

        ///<summary> 文件大小(字节) </summary>
        public long size { get; set; }

        ///<summary> 文件版本 </summary>
        public long version { get; set; }
    }

    /// <summary>
    /// Common envelope for server responses. data holds the payload of type T, and statusCode and
    /// error describe the outcome.
    /// </summary>
    public class BaseDTO<T>
    {
        /// <summary>
        /// This starts at the OK marker rather than null, so a response body with no statusCode
        /// field reads as success and does not raise the sign-out flag.
        /// </summary>
        private String _statusCode = CommonConstants.OK_MARK;
        public String statusCode
        {
            get { return _statusCode; }
            set
            {
                // These six status codes mean the session can no longer be used. Matching is exact
                // and case-sensitive, so a code with different casing or extra whitespace does not
                // raise the flag.
                if (value == "errorTokenVerified" || value == "errorTokenInvalid" || value == "errorTokenExpired" || value == "errorTokenSubject" || value == "errorPastLogin" || value == "errorTokenStage")
                {
                    // The code is recorded before the close flag is set, so anything that reacts
                    // to the flag can already read which code caused it. Any response of any
                    // payload type can trigger this, because the check runs inside the
                    // deserialization setter.
                    DomainCache.OutCode = value;
                    // The flag is only ever set to true here. Setting another status code on a
                    // later response does not clear it, so resetting it is left to whoever handles
                    // the sign-out.
                    DomainCache.SysIsOutClose = true;
                }
               // The value is stored whether or not it matched, so callers still see the server's
               // exact code.
               _statusCode = value;
            }
        } 
        private long _responseTimeStamp;
        public long responseTimeStamp { get { return _responseTimeStamp; } set { _responseTimeStamp = value; } } 
        public String error { get; set; }  
        public T data { get; set; }
    }

    public class CaptchaDTO
    {
        ///<summary>验证码流</summary>
        public Image captCha { get; set; }

        ///<summary>cookie标识</summary>
        public String cookie { get; set; }
    }

    /// <summary>
    /// Adds nothing to CreateFolderParamEx. It exists so that the same shape can be used as a
    /// response type.
    /// </summary>
    public class CreateFolderExDTO : CreateFolderParamEx
    {
    }

    public class DeptDTO
    {
        ///<summary> 部门id </summary>
        public long deptId { get; set; }

        ///<summary> 所属企业ID </summary>
        public long entId { get; set; }

        ///<summary> 部门名称 </summary>
        public string name { get; set; }

        ///<summary> 父部门id，顶级部门为0 </summary>
        public long parentId { get; set; }

        ///<summary> 排序 </summary>
        public int orderValue { get; set; }

        ///<summary> 部门文件夹ID</summary>
        public long folderId { get; set; }

        ///<summary> 用户在当前部门的空间权限<see cref="RolePermissionM"/> </summary>
        public PermissionDTO permission { get; set; }

        ///<summary> 保留字段 </summary>
        public Boolean extend { get; set; }

        ///<summary> 部门空间上限（字节） </summary>
        public long maxSize { get; set; }

        ///<summary> 部门可用空间上限（字节） </summary>
        public long availableMaxSize { get; set; }

        ///<summary> 最后操作（创建or修改）时间(13位时间戳) </summary>
        public long lastUpdateTime { get; set; }
    }

    public class DeptListDto
    {
        ///<summary> 部门总数 </summary>
        public long deptResultCount { get; set; }
        ///<summary> 部门数据集 </summary>
        public List<DeptDTO> departments { get; set; }
        ///<summary> 用户总数 </summary>
        public long userResultCount { get; set; }
        ///<summary> 用户数据集 </summary>
        public List<UserNewDTO> users { get; set; }
    }

    /// <summary>
    /// Unlike BaseDTO, this statusCode is a plain property, so error codes arriving here do not
    /// trigger the sign-out flag.
    /// </summary>
    public class DeptsDto
    {
        ///<summary> 状态码 </summary>
        public string statusCode { get; set; }

        ///<summary> 部门列表 </summary>
        public List<DeptDTO> data { get; set; }
    }

    /// <summary>
    /// As with DeptsDto, this statusCode is a plain property and does not raise the sign-out flag.
    /// </summary>
    public class UsersDto
    {
        ///<summary> 状态码 </summary>
        public string statusCode { get; set; }

        ///<summary> 用户列表 </summary>
        public List<UserNewDTO> data { get; set; }
    }

    public class DisksiseDTO
    {
        ///<summary> 企业文件夹大小(byte) </summary>
        public long entFileSize { get; set; }

        ///<summary> 企业文件夹已使用大小(byte) </summary>
        public long entFileUsed { get; set; }

        ///<summary> 企业文件夹可用大小(byte) </summary>
        public long entFileAvailable { get; set; }

        ///<summary> 个人文件夹大小(byte) </summary>
        public long personalFileSize { get; set; }

        ///<summary> 个人文件夹已使用大小(byte) </summary>
        public long personalFileUsed { get; set; }

        ///<summary> 个人文件夹可用大小(byte) </summary>
        public long personalFileAvailable { get; set; }
    }

    /// <summary>
    /// Has no members. Deserializing into it keeps no fields.
    /// </summary>
    public class EntLogoDTO
    {
    }

    /// <summary>
    /// File or folder entry as returned by the server. Several properties are aliases that share
    /// one backing value, so whichever JSON name the server uses ends up in the same place.
    /// </summary>
    public class FileNewDTO
    {
        /// <summary>
        /// This backing field is never read. The name and fileName properties do not use it.
        /// </summary>
        private String _name;   
        ///<summary> 文件存储路径 </summary>
        public String path;
        ///<summary> updateFileList </summary>
        public String statusCode { get; set; }
        ///<summary> 文件类型 OpenStream:标准类型文件 、SecretFile:加密文件 、BuiltIn:内置文件 、OpenLink:开放文件 </summary>
        public String fileType { get; set; }
        ///<summary> OpenStream:标准类型文件 、SecretFile:加密文件 、BuiltIn:内置文件 、OpenLink:开放文件 </summary>
        public String type { get { return fileType; } set { fileType = value; } }
        ///<summary> 文件ID 唯一标示 </summary>
        public long fileId { get; set; }
        ///<summary> 企业ID </summary>
        public long entId { get; set; }
        ///<summary> 创建者ID </summary>
        public long userId { get; set; }
        ///<summary> 父级文件夹ID </summary>
        public long parentId { get; set; }
        ///<summary> 文件夹ID </summary>
        public long folderId { get; set; }
        ///<summary> 文件名称 </summary>
        public String fileName { get; set; }
        ///<summary> 文件名称 </summary>
        public String name { get { return fileName; } set { fileName = value == null ? "" : value; } } 
        ///<summary> 文件唯一标识GUID特征码 </summary>
        public String fileGuid { get; set; }

        ///<summary> 文件状态 normal(正常) disable(禁用) uploadFail(上传失败) deleted(已删除) crypting(加密中) uploading(上传中) locked(锁定) createDocSet(做文档集中) downloadDocSet(下载文档集中) convert(文档转换中) convertFail(文档转换失败) waiting(等待中) scanIng(扫描中) deleting(删除中 物理删除状态)  flowing(审批中) scanned(扫描完成) scanFail(扫描失败) scanIngFail(扫描中失败通知回调) convFail(文档转换失败) failToConv(转换文件任务失败) serverQueue(服务转化队列中) convTimeout(文档转换任务队列超时尚未转换完成) convSuccess(转换文档已完成) dataMoveSuccess(文件转存成功)discardMoveFailure(转存放弃) </summary> 
        public String fileStatus { get; set; }

        ///<summary>失败次数</summary>
        public String failCount { get; set; }

        ///<summary> 文件大小(字节) </summary>
        public long fileSize { get; set; }

        ///<summary> 文件大小(字节) </summary>
        public long size { get { return fileSize; } set { fileSize = value; } } 
        ///<summary> 使用大小(字节) </summary>
        public long usedSize { get; set; }
        ///<summary> 文件缩略图的http下载地址 仅图片类型的文件 有该属性 </summary> 
        public String thumb { get; set; }
        ///<summary>true删除，false未删除</summary>
        public String deleted { get; set; }
        ///<summary> 文件描述</summary> 
        public String remark { get; set; }
        ///<summary> 文件存储路径 </summary>
        public String fullPath { get; set; }
        ///<summary> 文件存储路径 </summary>
        public String Path { set { this.path = value; } get { return this.path; } }
        /// <summary> 文件MD5值 </summary>
        public String MD5 { get; set; }
        ///<summary> 文件版本 </summary>
        public long version { get; set; }
        ///<summary> true文件夹，false文件</summary>
        public bool folder { get; set; }
        ///<summary> 是否是系统文件夹 0否；1是 </summary>
        public bool sysFolder { get; set; }

        ///<summary> 创建者名称  </summary>
        public String createrName { get; set; }
        ///<summary> 创建时间(13位时间戳) </summary>  
        public long createTime { get; set; } 
        ///<summary> 文件云盘md5.</summary>
        public String qmd5Conflict { get; set; }
        ///<summary> 文件编辑者 </summary>
        public String updateUserName { get; set; }
        ///<summary> 已经上传值</summary>
        public long uploadedSize { get; set; }
        ///<summary>文件修改时间（13位毫秒时间戳）</summary>
        public long updateTime { get; set; }
        ///<summary>文件目录下的文件数量， 若查询列表包含folder， 则有该属性</summary>
        public long fileCount { get; set; }
        ///<summary>文件目录下的文件夹数量， 若查询列表包含folder， 则有该属性</summary>
        public long folderCount { get; set; }
        ///<summary>条件</summary>
        public long maxSize { get; set; }
        ///<summary>文件类型（自定义）	合同单文件畅通</summary>
        public string genre { get; set; }
        ///<summary>合同自定义字段信息</summary>
        public Addfield addfield { get; set; }
        ///<summary>文件夹可用大小</summary>
        public long availableSize { get; set; }
        ///<summary> 最近处理人 </summary>
        public LockByDTO lockByDTO { get; set; }
        ///<summary> 文件外链 </summary>
        public LinkNewDTO linkDTO { get; set; }
        ///<summary> 是否收藏 </summary>
        public bool favorite { get; set; }
        ///<summary> 是否提醒 </summary>
        public bool remind { get; set; }
        ///<summary> 用户权限 </summary>
        public PermissionDTO permissionDTO { get; set; }

        ///<summary>
        /// 转换状态(0 未转换、1 等待转换、2 正在转换 、3 转换成功 、4 转换失败)
        ///</summary>
        public long convStatus { get; set; }
        ///<summary> 标签信息 </summary>
        public List<LabelDTO> labels { get; set; }
        ///<summary> 评论信息 </summary>
        public List<CommentDTO> comments { get; set; }
        ///<summary> 评论数 </summary>
        public int commentCount { get; set; }
        ///<summary> 下载数 </summary>
        public int downCount { get; set; }
        ///<summary> 浏览数 </summary>
        public int viewCount { get; set; }
        ///<summary> 历史记录 </summary>
        public List<HistoriesDTO> histories { get; set; }
        ///<summary> 共享操作权限 </summary>
        public ShareOperationType shareOperation { get; set; }
        ///<summary> 文件模式 </summary>
        public FileModeType mode { get; set; }

        ///<summary>共享关系ID</summary>
        public long shareId { get; set; }
        ///<summary>是否设置下载限速</summary>
        public bool isApeedSeedlimit { get; set; }

        ///<summary>剩余时间</summary>
        public int milliseconds { get; set; }
    }

    public class CommentDTO
    {
        ///<summary> 评论ID </summary>
        public long commentId { get; set; }

        ///<summary> 评论内容 </summary>
        public string commentBody { get; set; }

        ///<summary> 创建者ID </summary>
        public long createrId { get; set; }

        ///<summary> 创建者名称 </summary>
        public string createrName { get; set; }

        ///<summary> 创建时间(13位时间戳) </summary> 
        public long createTime { get; set; }
    }

    public class LabelDTO
    {
        ///<summary> 标签ID </summary>
        public long labelId { get; set; }

        ///<summary> 标签名称 </summary>
        public string name { get; set; }

        ///<summary> 创建者ID </summary>
        public long createrId { get; set; }
    }

    public class LabelsDTO
    {
        ///<summary> 标签列表 </summary>
        public List<LabelDTO> labels { get; set; }
    }

    public class ShareType
    {

        public const String Preview = "Preview";
        public const String Upload = "Upload";
        public const String Download = "Download";
    }

    public class LinkNewDTO
    {
        ///<summary> 分享链接唯一标识 </summary>
        public long linkId { get; set; }

        ///<summary> 分享链接码 </summary>
        public string linkCode { get; set; }

        /// <summary>
        /// This is an alias of linkCode, so a payload that sends code instead of linkCode fills the
        /// same value.
        /// </summary>
        public string code
        {
            set
            {
                linkCode = value;
            }
            get
            {
                return linkCode;
            }
        }
        ///<summary> 文件ID </summary>
        public long fileId { get; set; }

        ///<summary> 外链密码 </summary>
        public string password { get; set; }

        ///<summary> 失效时间（13位时间戳，-1为永不失效） </summary>
        public long expirationTime { get; set; }

        ///<summary> 是否支持https: 	true-支持，不传或所有false-不支持 为空默认为false </summary>
        public bool https { get; set; }

        ///<summary> 创建者名称 </summary>
        public string createrName { get; set; }

        ///<summary> 创建时间(13位时间戳) </summary>  
        public long createTime { get; set; } 

        ///<summary> 类型 Preview, Upload, Download与ShareType含义对应 </summary>
        public string type { get; set; }

        ///<summary> 下载次数 </summary>
        public int downCount { get; set; }

        ///<summary> 预览次数 </summary>
        public int viewCount { get; set; }

        ///<summary> 总操作次数 </summary>
        public string operation { get; set; }

        ///<summary> 状态 0=失效1=正常 普通外链、大文件外链有效，小文件外链无效 </summary>
        public int status { get; set; }
    }

    public class LockByDTO
    {
        ///<summary> 用户ID </summary> 
        public long lockByUserId { get; set; }
        ///<summary> 用户姓名 </summary>
        public string lockByUser { get; set; }
    }

    /// <summary>
    /// Contract fields on the response side, with change tracking. isEdited becomes true the first
    /// time any field is set to a value different from its current one, and it never goes back to
    /// false here.
    /// </summary>
    public class Addfield
    {
        private string _contractAddr;
        private string _contractDesc;
        private string _contractNO;
        private string _contractName;
        private string _contractPartyA;
        private string _contractPartyB;
        private long _contractTime;
        private decimal _contractPrice;
        /// <summary>
        /// Deserializing a response whose contract fields differ from the defaults also sets this
        /// to true. A caller that wants to track only user edits has to reset it to false after
        /// loading.
        /// </summary>
        public bool isEdited { set; get; }


        public string contractAddr
        {
            get
            {
                return _contractAddr;
            }
            set
            {
                // Assigning the same value is ignored so that rebinding unchanged data does not
                // mark the record as edited. Comparing two nulls counts as equal.
                if (value == _contractAddr)
                    return;
                isEdited = true;
                _contractAddr = value;
            }
        }

        public string contractDesc
        {
            get
            {
                return _contractDesc;
            }
            set
            {
                if (value == _contractDesc)
                    return;
                isEdited = true;
                _contractDesc = value;
            }
        }

        public string contractNO
        {
            get
            {
                return _contractNO;
            }
            set
            {
                if (value == _contractNO)
                    return;
                isEdited = true;
                _contractNO = value;
            }
        }

        public string contractName
        {
            get
            {
                return _contractName;
            }
            set
            {
                if (value == _contractName)
                    return;
                isEdited = true;
                _contractName = value;
            }
        }

        public string contractPartyA
        {
            get
            {
                return _contractPartyA;
            }
            set
            {
                if (value == _contractPartyA)
                    return;
                isEdited = true;
                _contractPartyA = value;
            }
        }

        public string contractPartyB
        {
            get
            {
                return _contractPartyB;
            }
            set
            {
                if (value == _contractPartyB)
                    return;
                isEdited = true;
                _contractPartyB = value;
            }
        }

        public long contractTime
        {
            get
            {
                return _contractTime;
            }
            set
            {
                // The default is 0, so deserializing a payload that contains contractTime 0 leaves
                // isEdited unchanged.
                if (value == _contractTime)
                    return;
                isEdited = true;
                _contractTime = value;
            }
        }

        public decimal contractPrice
        {
            get
            {
                return _contractPrice;
            }
            set
            {
                // Decimal equality ignores trailing scale, so 1.0 and 1.00 compare equal and do
                // not mark the record as edited.
                if (value == _contractPrice)
                    return;
                isEdited = true;
                _contractPrice = value;
            }
        }
    }

    public class HistoriesDTO
    {
        public String statusCode { get; set; }

        ///<summary> 文件ID </summary>
        public long fileId { get; set; }

        ///<summary> 文件夹ID </summary>
        public long folderId { get; set; }
       
        ///<summary> 父级文件夹ID </summary>
        public String parentId { get; set; }

        ///<summary> 企业ID </summary>
        public long entId { get; set; }

        ///<summary> 文件版本号 </summary>
        public long version { get; set; }

        ///<summary> 文件名称 </summary>
        public String name { get; set; }

        ///<summary> 文件名路径（/开头全路径）</summary>
        public string path { get; set; }
         
        ///<summary> 修改时间（13位时间戳）</summary>
        public long updateTime { get; set; }

        ///<summary> 创建者ID </summary>
        public  long userId { get; set; }

        ///<summary> 创建者名称</summary>
        public string userName { get; set; }

        ///<summary> 动作	new-新文件 edit-修改文件 restore-版本还原 move-移动文件 delete-删除文件夹 rename-重命名 download-下载文件</summary>
        public string operation { get; set; }
        ///<summary> 文件名称  </summary>
        public String fileName { get; set; }
        ///<summary> true文件夹，false文件</summary>
        public bool folder { get; set; }
        ///<summary> true文件夹，false文件</summary>
        public bool isfolder { get { if (folderId > 0) return true; return false; } } 
        /// <summary> 文件版本 </summary>
        public long sversion { get; set; }
        /// <summary> 文件编辑者 </summary>
        public String updateUserName { get; set; }
        ///<summary> 已读未读true已读，false未读 </summary>
        public bool read { get; set; }




    }

    public class ShareDynamicDTO
    {
        
        ///<summary> 动态唯一ID </summary>
        public long dynamicId { get; set; }

        ///<summary> 分享的文件ID </summary>
        public long fileId { get; set; }

        ///<summary> 分享的文件名称 </summary>
        private string _name;
        /// <summary>
        /// A plain wrapper over _name with no conversion. A null stays null, unlike
        /// FileNewDTO.name.
        /// </summary>
        public string name { set { this._name = value; } get { return this._name; } }

        ///<summary> 分享的文件类型 </summary>
        public string type { get; set; }

        ///<summary> 分享的文件密级 </summary>
        public string mode { get; set; }
       
        ///<summary> 分享的文件是否为文件夹 </summary>
        public bool folder { get; set; }

        ///<summary> 分享的文件全路径 </summary>
        public string path { get; set; }

        ///<summary> 更新者姓名 </summary>
        public string updateUserName { get; set; }

        ///<summary> 更新时间（13位时间戳，与共享关系相关的更新时间） </summary>
        public long updateTime { get; set; }

        ///<summary> 共享关系中未被授权用户对此共享的最大权限 </summary>
        public string operation { get; set; }

        ///<summary>已读未读true已读，false未读</summary>
        public bool read { get; set; }

        ///<summary>统一共享关系ID</summary>
        public long shareId { get; set; }

        ///<summary>B8.01+ 1-原始共享提供的动态2-桌面客户端映射创造动态</summary>
        public long seType { get; set; }
    }

    public class ShareDTO
    {
        ///<summary> 共享关系ID </summary>
        public long shareId { get; set; }

        ///<summary> 文件ID </summary>
        public long fileId { get; set; }

        ///<summary> true文件夹，false文件 </summary>
        public bool folder { get; set; }

        ///<summary> 失效时间（13位时间戳，-1为永不失效） </summary>
        public long expirationTime { get; set; }

        ///<summary> 共享者ID </summary>
        public long createrId { get; set; }

        ///<summary> 共享者名称 </summary>
        public string createrName { get; set; }

        ///<summary> 接收者集合 </summary>
        public List<ShareUserDTO> users { get; set; }

        ///<summary> 状态（0-失效，1-正常） </summary>
        public int status { get; set; }
    }

    public class ShareUserDTO
    {
        ///<summary> 用户ID </summary>
        public long userId { get; set; }
        ///<summary> 用户名称（兼容之前版本使用name属性） </summary>
        public string name { get; set; }
        ///<summary> 用户名称（导航开始使用userName属性） </summary>
        public string userName { get; set; }

        ///<summary> 用户头衔 </summary>
        public string jobTitle { get; set; }

        ///<summary> 用户部门名称 </summary>
        public string deptName { get; set; }

        ///<summary> 文件/文件夹的可操作权限（取值：read view write delete add share download） </summary>
        public ShareOperationType operation { get; set; }
    }

    /// <summary>
    /// Per-user permission flags. Every bool defaults to false, so a flag missing from the payload
    /// reads as not granted.
    /// </summary>
    public class PermissionDTO
    {
        ///<summary> 是否拥有预览权限<see cref="FileOperationM"/> </summary>
        public bool read { get; set; }
        ///<summary> 是否拥有编辑权限 </summary>
        public bool write { get; set; }
        ///<summary> 是否拥有删除权限 </summary>
        public bool delete { get; set; }
        ///<summary> 是否拥有上传权限 </summary>
        public bool upload { get; set; }
        ///<summary> 是否拥有下载权限 </summary>
        public bool download { get; set; }
        ///<summary> 是否拥有分享权限 </summary>
        public bool share { get; set; }
        ///<summary> 是否拥有同步权限 </summary>
        public bool local { get; set; }
        ///<summary> 是否拥有创建文件夹权限 </summary>
        public bool createFolder { get; set; }
        ///<summary> 是否拥有管理权限 </summary>
        public bool manage { get; set; }
        ///<summary> 继承子目录权限 </summary>
        public bool applySubFolder { get; set; }
    }

    public class SimpleFile
    {
        ///<summary> 文件ID </summary>
        public long fileId { get; set; }

        ///<summary> 文件名称 </summary>
        public string name { get; set; }

        ///<summary> 文件类型 </summary>
        public string type { get; set; }

        ///<summary> 是否是文件夹 文件夹类型true，非文件夹类型false </summary>
        public bool folder { get; set; }

        ///<summary> 文件夹ID - 根目录folderId为0 </summary>
        public long parentId { get; set; }

        ///<summary> 文件版本 </summary>
        public long version { get; set; }

        ///<summary> 文件大小(字节) </summary>
        public long size { get; set; }

        ///<summary> 文件MD5值 </summary> 
        public string md5 { get; set; }

        ///<summary> 文件唯一标识GUID特征码 </summary> 
        public string guid { get; set; }

        ///<summary> 文件创建者 </summary>
        public string createrName { get; set; }

        ///<summary> 文件编辑者 </summary>
        public string updateUserName { get; set; }

        ///<summary> 文件共享方式（取值：original：原始方式, link：外链方式, preview："只预览」方式 , upload:「只接收」方式 , download:「可下载」方式 , write:「可编辑」方式） </summary>
        public string operation { get; set; }

        ///<summary> 转换状态(0 未转换、1 等待转换、2 正在转换、3 转换成功 、4 转换失败) </summary>
        public long convStatus { get; set; }

        ///<summary> true删除，false未删除 </summary>
        public string deleted { get; set; }
    }

    public class SendFileDTO
    {
        ///<summary> 分享类型（取值：folder：聊天文件夹，other：仅单聊和群聊的聊天记录使用的类型） </summary>
        public string type { get; set; }

        ///<summary> 文件列表 </summary>
        public List<SimpleFile> files { get; set; }
    }

    /// <summary>
    /// resultCount counts all matching records, not only those in this response. It can exceed
    /// files.Count plus folders.Count when results are paged.
    /// </summary>
    public class  FilesDTO
    {
        ///<summary> 文件列表 </summary>
        public List<FileNewDTO> files { get; set; }

        ///<summary> 文件夹列表 </summary>
        public List<FileNewDTO> folders { get; set; }

        /// <summary>
        /// 满足条件的记录数
        /// </summary>
        public int resultCount { get; set; }
    }

    /// <summary>
    /// resultCount counts all matching flows, which can exceed flows.Count when results are paged.
    /// </summary>
    public class FlowsDTO
    {
        ///<summary> 审批流列表 </summary>
        public List<FlowDTO> flows { get; set; }

        ///<summary> 满足条件的记录数 </summary>
        public int resultCount { get; set; }
    }

    public class UploadFile
    {
        ///<summary>文件列表</summary>
        public List<FileNewDTO> file { get; set; }
    }

    public class AsyncTask
    {
        ///<summary>任务ID</summary>
        public string taskId { get; set; }
    }
    /// <summary>
    /// This statusCode is also plain and does not go through the session check in BaseDTO. Token
    /// errors can only be detected when the response is wrapped in BaseDTO.
    /// </summary>
    public class FileUploadDTO
    {
        ///<summary>文件信息</summary>
        public FileNewDTO file { get; set; }

        ///<summary>已经上传值</summary>
        public long uploadedSize { get; set; }

        ///<summary>guid值</summary>
        public string guid { get; set; }

        ///<summary>状态码</summary>
        public String statusCode { get; set; }

        public String error { get; set; }
    }
    public class FileDownloadDTO
    {
        ///<summary>文件下载地址</summary>
        public string url { get; set; }

        ///<summary>文件MD5</summary>
        public string md5 { get; set; }

        ///<summary>文件大小</summary>
        public long size { get; set; }

        ///<summary>文件名称</summary>
        public string name { get; set; }
    }
     
    public class FoldersDTO
    {
        public long createTime { get; set; }

        public long deleted { get; set; }

        public long entId { get; set; }

        public long folderId { get; set; }

        public string name { get; set; }

        public long parentId { get; set; }

        public string path { get; set; }

        ///<summary> 用户在此的共享权限访问，分享文件夹时查询返回</summary>  
        public permissionDTO permissionDTO { get; set; }

        public bool remind { get; set; }

        public string statusCode { get; set; }

        public bool sysFolder { get; set; }

        public long updateTime { get; set; }

        public long version { get; set; }

        public long userId { get; set; }

        public long shareLinkId { get; set; }

    }

    public class FolderListDto
    {
        public List<FoldersDTO> forderList { get; set; }

        ///<summary>状态码</summary>  
        public string statusCode { get; set; }

    }

    /// <summary>
    /// Lower-case counterpart of PermissionDTO, used by FoldersDTO. It has no applySubFolder and
    /// adds its own statusCode. The two types are not interchangeable.
    /// </summary>
    public class permissionDTO
    {
        ///<summary> 是否拥有创建文件夹权限 </summary> 
        public bool createFolder { get; set; }
        ///<summary> 是否拥有删除权限 </summary> 
        public bool delete { get; set; }
        ///<summary> 是否拥有下载权限 </summary> 
        public bool download { get; set; }
        ///<summary> 是否拥有同步权限 </summary> 
        public bool local { get; set; }
        ///<summary> 是否拥有管理权限 </summary> 
        public bool manage { get; set; }
        ///<summary> 是否拥有预览权限 </summary> 
        public bool read { get; set; }
        ///<summary> 是否拥有分享权限 </summary> 
        public bool share { get; set; }
        public string statusCode { get; set; }
        ///<summary> 是否拥有上传权限 </summary> 
        public bool upload { get; set; }
        ///<summary> 是否拥有编辑权限 </summary> 
        public bool write { get; set; }
    }

    public class GroupDTO
    {
        ///<summary> 群主键ID </summary>
        public long groupId { get; set; }

        ///<summary> 群名称 </summary>
        public string name { get; set; }

        ///<summary> 群公告 </summary>
        public string notice { get; set; }
        
        ///<summary> 创建者ID </summary>
        public long createrId { get; set; }

        ///<summary> 创建时间(13位时间戳) </summary>  
        public long createTime { get; set; }

        ///<summary> 用户角色 manager-管理员、member-成员 </summary>
        public string memberType { get; set; }
    }

    /// <summary>
    /// resultCount is the total number of matches on the server, which can be larger than the
    /// number of groups in this page.
    /// </summary>
    public class GroupNewDTO
    {
        public List<GroupDTO> groups { get; set; }

        public long resultCount { get; set; }
    }

    public class GroupUser
    {
        ///<summary> 用户ID </summary>
        public long userId { get; set; }

        ///<summary> 用户角色 manager-管理员、member-成员 </summary>
        public string type { get; set; }

        ///<summary> 用户名称 </summary>
        public string name { get; set; }

        ///<summary> 用户性别 </summary>
        public string gender { get; set; }
    }

    /// <summary>
    /// resultCount is the total number of matching members, which can be larger than the number of
    /// users in this page.
    /// </summary>
    public class GroupUserDTO
    {
        public List<GroupUser> users { get; set; }

        public long resultCount { get; set; }
    }

    /// <summary>
    /// Chat or system message. content holds the main body, and args holds any extra content items.
    /// Both stay null when they are absent from the payload.
    /// </summary>
    public class MsgDTO
    {
        private String _type;
        private MsgContentDTO _content;
        private List<MsgContentDTO> _args;

        public String type
        {
            set
            {
                this._type = value;
            }
            get
            {
                return this._type;
            }
        }

        public MsgContentDTO content
        {
            set
            {
                this._content = value;
            }
            get
            {
                return this._content;
            }
        }

        public List<MsgContentDTO> args
        {
            set
            {
                this._args = value;
            }
            get
            {
                return this._args;
            }
        }
    }

    /// <summary>
    /// Process-wide source of message IDs. It is seeded from the local clock's tick count when the
    /// type first initializes, so IDs from one run are likely to start above those of an earlier
    /// run on the same machine. This depends on the clock not having been set back.
    /// </summary>
    public static class MsgIdGen
    {
        private static long id = DateTime.Now.Ticks;
        public static long NextId()
        {
            // Interlocked.Increment makes each call return a distinct value even when several
            // threads call at once. The first call returns the seed plus one. The 64-bit counter
            // wraps silently on overflow, but starting from a tick count that is far beyond any
            // realistic number of calls.
            return System.Threading.Interlocked.Increment(ref id);
        }
    }
}
