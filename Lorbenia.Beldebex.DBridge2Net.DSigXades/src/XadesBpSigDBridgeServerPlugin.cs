/*
 * Registers with the bridge server the application whose sessions are served by
 * DSignerXadesBpInvoker. Id, display name and assembly version are returned through tasks, and
 * start and stop are logged to the console. Every new connection receives its own DSigXadesSession
 * tagged with APP_ID.
 */
using System;
using System.Threading.Tasks;
using Lorbenia.Beldebex.DBridge2Net.DBridgeServerPlugin;

namespace Lorbenia.Beldebex.DBridge2Net.DSigXades {

    public class XadesBpSigDBridgeServerPlugin : DBridgeServerPluginBase, IDBridgeServerPlugin {

        /// <summary>
        /// Sessions choose DSignerXadesBpInvoker by matching this value in invokeFunc, so both
        /// places must stay equal.
        /// </summary>
        public const string APP_ID = "sk.lorbenia.ep.products.dsignerbp";

        public Task<string> GetApplicationId() {
            return Task.Run(() => { return APP_ID; } );
        }

        public Task<string> GetApplicationName() {
            return Task.Run(() => { return "D.Signer .NET"; } );
        }

        public Task<string> GetApplicationVersion() {
            return Task.Run(() => { return typeof(XadesBpSigDBridgeServerPlugin).Assembly.GetName().Version.ToString(); } );
        }

        public override Task OnCreate(IServer server) {
            return Task.Run(() => {
                Console.WriteLine("Spustam plugin: sk.lorbenia.ep.products.dsignerbp");
            });
        }
        
        public override Task OnDestroy() {
            // Written synchronously before the returned task, unlike the OnCreate message, which
            // is written inside its task.
            Console.WriteLine("Ukoncujem plugin: sk.lorbenia.ep.products.dsignerbp");
            return Task.Run(() => { });
        }
        
        public Task<ISession> CreateSession(IConnection connection) {
            return Task.Run(() => { return (ISession) new DSigXadesSession(connection, APP_ID); } );
        }

    }

}
