/*
 * Holds one editable configuration entry: the folders, message type, certificate data, sending
 * frequency, VPN and SMTP settings, and the last run time, for binding in a view. Every property
 * setter stores a new value only when it differs from the current one and then calls
 * OnPropertyChanged with that property's own name. Validation attributes on the properties name
 * static methods in ConfigurationValidators or use the standard Required and EmailAddress checks.
 * The constructor fills two fixed lookup lists and picks a default Id in each. Clone builds a new
 * entry from the current values, and CopyFrom writes another entry's values into this one.
 */
using Lorbenia.eDesk.Bulk.Sender.Core.DataModel;
using Lorbenia.eDesk.Bulk.Sender.Core.Helpers;
using Lorbenia.eDesk.Bulk.Sender.Resources;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;

namespace Lorbenia.eDesk.Bulk.Sender.Core.ViewModel
{
    /// <summary>
    /// Validation is declared only through attributes on the properties; nothing in this class
    /// calls a validator itself.
    /// </summary>
    public class ConfigurationItemViewModel : ValidatableViewModel
    {
        private string _filesToSendFolder;
        private string _logsFolder;
        private string _afterSendFolder;
        private AfterSendActionEnum _afterSendAction;
        private string _other;
        /// <summary>
        /// Built once in the constructor and never replaced, so a bound list keeps the same
        /// instance for the object's lifetime.
        /// </summary>
        private readonly ObservableCollection<MessageType> _messageTypes;
        private int _selectedMessageTypeId;
        private string _certificateIdPath;
        private DateTime? _certificateValidityStart;
        private DateTime? _certificateValidityEnd;
        private string _certificateSerialNumber;
        /// <summary>
        /// Starts at 1, so a new entry pairs a count of 1 with the PerHour type chosen in the
        /// constructor. All other fields start at their type defaults: null, false, 0 or the enum's
        /// zero value.
        /// </summary>
        private int _sendingFrequencyCount = 1;
        private readonly ObservableCollection<SendingFrequencyType> _sendingFrequencyTypes;
        private int _selectedSendingFrequencyTypeId;
        private bool _useOwnVpn;
        private string _ownVpnName;
        private string _ownVpnUserName;
        private string _ownVpnPassword;
        private string _smtpServerName;
        private int? _smtpPort;
        private bool _tls;
        private string _smtpPassword;
        private string _smtpEmailSender;
        private string _smtpEmailReceiver;
        private DateTime? _lastRun;

        public ConfigurationItemViewModel()
        {
            // Each Id is the int value of a MessageTypeEnum member, so SelectedMessageTypeId holds
            // that same int. These display names are fixed strings, unlike the frequency names
            // below, which come from resources.
            _messageTypes = new ObservableCollection<MessageType>
            {
                new MessageType { Id = (int)MessageTypeEnum.SprDs109M, Name = "dsSK_2009_egov_109M" },
                new MessageType { Id = (int)MessageTypeEnum.SprDs110M, Name = "dsSK_2009_egov_110M" },
                new MessageType { Id = (int)MessageTypeEnum.SprDs51M,  Name = "dsSK_2009_egov_51M" },
                new MessageType { Id = (int)MessageTypeEnum.SprDs54M,  Name = "dsSK_2009_egov_54M" }
            };

            // The names are read from WindowResources when the object is constructed, so they
            // follow the resource culture in effect at that moment.
            _sendingFrequencyTypes = new ObservableCollection<SendingFrequencyType>
            {
                new SendingFrequencyType { Id = (int)SendingFrequencyTypeEnum.PerHour, Name = WindowResources.Configuration_SendingFrequency_PerHour },
                new SendingFrequencyType { Id = (int)SendingFrequencyTypeEnum.PerDay, Name = WindowResources.Configuration_SendingFrequency_PerDay }
            };

            // These go through the property setters, so OnPropertyChanged runs during
            // construction. Each chosen Id matches the first entry of its list.
            SelectedSendingFrequencyTypeId = (int)SendingFrequencyTypeEnum.PerHour;
            SelectedMessageTypeId = (int)MessageTypeEnum.SprDs109M;
        }

