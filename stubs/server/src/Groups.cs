// Stand-in for the document server that the client talks to (can't be had)
namespace Server
{
    /// <summary>
    /// 讨论组的维护：C6 sc/group（新建/改名公告/加人/移人），C7 sc/remove/group（群主解散），
    /// C8 sc/remove/groupmember（成员退出或被群主移出）。组表与 C4/C5 共用（Login.Groups）。
    /// 被加入的成员收到 GAM 推送（客户端据此重新取讨论组列表）。
    /// </summary>
    public static class Groups
    {
        public static void Map(WebApplication app)
        {
            Api.Post(app, Api.A, "sc/group", Edit);
            Api.Post(app, Api.A, "sc/remove/group", r =>
            {
                var g = Mine(r.QLong("groupid"), r.User);
                if (!IsManager(g, r.User.userId)) throw new ApiError("errorNoPermission");
                Dissolve(g);
                return "OK";
            });
            Api.Post(app, Api.A, "sc/remove/groupmember", r =>
            {
                var g = Mine(r.QLong("groupid"), r.User);
                long userId = r.QLong("userid");
                if (userId != r.User.userId && !IsManager(g, r.User.userId)) throw new ApiError("errorNoPermission");
                g.members.RemoveAll(m => m.userId == userId);
                if (g.members.Count == 0) Dissolve(g);
                else if (!g.members.Any(m => m.type == "manager")) g.members[0].type = "manager";
                return "OK";
            });
        }

        /// <summary>当前用户所在的组，否则 errorNoPermission</summary>
        public static Group Mine(long groupId, User u)
        {
            var g = Login.Groups.FirstOrDefault(x => x.groupId == groupId);
            if (g == null || !g.members.Any(m => m.userId == u.userId)) throw new ApiError("errorNoPermission");
            return g;
        }

        public static bool IsManager(Group g, long userId) => g.members.Any(m => m.userId == userId && m.type == "manager");

        /// <summary>C6：groupId 为 0 时新建（建者为管理员），否则改名/公告、加 users、移 removeUserIds</summary>
        private static object Edit(Req r)
        {
            long groupId = r.Long("groupId");
            string name = r.Str("name")?.Trim(), notice = r.Str("notice");
            var added = new List<long>();
            Group g;
            if (groupId <= 0)
            {
                if (string.IsNullOrEmpty(name)) throw new ApiError("errorRequestData");
                // 组 id 与文件同一计数：F1 以 folderId = 组 id 取组文件，不能与某文件夹同号
                g = new Group { groupId = Store.NextId("files"), name = name, notice = notice ?? "", createrId = r.User.userId, createTime = Api.Now };
                g.members.Add(new GroupMember { memberId = Store.NextId("groupmembers"), userId = r.User.userId, type = "manager" });
                Login.Groups.Add(g);
            }
            else
            {
                g = Mine(groupId, r.User);
                bool manager = IsManager(g, r.User.userId);
                if ((!string.IsNullOrEmpty(name) && name != g.name) || (notice != null && notice != g.notice))
                {
                    if (!manager) throw new ApiError("errorNoPermission");
                    if (!string.IsNullOrEmpty(name)) g.name = name;
                    if (notice != null) g.notice = notice;
                }
                var remove = J.Longs(r.Arr("removeUserIds")).Where(id => id != r.User.userId).ToList();
                if (remove.Count > 0 && !manager) throw new ApiError("errorNoPermission");
                g.members.RemoveAll(m => remove.Contains(m.userId));
            }
            foreach (var n in r.Arr("users"))
            {
                var u = Auth.UserById(J.Long(n, "userId"));
                if (u == null || u.entId != r.User.entId || g.members.Any(m => m.userId == u.userId)) continue;
                g.members.Add(new GroupMember { memberId = Store.NextId("groupmembers"), userId = u.userId, type = "member" });
                added.Add(u.userId);
            }
            foreach (long id in added)
                Chat.Send(id, new { type = "GAM", groupId = g.groupId, GroupName = g.name, senderId = r.User.userId, senderName = r.User.realName, receiverId = id, sendTime = Api.Now });
            return new { g.groupId, g.name, g.notice, g.createrId, g.createTime, memberType = g.members.First(m => m.userId == r.User.userId).type };
        }

        /// <summary>解散：删组，组里的文件一并移出（files 表中 groupfile 空间、ownerId = 组）</summary>
        private static void Dissolve(Group g)
        {
            Login.Groups.Remove(g);
            Store.Table<FileItem>("files").RemoveAll(f => f.space == "groupfile" && f.ownerId == g.groupId);
        }
    }
}
