/*
 * Runs the client's UI jobs in a separate mono process against one shared Machine. The Machine
 * constructor creates a temporary root and a token. It starts a licence server that refuses and a
 * portal service that publishes one code-list file. It then rewrites the program's .exe.config to
 * point at both, so the constructor must finish before any Run. Each test calls Work for a fresh
 * folder holding the user's settings, then Run starts the named Jobs method and fails unless the
 * process exits with 0. Dispose stops both servers and deletes the whole root.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using LicenseServer;
using Lorbenia.Tests;
using Xunit;

namespace DBulkSignerClient.Tests
{
    // One SoftHSM token, the licence-server and EKR portal stand-ins on loopback, both named
    // in the program's configuration file; each job gets a work folder whose "user" folder holds the
    // token's signer properties and the user's time-stamp provider list.
    public sealed class Machine : IDisposable
    {
        /// <summary>
        /// The GUID in "N" form (32 hex digits, no dashes) keeps each fixture's root apart; Dispose
        /// deletes it recursively.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "dbulksignerclient-" + Guid.NewGuid().ToString("N"));
        public readonly SoftHsmToken Token;
        private readonly RefusingLicenseServer licenceServer = new RefusingLicenseServer();
        private readonly EkrService.PortalService codeLists;

        public Machine()
        {
            Token = new SoftHsmToken(Path.Combine(Root, "hsm"));
            // FormCards later compares the fetched file with exactly this "<ciselniky/>" text.
            string published = Directory.CreateDirectory(Path.Combine(Root, "ekr")).FullName;
            File.WriteAllText(Path.Combine(published, "zoznamCISForm.xml"), "<ciselniky/>");
            codeLists = new EkrService.PortalService(published);

            // The child process runs the Jobs assembly's exe, which reads this .exe.config; saving
            // it in place makes every later Run see the loopback addresses.
            string exeConfig = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, typeof(Jobs).Assembly.GetName().Name + ".exe.config");
            XDocument config = XDocument.Load(exeConfig);
            // Single throws unless exactly one endpoint has this name.
            config.Descendants("endpoint").Single(e => (string)e.Attribute("name") == "QlmServiceSoap").SetAttributeValue("address", licenceServer.Start());
            config.Descendants("setting").Single(e => ((string)e.Attribute("name")).EndsWith("PortalService")).Element("value").Value = codeLists.Start();
            config.Save(exeConfig);
        }

        public string Work()
        {
            string work = Path.Combine(Root, Guid.NewGuid().ToString("N"));
            // This path sits under work/user, which Run hands to the child as XDG_DATA_HOME, the
            // place the program reads the user's settings from.
            string settings = Directory.CreateDirectory(Path.Combine(work, "user", "Lorbenia", "D.Bulk Signer")).FullName;
            // The certificate is stored as base64 of its raw DER bytes; SlotId joins serial and
            // label, e.g. serial "7" and label "t" give "7_t".
            new XElement("SignerProperties", new XElement("SigningCertificate", Convert.ToBase64String(Token.Certificate.RawData)),
                new XElement("Pkcs11ProviderName", "SoftHSM"), new XElement("Pkcs11ProviderLibPath", Token.ModulePath),
                new XElement("SlotId", Token.SerialNumber + "_" + Token.Label)).Save(Path.Combine(settings, "signerproperties.xml"));
            new XElement("TSAProviderConfig", new XElement("TSAProviders", new XElement("TSAProvider", new XElement("Text", "Vlastný server"),
                new XElement("Value", "Vlastný server"), new XElement("Visible", true), new XElement("Selected", true)))).Save(Path.Combine(settings, "DBulkSigner.TSAproviders.xml"));
            return work;
        }

        // "mono Tests.exe Job work arg..." with LocalApplicationData (XDG_DATA_HOME under Mono) = work/user.
        public void Run(string work, string job, params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, typeof(Jobs).Assembly.GetName().Name + ".exe");
            // The argument order is exe, job, work, then the job's arguments; Jobs.Main takes
            // args[0] as the method name and passes the rest, so work becomes the method's first
            // parameter.
            var psi = new ProcessStartInfo("mono", string.Join(" ", new[] { exe, job, work }.Concat(args).Select(a => "\"" + a + "\"")))
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            psi.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(work, "user");
            // Lets Mono resolve Windows-style paths, with backslashes or differing case.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(psi))
            {
                // Standard output followed by standard error becomes the assertion message;
                // Jobs.Main writes the exception there and returns 1.
                string output = p.StandardOutput.ReadToEndAsync().Result + p.StandardError.ReadToEnd();
                // Waits at most 120000 ms, two minutes.
                Assert.True(p.WaitForExit(120000), job + " timed out");
                Assert.True(p.ExitCode == 0, job + ": " + output);
            }
        }

        public void Dispose()
        {
            // The servers are stopped before the root, which holds the token and the published
            // folder, is deleted.
            licenceServer.Stop();
            codeLists.Stop();
            Directory.Delete(Root, true);
        }
    }

    /// <summary>
    /// Through IClassFixture, every test in the class shares one Machine, so the token and the
    /// config rewrite happen once.
    /// </summary>
    public class ClientTests : IClassFixture<Machine>
    {
        private readonly Machine machine;

        public ClientTests(Machine machine) => this.machine = machine;

        /// <summary>
        /// The token PIN is passed on so that the child's timer can type it into the PIN dialog.
        /// </summary>
        [Fact]
        public void BatchSigningShowsTheLicenceRefusalAndSignsNothing() => machine.Run(machine.Work(), nameof(Jobs.SignBatch), machine.Token.Pin);

        /// <summary>
        /// Each row pairs a radio button field with the name the program stores for that choice.
        /// </summary>
        [Theory]
        [InlineData("certificateRadioButton", "PFS")]
        [InlineData("tokenRadioButton", "CertStore")]
        [InlineData("noCertificateRadioButton", "BasicAuthentification")]
        public void TimeStampServerAuthenticationIsStored(string radio, string stored) => machine.Run(machine.Work(), nameof(Jobs.TimeStampServer), radio, stored);

        [Fact]
        public void TimeStampCertificatePasswordIsStoredProtected() => machine.Run(machine.Work(), nameof(Jobs.TimeStampCertificatePassword));

        [Fact]
        public void FormCardsAreImportedListedAndCodeListsFetched()
        {
            string work = machine.Work();
            string package = Path.Combine(Directory.CreateDirectory(work).FullName, "Formular1.zip");
            using (var zip = ZipFile.Open(package, ZipArchiveMode.Create))
            {
                // In Create mode a ZipArchive allows only one open entry at a time, so each writer
                // is disposed before the next entry is made.
                using (var w = new StreamWriter(zip.CreateEntry("schema.xsd").Open()))
                    w.Write("<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' targetNamespace='http://forms.example/form/Ziadost/1.0'><xs:element name='Ziadost'/></xs:schema>");
                using (var w = new StreamWriter(zip.CreateEntry("form.html.xslt").Open()))
                    w.Write("<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:template match='/'><html/></xsl:template></xsl:stylesheet>");
            }
            // This runs after the archive is disposed, so the zip is complete on disk.
            machine.Run(work, nameof(Jobs.FormCards), package);
        }
    }
}
