/*
 * Checks three local stores (the upload task queue, the login record and the chat message record)
 * by writing through one instance, reopening the same file with CreateInstance and asserting what
 * was read back. Each test gets its own folder from Repo.TempDir, so the stores never share a
 * file. The task queue test waits for the queue's periodic write before Close, and the other
 * stores are reopened straight after their writes.
 */
using System.IO;
using System.Linq;
using System.Threading;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.repository;
using ixvatro.torvenex.repository.model;
using Xunit;

namespace ixvatro.tests
{
    /// <summary>007's records over a real STSdb4 file in a temp folder, each reopened as after a restart.</summary>
    public class RepositoryTests
    {
        private static TaskEntity NewTask(string name)
        {
            // FileId only needs a non-zero value that differs per name: 8 for "done.txt" and 11
            // for "paused.docx".
            return new TaskEntity { TaskType = TaskMode.Upload, FileName = name, FileId = name.Length };
        }

        [Fact]
        public void TaskQueue_AddUpdateRemove_SurvivesReload()
        {
            string file = Path.Combine(Repo.TempDir(), "db", "UploadTasks.db40");
            var queue = TaskQueue.CreateInstance(file);
            TaskEntity done = NewTask("done.txt"), paused = NewTask("paused.docx");
            // TaskId is assigned when the entity is constructed, before any insert, and is
            // non-zero and different for each task.
            Assert.NotEqual(0, done.TaskId);
            Assert.NotEqual(done.TaskId, paused.TaskId);
            queue.InsertTask(done);
            queue.InsertTask(paused);

            done.TaskStatus = TaskStatus.Complete;
            queue.UpdatedTask(done);
            // With done marked Complete, only paused is counted as incomplete, which gives 1.
            Assert.Equal(1, queue.GetAllTaskNoCompleteCount(TaskMode.Upload));
            queue.DeleteTaskComplete(TaskMode.Upload);
            // Stop is what leaves paused in the Pause status that is checked after the reload.
            queue.Stop(TaskMode.Upload, paused);
            Thread.Sleep(4500); // the queue's timer writes committed changes every 2 s
            // The queue is closed before the file is reopened by a second instance.
            queue.Close();

            // After the reload, only paused remains, because the completed task was deleted before
            // the write.
            var reloaded = TaskQueue.CreateInstance(file).GetTaskAll();
            var task = Assert.Single(reloaded);
            Assert.Equal(paused.TaskId, task.TaskId);
            Assert.Equal("paused.docx", task.FileName);
            Assert.Equal(TaskStatus.Pause, task.TaskStatus);
        }

        [Fact]
        public void UserLogin_RememberedPasswordAndOfflineLogin_AfterReopen()
        {
            string dir = Repo.TempDir(), file = Path.Combine(dir, "UserLoginRecord.db40");
            var record = UserLoginRecord.CreateInstance(file);
            record.ReplaceUser(new UserEntity { UserId = 7, UserName = "alice", Password = "secret", IsPassword = true, LocaDownFileSaveRoot = dir });
            // bob has no IsPassword, so only alice's password counts as remembered.
            record.ReplaceUser(new UserEntity { UserId = 8, UserName = "bob", Password = "other" });
            // The record is closed before the same file is opened again.
            record.dbClose();

            record = UserLoginRecord.CreateInstance(file);
            var alice = record.GetUserEntity("alice");
            Assert.True(alice.IsPassword);
            Assert.Equal("secret", alice.Password);
            Assert.Equal(dir, alice.LocaDownFileSaveRoot);
            // UserLogin returns the stored entity when name and password match, and null when the
            // password differs.
            Assert.Equal(7L, record.UserLogin("alice", "secret").UserId);
            Assert.Null(record.UserLogin("alice", "other"));
            Assert.Equal(2, record.GetAllUser().Length);
        }

        private static MsgContentDTO Msg(long localId, long sender, long receiver, long sendTime)
        {
            return new MsgContentDTO { LocalMsgId = localId, msgId = localId, senderId = sender, receiverId = receiver, sendTime = sendTime };
        }

        [Fact]
        public void ChatMessages_BySenderAndReceiver_AfterReopen()
        {
            string file = Path.Combine(Repo.TempDir(), "UserMsg.db40");
            var record = ChatMsgRecord.CreateInstance(file);
            record.InsertedUserMsgByLocalMsgId(Msg(1, 10, 20, 100));
            record.InsertedUserMsgByLocalMsgId(Msg(2, 11, 20, 200));
            record.InsertedUserMsgByLocalMsgId(Msg(3, 10, 20, 300));
            record.InsertedUserMsgByLocalMsgId(Msg(4, 20, 10, 400));
            record.InsertedUserMsgByLocalMsgId(Msg(4, 20, 12, 500)); // same local id: dropped

            record = ChatMsgRecord.CreateInstance(file);
            // One entry is returned per sender to receiver 20, and for sender 10 it is the
            // earliest message (local id 1, not 3).
            var senders = record.GetRecodeUserMsgList(20);
            Assert.Equal(new long[] { 10, 11 }, senders.Select(m => m.senderId));
            Assert.Equal(new long[] { 1, 2 }, senders.Select(m => m.LocalMsgId));
            // Messages sent by user 10 reach only receiver 20, which is listed once although there
            // are two such messages.
            Assert.Equal(new long[] { 20 }, record.GetRecodeUserMsgListEx(10).Select(m => m.receiverId));
            // Receiver 12 is missing because the message to it reused local id 4.
            Assert.Equal(new long[] { 10 }, record.GetRecodeUserMsgListEx(20).Select(m => m.receiverId));
            // Every message where user 10 is sender or receiver is returned, newest send time
            // first: 400, 300, 100.
            Assert.Equal(new long[] { 4, 3, 1 }, record.GetUserMsgById(10).Select(m => m.LocalMsgId));

            // The deletion is checked through a fresh instance, so it is already in the file.
            record.DeleteMsgByUserId(11);
            Assert.Equal(new long[] { 10 }, ChatMsgRecord.CreateInstance(file).GetRecodeUserMsgList(20).Select(m => m.senderId));

            // marking one sender's messages read leaves the others unread
            record.UpdatedUserMsgBySendId(20);
            // Messages 1, 3 and 4 remain after sender 11's was deleted; marking sender 20's
            // message 4 as read leaves 1 and 3 unread, which gives 2.
            Assert.Equal(2, ChatMsgRecord.CreateInstance(file).GetSendUnReadCount());
        }
    }
}
