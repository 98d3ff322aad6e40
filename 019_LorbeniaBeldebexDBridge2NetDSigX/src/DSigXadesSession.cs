using Lorbenia.Beldebex.DBridge2Net.DBridgeServerPlugin;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Lorbenia.Beldebex.DBridge2Net.DSigXades.Invokers;

namespace Lorbenia.Beldebex.DBridge2Net.DSigXades
{

    /**
     * Trieda reprezentuje jednu session (sedenie) medzi JavaScriptom a .NET komponentou.
     */
    public class DSigXadesSession : SessionBase, ISession
    {

        /**
         * Spojenie, pomocou ktoreho je mozne komunikovat s Dbridge
         */
        private readonly IConnection connection;

        /**
         * Objekt, do ktoreho sa deleguju metody a zavola sa prislusny plugin DSig
         */
        private IDInvoker invoker;


        /**
         * Identifikaci aplikace obsluhovane touto session pluginu
         */
        private readonly String appId;

        /**
         * Fronta volani spracovavanych jednym STA vlaknom tejto session
         */
        private readonly BlockingCollection<Action> staQueue = new BlockingCollection<Action>();

        /**
         * STA vlakno, na ktorom vznikaju aj sa pouzivaju COM objekty invokera
         */
        private readonly Thread staThread;

        /// <summary>
        /// The connection is stored but not used by the code here; appId drives invoker selection.
        /// </summary>
        public DSigXadesSession(IConnection connection, string appId)
        {
            this.connection = connection;
            this.appId = appId;

            staThread = new Thread(() =>
            {
                foreach (Action work in staQueue.GetConsumingEnumerable())
                {
                    work();
                }
            });
            staThread.SetApartmentState(ApartmentState.STA);
            staThread.IsBackground = true;
            staThread.Start();

            Console.WriteLine("Session vytvorena.");
        }


        public Task<object> OnInvocation(string methodName, List<object> args)
        {

            var tcs = new TaskCompletionSource<object>();

            // Every call runs on the session's single STA thread because the COM signing components
            // need a single-threaded apartment; a thread-pool thread would be MTA.
            staQueue.Add(() =>
            {
                try
                {
                    // The invoker is cached across calls, so its COM objects are created and used
                    // on the same STA thread.
                    tcs.SetResult(invokeFunc(methodName, args));
                }
                catch (Exception e)
                {
                    // Exceptions are handed to the task instead of escaping, which would otherwise
                    // kill the process on this unmanaged thread.
                    tcs.SetException(e);
                }
            });

            return tcs.Task;
        }

        private object invokeFunc(string methodName, List<object> args)
        {
            // Created lazily on the first call, so a missing component surfaces as that call's
            // failure, not at session creation.
            if (invoker == null)
            {
                // An appId matching no case leaves invoker null and the call below throws
                // NullReferenceException.
                switch (appId)
                {
                    case "sk.lorbenia.ep.products.dsigner":
                        invoker = new DSignerXadesInvoker(appId);
                        break;
                    case XadesBpSigDBridgeServerPlugin.APP_ID:
                        invoker = new DSignerXadesBpInvoker(appId);
                        break;
                    case XdcDBridgeServerPlugin.APP_ID:
                        invoker = new DSignerXadesXdcInvoker(appId);
                        break;
                }
            }


            // Deleguj metodu do spravneho objektu na zaklade toho ci sa jedna o BP alebo nie.

            return invoker.InvokeMethod(methodName, args.ToArray());
        }

        public override Task OnDestroy()
        {
            Console.WriteLine("Ukoncujem sedenie plugin: " + appId);
            staQueue.CompleteAdding();
            return Task.FromResult<Object>(null);
        }


    }
}
