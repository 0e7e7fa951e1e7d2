using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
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
    /// The chat jobs against the stand-in server. Alice is the client: her socket channel
    /// (NetSocketMsg, opened as the main window opens it), ChatOpreator and her local message store
    /// (ChatMsgRecord). Bob (and carol) are the other side: a second socket opened with the URL
    /// NetSocketMsg builds, frames read and written the way NetSocketMsg/ChatOpreator do, and their
    /// calls through the domain services.
    /// </summary>
    [Collection("DomainCache")]
    public class ChatServerTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture _server;
        private readonly Who _alice;

        /// <summary>
        /// Pairs a logon result (token ut, account, ocid) with that user's info; Peer builds its
        /// socket URL from both, and As uses Lg as the token.
        /// </summary>
        public class Who { public LogonReaultDTO Lg; public UserNewDTO User; }

        public ChatServerTests(ServerFixture server)
        {
            _server = server;
            // Called once per test, before any service call below.
            server.Point();
            DomainCache.OutCode = null;
            _alice = Logon("alice", "alice123");
            Use(_alice);
            // Filled only when empty, using 101, which is alice's id as asserted in the tests
            // below (senderId 101, receiverId 101).
            if (MyCache.tmpLoginUser == null) MyCache.tmpLoginUser = new UserEntity { UserId = 101, UserName = "alice" };
            NetSocketMsg net = NetSocketMsg.CINetSocketMsg();
            // A main window of an earlier test (FrmHome_Load) may have opened the channel to a server since
            // stopped: reconnect it now, as its own 30 s timer would once it is closed.
            var reconnect = typeof(NetSocketMsg).GetMethod("listenSocketCon_Elapsed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // Each poll reconnects only while the socket is Closed, so a channel that is still
            // connecting is left alone; the test fails if it is not Open within about 10 s.
            Until(() =>
            {
                if (net.socket.State == WebSocketState.Closed) reconnect.Invoke(net, new object[] { null, null });
                return net.socket.State == WebSocketState.Open;
            });
        }

        /// <summary>FrmLogin.CallLogonService and the current user, leaving DomainCache as it was.</summary>
        private static Who Logon(string account, string password)
        {
            // Saved and put back at the end, so logging bob or carol in does not change the
            // current user.
            LogonReaultDTO keep = DomainCache.LogonDTO;
            string ocid = new VersionService().GetOCID();
            // Set but not restored; later calls keep this key.
            DomainCache.PublicKey = new PublicKeyService().PublicKey();
            var who = new Who { Lg = new UserService().Logon(account, password, false, ocid, MyCache.IsPublic) };
            // Copied into the DTO because Peer sends ocid as its ci= parameter.
            who.Lg.account = account;
            who.Lg.ocid = ocid;
            DomainCache.LogonDTO = who.Lg;
            // Runs while this user's token is current in DomainCache, so it returns this user's
            // info.
            who.User = new UserService().GetCurrentUserInfo();
            DomainCache.LogonDTO = keep;
            return who;
        }

        private static void Use(Who who)
        {
            // Switches both token and user info; only the constructor does this, for alice.
            DomainCache.LogonDTO = who.Lg;
            DomainCache.UserInfo = who.User;
        }

        /// <summary>
        /// Runs a call with another user's token, then back to alice's. DomainCache.UserInfo stays
        /// alice: her socket channel reads it for every frame that arrives meanwhile.
        /// </summary>
        private T As<T>(Who who, Func<T> call)
        {
            DomainCache.LogonDTO = who.Lg;
            // The finally restores alice's token even when the call throws, as in the
            // errorNoPermission check.
            try { return call(); } finally { DomainCache.LogonDTO = _alice.Lg; }
        }

        private static void Until(Func<bool> done)
        {
            // Up to 100 polls 100 ms apart, about 10 s in all. The assertion calls done once more,
            // so a condition that turns true during the last sleep still passes. For example, a
            // condition met at 2.5 s ends the loop after 25 sleeps.
            for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(100);
            Assert.True(done());
        }

        /// <summary>The other user's socket.</summary>
        private sealed class Peer : IDisposable
        {
            /// <summary>
            /// Filled by the socket's receive callback and drained by Next on the test thread.
            /// </summary>
            private readonly BlockingCollection<MsgContentDTO> _got = new BlockingCollection<MsgContentDTO>();
            private readonly WebSocket _socket;

            public Peer(Who who)
            {
                // Same query as the client's channel: enterprise id, token, user id, ocid,
                // Engine.IO 3, a random t, websocket transport and an empty sid.
                _socket = new WebSocket("ws://" + DomainCache.ServerName + "/socket.io/?ei=" + who.User.entId + "&ut=" + who.Lg.ut + "&ui=" + who.User.userId + "&ci=" + who.Lg.ocid + "&eio=3&t=" + Guid.NewGuid() + "&transport=websocket&sid=");
                _socket.MessageReceived += (s, e) =>
                {
                    // Socket.IO event frames start with "42". The JSON is cut from the first '{'
                    // to just before the last character, so 42["message",{"a":1}] gives {"a":1}.
                    if (e.Message.StartsWith("42"))
                        _got.Add(JsonConvert.DeserializeObject<MsgContentDTO>(e.Message.Substring(e.Message.IndexOf("{"), e.Message.Length - e.Message.IndexOf("{") - 1)));
                };
                _socket.Open();
                // The constructor blocks until the socket is open, or fails after about 10 s.
                Until(() => _socket.State == WebSocketState.Open);
            }

            public MsgContentDTO Next(string type)
            {
                // Each TryTake waits up to 10 s, and the wait restarts after every frame. Frames
                // of other types are consumed and lost, so a later Next cannot see them.
                while (_got.TryTake(out MsgContentDTO m, 10000))
                    if (m.type == type) return m;
                throw new TimeoutException("no " + type);
            }

            public void Send(MsgContentDTO content)
            {
                // The content is wrapped in a MsgDTO of type "message", inside a Socket.IO
                // "message" event frame.
                _socket.Send("42[\"message\"," + JsonConvert.SerializeObject(new MsgDTO { type = "message", content = content }) + "]");
            }

            public void Dispose()
            {
                _socket.Close();
                // Waits for Closed, so the server has seen the disconnect before the test checks
                // bob's offline status.
                Until(() => _socket.State == WebSocketState.Closed);
            }
        }

        [Fact]
        public void MessageFromOneUserReachesTheOtherAndBothAreKept()
        {
            Who bob = Logon("bob", "bob123");
            var presence = new BlockingCollection<string>();
            // Records presence changes as text such as "102 online".
            PelrafenDelegate.UpdatedOtherUserStatusHandler seen = (id, online) => presence.Add(id + (online ? " online" : " offline"));
            NetSocketMsg.CINetSocketMsg().UpdatedOtherUserStatusEvent += seen;
            try
            {
                using (var peer = new Peer(bob))
                {
                    // The first presence event after bob's socket opens must be his going online.
                    Assert.True(presence.TryTake(out string joined, 10000));
                    Assert.Equal("102 online", joined);
                    var toBob = new TempUserClass { UserId = 102, UserName = "Bob Li" };
                    // Next skips only frames of other types. If the empty message had gone out as
                    // a Chat frame, got.body below would be "" and the test would fail.
                    ChatOpreator.CIOpreatorFLogic().SendMsg("", toBob);           // an empty message is not sent
                    ChatOpreator.CIOpreatorFLogic().SendMsg("hello bob", toBob);
                    MsgContentDTO got = peer.Next("Chat");
                    Assert.Equal("hello bob", got.body);
                    Assert.Equal(101, got.senderId);
                    Assert.Equal("Alice Wang", got.senderName);

                    peer.Send(new MsgContentDTO { type = "Chat", body = "hi alice", senderId = 102, senderName = "Bob Li", receiverId = 101, receiverName = "Alice Wang", sendTime = DateHelper.LocaTimeTojavaDate(DateTime.Now) });
                    // Waits until the reply is in alice's local record as unread under bob's id
                    // 102.
                    Until(() => MyCache.GetUserMsgRecord().GetUserMsgUnRead(102)?.Any(m => m.body == "hi alice" && !m.IsRead) == true);
                    // History for bob holds both directions: alice's sent text and bob's reply.
                    var history = MyCache.GetUserMsgRecord().GetUserMsgByUserIdEx(102, 0).Select(m => m.body).ToList();
                    Assert.Contains("hello bob", history);
                    Assert.Contains("hi alice", history);
                }
                // Disposing the peer at the end of the using block must produce bob's offline
                // event.
                Assert.True(presence.TryTake(out string left, 10000));
                Assert.Equal("102 offline", left);
            }
            finally
            {
                // Unsubscribed in finally because the NetSocketMsg singleton outlives this test.
                NetSocketMsg.CINetSocketMsg().UpdatedOtherUserStatusEvent -= seen;
            }
        }

        [Fact]
        public void RecentConversationsListTheUserWhoWroteToday()
        {
            Who bob = Logon("bob", "bob123");
            using (var peer = new Peer(bob))
            {
                peer.Send(new MsgContentDTO { type = "Chat", body = "recent?", senderId = 102, senderName = "Bob Li", receiverId = 101, receiverName = "Alice Wang", sendTime = DateHelper.LocaTimeTojavaDate(DateTime.Now) });
                // The message must be stored locally before the list is built from the local
                // cache.
                Until(() => MyCache.GetUserMsgRecord().GetUserMsgUnRead(102)?.Any(m => m.body == "recent?") == true);
            }
            BaseOpreator.CIOpreatorFLogic().InitOrgs();
            // The WinForms control is created and shown on the UI thread.
            ClientFormsTests.OnUiThread(() =>
            {
                ClientFormsTests.UseTestIcon();
                var host = new System.Windows.Forms.Form();
                var list = new ixvatro.torvenex.winform.usercontorl.ChatUserList();
                host.Controls.Add(list);
                host.Show();
                try
                {
                    // The list's first timer tick loads the contacts from the local cache.
                    ClientFormsTests.Pump(() => false, 10);
                    list.RecodeUserList();
                    // Private grid of recent conversations, read by reflection.
                    var recent = (Telerik.WinControls.UI.RadGridView)list.GetType().GetField("radGridView2", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(list);
                    Telerik.WinControls.UI.GridViewRowInfo bobRow = recent.Rows.Single(r => r.Cells["ID"].Value.ToString() == "102");
                    // A message from today shows only the time, for example "9:05" or "14:30".
                    Assert.Matches(@"^\d{1,2}:\d{2}$", bobRow.Cells["LastSendTime"].Value.ToString());
                }
                finally
                {
                    // Closed in finally so a failed assertion does not leave the form open.
                    host.Close();
                }
            });
        }

        [Fact]
        public void GroupIsCreatedJoinedChattedInAndDissolved()
        {
            Who bob = Logon("bob", "bob123"), carol = Logon("carol", "carol123");
            var groups = new DiscussionGroupService();
            using (var peer = new Peer(bob))
            {
                // FrmCreateDiscussionGroup: a new group (id 0) with the members picked
                GroupDTO g = groups.GroupEdit(0, "周报", "每周五", new List<long>(), new List<GroupMemberParam> { new GroupMemberParam { userId = 102, type = "member" } });
                Assert.Equal("manager", g.memberType);
                Assert.Equal(g.groupId, peer.Next("GAM").groupId);
                // ChatContent.RightArea add member; carol joins and sees the group with its members
                groups.GroupEdit(g.groupId, g.name, g.notice, new List<long>(), new List<GroupMemberParam> { new GroupMemberParam { userId = 103, type = "member" } });
                GroupDTO carols = As(carol, () => groups.GetGroupList(0, 80)).groups.Single(x => x.groupId == g.groupId);
                Assert.Equal("member", carols.memberType);
                // Sorted so the check does not depend on the order the server lists members.
                Assert.Equal(new long[] { 101, 102, 103 }, groups.GetGroupUserList(g.groupId, "", 0, 80).users.Select(u => u.userId).OrderBy(x => x));

                // IsGroup routes the message to the group, so bob gets it as a GroupChat frame
                // carrying the group id.
                ChatOpreator.CIOpreatorFLogic().SendMsg("周报请交", new TempUserClass { UserId = g.groupId, UserName = g.name, IsGroup = true });
                MsgContentDTO got = peer.Next("GroupChat");
                Assert.Equal(g.groupId, got.groupId);
                Assert.Equal("周报请交", got.body);

                // a member may only leave; the owner dissolves
                Assert.Equal("errorNoPermission", Assert.ThrowsAny<Exception>(() => As(bob, () => groups.RemoveGroup(g.groupId))).Message);
                // Carol removes herself, and the group then drops out of her list.
                Assert.True(As(carol, () => groups.GroupMember(g.groupId, 103)));
                Assert.DoesNotContain(As(carol, () => groups.GetGroupList(0, 80)).groups, x => x.groupId == g.groupId);
                // Alice, as owner, dissolves the group, and it also disappears from bob's list.
                Assert.True(groups.RemoveGroup(g.groupId));
                Assert.DoesNotContain(As(bob, () => groups.GetGroupList(0, 80)).groups, x => x.groupId == g.groupId);
            }
        }

        [Fact]
        public void SentFileIsAcceptedAndDownloadedByTheReceiver()
        {
            Who bob = Logon("bob", "bob123");
            var files = new FileService();
            string local = Path.Combine(Repo.TempDir(), "plan.txt");
            File.WriteAllText(local, "the plan");
            // bob sends a cloud file from his personal space (ChatContent.GroupMembersAndSendArea PicSendCloudFile_Click)
            FileNewDTO own = As(bob, () => files.UploadFile(new FileInfo(local), 0, "onlinedisk", false, "plan.txt", FileHelper.GetMD5(local), 0, 0, 0, true));
            // Sent to alice (101). The sent copy has its own fileId, which differs from his
            // original.
            SendFileDTO sent = As(bob, () => files.SendFiles(0, 101, "onlinedisk", "", new List<long> { own.fileId }));
            long sentId = sent.files.Single().fileId;

            // alice's socket channel stores the file message; ChatFileMsg accepts it (H2) and downloads her copy
            MsgContentDTO msg = null;
            // Alice's socket channel stores a DSFile message that can be found by the sent file's
            // id.
            Until(() => (msg = MyCache.GetUserMsgRecord().GetmsgByFileId(sentId)) != null);
            Assert.Equal("DSFile", msg.type);
            Assert.Equal("plan.txt", msg.msgFileBody.fileDTO.name);
            // Alice accepts the sent file as her own copy from sender 102 (bob); the copy gets a
            // new fileId.
            FileNewDTO mine = files.CopyPersonFile(msg.msgFileBody.fileDTO.fileId, msg.msgFileBody.fileDTO.type, 102);
            Assert.NotEqual(sentId, mine.fileId);
            FileDownloadDTO down = files.DownLoadCheck(mine.fileId, "", 0);
            var web = new WebClient();
            // The download URL is fetched with alice's token in the ut header.
            web.Headers.Add("ut", DomainCache.LogonDTO.ut);
            Assert.Equal("the plan", Encoding.UTF8.GetString(web.DownloadData(DomainCache.UploadBaseUrl + down.url)));
            // carol was not sent the file
            Assert.ThrowsAny<Exception>(() => As(Logon("carol", "carol123"), () => files.CopyPersonFile(sentId, "sendfile", 102)));
        }

        [Fact]
        public void LocalFileSentToAGroupReachesItsFileList()
        {
            Who bob = Logon("bob", "bob123");
            var groups = new DiscussionGroupService();
            // Created by alice, with bob as member.
            GroupDTO g = groups.GroupEdit(0, "资料", "", new List<long>(), new List<GroupMemberParam> { new GroupMemberParam { userId = 102, type = "member" } });
            string local = Path.Combine(Repo.TempDir(), "notes.txt");
            File.WriteAllText(local, new string('n', 20000));
            using (var peer = new Peer(bob))
            {
                // ChatContent.WindowAndSending SendLocalFiles / UploadFileTh: check, then the chunked upload with sender and group
                var task = new TaskEntity { TaskId = TaskEntity.TaskIdGen.GuidToLongID(), TaskType = TaskMode.Uploading, LocalPath = local, LocalFileName = string.Empty, FileName = "notes.txt", FileSize = 20000, IgnoreSame = true,
                    FileSenderId = 101, FileSenderName = "Alice Wang", IsGroup = true, GroupId = g.groupId, ParentFolderId = g.groupId, FileType = FileEntityType.groupsendfile };
                var logic = FileServiceLogic.CIFileServiceLogic();
                // The file's MD5 must be in the task before UploadFileCheck.
                FileMD5.CIFileMD5().GetFileMd5(task);
                FileNewDTO dto = logic.UploadFileCheck(task);
                // The check returns the full size when the server already holds this content.
                // Otherwise the chunked upload resumes from uploadedSize (0 on a fresh start).
                if (dto.size != 20000)
                    dto = logic.ChunkedUpload(task, new FileInfo(local), true, dto.uploadedSize, 0, 0, false, task.ReceiverId, task.ReceiverName, task.FileSenderId, task.FileSenderName, task.GroupId);
                Assert.Equal(20000, dto.size);
                // Bob gets a GSF frame whose body is itself JSON: a MsgFileBodyDTO naming the
                // uploaded file.
                MsgContentDTO got = peer.Next("GSF");
                Assert.Equal(g.groupId, got.groupId);
                Assert.Equal(dto.fileId, JsonConvert.DeserializeObject<MsgFileBodyDTO>(got.body).fileDTO.fileId);
                // the group's file list as NetSocketMsg/ChatUserList load it, seen by the other member
                FilesDTO list = As(bob, () => BaseOpreator.CIOpreatorFLogic().GetFiles(g.groupId, DtoConverter.ToFileType(FileEntityType.PATH), 80, 0));
                Assert.Equal(new[] { "notes.txt" }, list.files.Select(f => f.name));
            }
        }

        [Fact]
        public void ShareDynamicReachesTheOtherUserAndIsStored()
        {
            Who bob = Logon("bob", "bob123");
            var files = new FileService();
            string local = Path.Combine(Repo.TempDir(), "budget.xlsx");
            File.WriteAllText(local, "budget");
            FileNewDTO own = As(bob, () => files.UploadFile(new FileInfo(local), 0, "onlinedisk", false, "budget.xlsx", FileHelper.GetMD5(local), 0, 0, 0, true));
            // Bob shares the file with alice (101) only.
            As(bob, () => files.EditShareInfo(own.fileId, false, 0, new List<ShareUserParam> { new ShareUserParam { userId = 101 } }, new List<long>()));
            // NetSocketMsg keeps SDynamic under 32768 in the other-messages record that GvMsgCenter lists
            ShareDynamicDTO d = null;
            // Polls alice's other-messages record until the share dynamic for this file appears.
            Until(() => (d = MyCache.GetOtherMsgRecord().GetSDymaincs(32768).FirstOrDefault(x => x.fileId == own.fileId)) != null);
            Assert.Equal("budget.xlsx", d.name);
            Assert.Equal("Bob Li", d.updateUserName);
            // The new dynamic is stored unread.
            Assert.False(d.read);
        }

        [Fact]
        public void PushedSystemMessageIsStoredOnceAndNotFetchedAgain()
        {
            var body = JsonConvert.SerializeObject(new { type = "enterprise", title = "停机通知", content = "周六 22:00 维护", link = "" });
            using (var web = new WebClient())
            {
                web.Headers.Add("Content-Type", "application/json");
                // Posted straight to the fixture's admin endpoint, without any user token.
                web.UploadString("http://" + _server.Address + "/admin/sysmsg", body);
            }
            MsgContentDTO stored = null;
            // The pushed notice lands in alice's record as unread under id -3.
            Until(() => (stored = MyCache.GetUserMsgRecord().GetUserMsgUnRead(-3)?.FirstOrDefault(m => m.SystemMsgBody?.title == "停机通知")) != null);
            Assert.Equal("SysMsg", stored.type);
            Assert.Equal("周六 22:00 维护", stored.SystemMsgBody.content);
            // FrmLogin.GetReceiveSysmsgs after the next login: the pushed notice is not handed out again
            List<SysMsgContentDTO> later = new UserService().ReceiveSysmsgs(0, 80);
            Assert.DoesNotContain(later, m => m.title == "停机通知");
        }
    }
}
