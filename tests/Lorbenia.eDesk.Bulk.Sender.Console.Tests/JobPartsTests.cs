using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using Lorbenia.eDesk.Bulk.Sender.Console.G2GServiceReference;
using Lorbenia.eDesk.Bulk.Sender.Console.Model;
using Lorbenia.eDesk.Bulk.Sender.Core.DataModel;
using Lorbenia.eDesk.Bulk.Sender.Core.Helpers;
using Lorbenia.eDesk.Bulk.Sender.Core.ViewModel;
using Lorbenia.eDesk.Bulk.Sender.Resources;
using Xunit;

namespace Lorbenia.eDesk.Bulk.Sender.Console.Tests
{
    /// <summary>
    /// What the sending run rests on and can do without a licence: the configuration file, reading
    /// the .sts messages, the after-send rules and the error mail.
    /// </summary>
    public sealed class JobPartsTests : IDisposable
    {
        /// <summary>
        /// The folder is unique per test instance, and Dispose deletes it with everything in it.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "edesk-parts-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose() => Directory.Delete(folder, true);

        [Fact]
        public void ConfigurationIsSavedWithEncryptedPasswordsAndLoadedBack()
        {
            // This is the program's real configuration path. Any earlier file is removed, so
            // LoadConfiguration starts from nothing and returns null.
            string file = Path.Combine(ConfigurationManager.AppSettings["ConfigurationFolder"], ConfigurationManager.AppSettings["ConfigurationFile"]);
            if (File.Exists(file))
                File.Delete(file);
            Assert.Null(ConfigurationHelper.LoadConfiguration());

            ConfigurationHelper.SaveConfiguration(new ConfigurationItemModel
            {
                FilesToSendFolder = folder, OwnVPNPassword = "vpn-secret", SMTPPassword = "smtp-secret", SMTPPort = 2525, Tls = false,
                AfterSendAction = AfterSendActionEnum.MoveFileToFolder, SelectedMessageTypeId = (int)MessageTypeEnum.Other, Other = "Custom"
            });
            string saved = File.ReadAllText(file);
            ConfigurationItemModel loaded = ConfigurationHelper.LoadConfiguration();
            File.Delete(file);

            // Neither password appears as plain text in the saved file.
            Assert.DoesNotContain("secret", saved);
            // MoveFileToFolder is written as MoveFileToAnotherFolder and read back as
            // MoveToFolder. The asserts treat all three names as one enum value.
            Assert.Contains("<AfterSendAction>MoveFileToAnotherFolder</AfterSendAction>", saved);
            // 3 is the id expected for MessageTypeEnum.Other.
            Assert.Equal((folder, "vpn-secret", "smtp-secret", 2525, false, AfterSendActionEnum.MoveToFolder, 3, "Custom"),
                (loaded.FilesToSendFolder, loaded.OwnVPNPassword, loaded.SMTPPassword, loaded.SMTPPort.Value, loaded.Tls, loaded.AfterSendAction, loaded.SelectedMessageTypeId, loaded.Other));
        }

        /// <summary>
        /// The rows cover the payload kinds. A Base64 form gives its namespace codes 2730 and 20.
        /// The bulk common envelope splits dmEncryptAlg into name and version. The signed container
        /// gives the data file's namespace codes. The data container gives empty codes.
        /// </summary>
        [Theory]
        [InlineData("plain payload", "Base64", "ZGF0YQ==", "2730", "20")]
        [InlineData("bulk common envelope", "edesk.bulk.common/1.0", "", "edesk.bulk.common", "1.0")]
        [InlineData("signed container", "Base64", "a29kT3BlcmFjZQ==", "110", "3")]
        [InlineData("signed data container", "Base64", "aXNkcy5kb2tEbWVudA", "", "")]
        public void StsMessageGivesTheCodesCorrelationAndChannels(string kind, string encryptAlg, string objectData, string senderCode, string receiverCode)
        {
            string content = kind == "plain payload" ? StsFiles.Base64("<tms xmlns='http://forms.example/2730/20'><a/></tms>")
                : kind == "bulk common envelope" ? "<Dokument><a/></Dokument>"
                : kind == "signed container" ? StsFiles.Asic("<tms xmlns='http://forms.example/110/3'><a/></tms>")
                : StsFiles.Asic("<XMLDataContainer xmlns='http://data.gov.sk/def/container/xmldatacontainer+xml/1.1'><XMLData/></XMLDataContainer>");
            string file = Path.Combine(folder, "message.sts");
            File.WriteAllText(file, StsFiles.Message(encryptAlg, objectData, content));

            var sts = new StsMessage(new FileInfo(file));

            // The correlation id is read from dmEscrowTime.
            Assert.Equal((senderCode, receiverCode, StsFiles.CorrelationId), (sts.GetSenderCode(), sts.GetReceiverCode(), sts.GetCorrelationId()));
            // Source channels come from telesluzbaId and target channels from
            // telesluzbaVysledekId.
            Assert.Contains("<ChannelInfoURI>urn:channel:in</ChannelInfoURI>", Serializer.SerializeObject(new SKTalkMessageHeaderMessageInfo { ChannelInfo = sts.GetSourceChannels() }));
            Assert.Equal("urn:channel:out", sts.GetTargetChannels().Single().ChannelInfoURI);
            // The body carries the whole Zprava element.
            Assert.Equal("Zprava", sts.BuildMessageBody().Any.Single().LocalName);
        }

