/*
 * Drives colleague sharing, external links, labels and reminders, document preview and approval
 * flows against the shared test server, through BaseOpreator and the domain FileService. Helpers
 * log on as a given account with a password derived from its name, upload a small personal file,
 * or load one grid page in a given mode. Some tests act as one account and then switch the cached
 * logon to another to see the result from the recipient's side. Because DomainCache is static and
 * each logon overwrites it, the class sits in the DomainCache collection and never runs alongside
 * other cache users.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.core;
using Newtonsoft.Json;
using WebSocket4Net;
using Xunit;

namespace ixvatro.tests
{
    /// <summary>
    /// Sharing with colleagues, external links, tags and stars, approvals against the stand-in server,
    /// through BaseOpreator and the domain FileService as FrmShareAccess, FrmFileLinks/GvLinksDoc,
    /// FrmSelecteTag/GvCollectDoc and FrmApprove/FrmApproveDetail/GvApprovedDoc call them.
    /// </summary>
    [Collection("DomainCache")]
    public class ShareServerTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture _server;
        private readonly FileService _fs = new FileService();
        /// <summary>
        /// xUnit creates a new instance per test, so the operator and service in these fields are
        /// never shared between tests.
        /// </summary>
        private readonly BaseOpreator _op = BaseOpreator.CIOpreatorFLogic();
        /// <summary>
        /// P is the area string passed to every file, link and label call below.
        /// </summary>
        private const string P = "onlinedisk";

        public ShareServerTests(ServerFixture server)
        {
            _server = server;
            server.Point();
            DomainCache.OutCode = null;
        }

        private LogonReaultDTO As(string account)
        {
            // As returns the logon result that FilesServerTests.Logon has just stored in
            // DomainCache.
            FilesServerTests.Logon(_server, account, account + "123");
            return DomainCache.LogonDTO;
        }

        /// <summary>A personal file of the current user (upload/single as the transfer queue sends small files).</summary>
        private FileNewDTO Upload(string name, string text)
        {
            // Each upload is written into its own fresh temp folder, and its MD5 is computed from
            // that local copy before sending.
            string local = Path.Combine(Repo.TempDir(), name);
            File.WriteAllText(local, text);
            return _fs.UploadFile(new FileInfo(local), 0, P, false, name, FileHelper.GetMD5(local), 0, 0, 0, true);
        }

        private List<FileEntity> Load(FileModeType mode, long folderId = 0, long shareId = 0)
        {
            int page; bool last;
            // The page index and last-page flag are discarded; callers only need the entities of
            // the first load.
            return _op.LoadGridOrderByType(folderId, FileEntityType.personal, false, 0, 0, mode, shareId, 0, out page, out last);
        }

        [Fact]
        public void ShareThenTheRecipientSeesItUnderSharedToMeWithThatPermission()
        {
            As("alice");
            FileNewDTO folder = _fs.NewFolder(0, "plans", P, 0);
            // A subfolder is created so the recipient can later browse into the shared folder and
            // find it.
            _fs.NewFolder(folder.fileId, "q3", P, 0);
            // The second user gets no operation; the server reports it as PREVIEW, which is
            // asserted below.
            var users = new List<ShareUserParam> { new ShareUserParam { userId = 102, operation = ShareOperationType.EDIT }, new ShareUserParam { userId = 103 } };
            Assert.Equal(2, _op.EditShareInfo(folder.fileId, true, 0, users, new List<long>()).users.Count);
            ShareDTO share = _op.GetShareInfo(folder.fileId, FileEntityType.FILE.ToFileType());
            Assert.Equal(ShareOperationType.PREVIEW, share.users.Single(u => u.userId == 103).operation);
            Assert.Equal("Bob Li", share.users.Single(u => u.operation == ShareOperationType.EDIT).name);
            // This call keeps only the first user and passes 103 in the removal list, so that
            // account must see nothing shared afterwards.
            _op.EditShareInfo(folder.fileId, true, 0, users.Take(1).ToList(), new List<long> { 103 });     // carol removed
            // The owner's own Share listing must still include the folder after the removal.
            Assert.Contains(_fs.GetShareFiles(P, DtoConverter.ToModeType(FileModeType.Share), 80, "", 0, 0, 0, 0).files, f => f.fileId == folder.fileId);

            As("bob");
            // Assert.Single fails if the recipient sees anything besides the one folder.
            FileEntity got = Assert.Single(Load(FileModeType.ShareToMe));
            Assert.Equal("plans", got.FileName);
            Assert.Equal(FileModeType.SHARETOME, got.mode);
            Assert.Equal(ShareOperationType.EDIT, got.shareOperation);
            Assert.True(got.write && got.read);
            // Browsing inside the shared folder needs both its id and the share id taken from the
            // listed entity.
            Assert.Equal("q3", Assert.Single(Load(FileModeType.ShareToMe, got.FileId, got.shareId)).FileName);
            As("carol");
            Assert.Empty(Load(FileModeType.ShareToMe));
        }

        /// <summary>FrmSelectPersonnelss lists each department's people from the contact record FrmLogin.GetUserContactList fills (one entry per colleague).</summary>
        [Fact]
        public void ThePickerFindsEveryColleagueOfADepartment()
        {
            As("alice");
            // The contact record lives in a temp file, so the test writes no real contact store.
            var record = ixvatro.torvenex.repository.UserContactRecord.CreateInstance(Path.Combine(Repo.TempDir(), "UserContact.db40"));    // MyCache.InitUserContactRecord
            foreach (long dept in new long[] { 10, 20 })
                foreach (UserNewDTO u in new DeptService().GetOrganizationInfoByDeptId(dept).users)
                {
                    // The department id is set from the loop, so each user is stored under the
                    // department it was fetched for.
                    u.deptId = dept;
                    record.InserUser(u);
                }
            // Commit is called before any query so the inserts are written before they are read
            // back.
            record.Commit();
            Assert.Equal(new[] { "alice", "erin" }, record.GetUserListByDeptId(10).Select(u => u.userName).OrderBy(n => n));
            Assert.Equal("carol", Assert.Single(record.GetUserListByDeptId(20)).userName);
        }

        [Fact]
        public void LinkWithPasswordIsChangedDisabledAndCancelled()
        {
            As("alice");
            FileNewDTO file = Upload("report.txt", "quarterly numbers");
            FileNewDTO other = Upload("notes.txt", "n");
            LinkNewDTO link = _fs.CreateLink(file.fileId, P, ShareType.Preview, "abc123");
            // A second link on another file gives the link list two entries to check and cancel
            // later.
            _fs.CreateLink(other.fileId, P, ShareType.Preview, "xyz789");
            string page = "http://" + DomainCache.ServerName + "/os/share.html?pc=" + link.linkCode;
            using (var web = new WebClient { Encoding = Encoding.UTF8 })
            {
                // A wrong password must not reveal the file name on the share page, while the
                // right one does.
                Assert.DoesNotContain("report.txt", web.DownloadString(page + "&pwd=wrong"));
                Assert.Contains("report.txt", web.DownloadString(page + "&pwd=abc123"));

                // FrmFileLinks.UpdateLink: download type, a new password, an expiry; then the switch off (2)
                long expiry = DateHelper.LocaTimeTojavaDate(DateTime.Now.AddDays(3));
                Assert.True(_fs.UpdateLink(expiry, file.fileId, P, link.linkId, "new456", "Download", 0));
                // After the update the new password opens the download endpoint directly and
                // returns the file's text.
                Assert.Equal("quarterly numbers", web.DownloadString("http://" + DomainCache.ServerName + "/os/share/file?code=" + link.linkCode + "&pwd=new456"));
                LinkNewDTO changed = _fs.GetLinkById(link.linkId, P);
                Assert.Equal(expiry, changed.expirationTime);
                Assert.Equal("new456", changed.password);
                _fs.UpdateLink(expiry, file.fileId, P, link.linkId, "new456", "Download", 2);
                // Once the link is switched off, even the current password no longer shows the
                // file.
                Assert.DoesNotContain("report.txt", web.DownloadString(page + "&pwd=new456"));
            }

            // GvLinksDoc: the link list, then cancel one (FrmFileLinks) and the rest (GvLinksDoc.CancelLinks)
            int pageIndex = 0; bool last = false; long count = 0;
            // GetLinkFiles pages through its ref arguments; pageIndex is reset to 0 before the
            // second listing so it starts from the first page again.
            List<FileEntity> listed = _op.GetLinkFiles(P, DtoConverter.ToModeType(FileModeType.Link), 0, "", 0, 0, ref pageIndex, ref last, ref count);
            Assert.Equal(new[] { "notes.txt", "report.txt" }, listed.Select(f => f.FileName));
            Assert.True(_fs.DeleteLink(link.linkId, P, false));
            // A deleted link can no longer be fetched; the lookup throws with errorFileNotFound as
            // its message.
            Assert.Equal("errorFileNotFound", Assert.ThrowsAny<Exception>(() => _fs.GetLinkById(link.linkId, P)).Message);
            Assert.True(_op.deleteLinks(P, listed.Where(f => f.FileName == "notes.txt").Select(f => f.LinkDTO.linkId).ToList()));
            pageIndex = 0;
            // After both cancellations the link list is empty.
            Assert.Empty(_op.GetLinkFiles(P, DtoConverter.ToModeType(FileModeType.Link), 0, "", 0, 0, ref pageIndex, ref last, ref count));
        }

        [Fact]
        public void TagsUpToThreeAndStarsWithTheirList()
        {
            As("alice");
            FileNewDTO file = Upload("tagged.txt", "t");
            _op.SetFileLabels(file.fileId, P, new List<LabelDTO> { new LabelDTO { name = "urgent" }, new LabelDTO { name = "q3" } });
            List<LabelDTO> lib = _op.GetLabels().labels;
            // The label library lists the new names in the order they were set.
            Assert.Equal(new[] { "urgent", "q3" }, lib.Select(l => l.name));
            Assert.Equal(2, _op.GetFileInfo(file.fileId, FileEntityType.personal, 0).labels.Count);
            // Two existing labels plus two new ones make four, which the server refuses with
            // errorFileLabelOver.
            var four = lib.Concat(new[] { new LabelDTO { name = "a" }, new LabelDTO { name = "b" } }).ToList();
            Assert.Equal("errorFileLabelOver", Assert.ThrowsAny<Exception>(() => _op.SetFileLabels(file.fileId, P, four)).Message);
            _op.RemoveLabels(lib.Take(1).ToList());                                 // delete "urgent" from the library
            // Removing a label from the library also removes it from the file, leaving only the
            // other one.
            Assert.Equal("q3", Assert.Single(_op.GetFileInfo(file.fileId, FileEntityType.personal, 0).labels).name);

            // The file is starred, then must show Remind in its info and be the only entry in the
            // remind list.
            Assert.True(_op.RemindFiles(new List<long> { file.fileId }, P));
            Assert.True(_op.GetFileInfo(file.fileId, FileEntityType.personal, 0).Remind);
            FilesDTO starred = _fs.GetReminds(80, 0, FileEntityType.enterprise.ToFileType(), "", 0, 0, DtoConverter.ToModeType(FileModeType.Remind));
            Assert.Equal("tagged.txt", Assert.Single(starred.files).fileName);
            // Unstarring empties the remind list again.
            Assert.True(_op.RemoveRemindFile(new List<long> { file.fileId }, P, false));
            Assert.Empty(_fs.GetReminds(80, 0, FileEntityType.enterprise.ToFileType(), "", 0, 0, DtoConverter.ToModeType(FileModeType.Remind)).files);
        }

        /// <summary>GvDocInfo.OpenAndFilter PreViewDoc: conversion asked, F5 polled until convStatus &gt; 0, then preview/check gives the converted pdf.</summary>
        [Fact]
        public void PreviewConvertsTheDocumentAndServesTheConvertedPdf()
        {
            As("alice");
            // A minimal docx is built by hand: a zip holding only word/document.xml with one text
            // run.
            string local = Path.Combine(Repo.TempDir(), "plan.docx");
            using (var zip = new System.IO.Compression.ZipArchive(File.Create(local), System.IO.Compression.ZipArchiveMode.Create))
            using (var w = new StreamWriter(zip.CreateEntry("word/document.xml").Open()))
                w.Write("<w:document xmlns:w=\"x\"><w:body><w:p><w:r><w:t>Plan for Q3</w:t></w:r></w:p></w:body></w:document>");
            FileNewDTO doc = _fs.UploadFile(new FileInfo(local), 0, P, false, "plan.docx", FileHelper.GetMD5(local), 0, 0, 0, false);
            // Before conversion has been asked for, the preview check throws with errorProcessing
            // as its message.
            Assert.Equal("errorProcessing", Assert.ThrowsAny<Exception>(() => _op.PreviewDocCheck(doc.fileId, 0, P, 0)).Message);
            Assert.True(_op.FileConv(doc.fileId, P, "1"));
            // The file info reports convStatus above zero once the conversion call has returned
            // true.
            Assert.True(_op.GetFileInfo(doc.fileId, FileEntityType.personal, 0).convStatus > 0);
            string url = _op.PreviewDocCheck(doc.fileId, 0, P, 0);
            // ISO-8859-1 maps every byte to one character, so the PDF bytes survive as a string
            // for the text checks.
            using (var web = new WebClient { Encoding = Encoding.GetEncoding("ISO-8859-1") })
            {
                string pdf = web.DownloadString("http://" + DomainCache.ServerName + url);
                Assert.StartsWith("%PDF", pdf);
                // The PDF text operator showing the run's text proves the document content was
                // converted, not just wrapped.
                Assert.Contains("(Plan for Q3) Tj", pdf);
                // The viewer page for the file must embed the same preview URL.
                Assert.Contains(url, web.DownloadString("http://" + DomainCache.ServerName + "/os/pdfviewer.html?fi=" + doc.fileId + "&file=" + url));
            }
        }

        [Fact]
        public void ApprovalIsStartedThenApprovedOrRejectedAndTheStarterIsTold()
        {
            LogonReaultDTO alice = As("alice");
            FileNewDTO contract = Upload("contract.txt", "c");
            FileNewDTO offer = Upload("offer.txt", "o");
            Assert.True(_op.CheckApproval(contract.fileId, P, 0));
            Assert.True(_fs.ApprovalFile(0, 102, contract.fileId, 1, P, "please sign", 0));      // FrmApprove
            Assert.True(_fs.ApprovalFile(0, 102, offer.fileId, 1, P, "please check", 0));
            // A second approval check on a file already sent for approval throws with
            // errorFileInApproval as its message.
            Assert.Equal("errorFileInApproval", Assert.ThrowsAny<Exception>(() => _op.CheckApproval(contract.fileId, P, 0)).Message);

            // The starter's socket is opened before anyone decides, so the notifications sent
            // during the decisions are caught.
            var told = new BlockingCollection<MsgContentDTO>();
            var socket = new WebSocket("ws://" + DomainCache.ServerName + "/socket.io/?ei=1&ut=" + alice.ut + "&ui=101&ci=" + alice.ocid + "&eio = 3&t=" + Guid.NewGuid() + "&transport=websocket&sid=");
            // Only frames starting with 42 carry events; the JSON is cut from the first brace and
            // the last character of the frame is dropped before parsing.
            socket.MessageReceived += (s, e) => { if (e.Message.StartsWith("42")) told.Add(JsonConvert.DeserializeObject<MsgContentDTO>(e.Message.Substring(e.Message.IndexOf("{"), e.Message.Length - e.Message.IndexOf("{") - 1))); };
            socket.Open();
            // The wait for the open socket is capped at 100 tries of 100 ms, about ten seconds.
            for (int i = 0; i < 100 && socket.State != WebSocketState.Open; i++) System.Threading.Thread.Sleep(100);
            try
            {
                As("bob");
                int page = 0; bool last = false;
                List<FlowDTO> waiting = _op.GetApprovalFiles("", FlowMode.WaitingApproval, ref page, ref last).flows;
                // The waiting list is newest first, so the second entry is the contract, which the
                // detail call below opens.
                Assert.Equal(new[] { "offer.txt", "contract.txt" }, waiting.Select(f => f.fileName));
                FlowDTO flow = _op.GetApprovalFileDetail(waiting[1].flowId);                     // FrmApproveDetail
                Assert.Equal(1, Assert.Single(flow.approvals).status);
                Assert.True(_fs.ApprovalFile(flow.flowId, 102, contract.fileId, 3, P, "fine", 0));
                // The contract gets status 3 and the offer status 4, each with its own comment.
                Assert.True(_fs.ApprovalFile(waiting[0].flowId, 102, offer.fileId, 4, P, "too low", 0));
                page = 0;
                Assert.Empty(_op.GetApprovalFiles("", FlowMode.WaitingApproval, ref page, ref last).flows);
                page = 0;
                // Both decided flows now leave the waiting list and appear under Others.
                Assert.Equal(2, _op.GetApprovalFiles("", FlowMode.Others, ref page, ref last).flows.Count);

                As("alice");
                page = 0;
                List<FlowDTO> mine = _op.GetApprovalFiles("", FlowMode.MyApproval, ref page, ref last).flows;
                // The starter's own list is also newest first: the offer with status 4, then the
                // contract with status 3.
                Assert.Equal(new[] { 4, 3 }, mine.Select(f => f.status));
                Assert.Equal("too low", mine[0].approvals[0].comment);
                var bodies = new List<MsgApproveBodyDTO>();
                // Up to two Flow messages from sender -2 are collected, waiting at most ten
                // seconds for each.
                while (bodies.Count < 2 && told.TryTake(out MsgContentDTO m, 10000))
                    if (m.type == "Flow" && m.senderId == -2) bodies.Add(JsonConvert.DeserializeObject<MsgApproveBodyDTO>(m.body));
                // Notifications arrive in the order the decisions were made, so the contract's
                // status 3 comes first.
                Assert.Equal(new[] { 3, 4 }, bodies.Select(b => b.status));
                Assert.Equal(mine[1].flowId, bodies[0].flowId);
                // Once decided, the contract can be sent for approval again.
                Assert.True(_op.CheckApproval(contract.fileId, P, 0));
            }
            finally { socket.Close(); }
        }
    }
}
