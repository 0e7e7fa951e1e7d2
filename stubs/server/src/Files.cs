// Stand-in for the document server that the client talks to (can't be had)
using System.Text.Json.Nodes;

namespace Server
{
    /// <summary>文件的一个历史版本</summary>
    public class FileVersion
    {
        public long version;
        public long size;
        public string md5;
        /// <summary>Store.FilesDir 下保存该版本内容的文件名</summary>
        public string content;
        public long updateTime;
        public long updateUserId;
        public string updateUserName;
    }

    /// <summary>文件或文件夹（各空间共用一张表 files）</summary>
    public class FileItem
    {
        public long fileId;
        public string name;
        /// <summary>上级文件夹，0 = 空间根</summary>
        public long parentId;
        public bool folder;
        /// <summary>空间：sharedisk（企业，ownerId = entId）、onlinedisk（个人，ownerId = userId）、groupfile（ownerId = groupId）等</summary>
        public string space;
        public long ownerId;
        public long entId;
        public long size;
        public string md5;
        /// <summary>Store.FilesDir 下当前内容的文件名；文件夹或空文件为 null</summary>
        public string content;
        public long version = 1;
        public List<FileVersion> histories = new List<FileVersion>();
        public long createTime;
        public long updateTime;
        public long createrId;
        public string createrName;
        public long updateUserId;
        public string updateUserName;
        public string remark;
        public bool sysFolder;
        /// <summary>部门文件夹所属部门</summary>
        public long deptId;
        /// <summary>在回收站中（连同子树）</summary>
        public bool deleted;
        /// <summary>随哪一行进的回收站（回收站显示 deletedWith == fileId 的行）</summary>
        public long deletedWith;
        public long deleteTime;
        public long deletedBy;
        public int convStatus;
    }

    /// <summary>
    /// 文件空间：列表、检索、属性、上级、新建文件夹、改名、移动、复制、删除到回收站、粉碎、转存、恢复历史版本
    /// （F1–F8，G1–G7，G9，G10）。企业空间的根下是各部门的文件夹。
    /// </summary>
    public static class Files
    {
        public const string Ent = "sharedisk", Personal = "onlinedisk";
        public static List<FileItem> All => Store.Table<FileItem>("files");

        /// <summary>给返回的每个 FileNewDTO 补充别组的信息（链接、锁、标签、星标、分享）</summary>
        public static event Action<FileItem, User, JsonObject> Decorate;
        /// <summary>别组的列表（分享、星标、链接、讨论组文件…）：不是自己的请求返回 null</summary>
        public static readonly List<Func<Req, User, IEnumerable<FileItem>>> Lists = new List<Func<Req, User, IEnumerable<FileItem>>>();
        /// <summary>分享给我的（mode ShareToMe 的根）</summary>
        public static Func<User, IEnumerable<FileItem>> SharedToMe;
        /// <summary>别人空间里的项是否对用户可见（分享、讨论组）</summary>
        public static Func<User, FileItem, long, bool> CanSee;
        /// <summary>F1 labelId 过滤</summary>
        public static Func<FileItem, long, bool> HasLabel;

        public static void Map(WebApplication app)
        {
            Tasks.Map(app);
            Recycle.Map(app);
            Api.Post(app, Api.A, "sc/files", List);
            Api.Get(app, Api.A, "sc/file", r => Dto(Get(r), r.User));
            Api.Get(app, Api.A, "sc/file/info", r => Dto(Get(r), r.User, true));
            Api.Get(app, Api.A, "sc/file/parents", r => Page(Ancestors(Get(r)), r.User, 0, 0));
            Api.Get(app, Api.A, "sc/folders", r =>
            {
                long id = Id(r.QLong("fileid"));
                var items = id == 0 ? Children(SpaceOf(r.Q("type")), OwnerOf(SpaceOf(r.Q("type")), r.User), 0) : Children(Get(r));
                return Page(items.Where(f => f.folder), r.User, 0, 0);
            });
            Api.Post(app, Api.A, "sc/folders", NewFolder);
            Api.Post(app, Api.A, "sc/change/file/info", Change);
            Api.Post(app, Api.A, "sc/move/files", r => Tasks.Start(r, () => Move(r)));
            Api.Post(app, Api.A, "sc/copy/files", r => Tasks.Start(r, () => Copy(r)));
            Api.Post(app, Api.A, "sc/remove/files", r => Tasks.Start(r, () =>
            {
                var files = Targets(r);
                foreach (var f in files) Transfer.NotLocked(f, r.User);
                foreach (var f in files) ToRecycle(f, r.User);
                return null;
            }));
            Api.Post(app, Api.U, "os/file/shredder", r => Tasks.Start(r, () => { foreach (var f in Targets(r)) { NotSys(f); Transfer.NotLocked(f, r.User); Purge(f); } return null; }));
            Api.Post(app, Api.A, "sc/save/file", SaveTo);
            Api.Post(app, Api.A, "sc/file/history", RestoreVersion);
        }

