// Stand-in for the document server that the client talks to (can't be had)
using System.Text.Json.Nodes;

namespace Server
{
    /// <summary>企业的标签库中的一个标签</summary>
    public class Label { public long labelId, entId, createrId; public string name; }

    /// <summary>文件所贴的标签（至多 3 个）</summary>
    public class FileLabels { public long fileId; public List<long> labelIds = new List<long>(); }

    /// <summary>用户给文件加的星标</summary>
    public class Remind { public long userId, fileId, time; }

    /// <summary>
    /// 标签（T1 sc/labels 标签库、T2 sc/file/label 设文件的标签（新名字入库）、T3 sc/remove/labels 删库中标签）
    /// 与星标（K1 sc/reminds、K2 sc/remove/reminds，星标列表 sc/files mode Remind）；每个 FileNewDTO 带 labels、remind。
    /// </summary>
    public static class Tags
    {
        static List<Label> Labels => Store.Table<Label>("labels");
        static List<FileLabels> OnFiles => Store.Table<FileLabels>("filelabels");
        static List<Remind> Reminds => Store.Table<Remind>("reminds");

        public static void Map(WebApplication app)
        {
            Api.Get(app, Api.A, "sc/labels", r => new { labels = Labels.Where(l => l.entId == r.User.entId).Select(Dto).ToList() });
            Api.Post(app, Api.A, "sc/file/label", SetLabels);
            Api.Post(app, Api.A, "sc/remove/labels", r =>
            {
                var ids = r.Arr("labels").Select(n => J.Long(n, "labelId")).ToList();
                var del = Labels.Where(l => ids.Contains(l.labelId) && l.entId == r.User.entId).ToList();
                if (del.Any(l => l.createrId != r.User.userId)) throw new ApiError("errorNoPermission");
                foreach (var l in del) { Labels.Remove(l); foreach (var fl in OnFiles) fl.labelIds.Remove(l.labelId); }
                return "OK";
            });
            Api.Post(app, Api.A, "sc/reminds", r =>
            {
                foreach (long id in J.Longs(r.Arr("fileIds")))
                    if (!Reminds.Any(x => x.userId == r.User.userId && x.fileId == Files.Check(r.User, Files.Find(id)).fileId))
                        Reminds.Add(new Remind { userId = r.User.userId, fileId = id, time = Api.Now });
                return "OK";
            });
            Api.Post(app, Api.A, "sc/remove/reminds", r =>
            {
                var ids = J.Longs(r.Arr("fileIds"));
                Reminds.RemoveAll(x => x.userId == r.User.userId && ids.Contains(x.fileId));
                return "OK";
            });
            Files.Lists.Add((r, u) => r.Long("folderId") == 0 && r.Str("mode") == "Remind"
                ? Reminds.Where(x => x.userId == u.userId).OrderByDescending(x => x.time).Select(x => Files.Find(x.fileId)).Where(f => f != null && !f.deleted && Files.Visible(u, f, 0)) : null);
            Files.HasLabel = (f, id) => OnFiles.Any(x => x.fileId == f.fileId && x.labelIds.Contains(id));
            Files.Decorate += (f, u, o) =>
            {
                var ids = OnFiles.FirstOrDefault(x => x.fileId == f.fileId)?.labelIds ?? new List<long>();
                o["labels"] = JsonNode.Parse(System.Text.Json.JsonSerializer.Serialize(ids.Select(id => Labels.FirstOrDefault(l => l.labelId == id)).Where(l => l != null).Select(Dto).ToList()));
                o["remind"] = Reminds.Any(x => x.userId == u.userId && x.fileId == f.fileId);
            };
        }

        static object Dto(Label l) => new { l.labelId, l.name, l.createrId };

        /// <summary>T2：文件的标签换成所给的（labelId 0 的按名字取库中的或新建），至多 3 个，名字至多 14 字节</summary>
        private static object SetLabels(Req r)
        {
            var f = Files.Check(r.User, Files.Find(r.Long("fileId")));
            if (r.Arr("labels").Count > 3) throw new ApiError("errorFileLabelOver");
            var ids = new List<long>();
            foreach (var n in r.Arr("labels"))
            {
                long id = J.Long(n, "labelId");
                string name = (J.Str(n, "name") ?? "").Trim();
                var l = Labels.FirstOrDefault(x => x.entId == r.User.entId && (id != 0 ? x.labelId == id : x.name == name));
                if (l == null)
                {
                    if (name.Length == 0 || name.Sum(c => c < 128 ? 1 : 2) > 14) throw new ApiError("errorRequestData");
                    Labels.Add(l = new Label { labelId = Store.NextId("labels"), entId = r.User.entId, createrId = r.User.userId, name = name });
                }
                if (!ids.Contains(l.labelId)) ids.Add(l.labelId);
            }
            var fl = OnFiles.FirstOrDefault(x => x.fileId == f.fileId);
            if (fl == null) OnFiles.Add(fl = new FileLabels { fileId = f.fileId });
            fl.labelIds = ids;
            return "OK";
        }
    }
}
