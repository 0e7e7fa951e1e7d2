/*
 * Keeps a WebSocket message channel to the server open for the logged-in user and turns incoming
 * frames into cached chat, group, file, approval, system and dynamic records and contact-status
 * changes. CINetSocketMsg creates the single instance. Its constructor opens the socket and
 * configures a 60 s keep-alive timer, started when the socket opens, and a 30 s reconnect timer,
 * started when it closes. SocketMessage parses each frame, dispatches on its type and writes
 * through MyCache, raising this class's events for presence and dynamics. CurrentId is shared by
 * SocketMessage and the two list reloads as a guard, set before a reload and reset in its finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ixvatro.component;
using ixvatro.torvenex.domain;
using NLog;
using System.Windows.Forms;
using ixvatro.torvenex.domain.model.dto;
using Newtonsoft.Json;
using ixvatro.torvenex.winform.core;
using ixvatro.torvenex.domain.service;
using System.Net;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.repository;
using SocketIOClient;
using WebSocket4Net;
using System.Timers;

namespace ixvatro.torvenex.winform.component
{
    [Serializable]
    public class NetSocketMsg
    {
        /// <summary>
        /// Holds the current connection. listenSocketCon_Elapsed replaces it with a new WebSocket
        /// after a close, so a reference kept from earlier may point at the closed one.
        /// </summary>
        public WebSocket socket;
        private readonly Logger _log = LogManager.GetCurrentClassLogger();

        #region 单例模式
        private static string _ModuleName = "NetSocketMsgModule";
        /// <summary>
        /// Single shared instance, created lazily by CINetSocketMsg under lockHelper.
        /// </summary>
        private static NetSocketMsg _instance = null;
        private static readonly object lockHelper = new object();
        /// <summary>
        /// Id of the sender or group whose list reload is in progress; 0 means none is running, and
        /// SocketMessage only starts a reload while it is 0.
        /// </summary>
        private long CurrentId = 0;
        /// <summary>
        /// Private, so the instance comes only from CINetSocketMsg; constructing it opens the
        /// socket and then sets both timers' intervals and handlers.
        /// </summary>
        private NetSocketMsg()
        {
            InitSocket();
            initTimer();
        }
        

        


        #region 事件

        // 声明一个委托对象
        public event PelrafenDelegate.UpdatedOtherUserStatusHandler UpdatedOtherUserStatusEvent;
        /// <summary>
        /// SocketMessage invokes UpdatedOtherUserStatusEvent with the sender id as text for
        /// UserJoin and UserLea. It invokes MsgNotifyEvent with 1 after an RDynamic and 2 after an
        /// SDynamic is stored.
        /// </summary>
        public event PelrafenDelegate.MsgNotifyHandler MsgNotifyEvent;
        #endregion
        #endregion

        /// <summary>
        /// Reconnect timer: started by SocketConnectionClosed and checked every 30 s; each tick
        /// rebuilds the socket only if it is Closed.
        /// </summary>
        private System.Timers.Timer listenSocketCon = new System.Timers.Timer();

        /// <summary>
        /// Keep-alive timer: started once the socket opens and sends a fixed frame every 60 s.
        /// </summary>
        private System.Timers.Timer listenSocketKeep = new System.Timers.Timer();    

        /// <summary>
        /// Builds the connection URL from DomainCache (server name, enterprise id, ut, user id and
        /// ocid) plus a fresh GUID, attaches all handlers and starts opening. Any exception is
        /// logged rather than thrown, so the constructor and the reconnect timer carry on.
        /// </summary>
        private void InitSocket()
        {           
            LogHelper.WriterLog(LogHelper.LogType.DEBUG, DomainCache.UserInfo.userName, _ModuleName, "消息通道重启中......", 3);
            try
            {
                string guid = Guid.NewGuid().ToString();
                bool enableHttps = MySetting.GetEnableHTTPS();
                Uri serverUri = new Uri((enableHttps ? "https://" : "http://") + DomainCache.ServerName);
                string surl = (enableHttps ? "wss://" : "ws://") + DomainCache.ServerName + "/socket.io/?ei=" + DomainCache.UserInfo.entId + "&ut=" + DomainCache.LogonDTO.ut + "&ui=" + DomainCache.UserInfo.userId + "&ci=" + DomainCache.LogonDTO.ocid + "&eio = 3&t=" + guid + "&transport=websocket&sid=";
             
                socket = new WebSocket(surl);
                socket.NoDelay = true;
                socket.EnableAutoSendPing = true;
                socket.MessageReceived += SocketMessage;
                // WebSocket4Net pings on its own every 60,000 ms, separately from the keep-alive
                // frame sent by listenSocketKeep.
                socket.AutoSendPingInterval = 60000 * 1;
                socket.Closed += SocketConnectionClosed;
                socket.Error += Socket_Error;
                socket.DataReceived += Socket_DataReceived;
                socket.Opened += Socket_Opened;
                // Handlers are attached before Open so that the Opened, Closed and MessageReceived
                // events raised for this connection reach them.
                socket.Open();
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.DEBUG_ERROR, DomainCache.UserInfo.userName, _ModuleName, "消息通道重启:" + ex.Message, 3);
            }
            LogHelper.WriterLog(LogHelper.LogType.DEBUG, DomainCache.UserInfo.userName, _ModuleName, "消息通道重启结束", 3);
        }

        void Socket_Opened(object sender, EventArgs e)
        {
            listenSocketKeep.Start();
        }

        void Socket_DataReceived(object sender, WebSocket4Net.DataReceivedEventArgs e)
        {
           
        }

        void Socket_Error(object sender, SuperSocket.ClientEngine.ErrorEventArgs e)
        {

        }

        /// <summary>
        /// AutoReset is on, but both Elapsed handlers stop their timer first and start it again
        /// only when another tick is wanted.
        /// </summary>
        private void initTimer()
        {
            listenSocketCon.Interval = 30000;
            listenSocketCon.Elapsed += listenSocketCon_Elapsed;
            listenSocketCon.AutoReset = true;

            listenSocketKeep.Interval = 60000;
            listenSocketKeep.Elapsed += listenSocketKeep_Elapsed;
            listenSocketKeep.AutoReset = true;
        }

        void listenSocketKeep_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stopping around Send keeps ticks from overlapping if sending takes longer than the
            // interval.
            listenSocketKeep.Stop();
            socket.Send("5:::");
            listenSocketKeep.Start();
        }


        /// <summary>
        /// Runs 30 s after a close. If the socket is still Closed, it detaches handlers from the
        /// old object, builds a new one through InitSocket and restarts the timer so another check
        /// follows. In any other state the timer stays stopped until the next close starts it.
        /// </summary>
        private void listenSocketCon_Elapsed(object sender, ElapsedEventArgs e)
        {
            listenSocketCon.Stop();
            try
            {
               
                if (socket.State == WebSocketState.Closed)
                {
                    LogHelper.WriterLog(LogHelper.LogType.DEBUG, DomainCache.UserInfo.userName, _ModuleName, "消息通道关闭即将重启消息通道", 3);
                    // Detaching stops the discarded socket from calling back into
                    // SocketConnectionClosed and SocketMessage.
                    socket.Closed -= SocketConnectionClosed;
                    socket.MessageReceived -= SocketMessage;
                    socket= null;
                    InitSocket();
                    listenSocketCon.Start();
                   
                    LogHelper.WriterLog(LogHelper.LogType.DEBUG, DomainCache.UserInfo.userName, _ModuleName, "重启消息通道完成", 3);
                }
                else
                {
                    listenSocketCon.Stop();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.DEBUG_ERROR, DomainCache.UserInfo.userName, _ModuleName, "重启消息通道失败" + ex.Message, 3);
                listenSocketCon.Start();
            }


        }
        #region CallHookIns

        #region 静态方法
        /// <summary>
        /// Double-checked locking: the outer null test skips the lock once the instance exists, and
        /// the inner one keeps two racing callers from both constructing it. If the constructor
        /// throws, the error is logged and null is returned.
        /// </summary>
        public static NetSocketMsg CINetSocketMsg()
        {
            try
            {
                if (_instance == null)
                {
                    lock (lockHelper)
                    {
                        if (_instance == null)
                        {
                            _instance = new NetSocketMsg();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.DEBUG_ERROR, DomainCache.UserInfo.userName, _ModuleName, "构建消息SocketMsg失败:" + ex.Message, 3);
            }
            return _instance;
        }
        private void SocketError(object sender, SocketIOClient.ErrorEventArgs e)
        {
           

        }
        /// <summary>
        /// Only schedules the reconnect; the socket is rebuilt in listenSocketCon_Elapsed once the
        /// 30 s interval passes.
        /// </summary>
        private void SocketConnectionClosed(object sender, EventArgs e)
        {
            try
            {
                LogHelper.WriterLog(LogHelper.LogType.DEBUG, DomainCache.UserInfo.userName, _ModuleName, "消息通道关闭", 3);
                listenSocketCon.Start();
                LogHelper.WriterLog(LogHelper.LogType.DEBUG, DomainCache.UserInfo.userName, _ModuleName, "消息通道关闭成功", 3);
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.DEBUG_ERROR, DomainCache.UserInfo.userName, _ModuleName, "消息通道关闭失败" + ex.Message, 3);
            }
                        
        }

        private void SocketMessage(object sender, WebSocket4Net.MessageReceivedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(e.Message))
                {
                    LogHelper.WriterLog(LogHelper.LogType.DEBUG, DomainCache.UserInfo.userName, _ModuleName, "接收到消息：" + e.Message, 3);
                    MsgContentDTO content = null;
                    // Frames whose first two characters are not "42" are ignored; a one-character
                    // frame makes Substring throw, which the outer catch logs.
                    if (e.Message.Substring(0, 2) != "42")
                    {
                        return;
                    }
                    // Takes the text from the first "{" up to but not including the last
                    // character. For 42["e",{"type":"Chat"}] of length 23, IndexOf("{") is 7 and
                    // the length is 23 − 7 − 1 = 15, giving {"type":"Chat"} without the closing
                    // "]".
                    content = JsonConvert.DeserializeObject<MsgContentDTO>(e.Message.Substring(e.Message.IndexOf("{"), e.Message.Length - e.Message.IndexOf("{") - 1));
                    content.receiverId = DomainCache.UserInfo.userId;
                    if (content != null)
                    {                       
                        int i = 0;
                        // Every parsed message gets a fresh local id from MsgIdGen before
                        // dispatch, whether or not it is stored.
                        content.LocalMsgId = MsgIdGen.NextId();
                        switch (content.type)
                        {
                            // Chat from a positive sender id is stored unread. If
                            // GetUserEntityByUserId returns false for the sender and no reload is
                            // running, GetUserList reloads the organisation synchronously before
                            // the message is inserted.
                            case "Chat":
                                if(content.senderId>0)
                                {                                 
                                    content.IsRead = false;
                                    UserContactRecord rd = MyCache.GetUserContactRecord();
                                    if(!rd.GetUserEntityByUserId(content.senderId)&&CurrentId==0)
                                    {
                                        CurrentId = content.senderId;
                                        GetUserList();
                                    }

                                  
                                    MyCache.GetUserMsgRecord().InsertedUserMsgByLocalMsgId(content);
                                }
                                break;
                            case "GroupChat":
                                if (content.senderId > 0)
                                {
                                    content.IsRead = false;
                                    // The group name is copied from the cached group when one is
                                    // found; the message is stored either way.
                                    GroupEntity groupEntity = MyCache.GetDiscussionGroupRecore().GetGroupEntityById(content.groupId);
                                    if (groupEntity != null)
                                    {
                                        content.GroupName = groupEntity.name;
                                    }
                                    MyCache.GetUserMsgRecord().InsertedUserMsgByLocalMsgId(content);
                                   
                                }
                                break;
                            case "Flow":
                                // Only a senderId of -2 is handled; its body is parsed as
                                // MsgApproveBodyDTO and attached before storing.
                                if (content.senderId == -2)
                                {
                                    content.IsRead = false;
                                    MsgApproveBodyDTO msgBodyDto = new MsgApproveBodyDTO();
                                    msgBodyDto = JsonConvert.DeserializeObject<MsgApproveBodyDTO>(content.body);
                                    content.msgApproverBody = msgBodyDto;
                                    MyCache.GetUserMsgRecord().InsertedUserMsgByLocalMsgId(content);
                                   
                                }
                                break;
                            // DSFile and GSF share one path: the body is parsed as a file DTO and
                            // replaced by display text with the file name. Messages sent by the
                            // current user, and files whose fileId already has a stored message,
                            // stop before insert. An unknown sender of a direct message (groupId ≤
                            // 0) first triggers a contact reload.
                            case "DSFile":
                            case "GSF":
                                if (content.senderId > 0)
                                {
                                    content.IsRead = false;
                                    MsgFileBodyDTO msgFileDto = new MsgFileBodyDTO();
                                    msgFileDto = JsonConvert.DeserializeObject<MsgFileBodyDTO>(content.body);
                                    content.msgFileBody = msgFileDto;
                                    content.body = "发送文件:" + msgFileDto.fileDTO.name;
                                    if(content.senderId == DomainCache.UserInfo.userId)
                                    {
                                        break;
                                    }

                                    if (content.groupId <= 0)
                                    {
                                        UserContactRecord rd = MyCache.GetUserContactRecord();
                                        if (!rd.GetUserEntityByUserId(content.senderId) && CurrentId == 0)
                                        {
                                            CurrentId = content.senderId;
                                            GetUserList();
                                        }
                                    }

                                    if (MyCache.GetUserMsgRecord().GetmsgByFileId(msgFileDto.fileDTO.fileId)!=null)
                                    {
                                        break;
                                    }

                                    content.IsUploadComplete = true;
                                    MyCache.GetUserMsgRecord().InsertedUserMsgByLocalMsgId(content);
                                   
                                }
                                break;
                            case "GAM":
                                // GAM is not stored: a known group needs nothing, and an unknown
                                // one triggers a full group reload unless another reload is
                                // running.
                                if (MyCache.GetDiscussionGroupRecore().GetGroupEntityById(content.groupId) != null)
                                {
                                    break;
                                }
                                if (CurrentId == 0)
                                {
                                    CurrentId = content.groupId;
                                    GetGroupList();
                                }
                                     
                                break;
                            case "UserJoin":
                                // Presence changes update the cached contact status to "online" or
                                // "logout" and then raise UpdatedOtherUserStatusEvent with true or
                                // false.
                                content.IsRead = true;
                                MyCache.GetUserContactRecord().UpdatedUserOnlineStatus(content.senderId, "online");
                                UpdatedOtherUserStatusEvent(content.senderId.ToString(), true);
                                break;
                            case "UserLea":
                                content.IsRead = true;
                                MyCache.GetUserContactRecord().UpdatedUserOnlineStatus(content.senderId, "logout");
                                UpdatedOtherUserStatusEvent(content.senderId.ToString(), false);
                                break;
                            case "RDynamic"://用户动态
                                {
                                    ShareDynamicDTO m = JsonConvert.DeserializeObject<ShareDynamicDTO>(content.body);
                                    m.read = false;
                                    // The two dynamic types differ only in the fixed value passed
                                    // to ReplaceSDymainc (16384 here, 32768 for SDynamic) and the
                                    // number given to MsgNotifyEvent.
                                    MyCache.GetOtherMsgRecord().ReplaceSDymainc(m, 16384, false);
                                    MsgNotifyEvent(1);
                                }

                                break;
                            case "SDynamic"://空间动态
                                {
                                    ShareDynamicDTO m = JsonConvert.DeserializeObject<ShareDynamicDTO>(content.body);
                                    m.read = false;
                                    MyCache.GetOtherMsgRecord().ReplaceSDymainc(m, 32768, false);
                                    MsgNotifyEvent(2);

                                }
                                break;
                            case "SysMsg"://系统消息   
                                content.IsRead = false;

                                SysMsgContentDTO systemMsgBody = JsonConvert.DeserializeObject<SysMsgContentDTO>(content.body);
                                // A system body of type "pelrafen" or "enterprise" rewrites
                                // senderId to -4 or -3. Any other type, or a null body, keeps the
                                // original sender id, and the message is then stored.
                                if (systemMsgBody != null && !string.IsNullOrEmpty(systemMsgBody.type))
                                {
                                    switch (systemMsgBody.type)
                                    {
                                        case "pelrafen":
                                            content.senderId = -4;
                                            break;
                                        case "enterprise":
                                            content.senderId = -3;
                                            break;
                                        default:
                                            break;
                                    }



                                }
                                content.SystemMsgBody = systemMsgBody;
                                MyCache.GetUserMsgRecord().InsertedUserMsgByLocalMsgId(content);
                                break;

                         
                        }
                        i = i + 1;
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure while parsing or dispatching is logged and the frame is dropped.
                LogHelper.WriterLog(LogHelper.LogType.DEBUG_ERROR, DomainCache.UserInfo.userName, _ModuleName, "接收消息错误：" + ex.Message, 3);
            }
            
        }

        /// <summary>
        /// Fetches a handshake over plain http from DomainCache.ServerName and extracts the value
        /// between the first quote-colon-quote sequence and the first quote-comma in the reply. It
        /// appends ":55000:60000:websocket" before SocketIOHandshake.LoadFromString parses it. Any
        /// exception, including Substring failing when a marker is missing, becomes a handshake
        /// carrying only ErrorMessage.
        /// </summary>
        protected SocketIOHandshake requestHandshake(Uri uri, string guid)
        {
           
            string response = string.Empty;
            string errorMessage = string.Empty;
            SocketIOHandshake handShake = null;
            using (var client = new WebClient())
            {
                try
                {
                    string surl = string.Empty;
                  
                    client.Headers.Add("cookie:io=3435456567567567355");
                    surl = "http://" + DomainCache.ServerName + "/socket.io/?eio=3&transport=websocket&t=1404421022936";                   
                   
                    response =client.DownloadString(surl);
                    int indexna = response.IndexOf("\",");
                    int indexnum = response.IndexOf("\":\"");
                    // For a reply {"sid":"abc","upgrades":[]}, indexnum is 5 and indexna is 11, so
                    // Substring(8, 3) yields "abc".
                    response = response.Substring(indexnum+3, indexna-indexnum-3); 
                  
                    
                    response += ":55000:60000:websocket";
                    if (string.IsNullOrEmpty(response))
                        errorMessage = "Did not receive handshake string from server";
                }
                catch (Exception ex)
                {
                    errorMessage = string.Format("Error getting handsake from Socket.IO host instance: {0}", ex.Message);
                }
            }

            if (string.IsNullOrEmpty(errorMessage))
            {
                handShake = SocketIOHandshake.LoadFromString(response);
            }
            else
            {
                handShake = new SocketIOHandshake();
                handShake.ErrorMessage = errorMessage;
            }
            return handShake;
        }

        /// <summary>
        /// 更新好友列表
        /// </summary>
        private void GetUserList()
        {
            // Reloads the organisation through BaseOpreator.InitOrgs. CurrentId is reset in
            // finally, so a failed reload still lets a later unknown sender start another one,
            // while the exception itself goes on to SocketMessage's catch.
            BaseOpreator opreator = BaseOpreator.CIOpreatorFLogic();
            try
            {
                opreator.InitOrgs();
            }
            finally
            {
                CurrentId = 0;
            }
        }
        /// <summary>
        /// 更新群列表
        /// </summary>
        private void GetGroupList()
        {
            // Rebuilds the whole group cache. It is cleared first, then groups are read page by
            // page, and for each group all its users and PATH-type files are read page by page
            // before the group is inserted. Commit runs only after every page has loaded.
            try
            {
            BaseOpreator opreator = BaseOpreator.CIOpreatorFLogic();
            DiscussionGroupService _dao = new DiscussionGroupService();
            long start = 0;

            MyCache.GetDiscussionGroupRecore().Clear();
            GroupNewDTO groupNewdto;
            do
            {
                // Page size is re-read from settings on each request, and paging stops at the
                // first page shorter than that size. With 80 per page, 160 groups take three
                // requests, the last returning an empty page, and a null reply ends the loop at
                // once.
                groupNewdto = _dao.GetGroupList(start, MySetting.GetFrmPageSize());
                if (groupNewdto == null)
                {
                    break;
                }
                foreach (GroupDTO groupDto in groupNewdto.groups)
                {
                    List<GroupUserEntity> userList = new List<GroupUserEntity>();
                    int userStart = 0;
                    GroupUserDTO groupUserdto;
                    do
                    {
                        groupUserdto = _dao.GetGroupUserList(groupDto.groupId, string.Empty, userStart, MySetting.GetFrmPageSize());

                        foreach (GroupUser user in groupUserdto.users)
                        {
                            GroupUserEntity group = new GroupUserEntity();
                            group.userId = user.userId;
                            group.name = user.name;
                            group.gender = user.gender;
                            group.type = user.type;

                            userList.Add(group);
                            // The offsets advance by one per item received, so each next request
                            // starts right after the last user, file or group read.
                            userStart++;
                        }
                    } while (groupUserdto.users.Count >= MySetting.GetFrmPageSize());

                    int fileStart = 0;
                    List<FileEntity> fileList = new List<FileEntity>();

                    FilesDTO filesDto;
                    do
                    {
                        filesDto = opreator.GetFiles(groupDto.groupId, DtoConverter.ToFileType(FileEntityType.PATH), MySetting.GetFrmPageSize(), fileStart);
                        foreach (FileNewDTO dto in filesDto.files)
                        {
                            fileList.Add(DtoConverter.ToFileEntry(dto));
                            fileStart++;
                        }

                    } while (filesDto.files.Count >= MySetting.GetFrmPageSize());


                    MyCache.GetDiscussionGroupRecore().InserDiscussionGroup(DtoConverter.ToGroupEntity(groupDto, userList, fileList));

                    start++;
                }
            } while (groupNewdto.groups.Count >= MySetting.GetFrmPageSize());

            MyCache.GetDiscussionGroupRecore().Commit();
            }
            finally
            {
                // CurrentId is cleared even if a step above throws, so later group refreshes can
                // still run.
                CurrentId = 0;
            }

        }
        #endregion
        #endregion


    }
}
