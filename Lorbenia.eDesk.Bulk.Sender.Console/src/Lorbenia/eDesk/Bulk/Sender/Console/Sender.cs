/*
 * Sends every .sts file found under an input folder to a G2G web service, one SOAP call per file.
 * The constructor fixes the input path and checks the configuration before anything else runs.
 * SendMessages then opens a VPN and runs a PowerShell step. Next it picks a certificate, gets a
 * security token from it, and turns each file into an SKTalkMessage sent over a channel that
 * carries that token. Each file that sends is moved or deleted. Any failure sets a flag that
 * triggers one alert email per run, and the finally block disconnects the VPN whatever happened.
 */
using Lorbenia.eDesk.Bulk.Sender.Console.Extensions;
using Lorbenia.eDesk.Bulk.Sender.Console.G2GServiceReference;
using Lorbenia.eDesk.Bulk.Sender.Console.Model;
using Lorbenia.eDesk.Bulk.Sender.Core.DataModel;
using Lorbenia.eDesk.Bulk.Sender.Core.Helpers;
using Lorbenia.eDesk.Bulk.Sender.Core.License;
using Lorbenia.eDesk.Bulk.Sender.Resources;
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using log4net;
using System.Collections.Generic;

namespace Lorbenia.eDesk.Bulk.Sender.Console
{
    /// <summary>
    /// Main application object.
    /// </summary>
    public sealed class Sender
    {
        private readonly DateTime _executionDate;
        /// <summary>
        /// Shared configuration: SendMessages writes LastRun to it and saves it, and the alert
        /// email subject reads that value back.
        /// </summary>
        private ConfigurationItemModel _configuration;
        /// <summary>
        /// Taken from the certificate's serial number once per run and reused for every per-file
        /// channel.
        /// </summary>
        private System.IdentityModel.Tokens.SecurityToken _token;
        /// <summary>
        /// Either the first command-line argument or, without one, the configured
        /// FilesToSendFolder.
        /// </summary>
        private readonly string inputPath;
        private readonly EmailSender emailSender;
        /// <summary>
        /// Passed to both VPN connect and disconnect, and also hides the PowerShell window when
        /// true.
        /// </summary>
        private readonly bool setVpnSilentMode;

        private static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public Sender(ConfigurationItemModel configuration, string[] args, bool setVpnSilentMode = true)
        {
            _executionDate = DateTime.Now;
            _configuration = configuration;
            emailSender = new EmailSender(configuration);
            this.setVpnSilentMode = setVpnSilentMode;

            // args must not be null; only args[0] is used, and any further arguments are ignored.
            if (args.Length > 0)
            {
                inputPath = args[0];
            }
            else
            {
                inputPath = _configuration.FilesToSendFolder;
            }

            // Each failed check ends the process with Environment.Exit(0), so a Sender that is
            // returned has passed all three checks.
            ValidateConfiguration();
        }

