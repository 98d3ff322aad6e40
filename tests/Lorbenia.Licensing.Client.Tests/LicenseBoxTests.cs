using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using LicenseServer;
using Lorbenia.Licensing.Client.Dol;
using Lorbenia.Licensing.Localization;
using Xunit;
using LicenseStatus = Lorbenia.Licensing.Client.DotNetLicenseBoxBase.LicenseStatus;

namespace Lorbenia.Licensing.Client.Tests
{
    /// <summary>
    /// The license box on a machine without a license: every path ends in "not licensed". The
    /// license server is the refusing stand-in on loopback, set through the box's WebServiceUrl.
    /// </summary>
    public sealed class LicenseBoxTests : IDisposable
    {
        /// <summary>
        /// The dashed form goes to the server (checked in the activation test); the license file
        /// carries it without dashes.
        /// </summary>
        private const string Key = "AAAAA-BBBBB-CCCCC-DDDDD-EEEEE";
        private static readonly XNamespace Qlm = "http://www.interactive-studios.net/qlmweb";

        // the public key that the product's configuration (010) carries; no key is made for it
        private const string ProductPublicKey = "<PUBLIC_KEY>";

        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own server and a fresh
        /// temporary folder, both removed in Dispose.
        /// </summary>
        private readonly RefusingLicenseServer server = new RefusingLicenseServer();
        private readonly string folder = Path.Combine(Path.GetTempPath(), "lorbenia-lic-" + Guid.NewGuid().ToString("N"));

        public LicenseBoxTests()
        {
            Directory.CreateDirectory(folder);
            server.Start();
        }

        public void Dispose()
        {
            server.Stop();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The titles asserted below are Slovak because of Language. OfflineModeDisabled together
        /// with the loopback WebServiceUrl keeps every decision on the refusing server.
        /// </summary>
        private DotNetLicenseBox Box()
        {
            return new DotNetLicenseBox(new LicenseBoxConfiguration
            {
                Product = new ProductDefinition { ID = 11, Name = "DBulkSigner", MajorVersion = 1, MinorVersion = 0 },
                PublicKey = ProductPublicKey,
                LicenseFilesPath = folder,
                OfflineModeDisabled = true,
                Language = SupportedLanguages.slovak,
            }) { WebServiceUrl = server.Url };
        }

        /// <summary>A demo license for this computer, signed with a key of its own, not the license server's.</summary>
        private string WriteLicense()
        {
            // Everything matches this machine and product: the upper-cased machine name, product
            // 11, version 1.0 and an expiry ten days out. Only the signature can make it fail.
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml($"<License><ActivationKey>{Key.Replace("-", "")}</ActivationKey><ComputerID>{Environment.MachineName.ToUpper()}</ComputerID>"
                + $"<ProductID>11</ProductID><Major>1</Major><Minor>0</Minor><Features>1</Features><Status>4</Status><ExpiryDate>{DateTime.Today.AddDays(10):yyyy-MM-dd}</ExpiryDate></License>");
            // A fresh RSA key that does not match ProductPublicKey, so signature validation must
            // fail.
            var rsa = RSA.Create();
            var signed = new SignedXml(doc) { SigningKey = rsa };
            // The empty reference with the enveloped transform covers the whole document except
            // the signature itself.
            var reference = new Reference("");
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            signed.AddReference(reference);
            signed.ComputeSignature();
            doc.DocumentElement.AppendChild(doc.ImportNode(signed.GetXml(), true));
            var path = Path.Combine(folder, "license.lic");
            File.WriteAllText(path, doc.OuterXml);
            return path;
        }

        /// <summary>Runs a job that opens modal dialogs and answers each newly shown one from a timer on the same thread.</summary>
        private static List<string> AnswerDialogs(Action job, Action<Form> answer)
        {
            // Titles are collected in the order the forms are first seen. handled remembers only
            // the last form answered, so a form shown again as a new instance is answered again.
            var titles = new List<string>();
            Form handled = null;
            // A Windows Forms timer ticks on this thread, so ticks keep arriving inside the modal
            // loops that job starts.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The last visible open form is taken as the one on top.
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                if (form == null || form == handled) return;
                handled = form;
                titles.Add(form.Text);
                answer(form);
            };
            timer.Start();
            // The timer is disposed even when job throws, so no stray ticks reach later tests.
            try { job(); }
            finally { timer.Dispose(); }
            return titles;
        }

        [Fact]
        public void WithoutLicenseFileNothingIsLicensed()
        {
            DotNetLicenseBox box = Box();
            // Without a license file nothing is valid, no expiry is known and the server is never
            // called.
            Assert.False(box.IsValid);
            Assert.False(box.ValidateLicense(out List<LicenseParameters> licenses));
            Assert.Empty(licenses);
            Assert.Null(box.GetMostRecentLicenseExpirationDate());
            Assert.Equal((false, (int?)null), box.DaysUntilLicenseExpiredNotify());
            Assert.False(box.MigrateLicense());
            Assert.Empty(server.Requests);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void LicenseFileWithABadSignatureOrUnreadableIsRefused(bool unreadable)
        {
            // Truncated XML and a bad signature both end as one entry with EProcessingError, and
            // neither reaches the server.
            if (unreadable)
                File.WriteAllText(Path.Combine(folder, "license.lic"), "<License>");
            else
                WriteLicense();

            Assert.False(Box().ValidateLicense(out List<LicenseParameters> licenses));
            Assert.Equal((int)LicenseStatus.EProcessingError, licenses.Single().Status);
            Assert.False(licenses.Single().IsValid());
            Assert.False(Box().IsValid);
            Assert.Empty(server.Requests);
        }

        [Fact]
        public void ActivationTheServerRefusesEndsWithoutLicense()
        {
            DotNetLicenseBox box = Box();
            bool activated = true;
            int activationForms = 0;
            string instructions = null;
            // The expected sequence is activation form, error dialog for the refusal, then the
            // activation form again, where the test gives up.
            List<string> titles = AnswerDialogs(() => activated = box.ActivateLicense(Key, "pokyn"), form =>
            {
                if (form.GetType().Name != "ActivationForm2")
                {
                    form.Close();
                    return;
                }
                // lblStatus shows the instructions passed to ActivateLicense.
                instructions = form.Controls.Find("lblStatus", true)[0].Text;
                // activate first; when the form comes back after the refusal, give up
                ((Button)form.Controls.Find(++activationForms == 1 ? "btnOK" : "btnCancel", true)[0]).PerformClick();
            });

            Assert.False(activated);
            Assert.Equal("pokyn", instructions);
            Assert.Equal(new[] { "Aktivácia licencie", "Chyba", "Aktivácia licencie" }, titles);
            Assert.Equal(Key, (string)server.Requests.Single().Element(Qlm + "activationKey"));
            // A refused activation must leave no license file behind.
            Assert.Empty(Directory.GetFiles(folder, "*.lic"));
        }

        [Fact]
        public void LicenseStatusListsNoLicenseWithABadSignature()
        {
            WriteLicense();
            int listed = -1;
            List<string> titles = AnswerDialogs(() => Box().ShowLicenseStatus(), form =>
            {
                // A license with a bad signature is not listed at all.
                listed = form.Controls.OfType<ListView>().Single().Items.Count;
                form.Close();
            });

            Assert.Equal(new[] { "Licencie" }, titles);
            Assert.Equal(0, listed);
            Assert.Empty(server.Requests);
        }
    }
}
