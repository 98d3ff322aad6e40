/*
 * Holds the sender's saved settings as a flat object that ConfigurationHelper serializes to XML,
 * plus small Id/Name pairs and a version record. FromViewModel and ToViewModel copy every setting
 * between this model and ConfigurationItemViewModel one property at a time. The view model is what
 * the window edits and what ConfigurationValidators check, and the model is what gets written to
 * and read from disk. Passwords pass through both methods unchanged, because encryption is applied
 * only later, in ConfigurationHelper.
 */
using System;
using Lorbenia.eDesk.Bulk.Sender.Core.ViewModel;

namespace Lorbenia.eDesk.Bulk.Sender.Core.DataModel {
    public class ConfigurationItemModel {
        public string FilesToSendFolder
        {
            get;
            set;
        }
        public string LogsFolder
        {
            get;
            set;
        }
        public string Other
        {
            get;
            set;
        }
        public int SelectedMessageTypeId
        {
            get;
            set;
        }
        public string CertificateIdPath
        {
            get;
            set;
        }
        public DateTime CertificateValidityStart
        {
            get;
            set;
        }
        public DateTime CertificateValidityEnd
        {
            get;
            set;
        }
        public string CertificateSerialNumber
        {
            get;
            set;
        }
        public int SelectedSendingFrequencyTypeId
        {
            get;
            set;
        }
        public int SendingFrequencyCount
        {
            get;
            set;
        }
        public bool UseOwnVPN
        {
            get;
            set;
        }
        public string OwnVPNName
        {
            get;
            set;
        }
        public string OwnVPNUserName
        {
            get;
            set;
        }
        /// <summary>
        /// Holds plain text while in memory; ConfigurationHelper.EncryptPasswords replaces it with
        /// Base64 DPAPI output just before saving, and DecryptPasswords restores the plain text
        /// after loading.
        /// </summary>
        public string OwnVPNPassword
        {
            get;
            set;
        }
        public string SMTPServerName
        {
            get;
            set;
        }
        /// <summary>
        /// Nullable so an unset port can be told apart from a set one; EmailSender turns null into
        /// 25, while a stored 0 stays 0 and makes EmailSender.CanSend false.
        /// </summary>
        public int? SMTPPort
        {
            get;
            set;
        }
        /// <summary>
        /// Same encrypt-on-save and decrypt-on-load handling as OwnVPNPassword; when non-empty,
        /// EmailSender uses it with SMTPEmailSender as the login.
        /// </summary>
        public string SMTPPassword
        {
            get;
            set;
        }
        public string SMTPEmailSender
        {
            get;
            set;
        }
        public string SMTPEmailReceiver
        {
            get;
            set;
        }
        /// <summary>
        /// The initializer runs on every construction, including the parameterless construction
        /// XmlSerializer performs, so XML without a Tls element still loads with Tls true.
        /// </summary>
        public bool Tls
        {
            get;
            set;
        } = true;

        /// <summary>
        /// AfterSendFolder is only validated when this is MoveFileToAnotherFolder; for other
        /// actions any folder text is kept as is.
        /// </summary>
        public AfterSendActionEnum AfterSendAction
        {
            get;
            set;
        }
        public string AfterSendFolder
        {
            get;
            set;
        }
        public DateTime? LastRun
        {
            get;
            set;
        }

        /// <summary>
        /// Reads CertificateValidityStart and CertificateValidityEnd through .Value, so both must
        /// be set on the view model before conversion, otherwise this throws; every other property
        /// is copied without checks.
        /// </summary>
        public static ConfigurationItemModel FromViewModel(ConfigurationItemViewModel vm) {
            return new ConfigurationItemModel {
                FilesToSendFolder = vm.FilesToSendFolder,
                LogsFolder = vm.LogsFolder,
                Other = vm.Other,
                CertificateIdPath = vm.CertificateIdPath,
                CertificateValidityStart = vm.CertificateValidityStart.Value,
                CertificateValidityEnd = vm.CertificateValidityEnd.Value,
                UseOwnVPN = vm.UseOwnVpn,
                OwnVPNName = vm.OwnVpnName,
                OwnVPNUserName = vm.OwnVpnUserName,
                OwnVPNPassword = vm.OwnVpnPassword,
                SMTPServerName = vm.SmtpServerName,
                SMTPPort = vm.SmtpPort,
                SMTPEmailSender = vm.SmtpEmailSender,
                SMTPEmailReceiver = vm.SmtpEmailReceiver,
                SMTPPassword = vm.SmtpPassword,
                AfterSendAction = vm.AfterSendAction,
                AfterSendFolder = vm.AfterSendFolder,
                SelectedMessageTypeId = vm.SelectedMessageTypeId,
                SelectedSendingFrequencyTypeId = vm.SelectedSendingFrequencyTypeId,
                SendingFrequencyCount = vm.SendingFrequencyCount,
                LastRun = vm.LastRun,
                CertificateSerialNumber = vm.CertificateSerialNumber,
                Tls = vm.Tls,
            };
        }

        /// <summary>
        /// Reverse of FromViewModel over the same set of properties, so a model converted to a view
        /// model and back keeps every value.
        /// </summary>
        public ConfigurationItemViewModel ToViewModel() {
            return new ConfigurationItemViewModel {
                FilesToSendFolder = FilesToSendFolder,
                LogsFolder = LogsFolder,
                Other = Other,
                CertificateIdPath = CertificateIdPath,
                CertificateValidityStart = CertificateValidityStart,
                CertificateValidityEnd = CertificateValidityEnd,
                UseOwnVpn = UseOwnVPN,
                OwnVpnName = OwnVPNName,
                OwnVpnUserName = OwnVPNUserName,
                OwnVpnPassword = OwnVPNPassword,
                SmtpServerName = SMTPServerName,
                SmtpPort = SMTPPort,
                SmtpEmailSender = SMTPEmailSender,
                SmtpEmailReceiver = SMTPEmailReceiver,
                SmtpPassword = SMTPPassword,
                LastRun = LastRun,
                AfterSendAction = AfterSendAction,
                AfterSendFolder = AfterSendFolder,
                SelectedMessageTypeId = SelectedMessageTypeId,
                SelectedSendingFrequencyTypeId = SelectedSendingFrequencyTypeId,
                SendingFrequencyCount = SendingFrequencyCount,
                CertificateSerialNumber = CertificateSerialNumber,
                Tls = Tls,
            };
        }
    }

    /// <summary>
    /// Plain Id and Name pair with no behavior of its own.
    /// </summary>
    public class MessageType {
        public int Id {
            get;
            set;
        }

        public string Name {
            get;
            set;
        }
    }

    public class SendingFrequencyType {
        public int Id {
            get;
            set;
        }

        public string Name {
            get;
            set;
        }
    }

    /// <summary>
    /// Two unparsed strings; nothing here compares LatestVersion with a running version or checks
    /// that Url is well formed.
    /// </summary>
    public class VersionInfo {
        public string LatestVersion {
            get;
            set;
        }
        public string Url {
            get;
            set;
        }
    }
}
