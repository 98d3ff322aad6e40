/*
 * Drives the static ConfigReader through Initialize with configuration, signature-policy,
 * TSA-policy, certificate-filter and provider texts. Each test reads the resulting properties,
 * saves to the per-user folder and re-initialises to check what comes back. The constructor makes
 * a fresh temporary folder and points XDG_CONFIG_HOME at it; Dispose restores the previous value
 * and deletes the folder. Because ConfigReader is static and the variable is process-wide, every
 * test calls Initialize itself before reading anything. Providers and SigningParameters-like
 * internals are reached by reflection.
 */
using System;
using System.IO;
using Lorbenia.Beldebex.DSigner;
using Lorbenia.Beldebex.DSigner.Common;
using Lorbenia.Tests;
using Xunit;

namespace Lorbenia.Beldebex.DSigner.Common.Tests
{
    /// <summary>
    /// ConfigReader on files and texts made here; the per-user folder is moved to a temporary one
    /// (XDG_CONFIG_HOME under Mono).
    /// </summary>
    public class ConfigReaderTests : IDisposable
    {
        /// <summary>
        /// Namespace of the general configuration document.
        /// </summary>
        const string Cf = "http://www.firmaelectronica.gob.ec/xades/2.2";
        /// <summary>
        /// OCSP off, CRL on, SHA256 for the OCSP CertID hash, and a non-empty bridge URL. The
        /// language "sk" is read back upper-cased.
        /// </summary>
        const string Config = "<ConfigurationSettings xmlns='" + Cf + "'><CurrentLanguage>sk</CurrentLanguage>"
            + "<ValidationPolicy><OcspCheck>false</OcspCheck><CrlCheck>true</CrlCheck>"
            + "<OcspCertIDalgorithm><HashAlg>SHA256</HashAlg></OcspCertIDalgorithm><ServiceTimeout>120</ServiceTimeout></ValidationPolicy>"
            + "<InactivityTimeout>15</InactivityTimeout><ValrotraQESPortalBridgeAPIUrl>http://127.0.0.1:9/BridgeApi/</ValrotraQESPortalBridgeAPIUrl></ConfigurationSettings>";
        /// <summary>
        /// Two policies: "urn:valid" lies inside its NotBefore/NotAfter window and lists an
        /// acceptable RSA-SHA256 length. "urn:expired" has a window long past.
        /// PresentASiCIdentifier feeds PresentIdentifierInASiC.
        /// </summary>
        const string Policies = "<SignaturePolicies xmlns='http://www.firmaelectronica.gob.ec/politicafirma/1.0'>"
            + "<PresentASiCIdentifier>true</PresentASiCIdentifier>"
            + "<SignaturePolicy><SignaturePolicyIdentifier>urn:valid</SignaturePolicyIdentifier>"
            + "<SignaturePolicyQualifier><DigestMethod Algorithm='http://www.w3.org/2001/04/xmlenc#sha256'/><DigestValue>AAAA</DigestValue></SignaturePolicyQualifier>"
            + "<DigestAlgAndLengthAcceptable><DigestMethod>http://www.w3.org/2001/04/xmldsig-more#rsa-sha256</DigestMethod><DigestLength>2048</DigestLength></DigestAlgAndLengthAcceptable>"
            + "<NotBefore>2020-01-01T00:00:00Z</NotBefore><NotAfter>2099-01-01T00:00:00Z</NotAfter><Url>http://policy.example/p.pdf</Url><SigningTime>true</SigningTime></SignaturePolicy>"
            + "<SignaturePolicy><SignaturePolicyIdentifier>urn:expired</SignaturePolicyIdentifier>"
            + "<SignaturePolicyQualifier><DigestMethod Algorithm='http://www.w3.org/2001/04/xmlenc#sha256'/><DigestValue>AAAA</DigestValue></SignaturePolicyQualifier>"
            + "<NotBefore>2010-01-01T00:00:00Z</NotBefore><NotAfter>2011-01-01T00:00:00Z</NotAfter><Url>http://policy.example/old.pdf</Url><SigningTime>true</SigningTime></SignaturePolicy>"
            + "</SignaturePolicies>";
        const string Tsa = "<TsaPolicies xmlns='http://www.firmaelectronica.gob.ec/tsapolicy/1.0'>"
            + "<TsaPolicy><TsaPolicyIdentifier>default</TsaPolicyIdentifier><NotBefore>2020-01-01T00:00:00Z</NotBefore><NotAfter>2099-01-01T00:00:00Z</NotAfter><DefaultTimeStampDigestAlg>SHA256</DefaultTimeStampDigestAlg></TsaPolicy>"
            + "<TsaPolicy><TsaPolicyIdentifierRegex>^1\\.2\\.3\\..*</TsaPolicyIdentifierRegex><NotBefore>2020-01-01T00:00:00Z</NotBefore><NotAfter>2099-01-01T00:00:00Z</NotAfter><MessageImprintAlgorithm>SHA512</MessageImprintAlgorithm><DefaultTimeStampDigestAlg>SHA512</DefaultTimeStampDigestAlg></TsaPolicy>"
            + "</TsaPolicies>";
        // the files 031 ships (output Beldebex.DSigner/)
        static string Shipped(string name) => File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Beldebex.DSigner", name));
        /// <summary>
        /// Read from the copy next to the test binaries; with it CertFilters comes out empty, as
        /// ShippedFilesWithTheSetUpPolicyLoad asserts.
        /// </summary>
        static readonly string Filters = Shipped("CertificateFilters.xml");
        /// <summary>
        /// The visual rectangle is page 1, from (10,20) to (110,70); the tests read back Y1 and X2.
        /// </summary>
        const string Pades = "<padesConfig xmlns='https://www.vendor.example/beldebex/signserver/padesconfig.xsd'><reason>Approval</reason><location>Bratislava</location><contactInfo>a@b.sk</contactInfo>"
            + "<insertVisualSignature>true</insertVisualSignature><picture position='right'></picture><text alignment='center'><id>DTCD-01</id><content>Signed</content></text>"
            + "<position><page>1</page><x1>10</x1><y1>20</y1><x2>110</x2><y2>70</y2></position></padesConfig>";

