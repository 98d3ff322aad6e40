/*
 * Client end of a named-pipe bridge. It reaches a server through a reconnect token, or it starts
 * the launcher executable named in an installation.xml file and polls until that server's pipe
 * accepts. Launch runs all of this on a background thread, and its task completes once protocol
 * negotiation succeeds or fails. The same thread keeps reading messages and hands each one to
 * OnDeserialized, while outgoing messages pass through Serialize under a lock. When reading stops,
 * the pipe is closed, pending calls are closed with the cause, and Disconnected completes or
 * faults.
 */
using Lorbenia.Beldebex.DBridge2Net;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Lorbenia.Beldebex.DBridge2Net.Impl;
using Lorbenia.Beldebex.DBridge2Net.Impl.IO;
using Lorbenia.Beldebex.DBridge2Net.Impl.Serialization;
using Lorbenia.Beldebex.DBridge2Net.Impl.Utils;

namespace Lorbenia.Beldebex.DBridge2Net {
    public class DBridgeClient : AbstractDBridge {

        private static readonly ILogger LOG = LoggerFactory.GetLogger(typeof(DBridgeClient).FullName);

        /// <summary>
        /// Milliseconds to wait between connection attempts while a freshly started server comes
        /// up.
        /// </summary>
        private static readonly int CONNECT_INTRERVAL = 100;

        private const String instNS = "http://www.lorbenia.sk/ep/products/dlauncher/configuration/installation/v1.0";

        /// <summary>
        /// Returns at once; the background thread runs launch0 and then stays in the event loop for
        /// the life of the connection, so the task reflects only startup. A null or empty
        /// reconnectToken always starts a new server.
        /// </summary>
        public static Task<DBridgeClient> Launch(List<Uri> uriList, String reconnectToken) {
            TaskCompletionSource<DBridgeClient> ret = new TaskCompletionSource<DBridgeClient>();
            new Thread(() => {
                new DBridgeClient().launch0(ret, uriList, reconnectToken);
            }) {IsBackground = true, }.Start();
            return ret.Task;
        }

        private readonly IoClient io;

        /// <summary>
        /// Stays null until launch0 connects; IsClosed and Close dereference it, so call them only
        /// after Launch's task succeeds.
        /// </summary>
        private NamedPipeClientStream connection = null;

        private Serializer serializer = null;

        private ReaderWriterLockSlim serializerLock = null;

        private Deserializer deserializer = null;

        /// <summary>
        /// Completed by eventLoop when reading stops: normally when the end was
        /// DB_CONNECTION_CLOSED, and faulted with the cause for any other end.
        /// </summary>
        private readonly TaskCompletionSource<Object> disconnected;

        /// <summary>
        /// Accepted protocol range: the client offers the maximum and accepts only a reply inside
        /// this range.
        /// </summary>
        private readonly int PROTOCOL_VERSION_MIN = 1;

        private readonly int PROTOCOL_VERSION_MAX = 1;

        /// <summary>
        /// Zero until negotiation succeeds, and it stays zero if negotiation fails.
        /// </summary>
        private int protocolVersion = 0;

        protected DBridgeClient() : base(false) {
            this.io = new IoClient();
            this.disconnected = new TaskCompletionSource<Object>();
        }

        public Boolean IsClosed() {
            return !(connection.IsConnected);
        }

        /// <summary>
        /// The returned task is already complete once the pipe is closed; a failure from Close
        /// comes back as a faulted task, not as a throw.
        /// </summary>
        public Task Close() {
            TaskCompletionSource<Object> ts = new TaskCompletionSource<Object>();
            try {
                connection.Close();
                ts.SetResult(null);
                return ts.Task;
            } catch (Exception e) {
                return AsyncUtils.FailedFuture<Object>(e);
            }
        }

        /// <summary>
        /// The token is the address launch0 gave io, either the reconnect token or the generated
        /// GUID, and Launch passes such a token back to io.SetAddress as reconnectToken.
        /// </summary>
        public Task<String> GetToken() {
            try {
                TaskCompletionSource<String> ret = new TaskCompletionSource<String>();
                ret.SetResult(io.GetAddress());
                return ret.Task;
            } catch (Exception e) {
                return AsyncUtils.FailedFuture<String>(e);
            }
        }

