// Runs the RFC 3161 time-stamping authority stand-in as a program: TsaServer.exe [--port N]
using System;
using System.Threading;

namespace TsaServer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port = 0;
            int i = Array.IndexOf(args, "--port");
            if (i >= 0 && (i + 1 >= args.Length || !int.TryParse(args[i + 1], out port)))
            {
                Console.Error.WriteLine("usage: TsaServer.exe [--port N]");
                return 1;
            }

            var server = new TimeStampServer(port);
            Console.WriteLine("TSA stand-in listening on " + server.Start() + " (Ctrl+C stops it)");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
