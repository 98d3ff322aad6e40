using System.ComponentModel;
using Lorbenia.eDesk.Tools.Attributes;

namespace Lorbenia.eDesk.Tools.Dol
{
    /// <summary>
    /// Logovanie čítačky v jej konfiguračnom súbore (sekcia logging knižnice Lorbenia.Logging).
    /// </summary>
    [XmlDefinedConfiguration]
    public class LoggingConfiguration : INotifyPropertyChanged
    {
        private string _baseLogPath;

        /// <summary>
        /// Maps the path attribute of the traceLog element in the reader's configuration file.
        /// </summary>
        [XPath("/configuration/logging/traceLog/@path")]
        public string BaseLogPath
        {
            get { return _baseLogPath; }
            set
            {
                // PropertyChanged is raised even when the value is the same.
                _baseLogPath = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(BaseLogPath)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
