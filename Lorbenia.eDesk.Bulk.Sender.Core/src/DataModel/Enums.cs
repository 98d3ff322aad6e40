using System.Xml.Serialization;

namespace Lorbenia.eDesk.Bulk.Sender.Core.DataModel {
    /// <summary>
    /// Message classes the sender sends. The member name is the message class; for Other the class
    /// is the configuration's Other text (ConfigurationValidators requires it for id 3).
    /// </summary>
    public enum MessageTypeEnum {
        SprDs109M = 0,
        SprDs110M = 1,
        SprDs51M = 2,
        Other = 3,
        SprDs54M = 4
    }

    /// <summary>
    /// What happens to a file once it was sent. With None the file stays where it is.
    /// </summary>
    public enum AfterSendActionEnum {
        None = 0,
        MoveFileToAnotherFolder = 1,
        DeleteFile = 2,

        // the names the window program (MoveToFolder) and the console (MoveFileToFolder) use; the
        // configuration file always holds MoveFileToAnotherFolder
        [XmlIgnore]
        MoveToFolder = MoveFileToAnotherFolder,
        [XmlIgnore]
        MoveFileToFolder = MoveFileToAnotherFolder
    }

    /// <summary>
    /// Unit of SendingFrequencyCount: so many runs per hour or per day.
    /// </summary>
    public enum SendingFrequencyTypeEnum {
        PerHour = 0,
        PerDay = 1
    }

    /// <summary>
    /// The name the window program's timer uses for SendingFrequencyTypeEnum; same values.
    /// </summary>
    public enum SendingFrequencyEnum {
        PerHour = SendingFrequencyTypeEnum.PerHour,
        PerDay = SendingFrequencyTypeEnum.PerDay
    }
}