        /// <summary>
        /// Checks two installation.xml files, the machine-wide one first and then the one under the
        /// user profile, and returns the first Path element that names an existing file.
        /// </summary>
        protected FileInfo GetDLauncher2Path() {
            // Holds the exception from the latest failed attempt; if both locations fail without
            // an exception, the thrown DBridgeException has a null cause.
            Exception firstCause = null;
            
            try {
                string instProgramData = File.ReadAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Lorbenia/dlauncher2/installation.xml"), Encoding.UTF8);
                if (!string.IsNullOrWhiteSpace(instProgramData)) {
                  XmlTextReader iniReaderXml = new XmlTextReader(Tools.RemoveBOM(instProgramData), XmlNodeType.Element, null);
                  iniReaderXml.Normalization = true;
                  // With no resolver, external resources that the document references are not
                  // fetched.
                  iniReaderXml.XmlResolver = null;
                  XmlDocument iniXml = new XmlDocument();
                  iniXml.Load(iniReaderXml);
                  iniReaderXml.Close();

                  XmlNamespaceManager installXmlnsManager = new XmlNamespaceManager(iniXml.NameTable);
                  installXmlnsManager.AddNamespace("i", instNS);

                  // Only the first Path element in the installation namespace is used, wherever it
                  // sits in the tree; a missing element or a path that does not exist falls
                  // through to the next location.
                  XmlNodeList nodeList = iniXml.SelectNodes("//i:Path", installXmlnsManager);
                  if (nodeList != null && nodeList.Count > 0) {
                    FileInfo dlauncherExe = new FileInfo(nodeList[0].InnerText);
                    if (dlauncherExe.Exists) {
                        return dlauncherExe;
                    }
                  }
                }
            } catch (Exception e) {
                // Pozriet ake este cesty sa daju pouzit
                firstCause = e;
            }
            
            // Same parsing for the per-user file, reached when the machine-wide file is absent,
            // cannot be read, or names no existing executable.
            try {
                string instUser = File.ReadAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".lorbenia/dlauncher2/installation.xml"), Encoding.UTF8);
                if (!string.IsNullOrWhiteSpace(instUser)) {
                  XmlTextReader iniReaderXml = new XmlTextReader(Tools.RemoveBOM(instUser), XmlNodeType.Element, null);
                  iniReaderXml.Normalization = true;
                  iniReaderXml.XmlResolver = null;
                  XmlDocument iniXml = new XmlDocument();
                  iniXml.Load(iniReaderXml);
                  iniReaderXml.Close();

                  XmlNamespaceManager installXmlnsManager = new XmlNamespaceManager(iniXml.NameTable);
                  installXmlnsManager.AddNamespace("i", instNS);

                  XmlNodeList nodeList = iniXml.SelectNodes("//i:Path", installXmlnsManager);
                  if (nodeList != null && nodeList.Count > 0) {
                    FileInfo dlauncherExe = new FileInfo(nodeList[0].InnerText);
                    if (dlauncherExe.Exists) {
                        return dlauncherExe;
                    }
                  }
                }
            } catch (Exception e) {
                // Pozriet ake este cesty sa daju pouzit
                firstCause = e;
            }
            
