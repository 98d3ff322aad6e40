// Stand-in for Fleck's IWebSocketConnection (Fleck is not served): the members the callers use.
using System;

namespace Lorbenia.Beldebex.Fleck
{
    /// <summary>
    /// One accepted connection. The callers set the handlers in the Start callback, before the
    /// connection opens.
    /// </summary>
    public interface IWebSocketConnection
    {
        Action OnOpen { get; set; }
        Action OnClose { get; set; }
        Action<string> OnMessage { get; set; }
        Action<Exception> OnError { get; set; }
        bool IsAvailable { get; }
        void Send(string message);
        void Close();
    }
}
