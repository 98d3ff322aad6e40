/*
 * Starts the server with the process arguments and writes a NUL character to standard output once
 * startup succeeds. It then blocks until the server signals it has stopped, exiting with 0 then or
 * with 1 on any failure.
 */
using Lorbenia.Beldebex.DBridge2Net.Impl.Utils;
using System;
using System.Threading.Tasks;

namespace Lorbenia.Beldebex.DBridge2Net.DBridgeServerApp
{
    class Program
    {
        private static readonly ILogger LOG = LoggerFactory.GetLogger("Lorbenia.Beldebex.DBridge2Net.DBridgeServerApp");

        static void Main(string[] args)
        {
            DBridgeServer server = new DBridgeServer();
            var t = server.Start(args);
            // Runs only if Start completed normally; a false result ends the process before the
            // ready marker is written.
            t.ContinueWith(started =>
            {
                if (!started.Result)
                {
                    LOG.Error("Missing --dbridge2-token argument");
                    Environment.Exit(1);
                }

                // to indicate server is ready
                Console.Out.Write("\0");
                Console.Out.Flush();
            }, TaskContinuationOptions.OnlyOnRanToCompletion);

            // Runs only if Start faulted; a cancelled start triggers neither continuation.
            t.ContinueWith(ex =>
            {
                if (ex.Exception != null)
                {
                    LOG.Error("Could not start server", ex.Exception);
                    Environment.Exit(1);
                }

            }, TaskContinuationOptions.OnlyOnFaulted);

            try
            {
                // Keeps the main thread alive until the stopped task completes; if that task
                // faults or is cancelled, Wait throws and the catch below exits with 1.
                server.GetStopped().Task.Wait();
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                LOG.Error("Server error", ex);
                Environment.Exit(1);
            }

        }
    }
}