        public void SendMessages()
        {
            try
            {
                if (_configuration.UseOwnVPN)
                {
                    _log.Info(Strings.InfoMessage_EstablishingVPNConnection + _configuration.OwnVPNName);

                    VpnManager.Manager.Connect(_configuration.OwnVPNName, _configuration.OwnVPNUserName, _configuration.OwnVPNPassword, setVpnSilentMode);
                }
                else
                {
                    _log.Info(Strings.InfoMessage_EstablishingDefaultVPNConnection);

                    VpnManager.Manager.Connect(Strings.DefaultVpnConnectionName, "VPN_USER_PLACEHOLDER", "VPN_PASSWORD_PLACEHOLDER", setVpnSilentMode);
                }

                // The script runs only when the VPN is up. A non-zero exit code throws, and the
                // outer catch logs it, so no files are sent in that run.
                if (VpnManager.Manager.IsConnected)
                {
                    _log.Debug(Strings.DebugMessage_ExecutingScript);
                    string scriptArguments = Strings.RunScript3Parameters;
                    var processStartInfo = new ProcessStartInfo("PowerShell")
                    {
                        Arguments = scriptArguments
                    };

                    if (setVpnSilentMode)
                    {
                        // CreateNoWindow is honoured only when UseShellExecute is false, so both
                        // are set together.
                        processStartInfo.CreateNoWindow = true;
                        processStartInfo.UseShellExecute = false;
                    }

                    var process = Process.Start(processStartInfo);

                    // Process.Start can return null. In that case the script's exit code is not
                    // checked and sending goes on.
                    if (process != null)
                    {
                        process.WaitForExit();

                        if (process.ExitCode != 0)
                        {
                            throw new Exception(Strings.ErrorMessage_ExecutingScript3Parameters);
                        }
                    }

                }

                X509Certificate2 si = null;
                bool createdTemaryCert = false;
                // An empty serial number means the certificate is loaded from CertificateIdPath.
                // Otherwise the machine store is searched by serial number.
                if (string.IsNullOrEmpty(_configuration.CertificateSerialNumber))
                {
                    _log.DebugFormat(Strings.DebugMessage_ImportingCertificateFromFile, _configuration.CertificateIdPath);
                    si = CertificateHelper.ImportCertificate(_configuration.CertificateIdPath,string.Empty, out createdTemaryCert);

                }
                else
                {
                    _log.DebugFormat(Strings.DebugMessage_GettingCertificateFromMachineStore, _configuration.CertificateSerialNumber);
                    si = CertificateHelper.FindCertificateBySerialNumber(_configuration.CertificateSerialNumber);
                }

                // A missing certificate and an expired one are treated the same. The
                // LicenceException is caught below and returns without a second log entry, and the
                // finally block still disconnects.
                if (si == null || si.NotAfter <= DateTime.Now)
                {
                    if (createdTemaryCert)
                    {
                        _log.Warn(Strings.WarnMesasge_CreatedTmpCertNoCert);
                    }
                    _log.Warn(ConsoleResources.WarnMesasge_CertificateExpired);
                    throw new LicenceException(ConsoleResources.WarnMesasge_CertificateExpired);
                }

                _log.DebugFormat(Strings.DebugMessage_SelectedMessageTypeId, _configuration.SelectedMessageTypeId);

                // Only a warning; the run continues even when the id is not a defined
                // MessageTypeEnum value.
                if (!Enum.IsDefined(typeof(MessageTypeEnum),_configuration.SelectedMessageTypeId))
                {
                    _log.Warn(ConsoleResources.WarnMessage_MessageHandlingNotSet);
                }

                _log.DebugFormat(Strings.DebugMessage_SelectedMessageTypeString, Enum.GetName(typeof(MessageTypeEnum), _configuration.SelectedMessageTypeId));

                _log.DebugFormat(Strings.DebugMesaage_GettingTokenBasedOnCertificate, si.SerialNumber);
                _token = TokenHelper.GetToken(si.SerialNumber);
                // Files come from all subdirectories, oldest LastWriteTime first, so older files
                // are sent before newer ones.
                var filesToSend = GetFilesToSend(inputPath);

                _log.DebugFormat(Strings.DebugMesaage_PathAndFilesToSend, inputPath, filesToSend.Count());

                // Stamped and saved before any file is sent, so LastRun is set even if every send
                // then fails. The email below relies on LastRun.Value being non-null.
                _configuration.LastRun = DateTime.Now;

                ConfigurationHelper.SaveConfiguration(_configuration);

                // Collects failures across all files instead of stopping at the first one.
                bool sendingError = false;

                foreach (FileInfo fileToSend in filesToSend)
                {
                    Guid xcga;
                    // The text before the first dot is tried as a GUID. For "{guid}.sts" it
                    // parses; for "report.v2.sts" the text "report" fails to parse, so
                    // CorrelationID falls back to sts.GetCorrelationId().
                    bool xcgaParsed = Guid.TryParse(fileToSend.Name.Split('.')[0], out xcga);
                    StsMessage sts;
                    try
                    {
                        _log.DebugFormat(Strings.DebugMessage_ReadingFile, fileToSend.FullName);
                        // A file that cannot be parsed is logged, flagged and skipped, and it
                        // stays in place.
                        sts = new StsMessage(fileToSend);
                    }
                    catch (Exception exc)
                    {
                        _log.Warn(Strings.WarnMessage_ErrorParsingFile + fileToSend.FullName + Strings.WarnMessage_ErrorParsingFileReviewLogs, exc);
                        sendingError = true;

                        continue;
                    }

                    // MessageID always comes from the file content, even when CorrelationID comes
                    // from the file name. new Guid() makes ReferenceID all zeros.
                    var message = new SKTalkMessage()
                    {
                        EnvelopeVersion = Strings.EnvelopeVersion,
                        Header = new SKTalkMessageHeader()
                        {
                            MessageInfo = new SKTalkMessageHeaderMessageInfo()
                            {
                                Class = GetMessageClassString(),
                                CorrelationID = xcgaParsed ? xcga : sts.GetCorrelationId(),
                                PospVersion = sts.GetReceiverCode(),
                                PospID = sts.GetSenderCode(),
                                MessageID = sts.GetCorrelationId(),
                                ChannelInfo = sts.GetSourceChannels(),
                                ChannelInfoReply = sts.GetTargetChannels(),
                                ReferenceID = new Guid(),
                                BusinessID = string.Empty
                            }
                        },
                        Body = sts.BuildMessageBody()
                    };

                    // This value is passed to CreateChannel. A new channel is built for each file
                    // and closed in the finally below.
                    var endpointAddress = ConfigurationManager.AppSettings["G2GComponentWrapperService"];

                    var client = CreateChannel<IService>(endpointAddress, _token);

                    try
                    {

                        Serializer.SerializeObject(message);

                        // Requests are saved unless the setting is exactly "false", so a missing
                        // key means they are saved.
                        if (ConfigurationManager.AppSettings["EnableLogs"] != "false")
                        {
                            MessageHelper.SaveRequest(message, message.GetType());
                        }

                        var result = client.Receive(message);

                        // Only 0 counts as success. Any other status is logged with its value and
                        // flagged, and the file is left where it is.
                        if (result == 0)
                        {
                            _log.Info(Strings.InfoMessage_FileUploadedSuccessfully + fileToSend.FullName + Strings.InfoMessage_FileUploadedSuccessfullyMoveOrDeleting);

                            if (_configuration.AfterSendAction == AfterSendActionEnum.MoveFileToFolder)
                            {
                                // A move is done as a copy with overwrite followed by a delete, so
                                // a file of the same name in AfterSendFolder is replaced. Any
                                // other AfterSendAction leaves the sent file in place.
                                File.Copy(fileToSend.FullName, Path.Combine(_configuration.AfterSendFolder, fileToSend.Name), true);
                                File.Delete(fileToSend.FullName);
                            }
                            else if (_configuration.AfterSendAction == AfterSendActionEnum.DeleteFile)
                            {
                                File.Delete(fileToSend.FullName);
                            }
                        }
                        else
                        {
                            _log.Warn(String.Format(Strings.WarnMessage_FileUploadedWithStatusCode, fileToSend.FullName, result));
                            sendingError = true;
                        }
                    }
                    catch (Exception exc)
                    {
                        // Exceptions from sending are logged and set sendingError, so they
                        // trigger the alert email.
                        _log.Error(exc);
                        sendingError = true;
                    }
                    finally
                    {
                        // Close on a faulted channel throws, so a faulted channel is aborted
                        // instead.
                        if (((ICommunicationObject)client).State == CommunicationState.Faulted)
                            ((ICommunicationObject)client).Abort();
                        else
                            ((ICommunicationObject)client).Close();
                    }
                }

                if (sendingError)
                {
                    // At most one email per run, however many files failed.
                    emailSender.TrySendEmail(Strings.SubjectMessage_UploadError + _configuration.LastRun.Value.ToString(Strings.MessageShortDateTimeFormat), Strings.BodyMessage_UploadErrorPlease + _configuration.LogsFolder);
                }
            } catch(LicenceException)
            {
                return;
            }
            catch (Exception exc)
            {
                _log.Error(exc);
            }
            finally
            {
                // Runs after success, after a certificate failure and after any other exception.
                if (VpnManager.Manager.IsConnected)
                {
                    _log.Debug(Strings.DebugMessage_TerminatingVPNConnection + (_configuration.UseOwnVPN ? _configuration.OwnVPNName : Strings.DefaultVpnConnectionName));

                    VpnManager.Manager.Disconnect(setVpnSilentMode);

                }
            }
        }

