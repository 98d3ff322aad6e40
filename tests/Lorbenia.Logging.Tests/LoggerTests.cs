using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Xml;
using Lorbenia.Logging;
using Lorbenia.Logging.Writers;
using Xunit;

namespace LoggingTests
{
    public class LoggerTests
    {
        // App.config sends both logs through SimpleFileWriter into this folder (relative to the
        // test output folder, the testhost's working folder).
        private static readonly string LogRoot = Path.GetFullPath("logs");

        /// <summary>
        /// The entry's Code and Categories are expected to come from this test method and its
        /// attribute.
        /// </summary>
        [Fact]
        [LogEntryCategory(Name = "job")]
        public void TraceAndBusinessEntriesLandInTheirFiles()
        {
            // Old logs are deleted first so ReadLog finds exactly one file per pattern; Single()
            // fails on leftovers.
            if (Directory.Exists(LogRoot)) Directory.Delete(LogRoot, true);

            var trace = Logger.NewLogEntry();
            trace.Message = "trace message";
            // The value is marked for anonymization: the trace file must show the anonymized
            // marker and never the value itself.
            trace.Data.Add(new DataItem("iban", "SK3112000000198742637541", true));
            Logger.TraceLog.Write(trace);

            var business = Logger.NewLogEntry();
            business.Message = "business message";
            Logger.BusinessLog.Write(business);

            // The _T and _B suffixes keep the two logs apart, so the trace file must not hold the
            // business entry.
            var traceText = ReadLog("*_T.logfrag");
            Assert.Contains("<Id>" + trace.Id + "</Id>", traceText);
            Assert.Contains("<Message>trace message</Message>", traceText);
            Assert.Contains("<Code>LoggingTests.LoggerTests.TraceAndBusinessEntriesLandInTheirFiles</Code>", traceText);
            Assert.Contains("<Categories><Item>job</Item></Categories>", traceText);
            Assert.Contains("<Application>LoggingTests</Application>", traceText);
            Assert.Contains("* anonymized data (", traceText);
            Assert.DoesNotContain("SK3112000000198742637541", traceText);
            Assert.DoesNotContain("business message", traceText);

            var businessText = ReadLog("*_B.logfrag");
            Assert.Contains("<Id>" + business.Id + "</Id>", businessText);
            Assert.Contains("<Message>business message</Message>", businessText);
        }

        [Fact]
        public void SerializedEntryHasNoByteOrderMarkAndReadsBackPastStrayItems()
        {
            var entry = Logger.NewLogEntry();
            entry.Message = "m";
            var bytes = Serializer.Instance.GetBytes(entry);
            // The first byte is '<', so no byte order mark precedes the XML.
            Assert.Equal((byte)'<', bytes[0]);

            // A stray Item directly under LogEntry and a stray Name inside Data must be skipped,
            // not read as data.
            var xml = "<LogEntry><Id>1</Id><Item>x</Item><Data><Item><Name>n</Name><Data>v</Data></Item><Name>stray</Name></Data><Message>m</Message></LogEntry>";
            // Reading runs on another task with a five-second limit, so a reader that loops on the
            // stray elements fails the test instead of hanging it.
            var read = Task.Run(() => new CustomXmlSerializer().Deserialize(XmlReader.Create(new StringReader(xml))));
            Assert.True(read.Wait(5000));
            Assert.Equal("m", read.Result.Message);
            Assert.Equal("v", read.Result.Data.Single().Data);
        }

        [Fact]
        public void WcfWriterContractOpensAChannel()
        {
            // Nothing listens on port 1. Creating a channel does not connect, so this only checks
            // that the contract can be built.
            using (var factory = new ChannelFactory<IWcfLogWriter>(new BasicHttpBinding(), "http://127.0.0.1:1/log"))
                Assert.NotNull(factory.CreateChannel());
        }

        private static string ReadLog(string pattern)
        {
            var file = Directory.GetFiles(LogRoot, pattern, SearchOption.AllDirectories).Single();
            // The writer may still hold the file open, so it is read with sharing that allows
            // writing and deleting.
            using (var reader = new StreamReader(File.Open(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// {0} picks the section class. An empty sectionType leaves out the declarations
        /// altogether.
        /// </summary>
        private const string Declarations =
            "<sectionGroup name='logging' type='Lorbenia.Logging.Configuration.LoggingSectionGroup, Lorbenia.Logging'>" +
            "<section name='traceLog' type='Lorbenia.Logging.Configuration.{0}LoggingSection, Lorbenia.Logging' /></sectionGroup>";

        /// <summary>
        /// The cases cover a missing section group, an unknown writer type and a missing connection
        /// string.
        /// </summary>
        [Theory]
        [InlineData("", "", "Configuration section of type Lorbenia.Logging.Configuration.LoggingSectionGroup was not found")]
        [InlineData("SimpleFileWriter", "<traceLog type='No.Such.Writer' path='logs' />",
            "Unable to resolve writer type (No.Such.Writer) defined in configuration section 'traceLog'")]
        [InlineData("SimpleDbWriter", "<traceLog connectionString='missing' />", "Connection string 'missing' not found")]
        public void BadConfigurationIsRefused(string sectionType, string section, string expected)
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var configFile = Path.Combine(folder, "app.config");
            File.WriteAllText(configFile, "<configuration><configSections>"
                + (sectionType.Length > 0 ? string.Format(Declarations, sectionType) : "")
                + "</configSections>" + (section.Length > 0 ? "<logging>" + section + "</logging>" : "") + "</configuration>");

            // Logger reads the config of its application domain once, so each case gets its own domain.
            var domain = AppDomain.CreateDomain(folder, null, new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.SetupInformation.ApplicationBase,
                ConfigurationFile = configFile
            });
            try
            {
                // The outcome comes back only as a string through the domain's data, so no
                // exception object crosses the domain boundary.
                domain.DoCallBack(GetTraceLog);
                var error = (string)domain.GetData("error");
                Assert.StartsWith("ConfigurationException: Invalid logging configuration. ", error);
                Assert.Contains(expected, error);
            }
            finally
            {
                AppDomain.Unload(domain);
                // The domain is unloaded before the folder holding its configuration file is
                // deleted.
                Directory.Delete(folder, true);
            }
        }

        private static void GetTraceLog()
        {
            try
            {
                // On success the text starts with "none: ", so the StartsWith assertion fails and
                // shows what came back.
                AppDomain.CurrentDomain.SetData("error", "none: " + Logger.TraceLog);
            }
            catch (Exception e)
            {
                // The innermost exception is reported, so wrappers around the configuration error
                // do not hide its type and message.
                var cause = e.GetBaseException();
                AppDomain.CurrentDomain.SetData("error", cause.GetType().Name + ": " + cause.Message);
            }
        }
    }
}