        #region 查找、路径、权限

        public static FileItem Find(long id) => id <= 0 ? null : All.FirstOrDefault(f => f.fileId == id);

        /// <summary>客户端以 -100 表示空间的根（MyConstants.rootFolderId）；存储里根为 0</summary>
        public const long ClientRoot = -100;
        public static long Id(long id) => id < 0 ? 0 : id;

        /// <summary>客户端的空间类型：空串按企业（与客户端 ToFileEntryType 一致）</summary>
        public static string SpaceOf(string type) => string.IsNullOrEmpty(type) ? Ent : type;

        /// <summary>用户在该空间的根所属：企业空间为企业（先建好部门文件夹），其它为用户自己</summary>
        public static long OwnerOf(string space, User u)
        {
            if (space != Ent) return u.userId;
            DeptFolders(u.entId);
            return u.entId;
        }

        public static IEnumerable<FileItem> Children(string space, long ownerId, long parentId)
            => All.Where(f => !f.deleted && f.parentId == parentId && (parentId != 0 || (f.space == space && f.ownerId == ownerId)));

        public static IEnumerable<FileItem> Children(FileItem p) => p == null ? Enumerable.Empty<FileItem>() : Children(p.space, p.ownerId, p.fileId);

        /// <summary>子树（含自身，含已删的）</summary>
        public static List<FileItem> Subtree(FileItem root)
        {
            var list = new List<FileItem> { root };
            for (int i = 0; i < list.Count; i++)
                if (list[i].folder) list.AddRange(All.Where(f => f.parentId == list[i].fileId));
            return list;
        }

        /// <summary>从根到上级文件夹（不含自身）</summary>
        public static List<FileItem> Ancestors(FileItem f)
        {
            var list = new List<FileItem>();
            for (var p = Find(f.parentId); p != null && list.Count < 100; p = Find(p.parentId)) list.Insert(0, p);
            return list;
        }

        public static string PathOf(FileItem f) => string.Concat(Ancestors(f).Append(f).Select(x => "/" + x.name));

        public static string FullPathOf(FileItem f) => string.Concat(Ancestors(f).Append(f).Select(x => "/" + x.fileId));

        public static bool Visible(User u, FileItem f, long shareId)
            => (f.space == Ent ? f.ownerId == u.entId : f.ownerId == u.userId) || (CanSee?.Invoke(u, f, shareId) ?? false);

        /// <summary>取一项并查它还在、看得见</summary>
        public static FileItem Check(User u, FileItem f, long shareId = 0)
        {
            if (f == null || f.deleted) throw new ApiError("errorFileDeleted");
            if (!Visible(u, f, shareId)) throw new ApiError("errorNoPermission");
            return f;
        }

        private static FileItem Get(Req r) => Check(r.User, Find(r.QLong("fileid")), r.QLong("shareid"));

        private static void NotSys(FileItem f)
        {
            if (f.sysFolder) throw new ApiError("errorEditSysFolder");
        }

        /// <summary>同一文件夹下已有同名（不分大小写）的项</summary>
        public static FileItem Same(string space, long ownerId, long parentId, string name, FileItem self = null)
            => Children(space, ownerId, parentId).FirstOrDefault(x => x != self && string.Equals(x.name, name, StringComparison.OrdinalIgnoreCase));

