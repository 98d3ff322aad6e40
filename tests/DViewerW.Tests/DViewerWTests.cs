using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using Lorbenia.Beldebex.DViewerCore;
using Tsa = Lorbenia.Beldebex.DViewerCore.Utils.Tsa.TsaServer;
using Lorbenia.Beldebex.DViewerW.Utils;
using Lorbenia.Commons.Cryptography;
using Lorbenia.Tests;
using Org.BouncyCastle.Tsp;
using VisualizationService;
using Xunit;

namespace Lorbenia.Beldebex.DViewerW.Tests
{
    /// <summary>The WPF viewer's settings, visualization update and time-stamp requests, through the classes its windows
    /// call (the windows themselves are WPF).</summary>
    public class DViewerWTests
    {
        private static readonly string Folder = Path.Combine(Path.GetTempPath(), "dviewerw-" + Guid.NewGuid().ToString("N"));
        private static readonly string UserConfig;

        static DViewerWTests()
        {
            // the user's copy of Config.xml lives in local application data (XDG_DATA_HOME under Mono): a fresh one
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Folder);
            UserConfig = Path.Combine(AppEnviroment.UserConfigPath, "Config.xml");
            // the setup installs the configuration in the viewer's common folder
            DViewerFolderLock.Take();
            Directory.CreateDirectory(AppEnviroment.VisualizationsPath);
            string shipped = Path.Combine(Path.GetDirectoryName(new Uri(typeof(AppSettings).Assembly.CodeBase).LocalPath), "DViewer", "Config.xml");
            File.Copy(shipped, Path.Combine(AppEnviroment.VisualizationsPath, "Config.xml"), true);
        }

        public DViewerWTests()
        {
            // every test starts from the shipped settings
            File.Delete(UserConfig);
            Restart();
        }

        /// <summary>Settings and time-stamp settings: what the user saved is what the next start reads.</summary>
        [Fact]
        public void SavedSettingsComeBackAtTheNextStart()
        {
            Assert.Equal("TSA", AppSettings.GetDefaultTsaServer().TsaName);
            AppSettings.SetDownloadFolder(Folder);
            AppSettings.SetLanguage("EN");
            AppSettings.SetIsFeatureEnabled(false);
            AppSettings.SetAutoUpdate(false);
            AppSettings.GetTsaServers().Add(new Tsa
            {
                TsaName = "Basic",
                DigestAlg = "http://www.w3.org/2001/04/xmlenc#sha512",
                TsaAuthType = Tsa.AuthType.AuthWithPass,
                TsaAuthBasicUri = "https://127.0.0.1:1/",
                TsaAuthBasicUserName = "user",
                TsaAuthBasicPassword = Aes.Encrypt("secret")
            });
            AppSettings.SaveSettings();

            Restart();

            Assert.Equal(new object[] { Folder, "EN", false, false, null },
                new object[] { AppSettings.GetDownloadFolder(), AppSettings.GetLanguage(), AppSettings.GetIsFeatureEnabled(), AppSettings.GetAutoUpdate(), AppSettings.GetServerUrl() });
            Tsa basic = AppSettings.GetTsaServers().Single(t => t.TsaName == "Basic");
            Assert.Equal(new object[] { Tsa.AuthType.AuthWithPass, "user", "secret", "TSA" },
                new object[] { basic.TsaAuthType, basic.TsaAuthBasicUserName, Aes.Decrypt(basic.TsaAuthBasicPassword), AppSettings.GetDefaultTsaServer().TsaName });
        }

        /// <summary>Visualization update: the service's package is installed in the visualizations folder, and the version
        /// taken is remembered at the next start (RunLicensedUpdates' steps for each update URL).</summary>
        [Fact]
        public void UpdateInstallsThePackageAndRemembersItsVersion()
        {
            string published = Path.Combine(Folder, "published");
            Directory.CreateDirectory(published);
            File.WriteAllText(Path.Combine(published, "form.xslt"), "<xsl:stylesheet xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\" version=\"1.0\"/>");
            File.WriteAllText(Path.Combine(published, "visualVersions.xml"), "<visualVersion xmlns=\"http://www.vendor.example/dview/visualVersions\" " +
                "url=\"http://127.0.0.1/visualizations/2.0/form\" name=\"form\" releaseDate=\"2024-05-01T10:00:00Z\" silent=\"false\" />");
            File.Delete(Path.Combine(AppEnviroment.VisualizationsPath, "form.xslt"));
            using (var service = new UpdaterService(published, "2.0", 0, "http://www.vendor.example/"))
            {
                string url = service.Start();
                AppSettings.SetVisualUpdates(new List<VisualUpdate> { new VisualUpdate { Url = url, Version = string.Empty } });
                foreach (VisualUpdate update in AppSettings.GetVisualUpdates())
                {
                    using (var client = new UpdaterClient(update.Url))
                    {
                        UpdateResult result = client.UpdateVisualizations(update.Version);
                        Assert.Equal(0, result.ResultCode);
                        Assert.True(Package.ImportPackage(result.VisualizationsZipB64));
                        AppSettings.SetVersion(update.Url, result.Version);
                    }
                }
                AppSettings.SaveSettings();

                Restart();

                Assert.True(File.Exists(Path.Combine(AppEnviroment.VisualizationsPath, "form.xslt")));
                Assert.Equal(new[] { "form", "2.0" }, new[] { AppSettings.LoadVisualizations().Single().Name, AppSettings.LoadVisualizations().Single().Version });
                Assert.Equal(new[] { url, "2.0" }, new[] { AppSettings.GetVisualUpdates().Single().Url, AppSettings.GetVisualUpdates().Single().Version });
            }
        }

