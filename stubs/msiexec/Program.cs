// Stand-in for Windows Installer's msiexec.exe (a host program that part 046 starts as
// "msiexec.exe /X{product code} /passive"). It installs and removes nothing: it appends its
// arguments, one call a line, to msiexec.log in the working directory and exits 0.
using System;
using System.IO;

namespace msiexec
{
    static class Program
    {
        static int Main(string[] args)
        {
            File.AppendAllText("msiexec.log", string.Join(" ", args) + Environment.NewLine);
            return 0;
        }
    }
}
