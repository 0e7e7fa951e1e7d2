// Stand-in for the document server that the client talks to (can't be had)
using System.Collections.Concurrent;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Server
{
    /// <summary>
    /// /socket.io/ 上的普通 WebSocket（客户端用 WebSocket4Net，不走 socket.io 握手）：
    /// 以查询串 ut 认人；推送帧为 42["evt",{...}]；客户端的心跳 "5:::" 忽略。
    /// 收到的 42[...] 帧交给 Received 事件（如聊天组订阅 "message"）。
    /// </summary>
    public static class Socket
    {
        private static readonly ConcurrentDictionary<WebSocket, long> _open = new ConcurrentDictionary<WebSocket, long>();

        /// <summary>收到客户端的事件：(发送人, 事件名, 事件数据)</summary>
        public static event Action<User, string, JsonNode> Received;

        /// <summary>一个连接刚连上（在 Store.Sync 内；如补发离线时的消息）</summary>
        public static event Action<User> Connected;

        /// <summary>已连上的用户</summary>
        public static bool IsOnline(long userId) => _open.Values.Contains(userId);

        public static void Map(WebApplication app)
        {
            app.Map("/socket.io", Accept);
        }

        private static async Task Accept(HttpContext ctx)
        {
            var user = Auth.UserOf(ctx.Request.Query["ut"].ToString());
            if (!ctx.WebSockets.IsWebSocketRequest || user == null)
            {
                ctx.Response.StatusCode = 400;
                return;
            }
            using var ws = await ctx.WebSockets.AcceptWebSocketAsync();
            _open[ws] = user.userId;
            Presence(user, "UserJoin");
            lock (Store.Sync) { Connected?.Invoke(user); Store.Save(); }
            var buf = new byte[64 * 1024];
            try
            {
                while (ws.State == WebSocketState.Open)
                {
                    var msg = new MemoryStream();
                    WebSocketReceiveResult r;
                    do
                    {
                        r = await ws.ReceiveAsync(buf, CancellationToken.None);
                        msg.Write(buf, 0, r.Count);
                    } while (!r.EndOfMessage);
                    if (r.MessageType == WebSocketMessageType.Close) break;
                    OnText(user, Encoding.UTF8.GetString(msg.ToArray()));
                }
            }
            catch (WebSocketException) { }
            _open.TryRemove(ws, out _);
            if (!IsOnline(user.userId)) Presence(user, "UserLea");
            if (ws.State == WebSocketState.Open || ws.State == WebSocketState.CloseReceived)
                try { await ws.CloseAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None); } catch (WebSocketException) { }
        }

        private static void OnText(User user, string text)
        {
            if (!text.StartsWith("42")) return;              // "5:::" 等心跳
            try
            {
                if (JsonNode.Parse(text.Substring(2)) is JsonArray a && a.Count > 0)
                {
                    lock (Store.Sync)
                    {
                        Received?.Invoke(user, a[0]?.ToString(), a.Count > 1 ? a[1] : null);
                        Store.Save();
                    }
                }
            }
            catch (JsonException) { }
        }

        /// <summary>把 payload 以 42["evt",payload] 推给该用户的所有连接</summary>
        public static void Push(long userId, string evt, object payload)
        {
            string frame = "42[" + JsonSerializer.Serialize(evt) + "," + JsonSerializer.Serialize(payload, Api.Json) + "]";
            var bytes = Encoding.UTF8.GetBytes(frame);
            foreach (var kv in _open.Where(x => x.Value == userId).ToList())
            {
                lock (kv.Key)
                {
                    try { kv.Key.SendAsync(bytes, WebSocketMessageType.Text, true, CancellationToken.None).Wait(); }
                    catch (Exception) { _open.TryRemove(kv.Key, out _); }
                }
            }
        }

        /// <summary>上线/下线通知同企业的其他在线用户</summary>
        private static void Presence(User user, string type)
        {
            foreach (long id in _open.Values.Distinct().Where(id => id != user.userId && Auth.UserById(id)?.entId == user.entId))
                Push(id, "message", new { type, senderId = user.userId, senderName = user.realName, sendTime = Api.Now });
        }
    }
}
