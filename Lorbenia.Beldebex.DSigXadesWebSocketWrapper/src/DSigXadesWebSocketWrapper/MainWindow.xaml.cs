/*
 * Starts a hidden WPF window that reports its launch progress to a launcher over a client
 * WebSocket and then serves RPC requests over a secure WebSocket server. The constructor reads its
 * settings from process environment variables, connects to the launcher, picks a port, starts the
 * server with the PKCS#12 certificate and reports the URL it is listening on. When the first
 * client connection opens, the launcher gets a "connected" status and that link is closed. Each
 * incoming message is run on the UI thread, sent by its method prefix to one invoker, and answered
 * with the serialized response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using WebSocketSharp;
using Lorbenia.Beldebex.DSigXadesWebSocketWrapper.Utils;
using Lorbenia.Beldebex.Fleck;
using Lorbenia.Beldebex.DSigXadesWebSocketWrapper.Invokers;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using System.Net.Sockets;
using WebSocketSharp.Net;
using System.Security.Authentication;

namespace Lorbenia.Beldebex.DSigXadesWebSocketWrapper
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Launcher link, used only for status notifications; notifyListening and notifyConnected
        /// need it still open, and notifyConnected closes it.
        /// </summary>
        WebSocket launcherWebSocket;
        /// <summary>
        /// Invoker kept across messages; it is replaced only when a request's method prefix does
        /// not fit the current invoker's kind.
        /// </summary>
        IDInvoker dInvoker;

        string launcherServerUri;
        /// <summary>
        /// The same PKCS#12 file and password supply the server certificate, the client certificate
        /// for the launcher link and the host name in the advertised URL.
        /// </summary>
        string p12file;
        string p12pwd;

        /// <summary>
        /// Set by the launcher socket's open handler and cleared on error or close; the constructor
        /// reads it right after Connect returns.
        /// </summary>
        bool launcherConnected;

        public MainWindow()
        {
            try
            {
                InitializeComponent();

                Visibility = Visibility.Hidden;
                launcherServerUri = Environment.GetEnvironmentVariable("DLAUNCHER_URL", EnvironmentVariableTarget.Process);
                p12file = Environment.GetEnvironmentVariable("DLAUNCHER_P12_FILE", EnvironmentVariableTarget.Process);
                p12pwd = Environment.GetEnvironmentVariable("DLAUNCHER_P12_PASSWORD", EnvironmentVariableTarget.Process);

                string bind_ip = Environment.GetEnvironmentVariable("DLAUNCHER_BIND_IP", EnvironmentVariableTarget.Process);

                // Missing settings throw SystemException, so the first catch handles them: it
                // shows only the message and exits with code 0.
                if (launcherServerUri == null)
                    throw new SystemException(@"Parameter DLAUNCHER_URL nesmie byt null.");
                if (p12file == null)
                    throw new SystemException(@"Parameter DLAUNCHER_P12_FILE nesmie byt null.");
                if (p12pwd == null)
                    throw new SystemException(@"Parameter DLAUNCHER_P12_PASSWORD nesmie byt null.");

                connectDLauncherClient();
                // If the open handler has not set the flag by the time Connect returns, the
                // process exits with code 1 before any server starts.
                if (!launcherConnected)
                    Environment.Exit(1);

                int port = getFreeTcpPort();
                // The GUID path is part of the URL reported to the launcher; when
                // DLAUNCHER_BIND_IP is set, the server's own location omits it.
                string path = Guid.NewGuid().ToString();
                string url = "wss://" + getHostNameFromCertificate() + ":" + port + "/" + path;

                if(bind_ip != null) {
                    if(isIP6(bind_ip)) {
                        bind_ip = "["+ bind_ip + "]";
                    }
                    startWebSocket("wss://" + bind_ip + ":" + port);
                } else {
                    startWebSocket(url);
                }
                // The launcher is always told the certificate-based url, even when the server was
                // bound to DLAUNCHER_BIND_IP.
                notifyListening(url);
            }
            catch (SystemException x)
            {
                frmMessage errorWindow = new frmMessage(frmMessage.MessageType.Error);
                errorWindow.MessageDescription = "Pri inicializácii sa vyskytla chyba.";
                errorWindow.MessageDetail = "Exception=" + x.Message;
                errorWindow.ShowDialog();
                Environment.Exit(0);
            }
            catch (Exception x)
            {
                // Any other exception shows its full text and exits with code 1.
                frmMessage errorWindow = new frmMessage(frmMessage.MessageType.Error);
                errorWindow.MessageDescription = "Pri inicializácii sa vyskytla chyba.";
                errorWindow.MessageDetail = "Exception=" + x.ToString();
                errorWindow.ShowDialog();
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// Configures the server with the PKCS#12 certificate and TLS 1.0 to 1.2, then wires the
        /// handlers for every incoming connection.
        /// </summary>
        private void startWebSocket(string location)
        {
            FleckLog.Level = Lorbenia.Beldebex.Fleck.LogLevel.Debug;
            // Shared by the handlers of all connections; it holds at most the first connection
            // that opened.
            List<IWebSocketConnection> allSockets = new List<IWebSocketConnection>();
            var server = new WebSocketServer(location);
            
            server.Certificate = new System.Security.Cryptography.X509Certificates.X509Certificate2(p12file, p12pwd);
            server.EnabledSslProtocols =  SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12;

            server.Start(socket =>
            {
                socket.OnOpen = () =>
                {
                    try
                    {
                        // Only the first connection to open is registered and reported to the
                        // launcher; later opens find the list non-empty and do nothing.
                        if (allSockets.Count == 0)
                        {
                            Console.WriteLine("Open!");
                            allSockets.Add(socket);
                            notifyConnected();
                            server.Dispose();
                        }
                    }
                    catch (Exception x)
                    {
                        frmMessage errorWindow = new frmMessage(frmMessage.MessageType.Error);
                        errorWindow.MessageDescription = "Pri otváraní spojenia sa vyskytla chyba.";
                        errorWindow.MessageDetail = "Exception=" + x.ToString();
                        errorWindow.ShowDialog();
                        if (socket.IsAvailable)
                            socket.Close();
                    }
                };
                // Closing any connection ends the whole process with exit code 0.
                socket.OnClose = () =>
                {
                    Console.WriteLine("Close!");
                    if (allSockets.Contains(socket))
                        allSockets.Remove(socket);
                    Environment.Exit(0);
                };
                socket.OnMessage += message =>
                {
                    try
                    {
                        // The reply goes back on the same socket; a failure shows the error with
                        // the original message and closes the socket.
                        socket.Send(processMessage(message));
                    }
                    catch (Exception x)
                    {
                        frmMessage errorWindow = new frmMessage(frmMessage.MessageType.Error);
                        errorWindow.MessageDescription = "Pri odosielaní správy sa vyskytla chyba.";
                        errorWindow.MessageDetail = "Exception=" + x.ToString() + Environment.NewLine + "Message='" + message + "'";
                        errorWindow.ShowDialog();
                        if (socket.IsAvailable)
                            socket.Close();
                    }
                };
                socket.OnError = x =>
                {
                    // Any socket error ends the process with exit code 1.
                    Environment.Exit(1);
                };
            });
        }

        /// <summary>
        /// Lets processMessage re-enter itself through Dispatcher.Invoke.
        /// </summary>
        delegate string ProcessMessageMethodInvoker(string message);

        /// <summary>
        /// Called from socket threads; Dispatcher.Invoke runs the same method on the UI thread and
        /// waits for its string, so all invoker work happens on the UI thread.
        /// </summary>
        private string processMessage(string message)
        {
            string result = "";

            if (!this.Dispatcher.CheckAccess())
            {
                result = this.Dispatcher.Invoke(new ProcessMessageMethodInvoker(processMessage), message) as string;
            }
            else
            {
                RpcObject rpcResponse = null;
                this.Activate();
                // Parsing sits outside the try, so a parse failure reaches the OnMessage handler's
                // catch instead of becoming an RPC error.
                RpcObject rpcRequest = RpcProcessor.RpcMessageParser(message);
                try
                {
                    // A new invoker is chosen when none exists or the current one's prefix does
                    // not match; a DSignerXadesBpInvoker is also replaced when the method starts
                    // with XmlDataContainerInvoker's prefix. For example, with a
                    // DSignerXadesInvoker current, a request with the XmlDataContainer prefix
                    // creates a new XmlDataContainerInvoker.
                    if ((dInvoker == null) || ((dInvoker is DSignerXadesInvoker) && (!rpcRequest.Method.StartsWith(DSignerXadesInvoker.Prefix))) || ((dInvoker is XmlDataContainerInvoker) && (!rpcRequest.Method.StartsWith(XmlDataContainerInvoker.Prefix))) || ((dInvoker is DSignerXadesBpInvoker) && (!rpcRequest.Method.StartsWith(DSignerXadesBpInvoker.Prefix) || rpcRequest.Method.StartsWith(XmlDataContainerInvoker.Prefix))))
                    {
                        // Prefixes are tested in this order and the first match wins.
                        if (rpcRequest.Method.StartsWith(DSignerXadesInvoker.Prefix))
                            dInvoker = new DSignerXadesInvoker();
                        else if (rpcRequest.Method.StartsWith(XmlDataContainerInvoker.Prefix))
                            dInvoker = new XmlDataContainerInvoker();
                        else if (rpcRequest.Method.StartsWith(DSignerXadesBpInvoker.Prefix))
                            dInvoker = new DSignerXadesBpInvoker();
                        else
                        {
                            // The error reply keeps the request Id.
                            rpcResponse = new RpcObject(rpcRequest.Id);
                            rpcResponse.Error = new RpcError(-112, "RcForm.processMessage: unknown method prefix. Method=" + rpcRequest.Method, "");
                        }
                    }
                    if (dInvoker != null)
                        rpcResponse = dInvoker.InvokeMethod(rpcRequest);
                }
                catch (Exception x)
                {
                    // Any exception while creating or calling the invoker becomes a -111 error
                    // reply with the request Id, so the client still receives a response.
                    rpcResponse = new RpcObject(rpcRequest.Id);
                    rpcResponse.Error = new RpcError(-111, "RcForm.processMessage: unexpected exception: " + x.ToString(), "");
                }
                result = RpcProcessor.RpcMsgGenerator(rpcResponse);
            }
            return result;
        }

        /// <summary>
        /// Opens the launcher link with the certificate as a client certificate; Connect returns
        /// before the constructor checks launcherConnected.
        /// </summary>
        private void connectDLauncherClient()
        {
            launcherWebSocket = new WebSocket(launcherServerUri);
            launcherWebSocket.SslConfiguration.EnabledSslProtocols = SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12;
            launcherWebSocket.SslConfiguration.ClientCertificates = new System.Security.Cryptography.X509Certificates.X509CertificateCollection(new X509Certificate[] { new System.Security.Cryptography.X509Certificates.X509Certificate2(p12file, p12pwd) });
            launcherWebSocket.OnOpen += (sender, e) =>
            {
                launcherConnected = true;
                // The first status sent is "starting", as soon as the link opens.
                RpcNamedParamsObject statusReq = new RpcNamedParamsObject() { Method = "dlauncher.launchStatus" };
                statusReq.Params = new NamedParameterDict<string, object>() { { "state", "starting" } };

                string request = RpcProcessor.RpcMsgNamedParamsGenerator(statusReq);
                launcherWebSocket.Send(request);
            };
            // Messages from the launcher are ignored.
            launcherWebSocket.OnMessage += (sender, e) =>
            {                
            };
            launcherWebSocket.OnError += (sender, e) =>
            {
                MessageBox.Show("Error occured during communication with D.Launcher: " + e.Exception.Message, "Chyba", MessageBoxButton.OK, MessageBoxImage.Error);
                launcherConnected = false;
            };
            launcherWebSocket.OnClose += (sender, e) =>
            {
                launcherConnected = false;
            };

            launcherWebSocket.Connect();
        }

        /// <summary>
        /// Reports state "listening" with the URL clients should use.
        /// </summary>
        public void notifyListening(string url)
        {
            RpcNamedParamsObject statusReq = new RpcNamedParamsObject() { Method = "dlauncher.launchStatus" };
            statusReq.Params = new NamedParameterDict<string, object>() { 
                { "state", "listening" },
                { "url", url }
            };
            string request = RpcProcessor.RpcMsgNamedParamsGenerator(statusReq);
            launcherWebSocket.Send(request);
        }

        /// <summary>
        /// Reports "connected", then closes the launcher link normally; no later notification can
        /// be sent.
        /// </summary>
        public void notifyConnected()
        {
            RpcNamedParamsObject statusReq = new RpcNamedParamsObject() { Method = "dlauncher.launchStatus" };
            statusReq.Params = new NamedParameterDict<string, object>() { { "state", "connected" } };

            string request = RpcProcessor.RpcMsgNamedParamsGenerator(statusReq);
            launcherWebSocket.Send(request);
            launcherWebSocket.Close(CloseStatusCode.Normal);
        }

        /// <summary>
        /// Loads the certificate again and returns its simple name; the null check returns null,
        /// although the constructor has already rejected a null file.
        /// </summary>
        private string getHostNameFromCertificate()
        {
            if (p12file == null)
                return null;
            X509Certificate2 cert = new X509Certificate2(p12file, p12pwd);
            return cert.GetNameInfo(X509NameType.SimpleName, false);
        }

        /// <summary>
        /// Binding to port 0 makes the OS assign a free port; the listener is stopped at once so
        /// the server can bind that port number.
        /// </summary>
        private int getFreeTcpPort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// Host names and IPv4 addresses return false, so only IPv6 literals are bracketed.
        /// </summary>
        private bool isIP6(string addr)
        {
            IPAddress address;
            return IPAddress.TryParse(addr, out address) &&
                        address.AddressFamily == AddressFamily.InterNetworkV6;
        }
    }
}
