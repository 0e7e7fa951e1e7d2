/*
 * Exercises the file-space operations against a shared ServerFixture through BaseOpreator and
 * FileService, the same calls the list views and dialogs make. xUnit builds a new instance for
 * every test, so each test starts with the domain pointed at the fixture's server and logged in as
 * dave. Logon is also used to switch users in the middle of a test and by FilesTaskPollTests. Each
 * test creates folders under its own name, because every test in the class shares the fixture's
 * server. Load, Folder and Params wrap the calls that most tests repeat.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.domain.model.status;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.core;
using Xunit;

namespace ixvatro.tests
{
    /// <summary>
    /// The file-space jobs (browse, search, create/rename, delete/shred, move/copy, recycle bin,
    /// attributes) against the stand-in server, through BaseOpreator and the domain FileService as
    /// the list views and dialogs call them.
    /// </summary>
    [Collection("DomainCache")]
    public class FilesServerTests : IClassFixture<ServerFixture>
    {
        private readonly FileService _fs = new FileService();
        private readonly BaseOpreator _op = BaseOpreator.CIOpreatorFLogic();
        /// <summary>
        /// Space names passed to the service: E goes with enterprise entities and P with personal
        /// ones.
        /// </summary>
        private const string E = "sharedisk", P = "onlinedisk";

        public FilesServerTests(ServerFixture server)
        {
            // Point aims DomainCache at this fixture's server. OutCode is cleared so a logout code
            // left by another class does not carry over.
            server.Point();
            DomainCache.OutCode = null;
            Logon(server, "dave", "dave123");
        }

        /// <summary>FrmLogin.CallLogonService, then the current user as FrmLogin keeps it.</summary>
        internal static void Logon(ServerFixture server, string account, string password)
        {
            // The OCID is fetched first and the public key cached before Logon, which encrypts the
            // password with DomainCache.PublicKey.
            string ocid = new VersionService().GetOCID();
            DomainCache.PublicKey = new PublicKeyService().PublicKey();
            LogonReaultDTO lg = new UserService().Logon(account, password, false, ocid, MyCache.IsPublic);
            // The result does not carry account or ocid, so they are copied onto it before it
            // becomes the cached session. The current user is fetched after that.
            lg.account = account;
            lg.ocid = ocid;
            DomainCache.LogonDTO = lg;
            DomainCache.UserInfo = new UserService().GetCurrentUserInfo();
        }

        /// <summary>
        /// Despite the skip/max arguments of 0, this returns the whole folder: the paging test gets
        /// pageSize+5 distinct rows from it. The page and last-page outputs are discarded. With
        /// sortType 0, sortValue 0 sorts by name ascending and sortValue 1 sorts descending.
        /// </summary>
        private List<FileEntity> Load(long folderId, FileEntityType type, int sortType = 0, int sortValue = 0)
        {
            int page; bool last;
            return _op.LoadGridOrderByType(folderId, type, false, sortType, sortValue, FileModeType.My, 0, 0, out page, out last);
        }

        private FileNewDTO Folder(long parentId, string name, string type = P)
        {
            return _fs.NewFolder(parentId, name, type, 0);
        }

        private static List<FileParam> Params(params FileEntity[] files)
        {
            // Copies only id and version, which is what the delete, restore and recycle calls are
            // given.
            return files.Select(f => new FileParam { fileId = f.FileId, version = f.Version }).ToList();
        }

        [Fact]
        public void BrowseListsSpacesOpensFoldersWithBreadcrumbPathsAndSorts()
        {
            List<FileEntity> ent = Load(0, FileEntityType.enterprise);
            Assert.Contains(ent, f => f.FileName == "研发部" && f.IsFolder && f.IsSystem);
            FileEntity dev = ent.First(f => f.FileName == "研发部");
            // Top-level enterprise rows report rootFolderId as their parent, and listing by
            // rootFolderId returns the same rows as listing by 0.
            Assert.All(ent, f => Assert.Equal(MyConstants.rootFolderId, f.ParentFolderId));    // the breadcrumb's root crumb
            Assert.Equal(ent.Select(f => f.FileId), Load(MyConstants.rootFolderId, FileEntityType.enterprise).Select(f => f.FileId));
            FileEntity test = Assert.Single(Load(dev.FileId, FileEntityType.enterprise), f => f.FileName == "测试组");
            Assert.Equal("/研发部/测试组", test.Path);
            // Path is built from names, while fullPath holds the same chain as ids, e.g.
            // "/研发部/测试组" alongside "/<dev id>/<test id>".
            Assert.Equal("/" + dev.FileId + "/" + test.FileId, test.fullPath);
            Assert.Equal(dev.FileId, _op.GetFileInfo(test.ParentFolderId, FileEntityType.enterprise, 0).FileId);

            FileNewDTO root = Folder(0, "browse");
            Folder(root.fileId, "b");
            Folder(root.fileId, "a");
            Folder(root.fileId, "c");
            // Created in the order b, a, c, yet listed a, b, c by name; sortValue 1 reverses this
            // to c, b, a.
            Assert.Equal(new[] { "a", "b", "c" }, Load(root.fileId, FileEntityType.personal).Select(f => f.FileName));
            Assert.Equal(new[] { "c", "b", "a" }, Load(root.fileId, FileEntityType.personal, 0, 1).Select(f => f.FileName));
            // The personal root must not show enterprise folders.
            Assert.DoesNotContain(Load(0, FileEntityType.personal), f => f.FileName == "研发部");
        }

        [Fact]
        public void PagingWithSkipAndMaxCoversTheFolderOnce()
        {
            FileNewDTO root = Folder(0, "paging");
            int pageSize = MySetting.GetFrmPageSize();
            // D3 pads the index to three digits, so name order equals creation order. With a page
            // size of 50 this makes f000…f054.
            for (int i = 0; i < pageSize + 5; i++) Folder(root.fileId, "f" + i.ToString("D3"));
            List<FileEntity> all = Load(root.fileId, FileEntityType.personal);
            Assert.Equal(pageSize + 5, all.Select(f => f.FileId).Distinct().Count());
            // Skip and max are both pageSize, so with 50 this returns f050…f054 and still reports
            // the full count of 55.
            FilesDTO last = _fs.GetFiles(root.fileId, P, pageSize, pageSize, 0, 0, "", 0, SearchDocType.all);
            Assert.Equal(pageSize + 5, last.resultCount);
            Assert.Equal(Enumerable.Range(pageSize, 5).Select(i => "f" + i.ToString("D3")), last.files.Select(f => f.name));
        }

        [Fact]
        public void SearchFindsByNameAcrossTheSpaceAndGivesTheHitsFolders()
        {
            FileNewDTO a = Folder(0, "search-a");
            FileNewDTO b = Folder(a.fileId, "inner");
            FileNewDTO hit = Folder(b.fileId, "Quarterly Report");
            int page; bool last; long count;
            // The lowercase query matches "Quarterly Report" two levels down, so the search is
            // case-insensitive and spans the whole personal space.
            List<FileEntity> found = _op.QueryFile("report", 0, false, 0, 0, FileEntityType.personal, FileModeType.My, out page, out last, out count);
            FileEntity f = Assert.Single(found);
            Assert.Equal(hit.fileId, f.FileId);
            Assert.Equal("/search-a/inner/Quarterly Report", f.Path);
            // The hit's ancestors come back outermost first: search-a, then inner.
            Assert.Equal(new[] { a.fileId, b.fileId }, _op.GetFolderByFile(f.FileId, P).files.Select(x => x.fileId));
            Assert.Equal(hit.fileId, _op.GetFileAttribute(f.FileId, FileEntityType.personal).FileId);
        }

        [Fact]
        public void CreateFolderAndRenameShowInTheListAndSameNameIsRefused()
        {
            FileNewDTO root = Folder(0, "create");
            FileNewDTO x = Folder(root.fileId, "x");
            FileNewDTO y = Folder(root.fileId, "y");
            _fs.Rename(x.fileId, "renamed", x.version, P, 0);
            Assert.Equal(new[] { "renamed", "y" }, Load(root.fileId, FileEntityType.personal).Select(f => f.FileName));

            // "RENAMED" clashes with the existing "renamed", so name clashes are checked without
            // regard to case.
            var same = Assert.Throws<ServiceException>(() => _fs.Rename(y.fileId, "RENAMED", y.version, P, 0));
            Assert.Equal("errorSameFolder", same.Message);
            Assert.Equal(CultureHelper.GetValue("ErrorSameFolder"), ErrInfo.GetErrInfo(same.Message));
            Assert.Equal("errorSameFolder", Assert.Throws<ServiceException>(() => Folder(root.fileId, "y")).Message);
            // With the trailing true, a duplicate name gets a "(1)" suffix instead of being
            // refused.
            Assert.Equal("y(1)", _fs.NewFolder(root.fileId, "y", P, 0, true).name);
        }

        [Fact]
        public void DeleteGoesToTheRecycleBinAndShredRemovesForGood()
        {
            FileNewDTO root = Folder(0, "delete");
            Folder(root.fileId, "gone");
            Folder(root.fileId, "shred");
            // Sorted by name, rows[0] is "gone" and rows[1] is "shred".
            List<FileEntity> rows = Load(root.fileId, FileEntityType.personal);
            string err = string.Empty;
            // Failures are reported through err as localized text rather than thrown; err stays
            // empty on success.
            _op.DeleCloudFile(FileEntityType.personal, Params(rows[0]), 0, ref err);
            _op.ShatterFile(FileEntityType.personal, Params(rows[1]), ref err);
            Assert.Equal(string.Empty, err);
            Assert.Empty(Load(root.fileId, FileEntityType.personal));
            // An item in the recycle bin is reported as deleted, not as missing.
            Assert.Equal("errorFileDeleted", Assert.Throws<ServiceException>(() => _op.GetFileInfo(rows[0].FileId, P, 0)).Message);
            List<string> bin = _fs.GetRecyclefiles(P, 80, 0, null).files.Select(f => f.name).ToList();
            Assert.Contains("gone", bin);
            Assert.DoesNotContain("shred", bin);

            List<FileEntity> ent = Load(0, FileEntityType.enterprise);
            // Deleting a system folder does not throw; err receives the localized text for
            // errorEditSysFolder.
            _op.DeleCloudFile(FileEntityType.enterprise, Params(ent.First(f => f.IsSystem)), 0, ref err);
            Assert.Equal(ErrInfo.GetErrInfo("errorEditSysFolder"), err);
        }

        [Fact]
        public void AFileLockedBySomeoneElseIsNotRenamedMovedOrDeleted()
        {
            FileEntity dept = Load(0, FileEntityType.enterprise).First(f => f.IsSystem);
            string local = Path.Combine(Repo.TempDir(), "locked.txt");
            File.WriteAllText(local, "locked");
            // Uploaded into the department folder in the enterprise space so that another user can
            // reach it.
            FileNewDTO file = _fs.UploadFile(new FileInfo(local), dept.FileId, E, false, "locked.txt", Md5(local), 0, 0, 0, true);
            FileNewDTO to = Folder(dept.FileId, "lock-to", E);
            Assert.True(_op.LockDocById(file.fileId, E));    // GvDocInfo 锁定, as dave

            // Switches the whole DomainCache session to bob; the lock still belongs to dave.
            Logon(null, "bob", "bob123");
            Assert.Equal("errorFileLocked", Assert.Throws<ServiceException>(() => _fs.Rename(file.fileId, "taken.txt", file.version, E, 0)).Message);
            Assert.Equal("errorFileLocked", Assert.Throws<ServiceException>(() => _op.MoveFileOrFolder(new List<FileParam> { new FileParam { fileId = file.fileId } }, to.fileId, E, E, 0, 0)).Message);
            string err = string.Empty;
            // The batch holds an unlocked folder and the locked file. The count below shows that
            // neither is removed when one item is locked.
            _op.DeleCloudFile(FileEntityType.enterprise, new List<FileParam> { new FileParam { fileId = to.fileId }, new FileParam { fileId = file.fileId } }, 0, ref err);
            Assert.Equal(ErrInfo.GetErrInfo("errorFileLocked"), err);
            Assert.Equal(2, Load(dept.FileId, FileEntityType.enterprise).Count(f => f.FileId == file.fileId || f.FileId == to.fileId));

            Logon(null, "dave", "dave123");    // the holder of the lock may
            _fs.Rename(file.fileId, "mine.txt", file.version, E, 0);
            Assert.Equal("mine.txt", _op.GetFileInfo(file.fileId, E, 0).FileName);
        }

        [Fact]
        public void MoveAndCopyLandInTheTargetFolder()
        {
            FileNewDTO src = Folder(0, "move-src");
            FileNewDTO dst = Folder(0, "move-dst");
            FileNewDTO m = Folder(src.fileId, "moved");
            Folder(m.fileId, "child");
            FileNewDTO c = Folder(src.fileId, "copied");

            Assert.True(_op.MoveFileOrFolder(new List<FileParam> { new FileParam { fileId = m.fileId } }, dst.fileId, P, P, 0, 0));
            // The moved folder keeps its child; the copy leaves the source in place.
            Assert.True(_op.copy(new List<long>(), new List<long> { c.fileId }, dst.fileId, P, P, 0, 0));
            // FrmFileSavePath's target tree: folders only
            Assert.Equal(new[] { "copied", "moved" }, _fs.GetFiles(dst.fileId, P, 80, 0, 0, 0, "Normal", 0, SearchDocType.Name).files.Select(f => f.name));
            Assert.Equal(new[] { "copied" }, Load(src.fileId, FileEntityType.personal).Select(f => f.FileName));
            Assert.Equal("/move-dst/moved/child", Load(m.fileId, FileEntityType.personal).Single().Path);

            // pasting a copy into its own folder renames it; moving into its own subfolder is refused
            Assert.True(_op.copy(new List<long>(), new List<long> { c.fileId }, src.fileId, P, P, 0, 0));
            // A copy pasted into its own folder is renamed with a (1) suffix, as new folders are.
            Assert.Equal(new[] { "copied", "copied(1)" }, Load(src.fileId, FileEntityType.personal).Select(f => f.FileName));
            var sub = Load(m.fileId, FileEntityType.personal).Single();
            Assert.Equal("errorMoveToSubFolder", Assert.Throws<ServiceException>(() => _op.MoveFileOrFolder(new List<FileParam> { new FileParam { fileId = m.fileId } }, sub.FileId, P, P, 0, 0)).Message);
        }

        [Fact]
        public void RecycleBinListsSearchesRestoresDeletesAndEmpties()
        {
            FileNewDTO home = Folder(0, "bin-home");
            foreach (string n in new[] { "r1", "r2", "r3" }) Folder(home.fileId, n);
            FileNewDTO keep = Folder(home.fileId, "r-keep");
            Folder(keep.fileId, "inside");
            string err = string.Empty;
            // Sends r1, r2, r3 and r-keep (with its child) to the bin together.
            _op.DeleCloudFile(FileEntityType.personal, Params(Load(home.fileId, FileEntityType.personal).ToArray()), 0, ref err);

            int page = 0; bool last = false; long count = 0;
            List<FileEntity> bin = _op.GetRecyclefiles(FileEntityType.personal, "r", ref page, ref last, ref count);
            // Filtered by path because the shared server's bin also holds matching items from
            // other tests.
            Assert.Equal(4, bin.Count(f => f.Path.StartsWith("/bin-home/")));
            // page and count are ref in/out, so they are reset before a fresh search.
            page = 0; count = 0;
            Assert.Equal("r-keep", _op.GetRecyclefiles(FileEntityType.personal, "keep", ref page, ref last, ref count).Single().FileName);

            // Restoring a folder also brings back the child it was deleted with.
            _op.RestoreFolderAndFile(Params(bin.First(f => f.FileName == "r-keep")), P);
            FileEntity back = Load(home.fileId, FileEntityType.personal).Single();
            Assert.Equal("r-keep", back.FileName);
            Assert.Equal("inside", Load(back.FileId, FileEntityType.personal).Single().FileName);

            _op.DeleteRecycleFolderAndFile(Params(bin.First(f => f.FileName == "r1")), P);
            Assert.DoesNotContain(_fs.GetRecyclefiles(P, 80, 0, null).files, f => f.name == "r1");
            // Once deleted from the bin, the item can no longer be restored.
            Assert.Equal("errorFileNotFound", Assert.Throws<ServiceException>(() => _op.RestoreFolderAndFile(Params(bin.First(f => f.FileName == "r1")), P)).Message);
            _op.EmptyRecycle(FileEntityType.personal);
            Assert.Empty(_fs.GetRecyclefiles(P, 80, 0, null).files);
        }

        [Fact]
        public void AttributesGiveSizeDatesPathCountsAndVersionsAndAnOldVersionComesBack()
        {
            FileNewDTO root = Folder(0, "attr");
            Folder(root.fileId, "sub");
            string local = Path.Combine(Repo.TempDir(), "report.txt");
            File.WriteAllText(local, "first");
            string md5First = Md5(local);
            FileNewDTO v1 = _fs.UploadFile(new FileInfo(local), root.fileId, P, false, "report.txt", md5First, 0, 0, 0, true);
            File.WriteAllText(local, "second version");
            // Uploading again over v1's id and version, with overwrite true, makes version 2 with
            // the 14-byte content.
            _fs.UploadFile(new FileInfo(local), root.fileId, P, true, "report.txt", Md5(local), v1.fileId, v1.version, 0, true);

            FileEntity folder = _op.GetFileAttribute(root.fileId, FileEntityType.personal);
            Assert.Equal("/attr", folder.Path);
            // The folder size counts only the current version: 14, not 5 + 14 = 19. The counts are
            // one file and one subfolder.
            Assert.Equal(14, folder.FileSize);
            Assert.Equal(1, folder.fileCount);
            Assert.Equal(1, folder.folderCount);
            Assert.Equal(DomainCache.UserInfo.realName, folder.CreaterName);
            Assert.InRange(folder.CreateTime, DateTime.Now.AddMinutes(-2), DateTime.Now.AddMinutes(1));
            FileNewDTO info = _fs.GetFileAttribute(v1.fileId, P, false, 0);
            Assert.Equal("/attr/report.txt", info.path);
            Assert.Equal(2, info.version);
            Assert.Equal(1, Assert.Single(info.histories).version);

            // Restoring version 1 does not rewind; it creates version 3 with version 1's 5 bytes
            // and MD5. The histories list becomes 2, 1, newest first.
            Assert.True(_fs.RestoreFileVersion(v1.fileId, 1, P, 0));    // FrmAttribute's history: G10
            info = _fs.GetFileAttribute(v1.fileId, P, false, 0);
            Assert.Equal(3, info.version);
            Assert.Equal(5, info.size);
            Assert.Equal(md5First, info.MD5);
            Assert.Equal(new long[] { 2, 1 }, info.histories.Select(h => h.version));
            // A version that does not exist is reported as errorFileNotFound.
            Assert.Equal("errorFileNotFound", Assert.Throws<ServiceException>(() => _fs.RestoreFileVersion(v1.fileId, 9, P, 0)).Message);

            // FrmFileSavePath operation 2 (save a copy of a version elsewhere): G9
            FileNewDTO target = Folder(0, "attr-copies");
            // Version 2 is saved into another folder under the same name, so its size is 14.
            Assert.True(_fs.SaveFileToDisk(v1.fileId, target.fileId, 2, P, P));
            FileNewDTO copy = _fs.GetFiles(target.fileId, P, 80, 0, 0, 0, "", 0, SearchDocType.all).files.Single();
            Assert.Equal("report.txt", copy.name);
            Assert.Equal(14, copy.size);
        }

        private static string Md5(string path)
        {
            // BitConverter gives "AB-CD" style output, which is turned into lowercase hex without
            // dashes to match the MD5 strings sent with uploads.
            using (var md5 = System.Security.Cryptography.MD5.Create())
            using (var stream = File.OpenRead(path))
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
        }
    }
}

namespace ixvatro.tests
{
    /// <summary>A server whose async tasks take 1.5 s before they run.</summary>
    public class SlowTasksServer : ServerFixture
    {
        /// <summary>
        /// Starts the fixture's server with its async-task delay set to 1500 ms.
        /// </summary>
        public SlowTasksServer() : base("--taskdelay 1500") { }
    }

    /// <summary>
    /// FileService.TaskCheck: a task still running answers errorTaskRunning and the client polls
    /// again (sleeping 1, 2, … s) until the task's own outcome arrives.
    /// </summary>
    [Collection("DomainCache")]
    public class FilesTaskPollTests : IClassFixture<SlowTasksServer>
    {
        public FilesTaskPollTests(SlowTasksServer server)
        {
            server.Point();
            DomainCache.OutCode = null;
            FilesServerTests.Logon(server, "carol", "carol123");
        }

        [Fact]
        public void RunningTaskIsPolledUntilItsOutcome()
        {
            var fs = new FileService();
            var op = BaseOpreator.CIOpreatorFLogic();
            FileNewDTO folder = fs.NewFolder(0, "slow", "onlinedisk", 0);
            string err = string.Empty;
            var watch = System.Diagnostics.Stopwatch.StartNew();
            // Returns only after the delete task finishes, so at least the 1.5 s delay has passed.
            // The 20 s upper bound catches polling that never ends.
            op.DeleCloudFile(FileEntityType.personal, new List<FileParam> { new FileParam { fileId = folder.fileId } }, 0, ref err);
            Assert.Equal(string.Empty, err);
            Assert.InRange(watch.ElapsedMilliseconds, 1500, 20000);
            Assert.Equal("errorFileDeleted", Assert.Throws<ServiceException>(() => fs.GetFileInfo(folder.fileId, "onlinedisk", 0, false)).Message);

            int page; bool last;
            // The system-folder refusal still reaches err as localized text under the slow server.
            FileEntity dept = op.LoadGridOrderByType(0, FileEntityType.enterprise, false, 0, 0, FileModeType.All, 0, 0, out page, out last).First(f => f.IsSystem);
            op.DeleCloudFile(FileEntityType.enterprise, new List<FileParam> { new FileParam { fileId = dept.FileId } }, 0, ref err);
            Assert.Equal(ErrInfo.GetErrInfo("errorEditSysFolder"), err);
        }
    }
}
