// Stand-in for the document server that the client talks to (can't be had)
using System.Text.Json.Nodes;

namespace Server
{
    /// <summary>一个文件（夹）分享给同事：每人一个权限（ShareOperationType：0 PREVIEW，1 EDIT，2 CAN_PREVIEW_DOWNLOAD_EDIT）</summary>
    public class ShareRow
    {
        public long shareId, fileId, createrId, createTime;
        public List<ShareUser> users = new List<ShareUser>();
    }

    public class ShareUser { public long userId; public int operation; }

    /// <summary>
    /// 分享给同事（S1 sc/share 查、S2 改、S3 sc/remove/shares 取消），"已发分享"列表（sc/files mode Share），
    /// "分享给我的"（Files.SharedToMe），收件人对分享项及其下各级的可见性与权限（mode SHARETOME、shareOperation、permissionDTO）。
    /// </summary>
    public static class Share
    {
        static readonly string[] Ops = { "PREVIEW", "EDIT", "CAN_PREVIEW_DOWNLOAD_EDIT" };
        public static List<ShareRow> All => Store.Table<ShareRow>("shares");

        public static void Map(WebApplication app)
        {
            Api.Get(app, Api.A, "sc/share", r => Dto(All.FirstOrDefault(s => s.fileId == r.QLong("fileid")), Files.Check(r.User, Files.Find(r.QLong("fileid")))));
            Api.Post(app, Api.A, "sc/share", Edit);
            Api.Post(app, Api.A, "sc/remove/shares", r =>
            {
                var ids = J.Longs(r.Arr("fileIds"));
                All.RemoveAll(s => ids.Contains(s.fileId) && s.createrId == r.User.userId);
                return "OK";
            });
            Files.SharedToMe = u => All.Where(s => s.users.Any(x => x.userId == u.userId)).Select(s => Files.Find(s.fileId)).Where(f => f != null);
            var prev = Files.CanSee;
            Files.CanSee = (u, f, s) => (prev?.Invoke(u, f, s) ?? false) || Of(u, f) != null;
            Files.Lists.Add((r, u) => r.Long("folderId") == 0 && r.Str("mode") == "Share"
                ? All.Where(s => s.createrId == u.userId && s.users.Count > 0).Select(s => Files.Find(s.fileId)).Where(f => f != null && !f.deleted) : null);
            Files.Decorate += (f, u, o) =>
            {
                var mine = All.FirstOrDefault(s => s.fileId == f.fileId && s.createrId == u.userId && s.users.Count > 0);
                if (mine != null) { o["mode"] = "SHARE"; o["shareId"] = mine.shareId; }
                if (Owns(u, f)) return;
                var (row, su) = Of(u, f) ?? default;
                if (row == null) return;
                bool edit = su.operation != 0;
                o["mode"] = "SHARETOME";
                o["shareId"] = row.shareId;
                o["shareOperation"] = Ops[Math.Clamp(su.operation, 0, 2)];
                o["permissionDTO"] = new JsonObject
                {
                    ["read"] = true, ["download"] = edit, ["local"] = edit, ["write"] = edit, ["upload"] = edit && f.folder,
                    ["createFolder"] = edit && f.folder, ["delete"] = edit, ["share"] = false, ["manage"] = false,
                };
            };
        }

        /// <summary>用户经哪一个分享（该项或其上级的）看到该项：(分享, 他的那一条)；没有则 null</summary>
        public static (ShareRow, ShareUser)? Of(User u, FileItem f)
        {
            foreach (var x in Files.Ancestors(f).Append(f).Reverse())
                foreach (var s in All.Where(s => s.fileId == x.fileId))
                    if (s.users.FirstOrDefault(su => su.userId == u.userId) is ShareUser su) return (s, su);
            return null;
        }

        /// <summary>该项在用户自己的空间里（个人空间本人、企业空间同企业）</summary>
        public static bool Owns(User u, FileItem f) => f.space == Files.Ent ? f.ownerId == u.entId : f.ownerId == u.userId;

        /// <summary>ShareDTO（createrName 在客户端是 long，不发）</summary>
        private static object Dto(ShareRow s, FileItem f) => new
        {
            shareId = s?.shareId ?? 0, fileId = f.fileId, folder = f.folder, expirationTime = -1, createrId = s?.createrId ?? 0,
            users = (s?.users ?? new List<ShareUser>()).Select(x => (x, u: Auth.UserById(x.userId))).Where(p => p.u != null).Select(p => new
            {
                userId = p.u.userId, name = p.u.realName, userName = p.u.userName, jobTitle = p.u.jobTitle,
                deptName = Store.Table<Dept>("departments").FirstOrDefault(d => d.deptId == p.u.deptId)?.name, operation = Ops[Math.Clamp(p.x.operation, 0, 2)],
            }).ToList(),
        };

        /// <summary>S2：users 加入或改权限，removeUserIds 移除；新收件人收到 SDynamic</summary>
        private static object Edit(Req r)
        {
            var f = Files.Check(r.User, Files.Find(r.Long("fileId")));
            if (!Owns(r.User, f)) throw new ApiError("errorNoPermission");
            var s = All.FirstOrDefault(x => x.fileId == f.fileId);
            if (s == null) All.Add(s = new ShareRow { shareId = Store.NextId("shares"), fileId = f.fileId, createrId = r.User.userId, createTime = Api.Now });
            var removed = J.Longs(r.Arr("removeUserIds"));
            s.users.RemoveAll(x => removed.Contains(x.userId));
            foreach (var n in r.Arr("users"))
            {
                long uid = J.Long(n, "userId");
                if (uid == r.User.userId || Auth.UserById(uid) == null) continue;
                string op = J.Str(n, "operation");
                int opi = Array.IndexOf(Ops, op) >= 0 ? Array.IndexOf(Ops, op) : (int)J.Long(op);
                var old = s.users.FirstOrDefault(x => x.userId == uid);
                if (old != null) { old.operation = opi; continue; }
                s.users.Add(new ShareUser { userId = uid, operation = opi });
                Chat.PushDynamic(uid, "SDynamic", f, r.User, "share", s.shareId);
            }
            if (s.users.Count == 0) All.Remove(s);
            return Dto(s, f);
        }
    }
}
