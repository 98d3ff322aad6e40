// Runs the D.Launcher stand-in as a program: DLauncher.exe <p12> <password> <invoker.exe>
// prints the invoker's launch statuses, then sends each JSON-RPC request line of standard input from the page
// and prints its reply; closes the page when the input ends.
using System;
using System.IO;
using System.Security.Cryptography;

namespace DLauncher
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: DLauncher.exe <p12> <password> <invoker.exe>  (JSON-RPC requests on standard input, one a line)");
                return 1;
            }

            try
            {
                using (var launcher = new Launcher(args[2], args[0], args[1]))
                {
                    foreach (string status in launcher.Statuses)
                        Console.WriteLine(status);
                    string line;
                    while ((line = Console.ReadLine()) != null)
                        if (line.Trim().Length > 0)
                            Console.WriteLine(launcher.Call(line));
                }
            }
            catch (Exception e) when (e is TimeoutException || e is IOException || e is CryptographicException)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
            return 0;
        }
    }
}