        /// <summary>
        /// Both attributes apply. Required rejects a missing value, and FolderExistsValidation
        /// checks the value itself.
        /// </summary>
        [CustomValidation(typeof(ConfigurationValidators), "FolderExistsValidation")]
        [Required(ErrorMessageResourceName = "Validation_Error_MandatoryField", ErrorMessageResourceType = typeof(WindowResources))]
        public string FilesToSendFolder
        {
            get => _filesToSendFolder;
            set
            {
                // The comparison is ordinal and case-sensitive. Changing "C:\Out" to "c:\out"
                // counts as a change and raises a notification. Null replaced by null is no
                // change.
                if (string.Equals(_filesToSendFolder, value, StringComparison.Ordinal))
                    return;
                _filesToSendFolder = value;
                OnPropertyChanged(nameof(FilesToSendFolder));
            }
        }

        [CustomValidation(typeof(ConfigurationValidators), "FolderExistsValidation")]
        [Required(ErrorMessageResourceName = "Validation_Error_MandatoryField", ErrorMessageResourceType = typeof(WindowResources))]
        public string LogsFolder
        {
            get => _logsFolder;
            set
            {
                if (string.Equals(_logsFolder, value, StringComparison.Ordinal))
                    return;
                _logsFolder = value;
                OnPropertyChanged(nameof(LogsFolder));
            }
        }

        /// <summary>
        /// Unlike the other two folders, this one has no Required attribute, so whether it may be
        /// empty is decided only by AfterSendFolderValidation.
        /// </summary>
        [CustomValidation(typeof(ConfigurationValidators), "AfterSendFolderValidation")]
        public string AfterSendFolder
        {
            get => _afterSendFolder;
            set
            {
                if (string.Equals(_afterSendFolder, value, StringComparison.Ordinal))
                    return;
                _afterSendFolder = value;
                OnPropertyChanged(nameof(AfterSendFolder));
            }
        }

        public AfterSendActionEnum AfterSendAction
        {
            get => _afterSendAction;
            set
            {
                // Enum values compare by their underlying number, so setting the same member again
                // raises nothing.
                if (_afterSendAction == value)
                    return;
                _afterSendAction = value;
                OnPropertyChanged(nameof(AfterSendAction));
            }
        }

        /// <summary>
        /// The only check on this text is OtherFieldValidation.
        /// </summary>
        [CustomValidation(typeof(ConfigurationValidators), "OtherFieldValidation")]
        public string Other
        {
            get => _other;
            set
            {
                if (string.Equals(_other, value, StringComparison.Ordinal))
                    return;
                _other = value;
                OnPropertyChanged(nameof(Other));
            }
        }

        /// <summary>
        /// Returns the readonly field, so callers get the same list instance every time.
        /// </summary>
        public ObservableCollection<MessageType> MessageTypes => _messageTypes;

        public int SelectedMessageTypeId
        {
            get => _selectedMessageTypeId;
            set
            {
                if (_selectedMessageTypeId == value)
                    return;
                _selectedMessageTypeId = value;
                OnPropertyChanged(nameof(SelectedMessageTypeId));
            }
        }

        /// <summary>
        /// The path must be given (Required) and must pass FileExistsValidation. The validity dates
        /// and serial number beside it carry no attributes.
        /// </summary>
        [CustomValidation(typeof(ConfigurationValidators), "FileExistsValidation")]
        [Required(ErrorMessageResourceName = "Validation_Error_MandatoryField", ErrorMessageResourceType = typeof(WindowResources))]
        public string CertificateIdPath
        {
            get => _certificateIdPath;
            set
            {
                if (string.Equals(_certificateIdPath, value, StringComparison.Ordinal))
                    return;
                _certificateIdPath = value;
                OnPropertyChanged(nameof(CertificateIdPath));
            }
        }

        public DateTime? CertificateValidityStart
        {
            get => _certificateValidityStart;
            set
            {
                // The static Equals treats two nulls as equal and compares two dates by their
                // ticks only, so 10:00 Local and 10:00 Utc count as equal and raise no
                // notification.
                if (Equals(_certificateValidityStart, value))
                    return;
                _certificateValidityStart = value;
                OnPropertyChanged(nameof(CertificateValidityStart));
            }
        }

        public DateTime? CertificateValidityEnd
        {
            get => _certificateValidityEnd;
            set
            {
                if (Equals(_certificateValidityEnd, value))
                    return;
                _certificateValidityEnd = value;
                OnPropertyChanged(nameof(CertificateValidityEnd));
            }
        }

        public string CertificateSerialNumber
        {
            get => _certificateSerialNumber;
            set
            {
                if (string.Equals(_certificateSerialNumber, value, StringComparison.Ordinal))
                    return;
                _certificateSerialNumber = value;
                OnPropertyChanged(nameof(CertificateSerialNumber));
            }
        }

