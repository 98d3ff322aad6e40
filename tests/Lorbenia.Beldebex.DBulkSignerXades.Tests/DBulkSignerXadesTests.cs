using System;
using System.IO;
using System.Xml.Linq;
using Lorbenia.Tests;
using Xunit;

namespace Lorbenia.Beldebex.DBulkSignerXades.Tests
{
    // One SoftHSM token, a user folder holding the signer's choice of it and a TSA policy, and a test
    // signature policy entered in the config beside the host as the set-up does.
    public sealed class Setup
    {
        /// <summary>
        /// A new Guid per fixture keeps each run's token and settings folders apart.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "dbulksignerxades-" + Guid.NewGuid().ToString("N"));
        public readonly SoftHsmToken Token;

        public Setup()
        {
            Token = new SoftHsmToken(Path.Combine(Root, "hsm"));
            // This is the same relative path, under the user folder, that
            // Configure_StoresTokenChosenInDialog reads back after Configure.
            string settings = Path.Combine(Root, "user", "Lorbenia", "D.Bulk Signer");
            Directory.CreateDirectory(settings);
            new XElement("SignerProperties", new XElement("SigningCertificate", Convert.ToBase64String(Token.Certificate.RawData)),
                new XElement("Pkcs11ProviderName", "SoftHSM"), new XElement("Pkcs11ProviderLibPath", Token.ModulePath),
                new XElement("SlotId", Token.SlotId)).Save(Path.Combine(settings, "signerproperties.xml"));
            XNamespace tp = "http://www.lorbenia.sk/ep/products/dsigner/configuration/tsapolicies/v1.0";
            // The policy covers TimeStampServer.PolicyOid with a SHA-256 imprint, matching what
            // Jobs.TimeStamp requests. The validity window is wide enough for any run.
            new XElement(tp + "TSAPolicies", new XElement(tp + "TSAPolicy", new XElement(tp + "TSAPolicyID", TsaServer.TimeStampServer.PolicyOid),
                new XElement(tp + "NotBefore", "2000-01-01T00:00:00Z"), new XElement(tp + "NotAfter", "2100-01-01T00:00:00Z"),
                new XElement(tp + "MessageImprintAlgorithmConstraints", new XElement(tp + "Algorithm", "http://www.w3.org/2001/04/xmlenc#sha256")),
                new XElement(tp + "DefaultTimeStampDigestAlg", "http://www.w3.org/2001/04/xmlenc#sha256"))).Save(Path.Combine(settings, "tsapolicies.xml"));

            // The policy is entered beside the test binaries, which is where Host.Run starts the
            // child processes from.
            DeploymentPolicy.Enter(AppDomain.CurrentDomain.BaseDirectory, Jobs.Policy);
        }

        public string UserFolder => Path.Combine(Root, "user");
    }

    /// <summary>
    /// IClassFixture builds one Setup for the class, so all tests share one token and root.
    /// </summary>
    public class DBulkSignerXadesTests : IClassFixture<Setup>
    {
        readonly Setup setup;

        public DBulkSignerXadesTests(Setup setup)
        {
            this.setup = setup;
        }

        [Fact]
        public void Configure_StoresTokenChosenInDialog()
        {
            // This folder has no signerproperties.xml, so the signer starts unconfigured and
            // Configure has to write it.
            string user = Path.Combine(setup.Root, "unconfigured");
            // The slot id reaches Host.Answering, which picks that slot in frmEnumCerts.
            Host.Run(user, nameof(Jobs.Configure), setup.Token.SlotId.ToString());
            XElement stored = XElement.Load(Path.Combine(user, "Lorbenia", "D.Bulk Signer", "signerproperties.xml"));
            Assert.Equal(setup.Token.SlotId.ToString(), stored.Element("SlotId").Value);
            Assert.Equal(Convert.ToBase64String(setup.Token.Certificate.RawData), stored.Element("SigningCertificate").Value);
        }

        // v2.0 references the objects directly, the older envelopes through manifests
        [Theory]
        [InlineData("1.0", "txt")]
        [InlineData("1.1", "txt"), InlineData("1.1", "png"), InlineData("1.1", "pdf"), InlineData("1.1", "xml")]
        [InlineData("2.0", "txt"), InlineData("2.0", "png"), InlineData("2.0", "pdf"), InlineData("2.0", "xml")]
        public void Sign_XadesInEnvelopeVerifies(string version, string kind) => Host.Run(setup.UserFolder, nameof(Jobs.SignXades), version, kind);

        [Theory]
        [InlineData("txt", "text/plain; charset=UTF-8"), InlineData("png", "image/png"), InlineData("pdf", "application/pdf"), InlineData("xml", "text/xml")]
        public void Sign_AsiceHoldsObjectAndSignature(string kind, string mimeType) => Host.Run(setup.UserFolder, nameof(Jobs.SignAsice), kind, mimeType);

        /// <summary>
        /// Jobs are named through nameof, so a renamed job still matches the name Host.Main looks
        /// up.
        /// </summary>
        [Fact]
        public void Sign_RetryListsObjectOnceInManifest() => Host.Run(setup.UserFolder, nameof(Jobs.SignAsiceTwice));

        [Theory]
        [InlineData("xades")]
        [InlineData("asic")]
        public void TimeStamp_FromTsaIsEmbedded(string kind) => Host.Run(setup.UserFolder, nameof(Jobs.TimeStamp), kind);

        [Fact]
        public void Errors_CodesAndTexts() => Host.Run(setup.UserFolder, nameof(Jobs.Errors));
    }
}
