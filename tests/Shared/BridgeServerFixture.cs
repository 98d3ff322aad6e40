// The real DBridge2 server (038) with one plug-in part's output folder as DL2_PATH, and a DBridgeClient connected
// to it by token. The test project lies in tests/<name>; the plug-in's output folder has the same
// bin/<configuration>/<framework> layout under its part folder.
using System;
using System.Diagnostics;
using System.IO;
using Lorbenia.Beldebex.DBridge2Net;

namespace Lorbenia.Tests
{
    public abstract class BridgeServerFixture : IDisposable
    {
        readonly Process server;
        public readonly DBridgeClient Client;

        protected BridgeServerFixture(string testProject, string pluginPart)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory, exe = Path.Combine(dir, "Lorbenia.Beldebex.DBridge2Net.DBridgeServerApp.exe");
            string token = Guid.NewGuid().ToString();
            bool mono = Type.GetType("Mono.Runtime") != null;
            var psi = new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + "--dbridge2-token " + token)
                { UseShellExecute = false, RedirectStandardOutput = true };
            psi.EnvironmentVariables["DL2_PATH"] = dir.Replace(Path.Combine("tests", testProject), pluginPart);
            server = Process.Start(psi);
            // the plug-ins write to stdout as well; "\0" is the ready signal
            Stream stdout = server.StandardOutput.BaseStream;
            while (stdout.ReadByte() > 0) { }
            stdout.CopyToAsync(Stream.Null);
            Client = DBridgeClient.Launch(null, token).Result;
        }

        public void Dispose()
        {
            Client.Close().Wait();
            server.WaitForExit(20000);
            server.Dispose();
        }
    }
}
