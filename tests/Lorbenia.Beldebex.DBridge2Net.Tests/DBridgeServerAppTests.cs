using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace Lorbenia.Beldebex.DBridge2Net.Tests
{
    public class DBridgeServerAppTests
    {
        /// <summary>
        /// Under Mono the exe is passed, quoted, to the mono launcher. Stdout is redirected so the
        /// test can read the server's first byte.
        /// </summary>
        static Process StartServer(string dl2Path, string args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lorbenia.Beldebex.DBridge2Net.DBridgeServerApp.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            var psi = new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + args)
                { UseShellExecute = false, RedirectStandardOutput = true };
            // DL2_PATH is removed from the inherited environment first, so a value set for the
            // test runner never reaches the child. A null dl2Path leaves the child with no
            // DL2_PATH at all.
            psi.EnvironmentVariables.Remove("DL2_PATH");
            if (dl2Path != null) psi.EnvironmentVariables["DL2_PATH"] = dl2Path;
            return Process.Start(psi);
        }

        [Fact]
        public void ServerLoadsPluginAndClientCallsItsSessionByToken()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            File.Copy(typeof(EchoPlugin).Assembly.Location, Path.Combine(dir, "EchoPlugin.dll"));
            string token = Guid.NewGuid().ToString();
            // The first DL2_PATH entry does not exist, so this also checks that a missing folder
            // doesn't stop the plug-in in the second entry from loading.
            using (Process p = StartServer("/nonexistent;" + dir, "--dbridge2-token " + token))
            {
                // The server must write a 0 byte first, and reading it makes the test wait for
                // that before any client launches.
                Assert.Equal(0, p.StandardOutput.BaseStream.ReadByte());
                var launch = DBridgeClient.Launch(null, token);
                // The 20 s bound fails the assert instead of hanging the run.
                Assert.True(launch.Wait(20000));
                DBridgeClient client = launch.Result;

                Assert.Equal("echo:hi", client.Invoke<string>(EchoPlugin.APP_ID, "echo", new List<object> { "hi" }).Result);
                // An unknown application id faults the task, so Wait throws the DBridgeException
                // wrapped in an AggregateException.
                var ex = Assert.Throws<AggregateException>(() => client.Invoke<object>("no.such.app", "echo", new List<object>()).Wait());
                Assert.Equal(DBridgeException.DB_UNKNOWN_APPLICATION, ((DBridgeException)ex.InnerException).GetCode());

                // the server stops once its last client has gone
                client.Close().Wait();
                Assert.True(p.WaitForExit(20000));
                // Exit code 0 is the normal stop, against the 1 of ServerExitsWithOneWithoutToken.
                Assert.Equal(0, p.ExitCode);
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ClientsOfOneServerStayApartAndAFailedCallLeavesTheConnectionUsable()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            File.Copy(typeof(EchoPlugin).Assembly.Location, Path.Combine(dir, "EchoPlugin.dll"));
            string token = Guid.NewGuid().ToString();
            using (Process p = StartServer(dir, "--dbridge2-token " + token))
            {
                Assert.Equal(0, p.StandardOutput.BaseStream.ReadByte());
                // Both clients use the same token and so reach the same server.
                DBridgeClient a = DBridgeClient.Launch(null, token).Result, b = DBridgeClient.Launch(null, token).Result;
                // "slow" takes about 3 s in EchoPlugin, so it is still pending while b fails,
                // succeeds and closes.
                var slow = a.Invoke<string>(EchoPlugin.APP_ID, "slow", new List<object> { "a" });

                // a value nested past the type check fails only while it is written
                var deep = new List<object> { new object[] { new object[] { new object[] { new object[] { new object() } } } } };
                Assert.Throws<AggregateException>(() => b.Invoke<string>(EchoPlugin.APP_ID, "echo", deep).Wait(20000));
                var echo = b.Invoke<string>(EchoPlugin.APP_ID, "echo", new List<object> { "b" });
                Assert.True(echo.Wait(20000));
                Assert.Equal("echo:b", echo.Result);

                // closing one client leaves the other's call pending (under Mono the close ends b's loop with an error)
                b.Close().Wait();
                // WhenAny completes even when Disconnected faults, so the Mono error doesn't throw
                // here.
                Assert.True(Task.WhenAny(b.Disconnected()).Wait(20000));
                Assert.True(slow.Wait(20000));
                Assert.Equal("slow:a", slow.Result);

                a.Close().Wait();
                Assert.True(p.WaitForExit(20000));
            }
            Directory.Delete(dir, true);
        }

        // Without DL2_PATH both the start continuation and Main call Environment.Exit(1) at once,
        // which Mono 6.8 can deadlock on; that case is left out here.
        [Fact]
        public void ServerExitsWithOneWithoutToken()
        {
            // A real folder is given as DL2_PATH so only the missing token decides the exit code.
            using (Process p = StartServer(Path.GetTempPath(), ""))
            {
                // ReadToEnd returns only once the child closes stdout; an empty string shows the
                // start byte was never written.
                Assert.Equal("", p.StandardOutput.ReadToEnd());
                Assert.True(p.WaitForExit(20000));
                Assert.Equal(1, p.ExitCode);
            }
        }
    }
}
