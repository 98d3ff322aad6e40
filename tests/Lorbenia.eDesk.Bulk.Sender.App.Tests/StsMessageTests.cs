using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Lorbenia.eDesk.Bulk.Sender.Console.Model;
using Xunit;

namespace Lorbenia.eDesk.Bulk.Sender.App.Tests
{
    /// <summary>
    /// The periodic send reads each file as a gov.sk MessageContainer; the form's POSP code and version
    /// come from the form's namespace, or from the Description of a signed form.
    /// </summary>
    public sealed class StsMessageTests : IDisposable
    {
        /// <summary>
        /// The form's namespace ends in App.GeneralAgenda/1.9. The unsigned rows expect exactly
        /// these two parts back as PospId and PospVersion.
        /// </summary>
        private const string Form = "<GeneralAgenda xmlns='http://schemas.gov.sk/form/App.GeneralAgenda/1.9'><subject>s</subject></GeneralAgenda>";

        /// <summary>
        /// Each test instance gets its own file name, so tests never share a file; Dispose deletes
        /// it.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sts");

        public void Dispose() => File.Delete(file);

        /// <summary>
        /// Only the signed row expects 2730 and 20. Those come from Description='2730/20', not from
        /// the form's namespace.
        /// </summary>
        [Theory]
        [InlineData("XML", "application/x-eform-xml", "false", "App.GeneralAgenda", "1.9")]
        [InlineData("Base64", "application/x-xades_beldebex", "false", "App.GeneralAgenda", "1.9")]
        [InlineData("Base64", "application/vnd.etsi.asic-e+zip", "true", "2730", "20")]
        public void FormCodeVersionAndChannelsAreRead(string encoding, string mimeType, string signed, string pospId, string pospVersion)
        {
            // The same form in three shapes: plain XML, Base64 of the XML, and an ASiC-E container
            // whose data file wraps the form in an XMLDataContainer.
            string content = encoding == "XML" ? Form
                : signed == "false" ? Convert.ToBase64String(Encoding.UTF8.GetBytes(Form))
                : Asic("<XMLDataContainer xmlns='http://data.gov.sk/def/container/xmldatacontainer+xml/1.1'><XMLData>" + Form + "</XMLData></XMLDataContainer>");
            var messageId = Guid.NewGuid();
            File.WriteAllText(file, "<MessageContainer xmlns='http://schemas.gov.sk/core/MessageContainer/1.0'>"
                + $"<MessageId>{messageId}</MessageId><SenderId>ico://sk/11111111</SenderId><RecipientId>ico://sk/22222222</RecipientId>"
                + $"<Object Class='FORM' IsSigned='{signed}' Description='2730/20' MimeType='{mimeType}' Encoding='{encoding}'>{content}</Object></MessageContainer>");

            var message = new StsMessage(new FileInfo(file));

            Assert.Equal((pospId, pospVersion, messageId), (message.PospId, message.PospVersion, message.MessageId));
            Assert.Equal("ico://sk/22222222", message.ChannelInfo.Single().ChannelInfoURI);
            Assert.Equal("ico://sk/11111111", message.ChannelInfoReply.Single().ChannelInfoURI);
            // The body carries the whole MessageContainer as its single element.
            Assert.Equal("MessageContainer", message.SKMessageBody.Any.Single().LocalName);
        }

        [Fact]
        public void FileWithoutFormIsRefused()
        {
            File.WriteAllText(file, "<MessageContainer xmlns='http://schemas.gov.sk/core/MessageContainer/1.0'><MessageId>x</MessageId></MessageContainer>");

            // With no Object element, the constructor throws a plain Exception with this message.
            Assert.Equal("Chyba pri dekodovani hlavneho objektu - nespravny alebo nepodporovany format",
                Assert.Throws<Exception>(() => new StsMessage(new FileInfo(file))).Message);
        }

        private static string Asic(string dataXml)
        {
            var bytes = new MemoryStream();
            using (var zip = new ZipArchive(bytes, ZipArchiveMode.Create))
            {
                // The mimetype entry is written first and stored uncompressed, which is the layout
                // ASiC containers use.
                using (var writer = new StreamWriter(zip.CreateEntry("mimetype", CompressionLevel.NoCompression).Open()))
                    writer.Write("application/vnd.etsi.asic-e+zip");
                using (var writer = new StreamWriter(zip.CreateEntry("form.xml").Open()))
                    writer.Write(dataXml);
            }
            return Convert.ToBase64String(bytes.ToArray());
        }
    }
}
