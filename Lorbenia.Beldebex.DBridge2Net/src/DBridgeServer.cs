/*
 * Server end of the named-pipe bridge, started with launcher command-line arguments. Start loads
 * plugins from the DL2_PATH folders, listens on the --dbridge2-token address and calls each
 * plugin's OnCreate. It then accepts pipes, running each connection on its own thread. A
 * connection negotiates a version, opens one session per plugin and routes invocations by appId.
 * An idle timer, guarded with the connection list by connectionsLock, stops the server when no
 * client arrives or the last one leaves; shutdown closes connections, destroys plugins and
 * completes stopped.
 */
using Lorbenia.Beldebex.DBridge2Net;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using Lorbenia.Beldebex.DBridge2Net.DBridgeServerPlugin;
using Lorbenia.Beldebex.DBridge2Net.Impl;
using Lorbenia.Beldebex.DBridge2Net.Impl.IO;
using Lorbenia.Beldebex.DBridge2Net.Impl.Serialization;
using Lorbenia.Beldebex.DBridge2Net.Impl.Utils;

namespace Lorbenia.Beldebex.DBridge2Net {
    public class DBridgeServer : IServer {

        private static readonly ILogger LOG = LoggerFactory.GetLogger(typeof(DBridgeServer).FullName);

        private static readonly int PROTOCOL_VERSION_MIN = 1;

        private static readonly int PROTOCOL_VERSION_MAX = 1;

        /// <summary>
        /// Plugins keyed by id; the same ids key each connection's sessions and serve as the appId
        /// of invocations.
        /// </summary>
        private Dictionary<String, IDBridgeServerPlugin> plugins;

        /// <summary>
        /// Milliseconds to wait for the first client after startup.
        /// </summary>
        private long idleTimeout1 = 10000;

        /// <summary>
        /// Milliseconds to wait after the last connection ends before stopping;
        /// --dbridge2-reconnect-timeout replaces this value.
        /// </summary>
        private long idleTimeout2 = 1;

        private IoServer io;

        /// <summary>
        /// Guards connectionThreads and the idle timer together, so that registering a connection
        /// and cancelling the timer happen as one step.
        /// </summary>
        private ReaderWriterLockSlim connectionsLock = new ReaderWriterLockSlim();

        private List<ConnectionThread> connectionThreads = new List<ConnectionThread>();

        /// <summary>
        /// Completed when the server thread ends: normally after a clean loop exit, or faulted with
        /// the exception from the loop or from startup.
        /// </summary>
        private TaskCompletionSource<Object> stopped = new TaskCompletionSource<Object>();

        private List<String> commandLineArgs;

        /// <summary>
        /// Version of the most recently finished connection; zero before any connection has
        /// finished.
        /// </summary>
        private int protocolVersion = 0;

        private Timer idleTimer;

