// Stand-in for the document server that the client talks to (can't be had)
using System.Net;
using System.Text.Json.Nodes;

namespace Server
{
    /// <summary>外链：operation Preview | Download | Upload；status 0 启用、2 停用；expirationTime 0/-1 不过期</summary>
    public class LinkRow
    {
        public long linkId, fileId, createrId, createTime, expirationTime, downCount, viewCount;
        public int status;
        public string code, password, operation, createrName;
    }

    /// <summary>
    /// 外链（L1 建、L2 查、L3 改、L4/L5 取消），外链列表（sc/files mode Link），
    /// 以及客户端给出的分享页 W share.html?pc=|lc=码：链接有效且密码对时预览、下载该文件或向该文件夹上传。
    /// </summary>
    public static class Links
    {
        public static List<LinkRow> All => Store.Table<LinkRow>("links");

        public static void Map(WebApplication app)
        {
            Api.Post(app, Api.A, "sc/link", Create);
            Api.Get(app, Api.A, "sc/link", r => Dto(Mine(r, r.QLong("linkid"))));
            Api.Post(app, Api.A, "sc/change/link", Change);
            Api.Post(app, Api.A, "sc/remove/link", r => { All.Remove(Mine(r, r.QLong("linkid"))); return "OK"; });
            Api.Post(app, Api.A, "sc/remove/links", r =>
            {
                var ids = J.Longs(r.Arr("linkIds"));
                foreach (var id in ids) Mine(r, id);
                All.RemoveAll(l => ids.Contains(l.linkId));
                return "OK";
            });
            Files.Lists.Add((r, u) => r.Long("folderId") == 0 && r.Str("mode") == "Link"
                ? All.Where(l => l.createrId == u.userId).Select(l => Files.Find(l.fileId))
                    .Where(f => f != null && !f.deleted && f.space == Files.SpaceOf(r.Str("type")) && Files.Visible(u, f, 0)).Distinct() : null);
            Files.Decorate += (f, u, o) =>
            {
                var l = All.FirstOrDefault(x => x.fileId == f.fileId);
                if (l != null) o["linkDTO"] = JsonNode.Parse(System.Text.Json.JsonSerializer.Serialize(Dto(l)));
            };
            Api.Get(app, Api.W, "share.html", Page, anon: true);
            Api.Get(app, Api.W, "share/file", r => { var (l, f) = Open(r); if (l == null || f.folder) return Html("无效的链接"); return Serve(l, f, r.Q("inline") == "1"); }, anon: true);
            Api.Post(app, Api.W, "share/upload", ShareUpload, anon: true);
        }

        private static LinkRow Mine(Req r, long id)
        {
            var l = All.FirstOrDefault(x => x.linkId == id) ?? throw new ApiError("errorFileNotFound");
            if (l.createrId != r.User.userId) throw new ApiError("errorNoPermission");
            return l;
        }

        public static object Dto(LinkRow l) => new
        {
            l.linkId, linkCode = l.code, l.fileId, l.password, l.expirationTime, https = false, l.createrName, l.createTime,
            type = Files.Find(l.fileId)?.space, l.downCount, l.viewCount, l.operation, l.status,
        };

        /// <summary>L1：每个文件一条外链，已有则返回它</summary>
        private static object Create(Req r)
        {
            var f = Files.Check(r.User, Files.Find(r.Long("fileId")));
            var l = All.FirstOrDefault(x => x.fileId == f.fileId);
            if (l != null) return Dto(l);
            string op = r.Str("operation") ?? "Preview";
            if (op == "Upload" && !f.folder) throw new ApiError("errorRequestData");
            string code;
            do code = Guid.NewGuid().ToString("N").Substring(0, 10); while (All.Any(x => x.code == code));
            All.Add(l = new LinkRow
            {
                linkId = Store.NextId("links"), fileId = f.fileId, createrId = r.User.userId, createrName = r.User.realName, createTime = Api.Now,
                code = code, password = r.Str("password") ?? "", operation = op, expirationTime = -1,
            });
            return Dto(l);
        }

