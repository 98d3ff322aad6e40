// Part of the loopback stand-in servers (stubs/): an HTTP listener on 127.0.0.1 that hands each request to the
// stand-in on a thread of its own; a request whose answer fails is aborted.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace LoopbackService
{
    public abstract class LoopbackHttpService : IDisposable
    {
        private readonly int requestedPort;
        private readonly string path;
        private HttpListener listener;
        private Thread worker;

        public string Url { get; private set; }

        /// <param name="port">0: a free port</param>
        /// <param name="path">the service's path under the root, as the clients name it</param>
        protected LoopbackHttpService(int port, string path)
        {
            requestedPort = port;
            this.path = path;
        }

        /// <summary>Starts listening on loopback and returns the service URL.</summary>
        public string Start()
        {
            int port = requestedPort;
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Url = "http://127.0.0.1:" + port + "/" + path;
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            worker = new Thread(Serve) { IsBackground = true };
            worker.Start();
            return Url;
        }

        public void Stop()
        {
            if (listener == null)
                return;
            listener.Close();
            listener = null;
            worker.Join(5000);
        }

        public void Dispose() => Stop();

        protected abstract void Answer(HttpListenerContext context);

        private void Serve()
        {
            HttpListener current = listener;
            while (current.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = current.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                try
                {
                    Answer(context);
                }
                catch (Exception)
                {
                    context.Response.Abort();
                }
            }
        }
    }
}
