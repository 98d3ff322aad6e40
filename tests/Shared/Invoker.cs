using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web.Script.Serialization;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using WebSocketSharp;
using WebSocketSharp.Server;
using Xunit;

// The running invoker (053 or 054; each test project names its program in Exe), seen from its two peers: the test
// plays the launcher (a wss server the program reports to) and the browser (a wss client of the page the program serves).
public sealed partial class Invoker : IDisposable
{
    public static readonly AsymmetricCipherKeyPair Keys;
    public static readonly byte[] Cert;
    static readonly string P12 = Path.Combine(Path.GetTempPath(), Exe + ".test.p12");
    const string Pwd = "test";
    static readonly JavaScriptSerializer Json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };

    public readonly List<Dictionary<string, object>> Statuses = new List<Dictionary<string, object>>();
    public readonly Process Process;
    public readonly WebSocket Browser;
    readonly BlockingCollection<string> fromProgram = new BlockingCollection<string>();
    readonly WebSocketServer launcher;
    readonly StringBuilder output = new StringBuilder();
    int id;

    static Invoker()
    {
        var gen = new RsaKeyPairGenerator();
        gen.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
        Keys = gen.GenerateKeyPair();
        var name = new X509Name("CN=localhost");
        var cg = new X509V3CertificateGenerator();
        cg.SetSerialNumber(BigInteger.One);
        cg.SetIssuerDN(name);
        cg.SetSubjectDN(name);
        cg.SetNotBefore(DateTime.UtcNow.AddDays(-1));
        cg.SetNotAfter(DateTime.UtcNow.AddDays(1));
        cg.SetPublicKey(Keys.Public);
        var cert = cg.Generate(new Asn1SignatureFactory("SHA256WITHRSA", Keys.Private));
        Cert = cert.GetEncoded();
        var store = new Pkcs12StoreBuilder().Build();
        store.SetKeyEntry("key", new AsymmetricKeyEntry(Keys.Private), new[] { new X509CertificateEntry(cert) });
        using (var f = File.Create(P12))
            store.Save(f, Pwd.ToCharArray(), new SecureRandom());
    }

    class LauncherPeer : WebSocketBehavior
    {
        public BlockingCollection<string> Received;
        protected override void OnMessage(MessageEventArgs e) => Received.Add(e.Data);
        protected override void OnClose(CloseEventArgs e) => Received.Add("closed");
    }

    public Invoker()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        launcher = new WebSocketServer(IPAddress.Loopback, port, true);
        launcher.SslConfiguration.ServerCertificate = new X509Certificate2(P12, Pwd);
        var fromLauncherPeer = new BlockingCollection<string>();
        launcher.AddWebSocketService<LauncherPeer>("/launcher", peer => peer.Received = fromLauncherPeer);
        launcher.Start();

        var start = new ProcessStartInfo("mono", Exe)
        {
            WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        start.EnvironmentVariables["DLAUNCHER_URL"] = "wss://localhost:" + port + "/launcher";
        start.EnvironmentVariables["DLAUNCHER_P12_FILE"] = P12;
        start.EnvironmentVariables["DLAUNCHER_P12_PASSWORD"] = Pwd;
        start.EnvironmentVariables["DLAUNCHER_BIND_IP"] = "127.0.0.1";
        start.EnvironmentVariables["MONO_IOMAP"] = "all";
        Process = Process.Start(start);
        Process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
        Process.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
        Process.BeginOutputReadLine();
        Process.BeginErrorReadLine();

        Statuses.Add(Status(fromLauncherPeer));  // starting
        Statuses.Add(Status(fromLauncherPeer));  // listening
        Browser = new WebSocket((string)((Dictionary<string, object>)Statuses[1]["params"])["url"]);
        Browser.OnMessage += (s, e) => fromProgram.Add(e.Data);
        Browser.Connect();
        Assert.True(Browser.ReadyState == WebSocketState.Open, Output);
        Statuses.Add(Status(fromLauncherPeer));  // connected
        Assert.Equal("closed", Take(fromLauncherPeer));
    }

    public string Output { get { lock (output) return output.ToString(); } }

    string Take(BlockingCollection<string> from)
    {
        Assert.True(from.TryTake(out string message, TimeSpan.FromSeconds(60)), "no message; program output:\n" + Output);
        return message;
    }

    Dictionary<string, object> Status(BlockingCollection<string> from) => Json.Deserialize<Dictionary<string, object>>(Take(from));

    // One JSON-RPC call; gives the reply's result, or its error as (code, message).
    public Dictionary<string, object> Call(string method, params object[] args)
    {
        Browser.Send(Json.Serialize(new Dictionary<string, object> { { "jsonrpc", "2.0" }, { "method", method }, { "params", args }, { "id", ++id } }));
        var reply = Json.Deserialize<Dictionary<string, object>>(Take(fromProgram));
        Assert.Equal(id, reply["id"]);
        return reply;
    }

    public object Result(string method, params object[] args)
    {
        var reply = Call(method, args);
        Assert.False(reply.ContainsKey("error"), method + ": " + (reply.ContainsKey("error") ? Json.Serialize(reply["error"]) : ""));
        return reply["result"];
    }

    public void Dispose()
    {
        if (Browser.ReadyState == WebSocketState.Open)
            Browser.Close();
        if (!Process.WaitForExit(20000))
            Process.Kill();
        launcher.Stop();
    }
}