        /// <summary>
        /// The certificate file must exist even when a serial number is configured. The input
        /// folder check reads FilesToSendFolder even when a path was given on the command line.
        /// </summary>
        private void ValidateConfiguration()
        {
            if (!File.Exists(_configuration.CertificateIdPath))
            {
                System.Console.WriteLine(ConsoleResources.ErrorMessage_CertificateNotFound);

                _log.Error(ConsoleResources.ErrorMessage_CertificateNotFound);

                Environment.Exit(0);
            }

            if (string.IsNullOrWhiteSpace(_configuration.FilesToSendFolder))
            {
                System.Console.WriteLine(ConsoleResources.ErrorMessage_InputPathNotFound);
                _log.Error(ConsoleResources.ErrorMessage_InputPathNotFound);
                Environment.Exit(0);
            }

            if (!Enum.IsDefined(typeof(MessageTypeEnum), _configuration.SelectedMessageTypeId))
            {
                System.Console.WriteLine(ConsoleResources.ErrorMessage_MessageTypeNotFound);
                _log.Error(ConsoleResources.ErrorMessage_MessageTypeNotFound);
                Environment.Exit(0);
            }
        }

        private IEnumerable<FileInfo> GetFilesToSend(string path)
        {
            // Directory.GetFiles fills an array once, so the Count() in the log and the later
            // foreach do not search the disk twice. A missing folder throws, and the outer catch
            // logs it.
            return Directory.GetFiles(path, "*.sts", SearchOption.AllDirectories).Select(x => new FileInfo(x)).OrderBy(y => y.LastWriteTime);
        }

        private TChannel CreateChannel<TChannel>(string uri, System.IdentityModel.Tokens.SecurityToken s) where TChannel : class
        {
            // ChannelFactory<T>(string) reads its argument as the name of an endpoint
            // configuration, so the app setting must name an endpoint defined in the config file.
            var cf = new ChannelFactory<TChannel>(uri);
            // The issued token is attached to the channel, so calls on it are authenticated with
            // the certificate-based token.
            return cf.CreateChannelWithIssuedToken(s);
        }

        private string GetMessageClassString()
        {
            // For MessageTypeEnum.Other the free-text value _configuration.Other is sent as the
            // class. Any other id sends its enum member name.
            if (Enum.GetName(typeof(MessageTypeEnum), _configuration.SelectedMessageTypeId) == Enum.GetName(typeof(MessageTypeEnum), MessageTypeEnum.Other))
            {
                return _configuration.Other;
            }
            else
            {
                return Enum.GetName(typeof(MessageTypeEnum), _configuration.SelectedMessageTypeId);
            }
        }
    }
}
