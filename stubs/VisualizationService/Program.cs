// Runs the visualization-update service stand-in as a program:
// VisualizationService.exe --folder <published visualizations> --version <version> [--port N] [--namespace <SOAP namespace>]
using System;
using System.IO;
using System.Threading;

namespace VisualizationService
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port = 0;
            int p = Array.IndexOf(args, "--port");
            int f = Array.IndexOf(args, "--folder");
            int v = Array.IndexOf(args, "--version");
            int n = Array.IndexOf(args, "--namespace");
            if ((p >= 0 && (p + 1 >= args.Length || !int.TryParse(args[p + 1], out port))) || f < 0 || f + 1 >= args.Length
                || !Directory.Exists(args[f + 1]) || v < 0 || v + 1 >= args.Length || (n >= 0 && n + 1 >= args.Length))
            {
                Console.Error.WriteLine("usage: VisualizationService.exe --folder <folder> --version <version> [--port N] [--namespace <SOAP namespace>]");
                return 1;
            }

            var service = n >= 0 ? new UpdaterService(args[f + 1], args[v + 1], port, args[n + 1]) : new UpdaterService(args[f + 1], args[v + 1], port);
            Console.WriteLine("Visualization update stand-in listening on " + service.Start() + " (Ctrl+C stops it)");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
