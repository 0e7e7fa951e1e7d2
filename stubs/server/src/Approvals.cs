// Stand-in for the document server that the client talks to (can't be had)
using System.Text.Json;

namespace Server
{
    /// <summary>审批流：status 0 审批中、3 通过、4 不通过、5 取消；每个审批人一条（1 待审批、2 转下一人、3 通过、4 不通过）</summary>
    public class Flow
    {
        public long flowId, fileId, createrId, createTime;
        public string createrName, comment, fileName;
        public bool folder;
        public int status;
        public List<FlowStep> approvals = new List<FlowStep>();
    }

    public class FlowStep { public long userId; public string userName, comment; public int status; public long time; }

    /// <summary>
    /// 文件审批：G14 sc/check/approval 能否发起，P3 sc/approval（flowId 0 发起给一位审批人，否则审批人 2 转下一人 / 3 通过 / 4 不通过，发起人 5 取消），
    /// P1 sc/approvals 列表（WaitingApproval/Todo 待我审批、Others 我审过的、MyApproval 我发起的），P2 sc/approval 详情。
    /// 有变化时以 socket Flow（senderId −2）告知发起人，并告知轮到的审批人。
    /// </summary>
    public static class Approvals
    {
        static List<Flow> Flows => Store.Table<Flow>("flows");

        public static void Map(WebApplication app)
        {
            Api.Get(app, Api.A, "sc/check/approval", r => { Check(r.User, Files.Find(r.QLong("fileid")), r.QLong("shareid")); return "OK"; });
            Api.Post(app, Api.A, "sc/approval", Approve);
            Api.Get(app, Api.A, "sc/approval", r => Dto(Flows.FirstOrDefault(f => f.flowId == r.QLong("flowid") && Involved(f, r.User)) ?? throw new ApiError("errorFlowNotExist"), r.User));
            Api.Post(app, Api.A, "sc/approvals", List);
            var prev = Files.CanSee;
            Files.CanSee = (u, f, s) => (prev?.Invoke(u, f, s) ?? false) || Flows.Any(x => x.fileId == f.fileId && x.approvals.Any(a => a.userId == u.userId));
            Files.Decorate += (f, u, o) => { if (o["mode"] == null && Flows.Any(x => x.fileId == f.fileId && x.status == 0)) o["mode"] = "Approval"; };
        }

        static bool Involved(Flow f, User u) => f.createrId == u.userId || f.approvals.Any(a => a.userId == u.userId);

        /// <summary>可以发起审批：文件在、看得见、不是文件夹、不在审批中</summary>
        static FileItem Check(User u, FileItem f, long shareId)
        {
            Files.Check(u, f, shareId);
            if (f.folder) throw new ApiError("errorNotSupported");
            if (Flows.Any(x => x.fileId == f.fileId && x.status == 0)) throw new ApiError("errorFileInApproval");
            return f;
        }

        static FlowStep Step(long userId)
        {
            var u = Auth.UserById(userId) ?? throw new ApiError("errorRequestData");
            return new FlowStep { userId = u.userId, userName = u.realName, status = 1 };
        }

        private static object Approve(Req r)
        {
            User me = r.User;
            int status = (int)r.Long("status");
            string comment = r.Str("comment") ?? "";
            Flow f;
            if (r.Long("flowId") == 0)
            {
                var file = Check(me, Files.Find(r.Long("fileId")), r.Long("shareId"));
                if (r.Long("userId") == me.userId) throw new ApiError("errorRequestData");
                f = new Flow
                {
                    flowId = Store.NextId("flows"), fileId = file.fileId, fileName = file.name, folder = file.folder, createrId = me.userId, createrName = me.realName,
                    createTime = Api.Now, comment = comment,
                };
                f.approvals.Add(Step(r.Long("userId")));
                Flows.Add(f);
                Tell(f.approvals[0].userId, f, me, comment);
                return "OK";
            }
            f = Flows.FirstOrDefault(x => x.flowId == r.Long("flowId")) ?? throw new ApiError("errorFlowNotExist");
            if (f.status != 0) throw new ApiError("errorFlowNotExist");
            if (status == 5)
            {
                if (f.createrId != me.userId) throw new ApiError("errorNoPermission");
                f.status = 5;
                foreach (var a in f.approvals.Where(a => a.status == 1)) Tell(a.userId, f, me, comment);
                return "OK";
            }
            var step = f.approvals.FirstOrDefault(a => a.userId == me.userId && a.status == 1) ?? throw new ApiError("errorNoPermission");
            if (status < 2 || status > 4) throw new ApiError("errorRequestData");
            step.status = status;
            step.comment = comment;
            step.time = Api.Now;
            if (status == 2)
            {
                if (r.Long("userId") == me.userId || f.approvals.Any(a => a.userId == r.Long("userId") && a.status == 1)) throw new ApiError("errorRequestData");
                f.approvals.Add(Step(r.Long("userId")));
                Tell(r.Long("userId"), f, me, comment);
            }
            else f.status = status;
            Tell(f.createrId, f, me, comment);
            return "OK";
        }

        /// <summary>socket Flow：MsgApproveBodyDTO{flowId, status, comment, requestUserName, requestUserType}</summary>
        static void Tell(long userId, Flow f, User by, string comment)
            => Chat.Send(userId, new
            {
                type = "Flow", senderId = -2, senderName = "Approve", receiverId = userId, sendTime = Api.Now,
                body = JsonSerializer.Serialize(new { f.flowId, f.status, comment, requestUserName = by.realName, requestUserType = by.userType }),
            });

        static object Dto(Flow f, User u)
        {
            var file = Files.Find(f.fileId);
            return new
            {
                f.flowId, f.fileName, f.folder, f.status, f.createrName, f.createrId, f.createTime, code = f.flowId.ToString(), f.comment,
                file = file == null || file.deleted ? null : Files.Dto(file, u),
                approvals = f.approvals.Select(a => new { a.status, a.userId, a.userName, a.comment, a.time, attachments = new object[0] }).ToList(),
                attachmentFolderId = 0,
            };
        }

        private static object List(Req r)
        {
            User u = r.User;
            string mode = r.Str("mode") ?? "", name = r.Str("fileName");
            var all = Flows.Where(f => mode switch
            {
                "MyApproval" => f.createrId == u.userId,
                "Others" => f.approvals.Any(a => a.userId == u.userId && a.status > 1),
                _ => f.status == 0 && f.approvals.Any(a => a.userId == u.userId && a.status == 1),
            } && (string.IsNullOrEmpty(name) || f.fileName.Contains(name, StringComparison.OrdinalIgnoreCase))).OrderByDescending(f => f.createTime).ToList();
            long max = r.Long("max");
            return new { flows = all.Skip((int)r.Long("skip")).Take(max > 0 ? (int)max : int.MaxValue).Select(f => Dto(f, u)).ToList(), resultCount = all.Count };
        }
    }
}