            // Reached only when neither file yields an existing executable.
            throw new DBridgeException(DBridgeException.DB_DLAUNCHER2_NOT_FOUND, "D.Launcher 2 not found", firstCause);
        }

        protected void launch0(TaskCompletionSource<DBridgeClient> ret, List<Uri> uriList, String reconnectToken) {
            NamedPipeClientStream conn = null;
            // A null list is treated as no URIs.
            if (uriList == null) {
                uriList = new List<Uri>();
            }

            // launch server or connect
            if (reconnectToken != null && !String.IsNullOrEmpty(reconnectToken)) {
                // try to reconnect
                try {
                    // A failed reconnect is only logged; conn stays null, so the code below starts
                    // a new server.
                    io.SetAddress(reconnectToken);
                    conn = io.Connect();
                } catch (Exception e) {
                    LOG.Warn("Reconnection failed", e);
                    conn = null;
                }
            }

            Process process = null;
            if (conn == null) {
                try {
                    // launch new server instance
                    String token = Guid.NewGuid().ToString();
                    // The fresh GUID is both the server's --dbridge2-token argument and the pipe
                    // address, so the client connects only to the server started by this launch.
                    process = RunServer(uriList, token, null);
                    // block until server started or died
                    while (!process.HasExited) {
                        io.SetAddress(token);
                        // A null from Connect means the pipe is not there yet; the loop retries
                        // every CONNECT_INTRERVAL ms and gives up with conn still null once the
                        // process exits.
                        conn = io.Connect();
                        if (conn != null) {
                            break;
                        }
                        Thread.Sleep(CONNECT_INTRERVAL);
                    }
                } catch (Exception e) {
                    // Any failure to find or start the launcher, or to connect, ends the launch
                    // here with ret faulted.
                    LOG.Error("Launch failed", e);
                    ret.SetException(e);
                    return;
                }
            }

            if (conn != null) {
                // connected
                connection = conn;
                // The writer is created here, but the reader is created inside eventLoop, so a
                // failure while building it is caught there and fails ret.
                serializer = new Serializer(connection);
                serializerLock = new ReaderWriterLockSlim();
                // Blocks this thread for the life of the connection; ret is completed inside
                // eventLoop after negotiation.
                eventLoop(ret);
                return;
            }

            // The server exited before accepting a connection; DLauncherExitCode maps its exit
            // code to an error code and a message.
            if (process != null) {
                // server died
                ret.SetException(new DBridgeException(DLauncherExitCode.GetCodeFromExitCode(process.ExitCode), DLauncherExitCode.GetMessageFromExitCode(process.ExitCode)));
                return;
            }

            // escape case
            ret.SetException(new DBridgeException());
        }

        /// <summary>
        /// Starts the launcher with --quiet, then each URI as a quoted argument, then "--",
        /// "--dbridge2-token" and the token. Standard output and standard error are redirected and
        /// forwarded to loggers tagged with the process id.
        /// </summary>
        protected Process RunServer(List<Uri> uriList, string token, List<string> args) {
            FileInfo dlauncher2 = GetDLauncher2Path();

            // spustenie dlauncher2 + dbridge server
            List<String> argList = new List<String>();
            argList.Add("--quiet");
            foreach (Uri uri in uriList) {
                argList.Add(quoteArgument(uri.ToString()));
            }
            argList.Add("--");
            argList.Add("--dbridge2-token");
            argList.Add(token);
            Process process = new Process();
            ProcessStartInfo processStartInfo = new ProcessStartInfo(dlauncher2.FullName, string.Join(" ", argList.ToArray()));
            // The launcher runs with its own folder as the working directory.
            processStartInfo.WorkingDirectory = dlauncher2.DirectoryName;
            processStartInfo.UseShellExecute = false;
            processStartInfo.RedirectStandardOutput = true;
            processStartInfo.RedirectStandardError = true;
            process.StartInfo = processStartInfo;
            process.Start();
            int pid = process.Id;
            new StreamLogger("[" + pid + "_err]", process.StandardError).Run();
            /** To force reading standard output. See https://stackoverflow.com/questions/139010/why-does-system-diagnostics-processstart-work-asynchronously */
            process.StandardOutput.Peek();
            new StreamLogger("[" + pid + "_out]", process.StandardOutput).Run();

            return process;
        }

        /// <summary>
        /// Quotes one argument by the Windows command-line convention: backslashes are literal
        /// except directly before a quote, where they are doubled and get one more backslash, or
        /// before the closing quote, where they are doubled. For example x"y becomes "x\"y", and an
        /// empty string becomes "".
        /// </summary>
        private static string quoteArgument(string arg) {
            // Text with no space, tab or quote passes through unchanged; an empty string still
            // gets quoted.
            if (arg.Length > 0 && arg.IndexOfAny(new char[] { ' ', '\t', '"' }) < 0) {
                return arg;
            }
            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char ch in arg) {
                if (ch == '\\') {
                    // Backslashes are only counted here, because how many to write depends on the
                    // character that follows.
                    backslashes++;
                    continue;
                }
                if (ch == '"') {
                    sb.Append('\\', backslashes * 2 + 1);
                } else {
                    sb.Append('\\', backslashes);
                }
                sb.Append(ch);
                backslashes = 0;
            }
            // Trailing backslashes are doubled so they cannot escape the closing quote; a single
            // trailing backslash is written as two.
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        public Task Disconnected() {
          return disconnected.Task;
        }

        /// <summary>
        /// Runs the version handshake and then dispatches messages until reading or handling
        /// throws.
        /// </summary>
        private void eventLoop(TaskCompletionSource<DBridgeClient> launchRet) {
            Exception closeCause = null;
            try {
                deserializer = new Deserializer(connection);

                // protocol negotiation
                serializer.Serialize(PROTOCOL_VERSION_MAX);
                // The client has just offered its highest version, so it speaks first; this reads
                // the version the server chose.
                Object recv = deserializer.Deserialize();
                // A missing reply, a reply that is not an integer, or a reply outside the range
                // leaves protocolVersion at zero.
                if (recv == null || !(recv is int)) {
                    // zero means unsupported
                    protocolVersion = 0;
                } else {
                    int protocol = (int) recv;
                    if (protocol >= PROTOCOL_VERSION_MIN && protocol <= PROTOCOL_VERSION_MAX) {
                        protocolVersion = protocol;
                    } else {
                        // zero means unsupported
                        protocolVersion = 0;
                    }
                }

                if (protocolVersion == 0) {
                    // For example, a reply of 2 gives "Unsupported protocol number 2 (Supported:
                    // 1..1).", and the launch fails with DB_UNSUPPORTED_PROTOCOL.
                    String message = String.Format("Unsupported protocol number {0} (Supported: {1}..{2}).", recv, PROTOCOL_VERSION_MIN, PROTOCOL_VERSION_MAX);
                    launchRet.SetException(new DBridgeException(Lorbenia.Beldebex.DBridge2Net.DBridgeException.DB_UNSUPPORTED_PROTOCOL, message));
                    // The finally block still runs, so the pipe is closed, and Disconnected
                    // completes normally because closeCause is null.
                    return;
                }

                // Launch's task succeeds only here, after a version has been agreed.
                launchRet.SetResult(this);

                // The loop has no exit condition; it ends only when Deserialize or OnDeserialized
                // throws.
                while (true) {
                    OnDeserialized(deserializer.Deserialize());
                }

            } catch (DBridgeException e) {
                // A closed connection is the normal end: it is not logged and leaves closeCause
                // null, so Disconnected completes without error.
                if (!DBridgeException.DB_CONNECTION_CLOSED.Equals(e.GetCode())) {
                    LOG.Error("Exception in D.Bridge Client event loop", e);
                    closeCause = e;
                }
                // An error before negotiation finishes also fails the pending Launch task; after
                // that, the error is reported only through Disconnected.
                if (!launchRet.Task.IsCompleted) {
                    launchRet.SetException(e);
                }
            } catch (Exception e) {
                LOG.Error("Exception in D.Bridge Client event loop", e);
                closeCause = e;
                if (!launchRet.Task.IsCompleted) {
                    launchRet.SetException(e);
                }
            }
            finally {
                try {
                    connection.Close();
                } catch (Exception e) {
                    LOG.Error("Exception in D.Bridge Client event loop", e);
                }
                // Pending calls are closed with the same cause that Disconnected will carry.
                CloseAllCalls(closeCause);
            }

            if (closeCause == null) {
                disconnected.SetResult(null);
            } else {
                disconnected.SetException(closeCause);
            }
        }

        /// <summary>
        /// The base class calls this for each outgoing message; locking on serializerLock keeps
        /// messages sent from different threads from interleaving on the pipe.
        /// </summary>
        protected override void Serialize(Object msg) {
          lock (serializerLock) {
              serializer.Serialize(msg);
          }
        }

        /// <summary>
        /// Only closes the pipe, and ignores any error from doing so.
        /// </summary>
        protected override void OnFatalError(Exception e) {
            try {
                connection.Close();
            } catch (Exception) {
            }
        }

        /// <summary>
        /// This side serves no calls: every incoming invocation gets a faulted task.
        /// </summary>
        protected override Task<Object> OnInvocation(String appId, String methodName, List<Object> args) {
            TaskCompletionSource<Object> ret = new TaskCompletionSource<Object>();
            ret.SetException(new System.InvalidOperationException("Method invocation is not implemented"));
            return ret.Task;
        }

        /// <summary>
        /// Zero before negotiation and after a failed negotiation.
        /// </summary>
        public int GetProtocolVersion() {
            return protocolVersion;
        }

    }
}
