/*
 * Runs as a hidden helper that reports to a launcher over a client WebSocket and serves JSON-RPC
 * requests over its own TLS WebSocket server. The constructor reads its settings from environment
 * variables and connects to the launcher with the PKCS#12 certificate that also serves as the
 * server certificate. It then picks a free port, starts the server and sends the launcher the URL
 * to use. The first client to connect is accepted, the launcher is told and disconnected, and the
 * server stops listening. Each message is routed on the UI thread to an invoker chosen by method
 * prefix and answered on the same socket.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Lorbenia.Beldebex.DSigXadesStandalone.Utils;
using Lorbenia.Beldebex.DSigXadesStandalone.Invokers;
using Lorbenia.Beldebex.Fleck;


namespace Lorbenia.Beldebex.DSigXadesStandalone
{
  public class RcForm : Form
  {
    /// <summary>
    /// Client link to the launcher; opened in connectDLauncherClient and closed again by
    /// notifyConnected once a signing client has connected.
    /// </summary>
    private WebSocketSharp.WebSocket launcherWebSocket;

    /// <summary>
    /// Invoker kept between requests; it is replaced only when a request's method prefix doesn't
    /// fit the current invoker type.
    /// </summary>
    private IDInvoker dInvoker = null;

    private String launcherServerUri;
    private String p12file;
    private String p12pwd;

    /// <summary>
    /// Set by the launcher socket's open handler and cleared by its error and close handlers; the
    /// constructor reads it right after connecting.
    /// </summary>
    private Boolean launcherConnected = false;

    private System.ComponentModel.IContainer components;

    protected override CreateParams CreateParams
    {
        get
        {
            // The tool-window extended style keeps this invisible form out of the taskbar and the
            // Alt+Tab list.
            CreateParams cp = base.CreateParams;
            cp.ExStyle |= 0x80;  // Turn on WS_EX_TOOLWINDOW
            return cp;
        }
    }


    public RcForm()
    {
        try
        {
            InitializeComponent();
            this.Visible = false;

            // URL, certificate file and password are required; the bind IP is optional and only
            // changes the address the server listens on.
            launcherServerUri = Environment.GetEnvironmentVariable("DLAUNCHER_URL");
            p12file = Environment.GetEnvironmentVariable("DLAUNCHER_P12_FILE");
            p12pwd = Environment.GetEnvironmentVariable("DLAUNCHER_P12_PASSWORD");
            String bindIpAddr = Environment.GetEnvironmentVariable("DLAUNCHER_BIND_IP");

            // Each missing setting throws a SystemException, which the first catch below reports
            // with its message only.
            if (launcherServerUri == null)
            {
                throw new System.SystemException("Parameter DLAUNCHER_URL nesmie byt null.");
            }
            if (p12file == null)
            {
                throw new System.SystemException("Parameter DLAUNCHER_P12_FILE nesmie byt null.");
            }
            if (p12pwd == null)
            {
                throw new System.SystemException("Parameter DLAUNCHER_P12_PASSWORD nesmie byt null.");
            }


            // launcherConnected is set from the open handler; when it is still false here, a Load
            // handler closes the form and no server is started.
            connectDLauncherClient();
            if (!launcherConnected)
            {
                this.Load += (s, e) => Close();
                return;
            }

            // The port is found on loopback, and the server then binds that same number.
            int port = getFreeTcpPort();

            String fullUri = "wss://" + getHostNameFromCertificate() + ":" + port + "/" + Guid.NewGuid().ToString();
 

            if (bindIpAddr != null)
            {
                if (isIP6(bindIpAddr))
                {
                    bindIpAddr = "["+bindIpAddr+"]";
                }
                startWebSocket("wss://" + bindIpAddr + ":" + port);
            }
            else
            {
                startWebSocket(fullUri);
            }

            notifyListening(fullUri);
        }
        catch (System.SystemException exSys)
        {
            new frmMessage(frmMessage.MessageType.Error)
            {
                MessageDescription = "Pri inicializácii sa vyskytla chyba.",
                MessageDetail = "Exception=" + exSys.Message
            }.ShowDialog();

            this.Load += (s, e) => Close();
        }
        catch (Exception ex)
        {
            new frmMessage(frmMessage.MessageType.Error)
            {
                MessageDescription = "Pri inicializácii sa vyskytla chyba.",
                MessageDetail = "Exception=" + ex.ToString()
            }.ShowDialog();

            this.Load += (s, e) => Close();
        }


    }



    /// <summary>
    /// Starts a TLS WebSocket server on location using the PKCS#12 certificate and attaches the
    /// per-connection handlers; allSockets is shared by those handlers and holds the single
    /// accepted connection.
    /// </summary>
    private void startWebSocket(String location)
    {
	    List<IWebSocketConnection> allSockets = new List<IWebSocketConnection>();

      WebSocketServer server = new WebSocketServer(location);

		  server.Certificate = new System.Security.Cryptography.X509Certificates.X509Certificate2(p12file, p12pwd);
		  server.EnabledSslProtocols = System.Security.Authentication.SslProtocols.Tls | 
                            System.Security.Authentication.SslProtocols.Tls11 |
                            System.Security.Authentication.SslProtocols.Tls12;


      server.Start(socket =>
      {
        socket.OnOpen = () =>
        {
			    try
			    {
				    if( allSockets.Count == 0 ) // accept one connection only
				    {
					    Console.WriteLine("Open!");
					    allSockets.Add(socket);
					    // Tells the launcher a client is connected and closes the launcher link,
					    // then disposes the server so no further connections are accepted.
					    notifyConnected();
					    server.Dispose();
				    }
			    }
			    catch (Exception ex)
			    {
				    new frmMessage(frmMessage.MessageType.Error)
				    {
					    MessageDescription = "Pri otváraní spojenia sa vyskytla chyba.",
					    MessageDetail = "Exception=" + ex.ToString()
				    }.ShowDialog();

				    if( socket.IsAvailable )
				    {
					    socket.Close();
				    }
			    }
		    };

        // Every socket gets this handler, so any close ends the whole application.
        socket.OnClose = () =>
        {
          Console.WriteLine("Close!");
			    if( allSockets.Contains(socket) )
			    {
				    allSockets.Remove(socket);
			    }
			    Application.Exit();
        };

			  // Each message is answered on the same socket with processMessage's result; a
			  // failure, including a parse error, shows a dialog and closes the socket.
			  socket.OnMessage += (message) =>
			  {
				  try
				  {
					  socket.Send(processMessage(message));
				  }
				  catch ( Exception ex )
				  {
					  new frmMessage(frmMessage.MessageType.Error)
					  {
						  MessageDescription = "Pri odosielaní správy sa vyskytla chyba.",
						  MessageDetail = "Exception=" + ex.ToString() + Environment.NewLine + "Message='" + message + "'"
					  }.ShowDialog();

					  if( socket.IsAvailable )
					  {
						  socket.Close();
					  }
				  }
			  };

        // A socket error likewise ends the application.
        socket.OnError = (x) =>
        {
            Application.Exit();
        };
      });

    }


		/// <summary>
		/// Turns one JSON-RPC request string into a response string. Calls from server threads are
		/// re-run on the UI thread through Invoke, which waits, so r holds the result before it is
		/// returned.
		/// </summary>
		private String processMessage(String message)
		{
			String r = "";

			if( InvokeRequired )
			{
				Invoke(new MethodInvoker(() => r = processMessage(message)));
			}
			else
			{
				RpcObject responseObj = null;

				// Parsing is outside the try, so a malformed message throws to the caller instead
				// of producing an RPC error.
				RpcObject requestObj = RpcProcessor.RpcMessageParser(message);

				try
				{           

            // A new invoker is chosen when none exists or the method no longer starts with the
            // current invoker's prefix; the Bp invoker is also replaced when the method starts
            // with the XmlDataContainer prefix. The prefixes below are tested in order, so the
            // first match decides.
            if ( dInvoker == null 
                || (dInvoker is DSignerXadesInvoker && (!requestObj.Method.StartsWith(DSignerXadesInvoker.Prefix)))
                || (dInvoker is XmlDataContainerInvoker && (! requestObj.Method.StartsWith(XmlDataContainerInvoker.Prefix)))
                || (dInvoker is DSignerXadesBpInvoker && (! requestObj.Method.StartsWith(DSignerXadesBpInvoker.Prefix) || requestObj.Method.StartsWith(XmlDataContainerInvoker.Prefix))) )
            {
              if (requestObj.Method.StartsWith(DSignerXadesInvoker.Prefix))
              {
                dInvoker = new DSignerXadesInvoker();
              }
              else if (requestObj.Method.StartsWith(XmlDataContainerInvoker.Prefix))
              {
                dInvoker = new XmlDataContainerInvoker();
              }
              else if (requestObj.Method.StartsWith(DSignerXadesBpInvoker.Prefix)) 
              {
                dInvoker = new DSignerXadesBpInvoker();
              }
              else {
              	// nemal by nastat, requestor by mal vediet unknown method volat priamo
                             
                responseObj = new RpcObject(requestObj.Id);
                // Code -112 flags a method whose prefix matches none of the three invokers.
                responseObj.Error = new RpcError(-112, "RcForm.processMessage: unknown method prefix. Method=" + requestObj.Method , "");
              }              
            }        
		
		if (dInvoker != null) {

                  responseObj = dInvoker.InvokeMethod(requestObj);
                }

				}
				catch ( Exception e )
				{
					// Any invoker exception becomes error -111 carrying the exception text, keyed
					// to the request id.
					responseObj = new RpcObject(requestObj.Id);
					responseObj.Error = new RpcError(-111, "RcForm.processMessage: unexpected exception: " + e.ToString(), "");
				}

				r = RpcProcessor.RpcMsgGenerator(responseObj);
			}

			return r;
		}


    /// <summary>
    /// Opens the client link to the launcher, presenting the PKCS#12 certificate as TLS client
    /// certificate, and sends a "starting" status once open. Connect is called after every handler
    /// is attached.
    /// </summary>
    private void connectDLauncherClient()
    {
      launcherWebSocket = new WebSocketSharp.WebSocket(launcherServerUri);

      launcherWebSocket.SslConfiguration.EnabledSslProtocols = System.Security.Authentication.SslProtocols.Tls | 
                            System.Security.Authentication.SslProtocols.Tls11 |
                            System.Security.Authentication.SslProtocols.Tls12;
      launcherWebSocket.SslConfiguration.ClientCertificates = new X509CertificateCollection( new X509Certificate2[] {new X509Certificate2(p12file, p12pwd)});

      launcherWebSocket.OnOpen += new System.EventHandler( ( sender, e ) => 
      {
            launcherConnected = true;

            RpcNamedParamsObject rpcMsg = new RpcNamedParamsObject();
            rpcMsg.Method = "dlauncher.launchStatus";
            NamedParameterDict<string, Object> param = new NamedParameterDict<string,object>();
            param["state"] =  "starting";
            rpcMsg.Params = param;

            String msg = RpcProcessor.RpcMsgNamedParamsGenerator(rpcMsg);
            launcherWebSocket.Send(msg);
        } );

      launcherWebSocket.OnMessage += new System.EventHandler<WebSocketSharp.MessageEventArgs>( ( sender, e ) =>
          {
            // RC must not expect any message from launcher
          } );

      // An error shows a message box and clears launcherConnected; incoming launcher messages are
      // ignored.
      launcherWebSocket.OnError += new System.EventHandler<WebSocketSharp.ErrorEventArgs>( ( sender, e ) =>
         {
            // RC must not expect any err from launcher            
            System.Windows.Forms.MessageBox.Show( "Error occured during communication with D.Launcher: " + e.Exception.Message, 
              "Chyba", System.Windows.Forms.MessageBoxButtons.OK,  MessageBoxIcon.Error);

            launcherConnected = false;

         } );

      launcherWebSocket.OnClose += new System.EventHandler<WebSocketSharp.CloseEventArgs>(( sender, e ) =>
        {
          launcherConnected = false;
        }   );

      launcherWebSocket.Connect();
    }

    /// <summary>
    /// Reports state "listening" with the URL the signing client should connect to; the launcher
    /// socket must still be open.
    /// </summary>
    public void notifyListening(String url)
    {
            RpcNamedParamsObject rpcMsg = new RpcNamedParamsObject();
            rpcMsg.Method = "dlauncher.launchStatus";
            NamedParameterDict<string, Object> param = new NamedParameterDict<string,object>();
            param["state"] =  "listening";
            param["url"] = url;
            rpcMsg.Params = param;

            String msg = RpcProcessor.RpcMsgNamedParamsGenerator(rpcMsg);
            launcherWebSocket.Send(msg);
    }

    /// <summary>
    /// Reports state "connected" and then closes the launcher link normally; its close handler
    /// clears launcherConnected.
    /// </summary>
    public void notifyConnected()
    {
            RpcNamedParamsObject rpcMsg = new RpcNamedParamsObject();
            rpcMsg.Method = "dlauncher.launchStatus";
            NamedParameterDict<string, Object> param = new NamedParameterDict<string,object>();
            param["state"] =  "connected";
            rpcMsg.Params = param;

            String msg = RpcProcessor.RpcMsgNamedParamsGenerator(rpcMsg);
            launcherWebSocket.Send(msg);
            
            launcherWebSocket.Close( WebSocketSharp.CloseStatusCode.Normal);
    }

    /// <summary>
    /// Returns the simple name of the certificate subject (false selects subject, not issuer), or
    /// null when no file is set.
    /// </summary>
    private String getHostNameFromCertificate()
    {
        if (p12file == null)
        {
            return null;
        }
        X509Certificate2 cert = new X509Certificate2(p12file, p12pwd);
        return cert.GetNameInfo( X509NameType.SimpleName, false);
    }

    /// <summary>
    /// Port 0 lets the OS pick a free port; the listener is stopped at once to release it for the
    /// server.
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
    /// True only for a parsable IPv6 literal; host names and IPv4 addresses return false and are
    /// used unchanged.
    /// </summary>
    private Boolean isIP6( String addr )
    {
      System.Net.IPAddress adr;

      return (System.Net.IPAddress.TryParse(addr, out adr)) && adr.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RcForm));

            this.SuspendLayout();
            // 
            // RcForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(103, 94);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "RcForm";
            this.Opacity = 0D;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "D.Signer/XAdES .NET Invoker";
            this.TopMost = true;
            this.ResumeLayout(false);

    }
    #endregion
  }
}
