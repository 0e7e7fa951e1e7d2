/*
 * Request parameter models that callers fill in before issuing calls for login, account binding
 * and validation, file moves, renames and updates, paging, user search, upload, download and
 * preview checks, block uploads, password changes and profile edits. Nearly all of them are plain
 * property bags with no logic, so every rule about values comes from whoever sets them. A few
 * reuse fields by inheritance: LogonParam takes nonce, hashKey, passwordV3 and agent from
 * NonceParam; UpdateFileInfo extends RenameFileParam, which extends FileParam; and
 * UploadSFBlockParam extends UploadBlockParam. Only locaUserLoginParam carries data-contract
 * attributes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using RestSharp;

namespace ixvatro.torvenex.domain.model.param
{
    /// <summary>
    /// With DataContractSerializer, [DataContract] makes serialization opt-in, so only members
    /// marked [DataMember] are written; the private backing fields are not marked and stay out.
    /// </summary>
    [DataContract]
    public class locaUserLoginParam
    {
        private string _userName;
        private string _userPassword;

        /// <summary>
        /// No Name is given on DataMember, so the serialized member name is the property name
        /// itself, in PascalCase, unlike the camelCase properties of the other parameter classes
        /// here.
        /// </summary>
        [DataMember]
        public string UserName
        {
            set
            {
                this._userName = value;
            }
            get
            {
                return this._userName;
            }
        }

        [DataMember]
        public string UserPassword
        {
            set
            {
                this._userPassword = value;
            }
            get
            {
                return this._userPassword;
            }
        }
    }

    /// <summary>
    /// LogonParam.mode is a plain string, so nothing restricts it to these three values; these
    /// constants only give callers shared spellings for them.
    /// </summary>
    public class LogonMode
    {
        public const string Quick = "Quick";
        public const string Account = "Account";
        public const string Ldap = "Ldap";
    }

    /// <summary>
    /// Because of the NonceParam base, a login object holds account, password, mode and clientTime
    /// plus the nonce, hashKey, passwordV3 and agent fields; anything left unset stays null or 0.
    /// </summary>
    public class LogonParam : NonceParam
    {
        public string account { get; set; }

        public string password { get; set; }
        
        public string mode { get; set; }

        /// <summary>
        /// No unit is stated here, while SendvalidatemsgParam, SendValidationMsgParam and
        /// ActivationMobile document their clientTime as milliseconds.
        /// </summary>
        public long clientTime { get; set; }
    }

    public class BindAccountParam
    {
        public string account { get; set; }

        public string code { get; set; }
    }

    /// <summary>
    /// Moves a mixed set of FileParam entries into toFolderId; shareId and toShareId are longs, so
    /// they hold 0 rather than null whenever they are not set.
    /// </summary>
    public class MoveEntFolderParam
    {
        ///<summary>
        /// 文件操作类型
        ///</summary>
        public string type { get; set; }
        ///<summary>
        /// 文件集合
        ///</summary>
        public List<FileParam> files { get; set; }
        ///<summary>
        /// 目标文件夹ID
        ///</summary>
        public long toFolderId { get; set; }
        ///<summary>
        /// 用户ID
        ///</summary>
        public long userId { get; set; }
        /// <summary>
        /// Source and destination type strings have no documented set of values in this file.
        /// </summary>
        public string srcType { get; set; }
        public string destType { get; set; }

        ///<summary>
        /// 源共享ID，仅共享间移动时有值
        ///</summary>
        public long shareId { get; set; }

        ///<summary>
        /// 目的共享ID，仅共享间移动时有值
        ///</summary>
        public long toShareId { get; set; }
    }

    /// <summary>
    /// Unlike MoveEntFolderParam, this splits file IDs and folder IDs into two separate long lists;
    /// either list is null unless the caller assigns one.
    /// </summary>
    public class MovePerFolderParam
    {
        ///<summary>
        /// 企业ID
        ///</summary>
        public long entId { get; set; }
        ///<summary>
        /// 文件ID集合
        ///</summary>
        public List<long> fileList { get; set; }
        ///<summary>
        /// 文件夹ID集合
        ///</summary>
        public List<long> folderList { get; set; }
        ///<summary>
        /// 目标文件夹ID
        ///</summary>
        public long toFolderId { get; set; }
        ///<summary>
        /// 用户ID
        ///</summary>
        public long userId { get; set; }
    }

    /// <summary>
    /// Base class that supplies the request identifier and hash fields; only LogonParam inherits it
    /// here, while the password parameter classes below declare their own copies of nonce, hashKey
    /// and agent.
    /// </summary>
    public class NonceParam
    {
        ///<summary>
        /// 请求标识
        ///</summary>
        public String nonce { get; set; }

        ///<summary>
        /// 校验码
        ///</summary>
        public String hashKey { get; set; }

        ///<summary>
        /// SHA1加密的密文
        ///</summary>
        public String passwordV3 { get; set; }
        ///<summary>
        /// 代理标示
        ///</summary>
        public String agent { get; set; }
    }

    public class Order
    {
        ///<summary>
        /// 排序字段
        ///</summary>
        public String orderBy { get; set; }
        ///<summary>
        /// 倒序true 正序false
        ///</summary>
        public Boolean descending { get; set; }
    }

    /// <summary>
    /// Offset-based paging, e.g. skipResults 40 with maxResults 20 asks for records 41–60, the
    /// third page of 20.
    /// </summary>
    public class PageQueryParam
    {
        ///<summary>
        /// 记录的偏移量，从0开始
        ///</summary>
        public int skipResults { get; set; }
        ///<summary>
        /// 返回数据最大条数
        ///</summary>
        public int maxResults { get; set; }
    }

    /// <summary>
    /// skip and max are non-nullable Int64, so an unset max holds 0 and is never null.
    /// </summary>
    public class ReceiveSysmsgsParam
    {
        ///<summary>
        /// 记录的偏移量，从0开始
        ///</summary>
        public Int64 skip { get; set; }
        ///<summary>
        /// 返回数据最大条数，不传默认50
        ///</summary>
        public Int64 max { get; set; }
        ///<summary>
        /// 不传默认返回所有
        ///</summary>
        public String type { get; set; }
    }

    /// <summary>
    /// Inherits the FileParam members and adds the new name plus enterprise, user and share
    /// context; UpdateFileInfo builds on this class, so a field added here also appears there.
    /// </summary>
    public class RenameFileParam : FileParam
    {
        public String name { get; set; }

        ///<summary> 企业ID </summary>
        public long entId { get; set; }
        ///<summary> 当前用户ID </summary>
        public long userId { get; set; }

        public long shareId { get; set; }
    }

    /// <summary>
    /// Adds only a target type string to the inherited FileParam members.
    /// </summary>
    public class SaveFileParam : FileParam
    {
        public string toType { get; set; }
    }

    /// <summary>
    /// deptIds selects the departments, sub widens the search to their child departments, key
    /// filters the results, and skip and max page them the same way PageQueryParam does.
    /// </summary>
    public class SearchUsers
    {
        ///<summary>
        /// 记录的偏移量，从0开始
        ///</summary>
        public int skip { get; set; }
        ///<summary>
        /// 返回数据的最大条数
        ///</summary>
        public int max { get; set; }
        ///<summary>
        /// 部门ID列表
        ///</summary>
        public List<long> deptIds { get; set; }
        ///<summary>
        /// 关键字
        ///</summary>
        public String key { get; set; }
        ///<summary>
        /// true：包括子部门
        ///</summary>
        public Boolean sub { get; set; }
        ///<summary>
        /// 排序
        ///</summary>
        public Order order { get; set; }
    }

    /// <summary>
    /// Carries an upload token together with file metadata and both sender and receiver identity,
    /// as IDs and as display names.
    /// </summary>
    public class SenderFileParam
    {
        public String token { get; set; }

        public String fileName { get; set; }

        ///<summary>
        /// 文件夹ID - 根目录folderId为0
        ///</summary>
        public long folderId { get; set; }

        ///<summary>
        /// 文件类型
        ///</summary>
        public String fileType { get; set; }

        ///<summary>
        /// 文件大小
        ///</summary>
        public long fileSize { get; set; }

        ///<summary>
        /// 文件MD5
        ///</summary>
        public String fileMd5 { get; set; }

        ///<summary>
        /// 发送者ID
        ///</summary>
        public long senderId { get; set; }

        ///<summary>
        /// 发送者名称
        ///</summary>
        public String senderName { get; set; }

        ///<summary>
        /// 接收者ID
        ///</summary>
        public long receiverId { get; set; }

        ///<summary>
        /// 接收者名称
        ///</summary>
        public String receiverName { get; set; }
    }

    /// <summary>
    /// Differs from SendValidationMsgParam only in that it has no areaCode; the two keep otherwise
    /// matching fields.
    /// </summary>
    public class SendvalidatemsgParam
    {
        ///<summary>
        /// 帐号
        ///</summary>
        public string account { get; set; }
        ///<summary>
        /// 验证码
        ///</summary>
        public string captcha { get; set; }
        ///<summary>客户端时间(毫秒)</summary>
        public long clientTime { get; set; }
        ///<summary>
        /// 验证码id
        ///</summary>
        public string ocid { get; set; }
        ///<summary>
        /// 类型
        ///</summary>
        public string type { get; set; }
    }

    /// <summary>
    /// areaCode goes with a mobile account number for international numbers; the type values listed
    /// above select mobile or mail activation.
    /// </summary>
    public class SendValidationMsgParam
    {
        ///<summary>
        /// 帐号
        ///</summary>
        public string account { get; set; }
        ///<summary>
        /// 类型 cloud_mobile_validataion.activate_mobile手机账号激活,cloud_email_validation.activate_mail原邮箱激活
        ///</summary>
        public string type { get; set; }
        ///<summary>
        /// 验证码
        ///</summary>
        public string captcha { get; set; }
        ///<summary>
        /// 验证码id
        ///</summary>
        public string ocid { get; set; }
        ///<summary>客户端时间(毫秒)</summary>
        public long clientTime { get; set; }
        ///<summary>手机国际支持</summary>
		public string areaCode { get; set; }
    }

    /// <summary>
    /// code holds the SMS verification code that the account received.
    /// </summary>
    public class ActivationMobile
    {
        ///<summary>
        /// 帐号
        ///</summary>
        public string account { get; set; }
        ///<summary>客户端时间(毫秒)</summary>
        public long clientTime { get; set; }
        ///<summary>短信验证码</summary>
        public string code { get; set; }
    }

    /// <summary>
    /// Inherits name, entId, userId and shareId from RenameFileParam, so a single object can rename
    /// a file and change its remark, size limit, version, genre and contract fields at once.
    /// </summary>
    public class UpdateFileInfo : RenameFileParam
    {
        public String remark { get; set; }
        public long maxSize { get; set; }
        /// <summary>
        /// revertVersion is a long, so it holds 0 rather than null when it is not set.
        /// </summary>
        public long revertVersion { get; set; }
        public String genre { get; set; }
        /// <summary>
        /// This AddField is a plain bag; the response-side Addfield in the dto namespace tracks
        /// changes through isEdited, and values must be copied field by field between the two.
        /// </summary>
        public AddField addField { get; set; }
    }

    /// <summary>
    /// Same eight contract fields as the dto Addfield, with the same types (long time, decimal
    /// price), but with no change tracking.
    /// </summary>
    public class AddField
    {
        public string contractAddr { get; set; }

        public string contractDesc { get; set; }

        public string contractNO { get; set; }

        public string contractName { get; set; }

        public string contractPartyA { get; set; }

        public string contractPartyB { get; set; }

        public long contractTime { get; set; }

        public decimal contractPrice { get; set; }
    }

    /// <summary>
    /// Pre-upload check covering several upload routes: personal or share folder, link, group, or
    /// sender and receiver; fields that do not apply stay 0 or null.
    /// </summary>
    public class UploadCheckParam
    {
        public String name { get; set; }
        ///<summary> 真实文件ID - 推送式共享场景需要传 </summary>  
        public long fileId { get; set; }
        ///<summary> 文件夹ID - 根目录folderId为0 </summary>
        public long folderId { get; set; }

        public String md5 { get; set; }
        public String qmd5 { get; set; }
        public long linkId { get; set; }
        public long version { get; set; }
        public String guid { get; set; }
        public String type { get; set; }
        public long receiverId { get; set; }
        public long groupId { get; set; }
        /// <summary>
        /// ignoreSame and autoRename are independent booleans that both default to false, so
        /// callers choose how same-name conflicts are handled.
        /// </summary>
        public Boolean ignoreSame { get; set; }
        public long size { get; set; }
        public String oldGuid { get; set; }
        public long fileVersion { get; set; }
        public long senderId { get; set; }
        public String senderName { get; set; }
        public String receiverName { get; set; }

        ///<summary> 统一共享ID - 统一共享场景需要传 </summary>
        public long shareId { get; set; }

        ///<summary>默认同名不自动重命名</summary>
        public Boolean autoRename { get; set; }

        ///<summary> 统一上传方式，取值：stream，async，browser，auto </summary>
        public string uploadType { get; set; }
    }

    /// <summary>
    /// shareId is needed only in the unified-share case and otherwise stays 0.
    /// </summary>
    public class DownloadCheckParam
    {
        public long fileId { get; set; }
        public String type { get; set; }

        ///<summary> 统一共享ID - 统一共享场景需要传 </summary>
        public long shareId { get; set; }
    }

    /// <summary>
    /// type, mode and permission are free-form strings with no constants defined for them in this
    /// file.
    /// </summary>
    public class PreviewCheckParam
    {
        public long fileId { get; set; }
        public long folderId { get; set; }
        public string type { get; set; }
        public string mode { get; set; }
        public string permission { get; set; }

        ///<summary> 统一共享ID - 统一共享场景需要传 </summary>
        public long shareId { get; set; }
    }

    /// <summary>
    /// Describes one whole-file upload identified by a token; fileId and version refer to an
    /// existing file, and shareId is needed for inbox uploads.
    /// </summary>
    public class UploadParam
    {
        ///<summary> 文件夹ID，根目录folderId为0	</summary>
        public long folderId { get; set; }

        ///<summary> 文件名称 </summary>
        public string name { get; set; }

        ///<summary> 文件大小	</summary>
        public long size { get; set; }

        ///<summary> 类型：updatePubUpload</summary>
        public string type { get; set; }

        ///<summary> 文件上传Token </summary>
        public string token { get; set; }

        ///<summary> 是否同名覆盖</summary>
        public bool ignoreSame { get; set; }

        ///<summary> 文件MD5 </summary>
        public string md5 { get; set; }

        ///<summary> 文件真ID</summary>
        public long fileId { get; set; }

        ///<summary> 文件版本</summary>
        public long version { get; set; }

        ///<summary> 是否BOSS系统分享链接中的文件保存功能</summary>
        public bool boss { get; set; }

        ///<summary> 收件箱文件上传时必传 </summary>
        public long shareId { get; set; }

        ///<summary> 统一上传方式，取值：stream，async，browser，auto </summary>
        public string uploadType { get; set; }
    }

    /// <summary>
    /// Describes one block of a resumable upload, e.g. with blocks of 4,194,304 bytes the third
    /// block has startPosition 8,388,608 and blockSize 4,194,304; because blockSize is an int, one
    /// block cannot exceed int.MaxValue bytes.
    /// </summary>
    public class UploadBlockParam
    {
        ///<summary> 类型，updatePriUpload：上传开始，updatePubUpload：续传</summary>
        public string type { get; set; }

        ///<summary> 文件名 </summary>
        public string name { get; set; }

        ///<summary> 文件MD5</summary>
        public string md5 { get; set; }

        ///<summary> 文件Size</summary>
        public long size { get; set; }

        ///<summary> 文件夹ID</summary>
        public long folderId { get; set; }

        ///<summary> 分块起始位置</summary>
        public long startPosition { get; set; }

        ///<summary> 分块MD5</summary>
        public string blockMd5 { get; set; }

        ///<summary> 分块Size</summary>
        public int blockSize { get; set; }

        ///<summary> 新建接口返回时秒传(token为空)携带,http 热点数据返回200 则无需断点续传问题，上下传都需要调用接口</summary>
        public string quickVerifyCode { get; set; }

        ///<summary> 是否同名覆盖,默认false</summary>
        public bool ignoreSame { get; set; }

        ///<summary> 针对[P_10552] https 断点续传分块计算高并发问题，如果其中一块返回“错误的块大小”则重新请求获取token后再从头分块重传；若还是失败则调用STREAM流式传输的接口，尽量避免此情况带来的影响</summary>
        public bool repaire { get; set; }
        ///<summary>收件箱统一共享ID</summary>
        public long shareId { get; set; }

        ///<summary>默认不同名自动重命名</summary>
        public bool autoRename { get; set; }

        public long fileId { get; set; }

        public long version { get; set; }

        /// <summary>
        /// qmd5Conflict has the same name as FileNewDTO.qmd5Conflict, so a value read from a file
        /// response can be passed back here without renaming it.
        /// </summary>
        public string qmd5 { get; set; }
        public string qmd5Conflict { get; set; }
    }

    /// <summary>
    /// Adds group, sender and receiver identity to the block fields, plus a boss flag with the same
    /// meaning as UploadParam.boss.
    /// </summary>
    public class UploadSFBlockParam : UploadBlockParam
    {
        ///<summary>群共享ID</summary>
        public long groupId { get; set; }
        ///<summary>发送者ID</summary>
        public long senderId { get; set; }
        ///<summary>发送者名称</summary>
        public string senderName { get; set; }
        ///<summary>接收者ID</summary>
        public long receiverId { get; set; }
        ///<summary>接收者名称</summary>
        public string receiverName { get; set; }
        ///<summary> 是否BOSS系统分享链接中的文件保存功能 </summary>
        public bool boss { get; set; }
    }

    /// <summary>
    /// Declares nonce, hashKey and agent itself instead of inheriting NonceParam, so changes made
    /// to NonceParam do not reach this class.
    /// </summary>
    public class UserCheckUserPwdParam
    {
        ///<summary>企业ID</summary>
        public long entId { get; set; }

        ///<summary>登录密码</summary>
        public string password { get; set; }

        ///<summary>用户ID</summary>
        public long userId { get; set; }

        ///<summary>消息唯一标识码,由含有数字大小写字母组成的16位字符串</summary>
        public string nonce { get; set; }

        ///<summary>使用了一个SHA-1加密算法生成</summary>
        public string hashKey { get; set; }

        public string agent { get; set; }
    }

    /// <summary>
    /// Keep the property name oldPasswrod exactly as spelled, because a name-based serializer
    /// writes that name and renaming it changes the outgoing member.
    /// </summary>
    public class UserUpUserPwdParam
    {
        ///<summary>企业ID</summary>
        public long entId { get; set; }

        ///<summary>用户ID</summary>
        public long userId { get; set; }

        ///<summary>消息唯一标识码</summary>
        public string nonce { get; set; }

        ///<summary>使用了一个SHA-1加密算法生成</summary>
        public string hashKey { get; set; }

        ///<summary>代理标示</summary>
        public string agent { get; set; }

        ///<summary>使用了SHA-1加密算法加密后</summary>
        public string newPassword { get; set; }

        ///<summary>使用了SHA-1加密算法加密后</summary>
        public string oldPasswrod { get; set; }
    }

    /// <summary>
    /// The dynamic password is held as a long, so it can only be numeric.
    /// </summary>
    public class VerifyDynamicpwdParam
    {
        ///<summary>用户ID</summary>
        public long userId { get; set; }

        ///<summary>动态密码</summary>
        public long password { get; set; }
    }

    /// <summary>
    /// Holds upload metadata for a user icon: token, file name, size and MD5, plus the owning
    /// enterprise and user.
    /// </summary>
    public class UserUpIconParam
    {
        ///<summary>token</summary>
        public string token { get; set; }

        ///<summary>文件名称</summary>
        public string fileName { get; set; }

        ///<summary>文件大小</summary>
        public long fileSize { get; set; }

        ///<summary>企业Id</summary>
        public long entId { get; set; }

        ///<summary>用户Id</summary>
        public long userId { get; set; }

        ///<summary>文件MD5</summary>
        public string fileMd5 { get; set; }
    }

    public class UserIconsParam
    {
        ///<summary>用户ID列表</summary>
        public List<Int64> userIds { get; set; }
    }

    /// <summary>
    /// The byte limits in these comments are not enforced here; every field accepts any value, and
    /// the numeric fields default to 0.
    /// </summary>
    public class UserUpDateInfoParam
    {
        ///<summary>整数类符合条件</summary>
        public int age { get; set; }

        ///<summary>日期类时间戳</summary>
        public long birthday { get; set; }

        ///<summary>整数类</summary>
        public long entId { get; set; }

        ///<summary>枚举类</summary>
        public string gender { get; set; }

        ///<summary>字符类（最大512字节）</summary>
        public string hobby { get; set; }

        ///<summary>字符类（最大256字节）</summary>
        public string icon { get; set; }
        ///<summary>字符类（最大256字节）</summary>
        public string jobTitle { get; set; }

        ///<summary>字符类（最大64字节）</summary>
        public string realName { get; set; }
        ///<summary>字符类（最大1024字节）</summary>
        public string signature { get; set; }
        ///<summary>整数类</summary>
        public long userId { get; set; }

        ///<summary>字符类（最大256字节-邮箱,邮箱通用预留字段）</summary>
        public string mail { get; set; }

        ///<summary>预留字段-手机号码，通用预留字段</summary>
        public string mobile { get; set; }
    }

    /// <summary>
    /// Carries folder, name, size and qmd5 together for a verification request whose type is given
    /// as a string.
    /// </summary>
    public class VerifyDataParam
    {

        public string type { get; set; }

        public long folderId { get; set; }

        public string name { get; set; }

        public long size { get; set; }

        public string qmd5 { set; get; }
    }
}