        /// <summary>
        /// This property has no validation attribute, so zero or a negative count is stored as
        /// given.
        /// </summary>
        public int SendingFrequencyCount
        {
            get => _sendingFrequencyCount;
            set
            {
                if (_sendingFrequencyCount == value)
                    return;
                _sendingFrequencyCount = value;
                OnPropertyChanged(nameof(SendingFrequencyCount));
            }
        }

        public ObservableCollection<SendingFrequencyType> SendingFrequencyTypes => _sendingFrequencyTypes;

        public int SelectedSendingFrequencyTypeId
        {
            get => _selectedSendingFrequencyTypeId;
            set
            {
                if (_selectedSendingFrequencyTypeId == value)
                    return;
                _selectedSendingFrequencyTypeId = value;
                OnPropertyChanged(nameof(SelectedSendingFrequencyTypeId));
            }
        }

        /// <summary>
        /// UseOwnVpn and the three VPN fields below all name the same VpnValidation method. Each
        /// setter still raises only its own property name.
        /// </summary>
        [CustomValidation(typeof(ConfigurationValidators), "VpnValidation")]
        public bool UseOwnVpn
        {
            get => _useOwnVpn;
            set
            {
                if (_useOwnVpn == value)
                    return;
                _useOwnVpn = value;
                OnPropertyChanged(nameof(UseOwnVpn));
            }
        }

        [CustomValidation(typeof(ConfigurationValidators), "VpnValidation")]
        public string OwnVpnName
        {
            get => _ownVpnName;
            set
            {
                if (string.Equals(_ownVpnName, value, StringComparison.Ordinal))
                    return;
                _ownVpnName = value;
                OnPropertyChanged(nameof(OwnVpnName));
            }
        }

        [CustomValidation(typeof(ConfigurationValidators), "VpnValidation")]
        public string OwnVpnUserName
        {
            get => _ownVpnUserName;
            set
            {
                if (string.Equals(_ownVpnUserName, value, StringComparison.Ordinal))
                    return;
                _ownVpnUserName = value;
                OnPropertyChanged(nameof(OwnVpnUserName));
            }
        }

        [CustomValidation(typeof(ConfigurationValidators), "VpnValidation")]
        public string OwnVpnPassword
        {
            get => _ownVpnPassword;
            set
            {
                if (string.Equals(_ownVpnPassword, value, StringComparison.Ordinal))
                    return;
                _ownVpnPassword = value;
                OnPropertyChanged(nameof(OwnVpnPassword));
            }
        }

        /// <summary>
        /// Only the server name carries EmailSendingValidation. The port, TLS flag and password
        /// have no attributes.
        /// </summary>
        [CustomValidation(typeof(ConfigurationValidators), "EmailSendingValidation")]
        public string SmtpServerName
        {
            get => _smtpServerName;
            set
            {
                if (string.Equals(_smtpServerName, value, StringComparison.Ordinal))
                    return;
                _smtpServerName = value;
                OnPropertyChanged(nameof(SmtpServerName));
            }
        }

        public int? SmtpPort
        {
            get => _smtpPort;
            set
            {
                // Boxing makes null and a value differ. Changing from null to 25 raises a
                // notification, and setting 25 again does not.
                if (Equals(_smtpPort, value))
                    return;
                _smtpPort = value;
                OnPropertyChanged(nameof(SmtpPort));
            }
        }

        public bool Tls
        {
            get => _tls;
            set
            {
                if (_tls == value)
                    return;
                _tls = value;
                OnPropertyChanged(nameof(Tls));
            }
        }

        public string SmtpPassword
        {
            get => _smtpPassword;
            set
            {
                if (string.Equals(_smtpPassword, value, StringComparison.Ordinal))
                    return;
                _smtpPassword = value;
                OnPropertyChanged(nameof(SmtpPassword));
            }
        }

        /// <summary>
        /// The standard EmailAddress check passes a null value, so an unset sender is not reported
        /// by this attribute.
        /// </summary>
        [EmailAddress(ErrorMessageResourceName = "Validation_Error_EmailInvalid", ErrorMessageResourceType = typeof(WindowResources))]
        public string SmtpEmailSender
        {
            get => _smtpEmailSender;
            set
            {
                if (string.Equals(_smtpEmailSender, value, StringComparison.Ordinal))
                    return;
                _smtpEmailSender = value;
                OnPropertyChanged(nameof(SmtpEmailSender));
            }
        }

