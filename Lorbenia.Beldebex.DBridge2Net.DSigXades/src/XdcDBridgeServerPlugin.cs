/*
 * Registers with the bridge server the application whose sessions use DSignerXadesXdcInvoker. It
 * supplies its id, display name and assembly version as task results and writes start and stop
 * messages to the console. Each incoming connection gets a separate DSigXadesSession tagged with
 * APP_ID.
 */
using System;
using System.Threading.Tasks;
using Lorbenia.Beldebex.DBridge2Net.DBridgeServerPlugin;

namespace Lorbenia.Beldebex.DBridge2Net.DSigXades {

    public class XdcDBridgeServerPlugin : DBridgeServerPluginBase, IDBridgeServerPlugin {

        /// <summary>
        /// The session maps this value to DSignerXadesXdcInvoker in invokeFunc, so the two must
        /// stay identical.
        /// </summary>
        public const string APP_ID = "sk.lorbenia.ep.products.dsignerbp.xdc";

        public Task<string> GetApplicationId() {
            return Task.Run(() => { return APP_ID; } );
        }

        public Task<string> GetApplicationName() {
            return Task.Run(() => { return "D.Signer .NET"; } );
        }

        public Task<string> GetApplicationVersion() {
            return Task.Run(() => { return typeof(XdcDBridgeServerPlugin).Assembly.GetName().Version.ToString(); } );
        }

        public override Task OnCreate(IServer server) {
            return Task.Run(() => {
                Console.WriteLine("Spustam plugin: sk.lorbenia.ep.products.dsignerbp.xdc");
            });
        }
        
        public override Task OnDestroy() {
            // Printed synchronously before the completed task is returned; OnCreate instead prints
            // from inside its task.
            Console.WriteLine("Ukoncujem plugin: sk.lorbenia.ep.products.dsignerbp.xdc");
            return Task.Run(() => { });
        }

        public Task<ISession> CreateSession(IConnection connection) {
            return Task.Run(() => { return (ISession) new DSigXadesSession(connection, APP_ID); });
        }

    }

}
