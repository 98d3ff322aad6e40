// Stand-in for D.Launcher, the outside program that starts the websocket invokers (053, 054), and for the web page
// that then talks to them. The launcher: a wss server on loopback with the PKCS#12 it is given; it starts the invoker
// with DLAUNCHER_URL, DLAUNCHER_P12_FILE, DLAUNCHER_P12_PASSWORD and DLAUNCHER_BIND_IP and keeps the invoker's
// dlauncher.launchStatus notifications (starting, listening with the page's url, connected; then the invoker closes).
// The page: a wss client of that url that sends JSON-RPC requests and takes their replies.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web.Script.Serialization;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace DLauncher
{
    public sealed class Launcher : IDisposable
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(60);

        public readonly List<string> Statuses = new List<string>();
        public readonly Process Program;
        public readonly WebSocket Page;
        private readonly WebSocketServer server;
        private readonly BlockingCollection<string> fromInvoker = new BlockingCollection<string>();
        private readonly BlockingCollection<string> fromPage = new BlockingCollection<string>();
        private readonly StringBuilder output = new StringBuilder();

        private class Peer : WebSocketBehavior
        {
            public BlockingCollection<string> Received;
            protected override void OnMessage(MessageEventArgs e) => Received.Add(e.Data);
            protected override void OnClose(CloseEventArgs e) => Received.Add("closed");
        }

        public Launcher(string program, string p12, string password)
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            server = new WebSocketServer(IPAddress.Loopback, port, true);
            server.SslConfiguration.ServerCertificate = new X509Certificate2(p12, password);
            server.AddWebSocketService<Peer>("/launcher", peer => peer.Received = fromInvoker);
            server.Start();

            program = Path.GetFullPath(program);
            var start = new ProcessStartInfo(program)
            {
                WorkingDirectory = Path.GetDirectoryName(program),
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.EnvironmentVariables["DLAUNCHER_URL"] = "wss://localhost:" + port + "/launcher";
            start.EnvironmentVariables["DLAUNCHER_P12_FILE"] = Path.GetFullPath(p12);
            start.EnvironmentVariables["DLAUNCHER_P12_PASSWORD"] = password;
            start.EnvironmentVariables["DLAUNCHER_BIND_IP"] = "127.0.0.1";
            Program = Process.Start(start);
            Program.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            Program.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            Program.BeginOutputReadLine();
            Program.BeginErrorReadLine();

            try
            {
                Statuses.Add(Take(fromInvoker));  // starting
                Statuses.Add(Take(fromInvoker));  // listening
                var listening = (Dictionary<string, object>)new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(Statuses[1])["params"];
                Page = new WebSocket((string)listening["url"]);
                Page.OnMessage += (s, e) => fromPage.Add(e.Data);
                Page.Connect();
                if (Page.ReadyState != WebSocketState.Open)
                    throw new IOException("the page can't open " + listening["url"] + "; program output:\n" + Output);
                Statuses.Add(Take(fromInvoker));  // connected
                if (Take(fromInvoker) != "closed")
                    throw new IOException("the invoker kept its launcher connection open");
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        public string Output { get { lock (output) return output.ToString(); } }

        private string Take(BlockingCollection<string> from)
        {
            if (!from.TryTake(out string message, Wait))
                throw new TimeoutException("no message from the invoker; program output:\n" + Output);
            return message;
        }

        // Sends one JSON-RPC request from the page; gives the reply.
        public string Call(string request)
        {
            Page.Send(request);
            return Take(fromPage);
        }

        public void Dispose()
        {
            if (Page != null && Page.ReadyState == WebSocketState.Open)
                Page.Close();
            if (Program != null && !Program.WaitForExit(20000))
                Program.Kill();
            server.Stop();
        }
    }
}
