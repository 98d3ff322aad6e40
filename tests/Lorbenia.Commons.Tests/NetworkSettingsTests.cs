using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Lorbenia.Commons.Configuration;
using Lorbenia.Commons.Localization;
using Xunit;

namespace Lorbenia.Commons.Tests
{
    // NetworkSettings is static and keeps ~/.lorbenia/network.xml; the test run's HOME is its own
    // folder (commons.runsettings), so these tests touch no real settings.
    public class NetworkSettingsTests : IDisposable
    {
        private static readonly string ConfigFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".lorbenia", "network.xml");

        private readonly TcpListener server = new TcpListener(IPAddress.Loopback, 0);
        private readonly List<string> requests = new List<string>();
        private readonly int port;

        public NetworkSettingsTests()
        {
            // ConfigFile is deleted in the constructor and in Dispose. Without the runsettings
            // HOME that would wipe the user's own network.xml, so the run stops here.
            if (!ConfigFile.StartsWith("/tmp/lorbenia-commons-tests/"))
                throw new InvalidOperationException("Run with commons.runsettings, not against the real " + ConfigFile);
            // Port 0 lets the OS pick a free port. The real port can be read from LocalEndpoint
            // only after Start.
            server.Start();
            port = ((IPEndPoint)server.LocalEndpoint).Port;
            Task.Run(() => Serve());
            // Each test starts with no file. Initialize reloads the static settings, so nothing is
            // carried over from an earlier test.
            File.Delete(ConfigFile);
            NetworkSettings.Initialize();
        }

        // A plain HTTP server on loopback. A request sent to it as a proxy (absolute URL) gets
        // 407 with a Basic challenge until it carries Proxy-Authorization; anything else gets 200.
        // (HttpListener won't do: it matches the requested host, and no proxy is used for loopback.)
        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                // Stop() in Dispose makes AcceptTcpClient throw, which ends this loop.
                try { client = server.AcceptTcpClient(); } catch { return; }
                Task.Run(() =>
                {
                    using (client)
                    {
                        var stream = client.GetStream();
                        var reader = new StreamReader(stream, Encoding.ASCII);
                        string requestLine, line;
                        // Several requests can come over one connection, for example a retry with
                        // credentials after a 407. The loop ends when the client sends nothing
                        // more.
                        while (!string.IsNullOrEmpty(requestLine = reader.ReadLine()))
                        {
                            string auth = null;
                            while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                            {
                                // 20 is the length of "Proxy-Authorization:". What follows is
                                // scheme and token, e.g. "Basic <base64>".
                                if (line.StartsWith("Proxy-Authorization:", StringComparison.OrdinalIgnoreCase)) auth = line.Substring(20).Trim();
                            }
                            // Recorded as request line, space, credentials. With no credentials
                            // this leaves a trailing space ("GET /probe HTTP/1.1 "), which the
                            // tests match exactly.
                            lock (requests) { requests.Add(requestLine + " " + auth); }
                            // Only an absolute URL in the request line marks a proxy request. A
                            // direct, path-only request is never challenged.
                            string reply = requestLine.Contains(" http://") && auth == null
                                ? "HTTP/1.1 407 Proxy Authentication Required\r\nProxy-Authenticate: Basic realm=\"Lorbenia test\"\r\n"
                                : "HTTP/1.1 200 OK\r\n";
                            // Content-Length: 0 lets the client finish reading the reply and reuse
                            // the connection without waiting for a close.
                            byte[] bytes = Encoding.ASCII.GetBytes(reply + "Content-Length: 0\r\n\r\n");
                            stream.Write(bytes, 0, bytes.Length);
                        }
                    }
                });
            }
        }

        // not loopback, so it goes through the proxy; .invalid never resolves
        private const string RemoteUrl = "http://lorbenia-probe.invalid/probe";

        public void Dispose()
        {
            server.Stop();
            // RequestCredentials is static, so one test's delegate must not reach the next test.
            NetworkSettings.RequestCredentials = null;
            File.Delete(ConfigFile);
        }

        [Fact]
        public void ManualProxyAsksForCredentialsThenSavesThem()
        {
            // The prompt asserted below is the Slovak text, so the language has to be set before
            // the proxy challenge happens.
            LanguageReader.SetLanguage(LanguageReader.SupportedLanguages.SK);
            string asked = null;
            NetworkSettings.RequestCredentials = (string message, out string userName, out string password, out string domain) =>
            {
                asked = message;
                userName = "jozef"; password = "tajne"; domain = "FIRMA";
                return true;
            };
            NetworkSettings.Proxy = new NetworkSettings.ProxySettings
            {
                ProxyType = NetworkSettings.ProxySettings.ProxyTypes.Manual, Server = "127.0.0.1", Port = port
            };

            // The prompt and the recorded request asserted below show that getting the instance
            // probes RemoteUrl through the proxy. The 407 reply triggers RequestCredentials.
            IWebProxy proxy = NetworkSettings.Proxy.GetWebProxyInstance(RemoteUrl);

            Assert.Equal(new Uri("http://127.0.0.1:" + port + "/"), proxy.GetProxy(new Uri(RemoteUrl)));
            Assert.Equal("Proxy server http://127.0.0.1:" + port + "/ vyžaduje overenie (Lorbenia test). Zadajte meno a heslo.", asked);
            Assert.Contains("GET " + RemoteUrl + " HTTP/1.1 Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("FIRMA\\jozef:tajne")), requests);

            string saved = File.ReadAllText(ConfigFile);
            Assert.Contains("<Type>MANUAL</Type>", saved);
            // The password is kept in memory (asserted below) but must not be written to the file
            // in clear text.
            Assert.DoesNotContain("tajne", saved);
            Assert.Equal(NetworkSettings.ProxySettings.ProxyTypes.MANUAL, NetworkSettings.Proxy.ProxyType);
            Assert.Equal("FIRMA\\jozef", NetworkSettings.Proxy.Username);
            Assert.Equal("tajne", NetworkSettings.Proxy.Password);
            Assert.Equal(port, NetworkSettings.Proxy.Port);
        }

        [Fact]
        public void BypassedHostGoesDirect()
        {
            NetworkSettings.Proxy = new NetworkSettings.ProxySettings
            {
                ProxyType = NetworkSettings.ProxySettings.ProxyTypes.MANUAL, Server = "127.0.0.1", Port = 1,
                Bypass = new List<string> { "127.0.0.1" }
            };
            NetworkSettings.SaveProxy();

            Assert.Equal(new List<string> { "127.0.0.1" }, NetworkSettings.Proxy.Bypass);
            // Null means no proxy. The one recorded request is path-only, so it went straight to
            // the server and not through the proxy on port 1.
            Assert.Null(NetworkSettings.Proxy.GetWebProxyInstance("http://127.0.0.1:" + port + "/probe"));
            Assert.Equal(new[] { "GET /probe HTTP/1.1 " }, requests);
        }

        [Fact]
        public void SettingsOfAnotherNamespaceAreDroppedForSystemProxy()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigFile));
            // A leading BOM and a foreign default namespace. Initialize has to delete this file
            // and fall back to AUTO.
            File.WriteAllText(ConfigFile, "\uFEFF<NetworkSettings xmlns=\"http://example.org/other\"><Proxy><Type>DIRECT</Type></Proxy></NetworkSettings>");

            NetworkSettings.Initialize();

            Assert.False(File.Exists(ConfigFile));
            Assert.Equal(NetworkSettings.ProxySettings.ProxyTypes.AUTO, NetworkSettings.Proxy.ProxyType);
        }
    }
}
