using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using DLauncher;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using WebSocketSharp;
using Xunit;

// The running invoker (053 or 054; each test project names its program in Exe), started by the launcher stand-in
// (stubs/DLauncher, linked in), which also plays the browser's page that the program serves.
public sealed partial class Invoker : IDisposable
{
    public static readonly AsymmetricCipherKeyPair Keys;
    public static readonly byte[] Cert;
    /// <summary>
    /// Exe comes from each test project's part of this class, so every program gets its own PKCS#12
    /// file.
    /// </summary>
    static readonly string P12 = Path.Combine(Path.GetTempPath(), Exe + ".test.p12");
    const string Pwd = "test";
    static readonly JavaScriptSerializer Json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };

    public readonly List<Dictionary<string, object>> Statuses;
    readonly Launcher launcher;
    int id;

    static Invoker()
    {
        // Set process-wide before any program starts, so each started program inherits it.
        Environment.SetEnvironmentVariable("MONO_IOMAP", "all");
        var gen = new RsaKeyPairGenerator();
        gen.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
        Keys = gen.GenerateKeyPair();
        var name = new X509Name("CN=localhost");
        var cg = new X509V3CertificateGenerator();
        cg.SetSerialNumber(BigInteger.One);
        cg.SetIssuerDN(name);
        cg.SetSubjectDN(name);
        // Valid from a day before to a day after generation, which covers a test run starting now.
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

    public Invoker()
    {
        launcher = new Launcher(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Exe), P12, Pwd);
        // ToList copies the statuses the launcher holds at this point; later ones are not in the
        // list.
        Statuses = launcher.Statuses.Select(Json.Deserialize<Dictionary<string, object>>).ToList();
    }

    public Process Process => launcher.Program;
    public WebSocket Browser => launcher.Page;
    public string Output => launcher.Output;

    // One JSON-RPC call; gives the reply's result, or its error as (code, message).
    public Dictionary<string, object> Call(string method, params object[] args)
    {
        var reply = Json.Deserialize<Dictionary<string, object>>(launcher.Call(Json.Serialize(
            new Dictionary<string, object> { { "jsonrpc", "2.0" }, { "method", method }, { "params", args }, { "id", ++id } })));
        // Ids start at 1 per instance and rise with each call; the reply must carry the id just
        // sent.
        Assert.Equal(id, reply["id"]);
        return reply;
    }

    public object Result(string method, params object[] args)
    {
        var reply = Call(method, args);
        // The serialized error goes into the failure message.
        Assert.False(reply.ContainsKey("error"), method + ": " + (reply.ContainsKey("error") ? Json.Serialize(reply["error"]) : ""));
        return reply["result"];
    }

    public void Dispose() => launcher.Dispose();
}
