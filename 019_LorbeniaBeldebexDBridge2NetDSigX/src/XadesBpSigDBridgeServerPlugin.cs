/*
 * Exposes one bridge server plugin for a fixed application id. The identity queries return that
 * constant, a fixed display name and this assembly's version. Each CreateSession call wraps the
 * connection in a new DSigXadesSession bound to the id, and the session's invoker selection maps
 * that id to DSignerXadesBpInvoker. The create and destroy hooks only write a console line.
 */
using System;
using Lorbenia.Beldebex.DBridge2Net.DBridgeServerPlugin;
using System.Threading.Tasks;

namespace Lorbenia.Beldebex.DBridge2Net.DSigXades
{

    /**
     * Implementačná časť pluginu pre D.Signer4 XAdES BP
     */
    public class XadesBpSigDBridgeServerPlugin : DBridgeServerPluginBase, IDBridgeServerPlugin
    {
        /// <summary>
        /// Must equal the case label in DSigXadesSession.invokeFunc that creates
        /// DSignerXadesBpInvoker. The switch compares whole strings, so any other text leaves the
        /// session without an invoker.
        /// </summary>
        public const string APP_ID = "sk.lorbenia.ep.products.dsignerbp";

        public XadesBpSigDBridgeServerPlugin()
        {
        }

        /// <summary>
        /// Vrati AppId pre aplikaciu obsluhovanu pluginom
        /// </summary>
        public Task<string> GetApplicationId()
        {
            return Task.Run(() =>
            {
                return APP_ID;
            });
        }
        
        /// <summary>
        /// Vrati nazov koponenty obsluhovanej pluginom
        /// </summary>
        public Task<string> GetApplicationName()
        {
            return Task.Run(() =>
            {
                return "D.Signer/XAdES .NET";
            });
        }

        /// <summary>
        /// Vrati verziu pluginu
        /// </summary>
        public Task<string> GetApplicationVersion()
        {
            return Task.Run(() =>
            {
                return typeof(XadesBpSigDBridgeServerPlugin).Assembly.GetName().Version.ToString();
            });
        }

        public override Task OnCreate(IServer server)
        {
            return Task.Run(() =>
            {
                Console.WriteLine("Spustam plugin: " + APP_ID);
            });
        }

        public override Task OnDestroy()
        {
            Console.WriteLine("Ukoncujem plugin: " + APP_ID);
            return Task.Run(() =>
            {
            });
        }

        public Task<ISession> CreateSession(IConnection connection)
        {
            return Task.Run<ISession>(() =>
            {
                // Every connection gets its own session, and with it its own STA thread and its
                // own lazily created invoker.
                return new DSigXadesSession(connection, APP_ID);
            });
        }

    }

}
