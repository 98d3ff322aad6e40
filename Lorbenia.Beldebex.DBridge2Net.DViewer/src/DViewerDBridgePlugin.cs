/*
 * Exposes the viewer component to a bridge server as a plugin. The plugin reports its id, name and
 * assembly version, and it creates one DViewerSession for each connection. Each session passes
 * named method calls to an invoker, which it builds on the first call and keeps for later calls.
 * Every invocation runs on its own single-threaded-apartment thread, and its result or exception
 * comes back through a task.
 */
using Lorbenia.Beldebex.DBridge2Net.DBridgeServerPlugin;
using Lorbenia.Beldebex.DBridge2Net.DViewer.Invokers;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lorbenia.Beldebex.DBridge2Net.DViewer
{
    public class DViewerDBridgeServerPlugin : DBridgeServerPluginBase, IDBridgeServerPlugin
    {
        public const string APP_ID = "sk.lorbenia.ep.products.dviewer";
        public DViewerDBridgeServerPlugin() : base()
        {
        }

        public Task<string> GetApplicationId()
        {
            return Task.Run(() =>
            {
                return APP_ID;
            });
        }

        public Task<string> GetApplicationName()
        {
            return Task.Run(() =>
            {
                return "D.Viewer .NET";
            });
        }

        public Task<string> GetApplicationVersion()
        {
            return Task.Run(() =>
            {
                // The version is read from the assembly's own version at run time, not from a
                // constant.
                return typeof(DViewerDBridgeServerPlugin).Assembly.GetName().Version.ToString();
            });
        }

        public override Task OnCreate(IServer server)
        {
            return Task.Run(() =>
            {
                Console.WriteLine("Spustam plugin: sk.lorbenia.ep.products.dviewer");
            });
        }

        public override Task OnDestroy()
        {
            // The message is written synchronously when OnDestroy is called, and the returned task
            // does no work.
            Console.WriteLine("Ukoncujem plugin: sk.lorbenia.ep.products.dviewer");
            return Task.Run(() =>
            {
            });
        }

        public Task<ISession> CreateSession(IConnection connection)
        {
            return Task.Run<ISession>(() =>
            {
                // Every connection gets a new session object, so sessions never share an invoker.
                return new DViewerSession(connection, APP_ID);
            });
        }
    }

    public class DViewerSession : SessionBase, ISession
    {
        readonly IConnection connection;
        private IDInvoker invoker;
        private readonly string appId;
        public DViewerSession(IConnection connection, string appId)
        {
            this.connection = connection;
            this.appId = appId;
            Console.WriteLine("Session vytvorena.");
        }

        public Task<object> OnInvocation(string methodName, List<object> args)
        {
            TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();
            // A dedicated thread is used instead of the thread pool because pool threads cannot be
            // switched to a single-threaded apartment.
            Thread thread = new Thread(() =>
            {
                try
                {
                    // Success and failure are reported only through tcs, so the caller sees any
                    // exception from the invoker when it awaits the task.
                    tcs.SetResult(invokeFunc(methodName, args));
                }
                catch (Exception e)
                {
                    tcs.SetException(e);
                }
            });
            // The apartment state must be set before Start, because setting it afterwards throws.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return tcs.Task;
        }

        private object invokeFunc(string methodName, List<object> args)
        {
            // The invoker is built lazily on the first call, on that call's thread. Later calls of
            // this session reuse it, even though each of those calls runs on a new thread.
            if (invoker == null && appId == DViewerDBridgeServerPlugin.APP_ID)
            {
                invoker = new DViewerInvoker(appId);
            }
            return invoker.InvokeMethod(methodName, args.ToArray());
        }

        public override Task OnDestroy()
        {
            Console.WriteLine("Ukoncujem sedenie plugin: " + appId);
            return Task.FromResult<object>(null);
        }
    }
}
