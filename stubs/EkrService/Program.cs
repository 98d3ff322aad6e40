// Runs the EKR portal service stand-in as a program: EkrService.exe --folder <folder> [--port N] (port 18322 unless given)
using System;
using System.IO;
using System.Threading;

namespace EkrService
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port = 18322;
            int p = Array.IndexOf(args, "--port");
            int f = Array.IndexOf(args, "--folder");
            if ((p >= 0 && (p + 1 >= args.Length || !int.TryParse(args[p + 1], out port))) || f < 0 || f + 1 >= args.Length || !Directory.Exists(args[f + 1]))
            {
                Console.Error.WriteLine("usage: EkrService.exe --folder <folder holding zoznamCISForm.xml> [--port N]");
                return 1;
            }

            var service = new PortalService(args[f + 1], port);
            Console.WriteLine("EKR portal service stand-in listening on " + service.Start() + " (Ctrl+C stops it)");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