        /// <summary>
        /// A GUID in "N" form (32 hex digits) gives every test instance its own folder.
        /// </summary>
        readonly string home = Path.Combine(Path.GetTempPath(), "cfg031-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Captured before the constructor overwrites it; it may be null, and setting null back
        /// removes the variable.
        /// </summary>
        readonly string oldXdg = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public ConfigReaderTests()
        {
            // The folder exists before the variable points at it.
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldXdg);
            // Recursive, so files the tests saved into the folder go with it.
            Directory.Delete(home, true);
        }

        [Fact]
        public void GeneralSettingsLoadSaveAndReloadFromUserFile()
        {
            // Unused sources are null; the providers text, when given, is the seventh argument, as
            // CallerFiltersAndSystemProvidersAreRead shows.
            ConfigReader.Initialize(Config, Policies, null, Tsa, Filters, null, null, null);
            Assert.Equal("SK", ConfigReader.CurrentLanguage);
            Assert.False(ConfigReader.OcspCheck);
            Assert.True(ConfigReader.CrlCheck);
            Assert.Equal(Core.DigestAlgs.SHA256, ConfigReader.OcspCertIDhashAlgorithm);
            // True while the bridge URL is non-empty; the blank-URL case below turns it off.
            Assert.True(ConfigReader.AllowMobileSigning);
            Assert.Equal("http://127.0.0.1:9/BridgeApi/", ConfigReader.ValrotraQESPortalBridgeAPIUrl);
            Assert.True(ConfigReader.PresentIdentifierInASiC);

            // On failure SaveGeneralSettings returns false and fills error, which becomes the
            // assertion message.
            Assert.True(ConfigReader.SaveGeneralSettings(out Exception error), error?.ToString());
            // The save lands under the redirected per-user folder.
            string userFile = Path.Combine(AppEnvironment.UserAppDataFolder, "Configuration.xml");
            Assert.True(File.Exists(userFile));

            // a blank configuration argument reads the user file written above
            ConfigReader.Initialize(null, Policies, null, Tsa, Filters, null, null, null);
            // The same values come back from the saved file as from the text.
            Assert.Equal("SK", ConfigReader.CurrentLanguage);
            Assert.False(ConfigReader.OcspCheck);
            Assert.Equal(Core.DigestAlgs.SHA256, ConfigReader.OcspCertIDhashAlgorithm);
            Assert.Equal("http://127.0.0.1:9/BridgeApi/", ConfigReader.ValrotraQESPortalBridgeAPIUrl);

            // a blank bridge URL (mobile signing off) is kept the same way
            ConfigReader.Initialize(Config.Replace("http://127.0.0.1:9/BridgeApi/", ""), Policies, null, Tsa, Filters, null, null, null);
            // Blanking the bridge URL is what turns mobile signing off.
            Assert.False(ConfigReader.AllowMobileSigning);
            Assert.True(ConfigReader.SaveGeneralSettings(out error), error?.ToString());
            // Re-reading the saved file keeps the blank URL instead of restoring one.
            ConfigReader.Initialize(null, Policies, null, Tsa, Filters, null, null, null);
            Assert.False(ConfigReader.AllowMobileSigning);
        }

