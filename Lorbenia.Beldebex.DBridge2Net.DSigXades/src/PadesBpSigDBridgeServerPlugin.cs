/*
 * Registers with the bridge server the application whose sessions use DSignerPadesBpInvoker. It
 * reports its id, display name and assembly version through tasks and logs start and stop to the
 * console. Each connection gets a new DSigXadesSession carrying APP_ID.
 */
using System;
using System.Threading.Tasks;
using Lorbenia.Beldebex.DBridge2Net.DBridgeServerPlugin;

namespace Lorbenia.Beldebex.DBridge2Net.DSigXades {

    public class PadesBpSigDBridgeServerPlugin : DBridgeServerPluginBase, IDBridgeServerPlugin {

        /// <summary>
        /// Must equal the case in DSigXadesSession.invokeFunc that creates DSignerPadesBpInvoker,
        /// since sessions pick their invoker by this id.
        /// </summary>
        public const string APP_ID = "sk.lorbenia.ep.products.dsignerpades";

        public Task<string> GetApplicationId() {
            return Task.Run(() => { return APP_ID; } );
        }

        public Task<string> GetApplicationName() {
            return Task.Run(() => { return "D.Signer .NET"; } );
        }

        public Task<string> GetApplicationVersion() {
            return Task.Run(() => { return typeof(PadesBpSigDBridgeServerPlugin).Assembly.GetName().Version.ToString(); } );
        }

        public override Task OnCreate(IServer server) {
            return Task.Run(() => {
                Console.WriteLine("Spustam plugin: sk.lorbenia.ep.products.dsignerpades");
            });
        }
        
        public override Task OnDestroy() {
            // The message is written synchronously before returning, while OnCreate writes its
            // message inside the task.
            Console.WriteLine("Ukoncujem plugin: sk.lorbenia.ep.products.dsignerpades");
            return Task.Run(() => { });
        }

        public Task<ISession> CreateSession(IConnection connection) {
            return Task.Run(() => { return (ISession) new DSigXadesSession(connection, APP_ID); });
        }

    }

}
