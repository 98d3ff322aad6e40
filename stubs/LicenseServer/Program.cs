// Runs the licence-server stand-in as a program: LicenseServer.exe [--port N]
using System;
using System.Threading;

namespace LicenseServer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port = 0;
            int i = Array.IndexOf(args, "--port");
            if (i >= 0 && (i + 1 >= args.Length || !int.TryParse(args[i + 1], out port)))
            {
                Console.Error.WriteLine("usage: LicenseServer.exe [--port N]");
                return 1;
            }

            var server = new RefusingLicenseServer(port);
            Console.WriteLine("licence-server stand-in listening on " + server.Start() + " (Ctrl+C stops it)");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