        /// <summary>
        /// The task gives true once the server listens and false when no --dbridge2-token was
        /// given; startup errors fault both this task and stopped. The same thread then runs the
        /// accept loop until shutdown.
        /// </summary>
        public Task<Boolean> Start(String[] args) {
            TaskCompletionSource<Boolean> ret = new TaskCompletionSource<bool>();
            new Thread(() => {
                try {
                    commandLineArgs = new List<string>(args);

                    // The variable holds plugin folders separated by semicolons.
                    string pluginsEnv = Environment.GetEnvironmentVariable("DL2_PATH", System.EnvironmentVariableTarget.Process);
                    if (String.IsNullOrWhiteSpace(pluginsEnv)) {
                      throw new DBridgeException("Nepodarilo sa získať hodnotu premennej DL2_PATH.");
                    }
                    String[] pluginFolders = pluginsEnv.Split(';');
                    if (pluginFolders.Length == 0) {
                      throw new DBridgeException("Hodnota premennej DLAUNCHER2_PATH je prázdna.");
                    }
                    plugins = PluginLoader.LoadPlugins(new List<string>(pluginFolders));

                    io = new IoServer();
                    String token = parseArgument(args, "--dbridge2-token");
                    // Without a token nothing listens and Start reports false.
                    if (token == null) {
                        ret.SetResult(false);
                        return;
                    } else {
                        // A token flag without a usable value, e.g. one followed directly by
                        // another flag, is an error.
                        if (String.IsNullOrWhiteSpace(token)) {
                            throw new DBridgeException("Invalid value for argument --dbridge2-token: '" + token + "'");
                        }
                        io.SetAddress(token);
                    }

                    // The reconnect timeout must be a positive integer number of milliseconds;
                    // "0", "-5" or "abc" all fail startup.
                    String timeout = parseArgument(args, "--dbridge2-reconnect-timeout");
                    if (timeout != null) {
                        int timeout2;
                        try {
                            timeout2 = Convert.ToInt32(timeout);
                        } catch (Exception) {
                            timeout2 = -1;
                        }
                        if (timeout2 <= 0) {
                            throw new DBridgeException("Invalid value for argument --dbridge2-reconnect-timeout: '" + timeout + "'");
                        }
                        idleTimeout2 = timeout2;
                    }

                    io.Listen();

                    foreach (IDBridgeServerPlugin plugin in plugins.Values) {
                        plugin.OnCreate(this);
                    }

                    // schedule idle timer
                    connectionsLock.EnterWriteLock();
                    // The first client must arrive within idleTimeout1, or the timer stops the
                    // server.
                    try {
                        restartIdleTimer(idleTimeout1);
                    } finally {
                        connectionsLock.ExitWriteLock();
                    }

                    // Startup has succeeded; from here on, failures go only to stopped.
                    ret.SetResult(true);

                    Exception cause = null;
                    try {
                        serverLoop();
                    } catch (Exception e) {
                        cause = e;
                    }

                    // Runs after both a clean and a failed loop exit, before stopped is completed.
                    cleanUp();

                    if (cause != null) {
                        stopped.SetException(cause);
                    } else {
                        stopped.SetResult(null);
                    }

                } catch (Exception e) {
                    // Also reached when startup fails; cleanUp destroys whatever plugins were
                    // already loaded.
                    cleanUp();
                    ret.SetException(e);
                    stopped.SetException(e);
                }
            }).Start();
            return ret.Task;
        }

        /// <summary>
        /// Looks the flag up in commandLineArgs. It returns null when the flag is absent, an empty
        /// string when the flag is last or the next element starts with "-", and otherwise the next
        /// element; e.g. ["--dbridge2-token", "abc"] gives "abc".
        /// </summary>
        private string parseArgument(String[] args, String name) {
            int idx = commandLineArgs.IndexOf(name);
            if (idx < 0) {
                return null;
            }
            idx++;
            if (idx >= commandLineArgs.Count || commandLineArgs[idx].StartsWith("-")) {
                return "";
            }
            return commandLineArgs[idx];
        }

        /// <summary>
        /// Closing a connection joins its thread, and that thread removes itself from
        /// connectionThreads after Run returns, which is what lets this loop advance; errors from
        /// closing are ignored. Plugins are then destroyed one at a time, waiting for each, with
        /// failures only logged.
        /// </summary>
        private void cleanUp() {
            while (connectionThreads.Count != 0) {
                try {
                    connectionThreads[0].CloseConnection();
                } catch (Exception) {
                }
            }

            if (plugins == null) {
                return;
            }

            foreach (IDBridgeServerPlugin plugin in plugins.Values) {
                try {
                    AsyncUtils.GetOrThrow(plugin.OnDestroy());
                } catch (Exception e) {
                    LOG.Error("Plugin destroy failed,", e);
                }
            }

        }

