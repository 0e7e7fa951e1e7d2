using System.Collections.Generic;

namespace ixvatro.torvenex.domain.model.param {
    /// <summary>
    /// 群组参数类
    /// </summary>
    public class DiscussionGroupParam {
        /// <summary>
        /// 群组ID
        /// </summary>
        public long groupId { get; set; }
        /// <summary>
        /// 群名
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 群公告
        /// </summary>
        public string notice { get; set; }
        /// <summary>
        /// 要删除的成员ID集合
        /// </summary>
        public List<long> removeUserIds { get; set; }
        /// <summary>
        /// 成员集合
        /// </summary>
        public List<GroupMemberParam> users { get; set; }
    }
    /// <summary>
    /// 群成员参数类
    /// </summary>
    public class GroupMemberParam {
        /// <summary>
        /// 群成员ID
        /// </summary>
        public long memberId { get; set; }
        /// <summary>
        /// 用户ID
        /// </summary>
        public long userId { get; set; }
        /// <summary>
        /// 成员类型
        /// manager-管理员/member-普通成员
        /// </summary>
        public string type { get; set; }
    }
}
