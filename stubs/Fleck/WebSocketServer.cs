// Stand-in for Fleck's WebSocketServer (Fleck is not served): the members the callers use.
// Listening, TLS with the given certificate, the handshake and the framing are handed on to
// WebSocketSharp-netstandard's HttpListener and its server-side WebSocket.
using System;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using WebSocketSharp.Net;

namespace Lorbenia.Beldebex.Fleck
{
    /// <summary>
    /// Listens on the host and port of the location (ws:// or wss://). The callers announce a path
    /// of their own and may bind without it, so a connection is taken on any path.
    /// </summary>
    public class WebSocketServer : IWebSocketServer
    {
        private readonly Uri location;
        private HttpListener listener;
        private bool disposed;
        private int open;

        public WebSocketServer(string location)
        {
            this.location = new Uri(location);
        }

        public X509Certificate2 Certificate { get; set; }

        public SslProtocols EnabledSslProtocols { get; set; }

        public void Start(Action<IWebSocketConnection> config)
        {
            bool secure = location.Scheme == "wss";
            listener = new HttpListener();
            listener.Prefixes.Add((secure ? "https://" : "http://") + location.Host + ":" + location.Port + "/");
            if (secure)
            {
                listener.SslConfiguration.ServerCertificate = Certificate;
                listener.SslConfiguration.EnabledSslProtocols = EnabledSslProtocols;
            }
            listener.Start();
            FleckLog.Info("Server started at " + location);
            new Thread(() => Listen(config)) { IsBackground = true }.Start();
        }

        private void Listen(Action<IWebSocketConnection> config)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception ex)
                {
                    if (listener.IsListening)
                        FleckLog.Error("Listener failed", ex);
                    return;
                }
                if (!context.Request.IsWebSocketRequest || disposed)
                {
                    context.Response.StatusCode = disposed ? 503 : 400;
                    context.Response.Close();
                    continue;
                }
                try
                {
                    WebSocketSharp.WebSocket socket = context.AcceptWebSocket(null).WebSocket;
                    Interlocked.Increment(ref open);
                    socket.OnClose += (s, e) => Release(-1);
                    var connection = new WebSocketConnection(socket);
                    config(connection);
                    connection.Accept();
                }
                catch (Exception ex)
                {
                    FleckLog.Error("Connection failed", ex);
                }
            }
        }

        /// <summary>
        /// Stops taking connections; those already open go on. The listener, which would end them,
        /// stops when the last one closes.
        /// </summary>
        public void Dispose()
        {
            disposed = true;
            Release(0);
        }

        private void Release(int closed)
        {
            if (Interlocked.Add(ref open, closed) == 0 && disposed && listener != null && listener.IsListening)
                listener.Stop();
        }
    }
}