        /// <summary>L3：类型、启用、密码、有效期</summary>
        private static object Change(Req r)
        {
            var l = Mine(r, r.Long("linkId"));
            if (r.Str("operation") is string op && op.Length > 0)
            {
                if (op == "Upload" && Files.Find(l.fileId)?.folder != true) throw new ApiError("errorRequestData");
                l.operation = op;
            }
            string pwd = r.Str("password") ?? "";
            if (pwd.Length != 0 && pwd.Length != 6) throw new ApiError("errorRequestData");
            l.password = pwd;
            l.expirationTime = r.Long("expirationTime") is long t && t > 0 ? t : -1;
            l.status = (int)r.Long("status");
            return "OK";
        }

        #region 分享页

        static IResult Html(string body) => Results.Content("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>分享</title></head><body>" + body + "</body></html>", "text/html; charset=utf-8");

        static string E(string s) => WebUtility.HtmlEncode(s ?? "");

        /// <summary>链接码 pc/lc（或 code）与密码 pwd 都对、链接启用且未过期：(链接, 文件)；否则 (null, null)</summary>
        private static (LinkRow, FileItem) Open(Req r, bool checkPwd = true)
        {
            string code = r.Q("pc") ?? r.Q("lc") ?? r.Q("code");
            var l = All.FirstOrDefault(x => x.code == code);
            var f = l == null ? null : Files.Find(l.fileId);
            if (l == null || f == null || f.deleted || l.status != 0 || (l.expirationTime > 0 && l.expirationTime < Api.Now)) return (null, null);
            if (checkPwd && !string.IsNullOrEmpty(l.password) && r.Q("pwd") != l.password) return (null, f);
            return (l, f);
        }

        private static object Page(Req r)
        {
            var (l, f) = Open(r);
            if (f == null) return Html("<p>链接不存在或已失效</p>");
            string code = E(r.Q("pc") ?? r.Q("lc") ?? r.Q("code"));
            if (l == null)
                return Html($"<form method=\"get\"><input type=\"hidden\" name=\"code\" value=\"{code}\"><p>{(r.Q("pwd") == null ? "" : "密码错误。")}请输入访问密码：<input name=\"pwd\"> <button>确定</button></p></form>");
            string q = $"code={code}&amp;pwd={E(WebUtility.UrlEncode(r.Q("pwd") ?? ""))}";
            string body = $"<h3>{E(f.name)}</h3><p>{E(l.createrName)} 分享 · {(f.folder ? "文件夹" : f.size + " 字节")}</p>";
            if (l.operation == "Upload")
                body += $"<form method=\"post\" enctype=\"multipart/form-data\" action=\"share/upload?{q}\"><input type=\"file\" name=\"file\"> <button>上传</button></form>"
                    + "<ul>" + string.Concat(Files.Children(f).Select(x => "<li>" + E(x.name) + "</li>")) + "</ul>";
            else if (!f.folder)
            {
                body += $"<p><a href=\"share/file?{q}&amp;inline=1\">预览</a>";
                if (l.operation == "Download") body += $" · <a href=\"share/file?{q}\">下载</a>";
                body += "</p>";
            }
            l.viewCount++;
            Store.Save();
            return Html(body);
        }

        private static IResult Serve(LinkRow l, FileItem f, bool inline)
        {
            if (!inline && l.operation != "Download") return Html("<p>该链接不允许下载</p>");
            if (!inline) l.downCount++;
            Store.Save();
            byte[] bytes = f.content == null ? new byte[0] : File.ReadAllBytes(Path.Combine(Store.FilesDir, f.content));
            return inline ? Results.Bytes(bytes, Preview.MimeOf(f.name)) : Results.File(bytes, "application/octet-stream", f.name);
        }

        private static object ShareUpload(Req r)
        {
            var (l, f) = Open(r);
            if (l == null || l.operation != "Upload" || !f.folder || r.File == null) return Html("<p>无法上传</p>");
            var owner = Auth.UserById(l.createrId);
            string tmp = Path.Combine(Store.FilesDir, Guid.NewGuid().ToString("N") + ".up");
            using (var s = File.Create(tmp)) r.File.CopyTo(s);
            try { Files.NewFile(owner, f.space, f.fileId, Files.Unique(f.space, f.ownerId, f.fileId, Path.GetFileName(r.File.FileName)), tmp, Convert.ToHexString(System.Security.Cryptography.MD5.HashData(File.ReadAllBytes(tmp))).ToLowerInvariant()); }
            finally { File.Delete(tmp); }
            return Html("<p>已上传：" + E(r.File.FileName) + "</p>");
        }

        #endregion
    }
}
