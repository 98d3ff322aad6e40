// Stand-in for Fleck's connection class (Fleck is not served): passes the events and calls of a
// WebSocketSharp-netstandard server-side WebSocket on in Fleck's shape.
using System;
using WebSocketSharp;

namespace Lorbenia.Beldebex.Fleck
{
    internal class WebSocketConnection : IWebSocketConnection
    {
        private readonly WebSocket socket;

        public Action OnOpen { get; set; }
        public Action OnClose { get; set; }
        public Action<string> OnMessage { get; set; }
        public Action<Exception> OnError { get; set; }

        internal WebSocketConnection(WebSocket socket)
        {
            this.socket = socket;
            socket.OnOpen += (s, e) => OnOpen?.Invoke();
            socket.OnMessage += (s, e) =>
            {
                if (e.IsText)
                    OnMessage?.Invoke(e.Data);
            };
            socket.OnError += (s, e) => OnError?.Invoke(e.Exception ?? new Exception(e.Message));
            socket.OnClose += (s, e) => OnClose?.Invoke();
        }

        public bool IsAvailable
        {
            get { return socket.ReadyState == WebSocketState.Open; }
        }

        /// <summary>
        /// Completes the handshake; OnOpen follows.
        /// </summary>
        internal void Accept()
        {
            socket.Accept();
        }

        public void Send(string message)
        {
            if (!IsAvailable)
                throw new ConnectionNotAvailableException("Data sent while closing or after close.");
            socket.Send(message);
        }

        public void Close()
        {
            socket.Close();
        }
    }
}
