/*
 * Registers the D.Signer XAdES plugin with a DBridge server. It reports a fixed id, name and the
 * assembly version, logs start and stop to the console, and gives each connection a new
 * DSigXadesSession bound to APP_ID.
 */
using System;
using System.Threading.Tasks;

using Lorbenia.Beldebex.DBridge2Net.DBridgeServerPlugin;

namespace Lorbenia.Beldebex.DBridge2Net.DSigXades
{
    public class XadesSigDBridgeServerPlugin : DBridgeServerPluginBase, IDBridgeServerPlugin
    {
        public const String APP_ID = "sk.lorbenia.ep.products.dsigner";

        public Task<string> GetApplicationId()
        {
            return Task.Run(() => APP_ID );
        }

        public Task<string> GetApplicationName()
        {
            return Task.Run(() => { return "D.Signer/XAdES .NET"; });
        }

        public Task<string> GetApplicationVersion()
        {
            return Task.Run(() => { return typeof(XadesSigDBridgeServerPlugin).Assembly.GetName().Version.ToString(); });
        }


        public override Task OnCreate(IServer server)
        {
            return Task.Run(() =>
            {
                Console.WriteLine("Spustam plugin: sk.lorbenia.ep.products.dsigner");
            });
        }

        public override Task OnDestroy()
        {
            // The stop message is written synchronously, before the already-finished task is
            // returned; the start message in OnCreate is written inside Task.Run.
            Console.WriteLine("Ukoncujem plugin: sk.lorbenia.ep.products.dsigner");
            return Task.Run(() => { });
        }

        public Task<ISession> CreateSession(IConnection connection)
        {
            return Task.Run(() =>
            {
                // Each connection gets its own session object, created with the same APP_ID.
                ISession session = new DSigXadesSession(connection, APP_ID);
                return session;
            });
        }
    }
}
