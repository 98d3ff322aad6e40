using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using G2GService;
using LicenseServer;
using Lorbenia.eDesk.Bulk.Sender.Core.DataModel;
using Lorbenia.eDesk.Bulk.Sender.Core.Helpers;
using Lorbenia.eDesk.Bulk.Sender.Resources;
using Xunit;

namespace Lorbenia.eDesk.Bulk.Sender.Console.Tests
{
    /// <summary>
    /// The console's job from its start (SenderHost.Main) with the program's own configuration file,
    /// its addresses pointed at the G2G and licence-server stand-ins on loopback.
    /// </summary>
    public sealed class SenderJobTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "edesk-sender-" + Guid.NewGuid().ToString("N"))).FullName;
        private readonly RefusingLicenseServer licenseServer = new RefusingLicenseServer();
        private readonly RecordingG2GService g2g = new RecordingG2GService();

        public void Dispose()
        {
            licenseServer.Stop();
            g2g.Stop();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void WithoutLicenceTheConsoleStopsAtTheGateAndSendsNothing()
        {
            // a complete configuration and one message: past the gate the run would send it
            string input = Directory.CreateDirectory(Path.Combine(folder, "in")).FullName;
            // The message file also serves as CertificateIdPath, so the configuration points at a
            // file that exists.
            string message = Path.Combine(input, Guid.NewGuid() + ".sts");
            File.WriteAllText(message, StsFiles.Message("Base64", "ZGF0YQ==", StsFiles.Base64("<tms xmlns='http://forms.example/2730/20'/>")));
            string configFolder = Directory.CreateDirectory(Path.Combine(folder, "config")).FullName;
            string configFile = Path.Combine(configFolder, "configuration.xml");
            File.WriteAllText(configFile, Serializer.SerializeObject(new ConfigurationItemModel
            {
                FilesToSendFolder = input, LogsFolder = folder, CertificateIdPath = message, AfterSendAction = AfterSendActionEnum.DeleteFile
            }));
            // The saved text is kept to prove that the run leaves the configuration file
            // unchanged.
            string savedConfig = File.ReadAllText(configFile);

            // The changes go to a copy of the console's configuration: the configuration folder
            // plus the G2G and licence endpoint addresses. The copy is saved separately, so the
            // shipped file stays untouched.
            var config = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lorbenia.eDesk.Bulk.Sender.Console.exe.config"));
            config.Descendants("add").Single(a => (string)a.Attribute("key") == "ConfigurationFolder").SetAttributeValue("value", configFolder);
            config.Descendants("endpoint").Single(e => (string)e.Attribute("name") == "G2GService").SetAttributeValue("address", g2g.Start());
            config.Descendants("endpoint").Single(e => (string)e.Attribute("name") == "QlmServiceSoap").SetAttributeValue("address", licenseServer.Start());
            string configPath = Path.Combine(folder, "sender.config");
            config.Save(configPath);

            // The only output is the not-licensed message. No request reached the licence server
            // either, so the gate decides before calling it.
            Assert.Equal(ConsoleResources.ErrorMessage_DeviceNotLicensed, RunConsole(configPath, input).Trim());
            Assert.Empty(g2g.Messages);
            Assert.Empty(licenseServer.Requests);
            // Despite DeleteFile, the message is neither sent nor deleted.
            Assert.True(File.Exists(message));
            Assert.Equal(savedConfig, File.ReadAllText(configFile));
        }

        /// <summary>Runs the program's Main in an application domain of its own, with the given configuration file.</summary>
        private static string RunConsole(string configPath, params string[] args)
        {
            // A separate domain is needed because the configuration file is fixed per application
            // domain. Unloading the domain also discards the console's static state.
            var domain = AppDomain.CreateDomain("sender", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = configPath });
            try
            {
                domain.SetData("args", args);
                // DoCallBack needs a static method. The arguments and the output cross the domain
                // boundary through SetData and GetData.
                domain.DoCallBack(RunMain);
                return (string)domain.GetData("output");
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private static void RunMain()
        {
            var output = new StringWriter();
            System.Console.SetOut(output);
            // EntryPoint is the console's Main, and the args array is passed as its single
            // parameter.
            typeof(SenderHost).Assembly.EntryPoint.Invoke(null, new[] { AppDomain.CurrentDomain.GetData("args") });
            AppDomain.CurrentDomain.SetData("output", output.ToString());
        }
    }
}