        public static void NoSame(string space, long ownerId, long parentId, string name, FileItem self = null)
        {
            var same = Same(space, ownerId, parentId, name, self);
            if (same != null) throw new ApiError(same.folder ? "errorSameFolder" : "errorSameFile");
        }

        /// <summary>不重名的名字：a.txt → a(1).txt</summary>
        public static string Unique(string space, long ownerId, long parentId, string name)
        {
            string ext = name.Contains('.') && name.LastIndexOf('.') > 0 ? name.Substring(name.LastIndexOf('.')) : "";
            string stem = name.Substring(0, name.Length - ext.Length);
            string n = name;
            for (int i = 1; Same(space, ownerId, parentId, n) != null; i++) n = stem + "(" + i + ")" + ext;
            return n;
        }

        private static string ValidName(string name)
        {
            name = (name ?? "").Trim();
            if (name.Length == 0 || name.IndexOfAny("\\/:*?\"<>|".ToCharArray()) >= 0) throw new ApiError("errorRequestData");
            if (name.Length > 200) throw new ApiError("errorFileNameTooLong");
            return name;
        }

        /// <summary>企业空间根下各部门的文件夹（子部门的在上级部门的文件夹里）</summary>
        private static void DeptFolders(long entId)
        {
            var depts = Store.Table<Dept>("departments").Where(d => d.entId == entId).ToList();
            bool added = false;
            for (int pass = 0; pass < 10; pass++)
                foreach (var d in depts.Where(d => Find(d.folderId) == null))
                {
                    long parent = 0;
                    if (d.parentId != 0)
                    {
                        var pd = depts.FirstOrDefault(x => x.deptId == d.parentId);
                        if (pd != null && Find(pd.folderId) == null) continue;
                        parent = pd?.folderId ?? 0;
                    }
                    var f = New(null, Ent, entId, parent, d.name, true);
                    f.sysFolder = true;
                    f.deptId = d.deptId;
                    f.createrName = f.updateUserName = Store.Table<Ent>("enterprises").FirstOrDefault(e => e.entId == entId)?.entName;
                    d.folderId = f.fileId;
                    added = true;
                }
            if (added) Store.Save();
        }

        #endregion

        #region FileNewDTO / FilesDTO

        public static JsonObject Dto(FileItem f, User u, bool full = false)
        {
            // 文件夹的大小是其中全部文件之和（客户端下载时跳过大小为 0 的文件夹）；回收站里的文件夹连同与它一起删掉的
            var tree = f.folder ? Subtree(f).Where(x => x != f && (f.deleted || !x.deleted)).ToList() : new List<FileItem>();
            var sub = full && f.folder ? tree.Where(x => !x.deleted).ToList() : Children(f).ToList();
            bool sys = f.sysFolder;
            long size = f.folder ? tree.Sum(x => x.size) : f.size;
            var o = new JsonObject
            {
                ["fileId"] = f.fileId, ["name"] = f.name, ["fileName"] = f.name, ["type"] = f.space, ["fileType"] = f.space,
                ["size"] = size, ["fileSize"] = size,
                ["parentId"] = f.parentId == 0 ? ClientRoot : f.parentId, ["entId"] = f.entId, ["userId"] = f.space == Ent ? 0 : f.ownerId,
                ["folder"] = f.folder, ["sysFolder"] = sys, ["version"] = f.version, ["md5"] = f.md5,
                ["path"] = PathOf(f), ["fullPath"] = FullPathOf(f),
                ["createTime"] = f.createTime, ["updateTime"] = f.updateTime, ["createrName"] = f.createrName, ["updateUserName"] = f.updateUserName,
                ["remark"] = f.remark, ["convStatus"] = f.convStatus,
                ["fileCount"] = sub.Count(x => !x.folder), ["folderCount"] = sub.Count(x => x.folder),
                ["permissionDTO"] = new JsonObject
                {
                    ["read"] = true, ["write"] = !sys, ["delete"] = !sys, ["upload"] = true, ["download"] = true, ["share"] = true,
                    ["local"] = true, ["createFolder"] = true, ["manage"] = !sys,
                },
            };
            if (f.deleted) { o["updateTime"] = f.deleteTime; o["updateUserName"] = Auth.UserById(f.deletedBy)?.realName; }
            if (full)
            {
                var h = new JsonArray();
                foreach (var v in f.histories.OrderByDescending(v => v.version))
                    h.Add(new JsonObject
                    {
                        ["fileId"] = f.fileId, ["version"] = v.version, ["name"] = f.name, ["path"] = PathOf(f), ["parentId"] = f.parentId.ToString(), ["entId"] = f.entId,
                        ["size"] = v.size, ["md5"] = v.md5, ["updateTime"] = v.updateTime, ["updateUserName"] = v.updateUserName,
                    });
                o["histories"] = h;
            }
            Decorate?.Invoke(f, u, o);
            return o;
        }