        /// <summary>A package entry that climbs out of the visualizations folder is not written.</summary>
        [Fact]
        public void ImportSkipsEntriesOutsideTheVisualizationsFolder()
        {
            string name = "escape-" + Guid.NewGuid().ToString("N") + ".txt";
            var zip = new MemoryStream();
            using (var archive = new System.IO.Compression.ZipArchive(zip, ZipArchiveMode.Create, true))
            using (var writer = new StreamWriter(archive.CreateEntry("../" + name).Open()))
                writer.Write("outside");

            Assert.True(Package.ImportPackage(Convert.ToBase64String(zip.ToArray())));
            Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(AppEnviroment.VisualizationsPath), name)));
        }

        /// <summary>Time stamps: the viewer's requester posts an RFC 3161 query and hands back the authority's reply;
        /// a failed post gives null and the reason with the address.</summary>
        [Fact]
        public void TimestampClientGetsTheReplyOrTheReason()
        {
            using (var tsa = new global::TsaServer.TimeStampServer())
            {
                string url = tsa.Start();
                var generator = new TimeStampRequestGenerator();
                generator.SetCertReq(true);
                TimeStampRequest request = generator.Generate(TspAlgorithms.Sha256, new byte[32]);
                var client = new TimestampClient(false);

                TimeStampResponse response = new TimeStampResponse(client.GetTimestamp(request.GetEncoded(), null, null, null, url));
                response.Validate(request);
                Assert.NotNull(response.TimeStampToken);

                tsa.Stop();
                Assert.Null(client.GetTimestamp(request.GetEncoded(), null, null, null, url));
                Assert.Contains("URL: " + url, client.ErrorMessage);
            }
        }

        /// <summary>The certificate chosen for a time-stamp server's client authentication is found again from the locator
        /// the settings keep: the store provider from the embedded provider list, the store and the certificate.</summary>
        [Fact]
        public void SavedCertificateLocatorMatchesItsProviderStoreAndCertificate()
        {
            CertificateStoreSource provider = Providers.LoadAll().Values.OfType<CertificateStoreSource>().Single();
            var certificate = new X509Certificate2(new global::TsaServer.TimeStampServer().Certificate.GetEncoded());
            var store = new X509Store(provider.GetStoreName(), provider.GetStoreLocation());

            QueryString locator = QueryString.Parse(QueryString.Create(provider, new QueryString.StoreAuth(store), certificate, string.Empty).ToString());

            Assert.Equal(new[] { "My", "CurrentUser" }, new[] { store.Name, store.Location.ToString() });
            Assert.True(locator.MatchesUser(provider) && locator.MatchesAuth(new QueryString.StoreAuth(new X509Store(StoreName.My, StoreLocation.CurrentUser))) && locator.MatchesCertificate(certificate));
            Assert.Equal("TSA stand-in", locator.SubjectName());
            Assert.Equal(certificate.NotAfter.Date, locator.GetExpiry());
        }

        /// <summary>The user's provider file: what is saved reads back, and a save that can't be written throws.</summary>
        [Fact]
        public void SavedProvidersReadBackAndAFailedSaveThrows()
        {
            string file = Path.Combine(Folder, "providers", "user.xml");
            var saved = new Providers(file);
            saved.ParseProviderFile("<Providers xmlns=\"http://www.vendor.example/dviewer/providers\"><FileProvider Name=\"Files\" Active=\"false\">" +
                "<LnkP paramType=\"EN\">Files</LnkP><Get>*.p12</Get></FileProvider></Providers>");
            saved.SaveProviders(file);

            var read = new Providers(file);
            read.ParseProviderFile(read.ReadConfigFile());
            var group = (ConfigGroup)read["Files"];
            Assert.Equal(new object[] { false, "Files", "*.p12" }, new object[] { group.IsDefault(), group.GetTranslations()["EN"], group.GetChildren().Single().GetValue() });

            // the folder can't be made: its path goes through a file
            Assert.ThrowsAny<IOException>(() => saved.SaveProviders(Path.Combine(file, "providers.xml")));
        }

        private static void Restart()
        {
            // AppSettings reads the configuration once, when the program starts
            typeof(AppSettings).GetMethod("Load", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }
    }
}
