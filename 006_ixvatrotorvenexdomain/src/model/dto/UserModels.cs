using System.Collections.Generic;

namespace ixvatro.torvenex.domain.model.dto
{
    /// <summary>
    /// 用户信息（sc/user/current、组织架构、联系人）；本地联系人库以 locaDbKeyID 为键
    /// </summary>
    public class UserNewDTO
    {
        ///<summary> 本地库主键（未另设时为 userId，各联系人各占一条） </summary>
        public long locaDbKeyID { get { return _locaDbKeyID != 0 ? _locaDbKeyID : userId; } set { _locaDbKeyID = value; } }
        private long _locaDbKeyID;
        public long userId { get; set; }
        ///<summary> 账号 </summary>
        public string userName { get; set; }
        ///<summary> 姓名 </summary>
        public string realName { get; set; }
        public long entId { get; set; }
        public long deptId { get; set; }
        public List<DeptDTO> depts { get; set; }
        ///<summary> 工号 </summary>
        public string empNum { get; set; }
        ///<summary> 性别 m/f </summary>
        public string gender { get; set; }
        public int age { get; set; }
        ///<summary> 生日(13位时间戳) </summary>
        public long birthday { get; set; }
        public string hobby { get; set; }
        public string icon { get; set; }
        public string iconUrl { get; set; }
        public string jobTitle { get; set; }
        public string signature { get; set; }
        public string mail { get; set; }
        public bool mailAuthed { get; set; }
        public string mobile { get; set; }
        ///<summary> 手机区号 </summary>
        public string areaCode { get; set; }
        ///<summary> 用户类型，2：可做系统升级 </summary>
        public int userType { get; set; }
        ///<summary> 账号状态，act：已激活 </summary>
        public string userStatus { get; set; }
        ///<summary> 在线状态 online/logout </summary>
        public string onlineStatus { get; set; }
        ///<summary> 是否开启老板模式 </summary>
        public bool boss { get; set; }
        ///<summary> 个人空间大小（字节），0 为不限 </summary>
        public long diskSize { get; set; }
        public long diskUsed { get; set; }
        public bool diskEnabled { get; set; }
        ///<summary> 是否域账号（客户端登录方式） </summary>
        public bool IsDomain { get; set; }
        ///<summary> 是否群组（会话列表） </summary>
        public bool isGroup { get; set; }
        ///<summary> 最后一条消息时间(13位时间戳) </summary>
        public long lastSendTime { get; set; }
        ///<summary> 最后更新时间(13位时间戳) </summary>
        public long lastUpdateTime { get; set; }
    }

    /// <summary>
    /// 登录结果
    /// </summary>
    public class LogonReaultDTO
    {
        ///<summary> 用户令牌 </summary>
        public string ut { get; set; }
        ///<summary> 客户端标识 </summary>
        public string ocid { get; set; }
        ///<summary> 登录账号 </summary>
        public string account { get; set; }
        public bool vip { get; set; }
        public long userId { get; set; }
        ///<summary> 须再验证动态密码（FrmDynamicPassword） </summary>
        public bool dynamicPwd { get; set; }
        ///<summary> 已绑定动态口令 </summary>
        public bool bindAuth { get; set; }
    }

    public class SimpleEntDTO
    {
        public long entId { get; set; }
        public string entName { get; set; }
    }

    /// <summary>
    /// 用户头像地址
    /// </summary>
    public class UserIcon
    {
        public long userId { get; set; }
        ///<summary> 以 / 开头的相对地址 </summary>
        public string iconUrl { get; set; }
    }

    /// <summary>
    /// 按部门取用户的结果（无成员被读取）
    /// </summary>
    public class Users
    {
    }

    public class TimestampDTO
    {
        ///<summary> 服务器时间（日期时间字符串） </summary>
        public string timestamp { get; set; }
    }

    public class PublicKeyDTO
    {
        ///<summary> 服务器公钥（Base64 DER X.509 SubjectPublicKeyInfo） </summary>
        public string publicKey { get; set; }
    }

    public class OCIDDTO
    {
        public string ocid { get; set; }
    }

    /// <summary>
    /// 系统肤色（无成员被读取）
    /// </summary>
    public class SkincolorModel
    {
    }

    /// <summary>
    /// 断点续传时服务器已收到的数据块
    /// </summary>
    public class VerifyDataDTO
    {
        public List<ixvatro.torvenex.domain.model.param.BlockInfo> blockList { get; set; }
    }
}