        [Fact]
        public void PadesSettingsSaveAndReloadFromUserFile()
        {
            // No save has run in this test, so the folder may not exist yet. The PAdES file is
            // written before Initialize, which takes the PAdES settings from it since no PAdES
            // text is passed.
            Directory.CreateDirectory(AppEnvironment.UserAppDataFolder);
            File.WriteAllText(Path.Combine(AppEnvironment.UserAppDataFolder, "PadesConfiguration.xml"), Pades);
            ConfigReader.Initialize(Config, Policies, null, Tsa, Filters, null, null, null);
            Assert.Equal("Approval", ConfigReader.PadesSettings.Reason);
            Assert.Equal(20, ConfigReader.PadesSettings.VisualSignature.Rect.Y1);

            ConfigReader.PadesSettings.Reason = "Review";
            ConfigReader.PadesSettings.Changed = true;
            Assert.True(ConfigReader.SavePadesSettings(out Exception error), error?.ToString());

            // Re-initialising reads the saved file. The changed Reason comes back, and the
            // untouched Location, visual text and rectangle survive the rewrite.
            ConfigReader.Initialize(Config, Policies, null, Tsa, Filters, null, null, null);
            Assert.Equal("Review", ConfigReader.PadesSettings.Reason);
            Assert.Equal("Bratislava", ConfigReader.PadesSettings.Location);
            Assert.True(ConfigReader.PadesSettings.InsertVisualSignature);
            Assert.Equal("Signed", ConfigReader.PadesSettings.VisualSignature.Text);
            Assert.Equal(110, ConfigReader.PadesSettings.VisualSignature.Rect.X2);
        }

        [Fact]
        public void ShippedFilesWithTheSetUpPolicyLoad()
        {
            // The shipped policy file is copied into the temporary folder, and
            // DeploymentPolicy.Enter is given that folder and the identifier selected below.
            File.WriteAllText(Path.Combine(home, "SignaturePolicies.xml"), Shipped("SignaturePolicies.xml"));
            DeploymentPolicy.Enter(home, "urn:test:policy");
            // Shipped configuration with no TSA text.
            ConfigReader.Initialize(Shipped("Configuration.xml"), File.ReadAllText(Path.Combine(home, "SignaturePolicies.xml")), null, null, Filters, null, null, null);
            Assert.Equal("SK", ConfigReader.CurrentLanguage);
            Assert.Equal("http://www.w3.org/2001/04/xmlenc#sha256", ConfigReader.NoSigPolicy.SignaturePolicyDefaultDigestAlg);
            Assert.Empty(ConfigReader.CertFilters);
            Assert.True(ConfigReader.SetSignaturePolicy("urn:test:policy"));
            // The selected policy holds a digest value under its own default digest algorithm.
            Assert.True(ConfigReader.SigPolicy.SignaturePolicyDigestValues.ContainsKey(ConfigReader.SigPolicy.SignaturePolicyDefaultDigestAlg));
        }

