// Stand-in for the document server that the client talks to (can't be had)
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Server
{
    /// <summary>
    /// 即时通讯：转发客户端从 /socket.io/ 发来的 Chat/GroupChat（收件人不在线时留待其下次连上），
    /// 聊天发文件（H1 sc/send/files 发云端文件，上传发本地文件由上传组调 FileSent）并推 DSFile/GSF，
    /// 收文件（H2 sc/accept/file 给收件人个人空间一份），系统消息推送（SysMsg），
    /// 共享/星标动态（RDynamic/SDynamic 推送，M4/M5 列表，M2 标记已读）。
    /// 推给客户端的都是 MsgContentDTO 本身：42["message",{type,body,senderId,...}]。
    /// </summary>
    public static class Chat
    {
        /// <summary>收件人不在线时暂存的推送</summary>
        public class Pending { public long userId; public string json; }

        /// <summary>聊天里发出的文件：谁发给谁（或哪个组），收件人是否已收</summary>
        public class SentFile { public long fileId; public long senderId; public long receiverId; public long groupId; public List<long> acceptedBy = new List<long>(); public List<long> copies = new List<long>(); }

        /// <summary>共享动态（SDynamic）与星标文件动态（RDynamic），按收件人存</summary>
        public class Dynamic
        {
            public long dynamicId, userId, fileId, updateTime, shareId;
            public string kind, name, type, mode, path, updateUserName, operation;
            public bool folder, read;
        }

        static List<Pending> Pendings => Store.Table<Pending>("pendingmsgs");
        static List<SentFile> SentFiles => Store.Table<SentFile>("chatfiles");
        static List<Dynamic> Dynamics => Store.Table<Dynamic>("dynamics");

        public static void Map(WebApplication app)
        {
            Socket.Received += OnMessage;
            Socket.Connected += u => Deliver(u.userId);
            // 讨论组的文件列表：F1 folderId = 组 id（type 为 ""/groupfile），组文件在 groupfile 空间、ownerId = 组
            Files.Lists.Add((r, u) => Login.Groups.Any(g => g.groupId == r.Long("folderId") && g.members.Any(m => m.userId == u.userId))
                && (string.IsNullOrEmpty(r.Str("type")) || r.Str("type").StartsWith("group")) ? Files.Children("groupfile", r.Long("folderId"), 0) : null);
            var prev = Files.CanSee;
            Files.CanSee = (u, f, s) => (prev?.Invoke(u, f, s) ?? false) || InGroupSpace(u, f);
            Api.Post(app, Api.A, "sc/send/files", SendFiles);
            Api.Post(app, Api.A, "sc/accept/file", Accept);
            Api.Post(app, Api.A, "sc/read/sharedynamic", r =>
            {
                foreach (var d in Dynamics.Where(d => d.userId == r.User.userId && d.fileId == r.QLong("fileid"))) d.read = true;
                return "OK";
            });
            Api.Post(app, Api.A, "sc/fetch/sharedynamic", r => List(r, "SDynamic"));
            Api.Post(app, Api.A, "sc/fetch/remindynamic", r => List(r, "RDynamic"));
            Api.Post(app, Api.U, "admin/sysmsg", PostSysMsg, anon: true);
        }

        /// <summary>组文件（及其下各级）对组员可见</summary>
        private static bool InGroupSpace(User u, FileItem f)
            => f.space == "groupfile" && Login.Groups.Any(g => g.groupId == f.ownerId && g.members.Any(m => m.userId == u.userId));

        /// <summary>推给用户；不在线则留到他下次连上</summary>
        public static void Send(long userId, object content)
        {
            if (Socket.IsOnline(userId)) Socket.Push(userId, "message", content);
            else Pendings.Add(new Pending { userId = userId, json = JsonSerializer.Serialize(content, Api.Json) });
        }

        private static void Deliver(long userId)
        {
            foreach (var p in Pendings.Where(p => p.userId == userId).ToList())
            {
                Socket.Push(userId, "message", JsonNode.Parse(p.json));
                Pendings.Remove(p);
            }
        }

        /// <summary>客户端帧 42["message",{type:"message",content:{MsgContentDTO}}]：单聊给 receiverId，群聊给组里除发送人外的成员</summary>
        private static void OnMessage(User from, string evt, JsonNode payload)
        {
            var c = J.Node(payload, "content") ?? payload;
            string type = J.Str(c, "type"), body = J.Str(c, "body");
            if (evt != "message" || string.IsNullOrEmpty(body)) return;
            long sendTime = J.Long(c, "sendTime") > 0 ? J.Long(c, "sendTime") : Api.Now;
            if (type == "Chat")
            {
                var to = Auth.UserById(J.Long(c, "receiverId"));
                if (to == null || to.entId != from.entId) return;
                Send(to.userId, new { msgId = Store.NextId("msgs"), type, body, senderId = from.userId, senderName = from.realName, receiverId = to.userId, receiverName = to.realName, sendTime });
            }
            else if (type == "GroupChat")
            {
                var g = Login.Groups.FirstOrDefault(x => x.groupId == J.Long(c, "groupId"));
                if (g == null || !g.members.Any(m => m.userId == from.userId)) return;
                long msgId = Store.NextId("msgs");
                foreach (var m in g.members.Where(m => m.userId != from.userId))
                    Send(m.userId, new { msgId, type, body, senderId = from.userId, senderName = from.realName, receiverId = m.userId, groupId = g.groupId, GroupName = g.name, sendTime });
            }
        }

        /// <summary>
        /// 聊天文件已到服务器（H1 的副本，或上传组收完一个 senderId>0 的上传）：记下并推 DSFile（单聊）/GSF（讨论组）。
        /// body 是 MsgFileBodyDTO 的 JSON 字符串。
        /// </summary>
        public static void FileSent(User sender, FileItem f, long receiverId, long groupId)
        {
            var g = groupId > 0 ? Login.Groups.FirstOrDefault(x => x.groupId == groupId) : null;
            SentFiles.Add(new SentFile { fileId = f.fileId, senderId = sender.userId, receiverId = g == null ? receiverId : 0, groupId = g?.groupId ?? 0 });
            string body = JsonSerializer.Serialize(new { fileDTO = new { f.fileId, f.name, f.size, type = f.space } });
            var to = g == null ? new List<long> { receiverId } : g.members.Select(m => m.userId).Where(id => id != sender.userId).ToList();
            long msgId = Store.NextId("msgs");
            foreach (long id in to)
                Send(id, new { msgId, type = g == null ? "DSFile" : "GSF", body, senderId = sender.userId, senderName = sender.realName, receiverId = id, groupId = g?.groupId ?? 0, GroupName = g?.name, sendTime = Api.Now });
        }

        /// <summary>
        /// 上传组用：聊天里发本地文件（上传参数 senderId>0）收完时，代替 Files.NewFile 建文件并推 DSFile/GSF。
        /// 单聊放发件人的 sendfile 空间，讨论组放组的 groupfile 空间（根目录，重名自动改名）。
        /// </summary>
        public static FileItem NewChatFile(User sender, string name, string sourcePath, string md5, long receiverId, long groupId)
        {
            var g = groupId > 0 ? Groups.Mine(groupId, sender) : null;
            if (g == null && Auth.UserById(receiverId)?.entId != sender.entId) throw new ApiError("errorRequestData");
            string space = g == null ? "sendfile" : "groupfile";
            long owner = g?.groupId ?? sender.userId;
            var f = Files.New(sender, space, owner, 0, Files.Unique(space, owner, 0, name), false);
            f.content = f.fileId + "_" + f.version;
            File.Copy(sourcePath, Path.Combine(Store.FilesDir, f.content), true);
            f.size = new FileInfo(sourcePath).Length;
            f.md5 = md5;
            FileSent(sender, f, receiverId, groupId);
            return f;
        }

        /// <summary>H1：把云端文件发到单聊（发件人的 sendfile 空间一份）或讨论组（组的 groupfile 空间一份）</summary>
        private static object SendFiles(Req r)
        {
            long groupId = r.Long("groupId"), receiverId = r.Long("receiverId");
            var g = groupId > 0 ? Groups.Mine(groupId, r.User) : null;
            var to = g == null ? Auth.UserById(receiverId) : null;
            if (g == null && (to == null || to.entId != r.User.entId)) throw new ApiError("errorRequestData");
            var files = new List<object>();
            foreach (long id in J.Longs(r.Arr("fileIds")))
            {
                var f = Files.Find(id);
                Files.Check(r.User, f);
                if (f.folder) throw new ApiError("errorFolder");
                var copy = Copy(f, g == null ? "sendfile" : "groupfile", g?.groupId ?? r.User.userId, r.User);
                FileSent(r.User, copy, receiverId, groupId);
                files.Add(new { copy.fileId, copy.name, type = copy.space, folder = false, copy.parentId, copy.version, copy.size, copy.md5 });
            }
            return new { type = "other", files };
        }

        /// <summary>H2：收件人接收单聊文件，得到自己个人空间根目录下的一份（已收过则仍给那一份）</summary>
        private static object Accept(Req r)
        {
            long fileId = r.Long("fileId");
            var s = SentFiles.LastOrDefault(x => x.fileId == fileId && (x.receiverId == r.User.userId
                || (x.groupId > 0 && Login.Groups.Any(g => g.groupId == x.groupId && g.members.Any(m => m.userId == r.User.userId)))));
            if (s == null) throw new ApiError("errorFileNotFound");
            var f = Files.Find(fileId);
            if (f == null || f.deleted) throw new ApiError("errorFileDeleted");
            var old = s.copies.Select(Files.Find).FirstOrDefault(x => x != null && !x.deleted && x.ownerId == r.User.userId && x.space == "onlinedisk");
            var copy = old ?? Copy(f, "onlinedisk", r.User.userId, r.User);
            if (old == null) { s.copies.Add(copy.fileId); s.acceptedBy.Add(r.User.userId); }
            return Files.Dto(copy, r.User);
        }

        /// <summary>文件的一份新拷贝（内容另存一份），放在 space/ownerId 的根目录，重名自动改名</summary>
        private static FileItem Copy(FileItem f, string space, long ownerId, User by)
            => Files.CopyTree(f, by, space, ownerId, 0, Files.Unique(space, ownerId, 0, f.name));

        /// <summary>记一条动态给 userId 并推送（kind：RDynamic 星标文件动态 / SDynamic 共享动态）</summary>
        public static void PushDynamic(long userId, string kind, FileItem f, User by, string operation, long shareId)
        {
            var d = new Dynamic
            {
                dynamicId = Store.NextId("dynamics"), userId = userId, kind = kind, fileId = f.fileId, name = f.name, type = f.space, folder = f.folder,
                path = Files.PathOf(f), updateUserName = by.realName, updateTime = Api.Now, operation = operation, shareId = shareId,
            };
            Dynamics.Add(d);
            Send(userId, new { type = kind, body = JsonSerializer.Serialize(DynamicDto(d)), senderId = by.userId, senderName = by.realName, receiverId = userId, sendTime = d.updateTime });
        }

        private static object DynamicDto(Dynamic d) => new { d.dynamicId, d.fileId, d.name, d.type, d.mode, d.folder, d.path, d.updateUserName, d.updateTime, d.operation, d.read, d.shareId };

        /// <summary>M4/M5：本人的动态，按 startTime/endTime/searchKey 筛，新的在前，skip/max 分页</summary>
        private static object List(Req r, string kind)
        {
            long start = r.Long("startTime"), end = r.Long("endTime"), max = r.Long("max");
            string key = r.Str("searchKey");
            var all = Dynamics.Where(d => d.userId == r.User.userId && d.kind == kind && d.updateTime >= start && (end <= 0 || d.updateTime <= end)
                && (string.IsNullOrEmpty(key) || (d.name ?? "").Contains(key, StringComparison.OrdinalIgnoreCase))).OrderByDescending(d => d.updateTime).ToList();
            return new { dynamics = all.Skip((int)r.Long("skip")).Take(max > 0 ? (int)max : int.MaxValue).Select(DynamicDto).ToList(), resultCount = all.Count };
        }

        /// <summary>
        /// 代管理台发系统消息（客户端不调）：{type:"enterprise"|"pelrafen", title, content, link, entId, userId(0 = 所有人)}。
        /// 存进 M1 的表；在线的收件人立刻收到 SysMsg 推送（记为已收，M1 不再重复给）。
        /// </summary>
        private static object PostSysMsg(Req r)
        {
            var m = new SysMsg
            {
                msgId = Store.NextId("sysmsgs"), type = r.Str("type") ?? "enterprise", userId = r.Long("userId"), title = r.Str("title"),
                content = r.Str("content"), link = r.Str("link") ?? "", sendTime = Api.Now,
                entId = r.Long("entId") > 0 ? r.Long("entId") : Login.Ents.FirstOrDefault()?.entId ?? 0,
            };
            if (string.IsNullOrEmpty(m.title)) throw new ApiError("errorRequestData");
            Store.Table<SysMsg>("sysmsgs").Add(m);
            string body = JsonSerializer.Serialize(new { m.type, m.title, m.content, m.link, m.sendTime, status = "0" });
            foreach (var u in Auth.Users.Where(u => (m.userId == 0 || u.userId == m.userId) && (m.type == "pelrafen" || u.entId == m.entId) && Socket.IsOnline(u.userId)))
            {
                Socket.Push(u.userId, "message", new { msgId = m.msgId, type = "SysMsg", body, senderId = 0, receiverId = u.userId, sendTime = m.sendTime });
                m.received.Add(u.userId);
            }
            return new { m.msgId };
        }
    }
}