        /// <summary>
        /// Accepts pipes until Accept throws a DBridgeException with DB_CONNECTION_CLOSED, which is
        /// the normal exit; any other exception propagates to Start and faults stopped.
        /// </summary>
        private void serverLoop() {
            while (true) {
                try {
                    NamedPipeServerStream conn = io.Accept();
                    // Each connection gets its own thread, so accepting goes on while sessions
                    // run.
                    Thread thr = new Thread(() => {
                        ConnectionThread c = new ConnectionThread(conn, plugins);
                        connectionsLock.EnterWriteLock();
                        try {
                            // Registering under the lock cancels any pending idle timer, so an
                            // arriving client keeps the server alive.
                            cancelIdleTimer();
                            connectionThreads.Add(c);
                        } finally {
                            connectionsLock.ExitWriteLock();
                        }
                        // Blocks until the connection ends; afterwards its version is recorded, so
                        // with several clients the last one to finish decides GetProtocolVersion.
                        c.Run();
                        // remember protocol
                        protocolVersion = c.GetProtocolVersion();
                        // After final close, maybe we should exit the server
                        connectionsLock.EnterWriteLock();
                        try {
                            connectionThreads.Remove(c);
                            // When the last connection leaves, the idleTimeout2 countdown starts;
                            // a new connection within that time cancels it.
                            if (connectionThreads.Count == 0) {
                                restartIdleTimer(idleTimeout2);
                            }
                        } finally {
                            connectionsLock.ExitWriteLock();
                        }
                    });
                    thr.Start();
                } catch (DBridgeException e) {
                    if (DBridgeException.DB_CONNECTION_CLOSED == e.GetCode()) {
                        break;
                    }
                    throw e;
                }
            }
        }

        /// <summary>
        /// Closes io, the listener that Accept waits on; the idle timer calls this from its own
        /// thread.
        /// </summary>
        public void Stop() {
            io.Close();
        }

        /// <summary>
        /// Returns the completion source itself, not only its task.
        /// </summary>
        public TaskCompletionSource<Object> GetStopped() {
            return stopped;
        }

        /// <summary>
        /// Called with the write lock held. The Timer(TimerCallback) constructor makes the timer
        /// its own state object, which idleTimerTask relies on. Change with period 0 fires the
        /// callback once, after timeout ms.
        /// </summary>
        private void restartIdleTimer(long timeout) {
            Timer timer = new Timer(new TimerCallback(idleTimerTask));
            cancelIdleTimer();
            idleTimer = timer;
            idleTimer.Change(timeout, 0);
        }

        /// <summary>
        /// Disposing prevents the pending callback; idleTimer keeps pointing at the disposed timer
        /// until the next restart.
        /// </summary>
        private void cancelIdleTimer() {
            Timer timer = idleTimer;
            if (timer != null) {
                timer.Dispose();
            }
        }

        /// <summary>
        /// state is the firing timer itself, so the callback disposes it and then stops the server;
        /// an IOException from Stop is ignored.
        /// </summary>
        private void idleTimerTask(Object state) {
            try {
                ((Timer) state).Dispose();
                Stop();
            } catch (IOException) {
            }
        }

        /// <summary>
        /// Returns the list built by Start, which is null before Start has run.
        /// </summary>
        public Task<List<string>> GetCommandLineArguments() {
            return System.Threading.Tasks.Task.FromResult(commandLineArgs);
        }

        public int GetProtocolVersion() {
            return protocolVersion;
        }

        /// <summary>
        /// Handles one client pipe: the handshake, one session per plugin, then a message loop
        /// until reading throws. Call routing and pending calls come from AbstractDBridge.
        /// </summary>
        private class ConnectionThread : AbstractDBridge {

            private readonly NamedPipeServerStream connection;

            private Dictionary<String, IDBridgeServerPlugin> plugins;

            private readonly object serializerLock = new object();

            private Serializer serializer;

            private Deserializer deserializer;

            /// <summary>
            /// Sessions by plugin id; Run fills this map and destroys its sessions in its finally
            /// block.
            /// </summary>
            private Dictionary<String, ISession> sessions;

            /// <summary>
            /// Set by Run so that CloseConnection can wait for this connection to finish; while it
            /// is null there is nothing to join.
            /// </summary>
            private Thread thread;

            private int protocolVersion = 0;

            public ConnectionThread(NamedPipeServerStream connection, Dictionary<String, IDBridgeServerPlugin> plugins) : base(true) {
                this.connection = connection;
                this.plugins = plugins;
                this.sessions = new Dictionary<String, ISession>();
            }

            /// <summary>
            /// Closes the pipe and then waits for the thread that runs Run, including that thread's
            /// removal from the server's list.
            /// </summary>
            public void CloseConnection() {
                connection.Close();
                if (thread != null) {
                    try {
                        thread.Join();
                    } catch (ThreadInterruptedException) { }
                }
            }

