// Stand-in for SocketIO4Net's SocketIOClient.ErrorEventArgs: the argument of a socket error handler.
using System;

namespace SocketIOClient
{
    public class ErrorEventArgs : EventArgs
    {
        public string Message { get; private set; }

        public ErrorEventArgs(string message)
        {
            Message = message;
        }
    }
}
