// Stand-in for the native helper host program that DNMcNet (part 003) starts from the path registered under
// HKCU|HKLM\Software\Lorbenia\DLauncher2\DNMcIE\<app>. It is a plain echo: it reads messages framed as a 4-byte
// length (machine byte order) followed by that many UTF-8 bytes from stdin and writes each one back, framed the
// same way, on stdout. It ends when stdin closes.
using System;
using System.IO;

namespace DNMcNativeHelper
{
    static class Program
    {
        static int Main()
        {
            var input = new BinaryReader(Console.OpenStandardInput());
            var output = new BinaryWriter(Console.OpenStandardOutput());
            while (true)
            {
                byte[] prefix = input.ReadBytes(4);
                if (prefix.Length < 4)
                    return 0;
                byte[] body = input.ReadBytes(BitConverter.ToInt32(prefix, 0));
                output.Write(BitConverter.GetBytes(body.Length));
                output.Write(body);
                output.Flush();
            }
        }
    }
}