            public void Run() {
                thread = System.Threading.Thread.CurrentThread;
                Exception catused = null;
                try {
                    serializer = new Serializer(connection);
                    deserializer = new Deserializer(connection);

                    // protocol negotiation
                    Object recv = deserializer.Deserialize();
                    // The server reads the client's offer first. An in-range offer is accepted and
                    // anything else is answered with PROTOCOL_VERSION_MAX; e.g. an offer of 3 gets
                    // the reply 1.
                    if (recv == null || !(recv is int)) {
                        protocolVersion = PROTOCOL_VERSION_MAX;
                    } else {
                        int protocol = (int) recv;
                        if (protocol >= PROTOCOL_VERSION_MIN && protocol <= PROTOCOL_VERSION_MAX) {
                            protocolVersion = protocol;
                        } else {
                            protocolVersion = PROTOCOL_VERSION_MAX;
                        }
                    }
                    Serialize(protocolVersion);

                    // Each plugin gets a Connection bound to its id. CreateSession is awaited
                    // synchronously, and a failure aborts this connection.
                    foreach (KeyValuePair<String, IDBridgeServerPlugin> pair in plugins) {
                        Connection c = new Connection(pair.Key, this);
                        ISession session = AsyncUtils.GetOrThrow(pair.Value.CreateSession(c));
                        sessions.Add(pair.Key, session);
                    }

                    eventLoop();
                } catch (DBridgeException e) {
                    catused = e;
                    // A closed pipe is an expected end and is not logged.
                    if (!(DBridgeException.DB_CONNECTION_CLOSED == e.GetCode())) {
                        LOG.Error("Exception in SessionThread", e);
                    }
                    return;
                } catch (Exception e) {
                    catused = e;
                    LOG.Error("Exception in SessionThread", e);
                    return;
                } finally {
                    // Runs on every exit. Pending calls get the cause, every session created so
                    // far is destroyed even if setup stopped halfway, and then the pipe is closed;
                    // each step ignores or logs its own errors.
                    try {
                        CloseAllCalls(catused);
                    } catch (Exception) {
                    }

                    foreach (ISession session in sessions.Values) {
                        try {
                          session.OnDestroy().Wait();
                        } catch (Exception e) {
                          LOG.Error("Exception in Session.onDestroy", e);
                        }
                    }
                    try {
                        connection.Close();
                    } catch (Exception) {
                    }
                }
            }

            private void eventLoop() {
                // Like the client loop, this ends only through an exception.
                while (true) {
                    OnDeserialized(deserializer.Deserialize());
                }
            }

            protected override void Serialize(Object msg) {
                // Keeps messages sent from different threads from interleaving on this pipe.
                lock (serializerLock) {
                    serializer.Serialize(msg);
                }
            }

            protected override void OnFatalError(Exception e) {
                try {
                    connection.Close();
                } catch (Exception) {
                }
            }

            /// <summary>
            /// Routes a call to the session of the plugin named by appId; an unknown id gives a
            /// faulted task with DB_UNKNOWN_APPLICATION rather than a throw.
            /// </summary>
            protected override Task<Object> OnInvocation(String appId, String methodName, List<Object> args) {
                if (sessions.ContainsKey(appId)) {
                    return sessions[appId].OnInvocation(methodName, args);
                } else {
                    return AsyncUtils.FailedFuture<Object>(new DBridgeException(DBridgeException.DB_UNKNOWN_APPLICATION, "Unknown application: " + appId));
                }
            }

            internal int GetProtocolVersion() {
                return protocolVersion;
            }

            /// <summary>
            /// Handle given to a plugin's session; ClientInvoke sends a call to the client, tagged
            /// with that plugin's id.
            /// </summary>
            private class Connection : IConnection {

                private readonly String appId;

                private readonly ConnectionThread session;

                public Connection(String appId, ConnectionThread session) {
                    this.appId = appId;
                    this.session = session;
                }

                public Task<T> ClientInvoke<T>(String methodName, List<Object> args) {
                    return session.Invoke<T>(appId, methodName, args);
                }
            }
        }
    }
}
