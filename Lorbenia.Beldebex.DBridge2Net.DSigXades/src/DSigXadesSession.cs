/*
 * Connects a bridge session to the signing invokers. Each call to OnInvocation runs invokeFunc on
 * a new single-threaded-apartment thread and passes its result or exception back through a task.
 * The first call picks an invoker by the application id given to the constructor. That invoker,
 * with whatever signing state it holds, is then reused for every later call in the session.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Lorbenia.Beldebex.DBridge2Net.DBridgeServerPlugin;
using Lorbenia.Beldebex.DBridge2Net.DSigXades.Invokers;

namespace Lorbenia.Beldebex.DBridge2Net.DSigXades {

    public class DSigXadesSession: SessionBase, ISession {

        private readonly IConnection connection;
        /// <summary>
        /// Stays null until the first invocation, then keeps the same invoker, so state set by
        /// earlier calls, such as a loaded document or settings, is seen by later ones.
        /// </summary>
        private IDInvoker invoker = null;
        private readonly string appId;

        public DSigXadesSession(IConnection connection, string appId) {
            this.connection = connection;
            this.appId = appId;

            Console.WriteLine("Session vytvorena.");
        }

        public Task<Object> OnInvocation(string methodName, List<Object> args) {
            TaskCompletionSource<Object> tcs = new TaskCompletionSource<Object>();
            // A fresh thread is used per call, and its apartment state is set before Start because
            // SetApartmentState must be called before the thread runs. Exceptions are routed into
            // the task instead of escaping the thread.
            System.Threading.Thread thread = new System.Threading.Thread(() => {
                try {
                    tcs.SetResult(invokeFunc(methodName, args));
                }
                catch (Exception e) {
                    tcs.SetException(e);
                }
            });
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
            return tcs.Task; 
        }

        private Object invokeFunc(string methodName, List<Object> args) {

            // Zistime ci uz nebol vytvoreny invoker.
            if (invoker == null) {
                // Each of the four plugin ids maps to one invoker type, and the id comes from the
                // plugin that created this session.
                switch (appId) {
                    case XadesSigDBridgeServerPlugin.APP_ID:
                        invoker = new DSignerXadesInvoker(appId);
                        break;
                    case XadesBpSigDBridgeServerPlugin.APP_ID:
                        invoker = new DSignerXadesBpInvoker(appId);
                        break;
                    case XdcDBridgeServerPlugin.APP_ID:
                        invoker = new DSignerXadesXdcInvoker(appId);
                        break;
                    case PadesBpSigDBridgeServerPlugin.APP_ID:
                        invoker = new DSignerPadesBpInvoker(appId);
                        break;
                }
            }
            // Volanie zvolenej metody.
            return invoker.InvokeMethod(methodName, args.ToArray());
        }
        
        public override Task OnDestroy() {
            Console.WriteLine("Ukoncujem sedenie plugin: " + appId);
            return Task.FromResult<Object>(null);
        }

    }

}