        [Fact]
        public void StsMessageWithoutOpElementIsRefused()
        {
            string file = Path.Combine(folder, "message.sts");
            File.WriteAllText(file, "<Zprava xmlns='http://isds.czechpoint.cz/v20'><dmEscrowTime>x</dmEscrowTime></Zprava>");

            // With no OP element, the constructor throws this message.
            Assert.Equal("V datove zprave se nepodarilo rozpoznat xdcData", Assert.Throws<Exception>(() => new StsMessage(new FileInfo(file))).Message);
        }

        /// <summary>
        /// A folder is required only for moving. It must be filled in, must exist and must differ
        /// from the files-to-send folder. With DeleteFile, an empty folder passes.
        /// </summary>
        [Theory]
        [InlineData(AfterSendActionEnum.MoveFileToAnotherFolder, "out", null)]
        [InlineData(AfterSendActionEnum.MoveFileToAnotherFolder, "in", nameof(WindowResources.Validation_Error_MoveFolderSamePath))]
        [InlineData(AfterSendActionEnum.MoveFileToAnotherFolder, "missing", nameof(WindowResources.Validation_Error_FolderDoesNotExists))]
        [InlineData(AfterSendActionEnum.MoveFileToAnotherFolder, "", nameof(WindowResources.Validation_Error_MandatoryField))]
        [InlineData(AfterSendActionEnum.DeleteFile, "", null)]
        public void AfterSendFolderIsCheckedOnlyForMoving(AfterSendActionEnum action, string afterSendFolder, string error)
        {
            Directory.CreateDirectory(Path.Combine(folder, "in"));
            Directory.CreateDirectory(Path.Combine(folder, "out"));
            var item = new ConfigurationItemViewModel { FilesToSendFolder = Path.Combine(folder, "in"), AfterSendAction = action };

            // Validate takes parallel lists: property names and their new values, matched by
            // position.
            item.Validate(new List<string> { nameof(item.AfterSendFolder) }, new List<object> { afterSendFolder == "" ? "" : Path.Combine(folder, afterSendFolder) });

            // The expected text is looked up by resource property name, so the test follows
            // whatever language the resources hold.
            Assert.Equal(error == null ? null : typeof(WindowResources).GetProperty(error).GetValue(null),
                item.GetErrors(nameof(item.AfterSendFolder))?.Cast<string>().Single());
            Assert.Equal(error != null, item.HasErrors);
        }

        [Fact]
        public void ErrorMailGoesToTheSmtpServerOnlyWhenTheSettingsAreComplete()
        {
            using (var smtp = new SmtpListener())
            {
                var configuration = new ConfigurationItemModel { SMTPServerName = "127.0.0.1", SMTPPort = smtp.Port, SMTPEmailSender = "sender@example.test", Tls = false };
                // No receiver is set, so this call must send nothing. The final one-second wait
                // confirms that only one mail arrived.
                new EmailSender(configuration).TrySendEmail("no receiver", "-");
                configuration.SMTPEmailReceiver = "admin@example.test";
                new EmailSender(configuration).TrySendEmail(Strings.SubjectMessage_UploadError + "20240102030405", Strings.BodyMessage_UploadErrorPlease + folder);

                // The wait allows up to 30 seconds for a send that may complete after TrySendEmail
                // returns.
                string mail = smtp.NextMail(TimeSpan.FromSeconds(30));
                Assert.NotNull(mail);
                Assert.Contains("RCPT TO:<admin@example.test>", mail);
                Assert.Contains("Subject: " + Strings.SubjectMessage_UploadError + "20240102030405", mail);
                Assert.Null(smtp.NextMail(TimeSpan.FromSeconds(1)));
            }
        }

        [Fact]
        public void ConsoleErrorMailHasLeftWhenTheSendReturns()
        {
            using (var smtp = new SmtpListener())
            {
                // WaitForSending is static and stays set for later tests in the same process. With
                // it set, TrySendEmail returns only after delivery, so Count is read without
                // waiting.
                EmailSender.WaitForSending = true; // as the console's Main sets it; its Main then ends
                new EmailSender(new ConfigurationItemModel { SMTPServerName = "127.0.0.1", SMTPPort = smtp.Port, SMTPEmailSender = "sender@example.test", SMTPEmailReceiver = "admin@example.test", Tls = false })
                    .TrySendEmail(Strings.SubjectMessage_UploadError, Strings.BodyMessage_UploadErrorPlease + folder);
                Assert.Equal(1, smtp.Count);
            }
        }
    }
}