        /// <summary>FilesDTO：文件夹在前；resultCount 为总数；skip/max 取一页（max 0 = 全部）</summary>
        public static object Page(IEnumerable<FileItem> items, User u, int skip, int max)
        {
            var list = items.ToList();
            var page = list.Skip(Math.Max(skip, 0)).Take(max > 0 ? max : int.MaxValue).Select(f => Dto(f, u)).ToList();
            return new { files = page, folders = new List<object>(), resultCount = list.Count };
        }

        #endregion

        #region F1/F2 列表与检索

        private static object List(Req r)
        {
            User u = r.User;
            string space = SpaceOf(r.Str("type")), mode = r.Str("mode") ?? "", key = r.Str("searchKey");
            long folderId = Id(r.Long("folderId")), shareId = r.Long("shareId"), labelId = r.Long("labelId");
            IEnumerable<FileItem> items = null;
            foreach (var list in Lists)
                if ((items = list(r, u)) != null) break;
            if (items != null) { }
            else if (folderId != 0)
                items = Children(Check(u, Find(folderId), shareId));
            else if (mode.Equals("ShareToMe", StringComparison.OrdinalIgnoreCase))
                items = (SharedToMe?.Invoke(u) ?? Enumerable.Empty<FileItem>()).Where(f => !f.deleted);
            else if (!string.IsNullOrEmpty(key))
            {
                long owner = OwnerOf(space, u);
                items = All.Where(f => !f.deleted && f.space == space && f.ownerId == owner);
            }
            else
                items = Children(space, OwnerOf(space, u), 0);
            if (!string.IsNullOrEmpty(key)) items = items.Where(f => f.name.Contains(key, StringComparison.OrdinalIgnoreCase));
            if ("Name".Equals(r.Str("docType")) || mode == "Folders") items = items.Where(f => f.folder);
            if (labelId != 0) items = items.Where(f => HasLabel?.Invoke(f, labelId) ?? false);
            return Page(Sort(items, J.Str(J.Node(r.Data, "order"), "orderBy"), J.Bool(J.Node(r.Data, "order"), "descending")), u, (int)r.Long("skip"), (int)r.Long("max"));
        }

        /// <summary>文件夹在前，再按 name | size | updateTime</summary>
        public static IEnumerable<FileItem> Sort(IEnumerable<FileItem> items, string orderBy, bool desc)
        {
            Func<FileItem, object> key = orderBy == "size" ? f => f.size : orderBy == "updateTime" ? f => f.updateTime : f => f.name;
            var byFolder = items.OrderBy(f => f.folder ? 0 : 1);
            IComparer<object> cmp = Comparer<object>.Create((a, b) => a is string sa ? StringComparer.CurrentCultureIgnoreCase.Compare(sa, (string)b) : Comparer<object>.Default.Compare(a, b));
            return (desc ? byFolder.ThenByDescending(key, cmp) : byFolder.ThenBy(key, cmp)).ThenBy(f => f.fileId);
        }

        #endregion

        #region 新建、改名

        /// <summary>新的一项（不查重名）；content 由调用者放</summary>
        public static FileItem New(User u, string space, long ownerId, long parentId, string name, bool folder)
        {
            var p = Find(parentId);
            var f = new FileItem
            {
                fileId = Store.NextId("files"), name = name, parentId = parentId, folder = folder,
                space = p?.space ?? space, ownerId = p?.ownerId ?? ownerId, entId = u?.entId ?? p?.entId ?? ownerId,
                createTime = Api.Now, updateTime = Api.Now, createrId = u?.userId ?? 0, createrName = u?.realName, updateUserId = u?.userId ?? 0, updateUserName = u?.realName,
            };
            All.Add(f);
            return f;
        }

