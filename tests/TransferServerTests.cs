/*
 * Runs the client's upload, download, queue and lock/edit paths against the live server process
 * that ServerFixture starts, using files made in a per-test temporary folder. The constructor
 * points the static MyCache, DomainCache and ini settings at that server and logs on. It also
 * forces 1 MB block sizes into the FileServiceLogic object, so block counts and timings can be
 * predicted. Upload, Cloud and Download run each transfer to completion on the test thread and
 * read the result back from the server listing. The tests then compare bytes, sizes, versions and
 * statuses. The server data folder is shared by every test in the class, so each test uses its own
 * file names in the root folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.repository;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.core;
using Xunit;
using TaskStatus = ixvatro.torvenex.repository.model.TaskStatus;

namespace ixvatro.tests
{
    /// <summary>
    /// Upload, download, the transfer queue and lock/edit against the stand-in server, through the
    /// client's FileTransmissionTask (queueing), FileServiceLogic (UploadLocaCheck / DownLoadCommand),
    /// BaseOpreator and the 007 TaskQueue, on files the tests make.
    /// </summary>
    [Collection("DomainCache")]
    public class TransferServerTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// 1 &lt;&lt; 20 = 1,048,576 bytes, which is both the single-request limit and the block
        /// size set below; for example, 2 * MB + 12345 bytes splits into three blocks.
        /// </summary>
        private const int MB = 1 << 20;
        private readonly ServerFixture _server;
        private readonly FileServiceLogic _logic;
        private readonly FileTransmissionTask _fts = FileTransmissionTask.CIFileTransmissionTask();
        private readonly BaseOpreator _op = BaseOpreator.CIOpreatorFLogic();
        private readonly string _dir = Repo.TempDir();
        /// <summary>
        /// Static because the FileServiceLogic object outlives each test instance, so the handler
        /// below must be attached only once per run.
        /// </summary>
        private static bool _recentDocsListening;

        public TransferServerTests(ServerFixture server)
        {
            _server = server;
            // Re-points the settings on every test, because other classes in the DomainCache
            // collection may have aimed DomainCache at another server.
            server.Point();
            DomainCache.OutCode = null;
            // What FrmLogin takes from the settings files: 1 MB single-upload limit, 1 MB blocks, speed limits, 2 at once.
            IniHelper.SetValue("MinSize", "1");
            foreach (string key in new[] { "UploadDefaultBlockByte", "UploadMinimumBlockByte", "UploadMaximumBlockByte" }) IniHelper.SetValue(key, MB.ToString());
            MyCache.UploadSpeedLimitB = MyCache.DownloadSpeedLimitB = 8 * MB;
            MyCache.TransferringTaskQueenNo = 2;
            MyCache.upLoadStop = MyCache.downloadStop = false;
            FilesServerTests.Logon(server, "carol", "carol123");
            DomainCache.EnterpriseInfo = new UserService().GetEnterpriseInfo();
            // The name matches the account logged on above.
            MyCache.tmpLoginUser = new UserEntity { UserName = "carol" };
            _logic = FileServiceLogic.CIFileServiceLogic();
            // The block sizes are read once when the singleton is made; another test may have made it first.
            foreach (string f in new[] { "_uploadBlockByte", "_uploadMinimumBlockByte", "_uploadMaximumBlockByte" })
                typeof(FileServiceLogic).GetField(f, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(_logic, (long)MB);
        }

        /// <summary>
        /// A seeded Random gives the same bytes for the same seed, and distinct seeds give distinct
        /// content, so files only match by MD5 where a test copies them on purpose.
        /// </summary>
        private string MakeFile(string name, int size, int seed)
        {
            var bytes = new byte[size];
            new Random(seed).NextBytes(bytes);
            string path = Path.Combine(_dir, name);
            File.WriteAllBytes(path, bytes);
            return path;
        }

        /// <summary>GvDocInfo's upload: a queued task (BaseOpreator.AddUploadTask), started as the scheduler starts it.</summary>
        private TaskEntity Upload(string path, long folderId = 0, Action<TaskEntity> change = null)
        {
            // The change callback runs before InsertTask, so a changed FileName or IgnoreSame is
            // stored with the queued task.
            var task = _fts.AddNormalUploadTask(folderId, FileEntityType.personal, new FileInfo(path), false, 0, 0);
            change?.Invoke(task);
            MyCache.GetUploadTasks().InsertTask(task);
            MyCache.GetUploadTasks().Start(task);
            // Runs the whole upload synchronously, so callers can assert on TaskStatus as soon as
            // this returns.
            _logic.UploadLocaCheck(task);
            return task;
        }

        private FileEntity Cloud(string name, long folderId = 0)
        {
            int page; bool last;
            // Single throws on no match or on several matches, so every file name in the shared
            // server root must be unique across the tests.
            return _op.LoadGridOrderByType(folderId, FileEntityType.personal, false, 0, 0, FileModeType.My, 0, 0, out page, out last).Single(f => f.FileName == name);
        }

        /// <summary>GvDocInfo's download (BaseOpreator.NewDownLoadTask) run by DownLoadCommand; returns the local path.</summary>
        private string Download(FileEntity file, string localName = null, Action<TaskEntity> before = null)
        {
            // A fresh folder with a trailing separator: the task is found below by LocalPath equal
            // to this string, and the result path is built by appending LocalFileName to it.
            string to = Path.Combine(_dir, "down" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(to);
            _op.NewDownLoadTask(to, file.FileId, file.FileSize, file.FileName, FileEntityType.personal, file.Md5, file.ParentFolderId, false, 0);
            TaskEntity task = MyCache.GetDownTasks().GetTaskList(TaskMode.Download, false, 100).Single(t => t.LocalPath == to);
            // Runs before Start, so a seeded partial cache and its url are in place when the
            // download begins.
            before?.Invoke(task);
            MyCache.GetDownTasks().Start(task);
            _logic.DownLoadCommand(task);
            Assert.Equal(TaskStatus.Complete, task.TaskStatus);
            return to + task.LocalFileName;
        }

        [Fact]
        public void MultiBlockUploadComesBackByteForByteAndSameContentGoesUpInstantly()
        {
            // 2 MB + 12,345 bytes is above the 1 MB single-upload limit, so it goes up as two full
            // blocks and one 12,345-byte block.
            string src = MakeFile("blocks.bin", 2 * MB + 12345, 1);
            TaskEntity task = Upload(src);
            Assert.Equal(TaskStatus.Complete, task.TaskStatus);
            FileEntity cloud = Cloud("blocks.bin");
            Assert.Equal(new FileInfo(src).Length, cloud.FileSize);
            Assert.Equal(File.ReadAllBytes(src), File.ReadAllBytes(Download(cloud)));

            // the same bytes under another name: the check finds them, nothing is sent (a block alone waits 2 s)
            string copy = Path.Combine(_dir, "again.bin");
            File.Copy(src, copy);
            var watch = Stopwatch.StartNew();
            Assert.Equal(TaskStatus.Complete, Upload(copy).TaskStatus);
            // 1900 ms is under the 2 s that even one sent block takes, so the bound proves no
            // block was transferred.
            Assert.InRange(watch.ElapsedMilliseconds, 0, 1900);
            Assert.Equal(cloud.Md5, Cloud("again.bin").Md5);

            // a small file goes in one request
            Assert.Equal(TaskStatus.Complete, Upload(MakeFile("small.txt", 20000, 2)).TaskStatus);
            Assert.Equal(20000, Cloud("small.txt").FileSize);
        }

        [Fact]
        public void SameNameUploadFailsUntilCoveredAsNewVersionOrRenamed()
        {
            string folder = Path.Combine(_dir, "second");
            Directory.CreateDirectory(folder);
            Upload(MakeFile("same.txt", 30000, 3));
            string other = Path.Combine(folder, "same.txt");
            // 20 counting bytes plus 10,000 zeros make 10,020 bytes whose content differs from the
            // first same.txt, so only the name clashes and the server cannot match it by content.
            File.WriteAllBytes(other, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20 }.Concat(new byte[10000]).ToArray());

            TaskEntity conflict = Upload(other);
            Assert.Equal(TaskStatus.Failed, conflict.TaskStatus);
            Assert.Equal("errorSameFile", conflict.ErrStatusCode);

            // FrmTranTask "ignorename" (cover): the same task again with IgnoreSame
            TaskEntity cover = Upload(other, 0, t => t.IgnoreSame = true);
            Assert.Equal(TaskStatus.Complete, cover.TaskStatus);
            FileEntity covered = Cloud("same.txt");
            // Covering an existing name keeps the file and raises its version from 1 to 2.
            Assert.Equal(2, covered.Version);
            Assert.Equal(10020, covered.FileSize);

            // FrmTranTask "rename": another name
            Assert.Equal(TaskStatus.Complete, Upload(other, 0, t => t.FileName = "same (renamed).txt").TaskStatus);
            Assert.Equal(10020, Cloud("same (renamed).txt").FileSize);
        }

        [Fact]
        public void StoppedUploadResumesFromTheBytesTheServerReports()
        {
            string src = MakeFile("resume-up.bin", 3 * MB + 777, 4);
            // Built by hand instead of through Upload, so the stopper thread can be running before
            // UploadLocaCheck blocks the test thread.
            var task = _fts.AddNormalUploadTask(0, FileEntityType.personal, new FileInfo(src), false, 0, 0);
            MyCache.GetUploadTasks().InsertTask(task);
            MyCache.GetUploadTasks().Start(task);
            // FrmTranTask "stop" once the first block is on the server
            var stopper = new Thread(() =>
            {
                while (task.StartPosition <= 0) Thread.Sleep(20);
                // StartPosition rises above 0 once the first block is on the server, and only then
                // is the stop id set for this task.
                MyCache.upLoadStopTaskId = task.TaskId;
            });
            stopper.Start();
            _logic.UploadLocaCheck(task);
            stopper.Join();
            Assert.NotEqual(TaskStatus.Complete, task.TaskStatus);

            // Asks the server, by this task's MD5, how many bytes it already holds for the file.
            FileNewDTO check = new FileService().UploadCheck(task.FileSize, 0, "onlinedisk", task.FileMd5, false, 0, task.FileName, 0, 0, "", 0, "", 0, 0, "section", false);
            Assert.Equal(0, check.uploadedSize % MB);
            // Stopped after the first block, the server should hold whole blocks, 1 or 2 MB; a
            // stop during a later block could leave 2 MB.
            Assert.InRange(check.uploadedSize, MB, 2 * MB);
            // Ceiling division of the remaining bytes: for 3 MB + 777 bytes with 1 MB held, (2 MB
            // + 777 + MB − 1) / MB = 3 blocks; with 2 MB held it gives 2.
            long rest = (task.FileSize - check.uploadedSize + MB - 1) / MB;

            // "start": the same task runs again and sends only the rest
            MyCache.GetUploadTasks().RestartTask(TaskMode.Upload, task);
            var watch = Stopwatch.StartNew();
            _logic.UploadLocaCheck(task);
            Assert.Equal(TaskStatus.Complete, task.TaskStatus);
            // With 3 blocks left the bound is 7,500 ms, below the 8,000 ms that four blocks from
            // the start would take.
            Assert.InRange(watch.ElapsedMilliseconds, 0, rest * 2000 + 1500);   // blocks take 2 s each; from 0 it would be 4
            Assert.Equal(File.ReadAllBytes(src), File.ReadAllBytes(Download(Cloud("resume-up.bin"))));
        }

        [Fact]
        public void DownloadResumesAPartialCacheWithARangeRequest()
        {
            string src = MakeFile("resume-down.bin", MB + 4321, 5);
            Upload(src);
            FileEntity cloud = Cloud("resume-down.bin");
            // 300,000 'K' bytes can't match the random source, so finding them at the front of the
            // result shows that this part was kept and not fetched again.
            byte[] kept = Enumerable.Repeat((byte)'K', 300000).ToArray();
            // a cache left by an earlier attempt (the url it had is kept on the task); only the rest is fetched and appended
            string local = Download(cloud, null, t =>
            {
                File.WriteAllBytes(t.LocalPath + t.LocalFileName + ".cache", kept);
                // The task is given the url that the earlier attempt would have stored, alongside
                // the .cache file written above.
                t.DownLoadUrl = "download/file?fileid=" + cloud.FileId;
            });
            byte[] got = File.ReadAllBytes(local);
            byte[] want = File.ReadAllBytes(src);
            Assert.Equal(want.Length, got.Length);
            Assert.Equal(kept, got.Take(kept.Length));
            // The length, the kept prefix and the source bytes from offset 300,000 onward together
            // show that only the rest was fetched and appended.
            Assert.Equal(want.Skip(kept.Length), got.Skip(kept.Length));
        }

        [Fact]
        public void TaskQueueKeepsTasksAcrossAReopenAndRestartsUnfinishedOnes()
        {
            // A separate store file in this test's folder, apart from the MyCache upload and
            // download queues.
            string db = Path.Combine(_dir, "queue", "UploadTasks.db40");
            TaskQueue queue = TaskQueue.CreateInstance(db);
            TaskEntity running = _fts.AddNormalUploadTask(0, FileEntityType.personal, new FileInfo(MakeFile("q1.bin", 10, 6)), false, 0, 0);
            TaskEntity paused = _fts.AddNormalUploadTask(0, FileEntityType.personal, new FileInfo(MakeFile("q2.bin", 10, 7)), false, 0, 0);
            TaskEntity done = _fts.AddNormalUploadTask(0, FileEntityType.personal, new FileInfo(MakeFile("q3.bin", 10, 8)), false, 0, 0);
            foreach (var t in new[] { running, paused, done }) queue.InsertTask(t);
            queue.Start(running);
            queue.Stop(TaskMode.Upload, paused);
            queue.CompleteEx(done);
            // Waits longer than the 2 s write timer so all three states are on disk before Close.
            Thread.Sleep(2600);   // the store writes on its 2 s timer
            queue.Close();

            queue = TaskQueue.CreateInstance(db);
            Assert.Equal(TaskStatus.Processing, queue.GetTaskByTaskId(running.TaskId).TaskStatus);
            Assert.Equal(TaskStatus.Pause, queue.GetTaskByTaskId(paused.TaskId).TaskStatus);
            // GetTaskByShow counts the completed task too, giving 3.
            Assert.Equal(3, queue.GetTaskByShow(false, TaskMode.Upload).Count);
            // the scheduler's first start: what was running when the program ended waits again, paused stays paused
            queue.ResRuntartTask();
            // After the restart only the formerly running task is listed as pending; the paused
            // and completed ones are not.
            Assert.Equal(new[] { running.TaskId }, queue.GetTaskList(TaskMode.Upload, false, 10).Select(t => t.TaskId));
            // FrmTranTask "start all", then "clear finished"
            queue.ALLStartTask(TaskMode.Upload);
            // Start-all adds the paused task to the list, giving 2; the completed one still isn't
            // listed.
            Assert.Equal(2, queue.GetTaskList(TaskMode.Upload, false, 10).Count);
            queue.DeleteTaskComplete(TaskMode.Upload);
            Assert.Null(queue.GetTaskByTaskId(done.TaskId));
            queue.Close();
        }

        private static void WaitFor(Func<bool> done)
        {
            // Polls for up to 150 × 100 ms = 15 s and returns quietly on time-out, so the
            // assertion that follows reports the failure.
            for (int i = 0; i < 150 && !done(); i++) Thread.Sleep(100);
        }

        [Fact]
        public void QueuedFilesFoldersAndDownloadsAreStartedByTheScheduler()
        {
            // Raises the limit of concurrent transfers from the constructor's 2, so the file and
            // folder uploads started by the scheduler can run together.
            MyCache.TransferringTaskQueenNo = 10;
            string a = MakeFile("sched-a.bin", 9000, 9);
            string tree = Path.Combine(_dir, "tree");
            Directory.CreateDirectory(Path.Combine(tree, "sub", "deep"));
            string b = MakeFile(Path.Combine("tree", "sub", "deep", "b.bin"), 12000, 10);
            MakeFile(Path.Combine("tree", "top.txt"), 100, 11);
            // A single call queues both a loose file and a whole folder tree.
            _op.AddUploadTask(new[] { a, tree }, 0, string.Empty, FileEntityType.personal, false, 0, 0, 0);
            DownloadUploadTaskManage.StartTask(TaskMode.Upload);
            int page; bool last;
            Func<long, string, FileEntity> find = (folder, name) =>
                _op.LoadGridOrderByType(folder, FileEntityType.personal, false, 0, 0, FileModeType.My, 0, 0, out page, out last).FirstOrDefault(f => f.FileName == name);
            WaitFor(() => find(0, "sched-a.bin") != null && find(0, "tree") != null);
            Assert.Equal(9000, find(0, "sched-a.bin").FileSize);
            // the folder tree is made on the server first (sc/tree/folder), then each file goes into its folder
            FileEntity sub = find(find(0, "tree").FileId, "sub");
            FileEntity deep = find(sub.FileId, "deep");
            WaitFor(() => find(deep.FileId, "b.bin") != null);
            Assert.Equal(12000, find(deep.FileId, "b.bin").FileSize);
            Assert.Equal(100, find(find(0, "tree").FileId, "top.txt").FileSize);
            // GvDocInfo's 下载 walks a folder only when the list gives it a size above 0: all it holds
            Assert.Equal(12100, find(0, "tree").FileSize);

            string to = Path.Combine(_dir, "sched-down") + Path.DirectorySeparatorChar;
            FileEntity cloud = find(0, "sched-a.bin");
            _op.NewDownLoadTask(to, cloud.FileId, cloud.FileSize, cloud.FileName, FileEntityType.personal, cloud.Md5, 0, false, 0);
            DownloadUploadTaskManage.StartTask(TaskMode.Download);
            WaitFor(() => File.Exists(to + "sched-a.bin"));
            Assert.Equal(File.ReadAllBytes(a), File.ReadAllBytes(to + "sched-a.bin"));
        }

        [Fact]
        public void OnlineEditLocksDownloadsAndSendsTheSavedCopyAsANewVersionThenUnlocks()
        {
            string src = MakeFile("edit.docx", 40000, 11);
            Upload(src);
            FileEntity file = _op.GetFileInfo(Cloud("edit.docx").FileId, FileEntityType.personal, 0);
            // GvDocInfo.DocItemDoubleClick on an editable type: lock (shown to everyone), then open for editing
            Assert.True(_op.LockDocById(file.FileId, "onlinedisk"));
            // The lock reports the display name of the logged-on user, not the login name.
            Assert.Equal("Carol Zhang", _op.GetFileAttribute(file.FileId, FileEntityType.personal).lockByDTO.lockByUser);
            string cache = Path.Combine(_dir, "cache") + Path.DirectorySeparatorChar;
            if (!_recentDocsListening)
            {
                // the recent-documents window (FrmIsinteractTranTask, made with the main window) listens for edit changes
                _logic.InteractEvent += () => { };
                _recentDocsListening = true;
            }
            // The editable copy lands in the cache folder as edit_<fileId>.docx, the path the next
            // line builds.
            _op.OpenFileClick(file, cache, "edit_" + file.FileId, ".docx", 0, 0);
            string local = cache + "edit_" + file.FileId + ".docx";
            WaitFor(() => File.Exists(local));
            Assert.Equal(File.ReadAllBytes(src), File.ReadAllBytes(local));

            // the user saves and closes it: a new version goes up, then the lock is released
            Thread.Sleep(1100);
            File.AppendAllText(local, "edited");
            Func<FileEntity> now = () => _op.GetFileAttribute(file.FileId, FileEntityType.personal);
            WaitFor(() => now().Version == file.Version + 1 && now().lockByDTO == null);
            Assert.Equal(file.Version + 1, now().Version);
            // 40,000 original bytes plus the 6 bytes of "edited" make 40,006.
            Assert.Equal(40006, now().FileSize);
            Assert.Null(now().lockByDTO);

            // an edit of the old version is refused
            string old = MakeFile("edit-old.docx", 50000, 12);
            // The task names file.Version, which is now one behind the server after the save
            // above, so the server refuses it with errorVersionConflict.
            TaskEntity stale = _fts.AddInteractUploadTask(file.FileId, 0, file.Version, file.FileName, FileEntityType.personal, new FileInfo(old), 0, 0, TaskStatus.WaitToTransmit);
            _logic.UploadLocaCheck(stale);
            Assert.Equal("errorVersionConflict", stale.ErrStatusCode);
        }
    }
}
