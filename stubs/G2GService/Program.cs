// Runs the G2G service stand-in as a program: G2GService.exe [--port N]
using System;
using System.Threading;

namespace G2GService
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port = 0;
            int i = Array.IndexOf(args, "--port");
            if (i >= 0 && (i + 1 >= args.Length || !int.TryParse(args[i + 1], out port)))
            {
                Console.Error.WriteLine("usage: G2GService.exe [--port N]");
                return 1;
            }

            var service = new RecordingG2GService(port);
            Console.WriteLine("G2G service stand-in listening on " + service.Start() + " (Ctrl+C stops it)");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
