// Stand-in for the document server that the client talks to (can't be had)
namespace Server
{
    /// <summary>
    /// 回收站（R1–R4）：显示随删除进来的行（deletedWith == fileId）。企业空间只显示本人删的，个人空间为自己的。
    /// 还原回原处（原上级已不在时回到空间根，重名时改名）；彻底删除连同内容；清空。
    /// </summary>
    public static class Recycle
    {
        public static void Map(WebApplication app)
        {
            Api.Post(app, Api.A, "sc/recyclefiles", r =>
            {
                string key = r.Str("searchKey");
                var rows = Rows(r).Where(f => string.IsNullOrEmpty(key) || f.name.Contains(key, StringComparison.OrdinalIgnoreCase))
                    .OrderByDescending(f => f.deleteTime).ThenBy(f => f.fileId);
                return Files.Page(rows, r.User, (int)r.Long("skip"), (int)r.Long("max"));
            });
            Api.Post(app, Api.A, "sc/restore/recyclefiles", r => Tasks.Start(r, () => { foreach (var f in Picked(r)) Restore(f); return null; }));
            Api.Post(app, Api.A, "sc/remove/recyclefiles", r => Tasks.Start(r, () => { foreach (var f in Picked(r)) Files.Purge(f); return null; }));
            Api.Post(app, Api.A, "sc/remove/recyclefiles/all", r => Tasks.Start(r, () => { foreach (var f in Rows(r).ToList()) Files.Purge(f); return null; }));
        }

        /// <summary>type 空间里用户的回收站行</summary>
        private static IEnumerable<FileItem> Rows(Req r)
        {
            string space = Files.SpaceOf(r.Str("type"));
            long owner = Files.OwnerOf(space, r.User);
            return Files.All.Where(f => f.deleted && f.deletedWith == f.fileId && f.space == space && f.ownerId == owner
                && (space != Files.Ent || f.deletedBy == r.User.userId));
        }

        /// <summary>请求 files[{fileId}] 中在回收站里的行</summary>
        private static List<FileItem> Picked(Req r)
        {
            var rows = Rows(r).ToList();
            return r.Arr("files").Select(x => J.Long(x, "fileId"))
                .Select(id => rows.FirstOrDefault(f => f.fileId == id) ?? throw new ApiError("errorFileNotFound")).ToList();
        }

        private static void Restore(FileItem f)
        {
            var p = Files.Find(f.parentId);
            if (p == null || p.deleted) f.parentId = 0;
            f.name = Files.Unique(f.space, f.ownerId, f.parentId, f.name);
            foreach (var x in Files.Subtree(f).Where(x => x.deletedWith == f.fileId)) { x.deleted = false; x.deletedWith = 0; }
            f.deleteTime = 0;
            f.deletedBy = 0;
        }
    }
}
