/*
 * Runs a hidden Windows Forms process that reports its state to a launcher over a client WebSocket
 * and serves RPC requests over its own TLS WebSocket server. The RcForm constructor reads the
 * launcher URL, PKCS#12 file and password from process environment variables. It connects to the
 * launcher, picks a port, starts the server and sends the resulting URL back as "listening". When
 * the first client connects, the launcher is told "connected" and its socket is closed. Each
 * client message is handled on the UI thread and routed by method prefix to an invoker, and the
 * serialized reply is sent back; a client close or error exits the application.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Windows.Forms;
using Lorbenia.Beldebex.Fleck;
using Lorbenia.Beldebex.DSigXadesExtenderStandalone.Invokers;
using Lorbenia.Beldebex.DSigXadesExtenderStandalone.Utils;
using WebSocketSharp;
using System.Net;
using System.Net.Sockets;

namespace Lorbenia.Beldebex.DSigXadesExtenderStandalone {
	/// <summary>
	/// Invisible form that owns both WebSocket connections and dispatches client RPC calls to
	/// lazily created invokers.
	/// </summary>
	public class RcForm : Form {
        /// <summary>
        /// Client connection to the launcher, created in connectDLauncherClient; notifyListening
        /// and notifyConnected send on it, so it must exist before they run.
        /// </summary>
        private WebSocket launcherWebSocket = null;
        /// <summary>
        /// The three invokers stay null until a request with their prefix arrives, then are reused
        /// for later requests.
        /// </summary>
        AsicFactoryInvoker asicInvoker;
        DSignerXadesExtenderInvoker extenderInvoker;
        DSignerXadesMessageContainerInvoker mcInvoker;

        private string launcherServerUri = null;
        private string p12file = null;
        private string p12pwd = null;

        /// <summary>
        /// Set in the launcher OnOpen and cleared on error or close; the constructor reads it right
        /// after Connect returns to decide whether to go on.
        /// </summary>
        private bool launcherConnected = false;

        private System.ComponentModel.IContainer components = null;

        protected override CreateParams CreateParams {
            get {
                CreateParams cp = base.CreateParams;
                // A tool window is left out of the taskbar and the Alt+Tab list, which together
                // with zero opacity keeps the form unseen.
                cp.ExStyle |= 0x80;	// Turn on WS_EX_TOOLWINDOW style bit

                return cp;
            }
        }

        public RcForm() {
            try
            {
                InitializeComponent();
                this.Visible = false;

                // All three settings come only from this process's environment, so the launcher
                // must set them before starting this program.
                launcherServerUri = Environment.GetEnvironmentVariable("DLAUNCHER_URL", EnvironmentVariableTarget.Process);
                p12file = Environment.GetEnvironmentVariable("DLAUNCHER_P12_FILE", EnvironmentVariableTarget.Process);
                p12pwd = Environment.GetEnvironmentVariable("DLAUNCHER_P12_PASSWORD", EnvironmentVariableTarget.Process);

                string bindIp = Environment.GetEnvironmentVariable("DLAUNCHER_BIND_IP", EnvironmentVariableTarget.Process);
                // Only null is rejected; an empty string passes here and fails later when used.
                // Because these are SystemExceptions, the handler below shows just their message.
                if (launcherServerUri == null)
                {
                    throw new SystemException("Parameter DLAUNCHER_URL nesmie byt null.");
                }
                if (p12file == null)
                {
                    throw new SystemException("Parameter DLAUNCHER_P12_FILE nesmie byt null.");
                }
                if (p12pwd == null)
                {
                    throw new SystemException("Parameter DLAUNCHER_P12_PASSWORD nesmie byt null.");
                }
                connectDLauncherClient();
                // The form cannot close itself before Application.Run shows it, so closing is
                // deferred to the Load event, which ends the message loop at once.
                if (!launcherConnected)
                {
                    this.Load += (s, e) => this.Close();
                    return;
                }
                int port = getFreeTcpPort();
                string uniqueSlug = Guid.NewGuid().ToString();
                string location = "wss://" + getHostNameFromCertificate() + ":" + port + "/" + uniqueSlug;
                // With DLAUNCHER_BIND_IP the server binds to that address with no GUID path, yet
                // the launcher is still given the certificate-based location.
                if (bindIp != null)
                {
                    if (isIP6(bindIp))
					{
						bindIp = "[" + bindIp + "]";
					}
                    
                    startWebSocket("wss://" + bindIp + ":" + port);
                }
                else
                {
                    startWebSocket(location);
                }
                notifyListening(location);

            }
            catch (SystemException ex)
            {
                frmMessage messageForm = new frmMessage(frmMessage.MessageType.Error);
                messageForm.MessageDescription = "Pri inicializácii sa vyskytla chyba.";
                messageForm.MessageDetail = "Exception=" + ex.Message;
                messageForm.ShowDialog();
                this.Load += (s, e) => this.Close();
            }
            catch (Exception ex)
            {
                // Unlike the SystemException branch, the detail here is the full ToString,
                // including the stack trace.
                frmMessage messageForm = new frmMessage(frmMessage.MessageType.Error);
                messageForm.MessageDescription = "Pri inicializácii sa vyskytla chyba.";
                messageForm.MessageDetail = "Exception=" + ex.ToString();
                messageForm.ShowDialog();
                this.Load += (s, e) => this.Close();
            }
        }


        /// <summary>
        /// Starts a TLS server using the same PKCS#12 certificate and wires per-connection
        /// handlers; only one client is meant to be served.
        /// </summary>
        private void startWebSocket(string location)
        {
            // Captured by every handler and used to admit a single client: only the first opened
            // socket is added.
            var allSockets = new List<IWebSocketConnection>();
            var server = new WebSocketServer(location);
            server.Certificate = new X509Certificate2(p12file, p12pwd);
            server.EnabledSslProtocols = SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12;
            server.Start(socket =>
            {
                socket.OnOpen = () =>
                {
                    try
                    {
                        // Later opens find the list non-empty and are neither recorded nor
                        // reported to the launcher.
                        if (allSockets.Count == 0)
                        {
                            Console.WriteLine("Open!");
                            allSockets.Add(socket);
                            notifyConnected();
                            // The server is disposed once the first client opens; the already open
                            // socket keeps its handlers.
                            server.Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        frmMessage messageForm = new frmMessage(frmMessage.MessageType.Error);
                        messageForm.MessageDescription = "Pri otváraní spojenia sa vyskytla chyba.";
                        messageForm.MessageDetail = "Exception=" + ex.ToString();
                        messageForm.ShowDialog();

                        if (socket.IsAvailable)
                        {
                            socket.Close();
                        }
                    }
                };
                socket.OnClose = () =>
                {
                    Console.WriteLine("Close!");
                    if (allSockets.Contains(socket))
                    {
                        allSockets.Remove(socket);
                    }
                    // Closing any connection ends the whole application, so one session equals one
                    // process lifetime.
                    Application.Exit();
                };
                socket.OnMessage += message =>
                {
                    try
                    {
                        // The reply goes back on the same socket; any failure shows the raw
                        // message in a dialog and closes the connection.
                        socket.Send(processMessage(message));
                    }
                    catch (Exception ex)
                    {
                        frmMessage messageForm = new frmMessage(frmMessage.MessageType.Error);
                        messageForm.MessageDescription = "Pri odosielaní správy sa vyskytla chyba.";
                        messageForm.MessageDetail = "Exception=" + ex.ToString() + Environment.NewLine + "Message='" + message + "'";
                        messageForm.ShowDialog();
                        if (socket.IsAvailable)
                        {
                            socket.Close();
                        }
                    }
                };
                socket.OnError = x =>
                {
                    Application.Exit();
                };
            });
        }

        /// <summary>
        /// Socket callbacks arrive off the UI thread, so the call re-enters itself through Invoke,
        /// which blocks until the UI-thread run has set response.
        /// </summary>
        private string processMessage(string message)
        {
            string response = "";
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate()
                {
                    response = processMessage(message);
                }));
            }
            else
            {
                RpcObject response2 = null;
                // Parsing sits outside the try, so a malformed message throws to the OnMessage
                // handler rather than becoming an RPC error.
                RpcObject request = RpcProcessor.RpcMessageParser(message);
                try
                {
                    if (request.Method.StartsWith("extender."))
                    {
                        // Substring(9) strips "extender." (nine characters). Prefixes are tested
                        // in this order, so if one invoker prefix starts another, the earlier
                        // branch wins.
                        if (request.Method.Substring(9).StartsWith(DSignerXadesExtenderInvoker.Prefix))
                        {
                            if (extenderInvoker == null)
                            {
                                extenderInvoker = new DSignerXadesExtenderInvoker();
                            }
                            response2 = extenderInvoker.InvokeMethod(request);
                        }
                        else if (request.Method.Substring(9).StartsWith(DSignerXadesMessageContainerInvoker.Prefix))
                        {
                            if (mcInvoker == null)
                            {
                                mcInvoker = new DSignerXadesMessageContainerInvoker();
                            }
                            response2 = mcInvoker.InvokeMethod(request);
                        }
                        else if (request.Method.Substring(9).StartsWith(AsicFactoryInvoker.Prefix))
                        {

                            if (asicInvoker == null)
                            {
                                asicInvoker = new AsicFactoryInvoker();
                            }
                            response2 = asicInvoker.InvokeMethod(request);
                        }
                        else
                        {
                            // Error -112 marks an "extender." method whose remainder matches none
                            // of the three prefixes.
                            response2 = new RpcObject(request.Id);
                            response2.Error = new RpcError(-112, "unknown method prefix", "");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from an invoker becomes error -111 carrying the request id and
                    // full exception text.
                    response2 = new RpcObject(request.Id);
                    response2.Error = new RpcError(-111, "RcForm.processMessage: unexpected exception: " + ex.ToString(), "");
                }
                response = RpcProcessor.RpcMsgGenerator(response2);
            }
            return response;
        }

        /// <summary>
        /// Connects to the launcher using the PKCS#12 certificate as the TLS client certificate and
        /// announces "starting" once open.
        /// </summary>
        private void connectDLauncherClient()
        {
            launcherWebSocket = new WebSocket(launcherServerUri);
            launcherWebSocket.SslConfiguration.EnabledSslProtocols = SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12;

            launcherWebSocket.SslConfiguration.ClientCertificates = new X509CertificateCollection(new X509Certificate2[] { new X509Certificate2(p12file, p12pwd) });

            launcherWebSocket.OnOpen += (sender, e) =>
            {
                launcherConnected = true;
                RpcNamedParamsObject request = new RpcNamedParamsObject();
                request.Method = "dlauncher.launchStatus";
                NamedParameterDict<string, Object> namedParams = new NamedParameterDict<string, Object>();
                namedParams["state"] = "starting";
                request.Params = namedParams;
                string req = RpcProcessor.RpcMsgNamedParamsGenerator(request);
                launcherWebSocket.Send(req);
            };

            // Replies from the launcher are received and ignored.
            launcherWebSocket.OnMessage += (sender, e) =>
            {
                ;
            };

            launcherWebSocket.OnError += (sender, e) =>
            {
                // Errors show a message box and clear the flag, so an error during Connect makes
                // the constructor stop.
                MessageBox.Show("Error occured during communication with D.Launcher: " + e.Exception.Message, "Chyba", MessageBoxButtons.OK, MessageBoxIcon.Error);
                launcherConnected = false;
            };

            // This also fires after notifyConnected closes the socket, leaving the flag false
            // afterward.
            launcherWebSocket.OnClose += (sender, e) => { launcherConnected = false; };

            launcherWebSocket.Connect();
        }

        /// <summary>
        /// Tells the launcher the URL clients should use; it needs the launcher socket still open.
        /// </summary>
        public void notifyListening(string url)
        {
            RpcNamedParamsObject request = new RpcNamedParamsObject();
            request.Method = "dlauncher.launchStatus";
            NamedParameterDict<string, Object> namedParams = new NamedParameterDict<string, Object>();
            namedParams["state"] = "listening";
            namedParams["url"] = url;
            request.Params = namedParams;
            string req = RpcProcessor.RpcMsgNamedParamsGenerator(request);
            launcherWebSocket.Send(req);
        }

        /// <summary>
        /// Reports that a client attached, then closes the launcher link, so no further launcher
        /// messages can be sent after this.
        /// </summary>
        public void notifyConnected()
        {
            RpcNamedParamsObject request = new RpcNamedParamsObject();
            request.Method = "dlauncher.launchStatus";
            NamedParameterDict<string, Object> namedParams = new NamedParameterDict<string, Object>();
            namedParams["state"] = "connected";
            request.Params = namedParams;
            string req = RpcProcessor.RpcMsgNamedParamsGenerator(request);
            launcherWebSocket.Send(req);
            launcherWebSocket.Close(CloseStatusCode.Normal);
        }

        /// <summary>
        /// Opens the PKCS#12 file again and returns the subject's simple name, used as the host in
        /// the advertised URL.
        /// </summary>
        private string getHostNameFromCertificate()
        {
            if (p12file == null)
            {
                return null;
            }
            X509Certificate2 p12 = new X509Certificate2(p12file, p12pwd);
            return p12.GetNameInfo(X509NameType.SimpleName, false);
        }

        private int getFreeTcpPort()
        {
            // Port 0 makes the OS pick a free port on loopback; the listener is stopped at once so
            // the port is released for the WebSocket server.
            var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		private bool isIP6(string addr)
		{
			IPAddress ipAddr;
			// True only for a parsable IPv6 literal; host names and IPv4 addresses return false.
			return IPAddress.TryParse(addr, out ipAddr) && ipAddr.AddressFamily == AddressFamily.InterNetworkV6;
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RcForm));
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(84, 82);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "RcForm";
            this.Opacity = 0D;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "D.Signer/XAdES .NET Tools Invoker";
            this.ResumeLayout(false);
        }
	}

	class Program : Form {
		[STAThread]
		static void Main(string[] args) {
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
            // Runs the message loop on RcForm; setup happens in its constructor, and a failed
            // setup closes the form on Load, which ends the process.
            Application.Run(new RcForm());
        }
	}
}