        [EmailAddress(ErrorMessageResourceName = "Validation_Error_EmailInvalid", ErrorMessageResourceType = typeof(WindowResources))]
        public string SmtpEmailReceiver
        {
            get => _smtpEmailReceiver;
            set
            {
                if (string.Equals(_smtpEmailReceiver, value, StringComparison.Ordinal))
                    return;
                _smtpEmailReceiver = value;
                OnPropertyChanged(nameof(SmtpEmailReceiver));
            }
        }

        /// <summary>
        /// Null until some code assigns it; neither the constructor nor any setter here fills it
        /// in.
        /// </summary>
        public DateTime? LastRun
        {
            get => _lastRun;
            set
            {
                if (Equals(_lastRun, value))
                    return;
                _lastRun = value;
                OnPropertyChanged(nameof(LastRun));
            }
        }

        /// <summary>
        /// The new instance first runs the constructor, which builds its own lookup lists and
        /// default Ids. The initializer then overwrites each value through the setters, and setters
        /// whose value equals the default raise nothing. Strings and nullable values are shared or
        /// copied by value. The lookup lists are not copied across, and the clone keeps its own
        /// freshly built ones. The list of properties must stay in step with CopyFrom whenever a
        /// property is added.
        /// </summary>
        public ConfigurationItemViewModel Clone()
        {
            return new ConfigurationItemViewModel
            {
                CertificateIdPath = CertificateIdPath,
                CertificateValidityEnd = CertificateValidityEnd,
                CertificateValidityStart = CertificateValidityStart,
                FilesToSendFolder = FilesToSendFolder,
                LogsFolder = LogsFolder,
                Other = Other,
                OwnVpnName = OwnVpnName,
                OwnVpnPassword = OwnVpnPassword,
                OwnVpnUserName = OwnVpnUserName,
                SelectedMessageTypeId = SelectedMessageTypeId,
                SelectedSendingFrequencyTypeId = SelectedSendingFrequencyTypeId,
                SendingFrequencyCount = SendingFrequencyCount,
                SmtpEmailReceiver = SmtpEmailReceiver,
                SmtpEmailSender = SmtpEmailSender,
                SmtpPassword = SmtpPassword,
                SmtpPort = SmtpPort,
                SmtpServerName = SmtpServerName,
                UseOwnVpn = UseOwnVpn,
                AfterSendAction = AfterSendAction,
                AfterSendFolder = AfterSendFolder,
                LastRun = LastRun,
                CertificateSerialNumber = CertificateSerialNumber,
                Tls = Tls
            };
        }

        /// <summary>
        /// Writes into the existing instance instead of replacing it, so anything bound to this
        /// object keeps working. Because each setter skips equal values, only the properties that
        /// actually differ raise notifications. For example, if only Tls differs, a single Tls
        /// notification fires.
        /// </summary>
        public void CopyFrom(ConfigurationItemViewModel item)
        {
            // A null source leaves every value unchanged and raises nothing.
            if (item == null)
                return;

            CertificateIdPath = item.CertificateIdPath;
            CertificateValidityEnd = item.CertificateValidityEnd;
            CertificateValidityStart = item.CertificateValidityStart;
            FilesToSendFolder = item.FilesToSendFolder;
            LogsFolder = item.LogsFolder;
            Other = item.Other;
            OwnVpnName = item.OwnVpnName;
            OwnVpnPassword = item.OwnVpnPassword;
            OwnVpnUserName = item.OwnVpnUserName;
            // The Ids are copied as plain ints with no check against the lookup lists, so an Id
            // missing from MessageTypes or SendingFrequencyTypes is stored as given.
            SelectedMessageTypeId = item.SelectedMessageTypeId;
            SelectedSendingFrequencyTypeId = item.SelectedSendingFrequencyTypeId;
            SendingFrequencyCount = item.SendingFrequencyCount;
            SmtpEmailReceiver = item.SmtpEmailReceiver;
            SmtpEmailSender = item.SmtpEmailSender;
            SmtpPassword = item.SmtpPassword;
            SmtpPort = item.SmtpPort;
            SmtpServerName = item.SmtpServerName;
            // This flag is set after the three VPN fields it governs, so the name, user and
            // password already hold their new values when this notification fires.
            UseOwnVpn = item.UseOwnVpn;
            AfterSendAction = item.AfterSendAction;
            AfterSendFolder = item.AfterSendFolder;
            LastRun = item.LastRun;
            CertificateSerialNumber = item.CertificateSerialNumber;
            Tls = item.Tls;
        }
    }
}