        /// <summary>上级（0 = type 空间的根）：还在、看得见</summary>
        private static (string space, long owner) Parent(User u, string type, long parentId, long shareId)
        {
            parentId = Id(parentId);
            if (parentId == 0) { string s = SpaceOf(type); return (s, OwnerOf(s, u)); }
            var p = Find(parentId);
            if (p == null || p.deleted || !p.folder) throw new ApiError("errorParentDeleted");
            Check(u, p, shareId);
            return (p.space, p.ownerId);
        }

        private static object NewFolder(Req r)
        {
            string name = ValidName(r.Str("name"));
            long parentId = Id(r.Long("parentId"));
            var (space, owner) = Parent(r.User, r.Str("type"), parentId, r.Long("shareId"));
            if (r.Bool("autoRename")) name = Unique(space, owner, parentId, name);
            else NoSame(space, owner, parentId, name);
            return Dto(New(r.User, space, owner, parentId, name, true), r.User);
        }

        /// <summary>上传得到的新文件（供传输组）：sourcePath 的内容拷入存储；同名 errorSameFile</summary>
        public static FileItem NewFile(User u, string type, long parentId, string name, string sourcePath, string md5, long shareId = 0)
        {
            name = ValidName(name);
            parentId = Id(parentId);
            var (space, owner) = Parent(u, type, parentId, shareId);
            NoSame(space, owner, parentId, name);
            var f = New(u, space, owner, parentId, name, false);
            SetContent(f, sourcePath, md5);
            return f;
        }

        /// <summary>新版本（供传输组）：当前版本进 histories</summary>
        public static void NewVersion(FileItem f, User u, string sourcePath, string md5)
        {
            f.histories.Add(new FileVersion { version = f.version, size = f.size, md5 = f.md5, content = f.content, updateTime = f.updateTime, updateUserId = f.updateUserId, updateUserName = f.updateUserName });
            f.version = f.histories.Max(v => v.version) + 1;
            f.updateTime = Api.Now;
            f.updateUserId = u.userId;
            f.updateUserName = u.realName;
            SetContent(f, sourcePath, md5);
        }

        private static void SetContent(FileItem f, string sourcePath, string md5)
        {
            f.content = sourcePath == null ? null : f.fileId + "_" + f.version;
            if (f.content != null) File.Copy(sourcePath, Path.Combine(Store.FilesDir, f.content), true);
            f.size = f.content == null ? 0 : new FileInfo(Path.Combine(Store.FilesDir, f.content)).Length;
            f.md5 = md5;
        }

        /// <summary>G2 改名 / G3 改属性（同一地址）</summary>
        private static object Change(Req r)
        {
            var f = Check(r.User, Find(r.Long("fileId")), r.Long("shareId"));
            string name = r.Str("name", "fileName");
            if (name != null && name != f.name)
            {
                NotSys(f);
                Transfer.NotLocked(f, r.User);
                name = ValidName(name);
                long version = r.Long("version");
                if (!f.folder && version != 0 && version != f.version) throw new ApiError("errorVersionConflict");
                NoSame(f.space, f.ownerId, f.parentId, name, f);
                f.name = name;
            }
            if (r.Str("remark") is string remark) f.remark = remark;
            f.updateTime = Api.Now;
            f.updateUserId = r.User.userId;
            f.updateUserName = r.User.realName;
            return Dto(f, r.User);
        }

        #endregion

        #region 移动、复制、删除（在任务里做）

        /// <summary>请求 files[{fileId}] 所指的项，都还在、看得见</summary>
        public static List<FileItem> Targets(Req r)
            => r.Arr("files").Select(x => Check(r.User, Find(J.Long(x, "fileId")), r.Long("shareId"))).ToList();

        /// <summary>目标文件夹（0 = 该空间的根）</summary>
        private static (string space, long owner, long folderId) Target(Req r, long folderId, string type)
        {
            var (space, owner) = Parent(r.User, type ?? r.Str("destType", "type"), folderId, r.Long("toShareId"));
            return (space, owner, Id(folderId));
        }

