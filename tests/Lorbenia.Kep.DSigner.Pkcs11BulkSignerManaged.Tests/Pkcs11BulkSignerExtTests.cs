using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Lorbenia.Tests;
using Xunit;

namespace Lorbenia.Kep.DSigner.Pkcs11BulkSignerManaged.Tests
{
    // One SoftHSM token and user folders (Lorbenia/D.Bulk Signer/signerproperties.xml) pointing at it in several ways.
    public sealed class Setup
    {
        /// <summary>
        /// A unique root per fixture, so token and settings are never shared with another run.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "pkcs11bulksigner-" + Guid.NewGuid().ToString("N"));
        public readonly SoftHsmToken Token;

        public Setup()
        {
            Token = new SoftHsmToken(Path.Combine(Root, "hsm"));
            // Slot id in the form "<serial>_<label>", as stored in SlotId.
            string slot = Token.SerialNumber + "_" + Token.Label;
            Properties("ok", slot, Token.Certificate.RawData);
            // "ok" matches the token, "wrongslot" names another slot, and "othercert" holds a
            // certificate not on the token. Other user names have no file at all.
            Properties("wrongslot", "0000_Other", Token.Certificate.RawData);
            Properties("othercert", slot, new byte[] { 1, 2, 3 });
        }

        void Properties(string user, string slotId, byte[] certificate)
        {
            Directory.CreateDirectory(Settings(user));
            new XElement("SignerProperties", new XElement("SigningCertificate", Convert.ToBase64String(certificate)),
                new XElement("Pkcs11ProviderName", "SoftHSM"), new XElement("Pkcs11ProviderLibPath", Token.ModulePath),
                new XElement("SlotId", slotId)).Save(Path.Combine(Settings(user), "signerproperties.xml"));
        }

        public string Settings(string user) => Path.Combine(Root, user, "Lorbenia", "D.Bulk Signer");

        // "mono Tests.exe Job arg..." with XDG_DATA_HOME (LocalApplicationData under Mono) = Root/user.
        public void Run(string user, string job, params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, typeof(Jobs).Assembly.GetName().Name + ".exe");
            // Each argument is quoted, so paths with spaces reach the job as one argument.
            var psi = new ProcessStartInfo("mono", string.Join(" ", new[] { exe, job }.Concat(args).Select(a => "\"" + a + "\"")))
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            // XDG_DATA_HOME chooses which user folder, and so which settings file, the child sees.
            psi.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(Root, user);
            using (Process p = Process.Start(psi))
            {
                // Stdout is read asynchronously while stderr is drained, so a full pipe on either
                // side cannot block the child.
                string output = p.StandardOutput.ReadToEndAsync().Result + p.StandardError.ReadToEnd();
                Assert.True(p.WaitForExit(120000), job + " timed out");
                Assert.True(p.ExitCode == 0, job + ": " + output);
            }
        }
    }

    public class Pkcs11BulkSignerExtTests : IClassFixture<Setup>
    {
        readonly Setup setup;

        public Pkcs11BulkSignerExtTests(Setup setup) => this.setup = setup;

        [Fact]
        public void Configure_StoresTokenChosenInDialog()
        {
            // "new" has no settings file, so Configure must create it.
            setup.Run("new", nameof(Jobs.Configure), setup.Token.SlotId.ToString());
            XElement stored = XElement.Load(Path.Combine(setup.Settings("new"), "signerproperties.xml"));
            Assert.Equal(setup.Token.SerialNumber + "_" + setup.Token.Label, stored.Element("SlotId").Value);
            Assert.Equal(setup.Token.ModulePath, stored.Element("Pkcs11ProviderLibPath").Value);
            Assert.Equal(Convert.ToBase64String(setup.Token.Certificate.RawData), stored.Element("SigningCertificate").Value);
        }

        [Fact]
        public void SignHash_WithPinFromDialogVerifies() => setup.Run("ok", nameof(Jobs.Sign), setup.Token.Pin, "0");

        /// <summary>
        /// The child checks each code against SignerException.GetCode. "cancel" presses Cancel on
        /// the PIN dialog.
        /// </summary>
        [Theory]
        [InlineData("none", "123456", 100)]
        [InlineData("othercert", "123456", 100)]
        [InlineData("wrongslot", "123456", 125)]
        [InlineData("ok", "cancel", 145)]
        public void Initialize_Fails(string user, string pin, int code) => setup.Run(user, nameof(Jobs.Sign), pin, code.ToString());
    }
}
