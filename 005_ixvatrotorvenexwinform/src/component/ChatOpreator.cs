/*
 * Sends chat text over a shared socket connection and records it in the local message store.
 * CIOpreatorFLogic hands out a single ChatOpreator, whose constructor gets the socket wrapper from
 * NetSocketMsg.CINetSocketMsg. SendMsg fills a content object, wraps it in an outer message and
 * serializes that with Json.NET. It sends the result only while the socket is open, then stores
 * either the new content or an updated earlier record.
 */
using System;
using ixvatro.torvenex.domain;
using ixvatro.component;
using ixvatro.torvenex.domain.model.dto;
using Newtonsoft.Json;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.domain.model.param;

namespace ixvatro.torvenex.winform.component
{
    public class ChatOpreator
    {
        static ChatOpreator _instance = null;
        static readonly object lockHelper = new object();
        NetSocketMsg socketMsg;

        readonly string _ModuleName = "ChatOpreator";
        public ChatOpreator()
        {
            socketMsg = NetSocketMsg.CINetSocketMsg();
        }

        /// <summary>
        /// Double-checked locking: the outer null test skips the lock once the instance exists, and
        /// the inner test stops two threads that both passed the first test from each creating an
        /// instance.
        /// </summary>
        public static ChatOpreator CIOpreatorFLogic()
        {
            if (_instance == null)
            {
                lock (lockHelper)
                {
                    if (_instance == null)
                        _instance = new ChatOpreator();
                }
            }
            return _instance;
        }
        /// <summary>
        /// IsRejectDownload 默认参数为发送消息接收，当可能拒绝通知另外处理
        /// </summary>
        /// <param name="msgStr"></param>
        /// <param name="receiverUser"></param>
        /// <param name="IsRejectDownload"></param>
        public void SendMsg(string msgStr, TempUserClass receiverUser, bool isInsertMsg = true, long localMsgId = 0, bool IsRejectDownload = false)
        {
            string type = "Chat";//发送消息类型
            MsgDTO msg = new MsgDTO();
            MsgContentDTO msgContent = new MsgContentDTO();
            try
            {
                // Null or empty text sends nothing and stores nothing.
                if (!string.IsNullOrEmpty(msgStr))
                {
                    msgContent.body = msgStr;
                    msgContent.type = type;
                    msgContent.receiverId = receiverUser.UserId;
                    msgContent.receiverName = receiverUser.UserName;
                    msgContent.sendTime = DateHelper.LocaTimeTojavaDate(DateTime.Now);
                    msgContent.senderId = DomainCache.UserInfo.userId;
                    msgContent.senderName = DomainCache.UserInfo.realName;
                    // For a group, the receiver's id and name also fill the group fields and the
                    // type becomes GroupChat; the receiver fields stay set.
                    if (receiverUser.IsGroup)
                    {
                        msgContent.groupId = receiverUser.UserId;
                        msgContent.GroupName = receiverUser.UserName;
                        msgContent.type = "GroupChat";
                    }
                    msg.type = "message";
                    var str = JsonConvert.SerializeObject(msgContent);
                    msg.content = msgContent;
                    str = JsonConvert.SerializeObject(msg);
                    if (socketMsg.socket.State == WebSocket4Net.WebSocketState.Open)
                    {
                        // The frame is the literal prefix 42 followed by a JSON array holding the
                        // event name and the serialized outer message.
                        socketMsg.socket.Send("42[\"message\"," + str + "]");
                    }
                    else
                    {
                        // A socket that is not open does not throw; the text gets the localized
                        // failure prefix, so the stored history shows the message as unsent.
                        msgContent.body = CultureHelper.GetValue("SendMsgFailed") + msgStr;//标记消息发送失败
                    }
                    if (isInsertMsg)
                    {
                        MyCache.GetUserMsgRecord().InsertedUserMsgByLocalMsgId(msgContent);//将消息存储到本地                    
                    }
                    else
                    {
                        // With isInsertMsg false, the content built above is not stored; instead
                        // the record found by localMsgId gets its IsRejectDownload flag set and is
                        // written back.
                        MsgContentDTO msgcontentData = MyCache.GetUserMsgRecord().GetUserMsgByLocalMsgId(localMsgId);
                        msgcontentData.IsRejectDownload = IsRejectDownload;
                        MyCache.GetUserMsgRecord().InsertedUserMsgByLocalMsgId(msgcontentData);
                    }
                }
            }
            catch (Exception ex)
            {
                // On an exception, for example from the send, the content is stored with the
                // failure prefix and the error is logged.
                msgContent.body = CultureHelper.GetValue("SendMsgFailed") + msgStr;//标记消息发送失败
                //将消息存储到本地
                MyCache.GetUserMsgRecord().InsertedUserMsgByLocalMsgId(msgContent);
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.realName, _ModuleName, "发送失败：" + ex.Message);
                return;
            }
        }
    }
}