        private static bool Inside(FileItem f, long folderId) => folderId == f.fileId || Subtree(f).Any(x => x.fileId == folderId);

        private static object Move(Req r)
        {
            var files = Targets(r);
            var (space, owner, to) = Target(r, r.Long("toFolderId"), null);
            foreach (var f in files)
            {
                NotSys(f);
                Transfer.NotLocked(f, r.User);
                if (f.folder && Inside(f, to)) throw new ApiError("errorMoveToSubFolder");
                if (f.parentId == to && f.space == space && f.ownerId == owner) throw new ApiError("errorMoveToOwn");
                NoSame(space, owner, to, f.name);
            }
            foreach (var f in files)
            {
                foreach (var x in Subtree(f)) { x.space = space; x.ownerId = owner; }
                f.parentId = to;
                f.updateTime = Api.Now;
                f.updateUserId = r.User.userId;
                f.updateUserName = r.User.realName;
            }
            return null;
        }

        private static object Copy(Req r)
        {
            var ids = J.Longs(r.Arr("fileIds")).Concat(J.Longs(r.Arr("folderIds")));
            var files = ids.Select(id => Check(r.User, Find(id), r.Long("shareId"))).ToList();
            var (space, owner, to) = Target(r, r.Long("folderId"), null);
            foreach (var f in files)
            {
                if (f.folder && Inside(f, to)) throw new ApiError("errorCopyToSubFolder");
                if (f.parentId != to) NoSame(space, owner, to, f.name);
            }
            foreach (var f in files) CopyTree(f, r.User, space, owner, to, f.parentId == to ? Unique(space, owner, to, f.name) : f.name);
            return null;
        }

        /// <summary>复制一项（文件夹连同未删的子项）；内容另存一份</summary>
        public static FileItem CopyTree(FileItem f, User u, string space, long owner, long to, string name, FileVersion version = null)
        {
            var c = New(u, space, owner, to, name, f.folder);
            c.remark = f.remark;
            if (!f.folder)
            {
                string src = version?.content ?? f.content;
                SetContent(c, src == null ? null : Path.Combine(Store.FilesDir, src), version?.md5 ?? f.md5);
            }
            foreach (var x in Children(f).ToList()) CopyTree(x, u, space, owner, c.fileId, x.name);
            return c;
        }

        /// <summary>删除到回收站：该行进回收站，子树随它</summary>
        public static void ToRecycle(FileItem f, User u)
        {
            NotSys(f);
            foreach (var x in Subtree(f).Where(x => !x.deleted)) { x.deleted = true; x.deletedWith = f.fileId; }
            f.deleteTime = Api.Now;
            f.deletedBy = u.userId;
        }

        /// <summary>彻底删除一项及其子树与内容</summary>
        public static void Purge(FileItem f)
        {
            foreach (var x in Subtree(f))
            {
                foreach (string c in x.histories.Select(v => v.content).Append(x.content).Where(c => c != null))
                    File.Delete(Path.Combine(Store.FilesDir, c));
                All.Remove(x);
            }
        }

        #endregion

        #region G9 转存、G10 恢复历史版本

        private static object SaveTo(Req r)
        {
            var f = Check(r.User, Find(r.Long("fileId")), 0);
            long v = r.Long("version");
            var ver = v == 0 || v == f.version ? null : f.histories.FirstOrDefault(h => h.version == v) ?? throw new ApiError("errorFileNotFound");
            var (space, owner, to) = Target(r, r.Long("folderId"), r.Str("toType") ?? f.space);
            CopyTree(f, r.User, space, owner, to, Unique(space, owner, to, f.name), ver);
            return "";
        }

        private static object RestoreVersion(Req r)
        {
            var f = Check(r.User, Find(r.Long("fileId")), r.Long("shareId"));
            var old = f.histories.FirstOrDefault(h => h.version == r.Long("version")) ?? throw new ApiError("errorFileNotFound");
            string tmp = Path.Combine(Store.FilesDir, "restore.tmp");
            if (old.content != null) File.Copy(Path.Combine(Store.FilesDir, old.content), tmp, true);
            NewVersion(f, r.User, old.content == null ? null : tmp, old.md5);
            File.Delete(tmp);
            return "";
        }

        #endregion
    }
}
