/*
 * Exposes a second bridge server plugin under its own application id, with the same structure and
 * display name as the other plugin. Each CreateSession call builds a DSigXadesSession with this
 * id, which DSigXadesSession.invokeFunc maps to DSignerXadesXdcInvoker. The lifecycle hooks only
 * log, and the version comes from this class's assembly metadata.
 */
using System;
using Lorbenia.Beldebex.DBridge2Net.DBridgeServerPlugin;
using System.Threading.Tasks;

namespace Lorbenia.Beldebex.DBridge2Net.DSigXades
{

    /**
     * Implementačná časť pluginu pre D.Signer/XAdES .NET (XDC)
     */
    public class XdcDBridgeServerPlugin : DBridgeServerPluginBase, IDBridgeServerPlugin
    {

        /// <summary>
        /// Although this text begins with the other plugin's id, the session's switch compares
        /// whole strings, so the two ids select different invokers.
        /// </summary>
        public const string APP_ID = "sk.lorbenia.ep.products.dsignerbp.xdc";

        public XdcDBridgeServerPlugin()
        {
        }

        /**
         * Vrati AppId pre aplikaciu obsluhovanu pluginom
         */
        public Task<string> GetApplicationId()
        {
            return Task.Run(() =>
            {
                return APP_ID;
            });
        }

        /**
         * Vrati nazov koponenty obsluhovanej pluginom
         */
        public Task<string> GetApplicationName()
        {
            return Task.Run(() =>
            {
                return "D.Signer/XAdES .NET";
            });
        }

        /**
         * Vrati verziu pluginu
         */
        public Task<string> GetApplicationVersion()
        {
            return Task.Run(() =>
            {
                return typeof(XdcDBridgeServerPlugin).Assembly.GetName().Version.ToString();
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
                // As in the other plugin, each connection owns a separate session with its own STA
                // thread and invoker.
                return new DSigXadesSession(connection, APP_ID);
            });
        }

    }

}