        [Fact]
        public void CallerFiltersAndSystemProvidersAreRead()
        {
            // One filter "qes" with one rule whose condition names one key usage, nonRepudiation.
            const string filters = "<cf2-filters><filter id='qes'><name lang='en'>Qualified</name><checked_default>true</checked_default>"
                + "<rule><condition><key_usage>nonRepudiation</key_usage></condition></rule></filter></cf2-filters>";
            // An empty provider list; it is passed as the seventh argument and returned unchanged
            // by SystemCryptoProvides.
            const string providers = "<cryptoapis xmlns='https://www.vendor.example/ep/signserver/cryptoapis.xsd' />";
            ConfigReader.Initialize(Config, Policies, null, Tsa, filters, null, providers, null);
            Assert.Equal(System.Security.Cryptography.X509Certificates.X509KeyUsageFlags.NonRepudiation,
                Assert.Single(Assert.Single(ConfigReader.CertFilters["qes"].Rules).KeyUsage));
            Assert.Equal(providers, ConfigReader.SystemCryptoProvides);
        }

        [Fact]
        public void SavedProvidersWithAmpersandInNameReadBack()
        {
            // Providers is internal: made and called by name
            Type type = typeof(ConfigReader).Assembly.GetType("Lorbenia.Beldebex.DSigner.Common.Utils.Providers");
            string file = Path.Combine(home, "crypto-providers.xml");
            // Providers is a dictionary of ProviderBase keyed by id, constructed with its file
            // path.
            var saved = (System.Collections.Generic.Dictionary<string, Utils.ProviderBase>)Activator.CreateInstance(type, file);
            // The provider name contains an escaped ampersand (&amp;), so saving must escape it
            // again for the file to parse back.
            type.GetMethod("ParseProviders").Invoke(saved, new object[] { "<cryptoapis xmlns='https://www.vendor.example/ep/signserver/cryptoapis.xsd'>"
                + "<pkcs12 id='p12'><name lang='en'>Smith &amp; Sons</name><library>/tmp/keys.p12</library></pkcs12></cryptoapis>" });
            type.GetMethod("SaveToFile").Invoke(saved, new object[] { file });
            // a folder that cannot be made (a file stands at its path) fails the save
            Assert.IsAssignableFrom<IOException>(Assert.Throws<System.Reflection.TargetInvocationException>(
                () => type.GetMethod("SaveToFile").Invoke(saved, new object[] { Path.Combine(file, "x.xml") })).InnerException);

            var read = (System.Collections.Generic.Dictionary<string, Utils.ProviderBase>)Activator.CreateInstance(type, file);
            // A fresh instance parses the saved text; the single provider's English name holds a
            // plain ampersand.
            type.GetMethod("ParseProviders").Invoke(read, new object[] { File.ReadAllText(file) });
            Assert.Equal("Smith & Sons", Assert.Single(read.Values).Names["en"]);
        }

        [Fact]
        public void PolicySelectionRules()
        {
            ConfigReader.Initialize(Config, Policies, null, Tsa, Filters, null, null, null);
            // Selection succeeds inside the validity window and exposes the policy's Url.
            Assert.True(ConfigReader.SetSignaturePolicy("urn:valid"));
            Assert.Equal("http://policy.example/p.pdf", ConfigReader.SigPolicy.SignaturePolicyUrl);
            // Expired and unknown identifiers both return false.
            Assert.False(ConfigReader.SetSignaturePolicy("urn:expired"));
            Assert.False(ConfigReader.SetSignaturePolicy("urn:unknown"));
            // A failed selection leaves SigPolicy null rather than keeping the previous policy.
            Assert.Null(ConfigReader.SigPolicy);
            // An empty identifier is accepted.
            Assert.True(ConfigReader.SetSignaturePolicy(""));

            Assert.True(ConfigReader.SetTsaPolicy("1.2.3.4"));
            Assert.Equal("SHA512", ConfigReader.TsaPolicy.DefaultTimeStampDigestAlg);
            // An identifier the regex misses falls back to the policy named "default".
            Assert.True(ConfigReader.SetTsaPolicy("9.9"));
            Assert.Equal("default", ConfigReader.TsaPolicy.TsaPolicyIdentifier);
        }
    }
}
