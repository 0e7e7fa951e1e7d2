// Stand-in for SocketIO4Net's SocketIOClient.SocketIOHandshake: the socket.io handshake
// answer "sid:heartbeatTimeout:closeTimeout:transports" read into its parts.
using System;
using System.Collections.Generic;

namespace SocketIOClient
{
    public class SocketIOHandshake
    {
        public string SID { get; set; }
        public int HeartbeatTimeout { get; set; }
        public int ConnectionTimeout { get; set; }
        public List<string> Transports { get; } = new List<string>();
        public string ErrorMessage { get; set; }

        public static SocketIOHandshake LoadFromString(string value)
        {
            SocketIOHandshake handshake = new SocketIOHandshake();
            if (string.IsNullOrEmpty(value))
            {
                handshake.ErrorMessage = "empty handshake";
                return handshake;
            }
            string[] items = value.Split(':');
            handshake.SID = items[0];
            int t;
            if (items.Length > 1 && int.TryParse(items[1], out t)) handshake.HeartbeatTimeout = t;
            if (items.Length > 2 && int.TryParse(items[2], out t)) handshake.ConnectionTimeout = t;
            if (items.Length > 3) handshake.Transports.AddRange(items[3].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            return handshake;
        }
    }
}
