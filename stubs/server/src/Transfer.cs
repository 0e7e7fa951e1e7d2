// Stand-in for the document server that the client talks to (can't be had)
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace Server
{
    /// <summary>未收完的分块上传：按（用户、空间、文件夹、名字、大小、md5 或 qmd5、fileId）找回；已收字节在 DATA/uploads/id.part</summary>
    public class UploadSession
    {
        public long id, userId, folderId, size, fileId, shareId;
        public string type, name, md5, qmd5;
        /// <summary>已收的块 {startPosition（原样，首块 -1）, blockSize, blockMd5}</summary>
        public List<BlockInfo> blocks = new List<BlockInfo>();
        /// <summary>中途断过（续传）：末块的 quickVerifyCode 可能只覆盖后来的块</summary>
        public bool resumed;
    }

    public class BlockInfo { public long startPosition, blockSize; public string blockMd5; }

    /// <summary>文件锁</summary>
    public class FileLock { public long fileId, userId, lockTime; public string userName; }

    /// <summary>
    /// 上传（U1 upload/check、U2 quick/check、U3 upload/section、U4 upload/single、U5 upload/newemptyfile、U6 quick/verifydata）、
    /// 下载（D1 download/check、D2 download/file 按 Range 续传）、锁（G8 sc/lock/file、sc/unlock/file）、文件夹树（G11 sc/tree/folder）。
    /// 内容按 md5+size 去重可秒传；块与整文件的 MD5 都校验。
    /// </summary>
    public static class Transfer
    {
        static List<UploadSession> Sessions => Store.Table<UploadSession>("uploads");
        static List<FileLock> Locks => Store.Table<FileLock>("locks");
        static string PartOf(UploadSession s) => Path.Combine(Store.DataDir, "uploads", s.id + ".part");

        public static void Map(WebApplication app)
        {
            Directory.CreateDirectory(Path.Combine(Store.DataDir, "uploads"));
            Files.Decorate += (f, u, dto) =>
            {
                var l = Locks.FirstOrDefault(x => x.fileId == f.fileId);
                if (l != null) dto["lockByDTO"] = new JsonObject { ["lockByUserId"] = l.userId, ["lockByUser"] = l.userName };
            };
            Api.Post(app, Api.U, "upload/check", r => Check(r, r.Str("md5"), null));
            Api.Post(app, Api.U, "quick/check", r => Check(r, r.Str("md5"), r.Str("qmd5")));
            Api.Post(app, Api.U, "upload/section", Section);
            Api.Post(app, Api.U, "upload/single", Single);
            Api.Post(app, Api.U, "upload/newemptyfile", r =>
            {
                string tmp = Path.Combine(Store.DataDir, "uploads", "empty.tmp");
                File.WriteAllBytes(tmp, Array.Empty<byte>());
                return Files.Dto(Save(r, tmp, Md5(Array.Empty<byte>())), r.User);
            });
            Api.Post(app, Api.U, "quick/verifydata", r => new { blockList = Find(r, r.Str("qmd5"))?.blocks ?? new List<BlockInfo>() });
            Api.Post(app, Api.U, "download/check", r =>
            {
                var f = Files.Check(r.User, Files.Find(r.Long("fileId")), r.Long("shareId"));
                if (f.folder) throw new ApiError("errorFolder");
                return new { url = "download/file?fileid=" + f.fileId + "&version=" + f.version, f.md5, f.size, f.name };
            });
            Api.Get(app, Api.U, "download/file", r =>
            {
                var f = Files.Check(r.User, Files.Find(r.QLong("fileid")));
                var v = f.version == r.QLong("version") ? null : f.histories.FirstOrDefault(h => h.version == r.QLong("version"));
                string content = v?.content ?? f.content;
                if (v == null && f.version != r.QLong("version")) throw new ApiError("errorDownloadUrlExpire");
                if (content == null) return Results.Bytes(Array.Empty<byte>(), "application/octet-stream");
                return Results.File(Path.Combine(Store.FilesDir, content), "application/octet-stream", enableRangeProcessing: true);
            });
            Api.Post(app, Api.A, "sc/lock/file", r =>
            {
                var f = Files.Check(r.User, Files.Find(r.Long("fileId")));
                var l = Locks.FirstOrDefault(x => x.fileId == f.fileId);
                if (l != null && l.userId != r.User.userId) throw new ApiError("errorFileLocked");
                if (l == null) Locks.Add(new FileLock { fileId = f.fileId, userId = r.User.userId, userName = r.User.realName, lockTime = Api.Now });
                return "";
            });
            Api.Post(app, Api.A, "sc/unlock/file", r =>
            {
                var f = Files.Check(r.User, Files.Find(r.Long("fileId")));
                var l = Locks.FirstOrDefault(x => x.fileId == f.fileId);
                if (l != null && l.userId != r.User.userId && r.User.userType != 2) throw new ApiError("errorFileLocked");
                Locks.RemoveAll(x => x.fileId == f.fileId);
                return "";
            });
            Api.Post(app, Api.A, "sc/tree/folder", r => Tasks.Start(r, () => Tree(r)));
        }

        public static string Md5(byte[] b) => Convert.ToHexString(MD5.HashData(b)).ToLowerInvariant();

        static string Md5File(string path)
        {
            using var s = File.OpenRead(path);
            return Convert.ToHexString(MD5.HashData(s)).ToLowerInvariant();
        }

        #region 目标文件与会话

        /// <summary>
        /// 上传落到哪个文件：fileId（在线/离线编辑）或同名文件（覆盖 ignoreSame）→ 新版本，版本过时 errorVersionConflict，
        /// 别人锁着 errorFileLocked；同名不覆盖：autoRename 另起名，否则 errorSameFile。返回 (已有文件, 新名字)。
        /// </summary>
        static (FileItem file, string name) Target(Req r)
        {
            string name = r.Str("name", "fileName");
            long fileId = r.Long("fileId"), version = r.Long("version");
            if (r.Long("senderId") > 0) return (null, name);     // 聊天发送：folderId 是讨论组 id，落点由 Chat.NewChatFile 定
            FileItem f = null;
            if (fileId > 0) f = Files.Check(r.User, Files.Find(fileId), r.Long("shareId"));
            else
            {
                long folderId = Files.Id(r.Long("folderId"));
                string space = Files.SpaceOf(r.Str("type"));
                var p = folderId == 0 ? null : Files.Check(r.User, Files.Find(folderId), r.Long("shareId"));
                if (folderId != 0 && !p.folder) throw new ApiError("errorParentDeleted");
                long owner = p?.ownerId ?? Files.OwnerOf(space, r.User);
                space = p?.space ?? space;
                var same = Files.Same(space, owner, folderId, name ?? "");
                if (same != null && (same.folder || !r.Bool("ignoreSame")))
                {
                    if (!r.Bool("autoRename")) throw new ApiError(same.folder ? "errorSameFolder" : "errorSameFile");
                    name = Files.Unique(space, owner, folderId, name);
                }
                else f = same;
            }
            if (f != null)
            {
                if (version != 0 && version != f.version) throw new ApiError("errorVersionConflict");
                NotLocked(f, r.User);
            }
            return (f, name);
        }

        /// <summary>该项（文件夹则连同其中的文件）被别人锁着：errorFileLocked（上传、改名、移动、删除）</summary>
        public static void NotLocked(FileItem f, User u)
        {
            var ids = Files.Subtree(f).Select(x => x.fileId).ToHashSet();
            if (Locks.Any(l => ids.Contains(l.fileId) && l.userId != u.userId)) throw new ApiError("errorFileLocked");
        }

        /// <summary>收完的内容存成新文件或新版本（聊天发送的交给聊天组）</summary>
        static FileItem Save(Req r, string path, string md5)
        {
            if (Files.SpaceOf(r.Str("type")) == Settings.IconSpace) return Settings.SaveIcon(r.User, r.Str("name", "fileName"), path, md5);
            if (r.Long("senderId") > 0)
                return Chat.NewChatFile(r.User, r.Str("name"), path, md5, r.Long("receiverId"), r.Long("groupId"));
            var (f, name) = Target(r);
            if (f != null) { Files.NewVersion(f, r.User, path, md5); return f; }
            return Files.NewFile(r.User, r.Str("type"), r.Long("folderId"), name, path, md5, r.Long("shareId"));
        }

        static UploadSession Find(Req r, string qmd5)
        {
            string md5 = r.Str("md5");
            return Sessions.FirstOrDefault(s => s.userId == r.User.userId && s.type == Files.SpaceOf(r.Str("type")) && s.folderId == r.Long("folderId")
                && s.name == r.Str("name") && s.size == r.Long("size") && s.fileId == r.Long("fileId")
                && (!string.IsNullOrEmpty(qmd5) ? s.qmd5 == qmd5 : s.md5 == md5));
        }

        static void Drop(UploadSession s)
        {
            Sessions.Remove(s);
            File.Delete(PartOf(s));
        }

        /// <summary>已存的同样内容（md5 + 大小）</summary>
        static string Stored(string md5, long size)
        {
            if (string.IsNullOrEmpty(md5)) return null;
            foreach (var f in Files.All.Where(f => !f.folder && f.content != null))
                foreach (var (m, s, c) in f.histories.Select(h => (h.md5, h.size, h.content)).Append((f.md5, f.size, f.content)))
                    if (m == md5 && s == size && c != null && File.Exists(Path.Combine(Store.FilesDir, c))) return Path.Combine(Store.FilesDir, c);
            return null;
        }

        /// <summary>快速 MD5：前 4 MiB 与后 4 MiB</summary>
        static string QMd5(string path)
        {
            const int q = 4 << 20;
            using var s = File.OpenRead(path);
            var b = new byte[2 * q];
            s.ReadExactly(b, 0, q);
            s.Position = s.Length - q;
            s.ReadExactly(b, q, q);
            return Md5(b);
        }

        #endregion

        /// <summary>U1/U2：秒传（已有同内容即建好返回完整大小），否则回已收的字节数（续传点）；U2 另报 qmd5 是否冲突</summary>
        static object Check(Req r, string md5, string qmd5)
        {
            long size = r.Long("size");
            Target(r);
            string have = Stored(md5, size);
            if (have != null) return Files.Dto(Save(r, have, md5), r.User);
            var s = Find(r, qmd5);
            string conflict = "UN_CONFLICT";
            if (qmd5 != null && string.IsNullOrEmpty(md5) && size >= 8 << 20
                && Files.All.Any(x => !x.folder && x.size == size && x.content != null && QMd5(Path.Combine(Store.FilesDir, x.content)) == qmd5))
                conflict = "CONFLICT";
            if (s != null) s.resumed = true;
            return new JsonObject { ["size"] = 0, ["fileSize"] = 0, ["uploadedSize"] = s?.blocks.Sum(b => b.blockSize) ?? 0, ["qmd5Conflict"] = conflict };
        }

        /// <summary>U3：一块。首块（startPosition -1）重开会话；块的 MD5、大小、接续位置都要对；收满时校验整文件后存</summary>
        static object Section(Req r)
        {
            var file = r.File ?? throw new ApiError("errorRequestData");
            byte[] bytes;
            using (var ms = new MemoryStream()) { file.CopyTo(ms); bytes = ms.ToArray(); }
            if (bytes.Length != r.Long("blockSize") || Md5(bytes) != (r.Str("blockMd5") ?? "").ToLowerInvariant()) throw new ApiError("errorCheckBlockMd5");
            long start = r.Long("startPosition"), size = r.Long("size");
            string qmd5 = r.Str("qmd5");
            var s = Find(r, qmd5);
            if (start <= 0)
            {
                Target(r);
                if (s != null) Drop(s);
                s = new UploadSession
                {
                    id = Store.NextId("uploads"), userId = r.User.userId, type = Files.SpaceOf(r.Str("type")), folderId = r.Long("folderId"), name = r.Str("name"),
                    size = size, md5 = r.Str("md5"), qmd5 = qmd5, fileId = r.Long("fileId"), shareId = r.Long("shareId"),
                };
                Sessions.Add(s);
                File.WriteAllBytes(PartOf(s), Array.Empty<byte>());
            }
            long received = s?.blocks.Sum(b => b.blockSize) ?? -1;
            if (s == null || (start > 0 && start != received)) throw new ApiError("errorRequestData");
            if (received + bytes.Length > size) throw new ApiError("errorCheckBlockMd5");
            using (var part = new FileStream(PartOf(s), FileMode.Append)) part.Write(bytes);
            s.blocks.Add(new BlockInfo { startPosition = start, blockSize = bytes.Length, blockMd5 = Md5(bytes) });
            received += bytes.Length;
            if (received < size) return new JsonObject { ["size"] = 0, ["fileSize"] = 0, ["uploadedSize"] = received };
            string code = r.Str("quickVerifyCode");
            if (!string.IsNullOrEmpty(code) && !s.resumed && code != Md5(System.Text.Encoding.ASCII.GetBytes(string.Concat(s.blocks.Select(b => b.blockMd5)))))
            {
                Drop(s);
                throw new ApiError("errorCheckBlockMd5");
            }
            string md5 = r.Str("md5"), whole = Md5File(PartOf(s));
            if (string.IsNullOrEmpty(md5)) throw new ApiError("errorNoFileMd5");
            if (md5.ToLowerInvariant() != whole) { Drop(s); throw new ApiError("errorCheckFileMd5"); }
            var f = Save(r, PartOf(s), whole);
            Drop(s);
            var dto = Files.Dto(f, r.User);
            dto["uploadedSize"] = received;
            return dto;
        }

        /// <summary>U4：一次传完的小文件，大小与 MD5 要对</summary>
        static object Single(Req r)
        {
            var file = r.File ?? throw new ApiError("errorRequestData");
            string tmp = Path.Combine(Store.DataDir, "uploads", "single.tmp");
            using (var fs = File.Create(tmp)) file.CopyTo(fs);
            string md5 = r.Str("md5"), whole = Md5File(tmp);
            if (new FileInfo(tmp).Length != r.Long("size")) throw new ApiError("errorNoFileSize");
            if (!string.IsNullOrEmpty(md5) && md5.ToLowerInvariant() != whole) throw new ApiError("errorCheckFileMd5");
            var f = Save(r, tmp, whole);
            File.Delete(tmp);
            return Files.Dto(f, r.User);
        }

        /// <summary>G11：按树建文件夹（同名文件夹沿用），返回填好 fileId 的树</summary>
        static object Tree(Req r)
        {
            string space = Files.SpaceOf(r.Str("type"));
            long parentId = Files.Id(r.Long("parentId"));
            var p = parentId == 0 ? null : Files.Check(r.User, Files.Find(parentId), r.Long("shareId"));
            var tree = J.Node(r.Data, "treeNode")?.DeepClone() as JsonObject ?? throw new ApiError("errorRequestData");
            void Make(JsonObject node, long parent, string sp, long owner)
            {
                string name = J.Str(node, "name");
                var f = Files.Same(sp, owner, parent, name);
                if (f != null && !f.folder) throw new ApiError("errorSameFile");
                f ??= Files.New(r.User, sp, owner, parent, name, true);
                node["fileId"] = f.fileId;
                foreach (var c in (J.Node(node, "children") as JsonArray ?? new JsonArray()).OfType<JsonObject>()) Make(c, f.fileId, f.space, f.ownerId);
            }
            Make(tree, parentId, p?.space ?? space, p?.ownerId ?? Files.OwnerOf(space, r.User));
            return new JsonObject { ["type"] = r.Str("type"), ["parentId"] = parentId, ["taskChildNum"] = r.Long("taskChildNum"), ["treeNode"] = tree };
        }
    }
}
