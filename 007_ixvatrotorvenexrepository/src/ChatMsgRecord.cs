/*
 * Keeps a local chat message store in an STSdb4 file and answers the chat screens' queries against
 * one table of messages keyed by LocalMsgId. Every query walks the whole table with LINQ, filters
 * on the stored message's sender, receiver, group or read flag, then sorts, groups, deduplicates
 * or pages the result in memory. Write methods put a message under its LocalMsgId key or delete by
 * that key, and most of them call Commit on the shared engine before returning. Callers get an
 * instance only through CreateInstance, which makes sure the file's folder exists before the
 * private constructor opens the database and the message table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ixvatro.torvenex.domain.model.dto;
using STSdb4.Database;

namespace ixvatro.torvenex.repository
{
    public class ChatMsgRecord
    {
        #region Member

        /// <summary>
        /// Engine opened from the file in the constructor and shared by every method; writes to
        /// UserMsgTable are made permanent only when this engine's Commit runs.
        /// </summary>
        private readonly IStorageEngine _database;

        /// <summary>
        /// Name of the table inside the database file; the constructor opens UserMsgTable under
        /// this name, so a different value would open a different, empty table.
        /// </summary>
        private const string UserMsgtableName = "UserMsg";

        /// <summary>
        /// Message table keyed by each message's LocalMsgId; every insert, update and delete in
        /// this class uses that id as the key.
        /// </summary>
        public ITable<long, MsgContentDTO> UserMsgTable { get; set; }

        public ITable<long, HistoriesDTO> UserRDynamicMsgTable { get; set; }
        public ITable<long, ShareDynamicDTO> UserSDynamicMsgTable { get; set; }
        public ITable<long, SysMsgContentDTO> UserSysMsgMsgTable { get; set; }

        #region   加载好友消息
        /// <summary>
        /// 加载好友消息
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public List<MsgContentDTO> GetUnReadUserMsg(long userId)
        {
            // Keeps unread one-to-one messages sent to userId with senderId of 1 or less, then
            // groups by senderId, so the result holds one new DTO per sender with only senderId
            // filled and all other fields left at their defaults.
            var maxReadMsgs = (from i in UserMsgTable
                               let o = new { KV = i, V = i.Value }
                               where (!o.V.IsRead && o.V.receiverId == userId && o.V.groupId <= 0 && o.V.senderId <= 1)
                               group o by new { o.V.senderId } into g
                               select new MsgContentDTO()
                               {
                                   senderId = g.Key.senderId
                               }).ToList();
            // Unlike most methods here, this one returns an empty list rather than null when
            // nothing matches.
            return maxReadMsgs.Any() ? maxReadMsgs.ToList() : new List<MsgContentDTO>();
        }
        #endregion

        #region   加载群消息
        /// <summary>
        /// 加载群消息
        /// </summary>
        /// <returns></returns>
        public List<MsgContentDTO> GetUnReadGroupMsg()
        {
            // Groups every unread message with a positive groupId, whatever its receiver, so the
            // result has one DTO per group carrying only groupId; it returns an empty list, not
            // null, when no group has unread messages.
            var unReadMsgList = (from i in UserMsgTable
                                 let o = new { KV = i, V = i.Value }
                                 where (!o.V.IsRead && o.V.groupId > 0)
                                 group o by new { o.V.groupId } into g
                                 select new MsgContentDTO()
                                 {
                                     groupId = g.Key.groupId
                                 }).ToList();
            return unReadMsgList.Any() ? unReadMsgList.ToList() : new List<MsgContentDTO>();
        }
        #endregion
        #region   加载好友登录历史记录
        /// <summary>
        /// 加载好友登录历史记录
        /// </summary>
        /// <param name="receiverId"></param>
        /// <returns></returns>
        public List<MsgContentDTO> GetRecodeUserMsgList(long receiverId)
        {
            // Collects every one-to-one message (groupId 0 or less) received by receiverId, in
            // table order.
            var recodeChatContent = (from t in (from i in UserMsgTable
                                                let t = new { KV = i, V = i.Value }
                                                where t.V.receiverId == receiverId &&
                                                      t.V.groupId <= 0
                                                select t)
                                     select t.V).ToList();
            if (recodeChatContent.Any())
            {
                // Distinct keeps the first message of each set that MsgContentComparerBySenderId
                // counts as equal, giving one entry per sender under that comparer.
                return recodeChatContent.Distinct(new MsgContentComparerBySenderId()).ToList();
            }
            else
            {
                // Callers must check for null here, because an empty match returns null instead of
                // an empty list.
                return null;
            }

        }
        #endregion
        #region   加载群登录历史记录
        /// <summary>
        /// 加载群登录历史记录
        /// </summary>
        /// <returns></returns>
        public List<MsgContentDTO> GetRecodeGroupMsgList()
        {
            // Groups all group messages by the pair groupId and GroupName, so a group stored under
            // two different names shows up twice; each result carries only those two fields.
            var recodeChatContent = (from i in UserMsgTable
                                     let o = new { KV = i, V = i.Value }
                                     where (o.V.groupId > 0)
                                     group o by new { o.V.groupId, o.V.GroupName } into g
                                     select new MsgContentDTO()
                                     {
                                         groupId = g.Key.groupId,
                                         GroupName = g.Key.GroupName
                                     }).ToList();
            if (recodeChatContent.Any())
            {
                return recodeChatContent;
            }
            else
            {
                return null;
            }

        }
        #endregion
        #region   加载好友登录历史记录
        /// <summary>
        /// 加载好友登录历史记录
        /// </summary>
        /// <param name="senderId"></param>
        /// <returns></returns>
        public List<MsgContentDTO> GetRecodeUserMsgListEx(long senderId)
        {
            // Mirror of GetRecodeUserMsgList from the sending side: one-to-one messages sent by
            // senderId, reduced to one entry per receiver by MsgContentComparerByReceiverId.
            var recodeChatContent = (from t in (from i in UserMsgTable
                                                let t = new { KV = i, V = i.Value }
                                                where t.V.senderId == senderId &&
                                                      t.V.groupId <= 0
                                                select t)
                                     select t.V).ToList();
            if (recodeChatContent.Any())
            {
                return recodeChatContent.Distinct(new MsgContentComparerByReceiverId()).ToList();
            }
            else
            {
                return null;
            }

        }
        #endregion
        #region   加载群登录历史记录
        /// <summary>
        /// 加载群登录历史记录
        /// </summary>
        /// <returns></returns>
        public List<MsgContentDTO> GetRecodeGroupMsgListEx()
        {
            // Takes every group message (groupId above 0), in table order, before deduplicating.
            var recodeChatContent = (from t in (from i in UserMsgTable
                                                let t = new { KV = i, V = i.Value }
                                                where (t.V.groupId > 0)
                                                select t)
                                     select t.V).ToList();
            if (recodeChatContent.Any())
            {
                // Deduplication uses the receiver-based comparer, so messages count as the same
                // entry when MsgContentComparerByReceiverId says so, not by groupId.
                return recodeChatContent.Distinct(new MsgContentComparerByReceiverId()).ToList();
            }
            else
            {
                return null;
            }

        }
        #endregion

        #region   获取好友指定页码数据
        /// <summary>
        /// 获取好友指定页码数据
        /// </summary>
        /// <param name="receiverId"></param>
        /// <returns></returns>
        public MsgContentDTO[] GetUserMsgById(long receiverId)
        {
            // Returns at most the 30 newest messages where the id is receiver or sender; the
            // sender side has no groupId filter, so group messages sent by this id are included
            // too.
            var resultList = (from t in (from i in UserMsgTable
                                         let t = new { KV = i, V = i.Value }
                                         where (t.V.receiverId == receiverId) || (t.V.senderId == receiverId)
                                         orderby t.V.sendTime descending
                                         select t).Take(30)
                              select t.V).ToArray();
            // An empty result becomes null rather than an empty array.
            return resultList.Any() ? resultList : null;
        }
        #endregion
        #region   获取好友指定页码数据
        /// <summary>
        /// 获取好友指定页码数据
        /// </summary>
        /// <param name="receiverId"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public MsgContentDTO[] GetUserMsgByUserIdEx(long receiverId, int index)
        {
            // Zero-based pages of 99 newest-first messages: index 0 gives the newest 99, and index
            // 2 skips 198 and returns messages 199 to 297. A negative index makes Skip skip
            // nothing, so it returns page 0.
            var resultList = (from t in (from i in UserMsgTable
                                         let t = new { KV = i, V = i.Value }
                                         where (t.V.receiverId == receiverId) || (t.V.senderId == receiverId && t.V.groupId <= 0)
                                         orderby t.V.sendTime descending
                                         select t).Skip(index * 99).Take(99)
                              select t.V).ToArray();
            return resultList.Any() ? resultList : null;
        }
        #endregion
        #region   获取群指定页码数据
        /// <summary>
        /// 获取群指定页码数据
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public MsgContentDTO[] GetGroupMsgByUserIdEx(long groupId, int index)
        {
            // Same 99-per-page, newest-first paging as the one-to-one version, but over one
            // group's messages; a page past the end returns null.
            var resultList = (from t in (from i in UserMsgTable
                                         let t = new { KV = i, V = i.Value }
                                         where (t.V.groupId == groupId)
                                         orderby t.V.sendTime descending
                                         select t).Skip(index * 99).Take(99)
                              select t.V).ToArray();
            return resultList.Any() ? resultList : null;
        }
        #endregion
        #region   获取好友数据总页数
        /// <summary>
        /// 获取好友数据总页数
        /// </summary>
        /// <param name="receiverId"></param>
        /// <returns></returns>
        public int GetUserPageCountByUserIdEx(long receiverId)
        {
            // Starts at 1, so a user with no messages still reports one page, and a caller asking
            // for page 0 then gets null from GetUserMsgByUserIdEx.
            int pageCount = 1;
            // The filter must match GetUserMsgByUserIdEx exactly, or the page count and the pages
            // it returns would disagree.
            var resultList = (from t in (from i in UserMsgTable
                                         let t = new { KV = i, V = i.Value }
                                         where (t.V.receiverId == receiverId) || (t.V.senderId == receiverId && t.V.groupId <= 0)
                                         select t)
                              select t.V).ToArray();
            if (resultList.Any())
            {
                // Ceiling division by 99: 200 messages gives 200 / 99 = 2 with remainder 2, so 3
                // pages; 198 messages gives exactly 2 pages.
                if ((resultList.Count()) % 99 > 0)
                {
                    pageCount = (resultList.Count()) / 99 + 1;
                }
                else
                {
                    pageCount = (resultList.Count()) / 99;
                }

            }
            return pageCount;
        }
        #endregion
        #region   获取群数据总页数
        /// <summary>
        /// 获取群数据总页数
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public int GetGroupPageCountByUserIdEx(long groupId)
        {
            // As with the user count, an empty group reports one page.
            int pageCount = 1;
            var resultList = (from t in (from i in UserMsgTable
                                         let t = new { KV = i, V = i.Value }
                                         where (t.V.groupId == groupId)
                                         select t)
                              select t.V).ToArray();
            if (resultList.Any())
            {
                // Same ceiling division by the 99-row page size used in GetGroupMsgByUserIdEx: 100
                // group messages give 2 pages.
                if ((resultList.Count()) % 99 > 0)
                {
                    pageCount = (resultList.Count()) / 99 + 1;
                }
                else
                {
                    pageCount = (resultList.Count()) / 99;
                }

            }
            return pageCount;
        }
        #endregion
        #region   删除群消息
        /// <summary>
        /// 删除群消息
        /// </summary>
        /// <param name="groupId"></param>
        public void DeleteGroupMsg(long groupId)
        {
            // Values are copied into a list first, so the table is not enumerated while rows are
            // being deleted from it.
            var msgContentList = (from i in UserMsgTable
                                  let t = new { KV = i, V = i.Value }
                                  where (t.V.groupId == groupId)
                                  select t).Select(t=>t.V).ToList();
            if (msgContentList.Any())
            {
                foreach (var msgContent in msgContentList)
                {
                    // Deletes by the message's LocalMsgId, which is the table key.
                    UserMsgTable.Delete(msgContent.LocalMsgId);
                }
            }
            // Commits even when nothing was deleted.
            _database.Commit();
        }
        #endregion
        #region   获取指定消息对象
        /// <summary>
        /// 获取指定消息对象
        /// </summary>
        /// <param name="localMsgId"></param>
        /// <returns></returns>
        public MsgContentDTO GetUserMsgByLocalMsgId(long localMsgId)
        {
            // Scans the table and compares the stored LocalMsgId rather than reading the key
            // directly; returns the first match or null.
            var unReadMsgList = (from i in UserMsgTable
                                 let o = new { KV = i, V = i.Value }
                                 where o.V.LocalMsgId == localMsgId
                                 select o).Select(t => t.V).ToList();
            return unReadMsgList.Any() ? unReadMsgList.First() : null;
        }
        #endregion

        #region   获取指定ID用户未读消息记录（141001。。。）
        /// <summary>    
        /// 获取指定ID用户未读消息记录（141001。。。）
        /// </summary>
        /// <param name="receiverId"></param>
        /// <returns></returns>
        public MsgContentDTO[] GetUserMsgUnRead(long receiverId)
        {
            // Unread one-to-one messages where the id is either side, oldest first by sendTime, or
            // null if there are none.
            var unReadMsgList = (from i in UserMsgTable
                                 let o = new { KV = i, V = i.Value }
                                 where ((o.V.receiverId == receiverId || o.V.senderId == receiverId)
                                        && !o.V.IsRead && o.V.groupId <= 0)
                                 orderby o.V.sendTime
                                 select o.V).ToArray();
            return unReadMsgList.Any() ? unReadMsgList : null;
        }
        #endregion
        #region   获取群ID用户未读消息记录（141001。。。）
        /// <summary>    
        /// 获取群ID用户未读消息记录（141001。。。）
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public MsgContentDTO[] GetGroupMsgUnRead(long groupId)
        {
            // Unread messages of one group, oldest first, or null if the group has none.
            var unReadMsgList = (from i in UserMsgTable
                                 let o = new { KV = i, V = i.Value }
                                 where ((o.V.groupId == groupId) && !(o.V.IsRead))
                                 orderby o.V.sendTime
                                 select o.V).ToArray();
            return unReadMsgList.Any() ? unReadMsgList : null;
        }
        #endregion
        #region   获取未读消息
        /// <summary>    
        /// 获取未读消息
        /// </summary>
        /// <param name="receiverId"></param>
        /// <returns></returns>
        public MsgContentDTO GetUserMsgUnReadEx(long receiverId)
        {
            // Reads only the newest unread message from this sender, whether one-to-one or group;
            // Take(1) runs after the descending sort, so the one kept is the latest.
            var unReadMsgList = (from i in UserMsgTable
                                 let o = new { KV = i, V = i.Value }
                                 where ((o.V.senderId == receiverId)  && !(o.V.IsRead))
                                 orderby o.V.sendTime descending
                                 select o.V).Take(1).ToArray();
            return unReadMsgList.Any() ? unReadMsgList.First() : null;
        }
        #endregion
        #region   获取未读消息
        /// <summary>    
        /// 获取未读消息
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public MsgContentDTO GetGroupMsgUnReadEx(long groupId)
        {
            // Newest unread message in the group, or null when all of its messages are read.
            var unReadMsgList = (from i in UserMsgTable
                                 let o = new { KV = i, V = i.Value }
                                 where ((o.V.groupId == groupId) && !(o.V.IsRead))
                                 orderby o.V.sendTime descending
                                 select o.V).Take(1).ToArray();
            return unReadMsgList.Any() ? unReadMsgList.First() : null;
        }
        #endregion

        #region   获取未读消息
        /// <summary>    
        /// 获取未读消息
        /// </summary>
        /// <param name="senderId"></param>
        /// <returns></returns>
        public List<MsgContentDTO> GetUnreadChatMsg(long senderId)
        {
            // Keeps unread messages whose sender differs from senderId and is also 1 or less, so
            // the parameter removes only that one sender value from the result.
            var chatMsgContent = (from i in UserMsgTable
                                  let t = new { KV = i, V = i.Value }
                                  where t.V.senderId != senderId && !t.V.IsRead && t.V.senderId <= 1
                                  select t).Select(t => t.V).ToList();
            return chatMsgContent.Any() ? chatMsgContent.ToList() : null;
        }

        #endregion

        #region   获取未读消息
        /// <summary>    
        /// 获取未读消息
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<MsgContentDTO> GetUnreadOtherMsg(string type)
        {
            // Both tests are exact, case-sensitive string comparisons, so type must match msgType
            // exactly and only a status of "New" qualifies; no match returns null.
            var chatMsgContent = (from i in UserMsgTable
                                  let t = new { KV = i, V = i.Value }
                                  where t.V.msgType == type && t.V.status == "New"
                                  select t).Select(t => t.V).ToList();
            return chatMsgContent.Any() ? chatMsgContent.ToList() : null;
        }

        #endregion


        #region   获取未读消息条数
        /// <summary>    
        /// 获取未读消息条数
        /// </summary>
        /// <returns></returns>
        public int GetSendUnReadCount()
        {
            // Counts every unread message in the table, one-to-one and group alike, and returns 0
            // when there are none.
            var unReadMsgList = (from i in UserMsgTable
                                 let o = new { KV = i, V = i.Value }
                                 where (!o.V.IsRead)
                                 select o.V).ToList();
            if (unReadMsgList.Any())
            {
                return unReadMsgList.Count();
            }
            return 0;
        }
        #endregion
        #region 更改消息接收状态
        /// <summary>
        /// 更改消息接收状态
        /// </summary>
        /// <param name="Msg"></param>
        public void UpdatedUserMsg(MsgContentDTO Msg)
        {

            // Indexer assignment writes the message under its LocalMsgId, replacing a stored row
            // with that key or adding a new one, and the commit follows at once.
            UserMsgTable[Msg.LocalMsgId] = Msg;
            _database.Commit();

        }
        #endregion

        #region 更改消息接收状态
        /// <summary>
        /// 更改消息接收状态
        /// </summary>
        /// <param name="userId"></param>
        public void UpdatedUserMsgBySendId(long userId)
        {
            // Every unread message from this sender is marked read, and each one is written and
            // committed separately through UpdatedUserMsg.
            var unReadMsgList = (from i in UserMsgTable
                                 let o = new { KV = i, V = i.Value }
                                 where !o.V.IsRead && o.V.senderId == userId
                                 select o).Select(t => t.V).ToList();
            if (unReadMsgList.Any())
            {
                foreach (var msg in unReadMsgList)
                {
                    msg.IsRead = true;
                    UpdatedUserMsg(msg);
                }
            }
        }
        #endregion

        #region 通过群ID更改群消息接收状态
        /// <summary>
        /// 通过群ID更改群消息接收状态
        /// </summary>
        /// <param name="groupId"></param>
        public void UpdatedGroupMsgById(long groupId)
        {
            // Unlike UpdatedUserMsgBySendId, the changed rows are written without committing each
            // one, and a single Commit at the end saves them all together.
            var unReadMsgList = (from i in UserMsgTable
                                 let o = new { KV = i, V = i.Value }
                                 where !o.V.IsRead && o.V.groupId == groupId
                                 select o).Select(t => t.V).ToList();
            if (unReadMsgList.Any())
            {
                foreach (var msg in unReadMsgList)
                {
                    msg.IsRead = true;
                    UserMsgTable[msg.LocalMsgId] = msg;
                }
            }
            // Runs even when no message changed.
            Commit();
        }
        #endregion

        #region 通过发送人ID更改消息接收状态
        /// <summary>
        /// 通过发送人ID更改消息接收状态
        /// </summary>
        /// <param name="receiverId"></param>
        public void UpdatedUserMsgByReceiverId(long receiverId)
        {
            // Selects every message from this sender, read or not, so messages that are already
            // read are also written again.
            var unReadMsgList = (from i in UserMsgTable
                                 let o = new { KV = i, V = i.Value }
                                 where o.V.senderId == receiverId
                                 select o).Select(t => t.V).ToList();
            if (unReadMsgList.Any())
            {
                foreach (var msg in unReadMsgList)
                {
                    msg.IsRead = true;
                    // Each message is committed on its own inside UpdatedUserMsg, and the final
                    // Commit below then runs once more.
                    UpdatedUserMsg(msg);
                }
            }
            _database.Commit();
        }
        #endregion


        #region   插入一条用户信息记录
        /// <summary>
        /// 插入一条用户信息
        /// </summary>
        /// <param name="Msg"></param>
        public void InsertedUserMsgByMsgId(MsgContentDTO Msg)
        {

            // True when any stored message already has this msgId, and only then is the new
            // message skipped; an existing row with the same LocalMsgId but a different msgId is
            // overwritten.
            bool idNotIsUse = (from t in (from i in UserMsgTable
                                          let t = new { KV = i, V = i.Value }
                                          where t.V.msgId == Msg.msgId
                                          select t)
                               select t.V).Any();
            if (!idNotIsUse)
            {
                // Stores under LocalMsgId, not msgId, even though msgId is what the duplicate
                // check used.
                UserMsgTable[Msg.LocalMsgId] = Msg;
            }
            // Commits whether or not the message was stored.
            _database.Commit();
        }
        #endregion


        #region   插入一条用户信息记录
        /// <summary>
        /// 插入一条用户信息
        /// </summary>
        /// <param name="Msg"></param>
        public void InsertedUserMsgByLocalMsgId(MsgContentDTO Msg)
        {

            // True when the key is already taken, so an existing message is never replaced here;
            // UpdatedUserMsg is the way to overwrite one.
            bool idNotIsUse = (from t in (from i in UserMsgTable
                                          let t = new { KV = i, V = i.Value }
                                          where t.V.LocalMsgId == Msg.LocalMsgId
                                          select t)
                               select t.V).Any();
            if (!idNotIsUse)
            {
                UserMsgTable[Msg.LocalMsgId] = Msg;
            }
            _database.Commit();
        }
        #endregion
        /// <summary>
        /// 通过fileId获取消息
        /// </summary>
        /// <param name="fileId"></param>
        public MsgContentDTO GetmsgByFileId(long fileId)
        {
            // Stays null when no message has this fileId.
            MsgContentDTO msg = null;
            // Only messages with a file body are compared (text messages have none).
            var resultEntry = (from i in UserMsgTable
                               let t = new { KV = i, V = i.Value }
                               where t.V.msgFileBody != null && t.V.msgFileBody.fileDTO != null && t.V.msgFileBody.fileDTO.fileId == fileId
                               select t.V);
            // The query is deferred and runs inside Any(); any exception raised while reading the
            // table is caught, and the method then returns null.
            try
            {
                if (resultEntry.Any())
                {
                    msg = resultEntry.First();
                }
            }
            catch (Exception)
            {
                return msg;
            }
            return msg;
        }

        /// <summary>
        /// Removes every message in the table, then commits.
        /// </summary>
        public void ClearMsg()
        {
            UserMsgTable.Clear();
            _database.Commit();
        }

        public void DeleteMsgByUserId(long receiverId)
        {
            // Matches the id on either side, so group messages sent by this user are deleted along
            // with the one-to-one conversation; the rows are listed before any delete runs.
            var userMsgList = (from i in UserMsgTable
                               let o = new { KV = i, V = i.Value }
                               where (o.V.receiverId == receiverId || o.V.senderId == receiverId)
                               select o.V).ToList();
            if (userMsgList.Any())
            {
                foreach (var msgContent in userMsgList)
                {
                    UserMsgTable.Delete(msgContent.LocalMsgId);
                }
            }
            _database.Commit();
        }


        /// <summary>
        /// Saves pending changes to the file, for callers that write through UserMsgTable directly.
        /// </summary>
        public void Commit()
        {
            _database.Commit();
        }
        #endregion

        #region   构造实例

        /// <summary>
        /// The only way to create an instance; a null, empty or whitespace name throws
        /// ArgumentNullException before any disk access.
        /// </summary>
        public static ChatMsgRecord CreateInstance(string databaseName)
        {
            if (string.IsNullOrWhiteSpace(databaseName))
            {
                throw new ArgumentNullException("databaseName");
            }
            // A bare file name has an empty directory part, so no folder is created and the file
            // is opened relative to the current directory.
            var directoryName = Path.GetDirectoryName(databaseName);
            if (!string.IsNullOrEmpty(directoryName))
            {
                if (!Directory.Exists(directoryName))
                {
                    Directory.CreateDirectory(directoryName);
                }
            }
            return new ChatMsgRecord(databaseName);
        }

        /// <summary>
        /// Private so that every instance goes through CreateInstance's name check and folder
        /// creation.
        /// </summary>
        private ChatMsgRecord(string databaseName)
        {
            // Opens or creates the database file, then opens the message table; only UserMsgTable
            // is set here.
            _database = STSdb.FromFile(databaseName);
            UserMsgTable = _database.OpenXTable<long, MsgContentDTO>(UserMsgtableName);
        }

        #endregion
    }
}
